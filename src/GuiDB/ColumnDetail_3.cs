/*
 * Builds the reinforcement detail of a round column. Editable properties hold the column diameter,
 * bar diameter, bar and bundle counts and tie layout. Most setters then call WriteTable, while the
 * two loft settings call Activate. Activate parses stiRebartext, rounds the bar counts to
 * multiples of four and picks which quadrant positions get ties. It then fills Lines and Circles
 * with the section, or, in the Num1 detail type, with the hoop and each tie laid out separately;
 * in other types it also computes areas, ratios and the leg gaps kept in StiDis. DataSave,
 * DataLoad and EleCopy must handle the same private fields in the same order after the shared
 * ColumnDetail data.
 */
using System;
using System.Drawing.Design;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using CyvaZa;
using SyteNix;

namespace GuiDB
{
	/// <summary>
	/// 圆柱式钢筋
	/// </summary>
	[Serializable]
	public class ColumnDetail_3 : ColumnDetail
	{
        #region DbEmty
        /// <summary>
        /// 圆柱直径
        /// </summary>
        private int d;
        /// <summary>
        /// 单向箍筋肢数
        /// </summary>
        private int stiNum;
        /// <summary>
		/// 圆柱式钢筋--直径
		/// </summary>
        [Category("字符数据"), DisplayName("圆柱直径:"), Description("圆柱直径"), ReadOnly(false)]
        public int D
        {
            get
            {
                return d;
            }
            set
            {
                d = value;
                // The diameter is stored unchecked before WriteTable. Counts given to the other
                // setters are also kept raw here; Activate does all rounding.
                WriteTable();
            }
        }
        /// <summary>
        /// 圆柱式钢筋--钢筋直径
        /// </summary>
        public int dia = 8;
        /// <summary>
        /// 圆柱式钢筋--钢筋直径
        /// </summary>
        [Category("字符数据"), DisplayName("钢筋直径:"), Description("钢筋直径"), ReadOnly(false)]
        public int Dia
        {
            get
            {
                return dia;
            }
            set
            {
                dia = value;
                WriteTable();
            }
        }
        /// <summary>
        /// 圆柱式钢筋--箍筋肢数
        /// </summary>
        [Category("字符数据"), DisplayName("单向箍筋肢数:"), Description("单向箍筋肢数"), ReadOnly(true)]
        public int StiNum
        {
            get
            {
                return stiNum;
            }
            set
            {
                // StiNum is shown read-only. Activate resets stiNum and recounts it on every run,
                // so a value set here lasts only until the next Activate, and this setter calls no
                // WriteTable.
                stiNum = value;
            }
        }
        /// <summary>
        /// 箍筋类型
        /// </summary>
        public int stiBarType = 0;
        /// <summary>
        /// 圆柱式钢筋--箍筋类型
        /// </summary>
        [Category("字符数据"), DisplayName("箍筋类型:"), Description("箍筋类型"), ReadOnly(false)]
        public int StiBarType
        {
            get
            {
                return stiBarType;
            }
            set
            {
                stiBarType = value;
                // 0 keeps a tie at every quadrant position. Values from 1 to rowsCount/4 pick a
                // sparser pattern in Activate, and larger values fall back to the full set.
                WriteTable();
            }
        }
        
        /// <summary>
        /// 加筋数量
        /// </summary>
        public int bundle = 0;
        /// <summary>
        /// 圆柱式钢筋--加筋数量
        /// </summary>
        [Category("字符数据"), DisplayName("并筋根数:"), Description("并筋根数"), ReadOnly(false)]
        public int Bundle
        {
            get
            {
                return bundle;
            }
            set
            {
                bundle = value;
                // Activate rounds this up to a multiple of four and caps it at rowsCount; for
                // example, 6 with 8 outer bars becomes 8.
                WriteTable();
            }
        }
        /// <summary>
        /// 圆柱式钢筋--纵筋数量
        /// </summary>
        public int rowsCount = 8;
        /// <summary>
		/// 圆柱式钢筋--纵筋数量
		/// </summary>
        [Category("字符数据"), DisplayName("外圈纵筋根数:"), Description("外圈纵筋根数"), ReadOnly(false)]
        public int RowsCount
        {
            get
            {
                return rowsCount;
            }
            set
            {
                rowsCount = value;
                // Activate rounds this up to a multiple of four, so 10 becomes 12.
                WriteTable();
            }
        }
        /// <summary>
        /// 圆柱箍筋---是否圆弧
        /// </summary>
        public bool ifArcSti = true;
        /// <summary>
        /// 圆柱箍筋---是否圆弧箍
        /// </summary>
        [Category("字符数据"), DisplayName("圆弧箍筋:"), Description("是否采用圆弧箍"), ReadOnly(false)]
        public bool IfArcSti
        {
            get
            {
                return ifArcSti;
            }
            set
            {
                ifArcSti = value;
                // When true and a quadrant holds more than two bars, the ties at the first and
                // last inner positions become arc ties (ExtStirrupBar1) instead of rectangular
                // ones.
                WriteTable();
            }
        }
        
        /// <summary>
        /// Loft mode handed to GFunc.RebarLoftDir for the ties collected in bEleList when deType is
        /// Num1.
        /// </summary>
        private WallRebarLoftType wallLoft1 = WallRebarLoftType.Num3;
        [Category("几何数据"), DisplayName("X向放样方式:"), Description("X向放样方式"), ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft1
        {
            get { return wallLoft1; }
            set
            {
                wallLoft1 = value;
                Activate();
            }
        }
        /// <summary>
        /// Loft mode for the ties collected in rEleList in the Num1 layout.
        /// </summary>
        private WallRebarLoftType wallLoft2 = WallRebarLoftType.Num7;
        [Category("几何数据"), DisplayName("Y向放样方式:"), Description("Y向放样方式"), ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public WallRebarLoftType WallLoft2
        {
            get { return wallLoft2; }
            set
            {
                wallLoft2 = value;
                Activate();
            }
        }

        /// <summary>
        /// 两箍筋-放样线列表
        /// </summary>
        public List<DbPt> OutPts = new List<DbPt>();
        /// <summary>
        /// 圆柱钢筋纵向距离列表
        /// </summary>
        public List<double> StiDis = new List<double>();
        #endregion DbEmty

        #region DbGenerate
        /// <summary> 
        /// 圆柱钢筋
        /// </summary>
        public ColumnDetail_3()
        {
            // Adds no control point, yet Activate reads ConPts[0], so one must be present before
            // Activate runs.
            UniqueId = Guid.NewGuid().ToString();
            ColTypeNum = 3;
        }
        /// <summary>
        /// 圆柱钢筋
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="D0"></param>
        /// <param name="ScaleNum"></param>
        public ColumnDetail_3(DbPt pt, int D0, double ScaleNum = 4)
        {
            UniqueId = Guid.NewGuid().ToString();
            // A new point is built from the coordinates, so moving ConPts[0] in place later does
            // not move the caller's pt.
            ConPts.Add(new DbPt(pt.X, pt.Y));
            // scale multiplies only drawing sizes (outline d*scale, offsets 25*scale). d, dia and
            // proThick stay unscaled for the length and area figures.
            scale = ScaleNum;
            d = D0;
            ColTypeNum = 3;
        }
        #endregion DbGenerate

        #region DbVirtualRewrite
        /// <summary>
        /// DbElement 数据保存
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name and version 0 come first. DataLoad starts at the version integer, so
            // the reader must already be past the type string.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);

            //1.公有定义
            PubSave(binaryWriter);
            //2.私有函数
            //2.1类数据重写
            ColDSave(binaryWriter); //ColumnDetail部分

            //2.2私有数据
            binaryWriter.Write(d);
            // DataLoad reads these fields back in exactly this order, and EleCopy copies the same
            // set. Any field added or moved here needs the same change in both.
            binaryWriter.Write(dia);
            binaryWriter.Write(stiNum);
            binaryWriter.Write(stiBarType);
            binaryWriter.Write(bundle);
            binaryWriter.Write(rowsCount);
            binaryWriter.Write(ifArcSti);
            binaryWriter.Write((int)wallLoft1);
            binaryWriter.Write((int)wallLoft2);
            // StiDis is written as a count followed by that many doubles.
            binaryWriter.Write(StiDis.Count);
            foreach (double dis in StiDis)
            {
                binaryWriter.Write(dis);
            }
        }
        /// <summary>
        /// DbEle 数据载入
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            // A version other than 0 reads nothing further and leaves the defaults in place.
            if (ver == 0)
            {
                //1.公有定义
                PubLoad(binaryReader);
                //2.私有函数
                //2.1类数据重写
                ColDLoad(binaryReader); //ColumnDetail部分
                //2.2私有数据
                d = binaryReader.ReadInt32();
                dia = binaryReader.ReadInt32();
                stiNum = binaryReader.ReadInt32();
                stiBarType = binaryReader.ReadInt32();
                bundle = binaryReader.ReadInt32();
                rowsCount = binaryReader.ReadInt32();
                ifArcSti = binaryReader.ReadBoolean();
                wallLoft1 = (WallRebarLoftType)binaryReader.ReadInt32();
                wallLoft2 = (WallRebarLoftType)binaryReader.ReadInt32();
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Values are appended, so StiDis matches the saved list only when it starts
                    // empty, as on a newly built object.
                    StiDis.Add(binaryReader.ReadDouble());
                }
            }
        }
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The copy starts with its own new id. PubCopy and ColDCopy copy the base data before
            // the private fields below.
            ColumnDetail_3 newEle = new ColumnDetail_3();
            this.PubCopy(newEle);
            this.ColDCopy(newEle);

            //2.2私有数据
            newEle.d = this.d;
            newEle.dia = this.dia;
            newEle.stiNum = this.stiNum;
            newEle.stiBarType = this.stiBarType;
            newEle.bundle = this.bundle;
            newEle.rowsCount = this.rowsCount;
            newEle.ifArcSti = this.ifArcSti;
            newEle.wallLoft1 = this.wallLoft1;
            newEle.wallLoft2 = this.wallLoft2;
            // Items are added one by one, so the copy owns a separate StiDis list.
            int count = this.StiDis.Count;
            for (int i = 0; i < count; i++)
            {
                newEle.StiDis.Add(this.StiDis[i]);
            }
            // All three BackDbEle_ methods ask for this, replacing whatever id PubCopy left on the
            // copy.
            if (changeUid)
            {
                newEle.UniqueId = Guid.NewGuid().ToString();
            }
            return newEle;
        }
        /// <summary>
        /// DbElement 生成图元（参数设定后，进行图形的生成）
        /// </summary>
        public override void Activate()
		{
            // All outputs are rebuilt from scratch, so repeated calls do not pile up geometry.
            Lines.Clear();
            Circles.Clear();
            StiDis.Clear();
            //1.外立面圆
            DbCircle bigOutCir = new DbCircle(ConPts[0], d * scale, 9, false);
            Circles.Add(bigOutCir);
            int offDis = (int)(42.5 * scale);
            DbCircle outCircle = GMath.CircleOffset(bigOutCir, true, offDis);
            List<DbElement> bEleList = new List<DbElement>();
            List<DbElement> rEleList = new List<DbElement>();
            // stiRebartext needs at least two comma parts, and each part needs at least two
            // tokens, or the indexing throws. Unparsable tokens stay 0. Example:
            // "10@100/200,8@150" gives mainNum 10, mainSetNum 100, mainSecNum 200, tieDia 8 and
            // tieSpace 150.
            string[] rebarStrs = this.stiRebartext.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] sti = rebarStrs[1].Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
            int tieDia = 0;
            int.TryParse(sti[0], out tieDia);
            int tieSpace = 0;
            int.TryParse(sti[1], out tieSpace);
            string[] mainStr = rebarStrs[0].Split(new char[] { '@', '/' }, StringSplitOptions.RemoveEmptyEntries);
            int mainNum = 0;
            int.TryParse(mainStr[0], out mainNum);
            int mainSetNum = 0;
            int.TryParse(mainStr[1], out mainSetNum);
            int mainSecNum = 0;
            if (mainStr.Length == 3)
                int.TryParse(mainStr[2], out mainSecNum);

            // allStiLen sums the unscaled tie length. It starts with the hoop perimeter on
            // diameter d - 2*proThick - mainNum, and each tie added below adds its own length.
            double allStiLen = Math.PI * (d - proThick * 2 - mainNum);
            // rStiPt is the top tie corner at radius d/2 - proThick - mainNum - dia/2. Rotated
            // copies give each tie's half-width and half-height. These are int divisions, so a dia
            // of 25 halves to 12.
            DbPt rStiPt = this.ConPts[0].Move(0, d / 2 - proThick - mainNum - dia / 2);
            List<double> stiDisList = new List<double>();
            // stiDisList gathers tie leg positions measured across the section from one face. The
            // first entry, proThick + mainNum/2, is the hoop leg.
            stiDisList.Add(proThick + mainNum / 2);
            // stiNum counts legs crossing the section: 2 for the hoop, 1 more for the cross ties
            // and 2 per rectangular tie or end arc tie.
            this.stiNum = 2;
            double rebarCenterR = outCircle.Dia / 2;

            // Bars are laid out in four symmetric quadrants, so both counts round up to multiples
            // of four; bundle is then capped at rowsCount.
            rowsCount = (int)(Math.Ceiling(rowsCount / 4.0) * 4);
            // BarSpace is the clear gap between outer bars, rounded up. With d 600, proThick 20,
            // mainNum 10, dia 20 and 12 bars, π*520/12 - 20 ≈ 116.1 gives "117".
            BarSpace = Math.Ceiling(Math.PI * (d - proThick * 2 - mainNum * 2 - dia) / rowsCount - dia).ToString("f0");
            bundle = (int)(Math.Ceiling(bundle / 4.0) * 4);
            if (bundle > rowsCount)
            {
                bundle = rowsCount;
            }
            //2.纵筋
            DbPt rPt = ConPts[0].Move(0, rebarCenterR);
            DbText rText = null;
            if (Texts.Count > 0)
                rText = Texts[0];
            // The first text, such as the one EleBeSel adds, becomes the label at the top of the
            // outline: total bars (outer plus bundle), the grade string and dia.
            if (rText != null)
            {
                rText.Pt = ConPts[0].Move(0, d * scale / 2);
                rText.TypeIndex = 2;
                rText.TextStr = (rowsCount + bundle).ToString() + GFunc.SteelGrade((int)stlGrade) + dia.ToString();
                rText.HorAlign = 0;
                rText.VerAlign = 2;
            }
            // Bars per quadrant; 16 outer bars give sideCount 4 and 8 bundle bars give bundleSide
            // 2.
            int sideCount = rowsCount / 4;
            int bundleSide = bundle / 4;
            List<int> rBend = new List<int>();

            // rBend lists the quadrant positions that receive a tie, and by default every position
            // does. Position 0 means the two cross ties through the centre; position i means the
            // tie through the bars i steps from the top and bottom.
            for (int i = 0; i < sideCount; i++)
            {
                rBend.Add(i);
            }
            // j grows from 1 until the pattern has at least two positions, starts at 0 or 1 and
            // has no gap above 2; with 8 bars it stops at j 1. One last pass uses j = stiBarType +
            // j - 1. Example with 16 bars: j 3 first gives [0,2], so stiBarType 1 keeps [0,2] and
            // stiBarType 2 (j 4) gives [1,3].
            if (stiBarType != 0 && stiBarType <= rowsCount / 4)
            {
                bool breakFlag = false;
                int j = 0;
                bool addFlag = true;
                while (true)
                {
                    rBend.Clear();
                    if (addFlag)
                    {
                        j++;
                    }
                    else
                    {
                        j = stiBarType + j - 1;
                        breakFlag = true;
                    }
                    // An odd j includes position 0, the cross ties.
                    int oneOff = j % 2;
                    if (oneOff == 1)
                    {
                        rBend.Add(0);
                    }
                    // An even sideCount builds around middle = sideCount/2. An odd j/2 adds
                    // middle, and each pair adds middle ± j1; once j1 reaches middle it is reduced
                    // by middle, plus one when middle is even.
                    if (sideCount % 2 == 0)
                    {
                        int middle = sideCount / 2;
                        int oneMid = j / 2;
                        if (oneMid > 0 && oneMid % 2 != 0)
                        {
                            rBend.Add(middle);
                        }
                        int offNum = oneMid / 2;
                        for (int i = 0; i < offNum; i++)
                        {
                            int j1 = 2 * (i + 1);
                            if (j1 >= middle)
                            {
                                j1 = j1 - middle + (middle % 2 != 0 ? 0 : 1);
                            }
                            rBend.Add(middle - j1);
                            rBend.Add(middle + j1);
                            if (j1 >= middle)
                            {
                                if (!rBend.Contains(middle))
                                {
                                    rBend.Add(middle);
                                }
                            }
                        }
                    }
                    else
                    {
                        // An odd sideCount uses pairs middle - j1 and middle + j1 + 1 around
                        // middle = (sideCount-1)/2. Position 0 is added when offNum*2 equals j/2 +
                        // 1 and offNum is not 1.
                        int middle = (sideCount - 1) / 2;
                        int oneMid = j / 2;
                        int offNum = oneMid / 2 + 1;
                        if (oneMid == 0)
                        {
                            offNum = 0;
                        }
                        if (offNum * 2 == oneMid + 1 && offNum != 1)
                        {
                            if (!rBend.Contains(0))
                            {
                                rBend.Add(0);
                            }
                        }
                        for (int i = 0; i < offNum; i++)
                        {
                            int j1 = 2 * i + 1;
                            if (j1 >= middle)
                            {
                                j1 = j1 - middle - (middle % 2 != 0 ? 0 : 1);
                            }
                            rBend.Add(middle - j1);
                            rBend.Add(middle + j1 + 1);
                        }
                    }
                    // Sorting lets the gap test compare neighbours. rBend[0]*2 > 2 means the first
                    // position is 2 or more.
                    rBend.Sort();
                    if (rowsCount > 8)
                    {
                        addFlag = false;
                        if (rBend.Count == 1)
                        {
                            addFlag = true;
                        }
                        else if (rBend[0] * 2 > 2)
                        {
                            addFlag = true;
                        }
                        else
                        {
                            for (int i = 0; i < rBend.Count - 1; i++)
                            {
                                if (rBend[i + 1] - rBend[i] > 2)
                                {
                                    addFlag = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                        addFlag = false;

                    if (breakFlag)
                    {
                        break;
                    }
                }
            }
            // A pattern starting at 2 or later also gets the cross ties at 0. Reading rBend[0]
            // needs a non-empty list, which the default gives for any positive rowsCount.
            if (rBend[0] * 2 > 2)
            {
                rBend.Add(0);
            }

            // The four cardinal bars lie on rebarCenterR. The b* points sit 25*scale inside them
            // and hold the cardinal bundle bars.
            DbPt downPt = ConPts[0].Move(0, -rebarCenterR);
            DbPt leftPt = ConPts[0].Move(-rebarCenterR, 0);
            DbPt rightPt = ConPts[0].Move(rebarCenterR, 0);
            DbPt bDownPt = rPt.Move(0, -25 * scale);
            DbPt bUpPt = downPt.Move(0, 25 * scale);
            DbPt bLeftPt = leftPt.Move(25 * scale, 0);
            DbPt bRightPt = rightPt.Move(-25 * scale, 0);
            // The vertical cross tie goes to bEleList and the horizontal one to rEleList. Its leg
            // position d/2 + dia/2 + mainNum/2 and its length d - proThick - mainNum/2 feed the
            // gap and volume figures.
            if (rBend.Contains(0))
            {
                ExtTieBar bEle = new ExtTieBar(rPt, downPt, scale);
                ExtTieBar rEle = new ExtTieBar(leftPt, rightPt, scale);
                bEle.Activate();
                Lines.AddRange(bEle.Lines);
                rEle.Activate();
                Lines.AddRange(rEle.Lines);
                stiDisList.Add(d / 2 + dia / 2 + mainNum / 2);
                this.stiNum += 1;
                allStiLen += d - proThick - mainNum / 2;
                bEleList.Add(bEle);
                rEleList.Add(rEle);
            }

            // oneEle is the outer hoop. Its last two points are replaced at i == 1, so it is
            // activated only after the loop.
            ExtStirrupBar1 oneEle = new ExtStirrupBar1(ConPts[0], rPt, leftPt, rightPt, scale);
            Circles.Add(new DbCircle(rPt, scale * 25, 27, true));
            Circles.Add(new DbCircle(downPt, scale * 25, 27, true));
            Circles.Add(new DbCircle(leftPt, scale * 25, 27, true));
            Circles.Add(new DbCircle(rightPt, scale * 25, 27, true));

            if (bundleSide > 0)
            {
                Circles.Add(new DbCircle(bDownPt, 25 * scale, 27, true));
                Circles.Add(new DbCircle(bUpPt, 25 * scale, 27, true));
                Circles.Add(new DbCircle(bLeftPt, 25 * scale, 27, true));
                Circles.Add(new DbCircle(bRightPt, 25 * scale, 27, true));
            }
            // Bars are spaced angStep = π/(2*sideCount) apart, so 16 bars give 22.5°. Each i adds
            // four mirrored bars, which with the four cardinal bars makes 4*sideCount = rowsCount.
            double angStep = Math.PI / (sideCount * 2.0);
            DbPt dPt1 = null, dPt2 = null, dPt3 = null, dPt4 = null;
            for (int i = 1; i < sideCount; i++)
            {
                DbPt temRPt = rPt.Rotate(ConPts[0], angStep * i);
                DbPt tem2RPt = rPt.Rotate(ConPts[0], -angStep * i);
                DbPt temDownPt = downPt.Rotate(ConPts[0], angStep * i);
                DbPt tem2DownPt = downPt.Rotate(ConPts[0], -angStep * i);
                DbPt temStiPt = rStiPt.Rotate(ConPts[0], angStep * i);
                Circles.Add(new DbCircle(temRPt, scale * 25, 27, true));
                Circles.Add(new DbCircle(tem2RPt, scale * 25, 27, true));
                Circles.Add(new DbCircle(temDownPt, scale * 25, 27, true));
                Circles.Add(new DbCircle(tem2DownPt, scale * 25, 27, true));
                DbPt temRightPt = rightPt.Rotate(ConPts[0], angStep * i);
                DbPt tem6PtTo1 = temDownPt.Move(0, 25 * scale);
                DbPt tem6PtTo2 = temRightPt.Move(-25 * scale, 0);
                // Rectangular ties are used unless ifArcSti is set, sideCount is above 2 and the
                // position is 1 or sideCount-1.
                if (!this.ifArcSti || (i != 1 && i != sideCount - 1) || sideCount == 2)
                {
                    if (rBend.Contains(i))
                    {
                        ExtStirrupBar oneEle1 = new ExtStirrupBar(temRPt, tem2RPt, temDownPt, tem2DownPt, scale);
                        oneEle1.Activate();
                        Lines.AddRange(oneEle1.Lines);
                        // Rectangle length is 4*(half-width + half-height + mainNum + dia), taken
                        // from the rotated corner. Positions up to sideCount/2 go to bEleList,
                        // later ones to rEleList.
                        allStiLen += (Math.Abs(temStiPt.X - ConPts[0].X) + Math.Abs(temStiPt.Y - ConPts[0].Y) + mainNum + dia) * 4;
                        stiDisList.Add(d / 2 - Math.Abs(temStiPt.Y - ConPts[0].Y) - dia / 2 - mainNum / 2);

                        this.stiNum += 2;
                        if (i <= sideCount / 2)
                        {
                            bEleList.Add(oneEle1);
                        }
                        else
                        {
                            rEleList.Add(oneEle1);
                        }
                    }
                }
                else
                {
                    if (rBend.Contains(i))
                    {
                        // The arc at position 1 (ArcSti.Num2) adds only its length and joins
                        // bEleList. The one at sideCount-1 (ArcSti.Num1) also records a leg, adds
                        // 2 to stiNum and joins rEleList.
                        ExtStirrupBar1 arcEle = new ExtStirrupBar1(ConPts[0], temRPt, tem2DownPt, temDownPt, scale);
                        if (i == 1)
                        {
                            arcEle.arcStir = ArcSti.Num2;
                            allStiLen += (Math.Abs(temStiPt.Y - ConPts[0].Y) * 2 + mainNum + dia) * 2;
                            bEleList.Add(arcEle);
                        }
                        else if (i == sideCount - 1)
                        {
                            arcEle.arcStir = ArcSti.Num1;
                            allStiLen += (Math.Abs(temStiPt.X - ConPts[0].X) * 2 + mainNum + dia) * 2;
                            stiDisList.Add(d / 2 - Math.Abs(temStiPt.Y - ConPts[0].Y) - dia / 2 - mainNum / 2);
                            this.stiNum += 2;
                            rEleList.Add(arcEle);
                        }
                        arcEle.Activate();
                        Lines.AddRange(arcEle.Lines);
                    }
                }

                // At the first step the hoop ends are set to the bottom bars beside downPt, and
                // dPt3 and dPt4 keep those bars. dPt1 and dPt2 come from GMath.GetPtOnLine at
                // 25*scale toward the centre, turned ±45°; they seat bundle bars that would land
                // on the hoop ends.
                if (i == 1)
                {
                    oneEle.ConPts[2] = tem2DownPt;
                    oneEle.ConPts[3] = temDownPt;
                    {
                        {
                            dPt3 = tem2DownPt;
                            dPt4 = temDownPt;
                            dPt1 = GMath.GetPtOnLine(new DbLine(temDownPt, ConPts[0], 9), true, 25 * scale);
                            dPt1 = dPt1.Rotate(temDownPt, Math.PI / 4.0);
                            dPt2 = GMath.GetPtOnLine(new DbLine(tem2DownPt, ConPts[0], 9), true, 25 * scale);
                            dPt2 = dPt2.Rotate(tem2DownPt, -Math.PI / 4.0);
                        }
                    }
                }
                // Each i below bundleSide adds four bundle bars beside that step's bars, with
                // offsets turning from horizontal to vertical past sideCount/2. A point within
                // 0.01 of dPt3 or dPt4 is swapped for dPt2 or dPt1. With the cardinal four, this
                // places 4*bundleSide = bundle bars.
                if (i < bundleSide)
                    {
                        DbPt tStiPt1 = temRPt.Move(17.5 * scale, -17.5 * scale);
                        DbPt tStiPt2 = leftPt.Rotate(ConPts[0], angStep * i);
                        DbPt tStiPt3 = tStiPt2.Move(25 * scale, 0);
                        if (i > sideCount / 2)
                        {
                            tStiPt3 = tStiPt2.Move(0, 25 * scale);
                            tem6PtTo1 = temDownPt.Move(-25 * scale, 0);
                            tem6PtTo2 = temRightPt.Move(0, -25 * scale);
                        }
                        if (dPt3 != null)
                        {
                            if (GMath.IfOverlap(tStiPt2, dPt3, 0.01))
                            {
                                tStiPt3 = dPt2;
                            }
                        }
                        Circles.Add(new DbCircle(tStiPt1, 25 * scale, 27, true));
                        Circles.Add(new DbCircle(tStiPt3, 25 * scale, 27, true));
                        if (dPt4 != null)
                        {
                            if (GMath.IfOverlap(temDownPt, dPt4, 0.01))
                            {
                                tem6PtTo1 = dPt1;
                            }
                        }
                        Circles.Add(new DbCircle(tem6PtTo1, 25 * scale, 27, true));
                        Circles.Add(new DbCircle(tem6PtTo2, 25 * scale, 27, true));
                    }
            }
            // Without cross ties, the last recorded leg position x is mirrored as d - x; for
            // example, 40 adds 560 when d is 600.
            if (!rBend.Contains(0))
            {
                stiDisList.Add(d - stiDisList[stiDisList.Count - 1]);
            }
            oneEle.Activate();
            Circles.AddRange(oneEle.Circles);
            for (int i = 0; i < Texts.Count; i++)
            {
                Texts[i].CalOutRec(graphics_font, TextScaleIndex);
            }

            Lines.AddRange(oneEle.Lines);
            // The element area is the circle of radius d*scale/2 around the control point.
            EleArea = new DbEleArea(ConPts[0], (int)(d * scale / 2));

            // In Num1 only the hoop remains in place. bEleList ties are sorted by rising Y and
            // stacked, and rEleList ties by falling Y.
            if (deType == ColDetailType.Num1)
            {
                Lines.Clear();
                Circles.Clear();
                
                Circles.AddRange(oneEle.Circles);
                Lines.AddRange(oneEle.Lines);
                bEleList.Sort((x, y) =>
                {
                    double aY = x is ExtStirrupBar1 ? x.ConPts[1].Y : x.ConPts[0].Y;
                    double bY = y is ExtStirrupBar1 ? y.ConPts[1].Y : y.ConPts[0].Y;
                    return aY.CompareTo(bY);
                });
                rEleList.Sort((x, y) =>
                {
                    double aY = x is ExtStirrupBar1 ? x.ConPts[1].Y : x.ConPts[0].Y;
                    double bY = y is ExtStirrupBar1 ? y.ConPts[1].Y : y.ConPts[0].Y;
                    return bY.CompareTo(aY);
                });

                Vector off1 = new Vector(-60 * scale, 0);
                Vector off2 = new Vector(0, -60 * scale);
                for (int i = 0; i < bEleList.Count; i++)
                {
                    // upY ends as the tie's lowest Y. Moving each point in place by offY puts it
                    // at the control point's Y plus 80*scale per earlier tie, and RebarLoftDir
                    // then applies wallLoft1 with offsets of 60*scale.
                    double upY = bEleList[i].ConPts[0].Y;
                    foreach (DbPt p in bEleList[i].ConPts)
                    {
                        if (upY > p.Y)
                        {
                            upY = p.Y;
                        }
                    }
                    double offY = ConPts[0].Y - upY;
                    for (int j = 0; j < bEleList[i].ConPts.Count; j++)
                    {
                        bEleList[i].ConPts[j].MoveSelf(0, offY + scale * (80 * i));
                        bEleList[i].ConPts[j] = GFunc.RebarLoftDir(bEleList[i].ConPts[j], (int)wallLoft1,
                            off1, off2);
                    }
                    bEleList[i].Activate();
                    Lines.AddRange(bEleList[i].Lines);
                }
                for (int i = 0; i < rEleList.Count; i++)
                {
                    // This mirrors the stacking along X: the smallest X (held in upY) moves to the
                    // control point's X plus 80*scale per earlier tie, and wallLoft2 is applied.
                    double upY = rEleList[i].ConPts[0].X;
                    foreach (DbPt p in rEleList[i].ConPts)
                    {
                        if (upY > p.X)
                        {
                            upY = p.X;
                        }
                    }
                    double offY = ConPts[0].X - upY;
                    for (int j = 0; j < rEleList[i].ConPts.Count; j++)
                    {
                        rEleList[i].ConPts[j].MoveSelf(offY + scale * (80 * i), 0);
                        rEleList[i].ConPts[j] = GFunc.RebarLoftDir(rEleList[i].ConPts[j], (int)wallLoft2,
                            off1, off2);
                    }
                    rEleList[i].Activate();
                    Lines.AddRange(rEleList[i].Lines);
                }

            }
            else
            {
                // Sorted leg positions become gaps, so [40, 300, 560] gives StiDis [260, 260].
                stiDisList.Sort();
                for (int i = 0; i < stiDisList.Count - 1; i++)
                {
                    StiDis.Add(stiDisList[i + 1] - stiDisList[i]);
                }

                // For d 600 with 16 bars of 20, the area is 282743.34, RebarAs is "50.27" (mm² /
                // 100) and RebarRatio is "1.778".
                double area1 = Math.PI * d * d / 4;
                this.AllArea = area1.ToString("f2");
                double rAs = (this.rowsCount + this.bundle) * Math.PI / 4 * dia * dia;
                this.RebarAs = (rAs / 100).ToString("f2");
                double rRa = (rAs / area1);
                this.RebarRatio = (rRa * 100).ToString("f3");
                // CorArea is the area inside the ties, on diameter d - 2*proThick - 2*mainNum.
                double area2 = Math.PI * (d - proThick * 2 - mainNum * 2) * (d - proThick * 2 - mainNum * 2) / 4;
                this.CorArea = area2.ToString("f2");

                // Single-bar areas for mainNum and tieDia. Each P value is bar area × stiNum ×
                // 100/spacing, and each A value is bar area × allStiLen, later divided by spacing
                // and core area.
                double sumstas = mainNum * mainNum * Math.PI / 4;
                double sumprimary = tieDia * tieDia * Math.PI / 4;
                double Ast = 0;
                double Asv = 0;
                double Ash = 0;
                double Psv = 0;
                double Psh = 0;
                double Ps = 0;
                if (mainSetNum != 0)
                {
                    Psh = sumstas * this.stiNum * (100.0 / mainSetNum);
                    Ast = sumstas * allStiLen;
                }
                if (mainSecNum != 0)
                {
                    Psv = sumstas * this.stiNum * (100.0 / mainSecNum);
                    Asv = sumstas * allStiLen;
                }
                if (tieSpace != 0)
                {
                    Ps = sumprimary * this.stiNum * (100.0 / tieSpace);
                    Ash = sumprimary * allStiLen;
                }

                // A zero spacing leaves its A value 0, and floating-point 0/0 gives NaN rather
                // than throwing.
                double rb = Ast / mainSetNum / area2;
                double pc = Asv / mainSecNum / area2;
                double rh = Ash / tieSpace / area2;
                // StiAs and StiRatio become comma lists: the mainSetNum entry, then the mainSecNum
                // entry or a copy of the first, then the tieSpace entry when it is non-zero. The
                // later ratios are left unformatted.
                this.StiAs = (Psh * stiSpace / 10000.0).ToString("f2");
                this.StiRatio = (rb * 100).ToString("f2");
                if (mainSecNum != 0)
                {
                    this.StiAs += "," + (Psv * stiSpace / 10000.0).ToString("f2");
                    this.StiRatio = StiRatio + "," + (pc * 100).ToString();
                }
                else
                {
                    this.StiAs += "," + this.StiAs;
                    this.StiRatio += "," + this.StiRatio;
                }
                if (tieSpace != 0)
                {
                    this.StiAs += "," + (Ps * stiSpace / 10000.0).ToString("f2");
                    this.StiRatio = StiRatio + "," + (rh * 100).ToString();
                }
            }
        }

        /// <summary>
        /// DbElement 元素的击活事件
        /// </summary>
        public override void EleBeSel()
		{
			//矩形框筋、木炭图的问号处理
			if(deType == ColDetailType.Num0)
			{
				// In Num0 a placeholder is added, and the following Activate rewrites it into the
				// bar label that EleTextBeEdit parses.
				DbText text1 = new DbText();
				text1.TextStr="???";
                text1.Tag = 0;
                Texts.Add(text1);
            }
            Activate();
        }

        /// <summary>
        /// DbElement 击活状态取消后的还原事件
        /// </summary>
        public override void EleBeUnSel()
        {
            // Dropping the texts before Activate removes the label until the element is selected
            // again.
            Texts.Clear();
            Activate();
        }

        public override void EleMove(double X, double Y)
        {
            List<DbElement> cImgs = new List<DbElement>();
            ColumnTable cImg = null;
            // In Num0 the move sits between TableRele1 and TableRele2, which share cImgs and cImg;
            // no Activate runs here.
            if (deType == ColDetailType.Num0)
            {
                TableRele1(cImgs, out cImg, EbDb.ActivView2D.GView);
            }

            // MoveSelf shifts the existing point object in place, unlike Move, which returns a new
            // point.
            ConPts[0].MoveSelf(X, Y);

            if (deType == ColDetailType.Num0)
            {
                TableRele2(cImgs, cImg);
            }
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only a point whose Status is 1 is shifted. The copy gets a new id and is activated
            // at nPt, while this element stays where it is.
            DbPt nPt = this.ConPts[0].Status == 1 ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            DbElement bEle = this.EleCopy(true);
            bEle.ConPts[0] = nPt;
            bEle.Activate();
            return bEle;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // The returned copy gets a new id and is activated at its unchanged control point.
            DbElement bEle = this.EleCopy(true);
            bEle.Activate();
            return bEle;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbElement bEle = this.EleCopy(true);
            bEle.Activate();
            return bEle;
        }

        /// <summary>
        /// DbElement 旋转变化事件
        /// </summary>
        /// <param name="Pt"></param>
        /// <param name="ang"></param>
        public override void EleMove_r(DbPt Pt, double ang)
        {
        }

        /// <summary>
        /// DbElement 镜像变化事件
        /// </summary>
        /// <param name="line"></param>
        public override void EleMove_m(DbLine line)
        {
        }

        public override void EleMove_s(double X, double Y)
        {
            List<DbElement> cImgs = new List<DbElement>();
            ColumnTable cImg = null;
            if (deType == ColDetailType.Num0)
            {
                TableRele1(cImgs, out cImg, EbDb.ActivView2D.GView);
            }

            // Unlike EleMove, this replaces ConPts[0] with a new point, and only when its Status
            // is 1.
            DbPt nPt = this.ConPts[0].Status == 1 ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            this.ConPts[0] = nPt;

            if (deType == ColDetailType.Num0)
            {
                TableRele2(cImgs, cImg);
            }
        }

        public override void EleTextBeEdit()
        {
            // The text splits on '!', '$', '_' and '#'. Only exactly two tokens that both parse to
            // non-zero integers are used, as count and bar diameter; any other edit is ignored.
            string[] str = this.Texts[0].TextStr.Split(new char[] { '!','$','_','#'},StringSplitOptions.RemoveEmptyEntries);
            if(str.Length == 2)
            {
                int num = 0;
                int diat = 0;
                int.TryParse(str[0],out num);
                int.TryParse(str[1], out diat);
                if(num!=0 && diat!=0)
                {
                    dia = diat;
                    // With bundle bars present, the count rounds up to a multiple of four and is
                    // split between outer and bundle bars, with rowsCount growing by 4 until
                    // bundle fits. Example: rowsCount 8, bundle 4, count 22 → 24 gives rowsCount
                    // 12 and bundle 12. A count below rowsCount drops the bundle.
                    if (bundle > 0)
                    {
                        num = (int)(Math.Ceiling(num / 4.0) * 4);
                        if(num < rowsCount)
                        {
                            bundle = 0;
                            rowsCount = num;
                        }
                        else
                        {
                            if (num <= 2 * rowsCount)
                            {
                                bundle = num - rowsCount;
                            }
                            else
                            {
                                while(num > 2 * rowsCount)
                                {
                                    rowsCount += 4;
                                    bundle = num - rowsCount;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without bundle bars the count is stored unrounded, and Activate rounds
                        // it later.
                        rowsCount = num;
                    }
                    WriteTable();
                }
            }
        }
        #endregion DbEleRewrite
    }
}
