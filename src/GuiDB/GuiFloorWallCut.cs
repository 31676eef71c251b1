/*
 * Rebuilds each given wall's Lines from its two offset lines, trimmed against the floor's walls,
 * columns and plates. For each wall it gathers the crossing non-deleted walls, columns and plates,
 * then treats the start end and the finish end in turn. At each end, walls with an axis end nearby
 * are joined by moving offset-line ends or adding connectors; otherwise a column or another
 * crossing wall may cut the end; otherwise an end cap is drawn. Each offset line is then split
 * around columns and walls passing through it, WallRec(true) runs, and plates set pen indices.
 */
using System.Collections.Generic;

namespace GuiDB
{
    public partial class GuiFloor
    {
        /// <summary>
        /// 墙线处理与布尔运算
        /// </summary>
        /// <param name="CutWalls"></param>
        public void WallLineCut(List<GuiWall> CutWalls)
        {
            //墙体轮廓线剪切
            var cutParam = 50;
            // These lists are refilled for each cut wall. ShearingWall also loses every wall
            // joined at either end, so the later steps only see crossing walls that were matched
            // to neither end.
            List<GuiWall> ShearingWall = new List<GuiWall>();
            // Columns loses a column once it has cut an end, so the offset-splitting step does not
            // use that column again.
            List<GuiColumn> Columns = new List<GuiColumn>();
            // Plates are used only by the pen-index step at the bottom of the loop; they never
            // trim or add lines.
            List<GuiPlate> Plates = new List<GuiPlate>();
            //墙体及轮廓计算
            for (var i = 0; i < CutWalls.Count; i++)
            {
                // Lines is rebuilt from scratch, so every line added below belongs to this call.
                // The offset lines in wallLines are not reset here and are edited from the state
                // they are in on entry.
                CutWalls[i].Lines.Clear();
                // The reused lists are emptied so that walls, columns and plates from the previous
                // cut wall cannot affect this one.
                ShearingWall.Clear();
                Columns.Clear();
                Plates.Clear();
                //寻找相交构件
                for (var j = 0; j < GWalls.Count; j++)
                {
                    //判断墙体是否相交
                    if (!GWalls[j].ifBeDel && CutWalls[i].EleArea.IfCross(GWalls[j].EleArea)
                         && CutWalls[i].UniqueId != GWalls[j].UniqueId)
                    {
                        // Deleted walls are skipped. The UniqueId test stops the cut wall from
                        // matching itself when it is also in GWalls. The other walls' offset lines
                        // are read as they stand, so a neighbour that is also in CutWalls and was
                        // handled earlier is seen already trimmed.
                        ShearingWall.Add(GWalls[j]);
                    }
                }
                // Columns are matched only by area overlap here. Whether a column really sits at
                // an end is decided later by point tests on the axis and offset end points.
                for (var j = 0; j < GColumns.Count; j++)
                {
                    //判断柱子是否相交
                    if (!GColumns[j].ifBeDel && CutWalls[i].EleArea.IfCross(GColumns[j].EleArea))
                    {
                        Columns.Add(GColumns[j]);
                    }
                }
                // Plates are collected with the same area test and the same deleted-flag check as
                // walls and columns.
                for (var j = 0; j < GPlates.Count; j++)
                {
                    //判断板是否相交
                    if (!GPlates[j].ifBeDel && CutWalls[i].EleArea.IfCross(GPlates[j].EleArea))
                    {
                        Plates.Add(GPlates[j]);
                    }
                }
                //识别布尔位置
                #region 剪切端

                //预处理
                {
                    // MeetWall[0] gets the main treatment below, and ShearingWall's order decides
                    // which joined wall becomes MeetWall[0]. If the first wall is parallel to the
                    // cut wall's axis within 0.01, it is moved to the back so that a later
                    // non-parallel wall is preferred. Only the first entry is tested, and nothing
                    // changes when there is just one wall.
                    if (ShearingWall.Count > 1)
                    {
                        //判断是否需要调整
                        if (CyvaZa.GMath.IfParallel(CutWalls[i].axisLine, ShearingWall[0].axisLine, 0.01))
                        {
                            // The wall is removed and added again, so every other entry moves up
                            // one place.
                            var tempWall = ShearingWall[0];
                            ShearingWall.RemoveAt(0);
                            ShearingWall.Add(tempWall);
                        }
                    }
                }

                //开始
                {
                    // ifNew stays true only while nothing has closed this end. If it is still true
                    // at the bottom of the block, an end cap joins the two offset starts.
                    var ifNew = true;
                    // This is the start end, so PowerPt is the axis start. The finish-end block
                    // below repeats the same steps with ptEnd.
                    var PowerPt = CutWalls[i].axisLine.ptSt;
                    // The join distance is cutParam plus half of the wall width B, using integer
                    // division. For example, B = 200 gives 50 + 100 = 150, and B = 125 gives 50 +
                    // 62 = 112.
                    int Meet = CutWalls[i].WallType.B / 2;
                    // MeetWall holds the walls whose axis start or end lies within the join
                    // distance of PowerPt, in ShearingWall order.
                    var MeetWall = new List<GuiWall>();
                    // MeetIn[k] tells, for MeetWall[k], whether that wall's axis start (true) or
                    // axis end (false) lies at the joint. The two lists are filled together, so
                    // they always have the same length and index order.
                    var MeetIn = new List<bool>();
                    for (var j = 0; j < ShearingWall.Count; j++)
                    {
                        // A wall's axis start is tested before its end. A short wall with both
                        // ends in range is therefore recorded as meeting with its start.
                        if (CyvaZa.GMath.Distance(PowerPt, ShearingWall[j].axisLine.ptSt) < cutParam + Meet)
                        {
                            MeetWall.Add(ShearingWall[j]);
                            MeetIn.Add(true);
                            // The matched wall is taken out of ShearingWall, and j is stepped back
                            // so the entry that moves into slot j is not skipped. This also keeps
                            // the wall out of the finish-end search and out of the splitting step.
                            ShearingWall.RemoveAt(j);
                            j--;
                            continue;
                        }
                        // The end point is tried only when the start point missed. A match here
                        // records false in MeetIn.
                        if (CyvaZa.GMath.Distance(PowerPt, ShearingWall[j].axisLine.ptEnd) < cutParam + Meet)
                        {
                            MeetWall.Add(ShearingWall[j]);
                            MeetIn.Add(false);
                            ShearingWall.RemoveAt(j);
                            j--;
                            continue;
                        }
                    }
                    // If any wall was joined, this end counts as a joint and no end cap is drawn
                    // here. The column step below can still cut the end.
                    if (MeetWall.Count > 0)
                    {
                        ifNew = false;
                        {
                            DbPt cutPt = null, cutPt1 = null;
                            if (MeetIn[0])
                            {
                                // Three cases follow: both walls straight, a straight cut wall
                                // with an arc meeting wall, and an arc cut wall. The last two act
                                // only when more than one wall meets at this end.
                                if (!CutWalls[i].axisLine.ifArc)
                                {
                                    // For two straight walls, each offset start of the cut wall
                                    // moves to where it crosses the paired offset of MeetWall[0].
                                    // A null crossing leaves that start where it was.
                                    if (!MeetWall[0].axisLine.ifArc)
                                    {
                                        //偏置线距离调整
                                        {
                                            //偏置线交点求解
                                            cutPt = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[0], MeetWall[0].wallLines[1]);
                                            //剪切偏置线
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            //偏置线交点求解
                                            cutPt1 = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[1], MeetWall[0].wallLines[0]);
                                            //剪切偏置线
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                        }

                                        //补墙法
                                        {
                                            // IfLock is set when the axis start lies inside a
                                            // column, first by the column's area and then by its
                                            // outline polygon. In that case the column handles
                                            // this end and no connector is drawn.
                                            bool IfLock = false;
                                            foreach (var wall in Columns)
                                                if (wall.EleArea.IfIn(CutWalls[i].axisLine.ptSt)
                                                    && CyvaZa.GMath.IfPtInPolygon(CutWalls[i].axisLine.ptSt, wall.ColumnOutPts))
                                                {
                                                    IfLock = true;
                                                    break;
                                                }
                                            // Connectors are drawn only when all of these hold: a
                                            // single wall meets here, neither offset crossing was
                                            // found (for example, with parallel offsets), and the
                                            // cut wall's B is larger than the meeting wall's. Each
                                            // offset start is linked to the paired offset start of
                                            // the meeting wall.
                                            if (!IfLock && MeetWall.Count == 1 && cutPt == null && cutPt1 == null
                                                && CutWalls[i].WallType.B > MeetWall[0].WallType.B)
                                            {
                                                // A connector is skipped when IfOverlap reports its
                                                // two ends as coinciding within tolerance 5, since
                                                // that line would be nearly zero length.
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[0].ptSt, MeetWall[0].wallLines[1].ptSt, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptSt, MeetWall[0].wallLines[1].ptSt, 9));
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[1].ptSt, MeetWall[0].wallLines[0].ptSt, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptSt, MeetWall[0].wallLines[0].ptSt, 9));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A straight cut wall meeting an arc wall is trimmed only
                                        // when another wall also meets here. With a single arc
                                        // wall, only the column step below can change this end,
                                        // and no cap is drawn because ifNew is already false.
                                        if (MeetWall.Count > 1)
                                        {
                                            // LineArcCross takes the straight cut offset first and
                                            // the meeting offset second, with the same
                                            // opposite-index pairing as the straight case.
                                            cutPt = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[0], MeetWall[0].wallLines[1]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[1], MeetWall[0].wallLines[0]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                        }
                                    }
                                }
                                else
                                {
                                    // For an arc cut wall, the meeting wall's offset is passed
                                    // first to LineArcCross and the cut wall's arc offset second,
                                    // which is the reverse of the branch above.
                                    if (MeetWall.Count > 1)
                                    {
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[1], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptSt = cutPt;
                                            // Moving an arc's end point changes the arc, so
                                            // ReCalArc runs after every move, while the other arc
                                            // end stays in place.
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[0], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptSt = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!CutWalls[i].axisLine.ifArc)
                                {
                                    if (!MeetWall[0].axisLine.ifArc)
                                    {
                                        //偏置线距离调整
                                        {
                                            //偏置线交点求解
                                            cutPt = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[0], MeetWall[0].wallLines[0]);
                                            //剪切偏置线
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            //偏置线交点求解
                                            cutPt1 = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[1], MeetWall[0].wallLines[1]);
                                            //剪切偏置线
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                        }

                                        //补墙法
                                        {
                                            // This is the same column lock test as in the branch
                                            // above, again using the axis start.
                                            bool IfLock = false;
                                            foreach (var wall in Columns)
                                                if (wall.EleArea.IfIn(CutWalls[i].axisLine.ptSt)
                                                    && CyvaZa.GMath.IfPtInPolygon(CutWalls[i].axisLine.ptSt, wall.ColumnOutPts))
                                                {
                                                    IfLock = true;
                                                    break;
                                                }
                                            // The connector conditions are the same as above. The
                                            // targets are the meeting wall's offset end points
                                            // (ptEnd), because that wall ends at the joint.
                                            if (!IfLock && MeetWall.Count == 1 && cutPt == null && cutPt1 == null
                                                && CutWalls[i].WallType.B > MeetWall[0].WallType.B)
                                            {
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[0].ptSt, MeetWall[0].wallLines[0].ptEnd, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptSt, MeetWall[0].wallLines[0].ptEnd, 9));
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[1].ptSt, MeetWall[0].wallLines[1].ptEnd, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptSt, MeetWall[0].wallLines[1].ptEnd, 9));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For an arc meeting wall with equal-index pairs, trimming
                                        // again happens only when more than one wall meets here.
                                        if (MeetWall.Count > 1)
                                        {
                                            cutPt = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[0], MeetWall[0].wallLines[0]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[1], MeetWall[0].wallLines[1]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                        }
                                    }
                                }
                                else
                                {
                                    // For an arc cut wall with equal-index pairs, the arc offset
                                    // is again passed second, and ReCalArc follows each move.
                                    if (MeetWall.Count > 1)
                                    {
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[0], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptSt = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[1], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptSt = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                            // Each further joined wall gets its own chance to move the offset
                            // starts. A non-null crossing replaces any earlier one, so with three
                            // joined walls, a crossing found with MeetWall[2] replaces those from
                            // MeetWall[1] and MeetWall[0].
                            for (var j = 1; j < MeetWall.Count; j++)
                            {
                                // The pairing follows MeetIn[j] just as it did for the first wall:
                                // opposite indices when that wall starts at the joint.
                                if (MeetIn[j])
                                {
                                    if (!CutWalls[i].axisLine.ifArc)
                                    {
                                        if (!MeetWall[j].axisLine.ifArc)
                                        {
                                            // Line_SegmentCross is called with tolerance 5. A null
                                            // result leads to the parallel fallback just below.
                                            cutPt = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1], 5);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0],
                                                    MeetWall[j].wallLines[1], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[0].ptMid,
                                                        CutWalls[i].wallLines[0].ptSt, 9), MeetWall[j].wallLines[1].ptSt, 0.01))
                                                        CutWalls[i].wallLines[0].ptSt = MeetWall[j].wallLines[1].ptSt.EleCopy();
                                                }
                                            }
                                            cutPt1 = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[0], 5);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[1],
                                                    MeetWall[j].wallLines[0], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[1].ptMid,
                                                       CutWalls[i].wallLines[1].ptSt, 9), MeetWall[j].wallLines[0].ptSt, 0.01))
                                                        CutWalls[i].wallLines[1].ptSt = MeetWall[j].wallLines[0].ptSt.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For an arc meeting wall on a straight cut wall,
                                            // LineSegmentArcCross is used. Unlike the straight
                                            // case, there is no parallel fallback.
                                            cutPt = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[0]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                        }
                                    }
                                    else
                                    {
                                        // For an arc cut wall, the meeting offset is passed first
                                        // to LineArcCross, and ReCalArc runs after each move.
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[1], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptSt = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[0], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptSt = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                                else
                                {
                                    // Here MeetWall[j] ends at the joint, so equal indices are
                                    // paired, and the parallel fallback snaps to the meeting
                                    // offset's end point instead of its start.
                                    if (!CutWalls[i].axisLine.ifArc)
                                    {
                                        if (!MeetWall[j].axisLine.ifArc)
                                        {
                                            cutPt = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0], 5);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0],
                                                    MeetWall[j].wallLines[0], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[0].ptMid,
                                                        CutWalls[i].wallLines[0].ptSt, 9), MeetWall[j].wallLines[0].ptEnd, 0.01))
                                                        CutWalls[i].wallLines[0].ptSt = MeetWall[j].wallLines[0].ptEnd.EleCopy();
                                                }
                                            }
                                            cutPt1 = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[1], 5);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[1],
                                                    MeetWall[j].wallLines[1], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[1].ptMid,
                                                        CutWalls[i].wallLines[1].ptSt, 9), MeetWall[j].wallLines[1].ptEnd, 0.01))
                                                        CutWalls[i].wallLines[1].ptSt = MeetWall[j].wallLines[1].ptEnd.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For an arc meeting wall ending at the joint,
                                            // LineSegmentArcCross is used with equal-index pairs.
                                            cutPt = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptSt = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[1]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptSt = cutPt1;
                                        }
                                    }
                                    else
                                    {
                                        // For an arc cut wall, LineArcCross is used with
                                        // equal-index pairs, and ReCalArc follows each move.
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[0], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptSt = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[1], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptSt = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                            // With exactly two joined walls, each straight one that is parallel to
                            // the cut wall within 0.01 is squared against it. If the cut wall is
                            // wider, a connector runs from its offset start to the foot on the
                            // meeting wall's offset. Otherwise, one cut offset start is pulled
                            // onto the perpendicular through the other offset start.
                            if (MeetWall.Count == 2)
                            {
                                for (var j = 0; j < MeetWall.Count; j++)
                                {
                                    if (MeetIn[j])
                                    {
                                        // Arcs on either side are skipped, because FootPt and the
                                        // parallel test are only used on straight lines here.
                                        if (!CutWalls[i].axisLine.ifArc && !MeetWall[j].axisLine.ifArc)
                                        {
                                            if (CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1], 0.01))
                                            {
                                                //补墙
                                                if (CutWalls[i].WallType.B > MeetWall[j].WallType.B)
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[1], CutWalls[i].wallLines[0].ptSt);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[0].ptSt, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[1], footPt, 0.01))
                                                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptSt, footPt, 9));
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[0], CutWalls[i].wallLines[1].ptSt);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[1].ptSt, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[0], footPt, 0.01))
                                                            CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptSt, footPt, 9));
                                                    }
                                                }
                                                else
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1].ptSt);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[1].ptSt, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[0], footPt, 0.01))
                                                        CutWalls[i].wallLines[0].ptSt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], CutWalls[i].wallLines[1].ptSt);
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], MeetWall[j].wallLines[0].ptSt);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[0].ptSt, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[1], footPt, 0.01))
                                                            CutWalls[i].wallLines[1].ptSt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], CutWalls[i].wallLines[0].ptSt);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For a meeting wall that ends at the joint, the parallel
                                        // test and the feet use equal indices, and the meeting
                                        // points come from ptEnd.
                                        if (!CutWalls[i].axisLine.ifArc && !MeetWall[j].axisLine.ifArc)
                                        {
                                            if (CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0], 0.01))
                                            {
                                                //补墙
                                                if (CutWalls[i].WallType.B > MeetWall[j].WallType.B)
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[0], CutWalls[i].wallLines[0].ptSt);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[0].ptSt, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[0], footPt, 0.01))
                                                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptSt, footPt, 9));
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[1], CutWalls[i].wallLines[1].ptSt);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[1].ptSt, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[1], footPt, 0.01))
                                                            CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptSt, footPt, 9));
                                                    }
                                                }
                                                else
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0].ptEnd);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[0].ptEnd, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[0], footPt, 0.01))
                                                        CutWalls[i].wallLines[0].ptSt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], CutWalls[i].wallLines[1].ptSt);
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], MeetWall[j].wallLines[1].ptEnd);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[1].ptEnd, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[1], footPt, 0.01))
                                                            CutWalls[i].wallLines[1].ptSt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], CutWalls[i].wallLines[0].ptSt);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    {
                        //判断是否需要柱子剪切
                        for (var j = 0; j < Columns.Count; j++)
                        {
                            // A column can cut this end if its area holds the axis start or either
                            // offset start. The three tests are short-circuited in that order.
                            if (Columns[j].EleArea.IfIn(CutWalls[i].axisLine.ptSt)
                                 || Columns[j].EleArea.IfIn(CutWalls[i].wallLines[0].ptSt)
                                 || Columns[j].EleArea.IfIn(CutWalls[i].wallLines[1].ptSt))
                            {
                                // EleLineCut receives the column, the axis and both offsets, with
                                // true here; the finish-end block passes false. A true result
                                // counts as closing this end.
                                if (SyteNix.GFunc.EleLineCut(Columns[j],
                                        CutWalls[i].axisLine, CutWalls[i].wallLines[0], CutWalls[i].wallLines[1], true))
                                {
                                    ifNew = false;
                                    // The column that cut this end is removed, so it is neither
                                    // tried at the finish end nor used to split the offset lines.
                                    // Setting j past Count ends the loop after the first success,
                                    // since RemoveAt has already shifted the list.
                                    Columns.RemoveAt(j);
                                    j = Columns.Count + 2;
                                }
                            }
                        }
                    }
                    // Only when no joined wall and no column closed this end are the remaining
                    // crossing walls passed to EleLineCut as a list. The arguments are true for
                    // this end and a final false, and the result decides whether a cap is still
                    // needed.
                    if (ifNew)
                    {
                        //墙剪切
                        if (SyteNix.GFunc.EleLineCut(ShearingWall, CutWalls[i].axisLine, CutWalls[i].wallLines[0], CutWalls[i].wallLines[1],
                                                   true, false))
                            ifNew = false;
                    }
                    // No joint, column or crossing wall closed the start end.
                    if (ifNew)
                    {
                        // The end cap is a straight line between the two offset starts. The third
                        // constructor argument, 9, is the same one used for every line this method
                        // builds.
                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptSt, CutWalls[i].wallLines[1].ptSt, 9));
                    }
                }

                #endregion
                #region 剪切端

                //开始
                {
                    // This finish-end block mirrors the start block, using ptEnd throughout.
                    // ShearingWall no longer holds the walls joined at the start, so a short wall
                    // near both ends is joined only at the start.
                    var ifNew = true;
                    // PowerPt is now the axis end. ShearingWall is searched again with the same
                    // rules as at the start.
                    var PowerPt = CutWalls[i].axisLine.ptEnd;
                    // The join distance is the same as at the start: 50 + B / 2, with integer
                    // division.
                    int Meet = CutWalls[i].WallType.B / 2;
                    var MeetWall = new List<GuiWall>();
                    var MeetIn = new List<bool>();
                    // Matched walls are removed as at the start, and MeetIn records whether each
                    // one starts (true) or ends (false) at the joint.
                    for (var j = 0; j < ShearingWall.Count; j++)
                    {
                        if (CyvaZa.GMath.Distance(PowerPt, ShearingWall[j].axisLine.ptSt) < cutParam + Meet)
                        {
                            MeetWall.Add(ShearingWall[j]);
                            MeetIn.Add(true);
                            ShearingWall.RemoveAt(j);
                            j--;
                            continue;
                        }
                        if (CyvaZa.GMath.Distance(PowerPt, ShearingWall[j].axisLine.ptEnd) < cutParam + Meet)
                        {
                            MeetWall.Add(ShearingWall[j]);
                            MeetIn.Add(false);
                            ShearingWall.RemoveAt(j);
                            j--;
                            continue;
                        }
                    }
                    // Any joined wall at this end means no cap is drawn here, but the column step
                    // can still cut the end.
                    if (MeetWall.Count > 0)
                    {
                        ifNew = false;
                        {
                            DbPt cutPt = null, cutPt1 = null;
                            // The index pairing is the reverse of the start end. A meeting wall
                            // that starts at the cut wall's end pairs equal indices, because here
                            // the cut wall's axis arrives at the joint while the meeting wall's
                            // axis leaves it.
                            if (MeetIn[0])
                            {
                                if (!CutWalls[i].axisLine.ifArc)
                                {
                                    // For two straight walls, the offset ends (ptEnd) move to the
                                    // crossings with the equal-index offsets of MeetWall[0].
                                    if (!MeetWall[0].axisLine.ifArc)
                                    {
                                        //偏置线距离调整
                                        {
                                            //偏置线交点求解
                                            cutPt = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[0], MeetWall[0].wallLines[0]);
                                            //剪切偏置线
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            //偏置线交点求解
                                            cutPt1 = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[1], MeetWall[0].wallLines[1]);
                                            //剪切偏置线
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                        }

                                        //补墙法
                                        {
                                            // The column lock test now uses the axis end point.
                                            bool IfLock = false;
                                            foreach (var wall in Columns)
                                                if (wall.EleArea.IfIn(CutWalls[i].axisLine.ptEnd)
                                                    && CyvaZa.GMath.IfPtInPolygon(CutWalls[i].axisLine.ptEnd, wall.ColumnOutPts))
                                                {
                                                    IfLock = true;
                                                    break;
                                                }
                                            // The connectors run from the cut wall's offset ends
                                            // to the meeting wall's offset starts, under the same
                                            // single-wall, no-crossing and wider-wall conditions
                                            // as at the start.
                                            if (!IfLock && MeetWall.Count == 1 && cutPt == null && cutPt1 == null
                                                && CutWalls[i].WallType.B > MeetWall[0].WallType.B)
                                            {
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[0].ptEnd, MeetWall[0].wallLines[0].ptSt, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptEnd, MeetWall[0].wallLines[0].ptSt, 9));
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[1].ptEnd, MeetWall[0].wallLines[1].ptSt, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptEnd, MeetWall[0].wallLines[1].ptSt, 9));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A straight cut wall with an arc meeting wall is trimmed
                                        // only when more than one wall meets here.
                                        if (MeetWall.Count > 1)
                                        {
                                            cutPt = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[0], MeetWall[0].wallLines[0]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[1], MeetWall[0].wallLines[1]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                        }
                                    }
                                }
                                else
                                {
                                    // For an arc cut wall, the meeting offset is passed first and
                                    // equal indices are paired. ReCalArc runs after each move of
                                    // ptEnd.
                                    if (MeetWall.Count > 1)
                                    {
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[0], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[1], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A meeting wall that also ends here is paired by opposite
                                // indices, and connectors go to the meeting offsets' end points.
                                if (!CutWalls[i].axisLine.ifArc)
                                {
                                    if (!MeetWall[0].axisLine.ifArc)
                                    {
                                        //偏置线距离调整
                                        {
                                            //偏置线交点求解
                                            cutPt = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[0], MeetWall[0].wallLines[1]);
                                            //剪切偏置线
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            //偏置线交点求解
                                            cutPt1 = CyvaZa.GMath.LineCrossPt(CutWalls[i].wallLines[1], MeetWall[0].wallLines[0]);
                                            //剪切偏置线
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                        }

                                        //补墙法
                                        {
                                            bool IfLock = false;
                                            foreach (var wall in Columns)
                                                if (wall.EleArea.IfIn(CutWalls[i].axisLine.ptEnd)
                                                    && CyvaZa.GMath.IfPtInPolygon(CutWalls[i].axisLine.ptEnd, wall.ColumnOutPts))
                                                {
                                                    IfLock = true;
                                                    break;
                                                }
                                            if (!IfLock && MeetWall.Count == 1 && cutPt == null && cutPt1 == null
                                                && CutWalls[i].WallType.B > MeetWall[0].WallType.B)
                                            {
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[0].ptEnd, MeetWall[0].wallLines[1].ptEnd, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptEnd, MeetWall[0].wallLines[1].ptEnd, 9));
                                                if (!CyvaZa.GMath.IfOverlap(CutWalls[i].wallLines[1].ptEnd, MeetWall[0].wallLines[0].ptEnd, 5))
                                                    CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptEnd, MeetWall[0].wallLines[0].ptEnd, 9));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For an arc meeting wall with opposite-index pairs,
                                        // trimming happens only when more than one wall meets
                                        // here.
                                        if (MeetWall.Count > 1)
                                        {
                                            cutPt = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[0], MeetWall[0].wallLines[1]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineArcCross(CutWalls[i].wallLines[1], MeetWall[0].wallLines[0]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                        }
                                    }
                                }
                                else
                                {
                                    // For an arc cut wall with opposite-index pairs, ReCalArc
                                    // follows each move.
                                    if (MeetWall.Count > 1)
                                    {
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[1], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[0].wallLines[0], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                            // As at the start, each later joined wall replaces the offset ends
                            // whenever it yields a crossing, so the last successful wall decides.
                            for (var j = 1; j < MeetWall.Count; j++)
                            {
                                if (MeetIn[j])
                                {
                                    if (!CutWalls[i].axisLine.ifArc)
                                    {
                                        if (!MeetWall[j].axisLine.ifArc)
                                        {
                                            // When MeetWall[j] starts here, equal indices are
                                            // paired. The parallel fallback snaps to the meeting
                                            // offset's start if that point lies between the cut
                                            // offset's midpoint and its end.
                                            cutPt = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0], 5);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0],
                                                    MeetWall[j].wallLines[0], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[0].ptMid,
                                                        CutWalls[i].wallLines[0].ptEnd, 9), MeetWall[j].wallLines[0].ptSt, 0.01))
                                                        CutWalls[i].wallLines[0].ptEnd = MeetWall[j].wallLines[0].ptSt.EleCopy();
                                                }
                                            }
                                            cutPt1 = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[1], 5);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[1],
                                                    MeetWall[j].wallLines[1], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[1].ptMid,
                                                       CutWalls[i].wallLines[1].ptEnd, 9), MeetWall[j].wallLines[1].ptSt, 0.01))
                                                        CutWalls[i].wallLines[1].ptEnd = MeetWall[j].wallLines[1].ptSt.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For an arc meeting wall, LineSegmentArcCross is used
                                            // with equal-index pairs and no parallel fallback.
                                            cutPt = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[1]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                        }
                                    }
                                    else
                                    {
                                        // For an arc cut wall, LineArcCross is used with the
                                        // meeting offset first, followed by ReCalArc.
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[0], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[1], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                                else
                                {
                                    // When MeetWall[j] ends here, opposite indices are paired, and
                                    // the parallel fallback checks the meeting offset's end point.
                                    if (!CutWalls[i].axisLine.ifArc)
                                    {
                                        if (!MeetWall[j].axisLine.ifArc)
                                        {
                                            cutPt = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1], 5);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0],
                                                    MeetWall[j].wallLines[1], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[0].ptMid,
                                                        CutWalls[i].wallLines[0].ptEnd, 9), MeetWall[j].wallLines[1].ptEnd, 0.01))
                                                        CutWalls[i].wallLines[0].ptEnd = MeetWall[j].wallLines[1].ptEnd.EleCopy();
                                                }
                                            }
                                            cutPt1 = CyvaZa.GMath.Line_SegmentCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[0], 5);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                            else
                                            {
                                                if (MeetWall.Count == 2 && CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[1],
                                                    MeetWall[j].wallLines[0], 0.01))
                                                {
                                                    if (CyvaZa.GMath.IfOn(new DbLine(CutWalls[i].wallLines[1].ptMid,
                                                        CutWalls[i].wallLines[1].ptEnd, 9), MeetWall[j].wallLines[0].ptEnd, 0.01))
                                                        CutWalls[i].wallLines[1].ptEnd = MeetWall[j].wallLines[0].ptEnd.EleCopy();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For an arc meeting wall ending here,
                                            // LineSegmentArcCross is used with opposite-index
                                            // pairs.
                                            cutPt = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1]);
                                            if (cutPt != null) CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            cutPt1 = CyvaZa.GMath.LineSegmentArcCross(CutWalls[i].wallLines[1], MeetWall[j].wallLines[0]);
                                            if (cutPt1 != null) CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                        }
                                    }
                                    else
                                    {
                                        // For an arc cut wall with opposite-index pairs,
                                        // LineArcCross is followed by ReCalArc.
                                        cutPt = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[1], CutWalls[i].wallLines[0]);
                                        if (cutPt != null)
                                        {
                                            CutWalls[i].wallLines[0].ptEnd = cutPt;
                                            CutWalls[i].wallLines[0].ReCalArc();
                                        }
                                        cutPt1 = CyvaZa.GMath.LineArcCross(MeetWall[j].wallLines[0], CutWalls[i].wallLines[1]);
                                        if (cutPt1 != null)
                                        {
                                            CutWalls[i].wallLines[1].ptEnd = cutPt1;
                                            CutWalls[i].wallLines[1].ReCalArc();
                                        }
                                    }
                                }
                            }
                            // This squaring step for exactly two joined walls mirrors the start
                            // end, but works on offset end points.
                            if (MeetWall.Count == 2)
                            {
                                for (var j = 0; j < MeetWall.Count; j++)
                                {
                                    if (MeetIn[j])
                                    {
                                        if (!CutWalls[i].axisLine.ifArc && !MeetWall[j].axisLine.ifArc)
                                        {
                                            if (CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0], 0.01))
                                            {
                                                //补墙
                                                if (CutWalls[i].WallType.B > MeetWall[j].WallType.B)
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[0], CutWalls[i].wallLines[0].ptEnd);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[0].ptEnd, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[0], footPt, 0.01))
                                                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptEnd, footPt, 9));
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[1], CutWalls[i].wallLines[1].ptEnd);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[1].ptEnd, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[1], footPt, 0.01))
                                                            CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptEnd, footPt, 9));
                                                    }
                                                }
                                                else
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0].ptSt);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[0].ptSt, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[0], footPt, 0.01))
                                                        CutWalls[i].wallLines[0].ptEnd = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], CutWalls[i].wallLines[1].ptEnd);
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], MeetWall[j].wallLines[1].ptSt);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[1].ptSt, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[1], footPt, 0.01))
                                                            CutWalls[i].wallLines[1].ptEnd = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], CutWalls[i].wallLines[0].ptEnd);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!CutWalls[i].axisLine.ifArc && !MeetWall[j].axisLine.ifArc)
                                        {
                                            if (CyvaZa.GMath.IfParallel(CutWalls[i].wallLines[0], MeetWall[j].wallLines[0], 0.01))
                                            {
                                                //补墙
                                                if (CutWalls[i].WallType.B > MeetWall[j].WallType.B)
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[1], CutWalls[i].wallLines[0].ptEnd);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[0].ptEnd, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[1], footPt, 0.01))
                                                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptEnd, footPt, 9));
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(MeetWall[j].wallLines[0], CutWalls[i].wallLines[1].ptEnd);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, CutWalls[i].wallLines[1].ptEnd, 5) && CyvaZa.GMath.IfOn(MeetWall[j].wallLines[0], footPt, 0.01))
                                                            CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptEnd, footPt, 9));
                                                    }
                                                }
                                                else
                                                {
                                                    var footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], MeetWall[j].wallLines[1].ptEnd);
                                                    if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[1].ptEnd, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[0], footPt, 0.01))
                                                        CutWalls[i].wallLines[0].ptEnd = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[0], CutWalls[i].wallLines[1].ptEnd);
                                                    else
                                                    {
                                                        footPt = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], MeetWall[j].wallLines[0].ptEnd);
                                                        if (!CyvaZa.GMath.IfOverlap(footPt, MeetWall[j].wallLines[0].ptEnd, 5) && CyvaZa.GMath.IfOn(CutWalls[i].wallLines[1], footPt, 0.01))
                                                            CutWalls[i].wallLines[1].ptEnd = CyvaZa.GMath.FootPt(CutWalls[i].wallLines[1], CutWalls[i].wallLines[0].ptEnd);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    {
                        //判断是否需要柱子剪切
                        for (var j = 0; j < Columns.Count; j++)
                        {
                            // A column cuts the finish end if its area holds the axis end or
                            // either offset end.
                            if (Columns[j].EleArea.IfIn(CutWalls[i].axisLine.ptEnd)
                                 || Columns[j].EleArea.IfIn(CutWalls[i].wallLines[0].ptEnd)
                                 || Columns[j].EleArea.IfIn(CutWalls[i].wallLines[1].ptEnd))
                            {
                                // This is the same call as at the start, but with false as the
                                // last argument.
                                if (SyteNix.GFunc.EleLineCut(Columns[j],
                                        CutWalls[i].axisLine, CutWalls[i].wallLines[0], CutWalls[i].wallLines[1], false))
                                {
                                    ifNew = false;
                                    // Removing the column keeps it out of the offset-splitting
                                    // step that follows.
                                    Columns.RemoveAt(j);
                                    j = Columns.Count + 2;
                                }
                            }
                        }
                    }
                    // The remaining crossing walls are passed with false for this end, and only
                    // when nothing else closed it.
                    if (ifNew)
                    {
                        //墙剪切
                        if (SyteNix.GFunc.EleLineCut(ShearingWall, CutWalls[i].axisLine, CutWalls[i].wallLines[0], CutWalls[i].wallLines[1],
                                                   false, false))
                            ifNew = false;
                    }
                    if (ifNew)
                    {
                        // The end cap joins the two offset ends.
                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptEnd, CutWalls[i].wallLines[1].ptEnd, 9));
                    }
                }

                #endregion
                #region 左偏置单独处理
                {
                    var Pts = new List<ExtPt>();
                    //处理左偏置线
                    for (var j = 0; j < Columns.Count; j++)
                    {
                        DbPt ptFirst = null, ptSecond = null;
                        CyvaZa.GMath.GetCroPt(Columns[j], CutWalls[i].wallLines[0], out ptFirst, out ptSecond);
                        if (ptFirst != null && ptSecond != null)
                        {
                            // Both points of a pair get the same third argument, which is
                            // Pts.Count before either point is added.
                            var cutPt = new ExtPt(ptFirst, CyvaZa.GMath.Distance(ptFirst, CutWalls[i].wallLines[0].ptSt),
                                Pts.Count);
                            var cutPt1 = new ExtPt(ptSecond, CyvaZa.GMath.Distance(ptSecond, CutWalls[i].wallLines[0].ptSt),
                                Pts.Count);
                            Pts.Add(cutPt);
                            Pts.Add(cutPt1);
                        }
                    }
                    for (var j = 0; j < ShearingWall.Count; j++)
                    {
                        var cutPt = CyvaZa.GMath.LiSegmentCross(CutWalls[i].wallLines[0], ShearingWall[j].wallLines[0], 5);
                        var cutPt1 = CyvaZa.GMath.LiSegmentCross(CutWalls[i].wallLines[0], ShearingWall[j].wallLines[1], 5);
                        if (cutPt != null && cutPt1 != null)
                        {
                            bool IfIn1 = false;
                            // A wall is skipped if either crossing lies on a segment between an
                            // existing pair. k advances by two per pass (once in the body and once
                            // in the header), so only the pairs (0,1), (2,3) and so on are tested,
                            // in the order they were added; with four points, k takes the values 0
                            // and 2.
                            for (var k = 0; k < Pts.Count - 1; k++)
                            {
                                if (CyvaZa.GMath.IfOn(new DbLine((DbPt)Pts[k], (DbPt)Pts[k + 1], 9), cutPt, 0.01)
                                    || CyvaZa.GMath.IfOn(new DbLine((DbPt)Pts[k], (DbPt)Pts[k + 1], 9), cutPt1, 0.01))
                                {
                                    IfIn1 = true;
                                    k = Pts.Count;
                                    continue;
                                }
                                k++;
                            }
                            if (!IfIn1)
                            {
                                var extPt = new ExtPt(cutPt, CyvaZa.GMath.Distance(cutPt, CutWalls[i].wallLines[0].ptSt), Pts.Count);
                                var extPt1 = new ExtPt(cutPt1, CyvaZa.GMath.Distance(cutPt1, CutWalls[i].wallLines[0].ptSt), Pts.Count);
                                Pts.Add(extPt);
                                Pts.Add(extPt1);
                            }
                        }
                    }
                    // With no points, the else branch adds the wallLines[0] object itself to Lines
                    // rather than a new line, so the pen index set below is also set on that
                    // offset.
                    if (Pts.Count > 0)
                    {
                        // Sorting by distance orders the points along the offset, and the lines
                        // bridge the gaps between pairs. With points at 300 and 500, the lines run
                        // from the start to 300 and from 500 to the end. With 300, 500, 1200 and
                        // 1400, they run start–300, 500–1200 and 1400–end.
                        Pts.Sort((a, b) => a.Dist.CompareTo(b.Dist));
                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[0].ptSt, (DbPt)Pts[0], 9));
                        // j steps by two, drawing Pts[1]–Pts[2], Pts[3]–Pts[4] and so on. With
                        // only two points, the loop body does not run.
                        for (var j = 1; j < Pts.Count - 1; j++)
                        {
                            CutWalls[i].Lines.Add(new DbLine((DbPt)Pts[j], (DbPt)Pts[j + 1], 9));
                            j++;
                        }
                        // The last piece runs from the farthest point to the offset's end.
                        CutWalls[i].Lines.Add(new DbLine((DbPt)Pts[Pts.Count - 1], CutWalls[i].wallLines[0].ptEnd, 9));
                    }
                    else CutWalls[i].Lines.Add(CutWalls[i].wallLines[0]);
                    Pts.Clear();
                    //处理右偏置线
                    for (var j = 0; j < Columns.Count; j++)
                    {
                        DbPt ptFirst = null, ptSecond = null;
                        CyvaZa.GMath.GetCroPt(Columns[j], CutWalls[i].wallLines[1], out ptFirst, out ptSecond);
                        if (ptFirst != null && ptSecond != null)
                        {
                            var cutPt = new ExtPt(ptFirst, CyvaZa.GMath.Distance(ptFirst, CutWalls[i].wallLines[1].ptSt),
                                Pts.Count);
                            var cutPt1 = new ExtPt(ptSecond, CyvaZa.GMath.Distance(ptSecond, CutWalls[i].wallLines[1].ptSt),
                                Pts.Count);
                            Pts.Add(cutPt);
                            Pts.Add(cutPt1);
                        }
                    }
                    for (var j = 0; j < ShearingWall.Count; j++)
                    {
                        var cutPt = CyvaZa.GMath.LiSegmentCross(CutWalls[i].wallLines[1], ShearingWall[j].wallLines[0], 5);
                        var cutPt1 = CyvaZa.GMath.LiSegmentCross(CutWalls[i].wallLines[1], ShearingWall[j].wallLines[1], 5);
                        if (cutPt != null && cutPt1 != null)
                        {
                            bool IfIn1 = false;
                            for (var k = 0; k < Pts.Count - 1; k++)
                            {
                                if (CyvaZa.GMath.IfOn(new DbLine((DbPt)Pts[k], (DbPt)Pts[k + 1], 9), cutPt, 0.01)
                                    || CyvaZa.GMath.IfOn(new DbLine((DbPt)Pts[k], (DbPt)Pts[k + 1], 9), cutPt1, 0.01))
                                {
                                    IfIn1 = true;
                                    k = Pts.Count;
                                    continue;
                                }
                                k++;
                            }
                            if (!IfIn1)
                            {
                                var extPt = new ExtPt(cutPt, CyvaZa.GMath.Distance(cutPt, CutWalls[i].wallLines[1].ptSt), Pts.Count);
                                var extPt1 = new ExtPt(cutPt1, CyvaZa.GMath.Distance(cutPt1, CutWalls[i].wallLines[1].ptSt), Pts.Count);
                                Pts.Add(extPt);
                                Pts.Add(extPt1);
                            }
                        }
                    }
                    if (Pts.Count > 0)
                    {
                        Pts.Sort((a, b) => a.Dist.CompareTo(b.Dist));
                        CutWalls[i].Lines.Add(new DbLine(CutWalls[i].wallLines[1].ptSt, (DbPt)Pts[0], 9));
                        for (var j = 1; j < Pts.Count - 1; j++)
                        {
                            CutWalls[i].Lines.Add(new DbLine((DbPt)Pts[j], (DbPt)Pts[j + 1], 9));
                            j++;
                        }
                        CutWalls[i].Lines.Add(new DbLine((DbPt)Pts[Pts.Count - 1], CutWalls[i].wallLines[1].ptEnd, 9));
                    }
                    else CutWalls[i].Lines.Add(CutWalls[i].wallLines[1]);
                }
                #endregion
                // WallRec(true) runs after Lines is complete and before the pen indices are set.
                CutWalls[i].WallRec(true);

                //判断剪切的墙内是否有吊顶
                for (var j = 0; j < CutWalls[i].Lines.Count; j++)
                {
                    // Every line starts at pen index 1 and switches to 4 (followed by GetPIndex)
                    // when its midpoint lies inside the outline of a crossing plate that is not a
                    // hole, has PlateType.B above zero, and has an Offset of at least TopStOffset
                    // and not below TopEndOffset.
                    CutWalls[i].Lines[j].penIndex = 1;
                    for (var k = 0; k < Plates.Count; k++)
                    {
                        if (!Plates[k].IfHole && Plates[k].PlateType.B > 0 && Plates[k].Offset >= CutWalls[i].TopStOffset
                            && !(Plates[k].Offset < CutWalls[i].TopEndOffset) && CyvaZa.GMath.IfPtInPolygon(CutWalls[i].Lines[j].ptMid, Plates[k].plateOutPts))
                        {
                            CutWalls[i].Lines[j].penIndex = 4;
                            CutWalls[i].Lines[j].GetPIndex();
                            // Setting k past Count stops the search at the first matching plate,
                            // so GetPIndex runs at most once per line.
                            k = Plates.Count + 2;
                        }
                    }
                }
            }
        }
    }
}
