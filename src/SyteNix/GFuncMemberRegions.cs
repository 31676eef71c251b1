/*
 * Builds closed outline regions for beams, walls and columns, and re-cuts the details and beams
 * that overlap a given detail. A beam or wall outline comes from offsetting its axis by half the
 * section width B to both sides, then closing the two offsets with end caps into a four-edge loop.
 * For arcs, the offset arcs' midpoints keep the long sides curved. The floor-aware wall overload
 * first gathers the floor's other live walls and the columns touching the wall. It then asks
 * GetWallRegionPts for a corner pair at each end, so an end that meets another wall at an angle is
 * mitred, while an end inside a column or in line with another wall stays square.
 * CutGDetailAndOthers takes a detail, cuts it, and then cuts the live details and beams whose
 * areas cross it.
 */
using System;
using System.Collections.Generic;
using CyvaZa;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 获取梁的参考区域
        /// 在梁两端,延申梁横截面尺寸的1/2
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="floor"></param>
        /// <returns></returns>
        static public GuiDB.DbRegion GetBeamRegion(GuiDB.GuiBeam beam, GuiDB.GuiFloor floor)
        {
            List<GuiDB.GuiBeam> crosedBeams = new List<GuiDB.GuiBeam>();
            List<GuiDB.DbRegion> regsCol = new List<GuiDB.DbRegion>();
            List<GuiDB.GuiWall> crosedWalls = new List<GuiDB.GuiWall>();

            for (int i = 0; i < floor.GBeams.Count; i++)
                if (floor.GBeams[i].ifBeDel == false && beam.EleArea.IfCross(floor.GBeams[i].EleArea) && beam.UniqueId != floor.GBeams[i].UniqueId)
                {
                    crosedBeams.Add(floor.GBeams[i]);
                }

            for (int i = 0; i < floor.GWalls.Count; i++)
                if (floor.GWalls[i].ifBeDel == false && beam.EleArea.IfCross(floor.GWalls[i].EleArea))
                {
                    crosedWalls.Add(floor.GWalls[i]);
                }

            for (int i = 0; i < floor.GColumns.Count; i++)
                if (floor.GColumns[i].ifBeDel == false && beam.EleArea.IfCross(floor.GColumns[i].EleArea))
                {
                    regsCol.Add(GFunc.GetColRegion(floor.GColumns[i]));
                }


            bool ifBeamStCut = false, ifBeamEndCut = false;


            // Arc beams skip the end trimming done for straight beams: the outline is the band
            // between the two offset arcs, closed by straight caps at the axis ends.
            if (beam.ifArc)
            {
                // The two offsets at half the section width B, one to each side, become the long
                // edges of the loop.
                GuiDB.DbLine lOutLine = GMath.LineArcOffset(beam.axisLine, true, beam.BeamType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineArcOffset(beam.axisLine, false, beam.BeamType.B / 2);
                List<GuiDB.DbLine> linesRegBeam = new List<GuiDB.DbLine>();
                linesRegBeam.Add(lOutLine);
                // The edges are chained head to tail: outer arc, end cap, inner arc run backwards,
                // start cap. Each edge starts where the previous one ends, which is what DbLoop is
                // given.
                linesRegBeam.Add(new GuiDB.DbLine(lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), 9));
                // The reversed inner edge passes lInnerLine.ptMid as its third point, so the edge
                // stays an arc through the same middle instead of becoming a chord.
                linesRegBeam.Add(new GuiDB.DbLine(lInnerLine.ptEnd.EleCopy(), lInnerLine.ptSt.EleCopy(), lInnerLine.ptMid.EleCopy(), 9));
                linesRegBeam.Add(new GuiDB.DbLine(lInnerLine.ptSt.EleCopy(), lOutLine.ptSt.EleCopy(), 9));

                return new GuiDB.DbRegion(new GuiDB.DbLoop(linesRegBeam));
            }
            else
            {
                // The cut points default to the axis ends. They move only when the beam has
                // exactly two side lines and a side line sticks out past an axis end.
                GuiDB.DbPt ptStCut = beam.axisLine.ptSt.EleCopy(), ptEndCut = beam.axisLine.ptEnd.EleCopy();
                if (beam.beamLines.Count == 2)
                {
                    // Each side line's start is projected onto the axis. A foot point that IfOn
                    // reports as off the axis (tolerance 0.01) marks a side line reaching beyond
                    // the axis start.
                    GuiDB.DbPt ptBeamLine0St = GMath.FootPt(beam.axisLine, beam.beamLines[0].ptSt);
                    GuiDB.DbPt ptBeamLine1St = GMath.FootPt(beam.axisLine, beam.beamLines[1].ptSt);

                    // If exactly one foot is off the axis, that foot becomes the new start. If
                    // both are on it, the axis start is kept. For example, with an axis from (0,0)
                    // to (1000,0), a side line starting at (-100,150) has foot (-100,0), which is
                    // off the axis. If the other side line starts at (0,-150), its foot (0,0) is
                    // on the axis, so ptStCut becomes (-100,0).
                    if (GMath.IfOn(beam.axisLine, ptBeamLine0St, 0.01) == false && GMath.IfOn(beam.axisLine, ptBeamLine1St, 0.01) == true)
                    {
                        ptStCut = ptBeamLine0St.EleCopy();
                    }
                    else if (GMath.IfOn(beam.axisLine, ptBeamLine1St, 0.01) == false && GMath.IfOn(beam.axisLine, ptBeamLine0St, 0.01) == true)
                    {
                        ptStCut = ptBeamLine1St.EleCopy();
                    }
                    else if (GMath.IfOn(beam.axisLine, ptBeamLine0St, 0.01) == false && GMath.IfOn(beam.axisLine, ptBeamLine1St, 0.01) == false)
                    {
                        // When both feet are off the axis, the one farther from the axis start
                        // wins, so the outline covers the longer side line. Feet 80 and 120 beyond
                        // the start give a cut point 120 beyond it.
                        if (GMath.Distance(ptBeamLine0St, beam.axisLine.ptSt) > GMath.Distance(ptBeamLine1St, beam.axisLine.ptSt))
                        {
                            ptStCut = ptBeamLine0St.EleCopy();
                        }
                        else
                        {
                            ptStCut = ptBeamLine1St.EleCopy();
                        }
                    }


                    // The same three-way choice is repeated for the end, using the side lines' end
                    // points and distances to the axis end.
                    GuiDB.DbPt ptBeamLine0End = GMath.FootPt(beam.axisLine, beam.beamLines[0].ptEnd);
                    GuiDB.DbPt ptBeamLine1End = GMath.FootPt(beam.axisLine, beam.beamLines[1].ptEnd);

                    if (GMath.IfOn(beam.axisLine, ptBeamLine0End, 0.01) == false && GMath.IfOn(beam.axisLine, ptBeamLine1End, 0.01) == true)
                    {
                        ptEndCut = ptBeamLine0End.EleCopy();
                    }
                    else if (GMath.IfOn(beam.axisLine, ptBeamLine1End, 0.01) == false && GMath.IfOn(beam.axisLine, ptBeamLine0End, 0.01) == true)
                    {
                        ptEndCut = ptBeamLine1End.EleCopy();
                    }
                    else if (GMath.IfOn(beam.axisLine, ptBeamLine0End, 0.01) == false && GMath.IfOn(beam.axisLine, ptBeamLine1End, 0.01) == false)
                    {
                        if (GMath.Distance(ptBeamLine0End, beam.axisLine.ptEnd) > GMath.Distance(ptBeamLine1End, beam.axisLine.ptEnd))
                        {
                            ptEndCut = ptBeamLine0End.EleCopy();
                        }
                        else
                        {
                            ptEndCut = ptBeamLine1End.EleCopy();
                        }
                    }
                }

                // This trimmed axis, possibly longer than the original, is what gets offset. The
                // straight outline therefore spans from the farthest side-line start to the
                // farthest side-line end.
                GuiDB.DbLine axisLineCut = new GuiDB.DbLine(ptStCut, ptEndCut, 9);

                // The offsets are taken from the trimmed axis by half of B, one per side. The loop
                // then closes them with two straight caps in the same head-to-tail order as the
                // arc case.
                GuiDB.DbLine lOutLine = GMath.LineOffset(axisLineCut, true, beam.BeamType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineOffset(axisLineCut, false, beam.BeamType.B / 2);
                List<GuiDB.DbLine> linesRegBeam = new List<GuiDB.DbLine>();
                linesRegBeam.Add(lOutLine);
                linesRegBeam.Add(new GuiDB.DbLine(lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), 9));
                linesRegBeam.Add(new GuiDB.DbLine(lInnerLine.ptEnd.EleCopy(), lInnerLine.ptSt.EleCopy(), 9));
                linesRegBeam.Add(new GuiDB.DbLine(lInnerLine.ptSt.EleCopy(), lOutLine.ptSt.EleCopy(), 9));


                return new GuiDB.DbRegion(new GuiDB.DbLoop(linesRegBeam));
            }
        }

        /// <summary>
        /// 获取没有扣梁区域的墙边线
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        static public GuiDB.DbRegion GetWallRegion(GuiDB.GuiWall wall)
        {
            // The wall outline is built the same way as the beam's, using WallType.B and
            // wallLines. Arcs get a band with square caps at the axis ends. Straight walls are
            // first stretched to the farthest projections of their two side lines.
            if (wall.ifArc)
            {
                GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                List<GuiDB.DbLine> linesRegWall = new List<GuiDB.DbLine>();
                linesRegWall.Add(lOutLine);
                linesRegWall.Add(new GuiDB.DbLine(lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptEnd.EleCopy(), lInnerLine.ptSt.EleCopy(), lInnerLine.ptMid.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptSt.EleCopy(), lOutLine.ptSt.EleCopy(), 9));
                return new GuiDB.DbRegion(new GuiDB.DbLoop(linesRegWall));
            }
            else
            {
                // The axis ends are kept unless the wall has exactly two side lines.
                GuiDB.DbPt ptStCut = wall.axisLine.ptSt.EleCopy(), ptEndCut = wall.axisLine.ptEnd.EleCopy();
                if (wall.wallLines.Count == 2)
                {
                    // Side-line starts are projected onto the axis. An off-axis foot (IfOn
                    // tolerance 0.01) pushes the start outward, and when both feet are off, the
                    // farther one from the axis start is taken.
                    GuiDB.DbPt ptWallLine0St = GMath.FootPt(wall.axisLine, wall.wallLines[0].ptSt);
                    GuiDB.DbPt ptWallLine1St = GMath.FootPt(wall.axisLine, wall.wallLines[1].ptSt);

                    if (GMath.IfOn(wall.axisLine, ptWallLine0St, 0.01) == false && GMath.IfOn(wall.axisLine, ptWallLine1St, 0.01) == true)
                    {
                        ptStCut = ptWallLine0St.EleCopy();
                    }
                    else if (GMath.IfOn(wall.axisLine, ptWallLine1St, 0.01) == false && GMath.IfOn(wall.axisLine, ptWallLine0St, 0.01) == true)
                    {
                        ptStCut = ptWallLine1St.EleCopy();
                    }
                    else if (GMath.IfOn(wall.axisLine, ptWallLine0St, 0.01) == false && GMath.IfOn(wall.axisLine, ptWallLine1St, 0.01) == false)
                    {
                        if (GMath.Distance(ptWallLine0St, wall.axisLine.ptSt) > GMath.Distance(ptWallLine1St, wall.axisLine.ptSt))
                        {
                            ptStCut = ptWallLine0St.EleCopy();
                        }
                        else
                        {
                            ptStCut = ptWallLine1St.EleCopy();
                        }
                    }


                    // Same selection for the end: an off-axis foot of a side-line end replaces the
                    // axis end, choosing the farther one when both are off.
                    GuiDB.DbPt ptWallLine0End = GMath.FootPt(wall.axisLine, wall.wallLines[0].ptEnd);
                    GuiDB.DbPt ptWallLine1End = GMath.FootPt(wall.axisLine, wall.wallLines[1].ptEnd);

                    if (GMath.IfOn(wall.axisLine, ptWallLine0End, 0.01) == false && GMath.IfOn(wall.axisLine, ptWallLine1End, 0.01) == true)
                    {
                        ptEndCut = ptWallLine0End.EleCopy();
                    }
                    else if (GMath.IfOn(wall.axisLine, ptWallLine1End, 0.01) == false && GMath.IfOn(wall.axisLine, ptWallLine0End, 0.01) == true)
                    {
                        ptEndCut = ptWallLine1End.EleCopy();
                    }
                    else if (GMath.IfOn(wall.axisLine, ptWallLine0End, 0.01) == false && GMath.IfOn(wall.axisLine, ptWallLine1End, 0.01) == false)
                    {
                        if (GMath.Distance(ptWallLine0End, wall.axisLine.ptEnd) > GMath.Distance(ptWallLine1End, wall.axisLine.ptEnd))
                        {
                            ptEndCut = ptWallLine0End.EleCopy();
                        }
                        else
                        {
                            ptEndCut = ptWallLine1End.EleCopy();
                        }
                    }
                }

                // The trimmed axis is offset by half the wall width to each side. The four edges
                // are chained outer side, end cap, inner side reversed, start cap.
                GuiDB.DbLine axisLineCut = new GuiDB.DbLine(ptStCut, ptEndCut, 9);

                GuiDB.DbLine lOutLine = GMath.LineOffset(axisLineCut, true, wall.WallType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineOffset(axisLineCut, false, wall.WallType.B / 2);
                List<GuiDB.DbLine> linesRegWall = new List<GuiDB.DbLine>();
                linesRegWall.Add(lOutLine);
                linesRegWall.Add(new GuiDB.DbLine(lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptEnd.EleCopy(), lInnerLine.ptSt.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptSt.EleCopy(), lOutLine.ptSt.EleCopy(), 9));

                return new GuiDB.DbRegion(new GuiDB.DbLoop(linesRegWall));
            }
        }


        /// <summary>
        ///  获取没有扣梁区域的墙边线
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        static public GuiDB.DbRegion GetWallRegion(GuiDB.GuiWall wall, GuiDB.GuiFloor floor)
        {
            // Unlike the single-argument overload, this version shapes each end by what it meets.
            // Columns at a wall end keep the end square. Other walls joined at an angle produce
            // mitred corners from GetWallRegionPts.
            List<GuiDB.DbRegion> regsCol = new List<GuiDB.DbRegion>();
            List<GuiDB.GuiWall> crossedWalls = new List<GuiDB.GuiWall>();

            // Candidate neighbours are live walls whose element areas cross this wall's area,
            // excluding the wall itself by UniqueId. Without that exclusion, the wall would be
            // found as its own in-line neighbour.
            for (int i = 0; i < floor.GWalls.Count; i++)
                if (floor.GWalls[i].ifBeDel == false && wall.EleArea.IfCross(floor.GWalls[i].EleArea) && wall.UniqueId != floor.GWalls[i].UniqueId)
                {
                    crossedWalls.Add(floor.GWalls[i]);
                }

            // Only the outline regions of crossing columns are kept, because GetWallRegionPts only
            // needs to test whether a wall end lies inside one.
            for (int i = 0; i < floor.GColumns.Count; i++)
                if (floor.GColumns[i].ifBeDel == false && wall.EleArea.IfCross(floor.GColumns[i].EleArea))
                {
                    regsCol.Add(GFunc.GetColRegion(floor.GColumns[i]));
                }

            // Each call returns two points per end. Index 0 lies on the side the default end uses
            // for the true offset and index 1 on the false side, so the loop below can join the
            // start and end pairs index to index.
            List<GuiDB.DbPt> wallStPts = GFunc.GetWallRegionPts(wall, true, crossedWalls, regsCol);
            List<GuiDB.DbPt> wallEndPts = GFunc.GetWallRegionPts(wall, false, crossedWalls, regsCol);

            List<GuiDB.DbLine> regWallLines = new List<GuiDB.DbLine>();

            if (wall.ifArc)
            {
                // For arcs, the offset arcs are computed only for their midpoints. The long edges
                // run between the possibly mitred corner points but bend through these midpoints.
                GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                // The edge order is start 0 to end 0, end cap, end 1 back to start 1, start cap,
                // forming a closed loop in a single direction.
                regWallLines.Add(new GuiDB.DbLine(wallStPts[0].EleCopy(), wallEndPts[0].EleCopy(), lOutLine.ptMid, 9));
                regWallLines.Add(new GuiDB.DbLine(wallEndPts[0].EleCopy(), wallEndPts[1].EleCopy(), 9));
                regWallLines.Add(new GuiDB.DbLine(wallEndPts[1].EleCopy(), wallStPts[1].EleCopy(), lInnerLine.ptMid, 9));
                regWallLines.Add(new GuiDB.DbLine(wallStPts[1].EleCopy(), wallStPts[0].EleCopy(), 9));
                return new GuiDB.DbRegion(new GuiDB.DbLoop(regWallLines));
            }
            else
            {
                // Straight walls use the same corner order with straight edges only.
                regWallLines.Add(new GuiDB.DbLine(wallStPts[0].EleCopy(), wallEndPts[0].EleCopy(), 9));
                regWallLines.Add(new GuiDB.DbLine(wallEndPts[0].EleCopy(), wallEndPts[1].EleCopy(), 9));
                regWallLines.Add(new GuiDB.DbLine(wallEndPts[1].EleCopy(), wallStPts[1].EleCopy(), 9));
                regWallLines.Add(new GuiDB.DbLine(wallStPts[1].EleCopy(), wallStPts[0].EleCopy(), 9));
                return new GuiDB.DbRegion(new GuiDB.DbLoop(regWallLines));
            }

        }

        /// <summary>
        /// Returns the two corner points closing one end of a wall: the start when bl is true, the
        /// end when bl is false. An end inside a column gets a square cap from the offset line
        /// ends. Otherwise, walls in the list whose end area touches this end are sorted by angle.
        /// A neighbour running straight on, or no angled neighbour, gives a square cap. Neighbours
        /// on both sides of the line also give a square cap. Otherwise, the corners are where this
        /// wall's offsets meet one neighbour's offsets.
        /// </summary>
        static public List<GuiDB.DbPt> GetWallRegionPts(GuiDB.GuiWall wall, bool bl, List<GuiDB.GuiWall> walls, List<GuiDB.DbRegion> regsCol)
        {
            bool ifCrossCol = false;
            // ConPts[0] is tested for the start and ConPts[1] for the end. The first column region
            // that does not report the point as outside stops the search.
            if (bl)
            {
                for (int i = 0; i < regsCol.Count; i++)
                {
                    if (!GMath.IfPtOutRegion(wall.ConPts[0].EleCopy(), regsCol[i]))
                    {
                        ifCrossCol = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < regsCol.Count; i++)
                {
                    if (!GMath.IfPtOutRegion(wall.ConPts[1].EleCopy(), regsCol[i]))
                    {
                        ifCrossCol = true;
                        break;
                    }
                }
            }

            // A column at the end gives a square cap: the offset lines' own endpoints at that end,
            // with the true offset first.
            if (ifCrossCol == true)
            {
                if (wall.ifArc)
                {
                    GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                    GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                    if (bl)
                    {
                        return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                    }
                    else
                    {
                        return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                    }
                }
                else
                {
                    GuiDB.DbLine lOutLine = GMath.LineOffset(wall.axisLine, true, wall.WallType.B / 2);
                    GuiDB.DbLine lInnerLine = GMath.LineOffset(wall.axisLine, false, wall.WallType.B / 2);
                    if (bl)
                    {
                        return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                    }
                    else
                    {
                        return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                    }
                }
            }
            else
            {
                // No column at this end: compare the wall's direction with each touching wall.
                GuiDB.DbEleArea eleAreaConPt = null;

                GuiDB.DbLine lineDirection0 = null;

                if (bl)
                {
                    // The end's test area is centred on ConPts[0], sized by half the wall width.
                    // The direction line starts at the wall start and, for an arc, is its tangent
                    // there, so it points from the joint into the wall.
                    eleAreaConPt = new GuiDB.DbEleArea(wall.ConPts[0].EleCopy(), wall.WallType.B / 2);
                    if (wall.ifArc)
                    {
                        lineDirection0 = GMath.GetArcTangentLine(wall.axisLine, true);
                    }
                    else
                    {
                        lineDirection0 = wall.axisLine;
                    }
                }
                else
                {
                    eleAreaConPt = new GuiDB.DbEleArea(wall.ConPts[1].EleCopy(), wall.WallType.B / 2);
                    if (wall.ifArc)
                    {
                        lineDirection0 = GMath.GetArcTangentLine(wall.axisLine, false);
                    }
                    else
                    {
                        // At the end, the direction is rebuilt from ConPts[1] to ConPts[0], so
                        // here too it points from the joint into the wall. Angles measured at
                        // either end are then comparable.
                        lineDirection0 = new GuiDB.DbLine(wall.ConPts[1].EleCopy(), wall.ConPts[0].EleCopy(), 9);
                    }
                }

                // These three lists are filled together, so index k in each refers to the same
                // kept neighbour: its angle, its width and its direction line.
                List<double> rotateAngs = new List<double>();
                List<int> wallsTStXs = new List<int>();
                List<GuiDB.DbLine> rotateWallLines = new List<GuiDB.DbLine>();
                bool ifContainWallInLine = false;
                // Angles within 0.2 of 0 or 2π (a neighbour lying back over this wall) are
                // ignored. Angles within tolAng of π count as a wall continuing in line.
                double tolAng = 0.01;
                for (int i = 0; i < walls.Count; i++)
                {
                    // A neighbour counts when the area around one of its end points crosses this
                    // end's area. Its direction line is taken from that end away from the joint.
                    // The else-if means a wall touching with both ends is judged only by its
                    // ConPts[0].
                    if (eleAreaConPt.IfCross(new GuiDB.DbEleArea(walls[i].ConPts[0].EleCopy(), walls[i].WallType.B / 2)))
                    {

                        GuiDB.DbLine lineWall = null;
                        if (walls[i].ifArc)
                        {
                            lineWall = GMath.GetArcTangentLine(walls[i].axisLine, true);
                        }
                        else
                        {
                            lineWall = walls[i].axisLine;
                        }

                        // The anticlockwise angle between the neighbour's line and this wall's
                        // direction sorts the neighbour into one of three cases: kept on one side
                        // or the other of π, treated as in line, or ignored when near zero.
                        double rotateAng = GMath.GetLineAnclockRotateAng(lineWall, lineDirection0);
                        if (((rotateAng > 0.2 && rotateAng < (Math.PI - tolAng)) || (rotateAng > (Math.PI + tolAng) && rotateAng < (Math.PI * 2 - 0.2))))
                        {
                            rotateAngs.Add(rotateAng);
                            wallsTStXs.Add(walls[i].WallType.B);
                            rotateWallLines.Add(lineWall);
                        }
                        else if (rotateAng >= (Math.PI - tolAng) && rotateAng <= (Math.PI + tolAng))
                        {
                            // One in-line neighbour is enough to force a square end, so the scan
                            // stops here.
                            ifContainWallInLine = true;
                            break;
                        }

                    }
                    else if (eleAreaConPt.IfCross(new GuiDB.DbEleArea(walls[i].ConPts[1].EleCopy(), walls[i].WallType.B / 2)))
                    {
                        GuiDB.DbLine lineWall = null;
                        if (walls[i].ifArc)
                        {
                            lineWall = GMath.GetArcTangentLine(walls[i].axisLine, false);
                        }
                        else
                        {
                            // For a straight neighbour touching with its ConPts[1], the line is
                            // reversed so it also points away from the shared joint.
                            lineWall = new GuiDB.DbLine(walls[i].ConPts[1].EleCopy(), walls[i].ConPts[0].EleCopy(), 9);
                        }

                        double rotateAng = GMath.GetLineAnclockRotateAng(lineWall, lineDirection0);
                        if (((rotateAng > 0.2 && rotateAng < (Math.PI - tolAng)) || (rotateAng > (Math.PI + tolAng) && rotateAng < (Math.PI * 2 - 0.2))))
                        {
                            rotateAngs.Add(rotateAng);
                            wallsTStXs.Add(walls[i].WallType.B);
                            rotateWallLines.Add(lineWall);
                        }
                        else if (rotateAng >= (Math.PI - tolAng) && rotateAng <= (Math.PI + tolAng))
                        {
                            ifContainWallInLine = true;
                            break;
                        }

                    }
                }

                // With no angled neighbour or a straight continuation, the end is left square,
                // exactly as in the column case.
                if (ifContainWallInLine || rotateAngs.Count == 0)
                {
                    if (wall.ifArc)
                    {
                        GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                        GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                        if (bl)
                        {
                            return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                        }
                        else
                        {
                            return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                        }
                    }
                    else
                    {
                        GuiDB.DbLine lOutLine = GMath.LineOffset(wall.axisLine, true, wall.WallType.B / 2);
                        GuiDB.DbLine lInnerLine = GMath.LineOffset(wall.axisLine, false, wall.WallType.B / 2);
                        if (bl)
                        {
                            return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                        }
                        else
                        {
                            return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                        }
                    }
                }
                else if (rotateAngs.Count == 1)
                {
                    //求相邻墙的墙边线
                    if (wall.ifArc)
                    {
                        // For arcs, the tangent used for the angle is replaced by the arc itself.
                        // It keeps its direction at the start and is reversed through its midpoint
                        // at the end, so the offsets follow the curve.
                        if (bl)
                        {
                            lineDirection0 = wall.axisLine;
                        }
                        else
                        {
                            lineDirection0 = new GuiDB.DbLine(wall.axisLine.ptEnd, wall.axisLine.ptSt, wall.axisLine.ptMid, 9);
                        }
                        // The side flags are swapped relative to the default cap. The pair is put
                        // back in default order when returned below, so the reversed direction at
                        // the end does not swap the sides.
                        GuiDB.DbLine lOutLine = GMath.LineArcOffset(lineDirection0, false, wall.WallType.B / 2);
                        GuiDB.DbLine lInnerLine = GMath.LineArcOffset(lineDirection0, true, wall.WallType.B / 2);

                        // Each neighbour is offset by half its own width. wallsTStXs holds ints,
                        // so this halving is an integer division: a width of 25 gives 12.
                        GuiDB.DbLine lineRotateWallOut = GMath.LineOffset(rotateWallLines[0], true, wallsTStXs[0] / 2);
                        GuiDB.DbLine lineRotateWallInner = GMath.LineOffset(rotateWallLines[0], false, wallsTStXs[0] / 2);

                        GuiDB.DbPt ptRes0 = null;
                        GuiDB.DbPt ptRes1 = null;
                        GuiDB.DbPt ptTemp1 = null, ptTemp2 = null;
                        // An arc offset can meet the neighbour's offset line twice. The crossing
                        // nearer the offset arc's start, which is at the joint, is taken. With no
                        // crossing, the arc's start point is used, leaving that corner square.
                        GMath.LineArcCross(lineRotateWallOut, lOutLine, out ptTemp1, out ptTemp2);
                        if (ptTemp1 != null && ptTemp2 != null)
                        {
                            if (GMath.Distance(lOutLine.ptSt, ptTemp1) < GMath.Distance(lOutLine.ptSt, ptTemp2))
                            {
                                ptRes0 = ptTemp1.EleCopy();
                            }
                            else
                            {
                                ptRes0 = ptTemp2.EleCopy();
                            }

                        }
                        else if (ptTemp1 != null)
                        {
                            ptRes0 = ptTemp1.EleCopy();
                        }
                        else if (ptTemp2 != null)
                        {
                            ptRes0 = ptTemp2.EleCopy();
                        }
                        else
                        {
                            ptRes0 = lOutLine.ptSt;
                        }


                        // The same choice is made for the inner offset against the neighbour's
                        // other offset.
                        GMath.LineArcCross(lineRotateWallInner, lInnerLine, out ptTemp1, out ptTemp2);
                        if (ptTemp1 != null && ptTemp2 != null)
                        {
                            if (GMath.Distance(lInnerLine.ptSt, ptTemp1) < GMath.Distance(lInnerLine.ptSt, ptTemp2))
                            {
                                ptRes1 = ptTemp1.EleCopy();
                            }
                            else
                            {
                                ptRes1 = ptTemp2.EleCopy();
                            }

                        }
                        else if (ptTemp1 != null)
                        {
                            ptRes1 = ptTemp1.EleCopy();
                        }
                        else if (ptTemp2 != null)
                        {
                            ptRes1 = ptTemp2.EleCopy();
                        }
                        else
                        {
                            ptRes1 = lInnerLine.ptSt.EleCopy();
                        }


                        // The order swaps with bl so the point on the side of the default cap's
                        // first point stays at index 0 at both ends.
                        if (bl)
                        {
                            return new List<GuiDB.DbPt>() { ptRes1, ptRes0 };
                        }
                        else
                        {
                            return new List<GuiDB.DbPt>() { ptRes0, ptRes1 };
                        }
                    }
                    else
                    {
                        // For a straight wall, the corners are the crossings of each offset with
                        // the neighbour's opposite-flag offset. Take a wall from (0,0) along +x
                        // and a neighbour from (0,0) along +y, both 200 wide. The offsets are
                        // y=±100 and x=±100, and the corners land on the diagonal through
                        // (-100,-100) and (100,100): a mitred L corner.
                        GuiDB.DbLine lOutLine = GMath.LineOffset(lineDirection0, false, wall.WallType.B / 2);
                        GuiDB.DbLine lInnerLine = GMath.LineOffset(lineDirection0, true, wall.WallType.B / 2);

                        GuiDB.DbLine lineRotateWallOut = GMath.LineOffset(rotateWallLines[0], true, wallsTStXs[0] / 2);
                        GuiDB.DbLine lineRotateWallInner = GMath.LineOffset(rotateWallLines[0], false, wallsTStXs[0] / 2);

                        // LineCrossPt takes a tolerance of 0.00001. Its result is returned as the
                        // corner without a null check or fallback, unlike the arc branch.
                        GuiDB.DbPt ptRes0 = GMath.LineCrossPt(lOutLine, lineRotateWallOut, 0.00001);
                        GuiDB.DbPt ptRes1 = GMath.LineCrossPt(lInnerLine, lineRotateWallInner, 0.00001);

                        if (bl)
                        {
                            return new List<GuiDB.DbPt>() { ptRes1, ptRes0 };
                        }
                        else
                        {
                            return new List<GuiDB.DbPt>() { ptRes0, ptRes1 };
                        }
                    }


                }
                else
                {
                    // Several angled neighbours: first find which sides of the wall they lie on,
                    // below π or above π.
                    bool ifContainLargePI = false, ifContainLessPI = false;
                    foreach (var rotateAng in rotateAngs)
                    {
                        if (rotateAng > (0.2) && rotateAng < (Math.PI - tolAng))
                        {
                            ifContainLessPI = true;
                            break;
                        }
                    }
                    foreach (var rotateAng in rotateAngs)
                    {
                        if (rotateAng > (Math.PI + tolAng) && rotateAng < (Math.PI * 2 - 0.2))
                        {
                            ifContainLargePI = true;
                            break;
                        }
                    }
                    // Neighbours on both sides, as at a T or cross junction, leave this end
                    // square.
                    if (ifContainLargePI && ifContainLessPI)
                    {
                        //两边都有墙边线
                        if (wall.ifArc)
                        {
                            GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                            GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                            if (bl)
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                            }
                            else
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                            }
                        }
                        else
                        {
                            GuiDB.DbLine lOutLine = GMath.LineOffset(wall.axisLine, true, wall.WallType.B / 2);
                            GuiDB.DbLine lInnerLine = GMath.LineOffset(wall.axisLine, false, wall.WallType.B / 2);
                            if (bl)
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                            }
                            else
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                            }
                        }
                    }
                    else if (ifContainLessPI || ifContainLargePI)
                    {
                        // All neighbours are on one side, so the one closest to π is chosen: the
                        // largest angle below π, or the smallest above it. For angles 1.2 and 2.5,
                        // index 1 (2.5) is picked.
                        int rotateAngRes = 0;
                        if (ifContainLessPI)
                        {
                            for (int i = 1; i < rotateAngs.Count; i++)
                            {
                                if (rotateAngs[i] > rotateAngs[rotateAngRes])
                                {
                                    rotateAngRes = i;
                                }
                            }
                        }
                        else if (ifContainLargePI)
                        {
                            for (int i = 1; i < rotateAngs.Count; i++)
                            {
                                if (rotateAngs[i] < rotateAngs[rotateAngRes])
                                {
                                    rotateAngRes = i;
                                }
                            }
                        }

                        //求相邻墙的墙边线
                        if (wall.ifArc)
                        {
                            if (bl)
                            {
                                lineDirection0 = wall.axisLine;
                            }
                            else
                            {
                                lineDirection0 = new GuiDB.DbLine(wall.axisLine.ptEnd, wall.axisLine.ptSt, wall.axisLine.ptMid, 9);
                            }
                            GuiDB.DbLine lOutLine = GMath.LineArcOffset(lineDirection0, false, wall.WallType.B / 2);
                            GuiDB.DbLine lInnerLine = GMath.LineArcOffset(lineDirection0, true, wall.WallType.B / 2);

                            GuiDB.DbLine lineRotateWallOut = GMath.LineOffset(rotateWallLines[rotateAngRes], true, wallsTStXs[rotateAngRes] / 2);
                            GuiDB.DbLine lineRotateWallInner = GMath.LineOffset(rotateWallLines[rotateAngRes], false, wallsTStXs[rotateAngRes] / 2);

                            GuiDB.DbPt ptRes0 = null;
                            GuiDB.DbPt ptRes1 = null;
                            GuiDB.DbPt ptTemp1 = null, ptTemp2 = null;
                            GMath.LineArcCross(lineRotateWallOut, lOutLine, out ptTemp1, out ptTemp2);
                            if (ptTemp1 != null && ptTemp2 != null)
                            {
                                if (GMath.Distance(lOutLine.ptSt, ptTemp1) < GMath.Distance(lOutLine.ptSt, ptTemp2))
                                {
                                    ptRes0 = ptTemp1.EleCopy();
                                }
                                else
                                {
                                    ptRes0 = ptTemp2.EleCopy();
                                }

                            }
                            else if (ptTemp1 != null)
                            {
                                ptRes0 = ptTemp1.EleCopy();
                            }
                            else if (ptTemp2 != null)
                            {
                                ptRes0 = ptTemp2.EleCopy();
                            }
                            else
                            {
                                ptRes0 = lOutLine.ptSt;
                            }


                            GMath.LineArcCross(lineRotateWallInner, lInnerLine, out ptTemp1, out ptTemp2);
                            if (ptTemp1 != null && ptTemp2 != null)
                            {
                                if (GMath.Distance(lInnerLine.ptSt, ptTemp1) < GMath.Distance(lInnerLine.ptSt, ptTemp2))
                                {
                                    ptRes1 = ptTemp1.EleCopy();
                                }
                                else
                                {
                                    ptRes1 = ptTemp2.EleCopy();
                                }

                            }
                            else if (ptTemp1 != null)
                            {
                                ptRes1 = ptTemp1.EleCopy();
                            }
                            else if (ptTemp2 != null)
                            {
                                ptRes1 = ptTemp2.EleCopy();
                            }
                            else
                            {
                                ptRes1 = lInnerLine.ptSt.EleCopy();
                            }


                            if (bl)
                            {
                                return new List<GuiDB.DbPt>() { ptRes1, ptRes0 };
                            }
                            else
                            {
                                return new List<GuiDB.DbPt>() { ptRes0, ptRes1 };
                            }
                        }
                        else
                        {
                            // Straight-wall mitre against the chosen neighbour, with the same side
                            // pairing and result order as the single-neighbour branch.
                            GuiDB.DbLine lOutLine = GMath.LineOffset(lineDirection0, false, wall.WallType.B / 2);
                            GuiDB.DbLine lInnerLine = GMath.LineOffset(lineDirection0, true, wall.WallType.B / 2);

                            GuiDB.DbLine lineRotateWallOut = GMath.LineOffset(rotateWallLines[rotateAngRes], true, wallsTStXs[rotateAngRes] / 2);
                            GuiDB.DbLine lineRotateWallInner = GMath.LineOffset(rotateWallLines[rotateAngRes], false, wallsTStXs[rotateAngRes] / 2);

                            GuiDB.DbPt ptRes0 = GMath.LineCrossPt(lOutLine, lineRotateWallOut, 0.00001);
                            GuiDB.DbPt ptRes1 = GMath.LineCrossPt(lInnerLine, lineRotateWallInner, 0.00001);

                            if (bl)
                            {
                                return new List<GuiDB.DbPt>() { ptRes1, ptRes0 };
                            }
                            else
                            {
                                return new List<GuiDB.DbPt>() { ptRes0, ptRes1 };
                            }
                        }

                    }
                    else
                    {
                        if (wall.ifArc)
                        {
                            GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                            GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                            if (bl)
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                            }
                            else
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                            }
                        }
                        else
                        {
                            GuiDB.DbLine lOutLine = GMath.LineOffset(wall.axisLine, true, wall.WallType.B / 2);
                            GuiDB.DbLine lInnerLine = GMath.LineOffset(wall.axisLine, false, wall.WallType.B / 2);
                            if (bl)
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptSt.EleCopy(), lInnerLine.ptSt.EleCopy(), };
                            }
                            else
                            {
                                return new List<GuiDB.DbPt>() { lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), };
                            }
                        }
                    }
                }
            }


        }



        /// <summary>
        ///  获取没有扣梁区域的墙边线
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        static public GuiDB.DbRegion GetWallInitRegion(GuiDB.GuiWall wall)
        {
            // Builds the full, untrimmed band of the wall: the offsets of the raw axis to both
            // sides by half of B, closed by straight caps, with no side-line stretching and no
            // neighbour handling.
            if (wall.ifArc)
            {
                GuiDB.DbLine lOutLine = GMath.LineArcOffset(wall.axisLine, true, wall.WallType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineArcOffset(wall.axisLine, false, wall.WallType.B / 2);
                List<GuiDB.DbLine> linesRegWall = new List<GuiDB.DbLine>();
                linesRegWall.Add(lOutLine);
                linesRegWall.Add(new GuiDB.DbLine(lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptEnd.EleCopy(), lInnerLine.ptSt.EleCopy(), lInnerLine.ptMid.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptSt.EleCopy(), lOutLine.ptSt.EleCopy(), 9));
                return new GuiDB.DbRegion(new GuiDB.DbLoop(linesRegWall));
            }
            else
            {
                GuiDB.DbLine lOutLine = GMath.LineOffset(wall.axisLine, true, wall.WallType.B / 2);
                GuiDB.DbLine lInnerLine = GMath.LineOffset(wall.axisLine, false, wall.WallType.B / 2);
                List<GuiDB.DbLine> linesRegWall = new List<GuiDB.DbLine>();
                linesRegWall.Add(lOutLine);
                linesRegWall.Add(new GuiDB.DbLine(lOutLine.ptEnd.EleCopy(), lInnerLine.ptEnd.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptEnd.EleCopy(), lInnerLine.ptSt.EleCopy(), 9));
                linesRegWall.Add(new GuiDB.DbLine(lInnerLine.ptSt.EleCopy(), lOutLine.ptSt.EleCopy(), 9));

                return new GuiDB.DbRegion(new GuiDB.DbLoop(linesRegWall));
            }
        }

        /// <summary>
        /// 获取构件的区域
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        static public GuiDB.DbRegion GetColRegion(GuiDB.GuiColumn col)
        {
            // Circular column sections use the first entry of Circles. All others are treated as
            // polygons built from ColumnOutPts.
            if (col.ColType.IfCircle())
            {
                return CyvaZa.GMath.GetRegionOfCircle(col.Circles[0]);
            }
            else
            {
                return CyvaZa.GMath.GetRegionOfPolygon(col.ColumnOutPts);
            }

        }


        /// <summary>
        /// 解除绘制其他的构件
        /// </summary>
        static public void CutGDetailAndOthers(EBCore.EBDB EbDb, GuiDB.GuiFloor floor, GuiDB.GuiDetail gDet, bool ifCutSelf = true)
        {

            // The detail itself is cut first, and only when ifCutSelf is true. The neighbour pass
            // below runs either way, unless the selection is large.
            if (ifCutSelf == true)
                CutGDetail(EbDb, floor, gDet);

            // With more than 10 user-selected elements, the neighbour search is skipped. Only the
            // self-cut above has then been done.
            if (EbDb.EleUserSels.Count > 10)
            {
                return;
            }

            List<GuiDB.GuiDetail> crossedGDets = new List<GuiDB.GuiDetail>();
            foreach (var item in floor.GDetails)
            {
                // Skips anything that is not a live GuiDetail, and gDet itself by UniqueId, so
                // gDet is not cut twice.
                if (!(item is GuiDB.GuiDetail && item.ifBeDel == false) || item.UniqueId == gDet.UniqueId)
                {
                    continue;
                }
                // Overlap is judged by the element areas crossing, not by exact outlines.
                if (gDet.EleArea.IfCross(item.EleArea))
                {
                    crossedGDets.Add(item as GuiDB.GuiDetail);
                }
            }
            List<GuiDB.GuiBeam> crossedGBeam = new List<GuiDB.GuiBeam>();
            // Live beams whose areas cross the detail are gathered, so they can all be passed to
            // BeamLineCut in a single call.
            foreach (var item in floor.GBeams)
            {
                if (!(item is GuiDB.GuiBeam) || item.ifBeDel == true)
                {
                    continue;
                }
                if (gDet.EleArea.IfCross(item.EleArea))
                {
                    crossedGBeam.Add(item as GuiDB.GuiBeam);
                }
            }
            if (crossedGDets.Count == 0 && crossedGBeam.Count == 0)
            {
                return;
            }
            else
            {
                if (crossedGDets.Count != 0)
                {
                    // Each crossing detail is cut in turn with the same database and floor.
                    for (int i = 0; i < crossedGDets.Count; i++)
                    {
                        CutGDetail(EbDb, floor, crossedGDets[i]);
                    }
                }
                if (crossedGBeam.Count != 0)
                {
                    // The crossing beams are passed to the floor as a single list rather than one
                    // at a time.
                    floor.BeamLineCut(crossedGBeam);
                }
            }
        }


    }
}
