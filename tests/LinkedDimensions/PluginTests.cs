/*
 * Exercises the plug-in on the scene from Scene.Build after Scene.ApplySettings, covering three
 * things. First, the order and content of the input DefineInput gathers from the host's selection
 * and queued picks. Second, the refusal of Run. Third, what DrawParts leaves in the view:
 * dimension sets, links and text marks. Describe turns each input definition into "object ID" or
 * "point (x, y, z)" text, so a whole input list can be compared as strings. The tests share the
 * static HostSide state and rebuild the scene at the start of each case.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LinkedDimensionsExample;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Tekla.Structures.Drawing.Tools;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Plugins;
using Xunit;

namespace Tests.LinkedDimensions
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, which keeps the shared HostSide
    /// state from being changed by two tests at once.
    /// </summary>
    [Collection("Host")]
    public class PluginTests
    {
        private static string Describe(DrawingPluginBase.InputDefinition input)
        {
            // The catch relies on GetDrawingObject throwing InvalidOperationException for a point
            // definition. Any other exception is not caught and fails the test.
            try { return "object " + ((Tekla.Structures.Drawing.ModelObject)InputDefinitionFactory.GetDrawingObject(input)).ModelIdentifier.ID; }
            catch (System.InvalidOperationException) { return "point " + InputDefinitionFactory.GetPoint(input); }
        }

        [Fact]
        public void DefineInputGivesSelectedRebarAndSteelPartsThenTheCornersThenThePickedParts()
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            // With the scene's default selection and picks, DefineInput returns the rebar and the
            // embed, then the two corners, then the panel and the top beam, in that order.
            List<DrawingPluginBase.InputDefinition> input = Plugin.Create().DefineInput();
            Assert.Equal(new[]
            {
                "object " + scene.Rebar.Identifier.ID, "object " + scene.Embed.Identifier.ID, "point (6500, 4000, 0)", "point (-500, -500, 0)",
                "object " + scene.Panel.Identifier.ID, "object " + scene.TopBeam.Identifier.ID,
            }, input.Select(Describe));
            // After DefineInput the host selection is empty again.
            Assert.Empty(HostSide.Selection);
        }

        [Fact]
        public void DefineInputAsksAgainForEqualCornersAndOnlyPromptsWithoutADrawing()
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            // Pick queue: one picked part, an interrupt that ends part picking, two equal points
            // (5, 5) that must be refused and asked for again, then the corners (0, 0) and (7000,
            // 4000).
            HostSide.Picks.Clear();
            HostSide.QueuePick(scene.PanelInView, new Point(1, 1));
            HostSide.QueueInterrupt();
            HostSide.QueueTwoPoints(scene.View, new Point(5, 5), new Point(5, 5));
            HostSide.QueueTwoPoints(scene.View, new Point(0, 0), new Point(7000, 4000));
            List<DrawingPluginBase.InputDefinition> input = Plugin.Create().DefineInput();
            // Skip(2) passes over the rebar and embed objects, so the test checks only the corners
            // from the second pair and the single picked panel.
            Assert.Equal(new[] { "point (0, 0, 0)", "point (7000, 4000, 0)", "object " + scene.Panel.Identifier.ID }, input.Skip(2).Select(Describe));

            // With no active drawing, DefineInput returns null and shows exactly one prompt, with
            // the text key given.
            HostSide.ActiveDrawing = null;
            HostSide.Prompts.Clear();
            Assert.Null(Plugin.Create().DefineInput());
            Assert.Equal(new[] { "15242" }, HostSide.Prompts);
        }

        [Fact]
        public void RunIsRefusedByTheLicenceCheckAndDrawsNothing()
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            var plugin = Plugin.Create();
            var input = plugin.DefineInput();
            // The view's object count taken before Run must be unchanged after it, so a refused
            // Run adds nothing.
            int before = scene.View.Objects.Count;
            plugin.Run(input);
            Assert.Equal(before, scene.View.Objects.Count);
        }

        [Fact]
        public void DrawPartsDimensionsTheFourSidesLinksThemAndPlacesTheMarks()
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            // The current plane is kept so the test can check later that drawing restores the very
            // same instance.
            var workPlane = new Tekla.Structures.Model.Model().GetWorkPlaneHandler().GetCurrentTransformationPlane();
            Plugin.Draw(scene);

            var sets = scene.View.Objects.OfType<StraightDimensionSet>().ToList();
            // The four sets come in the order bottom, left, top, right, each with an up vector of
            // length 100 pointing away from the parts.
            Assert.Equal(new[] { "(0, -100, 0)", "(-100, 0, 0)", "(0, 100, 0)", "(100, 0, 0)" }, sets.Select(s => s.UpVector.ToString()));
            // The bottom set runs along X from 0 to 6000, with the rebar and embed points between
            // the part corners.
            Assert.Equal("(0, 0, 0) (500, 500, 0) (2000, 1150, 0) (6000, 0, 0)", string.Join(" ", sets[0].Points));
            Assert.Equal("(0, 3400, 0) (6000, 3400, 0)", string.Join(" ", sets[2].Points));
            Assert.Equal("(6000, 0, 0) (6000, 3400, 0)", string.Join(" ", sets[3].Points));
            Assert.All(sets, s => Assert.Equal("standard", s.Attributes.LoadedFile));
            // Each link joins a side set with a neighbour. The left set (1) is linked to the
            // bottom and top sets, and the right set (3) to the top and bottom sets.
            Assert.Equal(new[] { (1, 0), (1, 2), (3, 2), (3, 0) }, scene.View.Objects.OfType<DimensionLink>().Select(l => (sets.IndexOf(l.First), sets.IndexOf(l.Second))));
            // The texts alternate a mark name with a number, one pair each for the panel, the
            // rebar and the embed.
            Assert.Equal(new[] { "PANEL", "6000", "REBAR", "5000", "EMBED", "300" }, scene.View.Objects.OfType<Text>().Select(t => t.TextString));

            Assert.Same(workPlane, new Tekla.Structures.Model.Model().GetWorkPlaneHandler().GetCurrentTransformationPlane());
            // No file named by the model path plus these two strings may remain after drawing.
            Assert.False(File.Exists(HostSide.ModelPath + "15528" + "15127"));

            // With no part picked, the rebar and the embed are dimensioned alone.
            scene = Scene.Build();
            Scene.ApplySettings();
            Plugin.Draw(scene, pickedParts: false);
            // With no picked part, the first set holds only the rebar and embed points.
            Assert.Equal("(500, 500, 0) (2000, 1150, 0)", string.Join(" ", scene.View.Objects.OfType<StraightDimensionSet>().First().Points));
        }
    }
}
