/*
 * Generates hatch geometry clipped to a polygon. GetPIndex picks a pen's scale slot by line
 * length. GetHatchLines lays parallel lines at spacing gap*sc, each long enough to cross a circle
 * around the polygon's bounding box, and clips each with LineInPolygon. GetHatchShaps scales a
 * motif by sc/100, tiles it over every cell whose copy can reach the polygon's bounding box, and
 * clips each segment with LineSegmentInPolygonNew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
using CyvaZa;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 按线长取线型的比例序号，即 GPens[penIndex] 中的第几支画笔：短线用 0，长线用虚线段更长的 1（每种线型至少 2 支，见 GuiLineStyle）
        /// </summary>
        public static int GetPIndex(double length)
        {
            // Lengths below 2000 use slot 0; 2000 and longer use slot 1.
            return length < 2000 ? 0 : 1;
        }

        /// <summary>
        /// 填充线：平行于 dir、间距 gap*sc 的一组直线，裁剪到多边形 pts 内；dir 的起点按 sc/100 缩放后为基点
        /// </summary>
        public static List<DbLine> GetHatchLines(DbLine dir, List<DbPt> pts, double gap, double sc)
        {
            List<DbLine> lines = new List<DbLine>();
            double k = sc / 100, d = gap * sc;
            double len = GMath.Distance(dir.ptSt, dir.ptEnd);
            double ux = (dir.ptEnd.X - dir.ptSt.X) / len, uy = (dir.ptEnd.Y - dir.ptSt.Y) / len;
            // (nx, ny) is the unit normal, the direction in which successive hatch lines step.
            double nx = -uy, ny = ux;
            // The hatch phase is anchored at dir's start scaled by sc/100, so different polygons
            // with the same dir share one line grid.
            double bx = dir.ptSt.X * k, by = dir.ptSt.Y * k;
            double x0 = pts.Min(p => p.X), x1 = pts.Max(p => p.X), y0 = pts.Min(p => p.Y), y1 = pts.Max(p => p.Y);
            // The circle about the box centre with half the diagonal plus 1 covers the whole
            // polygon.
            double cx = (x0 + x1) / 2, cy = (y0 + y1) / 2, r = Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) / 2 + 1;
            double dc = (cx - bx) * nx + (cy - by) * ny;
            // dc is the centre's signed distance from the base line along the normal, and m covers
            // every line within r of it. With d = 100, dc = 250 and r = 120, m runs 1 to 4, i.e.
            // offsets 100 to 400.
            for (int m = (int)Math.Floor((dc - r) / d); m <= (int)Math.Ceiling((dc + r) / d); m++)
            {
                double qx = bx + m * d * nx, qy = by + m * d * ny;
                // t projects the centre onto hatch line m, so the segment of length 2r is centred
                // where that line passes the polygon.
                double t = (cx - qx) * ux + (cy - qy) * uy;
                DbLine line = new DbLine(new DbPt(qx + (t - r) * ux, qy + (t - r) * uy), new DbPt(qx + (t + r) * ux, qy + (t + r) * uy), dir.penIndex);
                lines.AddRange(GMath.LineInPolygon(line, pts));
            }
            return lines;
        }

        /// <summary>
        /// 图案填充：图案 motif 按 sc/100 缩放，以 rx*sc、ry*sc 为周期平铺，裁剪到多边形 pts 内
        /// </summary>
        public static List<DbLine> GetHatchShaps(List<DbLine> motif, List<DbPt> pts, double rx, double ry, double sc)
        {
            List<DbLine> lines = new List<DbLine>();
            // The motif is scaled by sc/100, but the tiling periods use the full sc factor.
            double k = sc / 100, px = rx * sc, py = ry * sc;
            double x0 = pts.Min(p => p.X), x1 = pts.Max(p => p.X), y0 = pts.Min(p => p.Y), y1 = pts.Max(p => p.Y);
            double mx0 = motif.Min(l => Math.Min(l.ptSt.X, l.ptEnd.X)) * k, mx1 = motif.Max(l => Math.Max(l.ptSt.X, l.ptEnd.X)) * k;
            double my0 = motif.Min(l => Math.Min(l.ptSt.Y, l.ptEnd.Y)) * k, my1 = motif.Max(l => Math.Max(l.ptSt.Y, l.ptEnd.Y)) * k;
            // Tile indices span every cell whose scaled motif extent can overlap the polygon box.
            // With the box at 0..1000, motif 0..50 and period 300, i runs from -1 to 4.
            for (int i = (int)Math.Floor((x0 - mx1) / px); i <= (int)Math.Ceiling((x1 - mx0) / px); i++)
            {
                for (int j = (int)Math.Floor((y0 - my1) / py); j <= (int)Math.Ceiling((y1 - my0) / py); j++)
                {
                    foreach (DbLine l in motif)
                    {
                        DbPt p1 = new DbPt(l.ptSt.X * k + i * px, l.ptSt.Y * k + j * py);
                        DbPt p2 = new DbPt(l.ptEnd.X * k + i * px, l.ptEnd.Y * k + j * py);
                        // Segments whose own box misses the polygon box are skipped before the
                        // costlier clip.
                        if (Math.Max(p1.X, p2.X) < x0 || Math.Min(p1.X, p2.X) > x1 || Math.Max(p1.Y, p2.Y) < y0 || Math.Min(p1.Y, p2.Y) > y1) continue;
                        lines.AddRange(GMath.LineSegmentInPolygonNew(new DbLine(p1, p2, l.penIndex), pts));
                    }
                }
            }
            return lines;
        }
    }
}
