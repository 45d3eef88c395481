/*
 * Gives tolerant comparisons of lengths and points, segment intersection, the cut of a part's
 * solid with a plane, and a way to move polygons into and out of a local plane. The fixed
 * tolerance in Compare underlies the point equality and on-segment tests in Geo, which the segment
 * intersection uses for overlaps. PlaneSolidIntersect reads the face outlines, cuts each face with
 * the plane into segments, drops duplicates, chains the segments into closed loops and sorts the
 * loops into outlines with holes. SetPlane changes the registered Polygon objects in place, so
 * each Begin must be followed by End.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace cs_net_lib
{
    /// <summary>
    /// Comparisons of lengths with one fixed absolute tolerance. They agree with each other:
    /// GT is a > b + Epsilon, LT is a &lt; b - Epsilon, EQ is neither, GE is not LT, LE is not GT.
    /// </summary>
    public static class Compare
    {
        /// <summary>
        /// An absolute tolerance in model units; for example, EQ(1.00, 1.009) is true and EQ(1.00,
        /// 1.02) is false.
        /// </summary>
        public const double Epsilon = 0.01;

        public static bool GT(double a, double b) => a > b + Epsilon;
        public static bool LT(double a, double b) => a < b - Epsilon;
        /// <summary>
        /// EQ is symmetric but not transitive: 0 equals 0.01 and 0.01 equals 0.02, yet 0 does not
        /// equal 0.02.
        /// </summary>
        public static bool EQ(double a, double b) => !GT(a, b) && !LT(a, b);
        public static bool GE(double a, double b) => !LT(a, b);
        public static bool LE(double a, double b) => !GT(a, b);
    }

    public static class Geo
    {
        /// <summary>
        /// Averages Z as well as X and Y.
        /// </summary>
        public static Point GetCenterPoint2D(Point p1, Point p2) => new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);

        /// <summary>
        /// Ignores Z.
        /// </summary>
        public static bool CompareTwoPoints2D(Point p1, Point p2) => Compare.EQ(p1.X, p2.X) && Compare.EQ(p1.Y, p2.Y);

        public static bool CompareTwoPoints3D(Point p1, Point p2) => CompareTwoPoints2D(p1, p2) && Compare.EQ(p1.Z, p2.Z);

        /// <summary>Whether the point lies inside the polygon in XY; a point on an edge counts as inside when onEdge is set.</summary>
        public static bool IsPointInsidePolygon2D(Polygon polygon, Point point, bool onEdge)
        {
            List<Point> points = ConvertPolygon(polygon);
            bool inside = false;
            // Even-odd ray casting: j trails i, so every edge is tested, including the closing
            // edge from the last point back to the first.
            for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            {
                Point a = points[i], b = points[j];
                // The edge test comes first, so a point on the boundary is decided by the
                // tolerance and not by a floating-point crossing count.
                if (OnSegment2D(point, a, b))
                    return onEdge;
                // An edge counts when it straddles the point's Y and is crossed to the right of
                // the point. The straddle test is half-open, so a vertex shared by two edges
                // counts once, and it rules out horizontal edges, so the division never divides by
                // zero.
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        public static List<Point> ConvertPolygon(Polygon polygon) => polygon.Points.Cast<Point>().ToList();

        /// <summary>A new point, distance away from the point along the direction.</summary>
        public static Point MovePoint(Point point, Vector direction, double distance) => new Point(point + direction.GetNormal() * distance);

        internal static bool OnSegment2D(Point p, Point a, Point b)
        {
            double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
            if (length == 0)
                return CompareTwoPoints2D(p, a);
            // Dividing by the length makes cross the true perpendicular distance and along the
            // distance from a along the segment, so the tolerance compares real distances. For
            // a=(0,0), b=(10,0), p=(5,0.005): cross is 0.005 and along is 5, so p lies on the
            // segment.
            double cross = ((b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X)) / length;
            double along = ((p.X - a.X) * (b.X - a.X) + (p.Y - a.Y) * (b.Y - a.Y)) / length;
            return Compare.EQ(cross, 0) && Compare.GE(along, 0) && Compare.LE(along, length);
        }
    }

    public class Intersect
    {
        /// <summary>The outline of each face of the part's solid, in the current work plane.</summary>
        public static List<List<Point>> GetPartFacesPoints(Part part, Solid.SolidCreationTypeEnum solidType)
        {
            var faces = new List<List<Point>>();
            FaceEnumerator faceEnumerator = part.GetSolid(solidType).GetFaceEnumerator();
            while (faceEnumerator.MoveNext())
            {
                LoopEnumerator loops = faceEnumerator.Current.GetLoopEnumerator();
                // Only the first loop of each face is read, and a face without loops is skipped.
                if (!loops.MoveNext())
                    continue;
                var points = new List<Point>();
                VertexEnumerator vertices = loops.Current.GetVertexEnumerator();
                while (vertices.MoveNext())
                    points.Add(vertices.Current);
                faces.Add(points);
            }
            return faces;
        }

        /// <summary>
        /// Where two segments meet in XY: hits is cleared and gets the crossing point, or the two
        /// ends of the shared part when the segments overlap. With asLines the segments are taken
        /// as endless lines.
        /// </summary>
        public static bool IntersectLineSegmentToLineSegment2D(LineSegment first, LineSegment second, ref List<Point> hits, bool asLines)
        {
            // hits is replaced with a new list, so a list the caller still holds elsewhere is left
            // unchanged.
            hits = new List<Point>();
            Point a = first.Point1, b = first.Point2, c = second.Point1, d = second.Point2;
            double rx = b.X - a.X, ry = b.Y - a.Y, sx = d.X - c.X, sy = d.Y - c.Y;
            double denominator = rx * sy - ry * sx;
            double lengths = Math.Sqrt(rx * rx + ry * ry) * Math.Sqrt(sx * sx + sy * sy);
            // A segment of zero length gives no hit.
            if (lengths == 0)
                return false;
            // The cross product divided by both lengths is the sine of the angle between the
            // segments; below 1e-9 they count as parallel.
            if (Math.Abs(denominator) / lengths < 1e-9)
            {
                // Parallel: only collinear segments share points.
                if (!Geo.OnSegment2D(c, a, b) && !Geo.OnSegment2D(d, a, b) && !Geo.OnSegment2D(a, c, d) && !Geo.OnSegment2D(b, c, d))
                    return false;
                // Ends that lie on both segments are the ends of the shared part, and each is kept
                // once within tolerance. For (0,0)-(10,0) and (5,0)-(15,0) the hits are (10,0) and
                // (5,0); segments that only touch end to end give one hit.
                foreach (Point p in new[] { a, b, c, d })
                    if (Geo.OnSegment2D(p, a, b) && Geo.OnSegment2D(p, c, d) && !hits.Any(h => Geo.CompareTwoPoints2D(h, p)))
                        hits.Add(new Point(p));
                return hits.Count > 0;
            }
            // t is the hit's parameter along first: 0 at Point1 and 1 at Point2.
            double t = ((c.X - a.X) * sy - (c.Y - a.Y) * sx) / denominator;
            double u = ((c.X - a.X) * ry - (c.Y - a.Y) * rx) / denominator;
            // Z is interpolated along the first segment only.
            Point hit = new Point(a.X + t * rx, a.Y + t * ry, a.Z + t * (b.Z - a.Z));
            // The on-segment test uses the tolerance, so a hit just past an end, within Epsilon,
            // still counts.
            if (!asLines && !(Geo.OnSegment2D(hit, a, b) && Geo.OnSegment2D(hit, c, d)))
                return false;
            hits.Add(hit);
            return true;
        }

        /// <summary>The cut of a solid with a plane.</summary>
        public class PlaneSolidIntersect
        {
            private const double Tolerance = 1e-6;

            public PlaneSolidIntersect(Model model) { }

            public ArrayList PlaneIntersectPolygonsWithHoles(Part part, Point origin, Point xPoint, Point yPoint, Solid.SolidCreationTypeEnum solidType) =>
                PlaneIntersectPolygonsWithHoles(GetPartFacesPoints(part, solidType), origin, xPoint, yPoint);

            /// <summary>
            /// Cuts the solid bounded by the faces with the plane through the three points. Each
            /// piece of the cut is an ArrayList whose first item is its outline (an ArrayList of
            /// points) and whose other items are its holes; the largest piece comes first.
            /// </summary>
            public ArrayList PlaneIntersectPolygonsWithHoles(List<List<Point>> faces, Point origin, Point xPoint, Point yPoint)
            {
                // u points from origin toward xPoint, normal is u crossed with the direction to
                // yPoint, and v = normal × u completes a right-handed frame in which yPoint has a
                // positive v.
                Vector u = new Vector(xPoint - origin).GetNormal();
                Vector normal = u.Cross(new Vector(yPoint - origin)).GetNormal();
                Vector v = normal.Cross(u);
                // Signed distance of a point from the plane, positive on the normal's side.
                Func<Point, double> height = p => normal.Dot(new Vector(p - origin));

                var segments = new List<Point[]>();
                foreach (List<Point> face in faces.Where(f => f.Count > 2))
                    segments.AddRange(CutFace(face, normal, height));
                // Segments that collapse to one point are dropped, and a segment found twice, in
                // either direction, keeps only its first copy.
                segments = segments.Where(s => !s[0].Equals(s[1])).ToList();
                for (int i = segments.Count - 1; i >= 0; i--)
                    if (segments.Take(i).Any(s => Same(s, segments[i])))
                        segments.RemoveAt(i);

                List<List<Point>> loops = Chain(segments);
                // Signed shoelace area in the plane's u,v coordinates, positive for
                // counter-clockwise loops; the square (0,0),(1,0),(1,1),(0,1) gives 1.
                Func<List<Point>, double> area = loop => Enumerable.Range(0, loop.Count).Sum(i =>
                {
                    Point a = loop[i], b = loop[(i + 1) % loop.Count];
                    return (u.Dot(new Vector(a - origin)) * v.Dot(new Vector(b - origin)) - u.Dot(new Vector(b - origin)) * v.Dot(new Vector(a - origin))) / 2;
                });
                // Only the first point of the inner loop is tested against the outer loop.
                Func<List<Point>, List<Point>, bool> inside = (inner, outer) => Contains(outer, inner[0], origin, u, v);

                var pieces = new ArrayList();
                var ordered = loops.OrderByDescending(l => Math.Abs(area(l))).ToList();
                // An outline is a loop that lies inside no larger loop, so a loop inside a hole is
                // also inside the outline around it and joins that piece as a hole. Ordering by
                // area puts the largest piece first.
                var outers = ordered.Where(l => !ordered.Any(o => o != l && Math.Abs(area(o)) > Math.Abs(area(l)) && inside(l, o))).ToList();
                foreach (List<Point> outer in outers)
                {
                    // Outlines are made counter-clockwise and holes clockwise; Reverse changes the
                    // loop list in place.
                    if (area(outer) < 0)
                        outer.Reverse();
                    var piece = new ArrayList { new ArrayList(outer) };
                    // Every loop that is not an outline and lies inside this outline becomes one
                    // of its holes.
                    foreach (List<Point> hole in ordered.Where(l => !outers.Contains(l) && inside(l, outer)))
                    {
                        if (area(hole) > 0)
                            hole.Reverse();
                        piece.Add(new ArrayList(hole));
                    }
                    pieces.Add(piece);
                }
                return pieces;
            }

            /// <summary>The segments in which one face meets the plane; a face in the plane gives its edges.</summary>
            private static IEnumerable<Point[]> CutFace(List<Point> face, Vector normal, Func<Point, double> height)
            {
                var result = new List<Point[]>();
                double[] h = face.Select(height).ToArray();
                // A face lying in the plane within tolerance gives its whole boundary as segments.
                if (h.All(d => Math.Abs(d) <= Tolerance))
                {
                    for (int i = 0; i < face.Count; i++)
                        result.Add(new[] { face[i], face[(i + 1) % face.Count] });
                    return result;
                }
                Vector faceNormal = new Vector();
                // Sum of triangle-fan cross products from the first vertex; its direction is the
                // face normal, and it also works for non-convex faces.
                for (int i = 0; i < face.Count; i++)
                    faceNormal = new Vector(faceNormal + new Vector(face[i] - face[0]).Cross(new Vector(face[(i + 1) % face.Count] - face[0])));
                // direction lies both in the face and in the cutting plane, so sorting the
                // crossings along it brings each entry point next to its exit point.
                Vector direction = faceNormal.Cross(normal);
                var crossings = new List<Point>();
                for (int i = 0; i < face.Count; i++)
                {
                    int j = (i + 1) % face.Count;
                    // An edge lying in the plane is a segment itself. A vertex on the plane is
                    // added once, as the start of its outgoing edge. An edge whose ends lie on
                    // opposite sides adds its interpolated crossing: heights 2 and -1 put it 2/3
                    // of the way from face[i].
                    bool onI = Math.Abs(h[i]) <= Tolerance, onJ = Math.Abs(h[j]) <= Tolerance;
                    if (onI && onJ)
                        result.Add(new[] { face[i], face[j] });
                    else if (onI)
                        crossings.Add(face[i]);
                    else if (!onJ && (h[i] > 0) != (h[j] > 0))
                        crossings.Add(face[i] + new Vector(face[j] - face[i]) * (h[i] / (h[i] - h[j])));
                }
                // Duplicates are removed, then the crossings are sorted along the direction and
                // paired first with second, third with fourth, and so on. A face that the plane
                // crosses several times therefore gives several segments, and an odd crossing left
                // over is dropped.
                crossings = crossings.Where((p, k) => !crossings.Take(k).Any(q => q.Equals(p))).OrderBy(p => direction.Dot(new Vector(p))).ToList();
                for (int k = 0; k + 1 < crossings.Count; k += 2)
                    result.Add(new[] { new Point(crossings[k]), new Point(crossings[k + 1]) });
                return result;
            }

            /// <summary>
            /// The same segment in either direction.
            /// </summary>
            private static bool Same(Point[] s, Point[] t) => (s[0].Equals(t[0]) && s[1].Equals(t[1])) || (s[0].Equals(t[1]) && s[1].Equals(t[0]));

            /// <summary>Joins the segments into closed loops; open chains are dropped.</summary>
            private static List<List<Point>> Chain(List<Point[]> segments)
            {
                var loops = new List<List<Point>>();
                var left = new List<Point[]>(segments);
                while (left.Count > 0)
                {
                    // A loop starts from the first remaining segment and follows any segment that
                    // shares its current end, turning that segment around when needed.
                    var loop = new List<Point> { left[0][0] };
                    Point end = left[0][1];
                    left.RemoveAt(0);
                    while (!end.Equals(loop[0]))
                    {
                        int next = left.FindIndex(s => s[0].Equals(end) || s[1].Equals(end));
                        // No segment continues the chain, so it stays open.
                        if (next < 0)
                            break;
                        loop.Add(end);
                        end = left[next][0].Equals(end) ? left[next][1] : left[next][0];
                        left.RemoveAt(next);
                    }
                    // Only closed loops of at least three points are kept; the segments of an open
                    // chain are used up all the same.
                    if (end.Equals(loop[0]) && loop.Count > 2)
                        loops.Add(RemoveCollinear(loop));
                }
                return loops;
            }

            private static List<Point> RemoveCollinear(List<Point> loop)
            {
                var result = new List<Point>(loop);
                // Walks backwards, so a removal does not shift points not yet visited, and never
                // cuts the loop below three points. A point is removed when its two edges are
                // parallel within tolerance and point the same way; a spike, where the loop turns
                // back, is kept.
                for (int i = result.Count - 1; i >= 0 && result.Count > 3; i--)
                {
                    Point previous = result[(i + result.Count - 1) % result.Count], next = result[(i + 1) % result.Count];
                    Vector a = new Vector(result[i] - previous), b = new Vector(next - result[i]);
                    if (a.Cross(b).GetLength() <= Tolerance * a.GetLength() * b.GetLength() + Tolerance && a.Dot(b) > 0)
                        result.RemoveAt(i);
                }
                return result;
            }

            private static bool Contains(List<Point> loop, Point point, Point origin, Vector u, Vector v)
            {
                // The same even-odd ray test as Geo.IsPointInsidePolygon2D, but in the plane's u,v
                // coordinates and without the on-edge case.
                Func<Point, double> x = p => u.Dot(new Vector(p - origin)), y = p => v.Dot(new Vector(p - origin));
                bool inside = false;
                for (int i = 0, j = loop.Count - 1; i < loop.Count; j = i++)
                    if ((y(loop[i]) > y(point)) != (y(loop[j]) > y(point)) &&
                        x(point) < (x(loop[j]) - x(loop[i])) * (y(point) - y(loop[i])) / (y(loop[j]) - y(loop[i])) + x(loop[i]))
                        inside = !inside;
                return inside;
            }
        }
    }

    /// <summary>
    /// The plane for mapping polygons: between Begin and End the registered polygons' points are
    /// in the plane's coordinates; End puts every registered polygon back.
    /// </summary>
    public class SetPlane
    {
        /// <summary>
        /// Registered polygons, each held once by reference; Map changes their points in place.
        /// </summary>
        private readonly List<Polygon> polygons = new List<Polygon>();
        private CoordinateSystem plane;

        public SetPlane(Model model) { }

        public void Add(IEnumerable<Polygon> newPolygons)
        {
            foreach (Polygon polygon in newPolygons)
                if (!polygons.Contains(polygon))
                    polygons.Add(polygon);
        }

        public void Begin(Point origin, Vector axisX, Vector axisY)
        {
            plane = new CoordinateSystem(origin, axisX, axisY);
            // The registered points are turned into the plane's local coordinates right away.
            Map(plane.ToLocal);
        }

        public void End()
        {
            // End without a Begin maps nothing, and clearing plane makes a second End map nothing
            // either.
            if (plane != null)
                Map(plane.ToGlobal);
            plane = null;
        }

        private void Map(Func<Point, Point> transform)
        {
            foreach (Polygon polygon in polygons)
                for (int i = 0; i < polygon.Points.Count; i++)
                    polygon.Points[i] = transform((Point)polygon.Points[i]);
        }
    }
}
