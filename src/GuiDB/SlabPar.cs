/*
 * A note element for a local slab reinforcement region. ConPts holds a closed outline followed by
 * two extra points: the leader point, second to last, and the end of the horizontal tail, last.
 * Every property setter stores the value and calls Activate. Activate draws the outline, a leader
 * from the nearest outline edge, the horizontal tail and the wrapped description text, then sets
 * the element area. The text is built from steel grade, diameter and spacing, or taken from
 * textDes when a custom note is chosen. Save, load, copy and the three transforms move the same
 * field set, and the transforms always end by activating a new element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Color = System.Drawing.Color;

using SyteNix;
using CyvaZa;

namespace GuiDB
{
    [Serializable()]
    public class SlabParDescrip: DbElement
    {
        #region 【属性定义】

        /// <summary>
        /// Each setter calls Activate, so every property-grid edit rebuilds the drawing; Activate
        /// needs ConPts to hold the outline plus the two extra points.
        /// </summary>
        [CategoryAttribute("几何数据"), DisplayName("钢筋等级:"), Description("钢筋等级"), ReadOnlyAttribute(false),TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            set { this.stlGrade = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("是否配筋:"), Description("区域内是否配筋"), ReadOnlyAttribute(false)]
        public Boolean IfDesRebar
        {
            get { return ifDesRebar; }
            set { this.ifDesRebar = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("自定义说明:"), Description("是否自定义说明"), ReadOnlyAttribute(false)]
        public Boolean IfCusDes
        {
            get { return ifCusDes; }
            set { this.ifCusDes = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("双层双向通长布置:"), Description("板钢筋双层双向通长布置"), ReadOnlyAttribute(false)]
        public Boolean IfFullLength
        {
            get { return ifFullLength; }
            set { this.ifFullLength = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("上部钢筋直径:"), Description("上部钢筋直径"), ReadOnlyAttribute(false)]
        public int TopDia
        {
            get { return this.topDia; }
            set { this.topDia = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("上部钢筋间距:"), Description("上部钢筋间距"), ReadOnlyAttribute(false)]
        public int TopSpace
        {
            get { return this.topSpace; }
            set { this.topSpace = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("下部钢筋直径:"), Description("下部钢筋直径"), ReadOnlyAttribute(false)]
        public int BotDia
        {
            get { return this.botDia; }
            set { this.botDia = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("下部钢筋间距:"), Description("下部钢筋间距"), ReadOnlyAttribute(false)]
        public int BotSpace
        {
            get { return this.botSpace; }
            set { this.botSpace = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("注释文字行数:"), Description("注释文字行数"), ReadOnlyAttribute(false)]
        public int TextRows
        {
            get { return this.textRows; }
            set { this.textRows = value; this.Activate(); }
        }

        [CategoryAttribute("字符数据"), DisplayName("文字描述:"), Description("注释内容文字描述"), ReadOnlyAttribute(false)]
        public String TextDes
        {
            get { return this.textDes; }
            set { this.textDes = value; this.Activate(); }
        }
        #endregion

        #region 【变量定义】

        /// <summary>
        /// The public fields back the properties; EleCopy and the transforms assign them directly,
        /// skipping the Activate calls in the setters.
        /// </summary>
        public SteelGrade stlGrade = SteelGrade.Num2;

        /// <summary>
        /// When false, Activate forces ifCusDes to true, so the custom textDes is shown.
        /// </summary>
        public Boolean ifDesRebar = true;

        public Boolean ifCusDes = false;

        public Boolean ifFullLength = true;

        /// <summary>
        /// Diameter and spacing are printed as grade mark, diameter, "@", spacing, e.g. 8@200 with
        /// the defaults.
        /// </summary>
        public int topDia = 8;
        public int topSpace = 200;
        public int botDia = 8;
        public int botSpace = 200;

        /// <summary>
        /// Limits how many text lines Activate draws; the remaining text goes into the last drawn
        /// line.
        /// </summary>
        public int textRows = 2;
        /// <summary>
        /// Shown only when ifCusDes is true, or when ifDesRebar is false.
        /// </summary>
        public String textDes = "此区域配筋详xxx";

        #endregion

        #region 【构造函数】

        //构造涵数
        public SlabParDescrip()
        {
        }

        //构造涵数
        public SlabParDescrip(List<DbPt> pts)
        {
            // pts is the outline; it must be non-empty because the extra points are derived from
            // its first point.
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.AddRange(pts);
            // The leader point is placed 3000 right and 3000 up from the first outline point, and
            // the tail end 2000 further right; a first point at (0,0) gives (3000,3000) and
            // (5000,3000).
            this.ConPts.Add(this.ConPts[0].Move(3000, 3000));
            this.ConPts.Add(this.ConPts[this.ConPts.Count - 1].Move(2000, 0));

        }
        //构造涵数
        public SlabParDescrip(List<DbPt> pts, DbPt pt1, DbPt pt2)
        {
            // Used by the transforms: the outline and both extra points are taken as given, and
            // Activate adjusts them later.
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.AddRange(pts);
            this.ConPts.Add(pt1);
            this.ConPts.Add(pt2);
        }
        #endregion

        #region 【二进制转换及活化图元】
        //二进制保存
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Layout is type name, version, shared data, the three flags, four rebar ints,
            // textRows, textDes, then the grade as an int; DataLoad must read the same order.
            binaryWriter.Write(this.GetType().ToString());
            int version = 0;
            binaryWriter.Write(version);
            this.PubSave(binaryWriter);
            binaryWriter.Write(ifDesRebar);
            binaryWriter.Write(ifCusDes);
            binaryWriter.Write(ifFullLength);
            binaryWriter.Write(topDia);
            binaryWriter.Write(topSpace);
            binaryWriter.Write(botDia);
            binaryWriter.Write(botSpace);
            binaryWriter.Write(textRows);
            binaryWriter.Write(textDes);
            binaryWriter.Write((int)stlGrade);
        }
        //二进制读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            // Only version 0 is recognized; other values leave all own fields unchanged.
            if (version == 0)
            {
                this.PubLoad(binaryReader);
                ifDesRebar = binaryReader.ReadBoolean();
                ifCusDes = binaryReader.ReadBoolean();
                ifFullLength = binaryReader.ReadBoolean();
                topDia = binaryReader.ReadInt32();
                topSpace = binaryReader.ReadInt32();
                botDia = binaryReader.ReadInt32();
                botSpace = binaryReader.ReadInt32();
                textRows = binaryReader.ReadInt32();
                textDes = binaryReader.ReadString();
                stlGrade = (SteelGrade)binaryReader.ReadInt32();
            }
        }
        //复制涵数
        public override DbElement EleCopy(Boolean changeUid = false)
        {
            SlabParDescrip ele = new SlabParDescrip();
            // All own fields are copied after the shared data; the UniqueId changes only when
            // changeUid is set.
            this.PubCopy(ele);
            ele.ifDesRebar = ifDesRebar;
            ele.ifCusDes = ifCusDes;
            ele.ifFullLength = ifFullLength;
            ele.topDia = topDia;
            ele.topSpace = topSpace;
            ele.botDia = botDia;
            ele.botSpace = botSpace;
            ele.textRows = textRows;
            ele.textDes = textDes;
            ele.stlGrade = stlGrade;

            if (changeUid)
            {
                ele.UniqueId = Guid.NewGuid().ToString();
            }
            return ele;
        }

        //活化对象
        public override void Activate()
        {
            // Lines and Texts are rebuilt from scratch; Circles are not touched.
            this.Lines.Clear();
            this.Texts.Clear();

            // The leader point is pushed by (1000,1000) and the tail end by (3000,1000) when
            // either lies within 0.01 of an outline vertex. This edits the stored ConPts, and a
            // pushed point can be pushed again by a later vertex.
            for (int i = 0; i < this.ConPts.Count - 2; i++)
            {
                if (GMath.IfOverlap(this.ConPts[this.ConPts.Count - 2], this.ConPts[i], 0.01))
                {
                    this.ConPts[this.ConPts.Count - 2] = this.ConPts[this.ConPts.Count - 2].Move(1000, 1000);
                }
                if (GMath.IfOverlap(this.ConPts[this.ConPts.Count - 1], this.ConPts[i], 0.01))
                {
                    this.ConPts[this.ConPts.Count - 1] = this.ConPts[this.ConPts.Count - 1].Move(3000, 1000);
                }
            }
            // The tail end takes the leader's Y so the tail is horizontal; this assigns into the
            // stored point.
            this.ConPts[this.ConPts.Count - 1].Y = this.ConPts[this.ConPts.Count - 2].Y;

            //绘制局部图形
            double ptScale = GFunc.TextScale(this.TextScaleIndex);
            // strMark is the grade symbol placed before each diameter; ptScale comes from
            // TextScaleIndex and scales the tail length, wrap width and line spacing.
            String strMark = GFunc.SteelGrade((int)this.stlGrade);

            List<DbPt> pts = new List<DbPt>();
            // The outline is every point except the last two.
            for (int i = 0; i < this.ConPts.Count - 2; i++)
            {
                pts.Add(this.ConPts[i]);
            }
            // Outline edges get pen 67; lines[0] is read below, so the outline must give LinesPoly
            // at least one line.
            List<DbLine> lines = GFunc.LinesPoly(pts, 1.0);
            foreach (DbLine line in lines)
            {
                line.penIndex = 67;
            }
            this.Lines.AddRange(lines);

            DbPt assisPt = this.ConPts[this.ConPts.Count - 2];
            //求离此点距离最近的直线
            double dis = GMath.Distance(lines[0], assisPt);
            // Finds the outline edge nearest the leader point; on equal distances the earlier edge
            // is kept.
            DbLine tarLine = lines[0];
            foreach (DbLine line in lines)
            {
                double tmpDis = GMath.Distance(line, assisPt);
                if (tmpDis < dis)
                {
                    dis = tmpDis;
                    tarLine = line;
                }
            }
            //求此点到最近直线的垂线
            DbLine verLine = GMath.GetVerLine(tarLine, assisPt);
            //求交点
            DbPt verPt = GMath.Line_SegmentCross(tarLine, verLine, 0.01);
            // When the perpendicular foot falls outside the edge, the nearer endpoint is used;
            // edge (0,0)-(1000,0) and point (1500,500) give a foot at (1000,0).
            if (verPt == null)
            {
                if (GMath.Distance(tarLine.ptSt, assisPt) < GMath.Distance(tarLine.ptEnd, assisPt))
                {
                    verPt = tarLine.ptSt;
                }
                else
                {
                    verPt = tarLine.ptEnd;
                }
            }
            // The leader runs from that foot on the outline to the leader point.
            DbLine verLine1 = new DbLine(verPt, assisPt, 9);
            this.Lines.Add(verLine1);

            DbPt horBasePt = this.ConPts[this.ConPts.Count - 1];
            // This first tail line is used only for its length, to keep a tail the user has
            // stretched.
            DbLine horLine = new DbLine(assisPt, horBasePt, 9);

            //求说明内容
            String textDes = "";
            // This assignment persists, so ifCusDes stays true after ifDesRebar is turned back on.
            if(!ifDesRebar)
            {
                ifCusDes = true;
            }
            if (!ifCusDes)
            {
                // The full-length text lists the top and bottom bars as continuous both ways;
                // otherwise the text describes a separate layout with defaults for unmarked bars.
                if (ifFullLength)
                {
                    textDes = "此区域钢筋采用双层双向通长布置，";
                    textDes += "板面钢筋" + strMark + this.topDia.ToString() + @"@" + this.topSpace.ToString() + ",";
                    textDes += "板底钢筋" + strMark + this.botDia.ToString() + @"@" + this.botSpace.ToString();
                }
                else
                {
                    textDes = "此区域钢筋采用分离式布置，";
                    textDes += "图中画出但未注明板面钢筋为" + strMark + this.topDia.ToString() + @"@" + this.topSpace.ToString() + ",";
                    textDes += "未注明板底钢筋采用" + strMark + this.botDia.ToString() + @"@" + this.botSpace.ToString() + "双向通长布置";
                }
            }
            else
            {
                textDes = this.textDes;
            }

            // The tail is at least 2000 * ptScale long, and its end is reset level with the leader
            // point; with ptScale 1 and a current tail of 1500 it becomes 2000.
            double horVal = Math.Max(2000 * ptScale, horLine.GetLong());
            this.ConPts[this.ConPts.Count - 1] = this.ConPts[this.ConPts.Count - 2].Move(horVal, 0);
            horLine = new DbLine(assisPt, this.ConPts[this.ConPts.Count - 1], 9);
            this.Lines.Add(horLine);

            //对文字进行分行
            int rowMax = (int)(horVal / (125*ptScale));
            // Line width is rowMax = horVal / (125 * ptScale), e.g. 2000 / 125 = 16 units; lines
            // after the first are spaced by textHeadY = -480 * ptScale.
            int textHeadY = (int)(-480*ptScale );
            List<int> indexLst = new List<int>();
            char[] array = textDes.ToCharArray();
            // indexLst collects the start index of each line, beginning at 0.
            indexLst.Add(0);
            // While GFunc.StrLength of the rest exceeds rowMax, a new break is searched; CJK chars
            // in 0x4E00..0x9FBB count as 2 and others as 1.
            while (GFunc.StrLength(textDes.Substring(indexLst[indexLst.Count - 1], textDes.Length - indexLst[indexLst.Count - 1])) > rowMax)
            {
                int tmpCount = 0;
                for (int i = indexLst[indexLst.Count - 1]; i < array.Length; i++)
                {
                    char chr = array[i];
                    if(chr >= 0x4E00 && chr <= 0x9FBB)
                    {
                        tmpCount++;
                        tmpCount++;
                    }
                    else
                    {
                        tmpCount++;
                    }
                    if (tmpCount > rowMax)
                    {
                        // The break is one character before the one that overflows; with rowMax 16
                        // and only CJK text, the 9th char at index 8 reaches 18, so the next line
                        // starts at index 7.
                        indexLst.Add(i - 1);
                        break;
                    }
                }
            }
            //绘制文字
            String textStr = "";
            // The last line, or the line at index textRows - 1, takes all remaining text; lines
            // before it take the span up to the next break.
            for (int i = 0; i < indexLst.Count; i++)
            {
                if (i == indexLst.Count - 1)
                {
                    textStr = textDes.Substring(indexLst[i], textDes.Length - indexLst[i]);
                    DbText text = new DbText(assisPt, 0, 2, textStr, 1, 2);
                    if (i > 0)
                    {
                        text.Pt = assisPt.Move(0, textHeadY*(i-1));
                        text.TypeIndex = 2;
                        text.VerAlign = 1;
                    }
                    this.Texts.Add(text);
                }
                else
                {
                    if (i == textRows-1)
                    {
                        textStr = textDes.Substring(indexLst[i], textDes.Length - indexLst[i]);
                        DbText text = new DbText(assisPt, 0, 2, textStr, 1, 2);
                        if (i > 0)
                        {
                            text.Pt = assisPt.Move(0, textHeadY * (i - 1));
                            text.TypeIndex = 2;
                            text.VerAlign = 1;
                        }
                        this.Texts.Add(text);
                        break;
                    }
                    else if(i< textRows - 1)
                    {
                        textStr = textDes.Substring(indexLst[i], indexLst[i + 1] - indexLst[i]);
                        DbText text = new DbText(assisPt, 0, 2, textStr, 1, 2);
                        if (i > 0)
                        {
                            text.Pt = assisPt.Move(0, textHeadY * (i-1 ));
                            text.TypeIndex = 2;
                            text.VerAlign = 1;
                        }
                        this.Texts.Add(text);
                    }
                }
            }

            DbPt minP = new DbPt(this.ConPts[0].X, this.ConPts[0].Y);
            DbPt maxP = new DbPt(this.ConPts[0].X, this.ConPts[0].Y);
            // The box covers ConPts from index 0 to the leader point; the tail end is left out,
            // its reach being covered through the text extents.
            for (int i = 1; i < this.ConPts.Count - 1; i++)
            {
                //确定图形外包框
                if (this.ConPts[i].X < minP.X)
                {
                    minP.X = this.ConPts[i].X;
                }
                if (this.ConPts[i].Y < minP.Y)
                {
                    minP.Y = this.ConPts[i].Y;
                }
                if (this.ConPts[i].X > maxP.X)
                {
                    maxP.X = this.ConPts[i].X;
                }
                if (this.ConPts[i].Y > maxP.Y)
                {
                    maxP.Y = this.ConPts[i].Y;
                }
            }
            DbLine outLine = new DbLine(minP, maxP, 9);
            // The area radius starts at half the box diagonal.
            double area = outLine.GetLong() / 2.0;

            for (int i = 0; i < this.Texts.Count; i++)
            {
                this.Texts[i].IsEnabled = false;
                // CalOutRec measures each text, and the radius grows to reach the end of each
                // text's upper edge from the box centre.
                this.Texts[i].CalOutRec(DbElement.graphics_font, this.TextScaleIndex);
                area = Math.Max(area, GMath.Distance(this.Texts[i].TextRec.Line_U.ptEnd, outLine.ptMid));
            }

            this.EleArea = new DbEleArea(outLine.ptMid, (int)area);
        }

        //使对象基于XY变动副本
        public override DbElement BackDbEle_s(double X, double Y)
        {
            List<DbPt> allPts = new List<DbPt>();
            for (int i = 0; i < this.ConPts.Count; i++)
            {
                // Points with Status 1 move by (X, Y); the tail end is handled in its own branch
                // below.
                DbPt pTmp = this.ConPts[i].Status == 1 ? this.ConPts[i].Move(X, Y) : this.ConPts[i];
                if (i < this.ConPts.Count - 2)
                {
                    allPts.Add(pTmp);
                }
                else if (i == this.ConPts.Count - 2)
                {
                    pTmp = this.ConPts[i].Status == 1 ? this.ConPts[i].Move(X, Y) : this.ConPts[i];
                    allPts.Add(pTmp);
                }
                else
                {
                    // The tail end moves only in X, since Activate sets its Y from the leader
                    // point anyway.
                    pTmp = this.ConPts[i].Status == 1 ? this.ConPts[i].Move(X, 0) : this.ConPts[i];
                    allPts.Add(pTmp);
                }
            }

            List<DbPt> plPts = new List<DbPt>();
            for (int i = 0; i < allPts.Count - 2; i++)
            {
                plPts.Add(allPts[i]);
            }
            DbPt pt1 = allPts[allPts.Count - 2];
            DbPt pt2 = allPts[allPts.Count - 1];

            // The new element gets all own fields and TextScaleIndex, then Activate rebuilds its
            // drawing.
            SlabParDescrip ele = new SlabParDescrip(plPts, pt1, pt2);
            ele.TextScaleIndex = this.TextScaleIndex;
            ele.ifDesRebar = this.ifDesRebar;
            ele.ifFullLength = this.ifFullLength;
            ele.topDia = this.topDia;
            ele.topSpace = this.topSpace;
            ele.botDia = this.botDia;
            ele.botSpace = this.botSpace;
            ele.textRows = this.textRows;
            ele.textDes = this.textDes;
            ele.ifCusDes = this.ifCusDes;
            ele.stlGrade = this.stlGrade;
            ele.Activate();

            return ele;
        }
        //使对象基于旋转形成副本
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            List<DbPt> allPts = new List<DbPt>();
            for (int i = 0; i < this.ConPts.Count; i++)
            {
                // All points, tail end included, are rotated; Activate then levels the tail again,
                // so the note text stays horizontal.
                DbPt pTmp = this.ConPts[i].Rotate(pt, ang);
                allPts.Add(pTmp);
            }

            List<DbPt> plPts = new List<DbPt>();
            for (int i = 0; i < allPts.Count - 2; i++)
            {
                plPts.Add(allPts[i]);
            }
            DbPt pt1 = allPts[allPts.Count - 2];
            DbPt pt2 = allPts[allPts.Count - 1];

            SlabParDescrip ele = new SlabParDescrip(plPts, pt1, pt2);
            ele.TextScaleIndex = this.TextScaleIndex;
            ele.ifDesRebar = this.ifDesRebar;
            ele.ifFullLength = this.ifFullLength;
            ele.topDia = this.topDia;
            ele.topSpace = this.topSpace;
            ele.botDia = this.botDia;
            ele.botSpace = this.botSpace;
            ele.textRows = this.textRows;
            ele.textDes = this.textDes;
            ele.ifCusDes = this.ifCusDes;
            ele.stlGrade = this.stlGrade;
            ele.Activate();

            return ele;
        }
        //使对象基于镜像形成副本
        public override DbElement BackDbEle_m(DbLine line)
        {
            List<DbPt> allPts = new List<DbPt>();
            for (int i = 0; i < this.ConPts.Count; i++)
            {
                // All points are mirrored; Activate again levels the tail and lays out the text
                // horizontally.
                DbPt pTmp = this.ConPts[i].Mirror(line);
                allPts.Add(pTmp);
            }

            List<DbPt> plPts = new List<DbPt>();
            for (int i = 0; i < this.ConPts.Count - 2; i++)
            {
                plPts.Add(allPts[i]);
            }
            DbPt pt1 = allPts[allPts.Count - 2];
            DbPt pt2 = allPts[allPts.Count - 1];            

            SlabParDescrip ele = new SlabParDescrip(plPts, pt1, pt2);
            ele.TextScaleIndex = this.TextScaleIndex;
            ele.ifDesRebar = this.ifDesRebar;
            ele.ifFullLength = this.ifFullLength;
            ele.topDia = this.topDia;
            ele.topSpace = this.topSpace;
            ele.botDia = this.botDia;
            ele.botSpace = this.botSpace;
            ele.textRows = this.textRows;
            ele.textDes = this.textDes;
            ele.ifCusDes = this.ifCusDes;
            ele.stlGrade = this.stlGrade;
            ele.Activate();
            return ele;
        }

        public override void EleTips(out String str1, out String str2)
        {
            // The second tip string is always null.
            str1 = "局部板配筋设计";
            str2 = null;
        }

        #endregion

    }
}
