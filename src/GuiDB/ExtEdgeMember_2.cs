/*
 * Models an L-shaped wall edge member that is defined by six grip points and turned into drawing
 * primitives. ConPts holds one grip at the midpoint of each of the six outline edges. Activate
 * measures the four leg sizes from those grips, redraws the outline and snaps the grips back to
 * edge midpoints. Then, depending on DeType, it either fills the shape with a hatch or hands the
 * rebar layout of each leg to an ExtEdgeMember_1 and merges that sub-element's lines, circles and
 * texts. Most setters and the stretch, rotate and mirror methods end by calling Activate, so edits
 * rebuild the drawing from ConPts. DataSave and DataLoad write and read the fields in one fixed
 * order under a version number.
 */
using System;
using System.Collections.Generic;
using SyteNix;
using CyvaZa;
using System.ComponentModel;

namespace GuiDB
{
    /// <summary>
    /// L形边缘构件
    /// </summary>
    [Serializable]
    public class ExtEdgeMember_2 : DbElement
    {
        #region 成员变量

        /// <summary>
        /// 编号
        /// </summary>
        string numName = "xxxx";
        /// <summary>
        /// 放大系数
        /// </summary>
        double scale = 4;
        /// <summary>
        /// 钢筋级别
        /// </summary>
        SteelGrade stlGrade = SteelGrade.Num2;
        /// <summary>
        /// B1边长度
        /// </summary>
        int b1;
        /// <summary>
        /// B2边长度
        /// </summary>
        int b2;
        /// <summary>
        /// H1边长度
        /// </summary>
        int h1;
        /// <summary>
        /// H2边长度
        /// </summary>
        int h2;
        /// <summary>
        /// H1断线可见性
        /// </summary>
        bool downCutVis = false;
        /// <summary>
        /// H2断线可见性
        /// </summary>
        bool rightCutVis = false;

        /// <summary>
        /// When set, this flag is passed to both leg sub-elements as their IfStiBar. Nothing else
        /// in this class reads it.
        /// </summary>
        bool ifStiBar = false;
        /// <summary>
        /// 缺省纵筋直径
        /// </summary>
        int defaultDia;
        /// <summary>
        /// 下端原位纵筋排数
        /// </summary>
        int downRowsCount;
        /// <summary>
        /// 下端原位纵筋直径
        /// </summary>
        int downDia;
        /// <summary>
        /// 右端原位纵筋排数
        /// </summary>
        int rightRowsCount;
        /// <summary>
        /// 右端原位纵筋直径
        /// </summary>
        int rightDia;
        /// <summary>
        /// 角部下侧原位纵筋排数
        /// </summary>
        int corDownRowsCount;
        /// <summary>
        /// 角部右侧原位纵筋排数
        /// </summary>
        int corRightRowsCount;
        /// <summary>
        /// 角部原位纵筋直径
        /// </summary>
        int corDia;

        /// <summary>
        /// Maximum bar spacings, each defaulting to 200. The two H values go to the first leg
        /// sub-element. The two B values fill the second leg's HSideShortSpace and HSideLongSpace.
        /// </summary>
        double hSideShortSpace = 200;
        double hSideLongSpace = 200;
        double bSideShortSpace = 200;
        double bSideLongSpace = 200;

        /// <summary>
        /// 纵筋配筋率
        /// </summary>
        double longRebarRatio;
        /// <summary>
        /// 箍筋体配箍率
        /// </summary>
        double hoopRebarRatio;


        /// <summary>
        /// Chooses the drawing mode in Activate. 1 fills the outline with a hatch. 2 keeps only
        /// pen-26 lines from both legs. Any other value draws full rebar detail with the optional
        /// corner note.
        /// </summary>
        WallDetailType deType = WallDetailType.Num0;

        /// <summary>
        /// Passed as an int to GFunc.RebarLoftDir for the first leg's grips, and only when DeType
        /// is 2.
        /// </summary>
        WallRebarLoftType wallLoft1 = WallRebarLoftType.Num0;
        /// <summary>
        /// Same as wallLoft1, but for the second leg's grips.
        /// </summary>
        WallRebarLoftType wallLoft2 = WallRebarLoftType.Num1;

        #endregion

        #region 属性

        /// <summary>
        /// 编号
        /// </summary>
        [Category("字符数据"),
        DisplayName("编号:"),
        Description("构件编号"),
        ReadOnly(false)]
        public string NumName { get => numName; set => numName = value; }

        /// <summary>
        /// 放大系数
        /// </summary>
        [Category("字符数据"),
        DisplayName("放大系数:"),
        Description("绘图放大系数"),
        ReadOnly(false)]
        public double Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
                // Changing the scale moves no grips. Activate divides the same measured grip
                // distances by the new value, so a 1200-unit leg gives H1 300 at scale 4 and 150
                // at scale 8. The 60×scale and 50×scale offsets in Activate also change.
                Activate();
            }
        }

        /// <summary>
        /// 钢筋级别
        /// </summary>
        [Category("几何数据"),
        DisplayName("钢筋等级:"),
        Description("钢筋等级"),
        ReadOnly(false),
         TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get => stlGrade;
            set
            {
                stlGrade = value;
                Activate();
            }
        }

        /// <summary>
        /// B1边长度
        /// </summary>
        [Category("字符数据"),
        DisplayName("B1:"),
        Description("B1边长度"),
        ReadOnly(true)]
        public int B1 { get => b1; set => b1 = value; }
        /// <summary>
        /// B2边长度
        /// </summary>
        [Category("字符数据"),
        DisplayName("B2:"),
        Description("B2边长度"),
        ReadOnly(true)]
        public int B2 { get => b2; set => b2 = value; }
        /// <summary>
        /// H1边长度
        /// </summary>
        [Category("字符数据"),
        DisplayName("H1:"),
        Description("H1边长度"),
        ReadOnly(true)]
        public int H1 { get => h1; set => h1 = value; }
        /// <summary>
        /// H2边长度
        /// </summary>
        [Category("字符数据"),
        DisplayName("H2:"),
        Description("H2边长度"),
        ReadOnly(true)]
        public int H2 { get => h2; set => h2 = value; }
        //切割线
        /// <summary>
        /// 指定H1断线可见性
        /// </summary>
        [Category("字符数据"),
        DisplayName("下端剖断线可见:"),
        Description("下端剖断线可见"),
        ReadOnly(false),]
        public bool DownCutVis
        {
            get => downCutVis;
            set
            {
                // Becomes the second leg's LeftCutVis.
                downCutVis = value;
                Activate();
            }
        }
        /// <summary>
        /// 指定H2断线可见性
        /// </summary>
        [Category("字符数据"),
        DisplayName("右端剖断线可见:"),
        Description("右端剖断线可见"),
        ReadOnly(false),]
        public bool RightCutVis
        {
            get => rightCutVis;
            set
            {
                // Becomes the first leg's RightCutVis.
                rightCutVis = value;
                Activate();
            }
        }
        [Category("字符数据"),
        DisplayName("是否采用箍筋:"),
        Description("采用箍筋或全为拉钩"),
        ReadOnly(false),]
        public bool IfStiBar
        {
            get => ifStiBar;
            set
            {
                ifStiBar = value;
                Activate();
            }
        }
        /// <summary>
        /// 未注明纵筋直径
        /// </summary>
        [Category("字符数据"),
        DisplayName("未注明纵筋直径:"),
        Description("未注明纵筋直径"),
        ReadOnly(false),]
        public int DefaultfDia
        {
            // In the detailed mode this value is only compared with CorDia: the corner note is
            // drawn when the two differ.
            get => defaultDia;
            set
            {
                defaultDia = value;
                Activate();
            }
        }
        /// <summary>
        /// 下端原位纵筋排数
        /// </summary>
        [Category("字符数据"),
        DisplayName("下端原位纵筋排数:"),
        Description("下端原位纵筋排数"),
        ReadOnly(false),]
        public int DownRowsCount
        {
            get => downRowsCount;
            set
            {
                // Becomes the second leg's LeftRowsCount.
                downRowsCount = value;
                Activate();
            }
        }
        /// <summary>
        /// 下端原位纵筋直径
        /// </summary>
        [Category("字符数据"),
        DisplayName("下端原位纵筋直径:"),
        Description("下端原位纵筋直径"),
        ReadOnly(false),]
        public int DownDia
        {
            get => downDia;
            set
            {
                // Becomes the second leg's LeftDia.
                downDia = value;
                Activate();
            }
        }
        /// <summary>
        /// 右端原位纵筋排数
        /// </summary>
        [Category("字符数据"),
        DisplayName("右端原位纵筋排数:"),
        Description("右端原位纵筋排数"),
        ReadOnly(false),]
        public int RightRowsCount
        {
            get => rightRowsCount;
            set
            {
                // Becomes the first leg's RightRowsCount.
                rightRowsCount = value;
                Activate();
            }
        }
        /// <summary>
        /// 右端原位纵筋直径
        /// </summary>
        [Category("字符数据"),
        DisplayName("右端原位纵筋直径:"),
        Description("右端原位纵筋直径"),
        ReadOnly(false),]
        public int RightDia
        {
            get => rightDia;
            set
            {
                // Becomes the first leg's RightDia.
                rightDia = value;
                Activate();
            }
        }
        /// <summary>
        /// 角筋下侧原位纵筋排数
        /// </summary>
        [Category("字符数据"),
        DisplayName("角筋下侧原位纵筋排数:"),
        Description("角筋下侧原位纵筋排数"),
        ReadOnly(false),]
        public int CorDownRowsCount
        {
            get => corDownRowsCount;
            set
            {
                // When above zero, this widens the corner note region. The offset from edge 3
                // becomes this count times the second leg's notedist1[0] plus 50×scale.
                corDownRowsCount = value;
                Activate();
            }
        }
        /// <summary>
        /// 角筋右侧原位纵筋排数
        /// </summary>
        [Category("字符数据"),
        DisplayName("角筋右侧原位纵筋排数:"),
        Description("角筋右侧原位纵筋排数"),
        ReadOnly(false),]
        public int CorRightRowsCount
        {
            get => corRightRowsCount;
            set
            {
                // When above zero, the offset from edge 4 becomes this count times the first leg's
                // notedist1[0] plus 50×scale.
                corRightRowsCount = value;
                Activate();
            }
        }
        /// <summary>
        /// 角筋原位纵筋直径
        /// </summary>
        [Category("字符数据"),
        DisplayName("角筋原位纵筋直径:"),
        Description("角筋原位纵筋直径"),
        ReadOnly(false),]
        public int CorDia
        {
            get => corDia;
            set
            {
                // Appears in the corner note text. The note is drawn only when this differs from
                // DefaultfDia.
                corDia = value;
                Activate();
            }
        }
        /// <summary>
        /// The H-side spacings are copied to the first leg sub-element.
        /// </summary>
        [Category("字符数据"),
        DisplayName("H边短向纵筋最大间距:"),
        Description("H边短向纵筋最大间距"),
        ReadOnly(false),]
        public double HSideShortSpace
        {
            get => hSideShortSpace;
            set
            {
                hSideShortSpace = value;
                Activate();
            }
        }
        [Category("字符数据"),
        DisplayName("H边长向纵筋最大间距:"),
        Description("H边长向纵筋最大间距"),
        ReadOnly(false),]
        public double HSideLongSpace
        {
            get => hSideLongSpace;
            set
            {
                hSideLongSpace = value;
                Activate();
            }
        }
        /// <summary>
        /// The B-side spacings are copied into the second leg's HSideShortSpace and HSideLongSpace.
        /// </summary>
        [Category("字符数据"),
        DisplayName("B边短向纵筋最大间距:"),
        Description("B边短向纵筋最大间距"),
        ReadOnly(false),]
        public double BSideShortSpace
        {
            get => bSideShortSpace;
            set
            {
                bSideShortSpace = value;
                Activate();
            }
        }
        [Category("字符数据"),
        DisplayName("B边长向纵筋最大间距:"),
        Description("B边长向纵筋最大间距"),
        ReadOnly(false),]
        public double BSideLongSpace
        {
            get => bSideLongSpace;
            set
            {
                bSideLongSpace = value;
                Activate();
            }
        }
        /// <summary>
        /// 纵筋配筋率
        /// </summary>
        [Category("字符数据"),
        DisplayName("纵筋配筋率:"),
        Description("纵筋配筋率"),
        ReadOnly(true),]
        public double LongRebarRatio { get => longRebarRatio; set => longRebarRatio = value; }
        /// <summary>
        /// 箍筋体积配箍率
        /// </summary>
        [Category("字符数据"),
        DisplayName("箍筋体积配箍率:"),
        Description("箍筋体积配箍率"),
        ReadOnly(true),]
        public double HoopRebarRatio { get => hoopRebarRatio; set => hoopRebarRatio = value; }
        #endregion

        #region

        [Category("几何数据"),
        DisplayName("大样类型:"),
        Description("大样类型"),
        ReadOnly(false),]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallDetailType DeType
        {
            get => deType;
            set
            {
                deType = value;
                Activate();
            }
        }


        [Category("几何数据"),
        DisplayName("墙肢1放样方式:"),
        Description("墙肢1放样方式"),
        ReadOnly(false),]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft1
        {
            get => wallLoft1;
            set
            {
                wallLoft1 = value;
                Activate();
            }
        }

        [Category("几何数据"),
        DisplayName("墙肢2放样方式:"),
        Description("墙肢2放样方式"),
        ReadOnly(false),]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft2
        {
            get => wallLoft2;
            set
            {
                wallLoft2 = value;
                Activate();
            }
        }

        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExtEdgeMember_2()
        {
            // This constructor adds no grips. Activate and the edit methods read ConPts[0] to
            // ConPts[5], so those six points must be present before they run.
            UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="B01"></param>
        /// <param name="B02"></param>
        /// <param name="H01"></param>
        /// <param name="H02"></param>
        /// <param name="ScaleNum"></param>
        public ExtEdgeMember_2(DbPt pt, int B01, int B02, int H01, int H02, double ScaleNum = 4)
        {
            // The scaled lengths overwrite the parameters, so every grip offset below is in
            // drawing units. For example, B01=100, B02=200, H01=300, H02=400 at scale 4 become
            // 400, 800, 1200 and 1600. The int cast truncates any fraction.
            UniqueId = Guid.NewGuid().ToString();
            scale = ScaleNum;
            B01 = (int)(B01 * scale);
            B02 = (int)(B02 * scale);
            H01 = (int)(H01 * scale);
            H02 = (int)(H02 * scale);
            // Grips go at the midpoint of each outline edge, with pt as the outer corner between
            // edges 0 and 1. Integer division applies: -(400+800)/2 is -600, so pt1 is pt moved by
            // (0, -600).
            DbPt pt1 = pt.Move(0, -(B01 + B02) / 2);
            ConPts.Add(pt1);
            // (1200+1600)/2 puts grip 1 at x 1400 on the top edge.
            DbPt pt2 = pt.Move((H01 + H02) / 2, 0);
            ConPts.Add(pt2);
            // This becomes ConPts[2]: the far end of the top leg at x 2800, halfway down B01 at y
            // -200.
            DbPt pt3 = pt.Move(H01 + H02, -B01 / 2);
            ConPts.Add(pt3);
            // Operator precedence makes this H01 + H02/2 = 2000. That is the middle of inner edge
            // 3, which runs from x 1200 to 2800 at y -400.
            DbPt pt4 = pt.Move(H01 + H02 / 2, -B01);
            ConPts.Add(pt4);
            // Middle of inner edge 4, which runs at x 1200 from y -400 down to -1200, so y is
            // -800.
            DbPt pt5 = pt.Move(H01, -B01 - B02 / 2);
            ConPts.Add(pt5);
            // Middle of the bottom edge 5, at (600, -1200). Activate is not called here, so Lines
            // stays empty until a caller runs it.
            DbPt pt6 = pt.Move(H01 / 2, -B01 - B02);
            ConPts.Add(pt6);
        }
        #endregion

        #region 重写父类的方法

        /// <summary>
        /// 返回图元数据字节
        /// </summary>
        /// <returns></returns>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            // The type name is written first. DataLoad starts at the version number, so the stream
            // must already be past this string when DataLoad is called.
            binaryWriter.Write(this.GetType().ToString());
            // Version 1 means the three enum fields at the end are present. DataLoad must read the
            // fields in exactly this order.
            binaryWriter.Write(1);
            // Base element data goes before the member fields, matching where DataLoad calls
            // PubLoad.
            PubSave(binaryWriter);
            binaryWriter.Write(numName);
            binaryWriter.Write(scale);
            binaryWriter.Write((int)stlGrade);
            binaryWriter.Write(b1);
            binaryWriter.Write(b2);
            binaryWriter.Write(h1);
            binaryWriter.Write(h2);
            binaryWriter.Write(downCutVis);
            binaryWriter.Write(rightCutVis);
            binaryWriter.Write(ifStiBar);
            binaryWriter.Write(defaultDia);
            binaryWriter.Write(downRowsCount);
            binaryWriter.Write(downDia);
            binaryWriter.Write(rightRowsCount);
            binaryWriter.Write(rightDia);
            binaryWriter.Write(corDownRowsCount);
            binaryWriter.Write(corRightRowsCount);
            binaryWriter.Write(corDia);
            binaryWriter.Write(hSideShortSpace);
            binaryWriter.Write(hSideLongSpace);
            binaryWriter.Write(bSideShortSpace);
            binaryWriter.Write(bSideLongSpace);
            // The two ratios are only saved and loaded; nothing in this class computes them.
            binaryWriter.Write(longRebarRatio);
            binaryWriter.Write(hoopRebarRatio);
            binaryWriter.Write((int)deType);
            binaryWriter.Write((int)wallLoft1);
            binaryWriter.Write((int)wallLoft2);
        }
        /// <summary>
        /// 提取图元数据字节
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(System.IO.BinaryReader binaryReader)
        {
            // Versions 0 and 1 share every field up to hoopRebarRatio. Any other version reads
            // nothing more and leaves every field unchanged.
            int version = binaryReader.ReadInt32();
            if (version == 0 || version == 1)
            {
                PubLoad(binaryReader);
                numName = binaryReader.ReadString();
                scale = binaryReader.ReadDouble();
                stlGrade = (SteelGrade)binaryReader.ReadInt32();
                b1 = binaryReader.ReadInt32();
                b2 = binaryReader.ReadInt32();
                h1 = binaryReader.ReadInt32();
                h2 = binaryReader.ReadInt32();
                downCutVis = binaryReader.ReadBoolean();
                rightCutVis = binaryReader.ReadBoolean();
                ifStiBar = binaryReader.ReadBoolean();
                defaultDia = binaryReader.ReadInt32();
                downRowsCount = binaryReader.ReadInt32();
                downDia = binaryReader.ReadInt32();
                rightRowsCount = binaryReader.ReadInt32();
                rightDia = binaryReader.ReadInt32();
                corDownRowsCount = binaryReader.ReadInt32();
                corRightRowsCount = binaryReader.ReadInt32();
                corDia = binaryReader.ReadInt32();
                hSideShortSpace = binaryReader.ReadDouble();
                hSideLongSpace = binaryReader.ReadDouble();
                bSideShortSpace = binaryReader.ReadDouble();
                bSideLongSpace = binaryReader.ReadDouble();
                longRebarRatio = binaryReader.ReadDouble();
                hoopRebarRatio = binaryReader.ReadDouble();
                // Version 0 data lacks these three values, so deType, wallLoft1 and wallLoft2 keep
                // their current values (Num0, Num0 and Num1 on a new object).
                if (version == 1)
                {
                    deType = (WallDetailType)binaryReader.ReadInt32();
                    wallLoft1 = (WallRebarLoftType)binaryReader.ReadInt32();
                    wallLoft2 = (WallRebarLoftType)binaryReader.ReadInt32();
                }
            }
        }
        /// <summary>
        /// 图元更新
        /// </summary>
        public override void Activate()
        {
            // Every primitive is rebuilt from ConPts on each call, so the old ones are cleared
            // first.
            Lines.Clear();
            Circles.Clear();
            Texts.Clear();
            Hatchs.Clear();
            // Compared with 1 and 2 below; any other value takes the full detailing path.
            int concreteType = (int)deType;
            //截取边
            DbPt ptCent1 = new DbPt((ConPts[1].X + ConPts[3].X) / 2, (ConPts[1].Y + ConPts[3].Y) / 2);
            Vector vec1 = new Vector(ptCent1, ConPts[2]);
            DbLine line1 = new DbLine(ConPts[3], ConPts[3] + vec1, 9);
            // vec2 runs from grip 5 to the midpoint of grips 0 and 4, parallel to edge 0, and
            // line2 through grip 4 is inner edge 4. In the example, (600,-1200) to (600,-700)
            // gives vec2 (0,500) and line2 at x 1200.
            DbPt ptCent2 = new DbPt((ConPts[0].X + ConPts[4].X) / 2, (ConPts[0].Y + ConPts[4].Y) / 2);
            Vector vec2 = new Vector(ConPts[5], ptCent2);
            DbLine line2 = new DbLine(ConPts[4], ConPts[4] + vec2, 9);
            // These are direction vectors for the loft step, each 60×scale long (240 at scale 4).
            // vec1 is kept when its X is negative and reversed otherwise; vec2 is chosen the same
            // way by its Y.
            Vector vecTem1 = vec1.X < 0 ? vec1 : vec1.Reverse();
            vecTem1 = vecTem1.Standard() * 60 * scale;
            Vector vecTem2 = vec2.Y < 0 ? vec2 : vec2.Reverse();
            vecTem2 = vecTem2.Standard() * 60 * scale;

            // Leg sizes are the grips' distances to the two inner-edge lines, still in drawing
            // units. In the example these give b1 = 400, b2 = 800, h1 = 1200 and h2 = 1600.
            this.b1 = (int)Math.Round(GMath.Distance(line1, ConPts[1]));
            this.b2 = (int)Math.Round(GMath.Distance(line1, ConPts[5]));
            h1 = (int)Math.Round(GMath.Distance(line2, ConPts[0]));
            this.h2 = (int)Math.Round(GMath.Distance(line2, ConPts[2]));
            // Ang, the azimuth of line1, is used to rotate every locally built point about
            // crossPt, so the member can lie at any angle.
            Ang = GMath.LineAzimuth(line1.ptSt, line1.ptEnd);

            // crossPt, where the two inner edges meet, is the local origin. Local x measures the h
            // sizes and local y the b sizes.
            DbPt crossPt = GMath.LineCrossPt(line1, line2);
            // The element area is centred on the inner corner and uses the larger of the two
            // overall extents.
            this.EleArea = new DbEleArea(crossPt, Math.Max(h1 + h2, b1 + b2));
            //下端轮廓
            DbPt p1 = crossPt.Move(-h1, -b2);
            p1 = GMath.PtRotate(crossPt, p1, Ang);
            DbPt p2 = crossPt.Move(-h1, b1);
            p2 = GMath.PtRotate(crossPt, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 9));
            //长向边线
            p1 = crossPt.Move(-h1, b1);
            p1 = GMath.PtRotate(crossPt, p1, Ang);
            p2 = crossPt.Move(h2, b1);
            p2 = GMath.PtRotate(crossPt, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 9));
            //短边1
            p1 = crossPt.Move(h2, b1);
            p1 = GMath.PtRotate(crossPt, p1, Ang);
            p2 = crossPt.Move(h2, 0);
            p2 = GMath.PtRotate(crossPt, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 9));
            //短边2
            p1 = crossPt.Move(h2, 0);
            p1 = GMath.PtRotate(crossPt, p1, Ang);
            p2 = crossPt.Move(0, 0);
            p2 = GMath.PtRotate(crossPt, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 9));
            //长边2
            p1 = crossPt.Move(0, 0);
            p1 = GMath.PtRotate(crossPt, p1, Ang);
            p2 = crossPt.Move(0, -b2);
            p2 = GMath.PtRotate(crossPt, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 9));
            //上端轮廓
            p1 = crossPt.Move(0, -b2);
            p1 = GMath.PtRotate(crossPt, p1, Ang);
            p2 = crossPt.Move(-h1, -b2);
            p2 = GMath.PtRotate(crossPt, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 9));

            // Grips are snapped back onto the edge midpoints. After any edit each grip sits on its
            // own edge again, so the next Activate measures consistent distances.
            ConPts[0] = Lines[0].ptMid;
            ConPts[1] = Lines[1].ptMid;
            ConPts[2] = Lines[2].ptMid;
            ConPts[3] = Lines[3].ptMid;
            ConPts[4] = Lines[4].ptMid;
            ConPts[5] = Lines[5].ptMid;
            //判断墙肢配筋图
            if (concreteType == 1)
            {
                // The start points of the six closed edges are the L's vertices in order, and they
                // form the hatch boundary.
                List<DbPt> pts = new List<DbPt>();
                for (int i = 0; i < this.Lines.Count; i++)
                {
                    pts.Add(this.Lines[i].ptSt);
                }
                this.Hatchs.Add(new DbHatch(pts, 0, 25));
            }
            else
            {
                //左下部

                DbPt p11 = crossPt.Move(-h1, b1); //下侧外边线
                p11 = GMath.PtRotate(crossPt, p11, Ang);
                DbPt p22 = crossPt.Move(-h1, 0); //左侧外边线
                p22 = GMath.PtRotate(crossPt, p22, Ang);
                DbPt p33 = crossPt.Move(h2, 0);  //左侧内边线
                p33 = GMath.PtRotate(crossPt, p33, Ang);
                DbPt p44 = crossPt.Move(h2, b1);  //下侧内边线
                p44 = GMath.PtRotate(crossPt, p44, Ang);
                // The first leg sub-element covers the rectangle from x -h1 to h2 and y 0 to b1,
                // including the corner square. Its note lists start with offset 0 and length h1.
                List<double> notePro1 = new List<double>();
                List<double> notedist1 = new List<double>();
                notePro1.Add(0);
                notedist1.Add(h1);
                ExtEdgeMember_1 extEdgeMember = new ExtEdgeMember_1(p11, p22, p33, p44, scale, notePro1, notedist1, null, null);
                // The H-side spacings and the right-end cut line, row count and diameter go to
                // this leg, along with the grade and stirrup flag. The down-end values go to the
                // second leg instead.
                extEdgeMember.HSideShortSpace = hSideShortSpace;
                extEdgeMember.HSideLongSpace = hSideLongSpace;
                //右断线可见性
                extEdgeMember.RightCutVis = rightCutVis;
                //右原位筋排数
                extEdgeMember.RightRowsCount = rightRowsCount;
                //右原位筋直径
                extEdgeMember.RightDia = RightDia;
                //钢筋级别
                extEdgeMember.StlGrade = StlGrade;
                extEdgeMember.IfStiBar = ifStiBar;
                // In mode 2 the sub-element is switched to Num2. Each of its grips is passed
                // through GFunc.RebarLoftDir with wallLoft1 and the two 60×scale vectors before it
                // is activated.
                if (concreteType == 2)
                {
                    extEdgeMember.DeType = WallDetailType.Num2;
                    for (int j = 0; j < extEdgeMember.ConPts.Count; j++)
                    {
                        extEdgeMember.ConPts[j] = SyteNix.GFunc.RebarLoftDir(extEdgeMember.ConPts[j], (int)wallLoft1, vecTem1, vecTem2);
                    }
                }
                // The sub-element must be activated before its Lines, Circles, Texts and notedist1
                // are read.
                extEdgeMember.Activate();
                // pro1 is this leg's first notedist1 value after Activate. It sizes the corner
                // note region when corRightRowsCount is above zero.
                double pro1 = extEdgeMember.notedist1[0];
                // The sub-element's first four lines are copied only in mode 2; otherwise only its
                // lines from index 4 on are merged.
                if ((concreteType == 2))
                {
                    for (int i = 0; i < (4); i++)
                    {
                        this.Lines.Add(extEdgeMember.Lines[i]);
                    }
                }
                for (int i = (4); i < extEdgeMember.Lines.Count; i++)
                {
                    this.Lines.Add(extEdgeMember.Lines[i]);
                }
                this.Circles.AddRange(extEdgeMember.Circles);
                this.Texts.AddRange(extEdgeMember.Texts);

                //右下部
                DbPt p111 = crossPt.Move(-h1, -b2); //下侧外边线
                p111 = GMath.PtRotate(crossPt, p111, Ang);
                DbPt p222 = crossPt.Move(0, -b2); //左侧外边线
                p222 = GMath.PtRotate(crossPt, p222, Ang);
                DbPt p333 = crossPt.Move(0, b1);  //左侧内边线
                p333 = GMath.PtRotate(crossPt, p333, Ang);
                DbPt p444 = crossPt.Move(-h1, b1);  //下侧内边线
                p444 = GMath.PtRotate(crossPt, p444, Ang);
                // The second leg sub-element covers x -h1 to 0 and y -b2 to b1: the vertical leg
                // plus the same corner square as the first leg. Its notes start at b2 with length
                // b1.
                List<double> notePro2 = new List<double>();
                List<double> notedist2 = new List<double>();
                notePro2.Add(b2);
                notedist2.Add(b1);
                ExtEdgeMember_1 extEdgeMember1 = new ExtEdgeMember_1(p111, p222, p333, p444, scale, notePro2, notedist2, null, null);
                // The B-side spacings fill this leg's HSide properties. The down-end cut line, row
                // count and diameter become its left-end values.
                extEdgeMember1.HSideShortSpace = bSideShortSpace;
                extEdgeMember1.HSideLongSpace = bSideLongSpace;
                //下断线可见性
                extEdgeMember1.LeftCutVis = downCutVis;
                //下原位筋排数
                extEdgeMember1.LeftRowsCount = downRowsCount;
                extEdgeMember1.LeftDia = downDia;
                //钢筋级别
                extEdgeMember1.StlGrade = StlGrade;
                extEdgeMember1.IfStiBar = ifStiBar;
                // Same loft treatment as the first leg, using wallLoft2.
                if (concreteType == 2)
                {
                    extEdgeMember1.DeType = WallDetailType.Num2;
                    for (int j = 0; j < extEdgeMember1.ConPts.Count; j++)
                    {
                        extEdgeMember1.ConPts[j] = SyteNix.GFunc.RebarLoftDir(extEdgeMember1.ConPts[j], (int)wallLoft2, vecTem1, vecTem2);
                    }

                }
                extEdgeMember1.Activate();
                // pro2 sizes the corner note region when corDownRowsCount is above zero.
                double pro2 = extEdgeMember1.notedist1[0];
                if ((concreteType == 2))
                {
                    for (int i = 0; i < (4); i++)
                    {
                        this.Lines.Add(extEdgeMember1.Lines[i]);
                    }
                }
                for (int i = (4); i < extEdgeMember1.Lines.Count; i++)
                {
                    this.Lines.Add(extEdgeMember1.Lines[i]);
                }
                // Both sub-elements draw bars in the shared corner square. A second-leg circle is
                // skipped when GMath.IfContains finds it among the first leg's circles with
                // tolerance 40. Texts are merged without this check.
                foreach (DbCircle item in extEdgeMember1.Circles)
                {
                    if (!GMath.IfContains(item, extEdgeMember.Circles, 40))
                    {
                        this.Circles.Add(item);
                    }
                }
                this.Texts.AddRange(extEdgeMember1.Texts);

                // Mode 2 keeps no texts or circles. It walks backward, so removals do not shift
                // indexes still to be visited, and drops every line whose penIndex is not 26,
                // whatever its source.
                if (concreteType == 2)
                {
                    this.Texts.Clear();
                    this.Circles.Clear();
                    for (int i = this.Lines.Count - 1; i >= 0; i--)
                    {
                        if (this.Lines[i].penIndex != 26)
                        {
                            this.Lines.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    if (corDia != defaultDia)  //绘制角部配筋
                    {

                        // Lines[0] to Lines[5] are still the outline edges here, because the
                        // sub-element lines were appended after them. Each edge is offset inward
                        // by 50×scale (200 at scale 4), except that edges 4 and 3 may take a
                        // row-based offset.
                        DbLine line3 = GMath.LineOffset(this.Lines[0], true, 50 * scale);
                        DbLine line4 = GMath.LineOffset(this.Lines[1], true, 50 * scale);
                        double jianju = 50 * scale;
                        if (corRightRowsCount > 0)
                        {
                            // For example, two rows with pro1 = 150 at scale 4 give 2×150+200 =
                            // 500 in from edge 4.
                            jianju = corRightRowsCount * pro1 + 50 * scale;
                        }
                        DbLine line5 = GMath.LineOffset(this.Lines[4], true, jianju);
                        DbLine line6 = GMath.LineOffset(this.Lines[3], true, 50 * scale);
                        DbLine line7 = GMath.LineOffset(this.Lines[4], true, 50 * scale);
                        jianju = 50 * scale;
                        if (corDownRowsCount > 0)
                        {
                            jianju = corDownRowsCount * pro2 + 50 * scale;
                        }
                        DbLine line8 = GMath.LineOffset(this.Lines[3], true, jianju);
                        List<DbPt> pts = new List<DbPt>();
                        // Intersecting the offset lines in turn, from edges 0, 1, 4, 3, 4 and 3,
                        // traces a closed polygon around the corner bars.
                        DbPt ptCrossTemp1 = GMath.LineCrossPt(line3, line4);
                        DbPt ptCrossTemp2 = GMath.LineCrossPt(line4, line5);
                        DbPt ptCrossTemp3 = GMath.LineCrossPt(line5, line6);
                        DbPt ptCrossTemp4 = GMath.LineCrossPt(line6, line7);
                        DbPt ptCrossTemp5 = GMath.LineCrossPt(line7, line8);
                        DbPt ptCrossTemp6 = GMath.LineCrossPt(line8, line3);
                        pts.Add(ptCrossTemp1);
                        pts.Add(ptCrossTemp2);
                        pts.Add(ptCrossTemp3);

                        // With both row counts 0, line7 equals line5 and line8 equals line6.
                        // Corners 4 and 5 then repeat corner 3 within 0.1, so they are left out.
                        if (!GMath.IfContains(ptCrossTemp4, pts, 0.1))
                            pts.Add(ptCrossTemp4);
                        if (!GMath.IfContains(ptCrossTemp5, pts, 0.1))
                            pts.Add(ptCrossTemp5);
                        pts.Add(ptCrossTemp6);

                        // The note count is the number of merged circles whose centres lie inside
                        // that polygon. The text is that count, followed by the grade symbol from
                        // GFunc.SteelGrade and then corDia.
                        int countRowS = 0;
                        foreach (DbCircle item in Circles)
                        {
                            if (GMath.IfPtInPolygon(item.CPt, pts))
                                countRowS++;
                        }
                        string noteS = countRowS.ToString() + SyteNix.GFunc.SteelGrade((int)(this.StlGrade)) + corDia;
                        RebarNote rebarNote = new RebarNote(pts, noteS, 4);
                        // For Ang between π/6 and 4π/3 radians, the note gets IfTop false before
                        // it is activated.
                        if (Ang > Math.PI / 6 && Ang < Math.PI * 4 / 3)
                        {
                            rebarNote.IfTop = false;
                        }
                        rebarNote.Activate();
                        this.Lines.AddRange(rebarNote.Lines);
                        this.Texts.AddRange(rebarNote.Texts);
                    }
                }
            }
            // Sizes are converted back to stored units with truncation: 1200 at scale 4 gives 300,
            // and so does 1203. The grips stay in drawing units.
            b1 = (int)(b1 / scale);
            b2 = (int)(b2 / scale);
            h1 = (int)(h1 / scale);
            h2 = (int)(h2 / scale);
        }

        /// <summary>
        /// Builds a stretched copy and leaves this element unchanged. Each grip's guide line runs
        /// across its own edge: vec1 for grips 0, 2 and 4, vec2 for grips 1, 3 and 5. A grip with
        /// Status 1 is moved by (X, Y) and then projected onto its guide line, so it only changes
        /// one leg size.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt ptCent1 = new DbPt((ConPts[1].X + ConPts[3].X) / 2, (ConPts[1].Y + ConPts[3].Y) / 2);
            Vector vec1 = new Vector(ptCent1, ConPts[2]);
            DbLine line1 = new DbLine(ConPts[0], ConPts[0] + vec1, 9);
            DbLine line11 = new DbLine(ConPts[2], ConPts[2] + vec1, 9);
            DbLine line111 = new DbLine(ConPts[4], ConPts[4] + vec1, 9);
            DbPt ptCent2 = new DbPt((ConPts[0].X + ConPts[4].X) / 2, (ConPts[0].Y + ConPts[4].Y) / 2);
            Vector vec2 = new Vector(ConPts[5], ptCent2);
            DbLine line2 = new DbLine(ConPts[1], ConPts[1] + vec2, 9);

            DbLine line22 = new DbLine(ConPts[3], ConPts[3] + vec2, 9);

            DbLine line222 = new DbLine(ConPts[5], ConPts[5] + vec2, 9);

            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            DbPt pt5 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
            DbPt pt6 = ConPts[5].Status == 1 ? ConPts[5].Move(X, Y) : ConPts[5];

            pt1 = GMath.FootPt(line1, pt1);
            pt2 = GMath.FootPt(line2, pt2);
            pt3 = GMath.FootPt(line11, pt3);
            pt4 = GMath.FootPt(line22, pt4);
            pt5 = GMath.FootPt(line111, pt5);
            pt6 = GMath.FootPt(line222, pt6);
            // Moving edge 1 or edge 3 drags an end of edge 2, so grip 2 shifts by half that grip's
            // move to stay at edge 2's midpoint. When grip 3 is selected, its result replaces the
            // one from grip 1.
            pt3 = ConPts[1].Status == 1 ? ConPts[2].Move((pt2.X - ConPts[1].X) / 2, (pt2.Y - ConPts[1].Y) / 2) : pt3;
            pt3 = ConPts[3].Status == 1 ? ConPts[2].Move((pt4.X - ConPts[3].X) / 2, (pt4.Y - ConPts[3].Y) / 2) : pt3;

            // Grip 5 likewise follows edges 0 and 4 by half their move.
            pt6 = ConPts[0].Status == 1 ? ConPts[5].Move((pt1.X - ConPts[0].X) / 2, (pt1.Y - ConPts[0].Y) / 2) : pt6;
            pt6 = ConPts[4].Status == 1 ? ConPts[5].Move((pt5.X - ConPts[4].X) / 2, (pt5.Y - ConPts[4].Y) / 2) : pt6;

            // The copy gets the new grips and is activated, so its sizes are re-measured and its
            // grips snapped to the new edge midpoints.
            DbElement eleTem = this.EleCopy(true);
            eleTem.ConPts[0] = pt1;
            eleTem.ConPts[1] = pt2;
            eleTem.ConPts[2] = pt3;
            eleTem.ConPts[3] = pt4;
            eleTem.ConPts[4] = pt5;
            eleTem.ConPts[5] = pt6;
            eleTem.Activate();
            return eleTem;
        }

        /// <summary>
        /// Rotates all six grips about pt by ang and returns an activated copy. Activate takes the
        /// new Ang from the rotated grips.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            DbPt pt3 = ConPts[2].Rotate(pt, ang);
            DbPt pt4 = ConPts[3].Rotate(pt, ang);
            DbPt pt5 = ConPts[4].Rotate(pt, ang);
            DbPt pt6 = ConPts[5].Rotate(pt, ang);
            DbElement eleTem = this.EleCopy(true);
            eleTem.ConPts[0] = pt1;
            eleTem.ConPts[1] = pt2;
            eleTem.ConPts[2] = pt3;
            eleTem.ConPts[3] = pt4;
            eleTem.ConPts[4] = pt5;
            eleTem.ConPts[5] = pt6;
            eleTem.Activate();
            return eleTem;
        }

        /// <summary>
        /// Mirrors the six grips across line and returns an activated copy. Activate re-measures
        /// the sizes and angle from the mirrored grips.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            DbPt pt3 = ConPts[2].Mirror(line);
            DbPt pt4 = ConPts[3].Mirror(line);
            DbPt pt5 = ConPts[4].Mirror(line);
            DbPt pt6 = ConPts[5].Mirror(line);
            DbElement eleTem = this.EleCopy(true);
            eleTem.ConPts[0] = pt1;
            eleTem.ConPts[1] = pt2;
            eleTem.ConPts[2] = pt3;
            eleTem.ConPts[3] = pt4;
            eleTem.ConPts[4] = pt5;
            eleTem.ConPts[5] = pt6;
            eleTem.Activate();
            return eleTem;
        }

        /// <summary>
        /// Applies the same stretch rule as BackDbEle_s, but to this element: its grips are
        /// replaced in place and Activate redraws it.
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            DbPt ptCent1 = new DbPt((ConPts[1].X + ConPts[3].X) / 2, (ConPts[1].Y + ConPts[3].Y) / 2);
            Vector vec1 = new Vector(ptCent1, ConPts[2]);
            DbLine line1 = new DbLine(ConPts[0], ConPts[0] + vec1, 9);
            DbLine line11 = new DbLine(ConPts[2], ConPts[2] + vec1, 9);
            DbLine line111 = new DbLine(ConPts[4], ConPts[4] + vec1, 9);
            DbPt ptCent2 = new DbPt((ConPts[0].X + ConPts[4].X) / 2, (ConPts[0].Y + ConPts[4].Y) / 2);
            Vector vec2 = new Vector(ConPts[5], ptCent2);
            DbLine line2 = new DbLine(ConPts[1], ConPts[1] + vec2, 9);
            DbLine line22 = new DbLine(ConPts[3], ConPts[3] + vec2, 9);
            DbLine line222 = new DbLine(ConPts[5], ConPts[5] + vec2, 9);
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            DbPt pt5 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
            DbPt pt6 = ConPts[5].Status == 1 ? ConPts[5].Move(X, Y) : ConPts[5];
            pt1 = GMath.FootPt(line1, pt1);
            pt2 = GMath.FootPt(line2, pt2);
            pt3 = GMath.FootPt(line11, pt3);
            pt4 = GMath.FootPt(line22, pt4);
            pt5 = GMath.FootPt(line111, pt5);
            pt6 = GMath.FootPt(line222, pt6);
            pt3 = ConPts[1].Status == 1 ? ConPts[2].Move((pt2.X - ConPts[1].X) / 2, (pt2.Y - ConPts[1].Y) / 2) : pt3;
            pt3 = ConPts[3].Status == 1 ? ConPts[2].Move((pt4.X - ConPts[3].X) / 2, (pt4.Y - ConPts[3].Y) / 2) : pt3;

            pt6 = ConPts[0].Status == 1 ? ConPts[5].Move((pt1.X - ConPts[0].X) / 2, (pt1.Y - ConPts[0].Y) / 2) : pt6;
            pt6 = ConPts[4].Status == 1 ? ConPts[5].Move((pt5.X - ConPts[4].X) / 2, (pt5.Y - ConPts[4].Y) / 2) : pt6;

            ConPts[0] = pt1;
            ConPts[1] = pt2;
            ConPts[2] = pt3;
            ConPts[3] = pt4;
            ConPts[4] = pt5;
            ConPts[5] = pt6;
            Activate();
        }
        /// <summary>
        /// Supplies the tip strings: str1 is the member's type label and str2 is null.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "L形边缘构件";
            str2 = null;
        }
        #endregion
    }
}
