using System.Collections;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using DrawingPart = Tekla.Structures.Drawing.Part;
using View = Tekla.Structures.Drawing.View;

namespace LinkedDimensionsExample
{
    /// <summary>
    /// The host's part: a precast wall panel with a beam on top, a steel embed plate and a rebar,
    /// shown in one view of an open drawing; the embed and the rebar are selected, and the user's
    /// picks are queued (the panel and the beam, an interrupt, the two corners).
    /// </summary>
    public class Scene
    {
        /// <summary>The report property under which the plug-in reads a part's material: the hidden string's id as text.</summary>
        public const string MaterialProperty = "15251";

        public ContourPlate Panel;
        public Beam TopBeam;
        public ContourPlate Embed;
        public SingleRebar Rebar;
        public View View;
        public DrawingPart PanelInView;
        public DrawingPart BeamInView;

        public static Scene Build()
        {
            HostSide.Reset();
            var scene = new Scene();
            scene.Panel = Plate("PANEL", "C30/37", "PL200", 0, 0, 6000, 3000);
            scene.TopBeam = new Beam { Name = "BEAM", StartPoint = new Point(0, 3200, 0), EndPoint = new Point(6000, 3200, 0) };
            scene.TopBeam.Profile.ProfileString = "200*400";
            scene.TopBeam.Material.MaterialString = "C30/37";
            scene.TopBeam.Insert();
            scene.Embed = Plate("EMBED", "S235", "PL10", 2000, 1000, 2300, 1300);
            scene.Embed.SetUserProperty(MaterialProperty, "Steel");
            scene.Rebar = new SingleRebar { Name = "REBAR", Grade = "A500", Size = "12" };
            scene.Rebar.Polygon = new Polygon { Points = new ArrayList { new Point(500, 500, 0), new Point(5500, 500, 0) } };
            scene.Rebar.Insert();

            scene.View = new View
            {
                RestrictionBox = new AABB(new Point(-1000, -1000, -1000), new Point(7000, 4500, 1000)),
                ViewType = View.ViewTypes.FrontView,
            };
            scene.View.Attributes.Scale = 20;
            HostSide.ActiveDrawing = new Tekla.Structures.Drawing.Drawing();
            HostSide.ActiveDrawing.Views.Add(scene.View);
            scene.PanelInView = (DrawingPart)scene.View.Show(scene.Panel);
            scene.BeamInView = (DrawingPart)scene.View.Show(scene.TopBeam);
            HostSide.Selection.Add(scene.View.Show(scene.Embed));
            HostSide.Selection.Add(scene.View.Show(scene.Rebar));

            HostSide.DefineFilter("EMBEDS", "NAME", "REBAR");
            HostSide.DefineFilter("CONCRETE", "MATERIAL", "C30/37");

            HostSide.QueuePick(scene.PanelInView, new Point(3000, 1500));
            HostSide.QueuePick(scene.BeamInView, new Point(3000, 3200));
            HostSide.QueueInterrupt();
            HostSide.QueueTwoPoints(scene.View, new Point(6500, 4000), new Point(-500, -500));
            return scene;
        }

        /// <summary>The settings the example's plug-in runs with, as its form would apply them.</summary>
        public static void ApplySettings()
        {
            HostSide.PluginAttributes["CS_Linked_dimensions_Net_m117.CSLinkeddimensionsNetm117Form"] = new System.Collections.Generic.Dictionary<string, object>
            {
                { "inputObjects", 0 }, { "embedFilter", "EMBEDS" }, { "concreteFilter", "CONCRETE" }, { "linkDimension", 1 },
                { "dimStandard", "standard" }, { "useDefStand", 1 }, { "bottomMark", 1 }, { "markItems", "1,0,4.1.4.3" }, { "inclPartCount", 1 },
            };
        }

        private static ContourPlate Plate(string name, string material, string profile, double x1, double y1, double x2, double y2)
        {
            var plate = new ContourPlate { Name = name };
            plate.Profile.ProfileString = profile;
            plate.Material.MaterialString = material;
            plate.Contour = new Contour { ContourPoints = new ArrayList { new Point(x1, y1, 0), new Point(x2, y1, 0), new Point(x2, y2, 0), new Point(x1, y2, 0) } };
            plate.Insert();
            return plate;
        }
    }
}
