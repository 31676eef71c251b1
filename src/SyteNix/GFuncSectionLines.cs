/*
 * Builds the line work for a section view taken along a cut line. For each view on the cut line,
 * it gathers the floor's beams, plates, columns, walls, stairs and details that lie in the strip
 * swept back from the cut line by its depth. It sorts them into cut or near categories against the
 * cut line and collects their section lines through LinesIntersectAll. When the depth allows,
 * offset cut lines spaced partWidth apart further back find elements the cut line missed. Their
 * sections from LinesOfEleSection are passed through LinesIntersectEleSection against the other
 * classified elements, and what remains goes into a second, hidden list. Both lists are merged and
 * given pens 60 and 61, and the vertical lines on the two end edges of the placed section are
 * replaced by single break-line spans.
 */
using EBCore;
using GuiDB;
using CyvaZa;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// Returns the lines of one section placed at ptPut, collected across every view in
        /// cutline.gViews. The cut line must have at least two ConPts, because both the cut and the
        /// right-edge position come from ConPts[0] and ConPts[1].
        /// </summary>
        public static List<DbLine> GetSectionLines(EBDB EbDb, GuiCutline cutline, DbPt ptPut)
        {
            // Activate is called before Depth, ConPts and gViews are read below, so keep it first.
            cutline.Activate();

            // depth sets both the depth of the search strip and how many offset passes run.
            // partWidth is the spacing between offset cut lines. With depth 130 the offsets are
            // 40, 80 and 120; with a depth of 40 or less no offset pass runs at all.
            var depth = cutline.Depth;
            var partWidth = 40;
            // sectLine is built from new DbPt objects made from the first two control points. It
            // stays fixed for every view, and each offset and test line later is derived from it.
            var sectLine = new DbLine(new DbPt(cutline.ConPts[0].X, cutline.ConPts[0].Y), new DbPt(cutline.ConPts[1].X, cutline.ConPts[1].Y), 9);
            var sectPtPut = ptPut;
            // allLines takes lines from elements met by the cut line itself, HideLines takes what
            // is left of elements first met by an offset line, and showlines is only filled after
            // every view has been processed.
            List<DbLine> allLines = new List<DbLine>();
            List<DbLine> HideLines = new List<DbLine>();
            List<DbLine> showlines = new List<DbLine>();
            // Each view contributes the elements of its own GFloor, sectioned at its own GLevel.
            // Results from all views accumulate into the same allLines and HideLines.
            foreach (var item in cutline.gViews)
            {
                if (sectLine == null)
                {
                    // showlines is still empty at this point, so returning here yields an empty
                    // list even if earlier views had already added to allLines.
                    return showlines;
                }
                //全剖面下线过滤分类
                var BeamCrossSect = new List<DbElement>();
                var BeamNearSect = new List<DbElement>();
                var PlateCrossSect = new List<DbElement>();
                var ColumnCrossSect = new List<DbElement>();
                var WallCrossSect = new List<DbElement>();
                var WallNearSect = new List<DbElement>();
                var StairCrossSect = new List<DbElement>();
                var DetailCrossSect = new List<DbElement>();
                // Eight category lists in a fixed order: cut beams, parallel near beams, plates,
                // columns, cut walls, parallel near walls, stairs and details. FilterLineGroup1
                // holds the lists themselves rather than copies, so it always reflects what is
                // added to them.
                var FilterLineGroup1 = new List<List<DbElement>>
                {
                    BeamCrossSect,
                    BeamNearSect,
                    PlateCrossSect,
                    ColumnCrossSect,
                    WallCrossSect,
                    WallNearSect,
                    StairCrossSect,
                    DetailCrossSect
                };


                var ElementInSectView = new List<DbElement>();
                var ViewCutRect = new DbLine(cutline.ConPts[0], cutline.ConPts[1], 9);
                DbLine ViewTailLine;
                // The strip runs from the cut line to a copy offset by Depth, on the same side
                // later used for offset cuts. A depth of 1 or less still gives a strip 1 unit
                // deep, so the quadrilateral never collapses to a line.
                if (cutline.Depth > 1)
                {
                    ViewTailLine = GMath.LineOffset(ViewCutRect, true, cutline.Depth);
                }
                else
                {
                    ViewTailLine = GMath.LineOffset(ViewCutRect, true, 1);
                }
                var LinesInSectView = new GuiRec(
                    new List<DbPt>() {
                        ViewCutRect.ptSt,
                        ViewCutRect.ptEnd,
                        ViewTailLine.ptEnd,
                        ViewTailLine.ptSt },
                    9);
                // An element is considered only when IfInExact reports it inside the strip. Every
                // later step, including the offset passes, draws from ElementInSectView, filled by
                // type in the order beams, plates, columns, walls, stairs and details.
                foreach (var ele in item.GFloor.GBeams)
                {
                    if (GMath.IfInExact(LinesInSectView, ele))
                    {
                        ElementInSectView.Add(ele);
                    }
                }
                foreach (var ele in item.GFloor.GPlates)
                {
                    if (GMath.IfInExact(LinesInSectView, ele))
                    {
                        ElementInSectView.Add(ele);
                    }
                }
                foreach (var ele in item.GFloor.GColumns)
                {
                    if (GMath.IfInExact(LinesInSectView, ele))
                    {
                        ElementInSectView.Add(ele);
                    }
                }
                foreach (var ele in item.GFloor.GWalls)
                {
                    if (GMath.IfInExact(LinesInSectView, ele))
                    {
                        ElementInSectView.Add(ele);
                    }
                }
                foreach (var ele in item.GFloor.GStairs)
                {
                    if (GMath.IfInExact(LinesInSectView, ele))
                    {
                        ElementInSectView.Add(ele);
                    }
                }
                foreach (var ele in item.GFloor.GDetails)
                {
                    if (GMath.IfInExact(LinesInSectView, ele))
                    {
                        ElementInSectView.Add(ele);
                    }
                }

                //分类
                foreach (var ele in ElementInSectView)
                {
                    // Deleted beams are skipped. A beam whose axis segment crosses sectLine is a
                    // cut beam and skips the parallel test. Otherwise, a beam whose axis is
                    // parallel and no farther than BeamType.B / 2 from the line counts as near;
                    // for example, with B of 300 a parallel axis 120 away is near and one 160 away
                    // is dropped.
                    if (ele is GuiBeam)
                    {
                        var gBeam = ele as GuiBeam;
                        if (gBeam.ifBeDel)
                        {
                            continue;
                        }
                        if (GMath.LiSegmentCross(sectLine, gBeam.axisLine) != null)
                        {
                            BeamCrossSect.Add(gBeam);
                            continue;
                        }
                        if(GMath.IfParallel(sectLine, gBeam.axisLine))
                        {
                            if(GMath.Distance(sectLine, gBeam.axisLine) <= gBeam.BeamType.B / 2)
                            {
                                BeamNearSect.Add(gBeam);
                            }
                        }
                    }
                }
                //板
                foreach (var ele in ElementInSectView)
                {
                    // A plate is found by scanning plateLines until the first one that crosses
                    // sectLine, and the scan stops there either way. The plate is only kept when
                    // PlateType.B is non-zero and IfHole is false, so a crossing hole, or a plate
                    // with B of zero, adds nothing.
                    if (ele is GuiPlate)
                    {
                        var gPlate = ele as GuiPlate;
                        if (gPlate.ifBeDel)
                        {
                            continue;
                        }
                        foreach (var line in gPlate.plateLines)
                        {
                            if (GMath.LiSegmentCross(sectLine, line) != null)
                            {
                                if (gPlate.PlateType.B!=0 && !gPlate.IfHole)
                                {
                                    PlateCrossSect.Add(gPlate);
                                }
                                break;
                            }
                        }
                    }
                }
                foreach (var ele in ElementInSectView)
                {
                    // A column is tested against its ColumnOutPts outline when that has points,
                    // and otherwise against the point polygon GetCircleDivPts makes from
                    // Circles[0]. It counts as cut when IfLineOutPolygon says the line is not
                    // outside that polygon. A column with an empty outline must therefore have at
                    // least one circle.
                    if (ele is GuiColumn)
                    {
                        var gColumn = ele as GuiColumn;
                        if (gColumn.ifBeDel)
                        {
                            continue;
                        }
                        if (gColumn.ColumnOutPts.Count != 0)
                        {
                            if (!GMath.IfLineOutPolygon(sectLine, gColumn.ColumnOutPts))
                            {
                                ColumnCrossSect.Add(gColumn);
                            }
                        }
                        else
                        {
                            var ptsdiv = GMath.GetCircleDivPts(gColumn.Circles[0]);
                            if (!GMath.IfLineOutPolygon(sectLine, ptsdiv))
                            {
                                ColumnCrossSect.Add(gColumn);
                            }
                        }

                    }
                }
                //墙
                foreach (var ele in ElementInSectView)
                {
                    // Walls follow the same rule as beams: a crossing axis makes a cut wall, and
                    // otherwise a parallel axis within WallType.B / 2 makes a near wall.
                    if (ele is GuiWall)
                    {
                        var gWall = ele as GuiWall;
                        if (gWall.ifBeDel)
                        {
                            continue;
                        }
                        if (GMath.LiSegmentCross(sectLine, gWall.axisLine) != null)
                        {
                            WallCrossSect.Add(gWall);
                            continue;
                        }
                        if (GMath.IfParallel(sectLine, gWall.axisLine))
                        {
                            if (GMath.Distance(sectLine, gWall.axisLine) <= gWall.WallType.B / 2)
                            {
                                WallNearSect.Add(gWall);
                            }
                        }


                    }
                }
                foreach (var ele in ElementInSectView)
                {
                    if (ele is GuiStair)
                    {
                        var gStair = ele as GuiStair;
                        if (gStair.ifBeDel)
                        {
                            continue;
                        }

                        // A stair is cut when sectLine crosses either Lines[2] or its last line,
                        // so every stair that reaches this test needs at least three lines.
                        if (GMath.LiSegmentCross(sectLine, gStair.Lines[2]) != null|| GMath.LiSegmentCross(sectLine, gStair.Lines.Last()) != null)
                        {
                            StairCrossSect.Add(gStair);
                        }
                    }
                }
                foreach (var ele in ElementInSectView)
                {
                    if (ele is GuiDetail)
                    {
                        var gDetail = ele as GuiDetail;
                        if (gDetail.ifBeDel)
                        {
                            continue;
                        }
                        // Details are tested by control-point count: two points form a straight
                        // segment tested with LiSegmentCross, and three form an arc tested with
                        // LineSegmentArcCross. Details with any other count are never classified
                        // and so never sectioned.
                        if (gDetail.ConPts.Count == 2)
                        {
                            if (GMath.LiSegmentCross(sectLine, new DbLine(gDetail.ConPts[0].EleCopy(), gDetail.ConPts[1].EleCopy(), 9)) != null)
                            {
                                DetailCrossSect.Add(gDetail);
                            }
                        }
                        else if (gDetail.ConPts.Count == 3)
                        {
                            if (GMath.LineSegmentArcCross(sectLine, new DbLine(gDetail.ConPts[0].EleCopy(), gDetail.ConPts[1].EleCopy(), gDetail.ConPts[2].EleCopy(), 9)) != null)
                            {
                                DetailCrossSect.Add(gDetail);
                            }
                        }
                    }
                }


                foreach (var list in FilterLineGroup1)
                {
                    foreach (var ele in list)
                    {
                        // Each classified element of this view is sectioned with
                        // LinesIntersectAll, which is given the element, all eight lists,
                        // sectLine, the placement point and the view's GLevel. An element that
                        // returns no lines is skipped, and the rest are appended to allLines.
                        List<DbLine> lineList1 = LinesIntersectAll(item, ele, FilterLineGroup1, sectLine, sectPtPut, item.GLevel);
                        if (lineList1.Count < 1)
                        {
                            continue;
                        }
                        allLines.AddRange(lineList1);
                    }
                }

                // Offset passes start one partWidth behind the cut and step by partWidth while
                // still short of depth. Each pass picks up only elements that the cut line and
                // every earlier offset missed.
                if (depth > 0)
                {
                    for (double offsetlength = partWidth; offsetlength < depth; offsetlength += partWidth)
                    {
                        // Each offset cut is sectLine shifted by offsetlength, on the same side as
                        // the search strip's tail line.
                        DbLine cutlineOffset = GMath.LineOffset(sectLine, true, offsetlength);
                        var BeamCrossSectOffset = new List<DbElement>();
                        var BeamNearSectOffset = new List<DbElement>();
                        var PlateCrossSectOffset = new List<DbElement>();
                        var ColumnCrossSectOffset = new List<DbElement>();
                        var WallCrossSectOffset = new List<DbElement>();
                        var WallNearSectOffset = new List<DbElement>();
                        var StairCrossSectOffset = new List<DbElement>();
                        var DetailCrossSectOffset = new List<DbElement>();

                        // These Offset lists hold only the elements first met at this offset.
                        // FilterLineGroupOffset keeps them in the same order as the primary lists.
                        var FilterLineGroupOffset = new List<List<DbElement>>
                        {
                            BeamCrossSectOffset,
                            BeamNearSectOffset,
                            PlateCrossSectOffset,
                            ColumnCrossSectOffset,
                            WallCrossSectOffset,
                            WallNearSectOffset,
                            StairCrossSectOffset,
                            DetailCrossSectOffset
                        };
                        foreach (var ele in ElementInSectView)
                        {
                            if (ele is GuiBeam)
                            {
                                var gBeam = ele as GuiBeam;
                                if (gBeam.ifBeDel)
                                {
                                    continue;
                                }
                                // Beams already in a primary list, which by now includes finds
                                // from earlier offsets, are skipped. So each element sits in at
                                // most one category and is classified at the nearest line that
                                // reaches it.
                                if (BeamCrossSect.Contains(gBeam) || BeamNearSect.Contains(gBeam))
                                {
                                    continue;
                                }
                                if (GMath.LiSegmentCross(cutlineOffset, gBeam.axisLine) != null)
                                {
                                    BeamCrossSectOffset.Add(gBeam);
                                    continue;
                                }
                                if (GMath.IfParallel(cutlineOffset, gBeam.axisLine))
                                {
                                    if (GMath.Distance(cutlineOffset, gBeam.axisLine) <= gBeam.BeamType.B / 2)
                                    {
                                        BeamNearSectOffset.Add(gBeam);
                                    }
                                }
                            }
                        }
                        // Plates, columns, walls, stairs and details below repeat the primary-pass
                        // tests against cutlineOffset. Each type likewise skips anything already
                        // in its primary lists.
                        foreach (var ele in ElementInSectView)
                        {
                            if (ele is GuiPlate)
                            {
                                var gPlate = ele as GuiPlate;
                                if (gPlate.ifBeDel)
                                {
                                    continue;
                                }
                                if (PlateCrossSect.Contains(gPlate))
                                {
                                    continue;
                                }
                                foreach (var line in gPlate.plateLines)
                                {
                                    if (GMath.LiSegmentCross(cutlineOffset, line) != null)
                                    {
                                        if (gPlate.PlateType.B != 0 && !gPlate.IfHole)
                                        {
                                            PlateCrossSectOffset.Add(gPlate);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        foreach (var ele in ElementInSectView)
                        {
                            if (ele is GuiColumn)
                            {
                                var gColumn = ele as GuiColumn;
                                if (gColumn.ifBeDel)
                                {
                                    continue;
                                }
                                if (ColumnCrossSect.Contains(gColumn))
                                {
                                    continue;
                                }
                                if (gColumn.ColumnOutPts.Count != 0)
                                {
                                    if (!GMath.IfLineOutPolygon(cutlineOffset, gColumn.ColumnOutPts))
                                    {
                                        ColumnCrossSectOffset.Add(gColumn);
                                    }
                                }
                                else
                                {
                                    var ptsdiv = GMath.GetCircleDivPts(gColumn.Circles[0]);
                                    if (!GMath.IfLineOutPolygon(cutlineOffset, ptsdiv))
                                    {
                                        ColumnCrossSectOffset.Add(gColumn);
                                    }
                                }
                            }
                        }
                        foreach (var ele in ElementInSectView)
                        {
                            if (ele is GuiWall)
                            {
                                var gWall = ele as GuiWall;
                                if (gWall.ifBeDel)
                                {
                                    continue;
                                }
                                if (WallCrossSect.Contains(gWall) || WallNearSect.Contains(gWall))
                                {
                                    continue;
                                }
                                if (GMath.LiSegmentCross(cutlineOffset, gWall.axisLine) != null)
                                {
                                    WallCrossSectOffset.Add(gWall);
                                    continue;
                                }
                                if (GMath.IfParallel(cutlineOffset, gWall.axisLine))
                                {
                                    if (GMath.Distance(cutlineOffset, gWall.axisLine) <= gWall.WallType.B / 2)
                                    {
                                        WallNearSectOffset.Add(gWall);
                                    }
                                }
                            }
                        }
                        foreach (var ele in ElementInSectView)
                        {
                            if (ele is GuiStair)
                            {
                                var gStair = ele as GuiStair;
                                if (gStair.ifBeDel)
                                {
                                    continue;
                                }
                                if (StairCrossSect.Contains(gStair))
                                {
                                    continue;
                                }
                                // Here only Lines[2] is tested against the offset line. The
                                // primary pass also accepts a crossing of the stair's last line.
                                if (GMath.LiSegmentCross(cutlineOffset, gStair.Lines[2]) != null)
                                {
                                    StairCrossSectOffset.Add(gStair);
                                }
                            }
                        }
                        foreach (var ele in ElementInSectView)
                        {
                            if (ele is GuiDetail)
                            {
                                var gDetail = ele as GuiDetail;
                                if (gDetail.ifBeDel)
                                {
                                    continue;
                                }
                                if (DetailCrossSect.Contains(gDetail))
                                {
                                    continue;
                                }
                                if (gDetail.ConPts.Count == 2)
                                {
                                    if (GMath.LiSegmentCross(cutlineOffset, new DbLine(gDetail.ConPts[0].EleCopy(), gDetail.ConPts[1].EleCopy(), 9)) != null)
                                    {
                                        DetailCrossSectOffset.Add(gDetail);
                                    }
                                }
                                else if (gDetail.ConPts.Count == 3)
                                {
                                    if (GMath.LineSegmentArcCross(cutlineOffset, new DbLine(gDetail.ConPts[0].EleCopy(), gDetail.ConPts[1].EleCopy(), gDetail.ConPts[2].EleCopy(), 9)) != null)
                                    {
                                        DetailCrossSectOffset.Add(gDetail);
                                    }
                                }
                            }
                        }

                        // This pass's finds are merged into the primary lists before sectioning,
                        // which has two effects. The next offset pass skips these elements, and
                        // FilterLineGroup2, which refers to the same primary lists, now includes
                        // them among the elements compared against.
                        BeamCrossSect.AddRange(BeamCrossSectOffset);
                        BeamNearSect.AddRange(BeamNearSectOffset);
                        PlateCrossSect.AddRange(PlateCrossSectOffset);
                        ColumnCrossSect.AddRange(ColumnCrossSectOffset);
                        WallCrossSect.AddRange(WallCrossSectOffset);
                        WallNearSect.AddRange(WallNearSectOffset);
                        StairCrossSect.AddRange(StairCrossSectOffset);
                        DetailCrossSect.AddRange(DetailCrossSectOffset);

                        var FilterLineGroup2 = new List<List<DbElement>>
                        {
                            BeamCrossSect,
                            BeamNearSect,
                            PlateCrossSect,
                            ColumnCrossSect,
                            WallCrossSect,
                            WallNearSect,
                            StairCrossSect,
                            DetailCrossSect
                        };

                        // Only elements first met at this offset are sectioned here. Elements from
                        // the primary pass were already handled through LinesIntersectAll.
                        foreach (var list in FilterLineGroupOffset)
                        {
                            foreach (var ele in list)
                            {
                                // LinesOfEleSection returns groups of lines for the element cut by
                                // cutlineOffset, and these are flattened into linesPre. A second
                                // call with the same arguments supplies linesPreCopy, which is
                                // never reassigned here and is handed to every
                                // LinesIntersectEleSection call alongside the current linesPre.
                                List<List<DbLine>> linesPreList = LinesOfEleSection(cutlineOffset, ele, sectPtPut, item, item.GLevel);
                                List<DbLine> linesPre = new List<DbLine>();
                                for (int i = 0; i < linesPreList.Count; i++)
                                {
                                    linesPre.AddRange(linesPreList[i]);
                                }
                                var linesPreCopy = LinesOfEleSection(cutlineOffset, ele, sectPtPut, item, item.GLevel);

                                if (linesPre == null || linesPre.Count == 0)
                                {
                                    continue;
                                }
                                // Every element in all eight accumulated lists, from the primary
                                // pass, earlier offsets and this one, is checked in turn. As soon
                                // as linesPre becomes empty, the remaining lists and elements are
                                // abandoned.
                                for (int i = 0; i < FilterLineGroup2.Count; i++)
                                {
                                    if (linesPre == null || linesPre.Count == 0)
                                    {
                                        break;
                                    }
                                    var list1 = FilterLineGroup2[i];

                                    foreach (var ele2 in list1)
                                    {
                                        if (linesPre == null || linesPre.Count == 0)
                                        {
                                            break;
                                        }
                                        // The element is never compared with itself.
                                        if (ele == ele2)
                                        {
                                            continue;
                                        }
                                        // Test lines run from sectLine itself (lenTest 0) to the
                                        // current offset inclusive, in partWidth steps; for an
                                        // offsetlength of 80 they sit at 0, 40 and 80. The first
                                        // test line that meets ele2, using the test for its
                                        // category, triggers one LinesIntersectEleSection call
                                        // with that line and then breaks. So each other element
                                        // replaces linesPre at most once.
                                        for (double lenTest = 0; lenTest <= offsetlength; lenTest += partWidth)
                                        {
                                            DbLine lineTest = GMath.LineOffset(sectLine, true, lenTest);
                                            if (BeamCrossSect.Contains(ele2) || BeamCrossSectOffset.Contains(ele2))
                                            {
                                                var gBeam = ele2 as GuiBeam;
                                                if (GMath.LiSegmentCross(lineTest, gBeam.axisLine) != null)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gBeam, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }
                                            else if (BeamNearSect.Contains(ele2) || BeamNearSectOffset.Contains(ele2))
                                            {
                                                var gBeam = ele2 as GuiBeam;
                                                // Near beams are matched here by distance alone,
                                                // without the parallel check used when they were
                                                // classified.
                                                if (GMath.Distance(lineTest, gBeam.axisLine) <= gBeam.BeamType.B / 2)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gBeam, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }
                                            else if (PlateCrossSect.Contains(ele2) || PlateCrossSectOffset.Contains(ele2))
                                            {
                                                var gPlate = ele2 as GuiPlate;
                                                bool IfIntersect = false;
                                                foreach (var line in gPlate.plateLines)
                                                {
                                                    if (GMath.LiSegmentCross(lineTest, line) != null)
                                                    {
                                                        IfIntersect = true;
                                                        break;
                                                    }
                                                }
                                                if (IfIntersect)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gPlate, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }
                                            else if (ColumnCrossSect.Contains(ele2) || ColumnCrossSectOffset.Contains(ele2))
                                            {
                                                var gColumn = ele2 as GuiColumn;

                                                if (gColumn.ColumnOutPts.Count != 0)
                                                {
                                                    if (!GMath.IfLineOutPolygon(lineTest, gColumn.ColumnOutPts))
                                                    {
                                                        linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gColumn, sectPtPut, item, item.GLevel);
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    var ptsDiv = GMath.GetCircleDivPts(gColumn.Circles[0]);
                                                    if (!GMath.IfLineOutPolygon(lineTest, ptsDiv))
                                                    {
                                                        linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gColumn, sectPtPut, item, item.GLevel);
                                                        break;
                                                    }
                                                }
                                            }

                                            // This starts a new if chain rather than continuing
                                            // the else chain above. A beam, plate or column that
                                            // did not meet the test line falls through to the
                                            // wall, stair and detail checks, which match nothing
                                            // because each element sits only in lists of its own
                                            // type.
                                            if (WallCrossSect.Contains(ele2) || WallCrossSectOffset.Contains(ele2))
                                            {
                                                var gWall = ele2 as GuiWall;
                                                if (GMath.LiSegmentCross(lineTest, gWall.axisLine) != null)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gWall, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }
                                            else if (WallNearSect.Contains(ele2) || WallNearSectOffset.Contains(ele2))
                                            {
                                                var gWall = ele2 as GuiWall;
                                                // Near walls are likewise matched by distance within
                                                // WallType.B / 2 alone.
                                                if (GMath.Distance(lineTest, gWall.axisLine) <= gWall.WallType.B / 2)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gWall, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }
                                            else if (StairCrossSect.Contains(ele2) || StairCrossSectOffset.Contains(ele2))
                                            {
                                                var gStair = ele2 as GuiStair;
                                                // Both Lines[2] and the last line are tested here,
                                                // as in the primary classification.
                                                if (GMath.LiSegmentCross(lineTest, gStair.Lines[2]) != null || GMath.LiSegmentCross(lineTest, gStair.Lines.Last()) != null)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gStair, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }
                                            else if (DetailCrossSect.Contains(ele2) || DetailCrossSectOffset.Contains(ele2))
                                            {
                                                // Details are matched here through their Lines
                                                // collection with LiSegmentCross, not through the
                                                // control points and arc test used to classify them.
                                                var gDetail = ele2 as GuiDetail;
                                                bool IfIntersect = false;
                                                foreach (var line in gDetail.Lines)
                                                {
                                                    if (GMath.LiSegmentCross(lineTest, line) != null)
                                                    {
                                                        IfIntersect = true;
                                                        break;
                                                    }
                                                }
                                                if (IfIntersect)
                                                {
                                                    linesPre = LinesIntersectEleSection(linesPreCopy, lineTest, linesPre, gDetail, sectPtPut, item, item.GLevel);
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                }

                                // Whatever linesPre holds after every other element has been
                                // applied goes into HideLines. An element whose linesPre ended
                                // empty contributes nothing.
                                if (linesPre == null || linesPre.Count == 0)
                                {
                                    continue;
                                }

                                HideLines.AddRange(linesPre);
                            }
                        }
                    }
                }
            }
            //滤重
            //全部结果
            GMath.LineMergeAll(allLines);
            // Both merges run once, after all views, so lines from different views are merged
            // together. Both also run before LinesOverlapLines compares allLines with HideLines.
            GMath.LineMergeAll(HideLines);

            GMath.LinesOverlapLines(allLines, HideLines);
            // Pens are set after merging, so every resulting line carries its set's pen: 60 for
            // allLines and 61 for HideLines. showlines lists the pen-60 lines first.
            for (int i = 0; i < allLines.Count; i++)
            {
                allLines[i].penIndex = 60;
            }
            for(int i = 0; i < HideLines.Count; i++)
            {
                HideLines[i].penIndex = 61;
            }
            showlines.AddRange(allLines);
            showlines.AddRange(HideLines);

            //左右端线
            List<DbLine> leftLines = new List<DbLine>();
            List<DbLine> rightLines = new List<DbLine>();
            // Lines lying on the left edge of the placed section, with both ends within 0.001 of
            // sectPtPut.X, are pulled out. i is stepped back after RemoveAt so the line that
            // slides into slot i is not skipped.
            for (int i = 0; i < showlines.Count; i++)
            {
                if (Math.Abs(showlines[i].ptSt.X - sectPtPut.X) < 0.001 && Math.Abs(showlines[i].ptEnd.X - sectPtPut.X) < 0.001)
                {
                    leftLines.Add(showlines[i]);
                    showlines.RemoveAt(i);
                    i--;
                }
            }
            // The pulled left-edge pieces are replaced by one vertical span from their lowest to
            // highest Y, which LineToBreakLines turns into break lines with pen 61, whatever pens
            // the pieces had. For pieces from Y 0 to 300 and 500 to 800, the span covers 0 to 800
            // and bridges the gap.
            if (leftLines.Count >= 1)
            {
                double yLow = leftLines[0].ptSt.Y;
                double yTop = leftLines[0].ptSt.Y;
                foreach (var line1 in leftLines)
                {
                    yLow = Math.Min(yLow, Math.Min(line1.ptSt.Y, line1.ptEnd.Y));
                    yTop = Math.Max(yTop, Math.Max(line1.ptSt.Y, line1.ptEnd.Y));
                }
                var beforeLen = new DbLine(new DbPt(sectPtPut.X, yLow), new DbPt(sectPtPut.X, yTop), 9);
                leftLines = GMath.LineToBreakLines(beforeLen);
                for (int i = 0; i < leftLines.Count; i++)
                {
                    leftLines[i].penIndex = 61;
                }
                showlines.AddRange(leftLines);
            }
            // The right edge is taken as sectPtPut.X plus the cut line's length. For a cut line
            // from (0,0) to (3000,4000) and a ptPut.X of 1000, xRlen is 1000 + 5000 = 6000.
            var xRlen = sectPtPut.X + GMath.Distance(cutline.ConPts[0], cutline.ConPts[1]);
            // The same pull-out repeats for the right edge. The left break lines were already
            // appended but sit at sectPtPut.X, so they are caught here only if the cut line is
            // shorter than 0.001.
            for (int i = 0; i < showlines.Count; i++)
            {
                if (Math.Abs(showlines[i].ptSt.X - xRlen) < 0.001 && Math.Abs(showlines[i].ptEnd.X - xRlen) < 0.001)
                {
                    rightLines.Add(showlines[i]);
                    showlines.RemoveAt(i);
                    i--;
                }
            }
            // As on the left, the right-edge pieces collapse into one break-line span with pen 61.
            // An edge with no lines on it gets no break line.
            if (rightLines.Count >= 1)
            {
                double yLow = rightLines[0].ptSt.Y;
                double yTop = rightLines[0].ptSt.Y;
                foreach (var line1 in rightLines)
                {
                    yLow = Math.Min(yLow, Math.Min(line1.ptSt.Y, line1.ptEnd.Y));
                    yTop = Math.Max(yTop, Math.Max(line1.ptSt.Y, line1.ptEnd.Y));
                }
                var beforeLen = new DbLine(new DbPt(xRlen, yLow), new DbPt(xRlen, yTop), 9);
                rightLines = GMath.LineToBreakLines(beforeLen);
                for (int i = 0; i < rightLines.Count; i++)
                {
                    rightLines[i].penIndex = 61;
                }
                showlines.AddRange(rightLines);
            }
            // The result holds the remaining pen-60 lines, then the remaining pen-61 hidden lines,
            // then the left and then the right break lines.
            return showlines;
        }
    }
}
