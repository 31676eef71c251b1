/*
 * Models an editable T-shaped section: a flange of depth b1 running h1 + h2 + h3 across, and a
 * stem of width h2 hanging b2 below it. Seven control points fix its shape, and Activate turns
 * them back into the measured dimensions and the drawing. Activate either hatches the outline or
 * builds two ExtEdgeMember_1 objects, one for the flange and one for a full-depth stem, and merges
 * their lines, circles and texts. For detail types other than 1 and 2 it can also add a corner
 * rebar note. The drag, rotate and mirror methods only change control points, then call Activate
 * to rebuild everything.
 */
using System;
using System.IO;
using System.Collections.Generic;

using GuiDB;
using SyteNix;
using System.ComponentModel;
using SharpDX;

namespace GuiDB
{
    /// <summary>
    /// Lengths on screen are the entered dimensions times scale. The B1 to H3 properties hold
    /// dimensions divided by scale, and Activate recomputes them from the control points on every
    /// redraw.
    /// </summary>
    [Serializable]
    public class ExtEdgeMember_3 : DbElement
    {

        #region 构造函数

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ExtEdgeMember_3()
        {
            // Only gives the element a new GUID and adds no control points, while Activate, the
            // Back* methods and EleMove_s all index ConPts[0] to ConPts[6].
            UniqueId = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ExtEdgeMember_3(DbPt pt, int B01, int B02,
            int H01, int H02, int H03, double ScaleNum = 4.0)
        {
            // Builds the seven control points from a reference point and five dimensions, so a
            // later Activate can rebuild the outline from them.
            UniqueId = System.Guid.NewGuid().ToString();
            scale = ScaleNum;
            // Only the parameters are scaled here, not the b1 to h3 fields; those stay 0 until
            // Activate measures them from the control points.
            B01 = (int)(B01 * scale);
            B02 = (int)(B02 * scale);
            H01 = (int)(H01 * scale);
            H02 = (int)(H02 * scale);
            H03 = (int)(H03 * scale);

            // Example with pt at (0,0), dimensions 100, 200, 100, 50, 100 and scale 4: the scaled
            // values are 400, 800, 400, 200, 400, giving ConPts (0,-200), (500,0), (1000,-200),
            // (600,-800), (500,-1200), (400,-800) and (200,-400). Halving uses integer division.
            DbPt pt_0 = pt.Move(0, -B01/2);
            ConPts.Add(pt_0);
            DbPt pt_1 = pt.Move((H01+H02+H03)/2, 0);
            ConPts.Add(pt_1);
            DbPt pt_2 = pt.Move(H01 + H02 + H03, -B01 / 2);
            ConPts.Add(pt_2);
            // The local is named pt_4 but it is the fourth point added, so it lands at ConPts[3].
            // The later points likewise sit one index below their names.
            DbPt pt_4 = pt.Move(H01 + H02, -B01 - B02 / 2);
            ConPts.Add(pt_4);
            DbPt pt_5 = pt.Move(H01 + H02/2, -B01 - B02);
            ConPts.Add(pt_5);
            DbPt pt_6 = pt.Move(H01, -B01 - B02 / 2);
            ConPts.Add(pt_6);
            DbPt pt_7 = pt.Move(H01/2, -B01);
            ConPts.Add(pt_7);

        }

        #endregion

        #region 特性（属性）

        private string numName = "xxxx";
        [Category("字符数据"),
        DisplayName("编号:"),
        Description("构件编号"),
        ReadOnly(false)]
        public string NumName
        {
            get { return numName; }
            set { numName = value; }
        }

        // 绘制比例关系
        private double scale = 4.0;
        /// <summary>
        /// Changing the scale redraws with the same control points, so the stored B and H values
        /// change: they are the fixed on-screen lengths divided by the new scale.
        /// </summary>
        [Category("字符数据"),
        DisplayName("绘图比例:"),
        Description("绘图放大系数"),
        ReadOnly(false)]
        public double Scale
        {
            get { return scale; }
            set { scale = value; Activate(); }
        }

        // 当前参数
        private SteelGrade stlGrade = SteelGrade.Num2;
        [Category("几何数据"),
        DisplayName("钢筋等级:"),
        Description("钢筋等级"),
        ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            set { stlGrade = value; Activate(); }
        }

        // 墙肢1长：BI
        private int b1 = 0;
        /// <summary>
        /// The setter does not redraw, and the next Activate overwrites the value with the length
        /// measured from the control points, divided by scale. H1, H2 and H3 below behave the same
        /// way.
        /// </summary>
        [Category("字符数据"),
        DisplayName("B1:"),
        Description("B1边长度"),
        ReadOnly(true)]
        public int B1
        {
            get { return b1; }
            set { b1 = value; }
        }

        // 墙肢2长：B2
        private int b2 = 0;
        [Category("字符数据"),
        DisplayName("B2:"),
        Description("B2边长度"),
        ReadOnly(true)]
        public int B2
        {
            get { return b2; }
            set { b2 = value; }
        }

        // 墙肢1宽：H1
        private int h1 = 0;
        [Category("字符数据"),
        DisplayName("H1:"),
        Description("H1边长度"),
        ReadOnly(true)]
        public int H1
        {
            get { return h1; }
            set { h1 = value; }
        }

        // 墙肢2宽：H2
        private int h2 = 0;
        [Category("字符数据"),
        DisplayName("H2:"),
        Description("H2边长度"),
        ReadOnly(true)]
        public int H2
        {
            get { return h2; }
            set { h2 = value; }
        }

        // 墙肢3宽：H3
        private int h3 = 0;
        [Category("字符数据"),
        DisplayName("H3:"),
        Description("H3边长度"),
        ReadOnly(true)]
        public int H3
        {
            get { return h3; }
            set { h3 = value; }
        }

        // 左端剖断可见
        private bool leftCutVis = false;
        /// <summary>
        /// The left and right flags go to the flange sub-member, while the down flag becomes the
        /// stem sub-member's LeftCutVis.
        /// </summary>
        [Category("字符数据"),
        DisplayName("左端剖断线可见:"),
        Description("左端剖断线可见"),
        ReadOnly(false)]
        public bool LeftCutVis
        {
            get { return leftCutVis; }
            set { leftCutVis = value; Activate(); }
        }

        // 下端剖断可见
        private bool downCutVis = false;
        [Category("字符数据"),
        DisplayName("下端剖断线可见:"),
        Description("下端剖断线可见"),
        ReadOnly(false)]
        public bool DownCutVis
        {
            get { return downCutVis; }
            set { downCutVis = value; Activate(); }
        }

        // 右端剖断可见
        private bool rightCutVis = false;
        [Category("字符数据"),
        DisplayName("右端剖断线可见:"),
        Description("右端剖断线可见"),
        ReadOnly(false)]
        public bool RightCutVis
        {
            get { return rightCutVis; }
            set { rightCutVis = value; Activate(); }
        }

        // 是否采用箍筋  
        private bool ifStiBar = false;
        [Category("字符数据"),
        DisplayName("是否采用箍筋:"),
        Description("采用箍筋或全为拉钩"),
        ReadOnly(false)]
        public bool IfStiBar
        {
            get { return ifStiBar; }
            set { ifStiBar = value; Activate(); }
        }

        // 纵筋未注明时的假想直径，35G101中取最小直径
        private int defaultDia = 0;
        [Category("字符数据"),
        DisplayName("未注明纵筋直径:"),
        Description("未注明纵筋直径"),
        ReadOnly(false)]
        public int DefaultfDia
        {
            get { return defaultDia; }
            set { defaultDia = value; Activate(); }
        }

        // 下端原位纵筋总排数
        private int downRowsCount = 0;
        [Category("字符数据"),
        DisplayName("下端原位纵筋排数:"),
        Description("下端原位纵筋排数"),
        ReadOnly(false)]
        public int DownRowsCount
        {
            get { return downRowsCount; }
            set { downRowsCount = value; Activate(); }
        }

        // 下端原位纵筋直径
        private int downDia = 0;
        [Category("字符数据"),
        DisplayName("下端原位纵筋直径:"),
        Description("下端原位纵筋直径"),
        ReadOnly(false)]
        public int DownDia
        {
            get { return downDia; }
            set { downDia = value; Activate(); }
        }

        // 左端原位纵筋总排数
        private int leftRowsCount = 0;
        [Category("字符数据"),
        DisplayName("左端原位纵筋排数:"),
        Description("左端原位纵筋排数"),
        ReadOnly(false)]

        public int LeftRowsCount
        {
            get { return leftRowsCount; }
            set { leftRowsCount = value; Activate(); }
        }

        // 左端原位纵筋直径
        private int leftDia = 0;
        [Category("字符数据"),
        DisplayName("左端原位纵筋直径:"),
        Description("左端原位纵筋直径"),
        ReadOnly(false)]

        public int LeftDia
        {
            get { return leftDia; }
            set { leftDia = value; Activate(); }
        }

        // 右端原位纵筋总排数
        private int rightRowsCount = 0;
        [Category("字符数据"),
        DisplayName("右端原位纵筋排数:"),
        Description("右端原位纵筋排数"),
        ReadOnly(false)]
        public int RightRowsCount
        {
            get { return rightRowsCount; }
            set { rightRowsCount = value; Activate(); }
        }

        // 右端原位纵筋直径
        private int rightDia = 0;
        [Category("字符数据"),
        DisplayName("右端原位纵筋直径:"),
        Description("右端原位纵筋直径"),
        ReadOnly(false)]
        public int RightDia
        {
            get { return rightDia; }
            set { rightDia = value; Activate(); }
        }

        // 角筋下侧原位纵筋总排数
        private int corDownRowsCount = 0;
        /// <summary>
        /// Each corner row count widens the corner-note polygon on its side: the count is
        /// multiplied by a bar spacing that a sub-member reports, and 50 * scale is added. A count
        /// of 0 leaves only the 50 * scale margin.
        /// </summary>
        [Category("字符数据"),
        DisplayName("角筋下侧原位纵筋排数:"),
        Description("角筋下侧原位纵筋排数"),
        ReadOnly(false)]
        public int CorDownRowsCount
        {
            get { return corDownRowsCount; }
            set { corDownRowsCount = value; Activate(); }
        }

        // 角筋右侧原位纵筋总排数
        private int corLeftRowsCount = 0;
        [Category("字符数据"),
        DisplayName("角筋右侧原位纵筋排数:"),
        Description("角筋右侧原位纵筋排数"),
        ReadOnly(false)]
        public int CorLeftRowsCount
        {
            get { return corLeftRowsCount; }
            set { corLeftRowsCount = value; Activate(); }
        }

        // 角筋右侧原位纵筋总排数
        private int corRightRowsCount = 0;
        [Category("字符数据"),
        DisplayName("角筋右侧原位纵筋排数:"),
        Description("角筋右侧原位纵筋排数"),
        ReadOnly(false)]
        public int CorRightRowsCount
        {
            get { return corRightRowsCount; }
            set { corRightRowsCount = value; Activate(); }
        }

        // 角筋原位纵筋直径
        private int corDia = 0;
        [Category("字符数据"),
        DisplayName("角筋原位纵筋直径:"),
        Description("角筋原位纵筋直径"),
        ReadOnly(false)]
        public int CorDia
        {
            get { return corDia; }
            set { corDia = value; Activate(); }
        }

        // H边短向纵筋横向最大间距
        private double hSideShortSpace = 200;
        /// <summary>
        /// The two H-side spacings are copied onto the flange sub-member, and the two B-side
        /// spacings onto the stem sub-member as its H-side spacings.
        /// </summary>
        [Category("字符数据"),
        DisplayName("H边短向纵筋最大间距:"),
        Description("H边短向纵筋最大间距"),
        ReadOnly(false)]
        public double HSideShortSpace
        {
            get { return hSideShortSpace; }
            set { hSideShortSpace = value; Activate(); }
        }

        // H边长向纵筋横向最大间距
        private double hSideLongSpace = 200;
        [Category("字符数据"),
        DisplayName("H边长向纵筋最大间距:"),
        Description("H边长向纵筋最大间距"),
        ReadOnly(false)]
        public double HSideLongSpace
        {
            get { return hSideLongSpace; }
            set { hSideLongSpace = value; Activate(); }
        }

        // B边短向纵筋横向最大间距
        private double bSideShortSpace = 200;
        [Category("字符数据"),
        DisplayName("B边短向纵筋最大间距:"),
        Description("B边短向纵筋最大间距"),
        ReadOnly(false)]
        public double BSideShortSpace
        {
            get { return bSideShortSpace; }
            set { bSideShortSpace = value; Activate(); }
        }

        // B边长向纵筋横向最大间距
        private double bSideLongSpace = 200;
        [Category("字符数据"),
        DisplayName("B边长向纵筋最大间距:"),
        Description("B边长向纵筋最大间距"),
        ReadOnly(false)]
        public double BSideLongSpace
        {
            get { return bSideLongSpace; }
            set { bSideLongSpace = value; Activate(); }
        }

        // 纵筋配筋率
        private double longRebarRatio = 0.0;
        /// <summary>
        /// Nothing in this class computes either ratio. They are only displayed, saved and loaded.
        /// </summary>
        [Category("字符数据"),
        DisplayName("纵筋配筋率:"),
        Description("纵筋配筋率"),
        ReadOnly(true)]
        public double LongRebarRatio
        {
            get { return longRebarRatio; }
            set { longRebarRatio = value; }
        }

        // 配箍率
        private double hoopRebarRatio = 0.0;
        [Category("字符数据"),
        DisplayName("箍筋体积配箍率:"),
        Description("箍筋体积配箍率"),
        ReadOnly(true)]
        public double HoopRebarRatio
        {
            get { return hoopRebarRatio; }
            set { hoopRebarRatio = value; }
        }

        // 大样类型
        private WallDetailType deType = WallDetailType.Num0;
        /// <summary>
        /// Activate branches on this value: 1 draws a hatched outline only, 2 keeps only pen-26
        /// lines from loft-adjusted sub-members, and any other value draws the full rebar detail.
        /// </summary>
        [Category("几何数据"),
        DisplayName("大样类型:"),
        Description("大样类型"),
        ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))]
        public WallDetailType DeType
        {
            get { return deType; }
            set
            {
                deType = value;
                Activate();
            }
        }

        // 墙肢1放样方式
        private WallRebarLoftType wallLoft1 = WallRebarLoftType.Num0;
        /// <summary>
        /// Read only when DeType is 2, where it is passed as an int to RebarLoftDir to move the
        /// flange sub-member's control points. WallLoft2 does the same for the stem.
        /// </summary>
        [Category("几何数据"),
        DisplayName("墙肢1放样方式:"),
        Description("墙肢1放样方式"),
        ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft1
        {
            get { return wallLoft1; }
            set {
                wallLoft1 = value;
                Activate();
            }
        }

        // 墙肢2放样方式
        private WallRebarLoftType wallLoft2 = WallRebarLoftType.Num8;
        [Category("几何数据"),
        DisplayName("墙肢2放样方式:"),
        Description("墙肢2放样方式"),
        ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft2
        {
            get { return wallLoft2; }
            set
            {
                wallLoft2 = value;
                Activate();
            }
        }
        #endregion // 特性（属性）

        #region DataSave

        /// <summary>
        /// Writes the type name, a version number and then every field in a fixed order. DataLoad
        /// must read them in exactly the same order and with the same types.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            // Version 1 adds the three enum values at the end. DataLoad uses this number to decide
            // whether to read them.
            binaryWriter.Write(1);
            PubSave(binaryWriter);
            binaryWriter.Write(numName);
            binaryWriter.Write(scale);
            binaryWriter.Write((int)stlGrade);
            binaryWriter.Write(b1);
            binaryWriter.Write(b2);
            binaryWriter.Write(h1);
            binaryWriter.Write(h2);
            binaryWriter.Write(h3);
            binaryWriter.Write(leftCutVis);
            binaryWriter.Write(downCutVis);
            binaryWriter.Write(rightCutVis);
            binaryWriter.Write(ifStiBar);
            binaryWriter.Write(defaultDia);
            binaryWriter.Write(downRowsCount);
            binaryWriter.Write(downDia);
            binaryWriter.Write(leftRowsCount);
            binaryWriter.Write(leftDia);
            binaryWriter.Write(rightRowsCount);
            binaryWriter.Write(rightDia);
            binaryWriter.Write(corDownRowsCount);
            binaryWriter.Write(corLeftRowsCount);
            binaryWriter.Write(corRightRowsCount);
            binaryWriter.Write(corDia);
            binaryWriter.Write(hSideShortSpace);
            binaryWriter.Write(hSideLongSpace);
            binaryWriter.Write(bSideShortSpace);
            binaryWriter.Write(bSideLongSpace);
            binaryWriter.Write(longRebarRatio);
            binaryWriter.Write(hoopRebarRatio);
            binaryWriter.Write((int)deType);
            binaryWriter.Write((int)wallLoft1);
            binaryWriter.Write((int)wallLoft2);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // Reads from the version number onward. Any version other than 0 or 1 reads nothing
            // more and leaves all fields as they are. Version 0 data leaves DeType and both loft
            // types at their current values.
            int type = binaryReader.ReadInt32();
            if(type == 0 || type == 1)
            {
                PubLoad(binaryReader);
                numName = binaryReader.ReadString();
                scale = binaryReader.ReadDouble();
                stlGrade = (SteelGrade)binaryReader.ReadInt32();
                b1 = binaryReader.ReadInt32();
                b2 = binaryReader.ReadInt32();
                h1 = binaryReader.ReadInt32();
                h2 = binaryReader.ReadInt32();
                h3 = binaryReader.ReadInt32();
                leftCutVis = binaryReader.ReadBoolean();
                downCutVis = binaryReader.ReadBoolean();
                rightCutVis = binaryReader.ReadBoolean();
                ifStiBar = binaryReader.ReadBoolean();
                defaultDia = binaryReader.ReadInt32();
                downRowsCount = binaryReader.ReadInt32();
                downDia = binaryReader.ReadInt32();
                leftRowsCount = binaryReader.ReadInt32();
                leftDia = binaryReader.ReadInt32();
                rightRowsCount = binaryReader.ReadInt32();
                rightDia = binaryReader.ReadInt32();
                corDownRowsCount = binaryReader.ReadInt32();
                corLeftRowsCount = binaryReader.ReadInt32();
                corRightRowsCount = binaryReader.ReadInt32();
                corDia = binaryReader.ReadInt32();
                hSideShortSpace = binaryReader.ReadDouble();
                hSideLongSpace = binaryReader.ReadDouble();
                bSideShortSpace = binaryReader.ReadDouble();
                bSideLongSpace = binaryReader.ReadDouble();
                longRebarRatio = binaryReader.ReadDouble();
                hoopRebarRatio = binaryReader.ReadDouble();
                if (type == 1)
                {
                    deType = (WallDetailType)binaryReader.ReadInt32();
                    wallLoft1 = (WallRebarLoftType)binaryReader.ReadInt32();
                    wallLoft2 = (WallRebarLoftType)binaryReader.ReadInt32();
                }
            }
        }

        #endregion

        #region Activate、Identify
        /// <summary>
        /// （重写该虚函数）刷新基本图元（根据control Point需要改写）。
        /// </summary>
        public override void Activate()
        {
            // Rebuilding starts from empty lists, so each call replaces the drawing rather than
            // adding to it.
            Lines.Clear();
            Circles.Clear();
            Texts.Clear();
            Hatchs.Clear();

            // The detail type is read once as an int, and the branches below compare it with 1 and
            // 2.
            int type = (int)deType;

            // 绘制参考基线
            DbLine borderBaseLine1 = CyvaZa.GMath.ParaLine(new DbLine(ConPts[0], ConPts[2], 9), ConPts[6]);
            // borderBaseLine1 lies along the flange's lower edge, built from the 0-to-2 direction
            // through ConPts[6]. borderBaseLine2 runs from the stem-bottom point ConPts[4] to its
            // foot on that line, giving the stem axis. Every dimension below is measured from
            // these two lines.
            DbLine borderBaseLine2 = new DbLine(ConPts[4], CyvaZa.GMath.FootPt(borderBaseLine1, ConPts[4]), 9);

            // b1 is the flange depth (ConPts[1] to the lower edge) and b2 is the stem length
            // (ConPts[4] to the lower edge). Both are in scaled units until the division at the
            // end of this method.
            b1 = (int)(Math.Round(CyvaZa.GMath.Distance(borderBaseLine1, ConPts[1])));
            b2 = (int)(Math.Round(CyvaZa.GMath.Distance(borderBaseLine1, ConPts[4])));
            // h2 is the stem width, the sum of the two stem-side points' distances from the stem
            // axis. h1 and h3 subtract half of it from the end points' distances. In the
            // constructor example: h2 = 100 + 100 = 200, h1 = 500 - 100 = 400 and h3 = 500 - 100 =
            // 400.
            h2 = (int)Math.Round(CyvaZa.GMath.Distance(borderBaseLine2, ConPts[3])) + (int)Math.Round(CyvaZa.GMath.Distance(borderBaseLine2, ConPts[5]));
            h1 = (int)Math.Round(CyvaZa.GMath.Distance(borderBaseLine2, ConPts[0])) - h2 / 2;
            h3 = (int)Math.Round(CyvaZa.GMath.Distance(borderBaseLine2, ConPts[2])) - h2 / 2;
            // Both direction vectors are flipped to point toward negative X or Y, then passed
            // through Standard() and multiplied by 60 * scale. They are used only for RebarLoftDir
            // when DeType is 2.
            Vector xdir = new Vector(borderBaseLine1);
            Vector ydir = new Vector(borderBaseLine2);
            xdir = (xdir.X < 0.0) ? xdir : xdir.Reverse();
            xdir = xdir.Standard() * 60.0 * scale;
            ydir = (ydir.Y < 0.0) ? ydir : ydir.Reverse();
            ydir = ydir.Standard() * 60.0 * scale;

            // 校正中心线
            Ang = CyvaZa.GMath.LineAzimuth(borderBaseLine1.ptSt, borderBaseLine1.ptEnd);
            // crossPtBase, where the stem axis meets the flange's lower edge, is the origin of the
            // local frame. In that frame the flange spans y from 0 to b1, the stem spans y from 0
            // to -b2, and every point is rotated by Ang about this origin.
            DbPt crossPtBase = CyvaZa.GMath.LineCrossPt(borderBaseLine1, borderBaseLine2);
            // The element area is centred at the origin and sized by the larger of total width and
            // total depth. With the example numbers: max(1000, 1200) = 1200.
            EleArea = new DbEleArea(crossPtBase, Math.Max(h1+h2+h3, b1+b2));


            // The eight edges are added in order around the outline: left end, top, right end,
            // right lower flange, stem right side, stem bottom, stem left side, left lower flange.
            // The corner-note code below finds edges by these indices in Lines.
            DbPt Bp0 = crossPtBase.Move(-h1 - h2 / 2, 0);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            DbPt Bp1 = crossPtBase.Move(-h1 - h2 / 2, b1);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(-h1 - h2 / 2, b1);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(h3 + h2/2, b1);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(h3 + h2/2, b1);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(h3 + h2/2, 0);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(h3 + h2/2, 0);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(h2/2, 0);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(h2/2, 0);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(h2/2, -b2);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(h2/2, -b2);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(-h2/2, -b2);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(-h2/2, -b2);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(-h2/2, 0);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            Bp0 = crossPtBase.Move(-h2/2, 0);
            Bp0 = CyvaZa.GMath.PtRotate(crossPtBase, Bp0, Ang);
            Bp1 = crossPtBase.Move(-h1 - h2/2, 0);
            Bp1 = CyvaZa.GMath.PtRotate(crossPtBase, Bp1, Ang);
            Lines.Add(new DbLine(Bp0, Bp1, 9));

            // Control points are snapped onto the midpoints of the rebuilt edges, so they stay
            // consistent with the rounded dimensions. Lines[3] has no control point, so ConPts[3]
            // onward take the midpoints of Lines[4] to Lines[7].
            ConPts[0] = Lines[0].ptMid;
            ConPts[1] = Lines[1].ptMid;
            ConPts[2] = Lines[2].ptMid;
            ConPts[3] = Lines[4].ptMid;
            ConPts[4] = Lines[5].ptMid;
            ConPts[5] = Lines[6].ptMid;
            ConPts[6] = Lines[7].ptMid;


            // Type 1 draws only a hatch. It skips all rebar, and b1 to h3 still get divided by
            // scale at the end.
            if (type == 1)
            {
                // The eight start points trace the outline in edge order, so they form the hatch
                // polygon.
                List<DbPt> hatchPt = new List<DbPt>();
                for(int i = 0; i < Lines.Count; i++)
                {
                    hatchPt.Add(Lines[i].ptSt);
                }
                Hatchs.Add(new DbHatch(hatchPt, 0, 25));
            }
            else
            {
                // The flange sub-member gets its four corners: top-left, bottom-left, bottom-right
                // and top-right.
                DbPt drawPt0 = crossPtBase.Move(-h1 - h2 / 2, b1);
                drawPt0 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt0, Ang);
                DbPt drawPt3 = crossPtBase.Move(-h1 - h2 / 2, 0);
                drawPt3 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt3, Ang);
                DbPt drawPt9 = crossPtBase.Move(h3 + h2 / 2, 0);
                drawPt9 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt9, Ang);
                DbPt drawPt6 = crossPtBase.Move(h3 + h2 / 2, b1);
                drawPt6 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt6, Ang);

                // The flange sub-member is told h1 and h2 through its two note-distance lists, and
                // the stem sub-member below gets b2 and b1.
                List<double> notedist_01 = new List<double>();
                List<double> notedist_02 = new List<double>();
                notedist_01.Add(h1);
                notedist_02.Add(h2);
                ExtEdgeMember_1 tEdgeMem_01 = new ExtEdgeMember_1(drawPt0, drawPt3,
                    drawPt9, drawPt6, scale, notedist_01, notedist_02, null, null);
                tEdgeMem_01.HSideShortSpace = hSideShortSpace;
                tEdgeMem_01.HSideLongSpace = hSideLongSpace;
                tEdgeMem_01.RightCutVis = rightCutVis;
                tEdgeMem_01.LeftCutVis = leftCutVis;
                tEdgeMem_01.RightRowsCount = rightRowsCount;
                tEdgeMem_01.RightDia = RightDia;
                tEdgeMem_01.LeftRowsCount = leftRowsCount;
                tEdgeMem_01.LeftDia = leftDia;
                tEdgeMem_01.StlGrade = StlGrade;
                tEdgeMem_01.IfStiBar = ifStiBar;
                // In type 2 each of the sub-member's control points is remapped by RebarLoftDir
                // before it is activated, so the loft shifts the whole flange drawing.
                if (type == 2)
                {
                    tEdgeMem_01.DeType = WallDetailType.Num2;
                    for (int i = 0; i < tEdgeMem_01.ConPts.Count; i++)
                    {
                        tEdgeMem_01.ConPts[i] = SyteNix.GFunc.RebarLoftDir(tEdgeMem_01.ConPts[i], (int)wallLoft1, xdir, ydir);
                    }
                }
                // The sub-member must be activated before its notedist1 is read. Its first two
                // entries are then used as per-row spacings for the corner-note offsets.
                tEdgeMem_01.Activate();
                double hWallDisSpc = tEdgeMem_01.notedist1[0];
                double hWallDisSpcLong = tEdgeMem_01.notedist1[1];
                // The sub-member's first four lines are copied only in type 2. Otherwise this
                // element's own eight outline lines stay at Lines[0] to Lines[7], which the
                // corner-note offsets depend on.
                if (type == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Lines.Add(tEdgeMem_01.Lines[i]);
                    }
                }
                for (int i = 4; i < tEdgeMem_01.Lines.Count; i++)
                {
                    Lines.Add(tEdgeMem_01.Lines[i]);
                }
                Circles.AddRange(tEdgeMem_01.Circles);
                Texts.AddRange(tEdgeMem_01.Texts);

                // 绘制下端短墙肢
                DbPt drawPt00 = crossPtBase.Move(-h2 / 2, -b2);
                // The stem sub-member runs from the stem bottom up to the flange top, so it
                // overlaps the flange region. That overlap is why its circles are filtered below.
                drawPt00 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt00, Ang);
                DbPt drawPt10 = crossPtBase.Move(h2 / 2, -b2);
                drawPt10 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt10, Ang);
                DbPt drawPt16 = crossPtBase.Move(h2 / 2, b1);
                drawPt16 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt16, Ang);
                DbPt drawPt13 = crossPtBase.Move(-h2 / 2, b1);
                drawPt13 = CyvaZa.GMath.PtRotate(crossPtBase, drawPt13, Ang);

                List<double> notedist_02_05 = new List<double>();
                List<double> notedist_02_03 = new List<double>();
                notedist_02_05.Add(b2);
                notedist_02_03.Add(b1);
                // The stem sub-member reuses the H-side spacing properties and left-end settings
                // of ExtEdgeMember_1 to carry the B-side spacings and the down-end values.
                ExtEdgeMember_1 tEdgeMem_02 = new ExtEdgeMember_1(drawPt00, drawPt10,
                    drawPt16, drawPt13, scale, notedist_02_05, notedist_02_03, null, null);
                tEdgeMem_02.HSideShortSpace = bSideShortSpace;
                tEdgeMem_02.HSideLongSpace = bSideLongSpace;
                tEdgeMem_02.LeftCutVis = downCutVis;
                tEdgeMem_02.LeftRowsCount = downRowsCount;
                tEdgeMem_02.LeftDia = downDia;
                tEdgeMem_02.StlGrade = StlGrade;
                tEdgeMem_02.IfStiBar = ifStiBar;
                if (type == 2)
                {
                    tEdgeMem_02.DeType = WallDetailType.Num2;
                    for (int i = 0; i < tEdgeMem_02.ConPts.Count; i++)
                    {
                        tEdgeMem_02.ConPts[i] = SyteNix.GFunc.RebarLoftDir(tEdgeMem_02.ConPts[i], (int)wallLoft2, xdir, ydir);
                    }
                }
                tEdgeMem_02.Activate();
                double hWallDisSpc_02_05 = tEdgeMem_02.notedist1[0];
                if( type == 2)
                {
                    for(int i = 0; i < 4; i++)
                    {
                        Lines.Add(tEdgeMem_02.Lines[i]);
                    }
                }
                for (int i = 4; i < tEdgeMem_02.Lines.Count; i++)
                {
                    Lines.Add(tEdgeMem_02.Lines[i]);
                }
                // A stem circle is kept only if IfContains does not match it, with tolerance 40,
                // against the flange sub-member's circles. This avoids drawing bars twice where
                // the two sub-members overlap. Texts are not filtered this way.
                foreach (DbCircle cir in tEdgeMem_02.Circles)
                {
                    if (!CyvaZa.GMath.IfContains(cir, tEdgeMem_01.Circles, 40))
                    {
                        Circles.Add(cir);
                    }
                }
                Texts.AddRange(tEdgeMem_02.Texts);

                // Type 2 drops every text and circle, and every line whose pen index is not 26.
                // That includes this element's own outline, which uses pen 9.
                if (type == 2)
                {
                    Texts.Clear();
                    Circles.Clear();
                    for (int i = Lines.Count - 1; i >= 0; i--)
                    {
                        if (Lines[i].penIndex != 26)
                        {
                            Lines.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    // 绘制角筋
                    if (corDia != defaultDia)
                    {
                        // disAdj starts at the base margin of 50 * scale. When a corner row count
                        // is positive, that many row spacings are added on top of the margin.
                        double disAdj = 50.0 * scale;
                        if (corLeftRowsCount > 0)
                        {
                            disAdj = corLeftRowsCount * hWallDisSpc + 50.0 * scale;
                        }
                        // Eight offset lines, taken from outline edges by index, bound the corner
                        // region. Consecutive pairs are intersected in order to give the polygon's
                        // corners.
                        DbLine lineAdj01 = CyvaZa.GMath.LineOffset(Lines[6], true, disAdj);
                        DbLine lineAdj02 = CyvaZa.GMath.LineOffset(Lines[1], true, 50.0 * scale);
                        disAdj = 50.0 * scale;
                        if (corRightRowsCount > 0)
                        {
                            disAdj = corRightRowsCount * hWallDisSpcLong + 50.0 * scale;
                        }
                        DbLine lineAdj03 = CyvaZa.GMath.LineOffset(Lines[4], true, disAdj);
                        DbLine lineAdj04 = CyvaZa.GMath.LineOffset(Lines[3], true, 50.0 * scale);
                        DbLine lineAdj05 = CyvaZa.GMath.LineOffset(Lines[4], true, 50.0 * scale);
                        disAdj = 50.0 * scale;
                        if (corDownRowsCount > 0)
                        {
                            disAdj = corDownRowsCount * hWallDisSpc_02_05 + 50.0 * scale;
                        }
                        DbLine lineAdj06 = CyvaZa.GMath.LineOffset(Lines[3], true, disAdj);
                        DbLine lineAdj07 = CyvaZa.GMath.LineOffset(Lines[6], true, 50.0 * scale);
                        DbLine lineAdj08 = CyvaZa.GMath.LineOffset(Lines[7], true, 50.0 * scale);

                        List<DbPt> anaList = new List<DbPt>();
                        DbPt pt0 = CyvaZa.GMath.LineCrossPt(lineAdj01, lineAdj02);
                        DbPt pt1 = CyvaZa.GMath.LineCrossPt(lineAdj02, lineAdj03);
                        DbPt pt2 = CyvaZa.GMath.LineCrossPt(lineAdj03, lineAdj04);
                        DbPt pt3 = CyvaZa.GMath.LineCrossPt(lineAdj04, lineAdj05);
                        DbPt pt4 = CyvaZa.GMath.LineCrossPt(lineAdj05, lineAdj06);
                        DbPt pt5 = CyvaZa.GMath.LineCrossPt(lineAdj06, lineAdj07);
                        DbPt pt6 = CyvaZa.GMath.LineCrossPt(lineAdj07, lineAdj08);
                        DbPt pt7 = CyvaZa.GMath.LineCrossPt(lineAdj08, lineAdj01);
                        anaList.Add(pt0);
                        anaList.Add(pt1);
                        anaList.Add(pt2);
                        // Corners within 0.1 of one already listed are skipped, so sides that
                        // collapse do not create duplicate vertices. For example, with
                        // CorRightRowsCount 0, lineAdj03 and lineAdj05 are the same offset of
                        // Lines[4], so pt3 equals pt2 and is dropped.
                        if (!CyvaZa.GMath.IfContains(pt3, anaList, 0.1))
                        {
                            anaList.Add(pt3);
                        }
                        if (!CyvaZa.GMath.IfContains(pt4, anaList, 0.1))
                        {
                            anaList.Add(pt4);
                        }
                        anaList.Add(pt5);
                        if (!CyvaZa.GMath.IfContains(pt6, anaList, 0.1))
                        {
                            anaList.Add(pt6);
                        }
                        if (!CyvaZa.GMath.IfContains(pt7, anaList, 0.1))
                        {
                            anaList.Add(pt7);
                        }
                        // The note's count is the number of drawn circles whose centres fall
                        // inside the corner polygon. Circles from both sub-members count, after
                        // the overlap filter.
                        int cirsnum = 0;
                        foreach (DbCircle cir in Circles)
                        {
                            if (CyvaZa.GMath.IfPtInPolygon(cir.CPt, anaList))
                            {
                                cirsnum++;
                            }
                        }
                        // The label is the count, then the grade string from SteelGrade, then the
                        // corner diameter: for example 6 circles and CorDia 20 give "6" + grade
                        // text + "20".
                        string colStlNum = cirsnum.ToString() + SyteNix.GFunc.SteelGrade((int)StlGrade) + corDia.ToString();
                        RebarNote rN = new RebarNote(anaList, colStlNum, 4.0);
                        // For angles strictly between 30° and 240°, converted to radians to
                        // compare with Ang, the note's IfTop is set to false.
                        if ((Ang > 30.0 / 180.0 * Math.PI) && (Ang < 240.0 / 180.0 * Math.PI))
                        {
                            rN.IfTop = false;
                        }
                        rN.Activate();
                        Lines.AddRange(rN.Lines);
                        Texts.AddRange(rN.Texts);
                    }
                }
            }
            // The stored dimensions go back to unscaled ints, truncated. This must stay the last
            // step, because everything above uses the scaled values.
            b1 = (int)(b1 / scale);
            b2 = (int)(b2 / scale);
            h2 = (int)(h2 / scale);
            h1 = (int)(h1 / scale);
            h3 = (int)(h3 / scale);
        }

        /// <summary>
        /// （重写该虚函数）回复选点前数据值。拖动平移X方向。
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // 绘制参考基线
            DbLine borderBaseLine1 = CyvaZa.GMath.ParaLine(new DbLine(ConPts[0], ConPts[2], 9), ConPts[6]);
            // Builds a constraint line through each control point. Points 0, 2, 3 and 5 slide
            // parallel to the flange edge, and points 1, 4 and 6 slide parallel to the stem axis.
            DbLine borderBaseLine2 = new DbLine(ConPts[4], CyvaZa.GMath.FootPt(borderBaseLine1, ConPts[4]), 9);
            DbLine pt0_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[0]);
            DbLine pt2_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[2]);
            DbLine pt3_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[3]);
            DbLine pt5_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[5]);
            DbLine pt1_line = CyvaZa.GMath.ParaLine(borderBaseLine2, ConPts[1]);
            DbLine pt4_line = CyvaZa.GMath.ParaLine(borderBaseLine2, ConPts[4]);
            DbLine pt6_line = CyvaZa.GMath.ParaLine(borderBaseLine2, ConPts[6]);

            // Only points whose Status is 1 move by (X, Y). The others keep their positions.
            DbPt drawPt0 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt drawPt1 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt drawPt2 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt drawPt3 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            DbPt drawPt4 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
            DbPt drawPt5 = ConPts[5].Status == 1 ? ConPts[5].Move(X, Y) : ConPts[5];
            DbPt drawPt6 = ConPts[6].Status == 1 ? ConPts[6].Move(X, Y) : ConPts[6];

            // Each point is then projected onto its own constraint line, which keeps only the part
            // of the drag that changes that point's dimension.
            drawPt0 = CyvaZa.GMath.FootPt(pt0_line, drawPt0);
            drawPt1 = CyvaZa.GMath.FootPt(pt1_line, drawPt1);
            drawPt2 = CyvaZa.GMath.FootPt(pt2_line, drawPt2);
            drawPt3 = CyvaZa.GMath.FootPt(pt3_line, drawPt3);
            drawPt4 = CyvaZa.GMath.FootPt(pt4_line, drawPt4);
            drawPt5 = CyvaZa.GMath.FootPt(pt5_line, drawPt5);
            drawPt6 = CyvaZa.GMath.FootPt(pt6_line, drawPt6);

            // When a stem-side point is dragged, the stem-bottom point moves by half of that
            // side's move and any drag of point 4 itself is dropped. If both sides are selected,
            // point 3's half-move wins. Example: moving ConPts[3] by +100 along the flange moves
            // ConPts[4] by +50, and Activate then gives h2 = 150 + 150 = 300 with h1 unchanged at
            // 400.
            drawPt4 = ConPts[5].Status == 1 ? ConPts[4].Move((drawPt5.X - ConPts[5].X) / 2, (drawPt5.Y - ConPts[5].Y) / 2) : drawPt4;
            drawPt4 = ConPts[3].Status == 1 ? ConPts[4].Move((drawPt3.X - ConPts[3].X) / 2, (drawPt3.Y - ConPts[3].Y) / 2) : drawPt4;

            // The preview works on a copy from EleCopy(true) and leaves this element's control
            // points unchanged. The copy is activated so it can be drawn at once.
            DbElement backEleDB = EleCopy(true);
            backEleDB.ConPts[0] = drawPt0;
            backEleDB.ConPts[1] = drawPt1;
            backEleDB.ConPts[2] = drawPt2;
            backEleDB.ConPts[3] = drawPt3;
            backEleDB.ConPts[4] = drawPt4;
            backEleDB.ConPts[5] = drawPt5;
            backEleDB.ConPts[6] = drawPt6;
            backEleDB.Activate();
            return backEleDB;
        }

        /// <summary>
        /// （重写该虚函数）回复选点前数据值。旋转
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // All seven points rotate about pt by ang, and the copy's Activate then finds the new
            // Ang from the rotated flange edge.
            DbPt drawPt0 = ConPts[0].Rotate(pt, ang);
            DbPt drawPt1 = ConPts[1].Rotate(pt, ang);
            DbPt drawPt2 = ConPts[2].Rotate(pt, ang);
            DbPt drawPt3 = ConPts[3].Rotate(pt, ang);
            DbPt drawPt4 = ConPts[4].Rotate(pt, ang);
            DbPt drawPt5 = ConPts[5].Rotate(pt, ang);
            DbPt drawPt6 = ConPts[6].Rotate(pt, ang);

            DbElement backEleDB = EleCopy(true);
            backEleDB.ConPts[0] = drawPt0;
            backEleDB.ConPts[1] = drawPt1;
            backEleDB.ConPts[2] = drawPt2;
            backEleDB.ConPts[3] = drawPt3;
            backEleDB.ConPts[4] = drawPt4;
            backEleDB.ConPts[5] = drawPt5;
            backEleDB.ConPts[6] = drawPt6;
            backEleDB.Activate();
            return backEleDB;
        }

        /// <summary>
        /// （重写该虚函数）回复选点前数据值。镜像
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Every control point is mirrored across the line. Activate rebuilds the outline from
            // the mirrored points' distances and the new edge azimuth.
            DbPt drawPt0 = ConPts[0].Mirror(line);
            DbPt drawPt1 = ConPts[1].Mirror(line);
            DbPt drawPt2 = ConPts[2].Mirror(line);
            DbPt drawPt3 = ConPts[3].Mirror(line);
            DbPt drawPt4 = ConPts[4].Mirror(line);
            DbPt drawPt5 = ConPts[5].Mirror(line);
            DbPt drawPt6 = ConPts[6].Mirror(line);

            DbElement backEleDB = EleCopy(true);
            backEleDB.ConPts[0] = drawPt0;
            backEleDB.ConPts[1] = drawPt1;
            backEleDB.ConPts[2] = drawPt2;
            backEleDB.ConPts[3] = drawPt3;
            backEleDB.ConPts[4] = drawPt4;
            backEleDB.ConPts[5] = drawPt5;
            backEleDB.ConPts[6] = drawPt6;
            backEleDB.Activate();
            return backEleDB;
        }

        /// <summary>
        /// （重写该虚函数）具体位移与操作无关，该方法按照记录的ConPts信息绘制（一般为生成过程或者平移）。拖动平移X方向。
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            // 绘制参考基线
            DbLine borderBaseLine1 = CyvaZa.GMath.ParaLine(new DbLine(ConPts[0], ConPts[2], 9), ConPts[6]);
            // Uses the same constraint and projection steps as BackDbEle_s but writes the result
            // into this element. Any change to one method's rules needs the same change in the
            // other.
            DbLine borderBaseLine2 = new DbLine(ConPts[4], CyvaZa.GMath.FootPt(borderBaseLine1, ConPts[4]), 9);
            DbLine pt0_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[0]);
            DbLine pt2_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[2]);
            DbLine pt3_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[3]);
            DbLine pt5_line = CyvaZa.GMath.ParaLine(borderBaseLine1, ConPts[5]);
            DbLine pt1_line = CyvaZa.GMath.ParaLine(borderBaseLine2, ConPts[1]);
            DbLine pt4_line = CyvaZa.GMath.ParaLine(borderBaseLine2, ConPts[4]);
            DbLine pt6_line = CyvaZa.GMath.ParaLine(borderBaseLine2, ConPts[6]);

            DbPt drawPt0 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt drawPt1 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt drawPt2 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt drawPt3 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            DbPt drawPt4 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
            DbPt drawPt5 = ConPts[5].Status == 1 ? ConPts[5].Move(X, Y) : ConPts[5];
            DbPt drawPt6 = ConPts[6].Status == 1 ? ConPts[6].Move(X, Y) : ConPts[6];

            drawPt0 = CyvaZa.GMath.FootPt(pt0_line, drawPt0);
            drawPt1 = CyvaZa.GMath.FootPt(pt1_line, drawPt1);
            drawPt2 = CyvaZa.GMath.FootPt(pt2_line, drawPt2);
            drawPt3 = CyvaZa.GMath.FootPt(pt3_line, drawPt3);
            drawPt4 = CyvaZa.GMath.FootPt(pt4_line, drawPt4);
            drawPt5 = CyvaZa.GMath.FootPt(pt5_line, drawPt5);
            drawPt6 = CyvaZa.GMath.FootPt(pt6_line, drawPt6);

            // The stem-bottom point is recentred here as in the preview, so the final result
            // matches what the preview showed.
            drawPt4 = ConPts[5].Status == 1 ? ConPts[4].Move((drawPt5.X - ConPts[5].X) / 2, (drawPt5.Y - ConPts[5].Y) / 2) : drawPt4;
            drawPt4 = ConPts[3].Status == 1 ? ConPts[4].Move((drawPt3.X - ConPts[3].X) / 2, (drawPt3.Y - ConPts[3].Y) / 2) : drawPt4;

            ConPts[0] = drawPt0;
            ConPts[1] = drawPt1;
            ConPts[2] = drawPt2;
            ConPts[3] = drawPt3;
            ConPts[4] = drawPt4;
            ConPts[5] = drawPt5;
            ConPts[6] = drawPt6;

            // Activate then measures the new dimensions from the moved points and snaps the points
            // back onto the rebuilt edge midpoints.
            Activate();
        }

        public override void EleTips(out string str1, out string str2)
        {
            // The first tip string is a fixed label, and the second is always null.
            str1 = "T形边缘构件";
            str2 = null;
        }
        #endregion
    }
}
