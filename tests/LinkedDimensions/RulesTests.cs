/*
 * Unit checks of the rules behind the dimensioning. They cover the mark position chosen for an
 * index, link flag and tag position, and how LinkedDimensionsSettings reads StructuresData. They
 * also cover the PartPolygons helpers that split points by side, sort them and drop short gaps,
 * the outline of a contour plate, and how TagMarkCreator groups nearby points of one part into
 * marks. The settings and polygon tests reset HostSide first. The mark test uses Scene.Build for
 * its parts.
 */
using System.Collections.Generic;
using System.Linq;
using CS_Linked_dimensions_Net_m117;
using LinkedDimensionsExample;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Xunit;
using MarkPosition = CS_Linked_dimensions_Net_m117.Constants.MarkPosition;
using PointWithPart = CS_Linked_dimensions_Net_m117.Constants.PointWithPart;
using TagPosition = CS_Linked_dimensions_Net_m117.Constants.TagPosition;

namespace Tests.LinkedDimensions
{
    [Collection("Host")]
    public class RulesTests
    {
        [Fact]
        public void MarkPositionsFoldOutsideWhenCentredOnLinkedDimensionsAndInsideWithoutLinks()
        {
            // With links and a centred tag, index 0 gives no mark, 1 to 3 fold to LeftOutside and
            // 4 to 6 fold to RightOutside.
            Assert.Equal(new[] { MarkPosition.NoMark, MarkPosition.LeftOutside, MarkPosition.LeftOutside, MarkPosition.LeftOutside, MarkPosition.RightOutside, MarkPosition.RightOutside, MarkPosition.RightOutside },
                Enumerable.Range(0, 7).Select(i => Constants.GetMarkPosition(i, true, TagPosition.Center)).ToArray());
            // With links and the tag above, each index i maps to the MarkPosition of value i
            // unchanged.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => (MarkPosition)i).ToArray(), Enumerable.Range(0, 7).Select(i => Constants.GetMarkPosition(i, true, TagPosition.Above)).ToArray());
            // Without links, 1 to 3 become LeftInsideRight and 4 to 6 become RightInsideLeft,
            // whatever the tag position.
            Assert.Equal(new[] { MarkPosition.NoMark, MarkPosition.LeftInsideRight, MarkPosition.LeftInsideRight, MarkPosition.LeftInsideRight, MarkPosition.RightInsideLeft, MarkPosition.RightInsideLeft, MarkPosition.RightInsideLeft },
                Enumerable.Range(0, 7).Select(i => Constants.GetMarkPosition(i, false, TagPosition.Above)).ToArray());
            // A negative index gives NoMark.
            Assert.Equal(MarkPosition.NoMark, Constants.GetMarkPosition(-3, false, TagPosition.Below));
        }

        [Fact]
        public void SettingsFillDefaultsSpreadTheCommonStandardAndKeepOneSideOn()
        {
            // Resetting first makes the plug-in data hold the host defaults, which the constructor
            // fills in.
            HostSide.Reset();
            var plugin = Plugin.Create();
            var settings = new LinkedDimensionsSettings(plugin, HostSide.CreatePluginData<StructuresData>(typeof(CS_Linked_dimensions_Net_m117.LinkedDimensions)));
            // Defaults: all four sides on, a minimum distance of 20, that left standard, no mark
            // items, a tag without part count, and links off.
            Assert.True(settings.CreateUpDimension && settings.CreateLeftDimension && settings.CreateBottomDimension && settings.CreateRightDimension);
            Assert.Equal(20, settings.MinDistance);
            Assert.Equal("0.0.шаблон_22.", settings.DimensionLeftStandard);
            Assert.Equal("", settings.MarkItems);
            Assert.True(settings.TagOmitsPartCount);
            Assert.False(settings.LinkDimensions);

            // All four sides are switched on here, yet only the bottom side stays on.
            // UseDefaultStandard = 1 makes the left standard take the common DimensionStandard.
            var data = new StructuresData { CreateUpDimension = 1, CreateLeftDimension = 1, CreateRightDimension = 1, CreateBottomDimension = 1, UseDefaultStandard = 1,
                DimensionStandard = "common", DimensionLeftStandard = "left", TagIncludesPartCount = 1, MinDistance = 5, LinkDimensions = 1 };
            settings = new LinkedDimensionsSettings(plugin, data);
            Assert.True(settings.CreateBottomDimension);
            Assert.False(settings.CreateUpDimension || settings.CreateLeftDimension || settings.CreateRightDimension);
            Assert.Equal("common", settings.DimensionLeftStandard);
            // TagIncludesPartCount = 1 is read as its inverse, so TagOmitsPartCount becomes false.
            Assert.False(settings.TagOmitsPartCount);
            Assert.Equal(5, settings.MinDistance);

            // With the default standard off, the left standard keeps its own value.
            data.UseDefaultStandard = 0;
            Assert.Equal("left", new LinkedDimensionsSettings(plugin, data).DimensionLeftStandard);
        }

        /// <summary>
        /// The point carries no part, which is enough for the geometry helpers.
        /// </summary>
        private static PointWithPart At(double x, double y) => new PointWithPart { point = new Point(x, y) };

        [Fact]
        public void PointsSplitAroundTheCentreSortAlongTheSideAndShortGapsGo()
        {
            var points = new List<PointWithPart> { At(10, 10), At(-5, 20), At(0, 0), At(-10, -10) };
            List<PointWithPart> bottom = new List<PointWithPart>(), left = new List<PointWithPart>(), top = new List<PointWithPart>(), right = new List<PointWithPart>();
            // A point can land on more than one side: (0, 0) and (-10, -10) go to both bottom and
            // left, (-5, 20) only to left, (10, 10) to right, and top stays empty.
            PartPolygons.SplitPointsByCenter(points, new Point(0, 0), ref bottom, ref left, ref top, ref right);
            Assert.Equal(new[] { "(0, 0, 0)", "(-10, -10, 0)" }, bottom.Select(p => p.point.ToString()));
            Assert.Equal(new[] { "(-5, 20, 0)", "(0, 0, 0)", "(-10, -10, 0)" }, left.Select(p => p.point.ToString()));
            Assert.Equal(new[] { "(10, 10, 0)" }, right.Select(p => p.point.ToString()));

            // Passing false sorts by Y, ascending: -10, 0, 20.
            PartPolygons.SortPointsByAxis(ref left, false);
            Assert.Equal(new[] { -10.0, 0, 20 }, left.Select(p => p.point.Y));

            var row = new List<PointWithPart> { At(0, 0), At(5, 0), At(100, 0) };
            // Gap 0 to 5 is under 10, so the inner point 5 is dropped and the first and last
            // points stay.
            PartPolygons.RemoveShortSegments(ref row, 10, true);
            Assert.Equal(new[] { 0.0, 100 }, row.Select(p => p.point.X));
            row = new List<PointWithPart> { At(0, 0), At(100, 0), At(105, 0) };
            // When the short gap is at the end (100 to 105), the inner 100 is dropped and the end
            // point 105 is kept.
            PartPolygons.RemoveShortSegments(ref row, 10, true);
            Assert.Equal(new[] { 0.0, 105 }, row.Select(p => p.point.X));
            var column = new List<PointWithPart> { At(0, 0), At(0, 10), At(0, 30) };
            // Along Y, the gap 0 to 10 equals the minimum and still counts as short, so 10 is
            // removed.
            PartPolygons.RemoveShortSegments(ref column, 10, false);
            Assert.Equal(new[] { 0.0, 30 }, column.Select(p => p.point.Y));
        }

        [Fact]
        public void APartsSectionsAreKeptOnceAndAsAContourMergeIntoOneOutline()
        {
            HostSide.Reset();
            var plate = new Tekla.Structures.Model.ContourPlate();
            // The profile gives a thickness of 200, which appears as Y from -100 to 100 in the
            // outline.
            plate.Profile.ProfileString = "PL200";
            plate.Contour = new Tekla.Structures.Model.Contour { ContourPoints = new System.Collections.ArrayList { new Point(1000, 0, 0), new Point(2000, 0, 0), new Point(2600, 0, 400),
                new Point(2800, 0, 800), new Point(2000, 0, 1200), new Point(1000, 0, 1200), new Point(400, 0, 800), new Point(200, 0, 400) } };
            var model = new Tekla.Structures.Model.Model();
            // Unmerged, the plate yields four polygons.
            Assert.Equal(4, PartPolygons.GetLayeredPolygons(plate, model, null, false).Count);
            // Merged, the sections form one rectangle spanning the contour's X range, 200 to 2800,
            // by the plate thickness.
            var outline = PartPolygons.GetLayeredPolygons(plate, model, null, true).Single();
            Assert.Equal("(200, -100, 0) (2800, -100, 0) (2800, 100, 0) (200, 100, 0)", string.Join(" ", outline.Points.Cast<Point>()));
        }

        [Fact]
        public void IdenticalMarksAreCountedFromOneAndJoinedWithPluses()
        {
            Scene scene = Scene.Build();
            // Both reference points are at the origin. The last two arguments are passed as they
            // are to the creator.
            var creator = new TagMarkCreator(scene.View, new Point(), new Point(), "1", "standard");
            var points = new List<PointWithPart>
            {
                new PointWithPart { point = new Point(0, 0), part = scene.Panel },
                new PointWithPart { point = new Point(9, 0), part = scene.Panel },
                new PointWithPart { point = new Point(20, 0), part = scene.Embed },
            };
            // The two panel points are 9 apart, under the distance 16, so they form one mark with
            // count 2. The embed point forms a second mark with count 1.
            var marks = creator.CreateDrawingMark(points, 16, true);
            Assert.Equal(new[] { 2, 1 }, marks.Select(m => m.MarkCount));
            Assert.Equal(new[] { 2, 2 }, marks.Select(m => m.GetAllMarksCount()));
            // The flag changes GetAllMarksCount: true gives 2 for both marks, false gives 1 and 2.
            Assert.Equal(new[] { 1, 2 }, creator.CreateDrawingMark(points, 16, false).Select(m => m.GetAllMarksCount()));
        }
    }
}
