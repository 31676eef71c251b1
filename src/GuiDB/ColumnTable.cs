/*
 * Draws a reinforced-concrete column table as a drawing element, with an optional header, a
 * graphic area, four text rows and optional helper notes. Four control points in ConPts fix the
 * rectangle. Activate rebuilds Lines, Texts, PlotsOutPts and EleArea from those points and the
 * string fields, so every setter, move, selection change or text edit ends in Activate. DataSave,
 * DataLoad and EleCopy handle the same fields in the same order. Moves and text edits also look up
 * a related ColumnDetail through SyteNix.GFunc.ColColDeAndTbl, push changes to it, and let it
 * refresh the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CyvaZa;

////柱表
namespace GuiDB
{
    /// <summary>
    /// Column table element. Geometry comes only from ConPts, which hold the left, right, top and
    /// bottom edge midpoints in that order. The scalar fields set the row layout and the text
    /// content.
    /// </summary>
    [Serializable]
    public class ColumnTable : DbElement
    {
        //放大系数
        [Category("字符数据")]
        [DisplayName("放大系数:")]
        [Description("绘图放大系数")]
        [ReadOnly(false)]
        public double Scale
        {
            get { return this.scale; }
            // Changing the scale rebuilds the drawing at once, because h1 and every row offset are
            // multiplied by it.
            set { this.scale = value; this.Activate(); }
        }

        //是否表达表头
        [Category("字符数据")]
        [DisplayName("表达表头:")]
        [Description("是否表达柱表表头")]
        [ReadOnly(false)]
        public bool IfHead
        {
            get { return this.ifHead; }
            set { this.ifHead = value; this.Activate(); }
        }

        //柱表 宽度
        [Category("字符数据")]
        [DisplayName("柱表宽度:")]
        [Description("柱表宽度(mm)")]
        [ReadOnly(true)]
        public int B
        {
            get { return this.b; }
            // No Activate here; Activate recomputes b from the distance between ConPts[0] and
            // ConPts[1], so a value set through this property is overwritten on the next rebuild.
            set { this.b = value; }
        }

        //柱表图形区高度
        [Category("字符数据")]
        [DisplayName("柱表图形区高度:")]
        [Description("柱表图形区高度(mm)")]
        [ReadOnly(true)]
        public int H1
        {
            get { return this.h1; }
            // Like B, this is derived; Activate recomputes h1 from the table height minus the four
            // text rows.
            set { this.h1 = value; }
        }

        //柱表文字区高度
        [Category("字符数据")]
        [DisplayName("柱表文字区高度:")]
        [Description("柱表文字区高度(mm)")]
        [ReadOnly(false)]
        public int H2
        {
            get { return this.h2; }
            // h2 is the height of one text row before scaling; the four rows take 4 * h2 * scale
            // of the total height.
            set { this.h2 = value; this.Activate(); }
        }

        //显示展示辅助信息
        [Category("字符数据")]
        [DisplayName("显示辅助信息:")]
        [Description("显示辅助信息")]
        [ReadOnly(false)]
        public bool IfAssist
        {
            get { return this.ifAssist; }
            set { this.ifAssist = value; this.Activate(); }
        }
        /// <summary>
        /// Multiplier for row heights and text offsets; b and h1 are stored divided by it at the
        /// end of Activate.
        /// </summary>
        public double scale = 1;

        public bool ifHead = false;
        int b = 7000;
        int h1;
        /// <summary>
        /// Default row height of 520; with scale 1 the four rows take 2080 of the table height.
        /// </summary>
        public int h2 = 520;

        ////辅助信息
        public bool ifAssist = true;
        /// <summary>
        /// Chooses the helper-note layout in Activate: 1 gives fourteen notes and 3 gives twelve;
        /// other values draw only the two percentage notes.
        /// </summary>
        public int ColTypeNum = 1;
        /// <summary>
        /// "xxxx" is the placeholder shown until real values are filled in. Activate also uses it
        /// when a comma-separated value does not split into three parts.
        /// </summary>
        public string NumName = "xxxx";
        public string LevelStr = "xxxx";
        public string RebarStr = "xxxx";
        public string StiStr = "xxxx";
        public string AllArea = "xxxx";
        public string RebarAs = "xxxx";
        public string RebarRatio = "xxxx";
        public string CorArea = "xxxx";
        public string StiAs = "xxxx";
        public string StiRatio = "xxxx";
        public string StiDis = "xxxx";
        public string BarSpace = "xxxx";

        ////放实线框边界线的点位
        public List<DbPt> PlotsOutPts = new List<DbPt>();
        //构造函数
        public ColumnTable()
        {
            // Each element gets a fresh GUID; EleCopy creates one too and then overwrites it with
            // the source id unless changeUid is set.
            UniqueId = Guid.NewGuid().ToString();
        }

        //构造函数
        public ColumnTable(DbPt pt, int B0 = 7000, int H0 = 8000, double ScaleNum = 1)
        {
            UniqueId = Guid.NewGuid().ToString();
            this.scale = ScaleNum;
            //mm
            DbPt pt1 = pt.Move(0, -H0 / 2);
            ConPts.Add(pt1);
            DbPt pt2 = pt.Move(B0, -H0 / 2);
            ConPts.Add(pt2);
            DbPt pt3 = pt.Move(B0 / 2, 0);
            ConPts.Add(pt3);
            DbPt pt4 = pt.Move(B0 / 2, -H0);
            ConPts.Add(pt4);
        }
        //数据存储
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name and then version 0 come first. DataLoad starts by reading the version
            // int, and the rest of the field order must match it exactly.
            binaryWriter.Write(this.GetType().ToString());
            // Version tag; DataLoad only reads the body when this is 0, so a new layout needs a
            // new number and a matching branch.
            binaryWriter.Write(0);

            //公共属性
            PubSave(binaryWriter);

            //自有属性
            binaryWriter.Write(scale);
            binaryWriter.Write(ifHead);
            binaryWriter.Write(b);
            binaryWriter.Write(h1);
            binaryWriter.Write(h2);
            binaryWriter.Write(ifAssist);
            binaryWriter.Write(ColTypeNum);
            binaryWriter.Write(NumName);
            binaryWriter.Write(LevelStr);
            binaryWriter.Write(RebarStr);
            binaryWriter.Write(StiStr);
            binaryWriter.Write(this.AllArea);
            binaryWriter.Write(this.RebarAs);
            binaryWriter.Write(this.RebarRatio);
            binaryWriter.Write(this.CorArea);
            binaryWriter.Write(this.StiAs);
            binaryWriter.Write(this.StiRatio);
            binaryWriter.Write(this.StiDis);
            binaryWriter.Write(this.BarSpace);
            // The point count is written before the points, so the loader knows how many to read
            // back.
            binaryWriter.Write(PlotsOutPts.Count);
            foreach (var item in PlotsOutPts)
            {
                item.DataSave(binaryWriter);
            }
        }

        //数据加载
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Any version other than 0 is read as nothing, and the element keeps its defaults.
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                //公共属性
                PubLoad(binaryReader);

                //专有属性
                scale = binaryReader.ReadDouble();
                ifHead = binaryReader.ReadBoolean();
                b = binaryReader.ReadInt32();
                h1 = binaryReader.ReadInt32();
                h2 = binaryReader.ReadInt32();
                ifAssist = binaryReader.ReadBoolean();
                ColTypeNum = binaryReader.ReadInt32();
                NumName = binaryReader.ReadString();
                LevelStr = binaryReader.ReadString();
                RebarStr = binaryReader.ReadString();
                StiStr = binaryReader.ReadString();
                this.AllArea = binaryReader.ReadString();
                this.RebarAs = binaryReader.ReadString();
                this.RebarRatio = binaryReader.ReadString();
                this.CorArea = binaryReader.ReadString();
                this.StiAs = binaryReader.ReadString();
                this.StiRatio = binaryReader.ReadString();
                this.StiDis = binaryReader.ReadString();
                this.BarSpace = binaryReader.ReadString();
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Points are appended without clearing first. Activate clears and rebuilds
                    // PlotsOutPts anyway.
                    this.PlotsOutPts.Add(new DbPt(binaryReader));
                }
            }
        }

        //拷贝 换id
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The parameterless constructor is used so the copy has empty geometry lists. PubCopy
            // then brings over the shared data before the table's own fields.
            ColumnTable thisCopy = new ColumnTable();
            PubCopy(thisCopy);

            //自有属性
            thisCopy.scale = this.scale;
            thisCopy.ifHead = this.ifHead;
            thisCopy.b = this.b;
            thisCopy.h1 = this.h1;
            thisCopy.h2 = this.h2;
            thisCopy.ifAssist = this.ifAssist;
            thisCopy.ColTypeNum = this.ColTypeNum;
            thisCopy.NumName = this.NumName;
            thisCopy.LevelStr = this.LevelStr;
            thisCopy.RebarStr = this.RebarStr;
            thisCopy.StiStr = this.StiStr;
            thisCopy.AllArea = this.AllArea;
            thisCopy.RebarAs = this.RebarAs;
            thisCopy.RebarRatio = this.RebarRatio;
            thisCopy.CorArea = this.CorArea;
            thisCopy.StiAs = this.StiAs;
            thisCopy.StiRatio = this.StiRatio;
            thisCopy.StiDis = this.StiDis;
            thisCopy.BarSpace = this.BarSpace;
            // Each outline point is copied through EleCopy, so the copy does not share point
            // objects with the source.
            int count = this.PlotsOutPts.Count;
            for (int i = 0; i < count; i++)
            {
                thisCopy.PlotsOutPts.Add(this.PlotsOutPts[i].EleCopy());
            }

            // Only when asked does the copy get a new identity. Otherwise it keeps the id PubCopy
            // gave it.
            if (changeUid)
            {
                thisCopy.UniqueId = Guid.NewGuid().ToString();
            }

            return thisCopy;
        }

        //激活元素
        public override void Activate()
        {
            //以顶边中点为基准
            //计算
            Lines.Clear();

            //处理文字
            DbText DetailT1 = null;
            DbText DetailT2 = null;
            DbText DetailT3 = null;
            DbText CenterT = null;
            // The loop runs backwards so that RemoveAt does not shift entries not yet visited.
            // Tags up to 4 are regenerated below and removed here so they do not pile up. Tags 5
            // to 8 are the selection-time detail texts, kept and repositioned. Tag 9 and higher
            // survive untouched.
            for (int j = Texts.Count - 1; j >= 0; j--)
            {
                if (Texts[j].Tag <= 4)
                {
                    Texts.RemoveAt(j);
                }
                else if (Texts[j].Tag == 5)
                    DetailT1 = Texts[j];
                else if (Texts[j].Tag == 6)
                    DetailT2 = Texts[j];
                else if (Texts[j].Tag == 7)
                    DetailT3 = Texts[j];
                else if (Texts[j].Tag == 8)
                    CenterT = Texts[j];
            }
            // The outline points are rebuilt from scratch on every call.
            PlotsOutPts.Clear();

            //内高度
            int H3 = (int)GMath.Distance(ConPts[2], ConPts[3]);

            //表格主体内容高度
            h1 = (int)(H3 - (h2 * 4) * scale);

            //表格的内宽度（角点距离）
            b = (int)GMath.Distance(ConPts[0], ConPts[1]);
            // For the defaults, H3 = 8000 from the top and bottom midpoints, h1 = 8000 - 4*520*1 =
            // 5920, and b = 7000.
            double B = this.b;

            // The angle from the left to the right midpoint is used for every text placed before
            // the body angle is recomputed.
            Ang = GMath.LineAzimuth(this.ConPts[0], this.ConPts[1]);

            //元素范围
            DbPt xyMid = new DbPt((this.ConPts[0].X + this.ConPts[1].X) / 2,
                (this.ConPts[0].Y + this.ConPts[1].Y) / 2);
            // A provisional bounding circle, replaced at the end of the method by one built from
            // the table diagonal.
            int r = Math.Max(this.b, H3) / 2;
            EleArea = new DbEleArea(xyMid, r);

            //表格四角点
            double XEdgW = GMath.Distance(new DbLine(this.ConPts[0], this.ConPts[1]), this.ConPts[2]);
            // XEdgW and XEdgW2 are the distances from the width line to the top and bottom
            // midpoints. They allow the width line to sit anywhere between the two edges.
            double XEdgW2 = GMath.Distance(new DbLine(this.ConPts[0], this.ConPts[1]), this.ConPts[3]);
            // ptt keeps the top-left corner. Both the header and the body start from it.
            DbPt ptt1 = xyMid.Move(-B / 2, XEdgW);
            DbPt ptt = ptt1;
            DbPt ptt2 = xyMid.Move(-B / 2, -XEdgW2);
            Lines.Add(new DbLine(ptt1, ptt2));

            ptt1 = xyMid.Move(B / 2, XEdgW);
            ptt2 = xyMid.Move(B / 2, -XEdgW2);
            Lines.Add(new DbLine(ptt1, ptt2));

            ptt1 = xyMid.Move(-B / 2, XEdgW);
            ptt2 = xyMid.Move(B / 2, XEdgW);
            Lines.Add(new DbLine(ptt1, ptt2));

            ptt1 = xyMid.Move(-B / 2, -XEdgW2);
            ptt2 = xyMid.Move(B / 2, -XEdgW2);
            Lines.Add(new DbLine(ptt1, ptt2));

            // Control points are snapped back to the midpoints of the four edges just drawn, which
            // are Lines[0] to Lines[3] at this point. This keeps later distance calculations
            // consistent after a grip is dragged.
            ConPts[0] = this.Lines[0].ptMid;
            ConPts[1] = this.Lines[1].ptMid;
            ConPts[2] = this.Lines[2].ptMid;
            ConPts[3] = this.Lines[3].ptMid;

            //表头
            if (ifHead)
            {
                // The header is a fixed 1750-wide column to the left of the body and does not
                // scale.
                DbPt ptTemp = ptt.Move(-1750, 0);
                DbLine thisLineT0 = new DbLine(ptTemp, ptt);
                // The rows are offset in sequence: first the graphic area h1, then four text rows
                // of h2 * scale. Their heights add up to H3.
                DbLine thisLineT1 = GMath.LineOffset(thisLineT0, false, h1);
                DbLine thisLineT2 = GMath.LineOffset(thisLineT1, false, h2 * scale);
                DbLine thisLineT3 = GMath.LineOffset(thisLineT2, false, h2 * scale);
                DbLine thisLineT4 = GMath.LineOffset(thisLineT3, false, h2 * scale);
                DbLine thisLineT5 = GMath.LineOffset(thisLineT4, false, h2 * scale);
                DbLine thisLineT6 = new DbLine(ptTemp, thisLineT5.ptSt);
                DbLine thisLineT7 = new DbLine(ptt, thisLineT5.ptEnd);
                Lines.Add(thisLineT0);
                Lines.Add(thisLineT1);
                Lines.Add(thisLineT2);
                Lines.Add(thisLineT3);
                Lines.Add(thisLineT4);
                Lines.Add(thisLineT5);
                Lines.Add(thisLineT6);
                Lines.Add(thisLineT7);

                // These midlines sit at half-row depth so the header labels are centred in each
                // row. h1 / 2 is integer division.
                DbLine midLine0 = GMath.LineOffset(thisLineT0, false, h1 / 2);
                DbLine midLine1 = GMath.LineOffset(thisLineT1, false, h2 / 2 * scale);
                DbLine midLine2 = GMath.LineOffset(midLine1, false, h2 * scale);
                DbLine midLine3 = GMath.LineOffset(midLine2, false, h2 * scale);
                DbLine midLine4 = GMath.LineOffset(midLine3, false, h2 * scale);
                DbText t1 = new DbText(midLine0.ptMid, Ang, 2, "截面");
                DbText t2 = new DbText(midLine1.ptMid, Ang, 2, "编号");
                DbText t3 = new DbText(midLine2.ptMid, Ang, 2, "标高");
                DbText t4 = new DbText(midLine3.ptMid, Ang, 2, "纵筋");
                DbText t5 = new DbText(midLine4.ptMid, Ang, 2, "箍筋/拉筋");
                Texts.Add(t1);
                Texts.Add(t2);
                Texts.Add(t3);
                Texts.Add(t4);
                Texts.Add(t5);
            }

            //本体的起点
            DbPt pt9 = ptt;
            // B is the unscaled distance between the width grips, so the body spans the full
            // width.
            DbPt pt10 = pt9.Move(B, 0);

            // The angle is recomputed from the body's own top edge, and all later texts use it.
            Ang = GMath.LineAzimuth(pt9, pt10);

            //本体
            DbLine inLine0 = new DbLine(pt9, pt10);
            // inLine1 is the bottom of the graphic area, h1 below the top edge.
            DbLine inLine1 = GMath.LineOffset(inLine0, false, h1);
            // The graphic-area corners in order: top-left, top-right, then the end and start of
            // the graphic area's bottom edge.
            PlotsOutPts.Add(pt9);
            PlotsOutPts.Add(pt10);
            PlotsOutPts.Add(inLine1.ptEnd);
            PlotsOutPts.Add(inLine1.ptSt);

            // The four text rows below the graphic area; inLine5 is the bottom edge of the table.
            DbLine inLine2 = GMath.LineOffset(inLine1, false, h2 * scale);
            DbLine inLine3 = GMath.LineOffset(inLine2, false, h2 * scale);
            DbLine inLine4 = GMath.LineOffset(inLine3, false, h2 * scale);

            DbLine inLine5 = GMath.LineOffset(inLine4, false, h2 * scale);
            DbLine inLine6 = new DbLine(pt9, inLine5.ptSt);
            DbLine inLine7 = new DbLine(pt10, inLine5.ptEnd);
            Lines.Add(inLine0);
            Lines.Add(inLine1);
            Lines.Add(inLine2);
            Lines.Add(inLine3);
            Lines.Add(inLine4);
            Lines.Add(inLine5);
            Lines.Add(inLine6);
            Lines.Add(inLine7);

            // The text rows' centre lines, at h2/2 * scale and then every h2 * scale below the
            // graphic area.
            DbLine inLineMid0 = GMath.LineOffset(inLine1, false, h2 / 2 * scale);
            DbLine inLineMid1 = GMath.LineOffset(inLineMid0, false, h2 * scale);
            DbLine inLineMid2 = GMath.LineOffset(inLineMid1, false, h2 * scale);
            DbLine inLineMid3 = GMath.LineOffset(inLineMid2, false, h2 * scale);
            // The last argument is the tag that the loop above and EleTextBeEdit use to tell the
            // number, level, rebar and stirrup rows apart (1 to 4).
            DbText t1In = new DbText(inLineMid0.ptMid, Ang, 2, NumName, 0, 0, true, 1);
            DbText t2In = new DbText(inLineMid1.ptMid, Ang, 2, LevelStr, 0, 0, true, 2);
            DbText t3In = new DbText(inLineMid2.ptMid, Ang, 2, RebarStr, 0, 0, true, 3);
            DbText t4In = new DbText(inLineMid3.ptMid, Ang, 2, StiStr, 0, 0, false, 4);

            string levstr = StiStr.Substring(0, 1);
            char levchar = StiStr.ToCharArray()[0];
            // The first character of StiStr is used as a separator along with the full-width
            // parentheses. Example: with first character A, "A8@100/200（节点核心区A10@100）" splits into
            // "8@100/200", "节点核心区", "10@100". That is the three-part form EleTextBeEdit builds.
            string[] levs = StiStr.Split(new char[] { levchar, '（', '）' }, StringSplitOptions.RemoveEmptyEntries);
            // If nothing remains after splitting, the placeholder is used, so levs[0] below always
            // exists.
            if (levs.Length == 0)
            {
                levs = new string[] { "xxxx" };
            }
            // EleBeSel adds tags 5 to 8 together and EleBeUnSel removes them together, so a tag-5
            // text means the other three are present too.
            if (DetailT1 != null)
            {
                // The detail row sits 300 * scale beyond the stirrup row. DetailT1 holds the value
                // and DetailT2 the label on the same point, with opposite horizontal alignment.
                DbLine tempLine = GMath.LineOffset(inLineMid3, false, 300 * scale);
                DetailT1.Pt = tempLine.ptMid;
                DetailT1.Ang = Ang;
                DetailT1.TypeIndex = 2;
                DetailT1.TextStr = levs[0];
                DetailT1.HorAlign = 1;
                DetailT1.VerAlign = 0;

                DetailT2.Pt = tempLine.ptMid;
                DetailT2.Ang = Ang;
                DetailT2.TypeIndex = 2;
                DetailT2.TextStr = "加密/非加密";
                DetailT2.HorAlign = 2;
                DetailT2.VerAlign = 0;

                // The second detail row is another 300 * scale out and holds the core-area value
                // and its label.
                DbLine tempLine2 = GMath.LineOffset(tempLine, false, 300 * scale);
                DetailT3.Pt = tempLine2.ptMid;
                DetailT3.Ang = Ang;
                DetailT3.TypeIndex = 2;
                // The three-part form carries the core-area value last. Otherwise the text before
                // the first '/' is used: "8@100/200" gives "8@100".
                if (levs.Length == 3)
                {
                    DetailT3.TextStr = levs[2];
                }
                else
                {
                    string[] texts1 = levs[0].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    DetailT3.TextStr = texts1[0];
                }
                DetailT3.HorAlign = 1;
                DetailT3.VerAlign = 0;

                CenterT.Pt = tempLine2.ptMid;
                CenterT.Ang = Ang;
                CenterT.TypeIndex = 2;
                CenterT.TextStr = "核心区";
                CenterT.HorAlign = 2;
                CenterT.VerAlign = 0;
            }
            Texts.Add(t1In);
            Texts.Add(t2In);
            Texts.Add(t3In);
            Texts.Add(t4In);

            // The two percentage notes are created for every layout but are only colored and added
            // inside the ColTypeNum 1 and 3 branches.
            if (ifAssist)//展示辅助信息
            {
                DbText assText1 = new DbText(inLineMid2.ptEnd, Ang, 7, "纵筋配筋率" + this.RebarRatio.ToString() + "%", 2);
                DbText assText2 = new DbText(inLineMid3.ptEnd, Ang, 7, "体积配筋率" + this.StiRatio.ToString() + "%", 2);
                DbLine thisLineX1 = inLine1;
                // Note rows are stacked 250 * scale apart, starting from the bottom of the graphic
                // area and moving away from the text rows. Row ends take right-side notes and row
                // starts take left-side ones.
                DbLine thisLineX2 = GMath.LineOffset(thisLineX1, true, 250 * scale);
                DbLine thisLineX3 = GMath.LineOffset(thisLineX2, true, 250 * scale);
                DbLine thisLineX4 = GMath.LineOffset(thisLineX3, true, 250 * scale);
                DbLine thisLineX5 = GMath.LineOffset(thisLineX4, true, 250 * scale);
                DbLine thisLineX6 = GMath.LineOffset(thisLineX5, true, 250 * scale);
                DbLine thisLineX7 = GMath.LineOffset(thisLineX6, true, 250 * scale);

                // Comma-separated lists: exactly three parts fill the three area notes. Any other
                // count shows "xxxx" for each of them.
                string[] detailInfo1 = this.RebarAs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] detailInfo2 = this.StiAs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Layout 1 fills six rows on each side, including the corner, b-side and h-side
                // rebar areas.
                if (ColTypeNum == 1)
                {
                    DbText assText3 = new DbText(thisLineX6.ptEnd, Ang, 7, "纵筋间距:" + this.BarSpace + "mm(b,h)", 2, 2);
                    DbText assText4 = new DbText(thisLineX5.ptEnd, Ang, 7, "柱全截面积:" + this.AllArea.ToString() + "mm2", 2, 2);
                    DbText assText5 = new DbText(thisLineX4.ptEnd, Ang, 7, "角筋纵筋配筋面积:" + (detailInfo1.Length == 3 ? detailInfo1[0] : "xxxx"), 2, 2);
                    DbText assText6 = new DbText(thisLineX3.ptEnd, Ang, 7, "b边纵筋配筋面积:" + (detailInfo1.Length == 3 ? detailInfo1[1] : "xxxx"), 2, 2);
                    DbText assText7 = new DbText(thisLineX2.ptEnd, Ang, 7, "h边纵筋配筋面积:" + (detailInfo1.Length == 3 ? detailInfo1[2] : "xxxx"), 2, 2);
                    DbText assText8 = new DbText(thisLineX1.ptEnd, Ang, 7, "纵筋配筋率:" + this.RebarRatio.ToString() + "%", 2, 2);
                    DbText assText9 = new DbText(thisLineX6.ptSt, Ang, 7, "最大肢距:" + this.StiDis + "mm(b,h)", 1, 2);
                    DbText assText10 = new DbText(thisLineX5.ptSt, Ang, 7, "核心区面积:" + this.CorArea.ToString() + "mm2", 1, 2);
                    DbText assText11 = new DbText(thisLineX4.ptSt, Ang, 7, "加密区箍筋面积:" + (detailInfo2.Length == 3 ? detailInfo2[0] : "xxxx"), 1, 2);
                    DbText assText12 = new DbText(thisLineX3.ptSt, Ang, 7, "非加密区箍筋面积:" + (detailInfo2.Length == 3 ? detailInfo2[1] : "xxxx"), 1, 2);
                    DbText assText13 = new DbText(thisLineX2.ptSt, Ang, 7, "核心区箍筋面积:" + (detailInfo2.Length == 3 ? detailInfo2[2] : "xxxx"), 1, 2);
                    DbText assText14 = new DbText(thisLineX1.ptSt, Ang, 7, "体积配筋率" + this.StiRatio.ToString() + "%(加密,非加密,核心区)", 1, 2);
                    // One shared color index made from RGB (153, 76, 0) is applied to every helper
                    // note.
                    int colorIndex = EbDb.SetTextColor(153, 76, 0);
                    assText9.ColorIndex = colorIndex;
                    assText3.ColorIndex = colorIndex;
                    assText1.ColorIndex = colorIndex;
                    assText2.ColorIndex = colorIndex;
                    assText4.ColorIndex = colorIndex;
                    assText5.ColorIndex = colorIndex;
                    assText6.ColorIndex = colorIndex;
                    assText7.ColorIndex = colorIndex;
                    assText8.ColorIndex = colorIndex;
                    assText10.ColorIndex = colorIndex;
                    assText11.ColorIndex = colorIndex;
                    assText12.ColorIndex = colorIndex;
                    assText13.ColorIndex = colorIndex;
                    assText14.ColorIndex = colorIndex;
                    Texts.Add(assText9);
                    Texts.Add(assText3);
                    Texts.Add(assText1);
                    Texts.Add(assText4);
                    Texts.Add(assText5);
                    Texts.Add(assText6);
                    Texts.Add(assText7);
                    Texts.Add(assText8);
                    Texts.Add(assText2);
                    Texts.Add(assText10);
                    Texts.Add(assText11);
                    Texts.Add(assText12);
                    Texts.Add(assText13);
                    Texts.Add(assText14);
                }
                else if (ColTypeNum == 3)
                {
                    // Layout 3 uses four rows on the right and a single combined rebar-area note,
                    // with mm² units.
                    DbText assText3 = new DbText(thisLineX4.ptEnd, Ang, 7, "纵筋间距:" + this.BarSpace + "mm", 2, 2);
                    DbText assText4 = new DbText(thisLineX3.ptEnd, Ang, 7, "柱全截面积:" + this.AllArea.ToString() + "mm²", 2, 2);
                    DbText assText5 = new DbText(thisLineX2.ptEnd, Ang, 7, "纵筋配筋面积:" + this.RebarAs, 2, 2);
                    DbText assText6 = new DbText(thisLineX1.ptEnd, Ang, 7, "纵筋配筋率:" + this.RebarRatio.ToString() + "%", 2, 2);
                    DbText assText7 = new DbText(thisLineX6.ptSt, Ang, 7, "最大肢距:" + this.StiDis + "mm", 1, 2);
                    DbText assText8 = new DbText(thisLineX5.ptSt, Ang, 7, "核心区面积:" + this.CorArea.ToString() + "mm²", 1, 2);
                    DbText assText9 = new DbText(thisLineX4.ptSt, Ang, 7, "加密区箍筋面积:" + (detailInfo2.Length == 3 ? detailInfo2[0] : "xxxx"), 1, 2);
                    DbText assText10 = new DbText(thisLineX3.ptSt, Ang, 7, "非加密区箍筋面积:" + (detailInfo2.Length == 3 ? detailInfo2[1] : "xxxx"), 1, 2);
                    DbText assText11 = new DbText(thisLineX2.ptSt, Ang, 7, "核心区箍筋面积:" + (detailInfo2.Length == 3 ? detailInfo2[2] : "xxxx"), 1, 2);
                    DbText assText12 = new DbText(thisLineX1.ptSt, Ang, 7, "体积配筋率:" + this.StiRatio.ToString() + "%(加密,非加密,核心区)", 1, 2);
                    int colorIndex = EbDb.SetTextColor(153, 76, 0);
                    assText7.ColorIndex = colorIndex;
                    assText3.ColorIndex = colorIndex;
                    assText1.ColorIndex = colorIndex;
                    assText2.ColorIndex = colorIndex;
                    assText4.ColorIndex = colorIndex;
                    assText5.ColorIndex = colorIndex;
                    assText6.ColorIndex = colorIndex;
                    assText8.ColorIndex = colorIndex;
                    assText9.ColorIndex = colorIndex;
                    assText10.ColorIndex = colorIndex;
                    assText11.ColorIndex = colorIndex;
                    assText12.ColorIndex = colorIndex;
                    Texts.Add(assText3);
                    Texts.Add(assText7);
                    Texts.Add(assText1);
                    Texts.Add(assText4);
                    Texts.Add(assText5);
                    Texts.Add(assText6);
                    Texts.Add(assText2);
                    Texts.Add(assText8);
                    Texts.Add(assText9);
                    Texts.Add(assText10);
                    Texts.Add(assText11);
                    Texts.Add(assText12);
                }
            }

            //赋值
            List<DbText> txtjgs2 = new List<DbText>();
            // Tag 9 texts are the editable lines that EleBeSel ensures exist (at least four).
            foreach (DbText item in Texts)
            {
                if (item.Tag == 9)
                {
                    txtjgs2.Add(item);
                }
            }
            for (int i = 0; i < txtjgs2.Count; i++)
            {
                // They stack down from the top-left corner, 350 * scale apart after a 15 * scale
                // margin. With scale 1 the first sits 15 down and the second 365.
                DbLine tjsjgLine = GMath.LineOffset(inLine0, false, i * 350 * scale + 15 * scale);
                txtjgs2[i].Pt = tjsjgLine.ptSt;
                txtjgs2[i].TypeIndex = 2;
                txtjgs2[i].HorAlign = 1;
                txtjgs2[i].VerAlign = 1;
            }

            //轮廓线
            DbLine LineCenter = new DbLine(pt9, inLine5.ptEnd);

            //文字范围
            foreach (var item in Texts)
            {
                // Text extents are recalculated after every text has its final position and
                // content.
                item.CalOutRec(graphics_font, TextScaleIndex);
            }

            // b and h1 are stored divided by scale. Example: scale 2 and measured width 14000 give
            // b = 7000.
            h1 = (int)(h1 / scale);
            b = (int)(b / scale);

            // The final bounding circle is centred on the table diagonal with half its length as
            // radius. For 7000 by 8000 that is about 5315.
            EleArea = new DbEleArea(LineCenter.ptMid, (int)(LineCenter.GetLong() / 2));
        }

        //元素被选中
        public override void EleBeSel()
        {
            // Counts the existing editable lines so only the missing ones up to four are added.
            int SJGXX = 0;
            foreach (var item in this.Texts)
            {
                if (item.Tag == 9)
                {
                    SJGXX++;
                }
            }
            // Example: two tag-9 texts already present gives xcjl = 2, so two "???" lines are
            // added.
            int xcjl = 4 - SJGXX;
            if (xcjl > 0)
            {
                for (int i = 0; i < xcjl; i++)
                {
                    DbText dbText = new DbText();
                    dbText.TextStr = "???";
                    dbText.Tag = 9;
                    Texts.Add(dbText);
                }
            }
            // One text each for tags 5 to 8. Activate assigns them positions and contents from
            // StiStr.
            for (int i = 5; i < 9; i++)
            {
                DbText dbText = new DbText();
                dbText.TextStr = "???";
                dbText.Tag = i;
                Texts.Add(dbText);
            }
            // Rebuild now so the new placeholders appear in place.
            Activate();
        }

        //元素未被选中
        public override void EleBeUnSel()
        {
            int indexNone = 0;
            for (int j = 0; j < Texts.Count; j++)
            {
                // j-- after each removal re-checks the entry that slid into index j.
                if (Texts[j].Tag == 5 || Texts[j].Tag == 6 || Texts[j].Tag == 7 || Texts[j].Tag == 8)
                {
                    Texts.RemoveAt(j);
                    j--;
                    indexNone++;
                }
                else if (Texts[j].Tag == 9)
                {
                    // Tag 9 lines are removed only if unedited ("???") or blank, so lines the user
                    // filled in persist.
                    if (Texts[j].TextStr == "???" || Texts[j].TextStr == ""|| Texts[j].TextStr == " ")
                    {
                        Texts.RemoveAt(j);
                        j--;
                        indexNone++;
                    }
                }
            }
            // Rebuild without the detail texts.
            Activate();
        }

        //元素平移(无条件限制)
        public override void EleMove_s(double X, double Y)
        {
            // Every element in the active view except this one is collected, so the relation
            // lookup does not match the table itself.
            List<DbElement> JZSJs = new List<DbElement>();
            JZSJs.AddRange(DbElement.EbDb.ActivView2D.GView.GElements);
            JZSJs.Remove(this);
            List<ColumnDetail> _ColumnDetails = new List<ColumnDetail>();
            // Related details are found before the move so the code can tell later whether a link
            // was lost.
            SyteNix.GFunc.ColColDeAndTbl(this, _ColumnDetails, JZSJs);

            //平移
            ConPts[0] = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            // Only control points with Status 1 move; the rest stay, which lets a single grip
            // stretch the table.
            ConPts[1] = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            ConPts[2] = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            ConPts[3] = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];

            // Geometry must be rebuilt before the second lookup so it sees the moved position.
            Activate();

            //元素关系
            List<ColumnDetail> _ColumnDetails2 = new List<ColumnDetail>();
            SyteNix.GFunc.ColColDeAndTbl(this, _ColumnDetails2, JZSJs);

            // A single related detail after the move is linked to the table. If one was related
            // before and none is now, the table's detail data is cleared.
            if (_ColumnDetails2.Count == 1)
            {
                SyteNix.GFunc.ColDetailReleTable(_ColumnDetails2[0], this);
            }
            else if (_ColumnDetails2.Count == 0 && _ColumnDetails.Count == 1)
            {
                SyteNix.GFunc.ColDetailClear(this);
            }

            // Rebuild again because the relation calls can change the table's fields.
            Activate();
        }

        //元素平移
        public override void EleMove(double X, double Y)
        {
            List<DbElement> JZSJs = new List<DbElement>();
            JZSJs.AddRange(DbElement.EbDb.ActivView2D.GView.GElements);
            JZSJs.Remove(this);
            List<ColumnDetail> _ColumnDetails = new List<ColumnDetail>();
            SyteNix.GFunc.ColColDeAndTbl(this, _ColumnDetails, JZSJs);

            //平移
            this.ConPts[0].MoveSelf(X, Y);
            // All four control points move by the same amount, so the whole table shifts without
            // changing size.
            this.ConPts[1].MoveSelf(X, Y);
            this.ConPts[2].MoveSelf(X, Y);
            this.ConPts[3].MoveSelf(X, Y);

            // As in EleMove_s, the rebuild between the two lookups is required for the second one
            // to use the new position.
            this.Activate();

            //元素关系
            List<ColumnDetail> _ColumnDetails2 = new List<ColumnDetail>();
            SyteNix.GFunc.ColColDeAndTbl(this, _ColumnDetails2, JZSJs);

            if (_ColumnDetails2.Count == 1)
            {
                SyteNix.GFunc.ColDetailReleTable(_ColumnDetails2[0], this);
            }
            else if (_ColumnDetails.Count == 1 && _ColumnDetails2.Count == 0)
            {
                SyteNix.GFunc.ColDetailClear(this);
            }

            Activate();
        }

        //点取元素目标分支（无条件）
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The grips are moved the same way as in EleMove_s, but on a preview copy instead of
            // this element.
            DbPt t0 = this.ConPts[0].Status == 1 ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            DbPt t1 = this.ConPts[1].Status == 1 ? this.ConPts[1].Move(X, Y) : this.ConPts[1];
            DbPt t2 = this.ConPts[2].Status == 1 ? this.ConPts[2].Move(X, Y) : this.ConPts[2];
            DbPt t3 = this.ConPts[3].Status == 1 ? this.ConPts[3].Move(X, Y) : this.ConPts[3];

            // The preview gets its own id and leaves the original untouched.
            DbElement dbElement = this.EleCopy(true);
            DbLine line1 = new DbLine(this.ConPts[0], this.ConPts[1]);
            DbLine line2 = new DbLine(this.ConPts[2], this.ConPts[3]);

            // Each moved grip is projected onto its original axis: 0 and 1 onto the width line, 2
            // and 3 onto the height line. A drag therefore changes only one dimension.
            dbElement.ConPts[0] = GMath.FootPt(line1, t0);
            dbElement.ConPts[1] = GMath.FootPt(line1, t1);
            dbElement.ConPts[2] = GMath.FootPt(line2, t2);
            dbElement.ConPts[3] = GMath.FootPt(line2, t3);

            dbElement.Activate();

            return dbElement;
        }

        //点取元素目标分支（旋转）
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Returns an activated copy with a new id and unchanged geometry; pt and ang are not
            // used.
            DbElement dbElement = this.EleCopy(true);

            dbElement.Activate();

            return dbElement;
        }

        //点取元素目标分支（镜像）
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Same as the rotate branch: a new-id copy with unchanged geometry; line is not used.
            DbElement dbElement = this.EleCopy(true);

            dbElement.Activate();

            return dbElement;
        }

        //元素平移 -旋转
        public override void EleMove_r(DbPt Pt, double ang)
        {
        }

        //元素平移-镜像
        public override void EleMove_m(DbLine line)
        {
        }

        //柱表元素状态栏提示
        public override void EleTips(out string str1, out string str2)
        {
            // Status bar text; the second line is left null.
            str1 = "柱表";
            str2 = null;
        }

        //数据文本修改后更改
        public override void EleTextBeEdit()
        {
            // Searches all elements in the view for a related detail; only a single match is used.
            List<ColumnDetail> _ColumnDetails2 = new List<ColumnDetail>();
            SyteNix.GFunc.ColColDeAndTbl(this, _ColumnDetails2, DbElement.EbDb.ActivView2D.GView.GElements);
            DbElement dbElement = null;
            if (_ColumnDetails2.Count == 1)
            {
                dbElement = _ColumnDetails2[0];
            }

            // Collected from the edited texts: stirrup level character, tag 5 text and tag 7 text.
            string levstr = "";
            string allareastr = "";
            string reatestr = "";
            int numChanged = 0;
            foreach (var item in this.Texts)
            {
                // A changed number is written to the detail, and the detail is refreshed through a
                // zero move. The loop then stops, so the table's own NumName is not set here; it
                // is left for the detail's refresh.
                if (item.Tag == 1)//编号
                {
                    if (dbElement != null)
                        if (dbElement is ColumnDetail_1)
                        {
                            ColumnDetail_1 _ColumnDetail_1 = dbElement as ColumnDetail_1;
                            // Nothing happens to the detail unless the text differs, so an
                            // unedited number falls through and is copied into NumName.
                            if (_ColumnDetail_1.numName != item.TextStr)
                            {
                                _ColumnDetail_1.numName = item.TextStr;
                                numChanged = 1;

                                _ColumnDetail_1.EleMove(0, 0);
                                break;
                            }
                        }
                        else if (dbElement is ColumnDetail_3)
                        {
                            ColumnDetail_3 _ColumnDetail_3 = dbElement as ColumnDetail_3;
                            if (_ColumnDetail_3.numName != item.TextStr)
                            {
                                _ColumnDetail_3.numName = item.TextStr;
                                numChanged = 1;

                                _ColumnDetail_3.EleMove(0, 0);
                                break;
                            }
                        }

                    // Without a related detail, or with an unchanged number, the edited text goes
                    // straight into the table.
                    this.NumName = item.TextStr;
                }
                else if (item.Tag == 2)//标高信息
                {
                    if (dbElement != null)
                        if (dbElement is ColumnDetail_1)
                        {
                            ColumnDetail_1 _ColumnDetail_1 = dbElement as ColumnDetail_1;
                            if (_ColumnDetail_1.levelStr != item.TextStr)
                            {
                                _ColumnDetail_1.levelStr = item.TextStr;
                                numChanged = 1;

                                _ColumnDetail_1.EleMove(0, 0);
                                break;
                            }
                        }
                        else if (dbElement is ColumnDetail_3)
                        {
                            ColumnDetail_3 _ColumnDetail_3 = dbElement as ColumnDetail_3;
                            if (_ColumnDetail_3.levelStr != item.TextStr)
                            {
                                _ColumnDetail_3.levelStr = item.TextStr;
                                numChanged = 1;

                                _ColumnDetail_3.EleMove(0, 0);
                                break;
                            }
                        }

                    this.LevelStr = item.TextStr;
                }
                else if (item.Tag == 3)//纵筋信息
                {
                    // Rebar text is taken only without a detail; otherwise the detail's value is
                    // kept.
                    if (dbElement == null)
                    {
                        this.RebarStr = item.TextStr;
                    }
                }
                else if (item.Tag == 4)//箍筋 级别带加密
                {
                    // Only the first character is kept. It is the level prefix put back in front
                    // of both stirrup parts.
                    levstr = item.TextStr.Substring(0, 1);

                }
                else if (item.Tag == 5)//箍筋 内部
                {
                    allareastr = item.TextStr;
                }
                else if (item.Tag == 7)//箍筋 加密
                {
                    reatestr = item.TextStr;
                }
            }

            // Once the number or level has been pushed to the detail, the stirrup handling and
            // final refresh are skipped.
            if (numChanged != 1)
            {
                if (allareastr != "" && reatestr != "")
                {
                    // Tag 5 and tag 7 texts joined by a comma. Both must be non-empty, so the
                    // split below has two parts.
                    string newStiStr = allareastr + "," + reatestr;
                    if (dbElement != null)
                        if (dbElement is ColumnDetail_1)
                        {
                            ColumnDetail_1 _ColumnDetail_1 = dbElement as ColumnDetail_1;
                            _ColumnDetail_1.stiRebartext = newStiStr;
                        }
                        else if (dbElement is ColumnDetail_3)
                        {
                            ColumnDetail_3 _ColumnDetail_3 = dbElement as ColumnDetail_3;
                            _ColumnDetail_3.stiRebartext = newStiStr;
                        }

                    // Both parts are split on the spacing separators. The first part is also split
                    // on '/', so "8@100/200" gives 8, 100, 200 and "8@100" gives 8, 100.
                    string[] newStiStrs = newStiStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] newStiStrs1 = newStiStrs[0].Split(new char[] { '!', '$', '_', '#', '@', '/' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] newStiStrs2 = newStiStrs[1].Split(new char[] { '!', '$', '_', '#', '@' }, StringSplitOptions.RemoveEmptyEntries);
                    // Matching first two tokens mean the core area uses the same stirrup, so only
                    // the main text is kept. With level A this gives "A8@100/200".
                    if (newStiStrs1.Length > 1 && newStiStrs2.Length > 1 && newStiStrs1[0] == newStiStrs2[0] && newStiStrs1[1] == newStiStrs2[1])
                    {
                        this.StiStr = levstr + newStiStrs[0];
                    }
                    else
                    {
                        // Otherwise the core-area part is added in full-width parentheses.
                        // Activate splits this into the three-part form.
                        this.StiStr = levstr + newStiStrs[0] + "（节点核心区" + levstr + newStiStrs[1] + "）";
                    }
                }

                // A related detail is refreshed through a zero move. Without one, the table
                // rebuilds itself.
                if (dbElement != null)
                {
                    dbElement.EleMove(0, 0);
                }
                else
                {
                    this.Activate();
                }
            }

        }
    }
}
