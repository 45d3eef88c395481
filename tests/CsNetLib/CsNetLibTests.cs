/*
 * Checks the cs_net_lib helpers against the in-memory host: tolerant number comparison, 2D segment
 * intersection, cutting solids with a plane, polygon union, and the text layout of a drawing part
 * mark. The geometry tests build parts directly, while the mark test uses the panel and view that
 * Scene.Build gives. Outlines are compared as sorted "x,y" strings, so neither the start point nor
 * the winding of a result matters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cs_net_lib;
using cs_net_lib.Extensions;
using LinkedDimensionsExample;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using Polygon = Tekla.Structures.Model.Polygon;

namespace Tests.CsNetLib
{
    /// <summary>
    /// xUnit runs classes of one collection one after another rather than in parallel, which the
    /// host state these tests reset and fill needs.
    /// </summary>
    [Collection("Host")]
    public class CsNetLibTests
    {
        private static Polygon Rectangle(double x1, double y1, double x2, double y2) =>
            new ArrayList { new Point(x1, y1), new Point(x2, y1), new Point(x2, y2), new Point(x1, y2) }.ToPolygon();

        /// <summary>
        /// Reads only the first ArrayList of a piece and rounds each point to whole numbers; the
        /// default culture-aware string sort, not ordinal order, is why "0,50" comes before "0,-50"
        /// in the expected strings.
        /// </summary>
        private static string Outline(ArrayList piece) =>
            string.Join(" ", ((ArrayList)piece[0]).Cast<Point>().Select(p => $"{p.X:0},{p.Y:0}").OrderBy(s => s));

        [Fact]
        public void ComparisonsShareOneAbsoluteToleranceAndSortConsistently()
        {
            // 100.005 counts as equal to 100 while 100.02 does not, so the tolerance lies between
            // 0.005 and 0.02; at 1e6 the same 0.005 still counts as equal, so it is absolute, not
            // relative.
            Assert.True(Compare.EQ(100, 100.005) && Compare.GE(100, 100.005) && Compare.LE(100.005, 100));
            Assert.False(Compare.GT(100.005, 100) || Compare.LT(100, 100.005));
            Assert.True(Compare.GT(100.02, 100) && Compare.LT(100, 100.02) && !Compare.EQ(100, 100.02));
            Assert.True(Compare.EQ(1e6, 1e6 + 0.005));
            var values = new List<double> { 3, 1.005, 2, 1 };
            // 1.005 and 1 compare as equal, so their order is left to the sort; only the last two
            // places, 2 and 3, are checked.
            values.Sort((a, b) => Compare.GT(a, b) ? 1 : Compare.LT(a, b) ? -1 : 0);
            Assert.Equal(new[] { 2.0, 3 }, values.Skip(2));
        }

        [Fact]
        public void SegmentsMeetInOnePointOverlapInTwoAndMissInNone()
        {
            // The leftover (9, 9) shows that the call replaces what the list holds: afterwards
            // only the crossing (5, 5, 0) remains, and a miss leaves the list empty.
            var hits = new List<Point> { new Point(9, 9) };
            Assert.True(Intersect.IntersectLineSegmentToLineSegment2D(new LineSegment(new Point(0, 0), new Point(10, 10)), new LineSegment(new Point(0, 10), new Point(10, 0)), ref hits, false));
            Assert.Equal(new[] { "(5, 5, 0)" }, hits.Select(h => h.ToString()));
            Assert.True(Intersect.IntersectLineSegmentToLineSegment2D(new LineSegment(new Point(0, 0), new Point(10, 0)), new LineSegment(new Point(5, 0), new Point(20, 0)), ref hits, false));
            Assert.Equal(new[] { "(10, 0, 0)", "(5, 0, 0)" }, hits.Select(h => h.ToString()));
            Assert.False(Intersect.IntersectLineSegmentToLineSegment2D(new LineSegment(new Point(0, 0), new Point(10, 0)), new LineSegment(new Point(5, 1), new Point(5, 20)), ref hits, false));
            Assert.Empty(hits);
            Assert.False(Intersect.IntersectLineSegmentToLineSegment2D(new LineSegment(new Point(0, 0), new Point(10, 0)), new LineSegment(new Point(0, 1), new Point(10, 1)), ref hits, false));
        }

        [Fact]
        public void APlaneCutsABoxAndAnLShapedSolidIntoTheirOutlines()
        {
            HostSide.Reset();
            // Traced through Part.Box: along X the profile 200*100 puts the height 200 on Z and
            // the width 100 on Y, so the solid spans z -100..100 and y -50..50; the plane z = 50
            // cuts a 1000 by 100 rectangle and z = 500 misses it.
            var box = new Beam { StartPoint = new Point(0, 0, 0), EndPoint = new Point(1000, 0, 0) };
            box.Profile.ProfileString = "200*100";
            var cut = new Intersect.PlaneSolidIntersect(new Model());
            ArrayList pieces = cut.PlaneIntersectPolygonsWithHoles(box, new Point(0, 0, 50), new Point(1, 0, 50), new Point(0, 1, 50), Solid.SolidCreationTypeEnum.HIGH_ACCURACY);
            Assert.Equal("0,50 0,-50 1000,50 1000,-50", Outline((ArrayList)pieces[0]));
            Assert.Equal(1, pieces.Count);
            Assert.Empty(cut.PlaneIntersectPolygonsWithHoles(box, new Point(0, 0, 500), new Point(1, 0, 500), new Point(0, 1, 500), Solid.SolidCreationTypeEnum.HIGH_ACCURACY));

            var l = new ContourPlate();
            l.Profile.ProfileString = "PL100";
            // A PL100 plate is its contour extruded 50 to each side of z = 0, so the plane z = 0
            // gives the six corners of the L; at z = 50 the plane lies on the top face and still
            // yields a six-point outline.
            l.Contour = new Contour { ContourPoints = new ArrayList { new Point(0, 0), new Point(300, 0), new Point(300, 100), new Point(100, 100), new Point(100, 300), new Point(0, 300) } };
            Assert.Equal("0,0 0,300 100,100 100,300 300,0 300,100", Outline((ArrayList)cut.PlaneIntersectPolygonsWithHoles(l, new Point(), new Point(1, 0), new Point(0, 1), Solid.SolidCreationTypeEnum.HIGH_ACCURACY)[0]));
            List<List<Point>> faces = Intersect.GetPartFacesPoints(l, Solid.SolidCreationTypeEnum.HIGH_ACCURACY);
            ArrayList atTop = cut.PlaneIntersectPolygonsWithHoles(faces, new Point(0, 0, 50), new Point(1, 0, 50), new Point(0, 1, 50));
            Assert.Equal(6, ((ArrayList)((ArrayList)atTop[0])[0]).Count);
        }

        [Fact]
        public void UnionJoinsOverlappingOrTouchingOutlinesAndKeepsSeparateOnesApart()
        {
            var operation = new PolygonOperation();
            // Overlapping squares join into one eight-corner outline; squares touching along x =
            // 100 join too, and Subset lets the joined outline hold points besides the six listed.
            var union = operation.PolygonOperations(Rectangle(0, 0, 100, 100), Rectangle(50, 50, 150, 150), PolygonOperation.PolygonOperationsEnum.UNION);
            Assert.Equal(8, union.Single().contourPolygon.Points.Count);
            union = operation.PolygonOperations(Rectangle(0, 0, 100, 100), Rectangle(100, 0, 200, 100), PolygonOperation.PolygonOperationsEnum.UNION);
            Assert.Subset(new HashSet<string> { "0,0", "0,100", "100,0", "100,100", "200,0", "200,100" }, new HashSet<string>(union.Single().contourPolygon.Points.Cast<Point>().Select(p => $"{p.X:0},{p.Y:0}")));
            Assert.Equal(2, operation.PolygonOperations(Rectangle(0, 0, 100, 100), Rectangle(300, 0, 400, 100), PolygonOperation.PolygonOperationsEnum.UNION).Count);
            Assert.NotEmpty(operation.PolygonOperations(new Polygon(), new Polygon(), PolygonOperation.PolygonOperationsEnum.UNION));
        }

        [Fact]
        public void AMarkLayoutResolvesValuesLengthsInTheirUnitAndNewLines()
        {
            Scene scene = Scene.Build();
            var mark = new Drawings.DrawingPartMark(scene.Panel, scene.View, "1,12.ELEMENT,0,4.3.1.2,99", "standard", "standard", 0, "", 16);
            Assert.Equal(new[] { "PANEL", "ELEMENT", "", "6.0" }, Enumerable.Range(0, mark.Count).Select(i => mark[i].ToString()));
            var wide = new Drawings.DrawingPartMark(scene.Panel, scene.View, "1,12.ELEMENT", "standard", "standard", 0, "", 16);
            Assert.Equal(mark.TotalSize.Width, wide.TotalSize.Width);
            // The 0 starts a second line: the width is that of the longer first line, and the
            // height is two lines plus 16, the last constructor argument.
            Assert.Equal(2 * wide.TotalSize.Height + 16, mark.TotalSize.Height);
            Assert.Equal("3000", Drawings.FormatLength(3000, 1, 4, 3));
            Assert.Equal("300.40", Drawings.FormatLength(3004, 2, 2, 2));

            mark.Draw(new Line(scene.View, new Point(), new Point(0, 100)), new Point(10, 10));
            var texts = scene.View.Objects.OfType<Text>().ToList();
            // Entries on one line are drawn as a single Text joined by a space; drawn along the
            // vertical line, the texts turn 90 degrees and the second line sits further along X.
            Assert.Equal(new[] { "PANEL ELEMENT", "6.0" }, texts.Select(t => t.TextString));
            Assert.All(texts, t => Assert.Equal(90, t.Attributes.Angle));
            Assert.True(texts[1].InsertionPoint.X > texts[0].InsertionPoint.X);
        }
    }
}
