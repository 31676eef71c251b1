/*
 * Draws and maintains a rectangular column section detail whose geometry comes only from four
 * control points at the midpoints of its left, right, top and bottom edges, kept at drawing size
 * (real size times scale). Activate measures that rectangle and rebuilds everything: outline,
 * corner bars and hoop, middle bars with bundled partners, inner stirrups or ties by pattern type,
 * labels, stirrup spacing lists and, except for the Num1 type, the area and ratio strings.
 * Editable setters and EleTextBeEdit call WriteTable after changing data. DataSave, DataLoad and
 * EleCopy handle the same fields in the same order, and geometric edits only change ConPts.
 */
using SyteNix;
using CyvaZa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GuiDB
{
    /// <summary>
    /// 柱详图1
    /// </summary>
    [Serializable]
    public class ColumnDetail_1 : ColumnDetail
    {
        #region 属性字段

        /// <summary>
        /// Section width in real units. Activate sets it each run by measuring the distance between
        /// ConPts[0] and ConPts[1] and dividing by scale. It is read-only in the grid, and its
        /// setter does not call WriteTable, because any value written here is replaced on the next
        /// Activate.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B:")]
        [Description("B边长度")]
        [ReadOnly(true)]
        public int B
        {
            get { return b; }
            set { b = value; }
        }

        /// <summary>
        /// Section height in real units. Activate measures it between ConPts[2] and ConPts[3] and
        /// divides it by scale, like B. Every spacing, area and ratio formula in Activate reads the
        /// backing field h after that division.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H:")]
        [Description("H边长度")]
        [ReadOnly(true)]
        public int H
        {
            get { return h; }
            set { h = value; }
        }

        /// <summary>
        /// Inside Activate these first hold the drawn lengths and are then divided by scale and
        /// rounded. Code after that point treats them as real dimensions, so any new use placed
        /// before the division would see drawing-size values.
        /// </summary>
        int b,h;

        /// <summary>
        /// Corner bar diameter. It enters the clear-spacing formula and the BDis/HDis offsets, is
        /// doubled in the corner area when the corners are bundled, and is written into the Tag-2
        /// text while the element is selected.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("角筋直径:")]
        [Description("角筋直径")]
        [ReadOnly(false)]
        public int CorDia
        {
            get { return corDia; }
            set
            {
                corDia = value;
                WriteTable();
            }
        }
        /// <summary>
        /// Public field that bypasses WriteTable. EleTextBeEdit assigns it directly and calls
        /// WriteTable once at the end, so several fields can change with a single table write.
        /// </summary>
        public int corDia;

        /// <summary>
        /// When true, Activate draws a second circle at each corner, shifted diagonally inward by
        /// the axis offset, and the corner bar area used in RebarAs and the reinforcement ratio is
        /// doubled.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("角筋是否并筋:")]
        [Description("角筋是否并筋")]
        [ReadOnly(false)]
        public bool IfCorBundle 
        { 
            get { return ifCorBundle; }
            set 
            {
                ifCorBundle = value;
                WriteTable();
            } 
        }
        public bool ifCorBundle = false;


        /// <summary>
        /// Shows the B-side count label on the top edge. EleBeSel forces it to true, and EleBeUnSel
        /// clears it only when BRowsCount is 0, so a side with middle bars keeps its label after
        /// the first selection.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边中部钢筋文字可见:")]
        [Description("B边中部钢筋文字可见")]
        [ReadOnly(false)]
        public bool BRebarStrVis
        {
            get { return bRebarStrVis; }
            set 
            {
                bRebarStrVis = value; 
                WriteTable();
            }
        }
        public bool bRebarStrVis = false;

        /// <summary>
        /// Label text that Activate builds as total count, then the grade text from
        /// GFunc.SteelGrade, then the diameter. It holds "xxxx" until the first Activate.
        /// EleTextBeEdit reads the leading number from it to tell whether the current count
        /// includes bundled bars.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边中部钢筋文字:")]
        [Description("B边中部钢筋文字")]
        [ReadOnly(true)]
        public string BRebarStr
        {
            get { return bRebarStr; }
            set { bRebarStr = value; }
        }
        private string bRebarStr = "xxxx";

        /// <summary>
        /// Number of middle bars in each of the top and bottom rows, corner bars excluded. Activate
        /// divides the span between corner bars into BRowsCount + 1 equal parts and places one bar
        /// at each inner division.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边中部纵筋排数:")]
        [Description("B边中部纵筋排数")]
        [ReadOnly(false)]
        public int BRowsCount 
        {
            get { return bRowsCount; }
            set
            {
                bRowsCount = value;
                WriteTable();
            }
        }
        public int bRowsCount;

        /// <summary>
        /// Diameter of the B-side middle bars. It is used in the clear-spacing formula, the BDis
        /// offsets, the label and the area sums.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边中部纵筋直径:")]
        [Description("B边中部纵筋直径")]
        [ReadOnly(false)]
        public int BDia 
        { 
            get { return bDia; }
            set 
            { 
                bDia = value;
                WriteTable();
            }
        }
        public int bDia;

        /// <summary>
        /// Count of stirrup legs used for the B-direction stirrup area and volume. Activate resets
        /// it to 2 for the outer hoop, adds 2 for each inner stirrup and 1 for each tie. It is
        /// read-only here because its value is derived.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边箍筋肢数:")]
        [Description("B边箍筋肢数")]
        [ReadOnly(true)]
        public int BStiNum 
        { 
            get { return bStiNum; } 
            set { bStiNum = value; }
        }
        private int bStiNum;

        /// <summary>
        /// Pattern selector for inner stirrups on the B side. Values 0 to 3 choose which middle-bar
        /// positions start a stirrup and how many bars each one spans. Any other value draws only
        /// the outer hoop.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边箍筋类型:")]
        [Description("B边箍筋类型")]
        [ReadOnly(false)]
        public int BStiBarType 
        { 
            get { return bStiBarType; } 
            set 
            { 
                bStiBarType = value; 
                WriteTable();
            }
        }
        public int bStiBarType;

        /// <summary>
        /// Comma-separated list of 1-based middle-bar positions that get a second, bundled bar.
        /// "xxxx" means none. Each entry that fails to parse is stored as 0, which matches no
        /// position, but it is still counted in the bar total.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("B边并筋:")]
        [Description("B边并筋")]
        [ReadOnly(false)]
        public string BBundle 
        { 
            get { return bBundle; } 
            set 
            { 
                bBundle = value;
                WriteTable();
            }
        }
        public string bBundle = "xxxx";

        /// <summary>
        /// Shows the H-side count label along the right edge. Activate only draws it when deType is
        /// not Num1.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边中部钢筋文字可见:")]
        [Description("H边中部钢筋文字可见")]
        [ReadOnly(false)]
        public bool HRebarStrVis
        {
            get { return hRebarStrVis; }
            set 
            { 
                hRebarStrVis = value;
                WriteTable();
            }
        }
        public bool hRebarStrVis = false;
        
        /// <summary>
        /// H-side label text, built the same way as BRebarStr. Activate refreshes it only in the
        /// non-Num1 branch, so for Num1 it keeps its previous value.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边中部钢筋文字:")]
        [Description("H边中部钢筋文字")]
        [ReadOnly(true)]
        public string HRebarStr
        {
            get { return hRebarStr; }
            set { hRebarStr = value; }
        }
        private string hRebarStr = "xxxx";

        /// <summary>
        /// Number of middle bars on each of the left and right edges, corner bars excluded. It is
        /// spaced from the top corner bar down to the bottom one.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边中部纵筋排数:")]
        [Description("H边中部纵筋排数")]
        [ReadOnly(false)]
        public int HRowsCount 
        { 
            get { return hRowsCount; } 
            set 
            { 
                hRowsCount = value;
                WriteTable();
            }
        }
        public int hRowsCount;

        /// <summary>
        /// Diameter of the H-side middle bars. It feeds the clear spacing, the HDis offsets, the
        /// label and the area sums.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边中部纵筋直径:")]
        [Description("H边中部纵筋直径")]
        [ReadOnly(false)]
        public int HDia 
        { 
            get { return hDia; } 
            set 
            { 
                hDia = value;
                WriteTable();
            }
        }
        public int hDia;

        /// <summary>
        /// H-direction leg count, counted the same way as BStiNum. Unlike BStiNum, its setter calls
        /// WriteTable, although Activate changes the field directly and does not go through the
        /// setter.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边箍筋肢数:")]
        [Description("H边箍筋肢数")]
        [ReadOnly(true)]
        public int HStiNum 
        { 
            get { return hStiNum; } 
            set 
            { 
                hStiNum = value;
                WriteTable();
            }
        }
        private int hStiNum;

        /// <summary>
        /// Pattern selector for inner stirrups on the H side. It uses the same position rules as
        /// BStiBarType, but bundled positions get StiHook.Num1 instead of Num2.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边箍筋类型:")]
        [Description("H边箍筋类型")]
        [ReadOnly(false)]
        public int HStiBarType 
        { 
            get { return hStiBarType; } 
            set 
            { 
                hStiBarType = value;
                WriteTable();
            }
        }
        public int hStiBarType;

        /// <summary>
        /// Bundled-position list for the H side, in the same format as BBundle. It is parsed in
        /// Activate and rewritten by EleTextBeEdit.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("H边并筋:")]
        [Description("H边并筋")]
        [ReadOnly(false)]
        public string HBundle 
        { 
            get { return hBundle; } 
            set 
            { 
                hBundle = value;
                WriteTable();
            }
        }
        public string hBundle = "xxxx";

        #endregion

        #region 构造方法


        /// <summary>
        /// Adds no control points. Activate indexes ConPts[0] to ConPts[3], so a caller such as
        /// EleCopy (through ColDCopy) or DataLoad must supply them before the element is activated.
        /// </summary>
        public ColumnDetail_1()
        {
            UniqueId = Guid.NewGuid().ToString();
            ColTypeNum = 1;
        }

        /// <summary>
        /// 根据插入点、柱子尺寸构造单元
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="B0"></param>
        /// <param name="H0"></param>
        /// <param name="ScaleNum"></param>
        public ColumnDetail_1(DbPt pt, int B0, int H0, double ScaleNum = 4)
        {
            // The pt argument is the top-left corner. Sizes are multiplied by scale before use, so
            // ConPts are in drawing units. For example, B0=500, H0=600 with scale 4 gives a 2000
            // by 2400 rectangle.
            UniqueId = Guid.NewGuid().ToString();
            scale = ScaleNum;

            B0 = (int)(B0 * scale);
            H0 = (int)(H0 * scale);

            // Adds the edge midpoints in the order left, right, top, bottom. Activate relies on
            // this order: 0–1 gives width and rotation, and 2–3 gives height.
            DbPt ptCore = pt.Move(0, -H0 / 2);
            ConPts.Add(ptCore);

            ptCore = pt.Move(B0, -H0 / 2);
            ConPts.Add(ptCore);

            ptCore = pt.Move(B0 / 2, 0);
            ConPts.Add(ptCore);

            ptCore = pt.Move(B0 / 2, -H0);
            ConPts.Add(ptCore);

            ColTypeNum = 1;
        }

        /// <summary>
        /// 根集中标注构造四边
        /// </summary>
        /// <param name="leftup"></param>
        /// <param name="leftdown"></param>
        /// <param name="rightdown"></param>
        /// <param name="rightup"></param>
        /// <param name="ScaleNum"></param>
        public ColumnDetail_1(DbPt leftup, DbPt leftdown, DbPt rightdown, DbPt rightup, double ScaleNum = 4)
        {
            UniqueId = Guid.NewGuid().ToString();
            // Takes the four corner points, which are already at drawing size, and stores the
            // midpoints of the left, right, top and bottom edges in the same order as the other
            // constructor. Nothing is scaled here.
            DbPt ptCore = new DbPt((leftup.X + leftdown.X) / 2, (leftup.Y + leftdown.Y) / 2);
            ConPts.Add(ptCore);

            ptCore = new DbPt((rightup.X + rightdown.X) / 2, (rightup.Y + rightdown.Y) / 2);
            ConPts.Add(ptCore);

            ptCore = new DbPt((leftup.X + rightup.X) / 2, (leftup.Y + rightup.Y) / 2);
            ConPts.Add(ptCore);

            ptCore = new DbPt((leftdown.X + rightdown.X) / 2, (leftdown.Y + rightdown.Y) / 2);
            ConPts.Add(ptCore);

            // The scale is only recorded here. Activate later divides the measured lengths by it
            // to get the real B and H.
            scale = ScaleNum;

            ColTypeNum = 1;
        }

        #endregion

        #region 用到的箍筋是额外算的，不会保存在Lines中
        //外框箍筋
        public List<DbPt> OutPts = new List<DbPt>();
        // B边箍筋线位置
        public List<double> BStiDis = new List<double>();
        //H边箍筋线位置
        public List<double> HStiDis = new List<double>();
        #endregion

        #region 保存

        /// <summary>
        /// Writes the type name, then the version 0, the shared data, the column detail data and
        /// this class's fields. The three computed lists follow, each with a count in front.
        /// DataLoad must read these in exactly this order.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);//用于记录版本
            PubSave(binaryWriter);
            ColDSave(binaryWriter);
            binaryWriter.Write(b);
            binaryWriter.Write(h);
            binaryWriter.Write(corDia);
            binaryWriter.Write(ifCorBundle);

            binaryWriter.Write(bRebarStrVis);
            binaryWriter.Write(bRebarStr);
            binaryWriter.Write(bRowsCount);
            binaryWriter.Write(bDia);
            binaryWriter.Write(bStiNum);
            binaryWriter.Write(bStiBarType);
            binaryWriter.Write(bBundle);

            binaryWriter.Write(hRebarStrVis);
            binaryWriter.Write(hRebarStr);
            binaryWriter.Write(hRowsCount);
            binaryWriter.Write(hDia);
            binaryWriter.Write(hStiNum);
            binaryWriter.Write(hStiBarType);
            binaryWriter.Write(hBundle);

            #region 版本区域
            //外框箍筋  修改一个默认的就行
            binaryWriter.Write(OutPts.Count);
            // Each point serialises itself. DataLoad rebuilds them through the DbPt(BinaryReader)
            // constructor.
            foreach (DbPt item in OutPts)
            {
                item.DataSave(binaryWriter);
            }
            //B边箍筋标注线位置
            binaryWriter.Write(BStiDis.Count);
            // Stirrup segment lengths are written as doubles, so a reader must use ReadDouble in
            // the same position.
            foreach (double item in BStiDis)
            {
                binaryWriter.Write(item);
            }
            //H边箍筋标注线位置
            binaryWriter.Write(HStiDis.Count);
            foreach (double item in HStiDis)
            {
                binaryWriter.Write(item);
            }
            #endregion

        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // Starts at the version integer, so the type-name string that DataSave writes first is
            // not read here. Only version 0 is recognised; for any other version nothing more is
            // read and all fields keep their defaults.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                ColDLoad(binaryReader);
                b = binaryReader.ReadInt32();
                h = binaryReader.ReadInt32();
                corDia = binaryReader.ReadInt32();
                ifCorBundle = binaryReader.ReadBoolean();

                bRebarStrVis = binaryReader.ReadBoolean();
                bRebarStr = binaryReader.ReadString();
                bRowsCount = binaryReader.ReadInt32();
                bDia = binaryReader.ReadInt32();
                bStiNum = binaryReader.ReadInt32();
                bStiBarType = binaryReader.ReadInt32();
                bBundle = binaryReader.ReadString();

                hRebarStrVis = binaryReader.ReadBoolean();
                hRebarStr = binaryReader.ReadString();
                hRowsCount = binaryReader.ReadInt32();
                hDia = binaryReader.ReadInt32();
                hStiNum = binaryReader.ReadInt32();
                hStiBarType = binaryReader.ReadInt32();
                hBundle = binaryReader.ReadString();

                #region 版本区域
                //外框箍筋  修改一个默认的就行
                int count = binaryReader.ReadInt32();
                // Points are appended, not replacing existing ones. On a newly constructed element
                // the list starts empty, and the next Activate clears and rebuilds all three lists
                // anyway.
                for (int i = 0; i < count; i++)
                {
                    OutPts.Add(new DbPt(binaryReader));
                }

                //B边箍筋标注线位置
                count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    BStiDis.Add(binaryReader.ReadDouble());
                }

                //H边箍筋标注线位置
                count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    HStiDis.Add(binaryReader.ReadDouble());
                }
                #endregion
            }
        }

        #endregion

        #region 复制

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="changeUid">是否改变Uid</param>
        /// <returns></returns>
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The new element gets its own Guid from the parameterless constructor before PubCopy
            // and ColDCopy copy the shared state. Each field below is then copied one by one.
            ColumnDetail_1 re = new ColumnDetail_1();
            PubCopy(re);
            ColDCopy(re);
            re.b = b;
            re.h = h;
            re.corDia = corDia;
            re.ifCorBundle = ifCorBundle;

            re.bRebarStrVis = bRebarStrVis;
            re.bRebarStr = bRebarStr;
            re.bRowsCount = bRowsCount;
            re.bDia = bDia;
            re.bStiNum = bStiNum;
            re.bStiBarType = bStiBarType;
            re.bBundle = bBundle;

            re.hRebarStrVis = hRebarStrVis;
            re.hRebarStr = hRebarStr;
            re.hRowsCount = hRowsCount;
            re.hDia = hDia;
            re.hStiNum = hStiNum;
            re.hStiBarType = hStiBarType;
            re.hBundle = hBundle;

            int count = OutPts.Count;
            for (int i = 0; i < count; i++)
            {
                // Points are copied with EleCopy, so moving a point in the copy cannot move a
                // point in the original. The distance lists are doubles and are copied by value.
                re.OutPts.Add(OutPts[i].EleCopy());
            }

            count = BStiDis.Count;
            for (int i = 0; i < count; i++)
            {
                re.BStiDis.Add(BStiDis[i]);
            }

            count = HStiDis.Count;
            for (int i = 0; i < count; i++)
            {
                re.HStiDis.Add(HStiDis[i]);
            }

            // A fresh id is assigned last, after every copy step. This is how the BackDbEle
            // methods get an independent element.
            if (changeUid)
            {
                re.UniqueId = Guid.NewGuid().ToString();
            }
            return re;
        }

        #endregion

        #region 激活
        /// <summary>
        /// Rebuilds all drawn geometry and derived values from ConPts, B/H side settings, scale,
        /// proThick, stiRebartext and deType. It must run after any change to these. The lists are
        /// cleared first, so repeated calls do not pile up lines, circles or distances.
        /// </summary>
        public override void Activate()
        {
            Lines.Clear();
            Circles.Clear();
            OutPts.Clear();
            BStiDis.Clear();
            HStiDis.Clear();

            DbText textDia = null;
            DbText textStr = null;
            // The scan runs backward so that RemoveAt does not skip entries. Texts tagged 0 and 1
            // are the count labels and are rebuilt below. Tags 2 and 3 are the selection texts
            // added by EleBeSel, and they are kept and repositioned here.
            for (int i = Texts.Count - 1; i >= 0; i--)
            {
                if (Texts[i].Tag <= 1)
                {
                    Texts.RemoveAt(i);
                    continue;
                }
                if (Texts[i].Tag == 2)
                {
                    textDia = Texts[i];
                }
                else if (Texts[i].Tag == 3)
                {
                    textStr = Texts[i];
                }
            }
            // Lengths are measured at drawing size. tempb keeps the drawn width for geometry after
            // b is converted to real units.
            h = (int)GMath.Distance(ConPts[2], ConPts[3]);
            b = (int)GMath.Distance(ConPts[0], ConPts[1]);
            double tempb = b;
            // The azimuth of the left-to-right axis is the rotation applied to every point built
            // in the unrotated frame around center.
            Ang = GMath.LineAzimuth(ConPts[0], ConPts[1]);
            DbPt center = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);

            // Math.Max of two ints divided by 2 is integer division. For example, 2000 and 2401
            // give 1200. This is the first estimate of the element's extent for EleArea.
            double MaxSize = Math.Max(b, h) / 2;

            // Converts to real units with rounding. For example, 2000 / 4 gives 500. From here on,
            // b and h are real sizes while tempb, dis1 and dis2 remain drawing sizes.
            b = (int)Math.Round(b / scale);
            h = (int)Math.Round(h / scale);
            //最左边
            double dis1 = GMath.Distance(new DbLine(ConPts[0], ConPts[1]), ConPts[2]);
            // dis1 and dis2 are the perpendicular distances from the width axis to the top and
            // bottom midpoints. The rectangle can therefore sit off-centre vertically around the
            // axis.
            double dis2 = GMath.Distance(new DbLine(ConPts[0], ConPts[1]), ConPts[3]);
            // The edges are built unrotated around center and then rotated by Ang. Lines[0] is the
            // left edge, Lines[1] the right, Lines[2] the top and Lines[3] the bottom. Later code
            // reads these indices directly.
            DbPt a = center.Move(-tempb / 2, dis1);
            a = GMath.PtRotate(center, a, Ang);
            DbPt b1 = center.Move(-tempb / 2, -dis2);
            b1 = GMath.PtRotate(center, b1, Ang);
            Lines.Add(new DbLine(a, b1));
            OutPts.Add(a);
            OutPts.Add(b1);
            // The top-left corner anchors the corner-diameter texts.
            DbPt textPt1 = a;
            // Points along the left edge from top to bottom, scaled by 60*scale. For the Num1 type
            // it shifts B-side inner stirrups, and its Norm is added to the extent.
            Vector LeftDelta = new Vector(a, b1);
            LeftDelta = LeftDelta.Standard() * 60 * scale;

            //最右边
            a = center.Move(tempb / 2, dis1);
            // OutPts collects the corners as top-left, bottom-left, bottom-right, top-right, the
            // order in which they are added across the two side edges.
            a = GMath.PtRotate(center, a, Ang);
            b1 = center.Move(tempb / 2, -dis2);
            b1 = GMath.PtRotate(center, b1, Ang);
            Lines.Add(new DbLine(a, b1));
            OutPts.Add(b1);
            OutPts.Add(a);

            //最上边
            a = center.Move( -tempb / 2, dis1);
            a = GMath.PtRotate(center, a, Ang);
            b1 = center.Move( tempb / 2, dis1);
            b1 = GMath.PtRotate(center, b1, Ang);
            Lines.Add(new DbLine(a, b1));
            // Points from top-right to top-left, scaled by 100*scale. It shifts H-side inner
            // stirrups for Num1 and also enlarges the extent there.
            Vector UpDelta = new Vector(b1, a);
            UpDelta = UpDelta.Standard() * 100 * scale;

            //最下边
            a = center.Move(-tempb / 2, -dis2);
            a = GMath.PtRotate(center, a, Ang);
            b1 =  center.Move(tempb / 2, -dis2);
            b1 = GMath.PtRotate(center, b1, Ang);
            Lines.Add(new DbLine(a, b1));
            
            DbLine lineT = Lines[2];//最上线
            // Negative azimuth in degrees, taken from the top edge. Both the B label and the
            // selection texts use it so they follow the rotated section.
            double TextAng = -GMath.LineAzimuth(lineT.ptSt, lineT.ptEnd) * 180 / Math.PI;
            // Both texts are moved only when a Tag-2 text exists. This relies on the Tag-3 text
            // existing as well, as EleBeSel always adds tags 2 and 3 together.
            if (textDia != null)
            {
                textDia.Pt = textPt1;
                textDia.Ang = TextAng;
                textDia.TypeIndex = 2;
                textDia.TextStr = CorDia.ToString();
                textDia.HorAlign = 2;
                textDia.VerAlign = 1;

                textStr.Pt = textPt1;
                textStr.Ang = TextAng;
                textStr.TypeIndex = 2;
                textStr.TextStr = "角筋直径";
                textStr.HorAlign = 2;
                textStr.VerAlign = 2;
                textStr.IsEnabled = false;

                textDia.CalOutRec(graphics_font, TextScaleIndex);
                textStr.CalOutRec(graphics_font, TextScaleIndex);
            }

            // Snaps the control points back onto the real edge midpoints. The next Activate then
            // measures the same rectangle, even if dis1 and dis2 were unequal or a point was
            // dragged off its edge.
            ConPts[0] = Lines[0].ptMid;
            ConPts[1] = Lines[1].ptMid;
            ConPts[2] = Lines[2].ptMid;
            ConPts[3] = Lines[3].ptMid;

            // The inset of the corner bar centres from the outline, and the diagonal offset of a
            // bundled partner. With scale 4, these are 170 and 71, since 17.8*4=71.2 is truncated.
            int deltaCor = (int)(42.5*scale);
            int axis = (int)(17.8 *scale);
            // Each corner bar centre is placed in the unrotated frame, with its bundled partner
            // offset toward the interior, and then rotated with the section.
            DbPt corUp = center.Move(-tempb / 2 + deltaCor, dis1 - deltaCor );
            DbPt corUp2 = corUp.Move(axis, -axis );
            corUp = GMath.PtRotate(center, corUp, Ang);
            corUp2 = GMath.PtRotate(center, corUp2, Ang);

            DbPt corRUp = center.Move(tempb / 2 - deltaCor , dis1 - deltaCor);
            DbPt corRUp2 = corRUp.Move(-axis, -axis);
            corRUp = GMath.PtRotate(center, corRUp, Ang);
            corRUp2 = GMath.PtRotate(center, corRUp2, Ang);

            DbPt corRD = center.Move(tempb / 2 - deltaCor, -dis2 + deltaCor);
            DbPt corRD2 = corRD.Move(-axis, axis);
            corRD = GMath.PtRotate(center, corRD, Ang);
            corRD2 = GMath.PtRotate(center, corRD2, Ang);

            DbPt corLD = center.Move(-tempb / 2 + deltaCor , -dis2 + deltaCor );
            DbPt corLD2 = corLD.Move(axis  , axis );
            corLD = GMath.PtRotate(center, corLD, Ang);
            corLD2 = GMath.PtRotate(center, corLD2, Ang);


            // The outer hoop passes through the four corner bar centres. Its lines are activated
            // and merged into this element's Lines.
            ExtStirrupBar cor = new ExtStirrupBar(corUp, corRUp, corRD, corLD, scale);//调用角筋钢筋分布绘制
            cor.Activate();
            Lines.AddRange(cor.Lines);

            // Every bar is drawn as a circle of radius 25*scale, whatever its stored diameter.
            Circles.Add(new DbCircle(corUp, 25 * scale, 27, true));//侧面四个角筋
            Circles.Add(new DbCircle(corRUp, 25 * scale, 27, true));
            Circles.Add(new DbCircle(corRD, 25 * scale, 27, true));
            Circles.Add(new DbCircle(corLD, 25 * scale, 27, true));

            if (ifCorBundle)
            {
                Circles.Add(new DbCircle(corUp2, 25 * scale,27,true));//如果是角筋并筋
                Circles.Add(new DbCircle(corRUp2, 25 * scale, 27, true));
                Circles.Add(new DbCircle(corRD2, 25 * scale, 27, true));
                Circles.Add(new DbCircle(corLD2, 25 * scale, 27, true));
            }

            #region 绘制中部钢筋分布情况B边
            //计算两条线
            DbPt upleft = center.Move(-tempb / 2 + deltaCor, dis1 - deltaCor);
            // The same inset corners are used to build the top row (leftLine, from top-left to
            // top-right) and the bottom row (rightLine, from bottom-left to bottom-right). Middle
            // bars sit along these.
            DbPt upright = center.Move(tempb / 2 - deltaCor, dis1 - deltaCor);
            DbPt downright = center.Move(tempb / 2 - deltaCor, -dis2 + deltaCor);
            DbPt downleft = center.Move(-tempb / 2 + deltaCor, -dis2 + deltaCor);
            upleft = GMath.PtRotate(center, upleft, Ang);
            upright = GMath.PtRotate(center, upright, Ang);
            downright = GMath.PtRotate(center, downright, Ang);
            downleft = GMath.PtRotate(center, downleft, Ang);
            DbLine leftLine = new DbLine(upleft, upright);
            DbLine rightLine = new DbLine(downleft, downright);
            double totalLengt = leftLine.GetLong();//计算出来总长度


            //分布纵筋
            int lineNums = BRowsCount + 1;//线条总数  比纵筋少一根
            double spacing = totalLengt / lineNums;//间距
            // Drawn offset of a bundled partner from its row. It is 100 at scale 4.
            int gap = (int)(25*scale);//微调距离

            
            // Parses the positions that get a bundled partner. Duplicates are kept, so a repeated
            // position adds to the label count twice but draws only one partner.
            List<int> BundlePos =new List<int>();
            if (BBundle != "xxxx")
            {
                string[] bundle = BBundle.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < bundle.Length; i++)
                {
                    int n = 0;
                    int.TryParse(bundle[i],out n);
                    BundlePos.Add(n);
                }
            }

            // Both directions start with the two legs of the outer hoop. Each inner stirrup below
            // adds 2 and each tie adds 1.
            bStiNum = 2;
            hStiNum = 2;
            //分布箍筋
            string[] parts = stiRebartext.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);// "я-8@100/11"

            // The text before the first '@' in stiRebartext is taken as the stirrup diameter. If
            // it does not parse, the diameter becomes 0.
            int stiDia = 0;
            int.TryParse(parts[0],out stiDia);

            // BDis and HDis hold the positions of the stirrup legs measured across the section in
            // real units. This first entry is the centreline of the outer hoop leg.
            List<double> BDis = new List<double>();//箍筋线标注间距
            BDis.Add(proThick + stiDia / 2);

            List<double> HDis = new List<double>();//箍筋线标注间距
            HDis.Add(proThick + stiDia / 2);
            // Clear gap between adjacent bars. With b=500, proThick=20, stiDia=8, CorDia=25, 3
            // bars and bDia=20: 500-40-16-50-60=334, and 334/4=83.5. BarSpace then becomes "84".
            double stiSpcaing = (b - 2 * proThick - stiDia * 2 - 2 * CorDia - BRowsCount * bDia) /(double)(lineNums);
            BarSpace = Math.Ceiling(stiSpcaing).ToString("f0");
            // Runs once per middle bar, i from 1 to BRowsCount. Each pass places the top and
            // bottom bars at position i and may start a stirrup or tie there.
            for (int i = 1; i < lineNums; i++)
            {
                DbPt upp = GMath.GetPtOnLine(leftLine, true, i * spacing);//纵筋位置,顶部纵筋
                Circles.Add(new DbCircle(upp, 25 * scale,27,true));
                DbPt downp = GMath.GetPtOnLine(rightLine, true, i * spacing);//底部
                Circles.Add(new DbCircle(downp, 25 * scale, 27, true));

                // A bundled position gets one extra circle in each row, offset by gap with
                // opposite side flags for the top and bottom rows.
                if (BundlePos.Contains(i))//如果应该出现纵筋
                {
                    DbLine tempLine1 = GMath.LineOffset(leftLine, false, gap);
                    DbLine tempLine2 = GMath.LineOffset(rightLine, true, gap);
                    DbPt upp1 = GMath.GetPtOnLine(tempLine1, true, i * spacing);//纵筋位置,顶部纵筋
                    Circles.Add(new DbCircle(upp1, 25 * scale, 27, true));
                    DbPt downp1 = GMath.GetPtOnLine(tempLine2, true, i * spacing);//底部
                    Circles.Add(new DbCircle(downp1, 25 * scale, 27, true));
                }

                // Type 0 starts at odd positions and joins bars i and i+1. With 3 bars, position 1
                // gets a stirrup around bars 1–2, and position 3 has no partner so it gets a tie.
                // The legs then total 2+2+1=5.
                if (bStiBarType == 0)
                {
                    if (i % 2 == 1)
                    {
                        if (i + 1 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(leftLine, true, (i + 1) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(rightLine, true, (i + 1) * spacing);
                            // The stirrup corners run top i, top next, bottom next, bottom i. A
                            // bundled starting position switches the hook to StiHook.Num2.
                            ExtStirrupBar ex = new ExtStirrupBar(upp, upp3, downp3, downp, scale);
                            if (BundlePos.Contains(i))
                            {
                                ex.hook = StiHook.Num2;
                            }
                            // For the Num1 type, inner stirrup control points are shifted by
                            // LeftDelta before activation, so they are drawn away from the
                            // section.
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);

                            BStiNum += 2;
                            // Adds the near-leg position before bar i and the far-leg position
                            // after the next bar. With the numbers above and i=1, these are 132.5
                            // and 264.
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i-1) * bDia - stiDia / 2);
                            BDis.Add(proThick + stiDia + CorDia + (i + 1) * stiSpcaing + (i + 1) * bDia + stiDia / 2);
                        }
                        else
                        {
                            // With no following bar, a single tie joins the top and bottom bars at
                            // position i.
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 1;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + i * bDia + stiDia / 2);
                        }
                    }

                }
                else if(bStiBarType == 1)
                {
                    // Type 1 starts only where i%4==2, at positions 2, 6, 10 and so on, and joins
                    // bar i to bar i+2. With 5 bars, one stirrup spans bars 2–4. Position 6 falls
                    // outside the loop.
                    if (i % 4 == 2)
                    {
                        if (i + 2 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(leftLine, true, (i + 2) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(rightLine, true, (i + 2) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, upp3, downp3, downp, scale);
                            if (BundlePos.Contains(i))
                            {
                                ex.hook = StiHook.Num2;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 2;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * bDia - stiDia / 2);//头部
                            BDis.Add(proThick + stiDia + CorDia + (i + 2) * stiSpcaing + (i + 2) * bDia + stiDia / 2);//尾部
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 1;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + i * bDia + stiDia / 2);
                        }
                    }//i % 4 
                }//bStiBarType
                else if (bStiBarType == 2)
                {
                    // Type 2 starts at positions 2, 5, 8 and so on. In C#, (1-2)%3 is -1, so
                    // position 1 never matches. Each start joins bars i and i+1, or becomes a tie
                    // at the last bar.
                    if ((i-2) % 3 == 0)
                    {
                        if (i + 1 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(leftLine, true, (i + 1) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(rightLine, true, (i + 1) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, upp3, downp3, downp, scale);
                            if (BundlePos.Contains(i))
                            {
                                ex.hook = StiHook.Num2;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 2;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * bDia - stiDia / 2);//头部
                            BDis.Add(proThick + stiDia + CorDia + (i + 1) * stiSpcaing + (i + 1) * bDia + stiDia / 2);//尾部
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 1;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + i * bDia + stiDia / 2);
                        }
                    }
                }else if (bStiBarType == 3)
                {
                    // Type 3 starts at positions 1, 4, 7 and so on. It spans three bars when
                    // possible, falls back to two bars, and uses a tie when i is the last bar.
                    if ((i - 1) % 3 == 0)
                    {
                        if (i + 2 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(leftLine, true, (i + 2) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(rightLine, true, (i + 2) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, upp3, downp3, downp, scale);
                            if (BundlePos.Contains(i))
                            {
                                ex.hook = StiHook.Num2;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 2;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * bDia - stiDia / 2);//头部
                            BDis.Add(proThick + stiDia + CorDia + (i + 2) * stiSpcaing + (i + 2) * bDia + stiDia / 2);//尾部
                        }
                        else if (i + 1 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(leftLine, true, (i + 1) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(rightLine, true, (i + 1) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, upp3, downp3, downp, scale);
                            if (BundlePos.Contains(i))
                            {
                                ex.hook = StiHook.Num2;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 2;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * bDia - stiDia / 2);//头部
                            BDis.Add(proThick + stiDia + CorDia + (i + 1) * stiSpcaing + (i + 1) * bDia + stiDia / 2);//尾部
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += LeftDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            BStiNum += 1;
                            BDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + i * bDia + stiDia / 2);
                        }
                    }
                }
                
            }
            // Closes the list with the opposite hoop leg. Continuing the example: 500-20-4=476,
            // which gives BDis [24, 132.5, 264, 367.5, 476].
            BDis.Add(b - proThick - stiDia/2);
            // The label count adds one bar per parsed bundle entry. For example, 3 rows plus
            // BBundle "2" gives 4.
            int bRebarCount = BRowsCount;
            bRebarCount += BundlePos.Count(); 
            string bSteelGrade = GFunc.SteelGrade((int)stlGrade);
            bRebarStr = bRebarCount.ToString() + bSteelGrade + bDia.ToString();
            // The label sits at the top edge midpoint. The extent grows to reach the corner of its
            // text box, so EleArea includes the label.
            if (bRebarStrVis)
            {
                DbText textt = new DbText(lineT.ptMid, TextAng, 2, bRebarStr, 0, 2, true, 0, false);
                textt.CalOutRec(graphics_font, TextScaleIndex);
                Texts.Add(textt);
                MaxSize = Math.Max(MaxSize, GMath.Distance(center, textt.TextRec.Line_U.ptSt));
            }
            
            #endregion

            #region H边 

            //中间钢筋分区
            upleft = center.Move(-tempb / 2 + deltaCor, dis1 - deltaCor);
            // The same inset corners are reused. LineLeft runs from top-left down to bottom-left
            // and LineRight from top-right down to bottom-right, so H positions count from the
            // top.
            upright = center.Move(tempb / 2 - deltaCor, dis1 - deltaCor);
            downright = center.Move(tempb / 2 - deltaCor, -dis2 + deltaCor);
            downleft = center.Move(-tempb / 2 + deltaCor, -dis2 + deltaCor);
            upleft = GMath.PtRotate(center, upleft, Ang);
            upright = GMath.PtRotate(center, upright, Ang);
            downright = GMath.PtRotate(center, downright, Ang);
            downleft = GMath.PtRotate(center, downleft, Ang);
            DbLine LineLeft = new DbLine(upleft, downleft);
            DbLine LineRight = new DbLine(upright, downright);
            totalLengt = LineLeft.GetLong();//计算出来总长度


            //分布纵筋
            lineNums = HRowsCount + 1;//线条总数  比纵筋少一根

            // H bundle positions are parsed exactly like the B side, with "xxxx" meaning none.
            List<int> BundlePos1 = new List<int>();
            if (hBundle != "xxxx")
            {
                string[] bundle = hBundle.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < bundle.Length; i++)
                {
                    int n = 0;
                    int.TryParse(bundle[i], out n);
                    BundlePos1.Add(n);
                }
            }

            spacing = totalLengt / lineNums;//间距

            //分布箍筋
             stiSpcaing = (h - 2 * proThick - stiDia * 2 - 2 * CorDia - HRowsCount * hDia) / (double)(lineNums);
            // The H clear gap uses h, HRowsCount and hDia. Its rounded value is appended, so
            // BarSpace reads "B,H", for example "84,76".
            BarSpace = BarSpace + "," + Math.Ceiling(stiSpcaing).ToString("f0");
            for (int i = 1; i < lineNums; i++)
            {
                DbPt upp = GMath.GetPtOnLine(LineLeft, true, i * spacing);//纵筋位置,顶部纵筋
                Circles.Add(new DbCircle(upp, 25 * scale, 27, true));
                DbPt downp = GMath.GetPtOnLine(LineRight, true, i * spacing);//底部
                Circles.Add(new DbCircle(downp, 25 * scale, 27, true));

                if (BundlePos1.Contains(i))//如果应该出现纵筋
                {
                    DbLine tempLine1 = GMath.LineOffset(LineLeft, true, gap);
                    DbLine tempLine2 = GMath.LineOffset(LineRight, false, gap);
                    DbPt upp1 = GMath.GetPtOnLine(tempLine1, true, i * spacing);//纵筋位置,顶部纵筋
                    Circles.Add(new DbCircle(upp1, 25 * scale, 27, true));
                    DbPt downp1 = GMath.GetPtOnLine(tempLine2, true, i * spacing);//底部
                    Circles.Add(new DbCircle(downp1, 25 * scale, 27, true));
                }

                if (hStiBarType == 0)
                {
                    if (i % 2 == 1)
                    {
                        if (i + 1 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(LineLeft, true, (i + 1) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(LineRight, true, (i + 1) * spacing);
                            // Corners are given as left i, right i, right next, left next, because
                            // H stirrups span between the left and right columns. A bundled start
                            // uses StiHook.Num1.
                            ExtStirrupBar ex = new ExtStirrupBar(upp, downp, downp3, upp3, scale);
                            if (BundlePos1.Contains(i))
                            {
                                ex.hook = StiHook.Num1;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    // For the Num1 type, H-side stirrups shift by UpDelta, along
                                    // the top edge, rather than LeftDelta.
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 2;

                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);//头部
                            HDis.Add(proThick + stiDia + CorDia + (i + 1) * stiSpcaing + (i + 1) * hDia + stiDia / 2);//尾部
                        
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 1;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);
                        }//i + 1 < lineNums
                    }//i%2
                }//hStiBarType
                else if(hStiBarType == 1)
                {
                    if (i % 4 == 2)
                    {
                        if (i + 2 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(LineLeft, true, (i + 2) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(LineRight, true, (i + 2) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, downp, downp3, upp3, scale);
                            if (BundlePos1.Contains(i))
                            {
                                ex.hook = StiHook.Num1;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 2;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);//头部
                            HDis.Add(proThick + stiDia + CorDia + (i + 2) * stiSpcaing + (i + 2) * hDia + stiDia / 2);
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 1;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);
                        }
                    }
                }
                else if (hStiBarType == 2)
                {
                    if ((i - 2) % 3 == 0)
                    {
                        if (i + 1 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(LineLeft, true, (i + 1) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(LineRight, true, (i + 1) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, downp, downp3, upp3, scale);
                            if (BundlePos1.Contains(i))
                            {
                                ex.hook = StiHook.Num1;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 2;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);//头部
                            HDis.Add(proThick + stiDia + CorDia + (i + 1) * stiSpcaing + (i + 1) * hDia + stiDia / 2);
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 1;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);
                        }
                    }
                }else if (hStiBarType == 3)
                {
                    if ((i - 1) % 3 == 0)
                    {
                        if (i + 2 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(LineLeft, true, (i + 2) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(LineRight, true, (i + 2) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, downp, downp3, upp3, scale);
                            if (BundlePos1.Contains(i))
                            {
                                ex.hook = StiHook.Num1;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 2;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);
                            HDis.Add(proThick + stiDia + CorDia + (i + 2) * stiSpcaing + (i + 2) * hDia + stiDia / 2);
                        }
                        else if (i+1 < lineNums)
                        {
                            DbPt upp3 = GMath.GetPtOnLine(LineLeft, true, (i + 1) * spacing);//下一根
                            DbPt downp3 = GMath.GetPtOnLine(LineRight, true, (i + 1) * spacing);
                            ExtStirrupBar ex = new ExtStirrupBar(upp, downp, downp3, upp3, scale);
                            if (BundlePos1.Contains(i))
                            {
                                ex.hook = StiHook.Num1;
                            }
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 2;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);
                            HDis.Add(proThick + stiDia + CorDia + (i + 1) * stiSpcaing + (i + 1) * hDia + stiDia / 2);
                        }
                        else
                        {
                            ExtTieBar ex = new ExtTieBar(upp, downp, scale);
                            if (deType == ColDetailType.Num1)
                            {
                                for (int j = 0; j < ex.ConPts.Count; j++)
                                {
                                    ex.ConPts[j] += UpDelta;
                                }
                            }
                            ex.Activate();
                            Lines.AddRange(ex.Lines);
                            hStiNum += 1;
                            HDis.Add(proThick + stiDia + CorDia + i * stiSpcaing + (i - 1) * hDia - stiDia / 2);
                        }
                    }
                }
            }


            #endregion

            // The Num1 type keeps only lines drawn with pen 26 and drops all circles and texts,
            // including the selection texts. Label, spacing and index strings are not recomputed
            // in this branch.
            if (deType == ColDetailType.Num1)
            {
                for (int i = Lines.Count - 1; i >= 0; i--)
                {
                    if (Lines[i].penIndex != 26)
                    {
                        Lines.RemoveAt(i);
                    }
                }
                Circles.Clear();
                Texts.Clear();
                // The extent grows by both shift lengths so that the displaced stirrups stay
                // inside EleArea.
                MaxSize += UpDelta.Norm() + LeftDelta.Norm();
                EleArea = new DbEleArea(center, (int)MaxSize);
            }
            else
            {
                
                // Closes HDis with the far hoop leg, mirroring the B side.
                HDis.Add(h - proThick - stiDia / 2);
                int hRebarCount = HRowsCount;
                hRebarCount += BundlePos1.Count();
                string hSteelGrade = GFunc.SteelGrade((int)stlGrade);
                hRebarStr = hRebarCount.ToString() + hSteelGrade + hDia.ToString();

                if (hRebarStrVis)
                {
                    // Lines[1] is the right edge built above. The angle is taken from its end
                    // toward its start, so the H label runs along that edge.
                    DbLine textLine = Lines[1];//顶部线
                    TextAng = -GMath.LineAzimuth(textLine.ptEnd, textLine.ptSt) * 180 / Math.PI;
                    DbText textt = new DbText(textLine.ptMid, TextAng, 2, hRebarStr, 0, 1, true, 1, false);
                    textt.CalOutRec(graphics_font, TextScaleIndex);
                    Texts.Add(textt);

                    MaxSize = Math.Max(MaxSize,GMath.Distance(center,textt.TextRec.Line_U.ptSt));

                }

                //计算实际局部线distance
                for (int i = 0; i < BDis.Count-1; i++)
                {
                    // Each BStiDis entry is the gap between neighbouring legs. [24, 132.5, 264,
                    // 367.5, 476] gives 108.5, 131.5, 103.5 and 108.5.
                    BStiDis.Add(BDis[i + 1] - BDis[i]);
                }

                for (int i = 0; i < HDis.Count-1; i++)
                {
                    HStiDis.Add(HDis[i + 1] - HDis[i]);
                }
                #region 计算钢筋指标
                //+柱截面总面积
                //+主筋和箍筋总面积
                //+配筋率，单位体积含钢量
                //截面总面积 A
                double totalArea = b * h;
                // b*h is an int product of the real sizes. 500 by 600 gives 300000.
                AllArea = totalArea.ToString();
                //角筋总面积 B1
                double corRebarArea = (IfCorBundle ? 2 : 1) * Math.PI / 4 * corDia *corDia; //角筋面积
                //B边纵筋总面积 B2
                double BRebarArea = Math.PI / 4 * bRebarCount * bDia*bDia + 2*corRebarArea;//总面积  包括角筋两个
                //H边纵筋总面积 B3
                double HRebarArea = Math.PI / 4 * hRebarCount * hDia * hDia + 2 * corRebarArea;//总面积

                // Areas are divided by 100 and given two decimals as "corner,B,H". Corner bars of
                // 25 give 490.87, shown as "4.91". The B value adds two corner areas to the middle
                // bars. For example, four 20s give 1256.6+981.7 and show as "22.38".
                RebarAs = (corRebarArea/100).ToString("f2") + "," + (BRebarArea / 100).ToString("f2") + "," + (HRebarArea / 100).ToString("f2");

                //配筋率   
                double allRebar = (4 * corRebarArea + Math.PI / 4 * bRebarCount * bDia * bDia * 2 + Math.PI / 4 * hRebarCount * hDia * hDia * 2);
                // Counts four corners and two rows of each side's middle bars. With 4 corners of
                // 25, 4+4 B bars of 20 and 3+3 H bars of 20: 1963.5+2513.3+1885.0=6361.8, and
                // 6361.8/300000 gives "2.121".
                double RebarRatioD = allRebar/totalArea;
                RebarRatio = (RebarRatioD * 100).ToString("f3");

                // Requires at least two comma parts. The second is read as "diameter@spacing" and
                // the first as "diameter@dense/other", split on '@' and '/'.
                string[] valueParts = stiRebartext.Split(new[] {',' }, StringSplitOptions.RemoveEmptyEntries);
                //第二段箍筋：直径@间距
                string[] normal = valueParts[1].Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                int norDia = 0;
                int.TryParse(normal[0], out norDia);
                int norSpace = 0;
                int.TryParse(normal[1], out norSpace);

                //第一段箍筋：直径@加密间距/非加密间距
                string[] enCrypt = valueParts[0].Split(new[] { '@', '/' }, StringSplitOptions.RemoveEmptyEntries);
                int enDia = 0;
                int.TryParse(enCrypt[0], out enDia);
                int enSpace = 0;
                int.TryParse(enCrypt[1], out enSpace);
                int enSpace2 = 0;
                // The third dense spacing exists only when the first part had a '/'. Otherwise
                // enSpace2 stays 0 and its branch below is skipped.
                if (enCrypt.Length == 3)
                    int.TryParse(enCrypt[2], out enSpace2);

                // The core area inside the cover and the stirrup bars. With b=500, h=600,
                // proThick=20 and enDia=8: 444*544=241536.
                double coreArea = (b - proThick * 2 - enDia * 2) * (h - proThick * 2 - enDia * 2);//核心区面积
                CorArea = coreArea.ToString();
                double enBarArea = enDia * enDia * Math.PI / 4;//单肢箍筋面积
                double norBarArea = norDia * norDia * Math.PI / 4;
                // Leg lengths are measured to the stirrup centreline, so only one diameter is
                // removed. With the values above, that gives 452 and 552.
                int coreB = b - proThick * 2 - enDia;
                int coreH = h - proThick * 2 - enDia;

                double enVolume = 0;//箍筋体积
                double enVolume2 = 0;
                double norVolume = 0;
                double enAsB = 0;//箍筋截面积
                double enAsH = 0;
                double enAsB2 = 0;
                double enAsH2 = 0;
                double norAsB = 0;
                double norAsH = 0;
                if (enSpace != 0)
                {
                    // Stirrup area per 100 units of length. For a bar area of 50.27, 5 legs and
                    // spacing 100, this gives 251.3.
                    enAsB = enBarArea * bStiNum * (100.0 / enSpace);
                    enAsH = enBarArea * hStiNum * (100.0 / enSpace);
                    // Steel volume of one full stirrup set: the bar area times each direction's
                    // leg length times its leg count.
                    enVolume = enBarArea * (coreB * bStiNum + coreH * hStiNum);
                }
                if (enSpace2 != 0)
                {
                    enAsB2 = enBarArea * bStiNum * (100.0 / enSpace2);
                    enAsH2 = enBarArea * hStiNum * (100.0 / enSpace2);
                    enVolume2 = enBarArea * (coreB * bStiNum + coreH * hStiNum);
                }
                if (norSpace != 0)
                {
                    norAsB = norBarArea * bStiNum * (100.0 / norSpace);
                    norAsH = norBarArea * hStiNum * (100.0 / norSpace);
                    norVolume = norBarArea * (coreB * bStiNum + coreH * hStiNum);
                }
                //体积配箍率
                double enRatio = enVolume / enSpace / coreArea;
                // Volume divided by spacing and core area gives the volumetric stirrup ratio. When
                // a spacing is 0, the volume is 0 and 0.0/0 yields NaN. When enSpace2 is 0, its
                // NaN is never used, because the else branch below repeats the first value.
                double enRatio2 = enVolume2 / enSpace2 / coreArea;
                double norRatio = norVolume / norSpace / coreArea;

                // The weaker direction, the smaller of the B and H areas, is scaled by
                // stiSpace/10000 with two decimals. StiAs and StiRatio then build up comma lists
                // in the order dense, second dense, normal.
                StiAs = (Math.Min(enAsB, enAsH) * stiSpace / 10000).ToString("f2");
                StiRatio = (enRatio * 100).ToString();
                if (enSpace2 != 0)
                {
                    StiAs = StiAs + "," + (Math.Min(enAsB2, enAsH2) * stiSpace / 10000).ToString("f2");
                    StiRatio = StiRatio + "," + (enRatio2 * 100).ToString();
                }
                else
                {
                    StiAs = StiAs + "," + StiAs;
                    StiRatio = StiRatio + "," + StiRatio;
                }
                // The normal segment is appended only when its spacing parsed as nonzero.
                // Otherwise both lists end after two entries.
                if (norSpace != 0)
                {
                    StiAs = StiAs + "," + (Math.Min(norAsB, norAsH) * stiSpace / 10000).ToString("f2");
                    StiRatio = StiRatio + "," + (norRatio * 100).ToString();
                }
                EleArea = new DbEleArea(center, (int)MaxSize);
                #endregion  
            }
        }
        #endregion 

        #region 选中处理
        /// <summary>
        /// 选中处理
        /// </summary>
        public override void EleBeSel()
        {

            // Adds two placeholder texts, tagged 2 and 3, and turns both labels on. Activate then
            // fills the placeholders with the corner diameter and its caption at the top-left
            // corner. Each call adds another pair, and Activate repositions only one text per tag.
            for (int i = 2; i < 4; i++)
            {
                DbText a = new DbText();
                a.TextStr = "???";
                a.Tag = i;
                Texts.Add(a);
            }
            bRebarStrVis = true;
            hRebarStrVis = true;
            Activate();
        }
        #endregion

        #region 取消选中
        /// <summary>
        /// 取消选中
        /// </summary>
        public override void EleBeUnSel()
        {
            // Removes the tag 2 and 3 texts in place, stepping i back after each RemoveAt so the
            // next entry is not skipped. Then it rebuilds.
            int num = 0;
            for (int i = 0; i < Texts.Count; i++)
            {
                if (Texts[i].Tag == 2 || Texts[i].Tag == 3)
                {
                    Texts.RemoveAt(i);
                    i--;
                    num++;
                }
            }
            // A label is hidden only for a side with no middle bars, so sides that have bars keep
            // the label EleBeSel switched on.
            if (BRowsCount == 0)
            {
                bRebarStrVis = false;
            }
            if (HRowsCount == 0)
            {
                hRebarStrVis = false;
            }
            Activate();
        }
        #endregion

        #region 移动
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove(double X, double Y)
        {
            // For Num0, TableRele1 records the related table elements before the points move, and
            // TableRele2 uses that result after the move. The shared tableReles and columnTable
            // tie the two calls together, and their order must stay.
            List<DbElement> tableReles =new List<DbElement>();
            ColumnTable columnTable = null;
            if(deType == ColDetailType.Num0)
            {
                TableRele1(tableReles,out columnTable,EbDb.ActivView2D.GView);
            }
            // All four control points shift equally, so size and rotation are unchanged. Activate
            // is not called here.
            ConPts[0].MoveSelf(X, Y);
            ConPts[1].MoveSelf(X, Y);
            ConPts[2].MoveSelf(X, Y);
            ConPts[3].MoveSelf(X, Y);
            if(deType == ColDetailType.Num0 )
            {
                TableRele2(tableReles,columnTable);
            }
        }
        #endregion

        #region 对应元素的轴求
        /// <summary>
        /// Returns a stretched copy for preview. Only points flagged Status 1 move, and each is
        /// projected back onto its original axis, so left and right points slide only along the
        /// width axis and top and bottom points only along the height axis. The original is
        /// untouched.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            //对应点在对应位置的轴对称
            DbPt ptStMove = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt ptEndMove = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt ptStMove1 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt ptEndMove1 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];

            ColumnDetail_1 tableReCopy = (ColumnDetail_1)EleCopy(true);

            DbLine mirLine = new DbLine(ConPts[0], ConPts[1]); //求垂足

            DbLine mirLine1 = new DbLine(ConPts[2], ConPts[3]); //求垂足

            // For example, on an unrotated section, dragging ConPts[1] by (100, 50) keeps only the
            // 100. The width grows by 100 drawing units, which is 25 real units at scale 4 after
            // Activate.
            tableReCopy.ConPts[0] = GMath.FootPt(mirLine, ptStMove);
            tableReCopy.ConPts[1] = GMath.FootPt(mirLine, ptEndMove);

            tableReCopy.ConPts[2] = GMath.FootPt(mirLine1, ptStMove1);
            tableReCopy.ConPts[3] = GMath.FootPt(mirLine1, ptEndMove1);

            tableReCopy.Activate();
            return tableReCopy;
        }


        /// <summary>
        /// 求旋转后的元素
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="ang"></param>
        /// <returns></returns>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            //对应点
            DbPt ptStMove = ConPts[0].Rotate(pt, ang);
            // Rotating the four edge midpoints about pt is enough. Activate on the copy derives
            // the new Ang from ConPts[0] to ConPts[1] and rebuilds everything rotated.
            DbPt ptEndMove = ConPts[1].Rotate(pt, ang);
            DbPt ptStMove1 = ConPts[2].Rotate(pt, ang);
            DbPt ptEndMove1 = ConPts[3].Rotate(pt, ang);
            ColumnDetail_1 tableReCopy = (ColumnDetail_1)EleCopy(true);
            tableReCopy.ConPts[0] = ptStMove;
            tableReCopy.ConPts[1] = ptEndMove;
            tableReCopy.ConPts[2] = ptStMove1;
            tableReCopy.ConPts[3] = ptEndMove1;

            tableReCopy.Activate();
            return tableReCopy;
        }

        /// <summary>
        /// Mirrors the four points into a fresh copy and rebuilds it. Reflection reverses the
        /// direction from ConPts[0] to ConPts[1], so the rebuilt section takes its angle from the
        /// mirrored axis.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            //对称结果
            DbPt ptStMove = ConPts[0].Mirror(line);
            DbPt ptEndMove = ConPts[1].Mirror(line);
            DbPt ptStMove1 = ConPts[2].Mirror(line);
            DbPt ptEndMove1 = ConPts[3].Mirror(line);
            ColumnDetail_1 tableReCopy = (ColumnDetail_1)EleCopy(true);
            tableReCopy.ConPts[0] = ptStMove;
            tableReCopy.ConPts[1] = ptEndMove;
            tableReCopy.ConPts[2] = ptStMove1;
            tableReCopy.ConPts[3] = ptEndMove1;

            tableReCopy.Activate();
            return tableReCopy;
        }

        #endregion

        #region 移动
        /// <summary>
        /// 线移动
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove_s(double X, double Y)
        {
            // The same stretch rule as BackDbEle_s, applied in place. For Num0 it is wrapped in
            // the same TableRele1/TableRele2 pair as EleMove, and there is no Activate.
            List<DbElement> tableReles = new List<DbElement>();
            ColumnTable columnTable = null;
            if (deType == ColDetailType.Num0)
            {
                TableRele1(tableReles, out columnTable, EbDb.ActivView2D.GView);
            }
            DbPt ptStMove = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt ptEndMove = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt ptStMove1 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt ptEndMove1 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];

            DbLine mirLine = new DbLine(ConPts[0], ConPts[1]); //求垂足

            DbLine mirLine1 = new DbLine(ConPts[2], ConPts[3]); //求垂足


            // The projection lines are built from the points before the change, so moving one
            // point cannot tilt its own axis.
            ConPts[0] = GMath.FootPt(mirLine, ptStMove);
            ConPts[1] = GMath.FootPt(mirLine, ptEndMove);
            ConPts[2] = GMath.FootPt(mirLine1, ptStMove1);
            ConPts[3] = GMath.FootPt(mirLine1, ptEndMove1);

            if (deType == ColDetailType.Num0)
            {
                TableRele2(tableReles, columnTable);
            }

        }
        #endregion

        #region 设置字符串属性

        /// <summary>
        /// Turns edited label texts back into data. Tag 0 edits the B side, tag 1 the H side and
        /// tag 2 the corner diameter. WriteTable runs once after all texts are processed.
        /// </summary>
        public override void EleTextBeEdit()
        {
            foreach (var item in Texts)
            {
                if (item.Tag == 0)
                {
                    // Splits on the four separator characters. The first piece is taken as the bar
                    // count and the second as the diameter. Texts with fewer than two pieces, or
                    // with a diameter that parses to 0, change nothing.
                    string[] strs = item.TextStr.Split(new char[] { '!', '$', '_', '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length > 1)
                    {
                        int a = 0;
                        // This local b shadows the width field, so inside this block b is the
                        // edited diameter, not the section width.
                        int b = 0;
                        int.TryParse(strs[0],out a);
                        int.TryParse(strs[1], out b);
                        if(b!= 0)
                        {
                            string[] bStrs = bRebarStr.Split(new char[] { '!', '$', '_', '#' }, StringSplitOptions.RemoveEmptyEntries);
                            int bN = 0;
                            // The leading number of the current label is the rows plus the
                            // bundles. If it equals bRowsCount, the side has no counted bundles
                            // and the new count simply becomes the row count.
                            int.TryParse(bStrs[0], out bN);
                            if(bN == bRowsCount)
                            {
                                bRowsCount = a;
                                bDia = b;
                            }
                            else
                            {
                                // A count no larger than the current rows just lowers the row
                                // count and clears all bundles back to "xxxx".
                                if(a <= bRowsCount)
                                {
                                    bRowsCount = a;
                                    bDia = b;
                                    bBundle = "xxxx";
                                }
                                else
                                {
                                    // Rows stay the same and the extra bars bundle the first
                                    // positions. For example, 3 rows and a new count of 5 give
                                    // BBundle "1,2".
                                    if(a <= (2 * bRowsCount))
                                    {
                                        bDia = b;
                                        bBundle = "";
                                        a = a - bRowsCount;
                                        for (int i = 0; i < a; i++)
                                        {
                                            bBundle += (i + 1).ToString()+",";
                                        }
                                        bBundle= bBundle.Substring(0,bBundle.Length - 1);
                                    }
                                    else
                                    {
                                        // Rows grow to half the count, rounded up, and the
                                        // remainder bundles the first positions. For example, a
                                        // count of 9 gives 5 rows and BBundle "1,2,3,4".
                                        bRowsCount = (int)Math.Ceiling(a / 2.0);
                                        bDia = b;
                                        bBundle = "";
                                        a = a - bRowsCount;
                                        for (int i = 0; i < a; i++)
                                        {
                                            bBundle += (i + 1).ToString() + ",";
                                        }
                                        bBundle= bBundle.Substring(0,bBundle.Length - 1);
                                    }
                                }
                            }
                        }
                    }
                }
                // Applies the same count, diameter and bundle rules to the H side, using
                // hRebarStr, hRowsCount, hDia and hBundle.
                if (item.Tag == 1)
                {
                    string[] strs = item.TextStr.Split(new char[] { '!', '$', '_', '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length > 1)
                    {
                        int a = 0;
                        int b = 0;
                        int.TryParse(strs[0], out a);
                        int.TryParse(strs[1], out b);
                        if (b != 0)
                        {
                            string[] hStrs = hRebarStr.Split(new char[] { '!', '$', '_', '#' }, StringSplitOptions.RemoveEmptyEntries);
                            int hN = 0;
                            int.TryParse(hStrs[0], out hN);
                            if (hN == hRowsCount)
                            {
                                hRowsCount = a;
                                hDia = b;
                            }
                            else
                            {
                                if (a <= hRowsCount)
                                {
                                    hRowsCount = a;
                                    hDia = b;
                                    hBundle = "xxxx";
                                }
                                else
                                {
                                    if (a <= (2 * hRowsCount))
                                    {
                                        hDia = b;
                                        hBundle = "";
                                        a = a - hRowsCount;
                                        for (int i = 0; i < a; i++)
                                        {
                                            hBundle += (i + 1).ToString() + ",";
                                        }
                                        hBundle = hBundle.Substring(0, hBundle.Length - 1);
                                    }
                                    else
                                    {
                                        hRowsCount = (int)Math.Ceiling(a / 2.0);
                                        hDia = b;
                                        hBundle = "";
                                        a = a - hRowsCount;
                                        for (int i = 0; i < a; i++)
                                        {
                                            hBundle += (i + 1).ToString() + ",";
                                        }
                                        hBundle = hBundle.Substring(0, hBundle.Length - 1);
                                    }
                                }
                            }
                        }
                    }
                }
                // A nonzero number typed into the corner-diameter text replaces corDia. Text that
                // does not parse, or parses to 0, leaves it unchanged.
                if(item.Tag == 2)
                {
                    int a = 0;
                    int.TryParse(item.TextStr, out a);
                    if(a != 0)
                    {
                        corDia = a;
                    }
                }
            }
            WriteTable();
            return;
        }
        #endregion
    }
}
