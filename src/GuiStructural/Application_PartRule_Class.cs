/*
 * Provides lookup tables and small formulas for structural design: material strengths and moduli
 * for rebar, concrete and structural steel, plus limits and coefficients for members. Every method
 * is static and stateless, and takes grade names as exact strings such as "HRB400", "C30" or
 * "Q345". An unrecognised string or an out-of-range number returns 0, or "xxxx" from the
 * class-grade check, and does not throw. Callers must check for that 0 before dividing by the
 * result. Only ksib calls another method here (itself), so the methods can be called in any order.
 */
using System;
using System.Linq;

namespace GuiStructural
{
    /// <summary>
    /// Holds the concrete and rebar tables and member checks; the nested SteelDStr holds
    /// structural-steel strengths. GStr.fy and GStr.SteelDStr.fy share a name but take different
    /// inputs, so callers must qualify which one they mean.
    /// </summary>
    public static class GStr
    {
        /// <summary>
        /// 钢筋参数，Es
        /// </summary>
        /// <param name="Rebar"></param>
        /// <returns></returns>
        public static double Es(string Rebar)
        {
            // HPB300 and HPB235 share one modulus, and the three HRB grades share another; any
            // other string, including a different case such as "hrb400", returns 0.
            if (Rebar == "HPB300" || Rebar == "HPB235")
            {
                return 2.1e5;
            }
            else if (Rebar == "HRB335" || Rebar == "HRB400" || Rebar == "HRB500")
            {
                return 2.0e5;
            }
            else
                return 0;
        }

        /// <summary>
        /// 钢筋参数，fy
        /// </summary>
        /// <param name="Rebar"></param>
        /// <returns></returns>
        public static double fy(string Rebar)
        {
            // An exact-match chain over five rebar grades; the order of the checks does not matter
            // because the names never overlap.
            if (Rebar == "HPB300")
            {
                return 270;
            }
            else if (Rebar == "HRB335")
            {
                return 300;
            }
            else if (Rebar == "HRB400")
            {
                return 360;
            }
            else if (Rebar == "HRB500")
            {
                return 435;
            }
            else if (Rebar == "HPB235")
            {
                return 210;
            }
            else
                return 0;
        }

        /// <summary>
        /// 混凝土参数 fc
        /// </summary>
        /// <param name="Con"></param>
        /// <returns></returns>
        public static double fc(string Con)
        {
            // Covers C15 to C80 in steps of 5; an in-between grade such as "C52" is not
            // interpolated and returns 0.
            if (Con == "C15")
            {
                return 7.2;
            }
            else if (Con == "C20")
            {
                return 9.6;
            }
            else if (Con == "C25")
            {
                return 11.9;
            }
            else if (Con == "C30")
            {
                return 14.3;
            }
            else if (Con == "C35")
            {
                return 16.7;
            }
            else if (Con == "C40")
            {
                return 19.1;
            }
            else if (Con == "C45")
            {
                return 21.1;
            }
            else if (Con == "C50")
            {
                return 23.1;
            }
            else if (Con == "C55")
            {
                return 25.3;
            }
            else if (Con == "C60")
            {
                return 27.5;
            }
            else if (Con == "C65")
            {
                return 29.7;
            }
            else if (Con == "C70")
            {
                return 31.8;
            }
            else if (Con == "C75")
            {
                return 33.8;
            }
            else if (Con == "C80")
            {
                return 35.9;
            }
            else
                return 0;
        }

        /// <summary>
        /// 混凝土参数 ft
        /// </summary>
        /// <param name="Con"></param>
        /// <returns></returns>
        public static double ft(string Con)
        {
            // Uses the same C15 to C80 keys as fc, so a grade that fc accepts also gets a tensile
            // value here.
            if (Con == "C15")
            {
                return 0.91;
            }
            else if (Con == "C20")
            {
                return 1.10;
            }
            else if (Con == "C25")
            {
                return 1.27;
            }
            else if (Con == "C30")
            {
                return 1.43;
            }
            else if (Con == "C35")
            {
                return 1.57;
            }
            else if (Con == "C40")
            {
                return 1.71;
            }
            else if (Con == "C45")
            {
                return 1.8;
            }
            else if (Con == "C50")
            {
                return 1.89;
            }
            else if (Con == "C55")
            {
                return 1.96;
            }
            else if (Con == "C60")
            {
                return 2.04;
            }
            else if (Con == "C65")
            {
                return 2.09;
            }
            else if (Con == "C70")
            {
                return 2.14;
            }
            else if (Con == "C75")
            {
                return 2.18;
            }
            else if (Con == "C80")
            {
                return 2.22;
            }
            else
                return 0;
        }

        /// <summary>
        /// 矩形截面受压区高度系数ksi
        /// </summary>
        /// <param name="Con"></param>
        /// <param name="Rebar"></param>
        /// <returns></returns>
        public static double ksib(string Con, string Rebar)
        {
            // Splitting on 'C' and dropping empty pieces turns "C30" into ["30"]. An empty Con
            // leaves no pieces, so Strs[0] throws. A grade with no number, or with extra letters,
            // makes int.Parse throw.
            string[] Strs = Con.Split(new char[] { 'C' }, StringSplitOptions.RemoveEmptyEntries);
            int fcu = int.Parse(Strs[0]);
            // The odd grades C55, C65 and C75 have no row of their own. They take the average of
            // the two neighbouring rows through two recursive calls. For example, C55 with HRB400
            // gives (0.518 + 0.499) / 2 = 0.5085.
            if (fcu > 50 && fcu < 80 && fcu % 10 == 5)
            {
                return (ksib("C" + (fcu - 5), Rebar) + ksib("C" + (fcu + 5), Rebar)) / 2;
            }
            // All grades up to C50 share one row; this is where the C50 half of the C55 average
            // comes from.
            if (fcu <= 50)
            {
                // Only four rebar grades have rows. HPB235 gets no value here, unlike in Es and
                // fy, and falls through to the final return 0.
                if (Rebar == "HPB300")
                {
                    return 0.576;
                }
                if (Rebar == "HRB335")
                {
                    return 0.550;
                }
                if (Rebar == "HRB400")
                {
                    return 0.518;
                }
                if (Rebar == "HRB500")
                {
                    return 0.482;
                }
            }
            // Rows exist only for exactly 60, 70 and 80. A value such as 52 or 85 matches none of
            // them and also returns 0.
            if (fcu == 60)
            {
                if (Rebar == "HPB300")
                {
                    return 0.556;
                }
                if (Rebar == "HRB335")
                {
                    return 0.531;
                }
                if (Rebar == "HRB400")
                {
                    return 0.499;
                }
                if (Rebar == "HRB500")
                {
                    return 0.464;
                }
            }
            if (fcu == 70)
            {
                if (Rebar == "HPB300")
                {
                    return 0.537;
                }
                if (Rebar == "HRB335")
                {
                    return 0.512;
                }
                if (Rebar == "HRB400")
                {
                    return 0.481;
                }
                if (Rebar == "HRB500")
                {
                    return 0.447;
                }
            }
            if (fcu == 80)
            {
                if (Rebar == "HPB300")
                {
                    return 0.518;
                }
                if (Rebar == "HRB335")
                {
                    return 0.493;
                }
                if (Rebar == "HRB400")
                {
                    return 0.463;
                }
                if (Rebar == "HRB500")
                {
                    return 0.429;
                }
            }
            // Also reached when the grade is in range but the rebar string matches no row.
            return 0;
        }

        /// <summary>
        /// 压弯构件局部稳定等级划分
        /// </summary>
        /// <param name="sec">钢结构的截面类型</param>
        /// <param name="fy"></param>
        /// <param name="k"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public static string WidThiGra(string sec, double fy, double k, int i = 0)
        {
            // Scales the limits by the square root of 235/fy, so a stronger steel gets tighter
            // limits. For fy = 345, F ≈ 0.825, which puts the S1/S2 limit at 9F ≈ 7.43 and the
            // S2/S3 limit at 11F ≈ 9.08.
            double F = Math.Sqrt(235 / fy);
            if (sec == "H形")
            {
                // Only the H-section with i = 0 is handled, and only classes S1 to S3 are
                // returned.
                if (i == 0)
                {
                    if (k <= 9 * F)
                    {
                        return "S1";
                    }
                    if (k > 9 * F && k <= 11 * F)
                    {
                        return "S2";
                    }
                    if (k > 11 * F && k <= 13 * F)
                    {
                        return "S3";
                    }
                }
            }
            // Marks a case with no class. That includes any other section or i, and a ratio above
            // 13F.
            return "xxxx";
        }

        /// <summary>
        /// 剪力增大系数，防止构件塑性铰过早出现在延性较差的部位：如支撑
        /// </summary>
        /// <param name="fpyAP"></param>
        /// <returns></returns>
        public static double ksiaE(string fpyAP)
        {
            // Starts at 0 so that any seismic grade outside the four listed returns 0. The checks
            // are separate ifs, but at most one can match.
            double ksia = 0;
            if (fpyAP == "一级" || fpyAP == "二级")
            {
                ksia = 1.15;
            }
            if (fpyAP == "三级")
            {
                ksia = 1.05;
            }
            if (fpyAP == "四级")
            {
                ksia = 1.00;
            }
            return ksia;
        }

        /// <summary>
        /// 考虑钢筋排数的影响
        /// </summary>
        /// <param name="n">钢筋排数</param>
        /// <returns></returns>
        public static double alphar(int n)
        {
            // Only 2, 3 or 4 rows are recognised; one row or more than four returns 0.
            if (n == 2)
            {
                return 1.0;
            }
            else if (n == 3)
            {
                return 0.9;
            }
            else if (n == 4)
            {
                return 0.85;
            }
            else
                return 0;
        }

        /// <summary>
        /// 挠度的限值
        /// </summary>
        /// <param name="comtype">构件类型</param>
        /// <param name="L0">L0 计算跨度</param>
        /// <param name="ifcomf"> true: 对舒适度要求较高的楼盖  false:  </param>
        /// <returns></returns>
        public static double DefleStan(string comtype, double L0, bool ifcomf = false)
        {
            // Only the floor member type has limits; every other type returns 0.
            if (comtype == "楼盖")
            {
                // Picks one of six cases from the span band and the comfort flag. The bands are
                // below 7000, 7000 to 9000 inclusive, and above 9000. A higher comfort need raises
                // the divisor one step. For example, L0 = 8000 gives 8000/250 = 32 normally, or
                // 8000/300 ≈ 26.7 with ifcomf.
                if (L0 < 7000 && !ifcomf)
                {
                    return L0 / 200;
                }
                if (L0 < 7000 && ifcomf == true)
                {
                    return L0 / 250;
                }
                if (L0 >= 7000 && L0 <= 9000 && !ifcomf)
                {
                    return L0 / 250;
                }
                if (L0 >= 7000 && L0 <= 9000 && ifcomf == true)
                {
                    return L0 / 300;
                }
                if (L0 > 9000 && !ifcomf)
                {
                    return L0 / 300;
                }
                if (L0 > 9000 && ifcomf == true)
                {
                    return L0 / 400;
                }
            }
            // A NaN span fails every comparison above and lands here as well.
            return 0;
        }

        /// <summary>
        /// 挠度的限值
        /// </summary>
        /// <param name="Pra"></param>
        /// <returns></returns>
        public static double DefelStiRat(double Pra)
        {
            // Zero is the result for any Pra outside [0, 1], including NaN.
            double Belt = 0;
            if (Pra >= 0 && Pra <= 1)
            {
                // A linear fall from 2.0 at Pra = 0 to 1.6 at Pra = 1. For example, Pra = 0.5
                // gives 2 − 0.2 = 1.8.
                Belt = 2 - Pra * 0.4;
            }
            return Belt;
        }

        /// <summary>
        /// 受力钢筋的混凝土保护层厚度
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Envi">环境类别</param>
        /// <param name="Type">构件类别</param>
        /// <param name="Con">混凝土强度等级</param>
        /// <param name="d">钢筋直径</param>
        /// <param name="Years">30 50 100</param>
        /// <returns></returns>
        public static double ProThick(double D, string Envi, string Type, string Con, double d = 10, double Years = 50)
        {
            // The base cover is 20 only for environment "一" with a beam. Any other pair leaves T
            // at 0, so the result then depends on D − d and the concrete bonus alone.
            double T = 0;
            if (Envi == "一")
            {
                if (Type == "梁")
                {
                    T = 20;
                }
            }
            // Con is parsed like in ksib, with the same exceptions for an empty or non-numeric
            // grade.
            string[] Strs = Con.Split(new char[] { 'C' }, StringSplitOptions.RemoveEmptyEntries);
            double k = 1;
            // Only exactly 100 years raises the factor to 1.4; 30 and 50, or any other value, keep
            // 1.
            if (Years == 100)
            {
                k = 1.4;
            }
            int fcu = int.Parse(Strs[0]);
            // Low-strength concrete up to C25 adds 5 to T before the service-life factor is
            // applied. So with 100 years the extra 5 becomes 7.
            if (fcu <= 25)
            {
                T += 5;
            }
            // The cover is the larger of D − d and the scaled table value. For example, with D =
            // 30, d = 10, a beam in "一", C25 and 100 years: T = 25, k·T = 35, D − d = 20, so the
            // result is 35.
            double Thi = Math.Max(D - d, k * T);
            return Thi;
        }


        /// <summary>
        /// 受压构件稳定系数
        /// </summary>
        /// <param name="Sec"></param>
        /// <param name="L0"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static double phi(string Sec, double L0, double k)
        {
            double Phi = 0;
            // The coefficient column; its 22 entries line up index by index with the 22 ratios in
            // LknofPCir below.
            double[] Para2 = new double[] { 1, 0.98, 0.95, 0.92, 0.87, 0.81, 0.75, 0.7, 0.65, 0.6, 0.56, 0.52, 0.48, 0.44, 0.40, 0.36, 0.32, 0.29, 0.26, 0.23, 0.21, 0.19 };
            // Only the circular section is handled; any other section returns 0.
            if (Sec == "圆形")
            {
                //受压构件的长细比
                double[] LknofPCir = new double[] { 7, 8.5, 10.5, 12, 14, 15.5, 17, 19, 21, 22.5, 24, 26, 28, 29.5, 31, 33, 34.5, 36.5, 38, 40, 41.5, 43 };
                // The slenderness ratio L0/k. If k is 0, the division gives infinity or NaN, and
                // the result stays 0.
                double Lofcom = L0 / k;
                if (Lofcom <= 7)
                {
                    Phi = 1;
                }
                // A ratio above 43 matches no branch and leaves Phi at 0.
                if (Lofcom > 7 && Lofcom <= 43)
                {
                    // Because the ratio here is above 7 and the first table entry is 7, the first
                    // match always has i ≥ 1. So index i − 1 exists.
                    for (int i = 0; i < LknofPCir.Count(); i++)
                    {
                        if (Lofcom <= LknofPCir[i])
                        {
                            // Interpolates linearly between entries i − 1 and i. For example, a
                            // ratio of 9 falls between 8.5 (0.98) and 10.5 (0.95), so Phi = 0.98 −
                            // 0.03 × 0.5 / 2 = 0.9725.
                            Phi = (Para2[i] - Para2[i - 1]) * (Lofcom - LknofPCir[i - 1]) / (LknofPCir[i] - LknofPCir[i - 1]) + Para2[i - 1];
                            break;
                        }
                    }
                }
            }
            return Phi;
        }

        /// <summary>
        /// 柱轴压比限值
        /// </summary>
        /// <param name="fpyAP">一、二、三、四</param>
        /// <param name="StrType">静力计算体系</param>
        /// <param name="ssratio"></param>
        /// <param name="note3">纵筋采用HRB400级钢筋时，轴压比可增加0.10</param>
        /// <param name="note4">沿柱全高采用复合螺旋箍或井字复合箍，箍筋的最小配箍特征值满足本规范公式(6.4.7-2)的要求且箍筋、拉筋沿纵向的间距不大于100mm时，轴压比限值可增加0.05</param>
        /// <returns></returns>
        public static double Nuc(string fpyAP, string StrType, double ssratio, bool note3 = false, bool note4 = false)
        {
            // Only grade two with the frame–shear-wall system sets the base limit of 0.85. Every
            // other combination starts from 0.
            double Nuc = 0;
            if (fpyAP == "二级")
            {
                if (StrType == "框架-抗震墙")
                {
                    Nuc = 0.85;
                }
            }
            // The bonuses are added whether or not a base was set. So an unhandled combination
            // with both flags returns 0.15, not 0.
            if (note3)
            {
                Nuc += 0.10;
            }
            if (note4)
            {
                Nuc += 0.05;
            }

            // Caps the sum at 1.05. For example, 0.85 + 0.10 + 0.05 = 1.00 stays under the cap.
            Nuc = Math.Min(Nuc, 1.05);
            return Nuc;
        }

        /// <summary>
        /// 剪跨比大于2的柱子，箍筋体积配筋率不应小于
        /// </summary>
        /// <param name="fpyAP"></param>
        /// <param name="stir">0 箍筋 1 螺旋箍 </param>
        /// <param name="Nuc"></param>
        /// <returns></returns>
        public static double lambdav(string fpyAP, int stir, double Nuc)
        {
            double lambda = 0;
            // The axial-ratio axis; its 9 entries match the 9 characteristic values in lisambda.
            double[] list9_2_20_NUC = new double[] { 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0, 1.05 };
            // Only grade two with spiral hoops (stir = 1) has values. Other grades, ordinary
            // hoops, and an axial ratio above 1.05 all return 0.
            if (fpyAP == "二级")
            {
                if (stir == 1)
                {
                    double[] lisambda = new double[] { 0.08, 0.09, 0.11, 0.13, 0.15, 0.17, 0.19, 0.22, 0.24 };
                    // At or below the first axis point the first value is used unchanged; nothing
                    // is extrapolated downward.
                    if (Nuc <= 0.3)
                    {
                        lambda = 0.08;
                    }
                    if (Nuc > 0.3 && Nuc <= 1.05)
                    {
                        // Since Nuc is above 0.3 here, the first index where Nuc ≤ the axis value
                        // is at least 1, so i − 1 is always valid.
                        for (int i = 0; i < list9_2_20_NUC.Count(); i++)
                        {
                            if (Nuc <= list9_2_20_NUC[i])
                            {
                                // Linear interpolation. For example, Nuc = 0.75 lies between 0.7
                                // (0.15) and 0.8 (0.17), giving 0.16.
                                lambda = (lisambda[i] - lisambda[i - 1]) * (Nuc - list9_2_20_NUC[i - 1]) / (list9_2_20_NUC[i] - list9_2_20_NUC[i - 1]) + lisambda[i - 1];
                                break;
                            }
                        }
                    }
                }
            }
            return lambda;
        }




        /// <summary>
        /// 钢材强度
        /// </summary>
        public static class SteelDStr
        {
            /// <summary>
            /// f 钢材的抗拉抗压抗弯强度
            /// </summary>
            /// <param name="stl">钢材牌号 Q235 Q345 </param>
            /// <param name="t">板材厚度                </param>
            /// <returns></returns>
            public static double f(string stl, double t)
            {
                // Grade first, then thickness band, with an early return. Any grade except Q345
                // folds everything above 40 (Q235) or 63 (Q390, Q420, Q460) into one band up to
                // 100. A thickness above 100 falls out of its grade block and returns 0.
                if (stl == "Q235")
                {
                    if (t <= 16)
                    {
                        return 215;
                    }
                    if (t <= 40 && t > 16)
                    {
                        return 205;
                    }
                    if (t > 40 && t <= 100)
                    {
                        return 200;
                    }
                }
                // Q345 alone has five bands, with breaks at 16, 40, 63, 80 and 100.
                if (stl == "Q345")
                {
                    if (t <= 16)
                    {
                        return 305;
                    }
                    if (t <= 40 && t > 16)
                    {
                        return 295;
                    }
                    if (t > 40 && t <= 63)
                    {
                        return 290;
                    }
                    if (t > 63 && t <= 80)
                    {
                        return 280;
                    }
                    if (t > 80 && t <= 100)
                    {
                        return 270;
                    }
                }
                // Breaks at 16, 40, 63 and 100; Q420 and Q460 below use the same bands.
                if (stl == "Q390")
                {
                    if (t <= 16)
                    {
                        return 345;
                    }
                    if (t <= 40 && t > 16)
                    {
                        return 330;
                    }
                    if (t > 40 && t <= 63)
                    {
                        return 310;
                    }
                    if (t > 63 && t <= 100)
                    {
                        return 295;
                    }
                }
                if (stl == "Q420")
                {
                    if (t <= 16)
                    {
                        return 375;
                    }
                    if (t <= 40 && t > 16)
                    {
                        return 355;
                    }
                    if (t > 40 && t <= 63)
                    {
                        return 320;
                    }
                    if (t > 63 && t <= 100)
                    {
                        return 305;
                    }
                }
                if (stl == "Q460")
                {
                    if (t <= 16)
                    {
                        return 410;
                    }
                    if (t <= 40 && t > 16)
                    {
                        return 390;
                    }
                    if (t > 40 && t <= 63)
                    {
                        return 355;
                    }
                    if (t > 63 && t <= 100)
                    {
                        return 340;
                    }
                }
                // Reached for an unknown grade, or for a thickness above 100 in any grade.
                return 0;
            }

            /// <summary>
            /// fv 钢材的抗剪强度
            /// </summary>
            /// <param name="stl">钢材牌号 Q235 Q345 </param>
            /// <param name="t">板材厚度                </param>
            /// <returns></returns>
            public static double fv(string stl, double t)
            {
                // Collects the value in rel instead of returning early; an unmatched grade or a
                // thickness above 100 leaves the 0. A zero or negative thickness falls into the
                // first band, t ≤ 16.
                double rel = 0;
                if (stl == "Q235")
                {
                    if (t <= 16)
                    {
                        rel = 125;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 120;
                    }
                    else if (t > 40 && t <= 100)
                    {
                        rel = 115;
                    }
                }
                // The thickness bands mirror those in f for each grade, so both functions agree on
                // which band a plate is in.
                if (stl == "Q345")
                {
                    if (t <= 16)
                    {
                        rel = 175;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 170;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 165;
                    }
                    else if (t > 63 && t <= 80)
                    {
                        rel = 160;
                    }
                    else if (t > 80 && t <= 100)
                    {
                        rel = 155;
                    }
                }
                if (stl == "Q390")
                {
                    if (t <= 16)
                    {
                        rel = 200;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 190;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 180;
                    }
                    else if (t > 63 && t <= 100)
                    {
                        rel = 170;
                    }
                }
                if (stl == "Q420")
                {
                    if (t <= 16)
                    {
                        rel = 215;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 205;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 185;
                    }
                    else if (t > 63 && t <= 100)
                    {
                        rel = 175;
                    }
                }
                if (stl == "Q460")
                {
                    if (t <= 16)
                    {
                        rel = 235;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 225;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 205;
                    }
                    else if (t > 63 && t <= 100)
                    {
                        rel = 195;
                    }
                }
                return rel;
            }

            /// <summary>
            /// fy 钢材的屈服强度
            /// </summary>
            /// <param name="stl">钢材牌号 Q235 Q345 </param>
            /// <param name="t">板材厚度                </param>
            /// <returns></returns>
            public static double fy(string stl, double t)
            {
                // Uses the same grade and band layout as f and fv. A plate of 16 or less gets the
                // yield value named by its grade, for example 345 for Q345.
                double rel = 0;
                if (stl == "Q235")
                {
                    if (t <= 16)
                    {
                        rel = 235;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 225;
                    }
                    else if (t > 40 && t <= 100)
                    {
                        rel = 215;
                    }
                }
                if (stl == "Q345")
                {
                    if (t <= 16)
                    {
                        rel = 345;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 335;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 325;
                    }
                    else if (t > 63 && t <= 80)
                    {
                        rel = 315;
                    }
                    else if (t > 80 && t <= 100)
                    {
                        rel = 305;
                    }
                }
                // Q390, Q420 and Q460 use three breaks at 16, 40 and 63, and the last band stops
                // at 100.
                if (stl == "Q390")
                {
                    if (t <= 16)
                    {
                        rel = 390;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 370;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 350;
                    }
                    else if (t > 63 && t <= 100)
                    {
                        rel = 330;
                    }
                }
                if (stl == "Q420")
                {
                    if (t <= 16)
                    {
                        rel = 420;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 400;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 380;
                    }
                    else if (t > 63 && t <= 100)
                    {
                        rel = 360;
                    }
                }


                // As in f and fv, any thickness above 100 leaves rel at 0.
                if (stl == "Q460")
                {
                    if (t <= 16)
                    {
                        rel = 460;
                    }
                    else if (t <= 40 && t > 16)
                    {
                        rel = 440;
                    }
                    else if (t > 40 && t <= 63)
                    {
                        rel = 420;
                    }
                    else if (t > 63 && t <= 100)
                    {
                        rel = 400;
                    }
                }
                return rel;
            }

            /// <summary>
            /// fce 连接处钢材补偿抗压强度
            /// </summary>
            /// <param name="stl"></param>
            /// <returns></returns>
            public static double fce(string stl)
            {
                // Keyed only by grade, with no thickness dependence. An unknown grade returns 0.
                if (stl == "Q235")
                {
                    return 320;
                }
                else if (stl == "Q345")

                {
                    return 400;
                }
                else if (stl == "Q390")
                {
                    return 415;
                }
                else if (stl == "Q420")
                {
                    return 450;
                }

                else if (stl == "Q460")
                {
                    return 470;
                }

                else
                    return 0;
            }

            /// <summary>
            /// fu 钢板抗拉强度
            /// </summary>
            /// <param name="stl"></param>
            /// <returns></returns>
            public static double fu(string stl)
            {
                // Like fce, this looks up by grade alone, over the same five grades, and returns 0
                // for anything else.
                if (stl == "Q235")
                {
                    return 370;
                }
                else if (stl == "Q345")

                {
                    return 470;
                }
                else if (stl == "Q390")
                {
                    return 490;
                }
                else if (stl == "Q420")
                {
                    return 520;
                }

                else if (stl == "Q460")
                {
                    return 550;
                }

                else
                    return 0;
            }
        }
    }
}
