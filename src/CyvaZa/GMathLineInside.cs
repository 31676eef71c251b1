/*
 * Clips a straight segment, or an arc given by start, end and middle point, against a region or a
 * polygon, and returns the pieces that lie inside it or on its boundary. A region is a set of
 * loops of straight and arc edges, and a polygon is a vertex list that closes from its last point
 * back to its first. Every method takes the same path: collect where the input crosses each
 * boundary edge, add the input's own endpoints where needed, and sort the points along the input.
 * It then pairs each point with the next and keeps a piece only when a point halfway along it
 * passes an inside or on-boundary test. Points within 0.01 of each other count as the same point
 * throughout, and the methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GuiDB;
namespace CyvaZa
{
    public static partial class GMath
    {
        #region  LineSegmentInRegion

        /// <summary>
        /// Splits the line or arc at every crossing with every loop of the region, holes included,
        /// and returns the pieces whose midpoint IfPtInRegion accepts. Each returned piece keeps
        /// the input's penIndex. The list is empty when no piece passes, and it holds the input
        /// object itself when the whole line already tests as inside.
        /// </summary>
        public static List<DbLine> LineSegmentInRegion(DbLine line, DbRegion reg)
        {
            List<DbLine> result = new List<DbLine>();
            // Arcs and straight lines need different crossing routines and a different sort order,
            // so the two cases are handled separately.
            if (line.ifArc)
            {
                //弧线
                if (IfLineInRegion(line, reg))
                {
                    // The original instance is returned rather than a copy, so callers that change
                    // the result change the input.
                    result.Add(line);
                }
                else
                {
                    // Crossings lying within 0.01 of either end of the arc are left out, because
                    // both ends are appended once after the loop.
                    List<DbPt> crossPts = new List<DbPt>();

                    //取弧的交点
                    for (int i = 0; i < reg.Loops.Count; i++)
                    {
                        for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                        {
                            if (reg.Loops[i].Lines[j].ifArc)
                            {
                                DbPt p1 = null, p2 = null;
                                // ArcCross takes the region arc first and the input arc second and
                                // reports up to two crossings; an unused slot stays null.
                                ArcCross(reg.Loops[i].Lines[j], line, out p1, out p2);
                                if (p1 != null)
                                {
                                    if (!IfOverlap(p1, line.ptSt, 0.01) && !IfOverlap(p1, line.ptEnd, 0.01)) crossPts.Add(p1);
                                }
                                if (p2 != null)
                                {
                                    if (!IfOverlap(p2, line.ptSt, 0.01) && !IfOverlap(p2, line.ptEnd, 0.01)) crossPts.Add(p2);
                                }
                            }
                            else
                            {
                                DbPt p1 = null, p2 = null;
                                // LineSegmentArcCross takes the straight segment first and the arc
                                // second, so here the region edge comes first, which is the
                                // reverse of the straight-line branch below.
                                LineSegmentArcCross(reg.Loops[i].Lines[j], line, out p1, out p2);
                                if (p1 != null)
                                {
                                    if (!IfOverlap(p1, line.ptSt, 0.01) && !IfOverlap(p1, line.ptEnd, 0.01)) crossPts.Add(p1);
                                }
                                if (p2 != null)
                                {
                                    if (!IfOverlap(p2, line.ptSt, 0.01) && !IfOverlap(p2, line.ptEnd, 0.01)) crossPts.Add(p2);
                                }

                            }
                        }
                    }
                    // The ends are added so the first and last pieces reach the arc's own
                    // endpoints rather than stopping at the outermost crossing.
                    crossPts.Add(line.ptSt);
                    crossPts.Add(line.ptEnd);
                    DbPt ptC = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
                    DbPt ptMid = GetArcMid(line.ptSt, line.ptEnd, line.ptMid);
                    // The reference ray for measuring angles goes from the centre through ptSt
                    // when IfAnLock(line) is true, and through ptEnd otherwise. All sorting and
                    // midpoint placement below is relative to that ray.
                    DbPt ptEnd = line.ptSt.EleCopy();
                    if (!IfAnLock(line))
                    {
                        ptEnd = line.ptEnd.EleCopy();
                    }
                    DbLine lineR = new DbLine(ptC, ptEnd);
                    double lineRAng = GetLineAnclockRotateAng(new DbLine(ptC, ptMid), lineR);
                    // Sorting by anticlockwise angle from the reference ray puts the points in
                    // order along the arc; Cartesian coordinates would not give that order on a
                    // curve.
                    crossPts.Sort((a, b) =>
                    {
                        return GetLineAnclockRotateAng(new DbLine(ptC, a), lineR)
                            .CompareTo(GetLineAnclockRotateAng(new DbLine(ptC, b), lineR));
                    });
                    // Each adjacent pair of sorted points is a candidate sub-arc. Pairs that
                    // coincide within 0.01, such as a crossing reported by two touching edges,
                    // produce no piece.
                    for (int i = 0; i < crossPts.Count - 1; i++)
                    {
                        if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                        {
                            double ang1 = GetLineAnclockRotateAng(new DbLine(ptC, crossPts[i]), lineR);
                            double ang2 = GetLineAnclockRotateAng(new DbLine(ptC, crossPts[i + 1]), lineR);
                            // The test point is the reference end rotated about the centre by the
                            // average of the two angles, so it lies on the arc between the pair.
                            // For example, with angles 0.5 and 1.5 it is rotated by 1.0, the same
                            // fraction of the way as the middle of the pair.
                            var mid = PtRotate(ptC, ptEnd, (ang2 - ang1) / 2 + ang1);
                            // The rotated point becomes the piece's middle point, so the new arc
                            // follows the same circle as the input.
                            DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], mid, line.penIndex);
                            if (IfPtInRegion(mid, reg))
                            {
                                result.Add(midLine);
                            }
                        }
                    }
                }
            }
            else
            {
                //直线
                if (IfLineInRegion(line, reg))
                {
                    // The whole segment passed IfLineInRegion, so no splitting is done and the
                    // input instance itself is returned.
                    result.Add(line);
                }
                else
                {
                    List<DbPt> crossPts = new List<DbPt>();

                    //取弧的交点
                    for (int i = 0; i < reg.Loops.Count; i++)
                    {
                        for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                        {
                            if (reg.Loops[i].Lines[j].ifArc)
                            {

                                DbPt p1 = null, p2 = null;
                                // Only crossings away from the segment's ends are collected; both
                                // ends are appended once after the loop.
                                LineSegmentArcCross(line, reg.Loops[i].Lines[j], out p1, out p2);
                                if (p1 != null)
                                {
                                    if (!IfOverlap(p1, line.ptSt, 0.01) && !IfOverlap(p1, line.ptEnd, 0.01)) crossPts.Add(p1);
                                }
                                if (p2 != null)
                                {
                                    if (!IfOverlap(p2, line.ptSt, 0.01) && !IfOverlap(p2, line.ptEnd, 0.01)) crossPts.Add(p2);
                                }
                            }
                            else
                            {
                                // LiSegmentCross gives at most one point for two straight edges,
                                // or null, using a 0.01 tolerance.
                                var cross = LiSegmentCross(reg.Loops[i].Lines[j], line, 0.01);
                                if (cross != null)
                                {
                                    if (!IfOverlap(cross, line.ptSt, 0.01) && !IfOverlap(cross, line.ptEnd, 0.01)) crossPts.Add(cross);
                                }
                            }
                        }
                    }
                    crossPts.Add(line.ptSt);
                    crossPts.Add(line.ptEnd);
                    // Segments that span more than 1 in X are ordered by X; steeper ones are
                    // ordered by Y, where X values are nearly equal. For example, (0,0)-(0.5,10)
                    // spans only 0.5 in X, so its points are sorted by Y.
                    if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                    {
                        crossPts.Sort((a, b) =>
                        {
                            return a.X.CompareTo(b.X);
                        });
                    }
                    else
                    {
                        crossPts.Sort((a, b) =>
                        {
                            return a.Y.CompareTo(b.Y);
                        });
                    }
                    // Each adjacent pair that is more than 0.01 apart becomes a sub-segment. It is
                    // kept only when its own midpoint lies inside the region, which decides
                    // whether that stretch between crossings is inside or outside.
                    for (int i = 0; i < crossPts.Count - 1; i++)
                    {
                        if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                        {
                            DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], line.penIndex);
                            if (IfPtInRegion(midLine.ptMid, reg))
                            {
                                result.Add(midLine);
                            }
                        }
                    }
                }
            }
            // The pieces come out in sorted order along the input, not necessarily from ptSt to
            // ptEnd.
            return result;
        }

        #endregion
        #region  LineSegmentIn Or On Region

        /// <summary>
        /// Returns the pieces of the line or arc that IfPtOnRegion accepts at their midpoint. It
        /// follows the same split, sort and pair steps as LineSegmentInRegion, but with the
        /// on-boundary tests.
        /// </summary>
        public static List<DbLine> LineSegmentOnRegion(DbLine line, DbRegion reg)
        {
            List<DbLine> result = new List<DbLine>();
            // When IfLineOnRegion rejects the input, the result is empty and no crossings are
            // computed.
            if (!IfLineOnRegion(line, reg))
            {
                return result;
            }
            // Unlike the inside version, there is no shortcut that returns the whole input; it is
            // always split at its crossings.
            if (line.ifArc)
            {
                //弧线

                List<DbPt> crossPts = new List<DbPt>();

                //取弧的交点
                for (int i = 0; i < reg.Loops.Count; i++)
                {
                    for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                    {
                        if (reg.Loops[i].Lines[j].ifArc)
                        {
                            DbPt p1 = null, p2 = null;
                            // Crossings at the arc's own ends are skipped here for the same reason
                            // as before: both ends are appended once after the loop.
                            ArcCross(reg.Loops[i].Lines[j], line, out p1, out p2);
                            if (p1 != null)
                            {
                                if (!IfOverlap(p1, line.ptSt, 0.01) && !IfOverlap(p1, line.ptEnd, 0.01)) crossPts.Add(p1);
                            }
                            if (p2 != null)
                            {
                                if (!IfOverlap(p2, line.ptSt, 0.01) && !IfOverlap(p2, line.ptEnd, 0.01)) crossPts.Add(p2);
                            }
                        }
                        else
                        {
                            DbPt p1 = null, p2 = null;
                            LineSegmentArcCross(reg.Loops[i].Lines[j], line, out p1, out p2);
                            if (p1 != null)
                            {
                                if (!IfOverlap(p1, line.ptSt, 0.01) && !IfOverlap(p1, line.ptEnd, 0.01)) crossPts.Add(p1);
                            }
                            if (p2 != null)
                            {
                                if (!IfOverlap(p2, line.ptSt, 0.01) && !IfOverlap(p2, line.ptEnd, 0.01)) crossPts.Add(p2);
                            }

                        }
                    }
                }
                crossPts.Add(line.ptSt);
                crossPts.Add(line.ptEnd);
                DbPt ptC = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
                DbPt ptMid = GetArcMid(line.ptSt, line.ptEnd, line.ptMid);
                // The reference ray is chosen by IfAnLock exactly as in LineSegmentInRegion, so
                // the angle order and midpoints match that method's.
                DbPt ptEnd = line.ptSt.EleCopy();
                if (!IfAnLock(line))
                {
                    ptEnd = line.ptEnd.EleCopy();
                }
                DbLine lineR = new DbLine(ptC, ptEnd);
                double lineRAng = GetLineAnclockRotateAng(new DbLine(ptC, ptMid), lineR);
                // The points are sorted by anticlockwise angle from the reference ray, which
                // orders them along the arc.
                crossPts.Sort((a, b) =>
                {
                    return GetLineAnclockRotateAng(new DbLine(ptC, a), lineR)
                        .CompareTo(GetLineAnclockRotateAng(new DbLine(ptC, b), lineR));
                });
                for (int i = 0; i < crossPts.Count - 1; i++)
                {
                    if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                    {
                        double ang1 = GetLineAnclockRotateAng(new DbLine(ptC, crossPts[i]), lineR);
                        double ang2 = GetLineAnclockRotateAng(new DbLine(ptC, crossPts[i + 1]), lineR);
                        // The half-way angle between the pair gives a point on the arc between
                        // them. That point is both the new arc's middle point and the point that
                        // is tested.
                        var mid = PtRotate(ptC, ptEnd, (ang2 - ang1) / 2 + ang1);
                        DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], mid, line.penIndex);
                        // A sub-arc is kept only if its middle point tests as on the region.
                        if (IfPtOnRegion(mid, reg))
                        {
                            result.Add(midLine);
                        }
                    }
                }
            }
            else
            {
                //直线

                List<DbPt> crossPts = new List<DbPt>();

                //取弧的交点
                for (int i = 0; i < reg.Loops.Count; i++)
                {
                    for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                    {
                        if (reg.Loops[i].Lines[j].ifArc)
                        {

                            DbPt p1 = null, p2 = null;
                            LineSegmentArcCross(line, reg.Loops[i].Lines[j], out p1, out p2);
                            if (p1 != null)
                            {
                                if (!IfOverlap(p1, line.ptSt, 0.01) && !IfOverlap(p1, line.ptEnd, 0.01)) crossPts.Add(p1);
                            }
                            if (p2 != null)
                            {
                                if (!IfOverlap(p2, line.ptSt, 0.01) && !IfOverlap(p2, line.ptEnd, 0.01)) crossPts.Add(p2);
                            }
                        }
                        else
                        {
                            var cross = LiSegmentCross(reg.Loops[i].Lines[j], line, 0.01);
                            if (cross != null)
                            {
                                if (!IfOverlap(cross, line.ptSt, 0.01) && !IfOverlap(cross, line.ptEnd, 0.01)) crossPts.Add(cross);
                            }
                        }
                    }
                }
                crossPts.Add(line.ptSt);
                crossPts.Add(line.ptEnd);
                // Points are ordered by X when the X span exceeds 1, and by Y otherwise, matching
                // the inside variants.
                if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                {
                    crossPts.Sort((a, b) =>
                    {
                        return a.X.CompareTo(b.X);
                    });
                }
                else
                {
                    crossPts.Sort((a, b) =>
                    {
                        return a.Y.CompareTo(b.Y);
                    });
                }
                for (int i = 0; i < crossPts.Count - 1; i++)
                {
                    if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                    {
                        DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], line.penIndex);
                        // The stretch between two neighbouring points is kept when its midpoint
                        // passes IfPtOnRegion.
                        if (IfPtOnRegion(midLine.ptMid, reg))
                        {
                            result.Add(midLine);
                        }
                    }
                }
            }
            // Empty when the gate test fails or when no piece's midpoint passes.
            return result;
        }

        #endregion

        #region  LineInRegion

        /// <summary>
        /// Splits the input against every region edge using LineArcCross and Line_SegmentCross,
        /// then keeps the pieces whose midpoint IfPtInRegion accepts. There is no whole-line
        /// shortcut and no filtering of crossings near the ends.
        /// </summary>
        public static List<DbLine> LineInRegion(DbLine line, DbRegion reg)
        {
            List<DbLine> result = new List<DbLine>();
            List<DbPt> crossPts = new List<DbPt>();

            //取弧的交点
            for (int i = 0; i < reg.Loops.Count; i++)
            {
                for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                {
                    if (reg.Loops[i].Lines[j].ifArc)
                    {

                        DbPt p1 = null;
                        DbPt p2 = null;

                        // Points from LineArcCross are kept only if IfOnArc confirms they lie
                        // within 0.01 of the region arc itself.
                        LineArcCross(line, reg.Loops[i].Lines[j], out p1, out p2);
                        if (p1 != null)
                        {
                            if (IfOnArc(reg.Loops[i].Lines[j], p1, 0.01))
                            {
                                crossPts.Add(p1);
                            }
                        }
                        if (p2 != null)
                        {
                            if (IfOnArc(reg.Loops[i].Lines[j], p2, 0.01))
                            {
                                crossPts.Add(p2);
                            }
                        }
                    }
                    else
                    {
                        // The crossing is added even when it coincides with an end of the input.
                        // Such a duplicate is dropped later, because its pair fails the 0.01
                        // overlap test.
                        var cross = Line_SegmentCross(reg.Loops[i].Lines[j], line, 0.01);
                        if (cross != null)
                        {
                            crossPts.Add(cross);
                        }
                    }
                }
            }
            // The endpoints are appended after the crossings, so the first and last pieces end at
            // the input's ends.
            crossPts.Add(line.ptSt);
            crossPts.Add(line.ptEnd);
            // The sort axis is chosen as in the other methods: X when the ends differ by more than
            // 1 in X, Y otherwise.
            if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
            {
                crossPts.Sort((a, b) =>
                {
                    return a.X.CompareTo(b.X);
                });
            }
            else
            {
                crossPts.Sort((a, b) =>
                {
                    return a.Y.CompareTo(b.Y);
                });
            }
            // Consecutive points that are at least 0.01 apart form candidate sub-segments.
            for (int i = 0; i < crossPts.Count - 1; i++)
            {
                if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                {
                    DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], line.penIndex);
                    // The midpoint decides whether that whole stretch between neighbouring
                    // crossings is inside the region.
                    if (IfPtInRegion(midLine.ptMid, reg))
                    {
                        result.Add(midLine);
                    }
                }
            }

            return result;
        }





        #endregion
        #region  LineSegmentInPolygon

        /// <summary>
        /// The polygon version of LineSegmentInRegion, for straight segments only. Edges run
        /// between successive vertices, plus a closing edge from the last vertex to the first.
        /// PolygonPts must not be empty, since Last() throws on an empty list.
        /// </summary>
        public static List<DbLine> LineSegmentInPolygonNew(DbLine line, List<DbPt> PolygonPts)
        {
            List<DbLine> result = new List<DbLine>();

            // A segment wholly inside the polygon is returned as the same instance without
            // splitting.
            if (IfLineInPolygonNew(line, PolygonPts))
            {
                //完全在线框内
                result.Add(line);
            }
            else
            {
                List<DbPt> crossPts = new List<DbPt>();

                // This loop covers edges i to i+1; the closing edge is handled separately below.
                for (int i = 0; i < PolygonPts.Count - 1; i++)
                {
                    DbLine lineSt = new DbLine(PolygonPts[i], PolygonPts[i + 1]);

                    var cross = LiSegmentCross(lineSt, line, 0.01);
                    if (cross != null)
                    {
                        if (!IfOverlap(cross, line.ptSt, 0.01) && !IfOverlap(cross, line.ptEnd, 0.01)) crossPts.Add(cross);
                    }

                }
                // The closing edge from the last vertex back to the first. If the list already
                // repeats its first point at the end, this edge has zero length.
                var cross1 = LiSegmentCross(new DbLine(PolygonPts.Last(), PolygonPts[0]), line, 0.01);
                if (cross1 != null)
                {
                    if (!IfOverlap(cross1, line.ptSt, 0.01) && !IfOverlap(cross1, line.ptEnd, 0.01)) crossPts.Add(cross1);
                }
                crossPts.Add(line.ptSt);
                crossPts.Add(line.ptEnd);
                // Points are sorted by X when the X span exceeds 1, otherwise by Y.
                if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                {
                    crossPts.Sort((a, b) =>
                    {
                        return a.X.CompareTo(b.X);
                    });
                }
                else
                {
                    crossPts.Sort((a, b) =>
                    {
                        return a.Y.CompareTo(b.Y);
                    });
                }
                for (int i = 0; i < crossPts.Count - 1; i++)
                {
                    if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                    {
                        DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], line.penIndex);
                        // A piece between two neighbouring points is kept when its midpoint passes
                        // IfPtInPolygonNew, the same test family as the whole-line check above.
                        if (IfPtInPolygonNew(midLine.ptMid, PolygonPts))
                        {
                            result.Add(midLine);
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        #region  LineSegment In On Polygon

        /// <summary>
        /// Returns the pieces of a straight segment that IfPtOnPolygon accepts at their midpoint.
        /// It is gated by IfLineOnPolygon, and PolygonPts must not be empty.
        /// </summary>
        public static List<DbLine> LineSegmentOnPolygon(DbLine line, List<DbPt> PolygonPts)
        {
            List<DbLine> result = new List<DbLine>();
            // Without this gate passing, no crossings are computed and the result is empty.
            if (IfLineOnPolygon(line, PolygonPts))
            {
                List<DbPt> crossPts = new List<DbPt>();

                for (int i = 0; i < PolygonPts.Count - 1; i++)
                {
                    DbLine lineSt = new DbLine(PolygonPts[i], PolygonPts[i + 1]);
                    var cross = LiSegmentCross(lineSt, line, 0.01);
                    if (cross != null)
                    {
                        if (!IfOverlap(cross, line.ptSt, 0.01) && !IfOverlap(cross, line.ptEnd, 0.01)) crossPts.Add(cross);
                    }
                }
                // The closing edge joins the last vertex to the first so the boundary is complete.
                var cross1 = LiSegmentCross(new DbLine(PolygonPts.Last(), PolygonPts[0]), line, 0.01);
                if (cross1 != null)
                {
                    if (!IfOverlap(cross1, line.ptSt, 0.01) && !IfOverlap(cross1, line.ptEnd, 0.01)) crossPts.Add(cross1);
                }
                crossPts.Add(line.ptSt);
                crossPts.Add(line.ptEnd);
                if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                {
                    crossPts.Sort((a, b) =>
                    {
                        return a.X.CompareTo(b.X);
                    });
                }
                else
                {
                    crossPts.Sort((a, b) =>
                    {
                        return a.Y.CompareTo(b.Y);
                    });
                }
                for (int i = 0; i < crossPts.Count - 1; i++)
                {
                    if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                    {
                        DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], line.penIndex);
                        // Each stretch between neighbouring sorted points is kept when its
                        // midpoint tests as on the polygon.
                        if (IfPtOnPolygon(midLine.ptMid, PolygonPts))
                        {
                            result.Add(midLine);
                        }
                    }
                }
            }
            return result;
        }

        #endregion
        #region LineInOrOnPolygon

        /// <summary>
        /// 直线和多边形线框的部分交点
        /// </summary>
        /// <param name="line">直线</param>
        /// <param name="PolygonPts">多边形顶点</param>
        public static List<DbLine> LineInOrOnPolygon(DbLine line, List<DbPt> PolygonPts)
        {
            // Only the crossing points themselves are used, not the input's ends. Kept pieces
            // therefore always run from one boundary crossing to another, and fewer than two
            // crossings give an empty result.
            List<DbLine> result = new List<DbLine>();
            List<DbPt> crossPts = new List<DbPt>();
            // Each polygon edge from vertex i to i+1 is tested with Line_SegmentCross at a 0.01
            // tolerance.
            for (int i = 0; i < PolygonPts.Count - 1; i++)
            {
                DbLine lineSt = new DbLine(PolygonPts[i], PolygonPts[i + 1]);
                var cross = Line_SegmentCross(lineSt, line, 0.01);
                if (cross != null)
                {
                    crossPts.Add(cross);
                }
            }
            // Last() requires PolygonPts to be non-empty; this closes the polygon from its last
            // vertex back to the first.
            var lastCross = Line_SegmentCross(new DbLine(PolygonPts.Last(), PolygonPts[0]), line, 0.01);
            if (lastCross != null)
            {
                crossPts.Add(lastCross);
            }
            // The points are sorted by X, or by Y when the ends differ by at most 1 in X, so
            // neighbours in the list are neighbours along the line.
            if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
            {
                crossPts.Sort((a, b) =>
                {
                    return a.X.CompareTo(b.X);
                });
            }
            else
            {
                crossPts.Sort((a, b) =>
                {
                    return a.Y.CompareTo(b.Y);
                });
            }
            // Two crossings that coincide within 0.01, such as the shared corner of adjacent
            // edges, do not form a piece.
            for (int i = 0; i < crossPts.Count - 1; i++)
            {
                if (!IfOverlap(crossPts[i], crossPts[i + 1], 0.01))
                {
                    DbLine midLine = new DbLine(crossPts[i], crossPts[i + 1], line.penIndex);
                    // A piece is kept when its midpoint is inside the polygon, or failing that
                    // when it lies on the boundary, so stretches running along an edge are kept
                    // too.
                    if (IfPtInPolygon(midLine.ptMid, PolygonPts))
                    {
                        result.Add(midLine);
                    }
                    else if (IfPtOnPolygon(midLine.ptMid, PolygonPts))
                    {
                        result.Add(midLine);
                    }
                }
            }
            // The pieces are returned in the sorted order along the line.
            return result;
        }

        #endregion

    }
}
