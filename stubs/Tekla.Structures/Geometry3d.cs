// Stand-in of the CAD host's API (Tekla.Structures.Geometry3d): the host is not rebuilt; only the
// members this repository calls, computing for real.
using System;
using System.Collections;

namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        /// <summary>Coordinates closer than this are the same point.</summary>
        public const double Epsilon = 1e-4;

        public double X;
        public double Y;
        public double Z;

        public Point() { }
        public Point(double x, double y, double z = 0) { X = x; Y = y; Z = z; }
        public Point(Point point) : this(point.X, point.Y, point.Z) { }

        public static bool AreEqual(Point a, Point b) => a is null ? b is null : a.Equals(b);

        public override bool Equals(object obj) =>
            obj is Point p && Math.Abs(p.X - X) <= Epsilon && Math.Abs(p.Y - Y) <= Epsilon && Math.Abs(p.Z - Z) <= Epsilon;

        public override int GetHashCode() => 0;

        public override string ToString() => $"({X:0.###}, {Y:0.###}, {Z:0.###})";

        public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public class Vector : Point
    {
        public Vector() { }
        public Vector(double x, double y, double z) : base(x, y, z) { }
        public Vector(Point point) : base(point) { }

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>Makes the vector one long; returns the length it had.</summary>
        public double Normalize()
        {
            double length = GetLength();
            if (length > 0) { X /= length; Y /= length; Z /= length; }
            return length;
        }

        public Vector GetNormal()
        {
            Vector normal = new Vector(this);
            normal.Normalize();
            return normal;
        }

        public double Dot(Vector other) => X * other.X + Y * other.Y + Z * other.Z;

        public Vector Cross(Vector other) =>
            new Vector(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        /// <summary>The angle to the other vector, in radians from 0 to pi.</summary>
        public double GetAngleBetween(Vector other)
        {
            double lengths = GetLength() * other.GetLength();
            return lengths == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, Dot(other) / lengths)));
        }

        public static Vector operator *(Vector v, double factor) => new Vector(v.X * factor, v.Y * factor, v.Z * factor);
        public static Vector operator *(double factor, Vector v) => v * factor;
    }

    public class LineSegment
    {
        public Point Point1;
        public Point Point2;

        public LineSegment(Point point1, Point point2) { Point1 = point1; Point2 = point2; }

        public Vector GetDirectionVector() => new Vector(Point2 - Point1).GetNormal();
    }

    public static class Distance
    {
        public static double PointToPoint(Point a, Point b) => new Vector(b - a).GetLength();
    }

    public class AABB
    {
        public Point MinPoint;
        public Point MaxPoint;

        public AABB(Point minPoint, Point maxPoint) { MinPoint = minPoint; MaxPoint = maxPoint; }

        /// <summary>Inside or on the box.</summary>
        public bool IsInside(Point p) =>
            p.X >= MinPoint.X - Point.Epsilon && p.X <= MaxPoint.X + Point.Epsilon &&
            p.Y >= MinPoint.Y - Point.Epsilon && p.Y <= MaxPoint.Y + Point.Epsilon &&
            p.Z >= MinPoint.Z - Point.Epsilon && p.Z <= MaxPoint.Z + Point.Epsilon;

        public Point GetCenterPoint() => new Point((MinPoint.X + MaxPoint.X) / 2, (MinPoint.Y + MaxPoint.Y) / 2, (MinPoint.Z + MaxPoint.Z) / 2);
    }

    public class CoordinateSystem
    {
        public Point Origin;
        public Vector AxisX;
        public Vector AxisY;

        public CoordinateSystem() : this(new Point(), new Vector(1, 0, 0), new Vector(0, 1, 0)) { }
        public CoordinateSystem(Point origin, Vector axisX, Vector axisY) { Origin = origin; AxisX = axisX; AxisY = axisY; }

        /// <summary>A global point in this system.</summary>
        public Point ToLocal(Point global)
        {
            Vector x = AxisX.GetNormal(), y = AxisY.GetNormal(), z = x.Cross(y);
            Vector d = new Vector(global - Origin);
            return new Point(d.Dot(x), d.Dot(y), d.Dot(z));
        }

        /// <summary>A point of this system in global coordinates.</summary>
        public Point ToGlobal(Point local)
        {
            Vector x = AxisX.GetNormal(), y = AxisY.GetNormal(), z = x.Cross(y);
            return Origin + x * local.X + y * local.Y + z * local.Z;
        }
    }

    /// <summary>A chain of points.</summary>
    public class PolyLine
    {
        public ArrayList Points = new ArrayList();
    }
}
