/*
 * Static geometry helpers for DbPt, DbLine, polygon point lists and column outlines:
 * tolerance-based point, line and line-list matching, ray-crossing point-in-polygon tests,
 * shoelace area, arc centre, radius and on-arc tests, straight and arc offsets, crossings against
 * column outlines, and in-place edits of plate lines and line lists. The point IfOverlap is the
 * base test that the line and list overlaps, IfOnArc, LineMerge and LineInPolygon all build on.
 * IfPtInPolygon feeds IfLineInPolygon and LineInPolygon. GetArcCenter feeds the radius overloads,
 * IfOnArc and ArcOffset, which moves arc points with GetPtOutLine or GetPtOnLine. CorPlateLine and
 * LineMerge change the DbLine objects and lists they receive, so callers see those edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
using SharpDX; 


namespace CyvaZa
{
    public static partial class GMath
    {
        /// <summary>
        /// 判断两个点为同一个点
        /// </summary>
        public static bool IfOverlap(DbPt pt1, DbPt pt2, double dist = 0.01)
        {
            // The tolerance is a square box per axis with a strict less-than, not a circle: (0,0)
            // and (0.009,0.009) match at the default 0.01 even though they are about 0.0127 apart,
            // while a gap of exactly 0.01 on one axis does not.
            if (Math.Abs(pt1.X - pt2.X) < dist && Math.Abs(pt1.Y - pt2.Y) < dist) { return true; }
            else { return false; }
        }

        /// <summary>
        /// 判断两个点为同一个点
        /// </summary>
        public static bool IfOverlap(System.Windows.Point pt1, System.Windows.Point pt2, double dist = 0.01)
        {
            // Same square-box rule as the DbPt overload, for System.Windows.Point values.
            if (Math.Abs(pt1.X - pt2.X) < dist && Math.Abs(pt1.Y - pt2.Y) < dist) { return true; }
            else { return false; }
        }

        /// <summary>
        /// 判断两条线是否重叠
        /// </summary>
        public static bool IfOverlap(DbLine line1, DbLine line2, double dist = 0.01)
        {

            // Only two straight lines or two arcs can match; a straight line against an arc always
            // gives false.
            if (!line1.ifArc && !line2.ifArc)
            {
                // Endpoints are compared in both directions, so (0,0)-(10,0) matches (10,0)-(0,0)
                // through the second pair of checks.
                if (IfOverlap(line1.ptSt, line2.ptSt, dist) && IfOverlap(line1.ptEnd, line2.ptEnd, dist) || (IfOverlap(line1.ptSt, line2.ptEnd, dist) && IfOverlap(line1.ptEnd, line2.ptSt, dist)))
                {
                    return true;
                }
                else { return false; }
            }

            else if (line1.ifArc && line2.ifArc)
            {
                // For arcs, matching ends are not enough, because arcs on the same chord can bulge
                // to opposite sides or have different radii; the mid point of line2 must also lie
                // on line1's arc.
                if (IfOverlap(line1.ptSt, line2.ptSt, dist) && IfOverlap(line1.ptEnd, line2.ptEnd, dist) || (IfOverlap(line1.ptSt, line2.ptEnd, dist) && IfOverlap(line1.ptEnd, line2.ptSt, dist)))
                {
                    if (IfOnArc(line1, line2.ptMid, dist)) { return true; }
                    else { return false; }
                }
                else { return false; }
            }
            else { return false; }
        }

        /// <summary>
        /// 判断后面的线是否和前面的线重合
        /// </summary>
        public static bool IfOverlap(List<DbLine> lines1, List<DbLine> lines2, double dist = 0.01)
        {
            // Lists of different sizes never match; two empty lists give sum 0 against a target of
            // 0 and so return true.
            if (lines1.Count == lines2.Count)
            {
                int sum = 0;
                // Each line of lines1 is paired with the first index in lines2 that it overlaps,
                // and those indices are added up.
                foreach (var item1 in lines1)
                {
                    bool bl = false;
                    for (int i = 0; i < lines2.Count; i++)
                    {
                        if (IfOverlap(item1, lines2[i], dist))
                        {
                            sum += i;
                            bl = true;
                            break;
                        }
                    }
                    // A line in lines1 with no partner in lines2 ends the test at once.
                    if (!bl) { return false; }
                }
                // The target is 0+1+…+(n−1) = (n²−n)/2; for n = 3, matches at indices 0, 1 and 2
                // give 3, which equals (9−3)/2.
                if (sum == (lines2.Count * lines2.Count - lines2.Count) / 2) { return true; }
                else { return false; }
            }
            else { return false; }
        }

        /// <summary>
        /// 判断点是否在多边形内靠射线算法
        /// </summary>
        public static bool IfPtInPolygon(DbPt pt, List<DbPt> PolygonPts)
        {
            // Even-odd ray test: each edge that crosses the horizontal line through pt to the
            // right of pt flips the flag, so an odd number of crossings means inside. An empty
            // list skips the loop and returns false.
            bool flag = false;
            int len = PolygonPts.Count;
            //循环每个顶点
            for (int i = 0, j = len - 1; i < len; j = i, i++)
            {
                //当前相邻两个顶点
                var p0 = PolygonPts[i];
                // j trails i and starts at the last vertex, so the closing edge from last to first
                // is tested without the list repeating its first point.
                var p1 = PolygonPts[j];
                // The half-open rule (lower end included, upper end excluded) counts a vertex
                // lying exactly at pt.Y once, and a horizontal edge can satisfy neither branch, so
                // it never flips the flag.
                if (pt.Y < p1.Y)
                {
                    if (p0.Y <= pt.Y)
                    {
                        // Cross-multiplied form of "pt.X is left of the edge's X at height pt.Y"
                        // for an upward edge (p1 above p0), which avoids a division. Square
                        // (0,0),(10,0),(10,10),(0,10) with pt (5,5): only edge (10,10)-(10,0)
                        // flips, since its crossing x = 10 > 5, so the result is true.
                        if ((pt.Y - p0.Y) * (p1.X - p0.X) > (pt.X - p0.X) * (p1.Y - p0.Y))
                        {
                            flag = !flag;
                        }
                    }
                }
                else if (pt.Y < p0.Y)
                {
                    // Here p0 is above and p1 at or below, so p1.Y − p0.Y is negative, and the
                    // comparison is reversed to test the same "crossing lies right of pt"
                    // condition.
                    if ((pt.Y - p0.Y) * (p1.X - p0.X) < (pt.X - p0.X) * (p1.Y - p0.Y))
                    {
                        flag = !flag;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 判断多边形包含线
        /// </summary>
        public static bool IfLineInPolygon(DbLine line, List<DbPt> PolygonPts)
        {
            // Both endpoints must be inside; an endpoint outside returns false without any edge
            // checks.
            if (GMath.IfPtInPolygon(line.ptSt, PolygonPts) && GMath.IfPtInPolygon(line.ptEnd, PolygonPts))
            {
                // With four or fewer vertices, inside endpoints are taken as enough and no edge is
                // tested.
                if (PolygonPts.Count <= 4)
                {
                    return true;
                }
                else
                {
                    // With more vertices, any crossing between the line and an edge, as reported
                    // by LiSegmentCross with tolerance 0.01, rejects the line.
                    for (int i = 0; i < PolygonPts.Count - 1; i++)
                    {
                        if (GMath.LiSegmentCross(line, new DbLine(PolygonPts[i], PolygonPts[i + 1], 9), 0.01) != null)
                        {
                            return false;
                        }
                    }
                    // The closing edge from the last vertex back to the first is checked
                    // separately, because the loop above only covers consecutive pairs.
                    if (GMath.LiSegmentCross(line, new DbLine(PolygonPts.First(), PolygonPts.Last(), 9), 0.01) != null)
                    {
                        return false;
                    }
                    return true;
                   
                }



            }
            else { return false; }
        }


        /// <summary>
        /// 判断两条直线是否平行
        /// </summary>
        public static bool IfParallel(DbLine line1, DbLine line2, double allow = 0.01)
        {
            // Angles come from LineAng and allow is compared in the same units as Math.PI, so it
            // is in radians.
            double ang1 = GMath.LineAng(line1.ptSt, line1.ptEnd);
            double ang2 = GMath.LineAng(line2.ptSt, line2.ptEnd);
            // A difference near π also counts, so lines drawn in opposite directions match: angles
            // 0.1 and 0.1+π differ by π, which is above π−0.01.
            if (Math.Abs(ang1 - ang2) < allow || Math.Abs(ang1 - ang2) > Math.PI - allow)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// 计算多边形面积
        /// </summary>
        public static double CalPolygonArea(List<DbPt> PolygonPts)
        {
            // Fewer than three points enclose nothing, so the result is 0 and the loop is never
            // reached.
            if (PolygonPts.Count < 3) { return 0; }
            double Sum = 0.0;
            for (int i = 0; i < PolygonPts.Count; i++)
            {
                // The modulo wraps the last vertex back to index 0, so the polygon needs no
                // repeated closing point.
                int nextPt = (i + 1) % PolygonPts.Count;
                // Shoelace term. For (0,0),(10,0),(10,10),(0,10) the terms are 0, 100, 100 and 0,
                // so Sum = 200, which halves to 100.
                Sum += PolygonPts[i].X * PolygonPts[nextPt].Y - PolygonPts[i].Y * PolygonPts[nextPt].X;
            }
            Sum /= 2;
            // The signed area is negative for one winding direction, so the absolute value makes
            // the vertex order irrelevant.
            return Sum < 0 ? -Sum : Sum;
        }

        /// <summary>
        /// 判断点是否在直线段上
        /// </summary>
        public static bool IfOn(DbLine LineSegment, DbPt pt, double allow = 0.01)
        {
            // Uses the triangle inequality: dis1 + dis2 equals the length only for points on the
            // segment and grows as pt moves off it.
            double LineSegmentLength = LineSegment.GetLong();
            double dis1 = GMath.Distance(pt, LineSegment.ptSt);
            double dis2 = GMath.Distance(pt, LineSegment.ptEnd);
            // The tolerance is on the extra path length, not on the perpendicular distance. For
            // (0,0)-(10,0) at the default 0.01, pt (5,0.1) gives about 10.002 and passes, pt
            // (5,0.5) gives about 10.05 and fails. The allowed side offset is about 0.22 at the
            // middle but only about 0.01 near the ends.
            if (dis1 + dis2 <= LineSegmentLength + allow)
            { return true; }
            else
            { return false; }
        }


        /// <summary>
        /// 判断点在圆弧上
        /// </summary>
        public static bool IfOnArc(DbLine arc, DbPt pt, double allow = 0.01)
        {

            // Points at either end are accepted at once, using a tighter box of allow/1.5 before
            // any circle maths.
            if (IfOverlap(arc.ptSt, pt, allow / 1.5) || IfOverlap(arc.ptEnd, pt, allow / 1.5))
            {
                return true;
            }

            // The radius is measured to the start point of the circle that GetArcCenter finds
            // through the three stored points.
            DbPt Arccenter = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            double R = Distance(Arccenter, arc.ptSt);
            //判断点是否在圆上
            if (Math.Abs(Distance(Arccenter, pt) - R) < allow)
            {
                // All four azimuths around the centre are turned from radians to degrees, so the
                // comparisons below work in degrees.
                double aSt = LineAzimuth(Arccenter, arc.ptSt) * 180 / Math.PI;
                double aEnd = LineAzimuth(Arccenter, arc.ptEnd) * 180 / Math.PI;
                double am = LineAzimuth(Arccenter, arc.ptMid) * 180 / Math.PI;
                double ap = LineAzimuth(Arccenter, pt) * 180 / Math.PI;
                // n1 counts how many of three cyclic comparisons hold for St→Mid→End. It is 2 when
                // Mid lies on the sweep of increasing azimuth from St to End, and 1 when it lies
                // on the other sweep. n2 repeats this with pt in place of Mid.
                int n1 = 0;
                int n2 = 0;
                if (am > aSt) { n1++; }
                if (aEnd > am) { n1++; }
                if (aSt > aEnd) { n1++; }
                if (ap > aSt) { n2++; }
                if (aEnd > ap) { n2++; }
                if (aSt > aEnd) { n2++; }


                // pt is on the arc when it falls on the same sweep as Mid. With aSt=0, am=90 and
                // aEnd=180, n1=2; pt at 45 gives n2=2 and is accepted, pt at 270 gives n2=1 and is
                // rejected.
                if ((n1 >= 2 && n2 >= 2) || (n1 < 2 && n2 < 2))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else { return false; }
        }

        /// <summary>
        /// 判断点是否在圆上
        /// </summary>
        public static bool IfOnCircle(DbCircle circle, DbPt pt, double allow = 0.01)
        {
            //判断点是否在圆上
            if (Math.Abs(Distance(circle.CPt, pt) - circle.Dia / 2) < allow)
            {
                // The radius is Dia/2, and a point within allow of the ring on either side counts.
                return true;
            }
            else { return false; }

        }

        /// <summary>
        /// 由三点求圆心
        /// </summary>
        public static DbPt GetArcCenter(DbPt ptSt, DbPt ptEnd, DbPt ptArc)
        {
            // The centre is where the lines GetVerDivLine builds on chord St–Arc and chord Arc–End
            // cross.
            DbLine line1 = GetVerDivLine(new DbLine(ptSt, ptArc));
            DbLine line2 = GetVerDivLine(new DbLine(ptArc, ptEnd));
            // ArcOffset treats a null result from this crossing as a straight line, so callers
            // should expect null here.
            DbPt centerPt = LineCrossPt(line1, line2);

            return centerPt;
        }


        /// <summary>
        /// 由三点求圆半径
        /// </summary>
        public static double GetArcRadius(DbPt ptSt, DbPt ptEnd, DbPt ptArc)
        {
            // The radius is measured from the centre to ptSt only; the other two points are used
            // only to find the centre.
            DbPt centerPt = GetArcCenter(ptSt, ptEnd, ptArc);

            return Distance(centerPt, ptSt);

        }

        /// <summary>
        /// This overload and the two below convert their point types to DbPt and reuse the same
        /// centre and distance path; the System.Drawing and SharpDX points carry integer
        /// coordinates.
        /// </summary>
        public static double GetArcRadius(System.Windows.Point ptSt, System.Windows.Point ptEnd, System.Windows.Point ptArc)
        {
            DbPt centerPt = GetArcCenter(new DbPt(ptSt.X, ptSt.Y), new DbPt(ptEnd.X, ptEnd.Y), new DbPt(ptArc.X, ptArc.Y));

            return Distance(centerPt, new DbPt(ptSt.X, ptSt.Y));

        }
        public static double GetArcRadius(System.Drawing.Point ptSt, System.Drawing.Point ptEnd, System.Drawing.Point ptArc)
        {
            DbPt centerPt = GetArcCenter(new DbPt(ptSt.X, ptSt.Y), new DbPt(ptEnd.X, ptEnd.Y), new DbPt(ptArc.X, ptArc.Y));

            return Distance(centerPt, new DbPt(ptSt.X, ptSt.Y));

        }
        public static double GetArcRadius(SharpDX.Point ptSt, SharpDX.Point ptEnd, SharpDX.Point ptArc)
        {
            DbPt centerPt = GetArcCenter(new DbPt(ptSt.X, ptSt.Y), new DbPt(ptEnd.X, ptEnd.Y), new DbPt(ptArc.X, ptArc.Y));

            return Distance(centerPt, new DbPt(ptSt.X, ptSt.Y));

        }

        /// <summary>
        /// 由起止点和弧度点求真正的弧中点
        /// </summary>
        public static DbPt GetArcMid(DbPt ptSt, DbPt ptEnd, DbPt ptArc)
        {
            // The three-point DbLine decides whether the points form an arc. If they do, the point
            // returned is where GetVerDivLine of chord St–End meets the arc, which is not
            // necessarily ptArc.
            DbLine line = new DbLine(ptSt, ptEnd, ptArc);
            if (line.ifArc)
            {
                DbLine line1 = GetVerDivLine(new DbLine(ptSt, ptEnd));
                return LineArcCross(line1, line);
            }
            else
            {
                // When the points do not form an arc, the DbLine's own ptMid is returned instead.
                return line.ptMid;
            }

        }

        /// <summary>
        /// 线偏移
        /// </summary>
        public static DbLine LineOffset(DbLine line, bool bl, double dist)
        {
            // The offset vector is perpendicular to the (cos a, sin a) direction that GetPtOutLine
            // steps along for the same angle.
            double angle = GMath.LineAzimuth(line.ptSt, line.ptEnd);
            if (bl)
            {
                // bl true shifts both ends by (−sin a, cos a)·dist. If the azimuth of (0,0)→(10,0)
                // is 0, dist 100 gives (0,100)-(10,100); bl false gives (0,−100)-(10,−100).
                DbPt pt1 = new DbPt(line.ptSt.X - dist * Math.Sin(angle), line.ptSt.Y + dist * Math.Cos(angle));
                DbPt pt2 = new DbPt(line.ptEnd.X - dist * Math.Sin(angle), line.ptEnd.Y + dist * Math.Cos(angle));
                // The result is always a two-point line that keeps penIndex, so an arc passed in
                // here loses its mid point.
                return (new DbLine(pt1, pt2, line.penIndex));
            }
            else
            {
                DbPt pt1 = new DbPt(line.ptSt.X + dist * Math.Sin(angle), line.ptSt.Y - dist * Math.Cos(angle));
                DbPt pt2 = new DbPt(line.ptEnd.X + dist * Math.Sin(angle), line.ptEnd.Y - dist * Math.Cos(angle));
                return (new DbLine(pt1, pt2, line.penIndex));
            }
        }

        /// <summary>
        /// 弧线偏移
        /// </summary>
        public static DbLine ArcOffset(DbLine arcL, bool bl, double dist)
        {
            // A null centre from GetArcCenter sends the call to the straight-line offset at the
            // end of the method.
            DbPt center = GetArcCenter(arcL.ptSt, arcL.ptEnd, arcL.ptMid);
            if (center != null)
            {
                if (bl)
                {
                    // Each point is pushed along its radius away from the centre by dist, so
                    // radius R becomes R+dist around the same centre; with R = 500 and dist = 100
                    // the new arc has radius 600.
                    DbPt pt1 = GetPtOutLine(new DbLine(center, arcL.ptSt), false, dist);
                    DbPt pt2 = GetPtOutLine(new DbLine(center, arcL.ptMid), false, dist);
                    DbPt pt3 = GetPtOutLine(new DbLine(center, arcL.ptEnd), false, dist);

                    // The argument order (pt1, pt3, pt2) follows the start, end, arc-point order
                    // that GetArcMid also uses for DbLine.
                    return new DbLine(pt1, pt3, pt2, arcL.penIndex);
                }
                else
                {
                    // Each point is pulled toward the centre by dist, so R = 500 and dist = 100
                    // gives radius 400.
                    DbPt pt1 = GetPtOnLine(new DbLine(center, arcL.ptSt), false, dist);
                    DbPt pt2 = GetPtOnLine(new DbLine(center, arcL.ptMid), false, dist);
                    DbPt pt3 = GetPtOnLine(new DbLine(center, arcL.ptEnd), false, dist);
                    return new DbLine(pt1, pt3, pt2, arcL.penIndex);
                }
            }
            else { return GMath.LineOffset(arcL, bl, dist); }

        }

        /// <summary>
        /// 获取直线或弧线延伸一点的点坐标
        /// </summary>
        /// <param name="bl">为True则是偏移起点</param>
        public static DbPt GetPtOutLine(DbLine line, bool bl, double dist)
        {
            // bl picks the end to move: true steps beyond ptSt along the End→St direction, false
            // steps beyond ptEnd along St→End. A negative dist moves back along the line instead.
            if (bl)
            {
                double angle = GMath.LineAzimuth(line.ptEnd, line.ptSt);
                DbPt pt1 = new DbPt();

                pt1.X = line.ptSt.X + dist * Math.Cos(angle);
                pt1.Y = line.ptSt.Y + dist * Math.Sin(angle);

                return pt1;
            }
            else
            {
                double angle = GMath.LineAzimuth(line.ptSt, line.ptEnd);
                DbPt pt1 = new DbPt();

                pt1.X = line.ptEnd.X + dist * Math.Cos(angle);
                pt1.Y = line.ptEnd.Y + dist * Math.Sin(angle);

                return pt1;
            }

        }

        /// <summary>
        /// Uses the same angles as GetPtOutLine but subtracts, so the chosen end moves inward by
        /// dist. For (0,0)-(10,0) with azimuth 0 and dist 3, bl false gives (7,0) where
        /// GetPtOutLine gives (13,0), and bl true gives (3,0).
        /// </summary>
        public static DbPt GetPtOnLine(DbLine line, bool bl, double dist)
        {
            if (bl)
            {
                double angle = GMath.LineAzimuth(line.ptEnd, line.ptSt);
                DbPt pt1 = new DbPt();

                pt1.X = line.ptSt.X - dist * Math.Cos(angle);
                pt1.Y = line.ptSt.Y - dist * Math.Sin(angle);

                return pt1;
            }
            else
            {
                double angle = GMath.LineAzimuth(line.ptSt, line.ptEnd);
                DbPt pt1 = new DbPt();

                pt1.X = line.ptEnd.X - dist * Math.Cos(angle);
                pt1.Y = line.ptEnd.Y - dist * Math.Sin(angle);

                return pt1;

            }

        }

        /// <summary>
        /// 求线和柱的离点最近的交点
        /// </summary>
        public static DbPt GetNearCroPt(GuiColumn column, DbLine line, DbPt pt)
        {
            // dist0 starts as a large sentinel, so any crossing nearer than 999999 can replace the
            // current best; the result stays null when nothing crosses.
            double dist0 = 999999;
            DbPt near = null;
            // For circular column types, only Circles[0] is used, and a column with no circles
            // returns null.
            if (column.ColType.IfCircle())
            {

                if (column.Circles.Count > 0)
                {
                    DbPt pt1 = null; DbPt pt2 = null;
                    if (!line.ifArc)
                    {
                        GMath.LiCircleCross(line, column.Circles[0], out pt1, out pt2);
                    }
                    else { GMath.CircleArcCross(column.Circles[0], line, out pt1, out pt2); }

                    // pt1 is kept first, and pt2 replaces it only when pt2 is strictly closer to
                    // pt.
                    if (pt1 != null) { near = pt1; }
                    if (pt2 != null)
                    {
                        if (near == null) { near = pt2; }
                        else
                        {
                            if (GMath.Distance(pt2, pt) < GMath.Distance(pt, near)) { near = pt2; }
                        }
                    }
                }
            }
            else
            {
                if (!line.ifArc)
                {
                    // The closing edge from the last outline point back to the first is tested
                    // before the loop, with tolerance 5, and sets the first distance to beat.
                    near = GMath.Line_SegmentCross(new DbLine(column.ColumnOutPts.First(), column.ColumnOutPts.Last(), 9), line, 5);
                    if (near != null)
                    {
                        dist0 = GMath.Distance(near, pt);
                    }
                    // Each consecutive outline edge is then tested, and a crossing replaces near
                    // only when strictly closer to pt, so on ties the earlier edge wins.
                    for (int i = 0; i < column.ColumnOutPts.Count - 1; i++)
                    {
                        double dist = 0; DbPt tmp = null;
                        if (!line.ifArc)
                        {
                            tmp = GMath.Line_SegmentCross(new DbLine(column.ColumnOutPts[i], column.ColumnOutPts[i + 1], 9), line, 5);
                        }
                        else { tmp = GMath.LineSegmentArcCross(new DbLine(column.ColumnOutPts[i], column.ColumnOutPts[i + 1], 9), line); }

                        if (tmp != null)
                        {
                            dist = GMath.Distance(tmp, pt);
                            if (dist < dist0) { near = tmp; dist0 = dist; }
                        }
                    }
                }
                else
                {
                    // Arc lines use LineSegmentArcCross on the same closing-edge-first order as
                    // the straight-line branch above.
                    near = GMath.LineSegmentArcCross(new DbLine(column.ColumnOutPts.First(), column.ColumnOutPts.Last(), 9), line);
                    if (near != null)
                    {
                        dist0 = GMath.Distance(near, pt);
                    }
                    for (int i = 0; i < column.ColumnOutPts.Count - 1; i++)
                    {
                        double dist = 0; DbPt tmp = null;
                        if (!line.ifArc)
                        {
                            tmp = GMath.Line_SegmentCross(new DbLine(column.ColumnOutPts[i], column.ColumnOutPts[i + 1], 9), line, 5);

                        }
                        else { tmp = GMath.LineSegmentArcCross(new DbLine(column.ColumnOutPts[i], column.ColumnOutPts[i + 1], 9), line); }

                        if (tmp != null)
                        {
                            dist = GMath.Distance(tmp, pt);
                            if (dist < dist0) { near = tmp; dist0 = dist; }
                        }
                    }
                }

            }

            return near;
        }

        /// <summary>
        /// 获取线和柱外轮廓的两个交点
        /// </summary>
        public static void GetCroPt(GuiColumn column, DbLine line, out DbPt croPt1, out DbPt croPt2)
        {
            // Both outputs start as null and stay null for outlines of two points or fewer.
            croPt1 = null;
            croPt2 = null;
            if (column.ColumnOutPts.Count > 2)
            {
                // Crossings are taken in edge order: the first fills croPt1, the second croPt2,
                // and a third stops the search.
                for (int i = 0; i < column.ColumnOutPts.Count - 1; i++)
                {
                    DbPt tmp = GMath.LiSegmentCross(new DbLine(column.ColumnOutPts[i], column.ColumnOutPts[i + 1], 9), line, 5);
                    if (tmp != null)
                    {
                        if (croPt1 == null) { croPt1 = tmp; }
                        else if (croPt2 == null) { croPt2 = tmp; }
                        else { i = column.ColumnOutPts.Count + 2; break; }
                    }
                }
                // The closing edge from last to first is checked only after the loop, and fills at
                // most one empty slot, so croPt2 stays null when croPt1 also had to come from that
                // edge.
                if (croPt1 == null) { croPt1 = GMath.LiSegmentCross(new DbLine(column.ColumnOutPts.First(), column.ColumnOutPts.Last(), 9), line, 5); }
                else if (croPt2 == null) { croPt2 = GMath.LiSegmentCross(new DbLine(column.ColumnOutPts.First(), column.ColumnOutPts.Last(), 9), line, 5); }
            }
        }

        /// <summary>
        /// 线为梁轴线或者墙轴线，修改板线
        /// </summary>
        public static bool CorPlateLine(GuiTrans trans, GuiPlate plate, DbElement gEle, double X, double Y, int MSR = 0)
        {
            // bl records whether plate has been handed to trans yet, so trans.Add runs at most
            // once per call and always before the first endpoint is changed.
            bool bl = true;
            DbLine line = null; DbLine axisLine = null; int width = 0;
            //MSR==0单一梁线偏移
            if (MSR == 0)
            {
                if (gEle is GuiBeam)
                {
                    GuiBeam beam = gEle as GuiBeam;
                    line = beam.axisLine;
                    // MSR 0 moves the whole axis by (X, Y); line keeps the unmoved axis for the
                    // distance tests below.
                    axisLine = line.Move(X, Y);


                    // width is an int, so width/2 below uses integer division: 250 gives 125 and
                    // 255 gives 127.
                    width = beam.BeamType.GetBeamWidth();
                }
                else if (gEle is GuiWall)
                {
                    GuiWall wall = gEle as GuiWall;
                    line = wall.axisLine;
                    axisLine = line.Move(X, Y);
                    width = wall.WallType.B;

                }
            }
            else if (MSR == 1)
            {
                //MSR==1偏移整根梁
                if (gEle is GuiBeam)
                {
                    GuiBeam beam = gEle as GuiBeam;
                    line = beam.axisLine;
                    // MSR 1 takes the moved beam axis from SyteNix.GFunc.GetBeamAxisLine instead
                    // of a plain move.
                    axisLine = SyteNix.GFunc.GetBeamAxisLine(beam, X, Y);
                    width = beam.BeamType.GetBeamWidth();
                }
                else if (gEle is GuiWall)
                {
                    GuiWall wall = gEle as GuiWall;
                    line = wall.axisLine;

                    // Each wall end is moved by (X, Y) only when its ConPts status is 1; otherwise
                    // the original axis end is kept, so one end can stay put.
                    axisLine = new DbLine(wall.ConPts[0].Status == 1 ? wall.ConPts[0].Move(X, Y) : wall.axisLine.ptSt, wall.ConPts[1].Status == 1 ? wall.ConPts[1].Move(X, Y) : wall.axisLine.ptEnd);
                    width = wall.WallType.B;
                }

            }

            // Any other MSR value leaves line null, skips the loop and returns false.
            if (MSR == 0 || MSR == 1)
            {
                for (int i = 0; i < plate.plateLines.Count; i++)
                {
                    // Only a straight axis and straight plate lines are matched; arcs on either
                    // side are skipped.
                    if (!line.ifArc && !plate.plateLines[i].ifArc)
                    {
                        // The foot of the plate line's mid point must fall on the unmoved axis
                        // segment, checked with IfOn at its default tolerance.
                        DbPt pt = GMath.FootPt(line, plate.plateLines[i].ptMid);
                        if (IfOn(line, pt))
                        {
                            // The plate line lies along the beam or wall only when its mid point
                            // and both ends are within half the width of the old axis.
                            if (Distance(line, plate.plateLines[i].ptMid) <= width / 2 && Distance(line, plate.plateLines[i].ptSt) <= width / 2 && Distance(line, plate.plateLines[i].ptEnd) <= width / 2)
                            {
                                // Previous and next plate lines with wraparound: with 4 lines, i =
                                // 0 gives ward 3 and down 1, and i = 3 gives down 0.
                                int ward = (i - 1) < 0 ? (plate.plateLines.Count - 1) : (i - 1);
                                int down = (i + 1) > (plate.plateLines.Count - 1) ? 0 : (i + 1);
                                // When line i starts where ward ends, ward's end moves; otherwise
                                // ward's start moves. Line i's start moves to the crossing of the
                                // moved axis with ward in both cases.
                                if (IfOverlap(plate.plateLines[i].ptSt, plate.plateLines[ward].ptEnd))
                                {
                                    DbPt pt2 = GMath.LineCrossPt(axisLine, plate.plateLines[ward]);
                                    if (pt2 != null)
                                    {
                                        if (bl)
                                        {
                                            trans.Add(plate); bl = false;
                                        }

                                        // Each end gets its own new DbPt, so the two lines never
                                        // share one point object that a later edit could move for
                                        // both.
                                        plate.plateLines[ward].ptEnd = new DbPt(pt2.X, pt2.Y);
                                        plate.plateLines[i].ptSt = new DbPt(pt2.X, pt2.Y);
                                    }
                                }
                                else
                                {
                                    DbPt pt2 = GMath.LineCrossPt(axisLine, plate.plateLines[ward]);
                                    if (pt2 != null)
                                    {

                                        if (bl)
                                        {
                                            trans.Add(plate); bl = false;
                                        }
                                        plate.plateLines[ward].ptSt = new DbPt(pt2.X, pt2.Y);
                                        plate.plateLines[i].ptSt = new DbPt(pt2.X, pt2.Y);
                                    }
                                }
                                // The same joining rule applies at line i's end with the next
                                // line. After both steps, line i runs along the moved axis between
                                // its neighbours.
                                if (IfOverlap(plate.plateLines[i].ptEnd, plate.plateLines[down].ptSt))
                                {
                                    DbPt pt3 = GMath.LineCrossPt(axisLine, plate.plateLines[down]);
                                    if (pt3 != null)
                                    {
                                        if (bl)
                                        {
                                            trans.Add(plate); bl = false;
                                        }

                                        plate.plateLines[down].ptSt = new DbPt(pt3.X, pt3.Y);
                                        plate.plateLines[i].ptEnd = new DbPt(pt3.X, pt3.Y);
                                    }
                                }
                                else
                                {
                                    DbPt pt3 = GMath.LineCrossPt(axisLine, plate.plateLines[down]);
                                    // When LineCrossPt returns null, that neighbour and that end
                                    // of line i are left as they were.
                                    if (pt3 != null)
                                    {
                                        if (bl)
                                        {
                                            trans.Add(plate); bl = false;
                                        }
                                        plate.plateLines[down].ptEnd = new DbPt(pt3.X, pt3.Y);
                                        plate.plateLines[i].ptEnd = new DbPt(pt3.X, pt3.Y);
                                    }

                                }
                                // Returns after the first plate line that passes the width test,
                                // even if neither crossing changed anything, so at most one plate
                                // line is edited per call.
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached when no straight plate line lay within half the width of the axis.
            return false;

        }

        /// <summary>
        /// 延伸短的线合并线,allow为最大合并距离
        /// </summary>
        public static void LineMerge(List<DbLine> lines, int allow = 5)
        {
            // Only neighbours in list order are compared. Four end pairings are tried, and the
            // first that touches decides which end of lines[i] is extended to the far end of
            // lines[i+1].
            for (int i = 0; i < lines.Count - 1; i++)
            {
                if (GMath.IfOverlap(lines[i].ptEnd, lines[i + 1].ptSt))
                {
                    // The merge also needs the far end of the next line within allow of lines[i]
                    // by Distance; the DbLine objects are changed in place, so other holders see
                    // the new ends.
                    if (Distance(lines[i], lines[i + 1].ptEnd) < allow)
                    {
                        lines[i].ptEnd = lines[i + 1].ptEnd; lines.RemoveAt(i + 1);
                        // Stepping back re-tests the grown line against its new neighbour, so
                        // three chained lines A, B, C become one: A absorbs B, then A is compared
                        // with C.
                        i--;
                    }
                }
                else if (GMath.IfOverlap(lines[i].ptEnd, lines[i + 1].ptEnd))
                {
                    if (Distance(lines[i], lines[i + 1].ptSt) < allow)
                    {
                        lines[i].ptEnd = lines[i + 1].ptSt; lines.RemoveAt(i + 1);
                        i--;
                    }
                }
                else if (GMath.IfOverlap(lines[i].ptSt, lines[i + 1].ptEnd))
                {
                    if (Distance(lines[i], lines[i + 1].ptSt) < allow)
                    {
                        lines[i].ptSt = lines[i + 1].ptSt; lines.RemoveAt(i + 1);
                        i--;
                    }
                }
                else if (GMath.IfOverlap(lines[i].ptSt, lines[i + 1].ptSt))
                {
                    if (Distance(lines[i], lines[i + 1].ptEnd) < allow)
                    {
                        lines[i].ptSt = lines[i + 1].ptEnd; lines.RemoveAt(i + 1);
                        i--;
                    }
                }

            }

            // The wrap from last to first is tried only when more than three lines remain, and at
            // most one such merge happens; the first line is removed and the last absorbs its far
            // end.
            if (lines.Count > 3)
            {
                if (IfOverlap(lines.Last().ptEnd, lines.First().ptSt))
                {
                    if (Distance(lines.Last(), lines.First().ptEnd) < allow)
                    {
                        lines.Last().ptEnd = lines.First().ptEnd; lines.RemoveAt(0);
                    }
                }
                else if (IfOverlap(lines.Last().ptEnd, lines.First().ptEnd))
                {
                    if (Distance(lines.Last(), lines.First().ptSt) < allow)
                    {
                        lines.Last().ptEnd = lines.First().ptSt; lines.RemoveAt(0);
                    }

                }
                else if (IfOverlap(lines.Last().ptSt, lines.First().ptEnd))
                {
                    if (Distance(lines.Last(), lines.First().ptSt) < allow)
                    {
                        lines.Last().ptSt = lines.First().ptSt; lines.RemoveAt(0);
                    }

                }
                else if (IfOverlap(lines.Last().ptSt, lines.First().ptSt))
                {
                    if (Distance(lines.Last(), lines.First().ptEnd) < allow)
                    {
                        lines.Last().ptSt = lines.First().ptEnd; lines.RemoveAt(0);
                    }

                }

            }


        }

        /// <summary>
        /// 判断输入线在多边形内线的集合
        /// </summary>
        public static List<DbLine> LineInPolygon(DbLine line, List<DbPt> PolygonPts)
        {
            List<DbLine> lines = new List<DbLine>();
            List<DbPt> pts1 = new List<DbPt>();
            // Crossing points are gathered from each consecutive edge with Line_SegmentCross at
            // tolerance 0.01.
            for (int i = 0; i < PolygonPts.Count - 1; i++)
            {
                DbLine polyline = new DbLine(PolygonPts[i], PolygonPts[i + 1], 9);
                DbPt pt1 = GMath.Line_SegmentCross(polyline, line, 0.01);
                if (pt1 != null)
                {
                    pts1.Add(pt1);
                }
            }
            // The closing edge from the last vertex back to the first is added separately, since
            // the loop stops at consecutive pairs.
            DbPt pt2 = GMath.Line_SegmentCross(new DbLine(PolygonPts.Last(), PolygonPts[0], 9), line, 0.01);
            if (pt2 != null)
            {
                pts1.Add(pt2);
            }
            // Crossings are ordered along the line: by X, unless the line's X span is 1 or less,
            // then by Y. For (0,0)-(0.5,100), the span of 0.5 means sorting by Y.
            if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
            {
                pts1.Sort((a, b) => { return a.X.CompareTo(b.X); });
            }
            else { pts1.Sort((a, b) => { return a.Y.CompareTo(b.Y); }); }
            // Each pair of neighbouring crossings is a candidate piece, so with fewer than two
            // crossings the result is empty, and the line's own ends never become piece ends.
            for (int i = 0; i < pts1.Count - 1; i++)
            {
                // Pieces whose ends fall within a box of 5 on both axes are dropped, which also
                // removes the repeat crossing when two edges meet the line at a shared vertex.
                if (!IfOverlap(pts1[i], pts1[i + 1], 5))
                {
                    DbLine line0 = new DbLine(pts1[i], pts1[i + 1], line.penIndex);

                    // A piece is kept only when its mid point passes the even-odd test. For square
                    // 0..10 and line (−5,5)-(15,5), the crossings at x = 0 and x = 10 give
                    // (0,5)-(10,5), whose mid (5,5) is inside.
                    if (GMath.IfPtInPolygon(line0.ptMid, PolygonPts))
                    {
                        lines.Add(line0);
                    }
                }
            }

            return lines;
        }
    }
}
