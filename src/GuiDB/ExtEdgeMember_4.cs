/*
 * Models a T-shaped wall edge member with an end column as a drawing element whose eleven control
 * points (ConPts) define the whole outline. The constructor places those points from scaled
 * dimensions. Activate reads them back into dimensions and draws a sixteen-edge outline rotated to
 * the points' azimuth. It then snaps the points to edge midpoints and either hatches the outline
 * or builds three ExtEdgeMember_1 rectangles whose lines, circles and texts are merged in.
 * Stretch, rotate and mirror only change control points and then call Activate, most property
 * setters also call Activate, and DataSave and DataLoad use one fixed field order under a version
 * number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using CyvaZa;
using SyteNix;

namespace GuiDB
{
    /// <summary>
    /// 结构边缘构件_4
    /// </summary>
    [Serializable]
    public class ExtEdgeMember_4 : DbElement
    {
        #region "字段"

        /// <summary>
        /// Member label; it is saved and loaded but Activate never reads it, so it does not appear
        /// in the drawing.
        /// </summary>
        private string numName = "xxxx";    //编号
        /// <summary>
        /// Drawing magnification. The constructor multiplies input dimensions by it, Activate
        /// divides measured dimensions by it at the end, and it also sizes the loft vectors (60 ×
        /// scale) and the rebar-note offset (50 × scale). With the default 4, an input of 300
        /// becomes 1200 drawing units.
        /// </summary>
        private double scale = 4;           //比例
        /// <summary>
        /// Copied to each ExtEdgeMember_1 sub-element in Activate and written into the end column
        /// note text through GFunc.SteelGrade.
        /// </summary>
        private SteelGrade stlGrade = SteelGrade.Num2;  //钢筋等级

        /// <summary>
        /// B-direction segments measured from the top edge: b1 down to the wall band, b2 the band
        /// depth, b3 from the band down to the base of the column block, b4 the stem below the
        /// block. Activate overwrites them from ConPts, first in drawing units and finally divided
        /// by scale, so values set directly are lost on the next Activate.
        /// </summary>
        private int b1, b2, b3, b4;     //B方向尺寸
        /// <summary>
        /// H-direction segments: h1 the left wall end beyond the column block, h2 and h4 the block
        /// parts left and right of the stem, h3 the stem width centred on Activate's origin mPt, h5
        /// the right wall end. They follow the same measure-then-divide cycle as the B values.
        /// </summary>
        private int h1, h2, h3, h4, h5; //H方向尺寸

        /// <summary>
        /// The cut-line flags are forwarded in Activate: leftCutVis and rightCutVis to the
        /// horizontal wall sub-element, downCutVis to the stem sub-element as its LeftCutVis.
        /// </summary>
        private bool leftCutVis = false;    //左端剖断线可见
        private bool downCutVis = false;    //下端剖断线可见
        private bool rightCutVis = false;   //右端剖断线可见
        /// <summary>
        /// Forwarded as IfStiBar to all three sub-elements.
        /// </summary>
        private bool ifStiBar = false;      //采用箍筋
        /// <summary>
        /// Compared with corDia in Activate. The end column rebar note is drawn only when the two
        /// differ and the detail type is neither 1 nor 2.
        /// </summary>
        private int defaultDia = 0;     //非注明纵筋default直径
        /// <summary>
        /// The down-end rows and diameter feed the stem sub-element's Left* settings; the left and
        /// right pairs below feed the horizontal wall sub-element.
        /// </summary>
        private int downRowsCount, downDia; //下原位钢筋直径、排数
        private int leftRowsCount, leftDia; //左原位钢筋直径、排数
        private int rightRowsCount, rightDia;   //右原位钢筋直径、排数
        /// <summary>
        /// Diameter written at the end of the end column note text; the note exists only when this
        /// differs from defaultDia.
        /// </summary>
        private int corDia;                 //短向（纵）筋直径

        /// <summary>
        /// Spacing values are handed on as each sub-element's HSideShortSpace and HSideLongSpace.
        /// The H-side pair goes to the horizontal wall, the B-side pair to the stem, and the two
        /// column values to the column block.
        /// </summary>
        private double hSideShortSpace = 200;   //H边短向（纵）筋最大间距
        private double hSideLongSpace = 200;    //H边长向（纵）筋最大间距
        private double bSideShortSpace = 200;   //B边短向（纵）筋最大间距
        private double bSideLongSpace = 200;    //B边长向（纵）筋最大间距
        private double colBSideShortSpace = 200; //柱B边短向（纵）筋最大间距
        private double colHSideLongSpace = 200; //柱H边长向（纵）筋最大间距
        /// <summary>
        /// Neither ratio is computed in this class; they are only shown read-only in the property
        /// grid and serialized.
        /// </summary>
        private double longRebarRatio;      //纵筋配筋率
        private double hoopRebarRatio;      //箍筋体积配箍率

        /// <summary>
        /// Cast to int in Activate. Value 1 draws only the hatched outline, 2 switches the
        /// sub-elements to loft mode and keeps only pen-26 lines, and any other value draws the
        /// full rebar detail.
        /// </summary>
        private WallDetailType deType = WallDetailType.Num0;    //大样类型
        /// <summary>
        /// Each loft mode is passed as an int to GFunc.RebarLoftDir for one sub-element's control
        /// points when the detail type is 2: wallLoft1 for the column block, wallLoft2 for the
        /// stem, wallLoft3 for the horizontal wall. wallLoft2 starts at Num8 while the other two
        /// start at Num0.
        /// </summary>
        private WallRebarLoftType wallLoft1 = WallRebarLoftType.Num0;   //墙肢1放样方式
        private WallRebarLoftType wallLoft2 = WallRebarLoftType.Num8;   //墙肢2放样方式
        private WallRebarLoftType wallLoft3 = WallRebarLoftType.Num0;   //墙肢3放样方式
        #endregion

        #region "属性"
        /// <summary>
        /// Unlike most setters here, the label setter does not call Activate, since the drawing
        /// does not use the label.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
  System.ComponentModel.DisplayName("编号:"),
  System.ComponentModel.Description("构件编号"),
  System.ComponentModel.ReadOnly(false)]
        public string NumName
        {
            get { return numName; }
            set { numName = value; }
        }

        /// <summary>
        /// Changing the scale reruns Activate without moving ConPts, so the outline keeps its drawn
        /// size. Only the reported dimensions, the loft vectors, the note offset and the
        /// sub-element scale follow the new value; 1200 drawing units read as 300 at scale 4 and as
        /// 600 at scale 2.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("绘图比例:"),
 System.ComponentModel.Description("绘图放大系数"),
 System.ComponentModel.ReadOnly(false)]
        public double Scale
        {
            get { return scale; }
            set { scale = value; Activate(); }
        }

        /// <summary>
        /// Edited through EnumTypeConverter in the grid; the setter redraws because the grade
        /// reaches every sub-element and the note text.
        /// </summary>
        [System.ComponentModel.Category("几何数据"),
System.ComponentModel.DisplayName("钢筋等级:"),
System.ComponentModel.Description("钢筋等级"),
System.ComponentModel.ReadOnly(false),
System.ComponentModel.TypeConverter(typeof(GuiDB.EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            set
            {
                stlGrade = value;
                Activate();
            }
        }

        /// <summary>
        /// B1 to H5 are read-only in the grid and their setters skip Activate. The next Activate
        /// replaces them with values measured from ConPts, so the control points, not these
        /// properties, define the shape.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("B1:"),
System.ComponentModel.Description("B1边长度"),
System.ComponentModel.ReadOnly(true)]
        public int B1
        {
            get { return b1; }
            set { b1 = value; }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("B2:"),
System.ComponentModel.Description("B2边长度"),
System.ComponentModel.ReadOnly(true)]
        public int B2
        {
            get { return b2; }
            set { b2 = value; }
        }
        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("B3:"),
System.ComponentModel.Description("B3边长度"),
System.ComponentModel.ReadOnly(true)]
        public int B3
        {
            get { return b3; }
            set { b3 = value; }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("B4:"),
System.ComponentModel.Description("B4边长度"),
System.ComponentModel.ReadOnly(true)]
        public int B4
        {
            get { return b4; }
            set { b4 = value; }
        }

        /// <summary>
        /// The H values follow the same rule as the B values: they are measured in Activate and
        /// never applied back to the outline.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H1:"),
System.ComponentModel.Description("H1边长度"),
System.ComponentModel.ReadOnly(true)]
        public int H1
        {
            get { return h1; }
            set { h1 = value; }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H2:"),
System.ComponentModel.Description("H2边长度"),
System.ComponentModel.ReadOnly(true)]
        public int H2
        {
            get { return h2; }
            set { h2 = value; }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H3:"),
System.ComponentModel.Description("H3边长度"),
System.ComponentModel.ReadOnly(true)]
        public int H3
        {
            get { return h3; }
            set { h3 = value; }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H4:"),
System.ComponentModel.Description("H4边长度"),
System.ComponentModel.ReadOnly(true)]
        public int H4
        {
            get { return h4; }
            set { h4 = value; }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H5:"),
System.ComponentModel.Description("H5边长度"),
System.ComponentModel.ReadOnly(true)]
        public int H5
        {
            get { return h5; }
            set { h5 = value; }
        }

        /// <summary>
        /// Each cut-line setter redraws so that the matching sub-element receives the new flag.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("左端剖断线可见:"),
 System.ComponentModel.Description("左端剖断线可见"),
 System.ComponentModel.ReadOnly(false)]
        public bool LeftCutVis
        {
            get { return leftCutVis; }
            set { leftCutVis = value; Activate(); }
        }

        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("下端剖断线可见:"),
 System.ComponentModel.Description("下端剖断线可见"),
 System.ComponentModel.ReadOnly(false)]
        public bool DownCutVis
        {
            get { return downCutVis; }
            set { downCutVis = value; Activate(); }
        }
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("右端剖断线可见:"),
 System.ComponentModel.Description("右端剖断线可见"),
 System.ComponentModel.ReadOnly(false)]
        public bool RightCutVis
        {
            get { return rightCutVis; }
            set { rightCutVis = value; Activate(); }
        }

        /// <summary>
        /// Switches between stirrups and ties in all three sub-elements; the setter redraws.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("是否采用箍筋:"),
 System.ComponentModel.Description("采用箍筋或全为拉钩"),
 System.ComponentModel.ReadOnly(false)]
        public bool IfStiBar
        {
            get { return ifStiBar; }
            set { ifStiBar = value; Activate(); }
        }

        /// <summary>
        /// Changing this diameter can add or remove the end column note, since Activate compares it
        /// with corDia.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("未注明纵筋直径:"),
 System.ComponentModel.Description("未注明纵筋直径"),
 System.ComponentModel.ReadOnly(false)]
        public int DefaultfDia
        {
            get { return defaultDia; }
            set { defaultDia = value; Activate(); }
        }

        /// <summary>
        /// The down-end rows and diameter map onto the stem sub-element's left-end settings.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("下端原位纵筋排数:"),
 System.ComponentModel.Description("下端原位纵筋排数"),
 System.ComponentModel.ReadOnly(false)]
        public int DownRowsCount
        {
            get { return downRowsCount; }
            set { downRowsCount = value; Activate(); }
        }
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("下端原位纵筋直径:"),
 System.ComponentModel.Description("下端原位纵筋直径"),
 System.ComponentModel.ReadOnly(false)]
        public int DownDia
        {
            get { return downDia; }
            set { downDia = value; Activate(); }
        }

        /// <summary>
        /// The left and right row and diameter pairs map onto the same-named settings of the
        /// horizontal wall sub-element.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("左端原位纵筋排数:"),
 System.ComponentModel.Description("左端原位纵筋排数"),
 System.ComponentModel.ReadOnly(false)]
        public int LeftRowsCount
        {
            get { return leftRowsCount; }
            set { leftRowsCount = value; Activate(); }
        }
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("左端原位纵筋直径:"),
 System.ComponentModel.Description("左端原位纵筋直径"),
 System.ComponentModel.ReadOnly(false)]
        public int LeftDia
        {
            get { return leftDia; }
            set { leftDia = value; Activate(); }
        }

        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("右端原位纵筋排数:"),
 System.ComponentModel.Description("右端原位纵筋排数"),
 System.ComponentModel.ReadOnly(false)]
        public int RightRowsCount
        {
            get { return rightRowsCount; }
            set { rightRowsCount = value; Activate(); }
        }
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("右端原位纵筋直径:"),
 System.ComponentModel.Description("右端原位纵筋直径"),
 System.ComponentModel.ReadOnly(false)]
        public int RightDia
        {
            get { return rightDia; }
            set { rightDia = value; Activate(); }
        }

        /// <summary>
        /// Used as the suffix after the bar count and grade string in the end column note.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
 System.ComponentModel.DisplayName("端柱原位纵筋直径:"),
 System.ComponentModel.Description("端柱原位纵筋直径"),
 System.ComponentModel.ReadOnly(false)]
        public int CorDia
        {
            get { return corDia; }
            set { corDia = value; Activate(); }
        }

        /// <summary>
        /// Maximum spacings are passed on unchanged; how they become bar positions is decided
        /// inside ExtEdgeMember_1.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H边短向纵筋最大间距:"),
System.ComponentModel.Description("H边短向纵筋最大间距"),
System.ComponentModel.ReadOnly(false)]
        public double HSideShortSpace
        {
            get { return hSideShortSpace; }
            set { hSideShortSpace = value; Activate(); }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("H边长向纵筋最大间距:"),
System.ComponentModel.Description("H边长向纵筋最大间距"),
System.ComponentModel.ReadOnly(false)]
        public double HSideLongSpace
        {
            get { return hSideLongSpace; }
            set { hSideLongSpace = value; Activate(); }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("B边短向纵筋最大间距:"),
System.ComponentModel.Description("B边短向纵筋最大间距"),
System.ComponentModel.ReadOnly(false)]
        public double BSideShortSpace
        {
            get { return bSideShortSpace; }
            set { bSideShortSpace = value; Activate(); }
        }

        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("B边长向纵筋最大间距:"),
System.ComponentModel.Description("B边长向纵筋最大间距"),
System.ComponentModel.ReadOnly(false)]
        public double BSideLongSpace
        {
            get { return bSideLongSpace; }
            set { bSideLongSpace = value; Activate(); }
        }

        /// <summary>
        /// The column spacings go to the column block sub-element, ColBSideShortSpace as its
        /// HSideShortSpace and ColHSideLongSpace as its HSideLongSpace.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("端柱B边纵筋最大间距:"),
System.ComponentModel.Description("端柱B边纵筋最大间距"),
System.ComponentModel.ReadOnly(false)]
        public double ColBSideShortSpace
        {
            get { return colBSideShortSpace; }
            set { colBSideShortSpace = value; Activate(); }
        }
        [System.ComponentModel.Category("字符数据"),
System.ComponentModel.DisplayName("端柱H边纵筋最大间距:"),
System.ComponentModel.Description("端柱H边纵筋最大间距"),
System.ComponentModel.ReadOnly(false)]
        public double ColHSideLongSpace
        {
            get { return colHSideLongSpace; }
            set { colHSideLongSpace = value; Activate(); }
        }

        /// <summary>
        /// Read-only in the grid and not recalculated here, so the setter does not redraw.
        /// </summary>
        [System.ComponentModel.Category("字符数据"),
        System.ComponentModel.DisplayName("纵筋配筋率:"),
        System.ComponentModel.Description("纵筋配筋率"),
        System.ComponentModel.ReadOnly(true)]
        public double LongRebarRatio
        {
            get { return longRebarRatio; }
            set { longRebarRatio = value; }
        }

        [System.ComponentModel.Category("字符数据"),
        System.ComponentModel.DisplayName("箍筋体积配箍率:"),
        System.ComponentModel.Description("箍筋体积配箍率"),
        System.ComponentModel.ReadOnly(true)]
        public double HoopRebarRatio
        {
            get { return hoopRebarRatio; }
            set { hoopRebarRatio = value; }
        }

        /// <summary>
        /// Setting the detail type reruns Activate, which chooses hatch-only, loft or full rebar
        /// output from it.
        /// </summary>
        [System.ComponentModel.Category("几何数据"),
                System.ComponentModel.DisplayName("大样类型:"),
                System.ComponentModel.Description("大样类型"),
                System.ComponentModel.ReadOnly(false),
                System.ComponentModel.TypeConverter(typeof(GuiDB.EnumTypeConverter))]
        public WallDetailType DeType
        {
            get { return deType; }
            set
            {
                deType = value;
                Activate();
            }
        }

        /// <summary>
        /// The loft modes only change the output when DeType is 2, but the setters redraw in every
        /// case.
        /// </summary>
        [System.ComponentModel.Category("几何数据"),
        System.ComponentModel.DisplayName("墙肢1放样方式:"),
        System.ComponentModel.Description("墙肢1放样方式"),
        System.ComponentModel.ReadOnly(false),
        System.ComponentModel.TypeConverter(typeof(GuiDB.EnumTypeConverter))]
        public WallRebarLoftType WallLoft1
        {
            get { return wallLoft1; }
            set
            {
                wallLoft1 = value;
                Activate();
            }
        }

        [System.ComponentModel.Category("几何数据"),
        System.ComponentModel.DisplayName("墙肢2放样方式:"),
        System.ComponentModel.Description("墙肢2放样方式"),
        System.ComponentModel.ReadOnly(false),
        System.ComponentModel.TypeConverter(typeof(GuiDB.EnumTypeConverter))]
        public WallRebarLoftType WallLoft2
        {
            get { return wallLoft2; }
            set
            {
                wallLoft2 = value;
                Activate();
            }
        }

        [System.ComponentModel.Category("几何数据"),
        System.ComponentModel.DisplayName("墙肢3放样方式:"),
        System.ComponentModel.Description("墙肢3放样方式"),
        System.ComponentModel.ReadOnly(false),
        System.ComponentModel.TypeConverter(typeof(GuiDB.EnumTypeConverter))]
        public WallRebarLoftType WallLoft3
        {
            get { return wallLoft3; }
            set
            {
                wallLoft3 = value;
                Activate();
            }
        }
        #endregion

        #region "构造函数"
        /// <summary>
        /// Adds no control points. Activate, BackDbEle_s and EleMove_s index ConPts[0] to
        /// ConPts[10], so eleven points must be present before any of them runs.
        /// </summary>
        public ExtEdgeMember_4()
        {
            // Each instance gets a fresh GUID string as its identifier.
            this.UniqueId = Guid.NewGuid().ToString();
        }

        /// <param name="pt"></param>
        /// <param name="B01">B1的长度，单位：毫米</param>
        /// <param name="B02">B2的长度，单位：毫米</param>
        /// <param name="B03">B3的长度，单位：毫米</param>
        /// <param name="B04">B4的长度，单位：毫米</param>
        /// <param name="H01">H1的长度，单位：毫米</param>
        /// <param name="H02">H2的长度，单位：毫米</param>
        /// <param name="H03">H3的长度，单位：毫米</param>
        /// <param name="H04">H4的长度，单位：毫米</param>
        /// <param name="H05">H5的长度，单位：毫米</param>
        /// <param name="ScaleNum">比例</param>
        public ExtEdgeMember_4(DbPt pt, int B01, int B02, int B03, int B04,
            int H01, int H02, int H03, int H04, int H05, double ScaleNum = 4)
        {
            this.UniqueId = Guid.NewGuid().ToString();

            // Inputs are multiplied by scale and truncated to int before the points are placed; at
            // scale 4, B01 = 300 becomes 1200. pt is the top-left corner of the column block, so
            // Activate's origin mPt lies H02 + H03/2 to its right.
            this.scale = ScaleNum;
            B01 = (int)(B01 * this.scale);
            B02 = (int)(B02 * this.scale);
            B03 = (int)(B03 * this.scale);
            B04 = (int)(B04 * this.scale);
            H01 = (int)(H01 * this.scale);
            H02 = (int)(H02 * this.scale);
            H03 = (int)(H03 * this.scale);
            H04 = (int)(H04 * this.scale);
            H05 = (int)(H05 * this.scale);

            // Each point is the midpoint of one outline edge, with H offsets along X and B offsets
            // negative along Y. The add order fixes the indices used everywhere else: 0 is the
            // left wall end, 3 the top edge, 5 the right wall end, 7 the stem bottom. Halves use
            // integer division, so 1201 / 2 gives 600.
            DbPt pt1 = pt.Move(-H01, -B01 - B02 / 2);
            this.ConPts.Add(pt1);
            DbPt pt2 = pt.Move(-H01 / 2, -B01);
            this.ConPts.Add(pt2);
            DbPt pt3 = pt.Move(0, -B01 / 2);
            this.ConPts.Add(pt3);
            DbPt pt4 = pt.Move(H02 + H03 / 2, 0);
            this.ConPts.Add(pt4);
            DbPt pt5 = pt.Move(H02 + H03 + H04, -B01 / 2);
            this.ConPts.Add(pt5);
            DbPt pt6 = pt.Move(H02 + H03 + H04 + H05, -B01 - B02 / 2);
            this.ConPts.Add(pt6);
            // pt7 and pt9 sit on the stem's two sides; Activate sums their distances to the stem
            // centre line to recover h3.
            DbPt pt7 = pt.Move(H02 + H03, -B01 - B02 - B03 - B04 / 2);
            this.ConPts.Add(pt7);
            DbPt pt8 = pt.Move(H02 + H03 / 2, -B01 - B02 - B03 - B04);
            this.ConPts.Add(pt8);
            DbPt pt9 = pt.Move(H02, -B01 - B02 - B03 - B04 / 2);
            this.ConPts.Add(pt9);
            DbPt pt10 = pt.Move(H02 / 2, -B01 - B02 - B03);
            this.ConPts.Add(pt10);
            DbPt pt11 = pt.Move(-H01 / 2, -B01 - B02);
            this.ConPts.Add(pt11);
        }
        #endregion

        #region "数据 保存 载入"
        /// <summary>
        /// Writes the runtime type name, version 1, the base data through PubSave, then every field
        /// in declaration order. DataLoad reads the same sequence after the type name, so the two
        /// lists must change together.
        /// </summary>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            // Version 1 appends the four enum values at the end; version 0 streams stop after
            // hoopRebarRatio.
            binaryWriter.Write((int)1);
            this.PubSave(binaryWriter);

            binaryWriter.Write(this.numName);
            binaryWriter.Write(this.scale);
            // Enums are stored as Int32 and cast back on load.
            binaryWriter.Write((int)this.stlGrade);
            binaryWriter.Write(this.b1);
            binaryWriter.Write(this.b2);
            binaryWriter.Write(this.b3);
            binaryWriter.Write(this.b4);
            binaryWriter.Write(this.h1);
            binaryWriter.Write(this.h2);
            binaryWriter.Write(this.h3);
            binaryWriter.Write(this.h4);
            binaryWriter.Write(this.h5);

            binaryWriter.Write(this.leftCutVis);
            binaryWriter.Write(this.downCutVis);
            binaryWriter.Write(this.rightCutVis);
            binaryWriter.Write(this.ifStiBar);
            binaryWriter.Write(this.defaultDia);
            binaryWriter.Write(this.downRowsCount);
            binaryWriter.Write(this.downDia);
            binaryWriter.Write(this.leftRowsCount);
            binaryWriter.Write(this.leftDia);
            binaryWriter.Write(this.rightRowsCount);
            binaryWriter.Write(this.rightDia);
            binaryWriter.Write(this.corDia);

            binaryWriter.Write(this.hSideShortSpace);
            binaryWriter.Write(this.hSideLongSpace);
            binaryWriter.Write(this.bSideShortSpace);
            binaryWriter.Write(this.bSideLongSpace);
            binaryWriter.Write(this.colBSideShortSpace);
            binaryWriter.Write(this.colHSideLongSpace);

            binaryWriter.Write(this.longRebarRatio);
            binaryWriter.Write(this.hoopRebarRatio);
            binaryWriter.Write((int)this.deType);
            binaryWriter.Write((int)this.wallLoft1);
            binaryWriter.Write((int)this.wallLoft2);
            binaryWriter.Write((int)this.wallLoft3);
        }

        /// <summary>
        /// Starts at the version number, so the reader must already be past the type name that
        /// DataSave writes first. Versions other than 0 and 1 read nothing and leave every field
        /// unchanged, and no Activate runs here.
        /// </summary>
        public override void DataLoad(System.IO.BinaryReader binaryReader)
        {
            int Version = binaryReader.ReadInt32();
            if (Version == 0 || Version == 1)
            {
                this.PubLoad(binaryReader);
                this.numName = binaryReader.ReadString();
                this.scale = binaryReader.ReadDouble();
                this.stlGrade = (SteelGrade)binaryReader.ReadInt32();

                this.b1 = binaryReader.ReadInt32();
                this.b2 = binaryReader.ReadInt32();
                this.b3 = binaryReader.ReadInt32();
                this.b4 = binaryReader.ReadInt32();
                this.h1 = binaryReader.ReadInt32();
                this.h2 = binaryReader.ReadInt32();
                this.h3 = binaryReader.ReadInt32();
                this.h4 = binaryReader.ReadInt32();
                this.h5 = binaryReader.ReadInt32();

                this.leftCutVis = binaryReader.ReadBoolean();
                this.downCutVis = binaryReader.ReadBoolean();
                this.rightCutVis = binaryReader.ReadBoolean();
                this.ifStiBar = binaryReader.ReadBoolean();
                this.defaultDia = binaryReader.ReadInt32();
                this.downRowsCount = binaryReader.ReadInt32();
                this.downDia = binaryReader.ReadInt32();
                this.leftRowsCount = binaryReader.ReadInt32();
                this.leftDia = binaryReader.ReadInt32();
                this.rightRowsCount = binaryReader.ReadInt32();
                this.rightDia = binaryReader.ReadInt32();
                this.corDia = binaryReader.ReadInt32();

                this.hSideShortSpace = binaryReader.ReadDouble();
                this.hSideLongSpace = binaryReader.ReadDouble();
                this.bSideShortSpace = binaryReader.ReadDouble();
                this.bSideLongSpace = binaryReader.ReadDouble();
                this.colBSideShortSpace = binaryReader.ReadDouble();
                this.colHSideLongSpace = binaryReader.ReadDouble();

                this.longRebarRatio = binaryReader.ReadDouble();
                this.hoopRebarRatio = binaryReader.ReadDouble();
                // Only version 1 carries the detail type and loft modes. For version 0 these keep
                // the values the instance already holds, such as the field initializers on a new
                // object.
                if (Version == 1)
                {
                    this.deType = (WallDetailType)binaryReader.ReadInt32();
                    this.wallLoft1 = (WallRebarLoftType)binaryReader.ReadInt32();
                    this.wallLoft2 = (WallRebarLoftType)binaryReader.ReadInt32();
                    this.wallLoft3 = (WallRebarLoftType)binaryReader.ReadInt32();
                }
            }
        }
        #endregion

        #region "Activate() 函数"
        /// <summary>
        /// Order matters: dimensions are measured from ConPts, the outline is drawn, ConPts are
        /// snapped to edge midpoints, rebars or hatch are added, and only then are the dimensions
        /// divided by scale.
        /// </summary>
        public override void Activate()
        {
            // All four output lists are cleared first, because later lookups such as Lines[0] to
            // Lines[15], Lines[2] and Lines[13] assume the outline edges are the first sixteen
            // entries.
            Lines.Clear();
            Circles.Clear();
            Texts.Clear();
            Hatchs.Clear();
            int DeType = (int)this.deType;      //大样类型

            // LinePt02 passes through the top-edge point parallel to the line joining the two
            // wall-end points, giving the H axis. LinePt101 drops from the stem-bottom point
            // perpendicular onto it, giving the stem's B axis.
            DbLine LinePt02 = GMath.ParaLine(new DbLine(ConPts[0], ConPts[5], 9), ConPts[3]);// 左侧中线H方向与中点的点构成的线
            DbLine LinePt101 = new DbLine(ConPts[7], GMath.FootPt(LinePt02, ConPts[7]), 9); //下侧中线B方向与中点的点构成的线


            // Each B value is a perpendicular distance from the top line minus the segments above
            // it. With constructor inputs already scaled to B01..B04 = 1200, 800, 400, 2000, the
            // distances 1200, 2000, 2400, 4400 give back b1..b4 = 1200, 800, 400, 2000.
            this.b1 = (int)Math.Round(GMath.Distance(LinePt02, ConPts[1]));
            this.b2 = (int)Math.Round(GMath.Distance(LinePt02, ConPts[10])) - this.b1;
            this.b3 = (int)Math.Round(GMath.Distance(LinePt02, ConPts[9])) - this.b1 - this.b2;
            this.b4 = (int)Math.Round(GMath.Distance(LinePt02, ConPts[7])) - this.b1 - this.b2 - this.b3;

            // h3 adds the distances of both stem sides to the stem centre line; the other H values
            // subtract the integer half of h3 and the inner segments. For H01..H05 = 800, 600,
            // 400, 600, 1000: sides 200 + 200 give h3 = 400, distance 800 gives h2 = 600, 1600
            // gives h1 = 800, 800 gives h4 = 600, and 1800 gives h5 = 1000.
            this.h3 = (int)Math.Round(GMath.Distance(LinePt101, ConPts[8])) + (int)Math.Round(GMath.Distance(LinePt101, ConPts[6]));
            this.h2 = (int)Math.Round(GMath.Distance(LinePt101, ConPts[2])) - (int)(this.h3 / 2);
            this.h1 = (int)Math.Round(GMath.Distance(LinePt101, ConPts[0])) - (int)(this.h3 / 2) - this.h2;
            this.h4 = (int)Math.Round(GMath.Distance(LinePt101, ConPts[4])) - (int)(this.h3 / 2);
            this.h5 = (int)Math.Round(GMath.Distance(LinePt101, ConPts[5])) - (int)(this.h3 / 2) - this.h4;

            // vec1 follows the stem axis, flipped when needed so its Y is negative, and vec2
            // follows the wall axis, flipped so its X is negative. Each is then the Standard()
            // result times 60 × scale, and both are passed to GFunc.RebarLoftDir in loft mode.
            Vector vec1 = new Vector(LinePt101);
            vec1 = vec1.Y < 0 ? vec1 : vec1.Reverse();
            vec1 = vec1.Standard() * 60 * this.scale;

            Vector vec2 = new Vector(LinePt02);
            vec2 = vec2.X < 0 ? vec2 : vec2.Reverse();
            vec2 = vec2.Standard() * 60 * this.scale;

            // Ang is the azimuth of the H axis. The outline is laid out unrotated around mPt and
            // every point is then rotated by Ang about mPt, so a rotated member keeps its shape.
            this.Ang = GMath.LineAzimuth(LinePt02.ptSt, LinePt02.ptEnd); //角度

            // mPt, where the stem centre line meets the top line, is the origin of all drawing
            // offsets. EleArea is centred there and sized by the larger of the total H and total B
            // extents.
            DbPt mPt = GMath.LineCrossPt(LinePt02, LinePt101);
            this.EleArea = new DbEleArea(mPt, Math.Max(this.h1 + this.h2 + this.h3 + this.h4 + this.h5, this.b1 + this.b2 + this.b3 + this.b4));

            // The sixteen edges walk the closed outline, each starting where the previous one
            // ends: 0 is the left wall end, 1 and 2 step up to the block top, 3 is the top edge,
            // and 4 steps down.
            DbPt rPt1 = mPt.Move(-this.h1 - this.h2 - this.h3 / 2, -this.b1 - this.b2);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            DbPt rPt2 = mPt.Move(-this.h1 - this.h2 - this.h3 / 2, -this.b1);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));

            rPt1 = mPt.Move(-this.h1 - this.h2 - this.h3 / 2, -this.b1);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));

            rPt1 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h2 - this.h3 / 2, 0);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));

            rPt1 = mPt.Move(-this.h2 - this.h3 / 2, 0);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h4 + this.h3 / 2, 0);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));

            // Edges 4 to 9 run down the block's right side, out to the right wall end (edge 6),
            // back along the wall underside, and down and under the block to the stem.
            rPt1 = mPt.Move(this.h4 + this.h3 / 2, 0);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h4 + this.h3 / 2, -this.b1);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(this.h4 + this.h3 / 2, -this.b1);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h5 + this.h4 + this.h3 / 2, -this.b1);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(this.h5 + this.h4 + this.h3 / 2, -this.b1);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h5 + this.h4 + this.h3 / 2, -this.b1 - this.b2);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(this.h5 + this.h4 + this.h3 / 2, -this.b1 - this.b2);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h4 + this.h3 / 2, -this.b1 - this.b2);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(this.h4 + this.h3 / 2, -this.b1 - this.b2);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h4 + this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(this.h4 + this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            // Edges 10 to 15 run down the stem, across its bottom (edge 11), up its left side,
            // left under the block, up to the wall underside, and back to the start of edge 0.
            rPt1 = mPt.Move(this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(this.h3 / 2, -this.b1 - this.b2 - this.b3 - this.b4);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(this.h3 / 2, -this.b1 - this.b2 - this.b3 - this.b4);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h3 / 2, -this.b1 - this.b2 - this.b3 - this.b4);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(-this.h3 / 2, -this.b1 - this.b2 - this.b3 - this.b4);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(-this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1 - this.b2 - this.b3);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1 - this.b2);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));
            rPt1 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1 - this.b2);
            rPt1 = GMath.PtRotate(mPt, rPt1, this.Ang);
            rPt2 = mPt.Move(-this.h3 / 2 - this.h2 - this.h1, -this.b1 - this.b2);
            rPt2 = GMath.PtRotate(mPt, rPt2, this.Ang);
            Lines.Add(new DbLine(rPt1, rPt2, 9));

            // Control points are snapped to the midpoints of the edges they govern, which keeps
            // them centred after any stretch; edges 5, 7, 8, 9 and 14 carry no control point.
            ConPts[0] = Lines[0].ptMid;
            ConPts[1] = Lines[1].ptMid;
            ConPts[2] = Lines[2].ptMid;
            ConPts[3] = Lines[3].ptMid;
            ConPts[4] = Lines[4].ptMid;
            ConPts[5] = Lines[6].ptMid;
            ConPts[6] = Lines[10].ptMid;
            ConPts[7] = Lines[11].ptMid;
            ConPts[8] = Lines[12].ptMid;
            ConPts[9] = Lines[13].ptMid;
            ConPts[10] = Lines[15].ptMid;

            // Detail type 1 hatches the outline, using the start point of each of the sixteen
            // edges as the polygon vertices; no rebars or notes are drawn.
            if (DeType == 1)
            {
                List<DbPt> hatchPts = new List<DbPt>();
                for (int i = 0; i < Lines.Count; i++)
                {
                    hatchPts.Add(Lines[i].ptSt);
                }
                Hatchs.Add(new DbHatch(hatchPts, 0, 25));
            }
            else
            {
                //构件1
                DbPt a1 = mPt.Move(-this.h2 - this.h3 / 2, 0);
                // The column block rectangle spans from the block's left side to its right side
                // and from the top edge down to depth b1 + b2 + b3. It gets single-value spacing
                // lists h2, h3, b1 and b2.
                a1 = GMath.PtRotate(mPt, a1, this.Ang);
                DbPt a2 = mPt.Move(-this.h2 - this.h3 / 2, -this.b1 - this.b2 - this.b3);
                a2 = GMath.PtRotate(mPt, a2, this.Ang);
                DbPt a3 = mPt.Move(this.h4 + this.h3 / 2, -this.b1 - this.b2 - this.b3);
                a3 = GMath.PtRotate(mPt, a3, this.Ang);
                DbPt a4 = mPt.Move(this.h4 + this.h3 / 2, 0);
                a4 = GMath.PtRotate(mPt, a4, this.Ang);
                List<double> steelSpace1 = new List<double>();
                List<double> steelSpace2 = new List<double>();
                steelSpace1.Add(this.h2);
                steelSpace2.Add(this.h3);
                List<double> steelSpace3 = new List<double>();
                List<double> steelSpace4 = new List<double>();
                steelSpace3.Add(this.b1);
                steelSpace4.Add(this.b2);

                // The block sub-element takes the column spacings, the shared grade and the
                // stirrup flag.
                ExtEdgeMember_1 deEle = new ExtEdgeMember_1(a1, a2, a3, a4, this.scale, steelSpace1, steelSpace2, steelSpace3, steelSpace4);
                deEle.HSideShortSpace = this.colBSideShortSpace;
                deEle.HSideLongSpace = this.colHSideLongSpace;
                deEle.StlGrade = this.StlGrade;
                deEle.IfStiBar = this.ifStiBar;

                // In loft mode each of the sub-element's control points is replaced by
                // GFunc.RebarLoftDir using wallLoft1 and the two vectors before activation, so its
                // geometry is built from the adjusted points.
                if (DeType == 2)
                {
                    deEle.DeType = WallDetailType.Num2;
                    for (int i = 0; i < deEle.ConPts.Count; i++)
                    {
                        deEle.ConPts[i] = GFunc.RebarLoftDir(deEle.ConPts[i], (int) this.wallLoft1, vec2, vec1);
                    }
                }

                // The sub-element's lines exist only after its Activate. Its first four lines are
                // copied only in loft mode; the rest are copied every time.
                deEle.Activate();
                if (DeType == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Lines.Add(deEle.Lines[i]);
                    }
                }
                for (int i = 4; i < deEle.Lines.Count; i++)
                {
                    Lines.Add(deEle.Lines[i]);
                }
                // All circles and texts of the column block are taken as they are.
                Circles.AddRange(deEle.Circles);
                Texts.AddRange(deEle.Texts);

                //构件(2)
                DbPt b1 = mPt.Move(-this.h3 / 2, -this.b4 - this.b3 - this.b2 - this.b1);
                // The stem rectangle spans the full depth b1 to b4 at width h3. Its spacing lists
                // hold b4 and the depth above it, b1 + b2 + b3.
                b1 = GMath.PtRotate(mPt, b1, this.Ang);
                DbPt b2 = mPt.Move(this.h3 / 2, -this.b4 - this.b3 - this.b2 - this.b1);
                b2 = GMath.PtRotate(mPt, b2, this.Ang);
                DbPt b3 = mPt.Move(this.h3 / 2, 0);
                b3 = GMath.PtRotate(mPt, b3, this.Ang);
                DbPt b4 = mPt.Move(-this.h3 / 2, 0);
                b4 = GMath.PtRotate(mPt, b4, this.Ang);
                List<double> steelSpace5 = new List<double>();
                List<double> steelSpace6 = new List<double>();
                steelSpace5.Add(this.b4);
                steelSpace6.Add(this.b3 + this.b2 + this.b1);

                // The stem sub-element receives the B-side spacings, and the down-end cut line,
                // rows and diameter go into its left-end settings.
                ExtEdgeMember_1 deEle2 = new ExtEdgeMember_1(b1, b2, b3, b4, this.scale, steelSpace5, steelSpace6);
                deEle2.HSideShortSpace = this.bSideShortSpace;
                deEle2.HSideLongSpace = this.bSideLongSpace;
                deEle2.LeftCutVis = this.downCutVis;
                deEle2.LeftDia = this.downDia;
                deEle2.LeftRowsCount = this.downRowsCount;
                deEle2.StlGrade = this.StlGrade;
                deEle2.IfStiBar = this.ifStiBar;
                if (DeType == 2)
                {
                    deEle2.DeType = WallDetailType.Num2;
                    for (int i = 0; i < deEle2.ConPts.Count; i++)
                    {
                        deEle2.ConPts[i] = GFunc.RebarLoftDir(deEle2.ConPts[i], (int)this.wallLoft2, vec2, vec1);
                    }
                }

                deEle2.Activate();
                if (DeType == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Lines.Add(deEle2.Lines[i]);
                    }
                }
                for (int i = 4; i < deEle2.Lines.Count; i++)
                {
                    Lines.Add(deEle2.Lines[i]);
                }
                // A stem circle is skipped when GMath.IfContains finds it, with tolerance 40,
                // among the column block's circles, so shared bars are drawn once. The check
                // covers only the block's circles.
                foreach (var circle in deEle2.Circles)
                {
                    if (!GMath.IfContains(circle, deEle.Circles, 40))
                    {
                        Circles.Add(circle);
                    }
                }
                Texts.AddRange(deEle2.Texts);

                //构件(3)
                DbPt c1 = mPt.Move(-this.h1 - this.h2 - this.h3 / 2, -this.b1);
                // The horizontal wall rectangle runs from the left wall end to the right wall end
                // between depths b1 and b1 + b2. Its spacing lists hold h1 and h2 + h3 + h4.
                c1 = GMath.PtRotate(mPt, c1, this.Ang);
                DbPt c2 = mPt.Move(-this.h1 - this.h2 - this.h3 / 2, -this.b1 - this.b2);
                c2 = GMath.PtRotate(mPt, c2, this.Ang);
                DbPt c3 = mPt.Move(this.h4 + this.h5 + this.h3 / 2, -this.b1 - this.b2);
                c3 = GMath.PtRotate(mPt, c3, this.Ang);
                DbPt c4 = mPt.Move(this.h4 + this.h5 + this.h3 / 2, -this.b1);
                c4 = GMath.PtRotate(mPt, c4, this.Ang);
                List<double> steelSpace7 = new List<double>();
                List<double> steelSpace8 = new List<double>();
                steelSpace7.Add(this.h1);
                steelSpace8.Add(this.h2 + this.h3 + this.h4);

                // The wall sub-element receives the H-side spacings and both end settings.
                ExtEdgeMember_1 deEle3 = new ExtEdgeMember_1(c1, c2, c3, c4, this.scale, steelSpace7, steelSpace8);
                deEle3.HSideShortSpace = this.hSideShortSpace;
                deEle3.HSideLongSpace = this.hSideLongSpace;
                deEle3.LeftCutVis = this.leftCutVis;
                deEle3.LeftDia = this.leftDia;
                deEle3.LeftRowsCount = this.leftRowsCount;
                deEle3.RightCutVis = this.rightCutVis;
                deEle3.RightDia = this.rightDia;
                deEle3.RightRowsCount = this.rightRowsCount;
                deEle3.StlGrade = this.StlGrade;
                deEle3.IfStiBar = this.ifStiBar;
                if (DeType == 2)
                {
                    deEle3.DeType = WallDetailType.Num2;
                    for (int i = 0; i < deEle3.ConPts.Count; i++)
                    {
                        deEle3.ConPts[i] = GFunc.RebarLoftDir(deEle3.ConPts[i], (int)this.wallLoft3, vec2, vec1);
                    }
                }

                deEle3.Activate();
                if (DeType == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Lines.Add(deEle3.Lines[i]);
                    }
                }
                for (int i = 4; i < deEle3.Lines.Count; i++)
                {
                    Lines.Add(deEle3.Lines[i]);
                }
                // Wall circles are tested against everything already gathered in this.Circles, so
                // they are checked against both earlier sub-elements.
                foreach (var circle in deEle3.Circles)
                {
                    if (!GMath.IfContains(circle, this.Circles, 40))
                    {
                        this.Circles.Add(circle);
                    }
                }
                Texts.AddRange(deEle3.Texts);

                // Loft mode discards texts and circles and keeps only lines whose penIndex is 26.
                // Walking backward keeps indices valid while lines are removed.
                if (DeType == 2)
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
                    // Otherwise, when the column diameter differs from the default, a note is
                    // added. Outline edges 2, 3, 4 and 13 are still at those indices because
                    // sub-element lines were appended after the first sixteen.
                    if (this.corDia != this.defaultDia)
                    {
                        // Each of the four edges is offset by 50 × scale (200 at scale 4) to the
                        // side chosen by the true flag. Crossing consecutive offset lines gives
                        // the four corners of the note region around the column block.
                        DbLine line1 = GMath.LineOffset(Lines[2], true, 50 * scale);
                        DbLine line2 = GMath.LineOffset(Lines[3], true, 50 * scale);
                        DbLine line3 = GMath.LineOffset(Lines[4], true, 50 * scale);
                        DbLine line4 = GMath.LineOffset(Lines[13], true, 50 * scale);
                        List<DbPt> rectPts = new List<DbPt>();
                        DbPt pt0 = GMath.LineCrossPt(line1, line2);
                        DbPt pt1 = GMath.LineCrossPt(line2, line3);
                        DbPt pt2 = GMath.LineCrossPt(line3, line4);
                        DbPt pt3 = GMath.LineCrossPt(line4, line1);
                        rectPts.Add(pt0);
                        rectPts.Add(pt1);
                        rectPts.Add(pt2);
                        rectPts.Add(pt3);
                        // Counts the circles whose centre lies inside that region. With 12 such
                        // circles and corDia 25, the text is 12, then the GFunc.SteelGrade string,
                        // then 25.
                        int count = 0;
                        foreach (var item in Circles)
                        {
                            if (GMath.IfPtInPolygon(item.CPt, rectPts))
                            {
                                count++;
                            }
                        }
                        string reInfo = count.ToString() + GFunc.SteelGrade((int)StlGrade) + this.corDia.ToString();
                        RebarNote rebarNote = new RebarNote(rectPts, reInfo, 4);
                        // When Ang lies strictly between 30° and 240° (about 0.524 and 4.189
                        // radians), the note's IfTop is turned off before the note is activated.
                        if (Ang > 30.0 / 180 * Math.PI && Ang < 240.0 / 180 * Math.PI)
                        {
                            rebarNote.IfTop = false;
                        }
                        // The note's lines and texts are merged into this element's output.
                        rebarNote.Activate();
                        Lines.AddRange(rebarNote.Lines);
                        Texts.AddRange(rebarNote.Texts);
                    }
                }
            }
            //non_dimensional
            this.b1 = (int)(this.b1 / this.scale);
            // Every branch ends here: the dimensions are divided by scale and truncated back to
            // input units. At scale 4 both 1200 and 1201 become 300.
            this.b2 = (int)(this.b2 / this.scale);
            this.b3 = (int)(this.b3 / this.scale);
            this.b4 = (int)(this.b4 / this.scale);
            this.h3 = (int)(this.h3 / this.scale);
            this.h2 = (int)(this.h2 / this.scale);
            this.h1 = (int)(this.h1 / this.scale);
            this.h4 = (int)(this.h4 / this.scale);
            this.h5 = (int)(this.h5 / this.scale);
        }
        #endregion

        #region "辅助函数"
        /// <summary>
        /// Previews a stretch on a copy. Only control points with Status 1 move by (X, Y), and each
        /// moved point is projected onto a line through its old position along the axis its
        /// dimension runs on, so dragging cannot skew the outline.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The axes are derived the same way as in Activate, from the current points.
            DbLine LinePt02 = GMath.ParaLine(new DbLine(ConPts[0], ConPts[5], 9), ConPts[3]);// 左侧中线H方向与中点的点构成的线
            DbLine LinePt101 = new DbLine(ConPts[7], GMath.FootPt(LinePt02, ConPts[7]), 9); //下侧中线B方向与中点的点构成的线
            // Points 0, 2, 4, 5, 6 and 8 are confined to lines parallel to the H axis; points 1,
            // 3, 7, 9 and 10 to lines parallel to the stem's B axis.
            DbLine LinePt00 = GMath.ParaLine(LinePt02, this.ConPts[0]);
            DbLine LinePt02_1 = GMath.ParaLine(LinePt02, this.ConPts[2]);
            DbLine LinePt04 = GMath.ParaLine(LinePt02, this.ConPts[4]);
            DbLine LinePt05 = GMath.ParaLine(LinePt02, this.ConPts[5]);
            DbLine LinePt06 = GMath.ParaLine(LinePt02, this.ConPts[6]);
            DbLine LinePt08 = GMath.ParaLine(LinePt02, this.ConPts[8]);
            DbLine LinePt101_01 = GMath.ParaLine(LinePt101, this.ConPts[1]);
            DbLine LinePt101_3 = GMath.ParaLine(LinePt101, this.ConPts[3]);
            DbLine LinePt101_7 = GMath.ParaLine(LinePt101, this.ConPts[7]);
            DbLine LinePt101_9 = GMath.ParaLine(LinePt101, this.ConPts[9]);
            DbLine LinePt101_10 = GMath.ParaLine(LinePt101, this.ConPts[10]);

            // Unselected points keep their position and project onto themselves.
            DbPt pt1 = this.ConPts[0].Status == 1 ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            DbPt pt2 = this.ConPts[1].Status == 1 ? this.ConPts[1].Move(X, Y) : this.ConPts[1];
            DbPt pt3 = this.ConPts[2].Status == 1 ? this.ConPts[2].Move(X, Y) : this.ConPts[2];
            DbPt pt4 = this.ConPts[3].Status == 1 ? this.ConPts[3].Move(X, Y) : this.ConPts[3];
            DbPt pt5 = this.ConPts[4].Status == 1 ? this.ConPts[4].Move(X, Y) : this.ConPts[4];
            DbPt pt6 = this.ConPts[5].Status == 1 ? this.ConPts[5].Move(X, Y) : this.ConPts[5];
            DbPt pt7 = this.ConPts[6].Status == 1 ? this.ConPts[6].Move(X, Y) : this.ConPts[6];
            DbPt pt8 = this.ConPts[7].Status == 1 ? this.ConPts[7].Move(X, Y) : this.ConPts[7];
            DbPt pt9 = this.ConPts[8].Status == 1 ? this.ConPts[8].Move(X, Y) : this.ConPts[8];
            DbPt pt10 = this.ConPts[9].Status == 1 ? this.ConPts[9].Move(X, Y) : this.ConPts[9];
            DbPt pt11 = this.ConPts[10].Status == 1 ? this.ConPts[10].Move(X, Y) : this.ConPts[10];

            // Example with no rotation: point 1 selected and a drag of (30, −100). The foot on its
            // vertical guide keeps only the −100, so b1 grows by 100 drawing units, or 25 after
            // division at scale 4.
            DbPt Mid_pt1 = GMath.FootPt(LinePt00, pt1);
            DbPt Mid_pt2 = GMath.FootPt(LinePt101_01, pt2);
            DbPt Mid_pt3 = GMath.FootPt(LinePt02_1, pt3);
            DbPt Mid_pt4 = GMath.FootPt(LinePt101_3, pt4);
            DbPt Mid_pt5 = GMath.FootPt(LinePt04, pt5);
            DbPt Mid_pt6 = GMath.FootPt(LinePt05, pt6);
            DbPt Mid_pt7 = GMath.FootPt(LinePt06, pt7);
            DbPt Mid_pt8 = GMath.FootPt(LinePt101_7, pt8);
            DbPt Mid_pt9 = GMath.FootPt(LinePt08, pt9);
            DbPt Mid_pt10 = GMath.FootPt(LinePt101_9, pt10);
            DbPt Mid_pt11 = GMath.FootPt(LinePt101_10, pt11);

            // When a stem side point (8 or 6) is selected, the stem bottom point 7 moves by half
            // of that side's projected displacement, keeping it centred on the changed stem. This
            // replaces point 7's own result, and if both sides are selected, the rule for point 6
            // is applied last.
            Mid_pt8 = this.ConPts[8].Status == 1 ? this.ConPts[7].Move((Mid_pt9.X - this.ConPts[8].X) / 2, (Mid_pt9.Y - this.ConPts[8].Y) / 2) : Mid_pt8;
            Mid_pt8 = this.ConPts[6].Status == 1 ? this.ConPts[7].Move((Mid_pt7.X - this.ConPts[6].X) / 2, (Mid_pt7.Y - this.ConPts[6].Y) / 2) : Mid_pt8;
            
            // The copy from EleCopy(true) receives the eleven projected points and is activated
            // and returned.
            DbElement bkEle = this.EleCopy(true);
            bkEle.ConPts[0] = Mid_pt1;
            bkEle.ConPts[1] = Mid_pt2;
            bkEle.ConPts[2] = Mid_pt3;
            bkEle.ConPts[3] = Mid_pt4;
            bkEle.ConPts[4] = Mid_pt5;
            bkEle.ConPts[5] = Mid_pt6;
            bkEle.ConPts[6] = Mid_pt7;
            bkEle.ConPts[7] = Mid_pt8;
            bkEle.ConPts[8] = Mid_pt9;
            bkEle.ConPts[9] = Mid_pt10;
            bkEle.ConPts[10] = Mid_pt11;
            bkEle.Activate();
            return bkEle;
        }

        /// <summary>
        /// Rotates all eleven control points about pt by ang onto a copy. Activate then reads the
        /// new azimuth from them, so the outline, rebars and note placement follow the rotation.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            
            DbPt pt1 = this.ConPts[0].Rotate(pt, ang);
            DbPt pt2 = this.ConPts[1].Rotate(pt, ang);
            DbPt pt3 = this.ConPts[2].Rotate(pt, ang);
            DbPt pt4 = this.ConPts[3].Rotate(pt, ang);
            DbPt pt5 = this.ConPts[4].Rotate(pt, ang);
            DbPt pt6 = this.ConPts[5].Rotate(pt, ang);
            DbPt pt7 = this.ConPts[6].Rotate(pt, ang);
            DbPt pt8 = this.ConPts[7].Rotate(pt, ang);
            DbPt pt9 = this.ConPts[8].Rotate(pt, ang);
            DbPt pt10 = this.ConPts[9].Rotate(pt, ang);
            DbPt pt11 = this.ConPts[10].Rotate(pt, ang);

            DbElement bkEle = this.EleCopy(true);
            bkEle.ConPts[0] = pt1;
            bkEle.ConPts[1] = pt2;
            bkEle.ConPts[2] = pt3;
            bkEle.ConPts[3] = pt4;
            bkEle.ConPts[4] = pt5;
            bkEle.ConPts[5] = pt6;
            bkEle.ConPts[6] = pt7;
            bkEle.ConPts[7] = pt8;
            bkEle.ConPts[8] = pt9;
            bkEle.ConPts[9] = pt10;
            bkEle.ConPts[10] = pt11;
            bkEle.Activate();
            return bkEle;
        }

        /// <summary>
        /// Mirrors all eleven control points across the line onto a copy and activates it; the
        /// outline is rebuilt from the mirrored points rather than reflected edge by edge.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = this.ConPts[0].Mirror(line);
            DbPt pt2 = this.ConPts[1].Mirror(line);
            DbPt pt3 = this.ConPts[2].Mirror(line);
            DbPt pt4 = this.ConPts[3].Mirror(line);
            DbPt pt5 = this.ConPts[4].Mirror(line);
            DbPt pt6 = this.ConPts[5].Mirror(line);
            DbPt pt7 = this.ConPts[6].Mirror(line);
            DbPt pt8 = this.ConPts[7].Mirror(line);
            DbPt pt9 = this.ConPts[8].Mirror(line);
            DbPt pt10 = this.ConPts[9].Mirror(line);
            DbPt pt11 = this.ConPts[10].Mirror(line);

            DbElement bkEle = this.EleCopy(true);
            bkEle.ConPts[0] = pt1;
            bkEle.ConPts[1] = pt2;
            bkEle.ConPts[2] = pt3;
            bkEle.ConPts[3] = pt4;
            bkEle.ConPts[4] = pt5;
            bkEle.ConPts[5] = pt6;
            bkEle.ConPts[6] = pt7;
            bkEle.ConPts[7] = pt8;
            bkEle.ConPts[8] = pt9;
            bkEle.ConPts[9] = pt10;
            bkEle.ConPts[10] = pt11;
            bkEle.Activate();
            return bkEle;
        }

        /// <summary>
        /// Uses the same selection, projection and stem-centring rule as BackDbEle_s, but writes
        /// the points into this element and redraws it in place.
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            DbLine LinePt02 = GMath.ParaLine(new DbLine(ConPts[0], ConPts[5], 9), ConPts[3]);// 左侧中线H方向与中点的点构成的线
            DbLine LinePt101 = new DbLine(ConPts[7], GMath.FootPt(LinePt02, ConPts[7]), 9); //下侧中线B方向与中点的点构成的线
            DbLine LinePt00 = GMath.ParaLine(LinePt02, this.ConPts[0]);
            DbLine LinePt02_1 = GMath.ParaLine(LinePt02, this.ConPts[2]);
            DbLine LinePt04 = GMath.ParaLine(LinePt02, this.ConPts[4]);
            DbLine LinePt05 = GMath.ParaLine(LinePt02, this.ConPts[5]);
            DbLine LinePt06 = GMath.ParaLine(LinePt02, this.ConPts[6]);
            DbLine LinePt08 = GMath.ParaLine(LinePt02, this.ConPts[8]);
            DbLine LinePt101_01 = GMath.ParaLine(LinePt101, this.ConPts[1]);
            DbLine LinePt101_3 = GMath.ParaLine(LinePt101, this.ConPts[3]);
            DbLine LinePt101_7 = GMath.ParaLine(LinePt101, this.ConPts[7]);
            DbLine LinePt101_9 = GMath.ParaLine(LinePt101, this.ConPts[9]);
            DbLine LinePt101_10 = GMath.ParaLine(LinePt101, this.ConPts[10]);

            DbPt pt1 = this.ConPts[0].Status == 1 ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            DbPt pt2 = this.ConPts[1].Status == 1 ? this.ConPts[1].Move(X, Y) : this.ConPts[1];
            DbPt pt3 = this.ConPts[2].Status == 1 ? this.ConPts[2].Move(X, Y) : this.ConPts[2];
            DbPt pt4 = this.ConPts[3].Status == 1 ? this.ConPts[3].Move(X, Y) : this.ConPts[3];
            DbPt pt5 = this.ConPts[4].Status == 1 ? this.ConPts[4].Move(X, Y) : this.ConPts[4];
            DbPt pt6 = this.ConPts[5].Status == 1 ? this.ConPts[5].Move(X, Y) : this.ConPts[5];
            DbPt pt7 = this.ConPts[6].Status == 1 ? this.ConPts[6].Move(X, Y) : this.ConPts[6];
            DbPt pt8 = this.ConPts[7].Status == 1 ? this.ConPts[7].Move(X, Y) : this.ConPts[7];
            DbPt pt9 = this.ConPts[8].Status == 1 ? this.ConPts[8].Move(X, Y) : this.ConPts[8];
            DbPt pt10 = this.ConPts[9].Status == 1 ? this.ConPts[9].Move(X, Y) : this.ConPts[9];
            DbPt pt11 = this.ConPts[10].Status == 1 ? this.ConPts[10].Move(X, Y) : this.ConPts[10];

            DbPt Mid_pt1 = GMath.FootPt(LinePt00, pt1);
            DbPt Mid_pt2 = GMath.FootPt(LinePt101_01, pt2);
            DbPt Mid_pt3 = GMath.FootPt(LinePt02_1, pt3);
            DbPt Mid_pt4 = GMath.FootPt(LinePt101_3, pt4);
            DbPt Mid_pt5 = GMath.FootPt(LinePt04, pt5);
            DbPt Mid_pt6 = GMath.FootPt(LinePt05, pt6);
            DbPt Mid_pt7 = GMath.FootPt(LinePt06, pt7);
            DbPt Mid_pt8 = GMath.FootPt(LinePt101_7, pt8);
            DbPt Mid_pt9 = GMath.FootPt(LinePt08, pt9);
            DbPt Mid_pt10 = GMath.FootPt(LinePt101_9, pt10);
            DbPt Mid_pt11 = GMath.FootPt(LinePt101_10, pt11);

            Mid_pt8 = this.ConPts[8].Status == 1 ? this.ConPts[7].Move((Mid_pt9.X - this.ConPts[8].X) / 2, (Mid_pt9.Y - this.ConPts[8].Y) / 2) : Mid_pt8;
            Mid_pt8 = this.ConPts[6].Status == 1 ? this.ConPts[7].Move((Mid_pt7.X - this.ConPts[6].X) / 2, (Mid_pt7.Y - this.ConPts[6].Y) / 2) : Mid_pt8;
            
            this.ConPts[0] = Mid_pt1;
            this.ConPts[1] = Mid_pt2;
            this.ConPts[2] = Mid_pt3;
            this.ConPts[3] = Mid_pt4;
            this.ConPts[4] = Mid_pt5;
            this.ConPts[5] = Mid_pt6;
            this.ConPts[6] = Mid_pt7;
            this.ConPts[7] = Mid_pt8;
            this.ConPts[8] = Mid_pt9;
            this.ConPts[9] = Mid_pt10;
            this.ConPts[10] = Mid_pt11;
            this.Activate();
        }

        /// <summary>
        /// Returns the fixed element name as the first tip string and null as the second.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "T形端柱边缘构件";
            str2 = null;
        }
        #endregion
    }
}
