/*
 * Represents a filled, hatched region defined by a polygon outline. The outline is kept as PointF
 * with Y negated, and the region carries either a pattern of clipped line segments, precomputed
 * once from brushIndex through the SyteNix.GFunc helpers, or a tempIndex into a shared brush list
 * for a plain GDI+ fill. DataSave writes a format tag of 0 followed by the fields, and the
 * BinaryReader constructor reads them back in the same order. EleCopy makes a deep copy. StaticSet
 * fills the static brush lists that the Draw overloads index, so it has to run before any of those
 * overloads uses a brush.
 */
using SyteNix;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System;

namespace GuiDB
{
    /// <summary>
    /// Marked for .NET serialization; the static brush lists are not instance state, so they are
    /// never part of a serialized hatch.
    /// </summary>
    [Serializable]
    public class DbHatch:Db
    {
        /// <summary>
        /// Shared by every instance and assigned only through StaticSet.
        /// </summary>
        static List<List<Pen>> GPens;
        /// <summary>
        /// GHatchBrushs is read only by the offset Draw overload, which always uses element 0.
        /// GTempHatchBrushs is indexed by tempIndex in Draw(Graphics). Both are null until
        /// StaticSet runs.
        /// </summary>
        static List<HatchBrush> GHatchBrushs, GTempHatchBrushs;
        /// <summary>
        /// -1 means no line pattern. Values 0 to 20 select a pattern in the point-list constructor,
        /// and any other value leaves hLines empty. Draw renders hLines only when this is above -1
        /// and tempIndex is -1.
        /// </summary>
        public int brushIndex = -1;
        /// <summary>
        /// When above -1, this selects a fill brush from GTempHatchBrushs and takes priority over
        /// the line pattern. Neither constructor sets it, and DataSave does not write it, so a
        /// hatch read back from a stream has -1 here; only EleCopy carries it over.
        /// </summary>
        public int tempIndex = -1;
        /// <summary>
        /// Scale passed unchanged to every GFunc call in the pattern constructor; it is also saved
        /// and restored, but the stored lines are not rebuilt when it changes.
        /// </summary>
        public double hatchSc = 100;
        /// <summary>
        /// Precomputed pattern segments drawn by Draw. Branches that call GetHatchLines first
        /// replace this list, and any later calls in the same branch append to it.
        /// </summary>
        public List<DbLine> hLines = new List<DbLine>();
        /// <summary>
        /// Outline in drawing coordinates, with Y already negated relative to the model points, so
        /// the offset Draw overload subtracts its Y offset rather than adding it.
        /// </summary>
        public PointF[] Pts;
        /// <summary>
        /// Kept out of attribute-based serialization, and DataSave does not write it either, so it
        /// is always null after a load or EleCopy.
        /// </summary>
        [NonSerialized]
        public GraphicsPath GPath = null;
        /// <summary>
        /// Used by EleCopy, which fills in every field itself; on its own it leaves Pts null and
        /// hLines empty.
        /// </summary>
        public DbHatch()
        {

        }
        /// <summary>
        /// Builds the outline and, for brushIndex 0–20, the pattern lines. Each branch defines one
        /// or more base motifs as DbLine segments in pattern units, then passes them with the
        /// original model points pts (not the flipped Pts) and hatchSc to GFunc. Single-direction
        /// lines go through GetHatchLines and multi-segment motifs through GetHatchShaps. The extra
        /// numeric arguments differ per pattern and are passed through as given.
        /// </summary>
        public DbHatch(List<DbPt> pts,int bIndex=-1,double sc=100)
        {
            // Pts gets one entry per input point; an empty list gives an empty outline.
            Pts = new PointF[pts.Count];
            for (int i = 0; i < pts.Count; i++)
            {
                // Y is negated to match the downward Y of GDI+ drawing, so model point (10, 20) is
                // stored as (10, -20). The double-to-float cast drops precision.
                Pts[i] = new PointF((float)pts[i].X, -(float)pts[i].Y);
            }
            brushIndex = bIndex;
            hatchSc = sc;
            // If no branch below matches, for example for -1 or 21, the hatch has only its outline
            // and hLines stays empty.
            if (brushIndex == 0)
            {
                // Pattern 0: a single line family along the 45° direction from (0,0) to
                // (1000,1000).
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(1000, 1000), 51), pts,2, hatchSc);
            }
            else if (brushIndex == 1)
            {
                // Pattern 1: a plus-shaped motif of two 300-unit segments crossing at the origin.
                // The same cross is repeated centred at (400, 500), and both results are appended.
                List <DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(-150, 0), new DbPt(150, 0), 51));
                LS.Add(new DbLine(new DbPt(0, -150), new DbPt(0, 150), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 10,hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(250, 500), new DbPt(550, 500), 51));
                LS.Add(new DbLine(new DbPt(400, 350), new DbPt(400, 650), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 10,hatchSc));
            }
            else if (brushIndex == 2)
            {
                // Pattern 2: two line families along (1000,1000) and (-1000,1000), i.e. 45° and
                // 135°, giving a cross-hatch.
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(1000, 1000), 51), pts, 2, hatchSc);
                hLines.AddRange(SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(-1000, 1000), 51), pts, 2, hatchSc));
            }
            else if (brushIndex == 3)
            {
                // Pattern 3: a single motif of six segments built on the points (0,0), (79,±137),
                // (238,±137) and (317,0), plus a straight tail from (317,0) to (476,0).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(79, -137), 51));
                LS.Add(new DbLine(new DbPt(79, -137), new DbPt(238, -137), 51));
                LS.Add(new DbLine(new DbPt(238, -137), new DbPt(317, 0), 51));
                LS.Add(new DbLine(new DbPt(317, 0), new DbPt(238, 137), 51));
                LS.Add(new DbLine(new DbPt(79, 137), new DbPt(0, 0), 51));
                LS.Add(new DbLine(new DbPt(317, 0), new DbPt(476, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 4.76, 2.74,hatchSc));
            }
            else if (brushIndex == 4)
            {
                // Pattern 4: a closed triangle with corners (0,0), (150,0) and (75,130).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(150, 0), 51));
                LS.Add(new DbLine(new DbPt(150, 0), new DbPt(75, 130), 51));
                LS.Add(new DbLine(new DbPt(75, 130), new DbPt(0, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3,hatchSc));
            }
            else if (brushIndex == 5)
            {
                // Pattern 5: a diamond around (71,0), then the same diamond shifted by (150, 200);
                // each is passed to GetHatchShaps separately.
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(71, -71), 51));
                LS.Add(new DbLine(new DbPt(71, -71), new DbPt(142, 0), 51));
                LS.Add(new DbLine(new DbPt(142, 0), new DbPt(71, 71), 51));
                LS.Add(new DbLine(new DbPt(71, 71), new DbPt(0, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 4,hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(150, 200), new DbPt(221, 129), 51));
                LS.Add(new DbLine(new DbPt(221, 129), new DbPt(292, 200), 51));
                LS.Add(new DbLine(new DbPt(292, 200), new DbPt(221, 271), 51));
                LS.Add(new DbLine(new DbPt(221, 271), new DbPt(150, 200), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 4,hatchSc));
            }
            else if (brushIndex == 6)
            {
                // Pattern 6: one large motif of stepped segments spanning roughly -200 to 1000 on
                // both axes, passed in a single GetHatchShaps call.
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(200, 0), 51));
                LS.Add(new DbLine(new DbPt(200, 0), new DbPt(300, 100), 51));
                LS.Add(new DbLine(new DbPt(300, 100), new DbPt(500, 100), 51));
                LS.Add(new DbLine(new DbPt(500, 100), new DbPt(600, 200), 51));
                LS.Add(new DbLine(new DbPt(600, 200), new DbPt(600, 400), 51));
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(0, 200), 51));
                LS.Add(new DbLine(new DbPt(0, 200), new DbPt(100, 300), 51));
                LS.Add(new DbLine(new DbPt(100, 300), new DbPt(300, 300), 51));
                LS.Add(new DbLine(new DbPt(300, 300), new DbPt(400, 400), 51));
                LS.Add(new DbLine(new DbPt(400, 400), new DbPt(600, 400), 51));
                LS.Add(new DbLine(new DbPt(600, 400), new DbPt(700, 500), 51));
                LS.Add(new DbLine(new DbPt(700, 500), new DbPt(900, 500), 51));
                LS.Add(new DbLine(new DbPt(900, 500), new DbPt(1000, 600), 51));
                LS.Add(new DbLine(new DbPt(1000, 600), new DbPt(1000, 800), 51));
                LS.Add(new DbLine(new DbPt(400, 400), new DbPt(400, 600), 51));
                LS.Add(new DbLine(new DbPt(400, 600), new DbPt(500, 700), 51));
                LS.Add(new DbLine(new DbPt(500, 700), new DbPt(700, 700), 51));
                LS.Add(new DbLine(new DbPt(700, 700), new DbPt(800, 800), 51));
                LS.Add(new DbLine(new DbPt(800, 800), new DbPt(1000, 800), 51));
                LS.Add(new DbLine(new DbPt(-200, 200), new DbPt(0, 200), 51));
                LS.Add(new DbLine(new DbPt(-200, 200), new DbPt(-200, 400), 51));
                LS.Add(new DbLine(new DbPt(-200, 400), new DbPt(-100, 500), 51));
                LS.Add(new DbLine(new DbPt(-100, 500), new DbPt(100, 500), 51));
                LS.Add(new DbLine(new DbPt(100, 500), new DbPt(200, 600), 51));
                LS.Add(new DbLine(new DbPt(200, 600), new DbPt(400, 600), 51));
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(-100, -100), 51));
                LS.Add(new DbLine(new DbPt(200, 0), new DbPt(200, -200), 51));
                LS.Add(new DbLine(new DbPt(600, 200), new DbPt(800, 200), 51));
                LS.Add(new DbLine(new DbPt(200, 600), new DbPt(200, 800), 51));
                LS.Add(new DbLine(new DbPt(800, 800), new DbPt(800, 1000), 51));
                LS.Add(new DbLine(new DbPt(200, 800), new DbPt(300, 900), 51));
                LS.Add(new DbLine(new DbPt(300, 900), new DbPt(500, 900), 51));
                LS.Add(new DbLine(new DbPt(500, 900), new DbPt(600, 1000), 51));
                LS.Add(new DbLine(new DbPt(600, 1000), new DbPt(800, 1000), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 8,hatchSc));
            }
            else if (brushIndex == 7)
            {
                // Pattern 7: assigns a 135° line family, then appends a four-segment profile motif
                // running from (0,0) to (1385,0) with a dip to y = -150.
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(-1000, 1000), 51), pts, 3, hatchSc);
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(110, 0), 51));
                LS.Add(new DbLine(new DbPt(110, 0), new DbPt(635, -150), 51));
                LS.Add(new DbLine(new DbPt(635, -150), new DbPt(860, -150), 51));
                LS.Add(new DbLine(new DbPt(860, -150), new DbPt(1385, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 13.85, 3,hatchSc));
            }
            else if(brushIndex == 8)
            {
                // Pattern 8: three rays from the origin (straight up and at ±45°), repeated from
                // the point (400, 500).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(0, 200), 51));
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(141, 141), 51));
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(-141, 141), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 10,hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(400, 500), new DbPt(400, 700), 51));
                LS.Add(new DbLine(new DbPt(400, 500), new DbPt(541, 641), 51));
                LS.Add(new DbLine(new DbPt(400, 500), new DbPt(259, 641), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 10,hatchSc));
            }
            else if (brushIndex ==9 )
            {
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(0, 200), 51));
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(200, 0), 51));
                // Pattern 9 assigns instead of appending; hLines is still empty at this point, so
                // the result is the same. The motif is two 200-unit arms meeting at the origin.
                hLines = SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3,hatchSc);
            }
            else if(brushIndex == 10)
            {
                // Pattern 10: a closed 100 by 100 square.
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(100, 0), 51));
                LS.Add(new DbLine(new DbPt(100, 0), new DbPt(100, 100), 51));
                LS.Add(new DbLine(new DbPt(100, 100), new DbPt(0, 100), 51));
                LS.Add(new DbLine(new DbPt(0, 100), new DbPt(0, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3,hatchSc));
            }
            else if(brushIndex == 11)
            {
                // Pattern 11: an L-shaped pair of segments, repeated shifted by (150, 150).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(0, 150), 51));
                LS.Add(new DbLine(new DbPt(0, 150), new DbPt(150, 150), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3,hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(150, 150), new DbPt(150, 300), 51));
                LS.Add(new DbLine(new DbPt(150, 300), new DbPt(300, 300), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3,hatchSc));
            }
            else if (brushIndex == 12)
            {
                // Pattern 12: a closed six-sided shape inside an 80 by 80 box, with the corners at
                // (80,0) and (0,80) cut off.
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(40, 0), 51));
                LS.Add(new DbLine(new DbPt(40, 0), new DbPt(80, 40), 51));
                LS.Add(new DbLine(new DbPt(80, 40), new DbPt(80, 80), 51));
                LS.Add(new DbLine(new DbPt(80, 80), new DbPt(40, 80), 51));
                LS.Add(new DbLine(new DbPt(40, 80), new DbPt(0, 40), 51));
                LS.Add(new DbLine(new DbPt(0, 40), new DbPt(0, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3,hatchSc));
            }
            else if(brushIndex == 13)
            {
                // Pattern 13: two 45° line families whose base lines start 100 units apart in Y.
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(1000, 1000), 51), pts,  2 ,hatchSc);
                hLines.AddRange(SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 100), new DbPt(1000, 1100), 51), pts, 2, hatchSc));
            }
            else if (brushIndex == 14)
            {
                // Pattern 14: same as pattern 13 but with a 150-unit offset, and the second base
                // line is built with 50 instead of 51 as its third argument.
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(1000, 1000), 51), pts,  2 ,hatchSc);
                hLines.AddRange(SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 150), new DbPt(1000, 1150), 50), pts, 2, hatchSc));
            }
            else if (brushIndex == 15)
            {
                // Pattern 15: horizontal lines, plus 200-unit vertical ticks at (0,0) and
                // (200,200).
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(1000, 0), 51), pts,2 ,hatchSc);
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(0, 200), 51));
                LS.Add(new DbLine(new DbPt(200, 200), new DbPt(200, 400), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 4, 4,hatchSc));
            }
            else if(brushIndex==16)
            {
                // Pattern 16: two five-segment motifs. The second is the first shifted by 283 in
                // Y; for example (707,141) becomes (707,424).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(283, -283), 51));
                LS.Add(new DbLine(new DbPt(283, -283), new DbPt(707, 141), 51));
                LS.Add(new DbLine(new DbPt(707, 141), new DbPt(566, 283), 51));
                LS.Add(new DbLine(new DbPt(566, 283), new DbPt(283, 0), 51));
                LS.Add(new DbLine(new DbPt(141, 141), new DbPt(424, -141), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 5.66, 5.66, hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 283), new DbPt(283, 0), 51));
                LS.Add(new DbLine(new DbPt(283, 0), new DbPt(707, 424), 51));
                LS.Add(new DbLine(new DbPt(707, 424), new DbPt(566, 566), 51));
                LS.Add(new DbLine(new DbPt(566, 566), new DbPt(283, 283), 51));
                LS.Add(new DbLine(new DbPt(141, 424), new DbPt(424, 142), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 5.66, 5.66, hatchSc));
            }
            else if (brushIndex == 17)
            {
                // Pattern 17: a closed hexagon with vertices (0,0), (79,±137), (238,±137) and
                // (317,0), repeated shifted by (400, 500).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(79, -137), 51));
                LS.Add(new DbLine(new DbPt(79, -137), new DbPt(238, -137), 51));
                LS.Add(new DbLine(new DbPt(238, -137), new DbPt(317, 0), 51));
                LS.Add(new DbLine(new DbPt(317, 0), new DbPt(238, 137), 51));
                LS.Add(new DbLine(new DbPt(238, 137), new DbPt(79, 137), 51));
                LS.Add(new DbLine(new DbPt(79, 137), new DbPt(0, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 10, hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(400, 500), new DbPt(479, 363), 51));
                LS.Add(new DbLine(new DbPt(479, 363), new DbPt(638, 363), 51));
                LS.Add(new DbLine(new DbPt(638, 363), new DbPt(717, 500), 51));
                LS.Add(new DbLine(new DbPt(717, 500), new DbPt(638, 637), 51));
                LS.Add(new DbLine(new DbPt(638, 637), new DbPt(479, 637), 51));
                LS.Add(new DbLine(new DbPt(479, 637), new DbPt(400, 500), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 8, 10, hatchSc));
            }
            else if (brushIndex == 18)
            {
                // Pattern 18: a 45° line family passed 50 and 1.5, combined with the six-sided
                // motif from pattern 12.
                hLines = SyteNix.GFunc.GetHatchLines(new DbLine(new DbPt(0, 0), new DbPt(1000, 1000), 50), pts, 1.5, hatchSc);
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(40, 0), 51));
                LS.Add(new DbLine(new DbPt(40, 0), new DbPt(80, 40), 51));
                LS.Add(new DbLine(new DbPt(80, 40), new DbPt(80, 80), 51));
                LS.Add(new DbLine(new DbPt(80, 80), new DbPt(40, 80), 51));
                LS.Add(new DbLine(new DbPt(40, 80), new DbPt(0, 40), 51));
                LS.Add(new DbLine(new DbPt(0, 40), new DbPt(0, 0), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3, hatchSc));
            }
            else if (brushIndex == 19)
            {
                // Pattern 19: a stepped staircase split over two GetHatchShaps calls; the second
                // list continues the first one's path from (150,150) to (300,300).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(50, 0), 51));
                LS.Add(new DbLine(new DbPt(50, 0), new DbPt(100, 50), 51));
                LS.Add(new DbLine(new DbPt(100, 50), new DbPt(100, 100), 51));
                LS.Add(new DbLine(new DbPt(100, 100), new DbPt(150, 150), 51));
                LS.Add(new DbLine(new DbPt(250, 100), new DbPt(350, 100), 51));
                LS.Add(new DbLine(new DbPt(350, 100), new DbPt(350, 200), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3, hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(150, 150), new DbPt(200, 150), 51));
                LS.Add(new DbLine(new DbPt(200, 150), new DbPt(250, 200), 51));
                LS.Add(new DbLine(new DbPt(250, 200), new DbPt(250, 250), 51));
                LS.Add(new DbLine(new DbPt(250, 250), new DbPt(300, 300), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 3, 3, hatchSc));
            }
            else if (brushIndex == 20)
            {
                // Pattern 20: two vertical zigzags at x = 0 and x = 500, then a second motif of
                // two small octagons centred at (250, 250) and (625, 375).
                List<DbLine> LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(0, 0), new DbPt(125, 125), 51));
                LS.Add(new DbLine(new DbPt(125, 125), new DbPt(0, 250), 51));
                LS.Add(new DbLine(new DbPt(0, 250), new DbPt(125, 375), 51));
                LS.Add(new DbLine(new DbPt(125, 375), new DbPt(0, 500), 51));
                LS.Add(new DbLine(new DbPt(500, 0), new DbPt(375, 125), 51));
                LS.Add(new DbLine(new DbPt(375, 125), new DbPt(500, 250), 51));
                LS.Add(new DbLine(new DbPt(500, 250), new DbPt(375, 375), 51));
                LS.Add(new DbLine(new DbPt(375, 375), new DbPt(500, 500), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 7.5, 5, hatchSc));
                LS = new List<DbLine>();
                LS.Add(new DbLine(new DbPt(237.5, 212.5), new DbPt(262.5, 212.5), 51));
                LS.Add(new DbLine(new DbPt(262.5, 212.5), new DbPt(287.5, 237.5), 51));
                LS.Add(new DbLine(new DbPt(287.5, 237.5), new DbPt(287.5, 262.5), 51));
                LS.Add(new DbLine(new DbPt(287.5, 262.5), new DbPt(262.5, 287.5), 51));
                LS.Add(new DbLine(new DbPt(262.5, 287.5), new DbPt(237.5, 287.5), 51));
                LS.Add(new DbLine(new DbPt(237.5, 287.5), new DbPt(212.5, 262.5), 51));
                LS.Add(new DbLine(new DbPt(212.5, 262.5), new DbPt(212.5, 237.5), 51));
                LS.Add(new DbLine(new DbPt(212.5, 237.5), new DbPt(237.5, 212.5), 51));
                LS.Add(new DbLine(new DbPt(612.5, 337.5), new DbPt(637.5, 337.5), 51));
                LS.Add(new DbLine(new DbPt(637.5, 337.5), new DbPt(662.5, 362.5), 51));
                LS.Add(new DbLine(new DbPt(662.5, 362.5), new DbPt(662.5, 387.5), 51));
                LS.Add(new DbLine(new DbPt(662.5, 387.5), new DbPt(637.5, 412.5), 51));
                LS.Add(new DbLine(new DbPt(637.5, 412.5), new DbPt(612.5, 412.5), 51));
                LS.Add(new DbLine(new DbPt(612.5, 412.5), new DbPt(587.5, 387.5), 51));
                LS.Add(new DbLine(new DbPt(587.5, 387.5), new DbPt(587.5, 362.5), 51));
                LS.Add(new DbLine(new DbPt(587.5, 362.5), new DbPt(612.5, 337.5), 51));
                hLines.AddRange(SyteNix.GFunc.GetHatchShaps(LS, pts, 7.5, 5, hatchSc));
            }

        }
        /// <summary>
        /// Reads the layout that DataSave writes, in the same order. Only format tag 0 is
        /// understood; any other tag leaves Pts null, hLines empty and brushIndex at -1 while
        /// consuming just the tag.
        /// </summary>
        public DbHatch(BinaryReader binaryReader)
        {
            int mType = binaryReader.ReadInt32();
            if (mType == 0)
            {
                brushIndex = binaryReader.ReadInt32();
                hatchSc= binaryReader.ReadDouble();
                int hCount = binaryReader.ReadInt32();
                for (int i = 0; i < hCount; i++)
                {
                    // Each DbLine reads its own record from the same reader, so the next read
                    // starts right after the last line.
                    hLines.Add(new DbLine(binaryReader));
                }
                int count = binaryReader.ReadInt32();
                Pts = new PointF[count];
                for (int i = 0; i < count; i++)
                {
                    double X = binaryReader.ReadDouble();
                    double Y = binaryReader.ReadDouble();
                    // The stored values are already Y-flipped, so they are not negated again;
                    // saving and loading keeps the same drawing coordinates.
                    Pts[i] = new PointF((float)X, (float)Y);
                }
            }
        }
        /// <summary>
        /// Returns a deep copy: a new PointF array and a DbLine.EleCopy of each pattern line, so
        /// editing the copy leaves this hatch unchanged. GPath is not copied. Pts must be non-null
        /// or the length read throws.
        /// </summary>
        public DbHatch EleCopy()
        {
            DbHatch db = new DbHatch();
            db.brushIndex = this.brushIndex;
            db.tempIndex = tempIndex;
            db.hatchSc = hatchSc;
            
            int Count = Pts.Length;
            db.Pts = new PointF[Count];
            for (int a = 0; a < Count; a++)
            {
                db.Pts[a] = new PointF(this.Pts[a].X, this.Pts[a].Y);
            }
            foreach (DbLine ll in hLines)
            {
                db.hLines.Add(ll.EleCopy());
            }
            return db;
        }

        /// <summary>
        /// Writes int 0 (format tag), int brushIndex, double hatchSc, int line count, each line's
        /// own record, int point count, then X and Y of each point as doubles widened from float.
        /// </summary>
        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(brushIndex);
            binaryWriter.Write(hatchSc);
            binaryWriter.Write(hLines.Count);
            foreach (DbLine ll in hLines)
            {
                ll.DataSave(binaryWriter);
            }
            binaryWriter.Write(Pts.Length);
            foreach (PointF P in Pts)
            {
                binaryWriter.Write((double)P.X);
                binaryWriter.Write((double)P.Y);
            }
        }

        /// <summary>
        /// tempIndex wins when set. Then Pts is filled with GTempHatchBrushs[tempIndex], which
        /// needs StaticSet to have supplied a list containing that index. With both indexes at -1
        /// nothing is drawn.
        /// </summary>
        public void Draw(Graphics graphics)
        {
            if (tempIndex == -1&&brushIndex>-1)
            {
                foreach (DbLine L in hLines)
                {
                    L.Draw(graphics);
                }
            }
            else if (tempIndex > -1)
            {
                // FillMode.Alternate uses even-odd filling, so overlapping or self-intersecting
                // parts of the outline toggle between filled and empty.
                graphics.FillPolygon(GTempHatchBrushs[tempIndex], Pts, FillMode.Alternate);
            }
        }
      
        /// <summary>
        /// Fills a shifted copy of the outline with GHatchBrushs[0], whatever brushIndex, tempIndex
        /// or hLines hold.
        /// </summary>
        public void Draw(Graphics graphics, float X, float Y)
        {
            PointF[] pts = new PointF[Pts.Length];
            for (int a = 0; a < Pts.Length; a++)
            {
                pts[a].X = Pts[a].X + X;
                // Y is subtracted because Pts is Y-flipped; with X = 5 and Y = 3, the point (10,
                // -20) draws at (15, -23).
                pts[a].Y = Pts[a].Y - Y;
            }
            graphics.FillPolygon(GHatchBrushs[0], pts, FillMode.Alternate);
        }
        /// <summary>
        /// Draws the pattern lines under the same condition as Draw(Graphics), then always fills
        /// the outline with the given brush. The fill is painted after the lines.
        /// </summary>
        public void Draw(Graphics graphics, HatchBrush hatchBrush)
        {
            if (tempIndex == -1 && brushIndex > -1)
            {
                foreach (DbLine L in hLines)
                {
                    L.Draw(graphics);
                }
            }
            graphics.FillPolygon(hatchBrush, Pts, FillMode.Alternate);
        }
      
        /// <summary>
        /// Stores references to the caller's lists, not copies, for every DbHatch to share; later
        /// changes to those lists are seen by all Draw calls.
        /// </summary>
        public static void StaticSet(List<List<Pen>> gPens,List<HatchBrush> gHatchBrushs, List<HatchBrush> gTempHatchBrushs)
        {
            GPens = gPens;
            GHatchBrushs = gHatchBrushs;
            GTempHatchBrushs = gTempHatchBrushs;
        }
    }
}
