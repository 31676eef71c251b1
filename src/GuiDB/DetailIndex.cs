/*
 * Builds a detail-index symbol as a drawable element. The symbol has a leader from ConPts[0] to
 * ConPts[1], an offset line ending at ConPts[2], an optional extra leg to ConPts[3], and a circle
 * split by a horizontal line that anchors two texts. Activate regenerates Lines, Circles, text
 * placement and EleArea from the control points and the two flags, so it must run after any point
 * or flag change. The property setters and every move, rotate and mirror method end by calling it.
 * DataSave and DataLoad store the two flags after the shared element data.
 */
using System;
using System.ComponentModel;
using System.IO;
using SyteNix;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// Activate indexes ConPts[0..2] and Texts[0..1] directly, so an instance needs at least three
    /// control points and two texts before it is activated. The parameterless constructor leaves
    /// both empty for PubCopy or DataLoad to fill.
    /// </summary>
    [Serializable]
    public class DetailIndex : DbElement
    {
        /// <summary>
        /// When true, Activate keeps or creates a fourth control point and draws an extra leg from
        /// ConPts[1] to it. When false, Activate removes that point.
        /// </summary>
        private bool ifTrans = false;

        [ReadOnly(false)]
        [Category("字符数据")]
        [DisplayName("是否转折:")]
        [Description("是否转折")]
        public bool IfTrans { get => ifTrans; set { ifTrans = value; Activate(); } }

        /// <summary>
        /// Picks the side of the leader on which Activate builds the offset line; it is passed
        /// straight to GMath.LineOffset.
        /// </summary>
        private bool ifRight = true;

        [ReadOnly(false)]
        [Category("字符数据")]
        [DisplayName("向右看:")]
        [Description("是否向右看")]
        public bool IfRight { get => ifRight; set { ifRight = value; Activate(); } }

        public DetailIndex() : base()
        {
            base.UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Seeds three control points: ConPts[0] at lk's start, ConPts[1] from GMath.GetPtOutLine
        /// on the start-to-end line at distance 1100, and ConPts[2] at lk's end. It then adds the
        /// two texts in the order Activate expects. Activate is not called here.
        /// </summary>
        public DetailIndex(DbLine lk, string textStr1, string textStr2 = "-") : base()
        {
            base.UniqueId = Guid.NewGuid().ToString();

            //引出标注的三个点
            DbPt ptSt = lk.ptSt;
            DbPt ptEnd = lk.ptEnd;

            //引线
            this.ConPts.Add(new DbPt(ptSt.X, ptSt.Y));
            DbLine dbLine = new DbLine(ptSt, ptEnd, 9);
            this.ConPts.Add(GMath.GetPtOutLine(dbLine, false, 1100));
            this.ConPts.Add(new DbPt(ptEnd.X, ptEnd.Y));

            //文字
            DbText text_0 = new DbText();
            text_0.TextStr = textStr1;
            this.Texts.Add(text_0);

            DbText text_1 = new DbText();
            text_1.TextStr = textStr2;
            this.Texts.Add(text_1);
        }

        /// <summary>
        ///  二进制文件保存
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            // Version 1 layout is shared data, then ifTrans, then ifRight. DataLoad reads it in
            // this order and begins at this version integer, not at the type name.
            binaryWriter.Write(1);  //数据类型版本
            base.PubSave(binaryWriter);

            binaryWriter.Write(ifTrans);
            binaryWriter.Write(ifRight);
        }

        /// <summary>
        ///  二进制文件载入
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // A version other than 0 or 1 matches neither branch and leaves the element unchanged.
            int type = binaryReader.ReadInt32();
            if (type == 1)
            {
                base.PubLoad(binaryReader);
                ifTrans = binaryReader.ReadBoolean();
                ifRight = binaryReader.ReadBoolean();
            }
            if (type == 0)
            {
                // Version 0 data holds a length after the shared data, read as Int32 and widened
                // to double. A point at that distance along ConPts[0]→ConPts[1] is inserted at
                // index 2, so the result has the version 1 point layout. This needs at least two
                // points from PubLoad.
                base.PubLoad(binaryReader);
                double lineLen = binaryReader.ReadInt32();
                DbLine line_1 = new DbLine(this.ConPts[0], this.ConPts[1], 9);
                this.ConPts.Insert(2, GMath.GetPtOnLine(line_1, true, lineLen));
                ifTrans = binaryReader.ReadBoolean();
                ifRight = binaryReader.ReadBoolean();
            }
        }

        public override DbElement EleCopy(bool changeUid = false)
        {
            // PubCopy supplies the shared data and the two flags are copied by hand. The UniqueId
            // is kept unless changeUid is set.
            DetailIndex result = new DetailIndex();
            PubCopy(result);

            result.ifTrans = this.ifTrans;
            result.ifRight = ifRight;

            if (changeUid)
            {
                result.UniqueId = Guid.NewGuid().ToString();
            }

            return result;
        }

        public override void Activate()
        {
            // Lines and Circles are rebuilt from empty on each call, so repeated calls do not pile
            // up geometry. Texts are reused and only repositioned.
            this.Lines.Clear();
            this.Circles.Clear();
            double textHig = GFunc.TextScale(this.TextScaleIndex);

            DbLine dbLine1 = new DbLine(ConPts[0], ConPts[1], 46);
            this.Lines.Add(dbLine1);

            //L2
            DbLine dbLine2 = GMath.LineOffset(dbLine1, ifRight, 100);
            ConPts[2] = GMath.FootPt(dbLine2, ConPts[2]);
            dbLine2 = new DbLine(dbLine2.ptSt, ConPts[2], 9);
            dbLine2.penIndex = 45;
            this.Lines.Add(dbLine2);

            // If the leader runs rightwards, the new fourth point is 1000 right of ConPts[1];
            // otherwise it is 1000 left. Equal X counts as leftwards.
            bool ifToRight = ConPts[1].X > ConPts[0].X ? true : false;

            if (ifTrans)
            {
                // The fourth point is created only when missing, so a position the user has edited
                // survives later activations.
                if (!(ConPts.Count == 4)) { ConPts.Add(ConPts[1].Move(ifToRight ? 1000 : -1000, 0)); }
                DbLine oneMoreLine = new DbLine(ConPts[1], ConPts[3], 9);
                this.Lines.Add(oneMoreLine);
            }
            else
            {
                if (ConPts.Count == 4)
                {
                    ConPts.RemoveAt(3);
                }
            }

            // The circle hangs off the last leg: ConPts[3]→ConPts[1] when the extra leg exists,
            // otherwise ConPts[1]→ConPts[0].
            DbPt pt0 = ConPts[ConPts.Count == 4 ? 3 : 1];
            DbPt pt1 = ConPts[ConPts.Count == 4 ? 1 : 0];
            DbLine dbLine3 = new DbLine(pt0, pt1, 9);

            //L3
            //800半径的圆
            DbPt dbPt_1 = GMath.GetPtOutLine(dbLine3, true, 400 * textHig);
            DbLine line_1 = new DbLine(dbPt_1.Move(-400 * textHig, 0), dbPt_1.Move(400 * textHig, 0), 9);
            DbPt ptOrigin = line_1.ptMid;
            this.Lines.Add(line_1);
            DbCircle dbCircle = new DbCircle(ptOrigin, 800 * textHig, 9, false);
            this.Circles.Add(dbCircle);

            //确定EleArea
            DbPt ptInit = new DbLine(ConPts[0], dbPt_1, 9).ptMid;
            double tempDis = GMath.Distance(ptInit, ConPts[0]);
            tempDis = Math.Max(tempDis, GMath.Distance(ptInit, GMath.GetPtOutLine(dbLine3, true, 800 * textHig)));
            this.EleArea = new DbEleArea(ptInit, (int)tempDis);

            //L3的文字
            Texts[0].Pt = ptOrigin;
            // Both texts share the circle centre and differ only in vertical alignment (2 for
            // Texts[0], 1 for Texts[1]). CalOutRec recomputes each outline rectangle after
            // placement.
            Texts[0].TypeIndex = 2;
            Texts[0].HorAlign = 0;
            Texts[0].VerAlign = 2;
            Texts[0].CalOutRec(DbElement.graphics_font, this.TextScaleIndex);

            Texts[1].Pt = ptOrigin;
            Texts[1].TypeIndex = 2;
            Texts[1].HorAlign = 0;
            Texts[1].VerAlign = 1;
            Texts[1].CalOutRec(DbElement.graphics_font, this.TextScaleIndex);
        }

        /// <summary>
        /// Only points with Status 1 move by (X, Y). If the leader's direction changes (not
        /// parallel within 0.01), ConPts[2] is placed on the new leader at the old start-to-foot
        /// distance. Otherwise ConPts[2] is projected onto the old leader. Activate then re-snaps
        /// it to the offset line.
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbLine lineOld = new DbLine(ConPts[0], ConPts[1], 9);
            DbLine lineNew = new DbLine(pt1, pt2, 9);

            DbPt ptFootOld = GMath.FootPt(lineOld, ConPts[2]);
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];

            if (!GMath.IfParallel(lineOld, lineNew, 0.01))
            {
                pt3 = GMath.GetPtOnLine(lineNew, true, GMath.Distance(ConPts[0], ptFootOld));
            }
            else
            {
                pt3 = GMath.FootPt(lineOld, pt3);
            }

            ConPts[0] = pt1;
            ConPts[1] = pt2;
            ConPts[2] = pt3;

            // The optional fourth point moves only when it is itself selected.
            if (this.ConPts.Count == 4)
            {
                DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
                ConPts[3] = pt4;
            }

            this.Activate();
        }
        /// <summary>
        /// Uses the same point rules as EleMove_s, but writes the results into a copy with a new
        /// UniqueId and leaves this element unchanged.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbLine lineOld = new DbLine(ConPts[0], ConPts[1], 9);
            DbLine lineNew = new DbLine(pt1, pt2, 9);

            DbPt ptFootOld = GMath.FootPt(lineOld, ConPts[2]);
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];

            if (!GMath.IfParallel(lineOld, lineNew, 0.01))
            {
                pt3 = GMath.GetPtOnLine(lineNew, true, GMath.Distance(ConPts[0], ptFootOld));
            }
            else
            {
                pt3 = GMath.FootPt(lineOld, pt3);
            }

            DbElement result = this.EleCopy(true);

            result.ConPts[0] = pt1;
            result.ConPts[1] = pt2;
            result.ConPts[2] = pt3;

            if (this.ConPts.Count == 4)
            {
                DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
                result.ConPts[3] = pt4;
            }

            // Assigned before Activate because textHig and the text outlines are computed from
            // TextScaleIndex.
            result.TextScaleIndex = this.TextScaleIndex;
            result.Activate();
            return result;
        }
        /// <summary>
        /// Rotates every control point about pt by ang, whatever its selection state, and returns a
        /// re-activated copy with a new UniqueId.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            DbPt pt3 = ConPts[2].Rotate(pt, ang);

            DbElement result = this.EleCopy(true);

            result.ConPts[0] = pt1;
            result.ConPts[1] = pt2;
            result.ConPts[2] = pt3;

            if (this.ConPts.Count == 4)
            {
                DbPt pt4 = ConPts[3].Rotate(pt, ang);
                result.ConPts[3] = pt4;
            }

            result.TextScaleIndex = this.TextScaleIndex;
            result.Activate();
            return result;
        }
        /// <summary>
        /// Every point is mirrored across line into a copy. ifRight is copied unchanged, so
        /// Activate rebuilds the offset line on that same flagged side of the mirrored leader.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            DbPt pt3 = ConPts[2].Mirror(line);

            DbElement result = this.EleCopy(true);

            result.ConPts[0] = pt1;
            result.ConPts[1] = pt2;
            result.ConPts[2] = pt3;

            if (this.ConPts.Count == 4)
            {
                DbPt pt4 = ConPts[3].Mirror(line);
                result.ConPts[3] = pt4;
            }

            result.TextScaleIndex = this.TextScaleIndex;
            result.Activate();
            return result;
        }

        public override void EleTips(out string str1, out string str2)
        {
            // Tip label for this element type; the second string is always null.
            str1 = "详图索引";
            str2 = null;
        }
    }
}
