/*
 * Trims the lines of the detail gDet wherever other elements overlap it, then writes the surviving
 * lines back into gDet.Lines. It first collects crossing elements into lists: other details,
 * beams, columns and walls on the same floor, plus columns and walls related to the active 2D
 * view. It then splits the detail into loops with levels via GetDetailLinesAndLevels. Each
 * crossing element's region in turn rewrites every loop's line list, keeping only what
 * LineSegmentOutRegion leaves outside it; level comparisons decide whether a line on a shared edge
 * survives whole. Finally the pieces are merged, outer lines get pen 49, and the result replaces
 * the detail's lines.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using EBCore;
using GuiDB;
using CyvaZa;

namespace SyteNix
{
    public static partial class GFunc
    {
        public static void CutGDetail(EBDB EbDb, GuiFloor floor, GuiDetail gDet)
        {
            // Six buckets of elements whose EleArea crosses gDet.EleArea; the first four come from
            // the floor, the last two from the active view's related elements.
            List<GuiDetail> crossDets = new List<GuiDetail>();
            List<GuiBeam> crossBeams = new List<GuiBeam>();
            List<GuiColumn> crossCols = new List<GuiColumn>();
            List<GuiWall> crossWalls = new List<GuiWall>();
            List<GuiColumn> rowActColumns = new List<GuiColumn>();
            List<GuiWall> rowActWalls = new List<GuiWall>();

            foreach (DbElement ele in floor.GDetails)
            {
                // Deleted elements are skipped, and so is gDet itself, matched by UniqueId, so a
                // detail never cuts itself.
                if (ele.ifBeDel || ele.UniqueId == gDet.UniqueId) continue;
                if (ele is GuiDetail)
                {
                    if (gDet.EleArea.IfCross(ele.EleArea))
                    {
                        crossDets.Add(ele as GuiDetail);
                    }
                }
            }
            foreach (DbElement ele in floor.GBeams)
            {
                if (ele.ifBeDel) continue;
                if (ele is GuiBeam)
                {
                    if (gDet.EleArea.IfCross(ele.EleArea))
                    {
                        crossBeams.Add(ele as GuiBeam);
                    }
                }
            }
            foreach (DbElement ele in floor.GColumns)
            {
                if (ele.ifBeDel) continue;
                if (ele is GuiColumn)
                {
                    if (gDet.EleArea.IfCross(ele.EleArea))
                    {
                        crossCols.Add(ele as GuiColumn);
                    }
                }
            }
            foreach (DbElement ele in floor.GWalls)
            {
                if (ele.ifBeDel) continue;
                if (ele is GuiWall)
                {
                    if (gDet.EleArea.IfCross(ele.EleArea))
                    {
                        crossWalls.Add(ele as GuiWall);
                    }
                }
            }
            // Only columns and walls are taken from the view's related elements; any other element
            // type in GRelaElements is ignored.
            foreach (GuiRela gr in EbDb.ActivView2D.GView.GRelaElements)
            {
                if (gr.Ele.ifBeDel) continue;
                if (gr.Ele is GuiColumn)
                {
                    if (gDet.EleArea.IfCross(gr.Ele.EleArea))
                    {
                        rowActColumns.Add(gr.Ele as GuiColumn);
                    }
                }
                else if (gr.Ele is GuiWall)
                {
                    if (gDet.EleArea.IfCross(gr.Ele.EleArea))
                    {
                        rowActWalls.Add(gr.Ele as GuiWall);
                    }
                }
            }
            // The check ignores rowActColumns and rowActWalls, so crossings found only through the
            // view never start a cut; in that case gDet is just activated and left as it is.
            if (crossCols.Count == 0 && crossWalls.Count == 0 && crossBeams.Count == 0 && crossDets.Count == 0)
            {
                gDet.Activate();
                return;
            }
            //1.获得基础详图的每个环路，以及每个环路的标高
            List<DbRegion> srcLoopRegs;
            List<int> srcLevels;
            List<DbLine> orderOutLines;
            // srcLoopRegs, srcLevels and the working lists below share one index, so index i
            // always means the same loop in all of them.
            GetDetailLinesAndLevels(gDet, out srcLoopRegs, out srcLevels, out orderOutLines);//获得每个环路 和 每个环路的标高

            //2.根据2根据切割详图与其他构件的相互关系 将根据和其他构件的交点将原基础详图上对应的线有分段
            List<List<DbLine>> loopLines = new List<List<DbLine>>();
            // Each loop's lines are copied into a new list, so clearing and refilling loopLines
            // later leaves the regions in srcLoopRegs unchanged; those regions are still needed to
            // test shared edges.
            for (int i = 0; i < srcLoopRegs.Count; i++)
            {
                List<DbLine> sLoopLines = new List<DbLine>();
                sLoopLines.AddRange(srcLoopRegs[i].Loops[0].Lines);
                loopLines.Add(sLoopLines);
            }
            //根据层叠详图
            List<DbLine> addLines = new List<DbLine>();
            foreach (GuiDetail det in crossDets)
            {
                List<DbRegion> subLoopRegs;
                List<int> subLevels;
                List<DbLine> subOutLines;
                GetDetailLinesAndLevels(det, out subLoopRegs, out subLevels, out subOutLines);//获得每个环路 和 每个环路的标高
                // Every loop of the other detail is tested against every loop of gDet, so a source
                // loop can be cut several times, once per overlapping sub loop.
                for (int i = 0; i < subLoopRegs.Count; i++)
                {
                    for (int j = 0; j < srcLoopRegs.Count; j++)
                    {
                        List<DbLine> segLines = loopLines[j];
                        // A source loop above the other loop's level is not cut. For example, a
                        // source loop at 500 is left alone by a sub loop at 0.
                        if (srcLevels[j] > subLevels[i]) continue;
                        addLines.Clear();
                        DbRegion subLoopreg = subLoopRegs[i];
                        foreach (DbLine line in segLines)
                        {
                            // Three cases for each line: on the region and on an edge both regions
                            // share; on the region but not a shared edge; and not on the region.
                            // The last two are always cut to the parts outside the region.
                            if (GMath.IfLineOnRegion(line, subLoopreg))
                            {
                                if (GMath.IfLineIsSideOfTwoRegs(line, subLoopreg, srcLoopRegs[j]))
                                {
                                    // On a shared edge, a strictly lower source loop loses the
                                    // part inside. With equal levels the line is kept whole. For
                                    // example, source 0 against sub 500 is cut, while both at 500
                                    // keep the edge.
                                    if (srcLevels[j] < subLevels[i])
                                    {
                                        List<DbLine> liis = GMath.LineSegmentOutRegion(line, subLoopreg);
                                        if (liis != null) addLines.AddRange(liis);
                                    }
                                    else addLines.Add(line);
                                }
                                else
                                {
                                    List<DbLine> liis = GMath.LineSegmentOutRegion(line, subLoopreg);
                                    if (liis != null) addLines.AddRange(liis);
                                }
                            }
                            else
                            {
                                List<DbLine> liis = GMath.LineSegmentOutRegion(line, subLoopreg);
                                if (liis.Count > 0) addLines.AddRange(liis);
                            }
                        }
                        // The loop's line list is replaced rather than appended to, so the next
                        // sub loop cuts the already trimmed pieces.
                        loopLines[j].Clear();
                        loopLines[j].AddRange(addLines);
                    }
                }
            }
            //根据层叠梁
            foreach (GuiBeam beam in crossBeams)
            {
                // A beam's level is the integer mean of its two end offsets. For example, 100 and
                // 301 give 200, so loops above 200 are not cut by this beam.
                int midOffset = (beam.stOffset + beam.endOffset) / 2;
                DbRegion beamReg = GetBeamRegion(beam);
                for (int i = 0; i < loopLines.Count; i++)
                {
                    List<DbLine> segLines = loopLines[i];
                    // Because loops above midOffset are skipped here, every loop that reaches the
                    // shared-edge test is at or below midOffset and has that edge cut.
                    if (srcLevels[i] > midOffset) continue;
                    addLines.Clear();
                    foreach (DbLine line in segLines)
                    {
                        if (GMath.IfLineOnRegion(line, beamReg))
                        {
                            if (GMath.IfLineIsSideOfTwoRegs(line, beamReg, srcLoopRegs[i]))
                            {
                                if (srcLevels[i] <= midOffset)
                                {
                                    List<DbLine> liis = GMath.LineSegmentOutRegion(line, beamReg);
                                    if (liis != null) addLines.AddRange(liis);
                                }
                                else addLines.Add(line);
                            }
                            else
                            {
                                List<DbLine> liis = GMath.LineSegmentOutRegion(line, beamReg);
                                if (liis != null) addLines.AddRange(liis);
                            }
                        }
                        else
                        {
                            List<DbLine> liis = GMath.LineSegmentOutRegion(line, beamReg);
                            if (liis.Count > 0) addLines.AddRange(liis);
                        }
                    }
                    loopLines[i].Clear();
                    loopLines[i].AddRange(addLines);
                }
                addLines.Clear();
                // The outer lines are cut by the beam region for every beam, with no level test,
                // unlike the loop lines above.
                foreach (DbLine line in orderOutLines)
                {
                    addLines.AddRange(GMath.LineSegmentOutRegion(line, beamReg));
                }
                orderOutLines.Clear();
                orderOutLines.AddRange(addLines);
            }
            //根据层叠本层立柱
            foreach (GuiColumn column in crossCols)
            {
                // A column's cutting level is its top offset alone.
                int endOffset = column.TopOffset;
                DbRegion clmReg = null;
                // A round column takes its region from its first circle. A polygon column with two
                // or fewer outline points cannot form a region, so it is skipped entirely, and the
                // outer lines are not cut by it either.
                if (column.ColType.IfCircle())
                {
                    clmReg = GMath.GetRegionOfCircle(column.Circles[0]);
                }
                else if (column.ColumnOutPts.Count <= 2) continue;
                else
                {
                    clmReg = GMath.GetRegionOfPolygon(column.ColumnOutPts);
                }
                for (int i = 0; i < loopLines.Count; i++)
                {
                    List<DbLine> segLines = loopLines[i];
                    // Loops above the column top are not cut by this column.
                    if (srcLevels[i] > endOffset) continue;
                    addLines.Clear();
                    foreach (DbLine line in segLines)
                    {
                        if (GMath.IfLineOnRegion(line, clmReg))
                        {
                            if (GMath.IfLineIsSideOfTwoRegs(line, clmReg, srcLoopRegs[i]))
                            {
                                if (srcLevels[i] <= endOffset)
                                {
                                    List<DbLine> liis = GMath.LineSegmentOutRegion(line, clmReg);
                                    if (liis != null) addLines.AddRange(liis);
                                }
                                else addLines.Add(line);
                            }
                            else
                            {
                                List<DbLine> liis = GMath.LineSegmentOutRegion(line, clmReg);
                                if (liis != null) addLines.AddRange(liis);
                            }
                        }
                        else
                        {
                            List<DbLine> liis = GMath.LineSegmentOutRegion(line, clmReg);
                            if (liis.Count > 0) addLines.AddRange(liis);
                        }
                    }
                    loopLines[i].Clear();
                    loopLines[i].AddRange(addLines);
                }
                addLines.Clear();
                foreach (DbLine line in orderOutLines)
                {
                    addLines.AddRange(GMath.LineSegmentOutRegion(line, clmReg));
                }
                orderOutLines.Clear();
                orderOutLines.AddRange(addLines);
            }
            //根据层叠本层墙
            foreach (GuiWall wall in crossWalls)
            {
                // A wall's level is the integer mean of its two top offsets, in the same way as
                // for beams.
                int endOffset = (wall.topStOffset + wall.TopEndOffset) / 2;
                DbRegion wallReg = GetWallRegion(wall);
                for (int i = 0; i < loopLines.Count; i++)
                {
                    List<DbLine> segLines = loopLines[i];
                    // Loops above that mean are left untouched by this wall.
                    if (srcLevels[i] > endOffset) continue;
                    addLines.Clear();
                    foreach (DbLine line in segLines)
                    {
                        if (GMath.IfLineOnRegion(line, wallReg))
                        {
                            if (GMath.IfLineIsSideOfTwoRegs(line, wallReg, srcLoopRegs[i]))
                            {
                                if (srcLevels[i] <= endOffset)
                                {
                                    List<DbLine> liis = GMath.LineSegmentOutRegion(line, wallReg);
                                    if (liis != null) addLines.AddRange(liis);
                                }
                                else addLines.Add(line);
                            }
                            else
                            {
                                List<DbLine> liis = GMath.LineSegmentOutRegion(line, wallReg);
                                if (liis != null) addLines.AddRange(liis);
                            }
                        }
                        else
                        {
                            List<DbLine> liis = GMath.LineSegmentOutRegion(line, wallReg);
                            if (liis.Count > 0) addLines.AddRange(liis);
                        }
                    }
                    loopLines[i].Clear();
                    loopLines[i].AddRange(addLines);
                }
                addLines.Clear();
                foreach (DbLine line in orderOutLines)
                {
                    addLines.AddRange(GMath.LineSegmentOutRegion(line, wallReg));
                }
                orderOutLines.Clear();
                orderOutLines.AddRange(addLines);
            }
            //根据层叠临近层立柱
            foreach (GuiColumn column in rowActColumns)
            {
                DbRegion clmReg = null;
                if (column.ColType.IfCircle())
                {
                    clmReg = GMath.GetRegionOfCircle(column.Circles[0]);
                }
                else if (column.ColumnOutPts.Count <= 2) continue;
                else
                {
                    clmReg = GMath.GetRegionOfPolygon(column.ColumnOutPts);
                }
                for (int i = 0; i < loopLines.Count; i++)
                {
                    List<DbLine> segLines = loopLines[i];
                    addLines.Clear();
                    foreach (DbLine line in segLines)
                    {
                        if (GMath.IfLineOnRegion(line, clmReg))
                        {
                            // Unlike same-floor columns, a line on an edge shared with a view
                            // column is kept whole, and only lines off that edge are cut.
                            if (GMath.IfLineIsSideOfTwoRegs(line, clmReg, srcLoopRegs[i]))
                            {
                                addLines.Add(line);
                            }
                            else
                            {
                                List<DbLine> liis = GMath.LineSegmentOutRegion(line, clmReg);
                                if (liis != null) addLines.AddRange(liis);
                            }
                        }
                        else
                        {
                            List<DbLine> liis = GMath.LineSegmentOutRegion(line, clmReg);
                            if (liis.Count > 0) addLines.AddRange(liis);
                        }
                    }
                    loopLines[i].Clear();
                    loopLines[i].AddRange(addLines);
                }
                // Outer lines are still cut by each view column's region in full.
                addLines.Clear();
                foreach (DbLine line in orderOutLines)
                {
                    addLines.AddRange(GMath.LineSegmentOutRegion(line, clmReg));
                }
                orderOutLines.Clear();
                orderOutLines.AddRange(addLines);
            }
            //根据层叠邻近层墙
            foreach (GuiWall wall in rowActWalls)
            {
                DbRegion wallReg = GetWallRegion(wall);
                for (int i = 0; i < loopLines.Count; i++)
                {
                    List<DbLine> segLines = loopLines[i];
                    addLines.Clear();
                    foreach (DbLine line in segLines)
                    {
                        if (GMath.IfLineOnRegion(line, wallReg))
                        {
                            if (GMath.IfLineIsSideOfTwoRegs(line, wallReg, srcLoopRegs[i]))
                            {
                                addLines.Add(line);
                            }
                            else
                            {
                                List<DbLine> liis = GMath.LineSegmentOutRegion(line, wallReg);
                                if (liis != null) addLines.AddRange(liis);
                            }
                        }
                        else
                        {
                            List<DbLine> liis = GMath.LineSegmentOutRegion(line, wallReg);
                            if (liis.Count > 0) addLines.AddRange(liis);
                        }
                    }
                    loopLines[i].Clear();
                    loopLines[i].AddRange(addLines);
                }
                addLines.Clear();
                foreach (DbLine line in orderOutLines)
                {
                    addLines.AddRange(GMath.LineSegmentOutRegion(line, wallReg));
                }
                orderOutLines.Clear();
                orderOutLines.AddRange(addLines);
            }
            //3.去掉在其他构件内的线段
            //这里没有处理，主要考虑去掉线段后环路中丢失线段的情况
            //感觉反正在搭上3d墙后底部出边界就显示不出来了
            //4.将每个环路再合成 形成新的基础详图
            List<DbLine> AllLoopLines = new List<DbLine>();
            // All loops are flattened into one list, so loop membership no longer matters once the
            // lines are merged.
            for (int i = 0; i < loopLines.Count; i++)
            {
                AllLoopLines.AddRange(loopLines[i]);
            }
            // LineMergeAll's return value is not read, so it is called only for its effect on the
            // list passed in. Loop lines and outer lines are merged separately.
            GMath.LineMergeAll(AllLoopLines);
            GMath.LineMergeAll(orderOutLines);
            for (int i = 0; i < orderOutLines.Count; i++)
            {
                // Surviving outer lines get pen 49, and pIndex is taken from each line's length
                // through GetPIndex.
                orderOutLines[i].penIndex = 49;
                orderOutLines[i].pIndex = GetPIndex(orderOutLines[i].GetLong());
            }
            AllLoopLines.AddRange(orderOutLines);
            // The old lines are cleared before the empty check, so gDet never keeps its previous
            // lines, whichever branch runs.
            gDet.Lines.Clear();
            // If every line was cut away, Activate is called instead, and whatever lines
            // gDet.Lines then holds get pen 50 and a length-based pIndex.
            if (AllLoopLines.Count == 0)
            {
                gDet.Activate();
                foreach (DbLine db in gDet.Lines)
                {
                    db.penIndex = 50;
                    db.pIndex = GetPIndex(db.GetLong());
                }
            }
            else gDet.Lines.AddRange(AllLoopLines);
        }
    }
}
