/*
 * Exercises the drawing primitives (points, straight and three-point arc lines, rectangles,
 * circles, text, hatches, loops and regions), the GMath geometry routines and the line, text and
 * dimension style registries with fixed numeric cases. Most cases first call Host.Start with a
 * GuiProject, then build shapes through the small factories P, L, Square and Loop and compare
 * results to a set number of digits through AssertPt or the direction-free Xs form. Binary
 * persistence goes through RoundTrip, which saves into memory, reloads and requires the reader to
 * consume every written byte. Drawing cases render into small bitmaps and read single pixels; the
 * style case writes files under a fresh temporary folder and deletes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using CyvaZa;
using GuiDB.Example;
using Xunit;

namespace GuiDB.Tests
{
    public class PrimitivesTests
    {
        private static DbPt P(double x, double y) => new DbPt(x, y);

        private static DbLine L(double x1, double y1, double x2, double y2) => new DbLine(P(x1, y1), P(x2, y2));

        /// <summary>
        /// The square (x0,y0)-(x0+size,y0+size), counter-clockwise.
        /// </summary>
        private static List<DbPt> Square(double x0, double y0, double size) =>
            new List<DbPt> { P(x0, y0), P(x0 + size, y0), P(x0 + size, y0 + size), P(x0, y0 + size) };

        /// <summary>
        /// A closed loop of lines through the points, as the floor code builds an outline.
        /// </summary>
        private static DbLoop Loop(List<DbPt> pts)
        {
            List<DbLine> lines = new List<DbLine>();
            // The modulo closes the outline: for four points the last line runs from pts[3] back
            // to pts[0]. Each line takes EleCopy results of its two points rather than the list's
            // own objects.
            for (int i = 0; i < pts.Count; i++) lines.Add(new DbLine(pts[i].EleCopy(), pts[(i + 1) % pts.Count].EleCopy(), 9));
            return new DbLoop(lines);
        }

        /// <summary>
        /// save and load are usually a shape's DataSave method and its BinaryReader constructor.
        /// </summary>
        private static T RoundTrip<T>(Action<BinaryWriter> save, Func<BinaryReader, T> load)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            save(w);
            // The writer is flushed before the stream is rewound so that every written byte is in
            // the stream when reading starts.
            w.Flush();
            ms.Position = 0;
            T res = load(new BinaryReader(ms));
            // Equal length and position means load read exactly what save wrote: a loader that
            // reads too few bytes, or a saver that writes extra, fails here.
            Assert.Equal(ms.Length, ms.Position);
            return res;
        }

        private static void AssertPt(double x, double y, DbPt pt, int digits = 6)
        {
            Assert.NotNull(pt);
            Assert.Equal(x, pt.X, digits);
            Assert.Equal(y, pt.Y, digits);
        }

        /// <summary>
        /// Both ends must lie inside 0..size on each axis, allowing 1e-6 for rounding.
        /// </summary>
        private static void AssertInSquare(DbLine l, double size)
        {
            foreach (DbPt p in new[] { l.ptSt, l.ptEnd })
            {
                Assert.InRange(p.X, -1e-6, size + 1e-6);
                Assert.InRange(p.Y, -1e-6, size + 1e-6);
            }
        }

        /// <summary>
        /// Each line becomes its (smaller X, larger X) pair rounded to 6 digits and the pairs are
        /// sorted by the first, so a comparison ignores line direction and the order the results
        /// came in; it only tells horizontal pieces apart by X.
        /// </summary>
        private static List<(double, double)> Xs(IEnumerable<DbLine> lines) =>
            lines.Select(l => (Math.Round(Math.Min(l.ptSt.X, l.ptEnd.X), 6), Math.Round(Math.Max(l.ptSt.X, l.ptEnd.X), 6))).OrderBy(t => t.Item1).ToList();

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void PointMoveRotateMirrorSaveLoad()
        {
            Host.Start(new GuiProject());
            DbPt pt = P(0, 5);
            // Move returns the moved point and leaves pt alone: the rotation below starts again
            // from (0,5), which turns a quarter turn counter-clockwise about the origin to (-5,0).
            AssertPt(3, 9, pt.Move(3, 4));
            AssertPt(-5, 0, pt.Rotate(P(0, 0), Math.PI / 2));
            // Mirroring in the X axis flips the sign of Y: (0,5) becomes (0,-5).
            AssertPt(0, -5, pt.Mirror(L(0, 0, 10, 0)));
            DbPt saved = new DbPt(1.5, -2.5, 3) { Status = (int)DbPt.EStatus.Selected };
            // The Selected status is written and read back as the int 1, together with X, Y and
            // the Z of 3.
            DbPt back = RoundTrip(saved.DataSave, r => new DbPt(r));
            Assert.Equal((1, 1.5, -2.5, 3.0), (back.Status, back.X, back.Y, back.Z));
        }

        [Fact]
        public void LineAndArcThroughThreePoints()
        {
            Host.Start(new GuiProject());
            DbLine line = L(0, 0, 10, 4);
            Assert.False(line.ifArc);
            // For a straight line ptMid is the midpoint: (0,0) and (10,4) give (5,2).
            AssertPt(5, 2, line.ptMid);
            // End, end, then a point the arc passes: the three points lie on the circle of radius
            // 10 about the origin, so the arc is the upper half with length 10 * pi, about 31.416.
            DbLine arc = new DbLine(P(10, 0), P(-10, 0), P(0, 10));
            Assert.True(arc.ifArc);
            AssertPt(0, 0, arc.GetArcCenter());
            Assert.Equal(10, arc.GetArcRadius(), 6);
            Assert.Equal(31.416, arc.GetLong(), 3);
            // drawing box and GDI angles (y down): from 180 deg sweeping 180 deg over the top
            Assert.Equal(new RectangleF(-10, -10, 20, 20), arc.Rec);
            Assert.Equal((180.0, 180.0), (arc.stAng, arc.toAng));
            // The reloaded line is still an arc with the same length.
            DbLine back = RoundTrip(arc.DataSave, r => new DbLine(r));
            Assert.True(back.ifArc);
            Assert.Equal(31.416, back.GetLong(), 3);
        }

        [Fact]
        public void RectangleAndCircle()
        {
            Host.Start(new GuiProject());
            // Corners may be given in either order; after GetRecLine, LUPt is the left-upper
            // corner (0,5) and RDPt the right-lower (10,0).
            DbRec rec = new DbRec(P(10, 0), P(0, 5));
            GMath.GetRecLine(rec);
            AssertPt(0, 5, rec.LUPt);
            AssertPt(10, 0, rec.RDPt);
            Assert.Equal((10.0, 5.0), (rec.Width, rec.Hight));
            Assert.True(GMath.IfIn(rec, P(5, 2), 0));
            Assert.False(GMath.IfIn(rec, P(12, 2), 1));
            // This line starts inside at (5,2) and leaves through the right edge x=10; the
            // vertical line at x=11 lies wholly to the right.
            Assert.True(GMath.IfCross(rec, L(5, 2, 20, 2)));
            Assert.False(GMath.IfCross(rec, L(11, -1, 11, 6)));

            // The number passed acts as a diameter in these checks: this circle has radius 2, so
            // it fits in the 10 by 5 rectangle, contains (6,3) and not (8,2.5), which is 3 from
            // its centre.
            DbCircle circle = new DbCircle(P(5, 2.5), 4);
            Assert.True(GMath.IfIn(rec, circle, 0));
            Assert.False(GMath.IfCross(rec, circle));
            // The same circle centred on the right edge x=10 crosses it.
            Assert.True(GMath.IfCross(rec, new DbCircle(P(10, 2.5), 4)));
            Assert.True(GMath.IfIn(circle, P(6, 3), 0));
            Assert.False(GMath.IfIn(circle, P(8, 2.5), 0));

            DbRec byCorners = new DbRec(P(0, 5), P(10, 0));     // its edges without GetRecLine
            Assert.Equal((10.0, 5.0), (byCorners.Width, byCorners.Hight));
            // The ellipse keeps Rad 20, pen 16 and its fill and ellipse flags through Move, and
            // both of its points shift by (10,5): the second one goes from (100,0) to (110,5).
            DbCircle ellipse = new DbCircle(P(0, 0), P(100, 0), 20, 16, true).Move(10, 5);
            Assert.Equal((16, true, true, 20.0), (ellipse.penIndex, ellipse.IfFill, ellipse.IfEll, ellipse.Rad));
            AssertPt(110, 5, ellipse.CPt2);
        }

        [Fact]
        public void Measuring()
        {
            Host.Start(new GuiProject());
            Assert.Equal(5, GMath.Distance(P(0, 0), P(3, 4)), 9);
            // The distance from a point to a line is the perpendicular one: (3,4) is 4 from the X
            // axis, with its foot at (3,0).
            Assert.Equal(4, GMath.Distance(L(0, 0, 10, 0), P(3, 4)), 9);
            AssertPt(3, 0, GMath.FootPt(L(0, 0, 10, 0), P(3, 4)));
            // Azimuths are radians counter-clockwise from +X in 0..2pi: straight down gives 3pi/2,
            // not -pi/2.
            Assert.Equal(Math.PI * 3 / 4, GMath.LineAzimuth(P(0, 0), P(-1, 1)), 9);
            Assert.Equal(Math.PI * 3 / 2, GMath.LineAzimuth(P(0, 0), P(0, -1)), 9);
            // (1,2) in axes turned 90 degrees at (10,10): x along +Y, y along -X
            AssertPt(1, 2, GMath.NewCor(P(10, 10), P(10, 11), P(9, 10), P(8, 11)));
            // an L-shape, clockwise
            Assert.Equal(75, GMath.CalPolygonArea(new List<DbPt> { P(0, 0), P(0, 10), P(5, 10), P(5, 5), P(10, 5), P(10, 0) }), 9);

            // foot on an arc of 270 degrees: the near point; where only the far one lies on the arc, that one
            DbLine big = new DbLine(P(10, 0), P(0, -10), P(-10, 0));
            // The arc runs counter-clockwise from (10,0) through (-10,0) to (0,-10); (0,12) is 2
            // from its point (0,10).
            AssertPt(0, 10, GMath.ArcFootPt(big, P(0, 12)));
            Assert.Equal(2, GMath.DistanceArc(big, P(0, 12)), 6);
            // For (5,-5) the near circle point (7.07,-7.07) lies in the quarter the arc skips, so
            // the far point (-7.07,7.07) is returned.
            AssertPt(-Math.Sqrt(50), Math.Sqrt(50), GMath.ArcFootPt(big, P(5, -5)), 5);
        }

        [Fact]
        public void Offsets()
        {
            Host.Start(new GuiProject());
            // Offsetting to the left (true) of the left-to-right line (0,0)-(10,0) by 2 moves both
            // ends up to y=2.
            DbLine off = GMath.LineOffset(L(0, 0, 10, 0), true, 2);
            AssertPt(0, 2, off.ptSt);
            AssertPt(10, 2, off.ptEnd);
            DbLine ver = GMath.LineVerOffset(L(0, 0, 10, 0), true, 2);
            AssertPt(0, 2, ver.ptSt);
            AssertPt(10, 2, ver.ptEnd);
            DbLine arc = new DbLine(P(10, 0), P(-10, 0), P(0, 10));
            // ArcOffset with true grows the radius by the distance and with false shrinks it: 10
            // gives 12 and 8.
            Assert.Equal(12, GMath.ArcOffset(arc, true, 2).GetArcRadius(), 6);
            Assert.Equal(8, GMath.ArcOffset(arc, false, 2).GetArcRadius(), 6);
            // counter-clockwise arc: its left is the centre side
            Assert.Equal(8, GMath.LineArcOffset(arc, true, 2).GetArcRadius(), 6);
            Assert.Equal(12, GMath.LineArcOffset(arc, false, 2).GetArcRadius(), 6);
            // Offsetting 10 towards the centre would leave radius 0, and the result is null.
            Assert.Null(GMath.LineArcOffset(arc, true, 10));
            // On a straight line, false offsets to the right: y=0 moves to y=-2.
            AssertPt(0, -2, GMath.LineArcOffset(L(0, 0, 10, 0), false, 2).ptSt);
            // Four parts give five points including both ends, 45 degrees apart, so the middle one
            // is the arc's top (0,10).
            List<DbPt> pts = GMath.GetAcrDivPts(arc, 4);
            Assert.Equal(5, pts.Count);
            AssertPt(10, 0, pts[0]);
            AssertPt(0, 10, pts[2]);
            AssertPt(-10, 0, pts[4]);
            Assert.All(pts, p => Assert.Equal(10, GMath.Distance(P(0, 0), p), 6));
        }

        [Fact]
        public void Intersections()
        {
            Host.Start(new GuiProject());
            AssertPt(5, 0, GMath.LineCrossPt(L(0, 0, 10, 0), L(5, -5, 5, 5)));
            // The second line climbs 0.1 over 10, about 0.57 degrees, inside the 1 degree
            // tolerance checked later, so there is no crossing even though the infinite lines meet
            // at x=-100.
            Assert.Null(GMath.LineCrossPt(L(0, 0, 10, 0), L(0, 1, 10, 1.1)));
            // Circles built with 10 here behave as radius 5 circles: centres 6 apart meet at x=3
            // with y=+-4.
            GMath.CircleCross(new DbCircle(P(0, 0), 10), new DbCircle(P(6, 0), 10), out DbPt c1, out DbPt c2);
            // The two crossings come back in no fixed order, so they are rounded and sorted by Y
            // before comparing.
            Assert.Equal(new[] { (3.0, -4.0), (3.0, 4.0) }, new[] { c1, c2 }.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6))).OrderBy(t => t.Item2));
            // the circles r=5 at (0,0) and (6,0) cross at (3,4) and (3,-4): an upper and a lower half arc share
            // neither, two upper half arcs share (3,4)
            GMath.ArcCross(new DbLine(P(5, 0), P(-5, 0), P(0, 5)), new DbLine(P(1, 0), P(11, 0), P(6, -5)), out DbPt a1, out DbPt a2);
            Assert.Null(a1 ?? a2);
            GMath.ArcCross(new DbLine(P(5, 0), P(-5, 0), P(0, 5)), new DbLine(P(11, 0), P(1, 0), P(6, 5)), out a1, out a2);
            AssertPt(3, 4, a1 ?? a2);
            // Only one of the two outputs is set when a single crossing lies on both arcs.
            Assert.True(a1 == null || a2 == null);
        }

        [Fact]
        public void Containment()
        {
            Host.Start(new GuiProject());
            List<DbPt> square = Square(0, 0, 10);
            Assert.True(GMath.IfPtInPolygon(P(5, 5), square));
            Assert.False(GMath.IfPtInPolygon(P(15, 5), square));
            DbRegion reg = new DbRegion(new List<DbLoop> { Loop(square), Loop(Square(4, 4, 2)) });
            Assert.True(GMath.IfPtInRegion(P(2, 2), reg));
            // The second loop is a hole: (5,5) lies in it, so it is outside the region.
            Assert.False(GMath.IfPtInRegion(P(5, 5), reg));
            // A point on the outer edge is not counted as inside.
            Assert.False(GMath.IfPtInRegion(P(0, 5), reg));
            Assert.True(GMath.IfPtOutRegion(P(5, 5), reg));
            // Direction gives 1 for a point left of the line, -1 right of it and 0 on the line's
            // extension, even beyond the segment's end at (30,0).
            Assert.Equal(1, GMath.Direction(L(0, 0, 10, 0), P(3, 2)));
            Assert.Equal(-1, GMath.Direction(L(0, 0, 10, 0), P(3, -2)));
            Assert.Equal(0, GMath.Direction(L(0, 0, 10, 0), P(30, 0)));
        }

        [Fact]
        public void ClipLineByPolygonAndRegion()
        {
            Host.Start(new GuiProject());
            DbLine line = L(-5, 5, 15, 5);
            DbRegion reg = new DbRegion(Loop(Square(0, 0, 10)));
            // The line y=5 from x=-5 to 15 is cut by the square 0..10 into one inside piece and
            // two outside pieces.
            Assert.Equal(new[] { (0.0, 10.0) }, Xs(GMath.LineSegmentInRegion(line, reg)));
            Assert.Equal(new[] { (-5.0, 0.0), (10.0, 15.0) }, Xs(GMath.LineSegmentOutRegion(line, reg)));
            Assert.Equal(new[] { (0.0, 10.0) }, Xs(GMath.LineSegmentInPolygonNew(line, Square(0, 0, 10))));
            Assert.Equal(new[] { (-5.0, 0.0), (10.0, 15.0) }, Xs(GMath.LineSegmentOutPolygon(line, Square(0, 0, 10))));
            // BeamLineOutPolygon returns the outside pieces as cont and the inside pieces as dash,
            // and each dash piece gets pen index 5.
            GMath.BeamLineOutPolygon(L(-5, 5, 15, 5), Square(0, 0, 10), out List<DbLine> cont, out List<DbLine> dash);
            Assert.Equal(new[] { (-5.0, 0.0), (10.0, 15.0) }, Xs(cont));
            Assert.Equal(new[] { (0.0, 10.0) }, Xs(dash));
            Assert.All(dash, l => Assert.Equal(5, l.penIndex));

            // the top edge cuts the half circle twice; an arc wholly inside is dashed
            List<DbPt> box9 = new List<DbPt> { P(0, -1), P(10, -1), P(10, 9), P(0, 9) };
            // Half circle radius 10 about (5,0): it meets x=0 and x=10 at y=8.66 below the box top
            // 9, so its outside parts are two 60 degree ends of 10pi/3 each and the top part where
            // sin > 0.9, whose length is 10 * (pi - 2 asin 0.9); the two stretches between are
            // dashed.
            GMath.BeamLineOutPolygon(new DbLine(P(15, 0), P(-5, 0), P(5, 10)), box9, out List<DbLine> arcCont, out List<DbLine> arcDash);
            Assert.Equal(3, arcCont.Count);
            Assert.Equal(20 * Math.PI / 3 + 10 * (Math.PI - 2 * Math.Asin(0.9)), arcCont.Sum(a => a.GetLong()), 3);
            Assert.Equal(2, arcDash.Count);
            // A radius 2 half circle about (5,0) reaches only y=2, so it lies wholly in the box
            // and comes back as one dashed arc.
            GMath.BeamLineOutPolygon(new DbLine(P(7, 0), P(3, 0), P(5, 2)), box9, out arcCont, out arcDash);
            Assert.Empty(arcCont);
            Assert.Equal(5, Assert.Single(arcDash).penIndex);
        }

        [Fact]
        public void LineMergeAll()
        {
            Host.Start(new GuiProject());
            List<DbLine> lines = new List<DbLine> { L(0, 0, 5, 0), L(4, 0, 10, 0) };
            GMath.LineMergeAll(lines);
            DbLine merged = Assert.Single(lines);
            AssertPt(0, 0, merged.ptSt);
            AssertPt(10, 0, merged.ptEnd);
        }

        [Fact]
        public void OrientedBoxesAndCollision()
        {
            Host.Start(new GuiProject());
            DbRec rec = new DbRec(P(0, 10), P(10, 0));
            GMath.GetRecLine(rec);
            RecBox box = new RecBox(rec);
            // The box's corners come in counter-clockwise order from the lower-left corner.
            Assert.Equal(new[] { (0.0, 0.0), (10.0, 0.0), (10.0, 10.0), (0.0, 10.0) }, box.Pts.Select(p => (p.X, p.Y)));
            Assert.True(box.IfNor);
            // a beam 20 long at 45 degrees, 2 wide
            RecBox beam = new RecBox(L(20, 0, 20 + 10 * Math.Sqrt(2), 10 * Math.Sqrt(2)), 1);
            Assert.False(beam.IfNor);
            Assert.Equal((20.0, 2.0), (Math.Round(beam.LengthX, 6), Math.Round(beam.LengthY, 6)));
            // The beam starts at (20,0) and runs away from the 10 x 10 box, so they do not
            // overlap; the next beam starts at (5,5) inside it.
            Assert.False(GMath.RecCoin(box, beam));
            Assert.True(GMath.RecCoin(box, new RecBox(L(5, 5, 5 + 10 * Math.Sqrt(2), 5 + 10 * Math.Sqrt(2)), 1)));
            // A horizontal beam covering x 12..20 leaves a gap of 2 to the box edge x=10: a third
            // argument of 3 gives an overlap, 0.5 does not.
            Assert.True(GMath.RecCoin(box, new RecBox(L(12, 5, 20, 5), 1), 3));
            Assert.False(GMath.RecCoin(box, new RecBox(L(12, 5, 20, 5), 1), 0.5));
        }

        [Fact]
        public void TextLayoutBoxAndSaveLoad()
        {
            Host.Start(new GuiProject());
            DbText text = new DbText(P(1000, 2000), 0, 0, "AB12", 0, 2);
            // CalOutRec builds TextRec from the text measured with font group 3, compared below
            // against the same measurement done directly.
            text.CalOutRec(DbElement.graphics_font, 3);
            SizeF size = DbElement.graphics_font.MeasureString("AB12", Host.Fonts[3][0], 0, StringFormat.GenericTypographic);
            Assert.Equal(1, text.FormatIndex);
            // The top edge is the text width plus 50, and the bottom edge's middle sits 50 above
            // the insert point, so the box stands over the point.
            Assert.Equal(size.Width + 50, text.TextRec.Line_U.GetLong(), 3);
            Assert.Equal(size.Height + 50 - 50, text.TextRec.Line_L.GetLong(), 3);
            AssertPt(1000, 2000 + 50, text.TextRec.Line_D.GetMid(), 3);
            AssertPt(1000, 2000 + size.Height + 50, text.TextRec.Line_U.GetMid(), 3);

            // The angle is in degrees; 90 turns the box clockwise about the insert point.
            text.Ang = 90;
            text.CalOutRec(DbElement.graphics_font, 3);
            // turned clockwise: the top edge is now to the right of the point
            AssertPt(1000 + size.Height + 50, 2000, text.TextRec.Line_U.GetMid(), 3);

            // TextRec is checked on the loaded text without another CalOutRec, so the rotated box
            // comes back from the load.
            DbText back = RoundTrip(text.DataSave, r => new DbText(r));
            Assert.Equal(("AB12", 0, 1, 90.0), (back.TextStr, back.TypeIndex, back.FormatIndex, back.Ang));
            AssertPt(1000 + size.Height + 50, 2000, back.TextRec.Line_U.GetMid(), 3);
        }

        [Fact]
        public void HatchLinesAndMotif()
        {
            Host.Start(new GuiProject());
            List<DbPt> square = Square(0, 0, 1000);
            DbHatch lines = new DbHatch(square, 0, 100);
            // 45 degree lines 200 apart across a 1000 square: the diagonal and 3 on each side
            Assert.Equal(7, lines.hLines.Count);
            // The longest line is the full diagonal, 1000 * sqrt 2.
            Assert.Equal(1000 * Math.Sqrt(2), lines.hLines.Max(l => l.GetLong()), 3);
            Assert.All(lines.hLines, l =>
            {
                Assert.Equal(Math.PI / 4, GMath.LineAng(l.ptSt, l.ptEnd), 6);
                AssertInSquare(l, 1000);
            });
            // The reloaded hatch has the same outline points and the same number of lines.
            DbHatch back = RoundTrip(lines.DataSave, r => new DbHatch(r));
            Assert.Equal(lines.hLines.Count, back.hLines.Count);
            Assert.Equal(lines.Pts, back.Pts);

            DbHatch motif = new DbHatch(square, 9, 100);
            // an L of two 200 lines every 300 x 300 from (0,0): 4 x 4 Ls, less the 8 legs lying on the square's
            // left and bottom edges; the legs of the Ls at 900 that leave the square are cut to 100
            Assert.Equal(24, motif.hLines.Count);
            Assert.Equal(6, motif.hLines.Count(l => Math.Abs(l.GetLong() - 100) < 1e-6));
            Assert.All(motif.hLines, l => AssertInSquare(l, 1000));
        }

        [Fact]
        public void LoopAndRegionRangeSaveLoad()
        {
            Host.Start(new GuiProject());
            DbLoop outer = new DbLoop(new List<DbLine>
            {
                L(0, 0, 100, 0), L(100, 0, 100, 50),
                new DbLine(P(100, 50), P(0, 50), P(50, 100)),
                L(0, 50, 0, 0),
            });
            DbRegion reg = new DbRegion(outer);
            // the top arc has centre (50,50) and radius 50: the range reaches y=100 (plus the 1 margin)
            Assert.Equal((-1, -1, 101, 101), (reg.minX, reg.minY, reg.maxX, reg.maxY));
            DbRegion back = RoundTrip(reg.DataSave, r => new DbRegion(r));
            Assert.Equal((-1, -1, 101, 101), (back.minX, back.minY, back.maxX, back.maxY));
            Assert.Equal(4, back.Loops[0].Lines.Count);
            Assert.True(back.Loops[0].Lines[2].ifArc);
            // (50,90) is 40 from the arc centre (50,50) and lies inside; (5,90) is about 60 away
            // and lies outside.
            Assert.True(GMath.IfPtInRegion(P(50, 90), back));
            Assert.False(GMath.IfPtInRegion(P(5, 90), back));
            // Ranges are compared with their margins: 99..111 meets -1..101, while 109..121 lies
            // beyond 101.
            Assert.True(reg.IfRangeCross(new DbRegion(Loop(Square(100, 100, 10)))));
            Assert.False(reg.IfRangeCross(new DbRegion(Loop(Square(110, 0, 10)))));
        }

        [Fact]
        public void StyleRegistries()
        {
            Host.Start(new GuiProject());
            // A fresh folder name per run keeps runs from reading one another's files.
            string root = Path.Combine(Path.GetTempPath(), "prim_styles_" + Guid.NewGuid().ToString("N"));
            // the managers join folder and name with a backslash: under Mono the file is "s\name" in root
            string dir = Directory.CreateDirectory(Path.Combine(root, "s")).FullName;
            try
            {
                // Two pen lists exist before any style is added, so the first style gets index 2.
                List<List<Pen>> pens = new List<List<Pen>> { new List<Pen>(), new List<Pen>() };
                GuiLineStyleManage lines = new GuiLineStyleManage();
                lines.Add(pens, new GuiLineStyle("a", Color.Red, 2, new float[] { 4, 2 }));
                lines.Add(pens, new GuiLineStyle("b", Color.Blue, 1) { ifUse = false });
                lines.Add(pens, new GuiLineStyle("c", Color.Green, 1));
                Assert.Equal(new[] { 2, 3, 4 }, lines.LineStyleInfoList.Select(s => s.Index));
                // Each Add appends one pen list, unused styles included: 2 + 3 = 5.
                Assert.Equal(5, pens.Count);
                Assert.Equal(new[] { "a", "c" }, lines.GetUseLineStyleList().Select(s => s.Name));
                lines.LineStyleSave(dir, "line.sty");
                GuiLineStyleManage linesBack = new GuiLineStyleManage();
                linesBack.LineStyleLoad(dir, "line.sty");
                // Only styles in use are saved, and they keep their indices 2 and 4 rather than
                // being renumbered.
                Assert.Equal(new[] { (2, "a"), (4, "c") }, linesBack.LineStyleInfoList.Select(s => (s.Index, s.Name)));
                Assert.Equal(Color.Red.ToArgb(), linesBack.LineStyleInfoList[0].pen[0].Color.ToArgb());

                GuiTextStyleManage texts = new GuiTextStyleManage();
                // Two style groups; each Add below passes 1 for the group, and indices count from
                // 0 within it.
                texts.TextStyleInfoList = new[] { new ObservableCollection<GuiTextStyle>(), new ObservableCollection<GuiTextStyle>() };
                List<Font> fonts = new List<Font>();
                texts.Add(fonts, new GuiTextStyle("t0", new Font(FontFamily.GenericSansSerif, 300, GraphicsUnit.Pixel)), 1, 1);
                texts.Add(fonts, new GuiTextStyle("t1", new Font(FontFamily.GenericSansSerif, 200, GraphicsUnit.Pixel)) { ifUse = false }, 1, 1);
                Assert.Equal(new[] { (0, 1), (1, 1) }, texts.TextStyleInfoList[1].Select(s => (s.Index, s.groupIndex)));
                texts.TextStyleSave(dir, "text.sty");
                GuiTextStyleManage textsBack = new GuiTextStyleManage();
                textsBack.TextStyleLoad(dir, "text.sty");
                // Both groups come back; group 0 stays empty and group 1 holds only the used t0.
                Assert.Equal(2, textsBack.TextStyleInfoList.Length);
                Assert.Empty(textsBack.TextStyleInfoList[0]);
                Assert.Equal(new[] { "t0" }, textsBack.TextStyleInfoList[1].Select(s => s.Name));

                GuiDimStyleManage dims = new GuiDimStyleManage();
                List<GuiDimStyle> gDims = new List<GuiDimStyle>();
                dims.Add(gDims, new GuiDimStyle("d0") { ifUse = false });
                dims.Add(gDims, new GuiDimStyle("d1"));
                dims.DimStyleSave(dir, "dim.sty");
                GuiDimStyleManage dimsBack = new GuiDimStyleManage();
                dimsBack.DimStyleLoad(dir, "dim.sty");
                // d0 took index 0 and d1 index 1; the unused d0 is dropped on save, and d1 keeps
                // index 1.
                Assert.Equal(new[] { (1, "d1") }, dimsBack.DimStyleInfoList.Select(s => (s.Index, s.Name)));
            }
            finally
            {
                // Removes the folder and all style files in it even when an assertion failed.
                Directory.Delete(root, true);
            }
        }

        // ---------------------------------------------------------------- rules the jobs rest on

        [Theory]
        [InlineData(-10, 0, 10, 0, 0, 10, 180, 180, 31.4159)]   // clockwise upper half
        [InlineData(0, -10, 0, 10, 10, 0, 270, 180, 31.4159)]   // across azimuth 0
        [InlineData(10, 0, 0, -10, -10, 0, 90, 270, 47.1239)]   // three quarters
        public void Arc_GdiAnglesAndLength(double x1, double y1, double x2, double y2, double xm, double ym, double stAng, double toAng, double len)
        {
            Host.Start(new GuiProject());
            DbLine arc = new DbLine(P(x1, y1), P(x2, y2), P(xm, ym));
            // The angles are GDI degrees, measured with Y pointing down; rounding to 6 digits
            // absorbs float noise. The last row's three-quarter arc is 0.75 * 2pi * 10 = 47.12
            // long.
            Assert.Equal((stAng, toAng), (Math.Round(arc.stAng, 6), Math.Round(arc.toAng, 6)));
            Assert.Equal(len, arc.GetLong(), 3);
        }

        [Fact]
        public void Arc_ThroughCollinearPointsIsStraight_AndMoveKeepsArc()
        {
            Host.Start(new GuiProject());
            // A middle point on the line through both ends gives a straight line, and ptMid
            // becomes the true midpoint (5,0), not the given (3,0).
            DbLine line = new DbLine(P(0, 0), P(10, 0), P(3, 0));
            Assert.False(line.ifArc);
            AssertPt(5, 0, line.ptMid);
            Assert.Equal(10, line.GetLong(), 9);

            // The arc through (6,8) is the same upper half of radius 10; after the move its centre
            // is (100,50).
            DbLine arc = new DbLine(P(10, 0), P(-10, 0), P(6, 8)).Move(100, 50);
            Assert.True(arc.ifArc);
            AssertPt(100, 50, arc.GetArcCenter());
            // ptMid is the arc's middle point (0,10) moved, not the (6,8) it was built from.
            AssertPt(100, 60, arc.ptMid);
            // The box's top is -60: Y is negated for drawing, so world y 40..60 becomes -60..-40.
            Assert.Equal(new RectangleF(90, -60, 20, 20), arc.Rec);
            Assert.Equal((180.0, 180.0), (Math.Round(arc.stAng, 6), Math.Round(arc.toAng, 6)));
        }

        [Fact]
        public void Arc_DrawnOverItsMiddlePoint()
        {
            Host.Start(new GuiProject());
            Bitmap bmp = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.TranslateTransform(50, 50);
                g.ScaleTransform(2, 2);
                // With the translate and scale of 2, world (x,y) lands on pixel (50 + 2x, 50 -
                // 2y).
                new DbLine(P(20, 0), P(-20, 0), P(0, 20), 1).Draw(g);
            }
            // world (0,20) is at pixel (50,10); the lower half, world (0,-20), is not drawn
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(50, 10).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(50, 90).ToArgb());

            // a selected line and circle are drawn with the pens handed in (the selection's red)
            bmp = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.TranslateTransform(0, 50);
                // The line lies on y=0, pixel row 50; the circle about (50,0) with 40 passed
                // reaches pixel (50,30), 20 above its centre.
                new DbLine(P(0, 0), P(100, 0), 20).Draw(g, Host.Pens[13]);
                new DbCircle(P(50, 0), 40, 20).Draw(g, Host.Pens[13]);
            }
            foreach (Color c in new[] { bmp.GetPixel(10, 50), bmp.GetPixel(50, 30) })
                Assert.True(c.R > 100 && c.G < 50 && c.B < 50, c.ToString());
        }

        [Fact]
        public void Rectangle_DrawLineIfWhite_MidLineWithLastPen()
        {
            Host.Start(new GuiProject());
            // A 40 x 20 rectangle centred on the origin, drawn with the origin at pixel (50,50).
            DbRec rec = new DbRec(P(-20, 10), P(20, -10), 1);
            GMath.GetRecLine(rec);
            Bitmap bmp = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.TranslateTransform(50, 50);
                rec.DrawLine(g, ifWhite: true);
            }
            // the middle line between the left and right edges, in GPens[1]'s last pen
            Assert.Equal(Host.Pens[1].Last().Color.ToArgb(), bmp.GetPixel(50, 50).ToArgb());
            // Five pixels above the middle line is inside the rectangle, where nothing is drawn.
            Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(50, 45).ToArgb());
        }

        [Fact]
        public void Point_MirrorOnTheLineAndMirrorSelf()
        {
            Host.Start(new GuiProject());
            // A point on the mirror line stays where it is.
            AssertPt(3, 0, P(3, 0).Mirror(L(0, 0, 10, 0)));
            DbPt pt = P(0, 5);
            // MirrorSelf changes pt in place; mirroring in y=x swaps the coordinates, (0,5) to
            // (5,0).
            pt.MirrorSelf(L(0, 0, 10, 10));
            AssertPt(5, 0, pt);
        }

        [Theory]
        [InlineData(2, true)]      // just over the 1 degree tolerance
        [InlineData(179.5, false)] // parallel, the other way round
        public void LineCrossPt_ParallelTolerance(double deg, bool crosses)
        {
            Host.Start(new GuiProject());
            // A line from (5,0) at the given angle: it always touches the X axis line at (5,0), so
            // only the angle decides the result.
            DbLine other = new DbLine(P(5, 0), P(5 + 10 * Math.Cos(deg * Math.PI / 180), 10 * Math.Sin(deg * Math.PI / 180)));
            DbPt pt = GMath.LineCrossPt(L(0, 0, 10, 0), other);
            if (crosses) AssertPt(5, 0, pt);
            else Assert.Null(pt);
        }

        [Fact]
        public void CircleCross_TangentAndApart()
        {
            Host.Start(new GuiProject());
            // Radius 5 circles with centres 10 apart touch once at (5,0), and the second output
            // stays null.
            GMath.CircleCross(new DbCircle(P(0, 0), 10), new DbCircle(P(10, 0), 10), out DbPt t1, out DbPt t2);
            AssertPt(5, 0, t1);
            Assert.Null(t2);
            // Centres 11 apart leave a gap of 1, so both outputs are null.
            GMath.CircleCross(new DbCircle(P(0, 0), 10), new DbCircle(P(11, 0), 10), out DbPt a1, out DbPt a2);
            Assert.Null(a1 ?? a2);
        }

        [Fact]
        public void Segments_CrossOnlyWithinBoth()
        {
            Host.Start(new GuiProject());
            AssertPt(5, 0, GMath.LiSegmentCross(L(0, 0, 10, 0), L(5, -5, 5, 5)));
            // The vertical piece from y=1 up never reaches y=0, so the two segments do not cross.
            Assert.Null(GMath.LiSegmentCross(L(0, 0, 10, 0), L(5, 1, 5, 5)));
            // a segment against the infinite other line
            AssertPt(5, 0, GMath.Line_SegmentCross(L(0, 0, 10, 0), L(5, 1, 5, 5)));
            // The line through x=15 meets y=0 beyond the first segment's end at x=10.
            Assert.Null(GMath.Line_SegmentCross(L(0, 0, 10, 0), L(15, 1, 15, 5)));
            // a line segment and an arc: the upper half circle r=10 meets x=6 at y=8 only
            AssertPt(6, 8, GMath.LineSegmentArcCross(L(6, -20, 6, 20), new DbLine(P(10, 0), P(-10, 0), P(0, 10))));
            // This piece ends at y=5, below the arc's point (6,8), and the lower crossing (6,-8)
            // is not on the upper half.
            Assert.Null(GMath.LineSegmentArcCross(L(6, -20, 6, 5), new DbLine(P(10, 0), P(-10, 0), P(0, 10))));
        }

        [Fact]
        public void Loop_PointInside_RayThroughVertexAndArcEdge()
        {
            Host.Start(new GuiProject());
            // the upward ray from (5,2) passes the apex (5,10)
            DbLoop triangle = Loop(new List<DbPt> { P(0, 0), P(10, 0), P(5, 10) });
            Assert.True(GMath.IfPtInLoop(P(5, 2), triangle));
            Assert.False(GMath.IfPtInLoop(P(5, 12), triangle));
            // A point on the triangle's base counts as outside.
            Assert.False(GMath.IfPtInLoop(P(5, 0), triangle));
            DbLoop halfDisc = new DbLoop(new List<DbLine> { L(-10, 0, 10, 0), new DbLine(P(10, 0), P(-10, 0), P(0, 10)) });
            // The arc passes x=6 at y=8, so 7.9 is inside the half disc and 8.1 outside.
            Assert.True(GMath.IfPtInLoop(P(6, 7.9), halfDisc));
            Assert.False(GMath.IfPtInLoop(P(6, 8.1), halfDisc));
            Assert.False(GMath.IfPtInLoop(P(6, -1), halfDisc));
            Assert.True(GMath.IfAnLockLoop(Loop(Square(0, 0, 10))));
            // The same square with its points reversed runs clockwise.
            Assert.False(GMath.IfAnLockLoop(Loop(Square(0, 0, 10).AsEnumerable().Reverse().ToList())));
        }

        [Fact]
        public void Region_WithHole_ClipsLineAndArc()
        {
            Host.Start(new GuiProject());
            DbRegion reg = new DbRegion(new List<DbLoop> { Loop(Square(0, 0, 10)), Loop(Square(4, 4, 2)) });
            DbLine line = L(-5, 5, 15, 5);
            // The hole 4..6 splits the inside piece in two and adds an outside piece between them.
            Assert.Equal(new[] { (0.0, 4.0), (6.0, 10.0) }, Xs(GMath.LineSegmentInRegion(line, reg)));
            Assert.Equal(new[] { (-5.0, 0.0), (4.0, 6.0), (10.0, 15.0) }, Xs(GMath.LineSegmentOutRegion(line, reg)));
            // For a region the outside pieces, the hole's included, are the continuous ones and
            // the inside pieces are dashed.
            GMath.BeamLineOutRegion(line, reg, out List<DbLine> cont, out List<DbLine> dash);
            Assert.Equal(new[] { (-5.0, 0.0), (4.0, 6.0), (10.0, 15.0) }, Xs(cont));
            Assert.Equal(new[] { (0.0, 4.0), (6.0, 10.0) }, Xs(dash));

            // the upper half circle r=10 at (5,0) leaves the box 0..10 x -1..11 at x=0 and x=10 (y=8.66): its out parts are the 60 degree ends
            List<DbPt> box = new List<DbPt> { P(0, -1), P(10, -1), P(10, 11), P(0, 11) };
            List<DbLine> arcsOut = GMath.LineSegmentOutRegion(new DbLine(P(15, 0), P(-5, 0), P(5, 10)), new DbRegion(Loop(box)));
            Assert.Equal(2, arcsOut.Count);
            Assert.All(arcsOut, a => { Assert.True(a.ifArc); Assert.Equal(10 * Math.PI / 3, a.GetLong(), 3); });
            List<DbLine> arcsOutPoly = GMath.LineSegmentOutPolygon(new DbLine(P(15, 0), P(-5, 0), P(5, 10)), box);
            Assert.Equal(2, arcsOutPoly.Count);
            Assert.All(arcsOutPoly, a => Assert.Equal(10 * Math.PI / 3, a.GetLong(), 3));
            List<DbLine> arcsOut9 = GMath.LineSegmentOutPolygon(new DbLine(P(15, 0), P(-5, 0), P(5, 10)), new List<DbPt> { P(0, -1), P(10, -1), P(10, 9), P(0, 9) });
            // With the box top at 9 instead of 11 the arc also leaves through the top, between the
            // points where sin > 0.9, giving a third outside piece.
            Assert.Equal(3, arcsOut9.Count);
            Assert.Equal(20 * Math.PI / 3 + 10 * (Math.PI - 2 * Math.Asin(0.9)), arcsOut9.Sum(a => a.GetLong()), 3);
        }

        [Fact]
        public void LineMergeAll_GapsDuplicatesAndArcs()
        {
            Host.Start(new GuiProject());
            List<DbLine> gap = new List<DbLine> { L(0, 0, 4, 0), L(6, 0, 10, 0) };
            GMath.LineMergeAll(gap);
            // Pieces with a gap between them stay apart.
            Assert.Equal(new[] { (0.0, 4.0), (6.0, 10.0) }, Xs(gap));

            // A reversed duplicate merges with the first line; the parallel line at y=1 stays
            // separate, leaving two.
            List<DbLine> dup = new List<DbLine> { L(0, 0, 4, 0), L(4, 0, 0, 0), L(0, 1, 4, 1) };
            GMath.LineMergeAll(dup);
            Assert.Equal(2, dup.Count);

            List<DbLine> inside = new List<DbLine> { L(0, 0, 10, 0), L(2, 0, 3, 0) };
            GMath.LineMergeAll(inside);
            Assert.Equal(new[] { (0.0, 10.0) }, Xs(inside));

            double h = 10 / Math.Sqrt(2);
            // Two quarter arcs of the radius 10 circle about the origin, meeting at (0,10); merged
            // they form the upper half, 10pi long.
            List<DbLine> arcs = new List<DbLine> { new DbLine(P(10, 0), P(0, 10), P(h, h)), new DbLine(P(0, 10), P(-10, 0), P(-h, h)) };
            GMath.LineMergeAll(arcs);
            DbLine arc = Assert.Single(arcs);
            Assert.Equal(31.4159, arc.GetLong(), 3);
            AssertPt(0, 10, GMath.GetArcMid(arc.ptSt, arc.ptEnd, arc.ptMid));
        }

        [Fact]
        public void RecCoin_BoxAgainstArc()
        {
            Host.Start(new GuiProject());
            // a 2000 arc of radius 1000 around (0,0), 200 wide, and boxes on and off it
            DbLine arc = new DbLine(P(1000, 0), P(-1000, 0), P(0, 1000));
            // The arc has radius 1000 and 100 acts as a half width: a box at y=950 with half width
            // 20 reaches 970 and touches it; at 800 it is 180 short of the arc.
            Assert.True(GMath.RecCoin(new RecBox(L(-50, 950, 50, 950), 20), arc, 100));
            Assert.False(GMath.RecCoin(new RecBox(L(-50, 800, 50, 800), 20), arc, 100));
            // y=-950 lies near the lower half of the circle, where the arc does not run.
            Assert.False(GMath.RecCoin(new RecBox(L(-50, -950, 50, -950), 20), arc, 100));
            // an arc under 500 long is taken as its chord
            Assert.True(GMath.RecCoin(new RecBox(L(45, 45, 55, 55), 5), new DbLine(P(100, 0), P(0, 100), P(70.71, 70.71)), 5));
        }

        [Fact]
        public void ArcLoops_TurnAndRangeFollowTheArcDirection()
        {
            Host.Start(new GuiProject());
            // the loop's turn is read from a point just left of its first edge (an arc here)
            DbLoop ccw = new DbLoop(new List<DbLine> { new DbLine(P(10, 0), P(-10, 0), P(0, 10)), L(-10, 0, 10, 0) });
            DbLoop cw = new DbLoop(new List<DbLine> { new DbLine(P(-10, 0), P(10, 0), P(0, 10)), L(10, 0, -10, 0) });
            Assert.True(GMath.IfAnLockLoop(ccw));
            Assert.False(GMath.IfAnLockLoop(cw));
            // a clockwise lower half circle: the range follows the arc down to y=-10
            DbRegion lower = new DbRegion(new DbLoop(new List<DbLine> { new DbLine(P(-10, 0), P(10, 0), P(0, -10)), L(10, 0, -10, 0) }));
            // Minimum Y -10 and maximum Y 0, each widened by the 1 margin.
            Assert.Equal((-11, -11, 11, 1), (lower.minX, lower.minY, lower.maxX, lower.maxY));
        }

        [Theory]
        [InlineData(1, 2, 0, 1000, 2000)]   // left, above: the box runs right from the point
        [InlineData(2, 2, 2, -1000, 2000)]  // right, above
        [InlineData(1, 1, 3, 1000, -2000)]  // left, below
        [InlineData(0, 0, 7, 0, 0)]         // centre, middle
        public void Text_FormatAndBoxSide(int hor, int ver, int format, int dx, int dy)
        {
            Host.Start(new GuiProject());
            DbText text = new DbText(P(0, 0), 0, 0, "ABCDEFGH", hor, ver);
            text.CalOutRec(DbElement.graphics_font, 3);
            Assert.Equal(format, text.FormatIndex);
            DbRec r = text.TextRec;
            // The box centre is taken as the mean of the left and right edge midpoints for X and
            // of the top and bottom ones for Y.
            double cx = (r.Line_L.GetMid().X + r.Line_R.GetMid().X) / 2, cy = (r.Line_U.GetMid().Y + r.Line_D.GetMid().Y) / 2;
            // Dividing by 100 before rounding makes any offset under 50 count as 0, so only the
            // side of the point matters.
            Assert.Equal(Math.Sign(dx), Math.Sign(Math.Round(cx / 100)));
            Assert.Equal(Math.Sign(dy), Math.Sign(Math.Round(cy / 100)));
        }

        [Theory]
        [InlineData(0, 50, 15)]     // half the scale, twice the lines
        [InlineData(2, 100, 14)]    // both diagonals
        [InlineData(-1, 100, 0)]    // no pattern
        public void Hatch_LineCountByPatternAndScale(int brush, double sc, int count)
        {
            Host.Start(new GuiProject());
            DbHatch hatch = new DbHatch(Square(0, 0, 1000), brush, sc);
            // The brush selects the pattern and the scale spaces it: brush 0 at 50 gives 15 lines
            // where 100 gave 7.
            Assert.Equal(count, hatch.hLines.Count);
            Assert.All(hatch.hLines, l => AssertInSquare(l, 1000));
        }

        [Fact]
        public void Hatch_ConcaveOutlineCutsLinesInTwo()
        {
            Host.Start(new GuiProject());
            // a U: two 300 wide prongs with a 400 gap, joined below y=300; brick pattern 15 has horizontal lines every 200
            List<DbPt> u = new List<DbPt> { P(0, 0), P(1000, 0), P(1000, 1000), P(700, 1000), P(700, 300), P(300, 300), P(300, 1000), P(0, 1000) };
            DbHatch hatch = new DbHatch(u, 15, 100);
            // Keeps only the horizontal hatch lines lying at y=600, halfway up the prongs.
            List<DbLine> at600 = hatch.hLines.Where(l => Math.Abs(l.ptSt.Y - 600) < 1e-6 && Math.Abs(l.ptEnd.Y - 600) < 1e-6).ToList();
            Assert.Equal(new[] { (0.0, 300.0), (700.0, 1000.0) }, Xs(at600));
            // No hatch line's midpoint may fall in the U's gap x 300..700, y 300..1000.
            Assert.All(hatch.hLines, l => Assert.False(GMath.IfPtInPolygonNew(l.GetMid(), new List<DbPt> { P(300, 300), P(700, 300), P(700, 1000), P(300, 1000) })));
        }

        [Fact]
        public void Region_OldVersionLoadRecalculatesRange()
        {
            Host.Start(new GuiProject());
            // The stream holds an int 0, an int 1 and one loop's own DataSave bytes, and no range
            // values.
            DbRegion back = RoundTrip(w =>
            {
                w.Write(0);
                w.Write(1);
                Loop(Square(-20, 30, 40)).DataSave(w);
            }, r => new DbRegion(r));
            // The range still comes out as the square -20..20 x 30..70 plus the 1 margin.
            Assert.Equal((-21, 29, 21, 71), (back.minX, back.minY, back.maxX, back.maxY));
            Assert.True(GMath.IfPtInRegion(P(0, 50), back));
        }

        [Fact]
        public void Styles_MissingFileLoadsNothing()
        {
            GuiLineStyleManage lines = new GuiLineStyleManage();
            // No Host.Start is needed here: loading from a folder that does not exist leaves the
            // list empty and throws nothing.
            lines.LineStyleLoad(Path.Combine(Path.GetTempPath(), "prim_styles_" + Guid.NewGuid().ToString("N")), "none.sty");
            Assert.Empty(lines.LineStyleInfoList);
        }
    }
}
