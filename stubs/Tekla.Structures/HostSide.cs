// Stand-in of the CAD host: the host's side. What the CAD program itself would hold, lay out and
// read back: its model, the open drawing, the selection, the user's picks, the selection
// filters, the prompts shown and the plug-ins' attribute values. Used by the examples and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Plugins;

namespace Tekla.Structures
{
    public static class HostSide
    {
        private static readonly Dictionary<int, Model.ModelObject> objects = new Dictionary<int, Model.ModelObject>();

        /// <summary>The model folder: TEKLA_MODEL_PATH, or a temporary folder.</summary>
        public static string ModelPath = DefaultModelPath;

        private static string DefaultModelPath => Environment.GetEnvironmentVariable("TEKLA_MODEL_PATH") ?? Path.Combine(Path.GetTempPath(), "TeklaModel");

        /// <summary>The drawing open in the host; null when none is.</summary>
        public static Drawing.Drawing ActiveDrawing;

        public static readonly List<DrawingObject> Selection = new List<DrawingObject>();

        /// <summary>What the user will pick, in order; a pick of another kind interrupts the picker.</summary>
        public static readonly Queue<object> Picks = new Queue<object>();

        public static readonly List<string> Prompts = new List<string>();

        /// <summary>Selection filters by name: a report property and the value it must have.</summary>
        public static readonly Dictionary<string, KeyValuePair<string, string>> Filters = new Dictionary<string, KeyValuePair<string, string>>();

        /// <summary>The attribute values applied in each plug-in's form, by the form's type name.</summary>
        public static readonly Dictionary<string, Dictionary<string, object>> PluginAttributes = new Dictionary<string, Dictionary<string, object>>();

        public class ObjectPick { public DrawingObject Object; public Point Point; }
        public class TwoPointPick { public Point First; public Point Second; public ViewBase View; }

        public static void QueuePick(DrawingObject drawingObject, Point at) => Picks.Enqueue(new ObjectPick { Object = drawingObject, Point = at });
        public static void QueueTwoPoints(ViewBase view, Point first, Point second) => Picks.Enqueue(new TwoPointPick { First = first, Second = second, View = view });
        public static void QueueInterrupt() => Picks.Enqueue("interrupt");

        public static void DefineFilter(string name, string property, string value) => Filters[name] = new KeyValuePair<string, string>(property, value);

        /// <summary>The plug-in's data as the host hands it over: the fields of the applied attributes set, the others at the host's markers.</summary>
        public static T CreatePluginData<T>(Type pluginType) where T : new()
        {
            string form = pluginType.GetCustomAttribute<PluginUserInterfaceAttribute>()?.Description ?? "";
            PluginAttributes.TryGetValue(form, out var values);
            T data = new T();
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                string name = field.GetCustomAttribute<StructuresFieldAttribute>()?.AttributeName;
                if (name == null)
                    continue;
                if (values != null && values.TryGetValue(name, out object value))
                    field.SetValue(data, Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                else
                    field.SetValue(data, field.FieldType == typeof(int) ? DrawingPluginBase.DefaultInt : field.FieldType == typeof(double) ? (object)DrawingPluginBase.DefaultDouble : "");
            }
            return data;
        }

        public static void Reset()
        {
            ModelPath = DefaultModelPath;
            objects.Clear();
            ActiveDrawing = null;
            Selection.Clear();
            Picks.Clear();
            Prompts.Clear();
            Filters.Clear();
            PluginAttributes.Clear();
            new Model.WorkPlaneHandler().SetCurrentTransformationPlane(new Model.TransformationPlane());
        }

        internal static void Register(Model.ModelObject modelObject)
        {
            if (modelObject.Identifier.ID == 0)
                modelObject.Identifier = new Identifier(objects.Count == 0 ? 1 : objects.Keys.Max() + 1);
            objects[modelObject.Identifier.ID] = modelObject;
        }

        internal static Model.ModelObject Find(int id) => objects.TryGetValue(id, out var found) ? found : null;
    }
}
