/*
 * Describes one column cross-section by a shape code and up to ten integer dimensions, and turns
 * them into drawing geometry centred on the origin: edge lines, circles and an outline polygon.
 * The full constructor picks the shape from Type and fills those three lists once. Callers then
 * place the section in a plan with the RotateAndMove methods, which rotate about the origin, then
 * translate, and return new lists. DataSave and DataLoad write and read the same field order,
 * geometry included, so loaded lists come from the stream rather than being rebuilt. GetSecName,
 * IfSame, IfCircle and CalColSectionArea derive a label, an equality test, a circle flag and an
 * area from the stored values.
 */
using CyvaZa;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GuiDB
{
    [Serializable]
    public class GuiColumnType : DbElementType
    {
        #region===N个参数需要读到参数表格里面===
        /// <summary>
        /// Shape code that selects which constructor branch builds the geometry and which label
        /// GetSecName produces. A code with no branch leaves all three geometry lists empty and
        /// Name at its default.
        /// </summary>
        public int Type;
        /// <summary>
        /// Dimensions are whole numbers and are mostly halved with integer division, so an odd
        /// width such as 301 puts edges at -150 and 150. Their meaning changes with Type: B is the
        /// outer width of a rectangle (code 1) but the web width of a welded H (code 2).
        /// </summary>
        public int B;
        public int H;
        public int U;
        public int T;
        public int D;
        public int F;

        /// <summary>
        /// Second dimension set, used in geometry only by codes 32 and 36 for the sideways member
        /// of a crossed H. Other branches ignore these values, but they are still saved, compared
        /// in IfSame and counted in GetNotZeroParaNum.
        /// </summary>
        public int U1;
        public int T1;
        public int D1;
        public int F1;
        #endregion

        /// <summary>
        /// Stays "xxxx" when Type matches no constructor branch. IfSame compares it, so two
        /// sections with equal numbers but different names count as different.
        /// </summary>
        public string Name = "xxxx";

        /// <summary>
        /// Edge segments at z = 0 around the origin; rectangular and H-style shapes are drawn only
        /// through this list.
        /// </summary>
        public List<DbLine> ColumnLines = new List<DbLine>();
        /// <summary>
        /// Circles centred on the origin for round shapes; the largest Dia among them is what
        /// CalColSectionArea uses.
        /// </summary>
        public List<DbCircle> ColumnCircles = new List<DbCircle>();


        /// <summary>
        /// Outer boundary listed in order around the shape, used by CalColSectionArea for non-round
        /// codes and by RotateAndMovePts. Round codes and some others add no points.
        /// </summary>
        public List<DbPt> ColumnOutPts = new List<DbPt>();

        /// <summary>
        /// Leaves every list empty and every dimension zero, which suits DataLoad: it overwrites
        /// UniqueId and appends to the lists, so the lists must start empty to avoid doubled
        /// geometry.
        /// </summary>
        public GuiColumnType()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Stores all eleven numbers, then runs independent if checks on Type. The conditions do
        /// not overlap, so at most one branch sets Name and fills the lists. Geometry is computed
        /// only here, so changing a dimension field later does not update ColumnLines,
        /// ColumnCircles or ColumnOutPts.
        /// </summary>
        public GuiColumnType(int type, int b, int h, int u, int t, int d, int f, int u1, int t1, int d1, int f1)
        {
            // Every instance gets a fresh GUID string, so two sections built from the same numbers
            // still differ in UniqueId; IfSame ignores it.
            UniqueId = Guid.NewGuid().ToString();

            Type = type;
            B = b; H = h; U = u; T = t; D = d; F = f;
            U1 = u1; T1 = t1; D1 = d1; F1 = f1;

            // Plain rectangle, B wide and H tall: four edges, plus outline corners that start
            // top-left and run clockwise. Example: B=400, H=600 gives corners (-200,300),
            // (200,300), (200,-300), (-200,-300).
            if (Type == 1)
            {
                Name = "混凝土柱-矩形";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }

            #region===H柱===
            // Welded H: the top flange is U wide and T thick, the bottom flange is D wide and F
            // thick, and the web lies between x = -B/2 and B/2. Flange inner edges are split at
            // the web, so no line crosses it.
            if (Type == 2)
            {
                Name = "钢柱-焊接H形";

                ColumnLines.Add(new DbLine(-U / 2, H / 2, 0, U / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, H / 2 - T, 0, -B / 2, H / 2 - T, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2 - T, 0, U / 2, H / 2 - T, 0));

                ColumnLines.Add(new DbLine(-D / 2, -H / 2 + F, 0, -B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(B / 2, -H / 2 + F, 0, D / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -H / 2, 0, D / 2, -H / 2, 0));

                ColumnLines.Add(new DbLine(-U / 2, H / 2, 0, -U / 2, H / 2 - T, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2 - T, 0, -B / 2, -H / 2 + F, 0));

                ColumnLines.Add(new DbLine(B / 2, H / 2 - T, 0, B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(U / 2, H / 2, 0, U / 2, H / 2 - T, 0));

                ColumnLines.Add(new DbLine(-D / 2, -H / 2 + F, 0, -D / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(D / 2, -H / 2 + F, 0, D / 2, -H / 2, 0));


                // The outline is a U by H rectangle built from the top flange width alone, so the
                // polygon area does not change with D.
                ColumnOutPts.Add(new DbPt(-U / 2, H / 2));
                ColumnOutPts.Add(new DbPt(U / 2, H / 2));
                ColumnOutPts.Add(new DbPt(U / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-U / 2, -H / 2));
            }
            #endregion

            #region===格构钢柱-焊接箱形===
            // Welded box: an outer B by H rectangle and an inner opening inset T from the left, F
            // from the right, U from the top and D from the bottom. Example: B=H=400 with all
            // walls 20 gives an inner square from -180 to 180.
            if (Type == 18)
            {
                Name = "钢柱-焊接箱形";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 + T, H / 2 - U, 0, B / 2 - F, H / 2 - U, 0));

                ColumnLines.Add(new DbLine(-B / 2 + T, -H / 2 + D, 0, B / 2 - F, -H / 2 + D, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 + T, H / 2 - U, 0, -B / 2 + T, -H / 2 + D, 0));

                ColumnLines.Add(new DbLine(B / 2 - F, H / 2 - U, 0, B / 2 - F, -H / 2 + D, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));

                // Only the outer rectangle forms the outline, so the polygon area includes the
                // opening.
                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }
            #endregion

            #region===圆形钢管混凝土柱-圆形===
            // Round tube: the outer circle comes from D and the inner from D - 2T, so T acts as
            // wall thickness. D=500, T=20 gives 500 and 460. No outline points are added; IfCircle
            // lists this code, so its area comes from the circles.
            if (Type == 19)
            {
                Name = "钢柱-圆形";

                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), D, 9));
                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), D - 2 * T, 9));
            }
            #endregion

            #region===钢筋混凝土圆形柱===
            // Solid round section, made of a single circle from D.
            if (Type == 3)
            {
                Name = "混凝土柱-圆形";

                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), D, 9));

            }
            #endregion

            #region===混凝土柱-十字形===
            // A B by H rectangle with an arm on each side, D reaching left and F reaching right.
            // Both arms lie between y = H/2 - U and H/2 - U - T, and the rectangle's side edges
            // are split around each arm's opening.
            if (Type == 9)
            {
                Name = "混凝土柱-十字形";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, H / 2 - U, 0, -B / 2, H / 2 - U, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2 - U, 0, B / 2 + F, H / 2 - U, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, H / 2 - U - T, 0, -B / 2, H / 2 - U - T, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2 - U - T, 0, B / 2 + F, H / 2 - U - T, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));

                ColumnLines.Add(new DbLine(-B / 2 - D, H / 2 - U, 0,-B / 2 - D, H / 2 - U - T, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, H / 2 - U, 0, 3));
                ColumnLines.Add(new DbLine(-B / 2, H / 2 - U - T, 0, -B / 2, -H / 2, 0));

                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, H / 2 - U, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2 - U - T, 0, B / 2, -H / 2, 0));

                ColumnLines.Add(new DbLine(B / 2 + F, H / 2 - U, 0, B / 2 + F, H / 2 - U - T, 0));

                // Twelve outline points run clockwise from the top-left corner, going out along
                // the right arm and back along the left arm. Example: B=400, H=800, U=100, T=200,
                // F=150 puts the right arm at x from 200 to 350 and y from 100 to 300.
                ColumnOutPts.Add(new DbPt(-B / 2, H / 2 ));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2 ));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2 - U ));
                ColumnOutPts.Add(new DbPt(B / 2 + F, H / 2 - U ));
                ColumnOutPts.Add(new DbPt(B / 2 + F, H / 2 - U - T ));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2 - U - T ));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2 ));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2 ));
                ColumnOutPts.Add(new DbPt(-B / 2, H / 2 - U - T ));
                ColumnOutPts.Add(new DbPt(-B / 2 - D, H / 2 - U - T ));
                ColumnOutPts.Add(new DbPt(-B / 2 - D, H / 2 - U ));
                ColumnOutPts.Add(new DbPt(-B / 2, H / 2 - U));
            }
            #endregion


            #region===混凝土柱-L形，十，十一，十二===
            // L shape for codes 10 and 12: the B by H rectangle plus a foot F tall that extends D
            // to the left along the bottom. The outline runs clockwise over six corners from the
            // top-left. Both codes build the same geometry.
            if (Type == 12 || Type == 10)
            {
                Name = "混凝土柱-L形";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, -H / 2 + F, 0, -B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, -H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, -H / 2 + F, 0, -B / 2 - D, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2)); ;
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2 - D, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2 - D, -H / 2 + F));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2 + F));
            }

            // Mirror of the L above for codes 11 and 13. The foot extends D to the right, and the
            // six outline corners still run clockwise from the top-left.
            if (Type == 13 || Type==11)
            {
                Name = "混凝土柱-L形(镜像)";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, -H / 2 + F, 0, B / 2 + D, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2 + D, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(B / 2 + D, -H / 2 + F, 0, B / 2 + D, -H / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2 + F));
                ColumnOutPts.Add(new DbPt(B / 2 + D, -H / 2 + F));
                ColumnOutPts.Add(new DbPt(B / 2 + D, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }

            // T shape for codes 14 to 17: the B by H stem stands on a base F tall that extends D
            // to the left and U to the right. The base's bottom edge is one line from -B/2 - D to
            // B/2 + U. Example: B=300, D=U=200 gives a base 700 wide.
            if (Type == 17 || Type == 16 || Type == 15 || Type==14)
            {
                Name = "混凝土柱-T形";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, -H / 2 + F, 0, -B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(B / 2, -H / 2 + F, 0, B / 2 + U, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, -H / 2, 0, B / 2 + U, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2 - D, -H / 2 + F, 0, -B / 2 - D, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2 + F, 0));
                ColumnLines.Add(new DbLine(B / 2 + U, -H / 2 + F, 0, B / 2 + U, -H / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2 + F));
                ColumnOutPts.Add(new DbPt(B / 2 + U, -H / 2 + F));
                ColumnOutPts.Add(new DbPt(B / 2 + U, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2 - D, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2 - D, -H / 2 + F));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2 + F));
            }
            #endregion

            #region===矩形内H形钢型钢混凝土柱===
            // Outer B by H rectangle holding a steel H centred at the origin. Its flanges are D
            // wide at y = ±T/2 and F thick, and its web runs from x = -U/2 to U/2. The outline is
            // only the outer rectangle, so the area is the gross rectangle.
            if (Type == 26)
            {
                Name = "型钢混凝土柱-矩形内H形钢";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, T / 2, 0, D / 2, T / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, T / 2 - F, 0, -U / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(U / 2, T / 2 - F, 0, D / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -T / 2 + F, 0, -U / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(U / 2, -T / 2 + F, 0, D / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -T / 2, 0, D / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, T / 2, 0, -D / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -T / 2 + F, 0, -D / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, T / 2 - F, 0, -U / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(U / 2, T / 2 - F, 0, U / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(D / 2, T / 2, 0, D / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(D / 2, -T / 2 + F, 0, D / 2, -T / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }
            // Same outer rectangle, holding a steel box U wide and T tall with side walls F thick
            // and top and bottom walls D thick.
            if (Type == 27)
            {
                Name = "型钢混凝土柱-矩形内箱形钢";


                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, T / 2, 0, U / 2, T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2 + F, T / 2 - D, 0, U / 2 - F, T / 2 - D, 0));
                ColumnLines.Add(new DbLine(-U / 2 + F, -T / 2 + D, 0, U / 2 - F, -T / 2 + D, 0));
                ColumnLines.Add(new DbLine(-U / 2, -T / 2, 0, U / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, T / 2, 0, -U / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2 + F, T / 2 - D, 0, -U / 2 + F, -T / 2 + D, 0));
                ColumnLines.Add(new DbLine(U / 2 - F, T / 2 - D, 0, U / 2 - F, -T / 2 + D, 0));
                ColumnLines.Add(new DbLine(U / 2, T / 2, 0, U / 2, -T / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }
            // Outer rectangle holding two crossed H shapes that share the same numbers. One has
            // flanges F wide at y = ±D/2; the other is turned a quarter, with flanges F tall at x
            // = ±D/2. All flanges are T thick and both webs U thick. Each web edge is split where
            // the other web crosses, giving many short segments.
            if (Type == 29)
            {
                Name = "型钢混凝土柱-矩形内交叉H形钢";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2, 0, F / 2, D / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2 - T, 0, -U / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(U / 2, D / 2 - T, 0, F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(-D / 2, F / 2, 0, -D / 2 + T, F / 2, 0));
                ColumnLines.Add(new DbLine(D / 2 - T, F / 2, 0, D / 2, F / 2, 0));
                ColumnLines.Add(new DbLine(U / 2, D / 2 - T, 0, F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(-D / 2 + T, U / 2, 0, -U / 2, U / 2, 0));
                ColumnLines.Add(new DbLine(U / 2, U / 2, 0, D / 2 - T, U / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2 + T, -U / 2, 0, -U / 2, -U / 2, 0));
                ColumnLines.Add(new DbLine(U / 2, -U / 2, 0, D / 2 - T, -U / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, -F / 2, 0, -D / 2 + T, -F / 2, 0));
                ColumnLines.Add(new DbLine(D / 2 - T, -F / 2, 0, D / 2, -F / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2 + T, 0, -U / 2, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(U / 2, -D / 2 + T, 0, F / 2, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2, 0, F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, F / 2, 0, -D / 2, -F / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2 + T, F / 2, 0, -D / 2 + T, U / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2 + T, -U / 2, 0, -D / 2 + T, -F / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2, 0, -F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2 + T, 0, -F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, D / 2 - T, 0, -U / 2, U / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, -U / 2, 0, -U / 2, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(U / 2, D / 2 - T, 0, U / 2, U / 2, 0));
                ColumnLines.Add(new DbLine(U / 2, -U / 2, 0, U / 2, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(F / 2, D / 2, 0, F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(F / 2, -D / 2 + T, 0, F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(D / 2 - T, F / 2, 0, D / 2 - T, U / 2, 0));
                ColumnLines.Add(new DbLine(D / 2 - T, -U / 2, 0, D / 2 - T, -F / 2, 0));
                ColumnLines.Add(new DbLine(D / 2, F / 2, 0, D / 2, -F / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }

            // Crossed H with separate numbers for the sideways member. The upright H keeps D, F, T
            // and U; the sideways H takes its depth from D1, flange height from F1, flange
            // thickness from T1 and web thickness from U1. U and U1 are halved with 2.0, so a web
            // of 15 gives edges at ±7.5, while the other halves still truncate.
            if (Type == 32)
            {
                Name = "型钢混凝土柱-矩形内交叉H形钢(不对称)";

                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, B / 2, H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, -H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-B / 2, H / 2, 0, -B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(B / 2, H / 2, 0, B / 2, -H / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2, 0, F / 2, D / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2 - T, 0, -U / 2.0, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(U / 2.0, D / 2 - T, 0, F / 2, D / 2 - T, 0));

                ColumnLines.Add(new DbLine(-D1 / 2, F1 / 2, 0, -D1 / 2 + T1, F1 / 2, 0));    
                ColumnLines.Add(new DbLine(D1 / 2 - T1, F1 / 2, 0, D1 / 2, F1 / 2, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, U1 / 2.0, 0, -U / 2.0, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(U / 2.0, U1 / 2.0, 0, D1 / 2 - T1, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, -U1 / 2.0, 0, -U / 2.0, -U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(U / 2.0, -U1 / 2.0, 0, D1 / 2 - T1, -U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-D1 / 2, -F1 / 2, 0, -D1 / 2 + T1, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(D1 / 2 - T1, -F1 / 2, 0, D1 / 2, -F1 / 2, 0));

               

                ColumnLines.Add(new DbLine(-F / 2, -D / 2 + T, 0, -U / 2.0, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(U / 2.0, -D / 2 + T, 0, F / 2, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2, 0, F / 2, -D / 2, 0));

               

                ColumnLines.Add(new DbLine(-D1 / 2, F1 / 2, 0, -D1 / 2, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, F1 / 2, 0, -D1 / 2 + T1, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, -U1 / 2.0, 0, -D1 / 2 + T1, -F1 / 2, 0));

                ColumnLines.Add(new DbLine(-F / 2, D / 2, 0, -F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2 + T, 0, -F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2.0, D / 2 - T, 0, -U / 2.0, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-U / 2.0, -U1 / 2.0, 0, -U / 2.0, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(U / 2.0, D / 2 - T, 0, U / 2.0, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(U / 2.0, -U1 / 2.0, 0, U / 2.0, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(F / 2, D / 2, 0, F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(F / 2, -D / 2 + T, 0, F / 2, -D / 2, 0));

                ColumnLines.Add(new DbLine(D1 / 2 - T1, F1 / 2, 0, D1 / 2 - T1, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(D1 / 2 - T1, -U1 / 2.0, 0, D1 / 2 - T1, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(D1 / 2, F1 / 2, 0, D1 / 2, -F1 / 2, 0));

                ColumnOutPts.Add(new DbPt(-B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, H / 2));
                ColumnOutPts.Add(new DbPt(B / 2, -H / 2));
                ColumnOutPts.Add(new DbPt(-B / 2, -H / 2));
            }
            #endregion

            #region===圆形内H形钢型钢混凝土柱===
            // Circle from B holding the same steel H as code 26 (D, T, F, U). No outline points
            // are added, and IfCircle routes the area through the circle.
            if (Type == 34)
            {
                Name = "型钢混凝土柱-圆形内H形钢";

                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), B, 9));
                ColumnLines.Add(new DbLine(-D / 2, T / 2, 0, D / 2, T / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, T / 2 - F, 0, -U / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(U / 2, T / 2 - F, 0, D / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -T / 2 + F, 0, -U / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(U / 2, -T / 2 + F, 0, D / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -T / 2, 0, D / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-D / 2, T / 2, 0, -D / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(-D / 2, -T / 2 + F, 0, -D / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, T / 2 - F, 0, -U / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(U / 2, T / 2 - F, 0, U / 2, -T / 2 + F, 0));
                ColumnLines.Add(new DbLine(D / 2, T / 2, 0, D / 2, T / 2 - F, 0));
                ColumnLines.Add(new DbLine(D / 2, -T / 2 + F, 0, D / 2, -T / 2, 0));
            }
            #endregion

            #region===圆形内交叉H形钢型钢混凝土柱===
            // Circle from B holding the same crossed H as code 32, using both dimension sets. Like
            // code 34, it adds no outline points.
            if (Type == 36)
            {
                Name = "型钢混凝土柱-圆形内交叉H形钢";
                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), B, 9));
                ColumnLines.Add(new DbLine(-F / 2, D / 2, 0, F / 2, D / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2 - T, 0, -U / 2.0, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(U / 2.0, D / 2 - T, 0, F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(-D1 / 2, F1 / 2, 0, -D1 / 2 + T1, F1 / 2, 0));
                ColumnLines.Add(new DbLine(D1 / 2 - T1, F1 / 2, 0, D1 / 2, F1 / 2, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, U1 / 2.0, 0, -U / 2.0, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(U / 2.0, U1 / 2.0, 0, D1 / 2 - T1, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, -U1 / 2.0, 0, -U / 2.0, -U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(U / 2.0, -U1 / 2.0, 0, D1 / 2 - T1, -U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-D1 / 2, -F1 / 2, 0, -D1 / 2 + T1, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(D1 / 2 - T1, -F1 / 2, 0, D1 / 2, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2 + T, 0, -U / 2.0, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(U / 2.0, -D / 2 + T, 0, F / 2, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2, 0, F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(-D1 / 2, F1 / 2, 0, -D1 / 2, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, F1 / 2, 0, -D1 / 2 + T1, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-D1 / 2 + T1, -U1 / 2.0, 0, -D1 / 2 + T1, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(-F / 2, D / 2, 0, -F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(-F / 2, -D / 2 + T, 0, -F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2.0, D / 2 - T, 0, -U / 2.0, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(-U / 2.0, -U1 / 2.0, 0, -U / 2.0, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(U / 2.0, D / 2 - T, 0, U / 2.0, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(U / 2.0, -U1 / 2.0, 0, U / 2.0, -D / 2 + T, 0));
                ColumnLines.Add(new DbLine(F / 2, D / 2, 0, F / 2, D / 2 - T, 0));
                ColumnLines.Add(new DbLine(F / 2, -D / 2 + T, 0, F / 2, -D / 2, 0));
                ColumnLines.Add(new DbLine(D1 / 2 - T1, F1 / 2, 0, D1 / 2 - T1, U1 / 2.0, 0));
                ColumnLines.Add(new DbLine(D1 / 2 - T1, -U1 / 2.0, 0, D1 / 2 - T1, -F1 / 2, 0));
                ColumnLines.Add(new DbLine(D1 / 2, F1 / 2, 0, D1 / 2, -F1 / 2, 0));

            }
            #endregion

            #region===25钢管混凝土圆形柱===
            // Same pair of circles as code 19, from D and D - 2T.
            if (Type == 25)
            {
                Name = "钢管混凝土柱-圆形";

                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), D, 9));
                ColumnCircles.Add(new DbCircle(new DbPt(0, 0), D - 2 * T, 9));
            }
            #endregion

            #region===28钢管混凝士柱-矩形===
            // Rectangular tube built from U as width and T as height, with side walls F thick and
            // top and bottom walls D thick. B and H are not used, and the outline is the U by T
            // box.
            if (Type == 28)
            {
                Name = "钢管混凝土柱-矩形";

                ColumnLines.Add(new DbLine(-U / 2, T / 2, 0, U / 2, T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2 + F, T / 2 - D, 0, U / 2 - F, T / 2 - D, 0));
                ColumnLines.Add(new DbLine(-U / 2 + F, -T / 2 + D, 0, U / 2 - F, -T / 2 + D, 0));
                ColumnLines.Add(new DbLine(-U / 2, -T / 2, 0, U / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2, T / 2, 0, -U / 2, -T / 2, 0));
                ColumnLines.Add(new DbLine(-U / 2 + F, T / 2 - D, 0, -U / 2 + F, -T / 2 + D, 0));
                ColumnLines.Add(new DbLine(U / 2 - F, T / 2 - D, 0, U / 2 - F, -T / 2 + D, 0));
                ColumnLines.Add(new DbLine(U / 2, T / 2, 0, U / 2, -T / 2, 0));

                ColumnOutPts.Add(new DbPt(-U / 2, T / 2));
                ColumnOutPts.Add(new DbPt(U / 2, T / 2));
                ColumnOutPts.Add(new DbPt(U / 2, -T / 2));
                ColumnOutPts.Add(new DbPt(-U / 2, -T / 2));
            }
            #endregion


            #region===圆管斜杆===
            // Only sets the name; no geometry list is filled for this code.
            if(Type==41)
            {
                Name = "斜杆-圆管";
            }
            #endregion
        }

        /// <summary>
        /// Writes a leading 0 marker, then UniqueId, Type, Name and the ten dimensions. Three
        /// count-prefixed lists follow (lines, circles, outline points), each item written by its
        /// own DataSave. DataLoad reads in exactly this order, so a new field must go in at the
        /// same position in both.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);//子类型=0，柱截面
            binaryWriter.Write(UniqueId);
            binaryWriter.Write(Type);
            binaryWriter.Write(Name);
            binaryWriter.Write(B);
            binaryWriter.Write(H);
            binaryWriter.Write(U);
            binaryWriter.Write(T);
            binaryWriter.Write(D);
            binaryWriter.Write(F);

            binaryWriter.Write(U1);
            binaryWriter.Write(T1);
            binaryWriter.Write(D1);
            binaryWriter.Write(F1);

            // The count comes before the items so the reader knows how many records to consume; an
            // empty list writes just 0.
            binaryWriter.Write(ColumnLines.Count);
            foreach (DbLine line in ColumnLines)
            {
                line.DataSave(binaryWriter);
            }

            binaryWriter.Write(ColumnCircles.Count);
            foreach (DbCircle circle in ColumnCircles)
            {
                circle.DataSave(binaryWriter);
            }

            binaryWriter.Write(ColumnOutPts.Count);
            foreach(DbPt pt in ColumnOutPts)
            {
                pt.DataSave(binaryWriter);
            }
        }

        /// <summary>
        /// Reads the marker first and fills the object only when it is 0. Any other marker consumes
        /// that one integer and changes nothing else.
        /// </summary>
        public void DataLoad(BinaryReader binaryReader)
        {
            int subType = binaryReader.ReadInt32();

            if (subType == 0)
            {
                UniqueId = binaryReader.ReadString();
                Type = binaryReader.ReadInt32();
                Name = binaryReader.ReadString();
                B = binaryReader.ReadInt32();
                H = binaryReader.ReadInt32();
                U = binaryReader.ReadInt32();
                T = binaryReader.ReadInt32();
                D = binaryReader.ReadInt32();
                F = binaryReader.ReadInt32();

                U1 = binaryReader.ReadInt32();
                T1 = binaryReader.ReadInt32();
                D1 = binaryReader.ReadInt32();
                F1 = binaryReader.ReadInt32();

                // Items are appended to the existing lists, not put in their place. Loading into
                // an instance built by the full constructor would keep its computed geometry and
                // add the stored copy; the parameterless constructor avoids this.
                int n = binaryReader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    ColumnLines.Add(new DbLine(binaryReader));
                }

                n = binaryReader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    ColumnCircles.Add(new DbCircle(binaryReader));
                }

                n = binaryReader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    ColumnOutPts.Add(new DbPt(binaryReader));
                }
            }
        }

        /// <summary>
        /// Places the section lines in a plan. Each endpoint is rotated about the origin by ZuAngle
        /// through GMath.PtRotate, then shifted by (X, Y). Rotating first matters because the shape
        /// is centred on the origin; shifting first would swing the section around the origin
        /// instead of its own centre. Example: with zero angle and X=1000, Y=500, the corner
        /// (200,300) ends at (1200,800).
        /// </summary>
        public List<DbLine> RotateAndMove(double ZuAngle, double X, double Y)
        {
            List<DbLine> Lines = new List<DbLine>();

            for (int i = 0; i < ColumnLines.Count; i++)
            {
                DbPt ptStart = GMath.PtRotate(new DbPt(0, 0, 0), ColumnLines[i].ptSt, ZuAngle); ;
                DbPt ptEnd = GMath.PtRotate(new DbPt(0, 0, 0), ColumnLines[i].ptEnd, ZuAngle);

                ptStart = ptStart.Move(X, Y);
                ptEnd = ptEnd.Move(X, Y);

                // Each new line keeps the pen index of its source line.
                Lines.Add(new DbLine(ptStart, ptEnd, ColumnLines[i].penIndex));
            }

            return Lines;
        }

        /// <summary>
        /// Circle overload that only translates, taking no angle, because circles centred on the
        /// origin are unchanged by rotation about it. Move builds the shifted circle, and pIndex
        /// and penIndex are copied onto it explicitly.
        /// </summary>
        public List<DbCircle> RotateAndMove( double X, double Y)
        {
            List<DbCircle> circles = new List<DbCircle>();

            for (int i = 0; i < ColumnCircles.Count; i++)
            {
                DbCircle circle = ColumnCircles[i].Move(X,Y);
                circle.pIndex = ColumnCircles[i].pIndex;
                circle.penIndex= ColumnCircles[i].penIndex;
                circles.Add(circle);
            }

            return circles;
        }

        /// <summary>
        /// Same rotate-then-shift as the line overload, applied to the outline points in stored
        /// order, so the returned polygon keeps its winding.
        /// </summary>
        public List<DbPt> RotateAndMovePts(double ZuAngle, double X, double Y)
        {
            List<DbPt> Pts = new List<DbPt>();

            for (int i = 0; i < ColumnOutPts.Count; i++)
            {
                DbPt pt= GMath.PtRotate(new DbPt(0, 0, 0), ColumnOutPts[i], ZuAngle);
                pt = pt.Move(X, Y);
                Pts.Add(pt);
            }
            return Pts;
        }

        /// <summary>
        /// Counts how many of the ten dimensions are nonzero; Type is not counted. Example: a
        /// rectangle with B=400, H=600 and the rest 0 gives 2.
        /// </summary>
        public int GetNotZeroParaNum()
        {
            int n = 0;
            if (B != 0) n++;
            if (H != 0) n++;
            if (U != 0) n++;
            if (T != 0) n++;
            if (D != 0) n++;
            if (F != 0) n++;
            if (U1 != 0) n++;
            if (T1 != 0) n++;
            if (D1 != 0) n++;
            if (F1 != 0) n++;

            return n;
        }



        /// <summary>
        /// Builds a short label from the dimensions, in an order that differs per code. Each check
        /// is independent, and a code with no check, such as 5, returns null. Example: code 2 with
        /// H=500, U=250, B=10, F=16 gives "H500x250x10x16".
        /// </summary>
        public string GetSecName()
        {
            string name = null;

            if (Type == 1)//矩形
            {
                name = B.ToString() + "x" + H.ToString();
            }

            if (Type == 2)//焊接H柱
            {
                name = "H" + H.ToString() + "x" + U.ToString() + "x" + B.ToString() + "x" + F.ToString();
            }

            if (Type == 3)//圆形
            {
                name = D.ToString();
            }

            // Code 4 has a label here, but the constructor builds no geometry for it.
            if (Type == 4)//箱形
            {
                name = B.ToString();
            }

            if(Type==9)//十
            {
                name = B.ToString() + "x" + H.ToString() + "x" + D.ToString() + "x" + F.ToString() + "x" + U.ToString() + "x" + T.ToString();
            }

            if (Type == 10 || Type == 11 || Type == 12 || Type == 13)//L
            {
                name = B.ToString() + "x" + H.ToString() + "x" + D.ToString() + "x" + F.ToString();
            }


            if (Type == 14 || Type == 15 || Type == 16 || Type == 17)//T
            {
                name = B.ToString() + "x" + H.ToString() + "x" + U.ToString() + "x" + D.ToString() + "x" + F.ToString();
            }

            if (Type == 18)//口箱型钢柱
            {
                name = "口"+ H.ToString() + "x" + B.ToString() + "x" + F.ToString()+ "x" + U.ToString();
            }

            // Outer size and inner size: D=500, T=20 gives "500-460".
            if (Type == 19 || Type == 25)//圆形或圆管混凝土柱
            {
                name = D.ToString()+"-"+(D-2*T).ToString();
            }

            if(Type==26)//H
            {
                name = B.ToString() + "x" + H.ToString() + "-"+ T.ToString() + "x" + D.ToString() +"x"+ U.ToString() + "x" + F.ToString();
            }
            if (Type == 27)//口箱型钢柱
            {
                name = B.ToString() + "x" + H.ToString() +"-"+ T.ToString() + "x" + U.ToString() + "x" + F.ToString() + "x" + D.ToString();
            }
            if (Type == 28)//矩形钢管柱
            {
                name = U.ToString() + "x" + T.ToString() + "x" + F.ToString() + "x" + D.ToString();
            }

            if (Type == 29)//矩形内交叉H形钢柱
            {
                name = B.ToString() + "x" + H.ToString()+"-"+ D.ToString() + "x" + F.ToString()+"x" + U.ToString()+"x" + T.ToString();
            }

            if (Type == 30 || Type == 31)//圆钢管
            {
                name = B.ToString() + "x" + H.ToString() + "/" + T.ToString();
            }

            if (Type == 32)
            {
                name = B.ToString() + "x" + H.ToString() + "-" + D.ToString() + "x" + F.ToString() + "x" + U.ToString() + "x" + T.ToString();
            }

            if (Type == 34)//圆形内H形钢柱
            {
                name = B.ToString() + "-"  + T.ToString() + "x"  + D.ToString() + "x" +U.ToString() +"x"+ F.ToString();
            }

            if (Type == 39)//HN钢柱
            {
                name = "HN" + H.ToString() + "x" + U.ToString();
            }

            // H is divided by 10 in integers, so H=200 and H=205 both give "C20".
            if (Type == 40)//双槽钢
            {
                name = "C" + (H/10).ToString();
            }

            if (Type == 41)//直径-内径
            {
                name = D.ToString() + "-" + (D - 2 * T).ToString();
            }

            if (Type == 36)
            {
                name = B.ToString() + "-" + D.ToString() + "x" + F.ToString() + "x" + U.ToString() + "x" + T.ToString();
            }

            return name;
        }

        /// <summary>
        /// True for the codes whose area CalColSectionArea takes from ColumnCircles instead of from
        /// the outline polygon.
        /// </summary>
        public bool IfCircle()
        {
            if (Type == 3 || Type == 19 || Type == 25 || Type == 34 || Type == 34 || Type == 35 || Type == 36)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Compares values of Name, Type and all ten dimensions. UniqueId and the geometry lists
        /// are not compared, so two separately built sections with equal numbers match. A null
        /// argument throws when its Name is read.
        /// </summary>
        public bool IfSame(GuiColumnType cType)
        {
            if (Name == cType.Name &&
                Type == cType.Type &&
                B == cType.B &&
                H == cType.H &&
                U == cType.U &&
                T == cType.T &&
                D == cType.D &&
                F == cType.F &&
                U1 == cType.U1 &&
                T1 == cType.T1 &&
                D1 == cType.D1 &&
                F1 == cType.F1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        //计算柱截面的面积
        public double CalColSectionArea()
        {
            // For round codes, the largest Dia among the circles is treated as the diameter of a
            // solid disc, so a tube also counts its filled core: D=500 gives π·250² ≈ 196350.
            // Other codes use GMath.CalPolygonArea on the outline, which is the gross outer
            // boundary even for boxes and sections with steel inside.
            double v = 0;
            double r = 0;
            if(IfCircle())
            {
                for(int i = 0; i < ColumnCircles.Count; i++)
                {
                    if (ColumnCircles[i].Dia > r) r = ColumnCircles[i].Dia;
                }
                v = Math.PI * (r / 2) * (r / 2);
            }
            else
            {
                v = GMath.CalPolygonArea(ColumnOutPts);
            }

            return v;
        }
    }
}
