// Stand-in of the CAD host's API (Tekla.Structures.Drawing): the host is not rebuilt; drawings,
// views and what is placed in them are kept in memory, where the host's side can read them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Plugins;

namespace Tekla.Structures.Drawing
{
    public class DrawingHandler
    {
        /// <summary>
        /// Always true in this stub; Tekla's DrawingHandler reports whether a running Tekla
        /// Structures is connected.
        /// </summary>
        public bool GetConnectionStatus() => true;
        public Drawing GetActiveDrawing() => HostSide.ActiveDrawing;
        public UI.Picker GetPicker() => new UI.Picker();
        public UI.DrawingObjectSelector GetDrawingObjectSelector() => new UI.DrawingObjectSelector();
    }

    public class Drawing
    {
        /// <summary>The host's side: the views of the drawing.</summary>
        public readonly List<View> Views = new List<View>();
    }

    public abstract class DrawingObject
    {
        /// <summary>The view the object lies in.</summary>
        public ViewBase View { get; internal set; }

        public virtual bool Insert()
        {
            View.Objects.Add(this);
            return true;
        }

        /// <summary>
        /// Both return true and do nothing here; in Tekla, Modify writes changed properties to the
        /// drawing and Select reads the object's current ones.
        /// </summary>
        public bool Modify() => true;
        public bool Select() => true;
    }

    public abstract class ModelObject : DrawingObject
    {
        public Identifier ModelIdentifier = new Identifier();
    }

    public class Part : ModelObject { }

    public class ReinforcementBase : ModelObject { }

    public abstract class ViewBase : DrawingObject
    {
        /// <summary>The host's side: everything that lies in the view.</summary>
        public readonly List<DrawingObject> Objects = new List<DrawingObject>();
    }

    public class View : ViewBase
    {
        public enum ViewTypes { FrontView, SectionView, DetailView }

        public class ViewAttributes
        {
            public double Scale = 1;
        }

        public CoordinateSystem DisplayCoordinateSystem = new CoordinateSystem();
        public AABB RestrictionBox = new AABB(new Point(), new Point());
        public ViewAttributes Attributes = new ViewAttributes();
        public ViewTypes ViewType = ViewTypes.FrontView;

        /// <summary>The host's side: shows a model object in the view and gives its drawing object.</summary>
        public ModelObject Show(Model.ModelObject modelObject)
        {
            ModelObject shown = modelObject is Model.Reinforcement ? (ModelObject)new ReinforcementBase() : new Part();
            shown.ModelIdentifier = modelObject.Identifier;
            shown.View = this;
            Objects.Add(shown);
            return shown;
        }
    }

    public class Line : DrawingObject
    {
        public Point StartPoint;
        public Point EndPoint;

        public Line(ViewBase view, Point startPoint, Point endPoint) { View = view; StartPoint = startPoint; EndPoint = endPoint; }
    }

    public class Font
    {
        public double Height = 2.5;
    }

    public class RectangleBoundingBox
    {
        public double Width;
        public double Height;
    }

    /// <summary>A text; its size in the view comes from its rows, its font height and the view's scale.</summary>
    public class Text : DrawingObject
    {
        public class TextAttributes
        {
            public Font Font = new Font();
            public double Angle;
        }

        public Point InsertionPoint;
        public string TextString;
        public TextAttributes Attributes;

        public Text(ViewBase view, Point insertionPoint, string textString, TextAttributes attributes)
        {
            View = view;
            InsertionPoint = insertionPoint;
            TextString = textString;
            Attributes = attributes ?? new TextAttributes();
        }

        public RectangleBoundingBox GetObjectAlignedBoundingBox()
        {
            double scale = (View as View)?.Attributes.Scale ?? 1;
            string[] rows = (TextString ?? "").Split('\n');
            // Estimated here from the character count, while Tekla measures the text as placed.
            // Example: "AB\nC" at font height 2.5 and scale 1 gives 2 × 0.7 × 2.5 = 3.5 wide and 2
            // × 2.5 = 5 high.
            return new RectangleBoundingBox
            {
                Width = rows.Max(r => r.Length) * 0.7 * Attributes.Font.Height * scale,
                Height = rows.Length * Attributes.Font.Height * scale,
            };
        }
    }

    public class SymbolInfo
    {
        public SymbolInfo(string symbolFile, int symbolIndex) { }
    }

    public class Symbol : DrawingObject
    {
        public class SymbolAttributes
        {
            public double Angle;
        }

        public SymbolAttributes Attributes = new SymbolAttributes();

        /// <summary>
        /// The insertion point and symbol info are dropped, so the symbol keeps neither; Tekla's
        /// Symbol stores both.
        /// </summary>
        public Symbol(ViewBase view, Point insertionPoint, SymbolInfo symbolInfo) { View = view; }
    }

    public class PointList : List<Point> { }

    public class StringList : List<string> { }

    public class StraightDimensionSet : DrawingObject
    {
        public class StraightDimensionSetAttributes
        {
            /// <summary>The host's side: the attribute file the set was given.</summary>
            public string LoadedFile;

            public StraightDimensionSetAttributes(ModelObject modelObject) { }

            /// <summary>
            /// Only records the file name; Tekla reads the dimension settings from that attributes
            /// file.
            /// </summary>
            public bool LoadAttributes(string attributesFile)
            {
                LoadedFile = attributesFile;
                return true;
            }
        }

        public PointList Points;
        public Vector UpVector;
        public StraightDimensionSetAttributes Attributes;
    }

    public class StraightDimensionSetHandler
    {
        /// <summary>
        /// The distance is ignored here; Tekla places the dimension line that far from the points.
        /// </summary>
        public StraightDimensionSet CreateDimensionSet(ViewBase view, PointList pointList, Vector upDirection, double distance)
        {
            var set = new StraightDimensionSet { View = view, UpVector = upDirection, Attributes = new StraightDimensionSet.StraightDimensionSetAttributes((ModelObject)null) };
            set.Points = new PointList();
            set.Points.AddRange(pointList.Select(p => new Point(p)));
            set.Insert();
            return set;
        }
    }

    public class DimensionLink : DrawingObject
    {
        public StraightDimensionSet First;
        public StraightDimensionSet Second;

        public DimensionLink(StraightDimensionSet first, StraightDimensionSet second) { First = first; Second = second; View = first.View; }
    }

    public class DrawingObjectEnumerator
    {
        private readonly List<DrawingObject> items;
        private int index = -1;

        internal DrawingObjectEnumerator(List<DrawingObject> items) { this.items = items; }

        public bool MoveNext() => ++index < items.Count;
        public DrawingObject Current => items[index];
    }

    public static class SymbolLibrary
    {
        /// <summary>The symbol files (*.sym) of the model's "symbols" folder, by name.</summary>
        public static StringList GetSymbolLibraries(bool includeAll)
        {
            var list = new StringList();
            string folder = Path.Combine(HostSide.ModelPath, "symbols");
            if (Directory.Exists(folder))
                list.AddRange(Directory.GetFiles(folder, "*.sym").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
            return list;
        }
    }

    public class PickerInterruptedException : Exception { }
}

namespace Tekla.Structures.Drawing.UI
{
    /// <summary>Answers from the picks that the host's side queued (HostSide.Picks).</summary>
    public class Picker
    {
        /// <summary>The next pick when it is of that kind; otherwise the user interrupted (the pick is used up).</summary>
        private static T Next<T>(params string[] prompts) where T : class
        {
            HostSide.Prompts.AddRange(prompts);
            object next = HostSide.Picks.Count > 0 ? HostSide.Picks.Dequeue() : null;
            return next as T ?? throw new PickerInterruptedException();
        }

        /// <summary>
        /// The type filter is ignored, so any queued object pick is accepted; Tekla's picker
        /// accepts only the listed types.
        /// </summary>
        public void PickObject(string prompt, Type[] typeFilter, out DrawingObject pickedObject, out ViewBase view, out Point pickedPoint)
        {
            var pick = Next<HostSide.ObjectPick>(prompt);
            pickedObject = pick.Object;
            view = pick.Object.View;
            pickedPoint = pick.Point;
        }

        public void PickTwoPoints(string firstPrompt, string secondPrompt, out Point firstPoint, out Point secondPoint, out ViewBase view)
        {
            var pick = Next<HostSide.TwoPointPick>(firstPrompt, secondPrompt);
            firstPoint = pick.First;
            secondPoint = pick.Second;
            view = pick.View;
        }
    }

    public class DrawingObjectSelector
    {
        public DrawingObjectEnumerator GetSelected() => new DrawingObjectEnumerator(HostSide.Selection.ToList());

        public bool SelectObject(DrawingObject drawingObject)
        {
            if (!HostSide.Selection.Contains(drawingObject))
                HostSide.Selection.Add(drawingObject);
            return true;
        }

        public bool UnselectAllObjects()
        {
            HostSide.Selection.Clear();
            return true;
        }
    }
}

namespace Tekla.Structures.Drawing.Tools
{
    public static class InputDefinitionFactory
    {
        public static DrawingPluginBase.InputDefinition CreateInputDefinition(ViewBase view, DrawingObject drawingObject) =>
            new DrawingPluginBase.InputDefinition { View = view, Object = drawingObject };

        public static DrawingPluginBase.InputDefinition CreateInputDefinition(ViewBase view, Point point) =>
            new DrawingPluginBase.InputDefinition { View = view, Point = new Point(point) };

        /// <summary>Throws for an input that holds a point.</summary>
        public static DrawingObject GetDrawingObject(DrawingPluginBase.InputDefinition input) =>
            input.Object ?? throw new InvalidOperationException("the input is a point");

        public static ViewBase GetView(DrawingPluginBase.InputDefinition input) => input.View;

        public static Point GetPoint(DrawingPluginBase.InputDefinition input) =>
            input.Point ?? throw new InvalidOperationException("the input is an object");
    }
}
