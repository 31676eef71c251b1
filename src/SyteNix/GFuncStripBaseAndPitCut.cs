/*
 * Rebuilds the drawn outline lines of a strip foundation (CutStripBase) or a foundation pit
 * (CutBasePit) from the other foundation elements that overlap it in the active 2D view. Both
 * methods follow the same path. They gather overlapping plates, single bases, strip bases and
 * pits. They return early after Activate when nothing overlaps or when the element's level exceeds
 * the lowest plate level. Otherwise they build a plate outer region, collect horizontal regions
 * for every lower element, cut each of the element's own regions against them with
 * CutBasePlateOutReg and CutTwoBaseRegs, and trim the resulting segments. Last, they replace the
 * element's Lines and refresh its area with CalEleArea; the pit version also adds its edge
 * rectangle and optional break lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
using EBCore;
using CyvaZa;

namespace SyteNix
{
    static public partial class GFunc
    {
        #region 支撑构件

        /// <summary>
        /// Writes its whole result into sBase: it replaces sBase.Lines, restyles them when plates
        /// lie below, and recomputes sBase's area at the end. Other elements are only read, apart
        /// from copies taken of plate-loop lines.
        /// </summary>
        static public void CutStripBase(EBDB EbDb, GuiStripBase sBase)
        {
            //查找交线
            List<GuiBasePlate> bPlates = new List<GuiBasePlate>();//基础平板
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();//单独基础
            List<GuiStripBase> stBases = new List<GuiStripBase>();//条形基础
            List<GuiBasePit> bPits = new List<GuiBasePit>();//基础坑

            // Elements flagged deleted, or whose EleArea does not cross sBase.EleArea, are skipped
            // before any type test. The type tests form an if/else chain, so an element can land
            // in at most one of the four lists.
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel)
                    continue;
                if (!ele.EleArea.IfCross(sBase.EleArea))
                    continue;
                if (ele is GuiBasePlate)
                {
                    GuiBasePlate plateTemp = ele as GuiBasePlate;
                    // The two nested ifs act as an AND: a plate is dropped only when both side
                    // lines test as out of its _reg. If either side line is not out, the plate is
                    // kept.
                    if (GMath.IfLineOutRegion(sBase.Lines[0], plateTemp._reg))//前边在基础平板外
                        if (GMath.IfLineOutRegion(sBase.Lines[2], plateTemp._reg))//后边在基础平板外
                            continue;
                    bPlates.Add(plateTemp);
                }
                else if (ele is GuiSingleBase)
                {
                    GuiSingleBase singleTemp = ele as GuiSingleBase;
                    sBases.Add(singleTemp);
                }
                else if (ele is GuiStripBase)
                {
                    GuiStripBase stripTemp = ele as GuiStripBase;
                    // The view list also contains sBase itself, so it is excluded here by
                    // UniqueId.
                    if (sBase.UniqueId == ele.UniqueId) //同一对象
                        continue;
                    // A strip is skipped only when ConPts[0] matches ConPts[0] and ConPts[1]
                    // matches ConPts[1], each within 0.01. A strip with the same axis drawn in
                    // reverse order does not match this test.
                    if (GMath.IfOverlap(stripTemp.ConPts[0], sBase.ConPts[0], 0.01) &&
                        GMath.IfOverlap(stripTemp.ConPts[1], sBase.ConPts[1], 0.01))//轴线重合
                        continue;
                    stBases.Add(stripTemp);
                }
                else if (ele is GuiBasePit)
                {
                    GuiBasePit pitTemp = ele as GuiBasePit;
                    bPits.Add(pitTemp);
                }
            }

            // With no overlapping element of any kind, Activate is called and the method returns
            // before sBase.Lines is cleared.
            if (bPlates.Count == 0 && sBases.Count == 0 && stBases.Count == 0 && bPits.Count == 0)//没有
            {
                sBase.Activate();
                return;
            }

            if (bPlates.Count > 0)
            {
                double minPlateLevel = bPlates[0].Level * 1000;
                foreach (var bPlate in bPlates)
                {
                    minPlateLevel = Math.Min(minPlateLevel, bPlate.Level * 1000);
                }
                // Example: strip Level 0.5 and lowest plate Level 0.3 give 500 - 300 = 200 >
                // 0.000001, so the strip is activated, its lines get pen 7, and the cut is
                // skipped. Equal levels fall through to the cut.
                if (sBase.Level * 1000 - minPlateLevel > 0.000001)//基础顶在基础平板低下
                {
                    sBase.Activate();
                    // The pen index is set after Activate, on whatever lines sBase holds once
                    // Activate has run.
                    foreach (var sLine in sBase.Lines)
                        sLine.penIndex = 7;
                    return;
                }
            }

            DbRegion plateOutReg = null;
            if (bPlates.Count > 0)
            {
                // A second pass widens the plate set. Plates that cross by EleArea but were
                // rejected by the side-line test are added when their out region crosses the
                // strip's out region. Plates already in the list are skipped by Contains, so none
                // is added twice.
                DbRegion stripReg = GetStripBaseOutRegion(EbDb, sBase);
                foreach (var ele in EbDb.ActivView2D.GView.GElements)//加入交叉的基础平板
                {
                    if (ele.ifBeDel)
                        continue;
                    if (!(ele is GuiBasePlate))
                        continue;
                    if (!ele.EleArea.IfCross(sBase.EleArea))//没交叉
                        continue;
                    GuiBasePlate bPlate = ele as GuiBasePlate;
                    if (bPlates.Contains(bPlate))
                        continue;
                    DbRegion plateReg = GetBasePlateOutRegion(EbDb, bPlate);
                    if (GMath.IfTwoRegionCross(stripReg, plateReg))
                        bPlates.Add(bPlate);
                }
                // The bottom height passed on is Level*1000 - H1; for example, Level 0.5 with H1
                // 300 gives 200.
                plateOutReg = GetBaseOutRegion(EbDb, stripReg, bPlates, sBase.Level * 1000 - sBase.H1);
            }

            List<List<DbRegion>> bBaseHoriRegs = new List<List<DbRegion>>();//与sBase交的下部构造平面区域
            List<DbElement> bBaseObjs = new List<DbElement>();//对应下部构造
            foreach (var bPlate in bPlates)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                GetBasePlateLines(EbDb, bPlate, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(bPlate as DbElement);
            }

            foreach (var sBaseP in sBases)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                if (bPlates.Count == 0)//没有基础平板，采用顶线
                    GetSingleBaseTopLines(EbDb, sBaseP, out linesTemp);
                else //有基础平板
                    GetSingleBaseLines(EbDb, sBaseP, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(sBaseP as DbElement);
            }

            foreach (var sBaseP in stBases)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                if (bPlates.Count == 0)//没有基础平板，采用顶线
                    GetStripBaseTopLines(EbDb, sBaseP, out linesTemp);
                else //有基础平板
                    GetStripBaseLines(EbDb, sBaseP, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(sBaseP as DbElement);
            }

            foreach (var sBaseP in bPits)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                if (bPlates.Count == 0)//没有基础平板，采用顶线
                    GetBasePitTopLines(EbDb, sBaseP, out linesTemp);
                else //有基础平板
                    GetBasePitLines(EbDb, sBaseP, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(sBaseP as DbElement);
            }

            //获得当前基础区域
            List<DbRegion> sBaseHoriRegs = new List<DbRegion>();
            if (bPlates.Count == 0)
                GetStripBaseTopLines(EbDb, sBase, out sBaseHoriRegs);
            else
                GetStripBaseLines(EbDb, sBase, out sBaseHoriRegs);
            //sBase与下部基础构造作切割
            List<List<DbLine>> allLines = new List<List<DbLine>>();
            DbRegion plateOutLoop = new DbRegion();
            // Collects the lower elements whose cuts added entries to regAddRef; their lines are
            // used at the end to delete overlapping lines.
            List<DbElement> plateCross = new List<DbElement>();
            for (int i = 0; i < sBaseHoriRegs.Count; i++)
            {
                DbRegion sBaseRegTemp = sBaseHoriRegs[i];
                // The Z range is taken from ptSt.Z of every line in every loop; end points are not
                // examined. The region must have at least one loop with one line, or indexing
                // Loops[0].Lines[0] throws.
                double minZ = sBaseRegTemp.Loops[0].Lines[0].ptSt.Z, maxZ = sBaseRegTemp.Loops[0].Lines[0].ptSt.Z;
                foreach (var loopTemp in sBaseRegTemp.Loops)
                {
                    foreach (var lineTemp in loopTemp.Lines)
                    {
                        minZ = Math.Min(minZ, lineTemp.ptSt.Z);
                        maxZ = Math.Max(maxZ, lineTemp.ptSt.Z);
                    }
                }
                // The three result lists are created fresh for each own region; only plateOutLoop
                // carries over between iterations.
                List<DbRegion> regCutRes1 = new List<DbRegion>();//切割后的差集区域
                List<DbRegion> regAddRef = new List<DbRegion>();//切割后的求解区域
                List<DbRegion> regCutRes2 = new List<DbRegion>();//切割后的交集区域
                if (bPlates.Count > 0)
                {
                    if (plateOutReg != null)
                    {
                        CutBasePlateOutReg(sBaseRegTemp, minZ, maxZ, plateOutReg, ref regCutRes1, ref plateOutLoop);
                    }
                }
                for (int j = 0; j < bBaseHoriRegs.Count; j++)
                {
                    // resCount snapshots regAddRef before element j's regions are cut, so a growth
                    // shows element j contributed. For example, a count of 2 before and 3 after
                    // records bBaseObjs[j] once in plateCross.
                    int resCount = regAddRef.Count;
                    for (int k = 0; k < bBaseHoriRegs[j].Count; k++)
                    {
                        CutTwoBaseRegs(sBaseRegTemp, minZ, maxZ, bBaseHoriRegs[j][k], ref regCutRes1, ref regAddRef, ref regCutRes2);
                    }
                    if (regAddRef.Count > resCount)
                    {
                        if (!plateCross.Contains(bBaseObjs[j]))
                            plateCross.Add(bBaseObjs[j]);
                    }
                }

                //处理regCutRes1
                if (regCutRes1.Count > 0)
                    sBaseRegTemp = GMath.GetSubtractRegion(sBaseRegTemp, regCutRes1);
                //处理plateOutLoop
                if (plateOutLoop.Loops.Count > 0)
                {
                    // GetSubtractRegion may yield null, so the result is checked before the second
                    // subtraction and again before lines are taken. regCutRes1 is always
                    // subtracted before plateOutLoop.
                    if (sBaseRegTemp != null)
                        sBaseRegTemp = GMath.GetSubtractRegion(sBaseRegTemp, plateOutLoop);
                }
                //求并集,平面区域与射入边界相交
                allLines.Add(new List<DbLine>());
                // allLines receives a new list on every iteration, even when the region became
                // null, so allLines[i] stays aligned with region i.
                if (sBaseRegTemp != null)
                {
                    for (int j = 0; j < sBaseRegTemp.Loops.Count; j++)
                        allLines[i].AddRange(sBaseRegTemp.Loops[j].Lines);
                    // Each regIn reworks the output of the previous one. Only the pieces that
                    // LineSegmentOutRegion and LineSegmentOnRegion return for regIn are kept, and
                    // any other part of a line is dropped.
                    foreach (var regIn in regAddRef)
                    {
                        List<DbLine> tempIn = new List<DbLine>();
                        foreach (var lin in allLines[i])
                        {
                            tempIn.AddRange(GMath.LineSegmentOutRegion(lin, regIn));
                        }
                        foreach (var lin in allLines[i])
                        {
                            tempIn.AddRange(GMath.LineSegmentOnRegion(lin, regIn));
                        }
                        allLines[i].Clear();
                        allLines[i].AddRange(tempIn);
                    }
                    // For regCutRes2, only the LineSegmentOutRegion pieces are kept; no on-region
                    // pieces are added back, unlike the regAddRef pass.
                    foreach (var regOut in regCutRes2)
                    {
                        List<DbLine> tempOut = new List<DbLine>();
                        foreach (var lin in allLines[i])
                        {
                            tempOut.AddRange(GMath.LineSegmentOutRegion(lin, regOut));
                        }
                        allLines[i].Clear();
                        allLines[i].AddRange(tempOut);
                    }
                }
            }
            //添加线
            sBase.Lines.Clear();
            // Lines are cleared only after all regions are computed, because the own regions were
            // derived from sBase earlier. When a plate outer region exists, any line lying on it
            // is left out.
            if (plateOutReg != null)//下部存在平板，将落在Reg里的部分去除
            {
                foreach (var lines in allLines)
                {
                    foreach (var lin in lines)
                    {
                        if (!GMath.IfLineOnRegion(lin, plateOutReg))
                            sBase.Lines.Add(lin);
                    }
                }
            }
            else
            {
                foreach (var item in allLines)
                    sBase.Lines.AddRange(item);
            }
            //处理重复点
            GMath.LineMergeAll(sBase.Lines);

            // Merging runs first, so pen 49 and a length-based pIndex are applied to the merged
            // lines. Lines appended after this point keep their own pens.
            if (bPlates.Count > 0)//下部存在平板，对上部形状做高亮处理
            {
                for (int i = 0; i < sBase.Lines.Count; ++i)
                {
                    sBase.Lines[i].penIndex = 49;
                    sBase.Lines[i].pIndex = GetPIndex(sBase.Lines[i].GetLong()); ;
                }
            }

            // Lines of plateOutLoop are added as copies, skipping those lying on plateOutReg; if
            // the loop is empty, nothing is added.
            foreach (var loop in plateOutLoop.Loops)
            {
                foreach (var line in loop.Lines)
                {
                    if (!GMath.IfLineOnRegion(line, plateOutReg))
                        sBase.Lines.Add(line.EleCopy());
                }
            }
            //与交叉对象的重复点
            if (plateCross.Count > 0)
            {
                // Lines of every element recorded in plateCross are pooled, and DelOverlapLine
                // removes overlaps between them and sBase's lines, including the copies added
                // above.
                List<DbLine> lineCross = new List<DbLine>();
                foreach (var ele in plateCross)
                {
                    lineCross.AddRange(ele.Lines);
                }
                GMath.DelOverlapLine(sBase.Lines, lineCross);
            }

            //更新区域
            sBase.CalEleArea();
        }


        /// <summary>
        /// Runs the same cut pipeline for a pit. It differs in how plates are chosen, in keeping
        /// every overlapping strip, and in filtering other pits by ConPts[0]. It then adds the
        /// pit's edge rectangle and, when IfBreakOn is set, break lines.
        /// </summary>
        static public void CutBasePit(EBDB EbDb, GuiBasePit bPit)
        {
            //查找交线
            List<GuiBasePlate> bPlates = new List<GuiBasePlate>();//基础平板
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();//单独基础
            List<GuiStripBase> stBases = new List<GuiStripBase>();//条形基础
            List<GuiBasePit> bPits = new List<GuiBasePit>();//基础坑

            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel)
                    continue;
                if (!ele.EleArea.IfCross(bPit.EleArea))
                    continue;
                if (ele is GuiBasePlate)
                {
                    GuiBasePlate plateTemp = ele as GuiBasePlate;
                    // A plate is kept when ConPts[0] is not out of its _reg. Otherwise it is kept
                    // if any point from GetBasePitInPts is not out; the break stops after the
                    // first such point, so the plate is added once.
                    if (!GMath.IfPtOutRegion(bPit.ConPts[0], plateTemp._reg))//定位点在基础平板内
                    {
                        bPlates.Add(plateTemp);
                    }
                    else
                    {
                        List<DbPt> pts = GetBasePitInPts(bPit);
                        foreach (var pt in pts)
                        {
                            if (!GMath.IfPtOutRegion(pt, plateTemp._reg))
                            {
                                bPlates.Add(plateTemp);
                                break;
                            }
                        }
                    }
                }
                else if (ele is GuiSingleBase)
                {
                    GuiSingleBase singleTemp = ele as GuiSingleBase;
                    sBases.Add(singleTemp);
                }
                else if (ele is GuiStripBase)
                {
                    // Every overlapping strip is kept, with no self or axis test, unlike the strip
                    // version.
                    GuiStripBase stripTemp = ele as GuiStripBase;
                    stBases.Add(stripTemp);
                }
                else if (ele is GuiBasePit)
                {
                    GuiBasePit pitTemp = ele as GuiBasePit;
                    // The pit itself is excluded by UniqueId, and another pit whose ConPts[0] lies
                    // within 0.01 of this pit's ConPts[0] is skipped.
                    if (bPit.UniqueId == ele.UniqueId) //同一对象
                        continue;
                    if (GMath.IfOverlap(pitTemp.ConPts[0], bPit.ConPts[0], 0.01))//定位点重合
                        continue;
                    bPits.Add(pitTemp);
                }
            }

            // Nothing overlaps, so the pit is activated and its Lines are left as Activate sets
            // them.
            if (bPlates.Count == 0 && sBases.Count == 0 && stBases.Count == 0 && bPits.Count == 0)//没有
            {
                bPit.Activate();
                return;
            }

            if (bPlates.Count > 0)
            {
                double minPlateLevel = bPlates[0].Level * 1000;
                foreach (var bPlate in bPlates)
                {
                    minPlateLevel = Math.Min(minPlateLevel, bPlate.Level * 1000);
                }
                // Same test as in CutStripBase: a pit level above the lowest plate level by more
                // than 0.000001 gets pen 7 and no cut.
                if (bPit.Level * 1000 - minPlateLevel > 0.000001)//基础顶在基础平板低下
                {
                    bPit.Activate();
                    foreach (var sLine in bPit.Lines)
                        sLine.penIndex = 7;
                    return;
                }
            }

            DbRegion plateOutReg = null;
            if (bPlates.Count > 0)
            {
                // The local named stripReg holds the pit's out region here; it is used only for
                // the plate-crossing test and the outer region.
                DbRegion stripReg = GetBasePitOutRegion(EbDb, bPit);
                foreach (var ele in EbDb.ActivView2D.GView.GElements)//加入交叉的基础平板
                {
                    if (ele.ifBeDel)
                        continue;
                    if (!(ele is GuiBasePlate))
                        continue;
                    if (!ele.EleArea.IfCross(bPit.EleArea))//没交叉
                        continue;
                    GuiBasePlate bPlate = ele as GuiBasePlate;
                    if (bPlates.Contains(bPlate))
                        continue;
                    DbRegion plateReg = GetBasePlateOutRegion(EbDb, bPlate);
                    if (GMath.IfTwoRegionCross(stripReg, plateReg))
                        bPlates.Add(bPlate);
                }
                // The bottom height is Level*1000 - H1, the same scale as the plate levels above.
                plateOutReg = GetBaseOutRegion(EbDb, stripReg, bPlates, bPit.Level * 1000 - bPit.H1);
            }

            List<List<DbRegion>> bBaseHoriRegs = new List<List<DbRegion>>();//与sBase交的下部构造平面区域
            List<DbElement> bBaseObjs = new List<DbElement>();//对应下部构造
            foreach (var bPlate in bPlates)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                GetBasePlateLines(EbDb, bPlate, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(bPlate as DbElement);
            }

            foreach (var sBaseP in sBases)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                if (bPlates.Count == 0)//没有基础平板，采用顶线
                    GetSingleBaseTopLines(EbDb, sBaseP, out linesTemp);
                else //有基础平板
                    GetSingleBaseLines(EbDb, sBaseP, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(sBaseP as DbElement);
            }

            foreach (var sBaseP in stBases)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                if (bPlates.Count == 0)//没有基础平板，采用顶线
                    GetStripBaseTopLines(EbDb, sBaseP, out linesTemp);
                else //有基础平板
                    GetStripBaseLines(EbDb, sBaseP, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(sBaseP as DbElement);
            }

            foreach (var sBaseP in bPits)
            {
                List<DbRegion> linesTemp = new List<DbRegion>();
                if (bPlates.Count == 0)//没有基础平板，采用顶线
                    GetBasePitTopLines(EbDb, sBaseP, out linesTemp);
                else //有基础平板
                    GetBasePitLines(EbDb, sBaseP, out linesTemp);
                bBaseHoriRegs.Add(linesTemp);
                bBaseObjs.Add(sBaseP as DbElement);
            }

            //获得当前基础区域
            List<DbRegion> sBaseHoriRegs = new List<DbRegion>();
            if (bPlates.Count == 0)
                GetBasePitTopLines(EbDb, bPit, out sBaseHoriRegs);
            else
                GetBasePitLines(EbDb, bPit, out sBaseHoriRegs);
            //sBase与下部基础构造作切割
            List<List<DbLine>> allLines = new List<List<DbLine>>();
            // Shared across all region iterations without reset, exactly as in CutStripBase.
            DbRegion plateOutLoop = new DbRegion();
            List<DbElement> plateCross = new List<DbElement>();
            for (int i = 0; i < sBaseHoriRegs.Count; i++)
            {
                DbRegion sBaseRegTemp = sBaseHoriRegs[i];
                // The first line of the first loop must exist, or this indexing throws.
                double minZ = sBaseRegTemp.Loops[0].Lines[0].ptSt.Z, maxZ = sBaseRegTemp.Loops[0].Lines[0].ptSt.Z;
                foreach (var loopTemp in sBaseRegTemp.Loops)
                {
                    foreach (var lineTemp in loopTemp.Lines)
                    {
                        minZ = Math.Min(minZ, lineTemp.ptSt.Z);
                        maxZ = Math.Max(maxZ, lineTemp.ptSt.Z);
                    }
                }
                List<DbRegion> regCutRes1 = new List<DbRegion>();//切割后的差集区域
                List<DbRegion> regAddRef = new List<DbRegion>();//切割后的求解区域
                List<DbRegion> regCutRes2 = new List<DbRegion>();//切割后的交集区域
                if (bPlates.Count > 0)
                {
                    if (plateOutReg != null)
                    {
                        CutBasePlateOutReg(sBaseRegTemp, minZ, maxZ, plateOutReg, ref regCutRes1, ref plateOutLoop);
                    }
                }
                for (int j = 0; j < bBaseHoriRegs.Count; j++)
                {
                    // A growth of regAddRef past resCount records bBaseObjs[j] once in plateCross.
                    int resCount = regAddRef.Count;
                    for (int k = 0; k < bBaseHoriRegs[j].Count; k++)
                    {
                        CutTwoBaseRegs(sBaseRegTemp, minZ, maxZ, bBaseHoriRegs[j][k], ref regCutRes1, ref regAddRef, ref regCutRes2);
                    }
                    if (regAddRef.Count > resCount)
                    {
                        if (!plateCross.Contains(bBaseObjs[j]))
                            plateCross.Add(bBaseObjs[j]);
                    }
                }

                //处理regCutRes1
                if (regCutRes1.Count > 0)
                    sBaseRegTemp = GMath.GetSubtractRegion(sBaseRegTemp, regCutRes1);
                //处理plateOutLoop
                if (plateOutLoop.Loops.Count > 0)
                {
                    if (sBaseRegTemp != null)
                        sBaseRegTemp = GMath.GetSubtractRegion(sBaseRegTemp, plateOutLoop);
                }
                //求并集,平面区域与射入边界相交
                allLines.Add(new List<DbLine>());
                if (sBaseRegTemp != null)
                {
                    for (int j = 0; j < sBaseRegTemp.Loops.Count; j++)
                        allLines[i].AddRange(sBaseRegTemp.Loops[j].Lines);
                    foreach (var regIn in regAddRef)
                    {
                        List<DbLine> tempIn = new List<DbLine>();
                        foreach (var lin in allLines[i])
                        {
                            tempIn.AddRange(GMath.LineSegmentOutRegion(lin, regIn));
                        }
                        foreach (var lin in allLines[i])
                        {
                            tempIn.AddRange(GMath.LineSegmentOnRegion(lin, regIn));
                        }
                        allLines[i].Clear();
                        allLines[i].AddRange(tempIn);
                    }
                    foreach (var regOut in regCutRes2)
                    {
                        List<DbLine> tempOut = new List<DbLine>();
                        foreach (var lin in allLines[i])
                        {
                            tempOut.AddRange(GMath.LineSegmentOutRegion(lin, regOut));
                        }
                        allLines[i].Clear();
                        allLines[i].AddRange(tempOut);
                    }
                }
            }
            //添加线
            bPit.Lines.Clear();
            // Lines are replaced only after every region is processed; lines on plateOutReg are
            // left out when it exists.
            if (plateOutReg != null)//下部存在平板，将落在Reg里的部分去除
            {
                foreach (var lines in allLines)
                {
                    foreach (var lin in lines)
                    {
                        if (!GMath.IfLineOnRegion(lin, plateOutReg))
                            bPit.Lines.Add(lin);
                    }
                }
            }
            else
            {
                foreach (var item in allLines)
                    bPit.Lines.AddRange(item);
            }
            //处理重复点
            GMath.LineMergeAll(bPit.Lines);

            if (bPlates.Count > 0)//下部存在平板，对上部形状做高亮处理
            {
                for (int i = 0; i < bPit.Lines.Count; ++i)
                {
                    bPit.Lines[i].penIndex = 49;
                    bPit.Lines[i].pIndex = GetPIndex(bPit.Lines[i].GetLong()); ;
                }
            }

            // Plate-loop lines are copied in, skipping those on plateOutReg, after the pen-49
            // pass, so they keep their own pens.
            foreach (var loop in plateOutLoop.Loops)
            {
                foreach (var line in loop.Lines)
                {
                    if (!GMath.IfLineOnRegion(line, plateOutReg))
                        bPit.Lines.Add(line.EleCopy());
                }
            }

            //添加坑边线
            List<DbLine> pitLines = new List<DbLine>();
            // The edge rectangle is built around ConPts[0], with S1 along x and B1 along y.
            // Example: ConPts[0] at (0,0), S1 2000, B1 1000 gives (-1000,-500), (-1000,500),
            // (1000,500), (1000,-500), in an order that walks the rectangle.
            List<DbPt> pitPts = new List<DbPt>();
            pitPts.Add(bPit.ConPts[0].Move(-bPit.S1 / 2, -bPit.B1 / 2));
            pitPts.Add(bPit.ConPts[0].Move(-bPit.S1 / 2, bPit.B1 / 2));
            pitPts.Add(bPit.ConPts[0].Move(bPit.S1 / 2,  bPit.B1 / 2));
            pitPts.Add(bPit.ConPts[0].Move(bPit.S1 / 2,  -bPit.B1 / 2));
            // Ang is read as degrees and converted to radians. The rotation is about ConPts[0] and
            // is skipped only when Ang is exactly 0.
            if (bPit.Ang!=0)
            {
                for (int i = 0; i < pitPts.Count; ++i)
                    pitPts[i].RotateSelf(bPit.ConPts[0], bPit.Ang / 180 * Math.PI);
            }
            // Z is set after the rotation, to Level*1000, so all four edges lie at the pit's level
            // on the same scale as the cut regions.
            for (int i = 0; i < pitPts.Count; ++i)
                pitPts[i].Z = bPit.Level * 1000;
            for (int i = 0; i < pitPts.Count - 1; ++i)
                pitLines.Add(new DbLine(pitPts[i].EleCopy(), pitPts[i+1].EleCopy(), 9));
            pitLines.Add(new DbLine(pitPts[pitPts.Count-1].EleCopy(), pitPts[0].EleCopy(), 9));
            bPit.Lines.AddRange(pitLines);

            //添加断开线
            if (bPit.IfBreakOn)
            {
                // Break lines use the first three points from GetBasePitInPts, passed as 0, 2, 1;
                // that call must return at least three points. The edge and break lines are added
                // after merging and pen restyling, so neither touches them.
                List<DbPt> pointsTemp = GetBasePitInPts(bPit);
                GuiPlaneHole pline = new GuiPlaneHole(pointsTemp[0], pointsTemp[2], pointsTemp[1]);
                pline.Activate();
                bPit.Lines.AddRange(pline.Lines);
            }

            //与交叉对象的重复点
            if (plateCross.Count > 0)
            {
                // Overlap removal runs last, so it also covers the edge rectangle and break lines
                // added above.
                List<DbLine> lineCross = new List<DbLine>();
                foreach (var ele in plateCross)
                {
                    lineCross.AddRange(ele.Lines);
                }
                GMath.DelOverlapLine(bPit.Lines, lineCross);
            }

            //更新区域
            bPit.CalEleArea();
        }
        #endregion
    }
}
