/*
 * Finds relationships between drawing elements and derives column table and post-pour belt content
 * from them. Slab and bar relations are decided by counting where a probe line crosses plate
 * edges, with bounding-box tests from IfCross used as a cheap prefilter before exact geometry.
 * Column details are copied into column tables as formatted rebar, stirrup and ratio strings,
 * using the SteelGrade symbols, which are also the separators those strings are split on.
 * PostBelt1 rebuilds a belt's outline from its control points, the floor's plates, walls and
 * beams, and adds the belt to the view.
 */
using System.Linq;
using System.Collections.Generic;
using CyvaZa;
using GuiDB;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// ConPts[0]、ConPts[1]是否在slab上
        /// 搜索两次或者四次就可以结束
        /// 每一次移动都要初始
        /// </summary>
        /// <param name="bot"></param>
        /// <param name="slab"></param>
        /// <param name="l2"></param>
        /// <returns></returns>
        public static bool IfBotRele(SlabBotBar bot, GuiPlate slab, DbLine l2)
        {
            // Counts up to two "hits" of the bar on this slab's edges and returns true as soon as
            // the count reaches 2. An endpoint (ConPts[0] or ConPts[1]) lying within 5 of an edge
            // counts as a hit, and so does a crossing of l2 with an edge. For example, if
            // ConPts[0] lies on one edge and ConPts[1] on another, status1 makes Num 1, status2
            // makes Num 2, and the method returns true.
            int Num = 0;
            bool first = false;
            bool status1 = false, status2 = false;
            DbPt midPt = null;

            // l3 is the bar's own span, from ConPts[0] to ConPts[1]. A midpoint between two hits
            // that lies on l3 within 1 means the two hits bracket the bar rather than lie apart
            // from it.
            DbLine l3 = new DbLine(bot.ConPts[0], bot.ConPts[1]);
            foreach (var item in slab.plateLines)
            {
                //示意为被垂线经过
                if (GMath.IfOn(item, bot.ConPts[0], 5))
                {
                    Num++;
                    // A second edge through ConPts[0] is cancelled by status1, so one endpoint is
                    // counted only once. A hit whose midpoint with the stored crossing falls off
                    // l3 is also cancelled.
                    if (status1 || (midPt != null && !GMath.IfOn(l3, GMath.GetMidPt(bot.ConPts[0], midPt), 1)))
                    {
                        Num--;
                    }
                    else
                    {
                        status1 = true;
                    }
                }
                else if (GMath.IfOn(item, bot.ConPts[1], 5))
                {
                    Num++;
                    // Same rule as for ConPts[0], kept separately through status2.
                    if (status2 || (midPt != null && !GMath.IfOn(l3, GMath.GetMidPt(bot.ConPts[1], midPt), 1)))
                    {
                        Num--;
                    }
                    else
                    {
                        status2 = true;
                    }
                }
                else
                {
                    // Neither endpoint lies on this edge, so the probe line l2 is intersected with
                    // it.
                    DbPt crossPt = GMath.LiSegmentCross(l2, item);
                    if (crossPt != null)
                    {
                        Num++;
                        // Crossings that do not pair with midPt along l3 toggle first. The first
                        // such crossing stays counted and the next one is cancelled, so the two
                        // together add only one to Num.
                        if (midPt != null && !GMath.IfOn(l3, GMath.GetMidPt(crossPt, midPt), 1))
                        {
                            if (first)
                            {
                                Num--;
                                first = false;
                            }
                            else
                            {
                                first = true;
                            }
                        }
                        else
                        {
                            // midPt is only set here, so the midpoint checks above are skipped
                            // until a crossing has been stored. Once stored, an endpoint hit
                            // already counted that does not pair with it along l3 is taken back.
                            midPt = crossPt;
                            if (status1 && !GMath.IfOn(l3, GMath.GetMidPt(bot.ConPts[0], midPt), 1))
                            {
                                Num--;
                            }
                            else if (status2 && !GMath.IfOn(l3, GMath.GetMidPt(bot.ConPts[1], midPt), 1))
                            {
                                Num--;
                            }
                        }

                    }
                }
                // The check runs after every edge, so later edges are never examined once two hits
                // are found.
                if (Num == 2)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 中部放射筋（板）
        /// </summary>
        /// <returns></returns>
        public static List<SlabTopBar> EleReleTop(GuiPlate slab, List<SlabTopBar> tops)
        {
            // Returns the top bars related to the slab, skipping deleted bars. The overlap of the
            // two EleArea boxes is checked first so that only nearby bars reach the edge-crossing
            // test in IfTopRele.
            List<SlabTopBar> tops_ = new List<SlabTopBar>();

            //1.搜索外接矩形
            foreach (var item in tops)
            {
                //若该构件被移除
                if (item.ifBeDel)
                    continue;

                //1.包围盒是否相交
                if (item.EleArea.IfCross(slab.EleArea))
                {
                    // The bar's first line is used as the probe line for IfTopRele.
                    DbLine ptToP = item.Lines[0];
                    //2.搜索外接点线是否与点线相交
                    if (IfTopRele(item, slab, ptToP))
                    {
                        tops_.Add(item);
                    }
                }
            }

            return tops_;
        }

        /// <summary>
        /// 重载
        /// 中部放射筋（负筋）
        /// </summary>
        /// <param name="top"></param>
        /// <returns></returns>
        public static List<GuiPlate> TopReleEle(SlabTopBar top, List<GuiPlate> eles)
        {
            // Same filtering as EleReleTop, run the other way round: one top bar against many
            // plates. The probe line is taken once, before the loop.
            List<GuiPlate> eles_ = new List<GuiPlate>();

            DbLine ptToP = top.Lines[0];
            //1.搜索外接矩形
            foreach (var item in eles)
            {
                //若该构件被移除
                if (item.ifBeDel)
                    continue;

                //1.包围盒是否相交
                if (top.EleArea.IfCross(item.EleArea))
                {
                    //2.搜索外接点线是否与点线相交
                    if (IfTopRele(top, item, ptToP))
                    {
                        eles_.Add(item);
                    }
                }
            }

            return eles_;
        }

        /// <summary>
        /// 中部放射筋起点是否在这个板内，无直线经过。
        /// </summary>
        /// <param name="top"></param>
        /// <returns></returns>
        public static bool IfTopRele(SlabTopBar top, GuiPlate slab, DbLine l2)
        {
            // Returns true at the first edge crossed by l2, unless a side with zero length has its
            // end point inside the plate outline. Returns false when no edge is crossed.
            int Num = 0;
            //2.判断垂线是否经过了构件
            foreach (var item in slab.plateLines)
            {
                //示意为被垂线经过
                DbPt crossPt = GMath.LiSegmentCross(l2, item);
                if (crossPt != null)
                {
                    Num++;
                }

                // Num reaches 1 at the first crossing, and the loop always ends there through the
                // return or the break below.
                if (Num == 1)
                {
                    // With leftLength 0, ConPts[0] inside plateOutPts resets Num to 0 and rejects
                    // the plate. rightLength and ConPts[1] are tested the same way below.
                    if (top.leftLength == 0)
                    {
                        if (GMath.IfPtInPolygon(top.ConPts[0], slab.plateOutPts))
                            Num = 0;
                    }

                    if (top.rightLength == 0)
                    {
                        if (GMath.IfPtInPolygon(top.ConPts[1], slab.plateOutPts))
                            Num = 0;
                    }

                    if (Num != 0)
                    {
                        return true;
                    }
                    break;
                }
            }
            return false;
        }

        /*储存竖筋引出操作-柱钢筋详图表*/
        public static void ColColDeAndTbl(DbPt elept, List<ColumnTable> tbs, List<ColumnDetail> cds, List<DbElement> eles)
        {
            // Fills tbs with the undeleted tables whose outline contains elept, and cds with
            // column details. The tables get a 1-unit point box test from IfCross first, then an
            // exact point-in-polygon test.
            foreach (var item in eles)
            {
                if (item.ifBeDel)
                    continue;

                if (item is ColumnTable ct)
                {
                    if (ct.ifBeDel)
                        continue;
                    //1.包围盒是否相交
                    if (IfCross(ct, elept))
                    {
                        if (GMath.IfPtInPolygon(elept, ct.PlotsOutPts))
                        {
                            tbs.Add(ct);
                        }
                    }
                }
                else if (item is ColumnDetail cd)
                {
                    // Only details of type Num0 are kept, and neither their position nor their
                    // ifBeDel flag is tested in this branch.
                    if (cd.deType == ColDetailType.Num0)
                    {
                        cds.Add(cd);
                    }
                }
            }
        }

        public static void ColColDeAndTbl(ColumnTable tb, List<ColumnDetail> cds, List<DbElement> eles)
        {
            // Adds the undeleted Num0 details whose box overlaps the table and whose EleArea.Pt
            // lies inside the table outline.
            foreach (var item in eles)
            {
                if (item is ColumnDetail cd)
                {
                    if (cd.deType == ColDetailType.Num0 && !cd.ifBeDel && cd.EleArea.IfCross(tb.EleArea))
                    {
                        if (GMath.IfPtInPolygon(cd.EleArea.Pt, tb.PlotsOutPts))
                        {
                            cds.Add(cd);
                        }
                    }
                }
            }
        }


        public static void ColDeTblLBar(ColumnDetail ele, ColumnTable tb)
        {
            // Writes the longitudinal bar text into tb.RebarStr. The leading integer of BRebarStr
            // and HRebarStr is the bar count on each side, and int.Parse throws if that first
            // token is not an integer.
            if (ele is ColumnDetail_1 c1)
            {
                // These four separators are exactly the symbols SteelGrade returns, so the grade
                // symbols are removed before the count is read.
                string[] bStr = c1.BRebarStr.Split(new char[] { '!', '$', '_', '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] hStr = c1.HRebarStr.Split(new char[] { '!', '$', '_', '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                int bNum = int.Parse(bStr[0]);
                int hNum = int.Parse(hStr[0]);
                // bstr is the grade symbol of the longitudinal steel followed by the b-side
                // diameter.
                string bstr = SteelGrade((int)c1.stlGrade) + c1.bDia;
                if (c1.bDia == c1.hDia)
                {
                    if (c1.corDia == c1.bDia)
                    {
                        // Corner bars count 4, or 8 when bundled, plus both b and h sides on two
                        // faces. For example, bNum 3 and hNum 2 with no bundling give 4 + (3 + 2)
                        // * 2 = 14, followed by bstr.
                        tb.RebarStr = ((c1.ifCorBundle ? 8 : 4) + (bNum + hNum) * 2).ToString() + bstr;
                    }
                    else
                    {
                        // When the corner diameter differs, the corner bars are listed first, then
                        // the side bars that share one diameter.
                        tb.RebarStr = (c1.ifCorBundle ? 8 : 4).ToString() + SteelGrade((int)c1.stlGrade) + c1.corDia.ToString() + "（角筋）+" + (2 * (bNum + hNum)).ToString() + bstr;
                    }
                }
                else
                {
                    // When the b and h diameters differ, corner, b-side and h-side bars each get
                    // their own count, grade and diameter.
                    tb.RebarStr = (c1.ifCorBundle ? 8 : 4).ToString() + SteelGrade((int)c1.stlGrade) + c1.corDia.ToString() + "（角筋）+" + (2 * bNum).ToString() + SteelGrade((int)c1.stlGrade) + c1.bDia.ToString() + "+" + (2 * hNum).ToString() + SteelGrade((int)c1.stlGrade) + c1.hDia.ToString();
                }
            }
            else if (ele is ColumnDetail_3 c3)
            {
                string str = SteelGrade((int)c3.stlGrade) + c3.dia;
                // For ColumnDetail_3 the count is rowsCount plus bundle.
                tb.RebarStr = (c3.rowsCount + c3.bundle).ToString() + str;
            }
        }

        public static void ColDeTblSti(DbElement ele, ColumnTable tb)
        {
            // Used when ele is neither detail type: grade Num0 and the text "xxxx", which then
            // fails the two-part check below.
            SteelGrade stiGrade = GuiDB.SteelGrade.Num0;
            string stiRebartext = "xxxx";
            if (ele is ColumnDetail_1 c1)
            {
                stiGrade = c1.stiGrade;
                stiRebartext = c1.stiRebartext;
            }
            else if (ele is ColumnDetail_3 c3)
            {
                stiGrade = c3.stiGrade;
                stiRebartext = c3.stiRebartext;
            }

            string stlGrade = SteelGrade((int)stiGrade);
            tb.StiStr = stiRebartext;
            // The stirrup text must hold exactly two comma-separated parts, and any other count
            // sets StiStr to "xxxx".
            string[] stllSti = stiRebartext.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (stllSti.Length == 2)
            {
                // The first part is also split on '@' and '/', the second only on '@'. So
                // "10@100/200" gives "10","100","200" and "10@100" gives "10","100".
                string[] frMe = stllSti[0].Split(new char[] { '!', '$', '_', '#', '@', '/' }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] seMe = stllSti[1].Split(new char[] { '!', '$', '_', '#', '@' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (frMe.Length < 2 || seMe.Length < 2)
                    tb.StiStr = "xxxx";
                else
                {
                    // If the first two tokens match, as in the example above, only the first part
                    // is written, as the grade symbol followed by "10@100/200". Otherwise the
                    // second part follows in parentheses.
                    if (frMe[0] == seMe[0] && frMe[1] == seMe[1])
                        tb.StiStr = stlGrade + stllSti[0];
                    else
                        tb.StiStr = stlGrade + stllSti[0] + "（节点核心区" + stlGrade + stllSti[1] + "）";
                }
            }
            else
            {
                tb.StiStr = "xxxx";
            }
        }

        public static void ColDetailReleTable(ColumnDetail ele, ColumnTable tb)
        {
            // Copies a detail into a table. The two helpers must run here, because they write
            // RebarStr and StiStr from the detail's subtype fields.
            tb.ColTypeNum = ele.ColTypeNum;
            tb.NumName = ele.numName;
            tb.LevelStr = ele.levelStr;

            ColDeTblLBar(ele, tb);
            ColDeTblSti(ele, tb);

            tb.AllArea = ele.AllArea;
            tb.RebarAs = ele.RebarAs;
            tb.RebarRatio = ele.RebarRatio;
            tb.CorArea = ele.CorArea;
            tb.StiAs = ele.StiAs;
            tb.BarSpace = ele.BarSpace;

            // Each ratio is reformatted to two decimals, and entries that fail TryParse become
            // 0.00. For example, "0.5,1.234" becomes "0.50,1.23".
            string[] ratios = ele.StiRatio.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            string ratio = "";
            for (int i = 0; i < ratios.Length; i++)
            {
                double d = 0;
                double.TryParse(ratios[i], out d);
                ratio += d.ToString("f2") + ",";
            }
            // This trims the trailing comma. StiRatio must yield at least one entry, because
            // Substring with a length of -1 throws.
            ratio = ratio.Substring(0, ratio.Length - 1);
            tb.StiRatio = ratio;
            if (ele is ColumnDetail_1 c1)
            {
                // StiDis holds the largest stirrup spacing rounded to whole units, with b then h
                // for ColumnDetail_1. LINQ Max throws on an empty list.
                tb.StiDis = c1.BStiDis.Max().ToString("f0") + "," + c1.HStiDis.Max().ToString("f0");
            }
            else if (ele is ColumnDetail_3 c3)
            {
                tb.StiDis = c3.StiDis.Max().ToString("f0");
            }
        }

        public static void ColDetailClear(ColumnTable tb)
        {
            // Resets every table field that ColDetailReleTable fills: ColTypeNum to 1 and each
            // text field to "xxxx".
            tb.ColTypeNum = 1;
            tb.NumName = "xxxx";
            tb.LevelStr = "xxxx";
            tb.AllArea = "xxxx";
            tb.RebarAs = "xxxx";
            tb.RebarRatio = "xxxx";
            tb.CorArea = "xxxx";
            tb.StiAs = "xxxx";
            tb.StiRatio = "xxxx";
            tb.RebarStr = "xxxx";
            tb.StiStr = "xxxx";
            tb.StiDis = "xxxx";
            tb.BarSpace = "xxxx";
        }

        //根据钢筋类型返回符号
        public static string SteelGrade(int i)
        {
            // 0, 1 and 2 map to "!", "$" and "_", and any other value, including negatives, maps
            // to "#".
            if (i == 0)
            {
                return "!";
            }
            else if (i == 1)
            {
                return "$";
            }
            else if (i == 2)
            {
                return "_";
            }
            else
            {
                return "#";
            }
        }

        public static bool IfStringCoin(DbElement ele, List<DbElement> eles, double Range = 0)
        {
            // Collects the elements whose box overlaps ele's box, drops ele itself, then returns
            // true at the first pair of text boxes that GMath.RecCoin reports as coinciding within
            // Range.
            List<DbElement> strEle = new List<DbElement>();
            foreach (var item in eles)
            {
                if (ele.EleArea.IfCross(item.EleArea))
                {
                    strEle.Add(item);
                }
            }
            // ele's own box always overlaps itself, so it is removed to keep its texts from
            // matching themselves. List.Remove takes out only the first match.
            strEle.Remove(ele);

            for (int i = 0; i < strEle.Count; i++)
            {
                foreach (var it in ele.Texts)
                {
                    RecBox r1 = new RecBox(it);
                    foreach (var im in strEle[i].Texts)
                    {
                        RecBox r2 = new RecBox(im);
                        if (GMath.RecCoin(r1, r2, Range))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;

        }

        public static bool IfStringLineCoin(DbElement ele, List<DbElement> eles, double Range = 0)
        {
            // Same prefilter as IfStringCoin, but ele's text boxes are tested against the other
            // elements' line boxes.
            List<DbElement> strEle = new List<DbElement>();
            foreach (var item in eles)
            {
                if (ele.EleArea.IfCross(item.EleArea))
                {
                    strEle.Add(item);
                }
            }
            strEle.Remove(ele);

            for (int i = 0; i < strEle.Count; i++)
            {
                foreach (var it in ele.Texts)
                {
                    RecBox r1 = new RecBox(it);
                    foreach (var im in strEle[i].Lines)
                    {
                        // RecBox is built from each line with the argument 1, here and in the
                        // overload below.
                        RecBox r2 = new RecBox(im, 1);
                        if (GMath.RecCoin(r1, r2, Range))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;

        }

        public static bool IfStringLineCoin(DbElement ele, DbElement ele1, double Range = 0)
        {
            // Tests a single element's lines against ele's texts, without the box prefilter used
            // by the list overload.
            foreach (var it in ele.Texts)
            {
                RecBox r1 = new RecBox(it);
                foreach (var im in ele1.Lines)
                {
                    RecBox r2 = new RecBox(im, 1);
                    if (GMath.RecCoin(r1, r2, Range))
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        //两种构件是否相交的点线相交思路
        public static bool IfCross(DbElement line1, DbPt line2)
        {
            // The point is treated as a box 1 unit wide on each side. For example, X = minX - 0.5
            // still counts as crossing.
            if (line2.X + 1 < line1.EleArea.minX)
                return false;

            if (line2.Y + 1 < line1.EleArea.minY)
                return false;

            if (line2.X - 1 > line1.EleArea.maxX)
                return false;

            if (line2.Y - 1 > line1.EleArea.maxY)
                return false;

            return true;
        }

        public static bool IfCross(DbElement line1, DbLine line2, bool ifarc = true)
        {
            // Sorts the segment's endpoints into min and max on each axis to form its bounding
            // box.
            double minLX2 = line2.ptSt.X, maxLX2 = line2.ptEnd.X;
            if (minLX2 > maxLX2)
            {
                maxLX2 = minLX2;
                minLX2 = line2.ptEnd.X;
            }
            double minLY2 = line2.ptSt.Y, maxLY2 = line2.ptEnd.Y;
            if (minLY2 > maxLY2)
            {
                maxLY2 = minLY2;
                minLY2 = line2.ptEnd.Y;
            }

            //圆弧点的影响
            if (ifarc && line2.ifArc)
            {
                // An arc's bounding box is replaced by the box of its full circle. The centre is
                // where the perpendicular bisectors of start-to-mid and end-to-mid meet, and R is
                // its distance to the start. For example, a centre at (0,0) with R 100 gives
                // -100..100 on both axes, before the 1-unit padding.
                DbLine l1 = new DbLine(line2.ptSt, line2.ptMid);
                DbLine l2 = new DbLine(line2.ptEnd, line2.ptMid);
                DbLine l3 = GMath.GetVerDivLine(l1);
                DbLine l4 = GMath.GetVerDivLine(l2);
                DbPt center = GMath.LineCrossPt(l3, l4);

                double R = GMath.Distance(line2.ptSt, center);
                minLX2 = center.X - R;
                minLY2 = center.Y - R;
                maxLX2 = center.X + R;
                maxLY2 = center.Y + R;
            }

            // The box is padded by 1 on each side. The separating-axis tests below then return
            // false as soon as any side lies clear of EleArea.
            maxLX2++;
            maxLY2++;
            minLX2--;
            minLY2--;
            if (maxLX2 < line1.EleArea.minX)
                return false;

            if (maxLY2 < line1.EleArea.minY)
                return false;

            if (minLX2 > line1.EleArea.maxX)
                return false;

            if (minLY2 > line1.EleArea.maxY)
                return false;

            return true;
        }

        public static bool IfCross(DbElement line1, double minX2, double maxX2, double minY2, double maxY2)
        {
            // Same separating-axis test on a box given directly, with no padding.
            if (maxX2 < line1.EleArea.minX)
                return false;

            if (maxY2 < line1.EleArea.minY)
                return false;

            if (minX2 > line1.EleArea.maxX)
                return false;

            if (minY2 > line1.EleArea.maxY)
                return false;

            return true;
        }

        public static bool IfContains(DbElement ele, List<PostPourBelt> eles)
        {
            // Membership is decided by UniqueId, not by reference.
            foreach (var item in eles)
            {
                if (item.UniqueId == ele.UniqueId)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IfContains(ExtReleEle ele, List<ExtReleEle> eles)
        {
            // Compares the UniqueId of each wrapper's ReleEle.
            foreach (var item in eles)
            {
                if (item.ReleEle.UniqueId == ele.ReleEle.UniqueId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 边梁合并算法 
        /// 矩形+后浇带矩形（可旋转）-main
        /// </summary>
        /// <param name="pp0"></param>
        /// <param name="view"></param>
        public static void PostBelt1(PostPourBelt pp0, GuiView view)
        {
            // The belt's geometry is rebuilt from scratch, so earlier lines, points and hatches
            // are cleared first.
            pp0.Lines.Clear();
            pp0.AllPts.Clear();
            pp0.Hatchs.Clear();

            List<DbPt> ptList = pp0.ConPts;
            // Wid is half the belt width, using integer division, so width 301 gives 150. The
            // outline is offset by Wid on each side of the axis.
            int Wid = pp0.width / 2;

            List<GuiPlate> plates = new List<GuiPlate>();
            // Only undeleted, solid plates whose PlateType.B is not 0 take part. The same filter
            // is repeated inside the segment loop.
            foreach (var item in view.GFloor.GPlates)
            {
                if (!item.ifBeDel && !item.IfHole && item.PlateType.B != 0)
                {
                    plates.Add(item);
                }
            }

            //存储划分的线段
            List<DbLine> lines = new List<DbLine>();
            // Each pair of consecutive control points becomes one axis segment, so n points give n
            // - 1 segments.
            for (int i = 0; i < ptList.Count - 1; i++)
            {
                lines.Add(new DbLine(ptList[i], ptList[i + 1]));
            }

            //存储划分线段上的交点
            List<DbLine> divLines = new List<DbLine>();
            List<DbLine> seatLines = new List<DbLine>();
            //1.搜索每一条线被三类构件的划分位置+搜索每一条线上三类构件的边线
            //1.1搜索板
            for (int i = 0; i < lines.Count; i++)
            {
                // The probe is the segment extended by 50 at both ends, so plate edges just beyond
                // an endpoint are still crossed.
                DbLine ptToP = new DbLine(GMath.GetPtOutLine(lines[i], true, 50), GMath.GetPtOutLine(lines[i], false, 50));
                List<DbPt> crossPts = new List<DbPt>();
                foreach (var item in plates)
                {
                    //若不需要过滤板类型
                    if (item.ifBeDel || item.ifHole || item.PlateType.B == 0)
                    {
                        continue;
                    }

                    //1.看板包围盒是否与这条线相交，减少查询
                    if (IfCross(item, lines[i]))
                    {
                        //1.判断两端有没被板包含的情况
                        if (GMath.IfPtInPolygon(lines[i].ptSt, item.plateOutPts))
                        {
                            // Segment endpoints that lie inside a plate count as boundary points,
                            // so a segment starting inside a slab opens a drawn span there.
                            crossPts.Add(lines[i].ptSt);
                        }
                        if (GMath.IfPtInPolygon(lines[i].ptEnd, item.plateOutPts))
                        {
                            crossPts.Add(lines[i].ptEnd);
                        }
                        //2.判断板与这条线的相交情况或者点线相交
                        foreach (var tp in item.plateLines)
                        {
                            //这里可能存在线的切割--会出现从中截断的情形
                            //1.切割条件--新的点还在原基线的50范围内
                            DbPt crossPt = GMath.LiSegmentCross(tp, ptToP);
                            // A new crossing more than 0.1 from every stored point is added, and
                            // its edge is kept in seatLines so the belt ends can later be trimmed
                            // to the supporting beam or wall.
                            if (crossPt != null)
                            {
                                if (!GMath.IfContains(crossPt, crossPts, 0.1))
                                {
                                    crossPts.Add(crossPt);
                                    seatLines.Add(tp);
                                    //记录边界便于对边梁延伸
                                    continue;
                                }
                                // A crossing that repeats a stored point is not added. Walking
                                // back from the newest point, the first stored point within 5 is
                                // removed, or else the first within 500 that lies inside this
                                // plate's outline.
                                for (int ir = crossPts.Count - 1; ir >= 0; ir--)
                                {
                                    if (GMath.IfOverlap(crossPts[ir], crossPt, 5))
                                    {
                                        crossPts.RemoveAt(ir);
                                        break;
                                    }
                                    else if (GMath.IfOverlap(crossPts[ir], crossPt, 500))
                                    {
                                        //1.用点是否在板边界内
                                        if (GMath.IfPtInPolygon(crossPts[ir], item.plateOutPts))
                                        {
                                            crossPts.RemoveAt(ir);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Segments with no boundary points produce no belt pieces.
                if (crossPts.Count == 0)
                    continue;


                //排序
                crossPts.Sort((x, y) => GMath.Distance(x, ptToP.ptSt).CompareTo(GMath.Distance(y, ptToP.ptSt)));

                //向divLines里写入绘制情形
                /*
                    偶数线--绘制
                    偶数点---梁内
                    切分部分超过50需要要判断梁，梁内的话对于梁进行分段，梁外的话直接是连续的，不存在垂直问题
                    方向应该是从近的点到远点 
                */
                for (int k = 0; k < crossPts.Count - 1; k++)
                {
                    // Points are sorted by distance from the probe start, so they pair up in order
                    // along the segment. With a, b, c, d, the pieces a-b and c-d are drawn, and
                    // the gap b-c is searched for walls and beams.
                    if (k % 2 == 0)
                    {
                        //绘制
                        divLines.Add(new DbLine(crossPts[k], crossPts[k + 1]));
                    }
                    else
                    {

                        //判断梁的范围【长度】
                        DbLine l1 = new DbLine(crossPts[k], crossPts[k + 1]);
                        // The gap's bounding box, padded by 1, is used to prefilter walls and
                        // beams.
                        double minLX2 = l1.ptSt.X, maxLX2 = l1.ptEnd.X;
                        if (minLX2 > maxLX2)
                        {
                            maxLX2 = minLX2;
                            minLX2 = l1.ptEnd.X;
                        }
                        double minLY2 = l1.ptSt.Y, maxLY2 = l1.ptEnd.Y;
                        if (minLY2 > maxLY2)
                        {
                            maxLY2 = minLY2;
                            minLY2 = l1.ptEnd.Y;
                        }
                        maxLX2++;
                        maxLY2++;
                        minLX2--;
                        minLY2--;

                        // bss collects pairs of points where the gap crosses both side lines of a
                        // wall or beam whose axis it cuts.
                        List<DbPt> bss = new List<DbPt>();
                        foreach (var item in view.GFloor.GWalls)
                        {
                            if (IfCross(item, minLX2, maxLX2, minLY2, maxLY2))
                            {
                                //切线与中线相交
                                DbPt dp = GMath.LiSegmentCross(l1, item.axisLine);
                                if (dp != null)
                                {
                                    //取切线与墙边线交点
                                    DbPt dp1 = GMath.LineCrossPt(l1, item.wallLines[0]);
                                    DbPt dp2 = GMath.LineCrossPt(l1, item.wallLines[1]);
                                    // A crossing counts only when both side lines meet the gap
                                    // line. It is skipped when GMath.Distance from the axis line
                                    // to the crossing is within half the wall's B plus 5.
                                    if (dp1 != null && dp2 != null)
                                    {
                                        //当距离小于间隙值时不凸起--墙5间隙
                                        if (GMath.Distance(item.axisLine, dp) <= item.WallType.B / 2 + 5)
                                            continue;
                                        bss.Add(dp1);
                                        bss.Add(dp2);
                                    }
                                }
                            }
                        }
                        // Beams are handled like walls, using beamLines and BeamType.B.
                        foreach (var item in view.GFloor.GBeams)
                        {
                            if (IfCross(item, minLX2, maxLX2, minLY2, maxLY2))
                            {
                                DbPt dp = GMath.LiSegmentCross(l1, item.axisLine);
                                if (dp != null)
                                {
                                    DbPt dp1 = GMath.LineCrossPt(l1, item.beamLines[0]);
                                    DbPt dp2 = GMath.LineCrossPt(l1, item.beamLines[1]);
                                    if (dp1 != null && dp2 != null)
                                    {
                                        if (GMath.Distance(item.axisLine, dp) <= item.BeamType.B / 2 + 5)
                                            continue;
                                        bss.Add(dp1);
                                        bss.Add(dp2);
                                    }
                                }
                            }
                        }
                        //添加切分线
                        for (int m = 0; m < bss.Count - 1; m++)
                        {
                            // m is advanced twice per pass, so bss is read as pairs (0-1, 2-3 and
                            // so on), each becoming a drawn piece across one wall or beam.
                            divLines.Add(new DbLine(bss[m], bss[m + 1]));
                            m++;
                        }
                    }
                }

            }

            //存储大块连续线
            List<List<DbPt>> conPts = new List<List<DbPt>>();
            List<List<DbPt>> allPts = new List<List<DbPt>>();
            //划分块
            List<DbPt> loPt = new List<DbPt>();
            // Chains divLines into polylines. A piece whose start is within 0.01 of the current
            // chain's last point extends that chain, and any other piece starts a new one.
            for (int i = 0; i < divLines.Count; i++)
            {
                if (loPt.Count == 0)
                {
                    loPt.Add(divLines[i].ptSt);
                    loPt.Add(divLines[i].ptEnd);
                    // The list is added to conPts before it is filled further, so later Adds to
                    // loPt grow the stored chain.
                    conPts.Add(loPt);
                    continue;
                }

                //点是否重合
                if (GMath.IfOverlap(divLines[i].ptSt, loPt.Last(), 0.01))
                {
                    loPt.Add(divLines[i].ptEnd);
                }
                else
                {
                    loPt = new List<DbPt>();
                    loPt.Add(divLines[i].ptSt);
                    loPt.Add(divLines[i].ptEnd);
                    conPts.Add(loPt);
                    continue;
                }
            }

            //添加线连接小距离间隔线以及小块之间转角处的问题，这里应该是最后一步
            for (int i = 0; i < conPts.Count; i++)
            {
                //划分线等距分离
                List<DbLine> loSepLine = new List<DbLine>();
                // Each chain has at least two points, so it gives at least one axis line.
                for (int j = 0; j < conPts[i].Count - 1; j++)
                {
                    //轴线
                    loSepLine.Add(new DbLine(conPts[i][j], conPts[i][j + 1]));
                }

                //轴线偏移
                List<DbLine> plusLine = new List<DbLine>();
                List<DbLine> minusLine = new List<DbLine>();
                for (int j = 0; j < loSepLine.Count; j++)
                {
                    // Every axis line is offset by Wid to both sides, and these offset lines form
                    // the two long edges of the belt outline.
                    plusLine.Add(GMath.LineOffset(loSepLine[j], true, Wid));
                    minusLine.Add(GMath.LineOffset(loSepLine[j], false, Wid));
                }

                //交点格
                List<DbPt> loPts1 = new List<DbPt>();
                List<DbPt> loPts2 = new List<DbPt>();



                /*
                 *起始点尾点以及连接问题
                 */
                DbLine l0 = null;//切割线
                DbLine l1 = null;
                // l2 and l3 are the first and last axis pieces of the chain, and they pick which
                // side line of a supporting element trims each end.
                DbLine l2 = new DbLine(conPts[i][0], conPts[i][1]);
                DbLine l3 = new DbLine(conPts[i][conPts[i].Count - 2], conPts[i].Last());
                foreach (var item in seatLines)
                {
                    //确定基线对应的引擎
                    if (GMath.IfOn(item, conPts[i][0], 0.01))
                    {
                        // When the chain's start lies on a recorded plate edge, GetSeatEle finds
                        // the wall or beam for that edge. The end is cut along the first of that
                        // element's side lines that l2 does not cross.
                        DbElement ele = GetSeatEle(item, view.GFloor.GBeams, view.GFloor.GWalls);
                        if (ele != null)
                        {
                            List<DbLine> lls = ele is GuiWall ? (ele as GuiWall).wallLines : (ele as GuiBeam).beamLines;
                            foreach (var item1 in lls)
                            {
                                if (GMath.Line_SegmentCross(l2, item1) == null)
                                {
                                    DbPt dp1 = GMath.LineCrossPt(plusLine[0], item1);
                                    DbPt dp2 = GMath.LineCrossPt(minusLine[0], item1);
                                    l0 = new DbLine(dp1, dp2);
                                    break;
                                }
                            }
                        }
                        // Only the first seat line through the start point is used, whether or not
                        // it yields an element.
                        break;
                    }
                }
                // Without a trim line, the start of the outline is the start of the two offset
                // lines.
                if (l0 == null)
                {
                    loPts1.Add(plusLine[0].ptSt);
                    loPts2.Add(minusLine[0].ptSt);
                }
                else
                {
                    loPts1.Add(l0.ptSt);
                    loPts2.Add(l0.ptEnd);
                }
                //切断交点第一段
                for (int j = 1; j < loSepLine.Count; j++)
                {
                    // Interior corners are where consecutive offset lines meet on each side. A
                    // corner is skipped when either intersection is null.
                    DbPt dp1 = GMath.LineCrossPt(plusLine[j - 1], plusLine[j]);
                    DbPt dp2 = GMath.LineCrossPt(minusLine[j - 1], minusLine[j]);
                    if (dp1 != null && dp2 != null)
                    {
                        loPts1.Add(dp1);
                        loPts2.Add(dp2);
                    }
                }
                //结束点位置
                foreach (var item in seatLines)
                {
                    //确定基线对应的引擎
                    if (GMath.IfOn(item, conPts[i].Last(), 0.01))
                    {
                        // The chain's end is trimmed the same way as its start, using l3 and the
                        // last offset lines.
                        DbElement ele = GetSeatEle(item, view.GFloor.GBeams, view.GFloor.GWalls);
                        if (ele != null)
                        {
                            List<DbLine> lls = ele is GuiWall ? (ele as GuiWall).wallLines : (ele as GuiBeam).beamLines;
                            foreach (var item1 in lls)
                            {
                                if (GMath.Line_SegmentCross(l3, item1) == null)
                                {
                                    DbPt dp1 = GMath.LineCrossPt(plusLine.Last(), item1);
                                    DbPt dp2 = GMath.LineCrossPt(minusLine.Last(), item1);
                                    l1 = new DbLine(dp1, dp2);
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
                if (l1 == null)
                {
                    loPts1.Add(plusLine.Last().ptEnd);
                    loPts2.Add(minusLine.Last().ptEnd);
                }
                else
                {
                    loPts1.Add(l1.ptSt);
                    loPts2.Add(l1.ptEnd);
                }
                // The minus side is reversed and appended after the plus side, giving one closed
                // ring of outline points per chain.
                loPts2.Reverse();
                loPts1.AddRange(loPts2);
                allPts.Add(loPts1);
            }

            //绘制交点
            pp0.AllPts = allPts;
            for (int i = 0; i < allPts.Count; i++)
            {
                // Each ring becomes one hatch, built with the arguments 1 and 100.
                DbHatch dh = new DbHatch(pp0.AllPts[i], 1, 100);
                pp0.Hatchs.Add(dh);
                for (int j = 0; j < allPts[i].Count; j++)
                {
                    int n = j == allPts[i].Count - 1 ? 0 : j + 1;
                    // Each point is joined to the next, and the last wraps to index 0 to close the
                    // outline. Every line is built with the value 65, and the belt is then added
                    // to the view's elements.
                    pp0.Lines.Add(new DbLine(allPts[i][j], allPts[i][n], 65));
                }
            }

            //绘制后浇带

            view.GElements.Add(pp0);
            return;
        }

    }
}
