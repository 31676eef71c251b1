/*
 * Derives a contour polygon for each given plate and stores it in its ConPts. It gathers the
 * outline lines of non-deleted beams, non-circular columns and walls that lie inside the plate
 * outline or cross its edges. Wall lines that fall inside straight beams are then trimmed away,
 * and circular columns at the plate edge are bridged with a chord or a two-segment path. The lines
 * are then broken, closed and assembled into a polygon. If assembly fails, it retries with only
 * the lines inside the plate, then falls back to the plate outline. GetBeamEle looks up a
 * non-deleted beam in GBeams by UniqueId.
 */
using CyvaZa;
using System;
using System.Collections.Generic;


namespace GuiDB
{
    public partial class GuiFloor
    {

		/// <summary>
		/// Plates are handled one at a time. The candidate lists are reused across plates and
		/// cleared at the top of each pass, and every plate in CutPlates ends with ConPts assigned
		/// on every path.
		/// </summary>
		public void PlateLineCut(List<GuiPlate> CutPlates)
        {
            List<GuiBeam> GBeamCuts = new List<GuiBeam>();
            List<GuiWall> GWallCuts = new List<GuiWall>();
            List<GuiColumn> GColCuts = new List<GuiColumn>();//柱的外轮廓线用于做板洞口轮廓线后，圆柱的洞不能扣除，为了解决这个问题，要判断那些洞是属于哪根圆柱，索性处理圆柱的时候直接扣除，其它情况再在这里扣除。
            List<DbCircle> dcList = new List<DbCircle>();

            for (int i = 0; i < CutPlates.Count; i++)
            {
                GBeamCuts.Clear();

                GWallCuts.Clear();

                GColCuts.Clear();

                dcList.Clear();

                // Deleted beams are skipped. The area test is only a coarse prefilter before the
                // line-level tests below.
                for (int j = 0; j < GBeams.Count; j++)
                {
                    if (!GBeams[j].ifBeDel)
                    {
                        if (CutPlates[i].EleArea.IfCross(GBeams[j].EleArea))//不考虑标高，后续处理
                        {
                            GBeamCuts.Add(GBeams[j]);
                        }
                    }

                }

                for (int j = 0; j < GWalls.Count; j++)
                {
                    if (!GWalls[j].ifBeDel)
                    {
                        if (CutPlates[i].EleArea.IfCross(GWalls[j].EleArea))//不考虑标高，后续处理
                        {
                            GWallCuts.Add(GWalls[j]);
                        }
                    }
                }

                for (int j = 0; j < GColumns.Count; j++)
                {
                    if (!GColumns[j].ifBeDel)
                    {
                        if (CutPlates[i].EleArea.IfCross(GColumns[j].EleArea))//不考虑标高，后续处理
                        {
                            GColCuts.Add(GColumns[j]);
                        }
                    }
                }

                // Lines collects beam and column outlines first and wall outlines last. That order
                // matters because the trimming loop only scans from WallBeginIndex onward.
                List<DbLine> Lines = new List<DbLine>();

                // Gets one entry per accepted beam line, so the same beam can appear several
                // times. It is only used to trim wall lines.
                List<GuiBeam> TempBeams = new List<GuiBeam>();


                foreach (GuiBeam gb in GBeamCuts)
                {
                    foreach (DbLine dl in gb.Lines)
                    {
                        // A line is kept if it lies within the plate outline, or else if it
                        // crosses any plate edge with tolerance 0.01. The break stops after the
                        // first crossing, so each line is added at most once.
                        if (GMath.IfLineInPolygon(dl, CutPlates[i].plateOutPts))
                        {
                            Lines.Add(dl);

                            TempBeams.Add(gb);
                        }
                        else
                        {
                            for (int j = 0; j < CutPlates[i].plateLines.Count; j++)
                            {
                                if (GMath.LiSegmentCross(dl, CutPlates[i].plateLines[j], 0.01) != null)
                                {
                                    Lines.Add(dl);

                                    TempBeams.Add(gb);

                                    break;
                                }
                            }
                        }
                    }
                }

                foreach (GuiColumn gc in GColCuts)
                {
                    //如果不是圆柱，就直接扣除
                    if (!gc.ColType.IfCircle())
                    {
                        foreach (DbLine dl in gc.Lines)
                        {
                            if (GMath.IfLineInPolygon(dl, CutPlates[i].plateOutPts))
                            {
                                Lines.Add(dl);
                            }
                            else
                            {
                                for (int j = 0; j < CutPlates[i].plateLines.Count; j++)
                                {
                                    if (GMath.LiSegmentCross(dl, CutPlates[i].plateLines[j], 0.01) != null)
                                    {
                                        Lines.Add(dl);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else//如果是圆柱，找到这根圆柱在此板范围内的圆，加入到dcList中。
                    {
                        // Only the first circle of a circular column is used. It is queued when
                        // GMath.IfIn holds for it and any plate outline point with tolerance 1;
                        // the break keeps it from being queued twice.
                        if (gc.Circles.Count > 0)
                        {
                            foreach (DbPt dp in CutPlates[i].plateOutPts)
                            {
                                if (GMath.IfIn(gc.Circles[0], dp, 1))
                                {
                                    dcList.Add(gc.Circles[0]);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Everything before this index is beam or column geometry, which the trimming loop
                // never removes.
                int WallBeginIndex = Lines.Count;

                foreach (GuiWall gw in GWallCuts)
                {
                    foreach (DbLine dl in gw.Lines)
                    {
                        if (GMath.IfLineInPolygon(dl, CutPlates[i].plateOutPts))
                        {
                            Lines.Add(dl);
                        }
                        else
                        {
                            for (int j = 0; j < CutPlates[i].plateLines.Count; j++)
                            {
                                if (GMath.LiSegmentCross(dl, CutPlates[i].plateLines[j], 0.01) != null)
                                {
                                    Lines.Add(dl);

                                    break;
                                }
                            }
                        }
                    }
                }

                //把墙上的线在每个梁范围的多余部分削掉
                //1.梁的edncap有车度的不考虑，后面需要再判断处理
                //2.板定位文件中的梁的begincap以及墙的定位文件，在轻钢图一律算作垂直
                for (int j = WallBeginIndex; j < Lines.Count; j++)
                {
                    // Shortening both ends keeps a wall line that only touches a beam edge at its
                    // endpoints from counting as inside that beam.
                    DbLine temp = new DbLine(
                                            //把所有线段小长度切短，看是否会和梁相交，如果相交则不考虑此线段
                                            GMath.GetPtOnLine(Lines[j], true, 5),
                                            GMath.GetPtOnLine(Lines[j], false, 5), 9);

                    foreach (GuiBeam tempgb in TempBeams)
                    {
                        // Arc beams are skipped, so wall lines under curved beams are kept.
                        if (!tempgb.ifArc)//不是圆弧
                        {
                            if (GMath.IfLineInPolygon(temp, tempgb.GetOutPts()))
                            {
                                // Decrementing j after RemoveAt keeps the index on the line that
                                // shifted into this slot.
                                Lines.RemoveAt(j);
                                j--;
                                break;
                            }
                        }
                    }
                }

                if (dcList.Count > 0)
                {
                    List<DbPt> tempIpts = new List<DbPt>();

                    DbPt tdpt = null;
                    DbPt tdpt2 = null;

                    foreach (DbCircle tdc in dcList)
                    {
                        tempIpts.Clear();

                        // Only lines with exactly one intersection with the circle contribute a
                        // point. Lines with two hits or none are ignored.
                        foreach (DbLine dl in Lines)
                        {
                            GMath.LineSegmentCircleCross(dl, tdc, out tdpt, out tdpt2);

                            if (tdpt != null && tdpt2 == null)
                            {
                                tempIpts.Add(tdpt);
                            }
                            else if (tdpt == null && tdpt2 != null)
                            {
                                tempIpts.Add(tdpt2);
                            }
                        }

                        // The circle is bridged only when exactly two single-hit points are found.
                        // Any other count leaves the contour open there.
                        if (tempIpts.Count == 2)
                        {
                            DbLine tempDl = new DbLine(tempIpts[0], tempIpts[1], 9);

                            // Close points are joined by a straight chord. For example, hits 150
                            // apart give one segment, while hits 300 apart take the path below.
                            if (GMath.Distance(tempIpts[0], tempIpts[1]) < 200)
                            {
                                Lines.Add(tempDl);
                            }
                            else
                            {
                                //对tempIp[0]点及tempIp[1]点，分别求其到圆心的线的延长线线上的在圆上的点，这两点谁离交点不远，就保留谁
                                DbPt dpPer = GMath.GetPtOutLine(new DbLine(tdc.CPt, tempDl.ptMid, 9), false, 10000);

                                DbPt tempPt1 = null;
                                DbPt tempPt2 = null;
                                // The first non-null intersection becomes the apex of a
                                // two-segment path from ptSt to ptEnd. If neither is found, no
                                // bridge is added.
                                GMath.LineSegmentCircleCross(new DbLine(tdc.CPt, dpPer, 9), tdc, out tempPt1, out tempPt2);

                                if (tempPt1 != null)
                                {
                                    Lines.Add(new DbLine(tempDl.ptSt, tempPt1, 9));

                                    Lines.Add(new DbLine(tempPt1, tempDl.ptEnd, 9));
                                }
                                else if (tempPt2 != null)
                                {
                                    Lines.Add(new DbLine(tempDl.ptSt, tempPt2, 9));

                                    Lines.Add(new DbLine(tempPt2, tempDl.ptEnd, 9));
                                }
                            }



                            tempIpts.Clear();
                        }
                    }

                    dcList.Clear();
                }

                // Lines are passed through GMath.LineBreak with tolerance 5, and the result
                // through FindCloseLines, before the polygon is assembled.
                List<DbLine> CutLs = GMath.LineBreak(Lines, 5);

                GMath.FindCloseLines(CutLs);

                for (int j = 0; j < CutLs.Count; j++)
                {
                    // Segments whose endpoints coincide within 1 are degenerate and are dropped,
                    // reindexing as in the trimming loop.
                    if (GMath.IfOverlap(CutLs[j].ptSt, CutLs[j].ptEnd, 1))
                    {
                        CutLs.RemoveAt(j);
                        j--;
                    }
                }


                // At least three segments are needed to enclose an area. With fewer, the plate
                // outline is used directly.
                if (CutLs.Count > 2)
                {
                    // A null result means the segments could not be assembled into a polygon.
                    List<DbPt> dpList = GMath.GetPolygonPts(CutLs);

                    if (dpList != null)
                    {
                        CutPlates[i].ConPts = dpList;
                    }
                    else
                    {
                        //如果存在交点不符合组合条件把不在板内的线砍掉再试一次
                        for (int j = 0; j < CutLs.Count; j++)
                        {
                            // Keeps only segments whose midpoint lies inside the plate outline
                            // before the second attempt.
                            if (!GMath.IfPtInPolygon(CutLs[j].ptMid, CutPlates[i].plateOutPts))
                            {
                                CutLs.RemoveAt(j);
                                j--;
                                continue;
                            }
                        }

                        dpList = GMath.GetPolygonPts(CutLs);

                        if (dpList != null)
                        {
                            CutPlates[i].ConPts = dpList;
                        }
                        else
                        {
                            // Last resort: ConPts refers to the same list object as plateOutPts,
                            // so later edits to one show through the other.
                            CutPlates[i].ConPts = CutPlates[i].plateOutPts;
                        }
                    }
                }
                else
                {
                    CutPlates[i].ConPts = CutPlates[i].plateOutPts;
                }
            }
        }

        /// <summary>
        /// Linear search in list order, so the first match wins if UniqueIds repeat. Deleted beams
        /// are never returned even when their UniqueId matches, and null is returned when nothing
        /// matches.
        /// </summary>
        public GuiBeam GetBeamEle(string UniqueId)
        {
            foreach (GuiBeam gb in GBeams)
            {
                if (gb.ifBeDel)
                {
                    continue;
                }
                
                if (gb.UniqueId == UniqueId)
                {
                    return gb;
                }
            }
            return null;
        }

    }
}
