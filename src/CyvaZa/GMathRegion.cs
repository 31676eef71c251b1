/*
 * Performs boolean operations on DbRegions (union, difference, intersection, overlap test and a
 * cut by a line) through Clipper2. RegionPaths turns each loop into one path, splitting arcs into
 * straight segments and turning reversed lines around. It then normalises the result with an
 * even-odd union. Each public method feeds those paths to a Clipper2 call, and PathsRegion
 * converts the output back to straight-line loops, taking Z from the plane of the source region.
 * Every caller runs on the shared ClipPrecision.
 */
using Clipper2Lib;
using GuiDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaZa
{
    /// <summary>
    /// 区域布尔运算(并、差、交、直线切分)，交给Clipper2完成；弧线按约100一段细分成折线，结果区域全为直线，
    /// 孔洞为区域中另外的环(奇偶规则)，结果各点的Z取第一个区域所在平面上的值；结果为空时返回null
    /// </summary>
    public static partial class GMath
    {
        /// <summary>
        /// This is the number of decimal places Clipper2 rounds coordinates to in its double-based
        /// calls.
        /// </summary>
        private const int ClipPrecision = 6;

        /// <summary>
        /// 区域转Clipper路径(按奇偶规则整理成外环正向、孔洞反向)
        /// </summary>
        private static PathsD RegionPaths(DbRegion reg)
        {
            PathsD paths = new PathsD();
            foreach (DbLoop loop in reg.Loops)
            {
                PathD path = new PathD();
                DbPt last = null;
                for (int k = 0; k < loop.Lines.Count; k++)
                {
                    DbLine line = loop.Lines[k];
                    // The division count is the arc length over 100, but at least 16: a 3000-long
                    // arc passes 30, and a 500-long arc passes 16.
                    List<DbPt> pts = line.ifArc ? GetAcrDivPts(line, Math.Max(16, (int)(line.GetLong() / 100))) : new List<DbPt>() { line.ptSt, line.ptEnd };
                    //环中的线可能方向不一致：按与前(后)一条线相接的端点调整
                    DbLine next = k == 0 && loop.Lines.Count > 1 ? loop.Lines[1] : null;
                    // For example, if the first line is (0,0)-(10,0) and the second is
                    // (0,10)-(10,0), the second line ends nearer (10,0) than it starts, so it is
                    // reversed to run (10,0)-(0,10).
                    if ((last != null && Distance(last, pts.Last()) < Distance(last, pts[0]))
                        || (next != null && Math.Min(Distance(pts[0], next.ptSt), Distance(pts[0], next.ptEnd)) < Math.Min(Distance(pts.Last(), next.ptSt), Distance(pts.Last(), next.ptEnd))))
                    {
                        pts.Reverse();
                    }
                    foreach (DbPt pt in pts) path.Add(new PointD(pt.X, pt.Y));
                    last = pts.Last();
                }
                paths.Add(path);
            }
            // The even-odd rule makes a loop lying inside another a hole, and the union gives
            // outer rings and holes opposite orientations.
            return Clipper.Union(paths, new PathsD(), FillRule.EvenOdd, ClipPrecision);
        }

        /// <summary>
        /// Clipper路径转区域，Z取src所在平面上的值
        /// </summary>
        private static DbRegion PathsRegion(PathsD paths, DbRegion src)
        {
            if (paths.Count == 0) return null;
            // Each point's Z is -(pl[0]·x + pl[1]·y + pl[3]) from the source region's plane
            // coefficients.
            List<double> pl = GetPlaneEquation(src);
            List<DbLoop> loops = new List<DbLoop>();
            foreach (PathD path in paths)
            {
                DbLoop loop = new DbLoop();
                for (int i = 0; i < path.Count; i++)
                {
                    // The modulo joins the last point back to the first, closing each loop.
                    PointD a = path[i], b = path[(i + 1) % path.Count];
                    loop.Lines.Add(new DbLine(new DbPt(a.x, a.y, -(pl[0] * a.x + pl[1] * a.y + pl[3])), new DbPt(b.x, b.y, -(pl[0] * b.x + pl[1] * b.y + pl[3])), 9));
                }
                loops.Add(loop);
            }
            return new DbRegion(loops);
        }

        /// <summary>
        /// 区域并集
        /// </summary>
        public static DbRegion GetAddRegion(List<DbRegion> regs)
        {
            PathsD paths = new PathsD();
            foreach (DbRegion reg in regs) paths.AddRange(RegionPaths(reg));
            // With an empty list the union is empty, so null is returned before the missing source
            // region would be used.
            return PathsRegion(Clipper.Union(paths, new PathsD(), FillRule.NonZero, ClipPrecision), regs.FirstOrDefault());
        }

        /// <summary>
        /// 区域差集：reg减去regs
        /// </summary>
        public static DbRegion GetSubtractRegion(DbRegion reg, List<DbRegion> regs)
        {
            PathsD clip = new PathsD();
            foreach (DbRegion regT in regs) clip.AddRange(RegionPaths(regT));
            return PathsRegion(Clipper.Difference(RegionPaths(reg), clip, FillRule.NonZero, ClipPrecision), reg);
        }

        /// <summary>
        /// 区域差集：reg减去regT
        /// </summary>
        public static DbRegion GetSubtractRegion(DbRegion reg, DbRegion regT)
        {
            return GetSubtractRegion(reg, new List<DbRegion>() { regT });
        }

        /// <summary>
        /// 区域交集
        /// </summary>
        public static DbRegion GetOverlapRegion(DbRegion reg, DbRegion regT)
        {
            return PathsRegion(Clipper.Intersect(RegionPaths(reg), RegionPaths(regT), FillRule.NonZero, ClipPrecision), reg);
        }

        /// <summary>
        /// 两个区域是否有重叠面积(只在边上相接不算)
        /// </summary>
        public static bool IfTwoRegionCross(DbRegion reg, DbRegion regT)
        {
            // The 0.01 area threshold makes regions that only share an edge or a point return
            // false.
            return Clipper.Area(Clipper.Intersect(RegionPaths(reg), RegionPaths(regT), FillRule.NonZero, ClipPrecision)) > 0.01;
        }

        /// <summary>
        /// 直线把区域切成两部分：[0]在直线(ptSt->ptEnd)左侧，[1]在右侧；某侧没有时为空区域(无环)
        /// </summary>
        public static List<DbRegion> LineCutRegion(DbRegion reg, DbLine line)
        {
            PathsD paths = RegionPaths(reg);
            List<DbRegion> res = new List<DbRegion>();
            double len = Distance(line.ptSt, line.ptEnd), big = 1e8;
            double dx = (line.ptEnd.X - line.ptSt.X) / len * big, dy = (line.ptEnd.Y - line.ptSt.Y) / len * big;
            // The rectangle is anchored at the foot of the perpendicular from the region's first
            // point, so its 1e8 reach stays centred near the region.
            DbPt o = paths.Count > 0 ? FootPt(line, new DbPt(paths[0][0].x, paths[0][0].y)) : line.ptSt;
            foreach (int side in new int[] { 1, -1 })
            {
                //半平面：沿直线两向各延伸big，向一侧延伸big的矩形
                PathD half = Clipper.MakePath(new double[] { o.X - dx, o.Y - dy, o.X + dx, o.Y + dy, o.X + dx - side * dy, o.Y + dy + side * dx, o.X - dx - side * dy, o.Y - dy + side * dx });
                // An empty side becomes a DbRegion with no loops rather than null, so the list
                // always holds two entries.
                res.Add(PathsRegion(Clipper.Intersect(paths, new PathsD() { half }, FillRule.NonZero, ClipPrecision), reg) ?? new DbRegion());
            }
            return res;
        }
    }
}
