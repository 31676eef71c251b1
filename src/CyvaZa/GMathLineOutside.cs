/*
 * Classifies points and line pieces against regions built from boundary loops, and against
 * polygons given as vertex lists. It also clips a straight or arc piece down to the parts that lie
 * outside. Point tests reject anything more than 1 unit past the bounding box, then check for the
 * boundary at 0.001, then count containing loops by parity. Line tests first classify both
 * endpoints, then reject the piece on any crossing with a boundary edge. The clipping methods
 * collect crossing points, order them along the piece by coordinate or by angle about the arc
 * centre, cut each consecutive pair into a piece and keep it when its middle tests outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxreNix = GuiDB;

namespace CyvaZa
{
    public static partial class GMath
    {
        /// <summary>
        /// 判断点是否在多边形里
        /// </summary>
        public static bool IfPtInRegion(IxreNix.DbPt pt1, IxreNix.DbRegion reg)
        {
            // A point more than 1 unit beyond the region's bounding box is rejected before any
            // loop is walked, so the loop tests run only for points near the region.
            if (pt1.X < reg.minX - 1) return false;
            if (pt1.X > reg.maxX + 1) return false;
            if (pt1.Y < reg.minY - 1) return false;
            if (pt1.Y > reg.maxY + 1) return false;
            for (int i = 0; i < reg.Loops.Count; i++)
            {
                // A point on any loop within 0.001 counts as not inside, so boundary points never
                // reach the parity step.
                if (IfPtOnLoop(pt1, reg.Loops[i], 0.001)) return false;
            }

            // Each loop containing the point flips the flag, so the point is inside when it lies
            // in an odd number of loops. A point inside the outer loop and inside one hole flips
            // twice and yields false.
            bool result = false;
            for (int i = 0; i < reg.Loops.Count; i++)
            {

                if (IfPtInLoop(pt1, reg.Loops[i])) result = !result;
            }
            return result;
        }
        /// <summary>
        /// 判断点是否在多边形上
        /// </summary>
        public static bool IfPtOnRegion(IxreNix.DbPt pt1, IxreNix.DbRegion reg)
        {
            // Same box reject as IfPtInRegion, since a point beyond the box plus margin cannot lie
            // on any loop.
            if (pt1.X < reg.minX - 1) return false;
            if (pt1.X > reg.maxX + 1) return false;
            if (pt1.Y < reg.minY - 1) return false;
            if (pt1.Y > reg.maxY + 1) return false;
            for (int i = 0; i < reg.Loops.Count; i++)
            {
                // Returns on the first loop the point lies on within 0.001, so the order of the
                // loops does not change the result.
                if (IfPtOnLoop(pt1, reg.Loops[i], 0.001)) return true;
            }
            return false;
        }
        /// <summary>
        /// 判断点是否在多边形外
        /// </summary>
        public static bool IfPtOutRegion(IxreNix.DbPt pt1, IxreNix.DbRegion reg)
        {
            // Here the box reject returns true, because a point well past the box is outside every
            // loop.
            if (pt1.X < reg.minX - 1) return true;
            if (pt1.X > reg.maxX + 1) return true;
            if (pt1.Y < reg.minY - 1) return true;
            if (pt1.Y > reg.maxY + 1) return true;
            for (int i = 0; i < reg.Loops.Count; i++)
            {
                // Boundary points count as neither in nor out, so this returns false before the
                // parity count.
                if (IfPtOnLoop(pt1, reg.Loops[i], 0.001)) return false;
            }

            bool result = false;
            for (int i = 0; i < reg.Loops.Count; i++)
            {
                if (IfPtInLoop(pt1, reg.Loops[i])) result = !result;
            }
            // Even parity means outside. A point in the outer loop and in one hole has flipped
            // twice, so !false gives true.
            return !result;
        }

        /// <summary>
        /// 相同数据
        /// </summary>
        public static void MergePts(List<IxreNix.DbPt> pts, double allow = 0.001)
        {
            // Each point is compared with every later one. When a later point lies within allow on
            // each of the three axes separately, the earlier point is removed and the later one is
            // kept. An empty or one-point list never enters the loop.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                for (int j = i + 1; j < pts.Count; j++)
                {
                    double dX = Math.Abs(pts[i].X - pts[j].X);
                    double dY = Math.Abs(pts[i].Y - pts[j].Y);
                    double dZ = Math.Abs(pts[i].Z - pts[j].Z);
                    if (dX < allow && dY < allow && dZ < allow)
                    {
                        // After RemoveAt the next point slides into index i, so i-- with break
                        // makes the outer i++ recheck that index. For [A, B, A'] with A' near A, A
                        // is dropped at j = 2, the list becomes [B, A'], and B is checked next.
                        pts.RemoveAt(i);
                        i--;
                        break;

                    }
                }

            }
        }


        /// <summary>
        /// 判断线是否在region的外面
        /// </summary>
        public static bool IfLineOutRegion(IxreNix.DbLine line, IxreNix.DbRegion reg)
        {
            // An arc or segment is outside only when both ends test outside and it meets no
            // boundary edge. An end on the boundary fails the first test, so pieces touching the
            // outline are not outside.
            if (line.ifArc)
            {
                if (IfPtOutRegion(line.ptSt, reg) && IfPtOutRegion(line.ptEnd, reg))
                {
                    IxreNix.DbPt pt1 = null;
                    IxreNix.DbPt pt2 = null;
                    for (int j = 0; j < reg.Loops.Count; j++)
                    {
                        for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                        {
                            if (reg.Loops[j].Lines[i].ifArc)
                            {
                                // Arc edges go through ArcCross and straight edges through
                                // LineSegmentArcCross with the edge first. Both calls set pt1 and
                                // pt2 on every call, so a value from an earlier edge cannot
                                // trigger the return.
                                ArcCross(reg.Loops[j].Lines[i], line, out pt1, out pt2);
                            }
                            else
                            {
                                LineSegmentArcCross(reg.Loops[j].Lines[i], line, out pt1, out pt2);
                            }

                            // A single crossing point is enough to make the arc not outside.
                            if (pt1 != null || pt2 != null) return false;
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                // Straight pieces use the same endpoint rule. Arc edges call LineSegmentArcCross
                // with the segment first, and straight edges call LiSegmentCross at a tolerance of
                // 0.01.
                if (IfPtOutRegion(line.ptSt, reg) && IfPtOutRegion(line.ptEnd, reg))
                {

                    for (int j = 0; j < reg.Loops.Count; j++)
                    {
                        for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                        {
                            if (reg.Loops[j].Lines[i].ifArc)
                            {
                                IxreNix.DbPt pt1 = null;
                                IxreNix.DbPt pt2 = null;

                                LineSegmentArcCross(line, reg.Loops[j].Lines[i], out pt1, out pt2);
                                if (pt1 != null || pt2 != null) return false;
                            }
                            else
                            {
                                if (LiSegmentCross(line, reg.Loops[j].Lines[i], 0.01) != null) return false;
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// 判断线在内region的边界
        /// </summary>
        public static bool IfLineOnRegion(IxreNix.DbLine line, IxreNix.DbRegion reg)
        {
            // Overlap requires a boundary piece of the same kind. Arcs are matched only against
            // arc edges sharing their centre, and segments only against parallel straight edges.
            IxreNix.DbPt ptCenter = null;
            if (line.ifArc) ptCenter = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
            // If the arc's three points give no centre, neither branch runs and the method returns
            // false.
            if (line.ifArc && ptCenter != null)
            {
                for (int j = 0; j < reg.Loops.Count; j++)
                {
                    for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                    {
                        if (reg.Loops[j].Lines[i].ifArc == false) continue;
                        // Edges shorter than 0.001 are skipped before a centre or direction is
                        // taken from them.
                        if (reg.Loops[j].Lines[i].GetLong() < 0.001) continue;
                        IxreNix.DbPt ptCenter1 = GetArcCenter(reg.Loops[j].Lines[i].ptSt, reg.Loops[j].Lines[i].ptEnd, reg.Loops[j].Lines[i].ptMid);
                        if (ptCenter1 == null) continue;
                        // Arcs with centres within 0.01 are candidates. IfOnArc then tests each
                        // arc's ends against the other in both directions, so an arc lying inside
                        // the edge is caught by its own ends, and an edge lying inside the arc by
                        // the edge's ends.
                        if (IfOverlap(ptCenter, ptCenter1, 0.01))
                        {
                            if (IfOnArc(reg.Loops[j].Lines[i], line.ptSt, 0.01) || IfOnArc(reg.Loops[j].Lines[i], line.ptEnd, 0.01)) return true;

                            if (IfOnArc(line, reg.Loops[j].Lines[i].ptSt, 0.01) || IfOnArc(line, reg.Loops[j].Lines[i].ptEnd, 0.01)) return true;
                        }
                    }
                }
            }
            else if (line.ifArc == false)
            {
                for (int j = 0; j < reg.Loops.Count; j++)
                {
                    for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                    {
                        if (reg.Loops[j].Lines[i].ifArc) continue;
                        if (reg.Loops[j].Lines[i].GetLong() < 0.001) continue;
                        // Parallel straight edges are checked the same way. Testing in both
                        // directions catches a line lying inside an edge as well as an edge lying
                        // inside the line.
                        if (IfParallel(reg.Loops[j].Lines[i], line, 0.01))
                        {
                            if (IfOn(reg.Loops[j].Lines[i], line.ptSt, 0.01) || IfOn(reg.Loops[j].Lines[i], line.ptEnd, 0.01)) return true;
                            if (IfOn(line, reg.Loops[j].Lines[i].ptSt, 0.01) || IfOn(line, reg.Loops[j].Lines[i].ptEnd, 0.01)) return true;
                        }
                    }
                }
            }

            return false;


        }

        /// <summary>
        /// 判断线是否在region的里面
        /// </summary>
        public static bool IfLineInRegion(IxreNix.DbLine line, IxreNix.DbRegion reg)
        {
            // Mirrors IfLineOutRegion, using IfPtInRegion on the ends. An end on the boundary
            // fails, and any crossing with a boundary edge rules the piece out, including a
            // crossing with an inner loop.
            if (line.ifArc)
            {
                if (IfPtInRegion(line.ptSt, reg) && IfPtInRegion(line.ptEnd, reg))
                {
                    IxreNix.DbPt pt1 = null;
                    IxreNix.DbPt pt2 = null;
                    for (int j = 0; j < reg.Loops.Count; j++)
                    {
                        for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                        {
                            if (reg.Loops[j].Lines[i].ifArc)
                            {
                                ArcCross(reg.Loops[j].Lines[i], line, out pt1, out pt2);
                            }
                            else
                            {
                                LineSegmentArcCross(reg.Loops[j].Lines[i], line, out pt1, out pt2);
                            }

                            if (pt1 != null || pt2 != null) return false;
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                // The straight case uses the same tests as in IfLineOutRegion, with "inside"
                // replacing "outside" for both ends.
                if (IfPtInRegion(line.ptSt, reg) && IfPtInRegion(line.ptEnd, reg))
                {

                    for (int j = 0; j < reg.Loops.Count; j++)
                    {
                        for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                        {
                            if (reg.Loops[j].Lines[i].ifArc)
                            {
                                IxreNix.DbPt pt1 = null;
                                IxreNix.DbPt pt2 = null;

                                LineSegmentArcCross(line, reg.Loops[j].Lines[i], out pt1, out pt2);
                                if (pt1 != null || pt2 != null) return false;
                            }
                            else
                            {
                                if (LiSegmentCross(line, reg.Loops[j].Lines[i], 0.01) != null) return false;
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }



        }

        /// <summary>
        /// 判断线在多边形外面
        /// </summary>
        public static bool IfLineOutPolygon(IxreNix.DbLine line, List<IxreNix.DbPt> PolygonPts)
        {
            // The polygon is a vertex list with no repeated closing vertex. The loop below covers
            // each edge from i to i+1, and the closing edge between the first and last vertex is
            // tested after it.
            if (IfPtInPolygonNew(line.ptSt, PolygonPts)) return false;
            if (IfPtInPolygonNew(line.ptEnd, PolygonPts)) return false;

            // An end lying on the outline is not outside, so a segment touching the polygon is
            // rejected.
            if (IfPtOnPolygon(line.ptSt, PolygonPts)) return false;
            if (IfPtOnPolygon(line.ptEnd, PolygonPts)) return false;
            for (int i = 0; i < PolygonPts.Count - 1; i++)
            {
                // Edges are temporary lines built with pen index 9. Any crossing found within 0.01
                // means the segment reaches the polygon.
                if (LiSegmentCross(line, new IxreNix.DbLine(PolygonPts[i], PolygonPts[i + 1], 9), 0.01) != null) return false;
            }
            if (LiSegmentCross(line, new IxreNix.DbLine(PolygonPts.First(), PolygonPts.Last(), 9), 0.01) != null) return false;
            return true;
        }


        /// <summary>
        /// 判断弧线是在多边形外面
        /// </summary>
        public static bool IfArcOutPolygon(IxreNix.DbLine arc, List<IxreNix.DbPt> PolygonPts)
        {
            if (IfPtInPolygonNew(arc.ptSt, PolygonPts)) return false;
            if (IfPtInPolygonNew(arc.ptEnd, PolygonPts)) return false;

            if (IfPtOnPolygon(arc.ptSt, PolygonPts)) return false;
            if (IfPtOnPolygon(arc.ptEnd, PolygonPts)) return false;
            // LineSegmentArcCross can report two crossings per edge, since a straight edge can cut
            // an arc twice. Either crossing disqualifies the arc.
            IxreNix.DbPt ptCross1 = null;
            IxreNix.DbPt ptCross2 = null;
            for (int i = 0; i < PolygonPts.Count - 1; i++)
            {
                LineSegmentArcCross(new IxreNix.DbLine(PolygonPts[i], PolygonPts[i + 1], 9), arc, out ptCross1, out ptCross2);
                if (ptCross1 != null || ptCross2 != null) return false;
            }
            // The closing edge from the first to the last vertex is checked separately, as in
            // IfLineOutPolygon.
            LineSegmentArcCross(new IxreNix.DbLine(PolygonPts.First(), PolygonPts.Last(), 9), arc, out ptCross1, out ptCross2);
            if (ptCross1 != null || ptCross2 != null) return false;
            return true;
        }

        /// <summary>
        /// 判断线是否在多边形的边上
        /// </summary>
        public static bool IfLineOnPolygon(IxreNix.DbLine line, List<IxreNix.DbPt> PolygonPts)
        {
            // i walks each vertex with j trailing as the previous one, so the first pass (i = 0, j
            // = last) covers the closing edge and no separate check is needed.
            for (int i = 0, j = PolygonPts.Count - 1; i < PolygonPts.Count; j = i, i++)
            {
                IxreNix.DbLine dbLine = new IxreNix.DbLine(PolygonPts[i], PolygonPts[j], 9);
                // Both ends must give Direction 0 against the edge at 0.01. The line must then be
                // parallel to the edge and overlap it, with an end of either one lying on the
                // other.
                if (Direction(dbLine, line.ptSt, 0.01) == 0 && Direction(dbLine, line.ptEnd, 0.01) == 0)
                {
                    if (IfParallel(dbLine, line, 0.01))
                    {
                        if (IfOn(dbLine, line.ptSt, 0.01) || IfOn(dbLine, line.ptEnd, 0.01)) return true;
                        if (IfOn(line, dbLine.ptSt, 0.01) || IfOn(line, dbLine.ptEnd, 0.01)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断线是否在多边形内部
        /// </summary>
        public static bool IfLineInPolygonNew(IxreNix.DbLine line, List<IxreNix.DbPt> PolygonPts)
        {
            // Start, end and ptMid must all test inside before any edge is checked.
            if (IfPtInPolygonNew(line.ptSt, PolygonPts) && IfPtInPolygonNew(line.ptEnd, PolygonPts) && IfPtInPolygonNew(line.ptMid, PolygonPts))
            {
                // With four or fewer vertices, the three inside samples are taken as enough and
                // the edge-crossing tests are skipped.
                if (PolygonPts.Count <= 4) return true;
                for (int i = 0; i < PolygonPts.Count - 1; i++)
                {
                    // Otherwise, any crossing with an edge at 0.01 means the line leaves the
                    // polygon somewhere between its sampled points.
                    if (LiSegmentCross(line, new IxreNix.DbLine(PolygonPts[i], PolygonPts[i + 1], 9), 0.01) != null) return false;
                }

                if (LiSegmentCross(line, new IxreNix.DbLine(PolygonPts.First(), PolygonPts.Last(), 9), 0.01) != null) return false;
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 提取线在多边形之外的部分
        /// </summary>
        public static List<IxreNix.DbLine> LineSegmentOutPolygon(IxreNix.DbLine line, List<IxreNix.DbPt> PolygonPts)
        {
            // Returns the whole line when it is entirely outside. Otherwise it returns the pieces
            // cut at crossing points whose middle tests outside, and the list is empty when no
            // piece qualifies.
            List<IxreNix.DbLine> result = new List<IxreNix.DbLine>();
            if (line.ifArc)
            {
                if (GMath.IfArcOutPolygon(line, PolygonPts))
                {
                    result.Add(line);
                    return result;
                }
                else
                {
                    // Crossings at the arc's own ends are dropped so they do not create
                    // zero-length pieces. The ends are handled by the start and end pieces below.
                    List<IxreNix.DbPt> pts = new List<IxreNix.DbPt>();
                    for (int i = 0; i < PolygonPts.Count - 1; i++)
                    {
                        IxreNix.DbLine lineEdge = new IxreNix.DbLine(PolygonPts[i], PolygonPts[i + 1], 9);
                        IxreNix.DbPt pt1 = null;
                        IxreNix.DbPt ptB = null;
                        GMath.LineSegmentArcCross(lineEdge, line, out pt1, out ptB);
                        if (pt1 != null)
                        {
                            if (GMath.IfOverlap(pt1, line.ptSt, 0.01) == false && GMath.IfOverlap(pt1, line.ptEnd, 0.01) == false) pts.Add(pt1);
                        }
                        if (ptB != null)
                        {
                            if (GMath.IfOverlap(ptB, line.ptSt, 0.01) == false && GMath.IfOverlap(ptB, line.ptEnd, 0.01) == false) pts.Add(ptB);
                        }

                    }
                    IxreNix.DbPt pt2 = null;
                    IxreNix.DbPt pt3 = null;
                    // The closing edge runs from the last vertex back to the first, completing the
                    // edges visited by the loop above.
                    GMath.LineSegmentArcCross(new IxreNix.DbLine(PolygonPts.Last(), PolygonPts[0], 9), line, out pt2, out pt3);

                    if (pt2 != null)
                    {
                        if (GMath.IfOverlap(pt2, line.ptSt, 0.01) == false && GMath.IfOverlap(pt2, line.ptEnd, 0.01) == false) pts.Add(pt2);
                    }
                    if (pt3 != null)
                    {
                        if (GMath.IfOverlap(pt3, line.ptSt, 0.01) == false && GMath.IfOverlap(pt3, line.ptEnd, 0.01) == false) pts.Add(pt3);
                    }
                    if (pts.Count > 0)
                    {
                        // ptC is the arc centre and ptM its middle point. Every angle below is
                        // measured about ptC, and each new piece is a three-point arc whose middle
                        // is found by rotating ptArcSt about ptC.
                        IxreNix.DbPt ptC = GMath.GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
                        IxreNix.DbPt ptM = GMath.GetArcMid(line.ptSt, line.ptEnd, line.ptMid);
                        IxreNix.DbPt ptArcSt = line.ptSt.EleCopy();
                        IxreNix.DbPt ptArcEnd = line.ptEnd.EleCopy();
                        // span is the angle GetLineAnclockRotateAng gives between the radius to
                        // ptM and the radius to the start. If it exceeds pi, the ends swap and the
                        // angle is replaced by 2pi minus it. Doubling then gives the full sweep: a
                        // value of 3pi/2 becomes pi/2 with swapped ends, and span becomes pi.
                        double span = GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, ptM, 9), new IxreNix.DbLine(ptC, ptArcSt, 9));
                        if (span > Math.PI)
                        {
                            span = 2 * Math.PI - span;
                            ptArcSt = line.ptEnd.EleCopy();
                            ptArcEnd = line.ptSt.EleCopy();
                        }
                        span = 2 * span;

                        IxreNix.DbLine lineR = new IxreNix.DbLine(ptC, ptArcSt, 9);

                        double spaneSt = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, ptM, 9), lineR);

                        // Crossings are ordered by their angle from lineR, the radius to ptArcSt,
                        // which orders them from the arc's start towards its end.
                        pts.Sort(delegate (IxreNix.DbPt a, IxreNix.DbPt b)
                        {
                            double spana = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, a, 9), lineR);
                            double spanb = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, b, 9), lineR);
                            return spana.CompareTo(spanb);
                        });

                        // The piece from ptArcSt to the first crossing is built unless that
                        // crossing is the start itself. Its middle is ptArcSt rotated by half the
                        // crossing's angle, so a crossing at pi/3 gives a middle at pi/6.
                        if (GMath.IfOverlap(ptArcSt, pts[0], 0.01) == false)
                        {
                            double ang = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, pts[0], 9), lineR);

                            IxreNix.DbPt ptN1 = GMath.PtRotate(ptC, ptArcSt, ang / 2);
                            IxreNix.DbLine lineN1 = new IxreNix.DbLine(ptArcSt, pts[0], ptN1, line.penIndex);
                            if (GMath.IfPtInPolygon(ptN1, PolygonPts) == false) result.Add(lineN1);
                        }
                        if (GMath.IfOverlap(ptArcEnd, pts.Last(), 0.01) == false)
                        {
                            double ang = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, pts.Last(), 9), lineR);
                            // The last piece's middle lies halfway between the last crossing's
                            // angle and the full span. With span pi and a crossing at pi/2, the
                            // rotation is pi/4 + pi/2 = 3pi/4.
                            IxreNix.DbPt ptNn = GMath.PtRotate(ptC, ptArcSt, (span - ang) / 2 + ang);
                            IxreNix.DbLine lineNn = new IxreNix.DbLine(pts.Last(), ptArcEnd, ptNn, line.penIndex);
                            if (GMath.IfPtInPolygon(ptNn, PolygonPts) == false) result.Add(lineNn);
                        }

                        // Pieces between consecutive crossings get their middle at the average of
                        // the two angles. Like the two end pieces, each is kept only when its
                        // middle point is not in the polygon.
                        for (int i = 0; i < pts.Count - 1; i++)
                        {
                            double ang = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, pts[i], 9), lineR);
                            double ang1 = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, pts[i + 1], 9), lineR);
                            IxreNix.DbPt ptN1 = GMath.PtRotate(ptC, ptArcSt, (ang1 - ang) / 2 + ang);
                            IxreNix.DbLine lineN1 = new IxreNix.DbLine(pts[i].EleCopy(), pts[i+1].EleCopy(), ptN1, line.penIndex);
                            if (GMath.IfPtInPolygon(ptN1, PolygonPts) == false) result.Add(lineN1);
                        }
                    }
                    else
                    {
                        // With no crossing away from the arc's ends, the arc is kept whole or
                        // dropped according to its middle point alone.
                        if (GMath.IfPtInPolygon(line.ptMid, PolygonPts) == false) result.Add(line);
                    }
                }
            }
            else
            {
                // Straight segments follow the same plan: keep the whole segment if it is outside,
                // otherwise cut it at its crossings.
                if (GMath.IfLineOutPolygon(line, PolygonPts))
                {
                    result.Add(line);
                    return result;
                }
                else
                {
                    // Crossings at the segment's ends are skipped and both ends are then added, so
                    // pts holds every cut point once plus the two ends.
                    List<IxreNix.DbPt> pts = new List<IxreNix.DbPt>();
                    for (int i = 0; i < PolygonPts.Count - 1; i++)
                    {
                        IxreNix.DbLine lineEdge = new IxreNix.DbLine(PolygonPts[i], PolygonPts[i + 1], 9);
                        IxreNix.DbPt pt1 = GMath.LiSegmentCross(lineEdge, line, 0.01);
                        if (pt1 != null)
                        {
                            if (GMath.IfOverlap(pt1, line.ptSt, 0.01) == false && GMath.IfOverlap(pt1, line.ptEnd, 0.01) == false) pts.Add(pt1);
                        }

                    }
                    IxreNix.DbPt pt2 = GMath.LiSegmentCross(new IxreNix.DbLine(PolygonPts.Last(), PolygonPts[0], 9), line, 0.01);

                    if (pt2 != null)
                    {
                        if (GMath.IfOverlap(pt2, line.ptSt, 0.01) == false && GMath.IfOverlap(pt2, line.ptEnd, 0.01) == false) pts.Add(pt2);
                    }
                    pts.Add(line.ptSt);
                    pts.Add(line.ptEnd);

                    // Points are sorted by X unless the ends differ by at most 1 in X, in which
                    // case Y is used, so the order follows the segment. For example, (0,0) to
                    // (10,0) cut at x = 3 and x = 7 sorts to 0, 3, 7, 10.
                    if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                    {
                        pts.Sort(delegate (IxreNix.DbPt a, IxreNix.DbPt b)
                        {
                            return a.X.CompareTo(b.X);
                        });
                    }
                    else
                    {
                        pts.Sort(delegate (IxreNix.DbPt a, IxreNix.DbPt b)
                        {
                            return a.Y.CompareTo(b.Y);
                        });
                    }

                    for (int i = 0; i < pts.Count - 1; i++)
                    {
                        // Consecutive points within 0.01 are skipped, such as one crossing
                        // reported by two edges that meet at a vertex. Each remaining piece is
                        // kept when its midpoint is outside, which in the example above means
                        // testing 1.5, 5 and 8.5.
                        if (GMath.IfOverlap(pts[i], pts[i + 1], 0.01)) continue;
                        IxreNix.DbLine lineCrop = new IxreNix.DbLine(pts[i], pts[i + 1], line.penIndex);
                        if (GMath.IfPtOUTPolygon(lineCrop.ptMid, PolygonPts)) result.Add(lineCrop);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 提取线在Region之外的部分
        /// </summary>
        public static List<IxreNix.DbLine> LineSegmentOutRegion(IxreNix.DbLine line, IxreNix.DbRegion reg)
        {
            // Same contract as LineSegmentOutPolygon, but for a region: the whole line when it is
            // outside, otherwise the pieces whose middle lies outside the region.
            List<IxreNix.DbLine> result = new List<IxreNix.DbLine>();
            if (line.ifArc)
            {
                if (GMath.IfLineOutRegion(line, reg))
                {
                    result.Add(line);
                    return result;
                }
                else
                {
                    // Crossings are gathered from every edge of every loop, so holes cut the piece
                    // too. Crossings at the line's own ends are dropped, and the ends are added
                    // after the loop.
                    List<IxreNix.DbPt> pts = new List<IxreNix.DbPt>();

                    for (int j = 0; j < reg.Loops.Count; j++)
                    {
                        for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                        {
                            if (reg.Loops[j].Lines[i].ifArc)
                            {
                                IxreNix.DbPt pt1 = null;
                                IxreNix.DbPt pt2 = null;

                                GMath.ArcCross(reg.Loops[j].Lines[i], line, out pt1, out pt2);
                                if (pt1 != null)
                                {
                                    if (GMath.IfOverlap(pt1, line.ptSt, 0.01) == false && GMath.IfOverlap(pt1, line.ptEnd, 0.01) == false) pts.Add(pt1);
                                }
                                if (pt2 != null)
                                {
                                    if (GMath.IfOverlap(pt2, line.ptSt, 0.01) == false && GMath.IfOverlap(pt2, line.ptEnd, 0.01) == false) pts.Add(pt2);
                                }
                            }
                            else
                            {
                                IxreNix.DbPt pt1 = null;
                                IxreNix.DbPt pt2 = null;
                                GMath.LineSegmentArcCross(reg.Loops[j].Lines[i], line, out pt1, out pt2);

                                if (pt1 != null)
                                {
                                    if (GMath.IfOverlap(pt1, line.ptSt, 0.01) == false && GMath.IfOverlap(pt1, line.ptEnd, 0.01) == false) pts.Add(pt1);
                                }
                                if (pt2 != null)
                                {
                                    if (GMath.IfOverlap(pt2, line.ptSt, 0.01) == false && GMath.IfOverlap(pt2, line.ptEnd, 0.01) == false) pts.Add(pt2);
                                }
                            }
                        }
                    }
                    // Adding both ends makes them the outer cut points, so every stretch of the
                    // arc between cuts becomes a candidate piece.
                    pts.Add(line.ptSt);
                    pts.Add(line.ptEnd);

                    IxreNix.DbPt ptC = GMath.GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
                    IxreNix.DbPt ptM = GMath.GetArcMid(line.ptSt, line.ptEnd, line.ptMid);
                    IxreNix.DbPt ptArcSt = line.ptSt.EleCopy();

                    // When IfAnLock returns false for the arc, the radius to ptEnd becomes the
                    // reference lineR instead of the radius to ptSt. This changes which end sorts
                    // first at angle zero.
                    if (!GMath.IfAnLock(line))
                    {
                        ptArcSt = line.ptEnd.EleCopy();
                    }

                    IxreNix.DbLine lineR = new IxreNix.DbLine(ptC, ptArcSt, 9);

                    double spaneSt = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, ptM, 9), lineR);

                    pts.Sort(delegate (IxreNix.DbPt a, IxreNix.DbPt b)
                    {
                        double spana = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, a, 9), lineR);
                        double spanb = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, b, 9), lineR);
                        return spana.CompareTo(spanb);
                    });

                    // Each consecutive pair becomes a three-point arc whose middle sits at the
                    // average angle of its ends; for example, ends at pi/6 and pi/2 give a middle
                    // rotated pi/3 from ptArcSt. Pairs within 0.01 are skipped.
                    for (int i = 0; i < pts.Count - 1; i++)
                    {


                        if (GMath.IfOverlap(pts[i], pts[i + 1], 0.01)) continue;

                        double ang = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, pts[i], 9), lineR);
                        double ang1 = CyvaZa.GMath.GetLineAnclockRotateAng(new IxreNix.DbLine(ptC, pts[i + 1], 9), lineR);
                        IxreNix.DbPt ptN1 = GMath.PtRotate(ptC, ptArcSt, (ang1 - ang) / 2 + ang);

                        IxreNix.DbLine lineN1 = new IxreNix.DbLine(pts[i], pts[i + 1], ptN1, line.penIndex);
                        // A piece is kept only when its middle is outside the region.
                        // IfPtOutRegion is false on the boundary, so pieces lying along a loop are
                        // dropped.
                        if (GMath.IfPtOutRegion(ptN1, reg))
                        {
                            result.Add(lineN1);

                        }
                    }



                }
            }
            else
            {
                if (GMath.IfLineOutRegion(line, reg))
                {
                    result.Add(line);
                    return result;
                }
                else
                {
                    // Arc edges are tested with the segment first, and straight edges with
                    // LiSegmentCross at 0.01. Crossings at the segment's ends are dropped before
                    // both ends are added.
                    List<IxreNix.DbPt> pts = new List<IxreNix.DbPt>();

                    for (int j = 0; j < reg.Loops.Count; j++)
                    {
                        for (int i = 0; i < reg.Loops[j].Lines.Count; i++)
                        {
                            if (reg.Loops[j].Lines[i].ifArc)
                            {
                                IxreNix.DbPt pt1 = null;
                                IxreNix.DbPt pt2 = null;
                                GMath.LineSegmentArcCross(line, reg.Loops[j].Lines[i], out pt1, out pt2);
                                if (pt1 != null)
                                {
                                    if (GMath.IfOverlap(pt1, line.ptSt, 0.01) == false && GMath.IfOverlap(pt1, line.ptEnd, 0.01) == false) pts.Add(pt1);
                                }
                                if (pt2 != null)
                                {
                                    if (GMath.IfOverlap(pt2, line.ptSt, 0.01) == false && GMath.IfOverlap(pt2, line.ptEnd, 0.01) == false) pts.Add(pt2);
                                }
                            }
                            else
                            {
                                IxreNix.DbPt pt = GMath.LiSegmentCross(reg.Loops[j].Lines[i], line, 0.01);

                                if (pt != null)
                                {
                                    if (GMath.IfOverlap(pt, line.ptSt, 0.01) == false && GMath.IfOverlap(pt, line.ptEnd, 0.01) == false) pts.Add(pt);
                                }
                            }
                        }
                    }
                    pts.Add(line.ptSt);
                    pts.Add(line.ptEnd);
                    // Same ordering rule as the polygon version: by X, or by Y when the ends
                    // differ by at most 1 in X.
                    if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                    {
                        pts.Sort(delegate (IxreNix.DbPt a, IxreNix.DbPt b)
                        {
                            return a.X.CompareTo(b.X);
                        });
                    }
                    else
                    {
                        pts.Sort(delegate (IxreNix.DbPt a, IxreNix.DbPt b)
                        {
                            return a.Y.CompareTo(b.Y);
                        });
                    }

                    for (int i = 0; i < pts.Count - 1; i++)
                    {
                        if (GMath.IfOverlap(pts[i], pts[i + 1], 0.01)) continue;
                        IxreNix.DbLine lineCrop = new IxreNix.DbLine(pts[i], pts[i + 1], line.penIndex);
                        // A cut piece survives when its midpoint is outside the region. A midpoint
                        // inside both the outer loop and a hole counts as outside under the parity
                        // test.
                        if (GMath.IfPtOutRegion(lineCrop.ptMid, reg)) result.Add(lineCrop);
                    }
                }
            }
            return result;
        }
    }
}
