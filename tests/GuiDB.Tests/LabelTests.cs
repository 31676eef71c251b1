/*
 * Tests how beam and slab reinforcement labels, calculation elements and design-strength tables
 * behave. Each test builds a fresh project through Start, or through Plan, which also opens a
 * 1:100 plan view. Beam then lays 300-wide beams along the x axis, so every beam edge sits at y =
 * 150 or y = -150. Labels are added to the view's element list, activated and moved with EleMove;
 * the move is the step after which the tests expect a label to be linked to a beam. Each link is
 * checked from both sides: on the label (ReleBeams or ReleBeam) and on the beam's per-view
 * BeamReleRein record. Several tests save the project or a calculation to a temporary file, reload
 * it and check that links and values survive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EBCore;
using GuiDB.Example;
using GuiStructural;
using SyteNix;
using Xunit;

namespace GuiDB.Tests
{
    /// <summary>
    /// Beam and slab reinforcement labels, calculation elements and design tables.
    /// </summary>
    public class LabelTests
    {
        /// <summary>
        /// Starts the host with the project.
        /// </summary>
        static EBDB Start(GuiProject project)
        {
            // Every test calls this, directly or through Plan, before it builds any element. Later
            // helpers reach the running database through DbElement.EbDb and the project through
            // GuiView.GProject.
            return Host.Start(project);
        }

        /// <summary>
        /// A project with one floor and its plan view (1:100), opened as the active view; beams are 300x600 concrete.
        /// </summary>
        static GuiView Plan()
        {
            // Plan fixes the geometry the tests rely on: a single floor, a single beam type at
            // index 0, and a view at scale 100 that becomes the open view.
            GuiProject project = new GuiProject();
            EBDB db = Start(project);
            GuiFloor floor = new GuiFloor();
            project.GFloors.Add(floor);
            // Beam always takes the type at index 0, so every beam in these tests is 300 wide and
            // 600 deep.
            project.GBeamTypes.Add(new GuiBeamType(1, 300, 600, 0, 0, 0, 0));
            GuiView view = new GuiView(floor, 100);
            project.GViews.Add(view);
            Host.Open(db, view);
            return view;
        }

        /// <summary>
        /// Puts a beam on the view's floor, cuts the floor's beams and refreshes the visible elements.
        /// </summary>
        static GuiBeam Beam(GuiView view, double x0, double x1, int offset = 0)
        {
            GuiFloor floor = view.GFloor;
            // The beam runs from (x0, 0) to (x1, 0). The same offset is given to both ends; a
            // non-zero offset is what makes the seat sign write an elevation text.
            GuiBeam beam = new GuiBeam(GuiView.GProject.GBeamTypes[0], new DbPt(x0, 0), new DbPt(x1, 0), 1, offset, offset, 0, 0, floor.UniqueId);
            floor.GBeams.Add(beam);
            beam.Activate();
            // The floor's beams are cut again after each addition, so that cutLine and the joints
            // between beams reflect the new beam before any label tries to link to it.
            floor.BeamLineCutNew(floor.GBeams);
            DbElement.EbDb.UIReDraw(true);
            return beam;
        }

        /// <summary>
        /// Adds the element to the view and then activates it. The same instance is returned, so a
        /// test can declare and add a label in one statement.
        /// </summary>
        static T Add<T>(GuiView view, T ele) where T : DbElement
        {
            view.GElements.Add(ele);
            ele.Activate();
            return ele;
        }

        /// <summary>
        /// Link records are kept per beam and per view, so each lookup passes the view's id.
        /// </summary>
        static BeamReleRein Rein(GuiBeam beam, GuiView view) => beam.GetBeamReleRein(view.UniqueId);

        static string Tip(DbElement ele)
        {
            // EleTips returns two strings and only the second, the tip text, is compared.
            // Sentences such as "纵筋面积：981.75 mm²" are compared exactly, including the two
            // decimals.
            ele.EleTips(out string s1, out string s2);
            return s2;
        }

        static void AssertPt(double x, double y, DbPt pt)
        {
            // Coordinates are compared to one decimal place, so rounding in the drawing code does
            // not fail the tests.
            Assert.Equal(x, pt.X, 1);
            Assert.Equal(y, pt.Y, 1);
        }

        static void AssertLine(double x0, double y0, double x1, double y1, DbLine line)
        {
            AssertPt(x0, y0, line.ptSt);
            AssertPt(x1, y1, line.ptEnd);
        }

        /// <summary>
        /// The texts are joined with no separator, so a Contains check can match a sentence even
        /// when it is split across several text pieces.
        /// </summary>
        static string Joined(DbElement ele) => string.Concat(ele.Texts.Select(t => t.TextStr));

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void TopLabelLinksToBeamShowsLeaderAndFollows()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            Host.Open(DbElement.EbDb, view);    // opened with the beam on its floor
            // The label starts at (500, 3000), well clear of the beam, so it is not linked until
            // it is moved.
            TopReinStr_B top = Add(view, new TopReinStr_B("2_25", new DbPt(500, 3000), 0, 100));

            // Moving down 2800 leaves the label at (500, 200), just above the beam's upper edge at
            // y = 150 and near the beam's start. The tests expect it to become the start-support
            // label, with RelePl set and no leader.
            top.EleMove(0, -2800);      // dropped above the beam's start
            Assert.Same(beam, top.ReleBeams.Single().ReleEle);
            Assert.True(top.ReleBeams[0].RelePl);
            Assert.Same(top, Rein(beam, view).StReleRein.ReleEle);
            Assert.False(top.ShowLead);
            Assert.Empty(top.Lines);

            // At y = 2200 the label is far from the beam. The leader starts at (0, 150), where the
            // beam's start meets its upper edge, and a small circle is drawn there.
            top.EleMove(0, 2000);       // away from the beam: leader from its start edge
            Assert.True(top.ShowLead);
            AssertPt(0, 150, top.LeadPt);
            AssertPt(0, 150, top.Lines.Single().ptSt);
            Assert.Equal(500, top.Lines[0].ptEnd.X, 1);         // to the middle of the text's foot
            AssertPt(0, 150, top.Circles.Single().CPt);
            // 981.75 is the area of two 25 mm circles: 2 × π × 25² / 4.
            Assert.Equal("纵筋面积：981.75 mm²", Tip(top));

            // The beam moves first, then its cut line is rebuilt, and ReinStrMove carries the
            // linked labels by the same offset. The label goes from y 2200 to 3200 and the leader
            // point from 150 to 1150.
            beam.EleMove(0, 1000);
            view.GFloor.BeamLineCutNew(view.GFloor.GBeams);
            beam.ReinStrMove(0, 1000, view.UniqueId);
            AssertPt(500, 3200, top.ConPts[0]);
            AssertPt(0, 1150, top.LeadPt);
        }

        [Fact]
        public void BottomLabelStacksLinesAndLinks()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            // The empty middle string is expected to be dropped. The two remaining lines are
            // stacked 300 apart at this scale: y -2000 and then -2300.
            BotReinStr_B bot = Add(view, new BotReinStr_B(new List<string> { "6_25 2/4", "", "(-0.050)" }, new DbPt(3000, -2000), 0, 100));

            Assert.Equal(new[] { "6_25 2/4", "(-0.050)" }, bot.Texts.Select(t => t.TextStr));
            AssertPt(3000, -2000, bot.Texts[0].Pt);
            AssertPt(3000, -2300, bot.Texts[1].Pt);
            // 2945.24 is six 25 mm bars: 6 × 490.87.
            Assert.Equal("纵筋面积：2945.24 mm²", Tip(bot));

            // At y = -200 the label sits just under the lower edge at y = -150 and becomes the
            // beam's bottom label, with no leader.
            bot.EleMove(0, 1800);       // dropped under the beam
            Assert.Same(beam, bot.ReleBeam.ReleEle);
            Assert.Same(bot, Rein(beam, view).BotReleRein.ReleEle);
            Assert.False(bot.ShowLead);

            // At y = -2200 the label is away from the beam again, and the leader is drawn to the
            // lower edge at the label's x, (3000, -150).
            bot.EleMove(0, -2000);
            Assert.True(bot.ShowLead);
            AssertPt(3000, -150, bot.LeadPt);
            AssertPt(3000, -150, bot.Lines.Single().ptSt);

            // Blanking every text between select and deselect marks the label as deleted, and no
            // leader line is left, even though ShowLead was on.
            bot.EleBeSel();                 // every text blanked, then deselected with the leader shown
            bot.Texts.ForEach(t => t.TextStr = "");
            bot.EleBeUnSel();
            Assert.True(bot.ifBeDel);
            Assert.Empty(bot.Lines);
        }

        [Fact]
        public void SegmentAndAddedLabelsDrawAndFollowTheBeam()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            // The segment label is centred at the origin, with 1000 on each side and a height of
            // 400. It draws two end ticks from y -150 up to 400, the span line along y = 0 and two
            // short slashes at the ends. Its text sits at y -100.
            SubReinStr_B sub = Add(view, new SubReinStr_B(new List<string> { "KL1" }, new DbPt(0, 0), 0, 1000, 1000, 400, 100));

            Assert.Equal(5, sub.Lines.Count);
            AssertLine(-1000, -150, -1000, 400, sub.Lines[0]);
            AssertLine(1000, -150, 1000, 400, sub.Lines[1]);
            AssertLine(-1000, 0, 1000, 0, sub.Lines[2]);
            AssertLine(-1050, -50, -950, 50, sub.Lines[3]);
            AssertLine(1050, 50, 950, -50, sub.Lines[4]);
            Assert.Equal("KL1", sub.Texts.Single().TextStr);
            AssertPt(0, -100, sub.Texts[0].Pt);
            // Turning a copy by a quarter turn gives an angle of -90 and stands the span line
            // upright, from (0, -1000) to (0, 1000).
            DbElement turned = sub.BackDbEle_r(new DbPt(0, 0), Math.PI / 2);
            Assert.Equal(-90, turned.Ang, 6);
            AssertLine(0, -1000, 0, 1000, turned.Lines[2]);

            // The added-bar label is built through its properties and not through a constructor.
            // Its anchor is (6000, 0), the beam's end, with 500 to the left and 800 to the right.
            AddReinStr_B add = new AddReinStr_B { LeftLong = 500, RightLong = 800, StrH = 400, ViewSc = 100 };
            add.ConPts.Add(new DbPt(6000, 0));
            add.Texts.Add(new DbText { TextStr = "2_22" });
            Add(view, add);
            // The links are set by hand on both sides: on each label and in the beam's SubStrEles
            // and AddStrEles lists. This is what lets ReinStrMove carry them along with the beam.
            sub.ReleBeam = new ExtReleEle(beam, true);
            add.ReleBeam = new ExtReleEle(beam, false);
            Rein(beam, view).SubStrEles.Add(new ExtReleEle(sub, true));
            Rein(beam, view).AddStrEles.Add(new ExtReleEle(add, false));

            beam.EleMove(0, 500);
            beam.ReinStrMove(0, 500, view.UniqueId);
            // After the beam moves up 500, the segment span runs along y = 500. The added-bar span
            // runs from 6000 - 500 to 6000 + 800.
            AssertLine(-1000, 500, 1000, 500, sub.Lines[2]);
            AssertLine(5500, 500, 6800, 500, add.Lines[2]);
            AssertPt(6000, 400, add.Texts[0].Pt);

            // Deleting the added label through the view also removes its entry from the beam's
            // AddStrEles list.
            view.Delete(add);
            Assert.Empty(Rein(beam, view).AddStrEles);
        }

        [Fact]
        public void FocusLabelLeadsToBeamAndItsDeletionRemovesTheBeamsLabels()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            FocusReinStr_B focus = Add(view, new FocusReinStr_B(new List<string> { "KL1(1) 300x600", "_8@100/200(2)", "2_25;4_25" }, new DbPt(2000, 2000), 0, 100));
            // The focus label is linked by hand. EleMove(0, 0) then redraws it without moving it.
            focus.ReleBeams.Add(new ExtReleEle(beam, true));
            Rein(beam, view).FocusReleRein = new ExtReleEle(focus, true);

            focus.EleMove(0, 0);
            // Dou0 holds the x of the leader foot, 2000. The leader drops straight down to the
            // beam axis at (2000, 0), which also becomes the second connection point.
            Assert.Equal(2000, focus.Dou0, 1);
            AssertLine(2000, 2000, 2000, 0, focus.Lines.Single());
            AssertPt(2000, 0, focus.ConPts[1]);
            // The three rows step down 300 apart from y = 2000, so the third row is at 2000 - 2 ×
            // 300 = 1400.
            AssertPt(2000, 1400, focus.Texts[2].Pt);

            TopReinStr_B top = Add(view, new TopReinStr_B("2_25", new DbPt(500, 3000), 0, 100));
            top.EleMove(0, -2800);
            BotReinStr_B bot = Add(view, new BotReinStr_B("4_25", new DbPt(3000, -2000), 0, 100));
            bot.EleMove(0, 1800);
            Assert.Same(top, Rein(beam, view).StReleRein.ReleEle);
            Assert.Same(bot, Rein(beam, view).BotReleRein.ReleEle);

            // Deleting the focus label also deletes the start label and the bottom label on the
            // same beam, and marks all three links inactive.
            focus.EleBeDel();
            Assert.True(top.ifBeDel);
            Assert.True(bot.ifBeDel);
            Assert.False(Rein(beam, view).StReleRein.ifActiv);
            Assert.False(Rein(beam, view).BotReleRein.ifActiv);
            Assert.False(Rein(beam, view).FocusReleRein.ifActiv);
            // The temporary transaction list then holds the beam and both deleted labels, in that
            // order.
            Assert.Equal(new DbElement[] { beam, top, bot }, DbElement.GTempTrans.Eles);
        }

        [Fact]
        public void CalculationSpanLabelStacksItsRows()
        {
            Start(new GuiProject());
            // The calculation label is at 90°. Its rows step 250 along -x, starting 250 ahead of
            // the insertion point: 1250, 1000, 750 and 500.
            CalReinStr_B cal = new CalReinStr_B(new List<string> { "KL1", "2_25", "4_25", "As=982" }, new DbPt(1000, 0), 90, 100);
            cal.Activate();

            AssertPt(1250, 0, cal.Texts[0].Pt);
            AssertPt(1000, 0, cal.Texts[1].Pt);
            AssertPt(750, 0, cal.Texts[2].Pt);
            AssertPt(500, 0, cal.Texts[3].Pt);
            Assert.Equal(0, cal.BackDbEle_r(new DbPt(1000, 0), Math.PI / 2).Ang, 6);     // turned a quarter back
            // Every row gets text type 6, color 2, the label's angle, and IsEnabled false.
            Assert.All(cal.Texts, t => Assert.Equal((6, 2, 90.0, false), (t.TypeIndex, t.ColorIndex, t.Ang, t.IsEnabled)));

            // Unlike the bottom label, the empty row is kept. The third row still lands at 750,
            // one slot after the blank.
            CalReinStr_B blank = new CalReinStr_B(new List<string> { "KL2", "", "4_20" }, new DbPt(1000, 0), 90, 100);
            blank.Activate();
            AssertPt(750, 0, blank.Texts[2].Pt);
        }

        [Fact]
        public void BeamSeatSignMarksTheEndsAndLabelsTheOffset()
        {
            GuiView view = Plan();
            // The offset of -100 is written in metres as "(-0.100)".
            GuiBeam beam = Beam(view, 0, 6000, -100);
            BeamSeatSign_B sign = Add(view, new BeamSeatSign_B(beam.cutLine.ptSt, beam.cutLine.ptEnd, true, true, beam, false, 100));

            Assert.Equal(10, sign.Lines.Count);
            AssertLine(0, 0, 6000, 0, sign.Lines[0]);
            AssertLine(0, 0, 200, 185, sign.Lines[1]);
            AssertLine(0, 0, 200, -185, sign.Lines[2]);
            AssertLine(6000, 0, 5800, 185, sign.Lines[3]);
            AssertLine(6000, 0, 5800, -185, sign.Lines[4]);
            AssertLine(0, -600, 6000, -600, sign.Lines[7]);      // the offset label's span, under the beam
            Assert.Equal(new[] { "300x600", "(-0.100)" }, sign.Texts.Select(t => t.TextStr));
            // The section text is centred under the span at (3000, -700).
            AssertPt(3000, -700, sign.Texts[0].Pt);
        }

        [Fact]
        public void LabelLinksSurviveProjectFile()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            TopReinStr_B top = Add(view, new TopReinStr_B("2_25", new DbPt(500, 3000), 0, 100));
            top.EleMove(0, -2800);
            BotReinStr_B bot = Add(view, new BotReinStr_B("4_25", new DbPt(3000, -2000), 0, 100));
            bot.EleMove(0, 1800);
            // The added-bar label is linked with RelePl false. The reload check below confirms
            // that this flag and the three lengths are read back.
            AddReinStr_B add = new AddReinStr_B { LeftLong = 500, RightLong = 800, StrH = 400, ViewSc = 100 };
            add.ConPts.Add(new DbPt(6000, 0));
            add.Texts.Add(new DbText { TextStr = "2_22" });
            Add(view, add);
            add.ReleBeam = new ExtReleEle(beam, false);
            Rein(beam, view).AddStrEles.Add(new ExtReleEle(add, false));

            string path = Path.GetTempFileName();
            // ProSave and ProLoad go through a temporary file. Start is then given the loaded
            // project, so later lookups resolve against the reloaded elements.
            GuiView.GProject.ProSave(path);
            GuiProject loaded = GuiProject.ProLoad(path);
            File.Delete(path);
            Start(loaded);

            GuiView view2 = loaded.GViews.Single();
            GuiBeam beam2 = view2.GFloor.GBeams.Single();
            TopReinStr_B top2 = view2.GElements.OfType<TopReinStr_B>().Single();
            BotReinStr_B bot2 = view2.GElements.OfType<BotReinStr_B>().Single();
            AddReinStr_B add2 = view2.GElements.OfType<AddReinStr_B>().Single();
            // Links must point to the reloaded instances themselves, so the tests use Assert.Same
            // and not just equal ids.
            Assert.Same(beam2, top2.ReleBeams.Single().ReleEle);
            Assert.Same(beam2, bot2.ReleBeam.ReleEle);
            Assert.Same(beam2, add2.ReleBeam.ReleEle);
            Assert.False(add2.ReleBeam.RelePl);
            BeamReleRein rein = Rein(beam2, view2);
            Assert.Same(top2, rein.StReleRein.ReleEle);
            Assert.Same(bot2, rein.BotReleRein.ReleEle);
            Assert.Same(add2, rein.AddStrEles.Single().ReleEle);
            Assert.Equal((500.0, 800.0, 400.0), (add2.LeftLong, add2.RightLong, add2.StrH));
        }

        [Fact]
        public void SlabBarsDrawBarHooksAndTexts()
        {
            Start(new GuiProject());
            // The bar runs from x 0 to 3000. The left and right lengths extend it to -1000 and
            // 3800, and a 150-long hook drops at each end. All three lines use pen 38.
            SlabTopBar top = new SlabTopBar(new DbPt(0, 0), new DbPt(3000, 0))
            {
                leftLength = 1000, rightLength = 800, leftTextVis = true, rightTextVis = true, rebarText = "_8@200", rebarTextVis = true,
            };
            top.Activate();
            AssertLine(-1000, 0, 3800, 0, top.Lines[0]);
            AssertLine(-1000, 0, -1000, -150, top.Lines[1]);
            AssertLine(3800, 0, 3800, -150, top.Lines[2]);
            Assert.All(top.Lines, l => Assert.Equal(38, l.penIndex));
            Assert.Equal(new[] { "1000", "800", "_8@200" }, top.Texts.Select(t => t.TextStr));
            AssertPt(-1000, -50, top.Texts[0].Pt);
            // 251 is the area per metre of 8 mm bars at 200 spacing: 50.27 × 1000 / 200 ≈ 251.3.
            Assert.Equal("选中板筋面积251", Tip(top));
            // The left length text, tagged 1, is edited to "1.5". The test expects leftLength to
            // stay at 1000 after EleTextBeEdit.
            top.Texts.First(t => t.Tag == 1).TextStr = "1.5";
            top.EleTextBeEdit();
            Assert.Equal(1000, top.leftLength);

            // The vertical bottom bar, from 0 to 4000, has one line with pen 39. Its text sits at
            // x -100 and y 2500, which is the bar's middle plus rebarLoc of 500. The text is
            // turned to -90.
            SlabBotBar bot = new SlabBotBar(new DbPt(0, 0), new DbPt(0, 4000)) { rebarText = "10@100", rebarTextVis = true, rebarLoc = 500, rebarVerLoc = 100 };
            bot.Activate();
            Assert.Equal(39, bot.Lines.Single().penIndex);
            AssertPt(-100, 2500, bot.Texts.Single().Pt);
            Assert.Equal(-90, bot.Texts[0].Ang, 6);
            Assert.Equal("选中板筋面积785", Tip(bot));
            Assert.Equal(251.3, GFunc.SlabBarAs("_8@200"), 1);
            // 785.4 is 10 mm bars at 100 spacing: 78.54 × 1000 / 100.
            Assert.Equal(785.4, GFunc.SlabBarAs("10@100"), 1);

            SlabReinBar rein = new SlabReinBar(new DbPt(0, 0), new DbPt(2000, 0));
            rein.Activate();
            AssertLine(0, 43, 2000, 43, rein.Lines[0]);
            AssertLine(0, -43, 2000, -43, rein.Lines[1]);
        }

        [Fact]
        public void RebarNoteAndSlabNotes()
        {
            GuiView view = Plan();
            List<DbPt> rect = new List<DbPt> { new DbPt(0, 0), new DbPt(4000, 0), new DbPt(4000, 3000), new DbPt(0, 3000) };
            // The note is drawn on a 4000 × 3000 rectangle: four edge lines, then a leader from
            // the top edge's middle (2000, 3000) to the text at (2120, 3200).
            RebarNote note = new RebarNote(rect, "_10@150");
            note.Activate();
            Assert.Equal(6, note.Lines.Count);
            AssertLine(2000, 3000, 2120, 3200, note.Lines[4]);       // leader from the top edge's middle
            Assert.Equal("_10@150", note.Texts.Single().TextStr);
            AssertPt(2120, 3200, note.Texts[0].Pt);
            // Mirroring about the y axis moves the leader foot to (-2000, 3000). The leader still
            // rises to the right, to (-1880, 3200).
            RebarNote copy = Assert.IsType<RebarNote>(note.BackDbEle_m(new DbLine(new DbPt(0, 0), new DbPt(0, 1))));
            Assert.Equal("_10@150", copy.TextStr);
            AssertLine(-2000, 3000, -1880, 3200, copy.Lines[4]);
            RebarNote low = new RebarNote(rect, "_10@150") { IfTop = false };
            // The mirrored copy keeps IfTop false.
            Assert.False(Assert.IsType<RebarNote>(low.BackDbEle_m(new DbLine(new DbPt(0, 0), new DbPt(0, 1)))).IfTop);

            SlabRebarAnno anno = new SlabRebarAnno(new DbPt(0, 0), new DbPt(8000, 0)) { TextScaleIndex = 3 };
            anno.Activate();
            Assert.Equal("附注：", anno.Texts[0].TextStr);
            // The notes are joined into one string, and only chosen sentences are checked.
            string notes = Joined(anno);
            Assert.Contains("3.现浇板部分：除特殊注明外，现浇楼板钢筋采用双层双向，板顶板底通长布置，板面钢筋_8@200,板底钢筋_8@200。", notes);
            Assert.Contains("5.板在端部支座的锚固构造", notes);

            // The end point given is (3000, 4000), but the text line starts at (2000, 4000). The
            // text line is expected to run to 4000, a length of 2000.
            SlabParDescrip par = new SlabParDescrip(rect, new DbPt(2000, 4000), new DbPt(3000, 4000)) { TextScaleIndex = 3 };
            par.Activate();
            AssertLine(2000, 3000, 2000, 4000, par.Lines[4]);         // leader up from the nearest edge
            AssertLine(2000, 4000, 4000, 4000, par.Lines[5]);         // stretched to the 2000 minimum
            Assert.Equal(new[] { "此区域钢筋采用", "双层双向通长布置，板面钢筋_8@200,板底钢筋_8@200" }, par.Texts.Select(t => t.TextStr));
            // The two description rows get vertical alignments 2 and 1.
            Assert.Equal((2, 1), (par.Texts[0].VerAlign, par.Texts[1].VerAlign));

            view.GElements.AddRange(new DbElement[] { note, par });
            // The view is drawn once before saving; the test then checks that both slab elements
            // reload with their types and note text.
            Host.Draw(view, 100, 100).Dispose();
            string path = Path.GetTempFileName();
            GuiView.GProject.ProSave(path);
            GuiProject loaded = GuiProject.ProLoad(path);
            File.Delete(path);
            Assert.Equal("_10@150", Assert.IsType<RebarNote>(loaded.GViews[0].GElements[0]).TextStr);
            Assert.IsType<SlabParDescrip>(loaded.GViews[0].GElements[1]);
        }

        [Fact]
        public void CalculationAxisRigidAndJoints()
        {
            GuiProject project = new GuiProject();
            EBDB db = Start(project);
            GuiFloor floor = new GuiFloor();
            project.GFloors.Add(floor);
            // A standard view and one natural floor are set up so that UpDateNatuViews can run
            // before the calculation view is opened.
            GuiView stan = new GuiView(floor, 100) { VNum = 1 };
            project.GStanViews.Add(stan);
            project.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(1, 1, "1F"));
            project.UpDateNatuViews();
            GuiColumnType colType = new GuiColumnType(1, 600, 600, 0, 0, 0, 0, 0, 0, 0, 0);
            // The column's start and end are both at the origin, so ReCalJoint has one point to
            // project onto the axis.
            GuiColumn col = new GuiColumn(colType, new DbPt(0, 0), new DbPt(0, 0), 0, true, 0, 0, floor.UniqueId, floor.UniqueId);
            col.Activate();
            floor.GColumns.Add(col);
            GuiView calc = new GuiView(floor, 100);
            project.GViews.Add(calc);
            Host.Open(db, calc);

            GuiCalAxis axis = Add(calc, new GuiCalAxis(new DbPt(-1000, 100), new DbPt(7000, 100)));
            Assert.Equal(62, axis.Lines.Single().penIndex);
            // ReCalJoint moves the column's calculation point onto the axis at y = 100. VisJoint
            // then adds one joint element, drawn as a circle at that point.
            GFunc.ReCalJoint(db, calc);
            AssertPt(0, 100, col.CalPtSt);
            GFunc.VisJoint(db);
            CalCenter joint = calc.GElements.OfType<CalCenter>().Single();
            AssertPt(0, 100, joint.Circles.Single().CPt);

            // Moving the axis to y = 300 also moves the column's calculation point and the joint's
            // connection point.
            axis.EleMove(0, 200);           // joints follow the axis (ReCalJoint, RegenJoint)
            AssertPt(0, 300, col.CalPtSt);
            AssertPt(0, 300, joint.ConPts[0]);

            // The column is added to the calculation view before GetRigid, so that the rigid line
            // from -200 to 200 inside the 600-wide column can be matched to it.
            calc.GElements.Add(col);
            GuiCalRigid rigid = Add(calc, new GuiCalRigid(new DbPt(-200, 0), new DbPt(200, 0)));
            GFunc.GetRigid(calc);
            Assert.Same(rigid.Lines[0], col.CalRigid);
            // At x 800 to 1200 the rigid line lies outside the column, and the column's rigid link
            // is cleared.
            rigid.EleMove(1000, 0);         // out of the column
            Assert.Null(col.CalRigid);

            SlabCalText text = new SlabCalText("q=3.5", new DbPt(1000, 0), 30, 6, 1, 2);
            text.Activate();
            // A quarter turn adds 90 to the 30° angle, giving 120. Mirroring about the x axis
            // negates it, giving -30.
            Assert.Equal(120, text.BackDbEle_r(new DbPt(0, 0), Math.PI / 2).Ang, 6);
            Assert.Equal(-30, text.BackDbEle_m(new DbLine(new DbPt(0, 0), new DbPt(1, 0))).Ang, 6);
            SlabCalText textCopy = (SlabCalText)text.EleCopy();
            Assert.Equal((6, 1, 2), (textCopy.TypeIndex, textCopy.HorAlign, textCopy.VerAlign));
            // A text of a single space scaled by 10 leaves the copy with no texts.
            Assert.Empty(new SlabCalText(" ", new DbPt(0, 0), 0).BackDbEle_s(10, 0).Texts);
        }

        [Fact]
        public void CalculationFileRoundTrip()
        {
            Start(new GuiProject());
            SlabCal cal = new SlabCal { Con = "C30", Rebar = "HRB400" };
            cal.Tops.Add(new TopPlateCal(new DbLine(new DbPt(0, 0), new DbPt(3000, 0))));
            // The top plate's Texts are plain strings, while the bottom plate's Texts are DbText
            // objects; the read-back checks treat each kind accordingly.
            cal.Tops[0].Texts[0] = "251";
            cal.Tops[0].Texts[1] = "335";
            cal.Bots.Add(new BotPlateCal());
            cal.Bots[0].Texts[1].TextStr = "B1";
            cal.CalTexts.Add(new DbText(new DbPt(5, 6), 0, 6, "q=3.5"));
            string path = Path.GetTempFileName();

            cal.CalSave(path);
            SlabCal read = new SlabCal(path);
            File.Delete(path);

            // CalPath reads back as "xxxx" whatever path was used to save.
            Assert.Equal(("xxxx", "C30", "HRB400"), (read.CalPath, read.Con, read.Rebar));
            Assert.Equal(new[] { "251", "335" }, read.Tops.Single().Texts);
            AssertLine(0, 0, 3000, 0, read.Tops[0].Line);
            // The bottom text that was never set reads back as "0".
            Assert.Equal(new[] { "0", "B1" }, read.Bots.Single().Texts.Select(t => t.TextStr));
            Assert.Equal("q=3.5", read.CalTexts.Single().TextStr);
            AssertPt(5, 6, read.CalTexts[0].Pt);

            string bad = Path.GetTempFileName();     // a calculation without its concrete: the save fails, the file is not left open
            // A calculation with no concrete grade throws ArgumentNullException while saving.
            // Opening the file with FileShare.None afterwards only succeeds if no handle was left
            // open by the failed save.
            Assert.Throws<ArgumentNullException>(() => new SlabCal { Rebar = "HRB400" }.CalSave(bad));
            using (new FileStream(bad, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            File.Delete(bad);
        }

        [Fact]
        public void DesignTables()
        {
            Start(new GuiProject());
            // Table values for the given grades: steel yield, concrete compressive and tensile
            // strengths, relative compression zone depth, steel modulus, and structural-steel
            // strength at a 20 thickness.
            Assert.Equal(360, GStr.fy("HRB400"));
            Assert.Equal(14.3, GStr.fc("C30"));
            Assert.Equal(1.43, GStr.ft("C30"));
            Assert.Equal(0.518, GStr.ksib("C30", "HRB400"));
            // For C55 the value is compared to four decimal places, while the other values are
            // compared exactly.
            Assert.Equal(0.5085, GStr.ksib("C55", "HRB400"), 4);
            Assert.Equal(2.0e5, GStr.Es("HRB400"));
            Assert.Equal(295, GStr.SteelDStr.f("Q345", 20));
        }

        // ---------------------------------------------------------------- rules and branches

        [Theory]
        [InlineData("2_25+2_22", "纵筋面积：1742.01 mm²")]
        [InlineData("6_25 4/2", "纵筋面积：2945.24 mm²")]
        [InlineData("6_25 4/3", "字符解析失败!")]
        [InlineData("2C25", "字符解析失败!")]
        public void TopLabelTipParsesBarStrings(string bars, string tip)
        {
            // Only the tip text is checked, so the label is not added to any view.
            Start(new GuiProject());
            // "2_25+2_22" is 981.75 + 2 × 380.13 = 1742.01. In "6_25 4/2" the row counts add up to
            // the six bars and in "4/3" they do not; the test expects only the first to parse.
            TopReinStr_B top = new TopReinStr_B(bars, new DbPt(0, 0), 0, 100);
            Assert.Equal(tip, Tip(top));
        }

        [Fact]
        public void BottomLabelTipTakesTheFirstLineThatParses()
        {
            Start(new GuiProject());
            BotReinStr_B bot = new BotReinStr_B(new List<string> { "N4_12", "4_25", "2_20" }, new DbPt(0, 0), 0, 100);
            // The first line is expected not to parse, and the tip takes the second line: 4 ×
            // 490.87 = 1963.50.
            Assert.Equal("纵筋面积：1963.50 mm²", Tip(bot));
        }

        [Fact]
        public void TopLabelSidesFollowReadingDirectionOfReversedBeam()
        {
            GuiView view = Plan();
            // The beam is drawn from 6000 to 0. The label near x = 6000 is at the beam's start, so
            // it becomes the start label even though it is on the right of the plan.
            GuiBeam beam = Beam(view, 6000, 0);     // drawn right to left: its start is at x = 6000
            TopReinStr_B top = Add(view, new TopReinStr_B("2_25", new DbPt(5500, 3000), 0, 100));

            top.EleMove(0, -2800);
            Assert.True(top.ReleBeams.Single().RelePl);
            Assert.Same(top, Rein(beam, view).StReleRein.ReleEle);
            top.EleMove(0, 2000);
            AssertPt(6000, 150, top.LeadPt);        // the upper edge, at the beam's start
        }

        [Fact]
        public void TopLabelAtAJointLinksBothBeamsAndDeletionFreesThem()
        {
            GuiView view = Plan();
            GuiBeam left = Beam(view, 0, 6000);
            GuiBeam right = Beam(view, 6000, 12000);
            // Linking the left beam's end to the right beam makes x = 6000 a joint between the two
            // beams.
            left.SetLinkBeam(false, new ExtReleEle(right, true));
            TopReinStr_B top = Add(view, new TopReinStr_B("4_25", new DbPt(5500, 3000), 0, 100));

            // Dropped at (5500, 200), near the joint, the label links both beams. It becomes the
            // left beam's end label and the right beam's start label.
            top.EleMove(0, -2800);
            Assert.Equal(new DbElement[] { left, right }, top.ReleBeams.Select(r => r.ReleEle));
            Assert.Same(top, Rein(left, view).EndReleRein.ReleEle);
            Assert.Same(top, Rein(right, view).StReleRein.ReleEle);

            TopReinStr_B second = Add(view, new TopReinStr_B("2_25", new DbPt(5600, 3000), 0, 100));
            // The second label lands near the same joint. Because the joint is already taken, it
            // gets no links at all.
            second.EleMove(0, -2800);               // the joint is taken by a label lying over the beam
            Assert.Empty(second.ReleBeams);

            // Deleting the joint label deactivates both of the beam links it held.
            top.EleBeDel();
            Assert.False(Rein(left, view).EndReleRein.ifActiv);
            Assert.False(Rein(right, view).StReleRein.ifActiv);

            // beam sections split by a hole: a support label links the start of every section
            view = Plan();
            GuiBeam s1 = Beam(view, 0, 6000), s2 = Beam(view, 6000, 12000);
            // These flags are set on the two sections, together with a focus label that covers
            // both. The test then expects a single support label to become the start label of each
            // section.
            s1.shareStr6_2 = "1"; s2.shareStr5_2 = "1";
            FocusReinStr_B f = Add(view, new FocusReinStr_B(new List<string> { "KL1(2) 300x600" }, new DbPt(3000, 2000), 0, 100));
            f.ReleBeams.Add(new ExtReleEle(new List<DbElement> { s1, s2 }, true));
            Rein(s1, view).FocusReleRein = new ExtReleEle(f, true);
            Rein(s2, view).FocusReleRein = new ExtReleEle(f, true);
            TopReinStr_B hs = Add(view, new TopReinStr_B("2_25", new DbPt(500, 3000), 0, 100));
            hs.EleMove(0, -2800);
            Assert.Same(hs, Rein(s1, view).StReleRein.ReleEle);
            Assert.Same(hs, Rein(s2, view).StReleRein.ReleEle);

            // one label, one support: not also the unlinked beam rising from the joint
            view = Plan();
            GuiBeam l = Beam(view, 0, 6000);
            // A second beam rises from the joint at (6000, 0). It is not linked to the first beam,
            // and it is added by hand the same way Beam does it.
            GuiBeam up = new GuiBeam(GuiView.GProject.GBeamTypes[0], new DbPt(6000, 0), new DbPt(6000, 6000), 1, 0, 0, 0, 0, view.GFloor.UniqueId);
            view.GFloor.GBeams.Add(up);
            up.Activate();
            view.GFloor.BeamLineCutNew(view.GFloor.GBeams);
            DbElement.EbDb.UIReDraw(true);
            TopReinStr_B one = Add(view, new TopReinStr_B("4_25", new DbPt(5900, 3000), 0, 100));
            one.EleMove(0, -2800);
            // The label near the joint links only the horizontal beam. Neither end of the rising
            // beam gets a link.
            Assert.Same(l, one.ReleBeams.Single().ReleEle);
            Assert.False(Rein(up, view).StReleRein.ifActiv || Rein(up, view).EndReleRein.ifActiv);
        }

        [Fact]
        public void ThroughBarLabelLinksToSpanAndLeadsToItsMiddle()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            // The extra constructor argument marks a through-bar label.
            TopReinStr_B through = Add(view, new TopReinStr_B("2_25", new DbPt(2500, 3000), 0, 100, true));

            through.EleMove(0, -2850);              // its larger text sits on the beam's upper edge
            Assert.Same(through, Rein(beam, view).MidReleRein.ReleEle);
            Assert.Same(beam, through.ReleBeams.Single().ReleEle);
            Assert.False(through.ShowLead);

            through.EleMove(0, 2000);
            Assert.True(through.ShowLead);
            // Pulled away, the through-bar leader goes to the middle of the span on the upper
            // edge, (3000, 150), not to an end.
            AssertPt(3000, 150, through.LeadPt);

            // Deleting the label clears the beam's middle link.
            through.EleBeDel();
            Assert.False(Rein(beam, view).MidReleRein.ifActiv);
        }

        [Fact]
        public void SegmentLabelRedrawsOnItsParametersAndLeavesOnlyItsOwnLinkWhenDeleted()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            SubReinStr_B a = Add(view, new SubReinStr_B(new List<string> { "KL1" }, new DbPt(0, 0), 0, 1000, 1000, 400, 100));
            SubReinStr_B b = Add(view, new SubReinStr_B(new List<string> { "KL2" }, new DbPt(6000, 0), 0, 1000, 1000, 400, 100));
            foreach (SubReinStr_B s in new[] { a, b })
            {
                s.ReleBeam = new ExtReleEle(beam, true);
                Rein(beam, view).SubStrEles.Add(new ExtReleEle(s, true));
            }

            // Setting a parameter's value redraws the label at once: the left tick moves from
            // -1000 to -500.
            a.DoubleParams[0].Value = 500;
            AssertLine(-500, -150, -500, 400, a.Lines[0]);

            MemoryStream stream = new MemoryStream();
            // DataSave writes the type name first and then the data. The test reads the name
            // itself, so DataLoad starts just after it.
            a.DataSave(new BinaryWriter(stream));
            stream.Position = 0;
            BinaryReader reader = new BinaryReader(stream);
            Assert.Equal(typeof(SubReinStr_B).ToString(), reader.ReadString());
            SubReinStr_B copy = new SubReinStr_B();
            copy.DataLoad(reader);
            Assert.Equal(new[] { 500.0, 1000, 400 }, copy.DoubleParams.Select(d => d.Value));
            // Loaded parameters point back to the new label as their owner.
            Assert.Same(copy, copy.DoubleParams[2].Owner);

            // Deleting one segment label removes only its own entry from SubStrEles.
            a.EleBeDel();
            Assert.Same(b, Rein(beam, view).SubStrEles.Single().ReleEle);
        }

        [Fact]
        public void FocusLabelBeyondTheBeamBendsItsLeaderToTheBeamEnd()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            FocusReinStr_B focus = Add(view, new FocusReinStr_B(new List<string> { "KL1(1) 300x600", "_8@100/200(2)", "2_25;4_25" }, new DbPt(8000, 2000), 0, 100));
            focus.ReleBeams.Add(new ExtReleEle(beam, true));

            // Deselecting recounts the rows into Int0 and sets the flags the test checks. It also
            // rebuilds the leader.
            focus.EleBeUnSel();             // rows counted, leader recalculated
            Assert.Equal(3, focus.Int0);
            Assert.True(focus.Bl2 && focus.Bl4 && !focus.Bl3);
            Assert.Equal(3, focus.Lines.Count);
            // The label at x 8000 is past the beam's end at 6000. The leader drops to y 1050, runs
            // back to 5850 (150 inside the end) and then drops to the beam axis.
            AssertLine(8000, 2000, 8000, 1050, focus.Lines[0]);
            AssertLine(8000, 1050, 5850, 1050, focus.Lines[1]);
            AssertLine(5850, 1050, 5850, 0, focus.Lines[2]);
            AssertPt(5850, 0, focus.Circles.Single().CPt);

            FocusReinStr_B orphan = Add(view, new FocusReinStr_B(new List<string> { "KL2(1) 300x600" }, new DbPt(2000, 2000), 0, 100));
            // The link has a fresh id that matches no beam. Moving the label must still move its
            // connection point by 100.
            orphan.ReleBeams.Add(new ExtReleEle { ifActiv = true, ReleUid = Guid.NewGuid().ToString() });   // its beam is gone
            orphan.EleMove(100, 0);
            AssertPt(2100, 2000, orphan.ConPts[0]);
        }

        [Fact]
        public void FocusLabelOverBeamSectionsFindsTheirEndsAfterProjectFile()
        {
            GuiView view = Plan();
            GuiBeam left = Beam(view, 0, 6000);
            GuiBeam right = Beam(view, 6000, 12000);
            FocusReinStr_B focus = Add(view, new FocusReinStr_B(new List<string> { "KL1(2) 300x600" }, new DbPt(2000, 2000), 0, 100));
            // One link holds both beam sections. After the project is reloaded, this link must
            // resolve to both reloaded beams, in floor order.
            focus.ReleBeams.Add(new ExtReleEle(new List<DbElement> { left, right }, true));

            string path = Path.GetTempFileName();
            GuiView.GProject.ProSave(path);
            GuiProject loaded = GuiProject.ProLoad(path);
            File.Delete(path);
            Start(loaded);
            Host.Open(DbElement.EbDb, loaded.GViews[0]);

            FocusReinStr_B focus2 = loaded.GViews[0].GElements.OfType<FocusReinStr_B>().Single();
            Assert.Equal(loaded.GFloors[0].GBeams.Cast<DbElement>(), focus2.ReleBeams.Single().ReleEles);
            // GetBeamComPt(true) gives the far start of the first section, and GetBeamComPt(false)
            // the far end of the last one: 0 and 12000.
            AssertPt(0, 0, focus2.GetBeamComPt(true));
            AssertPt(12000, 0, focus2.GetBeamComPt(false));
        }

        [Theory]
        [InlineData(true, true, "3.现浇板部分：除特殊注明外，现浇楼板钢筋采用双层双向，板顶板底通长布置，板面钢筋_8@200,板底钢筋_10@150。")]
        [InlineData(true, false, "且未注明的板底钢筋均为_10@150。")]
        [InlineData(false, true, "2.除特殊注明外，图中楼板钢筋均为双层双向，板顶板底通长布置，板面钢筋_8@200,板底钢筋_10@150")]
        [InlineData(false, false, "2.除特殊注明外，现浇楼板板面钢筋采用分离式布置，画出但未标注的板顶钢筋为分离式配筋，且未注明的板顶钢筋均为_8@200；")]
        public void SlabNotesFollowPrecastAndFullLengthChoices(bool pre, bool fullLength, string expected)
        {
            Start(new GuiProject());
            // slabBot is set so that each chosen sentence shows the bottom-bar text; the top bar
            // stays at _8@200.
            SlabRebarAnno anno = new SlabRebarAnno(new DbPt(0, 0), new DbPt(8000, 0)) { TextScaleIndex = 3, slabBot = "_10@150" };
            anno.IfPre = pre;
            anno.ifFullLength = fullLength;
            anno.Activate();
            Assert.Contains(expected, Joined(anno));
        }

        [Theory]
        [InlineData(true, false, false, SteelGrade.Num3, "此区域钢筋采用分离式布置，图中画出但未注明板面钢筋为#8@200,未注明板底钢筋采用#8@200双向通长布置")]
        [InlineData(true, true, true, SteelGrade.Num2, "此区域配筋详xxx")]
        [InlineData(false, false, true, SteelGrade.Num2, "此区域配筋详xxx")]
        public void SlabRegionDescriptionFollowsItsChoices(bool desRebar, bool custom, bool fullLength, SteelGrade grade, string text)
        {
            Start(new GuiProject());
            List<DbPt> rect = new List<DbPt> { new DbPt(0, 0), new DbPt(4000, 0), new DbPt(4000, 3000), new DbPt(0, 3000) };
            // The leader end points are at (3000, 4000) and (4000, 4000). Each case checks the
            // whole joined text for its combination of flags and steel grade.
            SlabParDescrip par = new SlabParDescrip(rect, new DbPt(3000, 4000), new DbPt(4000, 4000))
            {
                TextScaleIndex = 3, ifDesRebar = desRebar, ifCusDes = custom, ifFullLength = fullLength, stlGrade = grade,
            };
            par.Activate();
            Assert.Equal(text, Joined(par));
        }

        [Fact]
        public void SlabTopBarWithCutEndsAndStrengthenedBars()
        {
            Start(new GuiProject());
            // A cut left end with a bar text of _12@99 uses pen 57 for the bar. It draws two arcs,
            // ending at 150 below and 150 above the bar end, in place of the hook, and no length
            // text.
            SlabTopBar bar = new SlabTopBar(new DbPt(0, 0), new DbPt(3000, 0)) { leftLength = 1000, leftTextVis = true, leftCut = true, rebarText = "_12@99", rebarTextVis = true };
            bar.Activate();
            Assert.Equal(57, bar.Lines[0].penIndex);
            Assert.True(bar.Lines[1].ifArc && bar.Lines[2].ifArc);     // break arcs instead of the hook, no length text
            AssertPt(-1000, -150, bar.Lines[1].ptEnd);
            AssertPt(-1000, 150, bar.Lines[2].ptEnd);
            Assert.Equal("_12@99", bar.Texts.Single().TextStr);
            // The bar text's color index is expected to map to pure red.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), DbElement.GTextColor[bar.Texts[0].ColorIndex].Color.ToArgb());
        }

        [Theory]
        [InlineData(true, true, 0, 5, 0)]
        [InlineData(true, false, 0, 3, 0)]
        [InlineData(false, false, 50, 6, 2)]
        public void BeamSeatSignHooksAndOffsetLabel(bool stLink, bool endLink, int offset, int lines, int texts)
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000, offset);
            BeamSeatSign_B sign = Add(view, new BeamSeatSign_B(beam.cutLine.ptSt, beam.cutLine.ptEnd, stLink, endLink, beam, false, 100));
            Assert.Equal((lines, texts), (sign.Lines.Count, sign.Texts.Count));
        }

        [Fact]
        public void BeamSeatSignForConstructionReinforcementUsesItsPen()
        {
            GuiView view = Plan();
            GuiBeam beam = Beam(view, 0, 6000);
            BeamSeatSign_B sign = Add(view, new BeamSeatSign_B(beam.cutLine.ptSt, beam.cutLine.ptEnd, true, false, beam, true, 100));
            // With the last flag true, every line uses pen 35.
            Assert.All(sign.Lines, l => Assert.Equal(35, l.penIndex));
        }

        [Fact]
        public void CalculationJointOfAColumnBetweenTwoPointsDrawsBothEnds()
        {
            Start(new GuiProject());
            // For a joint between two points, circles of diameters 50 and 100 are drawn, joined by
            // a line. MaxRange is half the 800 spacing.
            CalCenter joint = new CalCenter(new DbPt(0, 0), new DbPt(0, 800));
            joint.Activate();
            Assert.Equal(new[] { 50.0, 100.0 }, joint.Circles.Select(c => c.Dia));
            AssertLine(0, 0, 0, 800, joint.Lines.Single());
            Assert.Equal(400, joint.EleArea.MaxRange);
        }

        [Theory]
        [InlineData("Q345", 16, 305)]
        [InlineData("Q345", 50, 290)]
        [InlineData("Q235", 45, 200)]
        [InlineData("Q460", 120, 0)]
        public void SteelStrengthByThickness(string steel, double t, double f)
        {
            Start(new GuiProject());
            // The strength drops as the thickness grows: 305 at 16 and 290 at 50 for Q345. Q460 at
            // 120 gives 0.
            Assert.Equal(f, GStr.SteelDStr.f(steel, t));
        }

        [Theory]
        [InlineData("C50", "HRB500", 0.482)]
        [InlineData("C60", "HRB400", 0.499)]
        [InlineData("C80", "HPB300", 0.518)]
        public void RelativeCompressionZoneByConcreteAndRebar(string con, string rebar, double ksib)
        {
            Start(new GuiProject());
            // These values are compared exactly, with no rounding.
            Assert.Equal(ksib, GStr.ksib(con, rebar));
        }
    }
}
