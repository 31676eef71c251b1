/*
 * A diameter dimension for a drawing element is kept as three control points: ConPts[0] and
 * ConPts[1] are the ends of the diameter, and ConPts[2] is where the leader ends and the text
 * sits. Activate rebuilds the drawing from those points: the Lines, Texts and Circles lists, and
 * the EleArea bounds. It can also move ConPts[1] and ConPts[2] so the leader is long enough for
 * the label. The move, rotate and mirror methods work out new control points and then call
 * Activate. The BackDbEle_* variants do the same on a new instance and leave this one unchanged.
 * DataSave and DataLoad must keep the same field order.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using CyvaZa;
using SyteNix;

namespace GuiDB
{
    [Serializable]
    public class GuiDimDia : DbElement
    {
        /// <summary>
        /// Activate recomputes this from the distance between ConPts[0] and ConPts[1], so a value
        /// assigned here lasts only until the next Activate.
        /// </summary>
        public double Dia; //标注直径
        /// <summary>
        /// The string "xxxx" means no replacement text, so reading it gives "" and assigning ""
        /// stores "xxxx"; any other value replaces the measured label in Activate.
        /// </summary>
        [Category("几何数据"), DisplayName("文字替代:"), Description("用文字替代实际的标高数值"), ReadOnly(false)]
        public string TextStr
        { //根据TextStr的具体情况采取不同的动作
            get
            {
                if (textStr == "xxxx")
                    return "";
                else
                    return textStr;
            }
            set
            {
                textStr = (value == "") ? "xxxx" : value;
                Activate();
            }
        }
        private string textStr = "xxxx";
        [Category("几何数据"), DisplayName("小数精度:"), Description("精确到第几位小数"), ReadOnly(false), TypeConverter(typeof(EnumTypeConverter))]
        public DoublePre DouPre
        {
            get { return douPre; }
            set { douPre = value;  Activate(); }
        }
        /// <summary>
        /// Writing this public field directly does not call Activate; only the DouPre setter
        /// redraws.
        /// </summary>
        public DoublePre douPre = DoublePre.Num3;//精确到
        /// <summary>
        /// Saved, copied and passed through the constructors, but Activate never reads it.
        /// </summary>
        public double Scale = 1.0; //当前比例

        public GuiDimDia()
        {
            UniqueId = System.Guid.NewGuid().ToString();
        }
        //三点确定直径标注 
        public GuiDimDia(DbPt pt1, DbPt pt2, DbPt pt3, double Sc = 1.0)
        {
            UniqueId = System.Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            DbLine ln = new DbLine(ConPts[0], ConPts[1], 9);
            // The third point is projected onto the diameter line, so a new dimension always
            // starts with its text point on that line.
            ConPts.Add(GMath.FootPt(ln, new DbPt(pt3.X, pt3.Y)));
            Scale = Sc;
        }
        //数据存储
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The write order must match what DataLoad reads after the version; any new field
            // should go after douPre along with a new version number.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0); //版本
            PubSave(binaryWriter);
            binaryWriter.Write(Dia);
            binaryWriter.Write(Scale);
            binaryWriter.Write(textStr);
            binaryWriter.Write((int)douPre);
        }
        //数据载入
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Starts with the version integer; the type-name string that DataSave writes first is
            // not read here.
            int verion = binaryReader.ReadInt32();
            // Any version other than 0 reads nothing more and leaves every field at its current
            // value.
            if (verion == 0)
            {
                PubLoad(binaryReader);
                Dia = binaryReader.ReadDouble();
                Scale = binaryReader.ReadDouble();
                textStr = binaryReader.ReadString();
                douPre = (DoublePre)binaryReader.ReadInt32();
            }
        }

        //返回相同内容的新实例.此方法一般用于撤消操作,如changeUid为真,则Uid也改变
        public override DbElement EleCopy(Boolean changeUid = false)
        {
            GuiDimDia newDbEle = new GuiDimDia();
            PubCopy(newDbEle);
            newDbEle.Dia = Dia;
            newDbEle.Scale = Scale;
            newDbEle.textStr = textStr;
            newDbEle.douPre = douPre;
            // The fresh GUID is set after PubCopy, so it replaces whatever identifier PubCopy
            // copied.
            if (changeUid)
            {
                newDbEle.UniqueId = System.Guid.NewGuid().ToString();
            }
            return newDbEle;
        }
        //激活(激活仅生成图形数据,并不改变源数据)
        public override void Activate()
        {
            Lines.Clear();
            Texts.Clear();
            Circles.Clear();
            // Dia is measured again here, so each drag updates the label; a label is "∅" followed
            // by Dia.
            Dia = GMath.Distance(ConPts[0], ConPts[1]);
            double SC = GFunc.TextScale(TextScaleIndex); //文字比例因子
            DbPt HDBZPoint = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);//中心点
            double CS = this.Dia; //范围半径
            double DiameterPos = Dia / 2;

            DbLine DiameterLine = new DbLine(ConPts[0], ConPts[1], 9);
            // The integer value of douPre gives the number of fixed decimals, e.g. a value of 3
            // gives format "f3", and Dia 100 then prints as "∅100.000".
            string decs = "f" + ((int)this.douPre).ToString();//小数化要求
            string B = "∅" + Dia.ToString(decs);
            int le = B.Length;
            // This is the minimum leader length, and it grows with the label's length. For
            // example, with SC 1 and the 8-character "∅100.000", (int)(250 + 8*130) = 1290.
            int LFEE = (int)(SC * (250 + le * 130));//标注线长度 
            int RM = 0;

            // This case is the text point lying on the diameter line within 0.01, as GMath.IfOn
            // judges it, which is the state the constructor produces.
            if (GMath.IfOn(DiameterLine, ConPts[2], 0.01))
            {//一般标注
                if (GMath.Distance(ConPts[1], ConPts[2]) < LFEE)
                {
                    DbPt PT11 = GMath.GetPtOutLine(DiameterLine, true, LFEE);
                    DbLine BZLF111 = new DbLine(PT11, DiameterLine.ptEnd, 9);
                    // When the text point is closer than LFEE to ConPts[1], it is moved out along
                    // the line to LFEE, and RM records this so the text side is swapped later.
                    ConPts[2] = GMath.GetPtOnLine(DiameterLine, false, LFEE);
                    RM = 1;
                }
            }
            else
            {//其他标注
                // The text point is within one radius of ConPts[0], so the leader stays inside the
                // circle.
                if (GMath.Distance(ConPts[0], ConPts[2]) <= DiameterPos)
                {//内部标注(左侧内部标注)
                    // ConPts[1] is placed again by GetPtOutLine at one radius from the diameter
                    // line.
                    ConPts[1] = GMath.GetPtOutLine(DiameterLine, true, DiameterPos);
                    if (DiameterPos < LFEE)
                    {
                        DbPt PT11 = GMath.GetPtOnLine(DiameterLine, false, 10);
                        DbLine BZLF111 = new DbLine(ConPts[1], PT11, 9);
                        // When the radius is too short for the label, the text point is extended
                        // along a short line at ConPts[1] to reach LFEE in total, counting the 10
                        // units of that line.
                        ConPts[2] = GMath.GetPtOutLine(BZLF111, false, LFEE - 10);
                    }
                }
                else
                {//剩余的非内部标注
                    DbLine ln = new DbLine(ConPts[0], ConPts[2], 9);
                    // If ConPts[1] lies on the line from ConPts[0] to the text point, the text is
                    // outside the circle beyond ConPts[1]. Its leader is then stretched to at
                    // least LFEE.
                    if (GMath.IfOn(ln, ConPts[1], 0.01))
                    {//右侧标注和右侧内部标注
                        if (GMath.Distance(ConPts[1], ConPts[2]) < LFEE)
                        {
                            ConPts[2] = GMath.GetPtOutLine(DiameterLine, false, LFEE);
                        }
                    }
                    else
                    {//点号大于直线时
                        if (GMath.Distance(ConPts[1], ConPts[0]) < LFEE + DiameterPos)
                        {
                            // Otherwise the text point is pushed out to LFEE plus the radius when
                            // it is closer than that to ConPts[0].
                            ConPts[2] = GMath.GetPtOutLine(DiameterLine, true, LFEE + DiameterPos);
                        }
                    }
                    // For outside text the bounds radius becomes the reach from ConPts[0] to the
                    // text point instead of the diameter.
                    CS = GMath.Distance(ConPts[0], ConPts[2]); //CS定为原点到引出点的距离
                }
            }

            // The leader is drawn from the text point to ConPts[1], and a dot of DbPara.CPointDia
            // marks ConPts[1].
            DbLine BZLF11 = new DbLine(ConPts[2], ConPts[1], 16);
            Lines.Add(BZLF11);


            DbCircle C1 = new DbCircle(ConPts[1], DbPara.CPointDia, 16, true);
            Circles.Add(C1);


            double LineAngle = GMath.LineAzimuth(ConPts[0], ConPts[1]);
            // The text angle is the negated azimuth in degrees.
            double TAngle = -LineAngle * 180 / Math.PI;
            int WZW = 1; //文字位置
            double Long1 = GMath.Distance(HDBZPoint, ConPts[2]);

            // For azimuths in (π/2, 3π/2] the text is turned 180° so it does not read upside down.
            if (LineAngle > Math.PI / 2 && LineAngle <= Math.PI / 2 * 3)
            {
                TAngle = TAngle + 180;
                if (Long1 <= DiameterPos)
                {
                    WZW = 2;
                }
            }
            // WZW ends as 2 when the text is turned and inside the radius, or not turned and
            // outside it; otherwise it stays 1.
            if (Long1 > DiameterPos)
            {
                if (LineAngle < Math.PI / 2 || LineAngle >= Math.PI / 2 * 3)
                {
                    WZW = 2;
                }
            }
            // After the first branch lengthened the leader, a diameter shorter than LFEE swaps the
            // text side.
            if (RM == 1)
            {
                if (Dia < LFEE)
                {
                    if (WZW == 2)
                    {
                        WZW = 1;
                    }
                    else
                    {
                        WZW = 2;
                    }
                }
            }
            bool QD = false;
            // Any value other than the "xxxx" sentinel replaces the measured label, and QD marks
            // the text as replaced.
            if (textStr != "xxxx")
            {
                B = textStr;
                QD = true;
            }
            DbText HDText = new DbText(ConPts[2], TAngle, 2, B, WZW, 2, QD, 0, false);
            HDText.CalOutRec(DbElement.graphics_font, TextScaleIndex);
            Texts.Add(HDText);

            // The bounds radius grows to reach both ends of the text rectangle's top edge,
            // measured from ConPts[0], and is truncated to int for DbEleArea.
            CS = Math.Max(CS, GMath.Distance(ConPts[0], HDText.TextRec.Line_U.ptSt));
            CS = Math.Max(CS, GMath.Distance(ConPts[0], HDText.TextRec.Line_U.ptEnd));
            EleArea = new DbEleArea(HDBZPoint, (int)CS);
        }
        //坐标形式确定的图元移动
        public override void EleMove_s(double X, double Y)
        {
            DbPt HDBZPoint = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);//中心点
            // Status == 1 marks the dragged point; they are tested in order 0, 1, 2, so only the
            // first marked one moves.
            if (ConPts[0].Status == 1)
            {//移动第一个点
                ConPts[0] = ConPts[0].Move(X, Y);
                DbLine b11 = new DbLine(ConPts[0], HDBZPoint, 9);
                double Long2 = b11.GetLong();
                // ConPts[1] is rebuilt from the line that runs from the moved ConPts[0] through
                // the old centre. It is placed with GetPtOutLine at that line's own length.
                ConPts[1] = GMath.GetPtOutLine(b11, false, Long2);
                // The text point is projected onto the new line.
                ConPts[2] = GMath.FootPt(b11, ConPts[2]);
            }
            else if (ConPts[1].Status == 1)
            {//移动第二个点
                double HDF = Dia / 2;
                // The leader length is taken before ConPts[1] moves, so the new leader keeps the
                // same length.
                double Long2 = GMath.Distance(ConPts[1], ConPts[2]);//不会为0
                                                                    //移动圆周点
                ConPts[1] = ConPts[1].Move(X, Y);
                DbLine l11 = new DbLine(HDBZPoint, ConPts[1], 9);
                // The diameter turns to follow the dragged point, but its radius HDF stays the
                // same, so Dia does not change.
                ConPts[0] = GMath.GetPtOutLine(l11, true, HDF);
                //移动引出点
                l11 = new DbLine(HDBZPoint, GMath.GetPtOutLine(l11, false, HDF + Long2), 9);
                ConPts[1] = GMath.GetPtOnLine(l11, true, HDF);
                // This compares the new ConPts[0] with the not-yet-moved text point to choose
                // whether the text goes outside or inside the circle.
                if (GMath.Distance(ConPts[0], ConPts[2]) > HDF)
                {
                    ConPts[2] = GMath.GetPtOnLine(l11, true, HDF + Long2);
                }
                else
                {
                    if (HDF >= Long2)
                    {
                        ConPts[2] = GMath.GetPtOnLine(l11, true, HDF - Long2);
                    }
                    else
                    {
                        ConPts[2] = GMath.GetPtOutLine(l11, true, Long2 - HDF);
                    }
                }
            }
            else if (ConPts[2].Status == 1)
            {//移动第三个点(拖动内部尺寸线)
                double HDF = Dia / 2;
                //移动引出点
                ConPts[2] = ConPts[2].Move(X, Y);
                // Dragging the text point turns the diameter toward it around the old centre while
                // keeping the radius; the text point itself is not moved again here.
                DbLine l11 = new DbLine(HDBZPoint, ConPts[2], 9);
                ConPts[0] = GMath.GetPtOutLine(l11, true, HDF);
                l11 = new DbLine(HDBZPoint, GMath.GetPtOutLine(l11, false, HDF), 9);
                ConPts[1] = GMath.GetPtOnLine(l11, true, HDF);
            }
            // A single redraw runs after the move; this may again adjust ConPts[1] and ConPts[2].
            Activate();
        }
        //坐标形式确定的可编辑对象移动后的形状
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt nPt1 = null;
            DbPt nPt2 = null;
            DbPt nPt3 = null;
            DbPt HDBZPoint = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);//中心点
            // The same geometry as EleMove_s is worked on copies of the points, so this element
            // stays unchanged while a drag is previewed.
            if (ConPts[0].Status == 1)
            {
                nPt1 = ConPts[0].Move(X, Y);
                DbLine b11 = new DbLine(nPt1, HDBZPoint, 9);
                double Long2 = b11.GetLong();
                nPt2 = GMath.GetPtOutLine(b11, false, Long2);
                nPt3 = GMath.FootPt(b11, ConPts[2]);
            }
            else if (ConPts[1].Status == 1)
            {
                double HDF = Dia / 2;
                double Long2 = GMath.Distance(ConPts[1], ConPts[2]);//不会为0
                nPt2 = ConPts[1].Move(X, Y);
                DbLine l11 = new DbLine(HDBZPoint, nPt2, 9);
                nPt1 = GMath.GetPtOutLine(l11, true, HDF);
                l11 = new DbLine(HDBZPoint, GMath.GetPtOutLine(l11, false, HDF + Long2), 9);
                nPt2 = GMath.GetPtOnLine(l11, true, HDF);
                if (GMath.Distance(ConPts[0], ConPts[2]) > HDF)
                {
                    nPt3 = GMath.GetPtOnLine(l11, true, HDF + Long2);
                }
                else
                {
                    if (HDF >= Long2)
                    {
                        nPt3 = GMath.GetPtOnLine(l11, true, HDF - Long2);
                    }
                    else
                    {
                        nPt3 = GMath.GetPtOutLine(l11, true, Long2 - HDF);
                    }
                }
            }
            else if (ConPts[2].Status == 1)
            {
                double HDF = Dia / 2;
                //移动引出点
                nPt3 = ConPts[2].Move(X, Y);
                DbLine l11 = new DbLine(HDBZPoint, nPt3, 9);
                nPt1 = GMath.GetPtOutLine(l11, true, HDF);
                l11 = new DbLine(HDBZPoint, GMath.GetPtOutLine(l11, false, HDF), 9);
                nPt2 = GMath.GetPtOnLine(l11, true, HDF);
            }
            else
            {
                // With no point marked, the new element is built from the current points.
                nPt1 = ConPts[0];
                nPt2 = ConPts[1];
                nPt3 = ConPts[2];
            }
            // The constructor projects nPt3 onto the nPt1–nPt2 line again, so the result can
            // differ from EleMove_s after the text point is dragged.
            GuiDimDia newDbEle = new GuiDimDia(nPt1, nPt2, nPt3, this.Scale);
            newDbEle.textStr = this.textStr;
            newDbEle.douPre = this.douPre;
            newDbEle.TextScaleIndex = this.TextScaleIndex;
            // Dia, the label and the bounds are only set up by this Activate call.
            newDbEle.Activate();
            return newDbEle;
        }
        //旋转形式确定的可编辑对象移动后的形状
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // All three points turn about pt by ang, and the constructor then projects the third
            // point back onto the diameter.
            DbPt nPt1 = ConPts[0].Rotate(pt, ang);
            DbPt nPt2 = ConPts[1].Rotate(pt, ang);
            DbPt nPt3 = ConPts[2].Rotate(pt, ang);
            GuiDimDia newDbEle = new GuiDimDia(nPt1, nPt2, nPt3, this.Scale);
            newDbEle.textStr = this.textStr;
            newDbEle.douPre = this.douPre;
            newDbEle.TextScaleIndex = this.TextScaleIndex;
            newDbEle.Activate();
            return newDbEle;
        }
        //以直线为轴镜像可编辑图元移动后的形状
        public override DbElement BackDbEle_m(DbLine line)
        {
            // All three points are mirrored across line before the same rebuild.
            DbPt nPt1 = ConPts[0].Mirror(line);
            DbPt nPt2 = ConPts[1].Mirror(line);
            DbPt nPt3 = ConPts[2].Mirror(line);
            GuiDimDia newDbEle = new GuiDimDia(nPt1, nPt2, nPt3, this.Scale);
            newDbEle.textStr = this.textStr;
            newDbEle.douPre = this.douPre;
            newDbEle.TextScaleIndex = this.TextScaleIndex;
            newDbEle.Activate();
            return newDbEle;
        }
        //双击编辑文字后删除内部文字
        public override void EleTextBeEdit()
        {
            foreach (DbText a in this.Texts)
            {
                // Only texts with Tag 0 are read; if more than one has that tag, the last one sets
                // textStr, and an empty text restores the "xxxx" sentinel.
                if (a.Tag == 0)
                {
                    if (a.TextStr != "")
                    {
                        this.textStr = a.TextStr;
                    }
                    else
                    {
                        this.textStr = "xxxx";
                    }
                }
            }
            Activate();
        }
        //返回图元的名称和描述
        public override void EleTips(out string str1, out string str2)
        {
            // The name is fixed, and no description is given.
            str1 = "直径标注";
            str2 = null;
        }
    }
}
