/*
 * Rebuilds the plan lines of each beam in the given list by trimming its ends against the beams,
 * walls and columns it meets on this floor. For each beam it gathers the non-deleted beams, walls,
 * columns and plates whose EleArea crosses its own, then branches on material. A concrete beam
 * gets two side lines offset from its axis; they are trimmed first at the start end and then at
 * the end end, split where other beams run across them, and given pens by plate cover. A beam of
 * any other material gets one axis line, trimmed at both ends, plus splice or rigid marks. Beams
 * and columns used at the start end leave the candidate lists, and GFunc.CutBeamWithDetail runs
 * last on each beam.
 */
using EBCore;
using SyteNix;
using CyvaZa;
using ShxReader;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GuiDB
{
    public partial class GuiFloor
    {
        /// <summary>
        /// 新梁切割，梁之间切割端部节点范围内梁
        /// </summary>
        public void BeamLineCutNew(List<GuiBeam> CutBeams)
        {
            // Used as a reach around a beam end. While no beam, column or wall has trimmed an end,
            // joined beams are searched for within dis + width of it, so within 175 when width is
            // 125. Once the end is trimmed, the search only takes beams whose own endpoint is
            // within dis alone, 50, of it.
            int dis = 50; // 50对应后续设计参数
            // These four lists are scratch space shared by every pass over one cut beam. They are
            // cleared at the top of each outer iteration. Beams and columns are removed from them
            // as they trim an end, so the end-end pass and the splitting step only see what the
            // start-end pass left behind.
            List<GuiBeam> beams = new List<GuiBeam>();
            List<GuiWall> walls = new List<GuiWall>();
            List<GuiColumn> columns = new List<GuiColumn>();
            List<GuiPlate> plates = new List<GuiPlate>();

            for (int i = 0; i < CutBeams.Count; i++)
            {
                // Lines is rebuilt from nothing on every call. Every drawn line for this beam
                // below is appended to it, and the concrete branch reads back through it when it
                // sets pens.
                CutBeams[i].Lines.Clear();
                beams.Clear();
                walls.Clear();
                columns.Clear();
                plates.Clear();

                //收集范围
                for (int j = 0; j < GBeams.Count; j++)
                {
                    // A beam is a candidate only if it is not flagged deleted, its EleArea crosses
                    // the cut beam's EleArea, and it is not the cut beam itself, compared by
                    // UniqueId. Walls, columns and plates below use the same test without the
                    // identity check.
                    if (GBeams[j].ifBeDel == false && CutBeams[i].EleArea.IfCross(GBeams[j].EleArea) && CutBeams[i].UniqueId != GBeams[j].UniqueId)
                    {
                        beams.Add(GBeams[j]);
                    }
                }

                // Walls are gathered the same way. The concrete branch hands the whole list to
                // EleLineCut, while the other branch tests walls one by one; neither branch
                // removes a wall, so one wall can serve both ends.
                for (int j = 0; j < GWalls.Count; j++)
                {
                    if (GWalls[j].ifBeDel == false && CutBeams[i].EleArea.IfCross(GWalls[j].EleArea))
                    {
                        walls.Add(GWalls[j]);
                    }
                }

                // A column that trims an end is removed from this list in both branches, so each
                // column here can trim at most one end of the cut beam.
                for (int j = 0; j < GColumns.Count; j++)
                {
                    if (GColumns[j].ifBeDel == false && CutBeams[i].EleArea.IfCross(GColumns[j].EleArea))
                    {
                        columns.Add(GColumns[j]);
                    }
                }

                // Plates never trim anything; they only decide which pen the concrete lines get
                // after all trimming and splitting is done.
                for (int j = 0; j < GPlates.Count; j++)
                {
                    if (GPlates[j].ifBeDel == false && CutBeams[i].EleArea.IfCross(GPlates[j].EleArea))
                    {
                        plates.Add(GPlates[j]);
                    }
                }

                //切割if-concrete
                if (CutBeams[i].BeamMateria == EleMaterial.Concrete)
                {
                    // Half of BeamType.B by integer division, so an odd value loses its half: 250
                    // and 251 both give 125. The same width is the side-line offset, the distance
                    // a mid-span junction must keep from the other beam's ends, and part of the
                    // joined-beam search radius.
                    int width = CutBeams[i].BeamType.B / 2; // 宽度用四面坐标
                    if (CutBeams[i].ifArc == false)
                    {
                        // The side lines are rebuilt from the axis on every call, index 0 with the
                        // true offset and index 1 with the false one. All trimming below only
                        // moves endpoints of these two lines, and the side pairing with joined
                        // beams relies on this index order.
                        CutBeams[i].beamLines[0] = GMath.LineOffset(CutBeams[i].axisLine, true, width);
                        CutBeams[i].beamLines[1] = GMath.LineOffset(CutBeams[i].axisLine, false, width);
                    }
                    else
                    {
                        CutBeams[i].beamLines[0] = GMath.LineArcOffset(CutBeams[i].axisLine, true, width);
                        CutBeams[i].beamLines[1] = GMath.LineArcOffset(CutBeams[i].axisLine, false, width);
                    }


                    // ifCut stays true while this end is still free. It turns false as soon as a
                    // mid-span beam, a column, a wall or a joined beam trims the end. It then
                    // decides whether the wide joined-beam search runs and whether a closing cap
                    // line is drawn.
                    bool ifCut = true;
                    // End tests measure from the axis end, not from the side-line ends, so a
                    // junction is found whether or not the side lines have been moved yet.
                    DbPt checkPt = CutBeams[i].axisLine.ptSt;
                    //梁
                    #region 切割梁
                    for (int k = 0; k < beams.Count; k++)
                    {
                        // Mid-span test for a straight neighbour. The end must lie within half the
                        // neighbour's BeamType.B of its axis, the foot must sit on that axis
                        // within 0.01, and the foot must be more than width from both of the
                        // neighbour's ends. With width 125 on a neighbour 6000 long, a foot 100
                        // from its start fails and is left to the joined-beam step, while a foot
                        // 3000 along passes.
                        if (beams[k].axisLine.ifArc == false)
                        {
                            if (GMath.Distance(beams[k].axisLine, checkPt) <= beams[k].BeamType.B / 2)
                            {
                                // FootPt projects the axis end onto the neighbour's axis. The IfOn
                                // check that follows rejects a foot that falls past either end of
                                // that axis.
                                DbPt footPt = GMath.FootPt(beams[k].axisLine, checkPt);
                                if (GMath.IfOn(beams[k].axisLine, footPt, 0.01) && GMath.Distance(beams[k].axisLine.ptSt, footPt) > width && GMath.Distance(beams[k].axisLine.ptEnd, footPt) > width)
                                {
                                    // ifCut is cleared before any point is found, so the end
                                    // counts as cut even when every intersection call below
                                    // returns null and nothing moves.
                                    ifCut = false;
                                    //被切梁与当前梁中线直交
                                    if (GMath.LiSegmentCross(CutBeams[i].axisLine, beams[k].beamLines[0], 0.01) != null)
                                    {
                                        // The neighbour face to stop at is chosen by which of its
                                        // side lines the cut beam's axis segment reaches. If the
                                        // axis crosses beamLines[0] within 0.01, that face is
                                        // used; otherwise beamLines[1] is. Both side lines of the
                                        // cut beam then take their start from where they meet that
                                        // one face.
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            // A null result leaves the current start in place, so
                                            // one side line can be moved while the other keeps its
                                            // old start.
                                            DbPt pt = GMath.LineCrossPt(beams[k].beamLines[0], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptSt = pt; }

                                            pt = GMath.LineCrossPt(beams[k].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptSt = pt; }
                                        }
                                        else
                                        {
                                            DbPt pt = GMath.LineArcCross(beams[k].beamLines[0], CutBeams[i].beamLines[0]);
                                            // On an arc cut beam the start is found with
                                            // LineArcCross, and ReCalArc is called after each move
                                            // on that arc side line. The straight branch above
                                            // makes no such call.
                                            if (pt != null) { CutBeams[i].beamLines[0].ptSt = pt; CutBeams[i].beamLines[0].ReCalArc(); }

                                            pt = GMath.LineArcCross(beams[k].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptSt = pt; CutBeams[i].beamLines[1].ReCalArc(); }
                                        }
                                    }
                                    else
                                    {
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt pt = GMath.LineCrossPt(beams[k].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptSt = pt; }

                                            pt = GMath.LineCrossPt(beams[k].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptSt = pt; }
                                        }
                                        else
                                        {
                                            DbPt pt = GMath.LineArcCross(beams[k].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptSt = pt; CutBeams[i].beamLines[0].ReCalArc(); }

                                            pt = GMath.LineArcCross(beams[k].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptSt = pt; CutBeams[i].beamLines[1].ReCalArc(); }
                                        }
                                    }
                                    // Removing the neighbour and pushing k past Count ends the
                                    // loop. At most one mid-span beam trims this end, and that
                                    // beam is not offered again to the joined-beam search, the
                                    // end-end pass or the splitting step.
                                    beams.RemoveAt(k);
                                    k = beams.Count + 2;
                                }
                            }
                        }
                        else
                        {
                            // For an arc neighbour the foot comes from ArcFootPt, and the
                            // neighbour is skipped when that returns null. Otherwise the same
                            // three conditions apply, with the foot distances measured straight to
                            // the arc's two end points.
                            DbPt pt = GMath.ArcFootPt(beams[k].axisLine, checkPt);
                            if (pt != null)
                            {
                                if (GMath.Distance(pt, checkPt) <= beams[k].BeamType.B / 2 && GMath.Distance(pt, beams[k].axisLine.ptSt) > width && GMath.Distance(pt, beams[k].axisLine.ptEnd) > width)
                                {
                                    // Only a straight cut beam is trimmed against an arc
                                    // neighbour. When both are arcs, the end is still marked cut
                                    // and the neighbour still removed, but no side line moves.
                                    ifCut = false;
                                    //被切梁与当前梁中线直交
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        // The face is picked as for a straight neighbour, by
                                        // whether the cut beam's axis reaches the neighbour's
                                        // beamLines[0].
                                        if (GMath.LineSegmentArcCross(CutBeams[i].axisLine, beams[k].beamLines[0]) != null)
                                        {
                                            DbPt pt1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beams[k].beamLines[0]);
                                            if (pt1 != null) { CutBeams[i].beamLines[0].ptSt = pt1; }

                                            pt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], beams[k].beamLines[0]);
                                            if (pt1 != null) { CutBeams[i].beamLines[1].ptSt = pt1; }
                                        }
                                        else
                                        {
                                            DbPt pt1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beams[k].beamLines[1]);
                                            if (pt1 != null) { CutBeams[i].beamLines[0].ptSt = pt1; }

                                            pt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], beams[k].beamLines[1]);
                                            if (pt1 != null) { CutBeams[i].beamLines[1].ptSt = pt1; }
                                        }
                                    }
                                    beams.RemoveAt(k);
                                    k = beams.Count + 2;
                                }
                            }
                        }
                    }
                    #endregion

                    //柱
                    #region 切割柱
                    for (int k = 0; k < columns.Count; k++)
                    {
                        // A column is tried only if its EleArea holds the axis end or either
                        // side-line start, and those starts may already have been moved by a
                        // mid-span beam. EleLineCut gets the axis and both side lines, with true
                        // for the start end. The first column for which it returns true clears
                        // ifCut, is removed, and ends the loop.
                        if (columns[k].EleArea.IfIn(checkPt) || columns[k].EleArea.IfIn(CutBeams[i].beamLines[0].ptSt) || columns[k].EleArea.IfIn(CutBeams[i].beamLines[1].ptSt))
                        {
                            if (GFunc.EleLineCut(columns[k], CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], true))
                            {
                                ifCut = false;
                                columns.RemoveAt(k);
                                k = columns.Count + 2;
                            }
                        }
                    }
                    #endregion
                    //墙
                    #region 切割墙
                    if (GFunc.EleLineCut(walls, CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], true, true))
                    {
                        // All walls go to EleLineCut at once, with true for the start end, and
                        // only its boolean result is read here.
                        ifCut = false;
                    }
                    #endregion
                    //梁端点

                    if (ifCut)
                    {
                        // Joined-beam search, run only when nothing above trimmed this end. A beam
                        // joins if its start, or failing that its end, lies closer than dis +
                        // width to the axis start; with width 125, an endpoint 170 away joins and
                        // one 180 away does not. stBeams records which of its ends it was. Each
                        // joined beam is removed from beams, and k steps back so the element that
                        // slides into slot k is not skipped.
                        List<GuiBeam> inbeams = new List<GuiBeam>();
                        List<bool> stBeams = new List<bool>();
                        for (int k = 0; k < beams.Count; k++)
                        {
                            if (GMath.Distance(checkPt, beams[k].axisLine.ptSt) < dis + width)
                            {
                                inbeams.Add(beams[k]);
                                stBeams.Add(true);
                                beams.RemoveAt(k);
                                k = k - 1;
                            }
                            else if (GMath.Distance(checkPt, beams[k].axisLine.ptEnd) < dis + width)
                            {
                                inbeams.Add(beams[k]);
                                stBeams.Add(false);
                                beams.RemoveAt(k);
                                k = k - 1;
                            }
                        }
                        if (inbeams.Count > 0)
                        {
                            // Finding any joined beam is enough to mark this end as cut, so no cap
                            // line is drawn even if every intersection below returns null.
                            ifCut = false;
                            DbPt tempPt = null;
                            DbPt tempPt1 = null;
                            // The first joined beam sets the new start. When its own start is at
                            // the joint, both beams leave the joint in opposite directions, so
                            // side 0 here meets its side 1 and side 1 meets its side 0. When its
                            // end is at the joint, as in the else branch below, the indices match.
                            // This pairing holds when the joined beam's side lines follow the
                            // offset order built above.
                            if (stBeams[0])
                            {
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!inbeams[0].axisLine.ifArc)
                                    {
                                        tempPt = GMath.LineCrossPt(CutBeams[i].beamLines[0], inbeams[0].beamLines[1]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                        tempPt1 = GMath.LineCrossPt(CutBeams[i].beamLines[1], inbeams[0].beamLines[0]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(CutBeams[i].beamLines[0], inbeams[0].beamLines[1]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                        tempPt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], inbeams[0].beamLines[0]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                    }
                                }
                                else
                                {
                                    // For an arc cut beam, the joined beam's side line is passed
                                    // first and each moved start is followed by ReCalArc. This
                                    // branch does not check whether the joined beam is an arc.
                                    tempPt = GMath.LineArcCross(inbeams[0].beamLines[1], CutBeams[i].beamLines[0]);
                                    if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                    tempPt1 = GMath.LineArcCross(inbeams[0].beamLines[0], CutBeams[i].beamLines[1]);
                                    if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                }
                            }
                            else
                            {
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!inbeams[0].axisLine.ifArc)
                                    {
                                        tempPt = GMath.LineCrossPt(CutBeams[i].beamLines[0], inbeams[0].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                        tempPt1 = GMath.LineCrossPt(CutBeams[i].beamLines[1], inbeams[0].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(CutBeams[i].beamLines[0], inbeams[0].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                        tempPt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], inbeams[0].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                    }
                                }
                                else
                                {
                                    tempPt = GMath.LineArcCross(inbeams[0].beamLines[0], CutBeams[i].beamLines[0]);
                                    if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                    tempPt1 = GMath.LineArcCross(inbeams[0].beamLines[1], CutBeams[i].beamLines[1]);
                                    if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                }
                            }

                            // Each further joined beam may move the same starts again, with
                            // Line_SegmentCross at tolerance 5, so when several succeed the last
                            // one in list order wins. The side pairing follows stBeams exactly as
                            // for the first beam.
                            for (int k = 1; k < inbeams.Count; k++)
                            {
                                if (stBeams[k])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[k].axisLine.ifArc)
                                        {
                                            tempPt = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[1], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            else
                                            {
                                                // When the segment test finds nothing, a fallback
                                                // applies only for exactly two joined beams whose
                                                // matching side line is parallel to this one within
                                                // 0.01. If that line's start lies on the half of
                                                // this side line from its middle to its start, the
                                                // start snaps to it. This covers side lines that run
                                                // parallel and so have no crossing to find.
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], inbeams[k].beamLines[1], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptSt, 9), inbeams[k].beamLines[1].ptSt, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[0].ptSt = inbeams[k].beamLines[1].ptSt.EleCopy();
                                                    }
                                                }
                                            }
                                            tempPt1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[0], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                            else
                                            {
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], inbeams[k].beamLines[0], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptSt, 9), inbeams[k].beamLines[0].ptSt, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[1].ptSt = inbeams[k].beamLines[0].ptSt.EleCopy();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[1]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[0]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[k].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[k].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[k].axisLine.ifArc)
                                        {
                                            tempPt = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[0], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            else
                                            {
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], inbeams[k].beamLines[0], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptSt, 9), inbeams[k].beamLines[0].ptEnd, 0.01))
                                                    {
                                                        // Here the joined beam's end is at the joint, so the
                                                        // snap point is the end of its side line rather than
                                                        // its start.
                                                        CutBeams[i].beamLines[0].ptSt = inbeams[k].beamLines[0].ptEnd.EleCopy();
                                                    }
                                                }
                                            }
                                            tempPt1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[1], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                            else
                                            {
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], inbeams[k].beamLines[1], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptSt, 9), inbeams[k].beamLines[1].ptEnd, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[1].ptSt = inbeams[k].beamLines[1].ptEnd.EleCopy();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[0]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[1]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[k].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[k].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Once this end is already trimmed, joined beams are found more tightly.
                        // The beam's EleArea must contain the axis start, and its own start or end
                        // must be closer than dis, 50, with no width added. These beams are not
                        // removed from beams, so they can still split the side lines later.
                        List<GuiBeam> inbeams = new List<GuiBeam>();
                        List<bool> stBeams = new List<bool>();
                        for (int k = 0; k < beams.Count; k++)
                        {
                            if (beams[k].EleArea.IfIn(checkPt))
                            {
                                if (GMath.Distance(checkPt, beams[k].axisLine.ptSt) < dis)
                                {
                                    inbeams.Add(beams[k]);
                                    stBeams.Add(true);
                                }
                                else if (GMath.Distance(checkPt, beams[k].axisLine.ptEnd) < dis)
                                {
                                    inbeams.Add(beams[k]);
                                    stBeams.Add(false);
                                }
                            }
                        }
                        if (inbeams.Count > 0)
                        {
                            DbPt tempPt = null;
                            DbPt tempPt1 = null;
                            ifCut = false;

                            // Every beam found trims the starts in list order with the same side
                            // pairing as in the wide search, so a later beam's intersection
                            // overwrites an earlier one's.
                            for (int l = 0; l < inbeams.Count; l++)
                            {
                                if (stBeams[l])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[l].axisLine.ifArc)
                                        {
                                            // LiSegmentCross at tolerance 5 is used for straight
                                            // pairs here. A null leaves the start where the
                                            // earlier steps put it.
                                            tempPt = GMath.LiSegmentCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[1], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            tempPt1 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[0], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[1]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[0]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[l].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[l].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[l].axisLine.ifArc)
                                        {
                                            tempPt = GMath.LiSegmentCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[0], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            tempPt1 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[1], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[0]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[1]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[l].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptSt = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[l].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptSt = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }

                            }
                        }
                    }

                    // A still-free end gets a cap line joining the starts of the two side lines,
                    // which closes the outline there.
                    if (ifCut)
                    {
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptSt, CutBeams[i].beamLines[1].ptSt, 9));
                    }


                    // The end end repeats the start-end steps with ptEnd in place of ptSt. The
                    // beams and columns lists now lack whatever the start end removed, so through
                    // these steps one neighbour cannot trim both ends.
                    ifCut = true;
                    checkPt = CutBeams[i].axisLine.ptEnd;
                    //梁
                    #region 切割梁
                    for (int k = 0; k < beams.Count; k++)
                    {
                        if (beams[k].axisLine.ifArc == false)
                        {
                            if (GMath.Distance(beams[k].axisLine, checkPt) <= beams[k].BeamType.B / 2)
                            {
                                DbPt footPt = GMath.FootPt(beams[k].axisLine, checkPt);
                                if (GMath.IfOn(beams[k].axisLine, footPt, 0.01) && GMath.Distance(beams[k].axisLine.ptSt, footPt) > width && GMath.Distance(beams[k].axisLine.ptEnd, footPt) > width)
                                {
                                    ifCut = false;
                                    //被切梁与当前梁中线直交
                                    if (GMath.LiSegmentCross(CutBeams[i].axisLine, beams[k].beamLines[0], 0.01) != null)
                                    {
                                        // Same face rule as at the start: both side-line ends move
                                        // to the neighbour side line that the cut beam's axis
                                        // reaches.
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt pt = GMath.LineCrossPt(beams[k].beamLines[0], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptEnd = pt; }

                                            pt = GMath.LineCrossPt(beams[k].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptEnd = pt; }
                                        }
                                        else
                                        {
                                            DbPt pt = GMath.LineArcCross(beams[k].beamLines[0], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptEnd = pt; CutBeams[i].beamLines[0].ReCalArc(); }

                                            pt = GMath.LineArcCross(beams[k].beamLines[0], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptEnd = pt; CutBeams[i].beamLines[1].ReCalArc(); }
                                        }
                                    }
                                    else
                                    {
                                        if (!CutBeams[i].axisLine.ifArc)
                                        {
                                            DbPt pt = GMath.LineCrossPt(beams[k].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptEnd = pt; }

                                            pt = GMath.LineCrossPt(beams[k].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptEnd = pt; }
                                        }
                                        else
                                        {
                                            DbPt pt = GMath.LineArcCross(beams[k].beamLines[1], CutBeams[i].beamLines[0]);
                                            if (pt != null) { CutBeams[i].beamLines[0].ptEnd = pt; CutBeams[i].beamLines[0].ReCalArc(); }

                                            pt = GMath.LineArcCross(beams[k].beamLines[1], CutBeams[i].beamLines[1]);
                                            if (pt != null) { CutBeams[i].beamLines[1].ptEnd = pt; CutBeams[i].beamLines[1].ReCalArc(); }
                                        }
                                    }
                                    beams.RemoveAt(k);
                                    k = beams.Count + 2;
                                }
                            }
                        }
                        else
                        {
                            DbPt pt = GMath.ArcFootPt(beams[k].axisLine, checkPt);
                            if (pt != null)
                            {
                                if (GMath.Distance(pt, checkPt) <= beams[k].BeamType.B / 2 && GMath.Distance(pt, beams[k].axisLine.ptSt) > width && GMath.Distance(pt, beams[k].axisLine.ptEnd) > width)
                                {
                                    ifCut = false;
                                    //被切梁与当前梁中线直交
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (GMath.LineSegmentArcCross(CutBeams[i].axisLine, beams[k].beamLines[0]) != null)
                                        {
                                            DbPt pt1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beams[k].beamLines[0]);
                                            if (pt1 != null) { CutBeams[i].beamLines[0].ptEnd = pt1; }

                                            pt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], beams[k].beamLines[0]);
                                            if (pt1 != null) { CutBeams[i].beamLines[1].ptEnd = pt1; }
                                        }
                                        else
                                        {
                                            DbPt pt1 = GMath.LineArcCross(CutBeams[i].beamLines[0], beams[k].beamLines[1]);
                                            if (pt1 != null) { CutBeams[i].beamLines[0].ptEnd = pt1; }

                                            pt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], beams[k].beamLines[1]);
                                            if (pt1 != null) { CutBeams[i].beamLines[1].ptEnd = pt1; }
                                        }
                                    }
                                    beams.RemoveAt(k);
                                    k = beams.Count + 2;
                                }
                            }
                        }
                    }
                    #endregion
                    //柱
                    #region 切割柱
                    for (int k = 0; k < columns.Count; k++)
                    {
                        if (columns[k].EleArea.IfIn(checkPt) || columns[k].EleArea.IfIn(CutBeams[i].beamLines[0].ptEnd) || columns[k].EleArea.IfIn(CutBeams[i].beamLines[1].ptEnd))
                        {
                            // Same column rule as at the start, tested against the side-line ends
                            // and with false passed to EleLineCut for the end end.
                            if (GFunc.EleLineCut(columns[k], CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], false))
                            {
                                ifCut = false;
                                columns.RemoveAt(k);
                                k = columns.Count + 2;
                            }
                        }
                    }
                    #endregion
                    //墙
                    #region 切割墙
                    if (GFunc.EleLineCut(walls, CutBeams[i].axisLine, CutBeams[i].beamLines[0], CutBeams[i].beamLines[1], false, true))
                    {
                        // The full wall list is passed again, since the start end removed no
                        // walls.
                        ifCut = false;
                    }
                    #endregion
                    //梁端点
                    if (ifCut)
                    {
                        // At this end the side pairing with joined beams mirrors the start end,
                        // because the cut beam now arrives at the joint instead of leaving it. A
                        // joined beam whose start is at the joint is met index to index, and one
                        // whose end is at the joint is met crosswise.
                        checkPt = CutBeams[i].axisLine.ptEnd;
                        List<GuiBeam> inbeams = new List<GuiBeam>();
                        List<bool> stBeams = new List<bool>();
                        for (int k = 0; k < beams.Count; k++)
                        {
                            if (GMath.Distance(checkPt, beams[k].axisLine.ptSt) < dis + width)
                            {
                                inbeams.Add(beams[k]);
                                stBeams.Add(true);
                                beams.RemoveAt(k);
                                k = k - 1;
                            }
                            else if (GMath.Distance(checkPt, beams[k].axisLine.ptEnd) < dis + width)
                            {
                                inbeams.Add(beams[k]);
                                stBeams.Add(false);
                                beams.RemoveAt(k);
                                k = k - 1;
                            }
                        }
                        if (inbeams.Count > 0)
                        {
                            // As at the start, finding any joined beam marks this end as cut and
                            // suppresses its cap line.
                            ifCut = false;
                            DbPt tempPt = null;
                            DbPt tempPt1 = null;
                            if (stBeams[0])
                            {
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!inbeams[0].axisLine.ifArc)
                                    {
                                        tempPt = GMath.LineCrossPt(CutBeams[i].beamLines[0], inbeams[0].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                        tempPt1 = GMath.LineCrossPt(CutBeams[i].beamLines[1], inbeams[0].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(CutBeams[i].beamLines[0], inbeams[0].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                        tempPt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], inbeams[0].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                    }
                                }
                                else
                                {
                                    tempPt = GMath.LineArcCross(inbeams[0].beamLines[0], CutBeams[i].beamLines[0]);
                                    if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                    tempPt1 = GMath.LineArcCross(inbeams[0].beamLines[1], CutBeams[i].beamLines[1]);
                                    if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                }
                            }
                            else
                            {
                                if (!CutBeams[i].axisLine.ifArc)
                                {
                                    if (!inbeams[0].axisLine.ifArc)
                                    {
                                        tempPt = GMath.LineCrossPt(CutBeams[i].beamLines[0], inbeams[0].beamLines[1]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                        tempPt1 = GMath.LineCrossPt(CutBeams[i].beamLines[1], inbeams[0].beamLines[0]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(CutBeams[i].beamLines[0], inbeams[0].beamLines[1]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                        tempPt1 = GMath.LineArcCross(CutBeams[i].beamLines[1], inbeams[0].beamLines[0]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                    }
                                }
                                else
                                {
                                    tempPt = GMath.LineArcCross(inbeams[0].beamLines[1], CutBeams[i].beamLines[0]);
                                    if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                    tempPt1 = GMath.LineArcCross(inbeams[0].beamLines[0], CutBeams[i].beamLines[1]);
                                    if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                }
                            }

                            // Further joined beams may overwrite the new ends, with the last
                            // success winning, and the same two-beam parallel fallback applies.
                            for (int k = 1; k < inbeams.Count; k++)
                            {
                                if (stBeams[k])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[k].axisLine.ifArc)
                                        {
                                            tempPt = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[0], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            else
                                            {
                                                // The fallback tests the half of this side line from
                                                // its middle to its end. It snaps to the joined side
                                                // line's start, because that end lies at the joint.
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], inbeams[k].beamLines[0], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptEnd, 9), inbeams[k].beamLines[0].ptSt, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[0].ptEnd = inbeams[k].beamLines[0].ptSt.EleCopy();
                                                    }
                                                }
                                            }
                                            tempPt1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[1], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                            else
                                            {
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], inbeams[k].beamLines[1], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptEnd, 9), inbeams[k].beamLines[1].ptSt, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[1].ptEnd = inbeams[k].beamLines[1].ptSt.EleCopy();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[0]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[1]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[k].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[k].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[k].axisLine.ifArc)
                                        {
                                            tempPt = GMath.Line_SegmentCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[1], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            else
                                            {
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[0], inbeams[k].beamLines[1], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[0].ptMid, CutBeams[i].beamLines[0].ptEnd, 9), inbeams[k].beamLines[1].ptEnd, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[0].ptEnd = inbeams[k].beamLines[1].ptEnd.EleCopy();
                                                    }
                                                }
                                            }
                                            tempPt1 = GMath.Line_SegmentCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[0], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                            else
                                            {
                                                if (inbeams.Count == 2 && GMath.IfParallel(CutBeams[i].beamLines[1], inbeams[k].beamLines[0], 0.01) == true)
                                                {
                                                    //同一侧
                                                    if (GMath.IfOn(new DbLine(CutBeams[i].beamLines[1].ptMid, CutBeams[i].beamLines[1].ptEnd, 9), inbeams[k].beamLines[0].ptEnd, 0.01))
                                                    {
                                                        CutBeams[i].beamLines[1].ptEnd = inbeams[k].beamLines[0].ptEnd.EleCopy();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[k].beamLines[1]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[k].beamLines[0]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[k].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[k].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Tight search at the end end. The EleArea must hold the axis end, and the
                        // beam's own endpoint must be within 50 of it; every hit trims the ends in
                        // list order.
                        checkPt = CutBeams[i].axisLine.ptEnd;
                        List<GuiBeam> inbeams = new List<GuiBeam>();
                        List<bool> stBeams = new List<bool>();
                        for (int k = 0; k < beams.Count; k++)
                        {
                            if (beams[k].EleArea.IfIn(checkPt))
                            {
                                if (GMath.Distance(checkPt, beams[k].axisLine.ptSt) < dis)
                                {
                                    inbeams.Add(beams[k]);
                                    stBeams.Add(true);
                                }
                                else if (GMath.Distance(checkPt, beams[k].axisLine.ptEnd) < dis)
                                {
                                    inbeams.Add(beams[k]);
                                    stBeams.Add(false);
                                }
                            }
                        }
                        if (inbeams.Count > 0)
                        {
                            DbPt tempPt = null;
                            DbPt tempPt1 = null;
                            ifCut = false;

                            for (int l = 0; l < inbeams.Count; l++)
                            {
                                if (stBeams[l])
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[l].axisLine.ifArc)
                                        {
                                            tempPt = GMath.LiSegmentCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[0], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            tempPt1 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[1], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[0]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[1]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[l].beamLines[0], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[l].beamLines[1], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }
                                else
                                {
                                    if (!CutBeams[i].axisLine.ifArc)
                                    {
                                        if (!inbeams[l].axisLine.ifArc)
                                        {
                                            tempPt = GMath.LiSegmentCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[1], 5);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            tempPt1 = GMath.LiSegmentCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[0], 5);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                        }
                                        else
                                        {
                                            tempPt = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], inbeams[l].beamLines[1]);
                                            if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; }
                                            tempPt1 = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], inbeams[l].beamLines[0]);
                                            if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; }
                                        }
                                    }
                                    else
                                    {
                                        tempPt = GMath.LineArcCross(inbeams[l].beamLines[1], CutBeams[i].beamLines[0]);
                                        if (tempPt != null) { CutBeams[i].beamLines[0].ptEnd = tempPt; CutBeams[i].beamLines[0].ReCalArc(); }
                                        tempPt1 = GMath.LineArcCross(inbeams[l].beamLines[0], CutBeams[i].beamLines[1]);
                                        if (tempPt1 != null) { CutBeams[i].beamLines[1].ptEnd = tempPt1; CutBeams[i].beamLines[1].ReCalArc(); }
                                    }
                                }

                            }
                        }
                    }

                    // Cap line across the two side-line ends when this end is still free.
                    if (ifCut)
                    {
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptEnd, CutBeams[i].beamLines[1].ptEnd, 9));
                    }
                    #region 梁找轴线和切割线

                    //找轴线
                    CutBeams[i].cutLine.ptSt = new DbPt((CutBeams[i].beamLines[0].ptSt.X + CutBeams[i].beamLines[1].ptSt.X) / 2, (CutBeams[i].beamLines[0].ptSt.Y + CutBeams[i].beamLines[1].ptSt.Y) / 2);
                    // cutLine is the middle of the trimmed outline, not a copy of the axis. Each
                    // of its three points averages the X and Y of the matching points of the two
                    // side lines. Side starts at 0, 125 and 0, -125 give 0, 0; if one side start
                    // had moved to 300, 125 and the other to 200, -125, the result is 250, 0.
                    CutBeams[i].cutLine.ptEnd = new DbPt((CutBeams[i].beamLines[0].ptEnd.X + CutBeams[i].beamLines[1].ptEnd.X) / 2, (CutBeams[i].beamLines[0].ptEnd.Y + CutBeams[i].beamLines[1].ptEnd.Y) / 2);
                    CutBeams[i].cutLine.ptMid = new DbPt((CutBeams[i].beamLines[0].ptMid.X + CutBeams[i].beamLines[1].ptMid.X) / 2, (CutBeams[i].beamLines[0].ptMid.Y + CutBeams[i].beamLines[1].ptMid.Y) / 2);

                    // The arc flag comes from the axis, so the cutLine drawn below is a
                    // three-point line only when the axis is an arc.
                    CutBeams[i].cutLine.ifArc = CutBeams[i].axisLine.ifArc;


                    #region 检查与其他梁是否相交，重新画梁线
                    List<ExtPt> datasA = new List<ExtPt>();
                    for (int j = 0; j < beams.Count; j++) //d为检查得到与该梁相交的梁
                    {
                        //检索依赖偏移量是否有效
                        if (beams[j].StOffset + beams[j].EndOffset >= CutBeams[i].StOffset + CutBeams[i].EndOffset)
                        {
                            // The offset test above lets a neighbour split this beam only when its
                            // StOffset + EndOffset is at least the cut beam's sum. If the cut
                            // beam's sum is -200, a neighbour summing to -100 splits it and one
                            // summing to -300 does not.
                            DbPt crossPtA = null;
                            DbPt crossPtB = null;
                            if (!CutBeams[i].axisLine.ifArc)
                            {
                                if (!beams[j].axisLine.ifArc)
                                {
                                    crossPtA = GMath.LiSegmentCross(CutBeams[i].beamLines[0], beams[j].beamLines[0], 5);
                                    crossPtB = GMath.LiSegmentCross(CutBeams[i].beamLines[0], beams[j].beamLines[1], 5);
                                }
                                else
                                {
                                    crossPtA = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beams[j].beamLines[0]);
                                    crossPtB = GMath.LineSegmentArcCross(CutBeams[i].beamLines[0], beams[j].beamLines[1]);
                                }
                            }
                            else
                            {
                                // An arc cut beam is split only by straight neighbours. When both
                                // are arcs, both crossings stay null and the neighbour adds
                                // nothing.
                                if (!beams[j].axisLine.ifArc)
                                {
                                    crossPtA = GMath.LineSegmentArcCross(beams[j].beamLines[0], CutBeams[i].beamLines[0]);
                                    crossPtB = GMath.LineSegmentArcCross(beams[j].beamLines[1], CutBeams[i].beamLines[0]);
                                }
                            }

                            // Both of the neighbour's side lines must cross this side line for it
                            // to count. Each crossing is stored with its distance from this side
                            // line's start, and both points of the pair get the list count taken
                            // before they are added.
                            if (crossPtA != null && crossPtB != null)
                            {
                                ExtPt pt = new ExtPt(crossPtA, GMath.Distance(crossPtA, CutBeams[i].beamLines[0].ptSt), datasA.Count);
                                ExtPt pt1 = new ExtPt(crossPtB, GMath.Distance(crossPtB, CutBeams[i].beamLines[0].ptSt), datasA.Count);
                                datasA.Add(pt);
                                datasA.Add(pt1);
                            }
                        }
                    }
                    if (datasA.Count > 0)
                    {
                        datasA.Sort((a, b) => a.Dist.CompareTo(b.Dist));
                        if (!CutBeams[i].beamLines[0].ifArc)
                        {
                            CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptSt, (DbPt)datasA[0], 9));
                            // The loop starts at 1 and steps by 2, taking pairs 1-2, 3-4 and so
                            // on. Crossings at 1000, 1200, 4000 and 4200 give the middle piece
                            // 1200 to 4000. With only one pair of points the condition fails at
                            // once, and only the two end pieces are drawn.
                            for (int k = 1; k < datasA.Count - 1;)
                            {
                                CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[k], (DbPt)datasA[k + 1], 9));
                                k = k + 2;
                            }
                            CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[datasA.Count - 1], CutBeams[i].beamLines[0].ptEnd, 9));
                        }
                        else
                        {
                            // Arc pieces need a third point. ArcFootPt projects the midpoint of
                            // each piece's chord onto the side arc, and a piece is dropped when
                            // that projection returns null.
                            DbPt footPt;

                            footPt = GMath.ArcFootPt(CutBeams[i].beamLines[0], new DbPt((CutBeams[i].beamLines[0].ptSt.X + datasA[0].X) / 2, (CutBeams[i].beamLines[0].ptSt.Y + datasA[0].Y) / 2));
                            if (footPt != null) { CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[0].ptSt, (DbPt)datasA[0], footPt, 9)); }

                            for (int k = 1; k < datasA.Count - 1;)
                            {
                                footPt = GMath.ArcFootPt(CutBeams[i].beamLines[0], new DbPt((datasA[k].X + datasA[k + 1].X) / 2, (datasA[k].Y + datasA[k + 1].Y) / 2));
                                if (footPt != null) { CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[k], (DbPt)datasA[k + 1], footPt, 9)); }

                                k = k + 2;
                            }
                            footPt = GMath.ArcFootPt(CutBeams[i].beamLines[0], new DbPt((datasA[datasA.Count - 1].X + CutBeams[i].beamLines[0].ptEnd.X) / 2, (datasA[datasA.Count - 1].Y + CutBeams[i].beamLines[0].ptEnd.Y) / 2));
                            if (footPt != null) { CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[datasA.Count - 1], CutBeams[i].beamLines[0].ptEnd, footPt, 9)); }

                        }
                    }
                    else
                    {
                        // With no crossing, the side line itself goes into Lines whole.
                        CutBeams[i].Lines.Add(CutBeams[i].beamLines[0]);
                    }

                    datasA.Clear();
                    for (int j = 0; j < beams.Count; j++) //d为检查得到与该梁相交的梁
                    {
                        //检索依赖偏移量是否有效
                        if (beams[j].StOffset + beams[j].EndOffset >= CutBeams[i].StOffset + CutBeams[i].EndOffset)
                        {
                            DbPt crossPtA = null;
                            DbPt crossPtB = null;
                            if (!CutBeams[i].axisLine.ifArc)
                            {
                                if (!beams[j].axisLine.ifArc)
                                {
                                    crossPtA = GMath.LiSegmentCross(CutBeams[i].beamLines[1], beams[j].beamLines[0], 5);
                                    crossPtB = GMath.LiSegmentCross(CutBeams[i].beamLines[1], beams[j].beamLines[1], 5);
                                }
                                else
                                {
                                    crossPtA = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beams[j].beamLines[0]);
                                    crossPtB = GMath.LineSegmentArcCross(CutBeams[i].beamLines[1], beams[j].beamLines[1]);
                                }
                            }
                            else
                            {
                                if (!beams[j].axisLine.ifArc)
                                {
                                    crossPtA = GMath.LineSegmentArcCross(beams[j].beamLines[0], CutBeams[i].beamLines[1]);
                                    crossPtB = GMath.LineSegmentArcCross(beams[j].beamLines[1], CutBeams[i].beamLines[1]);
                                }
                            }

                            if (crossPtA != null && crossPtB != null)
                            {
                                ExtPt pt = new ExtPt(crossPtA, GMath.Distance(crossPtA, CutBeams[i].beamLines[1].ptSt), datasA.Count);
                                ExtPt pt1 = new ExtPt(crossPtB, GMath.Distance(crossPtB, CutBeams[i].beamLines[1].ptSt), datasA.Count);
                                datasA.Add(pt);
                                datasA.Add(pt1);
                            }
                        }
                    }
                    if (datasA.Count > 0)
                    {
                        datasA.Sort((a, b) => a.Dist.CompareTo(b.Dist));
                        if (!CutBeams[i].beamLines[1].ifArc)
                        {
                            CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[1].ptSt, (DbPt)datasA[0], 9));
                            for (int k = 1; k < datasA.Count - 1;)
                            {
                                CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[k], (DbPt)datasA[k + 1], 9));
                                k = k + 2;
                            }
                            CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[datasA.Count - 1], CutBeams[i].beamLines[1].ptEnd, 9));
                        }
                        else
                        {
                            DbPt footPt;

                            footPt = GMath.ArcFootPt(CutBeams[i].beamLines[1], new DbPt((CutBeams[i].beamLines[1].ptSt.X + datasA[0].X) / 2, (CutBeams[i].beamLines[1].ptSt.Y + datasA[0].Y) / 2));
                            if (footPt != null) { CutBeams[i].Lines.Add(new DbLine(CutBeams[i].beamLines[1].ptSt, (DbPt)datasA[0], footPt, 9)); }

                            for (int k = 1; k < datasA.Count - 1;)
                            {
                                footPt = GMath.ArcFootPt(CutBeams[i].beamLines[1], new DbPt((datasA[k].X + datasA[k + 1].X) / 2, (datasA[k].Y + datasA[k + 1].Y) / 2));
                                if (footPt != null) { CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[k], (DbPt)datasA[k + 1], footPt, 9)); }

                                k = k + 2;
                            }
                            footPt = GMath.ArcFootPt(CutBeams[i].beamLines[1], new DbPt((datasA[datasA.Count - 1].X + CutBeams[i].beamLines[1].ptEnd.X) / 2, (datasA[datasA.Count - 1].Y + CutBeams[i].beamLines[1].ptEnd.Y) / 2));
                            if (footPt != null) { CutBeams[i].Lines.Add(new DbLine((DbPt)datasA[datasA.Count - 1], CutBeams[i].beamLines[1].ptEnd, footPt, 9)); }

                        }
                    }
                    else
                    {
                        CutBeams[i].Lines.Add(CutBeams[i].beamLines[1]);
                    }
                    #endregion

                    // Every line collected so far, cap lines and pieces alike, first gets pen 2,
                    // or 57 when IfUpdate is true. It switches to 5 or 58 if it lies in a plate.
                    for (int j = 0; j < CutBeams[i].Lines.Count; j++)
                    {
                        CutBeams[i].Lines[j].penIndex = CutBeams[i].IfUpdate == false ? 2 : 57;
                        for (int p = 0; p < plates.Count; p++)
                        {
                            // A plate counts only if it is not a hole, its PlateType.B is above 0,
                            // and its Offset is at least both the beam's StOffset and its
                            // EndOffset.
                            if (plates[p].IfHole == false && plates[p].PlateType.B > 0)
                            {
                                if (plates[p].Offset >= CutBeams[i].StOffset && plates[p].Offset >= CutBeams[i].EndOffset)
                                {
                                    // The quick EleArea checks run first and the polygon test on
                                    // plateOutPts second. In both, the line's midpoint must be
                                    // inside, and so must at least one of its ends.
                                    if (plates[p].EleArea.IfIn(CutBeams[i].Lines[j].ptMid))
                                    {
                                        if (plates[p].EleArea.IfIn(CutBeams[i].Lines[j].ptSt) || plates[p].EleArea.IfIn(CutBeams[i].Lines[j].ptEnd))
                                        {
                                            if (GMath.IfPtInPolygon(CutBeams[i].Lines[j].ptMid, plates[p].plateOutPts))
                                            {
                                                if (GMath.IfPtInPolygon(CutBeams[i].Lines[j].ptSt, plates[p].plateOutPts) || GMath.IfPtInPolygon(CutBeams[i].Lines[j].ptEnd, plates[p].plateOutPts))
                                                {
                                                    CutBeams[i].Lines[j].penIndex = CutBeams[i].IfUpdate == false ? 5 : 58;
                                                    CutBeams[i].Lines[j].GetPIndex();
                                                    // The first plate that matches sets the pen, calls
                                                    // GetPIndex and ends the plate loop. A line that
                                                    // matches no plate keeps the pen set above.
                                                    p = plates.Count + 2;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Only a count of exactly 7 is trimmed: entries 3 to 6 are dropped and 0 to 2
                    // kept, and the four points appended below bring it back to 7. A list with any
                    // other count is simply appended to, so 0 becomes 4.
                    if (CutBeams[i].ConPts.Count == 7)
                    {
                        //先下再上，满足文件结果0,1,2,3,4,5,6
                        CutBeams[i].ConPts.RemoveRange(3, 4);
                    }
                    // The four trimmed outline corners are added in the order side 0 start, side 1
                    // start, side 0 end, side 1 end, so they fill entries 3 to 6 when three
                    // entries were kept.
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[0].ptSt);
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[1].ptSt);
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[0].ptEnd);
                    CutBeams[i].ConPts.Add(CutBeams[i].beamLines[1].ptEnd);
                    // A beam whose BeamType.Type is 26 also gets its cutLine drawn with pen 19, as
                    // a three-point line when cutLine is an arc.
                    if (CutBeams[i].BeamType.Type == 26)
                    {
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
                //切割if-steel
                else
                {
                    //1.画梁线以及轴线定
                    if (!CutBeams[i].axisLine.ifArc)
                    {
                        // For any other material, the beam is drawn as one line along its axis,
                        // with three points when the axis is an arc. All trimming below edits the
                        // ends of this Lines[0].
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].axisLine.ptSt, CutBeams[i].axisLine.ptEnd, 9));
                    }
                    else
                    {
                        CutBeams[i].Lines.Add(new DbLine(CutBeams[i].axisLine.ptSt, CutBeams[i].axisLine.ptEnd, CutBeams[i].axisLine.ptMid, 9));
                    }

                    // Lines was cleared at the top of the iteration, so First() is this axis line,
                    // and it takes pen 19.
                    CutBeams[i].Lines.First().penIndex = 19;

                    //梁

                    //切割梁端点
                    bool ifCut = true;
                    // Start-end pass. In this branch width is half of GetBeamWidth by integer
                    // division, not half of BeamType.B as in the concrete branch.
                    DbPt checkPt = CutBeams[i].axisLine.ptSt;
                    int width = CutBeams[i].BeamType.GetBeamWidth() / 2; // 宽度用四面坐标
                    for (int k = 0; k < beams.Count; k++)
                    {
                        // Mid-span test as in the concrete branch, but without a separate arc
                        // case: FootPt, LiSegmentCross and LineCrossPt are used for every
                        // neighbour. A neighbour reaches half its own GetBeamWidth.
                        if (GMath.Distance(beams[k].axisLine, checkPt) <= beams[k].BeamType.GetBeamWidth() / 2)
                        {
                            DbPt footPt = GMath.FootPt(beams[k].axisLine, checkPt);
                            if (GMath.IfOn(beams[k].axisLine, footPt, 0.01) && GMath.Distance(beams[k].axisLine.ptSt, footPt) > width && GMath.Distance(beams[k].axisLine.ptEnd, footPt) > width)
                            {
                                ifCut = false;
                                // The face is chosen by whether the axis reaches the neighbour's
                                // beamLines[0]. Only the single line's start moves, and the
                                // neighbour is removed so the end pass cannot use it.
                                if (GMath.LiSegmentCross(CutBeams[i].axisLine, beams[k].beamLines[0], 0.01) != null)
                                {
                                    DbPt pt = GMath.LineCrossPt(beams[k].beamLines[0], CutBeams[i].Lines[0]);
                                    if (pt != null) { CutBeams[i].Lines[0].ptSt = pt; }
                                }
                                else
                                {
                                    DbPt pt = GMath.LineCrossPt(beams[k].beamLines[1], CutBeams[i].Lines[0]);
                                    if (pt != null) { CutBeams[i].Lines[0].ptSt = pt; }
                                }
                                beams.RemoveAt(k);
                                k = beams.Count + 2;
                            }
                        }
                    }

                    //墙
                    for (int k = 0; k < walls.Count; k++)
                    {
                        // A wall qualifies when the axis start lies within half its WallType.B of
                        // the wall axis and the foot is on that axis. IfOn gets the cut beam's
                        // full GetBeamWidth where the beam test passes 0.01.
                        if (GMath.Distance(walls[k].axisLine, checkPt) <= walls[k].WallType.B / 2)
                        {
                            DbPt footPt = GMath.FootPt(walls[k].axisLine, checkPt);
                            if (GMath.IfOn(walls[k].axisLine, footPt, CutBeams[i].BeamType.GetBeamWidth()))
                            {
                                ifCut = false;
                                DbPt pt = null;
                                // The start moves to the first of the wall's Lines that Lines[0]
                                // crosses at tolerance 5. If none does, ifCut is already false but
                                // the next wall is still tried; the outer loop stops only once
                                // some wall gives a point.
                                for (int l = 0; l < walls[k].Lines.Count; l++)
                                {
                                    pt = GMath.LiSegmentCross(CutBeams[i].Lines[0], walls[k].Lines[l], 5);
                                    if (pt != null)
                                    {
                                        CutBeams[i].Lines[0].ptSt = pt;
                                        l = walls[k].Lines.Count + 2;
                                    }
                                }
                                if (pt != null)
                                {
                                    k = walls.Count + 2;
                                }
                            }
                        }
                    }

                    //柱
                    for (int k = 0; k < columns.Count; k++)
                    {
                        // A column is used if its EleArea, and then its ColumnOutPts polygon, hold
                        // either the axis start or the current line start. GetNearCroPt gets the
                        // line's end as its reference point. A null leaves the start unchanged,
                        // but the column still counts as a cut and is removed.
                        if (columns[k].EleArea.IfIn(checkPt) || columns[k].EleArea.IfIn(CutBeams[i].Lines[0].ptSt))
                        {
                            if (GMath.IfPtInPolygon(CutBeams[i].Lines[0].ptSt, columns[k].ColumnOutPts) || GMath.IfPtInPolygon(checkPt, columns[k].ColumnOutPts))
                            {
                                ifCut = false;
                                DbPt pt = GMath.GetNearCroPt(columns[k], CutBeams[i].Lines[0], CutBeams[i].Lines[0].ptEnd);
                                if (pt != null)
                                {
                                    CutBeams[i].Lines[0].ptSt = pt;
                                }
                                columns.RemoveAt(k);
                                k = columns.Count + 2;
                            }
                        }
                    }

                    //切割梁端点
                    bool ifCutEnd = true;
                    // End-end pass with its own flag, so the connection marks below are chosen for
                    // each end separately. It mirrors the start pass and writes ptEnd.
                    checkPt = CutBeams[i].axisLine.ptEnd;
                    width = CutBeams[i].BeamType.GetBeamWidth() / 2;
                    for (int k = 0; k < beams.Count; k++)
                    {
                        if (GMath.Distance(beams[k].axisLine, checkPt) <= beams[k].BeamType.GetBeamWidth() / 2)
                        {
                            DbPt footPt = GMath.FootPt(beams[k].axisLine, checkPt);
                            if (GMath.IfOn(beams[k].axisLine, footPt, 0.01) && GMath.Distance(beams[k].axisLine.ptSt, footPt) > width && GMath.Distance(beams[k].axisLine.ptEnd, footPt) > width)
                            {
                                ifCutEnd = false;
                                if (GMath.LiSegmentCross(CutBeams[i].axisLine, beams[k].beamLines[0], 0.01) != null)
                                {
                                    DbPt pt = GMath.LineCrossPt(beams[k].beamLines[0], CutBeams[i].Lines[0]);
                                    if (pt != null) { CutBeams[i].Lines[0].ptEnd = pt; }
                                }
                                else
                                {
                                    DbPt pt = GMath.LineCrossPt(beams[k].beamLines[1], CutBeams[i].Lines[0]);
                                    if (pt != null) { CutBeams[i].Lines[0].ptEnd = pt; }
                                }
                                beams.RemoveAt(k);
                                k = beams.Count + 2;
                            }
                        }
                    }

                    //墙
                    for (int k = 0; k < walls.Count; k++)
                    {
                        if (GMath.Distance(walls[k].axisLine, checkPt) <= walls[k].WallType.B / 2)
                        {
                            DbPt footPt = GMath.FootPt(walls[k].axisLine, checkPt);
                            if (GMath.IfOn(walls[k].axisLine, footPt, CutBeams[i].BeamType.GetBeamWidth()))
                            {
                                ifCutEnd = false;
                                DbPt pt = null;
                                for (int l = 0; l < walls[k].Lines.Count; l++)
                                {
                                    pt = GMath.LiSegmentCross(CutBeams[i].Lines[0], walls[k].Lines[l], 5);
                                    if (pt != null)
                                    {
                                        CutBeams[i].Lines[0].ptEnd = pt;
                                        l = walls[k].Lines.Count + 2;
                                    }
                                }
                                if (pt != null)
                                {
                                    k = walls.Count + 2;
                                }
                            }
                        }
                    }

                    //柱
                    for (int k = 0; k < columns.Count; k++)
                    {
                        if (columns[k].EleArea.IfIn(checkPt) || columns[k].EleArea.IfIn(CutBeams[i].Lines[0].ptEnd))
                        {
                            if (GMath.IfPtInPolygon(CutBeams[i].Lines[0].ptEnd, columns[k].ColumnOutPts) || GMath.IfPtInPolygon(checkPt, columns[k].ColumnOutPts))
                            {
                                ifCutEnd = false;
                                // Here the reference point passed to GetNearCroPt is the line's
                                // start.
                                DbPt pt = GMath.GetNearCroPt(columns[k], CutBeams[i].Lines[0], CutBeams[i].Lines[0].ptSt);
                                if (pt != null)
                                {
                                    CutBeams[i].Lines[0].ptEnd = pt;
                                }
                                columns.RemoveAt(k);
                                k = columns.Count + 2;
                            }
                        }
                    }

                    // Connection marks are drawn only at ends that something trimmed. A free end
                    // gets no mark whatever its link type, and link types other than Splice and
                    // Rigid get none.
                    if (!ifCut)
                    {
                        if (CutBeams[i].StLinkType == EleLinkType.Splice)
                        {
                            // Splice mark: the start first moves to GetPtOnLine at 250. Only then
                            // are the circle point, from GetPtOutLine at 100, and the two offsets
                            // of 100 taken, so the circle and the cross line are placed from the
                            // moved start, not the trimmed one.
                            DbPt pt = GMath.GetPtOnLine(CutBeams[i].Lines[0], true, 25 * 10);
                            CutBeams[i].Lines[0].ptSt = pt;
                            pt = GMath.GetPtOutLine(CutBeams[i].Lines[0], true, 10 * 10);
                            CutBeams[i].Circles.Add(new DbCircle(pt, 200, 9, false));
                            DbLine line1 = GMath.LineOffset(CutBeams[i].Lines[0], true, 10 * 10);
                            DbLine line2 = GMath.LineOffset(CutBeams[i].Lines[0], false, 10 * 10);
                            // The cross line joins the starts of the two offsets of 100 on either
                            // side of the shortened Lines[0], drawing a short line across it at
                            // its new start.
                            CutBeams[i].Lines.Add(new DbLine(line1.ptSt, line2.ptSt, 9));

                        }
                        else if (CutBeams[i].StLinkType == EleLinkType.Rigid)
                        {
                            // Rigid mark: both points, at 50 and at 300, are taken before ptSt
                            // moves, so both come from the same unmoved line. The start then moves
                            // to the 50 point, and a pen-20 line from the 300 point to it is
                            // added.
                            DbPt pt = GMath.GetPtOnLine(CutBeams[i].Lines[0], true, 5 * 10);
                            DbPt pt1 = GMath.GetPtOnLine(CutBeams[i].Lines[0], true, 30 * 10);
                            var rigidLine = new DbLine(pt1, pt, 20);
                            CutBeams[i].Lines[0].ptSt = pt;
                            CutBeams[i].Lines.Add(rigidLine);
                        }
                    }
                    if (!ifCutEnd)
                    {
                        if (CutBeams[i].EndLinkType == EleLinkType.Splice)
                        {

                            // Same splice mark at the end end, passing false for that side and
                            // using the offsets' ptEnd for the cross line.
                            DbPt pt = GMath.GetPtOnLine(CutBeams[i].Lines[0], false, 25 * 10);
                            CutBeams[i].Lines[0].ptEnd = pt;
                            pt = GMath.GetPtOutLine(CutBeams[i].Lines[0], false, 10 * 10);
                            CutBeams[i].Circles.Add(new DbCircle(pt, 200, 9, false));
                            DbLine line1 = GMath.LineOffset(CutBeams[i].Lines[0], true, 10 * 10);
                            DbLine line2 = GMath.LineOffset(CutBeams[i].Lines[0], false, 10 * 10);
                            CutBeams[i].Lines.Add(new DbLine(line1.ptEnd, line2.ptEnd, 9));
                        }
                        else if (CutBeams[i].EndLinkType == EleLinkType.Rigid)
                        {
                            // Rigid mark at the end end; as at the start, both points are read
                            // before ptEnd moves.
                            DbPt pt = GMath.GetPtOnLine(CutBeams[i].Lines[0], false, 5 * 10);
                            DbPt pt1 = GMath.GetPtOnLine(CutBeams[i].Lines[0], false, 30 * 10);
                            var rigidLine = new DbLine(pt1, pt, 20);
                            CutBeams[i].Lines[0].ptEnd = pt;
                            CutBeams[i].Lines.Add(rigidLine);
                        }
                    }
                }
                // Runs for every beam in CutBeams, concrete or not, after its Lines are complete,
                // and receives this floor along with the beam.
                GFunc.CutBeamWithDetail(this, CutBeams[i]);
            }
        }

    }
}
