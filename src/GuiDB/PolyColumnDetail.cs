/*
 * Models a column cross-section shaped as a trapezoid and draws it as lines and filled circles.
 * The top edge is B wide, the bottom edge extends further left and right by the two extension
 * amounts, and the height is H. Most property setters clamp their input and call Activate, which
 * rebuilds everything in order: the vertices around ConPts[0], the outline, the outer stirrup, the
 * corner, middle, extension and bundled bars, then the inner stirrups and ties. Activate then
 * rotates the drawing, sets EleArea and runs CalculateRein. Bar counts produced during Activate
 * feed CalculateRein, so the area and ratio strings are current only after a redraw. Unless ifBack
 * is set, Activate also finds a column table near the centre and links to it through ColTable and
 * WriteTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using GuiDB;
using System.IO;
using System.Windows;

namespace GuiDB
{
    /// <summary>
    /// Sizes, extensions and diameters are in model units. Every drawn coordinate is that value
    /// multiplied by scale and measured from the centre point held in ConPts[0].
    /// </summary>
    [Serializable]
    public class PolyColumnDetail : DbElement
    {
        //大样箍筋偏移
        private const int bigExStrOffset = 40;
        //纵筋偏移
        private const int vertiReinOffset = 40;
        //并筋偏移
        private const int offConstBind = 55;
        //纵筋直径
        public const int vertiReinDia = 25;
        private const int reinOffset = 25;

        //各类纵筋数量
        public int CorReinNum;
        /// <summary>
        /// These counts are overwritten by each Activate run and then read by CalculateRein. Until
        /// the first Activate they stay 0.
        /// </summary>
        public int HReinNum;
        public int BReinNum;
        public int LExtentReinNum;
        public int RExtentReinNum;

        //保护层厚度
        private int proThick = 25;

        [Category("字符数据")]
        [DisplayName("保护层厚度：")]
        [Description("保护层厚度")]
        [ReadOnly(false)]
        public int ProThick {
            get { return proThick; }
            // Unlike most setters here, this one does not call Activate, so the drawing is not
            // rebuilt when the value changes.
            set { proThick = value;}
        }
        //放大系数
        private double scale = 4;

        [Category("字符数据")]
        [DisplayName("放大系数:")]
        [Description("绘图放大系数")]
        [ReadOnly(false)]
        public double Scale
        {
            get { return scale; }
            // Every offset, bar size and vertex position is multiplied by scale, so a change here
            // redraws the whole detail. For example, B=600 at scale 4 gives an outline 2400 units
            // wide.
            set { scale = value;Activate(); }
        }

        //纵筋等级
        private SteelGrade stlGrade = SteelGrade.Num2;

        [Category("几何数据")]
        [DisplayName("纵筋等级:")]
        [Description("纵筋等级")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StlGrade
        {
            get { return stlGrade; }
            set { stlGrade = value;Activate(); }
        }

        private SteelGrade stiGrade = SteelGrade.Num2;

        [Category("几何数据")]
        [DisplayName("箍筋等级:")]
        [Description("箍筋等级")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public SteelGrade StiGrade
        {
            get { return stiGrade; }
            set { stiGrade = value;Activate(); }
        }

        //截面大小
        private int b = 600;

        [Category("几何数据")]
        [DisplayName("B:")]
        [Description("B边长度")]
        [ReadOnly(false)]
        public int B
        {
            get { return b; }
            // Zero or negative input is stored as 1, which keeps the vertex width and the area in
            // CalculateRein positive.
            set { b = value > 0 ? value : 1; Activate(); }
        }
        private int h = 600;

        [Category("几何数据")]
        [DisplayName("H:")]
        [Description("H边长度")]
        [ReadOnly(false)]
        public int H
        {
            get { return h; }
            // Same clamp as B: any value of 0 or less becomes 1.
            set { h = value > 0 ? value : 1; Activate(); }
        }

        //箍筋类型
        private ColumnStirrupType bstirrupType = ColumnStirrupType.Type1;

        [Category("字符数据")]
        [DisplayName("B边箍筋类型:")]
        [Description("B边箍筋类型")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ColumnStirrupType BStirrupType
        {
            get { return bstirrupType; }
            set { bstirrupType = value;Activate(); }
        }
        private ColumnStirrupType hstirrupType = ColumnStirrupType.Type1;

        [Category("字符数据")]
        [DisplayName("H边箍筋类型:")]
        [Description("H边箍筋类型")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ColumnStirrupType HStirrupType
        {
            get { return hstirrupType; }
            set { hstirrupType = value; Activate(); }
        }

        //柱大样类型
        private ColDetailType deType = ColDetailType.Num0;

        [Category("几何数据")]
        [DisplayName("柱大样类型:")]
        [Description("柱大样类型")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ColDetailType DeType
        {
            get { return deType; }
            set { deType = value;Activate(); }
        }

        //是否采用并筋设计
        public bool ifCorBundle = false;

        [Category("字符数据")]
        [DisplayName("角筋是否并筋:")]
        [Description("角筋是否并筋")]
        [ReadOnly(false)]
        public bool IfCorBundle
        {
            get { return ifCorBundle; }
            // When true, GetCorRein adds a second ring of corner circles, so CorReinNum becomes 8
            // instead of 4 on the next Activate.
            set { ifCorBundle = value; Activate(); }
        }

        //角筋直径
        private int corDia = 12;

        [Category("字符数据")]
        [DisplayName("角筋直径:")]
        [Description("角筋直径")]
        [ReadOnly(false)]
        public int CorDia
        {
            get { return corDia; }
            // Zero or negative input falls back to 12. The setter only pushes data to a linked
            // table; RebarAs and RebarRatio use the new diameter only after the next Activate runs
            // CalculateRein.
            set { corDia = value > 0 ? value : 12;WriteTable(); }
        }

        //左拉伸量
        private int leftExtension = 0;

        [Category("字符数据")]
        [DisplayName("左拉伸量:")]
        [Description("左下角点向左拉伸量（大于等于0）")]
        [ReadOnly(false)]
        public int LeftExtension
        {
            get { return leftExtension; }
            // Negative input becomes 0. The value widens the bottom-left vertex. Values of 200 or
            // more also add a row of extension bars, one row per full 200.
            set { leftExtension = value >=0 ? value : 0;Activate(); }
        }

        //右拉伸量
        private int rightExtension = 0;

        [Category("字符数据")]
        [DisplayName("右拉伸量:")]
        [Description("右下角点向右边拉伸量（大于等于0）")]
        public int RightExtension
        {
            get { return rightExtension; }
            // Mirror of LeftExtension for the bottom-right vertex and the right extension bars.
            set { rightExtension = value >= 0 ? value : 0; Activate(); }
        }

        //b边的钢筋文字
        private string bRebarStr = "xxxx";

        [Category("字符数据")]
        [DisplayName("B边中部钢筋文字:")]
        [Description("B边中部钢筋文字")]
        [ReadOnly(true)]
        public string BRebarStr
        {
            get { return bRebarStr; }
            // Shown read-only in the property grid, but the setter stores any value without
            // redrawing.
            set { bRebarStr = value; }
        }

        //b边的钢筋文字是否需要显示
        private bool bRebarStrVisible = false;

        [Category("字符数据")]
        [DisplayName("B边中部钢筋文字是否可见:")]
        [Description("B边中部钢筋文字是否可见")]
        [ReadOnly(false)]
        public bool BRebarStrVisible
        {
            get { return bRebarStrVisible; }
            set { bRebarStrVisible = value; }
        }

        //b边纵筋排数
        private int bRowsCount = 1;

        [Category("字符数据")]
        [DisplayName("B边中部纵筋排数:")]
        [Description("B边中部纵筋排数")]
        [ReadOnly(false)]
        public int BRowsCount
        {
            get { return bRowsCount; }
            // Negative input becomes 0. The value is passed to GetMiddleVertiRein as the row count
            // for both the top and bottom B edges.
            set { bRowsCount = value >=0 ? value : 0;Activate(); }
        }

        //b边纵筋直径
        private int bDia = 12;

        [Category("字符数据")]
        [DisplayName("B边中部纵筋直径:")]
        [Description("B边中部纵筋直径")]
        [ReadOnly(false)]
        public int BDia
        {
            get { return bDia; }
            // Changing this affects only the area figures from CalculateRein. Bar circles are
            // always drawn at 25 * scale, and the setter does not redraw.
            set { bDia = value > 0 ? value : 12; }
        }

        //B边箍筋肢数
        private int bStiNum = 0;

        [Category("字符数据")]
        [DisplayName("B边箍筋肢数:")]
        [Description("B边箍筋肢数")]
        [ReadOnly(true)]
        public int BStiNum
        {
            get { return bStiNum; }
            // Written by Activate from the H-side stirrups and ties. Any value set here is
            // overwritten on the next redraw.
            set { bStiNum = value; }
        }

        //b边的并筋
        private string bBundle = "多个排数以','隔开";

        [Category("字符数据")]
        [DisplayName("B边并筋：")]
        [Description("填写需要并筋的排数，多排以','隔开")]
        [ReadOnly(false)]
        public string BBundle
        {
            get { return bBundle; }
            // The default text is a prompt that GetBundleRowList treats as "no rows". Any other
            // text is parsed into 1-based row numbers.
            set { bBundle = value;Activate(); }
        }
        //h边的钢筋文字
        private string hRebarStr = "xxxx";

        [Category("字符数据")]
        [DisplayName("H边中部钢筋文字:")]
        [Description("H边中部钢筋文字")]
        [ReadOnly(true)]
        public string HRebarStr
        {
            get { return hRebarStr; }
            set { hRebarStr = value; }
        }

        //h边的钢筋文字是否需要显示
        private bool hRebarStrVisible = false;

        [Category("字符数据")]
        [DisplayName("H边中部钢筋文字是否可见:")]
        [Description("H边中部钢筋文字是否可见")]
        [ReadOnly(false)]
        public bool HRebarStrVisible
        {
            get { return hRebarStrVisible; }
            set { hRebarStrVisible = value; }
        }

        //h边纵筋排数
        private int hRowsCount = 1;

        [Category("字符数据")]
        [DisplayName("H边中部纵筋排数:")]
        [Description("H边中部纵筋排数")]
        [ReadOnly(false)]
        public int HRowsCount
        {
            get { return hRowsCount; }
            set { hRowsCount = value>=0 ? value : 0;Activate(); }
        }
        //h边纵筋直径
        private int hDia = 12;

        [Category("字符数据")]
        [DisplayName("H边中部纵筋直径:")]
        [Description("H边中部纵筋直径")]
        [ReadOnly(false)]
        public int HDia
        {
            get { return hDia; }
            set { hDia = value > 0 ? value : 12; }
        }

        //H边箍筋肢数
        private int hStiNum = 0;

        [Category("字符数据")]
        [DisplayName("H边箍筋肢数:")]
        [Description("H边箍筋肢数")]
        [ReadOnly(true)]
        public int HStiNum
        {
            get { return hStiNum; }
            set { hStiNum = value; }
        }
        //h边的并筋
        private string hBundle = "多个排数以','隔开";

        [Category("字符数据")]
        [DisplayName("H边并筋：")]
        [Description("填写需要并筋的排数，多排以','隔开")]
        [ReadOnly(false)]
        public string HBundle
        {
            get { return hBundle; }
            set { hBundle = value; Activate(); }
        }

        //左拉伸边的并筋
        private string leftExtensionBundle = "多个排数以','隔开";

        [Category("字符数据")]
        [DisplayName("左拉伸边并筋：")]
        [Description("填写需要并筋的排数，多排以','隔开")]
        [ReadOnly(false)]
        public string LeftExtensionBundle
        {
            get { return leftExtensionBundle; }
            set { leftExtensionBundle = value;Activate(); }
        }

        //右拉伸边的并筋
        private string rightExtensionBundle = "多个排数以','隔开";

        [Category("字符数据")]
        [DisplayName("右拉伸边并筋：")]
        [Description("填写需要并筋的排数，若为多排以','隔开")]
        [ReadOnly(false)]
        public string RightExtensionBundle
        {
            get { return rightExtensionBundle; }
            set { rightExtensionBundle = value;Activate();}
        }

        //箍筋文字
        private string stiText = "8@100/200";

        [Category("字符数据")]
        [DisplayName("箍筋直径与间距")]
        [Description("箍筋直径与间距")]
        public string StiText
        {
            get { return stiText; }
            set { stiText = value; }
        }
        //核心区箍筋文字
        private string stiCoreText = "8@100";

        [Category("字符数据")]
        [DisplayName("核心区箍筋直径与间距")]
        [Description("核心区箍筋直径与间距")]
        public string StiCoreText
        {
            get { return stiCoreText; }
            set { stiCoreText = value; }
        }

        //配表的柱子
        private ColumnTableRelatedDetail colTable = null;

        public ColumnTableRelatedDetail ColTable
        {
            get { return colTable; }
            // Assigning the same table again still runs the detach steps and then relinks it.
            // Activate relies on this every time it reassigns ColTable.
            set
            {
                //有一张表
                if (colTable != null)
                {
                    // The old table is cleared, unlinked from this detail and redrawn before the
                    // new value is stored, so it never keeps a stale back reference.
                    SyteNix.GFunc.ColDetailClear(colTable);
                    colTable.detail = null;
                    colTable.Activate();

                }
                //传入的另一张表
                if (value != null)
                {
                    // Linking works both ways, with the table's detail set to this element, and
                    // WriteTable then pushes the current figures into it.
                    colTable = value;
                    colTable.detail = this;
                    WriteTable();
                }
                else//传入的是null
                {
                    colTable = null;
                }
            }
        }

        /// <summary>
        /// True only on copies made by BackDbEle_s, _r and _m. It stops Activate from searching for
        /// and linking a table.
        /// </summary>
        private bool ifBack = false;

        /// <summary>
        /// No point is added to ConPts, so Activate and the move methods, which read ConPts[0],
        /// need a point added first or loaded by DataLoad.
        /// </summary>
        public PolyColumnDetail()
        {
            UniqueId = System.Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Fields are assigned directly, so B0 and H0 skip the setters' clamping and no drawing is
        /// built until Activate is called.
        /// </summary>
        public PolyColumnDetail(DbPt cPt, int B0, int H0, double ScaleNum = 4)
        {
            UniqueId = System.Guid.NewGuid().ToString();
            scale = ScaleNum;
            b = B0;
            h = H0;
            ConPts.Add(cPt);

        }
        //需要计算的数据
        public string AllArea = "xxxx";
        /// <summary>
        /// These strings hold "xxxx" until CalculateRein runs. RebarAs and RebarRatio are filled
        /// there; the others keep their initial text in this class.
        /// </summary>
        public string RebarAs = "xxxx";
        public string RebarRatio = "xxxx";
        public string CorArea = "xxxx";
        public string StirAs = "xxxx";
        public string StirRatio = "xxxx";
        public string RebarSpace = "xxxx";
        public string StirDis = "xxxx";
        /// <summary>
        /// Filled by GetStiInfo from StiText and StiCoreText. A part that fails to parse becomes 0
        /// through TryParse.
        /// </summary>
        public int StiDia = 0;
        public int StiNotDenseDis = 0;
        public int StiDenseDis = 0;
        public int StiCoreDia = 0;
        public int StiCoreDis = 0;


        /// <summary>
        /// Parses the stirrup text into diameter and spacing integers. It only overwrites a field
        /// when the split gives the expected number of parts, so other shapes leave the previous
        /// values in place.
        /// </summary>
        public void GetStiInfo()
        {

            // The normal text splits on '/' as well, so the default "8@100/200" becomes
            // ["8","100","200"].
            string[] line1 = StiText.Split(new char[] { '!', '$', '_', '#', '@','/'}, StringSplitOptions.RemoveEmptyEntries);
            // The core text does not split on '/', so "8@100/200" here would give ["8","100/200"],
            // and the second part would fail to parse and set StiCoreDis to 0.
            string[] line2 = StiCoreText.Split(new char[] { '!', '$', '_', '#', '@' }, StringSplitOptions.RemoveEmptyEntries);

            // With the defaults this gives StiDia 8, StiNotDenseDis 100 and StiDenseDis 200.
            if (line1.Length == 3)
            {
                int.TryParse(line1[0], out StiDia);
                int.TryParse(line1[1], out StiNotDenseDis);
                int.TryParse(line1[2], out StiDenseDis);
            }
            // An empty core text falls back to the first two parts of the normal text, so
            // "8@100/200" gives a core of 8 and 100.
            if (line2.Length == 0)
            {
                if (line1.Length >= 2)
                {
                    int.TryParse(line1[0], out StiCoreDia);
                    int.TryParse(line1[1], out StiCoreDis);
                }
            }
            else if (line2.Length == 2)
            {
                // With the default "8@100" this sets StiCoreDia to 8 and StiCoreDis to 100.
                int.TryParse(line2[0], out StiCoreDia);
                int.TryParse(line2[1], out StiCoreDis);
            }
        }

        //计算相关信息
        public void CalculateRein()
        {
            // This is the trapezoid area, (top + bottom) * H / 2, computed in int arithmetic
            // before conversion. For example, B=600, H=600 and no extensions gives 1200*600/2 =
            // 360000.
            AllArea = ((B + B + rightExtension + leftExtension) * H / 2).ToString();
            // Each bar area is pi*d^2/4. For a diameter of 12 that is about 113.10.
            double cornerReinArea = Math.PI * Math.Pow(corDia, 2) / 4;
            double bReinArea = Math.PI * Math.Pow(bDia, 2) / 4;
            double hReinArea = Math.PI * Math.Pow(hDia, 2) / 4;
            int iniReinNum = ifCorBundle ? 8 : 4;
            // B-edge, left extension and right extension bars all share bDia. Their counts already
            // include bundled bars because Activate adds those before calling this.
            double corAllArea = cornerReinArea * CorReinNum, bAllArea = bReinArea * (BReinNum + LExtentReinNum + RExtentReinNum), hAllArea = hReinArea * HReinNum;
            // Three comma-separated values (corner, B-side, H-side), each divided by 100 and
            // printed with two decimals. For example, four bars of 12 give 452.39/100, which
            // prints as "4.52".
            RebarAs = (corAllArea / 100).ToString("f2") + "," + (bAllArea / 100).ToString("f2") + "," + (hAllArea / 100).ToString("f2");
            // AllArea is read back from the string written a few lines above. The ratio is total
            // bar area over section area times 100, to three decimals.
            RebarRatio = ((corAllArea + bAllArea + hAllArea) / double.Parse(AllArea) * 100).ToString("f3");

            // Stirrup parsing runs last and is independent of the area figures.
            GetStiInfo();
        }


        //获取外轮廓
        public List<DbLine> GetOutlines(List<DbPt> vertexts)
        {
            // Builds one closed loop of edges, including the edge from the last point back to the
            // first, each with pen value 9. An empty list would fail on the closing edge's index.
            List<DbLine> lines = new List<DbLine>();
            for (int i = 0; i < vertexts.Count - 1; i++)
            {
                lines.Add(new DbLine(vertexts[i], vertexts[i + 1], 9));
            }
            lines.Add(new DbLine(vertexts[vertexts.Count - 1], vertexts[0], 9));
            return lines;
        }
        //获取截面的顶点
        //所有的顶点列表
        public List<DbPt> VertextsList = new List<DbPt>();
        /// <summary>
        /// Vertex order is fixed: 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left.
        /// GetOffsetPts results, and every index Activate uses on them, depend on this order.
        /// </summary>
        public void UpdateVertextList(DbPt cPt)
        {
            VertextsList.Clear();
            // The size is truncated to int before halving, so an odd scaled width loses half a
            // unit at each side.
            int vB = (int)(B * scale);
            int vH = (int)(H * scale);
            // Top corners sit at plus or minus half the scaled width. For B=H=600 at scale 4 they
            // are at (-1200, 1200) and (1200, 1200) from the centre.
            VertextsList.Add(cPt.Move(-vB / 2, vH / 2));
            VertextsList.Add(cPt.Move(vB / 2, vH / 2));
            // The extensions shift only the bottom corners outward, which turns the rectangle into
            // a trapezoid. They are scaled here as doubles, not truncated.
            VertextsList.Add(cPt.Move(vB / 2 + rightExtension * scale, -vH / 2));
            VertextsList.Add(cPt.Move(-vB / 2 - leftExtension * scale, -vH / 2));
        }
        //梁大样箍筋
        public ExtStirrupBar GetBigStir()
        {
            // The outer stirrup follows the outline offset by 40 * scale, the same offset used for
            // the corner bar centres.
            double offset = 40 * scale;
            List<DbPt> lowerStiPts = CyvaZa.GMath.GetOffsetPts(VertextsList, offset);
            ExtStirrupBar stirBig = new ExtStirrupBar(lowerStiPts[0], lowerStiPts[1], lowerStiPts[2], lowerStiPts[3], scale);
            return stirBig;
        }
        //获取截面角筋
        public List<DbCircle> GetCorRein()
        {
            // Places one circle on each vertex of the outline offset by 40 * scale. The bundled
            // ring uses 55 * scale, so a bundled bar sits 15 * scale further along the offset from
            // each corner bar.
            List<DbCircle> lowerReins = new List<DbCircle>();
            double offset = 40 * scale;
            //计算四个角筋所在点
            List<DbPt> lowerCircPt = CyvaZa.GMath.GetOffsetPts(VertextsList, offset);
            foreach (DbPt pt in lowerCircPt)
            {
                lowerReins.Add(new DbCircle(pt, 25 * scale, (int)ElementInfo.筋, true));
            }
            //如果是并筋
            if (IfCorBundle)
            {
                // 40 + 15 gives the second offset. Circles are added after the first ring, so
                // CorReinNum counts both rings.
                double bundleOffset = (40 + 15) * scale;
                List<DbPt> circPtCorBundle = CyvaZa.GMath.GetOffsetPts(VertextsList, bundleOffset);

                foreach (DbPt pt in circPtCorBundle)
                {
                    lowerReins.Add(new DbCircle(pt, 25 * scale, (int)ElementInfo.筋, true));
                }

            }
            return lowerReins;
        }
        //获取截面的中部纵筋
        //返回的列表是由排布从左到右构成的
        public List<DbCircle> GetMiddleVertiRein(DbLine line, int rowNum,bool includeEnd = false)
        {
            // Bars sit at the points that divide the line into rowNum + 1 parts. With includeEnd,
            // the line's end point is added after them.
            List<DbCircle> middleVertiRein = new List<DbCircle>();
            // rowNum + 1 is the number of parts the line is divided into. For example, a row count
            // of 2 divides the line into 3 parts.
            List<DbPt> circPts = CyvaZa.GMath.GetLineSegmentDivPts(line, (rowNum + 1));
            if (includeEnd)
            {
                // Only the end is added, not the start. Activate uses this so each extension row
                // ends at the point under the top corner bar.
                circPts.Add(line.ptEnd);
            }
            foreach (DbPt pt in circPts)
            {
                middleVertiRein.Add(new DbCircle(pt, 25 * scale, (int)ElementInfo.筋, true));
            }
            return middleVertiRein;
        }
        //获取单个面的箍筋和拉筋，\Type1,2,3,4
        //只生成和h边底部相关的箍筋
        public void GetStirAndTie(List<DbCircle> vertiReinList_1, List<DbCircle> vertiReinList_2, ref List<ExtStirrupBar> stirList, ref List<ExtTieBar> tieList, ColumnStirrupType stirReinType, List<int> bundleList, bool IsH = true)
        {
            // Both lists must be the same non-zero length and are matched by index. If they
            // differ, nothing is added. IsH selects the corner order of each stirrup and the hook
            // value, Num1 for H and Num2 for B. A stirrup gets the hook when the 1-based row of
            // its first bar is in bundleList.
            if (vertiReinList_1.Count == vertiReinList_2.Count && vertiReinList_1.Count != 0)
            {
                // Type1 encloses adjacent pairs of bars.
                if (stirReinType == ColumnStirrupType.Type1)
                {
                    if (vertiReinList_1.Count == 1)
                    {
                        // A single matched pair gets only a tie.
                        tieList.Add(new ExtTieBar(vertiReinList_1[0].CPt, vertiReinList_2[0].CPt, scale));
                    }
                    else if (vertiReinList_1.Count % 2 == 0)
                    {
                        // Even counts are fully covered by pairs. For example, 4 bars give
                        // stirrups over indices (0,1) and (2,3).
                        for (int i = 0; i < vertiReinList_1.Count - 1; i = i + 2)
                        {
                            if (IsH)
                            {
                                // Corner order for H: list_1[i], list_2[i], list_2[i+1],
                                // list_1[i+1].
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 1].CPt, vertiReinList_1[i + 1].CPt, scale);
                                stirList.Add(bb);

                                // i + 1 turns the 0-based index of the pair's first bar into the
                                // 1-based row the user typed.
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                // Corner order for B: list_1[i], list_1[i+1], list_2[i+1],
                                // list_2[i].
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 1].CPt, vertiReinList_2[i + 1].CPt, vertiReinList_2[i].CPt, scale);
                                stirList.Add(bb);

                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Odd counts pair up all bars but the last. For example, 5 bars give
                        // stirrups over (0,1) and (2,3), followed by a tie at 4.
                        for (int i = 0; i < vertiReinList_1.Count - 1; i = i + 2)
                        {
                            if (IsH)
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 1].CPt, vertiReinList_1[i + 1].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 1].CPt, vertiReinList_2[i + 1].CPt, vertiReinList_2[i].CPt, scale);
                                stirList.Add(bb);

                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }
                        // The leftover last bar of an odd count is held by a tie between its two
                        // matched bars.
                        tieList.Add(new ExtTieBar(vertiReinList_1[vertiReinList_1.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, scale));
                    }
                }

                // Type2 encloses groups of three bars, spanning index i to i+2, so the middle bar
                // of each group sits inside a stirrup.
                if (stirReinType == ColumnStirrupType.Type2)
                {
                    // A single pair gets only a tie.
                    if (vertiReinList_1.Count == 1)
                    {
                        tieList.Add(new ExtTieBar(vertiReinList_1[0].CPt, vertiReinList_2[0].CPt, scale));

                    }
                    else if (vertiReinList_1.Count == 2)
                    {
                        // With exactly two bars, both are enclosed by one stirrup. The hook
                        // depends on row 1.
                        if (IsH)
                        {
                            ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[0].CPt, vertiReinList_2[0].CPt, vertiReinList_2[1].CPt, vertiReinList_1[1].CPt, scale);
                            stirList.Add(bb);
                            if (bundleList.Contains(1))
                            {
                                bb.hook = StiHook.Num1;
                            }
                        }
                        else
                        {

                            ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[0].CPt, vertiReinList_1[1].CPt, vertiReinList_2[1].CPt, vertiReinList_2[0].CPt, scale);
                            stirList.Add(bb);

                            if (bundleList.Contains(1))
                            {
                                bb.hook = StiHook.Num2;
                            }
                        }

                    }
                    else if (vertiReinList_1.Count % 3 == 0)
                    {
                        //绘制箍筋
                        for (int i = 0; i < vertiReinList_1.Count - 1; i = i + 3)
                        {
                            // Counts divisible by 3 split exactly into groups. For example, 6 bars
                            // give stirrups over (0..2) and (3..5).
                            if (IsH)
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_1[i + 2].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 2].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_2[i].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }
                    }
                    else if (vertiReinList_1.Count % 3 == 1)
                    {
                        //绘制箍筋
                        for (int i = 0; i < vertiReinList_1.Count - 1; i = i + 3)
                        {
                            // A remainder of 1 leaves one bar after the groups. For example, 4
                            // bars give a stirrup over (0..2) and a tie at index 3.
                            if (IsH)
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_1[i + 2].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 2].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_2[i].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }
                        //绘制拉筋--柱子底部不可能角筋并筋

                        tieList.Add(new ExtTieBar(vertiReinList_1[vertiReinList_1.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, scale));


                    }
                    else
                    {
                        //绘制箍筋
                        for (int i = 0; i < vertiReinList_1.Count - 2; i = i + 3)
                        {
                            // A remainder of 2 stops the group loop two bars early. For example, 5
                            // bars give one group over (0..2), and the last two bars then get
                            // their own stirrup.
                            if (IsH)
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_1[i + 2].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 2].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_2[i].CPt, scale);
                                stirList.Add(bb);
                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }

                        //绘制拉筋--柱子底部不可能角筋并筋

                        if (IsH)
                        {
                            // The final two bars, Count-2 and Count-1, form a narrow stirrup. Its
                            // bundle row is Count-1, the 1-based row of its first bar.
                            ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[vertiReinList_1.Count - 2].CPt, vertiReinList_2[vertiReinList_2.Count - 2].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, vertiReinList_1[vertiReinList_1.Count - 1].CPt, scale);
                            stirList.Add(bb);
                            if (bundleList.Contains(vertiReinList_1.Count - 1))
                            {
                                bb.hook = StiHook.Num1;
                            }
                        }
                        else
                        {
                            ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[vertiReinList_1.Count - 2].CPt, vertiReinList_1[vertiReinList_1.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 2].CPt, scale);
                            stirList.Add(bb);
                            if (bundleList.Contains(vertiReinList_1.Count - 1))
                            {
                                bb.hook = StiHook.Num2;
                            }
                        }



                    }
                }
                // Type3 skips index 0 and encloses pairs starting at 1, 4, 7, and so on. Bars at
                // 0, 3, 6 are left outside.
                if (stirReinType == ColumnStirrupType.Type3)
                {
                    if (vertiReinList_1.Count == 1)
                    {
                        //不出拉筋
                    }
                    else if (vertiReinList_1.Count == 2)
                    {
                        // With two bars, only the second gets a tie.
                        tieList.Add(new ExtTieBar(vertiReinList_1[1].CPt, vertiReinList_2[1].CPt, scale));

                    }
                    else
                    {
                        //绘制箍筋
                        for (int i = 1; i < vertiReinList_1.Count - 1; i += 3)
                        {
                            // For example, 5 bars give a stirrup over (1,2). The loop stops at i=4
                            // because 4 < 4 fails, and the remainder check below then adds a tie
                            // at 4.
                            if (IsH)
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 1].CPt, vertiReinList_1[i + 1].CPt, scale);
                                stirList.Add(bb);

                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 1].CPt, vertiReinList_2[i + 1].CPt, vertiReinList_2[i].CPt, scale);
                                stirList.Add(bb);

                                if (bundleList.Contains(i + 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }
                        //绘制拉筋--柱子底部不可能角筋并筋

                        if (vertiReinList_1.Count % 3 == 2)
                        {
                            // Only a remainder of 2 leaves a bar past the last pair. Remainders 0
                            // and 1 end on a skipped index.
                            tieList.Add(new ExtTieBar(vertiReinList_1[vertiReinList_1.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, scale));
                        }


                    }
                }
                // Type4 skips index 0 and spans groups of three starting at 1, 5, 9, and so on,
                // enclosing i to i+2.
                if (stirReinType == ColumnStirrupType.Type4)
                {
                    if (vertiReinList_1.Count == 1)
                    {
                        //不出拉筋
                    }
                    else if (vertiReinList_1.Count == 2)
                    {
                        // With two bars, only the second gets a tie.
                        tieList.Add(new ExtTieBar(vertiReinList_1[1].CPt, vertiReinList_2[1].CPt, scale));

                    }
                    else if (vertiReinList_1.Count == 3)
                    {
                        // With three bars, indices 1 and 2 share one stirrup. Its bundle row is 2.
                        if (IsH)
                        {
                            ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[1].CPt, vertiReinList_2[1].CPt, vertiReinList_2[2].CPt, vertiReinList_1[2].CPt, scale);
                            stirList.Add(bb);

                            if (bundleList.Contains(2))
                            {
                                bb.hook = StiHook.Num1;
                            }
                        }
                        else
                        {
                            ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[1].CPt, vertiReinList_1[2].CPt, vertiReinList_2[2].CPt, vertiReinList_2[1].CPt, scale);
                            stirList.Add(bb);

                            if (bundleList.Contains(2))
                            {
                                bb.hook = StiHook.Num2;
                            }
                        }
                    }
                    else
                    {
                        // For example, 6 bars give a stirrup over (1..3) and a tie at 5, while 8
                        // bars give stirrups over (1..3) and (5..7).
                        if (vertiReinList_1.Count % 4 != 3)
                        {
                            for (int i = 1; i < vertiReinList_1.Count - 1; i = i + 4)
                            {
                                if (IsH)
                                {
                                    ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_1[i + 2].CPt, scale);
                                    stirList.Add(bb);

                                    if (bundleList.Contains(i + 1))
                                    {
                                        bb.hook = StiHook.Num1;
                                    }
                                }
                                else
                                {
                                    ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 2].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_2[i].CPt, scale);
                                    stirList.Add(bb);

                                    if (bundleList.Contains(i + 1))
                                    {
                                        bb.hook = StiHook.Num2;
                                    }
                                }
                            }
                            //绘制拉筋
                            if (vertiReinList_1.Count % 4 == 2)
                            {
                                // A remainder of 2 leaves the last bar outside every group, so it
                                // gets a tie.
                                tieList.Add(new ExtTieBar(vertiReinList_1[vertiReinList_1.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, scale));
                            }

                        }
                        else
                        {
                            // A remainder of 3 stops the loop early. For example, 7 bars give a
                            // group over (1..3), then the last two bars (5,6) get their own
                            // stirrup.
                            for (int i = 1; i < vertiReinList_1.Count - 2; i = i + 4)
                            {
                                if (IsH)
                                {
                                    ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_2[i].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_1[i + 2].CPt, scale);
                                    stirList.Add(bb);

                                    if (bundleList.Contains(i + 1))
                                    {
                                        bb.hook = StiHook.Num1;
                                    }
                                }
                                else
                                {
                                    ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[i].CPt, vertiReinList_1[i + 2].CPt, vertiReinList_2[i + 2].CPt, vertiReinList_2[i].CPt, scale);
                                    stirList.Add(bb);

                                    if (bundleList.Contains(i + 1))
                                    {
                                        bb.hook = StiHook.Num2;
                                    }
                                }
                            }
                            // The closing pair is enclosed the same way as Type2's remainder-2
                            // tail, with the bundle row taken as Count-1.
                            if (IsH)
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[vertiReinList_1.Count - 2].CPt, vertiReinList_2[vertiReinList_2.Count - 2].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, vertiReinList_1[vertiReinList_1.Count - 1].CPt, scale);
                                stirList.Add(bb);

                                if (bundleList.Contains(vertiReinList_1.Count - 1))
                                {
                                    bb.hook = StiHook.Num1;
                                }
                            }
                            else
                            {
                                ExtStirrupBar bb = new ExtStirrupBar(vertiReinList_1[vertiReinList_1.Count - 2].CPt, vertiReinList_1[vertiReinList_1.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 1].CPt, vertiReinList_2[vertiReinList_2.Count - 2].CPt, scale);
                                stirList.Add(bb);

                                if (bundleList.Contains(vertiReinList_1.Count - 1))
                                {
                                    bb.hook = StiHook.Num2;
                                }
                            }
                        }

                    }
                }
            }
        }
        //获取箍筋与顶部的拉伸边相关拉筋
        public List<ExtTieBar> GetExtensionSideTie(List<DbCircle> extensionReinList, List<DbCircle> hReinList)
        {
            // For every extension bar except the last, a tie is drawn from the H-side bar nearest
            // to it in X. The last bar is the end point added by GetMiddleVertiRein and gets no
            // tie. hReinList must not be empty, which Activate checks before calling.
            List<ExtTieBar> tieList = new List<ExtTieBar>();
            //只有一个纵筋的时候不出拉筋
            for (int i = 0; i < extensionReinList.Count - 1; i++)
            {
                // The search starts from the first H-side bar. Because the comparison is strict, a
                // tie in X distance keeps the earlier bar.
                DbCircle tempStart = hReinList[0];
                double tempDis = Math.Abs(tempStart.CPt.X - extensionReinList[i].CPt.X);
                foreach (DbCircle circ in hReinList)
                {
                    double circDis = Math.Abs(circ.CPt.X - extensionReinList[i].CPt.X);
                    // Only horizontal distance is compared, so the vertical gap does not affect
                    // which bar is chosen.
                    if (circDis < tempDis)
                    {
                        tempStart = circ;
                        tempDis = circDis;
                    }
                }

                tieList.Add(new ExtTieBar(tempStart.CPt, extensionReinList[i].CPt, scale));
            }
            return tieList;
        }
        //获取某侧并筋的钢筋
        //获取并筋的钢筋
        public List<DbCircle> GetBundleRein(List<int> bundleRowList, List<DbCircle> lowerOrLeftRein, List<DbCircle> topOrRightRein, bool IsH = false, bool IsExtension = false)
        {
            // Rows are 1-based. Any number below 1 or above the length of the first list is
            // skipped. Each repeated row adds its circles again, so "2,2" places two sets. Bundled
            // bars are offset 25 * scale inward from their partners.
            List<DbCircle> bundleReins = new List<DbCircle>();
            if (bundleRowList.Count > 0)
            {
                foreach (int num in bundleRowList)
                {
                    // topOrRightRein is indexed with the same number, so it must be at least as
                    // long as the first list when IsExtension is false.
                    if (num <= lowerOrLeftRein.Count && num > 0)
                    {
                        if(!IsExtension)//不是拉伸边
                        {
                            DbPt pt_1, pt_2;
                            if (IsH)//IsH 为true 则在h边设置并筋
                            {
                                // For H-side rows, the left bar's partner shifts right and the
                                // right bar's partner shifts left.
                                pt_1 = lowerOrLeftRein[num - 1].CPt.Move(25 * scale, 0);
                                pt_2 = topOrRightRein[num - 1].CPt.Move(-25 * scale, 0);
                            }
                            else
                            {
                                // For B-side rows, the first list's bar shifts up by +Y and the
                                // second list's bar shifts down. Activate passes the bottom row
                                // first.
                                pt_1 = lowerOrLeftRein[num - 1].CPt.Move(0, 25 * scale);
                                pt_2 = topOrRightRein[num - 1].CPt.Move(0, -25 * scale);
                            }
                            bundleReins.Add(new DbCircle(pt_1, scale * (25), (int)ElementInfo.筋, true));
                            bundleReins.Add(new DbCircle(pt_2, scale * (25), (int)ElementInfo.筋, true)); 
                        }
                        else
                        {
                            // Extension rows have a single bar per row, and its partner is placed
                            // 25 * scale above it. The second list is not read.
                            DbPt pt_1 = lowerOrLeftRein[num - 1].CPt.Move(0, 25 * scale);
                            bundleReins.Add(new DbCircle(pt_1, scale * (25), (int)ElementInfo.筋, true));
                        }
                       
                    }

                }
            }
            return bundleReins;
        }
        //获取并筋的行数
        public List<int> GetBundleRowList(string inputRows)
        {
            // Returns an empty list for the default prompt text. Otherwise every piece that parses
            // as an int is kept, including 0, negatives and duplicates; GetBundleRein later drops
            // rows out of range.
            List<int> bundleRowList = new List<int>();
            if (inputRows != "多个排数以','隔开")
            {
                // Splits on full-width commas, ASCII commas and spaces, so "1，3 5" gives 1, 3 and
                // 5. Empty pieces from repeated separators are discarded.
                string[] bundleRows = inputRows.Split(new char[] { '，', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string rowStr in bundleRows)
                {
                    int tempNum = 0;
                    bool succeed = Int32.TryParse(rowStr, out tempNum);
                    if (succeed)
                    {
                        bundleRowList.Add(tempNum);
                    }
                }
            }
            return bundleRowList;
        }


        /// <summary>
        /// Writes the type name and a version number 0, then the fields. DataLoad starts reading at
        /// the version number, and its field order must match this sequence exactly.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            //首先写入标志符
            binaryWriter.Write(GetType().ToString());
            //序列化
            binaryWriter.Write(0);
            // PubSave comes before the class fields, matching PubLoad's position in DataLoad.
            PubSave(binaryWriter);
            binaryWriter.Write(proThick);
            binaryWriter.Write(scale);
            binaryWriter.Write((int)stlGrade);
            binaryWriter.Write(B);
            binaryWriter.Write(H);
            binaryWriter.Write((int)bstirrupType);
            binaryWriter.Write((int)hstirrupType);
          
            binaryWriter.Write((int)deType);

            // The vertex list is written with its count first so DataLoad knows how many points to
            // read back.
            binaryWriter.Write(VertextsList.Count);
            foreach (DbPt pt in VertextsList)
            {
                pt.DataSave(binaryWriter);
            }
            
            binaryWriter.Write(leftExtension);
            binaryWriter.Write(rightExtension);

            binaryWriter.Write(bRowsCount);
            binaryWriter.Write(bDia);
            binaryWriter.Write(bStiNum);


            binaryWriter.Write(hRowsCount);
            binaryWriter.Write(hDia);
            binaryWriter.Write(hStiNum);
            
            binaryWriter.Write(ifCorBundle);


            binaryWriter.Write(bBundle);
            binaryWriter.Write(hBundle);
            binaryWriter.Write(rightExtensionBundle);
            binaryWriter.Write(leftExtensionBundle);

            binaryWriter.Write(bRebarStr);
            binaryWriter.Write(bRebarStrVisible);

            binaryWriter.Write(hRebarStr);
            binaryWriter.Write(hRebarStrVisible);

            binaryWriter.Write(corDia);            
            binaryWriter.Write(ifBack);
            binaryWriter.Write(stiCoreText);
            binaryWriter.Write(stiText);
            // stiGrade goes last. Adding a field means appending it here and at the end of
            // DataLoad together.
            binaryWriter.Write((int)stiGrade);
        }
        /// <summary>
        /// Reads fields only when the version is 0. Any other value leaves every field at its
        /// default, and the rest of the stream is not read.
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // The type name written first by DataSave is not read here, so the stream must already
            // be past it.
            int Num = binaryReader.ReadInt32();
            if (Num == 0)
            {
                PubLoad(binaryReader);

                // Two reads share this line. proThick and then scale are read in the same order
                // DataSave writes them.
                proThick = binaryReader.ReadInt32();                scale = binaryReader.ReadDouble();
                
                stlGrade = (SteelGrade)binaryReader.ReadInt32();
                b = binaryReader.ReadInt32();
                h = binaryReader.ReadInt32();

                bstirrupType = (ColumnStirrupType)binaryReader.ReadInt32();
                hstirrupType = (ColumnStirrupType)binaryReader.ReadInt32();
                deType = (ColDetailType)binaryReader.ReadInt32();
                
                // Points are appended to VertextsList without clearing it first, so loading into
                // an element whose list already holds points keeps the old ones too.
                int vertextNum = binaryReader.ReadInt32();
                for (int i = 0; i < vertextNum; i++)
                {
                    VertextsList.Add(new DbPt(binaryReader));
                }
                leftExtension = binaryReader.ReadInt32();
                rightExtension = binaryReader.ReadInt32();

                bRowsCount = binaryReader.ReadInt32();
                bDia = binaryReader.ReadInt32();
                bStiNum = binaryReader.ReadInt32();



                hRowsCount = binaryReader.ReadInt32();
                hDia = binaryReader.ReadInt32();
                hStiNum = binaryReader.ReadInt32();
              
                ifCorBundle = binaryReader.ReadBoolean();

                bBundle = binaryReader.ReadString();
                hBundle = binaryReader.ReadString();
                rightExtensionBundle = binaryReader.ReadString();
                leftExtensionBundle = binaryReader.ReadString();

                bRebarStr = binaryReader.ReadString();
                bRebarStrVisible = binaryReader.ReadBoolean();

                hRebarStr = binaryReader.ReadString();
                hRebarStrVisible = binaryReader.ReadBoolean();

                corDia = binaryReader.ReadInt32();           
                ifBack = binaryReader.ReadBoolean();
                stiCoreText = binaryReader.ReadString();
                stiText = binaryReader.ReadString();
                // The last read, matching the last write in DataSave.
                stiGrade = (SteelGrade)binaryReader.ReadInt32();
            }
        }
        /// <summary>
        /// Copies the settings fields. The counts and computed strings are rebuilt when the copy is
        /// activated. Unless changeUid is true, the copy keeps this element's UniqueId as set by
        /// PubCopy.
        /// </summary>
        public override DbElement EleCopy(bool changeUid = false)
        {
            PolyColumnDetail newEle = new PolyColumnDetail();
            PubCopy(newEle);

            newEle.proThick = proThick;
            newEle.scale = scale;

            newEle.stlGrade = stlGrade;
            newEle.stiGrade = stiGrade;
            newEle.b = b;
            newEle.h = h;
            
            newEle.bstirrupType = bstirrupType;
            newEle.hstirrupType = hstirrupType;
            newEle.deType = deType;


            newEle.leftExtension = leftExtension;
            newEle.rightExtension = rightExtension;


            newEle.bRowsCount = bRowsCount;
            newEle.bDia = bDia;
            newEle.bStiNum = bStiNum;


            newEle.hRowsCount = hRowsCount;
            newEle.hDia = hDia;
            newEle.hStiNum = hStiNum;

            newEle.ifCorBundle = ifCorBundle;

            newEle.bBundle = bBundle;
            newEle.hBundle = hBundle;
            newEle.leftExtensionBundle = leftExtensionBundle;
            newEle.rightExtensionBundle = rightExtensionBundle;

            newEle.bRebarStr = bRebarStr;
            newEle.bRebarStrVisible = bRebarStrVisible;

            newEle.hRebarStr = hRebarStr;
            newEle.hRebarStrVisible = hRebarStrVisible;

            newEle.stiText = stiText;
            newEle.stiCoreText = stiCoreText;

            newEle.corDia = corDia;
            // Each vertex is copied through its own EleCopy, so the new element does not share
            // point objects with this one.
            for (int i = VertextsList.Count, j = 0; j < i; j++)
            {
                newEle.VertextsList.Add(VertextsList[j].EleCopy());
            }
            // The field is assigned directly, bypassing the ColTable setter, so both elements
            // refer to the same table while its detail still points back at this one.
            newEle.colTable = colTable;
            newEle.ifBack = ifBack;

            // The preview copies made by the BackDbEle methods pass true, so they get a fresh id.
            if (changeUid)
            {
                newEle.UniqueId = System.Guid.NewGuid().ToString();
            }
            return newEle;
        }
        /// <summary>
        /// Steps depend on each other in order. The vertices feed every offset, the bar lists feed
        /// the bundle and stirrup steps, the counts feed CalculateRein, and the rotated geometry
        /// and centre feed the table search.
        /// </summary>
        public override void Activate()
        {
            // Circles is emptied here. Lines is replaced a few lines on with the outline from
            // GetOutlines, and the vertices are rebuilt from ConPts[0], which must exist.
            Lines.Clear();
            Circles.Clear();
            //获取所有顶点
            UpdateVertextList(ConPts[0]);
            //绘制外轮廓
            Lines = GetOutlines(VertextsList);


            //绘制梁大样箍筋
            ExtStirrupBar tempStir = GetBigStir();
            // The stirrup must be activated before its Lines are read.
            tempStir.Activate();

            // The outer stirrup's lines are added after the outline, on top of it.
            Lines.AddRange(tempStir.Lines);

            //绘制角筋
            //将角筋加入到列表，赋值角筋排数信息
            List<DbCircle> corVertiRein = GetCorRein();
            // The corner bars are drawn first. Their count, 4 or 8, is stored for CalculateRein.
            Circles.AddRange(corVertiRein);
            // CorReinNum is the number of corner circles just drawn, read later by CalculateRein.
            CorReinNum = corVertiRein.Count;

            //纵筋中心所在的四个点
            double offsetR = 40 * scale;
            // Same 40 * scale offset as the corner bars, so middle bars line up on the lines
            // between corner bar centres. Indices follow the vertex order: 0 top-left, 1
            // top-right, 2 bottom-right, 3 bottom-left.
            List<DbPt> reinPts = CyvaZa.GMath.GetOffsetPts(VertextsList, offsetR);

            //绘制中部的纵筋--B边
            DbLine lineB = new DbLine(reinPts[0], reinPts[1], 9);
            // The top B edge runs from the top-left to the top-right bar point.
            List<DbCircle> bVertiRein = GetMiddleVertiRein(lineB, bRowsCount);

            //对下部B边绘制中部纵筋
            List<DbCircle> lowerVertiRein = new List<DbCircle>();
            foreach (DbCircle circ in bVertiRein)
            {
                // Each top bar is moved down by the height between rows 1 and 2. The bottom B bars
                // therefore keep the top bars' X positions even when the bottom edge is extended.
                DbCircle tempCirc = circ.Move(0, reinPts[2].Y - reinPts[1].Y);
                tempCirc.penIndex = (int)ElementInfo.筋;
                tempCirc.IfFill = true;
                lowerVertiRein.Add(tempCirc);
            }
            // Counts top and bottom B bars. Bundled B bars are added a few steps later.
            BReinNum = bVertiRein.Count + lowerVertiRein.Count;

            //绘制中部的纵筋--H边
            DbLine lineHRight = new DbLine(reinPts[1], reinPts[2], 9);
            // The right H side runs from the top-right to the bottom-right bar point. On an
            // extended section this line slants.
            List<DbCircle> rightVertiRein = GetMiddleVertiRein(lineHRight, hRowsCount);

            DbLine lineHLeft = new DbLine(reinPts[0], reinPts[3], 9);
            List<DbCircle> leftVertiRein = GetMiddleVertiRein(lineHLeft, hRowsCount);
            // Both H sides use the same row count, so their lists match in length for
            // GetStirAndTie.
            HReinNum = rightVertiRein.Count + leftVertiRein.Count;

			//拉伸边从另一侧的中间纵筋上按照200mm的距离选取钢筋
			//左边
			List<DbCircle> leftExtensionVertiRein = new List<DbCircle>();
			// Below 200 no extension bars are made. For example, 450 gives 450/200 = 2 rows, so
			// the line is split into 3 parts and its end is added.
			if(leftExtension>=200)
			{
			// The foot of the perpendicular from the top-left bar point onto the bottom bar line.
			// The left extension row therefore runs from the bottom-left bar to the point directly
			// under it.
			DbPt orthoPt = CyvaZa.GMath.FootPt(new DbLine(reinPts[2],reinPts[3],9),reinPts[0]);
			DbLine lineLeft = new DbLine(reinPts[3],orthoPt,9);
			//对左边特殊端点
			leftExtensionVertiRein = GetMiddleVertiRein(lineLeft, leftExtension / 200,includeEnd : true);
			}

			//右边
			List<DbCircle> rightExtensionVertiRein = new List<DbCircle>();
			// Same 200 threshold and row rule as the left side.
			if(rightExtension>=200)
			{
			DbPt orthoPt = CyvaZa.GMath.FootPt(new DbLine(reinPts[2],reinPts[3],9),reinPts[1]);
			DbLine lineRight = new DbLine(reinPts[2],orthoPt,9);
			//对右边特殊端点
			rightExtensionVertiRein = GetMiddleVertiRein(lineRight, rightExtension / 200,includeEnd : true);
			}
			
			// The extension counts are set before the bundle step adds to them.
			LExtentReinNum = leftExtensionVertiRein.Count;
			RExtentReinNum = rightExtensionVertiRein.Count;




            //根据并筋的信息生成并筋的钢筋
            List<int> bBundleList = GetBundleRowList(bBundle);
            // The bottom list is passed first, so with IsH false the bottom bundle partners move
            // up and the top partners move down.
            List<DbCircle> bBundleRein = GetBundleRein(bBundleList, lowerVertiRein, bVertiRein);
            BReinNum += bBundleRein.Count;

            List<int> hBundleList = GetBundleRowList(hBundle);
            // IsH true makes the partners move horizontally inward from the left and right sides.
            List<DbCircle> hBundleRein = GetBundleRein(hBundleList, leftVertiRein, rightVertiRein, true);
            HReinNum += hBundleRein.Count;

            List<DbCircle> extensionEmptyList = new List<DbCircle>();
            List<int> lExtensionBundleList = GetBundleRowList(leftExtensionBundle);
            // Extension rows have no opposite list, so an empty list is passed and IsExtension
            // places one partner above each chosen bar.
            List<DbCircle> lExtensionBundleRein = GetBundleRein(lExtensionBundleList, leftExtensionVertiRein, extensionEmptyList,false,true);
            LExtentReinNum += lExtensionBundleRein.Count;

            List<int> rExtensionBundleList = GetBundleRowList(rightExtensionBundle);
            List<DbCircle> rExtensionBundleRein = GetBundleRein(rExtensionBundleList, rightExtensionVertiRein, extensionEmptyList, false, true);
            RExtentReinNum += rExtensionBundleRein.Count;
            
            //绘制钢筋和并筋
            List<List<DbCircle>> mulCircleList = new List<List<DbCircle>>
            {

                rightExtensionVertiRein,leftExtensionVertiRein,bVertiRein,rightVertiRein,leftVertiRein,lowerVertiRein,
                bBundleRein,hBundleRein,lExtensionBundleRein,rExtensionBundleRein
            };
            // All middle, extension and bundled bars are added after the corner bars. The order
            // here only changes draw order.
            foreach (List<DbCircle> circList in mulCircleList)
            {
                Circles.AddRange(circList);
            }

            //绘制箍筋
            List<List<ExtStirrupBar>> stirList = new List<List<ExtStirrupBar>>();
            List<List<ExtTieBar>> tieList = new List<List<ExtTieBar>>();

            List<ExtStirrupBar> horiStirList = new List<ExtStirrupBar>();
            List<ExtTieBar> horiTieList = new List<ExtTieBar>();
            // The top list is the first argument and the bottom list the second, so with IsH false
            // each stirrup goes top-left, top-right, bottom-right, bottom-left.
            GetStirAndTie(bVertiRein, lowerVertiRein, ref horiStirList, ref horiTieList, BStirrupType, bBundleList, IsH: false);

            stirList.Add(horiStirList);
            tieList.Add(horiTieList);

            List<ExtStirrupBar> vertiStirList = new List<ExtStirrupBar>();
            List<ExtTieBar> vertiTieList = new List<ExtTieBar>();
            // The left list is paired with the right list index by index, and the H-side bundle
            // rows decide the hooks.
            GetStirAndTie(leftVertiRein, rightVertiRein, ref vertiStirList, ref vertiTieList, HStirrupType, hBundleList, IsH: true);

            stirList.Add(vertiStirList);
            tieList.Add(vertiTieList);


            List<ExtTieBar> lExtensionTdList = new List<ExtTieBar>();
            List<ExtTieBar> rExtensionTdList = new List<ExtTieBar>();
            //左、右两侧伸长边从柱子次顶行向上追加拉筋
            if (leftExtensionVertiRein.Count != 0 && leftVertiRein.Count != 0)
            {
                // Ties from extension bars connect only to the left H-side bars, and only when
                // both lists have bars.
                lExtensionTdList = GetExtensionSideTie(leftExtensionVertiRein, leftVertiRein);
            }

            if (rightExtensionVertiRein.Count != 0 && rightVertiRein.Count != 0)
            {
                rExtensionTdList = GetExtensionSideTie(rightExtensionVertiRein, rightVertiRein);
            }

            tieList.Add(lExtensionTdList);
            tieList.Add(rExtensionTdList);

            // Each stirrup counts as two legs and each tie as one, plus 2 for the outer stirrup.
            // For example, 2 stirrups and 1 tie on the H sides give 2*2 + 1 + 2 = 7.
            bStiNum = vertiStirList.Count * 2 + vertiTieList.Count + 2;
            // Built the same way from the B-edge stirrups and ties, and it also counts every
            // extension tie.
            hStiNum = horiStirList.Count * 2 + horiTieList.Count + lExtensionTdList.Count + rExtensionTdList.Count + 2;



            // Each stirrup and tie is activated before its lines are copied in, which happens
            // after every bar circle has already been added.
            foreach (List<ExtStirrupBar> stirElesGroup in stirList)
            {
                foreach (ExtStirrupBar stirEle in stirElesGroup)
                {
                    stirEle.Activate();
                    Lines.AddRange(stirEle.Lines);
                }
            }

            // Ties are drawn after all stirrups, in the order B, H, left extension, right
            // extension.
            foreach (List<ExtTieBar> tieElesGroup in tieList)
            {
                foreach (ExtTieBar tieEle in tieElesGroup)
                {
                    tieEle.Activate();
                    Lines.AddRange(tieEle.Lines);
                }
            }

			//柱大样绘制完成后旋转

			RotationSelf(ConPts[0]);
            // RotationSelf has already run on the drawn geometry. The centre and range come from
            // VertextsList and set EleArea.
            double minDia = 0;
            DbPt cPt =  CyvaZa.GMath.GetShapCterPtAndRange(VertextsList, ref minDia);

            // The range returned through minDia is truncated to int for the area.
            EleArea = new DbEleArea(cPt, (int)minDia);
            

            // Runs after every count above is final, including the bundled bars.
            CalculateRein();

            // Copies from the BackDbEle methods skip this block, so they never search for a table
            // or relink one.
            if (!ifBack)
            {
                // The table is looked up at the shape centre just computed. Assigning ColTable
                // detaches any previous table even when the result is null.
                ColumnTableRelatedDetail tempTable = SyteNix.GFunc.SearchColumnTableRelatedDetail(cPt, DbElement.EbDb);
                ColTable = tempTable;

                // WriteTable is called again after the ColTable setter has already written when a
                // table was found, so a found table is written twice.
                WriteTable();
          }


        }
        /// <summary>
        /// Does nothing when no table is linked. Otherwise it relates this detail to the table and
        /// then redraws the table.
        /// </summary>
        public void WriteTable()
        {
            //检索到了配表的构件
            if (ColTable != null)
            {

                SyteNix.GFunc.RelateColumnDetailAndTable(this, ColTable);
                ColTable.Activate();
            }
        }
        public override void EleMove_s(double X, double Y)
        {
            // The centre moves only when it is selected; otherwise the element is redrawn in
            // place.
            DbPt tempPt = ConPts[0].Status == (int)DbPt.EStatus.Selected ? ConPts[0].Move(X, Y) : ConPts[0];
                
            ConPts[0] = tempPt;
            // Activate calls UpdateVertextList again itself, so this call and the redraw both
            // build the same vertices.
            UpdateVertextList(tempPt);
            Activate();

        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The offset is applied to a copy, not to this element.
            DbPt tempPt = ConPts[0].Status == (int)DbPt.EStatus.Selected ? ConPts[0].Move(X, Y) : ConPts[0];
            PolyColumnDetail newEle = this.EleCopy(true) as PolyColumnDetail;
            // ifBack is set before Activate so the copy does not take over this element's table
            // link.
            newEle.ifBack = true;


            newEle.ConPts[0] = tempPt;
            newEle.Activate();

            return newEle;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Rotation applies to the centre regardless of its selection status, unlike the move
            // and mirror variants.
            DbPt tempPt = ConPts[0].Rotate(pt, ang);

            DbElement newEle = EleCopy(true);
            ((PolyColumnDetail)newEle).ifBack = true;
            newEle.ConPts[0] = tempPt;
            // ang is in radians and Ang is kept in degrees. For example, ang = pi/2 adds 90.
            newEle.Ang = Ang + ang * 180 / Math.PI;
            newEle.Activate();

            return newEle;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Only a selected centre is mirrored, and Ang is left unchanged on the copy.
            DbPt tempPt = ConPts[0].Status == (int)DbPt.EStatus.Selected ? ConPts[0].Mirror(line) : ConPts[0];

            DbElement newEle = EleCopy(true);
            ((PolyColumnDetail)newEle).ifBack = true;
            newEle.ConPts[0] = tempPt;
            newEle.Activate();

            return newEle;
        }
    }
}
