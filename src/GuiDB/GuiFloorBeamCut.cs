/*
 * Rebuilds the plan drawing lines of each beam in a list from its axis and from its neighbours on
 * this floor. For every beam it gathers the non-deleted beams, walls, columns and plates whose
 * areas cross its own, then takes one of two paths: concrete beams get two edge lines offset half
 * the width from the axis, trimmed at each end against beams, columns and walls, capped where
 * nothing joins, and split where other beams cross; other materials get one axis line trimmed the
 * same way and marked with splice or rigid link symbols. Results land in the beam's Lines,
 * Circles, cutLine and ConPts, and each beam then goes to GFunc.CutBeamWithDetail.
 */
using SyteNix;
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaZa;

namespace GuiDB
{
    public partial class GuiFloor
    {
        /// <summary>
        /// Changes each beam in CutBeams in place; the floor's own lists are only read. The four
        /// local lists are refilled per beam and act as working sets: a neighbour that absorbs one
        /// end is removed, so it is not used again at the other end or when the side edges are
        /// split. A beam is excluded as its own neighbour only by UniqueId; walls, columns and
        /// plates are never compared by id.
        /// </summary>
        public void BeamLineCut(List<GuiBeam> CutBeams)
        {
            int i, j, k;
            // Search radius for end-to-end joins. When nothing else absorbed an end it is used
            // plus the half width; when something did, it is used alone. For a concrete beam with
            // B = 300, halfDistance is 150, so a neighbour whose axis starts or ends within 200 of
            // a free end counts as joining there.
            int PlateBlockDistance = 50;

            List<GuiBeam> Beams = new List<GuiBeam>();
            List<GuiWall> Walls = new List<GuiWall>();
            List<GuiColumn> Columns = new List<GuiColumn>();
            List<GuiPlate> Plates = new List<GuiPlate>();

            for (i = 0; i < CutBeams.Count; i++)
            {
                // Clearing Lines first makes the method repeatable: every drawing line of this
                // beam is rebuilt from scratch, and the pen and plate tests further down only ever
                // see lines from this run.
                CutBeams[i].Lines.Clear();

                // Candidate sets are rebuilt per beam. Only elements with ifBeDel clear whose
                // EleArea crosses this beam's EleArea are kept, so an element failing that area
                // test cannot trim, split or recolour this beam at all.
                Beams.Clear();
                Walls.Clear();
                Columns.Clear();
                Plates.Clear();

                //选择属于的构件
                for (k = 0; k < GBeams.Count; k++)
                    if (!GBeams[k].ifBeDel && CutBeams[i].EleArea.IfCross(GBeams[k].EleArea) && CutBeams[i].UniqueId != GBeams[k].UniqueId)
                        Beams.Add(GBeams[k]);

                for (k = 0; k < GWalls.Count; k++)
                    if (!GWalls[k].ifBeDel && CutBeams[i].EleArea.IfCross(GWalls[k].EleArea))
                        Walls.Add(GWalls[k]);

                for (k = 0; k < GColumns.Count; k++)
                    if (!GColumns[k].ifBeDel && CutBeams[i].EleArea.IfCross(GColumns[k].EleArea))
                        Columns.Add(GColumns[k]);

                for (k = 0; k < GPlates.Count; k++)
                    if (!GPlates[k].ifBeDel && CutBeams[i].EleArea.IfCross(GPlates[k].EleArea))
                        Plates.Add(GPlates[k]);

                // Concrete beams are drawn as two edge lines; every other material goes to the
                // single-line branch further down, which uses GetBeamWidth instead of B.
                if (CutBeams[i].BeamMateria == EleMaterial.Concrete)
                {
                    // Integer half width: an odd B truncates, e.g. B = 255 gives 127. The same
                    // value is both the edge offset and the end clearance used in the T-junction
                    // tests below.
                    int halfDistance = CutBeams[i].BeamType.B / 2;
                    // The edges are recomputed from the axis on every run, so trims left by an
                    // earlier run do not accumulate. For a straight axis, beamLines[0] is the side
                    // LineOffset reaches with true and beamLines[1] the other side.
                    if (!CutBeams[i].ifArc)
                    {
                        CutBeams[i].beamLines[0] = GMath.LineOffset(CutBeams[i].axisLine, true, halfDistance);
                        CutBeams[i].beamLines[1] = GMath.LineOffset(CutBeams[i].axisLine, false, halfDistance);
                    }
                    else
                    {
                        // For an arc axis the side flag of ArcOffset is not relied on: a straight
                        // offset of 1 on the true side serves as a probe, and whichever offset arc
                        // starts nearer to the probe's start becomes beamLines[0].
                        DbLine lineTmp = GMath.LineOffset(CutBeams[i].axisLine, true, 1.0);
                        DbLine sourceArc1 = GMath.ArcOffset(CutBeams[i].axisLine, true, halfDistance);
                        DbLine sourceArc2 = GMath.ArcOffset(CutBeams[i].axisLine, false, halfDistance);

                        // This keeps edge 0 on the same side as in the straight case, which every
                        // edge pairing rule below depends on; swapping the two would join edge 0
                        // of one beam to the wrong edge of its neighbours.
                        if (GMath.Distance(sourceArc1.ptSt, lineTmp.ptSt) < GMath.Distance(sourceArc2.ptSt, lineTmp.ptSt))
                        {
                            CutBeams[i].beamLines[0] = sourceArc1;
                            CutBeams[i].beamLines[1] = sourceArc2;
                        }
                        else
                        {
                            CutBeams[i].beamLines[0] = sourceArc2;
                            CutBeams[i].beamLines[1] = sourceArc1;
                        }
                    }

                    #region 计算线段起点线条
                    // Start of the beam. ifNormal stays true only while nothing has absorbed this
                    // end; each junction kind below clears it, and the later branches read it to
                    // choose between end-to-end joining and a plain end cap.
                    bool ifNormal = true;
                    DbPt ptTmp = CutBeams[i].axisLine.ptSt;
                    // T-junction search: finds a neighbour whose middle this beam's start runs
                    // into. The loop stops at the first match because the matched neighbour is
                    // removed and j is pushed past the end.
                    for (j = 0; j < Beams.Count; j++)
                    {
                        if (!Beams[j].axisLine.ifArc)
                        {
                            // The start must lie within the neighbour's half width of its straight
                            // axis, i.e. inside the neighbour's body, for the junction to count.
                            if (GMath.Distance(Beams[j].axisLine, ptTmp) <= Beams[j].BeamType.B / 2)
                            {
                                DbPt ptFootTmp = GMath.FootPt(Beams[j].axisLine, ptTmp);
                                // The foot point must lie on the neighbour's axis and be more than
                                // this beam's half width from both of its ends; a start near the
                                // neighbour's end is left to the end-to-end logic instead.
                                if (GMath.IfOn(Beams[j].axisLine, ptFootTmp, 0.01) && GMath.Distance(Beams[j].axisLine.ptSt, ptFootTmp) > halfDistance
                                    && GMath.Distance(Beams[j].axisLine.ptEnd, ptFootTmp) > halfDistance)
                                {
                                    ifNormal = false;
                                    // Decides which of the neighbour's edges faces this beam: if
                                    // this axis reaches the neighbour's edge 0 (with 0.01 passed
                                    // as tolerance), that edge is used, otherwise edge 1. Both of
                                    // this beam's edges are then moved to that one facing edge.
                                    if (GMath.LiSegmentCross(CutBeams[i].axisLine, Beams[j].beamLines[0], 0.01) != null)
                                    {
                                        // The choice of crossing call follows this beam's own
                                        // axis: straight edges use LineCrossPt; arc edges use
                                        // LineArcCross and then ReCalArc, so the arc is refitted
                                        // to its new start point.
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[0], CutBeams[i].beamLines[0]);
                                            // A null crossing leaves that edge's start where the
                                            // offset put it, so one edge can be trimmed while the
                                            // other is not.
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptSt = ptCross;
                                            ptCross = GMath.LineCrossPt(Beams[j].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptSt = ptCross;
                                        }
                                        else
                                        {
                                            DbPt ptCross = GMath.LineArcCross(Beams[j].beamLines[0], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[0].ptSt = ptCross;
                                                CutBeams[i].beamLines[0].ReCalArc();
                                            }
                                            ptCross = GMath.LineArcCross(Beams[j].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[1].ptSt = ptCross;
                                                CutBeams[i].beamLines[1].ReCalArc();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptSt = ptCross;
                                            ptCross = GMath.LineCrossPt(Beams[j].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptSt = ptCross;
                                        }
                                        else
                                        {
                                            DbPt ptCross = GMath.LineArcCross(Beams[j].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[0].ptSt = ptCross;
                                                CutBeams[i].beamLines[0].ReCalArc();
                                            }
                                            ptCross = GMath.LineArcCross(Beams[j].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[1].ptSt = ptCross;
                                                CutBeams[i].beamLines[1].ReCalArc();
                                            }
                                        }
                                    }
                                    // The neighbour leaves the working set, so it is neither
                                    // reused at the other end nor counted as a crossing beam when
                                    // the side edges are split; j is set past the end to leave the
                                    // loop.
                                    Beams.RemoveAt(j);
                                    j = Beams.Count + 2;
                                }
                            }
                        }
                        else
                        {
                            // Curved neighbour: the foot point comes from ArcFootPt and a null
                            // result skips the neighbour. The same body and clearance tests are
                            // then applied against the arc.
                            DbPt ptFootTmp = GMath.ArcFootPt(Beams[j].axisLine, ptTmp);
                            if (ptFootTmp != null)
                            {
                                if (GMath.Distance(ptFootTmp, ptTmp) <= Beams[j].BeamType.B / 2 && GMath.Distance(ptFootTmp, Beams[j].axisLine.ptSt) > halfDistance
                                    && GMath.Distance(ptFootTmp, Beams[j].axisLine.ptEnd) > halfDistance)
                                {
                                    ifNormal = false;
                                    // Only a straight beam is trimmed against a curved neighbour;
                                    // when both are arcs the start is just marked as joined and
                                    // the neighbour dropped, with the edges left as offset.
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        // The facing edge of the curved neighbour is chosen by
                                        // whether this axis meets its edge 0, as in the straight
                                        // case, and both edges of this beam are moved to it with
                                        // LineArcCross.
                                        if (GMath.LineSegmentArcCross(CutBeams[i].axisLine, Beams[j].beamLines[0]) != null)
                                        {
                                            DbPt ptCross = GMath.LineArcCross(CutBeams[i].beamLines[0], Beams[j].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptSt = ptCross;
                                            ptCross = GMath.LineArcCross(CutBeams[i].beamLines[1], Beams[j].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptSt = ptCross;
                                        }
                                        else
                                        {
                                            DbPt ptCross = GMath.LineArcCross(CutBeams[i].beamLines[0], Beams[j].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptSt = ptCross;
                                            ptCross = GMath.LineArcCross(CutBeams[i].beamLines[1], Beams[j].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptSt = ptCross;
                                        }
                                    }
                                    Beams.RemoveAt(j);
                                    j = Beams.Count + 2;
                                }
                            }
                        }
                    }
                    // Columns: quick area tests on the axis start and both edge starts, then
                    // GFunc.EleLineCut with the start flag true. Only a true result marks the
                    // start as joined and removes the column, and the loop stops at that column.
                    for (j = 0; j < Columns.Count; j++)
                    {
                        if (Columns[j].EleArea.IfIn(CutBeams[i].axisLine.ptSt) || Columns[j].EleArea.IfIn(CutBeams[i].beamLines[0].ptSt)
                            || Columns[j].EleArea.IfIn(CutBeams[i].beamLines[1].ptSt))
                        {
                            if (GFunc.EleLineCut(Columns[j], CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], true))
                            {
                                ifNormal = false;
                                Columns.RemoveAt(j);
                                j = Columns.Count + 2;
                            }
                        }
                    }
                    // All wall candidates are passed at once; a true result from EleLineCut marks
                    // the start as joined, and the walls stay in the working set for the other
                    // end.
                    if (GFunc.EleLineCut(Walls, CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], true, true))
                        ifNormal = false;
                    // Nothing absorbed the start: look for beams meeting it end to end, i.e. whose
                    // axis starts or ends within PlateBlockDistance plus the half width of this
                    // start point.
                    if (ifNormal)
                    {
                        List<GuiBeam> beam = new List<GuiBeam>();
                        List<bool> IfSt = new List<bool>();

                        for (j = 0; j < Beams.Count; j++)
                        {
                            // A start match is checked before an end match, so a short neighbour
                            // with both ends in range is recorded as starting here. Matches are
                            // moved out of Beams and j-- keeps the index on the next item after
                            // RemoveAt.
                            if (GMath.Distance(ptTmp, Beams[j].axisLine.ptSt) < PlateBlockDistance + halfDistance)
                            {
                                beam.Add(Beams[j]);
                                IfSt.Add(true);
                                Beams.RemoveAt(j);
                                j--;
                            }
                            else if (GMath.Distance(ptTmp, Beams[j].axisLine.ptEnd) < PlateBlockDistance + halfDistance)
                            {
                                beam.Add(Beams[j]);
                                IfSt.Add(false);
                                Beams.RemoveAt(j);
                                j--;
                            }
                        }
                        // Any match means the start is joined, so no end cap is drawn. The first
                        // match is intersected with LineCrossPt, or LineArcCross when one side is
                        // curved, and later matches use the segment calls further down.
                        if (beam.Count > 0)
                        {
                            ifNormal = false;
                            DbPt ptTmp1 = null;
                            DbPt ptTmp2 = null;
                            // Edge pairing follows the neighbour's axis direction: if its axis
                            // also starts here, both beams leave the point, so edge 0 meets the
                            // neighbour's edge 1 and edge 1 meets its edge 0; if it ends here,
                            // like edges meet.
                            if (IfSt[0])
                            {
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!beam[0].axisLine.ifArc)
                                    {
                                        // Both of this beam's edges move to their crossings with
                                        // the paired neighbour edges, forming a corner; a null
                                        // crossing leaves that edge where it was.
                                        ptTmp1 = GMath.LineCrossPt(CutBeams[i].beamLines[0], beam[0].beamLines[1]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                        ptTmp2 = GMath.LineCrossPt(CutBeams[i].beamLines[1], beam[0].beamLines[0]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beam[0].beamLines[1]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                        ptTmp2 = GMath.LineArcCross(CutBeams[i].beamLines[1], beam[0].beamLines[0]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                    }
                                }
                                else
                                {
                                    // A curved cut beam uses LineArcCross with the neighbour edge
                                    // first and refits its own arcs with ReCalArc; the neighbour's
                                    // own shape is not checked on this path.
                                    ptTmp1 = GMath.LineArcCross(beam[0].beamLines[1], CutBeams[i].beamLines[0]);
                                    if (ptTmp1 != null)
                                    {
                                        CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                        CutBeams[i].beamLines[0].ReCalArc();
                                    }
                                    ptTmp2 = GMath.LineArcCross(beam[0].beamLines[0], CutBeams[i].beamLines[1]);
                                    if (ptTmp2 != null)
                                    {
                                        CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        CutBeams[i].beamLines[1].ReCalArc();
                                    }
                                }
                            }
                            else
                            {
                                // Neighbour ends here: the two axes run the same way through the
                                // point, so edge 0 meets edge 0 and edge 1 meets edge 1.
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!beam[0].axisLine.ifArc)
                                    {
                                        ptTmp1 = GMath.LineCrossPt(CutBeams[i].beamLines[0], beam[0].beamLines[0]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                        ptTmp2 = GMath.LineCrossPt(CutBeams[i].beamLines[1], beam[0].beamLines[1]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beam[0].beamLines[0]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                        ptTmp2 = GMath.LineArcCross(CutBeams[i].beamLines[1], beam[0].beamLines[1]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                    }
                                }
                                else
                                {
                                    ptTmp1 = GMath.LineArcCross(beam[0].beamLines[0], CutBeams[i].beamLines[0]);
                                    if (ptTmp1 != null)
                                    {
                                        CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                        CutBeams[i].beamLines[0].ReCalArc();
                                    }
                                    ptTmp2 = GMath.LineArcCross(beam[0].beamLines[1], CutBeams[i].beamLines[1]);
                                    if (ptTmp2 != null)
                                    {
                                        CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        CutBeams[i].beamLines[1].ReCalArc();
                                    }
                                }
                            }

                            // Further matches (j from 1) refine the same start points in list
                            // order, so when several beams join here the last one yielding a
                            // crossing decides the final start.
                            for (j = 1; j < beam.Count; j++)
                            {
                                if (IfSt[j])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            // Later matches use Line_SegmentCross; when it gives
                                            // null, a fallback handles a neighbour edge parallel
                                            // to this one.
                                            ptTmp1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            else
                                            {
                                                // The fallback applies only when exactly two beams
                                                // join here: if the parallel neighbour edge's start
                                                // lies on the half of this edge between its midpoint
                                                // and its start (0.01 tolerance), this edge's start
                                                // is set to EleCopy of that point.
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], beam[j].beamLines[1], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptSt), beam[j].beamLines[1].ptSt, 0.01))
                                                        CutBeams[i].beamLines[0].ptSt = beam[j].beamLines[1].ptSt.EleCopy();
                                                }
                                            }
                                            ptTmp2 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                            else
                                            {
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], beam[j].beamLines[0], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptSt), beam[j].beamLines[0].ptSt, 0.01))
                                                        CutBeams[i].beamLines[1].ptSt = beam[j].beamLines[0].ptSt.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A curved neighbour at a straight cut beam uses
                                            // LineSegmentArcCross with the same opposite-edge
                                            // pairing and has no parallel fallback.
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        // A curved cut beam uses LineArcCross with opposite-edge
                                        // pairing and refits each changed arc with ReCalArc.
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            // Neighbour ends here: like edges pair, and the
                                            // parallel fallback snaps to the neighbour edge's end
                                            // point instead of its start.
                                            ptTmp1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            else
                                            {
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], beam[j].beamLines[0], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptSt), beam[j].beamLines[0].ptEnd, 0.01))
                                                        CutBeams[i].beamLines[0].ptSt = beam[j].beamLines[0].ptEnd.EleCopy();
                                                }
                                            }
                                            ptTmp2 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                            else
                                            {
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], beam[j].beamLines[1], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptSt), beam[j].beamLines[1].ptEnd, 0.01))
                                                        CutBeams[i].beamLines[1].ptSt = beam[j].beamLines[1].ptEnd.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // The start was already absorbed by a T-junction, a column or walls. Beams
                        // whose area contains the start and whose axis starts or ends within
                        // PlateBlockDistance alone are collected, without the half width added.
                        List<GuiBeam> beam = new List<GuiBeam>();
                        List<bool> IfSt = new List<bool>();

                        for (j = 0; j < Beams.Count; j++)
                        {
                            // Unlike the free-end search, matches stay in Beams here, so they
                            // still count as crossing beams when the side edges are split below.
                            if (Beams[j].EleArea.IfIn(ptTmp))//如果梁包围盒在这个点上
                            {
                                if (GMath.Distance(ptTmp, Beams[j].axisLine.ptSt) < PlateBlockDistance)
                                {
                                    beam.Add(Beams[j]);
                                    IfSt.Add(true);
                                }
                                else if (GMath.Distance(ptTmp, Beams[j].axisLine.ptEnd) < PlateBlockDistance)
                                {
                                    beam.Add(Beams[j]);
                                    IfSt.Add(false);
                                }
                            }
                        }
                        if (beam.Count > 0)
                        {
                            ifNormal = false;
                            DbPt ptTmp1 = null;
                            DbPt ptTmp2 = null;
                            // Every match trims the edges in turn, using LiSegmentCross for
                            // straight pairs, LineSegmentArcCross for a curved neighbour and
                            // LineArcCross with ReCalArc for a curved cut beam, with the same
                            // start and end pairing rules as above.
                            for (j = 0; j < beam.Count; j++)
                            {
                                if(IfSt[j])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            // When the neighbour starts here the edges pair
                                            // crosswise, edge 0 with its edge 1 and edge 1 with
                                            // its edge 0.
                                            ptTmp1 = GMath.LiSegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            ptTmp2 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        }

                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            // When the neighbour ends here the edges pair like
                                            // with like.
                                            ptTmp1 = GMath.LiSegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            ptTmp2 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptSt = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptSt = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // End cap: only when nothing joined the start is a line drawn between the two
                    // edge starts, closing the outline with pen 9.
                    if (ifNormal)
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptSt, CutBeams[i].beamLines[1].ptSt, 9));

                    #endregion

                    #region 计算线段终点线条
                    // End of the beam. The same sequence as for the start runs again, writing
                    // ptEnd instead of ptSt, on the working sets left over from the start pass,
                    // with its own fresh ifNormal.
                    ifNormal = true;
                    ptTmp = CutBeams[i].axisLine.ptEnd;
                    // T-junction search at the end, with the same body, foot and clearance tests
                    // as at the start; a matched neighbour is removed and the loop left.
                    for (j = 0; j < Beams.Count; j++)
                    {
                        if (!Beams[j].axisLine.ifArc)
                        {
                            if (GMath.Distance(Beams[j].axisLine, ptTmp) <= Beams[j].BeamType.B / 2)
                            {
                                DbPt ptFootTmp = GMath.FootPt(Beams[j].axisLine, ptTmp);
                                if (GMath.IfOn(Beams[j].axisLine, ptFootTmp, 0.01) && GMath.Distance(Beams[j].axisLine.ptSt, ptFootTmp) > halfDistance
                                    && GMath.Distance(Beams[j].axisLine.ptEnd, ptFootTmp) > halfDistance)
                                {
                                    ifNormal = false;
                                    // Facing-edge choice is the same as at the start: the
                                    // neighbour's edge 0 if this axis reaches it, otherwise edge
                                    // 1, and both edges of this beam end on it.
                                    if (GMath.LiSegmentCross(CutBeams[i].axisLine, Beams[j].beamLines[0], 0.01) != null)
                                    {
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[0], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptCross;
                                            ptCross = GMath.LineCrossPt(Beams[j].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptCross;
                                        }
                                        else
                                        {
                                            DbPt ptCross = GMath.LineArcCross(Beams[j].beamLines[0], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[0].ptEnd = ptCross;
                                                CutBeams[i].beamLines[0].ReCalArc();
                                            }
                                            ptCross = GMath.LineArcCross(Beams[j].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[1].ptEnd = ptCross;
                                                CutBeams[i].beamLines[1].ReCalArc();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptCross;
                                            ptCross = GMath.LineCrossPt(Beams[j].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptCross;
                                        }
                                        else
                                        {
                                            DbPt ptCross = GMath.LineArcCross(Beams[j].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[0].ptEnd = ptCross;
                                                CutBeams[i].beamLines[0].ReCalArc();
                                            }
                                            ptCross = GMath.LineArcCross(Beams[j].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (ptCross != null)
                                            {
                                                CutBeams[i].beamLines[1].ptEnd = ptCross;
                                                CutBeams[i].beamLines[1].ReCalArc();
                                            }
                                        }
                                    }
                                    Beams.RemoveAt(j);
                                    j = Beams.Count + 2;
                                }
                            }
                        }
                        else
                        {
                            // Curved neighbour at the end: as at the start, only a straight cut
                            // beam is trimmed, while an arc cut beam is marked as joined with its
                            // edges unchanged.
                            DbPt ptFootTmp = GMath.ArcFootPt(Beams[j].axisLine, ptTmp);
                            if (ptFootTmp != null)
                            {
                                if (GMath.Distance(ptFootTmp, ptTmp) <= Beams[j].BeamType.B / 2 && GMath.Distance(ptFootTmp, Beams[j].axisLine.ptSt) > halfDistance
                                    && GMath.Distance(ptFootTmp, Beams[j].axisLine.ptEnd) > halfDistance)
                                {
                                    ifNormal = false;
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (GMath.LineSegmentArcCross(CutBeams[i].axisLine, Beams[j].beamLines[0]) != null)
                                        {
                                            DbPt ptCross = GMath.LineArcCross(CutBeams[i].beamLines[0], Beams[j].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptCross;
                                            ptCross = GMath.LineArcCross(CutBeams[i].beamLines[1], Beams[j].beamLines[0]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptCross;
                                        }
                                        else
                                        {
                                            DbPt ptCross = GMath.LineArcCross(CutBeams[i].beamLines[0], Beams[j].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptCross;
                                            ptCross = GMath.LineArcCross(CutBeams[i].beamLines[1], Beams[j].beamLines[1]);
                                            if (ptCross != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptCross;
                                        }
                                    }
                                    Beams.RemoveAt(j);
                                    j = Beams.Count + 2;
                                }
                            }
                        }
                    }
                    // Columns at the end: area tests on the end points, then EleLineCut with the
                    // start flag false; the first column giving true is removed and marks the end
                    // as joined.
                    for (j = 0; j < Columns.Count; j++)
                    {
                        if (Columns[j].EleArea.IfIn(CutBeams[i].axisLine.ptEnd) || Columns[j].EleArea.IfIn(CutBeams[i].beamLines[0].ptEnd)
                            || Columns[j].EleArea.IfIn(CutBeams[i].beamLines[1].ptEnd))
                        {
                            if (GFunc.EleLineCut(Columns[j], CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], false))
                            {
                                ifNormal = false;
                                Columns.RemoveAt(j);
                                j = Columns.Count + 2;
                            }
                        }
                    }
                    // Walls at the end, with the start flag false; a true result marks the end as
                    // joined.
                    if (GFunc.EleLineCut(Walls, CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], false, true))
                        ifNormal = false;
                    // Free end: collect beams whose axis starts or ends within PlateBlockDistance
                    // plus the half width of the end point, removing them from Beams as at the
                    // start.
                    if (ifNormal)
                    {
                        ptTmp = CutBeams[i].axisLine.ptEnd;

                        List<GuiBeam> beam = new List<GuiBeam>();
                        List<bool> IfSt = new List<bool>();

                        for (j = 0; j < Beams.Count; j++)
                        {
                            if (GMath.Distance(ptTmp, Beams[j].axisLine.ptSt) < PlateBlockDistance + halfDistance)
                            {
                                beam.Add(Beams[j]);
                                IfSt.Add(true);
                                Beams.RemoveAt(j);
                                j--;
                            }
                            else if (GMath.Distance(ptTmp, Beams[j].axisLine.ptEnd) < PlateBlockDistance + halfDistance)
                            {
                                beam.Add(Beams[j]);
                                IfSt.Add(false);
                                Beams.RemoveAt(j);
                                j--;
                            }
                        }
                        if (beam.Count > 0)
                        {
                            ifNormal = false;
                            DbPt ptTmp1 = null;
                            DbPt ptTmp2 = null;
                            // Pairing is mirrored from the start: a neighbour starting here pairs
                            // like edges and one ending here pairs crosswise, because at this end
                            // the beam arrives at the point rather than leaving it.
                            if (IfSt[0])
                            {
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!beam[0].axisLine.ifArc)
                                    {
                                        ptTmp1 = GMath.LineCrossPt(CutBeams[i].beamLines[0], beam[0].beamLines[0]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                        ptTmp2 = GMath.LineCrossPt(CutBeams[i].beamLines[1], beam[0].beamLines[1]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beam[0].beamLines[0]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                        ptTmp2 = GMath.LineArcCross(CutBeams[i].beamLines[1], beam[0].beamLines[1]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                    }
                                }
                                else
                                {
                                    // Curved cut beam, neighbour starting here: like edges pair
                                    // through LineArcCross, each changed arc refitted with
                                    // ReCalArc.
                                    ptTmp1 = GMath.LineArcCross(beam[0].beamLines[0], CutBeams[i].beamLines[0]);
                                    if (ptTmp1 != null)
                                    {
                                        CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                        CutBeams[i].beamLines[0].ReCalArc();
                                    }
                                    ptTmp2 = GMath.LineArcCross(beam[0].beamLines[1], CutBeams[i].beamLines[1]);
                                    if (ptTmp2 != null)
                                    {
                                        CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        CutBeams[i].beamLines[1].ReCalArc();
                                    }
                                }
                            }
                            else
                            {
                                // Neighbour ends here: crosswise pairing, edge 0 with its edge 1
                                // and edge 1 with its edge 0.
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!beam[0].axisLine.ifArc)
                                    {
                                        ptTmp1 = GMath.LineCrossPt(CutBeams[i].beamLines[0], beam[0].beamLines[1]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                        ptTmp2 = GMath.LineCrossPt(CutBeams[i].beamLines[1], beam[0].beamLines[0]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beam[0].beamLines[1]);
                                        if (ptTmp1 != null)
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                        ptTmp2 = GMath.LineArcCross(CutBeams[i].beamLines[1], beam[0].beamLines[0]);
                                        if (ptTmp2 != null)
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                    }
                                }
                                else
                                {
                                    ptTmp1 = GMath.LineArcCross(beam[0].beamLines[1], CutBeams[i].beamLines[0]);
                                    if (ptTmp1 != null)
                                    {
                                        CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                        CutBeams[i].beamLines[0].ReCalArc();
                                    }
                                    ptTmp2 = GMath.LineArcCross(beam[0].beamLines[0], CutBeams[i].beamLines[1]);
                                    if (ptTmp2 != null)
                                    {
                                        CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        CutBeams[i].beamLines[1].ReCalArc();
                                    }
                                }
                            }

                            // Further end matches refine the end points in list order, so the last
                            // one that yields a crossing decides.
                            for (j = 1; j < beam.Count; j++)
                            {
                                if (IfSt[j])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            ptTmp1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            else
                                            {
                                                // Parallel fallback for exactly two joining beams,
                                                // mirrored: it tests the half of this edge between
                                                // midpoint and end and snaps the end to a copy of
                                                // the neighbour edge's start.
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], beam[j].beamLines[0], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptEnd), beam[j].beamLines[0].ptSt, 0.01))
                                                        CutBeams[i].beamLines[0].ptEnd = beam[j].beamLines[0].ptSt.EleCopy();
                                                }
                                            }
                                            ptTmp2 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                            else
                                            {
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], beam[j].beamLines[1], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptEnd), beam[j].beamLines[1].ptSt, 0.01))
                                                        CutBeams[i].beamLines[1].ptEnd = beam[j].beamLines[1].ptSt.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            ptTmp1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            else
                                            {
                                                // Neighbour ends here: crosswise pairing, and the
                                                // parallel fallback uses the neighbour edge's end
                                                // point.
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], beam[j].beamLines[1], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptEnd), beam[j].beamLines[1].ptEnd, 0.01))
                                                        CutBeams[i].beamLines[0].ptEnd = beam[j].beamLines[1].ptEnd.EleCopy();
                                                }
                                            }
                                            ptTmp2 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                            else
                                            {
                                                if (beam.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], beam[j].beamLines[0], 0.01))
                                                {
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptEnd), beam[j].beamLines[0].ptEnd, 0.01))
                                                        CutBeams[i].beamLines[1].ptEnd = beam[j].beamLines[0].ptEnd.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // End already absorbed: same inner search as at the start, with
                        // PlateBlockDistance alone and matches left in Beams.
                        ptTmp = CutBeams[i].axisLine.ptEnd;

                        List<GuiBeam> beam = new List<GuiBeam>();
                        List<bool> IfSt = new List<bool>();

                        for (j = 0; j < Beams.Count; j++)
                        {
                            if (Beams[j].EleArea.IfIn(ptTmp))//如果梁包围盒在这个点上
                            {
                                if (GMath.Distance(ptTmp, Beams[j].axisLine.ptSt) < PlateBlockDistance)
                                {
                                    beam.Add(Beams[j]);
                                    IfSt.Add(true);
                                }
                                else if (GMath.Distance(ptTmp, Beams[j].axisLine.ptEnd) < PlateBlockDistance)
                                {
                                    beam.Add(Beams[j]);
                                    IfSt.Add(false);
                                }
                            }
                        }
                        if (beam.Count > 0)
                        {
                            ifNormal = false;
                            DbPt ptTmp1 = null;
                            DbPt ptTmp2 = null;
                            // Each match trims the edge ends; at this end a neighbour starting
                            // here pairs like edges and one ending here pairs crosswise.
                            for (j = 0; j < beam.Count; j++)
                            {
                                if (IfSt[j])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            ptTmp1 = GMath.LiSegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            ptTmp2 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[0]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[1]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!beam[j].axisLine.ifArc)
                                        {
                                            ptTmp1 = GMath.LiSegmentCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            ptTmp2 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        }
                                        else
                                        {
                                            ptTmp1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beam[j].beamLines[1]);
                                            if (ptTmp1 != null)
                                                CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            ptTmp2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beam[j].beamLines[0]);
                                            if (ptTmp2 != null)
                                                CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                        }
                                    }
                                    else
                                    {
                                        ptTmp1 = GMath.LineArcCross(beam[j].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (ptTmp1 != null)
                                        {
                                            CutBeams[i].beamLines[0].ptEnd = ptTmp1;
                                            CutBeams[i].beamLines[0].ReCalArc();
                                        }
                                        ptTmp2 = GMath.LineArcCross(beam[j].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (ptTmp2 != null)
                                        {
                                            CutBeams[i].beamLines[1].ptEnd = ptTmp2;
                                            CutBeams[i].beamLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // End cap between the two edge ends, drawn only when nothing joined this end.
                    if (ifNormal)//如果一段都不延伸
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptEnd, CutBeams[i].beamLines[1].ptEnd, 9));
                    #endregion

                    #region 断梁线端点和联结线段终点
                    // cutLine runs midway between the trimmed edges: each of its points averages
                    // the matching edge points, e.g. starts (0, 150) and (0, -150) give (0, 0).
                    // Averaging ptMid as well keeps it curved when the axis is an arc.
                    CutBeams[i].cutLine.ptSt = new DbPt((CutBeams[i].beamLines[0].ptSt.X + CutBeams[i].beamLines[1].ptSt.X) / 2, (CutBeams[i].beamLines[0].ptSt.Y + CutBeams[i].beamLines[1].ptSt.Y) / 2);
                    CutBeams[i].cutLine.ptEnd = new DbPt((CutBeams[i].beamLines[0].ptEnd.X + CutBeams[i].beamLines[1].ptEnd.X) / 2, (CutBeams[i].beamLines[0].ptEnd.Y + CutBeams[i].beamLines[1].ptEnd.Y) / 2);
                    CutBeams[i].cutLine.ptMid = new DbPt((CutBeams[i].beamLines[0].ptMid.X + CutBeams[i].beamLines[1].ptMid.X) / 2, (CutBeams[i].beamLines[0].ptMid.Y + CutBeams[i].beamLines[1].ptMid.Y) / 2);
                    CutBeams[i].cutLine.ifArc = CutBeams[i].axisLine.ifArc;
                    #endregion
                    #region 一侧御梁线
                    // Side splitting along edge 0: each remaining beam whose StOffset plus
                    // EndOffset is at least this beam's is tested; where both of its edges cross
                    // edge 0, the two points are kept with their distance from edge 0's start.
                    List<ExtPt> Pts = new List<ExtPt>();
                    for (j = 0; j < Beams.Count; j++)
                    {
                        if (Beams[j].StOffset + Beams[j].EndOffset >= CutBeams[i].StOffset + CutBeams[i].EndOffset)
                        {
                            DbPt pt1 = null;
                            DbPt pt2 = null;
                            if (!CutBeams[i].axisLine.ifArc)
                            {
                                if (!Beams[j].axisLine.ifArc)
                                {
                                    pt1 = GMath.LiSegmentCross(CutBeams[i].beamLines[0], Beams[j].beamLines[0]);
                                    pt2 = GMath.LiSegmentCross(CutBeams[i].beamLines[0], Beams[j].beamLines[1]);
                                }
                                else
                                {
                                    pt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], Beams[j].beamLines[0]);
                                    pt2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], Beams[j].beamLines[1]);
                                }
                            }

                            else
                            {
                                // When both beams are arcs no crossing is computed: pt1 and pt2
                                // stay null and that neighbour adds no gap.
                                if (!Beams[j].axisLine.ifArc)
                                {
                                    pt1 = GMath.LineSegmentArcCross(Beams[j].beamLines[0], CutBeams[i].beamLines[0]);
                                    pt2 = GMath.LineSegmentArcCross(Beams[j].beamLines[1], CutBeams[i].beamLines[0]);
                                }
                                else
                                {

                                }
                            }
                            // Both crossings are required, so a neighbour reaching only one side
                            // of the edge adds nothing; points are always added in pairs, so the
                            // list length stays even.
                            if (pt1 != null && pt2 != null)
                            {
                                ExtPt ext = new ExtPt(pt1, GMath.Distance(pt1, CutBeams[i].beamLines[0].ptSt), Pts.Count);
                                ExtPt ext2 = new ExtPt(pt2, GMath.Distance(pt2, CutBeams[i].beamLines[0].ptSt), Pts.Count);
                                Pts.Add(ext);
                                Pts.Add(ext2);
                            }
                        }
                    }
                    if (Pts.Count > 0)
                    {
                        // After sorting by distance, pieces are drawn from the start to point 0,
                        // then between points 1 and 2, 3 and 4 and so on, and from the last point
                        // to the end, leaving out the span inside each pair. Example: distances
                        // 1000, 1300, 3000, 3300 give pieces start–1000, 1300–3000 and 3300–end.
                        Pts.Sort(delegate (ExtPt a, ExtPt b) { return a.Dist.CompareTo(b.Dist); });
                        if (!CutBeams[i].beamLines[0].ifArc)
                        {
                            CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptSt, Pts[0], 9));
                            j = 1;
                            while (j < Pts.Count - 1)
                            {
                                CutBeams[i].Lines.Add(new DbLine(Pts[j], Pts[j + 1], 9));
                                j += 2;
                            }
                            CutBeams[i].Lines.Add(new DbLine(Pts[Pts.Count - 1], CutBeams[i].beamLines[0].ptEnd, 9));
                        }
                        else
                        {
                            // A curved piece needs a middle point: the midpoint of its chord is
                            // projected onto the edge with ArcFootPt, and a piece whose projection
                            // is null is not drawn.
                            DbPt ptFoot = GMath.ArcFootPt(CutBeams[i].beamLines[0], new DbPt((CutBeams[i].beamLines[0].ptSt.X + Pts[0].X) / 2, (CutBeams[i].beamLines[0].ptSt.Y + Pts[0].Y) / 2));
                            if (ptFoot != null)
                                CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptSt, Pts[0], ptFoot, 9));
                            j = 1;
                            while (j < Pts.Count - 1)
                            {
                                ptFoot = GMath.ArcFootPt(CutBeams[i].beamLines[0], new DbPt((Pts[j].X + Pts[j + 1].X) / 2, (Pts[j].Y + Pts[j + 1].Y) / 2));
                                if (ptFoot != null)
                                    CutBeams[i].Lines.Add(new DbLine(Pts[j], Pts[j + 1], ptFoot, 9));
                                j += 2;
                            }
                            ptFoot = GMath.ArcFootPt(CutBeams[i].beamLines[0], new DbPt((Pts[Pts.Count - 1].X + CutBeams[i].beamLines[0].ptEnd.X) / 2, (Pts[Pts.Count - 1].Y + CutBeams[i].beamLines[0].ptEnd.Y) / 2));
                            if (ptFoot != null)
                                CutBeams[i].Lines.Add(new DbLine(Pts[Pts.Count - 1], CutBeams[i].beamLines[0].ptEnd, ptFoot, 9));
                        }
                    }
                    else
                    {
                        // No crossing beam: the edge object itself goes into Lines, so the pen set
                        // on this entry below also lands on beamLines[0].
                        CutBeams[i].Lines.Add(CutBeams[i].beamLines[0]);
                    }
                    // The list is reused for edge 1, which repeats the same steps with distances
                    // measured from edge 1's start.
                    Pts.Clear();

                    for (j = 0; j < Beams.Count; j++)
                    {
                        if (Beams[j].StOffset + Beams[j].EndOffset >= CutBeams[i].StOffset + CutBeams[i].EndOffset)
                        {
                            DbPt pt1 = null;
                            DbPt pt2 = null;
                            if (!CutBeams[i].axisLine.ifArc)
                            {
                                if (!Beams[j].axisLine.ifArc)
                                {
                                    pt1 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], Beams[j].beamLines[0]);
                                    pt2 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], Beams[j].beamLines[1]);
                                }
                                else
                                {
                                    pt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], Beams[j].beamLines[0]);
                                    pt2 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], Beams[j].beamLines[1]);
                                }
                            }

                            else
                            {
                                if (!Beams[j].axisLine.ifArc)
                                {
                                    pt1 = GMath.LineSegmentArcCross(Beams[j].beamLines[0], CutBeams[i].beamLines[1]);
                                    pt2 = GMath.LineSegmentArcCross(Beams[j].beamLines[1], CutBeams[i].beamLines[1]);
                                }
                                else
                                {

                                }
                            }
                            if (pt1 != null && pt2 != null)
                            {
                                ExtPt ext = new ExtPt(pt1, GMath.Distance(pt1, CutBeams[i].beamLines[1].ptSt), Pts.Count);
                                ExtPt ext2 = new ExtPt(pt2, GMath.Distance(pt2, CutBeams[i].beamLines[1].ptSt), Pts.Count);
                                Pts.Add(ext);
                                Pts.Add(ext2);
                            }
                        }
                    }
                    // Edge 1 pieces are built exactly as for edge 0: start to first point, inner
                    // pairs, last point to end.
                    if (Pts.Count > 0)
                    {
                        Pts.Sort(delegate (ExtPt a, ExtPt b) { return a.Dist.CompareTo(b.Dist); });
                        if (!CutBeams[i].beamLines[1].ifArc)
                        {
                            CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[1].ptSt, Pts[0], 9));
                            j = 1;
                            while (j < Pts.Count - 1)
                            {
                                CutBeams[i].Lines.Add(new DbLine(Pts[j], Pts[j + 1], 9));
                                j += 2;
                            }
                            CutBeams[i].Lines.Add(new DbLine(Pts[Pts.Count - 1], CutBeams[i].beamLines[1].ptEnd, 9));
                        }
                        else
                        {
                            // Curved edge 1 pieces get their middle point by projecting each chord
                            // midpoint with ArcFootPt; a null projection drops the piece.
                            DbPt ptFoot = GMath.ArcFootPt(CutBeams[i].beamLines[1], new DbPt((CutBeams[i].beamLines[1].ptSt.X + Pts[0].X) / 2, (CutBeams[i].beamLines[1].ptSt.Y + Pts[0].Y) / 2));
                            if (ptFoot != null)
                                CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[1].ptSt, Pts[0], ptFoot, 9));
                            j = 1;
                            while (j < Pts.Count - 1)
                            {
                                ptFoot = GMath.ArcFootPt(CutBeams[i].beamLines[1], new DbPt((Pts[j].X + Pts[j + 1].X) / 2, (Pts[j].Y + Pts[j + 1].Y) / 2));
                                if (ptFoot != null)
                                    CutBeams[i].Lines.Add(new DbLine(Pts[j], Pts[j + 1], ptFoot, 9));
                                j += 2;
                            }
                            ptFoot = GMath.ArcFootPt(CutBeams[i].beamLines[1], new DbPt((Pts[Pts.Count - 1].X + CutBeams[i].beamLines[1].ptEnd.X) / 2, (Pts[Pts.Count - 1].Y + CutBeams[i].beamLines[1].ptEnd.Y) / 2));
                            if (ptFoot != null)
                                CutBeams[i].Lines.Add(new DbLine(Pts[Pts.Count - 1], CutBeams[i].beamLines[1].ptEnd, ptFoot, 9));
                        }
                    }
                    else
                    {
                        CutBeams[i].Lines.Add(CutBeams[i].beamLines[1]);
                    }
                    #endregion

                    // Pen pass over every line of this beam: the first pen depends on IfUpdate,
                    // and a second pair of pens is applied when the line lies within a plate.
                    for (int m = 0; m < CutBeams[i].Lines.Count; m++)
                    {
                        CutBeams[i].Lines[m].penIndex = CutBeams[i].IfUpdate ? 57 : 2;//如果是修改为深蓝
                        for (int d = 0; d < Plates.Count; d++)
                        {
                            // A plate qualifies only if it is not a hole, its PlateType.B is
                            // positive and its Offset is at or above both beam offsets; the line's
                            // midpoint and at least one end must fall inside the plate's area, a
                            // quick filter before the polygon test on plateOutPts.
                            if (!Plates[d].IfHole && Plates[d].PlateType.B > 0 && Plates[d].Offset >= CutBeams[i].StOffset && Plates[d].Offset >= CutBeams[i].EndOffset && Plates[d].EleArea.IfIn(CutBeams[i].Lines[m].ptMid) &&
                                (Plates[d].EleArea.IfIn(CutBeams[i].Lines[m].ptSt) || Plates[d].EleArea.IfIn(CutBeams[i].Lines[m].ptEnd)))
                            {
                                if (GMath.IfPtInPolygon(CutBeams[i].Lines[m].ptMid, Plates[d].plateOutPts) && (GMath.IfPtInPolygon(CutBeams[i].Lines[m].ptSt, Plates[d].plateOutPts) || GMath.IfPtInPolygon(CutBeams[i].Lines[m].ptEnd, Plates[d].plateOutPts)))
                                {
                                    CutBeams[i].Lines[m].penIndex = CutBeams[i].IfUpdate ? 58 : 5;
                                    // GetPIndex is called only after the pen change; lines outside
                                    // every plate keep the first pen without it.
                                    CutBeams[i].Lines[m].GetPIndex();
                                    // d is pushed past the count so the first matching plate ends
                                    // the search for this line; continue then only reaches the
                                    // loop test.
                                    d = Plates.Count + 2;
                                    continue;
                                }
                            }
                        }
                    }


                    #region 梁连接点集

                    // ConPts keeps its first three entries and gets the four edge end points after
                    // them. A list of exactly 7 from an earlier run is cut back to 3 first, so a
                    // rerun gives 7 again instead of 11; a list of any other length simply grows
                    // by four.
                    if (CutBeams[i].ConPts.Count == 7)
                        CutBeams[i].ConPts.RemoveRange(3, 4);
                    // The order is edge 0 start, edge 1 start, edge 0 end, edge 1 end, all taken
                    // after trimming.
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[0].ptSt);
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[1].ptSt);
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[0].ptEnd);
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[1].ptEnd);

                    #endregion


                    #region 处理结尾
                    if (CutBeams[i].BeamType.Type == 26)//悬挑梁画尾部
                    {
                        // The tail is cutLine itself, added with pen 19, as a straight line or as
                        // an arc through its averaged middle point.
                        if (!CutBeams[i].cutLine.ifArc)
                        {
                            CutBeams[i].Lines.Add(new DbLine(CutBeams[i].cutLine.ptSt, CutBeams[i].cutLine.ptEnd, 19));
                        }
                        else
                        {
                            CutBeams[i].Lines.Add(new DbLine(CutBeams[i].cutLine.ptSt, CutBeams[i].cutLine.ptEnd, CutBeams[i].cutLine.ptMid, 19));
                        }
                    }
                    #endregion
                }
                else
                {
                    // Non-concrete beams are drawn as one line along the axis, Lines[0]; all trims
                    // below move that line's endpoints and leave axisLine as it is.
                    if (!CutBeams[i].axisLine.ifArc)
                    {
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].axisLine.ptSt, CutBeams[i].axisLine.ptEnd, 9));
                    }
                    else
                    {
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].axisLine.ptSt, CutBeams[i].axisLine.ptEnd, CutBeams[i].axisLine.ptMid, 9));
                    }
                    // First() is the line just added, since Lines was cleared at the top of the
                    // loop.
                    CutBeams[i].Lines.First().penIndex = 19;
                    #region 计算线段起点线条
                    bool ifNormal = true;
                    DbPt ptTmp = CutBeams[i].axisLine.ptSt;
                    // Half width here comes from GetBeamWidth rather than B, and it is used both
                    // for the neighbour's body test and for this beam's end clearance.
                    int halfDistance = CutBeams[i].BeamType.GetBeamWidth() / 2;
                    for (j = 0; j < Beams.Count; j++)
                    {
                        // Same T-junction test as the concrete path, but the trim always uses
                        // LineCrossPt on Lines[0], whatever the shape of either axis.
                        if (GMath.Distance(Beams[j].axisLine, ptTmp) <= Beams[j].BeamType.GetBeamWidth() / 2)
                        {
                            DbPt ptFootTmp = GMath.FootPt(Beams[j].axisLine, ptTmp);
                            if (GMath.IfOn(Beams[j].axisLine, ptFootTmp, 0.01) && GMath.Distance(Beams[j].axisLine.ptSt, ptFootTmp) > halfDistance
                                && GMath.Distance(Beams[j].axisLine.ptEnd, ptFootTmp) > halfDistance)
                            {
                                ifNormal = false;
                                // The neighbour's edge 0 is used when this axis reaches it,
                                // otherwise edge 1; the start of Lines[0] moves to that edge and a
                                // null crossing leaves it in place.
                                if (GMath.LiSegmentCross(CutBeams[i].axisLine, Beams[j].beamLines[0], 0.01) != null)
                                {
                                    DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[0], CutBeams[i].Lines[0]);
                                    if (ptCross != null)
                                        CutBeams[i].Lines[0].ptSt = ptCross;
                                }
                                else
                                {
                                    DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[1], CutBeams[i].Lines[0]);
                                    if (ptCross != null)
                                        CutBeams[i].Lines[0].ptSt = ptCross;
                                }
                                // The matched neighbour leaves the working set and the loop ends
                                // after the first match.
                                Beams.RemoveAt(j);
                                j = Beams.Count + 2;
                            }
                        }
                    }
                    // Walls: the start must lie within half the wall's B of its axis, and the foot
                    // point is accepted on the axis with this beam's width passed as tolerance.
                    for (j = 0; j < Walls.Count; j++)
                    {
                        if (GMath.Distance(Walls[j].axisLine, ptTmp) <= Walls[j].WallType.B / 2)
                        {
                            DbPt ptFootTmp = GMath.FootPt(Walls[j].axisLine, ptTmp);
                            if (GMath.IfOn(Walls[j].axisLine, ptFootTmp, CutBeams[i].BeamType.GetBeamWidth()))
                            {
                                ifNormal = false;
                                DbPt pt1 = null;
                                // The start moves to the first wall outline line it crosses; the
                                // wall loop is left only when such a crossing was found, so later
                                // walls are still tried otherwise, and a later crossing can move
                                // the start again.
                                for (int d = 0; d < Walls[j].Lines.Count; d++)
                                {
                                    pt1 = GMath.LiSegmentCross(CutBeams[i].Lines[0], Walls[j].Lines[d]);
                                    if (pt1 != null)
                                    {
                                        CutBeams[i].Lines[0].ptSt = pt1;
                                        d = Walls[j].Lines.Count + 2;
                                    }
                                }
                                if (pt1 != null)
                                {
                                    j = Walls.Count + 2;
                                }
                            }
                        }
                    }
                    // Columns: area test, then polygon test on ColumnOutPts for either the already
                    // trimmed start or the axis start.
                    for (j = 0; j < Columns.Count; j++)
                    {
                        if (Columns[j].EleArea.IfIn(ptTmp) || Columns[j].EleArea.IfIn(CutBeams[i].Lines[0].ptSt))
                        {
                            if (GMath.IfPtInPolygon(CutBeams[i].Lines[0].ptSt, Columns[j].ColumnOutPts) || GMath.IfPtInPolygon(ptTmp, Columns[j].ColumnOutPts))
                            {
                                ifNormal = false;
                                // GetNearCroPt is given the other end of Lines[0]; a null result
                                // leaves the start where it is, but the column is still removed
                                // and the start still counts as joined.
                                DbPt pt = GMath.GetNearCroPt(Columns[j], CutBeams[i].Lines[0], CutBeams[i].Lines[0].ptEnd);
                                if (pt != null)
                                {
                                    CutBeams[i].Lines[0].ptSt = pt;
                                }
                                Columns.RemoveAt(j);
                                j = Columns.Count + 2;
                            }
                        }
                    }
                    #endregion

                    #region 计算线段终点线条
                    // The end pass uses its own flag, ifNormal2, so each end chooses its link
                    // symbol independently of the other.
                    bool ifNormal2 = true;
                    ptTmp = CutBeams[i].axisLine.ptEnd;
                    halfDistance = CutBeams[i].BeamType.GetBeamWidth() / 2;
                    // T-junction at the end, same tests as at the start, moving Lines[0].ptEnd to
                    // the facing edge of the first matching neighbour.
                    for (j = 0; j < Beams.Count; j++)
                    {
                        if (GMath.Distance(Beams[j].axisLine, ptTmp) <= Beams[j].BeamType.GetBeamWidth() / 2)
                        {
                            DbPt ptFootTmp = GMath.FootPt(Beams[j].axisLine, ptTmp);
                            if (GMath.IfOn(Beams[j].axisLine, ptFootTmp, 0.01) && GMath.Distance(Beams[j].axisLine.ptSt, ptFootTmp) > halfDistance
                                && GMath.Distance(Beams[j].axisLine.ptEnd, ptFootTmp) > halfDistance)
                            {
                                ifNormal2 = false;
                                if (GMath.LiSegmentCross(CutBeams[i].axisLine, Beams[j].beamLines[0], 0.01) != null)
                                {
                                    DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[0], CutBeams[i].Lines[0]);
                                    if (ptCross != null)
                                        CutBeams[i].Lines[0].ptEnd = ptCross;
                                }
                                else
                                {
                                    DbPt ptCross = GMath.LineCrossPt(Beams[j].beamLines[1], CutBeams[i].Lines[0]);
                                    if (ptCross != null)
                                        CutBeams[i].Lines[0].ptEnd = ptCross;
                                }
                                Beams.RemoveAt(j);
                                j = Beams.Count + 2;
                            }
                        }
                    }
                    // Walls at the end: same distance and foot tests, with the end moved to the
                    // first wall outline line it crosses.
                    for (j = 0; j < Walls.Count; j++)
                    {
                        if (GMath.Distance(Walls[j].axisLine, ptTmp) <= Walls[j].WallType.B / 2)
                        {
                            DbPt ptFootTmp = GMath.FootPt(Walls[j].axisLine, ptTmp);
                            if (GMath.IfOn(Walls[j].axisLine, ptFootTmp, CutBeams[i].BeamType.GetBeamWidth()))
                            {
                                ifNormal2 = false;
                                DbPt pt1 = null;
                                for (int d = 0; d < Walls[j].Lines.Count; d++)
                                {
                                    pt1 = GMath.LiSegmentCross(CutBeams[i].Lines[0], Walls[j].Lines[d]);
                                    if (pt1 != null)
                                    {
                                        CutBeams[i].Lines[0].ptEnd = pt1;
                                        d = Walls[j].Lines.Count + 2;
                                    }
                                }
                                if (pt1 != null)
                                {
                                    j = Walls.Count + 2;
                                }
                            }
                        }
                    }
                    // Columns at the end: GetNearCroPt is given the start of Lines[0] as the other
                    // end.
                    for (j = 0; j < Columns.Count; j++)
                    {
                        if (Columns[j].EleArea.IfIn(ptTmp) || Columns[j].EleArea.IfIn(CutBeams[i].Lines[0].ptEnd))
                        {
                            if (GMath.IfPtInPolygon(CutBeams[i].Lines[0].ptEnd, Columns[j].ColumnOutPts) || GMath.IfPtInPolygon(ptTmp, Columns[j].ColumnOutPts))
                            {
                                ifNormal2 = false;
                                DbPt pt = GMath.GetNearCroPt(Columns[j], CutBeams[i].Lines[0], CutBeams[i].Lines[0].ptSt);
                                if (pt != null)
                                {
                                    CutBeams[i].Lines[0].ptEnd = pt;
                                }
                                Columns.RemoveAt(j);
                                j = Columns.Count + 2;
                            }
                        }
                    }
                    #endregion

                    #region 钢梁拼接线
                    //一端
                    if (!ifNormal)
                    {
                        // Link symbols are drawn only at ends that joined something. For a splice
                        // the start is moved to the point GetPtOnLine gives at 250 from the start
                        // side, and the circle and cross line are then placed relative to that new
                        // start.
                        if (CutBeams[i].StLinkType == EleLinkType.Splice)
                        {
                            DbPt pt1 = GMath.GetPtOnLine(CutBeams[i].Lines[0], true, 250);
                            CutBeams[i].Lines[0].ptSt = pt1;
                            // Circle of radius 200 at the point GetPtOutLine gives at 100 from the
                            // new start, with pen 9.
                            pt1 = GMath.GetPtOutLine(CutBeams[i].Lines[0], true, 100);
                            CutBeams[i].Circles.Add(new DbCircle(pt1, 200, 9, false));

                            // The two offsets of 100 are taken from the shortened line, so the
                            // cross line between their starts sits exactly at the new start and
                            // spans 200.
                            DbLine line1 = GMath.LineOffset(CutBeams[i].Lines[0], true, 100);
                            DbLine line2 = GMath.LineOffset(CutBeams[i].Lines[0], false, 100);
                            CutBeams[i].Lines.Add(new DbLine(line1.ptSt, line2.ptSt, 9));
                        }
                        else if (CutBeams[i].StLinkType == EleLinkType.Rigid)
                        {
                            // Rigid: both points are taken before the start moves, so 50 and 300
                            // are measured from the old start; measuring after the move would
                            // shift the second point by 50.
                            DbPt pt1 = GMath.GetPtOnLine(CutBeams[i].Lines[0], true, 50);
                            DbPt pt2 = GMath.GetPtOnLine(CutBeams[i].Lines[0], true, 300);

                            // The separate pen-20 line runs from the 300 point back to the 50
                            // point, and Lines[0] then starts at the 50 point, so the two lines
                            // touch.
                            DbLine line1 = new DbLine(pt2, pt1, 20);
                            CutBeams[i].Lines[0].ptSt = pt1;
                            CutBeams[i].Lines.Add(line1);
                        }
                    }
                    if (!ifNormal2)
                    {
                        // End splice mirrors the start: end moved 250 back, circle of radius 200
                        // at the point 100 beyond it, cross line between the ends of two offsets
                        // of 100.
                        if (CutBeams[i].EndLinkType == EleLinkType.Splice)
                        {
                            DbPt pt1 = GMath.GetPtOnLine(CutBeams[i].Lines[0], false, 250);
                            CutBeams[i].Lines[0].ptEnd = pt1;
                            pt1 = GMath.GetPtOutLine(CutBeams[i].Lines[0], false, 100);
                            CutBeams[i].Circles.Add(new DbCircle(pt1, 200, 9, false));

                            DbLine line1 = GMath.LineOffset(CutBeams[i].Lines[0], true, 100);
                            DbLine line2 = GMath.LineOffset(CutBeams[i].Lines[0], false, 100);
                            CutBeams[i].Lines.Add(new DbLine(line1.ptEnd, line2.ptEnd, 9));
                        }
                        else if (CutBeams[i].EndLinkType == EleLinkType.Rigid)
                        {
                            // End rigid link mirrors the start, with both points taken before
                            // Lines[0].ptEnd is moved.
                            DbPt pt1 = GMath.GetPtOnLine(CutBeams[i].Lines[0], false, 50);
                            DbPt pt2 = GMath.GetPtOnLine(CutBeams[i].Lines[0], false, 300);

                            DbLine line1 = new DbLine(pt2, pt1, 20);
                            CutBeams[i].Lines[0].ptEnd = pt1;
                            CutBeams[i].Lines.Add(line1);
                        }
                    }
                    #endregion

                }
                // Every beam, concrete or not, is passed with this floor to CutBeamWithDetail once
                // all its Lines are complete, before the next beam in CutBeams starts.
                GFunc.CutBeamWithDetail(this, CutBeams[i]);
            }
        }
    }



}
