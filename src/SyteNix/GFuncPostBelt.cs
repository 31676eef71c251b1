/*
 * Rebuilds the outline of one post-pour belt inside a view by cutting its control polyline into
 * stretches that lie on floor plates and stretches that lie off them. Stretches on plates are
 * offset to the belt's half width on both sides and capped at plate edges. Their outer and inner
 * edges are then clipped wherever they pass into other belts, and the edges of those other belts
 * that share this belt's name are opened to join them. Stretches off the plates become small
 * rectangles wherever they cross a beam or a wall. Every closed ring found is hatched, and the
 * belt is added back to the view's elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
using CyvaZa;
using IxreNix = GuiDB;
using QuavomexView = GuiDB.GuiView;
using QuavomexPlate = GuiDB.GuiPlate;
using QuavomexBeam = GuiDB.GuiBeam;
using QuavomexWall = GuiDB.GuiWall;
using System.Windows;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// Rewrites pp0's Lines, AllPts, Hatchs and EleArea and may replace or split entries in the
        /// Lines of other belts in the view. It appends pp0 to view.GElements whether or not the
        /// geometry succeeds. The method returns nothing, so callers see the result only through
        /// these mutated objects.
        /// </summary>
        public static void PostBelt(PostPourBelt pp0, QuavomexView view)
        {
            // Any exception in the geometry drops to the catch block, which still activates the
            // belt and adds it to the view, so a failed rebuild keeps whatever lines and rings
            // were built before the throw.
            try
            {
                // The three output lists are emptied first because every step below only appends
                // to them; without this a second call would stack a new outline on top of the old
                // one.
                pp0.Lines.Clear();
                pp0.AllPts.Clear();
                pp0.Hatchs.Clear();
                // Collects other belts that carry the same Name as pp0 and are crossed by its new
                // edges; only these have their Lines trimmed later. The same belt can be added
                // once per crossing edge, so it may appear more than once.
                List<PostPourBelt> belts = new List<IxreNix.PostPourBelt>();
                List<DbPt> ptsIn = pp0.ConPts;
                // Half width, used as the offset on each side of the centre line; integer division
                // drops the odd unit, so a width of 301 gives 150.
                int h = pp0.width / 2;
                // Every live belt in the view other than pp0 itself, matched by UniqueId, with
                // duplicates filtered by IfContains; these are the belts whose areas clip pp0's
                // edges.
                List<PostPourBelt> GPourBelts = new List<PostPourBelt>();
                foreach (DbElement ele in view.GElements)
                {
                    if (ele is PostPourBelt && !ele.ifBeDel && ele.UniqueId != pp0.UniqueId)
                    {
                        if (!IfContains(ele, GPourBelts))
                        {
                            GPourBelts.Add(ele as PostPourBelt);
                        }
                    }
                }
                // Only plates that are not deleted, are not holes and have a non-zero PlateType.B
                // take part in splitting the centre line.
                List<QuavomexPlate> plates = new List<QuavomexPlate>();
                foreach (QuavomexPlate plate in view.GFloor.GPlates)
                {
                    if (!plate.ifBeDel && !plate.IfHole && plate.PlateType.B != 0)
                    {
                        plates.Add(plate);
                    }
                }
                // One segment per pair of neighbouring control points, so n points give n-1
                // segments and fewer than two points give none, which leaves the method with
                // nothing to draw.
                List<DbLine> allVertLines = new List<DbLine>();
                for (int i = 0; i < ptsIn.Count - 1; i++)
                {
                    allVertLines.Add(new DbLine(ptsIn[i], ptsIn[i + 1], 9));
                }
                // plates1 gathers the plates actually crossed, totalPts keeps every split point in
                // order along the polyline, allOnLinePts holds the on-plate runs, and remainLines
                // holds the off-plate stretches.
                List<QuavomexPlate> plates1 = new List<QuavomexPlate>();
                List<DbPt> totalPts = new List<IxreNix.DbPt>();
                List<List<DbPt>> allOnLinePts = new List<List<DbPt>>();
                List<DbLine> remainLines = new List<DbLine>();
                for (int i = 0; i < allVertLines.Count; i++)
                {
                    // A working copy of the segment whose ends come from GetPtOutLine at distance
                    // 50; plate edges are intersected with this copy rather than the segment
                    // itself.
                    DbLine arcDev = new DbLine(GMath.GetPtOutLine(allVertLines[i], true, 50), GMath.GetPtOutLine(allVertLines[i], false, 50), 9);
                    List<DbPt> ptsi = new List<IxreNix.DbPt>();
                    foreach (QuavomexPlate plate in plates)
                    {
                        // Plates that do not cross the segment at all are skipped before any
                        // edge-by-edge intersection work.
                        if (IfCross(plate, allVertLines[i], true))
                        {
                            // A segment end lying inside a plate is itself a boundary of an
                            // on-plate stretch, so it joins the split points alongside the edge
                            // crossings.
                            if (GMath.IfPtInPolygon(allVertLines[i].ptSt, plate.plateOutPts))
                            {
                                ptsi.Add(allVertLines[i].ptSt);
                            }
                            if (GMath.IfPtInPolygon(allVertLines[i].ptEnd, plate.plateOutPts))
                            {
                                ptsi.Add(allVertLines[i].ptEnd);
                            }
                            foreach (DbLine line in plate.plateLines)
                            {
                                // Each plate edge that the working copy crosses, with tolerance
                                // 0.01, gives a point where the belt enters or leaves that plate.
                                DbPt crPt = GMath.LiSegmentCross(line, arcDev, 0.01);
                                if (crPt != null)
                                {
                                    // A crossing that repeats an existing point within 0.1 is not
                                    // added. Instead the last point lying within 5 of it is
                                    // removed, so both copies vanish. For example, two plates
                                    // sharing an edge at x = 3000 each report that crossing, the
                                    // pair cancels, and the belt runs on unbroken across both
                                    // plates.
                                    if (!GMath.IfContains(crPt, ptsi, 0.1))
                                    {
                                        ptsi.Add(crPt);
                                    }
                                    else
                                    {
                                        for (int k = ptsi.Count - 1; k >= 0; k--)
                                        {
                                            if (GMath.IfOverlap(ptsi[k], crPt, 5))
                                            {
                                                ptsi.RemoveAt(k);
                                                break;
                                            }
                                        }
                                    }
                                    // Each plate that produced a crossing is remembered once, for
                                    // the end-cap search in the next phase.
                                    if (!plates1.Contains(plate))
                                    {
                                        plates1.Add(plate);
                                    }
                                }
                            }
                        }
                    }
                    // A segment that meets no plate contributes nothing, neither an on-plate run
                    // nor an off-plate stretch.
                    if (ptsi.Count == 0)
                    {
                        continue;
                    }
                    // Sorting by distance from the working copy's start orders the points along
                    // the segment, so entries 0,1 then 2,3 and so on bound alternate on-plate
                    // stretches.
                    ptsi.Sort((x, y) => GMath.Distance(x, arcDev.ptSt).CompareTo(GMath.Distance(y, arcDev.ptSt)));
                    // If the segment start is not a split point, the part from the start to the
                    // first plate crossing lies off the plates. For example, a segment from x = 0
                    // to 10000 over a plate spanning 2000..5000 gives the off-plate stretch
                    // 0..2000 here and 5000..10000 just below.
                    if (!ptsi.Contains(allVertLines[i].ptSt))
                    {
                        remainLines.Add(new DbLine(allVertLines[i].ptSt, ptsi[0], 9));
                    }
                    if (!ptsi.Contains(allVertLines[i].ptEnd))
                    {
                        remainLines.Add(new DbLine(ptsi[ptsi.Count - 1], allVertLines[i].ptEnd, 9));
                    }
                    // Joins runs across a polyline vertex that lies on a plate. When this
                    // segment's first point coincides within 5 with the previous segment's last
                    // point, that point is dropped, and the next one extends the previous run. The
                    // belt then bends there as one polyline instead of starting a new run.
                    if (totalPts.Count > 0 && ptsi.Count > 0)
                    {
                        if (GMath.IfOverlap(ptsi[0], totalPts[totalPts.Count - 1], 5))
                        {
                            ptsi.RemoveAt(0);
                            if (ptsi.Count > 0)
                                allOnLinePts[allOnLinePts.Count - 1].Add(ptsi[0]);
                            if (ptsi.Count > 1)
                            {
                                // After the shared point is removed, pairs are read from index 1,
                                // and the gap between the end of one pair and the start of the
                                // next goes to remainLines as an off-plate stretch.
                                for (int m = 1; m < ptsi.Count - 1; m++)
                                {
                                    List<DbPt> pts = new List<IxreNix.DbPt>();
                                    pts.Add(ptsi[m]);
                                    pts.Add(ptsi[m + 1]);
                                    allOnLinePts.Add(pts);
                                    if (m < ptsi.Count - 2)
                                    {
                                        remainLines.Add(new DbLine(ptsi[m + 1], ptsi[m + 2], 9));
                                    }
                                    // This increment plus the loop's own makes the step two. For
                                    // example, six points give the pairs (0,1), (2,3) and (4,5),
                                    // and the gaps (1,2) and (3,4).
                                    m++;
                                }
                            }
                        }
                        else
                        {
                            // No join with the previous segment, so the pairs are read from index
                            // 0 exactly as for the first segment.
                            for (int m = 0; m < ptsi.Count - 1; m++)
                            {
                                List<DbPt> pts = new List<IxreNix.DbPt>();
                                pts.Add(ptsi[m]);
                                pts.Add(ptsi[m + 1]);
                                allOnLinePts.Add(pts);
                                if (m < ptsi.Count - 2)
                                {
                                    remainLines.Add(new DbLine(ptsi[m + 1], ptsi[m + 2], 9));
                                }
                                m++;
                            }
                        }
                    }
                    else
                    {
                        // With no earlier points there is nothing to join, so pairs start at index
                        // 0.
                        for (int m = 0; m < ptsi.Count - 1; m++)
                        {
                            List<DbPt> pts = new List<IxreNix.DbPt>();
                            pts.Add(ptsi[m]);
                            pts.Add(ptsi[m + 1]);
                            allOnLinePts.Add(pts);
                            if (m < ptsi.Count - 2)
                            {
                                remainLines.Add(new DbLine(ptsi[m + 1], ptsi[m + 2], 9));
                            }
                            m++;
                        }
                    }
                    // The points kept here, after any removal, let the next segment test for
                    // continuity against the last one.
                    totalPts.AddRange(ptsi);
                }
                // Second phase: each on-plate run becomes an outer and an inner edge polyline,
                // AOut and AIn, at distance h either side of its centre line.
                for (int i = 0; i < allOnLinePts.Count; i++)
                {
                    List<DbLine> lines = new List<DbLine>();
                    for (int j = 0; j < allOnLinePts[i].Count - 1; j++)
                    {
                        lines.Add(new DbLine(allOnLinePts[i][j], allOnLinePts[i][j + 1], 9));
                    }
                    List<DbLine> linesOut = new List<DbLine>();
                    List<DbLine> linesIn = new List<DbLine>();
                    for (int j = 0; j < lines.Count; j++)
                    {
                        // The true and false flags give the two sides, so linesOut and linesIn run
                        // parallel to each centre segment, h apart from it.
                        linesOut.Add(GMath.LineOffset(lines[j], true, h));
                        linesIn.Add(GMath.LineOffset(lines[j], false, h));
                    }
                    List<DbPt> AOut = new List<IxreNix.DbPt>();
                    List<DbPt> AIn = new List<IxreNix.DbPt>();
                    // Holds the control-polygon line chosen to shape the start cap; it stays null
                    // when the run's start is not on an edge of a crossed plate.
                    DbLine connerLineSt = null;
                    foreach (QuavomexPlate plt in plates1)
                    {
                        DbPt ptSt = allOnLinePts[i][0];
                        // Only a plate that IfCross reports at the run's start point is searched
                        // for the edge that the start lies on.
                        if (IfCross(plt, ptSt))
                        {
                            foreach (DbLine line in plt.plateLines)
                            {
                                if (GMath.IfOn(line, ptSt, 0.01))
                                {
                                    // Starts high and keeps the smallest distance seen, so the
                                    // parallel line of the plate's control polygon nearest to the
                                    // edge wins.
                                    double maxDis = 9999;
                                    foreach (DbLine line1 in LinesPoly(plt.ConPts, 1))
                                    {
                                        if (GMath.IfParallel(line1, line, 0.01))
                                        {
                                            double dis = GMath.Distance(line1, line);
                                            if (maxDis > dis)
                                            {
                                                maxDis = dis;
                                                connerLineSt = line1;
                                            }
                                        }
                                    }
                                    if (connerLineSt != null)
                                    {
                                        // The chosen line is mirrored about the plate edge, and
                                        // the start corners are where that mirror crosses the two
                                        // first offset lines, so the cap follows that line's
                                        // direction rather than being square to the belt.
                                        DbLine connerLineSt1 = new DbLine(connerLineSt.ptSt.Mirror(line), connerLineSt.ptEnd.Mirror(line), 9);
                                        AOut.Add(GMath.LineCrossPt(connerLineSt1, linesOut[0]));
                                        AIn.Add(GMath.LineCrossPt(connerLineSt1, linesIn[0]));
                                    }
                                }
                            }
                        }
                    }
                    // No suitable plate edge was found, so the run starts square with the first
                    // ends of the two offset lines.
                    if (connerLineSt == null)
                    {
                        AOut.Add(linesOut[0].ptSt);
                        AIn.Add(linesIn[0].ptSt);
                    }
                    // Each inner corner of the run is where neighbouring offset lines meet. When
                    // either pair gives no crossing, for example two collinear segments, the
                    // corner is skipped on both sides so AOut and AIn keep equal counts.
                    for (int j = 1; j < lines.Count; j++)
                    {
                        DbPt crptOut = GMath.LineCrossPt(linesOut[j - 1], linesOut[j]);
                        DbPt crptIn = GMath.LineCrossPt(linesIn[j - 1], linesIn[j]);
                        if (crptOut != null && crptIn != null)
                        {
                            AOut.Add(crptOut);
                            AIn.Add(crptIn);
                        }
                    }
                    // The end cap is chosen in the same way as the start cap, using the last point
                    // of the run and the last offset lines.
                    DbLine connerLineEnd = null;
                    foreach (QuavomexPlate plt in plates1)
                    {
                        DbPt ptEnd = allOnLinePts[i][allOnLinePts[i].Count - 1];
                        if (IfCross(plt, ptEnd))
                        {
                            foreach (DbLine line in plt.plateLines)
                            {
                                if (GMath.IfOn(line, ptEnd, 0.01))
                                {
                                    double maxDis = 9999;
                                    foreach (DbLine line1 in LinesPoly(plt.ConPts, 1))
                                    {
                                        if (GMath.IfParallel(line1, line, 0.01))
                                        {
                                            double dis = GMath.Distance(line1, line);
                                            if (maxDis > dis)
                                            {
                                                maxDis = dis;
                                                connerLineEnd = line1;
                                            }
                                        }
                                    }
                                    if (connerLineEnd != null)
                                    {
                                        DbLine connerLineEnd1 = new DbLine(connerLineEnd.ptSt.Mirror(line), connerLineEnd.ptEnd.Mirror(line), 9);
                                        AOut.Add(GMath.LineCrossPt(connerLineEnd1, linesOut[linesOut.Count - 1]));
                                        AIn.Add(GMath.LineCrossPt(connerLineEnd1, linesIn[linesIn.Count - 1]));
                                    }
                                }
                            }
                        }
                    }
                    // Without a matching plate edge the run ends square at the last offset lines'
                    // ends.
                    if (connerLineEnd == null)
                    {
                        AOut.Add(linesOut[linesOut.Count - 1].ptEnd);
                        AIn.Add(linesIn[linesIn.Count - 1].ptEnd);
                    }
                    // newLinesOut and newLinesIn receive the visible pieces of the two edges,
                    // while crListO and crListI keep every boundary point with the other-belt line
                    // it lies on, for lookups later.
                    List<DbLine> newLinesOut = new List<IxreNix.DbLine>();
                    List<DbLine> newLinesIn = new List<IxreNix.DbLine>();
                    List<CrPt> crListO = new List<CrPt>();
                    List<CrPt> crListI = new List<CrPt>();
                    // The two cap lines join the first and last corners of the outer and inner
                    // edges; they are drawn only if none of their corners lies inside another
                    // belt.
                    DbLine arcDevSt1 = new DbLine(AOut[0], AIn[0], 9);
                    DbLine arcDevEnd1 = new DbLine(AOut[AOut.Count - 1], AIn[AIn.Count - 1], 9);
                    // These flags drop to false when the first or last corner of either edge falls
                    // inside another belt's ring.
                    bool OSt = true;
                    bool ISt = true;
                    bool OEnd = true;
                    bool IEnd = true;
                    for (int j = 0; j < AOut.Count - 1; j++)
                    {
                        // Matching edges of the outer and inner polylines are clipped together, in
                        // pen 65, against every other belt.
                        DbLine lineArcDevO = new DbLine(AOut[j], AOut[j + 1], 65);
                        DbLine lineArcDevI = new DbLine(AIn[j], AIn[j + 1], 65);
                        List<CrPt> crListO1 = new List<IxreNix.CrPt>();
                        List<CrPt> crListI1 = new List<IxreNix.CrPt>();
                        CrPt cr0 = null;
                        CrPt cr1 = null;
                        CrPt cr2 = null;
                        CrPt cr3 = null;
                        foreach (PostPourBelt belt in GPourBelts)
                        {
                            // These mark whether this edge's outer start, outer end, inner start
                            // or inner end lies inside any ring of the current belt.
                            int p0 = 0, p1 = 0, p2 = 0, p3 = 0;
                            foreach (List<DbPt> pts in belt.AllPts)
                            {
                                if (GMath.IfPtInPolygon(lineArcDevO.ptSt, pts))
                                {
                                    p0 = 1;
                                    // On the first edge the start point is a cap corner, so being
                                    // inside a belt means the start cap must not be drawn.
                                    if (j == 0)
                                    {
                                        OSt = false;
                                    }
                                }
                                if (GMath.IfPtInPolygon(lineArcDevO.ptEnd, pts))
                                {
                                    p1 = 1;
                                    // AOut.Count-2 is the index of the last edge, whose end point
                                    // is the end cap corner.
                                    if (j == AOut.Count - 2)
                                    {
                                        OEnd = false;
                                    }
                                }
                                if (GMath.IfPtInPolygon(lineArcDevI.ptSt, pts))
                                {
                                    p2 = 1;
                                    if (j == 0)
                                    {
                                        ISt = false;
                                    }
                                }
                                if (GMath.IfPtInPolygon(lineArcDevI.ptEnd, pts))
                                {
                                    p3 = 1;
                                    if (j == AOut.Count - 2)
                                    {
                                        IEnd = false;
                                    }
                                }
                            }
                            List<CrPt> alloCrPts = new List<IxreNix.CrPt>();
                            List<CrPt> alliCrPts = new List<IxreNix.CrPt>();
                            // Each crossing of this edge with one of the belt's lines is kept as a
                            // CrPt that remembers the belt line it lies on.
                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                            {
                                DbPt crPt = GMath.LiSegmentCross(belt.Lines[k], lineArcDevO, 0.01);
                                DbPt crPt1 = GMath.LiSegmentCross(belt.Lines[k], lineArcDevI, 0.01);
                                if (crPt != null)
                                {
                                    alloCrPts.Add(new CrPt(crPt, belt.Lines[k]));
                                }
                                if (crPt1 != null)
                                {
                                    alliCrPts.Add(new CrPt(crPt1, belt.Lines[k]));
                                }
                            }
                            // Sorting from the edge start puts the nearest crossing first and the
                            // farthest last.
                            alloCrPts.Sort((x, y) => GMath.Distance(x, lineArcDevO.ptSt).CompareTo(GMath.Distance(y, lineArcDevO.ptSt)));
                            alliCrPts.Sort((x, y) => GMath.Distance(x, lineArcDevI.ptSt).CompareTo(GMath.Distance(y, lineArcDevI.ptSt)));
                            // A crossed belt with pp0's name becomes a candidate for having its
                            // own lines opened where the two belts meet.
                            if (alloCrPts.Count > 0 || alliCrPts.Count > 0)
                            {
                                if (pp0.Name == belt.Name)
                                {
                                    belts.Add(belt);
                                }
                            }
                            // When the edge starts inside the belt, the nearest crossing, where it
                            // leaves the belt, becomes the new start and is removed from the list
                            // so it is not counted twice.
                            if (p0 == 1 && alloCrPts.Count > 0)
                            {
                                lineArcDevO.ptSt = alloCrPts[0];
                                cr0 = alloCrPts[0];
                                alloCrPts.Remove(alloCrPts[0]);
                            }
                            // Likewise, an end inside the belt is pulled back to the farthest
                            // crossing, where the edge enters the belt.
                            if (p1 == 1 && alloCrPts.Count > 0)
                            {
                                lineArcDevO.ptEnd = alloCrPts[alloCrPts.Count - 1];
                                cr1 = alloCrPts[alloCrPts.Count - 1];
                                alloCrPts.Remove(alloCrPts[alloCrPts.Count - 1]);
                            }
                            if (p2 == 1 && alliCrPts.Count > 0)
                            {
                                lineArcDevI.ptSt = alliCrPts[0];
                                cr2 = alliCrPts[0];
                                alliCrPts.Remove(alliCrPts[0]);
                            }
                            if (p3 == 1 && alliCrPts.Count > 0)
                            {
                                lineArcDevI.ptEnd = alliCrPts[alliCrPts.Count - 1];
                                cr3 = alliCrPts[alliCrPts.Count - 1];
                                alliCrPts.Remove(alliCrPts[alliCrPts.Count - 1]);
                            }
                            // Crossings left over are interior entries and exits of this belt and
                            // are kept for pairing.
                            crListO1.AddRange(alloCrPts);
                            crListI1.AddRange(alliCrPts);
                        }
                        // An edge start not moved into a crossing is added as a plain boundary
                        // point with a null line, so later matching can tell it does not lie on a
                        // belt line.
                        if (cr0 != null)
                        {
                            crListO1.Add(cr0);
                        }
                        else
                        {
                            crListO1.Add(new CrPt(lineArcDevO.ptSt, null));
                        }
                        if (cr1 != null)
                        {
                            crListO1.Add(cr1);
                        }
                        else
                        {
                            crListO1.Add(new CrPt(lineArcDevO.ptEnd, null));
                        }
                        if (cr2 != null)
                        {
                            crListI1.Add(cr2);
                        }
                        else
                        {
                            crListI1.Add(new CrPt(lineArcDevI.ptSt, null));
                        }
                        if (cr3 != null)
                        {
                            crListI1.Add(cr3);
                        }
                        else
                        {
                            crListI1.Add(new CrPt(lineArcDevI.ptEnd, null));
                        }
                        // After re-sorting from the possibly moved start, boundary points
                        // alternate between leaving and entering other belts.
                        crListO1.Sort((x, y) => GMath.Distance(x, lineArcDevO.ptSt).CompareTo(GMath.Distance(y, lineArcDevO.ptSt)));
                        crListI1.Sort((x, y) => GMath.Distance(x, lineArcDevI.ptSt).CompareTo(GMath.Distance(y, lineArcDevI.ptSt)));
                        crListO.AddRange(crListO1);
                        crListI.AddRange(crListI1);
                        // Pairs (0,1), (2,3) and so on are the parts outside other belts. For
                        // example, an edge A to B that crosses a belt at c1 and c2 gives [A, c1,
                        // c2, B], so A to c1 and c2 to B are kept and c1 to c2, inside the belt,
                        // is dropped.
                        for (int k = 0; k < crListO1.Count - 1; k++)
                        {
                            newLinesOut.Add(new DbLine(crListO1[k], crListO1[k + 1], 65));
                            k++;
                        }
                        for (int k = 0; k < crListI1.Count - 1; k++)
                        {
                            newLinesIn.Add(new DbLine(crListI1[k], crListI1[k + 1], 65));
                            k++;
                        }
                    }
                    // Third phase: the visible pieces are stitched into closed rings, one ring per
                    // part of the belt that lies between other belts.
                    List<DbPt> ptsO = new List<IxreNix.DbPt>();
                    List<DbPt> ptsI = new List<IxreNix.DbPt>();
                    // Index of the first inner piece not yet used in a ring, so each inner piece
                    // goes into exactly one ring.
                    int n0 = 0;
                    for (int j = 0; j < newLinesOut.Count; j++)
                    {
                        ptsO.Add(newLinesOut[j].ptSt);
                        CrPt po0 = null;
                        CrPt po1 = null;
                        CrPt pi0 = null;
                        CrPt pi1 = null;
                        // For the first piece, the CrPt records at the start of the outer and
                        // inner edges show whether the start cap was moved onto another belt's
                        // lines.
                        if (j == 0)
                        {
                            foreach (CrPt cr in crListO)
                            {
                                if (GMath.IfOverlap(newLinesOut[j].ptSt, cr, 0.01))
                                {
                                    po0 = cr;
                                }
                            }
                            foreach (CrPt cr in crListI)
                            {
                                if (GMath.IfOverlap(newLinesIn[j].ptSt, cr, 0.01))
                                {
                                    pi0 = cr;
                                }
                            }
                            // Both start points lie on belt lines, meaning the belt starts inside
                            // another belt, so that belt's boundary is opened where the two
                            // overlap.
                            if (po0.line != null && pi0.line != null)
                            {
                                // Both ends cross the same belt line, so that line is split and
                                // the part between them removed. Sorting the four points from the
                                // line's start gives [line start, near crossing, far crossing,
                                // line end], so pieces 0-1 and 2-3 remain.
                                if (po0.line == pi0.line)
                                {
                                    List<DbPt> ptA = new List<IxreNix.DbPt>();
                                    ptA.Add(po0.line.ptSt);
                                    ptA.Add(po0.line.ptEnd);
                                    ptA.Add(po0);
                                    ptA.Add(pi0);
                                    ptA.Sort((x, y) => GMath.Distance(x, po0.line.ptSt).CompareTo(GMath.Distance(y, po0.line.ptSt)));
                                    foreach (PostPourBelt belt in belts)
                                    {
                                        if (belt.Lines.Contains(po0.line))
                                        {
                                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                                            {
                                                if (belt.Lines[k] == po0.line)
                                                {
                                                    belt.Lines.RemoveAt(k);
                                                    belt.Lines.Add(new DbLine(ptA[0], ptA[1], 65));
                                                    belt.Lines.Add(new DbLine(ptA[2], ptA[3], 65));
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (GMath.IfOverlap(po0.line.ptSt, pi0.line.ptEnd, 0.01))
                                {
                                    // The two crossed lines meet at a corner where the outer
                                    // point's line starts, so that line is cut to begin at the
                                    // outer crossing and the inner point's line is cut to end at
                                    // the inner crossing.
                                    foreach (PostPourBelt belt in belts)
                                    {
                                        if (belt.Lines.Contains(po0.line))
                                        {
                                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                                            {
                                                if (belt.Lines[k] == po0.line)
                                                {
                                                    belt.Lines[k] = new DbLine(po0, belt.Lines[k].ptEnd, 65);
                                                }
                                                if (belt.Lines[k] == pi0.line)
                                                {
                                                    belt.Lines[k] = new DbLine(belt.Lines[k].ptSt, pi0, 65);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (GMath.IfOverlap(po0.line.ptEnd, pi0.line.ptSt, 0.01))
                                {
                                    // This is the mirrored corner case, where the outer point's
                                    // line ends where the inner point's line starts, and each line
                                    // is cut back to its own crossing.
                                    foreach (PostPourBelt belt in belts)
                                    {
                                        if (belt.Lines.Contains(po0.line))
                                        {
                                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                                            {
                                                if (belt.Lines[k] == po0.line)
                                                {
                                                    belt.Lines[k] = new DbLine(belt.Lines[k].ptSt, po0, 65);
                                                }
                                                if (belt.Lines[k] == pi0.line)
                                                {
                                                    belt.Lines[k] = new DbLine(pi0, belt.Lines[k].ptEnd, 65);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // At the last outer piece, the ring is closed with all inner piece starts
                        // not yet used and the final inner end.
                        if (j == newLinesOut.Count - 1)
                        {
                            ptsO.Add(newLinesOut[j].ptEnd);
                            for (int k = n0; k <= newLinesIn.Count - 1; k++)
                            {
                                ptsI.Add(newLinesIn[k].ptSt);
                            }
                            ptsI.Add(newLinesIn[newLinesIn.Count - 1].ptEnd);
                            List<DbPt> ptss = new List<IxreNix.DbPt>();
                            List<DbPt> ptss1 = new List<IxreNix.DbPt>();
                            foreach (DbPt pt in ptsO)
                            {
                                ptss.Add(pt);
                            }
                            foreach (DbPt pt in ptsI)
                            {
                                ptss1.Add(pt);
                            }
                            // The inner points are reversed so that outer points followed by inner
                            // points walk once around a closed ring.
                            ptss1.Reverse();
                            ptss.AddRange(ptss1);
                            pp0.AllPts.Add(ptss);
                            ptsO.Clear();
                            ptsI.Clear();
                            // The end points are matched in the same way as the start, so another
                            // belt that the end cap sits inside has its boundary opened too.
                            foreach (CrPt cr in crListO)
                            {
                                if (GMath.IfOverlap(newLinesOut[j].ptEnd, cr, 0.01))
                                {
                                    po1 = cr;
                                }
                            }
                            foreach (CrPt cr in crListI)
                            {
                                if (GMath.IfOverlap(newLinesIn[newLinesIn.Count - 1].ptEnd, cr, 0.01))
                                {
                                    pi1 = cr;
                                }
                            }
                            if (po1.line != null && pi1.line != null)
                            {
                                // Same-line case at the end: the crossed belt line is split into
                                // pieces 0-1 and 2-3 of the four sorted points, removing the span
                                // where this belt overlaps it.
                                if (po1.line == pi1.line)
                                {
                                    ptsO.Add(po1);
                                    ptsI.Add(pi1);
                                    List<DbPt> ptB = new List<IxreNix.DbPt>();
                                    ptB.Add(po1.line.ptSt);
                                    ptB.Add(po1.line.ptEnd);
                                    ptB.Add(po1);
                                    ptB.Add(pi1);
                                    ptB.Sort((x, y) => GMath.Distance(x, po1.line.ptSt).CompareTo(GMath.Distance(y, po1.line.ptSt)));
                                    foreach (PostPourBelt belt in belts)
                                    {
                                        if (belt.Lines.Contains(po1.line))
                                        {
                                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                                            {
                                                if (belt.Lines[k] == po1.line)
                                                {
                                                    belt.Lines.RemoveAt(k);
                                                    belt.Lines.Add(new DbLine(ptB[0], ptB[1], 65));
                                                    belt.Lines.Add(new DbLine(ptB[2], ptB[3], 65));
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (GMath.IfOverlap(po1.line.ptSt, pi1.line.ptEnd, 0.01))
                                {
                                    foreach (PostPourBelt belt in belts)
                                    {
                                        if (belt.Lines.Contains(po1.line))
                                        {
                                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                                            {
                                                if (belt.Lines[k] == po1.line)
                                                {
                                                    belt.Lines[k] = new DbLine(po1, belt.Lines[k].ptEnd, 65);
                                                }
                                                if (belt.Lines[k] == pi1.line)
                                                {
                                                    belt.Lines[k] = new DbLine(belt.Lines[k].ptSt, pi1, 65);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (GMath.IfOverlap(po1.line.ptEnd, pi1.line.ptSt, 0.01))
                                {
                                    foreach (PostPourBelt belt in belts)
                                    {
                                        if (belt.Lines.Contains(po1.line))
                                        {
                                            for (int k = belt.Lines.Count - 1; k >= 0; k--)
                                            {
                                                if (belt.Lines[k] == po1.line)
                                                {
                                                    belt.Lines[k] = new DbLine(belt.Lines[k].ptSt, po1, 65);
                                                }
                                                if (belt.Lines[k] == pi1.line)
                                                {
                                                    belt.Lines[k] = new DbLine(pi1, belt.Lines[k].ptEnd, 65);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The last piece has been handled, so the loop stops here; the code
                            // below reads piece j+1, which would not exist.
                            break;
                        }
                        // A gap between this outer piece and the next means the outer edge passes
                        // through another belt here. The ring built so far is closed, and a new
                        // one begins after the gap.
                        if (!GMath.IfOverlap(newLinesOut[j].ptEnd, newLinesOut[j + 1].ptSt, 0.01))
                        {
                            foreach (CrPt cr in crListO)
                            {
                                if (GMath.IfOverlap(newLinesOut[j].ptEnd, cr, 0.01))
                                {
                                    po0 = cr;
                                }
                                if (GMath.IfOverlap(newLinesOut[j + 1].ptSt, cr, 0.01))
                                {
                                    po1 = cr;
                                }
                            }
                            // The inner edge is scanned from n0 for its own gap, so that the ring
                            // is closed across the same other belt on both sides.
                            for (int k = n0; k < newLinesIn.Count - 1; k++)
                            {
                                if (!GMath.IfOverlap(newLinesIn[k].ptEnd, newLinesIn[k + 1].ptSt, 0.01))
                                {
                                    foreach (CrPt cr in crListI)
                                    {
                                        if (GMath.IfOverlap(newLinesIn[k].ptEnd, cr, 0.01))
                                        {
                                            pi0 = cr;
                                        }
                                        if (GMath.IfOverlap(newLinesIn[k + 1].ptSt, cr, 0.01))
                                        {
                                            pi1 = cr;
                                        }
                                    }
                                    int p0 = 0;
                                    // Both gap ends lie on the same belt line, so the ring closes
                                    // straight across the gap from the outer crossing to the inner
                                    // crossing.
                                    if (po0.line == pi0.line)
                                    {
                                        ptsO.Add(po0);
                                        for (int m = n0; m <= k; m++)
                                        {
                                            ptsI.Add(newLinesIn[m].ptSt);
                                        }
                                        // Inner pieces up to k now belong to the closed ring, so
                                        // the next ring takes inner pieces from k+1.
                                        n0 = k + 1;
                                        ptsI.Add(pi0);
                                        List<DbPt> ptss = new List<IxreNix.DbPt>();
                                        List<DbPt> ptss1 = new List<IxreNix.DbPt>();
                                        foreach (DbPt pt in ptsO)
                                        {
                                            ptss.Add(pt);
                                        }
                                        foreach (DbPt pt in ptsI)
                                        {
                                            ptss1.Add(pt);
                                        }
                                        ptss1.Reverse();
                                        ptss.AddRange(ptss1);
                                        pp0.AllPts.Add(ptss);
                                        ptsO.Clear();
                                        ptsI.Clear();
                                        p0 = 1;
                                        // The other belt's crossed line is split, removing the
                                        // part between the two crossings so that the belts join
                                        // where they touch.
                                        List<DbPt> pts = new List<IxreNix.DbPt>();
                                        pts.Add(po0.line.ptSt);
                                        pts.Add(po0.line.ptEnd);
                                        pts.Add(po0);
                                        pts.Add(pi0);
                                        pts.Sort((x, y) => GMath.Distance(x, po0.line.ptSt).CompareTo(GMath.Distance(y, po0.line.ptSt)));
                                        foreach (PostPourBelt belt in belts)
                                        {
                                            if (belt.Lines.Contains(po0.line))
                                            {
                                                for (int m = belt.Lines.Count - 1; m >= 0; m--)
                                                {
                                                    if (belt.Lines[m] == po0.line)
                                                    {
                                                        belt.Lines.RemoveAt(m);
                                                        belt.Lines.Add(new DbLine(pts[0], pts[1], 65));
                                                        belt.Lines.Add(new DbLine(pts[2], pts[3], 65));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (GMath.IfOverlap(po0.line.ptSt, pi0.line.ptEnd, 0.01))
                                    {
                                        // At a corner of the other belt, the corner vertex is
                                        // added after the outer crossing so the ring follows that
                                        // corner instead of cutting across it.
                                        ptsO.Add(po0);
                                        ptsO.Add(po0.line.ptSt);
                                        for (int m = n0; m <= k; m++)
                                        {
                                            ptsI.Add(newLinesIn[m].ptSt);
                                        }
                                        n0 = k + 1;
                                        ptsI.Add(pi0);
                                        List<DbPt> ptss = new List<IxreNix.DbPt>();
                                        List<DbPt> ptss1 = new List<IxreNix.DbPt>();
                                        foreach (DbPt pt in ptsO)
                                        {
                                            ptss.Add(pt);
                                        }
                                        foreach (DbPt pt in ptsI)
                                        {
                                            ptss1.Add(pt);
                                        }
                                        ptss1.Reverse();
                                        ptss.AddRange(ptss1);
                                        pp0.AllPts.Add(ptss);
                                        ptsO.Clear();
                                        ptsI.Clear();
                                        p0 = 1;
                                        foreach (PostPourBelt belt in belts)
                                        {
                                            if (belt.Lines.Contains(po0.line))
                                            {
                                                for (int m = belt.Lines.Count - 1; m >= 0; m--)
                                                {
                                                    if (belt.Lines[m] == po0.line)
                                                    {
                                                        belt.Lines[m] = new DbLine(po0, belt.Lines[m].ptEnd, 65);
                                                    }
                                                    if (belt.Lines[m] == pi0.line)
                                                    {
                                                        belt.Lines[m] = new DbLine(belt.Lines[m].ptSt, pi0, 65);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (GMath.IfOverlap(po0.line.ptEnd, pi0.line.ptSt, 0.01))
                                    {
                                        // In the mirrored corner case, the vertex added is the
                                        // outer line's end point.
                                        ptsO.Add(po0);
                                        ptsO.Add(po0.line.ptEnd);
                                        for (int m = n0; m <= k; m++)
                                        {
                                            ptsI.Add(newLinesIn[m].ptSt);
                                        }
                                        n0 = k + 1;
                                        ptsI.Add(pi0);
                                        List<DbPt> ptss = new List<IxreNix.DbPt>();
                                        List<DbPt> ptss1 = new List<IxreNix.DbPt>();
                                        foreach (DbPt pt in ptsO)
                                        {
                                            ptss.Add(pt);
                                        }
                                        foreach (DbPt pt in ptsI)
                                        {
                                            ptss1.Add(pt);
                                        }
                                        ptss1.Reverse();
                                        ptss.AddRange(ptss1);
                                        pp0.AllPts.Add(ptss);
                                        ptsO.Clear();
                                        ptsI.Clear();
                                        p0 = 1;
                                        foreach (PostPourBelt belt in belts)
                                        {
                                            if (belt.Lines.Contains(po0.line))
                                            {
                                                for (int m = belt.Lines.Count - 1; m >= 0; m--)
                                                {
                                                    if (belt.Lines[m] == po0.line)
                                                    {
                                                        belt.Lines[m] = new DbLine(belt.Lines[m].ptSt, po0, 65);
                                                    }
                                                    if (belt.Lines[m] == pi0.line)
                                                    {
                                                        belt.Lines[m] = new DbLine(pi0, belt.Lines[m].ptEnd, 65);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Once a ring has been closed, the points after the gap start
                                    // the next ring, and the other belt's boundary is opened again
                                    // at that side.
                                    if (p0 == 1)
                                    {
                                        // The next ring starts with the far-side crossings, and
                                        // the shared belt line is split as before.
                                        if (po1.line == pi1.line)
                                        {
                                            ptsO.Add(po1);
                                            ptsI.Add(pi1);
                                            List<DbPt> pts = new List<IxreNix.DbPt>();
                                            pts.Add(po1.line.ptSt);
                                            pts.Add(po1.line.ptEnd);
                                            pts.Add(po1);
                                            pts.Add(pi1);
                                            pts.Sort((x, y) => GMath.Distance(x, po1.line.ptSt).CompareTo(GMath.Distance(y, po1.line.ptSt)));
                                            foreach (PostPourBelt belt in belts)
                                            {
                                                if (belt.Lines.Contains(po1.line))
                                                {
                                                    for (int m = belt.Lines.Count - 1; m >= 0; m--)
                                                    {
                                                        if (belt.Lines[m] == po1.line)
                                                        {
                                                            belt.Lines.RemoveAt(m);
                                                            belt.Lines.Add(new DbLine(pts[0], pts[1], 65));
                                                            belt.Lines.Add(new DbLine(pts[2], pts[3], 65));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (GMath.IfOverlap(po1.line.ptSt, pi1.line.ptEnd, 0.01))
                                        {
                                            // On the far side of a corner, the corner vertex comes
                                            // before the outer crossing so the new ring starts on
                                            // the corner.
                                            ptsO.Add(po1.line.ptSt);
                                            ptsO.Add(po1);
                                            ptsI.Add(pi1);
                                            foreach (PostPourBelt belt in belts)
                                            {
                                                if (belt.Lines.Contains(po1.line))
                                                {
                                                    for (int m = belt.Lines.Count - 1; m >= 0; m--)
                                                    {
                                                        if (belt.Lines[m] == po1.line)
                                                        {
                                                            belt.Lines[m] = new DbLine(po1, belt.Lines[m].ptEnd, 65);
                                                        }
                                                        if (belt.Lines[m] == pi1.line)
                                                        {
                                                            belt.Lines[m] = new DbLine(belt.Lines[m].ptSt, pi1, 65);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (GMath.IfOverlap(po1.line.ptEnd, pi1.line.ptSt, 0.01))
                                        {
                                            ptsO.Add(po1.line.ptEnd);
                                            ptsO.Add(po1);
                                            ptsI.Add(pi1);
                                            foreach (PostPourBelt belt in belts)
                                            {
                                                if (belt.Lines.Contains(po1.line))
                                                {
                                                    for (int m = belt.Lines.Count - 1; m >= 0; m--)
                                                    {
                                                        if (belt.Lines[m] == po1.line)
                                                        {
                                                            belt.Lines[m] = new DbLine(belt.Lines[m].ptSt, po1, 65);
                                                        }
                                                        if (belt.Lines[m] == pi1.line)
                                                        {
                                                            belt.Lines[m] = new DbLine(pi1, belt.Lines[m].ptEnd, 65);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // All visible pieces of both edges are drawn, whatever rings were formed from
                    // them.
                    pp0.Lines.AddRange(newLinesOut);
                    pp0.Lines.AddRange(newLinesIn);
                    // A cap is drawn only when both of its corners lie outside every other belt;
                    // otherwise the neighbouring belt's opened boundary closes that end.
                    if (OSt && ISt)
                    {
                        arcDevSt1.penIndex = 65;
                        pp0.Lines.Add(arcDevSt1);
                    }
                    if (OEnd && IEnd)
                    {
                        arcDevEnd1.penIndex = 65;
                        pp0.Lines.Add(arcDevEnd1);
                    }
                }
                // Fourth phase: each off-plate stretch gets a rectangle wherever it crosses a beam
                // or a wall at a steep enough angle.
                for (int i = 0; i < remainLines.Count; i++)
                {
                    // Each stretch is replaced by a version whose ends come from GetPtOnLine at
                    // distance 50.
                    remainLines[i] = new DbLine(GMath.GetPtOnLine(remainLines[i], true, 50), GMath.GetPtOnLine(remainLines[i], false, 50), 9);
                    foreach (QuavomexBeam bm1 in view.GFloor.GBeams)
                    {
                        if (IfCross(bm1, remainLines[i], true))
                        {
                            double ang = GMath.GetLineCroAng(bm1.axisLine, remainLines[i]);
                            // Crossings at 30 degrees (pi/6) or less are skipped. For example, a
                            // beam axis 20 degrees off the stretch gives no rectangle.
                            if (ang > Math.PI / 6)
                            {
                                DbPt crPt = GMath.LiSegmentCross(bm1.axisLine, remainLines[i], 0.01);
                                if (crPt != null)
                                {
                                    List<DbPt> pts = new List<IxreNix.DbPt>();
                                    List<DbPt> pts1 = new List<IxreNix.DbPt>();
                                    // The two sides of the stretch, offset by h, are cut by the
                                    // member's edge lines to find the rectangle corners.
                                    DbLine lineUL = GMath.LineOffset(remainLines[i], true, h);
                                    DbLine lineDL = GMath.LineOffset(remainLines[i], false, h);
                                    foreach (DbLine line in bm1.beamLines)
                                    {
                                        DbPt crPt1 = GMath.LiSegmentCross(lineUL, line, 0.01);
                                        DbPt crPt2 = GMath.LiSegmentCross(lineDL, line, 0.01);
                                        if (crPt1 != null)
                                        {
                                            pts.Add(crPt1);
                                        }
                                        if (crPt2 != null)
                                        {
                                            pts1.Add(crPt2);
                                        }
                                    }
                                    int num = 0;
                                    // A rectangle needs exactly two crossings on each side, one
                                    // with each long edge of the member.
                                    if (pts.Count == 2 && pts1.Count == 2)
                                    {
                                        num++;
                                    }
                                    else
                                    {
                                        pts.Clear();
                                        pts1.Clear();
                                        // If the segment test misses, for example because an
                                        // offset side ends short of an edge, the test is repeated
                                        // with full-line crossings through LineCrossPt.
                                        foreach (DbLine line in bm1.beamLines)
                                        {
                                            DbPt crPt1 = GMath.LineCrossPt(lineUL, line);
                                            DbPt crPt2 = GMath.LineCrossPt(lineDL, line);
                                            if (crPt1 != null)
                                            {
                                                pts.Add(crPt1);
                                            }
                                            if (crPt2 != null)
                                            {
                                                pts1.Add(crPt2);
                                            }
                                        }
                                        if (pts.Count == 2 && pts1.Count == 2)
                                        {
                                            num++;
                                        }
                                    }
                                    if (num != 0)
                                    {
                                        // Sorting each side from its start pairs the corners, so
                                        // pts[0] faces pts1[0] and pts[1] faces pts1[1].
                                        pts.Sort((x, y) => GMath.Distance(x, lineUL.ptSt).CompareTo(GMath.Distance(y, lineUL.ptSt)));
                                        pts1.Sort((x, y) => GMath.Distance(x, lineDL.ptSt).CompareTo(GMath.Distance(y, lineDL.ptSt)));
                                        // The four sides of the rectangle are drawn: one along
                                        // each offset side and two across them.
                                        pp0.Lines.Add(new DbLine(pts[0], pts[1], 65));
                                        pp0.Lines.Add(new DbLine(pts[0], pts1[0], 65));
                                        pp0.Lines.Add(new DbLine(pts[1], pts1[1], 65));
                                        pp0.Lines.Add(new DbLine(pts1[0], pts1[1], 65));
                                        // Reversing the second side makes the four corners run
                                        // around the rectangle, giving a closed ring for hatching.
                                        pts1.Reverse();
                                        pts.AddRange(pts1);
                                        pp0.AllPts.Add(pts);
                                    }
                                }
                            }
                        }
                    }
                    // Walls are handled exactly as beams, using their axisLine and wallLines.
                    foreach (QuavomexWall wall in view.GFloor.GWalls)
                    {
                        if (IfCross(wall, remainLines[i], true))
                        {
                            double ang = GMath.GetLineCroAng(wall.axisLine, remainLines[i]);
                            if (ang > Math.PI / 6)
                            {
                                DbPt crPt = GMath.LiSegmentCross(wall.axisLine, remainLines[i], 0.01);
                                if (crPt != null)
                                {
                                    List<DbPt> pts = new List<IxreNix.DbPt>();
                                    List<DbPt> pts1 = new List<IxreNix.DbPt>();
                                    DbLine lineUL = GMath.LineOffset(remainLines[i], true, h);
                                    DbLine lineDL = GMath.LineOffset(remainLines[i], false, h);
                                    foreach (DbLine line in wall.wallLines)
                                    {
                                        DbPt crPt1 = GMath.LiSegmentCross(lineUL, line, 0.01);
                                        DbPt crPt2 = GMath.LiSegmentCross(lineDL, line, 0.01);
                                        if (crPt1 != null)
                                        {
                                            pts.Add(crPt1);
                                        }
                                        if (crPt2 != null)
                                        {
                                            pts1.Add(crPt2);
                                        }
                                    }
                                    int num = 0;
                                    if (pts.Count == 2 && pts1.Count == 2)
                                    {
                                        num++;
                                    }
                                    else
                                    {
                                        pts.Clear();
                                        pts1.Clear();
                                        foreach (DbLine line in wall.wallLines)
                                        {
                                            DbPt crPt1 = GMath.LineCrossPt(lineUL, line);
                                            DbPt crPt2 = GMath.LineCrossPt(lineDL, line);
                                            if (crPt1 != null)
                                            {
                                                pts.Add(crPt1);
                                            }
                                            if (crPt2 != null)
                                            {
                                                pts1.Add(crPt2);
                                            }
                                        }
                                        if (pts.Count == 2 && pts1.Count == 2)
                                        {
                                            num++;
                                        }
                                    }
                                    if (num != 0)
                                    {
                                        pts.Sort((x, y) => GMath.Distance(x, lineUL.ptSt).CompareTo(GMath.Distance(y, lineUL.ptSt)));
                                        pts1.Sort((x, y) => GMath.Distance(x, lineDL.ptSt).CompareTo(GMath.Distance(y, lineDL.ptSt)));
                                        pp0.Lines.Add(new DbLine(pts[0], pts[1], 65));
                                        pp0.Lines.Add(new DbLine(pts[0], pts1[0], 65));
                                        pp0.Lines.Add(new DbLine(pts[1], pts1[1], 65));
                                        pp0.Lines.Add(new DbLine(pts1[0], pts1[1], 65));
                                        pts1.Reverse();
                                        pts.AddRange(pts1);
                                        pp0.AllPts.Add(pts);
                                    }
                                }
                            }
                        }
                    }
                }
                // Each closed ring found, whether from an on-plate run or a beam or wall
                // rectangle, gets a hatch built with the arguments 1 and 100.
                for (int i = 0; i < pp0.AllPts.Count; i++)
                {
                    DbHatch he = new DbHatch(pp0.AllPts[i], 1, 100);
                    pp0.Hatchs.Add(he);
                }
                // The belt's area record takes the centre point and angle that
                // GetShapCterPtAndRange derives from the control points. The cast drops the
                // fraction, so 37.8 is stored as 37.
                double angleRt = 0;
                DbPt cterPt = GMath.GetShapCterPtAndRange(pp0.ConPts, ref angleRt);
                pp0.EleArea = new DbEleArea(cterPt, (int)angleRt);
                // With no lines at all, the belt is activated instead of getting per-line indices.
                if (pp0.Lines.Count == 0)
                {
                    pp0.Activate();
                }
                else
                {
                    for (int i = 0; i < pp0.Lines.Count; i++)
                    {
                        // Each line's pIndex is set from its length through GetPIndex.
                        pp0.Lines[i].pIndex = GetPIndex(pp0.Lines[i].GetLong());
                    }
                }
                // The rebuilt belt is appended to the view's elements once its geometry is
                // complete.
                view.GElements.Add(pp0);
            }
            catch
            {
                // On any exception, the partly rebuilt belt is still activated and appended to the
                // view, so it stays in the view's elements.
                pp0.Activate();
                view.GElements.Add(pp0);
            }
        }
    }
}
