/*
 * Models a one-piece (straight) wall edge member as a drawable element. Four control points in
 * ConPts, the midpoints of the left, right, top and bottom faces, define its rectangle. Activate
 * clears and rebuilds every primitive from those points, scale and the rebar properties. The
 * result is either a hatch (type 1), or a rebar layout with stirrups, ties, bar circles, end notes
 * and break lines. Most property setters call Activate, so each edit redraws at once. DataSave and
 * DataLoad share one field order, and the move, rotate and mirror overrides edit the control
 * points on a copy or on this element, then call Activate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using SyteNix;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 一字型
    /// </summary>
    [Serializable]
    public class ExtEdgeMember_1 : DbElement
    {
        //-----------------------字符属性--------------------------
        #region m_Attribute

        [Category("字符数据")]
        [DisplayName("编号:")]
        [Description("构件编号")]
        [ReadOnly(false)]
        public string NumName
        {
            get { return numName; }
            // The setter does not call Activate, so a new number shows only after the next redraw;
            // it is the first class field written after the base data.
            set { numName = value; }
        }
        /// <summary>
        /// Default text until the user enters a member number.
        /// </summary>
        private string numName = "xxxx";

        [Category("字符数据")]
        [DisplayName("放大系数:")]
        [Description("绘图放大系数")]
        [ReadOnly(false)]
        public double Scale
        {
            get { return scale; }
            // Changing scale redraws everything, because every drawn size is a multiple of scale:
            // bar circle radius 25*scale, cover inset 42.5*scale, note offsets 50*scale and
            // 70*scale, break offset 250*scale.
            set { scale = value; Activate(); }
        }
        /// <summary>
        /// Same default as the constructors' ScaleNum, so the drawing is at four times the entered
        /// sizes.
        /// </summary>
        private double scale = 4;

        [Category("几何数据")]
        [DisplayName("钢筋等级:")]
        [Description("钢筋等级")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            // The grade is saved as its int value, and Activate passes that int to
            // GFunc.SteelGrade to build the end note text.
            set { stlGrade = value; Activate(); }
        }
        private SteelGrade stlGrade = SteelGrade.Num2;

        [Category("字符数据")]
        [DisplayName("B:")]
        [Description("B边长度")]
        [ReadOnly(true)]
        public int B
        {
            // Activate overwrites this from the control points on every redraw, so a value set
            // here is lost at the next Activate.
            get { return b; }
            set { b = value; }
        }
        /// <summary>
        /// Within Activate this first holds the rounded distance between ConPts[2] and ConPts[3] in
        /// drawing units, then is divided by scale; with a distance of 1600 and scale 4 it ends as
        /// 400.
        /// </summary>
        private int b; //B边 矩形框宽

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
        /// Measured like b, but between ConPts[0] and ConPts[1], along the long side that carries
        /// the left and right end bars.
        /// </summary>
        private int h; //H边矩形框长

        [Category("字符数据")]
        [DisplayName("左端剖断线可见:")]
        [Description("左端剖断线可见")]
        [ReadOnly(false)]
        public bool LeftCutVis
        {
            get { return leftCutVis; }
            // Only read when the type is not 1: for type 2 it is handed to the outer stirrup,
            // otherwise it makes Activate draw a break line beyond the left face.
            set { leftCutVis = value; Activate(); }
        }
        private bool leftCutVis = false;

        [Category("字符数据")]
        [DisplayName("是否采用箍筋:")]
        [Description("采用箍筋或全为拉钩")]
        [ReadOnly(false)]
        public bool IfStiBar
        {
            get { return ifStiBar; }
            // True makes Activate pair interior bars into small stirrups (with one tie left over
            // on even counts); false gives a tie at every interior bar.
            set { ifStiBar = value; Activate(); }
        }
        private bool ifStiBar = false;

        [Category("字符数据")]
        [DisplayName("未注明纵筋直径:")]
        [Description("未注明纵筋直径")]
        [ReadOnly(false)]
        public int DefaultfDia
        {
            get { return defaultDia; }
            set { defaultDia = value; Activate(); }
        }
        private int defaultDia; // 未注明纵筋直径

        [Category("字符数据")]
        [DisplayName("左端原位纵筋排数:")]
        [Description("左端原位纵筋排数")]
        [ReadOnly(false)]
        public int LeftRowsCount
        {
            get { return leftRowsCount; }
            // A value above 0 makes Activate add a left end note whose band height is
            // notedist1[0]*(rows-1)+90*scale, so more rows take in more bar circles in the count.
            set { leftRowsCount = value; Activate(); }
        }
        private int leftRowsCount = 0;

        [Category("字符数据")]
        [DisplayName("左端原位纵筋直径:")]
        [Description("左端原位纵筋直径")]
        [ReadOnly(false)]
        public int LeftDia
        {
            get { return leftDia; }
            // Appended after the bar count and grade symbol in the left end note text.
            set { leftDia = value; Activate(); }
        }
        private int leftDia; // 左端原位纵筋直径

        [Category("字符数据")]
        [DisplayName("右端原位纵筋排数:")]
        [Description("右端原位纵筋排数")]
        [ReadOnly(false)]
        public int RightRowsCount
        {
            get { return rightRowsCount; }
            // Works like LeftRowsCount but for the note built from the right face, Lines[1].
            set { rightRowsCount = value; Activate(); }
        }
        private int rightRowsCount = 0;

        [Category("字符数据")]
        [DisplayName("右端原位纵筋直径:")]
        [Description("右端原位纵筋直径")]
        [ReadOnly(false)]
        public int RightDia
        {
            get { return rightDia; }
            // Appended after the bar count and grade symbol in the right end note text.
            set { rightDia = value; Activate(); }
        }
        private int rightDia;

        [Category("字符数据")]
        [DisplayName("H边短向纵筋最大间距:")]
        [Description("H边短向纵筋最大间距")]
        [ReadOnly(false)]
        public double HSideShortSpace
        {
            get { return hSideShortSpace; }
            // Spacing for the top-to-bottom bands: the band length is divided by this and by scale
            // to get the number of intervals between bars.
            set { hSideShortSpace = value; Activate(); }
        }
        private double hSideShortSpace = 200; // H 短边最大间距

        [Category("字符数据")]
        [DisplayName("H边长向纵筋最大间距:")]
        [Description("H边长向纵筋最大间距")]
        [ReadOnly(false)]
        public double HSideLongSpace
        {
            get { return hSideLongSpace; }
            // Spacing for the left-to-right bands along the long side, used the same way as
            // HSideShortSpace.
            set { hSideLongSpace = value; Activate(); }
        }
        private double hSideLongSpace = 200; // H 长边最大间距

        [Category("字符数据")]
        [DisplayName("纵筋配筋率:")]
        [Description("纵筋配筋率")]
        [ReadOnly(true)]
        public double LongRebarRatio
        {
            get { return longRebarRatio; }
            set { longRebarRatio = value; }
        }
        private double longRebarRatio;

        [Category("字符数据")]
        [DisplayName("箍筋体积配箍率:")]
        [Description("箍筋体积配箍率")]
        [ReadOnly(true)]
        public double HoopRebarRatio
        {
            get { return hoopRebarRatio; }
            set { hoopRebarRatio = value; }
        }
        private double hoopRebarRatio;

        [Category("几何数据")]
        [DisplayName("大样类型:")]
        [Description("大样类型")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallDetailType DeType
        {
            get { return deType; }
            // Activate reads this as an int: 1 draws only a solid hatch, 2 draws the bar layout
            // shifted and then keeps only pen-26 lines, and any other value draws the full layout
            // with notes and break lines.
            set { deType = value; Activate(); }
        }
        /// <summary>
        /// Saved last in the stream and only read back for stream version 1, so older data keeps
        /// this default.
        /// </summary>
        private WallDetailType deType = WallDetailType.Num0;

        /// <summary>
        /// Start distances, in drawing units from the left face, of nested regions along the long
        /// side; index i pairs with LeftNestLength[i], so both lists must have the same count.
        /// </summary>
        public List<double> LeftNestDis = new List<double>();

        /// <summary>
        /// Length of each nested region along the long side; LeftNestDis[i]+LeftNestLength[i] is
        /// where the next bar band starts.
        /// </summary>
        public List<double> LeftNestLength = new List<double>();

        /// <summary>
        /// Start distances, measured downward from the top face, of nested regions across the short
        /// side; paired by index with UpNestLength.
        /// </summary>
        public List<double> UpNestDis = new List<double>();

        /// <summary>
        /// Length of each nested region across the short side, paired by index with UpNestDis.
        /// </summary>
        public List<double> UpNestLength = new List<double>();

        /// <summary>
        /// Cleared and refilled by Activate with one bar spacing per left-to-right band drawn; the
        /// end notes read only the first entry.
        /// </summary>
        public List<double> notedist1 = new List<double>();//左右方向竖向钢筋纵向间距

        /// <summary>
        /// A plain field, so setting it does not redraw; Activate reads it for the right break line
        /// and for type 2 stirrups.
        /// </summary>
        public bool RightCutVis = false;//右端剖断线可

        #endregion

        #region 构造函数

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ExtEdgeMember_1()
        {
            // ConPts stays empty here, and Activate indexes ConPts[0] to ConPts[3], so the four
            // control points must be filled before this element is activated.
            this.UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="pt">定位点</param>
        /// <param name="B0">构件宽</param>
        /// <param name="H0">构件长</param>
        /// <param name="ScaleNum">绘图做法比例</param>
        public ExtEdgeMember_1(DbPt pt, int B0, int H0, double ScaleNum = 4)
        {
            // This constructor only sets the control points; it does not call Activate, so nothing
            // is drawn until a later call.
            this.UniqueId = Guid.NewGuid().ToString();
            //构件特征定位点
            scale = ScaleNum;
            // Sizes are multiplied by scale first, so the control points are in drawing units;
            // scale must be assigned before this line.
            B0 = (int)(B0 * scale);
            H0 = (int)(H0 * scale);
            // pt is taken as the top-left corner. Example: pt (0,0), B0 100, H0 400, scale 4 gives
            // B0 400 and H0 1600, so left (0,-200), right (1600,-200), top (800,0), bottom
            // (800,-400).
            DbPt ptl = pt.Move(0, -B0 / 2);
            // The order left, right, top, bottom matters: Activate measures the length from
            // ConPts[0] to [1] and the width from [2] to [3].
            this.ConPts.Add(ptl);
            DbPt ptr = pt.Move(H0, -B0 / 2);
            this.ConPts.Add(ptr);
            DbPt ptu = pt.Move(H0 / 2, 0);
            this.ConPts.Add(ptu);
            DbPt ptd = pt.Move(H0 / 2, -B0);
            this.ConPts.Add(ptd);
        }
        /// <summary>
        /// 全参构造函数
        /// </summary>
        /// <param name="leftup">边缘构件外表面左上角点</param>
        /// <param name="leftdown">边缘构件外表面左下角点</param>
        /// <param name="rightdown">边缘构件外表面右下角点</param>
        /// <param name="rightup">边缘构件外表面右上角点</param>
        /// <param name="ScaleNum">绘图做法比例</param>
        /// <param name="ldis">左侧原位纵筋距</param>
        /// <param name="llength">左侧原位纵筋长</param>
        /// <param name="udis">上侧原位纵筋距</param>
        /// <param name="ulength">上侧原位纵筋长</param>
        public ExtEdgeMember_1(DbPt leftup, DbPt leftdown, DbPt rightdown, DbPt rightup, double ScaleNum = 4, List<double> ldis = null, List<double> llength = null, List<double> udis = null, List<double> ulength = null)
        {
            // The corners are already in drawing units and are not scaled; each control point is
            // the midpoint of one face, added in left, right, top, bottom order.
            this.UniqueId = Guid.NewGuid().ToString();
            DbPt ptl = new DbPt((leftup.X + leftdown.X) / 2, (leftup.Y + leftdown.Y) / 2);
            this.ConPts.Add(ptl);
            DbPt ptr = new DbPt((rightup.X + rightdown.X) / 2, (rightup.Y + rightdown.Y) / 2);
            this.ConPts.Add(ptr);
            DbPt ptu = new DbPt((leftup.X + rightup.X) / 2, (leftup.Y + rightup.Y) / 2);
            this.ConPts.Add(ptu);
            DbPt ptd = new DbPt((leftdown.X + rightdown.X) / 2, (leftdown.Y + rightdown.Y) / 2);
            this.ConPts.Add(ptd);
            scale = ScaleNum;
            // Lists passed in are stored as the same instances, not copies, so later changes by
            // the caller change this element's nested regions too.
            if (ldis != null) { LeftNestDis = ldis; }
            if (llength != null) { LeftNestLength = llength; }
            if (udis != null) { UpNestDis = udis; }
            if (ulength != null) { UpNestLength = ulength; }
        }
        #endregion

        #region  m_DataSaveLoad
        /// <summary>
        /// 数据存储
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name comes first, but DataLoad starts reading at the version number that
            // follows it.
            binaryWriter.Write(GetType().ToString());
            // Version 1 means deType is appended at the end; DataLoad accepts 0 or 1 and reads
            // deType only for 1.
            binaryWriter.Write(1);
            // Base data is written before the class fields, and DataLoad calls PubLoad at the same
            // point, so the two must stay in step.
            PubSave(binaryWriter);
            //类属性保存
            binaryWriter.Write(numName);
            // The class fields follow numName in a fixed order that DataLoad reads back one for
            // one, so any field added or moved must change both methods.
            binaryWriter.Write(scale);
            binaryWriter.Write((int)stlGrade);
            binaryWriter.Write(b);
            binaryWriter.Write(h);
            binaryWriter.Write(leftCutVis);
            binaryWriter.Write(ifStiBar);
            binaryWriter.Write(defaultDia);
            binaryWriter.Write(leftRowsCount);
            binaryWriter.Write(leftDia);
            binaryWriter.Write(rightRowsCount);
            binaryWriter.Write(rightDia);
            binaryWriter.Write(hSideShortSpace);
            binaryWriter.Write(hSideLongSpace);
            binaryWriter.Write(longRebarRatio);
            binaryWriter.Write(hoopRebarRatio);
            binaryWriter.Write(RightCutVis);
            // Each list is written as an int count followed by that many doubles, which is how
            // DataLoad knows how many values to read.
            binaryWriter.Write(LeftNestDis.Count);
            foreach (var aa in LeftNestDis)
            {
                binaryWriter.Write(aa);
            }
            binaryWriter.Write(LeftNestLength.Count);
            foreach (var aa in LeftNestLength)
            {
                binaryWriter.Write(aa);
            }
            binaryWriter.Write(UpNestDis.Count);
            foreach (var aa in UpNestDis)
            {
                binaryWriter.Write(aa);
            }
            binaryWriter.Write(UpNestLength.Count);
            foreach (var aa in UpNestLength)
            {
                binaryWriter.Write(aa);
            }
            binaryWriter.Write(notedist1.Count);
            foreach (var aa in notedist1)
            {
                binaryWriter.Write(aa);
            }
            // Last in the stream: the field that version 1 adds.
            binaryWriter.Write((int)deType);
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // The version tag written by DataSave, after the type name.
            int VersionID = binaryReader.ReadInt32();

            // Any other version reads nothing more, so the element keeps its defaults.
            if (VersionID == 0 || VersionID == 1)
            {
                PubLoad(binaryReader);
                //类属性读取
                numName = binaryReader.ReadString();
                // Reads follow DataSave's exact order and types: double, int, int, int, then two
                // bools, and so on.
                scale = binaryReader.ReadDouble();
                stlGrade = (SteelGrade)binaryReader.ReadInt32();
                b = binaryReader.ReadInt32();
                h = binaryReader.ReadInt32();
                leftCutVis = binaryReader.ReadBoolean();
                ifStiBar = binaryReader.ReadBoolean();
                defaultDia = binaryReader.ReadInt32();
                leftRowsCount = binaryReader.ReadInt32();
                leftDia = binaryReader.ReadInt32();
                rightRowsCount = binaryReader.ReadInt32();
                rightDia = binaryReader.ReadInt32();
                hSideShortSpace = binaryReader.ReadDouble();
                hSideLongSpace = binaryReader.ReadDouble();
                longRebarRatio = binaryReader.ReadDouble();
                hoopRebarRatio = binaryReader.ReadDouble();

                RightCutVis = binaryReader.ReadBoolean();

                // Values are appended with Add to whatever the lists already hold, using the count
                // written before each list.
                int cc = binaryReader.ReadInt32();
                for (int i = 0; i < cc; i++)
                {
                    LeftNestDis.Add(binaryReader.ReadDouble());

                }
                cc = binaryReader.ReadInt32();
                for (int i = 0; i < cc; i++)
                {
                    LeftNestLength.Add(binaryReader.ReadDouble());

                }
                cc = binaryReader.ReadInt32();
                for (int i = 0; i < cc; i++)
                {
                    UpNestDis.Add(binaryReader.ReadDouble());
                }
                cc = binaryReader.ReadInt32();
                for (int i = 0; i < cc; i++)
                {
                    UpNestLength.Add(binaryReader.ReadDouble());

                }
                cc = binaryReader.ReadInt32();
                for (int i = 0; i < cc; i++)
                {
                    notedist1.Add(binaryReader.ReadDouble());
                }
                // Only version 1 streams carry deType; version 0 streams stop after notedist1.
                if (VersionID == 1)
                {
                    deType = (WallDetailType)binaryReader.ReadInt32();
                }

            }
        }
        #endregion

        #region m_UpDate
        /// <summary>
        /// 构件但约束更新
        /// </summary>
        public override void Activate()
        {
            // Every primitive list and notedist1 are cleared first, so calling Activate again
            // rebuilds the drawing rather than adding copies.
            Lines.Clear();
            Circles.Clear();
            Texts.Clear();
            Hatchs.Clear();
            notedist1.Clear();
            int Type = (int)this.DeType;

            //  构件为带箍筋的类型绘图
            Vector hoopOffsetFcount, OffsetSc;
            // Built from ConPts[1] and ConPts[0]; the Standard() result is multiplied by 100*scale
            // and later added to the top-to-bottom bar pieces in type 2.
            hoopOffsetFcount = new Vector(ConPts[1], ConPts[0]);//计数筋偏移方向
            hoopOffsetFcount = hoopOffsetFcount.Standard() * 100 * scale;
            OffsetSc = new Vector(ConPts[2], ConPts[3]);//竖向筋偏移方向
            // Multiplier 1.5*40*scale, which is 240 at scale 4; added to the left-to-right bar
            // pieces in type 2.
            OffsetSc = OffsetSc.Standard() * 1.5 * 40 * scale;

            /*读取构件长宽尺寸*/
            b = (int)Math.Round(GMath.Distance(ConPts[2], ConPts[3]));//b 实际为构件宽度
            // h is the long side (left to right face) and b is the short side; both stay in
            // drawing units until they are divided by scale at the end.
            h = (int)Math.Round(GMath.Distance(ConPts[0], ConPts[1]));
            double LHeightReal = h;
            // Every point below is first placed axis-aligned around ptt and then rotated by Ang,
            // the direction from ConPts[0] to ConPts[1].
            this.Ang = GMath.LineAzimuth(ConPts[0], ConPts[1]);
            // Centre of the member, the midpoint between the left and right control points.
            DbPt ptt = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);
            // The element area is centred on ptt with radius max(b,h)/2, e.g. 800 for a 1600 by
            // 400 member.
            this.EleArea = new DbEleArea(ptt, Math.Max(b, h) / 2);

            /*求构件四个角点*///以中线长度为参考旋转中线
            double leftdis = GMath.Distance(new DbLine(ConPts[0], ConPts[1]), ConPts[2]);
            // Distances from the centre line through ConPts[0] and ConPts[1] to the top and bottom
            // points, so the top and bottom faces may lie at different distances from that line.
            double rightdis = GMath.Distance(new DbLine(ConPts[0], ConPts[1]), ConPts[3]);
            DbPt ptnew, ptnew2;
            // The four faces are added in a fixed order: Lines[0] left, Lines[1] right, Lines[2]
            // top, Lines[3] bottom; the notes and break lines later index Lines[0] and Lines[1].
            ptnew = ptt.Move(-LHeightReal / 2, leftdis);
            ptnew = GMath.PtRotate(ptt, ptnew, Ang);
            ptnew2 = ptt.Move(-LHeightReal / 2, -rightdis);
            ptnew2 = GMath.PtRotate(ptt, ptnew2, Ang);
            this.Lines.Add(new DbLine(ptnew, ptnew2));
            ptnew = ptt.Move(LHeightReal / 2, leftdis);
            ptnew = GMath.PtRotate(ptt, ptnew, Ang);
            ptnew2 = ptt.Move(LHeightReal / 2, -rightdis);
            ptnew2 = GMath.PtRotate(ptt, ptnew2, Ang);
            this.Lines.Add(new DbLine(ptnew, ptnew2));
            ptnew = ptt.Move(-LHeightReal / 2, leftdis);
            ptnew = GMath.PtRotate(ptt, ptnew, Ang);
            ptnew2 = ptt.Move(LHeightReal / 2, leftdis);
            ptnew2 = GMath.PtRotate(ptt, ptnew2, Ang);
            this.Lines.Add(new DbLine(ptnew, ptnew2));
            ptnew = ptt.Move(-LHeightReal / 2, -rightdis);
            ptnew = GMath.PtRotate(ptt, ptnew, Ang);
            ptnew2 = ptt.Move(LHeightReal / 2, -rightdis);
            ptnew2 = GMath.PtRotate(ptt, ptnew2, Ang);
            this.Lines.Add(new DbLine(ptnew, ptnew2));
            // The control points are snapped back to the face midpoints, so the next Activate
            // starts from a consistent rectangle even after a drag.
            ConPts[0] = Lines[0].ptMid;
            ConPts[1] = Lines[1].ptMid;
            ConPts[2] = Lines[2].ptMid;
            ConPts[3] = Lines[3].ptMid;

            #region 钢筋排布
            // Type 1 draws no bars: the four unique face endpoints are collected and hatched.
            if (Type == 1)
            {
                List<DbPt> pt = new List<DbPt>();
                // Each corner is shared by two faces, so IfContains filters duplicates and leaves
                // four points.
                for (int i = 0; i < Lines.Count; i++)
                {
                    if (!GMath.IfContains(Lines[i].ptSt, pt))
                    {
                        pt.Add(Lines[i].ptSt);
                    }
                    if (!GMath.IfContains(Lines[i].ptEnd, pt))
                    {
                        pt.Add(Lines[i].ptEnd);
                    }
                }
                // The hatch needs its corners in order around the outline, which ConClosPts
                // provides.
                pt = GMath.ConClosPts(pt);//构件端点按逆时针重新排序
                Hatchs.Add(new DbHatch(pt));
            }
            else
            {
                // Bar centres sit this far inside each face, truncated to int; at scale 4 that is
                // 170.
                int OffsetV = (int)(42.5 * scale);
                DbPt Pt1, Pt2, Pt3, Pt4;
                // The four corner bar centres, rotated like the outline.
                Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - OffsetV);//左上
                Pt1 = GMath.PtRotate(ptt, Pt1, Ang);
                Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - OffsetV);//右上
                Pt2 = GMath.PtRotate(ptt, Pt2, Ang);
                Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, -rightdis + OffsetV);//右下
                Pt3 = GMath.PtRotate(ptt, Pt3, Ang);
                Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, -rightdis + OffsetV);//左下
                Pt4 = GMath.PtRotate(ptt, Pt4, Ang);
                //起点为计数起始点

                ExtStirrupBar aa = new ExtStirrupBar(Pt1, Pt2, Pt3, Pt4, scale);
                // Only type 2 passes the cut flags to the outer stirrup; other types draw their
                // own break lines further down.
                if (Type == 2)
                {
                    aa.leftCutVis = this.leftCutVis;
                    aa.rightCutVis = this.RightCutVis;
                }
                // The stirrup must be activated before its lines are copied.
                aa.Activate();
                Lines.AddRange(aa.Lines);
                // One circle per corner bar, radius 25*scale.
                Circles.Add(new DbCircle(Pt1, 25 * scale, 27));
                Circles.Add(new DbCircle(Pt2, 25 * scale, 27));
                Circles.Add(new DbCircle(Pt3, 25 * scale, 27));
                Circles.Add(new DbCircle(Pt4, 25 * scale, 27));

                //2021年3月25日 左右侧竖向钢筋布置

                Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - OffsetV);
                // The points are reset unrotated because the band loop below builds new points in
                // local coordinates and rotates them itself.
                Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - OffsetV);
                Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, -rightdis + OffsetV);
                Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, -rightdis + OffsetV);
                // n nested regions split the long side into n+1 bands; with no nesting there is
                // one band spanning the whole inner length.
                int SideRebarNum_left = 1;
                if (LeftNestDis != null && LeftNestDis.Count != 0)
                    SideRebarNum_left = LeftNestDis.Count + 1;
                // Example in drawing units: LeftNestDis [0, 1200] and LeftNestLength [400, 400]
                // with h 2400 give three bands. Band 0 is skipped, band 1 runs from 400-OffsetV to
                // 1200+OffsetV, and band 2 is skipped because 1200+400 is not within 100 of h, so
                // it is drawn from 1600-OffsetV.
                for (int i = 0; i < SideRebarNum_left; i++)
                {
                    // The first band runs from the left inner face to the first nested region.
                    if (i == 0)//第一根竖向区域-------------------------------------------
                    {
                        // No nested regions: the band is the full inner rectangle between the left
                        // and right corner bars.
                        if (SideRebarNum_left == 1)//证明没有左边的钢筋
                        {
                            Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - OffsetV);
                            Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - OffsetV);
                            Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, -rightdis + OffsetV);
                            Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, -rightdis + OffsetV);
                        }
                        else
                        {
                            // A nested region starting at the left face leaves no first band to
                            // fill.
                            if (LeftNestDis[0] == 0)
                            {
                                continue;
                            }
                            Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - OffsetV);
                            Pt2 = ptt.Move(-LHeightReal / 2 + LeftNestDis[0] + OffsetV, leftdis - OffsetV);
                            Pt3 = ptt.Move(-LHeightReal / 2 + LeftNestDis[0] + OffsetV, -rightdis + OffsetV);
                            Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, -rightdis + OffsetV);
                        }
                    }
                    else if (i == SideRebarNum_left - 1)//最后一根竖向区域-------------------------------------------
                    {
                        // If the last nested region reaches the right face (within 100 by
                        // GMath.IsEqual against h), there is no band after it and the loop stops.
                        if (GMath.IsEqual((LeftNestDis[i - 1] + LeftNestLength[i - 1]), h, 100))
                        {
                            break;
                        }
                        // The last band runs from the end of the last nested region to the right
                        // inner face, with the inset applied toward the region.
                        Pt1 = ptt.Move(-LHeightReal / 2 + LeftNestDis[i - 1] + LeftNestLength[i - 1] - OffsetV, leftdis - OffsetV);
                        Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - OffsetV);
                        Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, -rightdis + OffsetV);
                        Pt4 = ptt.Move(-LHeightReal / 2 + LeftNestDis[i - 1] + LeftNestLength[i - 1] - OffsetV, -rightdis + OffsetV);
                    }
                    else//中间竖向区域-------------------------------------------
                    {
                        // A middle band lies between the end of region i-1 and the start of region
                        // i.
                        Pt1 = ptt.Move(-LHeightReal / 2 + LeftNestDis[i - 1] + LeftNestLength[i - 1] - OffsetV, leftdis - OffsetV);
                        Pt2 = ptt.Move(-LHeightReal / 2 + LeftNestDis[i] + OffsetV, leftdis - OffsetV);
                        Pt3 = ptt.Move(-LHeightReal / 2 + LeftNestDis[i] + OffsetV, -rightdis + OffsetV);
                        Pt4 = ptt.Move(-LHeightReal / 2 + LeftNestDis[i - 1] + LeftNestLength[i - 1] - OffsetV, -rightdis + OffsetV);



                    }
                    // The band corners are rotated only after they are chosen, so the nested
                    // distances stay plain offsets along the local axis.
                    Pt1 = GMath.PtRotate(ptt, Pt1, Ang);
                    Pt2 = GMath.PtRotate(ptt, Pt2, Ang);
                    Pt3 = GMath.PtRotate(ptt, Pt3, Ang);
                    Pt4 = GMath.PtRotate(ptt, Pt4, Ang);
                    //起点为计数起始点
                    DbLine line1 = new DbLine(Pt1, Pt2);
                    // line1 runs along the top row of bars and line2 along the bottom row, both in
                    // the same direction, so equal distances along them give facing bars.
                    DbLine line2 = new DbLine(Pt4, Pt3);
                    // The band length is divided by the spacing times scale. Example: 4000 with
                    // spacing 200 at scale 4 gives exactly 5 intervals of 800.
                    double tmpdis = line1.GetLong();
                    double ab = tmpdis / HSideLongSpace / scale;
                    int ab2 = (int)(tmpdis / HSideLongSpace / scale);
                    // A fraction above 0.05 adds one interval so the spacing never exceeds the
                    // maximum by more than that. Example: 4100 gives 5.125, so ab2 becomes 6 and
                    // ncesi about 683.3; 4020 gives 5.025 and stays 5 with ncesi 804.
                    if (ab - ab2 > 0.05)
                    {
                        ab2++;
                    }
                    double ncesi = tmpdis / ab2;
                    // Spacings are stored in band order; the end note height uses notedist1[0],
                    // the first band that reached this line.
                    notedist1.Add(ncesi); //计算两侧竖向配筋纵向间距
                    if (IfStiBar)
                    {
                        // Positions 0 and ab2 are the band ends; the interior positions 1 to ab2-1
                        // are paired into stirrups. With ab2 6, stirrups join positions 1-2 and
                        // 3-4, and position 5 gets a tie; with ab2 5, stirrups join 1-2 and 3-4
                        // and no tie is needed.
                        if (ab2 % 2 == 0)
                        {
                            //(约定)偶数排竖向钢筋
                            //25计数绘图布置
                            for (int j = 1; j < ab2 - 1; j += 2)
                            {
                                // Four bars per stirrup: positions j and j+1 on both the top and
                                // the bottom row.
                                DbPt tmppt1 = GMath.GetPtOnLine(line1, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt1, 25 * scale, 27));
                                DbPt tmppt2 = GMath.GetPtOnLine(line1, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt2, 25 * scale, 27));
                                DbPt tmppt3 = GMath.GetPtOnLine(line2, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt3, 25 * scale, 27));
                                DbPt tmppt4 = GMath.GetPtOnLine(line2, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt4, 25 * scale, 27));
                                // Corners go top j, top j+1, bottom j+1, bottom j, the same order
                                // used for the corner stirrup.
                                ExtStirrupBar aa1 = new ExtStirrupBar(tmppt1, tmppt2, tmppt3, tmppt4, scale);
                                // Type 2 shifts the piece by OffsetSc before activating it, so its
                                // drawing is displaced from the bars.
                                if (Type == 2)
                                {
                                    for (int ii = 0; ii < aa1.ConPts.Count; ii++)
                                    {
                                        aa1.ConPts[ii] = aa1.ConPts[ii] + OffsetSc;
                                    }
                                }
                                aa1.Activate();
                                Lines.AddRange(aa1.Lines);
                            }

                            // Even counts leave the last interior position ab2-1 unpaired, so it
                            // gets a single tie between the two rows.
                            DbPt endpt1 = GMath.GetPtOnLine(line1, true, (ab2 - 1) * ncesi);
                            Circles.Add(new DbCircle(endpt1, 25 * scale, 27));
                            DbPt endpt2 = GMath.GetPtOnLine(line2, true, (ab2 - 1) * ncesi);
                            Circles.Add(new DbCircle(endpt2, 25 * scale, 27));
                            ExtTieBar aa2 = new ExtTieBar(endpt1, endpt2, scale);
                            if (Type == 2)
                            {
                                for (int ii = 0; ii < aa2.ConPts.Count; ii++)
                                {
                                    aa2.ConPts[ii] = aa2.ConPts[ii] + OffsetSc;
                                }
                            }
                            aa2.Activate();
                            Lines.AddRange(aa2.Lines);
                        }
                        else
                        {
                            //(约定)奇数排钢筋
                            //25计数绘图布置
                            for (int j = 1; j < ab2; j += 2)
                            {
                                // Odd counts pair every interior position, so no tie remains.
                                DbPt tmppt1 = GMath.GetPtOnLine(line1, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt1, 25 * scale, 27));
                                DbPt tmppt2 = GMath.GetPtOnLine(line1, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt2, 25 * scale, 27));
                                DbPt tmppt3 = GMath.GetPtOnLine(line2, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt3, 25 * scale, 27));
                                DbPt tmppt4 = GMath.GetPtOnLine(line2, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt4, 25 * scale, 27));

                                ExtStirrupBar aa1 = new ExtStirrupBar(tmppt1, tmppt2, tmppt3, tmppt4, scale);
                                if (Type == 2)
                                {
                                    for (int ii = 0; ii < aa1.ConPts.Count; ii++)
                                    {
                                        aa1.ConPts[ii] = aa1.ConPts[ii] + OffsetSc;
                                    }
                                }
                                aa1.Activate();
                                Lines.AddRange(aa1.Lines);
                            }
                        }
                    }
                    else
                    {
                        // Without stirrups, each interior position gets one tie between the top
                        // and bottom bar and a circle at both ends.
                        for (int j = 1; j < ab2; j++)
                        {
                            DbPt tmppt1 = GMath.GetPtOnLine(line1, true, j * ncesi);
                            Circles.Add(new DbCircle(tmppt1, 25 * scale, 27));
                            DbPt tmppt2 = GMath.GetPtOnLine(line2, true, j * ncesi);
                            Circles.Add(new DbCircle(tmppt2, 25 * scale, 27));
                            ExtTieBar aa1 = new ExtTieBar(tmppt1, tmppt2, scale);
                            if (Type == 2)
                            {
                                for (int ii = 0; ii < aa1.ConPts.Count; ii++)
                                {
                                    aa1.ConPts[ii] = aa1.ConPts[ii] + OffsetSc;
                                }
                            }
                            aa1.Activate();
                            Lines.AddRange(aa1.Lines);
                        }
                    }

                    // With nested regions the band ends are not corner bars, so circles are added
                    // at positions 0 and ab2 on both rows.
                    if (LeftNestDis != null && LeftNestDis.Count != 0)
                    {
                        DbPt tmppt1 = GMath.GetPtOnLine(line1, true, 0 * ncesi);
                        DbCircle c1 = new DbCircle(tmppt1, 25 * scale, 27);
                        // A circle is skipped if IfContains finds one already in Circles with
                        // tolerance 40, so bars shared by neighbouring bands or corners are not
                        // drawn twice.
                        if (!GMath.IfContains(c1, Circles, 40))
                        {
                            Circles.Add(c1);
                        }
                        DbPt tmppt2 = GMath.GetPtOnLine(line1, true, ab2 * ncesi);
                        DbCircle c2 = new DbCircle(tmppt2, 25 * scale, 27);
                        if (!GMath.IfContains(c2, Circles, 40))
                        {
                            Circles.Add(c2);
                        }
                        DbPt tmppt3 = GMath.GetPtOnLine(line2, true, ab2 * ncesi);
                        DbCircle c3 = new DbCircle(tmppt3, 25 * scale, 27);
                        if (!GMath.IfContains(c3, Circles, 40))
                        {
                            Circles.Add(c3);
                        }

                        DbPt tmppt4 = GMath.GetPtOnLine(line2, true, 0 * ncesi);
                        DbCircle c4 = new DbCircle(tmppt4, 25 * scale, 27);
                        if (!GMath.IfContains(c4, Circles, 40))
                        {
                            Circles.Add(c4);
                        }
                    }
                }


                //2021年3月25日 上下侧提额竖向钢筋布置
                Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - OffsetV);//左上
                // Fresh unrotated points again, for the top-to-bottom bands across the short side.
                Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - OffsetV);//右上
                Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, -rightdis + OffsetV);//右下
                Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, -rightdis + OffsetV);//左下
                // Same band split as the left pass, but driven by UpNestDis and UpNestLength and
                // measured downward from the top face.
                int SideRebarNum_up = 1;
                if (UpNestDis != null && UpNestDis.Count != 0)
                    SideRebarNum_up = UpNestDis.Count + 1;
                for (int i = 0; i < SideRebarNum_up; i++)
                {
                    // With no nested regions the first band keeps the full inner rectangle set
                    // just above, which is why those points are reassigned before the loop.
                    if (i == 0)
                    {
                        if (UpNestDis != null && UpNestDis.Count != 0)
                        {//第一根竖向区域-------------------------------------------
                            // A nested region starting at the top face leaves no first band.
                            if (UpNestDis[0] == 0)
                            {
                                continue;
                            }
                            Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - OffsetV);
                            Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - OffsetV);
                            // The first band's bottom edge sits OffsetV below the start of the
                            // first nested region, measured down from the top.
                            Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - UpNestDis[i] - OffsetV);
                            Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - UpNestDis[i] - OffsetV);
                        }
                    }
                    else if (i == SideRebarNum_up - 1)
                    {//最后一根竖向区域-------------------------------------------
                        // The last band is dropped when the last region reaches the bottom face,
                        // checked against b within 100.
                        if (GMath.IsEqual((UpNestDis[i - 1] + UpNestLength[i - 1]), b, 100))
                        {
                            break;
                        }
                        // The last band starts at the end of the last region, with the inset taken
                        // back toward it, and runs to the bottom inner face.
                        Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - UpNestDis[i - 1] - UpNestLength[i - 1] + OffsetV);
                        Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - UpNestDis[i - 1] - UpNestLength[i - 1] + OffsetV);
                        Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, -rightdis + OffsetV);
                        Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, -rightdis + OffsetV);
                    }
                    else
                    {//中间竖向区域-------------------------------------------
                        // A middle band lies between the end of region i-1 and the start of region
                        // i.
                        Pt1 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - UpNestDis[i - 1] - UpNestLength[i - 1] + OffsetV);
                        Pt2 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - UpNestDis[i - 1] - UpNestLength[i - 1] + OffsetV);
                        Pt3 = ptt.Move(LHeightReal / 2 - OffsetV, leftdis - UpNestDis[i] - OffsetV);
                        Pt4 = ptt.Move(-LHeightReal / 2 + OffsetV, leftdis - UpNestDis[i] - OffsetV);
                    }
                    // Rotated after selection, like the left-to-right bands.
                    Pt1 = GMath.PtRotate(ptt, Pt1, Ang);
                    Pt2 = GMath.PtRotate(ptt, Pt2, Ang);
                    Pt3 = GMath.PtRotate(ptt, Pt3, Ang);
                    Pt4 = GMath.PtRotate(ptt, Pt4, Ang);
                    //起点为计数起始点
                    DbLine line1 = new DbLine(Pt1, Pt4);
                    // Here line1 is the left row and line2 the right row, both running top to
                    // bottom, so the bars are counted down the short side.
                    DbLine line2 = new DbLine(Pt2, Pt3);
                    double tmpdis = line1.GetLong();
                    // Same interval count and 0.05 rounding as the long side, but with
                    // HSideShortSpace; these spacings are not added to notedist1.
                    double ab = tmpdis / HSideShortSpace / scale;
                    int ab2 = (int)(tmpdis / HSideShortSpace / scale);
                    if (ab - ab2 > 0.05)
                    {
                        ab2++;
                    }
                    double ncesi = tmpdis / ab2;
                    if (IfStiBar)
                    {
                        // Same even/odd pairing rule as the left-to-right pass: even counts leave
                        // position ab2-1 for a tie.
                        if (ab2 % 2 == 0)
                        {
                            for (int j = 1; j < ab2 - 1; j += 2)
                            {
                                // The corners go left j, right j, right j+1, left j+1, which
                                // matches the stirrup order of the other pass for this
                                // orientation.
                                DbPt tmppt1 = GMath.GetPtOnLine(line1, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt1, 25 * scale, 27));
                                DbPt tmppt2 = GMath.GetPtOnLine(line2, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt2, 25 * scale, 27));
                                DbPt tmppt3 = GMath.GetPtOnLine(line2, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt3, 25 * scale, 27));
                                DbPt tmppt4 = GMath.GetPtOnLine(line1, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt4, 25 * scale, 27));
                                ExtStirrupBar aa1 = new ExtStirrupBar(tmppt1, tmppt2, tmppt3, tmppt4, scale);
                                // Type 2 shifts these pieces by hoopOffsetFcount rather than
                                // OffsetSc.
                                if (Type == 2)
                                {
                                    for (int ii = 0; ii < aa1.ConPts.Count; ii++)
                                    {
                                        aa1.ConPts[ii] = aa1.ConPts[ii] + hoopOffsetFcount;
                                    }
                                }
                                aa1.Activate();
                                Lines.AddRange(aa1.Lines);
                            }
                            //(约定)偶数排钢筋
                            DbPt endpt1 = GMath.GetPtOnLine(line1, true, (ab2 - 1) * ncesi);
                            // Single tie at the last interior position for even counts.
                            Circles.Add(new DbCircle(endpt1, 25 * scale, 27));
                            DbPt endpt2 = GMath.GetPtOnLine(line2, true, (ab2 - 1) * ncesi);
                            Circles.Add(new DbCircle(endpt2, 25 * scale, 27));
                            ExtTieBar aa2 = new ExtTieBar(endpt1, endpt2, scale);
                            if (Type == 2)
                            {
                                for (int ii = 0; ii < aa2.ConPts.Count; ii++)
                                {
                                    aa2.ConPts[ii] = aa2.ConPts[ii] + hoopOffsetFcount;
                                }
                            }
                            aa2.Activate();
                            Lines.AddRange(aa2.Lines);
                        }
                        else
                        {
                            //(约定)奇数排钢筋
                            for (int j = 1; j < ab2; j += 2)
                            {
                                // Odd counts pair every interior position into stirrups.
                                DbPt tmppt1 = GMath.GetPtOnLine(line1, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt1, 25 * scale, 27));
                                DbPt tmppt2 = GMath.GetPtOnLine(line2, true, j * ncesi);
                                Circles.Add(new DbCircle(tmppt2, 25 * scale, 27));
                                DbPt tmppt3 = GMath.GetPtOnLine(line2, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt3, 25 * scale, 27));
                                DbPt tmppt4 = GMath.GetPtOnLine(line1, true, (j + 1) * ncesi);
                                Circles.Add(new DbCircle(tmppt4, 25 * scale, 27));
                                ExtStirrupBar aa1 = new ExtStirrupBar(tmppt1, tmppt2, tmppt3, tmppt4, scale);
                                if (Type == 2)
                                {
                                    for (int ii = 0; ii < aa1.ConPts.Count; ii++)
                                    {
                                        aa1.ConPts[ii] = aa1.ConPts[ii] + hoopOffsetFcount;
                                    }
                                }
                                aa1.Activate();
                                Lines.AddRange(aa1.Lines);

                            }
                        }
                    }
                    else
                    {
                        // Without stirrups, a tie joins the left and right bar at every interior
                        // position.
                        for (int j = 1; j < ab2; j++)
                        {
                            DbPt tmppt1 = GMath.GetPtOnLine(line1, true, j * ncesi);
                            Circles.Add(new DbCircle(tmppt1, 25 * scale, 27));
                            DbPt tmppt2 = GMath.GetPtOnLine(line2, true, j * ncesi);
                            Circles.Add(new DbCircle(tmppt2, 25 * scale, 27));
                            ExtTieBar aa1 = new ExtTieBar(tmppt1, tmppt2, scale);
                            if (Type == 2)
                            {
                                for (int ii = 0; ii < aa1.ConPts.Count; ii++)
                                {
                                    aa1.ConPts[ii] = aa1.ConPts[ii] + hoopOffsetFcount;
                                }
                            }
                            aa1.Activate();
                            Lines.AddRange(aa1.Lines);
                        }
                    }
                }

                // Type 2 keeps no bar circles and, walking backwards so RemoveAt does not shift
                // unvisited items, removes every line whose penIndex is not 26, outline included.
                if (Type == 2)
                {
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
                    //端头筋按左右端的端头筋输入信息绘图
                    if (this.leftRowsCount > 0)
                    {
                        // The left note band is built on the left face, Lines[0], which the
                        // outline step placed first.
                        DbLine findline = Lines[0];
                        // Example: notedist1[0] 800, two rows, scale 4 gives 800+360=1160.
                        double height = this.notedist1[0] * (this.leftRowsCount - 1) + 90 * scale;
                        // The face is extended 50*scale past each end, so bars near the corners
                        // fall inside the note band.
                        DbPt ptl1 = GMath.GetPtOutLine(findline, true, 50 * scale);
                        DbPt ptl2 = GMath.GetPtOutLine(findline, false, 50 * scale);
                        findline = new DbLine(ptl1, ptl2);
                        // The band spans from 70*scale on one side of the extended face to height
                        // on the other; its four corners form the polygon for counting bars.
                        DbLine ptlist2 = GMath.LineOffset(findline, false, 70 * scale);
                        DbLine offsetline = GMath.LineOffset(findline, true, height);
                        List<DbPt> noteptlist = new List<DbPt>();
                        noteptlist.Add(offsetline.ptEnd);
                        noteptlist.Add(ptlist2.ptEnd);
                        noteptlist.Add(ptlist2.ptSt);
                        noteptlist.Add(offsetline.ptSt);
                        // The count includes every circle whose centre lies in the band, corner
                        // bars included, and becomes the leading number of the note text.
                        int num = 0;
                        foreach (DbCircle cirr in Circles)
                        {
                            if (GMath.IfPtInPolygon(cirr.CPt, noteptlist))
                            {
                                num++;
                            }
                        }
                        // The text is the bar count, then the grade symbol from GFunc.SteelGrade,
                        // then the diameter.
                        string stringtomake1 = num.ToString() + GFunc.SteelGrade((int)this.StlGrade)
                            + this.leftDia.ToString();
                        var aaa3 = new RebarNote(noteptlist, stringtomake1, 4);
                        // For angles between 0 and π the note is flipped off the top; the right
                        // note checks only Ang > π.
                        if (this.Ang > 0 && this.Ang < Math.PI)
                        {
                            aaa3.IfTop = false;
                        }
                        // The note is activated before its lines and texts are copied.
                        aaa3.Activate();
                        Lines.AddRange(aaa3.Lines);
                        Texts.AddRange(aaa3.Texts);
                    }
                    if (this.rightRowsCount > 0)
                    {
                        // Built from GMath.OpLine(Lines[1]) rather than Lines[1] itself; otherwise
                        // the same steps as the left note.
                        DbLine findline = GMath.OpLine(Lines[1]);
                        // Also uses the first band spacing, notedist1[0].
                        double height = this.notedist1[0] * (this.rightRowsCount - 1) + 90 * scale;
                        DbPt ptl1 = GMath.GetPtOutLine(findline, true, 50 * scale);
                        DbPt ptl2 = GMath.GetPtOutLine(findline, false, 50 * scale);
                        findline = new DbLine(ptl1, ptl2);
                        DbLine ptlist2 = GMath.LineOffset(findline, false, 70 * scale);
                        DbLine offsetline = GMath.LineOffset(findline, true, height);
                        List<DbPt> noteptlist = new List<DbPt>();
                        noteptlist.Add(offsetline.ptEnd);
                        noteptlist.Add(ptlist2.ptEnd);
                        noteptlist.Add(ptlist2.ptSt);
                        noteptlist.Add(offsetline.ptSt);
                        int num = 0;
                        foreach (DbCircle cirr in Circles)
                        {
                            if (GMath.IfPtInPolygon(cirr.CPt, noteptlist))
                            {
                                num++;
                            }
                        }
                        string stringtomake = num.ToString() + GFunc.SteelGrade((int)StlGrade)
                            + this.rightDia.ToString();
                        var aaa = new RebarNote(noteptlist, stringtomake, 4);
                        // This side's note is flipped for angles above π.
                        if (this.Ang > Math.PI)
                        {
                            aaa.IfTop = false;
                        }
                        aaa.Activate();
                        this.Lines.AddRange(aaa.Lines);
                        this.Texts.AddRange(aaa.Texts);
                    }
                    // Drawn only outside types 1 and 2; type 2 handles the cut flags inside the
                    // outer stirrup.
                    if (this.leftCutVis)//左侧剖断 绘制剖断线
                    {
                        DbLine templine;
                        // The left face is offset 250*scale outward; two connector lines join its
                        // ends to the face corners, and a break line is drawn along the offset
                        // line.
                        templine = GMath.LineOffset(Lines[0], false, scale * 250);
                        DbLine lastline1 = new DbLine(templine.ptSt, Lines[0].ptSt);
                        DbLine lastline2 = new DbLine(templine.ptEnd, Lines[0].ptEnd);
                        // The break line is activated first, then its lines are copied.
                        GuiBreakLine aawww1 = new GuiBreakLine(templine.ptSt, templine.ptEnd);
                        aawww1.Activate();
                        Lines.Add(lastline1);
                        Lines.Add(lastline2);
                        Lines.AddRange(aawww1.Lines);
                    }
                    // Same as the left break but offset from Lines[1] to the other side.
                    if (this.RightCutVis)//右侧剖断 绘制剖断线
                    {
                        DbLine templine;
                        templine = GMath.LineOffset(Lines[1], true, scale * 250);
                        DbLine lastline1 = new DbLine(templine.ptSt, Lines[1].ptSt);
                        DbLine lastline2 = new DbLine(templine.ptEnd, Lines[1].ptEnd);
                        GuiBreakLine aawww1 = new GuiBreakLine(templine.ptSt, templine.ptEnd);
                        aawww1.Activate();
                        Lines.Add(lastline1);
                        Lines.Add(lastline2);
                        Lines.AddRange(aawww1.Lines);
                    }
                }
            }
            // h and b go back to undrawn size with truncation, e.g. 1600/4 = 400, so B and H show
            // entered units; the next Activate measures them again from the control points.
            h = (int)(h / scale);
            b = (int)(b / scale);
            #endregion
        }
        #endregion

        #region m_Translation
        /// <summary>
        /// 移动后状态
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only grips whose Status is 1 move by (X, Y); the others keep their place.
            DbPt pt0, pt1, pt2, pt3, pt02, pt12, pt22, pt32;
            pt0 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            pt1 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            pt2 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            pt3 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            // The copy, not this element, gets the new points, so a preview leaves the original
            // untouched.
            DbElement aa = this.EleCopy(true);
            // Axis lines through the current left/right and top/bottom control points; they are
            // taken before any point changes.
            DbLine l1 = new DbLine(ConPts[0], ConPts[1], 9), l2 = new DbLine(ConPts[2], ConPts[3], 9);
            // Each moved grip is projected back onto its own axis, so a drag only changes length
            // or width. Example: on a horizontal member, moving ConPts[1] by (100,50) lengthens it
            // by 100 and ignores the 50.
            pt02 = GMath.FootPt(l1, pt0);
            pt12 = GMath.FootPt(l1, pt1);
            pt22 = GMath.FootPt(l2, pt2);
            pt32 = GMath.FootPt(l2, pt3);
            aa.ConPts[0] = pt02;
            aa.ConPts[1] = pt12;
            aa.ConPts[2] = pt22;
            aa.ConPts[3] = pt32;
            //进行扩展轮廓
            aa.Activate();
            // Returned already activated, so its drawing matches its new points.
            return aa;
        }

        /// <summary>
        /// 旋转状态
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="ang"></param>
        /// <returns></returns>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt0, pt1, pt2, pt3;
            // All four control points turn about pt by ang; Activate then takes the new direction
            // from ConPts[0] to ConPts[1].
            pt0 = ConPts[0].Rotate(pt, ang);
            pt1 = ConPts[1].Rotate(pt, ang);
            pt2 = ConPts[2].Rotate(pt, ang);
            pt3 = ConPts[3].Rotate(pt, ang);
            // Rotation is applied to a copy, leaving this element as it was.
            DbElement aa = EleCopy(true);
            aa.ConPts[0] = pt0;
            aa.ConPts[1] = pt1;
            aa.ConPts[2] = pt2;
            aa.ConPts[3] = pt3;
            //进行扩展轮廓
            aa.Activate();
            // The copy is redrawn before it is returned.
            return aa;
        }

        /// <summary>
        /// 镜像状态
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt0, pt1, pt2, pt3;
            // Each control point is mirrored in place, keeping its index, so Activate rebuilds the
            // faces from the mirrored positions.
            pt0 = ConPts[0].Mirror(line);
            pt1 = ConPts[1].Mirror(line);
            pt2 = ConPts[2].Mirror(line);
            pt3 = ConPts[3].Mirror(line);
            // The mirrored points go to a copy; this element is not changed.
            DbElement aa = EleCopy(true);
            aa.ConPts[0] = pt0;
            aa.ConPts[1] = pt1;
            aa.ConPts[2] = pt2;
            aa.ConPts[3] = pt3;
            //进行扩展轮廓
            aa.Activate();
            // The copy is redrawn before it is returned.
            return aa;
        }

        /// <summary>
        /// 移动更改
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove_s(double X, double Y)
        {
            // Same grip rule and projection as BackDbEle_s, but applied to this element itself.
            DbPt pt0, pt1, pt2, pt3, pt02, pt12, pt22, pt32;
            // Grips whose Status is not 1 keep their position.
            pt0 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            pt1 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            pt2 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            pt3 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            // The axes come from the points before the move, so each grip slides only along its
            // original axis.
            DbLine l1 = new DbLine(ConPts[0], ConPts[1], 9), l2 = new DbLine(ConPts[2], ConPts[3], 9);
            pt02 = GMath.FootPt(l1, pt0);
            pt12 = GMath.FootPt(l1, pt1);
            pt22 = GMath.FootPt(l2, pt2);
            pt32 = GMath.FootPt(l2, pt3);
            // The projected points replace the control points, and the following Activate snaps
            // them to the new face midpoints.
            ConPts[0] = pt02;
            ConPts[1] = pt12;
            ConPts[2] = pt22;
            ConPts[3] = pt32;
            //进行扩展轮廓
            Activate();
        }

        /// <summary>
        /// 工具栏显示
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        public override void EleTips(out string str1, out string str2)
        {
            // A fixed label naming a straight edge member; no second line of text is given.
            str1 = "一字形边缘构件";
            str2 = null;
        }
        #endregion
    }
}
