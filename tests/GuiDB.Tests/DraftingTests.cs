/*
 * Exercises the GuiDB drafting elements (level marks, plane holes, break and note lines,
 * dimensions, detail indexes, axes, text blocks, tables, bridge labels, parametric elements,
 * blocks, cut lines and sections). Each element is built, activated, and its drawn lines, circles,
 * texts and control points are checked. Each fact first calls Host.Start or the Floor helper,
 * which opens a project with one standard floor, because several checks depend on the project and
 * on the active view. Beam and Plate put structure on that floor so that level marks and cut-line
 * sections have something to read. AllDrafting and Save feed the round-trip fact, which saves a
 * view holding every element, loads it and compares bytes and redrawn geometry.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EBCore;
using GuiDB;
using GuiDB.Example;
using Xunit;

namespace GuiDB.Tests
{
    /// <summary>
    /// The helpers are static and return what they add, so a fact can keep building on the same
    /// floor and view.
    /// </summary>
    public class DraftingTests
    {
        /// <summary>
        /// One floor: standard view 1 and natural floors 1.. (3000 high, the first 0..3000) on it; the standard view is active.
        /// </summary>
        private static GuiView Floor(out EBDB db, int natuFloors = 1)
        {
            // The project must hold its floor, standard view and natural floor infos before
            // UpDateNatuViews and Host.Open run, so this order is kept.
            GuiProject project = new GuiProject();
            db = Host.Start(project);
            GuiFloor floor = new GuiFloor();
            project.GFloors.Add(floor);
            // Standard view 1 wraps the single floor; every natural floor added below shares this
            // floor's beams and plates.
            GuiView stan = new GuiView(floor, 100) { VSort = ViewSort.StanView, VNum = 1 };
            project.GStanViews.Add(stan);
            // Natural floor i gets bottom 3000 * (i - 1) and height 3000, so two floors sit at
            // 0..3000 and 3000..6000, and floor 1's top of 3000 is what level marks and sections
            // measure from.
            for (int i = 1; i <= natuFloors; i++)
                project.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(i, 1, i + "F") { FlHeight = 3000, FlBotLev = 3000 * (i - 1) });
            // UpDateNatuViews fills GNatuViews from the natural floor infos; cut lines and the
            // natural-view level marks use those views.
            project.UpDateNatuViews();
            // Opening the standard view makes it the active view.
            Host.Open(db, stan);
            return stan;
        }

        private static GuiBeam Beam(GuiView view, int stOffset, int endOffset)
        {
            // The beam runs along the x axis from (0,0) to (6000,0); the sections read it as 300
            // wide and 600 high. stOffset and endOffset shift its two ends, so (0, -600) slopes
            // the top down 600 over its 6000 length.
            GuiBeam beam = new GuiBeam(new GuiBeamType(1, 300, 600, 0, 0, 0, 0), new DbPt(0, 0), new DbPt(6000, 0), 0, stOffset, endOffset, 0, 0, view.GFloor.UniqueId);
            beam.Activate();
            view.GFloor.GBeams.Add(beam);
            return beam;
        }

        private static GuiPlate Plate(GuiView view, int offset, params DbPt[] pts)
        {
            List<DbLine> lines = new List<DbLine>();
            // The modulo links the last point back to the first, so n points give n edges and the
            // outline closes.
            for (int i = 0; i < pts.Length; i++) lines.Add(new DbLine(pts[i], pts[(i + 1) % pts.Length]));
            // The section facts read this plate as 120 thick, from 2880 up to 3000.
            GuiPlate plate = new GuiPlate(new GuiPlateType(120), lines, offset, false, view.GFloor.UniqueId);
            plate.Activate();
            view.GFloor.GPlates.Add(plate);
            view.GFloor.PlateLineCut(new List<GuiPlate> { plate });     // the floor cuts the plate's outline (ConPts)
            return plate;
        }

        private static void Near(DbPt expected, DbPt actual)
        {
            // Three decimal places absorb the rounding left by trigonometry in rotated, mirrored
            // and arc geometry.
            Assert.Equal(expected.X, actual.X, 3);
            Assert.Equal(expected.Y, actual.Y, 3);
        }

        /// <summary>
        /// The plate covers 0..4000 by 0..3000 with offset -50, so its top is 3000 - 50 = 2950 and
        /// the mark reads "2.950".
        /// </summary>
        [Fact]
        public void LevelMark_DrawsAndReadsPlateLevel()
        {
            GuiView view = Floor(out EBDB db);
            Plate(view, -50, new DbPt(0, 0), new DbPt(4000, 0), new DbPt(4000, 3000), new DbPt(0, 3000));
            // Until the mark lies over structure it shows the text it was given, drawn with three
            // lines.
            GuiLevelMark mark = new GuiLevelMark("xxxx", new DbPt(-2000, 1000), new DbPt(-1000, 1000));
            mark.Activate();
            Assert.Equal(3, mark.Lines.Count);
            Assert.Equal(new[] { "xxxx" }, mark.Texts.Select(t => t.TextStr));
            // Moving by (3000, 500) takes the first control point from (-2000, 1000) to (1000,
            // 1500), inside the plate, so the mark reads the plate's level and its MarkType.
            mark.EleMove(3000, 500);
            Assert.Equal("2.950", mark.Texts[0].TextStr);
            Assert.Equal("结构板", mark.MarkType);
            Assert.Equal(1000, mark.ConPts[0].X, 3);
            // After the move the text sits 850 to the right of the first control point.
            Assert.Equal(1000 + 850, mark.Texts[0].Pt.X, 3);
        }

        [Fact]
        public void PlaneHole_DiagonalsAndEdges()
        {
            Host.Start(new GuiProject());
            // Corner (0,0), opposite corner (2000,1000) and a third corner (0,1000) fix the hole;
            // the fourth is first + opposite - third = (2000,0).
            GuiPlaneHole hole = new GuiPlaneHole(new DbPt(0, 0), new DbPt(2000, 1000), new DbPt(0, 1000));
            hole.Activate();
            // Without edges only the two diagonals are drawn; they start at the two given corners
            // and end at a shared point, the centre.
            Assert.Equal(2, hole.Lines.Count);
            Near(new DbPt(0, 0), hole.Lines[0].ptSt);
            Near(new DbPt(2000, 1000), hole.Lines[1].ptSt);
            Near(hole.Lines[0].ptEnd, hole.Lines[1].ptEnd);
            // Setting IfEdge redraws at once, with no Activate: four more lines, two ending at the
            // third corner and two at the derived fourth corner.
            hole.IfEdge = true;
            Assert.Equal(6, hole.Lines.Count);
            Near(new DbPt(0, 1000), hole.Lines[2].ptEnd);
            Near(new DbPt(0, 1000), hole.Lines[3].ptEnd);
            Near(new DbPt(2000, 0), hole.Lines[4].ptEnd);
            Near(new DbPt(2000, 0), hole.Lines[5].ptEnd);
        }

        [Fact]
        public void BreakLineAndNoteLine_Draw()
        {
            Host.Start(new GuiProject());
            GuiBreakLine brk = new GuiBreakLine(new DbPt(0, 0), new DbPt(1000, 0));
            brk.Activate();
            // The 1000-long line is drawn in five pieces reaching 250 past each end (-250 to
            // 1250); Lines[2] starts off the line at (440,235), inside the break mark.
            Assert.Equal(5, brk.Lines.Count);
            Near(new DbPt(-250, 0), brk.Lines[0].ptSt);
            Near(new DbPt(1250, 0), brk.Lines[4].ptEnd);
            Near(new DbPt(440, 235), brk.Lines[2].ptSt);

            // A vertical note line from (0,0) to (0,2000) puts its text 500 along and turns it to
            // -90; setting DistL moves the text to 1200 along without calling Activate.
            GuiNoteLine note = new GuiNoteLine("梁", new DbPt(0, 0), new DbPt(0, 2000), 500);
            note.Activate();
            Assert.Single(note.Lines);
            Assert.Equal("梁", note.Texts[0].TextStr);
            Near(new DbPt(0, 500), note.Texts[0].Pt);
            Assert.Equal(-90, note.Texts[0].Ang, 6);
            note.DistL = 1200;
            Near(new DbPt(0, 1200), note.Texts[0].Pt);
        }

        [Fact]
        public void Dimensions_ReadTheirValues()
        {
            Host.Start(new GuiProject());
            // as OverhangPlate dimensions its 100 mm overhang drawn 4x: 400 long, scale 0.25
            GuiDim dim = new GuiDim(new DbPt(2400, 0), new DbPt(2400, 400), new DbPt(3000, 200), 150, 100, 100, 0.25, false);
            dim.Activate();
            Assert.Equal("100", dim.Texts[0].TextStr);
            Assert.Equal(5, dim.Lines.Count);
            Near(new DbPt(3000, 0), dim.Lines[0].ptSt);
            Near(new DbPt(3000, 400), dim.Lines[0].ptEnd);

            // The diameter and the radius dimension both show the 1000 between their first two
            // points, with three decimals and their own prefix.
            GuiDimDia dia = new GuiDimDia(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(3000, 0));
            dia.Activate();
            Assert.Equal("∅1000.000", dia.Texts[0].TextStr);

            GuiDimRadius radius = new GuiDimRadius(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(3000, 0));
            radius.Activate();
            Assert.Equal("R1000.000", radius.Texts[0].TextStr);

            // From (1000,0) to (0,1000) through (707.1068, 707.1068) is a quarter circle of radius
            // 1000 about the origin, so its length is 1000 × pi / 2 = 1570.796.
            DbLine arc = new DbLine(new DbPt(1000, 0), new DbPt(0, 1000), new DbPt(707.1068, 707.1068));
            GuiDimArc arcDim = new GuiDimArc(arc, new DbPt(1000, 1000), 65, 100, 100, 1);
            arcDim.Activate();
            Assert.Equal("1570.796", arcDim.Texts[0].TextStr);

            // Rays from the origin to (1000,0) and (0,1000), with the dimension point between
            // them, give 90 degrees.
            GuiDimAng ang = new GuiDimAng(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(0, 1000), new DbPt(500, 500), 65, 100, 100, 1);
            ang.Activate();
            Assert.StartsWith("90.00", ang.Texts[0].TextStr);

            // moved, rotated and mirrored copies keep the replacement text and the precision
            DbLine axis = new DbLine(new DbPt(0, 0), new DbPt(0, 1000));
            // A TextStr set by hand replaces the measured value, and the mirrored, rotated and
            // moved copies below keep it.
            dia.TextStr = "D-A";
            Assert.Equal("D-A", dia.BackDbEle_m(axis).Texts[0].TextStr);
            radius.TextStr = "R-A";
            Assert.Equal("R-A", radius.BackDbEle_r(new DbPt(0, 0), System.Math.PI / 2).Texts[0].TextStr);
            arcDim.TextStr = "弧";
            Assert.Equal("弧", arcDim.BackDbEle_m(axis).Texts[0].TextStr);
            // With DouPre set to Num0 the angle shows no decimals: "90" then the character given
            // in the string, on a moved copy too.
            ang.DouPre = DoublePre.Num0;
            Assert.StartsWith("90\uE78E", ang.BackDbEle_s(0, 0).Texts[0].TextStr);
        }

        [Fact]
        public void DetailIndexAndAxis_Draw()
        {
            Host.Start(new GuiProject());
            // The bubble is centred at (2500,0), beyond the leader's end; Lines[1] ends at
            // (1000,100), 100 aside at the end of the given line.
            DetailIndex index = new DetailIndex(new DbLine(new DbPt(0, 0), new DbPt(1000, 0)), "3", "12");
            index.Activate();
            Assert.Equal(3, index.Lines.Count);
            Assert.Single(index.Circles);
            Assert.Equal(new[] { "3", "12" }, index.Texts.Select(t => t.TextStr));
            Near(new DbPt(2500, 0), index.Circles[0].CPt);       // leader (0,0)-(2100,0), bubble beyond its end
            Near(new DbPt(1000, 100), index.Lines[1].ptEnd);

            // An axis whose bubble points sit at its two ends gets a bubble at each end, centred
            // 400 beyond it (-400 and 10400), both showing "1".
            GuiAxis axis = new GuiAxis(new DbPt(0, 0), new DbPt(10000, 0), new DbPt(0, 0), new DbPt(10000, 0), "1");
            axis.Activate();
            Near(new DbPt(0, 0), axis.Lines[0].ptSt);
            Near(new DbPt(10000, 0), axis.Lines[0].ptEnd);
            Assert.Equal(2, axis.Circles.Count);
            Near(new DbPt(-400, 0), axis.Circles[0].CPt);
            Near(new DbPt(10400, 0), axis.Circles[1].CPt);
            Assert.Equal(new[] { "1", "1" }, axis.Texts.Select(t => t.TextStr));

            // An arc axis through (0,5000). Marking only the first control point with Status 1 and
            // moving by (0,-100) shifts that point once, from (-5000,0) to (-5000,-100).
            GuiAxis arcAxis = new GuiAxis(new DbPt(-5000, 0), new DbPt(5000, 0), new DbPt(0, 5000), new DbPt(-5000, 0), new DbPt(5000, 0), "1", false, true);
            arcAxis.Activate();
            arcAxis.ConPts[0].Status = 1;
            arcAxis.EleMove_s(0, -100);         // the end dragged once, not twice
            Near(new DbPt(-5000, -100), arcAxis.ConPts[0]);
        }

        [Fact]
        public void TextBlocks_WrapGridAndText()
        {
            Host.Start(new GuiProject());
            // Rows wrap by width, so each given line can split into several rows. Rows are 480
            // apart, which puts the fourth row at y = -480 × 3 = -1440.
            Mtext mtext = new Mtext(new DbPt(0, 0), new DbPt(2000, 0), new List<string> { "ABCDEFGHIJKLMNOPQRST", "一二三四五六七八九十" });
            mtext.Activate();       // 2000 wide at text size 300: 16 units a row, a row breaks before the char that would pass them
            Assert.Equal(new[] { "ABCDEFGHIJKLMNO", "PQRST", "一二三四五六七", "八九十" }, mtext.Texts.Select(t => t.TextStr));
            Near(new DbPt(0, -480 * 3), mtext.Texts[3].Pt);
            // An empty list of lines activates without error.
            new Mtext(new DbPt(0, 0), new DbPt(2000, 0), new List<string>()).Activate();
            // TextScaleIndex 5 and a TextSize of 150 set on the block carry over to a moved copy.
            Mtext big = new Mtext(new DbPt(0, 0), new DbPt(2000, 0), new List<string> { "ABCDEFGHIJKLMNOPQRST" }, 5) { TextSize = 150 };
            big.Activate();
            Mtext moved = (Mtext)big.BackDbEle_s(100, 0);
            Assert.Equal((5, 150), (moved.TextScaleIndex, moved.TextSize));

            // Two rows by three columns give 3 row lines plus 4 column lines; rows are 480 high,
            // so the bottom is at -960, and the texts come row by row.
            GuiTable table = new GuiTable(new DbPt(0, 0), new[] { new[] { "A", "B", "C" }, new[] { "1", "22", "333" } });
            table.Activate();
            Assert.Equal(3 + 4, table.Lines.Count);
            Near(new DbPt(900, -960), table.Lines[2].ptEnd);
            Near(new DbPt(450, -960), table.Lines[5].ptEnd);
            Assert.Equal(new[] { "A", "B", "C", "1", "22", "333" }, table.Texts.Select(t => t.TextStr));
            Near(new DbPt(450, -480 - 50), table.Texts[5].Pt);

            // A GuiText at angle 30 draws its text at -30 with its point at the given place.
            GuiText text = new GuiText("标题", new DbPt(100, 200), 30);
            text.Activate();
            Assert.Equal("标题", text.Texts[0].TextStr);
            Assert.Equal(-30, text.Texts[0].Ang, 6);
            Near(new DbPt(100, 200), text.Texts[0].Pt);
        }

        [Fact]
        public void BridgeLabels_ParseAndSort()
        {
            Host.Start(new GuiProject());
            // NumAnaly parses each label into typeIndex, width and height. BridgeSort orders by
            // typeIndex, so "hCT1-400x300" (type 0) precedes "1-2CL3-400x200" (type 1). The first
            // offset is -800, and the next lies 300 + 300 lower, at -1400.
            EleBridge bridge = new EleBridge();
            foreach (string num in new[] { "1-2CL3-400x200", "hCT1-400x300" })
            {
                EleBridgeNum n = new EleBridgeNum { num = num };
                n.NumAnaly();
                bridge.bridgeSum.eleBridges.Add(n);
            }
            bridge.BridgeSort();
            List<EleBridgeNum> nums = bridge.bridgeSum.eleBridges;
            Assert.Equal(new[] { 0, 1 }, nums.Select(n => n.typeIndex));
            Assert.Equal(new[] { 400, 400 }, nums.Select(n => n.width));
            Assert.Equal(new[] { 300, 200 }, nums.Select(n => n.height));
            Assert.Equal(new[] { -800.0, -800 - 300 - 300.0 }, nums.Select(n => n.offset));
        }

        [Fact]
        public void ParametricElementAndBlock()
        {
            Host.Start(new GuiProject());
            // A 1000 by 500 parametric rectangle at (100,100) has its far corner at (1100,600).
            // Setting IntParams[0] to 2000 redraws the width, moving that corner to (2100,600)
            // without Activate.
            test rect = new test(new DbPt(100, 100), 1000, 500);
            rect.Activate();
            Assert.Equal(4, rect.Lines.Count);
            Near(new DbPt(1100, 600), rect.Lines[1].ptEnd);
            rect.IntParams[0].Value = 2000;
            Near(new DbPt(2100, 600), rect.Lines[1].ptEnd);

            GuiText text = new GuiText("A", new DbPt(0, 0), 0);
            text.Activate();
            GuiDimRadius radius = new GuiDimRadius(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(3000, 0));
            radius.Activate();
            // Members are activated before the block is built; the block then shows both members'
            // texts.
            ElementBlock block = new ElementBlock(new DbPt(0, 0), new List<DbElement> { text, radius });
            block.Name = "块1";
            block.Activate();
            Assert.Equal(2, block.Texts.Count);
            block.EleMove(0, 1000);
            // After the block moves up 1000, ExplodeBlock(block, true) returns copies in member
            // order with new ids at the moved places. Moving a copy leaves the block's own radius
            // member at (1000,1000).
            List<DbElement> copies = SyteNix.GFunc.ExplodeBlock(block, true);
            Assert.Equal(new[] { typeof(GuiText), typeof(GuiDimRadius) }, copies.Select(c => c.GetType()));
            Assert.NotEqual(text.UniqueId, copies[0].UniqueId);
            Near(new DbPt(0, 1000), copies[0].Texts[0].Pt);
            Near(new DbPt(1000, 1000), copies[1].ConPts[1]);
            copies[1].EleMove(500, 0);
            Near(new DbPt(1000, 1000), radius.ConPts[1]);
        }

        [Fact]
        public void Cutline_DrawsMarksAndBeamSection()
        {
            GuiView stan = Floor(out EBDB db);
            Beam(stan, 0, 0);
            // The cut line numbered "1" looks for a block named "剖面图1-1" in the project's views,
            // here placed on a sheet at (50000,0).
            GuiView sheet = new GuiView { ViewName = "剖面" };
            db.GProject.GViews.Add(sheet);
            ElementBlock section = new ElementBlock(new DbPt(50000, 0), new List<DbElement>());
            section.Name = "剖面图1-1";
            section.Activate();
            sheet.GElements.Add(section);

            GuiCutline cut = new GuiCutline(new DbPt(3000, -1000), new DbPt(3000, 1000), "1", 0, db.GProject.GNatuViews);
            stan.GElements.Add(cut);
            cut.Activate();
            // The cut line reaches 600 past each given end (y -1600 and 1600) and shows its number
            // at both ends.
            Assert.Equal(2, cut.Lines.Count);
            Near(new DbPt(3000, -1600), cut.Lines[0].ptSt);
            Near(new DbPt(3000, 1600), cut.Lines[1].ptEnd);
            Assert.Equal(new[] { "1", "1" }, cut.Texts.Select(t => t.TextStr));

            cut.Depth = 0;      // redraws the section block "剖面图1-1"
            // The old block is flagged ifBeDel and a new block of the same name stands beside it.
            // Its four pen-60 lines outline the beam as 300 wide and 600 high, centred on the
            // block's x of 50000.
            Assert.True(section.ifBeDel);
            ElementBlock redrawn = sheet.GElements.OfType<ElementBlock>().Single(b => !b.ifBeDel);
            Assert.Equal("剖面图1-1", redrawn.Name);
            Assert.Equal(4, redrawn.ElesOfBlock.Count);
            Assert.All(redrawn.ElesOfBlock, e => Assert.Equal(60, ((GuiLine)e).penIndex));
            List<DbPt> pts = redrawn.Lines.SelectMany(l => new[] { l.ptSt, l.ptEnd }).ToList();
            Assert.Equal(300, pts.Max(p => p.X) - pts.Min(p => p.X), 3);
            Assert.Equal(600, pts.Max(p => p.Y) - pts.Min(p => p.Y), 3);
            Assert.Equal(50000, (pts.Max(p => p.X) + pts.Min(p => p.X)) / 2, 3);
        }

        [Fact]
        public void OverhangPlate_DrawsDetail()
        {
            Host.Start(new GuiProject());
            OverhangPlate detail = new OverhangPlate(new DbPt(0, 0));      // 100 x 600 overhang, drawn 4x
            detail.Activate();
            // The texts come in this order: the two overhang sizes, the two labels, then the bar
            // text.
            Assert.Equal(new[] { "100", "600", "梁", "楼板钢筋伸出", "3_8" }, detail.Texts.Select(t => t.TextStr));
            Assert.Equal(5, detail.Lines.Count(l => l.penIndex == 17));     // the break line across the slab end
            // The five pen-17 break lines start within 240 of x -2200, across the slab end.
            Assert.All(detail.Lines.Where(l => l.penIndex == 17), l => Assert.InRange(l.ptSt.X, -2200 - 240, -2200 + 240));
            Assert.Equal(3, detail.Circles.Count);                          // one bar each 200 over the 600 overhang
            // Bar centres run from x 2280 down to 680, 800 apart in the drawing, which is 200 at
            // the 4x scale; each bar is 100 across.
            Near(new DbPt(2280, 280), detail.Circles[0].CPt);
            Near(new DbPt(680, 280), detail.Circles[2].CPt);
            Assert.Equal(100, detail.Circles[0].Dia, 6);
            // With sc 5 the bar diameter becomes 125, and the rotated and moved copies keep it.
            detail = new OverhangPlate(new DbPt(0, 0), sc: 5);
            detail.Activate();
            Assert.Equal(new[] { "100", "600" }, detail.Texts.Take(2).Select(t => t.TextStr));
            Assert.Equal(125, ((OverhangPlate)detail.BackDbEle_r(new DbPt(0, 0), System.Math.PI / 2)).Circles[0].Dia, 6);
            Assert.Equal(125, ((OverhangPlate)detail.BackDbEle_s(0, 0)).Circles[0].Dia, 6);
        }

        /// <summary>
        /// One of each drafting element, activated in the view's element list.
        /// </summary>
        private static List<DbElement> AllDrafting(List<GuiView> natuViews)
        {
            // List order is fixed because the round trip reads it by index: 13 is the GuiText, 14
            // the cut line, 16 the test element, 17 and 18 test2 and test4, and 19 the block, out
            // of twenty in all.
            DbLine arc = new DbLine(new DbPt(1000, 0), new DbPt(0, 1000), new DbPt(707.1068, 707.1068));
            DbElement hole = new GuiPlaneHole(new DbPt(0, 0), new DbPt(2000, 1000), new DbPt(0, 1000));
            ((GuiPlaneHole)hole).IfEdge = true;
            test2 t2 = new test2(new DbPt(0, 0), 300, 200);
            test4 t4 = new test4(new DbPt(0, 0), 400, 100);
            // The block's member is activated before the block is built; the block itself is
            // activated with the rest below.
            GuiText inBlock = new GuiText("B", new DbPt(5, 5), 0);
            inBlock.Activate();
            ElementBlock block = new ElementBlock(new DbPt(0, 0), new List<DbElement> { inBlock });
            block.Name = "块2";
            List<DbElement> eles = new List<DbElement>
            {
                new GuiLevelMark("3.000", new DbPt(0, 0), new DbPt(1000, 0)),
                hole,
                new GuiBreakLine(new DbPt(0, 0), new DbPt(1000, 0)),
                new GuiNoteLine("梁", new DbPt(0, 0), new DbPt(0, 2000), 500),
                new GuiDim(new DbPt(0, 0), new DbPt(400, 0), new DbPt(200, 600), 150, 100, 100, 0.25, false),
                new GuiDimDia(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(3000, 0)),
                new GuiDimRadius(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(3000, 0)),
                new GuiDimArc(arc, new DbPt(1000, 1000), 65, 100, 100, 1),
                new GuiDimAng(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(0, 1000), new DbPt(500, 500), 65, 100, 100, 1),
                new DetailIndex(new DbLine(new DbPt(0, 0), new DbPt(1000, 0)), "3", "12"),
                new GuiAxis(new DbPt(0, 0), new DbPt(10000, 0), new DbPt(0, 0), new DbPt(10000, 0), "1"),
                new Mtext(new DbPt(0, 0), new DbPt(2000, 0), "ABCDEFGHIJKLMNOPQRST"),
                new GuiTable(new DbPt(0, 0), new[] { new[] { "A", "B", "C" }, new[] { "1", "22", "333" } }),
                new GuiText("标题", new DbPt(100, 200), 30),
                new GuiCutline(new DbPt(3000, -1000), new DbPt(3000, 1000), "1", 0, natuViews),
                new OverhangPlate(new DbPt(0, 0)),
                new test(new DbPt(0, 0), 1000, 500), t2, t4,
                block
            };
            // Every element is activated before it is returned, so each carries its drawn geometry
            // into Save.
            foreach (DbElement ele in eles) ele.Activate();
            return eles;
        }

        private static byte[] Save(GuiView view)
        {
            // DataSave writes the view into memory and the bytes are returned; two saves compared
            // byte for byte show whether a load loses or changes anything.
            MemoryStream stream = new MemoryStream();
            view.DataSave(new BinaryWriter(stream));
            return stream.ToArray();
        }

        [Fact]
        public void RoundTrip_ThroughView()
        {
            // Floor supplies the natural views that the cut line in the list needs.
            GuiView stan = Floor(out EBDB db);
            GuiView view = new GuiView { ViewName = "大样" };
            view.GElements.AddRange(AllDrafting(db.GProject.GNatuViews));
            // strPoints is set before the text is switched to IfShx; CalOutRec(null, 0) then
            // builds the text's GPath, which is saved with it.
            DbText.strPoints = new ShxReader.StringPoints();
            DbText shx = view.GElements[13].Texts[0];
            shx.IfShx = true;           // 形文字
            shx.CalOutRec(null, 0);
            byte[] saved = Save(view);

            GuiView loaded = new GuiView();
            loaded.DataLoad(new BinaryReader(new MemoryStream(saved)));
            // Loading gives the same element types in the same order, and saving the loaded view
            // reproduces the saved bytes exactly.
            Assert.Equal(view.GElements.Select(e => e.GetType()), loaded.GElements.Select(e => e.GetType()));
            Assert.Equal(saved, Save(loaded));
            Assert.True(loaded.GElements[13].Texts[0].IfShx);
            // The IfShx flag and the outline's point count survive the load.
            Assert.Equal(shx.GPath.PointCount, loaded.GElements[13].Texts[0].GPath.PointCount);
            // Each loaded element is activated again and must draw as many lines, and the same
            // texts, as its original.
            for (int i = 0; i < loaded.GElements.Count; i++)
            {
                DbElement ele = loaded.GElements[i];
                ele.Activate();
                Assert.Equal(view.GElements[i].Lines.Count, ele.Lines.Count);
                Assert.Equal(view.GElements[i].Texts.Select(t => t.TextStr), ele.Texts.Select(t => t.TextStr));
            }
            // The test element's second parameter, 500, survives the load, and so does the block
            // member's text "B".
            Assert.Equal(500, ((test)loaded.GElements[16]).IntParams[1].Value);
            Assert.Equal("B", ((ElementBlock)loaded.GElements[19]).ElesOfBlock[0].Texts[0].TextStr);
            DbLine mirror = new DbLine(new DbPt(0, 0), new DbPt(0, 1000));
            // Moved, rotated and mirrored copies of test2 and test4 stay their own type.
            foreach (DbElement e in view.GElements.Where(x => x is test2 || x is test4))
            {
                Assert.IsType(e.GetType(), e.BackDbEle_s(10, 0));
                Assert.IsType(e.GetType(), e.BackDbEle_r(new DbPt(0, 0), 1));
                Assert.IsType(e.GetType(), e.BackDbEle_m(mirror));
            }

            // An EleBridge label parsed before saving loads back; a second save matches the first,
            // and the height 300 is read back.
            EleBridge bridge = new EleBridge();
            bridge.bridgeSum.eleBridges.Add(new EleBridgeNum { num = "hCT1-400x300" });
            bridge.bridgeSum.eleBridges[0].NumAnaly();
            MemoryStream stream = new MemoryStream();
            bridge.DataSave(new BinaryWriter(stream));
            EleBridge bridge2 = new EleBridge();
            bridge2.DataLoad(new BinaryReader(new MemoryStream(stream.ToArray())));
            MemoryStream stream2 = new MemoryStream();
            bridge2.DataSave(new BinaryWriter(stream2));
            Assert.Equal(stream.ToArray(), stream2.ToArray());
            Assert.Equal(300, bridge2.bridgeSum.eleBridges[0].height);
        }

        // ---------- rules and branches the jobs rest on ----------

        [Fact]
        public void NoteLineWithoutText_MovesRotatesMirrors()
        {
            Host.Start(new GuiProject());
            // With the text "xxxx" the note line draws no text, and its moved, rotated and
            // mirrored copies draw none either.
            GuiNoteLine note = new GuiNoteLine("xxxx", new DbPt(0, 0), new DbPt(2000, 0), 500);
            note.Activate();
            Assert.Empty(note.Texts);
            note.ConPts[1].Status = 1;
            // The end (2000,0) becomes (2000,1000) when moved up 1000, (0,2000) when turned pi/2
            // about the origin, and (-2000,0) when mirrored in the y axis.
            DbElement moved = note.BackDbEle_s(0, 1000);
            DbElement turned = note.BackDbEle_r(new DbPt(0, 0), System.Math.PI / 2);
            DbElement mirrored = note.BackDbEle_m(new DbLine(new DbPt(0, 0), new DbPt(0, 1000)));
            Assert.All(new[] { moved, turned, mirrored }, e => Assert.Empty(e.Texts));
            Near(new DbPt(2000, 1000), moved.Lines[0].ptEnd);
            Near(new DbPt(0, 2000), turned.Lines[0].ptEnd);
            Near(new DbPt(-2000, 0), mirrored.Lines[0].ptEnd);
        }

        /// <summary>
        /// With the first corner at the origin the fourth corner is p2 minus the third point:
        /// (0,1000) in the first case and (200,1000) in the second.
        /// </summary>
        [Theory]
        [InlineData(2000, 0)]       // third point right of the diagonal: the diagonal is turned round
        [InlineData(1800, -800)]    // right of a diagonal just above east (azimuth near 2 pi)
        public void PlaneHole_EdgesPassThroughThirdPoint(double x, double y)
        {
            Host.Start(new GuiProject());
            DbPt p2 = y < 0 ? new DbPt(2000, 200) : new DbPt(2000, 1000);
            GuiPlaneHole hole = new GuiPlaneHole(new DbPt(0, 0), p2, new DbPt(x, y));
            hole.IfEdge = true;
            // Lines after the two diagonals are the edges; one of their ends must be the given
            // third point, within 0.01.
            List<DbPt> corners = hole.Lines.Skip(2).Select(l => l.ptEnd).ToList();
            Assert.Contains(corners, c => System.Math.Abs(c.X - x) < 0.01 && System.Math.Abs(c.Y - y) < 0.01);
            DbPt centre = hole.Lines[0].ptEnd;     // the diagonals meet inside the hole
            Assert.True(CyvaZa.GMath.IfPtInPolygon(centre, new List<DbPt> { new DbPt(0, 0), new DbPt(x, y), p2, new DbPt(p2.X - x, p2.Y - y) }));
            hole.Activate();                       // a second Activate draws the same lines
            Near(centre, hole.Lines[0].ptEnd);
        }

        [Theory]
        [InlineData("natural", 1, -50, "2.950")]
        [InlineData("plain", 1, 100, "3.100")]         // a plain view of the standard floor
        [InlineData("other", 1, 100, "H+0.100")]       // a plain view of a floor no standard view holds
        [InlineData("standard", 2, -50, "H-0.050")]    // a standard floor used twice has no one level
        [InlineData("standard", 2, 0, "H")]
        [InlineData("natural", 2, 100, "H+0.100")]
        public void LevelMark_PlateLevelByView(string kind, int natuFloors, int offset, string expected)
        {
            // Expected levels: the natural view of floor 1 gives 3000 - 50 = "2.950"; a plain view
            // of the standard floor gives 3000 + 100 = "3.100"; a floor held by no standard view
            // gives the relative "H+0.100"; with two natural floors the standard view gives
            // "H-0.050", or "H" alone at offset 0, and the natural view gives "H+0.100".
            GuiView view = Floor(out EBDB db, natuFloors);
            // GNatuViews[0] is the natural view of floor 1.
            if (kind == "natural") view = db.GProject.GNatuViews[0];
            else if (kind != "standard")
            {
                // "plain" adds another view on the standard floor; any other kind adds a view on a
                // new floor that is not in GFloors.
                view = kind == "plain" ? new GuiView(view.GFloor, 100) : new GuiView(new GuiFloor(), 100);
                db.GProject.GViews.Add(view);
            }
            // The chosen view is made active before the plate is added to it.
            Host.Open(db, view);
            Plate(view, offset, new DbPt(0, 0), new DbPt(4000, 0), new DbPt(4000, 3000), new DbPt(0, 3000));
            GuiLevelMark mark = new GuiLevelMark("xxxx", new DbPt(-2000, 1000), new DbPt(-1000, 1000));
            // Moving by 3000 puts the mark at (1000,1000), inside the plate; the move alone sets
            // the text, with no Activate.
            mark.EleMove(3000, 0);
            Assert.Equal(expected, mark.Texts[0].TextStr);
        }

        [Fact]
        public void LevelMark_OnSlopedBeamAndOffAll()
        {
            GuiView view = Floor(out EBDB db);
            // End offset -600 over 6000 slopes the beam top from 3000 down to 2400.
            Beam(view, 0, -600);
            GuiLevelMark mark = new GuiLevelMark("xxxx", new DbPt(0, 5000), new DbPt(1000, 5000));
            // At x 1500, a quarter of the way along, the top is 3000 - 600 / 4 = 2850, so the mark
            // reads "2.850".
            mark.EleMove(1500, -5000);      // a quarter along: 3000 - 600 / 4
            Assert.Equal("2.850", mark.Texts[0].TextStr);
            Assert.Equal("结构梁", mark.MarkType);
            // At y 1000 the mark is off the 300-wide beam and off all structure, so it shows
            // "-----".
            mark.EleMove(0, 1000);
            Assert.Equal("-----", mark.Texts[0].TextStr);
            Assert.Equal("未识别", mark.MarkType);
            // LevStr replaces the level with its own text.
            mark.LevStr = "顶板";            // a text in place of the level
            Assert.Equal("顶板", mark.Texts[0].TextStr);
        }

        [Fact]
        public void LevelMark_RotatedCopyKeepsItsAngle()
        {
            Host.Start(new GuiProject());
            // A mark at 30 degrees turned by pi/3 (60 degrees) ends at 90; the rotated copy and
            // the rotated original agree on text angle and position.
            GuiLevelMark mark = new GuiLevelMark("3.000", new DbPt(0, 0), new DbPt(1000, 0), 30);
            mark.Activate();
            DbElement copy = mark.BackDbEle_r(new DbPt(0, 0), System.Math.PI / 3);
            mark.EleMove_r(new DbPt(0, 0), System.Math.PI / 3);
            Assert.Equal(90, copy.Ang, 6);
            Assert.Equal(mark.Texts[0].Ang, copy.Texts[0].Ang, 6);
            Near(mark.Texts[0].Pt, copy.Texts[0].Pt);
        }

        [Fact]
        public void Text_MirroredCopyStaysReadable()
        {
            Host.Start(new GuiProject());
            // Mirroring in the x axis turns the element angle 30 into -30 and its text angle -30
            // into 30, and the point (1000,500) into (1000,-500).
            GuiText text = new GuiText("标题", new DbPt(1000, 500), 30);
            text.Activate();
            DbElement copy = text.BackDbEle_m(new DbLine(new DbPt(0, 0), new DbPt(1000, 0)));
            Assert.Equal(-30, copy.Ang, 6);
            Assert.Equal(30, copy.Texts[0].Ang, 6);
            Near(new DbPt(1000, -500), copy.Texts[0].Pt);
            // The text colour's ColorIndex is kept by mirrored and rotated copies.
            text.TextColor = System.Drawing.Color.Yellow;
            int colour = text.Texts[0].ColorIndex;
            Assert.Equal(colour, text.BackDbEle_m(new DbLine(new DbPt(0, 0), new DbPt(1000, 0))).Texts[0].ColorIndex);
            Assert.Equal(colour, text.BackDbEle_r(new DbPt(0, 0), 0.5).Texts[0].ColorIndex);
        }

        [Theory]
        [InlineData("1-2CL3.4-300x150", 1, true, 300, 150)]
        [InlineData("2-1CT5-250x120", 2, true, 250, 120)]
        [InlineData("1-1CR2.1-200x100", 3, true, 200, 100)]
        [InlineData("F-GLMC-A1500-2", 4, true, 300, 150)]   // width by the A value: up to 1000 200, 2000 300, more 400
        [InlineData("GLMC-1-A800-2", 5, true, 200, 150)]
        [InlineData("CL3-400x200", 1, false, 0, 0)]          // too few parts: not drawn
        public void BridgeLabel_Parse(string num, int type, bool drawn, int width, int height)
        {
            Host.Start(new GuiProject());
            EleBridgeNum n = new EleBridgeNum { num = num };
            n.NumAnaly();
            Assert.Equal(type, n.typeIndex);
            Assert.Equal(drawn, n.ifDraw);
            Assert.Equal(width, n.width);
            Assert.Equal(height, n.height);
        }

        [Fact]
        public void BridgeSort_SkipsUndrawnAndRunsOnce()
        {
            Host.Start(new GuiProject());
            EleBridge bridge = new EleBridge();
            // "CL3-400x200" has too few parts, so it is not drawn: its offset stays 0 and
            // getDrawNum counts 2.
            foreach (string num in new[] { "2-1CT5-250x120", "CL3-400x200", "hCT1-400x300" })
            {
                EleBridgeNum n = new EleBridgeNum { num = num };
                n.NumAnaly();
                bridge.bridgeSum.eleBridges.Add(n);
            }
            // The first drawn label takes the given -500. The second call, with 0, leaves the
            // offsets from the first, which this fact expects.
            bridge.BridgeSort(500);
            bridge.BridgeSort(0);
            Assert.Equal(2, bridge.getDrawNum());
            Assert.Equal(new[] { -500.0, 0, -500 - 300 - 300.0 }, bridge.bridgeSum.eleBridges.Select(n => n.offset));
        }

        [Theory]
        [InlineData(-500, 500, -782.843, 782.843)]     // bent to a point: leader, bubble beyond it
        [InlineData(0, 0, -400, -500)]                 // bent in place: bubble 500 aside, leader to it
        public void Axis_BentStartBubble(double x, double y, double cx, double cy)
        {
            Host.Start(new GuiProject());
            // The first bubble point is bent off the start while the far end keeps no bubble, so
            // one circle and three lines are drawn.
            GuiAxis axis = new GuiAxis(new DbPt(0, 0), new DbPt(10000, 0), new DbPt(x, y), new DbPt(10000, 0), "A", true, false, true);
            axis.Activate();
            Assert.Single(axis.Circles);
            // For (-500,500) the leader runs 707.107 toward it and the bubble centre lies 400
            // beyond: 1107.107 × 0.7071 = 782.843 on each axis.
            Near(new DbPt(cx, cy), axis.Circles[0].CPt);
            Assert.Equal(3, axis.Lines.Count);
            // The bubble centre is exactly 400 from the third control point, the leader's end.
            Assert.Equal(400, CyvaZa.GMath.Distance(axis.Circles[0].CPt, axis.ConPts[2]), 3);    // the leader ends on the bubble
        }

        [Theory]
        [InlineData("angle", -500, -500, "270.00")]        // dimension line on the far side: the reflex angle
        [InlineData("arc", -1000, -1000, "4712.389")]
        public void AngleAndArc_SideOfTheDimensionLine(string kind, double x, double y, string expected)
        {
            Host.Start(new GuiProject());
            // The dimension point's side of the rays picks the arc. (-500,-500) lies on the far
            // side, giving the 270-degree reflex angle, or 1000 × 1.5 pi = 4712.389 for the arc.
            DbElement dim = kind == "angle"
                ? new GuiDimAng(new DbPt(0, 0), new DbPt(1000, 0), new DbPt(0, 1000), new DbPt(x, y), 65, 100, 100, 1)
                : (DbElement)new GuiDimArc(new DbLine(new DbPt(1000, 0), new DbPt(0, 1000), new DbPt(707.1068, 707.1068)), new DbPt(x, y), 65, 100, 100, 1);
            dim.Activate();
            Assert.StartsWith(expected, dim.Texts[0].TextStr);
            // The dimension line's radius equals the point's distance from the centre, √(500² +
            // 500²) ≈ 707.107 here.
            Assert.Equal(System.Math.Sqrt(x * x + y * y), CyvaZa.GMath.Distance(new DbPt(0, 0), dim.Lines[0].ptMid), 3);
        }

        [Fact]
        public void DetailIndex_TurnAndOldFile()
        {
            Host.Start(new GuiProject());
            DetailIndex index = new DetailIndex(new DbLine(new DbPt(0, 0), new DbPt(1000, 0)), "3", "12");
            index.Activate();
            // Setting IfTrans adds a 1000-long leg, making four lines, and moves the bubble from
            // 2500 to 3500; clearing it leaves three control points.
            index.IfTrans = true;                   // turned: a 1000 long leg, the bubble at its end
            Assert.Equal(4, index.Lines.Count);
            Near(new DbPt(3500, 0), index.Circles[0].CPt);
            index.IfTrans = false;
            Assert.Equal(3, index.ConPts.Count);

            DetailIndex old = new DetailIndex(new DbLine(new DbPt(0, 0), new DbPt(1000, 0)), "3", "12");
            // The stream is written by hand: a leading 0, the fields from PubSave, then 800, false
            // and true. After loading, the cut mark is 800 long and ends at (800,100).
            old.ConPts.RemoveAt(2);                 // version 0 kept the cut mark's length, not its end point
            old.EleArea = new DbEleArea(new DbPt(0, 0), 2500);
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(0);
            old.PubSave(w);
            w.Write(800);
            w.Write(false);
            w.Write(true);
            DetailIndex loaded = new DetailIndex();
            loaded.DataLoad(new BinaryReader(new MemoryStream(stream.ToArray())));
            loaded.Activate();
            Near(new DbPt(800, 100), loaded.Lines[1].ptEnd);
        }

        [Fact]
        public void Cutline_CopyTakesNextNumberAndMirrorKeepsItsSide()
        {
            GuiView stan = Floor(out EBDB db);
            foreach (string n in new[] { "1", "3" })
            {
                GuiCutline c = new GuiCutline(new DbPt(3000, -1000), new DbPt(3000, 1000), n, 0, db.GProject.GNatuViews);
                stan.GElements.Add(c);
                c.Activate();
            }
            GuiCutline cut = (GuiCutline)stan.GElements[0];
            // With "1" and "3" taken, the copy is numbered one above the highest, "4", named
            // "剖切符4", and gets a new id.
            GuiCutline copy = (GuiCutline)cut.EleCopy(true);
            Assert.Equal("剖切符4", copy.Name);
            Assert.Equal("4", copy.Texts[0].TextStr);
            Assert.NotEqual(cut.UniqueId, copy.UniqueId);

            // The number sits 200 west of the line at x 2800; mirroring in the y axis moves it to
            // -2800, and the first control point becomes (-3000,1000).
            Assert.Equal(2800, cut.Texts[0].Pt.X, 3);       // looks west
            cut.EleMove_m(new DbLine(new DbPt(0, 0), new DbPt(0, 1000)));
            Assert.Equal(-2800, cut.Texts[0].Pt.X, 3);      // mirrored: looks east
            Near(new DbPt(-3000, 1000), cut.ConPts[0]);
        }

        [Fact]
        public void Section_BeamUnderSlabIsOneOutline()
        {
            GuiView stan = Floor(out EBDB db);
            Beam(stan, 0, 0);
            Plate(stan, 0, new DbPt(0, -500), new DbPt(6000, -500), new DbPt(6000, 500), new DbPt(0, 500));
            GuiCutline cut = new GuiCutline(new DbPt(3000, -1000), new DbPt(3000, 1000), "1", 0, db.GProject.GNatuViews);
            stan.GElements.Add(cut);
            List<DbLine> lines = SyteNix.GFunc.GetSectionLines(db, cut, new DbPt(0, 0));
            // slab 500..1500 x 2880..3000 over beam 850..1150 x 2400..3000: one T-shaped outline, the top line whole
            Assert.Equal(8, lines.Count);
            // Summed lengths: top 1000, slab ends 2 × 120, slab undersides 2 × 350 = 700, beam
            // sides 2 × 480, beam bottom 300, total 3200.
            Assert.Equal(1000 + 2 * 120 + 700 + 2 * 480 + 300, lines.Sum(l => l.GetLong()), 3);
            Assert.Contains(lines, l => System.Math.Abs(l.ptSt.Y - 3000) < 0.01 && System.Math.Abs(l.ptEnd.Y - 3000) < 0.01 && System.Math.Abs(l.GetLong() - 1000) < 0.01);
        }

        [Fact]
        public void Cutline_FloorRangeStacksSections()
        {
            GuiView stan = Floor(out EBDB db, 2);          // floors at 3000 and 6000 share the standard floor's beam
            Beam(stan, 0, 0);
            GuiCutline cut = new GuiCutline(new DbPt(3000, -1000), new DbPt(3000, 1000), "1", 0, new List<GuiView> { db.GProject.GNatuViews[0] });
            stan.GElements.Add(cut);
            // No floor top lies at 4.5, so the value is refused and FloorTop stays 3.0; 6.0
            // matches floor 2 and adds its view.
            cut.FloorTop = 4.5;                             // no floor there: kept
            Assert.Equal(3.0, cut.FloorTop);
            cut.FloorTop = 6.0;
            Assert.Equal(2, cut.gViews.Count);
            List<DbLine> lines = SyteNix.GFunc.GetSectionLines(db, cut, new DbPt(0, 0));
            // The shared beam is drawn once per floor, 4 lines each: the lowest point is 3000 -
            // 600 = 2400 and the highest is floor 2's top, 6000.
            Assert.Equal(8, lines.Count);
            Assert.Equal(2400, lines.Min(l => System.Math.Min(l.ptSt.Y, l.ptEnd.Y)), 3);
            Assert.Equal(6000, lines.Max(l => System.Math.Max(l.ptSt.Y, l.ptEnd.Y)), 3);
        }

        [Fact]
        public void SectionRedraw_TurnsWithTheBlockAndKeepsItsOtherMembers()
        {
            GuiView stan = Floor(out EBDB db);
            Beam(stan, 0, 0);
            GuiView sheet = new GuiView();
            db.GProject.GViews.Add(sheet);
            GuiText title = new GuiText("1-1", new DbPt(50000, -1000), 0);
            title.Activate();
            GuiLine stale = new GuiLine(new DbPt(0, 0), new DbPt(1, 1), 60);       // a section line of the last drawing
            stale.Activate();
            ElementBlock section = new ElementBlock(new DbPt(50000, 0), new List<DbElement> { title, stale });
            section.Name = "剖面图1-1";
            section.Activate();
            // The block is turned a quarter about its own point before the cut line redraws it.
            section.EleMove_r(new DbPt(50000, 0), System.Math.PI / 2);
            sheet.GElements.Add(section);

            GuiCutline cut = new GuiCutline(new DbPt(3000, -1000), new DbPt(3000, 1000), "1", 0, db.GProject.GNatuViews);
            stan.GElements.Add(cut);
            // A zero move is enough to redraw the section.
            cut.EleMove(0, 0);
            ElementBlock redrawn = sheet.GElements.OfType<ElementBlock>().Single(b => !b.ifBeDel);
            // The redrawn block keeps its 90-degree angle and its title text; it holds four lines,
            // spanning 600 across and 300 up, centred on y 0.
            Assert.Equal(90, redrawn.Ang, 6);
            Assert.Equal(1, redrawn.ElesOfBlock.OfType<GuiText>().Count());
            Assert.Equal(4, redrawn.ElesOfBlock.OfType<GuiLine>().Count());
            List<DbPt> pts = redrawn.ElesOfBlock.OfType<GuiLine>().SelectMany(l => l.Lines).SelectMany(l => new[] { l.ptSt, l.ptEnd }).ToList();
            Assert.Equal(600, pts.Max(p => p.X) - pts.Min(p => p.X), 3);      // turned a quarter: 600 across, 300 up
            Assert.Equal(300, pts.Max(p => p.Y) - pts.Min(p => p.Y), 3);
            Assert.Equal(0, (pts.Max(p => p.Y) + pts.Min(p => p.Y)) / 2, 3);
        }
    }
}
