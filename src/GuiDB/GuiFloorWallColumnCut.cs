/*
 * Recomputes the outline segments drawn for walls and columns on this floor. For each wall, the
 * wall region's first loop is clipped by every overlapping column and then every other overlapping
 * wall, and the surviving pieces become the wall's Lines. Wall lines default to pen 1 and switch
 * to pen 4 when their midpoint lies inside a qualifying plate. Columns keep their lines, which are
 * reset to pen 0 and switched to pen 3 when at least two of three sample points fall inside
 * qualifying plates. Both methods read the floor's shared GWalls, GColumns and GPlates and ignore
 * elements flagged ifBeDel.
 */
using System.Collections.Generic;
using SyteNix;
using CyvaZa;

namespace GuiDB
{
    public partial class GuiFloor
    {
        //墙线剪裁
        public void WallLineCutNew(List<GuiWall> CutWalls)
        {
            // These lists are allocated once and cleared at the start of each wall's pass.
            List<GuiWall> SelectWalls = new List<GuiWall>();
            List<GuiColumn> SelectColumns = new List<GuiColumn>();
            List<GuiPlate> SelectPlates = new List<GuiPlate>();
            for (int i = 0; i < CutWalls.Count; i++)
            {
                // Clearing first means the clipped result replaces any earlier lines instead of
                // adding to them.
                CutWalls[i].Lines.Clear();
                SelectWalls.Clear();
                SelectColumns.Clear();
                SelectPlates.Clear();
                //计算相交的墙
                for (int j = 0; j < GWalls.Count; j++)
                {
                    // The UniqueId check keeps a wall from selecting itself, which would clip its
                    // whole outline away.
                    if ((!GWalls[j].ifBeDel) && CutWalls[i].EleArea.IfCross(GWalls[j].EleArea) && (CutWalls[i].UniqueId != GWalls[j].UniqueId))
                    {
                        SelectWalls.Add(GWalls[j]);
                    }
                }
                //计算相交柱
                for (int j = 0; j < GColumns.Count; j++)
                {
                    if ((!GColumns[j].ifBeDel) && CutWalls[i].EleArea.IfCross(GColumns[j].EleArea))
                    {
                        SelectColumns.Add(GColumns[j]);
                    }
                }
                //计算相交  板
                for (int j = 0; j < GPlates.Count; j++)
                {
                    if ((!GPlates[j].ifBeDel) && CutWalls[i].EleArea.IfCross(GPlates[j].EleArea))
                    {
                        SelectPlates.Add(GPlates[j]);
                    }
                }
                DbRegion WallReg = GFunc.GetWallRegion(CutWalls[i], this);
                List<DbLine> CutLines = new List<DbLine>();
                // Only the first loop of the wall region seeds the segments to be clipped.
                foreach (DbLine line in WallReg.Loops[0].Lines)
                {
                    CutLines.Add(line.EleCopy());
                }
                List<DbLine> LinesTemp = new List<DbLine>();
               //切掉相交柱
                for (int j = 0; j < SelectColumns.Count; j++)
                {
                    // Each column pass rebuilds CutLines from the pieces left outside that column.
                    // A segment with a null or empty result is dropped, so a segment lying
                    // entirely inside a column disappears.
                    LinesTemp.Clear();
                    DbRegion ColumReg = GFunc.GetColRegion(SelectColumns[j]);
                    for (int k = 0; k < CutLines.Count; k++)
                    {
                        List<DbLine> sysLines = GMath.LineSegmentOutRegion(CutLines[k], ColumReg);
                        if (sysLines != null && sysLines.Count > 0)
                        {
                            LinesTemp.AddRange(sysLines);
                        }
                    }
                    CutLines.Clear();
                    CutLines.AddRange(LinesTemp);
                }
                //切掉 墙
                for (int j = 0; j < SelectWalls.Count; j++)
                {
                    LinesTemp.Clear();
                    DbRegion GReg = GFunc.GetWallRegion(SelectWalls[j], this);
                    for (int k = 0; k < CutLines.Count; k++)
                    {
                        // A segment lying on another wall's region is kept whole if it is a side
                        // of both regions. Otherwise it is clipped like any other segment.
                        if (GMath.IfLineOnRegion(CutLines[k], GReg))
                        {
                            //是否与两边共线
                            if (GMath.IfLineIsSideOfTwoRegs(CutLines[k], GReg, WallReg))
                            {
                                LinesTemp.Add(CutLines[k]);
                                continue;
                            }
                            //针对墙面
                            List<DbLine> sysLines = GMath.LineSegmentOutRegion(CutLines[k], GReg);
                            if (sysLines != null && sysLines.Count > 0)
                            {
                                LinesTemp.AddRange(sysLines);
                            }
                            continue;
                        }
                        List<DbLine> sysLine = GMath.LineSegmentOutRegion(CutLines[k], GReg);
                        if (sysLine != null && sysLine.Count > 0)
                        {
                            LinesTemp.AddRange(sysLine);
                        }
                    }
                    CutLines.Clear();
                    CutLines.AddRange(LinesTemp);
                }
                // WallRec runs only after Lines holds the fully clipped segments.
                CutWalls[i].Lines.AddRange(CutLines);
                CutWalls[i].WallRec(true);
                //查找板下区域 去重
                for (int j = 0; j < CutWalls[i].Lines.Count; j++)
                {
                    // Every line starts at pen 1 and keeps it unless a plate below matches.
                    CutWalls[i].Lines[j].penIndex = 1;
                    for (int k = 0; k < SelectPlates.Count; k++)
                    {
                        // Hole plates and plates whose PlateType.B is zero or negative never mark
                        // lines.
                        if (SelectPlates[k].IfHole || SelectPlates[k].PlateType.B <= 0)
                        {
                            continue;
                        }
                        // A plate counts only if its Offset is at or above both the start and end
                        // top offsets. For example, Offset 3.0 with top offsets 3.0 and 3.2 is
                        // skipped.
                        if (SelectPlates[k].Offset < CutWalls[i].TopStOffset || SelectPlates[k].Offset < CutWalls[i].TopEndOffset)
                        {
                            continue;
                        }
                        if (GMath.IfPtInPolygon(CutWalls[i].Lines[j].ptMid, SelectPlates[k].plateOutPts))
                        {
                            CutWalls[i].Lines[j].penIndex = 4;
                            CutWalls[i].Lines[j].GetPIndex();
                            // Setting k past the count ends the plate loop, so the first matching
                            // plate decides and GetPIndex runs once per line.
                            k = SelectPlates.Count + 2;
                        }
                    }
                }
            }
        }

        //柱子线段剪裁
        public void ColumnLineCut(List<GuiColumn> CutColumns)
        {
            // The plate list is reused across columns and cleared for each one.
            List<GuiPlate> SelectPlates = new List<GuiPlate>();
            for (int i = 0; i < CutColumns.Count; i++)
            {
                SelectPlates.Clear();
                //选中与柱子 有交集的板
                for (int j = 0; j < GPlates.Count; j++)
                {
                    if ((!GPlates[j].ifBeDel) && CutColumns[i].EleArea.IfCross(GPlates[j].EleArea))
                    {
                        SelectPlates.Add(GPlates[j]);
                    }
                }
                for (int j = 0; j < CutColumns[i].Lines.Count; j++)
                {
                    // Every line is reset to pen 0 and pIndex 0 before testing, so marks from an
                    // earlier run do not persist.
                    CutColumns[i].Lines[j].penIndex = 0;
                    CutColumns[i].Lines[j].pIndex = 0;
                    // ptNum adds up hits for start, end and midpoint across all qualifying plates.
                    // Start inside one plate and end inside another gives 2 and marks the line,
                    // while only the midpoint inside gives 1 and does not.
                    int ptNum = 0;
                    for (int k = 0; k < SelectPlates.Count; k++)
                    {
                        if (SelectPlates[k].IfHole || SelectPlates[k].PlateType.B <= 0)
                        {
                            continue;
                        }
                        // Plates whose Offset is below the column's TopOffset are ignored.
                        if (SelectPlates[k].Offset < CutColumns[i].TopOffset)
                        {
                            continue;
                        }
                        if (GMath.IfPtInPolygon(CutColumns[i].Lines[j].ptSt, SelectPlates[k].plateOutPts))
                        {
                            ptNum++;
                        }
                        if (GMath.IfPtInPolygon(CutColumns[i].Lines[j].ptEnd, SelectPlates[k].plateOutPts))
                        {
                            ptNum++;
                        }
                        if (GMath.IfPtInPolygon(CutColumns[i].Lines[j].ptMid, SelectPlates[k].plateOutPts))
                        {
                            ptNum++;
                        }
                    }
                    if (ptNum >= 2)
                    {
                        CutColumns[i].Lines[j].penIndex = 3;
                        CutColumns[i].Lines[j].GetPIndex();
                    }
                }
                // Circles are only reset to pen 0 and are never marked by plates.
                for (int j = 0; j < CutColumns[i].Circles.Count; j++)
                {
                    CutColumns[i].Circles[j].penIndex = 0;
                    CutColumns[i].Circles[j].pIndex = 0;
                }
            }
        }
    }
}
