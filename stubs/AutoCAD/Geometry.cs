// Stand-in for AutoCAD's Autodesk.AutoCAD.Geometry: the points, vectors, matrices and extents that the plug-in uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        internal double X { get; }
        internal double Y { get; }
    }

    public struct Vector3d
    {
        internal Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        internal double X { get; }
        internal double Y { get; }
        internal double Z { get; }
        internal double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        internal static Vector3d ZAxis => new Vector3d(0, 0, 1);
        internal Vector3d GetNormal() => new Vector3d(X / Length, Y / Length, Z / Length);
        internal Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public Point3d TransformBy(Matrix3d m) => m.Apply(this);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public class Point3dCollection : IEnumerable<Point3d>
    {
        private readonly List<Point3d> points = new List<Point3d>();
        public int Add(Point3d point) { points.Add(point); return points.Count - 1; }
        public IEnumerator<Point3d> GetEnumerator() => points.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => points.GetEnumerator();
    }

    /// <summary>An affine 4x4 matrix acting on column vectors.</summary>
    public struct Matrix3d
    {
        private readonly double[,] m;

        private Matrix3d(double[,] values) { m = values; }

        private double[,] Values => m ?? Identity.m;

        internal static Matrix3d Identity => new Matrix3d(new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });

        public static Matrix3d Displacement(Vector3d v) =>
            new Matrix3d(new double[,] { { 1, 0, 0, v.X }, { 0, 1, 0, v.Y }, { 0, 0, 1, v.Z }, { 0, 0, 0, 1 } });

        /// <summary>Rotation by angle (radians, right-handed) about the axis through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix3d r = new Matrix3d(new double[,] {
                { t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y, 0 },
                { t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X, 0 },
                { t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c, 0 },
                { 0, 0, 0, 1 } });
            return Displacement(center - Point3d.Origin) * r * Displacement(Point3d.Origin - center);
        }

        /// <summary>Maps a plane's own coordinates to the world, with the plane's axes chosen by the arbitrary axis rule of DXF.</summary>
        public static Matrix3d PlaneToWorld(Vector3d normal)
        {
            Vector3d n = normal.GetNormal();
            Vector3d xAxis = (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? new Vector3d(0, 1, 0) : Vector3d.ZAxis).CrossProduct(n).GetNormal();
            Vector3d yAxis = n.CrossProduct(xAxis);
            return new Matrix3d(new double[,] { { xAxis.X, yAxis.X, n.X, 0 }, { xAxis.Y, yAxis.Y, n.Y, 0 }, { xAxis.Z, yAxis.Z, n.Z, 0 }, { 0, 0, 0, 1 } });
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[,] x = a.Values, y = b.Values, r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += x[i, k] * y[k, j];
            return new Matrix3d(r);
        }

        /// <summary>Gauss-Jordan elimination with partial pivoting.</summary>
        public Matrix3d Inverse()
        {
            double[,] a = (double[,])Values.Clone(), r = Identity.m;
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 4; row++)
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col])) pivot = row;
                if (Math.Abs(a[pivot, col]) < 1e-12) throw new Runtime.Exception("Matrix is singular.");
                for (int k = 0; k < 4; k++)
                {
                    double swap = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = swap;
                    swap = r[col, k]; r[col, k] = r[pivot, k]; r[pivot, k] = swap;
                }
                double d = a[col, col];
                for (int k = 0; k < 4; k++) { a[col, k] /= d; r[col, k] /= d; }
                for (int row = 0; row < 4; row++)
                {
                    if (row == col) continue;
                    double f = a[row, col];
                    for (int k = 0; k < 4; k++) { a[row, k] -= f * a[col, k]; r[row, k] -= f * r[col, k]; }
                }
            }
            return new Matrix3d(r);
        }

        internal Point3d Apply(Point3d p)
        {
            double[,] v = Values;
            return new Point3d(v[0, 0] * p.X + v[0, 1] * p.Y + v[0, 2] * p.Z + v[0, 3],
                               v[1, 0] * p.X + v[1, 1] * p.Y + v[1, 2] * p.Z + v[1, 3],
                               v[2, 0] * p.X + v[2, 1] * p.Y + v[2, 2] * p.Z + v[2, 3]);
        }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }

        /// <summary>Becomes the box that holds the eight transformed corners.</summary>
        public void TransformBy(Matrix3d transform)
        {
            var corners = new List<Point3d>();
            foreach (double x in new[] { MinPoint.X, MaxPoint.X })
                foreach (double y in new[] { MinPoint.Y, MaxPoint.Y })
                    foreach (double z in new[] { MinPoint.Z, MaxPoint.Z })
                        corners.Add(new Point3d(x, y, z).TransformBy(transform));
            this = Bounding(corners);
        }

        internal static Extents3d Bounding(IList<Point3d> points)
        {
            double minX = double.MaxValue, minY = double.MaxValue, minZ = double.MaxValue;
            double maxX = double.MinValue, maxY = double.MinValue, maxZ = double.MinValue;
            foreach (Point3d p in points)
            {
                minX = Math.Min(minX, p.X); minY = Math.Min(minY, p.Y); minZ = Math.Min(minZ, p.Z);
                maxX = Math.Max(maxX, p.X); maxY = Math.Max(maxY, p.Y); maxZ = Math.Max(maxZ, p.Z);
            }
            return new Extents3d(new Point3d(minX, minY, minZ), new Point3d(maxX, maxY, maxZ));
        }
    }
}
