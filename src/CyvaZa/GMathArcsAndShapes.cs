/*
 * Static geometry helpers for the drawing model. Arcs are stored as DbLine values, and each arc's
 * circle is rebuilt from ptSt, ptMid and ptEnd through GetArcCenter. That circle is then
 * intersected, projected onto or measured against. Straight-segment helpers test bounding boxes
 * and overlap, and trim pairs of near-collinear segments down to their shared stretch. Tolerance
 * lookups search lists of points, lines and circles. Other helpers give polygon centroids, arc
 * direction and rectangle edges. Nothing is shared between calls: the methods only change their
 * ref/out arguments and the DbRec passed to GetRecLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
namespace CyvaZa
{
    public static partial class GMath
    {
        /// <summary>
        /// 判断直线和矩形框是否相交
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="minX2"></param>
        /// <param name="maxX2"></param>
        /// <param name="minY2"></param>
        /// <param name="maxY2"></param>
        /// <returns></returns>
        public static bool IfCross(DbLine line1, double minX2, double maxX2, double minY2, double maxY2)
        {
            // Only the segment's axis-aligned bounding box is tested against the rectangle, not
            // the segment itself; the two swaps below leave x1 <= x2 and y1 <= y2.
            double x1 = line1.ptSt.X;
            double x2 = line1.ptEnd.X;
            if (x1 > x2)
            {
                x2 = x1;
                x1 = line1.ptEnd.X;
            }
            double y1 = line1.ptSt.Y;
            double y2 = line1.ptEnd.Y;
            if (y1 > y2)
            {
                y2 = y1;
                y1 = line1.ptEnd.Y;
            }
            // Both boxes grow by 1 on every side, so boxes up to 2 units apart still count as
            // crossing. For example, a segment ending at x = 10 and a rectangle starting at x = 12
            // give x2 = 11 and minX2 = 11, so the left test fails and true is returned.
            x2 = x2 + 1;
            maxX2 = maxX2 + 1;
            y2 = y2 + 1;
            maxY2 = maxY2 + 1;
            x1 = x1 - 1;
            minX2 = minX2 - 1;
            y1 = y1 - 1;
            minY2 = minY2 - 1;
            #region  算法
            // The four separation tests assume that, after the swaps above, the segment box's min
            // is not above its max; if none of them separates the boxes, they overlap.
            if (x2 < minX2)//红框在蓝框左侧
            {
                return false;
            }
            else if (y2 < minY2)//红框在蓝框下侧
            {
                return false;
            }
            else if (x1 > maxX2)//红框在蓝框右侧
            {
                return false;
            }
            else if (y1 > maxY2)//红框在蓝框上侧
            {
                return false;
            }
            return true;
            #endregion
        }
        /// <summary>
        /// 求解一元二次方程组
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static List<double> x(double a, double b, double c)
        {
            // The roots come from the quadratic formula. If Dalt is negative the list is returned
            // empty. If Dalt is 0 the same root is added twice. Callers must pass a nonzero a,
            // because 2.0 * a is the divisor.
            List<double> Lret = new List<double>();
            // Dalt is the discriminant b² − 4ac. For a = 1, b = −3, c = 2 it is 1, giving roots (3
            // − 1) / 2 = 1 and then (3 + 1) / 2 = 2.
            double Dalt = (b * b) - (4.0 * a * c);
            if (Dalt >= 0)
            {
                Lret.Add((-b - Math.Sqrt(Dalt)) / (2.0 * a));
                Lret.Add((-b + Math.Sqrt(Dalt)) / (2.0 * a));
            }
            return Lret;
        }
        #region      判断直线匹配性
        /// <summary>
        /// 判断两直线是否相似
        /// </summary>
        /// <param name="line">矩形的长边</param>
        /// <param name="line1">边另一条边</param>
        /// <param name="Dis">两边之间的距离不应超过</param>
        /// <param name="Ang">两边之前的垂线不应超过这么多度</param>
        /// <param name="Over">两边之前的垂线不应超出矩形</param>
        /// <param name="Range">两边之前的垂线不应超出矩形</param>
        /// <returns></returns>
        public static bool IfMatch(DbLine line, DbLine line1, int Dis = 1000, int Ang = 30, int Over = 1000, int Range = 300)
        {
            // Ang is given in degrees and converted to radians here, so 30 becomes about 0.5236.
            double DealAng = Ang / 360.0 * 2.0 * Math.PI;
            // ShortLine is the line through line's midpoint built by GetVerLine; its ptEnd gives
            // the second axis of the local frame used by NewCor below.
            DbLine ShortLine = GetVerLine(line, line.ptMid);
            if (GetLineCroAng(line, line1) < DealAng)
            {//  1   line长边    line1 其一边    垂线其一边两垂点的情况
                // The endpoints of line1 are expressed in a frame built from line.ptMid,
                // line.ptEnd and ShortLine.ptEnd. Below, X is read as the position along line
                // measured from its midpoint, and Y as the offset across it.
                DbPt pt1 = NewCor(line.ptMid, line.ptEnd, ShortLine.ptEnd, line1.ptSt);
                DbPt pt2 = NewCor(line.ptMid, line.ptEnd, ShortLine.ptEnd, line1.ptEnd);
                double DealLonag = line.GetLong() / 2.0;
                // Both endpoints of line1 must lie within Dis of line, measured across it;
                // otherwise the method returns false whatever the angle.
                if (Math.Abs(pt1.Y) <= Dis && Math.Abs(pt2.Y) <= Dis)
                {
                    int Flag = 0;
                    // In case 1, both projected ends fall within half of line's length plus the
                    // Range margin. Only the count being nonzero matters for Flag, so at most one
                    // branch adds to it.
                    if (Math.Abs(pt1.X) <= DealLonag + Range && Math.Abs(pt2.X) <= DealLonag + Range)
                    { //如果两个垂点均在line长边范围内（含Range冗余）
                        Flag++;
                    }
                    else if (Math.Abs(pt1.X) >= DealLonag - Range && Math.Abs(pt2.X) >= DealLonag - Range)
                    {//如果两个垂点均在line长边外则需垂线在矩形内（红框）Range那么多冗余 一正负
                        // This case is reached only when case 1 failed. Both ends lie near or
                        // beyond line's ends, and the opposite signs mean line1 spans across the
                        // midpoint. For example, with length 2000 (half 1000) and Range 300, X
                        // values of −1200 and 1400 fail case 1 but pass here.
                        if (pt1.X * pt2.X < 0)
                        {
                            Flag++;
                        }
                    }
                    else if ((Math.Abs(pt1.X) <= DealLonag && DealLonag - Math.Abs(pt1.X) >= Over) || (Math.Abs(pt2.X) <= DealLonag && DealLonag - Math.Abs(pt2.X) >= Over))
                    {//如果只有一个垂点在line长边内则需明显深入矩形长度

                        // In case 3, one end lies inside line's half length and at least Over
                        // short of its end, so line1 reaches clearly into the rectangle.
                        Flag++;
                    }
                    if (Flag != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        /// <summary>
        /// LiSegment向axis投影最长投影
        /// </summary>
        /// <param name="LiSegment"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public static DbLine ProLiSegment(DbLine LiSegment, DbLine axis)
        {
            // Both endpoints are dropped onto axis with FootPt, so the result is LiSegment's
            // shadow on axis. It keeps LiSegment's direction, so ptSt comes from LiSegment.ptSt.
            DbPt p1 = FootPt(axis, LiSegment.ptSt), p2 = FootPt(axis, LiSegment.ptEnd);

            return new DbLine(p1, p2);
        }

        /// <summary>
        /// 判断一点是否与线段两端之一重合
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="line"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static bool IfOverlap(DbPt pt, DbLine line, double Range = 0.01)
        {
            // The test passes if either endpoint lies within Range of pt; the start point is
            // checked first.
            if (IfOverlap(pt, line.ptSt, Range))
            {
                return true;
            }
            else if (IfOverlap(pt, line.ptEnd, Range))
            {
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 横纵线化简，求借重叠部分，产生一条新线
        /// </summary>
        /// <param name="LiSegment1"></param>
        /// <param name="LiSegment2"></param>
        public static void ProEachLiSeg(ref DbLine LiSegment1, ref DbLine LiSegment2, double Range = 0.01)
        {
            // Both ref segments are replaced by the pieces that overlap each other. If no usable
            // overlap is found, both are set to null, so callers must check for null after the
            // call.
            DbPt p1 = FootPt(LiSegment2, LiSegment1.ptSt), p2 = FootPt(LiSegment2, LiSegment1.ptEnd);
            DbPt p3 = FootPt(LiSegment1, LiSegment2.ptSt), p4 = FootPt(LiSegment1, LiSegment2.ptEnd);
            ///p1,p2为line1端点在line2上的垂点
            ///p3,p4为line2端点在line1上的垂点
            if (GMath.IfOn(LiSegment2, p1, Range))
            {
                // If both feet of LiSegment1 fall on LiSegment2, all of LiSegment1 lies over
                // LiSegment2. Only LiSegment2 is cut down to p1..p2, and LiSegment1 stays as it
                // was.
                if (GMath.IfOn(LiSegment2, p2, Range))
                {
                    LiSegment2 = new DbLine(p1, p2);
                }
                else if (GMath.IfOn(LiSegment1, p3, Range) && !IfOverlap(p3, LiSegment1.ptSt, 5.0))
                {
                    // Only LiSegment1's start lies over LiSegment2, so the overlap runs from that
                    // start to LiSegment2's start (p3). The 5.0 check above rejects a foot that
                    // lands within 5 of LiSegment1.ptSt, which would leave an almost zero-length
                    // overlap.
                    LiSegment1 = new DbLine(LiSegment1.ptSt, p3);
                    LiSegment2 = new DbLine(LiSegment2.ptSt, p1);
                }
                else if (GMath.IfOn(LiSegment1, p4, Range) && !IfOverlap(p4, LiSegment1.ptSt, 5.0))
                {
                    LiSegment1 = new DbLine(LiSegment1.ptSt, p4);
                    LiSegment2 = new DbLine(p1, LiSegment2.ptEnd);
                }
                else
                {
                    // If neither of LiSegment2's ends projects inside LiSegment1 far enough from
                    // its start, the pair is treated as not overlapping.
                    LiSegment1 = null;
                    LiSegment2 = null;
                }
            }
            else if (GMath.IfOn(LiSegment2, p2, Range))
            {
                // This mirrors the branch above: only LiSegment1's end lies over LiSegment2, so
                // the overlap must reach back from LiSegment1.ptEnd. Feet within 5 of that end are
                // rejected.
                if (GMath.IfOn(LiSegment1, p3, Range) && !IfOverlap(p3, LiSegment1.ptEnd, 5.0))
                {
                    LiSegment1 = new DbLine(p3, LiSegment1.ptEnd);
                    LiSegment2 = new DbLine(LiSegment2.ptSt, p2);
                }
                else if (GMath.IfOn(LiSegment1, p4, Range) && !IfOverlap(p4, LiSegment1.ptEnd, 5.0))
                {
                    LiSegment1 = new DbLine(p4, LiSegment1.ptEnd);
                    LiSegment2 = new DbLine(p2, LiSegment2.ptEnd);
                }
                else
                {
                    LiSegment1 = null;
                    LiSegment2 = null;
                }
            }
            else
            {
                // Neither end of LiSegment1 lies over LiSegment2. The only remaining overlap is
                // LiSegment2 lying wholly inside LiSegment1, in which case LiSegment1 is cut to
                // p3..p4 and LiSegment2 is kept.
                if (GMath.IfOn(LiSegment1, p4, Range) && GMath.IfOn(LiSegment1, p3, Range))
                {
                    LiSegment1 = new DbLine(p3, p4);
                }
                else
                {
                    LiSegment1 = null;
                    LiSegment2 = null;
                }
            }


            return;
        }


        /// <summary>
        /// 横纵线化简，求借重叠部分，产生一条新线
        /// </summary>
        /// <param name="LiSegment1"></param>
        /// <param name="LiSegment2"></param>
        public static void ProEachLiSeg(ref DbLine LiSegment1, ref DbLine LiSegment2, Vector Vec)
        {
            // The branch logic matches the Range overload. The difference is that endpoints are
            // carried along direction Vec with LineCrossPt instead of dropped perpendicularly. The
            // tolerance is fixed at 0.01 here.
            DbPt p1 = LineCrossPt(LiSegment2, new DbLine(LiSegment1.ptSt, LiSegment1.ptSt + Vec)), p2 = LineCrossPt(LiSegment2, new DbLine(LiSegment1.ptEnd, LiSegment1.ptEnd + Vec));
            DbPt p3 = LineCrossPt(LiSegment1, new DbLine(LiSegment2.ptSt, LiSegment2.ptSt + Vec)), p4 = LineCrossPt(LiSegment1, new DbLine(LiSegment2.ptEnd, LiSegment2.ptEnd + Vec));
            ///p1,p2为line1端点沿Vec在line2上的投影点
            ///p3,p4为line2端点沿Vec在line1上的投影点
            if (GMath.IfOn(LiSegment2, p1, 0.01))
            {
                if (GMath.IfOn(LiSegment2, p2, 0.01))
                {
                    LiSegment2 = new DbLine(p1, p2);
                }
                else if (GMath.IfOn(LiSegment1, p3, 0.01) && !IfOverlap(p3, LiSegment1.ptSt, 5.0))
                {
                    LiSegment1 = new DbLine(LiSegment1.ptSt, p3);
                    LiSegment2 = new DbLine(LiSegment2.ptSt, p1);
                }
                else if (GMath.IfOn(LiSegment1, p4, 0.01) && !IfOverlap(p4, LiSegment1.ptSt, 5.0))
                {
                    LiSegment1 = new DbLine(LiSegment1.ptSt, p4);
                    LiSegment2 = new DbLine(p1, LiSegment2.ptEnd);
                }
                else
                {
                    LiSegment1 = null;
                    LiSegment2 = null;
                }
            }
            else if (GMath.IfOn(LiSegment2, p2, 0.01))
            {
                if (GMath.IfOn(LiSegment1, p3, 0.01) && !IfOverlap(p3, LiSegment1.ptEnd, 5.0))
                {
                    LiSegment1 = new DbLine(p3, LiSegment1.ptEnd);
                    LiSegment2 = new DbLine(LiSegment2.ptSt, p2);
                }
                else if (GMath.IfOn(LiSegment1, p4, 0.01) && !IfOverlap(p4, LiSegment1.ptEnd, 5.0))
                {
                    LiSegment1 = new DbLine(p4, LiSegment1.ptEnd);
                    LiSegment2 = new DbLine(p2, LiSegment2.ptEnd);
                }
                else
                {
                    LiSegment1 = null;
                    LiSegment2 = null;
                }
            }
            else
            {
                // As in the other overload, this last branch needs both of LiSegment2's projected
                // ends on LiSegment1 before LiSegment1 is trimmed. If that fails, both refs become
                // null.
                if (GMath.IfOn(LiSegment1, p4, 0.01) && GMath.IfOn(LiSegment1, p3, 0.01))
                {
                    LiSegment1 = new DbLine(p3, p4);
                }
                else
                {
                    LiSegment1 = null;
                    LiSegment2 = null;
                }
            }


            return;
        }
        /// <summary>
        /// 判断线段公共部分
        /// </summary>
        /// <param name="LiSegment1"></param>
        /// <param name="LiSegment2"></param>
        /// <returns></returns>
        public static DbLine OverLiSegment(DbLine LiSegment1, DbLine LiSegment2)
        {
            // Full containment is checked first, and the shorter segment itself is returned, not a
            // copy. The later branches pair one endpoint from each segment that lies on the other.
            if (GMath.IfOn(LiSegment2, LiSegment1.ptSt, 0.01) && GMath.IfOn(LiSegment2, LiSegment1.ptEnd, 0.01))
            {
                return LiSegment1;
            }
            else if (GMath.IfOn(LiSegment1, LiSegment2.ptSt, 0.01) && GMath.IfOn(LiSegment1, LiSegment2.ptEnd, 0.01))
            {
                return LiSegment2;
            }
            else if (GMath.IfOn(LiSegment2, LiSegment1.ptSt, 0.01) && GMath.IfOn(LiSegment1, LiSegment2.ptSt, 0.01))
            {
                // LiSegment1 starts inside LiSegment2 and LiSegment2 starts inside LiSegment1, so
                // the shared piece runs between those two start points. The next three branches
                // cover the other endpoint pairs.
                return new DbLine(LiSegment1.ptSt, LiSegment2.ptSt);
            }
            else if (GMath.IfOn(LiSegment2, LiSegment1.ptSt, 0.01) && GMath.IfOn(LiSegment1, LiSegment2.ptEnd, 0.01))
            {
                return new DbLine(LiSegment1.ptSt, LiSegment2.ptEnd);
            }
            else if (GMath.IfOn(LiSegment2, LiSegment1.ptEnd, 0.01) && GMath.IfOn(LiSegment1, LiSegment2.ptSt, 0.01))
            {
                return new DbLine(LiSegment1.ptEnd, LiSegment2.ptSt);
            }
            else if (GMath.IfOn(LiSegment2, LiSegment1.ptEnd, 0.01) && GMath.IfOn(LiSegment1, LiSegment2.ptEnd, 0.01))
            {
                return new DbLine(LiSegment1.ptEnd, LiSegment2.ptEnd);
            }
            // A null result means no endpoint pair was found on the other segment within 0.01.
            return null;
        }
        /// <summary>
        /// 查找点集中是否含有点
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="pts"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static bool IfContains(DbPt pt, List<DbPt> pts, double Range = 0.1)
        {
            // A linear scan returns on the first point within Range; an empty list gives false.
            foreach (var t in pts)
            {
                if (IfOverlap(pt, t, Range))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 查找点集中是否含有点
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="pts"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static DbPt ContainPt(DbPt pt, List<DbPt> pts, double Range = 0.1)
        {
            // Unlike IfContains, the matching list element itself is returned, so the caller gets
            // the stored instance rather than pt. It returns null when nothing is within Range.
            foreach (var t in pts)
            {
                if (IfOverlap(pt, t, Range))
                {
                    return t;
                }
            }
            return null;
        }
        /// <summary>
        /// 查找线数组中是否含有线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static bool IfContains(DbLine line, List<DbLine> lines, double Range = 0.1)
        {

            // Range is capped at half the line's length so short lines are not matched too
            // loosely. For a line of length 0.1, the default 0.1 becomes 0.05.
            Range = Math.Min(line.GetLong() / 2.0, Range);
            foreach (var t in lines)
            {
                // A candidate must pass four tests in order. Its midpoint must be closer to line
                // than Range / 4. The two midpoints must lie within Range of each other. The
                // lengths must differ by less than Range. Finally the lines must be parallel
                // within 0.01.
                if (Distance(line, t.ptMid) < Range / 4.0 && IfOverlap(line.ptMid, t.ptMid, Range))
                {
                    if (Math.Abs(line.GetLong() - t.GetLong()) < Range)
                    {
                        if (IfParallel(t, line, 0.01))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 查找圆数组中是否含有圆
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static bool IfContains(DbCircle line, List<DbCircle> lines, double Range = 0.1)
        {
            // Circles match when their centres lie within Range of each other and their diameters
            // differ by less than Range. Any other DbCircle properties are not compared.
            foreach (var t in lines)
            {
                if (IfOverlap(line.CPt, t.CPt, Range))
                {
                    if (Math.Abs(line.Dia - t.Dia) < Range)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 查找线数组中是否含有线端点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static bool IfMayContains(DbLine line, List<DbLine> lines, double Range = 0.1)
        {
            // A match needs one segment's two endpoints to both lie on the other, in either
            // direction. This is a containment test, so partly overlapping segments do not match.
            foreach (var t in lines)
            {
                if (IfOn(line, t.ptSt, Range) && IfOn(line, t.ptEnd, Range))
                {
                    return true;
                }
                else if (IfOn(t, line.ptSt, Range) && IfOn(t, line.ptEnd, Range))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断平行垂直
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static int IfParOrVer(DbLine line, double Range = 0.001)
        {
            return IfParOrVer(line.ptSt, line.ptEnd, Range);
        }
        /// <summary>
        /// 判断平行垂直
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int IfParOrVer(DbPt p1, DbPt p2, double Range = 0.001)
        {
            // It returns 0 for horizontal, 1 for vertical and 2 for any other slope. Y is tested
            // first, so a zero-length segment gives 0.
            if (GMath.IsEqual(p1.Y, p2.Y, Range))//平行直线
            {
                return 0;
            }
            else if (GMath.IsEqual(p1.X, p2.X, Range))//垂直
            {
                return 1;
            }
            return 2;//斜线
        }
        /// <summary>
        /// 构建平移线
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static DbLine ParaLine(DbLine line, DbPt pt)
        {
            // The new line starts at pt and takes the Vector built from line, so it shares line's
            // direction and length.
            Vector vec = new Vector(line);
            return new DbLine(pt, pt + vec);
        }
        /// <summary>
        /// 包含点集的最紧凑圆形
        /// </summary>
        /// <param name="Pts"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public static DbPt GetShapCterPtAndRange(List<DbPt> Pts, ref double range)
        {
            // The centre is the plain average of the points, not a minimal enclosing circle. An
            // empty list gives 0/0, so the centre coordinates are NaN.
            double X = 0, Y = 0;
            foreach (var t in Pts)
            {

                X += t.X;
                Y += t.Y;
            }
            DbPt New = new DbPt(X / (double)Pts.Count, Y / (double)Pts.Count);
            // range only ever grows. The caller's starting value acts as a lower bound, so callers
            // wanting the true radius should pass 0.
            foreach (var t in Pts)
            {
                double temp = Distance(New, t);
                if (temp > range)
                {
                    range = temp;
                }
            }
            return New;
        }
        /// <summary>
        /// 判断两角度是否相等
        /// </summary>
        /// <param name="Ang1"></param>
        /// <param name="Ang2"></param>
        /// <param name="Range"></param>
        /// <returns></returns>
        public static bool IsAngEqual(double Ang1, double Ang2, double Range = 0.001, bool IfFull = true)
        {
            // Both angles are reduced into [0, total), where total is 2π, or π when IfFull is
            // false. For example, −0.5 with total 2π becomes −0.5 % 2π = −0.5, then −0.5 + 2π ≈
            // 5.783.
            double total = (IfFull ? 2 : 1) * Math.PI;
            Ang1 = Ang1 % total;
            Ang2 = Ang2 % total;
            Ang1 = Ang1 >= 0 ? Ang1 : Ang1 + total;
            Ang2 = Ang2 >= 0 ? Ang2 : Ang2 + total;
            double fix = 0;
            // An angle within Range of total is moved to 0, so values just below 2π compare equal
            // to values near 0. The amount it was short of total is kept in fix and then taken
            // from the tolerance used in the final test.
            if (GMath.IsEqual(Ang1, total, Range))
            {
                fix = total - Ang1;
                Ang1 = 0;
            }
            if (GMath.IsEqual(Ang2, total, Range))
            {
                // When both angles sat at the wrap point, both are taken as equal at once.
                if (fix != 0)
                {
                    return true;
                }

                fix = total - Ang2;
                Ang2 = 0;
            }
            if (GMath.IsEqual(Ang1, Ang2, Range - fix))
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 得到轮廓与某基线连线的环绕
        /// </summary>
        /// <param name="pts"></param>
        public static List<DbPt> ConClosPts(List<DbPt> pts)
        {
            // The input list is copied, so sorting and removing points does not touch the caller's
            // list. The method needs at least two points: an empty list fails at Pts[0], and a
            // single point leaves Cos empty, so Cos.Min throws.
            List<DbPt> Pts = new List<DbPt>();
            foreach (var t in pts)
            {
                Pts.Add(t);
            }
            // After sorting by X, Pts[0] is the leftmost point and becomes the first point of the
            // walk.
            Pts.Sort(new Comparison<DbPt>((x, y) => x.X.CompareTo(y.X)));
            List<DbPt> Tpts = new List<DbPt>();
            Tpts.Add(Pts[0]);
            Pts.RemoveAt(0);
            // The first step measures each candidate against the upward direction (0, 1). The
            // point with the smallest Cos value is the one whose direction from the start turns
            // furthest from straight up.
            Vector vec = new Vector(0, 1);
            List<double> Cos = new List<double>();
            for (int i = 0; i < Pts.Count; i++)
            {

                Vector vecTemp = new Vector(Tpts[0], Pts[i]);
                double Temp = vec.Cos(vecTemp);
                Cos.Add(Temp);
            }
            int Ret = Cos.IndexOf(Cos.Min());
            Tpts.Add(Pts[Ret]);
            Pts.RemoveAt(Ret);

            while (Pts.Count > 0)
            {
                double Tempcos;
                Cos.Clear();
                // vec runs from the newest walk point back to the one before it. The candidate
                // with the smallest Cos against it bends least from the incoming direction.
                vec = new Vector(Tpts[Tpts.Count - 1], Tpts[Tpts.Count - 2]);
                for (int i = 0; i < Pts.Count; i++)
                {
                    Vector vecTemp = new Vector(Tpts[Tpts.Count - 1], Pts[i]);
                    double Temp = vec.Cos(vecTemp);
                    Cos.Add(Temp);
                }
                Vector vecT = new Vector(Tpts[Tpts.Count - 1], Tpts[0]);
                Tempcos = vec.Cos(vecT);
                // The walk stops once heading back to the first point bends less than any
                // remaining candidate, so the loop closes before all points are used. It also ends
                // when no points are left.
                if (Tempcos < Cos.Min())
                {
                    break;
                }

                // Each chosen point is removed from Pts, so a point can join the walk only once.
                Ret = Cos.IndexOf(Cos.Min());
                Tpts.Add(Pts[Ret]);
                Pts.RemoveAt(Ret);


            }
            return Tpts;
        }

        /// <summary>
        /// 直线和弧形的交点函数
        /// </summary>
        /// <param name="line"></param>
        /// <param name="arc"></param>
        /// <param name="mpt1"></param>
        /// <param name="mpt2"></param>
        public static void LineArcCross(DbLine line, DbLine arc, out DbPt mpt1, out DbPt mpt2)
        {
            // Both outs start as null and stay null when GetArcCenter finds no centre.
            // Intersections are taken against the arc's whole circle, so the points may lie off
            // the arc itself.
            mpt1 = null;
            mpt2 = null;
            DbPt Arccter = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (Arccter != null)
            {
                double DisArc = GMath.Distance(Arccter, arc.ptSt);
                // DbCircle is built from a diameter, as ci.Dia / 2.0 being used as a radius
                // elsewhere in this class shows, hence the radius is doubled.
                DbCircle ArcCircle = new DbCircle(Arccter, DisArc * 2);
                DbPt cr1=null, cr2=null;
                LiCircleCross(line, ArcCircle, out cr1, out cr2);
                if (cr1 != null)
                {
                    mpt1=cr1;
                }

                if (cr2 != null)
                {
                    mpt2=cr2;
                }
            }
        }
        /// <summary>
        /// 直线和弧形交点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static DbPt LineArcCrossPt(DbLine line, DbLine arc)
        {
            // Candidates are ranked. A point on both the arc and the line comes first, pt1 before
            // pt2.
            DbPt pt1 = null, pt2 = null;
            LineArcCross(line, arc, out pt1, out pt2);
            if (pt1 != null && pt2 != null)
            {
                bool If1 = IfOnArc(arc, pt1, 0.01);
                bool If10 = IfOn(line, pt1, 0.01);
                bool If2 = IfOnArc(arc, pt2, 0.01);
                bool If20 = IfOn(line, pt2, 0.01);
                if (If1 && If10)
                {
                    return pt1;
                }
                else if (If2 && If20)
                {
                    return pt2;
                }
                else if (If1 && If2)
                {
                    // In this branch both points lie on the arc but neither is within the line's
                    // extent. The one nearer a line endpoint is taken.
                    double o1 = Math.Min(Distance(pt1, line.ptSt), Distance(pt1, line.ptEnd));
                    double o2 = Math.Min(Distance(pt2, line.ptSt), Distance(pt2, line.ptEnd));
                    if (o1 < o2)
                    {
                        return pt1;
                    }
                    else
                    {
                        return pt2;
                    }
                }
                else
                {
                    // If neither point lies on the arc, the one nearer an arc endpoint is chosen.
                    // Ties go to pt2.
                    double o1 = Math.Min(Distance(pt1, arc.ptSt), Distance(pt1, arc.ptEnd));
                    double o2 = Math.Min(Distance(pt2, arc.ptSt), Distance(pt2, arc.ptEnd));
                    if (o1 < o2)
                    {
                        return pt1;
                    }
                    else
                    {
                        return pt2;
                    }
                }
                


            }
            else if (pt1 != null)
            {
                // A single intersection is returned without checking whether it lies on the arc or
                // the line.
                return pt1;
            }
            else if (pt2 != null)
            {
                return pt2;
            }
            else if (Distance(line, arc.ptSt) < 10)
            {
                return arc.ptSt;
            }
            else if (Distance(line, arc.ptEnd) < 10)
            {
                return arc.ptEnd;
            }
            return null;
        }
        /// <summary>
        /// 直线和弧形的交点函数
        /// </summary>
        /// <param name="line"></param>
        /// <param name="arc"></param>
        /// <param name="mpt1"></param>
        /// <param name="mpt2"></param>
        public static void LineSegmentArcCross(DbLine line, DbLine arc, out DbPt mpt1, out DbPt mpt2)
        {
            // Unlike LineArcCross, each circle intersection must pass two filters to be kept. It
            // must lie on the segment within 0.01, and also on the arc's sweep.
            mpt1 = null;
            mpt2 = null;
            DbPt Arccter = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (Arccter != null)
            {
                double DisArc = GMath.Distance(Arccter, arc.ptSt);
                DbCircle ArcCircle = new DbCircle(Arccter, DisArc * 2);
                DbPt cr1 = null, cr2 = null;
                LiCircleCross(line, ArcCircle, out cr1, out cr2);
                if (cr1 != null)
                {
                    // A point off the segment is dropped here, before the arc test, so mpt1 and
                    // mpt2 are set only for true segment–arc crossings.
                    if (!IfOn(line, cr1, 0.01))
                    {
                        cr1 = null;
                    }
                }
                if (cr2 != null)
                {
                    if (!IfOn(line, cr2, 0.01))
                    {
                        cr2 = null;
                    }
                }
                if (cr1 != null && IfOnArc(arc, cr1, 0.01))
                {
                    mpt1 = cr1;
                }

                if (cr2 != null && IfOnArc(arc, cr2, 0.01))
                {
                    mpt2 = cr2;
                }
            }
        }
        /// <summary>
        /// 求解垂点
        /// </summary>
        /// <param name="ci"></param>
        /// <param name="pt"></param>
        public static DbPt CircleFootPt(DbCircle ci, DbPt pt)
        {
            // A point at the centre has no single nearest point on the circle, so the method
            // returns null.
            if (GMath.IfOverlap(ci.CPt, pt, 0.01))
            {
                return null;
            }
            // The segment from the centre through pt is lengthened by one diameter, and the point
            // one radius along it (ci.Dia / 2.0) is returned.
            DbLine LineTemp = new DbLine(ci.CPt, pt);
            LineTemp = new DbLine(ci.CPt, GetPtOutLine(LineTemp, false, ci.Dia));
            return GetPtOnLine(LineTemp, true, ci.Dia / 2.0);

        }

        /// <summary>
        /// 求弧形到点的最小垂点
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static DbPt ArcCircleFootPtNearest(DbLine line, DbPt pt)
        {
            // The arc's circle radius is the distance from its centre to ptSt. The returned point
            // lies on that full circle in pt's direction, and is not checked against the arc's
            // sweep.
            DbPt ArcCter = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
            if (ArcCter != null)
            {
                double DisArc = GMath.Distance(ArcCter, line.ptSt);
                var LineTemp = new DbLine(ArcCter, pt);
                LineTemp = new DbLine(ArcCter, GetPtOutLine(LineTemp, false, DisArc));
                var PumpPt = GetPtOnLine(LineTemp, true, DisArc);
                return PumpPt;
            }
            else
            {
                // When no centre is found, the DbLine is handled as a straight line and a
                // perpendicular foot is returned.
                var FootPt = GMath.FootPt(line, pt);
                return FootPt;
            }
        }

        /// <summary>
        /// 获取弧所在的圆
        /// </summary>
        /// <param name="arc1"></param>
        /// <returns></returns>
        public static DbCircle GetArcCircle(DbLine arc1)
        {
            // Like LineArcCross, this rebuilds the circle through the three arc points. It returns
            // null when GetArcCenter gives no centre.
            DbPt Arccter = GetArcCenter(arc1.ptSt, arc1.ptEnd, arc1.ptMid);
            DbCircle ArcCircle = null;
            if (Arccter != null)
            {
                double DisArc = GMath.Distance(Arccter, arc1.ptSt);
                ArcCircle = new DbCircle(Arccter, DisArc * 2);
            }
            return ArcCircle;
        }
        /// <summary>
        /// 对于照顾弧焊情况，求弧垂点判断弧中点在不在中间
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static DbPt ArcFootPtNearest(DbLine line, DbPt pt)
        {
            // The first candidate is the circle point toward pt. If it lies off the arc, a second
            // candidate from GetPtOutLine with the other flag is tried. The method returns null if
            // neither lies on the arc.
            DbPt ArcCter = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
            if (ArcCter != null)
            {
                double DisArc = GMath.Distance(ArcCter, line.ptSt);
                var LineTemp = new DbLine(ArcCter, pt);
                LineTemp = new DbLine(ArcCter, GetPtOutLine(LineTemp, false, DisArc));
                var PumpPt = GetPtOnLine(LineTemp, true, DisArc);
                if (IfOnArc(line, PumpPt, 0.01))
                {
                    return PumpPt;
                }
                else
                {
                    // This second candidate comes from the same centre-based line as the first,
                    // with GetPtOutLine's flag set the other way, still one radius out.
                    PumpPt = GetPtOutLine(LineTemp, true, DisArc);
                    if (IfOnArc(line, PumpPt, 0.01))
                    {
                        return PumpPt;
                    }
                    else
                    {
                        return null;
                    }
                }


            }
            else
            {
                // When no centre is found, the fallback is the straight-line foot point, as in
                // ArcCircleFootPtNearest.
                var FootPt = GMath.FootPt(line, pt);
                return FootPt;
            }
        }
        /// <summary>
        /// 求弧线到某点的最短距离
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static double MinDistanceArc(DbLine arc, DbPt pt)
        {
            DbPt Arccter = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (Arccter == null)
            {
                return -1;
            }
            // The value is |radius − distance to centre|, which is the distance to the full circle
            // whatever the arc's sweep. −1 above marks an arc with no centre, so callers must
            // check for it before comparing distances.
            DbCircle ArcCircle = new DbCircle(Arccter, GMath.Distance(Arccter, arc.ptSt) * 2);
            return Math.Abs(ArcCircle.Dia / 2.0 - GMath.Distance(pt, Arccter));//将点作为圆心，得到半径为Distance的圆C1，计算C1与待搜索的圆弧圆心做连线C2的交点x,y,即为离待搜索点最近的点。
        }

        /// <summary>
        /// 判断弧的方向
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static bool IfAnLock(DbLine arc)
        {
            // The arc's direction is read from its start, mid and end points in that order.
            DbPt p1 = arc.ptSt, p2 = arc.ptMid, p3 = arc.ptEnd;
            return IfAnLock(p1, p2, p3);
        }
        /// <summary>
        /// 判断弧的方向
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool IfAnLock(DbPt p1, DbPt p2, DbPt p3)
        {
            // The sign of the cross product of p1→p2 and p2→p3 gives the turn at p2.
            Vector v1 = new Vector(p1, p2), v2 = new Vector(p2, p3);
            double Cross = v1.VecProduct(v2);
            if (Cross > 0)//逆时针为+
            {
                return true;
            }
            if (Cross < 0)
            {
                return false;
            }
            else
            {

                // Collinear points give a zero cross product and are reported as not
                // counter-clockwise, the same as a clockwise turn.
                return false;
            }
        }
        /// <summary>
        /// 将弧调整为逆时针
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static DbLine ArcAnLock(DbLine arc)
        {
            // A counter-clockwise arc is returned as the same instance; the other branch allocates
            // a new DbLine.
            if (IfAnLock(arc))
            {
                return arc;
            }
            else
            {
                // Swapping start and end while keeping ptMid reverses the sweep direction over the
                // same path, and penIndex is carried over.
                return new DbLine(arc.ptEnd, arc.ptSt, arc.ptMid, arc.penIndex);
            }
        }
        /// <summary>
        /// The diameter changes by 2 × dist, so the radius moves by dist: inward when ifin is true,
        /// outward otherwise. No check stops an inward offset larger than the radius from giving a
        /// non-positive diameter.
        /// </summary>
        public static DbCircle CircleOffset(DbCircle ci, bool ifin, double dist)
        {
            // The new circle keeps the centre, penIndex and IfFill, and only the diameter differs.
            if (ifin)
            {
                return new DbCircle(ci.CPt, ci.Dia - dist * 2, ci.penIndex, ci.IfFill);
            }
            else
            {
                return new DbCircle(ci.CPt, ci.Dia + dist * 2, ci.penIndex, ci.IfFill);
            }
        }
        /// <summary>
        /// 制作圆弧的顺逆针根据圆心半径判定位置
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="cpt"></param>
        /// <returns></returns>
        public static DbLine GetNewArc(DbPt p1, DbPt p2, DbPt cpt, double radius)
        {
            //计算圆心、半径和角度
            double startAngle = GMath.LineAzimuth(cpt, p1);
            // Both azimuths are measured from cpt. The middle point is placed at the average angle
            // on a circle of the given radius, so p1 and p2 are not moved onto it.
            double endAngle = GMath.LineAzimuth(cpt, p2);

            // 确保角度顺序正确（P1到P2应该是逆时针方向）
            if (endAngle < startAngle)
                endAngle += 2 * Math.PI;

            // 计算中点角度和中点坐标
            double midAngle = (startAngle + endAngle) / 2.0;
            // For example, with startAngle 6.109 (350°) and endAngle 0.1745 (10°), endAngle
            // becomes 6.458 and midAngle becomes 6.283. pc then sits at (cpt.X + radius, cpt.Y),
            // and the arc runs through 0°.
            DbPt pc = new DbPt(cpt.X + radius * Math.Cos(midAngle), cpt.Y + radius * Math.Sin(midAngle));
            return new DbLine(p1, p2, pc);

        }
        /// <summary>
        /// 制作圆弧的顺逆针根据圆心半径判定位置
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="cpt"></param>
        /// <returns></returns>
        public static DbLine GetNewArc(DbPt p1, DbPt p2, DbPt cpt)
        {
            //计算半径  
            double radius = Distance(cpt, p1);
            // The radius is taken from p1 alone. If p2 lies at a different distance from cpt, only
            // p1 lies on the circle the mid point is built on.
            return GetNewArc(p1, p2, cpt, radius);
        }

        /// <summary>
        /// 得到弧中点
        /// </summary>
        /// <param name="Arc"></param>
        /// <returns></returns>
        public static DbPt GetArcMid(DbLine Arc)
        {
            // The arc's current ptMid is handed on together with its ends, so the overload gets
            // all three points.
            return GetArcMid(Arc.ptSt, Arc.ptEnd, Arc.ptMid);
        }

        /// <summary>
        /// 得到标准的四段线
        /// </summary>
        /// <param name="rec"></param>
        public static void GetRecLine(DbRec rec)
        {
            // The corners are normalised first, whichever way they were given. LUPt becomes (minX,
            // maxY) and RDPt becomes (maxX, minY), with larger Y meaning up.
            double maxX=Math.Max(rec.RDPt.X,rec.LUPt.X);
            double minX = Math.Min(rec.RDPt.X, rec.LUPt.X);
            double maxY = Math.Max(rec.RDPt.Y, rec.LUPt.Y);
            double minY = Math.Min(rec.RDPt.Y, rec.LUPt.Y);
            // rec is changed in place: both corners and all four edge lines are overwritten.
            rec.LUPt= new DbPt(minX, maxY);
            rec.RDPt= new DbPt(maxX, minY);
            DbPt RUPt = new DbPt(rec.RDPt.X, rec.LUPt.Y);
            DbPt LDPt = new DbPt(rec.LUPt.X, rec.RDPt.Y);
            // The top and bottom edges run left to right, and the left and right edges run bottom
            // to top.
            rec.Line_U = new DbLine(rec.LUPt, RUPt);
            rec.Line_D = new DbLine(LDPt, rec.RDPt);
            rec.Line_L = new DbLine(LDPt, rec.LUPt);
            rec.Line_R = new DbLine(rec.RDPt, RUPt);
        }
        /// <summary>
        ///   互换值
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public static void Reverse(ref DbPt p1, ref DbPt p2)
        {
            // Only the two caller variables are swapped; the DbPt objects themselves are
            // unchanged.
            DbPt temp = p1;
            p1=p2;
            p2=temp;

        }
        /// <summary>
        ///   左上到右下
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public static void SortPt(ref DbPt p1,ref DbPt p2)
        {
            // Points whose X values lie within 1 of each other are ordered by ascending Y.
            // Otherwise they are ordered by ascending X. For example, (5, 9) and (5.5, 2) swap
            // because their X values are within 1 and 9 > 2.
            if (GMath.IsEqual(p1.X,p2.X,1))
            {
                if (p1.Y > p2.Y)
                {
                    Reverse(ref p1, ref p2);
                }
            }
            else if (p1.X>p2.X)
            {
                Reverse(ref p1, ref p2);
            }
        }

        /// <summary>
        /// 判断是否垂直
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <returns></returns>
        public static bool IfVer(DbLine l1, DbLine l2, double Range = 0.01)
        {
            // GetLineCroAng's result must lie within Range of π/2 radians.
            if (GMath.IsEqual(GetLineCroAng(l1, l2), Math.PI / 2.0, Range))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 得到直线垂直偏移后的新直线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="bl"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public static DbLine LineVerOffset(DbLine line, bool bl, double dist)
        {
            // This forwards unchanged to LineOffset; bl and dist keep the meaning LineOffset gives
            // them.
            return LineOffset(line, bl, dist);
        }
        /// <summary>
        /// 求解图形重心
        /// </summary>
        /// <param name="OutPts"></param>
        /// <returns></returns>
        public static DbPt ShapeCenter(List<DbPt> OutPts)
        {
            // This is the shoelace centroid of a polygon closed back to its first point. Each edge
            // adds its cross term to twice the signed area and weights the edge sums for X and Y.
            double SX = 0, SY = 0, S = 0;
            double CX, CY, SArea;
            for (int i = 0; i < OutPts.Count; i++)
            {
                int NewInt = i + 1;
                if (NewInt == OutPts.Count)
                {
                    NewInt = 0;
                }
                double temp = OutPts[i].X * OutPts[NewInt].Y - OutPts[NewInt].X * OutPts[i].Y;
                S = S + temp;
                SX = SX + (OutPts[i].X + OutPts[NewInt].X) * temp;
                SY = SY + (OutPts[i].Y + OutPts[NewInt].Y) * temp;
            }
            // Dividing by 6 × area (area = S / 2) gives the centroid. The signed area cancels the
            // winding direction. For example, the unit square (0,0), (1,0), (1,1), (0,1) gives S =
            // 1, SX = SY = 3, so the centre is (0.5, 0.5).
            S = S / 2;
            SArea = S * 6;
            CX = SX / SArea;
            CY = SY / SArea;
            DbPt center = new DbPt(CX, CY);
            return center;
        }
        /// <summary>
        /// 取最近点无奈之举
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="p0"></param>
        /// <returns></returns>
        public static DbPt GetCrossPt(DbLine l1, DbLine l2, DbPt p0)
        {
            DbPt pt = p0;
            // pt starts as p0. If either arc has no circle, this branch changes nothing, so p0
            // itself is returned.
            if (l1.ifArc && l2.ifArc)
            {
                DbCircle ci1 = GetArcCircle(l1), ci2 = GetArcCircle(l2);
                // Arcs whose centres lie within 1 of each other are treated as concentric, so the
                // method returns null.
                if (ci1 != null && ci2 != null && IfOverlap(ci1.CPt,ci2.CPt,1))
                {
                    return null;
                }
                if (ci1 != null && ci2 != null)
                {
                    DbPt p1 = null, p2 = null;
                    // When both circle intersections exist, the one nearer the hint point p0 is
                    // chosen.
                    CircleCross(ci1, ci2, out p1, out p2);
                    if (p1 == null && p2 == null)
                    {
                        pt = null;
                    }
                    else if (p1 == null && p2 != null)
                    {
                        pt = p2;
                    }
                    else if (p1 != null && p2 == null)
                    {
                        pt = p1;
                    }
                    else
                    {
                        if (Distance(p1, p0) < Distance(p2, p0))
                        {
                            pt = p1;
                        }
                        else
                        {
                            pt = p2;
                        }
                    }
                }
            }
            else if (!l1.ifArc && !l2.ifArc)
            {
                // Two straight lines go directly to LineCrossPt, so p0 plays no part.
                pt = LineCrossPt(l1, l2);
            }
            else if (l1.ifArc)
            {
                // LineArcCrossPt takes the straight line first, so the arguments are swapped when
                // l1 is the arc.
                pt = LineArcCrossPt(l2, l1);
            }
            else
            {
                pt = LineArcCrossPt(l1, l2);
            }
            return pt;
        }
        /// <summary>
        /// 一条线必须有点在线段上
        /// </summary>
        /// <param name="LineSegment"></param>
        /// <param name="pt"></param>
        /// <param name="allow"></param>
        /// <returns></returns>
        public static bool IfMustOn(DbLine LineSegment, DbPt pt, double allow = 0.01)
        {
            // The point must pass IfOn and also lie less than allow from the segment by Distance.
            if (IfOn(LineSegment, pt, allow) && Distance(LineSegment, pt) < allow)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 判断点是否在线上或者弧上
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <param name="allow"></param>
        /// <returns></returns>
        public static bool IfOnLiArc(DbLine line, DbPt pt, double allow = 0.01)
        {
            // allow is used only for arcs; straight segments are always tested with 0.01.
            if (line.ifArc)
            {
                return GMath.IfOnArc(line, pt, allow);
            }
            else
            {
                return IfOn(line, pt, 0.01);
            }
        }
        /// <summary>
        /// 线段两端点到基线的最大距离
        /// </summary>
        /// <param name="lbase"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double MaxDistance(DbLine lbase, DbLine line)
        {
            // The larger of the two endpoint distances to lbase is returned, as measured by
            // Distance.
            return Math.Max(Distance(lbase, line.ptSt), Distance(lbase, line.ptEnd));
        }
        /// <summary>
        /// 线段两端点到基线的距离差
        /// </summary>
        /// <param name="lbase"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double DeltaDistance(DbLine lbase, DbLine line)
        {
            // A result of 0 means both ends lie at the same distance from lbase, as a parallel
            // segment would.
            return Math.Abs(Distance(lbase, line.ptSt) - Distance(lbase, line.ptEnd));
        }

        /// <summary>
        /// 根据文字获取点集
        /// </summary>
        /// <param name="Text"></param>
        /// <returns></returns>
        public static List<DbPt> GetTextPts(DbText Text)
        {
            // The corners are read from TextRec in the order bottom-start, bottom-end, top-end,
            // top-start. When the edges run left to right, as GetRecLine builds them, this traces
            // a closed loop around the text box.
            List<DbPt> pts = new List<DbPt>();
            pts.Add(Text.TextRec.Line_D.ptSt);
            pts.Add(Text.TextRec.Line_D.ptEnd);
            pts.Add(Text.TextRec.Line_U.ptEnd);
            pts.Add(Text.TextRec.Line_U.ptSt);
            return pts;
        }
    }

}
