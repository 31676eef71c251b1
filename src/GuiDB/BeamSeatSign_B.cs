/*
 * Builds a beam-end support marker tied to one beam. Two or three control points define a straight
 * or arc axis, and Activate turns them into the axis line, optional V-shaped end marks and, for
 * some beams, a section-and-offset note. The constructors store the points and flags and decide
 * ifArc, and Activate must run afterwards to fill Lines, Texts and EleArea. DataSave and DataLoad
 * keep only the beam's UniqueId, so after loading, ReBuildRele has to restore Beam before
 * Activate, whose straight branch reads Beam. Move, rotate and mirror each return a fresh,
 * activated copy built from transformed control points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 梁端支座钢筋指示图
    /// </summary>
    [Serializable()]
    public class BeamSeatSign_B : DbElement
    {
        /// <summary>
        /// 线型索引
        /// </summary>
        public int penIndex = 9;
        /// <summary>
        /// 是否是弧梁
        /// </summary>
        public bool ifArc = false;
        /// <summary>
        /// 是否连接起点
        /// </summary>
        public bool IfStLink = false;
        /// <summary>
        /// 是否连接终点
        /// </summary>
        public bool IfEndLink = false;
        /// <summary>
        /// 是否配筋构造要求
        /// </summary>
        public bool ReinClose = false;
        /// <summary>
        /// 梁UID
        /// </summary>
        public string BeamUid = "xxxx";
        /// <summary>
        /// 梁对象
        /// </summary>
        public GuiBeam Beam = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public BeamSeatSign_B()//构造函数
        {
            // Only the id is set here; the control points and flags keep their defaults, and Beam
            // stays null until ReBuildRele or a direct assignment sets it.
            UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pSt">起始点</param>
        /// <param name="pEnd">终止电</param>
        /// <param name="stLink">连接起始点</param>
        /// <param name="endLink">连接终止点</param>
        /// <param name="beam">所依附的梁</param>
        /// <param name="reinclose">是否配筋构造要求</param>
        /// <param name="viewSc">视图比例</param>
        /// <param name="pIndex">线型索引</param>
        public BeamSeatSign_B(DbPt pSt, DbPt pEnd, bool stLink, bool endLink, GuiBeam beam, bool reinclose, int viewSc, int pIndex = 9)//构造函数
        {
            UniqueId = Guid.NewGuid().ToString();
            // ConPts[0] and ConPts[1] are the axis ends, and their midpoint is stored as ConPts[2]
            // so a straight sign also has three control points; for example, ends (0,0) and
            // (1000,0) give (500,0).
            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            ConPts.Add(new DbPt((pSt.X + pEnd.X) / 2.0, (pSt.Y + pEnd.Y) / 2.0));
            IfStLink = stLink;
            IfEndLink = endLink;
            ReinClose = reinclose;
            // beam must be non-null, because its UniqueId is read here. BeamUid is what DataSave
            // persists in place of the object reference.
            BeamUid = beam.UniqueId;
            Beam = beam;
            ViewSc = viewSc;
            penIndex = pIndex;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pSt">起始点</param>
        /// <param name="pEnd">终止电</param>
        /// <param name="pMid">弧梁中点</param>
        /// <param name="stLink">连接起始点</param>
        /// <param name="endLink">连接终止点</param>
        /// <param name="beam">所依附的梁</param>
        /// <param name="reinclose">是否配筋构造要求</param>
        /// <param name="viewSc">视图比例</param>
        /// <param name="pIndex">线型索引</param>
        public BeamSeatSign_B(DbPt pSt, DbPt pEnd, DbPt pMid, bool stLink, bool endLink, GuiBeam beam, bool reinclose, int viewSc, int pIndex = 9)//构造函数
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            ConPts.Add(pMid);
            // ifArc becomes true only when GMath.GetArcCenter returns a centre. When it returns
            // null, the sign is drawn as straight, pMid stays in ConPts[2] but the straight
            // drawing ignores it, and straight copies replace it with the midpoint.
            DbPt arcCenterPt = GMath.GetArcCenter(pSt, pEnd, pMid);
            if (arcCenterPt != null)
            {
                ifArc = true;
            }
            IfStLink = stLink;
            IfEndLink = endLink;
            ReinClose = reinclose;
            BeamUid = beam.UniqueId;
            Beam = beam;
            ViewSc = viewSc;
            penIndex = pIndex;
        }
        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="binaryWriter">二进制写入对象</param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Record layout is the type name, version 0, common element data from PubSave, then
            // the six fields below. DataLoad reads them back in exactly this order, so a new field
            // must go in the same position in both methods.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);

            binaryWriter.Write(penIndex);
            binaryWriter.Write(BeamUid);
            binaryWriter.Write(ifArc);
            binaryWriter.Write(IfStLink);
            binaryWriter.Write(IfEndLink);
            binaryWriter.Write(ReinClose);
        }
        /// <summary>
        /// 数据读取
        /// </summary>
        /// <param name="binaryReader">二进制读取对象</param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Reading starts at the version number, so the type name that DataSave writes first
            // must be consumed before this call. Any version other than 0 reads nothing and leaves
            // every field as it was.
            int versionNum = binaryReader.ReadInt32();
            if (versionNum == 0)
            {
                PubLoad(binaryReader);

                // Beam itself is not restored here; ReBuildRele must be called with the loaded
                // beams before Activate.
                penIndex = binaryReader.ReadInt32();
                BeamUid = binaryReader.ReadString();
                ifArc = binaryReader.ReadBoolean();
                IfStLink = binaryReader.ReadBoolean();
                IfEndLink = binaryReader.ReadBoolean();
                ReinClose = binaryReader.ReadBoolean();
            }
        }
        /// <summary>
        /// 对象唯一性处理
        /// </summary>
        public override void Activate()
        {
            // Activate rebuilds all geometry from ConPts and the flags, so the old lines and texts
            // are cleared first; otherwise each call would append duplicates.
            Lines.Clear();
            Texts.Clear();
            DbPt cenPt = null;
            int r = 0;
            int showIndex = 0;
            // All lines use pen 35 when ReinClose is set, and penIndex otherwise.
            if (!ReinClose)
            {
                showIndex = penIndex;
            }
            else
            {
                showIndex = 35;
            }
            if (!ifArc)
            {
                DbLine lineM = new DbLine(ConPts[0], ConPts[1], showIndex);
                Lines.Add(lineM);
                DbLine lineR, lineL;
                // These two helper lines lie 185 units to either side of the axis. They only
                // locate the feet of the V-shaped end marks and are not added to Lines.
                lineR = GMath.LineOffset(lineM, true, 185);
                lineL = GMath.LineOffset(lineM, false, 185);
                DbPt footPtR, footPtL;

                if (IfStLink)
                {
                    // The point on the axis lies min(200, length/3) from the start: a 900-long
                    // axis gives 200 and a 450-long one gives 150. Its feet on the helper lines,
                    // joined to the start vertex, form a V opening into the span.
                    DbPt ptOnLine = GMath.GetPtOnLine(lineM, true, Math.Min(200, lineM.GetLong() / 3));
                    footPtR = GMath.FootPt(lineR, ptOnLine);
                    footPtL = GMath.FootPt(lineL, ptOnLine);
                    Lines.Add(new DbLine(new DbPt(lineM.ptSt.X, lineM.ptSt.Y), footPtR, showIndex));
                    Lines.Add(new DbLine(new DbPt(lineM.ptSt.X, lineM.ptSt.Y), footPtL, showIndex));
                }
                if (IfEndLink)
                {
                    // Builds the same V mark at the end vertex, measured back from the end.
                    DbPt ptOnLine = GMath.GetPtOnLine(lineM, false, Math.Min(200, lineM.GetLong() / 3));
                    footPtR = GMath.FootPt(lineR, ptOnLine);
                    footPtL = GMath.FootPt(lineL, ptOnLine);
                    Lines.Add(new DbLine(new DbPt(lineM.ptEnd.X, lineM.ptEnd.Y), footPtR, showIndex));
                    Lines.Add(new DbLine(new DbPt(lineM.ptEnd.X, lineM.ptEnd.Y), footPtL, showIndex));
                }

                // Straight bounds are a circle centred on the axis midpoint with radius half the
                // axis length, truncated to int; ends (0,0) and (1000,0) give centre (500,0) and r
                // 500. The note added below is not included in these bounds.
                cenPt = new DbPt((ConPts[0].X + ConPts[1].X) / 2.0, (ConPts[0].Y + ConPts[1].Y) / 2.0);
                r = (int)(GMath.Distance(cenPt, ConPts[0]));

                double beamOffset = Beam.GetBeamOffset();
                // The note is drawn unless both shareStr5_2 and shareStr6_2 still hold "xxxx", and
                // always when the beam offset exceeds 10 in magnitude. For example, both "xxxx"
                // with an offset of -50 still draws it.
                if (!(Beam.shareStr5_2 == "xxxx" && Beam.shareStr6_2 == "xxxx") || Math.Abs(beamOffset) > 10)
                {
                    double len = GMath.Distance(ConPts[0], ConPts[1]);
                    DbPt ptMid = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);
                    double xLen = len / 2;
                    double yLen = xLen;
                    List<string> beamNotes = new List<string>();
                    beamNotes.Add(Beam.BeamType.GetSecName());
                    // The offset is shown divided by 1000 to three decimals in parentheses, so -50
                    // becomes "(-0.050)".
                    beamNotes.Add("(" + (beamOffset / 1000.0).ToString("f3") + ")");
                    // The azimuth is converted from radians to degrees. Above 90.1 the text angle
                    // becomes 180 minus it and the note goes to the true side; otherwise it is
                    // negated and the note goes to the false side (120 gives 60, 30 gives -30).
                    // Either way the anchor is the midpoint of the axis offset by half the beam
                    // width plus 450.
                    double ang = GMath.LineAzimuth(ConPts[0], ConPts[1]) * 180 / Math.PI;
                    if (ang > 90.1)
                    {
                        ang = 180 - ang;
                        DbLine tempLine = GMath.LineOffset(new DbLine(ConPts[0], ConPts[1], 9), true, (Beam.BeamType.B / 2) + 450);
                        ptMid = tempLine.GetMid();
                    }
                    else
                    {
                        ang = -ang;
                        DbLine tempLine = GMath.LineOffset(new DbLine(ConPts[0], ConPts[1], 9), false, (Beam.BeamType.B / 2) + 450);
                        ptMid = tempLine.GetMid();
                    }
                    // Text size 400*ViewSc/100 uses integer arithmetic, so ViewSc 50 gives 200 and
                    // 150 gives 600. The helper element is activated only to copy its Lines and
                    // Texts into this one.
                    SubReinStr_B sR = new SubReinStr_B(beamNotes, ptMid, ang, xLen, yLen, 400 * ViewSc / 100, ViewSc);
                    sR.Activate();
                    this.Lines.AddRange(sR.Lines);
                    this.Texts.AddRange(sR.Texts);
                }

            }
            else
            {
                // Arc axis through ConPts[0], ConPts[2] (a point on the arc) and ConPts[1]; its
                // centre is then recomputed from the three stored points.
                DbLine lineM = new DbLine(ConPts[0], ConPts[1], ConPts[2], showIndex);
                Lines.Add(lineM);
                DbPt arcCenPt = GMath.GetArcCenter(lineM.ptSt, lineM.ptEnd, lineM.ptMid);
                if (IfStLink)
                {
                    // For an arc, each end mark is aligned with a chord. A point min(200,
                    // lineM.GetLong()/3) along the arc is projected from the centre onto the arc,
                    // and the chord from the start vertex to that crossing stands in for the axis,
                    // with the same 185 offsets and V construction.
                    DbPt ptOnLine = GMath.GetPtOnLine(lineM, true, Math.Min(200, lineM.GetLong() / 3));
                    DbPt cross = GMath.LineArcCross(new DbLine(arcCenPt, ptOnLine, 9), lineM);
                    DbLine radLine = new DbLine(lineM.ptSt, cross, 9);

                    DbLine lineR, lineL;
                    lineR = GMath.LineOffset(radLine, true, 185);
                    lineL = GMath.LineOffset(radLine, false, 185);
                    DbPt footPtR, footPtL;

                    // The V depth is measured again along the chord as min(200, chord/3), so it
                    // can be shorter than the distance used to find the chord.
                    DbPt ptOnLine2 = GMath.GetPtOnLine(radLine, true, Math.Min(200, radLine.GetLong() / 3));
                    footPtR = GMath.FootPt(lineR, ptOnLine2);
                    footPtL = GMath.FootPt(lineL, ptOnLine2);
                    Lines.Add(new DbLine(new DbPt(lineM.ptSt.X, lineM.ptSt.Y), footPtR, showIndex));
                    Lines.Add(new DbLine(new DbPt(lineM.ptSt.X, lineM.ptSt.Y), footPtL, showIndex));
                }
                if (IfEndLink)
                {
                    // Builds the same mark at the end vertex. The second GetPtOnLine still
                    // measures from radLine's start, which here is the end vertex.
                    DbPt ptOnLine = GMath.GetPtOnLine(lineM, false, Math.Min(200, lineM.GetLong() / 3));
                    DbPt cross = GMath.LineArcCross(new DbLine(arcCenPt, ptOnLine, 9), lineM);
                    DbLine radLine = new DbLine(lineM.ptEnd, cross, 9);

                    DbLine lineR, lineL;
                    lineR = GMath.LineOffset(radLine, true, 185);
                    lineL = GMath.LineOffset(radLine, false, 185);
                    DbPt footPtR, footPtL;

                    DbPt ptOnLine2 = GMath.GetPtOnLine(radLine, true, Math.Min(200, radLine.GetLong() / 3));
                    footPtR = GMath.FootPt(lineR, ptOnLine2);
                    footPtL = GMath.FootPt(lineL, ptOnLine2);
                    Lines.Add(new DbLine(new DbPt(lineM.ptEnd.X, lineM.ptEnd.Y), footPtR, showIndex));
                    Lines.Add(new DbLine(new DbPt(lineM.ptEnd.X, lineM.ptEnd.Y), footPtL, showIndex));
                }

                // Arc bounds are centred on ConPts[2], the point on the arc rather than the arc
                // centre, with radius the larger distance to either end. No offset note is drawn
                // for arcs.
                cenPt = ConPts[2];
                r = (int)(Math.Max(GMath.Distance(cenPt, ConPts[0]), GMath.Distance(cenPt, ConPts[1])));
            }
            EleArea = new DbEleArea(cenPt, r);
        }
        /// <summary>
        /// 复制（平移）
        /// </summary>
        /// <param name="X">平移X</param>
        /// <param name="Y">平移Y</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_s(double X, double Y)//对象进行复制,平移操作
        {
            // Copies resolve the pen the same way Activate does and pass it as the copy's
            // penIndex, so a ReinClose copy carries 35 in penIndex.
            int showIndex = 0;
            if (!ReinClose)
            {
                showIndex = penIndex;
            }
            else
            {
                showIndex = 35;
            }
            if (!ifArc)
            {
                DbPt sPt, ePt;
                // Only control points whose Status is 1 move and the rest are reused as they are,
                // so moving one end stretches the sign. A straight copy recomputes its midpoint
                // from the new ends.
                sPt = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                ePt = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                // The copy shares this Beam object and is activated before it is returned, so Beam
                // must already be set.
                BeamSeatSign_B returnP = new BeamSeatSign_B(sPt, ePt, IfStLink, IfEndLink, Beam, ReinClose, ViewSc, showIndex);
                returnP.Activate();
                return returnP;
            }
            DbPt pSt, pEnd, pMid;
            pSt = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            pEnd = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            pMid = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            BeamSeatSign_B returnPt = new BeamSeatSign_B(pSt, pEnd, pMid, IfStLink, IfEndLink, Beam, ReinClose, ViewSc, showIndex);
            returnPt.Activate();
            return returnPt;
        }
        /// <summary>
        /// 复制（旋转)
        /// </summary>
        /// <param name="pt">旋转点</param>
        /// <param name="ang">旋转角度</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            int showIndex = 0;
            if (!ReinClose)
            {
                showIndex = penIndex;
            }
            else
            {
                showIndex = 35;
            }
            if (!ifArc)
            {
                DbPt sPt, ePt;
                // Rotation moves every control point regardless of Status.
                sPt = (ConPts[0].Rotate(pt, ang));
                ePt = (ConPts[1].Rotate(pt, ang));
                BeamSeatSign_B returnP = new BeamSeatSign_B(sPt, ePt, IfStLink, IfEndLink, Beam, ReinClose, ViewSc, showIndex);
                returnP.Activate();
                return returnP;
            }
            DbPt pSt, pEnd, pMid;
            pSt = (ConPts[0].Rotate(pt, ang));
            pEnd = (ConPts[1].Rotate(pt, ang));
            pMid = (ConPts[2].Rotate(pt, ang));
            BeamSeatSign_B returnPt = new BeamSeatSign_B(pSt, pEnd, pMid, IfStLink, IfEndLink, Beam, ReinClose, ViewSc, showIndex);
            returnPt.Activate();
            return returnPt;
        }
        /// <summary>
        /// 复制（镜像）
        /// </summary>
        /// <param name="line">镜像线</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_m(DbLine line)
        {
            int showIndex = 0;
            if (!ReinClose)
            {
                showIndex = penIndex;
            }
            else
            {
                showIndex = 35;
            }
            if (!ifArc)
            {
                DbPt sPt, ePt;
                // Mirrored ends keep their roles: IfStLink still applies to the image of
                // ConPts[0].
                sPt = ConPts[0].Mirror(line);
                ePt = ConPts[1].Mirror(line);
                BeamSeatSign_B returnP = new BeamSeatSign_B(sPt, ePt, IfStLink, IfEndLink, Beam, ReinClose, ViewSc, showIndex);
                returnP.Activate();
                return returnP;
            }
            DbPt pSt, pEnd, pMid;
            pSt = ConPts[0].Mirror(line);
            pEnd = ConPts[1].Mirror(line);
            pMid = ConPts[2].Mirror(line);
            BeamSeatSign_B returnPt = new BeamSeatSign_B(pSt, pEnd, pMid, IfStLink, IfEndLink, Beam, ReinClose, ViewSc, showIndex);
            returnPt.Activate();
            return returnPt;
        }
        /// <summary>
        /// 提示内容
        /// </summary>
        /// <param name="str1">信息1</param>
        /// <param name="str2">信息2</param>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "梁端支座示意";
            str2 = null;
        }
        /// <summary>
        /// 重构相关对象
        /// </summary>
        /// <param name="Beams">支座所依附的梁</param>
        public void ReBuildRele(List<GuiBeam> Beams)
        {
            // Searches linearly for the first beam whose UniqueId equals BeamUid. If none matches,
            // Beam keeps its previous value, which is null for an element built with the
            // parameterless constructor.
            foreach (GuiBeam beam in Beams)
            {
                if (BeamUid == beam.UniqueId)
                {
                    Beam = beam;
                    break;
                }
            }
        }
    }
}
