/*
 * Each test starts a document, builds wall edge members, stirrups, ties, column details or column
 * tables, and checks the drawn lines, circles and notes together with the figures computed from
 * them. Activate builds the geometry. Setting DeType or LeftExtension afterwards redraws at once,
 * without another Activate. Table tests add both the table and the detail to the open view, so
 * that WriteTable, EleMove and Activate can find the partner by its position. The round-trip test
 * saves the view with DataSave, reloads it with DataLoad and compares the bytes of both saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EBCore;
using GuiDB.Example;
using SyteNix;
using Xunit;

namespace GuiDB.Tests
{
    /// <summary>
    /// Wall edge members, stirrups and ties, column details and column tables.
    /// </summary>
    public class DetailTests
    {
        // The document with an empty active view, as the window has it when a drawing view is open.
        private static GuiView Start()
        {
            // Host.Start builds the database from a GuiProject, and Host.Open attaches a new,
            // empty GuiView to it. Table and detail tests put their elements in this view so that
            // one can find the other.
            EBDB db = Host.Start(new GuiProject());
            GuiView view = new GuiView();
            Host.Open(db, view);
            return view;
        }

        private static List<string> Notes(DbElement ele)
        {
            // Collects an element's note strings in the order they were drawn, so a member's notes
            // can be compared as one list.
            return ele.Texts.Select(t => t.TextStr).ToList();
        }

        // A ColumnDetail_1 of 600x600 with 20 mm corner bars and 2 bars of 20 on each side (B and H).
        private static ColumnDetail_1 Detail600(DbPt pt)
        {
            ColumnDetail_1 c = new ColumnDetail_1(pt, 600, 600);
            // With 4 corner bars and 2 bars on each of the four sides, Activate draws 4 + 4 + 4 =
            // 12 bars of 20 mm. The table tests expect "12_20" and "KZ1" from these values.
            c.corDia = 20;
            c.bRowsCount = 2;
            c.bDia = 20;
            c.hRowsCount = 2;
            c.hDia = 20;
            c.numName = "KZ1";
            return c;
        }

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void RectangularEdgeMember()
        {
            // The returned view isn't needed here, but Start still runs first so that the elements
            // have a database to work in.
            Start();
            ExtEdgeMember_1 e = new ExtEdgeMember_1(new DbPt(0, 0), 200, 600);
            e.Activate();

            Assert.Equal(200, e.B);
            Assert.Equal(600, e.H);
            // outline 2400 x 800 (scale 4), outer stirrup 11 lines, 2 ties of 5 lines
            Assert.Equal(2400, e.Lines[2].GetLong(), 6);
            Assert.Equal(800, e.Lines[0].GetLong(), 6);
            // 4 outline lines, plus 11 for the outer stirrup, plus 2 ties of 5 lines each, gives
            // 25.
            Assert.Equal(4 + 11 + 2 * 5, e.Lines.Count);
            // 8 bars: 4 corners 170 in from the faces, 2 more on each long face
            Assert.Equal(8, e.Circles.Count);
            // The top bars sit at Y = -170. Their X values run from 170 to 2400 - 170 = 2230 in
            // three equal gaps of 2060 / 3 = 686.667.
            double[] top = e.Circles.Where(c => Math.Abs(c.CPt.Y + 170) < 1e-6).Select(c => c.CPt.X).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { 170, 856.667, 1543.333, 2230 }, top.Select(x => Math.Round(x, 3)));

            // The setter redraws at once. In the hatch view, B and H still read the real 200 and
            // 600, not the scaled 800 and 2400.
            e.DeType = WallDetailType.Num1;   // hatch only
            Assert.Equal(4, e.Lines.Count);
            Assert.Single(e.Hatchs);
            Assert.Empty(e.Circles);
            Assert.Equal(new[] { 200, 600 }, new[] { e.B, e.H });

            e.DeType = WallDetailType.Num2;   // rebar loft only: the bars' solid lines
            // The 21 lines are the outer stirrup's 11 plus two ties of 5. The outline is dropped.
            Assert.Equal(11 + 2 * 5, e.Lines.Count);
            Assert.All(e.Lines, l => Assert.Equal((int)EPenStyle.SolidLine, l.penIndex));
            Assert.Empty(e.Circles);
            Assert.Equal(new[] { 200, 600 }, new[] { e.B, e.H });

            ExtEdgeMember_1 off = new ExtEdgeMember_1(new DbPt(1000, 500), 250, 800);
            // This member is placed away from the origin and activated twice, and B and H must
            // still read 250 and 800. So a second build must not rescale the stored sizes.
            off.Activate();
            off.Activate();
            Assert.Equal(new[] { 250, 800 }, new[] { off.B, off.H });
        }

        [Fact]
        public void ShapedEdgeMembersBuildLimbsAndCornerNote()
        {
            Start();
            // Each constructor takes the B sizes first and the H sizes after. The asserts below
            // read them back in that same order.
            ExtEdgeMember_2 l = new ExtEdgeMember_2(new DbPt(0, 0), 200, 400, 400, 200) { CorDia = 20 };
            ExtEdgeMember_3 t = new ExtEdgeMember_3(new DbPt(0, 0), 200, 400, 300, 200, 300) { CorDia = 20 };
            ExtEdgeMember_4 tc = new ExtEdgeMember_4(new DbPt(0, 0), 200, 200, 200, 200, 300, 200, 300, 200, 300) { CorDia = 20 };
            // ExtEdgeMember_5 takes UpCorDia and DownCorDia instead of one CorDia, and its notes
            // list one text for each size.
            ExtEdgeMember_5 z = new ExtEdgeMember_5(new DbPt(0, 0), 200, 200, 200, 300, 200, 300) { UpCorDia = 20, DownCorDia = 22 };
            ExtEdgeMember_11 x = new ExtEdgeMember_11(new DbPt(0, 0), 300, 200, 300, 300, 200, 300) { CorDia = 20 };
            foreach (DbElement e in new DbElement[] { l, t, tc, z, x }) e.Activate();

            // Each note reads count_diameter. For l, 5 bars of 20 are noted while 12 circles are
            // drawn.
            Assert.Equal(new[] { "5_20" }, Notes(l));
            Assert.Equal(new[] { 200, 400, 400, 200 }, new[] { l.B1, l.B2, l.H1, l.H2 });
            Assert.Equal(12, l.Circles.Count);
            Assert.Equal(new[] { "4_20" }, Notes(t));
            Assert.Equal(new[] { 200, 400, 300, 200, 300 }, new[] { t.B1, t.B2, t.H1, t.H2, t.H3 });
            Assert.Equal(new[] { "13_20" }, Notes(tc));
            Assert.Equal(new[] { 200, 200, 200, 200, 300, 200, 300, 200, 300 }, new[] { tc.B1, tc.B2, tc.B3, tc.B4, tc.H1, tc.H2, tc.H3, tc.H4, tc.H5 });
            Assert.Equal(new[] { "4_20", "4_22" }, Notes(z));
            Assert.Equal(new[] { 200, 200, 200, 300, 200, 300 }, new[] { z.B1, z.B2, z.B3, z.H1, z.H2, z.H3 });
            Assert.Equal(new[] { "4_20" }, Notes(x));
            Assert.Equal(new[] { 300, 200, 300, 300, 200, 300 }, new[] { x.B1, x.B2, x.B3, x.H1, x.H2, x.H3 });

            // hatched or lofted, the sides stay in real size
            foreach (WallDetailType type in new[] { WallDetailType.Num1, WallDetailType.Num2 })
            {
                // A chained assignment gives all five members the same type, and each setter
                // redraws its own member.
                l.DeType = t.DeType = tc.DeType = z.DeType = x.DeType = type;
                Assert.Equal(new[] { 200, 400, 400, 200 }, new[] { l.B1, l.B2, l.H1, l.H2 });
                Assert.Equal(new[] { 200, 400, 300, 200, 300 }, new[] { t.B1, t.B2, t.H1, t.H2, t.H3 });
                Assert.Equal(new[] { 200, 200, 200, 200, 300, 200, 300, 200, 300 }, new[] { tc.B1, tc.B2, tc.B3, tc.B4, tc.H1, tc.H2, tc.H3, tc.H4, tc.H5 });
                Assert.Equal(new[] { 200, 200, 200, 300, 200, 300 }, new[] { z.B1, z.B2, z.B3, z.H1, z.H2, z.H3 });
                Assert.Equal(new[] { 300, 200, 300, 300, 200, 300 }, new[] { x.B1, x.B2, x.B3, x.H1, x.H2, x.H3 });
            }
        }

        [Fact]
        public void StirrupsAndTies()
        {
            Start();
            // The corners are given top-left, top-right, bottom-right, bottom-left, which makes a
            // 2000 x 800 box in clockwise order.
            ExtStirrupBar s = new ExtStirrupBar(new DbPt(0, 800), new DbPt(2000, 800), new DbPt(2000, 0), new DbPt(0, 0));
            s.Activate();
            Assert.Equal(11, s.Lines.Count);
            // the hook: two parallel 30d legs from the first corner, bent 135 degrees from the top side into the box
            foreach (DbLine leg in new[] { s.Lines[4], s.Lines[5] })
            {
                // Lines[4] and Lines[5] are the two hook legs. A leg 120 long at 45 degrees has
                // components of 120 / √2 ≈ 84.85, positive in X and negative in Y.
                Assert.Equal(120 / Math.Sqrt(2), leg.ptEnd.X - leg.ptSt.X, 6);    // 45 degrees down-right
                Assert.Equal(-120 / Math.Sqrt(2), leg.ptEnd.Y - leg.ptSt.Y, 6);
            }
            // corners that the corner fix never settles (an anticlockwise trapezoid): it gives up, not loops forever
            ExtStirrupBar ccw = new ExtStirrupBar(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(2000, 3000), new DbPt(0, 3000));
            // Wait(5000) returns false if Activate hasn't finished within 5 seconds. An endless
            // corner fix then fails this assert instead of blocking the run, though the background
            // task itself keeps going.
            Assert.True(System.Threading.Tasks.Task.Run(() => ccw.Activate()).Wait(5000));
            // Even when the corner fix gives up, all 11 lines are still drawn.
            Assert.Equal(11, ccw.Lines.Count);

            // The first point is the centre. With the second point at (0, 500), the radius is 500
            // + 70, so Dia is 1140, with 4 lines besides the circle.
            ExtStirrupBar1 full = new ExtStirrupBar1(new DbPt(0, 0), new DbPt(0, 500), new DbPt(-300, -400), new DbPt(300, -400));
            full.Activate();
            Assert.Single(full.Circles);
            Assert.Equal(2 * (500 + 70), full.Circles[0].Dia, 6);
            Assert.Equal(4, full.Lines.Count);
            // With the second point on the centre, the radius doesn't drop to zero. The expected
            // diameter is 2 × (√800 + 70) ≈ 196.57.
            ExtStirrupBar1 onCentre = new ExtStirrupBar1(new DbPt(0, 0), new DbPt(0, 0), new DbPt(-300, -400), new DbPt(300, -400));
            onCentre.Activate();
            Assert.Equal(2 * (Math.Sqrt(800) + 70), onCentre.Circles[0].Dia, 6);

            ExtStirrupBar1 arcs = new ExtStirrupBar1(new DbPt(0, 0), new DbPt(300, 400), new DbPt(0, 0), new DbPt(0, 0)) { arcStir = ArcSti.Num1 };
            arcs.Activate();
            Assert.Equal(11, arcs.Lines.Count);
            Assert.True(arcs.Lines[1].ifArc && arcs.Lines[3].ifArc);
            Assert.False(arcs.Lines[0].ifArc || arcs.Lines[2].ifArc);
            // A second point only 10 above the centre still yields a first side from (-300, 0) to
            // (300, 0), level with the centre rather than at Y = 10.
            ExtStirrupBar1 flat = new ExtStirrupBar1(new DbPt(0, 0), new DbPt(300, 10), new DbPt(0, 0), new DbPt(0, 0)) { arcStir = ArcSti.Num1 };
            flat.Activate();
            Assert.Equal(new[] { -300.0, 0, 300, 0 }, new[] { flat.Lines[0].ptSt.X, flat.Lines[0].ptSt.Y, flat.Lines[0].ptEnd.X, flat.Lines[0].ptEnd.Y });

            ExtTieBar tie = new ExtTieBar(new DbPt(0, 0), new DbPt(1000, 0));
            tie.Activate();
            Assert.Equal(5, tie.Lines.Count);
            // The tie's middle line runs the full length from 0 to 1000 but sits 70 above the
            // given line, and the lines on either side of it are arcs. Rounding to 6 places
            // removes floating-point noise.
            Assert.Equal(new[] { 0.0, 70, 1000, 70 }, new[] { tie.Lines[2].ptSt.X, tie.Lines[2].ptSt.Y, tie.Lines[2].ptEnd.X, tie.Lines[2].ptEnd.Y }.Select(v => Math.Round(v, 6)));
            Assert.True(tie.Lines[1].ifArc && tie.Lines[3].ifArc);
        }

        [Fact]
        public void RectangularColumnDetailFigures()
        {
            Start();
            ColumnDetail_1 c = Detail600(new DbPt(0, 0));
            c.Activate();

            // The area is 600 × 600 = 360000. 3.14 is one 20 mm bar (314.16 mm²) in cm², and 12.57
            // is four such bars. The ratio is 12 × 314.16 = 3769.9 over 360000, which is 1.047
            // percent.
            Assert.Equal("360000", c.AllArea);
            Assert.Equal("3.14,12.57,12.57", c.RebarAs);
            Assert.Equal("1.047", c.RebarRatio);
            // 2.01 and 1.01 are 4 times and 2 times the area of an 8 mm bar, 0.503 cm². The ratios
            // are compared after rounding to 3 places.
            Assert.Equal("2.01,1.01,2.01", c.StiAs);
            string[] ratios = c.StiRatio.Split(',');
            Assert.Equal(new[] { 0.764, 0.382, 0.764 }, ratios.Select(r => Math.Round(double.Parse(r), 3)));
            Assert.Equal(4, c.BStiNum);
            Assert.Equal(12, c.Circles.Count);
            // clear spacing of the bars along b and h: (600 - 2x25 - 2x8 - 2x20 - 2x20) / 3 = 151.3, rounded up
            Assert.Equal("152,152", c.BarSpace);

            // stirrup type 2 with 6 bars a side: the last pair gets a stirrup, not a tie
            ColumnDetail_1 t2 = Detail600(new DbPt(0, 0));
            // Both sides get 6 bars and stirrup type 2 before Activate, so both counts come out as
            // 6 and the two spacing arrays are equal.
            t2.bRowsCount = 6; t2.hRowsCount = 6; t2.bStiBarType = 2; t2.hStiBarType = 2;
            t2.Activate();
            Assert.Equal(new[] { 6, 6 }, new[] { t2.BStiNum, t2.HStiNum });
            Assert.Equal(t2.BStiDis, t2.HStiDis);
        }

        [Fact]
        public void RoundColumnDetailFigures()
        {
            Start();
            ColumnDetail_3 c = new ColumnDetail_3(new DbPt(0, 0), 600) { rowsCount = 12, dia = 25 };
            c.Activate();

            // The area is π × 300² = 282743.34. 12 bars of 25 mm at 490.87 mm² each give 5890.5
            // mm² = 58.90 cm², and 5890.5 / 282743.34 is 2.083 percent.
            Assert.Equal("282743.34", c.AllArea);
            Assert.Equal("58.90", c.RebarAs);
            Assert.Equal("2.083", c.RebarRatio);

            ColumnDetail_3 r = new ColumnDetail_3(new DbPt(0, 0), 800) { rowsCount = 10, dia = 22 };
            r.Activate();
            // For a round detail, BarSpace is a single value, not the "b,h" pair of the
            // rectangular detail.
            Assert.Equal("165", r.BarSpace);
        }

        [Fact]
        public void TrapezoidColumnDetail()
        {
            Start();
            PolyColumnDetail p = new PolyColumnDetail(new DbPt(0, 0), 600, 600);
            p.Activate();

            // The default polygon detail has 4 corner bars and 2 bars each on b and h. 4.52 and
            // 2.26 are 4 and 2 bars of 12 mm (113.1 mm² each), and 8 × 113.1 / 360000 is 0.251
            // percent.
            Assert.Equal(8, p.Circles.Count);
            Assert.Equal(new[] { 4, 2, 2 }, new[] { p.CorReinNum, p.BReinNum, p.HReinNum });
            Assert.Equal("360000", p.AllArea);
            Assert.Equal("4.52,2.26,2.26", p.RebarAs);
            Assert.Equal("0.251", p.RebarRatio);

            p.LeftExtension = 400;   // trapezoid: the bottom side 400 longer to the left; 400/200 = 2 bars spread on the extension, 1 under the top corner
            // With a top of 600, a bottom of 1000 and a height of 600, the area is (600 + 1000) /
            // 2 × 600 = 480000. 11 bars × 113.1 / 480000 gives 0.259 percent.
            Assert.Equal("480000", p.AllArea);
            Assert.Equal(3, p.LExtentReinNum);
            Assert.Equal("0.259", p.RebarRatio);
            Assert.Equal(11, p.Circles.Count);
        }

        [Fact]
        public void ColumnTableLinkedWithDetails()
        {
            GuiView view = Start();
            ColumnTable tb = new ColumnTable(new DbPt(0, 0), 7000, 8000, 1);
            tb.Activate();
            // The table is 8000 high, so H1 = 8000 - 4 × 520 = 5920.
            Assert.Equal(5920, tb.H1);                 // drawing area above 4 rows of 520
            Assert.Equal(12, tb.Lines.Count);
            // The texts tagged 1 to 4 sit at the row centres: -(5920 + 260) = -6180, then each one
            // 520 lower.
            Assert.Equal(new[] { -6180.0, -6700, -7220, -7740 }, tb.Texts.Where(t => t.Tag >= 1 && t.Tag <= 4).OrderBy(t => t.Tag).Select(t => t.Pt.Y));
            // The table must be in the view before WriteTable runs, or the detail has nothing to
            // find.
            view.AddElement(tb);

            ColumnDetail_1 c = Detail600(new DbPt(1000, -1000));
            c.Activate();
            view.AddElement(c);
            // WriteTable fills the table from the detail. StiRatio is the detail's 0.764, 0.382,
            // 0.764 cut to two decimals.
            c.WriteTable();
            Assert.Equal("12_20", tb.RebarStr);
            Assert.Equal("KZ1", tb.NumName);
            Assert.Equal("_8@100/200", tb.StiStr);
            Assert.Equal("360000", tb.AllArea);
            Assert.Equal("0.76,0.38,0.76", tb.StiRatio);

            // After moving 20000 to the right, the detail is outside the table, and the linked
            // fields return to the placeholder "xxxx".
            c.EleMove(20000, 0);                       // the detail leaves the table: the table is cleared
            Assert.Equal("xxxx", tb.RebarStr);
            Assert.Equal("xxxx", tb.NumName);

            ColumnTableRelatedDetail rt = new ColumnTableRelatedDetail(new DbPt(0, -20000));
            rt.Activate();
            view.AddElement(rt);
            PolyColumnDetail p = new PolyColumnDetail(new DbPt(3500, -23000), 600, 600);
            // The detail sits 3500 right and 3000 below the table origin. Activate alone links
            // both ways, with no WriteTable call.
            p.Activate();                              // finds its table and writes it
            view.AddElement(p);
            Assert.Same(rt, p.ColTable);
            Assert.Same(p, rt.detail);
            Assert.Same(p, GFunc.SearchDetailRelatedColumnTable(rt, DbElement.EbDb));
            // "8_12" is the 8 default bars of 12 mm of the polygon detail, and 0.251 is the same
            // ratio as in the trapezoid test.
            Assert.Equal("8_12", rt.RebarStr);
            Assert.Equal("_8@100/200", rt.StiStr);
            Assert.Equal("360000", rt.AllArea);
            Assert.Equal("0.251", rt.RebarRatio);
        }

        [Fact]
        public void RoundTripThroughView()
        {
            GuiView view = Start();
            // There is one element of each kind, most with non-default types. The column details
            // and tables sit 10000 apart.
            List<DbElement> eles = new List<DbElement>
            {
                new ExtEdgeMember_1(new DbPt(0, 0), 200, 600) { DeType = WallDetailType.Num1 },
                new ExtEdgeMember_2(new DbPt(0, 0), 200, 400, 400, 200) { CorDia = 20, WallLoft2 = WallRebarLoftType.Num4 },
                new ExtEdgeMember_3(new DbPt(0, 0), 200, 400, 300, 200, 300) { DeType = WallDetailType.Num2, WallLoft2 = WallRebarLoftType.Num5 },
                new ExtEdgeMember_4(new DbPt(0, 0), 200, 200, 200, 200, 300, 200, 300, 200, 300) { DeType = WallDetailType.Num1, WallLoft3 = WallRebarLoftType.Num6 },
                new ExtEdgeMember_5(new DbPt(0, 0), 200, 200, 200, 300, 200, 300) { DeType = WallDetailType.Num2, WallLoft3 = WallRebarLoftType.Num1 },
                new ExtEdgeMember_11(new DbPt(0, 0), 300, 200, 300, 300, 200, 300) { DeType = WallDetailType.Num2, WallLoft1 = WallRebarLoftType.Num2 },
                new ExtStirrupBar(new DbPt(0, 800), new DbPt(2000, 800), new DbPt(2000, 0), new DbPt(0, 0)) { hook = StiHook.Num1 },
                new ExtStirrupBar1(new DbPt(0, 0), new DbPt(300, 400), new DbPt(0, 0), new DbPt(0, 0)) { arcStir = ArcSti.Num2 },
                new ExtTieBar(new DbPt(0, 0), new DbPt(1000, 0)),
                Detail600(new DbPt(50000, 0)),
                new ColumnDetail_3(new DbPt(60000, 0), 600) { rowsCount = 12, dia = 25 },
                new PolyColumnDetail(new DbPt(70000, 0), 600, 500) { LeftExtension = 400 },
                new ColumnTable(new DbPt(80000, 0)),
                new ColumnTableRelatedDetail(new DbPt(90000, 0)),
            };
            foreach (DbElement e in eles)
            {
                e.Activate();
                // Elements go straight into GElements, not through AddElement, so no linking runs
                // here.
                view.GElements.Add(e);
            }

            byte[] saved = Save(view);
            GuiView loaded = new GuiView();
            using (BinaryReader r = new BinaryReader(new MemoryStream(saved)))
                loaded.DataLoad(r);

            Assert.Equal(eles.Select(e => e.GetType()), loaded.GElements.Select(e => e.GetType()));
            // Saving the reloaded view must give identical bytes, so every field has to be read
            // back in the order it was written.
            Assert.Equal(saved, Save(loaded));
            // Index 1 is the ExtEdgeMember_2, whose note must survive the save as "5_20".
            Assert.Equal("5_20", loaded.GElements[1].Texts[0].TextStr);
            Assert.Equal("1.047", ((ColumnDetail_1)loaded.GElements[9]).RebarRatio);
            Assert.Equal(400, ((PolyColumnDetail)loaded.GElements[11]).LeftExtension);
            // 大样类型与放样方式随文件保存
            Assert.Equal(WallDetailType.Num1, ((ExtEdgeMember_1)loaded.GElements[0]).DeType);
            Assert.Equal(WallRebarLoftType.Num4, ((ExtEdgeMember_2)loaded.GElements[1]).WallLoft2);
            Assert.Equal(WallRebarLoftType.Num5, ((ExtEdgeMember_3)loaded.GElements[2]).WallLoft2);
            Assert.Equal(WallRebarLoftType.Num6, ((ExtEdgeMember_4)loaded.GElements[3]).WallLoft3);
            Assert.Equal(WallRebarLoftType.Num1, ((ExtEdgeMember_5)loaded.GElements[4]).WallLoft3);
            Assert.Equal(WallRebarLoftType.Num2, ((ExtEdgeMember_11)loaded.GElements[5]).WallLoft1);
            // Redrawing the six edge members after loading must give the same line counts. This
            // shows that DeType and the loft types drive the drawing again, not just the stored
            // fields.
            for (int i = 0; i < 6; i++)
            {
                loaded.GElements[i].Activate();
                Assert.Equal(eles[i].Lines.Count, loaded.GElements[i].Lines.Count);
            }
        }

        // ---------------------------------------------------------------- rules and branches

        // Cut ends: the cut side's long lines run 200d past the corner and the corner arcs there go.
        [Theory]
        [InlineData(false, false, 11, 0 - 70, 2000 + 70)]
        [InlineData(true, false, 5, -800, 2000 + 70)]
        [InlineData(false, true, 5, 0 - 70, 2800)]
        [InlineData(true, true, 2, -800, 2800)]
        public void Stirrup_CutEnds(bool leftCut, bool rightCut, int lines, double minX, double maxX)
        {
            // An uncut box spans -70 to 2070, because the corner arcs stand 70 outside the sides.
            // Here d works out to 4 units (30d = 120), so a cut side extends 200d = 800. One cut
            // leaves 5 lines and two cuts leave 2.
            Start();
            ExtStirrupBar s = new ExtStirrupBar(new DbPt(0, 800), new DbPt(2000, 800), new DbPt(2000, 0), new DbPt(0, 0)) { leftCutVis = leftCut, rightCutVis = rightCut };
            s.Activate();
            Assert.Equal(lines, s.Lines.Count);
            Assert.Equal(minX, Math.Round(s.Lines.Min(l => Math.Min(l.ptSt.X, l.ptEnd.X)), 6));
            Assert.Equal(maxX, Math.Round(s.Lines.Max(l => Math.Max(l.ptSt.X, l.ptEnd.X)), 6));
            // Every stirrup line, cut or not, uses pen 26, and an area is always set.
            Assert.All(s.Lines, l => Assert.Equal(26, l.penIndex));
            Assert.NotNull(s.EleArea);
        }

        // Hook forms two and three: the hook moves 25d along the first side (form two) or down the last side (form three).
        [Fact]
        public void Stirrup_HookForms()
        {
            Start();
            ExtStirrupBar two = new ExtStirrupBar(new DbPt(0, 800), new DbPt(2000, 800), new DbPt(2000, 0), new DbPt(0, 0)) { hook = StiHook.Num1 };
            ExtStirrupBar three = new ExtStirrupBar(new DbPt(0, 800), new DbPt(2000, 800), new DbPt(2000, 0), new DbPt(0, 0)) { hook = StiHook.Num2 };
            two.Activate();
            three.Activate();
            // Both hook forms give 13 lines, two more than the basic hook's 11.
            Assert.Equal(13, two.Lines.Count);
            Assert.Equal(13, three.Lines.Count);
            DbLine legTwo = two.Lines[5], legThree = three.Lines[6];
            // The form-two leg starts at (149.5, 849.5) and the form-three leg at (-49.5, 650.5).
            // Both legs keep the 120 (30d) length.
            Assert.Equal(new[] { 149.5, 849.5 }, new[] { Math.Round(legTwo.ptSt.X, 1), Math.Round(legTwo.ptSt.Y, 1) });
            Assert.Equal(new[] { -49.5, 650.5 }, new[] { Math.Round(legThree.ptSt.X, 1), Math.Round(legThree.ptSt.Y, 1) });
            Assert.Equal(120, legTwo.GetLong(), 6);
            Assert.Equal(120, legThree.GetLong(), 6);
        }

        // Bars along the long faces: ties for each, or closed stirrups in pairs (an odd count ends on a tie).
        [Theory]
        [InlineData(600, false, 8, 4 + 11 + 2 * 5)]
        [InlineData(600, true, 8, 4 + 11 + 11)]
        [InlineData(800, true, 10, 4 + 11 + 11 + 5)]
        public void EdgeMember_TiesOrStirrups(int h, bool stirrups, int circles, int lines)
        {
            Start();
            // At h = 800 there are 10 bars, 3 on each long face. Two of them pair into a stirrup
            // (11 lines) and the odd one takes a tie (5), plus 4 outline lines and 11 for the
            // outer stirrup: 31 in all.
            ExtEdgeMember_1 e = new ExtEdgeMember_1(new DbPt(0, 0), 200, h) { IfStiBar = stirrups };
            e.Activate();
            Assert.Equal(circles, e.Circles.Count);
            Assert.Equal(lines, e.Lines.Count);
        }

        // End bars noted at each end (rows counted from the bars inside the note), and the cut end drawn.
        [Fact]
        public void EdgeMember_EndNotesAndCut()
        {
            Start();
            // With StlGrade Num3 the notes use "#" where the other tests show "_". 2 left rows of
            // 25 are noted as 4 bars, and 1 right row of 22 as 2.
            ExtEdgeMember_1 e = new ExtEdgeMember_1(new DbPt(0, 0), 200, 600) { LeftRowsCount = 2, LeftDia = 25, RightRowsCount = 1, RightDia = 22, StlGrade = SteelGrade.Num3 };
            e.Activate();
            Assert.Equal(new[] { "4#25", "2#22" }, Notes(e));
            int noted = e.Lines.Count;
            // The setter redraws and adds the break geometry, which is more than two extra lines.
            e.LeftCutVis = true;
            Assert.True(e.Lines.Count > noted + 2);
            // the faces run on 250d past the left end to the break line
            Assert.Contains(e.Lines, l => Math.Abs(l.ptSt.X + 1000) < 1e-6 && Math.Abs(l.ptEnd.X) < 1e-6 && Math.Abs(l.ptSt.Y) < 1e-6);
            Assert.Contains(e.Lines, l => Math.Abs(l.ptSt.X + 1000) < 1e-6 && Math.Abs(l.ptEnd.X) < 1e-6 && Math.Abs(l.ptSt.Y + 800) < 1e-6);
        }

        // Loft drawing of a shaped member: the limbs' bars only; the second limb's loft direction (lower left)
        // moves its lines 60d left and 60d down, the first limb's stay.
        [Fact]
        public void ShapedEdgeMember_Loft()
        {
            Start();
            ExtEdgeMember_2 inPlace = new ExtEdgeMember_2(new DbPt(0, 0), 200, 400, 400, 200) { CorDia = 20, WallLoft2 = WallRebarLoftType.Num0 };
            ExtEdgeMember_2 lowerLeft = new ExtEdgeMember_2(new DbPt(0, 0), 200, 400, 400, 200) { CorDia = 20, WallLoft2 = WallRebarLoftType.Num1 };
            // DeType is set after construction, and the setter draws the loft without Activate.
            inPlace.DeType = WallDetailType.Num2;
            lowerLeft.DeType = WallDetailType.Num2;
            Assert.Empty(lowerLeft.Circles);
            Assert.Empty(lowerLeft.Texts);
            Assert.All(lowerLeft.Lines, l => Assert.Equal(26, l.penIndex));
            Assert.Equal(inPlace.Lines.Count, lowerLeft.Lines.Count);
            int moved = 0, stayed = 0;
            for (int i = 0; i < inPlace.Lines.Count; i++)
            {
                // Compare the start points pairwise. A shift of (-240, -240) is 60d each way and
                // matches direction 1 of RebarLoftDir.
                double dx = lowerLeft.Lines[i].ptSt.X - inPlace.Lines[i].ptSt.X, dy = lowerLeft.Lines[i].ptSt.Y - inPlace.Lines[i].ptSt.Y;
                if (Math.Abs(dx) < 1e-6 && Math.Abs(dy) < 1e-6) stayed++;
                else if (Math.Abs(dx + 240) < 1e-6 && Math.Abs(dy + 240) < 1e-6) moved++;
            }
            Assert.True(stayed > 0 && moved > 0);
            // Every line either stayed or moved by exactly that shift; there is no third case.
            Assert.Equal(inPlace.Lines.Count, stayed + moved);
        }

        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(1, -1, -1)]
        [InlineData(2, -1, 0)]
        [InlineData(3, -1, 1)]
        [InlineData(4, 0, 1)]
        [InlineData(5, 1, 1)]
        [InlineData(6, 1, 0)]
        [InlineData(7, 1, -1)]
        [InlineData(8, 0, -1)]
        public void RebarLoftDir_MovesAsNamed(int fx, int dx, int dy)
        {
            // Both vectors are 240 long. fx 0 leaves the point in place, and 1 to 8 step clockwise
            // from lower left through left, upper left, up, upper right, right and lower right to
            // down.
            DbPt pt = GFunc.RebarLoftDir(new DbPt(0, 0), fx, new Vector(-240, 0), new Vector(0, -240));
            Assert.Equal(new[] { 240.0 * dx, 240.0 * dy }, new[] { pt.X, pt.Y });
        }

        // The table's bar and stirrup texts from a rectangular detail: corner bars of another size, sides of
        // different sizes, bundled corners, another grade, a core stirrup of its own.
        [Theory]
        [InlineData(20, 20, 20, false, SteelGrade.Num2, "8@100/200,8@100", "12_20", "_8@100/200")]
        [InlineData(25, 20, 20, false, SteelGrade.Num2, "8@100/200,8@100", "4_25（角筋）+8_20", "_8@100/200")]
        [InlineData(25, 20, 18, false, SteelGrade.Num2, "8@100/200,8@100", "4_25（角筋）+4_20+4_18", "_8@100/200")]
        [InlineData(20, 20, 20, true, SteelGrade.Num2, "8@100/200,8@100", "16_20", "_8@100/200")]
        [InlineData(20, 20, 20, false, SteelGrade.Num0, "10@100/200,12@100", "12_20", "!10@100/200（节点核心区!12@100）")]
        public void ColumnTable_TextsFromRectangularDetail(int cor, int bDia, int hDia, bool bundle, SteelGrade sti, string stiText, string rebar, string stirrup)
        {
            GuiView view = Start();
            ColumnTable tb = new ColumnTable(new DbPt(0, 0));
            tb.Activate();
            view.AddElement(tb);
            ColumnDetail_1 c = Detail600(new DbPt(1000, -1000));
            c.corDia = cor;
            c.bDia = bDia;
            c.hDia = hDia;
            // Bundled corners add 4 bars, so 12 + 4 = 16.
            c.ifCorBundle = bundle;
            c.stiGrade = sti;
            // The part before the comma sets the main text and the part after the core text. With
            // grade Num0 the prefix becomes "!" and the bracket shows 12@100. Rows with 8 in both
            // parts show no bracket.
            c.stiRebartext = stiText;
            c.Activate();
            view.AddElement(c);
            c.WriteTable();
            Assert.Equal(rebar, tb.RebarStr);
            Assert.Equal(stirrup, tb.StiStr);
        }

        // A round detail in a table: bars rounded up to fours, its own assist texts (type 3), its stirrup spacing.
        [Fact]
        public void ColumnTable_RoundDetail()
        {
            GuiView view = Start();
            ColumnTable tb = new ColumnTable(new DbPt(0, 0));
            tb.Activate();
            view.AddElement(tb);
            ColumnDetail_3 c = new ColumnDetail_3(new DbPt(3500, -3000), 600) { rowsCount = 10, bundle = 2, dia = 25 };
            c.Activate();
            view.AddElement(c);
            c.WriteTable();
            // By the time these asserts run, rowsCount is 12 and bundle is 4, both raised to
            // multiples of four. 16 bars of 25 mm give 16 × 4.909 = 78.54 cm².
            Assert.Equal(12, c.rowsCount);
            Assert.Equal(4, c.bundle);
            Assert.Equal("16_25", tb.RebarStr);
            Assert.Equal("78.54", tb.RebarAs);
            Assert.Equal(3, tb.ColTypeNum);
            Assert.Contains("纵筋配筋面积:78.54", tb.Texts.Select(t => t.TextStr));
            // The table shows the detail's largest stirrup spacing, formatted with no decimals.
            Assert.Equal(c.StiDis.Max().ToString("f0"), tb.StiDis);
        }

        // The table moved onto a detail takes its data; moved off it again, the table is cleared.
        [Fact]
        public void ColumnTable_MoveOntoAndOffDetail()
        {
            GuiView view = Start();
            // The detail lies 20000 to the right of where the table will stand, so the new table
            // starts as "xxxx".
            ColumnDetail_1 c = Detail600(new DbPt(21000, -1000));
            c.Activate();
            view.AddElement(c);
            ColumnTable tb = new ColumnTable(new DbPt(0, 0));
            tb.Activate();
            view.AddElement(tb);
            Assert.Equal("xxxx", tb.RebarStr);
            tb.EleMove(20000, 0);
            Assert.Equal("12_20", tb.RebarStr);
            Assert.Equal("KZ1", tb.NumName);
            tb.EleMove(-20000, 0);
            Assert.Equal("xxxx", tb.RebarStr);
        }

        [Fact]
        public void ColumnTable_Head()
        {
            Start();
            ColumnTable tb = new ColumnTable(new DbPt(0, 0)) { ifHead = true };
            tb.Activate();
            // The head adds 8 lines and five heading texts that come first. It reaches left to X =
            // -1750.
            Assert.Equal(12 + 8, tb.Lines.Count);
            Assert.Equal(new[] { "截面", "编号", "标高", "纵筋", "箍筋/拉筋" }, tb.Texts.Take(5).Select(t => t.TextStr));
            Assert.Equal(-1750, tb.Lines.Min(l => Math.Min(l.ptSt.X, l.ptEnd.X)), 6);
        }

        // A polygon detail's table: its texts for other bar sizes and a core stirrup; moving the table off the
        // detail clears it, moving it back relates them again.
        [Fact]
        public void RelatedTable_PolyDetailTextsAndMoves()
        {
            GuiView view = Start();
            ColumnTableRelatedDetail rt = new ColumnTableRelatedDetail(new DbPt(0, 0));
            rt.Activate();
            view.AddElement(rt);
            // Different b, h and corner sizes make the text list each group separately, and
            // StiCoreText adds the bracketed core stirrup.
            PolyColumnDetail p = new PolyColumnDetail(new DbPt(3500, -3000), 600, 600) { StiCoreText = "10@100" };
            p.BDia = 20;
            p.HDia = 16;
            p.CorDia = 25;
            p.Activate();
            view.AddElement(p);
            Assert.Equal("4_25（角筋）+2_20+2_16", rt.RebarStr);
            Assert.Equal("_8@100/200（节点核心区_10@100）", rt.StiStr);

            // Moving off the detail clears the table; moving back restores the text and the link.
            rt.EleMove(20000, 0);
            Assert.Equal("xxxx", rt.RebarStr);
            rt.EleMove(-20000, 0);
            Assert.Equal("4_25（角筋）+2_20+2_16", rt.RebarStr);
            Assert.Same(rt, p.ColTable);

            // rotate and mirror previews leave the table with the detail
            p.BackDbEle_r(new DbPt(3500, -3000), Math.PI / 2);
            p.BackDbEle_m(new DbLine(new DbPt(3500, -3000), new DbPt(3500, 0)));
            Assert.Same(rt, p.ColTable);
            Assert.Same(p, rt.detail);
        }

        private static byte[] Save(GuiView view)
        {
            MemoryStream ms = new MemoryStream();
            // Disposing the writer closes the stream, but ToArray still works on a closed
            // MemoryStream.
            using (BinaryWriter w = new BinaryWriter(ms))
                view.DataSave(w);
            return ms.ToArray();
        }
    }
}
