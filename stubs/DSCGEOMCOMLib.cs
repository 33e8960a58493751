// Stand-in for the Advance Steel geometry library (DSCGEOMCOMLib): points, vectors, matrices, planes, lines,
// arcs, coordinate systems and polygons, with real vector math. Each "XxxClass" is the creatable class of the
// type library; "Xxx" is the object type that the sources name in declarations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    internal static class Geo
    {
        public const double Tol = 1e-9;

        public static Point3d P(double x, double y, double z)
        {
            var p = new Point3dClass();
            p.Create(x, y, z);
            return p;
        }

        public static Vector3d V(double x, double y, double z)
        {
            var v = new Vector3dClass();
            v.Create(x, y, z);
            return v;
        }

        public static double Dot(IVector3d a, IVector3d b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3d Unit(IVector3d v)
        {
            var u = V(v.x, v.y, v.z);
            u.Normalize();
            return u;
        }

        /// <summary>Intersection of two infinite lines (or segments when bSegments) given by point and direction.</summary>
        public static bool IntersectLines(IPoint3d p1, IVector3d d1, IPoint3d p2, IVector3d d2, out double t1, out double t2)
        {
            t1 = t2 = 0;
            var w = p1.Subtract(p2);
            double a = Dot(d1, d1), b = Dot(d1, d2), c = Dot(d2, d2), d = Dot(d1, w), e = Dot(d2, w);
            double den = a * c - b * b;
            if (Math.Abs(den) < 1e-12 * a * c) return false;
            t1 = (b * e - c * d) / den;
            t2 = (a * e - b * d) / den;
            var q1 = P(p1.x + t1 * d1.x, p1.y + t1 * d1.y, p1.z + t1 * d1.z);
            var q2 = P(p2.x + t2 * d2.x, p2.y + t2 * d2.y, p2.z + t2 * d2.z);
            return q1.DistanceTo(q2) < 1e-6;
        }
    }

    public class Point3d : IPoint3d
    {
        private double m_x, m_y, m_z;

        public double x { get { return m_x; } }
        public double y { get { return m_y; } }
        public double z { get { return m_z; } }

        public void Create(double x, double y, double z)
        {
            m_x = x; m_y = y; m_z = z;
        }

        public void setFrom(IPoint3d pt)
        {
            Create(pt.x, pt.y, pt.z);
        }

        public void Add(IVector3d v)
        {
            Create(m_x + v.x, m_y + v.y, m_z + v.z);
        }

        public IVector3d Subtract(IPoint3d pt)
        {
            return Geo.V(m_x - pt.x, m_y - pt.y, m_z - pt.z);
        }

        public double DistanceTo(IPoint3d pt)
        {
            return Subtract(pt).Length;
        }

        public void orthoProject(IPlane plane)
        {
            Project(plane, plane.Normal);
        }

        public void Project(IPlane plane, IVector3d dir)
        {
            var n = plane.Normal;
            double den = Geo.Dot(dir, n);
            if (Math.Abs(den) < Geo.Tol) return;
            double t = Geo.Dot(plane.PointOnPlane.Subtract(this), n) / den;
            Create(m_x + t * dir.x, m_y + t * dir.y, m_z + t * dir.z);
        }

        public void TransformBy(IMatrix3d mat)
        {
            var m = ((Matrix3d)mat).M;
            Create(m[0, 0] * m_x + m[0, 1] * m_y + m[0, 2] * m_z + m[0, 3],
                   m[1, 0] * m_x + m[1, 1] * m_y + m[1, 2] * m_z + m[1, 3],
                   m[2, 0] * m_x + m[2, 1] * m_y + m[2, 2] * m_z + m[2, 3]);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", m_x, m_y, m_z);
        }
    }

    public class Point3dClass : Point3d
    {
    }

    public class Vector3d : IVector3d
    {
        private double m_x, m_y, m_z;

        public double x { get { return m_x; } }
        public double y { get { return m_y; } }
        public double z { get { return m_z; } }

        public double Length
        {
            get { return Math.Sqrt(m_x * m_x + m_y * m_y + m_z * m_z); }
        }

        public void Create(double x, double y, double z)
        {
            m_x = x; m_y = y; m_z = z;
        }

        public void setFrom(IVector3d v)
        {
            Create(v.x, v.y, v.z);
        }

        public void Add(IVector3d v)
        {
            Create(m_x + v.x, m_y + v.y, m_z + v.z);
        }

        public void Multiply(double factor)
        {
            Create(m_x * factor, m_y * factor, m_z * factor);
        }

        public void Normalize()
        {
            double l = Length;
            if (l > Geo.Tol) Multiply(1.0 / l);
        }

        public IVector3d CrossProduct(IVector3d v)
        {
            return Geo.V(m_y * v.z - m_z * v.y, m_z * v.x - m_x * v.z, m_x * v.y - m_y * v.x);
        }

        public double GetAngle(IVector3d v)
        {
            double l = Length * v.Length;
            if (l < Geo.Tol) return 0.0;
            double c = Geo.Dot(this, v) / l;
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, c)));
        }

        public bool IsParallelWith(IVector3d v)
        {
            double l = Length * v.Length;
            return l > Geo.Tol && CrossProduct(v).Length / l < 1e-6;
        }

        public bool IsCodirectionalWith(IVector3d v)
        {
            return IsParallelWith(v) && Geo.Dot(this, v) > 0;
        }

        public bool IsCodirectionalWithTol(IVector3d v, double tol)
        {
            return GetAngle(v) <= tol;
        }

        public void Project(IPlane plane)
        {
            var n = Geo.Unit(plane.Normal);
            double d = Geo.Dot(this, n);
            Create(m_x - d * n.x, m_y - d * n.y, m_z - d * n.z);
        }

        public IVector3d ProjectByDir(IPlane plane, IVector3d dir)
        {
            // the vector's end point projected along dir onto the plane through its start point
            var n = plane.Normal;
            double den = Geo.Dot(dir, n);
            if (Math.Abs(den) >= Geo.Tol)
            {
                double t = -Geo.Dot(this, n) / den;
                Create(m_x + t * dir.x, m_y + t * dir.y, m_z + t * dir.z);
            }
            return this;
        }

        public void RotateBy(IVector3d axis, double angle)
        {
            // Rodrigues' rotation formula
            var k = Geo.Unit(axis);
            double c = Math.Cos(angle), s = Math.Sin(angle), d = Geo.Dot(k, this);
            var kxv = k.CrossProduct(this);
            Create(m_x * c + kxv.x * s + k.x * d * (1 - c),
                   m_y * c + kxv.y * s + k.y * d * (1 - c),
                   m_z * c + kxv.z * s + k.z * d * (1 - c));
        }

        public void TransformBy(IMatrix3d mat)
        {
            var m = ((Matrix3d)mat).M;
            Create(m[0, 0] * m_x + m[0, 1] * m_y + m[0, 2] * m_z,
                   m[1, 0] * m_x + m[1, 1] * m_y + m[1, 2] * m_z,
                   m[2, 0] * m_x + m[2, 1] * m_y + m[2, 2] * m_z);
        }
    }

    public class Vector3dClass : Vector3d
    {
    }

    /// <summary>An affine transformation: a 3x4 matrix (rotation part and translation column).</summary>
    public class Matrix3d : IMatrix3d
    {
        public double[,] M = new double[3, 4] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 } };

        /// <summary>The matrix that maps local coordinates of a system (origin, axes) to world coordinates.</summary>
        public static Matrix3d FromAxes(IPoint3d origin, IVector3d xAxis, IVector3d yAxis, IVector3d zAxis)
        {
            var mat = new Matrix3d();
            IVector3d[] axes = { xAxis, yAxis, zAxis };
            for (int j = 0; j < 3; j++)
            {
                mat.M[0, j] = axes[j].x;
                mat.M[1, j] = axes[j].y;
                mat.M[2, j] = axes[j].z;
            }
            mat.M[0, 3] = origin.x;
            mat.M[1, 3] = origin.y;
            mat.M[2, 3] = origin.z;
            return mat;
        }

        public IMatrix3d Inverse
        {
            get
            {
                // general 3x3 inverse of the linear part, then the translation
                double[,] a = M;
                double det = a[0, 0] * (a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1])
                           - a[0, 1] * (a[1, 0] * a[2, 2] - a[1, 2] * a[2, 0])
                           + a[0, 2] * (a[1, 0] * a[2, 1] - a[1, 1] * a[2, 0]);
                var inv = new Matrix3d();
                var r = inv.M;
                r[0, 0] = (a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1]) / det;
                r[0, 1] = (a[0, 2] * a[2, 1] - a[0, 1] * a[2, 2]) / det;
                r[0, 2] = (a[0, 1] * a[1, 2] - a[0, 2] * a[1, 1]) / det;
                r[1, 0] = (a[1, 2] * a[2, 0] - a[1, 0] * a[2, 2]) / det;
                r[1, 1] = (a[0, 0] * a[2, 2] - a[0, 2] * a[2, 0]) / det;
                r[1, 2] = (a[0, 2] * a[1, 0] - a[0, 0] * a[1, 2]) / det;
                r[2, 0] = (a[1, 0] * a[2, 1] - a[1, 1] * a[2, 0]) / det;
                r[2, 1] = (a[0, 1] * a[2, 0] - a[0, 0] * a[2, 1]) / det;
                r[2, 2] = (a[0, 0] * a[1, 1] - a[0, 1] * a[1, 0]) / det;
                for (int i = 0; i < 3; i++)
                    r[i, 3] = -(r[i, 0] * a[0, 3] + r[i, 1] * a[1, 3] + r[i, 2] * a[2, 3]);
                return inv;
            }
        }

        /// <summary>this = mat * this (this transformation, then mat).</summary>
        public void TransformBy(IMatrix3d mat)
        {
            var b = ((Matrix3d)mat).M;
            var res = new double[3, 4];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 3; k++) s += b[i, k] * M[k, j];
                    res[i, j] = s + (j == 3 ? b[i, 3] : 0);
                }
            }
            M = res;
        }
    }

    public class Matrix3dClass : Matrix3d
    {
    }

    public class plane : IPlane
    {
        private Point3d m_Point = Geo.P(0, 0, 0);
        private Vector3d m_Normal = Geo.V(0, 0, 1);

        public IPoint3d PointOnPlane
        {
            get { return Geo.P(m_Point.x, m_Point.y, m_Point.z); }
        }

        public IVector3d Normal
        {
            get { return Geo.V(m_Normal.x, m_Normal.y, m_Normal.z); }
        }

        public void CreateFromPointAndNormal(IPoint3d pt, IVector3d normal)
        {
            m_Point = Geo.P(pt.x, pt.y, pt.z);
            m_Normal = Geo.Unit(normal);
        }

        public double get_DistanceTo(IPoint3d pt)
        {
            return Math.Abs(Geo.Dot(pt.Subtract(m_Point), m_Normal));
        }

        public void Translate(double dist)
        {
            var v = Geo.V(m_Normal.x, m_Normal.y, m_Normal.z);
            v.Multiply(dist);
            m_Point.Add(v);
        }

        public bool intersectWithLine(ILine3d line, ref IPoint3d pt)
        {
            var l = (Line3d)line;
            double den = Geo.Dot(l.Direction, m_Normal);
            if (Math.Abs(den) < Geo.Tol) return false;
            var p = Geo.P(l.Origin.x, l.Origin.y, l.Origin.z);
            p.Project(this, l.Direction);
            pt = p;
            return true;
        }

        public void intersectWithPlanes(IPlane plane1, IPlane plane2, out IPoint3d pt)
        {
            // point common to three planes: n.x = d for each
            IVector3d n0 = m_Normal, n1 = plane1.Normal, n2 = plane2.Normal;
            double d0 = Geo.Dot(n0, Geo.V(m_Point.x, m_Point.y, m_Point.z));
            var q1 = plane1.PointOnPlane;
            var q2 = plane2.PointOnPlane;
            double d1 = Geo.Dot(n1, Geo.V(q1.x, q1.y, q1.z));
            double d2 = Geo.Dot(n2, Geo.V(q2.x, q2.y, q2.z));
            var c12 = n1.CrossProduct(n2);
            var c20 = n2.CrossProduct(n0);
            var c01 = n0.CrossProduct(n1);
            double det = Geo.Dot(n0, c12);
            pt = null;
            if (Math.Abs(det) < Geo.Tol) return;
            pt = Geo.P((d0 * c12.x + d1 * c20.x + d2 * c01.x) / det,
                       (d0 * c12.y + d1 * c20.y + d2 * c01.y) / det,
                       (d0 * c12.z + d1 * c20.z + d2 * c01.z) / det);
        }

        public void intersectWithArc(IArc3d arc, ref int nPoints, ref IPoint3d pt1, ref IPoint3d pt2)
        {
            // the arc's circle meets the plane on the line common to the plane and the arc's plane
            nPoints = 0;
            var arcPlane = new planeClass();
            arcPlane.CreateFromPointAndNormal(arc.Center, arc.Normal);
            var dir = m_Normal.CrossProduct(arc.Normal);
            if (dir.Length < Geo.Tol) return;
            dir.Normalize();
            // a point on both planes: from the centre, along the arc plane, towards this plane
            var inPlane = arc.Normal.CrossProduct(dir);
            var c = Geo.P(arc.Center.x, arc.Center.y, arc.Center.z);
            c.Project(this, inPlane);
            double dist = c.DistanceTo(arc.Center);
            if (dist > arc.Radius + Geo.Tol) return;
            double h = Math.Sqrt(Math.Max(0.0, arc.Radius * arc.Radius - dist * dist));
            var a = Geo.P(c.x, c.y, c.z);
            var v = Geo.V(dir.x, dir.y, dir.z);
            v.Multiply(h);
            a.Add(v);
            pt1 = a;
            nPoints = 1;
            if (h > Geo.Tol)
            {
                var b = Geo.P(c.x, c.y, c.z);
                v.Multiply(-1);
                b.Add(v);
                pt2 = b;
                nPoints = 2;
            }
        }
    }

    public class planeClass : plane
    {
    }

    public class Line3d : ILine3d
    {
        public Point3d Origin = Geo.P(0, 0, 0);
        public Vector3d Direction = Geo.V(1, 0, 0);

        public void CreateFromPoints(IPoint3d pt1, IPoint3d pt2)
        {
            Origin = Geo.P(pt1.x, pt1.y, pt1.z);
            Direction = (Vector3d)pt2.Subtract(pt1);
        }

        public void CreateFromVectorAndPoint(IPoint3d pt, IVector3d dir)
        {
            Origin = Geo.P(pt.x, pt.y, pt.z);
            Direction = Geo.V(dir.x, dir.y, dir.z);
        }

        public IPoint3dArray IntersectCurve(ICurve3d curve)
        {
            var res = new Point3dArrayClass();
            if (curve is Line3d other)
            {
                double t1, t2;
                if (Geo.IntersectLines(Origin, Direction, other.Origin, other.Direction, out t1, out t2))
                    res.Add(Geo.P(Origin.x + t1 * Direction.x, Origin.y + t1 * Direction.y, Origin.z + t1 * Direction.z));
            }
            else if (curve is IArc3d arc)
            {
                return arc.IntersectCurve(this);
            }
            return res;
        }
    }

    public class Line3dClass : Line3d
    {
    }

    public class LineSeg3d : ILineSeg3d
    {
        private Point3d m_Start = Geo.P(0, 0, 0), m_End = Geo.P(0, 0, 0);

        public IPoint3d StartPoint { get { return m_Start; } }
        public IPoint3d EndPoint { get { return m_End; } }

        public void CreateFromPoints(IPoint3d pt1, IPoint3d pt2)
        {
            m_Start = Geo.P(pt1.x, pt1.y, pt1.z);
            m_End = Geo.P(pt2.x, pt2.y, pt2.z);
        }
    }

    public class LineSeg3dClass : LineSeg3d
    {
    }

    public class LineSeg3dArray : ILineSeg3dArray
    {
        public List<ILineSeg3d> Items = new List<ILineSeg3d>();

        public int Count { get { return Items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public class Arc3d : IArc3d
    {
        private Point3d m_Center = Geo.P(0, 0, 0);
        private Vector3d m_Normal = Geo.V(0, 0, 1);
        private double m_dRadius;

        public IPoint3d Center { get { return m_Center; } }
        public IVector3d Normal { get { return m_Normal; } }
        public double Radius { get { return m_dRadius; } }

        public void CreateFromPointAndNormal(IPoint3d center, IVector3d normal, double radius)
        {
            m_Center = Geo.P(center.x, center.y, center.z);
            m_Normal = Geo.Unit(normal);
            m_dRadius = radius;
        }

        public IPoint3dArray IntersectCurve(ICurve3d curve)
        {
            // a line in the arc's plane meets the full circle in up to two points
            var res = new Point3dArrayClass();
            var line = curve as Line3d;
            if (line == null) return res;
            var d = Geo.Unit(line.Direction);
            var w = line.Origin.Subtract(m_Center);
            double b = Geo.Dot(w, d), c = Geo.Dot(w, w) - m_dRadius * m_dRadius;
            double disc = b * b - c;
            if (disc < 0) return res;
            foreach (double t in new[] { -b - Math.Sqrt(disc), -b + Math.Sqrt(disc) })
            {
                res.Add(Geo.P(line.Origin.x + t * d.x, line.Origin.y + t * d.y, line.Origin.z + t * d.z));
                if (disc < Geo.Tol) break;
            }
            return res;
        }
    }

    public class Arc3dClass : Arc3d
    {
    }

    public class CS3d : ICS3d
    {
        private IPoint3d m_Origin = Geo.P(0, 0, 0);
        private IVector3d m_X = Geo.V(1, 0, 0), m_Y = Geo.V(0, 1, 0), m_Z = Geo.V(0, 0, 1);

        public IPoint3d Origin
        {
            get { return Geo.P(m_Origin.x, m_Origin.y, m_Origin.z); }
            set { m_Origin = Geo.P(value.x, value.y, value.z); }
        }

        public IVector3d XAxis
        {
            get { return Geo.V(m_X.x, m_X.y, m_X.z); }
            set { m_X = Geo.Unit(value); }
        }

        public IVector3d YAxis
        {
            get { return Geo.V(m_Y.x, m_Y.y, m_Y.z); }
            set { m_Y = Geo.Unit(value); }
        }

        public IVector3d ZAxis
        {
            get { return Geo.V(m_Z.x, m_Z.y, m_Z.z); }
            set { m_Z = Geo.Unit(value); }
        }

        /// <summary>The transformation from this system's coordinates to world coordinates.</summary>
        public IMatrix3d Matrix3d
        {
            get { return DSCGEOMCOMLib.Matrix3d.FromAxes(m_Origin, m_X, m_Y, m_Z); }
        }

        public void RotateCSAroundX(double angle)
        {
            m_Y.RotateBy(m_X, angle);
            m_Z.RotateBy(m_X, angle);
        }

        public void RotateCSAroundZ(double angle)
        {
            m_X.RotateBy(m_Z, angle);
            m_Y.RotateBy(m_Z, angle);
        }

        public void TransformBy(IMatrix3d mat)
        {
            m_Origin.TransformBy(mat);
            m_X.TransformBy(mat);
            m_Y.TransformBy(mat);
            m_Z.TransformBy(mat);
        }
    }

    public class CS3dClass : CS3d
    {
    }

    public class Point3dArray : IPoint3dArray
    {
        private readonly List<IPoint3d> m_Points = new List<IPoint3d>();

        public int Count { get { return m_Points.Count; } }

        public IPoint3d this[int index] { get { return m_Points[index]; } }

        public void Add(IPoint3d pt)
        {
            m_Points.Add(pt);
        }

        public void Clear()
        {
            m_Points.Clear();
        }

        public void setFrom(IPoint3dArray pts)
        {
            m_Points.Clear();
            foreach (IPoint3d p in pts) m_Points.Add(Geo.P(p.x, p.y, p.z));
        }

        /// <summary>
        /// Puts the points in order along a direction, the farthest first (used by JointDesignUtils.Utils.SortPoints:
        /// the modules take the first point as the top along the direction).
        /// </summary>
        public void SortAlong(IVector3d dir)
        {
            var sorted = m_Points.OrderByDescending(p => p.x * dir.x + p.y * dir.y + p.z * dir.z).ToList();
            m_Points.Clear();
            m_Points.AddRange(sorted);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Points.GetEnumerator();
        }
    }

    public class Point3dArrayClass : Point3dArray
    {
    }

    public class vertexInfo : IVertexInfo
    {
        public double Radius;

        public void CreateFromCenterAndNormal(double radius, IPoint3d center, IVector3d normal)
        {
            Radius = radius;
        }
    }

    public class vertexInfoClass : vertexInfo
    {
    }

    public enum ePolyValidity
    {
        kValid = 0,
        kClosePoints = 1,
        kTooFewPoints = 2
    }

    public class Extents3d : IExtents3d
    {
        public IPoint3d MinPoint { get; set; }
        public IPoint3d MaxPoint { get; set; }
    }

    /// <summary>A closed plane polygon (vertices in order; arcs are not modelled).</summary>
    public class AugPolygon3d : IAugPolygon3d
    {
        private readonly List<Point3d> m_Vertices = new List<Point3d>();

        public IPoint3dArray Vertices
        {
            get
            {
                var arr = new Point3dArrayClass();
                foreach (var p in m_Vertices) arr.Add(Geo.P(p.x, p.y, p.z));
                return arr;
            }
        }

        public void AppendVertex(IPoint3d pt)
        {
            m_Vertices.Add(Geo.P(pt.x, pt.y, pt.z));
        }

        public void AppendNewVertex(IPoint3d pt, IVertexInfo info, bool bClose = false)
        {
            AppendVertex(pt);
        }

        public void Clear()
        {
            m_Vertices.Clear();
        }

        /// <summary>Drops repeated points; the vertices stay.</summary>
        public void Reinitialize(bool bClear)
        {
            for (int i = m_Vertices.Count - 1; i > 0; i--)
                if (m_Vertices[i].DistanceTo(m_Vertices[i - 1]) < 1e-6) m_Vertices.RemoveAt(i);
            if (m_Vertices.Count > 1 && m_Vertices[0].DistanceTo(m_Vertices[m_Vertices.Count - 1]) < 1e-6)
                m_Vertices.RemoveAt(m_Vertices.Count - 1);
        }

        public void setFrom(IAugPolygon3d poly)
        {
            m_Vertices.Clear();
            foreach (IPoint3d p in poly.Vertices) AppendVertex(p);
        }

        public ePolyValidity Validity
        {
            get { return m_Vertices.Count < 3 ? ePolyValidity.kTooFewPoints : ePolyValidity.kValid; }
        }

        AstSTEELAUTOMATIONLib.ePolyValidity IAugPolygon3d.Validity
        {
            get { return m_Vertices.Count < 3 ? AstSTEELAUTOMATIONLib.ePolyValidity.kInvalid : AstSTEELAUTOMATIONLib.ePolyValidity.kValid; }
        }

        /// <summary>Unit normal by Newell's method.</summary>
        public Vector3d Normal()
        {
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < m_Vertices.Count; i++)
            {
                var a = m_Vertices[i];
                var b = m_Vertices[(i + 1) % m_Vertices.Count];
                nx += (a.y - b.y) * (a.z + b.z);
                ny += (a.z - b.z) * (a.x + b.x);
                nz += (a.x - b.x) * (a.y + b.y);
            }
            var n = Geo.V(nx, ny, nz);
            if (n.Length < Geo.Tol) return Geo.V(0, 0, 1);
            n.Normalize();
            return n;
        }

        IVector3d IAugPolygon3d.Normal()
        {
            return Normal();
        }

        /// <summary>The vertices in the polygon's own plane coordinates (u, v).</summary>
        private List<double[]> Local(out Vector3d u, out Vector3d v, out Point3d origin)
        {
            var n = Normal();
            origin = m_Vertices.Count > 0 ? m_Vertices[0] : Geo.P(0, 0, 0);
            if (Math.Abs(n.z) > 1 - 1e-9)
            {
                // a polygon in a plane parallel to XY keeps the world axes
                u = Geo.V(1, 0, 0);
                v = Geo.V(0, 1, 0);
                origin = Geo.P(0, 0, origin.z);
            }
            else
            {
                u = Geo.Unit(Geo.V(0, 0, 1).CrossProduct(n));
                v = Geo.Unit(n.CrossProduct(u));
            }
            var res = new List<double[]>();
            foreach (var p in m_Vertices)
            {
                var w = p.Subtract(origin);
                res.Add(new[] { Geo.Dot(w, u), Geo.Dot(w, v) });
            }
            return res;
        }

        public double Area
        {
            get
            {
                Vector3d u, v;
                Point3d o;
                var pts = Local(out u, out v, out o);
                double a = 0;
                for (int i = 0; i < pts.Count; i++)
                {
                    var p = pts[i];
                    var q = pts[(i + 1) % pts.Count];
                    a += p[0] * q[1] - q[0] * p[1];
                }
                return Math.Abs(a) / 2.0;
            }
        }

        public double Perimeter
        {
            get
            {
                double l = 0;
                for (int i = 0; i < m_Vertices.Count; i++)
                    l += m_Vertices[i].DistanceTo(m_Vertices[(i + 1) % m_Vertices.Count]);
                return l;
            }
        }

        public IExtents3d Extents
        {
            get
            {
                return new Extents3d
                {
                    MinPoint = Geo.P(m_Vertices.Min(p => p.x), m_Vertices.Min(p => p.y), m_Vertices.Min(p => p.z)),
                    MaxPoint = Geo.P(m_Vertices.Max(p => p.x), m_Vertices.Max(p => p.y), m_Vertices.Max(p => p.z))
                };
            }
        }

        /// <summary>Area, centroid and second moments about the centroid axes parallel to the plane's u, v axes.</summary>
        private void Sections(out double area, out Point3d center, out double Iu, out double Iv, out double Iuv)
        {
            Vector3d u, v;
            Point3d o;
            var pts = Local(out u, out v, out o);
            double a = 0, cu = 0, cv = 0, iu = 0, iv = 0, iuv = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                double x0 = pts[i][0], y0 = pts[i][1];
                double x1 = pts[(i + 1) % pts.Count][0], y1 = pts[(i + 1) % pts.Count][1];
                double cr = x0 * y1 - x1 * y0;
                a += cr;
                cu += (x0 + x1) * cr;
                cv += (y0 + y1) * cr;
                iu += (y0 * y0 + y0 * y1 + y1 * y1) * cr;
                iv += (x0 * x0 + x0 * x1 + x1 * x1) * cr;
                iuv += (x0 * y1 + 2 * x0 * y0 + 2 * x1 * y1 + x1 * y0) * cr;
            }
            a /= 2.0;
            if (Math.Abs(a) < Geo.Tol)
            {
                area = 0; center = o; Iu = Iv = Iuv = 0;
                return;
            }
            cu /= 6.0 * a;
            cv /= 6.0 * a;
            iu /= 12.0;
            iv /= 12.0;
            iuv /= 24.0;
            double s = Math.Sign(a);
            area = Math.Abs(a);
            Iu = s * iu - area * cv * cv;
            Iv = s * iv - area * cu * cu;
            Iuv = s * iuv - area * cu * cv;
            center = Geo.P(o.x + cu * u.x + cv * v.x, o.y + cu * u.y + cv * v.y, o.z + cu * u.z + cv * v.z);
        }

        public IPoint3d GetGravityCenter(ref double area)
        {
            Point3d c;
            double iu, iv, iuv;
            Sections(out area, out c, out iu, out iv, out iuv);
            return c;
        }

        /// <summary>Ix, Iy about the centroid axes, Iz = Ix + Iy (polar), and the centroid.</summary>
        public void GetMomentsOfInertia(out double Ix, out double Iy, out double Iz, out Point3d center)
        {
            double area, iuv;
            Sections(out area, out center, out Ix, out Iy, out iuv);
            Iz = Ix + Iy;
        }

        public IPoint3dArray IntersectWithCurve(ICurve3d curve)
        {
            // the points where a line crosses the polygon's edges
            var res = new Point3dArrayClass();
            var line = curve as Line3d;
            if (line == null && curve is LineSeg3d seg)
            {
                line = new Line3dClass();
                line.CreateFromPoints(seg.StartPoint, seg.EndPoint);
            }
            if (line == null) return res;
            for (int i = 0; i < m_Vertices.Count; i++)
            {
                var a = m_Vertices[i];
                var b = m_Vertices[(i + 1) % m_Vertices.Count];
                var d = b.Subtract(a);
                double t1, t2;
                if (!Geo.IntersectLines(line.Origin, line.Direction, a, d, out t1, out t2)) continue;
                if (t2 < -1e-9 || t2 > 1 + 1e-9) continue;
                var p = Geo.P(a.x + t2 * d.x, a.y + t2 * d.y, a.z + t2 * d.z);
                bool bKnown = false;
                foreach (IPoint3d q in res) bKnown |= q.DistanceTo(p) < 1e-6;
                if (!bKnown) res.Add(p);
            }
            return res;
        }

        public bool IsPointInside(IPoint3d pt, bool bOnBorderIsInside, double tol)
        {
            Vector3d u, v;
            Point3d o;
            var pts = Local(out u, out v, out o);
            var w = pt.Subtract(o);
            double px = Geo.Dot(w, u), py = Geo.Dot(w, v);
            bool inside = false;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                double xi = pts[i][0], yi = pts[i][1], xj = pts[j][0], yj = pts[j][1];
                // on an edge
                double cross = (xj - xi) * (py - yi) - (yj - yi) * (px - xi);
                double len = Math.Sqrt((xj - xi) * (xj - xi) + (yj - yi) * (yj - yi));
                if (len > 0 && Math.Abs(cross) / len <= tol
                    && px >= Math.Min(xi, xj) - tol && px <= Math.Max(xi, xj) + tol
                    && py >= Math.Min(yi, yj) - tol && py <= Math.Max(yi, yj) + tol)
                    return bOnBorderIsInside;
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi)
                    inside = !inside;
            }
            return inside;
        }

        public void orthoProject(IPlane plane)
        {
            foreach (var p in m_Vertices) p.orthoProject(plane);
        }

        public void Project(IPlane plane, IVector3d dir)
        {
            foreach (var p in m_Vertices) p.Project(plane, dir);
        }

        public void TransformBy(IMatrix3d mat)
        {
            foreach (var p in m_Vertices) p.TransformBy(mat);
        }
    }

    public class AugPolygon3dClass : AugPolygon3d
    {
    }

    public class AugPolygonsArray : IAugPolygonsArray
    {
        public List<IAugPolygon3d> Items = new List<IAugPolygon3d>();

        public int Count { get { return Items.Count; } }

        public IAugPolygon3d this[int index] { get { return Items[index]; } }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }
}
