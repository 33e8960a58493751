// Stand-in for the Advance Steel database access layer (Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess): the
// joint design tables (partial safety factors of EN 1993-1-8, weld correlation factors, imperfection factors, the
// alpha chart of EN 1993-1-8 Figure 6.11), bolt dimensions (ISO 4014 / ISO 4032 / ISO 7089) and the user interface
// strings that the reports read by id.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public enum eWeldNames
    {
        kCreatEPG93Weld1 = 101,
        kCreatGG = 102,
        kCreatEPGG = 103,
        kCreatDGDGWeld1 = 104,
        kSeSe_Web_ThroatThickness = 105,
        kSeSe_Top_ThroatThickness = 106,
        kSeSe_Bottom_ThroatThickness = 107
    }

    public enum eBoltNames
    {
        kCreatDGB1 = 101,
        kCreatEPGPB1 = 102,
        kCreatBGB1 = 103
    }

    public enum JointDesignTypeE
    {
        ShearPlate = 200,
        WeldOnMainWeb = 201,
        WeldOnSecondaryBeam = 202
    }

    /// <summary>Ids of user interface strings.</summary>
    public enum eASTProfiles
    {
        kTaperedTeeProfile = 130001,
        kTeeProfile = 96842
    }

    public enum StructuredProfilesUPS
    {
        kTypeOfProfileId = 130001
    }

    public enum DSPStructuredProfilesUPS
    {
        kNameId = 96842
    }

    public static class ASTREVIT
    {
        public enum ASTRINPUTUPS
        {
            kAsdUpsSteelJointAnchorBoltsTitle = 140001,
            kAsdUpsSteelJointBasicBoltsTitle,
            kAsdUpsSteelJointBoltsName,
            kAsdUpsSteelJointBoltsType,
            kAsdUpsSteelJointBoltsDiameter,
            kAsdUpsSteelJointBoltsNRows,
            kAsdUpsSteelJointBoltsN,
            kAsdUpsSteelJointBoltsGrade,
            kAsdUpsSteelJointBoltsAssembly,
            kAsdUpsSteelJointBoltsHoleDiameter,
            kAsdUpsSteelJointBoltsArea
        }
    }

    /// <summary>User interface strings by id.</summary>
    public class AstCrtlDb
    {
        private static readonly AstCrtlDb m_Instance = new AstCrtlDb();

        private static readonly Dictionary<int, string> m_Strings = new Dictionary<int, string>
        {
            { 130001, "Main part" },
            { 96842, "Part" },
            { 88047, "Beam" },
            { 71302, "Plate" },
            { 88136, "Load cases" },
            { 88140, "Settings" },
            { 88160, "Load cases, member 1" },
            { 88161, "Load cases, member 2" },
            { 88162, "Load cases, member 3" },
            { 140001, "Anchors" },
            { 140002, "Bolts" },
            { 140003, "Name" },
            { 140004, "Standard" },
            { 140005, "Diameter" },
            { 140006, "Rows" },
            { 140007, "Number" },
            { 140008, "Grade" },
            { 140009, "Assembly" },
            { 140010, "Hole clearance" },
            { 140011, "Tensile stress area" }
        };

        public static AstCrtlDb Instance { get { return m_Instance; } }

        public string readUPS_PRP(int nId)
        {
            string s;
            return m_Strings.TryGetValue(nId, out s) ? s : "#" + nId.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Bolt dimensions: head height k, nut height m and washer thickness h; widths across flats s.</summary>
    public class AstorBase
    {
        private static readonly AstorBase m_Instance = new AstorBase();

        // d: head k (ISO 4014), nut m (ISO 4032), washer h (ISO 7089), width across flats s
        private static readonly Dictionary<int, double[]> m_Dims = new Dictionary<int, double[]>
        {
            { 12, new[] { 7.5, 10.8, 2.5, 18.0 } },
            { 16, new[] { 10.0, 14.8, 3.0, 24.0 } },
            { 20, new[] { 12.5, 18.0, 3.0, 30.0 } },
            { 22, new[] { 14.0, 19.4, 3.0, 34.0 } },
            { 24, new[] { 15.0, 21.5, 4.0, 36.0 } },
            { 27, new[] { 17.0, 23.8, 4.0, 41.0 } },
            { 30, new[] { 18.7, 25.6, 4.0, 46.0 } },
            { 36, new[] { 22.5, 31.0, 5.0, 55.0 } }
        };

        public static AstorBase Instance { get { return m_Instance; } }

        private static double[] Dims(double dDiameter)
        {
            double[] d;
            if (m_Dims.TryGetValue((int)Math.Round(dDiameter), out d)) return d;
            return new[] { 0.625 * dDiameter, 0.9 * dDiameter, 0.15 * dDiameter, 1.5 * dDiameter };
        }

        public void getBoltThicknesses(string sStandard, string sGrade, string sAssembly, double dDiameter,
            out double dWasherThickness, out double dNutThickness, out double dHeadThickness)
        {
            var d = Dims(dDiameter);
            dHeadThickness = d[0];
            dNutThickness = d[1];
            dWasherThickness = d[2];
        }

        public double getBoltHeadWidth(string sStandard, string sGrade, double dDiameter)
        {
            return Dims(dDiameter)[3];
        }

        public double getNutHeadWidth(string sStandard, string sGrade, double dDiameter)
        {
            return Dims(dDiameter)[3];
        }
    }

    /// <summary>The joint design tables.</summary>
    public class AstorJointsCalculation
    {
        public enum AstorWeldTypes
        {
            kAstorJointAdditionalWeld1Flange_Rafter = 301,
            kAstorJointAdditionalWeld2Web_Rafter = 302
        }

        private static readonly AstorJointsCalculation m_Instance = new AstorJointsCalculation();

        public static AstorJointsCalculation Instance { get { return m_Instance; } }

        /// <summary>Partial safety factors recommended by EN 1993-1-8, Table 2.1 and EN 1993-1-1, 6.1.</summary>
        public double getPartialSafetyFactors(string sName)
        {
            switch (sName)
            {
                case "gammaM0": return 1.0;
                case "gammaM1": return 1.0;
                case "gammaM2": return 1.25;
                case "gammaM3": return 1.25;
                case "gammaM3ser": return 1.1;
                case "gammaMb": return 1.25;
                case "gammaMw": return 1.25;
                case "gammaMp": return 1.25;
                case "gammaC": return 1.5;
            }
            throw new ArgumentException("unknown partial safety factor: " + sName);
        }

        /// <summary>Correlation factor beta_w of fillet welds (EN 1993-1-8, Table 4.1).</summary>
        public double getFilletWeldCorrelationFactorBeta(string sMaterial)
        {
            string s = (sMaterial ?? "").Trim().ToUpperInvariant();
            if (s.StartsWith("S235")) return 0.8;
            if (s.StartsWith("S275")) return 0.85;
            if (s.StartsWith("S355")) return 0.9;
            return 1.0;
        }

        /// <summary>Imperfection factor of a buckling curve (EN 1993-1-1, Table 6.1).</summary>
        public double getImperfectionFactorAlpha(string sCurve)
        {
            switch ((sCurve ?? "").Trim().ToLowerInvariant())
            {
                case "a0": return 0.13;
                case "a": return 0.21;
                case "b": return 0.34;
                case "c": return 0.49;
                case "d": return 0.76;
            }
            throw new ArgumentException("unknown buckling curve: " + sCurve);
        }

        /// <summary>
        /// Nominal yield strength fyb of a bolt grade (EN 1993-1-8, Table 3.1) in N/mm², as the callers' αbc = 0.44 - 0.0003 fyb
        /// (EN 1993-1-8, 6.2.2 (7)) takes it.
        /// </summary>
        public double getBoltsYieldStrength(string sGrade, string sStandard)
        {
            return JointDesignUtils.Utils.BoltGrade(sGrade)[0] * 1000.0;
        }

        /// <summary>
        /// The factor alpha of EN 1993-1-8 Figure 6.11 for lambda1 = m1/(m1+e) and lambda2 = m2/(m1+e): the curve of
        /// alpha runs vertically at lambda1,lim = 1.25/(alpha - 2.75) down to lambda2,lim = alpha lambda1,lim / 2 and
        /// above that follows lambda2 = lambda2,lim (lambda1,lim/lambda1)^(0.185 alpha^1.785); alpha is that of the
        /// curve through the point, between 4.45 and 8.
        /// </summary>
        public double getAlpha(double dLambda1, double dLambda2)
        {
            Func<double, bool> inside = a =>
            {
                double l1lim = 1.25 / (a - 2.75), l2lim = a * l1lim / 2.0;
                if (dLambda1 >= l1lim) return false;
                double l2 = l2lim * Math.Pow(l1lim / dLambda1, 0.185 * Math.Pow(a, 1.785));
                return dLambda2 < l2;
            };
            double lo = 4.45, hi = 8.0;
            if (inside(hi)) return hi;
            if (!inside(lo)) return lo;
            for (int i = 0; i < 60; i++)
            {
                double m = (lo + hi) / 2;
                if (inside(m)) lo = m; else hi = m;
            }
            return (lo + hi) / 2;
        }

        private static readonly Dictionary<int, string> m_WeldNames = new Dictionary<int, string>
        {
            { 1, "Weld of the column web" }, { 2, "Weld of the column top flange" }, { 3, "Weld of the column bottom flange" },
            { 4, "Weld of the column flanges" }, { 5, "Weld of the column web" },
            { 6, "Weld of the angles on the main member" }, { 7, "Weld of the angles on the secondary beam" },
            { 8, "Weld of bracing {0} on the gusset" }, { 9, "Weld of the gusset on the main member" },
            { 10, "Weld of the gusset on the end plate" }, { 11, "Weld of the gusset on the top and bottom" },
            { 12, "Weld of the angles on the secondary beams" }, { 13, "Weld of the beam flanges on the end plate" },
            { 14, "Weld of the beam web on the end plate" }, { 23, "Weld of the tube on the base plate" },
            { 24, "Weld of the beam flanges on the end plate" }, { 25, "Weld of the beam web on the end plate" },
            { 27, "Weld of the haunch web on the beam flange" }, { 29, "Weld of the haunch web on the end plate" },
            { 31, "Weld of the haunch flange on the end plate" }, { 33, "Weld of the haunch web on the haunch flange" },
            { (int)eWeldNames.kCreatEPG93Weld1, "Weld of the gusset on the end plate" },
            { (int)eWeldNames.kCreatGG, "Weld of the gusset on the column" },
            { (int)eWeldNames.kCreatEPGG, "Weld of the gusset on the end plate" },
            { (int)eWeldNames.kCreatDGDGWeld1, "Weld of the bracing on the gusset" },
            { (int)eWeldNames.kSeSe_Web_ThroatThickness, "Weld of the end plate on the web" },
            { (int)eWeldNames.kSeSe_Top_ThroatThickness, "Weld of the end plate on the top flange" },
            { (int)eWeldNames.kSeSe_Bottom_ThroatThickness, "Weld of the end plate on the bottom flange" },
            { (int)JointDesignTypeE.WeldOnMainWeb, "Weld of the plate on the main member" },
            { (int)JointDesignTypeE.WeldOnSecondaryBeam, "Weld of the plate on the secondary beam" },
            { (int)AstorWeldTypes.kAstorJointAdditionalWeld1Flange_Rafter, "Weld of the rafter flanges" },
            { (int)AstorWeldTypes.kAstorJointAdditionalWeld2Web_Rafter, "Weld of the rafter web" }
        };

        /// <summary>The interface name of a weld, by its id.</summary>
        public string getWeldName(int nId)
        {
            string sName;
            return m_WeldNames.TryGetValue(nId, out sName) ? sName : "Weld";
        }

        public string getWeldName(eWeldNames id)
        {
            return getWeldName((int)id);
        }

        private static readonly Dictionary<int, string> m_BoltNames = new Dictionary<int, string>
        {
            { 1, "Bolts of the end plate" }, { 2, "Anchor bolts" }, { 3, "Bolts on the main member" },
            { 4, "Bolts on the secondary beam" }, { 5, "Bolts of the first bracing" }, { 6, "Bolts of the second bracing" },
            { 7, "Bolts of the end plate on the column" }, { 8, "Bolts of the gusset on the column" },
            { 9, "Bolts through the main web" }, { 10, "Bolts on the first secondary beam" },
            { 11, "Bolts on the second secondary beam" }, { 13, "Bolts of the third bracing" },
            { 14, "Web plate bolts, first beam" }, { 15, "Web plate bolts, second beam" },
            { 16, "Upper flange plate bolts, first beam" }, { 17, "Upper flange plate bolts, second beam" },
            { 18, "Lower flange plate bolts, first beam" }, { 19, "Lower flange plate bolts, second beam" },
            { (int)JointDesignTypeE.ShearPlate, "Bolts of the shear plate" },
            { (int)eBoltNames.kCreatDGB1, "Bolts of the bracing on the gusset" },
            { (int)eBoltNames.kCreatEPGPB1, "Bolts of the end plate" },
            { (int)eBoltNames.kCreatBGB1, "Bolts of the gusset on the column" }
        };

        /// <summary>The interface name of a group of bolts, by its id.</summary>
        public string getBoltName(int nId)
        {
            string sName;
            return m_BoltNames.TryGetValue(nId, out sName) ? sName : "Bolts";
        }

        public string getBoltName(eBoltNames id)
        {
            return getBoltName((int)id);
        }
    }
}
