/*
 * Runs the library from the command line. It takes a project, either loaded from a file or built
 * in code, binds the host statics to it, draws its active view to a PNG, saves it, then loads the
 * saved file back and prints a summary. Host.Start must run before a view is opened or drawn, and
 * it runs a second time after a file is loaded so the statics point at that project. Build and
 * AddDrafting create elements, activate them and hand them to the view. ActiveView picks the view
 * to draw, and Print and Count format what the reloaded file holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using EBCore;

namespace GuiDB.Example
{
    /// <summary>
    /// GuiDB.Example [project file] out.png [saved project file]
    /// Loads the project (or builds a small one as the host's commands would), draws its active view into out.png,
    /// saves the project (default: out.png's name with .eb), loads it back and prints what it holds.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A first argument counts as an input project only when at least two are given and it
            // does not end in .png: "p.eb out.png" gives n = 1, while "out.png s.eb" gives n = 0
            // and s.eb becomes the save path.
            bool hasInput = args.Length >= 2 && !args[0].EndsWith(".png", StringComparison.OrdinalIgnoreCase);
            int n = hasInput ? 1 : 0;
            // With n = 1 up to three arguments are accepted, with n = 0 up to two; exit code 2
            // marks a usage error, 1 a load failure.
            if (args.Length < 1 || args.Length > n + 2)
            {
                Console.Error.WriteLine("usage: GuiDB.Example [project file] out.png [saved project file]");
                return 2;
            }
            string png = args[n];
            // Without a third path the project is saved beside the picture: out.png becomes
            // out.eb.
            string saved = args.Length > n + 1 ? args[n + 1] : Path.ChangeExtension(png, ".eb");

            // the window starts with an empty project, then opens the file
            GuiProject project = new GuiProject { Title = "GuiDB example" };
            // Start runs in both paths, so the DbElement and GuiView statics already point at a
            // project while ProLoad reads the file.
            EBDB db = Host.Start(project);
            GuiView view;
            if (hasInput)
            {
                try { project = GuiProject.ProLoad(args[0]); }
                catch (Exception e)
                {
                    // Only IO and access errors show the exception text; any other exception is
                    // reported as an unreadable format.
                    bool io = e is IOException || e is UnauthorizedAccessException;
                    Console.Error.WriteLine("cannot read project file " + args[0] + ": " + (io ? e.Message : "not a project file this version reads"));
                    return 1;
                }
                // ProLoad may yield null, which is handled the same way as a project without any
                // view.
                view = project == null ? null : ActiveView(project);
                if (view == null) { Console.Error.WriteLine("cannot read project file " + args[0] + ": no view in it"); return 1; }
                // Start runs again so the statics, pens and text styles belong to the loaded
                // project; the db made before loading is dropped.
                db = Host.Start(project);
                Host.Open(db, view);
            }
            else
            {
                view = Build(project);
                Host.Open(db, view);
                // The drafting elements are added only after Open has made this view the active
                // one.
                AddDrafting(view);
            }

            // The bitmap is disposed as soon as it is written.
            using (var bmp = Host.Draw(view, 1000, 800)) bmp.Save(png, ImageFormat.Png);
            Console.WriteLine("drew " + view.ViewName + " into " + png);

            project.ProSave(saved);
            Console.WriteLine("saved " + saved + ", loaded back:");
            // The reloaded project is only printed; db and the statics still refer to the project
            // that was saved.
            Print(GuiProject.ProLoad(saved));
            return 0;
        }

        /// <summary>
        /// Types in the project's lists, a floor with its standard-floor view and one natural floor,
        /// two beams, a column, a wall and a plate added through the view, then cut by the floor.
        /// </summary>
        static GuiView Build(GuiProject project)
        {
            var beamType = new GuiBeamType(1, 250, 600, 0, 0, 0, 0);
            var colType = new GuiColumnType(1, 500, 500, 0, 0, 0, 0, 0, 0, 0, 0);
            var wallType = new GuiWallType(200);
            var plateType = new GuiPlateType(120);
            project.GBeamTypes.Add(beamType);
            project.GColumnTypes.Add(colType);
            project.GWallTypes.Add(wallType);
            project.GPlateTypes.Add(plateType);

            var floor = new GuiFloor();
            project.GFloors.Add(floor);
            var view = new GuiView(floor, 100) { VSort = ViewSort.StanView, VNum = 1, ViewType = "S03", ViewName = "S03_第 1 标准层" };
            project.GStanViews.Add(view);
            project.naturalFlManage.naturalFlInfos.Add(new NaturalFlInfo(1, 1, "S04_第 1 自然层") { FlHeight = 3000, FlBotLev = 0 });
            // This runs after the natural-floor info is added, so the update sees the new entry.
            project.UpDateNatuViews();

            // a 6 m bay: column at (0,0), wall up the left side, beams along the bottom and up the right side, plate inside
            string fl = floor.UniqueId;
            var outline = new List<DbPt> { new DbPt(0, 0), new DbPt(6000, 0), new DbPt(6000, 6000), new DbPt(0, 6000) };
            var members = new List<DbElement>
            {
                new GuiBeam(beamType, new DbPt(0, 0), new DbPt(6000, 0), (int)EleMaterial.Concrete, 0, 0, 0, 0, fl),
                new GuiBeam(beamType, new DbPt(6000, 0), new DbPt(6000, 6000), (int)EleMaterial.Concrete, 0, 0, 0, 0, fl),
                new GuiColumn(colType, new DbPt(0, 0), new DbPt(0, 0), 0, true, 0, 0, fl, "xxxx"),
                new GuiWall(wallType, new DbPt(0, 0), new DbPt(0, 6000), 0, 0, fl, "xxxx"),
                new GuiPlate(plateType, outline.Select((p, i) => new DbLine(p, outline[(i + 1) % 4])).ToList(), 0, false, fl),
            };
            // Each element is activated before the view takes it, so its geometry and EleArea
            // already exist.
            foreach (DbElement ele in members) ele.Activate();
            view.AddElement(members);

            floor.WallLineCut(floor.GWalls);
            floor.BeamLineCut(floor.GBeams);
            floor.PlateLineCut(floor.GPlates);
            floor.ColumnLineCut(floor.GColumns);
            return view;
        }

        /// <summary>
        /// Drafting elements of the open view: a level mark that reads the plate under it, a dimension and a text.
        /// </summary>
        static void AddDrafting(GuiView view)
        {
            var mark = new GuiLevelMark("", new DbPt(3000, 3000), new DbPt(4000, 3000));
            // The mark is moved by zero in place, while the dimension and the text are activated
            // instead.
            mark.EleMove(0, 0);
            var dim = new GuiDim(new DbPt(0, 0), new DbPt(6000, 0), new DbPt(0, -1200), 150, 100, 100, 1, false);
            dim.Activate();
            var text = new GuiText("FLOOR 1 PLAN 1:100", new DbPt(3000, -2500), 0);
            text.Activate();
            view.AddElement(new List<DbElement> { mark, dim, text });
        }

        static GuiView ActiveView(GuiProject project)
        {
            List<GuiView> views = project.GetViewList();
            // The fallback order is: the view whose id matches ActivViewUid, then the first view
            // whose FloorUid is not "xxxx", then the first view of any kind. An empty list gives
            // null, which Main reports as no view.
            return views.FirstOrDefault(v => v.UniqueId == project.ActivViewUid)
                ?? views.FirstOrDefault(v => v.FloorUid != "xxxx") ?? views.FirstOrDefault();
        }

        static void Print(GuiProject project)
        {
            Console.WriteLine("floors: " + project.GFloors.Count + "; views: " + project.GViews.Count + ", standard floors: "
                + project.GStanViews.Count + ", natural floors: " + project.GNatuViews.Count);
            for (int i = 0; i < project.GFloors.Count; i++)
            {
                GuiFloor floor = project.GFloors[i];
                var eles = new List<DbElement>();
                eles.AddRange(floor.GBeams); eles.AddRange(floor.GColumns); eles.AddRange(floor.GWalls);
                eles.AddRange(floor.GPlates); eles.AddRange(floor.GStairs); eles.AddRange(floor.GDetails);
                Console.WriteLine("  floor " + (i + 1) + ": " + Count(eles));
            }
            foreach (GuiView view in project.GViews.Concat(project.GStanViews))
                Console.WriteLine("  view " + view.ViewName + " (floor " + (project.GetFloorIndex(view.FloorUid) + 1) + "): " + Count(view.GElements));
            foreach (GuiView view in project.GNatuViews)
                Console.WriteLine("  natural floor " + view.VNum + " " + view.ViewName + ": level " + view.GLevel + ", height " + view.GHeight);
        }

        static string Count(IEnumerable<DbElement> eles)
        {
            // GroupBy keeps the order of first appearance, so two beams and then a column give
            // "GuiBeam 2, GuiColumn 1".
            var groups = eles.GroupBy(e => e.GetType().Name).Select(g => g.Key + " " + g.Count()).ToList();
            return groups.Count == 0 ? "(empty)" : string.Join(", ", groups);
        }
    }
}
