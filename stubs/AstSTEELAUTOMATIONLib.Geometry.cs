// Stand-in for the geometry interfaces of the Advance Steel automation type library (AstSTEELAUTOMATIONLib).
// The host's geometry objects come from DSCGEOMCOMLib and implement these interfaces; only the members
// that the EC3JointDesign sources call are declared.
using System.Collections;

namespace AstSTEELAUTOMATIONLib
{
    public interface IPoint3d
    {
        double x { get; }
        double y { get; }
        double z { get; }
        void Create(double x, double y, double z);
        void setFrom(IPoint3d pt);
        void Add(IVector3d v);
        IVector3d Subtract(IPoint3d pt);
        double DistanceTo(IPoint3d pt);
        void orthoProject(IPlane plane);
        void Project(IPlane plane, IVector3d dir);
        void TransformBy(IMatrix3d mat);
    }

    public interface IVector3d
    {
        double x { get; }
        double y { get; }
        double z { get; }
        double Length { get; }
        void Create(double x, double y, double z);
        void setFrom(IVector3d v);
        void Add(IVector3d v);
        void Multiply(double factor);
        void Normalize();
        IVector3d CrossProduct(IVector3d v);
        double GetAngle(IVector3d v);
        bool IsParallelWith(IVector3d v);
        bool IsCodirectionalWith(IVector3d v);
        bool IsCodirectionalWithTol(IVector3d v, double tol);
        void Project(IPlane plane);
        IVector3d ProjectByDir(IPlane plane, IVector3d dir);
        void RotateBy(IVector3d axis, double angle);
        void TransformBy(IMatrix3d mat);
    }

    public interface IMatrix3d
    {
        IMatrix3d Inverse { get; }
        void TransformBy(IMatrix3d mat);
    }

    public interface IPlane
    {
        IPoint3d PointOnPlane { get; }
        IVector3d Normal { get; }
        void CreateFromPointAndNormal(IPoint3d pt, IVector3d normal);
        double get_DistanceTo(IPoint3d pt);
        void Translate(double dist);
        bool intersectWithLine(ILine3d line, ref IPoint3d pt);
        void intersectWithPlanes(IPlane plane1, IPlane plane2, out IPoint3d pt);
        void intersectWithArc(IArc3d arc, ref int nPoints, ref IPoint3d pt1, ref IPoint3d pt2);
    }

    public interface ICurve3d
    {
    }

    public interface ILine3d : ICurve3d
    {
        void CreateFromPoints(IPoint3d pt1, IPoint3d pt2);
        void CreateFromVectorAndPoint(IPoint3d pt, IVector3d dir);
        IPoint3dArray IntersectCurve(ICurve3d curve);
    }

    public interface ILineSeg3d : ICurve3d
    {
        IPoint3d StartPoint { get; }
        IPoint3d EndPoint { get; }
        void CreateFromPoints(IPoint3d pt1, IPoint3d pt2);
    }

    public interface ILineSeg3dArray : IEnumerable
    {
        int Count { get; }
    }

    public interface IArc3d : ICurve3d
    {
        IPoint3d Center { get; }
        IVector3d Normal { get; }
        double Radius { get; }
        void CreateFromPointAndNormal(IPoint3d center, IVector3d normal, double radius);
        IPoint3dArray IntersectCurve(ICurve3d curve);
    }

    public interface ICS3d
    {
        IPoint3d Origin { get; set; }
        IVector3d XAxis { get; set; }
        IVector3d YAxis { get; set; }
        IVector3d ZAxis { get; set; }
        IMatrix3d Matrix3d { get; }
        void RotateCSAroundX(double angle);
        void RotateCSAroundZ(double angle);
        void TransformBy(IMatrix3d mat);
    }

    public interface IPoint3dArray : IEnumerable
    {
        int Count { get; }
        IPoint3d this[int index] { get; }
        void Add(IPoint3d pt);
        void Clear();
        void setFrom(IPoint3dArray pts);
    }

    public interface IVertexInfo
    {
        void CreateFromCenterAndNormal(double radius, IPoint3d center, IVector3d normal);
    }

    public interface IExtents3d
    {
        IPoint3d MinPoint { get; }
        IPoint3d MaxPoint { get; }
    }

    public interface IAugPolygon3d
    {
        IPoint3dArray Vertices { get; }
        double Area { get; }
        double Perimeter { get; }
        IExtents3d Extents { get; }
        ePolyValidity Validity { get; }
        IVector3d Normal();
        void AppendVertex(IPoint3d pt);
        void AppendNewVertex(IPoint3d pt, IVertexInfo info, bool bClose = false);
        void Reinitialize(bool bClear);
        void setFrom(IAugPolygon3d poly);
        IPoint3d GetGravityCenter(ref double area);
        IPoint3dArray IntersectWithCurve(ICurve3d curve);
        bool IsPointInside(IPoint3d pt, bool bOnBorderIsInside, double tol);
        void orthoProject(IPlane plane);
        void Project(IPlane plane, IVector3d dir);
        void TransformBy(IMatrix3d mat);
    }

    public interface IAugPolygonsArray : IEnumerable
    {
        int Count { get; }
        IAugPolygon3d this[int index] { get; }
    }
}
