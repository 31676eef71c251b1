/*
 * Geometry and model helpers for a structural drawing program. They offset a point in one of eight
 * directions, swap the ends of slab bars, walk the boundary of a convex point set and triangulate
 * it, read beam section sizes, sample arc outlines, map text scale indices, and snap columns,
 * walls and beams to calculation axes. EdgePts produces the boundary edge list that DTs extends
 * into triangles. ReCalJoint resets the calculated points and lines of columns and walls, then
 * runs GetCalJoint once per axis. RegenJoint and VisJoint copy those results into CalCenter
 * markers in the active view, and InvisJoint removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiDB;
using CyvaZa;
using System.Collections;
using System.IO;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// Moves pt one step in one of eight directions built from Vx and Vy. Code 1 adds both, 2
        /// adds Vx, 3 adds Vx and reversed Vy, 4 reversed Vy, 5 both reversed, 6 reversed Vx, 7
        /// reversed Vx plus Vy, and 8 Vy, so codes 1 to 8 go round the point in order. Any other
        /// code returns pt with no offset added.
        /// </summary>
        public static DbPt RebarLoftDir(DbPt pt, int fx, Vector Vx, Vector Vy)
        {
            if (fx == 1)
            {
                pt += Vx;
                pt += Vy;
                return pt;
            }
            else if (fx == 2)
            {
                pt += Vx;
                return pt;
            }
            else if (fx == 3)
            {
                pt += Vx;
                pt += Vy.Reverse();
                return pt;
            }
            else if (fx == 4)
            {
                pt += Vy.Reverse();
                return pt;
            }
            else if (fx == 5)
            {
                pt += Vx.Reverse();
                pt += Vy.Reverse();
                return pt;
            }
            else if (fx == 6)
            {
                pt += Vx.Reverse();
                return pt;
            }
            else if (fx == 7)
            {
                pt += Vx.Reverse();
                pt += Vy;
                return pt;
            }
            else if (fx == 8)
            {
                pt += Vy;
                return pt;
            }

            return pt;
        }

        /// <summary>
        /// Reverses a top bar. The two connection points trade places, and every left-side setting
        /// (length, cut flag, text location, text visibility) trades with its right-side match, so
        /// each physical end keeps its own attributes after the swap.
        /// </summary>
        public static void RebarRever(SlabTopBar top)
        {
            // All points and end values are read into locals before any write. Swapping in place
            // would let the first assignment overwrite a value the matching assignment still
            // needs.
            DbPt ConPts1 = top.ConPts[1];
            DbPt ConPts0 = top.ConPts[0];
            int rightLength = top.rightLength;
            bool rightCut = top.rightCut;
            int rightTextLoc = top.rightTextLoc;
            bool rightTextVis = top.rightTextVis;
            int leftLength = top.leftLength;
            bool leftCut = top.leftCut;
            int leftTextLoc = top.leftTextLoc;
            bool leftTextVis = top.leftTextVis;

            top.ConPts[0] = ConPts1;
            top.ConPts[1] = ConPts0;
            top.leftCut = rightCut;
            top.leftLength = rightLength;
            top.leftTextLoc = rightTextLoc;
            top.leftTextVis = rightTextVis;
            top.rightCut = leftCut;
            top.rightLength = leftLength;
            top.rightTextLoc = leftTextLoc;
            top.rightTextVis = leftTextVis;
        }

        /// <summary>
        /// A bottom bar has no per-end settings here, so reversing it only swaps its two connection
        /// points.
        /// </summary>
        public static void RebarRever(SlabBotBar bot)
        {
            DbPt ConPts1 = bot.ConPts[1];
            DbPt ConPts0 = bot.ConPts[0];
            bot.ConPts[0] = ConPts1;
            bot.ConPts[1] = ConPts0;
        }

        /// <summary>
        /// Walks the boundary of the point set and returns it as an ArrayList of Edge objects whose
        /// Start and End are indices into pts. It adds one edge per step and ends with the edge
        /// that closes back on the leftmost point.
        /// </summary>
        public static ArrayList EdgePts(List<DbPt> pts)
        {
            //pts是凸包的逆时针顶点集,返回具有边界点关系的ArrayList
            ArrayList byds = new ArrayList();//边点数组
            int i, pos = 0;
            int ptsNumber = pts.Count; //pts中的数量
            // The walk starts at the point with the smallest X. With ties the first such index is
            // kept, because the test is strict.
            for (i = 1; i < ptsNumber; i++)//找X最小值
                if (pts[i].X < pts[pos].X)
                    pos = i;
            Edge eg = new Edge();
            eg.Start = pos;

            int startNum, endNum;
            double angle, maxAngle, maxLength, length; //角度和 最大夹角 比较边长 当前边长
            // pos - 1 only has to differ from pos so the loop body runs at least once; it is
            // overwritten before it is ever used as an index.
            startNum = pos - 1;
            endNum = pos;
            // The first reference direction is straight up. From the leftmost point every other
            // point lies at or to its right, so the widest angle from up picks the vertex reached
            // by going down the left side, which starts a counter-clockwise walk.
            double[] vecs = { 0, 100 };//置于y正轴的向量基准
            double[] vece = { 0, 0 };
            double validV;
            maxAngle = 0;
            // The loop stops only when the chosen end index comes back to the leftmost point, that
            // is, once the boundary is closed.
            while (startNum != pos)
            {
                validV = Math.Sqrt(vecs[0] * vecs[0] + vecs[1] * vecs[1]);//边向量长度
                // 300 only seeds the tie-break on length; it is reset on every step together with
                // maxAngle.
                maxLength = 300;
                // The current vertex is skipped. A point lying exactly on it would give 0/0, Acos
                // would then return NaN, every comparison with NaN is false, and such a point is
                // never chosen.
                for (i = 0; i < ptsNumber; i++)
                    if (i != eg.Start)
                    {//求夹角和边长
                        vece[0] = pts[i].X - pts[endNum].X;
                        vece[1] = pts[i].Y - pts[endNum].Y;
                        length = Math.Sqrt(vece[0] * vece[0] + vece[1] * vece[1]);
                        // Acos of the normalised dot product gives an angle in 0..π between the
                        // reference vector and the vector to point i. The widest angle wins. On an
                        // exactly equal angle the nearer point wins, so collinear boundary points
                        // are visited in order of distance.
                        angle = Math.Acos((vecs[0] * vece[0] + vecs[1] * vece[1]) / (validV * length));
                        if (angle > maxAngle)
                        {
                            maxAngle = angle;
                            eg.End = i;
                            maxLength = length;
                        }
                        else if (angle == maxAngle && length < maxLength)
                        {
                            eg.End = i;
                            maxLength = length;
                        }
                    }
                // eg is appended before a fresh Edge is created, so each entry in the list is a
                // separate object.
                byds.Add(eg);
                startNum = eg.End;
                eg = new Edge();
                eg.Start = startNum;
                maxAngle = 0;
                // The new reference vector points from the vertex just reached back to the
                // previous one, so the next step again picks the point that opens the widest angle
                // from the edge just walked. Example: arriving at (4,0) from (0,2) gives a
                // reference vector of (-4,2).
                vecs[0] = pts[endNum].X - pts[startNum].X;
                vecs[1] = pts[endNum].Y - pts[startNum].Y;
                endNum = startNum;
            }
            return byds;//凸包共有关系
        }

        /// <summary>
        /// Builds a triangulation by an advancing front over the edge list from EdgePts. An edge
        /// still lacking a triangle on one side gets the point on that side that sees it under the
        /// widest angle. A new Tri is then stored with the edge ends as NodeA and NodeB and that
        /// point as NodeC, and its two other sides are matched with existing edges or appended. A
        /// triangle's index in Ts is what LeftTri, RightTri and AdjTri refer to, and -1 means no
        /// triangle on that side.
        /// </summary>
        public static ArrayList DTs(List<DbPt> pts, ArrayList byds)
        {
            //返回三角剖分 DT表
            ArrayList Ts = new ArrayList();
            // Bs is the same ArrayList object as byds, not a copy, so edges appended during
            // triangulation also appear in the caller's list.
            ArrayList Bs = byds;
            int angle, byNum;
            double anglePo, angleVa;//当前夹角
            double bestPo, bestVa;//最优夹角
            double[] vecs = { 0.0, 0.0 };//左向量
            double[] vece = { 0.0, 0.0 };//右向量
            double[] vecd = { 0.0, 0.0 };//额外点的向量
            bool byif;//判断所插入的 T 与原 T 关系符合
            double vecsLength, vecdLength, vececLength;//起点-终点距离，起点-测试点距离、终点-测试点距离
            for (int i = 0; i < byds.Count; i++)
            {
                Edge By = new Edge();
                By.Start = i;
                if (i == byds.Count - 1) By.End = 0;
                else By.End = i + 1;
            }
            byNum = Bs.Count;

            vecs = new double[] { 0, 0 };
            vece = new double[] { 0, 0 };
            vecd = new double[] { 0, 0 };
            // Bs.Count is read on every pass, so edges appended inside the loop are processed
            // later in the same loop. This is what moves the front forward until no open side can
            // find a point.
            for (int i = 0; i < Bs.Count; i++)
            {//遍历边界数组
                Edge NowByd = new Edge();
                NowByd = (Edge)Bs[i];
                // Each visit fills at most one side of an edge: if the left side is empty, the
                // right side is not looked at on this visit. Boundary edges from the
                // counter-clockwise walk have their interior on the left. Every appended edge is
                // created with LeftTri already set, so appended edges get filled on their right.
                if (NowByd.LeftTri == -1)
                {
                    angle = -1;
                    bestPo = 0;
                    bestVa = 0;
                    vecs[0] = pts[NowByd.End].X - pts[NowByd.Start].X;
                    vecs[1] = pts[NowByd.End].Y - pts[NowByd.Start].Y;
                    for (int d = 0; d < pts.Count; d++)
                    {
                        if (d == NowByd.Start || d == NowByd.End) continue;
                        else
                        {
                            vece[0] = pts[d].X - pts[NowByd.Start].X;
                            vece[1] = pts[d].Y - pts[NowByd.Start].Y;
                            // A positive cross product of Start->End and Start->d means d lies
                            // strictly left of the edge; points on the edge's own line are never
                            // candidates.
                            if (vecs[0] * vece[1] - vecs[1] * vece[0] > 0)
                            {
                                vecd[0] = pts[d].X - pts[NowByd.End].X;
                                vecd[1] = pts[d].Y - pts[NowByd.End].Y;
                                vecsLength = Math.Sqrt(vecs[0] * vecs[0] + vecs[1] * vecs[1]);
                                vecdLength = Math.Sqrt(vece[0] * vece[0] + vece[1] * vece[1]);
                                vececLength = Math.Sqrt(vecd[0] * vecd[0] + vecd[1] * vecd[1]);
                                anglePo = Math.Acos((vecs[0] * vece[0] + vecs[1] * vece[1]) / (vecsLength * vecdLength));
                                // angleVa is the angle at d between d-Start and d-End, the angle
                                // under which d sees the edge, and the widest is kept. Example:
                                // for edge (0,0)->(2,0), d=(1,1) sees it at 90° and d=(1,3) at
                                // about 37°, so (1,1) is chosen. On an exact tie this side prefers
                                // the smaller or equal angle at Start.
                                angleVa = Math.Acos((vece[0] * vecd[0] + vece[1] * vecd[1]) / (vecdLength * vececLength));
                                if (angleVa > bestVa)
                                {
                                    bestVa = angleVa;
                                    bestPo = anglePo;
                                    angle = d;
                                }
                                else if (angleVa == bestVa && bestPo >= anglePo)
                                {
                                    bestPo = anglePo;
                                    angle = d;
                                }
                            }
                        }
                    }
                    // angle stays -1 when no point lies on that side, as on the outer side of a
                    // boundary edge, and the edge simply stays open there.
                    if (angle != -1)
                    {
                        Tri tri = new Tri();
                        tri.NodeA = NowByd.Start;
                        tri.NodeB = NowByd.End;
                        tri.NodeC = angle;
                        // Ts.Count is the index the new triangle will get when it is appended at
                        // the end of this block, so the links are written before the Add.
                        NowByd.LeftTri = Ts.Count;//边与 三角形连接
                        byif = false;
                        // Looks for the side between Start and the new point in either direction.
                        // With d left of Start->End, the triangle lies right of Start->d and left
                        // of d->Start, which decides whether RightTri or LeftTri is set. The
                        // triangle already on the far side becomes AdjTriB, the neighbour across
                        // side C–A.
                        for (int j = 0; j < Bs.Count; j++)
                        {//配对原三角其他边与新建三角边 状态
                            Edge temp = (Edge)Bs[j];
                            if (temp.Start == NowByd.Start && temp.End == angle)
                            {
                                temp.RightTri = Ts.Count;
                                tri.AdjTriB = temp.LeftTri;
                                byif = true;
                                break;
                            }
                            else if (temp.Start == angle && temp.End == NowByd.Start)
                            {
                                temp.LeftTri = Ts.Count;
                                tri.AdjTriB = temp.RightTri;
                                byif = true;
                                break;
                            }
                        }
                        // No match means side d–Start is new. It is stored as d->Start with the
                        // new triangle on its left, so a later pass fills its right side.
                        if (!byif)
                        {
                            Edge temp = new Edge();
                            temp.Start = angle;
                            temp.End = NowByd.Start;
                            temp.LeftTri = Ts.Count;
                            Bs.Add(temp);
                        }
                        byif = false;
                        // Same matching for side d–End. The neighbour across it becomes AdjTriA,
                        // the one opposite NodeA.
                        for (int j = 0; j < Bs.Count; j++)
                        {//配对原三角其他边与新建三角边 状态
                            Edge temp = (Edge)Bs[j];
                            if (temp.Start == angle && temp.End == NowByd.End)
                            {
                                temp.RightTri = Ts.Count;
                                tri.AdjTriA = temp.LeftTri;
                                byif = true;
                                break;
                            }
                            else if (temp.Start == NowByd.End && temp.End == angle)
                            {
                                temp.LeftTri = Ts.Count;
                                tri.AdjTriA = temp.RightTri;
                                byif = true;
                                break;
                            }
                        }
                        if (!byif)
                        {
                            Edge temp = new Edge();
                            temp.Start = NowByd.End;
                            temp.End = angle;
                            temp.LeftTri = Ts.Count;
                            Bs.Add(temp);
                        }
                        // AdjTriC is the triangle across the current edge, opposite NodeC, taken
                        // from the side that was already filled.
                        tri.AdjTriC = NowByd.RightTri;//边与 三角形连接
                        Ts.Add(tri);
                    }
                }
                else if (NowByd.RightTri == -1)
                {
                    // Mirror of the left-side case. Candidates must lie strictly right of
                    // Start->End, ties prefer the larger or equal angle at Start, and the triangle
                    // runs the other way round, so the LeftTri/RightTri roles in the matching
                    // below are swapped.
                    angle = -1;
                    bestPo = 0;
                    bestVa = 0;
                    vecs[0] = pts[NowByd.End].X - pts[NowByd.Start].X;
                    vecs[1] = pts[NowByd.End].Y - pts[NowByd.Start].Y;
                    for (int d = 0; d < pts.Count; d++)
                    {
                        if (d == NowByd.Start || d == NowByd.End) continue;
                        else
                        {
                            vece[0] = pts[d].X - pts[NowByd.Start].X;
                            vece[1] = pts[d].Y - pts[NowByd.Start].Y;
                            if (vecs[0] * vece[1] - vecs[1] * vece[0] < 0)
                            {
                                vecd[0] = pts[d].X - pts[NowByd.End].X;
                                vecd[1] = pts[d].Y - pts[NowByd.End].Y;
                                vecsLength = Math.Sqrt(vecs[0] * vecs[0] + vecs[1] * vecs[1]);
                                vecdLength = Math.Sqrt(vece[0] * vece[0] + vece[1] * vece[1]);
                                vececLength = Math.Sqrt(vecd[0] * vecd[0] + vecd[1] * vecd[1]);
                                anglePo = Math.Acos((vecs[0] * vece[0] + vecs[1] * vece[1]) / (vecsLength * vecdLength));
                                angleVa = Math.Acos((vece[0] * vecd[0] + vece[1] * vecd[1]) / (vecdLength * vececLength));
                                if (angleVa > bestVa)
                                {
                                    bestPo = anglePo;
                                    bestVa = angleVa;
                                    angle = d;
                                }
                                else if (angleVa == bestVa && bestPo <= anglePo)
                                {
                                    bestPo = anglePo;
                                    angle = d;
                                }
                            }
                        }
                    }
                    if (angle != -1)
                    {//若找到点则进行建立的新边方案
                        Tri tri = new Tri();
                        tri.NodeA = NowByd.Start;
                        tri.NodeB = NowByd.End;
                        tri.NodeC = angle;
                        NowByd.RightTri = Ts.Count;
                        byif = false;
                        for (int j = 0; j < Bs.Count; j++)
                        {//配对原三角其他边与新建三角边 状态
                            Edge temp = (Edge)Bs[j];
                            if (temp.Start == angle && temp.End == NowByd.Start)
                            {
                                temp.RightTri = Ts.Count;
                                tri.AdjTriB = temp.LeftTri;
                                byif = true;
                                break;
                            }
                            else if (temp.Start == NowByd.Start && temp.End == angle)
                            {
                                temp.LeftTri = Ts.Count;
                                tri.AdjTriB = temp.RightTri;
                                byif = true;
                                break;
                            }
                        }
                        // New sides are stored as Start->d and d->End. With the point on the
                        // right, the new triangle then lies on their left, like every other
                        // appended edge.
                        if (!byif)
                        {
                            Edge temp = new Edge();
                            temp.Start = NowByd.Start;
                            temp.End = angle;
                            temp.LeftTri = Ts.Count;
                            Bs.Add(temp);
                        }
                        byif = false;
                        for (int j = 0; j < Bs.Count; j++)
                        {//配对原三角其他边与新建三角边 状态
                            Edge temp = (Edge)Bs[j];
                            if (temp.Start == NowByd.End && temp.End == angle)
                            {
                                temp.RightTri = Ts.Count;
                                tri.AdjTriA = temp.LeftTri;
                                byif = true;
                                break;
                            }
                            else if (temp.Start == angle && temp.End == NowByd.End)
                            {
                                temp.LeftTri = Ts.Count;
                                tri.AdjTriA = temp.RightTri;
                                byif = true;
                                break;
                            }
                        }
                        if (!byif)
                        {
                            Edge temp = new Edge();
                            temp.Start = angle;
                            temp.End = NowByd.End;
                            temp.LeftTri = Ts.Count;
                            Bs.Add(temp);
                        }
                        // Here the filled side of the current edge is its left, so that triangle
                        // is the neighbour across it.
                        tri.AdjTriC = NowByd.LeftTri;
                        Ts.Add(tri);
                    }
                }
            }
            return Ts;
        }

        /// <summary>
        /// Returns the width dimension of a beam section: D for section type 2, U for type 39, and
        /// B for every other type, including types not listed.
        /// </summary>
        public static int GetBeamWidth(GuiBeam beam)
        {
            int type = beam.BeamType.Type;
            if (type == 1) return beam.BeamType.B;
            else if (type == 31 || type == 30) return beam.BeamType.B;
            else if (type == 2) return beam.BeamType.D;
            else if (type == 18) return beam.BeamType.B;
            else if (type == 26) return beam.BeamType.B;
            else if (type == 39) return beam.BeamType.U;
            else if (type == 40) return beam.BeamType.B;
            return beam.BeamType.B;
        }

        /// <summary>
        /// Every branch returns H, so the height field is the same whatever the section type.
        /// </summary>
        public static int GetBeamHeight(GuiBeam beam)
        {
            int type = beam.BeamType.Type;
            if (type == 1) return beam.BeamType.H;
            else if (type == 31 || type == 30) return beam.BeamType.H;
            else if (type == 2) return beam.BeamType.H;
            else if (type == 18) return beam.BeamType.H;
            else if (type == 26) return beam.BeamType.H;
            else if (type == 39) return beam.BeamType.H;
            else if (type == 40) return beam.BeamType.H;
            return beam.BeamType.H;
        }

        /// <summary>
        /// Samples both side lines of an arc beam into points. The second line is rebuilt with
        /// start and end swapped around the same middle point before sampling. Appended after the
        /// first line's points, the list therefore runs out along one side and back along the
        /// other.
        /// </summary>
        public static List<DbPt> GetArcBeamPts(GuiBeam beam, int segs)
        {
            List<DbPt> gps = new List<DbPt>();
            gps.AddRange(GMath.GetAcrDivPts(beam.beamLines[0], segs));
            gps.AddRange(GMath.GetAcrDivPts(new DbLine(beam.beamLines[1].ptEnd, beam.beamLines[1].ptSt, beam.beamLines[1].ptMid, 9), segs));

            return gps;
        }

        /// <summary>
        /// Same sampling as GetArcBeamPts, applied to a wall's two side lines.
        /// </summary>
        public static List<DbPt> GetArcWallPts(GuiWall beam, int segs)
        {
            List<DbPt> gps = new List<DbPt>();
            gps.AddRange(GMath.GetAcrDivPts(beam.wallLines[0], segs));
            gps.AddRange(GMath.GetAcrDivPts(new DbLine(beam.wallLines[1].ptEnd, beam.wallLines[1].ptSt, beam.wallLines[1].ptMid, 9), segs));

            return gps;
        }

        /// <summary>
        /// Maps indices 0 to 7 to the rising scales 0.1, 0.25, 0.5, 1, 1.25, 1.5, 2 and 2.5; any
        /// other index falls back to 1. Example: index 4 gives 1.25.
        /// </summary>
        public static double TextScale(int TextScaleIndex)
        {
            if (TextScaleIndex == 3) return 1;
            else if (TextScaleIndex == 2) return 0.5;
            else if (TextScaleIndex == 5) return 1.5;
            else if (TextScaleIndex == 6) return 2;
            else if (TextScaleIndex == 1) return 0.25;
            else if (TextScaleIndex == 0) return 0.1;
            else if (TextScaleIndex == 4) return 1.25;
            else if (TextScaleIndex == 7) return 2.5;
            return 1;
        }

        /// <summary>
        /// Links each undeleted column of the view to the first undeleted rigid element lying
        /// inside it, and clears the link on columns that have no such element.
        /// </summary>
        public static void GetRigid(GuiView gview)
        {

            List<GuiColumn> gviewcolumns = new List<GuiColumn>();
            List<GuiCalRigid> gviewrigids = new List<GuiCalRigid>();
            foreach (DbElement ele in gview.GElements)
            {
                if (ele is GuiColumn)
                {
                    if (ele.ifBeDel) continue; //已删除
                    gviewcolumns.Add(ele as GuiColumn);
                }
                else if (ele is GuiCalRigid)
                {
                    if (ele.ifBeDel) continue; //已删除
                    gviewrigids.Add(ele as GuiCalRigid);
                }
            }

            // For each column the rigid elements are tried in view order. The area overlap test
            // filters them before the two point-in-polygon checks, and the first element with both
            // connection points inside the column outline wins.
            foreach (GuiColumn cc in gviewcolumns)
            {
                bool iffind = true;
                foreach (GuiCalRigid cr in gviewrigids)
                {
                    if (cr.EleArea.IfCross(cc.EleArea))
                    {
                        //判断刚域线两端点是否在柱多边形内部
                        if (GMath.IfPtInPolygon(cr.ConPts[0], cc.ColumnOutPts) && GMath.IfPtInPolygon(cr.ConPts[1], cc.ColumnOutPts))
                        {
                            cc.CalRigid = cr.Lines[0];
                            iffind = false;
                            break;
                        }
                    }
                }
                // Without a match any earlier CalRigid is cleared, so a rigid element moved off a
                // column stops applying to it.
                if (iffind)
                    if (cc.CalRigid != null)
                        cc.CalRigid = null;
            }
        }

        /// <summary>
        /// Snaps one floor's calculation geometry to one axis line. Column end points are moved
        /// onto it, walls and beams running along it have their calculated axis moved onto it, and
        /// walls meeting it are cut back to it. Each step starts from an existing Cal value when
        /// one is set, so axes applied in turn build on each other.
        /// </summary>
        public static void GetCalJoint(GuiFloor GuiFloor, GuiCalAxis Axis)
        {
            DbLine L = Axis.Lines[0];

            //找出 与轴线相邻的柱子
            List<GuiColumn> gcs = new List<GuiColumn>();
            foreach (GuiColumn c in GuiFloor.GColumns)
            {
                if (c.ifBeDel) continue;
                if (c.EleArea.IfCross(Axis.EleArea))
                {
                    // An end counts as on the axis when its distance to the line is below the
                    // column's MaxRange plus 5. Only columns whose first point qualifies go into
                    // gcs, which later finds walls and beams framing into columns along this axis.
                    if (GMath.Distance(L, c.ConPts[0]) < c.EleArea.MaxRange + 5)
                    {
                        // The new CalPtSt comes from GMath.FootPt of the axis and the current
                        // CalPtSt, falling back to ConPts[0] only when it is null. A point already
                        // moved for an earlier axis is therefore moved again from there.
                        c.CalPtSt = GMath.FootPt(L, c.CalPtSt == null ? c.ConPts[0] : c.CalPtSt);
                        gcs.Add(c);
                    }
                    if (GMath.Distance(L, c.ConPts[1]) < c.EleArea.MaxRange + 5)
                    {
                        c.CalPtEnd = GMath.FootPt(L, c.CalPtEnd == null ? c.ConPts[1] : c.CalPtEnd);
                    }
                }
            }

            //找出相交的墙体
            List<GuiWall> tempw1 = new List<GuiWall>();
            foreach (GuiWall w in GuiFloor.GWalls)
            {
                if (w.ifBeDel) continue;
                if (w.EleArea.IfCross(Axis.EleArea))
                {
                    tempw1.Add(w);
                }
            }

            //找出与符合要求的轴线重合的墙体
            List<GuiWall> tempw2 = new List<GuiWall>();
            // Walks backwards so RemoveAt does not shift walls still to be visited. Parallel walls
            // leave tempw1 whether or not they snap, so only non-parallel walls remain there for
            // the trimming pass below.
            for (int i = tempw1.Count - 1; i >= 0; i--)
            {
                GuiWall w = tempw1[i];
                if (GMath.IfParallel(w.axisLine, L, 0.1))
                {//如果与轴线平行,并且在墙轴线上的投影的中点到轴线垂距小于墙厚一半,则认为是其轴线
                    tempw1.RemoveAt(i);
                    // A parallel wall whose whole axis stays within half its thickness plus 5 of
                    // the line is treated as lying on it. Example: thickness 200 and a largest
                    // offset of 90 gives 90 < 105, so both calculated ends move onto the axis.
                    if (GMath.MaxDistance(L, w.axisLine) < w.WallType.B / 2 + 5)
                    {
                        w.CalAxisLine = w.CalAxisLine == null ? w.axisLine : w.CalAxisLine;//如果这个墙体CalAxisLine属性还不存在,则将CalAxisLine属性赋值为轴线,否则认为之前已经判断过一次,无需重新判断
                        w.CalAxisLine = new DbLine(GMath.FootPt(L, w.CalAxisLine.ptSt), GMath.FootPt(L, w.CalAxisLine.ptEnd), 9);
                        tempw2.Add(w);
                    }
                    else
                    {
                        // A parallel wall farther off still snaps when its rectangle touches,
                        // within 5, the rectangle of a column on this axis, and its DeltaDistance
                        // to the line is under the full thickness.
                        RecBox wmrec = new RecBox(w);
                        foreach (GuiColumn gc in gcs)
                        {
                            RecBox gcrec = new RecBox(gc, 0);
                            if (GMath.RecCoin(wmrec, gcrec, 5d) && GMath.DeltaDistance(L, w.axisLine) < w.WallType.B)
                            {
                                w.CalAxisLine = w.CalAxisLine == null ? w.axisLine : w.CalAxisLine;
                                w.CalAxisLine = new DbLine(GMath.FootPt(L, w.CalAxisLine.ptSt), GMath.FootPt(L, w.CalAxisLine.ptEnd), 9);
                                tempw2.Add(w);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    //如果与轴线不平行,那只能是垂直,而垂直并且小于替代墙厚的:说明这个墙体与这个轴线应该是一对连接墙体和替代轴线
                    //需要判断点在起始点的一侧,还是终点的一侧
                    if (GMath.Distance(L, w.axisLine.ptSt) <= w.WallType.B)
                    {
                        // A non-parallel wall whose raw start is within one thickness of the axis
                        // has its calculated start moved to where the axis crosses its current
                        // calculated line. Otherwise the same test on the raw end moves the end.
                        // The start is tested first, so a short wall near the axis at both ends is
                        // trimmed only at its start.
                        w.CalAxisLine = w.CalAxisLine == null ? w.axisLine : w.CalAxisLine;
                        w.CalAxisLine = new DbLine(GMath.LineCrossPt(L, w.CalAxisLine), w.CalAxisLine.ptEnd, 9);
                    }
                    else if (GMath.Distance(L, w.axisLine.ptEnd) <= w.WallType.B)
                    {
                        w.CalAxisLine = w.CalAxisLine == null ? w.axisLine : w.CalAxisLine;
                        w.CalAxisLine = new DbLine(w.CalAxisLine.ptSt, GMath.LineCrossPt(L, w.CalAxisLine), 9);
                    }
                }
            }

            //....tempw1存放非替代墙体,tempw2存放替代轴线墙体
            //遍历非替代墙体与替代墙体的关系，
            for (int i = 0; i < tempw1.Count; i++)
            {
                // Trims remaining non-parallel walls where they touch a wall snapped to this axis.
                // Rectangle corners 0 or 3 inside the snapped wall move the start to the axis
                // crossing, and corners 1 or 2 move the end, so RecBox corner order decides which
                // end is cut.
                GuiWall w = tempw1[i];
                RecBox wmrec = new RecBox(w);
                foreach (GuiWall mw in tempw2)
                {
                    if (mw.EleArea.IfCross(w.EleArea))
                    {
                        RecBox wmmrec = new RecBox(mw);
                        if (GMath.RecCoin(wmrec, wmmrec, 5d))
                        {
                            w.CalAxisLine = w.CalAxisLine == null ? w.axisLine : w.CalAxisLine;//没有计算过的非替代墙计算
                            if (GMath.IfPtInOrOnPolygon(wmrec.Pts[0], wmmrec.Pts.ToList()) || GMath.IfPtInOrOnPolygon(wmrec.Pts[3], wmmrec.Pts.ToList()))
                            {
                                w.CalAxisLine = new DbLine(GMath.LineCrossPt(L, w.CalAxisLine), w.CalAxisLine.ptEnd, 9);
                            }
                            else if (GMath.IfPtInOrOnPolygon(wmrec.Pts[1], wmmrec.Pts.ToList()) || GMath.IfPtInOrOnPolygon(wmrec.Pts[2], wmmrec.Pts.ToList()))
                            {
                                w.CalAxisLine = new DbLine(w.CalAxisLine.ptSt, GMath.LineCrossPt(L, w.CalAxisLine), 9);
                            }
                        }
                    }
                }
            }


            // Collects undeleted beams near the axis that have an axis end in or on the rectangle
            // of some column of the floor; the first such column ends the search for that beam.
            List<GuiBeam> tempb1 = new List<GuiBeam>();
            foreach (GuiBeam b in GuiFloor.GBeams)
            {
                if (b.ifBeDel) continue;
                if (b.EleArea.IfCross(Axis.EleArea))
                {
                    foreach (GuiColumn gc in GuiFloor.GColumns)
                    {
                        if (gc.EleArea.IfCross(b.EleArea))
                        {
                            RecBox gcrec = new RecBox(gc, 0);
                            if (GMath.IfPtInOrOnPolygon(b.axisLine.ptSt, gcrec.Pts.ToList()) || GMath.IfPtInOrOnPolygon(b.axisLine.ptEnd, gcrec.Pts.ToList()))
                            {
                                tempb1.Add(b);
                                break;
                            }
                        }
                    }
                }
            }

            List<GuiBeam> tempb2 = new List<GuiBeam>();
            // Same backwards filtering and snapping as for walls, with the section width from
            // GetBeamWidth in place of wall thickness; non-parallel beams are not changed here.
            for (int i = tempb1.Count - 1; i >= 0; i--)
            {
                GuiBeam b = tempb1[i];
                if (GMath.IfParallel(b.axisLine, L, 0.1))
                {
                    tempb1.RemoveAt(i);
                    if (GMath.MaxDistance(L, b.axisLine) < GetBeamWidth(b) / 2 + 5)
                    {
                        b.CalAxisLine = b.CalAxisLine == null ? b.axisLine : b.CalAxisLine;
                        b.CalAxisLine = new DbLine(GMath.FootPt(L, b.CalAxisLine.ptSt), GMath.FootPt(L, b.CalAxisLine.ptEnd), 9);
                        tempb2.Add(b);
                    }
                    else
                    {
                        RecBox gmrec = new RecBox(b);
                        foreach (GuiColumn gc in gcs)
                        {
                            RecBox gcrec = new RecBox(gc, 0);
                            if (GMath.RecCoin(gmrec, gcrec, 5d) && GMath.DeltaDistance(L, b.axisLine) < GetBeamWidth(b))
                            {
                                b.CalAxisLine = b.CalAxisLine == null ? b.axisLine : b.CalAxisLine;
                                b.CalAxisLine = new DbLine(GMath.FootPt(L, b.CalAxisLine.ptSt), GMath.FootPt(L, b.CalAxisLine.ptEnd), 9);
                                tempb2.Add(b);
                                break; //无需继续找了
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Recomputes calculated joints from scratch. Gathers the undeleted axes of AxisView, then
        /// for each floor reached through the project's natural views resets the column and wall
        /// Cal values to raw geometry. Only after that reset does it apply GetCalJoint for each
        /// axis in turn.
        /// </summary>
        public static void ReCalJoint(EBCore.EBDB EbDb, GuiView AxisView, bool ifAll = true)
        {
            List<GuiCalAxis> Axieses = new List<GuiCalAxis>();
            foreach (DbElement ele in AxisView.GElements)
            {
                if (ele.ifBeDel) continue; //已删除
                if (ele is GuiCalAxis)
                {
                    Axieses.Add(ele as GuiCalAxis);
                }
            }

            List<GuiFloor> GuiFloors = new List<GuiFloor>();
            for (int i = 0; i < EbDb.GProject.GNatuViews.Count; i++)
            {
                GuiFloor gf = EbDb.GProject.GNatuViews[i].GFloor;
                // Several views can lead to one floor. A floor already in the list is skipped so
                // its values are not reset and snapped twice.
                if (GuiFloors.Contains(gf)) continue;
                GuiFloors.Add(gf);

                // This reset is required because GetCalJoint starts from existing Cal values;
                // without it, an earlier run's results would be snapped again.
                foreach (GuiColumn gc in gf.GColumns)
                {
                    gc.CalPtSt = gc.ConPts[0];
                    gc.CalPtEnd = gc.ConPts[1];
                }
                foreach (GuiWall gw in gf.GWalls)
                {
                    gw.CalAxisLine = gw.axisLine;
                }

                foreach (GuiCalAxis axis in Axieses)
                {
                    GetCalJoint(gf, axis);
                }
                // With ifAll false, only the first view's floor is processed.
                if (!ifAll) break;
            }

        }

        /// <summary>
        /// Pushes calculated positions into the CalCenter markers of the active 2D view. A marker
        /// whose points differ by more than 0.01 from its column's CalPtSt/CalPtEnd, or from its
        /// wall's CalAxisLine ends, takes the new points and is activated again; matching markers
        /// are left alone. Wall markers read CalAxisLine, so it must be set first, as ReCalJoint
        /// does.
        /// </summary>
        public static void RegenJoint(EBCore.EBDB EbDb)
        {
            foreach (DbElement ele in EbDb.ActivView2D.GView.GElements)
            {
                if (ele.ifBeDel) continue; //已删除
                if (ele is CalCenter)
                {
                    CalCenter cce = ele as CalCenter;
                    if (cce.ele is GuiColumn)
                    {
                        GuiColumn gc = cce.ele as GuiColumn;
                        if (!GMath.IfOverlap(cce.ConPts[0], gc.CalPtSt, 0.01) || !GMath.IfOverlap(cce.ConPts[1], gc.CalPtEnd, 0.01))
                        {
                            cce.ConPts[0] = gc.CalPtSt;
                            cce.ConPts[1] = gc.CalPtEnd;
                            cce.Activate();
                        }
                    }
                    else if (cce.ele is GuiWall)
                    {
                        GuiWall gw = cce.ele as GuiWall;
                        if (!GMath.IfOverlap(cce.ConPts[0], gw.CalAxisLine.ptSt, 0.01) || !GMath.IfOverlap(cce.ConPts[1], gw.CalAxisLine.ptEnd, 0.01))
                        {
                            cce.ConPts[0] = gw.CalAxisLine.ptSt;
                            cce.ConPts[1] = gw.CalAxisLine.ptEnd;
                            cce.Activate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes any existing CalCenter elements first, so repeated calls do not stack
        /// duplicates. It then makes one activated marker for each undeleted column and wall of the
        /// first natural view's floor and appends them all to the active view at once.
        /// </summary>
        public static void VisJoint(EBCore.EBDB EbDb)
        {
            InvisJoint(EbDb);
            List<CalCenter> jl = new List<CalCenter>();
            foreach (GuiColumn gc in EbDb.GProject.GNatuViews[0].GFloor.GColumns)
            {
                if (gc.ifBeDel) continue;
                CalCenter cc = new CalCenter(gc);
                cc.Activate();
                jl.Add(cc);
            }
            foreach (GuiWall gw in EbDb.GProject.GNatuViews[0].GFloor.GWalls)
            {
                if (gw.ifBeDel) continue;
                CalCenter cc = new CalCenter(gw);
                cc.Activate();
                jl.Add(cc);
            }
            EbDb.ActivView2D.GView.GElements.AddRange(jl);
        }

        public static void InvisJoint(EBCore.EBDB EbDb)
        {
            // Iterates from the end so each RemoveAt leaves the indices still to visit unchanged;
            // every CalCenter is removed, whether or not it is marked deleted.
            for (int i = EbDb.ActivView2D.GView.GElements.Count - 1; i >= 0; i--)
            {
                if (EbDb.ActivView2D.GView.GElements[i] is CalCenter)
                {
                    EbDb.ActivView2D.GView.GElements.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Lists every file under Path, recursing depth-first into subdirectories in the order
        /// GetFileSystemEntries returns; directories themselves are not added. A path that is not
        /// an existing directory gives an empty list. Exceptions from reading a directory, such as
        /// denied access, are not caught.
        /// </summary>
        public static List<string> GetAllPath(string Path)
        {
            List<string> str = new List<string>();
            if (Directory.Exists(Path))
            {
                string[] entries = Directory.GetFileSystemEntries(Path);//返回Path目录下所有文件和目录
                foreach (String file in entries)
                {
                    if (File.Exists(file))//示对应的对象是文件
                    {
                        str.Add(file);
                    }
                    else if (Directory.Exists(file))//示对应的对象是目录
                    {
                        str.AddRange(GetAllPath(file.ToString()));//如果是目录，递归调用输出该目录下的文件和目录
                    }
                }
            }
            return str;
        }
    }
}
