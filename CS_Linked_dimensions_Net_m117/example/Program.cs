using System;
using System.Linq;
using System.Windows.Forms;
using CS_Linked_dimensions_Net_m117;
using Tekla.Structures;
using Tekla.Structures.Drawing;

namespace LinkedDimensionsExample
{
    /// <summary>
    /// Does the CAD host's part for the plug-in: lays out the scene, hands the plug-in its
    /// settings, calls DefineInput and Run as the host does, and prints what it got and what the
    /// view holds. With --form it first opens the plug-in's settings form (needs a display); the
    /// values applied there are the ones the plug-in runs with.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            if (args.Contains("--form"))
            {
                Application.EnableVisualStyles();
                using (var form = new CSLinkeddimensionsNetm117Form())
                    form.ShowDialog();
            }

            StructuresData data = HostSide.CreatePluginData<StructuresData>(typeof(LinkedDimensions));
            Console.WriteLine("settings: embeds filter {0}, concrete filter {1}, marks \"{2}\", link {3}", data.EmbedFilter, data.ConcreteFilter, data.MarkItems, data.LinkDimensions);
            var plugin = new LinkedDimensions(data);
            int before = scene.View.Objects.Count;

            var input = plugin.DefineInput();
            Console.WriteLine("DefineInput: {0} inputs", input == null ? 0 : input.Count);
            foreach (var item in input ?? new System.Collections.Generic.List<Tekla.Structures.Plugins.DrawingPluginBase.InputDefinition>())
            {
                DrawingObject drawingObject = null;
                try { drawingObject = Tekla.Structures.Drawing.Tools.InputDefinitionFactory.GetDrawingObject(item); }
                catch (InvalidOperationException) { }
                Console.WriteLine("  {0}", drawingObject is Tekla.Structures.Drawing.ModelObject shown
                    ? drawingObject.GetType().Name + " of model object " + shown.ModelIdentifier.ID
                    : "point " + Tekla.Structures.Drawing.Tools.InputDefinitionFactory.GetPoint(item));
            }
            Console.WriteLine("prompts: {0}", string.Join(" | ", HostSide.Prompts));

            bool result = plugin.Run(input);
            Console.WriteLine("Run: {0}; the view holds {1} new objects", result, scene.View.Objects.Count - before);
            return 0;
        }
    }
}
