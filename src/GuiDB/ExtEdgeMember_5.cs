/*
 * Draws a Z-shaped wall edge member from eight control points and keeps its sizes, bar settings
 * and graphics in step with them. Activate measures the six sizes from the points, redraws the
 * eight-edge outline and snaps each point back to the midpoint of its edge. Unless the detail type
 * is 1, Activate then lays three ExtEdgeMember_1 pieces over the two flanges and the web, merges
 * their graphics and may add corner-bar notes. Setters of the drawing options call Activate, so
 * Lines, Circles, Texts and Hatchs are regenerated at once. The stretch, move, rotate and mirror
 * overrides only compute new control points and then call Activate, while DataSave and DataLoad
 * persist the fields in one fixed, versioned order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
namespace GuiDB
{
    /// <summary>
    /// Z形边缘构件
    /// </summary>
    [Serializable()]
    public class ExtEdgeMember_5 : DbElement
    {
        #region 字符数据

        //构件编号
        private string numName = "xxxx";
        /// <summary>
        /// Only a label: the setter does not call Activate, so changing it redraws nothing. It is
        /// written right after the base-class data in DataSave.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("编号:")]
        [Description("构件编号")]
        [ReadOnlyAttribute(false)]
        public string NumName
        {
            get { return numName; }
            set { numName = value; }
        }

        //绘图比例
        private double scale = 4.0;
        /// <summary>
        /// Drawing magnification used in both directions. The constructor multiplies the input
        /// sizes by it to place the control points, and Activate divides measured distances by it
        /// to report B1 to H3. Changing it on an existing member therefore changes the reported
        /// sizes, not the shape: a flange depth measured as 800 drawing units reads as B1 = 200 at
        /// scale 4 but 400 at scale 2. It also scales the fixed 50 and 60 unit offsets used in
        /// Activate.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("绘图比例:")]
        [Description("绘图放大系数")]
        [ReadOnlyAttribute(false)]
        public double Scale
        {
            get { return scale; }
            set { scale = value; Activate(); }
        }

        #endregion

        #region  几何数据

        //钢筋等级
        private SteelGrade stlGrade = SteelGrade.Num2;
        /// <summary>
        /// Copied into all three ExtEdgeMember_1 pieces, and turned into text through SteelGrade
        /// for the corner notes.
        /// </summary>
        [CategoryAttribute("几何数据")]
        [DisplayName("钢筋等级:")]
        [Description("钢筋等级")]
        [ReadOnlyAttribute(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            set { stlGrade = value; Activate(); }
        }

        //B1边长度
        private int b1 = 0;
        /// <summary>
        /// Output only: Activate overwrites b1 from the control-point geometry and divides it by
        /// Scale at the end, so a value set here is lost at the next Activate. While Activate runs,
        /// b1 holds the distance in drawing units, and the pieces and offsets are built from that
        /// value.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("B1:")]
        [Description("B1边长度")]
        [ReadOnlyAttribute(true)]
        public int B1
        {
            get { return b1; }
            set { b1 = value; }
        }

        //B2边长度
        private int b2 = 0;
        /// <summary>
        /// Measured by Activate as the perpendicular distance from line1 to ConPts[1], then divided
        /// by Scale.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("B2:")]
        [Description("B2边长度")]
        [ReadOnlyAttribute(true)]
        public int B2
        {
            get { return b2; }
            set { b2 = value; }
        }

        //B3边长度
        private int b3 = 0;
        /// <summary>
        /// Measured as the distance from line1 to ConPts[7] minus b2, because ConPts[7] lies on the
        /// outermost edge beyond the b2 step.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("B3:")]
        [Description("B3边长度")]
        [ReadOnlyAttribute(true)]
        public int B3
        {
            get { return b3; }
            set { b3 = value; }
        }

        //H1边长度
        private int h1 = 0;
        /// <summary>
        /// Measured as the distance from line2 to ConPts[0] minus h2, because ConPts[0] lies on the
        /// far end edge beyond the web.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("H1:")]
        [Description("H1边长度")]
        [ReadOnlyAttribute(true)]
        public int H1
        {
            get { return h1; }
            set { h1 = value; }
        }

        //H2边长度
        private int h2 = 0;
        /// <summary>
        /// Measured as the distance from line2 to ConPts[2], which is the web thickness between
        /// edge 2 and edge 6.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("H2:")]
        [Description("H2边长度")]
        [ReadOnlyAttribute(true)]
        public int H2
        {
            get { return h2; }
            set { h2 = value; }
        }

        //H3边长度
        private int h3 = 0;
        /// <summary>
        /// Measured as the distance from line2 to ConPts[4], the end edge of the b1 flange.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("H2:")]
        [Description("H2边长度")]
        [ReadOnlyAttribute(true)]
        public int H3
        {
            get { return h3; }
            set { h3 = value; }
        }

        //左端剖断线可见
        private bool leftCutVis = false;
        /// <summary>
        /// Passed only to the b3 flange piece (memEle1C). No other piece receives it.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("左端剖断线可见:")]
        [Description("左端剖断线可见")]
        [ReadOnlyAttribute(false)]
        public bool LeftCutVis
        {
            get { return leftCutVis; }
            set
            {
                leftCutVis = value;
                Activate();
            }
        }

        //右端剖断线可见
        private bool rightCutVis = false;
        /// <summary>
        /// Passed only to the b1 flange piece (memEle1).
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("右端剖断线可见:")]
        [Description("右端剖断线可见")]
        [ReadOnlyAttribute(false)]
        public bool RightCutVis
        {
            get { return rightCutVis; }
            set
            {
                rightCutVis = value;
                Activate();
            }
        }

        //采用箍筋或全为拉钩
        private bool ifStiBar = false;
        /// <summary>
        /// Copied to all three pieces, so every part of the member uses the same choice.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("是否采用箍筋:")]
        [Description("采用箍筋或全为拉钩")]
        [ReadOnlyAttribute(false)]
        public bool IfStiBar
        {
            get { return ifStiBar; }
            set
            {
                ifStiBar = value;
                Activate();
            }
        }

        //未注明纵筋直径
        private int defaultDia = 0;
        /// <summary>
        /// Compared with UpCorDia and DownCorDia: a corner note is drawn only when that corner's
        /// diameter differs from this value. With all three left at 0, no corner notes appear.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("未注明纵筋直径:")]
        [Description("未注明纵筋直径")]
        [ReadOnlyAttribute(false)]
        public int DefaultfDia
        {
            get { return defaultDia; }
            set { defaultDia = value; Activate(); }
        }

        //左端原位纵筋排数
        private int leftRowsCount = 0;
        /// <summary>
        /// Passed only to the b3 flange piece, together with LeftDia and LeftCutVis.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("左端原位纵筋排数:")]
        [Description("左端原位纵筋排数")]
        [ReadOnlyAttribute(false)]
        public int LeftRowsCount
        {
            get { return leftRowsCount; }
            set { leftRowsCount = value; Activate(); }
        }

        //左端原位纵筋直径
        private int leftDia = 0;
        [CategoryAttribute("字符数据")]
        [DisplayName("左端原位纵筋直径:")]
        [Description("左端原位纵筋直径")]
        [ReadOnlyAttribute(false)]
        public int LeftDia
        {
            get { return leftDia; }
            set { leftDia = value; Activate(); }
        }

        //右端原位纵筋排数
        private int rightRowsCount = 0;
        /// <summary>
        /// Passed only to the b1 flange piece, together with RightDia and RightCutVis.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("右端原位纵筋排数:")]
        [Description("右端原位纵筋排数")]
        [ReadOnlyAttribute(false)]
        public int RightRowsCount
        {
            get { return rightRowsCount; }
            set { rightRowsCount = value; Activate(); }
        }

        //右端原位纵筋直径
        private int rightDia = 0;
        [CategoryAttribute("字符数据")]
        [DisplayName("右端原位纵筋直径:")]
        [Description("右端原位纵筋直径")]
        [ReadOnlyAttribute(false)]
        public int RightDia
        {
            get { return rightDia; }
            set { rightDia = value; Activate(); }
        }

        //上角部下侧原位纵筋排数
        private int upCorDownRowsCount = 0;
        /// <summary>
        /// Widens the upper corner note: the polygon side taken from edge 5 (ln6) is offset by
        /// 50*scale plus this count times dRebarDist2, the pitch reported by the web piece.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("上角部下侧原位纵筋排数:")]
        [Description("上角部下侧原位纵筋排数")]
        [ReadOnlyAttribute(false)]
        public int UpCorDownRowsCount
        {
            get { return upCorDownRowsCount; }
            set { upCorDownRowsCount = value; Activate(); }
        }

        //上角部右侧原位纵筋排数
        private int upCorRightRowsCount = 0;
        /// <summary>
        /// Widens the upper corner note: the polygon side taken from edge 6 (ln3) is offset by
        /// 50*scale plus this count times dRebarDist1, the pitch reported by the b1 flange piece.
        /// With 0, that side coincides with ln5, and the duplicate vertex is dropped.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("上角部右侧原位纵筋排数:")]
        [Description("上角部右侧原位纵筋排数")]
        [ReadOnlyAttribute(false)]
        public int UpCorRightRowsCount
        {
            get { return upCorRightRowsCount; }
            set { upCorRightRowsCount = value; Activate(); }
        }

        //上角部原位纵筋直径
        private int upCorDia = 0;
        /// <summary>
        /// Appears in the upper note's text after the bar count and grade. The note is drawn only
        /// when this differs from DefaultfDia.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("上角部原位纵筋直径:")]
        [Description("上角部原位纵筋直径")]
        [ReadOnlyAttribute(false)]
        public int UpCorDia
        {
            get { return upCorDia; }
            set { upCorDia = value; Activate(); }
        }

        //下角部上侧原位纵筋排数
        private int downCorUpRowsCount = 0;
        /// <summary>
        /// Widens the lower corner note along edge 1 (ln6) by this count times dRebarDist2.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("下角部上侧原位纵筋排数:")]
        [Description("下角部上侧原位纵筋排数")]
        [ReadOnlyAttribute(false)]
        public int DownCorUpRowsCount
        {
            get { return downCorUpRowsCount; }
            set { downCorUpRowsCount = value; Activate(); }
        }

        //下角部左侧原位纵筋排数
        private int downCorLeftRowsCount = 0;
        /// <summary>
        /// Widens the lower corner note along edge 2 (ln3) by this count times dRebarDist3, the
        /// pitch of the b3 flange piece.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("下角部左侧原位纵筋排数:")]
        [Description("下角部左侧原位纵筋排数")]
        [ReadOnlyAttribute(false)]
        public int DownCorLeftRowsCount
        {
            get { return downCorLeftRowsCount; }
            set { downCorLeftRowsCount = value; Activate(); }
        }

        //下角部原位纵筋直径
        private int downCorDia = 0;
        [CategoryAttribute("字符数据")]
        [DisplayName("下角部原位纵筋直径:")]
        [Description("下角部原位纵筋直径")]
        [ReadOnlyAttribute(false)]
        public int DownCorDia
        {
            get { return downCorDia; }
            set { downCorDia = value; Activate(); }
        }

        //H边短向侧原位纵筋最大间距
        private double h1SideShortSpace = 200.0;
        /// <summary>
        /// Handed to the b3 flange piece as its HSideShortSpace. H1SideLongSpace is handed over the
        /// same way as HSideLongSpace.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("H边短向纵筋最大间距:")]
        [Description("H边短向纵筋最大间距")]
        [ReadOnlyAttribute(false)]
        public double H1SideShortSpace
        {
            get { return h1SideShortSpace; }
            set { h1SideShortSpace = value; Activate(); }
        }

        //H边长向侧原位纵筋最大间距
        private double h1SideLongSpace = 200.0;
        [CategoryAttribute("字符数据")]
        [DisplayName("H边长向纵筋最大间距:")]
        [Description("H边长向纵筋最大间距")]
        [ReadOnlyAttribute(false)]
        public double H1SideLongSpace
        {
            get { return h1SideLongSpace; }
            set { h1SideLongSpace = value; Activate(); }
        }

        //H边短向侧原位纵筋最大间距
        private double h2SideShortSpace = 200.0;
        /// <summary>
        /// Handed to the b1 flange piece as its HSideShortSpace, alongside H2SideLongSpace.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("H边短向纵筋最大间距:")]
        [Description("H边短向纵筋最大间距")]
        [ReadOnlyAttribute(false)]
        public double H2SideShortSpace
        {
            get { return h2SideShortSpace; }
            set { h2SideShortSpace = value; Activate(); }
        }

        //H边长向侧原位纵筋最大间距
        private double h2SideLongSpace = 200.0;
        [CategoryAttribute("字符数据")]
        [DisplayName("H边长向纵筋最大间距:")]
        [Description("H边长向纵筋最大间距")]
        [ReadOnlyAttribute(false)]
        public double H2SideLongSpace
        {
            get { return h2SideLongSpace; }
            set { h2SideLongSpace = value; Activate(); }
        }

        //B边短向侧原位纵筋最大间距
        private double bSideShortSpace = 200.0;
        /// <summary>
        /// Handed to the web piece as its HSideShortSpace, alongside BSideLongSpace.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("B边短向纵筋最大间距:")]
        [Description("B边短向纵筋最大间距")]
        [ReadOnlyAttribute(false)]
        public double BSideShortSpace
        {
            get { return bSideShortSpace; }
            set { bSideShortSpace = value; Activate(); }
        }

        //B边长向侧原位纵筋最大间距
        private double bSideLongSpace = 200.0;
        [CategoryAttribute("字符数据")]
        [DisplayName("B边长向纵筋最大间距:")]
        [Description("B边长向纵筋最大间距")]
        [ReadOnlyAttribute(false)]
        public double BSideLongSpace
        {
            get { return bSideLongSpace; }
            set { bSideLongSpace = value; Activate(); }
        }

        //纵筋配筋率
        private double longRebarRatio = 0;
        /// <summary>
        /// Shown read-only. In this class it is only carried through DataSave and DataLoad, and it
        /// is not changed by Activate.
        /// </summary>
        [CategoryAttribute("字符数据")]
        [DisplayName("纵筋配筋率:")]
        [Description("纵筋配筋率")]
        [ReadOnlyAttribute(true)]
        public double LongRebarRatio
        {
            get { return longRebarRatio; }
            set { longRebarRatio = value; }
        }

        //箍筋体积配箍率
        private double hoopRebarRatio = 0;
        [CategoryAttribute("字符数据")]
        [DisplayName("箍筋体积配箍率:")]
        [Description("箍筋体积配箍率")]
        [ReadOnlyAttribute(true)]
        public double HoopRebarRatio
        {
            get { return hoopRebarRatio; }
            set { hoopRebarRatio = value; }
        }


        #endregion

        #region 详图数据

        //大样类型
        private WallDetailType deType = WallDetailType.Num0;
        /// <summary>
        /// Its integer value selects Activate's branch. Value 1 draws only the hatched outline.
        /// Value 2 draws the loft detail, keeping only pen-26 lines of the three pieces. Any other
        /// value draws bars, texts and corner notes.
        /// </summary>
        [CategoryAttribute("几何数据")]
        [DisplayName("大样类型:")]
        [Description("大样类型")]
        [ReadOnlyAttribute(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallDetailType DeType
        {
            get { return deType; }
            set { deType = value; Activate(); }
        }

        //墙肢1内容
        private WallRebarLoftType wallLoft1 = WallRebarLoftType.Num7;
        /// <summary>
        /// Used only when DeType is 2, as the mode that RebarLoftDir receives for every control
        /// point of the b1 flange piece.
        /// </summary>
        [CategoryAttribute("几何数据")]
        [DisplayName("墙肢1放样方式:")]
        [Description("墙肢1放样方式")]
        [ReadOnlyAttribute(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft1
        {
            get { return wallLoft1; }
            set { wallLoft1 = value; Activate(); }
        }

        //墙肢2内容
        private WallRebarLoftType wallLoft2 = WallRebarLoftType.Num0;
        /// <summary>
        /// The same mode argument for the web piece in the DeType 2 branch.
        /// </summary>
        [CategoryAttribute("几何数据")]
        [DisplayName("墙肢2放样方式:")]
        [Description("墙肢2放样方式")]
        [ReadOnlyAttribute(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft2
        {
            get { return wallLoft2; }
            set { wallLoft2 = value; Activate(); }
        }

        //墙肢3内容
        private WallRebarLoftType wallLoft3 = WallRebarLoftType.Num3;
        /// <summary>
        /// The same mode argument for the b3 flange piece in the DeType 2 branch.
        /// </summary>
        [CategoryAttribute("几何数据")]
        [DisplayName("墙肢3放样方式:")]
        [Description("墙肢3放样方式")]
        [ReadOnlyAttribute(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft3
        {
            get { return wallLoft3; }
            set { wallLoft3 = value; Activate(); }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExtEdgeMember_5()
        {
            // Adds no control points, yet Activate reads ConPts[0] through ConPts[7], so those
            // eight points must be present before Activate is called on an instance made this way.
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="B01"></param>
        /// <param name="B02"></param>
        /// <param name="B03"></param>
        /// <param name="H01"></param>
        /// <param name="H02"></param>
        public ExtEdgeMember_5(DbPt pt, int B01, int B02, int B03, int H01, int H02, int H03, double ScaleNum = 4.0)
        {
            UniqueId = Guid.NewGuid().ToString();
            this.scale = ScaleNum;
            // Sizes are scaled to drawing units with truncation. For example, B01 = 201 at scale
            // 2.5 becomes 502, not 503.
            B01 = (int)(B01 * scale); B02 = (int)(B02 * scale); B03 = (int)(B03 * scale);
            H01 = (int)(H01 * scale); H02 = (int)(H02 * scale); H03 = (int)(H03 * scale);

            // pt becomes the vertex that Activate's frame calls (-h2, b1), where edge 2 meets edge
            // 3. ConPts[k] is placed on edge k, and the order of the Add calls fixes that index.
            // Activate measures only perpendicular distances, so a point's position along its edge
            // does not matter, and the next Activate re-centres it. With every size 200 at scale
            // 4, ConPts[3] lands 800 units along edge 3, whose length is 1600.
            var pt1 = pt.Move(-H01, -B01 - B02 - B03 / 2); ConPts.Add(pt1);
            var pt2 = pt.Move(-H01 / 2, -B01 - B02); ConPts.Add(pt2);
            var pt3 = pt.Move(0, -B01 - B02 / 2); ConPts.Add(pt3);
            var pt4 = pt.Move((H03 + H02) / 2, 0); ConPts.Add(pt4);
            var pt5 = pt.Move(H03 + H02, -B01 / 2); ConPts.Add(pt5);
            var pt6 = pt.Move(H03 / 2 + H02, -B01); ConPts.Add(pt6);
            var pt7 = pt.Move(H02, -B01 - (B02 + B03) / 2); ConPts.Add(pt7);
            var pt8 = pt.Move((-H01+H02) / 2, -B01 - B02 - B03); ConPts.Add(pt8);
        }

        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // DataLoad does not read this string and starts at the version number, so the caller
            // must consume the string first.
            binaryWriter.Write(GetType().ToString());//用于反射构建对象实例
            // DataLoad reads back field by field in exactly this order and with the same types
            // (string, double, int, bool). Adding or reordering a write here without the matching
            // read shifts every later value.
            binaryWriter.Write(1);//版本号
            PubSave(binaryWriter);
            binaryWriter.Write(numName);
            binaryWriter.Write(scale);
            binaryWriter.Write((int)stlGrade);
            binaryWriter.Write(b1);
            binaryWriter.Write(b2);
            binaryWriter.Write(b3);
            binaryWriter.Write(h1);
            binaryWriter.Write(h2);
            binaryWriter.Write(h3);
            binaryWriter.Write(leftCutVis);
            binaryWriter.Write(rightCutVis);
            binaryWriter.Write(ifStiBar);
            binaryWriter.Write(defaultDia);
            binaryWriter.Write(leftRowsCount);
            binaryWriter.Write(leftDia);
            binaryWriter.Write(rightRowsCount);
            binaryWriter.Write(rightDia);
            binaryWriter.Write(upCorDownRowsCount);
            binaryWriter.Write(upCorRightRowsCount);
            binaryWriter.Write(upCorDia);
            binaryWriter.Write(downCorUpRowsCount);
            binaryWriter.Write(downCorLeftRowsCount);
            binaryWriter.Write(downCorDia);
            binaryWriter.Write(h1SideShortSpace);
            binaryWriter.Write(h1SideLongSpace);
            binaryWriter.Write(h2SideShortSpace);
            binaryWriter.Write(h2SideLongSpace);
            binaryWriter.Write(bSideShortSpace);
            binaryWriter.Write(bSideLongSpace);
            binaryWriter.Write(longRebarRatio);
            binaryWriter.Write(hoopRebarRatio);
            // These four enum values, written as ints, are what version 1 adds. Version 0 data
            // ends at hoopRebarRatio.
            binaryWriter.Write((int)deType);
            binaryWriter.Write((int)wallLoft1);
            binaryWriter.Write((int)wallLoft2);
            binaryWriter.Write((int)wallLoft3);
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int iVersion = binaryReader.ReadInt32();

            // Versions 0 and 1 share one layout up to hoopRebarRatio. For any other version
            // nothing more is read, every field keeps its current value and the reader stays just
            // after the version number.
            if (iVersion == 0 || iVersion == 1)//旧版本、当前版本
            {
                PubLoad(binaryReader);
                this.numName = binaryReader.ReadString();
                this.scale = binaryReader.ReadDouble();
                this.stlGrade = (SteelGrade)binaryReader.ReadInt32();
                this.b1 = binaryReader.ReadInt32();
                this.b2 = binaryReader.ReadInt32();
                this.b3 = binaryReader.ReadInt32();
                this.h1 = binaryReader.ReadInt32();
                this.h2 = binaryReader.ReadInt32();
                this.h3 = binaryReader.ReadInt32();
                this.leftCutVis = binaryReader.ReadBoolean();
                this.rightCutVis = binaryReader.ReadBoolean();
                this.ifStiBar = binaryReader.ReadBoolean();
                this.defaultDia = binaryReader.ReadInt32();
                this.leftRowsCount = binaryReader.ReadInt32();
                this.leftDia = binaryReader.ReadInt32();
                this.rightRowsCount = binaryReader.ReadInt32();
                this.rightDia = binaryReader.ReadInt32();
                this.upCorDownRowsCount = binaryReader.ReadInt32();
                this.upCorRightRowsCount = binaryReader.ReadInt32();
                this.upCorDia = binaryReader.ReadInt32();
                this.downCorUpRowsCount = binaryReader.ReadInt32();
                this.downCorLeftRowsCount = binaryReader.ReadInt32();
                this.downCorDia = binaryReader.ReadInt32();
                this.h1SideShortSpace = binaryReader.ReadDouble();
                this.h1SideLongSpace = binaryReader.ReadDouble();
                this.h2SideShortSpace = binaryReader.ReadDouble();
                this.h2SideLongSpace = binaryReader.ReadDouble();
                this.bSideShortSpace = binaryReader.ReadDouble();
                this.bSideLongSpace = binaryReader.ReadDouble();
                this.longRebarRatio = binaryReader.ReadDouble();
                this.hoopRebarRatio = binaryReader.ReadDouble();
                // For version 0 data, deType and the three loft types keep whatever the instance
                // already holds. In a freshly constructed one these are the field initialisers.
                if (iVersion == 1)
                {
                    this.deType = (WallDetailType)binaryReader.ReadInt32();
                    this.wallLoft1 = (WallRebarLoftType)binaryReader.ReadInt32();
                    this.wallLoft2 = (WallRebarLoftType)binaryReader.ReadInt32();
                    this.wallLoft3 = (WallRebarLoftType)binaryReader.ReadInt32();
                }
            }
        }

        /// <summary>
        /// Rebuilds all graphics from ConPts in three stages: measure the sizes, draw the outline
        /// and snap the points, then add detail by DeType. The four lists are cleared first so that
        /// the many calls from setters do not pile up items. The sizes stay in drawing units until
        /// the final division, because every offset and piece below needs them unscaled.
        /// </summary>
        public override void Activate()
        {
            Lines.Clear();
            Circles.Clear();
            Texts.Clear();
            Hatchs.Clear();

            // Compared as an int: 1 and 2 pick the special branches, and every other value,
            // including the default Num0, takes the full bar drawing.
            int detailType = (int)deType;

            // line1 runs through ConPts[5], in the direction from the midpoint of ConPts[3] and
            // ConPts[5] toward ConPts[4]. For example, with h2 = h3 = b1 = 800 in local units,
            // ConPts[3] = (0, 800), ConPts[5] = (400, 0), their midpoint is (200, 400), and
            // ConPts[4] = (800, 400) gives vec = (600, 0), the flange direction.
            DbPt pt = new DbPt((ConPts[3].X + ConPts[5].X) / 2, (ConPts[3].Y + ConPts[5].Y) / 2);
            Vector vec = new Vector(pt, ConPts[4]);
            DbLine line1 = new DbLine(ConPts[5], ConPts[5] + vec, 9);
            // line2 drops from ConPts[6] onto line1 through FootPt, so the two lines meet at the
            // local origin, the vertex between edges 5 and 6.
            DbLine line2 = new DbLine(ConPts[6], CyvaZa.GMath.FootPt(line1, ConPts[6]), 9);
            // Each size is a rounded perpendicular distance to line1 or line2. For example,
            // ConPts[7] lying 1600 units from line1 with b2 = 800 gives b3 = 800.
            b1 = (int)(Math.Round(CyvaZa.GMath.Distance(line1, ConPts[3])));
            b2 = (int)(Math.Round(CyvaZa.GMath.Distance(line1, ConPts[1])));
            b3 = (int)(Math.Round(CyvaZa.GMath.Distance(line1, ConPts[7])))-b2;
            h2 = (int)(Math.Round(CyvaZa.GMath.Distance(line2, ConPts[2])));
            h1 = (int)(Math.Round(CyvaZa.GMath.Distance(line2, ConPts[0])))-h2;
            h3 = (int)(Math.Round(CyvaZa.GMath.Distance(line2, ConPts[4])));
            // v2 is vec flipped if needed to have negative X, and v1 is line2's direction flipped
            // to have negative Y. Both are normalised and scaled to 60*scale. They are used only
            // as RebarLoftDir arguments in the DeType 2 branch.
            Vector v1 = new Vector(line2);
            Vector v2 = vec.X < 0 ? vec : vec.Reverse();
            v2 = v2.Standard() * 60 * scale;
            v1 = v1.Y < 0 ? v1 : v1.Reverse();
            v1 = v1.Standard() * 60 * scale;

            // Every local point below is made by Move from origanPt and then rotated about
            // origanPt by Ang, so the local frame turns with the member.
            Ang = CyvaZa.GMath.LineAzimuth(line1.ptSt, line1.ptEnd);
            var origanPt = CyvaZa.GMath.LineCrossPt(line1, line2);
            // Sized by the larger overall extent in drawing units, h1+h2+h3 or b1+b2+b3, and
            // centred on the local origin.
            EleArea = new DbEleArea(origanPt, Math.Max(h1 + h2 +h3, b1+b2+b3));
            // The outline is traced as eight consecutive edges, and edge k becomes Lines[k]. The
            // hatch reads these first eight lines, and the corner notes read Lines[1], [2], [3],
            // [5], [6] and [7], so this order and position must not change.
            var pt00 = origanPt.Move(-h1-h2, -b2-b3);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            var pt01 = origanPt.Move(-h1 - h2, -b2);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(-h1 - h2, -b2);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(-h2, -b2);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(-h2, -b2);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(-h2, b1);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(-h2, b1);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(h3, b1);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(h3, b1);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(h3, 0);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(h3, 0);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(0, 0);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(0, 0);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(0, - b2- b3);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            pt00 = origanPt.Move(0, -b2 - b3);
            pt00 = CyvaZa.GMath.PtRotate(origanPt, pt00, Ang);
            pt01 = origanPt.Move(-h1 - h2, -b2-b3);
            pt01 = CyvaZa.GMath.PtRotate(origanPt, pt01, Ang);
            Lines.Add(new DbLine(pt00, pt01, 9));
            // Moving each control point to the midpoint of its edge keeps ConPts[k] on edge k
            // after a drag. The next measurement and the stretch methods rely on that.
            ConPts[0] = Lines[0].ptMid;
            ConPts[1] = Lines[1].ptMid;
            ConPts[2] = Lines[2].ptMid;
            ConPts[3] = Lines[3].ptMid;
            ConPts[4] = Lines[4].ptMid;
            ConPts[5] = Lines[5].ptMid;
            ConPts[6] = Lines[6].ptMid;
            ConPts[7] = Lines[7].ptMid;

            // At this point Lines holds only the eight outline edges, so their start points are
            // the eight vertices of the closed Z polygon that is hatched.
            if (detailType == 1)
            {
                var ptTmpList = new List<DbPt>();
                for (int k = 0; k < Lines.Count; k++)
                {
                    ptTmpList.Add(Lines[k].ptSt);
                }
                Hatchs.Add(new DbHatch(ptTmpList, 0, 25));

            }
            else
            {
                //右翼缘暗柱
                var pt00A = origanPt.Move(-h2, b1);
                // The first piece covers local corners (-h2, b1), (-h2, 0), (h3, 0) and (h3, b1):
                // the b1 flange together with the web part beside it.
                pt00A = CyvaZa.GMath.PtRotate(origanPt, pt00A, Ang);
                var pt02A = origanPt.Move(-h2, 0);
                pt02A = CyvaZa.GMath.PtRotate(origanPt, pt02A, Ang);
                var pt04A = origanPt.Move(h3, 0);
                pt04A = CyvaZa.GMath.PtRotate(origanPt, pt04A, Ang);
                var pt06A = origanPt.Move(h3, b1);
                pt06A = CyvaZa.GMath.PtRotate(origanPt, pt06A, Ang);
                // The two distance lists hold 0 and h2 in drawing units for this piece.
                List<double> dist1625 = new List<double>();
                List<double> dist25625 = new List<double>();
                dist1625.Add(0);
                dist25625.Add(h2);
                ExtEdgeMember_1 memEle1 = new ExtEdgeMember_1(pt00A, 
                    pt02A,pt04A,pt06A,scale, dist1625, dist25625);
                // This piece gets the H2-side spacings and the right-end settings. The right-end
                // options therefore affect only this piece.
                memEle1.HSideShortSpace = h2SideShortSpace;
                memEle1.HSideLongSpace = h2SideLongSpace;
                memEle1.RightCutVis = rightCutVis;
                memEle1.RightDia = rightDia;
                memEle1.RightRowsCount = rightRowsCount;
                memEle1.StlGrade = this.StlGrade;
                memEle1.IfStiBar = this.ifStiBar;

                // In the loft detail, every control point of the piece is first passed through
                // RebarLoftDir with the wallLoft1 mode and the v2 and v1 offsets, and only then
                // does the piece draw itself.
                if (detailType == 2) 
                {
                    memEle1.DeType = WallDetailType.Num2;
                    for (int k = 0; k < memEle1.ConPts.Count; k++)
                    {
                        memEle1.ConPts[k] = SyteNix.GFunc.RebarLoftDir(memEle1.ConPts[k], (int)this.wallLoft1, v2, v1);
                    }
                }
                memEle1.Activate();
                // notedist1 must hold at least one value once the piece's Activate has run. This
                // pitch later widens the upper note along edge 6.
                double dRebarDist1 = memEle1.notedist1[0]; 

                // The piece's first four lines are copied only for DeType 2. In the other mode,
                // copying starts at index 4.
                if (detailType == 2)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        Lines.Add(memEle1.Lines[k]);
                    }
                }
                for (int k = 4; k < memEle1.Lines.Count; k++)
                {
                    Lines.Add(memEle1.Lines[k]);
                }
                Circles.AddRange(memEle1.Circles);
                Texts.AddRange(memEle1.Texts);

                // The web piece spans local x from -h2 to 0 over the full height, from -b2-b3 up
                // to b1.
                var pt00B = origanPt.Move(-h2, -b2 - b3);
                pt00B = CyvaZa.GMath.PtRotate(origanPt, pt00B, Ang);
                var pt02B = origanPt.Move(0, -b2 - b3);
                pt02B = CyvaZa.GMath.PtRotate(origanPt, pt02B, Ang);
                var pt04B = origanPt.Move(0, b1);
                pt04B = CyvaZa.GMath.PtRotate(origanPt, pt04B, Ang);
                var pt06B = origanPt.Move(-h2, b1);
                pt06B = CyvaZa.GMath.PtRotate(origanPt, pt06B, Ang);
                // Its distance lists are (0, b2+b3) and (b3, b1), in drawing units.
                List<double> dist1625B = new List<double>();
                List<double> dist25625B = new List<double>();
                dist1625B.Add(0);
                dist25625B.Add(b3);
                dist1625B.Add(b2+b3);
                dist25625B.Add(b1);
                ExtEdgeMember_1 memEle1B = new ExtEdgeMember_1(pt00B,
                    pt02B, pt04B, pt06B, scale, dist1625B, dist25625B);
                // This piece takes the B-side spacings. It receives no end-bar or cut-line
                // settings.
                memEle1B.HSideShortSpace = bSideShortSpace;
                memEle1B.HSideLongSpace = bSideLongSpace;
                memEle1B.StlGrade = this.StlGrade;
                memEle1B.IfStiBar = this.ifStiBar;

                if (detailType == 2)
                {
                    memEle1B.DeType = WallDetailType.Num2;
                    for (int k = 0; k < memEle1B.ConPts.Count; k++)
                    {
                        memEle1B.ConPts[k] = SyteNix.GFunc.RebarLoftDir(memEle1B.ConPts[k], (int)this.wallLoft2, v2, v1);
                    }
                }
                memEle1B.Activate();
                // Used by both corner notes: upCorDownRowsCount and downCorUpRowsCount rows are
                // multiplied by this pitch.
                double dRebarDist2 = memEle1B.notedist1[0];

                if (detailType == 2)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        Lines.Add(memEle1B.Lines[k]);
                    }
                }
                for (int k = 4; k < memEle1B.Lines.Count; k++)
                {
                    Lines.Add(memEle1B.Lines[k]);
                }
                // The web overlaps the first piece over x from -h2 to 0 and y from 0 to b1. A
                // circle that IfContains matches against memEle1's circles with tolerance 40 is
                // therefore left out, so shared bars appear once.
                foreach (var oneItem in memEle1B.Circles)
                {
                    if (!CyvaZa.GMath.IfContains(oneItem, memEle1.Circles, 40)) 
                    {
                        Circles.Add(oneItem);
                    }
                }
                Texts.AddRange(memEle1B.Texts);

                // The third piece covers the b3 flange, from x = -h1-h2 to 0 and y from -b2-b3 to
                // -b2, with distance lists h1 and h2.
                var pt00C = origanPt.Move(-h1 - h2, -b2);
                pt00C = CyvaZa.GMath.PtRotate(origanPt, pt00C, Ang);
                var pt02C = origanPt.Move(-h1 - h2, -b2-b3);
                pt02C = CyvaZa.GMath.PtRotate(origanPt, pt02C, Ang);
                var pt04C = origanPt.Move(0, -b2 - b3);
                pt04C = CyvaZa.GMath.PtRotate(origanPt, pt04C, Ang);
                var pt06C = origanPt.Move(0, -b2);
                pt06C = CyvaZa.GMath.PtRotate(origanPt, pt06C, Ang);
                List<double> dist1625C = new List<double>();
                List<double> dist25625C = new List<double>();
                dist1625C.Add(h1);
                dist25625C.Add(h2);
                ExtEdgeMember_1 memEle1C = new ExtEdgeMember_1(pt00C,
                    pt02C, pt04C, pt06C, scale, dist1625C, dist25625C);
                memEle1C.HSideShortSpace = h1SideShortSpace;
                memEle1C.HSideLongSpace = h1SideLongSpace;
                // It receives the H1-side spacings and the left-end settings.
                memEle1C.LeftCutVis = leftCutVis;
                memEle1C.LeftDia = leftDia;
                memEle1C.LeftRowsCount = leftRowsCount;
                memEle1C.StlGrade = this.StlGrade;
                memEle1C.IfStiBar = this.ifStiBar;

                if (detailType == 2)
                {
                    memEle1C.DeType = WallDetailType.Num2;
                    for (int k = 0; k < memEle1C.ConPts.Count; k++)
                    {
                        memEle1C.ConPts[k] = SyteNix.GFunc.RebarLoftDir(memEle1C.ConPts[k], (int)this.wallLoft3, v2, v1);
                    }
                }
                memEle1C.Activate();
                // This pitch widens the lower note along edge 2.
                double dRebarDist3 = memEle1C.notedist1[0];

                if (detailType == 2)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        Lines.Add(memEle1C.Lines[k]);
                    }
                }
                for (int k = 4; k < memEle1C.Lines.Count; k++)
                {
                    Lines.Add(memEle1C.Lines[k]);
                }
                // Checked against every circle gathered so far, from both earlier pieces, because
                // this rectangle overlaps the web over x from -h2 to 0 and y from -b2-b3 to -b2.
                foreach (var oneItem in memEle1C.Circles)
                {
                    if (!CyvaZa.GMath.IfContains(oneItem, Circles, 40))
                    {
                        Circles.Add(oneItem);
                    }
                }
                Texts.AddRange(memEle1C.Texts);

                //最后得到节点详图
                if (detailType == 2) 
                {
                    // Texts and circles are dropped, and only pen-26 lines remain, so the pen-9 Z
                    // outline goes too. The loop runs backwards so that RemoveAt does not shift
                    // indices not yet visited.
                    Texts.Clear();
                    Circles.Clear();
                    for (int k = Lines.Count - 1; k >= 0; k--)
                    {
                        if (Lines[k].penIndex != 26)
                        {
                            Lines.RemoveAt(k);
                        }
                    }
                }
                else
                {
                    //上端角部墙肢加强筋
                    if (this.upCorDia != this.defaultDia)
                    {
                        // The note polygon is bounded by lines offset 50*scale from edges 2, 3, 5
                        // and 6, plus two extra lines: edge 6 offset by whole bar rows (ln3) and
                        // edge 5 offset by whole bar rows (ln6). With scale 4, 2 rows and a pitch
                        // of 400, ln3 lies 200 + 800 = 1000 units from edge 6.
                        var ln1 = CyvaZa.GMath.LineOffset(Lines[2], true, 50 * scale);
                        var ln2 = CyvaZa.GMath.LineOffset(Lines[3], true, 50 * scale);
                        var dis = 50 * scale + upCorRightRowsCount * dRebarDist1;
                        var ln3 = CyvaZa.GMath.LineOffset(Lines[6], true, dis);
                        var ln4 = CyvaZa.GMath.LineOffset(Lines[5], true, 50 * scale);
                        var ln5 = CyvaZa.GMath.LineOffset(Lines[6], true, 50 * scale);
                        dis = 50 * scale + upCorDownRowsCount * dRebarDist2;
                        var ln6 = CyvaZa.GMath.LineOffset(Lines[5], true, dis);

                        List<DbPt> polyPts = new List<DbPt>();
                        var pp1 = CyvaZa.GMath.LineCrossPt(ln1, ln2);
                        var pp2 = CyvaZa.GMath.LineCrossPt(ln2, ln3);
                        var pp3 = CyvaZa.GMath.LineCrossPt(ln3, ln4);
                        var pp4 = CyvaZa.GMath.LineCrossPt(ln4, ln5);
                        var pp5 = CyvaZa.GMath.LineCrossPt(ln5, ln6);
                        var pp6 = CyvaZa.GMath.LineCrossPt(ln6, ln1);
                        polyPts.Add(pp1);
                        polyPts.Add(pp2);
                        polyPts.Add(pp3);
                        // With zero right rows, ln3 and ln5 coincide, so pp4 equals pp3 and is
                        // skipped. With zero down rows, ln6 equals ln4, so pp5 equals pp4 and is
                        // skipped. This keeps the polygon free of repeated vertices.
                        if (!CyvaZa.GMath.IfContains(pp4, polyPts, 0.1))
                        {
                            polyPts.Add(pp4);
                        }
                        if (!CyvaZa.GMath.IfContains(pp5, polyPts, 0.1))
                        {
                            polyPts.Add(pp5);
                        }
                        polyPts.Add(pp6);

                        // Every circle from all three pieces whose centre lies in the polygon is
                        // counted. For example, 6 circles with UpCorDia 20 give "6", then the
                        // SteelGrade text, then "20".
                        int iGuiDia = 0;
                        foreach (var item in Circles)
                        {
                            if (CyvaZa.GMath.IfPtInPolygon(item.CPt, polyPts))
                            {
                                iGuiDia++;
                            }
                        }
                        string totalStr = iGuiDia.ToString() + SyteNix.GFunc.SteelGrade((int)StlGrade) + this.upCorDia.ToString();
                        RebarNote rn1 = new RebarNote(polyPts, totalStr, 4);
                        // The lower note uses the negated test below, so for any Ang exactly one
                        // of the two notes has IfTop set to false.
                        if (Ang > Math.PI / 6 && Ang < Math.PI / 3 * 4)
                        {
                            rn1.IfTop = false;
                        }
                        rn1.Activate();
                        Lines.AddRange(rn1.Lines);
                        Texts.AddRange(rn1.Texts);
                    }

                    //下端角部墙肢加强筋
                    if (this.downCorDia != this.defaultDia)
                    {
                        // This mirrors the upper note around edges 6, 7, 2 and 1. Extra rows on
                        // edge 2 use dRebarDist3, and extra rows on edge 1 use dRebarDist2.
                        var ln1 = CyvaZa.GMath.LineOffset(Lines[6], true, 50 * scale);
                        var ln2 = CyvaZa.GMath.LineOffset(Lines[7], true, 50 * scale);
                        var dis = 50 * scale + downCorLeftRowsCount * dRebarDist3;
                        var ln3 = CyvaZa.GMath.LineOffset(Lines[2], true, dis);
                        var ln4 = CyvaZa.GMath.LineOffset(Lines[1], true, 50 * scale);
                        var ln5 = CyvaZa.GMath.LineOffset(Lines[2], true, 50 * scale);
                        dis = 50 * scale + downCorUpRowsCount * dRebarDist2;
                        var ln6 = CyvaZa.GMath.LineOffset(Lines[1], true, dis);

                        List<DbPt> polyPts = new List<DbPt>();
                        var pp1 = CyvaZa.GMath.LineCrossPt(ln1, ln2);
                        var pp2 = CyvaZa.GMath.LineCrossPt(ln2, ln3);
                        var pp3 = CyvaZa.GMath.LineCrossPt(ln3, ln4);
                        var pp4 = CyvaZa.GMath.LineCrossPt(ln4, ln5);
                        var pp5 = CyvaZa.GMath.LineCrossPt(ln5, ln6);
                        var pp6 = CyvaZa.GMath.LineCrossPt(ln6, ln1);
                        polyPts.Add(pp1);
                        polyPts.Add(pp2);
                        polyPts.Add(pp3);
                        if (!CyvaZa.GMath.IfContains(pp4, polyPts, 0.1))
                        {
                            polyPts.Add(pp4);
                        }
                        if (!CyvaZa.GMath.IfContains(pp5, polyPts, 0.1))
                        {
                            polyPts.Add(pp5);
                        }
                        polyPts.Add(pp6);

                        int iGuiDia = 0;
                        foreach (var item in Circles)
                        {
                            if (CyvaZa.GMath.IfPtInPolygon(item.CPt, polyPts))
                            {
                                iGuiDia++;
                            }
                        }
                        string totalStr = iGuiDia.ToString() + SyteNix.GFunc.SteelGrade((int)StlGrade) + this.downCorDia.ToString();
                        RebarNote rn1 = new RebarNote(polyPts, totalStr, 4);
                        if (!(Ang > Math.PI / 6 && Ang < Math.PI / 3 * 4))
                        {
                            rn1.IfTop = false;
                        }
                        rn1.Activate();
                        Lines.AddRange(rn1.Lines);
                        Texts.AddRange(rn1.Texts);
                    }
                }
            }
            // Runs in every branch and turns drawing units back into sizes with truncation: 1003
            // units at scale 4 gives 250. The division does not compound, because the next
            // Activate measures again from ConPts.
            b1 = (int)(b1 / scale); b2 = (int)(b2 / scale); b3 = (int)(b3 / scale);
            h2 = (int)(h2 / scale); h1 = (int)(h1 / scale); h3 = (int)(h3 / scale);
        }
        /// <summary>
        /// Returns a stretched copy and leaves this member unchanged. Points with Status 1 move by
        /// (X, Y), and each point is then projected onto a guide line through its current position,
        /// so a dragged midpoint moves only across its own edge.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbLine line_P1 = new DbLine(new DbPt((ConPts[3].X + ConPts[5].X) / 2, (ConPts[3].Y + ConPts[5].Y) / 2)
                , ConPts[4], 9);
            line_P1 = CyvaZa.GMath.ParaLine(line_P1, ConPts[3]);
            DbLine line_P2 = new DbLine(ConPts[6], CyvaZa.GMath.FootPt(line_P1, ConPts[6]), 9);
            // Points 0, 2, 4 and 6 sit on edges across the flange direction, so their guides come
            // from line_P1. Points 1, 3, 5 and 7 use guides from line_P2.
            DbLine line_9_1 = CyvaZa.GMath.ParaLine(line_P1, ConPts[0]);
            DbLine line_9_2 = CyvaZa.GMath.ParaLine(line_P1, ConPts[2]);
            DbLine line_9_3 = CyvaZa.GMath.ParaLine(line_P1, ConPts[4]);
            DbLine line_9_4 = CyvaZa.GMath.ParaLine(line_P1, ConPts[6]);
            DbLine line_9_5 = CyvaZa.GMath.ParaLine(line_P2, ConPts[1]);
            DbLine line_9_6 = CyvaZa.GMath.ParaLine(line_P2, ConPts[3]);
            DbLine line_9_7 = CyvaZa.GMath.ParaLine(line_P2, ConPts[5]);
            DbLine line_9_8 = CyvaZa.GMath.ParaLine(line_P2, ConPts[7]);

            var pt00 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            var pt01 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            var pt02 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            var pt03 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            var pt04 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
            var pt05 = ConPts[5].Status == 1 ? ConPts[5].Move(X, Y) : ConPts[5];
            var pt06 = ConPts[6].Status == 1 ? ConPts[6].Move(X, Y) : ConPts[6];
            var pt07 = ConPts[7].Status == 1 ? ConPts[7].Move(X, Y) : ConPts[7];

            pt00 = CyvaZa.GMath.FootPt(line_9_1, pt00);
            pt01 = CyvaZa.GMath.FootPt(line_9_5, pt01);
            pt02 = CyvaZa.GMath.FootPt(line_9_2, pt02);
            pt03 = CyvaZa.GMath.FootPt(line_9_6, pt03);
            pt04 = CyvaZa.GMath.FootPt(line_9_3, pt04);
            pt05 = CyvaZa.GMath.FootPt(line_9_7, pt05);
            pt06 = CyvaZa.GMath.FootPt(line_9_4, pt06);
            pt07 = CyvaZa.GMath.FootPt(line_9_8, pt07);

            // Edge 4 runs between edges 3 and 5, so dragging either of them by d moves edge 4's
            // midpoint by d/2. Shifting ConPts[4] that way keeps vec, and therefore line1, from
            // tilting in Activate. A ConPts[3] drag is applied last and replaces the earlier
            // value.
            pt04 = ConPts[5].Status == 1 ? ConPts[4].Move(
                (pt05.X - ConPts[5].X) / 2, (pt05.Y - ConPts[5].Y) / 2) : pt04;
            pt04 = ConPts[3].Status == 1 ? ConPts[4].Move(
                (pt03.X - ConPts[3].X) / 2, (pt03.Y - ConPts[3].Y) / 2) : pt04;

            // Only the copy's points change, and Activate then gives the copy matching sizes and
            // graphics.
            DbElement newFrame = this.EleCopy(true);
            newFrame.ConPts[0] = pt00;
            newFrame.ConPts[1] = pt01;
            newFrame.ConPts[2] = pt02;
            newFrame.ConPts[3] = pt03;
            newFrame.ConPts[4] = pt04;
            newFrame.ConPts[5] = pt05;
            newFrame.ConPts[6] = pt06;
            newFrame.ConPts[7] = pt07;
            newFrame.Activate();
            return newFrame;
        }
        /// <summary>
        /// Rotates all eight points about pt by ang into a copy. Activate then derives the new Ang
        /// from the rotated points.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt0 = ConPts[0].Rotate(pt, ang);
            DbPt pt1 = ConPts[1].Rotate(pt, ang);
            DbPt pt2 = ConPts[2].Rotate(pt, ang);
            DbPt pt3 = ConPts[3].Rotate(pt, ang);
            DbPt pt4 = ConPts[4].Rotate(pt, ang);
            DbPt pt5 = ConPts[5].Rotate(pt, ang);
            DbPt pt6 = ConPts[6].Rotate(pt, ang);
            DbPt pt7 = ConPts[7].Rotate(pt, ang);

            DbElement newFrame = this.EleCopy(true);
            newFrame.ConPts[0] = pt0;
            newFrame.ConPts[1] = pt1;
            newFrame.ConPts[2] = pt2;
            newFrame.ConPts[3] = pt3;
            newFrame.ConPts[4] = pt4;
            newFrame.ConPts[5] = pt5;
            newFrame.ConPts[6] = pt6;
            newFrame.ConPts[7] = pt7;
            newFrame.Activate();
            return newFrame;
        }
        /// <summary>
        /// The mirrored points keep their indices in the copy, and Activate rebuilds the outline
        /// and graphics from them.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt0 = ConPts[0].Mirror(line);
            DbPt pt1 = ConPts[1].Mirror(line);
            DbPt pt2 = ConPts[2].Mirror(line);
            DbPt pt3 = ConPts[3].Mirror(line);
            DbPt pt4 = ConPts[4].Mirror(line);
            DbPt pt5 = ConPts[5].Mirror(line);
            DbPt pt6 = ConPts[6].Mirror(line);
            DbPt pt7 = ConPts[7].Mirror(line);

            DbElement newFrame = this.EleCopy(true);
            newFrame.ConPts[0] = pt0;
            newFrame.ConPts[1] = pt1;
            newFrame.ConPts[2] = pt2;
            newFrame.ConPts[3] = pt3;
            newFrame.ConPts[4] = pt4;
            newFrame.ConPts[5] = pt5;
            newFrame.ConPts[6] = pt6;
            newFrame.ConPts[7] = pt7;
            newFrame.Activate();
            return newFrame;
        }

        /// <summary>
        /// The same projection and ConPts[4] rule as BackDbEle_s, but applied to this member in
        /// place before Activate.
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            DbLine line_P1 = new DbLine(new DbPt((ConPts[3].X+ ConPts[5].X) /2, (ConPts[3].Y + ConPts[5].Y)/2)
                , ConPts[4], 9);
            line_P1 = CyvaZa.GMath.ParaLine(line_P1, ConPts[3]);
            DbLine line_P2 = new DbLine(ConPts[6], CyvaZa.GMath.FootPt(line_P1, ConPts[6]), 9);
            DbLine line_9_1 = CyvaZa.GMath.ParaLine(line_P1, ConPts[0]);
            DbLine line_9_2 = CyvaZa.GMath.ParaLine(line_P1, ConPts[2]);
            DbLine line_9_3 = CyvaZa.GMath.ParaLine(line_P1, ConPts[4]);
            DbLine line_9_4 = CyvaZa.GMath.ParaLine(line_P1, ConPts[6]);
            DbLine line_9_5 = CyvaZa.GMath.ParaLine(line_P2, ConPts[1]);
            DbLine line_9_6 = CyvaZa.GMath.ParaLine(line_P2, ConPts[3]);
            DbLine line_9_7 = CyvaZa.GMath.ParaLine(line_P2, ConPts[5]);
            DbLine line_9_8 = CyvaZa.GMath.ParaLine(line_P2, ConPts[7]);

            var pt00 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            var pt01 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            var pt02 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            var pt03 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            var pt04 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
            var pt05 = ConPts[5].Status == 1 ? ConPts[5].Move(X, Y) : ConPts[5];
            var pt06 = ConPts[6].Status == 1 ? ConPts[6].Move(X, Y) : ConPts[6];
            var pt07 = ConPts[7].Status == 1 ? ConPts[7].Move(X, Y) : ConPts[7];

            pt00 = CyvaZa.GMath.FootPt(line_9_1, pt00);
            pt01 = CyvaZa.GMath.FootPt(line_9_5, pt01);
            pt02 = CyvaZa.GMath.FootPt(line_9_2, pt02);
            pt03 = CyvaZa.GMath.FootPt(line_9_6, pt03);
            pt04 = CyvaZa.GMath.FootPt(line_9_3, pt04);
            pt05 = CyvaZa.GMath.FootPt(line_9_7, pt05);
            pt06 = CyvaZa.GMath.FootPt(line_9_4, pt06);
            pt07 = CyvaZa.GMath.FootPt(line_9_8, pt07);

            pt04 = ConPts[5].Status == 1 ? ConPts[4].Move(
                (pt05.X - ConPts[5].X) / 2, (pt05.Y - ConPts[5].Y) / 2) : pt04;
            pt04 = ConPts[3].Status == 1 ? ConPts[4].Move(
                (pt03.X - ConPts[3].X) / 2, (pt03.Y - ConPts[3].Y) / 2) : pt04;

            ConPts[0] = pt00;
            ConPts[1] = pt01;
            ConPts[2] = pt02;
            ConPts[3] = pt03;
            ConPts[4] = pt04;
            ConPts[5] = pt05;
            ConPts[6] = pt06;
            ConPts[7] = pt07;
            Activate();
        }

        /// <summary>
        /// Reports the fixed type label as str1 and null as str2.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "Z形边缘构件"; str2 = null;
        }
    }
}
