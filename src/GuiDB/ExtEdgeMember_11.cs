/*
 * Models a cross-shaped edge member as eight control points, rebuilds its drawing from them, and
 * saves and loads its settings in binary. The positioned constructor puts a control point at the
 * middle of eight outer edges, using six arm lengths multiplied by the drawing scale. Activate
 * measures b1 to b3 and h1 to h3 back from those points and draws the twelve-edge outline. It then
 * either hatches the outline or builds two ExtEdgeMember_1 limbs and merges their lines, circles
 * and texts, adding a corner note in one mode. Property setters, stretch, rotate and mirror all
 * end in Activate, so ConPts are the state every path shares, and eight of them must exist before
 * Activate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;

using SharpDX;

using SyteNix;

using EBCore;


namespace GuiDB
{
    /// <summary>
    /// Local frame used throughout: x runs along l01 and y across it. After Activate, ConPts 0 to 7
    /// are the midpoints of the left end, the top edge of the left arm, the left side of the upper
    /// arm, the top end, the right side of the upper arm, the right end, the bottom end, and the
    /// bottom edge of the left arm.
    /// </summary>
    [Serializable]
    public class ExtEdgeMember_11 : DbElement
    {
        #region private field
        // 字符数据
        // 基本数据
        private string numName = "xxxx"; //名称
        /// <summary>
        /// Factor between entered lengths and drawing units: the constructor multiplies lengths by
        /// it, and Activate divides its measured lengths by it at the end.
        /// </summary>
        private double scale = 4; //图形放大比例
        private SteelGrade stlGrade = SteelGrade.Num2; //钢筋等级

        // 几何数据
        private int b1; //B1 边长度
        private int b2; //B2 边长度
        private int b3; //B3 边长度

        /// <summary>
        /// h1, h2 and h3 are the left arm, core and right arm lengths along l01, and b1, b2 and b3
        /// above are the upper arm, core and lower arm lengths across it. Activate recomputes all
        /// six from ConPts, so after each call they hold entered units: 800 drawing units at scale
        /// 4 read as 200.
        /// </summary>
        private int h1; //H1 边长度
        private int h2; //H2 边长度
        private int h3; //H3 边长度

        // 剖断线
        private bool leftCutVis = false; //左端
        /// <summary>
        /// The cut flags are only passed on to the limbs: left and right go to limb 1, and down and
        /// up go to limb 2's left and right sides.
        /// </summary>
        private bool rightCutVis = false; //右端
        private bool upCutVis = false; //上端
        private bool downCutVis = false; //下端

        // 钢筋信息
        private bool ifStiBar = false; //是否是箍筋，否则为拉钩
        /// <summary>
        /// Compared with corDia in Activate; the corner rebar note is drawn only when the two
        /// differ.
        /// </summary>
        private int defaultDia; //未注明钢筋直径

        // 上端原位面筋
        private int upRowsCount; //排数
        private int upDia; //直径

        // 下端原位面筋
        private int downRowsCount; //排数
        private int downDia; //直径

        // 左端原位面筋
        private int leftRowsCount; //排数
        private int leftDia; //直径

        // 右端原位面筋
        private int rightRowsCount; //排数
        private int rightDia; //直径

        // 角筋
        private int corUpRowsCount; //上侧筋排数     
        /// <summary>
        /// Each corner row count multiplies a spacing read from a limb's notedist1, which sizes one
        /// side of the corner-note polygon in Activate.
        /// </summary>
        private int corDownRowsCount; //下侧筋排数    
        private int corLeftRowsCount; //左侧筋排数     
        private int corRightRowsCount; //右侧筋排数
        private int corDia; //直径

        // 最大间距
        private double hSideShortSpace = 200;
        /// <summary>
        /// The H pair is given to limb 1 and the B pair to limb 2, both through the limb's HSide
        /// properties.
        /// </summary>
        private double hSideLongSpace = 200;
        private double bSideShortSpace = 200;
        private double bSideLongSpace = 200;

        // 配筋率
        private double longRebarRatio; //纵筋配筋率
        /// <summary>
        /// Both ratios are shown in the grid and persisted, but Activate does not derive them.
        /// </summary>
        private double hoopRebarRatio; //箍筋体积配箍率

        // 判断UI是否更新
        private WallDetailType deType = WallDetailType.Num0; //大样类型
        /// <summary>
        /// deType picks the branch in Activate. Num1 hatches the outline. Num2 lofts the limb grips
        /// and keeps only solid-pen lines. Any other value draws both limbs with rebar and the
        /// corner note. wallLoft1 and wallLoft2 feed RebarLoftDir for limb 1 and limb 2 under Num2.
        /// </summary>
        private WallRebarLoftType wallLoft1 = WallRebarLoftType.Num0; //放样方式
        private WallRebarLoftType wallLoft2 = WallRebarLoftType.Num0; //放样方式
        #endregion

        #region Properties

        [Category("字符数据")]
        [DisplayName("编号:")]
        [Description("构件编号")]
        [ReadOnly(false)]
        public string NumName
        {
            get { return numName; }
            set
            {
                numName = value;
            }
        }
        [Category("字符数据")]
        [DisplayName("绘图比例:")]
        [Description("绘图放大系数")]
        [ReadOnly(false)]
        public double Scale
        {
            get { return scale; }
            set
            {
                // Redraws without moving ConPts, so the reported lengths change. Points built with
                // B01 = 200 at scale 4 lie 800 apart, so setting Scale to 2 makes B1 read 400.
                scale = value; Activate();
            }
        }

        [Category("几何数据")]
        [DisplayName("钢筋等级:")]
        [Description("钢筋等级")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            set
            {
                // The grade is copied to both limbs and used in the corner note label.
                stlGrade = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("B1:")]
        [Description("B1边长度")]
        [ReadOnly(true)]
        public int B1
        {
            get { return b1; }
            // Setting B1 to H3 moves no point and does not redraw; the next Activate overwrites
            // the value with one measured from ConPts.
            set { b1 = value; }
        }

        [Category("字符数据")]
        [DisplayName("B2:")]
        [Description("B2边长度")]
        [ReadOnly(true)]
        public int B2
        {
            get { return b2; }
            set { b2 = value; }
        }

        [Category("字符数据")]
        [DisplayName("B3:")]
        [Description("B3边长度")]
        [ReadOnly(true)]
        public int B3
        {
            get { return b3; }
            set { b3 = value; }
        }

        [Category("字符数据")]
        [DisplayName("H1:")]
        [Description("H1边长度")]
        [ReadOnly(true)]
        public int H1
        {
            get { return h1; }
            set { h1 = value; }
        }

        [Category("字符数据")]
        [DisplayName("H2:")]
        [Description("H2边长度")]
        [ReadOnly(true)]
        public int H2
        {
            get { return h2; }
            set { h2 = value; }
        }

        [Category("字符数据")]
        [DisplayName("H3:")]
        [Description("H3边长度")]
        [ReadOnly(true)]
        public int H3
        {
            get { return h3; }
            set { h3 = value; }
        }

        [Category("字符数据")]
        [DisplayName("左端剖断线可见:")]
        [Description("左端剖断线可见")]
        [ReadOnly(false)]
        public bool LeftCutVis
        {
            get { return leftCutVis; }
            set
            {
                leftCutVis = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("右端剖断线可见:")]
        [Description("右端剖断线可见")]
        [ReadOnly(false)]
        public bool RightCutVis
        {
            get { return rightCutVis; }
            set
            {
                rightCutVis = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("上端剖断线可见:")]
        [Description("上端剖断线可见")]
        [ReadOnly(false)]
        public bool UpCutVis
        {
            get { return upCutVis; }
            set
            {
                upCutVis = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("下端剖断线可见:")]
        [Description("下端剖断线可见")]
        [ReadOnly(false)]
        public bool DownCutVis
        {
            get { return downCutVis; }
            set
            {
                downCutVis = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("是否采用箍筋:")]
        [Description("采用箍筋或全为拉钩")]
        [ReadOnly(false)]
        public bool IfStiBar
        {
            get { return ifStiBar; }
            set
            {
                // Copied to both limbs, which decide between stirrups and ties themselves.
                ifStiBar = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("未注明纵筋直径:")]
        [Description("未注明纵筋直径")]
        [ReadOnly(false)]
        public int DefaultfDia
        {
            get { return defaultDia; }
            set
            {
                defaultDia = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("上端原位纵筋排数:")]
        [Description("上端原位纵筋排数")]
        [ReadOnly(false)]
        public int UpRowsCount
        {
            get { return upRowsCount; }
            set
            {
                // Each rebar setter stores the value and redraws at once, so setting several
                // properties runs Activate once per property.
                upRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("上端原位纵筋直径:")]
        [Description("上端原位纵筋直径")]
        [ReadOnly(false)]
        public int UpDia
        {
            get { return upDia; }
            set
            {
                upDia = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("下端原位纵筋排数:")]
        [Description("下端原位纵筋排数")]
        [ReadOnly(false)]
        public int DownRowsCount
        {
            get { return downRowsCount; }
            set
            {
                downRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("下端原位纵筋直径:")]
        [Description("下端原位纵筋直径")]
        [ReadOnly(false)]
        public int DownDia
        {
            get { return downDia; }
            set
            {
                downDia = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("左端原位纵筋排数:")]
        [Description("左端原位纵筋排数")]
        [ReadOnly(false)]
        public int LeftRowsCount
        {
            get { return leftRowsCount; }
            set
            {
                leftRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("左端原位纵筋直径:")]
        [Description("左端原位纵筋直径")]
        [ReadOnly(false)]
        public int LeftDia
        {
            get { return leftDia; }
            set
            {
                leftDia = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("右端原位纵筋排数:")]
        [Description("右端原位纵筋排数")]
        [ReadOnly(false)]
        public int RightRowsCount
        {
            get { return rightRowsCount; }
            set
            {
                rightRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("右端原位纵筋直径:")]
        [Description("右端原位纵筋直径")]
        [ReadOnly(false)]
        public int RightDia
        {
            get { return rightDia; }
            set
            {
                rightDia = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("角筋上侧原位纵筋排数:")]
        [Description("角筋上侧原位纵筋排数")]
        [ReadOnly(false)]
        public int CorUpRowsCount
        {
            get { return corUpRowsCount; }
            set
            {
                corUpRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("角筋下侧原位纵筋排数:")]
        [Description("角筋下侧原位纵筋排数")]
        [ReadOnly(false)]
        public int CorDownRowsCount
        {
            get { return corDownRowsCount; }
            set
            {
                corDownRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("角筋左侧原位纵筋排数:")]
        [Description("角筋左侧原位纵筋排数")]
        [ReadOnly(false)]
        public int CorLeftRowsCount
        {
            get { return corLeftRowsCount; }
            set
            {
                corLeftRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("角筋右侧原位纵筋排数:")]
        [Description("角筋右侧原位纵筋排数")]
        [ReadOnly(false)]
        public int CorRightRowsCount
        {
            get { return corRightRowsCount; }
            set
            {
                corRightRowsCount = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("角筋原位纵筋直径:")]
        [Description("角筋原位纵筋直径")]
        [ReadOnly(false)]
        public int CorDia
        {
            get { return corDia; }
            set
            {
                corDia = value; Activate();
            }
        }

        [Category("字符数据")]
        [DisplayName("H边短向纵筋最大间距:")]
        [Description("H边短向纵筋最大间距")]
        [ReadOnly(false)]
        public double HSideShortSpace
        {
            get { return hSideShortSpace; }
            set { hSideShortSpace = value; Activate(); }
        }

        [Category("字符数据")]
        [DisplayName("H边长向纵筋最大间距:")]
        [Description("H边长向纵筋最大间距")]
        [ReadOnly(false)]
        public double HSideLongSpace
        {
            get { return hSideLongSpace; }
            set { hSideLongSpace = value; Activate(); }
        }

        [Category("字符数据")]
        [DisplayName("B边短向纵筋最大间距:")]
        [Description("B边短向纵筋最大间距")]
        [ReadOnly(false)]
        public double BSideShortSpace
        {
            get { return bSideShortSpace; }
            set { bSideShortSpace = value; Activate(); }
        }

        [Category("字符数据")]
        [DisplayName("B边长向纵筋最大间距:")]
        [Description("B边长向纵筋最大间距")]
        [ReadOnly(false)]
        public double BSideLongSpace
        {
            get { return bSideLongSpace; }
            set { bSideLongSpace = value; Activate(); }
        }

        [Category("字符数据")]
        [DisplayName("纵筋配筋率:")]
        [Description("纵筋配筋率")]
        [ReadOnly(true)]
        public double LongRebarRatio
        {
            get { return longRebarRatio; }
            set { longRebarRatio = value; }
        }

        [Category("字符数据")]
        [DisplayName("箍筋体积配箍率:")]
        [Description("箍筋体积配箍率")]
        [ReadOnly(true)]
        public double HoopRebarRatio
        {
            get { return hoopRebarRatio; }
            set { hoopRebarRatio = value; }
        }

        [Category("几何数据")]
        [DisplayName("大样类型:")]
        [Description("大样类型")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallDetailType DeType
        {
            get { return deType; }
            set
            {
                // Changing the detail type redraws through a different branch of Activate.
                deType = value; Activate();
            }
        }

        [Category("几何数据")]
        [DisplayName("墙肢1放样方式:")]
        [Description("墙肢1放样方式")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft1
        {
            get { return wallLoft1; }
            set
            {
                wallLoft1 = value; Activate();
            }
        }

        [Category("几何数据")]
        [DisplayName("墙肢2放样方式:")]
        [Description("墙肢2放样方式")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft2
        {
            get { return wallLoft2; }
            set
            {
                wallLoft2 = value; Activate();
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Leaves ConPts empty; Activate indexes ConPts[0] to ConPts[7], so it must not run until
        /// eight points are present.
        /// </summary>
        public ExtEdgeMember_11() : base()
        {
            // Each instance gets a fresh GUID string as its identifier.
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        ///  十字形暗柱构件布置
        /// </summary>
        /// <param name="pt"></param>
        public ExtEdgeMember_11(DbPt pt, int B01, int B02, int B03, int H01, int H02, int H03, double ScaleNum = 4)
            : base()
        {
            UniqueId = Guid.NewGuid().ToString();
            // Lengths are converted to drawing units first and truncated to int: B01 = 201 at
            // scale 2.5 becomes 502.
            scale = ScaleNum;
            B01 = (int)(B01 * scale);
            B02 = (int)(B02 * scale);
            B03 = (int)(B03 * scale);
            H01 = (int)(H01 * scale);
            H02 = (int)(H02 * scale);
            H03 = (int)(H03 * scale);

            // pt is the upper corner of the left arm's end, with the core starting at x = H01.
            // Each point added is the midpoint of one outer edge, in the index order Activate
            // expects. Halves use integer division, so B02 = 805 gives an offset of 402.
            DbPt pt0 = pt.Move(0, -B02 / 2);
            ConPts.Add(pt0);

            DbPt pt1 = pt.Move(H01 / 2, 0);
            ConPts.Add(pt1);

            DbPt pt2 = pt.Move(H01, B01 / 2);
            ConPts.Add(pt2);

            DbPt pt3 = pt.Move(H01 + H02 / 2, B01);
            ConPts.Add(pt3);

            DbPt pt4 = pt.Move(H01 + H02, B01 / 2);
            ConPts.Add(pt4);

            // Right end midpoint, spanning the left arm, the core and the right arm.
            DbPt pt5 = pt.Move(H01 + H02 + H03, -B02 / 2);
            ConPts.Add(pt5);

            // Bottom end midpoint, B02 + B03 below pt, centred on the core.
            DbPt pt6 = pt.Move(H01 + H02 / 2, -B02 - B03);
            ConPts.Add(pt6);

            DbPt pt7 = pt.Move(H01 / 2, -B02);
            ConPts.Add(pt7);
        }
        #endregion

        #region Methods

        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            //二进制存储标识
            binaryWriter.Write(GetType().ToString());
            // Format version 1. DataLoad accepts 0 and 1 and reads the last three enum fields only
            // for version 1.
            binaryWriter.Write((int)1);

            //父类对象保存
            PubSave(binaryWriter);

            // 子类附加对象保存
            binaryWriter.Write((string)numName);

            // The write order here is the file layout, and DataLoad reads the same sequence field
            // for field; reordering one side alone shifts every later value.
            binaryWriter.Write((double)scale);
            // Enums are stored as their int values and cast back on load.
            binaryWriter.Write((int)stlGrade);

            binaryWriter.Write((int)b1);
            binaryWriter.Write((int)b2);
            binaryWriter.Write((int)b3);

            binaryWriter.Write((int)h1);
            binaryWriter.Write((int)h2);
            binaryWriter.Write((int)h3);

            binaryWriter.Write((bool)leftCutVis);
            binaryWriter.Write((bool)rightCutVis);
            binaryWriter.Write((bool)upCutVis);
            binaryWriter.Write((bool)downCutVis);

            binaryWriter.Write((bool)ifStiBar);
            binaryWriter.Write((int)defaultDia);

            binaryWriter.Write((int)upRowsCount);
            binaryWriter.Write((int)upDia);

            binaryWriter.Write((int)downRowsCount);
            binaryWriter.Write((int)downDia);

            binaryWriter.Write((int)leftRowsCount);
            binaryWriter.Write((int)leftDia);

            binaryWriter.Write((int)rightRowsCount);
            binaryWriter.Write((int)rightDia);

            binaryWriter.Write((int)corUpRowsCount);
            binaryWriter.Write((int)corDownRowsCount);
            binaryWriter.Write((int)corLeftRowsCount);
            binaryWriter.Write((int)corRightRowsCount);
            binaryWriter.Write((int)corDia);

            binaryWriter.Write((double)hSideShortSpace);
            binaryWriter.Write((double)hSideLongSpace);
            binaryWriter.Write((double)bSideShortSpace);
            binaryWriter.Write((double)bSideLongSpace);

            binaryWriter.Write((double)longRebarRatio);
            binaryWriter.Write((double)hoopRebarRatio);

            // Written last; these are the three fields that version 0 data does not contain.
            binaryWriter.Write((int)deType);
            binaryWriter.Write((int)wallLoft1);
            binaryWriter.Write((int)wallLoft2);
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            //二进制存储标识
            int judge = binaryReader.ReadInt32();

            // Starts at the version integer, so the stream must already be past the type name that
            // DataSave writes first. For any version other than 0 or 1 nothing further is read,
            // and the fields and base data stay as they were.
            if (judge == 0 || judge == 1)
            {
                //父类对象读取
                PubLoad(binaryReader);
                //子类附加对象读取
                numName = binaryReader.ReadString();

                scale = (double)binaryReader.ReadDouble();
                stlGrade = (SteelGrade)binaryReader.ReadInt32();

                b1 = (int)binaryReader.ReadInt32();
                b2 = (int)binaryReader.ReadInt32();
                b3 = (int)binaryReader.ReadInt32();

                h1 = (int)binaryReader.ReadInt32();
                h2 = (int)binaryReader.ReadInt32();
                h3 = (int)binaryReader.ReadInt32();

                leftCutVis = (bool)binaryReader.ReadBoolean();
                rightCutVis = (bool)binaryReader.ReadBoolean();
                upCutVis = (bool)binaryReader.ReadBoolean();
                downCutVis = (bool)binaryReader.ReadBoolean();

                ifStiBar = (bool)binaryReader.ReadBoolean();
                defaultDia = (int)binaryReader.ReadInt32();

                upRowsCount = (int)binaryReader.ReadInt32();
                upDia = (int)binaryReader.ReadInt32();

                downRowsCount = (int)binaryReader.ReadInt32();
                downDia = (int)binaryReader.ReadInt32();

                leftRowsCount = (int)binaryReader.ReadInt32();
                leftDia = (int)binaryReader.ReadInt32();

                rightRowsCount = (int)binaryReader.ReadInt32();
                rightDia = (int)binaryReader.ReadInt32();

                corUpRowsCount = (int)binaryReader.ReadInt32();
                corDownRowsCount = (int)binaryReader.ReadInt32();
                corLeftRowsCount = (int)binaryReader.ReadInt32();
                corRightRowsCount = (int)binaryReader.ReadInt32();
                corDia = (int)binaryReader.ReadInt32();

                hSideShortSpace = (double)binaryReader.ReadDouble();
                hSideLongSpace = (double)binaryReader.ReadDouble();
                bSideShortSpace = (double)binaryReader.ReadDouble();
                bSideLongSpace = (double)binaryReader.ReadDouble();

                longRebarRatio = (double)binaryReader.ReadDouble();
                hoopRebarRatio = (double)binaryReader.ReadDouble();

                // Version 0 data ends after the ratios. deType and the loft types then keep their
                // current values, which are Num0 on a new instance.
                if (judge == 1)
                {
                    deType = (WallDetailType)binaryReader.ReadInt32();
                    wallLoft1 = (WallRebarLoftType)binaryReader.ReadInt32();
                    wallLoft2 = (WallRebarLoftType)binaryReader.ReadInt32();
                }
            }
        }

        public override void Activate()
        {
            // Clears all generated graphics so each call rebuilds only from ConPts and the
            // settings; without this, repeated calls would stack copies.
            Lines.Clear();
            Circles.Clear();
            Texts.Clear();
            Hatchs.Clear();

            int ty = (int)this.deType;

            // 定位长度
            DbLine l01 = CyvaZa.GMath.ParaLine(new DbLine(this.ConPts[0], this.ConPts[5], (int)EPenStyle.Play_Axis), this.ConPts[1]);
            // l01 is the line through ConPts[0] and ConPts[5], shifted to pass through ConPts[1];
            // it is the top edge of the horizontal bar. l02 drops from ConPts[2] square onto l01
            // and is the upper arm's left side. With the constructor's points, l01 is y = 0 and
            // l02 is x = H01, measured from pt.
            DbLine l02 = new DbLine(this.ConPts[2], CyvaZa.GMath.FootPt(l01, this.ConPts[2]), (int)EPenStyle.Play_Axis);

            // Lengths are perpendicular distances to the axes, still in drawing units. b3 and h3
            // subtract the core because ConPts[6] and ConPts[5] lie beyond it: with b2 = 400 and
            // ConPts[6] 1000 from l01, b3 = 600.
            b1 = (int)Math.Round(CyvaZa.GMath.Distance(l01, this.ConPts[3]));
            b2 = (int)Math.Round(CyvaZa.GMath.Distance(l01, this.ConPts[7]));
            b3 = (int)Math.Round(CyvaZa.GMath.Distance(l01, this.ConPts[6])) - b2;

            h1 = (int)Math.Round(CyvaZa.GMath.Distance(l02, this.ConPts[0]));
            h2 = (int)Math.Round(CyvaZa.GMath.Distance(l02, this.ConPts[4]));
            h3 = (int)Math.Round(CyvaZa.GMath.Distance(l02, this.ConPts[5])) - h2;

            // Axis vectors for lofting. Each is flipped so it points toward negative X or negative
            // Y, normalised, and scaled to 60 × scale, which is 240 at scale 4.
            Vector AxV1 = new Vector(l02);
            Vector AxV2 = new Vector(l01);

            AxV2 = AxV2.X < 0 ? AxV2 : AxV2.Reverse();
            AxV2 = AxV2.Standard() * 60 * this.scale;
            AxV1 = AxV1.Y < 0 ? AxV1 : AxV1.Reverse();
            AxV1 = AxV1.Standard() * 60 * this.scale;
            // Ang is l01's azimuth. Every point below is built axis-aligned about CP, the inner
            // corner where l01 and l02 cross, and is then rotated by Ang.
            Ang = CyvaZa.GMath.LineAzimuth(l01.ptSt, l01.ptEnd);

            DbPt CP = CyvaZa.GMath.LineCrossPt(l01, l02);
            // The element area is given CP and the larger of the total horizontal and total
            // vertical extents.
            EleArea = new DbEleArea(CP, Math.Max(h1 + h2 + h3, b1 + b2 + b3));

            DbPt pt01 = CP.Move(-h1, -b2);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            DbPt pt02 = CP.Move(-h1, 0);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(-h1, 0);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(0, 0);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(0, 0);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(0, b1);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(0, b1);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(h2, b1);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(h2, b1);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(h2, 0);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(h2, 0);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(h2 + h3, 0);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(h2 + h3, 0);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(h2 + h3, -b2);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(h2 + h3, -b2);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(h2, -b2);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(h2, -b2);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(h2, -b2 - b3);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(h2, -b2 - b3);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(0, -b2 - b3);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(0, -b2 - b3);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(0, -b2);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            pt01 = CP.Move(0, -b2);
            pt01 = CyvaZa.GMath.PtRotate(CP, pt01, Ang);
            pt02 = CP.Move(-h1, -b2);
            pt02 = CyvaZa.GMath.PtRotate(CP, pt02, Ang);
            this.Lines.Add(new DbLine(pt01, pt02, (int)EPenStyle.Play_Axis));

            this.ConPts[0] = this.Lines[0].ptMid;
            this.ConPts[1] = this.Lines[1].ptMid;
            this.ConPts[2] = this.Lines[2].ptMid;
            this.ConPts[3] = this.Lines[3].ptMid;
            this.ConPts[4] = this.Lines[4].ptMid;
            this.ConPts[5] = this.Lines[6].ptMid;
            this.ConPts[6] = this.Lines[9].ptMid;
            this.ConPts[7] = this.Lines[11].ptMid;

            // Num1 fills the cross with a hatch whose polygon is the twelve outline start points
            // in order.
            if (ty == (int)WallDetailType.Num1)
            {
                List<DbPt> pts = new List<DbPt>();
                for (int i = 0; i < Lines.Count; i++)
                {
                    pts.Add(Lines[i].ptSt);
                }
                this.Hatchs.Add(new DbHatch(pts, 0, 25));
            }
            else
            {
                // 肢1
                DbPt pt1 = CP.Move(-h1, 0);
                // Limb 1 is the whole horizontal bar: from the left end (−h1) to the right end (h2
                // + h3), b2 deep below the top edge. h1 and h2 go in as one-element lists.
                pt1 = CyvaZa.GMath.PtRotate(CP, pt1, Ang);
                DbPt pt2 = CP.Move(-h1, -b2);
                pt2 = CyvaZa.GMath.PtRotate(CP, pt2, Ang);
                DbPt pt3 = CP.Move(h2 + h3, -b2);
                pt3 = CyvaZa.GMath.PtRotate(CP, pt3, Ang);
                DbPt pt4 = CP.Move(h2 + h3, 0);
                pt4 = CyvaZa.GMath.PtRotate(CP, pt4, Ang);
                List<double> lt1 = new List<double>();
                List<double> lt2 = new List<double>();
                lt1.Add(h1);
                lt2.Add(h2);
                // The limb is built at this element's scale, and the settings below are copied in
                // before it is activated.
                ExtEdgeMember_1 WallLimb1 = new ExtEdgeMember_1(pt1, pt2, pt3, pt4, this.scale, lt1, lt2, null, null);
                WallLimb1.HSideShortSpace = hSideShortSpace;
                WallLimb1.HSideLongSpace = hSideLongSpace;
                WallLimb1.RightCutVis = this.rightCutVis;
                WallLimb1.LeftCutVis = this.leftCutVis;

                WallLimb1.RightRowsCount = this.rightRowsCount;
                WallLimb1.RightDia = this.RightDia;
                WallLimb1.LeftRowsCount = this.leftRowsCount;
                WallLimb1.LeftDia = this.leftDia;

                WallLimb1.StlGrade = this.StlGrade;
                WallLimb1.IfStiBar = this.ifStiBar;

                // 放样类型
                if (ty == (int)WallDetailType.Num2)
                {
                    // Under Num2, every limb 1 grip is moved by RebarLoftDir, using wallLoft1 and
                    // both axis vectors, before the limb redraws.
                    WallLimb1.DeType = WallDetailType.Num2;
                    for (int i = 0; i < WallLimb1.ConPts.Count; i++)
                    {
                        WallLimb1.ConPts[i] = SyteNix.GFunc.RebarLoftDir(WallLimb1.ConPts[i], (int)this.wallLoft1, AxV2, AxV1);
                    }
                }

                // The limb must be activated before notedist1 is read. Its first two entries
                // become mlg11 and mlg12, which are used only by the corner note.
                WallLimb1.Activate();

                double mlg11 = WallLimb1.notedist1[0];
                double mlg12 = WallLimb1.notedist1[1];

                if (ty == (int)WallDetailType.Num2)
                {
                    // The limb's first four lines are taken only under Num2; in the other branches
                    // they are skipped, and the cross's own outline stands in the drawing.
                    for (int i = 0; i < 4; i++)
                    {
                        Lines.Add(WallLimb1.Lines[i]);
                    }
                }

                for (int i = 4; i < WallLimb1.Lines.Count; i++)
                {
                    Lines.Add(WallLimb1.Lines[i]);
                }

                // All of limb 1's circles and texts are taken as they are; limb 2's circles are
                // filtered against these below.
                Circles.AddRange(WallLimb1.Circles);
                Texts.AddRange(WallLimb1.Texts);

                // 肢2
                DbPt pt01b = CP.Move(0, -b2 - b3);
                // Limb 2 is the whole vertical bar: from the bottom end (−b2 − b3) to the top end
                // (b1), h2 wide. b3 and b2 are its lists.
                pt01b = CyvaZa.GMath.PtRotate(CP, pt01b, Ang);
                DbPt pt02b = CP.Move(h2, -b2 - b3);
                pt02b = CyvaZa.GMath.PtRotate(CP, pt02b, Ang);
                DbPt pt03 = CP.Move(h2, b1);
                pt03 = CyvaZa.GMath.PtRotate(CP, pt03, Ang);
                DbPt pt04 = CP.Move(0, b1);
                pt04 = CyvaZa.GMath.PtRotate(CP, pt04, Ang);

                List<double> lt01 = new List<double>();
                List<double> lt02 = new List<double>();
                lt01.Add(b3);
                lt02.Add(b2);
                ExtEdgeMember_1 WallLimb2 = new ExtEdgeMember_1(pt01b, pt02b, pt03, pt04, this.scale, lt01, lt02, null, null);

                // Limb 2 uses the B spacings in its HSide slots.
                WallLimb2.HSideShortSpace = bSideShortSpace;
                WallLimb2.HSideLongSpace = bSideLongSpace;

                // The first corner of limb 2 is at the bottom end, so its left side takes the down
                // settings and its right side the up settings.
                WallLimb2.LeftCutVis = this.downCutVis;
                WallLimb2.LeftRowsCount = this.downRowsCount;
                WallLimb2.LeftDia = this.downDia;

                WallLimb2.RightCutVis = this.upCutVis;
                WallLimb2.RightRowsCount = this.upRowsCount;
                WallLimb2.RightDia = this.upDia;

                WallLimb2.StlGrade = this.StlGrade;
                WallLimb2.IfStiBar = this.ifStiBar;

                // 放样类型
                if (ty == (int)WallDetailType.Num2)
                {
                    WallLimb2.DeType = WallDetailType.Num2;
                    // Same lofting as limb 1, but driven by wallLoft2.
                    for (int i = 0; i < WallLimb2.ConPts.Count; i++)
                    {
                        WallLimb2.ConPts[i] = SyteNix.GFunc.RebarLoftDir(WallLimb2.ConPts[i], (int)this.wallLoft2, AxV2, AxV1);
                    }
                }

                WallLimb2.Activate();

                // These feed the corner note's down and up row distances.
                double mlg21 = WallLimb2.notedist1[0];
                double mlg22 = WallLimb2.notedist1[1];

                if (ty == (int)WallDetailType.Num2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Lines.Add(WallLimb2.Lines[i]);
                    }
                }

                for (int i = 4; i < WallLimb2.Lines.Count; i++)
                {
                    Lines.Add(WallLimb2.Lines[i]);
                }
                // Both limbs cover the core, so a limb 2 circle is kept only if IfContains finds
                // no limb 1 circle within 40 of it; otherwise bars there would be drawn twice.
                foreach (DbCircle tpC in WallLimb2.Circles)
                {
                    if (!CyvaZa.GMath.IfContains(tpC, WallLimb1.Circles, 40))
                        Circles.Add(tpC);
                }
                Texts.AddRange(WallLimb2.Texts);

                if (ty == (int)WallDetailType.Num2)
                {
                    // Num2 drops all texts and circles and keeps only solid-pen lines, which also
                    // removes the axis-pen outline drawn above.
                    Texts.Clear();
                    Circles.Clear();
                    for (int i = Lines.Count - 1; i >= 0; i--)
                    {
                        if (Lines[i].penIndex != (int)EPenStyle.SolidLine)
                        {
                            Lines.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    // The corner note is drawn only when the corner diameter differs from the
                    // unmarked default; equal values add nothing here.
                    if (corDia != defaultDia)
                    {
                        // Row distance plus a 50 × scale margin: 2 rows × 100 + 50 × 4 = 400.
                        double dist01 = corLeftRowsCount * mlg11 + 50 * scale;
                        // Each side of the core gets one outline edge offset by the row-based
                        // distance and two edges offset by the plain margin; their crossings
                        // enclose the bars counted for the note.
                        DbLine ln01 = CyvaZa.GMath.LineOffset(Lines[2], true, dist01);
                        DbLine ln02 = CyvaZa.GMath.LineOffset(Lines[1], true, 50 * scale);
                        DbLine ln03 = CyvaZa.GMath.LineOffset(Lines[2], true, 50 * scale);

                        dist01 = corUpRowsCount * mlg22 + 50 * scale;
                        DbLine ln04 = CyvaZa.GMath.LineOffset(Lines[1], true, dist01);
                        DbLine ln05 = CyvaZa.GMath.LineOffset(Lines[4], true, 50 * scale);
                        DbLine ln06 = CyvaZa.GMath.LineOffset(Lines[5], true, 50 * scale);

                        dist01 = corRightRowsCount * mlg12 + 50 * scale;
                        DbLine ln07 = CyvaZa.GMath.LineOffset(Lines[4], true, dist01);
                        DbLine ln08 = CyvaZa.GMath.LineOffset(Lines[7], true, 50 * scale);
                        DbLine ln09 = CyvaZa.GMath.LineOffset(Lines[8], true, 50 * scale);

                        dist01 = corDownRowsCount * mlg21 + 50 * scale;
                        DbLine ln10 = CyvaZa.GMath.LineOffset(Lines[7], true, dist01);
                        DbLine ln11 = CyvaZa.GMath.LineOffset(Lines[2], true, 50 * scale);
                        DbLine ln12 = CyvaZa.GMath.LineOffset(Lines[7], true, 50 * scale);

                        List<DbPt> pts = new List<DbPt>();
                        // Corners are the crossings of consecutive offset lines, and ln12 closes
                        // back to ln01. A crossing within 0.1 of a point already collected is
                        // skipped, while the first, fourth, seventh and tenth crossings are added
                        // unconditionally.
                        DbPt ptSR = CyvaZa.GMath.LineCrossPt(ln01, ln02); pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln02, ln03); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln03, ln04); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln04, ln05); pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln05, ln06); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln06, ln07); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln07, ln08); pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln08, ln09); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln09, ln10); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln10, ln11); pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln11, ln12); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);
                        ptSR = CyvaZa.GMath.LineCrossPt(ln12, ln01); if (!CyvaZa.GMath.IfContains(ptSR, pts, 0.1))    pts.Add(ptSR);

                        // Counts every merged circle whose centre lies inside the polygon,
                        // including circles from either limb.
                        int tpNum = 0;
                        foreach (DbCircle tpC in Circles)
                        {
                            if (CyvaZa.GMath.IfPtInPolygon(tpC.CPt, pts))
                            {
                                tpNum++;
                            }
                        }
                        // The label joins the count, the grade text and the diameter: 8 bars of
                        // diameter 25 give "8", then the grade text, then "25".
                        string steel = tpNum.ToString() + SyteNix.GFunc.SteelGrade((int)StlGrade) + corDia.ToString();
                        RebarNote rn = new RebarNote(pts, steel, 4);
                        // 30° is about 0.524 rad and 240° about 4.189 rad; for azimuths strictly
                        // between them, IfTop is turned off.
                        if (Ang > 30.0 / 180 * Math.PI && Ang < 240.0 / 180 * Math.PI)
                            rn.IfTop = false;
                        rn.IfCor = true;
                        rn.Activate();
                        Lines.AddRange(rn.Lines);
                        Texts.AddRange(rn.Texts);
                    }
                }
            }
            // Converts the six lengths back to entered units with truncation, so 803 at scale 4
            // gives 200. This runs after every branch, so the properties show unscaled values
            // after each Activate.
            this.b1 = (int)(this.b1 / this.scale);
            this.b2 = (int)(this.b2 / this.scale);
            this.b3 = (int)(this.b3 / this.scale);

            this.h1 = (int)(this.h1 / this.scale);
            this.h2 = (int)(this.h2 / this.scale);
            this.h3 = (int)(this.h3 / this.scale);
        }

        /// <summary>
        /// Builds a stretched copy and leaves this element unchanged. Selected grips move by (X, Y)
        /// and are then projected onto a guide line through their old position, so ConPts 0, 2, 4
        /// and 5 slide only along l01 and ConPts 1, 3, 6 and 7 only along l02.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbLine l01 = CyvaZa.GMath.ParaLine(new DbLine(this.ConPts[0], this.ConPts[5], (int)EPenStyle.Play_Axis), this.ConPts[1]);
            DbLine l02 = new DbLine(this.ConPts[2], CyvaZa.GMath.FootPt(l01, this.ConPts[2]), (int)EPenStyle.Play_Axis);

            DbLine l11 = CyvaZa.GMath.ParaLine(l01, this.ConPts[0]);
            DbLine l12 = CyvaZa.GMath.ParaLine(l01, this.ConPts[2]);
            DbLine l13 = CyvaZa.GMath.ParaLine(l01, this.ConPts[4]);
            DbLine l14 = CyvaZa.GMath.ParaLine(l01, this.ConPts[5]);

            DbLine l21 = CyvaZa.GMath.ParaLine(l02, this.ConPts[1]);
            DbLine l22 = CyvaZa.GMath.ParaLine(l02, this.ConPts[3]);
            DbLine l23 = CyvaZa.GMath.ParaLine(l02, this.ConPts[6]);
            DbLine l24 = CyvaZa.GMath.ParaLine(l02, this.ConPts[7]);

            // An unselected grip keeps its position. With Ang = 0, dragging ConPts[0] by (−50, 30)
            // keeps only the −50, so h1 grows by 50 drawing units.
            DbPt backPt1 = this.ConPts[0].Status == (int)DbPt.EStatus.Selected ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            DbPt backPt2 = this.ConPts[1].Status == (int)DbPt.EStatus.Selected ? this.ConPts[1].Move(X, Y) : this.ConPts[1];
            DbPt backPt3 = this.ConPts[2].Status == (int)DbPt.EStatus.Selected ? this.ConPts[2].Move(X, Y) : this.ConPts[2];
            DbPt backPt4 = this.ConPts[3].Status == (int)DbPt.EStatus.Selected ? this.ConPts[3].Move(X, Y) : this.ConPts[3];
            DbPt backPt5 = this.ConPts[4].Status == (int)DbPt.EStatus.Selected ? this.ConPts[4].Move(X, Y) : this.ConPts[4];
            DbPt backPt6 = this.ConPts[5].Status == (int)DbPt.EStatus.Selected ? this.ConPts[5].Move(X, Y) : this.ConPts[5];
            DbPt backPt7 = this.ConPts[6].Status == (int)DbPt.EStatus.Selected ? this.ConPts[6].Move(X, Y) : this.ConPts[6];
            DbPt backPt8 = this.ConPts[7].Status == (int)DbPt.EStatus.Selected ? this.ConPts[7].Move(X, Y) : this.ConPts[7];

            backPt1 = CyvaZa.GMath.FootPt(l11, backPt1);
            backPt2 = CyvaZa.GMath.FootPt(l21, backPt2);
            backPt3 = CyvaZa.GMath.FootPt(l12, backPt3);
            backPt4 = CyvaZa.GMath.FootPt(l22, backPt4);
            backPt5 = CyvaZa.GMath.FootPt(l13, backPt5);
            backPt6 = CyvaZa.GMath.FootPt(l14, backPt6);
            backPt7 = CyvaZa.GMath.FootPt(l23, backPt7);
            backPt8 = CyvaZa.GMath.FootPt(l24, backPt8);

            // The copy's grips are replaced, and Activate rebuilds its drawing and lengths from
            // them.
            DbElement ele = this.EleCopy(true);
            ele.ConPts[0] = backPt1;
            ele.ConPts[1] = backPt2;
            ele.ConPts[2] = backPt3;
            ele.ConPts[3] = backPt4;
            ele.ConPts[4] = backPt5;
            ele.ConPts[5] = backPt6;
            ele.ConPts[6] = backPt7;
            ele.ConPts[7] = backPt8;

            ele.Activate();
            return ele;
        }

        /// <summary>
        /// Rotates every grip about pt by ang, selected or not; Activate derives the new Ang from
        /// the rotated l01.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt backPt1 = this.ConPts[0].Rotate(pt, ang);
            DbPt backPt2 = this.ConPts[1].Rotate(pt, ang);
            DbPt backPt3 = this.ConPts[2].Rotate(pt, ang);
            DbPt backPt4 = this.ConPts[3].Rotate(pt, ang);
            DbPt backPt5 = this.ConPts[4].Rotate(pt, ang);
            DbPt backPt6 = this.ConPts[5].Rotate(pt, ang);
            DbPt backPt7 = this.ConPts[6].Rotate(pt, ang);
            DbPt backPt8 = this.ConPts[7].Rotate(pt, ang);

            DbElement ele = EleCopy(true);
            ele.ConPts[0] = backPt1;
            ele.ConPts[1] = backPt2;
            ele.ConPts[2] = backPt3;
            ele.ConPts[3] = backPt4;
            ele.ConPts[4] = backPt5;
            ele.ConPts[5] = backPt6;
            ele.ConPts[6] = backPt7;
            ele.ConPts[7] = backPt8;

            ele.Activate();
            return ele;
        }

        /// <summary>
        /// Mirrors every grip across line; the copy's axes, lengths and drawing are rebuilt from
        /// the mirrored points.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt backPt1 = this.ConPts[0].Mirror(line);
            DbPt backPt2 = this.ConPts[1].Mirror(line);
            DbPt backPt3 = this.ConPts[2].Mirror(line);
            DbPt backPt4 = this.ConPts[3].Mirror(line);
            DbPt backPt5 = this.ConPts[4].Mirror(line);
            DbPt backPt6 = this.ConPts[5].Mirror(line);
            DbPt backPt7 = this.ConPts[6].Mirror(line);
            DbPt backPt8 = this.ConPts[7].Mirror(line);

            DbElement ele = EleCopy(true);
            ele.ConPts[0] = backPt1;
            ele.ConPts[1] = backPt2;
            ele.ConPts[2] = backPt3;
            ele.ConPts[3] = backPt4;
            ele.ConPts[4] = backPt5;
            ele.ConPts[5] = backPt6;
            ele.ConPts[6] = backPt7;
            ele.ConPts[7] = backPt8;

            ele.Activate();
            return ele;
        }

        /// <summary>
        /// Uses the same axis-constrained projection as BackDbEle_s, but writes the grips back into
        /// this element and redraws it in place.
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            DbLine l01 = CyvaZa.GMath.ParaLine(new DbLine(this.ConPts[0], this.ConPts[5], (int)EPenStyle.Play_Axis), this.ConPts[1]);
            DbLine l02 = new DbLine(this.ConPts[2], CyvaZa.GMath.FootPt(l01, this.ConPts[2]), (int)EPenStyle.Play_Axis);

            DbLine l11 = CyvaZa.GMath.ParaLine(l01, this.ConPts[0]);
            DbLine l12 = CyvaZa.GMath.ParaLine(l01, this.ConPts[2]);
            DbLine l13 = CyvaZa.GMath.ParaLine(l01, this.ConPts[4]);
            DbLine l14 = CyvaZa.GMath.ParaLine(l01, this.ConPts[5]);

            DbLine l21 = CyvaZa.GMath.ParaLine(l02, this.ConPts[1]);
            DbLine l22 = CyvaZa.GMath.ParaLine(l02, this.ConPts[3]);
            DbLine l23 = CyvaZa.GMath.ParaLine(l02, this.ConPts[6]);
            DbLine l24 = CyvaZa.GMath.ParaLine(l02, this.ConPts[7]);

            DbPt backPt1 = this.ConPts[0].Status == (int)DbPt.EStatus.Selected ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            DbPt backPt2 = this.ConPts[1].Status == (int)DbPt.EStatus.Selected ? this.ConPts[1].Move(X, Y) : this.ConPts[1];
            DbPt backPt3 = this.ConPts[2].Status == (int)DbPt.EStatus.Selected ? this.ConPts[2].Move(X, Y) : this.ConPts[2];
            DbPt backPt4 = this.ConPts[3].Status == (int)DbPt.EStatus.Selected ? this.ConPts[3].Move(X, Y) : this.ConPts[3];
            DbPt backPt5 = this.ConPts[4].Status == (int)DbPt.EStatus.Selected ? this.ConPts[4].Move(X, Y) : this.ConPts[4];
            DbPt backPt6 = this.ConPts[5].Status == (int)DbPt.EStatus.Selected ? this.ConPts[5].Move(X, Y) : this.ConPts[5];
            DbPt backPt7 = this.ConPts[6].Status == (int)DbPt.EStatus.Selected ? this.ConPts[6].Move(X, Y) : this.ConPts[6];
            DbPt backPt8 = this.ConPts[7].Status == (int)DbPt.EStatus.Selected ? this.ConPts[7].Move(X, Y) : this.ConPts[7];

            backPt1 = CyvaZa.GMath.FootPt(l11, backPt1);
            backPt2 = CyvaZa.GMath.FootPt(l21, backPt2);
            backPt3 = CyvaZa.GMath.FootPt(l12, backPt3);
            backPt4 = CyvaZa.GMath.FootPt(l22, backPt4);
            backPt5 = CyvaZa.GMath.FootPt(l13, backPt5);
            backPt6 = CyvaZa.GMath.FootPt(l14, backPt6);
            backPt7 = CyvaZa.GMath.FootPt(l23, backPt7);
            backPt8 = CyvaZa.GMath.FootPt(l24, backPt8);

            this.ConPts[0] = backPt1;
            this.ConPts[1] = backPt2;
            this.ConPts[2] = backPt3;
            this.ConPts[3] = backPt4;
            this.ConPts[4] = backPt5;
            this.ConPts[5] = backPt6;
            this.ConPts[6] = backPt7;
            this.ConPts[7] = backPt8;
            // Redraws from the moved grips, which also recomputes b1 to h3 and re-centres the
            // grips on their edges.
            this.Activate();
        }

        public override void EleTips(out string str1, out string str2)
        {
            // Returns the element's display name; no second line is supplied.
            str1 = "十字形边缘构件";
            str2 = null;
        }

        #endregion
    }
}
