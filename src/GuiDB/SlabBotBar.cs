/*
 * Draws one line segment between two control points and an optional text label positioned from the
 * segment's midpoint. Each property setter, move and text edit ends in Activate, which rebuilds
 * Lines, Texts, Ang and EleArea from ConPts and the four label fields. DataSave writes a version-1
 * record after the base PubSave block, and DataLoad reads it back. DataLoad also accepts version
 * 0, which has extra ExtReleEle records at the end. The BackDbEle_ methods build transformed
 * copies and leave this instance unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using GuiDB;
using CyvaZa;

namespace GuiDB
{
    [Serializable]
    public class SlabBotBar : DbElement
    {
        /// <summary>
        /// Label offset along the guide line that starts at the segment midpoint. Zero or positive
        /// values go to GMath.GetPtOnLine from that start, and negative values go to
        /// GMath.GetPtOutLine with the sign removed.
        /// </summary>
        public int rebarLoc = 0;
        /// <summary>
        /// Passed to GMath.LineOffset (true side) to shift the label's guide line away from the
        /// drawn segment.
        /// </summary>
        public int rebarVerLoc = 0;
        /// <summary>
        /// Besides being displayed, any text containing "99" changes the line's pen index and the
        /// label color in Activate.
        /// </summary>
        public string rebarText = "xxxx";
        public bool rebarTextVis = false;

        /// <summary>
        /// Every setter here calls Activate, which indexes ConPts[0] and ConPts[1], so two points
        /// must exist before any property is set.
        /// </summary>
        [Category("字符数据"), DisplayName("钢筋水平定位:"), Description("钢筋文字水平定位(mm)"), ReadOnly(false)]
        public int RebarLoc { get => rebarLoc; set { rebarLoc = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("钢筋竖向定位:"), Description("钢筋文字竖向定位(mm)"), ReadOnly(false)]
        public int RebarVerLoc { get => rebarVerLoc; set { rebarVerLoc = value; this.Activate(); } }
        [Category("字符数据"), DisplayName("钢筋字符:"), Description("钢筋字符"), ReadOnly(false)]
        public string RebarText { get => rebarText; set { rebarText = value; this.Activate(); } }

        [Category("字符数据"), DisplayName("图示钢筋可见:"), Description("图示钢筋文字可见"), ReadOnly(false)]
        public bool RebarTextVis { get => rebarTextVis; set { rebarTextVis = value; this.Activate(); } }

        public SlabBotBar()
        {
            this.UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// The coordinates are copied into new DbPt objects, so in-place moves such as EleMove
        /// never alter the caller's points.
        /// </summary>
        public SlabBotBar(DbPt pt1, DbPt pt2)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
        }
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Layout: type name, version 1, base block, then rebarLoc, rebarVerLoc, rebarText and
            // rebarTextVis in this order, which DataLoad must mirror exactly.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(1);
            this.PubSave(binaryWriter);
            binaryWriter.Write(this.rebarLoc);
            binaryWriter.Write(this.rebarVerLoc);
            binaryWriter.Write(this.rebarText);
            binaryWriter.Write(this.rebarTextVis);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // The type name written first by DataSave is not read here, so the reader must already
            // be past it. Any version other than 0 or 1 reads nothing further and keeps current
            // field values.
            int GetI = binaryReader.ReadInt32();
            if (GetI == 1)
            {
                this.PubLoad(binaryReader);
                this.rebarLoc = binaryReader.ReadInt32();
                this.rebarVerLoc = binaryReader.ReadInt32();
                this.rebarText = binaryReader.ReadString();
                this.rebarTextVis = binaryReader.ReadBoolean();
            }
            else if (GetI == 0)
            {
                this.PubLoad(binaryReader);
                this.rebarLoc = binaryReader.ReadInt32();
                this.rebarVerLoc = binaryReader.ReadInt32();
                this.rebarText = binaryReader.ReadString();
                this.rebarTextVis = binaryReader.ReadBoolean();
                // Version 0 adds a count followed by that many ExtReleEle records. Each is
                // constructed from the reader and then dropped, so nothing from them reaches this
                // element.
                int PCount = binaryReader.ReadInt32();
                for (int j = 0; j < PCount; j++)
                {
                    ExtReleEle GetEle = new ExtReleEle(binaryReader);
                }
            }
        }
        public override DbElement EleCopy(bool changeUid = false)
        {
            SlabBotBar GetEle = new SlabBotBar();
            this.PubCopy(GetEle);
            GetEle.rebarLoc = this.rebarLoc;
            GetEle.rebarVerLoc = this.rebarVerLoc;
            GetEle.rebarText = this.rebarText;
            GetEle.rebarTextVis = this.rebarTextVis;
            // PubCopy runs first, so a new id assigned here replaces whatever id PubCopy left on
            // the copy.
            if (changeUid)
            {
                GetEle.UniqueId = Guid.NewGuid().ToString();
            }
            return GetEle;
        }
        public override void Activate()
        {
            this.Lines.Clear();
            this.Texts.Clear();
            // Coincident points within 0.01 would give a zero-length line with no direction. The
            // end point is therefore rewritten 50 units along +X in ConPts, e.g.
            // (100,200),(100,200) becomes (100,200),(150,200).
            if (GMath.IfOverlap(this.ConPts[0], this.ConPts[1], 0.01))
            {
                this.ConPts[1] = this.ConPts[0].Move(50.0, 0.0);
            }
            bool ifGang = this.rebarText.Contains("99");
            this.Ang = GMath.LineAzimuth(this.ConPts[0], this.ConPts[1]);

            DbLine GetLineStandard = new DbLine(this.ConPts[0], this.ConPts[1], 9);
            if (ifGang)
            {
                GetLineStandard.penIndex = 57;
            }
            else
            {
                GetLineStandard.penIndex = 39;
            }
            this.Lines.Add(GetLineStandard);
            // Turns the azimuth from radians into degrees with the sign flipped for DbText, e.g.
            // an azimuth of π/2 gives -90.
            double AngText = -GMath.LineAzimuth(GetLineStandard.ptSt, GetLineStandard.ptEnd) * 180 / Math.PI;

            // The label guide covers only the second half of the segment, midpoint to ConPts[1],
            // so rebarLoc is measured from the midpoint.
            DbLine LineText = new DbLine(GetLineStandard.ptMid, GetLineStandard.ptEnd, 9);
            double EleW = GetLineStandard.GetLong() / 2;
            DbPt EleCen = GetLineStandard.ptMid;


            DbLine LineText2 = GMath.LineOffset(LineText, true, this.rebarVerLoc);

            DbPt PtBarText = GMath.GetPtOnLine(LineText2, true, this.rebarLoc);
            // Example: rebarLoc 150 uses GetPtOnLine at 150 from the guide start, while rebarLoc
            // -150 uses GetPtOutLine at 150 from that same start.
            if (this.rebarLoc < 0)
            {
                PtBarText = GMath.GetPtOutLine(LineText2, true, -this.rebarLoc);
            }
            if (rebarTextVis)
            {
                DbText TextBar = new DbText(PtBarText, AngText,2, this.rebarText,0, 2, true, 0, false);
                if (ifGang)
                {
                    // Text containing "99" gets the color index EbDb returns for (255, 0, 0); any
                    // other text gets index 0.
                    TextBar.ColorIndex = DbElement.EbDb.SetTextColor(255, 0, 0);
                }
                else
                {
                    TextBar.ColorIndex = 0;
                }
                this.Texts.Add(TextBar);
            }

            // EleW grows to the farther end of each text's upper rectangle edge from the midpoint.
            // For example, a 800-long line starts EleW at 400, and a corner 455.7 away raises it
            // to 455.7, stored as 455 by the int cast.
            for (int i = 0; i < this.Texts.Count; i++)
            {
                this.Texts[i].CalOutRec(graphics_font, this.TextScaleIndex);
                EleW = Math.Max(EleW, GMath.Distance(this.Texts[i].TextRec.Line_U.ptSt, EleCen));
                EleW = Math.Max(EleW, GMath.Distance(this.Texts[i].TextRec.Line_U.ptEnd, EleCen));
            }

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
            // Only points with Status 1 are shifted, so a stretch can move one end and keep the
            // other; Move returns a new point that replaces the list entry.
            this.ConPts[0] = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            this.ConPts[1] = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            this.Activate();
        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Builds the stretched result as a new element with the label fields copied and
            // activated, leaving this element's points untouched.
            DbPt NewConPt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt NewConPt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            SlabBotBar BackEle = new SlabBotBar(NewConPt1, NewConPt2);
            BackEle.rebarLoc = this.rebarLoc;
            BackEle.rebarVerLoc = this.rebarVerLoc;
            BackEle.rebarText = this.rebarText;
            BackEle.rebarTextVis = this.rebarTextVis;
            BackEle.Activate();
            return BackEle;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt NewConPt1 = ConPts[0].Rotate(pt, ang);
            DbPt NewConPt2 = ConPts[1].Rotate(pt, ang);
            SlabBotBar BackEle = new SlabBotBar(NewConPt1, NewConPt2);
            BackEle.rebarLoc = this.rebarLoc;
            BackEle.rebarVerLoc = this.rebarVerLoc;
            BackEle.rebarText = this.rebarText;
            BackEle.rebarTextVis = this.rebarTextVis;
            BackEle.Activate();
            return BackEle;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt NewConPt1 = ConPts[0].Mirror(line);
            DbPt NewConPt2 = ConPts[1].Mirror(line);
            SlabBotBar BackEle = new SlabBotBar(NewConPt1, NewConPt2);
            BackEle.rebarLoc = this.rebarLoc;
            BackEle.rebarVerLoc = this.rebarVerLoc;
            BackEle.rebarText = this.rebarText;
            BackEle.rebarTextVis = this.rebarTextVis;
            BackEle.Activate();
            return BackEle;
        }
        public override void EleTips(out string str1, out string str2)
        {            
            str1 = "板底筋";
            // The second tip line appends GFunc.SlabBarAs of the label text, formatted with no
            // decimals.
            str2 = "选中板筋面积" + SyteNix.GFunc.SlabBarAs(this.rebarText).ToString("f0");
        }
        public override void EleTextBeEdit()
        {
            // Only texts tagged 0 feed back into rebarText. If several carry tag 0 the last one
            // wins, and Activate then redraws from it.
            for (int i = 0; i < this.Texts.Count; i++)
            {
                if (this.Texts[i].Tag == 0)
                {
                    rebarText = this.Texts[i].TextStr;
                }
            }
            this.Activate();
        }
    }
}
