/*
 * Builds outline regions for foundation pits, base plates and the area around base plates, and
 * cuts beam lines against floor detail regions. The pit and plate methods scan the active 2D view
 * for non-deleted base plates whose area crosses the element. The highest bottom elevation among
 * them (Level * 1000 minus Thickness) is the depth that a sloped side is projected to, moved
 * sideways by (depth difference) * tan(90 - SlopeAng). When no such plate exists, they fall back
 * to a flat outline. CutBeamWithDetail uses GetBeamRegion and GetDetailLinesAndLevels to split a
 * beam's lines into kept and hidden sets, then rewrites beam.Lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
using CyvaZa;
using EBCore;

namespace SyteNix
{
    public static partial class GFunc
    {

        #region  承台轮廓
        /// <summary>
        /// 绘制桩基承台线
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="bPit"></param>
        /// <param name="regs"></param>
        public static void GetBasePitLines(EBDB EbDb, GuiBasePit bPit, out List<DbRegion> regs)
        {
            // Only non-deleted elements whose area crosses the pit's area are considered, and of
            // those only base plates are kept; they decide how deep the sloped pit sides reach.
            List<GuiBasePlate> gBaseP = new List<GuiBasePlate>();
            foreach (var item in EbDb.ActivView2D.GView.GElements)
            {
                if (item.ifBeDel)
                {
                    continue;
                }
                if (item.EleArea.IfCross(bPit.EleArea))
                {
                    if (item is GuiBasePlate)
                    {
                        gBaseP.Add(item as GuiBasePlate);
                    }
                }
            }
            // With no crossing plate, only the flat rectangle at the pit's top level is produced,
            // so regs holds one region instead of five.
            if (gBaseP.Count == 0)
            {
                GetBasePitTopLines(EbDb, bPit, out regs);
                return;
            }
            List<DbLine> lines1 = new List<DbLine>();
            List<DbPt> ptsUnCut = new List<DbPt>();
            // Pit bottom elevation: level scaled by 1000 minus depth H1, e.g. Level -1.2 and H1
            // 800 gives -2000.
            double z1 = bPit.Level * 1000 - bPit.H1;
            // Corners relative to ConPts[0] in the order lower-left, upper-left, upper-right,
            // lower-right. S1 spans X and B1 spans Y, and each side is pushed out by its own
            // offset; e.g. S1 2000 with DisOffsetL 300 puts the left edge at -1300.
            ptsUnCut.Add(bPit.ConPts[0].Move(-bPit.S1 / 2 - bPit.DisOffsetL, -bPit.B1 / 2 - bPit.DisOffsetD));
            ptsUnCut.Add(bPit.ConPts[0].Move(-bPit.S1 / 2 - bPit.DisOffsetL, bPit.B1 / 2 + bPit.DisOffsetU));
            ptsUnCut.Add(bPit.ConPts[0].Move(bPit.S1 / 2 + bPit.DisOffsetR, bPit.B1 / 2 + bPit.DisOffsetU));
            ptsUnCut.Add(bPit.ConPts[0].Move(bPit.S1 / 2 + bPit.DisOffsetR, -bPit.B1 / 2 - bPit.DisOffsetD));
            foreach (var item in ptsUnCut)
            {
                // Ang is in degrees and is converted to radians for a rotation about ConPts[0];
                // every corner is then dropped to the bottom elevation.
                if (bPit.Ang != 0) item.RotateSelf(bPit.ConPts[0], bPit.Ang / 180 * Math.PI);
                item.Z = z1;
            }
            // Consecutive corners form three edges; the edge after the loop closes the rectangle
            // from the last corner back to the first.
            for (int i = 0; i < ptsUnCut.Count - 1; i++)
            {
                lines1.Add(new DbLine(ptsUnCut[i].EleCopy(), ptsUnCut[i + 1].EleCopy(), 9));
            }
            lines1.Add(new DbLine(ptsUnCut[ptsUnCut.Count - 1].EleCopy(), ptsUnCut[0].EleCopy(), 9));

            // gBaseP is non-empty here because of the early return, so seeding z2 from the first
            // plate is valid; the loop keeps the highest plate bottom.
            double z2 = gBaseP[0].Level * 1000 - gBaseP[0].Thickness;
            foreach (var item in gBaseP)
            {
                z2 = Math.Max(z2, item.Level * 1000 - item.Thickness);
            }
            // Horizontal run of the slope over the height z2 - z1. For example, z1 -2000, z2 -1000
            // and SlopeAng 60 give 1000 * tan(30°) ≈ 577; SlopeAng 90 gives zero run.
            var ptsCut = GMath.GetOffsetPts(ptsUnCut, (z2 - z1) * Math.Tan((90 - bPit.SlopeAng) * Math.PI / 180), true);
            for (int i = 0; i < ptsCut.Count; i++)
            {
                ptsCut[i].Z = z2;
            }

            // lines2 to lines5 are the four side faces. Each is a quad from cut corner i to i+1 at
            // z2, back down to uncut corner i+1 and then i at z1. The fixed indexes assume ptsCut
            // keeps four corners in the same order as ptsUnCut.
            List<DbLine> lines2 = new List<DbLine>();
            List<DbPt> pts2 = new List<DbPt>();
            pts2.Add(ptsCut[0].EleCopy());
            pts2.Add(ptsCut[1].EleCopy());
            pts2.Add(ptsUnCut[1].EleCopy());
            pts2.Add(ptsUnCut[0].EleCopy());
            for (int i = 0; i < pts2.Count - 1; i++)
            {
                lines2.Add(new DbLine(pts2[i].EleCopy(), pts2[i + 1].EleCopy(), 9));
            }
            lines2.Add(new DbLine(pts2[pts2.Count - 1].EleCopy(), pts2[0].EleCopy(), 9));

            // Second side face, between corners 1 and 2.
            List<DbLine> lines3 = new List<DbLine>();
            List<DbPt> pts3 = new List<DbPt>();
            pts3.Add(ptsCut[1].EleCopy());
            pts3.Add(ptsCut[2].EleCopy());
            pts3.Add(ptsUnCut[2].EleCopy());
            pts3.Add(ptsUnCut[1].EleCopy());
            for (int i = 0; i < pts3.Count - 1; i++)
            {
                lines3.Add(new DbLine(pts3[i].EleCopy(), pts3[i + 1].EleCopy(), 9));
            }
            lines3.Add(new DbLine(pts3[pts3.Count - 1].EleCopy(), pts3[0].EleCopy(), 9));

            // Third side face, between corners 2 and 3.
            List<DbLine> lines4 = new List<DbLine>();
            List<DbPt> pts4 = new List<DbPt>();
            pts4.Add(ptsCut[2].EleCopy());
            pts4.Add(ptsCut[3].EleCopy());
            pts4.Add(ptsUnCut[3].EleCopy());
            pts4.Add(ptsUnCut[2].EleCopy());
            for (int i = 0; i < pts4.Count - 1; i++)
            {
                lines4.Add(new DbLine(pts4[i].EleCopy(), pts4[i + 1].EleCopy(), 9));
            }
            lines4.Add(new DbLine(pts4[pts4.Count - 1].EleCopy(), pts4[0].EleCopy(), 9));

            // Fourth side face, wrapping from corner 3 back to corner 0 to close the ring of
            // sides.
            List<DbLine> lines5 = new List<DbLine>();
            List<DbPt> pts5 = new List<DbPt>();
            pts5.Add(ptsCut[3].EleCopy());
            pts5.Add(ptsCut[0].EleCopy());
            pts5.Add(ptsUnCut[0].EleCopy());
            pts5.Add(ptsUnCut[3].EleCopy());
            for (int i = 0; i < pts5.Count - 1; i++)
            {
                lines5.Add(new DbLine(pts5[i].EleCopy(), pts5[i + 1].EleCopy(), 9));
            }
            lines5.Add(new DbLine(pts5[pts5.Count - 1].EleCopy(), pts5[0].EleCopy(), 9));
            // Bottom rectangle first, then the four sides in corner order; callers indexing regs
            // depend on this order.
            regs = new List<DbRegion>()
            {
                new DbRegion(new DbLoop(lines1)),
                new DbRegion(new DbLoop(lines2)),
                new DbRegion(new DbLoop(lines3)),
                new DbRegion(new DbLoop(lines4)),
                new DbRegion(new DbLoop(lines5)),
            };
        }
        /// <summary>
        /// Returns a single plan outline of the pit: the offset rectangle when no plate crosses it,
        /// otherwise that rectangle pushed out by the slope run reaching the highest crossing plate
        /// bottom.
        /// </summary>
        public static DbRegion GetBasePitOutRegion(EBDB EbDb, GuiBasePit bPit)
        {
            // Same plate search as GetBasePitLines: non-deleted base plates whose area crosses the
            // pit.
            List<GuiBasePlate> gBaseP = new List<GuiBasePlate>();
            foreach (var item in EbDb.ActivView2D.GView.GElements)
            {
                if (item.ifBeDel)
                {
                    continue;
                }
                if (item.EleArea.IfCross(bPit.EleArea))
                {
                    if (item is GuiBasePlate)
                    {
                        gBaseP.Add(item as GuiBasePlate);
                    }
                }
            }
            List<DbLine> lines1 = new List<DbLine>();
            List<DbPt> ptsOut = new List<DbPt>();
            //下边界点
            ptsOut.Add(bPit.ConPts[0].Move(-bPit.S1 / 2 - bPit.DisOffsetL, -bPit.B1 / 2 - bPit.DisOffsetD));
            // Remaining corners follow the same lower-left, upper-left, upper-right, lower-right
            // order as in GetBasePitLines.
            ptsOut.Add(bPit.ConPts[0].Move(-bPit.S1 / 2 - bPit.DisOffsetL, bPit.B1 / 2 + bPit.DisOffsetU));
            ptsOut.Add(bPit.ConPts[0].Move(bPit.S1 / 2 + bPit.DisOffsetR, bPit.B1 / 2 + bPit.DisOffsetU));
            ptsOut.Add(bPit.ConPts[0].Move(bPit.S1 / 2 + bPit.DisOffsetR, -bPit.B1 / 2 - bPit.DisOffsetD));
            // Rotation is skipped when Ang is zero; otherwise it uses ConPts[0] as pivot, with
            // degrees converted to radians.
            if (bPit.Ang != 0)
            {
                for (int i = 0; i < ptsOut.Count; i++)
                {
                    ptsOut[i].RotateSelf(bPit.ConPts[0], bPit.Ang / 180 * Math.PI);
                }
            }
            //下边界线
            if (gBaseP.Count == 0)
            {
                //如果没有筏板，则以参数为外轮廓
                for (int i = 0; i < ptsOut.Count - 1; i++)
                {
                    // Fallback outline: the rotated rectangle including the DisOffset margins,
                    // without any slope growth.
                    lines1.Add(new DbLine(ptsOut[i].EleCopy(), ptsOut[i + 1].EleCopy(), 9));
                }
                lines1.Add(new DbLine(ptsOut[ptsOut.Count - 1].EleCopy(), ptsOut[0].EleCopy(), 9));
                return new DbRegion(new DbLoop(lines1));
            }
            // z1 is the pit bottom and z2 the highest bottom of the crossing plates, computed as
            // in GetBasePitLines.
            double z1 = bPit.Level * 1000 - bPit.H1;
            double z2 = gBaseP[0].Level * 1000 - gBaseP[0].Thickness;
            foreach (var Item in gBaseP)
            {
                z2 = Math.Max(z2, Item.Level * 1000 - Item.Thickness);
            }

            // ptsOut is replaced by the offset points. Unlike GetBasePitLines, no Z value is
            // assigned to them here.
            ptsOut = GMath.GetOffsetPts(ptsOut, (z2 - z1) * Math.Tan((90 - bPit.SlopeAng) * Math.PI / 180), true);
            for (int i = 0; i < ptsOut.Count - 1; i++)
            {
                lines1.Add(new DbLine(ptsOut[i].EleCopy(), ptsOut[i + 1].EleCopy(), 9));
            }
            // Closing edge from the last offset point back to the first.
            lines1.Add(new DbLine(ptsOut[ptsOut.Count - 1].EleCopy(), ptsOut[0].EleCopy(), 9));
            return new DbRegion(new DbLoop(lines1));
        }
        /// <summary>
        /// Flat rectangle of size S1 by B1 at Level * 1000, centred on ConPts[0] and rotated by
        /// Ang. The DisOffset margins are not applied here.
        /// </summary>
        public static void GetBasePitTopLines(EBDB EbDb, GuiBasePit bPit, out List<DbRegion> regs)
        {
            // Every corner gets this elevation after rotation.
            double z = bPit.Level * 1000;
            List<DbLine> lines1 = new List<DbLine>();
            List<DbPt> pts1 = new List<DbPt>();
            pts1.Add(bPit.ConPts[0].Move(-bPit.S1 / 2, -bPit.B1 / 2));
            pts1.Add(bPit.ConPts[0].Move(-bPit.S1 / 2, bPit.B1 / 2));
            pts1.Add(bPit.ConPts[0].Move(bPit.S1 / 2, bPit.B1 / 2));
            pts1.Add(bPit.ConPts[0].Move(bPit.S1 / 2, -bPit.B1 / 2));
            if (bPit.Ang != 0)
            {
                for (int i = 0; i < pts1.Count; i++)
                {
                    pts1[i].RotateSelf(bPit.ConPts[0], bPit.Ang / 180 * Math.PI);
                }
            }
            for (int i = 0; i < pts1.Count; i++)
            {
                pts1[i].Z = z;
            }
            for (int i = 0; i < pts1.Count - 1; i++)
            {
                lines1.Add(new DbLine(pts1[i].EleCopy(), pts1[i + 1].EleCopy(), 9));
            }
            // The closing edge completes the four-sided loop returned as the single region.
            lines1.Add(new DbLine(pts1[pts1.Count - 1].EleCopy(), pts1[0].EleCopy(), 9));
            regs = new List<DbRegion>()
            {
                new DbRegion(new DbLoop(lines1)),
            };
        }
        #endregion
        #region  筏板轮廓
        /// <summary>
        /// 获取筏板轮廓线
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="baseP"></param>
        /// <param name="regs"></param>
        public static void GetBasePlateLines(EBDB EbDb, GuiBasePlate baseP, out List<DbRegion> regs)
        {
            // Collects other plates crossing this one, excluding itself by UniqueId. Only plates
            // whose bottom is strictly higher are kept. Example: this plate Level -1.5, Thickness
            // 500 gives -2000; a neighbour Level -1.0, Thickness 400 gives -1400, which is higher,
            // so it is kept.
            List<GuiBasePlate> gPlates = new List<GuiBasePlate>();
            foreach (var item in EbDb.ActivView2D.GView.GElements)
            {
                if (item.ifBeDel)
                {
                    continue;
                }
                if (item.EleArea.IfCross(baseP.EleArea))
                {
                    if (item is GuiBasePlate && baseP.UniqueId != item.UniqueId)
                    {
                        var temp = item as GuiBasePlate;
                        if ((baseP.Level * 1000 - baseP.Thickness) < (temp.Level * 1000 - temp.Thickness))
                        {
                            gPlates.Add(temp);
                        }
                    }
                }
            }
            // Without a higher neighbour, the plate's own points dropped to its bottom elevation
            // form the only region; DisOffset is not applied in this case.
            if (gPlates.Count == 0)
            {
                List<DbLine> lines1 = new List<DbLine>();
                List<DbPt> ptsUnCut = new List<DbPt>();
                foreach (var item in baseP.ConPts)
                {
                    ptsUnCut.Add(new DbPt(item.X, item.Y, baseP.Level * 1000 - baseP.Thickness));
                }
                for (int i = 0; i < ptsUnCut.Count - 1; i++)
                {
                    lines1.Add(new DbLine(ptsUnCut[i].EleCopy(), ptsUnCut[i + 1].EleCopy(), 9));
                }
                lines1.Add(new DbLine(ptsUnCut[ptsUnCut.Count - 1].EleCopy(), ptsUnCut[0].EleCopy(), 9));
                regs = new List<DbRegion>()
                {
                    new DbRegion(new DbLoop(lines1)),
                };
                return;
            }
            // z1 is this plate's bottom and z2 the highest bottom among the kept neighbours;
            // gPlates is non-empty here.
            double z1 = baseP.Level * 1000 - baseP.Thickness;
            double z2 = gPlates[0].Level * 1000 - gPlates[0].Thickness;
            foreach (var item in gPlates)
            {
                z2 = Math.Max(z2, item.Level * 1000 - item.Thickness);
            }
            List<DbLine> lines2 = new List<DbLine>();
            // Bottom outline: ConPts offset by DisOffset and set to the plate's bottom elevation.
            var ptsUnCut2 = GMath.GetOffsetPts(baseP.ConPts, baseP.DisOffset, true);
            foreach (var item in ptsUnCut2)
            {
                item.Z = z1;
            }
            for (int i = 0; i < ptsUnCut2.Count - 1; i++)
            {
                lines2.Add(new DbLine(ptsUnCut2[i].EleCopy(), ptsUnCut2[i + 1].EleCopy(), 9));
            }
            lines2.Add(new DbLine(ptsUnCut2[ptsUnCut2.Count - 1].EleCopy(), ptsUnCut2[0].EleCopy(), 9));
            // regs starts with the bottom outline; a side face is appended after it for each
            // outline edge.
            regs = new List<DbRegion>()
            {
                new DbRegion(new DbLoop(lines2)),
            };
            // The cut outline is offset from the already offset bottom outline by the slope run,
            // so its total distance from ConPts is DisOffset plus the run. It sits at the
            // neighbours' bottom elevation z2.
            var ptsCut = GMath.GetOffsetPts(ptsUnCut2, (z2 - z1) * Math.Tan((90 - baseP.SlopeAng) * Math.PI / 180), true);
            for (int i = 0; i < ptsCut.Count; i++)
            {
                ptsCut[i].Z = z2;
            }
            // One quad face per edge i to i+1, from the cut outline at z2 down to the bottom
            // outline at z1; the last edge is handled after the loop.
            for (int i = 0; i < ptsCut.Count - 1; i++)
            {
                List<DbLine> lines3 = new List<DbLine>();
                List<DbPt> pts3 = new List<DbPt>();
                pts3.Add(ptsCut[i].EleCopy());
                pts3.Add(ptsCut[i + 1].EleCopy());
                pts3.Add(ptsUnCut2[i + 1].EleCopy());
                pts3.Add(ptsUnCut2[i].EleCopy());
                for (int j = 0; j < pts3.Count - 1; j++)
                {
                    lines3.Add(new DbLine(pts3[j].EleCopy(), pts3[j + 1].EleCopy(), 9));
                }
                lines3.Add(new DbLine(pts3[pts3.Count - 1].EleCopy(), pts3[0].EleCopy(), 9));
                regs.Add(new DbRegion(new DbLoop(lines3)));
            }

            // Closing face between the last point and point 0. It indexes ptsUnCut2 with
            // ptsCut.Count - 1, so both offset lists must have the same point count.
            List<DbLine> lines4 = new List<DbLine>();
            List<DbPt> pts4 = new List<DbPt>();
            pts4.Add(ptsCut[ptsCut.Count - 1].EleCopy());
            pts4.Add(ptsCut[0].EleCopy());
            pts4.Add(ptsUnCut2[0].EleCopy());
            pts4.Add(ptsUnCut2[ptsCut.Count - 1].EleCopy());
            for (int i = 0; i < pts4.Count - 1; i++)
            {
                lines4.Add(new DbLine(pts4[i].EleCopy(), pts4[i + 1].EleCopy(), 9));
            }
            lines4.Add(new DbLine(pts4[pts4.Count - 1].EleCopy(), pts4[0].EleCopy(), 9));
            regs.Add(new DbRegion(new DbLoop(lines4)));

        }
        /// <summary>
        /// 获取筏板的外沿轮廓
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="baseP"></param>
        /// <returns></returns>
        public static DbRegion GetBasePlateOutRegion(EBDB EbDb, GuiBasePlate baseP)
        {
            // Same neighbour filter as GetBasePlateLines: other non-deleted plates crossing this
            // one whose bottom is higher than this plate's bottom.
            List<GuiBasePlate> gPlates = new List<GuiBasePlate>();
            foreach (var item in EbDb.ActivView2D.GView.GElements)
            {
                if (item.ifBeDel)
                {
                    continue;
                }
                if (item.EleArea.IfCross(baseP.EleArea))
                {
                    //边界筏板
                    if (item is GuiBasePlate && baseP.UniqueId != item.UniqueId)
                    {
                        var temp = item as GuiBasePlate;
                        //只有边界筏板的底面高于当前筏板的底面才纳入考虑的计算
                        if ((baseP.Level * 1000 - baseP.Thickness) < (temp.Level * 1000 - temp.Thickness))
                        {
                            gPlates.Add(temp);
                        }
                    }
                }
            }
            List<DbLine> lines1 = new List<DbLine>();
            // With no higher neighbour, the outline is ConPts unchanged, with no DisOffset.
            if (gPlates.Count == 0)
            {
                for (int i = 0; i < baseP.ConPts.Count - 1; i++)
                {
                    lines1.Add(new DbLine(baseP.ConPts[i].EleCopy(), baseP.ConPts[i + 1].EleCopy(), 9));
                }
                lines1.Add(new DbLine(baseP.ConPts[baseP.ConPts.Count - 1].EleCopy(), baseP.ConPts[0].EleCopy(), 9));
                return new DbRegion(new DbLoop(lines1));
            }
            // z2 ends as the highest neighbour bottom, which sets how far the slope reaches.
            double z1 = baseP.Level * 1000 - baseP.Thickness;
            double z2 = gPlates[0].Level * 1000 - gPlates[0].Thickness;
            foreach (var item in gPlates)
            {
                z2 = Math.Max(z2, item.Level * 1000 - item.Thickness);
            }
            // A single offset combining DisOffset and the slope run; e.g. DisOffset 100, z2 - z1 =
            // 1000 and SlopeAng 45 give 1100. The points keep whatever Z the offset produces.
            var ptsCut = GMath.GetOffsetPts(baseP.ConPts, baseP.DisOffset + (z2 - z1) * Math.Tan((90 - baseP.SlopeAng) * Math.PI / 180), true);
            for (int i = 0; i < ptsCut.Count - 1; i++)
            {
                lines1.Add(new DbLine(ptsCut[i].EleCopy(), ptsCut[i + 1].EleCopy(), 9));
            }
            lines1.Add(new DbLine(ptsCut[ptsCut.Count - 1].EleCopy(), ptsCut[0].EleCopy(), 9));
            return new DbRegion(new DbLoop(lines1));
        }
        /// <summary>
        /// 获取筏板的平面轮廓
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="baseP"></param>
        /// <param name="regs"></param>
        public static void GetBasePlateTopLines(EBDB EbDb, GuiBasePlate baseP, out List<DbRegion> regs)
        {
            // Plan outline of the plate: its points at the top elevation Level * 1000, returned as
            // one region.
            List<DbLine> lines1 = new List<DbLine>();
            List<DbPt> pts1 = new List<DbPt>();
            foreach (var item in baseP.ConPts)
            {
                pts1.Add(new DbPt(item.X, item.Y, baseP.Level * 1000));
            }
            for (int i = 0; i < pts1.Count - 1; i++)
            {
                lines1.Add(new DbLine(pts1[i].EleCopy(), pts1[i + 1].EleCopy(), 9));
            }
            // Closing edge from the last point back to the first.
            lines1.Add(new DbLine(pts1[pts1.Count - 1].EleCopy(), pts1[0].EleCopy(), 9));
            regs = new List<DbRegion>()
            {
                new DbRegion(new DbLoop(lines1)),
            };
        }
        #endregion
        #region  地梁边线
        /// <summary>
        /// 从边界构件中获取地梁布置的边界
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="reg"></param>
        /// <param name="basePs"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public static DbRegion GetBaseOutRegion(EBDB EbDb, DbRegion reg, List<GuiBasePlate> basePs, double dZ)
        {
            // Union of the footprint regions stored on the given plates.
            List<DbRegion> regs = new List<DbRegion>();
            foreach (var item in basePs)
            {
                regs.Add(item._reg);
            }
            var regUn = GMath.GetAddRegion(regs);
            //判断已经布置了的构件是否能够覆盖原有地梁边线，如果能，则返回空值（告知已经没有必要再布置）
            bool ifAble = true;
            // Only the first loop of reg is tested. If every one of its lines lies in the union,
            // null is returned and callers must handle that.
            foreach (var item1 in reg.Loops[0].Lines)
            {
                if (!GMath.IfLineInRegion(item1, regUn))
                {
                    ifAble = false;
                    break;
                }
            }
            if (ifAble)
            {
                return null;
            }
            //进行地梁边界线的布置
            double minX = regUn.Loops[0].Lines[0].ptSt.X;
            double maxX = regUn.Loops[0].Lines[0].ptSt.X;
            double minY = regUn.Loops[0].Lines[0].ptSt.Y;
            double maxY = regUn.Loops[0].Lines[0].ptSt.Y;
            foreach (var item2 in regUn.Loops[0].Lines)
            {
                minX = Math.Min(minX, item2.ptSt.X);
                maxX = Math.Max(maxX, item2.ptSt.X);
                minY = Math.Min(minY, item2.ptSt.Y);
                maxY = Math.Max(maxY, item2.ptSt.Y);
            }
            // The box is padded by 100000 on each side; e.g. an X range of 0 to 5000 becomes
            // -100000 to 105000.
            minX -= 100000;
            maxX += 100000;
            minY -= 100000;
            maxY += 100000;
            List<DbLine> dLines = new List<DbLine>();
            // The outer rectangle, with edges at height dZ, is the first loop of the result.
            dLines.Add(new DbLine(minX, minY, dZ, minX, maxY, dZ, 9));
            dLines.Add(new DbLine(minX, maxY, dZ, maxX, maxY, dZ, 9));
            dLines.Add(new DbLine(maxX, maxY, dZ, maxX, minY, dZ, 9));
            dLines.Add(new DbLine(maxX, minY, dZ, minX, minY, dZ, 9));
            List<DbLoop> loops = new List<DbLoop>();
            loops.Add(new DbLoop(dLines));
            // Each union loop is copied flat at dZ and appended as a further loop after the
            // rectangle. Arcs keep their mid point so their shape is preserved.
            foreach (var loop in regUn.Loops)
            {
                DbLoop loop1 = new DbLoop();
                foreach (var line in loop.Lines)
                {
                    if (line.ifArc)
                    {
                        loop1.Lines.Add(new DbLine(
                            new DbPt(line.ptSt.X, line.ptSt.Y, dZ),
                            new DbPt(line.ptEnd.X, line.ptEnd.Y, dZ),
                            new DbPt(line.ptMid.X, line.ptMid.Y, dZ), 9));
                    }
                    else
                    {
                        loop1.Lines.Add(new DbLine(line.ptSt.X, line.ptSt.Y, dZ, line.ptEnd.X, line.ptEnd.Y, dZ, 9));
                    }
                }
                loops.Add(loop1);
            }
            // Apart from the coverage test, the input region does not shape the result.
            var reg1 = new DbRegion(loops);
            return reg1;
        }
        #endregion
        #region  梁-板构件协同裁断
        /// <summary>
        /// 通过楼板边线的信息进行梁线的裁断
        /// </summary>
        /// <param name="floor"></param>
        /// <param name="beam"></param>
        public static void CutBeamWithDetail(GuiFloor floor, GuiBeam beam)
        {
            #region  获取和梁交叉的楼板边线
            // Keeps only non-deleted floor details whose area crosses the beam's area.
            List<GuiDetail> detailsInside = new List<GuiDetail>();
            foreach (var item in floor.GDetails)
            {
                if (item.ifBeDel)
                {
                    continue;
                }
                if (!(item is GuiDetail))
                {
                    continue;
                }
                if (!beam.EleArea.IfCross(item.EleArea))
                {
                    continue;
                }
                detailsInside.Add(item as GuiDetail);
            }
            // With no crossing detail, the beam's lines are left exactly as they were.
            if (detailsInside.Count == 0)
            {
                return;
            }
            #endregion
            // Integer average of the end offsets, truncated toward zero; e.g. 0 and -101 give -50.
            int beamLevel = (beam.stOffset + beam.endOffset) / 2;
            var userLines = new List<DbLine>();//梁线条
            var svgLines = new List<DbLine>();//不在可视范围内的梁线条
            // Lines drawn with the SysLine pen are the visible set to be cut; all other lines
            // start in the hidden set and are kept as they are.
            foreach (var item in beam.Lines)
            {
                if (item.penIndex == BPenProp.SysLine)
                {
                    userLines.Add(item);
                }
                else
                {
                    svgLines.Add(item);
                }
            }
            //############################楼板和梁的协同构件的轮廓
            DbRegion beamReg = GetBeamRegion(beam);
            //##############################开始计算
            List<DbLine> linesTemp1 = new List<DbLine>();
            List<DbLine> linesTemp2 = new List<DbLine>();
            // Each detail yields parallel lists: regsIn[i] is matched with detLevels[i].
            foreach (var item in detailsInside)
            {
                List<DbRegion> regsIn = new List<DbRegion>();
                List<int> detLevels = new List<int>();
                List<DbLine> detLines = new List<DbLine>();
                GetDetailLinesAndLevels(item, out regsIn, out detLevels, out detLines);
                //每一个边界都判断梁路是否在边界内并进行裁断将结果输出（保证了原有的路线仍被保留）
                for (int i = 0; i < regsIn.Count; i++)
                {
                    // A region is skipped when the beam level is higher than that region's level;
                    // only regions at or above the beam level cut it.
                    if (beamLevel > detLevels[i])
                    {
                        continue;
                    }
                    // The temporary lists are reused, so they are cleared before each region.
                    linesTemp1.Clear();
                    linesTemp2.Clear();
                    var reg1 = regsIn[i];
                    foreach (var line in userLines)
                    {
                        List<DbLine> in1 = new List<DbLine>();
                        List<DbLine> out1 = new List<DbLine>();
                        // A line lying on the region's boundary and also on the side of both the
                        // region and the beam outline is kept whole. Other boundary lines and all
                        // other lines are split.
                        if (GMath.IfLineOnRegion(line, reg1))
                        {
                            if (GMath.IfLineIsSideOfTwoRegs(line, reg1, beamReg))
                            {
                                //位于两个区域的边不进行裁断
                                linesTemp1.Add(line);
                            }
                            else
                            {
                                // The in part stays visible and the out part is moved to the
                                // hidden set.
                                GMath.BeamLineOutRegion(line, reg1, out in1, out out1);
                                linesTemp1.AddRange(in1);
                                linesTemp2.AddRange(out1);
                            }
                        }
                        else
                        {
                            //不在边界上
                            GMath.BeamLineOutRegion(line, reg1, out in1, out out1);
                            linesTemp1.AddRange(in1);
                            linesTemp2.AddRange(out1);
                        }
                    }
                    // The visible set is replaced with the pieces that survived, so each later
                    // region cuts only what earlier regions kept; the effect is cumulative.
                    userLines.Clear();
                    userLines.AddRange(linesTemp1);
                    svgLines.AddRange(linesTemp2);
                }
            }
            // The beam's lines are rebuilt from the merged sets: visible lines first, then hidden
            // ones.
            beam.Lines.Clear();
            GMath.LineMergeAll(userLines);
            GMath.LineMergeAll(svgLines);
            for (int i = 0; i < svgLines.Count; i++)
            {
                // Each hidden line's pIndex is recomputed from its length after merging, because
                // merging changes lengths.
                svgLines[i].pIndex = GetPIndex(svgLines[i].GetLong());
            }
            beam.Lines.AddRange(userLines);
            beam.Lines.AddRange(svgLines);
        }
        #endregion


        /// <summary>
        /// Arc beams are bounded by the axis arc offset by half the width on both sides. Straight
        /// beams use an axis whose ends may be moved by the two side lines.
        /// </summary>
        public static DbRegion GetBeamRegion(GuiBeam beam)
        {
            if (beam.ifArc)
            {
                // Both sides are offset by B / 2, so the region is B wide in total.
                var line1 = GMath.LineArcOffset(beam.axisLine, true, beam.BeamType.B / 2);
                var line2 = GMath.LineArcOffset(beam.axisLine, false, beam.BeamType.B / 2);
                List<DbLine> beamRegion = new List<DbLine>();
                beamRegion.Add(line1);
                beamRegion.Add(new DbLine(line1.ptEnd.EleCopy(), line2.ptEnd.EleCopy(), 9));//直边
                // The second arc is rebuilt from end to start, using the same mid point, so the
                // loop runs continuously.
                beamRegion.Add(new DbLine(line2.ptEnd.EleCopy(), line2.ptSt.EleCopy(), line2.ptMid.EleCopy(), 9));
                beamRegion.Add(new DbLine(line2.ptSt.EleCopy(), line1.ptSt.EleCopy(), 9));//直边
                return new DbRegion(new DbLoop(beamRegion));
            }
            else
            {
                #region  直线需要在中间线上进行裁断，保证梁的位置绝对唯一
                // The axis end points are the default, and they are kept unless exactly two side
                // lines exist.
                DbPt minPt = beam.axisLine.ptSt.EleCopy();
                DbPt maxPt = beam.axisLine.ptEnd.EleCopy();
                if (beam.beamLines.Count == 2)
                {
                    // Feet of the side lines' start points on the axis line, each tested against
                    // the axis with a 0.01 tolerance.
                    var pt020 = GMath.FootPt(beam.axisLine, beam.beamLines[0].ptSt);
                    var pt021 = GMath.FootPt(beam.axisLine, beam.beamLines[1].ptSt);
                    // If exactly one foot is off the axis, that foot becomes the start. If both
                    // are off, the one farther from the axis start is used. If both are on, the
                    // axis start stays.
                    if (!GMath.IfOn(beam.axisLine, pt020, 0.01) && GMath.IfOn(beam.axisLine, pt021, 0.01))
                    {
                        minPt = pt020;
                    }
                    else if (!GMath.IfOn(beam.axisLine, pt021, 0.01) && GMath.IfOn(beam.axisLine, pt020, 0.01))
                    {
                        minPt = pt021;
                    }
                    else if (!GMath.IfOn(beam.axisLine, pt020, 0.01) && !GMath.IfOn(beam.axisLine, pt021, 0.01))
                    {
                        if (GMath.Distance(pt020, beam.axisLine.ptSt) > GMath.Distance(pt021, beam.axisLine.ptSt))
                        {
                            minPt = pt020;
                        }
                        else
                        {
                            minPt = pt021;
                        }
                    }
                    // The end point is chosen the same way from the feet of the side lines' end
                    // points, measured against the axis end.
                    var pt030 = GMath.FootPt(beam.axisLine, beam.beamLines[0].ptEnd);
                    var pt031 = GMath.FootPt(beam.axisLine, beam.beamLines[1].ptEnd);
                    if (!GMath.IfOn(beam.axisLine, pt030, 0.01) && GMath.IfOn(beam.axisLine, pt031, 0.01))
                    {
                        maxPt = pt030;
                    }
                    else if (!GMath.IfOn(beam.axisLine, pt031, 0.01) && GMath.IfOn(beam.axisLine, pt030, 0.01))
                    {
                        maxPt = pt031;
                    }
                    else if (!GMath.IfOn(beam.axisLine, pt030, 0.01) && !GMath.IfOn(beam.axisLine, pt031, 0.01))
                    {
                        if (GMath.Distance(pt030, beam.axisLine.ptEnd) > GMath.Distance(pt031, beam.axisLine.ptEnd))
                        {
                            maxPt = pt030;
                        }
                        else
                        {
                            maxPt = pt031;
                        }
                    }
                }
                // The possibly moved axis is offset by half the width on both sides to make a
                // rectangle.
                DbLine axLine = new DbLine(minPt, maxPt, 9);
                var line1 = GMath.LineOffset(axLine, true, beam.BeamType.B / 2);
                var line2 = GMath.LineOffset(axLine, false, beam.BeamType.B / 2);
                List<DbLine> beamRegion = new List<DbLine>();
                beamRegion.Add(line1);
                beamRegion.Add(new DbLine(line1.ptEnd.EleCopy(), line2.ptEnd.EleCopy(), 9));
                // The second side is traversed from end to start so the four edges form one closed
                // loop.
                beamRegion.Add(new DbLine(line2.ptEnd.EleCopy(), line2.ptSt.EleCopy(), 9));
                beamRegion.Add(new DbLine(line2.ptSt.EleCopy(), line1.ptSt.EleCopy(), 9));
                return new DbRegion(new DbLoop(beamRegion));
                #endregion
            }
        }
    }
}
