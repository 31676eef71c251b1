/*
 * Holds model-editing helpers. A view scale maps to a text-scale index, and a beam axis is rebuilt
 * after a grip stretch. Beam and wall ends are trimmed against columns and walls. Both EleLineCut
 * overloads test whether the axis end lies inside the cutter and then move the matching end of the
 * two side lines in place through SetLineEnd. The wall overload chooses the wall face with
 * IfCurveCross and finds the new end with CurveCrossNear. It changes a side only when that
 * shortens it.
 */
using System.Collections.Generic;
using GuiDB;
using CyvaZa;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 视图比例 -> 文字比例序号0..7（1:10,25,50,100,125,150,200,250），TextScale的逆
        /// </summary>
        public static int GetViewScaleIndex(ViewScaleType viewScale)
        {
            switch (viewScale)
            {
                case ViewScaleType.Scale10: return 0;
                case ViewScaleType.Scale25: return 1;
                case ViewScaleType.Scale50: return 2;
                case ViewScaleType.Scale125: return 4;
                case ViewScaleType.Scale150: return 5;
                case ViewScaleType.Scale200: return 6;
                case ViewScaleType.Scale250: return 7;
                // Scale100 and any scale not listed map to index 3.
                default: return 3;
            }
        }

        /// <summary>
        /// 拉伸移动后梁的轴线：只移动选中的夹点(Status==1)
        /// </summary>
        public static DbLine GetBeamAxisLine(GuiBeam beam, double X, double Y)
        {
            // Only grips with Status 1 move by (X, Y); the others stay.
            DbPt pSt = beam.ConPts[0].Status == 1 ? beam.ConPts[0].Move(X, Y) : beam.ConPts[0];
            DbPt pEnd = beam.ConPts[1].Status == 1 ? beam.ConPts[1].Move(X, Y) : beam.ConPts[1];
            if (!beam.ifArc)
            {
                return new DbLine(pSt, pEnd, 9);
            }
            // For an arc beam the third grip is the arc's mid point, moved under the same rule.
            DbPt pMid = beam.ConPts[2].Status == 1 ? beam.ConPts[2].Move(X, Y) : beam.ConPts[2];
            return new DbLine(pSt, pEnd, pMid, 9);
        }

        /// <summary>
        /// 柱剪切梁、墙的端部：轴线端点(atStart为起点，否则为终点)在柱轮廓内时，
        /// 两条边线的该端剪到柱轮廓上（离另一端最近的交点），返回true；端点不在柱内返回false，不改线
        /// </summary>
        public static bool EleLineCut(GuiColumn column, DbLine axis, DbLine side0, DbLine side1, bool atStart)
        {
            DbPt end = atStart ? axis.ptSt : axis.ptEnd;
            // A circular column is tested against its first circle's radius; a polygon column
            // needs at least three outline points.
            bool inside = column.ColType.IfCircle()
                ? column.Circles.Count > 0 && GMath.Distance(end, column.Circles[0].CPt) < column.Circles[0].Dia / 2
                : column.ColumnOutPts.Count > 2 && GMath.IfPtInPolygon(end, column.ColumnOutPts);
            if (!inside) return false;
            foreach (DbLine side in new[] { side0, side1 })
            {
                // The crossing with the column is sought relative to the side's opposite end.
                DbPt pt = GMath.GetNearCroPt(column, side, atStart ? side.ptEnd : side.ptSt);
                // A side with no crossing keeps its end, yet the method still reports true because
                // the axis end was inside.
                if (pt != null) SetLineEnd(side, atStart, pt);
            }
            return true;
        }

        /// <summary>
        /// 墙剪切梁、墙的端部：轴线端点落在某墙体内（到墙轴线的垂足在轴线上且距离不大于墙厚一半）时，
        /// 两条边线的该端剪到该墙近侧的墙线（被本构件轴线穿过的一侧；只剪短，已被柱剪得更短的不延长），返回true。
        /// isBeam为false（墙剪墙）时只处理丁字相交：垂足离该墙两端都要大于本构件的半宽，端对端的相接由调用方处理
        /// </summary>
        public static bool EleLineCut(List<GuiWall> walls, DbLine axis, DbLine side0, DbLine side1, bool atStart, bool isBeam)
        {
            DbPt end = atStart ? axis.ptSt : axis.ptEnd;
            // half is half the distance between the two side ends at this end, i.e. the member's
            // half width there.
            double half = GMath.Distance(atStart ? side0.ptSt : side0.ptEnd, atStart ? side1.ptSt : side1.ptEnd) / 2;
            foreach (GuiWall wall in walls)
            {
                DbLine wAxis = wall.axisLine;
                DbPt foot = wAxis.ifArc ? GMath.ArcFootPt(wAxis, end) : GMath.FootPt(wAxis, end);
                // The end counts as inside a wall when its foot on the wall axis is within half
                // the wall thickness; for a straight axis the foot must also lie on the segment.
                if (foot == null || GMath.Distance(foot, end) > wall.WallType.B / 2.0) continue;
                if (!wAxis.ifArc && !GMath.IfOn(wAxis, foot, 0.01)) continue;
                // For wall-to-wall joins, a foot within the half width of either wall end is
                // skipped, leaving only tee joints.
                if (!isBeam && (GMath.Distance(foot, wAxis.ptSt) <= half || GMath.Distance(foot, wAxis.ptEnd) <= half)) continue;

                // The face crossed by this member's axis is taken; if the axis crosses neither
                // face, wallLines[1] is used.
                DbLine face = IfCurveCross(axis, wall.wallLines[0]) ? wall.wallLines[0] : wall.wallLines[1];
                foreach (DbLine side in new[] { side0, side1 })
                {
                    DbPt pt = CurveCrossNear(side, face, atStart ? side.ptSt : side.ptEnd);
                    DbPt far = atStart ? side.ptEnd : side.ptSt;   //已被柱剪短的边线不再延长到墙面
                    // The new point is kept only if it is no farther from the far end than the
                    // current end (0.01 tolerance), so a side already shortened by a column is
                    // never lengthened.
                    if (pt != null && GMath.Distance(far, pt) <= GMath.Distance(far, atStart ? side.ptSt : side.ptEnd) + 0.01) SetLineEnd(side, atStart, pt);
                }
                // Only the first matching wall in the list is used.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 改线的一端，弧线重算弧参数，直线重算中点
        /// </summary>
        static void SetLineEnd(DbLine line, bool atStart, DbPt pt)
        {
            if (atStart) line.ptSt = pt;
            else line.ptEnd = pt;
            // The mid point is refreshed so later arc or midpoint use stays consistent with the
            // moved end.
            if (line.ifArc) line.ReCalArc();
            else line.ptMid = new DbPt((line.ptSt.X + line.ptEnd.X) / 2, (line.ptSt.Y + line.ptEnd.Y) / 2);
        }

        /// <summary>
        /// 两条线段/弧段是否相交
        /// </summary>
        static bool IfCurveCross(DbLine a, DbLine b)
        {
            // Segment and arc tests are bounded, unlike CurveCrossNear below.
            if (!a.ifArc && !b.ifArc) return GMath.LiSegmentCross(a, b, 0.01) != null;
            if (!a.ifArc) return GMath.LineSegmentArcCross(a, b) != null;
            if (!b.ifArc) return GMath.LineSegmentArcCross(b, a) != null;
            GMath.ArcCross(a, b, out DbPt p1, out DbPt p2);
            return p1 != null || p2 != null;
        }

        /// <summary>
        /// 两线所在直线/圆的交点中离pt最近的一个，没有交点返回null
        /// </summary>
        static DbPt CurveCrossNear(DbLine a, DbLine b, DbPt pt)
        {
            DbPt p1 = null, p2 = null;
            // Full lines and circles are intersected, so a side can be extended or shortened to
            // reach the face.
            if (!a.ifArc && !b.ifArc) p1 = GMath.LineCrossPt(a, b);
            else if (!a.ifArc) GMath.LiCircleCross(a, GMath.GetArcCircle(b), out p1, out p2);
            else if (!b.ifArc) GMath.LiCircleCross(b, GMath.GetArcCircle(a), out p1, out p2);
            else GMath.CircleCross(GMath.GetArcCircle(a), GMath.GetArcCircle(b), out p1, out p2);
            // With one crossing that one is returned; with two, the one nearer pt, ties going to
            // p1.
            if (p1 == null) return p2;
            if (p2 == null) return p1;
            return GMath.Distance(p1, pt) <= GMath.Distance(p2, pt) ? p1 : p2;
        }
    }
}
