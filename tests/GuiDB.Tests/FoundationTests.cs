/*
 * Exercises foundation elements in the GuiDB model: most tests build a fresh project and plan view
 * through Start, add elements with Activate then AddElement, run the matching GFunc cut routine,
 * and measure the resulting plan lines by pen index and summed length. Foot, Raft and Slab wrap
 * that add-and-cut sequence. Square builds square regions whose Z can slope linearly, and Area,
 * Len and In turn regions and lines into numbers to assert on. Cut routines receive DbElement.EbDb
 * rather than the database returned by Host.Start, so every test calls Host.Start before cutting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyvaZa;
using EBCore;
using GuiDB.Example;
using SyteNix;
using Xunit;

namespace GuiDB.Tests
{
    /// <summary>
    /// Foundations (footings, strips, pits, rafts), detail cutting, post-pour belts, the floor level table,
    /// the error upload and the region operations they rest on.
    /// </summary>
    public class FoundationTests
    {
        /// <summary>
        /// Builds a one-floor project with one plan view at scale argument 100 and opens it, so
        /// AddElement and the cut routines have a live project to work in; each call starts from a
        /// new GuiProject, so tests do not see each other's elements.
        /// </summary>
        private static GuiView Start()
        {
            GuiProject project = new GuiProject();
            EBDB db = Host.Start(project);
            GuiFloor floor = new GuiFloor();
            project.GFloors.Add(floor);
            GuiView view = new GuiView(floor, 100);
            project.GViews.Add(view);
            Host.Open(db, view);
            return view;
        }

        /// <summary>
        /// Adds a 3000x3000 single footing centred on (x, y) and cuts it against what is already in
        /// the view; the order Activate, AddElement, cut is kept so the footing has lines and is in
        /// the view before the cut looks for neighbours.
        /// </summary>
        private static GuiSingleBase Foot(GuiView v, double x, double y, int h = 300, double level = 0, double slope = 90)
        {
            GuiSingleBase b = new GuiSingleBase(new DbPt(x, y), 3000, 3000, h, level, slope, 0);
            b.Activate();
            v.AddElement(b);
            GFunc.CutSingleBaseAndOthers(DbElement.EbDb, b);
            return b;
        }

        /// <summary>
        /// Adds a rectangular raft from its four corners in counter-clockwise order and cuts it
        /// like the command does.
        /// </summary>
        private static GuiBasePlate Raft(GuiView v, double x0, double y0, double x1, double y1)
        {
            GuiBasePlate r = new GuiBasePlate();
            r.ConPts.AddRange(new[] { new DbPt(x0, y0), new DbPt(x1, y0), new DbPt(x1, y1), new DbPt(x0, y1) });
            r.Activate();
            v.AddElement(r);
            GFunc.CutBasePlateAndOthers(DbElement.EbDb, r);
            return r;
        }

        /// <summary>
        /// Adds a 10000x6000 slab at the origin on the view's floor; it is not cut, because the
        /// post-pour belt tests only clip to its outline.
        /// </summary>
        private static GuiPlate Slab(GuiView v)
        {
            List<DbPt> pts = new List<DbPt> { new DbPt(0, 0), new DbPt(10000, 0), new DbPt(10000, 6000), new DbPt(0, 6000) };
            GuiPlate slab = new GuiPlate(new GuiPlateType(120), GFunc.LinesPoly(pts, 9), 0, false, v.GFloor.UniqueId);
            slab.Activate();
            v.AddElement(slab);
            return slab;
        }

        /// <summary>
        /// Each corner's Z is z plus slope times its X distance from the square's centre: Square(0,
        /// 0, 10, 0, 1) gives Z from -5 at X=0 to 5 at X=10.
        /// </summary>
        private static DbRegion Square(double x, double y, double size, double z = 0, double slope = 0)
        {
            List<DbPt> pts = new List<DbPt> { new DbPt(x, y), new DbPt(x + size, y), new DbPt(x + size, y + size), new DbPt(x, y + size) };
            foreach (DbPt pt in pts) pt.Z = z + slope * (pt.X - x - size / 2);
            return GMath.GetRegionOfPolygon(pts);
        }

        /// <summary>
        /// A null region counts as area 0, so asserts on empty cut results still compare numbers;
        /// the area is summed over every loop from the start points of its lines.
        /// </summary>
        private static double Area(DbRegion reg) => reg == null ? 0 : reg.Loops.Sum(l => GMath.CalPolygonArea(l.Lines.Select(x => x.ptSt).ToList()));

        // length in plan
        private static double Len(IEnumerable<DbLine> lines) => lines.Sum(l => Math.Sqrt(Math.Pow(l.ptEnd.X - l.ptSt.X, 2) + Math.Pow(l.ptEnd.Y - l.ptSt.Y, 2)));

        /// <summary>
        /// Tests a point against a box with a 0.01 tolerance on every side, so points lying exactly
        /// on a box edge count as inside.
        /// </summary>
        private static bool In(DbPt pt, double x0, double y0, double x1, double y1) => pt.X >= x0 - 0.01 && pt.X <= x1 + 0.01 && pt.Y >= y0 - 0.01 && pt.Y <= y1 + 0.01;

        #region jobs

        [Fact]
        public void SingleBase_SameLevelOverlap_KeepsOuterOutline()
        {
            GuiView v = Start();
            // Footings centred at x=0 and x=2000 span -1500..1500 and 500..3500, so they overlap
            // by 1000 and their union is 5000 by 3000.
            GuiSingleBase b1 = Foot(v, 0, 0), b2 = Foot(v, 2000, 0);

            Assert.Equal("1阶独基_3000x3000x300", b1.Name);
            List<DbLine> all = b1.Lines.Concat(b2.Lines).ToList();
            // 2 * (5000 + 3000) = 16000; any line left inside the overlap would push the total
            // above that.
            Assert.Equal(16000, Len(all), 3); // perimeter of the 5000x3000 union
            // The box stops 1 short of the union's edges, so only midpoints of lines strictly
            // inside the union are caught.
            Assert.DoesNotContain(all, l => In(l.ptMid, -1499, -1499, 3499, 1499));
        }

        [Fact]
        public void StripBase_CrossingStrips_KeepOuterOutline()
        {
            GuiView v = Start();
            // Strip a covers y -750..750 along x 0..6000, and strip b covers x 2250..3750 along y
            // -3000..3000; they cross in a 1500x1500 square.
            GuiStripBase a = new GuiStripBase(new DbPt(0, 0), new DbPt(6000, 0), 1500, 300, 0, 90);
            GuiStripBase b = new GuiStripBase(new DbPt(3000, -3000), new DbPt(3000, 3000), 1500, 300, 0, 90);
            foreach (GuiStripBase s in new[] { a, b })
            {
                s.Activate();
                v.AddElement(s);
                GFunc.CutStripBaseAndOthers(DbElement.EbDb, s);
            }

            Assert.Equal("条形独基_1500x300", a.Name);
            List<DbLine> all = a.Lines.Concat(b.Lines).ToList();
            // The outline of a plus shape has the same length as its bounding box perimeter: 2 *
            // (6000 + 6000) = 24000.
            Assert.Equal(24000, Len(all), 3); // perimeter of the cross
            // A line with both ends inside the crossing square would be a leftover edge of one
            // strip drawn across the other.
            Assert.DoesNotContain(all, l => In(l.ptSt, 2250, -750, 3750, 750) && In(l.ptEnd, 2250, -750, 3750, 750));
        }

        /// <summary>
        /// A 1200x1200 pit 300 thick at -1.5 m, turned by ang degrees, in a raft, cut as the command does.
        /// </summary>
        private static GuiBasePit PitInRaft(double ang)
        {
            GuiView v = Start();
            Raft(v, -5000, -5000, 5000, 5000);
            // A pit added after the raft exists, so the pit cut sees the raft around it.
            GuiBasePit pit = new GuiBasePit(new DbPt(0, 0), 1200, 1200, 300, -1.5, 90, 300, ang);
            pit.Activate();
            v.AddElement(pit);
            GFunc.CutBasePitAndOthers(DbElement.EbDb, pit);
            return pit;
        }

        [Fact]
        public void BasePit_InRaft_DashedBottomSolidEdgeAndBreakLine()
        {
            GuiBasePit pit = PitInRaft(0);

            Assert.Equal("集水坑300厚_1200x1200", pit.Name);
            List<DbLine> bottom = pit.Lines.Where(l => l.penIndex == 49).ToList();
            // The bottom square is 1200 plus 300 on each side, so 1800 per edge, and its Z is 300
            // below the -1500 level, at -1800.
            Assert.Equal(4 * 1800, Len(bottom), 3); // pit + 300 on each side, under the pit slab
            Assert.All(bottom, l => Assert.Equal(-1800, l.ptSt.Z, 3));
            // The four 1200 edges of the pit itself are checked in pen 9, and pen 11 lines must
            // also be present.
            Assert.Equal(4 * 1200, Len(pit.Lines.Where(l => l.penIndex == 9)), 3);
            Assert.Contains(pit.Lines, l => l.penIndex == 11);
        }

        [Fact]
        public void BasePlate_ThickerRaft_DrawsItsBottomUnderTheThinner()
        {
            GuiView v = Start();
            GuiBasePlate r1 = Raft(v, 0, 0, 10000, 10000);
            GuiBasePlate r2 = Raft(v, 10000, 0, 20000, 10000);
            // The thickness is changed after both rafts were cut, and no cut routine is called
            // again before the assertions.
            r2.Thickness = 1000;

            Assert.Equal("筏板1000厚", r2.Name);
            Assert.Equal(40000, Len(r1.Lines), 3);
            // r1 keeps all four 10000 edges, while r2's pen 9 lines are 40000 minus the shared
            // 10000 edge.
            Assert.Equal(30000, Len(r2.Lines.Where(l => l.penIndex == 9)), 3); // the shared edge is drawn by r1 only
            List<DbLine> bottom = r2.Lines.Where(l => l.penIndex == 49).ToList();
            // Each edge of r2's bottom is 10000 + 2 * 300 = 10600, and its left side sits at 10000
            // - 300 = 9700, under r1.
            Assert.Equal(4 * 10600, Len(bottom), 3); // bottom widened by DisOffset 300
            Assert.Equal(9700, bottom.Min(l => Math.Min(l.ptSt.X, l.ptEnd.X)), 3);
        }

        [Fact]
        public void Detail_HigherBeamTrimsDetail_HigherDetailDashesBeam()
        {
            GuiView v = Start();
            GuiDetSec sec = new GuiDetSec { Name = "D1" };
            // The section is 600 wide and 500 deep; its drawn outline is the rectangle from (0,0)
            // to (600,-500) in pen 9.
            sec.ptsU.AddRange(new[] { new DbPt(0, 0), new DbPt(600, 0) });
            sec.ptsD.AddRange(new[] { new DbPt(0, -500), new DbPt(600, -500) });
            sec.Lines.AddRange(GFunc.LinesPoly(new List<DbPt> { new DbPt(0, 0), new DbPt(600, 0), new DbPt(600, -500), new DbPt(0, -500) }, 9));
            // The detail runs 6000 along x at level -100 at both ends.
            GuiDetail det = new GuiDetail(sec, new DbPt(0, 0), new DbPt(6000, 0), -100, -100, v.GFloor.UniqueId);
            det.Activate();
            v.AddElement(det);
            double before = Len(det.Lines);
            // A 300-wide beam at x=3000 crosses the detail at right angles, with zero end offsets,
            // so it is above the detail's -100 level.
            GuiBeam beam = new GuiBeam(new GuiBeamType(1, 300, 600, 0, 0, 0, 0), new DbPt(3000, -3000), new DbPt(3000, 3000), 1, 0, 0, 0, 0, v.GFloor.UniqueId);
            beam.Activate();
            v.AddElement(beam);
            v.GFloor.BeamLineCut(new List<GuiBeam> { beam });

            GFunc.CutGDetailAndOthers(DbElement.EbDb, v.GFloor, det);
            // 25200 matches four 6000 lengthwise lines plus two 600 end lines.
            Assert.Equal(25200, before, 3);
            Assert.Equal(before - 4 * 300, Len(det.Lines), 3); // 4 lengthwise lines lose the beam width

            // Dropping both beam ends by 300 puts the beam below the detail, so the beam is now
            // the element drawn differently where the two cross.
            beam.stOffset = beam.endOffset = -300;
            v.GFloor.BeamLineCut(new List<GuiBeam> { beam });
            // Both beam edges are 600 long in pen 5, the width of the detail they pass under.
            Assert.Equal(2 * 600, Len(beam.Lines.Where(l => l.penIndex == 5)), 3); // both sides under the detail
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PostPourBelt_ClippedToSlab_HatchedAndAdded(bool belt1)
        {
            GuiView v = Start();
            Slab(v);
            PostPourBelt belt = new PostPourBelt();
            // The belt's centreline at x=5000 runs from y=-1000 to 7000, beyond both slab edges at
            // y=0 and 6000.
            belt.ConPts.Add(new DbPt(5000, -1000));
            belt.ConPts.Add(new DbPt(5000, 7000));
            belt.Activate();
            if (belt1) GFunc.PostBelt1(belt, v);
            else GFunc.PostBelt(belt, v);

            List<DbPt> pts = Assert.Single(belt.AllPts);
            // The belt is 800 wide around its centreline, 4600 to 5400, and clipped to the slab's
            // y range 0 to 6000.
            Assert.Equal(new[] { 4600.0, 5400 }, pts.Select(p => Math.Round(p.X, 3)).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 0.0, 6000 }, pts.Select(p => Math.Round(p.Y, 3)).Distinct().OrderBy(x => x));
            Assert.Single(belt.Hatchs);
            // The clipped rectangle's perimeter is 2 * (800 + 6000) = 13600.
            Assert.Equal(2 * (800 + 6000), Len(belt.Lines), 3);
            Assert.All(belt.Lines, l => Assert.Equal(65, l.penIndex));
            Assert.Contains(belt, v.GElements);

            // bent inside the slab's outline beyond it: clipped all the same
            PostPourBelt bent = new PostPourBelt();
            // Three points on the same vertical line at x=2000, the last two beyond the slab's top
            // edge.
            bent.ConPts.Add(new DbPt(2000, -1000));
            bent.ConPts.Add(new DbPt(2000, 6000));
            bent.ConPts.Add(new DbPt(2000, 8000));
            bent.Activate();
            if (belt1) GFunc.PostBelt1(bent, v);
            else GFunc.PostBelt(bent, v);
            List<DbPt> bentPts = Assert.Single(bent.AllPts);
            Assert.Equal(new[] { 1600.0, 2400 }, bentPts.Select(p => Math.Round(p.X, 3)).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 0.0, 6000 }, bentPts.Select(p => Math.Round(p.Y, 3)).Distinct().OrderBy(x => x));
        }

        [Fact]
        public void FloorLevelTable_RowsFromNaturalFloors()
        {
            GuiProject p = new GuiProject();
            EBDB db = Host.Start(p);
            GuiFloor floor = new GuiFloor();
            p.GFloors.Add(floor);
            GuiView stan = new GuiView(floor, 100) { VSort = ViewSort.StanView, VNum = 1 };
            p.GStanViews.Add(stan);
            // Floor bottoms -1500, 3000 and 6000 with heights 4500, 3000 and 3000, so each bottom
            // plus height equals the next bottom, and the top is 6000 + 3000 = 9000.
            p.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(1, 1, "1F") { FlBotLev = -1500, FlHeight = 4500 });
            p.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(2, 1, "2F") { FlBotLev = 3000, FlHeight = 3000 });
            p.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(3, 1, "3F") { FlBotLev = 6000, FlHeight = 3000 });
            p.UpDateNatuViews();
            Host.Open(db, stan);
            // A beam carrying "30" on the floor; the table later shows C30 three times.
            floor.GBeams.Add(new GuiBeam { shareStr1_2 = "30" });

            FFLTblCom table = GFunc.FloorLevelTable(db, new DbPt(0, 0), new[] { false, false, false, true, false, false });

            // Three floors give four rows, the last one for the level 9.000 on top of the third
            // floor.
            Assert.Equal(4, table.RowNum);
            // Collects the texts of one column by tag, skipping the heading text, and for tag 2
            // skipping two texts.
            string Col(int tag) => string.Join(",", table.TblTexts.Where(t => t.Tag == tag).Skip(tag == 2 ? 2 : 1).Select(t => t.TextStr));
            Assert.Equal("1,2,3,4", Col(1));
            Assert.Equal("-1.500,3.000,6.000,9.000", Col(2));
            Assert.Equal("4500,3000,3000", Col(3));
            table.Activate();
            Assert.Equal(3, table.Texts.Count(t => t.TextStr == "C30"));
            // Row 4 must be drawn higher in Y than row 1, so the table reads from the top down.
            Assert.True(table.Texts.Single(t => t.TextStr == "4").Pt.Y > table.Texts.Single(t => t.TextStr == "1").Pt.Y); // roof on top
        }

        [Fact]
        public void UploadErrorFiles_SavesProjectIntoStore()
        {
            GuiView v = Start();
            Foot(v, 0, 0);
            // A fresh temporary folder per run keeps the cos, soft and project folders of this
            // test apart from any other.
            string dir = Path.Combine(Path.GetTempPath(), "guidb_t6_" + Guid.NewGuid().ToString("N"));
            // EBDB.SoftPath is static, so its value is kept here and put back in finally for the
            // tests that follow.
            string soft = EBDB.SoftPath;
            try
            {
                // The upload store is redirected by this environment variable to a folder inside
                // the temporary directory.
                Environment.SetEnvironmentVariable("GUIDB_COS_DIR", Path.Combine(dir, "cos"));
                EBDB.SoftPath = Directory.CreateDirectory(Path.Combine(dir, "soft")).FullName;
                string pro = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "pro")).FullName, "a");
                // The project path decides where the error report is written: the path without .eb
                // followed by [ProData].
                DbElement.EbDb.GProject.ProPath = pro + ".eb";

                GFunc.UploadErrorFiles(DbElement.EbDb, Path.Combine(dir, "cal"), CalSoft.YJK, "note1", new InvalidOperationException("boom"));

                // 上传的文件：当前工程另存的 Error.eb 与错误报告
                GuiSingleBase loaded = Assert.IsType<GuiSingleBase>(Assert.Single(GuiProject.ProLoad(EBDB.SoftPath + "\\Error.eb").GViews[0].GElements));
                Assert.Equal("1阶独基_3000x3000x300", loaded.Name);
                // The report holds the note on its first line and the exception text on its
                // second.
                string[] report = File.ReadAllLines(pro + "[ProData]\\error.txt");
                Assert.Equal("note1", report[0]);
                Assert.Contains("boom", report[1]);
            }
            finally
            {
                EBDB.SoftPath = soft;
                // Clearing the variable and deleting the folder run even when an assertion fails.
                Environment.SetEnvironmentVariable("GUIDB_COS_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Regions_SquareOperations()
        {
            Host.Start(new GuiProject());
            DbRegion a = Square(0, 0, 10);

            // 100 minus the 5x5 corner overlap = 75.
            Assert.Equal(75, Area(GMath.GetSubtractRegion(a, Square(5, 5, 5))), 6);
            // 100 + 100 - 25 overlap = 175.
            Assert.Equal(175, Area(GMath.GetAddRegion(new List<DbRegion> { a, Square(5, 5, 10) })), 6);
            Assert.Equal(25, Area(GMath.GetOverlapRegion(a, Square(5, 5, 10))), 6);
            Assert.True(GMath.IfTwoRegionCross(a, Square(5, 5, 10)));
            // Squares that share only the edge x=10 have no area in common, so they must not count
            // as crossing.
            Assert.False(GMath.IfTwoRegionCross(a, Square(10, 0, 5))); // edges touching only
            List<DbRegion> halves = GMath.LineCutRegion(a, new DbLine(new DbPt(3, -5), new DbPt(3, 20), 9));
            // The line x=3 cuts the 10x10 square into 3x10 and 7x10 pieces, returned left first.
            Assert.Equal(new[] { 30.0, 70 }, halves.Select(r => Math.Round(Area(r), 6))); // left, right of the line

            // a sloped base over a parallel sloped raft surface lower down: the overlap is cut away
            List<DbRegion> cut = new List<DbRegion>();
            DbRegion solid = null;
            // The base's Z runs -5..5 and the raft surface, starting at x=5, runs -100..-90 with
            // the same slope; their plan overlap is x 5..10 by y 0..10, area 50.
            GFunc.CutBasePlateOutReg(Square(0, 0, 10, 0, 1), -5, 5, Square(5, 0, 10, -95, 1), ref cut, ref solid);
            Assert.Equal(50, cut.Sum(Area), 6);
        }

        #endregion

        #region rules

        [Theory]
        [InlineData(1, "1阶独基_3000x3000x300", 3)]
        [InlineData(2, "2阶独基_3000x3000x300_1500x1500x300", 8)]
        public void SingleBase_Steps_OnlyOneStepFootingsAreCut(int num, string name, int lines)
        {
            GuiView v = Start();
            Foot(v, 2000, 0);
            DbPt pt = new DbPt(0, 0);
            // One step with slope 90, or two steps where the second is 1500x1500x300 on top of the
            // first.
            GuiSingleBase b = num == 1 ? new GuiSingleBase(pt, 3000, 3000, 300, 0, 90, 0)
                : new GuiSingleBase(pt, 3000, 3000, 300, 1500, 1500, 300, 0, 0);
            b.Activate();
            v.AddElement(b);
            GFunc.CutSingleBaseAndOthers(DbElement.EbDb, b);

            Assert.Equal(name, b.Name);
            // The one-step footing is cut by its neighbour into three lines, while the two-step
            // footing keeps both squares' 4 + 4 edges.
            Assert.Equal(lines, b.Lines.Count);
        }

        [Theory]
        [InlineData(0.5, 300, 45, 7, 0)]  // top above the raft: whole outline in pen 7
        [InlineData(0, 1000, 45, 49, 4)] // under the raft: dashed bottom, slope lines up to the raft bottom
        public void SingleBase_AgainstRaft(double level, int h, double slope, int pen, int slopeLines)
        {
            GuiView v = Start();
            Raft(v, -5000, -5000, 5000, 5000);
            GuiSingleBase b = Foot(v, 0, 0, h, level, slope);

            // Every line of the footing must use the same pen: 7 when its top is above the raft,
            // 49 when it is below.
            Assert.All(b.Lines, l => Assert.Equal(pen, l.penIndex));
            // Lines whose ends differ in Z by more than 1 are the slope lines; there are none in
            // the first case and four in the second.
            Assert.Equal(slopeLines, b.Lines.Count(l => Math.Abs(l.ptSt.Z - l.ptEnd.Z) > 1));
        }

        [Fact]
        public void SingleBase_MoveAwayOrDelete_RestoresNeighbour()
        {
            GuiView v = Start();
            GuiSingleBase b1 = Foot(v, 0, 0), b2 = Foot(v, 2000, 0);

            b2.EleMove(10000, 0);
            // Moved 10000 away, b1 is a full 3000x3000 outline again: 12000.
            Assert.Equal(12000, Len(b1.Lines), 3);
            b2.EleMove(-10000, 0);
            // Back in overlap, b1 draws 9000: its 3000 left edge plus full top and bottom edges,
            // leaving 16000 - 9000 = 7000 for b2.
            Assert.Equal(9000, Len(b1.Lines), 3);
            v.Delete(b2);
            Assert.Equal(12000, Len(b1.Lines), 3);
        }

        [Fact]
        public void RecutBaseAll_CutsEveryBase()
        {
            GuiView v = Start();
            GuiSingleBase b1 = Foot(v, 0, 0), b2 = Foot(v, 2000, 0);
            // Both footings are activated again before the recut, and the total after RecutBaseAll
            // must again be the 16000 union outline.
            b1.Activate();
            b2.Activate();

            GFunc.RecutBaseAll(DbElement.EbDb, v.GElements);
            Assert.Equal(16000, Len(b1.Lines.Concat(b2.Lines)), 3);
        }

        [Theory]
        [InlineData(5, -100, 0, 50, 0, 0)] // other surface lower: the overlap is cut away
        [InlineData(5, 0, 0, 0, 1, 0)]     // same level: joined
        [InlineData(5, 100, 0, 0, 0, 0)]   // other surface higher: kept
        [InlineData(10, 0, 0, 0, 0, 1)]    // same level, edges touching
        [InlineData(10, -100, 0, 0, 0, 0)]
        [InlineData(0, 0, 1, 50, 0, 0)]    // sloped, crossing at x=5: the half where it is lower is cut
        public void CutTwoBaseRegs_ByLevels(double x, double z, double slope, double cutArea, int add, int add2)
        {
            Host.Start(new GuiProject());
            List<DbRegion> cut = new List<DbRegion>(), adds = new List<DbRegion>(), adds2 = new List<DbRegion>();

            // The first square is flat at level 0; the second varies in offset, level and slope.
            GFunc.CutTwoBaseRegs(Square(0, 0, 10), 0, 0, Square(x, 0, 10, z, slope), ref cut, ref adds, ref adds2);

            Assert.Equal(cutArea, cut.Sum(Area), 6);
            Assert.Equal(add, adds.Count);
            Assert.Equal(add2, adds2.Count);
            // In the sloped case the second surface's Z is x - 5, lower than 0 only for x < 5, so
            // the cut region must stay at x <= 5.
            if (slope != 0) Assert.All(cut[0].Loops[0].Lines, l => Assert.True(l.ptSt.X <= 5.000001));
        }

        [Theory]
        [InlineData(500, 1000, 6000, 0)] // overlapping: the outline of the union
        [InlineData(250, 500, 4000, 4)]  // inside the other: hidden in pen 50
        public void CutDetSecUnit_Overlaps(double at, double size, double visible, int hidden)
        {
            GuiView v = Start();
            GuiDetSecUnit[] units = { new GuiDetSecUnit(), new GuiDetSecUnit() };
            units[0].ConPts.AddRange(new[] { new DbPt(0, 0), new DbPt(1000, 0), new DbPt(1000, 1000), new DbPt(0, 1000) });
            // Overlapping at 500 with size 1000 gives a union 1500 by 1500 with outline 6000; at
            // 250 with size 500 the second unit lies inside the first, whose outline is 4000.
            units[1].ConPts.AddRange(new[] { new DbPt(at, at), new DbPt(at + size, at), new DbPt(at + size, at + size), new DbPt(at, at + size) });
            foreach (GuiDetSecUnit u in units)
            {
                u.Activate();
                v.AddElement(u);
                GFunc.CutDetSecUnitAndOthers(DbElement.EbDb, u);
            }

            List<DbLine> all = units[0].Lines.Concat(units[1].Lines).ToList();
            Assert.Equal(visible, Len(all.Where(l => l.penIndex == 9)), 3);
            Assert.Equal(hidden, all.Count(l => l.penIndex == 50));
            units[1].EleMove(5000, 0);
            // With the other unit 5000 away, the first unit's outline is its full 4 * 1000.
            Assert.Equal(4000, Len(units[0].Lines), 3);     // the unit left behind is whole again
            units[1].EleMove(-5000, 0);
            Assert.Equal(visible, Len(units.SelectMany(u => u.Lines).Where(l => l.penIndex == 9)), 3);

            GuiDetSecUnit empty = new GuiDetSecUnit();      // no corners, no lines: it crosses at the origin and cuts nothing
            empty.Activate();
            v.AddElement(empty);
            // Recutting with an empty unit in the view must leave the visible length as it was.
            GFunc.CutDetSecUnit(DbElement.EbDb, units[0]);
            Assert.Equal(visible, Len(units.SelectMany(u => u.Lines).Where(l => l.penIndex == 9)), 3);
            v.Delete(units[1]);
            Assert.Equal(4000, Len(units[0].Lines), 3);
            // After deleting the second unit, the first is whole again and has no pen 50 lines
            // left.
            Assert.DoesNotContain(units[0].Lines, l => l.penIndex == 50);
        }

        [Fact]
        public void FoundationElements_RoundTripThroughView()
        {
            GuiView v = Start();
            Raft(v, 0, 0, 10000, 10000);
            Foot(v, 2000, 2000, 1000);
            GuiStripBase strip = new GuiStripBase(new DbPt(5000, 0), new DbPt(5000, 10000), 1500, 300, 0, 90);
            GuiBasePit pit = new GuiBasePit(new DbPt(8000, 8000), 1200, 1200, 300, -1.5, 90, 300, 30);
            PostPourBelt belt = new PostPourBelt { Name = "HJD1" };
            belt.ConPts.AddRange(new[] { new DbPt(0, 5000), new DbPt(10000, 5000) });
            GuiDetSecUnit unit = new GuiDetSecUnit();
            // A three-point unit, which is not a closed rectangle, still has to survive the round
            // trip.
            unit.ConPts.AddRange(new[] { new DbPt(0, 0), new DbPt(100, 0), new DbPt(100, 100) });
            FFLTblCom table = new FFLTblCom(new DbPt(0, -1000), 1, new List<DbText> { new DbText(new DbPt(), 0, 3, "层号", xlayer: 1) },
                new[] { true }, new List<string> { "C30" }, new List<string>(), new List<string>(), new List<string>(), new List<string>(), new List<string>());
            foreach (DbElement e in new DbElement[] { strip, pit, belt, unit, table })
            {
                e.Activate();
                v.AddElement(e);
            }
            // Elements sit in the view in the order raft, footing, strip, pit, belt, unit, table,
            // which the indices below depend on.
            GFunc.RecutBaseAll(DbElement.EbDb, v.GElements);

            MemoryStream ms = new MemoryStream();
            // Writes the view to memory and reads it back into a new view from position 0.
            v.DataSave(new BinaryWriter(ms));
            ms.Position = 0;
            GuiView loaded = new GuiView();
            loaded.DataLoad(new BinaryReader(ms));

            Assert.Equal(v.GElements.Count, loaded.GElements.Count);
            for (int i = 0; i < v.GElements.Count; i++)
            {
                DbElement a = v.GElements[i], b = loaded.GElements[i];
                Assert.Equal(a.GetType(), b.GetType());
                // Only plan X and Y of the control points are compared, not Z.
                Assert.Equal(a.ConPts.Select(p => (p.X, p.Y)), b.ConPts.Select(p => (p.X, p.Y)));
                Assert.Equal(Len(a.Lines), Len(b.Lines), 3);
            }
            // The raft's region must come back with its four edges.
            Assert.Equal(4, ((GuiBasePlate)loaded.GElements[0])._reg.Loops[0].Lines.Count);
            Assert.Equal(belt.AllPts[0].Count, ((PostPourBelt)loaded.GElements[4]).AllPts[0].Count);
            Assert.Equal(new[] { "HJD1", pit.Name }, new[] { ((PostPourBelt)loaded.GElements[4]).Name, ((GuiBasePit)loaded.GElements[3]).Name });
            // The loaded table is activated before its lines are compared with those of the table
            // that was saved.
            loaded.GElements[6].Activate();
            Assert.Equal(Len(table.Lines), Len(loaded.GElements[6].Lines), 3);
        }

        [Fact]
        public void BasePit_Rotated_BottomTurnsWithThePit()
        {
            GuiBasePit pit = PitInRaft(45);

            List<DbLine> bottom = pit.Lines.Where(l => l.penIndex == 49).ToList();
            Assert.Equal(4 * 1800, Len(bottom), 3);
            // Turned 45 degrees, the 1800 bottom square becomes a diamond whose corner lies 900 *
            // sqrt(2) from the centre on the x axis.
            Assert.Equal(900 * Math.Sqrt(2), bottom.Max(l => l.ptSt.X), 3); // a diamond, like the pit edge
        }

        [Fact]
        public void UploadErrorFiles_SameErrorTwice_UploadsOnce()
        {
            Start();
            string dir = Path.Combine(Path.GetTempPath(), "guidb_t6_" + Guid.NewGuid().ToString("N"));
            string soft = EBDB.SoftPath;
            try
            {
                Environment.SetEnvironmentVariable("GUIDB_COS_DIR", Path.Combine(dir, "cos"));
                EBDB.SoftPath = Directory.CreateDirectory(Path.Combine(dir, "soft")).FullName;
                DbElement.EbDb.GProject.ProPath = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "pro")).FullName, "a.eb");
                Exception e = new InvalidOperationException("boom");

                // The same note and the same exception object are uploaded twice.
                GFunc.UploadErrorFiles(DbElement.EbDb, Path.Combine(dir, "cal"), CalSoft.YJK, "same", e);
                GFunc.UploadErrorFiles(DbElement.EbDb, Path.Combine(dir, "cal"), CalSoft.YJK, "same", e);

                // Only one upload folder may appear under cos/ErrorUpload/xxxx, and a file in it
                // must contain the exception text.
                string up = Assert.Single(Directory.GetDirectories(Path.Combine(dir, "cos", "ErrorUpload", "xxxx")));
                Assert.Contains(Directory.GetFiles(up, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("boom"));
            }
            finally
            {
                EBDB.SoftPath = soft;
                Environment.SetEnvironmentVariable("GUIDB_COS_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        #endregion
    }
}
