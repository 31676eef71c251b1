/*
 * Parses beam longitudinal rebar strings into a total bar area. Both text classes call
 * BeamBarStr.Parse and leave ifOk and Area at 0 when it fails.
 */
using System;

namespace GuiDB.MyClass
{
    /// <summary>
    /// 梁上部(支座负筋/通长筋)配筋字符,如 "2_25"、"2_25+2_22"、"6_25 4/2"
    /// </summary>
    public class BeamSingleText4
    {
        /// <summary>
        /// 1:解析成功 0:失败
        /// </summary>
        public int ifOk = 0;
        /// <summary>
        /// 纵筋面积(mm²)
        /// </summary>
        public double Area = 0;

        public BeamSingleText4(string str)
        {
            double area;
            if (BeamBarStr.Parse(str, out area))
            {
                ifOk = 1;
                Area = area;
            }
        }
    }

    /// <summary>
    /// 梁下部配筋字符,如 "4_25"、"2_25+2_22"、"6_25 2/4"：与上部字符同一解析
    /// </summary>
    public class BeamSingleText5 : BeamSingleText4
    {
        public BeamSingleText5(string str) : base(str)
        {
        }
    }

    /// <summary>
    /// 梁纵筋字符解析: 根数+等级符号+直径, 多种直径以"+"相连, 空格后可带分排"a/b"(各排根数之和须等于总根数)
    /// 等级符号 ! $ _ # 即 HPB300 HRB335 HRB400 HRB500 (见GFunc.SteelGrade)
    /// </summary>
    static class BeamBarStr
    {
        public static bool Parse(string str, out double area)
        {
            area = 0;
            if (str == null) return false;
            // Splitting on spaces allows at most two groups: the bar list and an optional row
            // split.
            string[] parts = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.Length > 2) return false;
            int total = 0;
            foreach (string bar in parts[0].Split('+'))
            {
                // Any one of the four symbols separates count from diameter; a missing symbol or a
                // second one gives the wrong part count and fails.
                string[] nd = bar.Split('!', '$', '_', '#');
                int num, dia;
                if (nd.Length != 2 || !int.TryParse(nd[0], out num) || !int.TryParse(nd[1], out dia) || num <= 0 || dia <= 0)
                    return false;
                total += num;
                // Each group adds num·π·d²/4; "2_25+2_22" gives 981.7 + 760.3 ≈ 1742.0.
                area += num * Math.PI * dia * dia / 4;
            }
            if (parts.Length == 2)
            {
                int sum = 0;
                foreach (string row in parts[1].Split('/'))
                {
                    int n;
                    if (!int.TryParse(row, out n) || n <= 0) return false;
                    sum += n;
                }
                // Rows must add up to the bar count, so "6_25 4/2" passes and "6_25 4/3" fails.
                if (sum != total) return false;
            }
            return true;
        }
    }
}
