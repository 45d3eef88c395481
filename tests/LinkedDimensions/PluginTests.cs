using System;
using System.Linq;
using LinkedDimensionsExample;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Xunit;
using Xunit.Abstractions;

namespace Tests.LinkedDimensions
{
    [Collection("Host")]
    public class PluginTests
    {
        private readonly ITestOutputHelper output;
        public PluginTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void DrawPartsDimensionsTheSidesLinksThemAndPlacesMarks()
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            Plugin.Draw(scene);
            foreach (var o in scene.View.Objects)
            {
                if (o is StraightDimensionSet s) output.WriteLine("dim up {0} dist {1} file {2}: {3}", s.UpVector, s.Distance, s.Attributes.LoadedFile, string.Join(" ", s.Points));
                else if (o is DimensionLink l) output.WriteLine("link");
                else if (o is Text t) output.WriteLine("text '{0}' at {1} angle {2}", t.TextString, t.InsertionPoint, t.Attributes.Angle);
                else output.WriteLine(o.GetType().Name);
            }
        }
    }
}
