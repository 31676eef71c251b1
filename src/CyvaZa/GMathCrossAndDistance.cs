/*
 * Static planar-geometry helpers over the GuiDB types. A DbLine is either a straight segment or,
 * when ifArc is set, a three-point arc through ptSt, ptMid and ptEnd, and a DbCircle stores a
 * diameter. Segment, arc and circle intersections first solve the unbounded case (LineCrossPt,
 * LiCircleCross, CircleCross), then drop candidates that IfOn or IfOnArc place beyond a tolerance
 * from the bounded shape. Arc routines get the supporting circle from GetArcCenter and return null
 * when it gives no center. No state is shared; results come back as values, nullable points or out
 * parameters, checked against fixed tolerances such as 0.001 and 0.01.
 */
using System;
using System.Collections.Generic;
using GuiDB;

namespace CyvaZa
{
    public static partial class GMath
    {
        /// <summary>
        /// Straight lines return the Euclidean distance between ptSt and ptEnd; the subtraction
        /// order differs between X and Y, but squaring makes the sign irrelevant. Arcs return the
        /// arc length from GetArcRadius and toAng, treating toAng as a sweep in degrees: r = 10 and
        /// toAng = 90 give 2π·10·90/360 ≈ 15.708.
        /// </summary>
        public static double GetLineLength(DbLine pl1)
        {
            if (!pl1.ifArc)
            {
                var dis = Math.Sqrt(Math.Pow(pl1.ptSt.X - pl1.ptEnd.X, 2) + Math.Pow(pl1.ptEnd.Y - pl1.ptSt.Y, 2));
                return dis;
            }
            else
            {
                var r = GetArcRadius(pl1.ptSt, pl1.ptEnd, pl1.ptMid);
                var ang = pl1.toAng;
                return 2 * Math.PI * r * ang / 360.0;
            }
        }
        /// <summary>
        /// 获取两条直线之间的夹角，单位是弧度
        /// </summary>
        /// <param name="pl1"></param>
        /// <param name="pl2"></param>
        /// <returns></returns>
        public static double GetAngBetweenLines(DbLine pl1, DbLine pl2)
        {
            // Uses cos θ = (u·v)/(|u||v|) on the direction vectors ptSt→ptEnd, so the result lies
            // in [0, π] and depends on direction: reversing one line turns θ into π − θ. Example:
            // (0,0)→(1,0) and (0,0)→(0,1) have a dot product of 0, and Acos(0) = π/2. An arc in
            // either argument throws ArgumentException.
            if (!pl1.ifArc && !pl2.ifArc)
            {
                var pd = (pl1.ptEnd.X - pl1.ptSt.X) * (pl2.ptEnd.X - pl2.ptSt.X)
                        + (pl2.ptEnd.Y - pl2.ptSt.Y) * (pl1.ptEnd.Y - pl1.ptSt.Y);  //计算向量的点积
                // A zero-length line makes the denominator 0, and Math.Acos returns NaN for any
                // ratio outside [-1, 1], so degenerate input comes back as NaN rather than as an
                // exception.
                var ang = pd / (GetLineLength(pl1) * GetLineLength(pl2));
                ang = Math.Acos(ang);
                return ang;
            }
            else
                throw new ArgumentException("pl1或pl2不是直线)");
        }

        /// <summary>
        /// Returns the point dist away from pt1 along the arc's tangent at pt1, with along choosing
        /// the side. When GetArcCenter gives no center, the line from the chord midpoint to pt1
        /// serves as the direction, and GetPtOutLine or GetPtOnLine measures dist along it.
        /// </summary>
        public static DbPt GetPtAlongTangent(DbLine arc, DbPt pt1, bool along, double dist)
        {
            var arcCenter = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (arcCenter == null)
            {
                var ptMid = GetMidPt(arc.ptSt, arc.ptEnd);
                var line1 = new DbLine(ptMid, pt1);
                if (along)
                {
                    return GetPtOutLine(line1, false, dist);
                }
                else
                {
                    return GetPtOnLine(line1, false, dist);
                }
            }
            DbPt res = null;
            var ifCw = true;
            var ifMirror = false;
            //圆中心至对象点的线段
            var line = new DbLine(arcCenter, pt1);
            // Only the arc branch checks pt1 against the arc; pt1 must lie within 0.01 of it,
            // otherwise null is returned.
            if (!IfOnArc(arc, pt1, 0.01))
                return res;
            //获取垂直线段
            var l1 = LineOffset(line, ifCw, 0.1);
            // The radius line center→pt1 is offset by 0.1 with both flag values (true and false).
            // The feet of pt1 on the two copies are probe points 0.1 to either side of pt1 across
            // the radius, and they serve only to decide which side to move toward.
            var l2 = LineOffset(line, ifMirror, 0.1);
            //求这两条线中垂足与对象点的线段  将这条线段和圆弧重点的线段求夹角
            var ptFoot1 = FootPt(l1, pt1);
            var ptFoot2 = FootPt(l2, pt1);
            //圆弧重点坐标
            var arcMid = GetArcMid(arc);
            //求出顺时针夹角和逆时针夹角
            double ang1 = GetAngBetweenLines(new DbLine(arcMid, ptFoot1), new DbLine(pt1, ptFoot1));
            // ang2 is the angle between arcMid→ptFoot2 and pt1→ptFoot2; comparing it with π/2
            // tells how the false-flag probe side lies relative to the arc midpoint.
            double ang2 = GetAngBetweenLines(new DbLine(arcMid, ptFoot2), new DbLine(pt1, ptFoot2));
            // bUse starts on the true offset side. With along, the false side is taken when ang2
            // is acute; without along, when ang2 is obtuse. The two modes therefore choose
            // opposite sides for the same geometry, except at exactly π/2, where both keep the
            // true side.
            var bUse = ifCw;
            if (along)
            {
                if (ang2 < (Math.PI / 2))//与圆弧重点对应点夹角为垂线方向
                {
                    bUse = ifMirror;
                }
            }

            if (!along)
            {
                if (ang2 > (Math.PI / 2))//与圆弧重点对应点夹角为垂线方向
                {
                    bUse = ifMirror;
                }
            }
            // Offsetting the radius line by dist on the chosen side and dropping pt1's foot onto
            // it gives a point dist from pt1 across the radius. That point lies on the tangent
            // through pt1, not on the arc.
            DbLine l3 = LineOffset(line, bUse, dist);
            DbPt pt = FootPt(l3, pt1);
            return pt;
        }

        /// <summary>
        /// 将直线段进行均分，返回均分点列表，如果／number不是整数就没意义啦
        /// </summary>
        /// <param name="line"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static List<DbPt> GetLineSegmentDivPts(DbLine line, int divNum)
        {
            // Steps are the endpoint differences divided by divNum, and only the divNum − 1
            // interior points are returned, without the endpoints: (0,0)-(10,0) with divNum 4
            // gives (2.5,0), (5,0), (7.5,0). divNum ≤ 1 returns an empty list; with divNum 0 the
            // infinite steps are never used because the loop does not run.
            var signalX = (line.ptEnd.X - line.ptSt.X) / divNum;
            var signalY = (line.ptEnd.Y - line.ptSt.Y) / divNum;
            var pts = new List<DbPt>();
            for (var i = 1; i < divNum; i++)
            {
                pts.Add(new DbPt(signalX * i + line.ptSt.X, signalY * i + line.ptSt.Y));
            }
            return pts;
        }

        /// <summary>
        /// 判断两值是否相等
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static bool IsEqual(double value1, double value2, double allow = 0.001)
        {
            // The comparison is strict, so values exactly allow apart count as unequal. The
            // default tolerance is 0.001.
            if (Math.Abs(value1 - value2) < allow)
                return true;
            return false;
        }

        /// <summary>
        /// 已知直线段两条边与其中一条边对应的角度，求另外一条边的长度
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="ang"></param>
        /// <returns></returns>
        public static double CosineLaw(double a, double b, double ang)
        {
            // Law of cosines, with ang in radians as the angle between sides a and b: a = 3, b =
            // 4, ang = π/2 gives √(9 + 16 − 0) = 5, and ang = 0 gives |a − b|.
            return Math.Sqrt(a * a + b * b - 2 * a * b * Math.Cos(ang));
        }


        #region //距离
        /// <summary>
        /// 求两点之间的距离
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double Distance(DbPt pt1, DbPt pt2)
        {
            // Planar distance only; Z is ignored here, and DistanceZ includes it.
            return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
        }
        public static double Distance(System.Windows.Point pt1, System.Windows.Point pt2)
        {
            return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
        }
        public static double Distance(System.Drawing.Point pt1, System.Drawing.Point pt2)
        {
            // System.Drawing.Point has int coordinates, so the differences and squares are
            // computed in int before Math.Sqrt widens the sum. Coordinate gaps above about 46340
            // overflow the square in an unchecked context.
            return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
        }
        public static double Distance(SharpDX.Point pt1, SharpDX.Point pt2)
        {
            return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
        }

        /// <summary>
        /// 求点到直线的距离
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static double Distance(DbLine line, DbPt pt)
        {
            // Writes the infinite line through ptSt and ptEnd as Ax + By + C = 0 and returns |Ax +
            // By + C| / √(A² + B²), so points beyond the segment ends are measured to the
            // extension. Example: line (0,0)-(10,0), pt (3,4): A = 0, B = 10, C = 0, result 40 /
            // 10 = 4. Coincident endpoints give 0/0 = NaN, which IfIn(DbRec, DbPt) checks for.
            double a = line.ptSt.Y - line.ptEnd.Y;
            double b = line.ptEnd.X - line.ptSt.X;
            double c = line.ptSt.X * line.ptEnd.Y - line.ptEnd.X * line.ptSt.Y;
            return Math.Abs(a * pt.X + b * pt.Y + c) / Math.Sqrt(a * a + b * b);
        }
        public static double Distance(DbLine line1, DbLine line2)
        {
            // Only line2's start point is measured against line1's infinite extension. The result
            // is the gap between the lines when they are parallel; otherwise it depends on where
            // line2 starts.
            return Distance(line1, line2.ptSt);
        }

        public static double DistanceZ(DbPt pt1, DbPt pt2)
        {
            // Full 3D distance, the only overload here that reads Z.
            return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y) + (pt1.Z - pt2.Z) * (pt1.Z - pt2.Z));
        }

        /// <summary>
        /// 求点到圆的距离
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static double DistanceArc(DbLine arc, DbPt pt)
        {
            // ArcFootPt returns null when pt sits within 0.01 of the arc center, or when neither
            // the radial projection nor its opposite point lies on the arc. That case is reported
            // as −1, so callers must test for a negative result before using it as a distance.
            var footPt = ArcFootPt(arc, pt);
            if (footPt != null)
            {
                return Distance(footPt, pt);
            }
            else
                return -1;
        }
        #endregion

        #region //求两点的中点
        public static DbPt GetMidPt(DbPt pt1, DbPt pt2)
        {
            // Averages X and Y only.
            return new DbPt((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
        }
        #endregion

        #region //角度求解
        /// <summary>
        /// 求两点连线与水平线的夹角,返回值单位为弧度
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double LineAng(DbPt pt1, DbPt pt2)
        {
            //注意正切的斜率无穷大不能用这个公司
            double ang = 0;
            // Returns the undirected orientation in [0, π): Atan gives (−π/2, π/2), and negative
            // values are shifted by π, so pt1→pt2 and pt2→pt1 give the same answer. Example:
            // (0,0)→(−1,1) gives atan(−1) = −π/4, then 3π/4, and (0,0)→(1,−1) also gives 3π/4.
            // Equal X, including coincident points, yields π/2 without dividing.
            if (pt1.X == pt2.X)
            {
                ang = Math.PI / 2; //垂直
            }
            else
            {
                var tanValue = Math.Atan((pt2.Y - pt1.Y) / (pt2.X - pt1.X));
                if (tanValue >= 0)
                {
                    ang = tanValue;
                }
                else
                {
                    ang = Math.PI + tanValue;
                }

            }
            // Folds an angle of exactly π back to 0, which keeps the range half-open at [0, π).
            if (ang == Math.PI)
                ang = 0;
            return ang;
        }
        public static double LineAng(System.Windows.Point pt1, System.Windows.Point pt2)
        {
            // Same computation as the DbPt overload, on WPF points with double coordinates.
            double ang = 0;
            if (pt1.X == pt2.X)
            {
                ang = Math.PI / 2; //垂直
            }
            else
            {
                var tanValue = Math.Atan((pt2.Y - pt1.Y) / (pt2.X - pt1.X));
                if (tanValue >= 0)
                {
                    ang = tanValue;
                }
                else
                {
                    ang = Math.PI + tanValue;
                }
            }
            if (ang == Math.PI)
                ang = 0;
            return ang;
        }

        public static double LineAng(System.Drawing.Point pt1, System.Drawing.Point pt2)
        {
            double ang = 0;
            if (pt1.X == pt2.X)
            {
                ang = Math.PI / 2; //垂直
            }
            else
            {
                // The cast to double before dividing keeps the slope fractional.
                // System.Drawing.Point coordinates are int, and integer division would truncate:
                // dy = 1 and dx = 2 would give 0 instead of 0.5.
                var tanValue = Math.Atan((double)(pt2.Y - pt1.Y) / (pt2.X - pt1.X));
                if (tanValue >= 0)
                {
                    ang = tanValue;
                }
                else
                {
                    ang = Math.PI + tanValue;
                }
            }
            if (ang == Math.PI)
                ang = 0;
            return ang;
        }

        public static double LineAng(SharpDX.Point pt1, SharpDX.Point pt2)
        {
            double ang = 0;
            if (pt1.X == pt2.X)
            {
                ang = Math.PI / 2; //垂直
            }
            else
            {
                // Same double cast as the System.Drawing overload, so the slope is not truncated.
                var tanValue = Math.Atan((double)(pt2.Y - pt1.Y) / (pt2.X - pt1.X));
                if (tanValue >= 0)
                {
                    ang = tanValue;
                }
                else
                {
                    ang = Math.PI + tanValue;
                }
            }
            if (ang == Math.PI)
                ang = 0;
            return ang;
        }
        /// <summary>
        /// 求指北的方向角
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double LineAzimuth(DbPt pt1, DbPt pt2)
        {
            double ang = 0;
            double e = 0.000001;
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;
            if ((Math.Abs(dy) < e) && dx > e)
            {
                ang = 0;
            }
            else if (dx > e && dy > e)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (Math.Abs(dx) < e && dy > e)
            {
                ang = Math.PI / 2;
            }
            else if (dx < -e && dy > e)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (dx < -e && Math.Abs(dy) < 0.000001)
            {
                ang = Math.PI;
            }
            else if (dx < -e && dy < -e)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            else if (Math.Abs(dx) < 0.000001 && dy < -e)
            {
                ang = Math.PI * 3 / 2;
            }
            else if (dx > e && dy < -e)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            return ang;
        }
        public static double LineAzimuth(System.Windows.Point pt1, System.Windows.Point pt2)
        {
            double ang = 0;
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;//以坐标差值为0代替0.000001的精度
            // Same branch table as the DbPt overload, but with exact zero tests instead of the
            // 1e-6 band, so any nonzero difference, however tiny, falls into a quadrant.
            // Coincident points still return 0.
            if (dy == 0 && dx > 0)
            {
                ang = 0;
            }
            else if (dx > 0 && dy > 0)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (dx == 0 && dy > 0)
            {
                ang = Math.PI / 2;
            }
            else if (dx < 0 && dy > 0)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (dx < 0 && dy == 0)
            {
                ang = Math.PI;
            }
            else if (dx < 0 && dy < 0)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            else if (dx == 0 && dy < 0)
            {
                ang = Math.PI * 3 / 2;
            }
            else if (dx > 0 && dy < 0)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            return ang;
        }
        public static double LineAzimuth(System.Drawing.Point pt1, System.Drawing.Point pt2)
        {
            double ang = 0;
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;//以坐标差值为0代替0.000001的精度
            // Integer differences are exact, so the exact zero tests here cover the same cases as
            // the tolerance in the DbPt overload.
            if (dy == 0 && dx > 0)
            {
                ang = 0;
            }
            else if (dx > 0 && dy > 0)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (dx == 0 && dy > 0)
            {
                ang = Math.PI / 2;
            }
            else if (dx < 0 && dy > 0)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (dx < 0 && dy == 0)
            {
                ang = Math.PI;
            }
            else if (dx < 0 && dy < 0)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            else if (dx == 0 && dy < 0)
            {
                ang = Math.PI * 3 / 2;
            }
            else if (dx > 0 && dy < 0)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            return ang;
        }

        public static double LineAzimuth(SharpDX.Point pt1, SharpDX.Point pt2)
        {
            double ang = 0;
            double e = 0.000001;
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;
            // Same tolerance-based branch table as the DbPt overload.
            if ((Math.Abs(dy) < e) && dx > e)
            {
                ang = 0;
            }
            else if (dx > e && dy > e)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (Math.Abs(dx) < e && dy > e)
            {
                ang = Math.PI / 2;
            }
            else if (dx < -e && dy > e)
            {
                ang = LineAng(pt1, pt2);
            }
            else if (dx < -e && Math.Abs(dy) < 0.000001)
            {
                ang = Math.PI;
            }
            else if (dx < -e && dy < -e)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            else if (Math.Abs(dx) < 0.000001 && dy < -e)
            {
                ang = Math.PI * 3 / 2;
            }
            else if (dx > e && dy < -e)
            {
                ang = Math.PI + LineAng(pt1, pt2);
            }
            return ang;
        }

        #endregion

        #region //求两条直线的夹角

        /// <summary>
        /// 求两条直线的交角
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static double GetLineCroAng(DbLine line1, DbLine line2)
        {
            // Takes the difference of the two undirected orientations from LineAng, each in [0,
            // π), and folds it into [0, π/2], giving the acute crossing angle whatever the line
            // directions. Example: orientations of 10° and 170° differ by 160°, which folds to
            // 20°. GetAngBetweenLines, by contrast, is direction-sensitive and spans [0, π].
            double ang1 = LineAng(line1.ptSt, line1.ptEnd);
            double ang2 = LineAng(line2.ptSt, line2.ptEnd);
            var ang = Math.Abs(ang1 - ang2);
            if (ang > Math.PI / 2)
            {
                ang = Math.PI - ang;
            }

            return ang;
        }
        #endregion

        #region //变换
        /// <summary>
        /// 返回旋转后的坐标
        /// </summary>
        /// <param name="basePt"></param>
        /// <param name="targetPt"></param>
        /// <param name="ang"></param>
        /// <returns></returns>
        public static DbPt PtRotate(DbPt basePt, DbPt targetPt, double ang)
        {
            // Rotates targetPt about basePt by ang radians, counterclockwise positive. The offset
            // is converted to polar form, using the full-circle azimuth from LineAzimuth so
            // direction is kept where LineAng would lose it; ang is added and the result converted
            // back. Example: base (0,0), target (1,0), ang π/2 give (≈6e-17, 1), because
            // Math.Cos(π/2) is not exactly 0. A target equal to basePt has distance 0 and maps to
            // basePt.
            DbPt res = new DbPt();
            //求直线斜率和长度

            var dist = Distance(basePt, targetPt);
            var linAng = LineAzimuth(basePt, targetPt);
            var newAng = linAng + ang;
            res.X = dist * Math.Cos(newAng) + basePt.X;
            res.Y = dist * Math.Sin(newAng) + basePt.Y;
            return res;
        }

        /// <summary>
        /// 返回缩放后的坐标
        /// </summary>
        /// <param name="basePt"></param>
        /// <param name="targetPt"></param>
        /// <param name="Sc"></param>
        /// <returns></returns>
        public static DbPt PtScale(DbPt basePt, DbPt targetPt, double Sc)
        {
            // Scales the offset from basePt by Sc: base (1,1), target (2,3), Sc 2 give (3,5). Sc =
            // 0 collapses the point onto basePt, and a negative Sc reflects it through basePt.
            var basePtX = basePt.X;
            var basePtY = basePt.Y;
            var targetPtX = targetPt.X;
            var targetPtY = targetPt.Y;
            var x = targetPtX - basePtX;
            var y = targetPtY - basePtY;
            x *= Sc;
            y *= Sc;
            return new DbPt(basePtX + x, basePtY + y);

        }
        #endregion

        #region //直线交点
        /// <summary>
        /// 求两条直线的交点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static DbPt LineCrossPt(DbLine line1, DbLine line2)
        {
            DbPt pt = null;
            // Intersects the two infinite lines. Orientations from LineAng that differ by less
            // than 0.0175 rad (about 1°) or by more than 3.124 (about π minus that) count as
            // parallel and return null, so very shallow crossings are not reported.
            double ang1 = LineAng(line1.ptSt, line1.ptEnd);
            double ang2 = LineAng(line2.ptSt, line2.ptEnd);
            if ((Math.Abs(ang1 - ang2) > 0.0175) && (Math.Abs(ang1 - ang2) < 3.124))
            {
                // 直线1的三系数
                double a1 = line1.ptSt.Y - line1.ptEnd.Y;
                double b1 = line1.ptEnd.X - line1.ptSt.X;
                // 直线2的三系数
                double a2 = line2.ptSt.Y - line2.ptEnd.Y;
                double b2 = line2.ptEnd.X - line2.ptSt.X;
                //系数算数重复计算
                double f = a1 * b2 - a2 * b1;
                // 直线1的三系数
                double c1 = line1.ptSt.X * line1.ptEnd.Y - line1.ptEnd.X * line1.ptSt.Y;
                // 直线2的三系数
                double c2 = line2.ptSt.X * line2.ptEnd.Y - line2.ptEnd.X * line2.ptSt.Y;
                // Cramer's rule on Ax + By + C = 0 for both lines, with f as the determinant.
                // Example: (0,0)-(2,2) and (0,2)-(2,0) give a1 = −2, b1 = 2, c1 = 0, a2 = 2, b2 =
                // 2, c2 = −4 and f = −8, so x = −8 / −8 = 1 and y = −8 / −8 = 1.
                double x = (b1 * c2 - b2 * c1) / f;
                double y = (a2 * c1 - a1 * c2) / f;
                pt = new DbPt(x, y);
            }
            return pt;
        }

        /// <summary>
        /// 求线段和线段的交点，如果没有交点返回空
        /// </summary>
        /// <param name="LineSegment"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static DbPt Line_SegmentCross(DbLine LineSegment, DbLine line, double allow = 0.01)
        {
            // Only the first argument is treated as a bounded segment; the second is an infinite
            // line, so a hit beyond line's own endpoints is still returned. The candidate must lie
            // within allow of LineSegment according to IfOn.
            DbPt pt = null;
            pt = LineCrossPt(LineSegment, line);
            if (pt != null)
            {
                if (!IfOn(LineSegment, pt, allow))
                {
                    pt = null;
                }
            }
            return pt;
        }

        /// <summary>
        /// 求两条线段的交点 没有交点返回null
        /// </summary>
        /// <param name="LineSegment1"></param>
        /// <param name="LineSegment2"></param>
        /// <returns></returns>
        public static DbPt LiSegmentCross(DbLine LineSegment1, DbLine LineSegment2, double allow = 0.01)
        {
            DbPt pt = null;
            // The padded bounding-box test in IfCross is a quick reject before the line
            // intersection, and the candidate must then lie within allow of both segments.
            // Parallel or collinear segments return null even when they overlap, because
            // LineCrossPt does.
            if (IfCross(LineSegment1, LineSegment2, allow))
            {
                pt = LineCrossPt(LineSegment1, LineSegment2);
                if (pt != null)
                {
                    if ((!IfOn(LineSegment1, pt, allow) || !IfOn(LineSegment2, pt, allow)))
                    {
                        pt = null;
                    }
                }
            }
            return pt;
        }

        /// <summary>
        /// 求直线和圆的交点(直线一定及其大，要不然就不能成为直线)
        /// </summary>
        /// <param name="line"></param>
        /// <param name="circle"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public static void LiCircleCross(DbLine line, DbCircle circle, out DbPt pt1, out DbPt pt2)
        {
            // Intersects the infinite line with the circle, whose radius is Dia / 2. If the
            // center's distance exceeds the radius by more than 0.001, both outputs stay null.
            // Within 0.001 of the radius the line is tangent, and only pt1 is set, to the foot of
            // the center. Otherwise both outputs are set.
            pt1 = null;
            pt2 = null;
            var dist = Distance(line, circle.CPt);
            if (dist - circle.Dia / 2 > 0.001)
            {
                return;
            }
            else if (IsEqual(dist, circle.Dia / 2, 0.001))
            {
                //直线与圆相切
                pt1 = FootPt(line, circle.CPt);
            }
            else
            {
                //一般情况
                //需要建一条垂线
                var foot = FootPt(line, circle.CPt);
                DbPt pt3 = null;
                // vLine needs a second point distinct from the foot to carry the line's direction;
                // if ptSt coincides with the foot within 0.01, ptEnd is used instead.
                if (IfOverlap(line.ptSt, foot, 0.01))
                {
                    //与起点重复
                    pt3 = line.ptEnd;
                }
                else
                {
                    pt3 = line.ptSt;
                }
                //垂线
                var vLine = new DbLine(foot, pt3);
                var d = Distance(foot, circle.CPt);
                //根据半径计算长度
                var strLength = Math.Sqrt((circle.Dia / 2) * (circle.Dia / 2) - (d * d));
                pt1 = GetPtOutLine(vLine, true, strLength);
                pt2 = GetPtOnLine(vLine, true, strLength);
            }
        }
        /// <summary>
        /// 直线段和圆求交点
        /// </summary>
        /// <param name="LineSegment"></param>
        /// <param name="circle"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public static void LineSegmentCircleCross(DbLine LineSegment, DbCircle circle, out DbPt pt1, out DbPt pt2)
        {
            pt1 = null;
            pt2 = null;
            // Each candidate from the infinite-line case is dropped on its own if it lies more
            // than 0.01 off the segment, so pt2 can survive while pt1 is null; callers must check
            // both.
            LiCircleCross(LineSegment, circle, out pt1, out pt2);
            if (pt1 != null && !IfOn(LineSegment, pt1, 0.01))
            {
                pt1 = null;
            }
            if (pt2 != null && !IfOn(LineSegment, pt2, 0.01))
            {
                pt2 = null;
            }
        }
        /// <summary>
        /// 求直线段与圆弧的交点,如果直线段与圆弧交点在参数范围里，返回交点，
        /// 如果没有交点，返回空
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static DbPt LineSegmentArcCross(DbLine line, DbLine arc)
        {
            //求圆心
            var O = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            // A null center means the three arc points define no circle, and no intersection is
            // reported.
            if (O != null)
            {
                var r = Distance(O, arc.ptSt);
                //求圆弧所在的圆
                var circle = new DbCircle(O, r * 2);
                DbPt pt1 = null;
                DbPt pt2 = null;
                LiCircleCross(line, circle, out pt1, out pt2);
                if (pt1 != null && !IfOn(line, pt1, 0.01))
                {
                    pt1 = null;
                }
                if (pt2 != null && !IfOn(line, pt2, 0.01))
                {
                    pt2 = null;
                }
                // Only one point is returned, with pt1 preferred, so when both candidates lie on
                // the segment and the arc, the second crossing is not reported.
                if (pt1 != null && IfOnArc(arc, pt1, 0.01))
                {
                    return pt1;
                }
                else if (pt2 != null && IfOnArc(arc, pt2, 0.01))
                {
                    return pt2;
                }
                else
                    return null;

            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// 求直线与圆弧的交点,如果直线与圆弧交点在参数范围里，返回交点，
        /// 如果没有交点，返回空
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static DbPt LineArcCross(DbLine line, DbLine arc)
        {
            //求圆心
            var O = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (O != null)
            {
                var r = Distance(O, arc.ptSt);
                //求圆弧所在的圆
                var circle = new DbCircle(O, r * 2);
                DbPt pt1 = null;
                DbPt pt2 = null;
                // Same as LineSegmentArcCross but without the segment filter, so line acts as an
                // infinite line; ArcFootPt relies on this to reach the point opposite pt across
                // the center.
                LiCircleCross(line, circle, out pt1, out pt2);
                if (pt1 != null && IfOnArc(arc, pt1, 0.01))
                {
                    return pt1;
                }
                else if (pt2 != null && IfOnArc(arc, pt2, 0.01))
                {
                    return pt2;
                }
                else
                    return null;

            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 求两个圆的交点
        /// </summary>
        /// <param name="circle1"></param>
        /// <param name="circle2"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public static void CircleCross(DbCircle circle1, DbCircle circle2, out DbPt pt1, out DbPt pt2)
        {
            pt1 = null;
            pt2 = null;
            //获取两个圆的圆心
            var dist = Distance(circle1.CPt, circle2.CPt);
            // Circles whose centers are farther apart than the sum of the radii by more than 0.001
            // do not meet. Within 0.001 of that sum the circles touch externally: pt1 is placed r1
            // from circle1's center along the center line via GetPtOnLine, which is the midpoint
            // only for equal radii, and pt2 stays null. All other cases go to the general branch.
            if ((dist - (circle1.Dia + circle2.Dia) / 2) > 0.001)
            {
                return;
            }
            else if (IsEqual(dist, (circle1.Dia + circle2.Dia) / 2, 0.001))
            {
                //两个圆外切
                //求它们圆心的中点，即为切点
                pt1 = GetPtOnLine(new DbLine(circle1.CPt, circle2.CPt), true, circle1.Dia / 2);
            }
            else
            {
                //一般情况
                //求交点所在的线
                var r1 = circle1.Dia / 2; //圆1半径
                var r2 = circle2.Dia / 2;//圆2半径
                // k is the fraction of the way from circle1's center to circle2's at which the
                // common chord crosses the center line: k = (1 + (r1² − r2²)/d²) / 2. Example:
                // centers (0,0) and (8,0), both of radius 5, give k = 0.5, so p = (4,0).
                double k = ((double)1 / 2) * (1 + ((r1 * r1 - r2 * r2) / Distance(circle1.CPt, circle2.CPt) / Distance(circle1.CPt, circle2.CPt)));
                //交线上一点的坐标
                var p = new DbPt(circle1.CPt.X + (circle2.CPt.X - circle1.CPt.X) * k, circle1.CPt.Y + (circle2.CPt.Y - circle1.CPt.Y) * k);
                // p2 is p plus the center-to-center vector rotated by 90°, (−dy, dx), giving a
                // second point on the common chord's line. In the example p2 = (4,8); intersecting
                // x = 4 with circle1 gives a half-chord of √(25 − 16) = 3, so the points are (4,3)
                // and (4,−3).
                var p2 = new DbPt((p.X + circle1.CPt.Y - circle2.CPt.Y), (p.Y - circle1.CPt.X + circle2.CPt.X));
                LiCircleCross(new DbLine(p, p2), circle1, out pt1, out pt2);
            }
        }
        /// <summary>
        /// 求两个圆弧的交点
        /// </summary>
        /// <param name="arc1"></param>
        /// <param name="arc2"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public static void ArcCross(DbLine arc1, DbLine arc2, out DbPt pt1, out DbPt pt2)
        {
            //获取圆心求出圆
            var O1 = GetArcCenter(arc1.ptSt, arc1.ptEnd, arc1.ptMid);
            DbCircle circle1 = null;
            DbCircle circle2 = null;
            // Each arc is replaced by its full circle, with the radius from center to ptSt. If
            // either arc has no center, both outputs are set to null and nothing else runs.
            if (O1 != null)
            {
                var r1 = Distance(O1, arc1.ptSt);
                circle1 = new DbCircle(O1, r1 * 2);
            }
            else
            {
                pt1 = null;
                pt2 = null;
                return;
            }
            var O2 = GetArcCenter(arc2.ptSt, arc2.ptEnd, arc2.ptMid);
            if (O2 != null)
            {
                var r2 = Distance(O2, arc2.ptSt);
                circle2 = new DbCircle(O2, r2 * 2);
            }
            else
            {
                pt1 = null;
                pt2 = null;
                return;
            }
            // Circle intersections are kept only when they lie within 0.01 of both arcs. The two
            // outputs are filtered separately, so pt2 may be set while pt1 is null.
            CircleCross(circle1, circle2, out pt1, out pt2);
            //检查两个交点是否在圆弧上的
            if ((pt1 != null) && (!IfOnArc(arc1, pt1, 0.01) || !IfOnArc(arc2, pt1, 0.01)))
            {
                pt1 = null;
            }
            if ((pt2 != null) && (!IfOnArc(arc1, pt2, 0.01) || !IfOnArc(arc2, pt2, 0.01)))
            {
                pt2 = null;
            }
        }
        /// <summary>
        /// 求圆和圆弧的交点
        /// </summary>
        /// <param name="circle"></param>
        /// <param name="arc"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public static void CircleArcCross(DbCircle circle, DbLine arc, out DbPt pt1, out DbPt pt2)
        {
            //获取圆心求出圆
            var O = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (O != null)
            {
                var r = Distance(O, arc.ptSt);
                var circle2 = new DbCircle(O, r * 2);
                // Same pattern with a single arc: only the arc side needs filtering, because the
                // circle is whole.
                CircleCross(circle, circle2, out pt1, out pt2);
                //检查两个交点是否在圆弧上的
                if ((pt1 != null) && (!IfOnArc(arc, pt1, 0.01)))
                {
                    pt1 = null;
                }
                if ((pt2 != null) && (!IfOnArc(arc, pt2, 0.01)))
                {
                    pt2 = null;
                }
            }
            else
            {
                pt1 = null;
                pt2 = null;
            }


        }
        #endregion

        #region //求垂线
        /// <summary>
        /// 求直线的中垂线
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static DbLine GetVerDivLine(DbLine line)
        {
            var mPt = line.GetMid();
            // Builds a segment on the perpendicular bisector, starting at the midpoint. Unless the
            // line is near horizontal (|dy| ≤ 0.001), the second point lies 1000 units to the
            // right in X on the perpendicular slope −dx/dy; a vertical line gives slope 0 and the
            // point (mid.X + 1000, mid.Y). The length is therefore at least 1000 rather than
            // fixed, while the horizontal case points straight up by 1000.
            if (Math.Abs(line.ptSt.Y - line.ptEnd.Y) > 0.001)
            {
                var x = mPt.X + 1000;
                var y = -(line.ptEnd.X - line.ptSt.X) / (line.ptEnd.Y - line.ptSt.Y)
                    * (x - (line.ptSt.X + line.ptEnd.X) / 2) + (line.ptSt.Y + line.ptEnd.Y) / 2;
                return new DbLine(mPt, new DbPt(x, y));
            }
            else
            {
                return new DbLine(mPt, new DbPt(mPt.X, mPt.Y + 1000));
            }

        }

        /// <summary>
        /// 获取直线外的某点和直线的垂线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static DbLine GetVerLine(DbLine line, DbPt pt)
        {
            // The end point is pt's foot on l1, a copy of line offset by 1000 through LineOffset,
            // rather than on line itself. With a parallel offset the segment is perpendicular to
            // line, and its length is pt's distance to l1.
            var l1 = LineOffset(line, true, 1000);
            var resPt = FootPt(l1, pt);
            return new DbLine(pt, resPt);
        }

        /// <summary>
        /// 获取某点以某角度的射线
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="ang"></param>
        /// <returns></returns>
        public static DbLine GetLineCrossPt(DbPt pt, double ang)
        {
            DbLine line = new DbLine();
            line.ptSt = pt;
            // Despite the name, returns a segment of length 1000 from pt at angle ang (radians,
            // counterclockwise from +X). Only ptEnd's X and Y are written, so new DbLine() must
            // supply a non-null ptEnd.
            line.ptEnd.X = pt.X + 1000 * Math.Cos(ang);
            line.ptEnd.Y = pt.Y + 1000 * Math.Sin(ang);
            return line;
        }

        /// <summary>
        /// 获取某圆弧和圆弧外的某个点的垂线
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static DbLine GetArcLine(DbLine arc, DbPt pt)
        {
            var O = GetArcCenter(arc.ptSt, arc.ptEnd, arc.ptMid);
            if (O != null)
            {
                // pt lies on the radial line O→pt, so GetVerLine returns a segment from pt
                // perpendicular to the radius, along the tangent direction of the circle about O
                // through pt. A null center gives null.
                return GetVerLine(new DbLine(O, pt), pt);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 求点到直线的垂足
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static DbPt FootPt(DbLine line, DbPt pt)
        {
            //直线方程 ：Ax+By+C=0
            double A = line.ptSt.Y - line.ptEnd.Y;
            double B = line.ptEnd.X - line.ptSt.X;
            double C = line.ptSt.X * line.ptEnd.Y - line.ptEnd.X * line.ptSt.Y;
            // Orthogonal projection onto the infinite line Ax + By + C = 0 built from the two
            // endpoints. Example: line (0,0)-(10,0) (A = 0, B = 10, C = 0) and pt (3,4) give
            // (300/100, 0/100) = (3,0). A zero-length line makes A² + B² zero and both coordinates
            // NaN.
            return new DbPt((B * B * pt.X - A * B * pt.Y - A * C) / (A * A + B * B),
                (A * A * pt.Y - A * B * pt.X - B * C) / (A * A + B * B));

        }

        /// <summary>
        /// 求极点到圆弧的垂足
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static DbPt ArcFootPt(DbLine line, DbPt pt)
        {
            var O = GetArcCenter(line.ptSt, line.ptEnd, line.ptMid);
            if (O != null)
            {
                // At the center every point of the circle is equally near, so no foot is defined
                // and null is returned.
                if (IfOverlap(O, pt, 0.01))
                {
                    return null;
                }
                var r = Distance(O, line.ptSt);
                var d = Distance(O, pt);
                // Scales the center-to-pt vector to length r, projecting pt radially onto the
                // circle: center (0,0), radius 5 and pt (6,8), with d = 10, give (3,4).
                var foot = new DbPt(O.X + (pt.X - O.X) * r / d, O.Y + (pt.Y - O.Y) * r / d);
                // If that nearest circle point is off the arc, LineArcCross on the infinite line
                // through O and pt can still return the diametrically opposite point when it lies
                // on the arc; otherwise the result is null.
                return IfOnArc(line, foot, 0.01) ? foot : LineArcCross(new DbLine(O, pt), line);
            }
            else
            {
                // With no center, the three points are treated as a straight line and the ordinary
                // perpendicular foot is returned.
                return FootPt(line, pt);
            }
        }
        #endregion

        #region //碰撞检测
        /// <summary>
        /// 检查两条线的外接矩形是否碰撞
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="allow"></param>
        /// <returns></returns>
        public static bool IfCross(DbLine line1, DbLine line2, double allow = 0.01)
        {
            //求边界
            //第一条线的外接矩形
            double x1Min = line1.ptSt.X;
            // Each box spans ptSt, ptMid and ptEnd, so ptMid must be set even for straight lines,
            // and is widened by allow on every side. A true result only marks the pair as a
            // candidate; it does not prove an intersection.
            x1Min = Math.Min(x1Min, line1.ptMid.X);
            x1Min = Math.Min(x1Min, line1.ptEnd.X);
            x1Min -= allow;
            double y1Min = line1.ptSt.Y;
            y1Min = Math.Min(y1Min, line1.ptMid.Y);
            y1Min = Math.Min(y1Min, line1.ptEnd.Y);
            y1Min -= allow;
            double x1Max = line1.ptSt.X;
            x1Max = Math.Max(x1Max, line1.ptMid.X);
            x1Max = Math.Max(x1Max, line1.ptEnd.X);
            x1Max += allow;
            double y1Max = line1.ptSt.Y;
            y1Max = Math.Max(y1Max, line1.ptMid.Y);
            y1Max = Math.Max(y1Max, line1.ptEnd.Y);
            y1Max += allow;

            //第二条线的外接矩形
            double x2Min = line2.ptSt.X;
            x2Min = Math.Min(x2Min, line2.ptMid.X);
            x2Min = Math.Min(x2Min, line2.ptEnd.X);
            x2Min -= allow;
            double y2Min = line2.ptSt.Y;
            y2Min = Math.Min(y2Min, line2.ptMid.Y);
            y2Min = Math.Min(y2Min, line2.ptEnd.Y);
            y2Min -= allow;
            double x2Max = line2.ptSt.X;
            x2Max = Math.Max(x2Max, line2.ptMid.X);
            x2Max = Math.Max(x2Max, line2.ptEnd.X);
            x2Max += allow;
            double y2Max = line2.ptSt.Y;
            y2Max = Math.Max(y2Max, line2.ptMid.Y);
            y2Max = Math.Max(y2Max, line2.ptEnd.Y);
            y2Max += allow;
            // Separating-axis test: any one of the four strict comparisons proves the boxes are
            // disjoint, so boxes that touch within allow count as overlapping.
            if (x1Max < x2Min)
            {
                return false;
            }
            if (y1Max < y2Min)
            {
                return false;
            }
            if (x1Min > x2Max)
            {
                return false;
            }
            if (y1Min > y2Max)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 只是判断矩形中是否有线碰到
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IfCross(DbRec rec, DbLine line)
        {
            bool res = false;
            // A point of the line within 1 unit of the rectangle, by IfIn with dist 1, counts as a
            // hit at once; for arcs this includes ptMid.
            if (IfIn(rec, line.ptSt, 1) || IfIn(rec, line.ptEnd, 1) || IfIn(rec, line.ptMid, 1))
            {
                return true;
            }
            // Otherwise the line must cross one of the four sides. Straight lines are tested as
            // segment pairs through LiSegmentCross, and arcs through LineSegmentArcCross with the
            // side as the segment.
            if (!line.ifArc)
            {
                if (LiSegmentCross(rec.Line_U, line) != null)
                {
                    return true;
                }
                if (LiSegmentCross(rec.Line_D, line) != null)
                {
                    return true;
                }
                if (LiSegmentCross(rec.Line_L, line) != null)
                {
                    return true;
                }
                if (LiSegmentCross(rec.Line_R, line) != null)
                {
                    return true;
                }
            }
            else
            {
                if (LineSegmentArcCross(rec.Line_U, line) != null)
                {
                    return true;
                }
                if (LineSegmentArcCross(rec.Line_D, line) != null)
                {
                    return true;
                }
                if (LineSegmentArcCross(rec.Line_L, line) != null)
                {
                    return true;
                }
                if (LineSegmentArcCross(rec.Line_R, line) != null)
                {
                    return true;
                }
            }
            return res;
        }
        /// <summary>
        /// 只是判断矩形中是否有圆碰到
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="circle"></param>
        /// <returns></returns>
        public static bool IfCross(DbRec rec, DbCircle circle)
        {
            DbPt pt1;
            DbPt pt2;
            // Only the four sides are tested, so a circle lying wholly inside the rectangle, or
            // enclosing it, returns false.
            LineSegmentCircleCross(rec.Line_U, circle, out pt1, out pt2);
            if (pt1 != null || pt2 != null)
            {
                return true;
            }
            LineSegmentCircleCross(rec.Line_L, circle, out pt1, out pt2);
            if (pt1 != null || pt2 != null)
            {
                return true;
            }
            LineSegmentCircleCross(rec.Line_D, circle, out pt1, out pt2);
            if (pt1 != null || pt2 != null)
            {
                return true;
            }
            LineSegmentCircleCross(rec.Line_R, circle, out pt1, out pt2);
            if (pt1 != null || pt2 != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查线和其它线是否相交
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IfCross(DbLine line, List<DbLine> LineSegments)
        {
            // Each straight entry is treated as a bounded segment while line is infinite
            // (Line_SegmentCross); arcs use LineArcCross, also with line infinite. The first hit
            // returns true, and an empty list returns false.
            foreach (var line1 in LineSegments)
            {
                if (!line1.ifArc)
                {
                    if (Line_SegmentCross(line1, line) != null)
                    {
                        return true;
                    }
                }
                else
                {
                    if (LineArcCross(line, line1) != null)
                    {
                        return true;
                    }
                }

            }
            return false;
        }
        /// <summary>
        /// 判断某点是否在Rec内，修正值在两边出去都能起作用
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="pt"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public static bool IfIn(DbRec rec, DbPt pt, int dist)
        {
            // A point is rejected only when it lies at or beyond both corners plus dist on one
            // side, so the test works whichever of LUPt and RDPt holds the larger coordinate. dist
            // widens the box on every side, and the widened boundary counts as outside: with an X
            // range of 0..10 and dist 1, X = 10.5 is inside and X = 11 is not.
            if (pt.X >= rec.RDPt.X + dist && pt.X >= rec.LUPt.X + dist)
            {
                return false;
            }
            else if (pt.X <= rec.RDPt.X - dist && pt.X <= rec.LUPt.X - dist)
            {
                return false;
            }
            else if (pt.Y >= rec.RDPt.Y + dist && pt.Y >= rec.LUPt.Y + dist)
            {
                return false;
            }
            else if (pt.Y <= rec.RDPt.Y - dist && pt.Y <= rec.LUPt.Y - dist)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断直线是否在矩形中
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="line"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public static bool IfIn(DbRec rec, DbLine line, int dist)
        {
            // Only ptSt, ptEnd and, for arcs, ptMid are tested, each with the same dist margin.
            if (IfIn(rec, line.ptSt, dist) && IfIn(rec, line.ptEnd, dist))
            {
                if (!line.ifArc)
                {
                    return true;
                }
                else
                {
                    if (IfIn(rec, line.ptMid, dist))
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// 判断圆是否在矩形中
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="line"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public static bool IfIn(DbRec rec, DbCircle circle, int dist)
        {
            if (IfIn(rec, circle.CPt, dist))
            {
                // The clearance tests assume LUPt is the left-top corner and RDPt the right-bottom
                // one with Y growing upward. They require strictly more than the radius on every
                // side, and dist applies only to the center test. Example: corners (0,10) and
                // (10,0), center (5,5): diameter 8 passes with clearance 5 > 4, while diameter 10
                // fails because 5 > 5 is false.
                if ((circle.CPt.X - rec.LUPt.X) > circle.Dia / 2 &&
                (rec.RDPt.X - circle.CPt.X) > circle.Dia / 2 &&
                (rec.LUPt.Y - circle.CPt.Y) > circle.Dia / 2 &&
                (circle.CPt.Y - rec.RDPt.Y) > circle.Dia / 2)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// 判断点是否在圆内
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="line"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public static bool IfIn(DbCircle circle, DbPt pt, int dist)
        {
            // Strict test against radius plus dist, so a point exactly at that distance is
            // outside.
            if (Distance(circle.CPt, pt) < (circle.Dia / 2 + dist))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 测试线上点
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool IfIn(DbRec rec, DbPt pt)
        {
            // Sums the distances from pt to the infinite lines through opposite sides and compares
            // the sums with Hight and Width: inside, each sum equals the span, while outside it
            // exceeds the span by twice the overshoot. A slack of 5 is allowed: with Hight 10, a
            // point 2 above the top gives 2 + 12 − 5 = 9 and passes, and one 3 above gives 3 + 13
            // − 5 = 11 and fails.
            var d1 = Distance(rec.Line_U, pt);

            // NaN appears when a side has zero length, because Distance then divides 0 by 0; such
            // a rectangle rejects every point.
            if (double.IsNaN(d1))
            {
                return false;
            }
            var d2 = Distance(rec.Line_D, pt);

            if (double.IsNaN(d2))
            {
                return false;
            }
            var d3 = Distance(rec.Line_L, pt);

            if (double.IsNaN(d3))
            {
                return false;
            }
            var d4 = Distance(rec.Line_R, pt);

            if (double.IsNaN(d4))
            {
                return false;
            }

            if ((d1 + d2 - 5 > rec.Hight) || ((d3 + d4 - 5 > rec.Width)))
            {
                return false;
            }
            return true;
        }


        #endregion
    }

}
