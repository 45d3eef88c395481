/*
 * Builds the linked-dimensions plug-in from the plug-in data that HostSide makes, as the host
 * would. Draw skips Run: it writes Run's input fields straight into the plug-in through reflection
 * and then invokes the private DrawParts. This lets the drawing be tested even though Run itself
 * is stopped by the licence check. The scene supplies the view, the rebar, the embed and the
 * picked parts. Draw fixes the two corners at the same values that DefineInput returns for that
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CS_Linked_dimensions_Net_m117;
using LinkedDimensionsExample;
using Tekla.Structures;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;
using ModelPart = Tekla.Structures.Model.Part;
using Reinforcement = Tekla.Structures.Model.Reinforcement;

namespace Tests.LinkedDimensions
{
    /// <summary>
    /// The plug-in as the host joins it, on the example's scene; and the drawing behind the
    /// licence check: the state Run sets before DrawParts, then DrawParts itself.
    /// </summary>
    internal static class Plugin
    {
        /// <summary>
        /// The plug-in data is made for the LinkedDimensions type, so its fields take the host-side
        /// defaults for that plug-in.
        /// </summary>
        public static CS_Linked_dimensions_Net_m117.LinkedDimensions Create() =>
            new CS_Linked_dimensions_Net_m117.LinkedDimensions(HostSide.CreatePluginData<StructuresData>(typeof(CS_Linked_dimensions_Net_m117.LinkedDimensions)));

        /// <summary>
        /// A field name that is misspelt or renamed makes GetField return null, so the call fails
        /// with a NullReferenceException instead of being skipped.
        /// </summary>
        private static void Set(object plugin, string field, object value) =>
            typeof(CS_Linked_dimensions_Net_m117.LinkedDimensions).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(plugin, value);

        /// <summary>What Run sets up from the input that DefineInput gives, then DrawParts.</summary>
        public static CS_Linked_dimensions_Net_m117.LinkedDimensions Draw(Scene scene, bool pickedParts = true)
        {
            var plugin = Create();
            var model = new Tekla.Structures.Model.Model();
            Set(plugin, "m_View", scene.View);
            // These corners are the same two points that DefineInput yields for the scene in the
            // first PluginTests test.
            Set(plugin, "m_ReferencePoint1", new Point(6500, 4000));
            Set(plugin, "m_ReferencePoint2", new Point(-500, -500));
            // Single throws unless the view holds exactly one ReinforcementBase object, so the
            // scene must place one rebar in the view.
            Set(plugin, "m_DrawingRebar", new List<ReinforcementBase> { (ReinforcementBase)scene.View.Objects.Single(o => o is ReinforcementBase) });
            Set(plugin, "m_ModelRebar", new List<Reinforcement> { scene.Rebar });
            // No embedded part is listed on the drawing side, while the model side lists the
            // scene's embed.
            Set(plugin, "m_DrawingEmbedded", new List<Part>());
            Set(plugin, "m_ModelEmbedded", new List<ModelPart> { scene.Embed });
            // With pickedParts false both part lists are empty, which is the rebar-and-embed-only
            // case checked at the end of the drawing test.
            Set(plugin, "m_DrawingParts", pickedParts ? new List<Part> { scene.PanelInView, scene.BeamInView } : new List<Part>());
            Set(plugin, "m_ModelParts", pickedParts ? new List<ModelPart> { scene.Panel, scene.TopBeam } : new List<ModelPart>());
            Set(plugin, "m_ModelEmbeddedsPart", new List<ModelPart>());
            // DrawParts takes no arguments, hence null. Any exception it throws reaches the caller
            // wrapped in a TargetInvocationException.
            typeof(CS_Linked_dimensions_Net_m117.LinkedDimensions).GetMethod("DrawParts", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);
            return plugin;
        }
    }
}
