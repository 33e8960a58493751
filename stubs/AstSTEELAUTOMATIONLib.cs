// Stand-in for the Advance Steel automation type library (AstSTEELAUTOMATIONLib): the joint that the host hands
// to a design module, its input beams and created objects (plates, bolts, welds), the module interfaces and the
// host enums. A beam is a straight bar from its start to its end point whose body is the box of its section
// along the axis; the joint holds what the host's model holds for one joint, filled by the program that hosts
// the module (see example/JointDesignHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>
    /// Result of a joint check. The modules OR the results of their checks: OK for a check that is met, and once one
    /// fails OK | VERIFICATION_FAIL (SingleGussetDesign spells these two (eJointStatus)2 and (eJointStatus)3).
    /// </summary>
    [Flags]
    public enum eJointStatus
    {
        /// <summary>Nothing checked (yet): the value a module starts from and returns when it checks nothing.</summary>
        kJointStatusNONE = 0,
        /// <summary>Nothing checked, the data do not allow it; MomentEndPlateDesign ORs its checks into it.</summary>
        kJointStatusDATA_ERROR = 0,
        kJointStatusVERIFICATION_FAIL = 1,
        kJointStatusOK = 2,
        JS_warning = 4,
        eJointStatus_UPDATED = 8
    }

    public enum eBeamEnd
    {
        BE_NONE = 0,
        kBeamStart = 1,
        kBeamEnd = 2
    }

    public enum eBodyContext
    {
        kBCtxtPhysicalDetailed = 0,
        kBCtxtPhysicalSimple = 1,
        kTrueSolidCenterLine = 2,
        eBodyContext_BeamInternal = 3,
        eBody_ProfileTip = 4,
        kModelerRib = 5
    }

    public enum eProfCommonData
    {
        kProfCommonHeight = 0,
        kWidth = 1,
        pcdProfileWebThickness = 2,
        PCD_ProfTFlange = 3,
        kInnerRadius = 4,
        kThicknessPlates = 5,
        eProfCarG_Yg = 6
    }

    /// <summary>Reference axes of a section (lines along the beam through points of the section).</summary>
    public enum eProfRefAxis
    {
        kRefAxisCentrMid = 0,
        eAxis_X3Y_TopLeft,
        eAxis_X5Y_TopRight,
        eAxis_X1Y_BottomRight,
        eAxis_X7Y_BottomLeft,
        kRefAxisTopFlgMid,
        kRefAxisBotFlgMid,
        kRefAxisCentrLeft,
        kRefAxisCentrRight,
        kWebLeftSideAxis,
        eProfAxis_WebRight,
        eProfAxis_OppositeWebLeft,
        eProfAxis_OppositeWebRight,
        kLeftFlangeSideAxis,
        kRightFlangeSideAxis,
        kBottomFlangeSideAxis
    }

    public enum eClassType
    {
        kBeam = 0,
        kStraightBeam = 1,
        eBentBeam = 2,
        kPlate = 3,
        eStructSection = 4,
        kTemplateClass = 5,
        kGable = 6,
        eClassSpanishProfile = 7,
        kSteelIProfType = 8,
        kBoxSect = 9
    }

    /// <summary>Weld types; a fillet is 1011, the value MomentEndPlateDesign tells apart from a butt weld.</summary>
    public enum eWeldType
    {
        eWeldType_NoWeld = 0,
        eWeldType_Fillet = 1011,
        eWeldType_Butt_W = 2
    }

    public enum eWeldSeam
    {
        eWeldSeam_A = 0,
        eWeldSeam_B = 1
    }

    public enum eHoleType
    {
        kNormal = 0,
        kSlot = 1
    }

    public enum eAxisDirection
    {
        kAxisDirX = 0,
        kAxisDirY = 1
    }

    /// <summary>Prompt ids of the joint properties dialog (tab titles).</summary>
    public enum eJointPropDlgPrompts
    {
        kPromptTorsorsTitle = 88136,
        kPromptSettingsTitle = 88140
    }

    public enum ePolyValidity
    {
        kValid = 0,
        kClosePoints = 1,
        kInvalid = 2
    }

    public interface IRole
    {
        string Name { get; }
    }

    public class Role : IRole
    {
        public Role(string sName)
        {
            Name = sName;
        }

        public string Name { get; private set; }
    }

    public interface IAstObject
    {
        bool IsKindOf(eClassType type);
    }

    /// <summary>An object of the model as the joint's object lists hold it.</summary>
    public abstract class AstObject : IAstObject
    {
        public IRole RoleObject { get; set; }

        public virtual string Material { get { return ""; } }

        public virtual bool IsKindOf(eClassType type)
        {
            return false;
        }

        public T AsInterface<T>() where T : class
        {
            return this as T;
        }
    }

    public interface IAstObjectsArr
    {
        int Count { get; }
        AstObject this[int index] { get; }
    }

    /// <summary>The joint's input or created objects; an item is the object itself, whatever its interfaces.</summary>
    public interface IJointObjects
    {
        int Count { get; }
        dynamic this[int index] { get; }
    }

    public class AstObjectsArr : IAstObjectsArr, IJointObjects
    {
        public readonly List<AstObject> Items = new List<AstObject>();

        public int Count { get { return Items.Count; } }

        public dynamic this[int index] { get { return Items[index]; } }

        AstObject IAstObjectsArr.this[int index] { get { return Items[index]; } }
    }

    public interface IEqualPartObject
    {
        string Material { get; }
    }

    public interface EqualPartObject : IEqualPartObject
    {
        IRole RoleObject { get; }
    }

    public interface IAstModeler
    {
        IPoint3dArray intersectWithLine(ILine3d line);
        ILineSeg3dArray intersectWithPlane(IPlane plane);
        IAugPolygonsArray DetectOuterContoursOnPlane(IPlane plane);
    }

    public interface IProfType : IProfileType
    {
        void createProfType(string sClass, string sSection);
        double getGeometricalData(eProfCommonData data);
        double getGeometricalDataAtPoint(eProfCommonData data, IPoint3d pt);
        IAugPolygon3d getOuterAugPolygon(bool bWithRadius, double dTol, bool bA, bool bB);
        IPoint3dArray getDraftLines();
        string getKey();
        void getSectionClass(out string sType, out string sIO, out string sSubType);
        void getSectionShape(out string sShape);
    }

    public interface IProfileType
    {
    }

    public interface IBeam : IAstObject
    {
        string Material { get; }
        IPoint3d StartPoint { get; }
        IPoint3d EndPoint { get; }
        double SystemlineLength { get; }
        ICS3d PhysicalCSStart { get; }
        ICS3d PhysicalCSEnd { get; }
        ICS3d PhysicalCSMid { get; }
        ICS3d cs { get; }
        IProfType getProfType();
        IAstModeler getAstModeler(eBodyContext context);
        ICS3d getCSAtPoint(IPoint3d pt);
        ICS3d getFaceCSAtPoint(IPoint3d pt, IVector3d dir, bool bA, bool bB);
        ICS3d getSysCSAt(eBeamEnd end);
        ICS3d getSysCSMid();
        ICS3d get_PhysicalCSAt(eBeamEnd end);
        eBeamEnd get_EndAt(IPoint3d pt);
        IMatrix3d getMatSysAsXY2Sys();
        IMatrix3d GetMatProf2WCS();
        IAugPolygonsArray getOuterAugPolygonsAtPlane(eBodyContext context, IPlane plane, IPoint3d pt, double dTol);
        void getRefAxisWCS(eProfRefAxis axis, out IPoint3d pt, out IVector3d dir);
        void getCutOuterCS(bool bOuter, IBeam other, int nCut, ref ICS3d cs, ref eBeamEnd end, bool bExtended = false);
        void getCutMiterCS(int nCut, IBeam other, ref ICS3d csInner, ref ICS3d csOuter, ref eBeamEnd end, ref eBeamEnd otherEnd);
    }

    public interface Beam : IBeam
    {
    }

    public static class BeamExtensions
    {
        /// <summary>The cut at the end of a beam that lies at the other beam, given back through out parameters.</summary>
        public static void getCutOuterCS(this IBeam beam, bool bOuter, IBeam other, int nCut, out ICS3d cs, out eBeamEnd end)
        {
            cs = null;
            end = eBeamEnd.BE_NONE;
            beam.getCutOuterCS(bOuter, other, nCut, ref cs, ref end);
        }
    }

    public interface IBentBeam : IBeam
    {
        IArc3d get_SystemlineArc3d(bool bPhysical);
    }

    public interface IPlate
    {
        string Role { get; }
        double Thickness { get; }
        IAugPolygon3d getOuterAugPolygon();
        IAugPolygon3d getBaseContour();
        ICS3d getDefinitionPlaneCS();
        void getUpperAndLowerPlane(out IPlane upper, out IPlane lower);
        JointTransferData JointTransfer { get; }
        bool HasPropertyValue(Func<IPlate, object> property);
    }

    /// <summary>The joint that created an object.</summary>
    public class JointTransferData
    {
        public string Id { get; set; }
    }

    public interface IWeld
    {
        int IsCombiWelding();
        eWeldType GetWeldType(eWeldSeam seam);
    }

    public class BoltHoleDefinition
    {
        public eHoleType HoleType { get; set; }
        public eAxisDirection HoleDirection { get; set; }
        public double HoleTolerance { get; set; }
        public double HoleSlotLength { get; set; }
        public double HoleOffset { get; set; }
    }

    public interface IBolt
    {
        double ScrewDiameter { get; }
        IPoint3dArray getElementOrigins();
        IAstObjectsArr GetConnectedObjects();
        void GetHole(AstObject obj, ref BoltHoleDefinition hole);
    }

    /// <summary>A straight beam of the model.</summary>
    public class StraightBeam : AstObject, Beam, EqualPartObject
    {
        private readonly string m_sMaterial;
        private readonly Point3d m_Start, m_End;
        private readonly Vector3d m_X, m_Y, m_Z;
        private readonly DSCPROFILESACCESSCOMLib.ProfType m_ProfType;

        /// <param name="up">the direction of the section's height (its Z axis); made square to the axis</param>
        public StraightBeam(string sProfile, string sMaterial, IPoint3d start, IPoint3d end, IVector3d up)
        {
            m_ProfType = new DSCPROFILESACCESSCOMLib.ProfTypeClass();
            m_ProfType.createProfType(null, sProfile);
            m_sMaterial = sMaterial;
            m_Start = Geo.P(start.x, start.y, start.z);
            m_End = Geo.P(end.x, end.y, end.z);
            m_X = (Vector3d)end.Subtract(start);
            m_X.Normalize();
            var z = Geo.V(up.x, up.y, up.z);
            var d = Geo.Dot(z, m_X);
            z.Create(z.x - d * m_X.x, z.y - d * m_X.y, z.z - d * m_X.z);
            if (z.Length < 1e-9) throw new ArgumentException("the beam's up direction runs along its axis");
            z.Normalize();
            m_Z = z;
            m_Y = (Vector3d)m_Z.CrossProduct(m_X);
        }

        public override string Material { get { return m_sMaterial; } }

        public override bool IsKindOf(eClassType type)
        {
            return type == eClassType.kBeam || type == eClassType.kStraightBeam
                || (type == eClassType.kBoxSect && (m_ProfType.Section.Shape == "R"));
        }

        public IPoint3d StartPoint { get { return Geo.P(m_Start.x, m_Start.y, m_Start.z); } }

        public IPoint3d EndPoint { get { return Geo.P(m_End.x, m_End.y, m_End.z); } }

        public double SystemlineLength { get { return m_Start.DistanceTo(m_End); } }

        private ICS3d CSAt(IPoint3d origin)
        {
            var cs = new CS3dClass();
            cs.Origin = origin;
            cs.XAxis = m_X;
            cs.YAxis = m_Y;
            cs.ZAxis = m_Z;
            return cs;
        }

        private IPoint3d PointAt(double t)
        {
            return Geo.P(m_Start.x + t * m_X.x, m_Start.y + t * m_X.y, m_Start.z + t * m_X.z);
        }

        public ICS3d PhysicalCSStart { get { return CSAt(m_Start); } }

        public ICS3d PhysicalCSEnd { get { return CSAt(m_End); } }

        public ICS3d PhysicalCSMid { get { return CSAt(PointAt(SystemlineLength / 2.0)); } }

        public ICS3d cs { get { return PhysicalCSMid; } }

        public IProfType getProfType()
        {
            return m_ProfType;
        }

        public IAstModeler getAstModeler(eBodyContext context)
        {
            return new BoxModeler(this);
        }

        /// <summary>Distance along the axis of the projection of a point.</summary>
        public double Abscissa(IPoint3d pt)
        {
            return Geo.Dot(pt.Subtract(m_Start), m_X);
        }

        public ICS3d getCSAtPoint(IPoint3d pt)
        {
            return CSAt(PointAt(Abscissa(pt)));
        }

        public ICS3d getSysCSAt(eBeamEnd end)
        {
            return end == eBeamEnd.kBeamEnd ? PhysicalCSEnd : PhysicalCSStart;
        }

        public ICS3d getSysCSMid()
        {
            return PhysicalCSMid;
        }

        public ICS3d get_PhysicalCSAt(eBeamEnd end)
        {
            return getSysCSAt(end);
        }

        public eBeamEnd get_EndAt(IPoint3d pt)
        {
            return pt.DistanceTo(m_Start) <= pt.DistanceTo(m_End) ? eBeamEnd.kBeamStart : eBeamEnd.kBeamEnd;
        }

        /// <summary>Profile coordinates (x across the section, y up the section, z along) to the beam's system (X along).</summary>
        public IMatrix3d getMatSysAsXY2Sys()
        {
            var mat = new Matrix3dClass();
            mat.M = new double[3, 4] { { 0, 0, 1, 0 }, { 1, 0, 0, 0 }, { 0, 1, 0, 0 } };
            return mat;
        }

        public IMatrix3d GetMatProf2WCS()
        {
            var mat = (Matrix3d)getMatSysAsXY2Sys();
            mat.TransformBy(PhysicalCSMid.Matrix3d);
            return mat;
        }

        /// <summary>The section's box in the beam's local (Y across, Z up) coordinates.</summary>
        public double HalfWidth { get { return m_ProfType.Section.B / 2.0; } }

        public double HalfHeight { get { return m_ProfType.Section.H / 2.0; } }

        /// <summary>World point from local coordinates (along, across, up).</summary>
        public IPoint3d Local(double x, double y, double z)
        {
            return Geo.P(m_Start.x + x * m_X.x + y * m_Y.x + z * m_Z.x,
                         m_Start.y + x * m_X.y + y * m_Y.y + z * m_Z.y,
                         m_Start.z + x * m_X.z + y * m_Y.z + z * m_Z.z);
        }

        public void ToLocal(IPoint3d pt, out double x, out double y, out double z)
        {
            var w = pt.Subtract(m_Start);
            x = Geo.Dot(w, m_X);
            y = Geo.Dot(w, m_Y);
            z = Geo.Dot(w, m_Z);
        }

        public IVector3d AxisX { get { return Geo.V(m_X.x, m_X.y, m_X.z); } }

        public IVector3d AxisY { get { return Geo.V(m_Y.x, m_Y.y, m_Y.z); } }

        public IVector3d AxisZ { get { return Geo.V(m_Z.x, m_Z.y, m_Z.z); } }

        public ICS3d getFaceCSAtPoint(IPoint3d pt, IVector3d dir, bool bA, bool bB)
        {
            // the face of the box that looks along dir (its outward normal nearest dir), at the point's foot on it
            double[] half = { HalfWidth, HalfHeight };
            IPoint3d best = null;
            IVector3d bestNormal = null;
            double dx, dy, dz;
            ToLocal(pt, out dx, out dy, out dz);
            double dMax = double.MinValue;
            for (int i = 0; i < 2; i++)
            {
                for (int s = -1; s <= 1; s += 2)
                {
                    var n = i == 0 ? AxisY : AxisZ;
                    n.Multiply(s);
                    double c = Geo.Dot(n, dir);
                    if (c > dMax)
                    {
                        dMax = c;
                        bestNormal = n;
                        best = Local(dx, i == 0 ? s * half[0] : dy, i == 1 ? s * half[1] : dz);
                    }
                }
            }
            var cs = new CS3dClass();
            cs.Origin = best;
            cs.XAxis = AxisX;
            cs.ZAxis = bestNormal;
            cs.YAxis = bestNormal.CrossProduct(AxisX);
            return cs;
        }

        public IAugPolygonsArray getOuterAugPolygonsAtPlane(eBodyContext context, IPlane plane, IPoint3d pt, double dTol)
        {
            return new BoxModeler(this).DetectOuterContoursOnPlane(plane);
        }

        public void getRefAxisWCS(eProfRefAxis axis, out IPoint3d pt, out IVector3d dir)
        {
            double y, z;
            DSCPROFILESACCESSCOMLib.ProfType.RefAxisOffsets(axis, m_ProfType.Section, out y, out z);
            pt = Local(0, y, z);
            dir = AxisX;
        }

        /// <summary>
        /// The cut of this beam's end at the other beam: the plane of the other beam's face that the end meets (the
        /// web's face where it comes across the flanges), origin where this beam's axis meets it, Z its normal
        /// pointing into the other beam, X up this beam's section as near as square to Z. end is this beam's other
        /// end, the one away from the cut: the modules turn the beam's X axis by it to point along the beam from the
        /// cut ("the direction over the beam"). Beams that meet end to end get the other beam's underside or top instead.
        /// </summary>
        public void getCutOuterCS(bool bOuter, IBeam other, int nCut, ref ICS3d cs, ref eBeamEnd end, bool bExtended = false)
        {
            var o = (StraightBeam)other;
            double ds = o.DistanceToAxis(m_Start), de = o.DistanceToAxis(m_End);
            end = ds <= de ? eBeamEnd.kBeamEnd : eBeamEnd.kBeamStart;
            var near = end == eBeamEnd.kBeamEnd ? StartPoint : EndPoint;
            var oNear = near.DistanceTo(o.StartPoint) <= near.DistanceTo(o.EndPoint) ? o.StartPoint : o.EndPoint;
            if (near.DistanceTo(oNear) < Math.Min(HalfHeight, o.HalfHeight) / 2)
            {
                // the beams meet end to end (a ridge): the CS stands on the other beam's underside (bOuter) or top,
                // at its end, Z the face's normal pointing into the other beam
                var zf = o.AxisZ;
                double hf = bOuter ? -o.HalfHeight : o.HalfHeight;
                var cf = new CS3dClass();
                cf.Origin = Geo.P(oNear.x + hf * zf.x, oNear.y + hf * zf.y, oNear.z + hf * zf.z);
                if (!bOuter) zf.Multiply(-1);
                var xf = AxisX;
                double dxf = Geo.Dot(xf, zf);
                xf = Geo.Unit(Geo.V(xf.x - dxf * zf.x, xf.y - dxf * zf.y, xf.z - dxf * zf.z));
                cf.ZAxis = zf;
                cf.XAxis = xf;
                cf.YAxis = zf.CrossProduct(xf);
                cs = cf;
                return;
            }
            IPlane face;
            JointDesignUtils.Utils.getBeamFacePlane(other, this, out face);
            var z = Geo.Unit(face.Normal);
            z.Multiply(-1);
            var c = new CS3dClass();
            var origin = near;
            var axis = AxisX;
            double den = Geo.Dot(axis, z);
            if (Math.Abs(den) > 1e-9)
            {
                double t = Geo.Dot(face.PointOnPlane.Subtract(origin), z) / den;
                origin = Geo.P(origin.x + t * axis.x, origin.y + t * axis.y, origin.z + t * axis.z);
            }
            c.Origin = origin;
            var x = AxisZ;
            double dz = Geo.Dot(x, z);
            x = Geo.V(x.x - dz * z.x, x.y - dz * z.y, x.z - dz * z.z);
            if (x.Length < 1e-6) x = AxisY;
            x = Geo.Unit(x);
            c.ZAxis = z;
            c.XAxis = x;
            c.YAxis = z.CrossProduct(x);
            cs = c;
        }

        public void getCutMiterCS(int nCut, IBeam other, ref ICS3d csInner, ref ICS3d csOuter, ref eBeamEnd end, ref eBeamEnd otherEnd)
        {
            // the miter plane halves the angle between the two axes at the ends that meet
            var o = (StraightBeam)other;
            ICS3d dummy = null;
            getCutOuterCS(true, other, nCut, ref dummy, ref end);
            o.getCutOuterCS(true, this, nCut, ref dummy, ref otherEnd);
            var d1 = AxisX;
            if (end == eBeamEnd.kBeamStart) d1.Multiply(-1);
            var d2 = o.AxisX;
            if (otherEnd == eBeamEnd.kBeamStart) d2.Multiply(-1);
            var n = Geo.V(d1.x - d2.x, d1.y - d2.y, d1.z - d2.z);
            n.Normalize();
            var up = d1.CrossProduct(d2);
            foreach (var which in new[] { 0, 1 })
            {
                var c = new CS3dClass();
                c.Origin = end == eBeamEnd.kBeamStart ? EndPoint : StartPoint;
                var z = Geo.V(n.x, n.y, n.z);
                if (which == 1) z.Multiply(-1);
                c.ZAxis = z;
                var x = up.Length > 1e-9 ? up : AxisZ;
                c.XAxis = x;
                c.YAxis = z.CrossProduct(x);
                if (which == 0) csInner = c; else csOuter = c;
            }
        }

        public double DistanceToAxis(IPoint3d pt)
        {
            var proj = PointAt(Abscissa(pt));
            return proj.DistanceTo(pt);
        }
    }

    /// <summary>The body of a straight beam: the box of its section along the axis.</summary>
    public class BoxModeler : IAstModeler
    {
        private readonly StraightBeam m_Beam;

        public BoxModeler(StraightBeam beam)
        {
            m_Beam = beam;
        }

        private double[] Lo { get { return new[] { 0.0, -m_Beam.HalfWidth, -m_Beam.HalfHeight }; } }

        private double[] Hi { get { return new[] { m_Beam.SystemlineLength, m_Beam.HalfWidth, m_Beam.HalfHeight }; } }

        private double[] ToLocalVector(IVector3d v)
        {
            return new[] { Geo.Dot(v, m_Beam.AxisX), Geo.Dot(v, m_Beam.AxisY), Geo.Dot(v, m_Beam.AxisZ) };
        }

        /// <summary>Entry and exit points of a line through the box (slab method).</summary>
        public IPoint3dArray intersectWithLine(ILine3d line)
        {
            var res = new Point3dArrayClass();
            var l = (Line3d)line;
            double x, y, z;
            m_Beam.ToLocal(l.Origin, out x, out y, out z);
            double[] p = { x, y, z };
            double[] d = ToLocalVector(l.Direction);
            double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
            double[] lo = Lo, hi = Hi;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12)
                {
                    // a line along a face counts as meeting the box (the host's modeler tolerance, 0.001 mm)
                    if (p[i] < lo[i] - 1e-3 || p[i] > hi[i] + 1e-3) return res;
                    continue;
                }
                double t1 = (lo[i] - p[i]) / d[i], t2 = (hi[i] - p[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMin > tMax + 1e-9) return res;
            foreach (double t in new[] { tMin, tMax })
            {
                res.Add(Geo.P(l.Origin.x + t * l.Direction.x, l.Origin.y + t * l.Direction.y, l.Origin.z + t * l.Direction.z));
                if (tMax - tMin < 1e-9) break;
            }
            return res;
        }

        /// <summary>The polygon where a plane cuts the box, its vertices in order round the polygon.</summary>
        public List<IPoint3d> Section(IPlane plane)
        {
            double[] lo = Lo, hi = Hi;
            var corners = new List<IPoint3d>();
            for (int i = 0; i < 8; i++)
                corners.Add(m_Beam.Local((i & 1) == 0 ? lo[0] : hi[0], (i & 2) == 0 ? lo[1] : hi[1], (i & 4) == 0 ? lo[2] : hi[2]));
            var n = plane.Normal;
            var p0 = plane.PointOnPlane;
            Func<IPoint3d, double> side = q => Geo.Dot(q.Subtract(p0), n);
            var pts = new List<IPoint3d>();
            for (int i = 0; i < 8; i++)
            {
                for (int b = 0; b < 3; b++)
                {
                    int j = i | (1 << b);
                    if (j == i) continue;
                    double si = side(corners[i]), sj = side(corners[j]);
                    if (Math.Abs(si) < 1e-9) { pts.Add(corners[i]); continue; }
                    if (si * sj < 0)
                    {
                        double t = si / (si - sj);
                        var a = corners[i];
                        var c = corners[j];
                        pts.Add(Geo.P(a.x + t * (c.x - a.x), a.y + t * (c.y - a.y), a.z + t * (c.z - a.z)));
                    }
                }
                if (Math.Abs(side(corners[i])) < 1e-9 && !pts.Contains(corners[i])) pts.Add(corners[i]);
            }
            var unique = new List<IPoint3d>();
            foreach (var q in pts)
                if (!unique.Any(u => u.DistanceTo(q) < 1e-6)) unique.Add(q);
            if (unique.Count < 3) return new List<IPoint3d>();
            // order round the centre
            double cx = unique.Average(q => q.x), cy = unique.Average(q => q.y), cz = unique.Average(q => q.z);
            var centre = Geo.P(cx, cy, cz);
            var u0 = Geo.Unit(unique[0].Subtract(centre));
            var v0 = n.CrossProduct(u0);
            return unique.OrderBy(q =>
            {
                var w = q.Subtract(centre);
                return Math.Atan2(Geo.Dot(w, v0), Geo.Dot(w, u0));
            }).ToList();
        }

        public ILineSeg3dArray intersectWithPlane(IPlane plane)
        {
            var res = new LineSeg3dArray();
            var pts = Section(plane);
            for (int i = 0; i < pts.Count; i++)
            {
                var seg = new LineSeg3dClass();
                seg.CreateFromPoints(pts[i], pts[(i + 1) % pts.Count]);
                res.Items.Add(seg);
            }
            return res;
        }

        public IAugPolygonsArray DetectOuterContoursOnPlane(IPlane plane)
        {
            var res = new AugPolygonsArray();
            var pts = Section(plane);
            if (pts.Count >= 3)
            {
                var poly = new AugPolygon3dClass();
                foreach (var q in pts) poly.AppendVertex(q);
                res.Items.Add(poly);
            }
            return res;
        }
    }

    /// <summary>A plate created by the joint: a contour in a plane and a thickness.</summary>
    public class Plate : AstObject, IPlate, EqualPartObject
    {
        private readonly string m_sMaterial;
        private readonly List<IPoint3d> m_Contour;

        public Plate(string sRole, string sMaterial, double dThickness, IEnumerable<IPoint3d> contour)
        {
            RoleObject = new Role(sRole);
            m_sMaterial = sMaterial;
            Thickness = dThickness;
            m_Contour = contour.ToList();
            JointTransfer = new JointTransferData { Id = sRole };
        }

        public override string Material { get { return m_sMaterial; } }

        public string Role { get { return RoleObject.Name; } }

        public double Thickness { get; private set; }

        public JointTransferData JointTransfer { get; private set; }

        public override bool IsKindOf(eClassType type)
        {
            return type == eClassType.kPlate;
        }

        public bool HasPropertyValue(Func<IPlate, object> property)
        {
            return property(this) != null;
        }

        public IAugPolygon3d getOuterAugPolygon()
        {
            var poly = new AugPolygon3dClass();
            foreach (var p in m_Contour) poly.AppendVertex(p);
            return poly;
        }

        public IAugPolygon3d getBaseContour()
        {
            return getOuterAugPolygon();
        }

        public ICS3d getDefinitionPlaneCS()
        {
            var poly = (AugPolygon3d)getOuterAugPolygon();
            var cs = new CS3dClass();
            cs.Origin = m_Contour[0];
            var x = Geo.Unit(m_Contour[1].Subtract(m_Contour[0]));
            cs.XAxis = x;
            cs.ZAxis = poly.Normal();
            cs.YAxis = poly.Normal().CrossProduct(x);
            return cs;
        }

        public void getUpperAndLowerPlane(out IPlane upper, out IPlane lower)
        {
            var n = ((AugPolygon3d)getOuterAugPolygon()).Normal();
            lower = new planeClass();
            lower.CreateFromPointAndNormal(m_Contour[0], n);
            upper = new planeClass();
            upper.CreateFromPointAndNormal(m_Contour[0], n);
            upper.Translate(Thickness);
        }
    }

    /// <summary>A weld created by the joint; a combined weld welds on both sides.</summary>
    public class Weld : AstObject, IWeld
    {
        private readonly bool m_bCombi;
        private readonly eWeldType m_SeamA, m_SeamB;

        public Weld(string sRole, bool bCombi, eWeldType seamA, eWeldType seamB)
        {
            RoleObject = new Role(sRole);
            m_bCombi = bCombi;
            m_SeamA = seamA;
            m_SeamB = seamB;
        }

        /// <summary>Index of the combined weld, -1 for a single weld.</summary>
        public int IsCombiWelding()
        {
            return m_bCombi ? 1 : -1;
        }

        public eWeldType GetWeldType(eWeldSeam seam)
        {
            return seam == eWeldSeam.eWeldSeam_A ? m_SeamA : m_SeamB;
        }
    }

    /// <summary>A bolt pattern created by the joint: the bolt centres and the objects they join.</summary>
    public class BoltPattern : AstObject, IBolt
    {
        private readonly List<IPoint3d> m_Origins;
        private readonly AstObjectsArr m_Connected = new AstObjectsArr();
        private readonly Dictionary<AstObject, BoltHoleDefinition> m_Holes = new Dictionary<AstObject, BoltHoleDefinition>();

        public BoltPattern(string sRole, double dDiameter, IEnumerable<IPoint3d> origins)
        {
            RoleObject = new Role(sRole);
            ScrewDiameter = dDiameter;
            m_Origins = origins.ToList();
        }

        public void Connect(AstObject obj, BoltHoleDefinition hole)
        {
            m_Connected.Items.Add(obj);
            m_Holes[obj] = hole;
        }

        public double ScrewDiameter { get; private set; }

        public IPoint3dArray getElementOrigins()
        {
            var res = new Point3dArrayClass();
            foreach (var p in m_Origins) res.Add(Geo.P(p.x, p.y, p.z));
            return res;
        }

        public IAstObjectsArr GetConnectedObjects()
        {
            return m_Connected;
        }

        public void GetHole(AstObject obj, ref BoltHoleDefinition hole)
        {
            BoltHoleDefinition def;
            hole = m_Holes.TryGetValue(obj, out def) ? def : null;
        }
    }

    public interface IJointLoadingCases
    {
        int Count { get; }
    }

    /// <summary>One load case: name and, for each member of the joint (term), the moment, axial and shear force.</summary>
    public class JointLoadingCase
    {
        public string Name { get; set; }
        public double[] M = new double[4];
        public double[] N = new double[4];
        public double[] V = new double[4];
    }

    public class JointLoadingCases : IJointLoadingCases
    {
        public readonly List<JointLoadingCase> Items = new List<JointLoadingCase>();

        public int Count { get { return Items.Count; } }

        public JointLoadingCase this[int index] { get { return Items[index]; } }
    }

    /// <summary>A property page the host shows in the joint dialog: the window and its title prompt.</summary>
    public class RulePage
    {
        public long hWnd { get; set; }
        public int title { get; set; }
    }

    public class RulePageArray
    {
        public readonly List<RulePage> Pages = new List<RulePage>();

        public void Add(RulePage page)
        {
            Pages.Add(page);
        }
    }

    public class PropertySheetData
    {
        public int SheetPrompt { get; set; }
    }

    /// <summary>The host's unit settings for the joint.</summary>
    public class JointUnits
    {
        public bool Imperial { get; set; }
    }

    public interface IStressModuleJoint
    {
        IJointObjects InputObjects { get; }
        IJointObjects CreatedObjects { get; }
        object Units { get; }
        bool UseDetailedTorsors { get; }
        RulePage CreateRulePage();
        JointLoadingCases GetJointNSAModuleLoadingCases(INodeStressAppModule module);
        string GetModuleOutputFileName(INodeStressAppModule module);
    }

    /// <summary>The joint a design module works on.</summary>
    public class StressModuleJoint : IStressModuleJoint
    {
        private readonly AstObjectsArr m_Input = new AstObjectsArr();
        private readonly AstObjectsArr m_Created = new AstObjectsArr();
        private readonly Dictionary<string, Dictionary<string, object>> m_ModuleData = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<string, JointLoadingCases> m_LoadingCases = new Dictionary<string, JointLoadingCases>();

        /// <summary>Joint parameters as the joint's definition holds them (name, value).</summary>
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        /// <summary>Load cases given to every module that has none of its own yet.</summary>
        public readonly JointLoadingCases LoadingCases = new JointLoadingCases();

        /// <summary>Module settings given before a module reads them (key, value).</summary>
        public readonly Dictionary<string, object> Settings = new Dictionary<string, object>();

        /// <summary>Messages the joint showed to the user.</summary>
        public readonly List<int> Messages = new List<int>();

        public StressModuleJoint()
        {
            JointUnits = new JointUnits();
            UseDetailedTorsors = true;
        }

        public IJointObjects InputObjects { get { return m_Input; } }

        public IJointObjects CreatedObjects { get { return m_Created; } }

        public void AddInputObject(AstObject obj)
        {
            m_Input.Items.Add(obj);
        }

        public void AddCreatedObject(AstObject obj)
        {
            m_Created.Items.Add(obj);
        }

        public JointUnits JointUnits { get; private set; }

        public object Units { get { return JointUnits; } }

        /// <summary>True: the detailed load cases; false: the simple maximum load case.</summary>
        public bool UseDetailedTorsors { get; set; }

        /// <summary>Path and base name of the reports; each module appends its own name and extension.</summary>
        public string OutputFileName { get; set; }

        public string GetModuleOutputFileName(INodeStressAppModule module)
        {
            return OutputFileName + "_" + module.GetType().Name;
        }

        public RulePage CreateRulePage()
        {
            return new RulePage();
        }

        public void DisplayMessage(int nPromptId, bool bWarning)
        {
            Messages.Add(nPromptId);
        }

        private static string Key(INodeStressAppModule module)
        {
            return module.GetType().FullName;
        }

        public JointLoadingCases GetJointNSAModuleLoadingCases(INodeStressAppModule module)
        {
            JointLoadingCases cases;
            if (!m_LoadingCases.TryGetValue(Key(module), out cases))
            {
                cases = new JointLoadingCases();
                foreach (var c in LoadingCases.Items)
                    cases.Items.Add(new JointLoadingCase { Name = c.Name, M = (double[])c.M.Clone(), N = (double[])c.N.Clone(), V = (double[])c.V.Clone() });
                m_LoadingCases[Key(module)] = cases;
            }
            return cases;
        }

        public void SetJointNSAModuleLoadingCases(INodeStressAppModule module, JointLoadingCases cases)
        {
            m_LoadingCases[Key(module)] = cases;
        }

        /// <summary>The module's data, read by JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData.</summary>
        public Dictionary<string, object> GetModuleData(INodeStressAppModule module)
        {
            Dictionary<string, object> data;
            if (!m_ModuleData.TryGetValue(Key(module), out data))
            {
                data = new Dictionary<string, object>(Settings);
                m_ModuleData[Key(module)] = data;
            }
            return data;
        }

        public void SetJointNSAModuleSpecificData(INodeStressAppModule module, object value, string sKey)
        {
            GetModuleData(module)[sKey] = value;
        }
    }

    public interface INodeStressAppModule
    {
        StressModuleJoint Joint { get; set; }
        string ModuleName { get; }
        string Standard { get; set; }
        int RecalculateSimpleMaxTorsor { get; set; }
        eJointStatus CheckJoint();
        bool DesignEngineAvailable();
        eJointStatus ExportJoint();
        eJointStatus ImportJoint();
        eJointStatus PresizeJoint();
        void FreeUserPages();
        void FreeUserTorsorsPage();
        string GetExportName();
        string GetImportName();
        bool GetFeatureName(ref string FeatureName);
        string GetLastReportFilename(bool bQuickReportFilename);
        void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable);
        void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
        void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData);
        void GetUserTorsorsPage(RulePage pageRet);
        void InitializeDesignModuleData();
        void InvalidFeature(int reserved);
    }

    public interface INodeStressAppModuleExtension
    {
        void GetUsedParameters(ref Array parameters);
    }
}
