/*
 * Splits straight or arc lines against a polygon or a region into solid and dashed pieces, and
 * supplies related geometry tests: line intersection, conversion to a local frame, and overlap
 * checks between rectangles and arcs. The split methods gather the points where the line crosses
 * the boundary and order them along the line, by angle about the arc centre or by X or Y. They
 * then build a piece between each neighbouring pair and classify it by testing one point on it.
 * Pieces that test inside get pen index 5 and go to the dashed list. The RecCoin overloads share
 * one rectangle test, and the arc overloads cut arcs into chords, wrap each chord in a box and
 * reuse that test.
 */
using GuiDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaZa
{
    public static partial class GMath
    {
        /// <summary>
        /// Splits line against the closed polygon PolygonPts, whose last vertex joins back to the
        /// first. Solid pieces outside go to linesCont, and dashed pieces inside go to linesDash
        /// with pen index 5. Some branches add the caller's own line object to a list and set its
        /// penIndex to 5, so the input can be changed.
        /// </summary>
        public static void BeamLineOutPolygon(DbLine line, List<DbPt> PolygonPts, out List<DbLine> linesCont, out List<DbLine> linesDash)
        {
            // Both lists are created before any branch, so callers get non-null lists even when a
            // branch adds nothing.
            linesCont = new List<DbLine>();
            linesDash = new List<DbLine>();
            if (line.ifArc)
            {
                // An arc lying wholly outside is kept in one piece with its own pen.
                if (IfArcOutPolygon(line, PolygonPts))
                {
                    linesCont.Add(line);
                }
                else
                {
                    List<DbPt> CrossPts = new List<DbPt>();
                    // Collects up to two crossings per polygon edge; the edge from the last vertex
                    // back to the first is handled after the loop.
                    for (int i = 0; i < PolygonPts.Count - 1; i++)
                    {
                        DbLine l = new DbLine(PolygonPts[i], PolygonPts[i + 1]);
                        DbPt joint = null, joint2 = null;
                        GMath.LineSegmentArcCross(l, line, out joint, out joint2);
                        if (joint != null)
                        {
                            CrossPts.Add(joint);
                        }
                        if (joint2 != null)
                        {
                            CrossPts.Add(joint2);
                        }
                    }
                    DbLine l1 = new DbLine(PolygonPts.Last(), PolygonPts[0]);
                    DbPt joint1 = null, joint12 = null;
                    GMath.LineSegmentArcCross(l1, line, out joint1, out joint12);
                    if (joint1 != null)
                    {
                        CrossPts.Add(joint1);
                    }
                    if (joint12 != null)
                    {
                        CrossPts.Add(joint12);
                    }
                    if (CrossPts.Count > 0)
                    {
                        // ptC is the arc centre and ptM its middle point; all angles below are
                        // measured about ptC.
                        DbPt ptC = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
                        DbPt ptM = GetArcMid(line.ptSt, line.ptEnd, line.ptMid);
                        DbPt ptR = line.ptSt.EleCopy();
                        DbPt ptRplus = line.ptEnd.EleCopy();
                        // The angle between the ray to the middle and the ray to ptR is half the
                        // sweep. If it is above π, the remaining angle is used instead, and the
                        // walk starts from the end point with ptRplus becoming the start.
                        double rotateAng = GetLineAnclockRotateAng(new DbLine(ptC, ptM), new DbLine(ptC, ptR));
                        if (rotateAng > Math.PI)
                        {
                            rotateAng = Math.PI * 2 - rotateAng;
                            ptR = line.ptEnd.EleCopy();
                            ptRplus = line.ptSt.EleCopy();
                        }
                        // Example: a middle point 60° from ptR gives a sweep of 120°. A reported
                        // 300° first becomes 60° and then gives the same 120° measured from the
                        // end point.
                        rotateAng = 2 * rotateAng;
                        DbLine lineR = new DbLine(ptC, ptR);
                        double D1 = GetLineAnclockRotateAng(new DbLine(ptC, ptM), lineR);
                        // Orders the crossings by their angle from lineR, so they follow the arc
                        // from ptR towards ptRplus.
                        CrossPts.Sort((a, b) =>
                        {
                            return GetLineAnclockRotateAng(new DbLine(ptC, a), lineR).CompareTo(GetLineAnclockRotateAng(new DbLine(ptC, b), lineR));
                        });
                        // The piece from ptR to the first crossing is skipped when IfOverlap
                        // reports the crossing on ptR, so no empty piece is built.
                        if (!IfOverlap(ptR, CrossPts[0]))
                        {
                            double rotateAng0 = GetLineAnclockRotateAng(new DbLine(ptC, CrossPts[0]), lineR);
                            // Rotating ptR about the centre by half the crossing's angle gives a
                            // point on the arc halfway along the piece. It serves both as the new
                            // arc's middle point and as its test point.
                            DbPt ptsplit = GMath.PtRotate(ptC, ptR, rotateAng0 / 2);
                            // When the walk started at the end point, these pieces run against the
                            // input arc's direction.
                            DbLine l2 = new DbLine(ptR, CrossPts[0], ptsplit, line.penIndex);
                            // A piece whose halfway point is not inside the polygon is solid;
                            // otherwise it is re-penned 5 and dashed.
                            if (!IfPtInPolygon(ptsplit, PolygonPts))
                            {
                                linesCont.Add(l2);
                            }
                            else
                            {
                                l2.penIndex = 5;
                                linesDash.Add(l2);
                            }
                        }
                        if (!IfOverlap(ptRplus, CrossPts.Last()))
                        {
                            double rotateAnglast = GetLineAnclockRotateAng(new DbLine(ptC, CrossPts.Last()), lineR);
                            // The test point sits halfway between the last crossing's angle and
                            // the full sweep; for example, a crossing at 90° of a 120° sweep gives
                            // 105°.
                            DbPt ptsplitlast = GMath.PtRotate(ptC, ptR, (rotateAng - rotateAnglast) / 2 + rotateAnglast);
                            DbLine llast = new DbLine(CrossPts.Last(), ptRplus, ptsplitlast, line.penIndex);
                            if (!IfPtInPolygon(ptsplitlast, PolygonPts))
                            {
                                linesCont.Add(llast);
                            }
                            else
                            {
                                llast.penIndex = 5;
                                linesDash.Add(llast);
                            }
                        }
                        // Each pair of neighbouring crossings bounds one inner piece, which is
                        // tested at its angular midpoint in the same way.
                        for (int i = 0; i < CrossPts.Count - 1; i++)
                        {
                            double rotateAng1 = GMath.GetLineAnclockRotateAng(new DbLine(ptC, CrossPts[i]), lineR);
                            double rotateAng2 = GMath.GetLineAnclockRotateAng(new DbLine(ptC, CrossPts[i + 1]), lineR);
                            DbPt ptr = GMath.PtRotate(ptC, ptR, (rotateAng2 - rotateAng1) / 2 + rotateAng1);
                            DbLine l3 = new DbLine(CrossPts[i], CrossPts[i + 1], ptr, line.penIndex);
                            if (!IfPtInPolygon(ptr, PolygonPts))
                            {
                                linesCont.Add(l3);
                            }
                            else
                            {
                                l3.penIndex = 5;
                                linesDash.Add(l3);
                            }
                        }
                    }
                    else
                    {
                        // The arc is not wholly outside yet meets no edge, so all of it is taken
                        // as inside, and the input arc itself is re-penned and dashed.
                        line.penIndex = 5;
                        linesDash.Add(line);
                    }
                }
            }
            else
            {
                // A straight line wholly outside passes through unchanged.
                if (IfLineOutPolygon(line, PolygonPts))
                {
                    linesCont.Add(line);
                }
                else if (IfLineOnPolygon(line, PolygonPts))
                {
                    // IfLineOnPolygon held here. When both ends are on the boundary, the whole
                    // input line is re-penned 5 and dashed.
                    if (IfPtOnPolygon(line.ptSt, PolygonPts) && IfPtOnPolygon(line.ptEnd, PolygonPts))
                    {
                        line.penIndex = 5;
                        linesDash.Add(line);
                    }
                    else if (IfPtOnPolygon(line.ptSt, PolygonPts))
                    {
                        // Gathers the polygon vertices for which IfOn(line, pt) holds. If none are
                        // found, this branch adds nothing.
                        List<DbPt> interPts = new List<DbPt>();
                        foreach (DbPt pt in PolygonPts)
                        {
                            if (IfOn(line, pt))
                            {
                                interPts.Add(pt);
                            }
                        }
                        // With one such vertex, the stretch from the start (on the boundary) to it
                        // is dashed, and the rest up to the end is solid.
                        if (interPts.Count == 1)
                        {
                            linesDash.Add(new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[0].X, interPts[0].Y), 5));
                            linesCont.Add(new DbLine(new DbPt(interPts[0].X, interPts[0].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex));
                        }
                        else
                        {
                            if (interPts.Count >= 2)
                            {
                                // With several vertices, the one nearest the end point is kept:
                                // the solid piece runs from it to the end and the dashed piece
                                // from the start to it. Example: start (0,0), end (10,0) and
                                // vertices at x=3 and x=6 give solid 6–10 and dashed 0–6.
                                DbLine ltemp = new DbLine(new DbPt(interPts[0].X, interPts[0].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex);
                                for (int i = 1; i < interPts.Count; i++)
                                {
                                    DbLine ltemp1 = new DbLine(new DbPt(interPts[i].X, interPts[i].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y));
                                    if (ltemp1.GetLong() < ltemp.GetLong())
                                    {
                                        ltemp = new DbLine(new DbPt(interPts[i].X, interPts[i].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex);
                                    }
                                }
                                linesCont.Add(ltemp);
                                linesDash.Add(new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), ltemp.ptSt.EleCopy(), 5));
                            }
                        }
                    }
                    else if (IfPtOnPolygon(line.ptEnd, PolygonPts))
                    {
                        // Mirrors the branch above with the end point on the boundary: the vertex
                        // nearest the start bounds the solid piece from the start, and the dash
                        // runs on to the end.
                        List<DbPt> interPts = new List<DbPt>();
                        foreach (DbPt pt in PolygonPts)
                        {
                            if (IfOn(line, pt))
                            {
                                interPts.Add(pt);
                            }
                        }
                        if (interPts.Count == 1)
                        {
                            linesDash.Add(new DbLine(new DbPt(interPts[0].X, interPts[0].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), 5));
                            linesCont.Add(new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[0].X, interPts[0].Y), line.penIndex));
                        }
                        else
                        {
                            if (interPts.Count >= 2)
                            {
                                DbLine ltemp = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[0].X, interPts[0].Y), line.penIndex);
                                for (int i = 1; i < interPts.Count; i++)
                                {
                                    DbLine ltemp1 = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[i].X, interPts[i].Y));
                                    if (ltemp1.GetLong() < ltemp.GetLong())
                                    {
                                        ltemp = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[i].X, interPts[i].Y), line.penIndex);
                                    }
                                }
                                linesCont.Add(ltemp);
                                linesDash.Add(new DbLine(ltemp.ptEnd.EleCopy(), new DbPt(line.ptEnd.X, line.ptEnd.Y), 5));
                            }
                        }
                    }
                    else
                    {
                        List<DbPt> interPts = new List<DbPt>();
                        foreach (DbPt pt in PolygonPts)
                        {
                            if (IfOn(line, pt))
                            {
                                interPts.Add(pt);
                            }
                        }
                        // Neither end is on the boundary; a single vertex on the line yields one
                        // solid copy of the whole line.
                        if (interPts.Count == 1)
                        {
                            linesCont.Add(new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex));
                        }
                        else
                        {
                            // With two or more vertices, the one nearest the end and the one
                            // nearest the start bound two solid outer pieces, and the stretch
                            // between them is dashed. Example: vertices at x=3 and x=6 on a line
                            // from x=0 to x=10 give solid 6–10 and 0–3 and dashed 6–3.
                            if (interPts.Count >= 2)
                            {
                                DbLine ltemp = new DbLine(new DbPt(interPts[0].X, interPts[0].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex);
                                for (int i = 1; i < interPts.Count; i++)
                                {
                                    DbLine ltemp1 = new DbLine(new DbPt(interPts[i].X, interPts[i].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y));
                                    if (ltemp1.GetLong() < ltemp.GetLong())
                                    {
                                        ltemp = new DbLine(new DbPt(interPts[i].X, interPts[i].Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex);
                                    }
                                }
                                linesCont.Add(ltemp);
                                DbLine ltemp2 = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[0].X, interPts[0].Y), line.penIndex);
                                for (int i = 1; i < interPts.Count; i++)
                                {
                                    DbLine ltemp1 = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[i].X, interPts[i].Y));
                                    if (ltemp1.GetLong() < ltemp2.GetLong())
                                    {
                                        ltemp2 = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(interPts[i].X, interPts[i].Y), line.penIndex);
                                    }
                                }
                                linesCont.Add(ltemp2);
                                linesDash.Add(new DbLine(ltemp.ptSt.EleCopy(), ltemp2.ptEnd.EleCopy(), 5));
                            }
                        }
                    }
                }
                else
                {
                    // In the general case the line crosses the boundary; LiSegmentCross gives at
                    // most one point per edge, and the closing edge is added after the loop.
                    List<DbPt> CrossPts = new List<DbPt>();
                    for (int i = 0; i < PolygonPts.Count - 1; i++)
                    {
                        DbLine l = new DbLine(PolygonPts[i], PolygonPts[i + 1]);
                        DbPt joint = GMath.LiSegmentCross(l, line);
                        if (joint != null)
                        {
                            CrossPts.Add(joint);
                        }
                    }
                    DbLine l1 = new DbLine(PolygonPts.Last(), PolygonPts[0]);
                    DbPt joint1 = GMath.LiSegmentCross(l1, line);
                    if (joint1 != null)
                    {
                        CrossPts.Add(joint1);
                    }
                    // The line is not wholly outside yet has no crossing, so the input line itself
                    // is re-penned 5 and dashed.
                    if (CrossPts.Count == 0)
                    {
                        line.penIndex = 5;
                        linesDash.Add(line);
                    }
                    else
                    {
                        if (CrossPts.Count > 0)
                        {
                            // Crossings are ordered along the line's main direction, by X unless
                            // the ends differ by no more than 1 in X, in which case Y is used.
                            // Example: (0,0)–(0.5,100) is sorted by Y.
                            if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                            {
                                CrossPts.Sort((a, b) => { return a.X.CompareTo(b.X); });
                            }
                            else
                            {
                                CrossPts.Sort((a, b) => { return a.Y.CompareTo(b.Y); });
                            }
                            // The sorted order may run from either end. Whichever of the first or
                            // last crossing is nearer the start bounds the start piece, and the
                            // other bounds the end piece.
                            if (GMath.Distance(line.ptSt, CrossPts[0]) < GMath.Distance(line.ptSt, CrossPts.Last()))
                            {
                                // A piece whose crossing IfOverlap reports on the line's end point
                                // is skipped, so no zero-length piece is built.
                                if (!IfOverlap(line.ptSt, CrossPts[0]))
                                {
                                    DbLine l2 = new DbLine(line.ptSt, CrossPts[0], line.penIndex);
                                    // Each piece is classified by its midpoint: a midpoint not
                                    // inside the polygon means solid.
                                    if (!IfPtInPolygon(l2.ptMid, PolygonPts))
                                    {
                                        linesCont.Add(l2);
                                    }
                                    else
                                    {
                                        l2.penIndex = 5;
                                        linesDash.Add(l2);
                                    }
                                }
                                if (!IfOverlap(line.ptEnd, CrossPts.Last()))
                                {
                                    // This piece runs from the line's end back to the crossing, so
                                    // its direction is reversed relative to line.
                                    DbLine llast = new DbLine(line.ptEnd, CrossPts.Last(), line.penIndex);
                                    if (!IfPtInPolygon(llast.ptMid, PolygonPts))
                                    {
                                        linesCont.Add(llast);
                                    }
                                    else
                                    {
                                        llast.penIndex = 5;
                                        linesDash.Add(llast);
                                    }
                                }
                            }
                            else
                            {
                                // Here the sorted order runs from the end towards the start, so
                                // the roles of the first and last crossing swap.
                                if (!IfOverlap(line.ptSt, CrossPts.Last()))
                                {
                                    DbLine l2 = new DbLine(line.ptSt, CrossPts.Last(), line.penIndex);
                                    if (!IfPtInPolygon(l2.ptMid, PolygonPts))
                                    {
                                        linesCont.Add(l2);
                                    }
                                    else
                                    {
                                        l2.penIndex = 5;
                                        linesDash.Add(l2);
                                    }
                                }
                                if (!IfOverlap(line.ptEnd, CrossPts[0]))
                                {
                                    DbLine llast = new DbLine(line.ptEnd, CrossPts[0], line.penIndex);
                                    if (!IfPtInPolygon(llast.ptMid, PolygonPts))
                                    {
                                        linesCont.Add(llast);
                                    }
                                    else
                                    {
                                        llast.penIndex = 5;
                                        linesDash.Add(llast);
                                    }
                                }
                            }
                            // Inner pieces lie between neighbouring crossings, and each is tested
                            // at its midpoint.
                            for (int i = 0; i < CrossPts.Count - 1; i++)
                            {
                                DbLine l2 = new DbLine(CrossPts[i], CrossPts[i + 1], line.penIndex);
                                if (!IfPtInPolygon(l2.ptMid, PolygonPts))
                                {
                                    linesCont.Add(l2);
                                }
                                else
                                {
                                    l2.penIndex = 5;
                                    linesDash.Add(l2);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Splits line against a region made of loops of straight and arc edges. Solid pieces
        /// outside go to linesCont, and dashed pieces inside go to linesDash with pen index 5.
        /// Unlike the polygon version, the line's own end points join the crossing list, so the
        /// pieces cover it from end to end.
        /// </summary>
        public static void BeamLineOutRegion(DbLine line, DbRegion reg, out List<DbLine> linesCont, out List<DbLine> linesDash)
        {
            linesCont = new List<DbLine>();
            linesDash = new List<DbLine>();
            if (line.ifArc)
            {
                // An arc wholly outside the region is kept whole.
                if (GMath.IfLineOutRegion(line, reg))
                {
                    linesCont.Add(line);
                }
                else
                {
                    List<DbPt> CrossPts = new List<DbPt>();
                    // Every edge of every loop is intersected with the arc, giving up to two
                    // points each: arc edges go through ArcCross and straight edges through
                    // LineSegmentArcCross.
                    for (int i = 0; i < reg.Loops.Count; i++)
                    {
                        for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                        {
                            if (reg.Loops[i].Lines[j].ifArc)
                            {
                                DbPt ptJ1 = null, ptJ2 = null;
                                ArcCross(reg.Loops[i].Lines[j], line, out ptJ1, out ptJ2);
                                if (ptJ1 != null)
                                {
                                    CrossPts.Add(ptJ1);
                                }
                                if (ptJ2 != null)
                                {
                                    CrossPts.Add(ptJ2);
                                }
                            }
                            else
                            {
                                DbPt ptJ1 = null, ptJ2 = null;
                                LineSegmentArcCross(reg.Loops[i].Lines[j], line, out ptJ1, out ptJ2);
                                if (ptJ1 != null)
                                {
                                    CrossPts.Add(ptJ1);
                                }
                                if (ptJ2 != null)
                                {
                                    CrossPts.Add(ptJ2);
                                }
                            }
                        }
                    }
                    // Because both end points are added, even with no crossings one piece, the
                    // whole arc, is built and classified.
                    CrossPts.Add(line.ptSt);
                    CrossPts.Add(line.ptEnd);
                    DbPt ptC = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
                    DbPt ptM = GetArcMid(line.ptSt, line.ptEnd, line.ptMid);
                    // The angular walk starts at the start point when IfAnLock(line) holds and at
                    // the end point otherwise, so the sort below runs along the arc.
                    DbPt ptR = line.ptSt.EleCopy();
                    if (!IfAnLock(line))
                    {
                        ptR = line.ptEnd.EleCopy();
                    }
                    DbLine lineR = new DbLine(ptC, ptR);
                    double D1 = GetLineAnclockRotateAng(new DbLine(ptC, ptM), lineR);
                    // Sorting by angle from lineR puts the end points and crossings in order along
                    // the arc.
                    CrossPts.Sort((a, b) =>
                    {
                        return GetLineAnclockRotateAng(new DbLine(ptC, a), lineR).CompareTo(GetLineAnclockRotateAng(new DbLine(ptC, b), lineR));
                    });
                    for (int i = 0; i < CrossPts.Count - 1; i++)
                    {
                        // Neighbours that IfOverlap reports as coinciding are skipped, such as a
                        // crossing at an end point or one found on two touching edges, since they
                        // would give an empty piece.
                        if (GMath.IfOverlap(CrossPts[i], CrossPts[i + 1]))
                        {
                            continue;
                        }
                        else
                        {
                            double rotateAng1 = GMath.GetLineAnclockRotateAng(new DbLine(ptC, CrossPts[i]), lineR);
                            double rotateAng2 = GMath.GetLineAnclockRotateAng(new DbLine(ptC, CrossPts[i + 1]), lineR);
                            // The point at the mean angle lies on the arc between the pair and is
                            // both the piece's middle point and its test point. Example: a pair at
                            // 20° and 80° tests the point rotated 50° from ptR.
                            DbPt ptr = GMath.PtRotate(ptC, ptR, (rotateAng2 - rotateAng1) / 2 + rotateAng1);
                            DbLine l = new DbLine(CrossPts[i], CrossPts[i + 1], ptr, line.penIndex);
                            // A piece whose test point lies outside is solid; any other piece is
                            // re-penned 5 and dashed.
                            if (IfPtOutRegion(ptr, reg))
                            {
                                linesCont.Add(l);
                            }
                            else
                            {
                                l.penIndex = 5;
                                linesDash.Add(l);
                            }
                        }
                    }
                }
            }
            else
            {
                // A straight line wholly outside the region passes through unchanged.
                if (GMath.IfLineOutRegion(line, reg))
                {
                    linesCont.Add(line);
                }
                else
                {
                    List<DbPt> CrossPts = new List<DbPt>();
                    // Arc edges give up to two crossings through LineSegmentArcCross, with the
                    // line passed first; straight edges give at most one through LiSegmentCross.
                    for (int i = 0; i < reg.Loops.Count; i++)
                    {
                        for (int j = 0; j < reg.Loops[i].Lines.Count; j++)
                        {
                            if (reg.Loops[i].Lines[j].ifArc)
                            {
                                DbPt ptJ1 = null, ptJ2 = null;
                                LineSegmentArcCross(line, reg.Loops[i].Lines[j], out ptJ1, out ptJ2);
                                if (ptJ1 != null)
                                {
                                    CrossPts.Add(ptJ1);
                                }
                                if (ptJ2 != null)
                                {
                                    CrossPts.Add(ptJ2);
                                }
                            }
                            else
                            {
                                DbPt ptJ1 = GMath.LiSegmentCross(reg.Loops[i].Lines[j], line);
                                if (ptJ1 != null)
                                {
                                    CrossPts.Add(ptJ1);
                                }
                            }
                        }
                    }
                    // The end points bound the first and last pieces, so the pieces cover the full
                    // line.
                    CrossPts.Add(line.ptSt);
                    CrossPts.Add(line.ptEnd);
                    // Uses the same ordering rule as the polygon version: by X, or by Y when the
                    // ends differ by no more than 1 in X.
                    if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
                    {
                        CrossPts.Sort((a, b) => { return a.X.CompareTo(b.X); });
                    }
                    else
                    {
                        CrossPts.Sort((a, b) => { return a.Y.CompareTo(b.Y); });
                    }
                    for (int i = 0; i < CrossPts.Count - 1; i++)
                    {
                        // Coincident neighbours are skipped, and every other pair becomes a piece
                        // classified by its midpoint.
                        if (!IfOverlap(CrossPts[i], CrossPts[i + 1]))
                        {
                            DbLine l = new DbLine(CrossPts[i], CrossPts[i + 1], line.penIndex);
                            if (IfPtOutRegion(l.ptMid, reg))
                            {
                                linesCont.Add(l);
                            }
                            else
                            {
                                l.penIndex = 5;
                                linesDash.Add(l);
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Returns where the infinite lines through line1 and line2 meet, so the point may lie
        /// outside both segments. It returns null when their LineAng directions are within allow of
        /// 0 or of π apart.
        /// </summary>
        public static DbPt LineCrossPt(DbLine line1, DbLine line2, double allow)
        {
            DbPt pt = null;
            double ang1 = GMath.LineAng(line1.ptSt, line1.ptEnd);
            double ang2 = GMath.LineAng(line2.ptSt, line2.ptEnd);
            // The angle gate skips near-parallel pairs, for which E below is zero or close to it.
            if (Math.Abs(ang1 - ang2) > allow && Math.Abs(ang1 - ang2) < Math.PI - allow)
            {
                // Writes each line as A·x + B·y + F = 0 and C·x + D·y + G = 0, then solves by
                // Cramer's rule with determinant E. Example: (0,0)–(2,2) and (0,2)–(2,0) give
                // A=-2, B=2, F=0, C=2, D=2, G=-4 and E=-8, hence the point (1,1).
                double A = line1.ptSt.Y - line1.ptEnd.Y;
                double B = line1.ptEnd.X - line1.ptSt.X;
                double C = line2.ptSt.Y - line2.ptEnd.Y;
                double D = line2.ptEnd.X - line2.ptSt.X;
                double E = A * D - C * B;
                double F = line1.ptSt.X * line1.ptEnd.Y - line1.ptEnd.X * line1.ptSt.Y;
                double G = line2.ptSt.X * line2.ptEnd.Y - line2.ptEnd.X * line2.ptSt.Y;
                pt = new DbPt((B * G - D * F) / E, (C * F - A * G) / E);
            }
            return pt;
        }
        /// <summary>
        /// Expresses pt in a local frame with origin pt0, X axis towards ptx and Y axis towards
        /// pty.
        /// </summary>
        public static DbPt NewCor(DbPt pt0, DbPt ptx, DbPt pty, DbPt pt)
        {
            double newX = 0;
            double newY = 0;
            // When the axes line up with the global ones within 0.001, the coordinates are plain
            // differences, negated for an axis that points the negative way. Example: pt0 (10,10),
            // ptx (20,10), pty (10,0) and pt (13,4) give (3,6).
            if (IsEqual(ptx.Y - pt0.Y, 0, 0.001) && IsEqual(pty.X - pt0.X, 0, 0.001))
            {
                newX = pt.X - pt0.X;
                if (ptx.X - pt0.X < 0) newX = -newX;
                newY = pt.Y - pt0.Y;
                if (pty.Y - pt0.Y < 0) newY = -newY;
            }
            else
            {
                // Otherwise each coordinate is vec * axis divided by the axis length, which is the
                // component of pt0→pt along that axis as given by Vector's * operator.
                Vector vec = new Vector(pt0, pt);
                Vector Vx = new Vector(pt0, ptx);
                Vector Vy = new Vector(pt0, pty);
                newX = vec * Vx / Vx.Norm();
                newY = vec * Vy / Vy.Norm();
            }
            return new DbPt(newX, newY);
        }
        /// <summary>
        /// Uses the same projection with the axes given as vectors; they need not have length 1,
        /// since each result is divided by Norm().
        /// </summary>
        public static DbPt NewCor(DbPt pt0, Vector Vx, Vector Vy, DbPt pt)
        {
            Vector vec = new Vector(pt0, pt);
            double newX = vec * Vx / Vx.Norm();
            double newY = vec * Vy / Vy.Norm();
            return new DbPt(newX, newY);
        }
        /// <summary>
        /// Returns a new line with the two end points swapped; only those points are passed to the
        /// constructor.
        /// </summary>
        public static DbLine OpLine(DbLine line)
        {
            return new DbLine(line.ptEnd, line.ptSt);
        }
        /// <summary>
        /// Reports whether two rectangles overlap or lie within Range of each other. A positive
        /// Range widens the test, so boxes with a gap no larger than Range still count.
        /// </summary>
        public static bool RecCoin(RecBox r1, RecBox r2, double Range = 0)
        {
            // When both boxes have IfNor set, their X and Y extents are compared directly. Despite
            // the names, minx/miny hold r1's coordinates and maxx/maxy hold r2's.
            if (r1.IfNor && r2.IfNor)
            {
                List<double> minx = new List<double>();
                List<double> miny = new List<double>();
                List<double> maxx = new List<double>();
                List<double> maxy = new List<double>();
                foreach (DbPt pt in r1.Pts)
                {
                    minx.Add(pt.X);
                    miny.Add(pt.Y);
                }
                foreach (DbPt pt in r2.Pts)
                {
                    maxx.Add(pt.X);
                    maxy.Add(pt.Y);
                }
                // A gap larger than Range on either axis separates the boxes. Example: r1 with X
                // in [0,100] and r2 with X in [105,200] gives false for Range 0, while Range 10
                // lets the test go on.
                if (minx.Min() > maxx.Max() + Range) return false;
                if (minx.Max() < maxx.Min() - Range) return false;
                if (miny.Min() > maxy.Max() + Range) return false;
                if (miny.Max() < maxy.Min() - Range) return false;
            }
            else
            {
                // Otherwise r2's corners are mapped into r1's frame, where Pts[0] is the origin,
                // Pts[1] sets the X axis and Pts[3] the Y axis, so Pts needs at least four points.
                // r2 is apart when all its corners fall beyond [0, LengthX] or [0, LengthY] by
                // more than Range.
                List<double> minx = new List<double>();
                List<double> miny = new List<double>();
                foreach (DbPt pt in r2.Pts)
                {
                    DbPt pt1 = NewCor(r1.Pts[0], r1.Pts[1], r1.Pts[3], pt);
                    minx.Add(pt1.X);
                    miny.Add(pt1.Y);
                }
                if (0 > minx.Max() + Range) return false;
                if (r1.LengthX < minx.Min() - Range) return false;
                if (0 > miny.Max() + Range) return false;
                if (r1.LengthY < miny.Min() - Range) return false;
                List<double> maxx = new List<double>();
                List<double> maxy = new List<double>();
                // The same test is repeated from r2's frame, since a gap may show along either
                // box's axes.
                foreach (DbPt pt in r1.Pts)
                {
                    DbPt pt1 = NewCor(r2.Pts[0], r2.Pts[1], r2.Pts[3], pt);
                    maxx.Add(pt1.X);
                    maxy.Add(pt1.Y);
                }
                if (0 > maxx.Max() + Range) return false;
                if (r2.LengthX < maxx.Min() - Range) return false;
                if (0 > maxy.Max() + Range) return false;
                if (r2.LengthY < maxy.Min() - Range) return false;
            }
            return true;
        }
        /// <summary>
        /// Tests a rectangle against an arc widened by HalfOff on each side. The arc is cut into
        /// chords, each chord is wrapped in a box, and true is returned at the first box that meets
        /// r1.
        /// </summary>
        public static bool RecCoin(RecBox r1, DbLine Arc, double HalfOff, double Range = 0)
        {
            // The length is cast to int before the integer division by 500, so 1750 gives 3 and an
            // arc shorter than 500 gives 0.
            int acrDiv = (int)Arc.GetLong() / 500;
            List<DbPt> pts = GetAcrDivPts(Arc, acrDiv);
            for (int i = 0; i < pts.Count - 1; i++)
            {
                DbLine l = new DbLine(pts[i], pts[i + 1]);
                RecBox r = new RecBox();
                r.GetPts(l, HalfOff);
                if (RecCoin(r1, r, Range)) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Two widened arcs overlap if any chord box of the first meets any chord box of the
        /// second. All boxes are built first, then pairs are compared until one matches.
        /// </summary>
        public static bool RecCoin(DbLine Arc1, double HalfOff1, DbLine Arc2, double HalfOff2, double Range = 0)
        {
            int acrDiv1 = (int)Arc1.GetLong() / 500;
            int acrDiv2 = (int)Arc2.GetLong() / 500;
            List<DbPt> pts1 = GetAcrDivPts(Arc1, acrDiv1);
            List<DbPt> pts2 = GetAcrDivPts(Arc2, acrDiv2);
            List<RecBox> recs1 = new List<RecBox>();
            List<RecBox> recs2 = new List<RecBox>();
            for (int i = 0; i < pts1.Count - 1; i++)
            {
                DbLine l = new DbLine(pts1[i], pts1[i + 1]);
                RecBox r = new RecBox();
                r.GetPts(l, HalfOff1);
                recs1.Add(r);
            }
            for (int i = 0; i < pts2.Count - 1; i++)
            {
                DbLine l = new DbLine(pts2[i], pts2[i + 1]);
                RecBox r = new RecBox();
                r.GetPts(l, HalfOff2);
                recs2.Add(r);
            }
            foreach (var rec1 in recs1)
            {
                foreach (var rec2 in recs2)
                {
                    if (RecCoin(rec1, rec2, Range)) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// Picks the overlap test from whether each axis is an arc. An arc axis replaces its own
        /// rectangle with chord boxes of half width b / 2, so r1 is not used when Axis is an arc
        /// and r2 is not used when Axis1 is.
        /// </summary>
        public static bool RecCoin(RecBox r1, RecBox r2, DbLine Axis, int b, DbLine Axis1, int b1, double Range = 0)
        {
            if (Axis.ifArc && Axis1.ifArc)
            {
                // b and b1 are int, so the halves come from integer division; for example, b = 25
                // gives 12.
                return RecCoin(Axis, b / 2, Axis1, b1 / 2, Range);
            }
            else if (Axis.ifArc)
            {
                return GMath.RecCoin(r2, Axis, b / 2, Range);
            }
            else if (Axis1.ifArc)
            {
                return GMath.RecCoin(r1, Axis1, b1 / 2, Range);
            }
            else
            {
                return GMath.RecCoin(r1, r2, Range);
            }
        }
        /// <summary>
        /// True when the midpoint of l is inside the polygon and no polygon edge, including the
        /// closing one, crosses l.
        /// </summary>
        public static bool IfAbsLineInPolygon(DbLine l, List<DbPt> PolygonPts)
        {
            int ptNums = PolygonPts.Count;
            if (!IfPtInPolygon(l.ptMid, PolygonPts)) return false;
            DbPt ptA, ptB;
            // j trails i and starts at the last vertex, so the first pair checked is the closing
            // edge from the last vertex to the first.
            for (int i = 0, j = ptNums - 1; i < ptNums; j = i, i++)
            {
                ptA = PolygonPts[i];
                ptB = PolygonPts[j];
                DbLine l1 = new DbLine(ptA, ptB, 9);
                DbPt pt = LiSegmentCross(l1, l);
                if (pt != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Boundary points count as well as interior ones; the on-boundary test runs first.
        /// </summary>
        public static bool IfPtInOrOnPolygon(DbPt pt, List<DbPt> PolygonPts)
        {
            if (IfPtOnPolygon(pt, PolygonPts)) return true;
            if (IfPtInPolygon(pt, PolygonPts)) return true;
            return false;
        }
    }
}
