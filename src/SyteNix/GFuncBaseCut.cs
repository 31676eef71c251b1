/*
 * Recomputes the outline lines of foundation elements (single bases, strip bases, pits and plates)
 * in the active 2D view so that overlapping elements cut each other. It also computes integer
 * bounding areas for a point list or a line. RecutBaseAll sorts a batch of elements by type and
 * cuts each type in a fixed order under a progress bar. The four ...AndOthers methods cut one
 * element and then every live element in the view whose area crosses it. CutSingleBase gathers
 * crossing neighbours, checks plate levels to decide whether to cut at all, subtracts neighbour
 * regions from its own regions and rebuilds its Lines.
 */
using EBCore;
using GuiDB;
using CyvaZa;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Linq;


namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 计算元素范围
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        public static DbEleArea CalExactEleArea(List<DbPt> pts)
        {
            // A null or empty list yields an area centred on the origin with range 1; its minX,
            // minY, maxX and maxY are not assigned here.
            if (pts == null || pts.Count == 0)
            {
                return new DbEleArea(new DbPt(0, 0), 1);
            }
            double XMid = 0.0, YMid = 0.0;
            // Bounds are seeded from the first point, truncated to int and padded by 1 on each
            // side. The cast truncates toward zero, so an X of -2.7 gives -2 and a lower bound of
            // -3.
            int minX = (int)pts[0].X - 1;
            int minY = (int)pts[0].Y - 1;
            int maxX = (int)pts[0].X + 1;
            int maxY = (int)pts[0].Y + 1;
            foreach (DbPt dbPt in pts)
            {
                // The running sums give the centroid below, while the bounds grow with each
                // truncated and padded coordinate.
                XMid += dbPt.X;
                YMid += dbPt.Y;

                minX = Math.Min(minX, (int)dbPt.X - 1);
                minY = Math.Min(minY, (int)dbPt.Y - 1);
                maxX = Math.Max(maxX, (int)dbPt.X + 1);
                maxY = Math.Max(maxY, (int)dbPt.Y + 1);
            }
            // Example: points (2.5,3.7) and (10.2,1.1) give centre (6.35,2.4) and bounds X 1..11,
            // Y 0..4. The range is then max(10/2, 4/2) = 5, using integer division on the padded
            // spans.
            DbPt wPtMid = new DbPt(XMid / pts.Count, YMid / pts.Count);
            int wRange = Math.Max((maxX - minX) / 2, (maxY - minY) / 2);
            DbEleArea area = new DbEleArea(wPtMid, wRange);
            area.minX = minX;
            area.minY = minY;
            area.maxX = maxX;
            area.maxY = maxY;
            return area;
        }
        /// <summary>
        /// 计算元素范围
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static DbEleArea CalExactEleArea(DbLine line)
        {
            // The centre is the line's midpoint, and the range is the full line length truncated
            // to an int; the bounds are the endpoints' truncated extremes padded by 1.
            DbEleArea area = new DbEleArea(line.ptMid, (int)line.GetLong());
            area.minX = (int)Math.Min(line.ptSt.X, line.ptEnd.X) - 1;
            area.minY = (int)Math.Min(line.ptSt.Y, line.ptEnd.Y) - 1;
            area.maxX = (int)Math.Max(line.ptSt.X, line.ptEnd.X) + 1;
            area.maxY = (int)Math.Max(line.ptSt.Y, line.ptEnd.Y) + 1;
            return area;
        }
        /// <summary>
        /// 重新切割基础
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="eles"></param>
        public static void RecutBaseAll(EBDB EbDb, List<DbElement> eles)
        {
            // Each live element goes into at most one list, tested in the order single, strip,
            // pit, plate; other element types are ignored.
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();
            List<GuiStripBase> stripBases = new List<GuiStripBase>();
            List<GuiBasePlate> basePs = new List<GuiBasePlate>();
            List<GuiBasePit> pits = new List<GuiBasePit>();
            foreach (DbElement tEle in eles)
            {
                if (tEle.ifBeDel)
                {
                    continue;
                }
                if (tEle is GuiSingleBase)
                {
                    sBases.Add(tEle as GuiSingleBase);
                }
                else if (tEle is GuiStripBase)
                {
                    stripBases.Add(tEle as GuiStripBase);
                }
                else if (tEle is GuiBasePit)
                {
                    pits.Add(tEle as GuiBasePit);
                }
                else if (tEle is GuiBasePlate)
                {
                    basePs.Add(tEle as GuiBasePlate);
                }
            }
            // When nothing qualifies, the method returns before the progress bar is switched on,
            // so no bar appears.
            if (sBases.Count == 0 && stripBases.Count == 0 && basePs.Count == 0 && pits.Count == 0)
            {
                return;
            }
            // The bar advances by 20 after each type group and is switched off at the end. The cut
            // order is single bases, strip bases, pits, then plates.
            EbDb.UIProgressBarOnOff();
            EbDb.UIProgressBarSet(20);
            for (int i = 0; i < sBases.Count; i++)
            {
                CutSingleBase(EbDb, sBases[i]);
            }
            EbDb.UIProgressBarSet(40);
            for (int i = 0; i < stripBases.Count; i++)
            {
                CutStripBase(EbDb, stripBases[i]);
            }
            EbDb.UIProgressBarSet(60);
            for (int i = 0; i < pits.Count; i++)
            {
                CutBasePit(EbDb, pits[i]);
            }
            EbDb.UIProgressBarSet(80);
            for (int i = 0; i < basePs.Count; i++)
            {
                CutBasePlate(EbDb, basePs[i]);
            }
            EbDb.UIProgressBarSet(100);
            EbDb.UIProgressBarOff();
        }
        /// <summary>
        /// 切割基坑及范围内重叠的其他元素
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="bPit"></param>
        /// <param name="ifCutSelf"></param>
        public static void CutBasePitAndOthers(EBDB EbDb, GuiBasePit bPit, bool ifCutSelf = true)
        {
            // The element is cut first, before its neighbours are collected. With ifCutSelf false,
            // the element is still left out of the neighbour list by its UniqueId.
            if (ifCutSelf)
            {
                CutBasePit(EbDb, bPit);
            }
            // When more than ten elements are selected by the user, the neighbours are not recut
            // and only the element itself may have been cut.
            if (EbDb.EleUserSels.Count > 10)
            {
                return;
            }
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();
            List<GuiStripBase> stripBases = new List<GuiStripBase>();
            List<GuiBasePlate> basePs = new List<GuiBasePlate>();
            List<GuiBasePit> pits = new List<GuiBasePit>();
            // Collects every live element whose area crosses the pit's area, sorted by type. The
            // UniqueId test on the pit branch keeps the pit from recutting itself.
            foreach (DbElement tEle in EbDb.ActivView2D.GView.GElements)
            {
                if (tEle.ifBeDel)
                {
                    continue;
                }
                if (tEle is GuiSingleBase)
                {
                    if (bPit.EleArea.IfCross(tEle.EleArea))
                    {
                        sBases.Add(tEle as GuiSingleBase);
                    }
                }
                else if (tEle is GuiStripBase)
                {
                    if (bPit.EleArea.IfCross(tEle.EleArea))
                    {
                        stripBases.Add(tEle as GuiStripBase);
                    }
                }
                else if (tEle is GuiBasePit && tEle.UniqueId != bPit.UniqueId)
                {
                    if (bPit.EleArea.IfCross(tEle.EleArea))
                    {
                        pits.Add(tEle as GuiBasePit);
                    }
                }
                else if (tEle is GuiBasePlate)
                {
                    if (bPit.EleArea.IfCross(tEle.EleArea))
                    {
                        basePs.Add(tEle as GuiBasePlate);
                    }
                }
            }
            if (sBases.Count == 0 && stripBases.Count == 0 && basePs.Count == 0 && pits.Count == 0)
            {
                return;
            }
            // Neighbours are cut in the same order as in RecutBaseAll: single, strip, pit, plate.
            for (int i = 0; i < sBases.Count; i++)
            {
                CutSingleBase(EbDb, sBases[i]);
            }
            for (int i = 0; i < stripBases.Count; i++)
            {
                CutStripBase(EbDb, stripBases[i]);
            }
            for (int i = 0; i < pits.Count; i++)
            {
                CutBasePit(EbDb, pits[i]);
            }
            for (int i = 0; i < basePs.Count; i++)
            {
                CutBasePlate(EbDb, basePs[i]);
            }
        }
        /// <summary>
        /// 切割带形基础及范围内重叠的其他元素
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="sBase"></param>
        /// <param name="ifCutSelf"></param>
        public static void CutStripBaseAndOthers(EBDB EbDb, GuiStripBase sBase, bool ifCutSelf = true)
        {
            // Follows the same steps as CutBasePitAndOthers, with the strip base excluded from the
            // strip branch by UniqueId.
            if (ifCutSelf)
            {
                CutStripBase(EbDb, sBase);
            }
            if (EbDb.EleUserSels.Count > 10)
            {
                return;
            }
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();
            List<GuiStripBase> stripBases = new List<GuiStripBase>();
            List<GuiBasePlate> basePs = new List<GuiBasePlate>();
            List<GuiBasePit> pits = new List<GuiBasePit>();
            foreach (DbElement tEle in EbDb.ActivView2D.GView.GElements)
            {
                if (tEle.ifBeDel)
                {
                    continue;
                }
                if (tEle is GuiSingleBase)
                {
                    if (sBase.EleArea.IfCross(tEle.EleArea))
                    {
                        sBases.Add(tEle as GuiSingleBase);
                    }
                }
                else if (tEle is GuiStripBase && tEle.UniqueId != sBase.UniqueId)
                {
                    if (sBase.EleArea.IfCross(tEle.EleArea))
                    {
                        stripBases.Add(tEle as GuiStripBase);
                    }
                }
                else if (tEle is GuiBasePit)
                {
                    if (sBase.EleArea.IfCross(tEle.EleArea))
                    {
                        pits.Add(tEle as GuiBasePit);
                    }
                }
                else if (tEle is GuiBasePlate)
                {
                    if (sBase.EleArea.IfCross(tEle.EleArea))
                    {
                        basePs.Add(tEle as GuiBasePlate);
                    }
                }
            }
            if (sBases.Count == 0 && stripBases.Count == 0 && basePs.Count == 0 && pits.Count == 0)
            {
                return;
            }
            // Each neighbour gets only its own cut call here.
            for (int i = 0; i < sBases.Count; i++)
            {
                CutSingleBase(EbDb, sBases[i]);
            }
            for (int i = 0; i < stripBases.Count; i++)
            {
                CutStripBase(EbDb, stripBases[i]);
            }
            for (int i = 0; i < pits.Count; i++)
            {
                CutBasePit(EbDb, pits[i]);
            }
            for (int i = 0; i < basePs.Count; i++)
            {
                CutBasePlate(EbDb, basePs[i]);
            }
        }
        /// <summary>
        /// 切割单独基础及范围内重叠的其他元素
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="gBase"></param>
        /// <param name="ifCutSelf"></param>
        public static void CutSingleBaseAndOthers(EBDB EbDb, GuiSingleBase gBase, bool ifCutSelf = true)
        {
            // Follows the same steps as CutBasePitAndOthers, with the base excluded from the
            // single-base branch by UniqueId.
            if (ifCutSelf)
            {
                CutSingleBase(EbDb, gBase);
            }
            if (EbDb.EleUserSels.Count > 10)
            {
                return;
            }
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();
            List<GuiStripBase> stripBases = new List<GuiStripBase>();
            List<GuiBasePlate> basePs = new List<GuiBasePlate>();
            List<GuiBasePit> pits = new List<GuiBasePit>();
            foreach (DbElement tEle in EbDb.ActivView2D.GView.GElements)
            {
                if (tEle.ifBeDel)
                {
                    continue;
                }
                if (tEle is GuiSingleBase && tEle.UniqueId != gBase.UniqueId)
                {
                    if (gBase.EleArea.IfCross(tEle.EleArea))
                    {
                        sBases.Add(tEle as GuiSingleBase);
                    }
                }
                else if (tEle is GuiStripBase)
                {
                    if (gBase.EleArea.IfCross(tEle.EleArea))
                    {
                        stripBases.Add(tEle as GuiStripBase);
                    }
                }
                else if (tEle is GuiBasePit)
                {
                    if (gBase.EleArea.IfCross(tEle.EleArea))
                    {
                        pits.Add(tEle as GuiBasePit);
                    }
                }
                else if (tEle is GuiBasePlate)
                {
                    if (gBase.EleArea.IfCross(tEle.EleArea))
                    {
                        basePs.Add(tEle as GuiBasePlate);
                    }
                }
            }
            if (sBases.Count == 0 && stripBases.Count == 0 && basePs.Count == 0 && pits.Count == 0)
            {
                return;
            }
            for (int i = 0; i < sBases.Count; i++)
            {
                CutSingleBase(EbDb, sBases[i]);
            }
            for (int i = 0; i < stripBases.Count; i++)
            {
                CutStripBase(EbDb, stripBases[i]);
            }
            for (int i = 0; i < pits.Count; i++)
            {
                CutBasePit(EbDb, pits[i]);
            }
            for (int i = 0; i < basePs.Count; i++)
            {
                CutBasePlate(EbDb, basePs[i]);
            }
        }
        /// <summary>
        /// 切割承台及范围内重叠的其他元素
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="baseP"></param>
        /// <param name="ifCutSelf"></param>
        public static void CutBasePlateAndOthers(EBDB EbDb, GuiBasePlate baseP, bool ifCutSelf = true)
        {
            // Follows the same steps as CutBasePitAndOthers, with the plate excluded from the
            // plate branch by UniqueId.
            if (ifCutSelf)
            {
                CutBasePlate(EbDb, baseP);
            }
            if (EbDb.EleUserSels.Count > 10)
            {
                return;
            }
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();
            List<GuiStripBase> stripBases = new List<GuiStripBase>();
            List<GuiBasePlate> basePs = new List<GuiBasePlate>();
            List<GuiBasePit> pits = new List<GuiBasePit>();
            foreach (DbElement tEle in EbDb.ActivView2D.GView.GElements)
            {
                if (tEle.ifBeDel)
                {
                    continue;
                }
                if (tEle is GuiSingleBase)
                {
                    if (baseP.EleArea.IfCross(tEle.EleArea))
                    {
                        sBases.Add(tEle as GuiSingleBase);
                    }
                }
                else if (tEle is GuiStripBase)
                {
                    if (baseP.EleArea.IfCross(tEle.EleArea))
                    {
                        stripBases.Add(tEle as GuiStripBase);
                    }
                }
                else if (tEle is GuiBasePit)
                {
                    if (baseP.EleArea.IfCross(tEle.EleArea))
                    {
                        pits.Add(tEle as GuiBasePit);
                    }
                }
                else if (tEle is GuiBasePlate && tEle.UniqueId != baseP.UniqueId)
                {
                    if (baseP.EleArea.IfCross(tEle.EleArea))
                    {
                        basePs.Add(tEle as GuiBasePlate);
                    }
                }
            }
            if (sBases.Count == 0 && stripBases.Count == 0 && basePs.Count == 0 && pits.Count == 0)
            {
                return;
            }
            for (int i = 0; i < sBases.Count; i++)
            {
                CutSingleBase(EbDb, sBases[i]);
            }
            for (int i = 0; i < stripBases.Count; i++)
            {
                CutStripBase(EbDb, stripBases[i]);
            }
            for (int i = 0; i < pits.Count; i++)
            {
                CutBasePit(EbDb, pits[i]);
            }
            for (int i = 0; i < basePs.Count; i++)
            {
                CutBasePlate(EbDb, basePs[i]);
            }
        }
        /// <summary>
        /// 切割单独基础
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="gBase"></param>
        public static void CutSingleBase(EBDB EbDb, GuiSingleBase gBase)
        {
            // Each early return in this method calls Activate and leaves Lines and the element
            // area untouched.
            if (gBase.Num > 1)//多根基础组合切割不参与切割
            {
                gBase.Activate();
                return;
            }
            List<GuiBasePlate> basePs = new List<GuiBasePlate>();
            List<GuiSingleBase> sBases = new List<GuiSingleBase>();
            List<GuiStripBase> stripBases = new List<GuiStripBase>();
            List<GuiBasePit> pits = new List<GuiBasePit>();
            // outReg is set only when at least one plate applies; later steps test it for null to
            // tell the plate case from the plain case.
            DbRegion outReg = null;
            List<List<DbRegion>> baseOutRegs = new List<List<DbRegion>>();
            List<DbElement> bElements = new List<DbElement>();
            foreach (DbElement tEle in EbDb.ActivView2D.GView.GElements)
            {
                if (tEle.ifBeDel)
                {
                    continue;
                }
                // Only elements whose area crosses the base's area are considered as cutters.
                if (!tEle.EleArea.IfCross(gBase.EleArea))
                {
                    continue;
                }
                if (tEle is GuiBasePlate)
                {
                    GuiBasePlate tP = tEle as GuiBasePlate;
                    // A plate counts when the base's first connection point lies inside the plate
                    // region. Failing that, it counts when any point from GetSingleBaseInPts lies
                    // inside.
                    if (!GMath.IfPtOutRegion(gBase.ConPts[0], tP._reg))
                    {
                        basePs.Add(tP);
                        continue;
                    }
                    List<DbPt> sBIn1Pts = GetSingleBaseInPts(gBase);
                    foreach (DbPt pt in sBIn1Pts)
                    {
                        if (!GMath.IfPtOutRegion(pt, tP._reg))
                        {
                            basePs.Add(tP);
                            break;
                        }
                    }
                }
                else if (tEle is GuiSingleBase)
                {
                    GuiSingleBase tB = tEle as GuiSingleBase;
                    if (gBase.UniqueId == tB.UniqueId)
                    {
                        continue;
                    }
                    // Another single base counts only if its first connection point is not within
                    // 0.01 of this base's point, so bases at the same spot do not cut each other.
                    if (!GMath.IfOverlap(tB.ConPts[0], gBase.ConPts[0], 0.01))
                    {
                        sBases.Add(tB);
                    }
                }
                else if (tEle is GuiStripBase)
                {
                    stripBases.Add(tEle as GuiStripBase);
                }
                else if (tEle is GuiBasePit)
                {
                    pits.Add(tEle as GuiBasePit);
                }
            }
            // No cutters means the existing lines are kept.
            if (basePs.Count == 0 && sBases.Count == 0 && stripBases.Count == 0 && pits.Count == 0)
            {
                gBase.Activate();
                return;
            }
            if (basePs.Count > 0)
            {
                // Levels are scaled by 1000 and the lowest plate level is taken. Example: base
                // level 1.2 with plates at 1.0 and 1.5 gives 1200 - 1000 = 200 > 0. The base then
                // only gets pen 7 on its lines and is not cut.
                double basePZ = basePs[0].Level * 1000;
                foreach (GuiBasePlate tp in basePs)
                {
                    basePZ = Math.Min(basePZ, tp.Level * 1000);
                }
                if (gBase.Level * 1000 - basePZ > 0.000001)
                {
                    gBase.Activate();
                    foreach (DbLine line in gBase.Lines)
                    {
                        line.penIndex = 7;
                    }
                    return;
                }

                // Further plates are added when their outer region crosses the base's outer
                // region, even if the point tests above missed them. The level check has already
                // run, so these extra plates do not affect it.
                DbRegion bOutReg = GetSingleBaseOutRegion(EbDb, gBase);
                foreach (DbElement tEle in EbDb.ActivView2D.GView.GElements)
                {
                    if (tEle.ifBeDel)
                    {
                        continue;
                    }
                    if (!(tEle is GuiBasePlate))
                    {
                        continue;
                    }
                    if (!tEle.EleArea.IfCross(gBase.EleArea))
                    {
                        continue;
                    }
                    GuiBasePlate gP = tEle as GuiBasePlate;
                    if (basePs.Contains(gP))
                    {
                        continue;
                    }
                    DbRegion gPOutReg = GetBasePlateOutRegion(EbDb, gP);
                    if (GMath.IfTwoRegionCross(bOutReg, gPOutReg))
                    {
                        basePs.Add(gP);
                    }
                }
                // The combined outer region is built from the base outline, all qualifying plates
                // and the base level scaled by 1000 minus H1.
                outReg = GetBaseOutRegion(EbDb, bOutReg, basePs, gBase.Level * 1000 - gBase.H1);
            }
            // baseOutRegs and bElements are filled in step, so index j of one matches index j of
            // the other. The order is plates, single bases, strips, pits.
            foreach (GuiBasePlate tP in basePs)
            {
                List<DbRegion> tRegs = new List<DbRegion>();
                GetBasePlateLines(EbDb, tP, out tRegs);
                baseOutRegs.Add(tRegs);
                bElements.Add(tP);
            }
            foreach (GuiSingleBase tB in sBases)
            {
                List<DbRegion> tRegs = new List<DbRegion>();
                // Without plates, the Top variants supply the regions; with plates, the full line
                // sets are used. The base's own regions below follow the same choice.
                if (basePs.Count == 0)
                {
                    GetSingleBaseTopLines(EbDb, tB, out tRegs);
                }
                else
                {
                    GetSingleBaseLines(EbDb, tB, out tRegs);
                }
                baseOutRegs.Add(tRegs);
                bElements.Add(tB);
            }
            foreach (GuiStripBase tS in stripBases)
            {
                List<DbRegion> tRegs = new List<DbRegion>();
                if (basePs.Count == 0)
                {
                    GetStripBaseTopLines(EbDb, tS, out tRegs);
                }
                else
                {
                    GetStripBaseLines(EbDb, tS, out tRegs);
                }
                baseOutRegs.Add(tRegs);
                bElements.Add(tS);
            }
            foreach (GuiBasePit tP in pits)
            {
                List<DbRegion> tRegs = new List<DbRegion>();
                if (basePs.Count == 0)
                {
                    GetBasePitTopLines(EbDb, tP, out tRegs);
                }
                else
                {
                    GetBasePitLines(EbDb, tP, out tRegs);
                }
                baseOutRegs.Add(tRegs);
                bElements.Add(tP);
            }
            List<DbRegion> selRegs = new List<DbRegion>();
            if (basePs.Count == 0)
            {
                GetSingleBaseTopLines(EbDb, gBase, out selRegs);
            }
            else
            {
                GetSingleBaseLines(EbDb, gBase, out selRegs);
            }
            List<List<DbLine>> selLinesList = new List<List<DbLine>>();
            DbRegion outReg1 = new DbRegion();
            List<DbElement> baseOEles = new List<DbElement>();
            // Each region of the base is cut on its own, and its resulting lines go into
            // selLinesList at the same index.
            for (int i = 0; i < selRegs.Count; i++)
            {
                DbRegion selReg = selRegs[i];
                // The Z range of the region is the min and max of its line start points. Seeding
                // from the first line means every region needs at least one loop with one line.
                double selValue1 = selReg.Loops[0].Lines[0].ptSt.Z;
                double selValue2 = selReg.Loops[0].Lines[0].ptSt.Z;
                foreach (DbLoop loop in selReg.Loops)
                {
                    foreach (DbLine line in loop.Lines)
                    {
                        selValue1 = Math.Min(selValue1, line.ptSt.Z);
                        selValue2 = Math.Max(selValue2, line.ptSt.Z);
                    }
                }
                List<DbRegion> cut1Regs = new List<DbRegion>();
                List<DbRegion> cut2Regs = new List<DbRegion>();
                List<DbRegion> cut3Regs = new List<DbRegion>();
                if (basePs.Count > 0)
                {
                    if (outReg != null)
                    {
                        // outReg1 is created once before this loop and passed by ref, so what it
                        // holds after one region carries into later regions and into the final
                        // step.
                        CutBasePlateOutReg(selReg, selValue1, selValue2, outReg, ref cut1Regs, ref outReg1);
                    }
                }
                for (int j = 0; j < baseOutRegs.Count; j++)
                {
                    // If cut2Regs grows while element j is processed, that element is recorded
                    // once in baseOEles for the overlap removal at the end.
                    int oC = cut2Regs.Count;
                    for (int k = 0; k < baseOutRegs[j].Count; k++)
                    {
                        CutTwoBaseRegs(selReg, selValue1, selValue2, baseOutRegs[j][k], ref cut1Regs, ref cut2Regs, ref cut3Regs);
                    }
                    if (cut2Regs.Count > oC)
                    {
                        if (!baseOEles.Contains(bElements[j]))
                        {
                            baseOEles.Add(bElements[j]);
                        }
                    }
                }
                if (cut1Regs.Count > 0)
                {
                    // The cut1 regions and then outReg1 are subtracted from the region. A null
                    // result is treated as nothing left, and that slot in selLinesList stays
                    // empty.
                    selReg = GMath.GetSubtractRegion(selReg, cut1Regs);
                }
                if (outReg1.Loops.Count > 0)
                {
                    if (selReg != null)
                    {
                        selReg = GMath.GetSubtractRegion(selReg, outReg1);
                    }
                }
                // The list is added even when nothing is left, so the index i keeps matching
                // selRegs.
                selLinesList.Add(new List<DbLine>());
                if (selReg != null)
                {
                    for (int j = 0; j < selReg.Loops.Count; j++)
                    {
                        selLinesList[i].AddRange(selReg.Loops[j].Lines);
                    }
                    // Segments inside each cut2 region are dropped, while those outside it or on
                    // its boundary are kept.
                    foreach (DbRegion cut2Reg in cut2Regs)//剪切外部一定范围内的基础
                    {
                        List<DbLine> temp = new List<DbLine>();
                        foreach (DbLine line in selLinesList[i])
                        {
                            temp.AddRange(GMath.LineSegmentOutRegion(line, cut2Reg));
                        }
                        foreach (DbLine line in selLinesList[i])
                        {
                            temp.AddRange(GMath.LineSegmentOnRegion(line, cut2Reg));
                        }
                        selLinesList[i].Clear();
                        selLinesList[i].AddRange(temp);
                    }
                    // Unlike the cut2 step, segments on a cut3 boundary are dropped too; only
                    // those outside are kept.
                    foreach (DbRegion cut3Reg in cut3Regs)//剪切原始基础外部的部分
                    {
                        List<DbLine> temp = new List<DbLine>();
                        foreach (DbLine line in selLinesList[i])
                        {
                            temp.AddRange(GMath.LineSegmentOutRegion(line, cut3Reg));
                        }
                        selLinesList[i].Clear();
                        selLinesList[i].AddRange(temp);
                    }
                }
            }
            // The base's lines are rebuilt from scratch. In the plate case, segments lying on the
            // combined outer region are left out.
            gBase.Lines.Clear();
            if (outReg != null)
            {
                foreach (List<DbLine> tLs in selLinesList)
                {
                    foreach (DbLine line in tLs)
                    {
                        if (!GMath.IfLineOnRegion(line, outReg))
                        {
                            gBase.Lines.Add(line);
                        }
                    }
                }
            }
            else
            {
                foreach (List<DbLine> tLs in selLinesList)
                {
                    gBase.Lines.AddRange(tLs);
                }
            }
            // Lines are merged before the plate pen 49 and the length-based pIndex are applied.
            // The outReg1 copies added afterwards keep their own pen settings.
            GMath.LineMergeAll(gBase.Lines);
            if (basePs.Count > 0)
            {
                for (int i = 0; i < gBase.Lines.Count; i++)
                {
                    gBase.Lines[i].penIndex = 49;
                    gBase.Lines[i].pIndex = GetPIndex(gBase.Lines[i].GetLong());
                }
            }
            // Copies of outReg1's boundary lines are added unless they lie on the combined outer
            // region, so the base holds its own instances.
            foreach (DbLoop tL in outReg1.Loops)
            {
                foreach (DbLine line in tL.Lines)
                {
                    if (!GMath.IfLineOnRegion(line, outReg))
                    {
                        gBase.Lines.Add(line.EleCopy());
                    }
                }
            }
            // DelOverlapLine receives the rebuilt lines together with all lines of the elements
            // that produced cut2 regions.
            if (baseOEles.Count > 0)
            {
                List<DbLine> temp = new List<DbLine>();
                foreach (DbElement tE in baseOEles)
                {
                    temp.AddRange(tE.Lines);
                }
                GMath.DelOverlapLine(gBase.Lines, temp);
            }
            // The area is recomputed last because the line set has changed.
            gBase.CalEleArea();
        }
    }
}
