/*
 * Exercises the model core with xUnit facts. Each test builds a fresh project through NewProject
 * and adds members or drawing elements with the small factory helpers. It then runs one operation,
 * such as save and load, line cutting, view editing, visibility, zoom, drawing, selection,
 * filtering, colour display, natural floor views, seat marks or user tags, and asserts on the
 * geometry, lists and undo records that result. Geometry is compared through Near and HasLine,
 * which allow 0.01 per axis and either line direction, so assertions do not depend on segment
 * order. DbElement.EleUserSels and DbElement.FiltersManage are static and shared between tests,
 * which is why the selection tests clear EleUserSels before selecting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EBCore;
using GuiDB.Example;
using Xunit;

namespace GuiDB.Tests
{
    /// <summary>
    /// The model core: elements, floor, plan view and project file.
    /// </summary>
    public class ModelTests
    {
        // ---------- set-up ----------

        /// <summary>
        /// A project with the four member types, one floor and its active view (1:100).
        /// </summary>
        static GuiProject NewProject(out GuiFloor floor, out GuiView view)
        {
            // Host.Start receives the empty project before any type or floor exists. Host.Open
            // gets the returned EBDB and the view only after both the floor and the view have been
            // added. Tests reach the four member types as index 0 of their lists.
            GuiProject pro = new GuiProject();
            EBDB db = Host.Start(pro);
            pro.GBeamTypes.Add(new GuiBeamType(1, 300, 600, 0, 0, 0, 0));
            // A 400 by 600 column type: a column placed at (1000,1000) is expected to span x
            // 800–1200 and y 700–1300.
            pro.GColumnTypes.Add(new GuiColumnType(1, 400, 600, 0, 0, 0, 0, 0, 0, 0, 0));
            // Wall thickness 200 gives faces 100 either side of the axis, for example y 3100 and
            // 2900 for an axis at y 3000.
            pro.GWallTypes.Add(new GuiWallType(200));
            pro.GPlateTypes.Add(new GuiPlateType(120));
            floor = AddFloor(pro);
            view = AddView(pro, floor, "S03_1");
            Host.Open(db, view);
            return pro;
        }

        /// <summary>
        /// Appends to GFloors, so floors keep their creation order; the save/load test reads the
        /// second one back as GFloors[1].
        /// </summary>
        static GuiFloor AddFloor(GuiProject pro)
        {
            GuiFloor floor = new GuiFloor();
            pro.GFloors.Add(floor);
            return floor;
        }

        static GuiView AddView(GuiProject pro, GuiFloor floor, string name)
        {
            // Views are built at scale 100 with ViewType "S03". Their names are what the save/load
            // test uses to check view order after loading.
            GuiView view = new GuiView(floor, 100) { ViewName = name, ViewType = "S03" };
            pro.GViews.Add(view);
            return view;
        }

        /// <summary>
        /// A concrete beam of the project's first beam type, rigidly joined at both ends, activated.
        /// </summary>
        static GuiBeam Beam(GuiProject pro, GuiFloor floor, double x1, double y1, double x2, double y2, GuiBeamType type = null)
        {
            // A null type falls back to the project's first beam type, the 300 by 600 one. Passing
            // floor.UniqueId ties the beam to that floor. Activate runs before the beam is
            // returned, because every test reads Lines, EleArea or ConPts right away.
            GuiBeam beam = new GuiBeam(type ?? pro.GBeamTypes[0], new DbPt(x1, y1), new DbPt(x2, y2), 1, 0, 0, 2, 2, floor.UniqueId);
            beam.Activate();
            return beam;
        }

        static GuiColumn Column(GuiColumnType type, GuiFloor floor, double x, double y)
        {
            // The same point is passed as both ends, and the floor's UniqueId is passed twice. The
            // copy checks later expect topFlUId to come back equal to that floor.
            GuiColumn col = new GuiColumn(type, new DbPt(x, y), new DbPt(x, y), 0, true, 0, 0, floor.UniqueId, floor.UniqueId);
            col.Activate();
            return col;
        }

        static GuiWall Wall(GuiProject pro, GuiFloor floor, double x1, double y1, double x2, double y2)
        {
            // Wall of the project's first wall type, thickness 200, with the floor's UniqueId
            // given as both its bottom and top floor; the copy check later reads botFlUId.
            GuiWall wall = new GuiWall(pro.GWallTypes[0], new DbPt(x1, y1), new DbPt(x2, y2), 0, 0, floor.UniqueId, floor.UniqueId);
            wall.Activate();
            return wall;
        }

        /// <summary>
        /// A rectangular plate (x0,y0)-(x1,y1), activated.
        /// </summary>
        static GuiPlate Plate(GuiProject pro, GuiFloor floor, double x0, double y0, double x1, double y1)
        {
            // Box supplies the outline in corner order (x0,y0), (x1,y0), (x1,y1), (x0,y1). The
            // plate tests expect plateOutPts to come back in that same order, for example X 0,
            // 4000, 4000, 0.
            List<DbLine> lines = Box(x0, y0, x1, y1);
            GuiPlate plate = new GuiPlate(pro.GPlateTypes[0], lines, 0, false, floor.UniqueId);
            plate.Activate();
            return plate;
        }

        static List<DbLine> Box(double x0, double y0, double x1, double y1)
        {
            // Closed ring of four lines: each line ends where the next begins, and the last
            // returns to (x0,y0).
            return new List<DbLine>
            {
                new DbLine(new DbPt(x0, y0), new DbPt(x1, y0)),
                new DbLine(new DbPt(x1, y0), new DbPt(x1, y1)),
                new DbLine(new DbPt(x1, y1), new DbPt(x0, y1)),
                new DbLine(new DbPt(x0, y1), new DbPt(x0, y0)),
            };
        }

        static GuiLine Line(double x1, double y1, double x2, double y2)
        {
            // Free drawing line, activated so its Lines exist before it is added to a view or
            // selected.
            GuiLine line = new GuiLine(new DbPt(x1, y1), new DbPt(x2, y2));
            line.Activate();
            return line;
        }

        static DbRec Rec(double x0, double y0, double x1, double y1)
        {
            // The rectangle is built from its upper-left corner (x0,y1) and its lower-right corner
            // (x1,y0), assuming x0 < x1 and y0 < y1. It goes through CyvaZa.GMath.GetRecLine
            // before the selection and culling calls receive it.
            DbRec rec = new DbRec(new DbPt(x0, y1), new DbPt(x1, y0));
            CyvaZa.GMath.GetRecLine(rec);
            return rec;
        }

        /// <summary>
        /// Tolerance is 0.01 on each axis separately, so (0.004, 500.009) counts as near (0,500)
        /// but (0.02, 500) does not.
        /// </summary>
        static bool Near(DbPt pt, double x, double y) => Math.Abs(pt.X - x) < 0.01 && Math.Abs(pt.Y - y) < 0.01;

        /// <summary>
        /// Whether a pixel within one of pt is drawn (a line falls on a pixel edge at integer coordinates).
        /// </summary>
        static bool Lit(Bitmap bmp, Point pt)
        {
            // Scans the 3×3 block centred on pt, and any non-black pixel counts as drawn. GetPixel
            // throws for coordinates outside the bitmap, so pt must lie at least one pixel in from
            // every edge.
            for (int x = pt.X - 1; x <= pt.X + 1; x++)
                for (int y = pt.Y - 1; y <= pt.Y + 1; y++)
                    if (bmp.GetPixel(x, y).ToArgb() != Color.Black.ToArgb()) return true;
            return false;
        }

        static bool HasLine(DbElement ele, double x1, double y1, double x2, double y2)
        {
            // Matches a segment in either direction, so a line stored from (x2,y2) to (x1,y1) also
            // satisfies HasLine(ele, x1, y1, x2, y2).
            return ele.Lines.Any(l => (Near(l.ptSt, x1, y1) && Near(l.ptEnd, x2, y2)) || (Near(l.ptSt, x2, y2) && Near(l.ptEnd, x1, y1)));
        }

        // ---------- project file ----------

        [Fact]
        public void ProjectFile_SaveThenLoad_GivesSameFloorsElementsViewsAndStyles()
        {
            // Fills two floors with one beam, column, wall and plate each, so the reload can be
            // checked floor by floor.
            GuiProject pro = NewProject(out GuiFloor fl1, out GuiView v1);
            GuiFloor fl2 = AddFloor(pro);
            GuiView v2 = AddView(pro, fl2, "S03_2");
            foreach (GuiFloor fl in new[] { fl1, fl2 })
            {
                fl.GBeams.Add(Beam(pro, fl, 0, 0, 6000, 0));
                fl.GColumns.Add(Column(pro.GColumnTypes[0], fl, 1000, 1000));
                fl.GWalls.Add(Wall(pro, fl, 0, 3000, 6000, 3000));
                fl.GPlates.Add(Plate(pro, fl, 0, 0, 4000, 3000));
            }
            // Moving only the second floor's beam by (0,500) makes the two floors distinguishable.
            // After loading, floor 2's beam must run from (0,500) to (6000,500).
            fl2.GBeams[0].EleMove(0, 500);
            v1.AddElement(Line(0, 0, 1000, 500));
            GuiCircle circle = new GuiCircle(new DbPt(200, 300), 400);
            circle.Activate();
            v2.AddElement(circle);
            // GetTempFileName creates an empty file, which ProSave then overwrites.
            string path = Path.GetTempFileName();

            pro.ProSave(path);
            GuiProject back = GuiProject.ProLoad(path);

            // GetFloorNum reads the floor count straight from the saved file, without a full load.
            Assert.Equal(2, GuiProject.GetFloorNum(path));
            Assert.Equal(pro.GFloors.Select(f => f.UniqueId), back.GFloors.Select(f => f.UniqueId));
            GuiFloor b2 = back.GFloors[1];
            Assert.True(Near(b2.GBeams[0].ConPts[0], 0, 500) && Near(b2.GBeams[0].ConPts[1], 6000, 500));
            // Assert.Same checks that the loaded beam points at the loaded project's own type
            // object, not at a separate copy of it.
            Assert.Same(back.GBeamTypes[0], b2.GBeams[0].BeamType);
            Assert.Equal(300, b2.GBeams[0].BeamType.B);
            Assert.Same(back.GColumnTypes[0], b2.GColumns[0].ColType);
            Assert.True(Near(b2.GColumns[0].ConPts[0], 1000, 1000));
            Assert.Equal(200, b2.GWalls[0].WallType.B);
            Assert.True(Near(b2.GWalls[0].ConPts[1], 6000, 3000));
            Assert.Equal(120, b2.GPlates[0].PlateType.B);
            Assert.Equal(4, b2.GPlates[0].plateOutPts.Count);
            Assert.Equal(new[] { "S03_1", "S03_2" }, back.GViews.Select(v => v.ViewName));
            // The reloaded second view must refer to the reloaded second floor object itself.
            Assert.Same(b2, back.GViews[1].GFloor);
            GuiLine line = Assert.IsType<GuiLine>(back.GViews[0].GElements.Single());
            Assert.True(Near(line.Lines[0].ptEnd, 1000, 500));
            Assert.Equal(400, Assert.IsType<GuiCircle>(back.GViews[1].GElements.Single()).Dia);
            // The count of line styles in use at save time must equal the count of line styles in
            // the loaded list.
            Assert.Equal(pro.GLineStyleManage_user.GetUseLineStyleList().Count, back.GLineStyleManage_user.LineStyleInfoList.Count);
            Assert.Equal(8, back.GTextStyleManage_user.TextStyleInfoList.Length);

            // 更高版本的文件：不当作空项目读入
            File.WriteAllBytes(path, BitConverter.GetBytes(5).Concat(File.ReadAllBytes(path).Skip(4)).ToArray());
            // The line above keeps every byte after the first four and puts the Int32 5 from
            // BitConverter in their place, so only the leading version field changes. newer starts
            // null, so the assertion holds whether ProLoad returns null or throws.
            GuiProject newer = null;
            Record.Exception(() => newer = GuiProject.ProLoad(path));   // 无界面时消息框抛出
            Assert.Null(newer);
        }

        // ---------- structural members ----------

        [Fact]
        public void Members_Activate_DrawTheirOutlinesAndAreas()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            GuiColumn rect = Column(pro.GColumnTypes[0], fl, 1000, 1000);
            // A column type whose first argument is 3, with 500 in its diameter slot. The test
            // expects it to draw no lines and a single circle of diameter 500.
            GuiColumn round = Column(new GuiColumnType(3, 500, 500, 0, 0, 500, 0, 0, 0, 0, 0), fl, 3000, 3000);
            GuiWall wall = Wall(pro, fl, 0, 3000, 6000, 3000);
            GuiPlate plate = Plate(pro, fl, 0, 0, 4000, 3000);
            GuiStair stair = new GuiStair();
            stair.Lines.AddRange(Box(0, 0, 1200, 3000));
            stair.Activate();
            // Section with upper points (0,0) and (600,0) and one lower point (300,-100). Laid
            // along a 3000-long axis, it is expected to produce five lines.
            GuiDetSec sec = new GuiDetSec { Name = "挑檐" };
            sec.ptsU.AddRange(new[] { new DbPt(0, 0), new DbPt(600, 0) });
            sec.ptsD.Add(new DbPt(300, -100));
            GuiDetail detail = new GuiDetail(sec, new DbPt(0, 5000), new DbPt(3000, 5000), 0, 0, fl.UniqueId);
            detail.Activate();

            Assert.True(HasLine(beam, 0, 150, 6000, 150) && HasLine(beam, 0, -150, 6000, -150));
            // (3000,140) lies within the 150 half-width, so it is inside the beam area. (7000,0)
            // lies past the 6000 end, so it is outside.
            Assert.True(beam.EleArea.IfIn(new DbPt(3000, 140)) && !beam.EleArea.IfIn(new DbPt(7000, 0)));
            Assert.Equal(4, rect.Lines.Count);
            Assert.Equal(800, rect.Lines.Min(l => Math.Min(l.ptSt.X, l.ptEnd.X)), 3);
            Assert.Equal(1200, rect.Lines.Max(l => Math.Max(l.ptSt.X, l.ptEnd.X)), 3);
            Assert.Equal(700, rect.Lines.Min(l => Math.Min(l.ptSt.Y, l.ptEnd.Y)), 3);
            Assert.Equal(1300, rect.Lines.Max(l => Math.Max(l.ptSt.Y, l.ptEnd.Y)), 3);
            Assert.Empty(round.Lines);
            Assert.Equal(500, round.Circles.Single().Dia);
            Assert.True(Near(wall.wallLines[0].ptSt, 0, 3100) && Near(wall.wallLines[1].ptSt, 0, 2900));
            Assert.Equal(new[] { 0.0, 4000, 4000, 0 }, plate.plateOutPts.Select(p => p.X));
            Assert.Equal(new[] { 0.0, 0, 3000, 3000 }, plate.plateOutPts.Select(p => p.Y));
            Assert.True(plate.EleArea.IfIn(new DbPt(2000, 1500)) && !plate.EleArea.IfIn(new DbPt(5000, 1500)));
            Assert.True(stair.EleArea.IfIn(new DbPt(600, 1500)) && !stair.EleArea.IfIn(new DbPt(2500, 1500)));
            Assert.Equal(5, detail.Lines.Count);
            // The section's 600 width is laid off below the axis. The detail is expected to have
            // lines at y 5000 and 4400, an end line from (0,5000) to (0,4400), and a line starting
            // halfway down at (0,4700) drawn with pen 49.
            Assert.True(HasLine(detail, 0, 5000, 3000, 5000) && HasLine(detail, 0, 4400, 3000, 4400) && HasLine(detail, 0, 5000, 0, 4400));
            Assert.Equal(49, detail.Lines.Single(l => Near(l.ptSt, 0, 4700)).penIndex);
            Assert.True(detail.EleArea.IfIn(new DbPt(1500, 4700)) && !detail.EleArea.IfIn(new DbPt(1500, 3000)));

            // Three points (-5000,0), (5000,0) and (0,5000) lie on a circle centred at the origin
            // with radius 5000. Offsetting by half of the 300 width gives side radii 4850 and
            // 5150, which are rounded to 3 places before the comparison.
            GuiBeam arcBeam = new GuiBeam(pro.GBeamTypes[0], new DbPt(-5000, 0), new DbPt(5000, 0), new DbPt(0, 5000), 1, 0, 0, 2, 2, fl.UniqueId);
            arcBeam.Activate();
            Assert.Equal(new[] { 4850.0, 5150.0 }, arcBeam.Lines.Select(l => Math.Round(l.GetArcRadius(), 3)).OrderBy(r => r));
            // copies keep their floors
            Assert.Equal(fl.UniqueId, ((GuiColumn)rect.EleCopy(true)).topFlUId);
            Assert.Equal(fl.UniqueId, ((GuiWall)wall.EleCopy(true)).botFlUId);
            // arc members at other levels: a level change, unless levels are not compared
            GuiBeam arcBeam2 = new GuiBeam(pro.GBeamTypes[0], new DbPt(-5000, 0), new DbPt(5000, 0), new DbPt(0, 5000), 1, 300, 300, 2, 2, fl.UniqueId);
            arcBeam2.Activate();
            Assert.Equal(2, arcBeam.IfRelate(arcBeam2, 50, false, out string change));
            Assert.Equal(0, arcBeam.IfRelate(arcBeam2, 50, true, out change));
            // Arc walls use the same three points and are compared the same way as the arc beams,
            // with the two level values changed from 0,0 to 300,300.
            GuiWall arcWall = new GuiWall(pro.GWallTypes[0], new DbPt(-5000, 0), new DbPt(5000, 0), new DbPt(0, 5000), 0, 0, fl.UniqueId, fl.UniqueId);
            GuiWall arcWall2 = new GuiWall(pro.GWallTypes[0], new DbPt(-5000, 0), new DbPt(5000, 0), new DbPt(0, 5000), 300, 300, fl.UniqueId, fl.UniqueId);
            arcWall.Activate();
            arcWall2.Activate();
            Assert.Equal(2, arcWall.IfRelate(arcWall2, 50, false, out change));
            Assert.Equal(0, arcWall.IfRelate(arcWall2, 50, true, out change));
        }

        // ---------- floor line cutting ----------

        [Fact]
        public void BeamLineCut_TJoint_StopsAtFaceAndGapsTheCrossedSide()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam main = Beam(pro, fl, 0, 0, 6000, 0);
            // The branch starts at the main beam's midpoint (3000,0), which forms a T joint.
            GuiBeam branch = Beam(pro, fl, 3000, 0, 3000, 4000);
            fl.GBeams.Add(main);
            fl.GBeams.Add(branch);

            // BeamLineCut works on the list it is given, so both beams must already be in
            // fl.GBeams. The branch's sides are expected to start at y 150, the main beam's far
            // face. The main beam's +150 side is expected to have a gap from 2850 to 3150, and its
            // -150 side to stay whole.
            fl.BeamLineCut(fl.GBeams);

            Assert.True(HasLine(branch, 2850, 150, 2850, 4000) && HasLine(branch, 3150, 150, 3150, 4000));
            Assert.True(HasLine(main, 0, 150, 2850, 150) && HasLine(main, 3150, 150, 6000, 150));
            Assert.True(HasLine(main, 0, -150, 6000, -150));
            Assert.True(Near(branch.cutLine.ptSt, 3000, 150));
        }

        // ---------- view editing ----------

        [Fact]
        public void ViewEditing_AddFindDelete_KeepsUndoRecords()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            GuiLine line = Line(0, 1000, 1000, 1000);

            // Adding a beam through the view also puts it into the floor's GBeams, as the first
            // assertion checks.
            view.AddElement(beam);
            view.AddElement(line);
            view.Delete(line.UniqueId);

            Assert.Same(beam, fl.GBeams.Single());
            Assert.Same(beam, view.GetElement(beam.UniqueId));
            Assert.Null(view.GetElement(line.UniqueId));
            Assert.Equal(new DbElement[] { beam }, view.GetElements(new GuiBeamFilter()));
            // With true, an element must lie wholly inside the rectangle. With false, crossing it
            // is enough. Rec(500,-500,600,500) only crosses the beam, so it finds nothing under
            // true and finds the beam under false.
            Assert.Equal(new DbElement[] { beam }, view.GetElements(Rec(-500, -500, 6500, 500), true));
            Assert.Empty(view.GetElements(Rec(500, -500, 600, 500), true));
            Assert.Equal(new DbElement[] { beam }, view.GetElements(Rec(500, -500, 600, 500), false));
            // There are three undo records, in call order: adding the beam, adding the line, and
            // deleting the line. Each record's copy holds the element as it stood just before that
            // action. The add record's copy is therefore marked deleted, and the delete record's
            // copy is not.
            Assert.Equal(3, view.Gtrans.Trans.Count);
            Assert.Same(line, view.Gtrans.Trans[1].Eles[0]);
            Assert.True(view.Gtrans.Trans[1].EleCopys[0].ifBeDel);
            Assert.False(view.Gtrans.Trans[2].EleCopys[0].ifBeDel);
            Assert.True(line.ifBeDel);
            line.EleMove(0, 500);       // 记录保留调用时的状态
            Assert.Equal(line.UniqueId, view.Gtrans.Trans[2].EleCopys[0].UniqueId);
            // The record copy still lies at y 1000 while the live line has moved to y 1500, so the
            // copy and the line are separate geometry.
            Assert.True(HasLine(view.Gtrans.Trans[2].EleCopys[0], 0, 1000, 1000, 1000) && HasLine(line, 0, 1500, 1000, 1500));
        }

        // ---------- visibility ----------

        [Fact]
        public void Visibility_HideShowLockByTypeName_AndCulling()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            GuiColumn col = Column(pro.GColumnTypes[0], fl, 1000, 1000);
            GuiLine near = Line(0, 2000, 1000, 2000);
            // This line lies at x 50000, well outside the culling rectangle, so EleVisible leaves
            // it out.
            GuiLine far = Line(50000, 0, 51000, 0);
            view.AddElement(new List<DbElement> { beam, col, near, far });
            List<DbElement> visibles = new List<DbElement>();

            // Hiding and locking go by type name. Locking a column does not remove it from the
            // visible list, but the hidden beam is removed.
            view.HiddenEle("GuiBeam");
            view.LockEle(new List<string> { "GuiColumn" });
            view.EleVisible(Rec(-1000, -1000, 10000, 10000), visibles);

            Assert.Equal(new DbElement[] { col, near }, visibles);
            Assert.True(col.IfBeLock && !near.IfBeLock);
            // ShowEle with a list shows only the named types. Afterwards the column and the line
            // report IfShow false, and only the beam is shown.
            view.ShowEle(new List<string> { "GuiBeam" });
            Assert.True(beam.IfShow && !col.IfShow && !near.IfShow);
            view.ShowAll();
            view.UnLockAll();
            Assert.True(col.IfShow && near.IfShow && !col.IfBeLock);

            GuiDetSec sec = new GuiDetSec { Name = "挑檐" };
            sec.ptsU.AddRange(new[] { new DbPt(0, 0), new DbPt(600, 0) });
            GuiDetail det = new GuiDetail(sec, new DbPt(0, 5000), new DbPt(3000, 5000), 0, 0, fl.UniqueId);
            det.Activate();
            // The detail is added straight to the floor's GDetails, not through the view. ShowEle
            // by name still reaches it and hides the beam.
            fl.GDetails.Add(det);
            view.ShowEle("GuiDetail");
            Assert.True(det.IfShow && !beam.IfShow);
        }

        // ---------- zoom and coordinates ----------

        [Fact]
        public void ViewZoom_OverALine_AndUiDocInverse()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            view.AddElement(Line(0, 0, 1000, 500));

            // GetViewZoom sets MinX..MaxY to the extents of the line, 0,0 to 1000,500.
            view.GetViewZoom();
            view.MoveX_to = 40;
            view.MoveY_to = 300;
            view.Scale_to = 0.25;
            DbPt back = view.UiToDoc(view.DocToUi(new DbPt(1000, 500)));

            Assert.Equal(new[] { 0.0, 0, 1000, 500 }, new[] { view.MinX, view.MinY, view.MaxX, view.MaxY });
            // Worked mapping with scale 0.25, MoveX 40 and MoveY 300: x = 1000·0.25 + 40 = 290,
            // and y = 300 − 500·0.25 = 175. The document y axis is flipped on screen.
            Assert.Equal(new System.Windows.Point(290, 175), view.DocToUi(new DbPt(1000, 500)));
            Assert.True(Near(back, 1000, 500));
        }

        // ---------- drawing ----------

        [Fact]
        public void Drawing_PutsPixelsWhereDocToUiSays()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            view.AddElement(Line(0, 0, 1000, 0));
            view.AddElement(Line(0, 0, 0, 500));

            // The two lines run along the document axes and are drawn into a 200×100 bitmap. Each
            // check point is mapped to pixels through the same DocToUi the drawing is expected to
            // use.
            Bitmap bmp = Host.Draw(view, 200, 100);

            Point onX = view.DocToUi(new DbPt(500, 0), true);
            Point onY = view.DocToUi(new DbPt(0, 250), true);
            // (500,250) lies between the two lines, so no pixel near it should be drawn.
            Point off = view.DocToUi(new DbPt(500, 250), true);
            Assert.True(Lit(bmp, onX) && Lit(bmp, onY));
            Assert.False(Lit(bmp, off));
        }

        // ---------- selection and editing ----------

        [Fact]
        public void Selection_BoxAndFence_ThenMoveRotateMirrorCopy()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiLine inside = Line(0, 0, 1000, 0);
            GuiLine across = Line(500, -500, 500, 2000);
            // EleUserSels is a static list shared by every element, so it is cleared before
            // selecting.
            DbElement.EleUserSels.Clear();

            inside.IfBeBoxSele(Rec(-100, -100, 1100, 100));
            across.IfBeBoxSele(Rec(-100, -100, 1100, 100));
            // Box selection takes only elements wholly inside the rectangle. The vertical line
            // crosses it and is not picked.
            Assert.Equal(new DbElement[] { inside }, DbElement.EleUserSels);
            // Fence selection takes elements that cross the rectangle. It returns non-null for the
            // crossing line, marks it selected and adds it to EleUserSels, giving two entries.
            Assert.NotNull(across.IfBeFenceSele(Rec(-100, -100, 1100, 100)));
            Assert.True(across.IfBeSel);
            Assert.Equal(2, DbElement.EleUserSels.Count);

            inside.EleMove(100, 200);
            Assert.True(HasLine(inside, 100, 200, 1100, 200));
            // Rotating by π/2 about (100,200) turns the segment (100,200)–(1100,200) into
            // (100,200)–(100,1200).
            inside.EleMove_r(new DbPt(100, 200), Math.PI / 2);
            Assert.True(HasLine(inside, 100, 200, 100, 1200));
            // Mirroring about the y axis maps x to −x, giving (−100,200)–(−100,1200).
            inside.EleMove_m(new DbLine(new DbPt(0, 0), new DbPt(0, 1)));
            Assert.True(HasLine(inside, -100, 200, -100, 1200));
            DbElement copy = inside.EleCopy(true);
            Assert.NotEqual(inside.UniqueId, copy.UniqueId);
            Assert.True(HasLine(copy, -100, 200, -100, 1200));

            // an arc detail mirrors its ends and keeps its middle point
            GuiDetSec sec = new GuiDetSec { Name = "挑檐" };
            sec.ptsU.AddRange(new[] { new DbPt(0, 0), new DbPt(600, 0) });
            GuiDetail det = new GuiDetail(sec, new DbPt(-5000, 0), new DbPt(5000, 0), new DbPt(0, 5000), 0, 0, fl.UniqueId);
            det.Activate();
            DbLine axis = new DbLine(new DbPt(0, 10000), new DbPt(1000, 10000));
            // Mirroring about y = 10000 sends (−5000,0) to (−5000,20000), (5000,0) to (5000,20000)
            // and the middle point (0,5000) to (0,15000). The two ends come back swapped, so
            // ConPts[0] is (5000,20000). BackDbEle_m leaves det itself untouched, as the EleMove_m
            // check that follows shows.
            GuiDetail mirrored = (GuiDetail)det.BackDbEle_m(axis);
            Assert.True(Near(mirrored.ConPts[0], 5000, 20000) && Near(mirrored.ConPts[1], -5000, 20000) && Near(mirrored.ConPts[2], 0, 15000));
            det.EleMove_m(axis);
            Assert.True(Near(det.ConPts[0], 5000, 20000) && Near(det.ConPts[2], 0, 15000));
        }

        // ---------- selection filters ----------

        [Fact]
        public void Filters_BeamFilter_TakesBeamRefusesColumn()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            GuiColumn col = Column(pro.GColumnTypes[0], fl, 1000, 1000);
            // FiltersManage is static, so changes made here are seen by every element in later
            // tests.
            GuiFiltersManage filters = DbElement.FiltersManage;

            filters.Add(new GuiBeamFilter());
            filters.Add(new GuiBeamFilter());
            // Adding a second filter of the same type leaves only one in the list.
            Assert.Single(filters.EleSeleFilters);
            Assert.True(filters.EleFilter(beam));
            Assert.False(filters.EleFilter(col));
            filters.Add(new GuiColumnFilter());
            // Reduce removes the beam filter and leaves the column filter, so now columns pass and
            // beams do not.
            filters.Reduce(new GuiBeamFilter());
            Assert.False(filters.EleFilter(beam));
            Assert.True(filters.EleFilter(col));
            filters.Clear();
            Assert.True(filters.EleFilter(beam) && filters.EleFilter(col));

            filters.Add(new GuiBeamFilter());
            filters.Reduce(new GuiBeamFilter());    // none left: all pass
            Assert.True(filters.EleFilter(col));
        }

        // ---------- colour display ----------

        [Fact]
        public void ColorShow_BySectionThenClose()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeamType wide = new GuiBeamType(1, 400, 800, 0, 0, 0, 0);
            pro.GBeamTypes.Add(wide);
            fl.GBeams.Add(Beam(pro, fl, 0, 0, 6000, 0));
            fl.GBeams.Add(Beam(pro, fl, 0, 3000, 6000, 3000, wide));
            fl.GBeams.Add(Beam(pro, fl, 0, 6000, 6000, 6000));

            // ColorShowOpen(3) groups beams by section. Beams of the same type share tempIndex 0,
            // and the wide 400 by 800 type gets 1.
            fl.GColorManege.ColorShowOpen(3);

            Assert.Equal(new[] { 0, 1, 0 }, fl.GBeams.Select(b => b.Hatchs.Single().tempIndex));
            Assert.Equal(new[] { 0f, 6000, 6000, 0 }, fl.GBeams[1].Hatchs[0].Pts.Select(p => p.X));
            // The middle beam lies at y 3000 and is 400 wide. Its hatch points are expected as
            // floats with Y negated: −3200 and −2800.
            Assert.Equal(new[] { -3200f, -3200, -2800, -2800 }, fl.GBeams[1].Hatchs[0].Pts.Select(p => p.Y));
            fl.GColorManege.ColorShowClose();
            Assert.All(fl.GBeams, b => Assert.Empty(b.Hatchs));
            // Closing clears every beam's hatches and resets ColorType to −1.
            Assert.Equal(-1, fl.GColorManege.ColorType);
        }

        // ---------- standard and natural floor views ----------

        [Fact]
        public void NaturalFloors_MakeViewsOfTheirStandardFloor()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            // Standard view number 1. GetStanView finds it by this VNum after it is added to
            // GStanViews.
            GuiView stan = new GuiView(fl, 100) { VSort = ViewSort.StanView, VNum = 1, ViewName = "S03_第 1 标准层" };
            pro.GStanViews.Add(stan);
            fl.GColumns.Add(Column(pro.GColumnTypes[0], fl, 1000, 1000));
            pro.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(1, 1, "1F") { FlHeight = 4200, FlBotLev = 0 });
            pro.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(2, 1, "2F") { FlHeight = 3300, FlBotLev = 4200 });
            // This floor refers to standard number 5, for which GetStanView returns null.
            // UpDateNatuViews is expected to make no view for it, leaving views only for 1F and
            // 2F.
            pro.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(3, 5, "3F") { FlHeight = 3300, FlBotLev = 7500 });

            pro.UpDateNatuViews();

            Assert.Same(stan, pro.GetStanView(1));
            Assert.Null(pro.GetStanView(5));
            Assert.Equal(new[] { "1F", "2F" }, pro.GNatuViews.Select(v => v.ViewName));
            Assert.All(pro.GNatuViews, v => Assert.Same(fl, v.GFloor));
            // The natural views share the standard view's GElements list object rather than
            // holding their own copy.
            Assert.Same(stan.GElements, pro.GNatuViews[1].GElements);
            // Each GLevel is the floor's bottom level plus its height: 0 + 4200 = 4200 and 4200 +
            // 3300 = 7500. The standard view keeps −1.
            Assert.Equal(new[] { 4200, 7500 }, pro.GNatuViews.Select(v => v.GLevel));
            Assert.Equal(new[] { 4200, 3300 }, pro.GNatuViews.Select(v => v.GHeight));
            Assert.Equal(-1, stan.GLevel);
            Assert.Single(pro.GNatuViews[0].GRelaElements);
            Assert.Empty(pro.GNatuViews[1].GRelaElements);
        }

        // ---------- beam seat marks ----------

        [Fact]
        public void BeamSeat_ShowMarksChosenKinds_CloseRemovesThem()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam kl = Beam(pro, fl, 0, 0, 6000, 0);
            GuiBeam l = Beam(pro, fl, 0, 3000, 6000, 3000);
            kl.shareStr12_1 = "KL";
            l.shareStr12_1 = "L";
            fl.GBeams.Add(kl);
            fl.GBeams.Add(l);
            // Line cutting runs before the seat marks are shown, and the seat mark is checked
            // against the cut beam.
            fl.BeamLineCut(fl.GBeams);
            view.AddElement(Line(0, 5000, 100, 5000));

            // Only the first kind flag is set. The test expects a mark for the beam marked "KL"
            // and none for the "L" beam.
            view.ShowBeamSeat(true, false, false, false, false, false, false);

            BeamSeatSign_B mark = view.GElements.OfType<BeamSeatSign_B>().Single();
            Assert.Same(kl, mark.Beam);
            Assert.True(Near(mark.ConPts[0], 0, 0) && Near(mark.ConPts[1], 6000, 0));
            Assert.Equal((int)BeamType.KL, mark.Lines[0].penIndex);
            Assert.Equal(5, mark.Lines.Count);
            view.CloseBeamSeat();
            // CloseBeamSeat removes the seat marks and leaves the ordinary line that was added
            // earlier.
            Assert.IsType<GuiLine>(view.GElements.Single());
        }

        // ---------- user tags ----------

        [Fact]
        public void UserTag_SecondTagAtSameAnchorAppendsText()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            view.AddElement(Line(0, 0, 1000, 500));

            view.AddUserTag(new DbPt(100, 100), "梁超筋", "1");
            view.AddUserTag(new DbPt(100, 100), "柱轴压比", "2");
            view.AddUserTag(new DbPt(100, 100), "梁超筋", "3");
            view.AddUserTag(new DbPt(900, 400), "墙", "4");

            List<UserTag> tags = view.GElements.OfType<UserTag>().ToList();
            Assert.Equal(2, tags.Count);
            Assert.Equal("梁超筋;/**/柱轴压比", tags[0].Texts[0].TextStr);
            Assert.True(Near(tags[0].ConPts[1], 9000, 500));
            // The second tag's ConPts[1] is expected 1100 below the first tag's, at 500 − 1100 =
            // −600.
            Assert.True(Near(tags[1].ConPts[1], 9000, 500 - 1100));

            view.Delete(tags[1]);
            // Once the second tag is deleted, a new tag at its anchor gets fresh text instead of
            // being appended to the deleted one.
            view.AddUserTag(new DbPt(900, 400), "柱", "5");
            Assert.Equal("柱", view.GElements.OfType<UserTag>().Single(t => !t.ifBeDel && Near(t.ConPts[0], 900, 400)).Texts[0].TextStr);
        }

        // ---------- rules and branches the jobs rest on ----------

        [Fact]
        public void ProLoad_Version4_RebindsSeatMarkAndKeepsLabelLinksSingle()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            beam.shareStr12_1 = "KL";
            fl.GBeams.Add(beam);
            fl.BeamLineCut(fl.GBeams);
            SubReinStr_B label = new SubReinStr_B(new List<string> { "2C20" }, new DbPt(500, 500), 0, 1000, 1000, 400, 100);
            // The label and the beam are linked both ways: the label's ReleBeam points at the
            // beam, and the beam's rein list for this view holds the label.
            label.ReleBeam = new ExtReleEle(beam, true);
            label.Activate();
            view.AddElement(label);
            beam.GetBeamReleRein(view.UniqueId).SubStrEles.Add(new ExtReleEle(label, true));
            view.ShowBeamSeat(true, false, false, false, false, false, false);
            string path = Path.GetTempFileName();

            pro.ProSave(path);
            GuiProject back = GuiProject.ProLoad(path);
            // Host.Start is given the loaded project before its links and marks are checked.
            Host.Start(back);

            GuiView bv = back.GViews[0];
            GuiBeam bb = bv.GFloor.GBeams.Single();
            Assert.Same(bb, bv.GElements.OfType<BeamSeatSign_B>().Single().Beam);
            ExtReleEle link = bb.GetBeamReleRein(bv.UniqueId).SubStrEles.Single();
            Assert.Same(bv.GElements.OfType<SubReinStr_B>().Single(), link.ReleEle);
            // All three links must point at objects from the loaded project, not at the objects
            // that were saved.
            Assert.Same(bb, bv.GElements.OfType<SubReinStr_B>().Single().ReleBeam.ReleEle);
        }

        [Fact]
        public void ProSave_LeavesOutDeletedElements()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam kept = Beam(pro, fl, 0, 0, 6000, 0);
            GuiBeam gone = Beam(pro, fl, 0, 3000, 6000, 3000);
            GuiLine line = Line(0, 0, 100, 100);
            view.AddElement(new List<DbElement> { kept, gone, line, Line(0, 0, 200, 200) });
            // Delete takes a list of ids. The deleted objects stay reachable through the undo
            // record even though the file leaves them out.
            view.Delete(new List<string> { gone.UniqueId, line.UniqueId });
            string path = Path.GetTempFileName();

            pro.ProSave(path);
            GuiProject back = GuiProject.ProLoad(path);

            Assert.Equal(kept.UniqueId, back.GFloors[0].GBeams.Single().UniqueId);
            Assert.True(Near(back.GViews[0].GElements.Single().ConPts[1], 200, 200));
            // Two records: one for the batch add and one for the batch delete. The delete record
            // lists the elements in the order their ids were given.
            Assert.Equal(2, view.Gtrans.Trans.Count);
            Assert.Equal(new DbElement[] { gone, line }, view.Gtrans.Trans[1].Eles);
        }

        [Fact]
        public void FloorSaveLoad_KeepsFreshWallRecStairAndDetail()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            fl.GWalls.Add(Wall(pro, fl, 0, 0, 6000, 0));
            GuiStair stair = new GuiStair();
            stair.Lines.AddRange(Box(0, 0, 1200, 3000));
            stair.Activate();
            fl.GStairs.Add(stair);
            GuiDetSec sec = new GuiDetSec { Name = "挑檐" };
            sec.ptsU.AddRange(new[] { new DbPt(0, 0), new DbPt(600, 0) });
            GuiDetail detail = new GuiDetail(sec, new DbPt(0, 5000), new DbPt(3000, 5000), 0, 0, fl.UniqueId);
            detail.Activate();
            fl.GDetails.Add(detail);
            MemoryStream ms = new MemoryStream();

            // The floor is saved alone into a memory stream and rewound, then loaded into a new
            // GuiFloor.
            fl.DataSave(new BinaryWriter(ms));
            ms.Position = 0;
            GuiFloor back = new GuiFloor();
            back.DataLoad(new BinaryReader(ms));

            DbRec rec = back.GWalls.Single().wallRec;
            // The wall's end lines run across its 200 thickness, from y 100 to −100, at x 0 and at
            // x 6000.
            Assert.True(Near(rec.Line_U.ptSt, 0, 100) && Near(rec.Line_U.ptEnd, 0, -100));
            Assert.True(Near(rec.Line_D.ptSt, 6000, 100) && Near(rec.Line_D.ptEnd, 6000, -100));
            Assert.Equal(4, back.GStairs.Single().Lines.Count);
            Assert.Equal(stair.UniqueId, back.GStairs[0].UniqueId);
            Assert.Equal("挑檐", back.GDetails.Single()._gSec.Name);
            Assert.Equal(4, back.GDetails[0].Lines.Count);
            // Stream position equals length, so DataLoad reads exactly the bytes DataSave wrote.
            Assert.Equal(ms.Length, ms.Position);
        }

        [Fact]
        public void ViewDataLoad_UnknownTypeName_IsRefused()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            view.AddElement(Line(0, 0, 100, 100));
            MemoryStream ms = new MemoryStream();
            view.DataSave(new BinaryWriter(ms));
            byte[] bytes = ms.ToArray();
            byte[] name = System.Text.Encoding.UTF8.GetBytes("GuiDB.GuiLine");
            int at = IndexOf(bytes, name);
            // The saved view holds the UTF-8 type name, and its last byte is changed to 'X'.
            // DataLoad then meets a type name it does not know and must throw
            // InvalidDataException.
            bytes[at + name.Length - 1] = (byte)'X';

            Assert.Throws<InvalidDataException>(() => new GuiView().DataLoad(new BinaryReader(new MemoryStream(bytes))));
        }

        static int IndexOf(byte[] bytes, byte[] part)
        {
            // Naive search that returns the first index where part matches byte for byte, or −1 if
            // it never does.
            for (int i = 0; i + part.Length <= bytes.Length; i++)
                if (bytes.Skip(i).Take(part.Length).SequenceEqual(part)) return i;
            return -1;
        }

        /// <summary>
        /// faceX is where the beam side at y 150 meets the support. For the 400-wide rectangular
        /// column it is 200. For the round column of diameter 500 it is √(250² − 150²) = 200. For
        /// the 200-thick wall at x 0 it is 100.
        /// </summary>
        [Theory]
        [InlineData("rect", 200)]
        [InlineData("round", 200)]
        [InlineData("wall", 100)]
        public void BeamLineCut_EndInSupport_StartsSidesAtItsFace(string support, double faceX)
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            if (support == "rect") fl.GColumns.Add(Column(pro.GColumnTypes[0], fl, 0, 0));
            if (support == "round") fl.GColumns.Add(Column(new GuiColumnType(3, 500, 500, 0, 0, 500, 0, 0, 0, 0, 0), fl, 0, 0));
            if (support == "wall") fl.GWalls.Add(Wall(pro, fl, 0, -3000, 0, 3000));
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            fl.GBeams.Add(beam);

            fl.BeamLineCut(fl.GBeams);

            Assert.True(HasLine(beam, faceX, 150, 6000, 150) && HasLine(beam, faceX, -150, 6000, -150));
            Assert.True(HasLine(beam, 6000, 150, 6000, -150));
            // The beam gets no end line across its width at the support face, only the end line at
            // 6000, and its cutLine starts at the face.
            Assert.DoesNotContain(beam.Lines, l => Near(l.ptSt, faceX, 150) && Near(l.ptEnd, faceX, -150));
            Assert.True(Near(beam.cutLine.ptSt, faceX, 0));
        }

        [Fact]
        public void WallLineCut_TJointAndCorner()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiWall main = Wall(pro, fl, 0, 0, 6000, 0);
            GuiWall branch = Wall(pro, fl, 3000, 0, 3000, 4000);
            GuiWall corner = Wall(pro, fl, 6000, 0, 6000, 4000);
            fl.GWalls.AddRange(new[] { main, branch, corner });

            // The branch meets the main wall's midpoint, and the corner wall meets its end.
            fl.WallLineCut(fl.GWalls);

            Assert.True(HasLine(branch, 2900, 100, 2900, 4000) && HasLine(branch, 3100, 100, 3100, 4000));
            Assert.True(HasLine(main, 0, 100, 2900, 100) && HasLine(main, 3100, 100, 5900, 100));
            // At the corner, the main wall's inner face stops at 5900 and its outer face runs on
            // to 6100, the corner wall's outer face. The corner wall's sides start at the matching
            // points, (5900,100) and (6100,−100).
            Assert.True(HasLine(main, 0, -100, 6100, -100));
            Assert.True(HasLine(corner, 5900, 100, 5900, 4000) && HasLine(corner, 6100, -100, 6100, 4000));
        }

        [Fact]
        public void PlateLineCut_EdgeBeams_GiveTheirInnerFaces()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeamType b200 = new GuiBeamType(1, 200, 500, 0, 0, 0, 0);
            pro.GBeamTypes.Add(b200);
            fl.GBeams.Add(Beam(pro, fl, 0, 0, 6000, 0, b200));
            fl.GBeams.Add(Beam(pro, fl, 6000, 0, 6000, 4000, b200));
            fl.GBeams.Add(Beam(pro, fl, 6000, 4000, 0, 4000, b200));
            fl.GBeams.Add(Beam(pro, fl, 0, 4000, 0, 0, b200));
            fl.BeamLineCut(fl.GBeams);
            GuiPlate plate = Plate(pro, fl, 0, 0, 6000, 4000);
            fl.GPlates.Add(plate);

            // Four 200-wide edge beams ring the plate, and BeamLineCut runs before PlateLineCut.
            // The cut outline ConPts is expected at the beams' inner faces, 100 in from each axis.
            // plateOutPts keeps the axis corner, for example x 6000.
            fl.PlateLineCut(fl.GPlates);

            Assert.Equal(new[] { 100.0, 5900, 5900, 100 }, plate.ConPts.Select(p => p.X));
            Assert.Equal(new[] { 100.0, 100, 3900, 3900 }, plate.ConPts.Select(p => p.Y));
            Assert.Equal(6000, plate.plateOutPts[1].X);
            Assert.False(((GuiPlate)plate.BackDbEle_r(new DbPt(0, 0), Math.PI / 2)).ifObli);

            // round columns at two corners, each touching one edge beam's line once
            GuiProject pro2 = NewProject(out GuiFloor fl2, out GuiView view2);
            GuiColumnType round = new GuiColumnType(3, 500, 500, 0, 0, 500, 0, 0, 0, 0, 0);
            fl2.GColumns.Add(Column(round, fl2, 0, 0));
            fl2.GColumns.Add(Column(round, fl2, 6000, 4000));
            fl2.GBeams.Add(Beam(pro2, fl2, 0, 0, 6000, 0));
            fl2.GBeams.Add(Beam(pro2, fl2, 6000, 4000, 0, 4000));
            fl2.BeamLineCut(fl2.GBeams);
            GuiPlate plate2 = Plate(pro2, fl2, 0, 0, 6000, 4000);
            fl2.GPlates.Add(plate2);
            fl2.PlateLineCut(fl2.GPlates);
            // Only beams along two edges are present here. The test checks just that the cut
            // outline still spans more than 5000 in X.
            Assert.True(plate2.ConPts.Max(p => p.X) - plate2.ConPts.Min(p => p.X) > 5000);
        }

        [Fact]
        public void ColumnLineCut_LinesUnderAPlateTakeThePlatePen()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            fl.GPlates.Add(Plate(pro, fl, 0, 0, 6000, 4000));
            GuiColumn inside = Column(pro.GColumnTypes[0], fl, 3000, 2000);
            GuiColumn outside = Column(pro.GColumnTypes[0], fl, 9000, 2000);
            // This column spans x 5800–6200, across the plate's right edge at x 6000. Only one of
            // its four lines is expected to take pen 3.
            GuiColumn edge = Column(pro.GColumnTypes[0], fl, 6000, 2000);
            fl.GColumns.AddRange(new[] { inside, outside, edge });

            fl.ColumnLineCut(fl.GColumns);

            // The column lies wholly under the plate, so all four of its lines take pen 3. The
            // column beyond the plate keeps pen 0.
            Assert.All(inside.Lines, l => Assert.Equal(3, l.penIndex));
            Assert.All(outside.Lines, l => Assert.Equal(0, l.penIndex));
            Assert.Equal(new[] { 0, 0, 3, 0 }, edge.Lines.Select(l => l.penIndex));
        }

        [Theory]
        [InlineData(ViewScaleType.Scale250)]
        public void ViewScaleChange_TextsTakeTheMatchingTextScale(ViewScaleType scale)
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            view.AddUserTag(new DbPt(0, 0), "标签", "1");

            // ViewScale is set first and ReCalTextRec is called afterwards, before the tag is
            // read. The expected text scale is the enum's integer value divided by 100.
            view.ViewScale = scale;
            view.ReCalTextRec();

            UserTag tag = view.GElements.OfType<UserTag>().Single();
            Assert.Equal((int)scale / 100.0, SyteNix.GFunc.TextScale(tag.TextScaleIndex), 6);
            Assert.Equal("标签", tag.Texts[0].TextStr);
        }

        [Fact]
        public void ShowBeamSeat_JoinedBeams_NoTickAtTheSharedEnd()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam b1 = Beam(pro, fl, 0, 0, 6000, 0);
            GuiBeam b2 = Beam(pro, fl, 6000, 0, 12000, 0);
            b1.shareStr12_1 = b2.shareStr12_1 = "WKL";
            // The two ids link the beams: b1 names b2 in one slot and b2 names b1 in another, and
            // the two beams meet at (6000,0).
            b1.shareStr6_2 = b2.UniqueId;
            b2.shareStr5_2 = b1.UniqueId;
            fl.GBeams.Add(b1);
            fl.GBeams.Add(b2);
            fl.BeamLineCut(fl.GBeams);

            // Only the second kind flag is set, and it marks the two beams carrying "WKL".
            view.ShowBeamSeat(false, true, false, false, false, false, false);

            List<BeamSeatSign_B> marks = view.GElements.OfType<BeamSeatSign_B>().ToList();
            Assert.Equal(new[] { true, false }, new[] { marks[0].IfStLink, marks[0].IfEndLink });
            Assert.Equal(new[] { false, true }, new[] { marks[1].IfStLink, marks[1].IfEndLink });
            Assert.True(Near(marks[0].ConPts[1], 6000, 0) && Near(marks[1].ConPts[0], 6000, 0));
            Assert.Equal((int)BeamType.WKL, marks[1].Lines[0].penIndex);
            // The first mark's texts are the section size of the 300 by 600 type and a level shown
            // as "(0.000)".
            Assert.Equal(new[] { "300x600", "(0.000)" }, marks[0].Texts.Select(t => t.TextStr));
        }

        [Fact]
        public void Filter_LimitsBoxSelection()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiBeam beam = Beam(pro, fl, 0, 0, 6000, 0);
            GuiLine line = Line(0, 300, 6000, 300);
            DbElement.EleUserSels.Clear();
            // With a beam filter in the shared FiltersManage, the line is refused by both box and
            // fence selection, so only the beam is selected.
            DbElement.FiltersManage.Add(new GuiBeamFilter());

            beam.IfBeBoxSele(Rec(-500, -500, 6500, 500));
            line.IfBeBoxSele(Rec(-500, -500, 6500, 500));
            line.IfBeFenceSele(Rec(-500, -500, 6500, 500));

            Assert.Equal(new DbElement[] { beam }, DbElement.EleUserSels);
            Assert.True(beam.IfBeSel && !line.IfBeSel);
        }

        [Fact]
        public void EleVisible_PlatesOnlyWhenShownOrHatched()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            GuiPlate plain = Plate(pro, fl, 0, 0, 4000, 3000);
            GuiPlate hatched = Plate(pro, fl, 4000, 0, 8000, 3000);
            hatched.HatchShow = true;
            fl.GPlates.AddRange(new[] { plain, hatched });
            List<DbElement> visibles = new List<DbElement>();
            DbRec all = Rec(-1000, -1000, 9000, 4000);

            // A plate counts as visible only when it is hatched or the view's ShowPlate is on.
            view.EleVisible(all, visibles);
            Assert.Equal(new DbElement[] { hatched }, visibles);
            view.ShowPlate = true;
            view.EleVisible(all, visibles);
            // The same list is passed again and holds exactly two plates afterwards, so EleVisible
            // refills the list rather than appending to it.
            Assert.Equal(new DbElement[] { plain, hatched }, visibles);
        }

        [Fact]
        public void ViewZoom_StartsFromTheElementsNotTheOrigin()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            fl.GBeams.Add(Beam(pro, fl, 2000, 1000, 8000, 1000));
            view.AddElement(Line(3000, 2000, 5000, 4000));

            // Extents cover both the floor beam and the view line, not the origin. MinY 850 is the
            // beam's lower side, 1000 − 150, and MaxY 4000 is the line's end.
            view.GetViewZoom();

            Assert.Equal(new[] { 2000.0, 850, 8000, 4000 }, new[] { view.MinX, view.MinY, view.MaxX, view.MaxY });
        }

        [Fact]
        public void ColorShow_ByBeamElevation_GroupsEqualOffsets()
        {
            GuiProject pro = NewProject(out GuiFloor fl, out GuiView view);
            fl.GBeams.Add(Beam(pro, fl, 0, 0, 6000, 0));
            fl.GBeams.Add(Beam(pro, fl, 0, 3000, 6000, 3000));
            fl.GBeams.Add(Beam(pro, fl, 0, 6000, 6000, 6000));
            // Only the middle beam gets −50 at both ends. ColorShowOpen(4) is expected to give it
            // its own group, index 1.
            fl.GBeams[1].stOffset = -50;
            fl.GBeams[1].endOffset = -50;

            fl.GColorManege.ColorShowOpen(4);

            Assert.Equal(new[] { 0, 1, 0 }, fl.GBeams.Select(b => b.Hatchs.Single().tempIndex));
            Assert.Equal(4, fl.GColorManege.ColorType);
            // Reopening with 3 regroups the beams by section, and all three share one type, so
            // every index returns to 0.
            fl.GColorManege.ColorShowOpen(3);
            Assert.Equal(new[] { 0, 0, 0 }, fl.GBeams.Select(b => b.Hatchs.Single().tempIndex));
        }
    }
}
