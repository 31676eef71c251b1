/*
 * Holds drafting helpers: display length of a string, closed-polygon edges, suffix file search and
 * exploding a block into element copies. It also builds section profiles. LinesOfEleSection turns
 * each supported element type into a plan region plus bottom and top elevation functions of a plan
 * point. SectionLoops finds where the cut line runs inside that region and emits one four-sided
 * loop per run, in section coordinates placed from ptPut. AxisLerp supplies sloped elevations by
 * interpolating end offsets along an element axis.
 */
using CyvaZa;
using GuiDB;
using System;
using System.Collections.Generic;
using System.IO;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 字符串的显示长度：汉字（U+4E00..U+9FBB）计 2，其余字符计 1
        /// </summary>
        public static int StrLength(string str)
        {
            int length = 0;
            foreach (char chr in str)
            {
                // For example "梁A1" measures 2 + 1 + 1 = 4.
                length += (chr >= 0x4E00 && chr <= 0x9FBB) ? 2 : 1;
            }
            return length;
        }

        /// <summary>
        /// 闭合多边形的各条边（最后一点连回第一点），笔号 n
        /// </summary>
        public static List<DbLine> LinesPoly(List<DbPt> pts, double n)
        {
            List<DbLine> lines = new List<DbLine>();
            for (int i = 0; i < pts.Count; i++)
            {
                DbPt pt1 = pts[i];
                // The modulo wraps the last point back to the first. An empty list yields no
                // lines, and a single point yields one zero-length line.
                DbPt pt2 = pts[(i + 1) % pts.Count];
                // New points are built so the lines do not share point objects with pts.
                lines.Add(new DbLine(new DbPt(pt1.X, pt1.Y), new DbPt(pt2.X, pt2.Y), (int)n));
            }
            return lines;
        }

        /// <summary>
        /// 在目录 dir 中查找文件名以 pattern 结尾（区分大小写）的第一个文件，返回文件名（不含路径），没有时返回 null
        /// </summary>
        public static string SearchFile(string dir, string pattern)
        {
            // Returns the first match in the order Directory.GetFiles yields, without the
            // directory part.
            foreach (string file in Directory.GetFiles(dir))
            {
                string fileName = Path.GetFileName(file);
                if (fileName.EndsWith(pattern, StringComparison.Ordinal))
                {
                    return fileName;
                }
            }
            return null;
        }

        /// <summary>
        /// 炸开块：块内（未删除）图元的副本，位置即块在视图中的位置；changeUid 为真时副本取新的 UniqueId
        /// </summary>
        public static List<DbElement> ExplodeBlock(ElementBlock block, bool changeUid)
        {
            List<DbElement> eles = new List<DbElement>();
            foreach (DbElement ele in block.ElesOfBlock)
            {
                if (!ele.ifBeDel)
                {
                    // Deleted members of the block are skipped; each kept one is added as the
                    // EleCopy result.
                    eles.Add(ele.EleCopy(changeUid));
                }
            }
            return eles;
        }

        /// <summary>
        /// 构件被剖切线 line 剖到的截面：返回若干闭合环，每环的线首尾相接（各线 ptSt 依次为环的顶点）。
        /// 剖面坐标：X = ptPut.X + 沿剖切线距起点的距离（超出剖切线两端的部分截在 ptPut.X 与 ptPut.X + 线长处），
        /// Y = ptPut.Y + 标高(mm)。level 为构件所在视图的楼层标高，柱、墙的底部从下一层楼面（level - 层高）起算。
        /// 梁、板、柱、墙、详图按平面轮廓与顶、底标高求截面；其他构件没有截面。
        /// </summary>
        public static List<List<DbLine>> LinesOfEleSection(DbLine line, DbElement ele, DbPt ptPut, GuiView gView, int level)
        {
            List<List<DbLine>> loops = new List<List<DbLine>>();
            if (ele is GuiBeam beam)
            {
                // The beam top follows the axis offsets, and its bottom is that top minus the
                // section height H.
                SectionLoops(loops, line, ptPut, GetBeamRegion(beam),
                    pt => level + AxisLerp(beam.axisLine, pt, beam.stOffset, beam.endOffset) - beam.BeamType.H,
                    pt => level + AxisLerp(beam.axisLine, pt, beam.stOffset, beam.endOffset));
            }
            else if (ele is GuiPlate plate)
            {
                // A plate spans from its offset down by the plate type's B value.
                SectionLoops(loops, line, ptPut, new DbRegion(new DbLoop(plate.plateLines)),
                    pt => level + plate.Offset - plate.PlateType.B, pt => level + plate.Offset);
            }
            else if (ele is GuiColumn column)
            {
                DbLoop loop = new DbLoop(LinesPoly(column.ColumnOutPts, 9));
                // A round column has no outline points, so the empty loop receives two three-point
                // half arcs (start, end, mid) forming the circle.
                if (column.ColumnOutPts.Count == 0)
                {//圆柱：两段半圆弧
                    DbPt cPt = column.Circles[0].CPt;
                    double r = column.Circles[0].Dia / 2;
                    loop.Lines.Add(new DbLine(cPt.Move(-r, 0), cPt.Move(r, 0), cPt.Move(0, r), 9));
                    loop.Lines.Add(new DbLine(cPt.Move(r, 0), cPt.Move(-r, 0), cPt.Move(0, -r), 9));
                }
                // Column and wall bottoms start from the floor below (level minus the view's
                // storey height) plus the bottom offset.
                SectionLoops(loops, line, ptPut, new DbRegion(loop),
                    pt => level - gView.GHeight + column.BotOffset, pt => level + column.TopOffset);
            }
            else if (ele is GuiWall wall)
            {
                SectionLoops(loops, line, ptPut, GetWallRegion(wall),
                    pt => level - gView.GHeight + AxisLerp(wall.axisLine, pt, wall.botStOffset, wall.botEndOffset),
                    pt => level + AxisLerp(wall.axisLine, pt, wall.topStOffset, wall.topEndOffset));
            }
            else if (ele is GuiDetail detail)
            {//详图：每个顶面分段一个平面区域，底取截面最低点
                GetDetailLinesAndLevels(detail, out List<DbRegion> regs, out List<int> levels, out List<DbLine> linesDown);
                // The detail bottom is the lowest Y of all section-profile lines, raised by the
                // mean of the start and end offsets, and is shared by every top segment.
                double bot = double.MaxValue;
                foreach (DbLine secLine in detail._gSec.Lines)
                {
                    bot = Math.Min(bot, Math.Min(secLine.ptSt.Y, secLine.ptEnd.Y));
                }
                bot += (detail.stOffset + detail.endOffset) / 2;
                for (int i = 0; i < regs.Count; i++)
                {
                    int top = levels[i];
                    // Each plan region gets its own top level, so one detail can yield several
                    // loops.
                    SectionLoops(loops, line, ptPut, regs[i], pt => level + bot, pt => level + top);
                }
            }
            return loops;
        }

        /// <summary>
        /// 剖切线穿过平面区域 reg 的各段，每段按 bot、top（平面点 -> 标高）生成一个剖面闭合环
        /// </summary>
        static void SectionLoops(List<List<DbLine>> loops, DbLine line, DbPt ptPut, DbRegion reg, Func<DbPt, double> bot, Func<DbPt, double> top)
        {
            // The line's own ends are included so runs inside the region are clipped at the cut
            // line's extent.
            List<double> dists = new List<double> { 0, line.GetLong() };
            foreach (DbLoop loop in reg.Loops)
            {
                foreach (DbLine edge in loop.Lines)
                {
                    DbPt pt1 = null, pt2 = null;
                    if (edge.ifArc)
                    {
                        // An arc edge can cross the cut line twice, a straight edge once.
                        GMath.LineSegmentArcCross(line, edge, out pt1, out pt2);
                    }
                    else
                    {
                        pt1 = GMath.LiSegmentCross(line, edge);
                    }
                    if (pt1 != null) dists.Add(GMath.Distance(line.ptSt, pt1));
                    if (pt2 != null) dists.Add(GMath.Distance(line.ptSt, pt2));
                }
            }
            dists.Sort();
            double d0 = -1, d1 = -1;
            for (int i = 0; i < dists.Count; i++)
            {
                bool last = i + 1 == dists.Count;
                // Crossings closer than 0.5 are treated as one, so tangent or duplicate hits do
                // not create slivers.
                if (!last && dists[i + 1] - dists[i] < 0.5) continue;
                // An interval counts as inside when its midpoint lies in the region; consecutive
                // inside intervals extend the same run. For example, a cut 1000 long crossing the
                // region at 200 and 600 gives the sorted list 0, 200, 600, 1000. That yields one
                // loop from ptPut.X+200 to ptPut.X+600.
                if (!last && GMath.IfPtInRegion(GMath.GetPtOnLine(line, true, (dists[i] + dists[i + 1]) / 2), reg))
                {
                    if (d0 < 0) d0 = dists[i];
                    d1 = dists[i + 1];
                }
                else if (d0 >= 0)
                {
                    // A run is closed either by the first outside interval after it or by the last
                    // distance.
                    DbPt ptA = GMath.GetPtOnLine(line, true, d0);
                    DbPt ptB = GMath.GetPtOnLine(line, true, d1);
                    // Corners are bottom-start, bottom-end, top-end, top-start, and elevations are
                    // evaluated at the real plan points so sloped members give slanted edges.
                    loops.Add(LinesPoly(new List<DbPt>
                    {
                        new DbPt(ptPut.X + d0, ptPut.Y + bot(ptA)),
                        new DbPt(ptPut.X + d1, ptPut.Y + bot(ptB)),
                        new DbPt(ptPut.X + d1, ptPut.Y + top(ptB)),
                        new DbPt(ptPut.X + d0, ptPut.Y + top(ptA))
                    }, 9));
                    // Resetting d0 lets a later inside interval start a new loop.
                    d0 = -1;
                }
            }
        }

        /// <summary>
        /// 按点在轴线上的投影位置，在轴线两端的值之间线性插值
        /// </summary>
        static double AxisLerp(DbLine axis, DbPt pt, int valSt, int valEnd)
        {
            // Equal end values return at once, so no projection is computed.
            if (valSt == valEnd) return valSt;
            double dX = axis.ptEnd.X - axis.ptSt.X, dY = axis.ptEnd.Y - axis.ptSt.Y;
            // u is the projection parameter onto the straight chord from ptSt to ptEnd, also for
            // arc axes.
            double u = ((pt.X - axis.ptSt.X) * dX + (pt.Y - axis.ptSt.Y) * dY) / (dX * dX + dY * dY);
            // u is clamped to [0,1]. With the axis from X 0 to 1000, values 0 and 100, and a point
            // at X 250, the result is 25; a point past the end gives 100.
            return valSt + (valEnd - valSt) * Math.Max(0, Math.Min(1, u));
        }
    }
}
