/*
 * Draws a main line whose ends are pushed past or pulled inside the two control points, with an
 * end leg at each side and up to three labels. The labels are the left and right extension lengths
 * and the bar text. A "cut" flag swaps a leg for two three-point pieces and hides that side's
 * length label. Each setter, move and text edit ends in Activate, which recomputes Lines, Texts,
 * Ang and EleArea from ConPts and the fields. DataSave writes version 1; DataLoad also reads
 * version 0, whose ExtReleEle records sit between the cut flags and the three shareStr strings.
 */
using System;
using System.ComponentModel;
using System.IO;
using GuiDB;
using SyteNix;
using CyvaZa;

namespace GuiDB
{
    [Serializable]
    public class SlabTopBar : DbElement
    {
        /// <summary>
        /// Values above 0.001 make Activate start the main line at GMath.GetPtOutLine from the
        /// start at this distance and allow the left length label. Zero or negative values start it
        /// at GetPtOnLine 50 from ConPts[0] instead.
        /// </summary>
        public int leftLength = 0;
        /// <summary>
        /// Distance from the start of the length-label guide line at which the left label is
        /// placed.
        /// </summary>
        public int leftTextLoc = 0;
        public int rightLength = 0;
        /// <summary>
        /// Measured from the end of the length-label guide line, the counterpart of leftTextLoc.
        /// </summary>
        public int rightTextLoc = 0;
        /// <summary>
        /// Offset of the length-label guide to the same side as the end legs (LineOffset with
        /// false); starts at 50.
        /// </summary>
        public int textVerLoc = 50;
        /// <summary>
        /// Positions the bar text from the main line's end: 0 uses the offset end itself, negative
        /// values move inward along the line and positive values move beyond the end.
        /// </summary>
        public int rebarLoc = 0;
        public int rebarVerLoc = 0;
        public string rebarText = "xxxx";
        public bool leftTextVis = false;
        public bool rightTextVis = false;
        public bool rebarTextVis = false;
        /// <summary>
        /// When true, Activate replaces the left leg with two three-point pieces and suppresses the
        /// left length label even if leftTextVis is set.
        /// </summary>
        public bool leftCut = false;
        public bool rightCut = false;
        /// <summary>
        /// These three strings are written after the cut flags, read back, and copied by EleCopy;
        /// Activate does not read them.
        /// </summary>
        public string shareStr3_2 = "xxxx";
        public string shareStr10_2 = "xxxx";
        public string shareStr11_2 = "xxxx";

        /// <summary>
        /// Setters run Activate at once, so ConPts must already hold two points.
        /// </summary>
        [Category("字符数据"), DisplayName("左下长度:"), Description("钢筋向左延伸出支座的长度(mm)"), ReadOnly(false)]
        public int LeftLength { get => leftLength; set { leftLength = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("左下文字定位:"), Description("钢筋向左延伸长度文字水平定位(mm)"), ReadOnly(false)]
        public int LeftTextLoc { get => leftTextLoc; set { leftTextLoc = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("右下长度:"), Description("钢筋向右延伸出支座的长度(mm)"), ReadOnly(false)]
        public int RightLength { get => rightLength; set { rightLength = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("右下文字定位:"), Description("钢筋向右延伸长度文字水平定位(mm)"), ReadOnly(false)]
        public int RightTextLoc { get => rightTextLoc; set { rightTextLoc = value; this.Activate(); } }

        [Category("字符数据"), DisplayName("文字竖向定位:"), Description("钢筋延伸长度文字竖向定位(mm)"), ReadOnly(false)]
        public int TextVerLoc { get => textVerLoc; set { textVerLoc = value; this.Activate(); } }

        [Category("字符数据"), DisplayName("钢筋水平定位:"), Description("钢筋文字水平定位(mm)"), ReadOnly(false)]
        public int RebarLoc { get => rebarLoc; set { rebarLoc = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("钢筋竖向定位:"), Description("钢筋文字竖向定位(mm)"), ReadOnly(false)]
        public int RebarVerLoc { get => rebarVerLoc; set { rebarVerLoc = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("图示钢筋:"), Description("钢筋文字表达"), ReadOnly(false)]
        public string RebarText { get => rebarText; set { rebarText = value; this.Activate(); } }

        [Category("字符数据"), DisplayName("左下长度可见:"), Description("钢筋向左延伸长度文字可见"), ReadOnly(false)]
        public bool LeftTextVis { get => leftTextVis; set { leftTextVis = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("右下长度可见:"), Description("钢筋向右延伸长度文字可见"), ReadOnly(false)]
        public bool RightTextVis { get => rightTextVis; set { rightTextVis = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("图示钢筋可见:"), Description("图示钢筋文字可见"), ReadOnly(false)]
        public bool RebarTextVis { get => rebarTextVis; set { rebarTextVis = value; this.Activate(); } }

        [Category("字符数据"), DisplayName("左下截断:"), Description("钢筋向左延伸至双层双向通长区域"), ReadOnly(false)]
        public bool LeftCut { get => leftCut; set { leftCut = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("右下截断:"), Description("钢筋向右延伸至双层双向通长区域"), ReadOnly(false)]
        public bool RightCut { get => rightCut; set { rightCut = value; this.Activate(); } }

        public SlabTopBar()
        {
            this.UniqueId = Guid.NewGuid().ToString();
        }
        public SlabTopBar(DbPt pt1, DbPt pt2)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            // Copies the coordinates into new points so later in-place moves do not touch the
            // caller's objects.
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
        }
        public override DbElement EleCopy(bool changeUid = false)
        {
            SlabTopBar GetEle = new SlabTopBar();
            this.PubCopy(GetEle);
            GetEle.leftLength = this.leftLength;
            GetEle.leftTextLoc = this.leftTextLoc;
            GetEle.rightLength = this.rightLength;
            GetEle.rightTextLoc = this.rightTextLoc;
            GetEle.textVerLoc = this.textVerLoc;
            GetEle.rebarLoc = this.rebarLoc;
            GetEle.rebarVerLoc = this.rebarVerLoc;
            GetEle.rebarText = this.rebarText;
            GetEle.leftTextVis = this.leftTextVis;
            GetEle.rightTextVis = this.rightTextVis;
            GetEle.rebarTextVis = this.rebarTextVis;
            GetEle.leftCut = this.leftCut;
            GetEle.rightCut = this.rightCut;
            GetEle.shareStr3_2 = this.shareStr3_2;
            GetEle.shareStr10_2 = this.shareStr10_2;
            GetEle.shareStr11_2 = this.shareStr11_2;
            // PubCopy has already run, so a new id here replaces the one it left.
            if (changeUid)
            {
                GetEle.UniqueId = Guid.NewGuid().ToString();
            }
            return GetEle;
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Field order here is the contract DataLoad's version-1 branch reads back: five ints,
            // rebarVerLoc, rebarText, five flags, then the three shareStr strings.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(1);
            this.PubSave(binaryWriter);
            binaryWriter.Write(this.leftLength);
            binaryWriter.Write(this.leftTextLoc);
            binaryWriter.Write(this.rightLength);
            binaryWriter.Write(this.rightTextLoc);
            binaryWriter.Write(this.textVerLoc);
            binaryWriter.Write(this.rebarLoc);
            binaryWriter.Write(this.rebarVerLoc);
            binaryWriter.Write(this.rebarText);
            binaryWriter.Write(this.leftTextVis);
            binaryWriter.Write(this.rightTextVis);
            binaryWriter.Write(this.rebarTextVis);
            binaryWriter.Write(this.leftCut);
            binaryWriter.Write(this.rightCut);
            binaryWriter.Write(this.shareStr3_2);
            binaryWriter.Write(this.shareStr10_2);
            binaryWriter.Write(this.shareStr11_2);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // The leading type name from DataSave is expected to be consumed before this call.
            // Versions other than 0 and 1 leave every field unchanged.
            int GetI = binaryReader.ReadInt32();
            if (GetI == 1)
            {
                this.PubLoad(binaryReader);
                this.leftLength = binaryReader.ReadInt32();
                this.leftTextLoc = binaryReader.ReadInt32();
                this.rightLength = binaryReader.ReadInt32();
                this.rightTextLoc = binaryReader.ReadInt32();
                this.textVerLoc = binaryReader.ReadInt32();
                this.rebarLoc = binaryReader.ReadInt32();
                this.rebarVerLoc = binaryReader.ReadInt32();
                this.rebarText = binaryReader.ReadString();
                this.leftTextVis = binaryReader.ReadBoolean();
                this.rightTextVis = binaryReader.ReadBoolean();
                this.rebarTextVis = binaryReader.ReadBoolean();
                this.leftCut = binaryReader.ReadBoolean();
                this.rightCut = binaryReader.ReadBoolean();
                this.shareStr3_2 = binaryReader.ReadString();
                this.shareStr10_2 = binaryReader.ReadString();
                this.shareStr11_2 = binaryReader.ReadString();
            }
            else if (GetI == 0)
            {
                this.PubLoad(binaryReader);
                this.leftLength = binaryReader.ReadInt32();
                this.leftTextLoc = binaryReader.ReadInt32();
                this.rightLength = binaryReader.ReadInt32();
                this.rightTextLoc = binaryReader.ReadInt32();
                this.textVerLoc = binaryReader.ReadInt32();
                this.rebarLoc = binaryReader.ReadInt32();
                this.rebarVerLoc = binaryReader.ReadInt32();
                this.rebarText = binaryReader.ReadString();
                this.leftTextVis = binaryReader.ReadBoolean();
                this.rightTextVis = binaryReader.ReadBoolean();
                this.rebarTextVis = binaryReader.ReadBoolean();
                this.leftCut = binaryReader.ReadBoolean();
                this.rightCut = binaryReader.ReadBoolean();
                // In version 0 a count of ExtReleEle records follows the cut flags. Each is
                // constructed from the reader and discarded before the shareStr strings are read.
                int PCount = binaryReader.ReadInt32();
                for (int j = 0; j < PCount; j++)
                {
                    ExtReleEle GetEle = new ExtReleEle(binaryReader);
                }
                this.shareStr3_2 = binaryReader.ReadString();
                this.shareStr10_2 = binaryReader.ReadString();
                this.shareStr11_2 = binaryReader.ReadString();
            }
        }
        public override void Activate()
        {
            this.Lines.Clear();
            this.Texts.Clear();
            // Coincident points within 0.01 are separated by rewriting ConPts[1] 50 units along
            // +X, so the line always has a direction.
            if (GMath.IfOverlap(this.ConPts[0], this.ConPts[1], 0.01))
            {
                this.ConPts[1] = this.ConPts[0].Move(50.0, 0.0);
            }
            bool ifGang = this.rebarText.Contains("99");
            DbLine GetLineStandard = new DbLine(this.ConPts[0], this.ConPts[1], 9);
            this.Ang = GMath.LineAzimuth(this.ConPts[0], this.ConPts[1]);
            DbPt SupportSt = null;
            // With leftLength 300 the start comes from GetPtOutLine(line, true, 300); with
            // leftLength 0 it comes from GetPtOnLine(line, true, 50.0). The right end follows the
            // same rule from the end side.
            if (this.leftLength > 0.001)
            {
                SupportSt = GMath.GetPtOutLine(GetLineStandard, true, this.leftLength);
            }
            else
            {
                SupportSt = GMath.GetPtOnLine(GetLineStandard, true, 50.0);
            }
            DbPt SupportEnd = null;
            if (this.rightLength > 0.001)
            {
                SupportEnd = GMath.GetPtOutLine(GetLineStandard, false, this.rightLength);
            }
            else
            {
                SupportEnd = GMath.GetPtOnLine(GetLineStandard, false, 50.0);
            }
            // From here GetLineStandard is the adjusted line, while Ang was already taken from the
            // raw ConPts.
            GetLineStandard = new DbLine(SupportSt, SupportEnd, 9);

            // OffDown is the main line offset 150 to the false side. Joining each end to its
            // offset counterpart gives the end legs GetLineSt and GetLineEnd.
            DbLine OffDown = GMath.LineOffset(GetLineStandard, false, 150);
            DbLine GetLineSt = new DbLine(GetLineStandard.ptSt, OffDown.ptSt, 9);
            // PtL turns the leg's start by 90 about the leg midpoint, then moves 50 along toward
            // that midpoint. PtL2 reflects PtL across the leg and then across the main line,
            // putting it on the opposite side for the second cut piece.
            DbPt PtL = GetLineSt.ptSt.Rotate(GetLineSt.ptMid, 90);
            DbLine DotL = new DbLine(PtL, GetLineSt.ptMid, 9);
            PtL = GMath.GetPtOnLine(DotL, true, 50.0);
            DbPt PtL2 = PtL.Mirror(GetLineSt).Mirror(GetLineStandard);
            DbLine GetLineEnd = new DbLine(GetLineStandard.ptEnd, OffDown.ptEnd, 9);
            DbPt PtR = GetLineEnd.ptSt.Rotate(GetLineEnd.ptMid, 90);
            DbLine DotR = new DbLine(PtR, GetLineEnd.ptMid, 9);
            PtR = GMath.GetPtOnLine(DotR, true, 50.0);
            DbPt PtR2 = PtR.Mirror(GetLineEnd).Mirror(GetLineStandard);
            // Text containing "99" sets pen 57 on the main line; otherwise pen 38 is used.
            if (ifGang)
            {
                GetLineStandard.penIndex = 57;
            }
            else
            {
                GetLineStandard.penIndex = 38;
            }
            this.Lines.Add(GetLineStandard);
            DbPt EleCen = GetLineStandard.ptMid;
            double EleW = GetLineStandard.GetLong() / 2;
            // An uncut end draws its straight leg. A cut end instead draws two three-point DbLines
            // from the leg start: one to the leg end through PtL, and one to the leg end reflected
            // across the main line through PtL2.
            if (!this.leftCut)
            {
                GetLineSt.penIndex = 38;
                this.Lines.Add(GetLineSt);
            }
            if (this.leftCut)
            {
                GetLineSt.penIndex = 40;
                this.Lines.Add(new DbLine(GetLineSt.ptSt, GetLineSt.ptEnd, PtL, 9));
                this.Lines.Add(new DbLine(GetLineSt.ptSt, GetLineSt.ptEnd.Mirror(GetLineStandard), PtL2, 9));
            }
            // Same choice for the right end, using PtR and PtR2.
            if (!this.rightCut)
            {
                GetLineEnd.penIndex = 38;
                this.Lines.Add(GetLineEnd);
            }
            if (this.rightCut)
            {
                GetLineEnd.penIndex = 40;
                this.Lines.Add(new DbLine(GetLineEnd.ptSt, GetLineEnd.ptEnd, PtR, 9));
                this.Lines.Add(new DbLine(GetLineEnd.ptSt, GetLineEnd.ptEnd.Mirror(GetLineStandard), PtR2, 9));
            }
            // Length labels sit on the main line offset by textVerLoc, placed leftTextLoc from its
            // start and rightTextLoc from its end.
            DbLine LineText = GMath.LineOffset(GetLineStandard, false, this.textVerLoc);
            DbPt TextSt = GMath.GetPtOnLine(LineText, true, this.leftTextLoc);
            DbPt TextEnd = GMath.GetPtOnLine(LineText, false, this.rightTextLoc);
            // Radians to degrees with the sign flipped, e.g. an azimuth of π/2 gives -90.
            double AngText = -GMath.LineAzimuth(GetLineStandard.ptSt, GetLineStandard.ptEnd) * 180 / Math.PI;
            // The left label needs a positive length, visibility on and no cut, e.g. leftLength
            // 1500 shows "1500". Its lower rectangle edge can widen EleW.
            if (this.leftLength > 0.001 && this.leftTextVis && !this.leftCut)
            {
                DbText TextL = new DbText(TextSt, AngText, 2, this.leftLength.ToString("f0"), 1, 1, true, 1, false);
                this.Texts.Add(TextL);
                TextL.CalOutRec(graphics_font, this.TextScaleIndex);
                EleW = Math.Max(EleW, GMath.Distance(TextL.TextRec.Line_D.ptSt, EleCen));
                EleW = Math.Max(EleW, GMath.Distance(TextL.TextRec.Line_D.ptEnd, EleCen));
            }
            // The right label follows the same three conditions on the right-side fields.
            if (this.rightLength > 0.001 && this.rightTextVis && !this.rightCut)
            {
                DbText TextR = new DbText(TextEnd, AngText, 2, this.rightLength.ToString("f0"), 2, 1, true, 2, false);
                this.Texts.Add(TextR);
                TextR.CalOutRec(graphics_font, this.TextScaleIndex);
                EleW = Math.Max(EleW, GMath.Distance(TextR.TextRec.Line_D.ptSt, EleCen));
                EleW = Math.Max(EleW, GMath.Distance(TextR.TextRec.Line_D.ptEnd, EleCen));
            }
            // The bar text guide is offset to the true side by rebarVerLoc, the side opposite the
            // length labels and legs.
            DbLine LineText2 = GMath.LineOffset(GetLineStandard, true, this.rebarVerLoc);

            // rebarLoc -300 gives GetPtOnLine from the end at 300, rebarLoc 300 gives GetPtOutLine
            // from the end at 300, and 0 keeps the guide's end point.
            DbPt PtBarText = LineText2.ptEnd;
            if (this.rebarLoc < 0)
            {
                PtBarText = GMath.GetPtOnLine(LineText2, false, -this.rebarLoc);
            }
            else if (this.rebarLoc > 0)
            {
                PtBarText = GMath.GetPtOutLine(LineText2, false, this.rebarLoc);
            }
            if (this.rebarTextVis)
            {
                DbText TextBar = new DbText(PtBarText, AngText,2, this.rebarText,2, 2, true, 0, false);
                if (ifGang)
                {
                    // Same "99" rule as the pen: color index from EbDb for (255, 0, 0), else 0.
                    // The text's upper rectangle edge then feeds EleW.
                    TextBar.ColorIndex = DbElement.EbDb.SetTextColor(255, 0, 0);
                }
                else
                {
                    TextBar.ColorIndex = 0;
                }
                this.Texts.Add(TextBar);
                TextBar.CalOutRec(graphics_font, this.TextScaleIndex);
                EleW = Math.Max(EleW, GMath.Distance(TextBar.TextRec.Line_U.ptSt, EleCen));
                EleW = Math.Max(EleW, GMath.Distance(TextBar.TextRec.Line_U.ptEnd, EleCen));
            }

            // EleW starts at half the adjusted line length and only grows. The int cast truncates
            // it, so 612.9 becomes 612.
            this.EleArea = new DbEleArea(EleCen, (int)EleW);
        }

        public override void EleMove(double X, double Y)
        {
            ConPts[0].MoveSelf(X, Y);
            ConPts[1].MoveSelf(X, Y);
            this.Activate();
        }
        public override void EleMove_s(double X, double Y)
        {
            // Only points with Status 1 shift; each moved point is a new object replacing the list
            // entry.
            this.ConPts[0] = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            this.ConPts[1] = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            this.Activate();
        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Returns a new element built from the stretched points with the geometry and label
            // fields copied, then activated; this element is not changed.
            DbPt NewConPt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt NewConPt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            SlabTopBar BackEle = new SlabTopBar(NewConPt1, NewConPt2);
            BackEle.leftLength = this.leftLength;
            BackEle.leftTextLoc = this.leftTextLoc;
            BackEle.rightLength = this.rightLength;
            BackEle.rightTextLoc = this.rightTextLoc;
            BackEle.textVerLoc = this.textVerLoc;
            BackEle.rebarLoc = this.rebarLoc;
            BackEle.rebarVerLoc = this.rebarVerLoc;
            BackEle.rebarText = this.rebarText;
            BackEle.leftTextVis = this.leftTextVis;
            BackEle.rightTextVis = this.rightTextVis;
            BackEle.rebarTextVis = this.rebarTextVis;
            BackEle.leftCut = this.leftCut;
            BackEle.rightCut = this.rightCut;
            BackEle.Activate();
            return BackEle;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Rotates both points about pt by ang into a new element and activates it.
            DbPt NewConPt1 = ConPts[0].Rotate(pt, ang);
            DbPt NewConPt2 = ConPts[1].Rotate(pt, ang);
            SlabTopBar BackEle = new SlabTopBar(NewConPt1, NewConPt2);
            BackEle.leftLength = this.leftLength;
            BackEle.leftTextLoc = this.leftTextLoc;
            BackEle.rightLength = this.rightLength;
            BackEle.rightTextLoc = this.rightTextLoc;
            BackEle.textVerLoc = this.textVerLoc;
            BackEle.rebarLoc = this.rebarLoc;
            BackEle.rebarVerLoc = this.rebarVerLoc;
            BackEle.rebarText = this.rebarText;
            BackEle.leftTextVis = this.leftTextVis;
            BackEle.rightTextVis = this.rightTextVis;
            BackEle.rebarTextVis = this.rebarTextVis;
            BackEle.leftCut = this.leftCut;
            BackEle.rightCut = this.rightCut;
            BackEle.Activate();
            return BackEle;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Mirrors both points across line into a new element and activates it.
            DbPt NewConPt1 = ConPts[0].Mirror(line);
            DbPt NewConPt2 = ConPts[1].Mirror(line);
            SlabTopBar BackEle = new SlabTopBar(NewConPt1, NewConPt2);
            BackEle.leftLength = this.leftLength;
            BackEle.leftTextLoc = this.leftTextLoc;
            BackEle.rightLength = this.rightLength;
            BackEle.rightTextLoc = this.rightTextLoc;
            BackEle.textVerLoc = this.textVerLoc;
            BackEle.rebarLoc = this.rebarLoc;
            BackEle.rebarVerLoc = this.rebarVerLoc;
            BackEle.rebarText = this.rebarText;
            BackEle.leftTextVis = this.leftTextVis;
            BackEle.rightTextVis = this.rightTextVis;
            BackEle.rebarTextVis = this.rebarTextVis;
            BackEle.leftCut = this.leftCut;
            BackEle.rightCut = this.rightCut;
            BackEle.Activate();
            return BackEle;
        }
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "板负筋";
            // The second tip line appends GFunc.SlabBarAs of rebarText with no decimals.
            str2 = "选中板筋面积" + SyteNix.GFunc.SlabBarAs(this.rebarText).ToString("f0");
        }
        public override void EleTextBeEdit()
        {
            // Texts are mapped back by Tag: 0 to rebarText, 1 to leftLength and 2 to rightLength.
            // Lengths go through int.TryParse, so "1200" sets 1200 and "12a" keeps the old value.
            // Activate then redraws, including the line extension from the new length.
            for (int i = 0; i < this.Texts.Count; i++)
            {
                if (this.Texts[i].Tag == 0)
                {
                    rebarText = this.Texts[i].TextStr;
                }
                else if (this.Texts[i].Tag == 1)
                {
                    if (int.TryParse(this.Texts[i].TextStr, out int GetLeftLen)) leftLength = GetLeftLen;
                }
                else if (this.Texts[i].Tag == 2)
                {
                    if (int.TryParse(this.Texts[i].TextStr, out int GetRightLen)) rightLength = GetRightLen;
                }
            }
            this.Activate();
        }
    }
}
