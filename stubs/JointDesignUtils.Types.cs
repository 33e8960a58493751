// Stand-in for the host's joint design library (JointDesignUtils): its enums, materials (EN 10025 strengths),
// section data from the beam's section, bolt information and plastic moduli.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCPROFILESACCESSCOMLib;

namespace JointDesignUtils
{
    /// <summary>Result of a verification; results are OR-ed and 0 is met.</summary>
    [Flags]
    public enum CheckState
    {
        eVerificationIsMet = 0,
        kVerificationNeeded = 1
    }

    /// <summary>The system of units and standards of a design: one object per system.</summary>
    public sealed class DesignSystem
    {
        public static readonly DesignSystem DesignSystem_SI = new DesignSystem("SI");
        public static readonly DesignSystem Imperial = new DesignSystem("Imperial");
        public static readonly DesignSystem NoDesignSystem = new DesignSystem("None");

        private readonly string m_sName;

        private DesignSystem(string sName)
        {
            m_sName = sName;
        }

        public override string ToString()
        {
            return m_sName;
        }
    }

    /// <summary>Format of the detailed report (module setting "ReportFormat": 0 RTF, else HTML).</summary>
    public enum eDetailedReportFormat
    {
        kRTFReportFormat = 0,
        kHTMLReportFormat = 1,
        MSOffice = 2
    }

    /// <summary>Format of the conclusion text (module setting "ConclusionReportFormat"): the conclusion, or (1) the whole
    /// report as text.</summary>
    public enum eTextReportFormat
    {
        kTxtReportFormat = 0
    }

    /// <summary>Categories of the defaults table (ASDefaultsProvider).</summary>
    public enum eDefaultsCategory
    {
        OTHERS = 0,
        BEAM = 200,
        CONNECTION = 401,
        WELD = 800
    }

    public enum eDefaultsNames
    {
        Material,
        Thickness,
        HoleTolerance,
        JointDesignReportFormat,
        JointDesignConclusionReportFormat,
        JointDesignDisplayOptions,
        ConnectionDiameter,
        Pattern_Wx,
        Pattern_Dx,
        MinEdgeDistanceHoles,
        MinIntermedDistanceHoles,
        HyperSectionW
    }

    public enum eASDefaultType
    {
        kPlanar = 300,
        kPlanarMinMax = 301,
        kHole = 401,
        kWeld = 800
    }

    public enum eDefaultsModules
    {
        eDefaultsModulesComponent = 0
    }

    /// <summary>Face of a beam's contour.</summary>
    public enum ShortCheck
    {
        None
    }

    public enum LowerPolygon
    {
        None
    }

    public enum ReferenceAtType
    {
        None
    }

    public enum eBeamToPutCopeOn
    {
        None
    }

    public enum eReferenceAtMain
    {
        None
    }

    public enum eReferenceAtSec
    {
        None
    }

    public enum eTypeOfSlottedPart
    {
        None
    }

    /// <summary>Static helpers of the library's structures (imported with "using static", nothing called).</summary>
    public static class StructLibrary
    {
    }

    /// <summary>
    /// A steel grade: yield and ultimate strength for t &lt;= 40 mm (EN 1993-1-1, Table 3.1) and E, in kN/mm² as the
    /// joint design library works in mm, kN and kNm.
    /// </summary>
    public class Material
    {
        private static readonly Dictionary<string, double[]> m_Grades = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "S235", new[] { 235.0, 360.0 } },
            { "S275", new[] { 275.0, 430.0 } },
            { "S355", new[] { 355.0, 510.0 } },
            { "S420", new[] { 420.0, 520.0 } },
            { "S450", new[] { 440.0, 550.0 } },
            { "S460", new[] { 460.0, 540.0 } }
        };

        public Material(string sName)
        {
            MaterialName = sName ?? "";
            string sGrade = MaterialName.Trim();
            if (sGrade.Length > 4) sGrade = sGrade.Substring(0, 4);
            double[] f;
            if (!m_Grades.TryGetValue(sGrade, out f))
                throw new ArgumentException("unknown steel grade: " + sName);
            Fy = f[0] / 1000.0;
            Fu = f[1] / 1000.0;
            E = 210.0;
        }

        public string MaterialName { get; private set; }
        public double Fy { get; private set; }
        public double Fu { get; private set; }
        public double E { get; private set; }
    }

    /// <summary>The data of a beam's section that the checks read.</summary>
    public class ProfileData
    {
        public ProfileData(IBeam beam) : this(beam, null)
        {
        }

        public ProfileData(IBeam beam, IPoint3d pt)
        {
            var s = ((ProfType)beam.getProfType()).Section;
            H = s.H;
            W = s.B;
            tw = s.Tw;
            tf = s.Tf;
            tfb = s.Tf;
            R = s.R;
            SectionShape = s.Shape;
            SectionalArea = s.Area;
            ShearArea = s.Avz;
            SectionPlasticModulus = s.Wply;
            MomentOfInertia = s.Iy;
            Length = beam.SystemlineLength;
            Material = new Material(beam.Material);
            FlangeSlenderness = W - tw - 2 * R;
            WebSlenderness = H - 2 * tf - 2 * R;
        }

        public double H { get; private set; }
        public double W { get; private set; }
        public double tw { get; private set; }
        public double tf { get; private set; }
        /// <summary>Bottom flange thickness.</summary>
        public double tfb { get; private set; }
        public double R { get; private set; }
        public string SectionShape { get; private set; }
        public double SectionalArea { get; private set; }
        public double ShearArea { get; set; }
        public double SectionPlasticModulus { get; set; }
        public double MomentOfInertia { get; private set; }
        public double Length { get; private set; }
        public Material Material { get; private set; }
        /// <summary>
        /// The straight width of the flanges beside the web and its fillets: the depth that the column checks set
        /// against 69 ε tw (EN 1993-1-8, 6.2.6.1 (1)) when the load runs along the flanges.
        /// </summary>
        public double FlangeSlenderness { get; private set; }
        /// <summary>The web's straight depth d between the fillets, set against 69 ε tw (EN 1993-1-8, 6.2.6.1 (1)).</summary>
        public double WebSlenderness { get; private set; }
    }

    /// <summary>A line of the bolts table in the report.</summary>
    public class BoltInfo
    {
        public string Name { get; set; }
        public string BoltType { get; set; }
        public double Diameter { get; set; }
        public int Number { get; set; }
        public string Grade { get; set; }
        public string Assembly { get; set; }
        public double HoleDiameter { get; set; }
        public double Area { get; set; }
    }

    /// <summary>Plastic section moduli of sections reduced by copes and of haunched sections.</summary>
    public static class PlasticModulus
    {
        /// <summary>
        /// Plastic modulus of an I section about its strong axis, or about its weak axis (fillets left out); the base
        /// plates ask for the strong axis (false) under a load parallel with the web.
        /// </summary>
        public static double GetPlasticCrossSectModulus(IProfType profType, bool bWeakAxis)
        {
            var s = ((ProfType)profType).Section;
            if (!bWeakAxis) return s.Wply;
            return s.Tf * s.B * s.B / 2.0 + (s.H - 2 * s.Tf) * s.Tw * s.Tw / 4.0;
        }

        /// <summary>
        /// Plastic modulus of the section of a beam whose top and bottom are coped by the given depths: a tee or
        /// a web rectangle; the plastic neutral axis halves the area.
        /// </summary>
        public static double GetPlasticModulus(IBeam beam, double dTopCopeDepth, double dBottomCopeDepth, IPoint3d pt)
        {
            var s = ((ProfType)beam.getProfType()).Section;
            // the section as rectangles (width, bottom, top) measured from the bottom fibre
            var rects = new List<double[]>
            {
                new[] { s.B, 0.0, s.Tf },
                new[] { s.Tw, s.Tf, s.H - s.Tf },
                new[] { s.B, s.H - s.Tf, s.H }
            };
            double lo = Math.Max(0.0, dBottomCopeDepth), hi = s.H - Math.Max(0.0, dTopCopeDepth);
            var cut = new List<double[]>();
            foreach (var r in rects)
                cut.Add(new[] { r[0], Math.Max(r[1], lo), Math.Min(r[2], hi) });
            return GetPlasticModulusOfRectangles(cut);
        }

        /// <summary>
        /// Plastic modulus of a haunched I section: the beam (flange tf, web tw, height h, width b) with a haunch
        /// below it (flange tfh, web twh, depth hh, flange width bh).
        /// </summary>
        public static double GetSectionPlasticModulus4Haunch(double tf, double tw, double h, double b, double tfh, double twh, double hh, double bh)
        {
            var rects = new List<double[]>
            {
                new[] { bh, 0.0, tfh },
                new[] { twh, tfh, hh },
                new[] { b, hh, hh + tf },
                new[] { tw, hh + tf, hh + h - tf },
                new[] { b, hh + h - tf, hh + h }
            };
            return GetPlasticModulusOfRectangles(rects);
        }

        /// <summary>
        /// Plastic modulus of a section made of rectangles (width, bottom, top; those with no height left out): the
        /// first moments of the parts about the axis that halves the area.
        /// </summary>
        private static double GetPlasticModulusOfRectangles(List<double[]> rects)
        {
            var parts = rects.FindAll(r => r[2] > r[1]);
            double area = 0;
            foreach (var r in parts) area += r[0] * (r[2] - r[1]);
            double half = area / 2, acc = 0, yn = 0;
            foreach (var r in parts)
            {
                double a = r[0] * (r[2] - r[1]);
                if (acc + a >= half)
                {
                    yn = r[1] + (half - acc) / r[0];
                    break;
                }
                acc += a;
            }
            double w = 0;
            foreach (var r in parts)
            {
                double lo = r[1], hi = r[2];
                if (hi <= yn) w += r[0] * (hi - lo) * (yn - (lo + hi) / 2);
                else if (lo >= yn) w += r[0] * (hi - lo) * ((lo + hi) / 2 - yn);
                else w += r[0] * ((yn - lo) * (yn - lo) + (hi - yn) * (hi - yn)) / 2;
            }
            return w;
        }
    }
}

namespace JointDesignUtils.HtmlReport
{
    /// <summary>Placeholder of a namespace the sources import without using anything from it.</summary>
    internal static class NamespaceMarker
    {
    }
}
