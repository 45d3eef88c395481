using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace cs_net_lib
{
    /// <summary>Boolean operations on polygons in XY, handed on to Clipper2.</summary>
    public class PolygonOperation
    {
        public enum PolygonOperationsEnum
        {
            UNION
        }

        public class PolygonWithHoles
        {
            public Polygon contourPolygon;
        }

        /// <summary>
        /// The union of two polygons: one result when they overlap or touch, one for each when they
        /// lie apart. It never gives an empty list: polygons Clipper cannot use come back as they are.
        /// </summary>
        public List<PolygonWithHoles> PolygonOperations(Polygon first, Polygon second, PolygonOperationsEnum operation)
        {
            double z = first.Points.Count > 0 ? ((Point)first.Points[0]).Z : 0;
            PathsD union = Clipper.Union(new PathsD { ToPath(first) }, new PathsD { ToPath(second) }, FillRule.NonZero, 6);
            List<PathD> outers = union.Where(Clipper.IsPositive).ToList();
            if (outers.Count == 0)
                return new List<PolygonWithHoles> { new PolygonWithHoles { contourPolygon = first }, new PolygonWithHoles { contourPolygon = second } };
            return outers.Select(outer => new PolygonWithHoles { contourPolygon = ToPolygon(outer, z) }).ToList();
        }

        private static PathD ToPath(Polygon polygon) => new PathD(polygon.Points.Cast<Point>().Select(p => new PointD(p.X, p.Y)));

        private static Polygon ToPolygon(PathD path, double z) => new Polygon { Points = new ArrayList(path.Select(p => new Point(p.x, p.y, z)).ToList()) };
    }
}
