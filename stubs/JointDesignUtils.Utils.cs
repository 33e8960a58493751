// Stand-in for the helpers of the host's joint design library (JointDesignUtils.Utils): joint parameters,
// module data and load cases, bolt and concrete tables, and the geometry of the joint's beams (straight bars
// whose bodies are the boxes of their sections, see AstSTEELAUTOMATIONLib.StraightBeam).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;

namespace JointDesignUtils
{
    public class Utils
    {
        public enum FaceType
        {
            eFace_Top = 1,
            eFace_Bottom = 3
        }

        private const double Tol = 1e-6;

        /// <summary>Equality of lengths and forces within a tolerance.</summary>
        public static new bool Equals(double a, double b)
        {
            return Math.Abs(a - b) < Tol * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        public static double DegToRad(double dDegrees)
        {
            return dDegrees * Math.PI / 180.0;
        }

        public static bool dblValueBetween(double d, double a, double b)
        {
            return d >= Math.Min(a, b) - Tol && d <= Math.Max(a, b) + Tol;
        }

        /// <summary>A parameter name with a number: "%d" is replaced, else the number is appended.</summary>
        public static string Format(string sFormat, int n)
        {
            string s = n.ToString(CultureInfo.InvariantCulture);
            return sFormat.Contains("%d") ? sFormat.Replace("%d", s) : sFormat + s;
        }

        public static double roundValueUp(double d, double dStep)
        {
            return dStep <= 0 ? d : Math.Ceiling(d / dStep - 1e-9) * dStep;
        }

        public static double roundValueUp(StressModuleJoint joint, double d, double dStepMetric, double dStepImperial)
        {
            return roundValueUp(d, joint.JointUnits.Imperial ? dStepImperial : dStepMetric);
        }

        public static double roundValueDown(double d, double dStep)
        {
            return dStep <= 0 ? d : Math.Floor(d / dStep + 1e-9) * dStep;
        }

        // --- joint parameters, module data, load cases -------------------------------------------------

        /// <summary>The joint parameter of that name, of the type of the default; the default when the joint has none.</summary>
        public static dynamic getJointParameter(StressModuleJoint joint, string sName, object defaultValue)
        {
            object value;
            if (!joint.Parameters.TryGetValue(sName, out value)) return defaultValue;
            if (defaultValue is int) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (defaultValue is double) return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (defaultValue is string) return Convert.ToString(value, CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>The module's value for a key; the default is stored and returned when there is none.</summary>
        public static object GetOrInitJointNSAModuleSpecificData(StressModuleJoint joint, INodeStressAppModule module, string sKey, object defaultValue)
        {
            var data = joint.GetModuleData(module);
            object value;
            if (!data.TryGetValue(sKey, out value))
            {
                value = defaultValue;
                data[sKey] = value;
            }
            if (defaultValue is int && !(value is int)) value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return value;
        }

        public static void InitializeEC3JointDesignData(StressModuleJoint joint, INodeStressAppModule module)
        {
            joint.GetModuleData(module);
            joint.GetJointNSAModuleLoadingCases(module);
        }

        public static void getDesignSystem(StressModuleJoint joint, ref DesignSystem ds)
        {
            ds = joint.JointUnits.Imperial ? DesignSystem.Imperial : DesignSystem.DesignSystem_SI;
        }

        public static double getUnitDependentValue(StressModuleJoint joint, double dMetric, double dImperial)
        {
            return joint.JointUnits.Imperial ? dImperial : dMetric;
        }

        /// <summary>Name of the simple maximum load case of a member (term).</summary>
        public static string SimpleMaxTorsorName(int nTerm)
        {
            return nTerm <= 1 ? "SimpleMaxTorsor" : "SimpleMaxTorsor" + nTerm;
        }

        /// <summary>
        /// The efforts of one member (term 0 or 1 for the first, 2 and 3 for the others): the detailed load cases,
        /// or the simple maximum load case alone.
        /// </summary>
        public static void computeTheEfforts(StressModuleJoint joint, IJointLoadingCases cases, bool bUseDetailedTorsors,
            out double[] dM, out double[] dN, out double[] dV, out string[] sNames, int nTerm)
        {
            var list = ((JointLoadingCases)cases).Items;
            var simple = list.Where(c => c.Name == SimpleMaxTorsorName(nTerm)).ToList();
            var chosen = bUseDetailedTorsors ? list.Where(c => !c.Name.StartsWith("SimpleMaxTorsor")).ToList() : simple;
            int t = Math.Max(0, Math.Min(3, nTerm));
            dM = chosen.Select(c => c.M[t]).ToArray();
            dN = chosen.Select(c => c.N[t]).ToArray();
            dV = chosen.Select(c => c.V[t]).ToArray();
            sNames = chosen.Select(c => c.Name).ToArray();
        }

        // --- bolts, welds, concrete ---------------------------------------------------------------------

        private static readonly Dictionary<double, double> m_TensileStressAreas = new Dictionary<double, double>
        {
            { 12, 84.3 }, { 14, 115 }, { 16, 157 }, { 18, 192 }, { 20, 245 }, { 22, 303 }, { 24, 353 }, { 27, 459 }, { 30, 561 }, { 36, 817 }
        };

        /// <summary>Tensile stress area As of a metric bolt (ISO 898-1).</summary>
        public static void getBoltTensileStressArea(string sStandard, double dDiameter, out double dArea)
        {
            if (!m_TensileStressAreas.TryGetValue(Math.Round(dDiameter), out dArea))
            {
                // ISO 898-1: As = pi/4 ((d2 + d3)/2)^2 with the coarse pitch
                double p = dDiameter <= 16 ? 2.0 : dDiameter <= 24 ? 3.0 : 3.5;
                double dm = dDiameter - 0.9382 * p;
                dArea = Math.PI / 4 * dm * dm;
            }
        }

        /// <summary>Nominal ultimate strength fub of a bolt grade (EN 1993-1-8, Table 3.1), kN/mm².</summary>
        public static void getBoltNominalUltimateTensileStrength(string sStandard, string sGrade, out double dFub)
        {
            dFub = BoltGrade(sGrade)[1];
        }

        /// <summary>Nominal yield and ultimate strength of a bolt grade (EN 1993-1-8, Table 3.1), kN/mm².</summary>
        public static double[] BoltGrade(string sGrade)
        {
            switch ((sGrade ?? "").Trim())
            {
                case "4.6": return new[] { 0.24, 0.4 };
                case "4.8": return new[] { 0.32, 0.4 };
                case "5.6": return new[] { 0.3, 0.5 };
                case "5.8": return new[] { 0.4, 0.5 };
                case "6.8": return new[] { 0.48, 0.6 };
                case "8.8": return new[] { 0.64, 0.8 };
                case "10.9": return new[] { 0.9, 1.0 };
            }
            throw new ArgumentException("unknown bolt grade: " + sGrade);
        }

        /// <summary>The default bolts of a category: diameter, standard, grade and set.</summary>
        public static void getBoltProperties(int nCategory, out double dDiameter, out string sStandard, out string sGrade, out string sSet)
        {
            int c = nCategory == 402 ? 402 : 401;
            dDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(c, "Diameter");
            sStandard = ASDefaultsProvider.Instance.GetDefaultString(c, c == 402 ? "Standard" : "Norm");
            sGrade = ASDefaultsProvider.Instance.GetDefaultString(c, "Material");
            sSet = ASDefaultsProvider.Instance.GetDefaultString(c, c == 402 ? "Set" : "Garnitur");
        }

        /// <summary>Slip factor of a friction surface class A..D (EN 1993-1-8, Table 3.7); 0 is class A.</summary>
        public static double getFrictionCoefficient(int nClass)
        {
            double[] mu = { 0.5, 0.4, 0.3, 0.2 };
            return mu[Math.Max(0, Math.Min(3, nClass))];
        }

        private static readonly string[] m_ConcreteClasses = { "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" };

        public static int getConcreteClass(string sClass)
        {
            return Math.Max(0, Array.IndexOf(m_ConcreteClasses, sClass));
        }

        public static string getConcreteClass(int nClass)
        {
            return m_ConcreteClasses[Math.Max(0, Math.Min(m_ConcreteClasses.Length - 1, nClass))];
        }

        /// <summary>C25/30.</summary>
        public static int getDefaultConcreteClass()
        {
            return 3;
        }

        public static double getDefaultPlateThickness()
        {
            return ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness");
        }

        public static double getDefaultDouble(object category, object name)
        {
            return ASDefaultsProvider.Instance.GetDefaultDouble(category, name);
        }

        public static string getDefaultString(object category, object name)
        {
            return ASDefaultsProvider.Instance.GetDefaultString(category, name);
        }

        /// <summary>A default section: its class and its name.</summary>
        public static void getDefaultProfile(object category, object name, out string sClass, out string sSection)
        {
            splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(category, name), out sClass, out sSection);
        }

        /// <summary>Splits a section key "class#@#section".</summary>
        public static void splitBeamsInternalName(string sKey, out string sClass, out string sSection)
        {
            int i = (sKey ?? "").IndexOf("#@#", StringComparison.Ordinal);
            sClass = i < 0 ? "" : sKey.Substring(0, i);
            sSection = i < 0 ? sKey : sKey.Substring(i + 3);
        }

        /// <summary>A stiffener width rounded down to 5 mm.</summary>
        public static void RecalculateStiffenerWidth(ref double dWidth)
        {
            dWidth = roundValueDown(dWidth, 5.0);
        }

        // --- buckling and polynomials -------------------------------------------------------------------

        /// <summary>
        /// Radius of gyration, for buckling out of its plane, of a plate strip (width dWidth, thickness t) stiffened at
        /// its edges by two stiffeners standing on one face (widths bs1, bs2, thickness ts); the buckling area is
        /// returned through dArea.
        /// </summary>
        public static double getGyrationRadiusAndBucklingArea(double dWidth, double t, double bs1, double bs2, double ts, out double dArea)
        {
            double a1 = dWidth * t, a2 = (bs1 + bs2) * ts;
            dArea = a1 + a2;
            if (dArea <= 0.0) return 0.0;
            // about the plate's mid plane: each stiffener's centroid stands t/2 + bs/2 off it
            double dMoment = ts * (bs1 * (t + bs1) + bs2 * (t + bs2)) / 2.0;
            double yc = dMoment / dArea;
            double I = dWidth * t * t * t / 12.0 + a1 * yc * yc;
            foreach (double bs in new[] { bs1, bs2 })
            {
                double ys = t / 2.0 + bs / 2.0;
                I += ts * bs * bs * bs / 12.0 + ts * bs * (ys - yc) * (ys - yc);
            }
            return Math.Sqrt(I / dArea);
        }

        /// <summary>
        /// Second moment of area, about the web's plane, of a column web that buckles under a beam flange
        /// (EN 1993-1-8, 6.2.6.2): the web strip hw + tf wide with its web plates (tWebPlate each); or, with
        /// transverse stiffeners (ts thick, bs wide on each side), the stiffener pair with 15 ε tw of web each side
        /// (EN 1993-1-5, 9.1), ε from the stiffeners' fy.
        /// </summary>
        public static double getInertialMoment4Buckling(double hw, double tw, double tf, double tWebPlate, int nWebPlates, double bs, double ts, int nThicknessType, double fy)
        {
            if (ts <= 0)
                return (hw + tf) * Math.Pow(tw + nWebPlates * tWebPlate, 3) / 12;
            double eps = Math.Sqrt(0.235 / fy);
            return (30 * eps * tw + ts) * Math.Pow(tw, 3) / 12 + ts * Math.Pow(2 * bs + tw, 3) / 12;
        }

        /// <summary>A real root of x^4 + a x^3 + b x^2 + c x + d = 0 (Newton from a bracketing bisection).</summary>
        public static void solve4thDegrePolinom(double a, double b, double c, double d, out double dRoot)
        {
            Func<double, double> f = x => (((x + a) * x + b) * x + c) * x + d;
            double lo = 0, hi = 1;
            while (f(lo) * f(hi) > 0 && hi < 1e9) hi *= 2;
            if (f(lo) * f(hi) > 0)
            {
                lo = -1;
                while (f(lo) * f(0) > 0 && lo > -1e9) lo *= 2;
                hi = 0;
            }
            for (int i = 0; i < 200; i++)
            {
                double m = (lo + hi) / 2;
                if (f(lo) * f(m) <= 0) hi = m; else lo = m;
            }
            dRoot = (lo + hi) / 2;
        }

        // --- points and vectors ---------------------------------------------------------------------------

        public static void movePoint(IPoint3d pt, IVector3d dir, double dDist, out IPoint3d result)
        {
            var v = Geo.Unit(dir);
            result = Geo.P(pt.x + dDist * v.x, pt.y + dDist * v.y, pt.z + dDist * v.z);
        }

        public static void getMiddlePoint(IPoint3d p1, IPoint3d p2, out IPoint3d result)
        {
            getRelaPoint(p1, p2, 0.5, out result);
        }

        public static void getRelaPoint(IPoint3d p1, IPoint3d p2, double t, out IPoint3d result)
        {
            result = Geo.P(p1.x + t * (p2.x - p1.x), p1.y + t * (p2.y - p1.y), p1.z + t * (p2.z - p1.z));
        }

        /// <summary>Of two points, the one farther along a direction.</summary>
        public static void getHighestPt(IPoint3d p1, IPoint3d p2, IVector3d dir, out IPoint3d result)
        {
            result = Geo.Dot(p2.Subtract(p1), dir) > 0 ? p2 : p1;
        }

        /// <summary>Of two points, the one closer to a point.</summary>
        public static void getClosestPointTo(IPoint3d pt, IPoint3d p1, IPoint3d p2, out IPoint3d result)
        {
            result = pt.DistanceTo(p1) <= pt.DistanceTo(p2) ? p1 : p2;
        }

        public static bool pointsAreEqual(IPoint3d p1, IPoint3d p2, double dTol = 1e-6)
        {
            return p1.DistanceTo(p2) <= dTol;
        }

        public static bool Contains(IPoint3dArray pts, IPoint3d pt)
        {
            foreach (IPoint3d p in pts)
                if (p.DistanceTo(pt) <= Tol) return true;
            return false;
        }

        public static bool vectHaveSameDirection(IVector3d v1, IVector3d v2)
        {
            return v1.IsCodirectionalWith(v2);
        }

        /// <summary>Puts points in order along a direction.</summary>
        public static void SortPoints(ref IPoint3dArray pts, IVector3d dir)
        {
            var arr = pts as Point3dArray;
            if (arr == null)
            {
                arr = new Point3dArrayClass();
                arr.setFrom(pts);
            }
            arr.SortAlong(dir);
            pts = arr;
        }

        public static void SortPoints<T>(ref IPoint3dArray pts, IVector3d dir)
        {
            SortPoints(ref pts, dir);
        }

        /// <summary>
        /// Distances along a direction between the contour's first edge, the distinct bolt positions and its last
        /// edge: edge distance, spacings, edge distance.
        /// </summary>
        public static void GetDistancesByDir(List<IPoint3d> pts, IAugPolygon3d contour, IVector3d dir, out List<double> dists)
        {
            dists = new List<double>();
            var d = Geo.Unit(dir);
            var ts = new List<double>();
            foreach (var p in pts)
            {
                double t = Geo.Dot(Geo.V(p.x, p.y, p.z), d);
                if (!ts.Any(x => Math.Abs(x - t) < 0.5)) ts.Add(t);
            }
            if (ts.Count == 0 || contour == null) return;
            ts.Sort();
            var verts = new List<double>();
            foreach (IPoint3d v in contour.Vertices) verts.Add(Geo.Dot(Geo.V(v.x, v.y, v.z), d));
            double lo = verts.Min(), hi = verts.Max();
            dists.Add(ts[0] - lo);
            for (int i = 1; i < ts.Count; i++) dists.Add(ts[i] - ts[i - 1]);
            dists.Add(hi - ts[ts.Count - 1]);
        }

        // --- the joint's objects --------------------------------------------------------------------------

        public static T GetObject<T>(StressModuleJoint joint, Func<T, bool> filter) where T : class
        {
            var objects = (IAstObjectsArr)joint.CreatedObjects;
            for (int i = 0; i < objects.Count; i++)
            {
                var o = objects[i] as T;
                if (o != null && filter(o)) return o;
            }
            return null;
        }

        /// <summary>The bolt patterns that go through an object of the joint that the filter accepts.</summary>
        public static List<IBolt> GetBolts<T>(StressModuleJoint joint, Func<T, bool> filter) where T : class
        {
            var res = new List<IBolt>();
            var objects = (IAstObjectsArr)joint.CreatedObjects;
            for (int i = 0; i < objects.Count; i++)
            {
                var b = objects[i] as IBolt;
                if (b == null) continue;
                var conn = b.GetConnectedObjects();
                for (int j = 0; j < conn.Count; j++)
                {
                    var o = conn[j] as T;
                    if (o != null && filter(o))
                    {
                        res.Add(b);
                        break;
                    }
                }
            }
            return res;
        }

        private static StraightBeam B(IBeam beam)
        {
            return (StraightBeam)beam;
        }

        /// <summary>The point where the axes of the joint's first two beams meet (or come closest).</summary>
        public static void getIntersectionPoint(IJointObjects objects, out IPoint3d pt, object reserved = null)
        {
            getIntersectionPoint((IAstObjectsArr)objects, out pt, reserved);
        }

        public static void getIntersectionPoint(IAstObjectsArr objects, out IPoint3d pt, object reserved = null)
        {
            var b1 = objects[0] as StraightBeam;
            var b2 = objects.Count > 1 ? objects[1] as StraightBeam : null;
            if (b2 == null)
            {
                pt = b1.StartPoint;
                return;
            }
            pt = ClosestPointOfAxes(b1, b2);
        }

        private static IPoint3d ClosestPointOfAxes(StraightBeam b1, StraightBeam b2)
        {
            double t1, t2;
            var d1 = b1.AxisX;
            var d2 = b2.AxisX;
            var w = b1.StartPoint.Subtract(b2.StartPoint);
            double a = Geo.Dot(d1, d1), b = Geo.Dot(d1, d2), c = Geo.Dot(d2, d2), d = Geo.Dot(d1, w), e = Geo.Dot(d2, w);
            double den = a * c - b * b;
            if (Math.Abs(den) < 1e-12)
            {
                // parallel (a splice): the point between the ends that meet
                var p1 = b1.StartPoint.DistanceTo(b2.StartPoint) < b1.EndPoint.DistanceTo(b2.StartPoint) ? b1.StartPoint : b1.EndPoint;
                IPoint3d r;
                getMiddlePoint(p1, b2.StartPoint.DistanceTo(p1) < b2.EndPoint.DistanceTo(p1) ? b2.StartPoint : b2.EndPoint, out r);
                return r;
            }
            t1 = (b * e - c * d) / den;
            t2 = (a * e - b * d) / den;
            var q1 = Geo.P(b1.StartPoint.x + t1 * d1.x, b1.StartPoint.y + t1 * d1.y, b1.StartPoint.z + t1 * d1.z);
            var q2 = Geo.P(b2.StartPoint.x + t2 * d2.x, b2.StartPoint.y + t2 * d2.y, b2.StartPoint.z + t2 * d2.z);
            IPoint3d m;
            getMiddlePoint(q1, q2, out m);
            return m;
        }

        public static void getJointLocalization(StressModuleJoint joint, out IPoint3d pt)
        {
            getIntersectionPoint(joint.InputObjects, out pt);
        }

        /// <summary>Unit vector of the secondary beam's axis pointing from the main beam into the secondary.</summary>
        private static IVector3d SecDirFromMain(StraightBeam main, StraightBeam sec)
        {
            var x = sec.AxisX;
            double ds = main.DistanceToAxis(sec.StartPoint), de = main.DistanceToAxis(sec.EndPoint);
            if (de < ds) x.Multiply(-1);
            return x;
        }

        /// <summary>
        /// The face of the main beam that the secondary beam meets: its web face when the secondary comes across
        /// the flanges' width, else the outer face of the flange; the normal points to the secondary beam.
        /// </summary>
        public static void getBeamFacePlane(IBeam mainBeam, IBeam secBeam, out IPlane plane)
        {
            var m = B(mainBeam);
            var s = B(secBeam);
            var dir = SecDirFromMain(m, s);
            var cs = m.getCSAtPoint(ClosestPointOfAxes(m, s));
            double cy = Geo.Dot(dir, m.AxisY), cz = Geo.Dot(dir, m.AxisZ);
            var sec = ((ProfType)m.getProfType()).Section;
            IVector3d n;
            double off;
            if (Math.Abs(cy) >= Math.Abs(cz))
            {
                n = m.AxisY;
                if (cy < 0) n.Multiply(-1);
                off = sec.Shape == "I" || sec.Shape == "U" ? sec.Tw / 2 : sec.B / 2;
            }
            else
            {
                n = m.AxisZ;
                if (cz < 0) n.Multiply(-1);
                off = sec.H / 2;
            }
            IPoint3d p;
            movePoint(cs.Origin, n, off, out p);
            plane = new planeClass();
            plane.CreateFromPointAndNormal(p, n);
        }

        /// <summary>True when the secondary beam meets the main beam's web (it comes across the flanges' width).</summary>
        public static void isMainBeamRotated(IBeam mainBeam, IBeam secBeam, out bool bRotated, bool bUseCut = false)
        {
            var m = B(mainBeam);
            var dir = SecDirFromMain(m, B(secBeam));
            bRotated = Math.Abs(Geo.Dot(dir, m.AxisY)) > Math.Abs(Geo.Dot(dir, m.AxisZ));
        }

        /// <summary>The direction of a beam's axis pointing away from a point.</summary>
        public static void getAxisDirWithRefPoint(IPoint3d pt, IBeam beam, out IVector3d dir)
        {
            var b = B(beam);
            dir = b.AxisX;
            if (pt.DistanceTo(b.EndPoint) < pt.DistanceTo(b.StartPoint)) dir.Multiply(-1);
        }

        /// <summary>
        /// Directions at the joint: the secondary beam's up direction (its Z), the direction along its axis away from
        /// the main beam and the third one across.
        /// </summary>
        public static void getAngleDirections(IBeam mainBeam, IBeam secBeam, out IVector3d vUp, out IVector3d vX, out IVector3d vY)
        {
            var s = B(secBeam);
            vUp = s.AxisZ;
            vX = SecDirFromMain(B(mainBeam), s);
            vY = vUp.CrossProduct(vX);
        }

        /// <summary>The coordinate system whose Z is the secondary beam's up direction, at the joint.</summary>
        public static void getCoordSystemForTopOfSecondary(IBeam mainBeam, IBeam secBeam, out CS3d cs)
        {
            var s = B(secBeam);
            cs = new CS3dClass();
            cs.Origin = ClosestPointOfAxes(B(mainBeam), s);
            cs.XAxis = SecDirFromMain(B(mainBeam), s);
            cs.ZAxis = s.AxisZ;
            cs.YAxis = s.AxisZ.CrossProduct(cs.XAxis);
        }

        /// <summary>Height of the secondary beam where it is cut at the main beam.</summary>
        public static double getSecBeamHeightAtShortening(IBeam mainBeam, IBeam secBeam)
        {
            return ((ProfType)secBeam.getProfType()).Section.H;
        }

        /// <summary>Offset along a direction between the centre of the secondary beam and that of the main beam, at the joint.</summary>
        public static double getVerticalMiddleOffset(IBeam mainBeam, IBeam secBeam, IVector3d dir)
        {
            var m = B(mainBeam);
            var s = B(secBeam);
            IPoint3d ps = s.getCSAtPoint(ClosestPointOfAxes(m, s)).Origin;
            IPoint3d pm = m.getCSAtPoint(ps).Origin;
            return Geo.Dot(ps.Subtract(pm), Geo.Unit(dir));
        }

        /// <summary>
        /// Distance from the top of the main member down to the top of the secondary beam (plus a clearance); the top
        /// of a column is its upper end.
        /// </summary>
        public static double getOffsetDistBtwSecBeamTopAndMainBeamTop(IBeam mainBeam, IBeam secBeam, double dClearance = 0.0)
        {
            var m = B(mainBeam);
            var s = B(secBeam);
            var up = s.AxisZ;
            double hm = 0, hs = s.HalfHeight;
            // extent of the main member's box above its axis at the joint, along the secondary's up direction
            IPoint3d pm = m.getCSAtPoint(s.getCSAtPoint(ClosestPointOfAxes(m, s)).Origin).Origin;
            hm = Math.Abs(Geo.Dot(up, m.AxisY)) * m.HalfWidth + Math.Abs(Geo.Dot(up, m.AxisZ)) * m.HalfHeight
                 + Math.Max(0.0, Math.Max(Geo.Dot(m.StartPoint.Subtract(pm), up), Geo.Dot(m.EndPoint.Subtract(pm), up)));
            double off = getVerticalMiddleOffset(mainBeam, secBeam, up);
            return hm - (off + hs);
        }

        /// <summary>Distance from the top of the main beam's upper flange to the top of the end plate: the offset of the tops.</summary>
        public static void getDistPlFromUpperFl_SSEndPLate(StressModuleJoint joint, IBeam mainBeam, IBeam secBeam, ref double dDist)
        {
            dDist = getOffsetDistBtwSecBeamTopAndMainBeamTop(mainBeam, secBeam);
        }

        /// <summary>
        /// Whether a cope is wanted on the secondary beam on the side of a direction: an automatic cope (setting 0)
        /// only where the secondary beam reaches beyond the inner face of the main beam's flange.
        /// </summary>
        public static bool autoCopeDoSomething(IBeam mainBeam, IBeam secBeam, IVector3d dir, int nCope, int nSetting, double dDepth)
        {
            if (nCope == 0) return false;
            if (nCope != 1) return true;
            var m = B(mainBeam);
            var s = B(secBeam);
            var sec = ((ProfType)m.getProfType()).Section;
            double hm = Math.Abs(Geo.Dot(dir, m.AxisZ)) * (sec.H / 2 - sec.Tf) + Math.Abs(Geo.Dot(dir, m.AxisY)) * m.HalfWidth;
            double reach = getVerticalMiddleOffset(mainBeam, secBeam, dir) + s.HalfHeight;
            return reach > hm + Tol;
        }

        /// <summary>
        /// The secondary beam's forces (axial N along its axis, shear V along its up direction) in the directions of
        /// the main beam's face: N_proj across the face, V_proj along it.
        /// </summary>
        public static void getCombinedForcesDataAtMain(IBeam mainBeam, IBeam secBeam, object reserved, double dN, double dV,
            double dEx, double dEy, out double dNproj, out double dVproj, out double dM, out double dVm, out double dN1, out double dN2)
        {
            IPlane face;
            getBeamFacePlane(mainBeam, secBeam, out face);
            var n = face.Normal;
            var s = B(secBeam);
            var x = SecDirFromMain(B(mainBeam), s);
            var z = s.AxisZ;
            var eN = Geo.V(n.x, n.y, n.z);
            var zf = Geo.V(z.x, z.y, z.z);
            zf.Project(face);
            zf.Normalize();
            // force vector on the secondary beam at the joint
            var F = Geo.V(dN * x.x + dV * z.x, dN * x.y + dV * z.y, dN * x.z + dV * z.z);
            dNproj = Geo.Dot(F, eN);
            dVproj = Geo.Dot(F, zf);
            dM = dNproj * dEy + dVproj * dEx;
            dVm = dVproj;
            dN1 = dNproj;
            dN2 = 0.0;
        }

        /// <summary>
        /// The secondary beam's forces in two given directions: the normal force along the one nearer the secondary
        /// beam's axis (positive in tension), the shear along the other.
        /// </summary>
        public static void getCombinedForcesDataAtMainWithRef(IBeam mainBeam, IBeam secBeam, object reserved, double dN, double dV,
            double dEx, double dEy, IVector3d vRef1, IVector3d vRef2, out double dNproj, out double dVproj,
            out double dM, out double dVm, out double dN1, out double dN2)
        {
            var s = B(secBeam);
            var x = SecDirFromMain(B(mainBeam), s);
            var z = s.AxisZ;
            var F = Geo.V(dN * x.x + dV * z.x, dN * x.y + dV * z.y, dN * x.z + dV * z.z);
            var vN = Geo.Unit(vRef1);
            var vV = Geo.Unit(vRef2);
            if (Math.Abs(Geo.Dot(x, vV)) > Math.Abs(Geo.Dot(x, vN)))
            {
                vN = vV;
                vV = Geo.Unit(vRef1);
            }
            if (Geo.Dot(x, vN) < 0)
                vN.Multiply(-1);
            dNproj = Geo.Dot(F, vN);
            dVproj = Geo.Dot(F, vV);
            dM = dNproj * dEy + dVproj * dEx;
            dVm = dVproj;
            dN1 = dNproj;
            dN2 = 0.0;
        }

        /// <summary>Distance between the bolt gauge lines of a beam's flanges (DSTV w1), or of an angle's leg.</summary>
        public static void GetGaugeLinesDist(IBeam beam, out double dDist, bool bFlange = true)
        {
            var s = ((ProfType)beam.getProfType()).Section;
            dDist = s.W1 > 0 ? s.W1 : s.B / 2;
        }

        /// <summary>The outline of a beam's section at a point along it, in world coordinates.</summary>
        public static IAugPolygon3d getBeamContourAtPoint(IBeam beam, IPoint3d pt)
        {
            var b = B(beam);
            var poly = b.getProfType().getOuterAugPolygon(true, 1e-4, false, false);
            poly.TransformBy(b.getMatSysAsXY2Sys());
            poly.TransformBy(b.getCSAtPoint(pt).Matrix3d);
            return poly;
        }

        /// <summary>The beam's system at the point where its axis meets a plane.</summary>
        public static void getBeamCSAtPlane(IBeam beam, IPlane plane, out ICS3d cs)
        {
            var b = B(beam);
            IPoint3d p = b.StartPoint;
            var line = new Line3dClass();
            line.CreateFromVectorAndPoint(b.StartPoint, b.AxisX);
            plane.intersectWithLine(line, ref p);
            cs = b.getCSAtPoint(p);
        }

        public static void getBeamCSAtPoint(IBeam beam, IPoint3d pt, ref ICS3d cs)
        {
            cs = beam.getCSAtPoint(pt);
        }

        /// <summary>A point moved along the beam's axis onto a plane.</summary>
        public static void projectAlongBeam(IBeam beam, IPlane plane, IPoint3d pt, ref IPoint3d result)
        {
            var p = Geo.P(pt.x, pt.y, pt.z);
            p.Project(plane, B(beam).AxisX);
            result = p;
        }

        /// <summary>The face of a beam (1 top, 3 bottom) as a polygon along the beam.</summary>
        public static void ComputeContourForBeam(IBeam beam, int nFace, out IAugPolygon3d contour)
        {
            var b = B(beam);
            double z = nFace == 3 ? -b.HalfHeight : b.HalfHeight;
            var poly = new AugPolygon3dClass();
            double l = b.SystemlineLength;
            poly.AppendVertex(b.Local(0, -b.HalfWidth, z));
            poly.AppendVertex(b.Local(l, -b.HalfWidth, z));
            poly.AppendVertex(b.Local(l, b.HalfWidth, z));
            poly.AppendVertex(b.Local(0, b.HalfWidth, z));
            contour = poly;
        }
    }

    /// <summary>The host's table of defaults by category and name.</summary>
    public class ASDefaultsProvider
    {
        public enum eMemberType
        {
            mtBoltTypes = 401
        }

        private static readonly ASDefaultsProvider m_Instance = new ASDefaultsProvider();

        public static ASDefaultsProvider Instance { get { return m_Instance; } }

        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>
        {
            { "0/JointDesignReportFormat", 0 },
            { "0/JointDesignConclusionReportFormat", 0 },
            { "0/JointDesignDisplayOptions", 0 },
            { "0/Pattern_Diameter", 20.0 },
            { "0/Pattern_Wy", 70.0 },
            { "0/Pattern_Wx", 70.0 },
            { "0/Pattern_Dx", 70.0 },
            { "0/MinEdgeDistanceHoles", 1.5 },
            { "0/MinIntermedDistanceHoles", 3.0 },
            { "0/HyperSectionW", "L#@#L80x80x8" },
            { "0/HyperSectionI", "IPE#@#IPE300" },
            { "0/StiffenerFlangeGap", 0.0 },
            { "0/StiffenerChamferValueI", 15.0 },
            { "0/StiffenerChamferValueU", 15.0 },
            { "0/StiffenerChamferIncrI", 5.0 },
            { "0/StiffenerChamferIncrU", 5.0 },
            { "0/StiffenerFilletValueI", 15.0 },
            { "0/StiffenerFilletValueU", 15.0 },
            { "0/StiffenerFilletIncrI", 5.0 },
            { "0/StiffenerFilletIncrU", 5.0 },
            { "0/StiffenerChamferCalcI", 1 },
            { "0/StiffenerChamferCalcU", 1 },
            { "0/StiffenerFilletCalcI", 0 },
            { "0/StiffenerFilletCalcU", 0 },
            { "0/Thickness", 10.0 },
            { "0/Material", "S235" },
            { "0/HoleTolerance", 2.0 },
            { "0/ConnectionDiameter", 20.0 },
            { "200/Material", "S235" },
            { "203/FitDistFlangeOuter", 10.0 },
            { "203/FitDistFlangeSide", 10.0 },
            { "300/Thickness", 10.0 },
            { "300/Material", "S235" },
            { "301/Thickness", 10.0 },
            { "401/Diameter", 20.0 },
            { "401/HoleTolerance", 2.0 },
            { "401/Material", "8.8" },
            { "401/Norm", "EN 14399-4" },
            { "401/Garnitur", "Standard" },
            { "401/Pattern_Diameter", 20.0 },
            { "401/MinEdgeDistanceHoles", 1.5 },
            { "401/MinIntermedDistanceHoles", 3.0 },
            { "401/ConnectionDiameter", 20.0 },
            { "402/Diameter", 24.0 },
            { "402/Standard", "EN ISO 4014" },
            { "402/Material", "8.8" },
            { "402/Set", "Standard" },
            { "407/AnchorDefaultKey", 0 },
            { "800/Thickness", 5.0 }
        };

        private object Get(object category, object name)
        {
            int c = Convert.ToInt32(category, CultureInfo.InvariantCulture);
            string s = Convert.ToString(name, CultureInfo.InvariantCulture);
            object v;
            if (m_Values.TryGetValue(c + "/" + s, out v)) return v;
            if (m_Values.TryGetValue("0/" + s, out v)) return v;
            throw new KeyNotFoundException("no default " + c + "/" + s);
        }

        public double GetDefaultDouble(object category, object name)
        {
            return Convert.ToDouble(Get(category, name), CultureInfo.InvariantCulture);
        }

        public int GetDefaultInt(object category, object name)
        {
            return Convert.ToInt32(Get(category, name), CultureInfo.InvariantCulture);
        }

        public string GetDefaultString(object category, object name)
        {
            return Convert.ToString(Get(category, name), CultureInfo.InvariantCulture);
        }

        /// <summary>The default anchors: standard, grade, set, diameter and length.</summary>
        public void GetAnchorDefaults(int nKey, out string sStandard, out string sGrade, out string sSet, out double dDiameter, out double dLength)
        {
            sStandard = GetDefaultString(402, "Standard");
            sGrade = GetDefaultString(402, "Material");
            sSet = GetDefaultString(402, "Set");
            dDiameter = GetDefaultDouble(402, "Diameter");
            dLength = 400.0;
        }

        /// <summary>
        /// Characteristic cylinder strength fck of a concrete class as the result and its secant modulus
        /// Ecm = 22 ((fck + 8) / 10)^0.3 GPa through dEcm, both in N/mm² (EN 1992-1-1, Table 3.1).
        /// </summary>
        public double getDesignBearingStrength(string sClass, out double dEcm)
        {
            double dFck = double.Parse(sClass.Substring(1, sClass.IndexOf('/') - 1), CultureInfo.InvariantCulture);
            dEcm = 22000.0 * Math.Pow((dFck + 8.0) / 10.0, 0.3);
            return dFck;
        }
    }
}
