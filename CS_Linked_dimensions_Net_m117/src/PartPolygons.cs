using cs_net_lib;
using cs_net_lib.Extensions;
using static CS_Linked_dimensions_Net_m117.Constants;
using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;
using Polygon = Tekla.Structures.Model.Polygon;
using View = Tekla.Structures.Drawing.View;

/// <summary>
/// Методы получения полигонов детали и точек для размерных линий
/// </summary>
internal static class PartPolygons
{
    #region Методы, получения полигонов детали по уровням

    /// <summary>
    /// Получает сечения детали горизонтальными плоскостями на уровнях её вершин
    /// </summary>
    /// <param name="part">Деталь для получения сечений</param>
    /// <param name="m">Модель для поиска секущей плоскости</param>
    /// <param name="tekView">Текущий вид</param>
    /// <param name="onlyContour">Объединять ли сечения в общий контур</param>
    /// <returns>Возвращает список сечений детали</returns>
    public static List<Polygon> GetLayeredPolygons(Part part, Model m, View tekView, bool onlyContour)
    {
        var polygons = new List<Polygon>();
        var faces = Intersect.GetPartFacesPoints(part, Solid.SolidCreationTypeEnum.HIGH_ACCURACY);
        var list = new List<double>();
        for (var j = 0; j < faces.Count; j++)
        {
            for (var x = 0; x < faces[j].Count; x++)
            {
                // Levels are keyed by the floor of Z, so vertices within the same integer band
                // produce one section. The cut is made at the Z of the first vertex met in that
                // band, e.g. 12.3 and 12.9 give one cut at 12.3.
                if (list.Contains(Math.Floor(faces[j][x].Z))) continue;
                getPolygonInParallel(faces[j][x].Z, m, faces, ref polygons);
                list.Add(Math.Floor(faces[j][x].Z));
            }
        }
        removeWhenDouble(ref polygons);
        if (onlyContour)
        {
            // Ascending sort by point count, then reverse, so the section with the most points
            // comes first. UnionPolygons seeds its result with polygons[0].
            polygons.Sort(compare_polygon);
            polygons.Reverse();
            var plane = new SetPlane(m);
            for (var i = 0; i < polygons.Count; i++) plane.Add(new[] { polygons[i] });
            if (polygons.Count > 0) polygons = new List<Polygon> { UnionPolygons(plane, polygons, new Vector(1, 0, 0), new Vector(0, 1, 0)) };
        }
        // refresh_polygon_z only overwrites items of polygon.Points, so the change reaches the
        // polygons in the list even though p is a lambda copy of the reference.
        polygons.ForEach(p => refresh_polygon_z(ref p));
        return polygons;
    }

    /// <summary>
    /// Объединяет список полигонов в один контур
    /// </summary>
    /// <param name="plane">Плоскость для отображения полигонов</param>
    /// <param name="polygons">Полигоны для объединения</param>
    /// <param name="axisX">Ось X рабочей плоскости</param>
    /// <param name="axisY">Ось Y рабочей плоскости</param>
    /// <returns>Возвращает объединенный полигон</returns>
    public static Polygon UnionPolygons(SetPlane plane, List<Polygon> polygons, Vector axisX, Vector axisY)
    {
        var operation = new PolygonOperation();
        plane.Begin(new Point(0, 0, 0), axisX, axisY);
        var result = polygons[0];
        var isUnited = false;
        for (var i = 1; i < polygons.Count; i++)
        {
            // Skips sections with two points or fewer. It also skips sections whose points all lie
            // inside the current result, with points on the edge counting as inside, since a union
            // would add nothing.
            if (polygons[i].Points.Count <= 2 || is_inside_polygon(result, polygons[i].Points, true)) continue;
            var union = operation.PolygonOperations(result, polygons[i], PolygonOperation.PolygonOperationsEnum.UNION);
            // A union is accepted only when its outer contour has at least as many points as the
            // current result, so a union that collapses detail is ignored.
            if (union.Count > 0 && union[0].contourPolygon.Points.Count >= result.Points.Count)
            {
                result = union[0].contourPolygon;
                isUnited = true;
            }
        }
        if (isUnited) plane.Add(new[] { result });
        refresh_polygon(ref result);
        var startIndex = 0;
        // The result is rotated to start at the vertex nearest the minimum corner of its bounds.
        // Passing false keeps that vertex first and never moves it to the end.
        find_nearest_to_ucs_point(result, ref startIndex);
        replace_polygon_points(ref result, startIndex, false);
        plane.End();
        normalize_polygon(ref result);
        return result;
    }

    /// <summary>
    /// Получает полигон детали по секущей плоскости
    /// </summary>
    /// <param name="z">Высота секущей плоскости</param>
    /// <param name="m">Модель</param>
    /// <param name="faces">Точки, определяющие грани детали</param>
    /// <param name="polygons">Список найденных полигонов</param>
    private static void getPolygonInParallel(double z, Model m, List<List<Point>> faces, ref List<Polygon> polygons)
    {
        Point origin = new Point(0, 0, z);
        Point xAxis = new Point(1000, 0, z);
        Point yAxis = new Point(0, 1000, z);
        var intersectFace = new Intersect.PlaneSolidIntersect(m);
        var pWH = intersectFace.PlaneIntersectPolygonsWithHoles(faces, origin, xAxis, yAxis);
        if (pWH.Count > 0)
        {
            // Only the outer contour of the first piece is taken. Holes and any further pieces of
            // the cut are ignored.
            var polygon = ((pWH[0] as ArrayList)[0] as ArrayList).ToPolygon();
            refresh_polygon(ref polygon);
            // Fewer than three points after cleaning cannot form a section, so nothing is added.
            if (polygon.Points.Count > 2) polygons.Add(polygon);
        }
    }
    #endregion

    #region Методы, получения контура детали.
    /// <summary>
    /// Получает контур детали по секущей плоскости
    /// </summary>
    /// <param name="part">Деталь для получения контура</param>
    /// <param name="m">Модель для поиска секущей плоскости</param>
    /// <returns>Возвращает контур детали с нулевой координатой Z</returns>
    public static Polygon GetPartOutline(Part part, Model m)
    {
        // Tries up to three horizontal cuts in order: Z = 0, then the start Z, then the end Z of
        // the part. The first cut that hits the solid wins.
        Polygon extendPolygon = new Polygon();
        Point origin = new Point();
        Point xAxis = new Point(1000, 0, 0);
        Point yAxis = new Point(0, 1000, 0);
        var intersectFace = new Intersect.PlaneSolidIntersect(m);
        var pWH = intersectFace.PlaneIntersectPolygonsWithHoles(part, origin, xAxis, yAxis, Solid.SolidCreationTypeEnum.HIGH_ACCURACY);
        if (pWH.Count > 0)
        {
            extendPolygon = ((pWH[0] as ArrayList)[0] as ArrayList).ToPolygon();
            refresh_polygon(ref extendPolygon);
            normalize_polygon(ref extendPolygon);
            refresh_polygon_z(ref extendPolygon);
            return extendPolygon;
        }
        double startZ = 0;
        double endZ = 0;
        // For a Beam the start and end points give the levels. For PolyBeam and ContourPlate the
        // first and last contour points do. Any other part type keeps both at 0 and so repeats the
        // Z = 0 cut.
        if (part is Beam)
        {
            startZ = (part as Beam).StartPoint.Z;
            endZ = (part as Beam).EndPoint.Z;
        }
        else if (part is PolyBeam)
        {
            var points = (part as PolyBeam).Contour.ContourPoints;
            startZ = (points[0] as Point).Z;
            endZ = (points[points.Count - 1] as Point).Z;
        }
        else if (part is ContourPlate)
        {
            var points = (part as ContourPlate).Contour.ContourPoints;
            startZ = (points[0] as Point).Z;
            endZ = (points[points.Count - 1] as Point).Z;
        }
        origin.Z = startZ;
        xAxis.Z = startZ;
        yAxis.Z = startZ;
        pWH = intersectFace.PlaneIntersectPolygonsWithHoles(part, origin, xAxis, yAxis, Solid.SolidCreationTypeEnum.HIGH_ACCURACY);
        if (pWH.Count > 0)
        {
            extendPolygon = ((pWH[0] as ArrayList)[0] as ArrayList).ToPolygon();
            refresh_polygon(ref extendPolygon);
            normalize_polygon(ref extendPolygon);
            refresh_polygon_z(ref extendPolygon);
            return extendPolygon;
        }
        origin.Z = endZ;
        xAxis.Z = endZ;
        yAxis.Z = endZ;
        pWH = intersectFace.PlaneIntersectPolygonsWithHoles(part, origin, xAxis, yAxis, Solid.SolidCreationTypeEnum.HIGH_ACCURACY);
        if (pWH.Count > 0)
        {
            extendPolygon = ((pWH[0] as ArrayList)[0] as ArrayList).ToPolygon();
            refresh_polygon(ref extendPolygon);
            normalize_polygon(ref extendPolygon);
        }
        // When no cut hits the solid, an empty polygon is returned.
        refresh_polygon_z(ref extendPolygon);
        return extendPolygon;
    }
    #endregion

    #region Методы обработки полигонов

    /// <summary>
    /// Отбирает точки полигона внутри габарита, а для остальных вершин ищет пересечения прилегающих ребер с контуром
    /// </summary>
    /// <param name="polygon">Полигон для обработки</param>
    /// <param name="aabb">Габарит</param>
    /// <param name="conturPoint">Точки контура</param>
    /// <param name="horizontalHits">Точки пересечения горизонтальных ребер с контуром</param>
    /// <param name="verticalHits">Точки пересечения вертикальных ребер с контуром</param>
    /// <returns>Список точек полигона, лежащих внутри габарита</returns>
    public static List<Point> ClipPolygonToBox(Polygon polygon, AABB aabb, List<Point> conturPoint, out List<Point> horizontalHits, out List<Point> verticalHits)
    {
        List<Point> pointsPolygon = new List<Point>();
        horizontalHits = new List<Point>();
        verticalHits = new List<Point>();
        for (int i = 0; i < polygon.Points.Count; i++)
        {
            // Vertices inside the box are kept as they are. For an outside vertex, the edge to the
            // next vertex (wrapping to the first) is tested against the contour. Only when that
            // gives no hit is the edge to the previous vertex tested.
            if (aabb.IsInside(polygon.Points[i] as Point))
            {
                pointsPolygon.Add(polygon.Points[i] as Point);
                continue;
            }
            LineSegment intersect;
            if (i != polygon.Points.Count - 1)
            {
                intersect = new LineSegment(polygon.Points[i] as Point, polygon.Points[i + 1] as Point);
            }
            else
            {
                intersect = new LineSegment(polygon.Points[i] as Point, polygon.Points[0] as Point);
            }
            var points = IntersectSegmentWithPolygon(intersect, conturPoint);
            if (points.Count > 0)
            {
                // Hits from edges with |dx| >= |dy| go to horizontalHits, all others to
                // verticalHits, whatever side of the box they lie on.
                if (isHorizontalLine(intersect)) horizontalHits.AddRange(points);
                else verticalHits.AddRange(points);
            }
            else
            {
                if (i == 0) intersect = new LineSegment(polygon.Points[i] as Point, polygon.Points[polygon.Points.Count - 1] as Point);
                else intersect = new LineSegment(polygon.Points[i] as Point, polygon.Points[i - 1] as Point);
                points = IntersectSegmentWithPolygon(intersect, conturPoint);
                if (points.Count > 0)
                {
                    if (isHorizontalLine(intersect)) horizontalHits.AddRange(points);
                    else verticalHits.AddRange(points);
                }
            }
        }
        // Removes repeated points so one vertex is not dimensioned twice.
        convert_list_unique(ref pointsPolygon);
        return pointsPolygon;
    }

    /// <summary>
    /// Собирает граничные точки габарита и распределяет их по спискам относительно точки отсчета
    /// </summary>
    /// <param name="pointsPolygon">Точки полигона</param>
    /// <param name="allPoints">Учитывать все точки полигона, а не только лежащие на границах габарита</param>
    /// <param name="refPoint">Точка отсчета</param>
    /// <param name="horizontalHits">Точки пересечения горизонтальных ребер с контуром</param>
    /// <param name="verticalHits">Точки пересечения вертикальных ребер с контуром</param>
    /// <param name="faces">Грани деталей</param>
    /// <param name="parts">Детали, соответствующие граням</param>
    /// <param name="bottomList">Точки не выше точки отсчета</param>
    /// <param name="leftList">Точки не правее точки отсчета</param>
    /// <param name="topList">Точки выше точки отсчета</param>
    /// <param name="rightList">Точки правее точки отсчета</param>
    public static void CollectBoundaryPoints(List<Point> pointsPolygon, bool allPoints, Point refPoint, List<Point> horizontalHits, List<Point> verticalHits,
                                             List<List<Point>> faces, List<Part> parts,
                                             ref List<PointWithPart> bottomList, ref List<PointWithPart> leftList,
                                             ref List<PointWithPart> topList, ref List<PointWithPart> rightList)
    {
        var leftPoints = new List<Point>();
        var rightPoints = new List<Point>();
        var bottomPoints = new List<Point>();
        var topPoints = new List<Point>();
        Bounds3D bounds;
        // When all three lists are empty there are no bounds, and the output lists are left
        // untouched.
        if (!get_bounds(pointsPolygon, horizontalHits, verticalHits, out bounds)) return;
        // The centre of the combined bounds splits the box into halves for the first
        // classification; refPoint is used only later.
        var center = Geo.GetCenterPoint2D(new Point(bounds.MinX, bounds.MinY), new Point(bounds.MaxX, bounds.MaxY));
        for (var i = 0; i < pointsPolygon.Count; i++)
        {
            // A point on a vertical side (MinX or MaxX) is sorted into bottom or top by the centre
            // Y. A point on a horizontal side is sorted into left or right by the centre X. A
            // corner point lands in both groups. With allPoints every point is classified both
            // ways.
            if (allPoints || Compare.EQ(pointsPolygon[i].X, bounds.MinX) || Compare.EQ(pointsPolygon[i].X, bounds.MaxX))
            {
                if (Compare.LE(pointsPolygon[i].Y, center.Y)) bottomPoints.Add(pointsPolygon[i]);
                else topPoints.Add(pointsPolygon[i]);
            }
            if (allPoints || Compare.EQ(pointsPolygon[i].Y, bounds.MinY) || Compare.EQ(pointsPolygon[i].Y, bounds.MaxY))
            {
                if (Compare.LE(pointsPolygon[i].X, center.X)) leftPoints.Add(pointsPolygon[i]);
                else rightPoints.Add(pointsPolygon[i]);
            }
        }
        // Hits of mainly horizontal edges count only when they lie on MinX or MaxX; hits of the
        // other edges count only on MinY or MaxY. Everything else is dropped.
        for (var i = 0; i < horizontalHits.Count; i++)
        {
            if (Compare.EQ(horizontalHits[i].X, bounds.MinX)) leftPoints.Add(horizontalHits[i]);
            else if (Compare.EQ(horizontalHits[i].X, bounds.MaxX)) rightPoints.Add(horizontalHits[i]);
        }
        for (var i = 0; i < verticalHits.Count; i++)
        {
            if (Compare.EQ(verticalHits[i].Y, bounds.MinY)) bottomPoints.Add(verticalHits[i]);
            else if (Compare.EQ(verticalHits[i].Y, bounds.MaxY)) topPoints.Add(verticalHits[i]);
        }
        if (!allPoints)
        {
            // A side holding a single point gets a partner: the bottom or top point with the
            // smallest X other than that point. The search starts from (MaxX, MaxY), so with no
            // candidate that corner is added. The other three sides follow the same rule with
            // their own axis and direction.
            if (leftPoints.Count == 1)
            {
                var corner = new Point(bounds.MaxX, bounds.MaxY);
                bottomPoints.ForEach(p => { if (!p.Equals(leftPoints[0]) && Compare.LT(p.X, corner.X)) corner = p; });
                topPoints.ForEach(p => { if (!p.Equals(leftPoints[0]) && Compare.LT(p.X, corner.X)) corner = p; });
                leftPoints.Add(corner);
            }
            if (rightPoints.Count == 1)
            {
                var corner = new Point(bounds.MinX, bounds.MaxY);
                bottomPoints.ForEach(p => { if (!p.Equals(rightPoints[0]) && Compare.GT(p.X, corner.X)) corner = p; });
                topPoints.ForEach(p => { if (!p.Equals(rightPoints[0]) && Compare.GT(p.X, corner.X)) corner = p; });
                rightPoints.Add(corner);
            }
            if (bottomPoints.Count == 1)
            {
                var corner = new Point(bounds.MinX, bounds.MaxY);
                leftPoints.ForEach(p => { if (!p.Equals(bottomPoints[0]) && Compare.LT(p.Y, corner.Y)) corner = p; });
                rightPoints.ForEach(p => { if (!p.Equals(bottomPoints[0]) && Compare.LT(p.Y, corner.Y)) corner = p; });
                bottomPoints.Add(corner);
            }
            if (topPoints.Count == 1)
            {
                var corner = new Point(bounds.MinX, bounds.MinY);
                leftPoints.ForEach(p => { if (!p.Equals(topPoints[0]) && Compare.GT(p.Y, corner.Y)) corner = p; });
                rightPoints.ForEach(p => { if (!p.Equals(topPoints[0]) && Compare.GT(p.Y, corner.Y)) corner = p; });
                topPoints.Add(corner);
            }
        }
        // Left and right are merged, and bottom and top are merged, so the final split below is
        // made against refPoint rather than the bounds centre.
        leftPoints.AddRange(rightPoints);
        bottomPoints.AddRange(topPoints);
        Part part = null;
        foreach (var point in leftPoints)
        {
            // part is null when no face holds the point exactly.
            part = get_neighboring_part(point, faces, parts);
            // LE puts a point with X equal to refPoint.X on the left. The bottom list uses the
            // same rule for Y.
            if (Compare.LE(point.X, refPoint.X)) leftList.Add(new PointWithPart { point = point, part = part, rebar = null, drawRebar = null });
            else rightList.Add(new PointWithPart { point = point, part = part, rebar = null, drawRebar = null });
        }
        foreach (var point in bottomPoints)
        {
            part = get_neighboring_part(point, faces, parts);
            if (Compare.LE(point.Y, refPoint.Y)) bottomList.Add(new PointWithPart { point = point, part = part, rebar = null, drawRebar = null });
            else topList.Add(new PointWithPart { point = point, part = part, rebar = null, drawRebar = null });
        }
    }

    /// <summary>
    /// Разбивает список точек относительно центральной точки
    /// </summary>
    /// <param name="pointWithPart">Список точек для разбиения</param>
    /// <param name="refPoint">Точка относимости</param>
    /// <param name="bottomList">Точки не выше точки относимости</param>
    /// <param name="leftList">Точки не правее точки относимости</param>
    /// <param name="topList">Точки выше точки относимости</param>
    /// <param name="rightList">Точки правее точки относимости</param>
    public static void SplitPointsByCenter(List<PointWithPart> pointWithPart, Point refPoint, ref List<PointWithPart> bottomList, ref List<PointWithPart> leftList, ref List<PointWithPart> topList, ref List<PointWithPart> rightList)
    {
        // Each point goes into exactly one of left/right and exactly one of bottom/top. Points
        // level with refPoint go left and bottom.
        for (int i = 0; i < pointWithPart.Count; i++)
        {
            if (Compare.LE(pointWithPart[i].point.X, refPoint.X)) leftList.Add(pointWithPart[i]);
            else rightList.Add(pointWithPart[i]);
            if (Compare.LE(pointWithPart[i].point.Y, refPoint.Y)) bottomList.Add(pointWithPart[i]);
            else topList.Add(pointWithPart[i]);
        }
    }

    /// <summary>
    /// Сортирует точки по одной из осей
    /// </summary>
    /// <param name="list">Список точек для сортировки</param>
    /// <param name="isX">Сортировать по X - true; по Y - false</param>
    public static void SortPointsByAxis(ref List<PointWithPart> list, bool isX)
    {
        if (isX)
        {
            // Compare treats coordinates within its tolerance as equal. List.Sort is not stable,
            // so the order of such near-equal points is not kept.
            list.Sort((a, b) => Compare.GT(a.point.X, b.point.X) ? 1 : Compare.LT(a.point.X, b.point.X) ? -1 : 0);
            return;
        }
        list.Sort((a, b) => Compare.GT(a.point.Y, b.point.Y) ? 1 : Compare.LT(a.point.Y, b.point.Y) ? -1 : 0);
    }

    /// <summary>
    /// Чистка списка точек с одинаковой координатой X
    /// </summary>
    /// <param name="list">Список точек для чистки</param>
    /// <param name="isX">Способ анализа точек</param>
    public static void RemoveRedundantPointsX(ref List<PointWithPart> list, bool isX)
    {
        // Walks backwards over a list sorted by X so that RemoveAt never shifts pairs not yet
        // visited. Of two neighbours with equal X only one survives. With isX it is always the
        // lower-Y point, otherwise the higher-Y point. When the survivor has neither part nor
        // rebar, it takes the part and rebar of the dropped point.
        for (int i = list.Count - 2; i >= 0; i--)
        {
            if (!Compare.EQ(list[i + 1].point.X, list[i].point.X)) continue;
            if (Compare.EQ(list[i + 1].point.Y, list[i].point.Y))
            {
                if (is_no_attribute(list[i]) && !is_no_attribute(list[i + 1])) list[i] = new PointWithPart
                { part = list[i + 1].part, point = list[i].point, rebar = list[i + 1].rebar, drawRebar = list[i + 1].drawRebar };
                list.RemoveAt(i + 1);
                continue;
            }
            if (Compare.GT(list[i + 1].point.Y, list[i].point.Y))
            {
                if (isX)
                {
                    if (is_no_attribute(list[i]) && !is_no_attribute(list[i + 1]))
                        list[i] = new PointWithPart
                        {
                            part = list[i + 1].part,
                            point = list[i].point,
                            rebar = list[i + 1].rebar,
                            drawRebar = list[i + 1].drawRebar
                        };
                    list.RemoveAt(i + 1);
                }
                else
                {
                    if (is_no_attribute(list[i + 1]) && !is_no_attribute(list[i]))
                        list[i + 1] = new PointWithPart
                        {
                            part = list[i].part,
                            point = list[i + 1].point,
                            rebar = list[i].rebar,
                            drawRebar = list[i].drawRebar
                        };
                    list.RemoveAt(i);
                }
                continue;
            }
            if (isX)
            {
                if (is_no_attribute(list[i + 1]) && !is_no_attribute(list[i])) list[i + 1] = new PointWithPart { part = list[i].part, point = list[i + 1].point, rebar = list[i].rebar, drawRebar = list[i].drawRebar };
                list.RemoveAt(i);
                continue;
            }
            if (is_no_attribute(list[i]) && !is_no_attribute(list[i + 1])) list[i] = new PointWithPart { part = list[i + 1].part, point = list[i].point, rebar = list[i + 1].rebar, drawRebar = list[i + 1].drawRebar };
            list.RemoveAt(i + 1);
        }
    }

    /// <summary>
    /// Чистка списка точек с одинаковой координатой Y
    /// </summary>
    /// <param name="list">Список точек для чистки</param>
    /// <param name="isX">Способ анализа точек</param>
    public static void RemoveRedundantPointsY(ref List<PointWithPart> list, bool isX)
    {
        // Same scheme as RemoveRedundantPointsX, but for neighbours with equal Y in a list sorted
        // by Y. With isX the smaller-X point is kept, otherwise the larger-X point. For exact
        // duplicates only the attributes are merged before the later one is removed.
        for (int i = list.Count - 2; i >= 0; i--)
        {
            if (Compare.EQ(list[i + 1].point.Y, list[i].point.Y))
            {
                if (Compare.EQ(list[i + 1].point.X, list[i].point.X))
                {
                    if (is_no_attribute(list[i]) && !is_no_attribute(list[i + 1])) list[i] = new PointWithPart { part = list[i + 1].part, point = list[i].point, rebar = list[i + 1].rebar, drawRebar = list[i + 1].drawRebar };
                }
                else if (Compare.GT(list[i + 1].point.X, list[i].point.X))
                {
                    if (isX)
                    {
                        if (is_no_attribute(list[i]) && !is_no_attribute(list[i + 1]))
                            list[i] = new PointWithPart
                            {
                                part = list[i + 1].part,
                                point = list[i].point,
                                rebar = list[i + 1].rebar,
                                drawRebar = list[i + 1].drawRebar
                            };
                        list.RemoveAt(i+1);
                    }
                    else
                    {
                        if (is_no_attribute(list[i + 1]) && !is_no_attribute(list[i]))
                            list[i + 1] = new PointWithPart
                            {
                                part = list[i].part,
                                point = list[i + 1].point,
                                rebar = list[i].rebar,
                                drawRebar = list[i].drawRebar
                            };
                        list.RemoveAt(i);
                    }
                    continue;
                }
                else
                {
                    if (isX)
                    {
                        if (is_no_attribute(list[i + 1]) && !is_no_attribute(list[i])) list[i+1] = new PointWithPart { part = list[i].part, point = list[i + 1].point, rebar = list[i].rebar, drawRebar = list[i].drawRebar };
                        list.RemoveAt(i);
                        continue;
                    }
                    if (is_no_attribute((list[i])) && !is_no_attribute(list[i + 1])) list[i] = new PointWithPart { part = list[i + 1].part, point = list[i].point, rebar = list[i + 1].rebar, drawRebar = list[i + 1].drawRebar };
                }
                list.RemoveAt(i+1);
            }
        }
    }

    /// <summary>
    /// Удаляет точки, расстояние между которыми не больше заданного
    /// </summary>
    /// <param name="list">Список точек для подгонки</param>
    /// <param name="distance">Расстоние до которого производить подгонку</param>
    /// <param name="isX">Способ расположения точек</param>
    public static void RemoveShortSegments(ref List<PointWithPart> list, double distance, bool isX)
    {
        // Gaps are absolute (GetSignedDeltaX and GetSignedDeltaY with the default flag), so the
        // list should already be sorted along the axis. When a gap is <= distance the later point
        // is removed and the same index is tested again. The exception is the last point: there
        // the point before it goes, so the list end is kept. Example: X = 0, 5, 100 with distance
        // 10 gives 0, 100.
        double distanceNow;
        for (int i = 1; i < list.Count; i++)
        {
            if (isX) distanceNow = GetSignedDeltaX(list[i - 1].point, list[i].point);
            else distanceNow = GetSignedDeltaY(list[i - 1].point, list[i].point);
            if (Compare.LE(distanceNow, distance))
            {
                // After RemoveAt(i - 1) here the count equals i, so the loop ends.
                if (i == list.Count - 1) list.RemoveAt(i - 1);
                else
                {
                    list.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Находит точки пересечения отрезка с контуром
    /// </summary>
    /// <param name="part">Отрезок</param>
    /// <param name="contour">Точки контура</param>
    /// <returns>Список точек пересечения</returns>
    public static List<Point> IntersectSegmentWithPolygon(LineSegment part, List<Point> contour)
    {
        List<Point> returnPoints = new List<Point>();
        List<Point> temp = new List<Point>();
        // Runs one step past the last index so that the closing edge between the last and first
        // contour points is tested too.
        for (var i = 1; i < contour.Count + 1; i++)
        {
            LineSegment otherLine;
            if (i != contour.Count) otherLine = new LineSegment(contour[i - 1], contour[i]);
            else otherLine = new LineSegment(contour[0], contour[contour.Count - 1]);
            if (!Intersect.IntersectLineSegmentToLineSegment2D(part, otherLine, ref temp, false)) continue;
            // Two equal hits, as from touching segments, are reduced to one.
            if (temp.Count > 1 && temp[0].Equals(temp[1])) temp.RemoveAt(1);
            returnPoints.AddRange(temp);
        }
        return returnPoints;
    }

    /// <summary>
    /// Создает точки прямоугольника по двум противоположным углам
    /// </summary>
    /// <param name="first">Первый угол</param>
    /// <param name="second">Противоположный угол</param>
    /// <returns>Список из четырех точек прямоугольника</returns>
    public static List<Point> CreateRectanglePoints(Point first, Point second)
    {
        return new List<Point>
        {
            new Point(first.X, first.Y),
            new Point(first.X, second.Y),
            new Point(second.X, second.Y),
            new Point(second.X, first.Y)
        };
    }

    #endregion

    #region Методы математических вычислений

    /// <summary>
    /// Вычисление растояния между двумя точками по оси X
    /// </summary>
    /// <param name="p1">Первая точка</param>
    /// <param name="p2">Втрая точка</param>
    /// <param name="flagX">Направление растояния</param>
    /// <returns>Возвращает растояние между двумя точками по оси X</returns>
    public static double GetSignedDeltaX(Point p1, Point p2, bool flagX = true)
    {
        // Measures only the X difference, as a positive length. With flagX false it is negative
        // when p1 lies left of p2, e.g. p1.X = 10, p2.X = 30 gives -20.
        double distance = Tekla.Structures.Geometry3d.Distance.PointToPoint(new Point(p1.X, 0), new Point(p2.X,0));
        if (!flagX)
        {
            if (Compare.LT(p1.X, p2.X)) distance *= -1;
        }
        return distance;
    }

    /// <summary>
    /// Вычисление растояния между двумя точками по оси Y
    /// </summary>
    /// <param name="p1">Первая точка</param>
    /// <param name="p2">Втрая точка</param>
    /// <param name="flagY">Направление растояния</param>
    /// <returns>Возвращает растояние между двумя точками по оси Y</returns>
    public static double GetSignedDeltaY(Point p1, Point p2, bool flagY = true)
    {
        // Same as GetSignedDeltaX but along Y.
        double distance = Tekla.Structures.Geometry3d.Distance.PointToPoint(new Point(0, p1.Y), new Point(0, p2.Y));
        if (!flagY)
        {
            if (Compare.LT(p1.Y, p2.Y)) distance *= -1;
        }
        return distance;
    }

    /// <summary>
    /// Проверяет, лежит ли первое число в пределах погрешности от второго
    /// </summary>
    /// <param name="firstNumber">Проверяемое число</param>
    /// <param name="secondNumber">Еталонное число</param>
    /// <param name="marginError">Расстояние для погрешности</param>
    /// <returns>true - если число в пределах погрешности</returns>
    public static bool IsWithinTolerance(double firstNumber, double secondNumber, double marginError)
    {
        // An inclusive band on both sides, e.g. value 180 with margin 1.5 accepts 178.5 to 181.5.
        return Compare.LE(firstNumber, secondNumber + marginError) && Compare.GE(firstNumber, secondNumber - marginError);
    }

    /// <summary>
    /// Найдет угол между двумя векторами
    /// </summary>
    /// <param name="vectorPoint1">Первый вектор</param>
    /// <param name="vectorPoint2">Второй вектор</param>
    /// <returns>Угол в градусах от 0 до 360</returns>
    private static double GetAngleBetween(Vector vectorPoint1, Vector vectorPoint2)
    {
        var angle = 0.0;
        // GetAngleBetween gives radians in 0..π, converted here to degrees. The X of the
        // normalised cross product decides whether the angle is mirrored to 360 - a.
        var degrees = vectorPoint1.GetAngleBetween(vectorPoint2) * 180 / Math.PI;
        if (Compare.GT(vectorPoint1.GetNormal().Cross(vectorPoint2.GetNormal()).GetNormal().X, 0))
        {
            angle = 360 - degrees;
        }
        else
        {
            angle = degrees;
        }
        return angle;
    }

    /// <summary>
    /// Найдет угол между двумя векторами с центральной точкой 
    /// </summary>
    /// <param name="vectorPoint1">Конец первого вектора</param>
    /// <param name="centerPoint">Общее начало векторов</param>
    /// <param name="vectorPoint2">Конец второго вектора</param>
    /// <returns>Угол в градусах</returns>
    private static double get_angles_three_point(Point vectorPoint1, Point centerPoint, Point vectorPoint2)
    {
        var vector1 = new Vector(vectorPoint1 - centerPoint);
        var vector2 = new Vector(vectorPoint2 - centerPoint);
        vector1.Normalize();
        vector2.Normalize();
        return GetAngleBetween(vector1, vector2);
    }
    #endregion

    #region Вспомогательные методы

    /// <summary>
    /// Сравнивает два полигона на совпадение количества точек и том, есть ли одинаковые точки
    /// </summary>
    /// <param name="first">Первый полигон</param>
    /// <param name="second">Второй полигон</param>
    /// <returns>true - если полигоны совпадают</returns>
    private static bool is_double(Polygon first, Polygon second)
    {
        // Points are compared in the same order, so the same outline stored from a different start
        // vertex is not treated as equal.
        if (first.Points.Count != second.Points.Count) return false;
        for(int i = 0; i < first.Points.Count; i++)
        {
            if (!Geo.CompareTwoPoints3D(first.Points[i] as Point, second.Points[i] as Point)) return false;
        }
        return true;
    }

    /// <summary>
    /// Ищет идентичные полигоны и удаляет их
    /// </summary>
    /// <param name="polygons">Совокупность полигонов для поиска идентичных полигонов</param>
    private static void removeWhenDouble(ref List<Polygon> polygons)
    {
        // An empty list is left as it is, because polygons[0] is read below.
        if (polygons.Count == 0) return;
        List<Polygon> unique = new List<Polygon>();
        unique.Add(polygons[0]);
        for (int i = 0; i < polygons.Count - 1; i++)
        {
            int j = i + 1;
            while (j < polygons.Count)
            {
                if (is_double(polygons[i], polygons[j])) {
                    j++;
                    continue;
                }
                // A polygon is kept once, and only when no kept polygon is identical to it.
                Polygon candidate = polygons[j];
                if (!unique.Exists(kept => is_double(kept, candidate))) unique.Add(candidate);
                j++;
            }
        }
        polygons = unique;
    }

    /// <summary>
    /// Ищет точку полигона, ближайшую к минимальному углу его габарита
    /// </summary>
    /// <param name="polygon">Полигон для поиска</param>
    /// <param name="index">Индекс найденной точки</param>
    private static void find_nearest_to_ucs_point(Polygon polygon, ref int index)
    {
        // With isMax false only the Min fields are meaningful; the Max fields come back as 0.
        var bounds = FindMinMax(polygon.Points, false);
        var corner = new Point(bounds.MinX, bounds.MinY);
        var nearContour = new Point(polygon.Points[0] as Point);
        corner.Z = nearContour.Z;
        double minDistance = Tekla.Structures.Geometry3d.Distance.PointToPoint(corner, nearContour);
        index = 0;
        for (var i = 1; i < polygon.Points.Count; i++)
        {
            var distanceNow = Tekla.Structures.Geometry3d.Distance.PointToPoint(corner, new Point(polygon.Points[i] as Point));
            // Both distances are scaled by 100 before the tolerance comparison, making the test
            // finer. On a tie the earlier index is kept.
            if (Compare.LT(distanceNow * 100, minDistance * 100))
            {
                minDistance = distanceNow;
                index = i;
            }
        }
    }

    private struct Bounds3D
    {
        public double MaxX;
        public double MaxY;
        public double MaxZ;

        public double MinX;
        public double MinY;
        public double MinZ;
    }

    /// <summary>
    /// Найдет самы маленькую и самую большую точку
    /// </summary>
    /// <param name="points">Массив точек</param>
    /// <param name="isMax">Обновлять максимальные координаты - true; минимальные - false</param>
    /// <returns>Возвращает габарит точек</returns>
    private static Bounds3D FindMinMax(ArrayList points, bool isMax = false)
    {
        // Needs at least one point, because points[0] seeds the bounds.
        Bounds3D result;
        result.MaxX = (points[0] as Point).X;
        result.MaxY = (points[0] as Point).Y;
        result.MaxZ = (points[0] as Point).Z;
        result.MinX = (points[0] as Point).X;
        result.MinY = (points[0] as Point).Y;
        result.MinZ = (points[0] as Point).Z;

        for (int i = 1; i < points.Count; ++i)
        {
            FindMinMax(points[i] as Point, isMax, ref result);
        }
        return result;
    }

    /// <summary>
    /// Обновляет максимальные или минимальные координаты габарита, обнуляя противоположные
    /// </summary>
    /// <param name="aPoint">Проверяемая точка</param>
    /// <param name="isMax">Обновлять максимальные координаты - true; минимальные - false</param>
    /// <param name="aAABB">Габарит</param>
    private static void FindMinMax(Point aPoint, bool isMax, ref Bounds3D aAABB)
    {
        // Only the requested side is updated; the opposite side is reset to 0 on every call, so
        // after a call only one side is usable.
        if (isMax)
        {
            if (Compare.GT(aPoint.X, aAABB.MaxX)) aAABB.MaxX = aPoint.X;
            if (Compare.GT(aPoint.Y, aAABB.MaxY)) aAABB.MaxY = aPoint.Y;
            if (Compare.GT(aPoint.Z, aAABB.MaxZ)) aAABB.MaxZ = aPoint.Z;
            aAABB.MinX = 0;
            aAABB.MinY = 0;
            aAABB.MinZ = 0;
            return;
        }
        if (Compare.LT(aPoint.X, aAABB.MinX)) aAABB.MinX = aPoint.X;
        if (Compare.LT(aPoint.Y, aAABB.MinY)) aAABB.MinY = aPoint.Y;
        if (Compare.LT(aPoint.Z, aAABB.MinZ)) aAABB.MinZ = aPoint.Z;
        aAABB.MaxX = 0;
        aAABB.MaxY = 0;
        aAABB.MaxZ = 0;
    }

    /// <summary>
    /// Расширяет габарит по X и Y до точки
    /// </summary>
    /// <param name="aPoint">Точка</param>
    /// <param name="aAABB">Габарит</param>
    private static void expand_bounds_xy(Point aPoint, ref Bounds3D aAABB)
    {
        // The else-if means one call moves either the minimum or the maximum of an axis. This
        // holds because the bounds are always seeded from a real point first.
        if (Compare.LT(aPoint.X, aAABB.MinX))
            aAABB.MinX = aPoint.X;
        else if (Compare.GT(aPoint.X, aAABB.MaxX))
            aAABB.MaxX = aPoint.X;
        if (Compare.LT(aPoint.Y, aAABB.MinY))
            aAABB.MinY = aPoint.Y;
        else if (Compare.GT(aPoint.Y, aAABB.MaxY))
            aAABB.MaxY = aPoint.Y;
    }

    /// <summary>
    /// Вычисляет общий габарит трех списков точек
    /// </summary>
    /// <param name="first">Первый список точек</param>
    /// <param name="second">Второй список точек</param>
    /// <param name="third">Третий список точек</param>
    /// <param name="result">Полученный габарит</param>
    /// <returns>false - если все списки пусты</returns>
    private static bool get_bounds(List<Point> first, List<Point> second, List<Point> third, out Bounds3D result)
    {
        // Z fields come only from the seed point; expand_bounds_xy never widens them.
        var bounds = new Bounds3D();
        var isFound = false;
        if (first.Count > 0)
        {
            bounds.MinX = first[0].X;
            bounds.MinY = first[0].Y;
            bounds.MinZ = first[0].Z;
            bounds.MaxX = first[0].X;
            bounds.MaxY = first[0].Y;
            bounds.MaxZ = first[0].Z;
            // Bounds are seeded from the first non-empty list, and later lists only widen them.
            first.ForEach(p => expand_bounds_xy(p, ref bounds));
            isFound = true;
        }
        if (second.Count > 0)
        {
            if (!isFound)
            {
                bounds.MinX = second[0].X;
                bounds.MinY = second[0].Y;
                bounds.MinZ = second[0].Z;
                bounds.MaxX = second[0].X;
                bounds.MaxY = second[0].Y;
                bounds.MaxZ = second[0].Z;
                isFound = true;
            }
            second.ForEach(p => expand_bounds_xy(p, ref bounds));
        }
        if (third.Count > 0)
        {
            if (!isFound)
            {
                bounds.MinX = third[0].X;
                bounds.MinY = third[0].Y;
                bounds.MinZ = third[0].Z;
                bounds.MaxX = third[0].X;
                bounds.MaxY = third[0].Y;
                bounds.MaxZ = third[0].Z;
                isFound = true;
            }
            third.ForEach(p => expand_bounds_xy(p, ref bounds));
        }
        result = bounds;
        return isFound;
    }

    /// <summary>
    /// Проверяет, лежат ли все точки внутри полигона
    /// </summary>
    /// <param name="polygon">Полигон</param>
    /// <param name="points">Проверяемые точки</param>
    /// <param name="onEdge">Считать ли точки на границе лежащими внутри</param>
    /// <returns>true - если все точки внутри полигона</returns>
    private static bool is_inside_polygon(Polygon polygon, ArrayList points, bool onEdge)
    {
        var result = true;
        for (var i = 0; i < points.Count && result; i++)
        {
            if (!Geo.IsPointInsidePolygon2D(polygon, points[i] as Point, onEdge)) result = false;
        }
        return result;
    }

    /// <summary>
    /// Удаляет дубликаты точек в списке точек
    /// </summary>
    /// <param name="points">Список очищаемых точек</param>
    private static void convert_list_unique(ref List<Point> points)
    {
        // An empty list is returned as it is, because refresh_polygon reads Points[0].
        if (points.Count <= 0) return;
        var polygon = new Polygon();
        polygon.Points.AddRange(points);
        refresh_polygon(ref polygon);
        points = Geo.ConvertPolygon(polygon);
    }

    /// <summary>
    /// Очищает полигоны от дублированых точек, что бы не кидать ошибку
    /// </summary>
    /// <param name="polygon">Полигон для очистки</param>
    private static void refresh_polygon(ref Polygon polygon)
    {
        Polygon rezultPolygon = new Polygon();
        // Needs at least one point. Consecutive duplicates are dropped first.
        rezultPolygon.Points.Add(polygon.Points[0]);
        for (int i = 1; i < polygon.Points.Count; i++)
        {
            if (Geo.CompareTwoPoints3D(polygon.Points[i] as Point, polygon.Points[i - 1] as Point))
            {
                continue;
            }
            rezultPolygon.Points.Add(polygon.Points[i]);
        }
        polygon = rezultPolygon;
        if (polygon.Points.Count <= 2) return;
        // A point equal to the point two steps ahead (wrapping) marks an out-and-back spike A-B-A.
        // The repeat and the point between them are removed.
        int j = 1;
        for (int i = 0; i < polygon.Points.Count; i++)
        {
            j++;
            if (j > polygon.Points.Count - 1) j = 0;
            if (Geo.CompareTwoPoints3D(polygon.Points[i] as Point, polygon.Points[j] as Point)
                && polygon.Points.Count > 1)
            {
                polygon.Points.RemoveAt(j);
                if (i < polygon.Points.Count - 1) polygon.Points.RemoveAt(i + 1);
                else polygon.Points.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Очищает полигоны от дублированых и слишком близких точек и убирает точки, лежащие на прямых
    /// </summary>
    /// <param name="polygon">Полигон для очистки</param>
    private static void normalize_polygon(ref Polygon polygon)
    {
        Polygon rezultPolygon = new Polygon();
        rezultPolygon.Points.Add(polygon.Points[0]);
        for (int i = 1; i < polygon.Points.Count; i++)
        {
            if (Geo.CompareTwoPoints3D(polygon.Points[i] as Point, polygon.Points[i - 1] as Point))
            {
                continue;
            }
            // A point within 0.25 of the previous input point is dropped. The test compares
            // against the previous input point, not the last kept one.
            if (Compare.GT(Tekla.Structures.Geometry3d.Distance.PointToPoint(polygon.Points[i] as Point, polygon.Points[i - 1] as Point), PointTolerance))
            {
                rezultPolygon.Points.Add(polygon.Points[i]);
            }
        }
        polygon = rezultPolygon;
        rezultPolygon = new Polygon();
        // Polygons with three points or fewer skip the straight-line pass and keep every remaining
        // point.
        if (polygon.Points.Count <= 3) return;
        var angle = get_angles_three_point(polygon.Points[polygon.Points.Count - 1] as Point, polygon.Points[0] as Point, polygon.Points[1] as Point);
        // A vertex is dropped when its angle is within 1.5 degrees of 180 (straight run) or of 0
        // (fold back). The first and last vertices are tested with wrap-around neighbours.
        if (!IsWithinTolerance(angle, 180, LineAngleTolerance) && !IsWithinTolerance(angle, 0, LineAngleTolerance)) rezultPolygon.Points.Add(polygon.Points[0] as Point);
        for (int i = 2; i < polygon.Points.Count; i++)
        {
            angle = get_angles_three_point(polygon.Points[i - 2] as Point, polygon.Points[i - 1] as Point, polygon.Points[i] as Point);
            if (!IsWithinTolerance(angle, 180, LineAngleTolerance) && !IsWithinTolerance(angle, 0, LineAngleTolerance)) rezultPolygon.Points.Add(polygon.Points[i - 1] as Point);
        }
        angle = get_angles_three_point(polygon.Points[polygon.Points.Count - 2] as Point, polygon.Points[polygon.Points.Count-1] as Point, polygon.Points[0] as Point);
        if (!IsWithinTolerance(angle, 180, LineAngleTolerance) && !IsWithinTolerance(angle, 0, LineAngleTolerance)) rezultPolygon.Points.Add(polygon.Points[polygon.Points.Count-1] as Point);
        polygon = rezultPolygon;
    }

    /// <summary>
    /// Переставляет точки полигона, начиная с заданной, и при необходимости меняет направление обхода
    /// </summary>
    /// <param name="polygon">Полигон для перестановки</param>
    /// <param name="startPoint">Индекс начальной точки</param>
    /// <param name="isNoStraight">Переносить ли начальную точку в конец при коротком замыкающем ребре</param>
    private static void replace_polygon_points(ref Polygon polygon, int startPoint, bool isNoStraight = false)
    {
        var rezultPolygon = new Polygon();
        // The first edge length is taken before rotation, in the original order, and is used as
        // the threshold for the closing edge below.
        double distance = Tekla.Structures.Geometry3d.Distance.PointToPoint(polygon.Points[0] as Point, polygon.Points[1] as Point);
        for (int i = startPoint; i < polygon.Points.Count; i++) rezultPolygon.Points.Add(polygon.Points[i]);
        for (int i = 0; i < startPoint; i++) rezultPolygon.Points.Add(polygon.Points[i]);
        if (rezultPolygon.Points.Count <= 1)
        {
            polygon = rezultPolygon;
            return;
        }
        Point p1 = rezultPolygon.Points[1] as Point;
        Point p2 = rezultPolygon.Points[rezultPolygon.Points.Count - 1] as Point;
        polygon = rezultPolygon;
        bool isStraight = isNoStraight;
        // The rotated order is kept only when the last point lies left of and above the second
        // point. Otherwise the direction of travel is reversed while the start vertex stays fixed.
        if (!Compare.GE(p2.X, p1.X) && !Compare.LE(p2.Y, p1.Y)) return;
        rezultPolygon = new Polygon();
        // With isNoStraight, when the closing edge is shorter than the original first edge, the
        // start vertex is moved to the end instead of staying first.
        isStraight &= Compare.LT(Tekla.Structures.Geometry3d.Distance.PointToPoint(polygon.Points[0] as Point, polygon.Points[polygon.Points.Count-1] as Point), distance);
        if (!isStraight) rezultPolygon.Points.Add(polygon.Points[0]);
        for (int i = polygon.Points.Count - 1; i > 0; i--) rezultPolygon.Points.Add(polygon.Points[i]);
        if (isStraight) rezultPolygon.Points.Add(polygon.Points[0]);
        polygon = rezultPolygon;
    }

    /// <summary>
    /// Сравнивает два полигона по количеству точек
    /// </summary>
    /// <param name="first">Первый полигон</param>
    /// <param name="second">Второй полигон</param>
    /// <returns>Первый полигон больше второго == 1; Первый полигон меньше второго == -1; Первый полигон равен второму == 0</returns>
    private static int compare_polygon(Polygon first, Polygon second)
    {
        // Orders polygons by point count only; area and position play no part.
        if (first.Points.Count == second.Points.Count) return 0;
        if (first.Points.Count > second.Points.Count) return 1;
        return -1;
    }

    /// <summary>
    /// Определяет, горизонтальна ли линия
    /// </summary>
    /// <param name="line">Линия для проверки</param>
    /// <returns>Возвращает false - если |vector.Y| > |vector.X|. true - в противном случае</returns>
    private static bool isHorizontalLine(LineSegment line)
    {
        var vector = line.GetDirectionVector();
        // Exactly 45 degrees counts as horizontal.
        if (Compare.GT(Math.Abs(vector.Y), Math.Abs(vector.X))) return false;
        else return true;
    }

    /// <summary>
    /// Устанавливает координатны Z в 0
    /// </summary>
    /// <param name="polygon">полигон для установки координат</param>
    private static void refresh_polygon_z(ref Polygon polygon)
    {
        for (var i = 0; i < polygon.Points.Count; i++)
        {
            // Each point is replaced with a copy rather than changed in place, so other holders of
            // the original points keep their Z.
            var pointNow = new Point(polygon.Points[i] as Point);
            pointNow.Z = 0;
            polygon.Points[i] = pointNow;
        }
    }

    /// <summary>
    /// Находит деталь, грань которой содержит точку
    /// </summary>
    /// <param name="point">Точка для поиска</param>
    /// <param name="faces">Грани деталей</param>
    /// <param name="parts">Детали, соответствующие граням</param>
    /// <returns>Найденная деталь или null</returns>
    private static Part get_neighboring_part(Point point, List<List<Point>> faces, List<Part> parts)
    {
        for (var i = 0; i < faces.Count; i++)
        {
            // Contains relies on Point equality, so only a point matching a face vertex finds a
            // part. faces and parts must be index-aligned, and the first matching face wins.
            if (faces[i].Contains(point)) return parts[i];
        }
        return null;
    }

    /// <summary>
    /// Проверяет, что у точки нет ни детали, ни арматуры
    /// </summary>
    /// <param name="point">Проверяемая точка</param>
    /// <returns>true - если атрибутов нет</returns>
    private static bool is_no_attribute(PointWithPart point)
    {
        // drawRebar is not checked; a point with only drawRebar still counts as having no
        // attribute.
        return point.part == null && point.rebar == null;
    }
    #endregion
}
