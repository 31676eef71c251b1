/*
 * Cuts the drawn outline of a base plate in the active 2D view against the members that overlap
 * it, then replaces the plate's Lines with the surviving merged segments and calls CalEleArea.
 * CutBasePlate first sorts its neighbours into two groups. The first group is plates whose
 * Level*1000 - Thickness is larger than this plate's. When there are none, it gathers
 * same-or-higher plates plus single bases, strip bases and pits whose lines cross the plate's
 * lines. Each cut face of the plate is then run with every neighbour region through
 * CutTwoBaseRegs, which appends areas to subtract, level shared faces and same-height touching
 * regions to three ref lists. Those lists then drive region subtraction and segment clipping, and
 * a second pass redraws the outer boundary when plates lie above.
 */
using EBCore;
using GuiDB;
using System;
using System.Collections.Generic;
using System.Linq;
namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 底板切割功能
        /// </summary>
        /// <param name="baseP">需要切割的底板</param>
        public static void CutBasePlate(EBDB EbDb, GuiBasePlate baseP)
        {
            // The Top lists below are filled only when some plate lies above this one, and the
            // Side lists and bPList2 only when none does; an empty list simply contributes nothing
            // to the later steps.
            List<GuiBasePlate> bPList = new List<GuiBasePlate>(), bPList2 = new List<GuiBasePlate>();//焊接在底板上方的底板、焊接在底板侧面的底板
            List<GuiSingleBase> sBListTop = new List<GuiSingleBase>(), sBListSide = new List<GuiSingleBase>();//焊接在底板上方的单基型钢、焊接在底板侧面的单基型钢
            List<GuiStripBase> stBListTop = new List<GuiStripBase>(), stBListSide = new List<GuiStripBase>();//焊接在底板上方的槽钢、焊接在底板侧面的槽钢
            List<GuiBasePit> bPiListTop = new List<GuiBasePit>(), bPiListSide = new List<GuiBasePit>();//焊接在底板上方的坡口、焊接在底板侧面的坡口
            // Set only when bPList is non-empty, from GetBaseOutRegion; the cut loop skips it
            // while it stays null.
            DbRegion planeReg = null;//底板焊接的平面
            // Gets one region list per member of bPList and of the Top lists, appended in the same
            // order as delEleList, so regDsList[i] and delEleList[i] always describe the same
            // member.
            List<List<DbRegion>> regDsList = new List<List<DbRegion>>();//底板外平面边界集合
            // Only the members here that produce a level shared face are copied into
            // newDelEleList, whose lines are later removed from the plate's outline by
            // DelOverlapLine.
            List<DbElement> delEleList = new List<DbElement>();//会被切割掉的构件

            #region 找出相关构件
            // First pass: another plate counts as lying above when it is not deleted, its area
            // crosses this plate's area, and its Level*1000 - Thickness is larger than this
            // plate's.
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel) continue;
                if (!ele.EleArea.IfCross(baseP.EleArea)) continue;
                if (ele is GuiBasePlate && baseP.UniqueId != ele.UniqueId)
                {
                    GuiBasePlate eleCP = ele as GuiBasePlate;
                    // Example: this plate at Level 1.2 with Thickness 20 gives 1180; a plate at
                    // Level 1.25 with Thickness 40 gives 1210 and is added, while one at Level 1.2
                    // with Thickness 30 gives 1170 and is not.
                    if (baseP.Level * 1000 - baseP.Thickness < eleCP.Level * 1000 - eleCP.Thickness)
                    {
                        bPList.Add(eleCP);
                    }
                }
            }
            // With no plate above, only the plate's top face is cut. Plates at the same or a
            // higher Level go to bPList2. Single bases, strip bases and pits go to the Side lists
            // only when one of their lines actually crosses a line of the plate.
            if (bPList.Count == 0)
            {
                foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
                {
                    if (ele.ifBeDel) continue;
                    if (!(ele is GuiBasePlate && baseP.UniqueId != ele.UniqueId)) continue;
                    if (!ele.EleArea.IfCross(baseP.EleArea)) continue;
                    GuiBasePlate eleP = ele as GuiBasePlate;
                    // True when eleP.Level is at least baseP.Level minus 0.000001, so plates level
                    // with this one and plates higher than it are both kept.
                    if (baseP.Level - eleP.Level <= 0.000001)
                    {
                        bPList2.Add(eleP);
                    }
                }
                foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
                {
                    if (ele.ifBeDel) continue;
                    if (!ele.EleArea.IfCross(baseP.EleArea)) continue;
                    if (ele is GuiSingleBase)
                    {
                        GuiSingleBase eleSB = ele as GuiSingleBase;
                        // A single base whose first connection point overlaps one already in
                        // sBListSide is treated as the same member and is not tested again; the
                        // flag is set without breaking out of the loop.
                        bool ifHave = false;
                        foreach (GuiSingleBase eleSB1 in sBListSide)
                        {
                            if (CyvaZa.GMath.IfOverlap(eleSB.ConPts[0], eleSB1.ConPts[0]))
                            {
                                ifHave = true;
                            }
                        }
                        if (!ifHave)
                        {
                            bool ifCross = false;
                            // The crossing test runs on the objects returned by EleCopy(true), and
                            // Activate is called on those rather than on ele or baseP; a new plate
                            // copy is made for every candidate member.
                            GuiSingleBase sB = eleSB.EleCopy(true) as GuiSingleBase;
                            sB.Activate();
                            GuiBasePlate baseP1 = baseP.EleCopy(true) as GuiBasePlate;
                            baseP1.Activate();
                            // Stops at the first pair of segments for which LiSegmentCross returns
                            // a point; a member whose segments cross none of the plate's segments
                            // is not added, even if their areas overlap.
                            for (int i = 0; i < sB.Lines.Count; i++)
                            {
                                DbLine liB = sB.Lines[i];
                                for (int ii = 0; ii < baseP1.Lines.Count; ii++)
                                {
                                    DbLine liB1 = baseP1.Lines[ii];
                                    if (CyvaZa.GMath.LiSegmentCross(liB, liB1) != null)
                                    {
                                        ifCross = true;
                                        break;
                                    }
                                }
                                if (ifCross)
                                {
                                    break;
                                }
                            }
                            if (ifCross) sBListSide.Add(eleSB);
                        }
                    }
                    else if (ele is GuiStripBase)
                    {
                        GuiStripBase eleSB = ele as GuiStripBase;
                        bool ifHave = false;
                        foreach (GuiStripBase eleSB1 in stBListSide)
                        {
                            // Strip bases count as duplicates only when both their first and
                            // second connection points overlap those of a strip base already
                            // listed.
                            if (CyvaZa.GMath.IfOverlap(eleSB.ConPts[0], eleSB1.ConPts[0]) && CyvaZa.GMath.IfOverlap(eleSB.ConPts[1], eleSB1.ConPts[1]))
                            {
                                ifHave = true;
                            }
                        }
                        if (!ifHave)
                        {
                            bool ifCross = false;
                            GuiStripBase sB = eleSB.EleCopy(true) as GuiStripBase;
                            sB.Activate();
                            GuiBasePlate baseP1 = baseP.EleCopy(true) as GuiBasePlate;
                            baseP1.Activate();
                            for (int i = 0; i < sB.Lines.Count; i++)
                            {
                                DbLine liB = sB.Lines[i];
                                for (int ii = 0; ii < baseP1.Lines.Count; ii++)
                                {
                                    DbLine liB1 = baseP1.Lines[ii];
                                    if (CyvaZa.GMath.LiSegmentCross(liB, liB1) != null)
                                    {
                                        ifCross = true;
                                        break;
                                    }
                                }
                                if (ifCross)
                                {
                                    break;
                                }
                            }
                            if (ifCross) stBListSide.Add(eleSB);
                        }
                    }
                    else if (ele is GuiBasePit)
                    {
                        // Pits use the same single-point duplicate check and the same
                        // segment-crossing test as single bases.
                        GuiBasePit eleSB = ele as GuiBasePit;
                        bool ifHave = false;
                        foreach (GuiBasePit eleSB1 in bPiListSide)
                        {
                            if (CyvaZa.GMath.IfOverlap(eleSB.ConPts[0], eleSB1.ConPts[0]))
                            {
                                ifHave = true;
                            }
                        }
                        if (ifHave == false)
                        {
                            bool ifCross = false;
                            GuiBasePit sB = eleSB.EleCopy(true) as GuiBasePit;
                            sB.Activate();
                            GuiBasePlate baseP1 = baseP.EleCopy(true) as GuiBasePlate;
                            baseP1.Activate();
                            for (int i = 0; i < sB.Lines.Count; i++)
                            {
                                DbLine liB = sB.Lines[i];
                                for (int ii = 0; ii < baseP1.Lines.Count; ii++)
                                {
                                    DbLine liB1 = baseP1.Lines[ii];
                                    if (CyvaZa.GMath.LiSegmentCross(liB, liB1) != null)
                                    {
                                        ifCross = true;
                                        break;
                                    }
                                }
                                if (ifCross)
                                {
                                    break;
                                }
                            }
                            if (ifCross) bPiListSide.Add(eleSB);
                        }
                    }
                }
            }
            else
            {
                // With plates above, the plate's regions from GetBasePlateLines are used to find
                // members placed on top, and every other crossing plate is also put into bPList,
                // not only those found in the first pass.
                List<DbRegion> allOut = new List<DbRegion>();
                GetBasePlateLines(EbDb, baseP, out allOut);
                foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
                {
                    if (ele.ifBeDel) continue;
                    if (!ele.EleArea.IfCross(baseP.EleArea)) continue;
                    if (ele is GuiSingleBase)
                    {
                        GuiSingleBase eleSB = ele as GuiSingleBase;
                        bool ifHave = false;
                        foreach (GuiSingleBase eleSB1 in sBListTop)
                        {
                            if (CyvaZa.GMath.IfOverlap(eleSB.ConPts[0], eleSB1.ConPts[0]))
                            {
                                ifHave = true;
                            }
                        }
                        if (!ifHave)
                        {
                            DbRegion reg = GetSingleBaseOutRegion(EbDb, eleSB);
                            // Starts at index 1, so allOut[0] is never tested; one crossing region
                            // is enough to list the member and end the search.
                            for (int i = 1; i < allOut.Count; i++)
                            {
                                if (CyvaZa.GMath.IfTwoRegionCross(reg, allOut[i]))
                                {
                                    sBListTop.Add(eleSB);
                                    break;
                                }
                            }
                        }
                    }
                    else if (ele is GuiStripBase)
                    {
                        GuiStripBase eleSB = ele as GuiStripBase;
                        bool ifHave = false;
                        foreach (GuiStripBase eleSB1 in stBListTop)
                        {
                            if (CyvaZa.GMath.IfOverlap(eleSB.ConPts[0], eleSB1.ConPts[0]) && CyvaZa.GMath.IfOverlap(eleSB.ConPts[1], eleSB1.ConPts[1]))
                            {
                                ifHave = true;
                            }
                        }
                        if (!ifHave)
                        {
                            DbRegion reg = GetStripBaseOutRegion(EbDb, eleSB);
                            for (int i = 1; i < allOut.Count; i++)
                            {
                                if (CyvaZa.GMath.IfTwoRegionCross(reg, allOut[i]))
                                {
                                    stBListTop.Add(eleSB);
                                    break;
                                }
                            }
                        }
                    }
                    else if (ele is GuiBasePit)
                    {
                        // Pits follow the same top test as single bases, using GetBasePitOutRegion
                        // for their outline.
                        GuiBasePit eleSB = ele as GuiBasePit;
                        bool ifHave = false;
                        foreach (GuiBasePit eleSB1 in bPiListTop)
                        {
                            if (CyvaZa.GMath.IfOverlap(eleSB.ConPts[0], eleSB1.ConPts[0]))
                            {
                                ifHave = true;
                            }
                        }
                        if (ifHave == false)
                        {
                            DbRegion reg = GetBasePitOutRegion(EbDb, eleSB);
                            for (int i = 1; i < allOut.Count; i++)
                            {
                                if (CyvaZa.GMath.IfTwoRegionCross(reg, allOut[i]))
                                {
                                    bPiListTop.Add(eleSB);
                                    break;
                                }
                            }
                        }
                    }
                    else if (ele is GuiBasePlate && baseP.UniqueId != ele.UniqueId)
                    {
                        GuiBasePlate eleP = ele as GuiBasePlate;
                        // Contains keeps plates already found by the first pass from being listed
                        // twice.
                        if (!bPList.Contains(eleP))
                            bPList.Add(eleP);
                    }
                }
            }
            #endregion
            // With no related member of any kind, the plate is activated and the method returns
            // without touching Lines or calling CalEleArea.
            if (bPList.Count == 0 && sBListTop.Count == 0 && sBListSide.Count == 0 && bPList2.Count == 0 && stBListTop.Count == 0 && stBListSide.Count == 0 && bPiListTop.Count == 0 && bPiListSide.Count == 0)
            {
                baseP.Activate();
                return;
            }
            #region 重叠的按规则删除
            // baseP is put into bPList only for the GetBaseOutRegion call, with its own Level*1000
            // - Thickness as the height argument. It is removed straight afterwards so the loops
            // below never treat the plate as its own neighbour.
            if (bPList.Count > 0)
            {
                if (!bPList.Contains(baseP))
                    bPList.Add(baseP);
                DbRegion cutReg1 = GetBasePlateOutRegion(EbDb, baseP);
                planeReg = GetBaseOutRegion(EbDb, cutReg1, bPList, baseP.Level * 1000 - baseP.Thickness);
                bPList.Remove(baseP);
            }
            #endregion
            // Each plate, then each single base, strip base and pit in the Top lists, appends its
            // regions to regDsList and itself to delEleList in step, keeping both lists
            // index-aligned for the newDelEleList check in the cut loop.
            foreach (GuiBasePlate bP1 in bPList)
            {
                List<DbRegion> reg = new List<DbRegion>();
                GetBasePlateLines(EbDb, bP1, out reg);
                regDsList.Add(reg);
                delEleList.Add(bP1);
            }
            foreach (GuiSingleBase bP1 in sBListTop)
            {
                List<DbRegion> reg = new List<DbRegion>();
                // Uses the member's top regions when bPList is empty and its full regions
                // otherwise, the same choice made for the plate's own cutReg below.
                if (bPList.Count == 0)
                    GetSingleBaseTopLines(EbDb, bP1, out reg);
                else
                    GetSingleBaseLines(EbDb, bP1, out reg);
                regDsList.Add(reg);
                delEleList.Add(bP1);
            }
            foreach (GuiStripBase bP1 in stBListTop)
            {
                List<DbRegion> reg = new List<DbRegion>();
                if (bPList.Count == 0)
                    GetStripBaseTopLines(EbDb, bP1, out reg);
                else
                    GetStripBaseLines(EbDb, bP1, out reg);
                regDsList.Add(reg);
                delEleList.Add(bP1);
            }
            foreach (GuiBasePit bP1 in bPiListTop)
            {
                List<DbRegion> reg = new List<DbRegion>();
                if (bPList.Count == 0)
                    GetBasePitTopLines(EbDb, bP1, out reg);
                else
                    GetBasePitLines(EbDb, bP1, out reg);
                regDsList.Add(reg);
                delEleList.Add(bP1);
            }
            // Side members and bPList2 plates contribute only their first top region, reg[0], so
            // each Get...TopLines call here must return at least one region.
            List<DbRegion> topRegList = new List<DbRegion>();//存储会切割到单基型钢的区域之下的构件的上方区域
            foreach (GuiSingleBase bP1 in sBListSide)
            {
                List<DbRegion> reg = new List<DbRegion>();
                GetSingleBaseTopLines(EbDb, bP1, out reg);
                topRegList.Add(reg[0]);
            }
            foreach (GuiStripBase bP1 in stBListSide)
            {
                List<DbRegion> reg = new List<DbRegion>();
                GetStripBaseTopLines(EbDb, bP1, out reg);
                topRegList.Add(reg[0]);
            }
            foreach (GuiBasePit bP1 in bPiListSide)
            {
                List<DbRegion> reg = new List<DbRegion>();
                GetBasePitTopLines(EbDb, bP1, out reg);
                topRegList.Add(reg[0]);
            }
            foreach (GuiBasePlate bP1 in bPList2)
            {
                List<DbRegion> reg = new List<DbRegion>();
                GetBasePlateTopLines(EbDb, bP1, out reg);
                topRegList.Add(reg[0]);
            }
            //需要切割的底板的区域
            List<DbRegion> cutReg = new List<DbRegion>();
            // The plate is cut on its top face alone when nothing lies above it, and on all of its
            // regions when bPList is non-empty.
            if (bPList.Count == 0)
                GetBasePlateTopLines(EbDb, baseP, out cutReg);
            else
                GetBasePlateLines(EbDb, baseP, out cutReg);
            // newCutLineLists gets exactly one entry per cutReg region, even when subtraction
            // leaves nothing, so newCutLineLists[i] always matches cutReg[i].
            List<List<DbLine>> newCutLineLists = new List<List<DbLine>>();
            List<DbElement> newDelEleList = new List<DbElement>();
            #region 切割
            for (int i = 0; i < cutReg.Count; i++)
            {
                DbRegion cutReg0 = cutReg[i];
                // The Z range comes from the start points of every line in every loop, seeded by
                // the first line of the first loop, so each cut region needs at least one loop
                // holding one line. A range under 0.001 is what CutTwoBaseRegs treats as a level
                // face.
                double cutZMin = cutReg0.Loops[0].Lines[0].ptSt.Z;
                double cutZMax = cutReg0.Loops[0].Lines[0].ptSt.Z;
                foreach (DbLoop loop in cutReg0.Loops)
                {
                    foreach (DbLine line in loop.Lines)
                    {
                        cutZMin = Math.Min(cutZMin, line.ptSt.Z);
                        cutZMax = Math.Max(cutZMax, line.ptSt.Z);
                    }
                }
                // CutTwoBaseRegs only appends to these lists, so results from planeReg and from
                // every member region build up for this one cut face.
                List<DbRegion> cutRegs = new List<DbRegion>(), cutRegs2 = new List<DbRegion>(), addRegs = new List<DbRegion>(), addRegs2 = new List<DbRegion>();//cutRegs会被切掉的区域、cutRegs2与底板同面的构件区域、addRegs同标高的构件顶面区域、addRegs2面作用区域
                // planeReg is processed first, so its cut area joins cutRegs before any member's
                // area does.
                if (bPList.Count > 0)
                {
                    if (planeReg != null)
                    {
                        CutTwoBaseRegs(cutReg0, cutZMin, cutZMax, planeReg, ref cutRegs, ref cutRegs2, ref addRegs2);
                    }
                }
                for (int ii = 0; ii < regDsList.Count; ii++)
                {
                    // num records the size of cutRegs2 before this member's regions are processed.
                    // If it grows, at least one of the member's regions lies level with the cut
                    // face, and the member is recorded once in newDelEleList.
                    int num = cutRegs2.Count;
                    for (int iii = 0; iii < regDsList[ii].Count; iii++)
                    {
                        CutTwoBaseRegs(cutReg0, cutZMin, cutZMax, regDsList[ii][iii], ref cutRegs, ref cutRegs2, ref addRegs2);
                    }
                    if (cutRegs2.Count > num)
                    {
                        if (!newDelEleList.Contains(delEleList[ii]))
                            newDelEleList.Add(delEleList[ii]);
                    }
                }
                // A side region is kept only if the Z of its first start point equals cutZMin
                // within 0.000001. For example, with cutZMin 1180, a region starting at Z
                // 1180.0000004 is kept and one at 1180.01 is not.
                for (int ii = 0; ii < topRegList.Count; ii++)
                {
                    DbRegion regT = topRegList[ii];
                    double zMinT = regT.Loops[0].Lines[0].ptSt.Z;
                    if (Math.Abs(cutZMin - zMinT) < 0.000001)
                    {
                        addRegs.Add(regT);
                    }
                }
                // All cut-away areas are subtracted in one call; if that returns null, the entry
                // added for this face just below stays empty.
                if (cutRegs.Count > 0) cutReg0 = CyvaZa.GMath.GetSubtractRegion(cutReg0, cutRegs);
                newCutLineLists.Add(new List<DbLine>());
                if (cutReg0 != null)
                {
                    for (int m = 0; m < cutReg0.Loops.Count; m++)
                    {
                        newCutLineLists[i].AddRange(cutReg0.Loops[m].Lines);
                    }
                    // For each level shared face, the parts of segments inside it are dropped,
                    // while the parts outside it and those lying on it are both kept.
                    foreach (DbRegion reg in cutRegs2)
                    {
                        List<DbLine> tempLines = new List<DbLine>();
                        foreach (DbLine line in newCutLineLists[i])
                        {
                            tempLines.AddRange(CyvaZa.GMath.LineSegmentOutRegion(line, reg));
                        }
                        foreach (DbLine line in newCutLineLists[i])
                        {
                            tempLines.AddRange(CyvaZa.GMath.LineSegmentOnRegion(line, reg));
                        }
                        newCutLineLists[i].Clear();
                        newCutLineLists[i].AddRange(tempLines);
                    }
                    // Regions that only touch the face at the same height remove the segment parts
                    // lying on them, keeping only the parts outside.
                    foreach (DbRegion reg in addRegs2)
                    {
                        List<DbLine> tempLines = new List<DbLine>();
                        foreach (DbLine line in newCutLineLists[i])
                        {
                            tempLines.AddRange(CyvaZa.GMath.LineSegmentOutRegion(line, reg));
                        }
                        newCutLineLists[i].Clear();
                        newCutLineLists[i].AddRange(tempLines);
                    }
                    // For level side tops, segment parts on the region survive only when
                    // IfLineIsSideOfTwoRegs accepts them as a side of both the plate's _reg and
                    // that region; the parts outside are always kept.
                    foreach (DbRegion reg in addRegs)
                    {
                        List<DbLine> tempLines = new List<DbLine>();
                        foreach (DbLine line in newCutLineLists[i])
                        {
                            tempLines.AddRange(CyvaZa.GMath.LineSegmentOutRegion(line, reg));
                        }
                        foreach (DbLine line in newCutLineLists[i])
                        {
                            List<DbLine> tempLines1 = CyvaZa.GMath.LineSegmentOnRegion(line, reg);
                            foreach (DbLine line1 in tempLines1)
                            {
                                if (CyvaZa.GMath.IfLineIsSideOfTwoRegs(line1, baseP._reg, reg))
                                {
                                    tempLines.Add(line1);
                                }
                            }
                        }
                        newCutLineLists[i].Clear();
                        newCutLineLists[i].AddRange(tempLines);
                    }
                }
            }
            // The plate's lines are rebuilt from the clipped lists of every face and then passed
            // together through LineMergeAll.
            baseP.Lines.Clear();
            foreach (List<DbLine> lines in newCutLineLists)
            {
                baseP.Lines.AddRange(lines);
            }
            CyvaZa.GMath.LineMergeAll(baseP.Lines);
            // Every segment that IfLineIsSideOfTwoRegs-free test IfLineOnRegion does not place on
            // the plate's _reg gets pen index 49 and a pIndex from GetPIndex of its length;
            // segments on _reg keep their existing pens.
            for (int i = 0; i < baseP.Lines.Count; i++)
            {
                if (!CyvaZa.GMath.IfLineOnRegion(baseP.Lines[i], baseP._reg))
                {
                    baseP.Lines[i].penIndex = 49;
                    baseP.Lines[i].pIndex = GetPIndex(baseP.Lines[i].GetLong());
                }
            }
            // With plates above, the outer boundary is redrawn. Segments that LineSegmentOutRegion
            // does not report outside _reg are first removed, then the first loop of _reg is
            // clipped against neighbouring plates and, when needed, level base tops.
            if (bPList.Count > 0)
            {
                List<DbLine> newLines = new List<DbLine>();
                foreach (DbLine lin in baseP.Lines)
                {
                    newLines.AddRange(CyvaZa.GMath.LineSegmentOutRegion(lin, baseP._reg));
                }
                baseP.Lines.Clear();
                baseP.Lines.AddRange(newLines);
                // zMax is the plate's top on the Level*1000 scale that is also used for the member
                // levels below.
                double zMax = baseP.Level * 1000;
                List<DbRegion> planeRegList = new List<DbRegion>();
                bool ifFind = false;
                // A higher plate adds its _reg only when at least one connection point of this
                // plate lies outside it; a higher plate containing all of them sets ifFind and
                // adds nothing. Plates at the same level add their _reg in either case and also
                // set ifFind when they contain every point.
                foreach (DbElement el in EbDb.ActivView2D.GView.GElements)
                {
                    if (el.ifBeDel) continue;
                    if (!(el is GuiBasePlate && baseP.UniqueId != el.UniqueId)) continue;
                    if (!el.EleArea.IfCross(baseP.EleArea)) continue;
                    GuiBasePlate bpl = el as GuiBasePlate;
                    // Covers bpl.Level above baseP.Level by more than 0.000001; the else-if then
                    // catches only levels equal within that tolerance, since lower plates fail
                    // both tests.
                    if (baseP.Level - bpl.Level < -0.000001)
                    {
                        bool ifInhole = true;
                        foreach (DbPt pt in baseP.ConPts)
                        {
                            if (CyvaZa.GMath.IfPtOutRegion(pt, bpl._reg))
                            {
                                planeRegList.Add(bpl._reg);
                                ifInhole = false;
                                break;
                            }
                        }
                        if (ifInhole)
                        {
                            ifFind = true;
                        }
                    }
                    else if (baseP.Level - bpl.Level <= 0.000001)
                    {
                        bool ifInhole = true;
                        foreach (DbPt pt in baseP.ConPts)
                        {
                            if (CyvaZa.GMath.IfPtOutRegion(pt, bpl._reg))
                            {
                                planeRegList.Add(bpl._reg);
                                ifInhole = false;
                                break;
                            }
                        }
                        if (ifInhole)
                        {
                            planeRegList.Add(bpl._reg);
                            ifFind = true;
                        }
                    }
                }
                // Only when no plate enclosed this one are the top faces of single and strip bases
                // in the Top lists considered; pits are not included in this step.
                if (!ifFind)
                {
                    foreach (GuiSingleBase eleSB in sBListTop)
                    {
                        List<DbRegion> topReg = new List<DbRegion>();
                        GetSingleBaseTopLines(EbDb, eleSB, out topReg);

                        double zMinT = eleSB.Level * 1000;
                        // Passes when the member's Level*1000 is at least zMax minus 0.000001. For
                        // example, with zMax 1200, members at Level 1.2 or 1.25 pass and one at
                        // 1.15 gives a difference of 50 and does not.
                        if (zMax - zMinT < 0.000001)
                        {
                            planeRegList.Add(topReg[0]);
                        }
                    }
                    foreach (GuiStripBase eleSB in stBListTop)
                    {
                        List<DbRegion> topReg = new List<DbRegion>();
                        GetStripBaseTopLines(EbDb, eleSB, out topReg);

                        double zMinT = eleSB.Level * 1000;
                        if (zMax - zMinT < 0.000001)
                        {
                            planeRegList.Add(topReg[0]);
                        }
                    }
                }
                // Only the first loop of _reg is clipped here. For each plane region, parts
                // outside are kept and parts on the region survive only where
                // IfLineIsSideOfTwoRegs accepts them, as in the cut loop.
                List<DbLine> allOutLines = new List<DbLine>();
                allOutLines.AddRange(baseP._reg.Loops[0].Lines);
                foreach (DbRegion reg in planeRegList)
                {
                    List<DbLine> tempLines = new List<DbLine>();
                    foreach (DbLine line in allOutLines)
                    {
                        tempLines.AddRange(CyvaZa.GMath.LineSegmentOutRegion(line, reg));
                    }
                    foreach (DbLine line in allOutLines)
                    {
                        List<DbLine> tempLines1 = CyvaZa.GMath.LineSegmentOnRegion(line, reg);
                        foreach (DbLine line1 in tempLines1)
                        {
                            if (CyvaZa.GMath.IfLineIsSideOfTwoRegs(line1, baseP._reg, reg))
                            {
                                tempLines.Add(line1);
                            }
                        }
                    }
                    allOutLines.Clear();
                    allOutLines.AddRange(tempLines);
                }
                // The clipped boundary pieces are merged among themselves before being appended to
                // the cut lines already in baseP.Lines.
                CyvaZa.GMath.LineMergeAll(allOutLines);
                baseP.Lines.AddRange(allOutLines);

                // DelOverlapLine is run against baseP.Lines twice: first with the lines of members
                // that shared a level face with the plate, then with the lines of every plate in
                // bPList.
                if (newDelEleList.Count > 0)
                {
                    List<DbLine> tempList = new List<DbLine>();
                    foreach (DbElement e in newDelEleList)
                    {
                        tempList.AddRange(e.Lines);
                    }
                    CyvaZa.GMath.DelOverlapLine(baseP.Lines, tempList);
                }
                if (bPList.Count > 0)
                {
                    List<DbLine> tempList = new List<DbLine>();
                    foreach (DbElement e in bPList)
                    {
                        tempList.AddRange(e.Lines);
                    }
                    CyvaZa.GMath.DelOverlapLine(baseP.Lines, tempList);
                }
            }
            // CalEleArea is called on every path that passes the early return, after Lines has
            // been rebuilt.
            baseP.CalEleArea();
            #endregion
        }
        /// <summary>
        /// 切割两个作用区域
        /// </summary>
        public static void CutTwoBaseRegs(DbRegion reg, double zMin, double zMax, DbRegion regT, ref List<DbRegion> regCutList, ref List<DbRegion> regAddList, ref List<DbRegion> regAddList2)
        {
            // Compares reg, a plate face spanning zMin to zMax, against regT; nothing is recorded
            // when IfRangeCross reports no crossing. Results are only ever appended to the three
            // ref lists.
            if (!reg.IfRangeCross(regT)) return;
            // With a non-empty overlap, the code decides which part of it is cut away or whether
            // regT is a shared face; without one, only a level touching region can be recorded, in
            // regAddList2.
            DbRegion overlapReg = CyvaZa.GMath.GetOverlapRegion(reg, regT);
            if (overlapReg != null && overlapReg.Loops.Count > 0)
            {
                // regT's Z range is taken from its lines' start points, seeded by the first line
                // of its first loop, so regT needs at least one loop holding a line.
                double zMinT = regT.Loops[0].Lines[0].ptSt.Z;
                double zMaxT = regT.Loops[0].Lines[0].ptSt.Z;
                foreach (DbLoop loop in regT.Loops)
                {
                    foreach (DbLine line in loop.Lines)
                    {
                        zMinT = Math.Min(zMinT, line.ptSt.Z);
                        zMaxT = Math.Max(zMaxT, line.ptSt.Z);
                    }
                }
                // When both faces are level (range under 0.001), the overlap is cut when reg lies
                // more than 0.000001 above regT. regT counts as a shared face when the heights
                // match within that tolerance, and a reg below regT adds nothing.
                if (Math.Abs(zMin - zMax) < 0.001 && Math.Abs(zMinT - zMaxT) < 0.001)
                {
                    if (zMin - zMinT > 0.000001)
                    {
                        regCutList.Add(overlapReg);//底板的顶面高于板的上平面，则会被切到底板
                    }
                    else if (Math.Abs(zMin - zMinT) < 0.000001)
                    {
                        regAddList.Add(regT);
                    }
                    return;
                }
                // The coefficients are used as z = -(e0*x + e1*y + e3), so index 2 is never read
                // and each plane is evaluated as if its z coefficient were 1.
                List<double> equa = CyvaZa.GMath.GetPlaneEquation(reg);
                List<double> equaT = CyvaZa.GMath.GetPlaneEquation(regT);
                // Equal x and y coefficients make the two planes parallel, so comparing them at
                // one point is enough. The point is the average of the start points of the
                // overlap's first loop, and the tolerance here is 0.0001, wider than elsewhere.
                if (Math.Abs(equa[0] - equaT[0]) < 0.000001 && Math.Abs(equa[1] - equaT[1]) < 0.000001)
                {
                    double x = 0, y = 0;
                    foreach (DbLine line in overlapReg.Loops[0].Lines)
                    {
                        x += line.ptSt.X;
                        y += line.ptSt.Y;
                    }
                    x /= overlapReg.Loops[0].Lines.Count;
                    y /= overlapReg.Loops[0].Lines.Count;
                    // Example: equa (0, 0, 1, -1200) and equaT (0, 0, 1, -1180) give z 1200 and zt
                    // 1180, so z - zt is 20 and the overlap is added to regCutList.
                    double z = -(equa[0] * x + equa[1] * y + equa[3]);
                    double zt = -(equaT[0] * x + equaT[1] * y + equaT[3]);
                    if (z - zt >= 0.0001)
                    {
                        regCutList.Add(overlapReg);//底板顶面高于板顶面，则会被切到底板
                    }
                    else if (Math.Abs(z - zt) < 0.0001)
                    {
                        regAddList.Add(regT);
                    }
                    return;
                }
                // Otherwise the planes meet along a line whose plan projection satisfies (e0-t0)*x
                // + (e1-t1)*y + (e3-t3) = 0, and cLine is built through two points of it.
                DbPt pt1, pt2;
                // When the y coefficients match within 0.000000001, the line is x =
                // -(e3-t3)/(e0-t0), drawn from y 0 to y 10000; for example, e0-t0 = 2 and e3-t3 =
                // -400 give x = 200.
                if (Math.Abs(equa[1] - equaT[1]) < 0.000000001)
                {
                    double x = -(equa[3] - equaT[3]) / (equa[0] - equaT[0]);
                    pt1 = new DbPt(x, 0);
                    pt2 = new DbPt(x, 10000);
                }
                else
                {
                    // Otherwise the points at x 0 and x 10000 are used; for example, e0-t0 = 1,
                    // e1-t1 = 2 and e3-t3 = -4 give (0, 2) and (10000, -4998).
                    pt1 = new DbPt(0, -(equa[3] - equaT[3]) / (equa[1] - equaT[1]));
                    pt2 = new DbPt(10000, -((equa[0] - equaT[0]) * 10000 + (equa[3] - equaT[3])) / (equa[1] - equaT[1]));
                }
                DbLine cLine = new DbLine(pt1, pt2, 9);
                // regs must hold at least two entries; a half with no loops is treated as empty by
                // the checks below.
                List<DbRegion> regs = CyvaZa.GMath.LineCutRegion(overlapReg, cLine);
                DbRegion oReg = regs[0];
                DbRegion oReg2 = regs[1];
                // When the line splits the overlap, reg's plane is evaluated at the midpoints of
                // cLine offset by 1000 to each side. The half to cut is chosen by which offset
                // side gives reg the larger height: z below z1 picks oReg2, and z above z1 picks
                // oReg.
                if (oReg.Loops.Count >= 1 && oReg2.Loops.Count >= 1)
                {
                    DbLine pLine = CyvaZa.GMath.LineOffset(cLine, true, 1000), pLine1 = CyvaZa.GMath.LineOffset(cLine, false, 1000);
                    double z = -(equa[0] * pLine.ptMid.X + equa[1] * pLine.ptMid.Y + equa[3]);
                    double z1 = -(equa[0] * pLine1.ptMid.X + equa[1] * pLine1.ptMid.Y + equa[3]);
                    if (z - z1 < -0.000001)
                    {
                        regCutList.Add(oReg2);
                    }
                    else if (z - z1 > 0.000001)
                    {
                        regCutList.Add(oReg);
                    }
                    else
                    {
                        // If reg's plane has the same height on both sides, regT's slope decides
                        // with the halves reversed; if both planes are flat across the line,
                        // nothing is added.
                        double zt = -(equaT[0] * pLine.ptMid.X + equaT[1] * pLine.ptMid.Y + equaT[3]);
                        double zt1 = -(equaT[0] * pLine1.ptMid.X + equaT[1] * pLine1.ptMid.Y + equaT[3]);
                        if (zt - zt1 < -0.000001)
                        {
                            regCutList.Add(oReg);
                        }
                        else if (zt - zt1 > 0.000001)
                        {
                            regCutList.Add(oReg2);
                        }
                    }
                }
                else if (oReg.Loops.Count >= 1 && oReg2.Loops.Count == 0)
                {
                    // When the line leaves only one non-empty half, its average start point
                    // decides, and that half is cut if reg's height there is at least regT's minus
                    // 0.000001.
                    double x = 0, y = 0;
                    foreach (DbLine line in oReg.Loops[0].Lines)
                    {
                        x += line.ptSt.X;
                        y += line.ptSt.Y;
                    }
                    x /= oReg.Loops[0].Lines.Count;
                    y /= oReg.Loops[0].Lines.Count;
                    double z = -(equa[0] * x + equa[1] * y + equa[3]);
                    double zt = -(equaT[0] * x + equaT[1] * y + equaT[3]);
                    if (z - zt > -0.000001)
                    {
                        regCutList.Add(oReg);
                    }
                }
                else if (oReg.Loops.Count == 0 && oReg2.Loops.Count >= 1)
                {
                    double x = 0, y = 0;
                    foreach (DbLine line in oReg2.Loops[0].Lines)
                    {
                        x += line.ptSt.X;
                        y += line.ptSt.Y;
                    }
                    x /= oReg2.Loops[0].Lines.Count;
                    y /= oReg2.Loops[0].Lines.Count;
                    double z = -(equa[0] * x + equa[1] * y + equa[3]);
                    double zt = -(equaT[0] * x + equaT[1] * y + equaT[3]);
                    if (z - zt > -0.000001)
                    {
                        regCutList.Add(oReg2);
                    }
                }
            }
            else
            {
                // With no overlap, regT is recorded in regAddList2 only when both faces are level
                // at the same height within 0.000001 and some edge of regT's first loop has a part
                // on reg, meaning regT touches the face without overlapping it.
                if (Math.Abs(zMin - zMax) < 0.001)//切割的为一个平面
                {
                    double zMinT = regT.Loops[0].Lines[0].ptSt.Z;
                    double zMaxT = regT.Loops[0].Lines[0].ptSt.Z;
                    foreach (DbLoop loop in regT.Loops)
                    {
                        foreach (DbLine line in loop.Lines)
                        {
                            zMinT = Math.Min(zMinT, line.ptSt.Z);
                            zMaxT = Math.Max(zMaxT, line.ptSt.Z);
                        }
                    }
                    if (Math.Abs(zMinT - zMaxT) < 0.001)
                    {
                        if (Math.Abs(zMin - zMinT) < 0.000001)
                        {
                            foreach (DbLine line in regT.Loops[0].Lines)
                            {
                                List<DbLine> lines = CyvaZa.GMath.LineSegmentOnRegion(line, reg);
                                if (lines.Count > 0)
                                {
                                    regAddList2.Add(regT);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
