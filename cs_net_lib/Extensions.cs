using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace cs_net_lib.Extensions
{
    public static class Extensions
    {
        /// <summary>The assembly's main part and secondaries of type T; with subAssemblies those of its sub-assemblies too.</summary>
        public static ICollection<T> GetModelObjects<T>(this Assembly assembly, bool subAssemblies) where T : ModelObject
        {
            var objects = new List<ModelObject> { assembly.GetMainPart() };
            objects.AddRange(assembly.GetSecondaries().Cast<ModelObject>());
            if (subAssemblies)
                foreach (Assembly sub in assembly.GetSubAssemblies())
                    objects.AddRange(GetModelObjects<T>(sub, true));
            return objects.OfType<T>().Distinct().ToList();
        }

        public static void ForEach<T>(this IEnumerable collection, Action<T> action)
        {
            foreach (T item in collection)
                action(item);
        }

        /// <summary>A new polygon of the list's points, in order.</summary>
        public static Polygon ToPolygon(this ArrayList points) => new Polygon { Points = new ArrayList(points.Cast<Point>().ToList()) };
    }
}
