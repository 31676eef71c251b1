/*
 * Links polygon column details with column tables in the active 2D view.
 * SearchColumnTableRelatedDetail returns the first undeleted table whose outline contains a point.
 * SearchDetailRelatedColumnTable returns the first undeleted Num0-type detail whose area anchor
 * lies inside a given table's outline. RelateColumnDetailAndTable then writes the detail's bar and
 * stirrup text and its computed quantities into the table. Both searches walk GElements in order
 * and return the first match, or null when nothing matches.
 */
using System.Collections.Generic;
using CyvaZa;
using EBCore;
using GuiDB;

namespace SyteNix
{
    public static partial class GFunc
    {
        /*多边形柱大样(PolyColumnDetail)与配表柱表(ColumnTableRelatedDetail)*/
        //查找包含点的配表柱表
        public static ColumnTableRelatedDetail SearchColumnTableRelatedDetail(DbPt elept, EBDB EbDb)
        {
            foreach (var item in EbDb.ActivView2D.GView.GElements)
            {
                if (item.ifBeDel)
                    continue;

                if (item is ColumnTableRelatedDetail ct)
                {
                    //1.包围盒是否相交
                    if (IfCross(ct, elept) && GMath.IfPtInPolygon(elept, ct.PlotsOutPts))
                    {
                        return ct;
                    }
                }
            }
            return null;
        }

        //查找位于柱表内的柱大样
        public static PolyColumnDetail SearchDetailRelatedColumnTable(ColumnTableRelatedDetail tb, EBDB EbDb)
        {
            foreach (var item in EbDb.ActivView2D.GView.GElements)
            {
                if (item is PolyColumnDetail cd)
                {
                    // Only Num0 details are candidates, and the area overlap is checked before the
                    // point-in-polygon test.
                    if (cd.DeType == ColDetailType.Num0 && !cd.ifBeDel && cd.EleArea.IfCross(tb.EleArea))
                    {
                        // Containment is judged by the detail area's anchor point only, not by its
                        // whole outline.
                        if (GMath.IfPtInPolygon(cd.EleArea.Pt, tb.PlotsOutPts))
                        {
                            return cd;
                        }
                    }
                }
            }
            return null;
        }

        //柱大样数据写入柱表
        public static void RelateColumnDetailAndTable(PolyColumnDetail ele, ColumnTableRelatedDetail tb)
        {
            tb.ColTypeNum = 1;

            //纵筋：拉伸边的纵筋在b边上
            string lGrade = SteelGrade((int)ele.StlGrade);
            // The side bars of the extended edges count toward the b edge.
            int bNum = ele.BReinNum + ele.LExtentReinNum + ele.RExtentReinNum;
            int hNum = ele.HReinNum;
            string bstr = lGrade + ele.BDia;
            // All-same diameters collapse to one group, e.g. 4 corner, 6 b and 4 h bars of 20 give
            // "14"+grade+"20". A corner diameter of 25 instead gives
            // "4"+grade+"25（角筋）+10"+grade+"20". Different b and h diameters always list corner, b
            // and h groups separately.
            if (ele.BDia == ele.HDia)
            {
                if (ele.CorDia == ele.BDia)
                    tb.RebarStr = (ele.CorReinNum + bNum + hNum).ToString() + bstr;
                else
                    tb.RebarStr = ele.CorReinNum.ToString() + lGrade + ele.CorDia.ToString() + "（角筋）+" + (bNum + hNum).ToString() + bstr;
            }
            else
            {
                tb.RebarStr = ele.CorReinNum.ToString() + lGrade + ele.CorDia.ToString() + "（角筋）+" + bNum.ToString() + bstr + "+" + hNum.ToString() + lGrade + ele.HDia.ToString();
            }

            //箍筋
            string sGrade = SteelGrade((int)ele.StiGrade);
            // The body text is split on the separators including '/', while the core text is split
            // without '/'.
            string[] frMe = ele.StiText.Split(new char[] { '!', '$', '_', '#', '@', '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] seMe = ele.StiCoreText.Split(new char[] { '!', '$', '_', '#', '@' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A body text yielding fewer than two pieces writes the placeholder "xxxx". A core
            // text is appended only when it yields two pieces and its first two pieces differ from
            // the body's.
            if (frMe.Length < 2)
                tb.StiStr = "xxxx";
            else if (seMe.Length < 2 || (frMe[0] == seMe[0] && frMe[1] == seMe[1]))
                tb.StiStr = sGrade + ele.StiText;
            else
                tb.StiStr = sGrade + ele.StiText + "（节点核心区" + sGrade + ele.StiCoreText + "）";

            // These values are copied as they are from the detail.
            tb.AllArea = ele.AllArea;
            tb.RebarAs = ele.RebarAs;
            tb.RebarRatio = ele.RebarRatio;
            tb.CorArea = ele.CorArea;
            tb.StiAs = ele.StirAs;
            tb.BarSpace = ele.RebarSpace;
            tb.StiDis = ele.StirDis;

            List<string> ratios = new List<string>();
            // Each comma-separated ratio that parses as a number is rewritten with two decimals
            // and other entries are kept. For example "0.856,abc" becomes "0.86,abc", and empty
            // entries are dropped.
            foreach (string r in ele.StirRatio.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                ratios.Add(double.TryParse(r, out double d) ? d.ToString("f2") : r);
            }
            tb.StiRatio = string.Join(",", ratios);
        }
    }
}
