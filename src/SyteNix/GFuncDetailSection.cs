/*
 * Turns detail section profiles into plan geometry, and trims overlapping section outlines so each
 * one shows only its uncovered edges. For a detail with a straight or arc break line, the
 * profile's upper lines become closed regions with integer levels, and its lower points become
 * offset lines. Section units and element section lines are clipped by one rule: a line lying on a
 * shared edge is kept whole, otherwise only its part outside the other outline polygon survives,
 * and the survivors feed the next polygon in turn. Existing section-view blocks of a cut line are
 * rebuilt from freshly computed section lines and keep their position, angle, mirroring and other
 * content.
 */
using System;
using System.Collections.Generic;
using CyvaZa;
using GuiDB;
using EBCore;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// Fills three outputs. regs[i] and levels[i] belong to the same top profile line, while
        /// linesDown is independent of them. Only details whose ConPts count is 2 (straight) or 3
        /// (arc) produce anything; any other count returns three empty lists. Profile X values act
        /// as offset distances from the break line, and Y values act as heights.
        /// </summary>
        public static void GetDetailLinesAndLevels(GuiDetail gDet, out List<DbRegion> regs,out List<int> levels,out List<DbLine> linesDown)
        {
            regs = new List<DbRegion>();
            levels = new List<int>();
            linesDown = new List<DbLine>();

            if (gDet.ConPts.Count == 2)
            {// 有折断点
                // A profile line counts as a top line when a vertical ray from its midpoint,
                // 1,000,000 units upward, crosses no other profile line within tolerance 0.01.
                // Lines lying under another line are dropped here.
                List<DbLine> secLines = new List<DbLine>();
                for (int i = 0; i < gDet._gSec.Lines.Count; i++)
                {
                    DbLine checkLine = new DbLine(gDet._gSec.Lines[i].ptMid,gDet._gSec.Lines[i].ptMid.Move(0, 1000000),9);
                    bool canBool = true;

                    for (int j = 0; j < gDet._gSec.Lines.Count; j++)
                    {
                        if (j == i) continue;
                        if (GMath.LiSegmentCross(checkLine, gDet._gSec.Lines[j],0.01) != null)
                        {
                            canBool = false;
                            break;
                        }
                    }

                    if (canBool)
                    {
                        secLines.Add(gDet._gSec.Lines[i]);
                    }
                }

                // 如果有缺少线段，进行弥补
                if (secLines.Count < gDet._gSec.ptsU.Count - 1)
                {
                    // With n upper points there are n-1 intervals, so fewer top lines means some
                    // interval has none. An interval is a gap when no top line's midpoint X lies
                    // within 0.001 of the interval's midpoint X. Example: upper X values 0, 100
                    // and 300 give midpoints 50 and 200; if only the line from 0 to 100 was found,
                    // 200 is recorded as a gap.
                    List<double> gapXList = new List<double>();
                    for (int i = 0; i < gDet._gSec.ptsU.Count - 1; i++)
                    {
                        double xMid = (gDet._gSec.ptsU[i].X + gDet._gSec.ptsU[i+1].X)/2;

                        bool canBool = false;
                        for (int j = 0; j < secLines.Count; j++)
                        {
                            double xMid2 = (secLines[j].ptSt.X + secLines[j].ptEnd.X) / 2;
                            if (Math.Abs(xMid2 - xMid) < 0.001)
                            {
                                canBool = true;
                                break;
                            }
                        }
                        if (!canBool)
                        {
                            gapXList.Add(xMid);
                        }
                    }

                    for (int i = 0; i < gapXList.Count; i++)
                    {
                        // A vertical line through the gap finds lower profile lines under it. A
                        // crossing point counts only if nothing lies above it, which a second
                        // upward ray from that point checks.
                        DbLine checkLine = new DbLine(new DbPt(gapXList[i],-1000000),new DbPt(gapXList[i],1000000), 9);
                        for (int j = 0; j < gDet._gSec.Lines.Count; j++)
                        {
                            if (secLines.Contains(gDet._gSec.Lines[j])) continue;
                            DbPt cPt = GMath.LiSegmentCross(checkLine, gDet._gSec.Lines[j], 0.01);
                            if (cPt == null) continue;
                            DbLine checkLine2 = new DbLine(cPt, cPt.Move(0, 1000000), 9);
                            bool canBool2 = true;
                            for (int k = 0; k < gDet._gSec.Lines.Count; k++)
                            {
                                if (k == j) continue;
                                if (GMath.LiSegmentCross(checkLine2, gDet._gSec.Lines[k], 0.01) != null)
                                {
                                    canBool2 = false;
                                    break;
                                }
                            }
                            if (canBool2)
                            {
                                // The candidate is copied. Every current top line's X span is then
                                // projected vertically onto it and removed with DelOverlapLine, so
                                // only the part not already covered by a top line is added. The
                                // original profile line is left untouched.
                                List<DbLine> orgLine = new List<DbLine>() { gDet._gSec.Lines[j].EleCopy() };
                                List<DbLine> cutLines = new List<DbLine>();

                                foreach (var line in secLines)
                                {
                                    DbPt cPt1 = GMath.LineCrossPt(new DbLine(line.ptSt, line.ptSt.Move(0, 1000), 9), gDet._gSec.Lines[j]);
                                    DbPt cPt2 = GMath.LineCrossPt(new DbLine(line.ptEnd, line.ptEnd.Move(0, 1000), 9), gDet._gSec.Lines[j]);
                                    cutLines.Add(new DbLine(cPt1,cPt2, 9));
                                }

                                GMath.DelOverlapLine(orgLine, cutLines);
                                secLines.AddRange(orgLine);
                            }
                        }
                    }
                }

                for (int i = 0; i < secLines.Count; i++)
                {
                    List<DbLine> cutLines = new List<DbLine>();
                    List<DbPt> pts = new List<DbPt>();

                    // This builds the region for one top line. The break line is offset by the
                    // line's smaller and larger X, which gives the near and far edges of a strip.
                    DbLine offLine = new DbLine(new DbPt(gDet.ConPts[0].X, gDet.ConPts[0].Y), new DbPt(gDet.ConPts[1].X, gDet.ConPts[1].Y), 9);

                    double dist2 = Math.Min(secLines[i].ptSt.X, secLines[i].ptEnd.X);
                    double dist3 = Math.Max(secLines[i].ptSt.X, secLines[i].ptEnd.X);

                    DbLine offLine2 = GMath.LineOffset(offLine, false, dist2);
                    DbLine offLine3 = GMath.LineOffset(offLine, false, dist3);

                    // Each edge's start and end are moved by the offset distance times the tangent
                    // of the start or end angle, so the strip's short sides follow the slanted end
                    // lines. Example: an offset of 500 with StLineAng 45 moves the start by 500,
                    // while an angle of 0 moves it by 0.
                    DbPt offLinePt3 = GMath.GetPtOutLine(offLine2, true, dist2 * Math.Tan(gDet.StLineAng * Math.PI / 180));
                    offLine2 = new DbLine(new DbPt(offLinePt3.X, offLinePt3.Y), offLine2.ptEnd, 9);
                    offLinePt3 = GMath.GetPtOutLine(offLine2, false, dist2 * Math.Tan(gDet.EndLineAng * Math.PI / 180));
                    offLine2 = new DbLine(offLine2.ptSt, new DbPt(offLinePt3.X, offLinePt3.Y), 9);

                    offLinePt3 = GMath.GetPtOutLine(offLine3, true, dist3 * Math.Tan(gDet.StLineAng * Math.PI / 180));
                    offLine3 = new DbLine(new DbPt(offLinePt3.X, offLinePt3.Y), offLine3.ptEnd, 9);
                    offLinePt3 = GMath.GetPtOutLine(offLine3, false, dist3 * Math.Tan(gDet.EndLineAng * Math.PI / 180));
                    offLine3 = new DbLine(offLine3.ptSt, new DbPt(offLinePt3.X, offLinePt3.Y), 9);

                    // The four sides are ordered near edge, end connector, far edge reversed, then
                    // start connector. This lets them chain end to start into one closed loop for
                    // the region.
                    cutLines.Add(offLine2);
                    cutLines.Add(new DbLine(offLine2.ptEnd.X, offLine2.ptEnd.Y, 0.0, offLine3.ptEnd.X, offLine3.ptEnd.Y, 0.0,9));
                    cutLines.Add(new DbLine(offLine3.ptEnd.X, offLine3.ptEnd.Y, 0.0, offLine3.ptSt.X, offLine3.ptSt.Y,0.0,9));
                    cutLines.Add(new DbLine(offLine3.ptSt.X, offLine3.ptSt.Y, 0.0, offLine2.ptSt.X, offLine2.ptSt.Y, 0.0,9));
                    DbRegion reg = new DbRegion(new DbLoop(cutLines));

                    regs.Add(reg);
                    // The level is the top line's midpoint height truncated to int, plus the
                    // integer mean of the two offsets. The 0.001 nudge keeps a height like
                    // 2999.9995 from truncating to 2999. Example: midpoint Y 3000 with offsets 100
                    // and 201 gives 3000 + 150 = 3150, because (100+201)/2 is integer division.
                    levels.Add((int)(secLines[i].ptMid.Y + 0.001) + (gDet.stOffset + gDet.endOffset)/2);
                }

                // 切图层下部线段
                DbLine offLineDown = new DbLine(new DbPt(gDet.ConPts[0].X, gDet.ConPts[0].Y), new DbPt(gDet.ConPts[1].X, gDet.ConPts[1].Y), 9);

                // Each lower profile point becomes one line: the break line offset by the point's
                // X, with the same end-angle adjustment as the regions. Pen 49 and a pIndex
                // derived from the line's length are set on it.
                for (int i = 0; i < gDet._gSec.ptsD.Count; i++)
                {
                    DbLine offLine22 = GMath.LineOffset(offLineDown, false, gDet._gSec.ptsD[i].X);
                    DbPt offLinePt32 = GMath.GetPtOutLine(offLine22, true, gDet._gSec.ptsD[i].X * Math.Tan(gDet.StLineAng * Math.PI / 180));
                    offLine22 = new DbLine(new DbPt(offLinePt32.X, offLinePt32.Y), offLine22.ptEnd, 9);
                    offLinePt32 = GMath.GetPtOutLine(offLine22, false, gDet._gSec.ptsD[i].X * Math.Tan(gDet.EndLineAng * Math.PI / 180));
                    offLine22 = new DbLine(offLine22.ptSt, new DbPt(offLinePt32.X, offLinePt32.Y), 9);

                    offLine22.penIndex = 49;
                    offLine22.pIndex = GetPIndex(offLine22.GetLong());
                    linesDown.Add(offLine22);
                }
            }
            else if (gDet.ConPts.Count == 3)
            {// 弧线折断
                // For an arc break, top lines are chosen with the same upward-ray test as in the
                // straight case.
                List<DbLine> secLines = new List<DbLine>();


                for (int i = 0; i < gDet._gSec.Lines.Count; i++)
                {
                    DbLine checkLine = new DbLine(gDet._gSec.Lines[i].ptMid, gDet._gSec.Lines[i].ptMid.Move(0, 1000000), 9);
                    bool canBool = true;

                    for (int j = 0; j < gDet._gSec.Lines.Count; j++)
                    {
                        if (j == i) continue;
                        if (GMath.LiSegmentCross(checkLine, gDet._gSec.Lines[j], 0.01) != null)
                        {
                            canBool = false;
                            break;
                        }
                    }

                    if (canBool)
                    {
                        secLines.Add(gDet._gSec.Lines[i]);
                    }
                }

                // 如果有缺少线段，进行弥补
                if (secLines.Count < gDet._gSec.ptsU.Count - 1)
                {
                    // Gaps are found as in the straight case. A hidden line found under a gap is
                    // added whole, without trimming away the spans already covered by top lines.
                    List<double> gapXList = new List<double>();
                    for (int i = 0; i < gDet._gSec.ptsU.Count - 1; i++)
                    {
                        double xMid = (gDet._gSec.ptsU[i].X + gDet._gSec.ptsU[i + 1].X) / 2;

                        bool canBool = false;
                        for (int j = 0; j < secLines.Count; j++)
                        {
                            double xMid2 = (secLines[j].ptSt.X + secLines[j].ptEnd.X) / 2;
                            if (Math.Abs(xMid2 - xMid) < 0.001)
                            {
                                canBool = true;
                                break;
                            }
                        }
                        if (!canBool)
                        {
                            gapXList.Add(xMid);
                        }
                    }

                    for (int i = 0; i < gapXList.Count; i++)
                    {
                        DbLine checkLine = new DbLine(new DbPt(gapXList[i], -1000000), new DbPt(gapXList[i], 1000000), 9);
                        for (int j = 0; j < gDet._gSec.Lines.Count; j++)
                        {
                            if (secLines.Contains(gDet._gSec.Lines[j])) continue;
                            DbPt cPt = GMath.LiSegmentCross(checkLine, gDet._gSec.Lines[j], 0.01);
                            if (cPt == null) continue;
                            DbLine checkLine2 = new DbLine(cPt, cPt.Move(0, 1000000), 9);
                            bool canBool2 = true;
                            for (int k = 0; k < gDet._gSec.Lines.Count; k++)
                            {
                                if (k == j) continue;
                                if (GMath.LiSegmentCross(checkLine2, gDet._gSec.Lines[k], 0.01) != null)
                                {
                                    canBool2 = false;
                                    break;
                                }
                            }
                            if (canBool2)
                            {
                                secLines.Add(gDet._gSec.Lines[j]);
                            }
                        }
                    }
                }

                // The three control points define an arc break line. LineArcOffset yields offset
                // arcs at each X distance, and no end-angle adjustment is applied.
                DbLine offLine = new DbLine(new DbPt(gDet.ConPts[0].X, gDet.ConPts[0].Y), new DbPt(gDet.ConPts[1].X, gDet.ConPts[1].Y), new DbPt(gDet.ConPts[2].X, gDet.ConPts[2].Y), 9);
                for (int i = 0; i <secLines.Count; i++)
                {
                    List<DbLine> cutLines = new List<DbLine>();
                    List<DbPt> pts = new List<DbPt>();
                    
                    double dist2 = Math.Min(secLines[i].ptSt.X, secLines[i].ptEnd.X);
                    double dist3 = Math.Max(secLines[i].ptSt.X, secLines[i].ptEnd.X);

                    DbLine offLine2 = GMath.LineArcOffset(offLine, false, dist2);
                    DbLine offLine3 = GMath.LineArcOffset(offLine, false, dist3);

                    // When either offset can't be made, the method returns at once. Regions and
                    // levels already added stay in the outputs, and no lower lines are built.
                    if (offLine2 == null || offLine3 == null) return;

                    cutLines.Add(offLine2);
                    cutLines.Add(new DbLine(offLine2.ptEnd.X, offLine2.ptEnd.Y, 0.0, offLine3.ptEnd.X, offLine3.ptEnd.Y, 0.0,9));
                    // The far arc is rebuilt from end to start through its midpoint, so the loop
                    // runs near arc, connector, far arc backwards, connector.
                    cutLines.Add(new DbLine(new DbPt(offLine3.ptEnd.X, offLine3.ptEnd.Y), new DbPt(offLine3.ptSt.X, offLine3.ptSt.Y), new DbPt(offLine3.ptMid.X, offLine3.ptMid.Y),9));
                    cutLines.Add(new DbLine(offLine3.ptSt.X, offLine3.ptSt.Y, 0.0, offLine2.ptSt.X, offLine2.ptSt.Y, 0.0,9));
                    DbRegion reg = new DbRegion(new DbLoop(cutLines));

                    regs.Add(reg);
                    // Same level rule as the straight case but without the 0.001 nudge, so a
                    // height just under an integer truncates down.
                    levels.Add((int)(secLines[i].ptMid.Y) + (gDet.stOffset + gDet.endOffset)/2);
                }

                // 切图层下部线段
                for (int i = 0; i < gDet._gSec.ptsD.Count; i++)
                {
                    // A lower line whose arc offset fails is skipped rather than ending the
                    // method.
                    DbLine offLine22 = GMath.LineArcOffset(offLine, false, gDet._gSec.ptsD[i].X);
                    if(offLine22 != null)
                    {
                        offLine22.penIndex = 49;
                        offLine22.pIndex = GetPIndex(offLine22.GetLong());
                        linesDown.Add(offLine22);
                    }
                }
            }
        }
        /// <summary>
        /// Trims secUnit first, then re-trims every non-deleted section unit whose area crosses it,
        /// so both sides of each overlap are updated. Each neighbour's trim runs its own overlap
        /// search, and that search includes secUnit.
        /// </summary>
        public static void CutDetSecUnitAndOthers(EBDB EbDb,GuiDetSecUnit secUnit)
        {
            CutDetSecUnit(EbDb, secUnit);

            List<DbElement> detCrossList = new List<DbElement>();
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele is GuiDetSecUnit &&!ele.ifBeDel && ele.UniqueId != secUnit.UniqueId)
                {
                    if(secUnit.EleArea.IfCross(ele.EleArea))
                    {
                        detCrossList.Add(ele);
                    }
                }
            }
            if (detCrossList.Count == 0) return;

            List<GuiDetSecUnit> secUnitCrossList = new List<GuiDetSecUnit>();

            foreach (var item in detCrossList)
            {
                secUnitCrossList.Add(item as GuiDetSecUnit);
            }

            for (int i = 0; i < secUnitCrossList.Count; i++)
            {
                CutDetSecUnit(EbDb, secUnitCrossList[i]);
            }
        }

        /// <summary>
        /// Replaces secUnit.Lines with its full outline minus the parts covered by overlapping
        /// section units. When nothing overlaps, the unit is only regenerated by Activate.
        /// </summary>
        public static void CutDetSecUnit(EBDB EbDb,GuiDetSecUnit secUnit)
        {
            List<DbLine> sLines = new List<DbLine>();

            List<DbElement> detCrossList = new List<DbElement>();
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele is GuiDetSecUnit && !ele.ifBeDel && ele.UniqueId != secUnit.UniqueId)
                {
                    if (secUnit.EleArea.IfCross(ele.EleArea))
                    {
                        detCrossList.Add(ele);
                    }
                }
            }

            if (detCrossList.Count == 0)
            {
                secUnit.Activate();
                return;
            }

            // A copy is activated to rebuild the full, untrimmed outline. Its line start points
            // form this unit's own polygon sptsU, and orgLines holds detached copies of its sides
            // for clipping.
            GuiDetSecUnit orgDetSec = secUnit.EleCopy(true) as GuiDetSecUnit;
            orgDetSec.Activate();

            List<DbPt> sptsU = new List<DbPt>();
            List<DbLine> orgLines = new List<DbLine>();
            foreach (var item in orgDetSec.Lines)
            {
                sptsU.Add(new DbPt(item.ptSt.X,item.ptSt.Y));
            }
            foreach (var item in orgDetSec.Lines)
            {
                orgLines.Add(new DbLine(item.ptSt.X,item.ptSt.Y,0,item.ptEnd.X,item.ptEnd.Y,0,9));
            }

            List<GuiDetSecUnit> secUnitCrossList = new List<GuiDetSecUnit>();

            foreach (var item in detCrossList)
            {
                secUnitCrossList.Add(item as GuiDetSecUnit);
            }

            foreach (var detSec in secUnitCrossList)
            {
                sLines.Clear();
                // Each neighbour is also copied and activated, so clipping uses its complete
                // outline rather than lines it may already have had trimmed. A neighbour with no
                // lines is ignored.
                GuiDetSecUnit detSec2 = detSec.EleCopy(true) as GuiDetSecUnit;
                detSec2.Activate();

                if (detSec2.Lines.Count == 0) continue;

                List<DbPt> detPts = new List<DbPt>();
                foreach (var item in detSec2.Lines)
                {
                    detPts.Add(new DbPt(item.ptSt.X,item.ptSt.Y));
                }

                // A side lying on the neighbour's boundary is kept whole when IfLineIsSideOfTwoPts
                // holds for the two polygons; otherwise only its parts outside the neighbour
                // remain. A side off the boundary keeps its outside parts. The survivors replace
                // orgLines, so each neighbour clips what the earlier ones left.
                foreach (var line in orgLines)
                {
                    if (GMath.IfLineOnPolygon(line, detPts))
                    {
                        if (GMath.IfLineIsSideOfTwoPts(line,detPts,sptsU))
                        {
                            sLines.Add(line);
                        }
                        else
                        {
                            List<DbLine> sectionOut = GMath.LineSegmentOutPolygon(line, detPts);
                            if (sectionOut != null)
                            {
                                sLines.AddRange(sectionOut);
                            }
                        }
                    }
                    else
                    {
                        List<DbLine> sectionOut = GMath.LineSegmentOutPolygon(line,detPts);
                        if (sectionOut.Count < 1) continue;

                        sLines.AddRange(sectionOut);
                    }
                }

                orgLines.Clear();
                orgLines.AddRange(sLines);
            }
            sLines = orgLines;

            secUnit.Lines.Clear();

            // When nothing survives, the unit is regenerated with Activate and every line gets pen
            // 50, so the unit is not left empty.
            if (sLines.Count == 0)
            {
                secUnit.Activate();

                foreach (var line in secUnit.Lines)
                {
                    line.penIndex = 50;
                }
            }
            else if (sLines.Count == 1)
            {
                // A single surviving line that lies along a neighbour's line at both ends, within
                // 0.01, is treated like no survivors: the unit is regenerated and marked with pen
                // 50. Otherwise the lone line is kept.
                bool chaijieOrNew = false;
                foreach (var item in secUnitCrossList)
                {
                    foreach (var line in item.Lines)
                    {
                        if (GMath.IfOn(line, sLines[0].ptSt, 0.01) && GMath.IfOn(line, sLines[0].ptEnd, 0.01))
                        {
                            secUnit.Activate();

                            foreach (var line2 in secUnit.Lines)
                            {
                                line2.penIndex = 50;
                            }

                            chaijieOrNew = true;
                            break;
                        }
                    }
                    if (chaijieOrNew) break;
                }
                if (!chaijieOrNew) secUnit.Lines.AddRange(sLines);
            }
            else
            {
                secUnit.Lines.AddRange(sLines);
            }
        }

        /// <summary>
        /// Returns the section lines of ele at the cut line, clipped by the sections of every other
        /// non-deleted element in elesList. Each element that has section loops replaces the
        /// working list with its clipped result. Elements with none leave the list unchanged,
        /// because the helper returns null for them.
        /// </summary>
        public static List<DbLine> LinesIntersectAll(GuiView gView, DbElement ele, List<List<DbElement>> elesList, DbLine line, DbPt pts1, int gLevel)
        {
            // All section loops of ele are flattened into one working list of lines.
            List<List<DbLine>>  linesOfEleSection = LinesOfEleSection(line, ele, pts1, gView, gLevel);            

            List<DbLine> lines = new List<DbLine>();
            foreach (var ele_lines in linesOfEleSection)
            {
                lines.AddRange(ele_lines);
            }

            // The loop structure of ele is kept apart from the flat list. The clip uses each
            // loop's vertices as ele's polygon in the shared-edge test.
            List<List<DbLine>> linesOlist = LinesOfEleSection(line, ele, pts1, gView, gLevel);
            foreach (var eles in elesList)
            {
                foreach (var ele2 in eles)
                {
                    if (ele2.ifBeDel) continue;
                    if (ele == ele2) continue;
                    List<DbLine> cutLines = LinesIntersectEleSection(linesOlist, line, lines, ele2, pts1, gView, gLevel);
                    if (cutLines != null) lines = cutLines;
                }
            }
            return lines;
        }

        /// <summary>
        /// Clips lines against the section loops of ele, using the same rule as section units: keep
        /// shared edges, otherwise keep outside parts. Returns null when ele has no section at this
        /// cut. If linesOrginList is empty, the input lines come back unchanged in a new list.
        /// </summary>
        public static List<DbLine> LinesIntersectEleSection(List<List<DbLine>> linesOrginList, DbLine line, List<DbLine> lines, DbElement ele, DbPt pts1, GuiView gView, int gLevel)
        {
            List<DbLine> orgList = new List<DbLine>();
            orgList.AddRange(lines);

            List<DbLine> sLines = new List<DbLine>();

            List<List<DbLine>> linesList2 = LinesOfEleSection(line, ele, pts1, gView, gLevel);

            if (linesList2.Count == 0) return null;

            foreach (var lines1 in linesOrginList)
            {
                List<DbPt> pts1_1 = new List<DbPt>();
                foreach (var item1 in lines1)
                {
                    pts1_1.Add(new DbPt(item1.ptSt.X,item1.ptSt.Y));
                }
                foreach (var lines2 in linesList2)
                {
                    List<DbPt> pts2 = new List<DbPt>();
                    foreach (var item2 in lines2)
                    {
                        pts2.Add(new DbPt(item2.ptSt.X, item2.ptSt.Y));
                    }

                    // Loops with fewer than three vertices can't form a polygon and are skipped.
                    if (pts2.Count < 3) continue;

                    foreach (var line1 in orgList)
                    {
                        if (GMath.IfLineOnPolygon(line1, pts2))
                        {
                            if (GMath.IfLineIsSideOfTwoPts(line1, pts2, pts1_1))
                            {
                                sLines.Add(line1);
                            }
                            else
                            {
                                List<DbLine> sectionOut = GMath.LineSegmentOutPolygon(line1, pts2);
                                if (sectionOut != null)
                                {
                                    sLines.AddRange(sectionOut);
                                }
                            }
                        }
                        else
                        {
                            List<DbLine> sectionOut = GMath.LineSegmentOutPolygon(line1, pts2);
                            if (sectionOut.Count < 1) continue;

                            sLines.AddRange(sectionOut);
                        }
                    }
                    // The clip result becomes the input for the next pair of loops, so clipping
                    // accumulates over every pairing of an original loop with an other loop.
                    orgList.Clear();
                    orgList.AddRange(sLines);
                    sLines.Clear();
                }
            }
            return orgList;
        }
        /// <summary>
        /// Rebuilds every section-view block tied to gCutline in all views. Nothing happens unless
        /// at least one such block exists.
        /// </summary>
        public static void redrawSection(EBDB EbDb,GuiCutline gCutline)
        {
            bool cutExist = false;
            List<GuiView> viewList = EbDb.GProject.GetViewList();
            for (int i = 0; i < viewList.Count; i++)
            {
                for (int j = 0; j < viewList[i].GElements.Count; j++)
                {
                    if (viewList[i].GElements[j].ifBeDel) continue;
                    ElementBlock eBlock = new ElementBlock();
                    if (viewList[i].GElements[j] is ElementBlock)
                    {
                        eBlock = viewList[i].GElements[j] as ElementBlock;
                    }
                    else
                    {
                        continue;
                    }
                    // The block name is a fixed prefix plus the cut line's name without its first
                    // three characters, repeated on both sides of a hyphen. Substring(3, ...)
                    // throws for names shorter than three characters. Example: a three-letter name
                    // followed by "1" gives the prefix + "1-1".
                    if (eBlock.Name == "剖面图" + gCutline.Name.Substring(3, gCutline.Name.Length - 3) + "-" + gCutline.Name.Substring(3, gCutline.Name.Length - 3))
                    {
                        cutExist = true;
                        break;
                    }
                }
                if (cutExist) break;
            }

            if (!cutExist) return;

            // One list per view collects the new blocks. They are added after the scan, so no
            // view's element list changes while it is being iterated.
            List<List<DbElement>> eleList = new List<List<DbElement>>();
            for (int i = 0; i < viewList.Count; i++)
            {
                eleList.Add(new List<DbElement>());
            }

            // Section lines are computed at the origin (0,0) and later shifted into each block.
            List<DbLine> secLines = GetSectionLines(EbDb, gCutline, new DbPt(0,0));

            // This finds the anchor point. xMid is halfway between the lines' smallest and largest
            // X, and yMid is 1000 below the lowest Y, because yMax ends up holding the minimum of
            // all Y values. With no lines, the anchor stays at (0,0).
            double xMid = 0, yMid = 0;
            if (secLines.Count != 0)
            {
                double yMax = secLines[0].ptSt.Y, xMin = secLines[0].ptSt.X, xMax = secLines[0].ptSt.X;
                foreach (var line in secLines)
                {
                    yMax = Math.Min(Math.Min(yMax, line.ptSt.Y), line.ptEnd.Y);
                    xMin = Math.Min(Math.Min(xMin, line.ptSt.X), line.ptEnd.X);
                    xMax = Math.Max(Math.Max(xMax, line.ptSt.X), line.ptEnd.X);
                }

                xMid = (xMin + xMax)/ 2;
                yMid = yMax - 1000;
            }

            for (int i = 0; i < viewList.Count; i++)
            {
                for (int j = 0; j < viewList[i].GElements.Count; j++)
                {
                    if (viewList[i].GElements[j].ifBeDel) continue;
                    ElementBlock eBlock = new ElementBlock();
                    if (viewList[i].GElements[j] is ElementBlock)
                    {
                        eBlock = viewList[i].GElements[j] as ElementBlock;
                    }
                    else
                    {
                        continue;
                    }

                    if (eBlock.Name == "剖面图" + gCutline.Name.Substring(3, gCutline.Name.Length - 3) + "-" + gCutline.Name.Substring(3, gCutline.Name.Length - 3))
                    {
                        List<DbElement> ele2List = new List<DbElement>();
                        // Shifting by the insertion point minus the anchor places the anchor on
                        // the block's insertion point. Example: insertion (5000, 2000) and anchor
                        // (300, -1000) give an offset of (4700, 3000).
                        double xOff = eBlock.ConPts[0].X - xMid, yOff = eBlock.ConPts[0].Y - yMid;
                        foreach (var line in secLines)
                        {
                            GuiLine gl = new GuiLine(new DbPt(line.ptSt.X + xOff,line.ptSt.Y + yOff), new DbPt(line.ptEnd.X + xOff,line.ptEnd.Y + yOff),line.penIndex);
                            gl.Activate();
                            ele2List.Add(gl);
                        }
                        // The old block is exploded. Lines with pen 60 or 61 are dropped, and the
                        // rest is carried into the new block. The index steps back after each
                        // removal so the element that moves into that slot isn't skipped.
                        List<DbElement> elesE = ExplodeBlock(eBlock, true);

                        for (int k = 0; k < elesE.Count; k++)
                        {
                            if (elesE[k] is GuiLine)
                            {
                                GuiLine secGl = elesE[k] as GuiLine;
                                if (secGl.penIndex == 60 || secGl.penIndex == 61)
                                {
                                    elesE.Remove(secGl);
                                    k--;
                                }
                            }
                        }

                        // The new lines get the block's rotation about the insertion point. For a
                        // mirrored block they are also mirrored across the vertical through the
                        // insertion point, rotated by the block angle.
                        foreach (var ele in ele2List)
                        {
                            ele.EleMove_r(eBlock.ConPts[0],eBlock.Ang * Math.PI / 180);
                            if (eBlock.ifMirror)
                            {
                                DbLine mLine = GMath.LineRotate(eBlock.ConPts[0], new DbLine(eBlock.ConPts[0], new DbPt(eBlock.ConPts[0].X,eBlock.ConPts[0].Y+1000), 9), eBlock.Ang * Math.PI / 180);
                                ele.EleMove_m(mLine);
                            }
                        }

                        ele2List.AddRange(elesE);
                        foreach (var ele in ele2List)
                        {
                            ele.Activate();
                        }
                        // The replacement block keeps the old insertion point, name, angle and
                        // mirror flag. ifAllowSameName is true only while Name is assigned, and
                        // false afterwards.
                        ElementBlock newEleBlock = new ElementBlock(new DbPt(eBlock.ConPts[0].X,eBlock.ConPts[0].Y),ele2List);
                        newEleBlock.ifAllowSameName = true;
                        newEleBlock.Name = eBlock.Name;
                        newEleBlock.ifAllowSameName = false;
                        newEleBlock.Ang = eBlock.Ang;
                        newEleBlock.ifMirror = eBlock.ifMirror;
                        newEleBlock.Activate();

                        eleList[i].Add(newEleBlock);

                        // The old block is only flagged as deleted. The new block is added to the
                        // same view after the scan.
                        eBlock.ifBeDel = true;
                    }
                }
            }

            for (int i = 0; i < viewList.Count; i++)
            {
                if (eleList[i].Count == 0) continue;
                viewList[i].AddElement(eleList[i]);
            }

            EbDb.UIReDrawAll(true);
        }
    }
}
