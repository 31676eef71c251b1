/*
 * Builds plan outlines (DbRegion loops of DbLine) for single footings, strip footings and base
 * pits, and decides which part of the overlap between two regions gets cut. Each footing starts as
 * a four-corner rectangle: single footings and pits take their size and angle around ConPts[0],
 * and strip footings take their width either side of the axis ConPts[0]→ConPts[1]. Non-deleted
 * GuiBasePlate elements in the active 2D view whose area crosses the footing's area decide the
 * shape. With such plates, the rectangle is offset by a slope run taken from a height difference
 * and SlopeAng, giving a bottom face plus four side quads, or just the offset ring. Without
 * plates, the top rectangle at Level·1000 is used. CutBasePlateOutReg compares the heights of two
 * regions' planes over their overlap and appends pieces to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EBCore;
using GuiDB;
using CyvaZa;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 利用数据库中坑及其下的新建基坑切割轮廓
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="zMin"></param>
        /// <param name="zMax"></param>
        /// <param name="regT"></param>
        /// <param name="regCutList"></param>
        /// <param name="regSolid"></param>
        public static void CutBasePlateOutReg(DbRegion reg, double zMin, double zMax, DbRegion regT, ref List<DbRegion> regCutList, ref DbRegion regSolid)
        {
            // Only the part of reg that lies inside regT is judged; with no overlap the method
            // leaves regCutList and regSolid untouched.
            DbRegion regOver = GMath.GetOverlapRegion(reg, regT);
            if (regOver != null && regOver.Loops.Count > 0)
            {
                //求出数据库加进来坑的最小最大高度
                double zTMin = regT.Loops[0].Lines[0].ptSt.Z, zTMax = regT.Loops[0].Lines[0].ptSt.Z;
                // zTMin and zTMax are seeded from the first line's start point and then widened
                // over the start point of every line in every loop of regT.
                foreach (DbLoop loop in regT.Loops)
                {
                    foreach (DbLine line in loop.Lines)
                    {
                        zTMin = Math.Min(zTMin, line.ptSt.Z);
                        zTMax = Math.Max(zTMax, line.ptSt.Z);
                    }
                }
                //barcket1是数据库里新建的坑的区域，bracket2是咱们想要切坑的区域
                if (Math.Abs(zMin - zMax) < 1e-3 && Math.Abs(zTMin - zTMax) < 1e-3)
                {
                    // Both regions are level (spread under 1e-3). When reg sits more than 1e-6
                    // above regT the whole overlap is cut; e.g. zMin 0 and zTMin −500 differ by
                    // 500, so regOver goes to regCutList.
                    if (zMin - zTMin > 1e-6)//要让bracket2切的区域更大，则切削区域为重叠区域
                    {
                        regCutList.Add(regOver);
                    }
                    else if (Math.Abs(zMin - zTMin) < 1e-6)
                    {
                        // Equal heights within 1e-6 make the overlap the solid region instead;
                        // when reg lies lower than regT nothing is recorded.
                        regSolid = regOver;
                    }
                }
                else
                {
                    //算找到比较bracket1和bracket2的平面方程高度
                    List<double> planeEquation1 = GMath.GetPlaneEquation(reg);
                    // Both plane lists are read as [a, b, c, d], with height evaluated everywhere
                    // below as z = −(a·x + b·y + d); index 2 is never read.
                    List<double> planeEquation2 = GMath.GetPlaneEquation(regT);
                    // Equal a and b mean equal slope in x and in y, so the planes never cross in
                    // plan and one comparison of d decides for the whole overlap.
                    if (Math.Abs(planeEquation1[0] - planeEquation2[0]) < 1e-9 && Math.Abs(planeEquation1[1] - planeEquation2[1]) < 1e-9)
                    {
                        //两平面平行或重合，没有交线，按高度比较整个重叠区域
                        if (-(planeEquation1[3] - planeEquation2[3]) > -1e-6)
                        {
                            // The test −(d1 − d2) > −1e-6 equals z1 − z2 at any point, so the
                            // overlap is cut when reg's plane is at or above regT's; e.g. d1 =
                            // −100 and d2 = 0 give 100, and regOver is added.
                            regCutList.Add(regOver);
                        }
                        // Returning here keeps the crossing-line math below, which divides by the
                        // coefficient differences, from running when those differences are zero.
                        return;
                    }
                    // Otherwise the planes meet where (a1 − a2)·x + (b1 − b2)·y + (d1 − d2) = 0;
                    // two plan points on that line form ln, the cutting line.
                    DbPt pt1, pt2;
                    // With equal b the crossing is x = −(d1 − d2)/(a1 − a2), parallel to the y
                    // axis, so pt1 and pt2 share that x at y = 0 and y = 10000; e.g. a1 − a2 = 0.5
                    // and d1 − d2 = −1000 give x = 2000.
                    if (Math.Abs(planeEquation1[1] - planeEquation2[1]) < 1e-9)
                    {
                        double x = -(planeEquation1[3] - planeEquation2[3]) / (planeEquation1[0] - planeEquation2[0]);
                        pt1 = new DbPt(x, 0);
                        pt2 = new DbPt(x, 10000);
                    }
                    else
                    {
                        double x = -(planeEquation1[3] - planeEquation2[3]) / (planeEquation1[0] - planeEquation2[0]);
                        // Here y is solved at x = 0 and at x = 10000 from y = −((a1 − a2)·x + (d1
                        // − d2))/(b1 − b2); e.g. a1 − a2 = 0, b1 − b2 = 1 and d1 − d2 = −300 give
                        // a horizontal line at y = 300.
                        pt1 = new DbPt(0, -(planeEquation1[3] - planeEquation2[3]) / (planeEquation1[1] - planeEquation2[1]));
                        pt2 = new DbPt(10000, -((planeEquation1[0] - planeEquation2[0]) * 10000 + (planeEquation1[3] - planeEquation2[3])) / (planeEquation1[1] - planeEquation2[1]));
                    }
                    DbLine ln = new DbLine(pt1, pt2, 9);
                    // regOver is split along ln, and the first two results are taken as the pieces
                    // on either side; a side with no area yields a piece with no loops.
                    List<DbRegion> regStList1 = GMath.LineCutRegion(regOver, ln);
                    DbRegion reg1 = regStList1[0];
                    DbRegion reg2 = regStList1[1];
                    if (reg1.Loops.Count >= 1 && reg2.Loops.Count >= 1)
                    {
                        // Points 1000 off ln on each side sample the planes; the choices below
                        // pair reg1 with the lnOffset1 side and reg2 with the lnOffset2 side.
                        DbLine lnOffset1 = GMath.LineOffset(ln, true, 1000);
                        DbLine lnOffset2 = GMath.LineOffset(ln, false, 1000);
                        double z1 = -(planeEquation1[0] * lnOffset1.ptMid.X + planeEquation1[1] * lnOffset1.ptMid.Y + planeEquation1[3]);
                        double z2 = -(planeEquation1[0] * lnOffset2.ptMid.X + planeEquation1[1] * lnOffset2.ptMid.Y + planeEquation1[3]);
                        // When reg's plane is lower at the lnOffset1 sample than at the lnOffset2
                        // sample, reg2 is cut, and when higher, reg1; e.g. z1 = 100 and z2 = 300
                        // give −200 and add reg2.
                        if (z1 - z2 < -1e-6)
                        {
                            regCutList.Add(reg2);
                        }
                        else if (z1 - z2 > 1e-6)
                        {

                            regCutList.Add(reg1);

                        }
                        else
                        {
                            // If reg's plane has the same height on both sides, regT's plane
                            // decides with the opposite pairing: regT lower at the lnOffset1
                            // sample adds reg1, higher adds reg2, and equal heights add nothing.
                            double z3 = -(planeEquation2[0] * lnOffset1.ptMid.X + planeEquation2[1] * lnOffset1.ptMid.Y + planeEquation2[3]);
                            double z4 = -(planeEquation2[0] * lnOffset2.ptMid.X + planeEquation2[1] * lnOffset2.ptMid.Y + planeEquation2[3]);
                            if (z3 - z4 < -1e-6)
                            {
                                regCutList.Add(reg1);
                            }
                            else if (z3 - z4 > 1e-6)
                            {

                                regCutList.Add(reg2);

                            }
                        }
                    }
                    else if (reg1.Loops.Count >= 1 && reg2.Loops.Count == 0)
                    {
                        // Only one side of ln holds part of the overlap. The average of its first
                        // loop's start points is the sample point, e.g. corners (0,0), (0,10),
                        // (10,10), (10,0) give (5,5), and the piece is cut when reg's plane there
                        // is at or above regT's within 1e-6.
                        double x = 0, y = 0;
                        foreach (DbLine l in reg1.Loops[0].Lines)
                        {
                            x += l.ptSt.X;
                            y += l.ptSt.Y;
                        }
                        x = x / reg1.Loops[0].Lines.Count;
                        y = y / reg1.Loops[0].Lines.Count;
                        double z1 = -(planeEquation1[0] * x + planeEquation1[1] * y + planeEquation1[3]);
                        double z2 = -(planeEquation2[0] * x + planeEquation2[1] * y + planeEquation2[3]);
                        if (z1 - z2 > -1e-6)
                        {
                            regCutList.Add(reg1);
                        }
                    }
                    else if (reg1.Loops.Count == 0 && reg2.Loops.Count >= 1)
                    {
                        // Mirror of the case above for a piece lying wholly on the reg2 side; when
                        // both pieces have no loops nothing is added.
                        double x = 0, y = 0;
                        foreach (DbLine l in reg2.Loops[0].Lines)
                        {
                            x += l.ptSt.X;
                            y += l.ptSt.Y;
                        }
                        x = x / reg2.Loops[0].Lines.Count;
                        y = y / reg2.Loops[0].Lines.Count;
                        double z1 = -(planeEquation1[0] * x + planeEquation1[1] * y + planeEquation1[3]);
                        double z2 = -(planeEquation2[0] * x + planeEquation2[1] * y + planeEquation2[3]);
                        if (z1 - z2 > -1e-6)
                        {
                            regCutList.Add(reg2);
                        }
                    }
                }
            }

        }

        public static List<DbPt> GetSingleBaseInPts(GuiSingleBase gBase)
        {
            // Level is scaled by 1000 before H1 is subtracted, so every corner sits at Level·1000
            // − H1; e.g. Level 1.5 and H1 800 give z = 700.
            double z = gBase.Level * 1000 - gBase.H1;
            List<DbPt> pts = new List<DbPt>();
            // Corners are taken around ConPts[0], with S1 along x and B1 along y, in the order
            // (−,−), (−,+), (+,+), (+,−). E.g. S1 2000 and B1 1000 about the origin give
            // (−1000,−500), (−1000,500), (1000,500), (1000,−500). GetSingleBaseLines builds its
            // side faces from this index order.
            pts.Add(gBase.ConPts[0].Move(-gBase.S1 / 2, -gBase.B1 / 2));
            pts.Add(gBase.ConPts[0].Move(-gBase.S1 / 2, (gBase.B1 / 2)));
            pts.Add(gBase.ConPts[0].Move((gBase.S1 / 2), gBase.B1 / 2));
            pts.Add(gBase.ConPts[0].Move((gBase.S1 / 2), -gBase.B1 / 2));
            // Ang is in degrees and is converted to radians for RotateSelf, which turns each
            // corner in the list about ConPts[0]; a zero angle skips the rotation.
            if (gBase.Ang != 0)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    pts[i].RotateSelf(gBase.ConPts[0], gBase.Ang / 180.0 * Math.PI);
                }
            }
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i].Z = z;
            }
            return pts;
        }

        /// <summary>
        /// Fills regs with the faces of a single footing: one top rectangle when no base plate
        /// overlaps it, otherwise five regions, the bottom at Level·1000 − H1 first and then the
        /// four sloped side faces.
        /// </summary>
        public static void GetSingleBaseLines(EBDB EbDb, GuiSingleBase gBase, out List<DbRegion> regs)
        {
            List<GuiBasePlate> gBasePlates = new List<GuiBasePlate>();
            // Candidate plates are each GuiBasePlate in the active 2D view that is not flagged
            // deleted and whose EleArea crosses the footing's EleArea.
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel)
                {
                    continue;
                }
                if (!ele.EleArea.IfCross(gBase.EleArea))
                {
                    continue;
                }
                if (ele is GuiBasePlate)
                {
                    gBasePlates.Add(ele as GuiBasePlate);
                }
            }
            if (gBasePlates.Count == 0)
            {
                // With no plate, the top rectangle at Level·1000 becomes the whole result, so regs
                // then holds a single region.
                GetSingleBaseTopLines(EbDb, gBase, out regs);
            }
            else
            {
                List<DbLine> lines = new List<DbLine>();
                List<DbPt> inPts = GetSingleBaseInPts(gBase);
                // The bottom loop joins consecutive corners and then closes by joining the last
                // corner back to the first.
                for (int i = 0; i < inPts.Count - 1; i++)
                {
                    lines.Add(new DbLine(inPts[i].EleCopy(), inPts[i + 1].EleCopy(), 9));
                }
                lines.Add(new DbLine(inPts[inPts.Count - 1].EleCopy(), inPts[0].EleCopy(), 9));
                //1、先求出齿坑的外轮廓腰线
                double topLev1 = gBase.Level * 1000 - gBase.H1;
                // Of all overlapping plates, the highest underside (Level·1000 − Thickness) is
                // kept as bottomLev1, seeded from the first plate.
                double bottomLev1 = gBasePlates[0].Level * 1000 - gBasePlates[0].Thickness;
                foreach (GuiBasePlate gPlate in gBasePlates)
                {
                    bottomLev1 = Math.Max(bottomLev1, gPlate.Level * 1000 - gPlate.Thickness);
                }
                // The corners are offset by the height difference times tan(90° − SlopeAng); e.g.
                // a difference of 1000 gives 1000 at SlopeAng 45 and about 577 at 60. A bottomLev1
                // below topLev1 makes the distance negative.
                List<DbPt> offsetInPts1 = GMath.GetOffsetPts(inPts, (bottomLev1 - topLev1) * Math.Tan((90 - gBase.SlopeAng) * Math.PI / 180), true);
                // The offset corners are moved to bottomLev1, so each side face spans from
                // Level·1000 − H1 at the inner edge to bottomLev1 at the outer edge.
                for (int i = 0; i < offsetInPts1.Count; i++)
                {
                    offsetInPts1[i].Z = bottomLev1;
                }

                //1、2、3、4层是内侧和简易坑连接的四个面
                List<DbLine> lines1 = new List<DbLine>();
                // Each side face is a quad of offset corners i and i+1 followed by inner corners
                // i+1 and i, so its loop runs back along the inner edge; matching the two lists by
                // index relies on GetOffsetPts keeping the corner order of inPts.
                List<DbPt> pts1 = new List<DbPt>();
                pts1.Add(offsetInPts1[0].EleCopy());
                pts1.Add(offsetInPts1[1].EleCopy());
                pts1.Add(inPts[1].EleCopy());
                pts1.Add(inPts[0].EleCopy());
                for (int i = 0; i < pts1.Count - 1; i++)
                {
                    lines1.Add(new DbLine(pts1[i].EleCopy(), pts1[i + 1].EleCopy(), 9));
                }
                lines1.Add(new DbLine(pts1[pts1.Count - 1].EleCopy(), pts1[0].EleCopy(), 9));

                List<DbLine> lines2 = new List<DbLine>();
                List<DbPt> pts2 = new List<DbPt>();
                pts2.Add(offsetInPts1[1].EleCopy());
                pts2.Add(offsetInPts1[2].EleCopy());
                pts2.Add(inPts[2].EleCopy());
                pts2.Add(inPts[1].EleCopy());
                for (int i = 0; i < pts2.Count - 1; i++)
                {
                    lines2.Add(new DbLine(pts2[i].EleCopy(), pts2[i + 1].EleCopy(), 9));
                }
                lines2.Add(new DbLine(pts2[pts2.Count - 1].EleCopy(), pts2[0].EleCopy(), 9));

                List<DbLine> lines3 = new List<DbLine>();
                List<DbPt> pts3 = new List<DbPt>();
                pts3.Add(offsetInPts1[2].EleCopy());
                pts3.Add(offsetInPts1[3].EleCopy());
                pts3.Add(inPts[3].EleCopy());
                pts3.Add(inPts[2].EleCopy());
                for (int i = 0; i < pts3.Count - 1; i++)
                {
                    lines3.Add(new DbLine(pts3[i].EleCopy(), pts3[i + 1].EleCopy(), 9));
                }
                lines3.Add(new DbLine(pts3[pts3.Count - 1].EleCopy(), pts3[0].EleCopy(), 9));


                List<DbLine> lines4 = new List<DbLine>();
                List<DbPt> pts4 = new List<DbPt>();
                // The fourth face wraps from corner 3 back to corner 0, closing the ring of sides.
                pts4.Add(offsetInPts1[3].EleCopy());
                pts4.Add(offsetInPts1[0].EleCopy());
                pts4.Add(inPts[0].EleCopy());
                pts4.Add(inPts[3].EleCopy());
                for (int i = 0; i < pts4.Count - 1; i++)
                {
                    lines4.Add(new DbLine(pts4[i].EleCopy(), pts4[i + 1].EleCopy(), 9));
                }
                lines4.Add(new DbLine(pts4[pts4.Count - 1].EleCopy(), pts4[0].EleCopy(), 9));

                // Order in regs is the bottom first, then the sides over edges 0–1, 1–2, 2–3 and
                // 3–0.
                regs = new List<DbRegion>() { new DbRegion(new DbLoop(lines)), new DbRegion(new DbLoop(lines1)), new DbRegion(new DbLoop(lines2)), new DbRegion(new DbLoop(lines3)), new DbRegion(new DbLoop(lines4))};
            }
        }

        /// <summary>
        /// 计算外轮廓线
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="gBase"></param>
        /// <returns></returns>
        public static DbRegion GetSingleBaseOutRegion(EBDB EbDb, GuiSingleBase gBase)
        {
            // The plate scan repeats the filter in GetSingleBaseLines, so both methods agree on
            // whether a sloped ring exists.
            List<GuiBasePlate> gBasePlates = new List<GuiBasePlate>();
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel)
                {
                    continue;
                }
                if (!ele.EleArea.IfCross(gBase.EleArea))
                {
                    continue;
                }
                if (ele is GuiBasePlate)
                {
                    gBasePlates.Add(ele as GuiBasePlate);
                }
            }
            List<DbLine> lines = new List<DbLine>();
            List<DbPt> inPts = new List<DbPt>();
            // Corners are built as in GetSingleBaseInPts, but no Z level is assigned here.
            inPts.Add(gBase.ConPts[0].Move(-gBase.S1 / 2, -gBase.B1 / 2));
            inPts.Add(gBase.ConPts[0].Move(-gBase.S1 / 2, (gBase.B1 / 2)));
            inPts.Add(gBase.ConPts[0].Move((gBase.S1 / 2), gBase.B1 / 2));
            inPts.Add(gBase.ConPts[0].Move((gBase.S1 / 2), -gBase.B1 / 2));
            if (gBase.Ang != 0)
            {
                for (int i = 0; i < inPts.Count; i++)
                {
                    inPts[i].RotateSelf(gBase.ConPts[0], gBase.Ang / 180.0 * Math.PI);
                }
            }
            if (gBasePlates.Count == 0)
            {
                // Without plates the outline is the footing rectangle itself.
                for (int i = 0; i < inPts.Count - 1; i++)
                {
                    lines.Add(new DbLine(inPts[i].EleCopy(), inPts[i + 1].EleCopy(), 9));
                }
                lines.Add(new DbLine(inPts[inPts.Count - 1].EleCopy(), inPts[0].EleCopy(), 9));
                return new DbRegion(new DbLoop(lines));
            }
            else
            {
                //1、先求出齿坑的外轮廓腰线
                double topLev1 = gBase.Level * 1000 - gBase.H1;
                // bottomLev1 and the offset distance follow the same rules as in
                // GetSingleBaseLines, so this ring matches the outer edges of its side faces; only
                // that ring is returned, as one region with one loop.
                double bottomLev1 = gBasePlates[0].Level * 1000 - gBasePlates[0].Thickness;
                foreach (GuiBasePlate gPlate in gBasePlates)
                {
                    bottomLev1 = Math.Max(bottomLev1, gPlate.Level * 1000 - gPlate.Thickness);
                }
                List<DbPt> offsetInPts1 = GMath.GetOffsetPts(inPts, (bottomLev1 - topLev1) * Math.Tan((90 - gBase.SlopeAng) * Math.PI / 180), true);
                // Offset corners are joined in order, and the loop is closed from the last corner
                // to the first.
                for (int i = 0; i < offsetInPts1.Count - 1; i++)
                {
                    lines.Add(new DbLine(offsetInPts1[i].EleCopy(), offsetInPts1[i + 1].EleCopy(), 9));
                }
                lines.Add(new DbLine(offsetInPts1[offsetInPts1.Count - 1].EleCopy(), offsetInPts1[0].EleCopy(), 9));

                return new DbRegion(new DbLoop(lines));
            }
        }

        /// <summary>
        /// 计算独立基础的顶面轮廓
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="gBase"></param>
        /// <param name="regs"></param>
        public static void GetSingleBaseTopLines(EBDB EbDb, GuiSingleBase gBase, out List<DbRegion> regs)
        {
            // Unlike GetSingleBaseInPts, no H1 is subtracted, so the rectangle lies at Level·1000;
            // the four corners are built, rotated and closed into a single region.
            double z = gBase.Level * 1000;
            List<DbLine> lines = new List<DbLine>();
            List<DbPt> pts = new List<DbPt>();
            pts.Add(gBase.ConPts[0].Move(-gBase.S1 / 2, -gBase.B1 / 2));
            pts.Add(gBase.ConPts[0].Move(-gBase.S1 / 2, (gBase.B1 / 2)));
            pts.Add(gBase.ConPts[0].Move((gBase.S1 / 2), gBase.B1 / 2));
            pts.Add(gBase.ConPts[0].Move((gBase.S1 / 2), -gBase.B1 / 2));
            if (gBase.Ang != 0)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    pts[i].RotateSelf(gBase.ConPts[0], gBase.Ang / 180.0 * Math.PI);
                }
            }
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i].Z = z;
            }
            for (int i = 0; i < pts.Count - 1; i++)
            {
                lines.Add(new DbLine(pts[i].EleCopy(), pts[i + 1].EleCopy(), 9));
            }
            lines.Add(new DbLine(pts[pts.Count - 1].EleCopy(), pts[0].EleCopy(), 9));
            regs = new List<DbRegion>() { new DbRegion(new DbLoop(lines)) };
        }

        public static List<DbPt> GetStripBaseInPts(GuiStripBase sBase)
        {
            double z = sBase.Level * 1000 - sBase.H1;
            List<DbPt> pts = new List<DbPt>();
            // The axis runs from ConPts[0] to ConPts[1], and its offsets by B1/2 on each side are
            // the long edges. Walking ln1 start→end and then ln2 end→start traces the rectangle
            // without crossing, given both offsets keep the axis direction; e.g. axis
            // (0,0)–(6000,0) with B1 800 puts each long edge 400 from the axis.
            DbLine line0 = new DbLine(sBase.ConPts[0], sBase.ConPts[1], 9);
            DbLine ln1 = GMath.LineOffset(line0, true, sBase.B1 / 2);
            DbLine ln2 = GMath.LineOffset(line0, false, sBase.B1 / 2);
            pts.Add(ln1.ptSt);
            pts.Add(ln1.ptEnd);
            pts.Add(ln2.ptEnd);
            pts.Add(ln2.ptSt);
            // Z is written straight into the end points of ln1 and ln2 that make up the list.
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i].Z = z;
            }
            return pts;
        }

        /// <summary>
        /// 槽钢基础的底面
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="sBase"></param>
        /// <param name="regs"></param>
        public static void GetStripBaseLines(EBDB EbDb, GuiStripBase sBase, out List<DbRegion> regs)
        {
            // Same plate scan and face building as GetSingleBaseLines, with corners from
            // GetStripBaseInPts: one top region without plates, else the bottom plus four sides in
            // edge order.
            List<GuiBasePlate> gBasePlates = new List<GuiBasePlate>();
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel)
                {
                    continue;
                }
                if (!ele.EleArea.IfCross(sBase.EleArea))
                {
                    continue;
                }
                if (ele is GuiBasePlate)
                {
                    gBasePlates.Add(ele as GuiBasePlate);
                }
            }
            if (gBasePlates.Count == 0)
            {
                GetStripBaseTopLines(EbDb, sBase, out regs);
            }
            else
            {
                List<DbLine> lines = new List<DbLine>();
                List<DbPt> inPts = GetStripBaseInPts(sBase);
                for (int i = 0; i < inPts.Count - 1; i++)
                {
                    lines.Add(new DbLine(inPts[i].EleCopy(), inPts[i + 1].EleCopy(), 9));
                }
                lines.Add(new DbLine(inPts[inPts.Count - 1].EleCopy(), inPts[0].EleCopy(), 9));
                //1、先求出齿坑的外轮廓腰线
                double topLev1 = sBase.Level * 1000 - sBase.H1;
                double bottomLev1 = gBasePlates[0].Level * 1000 - gBasePlates[0].Thickness;
                foreach (GuiBasePlate gPlate in gBasePlates)
                {
                    bottomLev1 = Math.Max(bottomLev1, gPlate.Level * 1000 - gPlate.Thickness);
                }
                // The slope run uses sBase.SlopeAng in the same formula as for single footings;
                // e.g. a difference of 600 at SlopeAng 45 offsets the corners by 600.
                List<DbPt> offsetInPts1 = GMath.GetOffsetPts(inPts, (bottomLev1 - topLev1) * Math.Tan((90 - sBase.SlopeAng) * Math.PI / 180), true);
                for (int i = 0; i < offsetInPts1.Count; i++)
                {
                    offsetInPts1[i].Z = bottomLev1;
                }

                //1、2、3、4层是内侧和简易坑连接的四个面
                List<DbLine> lines1 = new List<DbLine>();
                List<DbPt> pts1 = new List<DbPt>();
                pts1.Add(offsetInPts1[0].EleCopy());
                pts1.Add(offsetInPts1[1].EleCopy());
                pts1.Add(inPts[1].EleCopy());
                pts1.Add(inPts[0].EleCopy());
                for (int i = 0; i < pts1.Count - 1; i++)
                {
                    lines1.Add(new DbLine(pts1[i].EleCopy(), pts1[i + 1].EleCopy(), 9));
                }
                lines1.Add(new DbLine(pts1[pts1.Count - 1].EleCopy(), pts1[0].EleCopy(), 9));

                List<DbLine> lines2 = new List<DbLine>();
                List<DbPt> pts2 = new List<DbPt>();
                pts2.Add(offsetInPts1[1].EleCopy());
                pts2.Add(offsetInPts1[2].EleCopy());
                pts2.Add(inPts[2].EleCopy());
                pts2.Add(inPts[1].EleCopy());
                for (int i = 0; i < pts2.Count - 1; i++)
                {
                    lines2.Add(new DbLine(pts2[i].EleCopy(), pts2[i + 1].EleCopy(), 9));
                }
                lines2.Add(new DbLine(pts2[pts2.Count - 1].EleCopy(), pts2[0].EleCopy(), 9));

                List<DbLine> lines3 = new List<DbLine>();
                List<DbPt> pts3 = new List<DbPt>();
                pts3.Add(offsetInPts1[2].EleCopy());
                pts3.Add(offsetInPts1[3].EleCopy());
                pts3.Add(inPts[3].EleCopy());
                pts3.Add(inPts[2].EleCopy());
                for (int i = 0; i < pts3.Count - 1; i++)
                {
                    lines3.Add(new DbLine(pts3[i].EleCopy(), pts3[i + 1].EleCopy(), 9));
                }
                lines3.Add(new DbLine(pts3[pts3.Count - 1].EleCopy(), pts3[0].EleCopy(), 9));


                List<DbLine> lines4 = new List<DbLine>();
                List<DbPt> pts4 = new List<DbPt>();
                pts4.Add(offsetInPts1[3].EleCopy());
                pts4.Add(offsetInPts1[0].EleCopy());
                pts4.Add(inPts[0].EleCopy());
                pts4.Add(inPts[3].EleCopy());
                for (int i = 0; i < pts4.Count - 1; i++)
                {
                    lines4.Add(new DbLine(pts4[i].EleCopy(), pts4[i + 1].EleCopy(), 9));
                }
                lines4.Add(new DbLine(pts4[pts4.Count - 1].EleCopy(), pts4[0].EleCopy(), 9));

                regs = new List<DbRegion>() { new DbRegion(new DbLoop(lines)), new DbRegion(new DbLoop(lines1)), new DbRegion(new DbLoop(lines2)), new DbRegion(new DbLoop(lines3)), new DbRegion(new DbLoop(lines4))};
            }
        }

        /// <summary>
        /// 计算外轮廓线
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="sBase"></param>
        /// <returns></returns>
        public static DbRegion GetStripBaseOutRegion(EBDB EbDb, GuiStripBase sBase)
        {
            List<GuiBasePlate> gBasePlates = new List<GuiBasePlate>();
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel)
                {
                    continue;
                }
                if (!ele.EleArea.IfCross(sBase.EleArea))
                {
                    continue;
                }
                if (ele is GuiBasePlate)
                {
                    gBasePlates.Add(ele as GuiBasePlate);
                }
            }
            List<DbLine> lines = new List<DbLine>();
            List<DbPt> inPts = new List<DbPt>();

            // Corners come from the axis offsets as in GetStripBaseInPts, but without a Z level.
            DbLine line0 = new DbLine(sBase.ConPts[0], sBase.ConPts[1], 9);
            DbLine ln1 = GMath.LineOffset(line0, true, sBase.B1 / 2);
            DbLine ln2 = GMath.LineOffset(line0, false, sBase.B1 / 2);
            inPts.Add(ln1.ptSt);
            inPts.Add(ln1.ptEnd);
            inPts.Add(ln2.ptEnd);
            inPts.Add(ln2.ptSt);

            if (gBasePlates.Count == 0)
            {
                for (int i = 0; i < inPts.Count - 1; i++)
                {
                    lines.Add(new DbLine(inPts[i].EleCopy(), inPts[i + 1].EleCopy(), 9));
                }
                lines.Add(new DbLine(inPts[inPts.Count - 1].EleCopy(), inPts[0].EleCopy(), 9));
                return new DbRegion(new DbLoop(lines));
            }
            else
            {
                //1、先求出齿坑的外轮廓腰线
                double topLev1 = sBase.Level * 1000 - sBase.H1;
                // The offset ring produced here matches the outer edges of the side faces built by
                // GetStripBaseLines.
                double bottomLev1 = gBasePlates[0].Level * 1000 - gBasePlates[0].Thickness;
                foreach (GuiBasePlate gPlate in gBasePlates)
                {
                    bottomLev1 = Math.Max(bottomLev1, gPlate.Level * 1000 - gPlate.Thickness);
                }
                List<DbPt> offsetInPts1 = GMath.GetOffsetPts(inPts, (bottomLev1 - topLev1) * Math.Tan((90 - sBase.SlopeAng) * Math.PI / 180), true);
                for (int i = 0; i < offsetInPts1.Count - 1; i++)
                {
                    lines.Add(new DbLine(offsetInPts1[i].EleCopy(), offsetInPts1[i + 1].EleCopy(), 9));
                }
                lines.Add(new DbLine(offsetInPts1[offsetInPts1.Count - 1].EleCopy(), offsetInPts1[0].EleCopy(), 9));

                return new DbRegion(new DbLoop(lines));
            }
        }

        /// <summary>
        /// 计算条形基础的顶面轮廓
        /// </summary>
        /// <param name="EbDb"></param>
        /// <param name="sBase"></param>
        /// <param name="regs"></param>
        public static void GetStripBaseTopLines(EBDB EbDb, GuiStripBase sBase, out List<DbRegion> regs)
        {
            // The rectangle lies at Level·1000 and is built from the same axis offsets as
            // GetStripBaseInPts, closed into one region.
            double z = sBase.Level * 1000;
            List<DbLine> lines = new List<DbLine>();
            List<DbPt> pts = new List<DbPt>();
            DbLine line0 = new DbLine(sBase.ConPts[0], sBase.ConPts[1], 9);
            DbLine ln1 = GMath.LineOffset(line0, true, sBase.B1 / 2);
            DbLine ln2 = GMath.LineOffset(line0, false, sBase.B1 / 2);
            pts.Add(ln1.ptSt);
            pts.Add(ln1.ptEnd);
            pts.Add(ln2.ptEnd);
            pts.Add(ln2.ptSt);
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i].Z = z;
            }
            for (int i = 0; i < pts.Count - 1; i++)
            {
                lines.Add(new DbLine(pts[i].EleCopy(), pts[i + 1].EleCopy(), 9));
            }
            lines.Add(new DbLine(pts[pts.Count - 1].EleCopy(), pts[0].EleCopy(), 9));
            regs = new List<DbRegion>() { new DbRegion(new DbLoop(lines)) };
        }

        public static List<DbPt> GetBasePitInPts(GuiBasePit bPit)
        {
            // Same rectangle as GetSingleBaseInPts, centred on the pit's ConPts[0] with S1 along x
            // and B1 along y, rotated by Ang degrees and placed at Level·1000 − H1.
            double z = bPit.Level * 1000 - bPit.H1;
            List<DbPt> pts = new List<DbPt>();
            pts.Add(bPit.ConPts[0].Move(-bPit.S1 / 2, -bPit.B1 / 2));
            pts.Add(bPit.ConPts[0].Move(-bPit.S1 / 2, (bPit.B1 / 2)));
            pts.Add(bPit.ConPts[0].Move((bPit.S1 / 2), bPit.B1 / 2));
            pts.Add(bPit.ConPts[0].Move((bPit.S1 / 2), -bPit.B1 / 2));
            if (bPit.Ang != 0)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    pts[i].RotateSelf(bPit.ConPts[0], bPit.Ang / 180.0 * Math.PI);
                }
            }
            for (int i = 0; i < pts.Count; i++)
            {
                pts[i].Z = z;
            }
            return pts;
        }
    }
}
