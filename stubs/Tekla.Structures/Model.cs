// Stand-in of the CAD host's API (Tekla.Structures.Model): the host is not rebuilt; an in-memory
// model of the members this repository calls. Geometry is kept in global coordinates and handed
// out in the current work plane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures
{
    public class Identifier
    {
        public int ID;

        public Identifier() { }
        public Identifier(int id) { ID = id; }
    }
}

namespace Tekla.Structures.Model
{
    public class Model
    {
        public ModelObject SelectModelObject(Identifier id) => HostSide.Find(id.ID);

        public WorkPlaneHandler GetWorkPlaneHandler() => new WorkPlaneHandler();

        public ModelInfo GetInfo() => new ModelInfo { ModelPath = HostSide.ModelPath };
    }

    public class ModelInfo
    {
        public string ModelPath;
    }

    public class WorkPlaneHandler
    {
        public TransformationPlane GetCurrentTransformationPlane() => TransformationPlane.Current;

        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            TransformationPlane.Current = plane;
            return true;
        }
    }

    /// <summary>The work plane: a coordinate system given in global coordinates.</summary>
    public class TransformationPlane
    {
        internal static TransformationPlane Current = new TransformationPlane();
        private readonly CoordinateSystem system;

        public TransformationPlane() : this(new CoordinateSystem()) { }
        public TransformationPlane(CoordinateSystem coordinateSystem) { system = coordinateSystem; }

        internal static Point ToCurrent(Point global) => Current.system.ToLocal(global);
        internal static Point ToGlobal(Point local) => Current.system.ToGlobal(local);
        internal static ArrayList ToCurrent(ArrayList global) => new ArrayList(global.Cast<Point>().Select(ToCurrent).ToList());
        internal static ArrayList ToGlobal(ArrayList local) => new ArrayList(local.Cast<Point>().Select(ToGlobal).ToList());
    }

    public abstract class ModelObject
    {
        private readonly Dictionary<string, object> userProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Identifier Identifier = new Identifier();

        public virtual bool Insert()
        {
            HostSide.Register(this);
            return true;
        }

        /// <summary>
        /// Here Select only checks that this same instance is registered under its ID and reads
        /// nothing back, unlike Tekla, where Select loads the object's fields from the model by its
        /// identifier.
        /// </summary>
        public bool Select() => Identifier.ID != 0 && HostSide.Find(Identifier.ID) == this;

        public bool SetUserProperty(string name, string value) { userProperties[name] = value; return true; }

        public bool GetUserProperty(string name, ref string value) => Read(userProperties.TryGetValue(name, out object v) ? v : null, ref value);

        public bool GetReportProperty(string name, ref string value) => Read(ReportProperty(name), ref value);

        public bool GetReportProperty(string name, ref double value)
        {
            string text = null;
            if (!Read(ReportProperty(name), ref text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return false;
            value = number;
            return true;
        }

        protected virtual object ReportProperty(string name) => userProperties.TryGetValue(name, out object value) ? value : null;

        private static bool Read(object property, ref string value)
        {
            if (property == null)
                return false;
            value = Convert.ToString(property, CultureInfo.InvariantCulture);
            return true;
        }
    }

    public class Profile
    {
        public string ProfileString = "";

        /// <summary>The numbers of a plain rectangular or plate profile: "300*500", "RECT300*500", "PL20".</summary>
        internal double[] Dimensions() =>
            new string(ProfileString.SkipWhile(char.IsLetter).ToArray()).Split('*', 'X', 'x')
                .Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0).ToArray();

        /// <summary>Height and width of a rectangular section; a single number is both.</summary>
        internal double[] Section()
        {
            double[] d = Dimensions();
            return new[] { d.Length > 0 ? d[0] : 0, d.Length > 1 ? d[1] : (d.Length > 0 ? d[0] : 0) };
        }
    }

    public class Material
    {
        public string MaterialString = "";
    }

    public class Contour
    {
        public ArrayList ContourPoints = new ArrayList();
    }

    public class Polygon
    {
        public ArrayList Points = new ArrayList();
    }

    /// <summary>An assembly of the stand-in holds its main part alone.</summary>
    public class Assembly : ModelObject
    {
        private Part mainPart;

        public bool SetMainPart(Part part)
        {
            mainPart = part;
            part.assembly = this;
            return true;
        }

        public ModelObject GetMainPart() => mainPart;
        public ArrayList GetSecondaries() => new ArrayList();
        public ArrayList GetSubAssemblies() => new ArrayList();
    }

    public abstract class Part : ModelObject
    {
        internal Assembly assembly;

        public string Name = "";
        public string Class = "1";
        public string Finish = "";
        public Profile Profile = new Profile();
        public Material Material = new Material();

        public Assembly GetAssembly()
        {
            if (assembly == null)
                new Assembly().SetMainPart(this);
            return assembly;
        }

        public Solid GetSolid(Solid.SolidCreationTypeEnum type) =>
            new Solid(GlobalFaces().Select(face => face.Select(TransformationPlane.ToCurrent).ToList()).ToList());

        /// <summary>The faces of the part in global coordinates, each an outline of points.</summary>
        internal abstract List<List<Point>> GlobalFaces();

        /// <summary>The points the part was modelled along (start and end, or its contour).</summary>
        public ArrayList GetReferenceLine(bool withCutsFittings) => TransformationPlane.ToCurrent(new ArrayList(GlobalReferenceLine()));

        /// <summary>The two ends of the line through the middle of the part, along its longest extent.</summary>
        public ArrayList GetCenterLine(bool withCutsFittings)
        {
            // withCutsFittings is ignored, and the line runs through the middle of the global
            // bounding box along its longest axis, unlike Tekla, which gives the part's own center
            // line, so a part lying diagonally gets a different line here.
            List<Point> all = GlobalFaces().SelectMany(f => f).ToList();
            Point min = new Point(all.Min(p => p.X), all.Min(p => p.Y), all.Min(p => p.Z));
            Point max = new Point(all.Max(p => p.X), all.Max(p => p.Y), all.Max(p => p.Z));
            Point center = new Point((min.X + max.X) / 2, (min.Y + max.Y) / 2, (min.Z + max.Z) / 2);
            double[] extents = { max.X - min.X, max.Y - min.Y, max.Z - min.Z };
            int axis = Array.IndexOf(extents, extents.Max());
            Vector half = new Vector(axis == 0 ? extents[0] / 2 : 0, axis == 1 ? extents[1] / 2 : 0, axis == 2 ? extents[2] / 2 : 0);
            return TransformationPlane.ToCurrent(new ArrayList { center - half, center + half });
        }

        internal abstract List<Point> GlobalReferenceLine();

        protected override object ReportProperty(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "NAME": return Name;
                case "PROFILE": return Profile.ProfileString;
                case "MATERIAL": return Material.MaterialString;
                case "CLASS": return Class;
                case "FINISH": return Finish;
            }
            // LENGTH, WIDTH and HEIGHT here are the global bounding-box extents sorted largest
            // first, unlike Tekla, where LENGTH is the part's own length, so a diagonal part
            // reports other numbers.
            List<Point> all = GlobalFaces().SelectMany(f => f).ToList();
            double[] extents = all.Count == 0 ? new double[3] : new[]
            {
                all.Max(p => p.X) - all.Min(p => p.X), all.Max(p => p.Y) - all.Min(p => p.Y), all.Max(p => p.Z) - all.Min(p => p.Z)
            }.OrderByDescending(d => d).ToArray();
            switch (name.ToUpperInvariant())
            {
                case "LENGTH": return extents[0];
                case "WIDTH": return extents[1];
                case "HEIGHT": return extents[2];
            }
            return base.ReportProperty(name);
        }

        /// <summary>The six faces of a box along start-end with the given height (up) and width.</summary>
        internal static List<List<Point>> Box(Point start, Point end, double height, double width)
        {
            Vector along = new Vector(end - start).GetNormal();
            Vector up = Math.Abs(along.Z) > 0.999 ? new Vector(0, 1, 0) : new Vector(0, 0, 1);
            Vector side = up.Cross(along).GetNormal();
            up = along.Cross(side).GetNormal();
            Func<Point, double, double, Point> corner = (p, u, s) => p + up * (u * height / 2) + side * (s * width / 2);
            Point[] a = { corner(start, -1, -1), corner(start, -1, 1), corner(start, 1, 1), corner(start, 1, -1) };
            Point[] b = { corner(end, -1, -1), corner(end, -1, 1), corner(end, 1, 1), corner(end, 1, -1) };
            return Prism(a, b);
        }

        /// <summary>The faces of a prism between two outlines of the same number of points.</summary>
        internal static List<List<Point>> Prism(IList<Point> bottom, IList<Point> top)
        {
            var faces = new List<List<Point>> { bottom.ToList(), top.Reverse().ToList() };
            for (int i = 0; i < bottom.Count; i++)
            {
                int j = (i + 1) % bottom.Count;
                faces.Add(new List<Point> { bottom[i], bottom[j], top[j], top[i] });
            }
            return faces;
        }
    }

    public class Beam : Part
    {
        private Point start = new Point(), end = new Point();

        public Point StartPoint { get => TransformationPlane.ToCurrent(start); set => start = TransformationPlane.ToGlobal(value); }
        public Point EndPoint { get => TransformationPlane.ToCurrent(end); set => end = TransformationPlane.ToGlobal(value); }

        internal override List<Point> GlobalReferenceLine() => new List<Point> { start, end };

        internal override List<List<Point>> GlobalFaces()
        {
            double[] section = Profile.Section();
            return Box(start, end, section[0], section[1]);
        }
    }

    /// <summary>A part modelled along a contour of points.</summary>
    public abstract class ContourPart : Part
    {
        protected ArrayList points = new ArrayList();

        public Contour Contour
        {
            get => new Contour { ContourPoints = TransformationPlane.ToCurrent(points) };
            set => points = TransformationPlane.ToGlobal(value.ContourPoints);
        }

        internal override List<Point> GlobalReferenceLine() => points.Cast<Point>().ToList();
    }

    public class PolyBeam : ContourPart
    {
        internal override List<List<Point>> GlobalFaces()
        {
            double[] section = Profile.Section();
            var faces = new List<List<Point>>();
            for (int i = 0; i + 1 < points.Count; i++)
                faces.AddRange(Box((Point)points[i], (Point)points[i + 1], section[0], section[1]));
            return faces;
        }
    }

    /// <summary>A plate: its contour extruded by the profile's thickness, half to each side.</summary>
    public class ContourPlate : ContourPart
    {
        internal override List<List<Point>> GlobalFaces()
        {
            List<Point> outline = points.Cast<Point>().ToList();
            Vector normal = new Vector();
            for (int i = 0; i < outline.Count; i++)
                normal = new Vector(normal + new Vector(outline[i]).Cross(new Vector(outline[(i + 1) % outline.Count])));
            normal.Normalize();
            double thickness = Profile.Dimensions().FirstOrDefault();
            return Prism(outline.Select(p => p - normal * (thickness / 2)).ToList(), outline.Select(p => p + normal * (thickness / 2)).ToList());
        }
    }

    /// <summary>A part given by its faces.</summary>
    public class Brep : Part
    {
        private readonly List<List<Point>> faces;

        public Brep(List<List<Point>> faces) { this.faces = faces.Select(f => f.Select(TransformationPlane.ToGlobal).ToList()).ToList(); }

        internal override List<List<Point>> GlobalFaces() => faces;

        internal override List<Point> GlobalReferenceLine() => faces.FirstOrDefault() ?? new List<Point>();
    }

    public class Solid
    {
        public enum SolidCreationTypeEnum { HIGH_ACCURACY }

        private readonly List<List<Point>> faces;

        internal Solid(List<List<Point>> faces) { this.faces = faces; }

        public FaceEnumerator GetFaceEnumerator() => new FaceEnumerator(faces.Select(f => new Face(f)).ToList());
    }

    public class Face
    {
        private readonly List<Point> outline;

        internal Face(List<Point> outline) { this.outline = outline; }

        /// <summary>
        /// Each face has exactly one loop here, so no face has openings, unlike Tekla, where loops
        /// after the first are a face's holes.
        /// </summary>
        public LoopEnumerator GetLoopEnumerator() => new LoopEnumerator(new List<Loop> { new Loop(outline) });
    }

    public class Loop
    {
        private readonly List<Point> vertices;

        internal Loop(List<Point> vertices) { this.vertices = vertices; }

        public VertexEnumerator GetVertexEnumerator() => new VertexEnumerator(vertices.Select(p => new Point(p)).ToList());
    }

    public class HostEnumerator<T> : IEnumerator
    {
        private readonly List<T> items;
        private int index = -1;

        internal HostEnumerator(List<T> items) { this.items = items; }

        public bool MoveNext() => ++index < items.Count;
        public void Reset() => index = -1;
        public T Current => items[index];
        object IEnumerator.Current => Current;
    }

    public class FaceEnumerator : HostEnumerator<Face> { internal FaceEnumerator(List<Face> items) : base(items) { } }
    public class LoopEnumerator : HostEnumerator<Loop> { internal LoopEnumerator(List<Loop> items) : base(items) { } }
    public class VertexEnumerator : HostEnumerator<Point> { internal VertexEnumerator(List<Point> items) : base(items) { } }

    public abstract class Reinforcement : ModelObject
    {
        public string Name = "";
        public string Grade = "";
        public string Size = "12";

        /// <summary>
        /// withHooks is ignored here, and each geometry holds only its Shape, while Tekla's rebar
        /// geometries also carry the bar's diameter.
        /// </summary>
        public ArrayList GetRebarGeometries(bool withHooks) => new ArrayList(GlobalShapes().Select(points => new RebarGeometry
        {
            Shape = new PolyLine { Points = new ArrayList(points.Select(TransformationPlane.ToCurrent).ToList()) },
        }).ToList());

        internal double Diameter => double.TryParse(Size, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        internal abstract List<List<Point>> GlobalShapes();

        protected override object ReportProperty(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "NAME": return Name;
                case "GRADE": case "MATERIAL": return Grade;
                case "SIZE": case "DIAMETER": return Diameter;
                case "LENGTH":
                    return GlobalShapes().Sum(s => s.Zip(s.Skip(1), Distance.PointToPoint).Sum());
            }
            return base.ReportProperty(name);
        }
    }

    /// <summary>One bar along the points of its polygon.</summary>
    public class SingleRebar : Reinforcement
    {
        private ArrayList points = new ArrayList();

        public Polygon Polygon
        {
            get => new Polygon { Points = TransformationPlane.ToCurrent(points) };
            set => points = TransformationPlane.ToGlobal(value.Points);
        }

        internal override List<List<Point>> GlobalShapes() => new List<List<Point>> { points.Cast<Point>().ToList() };
    }

    public class RebarGeometry
    {
        public PolyLine Shape;
    }
}

namespace Tekla.Structures.Model.Operations
{
    public static class Operation
    {
        /// <summary>
        /// Nothing is shown; the message is only added to HostSide.Prompts, whereas Tekla shows it
        /// on its prompt line.
        /// </summary>
        public static void DisplayPrompt(string message) => HostSide.Prompts.Add(message);

        /// <summary>Whether the object passes the selection filter of that name; an unknown name matches nothing.</summary>
        public static bool ObjectMatchesToFilter(ModelObject modelObject, string filterName)
        {
            // A filter here is one report property compared with one value, ignoring case, unlike
            // Tekla, which evaluates the rules of the saved selection filter of that name.
            if (modelObject == null || filterName == null || !HostSide.Filters.TryGetValue(filterName, out var rule))
                return false;
            string value = null;
            return modelObject.GetReportProperty(rule.Key, ref value) && string.Equals(value, rule.Value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
