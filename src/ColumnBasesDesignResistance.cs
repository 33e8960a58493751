/*
 * Checks a column base plate joint for a bending moment dM, an axial force dN and a shear dV, and
 * writes every step to a report while OR-ing each check result into one CheckState. CheckBeam
 * first finds the concrete bearing resistance under the column: an annulus or disk for hollow tube
 * sections, or flange and web strips otherwise. It then derives the eccentricity e = M/N and calls
 * computeDistBoltToColumnAxis, which splits bolts into two sides and fills m_ColumnCheck. Next,
 * computeLeverArms reads m_ColumnCheck, picks design case 1, 2, 31 or 32 and stores the lever arms
 * that CheckBeam uses for side resistances, the moment resistance MjRd and finally the shear
 * check. Callers set bolt count, concrete class, per-bolt force arrays, offsets and ShearForce
 * through the properties before calling CheckBeam, and read MjRd, E and CaseDesignResistance
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.ApplicationInterface;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Lib;

using JointDesignUtils;

using AstDocReport;
using System.Collections;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the geometry, material and bolt inputs for one base plate check, plus the intermediate
    /// results that the three main steps of CheckBeam pass to each other through fields.
    /// </summary>
    class ColumnBasesDesignResistance
    {
        /// <summary>
        /// Per-side bolt data built by computeDistBoltToColumnAxis and read by computeLeverArms.
        /// The left arrays hold rows whose cumulative distance lies beyond the reference axis,
        /// sorted by descending distance. The right arrays hold rows short of the axis, sorted by
        /// ascending distance. Entries pair with each other by index.
        /// </summary>
        public struct ColumnCheckData
        {
            /// <summary>
            /// Equals the length of dZi_Right, assigned at the end of computeDistBoltToColumnAxis.
            /// </summary>
            public int nNoOfRightTensionedBolts;
            /// <summary>
            /// Equals the length of dZi_Left; computeLeverArms loops over the left arrays by their
            /// own lengths instead.
            /// </summary>
            public int nNoOfLeftTensionedBolts;
            public double[] dZi_Left;  //!< Array of distances from the left flange plate of bolts in tension
            public double[] dZi_Right;  //!< Array of distances from the right flange plate of bolts in tension
            /// <summary>
            /// Re-sorted ascending after filling, so the smallest resistance pairs with the largest
            /// left distance in dZi_Left.
            /// </summary>
            public double[] dFtrRd_left;    //!< Array of bolts forces in tension
            /// <summary>
            /// Also re-sorted ascending; because dZi_Right is ascending too, the smallest
            /// resistance pairs with the nearest right bolt.
            /// </summary>
            public double[] dFtrRd_right;   //!< Array of bolts forces in tension
            /// <summary>
            /// Filled from the sorted FtrEd values and not re-sorted, so it keeps descending order
            /// and pairs with dZi_Left only by position.
            /// </summary>
            public double[] dFtrEd_left;  //!< Array of applied forces in bolts from the left
            public double[] dFtrEd_right; //!< Array of applied forces in bolts from the right
        };

        EC3Joints m_EC3Joint;
        JointDesignUtils.UnitFormattableString m_UnitFormattableString;
        JointDesignReport m_Report;
        ProfileData m_ColumnProfData;
        /// <summary>
        /// Supplies IntermedDistRows and IntermedDistCols, the spacings used for bolt distances and
        /// tension lever arms; the constructor sizes m_nBoltsIndex from the row spacings.
        /// </summary>
        RectangularBoltPattern m_BoltPattern;
        PlateData m_PlateData;
        eLoadDirection m_LoadDirection;
        /// <summary>
        /// Public so callers can inspect the per-side bolt split after CheckBeam has run
        /// computeDistBoltToColumnAxis.
        /// </summary>
        public ColumnCheckData m_ColumnCheck;
        /// <summary>
        /// Source of stiffener data for ComputeAvc; built in the constructor and replaceable
        /// through the StiffenerInspector property.
        /// </summary>
        StiffenersStrengthCheck m_StiffenerInspector;

        int m_nNumberOfBolts;
        int m_nNoOfTensionedBolts;
        /// <summary>
        /// Defaults to 2; a value of 1 switches the effective flange width and the web strip length
        /// to formulas based on m_dColumnOffset[0].
        /// </summary>
        int m_nNumberOfFlanges;
        /// <summary>
        /// Starts at 0 and is set to 1, 2, 31 or 32 by computeLeverArms only when that case's
        /// conditions hold; otherwise it keeps its previous value, which decides which resistance
        /// blocks CheckBeam runs.
        /// </summary>
        int m_nCaseDesignResistance;
        /// <summary>
        /// Friction coefficient that multiplies the compressive axial force in the shear check; the
        /// default is 0.2 and it can be changed only through the write-only
        /// FrictionCoefficientGLayer.
        /// </summary>
        double m_dFrictionCoeff_Cfd;
        double m_dGammaMO;
        /// <summary>
        /// Per-bolt shear resistance, set through ShearForce and multiplied by the bolt count in
        /// ComputeColumnBasePlateInShear.
        /// </summary>
        double dF_vbRd;
        double m_dFlangeWeldThickness;
        /// <summary>
        /// Effective bearing width of one flange; the property can set it, but CheckBeam overwrites
        /// it in the non-tube branch before use.
        /// </summary>
        double m_dBeffFlange;
        double m_dLeffFlange;
        /// <summary>
        /// Copy of the moment resistance from the last CheckBeam run that got past the bolt-count
        /// test; it stays 0 when no case matched.
        /// </summary>
        double m_dMjRd;
        /// <summary>
        /// Eccentricity dM*1000/dN from CheckBeam; computeLeverArms compares it against the lever
        /// arms to choose the case.
        /// </summary>
        double m_dE;
        /// <summary>
        /// Per-bolt tension resistances; computeDistBoltToColumnAxis sorts them descending and
        /// drops the last element in place, and CheckBeam sums what remains.
        /// </summary>
        double[] m_dFtrEpRd;
        /// <summary>
        /// Applied per-bolt forces; treated like m_dFtrEpRd, so each CheckBeam call shortens this
        /// array by one element.
        /// </summary>
        double[] m_dFtrEd;
        /// <summary>
        /// Index 1 holds the left tension lever arm and index 0 the right one, written at the end
        /// of computeLeverArms.
        /// </summary>
        double[] m_dLeverArmBothTension;
        double[] m_dLeverArmBothCompression;
        /// <summary>
        /// Index 0 shifts the reference axis and enters the one-flange formulas; index 1 enters the
        /// tension lever arm formulas in computeLeverArms.
        /// </summary>
        double[] m_dColumnOffset;
        /// <summary>
        /// Concrete class name passed to getDesignBearingStrength to obtain the bearing strength
        /// used for fj.
        /// </summary>
        string m_sConcreteClass;

        public double[] LeverArmBothCompression
        {
            get { return m_dLeverArmBothCompression; }
            set { m_dLeverArmBothCompression = value; }
        }

        public double[] LeverArmBothTension
        {
            get { return m_dLeverArmBothTension; }
            set { m_dLeverArmBothTension = value; }
        }

        /// <summary>
        /// Maps to dF_vbRd, the per-bolt shear resistance, rather than to an applied force.
        /// </summary>
        public double ShearForce
        {
            get { return dF_vbRd; }
            set { dF_vbRd = value; }
        }

        public double[] DesignTensionResistance
        {
            get { return m_dFtrEpRd; }
            set { m_dFtrEpRd = value; }
        }

        public int NumberOfBolts
        {
            get { return m_nNumberOfBolts; }
            set { m_nNumberOfBolts = value; }
        }

        public string ConcreteClass
        {
            get { return m_sConcreteClass; }
            set { m_sConcreteClass = value; }
        }

        public double FlangeWeldThickness
        {
            get { return m_dFlangeWeldThickness; }
            set { m_dFlangeWeldThickness = value; }
        }

        public double[] ColumnOffset
        {
            get { return m_dColumnOffset; }
            set { m_dColumnOffset = value; }
        }

        public eLoadDirection LoadDirection
        {
            get { return m_LoadDirection; }
            set { m_LoadDirection = value; }
        }

        public StiffenersStrengthCheck StiffenerInspector
        {
            get { return m_StiffenerInspector; }
            set { m_StiffenerInspector = value; }
        }

        public int NoOfTensionedBolts
        {
            get { return m_nNoOfTensionedBolts; }
            set { m_nNoOfTensionedBolts = value; }
        }

        public double[] FtrEd
        {
            get { return m_dFtrEd; }
            set { m_dFtrEd = value; }
        }

        public double BeffFlange
        {
            get { return m_dBeffFlange; }
            set { m_dBeffFlange = value; }
        }

        public double LeffFlange
        {
            get { return m_dLeffFlange; }
            set { m_dLeffFlange = value; }
        }

        public double MjRd
        {
            get { return m_dMjRd; }
            set { m_dMjRd = value; }
        }

        public int CaseDesignResistance
        {
            get { return m_nCaseDesignResistance; }
            set { m_nCaseDesignResistance = value; }
        }

        public int NumberOfFlanges
        {
            get { return m_nNumberOfFlanges; }
            set { m_nNumberOfFlanges = value; }
        }

        private int[] m_nBoltsIndex;
        /// <summary>
        /// Number of bolts in each row; computeDistBoltToColumnAxis repeats each row distance that
        /// many times, so the index must match IntermedDistRows.
        /// </summary>
        public int[] BoltsIndex
        {
            get { return m_nBoltsIndex; }
            set { m_nBoltsIndex = value; }
        }

        /// <summary>
        /// Write-only; it replaces the default 0.2 used in the shear check.
        /// </summary>
        public double FrictionCoefficientGLayer
        {
            set { m_dFrictionCoeff_Cfd = value; }
        }

        /// <summary>
        /// Read-only; valid only after CheckBeam has computed the eccentricity.
        /// </summary>
        public double E
        {
            get { return m_dE; }
        }

        /// <summary>
        /// Stores the inputs and sets the defaults that CheckBeam relies on: a 4 mm flange weld,
        /// two-element arrays, load parallel with the web, friction 0.2, one bolt per row, gammaM0
        /// from the partial safety factors, a stiffener checker for the column material, and two
        /// flanges.
        /// </summary>
        public ColumnBasesDesignResistance(EC3Joints _EC3Joint, JointDesignUtils.UnitsManager UM, JointDesignReport Report,
                                           ProfileData _ColumnProfData, RectangularBoltPattern pattern, PlateData _PlateData)
        {
            m_EC3Joint = _EC3Joint;
            m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(UM);
            m_Report = Report;
            m_ColumnProfData = _ColumnProfData;
            m_BoltPattern = pattern;
            m_PlateData = _PlateData;

            this.m_dFlangeWeldThickness = 4.0; // in mm
            // Two-element arrays, with index 0 for the right side and index 1 for the left side or
            // the second offset; the properties may replace them.
            this.m_dLeverArmBothCompression = new double[2];
            m_dLeverArmBothTension = new double[2];
            m_dFtrEpRd = new double[2];
            m_dColumnOffset = new double[2];
            m_dFtrEd = new double[2];

            m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_ColumnCheck = new ColumnCheckData();
            m_dFrictionCoeff_Cfd = 0.2;

            //rows layout
            this.m_nBoltsIndex = new int[m_BoltPattern.IntermedDistRows.Length];
            // ArrayList.Repeat(1, n) yields n ones, replacing the array allocated just above, so
            // every row counts as a single bolt until BoltsIndex is set.
            m_nBoltsIndex = (int[])ArrayList.Repeat(1, m_BoltPattern.IntermedDistRows.Length).ToArray(typeof(int)); //all bolts are percieved as in different level

            // Read once here; every resistance in CheckBeam and ComputeAvc-based formulas divides
            // by this value.
            m_dGammaMO = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

            m_StiffenerInspector = new StiffenersStrengthCheck(_EC3Joint, UM, Report, DesignSystem.DesignSystem_SI, m_ColumnProfData.Material);
            m_nNumberOfFlanges = 2;
        } //ColumnBasesDesignResistance

        /// <summary>
        /// Runs the full check and returns the OR of every inequality result. The order matters:
        /// the bearing resistance comes first, then e, then the bolt split (which mutates m_dFtrEd
        /// and m_dFtrEpRd), then the lever arms and case, then the side resistances, the case
        /// formula and shear. If m_nNumberOfBolts is 0, the method returns after the bearing check.
        /// </summary>
        public CheckState CheckBeam(double dM, double dN, double dV)
        {
            CheckState state = CheckState.eVerificationIsMet;

            // Section shapes "O", "D" and "R" select the annular bearing area and the resistance
            // formulas without the reduction factor further down.
            bool hollowSection = false;

            if ("O" == m_ColumnProfData.SectionShape || "D" == m_ColumnProfData.SectionShape
                || "R" == m_ColumnProfData.SectionShape)
                hollowSection = true;

            m_Report.AddChapter(Prompts.Instance["JCheck_ResistanceColumnBasePlate"]);

            double dWely = 0;
            double dWelz = 0;
            double dWpl = 0;

            // Despite its name, dWely receives the plastic modulus, and it feeds Mprd.
            dWely = m_ColumnProfData.SectionPlasticModulus;

            // With iMoment fixed at 1, the first branch applies, giving Mprd =
            // SectionPlasticModulus × Fy / gammaM0; for example 500000 × 235 / 1.0 = 117500000.
            int iMoment = 1;
            double Mprd = 1;
            if (iMoment == 1 || iMoment == 2)
                Mprd = (dWely * m_ColumnProfData.Material.Fy) / m_dGammaMO;
            else if (iMoment == 3)
                Mprd = (dWelz * m_ColumnProfData.Material.Fy) / m_dGammaMO;
            else
                Mprd = (dWpl * m_ColumnProfData.Material.Fy) / m_dGammaMO;

            m_Report.AddSection(Prompts.Instance["JCheck_ColumnBasePlate"]);

            m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions"]);

            //FRc,conc
            if ((dN > 0.0) || JointDesignUtils.Utils.Equals(dN, 0.0))
            {
                // A zero or tensile axial force leaves the concrete unloaded, so only a warning is
                // reported; a negative dN is compression and goes on to the formulas below.
                m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnBP_WarningMessage"], ParagraphStatus.PS_VERIFICATION_WARNING);
                m_Report.AddParagraph("");
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnBasePlate_Condition"]);
                // Records the strict condition dN < 0 in the state, even though this branch runs
                // only when it already holds.
                state |= m_Report.StrictInequality("Inequality_Force2", dN, 0.0);

                m_Report.AddParagraph("");
                m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnBasePlate_Formula"]);

                bool bConcreteInCompression = false;
                // For tube base plates with a hollow section, only the concrete-in-compression
                // formula text is printed; other joints print the extended formulas instead.
                if (m_EC3Joint == EC3Joints.TubeBasePlate)
                {
                    if ("O" == m_ColumnProfData.SectionShape || "D" == m_ColumnProfData.SectionShape
                        || "R" == m_ColumnProfData.SectionShape)
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteInCompressionFormula"]);
                        bConcreteInCompression = true;
                    }
                }

                if (!bConcreteInCompression)
                {
                    // The split count, 2 for tube plates and 1 otherwise, only fills placeholders
                    // in the report text.
                    int nNumberMomentSplit = (m_EC3Joint == EC3Joints.TubeBasePlate ? 2 : 1);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnBasePlate_Formula_Extended"], nNumberMomentSplit));
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnBasePlate_Formula2_Extended"], nNumberMomentSplit));
                }
            }

            double dBetaj = 1.0; //jc

            double dGamaC = 1.5;
            double dFck = 0;
            double dFRcd = 0;
            // dC is the design bearing strength for the concrete class; dFck is filled as an out
            // value but not used afterwards.
            double dC = ASDefaultsProvider.Instance.getDesignBearingStrength(m_sConcreteClass, out dFck);
            // Worked value: dC = 30 gives dFj = 30 / 1.5 = 20 and fj = 13.33, which becomes 20
            // after the ×1.5 for BasePlate and BasePlateCut joints.
            double dFj = (dBetaj * (dC)) / dGamaC;
            double fj = (2 * dFj) / 3;
            if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
                fj *= 1.5;

            double FRc = fj * m_dBeffFlange * m_dLeffFlange;
            // Defaults to the section area; only the tube-and-hollow branch replaces it with the
            // bearing area, and the compressive-resistance report prints it.
            double Ab = m_ColumnProfData.SectionalArea;

            if (m_EC3Joint == EC3Joints.TubeBasePlate && hollowSection)
            {
                // c_1 is the bearing width beyond the section edge: t × sqrt(1000·fy /
                // (3·fj·gammaM0)). For example, if the ratio under the root is 4, then c_1 = 2t.
                // It is capped at half of the plate overhang (L − H)/2.
                double c_1 = m_PlateData.Thick * Math.Pow((1000 * m_PlateData.Material.Fy) / (3 * fj * m_dGammaMO), 0.5);
                if (c_1 > (m_PlateData.L - m_ColumnProfData.H) / 2)
                    c_1 = (m_PlateData.L - m_ColumnProfData.H) / 2;

                // While c_1 stays inside the inner radius W/2 − tf, the bearing area is a ring;
                // otherwise it is the full disk. For example, W = 200, tf = 10 and c = 30 give
                // π(130² − 60²) = π·13300 ≈ 41783.
                if (c_1 < m_ColumnProfData.W / 2 - m_ColumnProfData.tf)
                    Ab = Math.PI * (Math.Pow(m_ColumnProfData.W / 2 + c_1, 2) - Math.Pow(m_ColumnProfData.W / 2 - m_ColumnProfData.tf - c_1, 2));
                else
                    Ab = Math.PI * Math.Pow(m_ColumnProfData.W / 2 + c_1, 2);

                // In this branch, FRc and dFRcd are both fj·Ab/1000, and the inequality compares
                // |dN| with dFRcd directly.
                FRc = fj * Ab / 1000;

                dFRcd = FRc;

                if (dN < 0 && !JointDesignUtils.Utils.Equals(dN, 0.0))
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteInCompressionFormulaVals"], Math.Abs(dN), fj / 1000, Ab), ParagraphStatus.NormalStandard);
                    state |= m_Report.Inequality("Inequality_Force", Math.Abs(dN), dFRcd);
                }
            }
            else
            {
                // The same bearing width c as in the tube branch, here used to size the flange and
                // web bearing strips.
                double c = m_PlateData.Thick * Math.Pow((1000 * m_PlateData.Material.Fy) / (3 * fj * m_dGammaMO), 0.5);
                // When c overruns the plate overhang, the strip is cut at the plate edge. With one
                // flange, the width depends on m_dColumnOffset[0]; with two flanges, it is
                // overhang + c + tf. Otherwise it is the full 2c + tf.
                if (c > (m_PlateData.L - m_ColumnProfData.H) / 2)
                {
                    if (m_nNumberOfFlanges != 2)
                    {
                        if (m_dColumnOffset[0] > c)
                            m_dBeffFlange = (2 * c) + m_ColumnProfData.tf;
                        else
                            m_dBeffFlange = m_dColumnOffset[0] + c + m_ColumnProfData.tf;
                    }
                    else
                        m_dBeffFlange = (m_PlateData.L - m_ColumnProfData.H) / 2 + c + m_ColumnProfData.tf;
                }
                else
                    m_dBeffFlange = (2 * c) + m_ColumnProfData.tf;

                // The length is capped at the plate width, since 2·(Wp − Wc)/2 + Wc equals Wp. For
                // example, Wc = 200, Wp = 300: c = 40 gives 280 and c = 60 gives 300.
                if (c > (m_PlateData.W - m_ColumnProfData.W) / 2)
                    m_dLeffFlange = 2 * (m_PlateData.W - m_ColumnProfData.W) / 2 + m_ColumnProfData.W;
                else
                    m_dLeffFlange = (2 * c) + m_ColumnProfData.W;

                double dFRcFlange = fj * m_dBeffFlange * m_dLeffFlange;
                FRc = dFRcFlange / 1000;
                // c is reused as the half-width of the web strip: c_w1 = 2c + tw.
                double tstiff = c;
                double c_w1 = 2 * tstiff + m_ColumnProfData.tw;
                double c_c1 = 0.0;
                // The web strip length is the clear length between the flange bearing areas: with
                // one flange it runs from the offset flange to the plate end, otherwise it is H
                // minus both flange thicknesses and both strip widths.
                if (m_nNumberOfFlanges == 1)
                    c_c1 = (m_PlateData.L - m_dColumnOffset[0] - m_ColumnProfData.tf - tstiff);
                else
                    c_c1 = (m_ColumnProfData.H - (m_ColumnProfData.tf + m_ColumnProfData.tfb) - 2 * tstiff);

                // Built from dFj by the same steps as fj, including the ×1.5 for BasePlate and
                // BasePlateCut, so it equals fj.
                double dBetaj_w1 = 2 * dFj / 3;
                if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
                    dBetaj_w1 *= 1.5;

                double fj_w1 = dBetaj_w1 * c_w1 * c_c1;
                int nWebIndex = (m_EC3Joint == EC3Joints.TubeBasePlate ? 2 : 1);

                // Total bearing = flanges × flange force + webs × web force, with two webs for
                // tube plates. For example, 2 × 600000 + 1 × 200000 = 1400000, compared as 1400
                // after dividing by 1000.
                dFRcd = m_nNumberOfFlanges * dFRcFlange + nWebIndex * fj_w1;
                if (dN < 0 && !JointDesignUtils.Utils.Equals(dN, 0.0))
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnBasePlateConditions_Formula_Vals"],
                                Math.Abs(dN), m_nNumberOfFlanges, fj / 1000, m_dBeffFlange, m_dLeffFlange, nWebIndex, dBetaj_w1 / 1000, c_w1, c_c1), ParagraphStatus.NormalStandard);
                    state |= m_Report.Inequality("Inequality_Force", Math.Abs(dN), dFRcd / 1000);
                }
            }

            // Only 0/0 gives NaN and falls back to dFRcd/Mprd; a nonzero moment over zero force
            // gives infinity, which is kept.
            m_dE = dM * 1000 / dN;
            if (double.IsNaN(m_dE))
                m_dE = dFRcd / Mprd;

            // With no bolts, the lever arms, moment resistance and shear checks are all skipped,
            // and m_dMjRd keeps its earlier value.
            if (m_nNumberOfBolts == 0)
                return state;

            //calculate columnOffset, bolts distance from(LEFT) flange plate
            computeDistBoltToColumnAxis(dN);
            // The four base plate joint kinds get the base plate heading; any other joint kind
            // gets the end plate heading.
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_BasePlate"]);
            else
                m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_EndPlate"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], m_dE), ParagraphStatus.NormalStandard);

            // Must follow computeDistBoltToColumnAxis, because it reads the m_ColumnCheck arrays
            // filled there; it also sets m_nCaseDesignResistance, which every block below depends
            // on.
            computeLeverArms(dM, dN, dV);

            // The lever arm arrays store the right side at index 0 and the left side at index 1.
            double lc_left = m_dLeverArmBothCompression[1];
            double lc_right = m_dLeverArmBothCompression[0];
            double lt_left = m_dLeverArmBothTension[1];
            double lt_right = m_dLeverArmBothTension[0];

            //shear resistance
            //Avc calculation
            double dWeldLength = 2.0 * Math.Sqrt(2.0) * m_dFlangeWeldThickness + 5 * (m_ColumnProfData.tf + m_ColumnProfData.R);
            // The weld length just above is 2√2·a + 5(tf + R); for example, a = 4, tf = 10, R = 12
            // gives 11.3 + 110 = 121.3. avc is the shear area plus any stiffener area.
            double avc = ComputeAvc();

            //determine beta for CWorb
            double t_p = m_ColumnProfData.tw;
            //calculate ne
            double ne = 1 / (Math.Sqrt(1.0 + 1.3 * Math.Pow(dWeldLength * t_p / avc, 2.0)));
            double dFcWrd = ne * dWeldLength * t_p * m_ColumnProfData.Material.Fy / m_dGammaMO;

            double dFt_wc = 0.0;
            double dFtfd_left = 0.0;
            double dFtfd_right = 0.0;

            // Sums the tension resistances left after computeDistBoltToColumnAxis has dropped the
            // smallest one.
            for (int i = 0; i < m_dFtrEpRd.Length; ++i)
                dFt_wc += m_dFtrEpRd[i];

            //compute dFt_wcz for case2: tension+bending
            if (2 == m_nCaseDesignResistance || 31 == m_nCaseDesignResistance)
            {
                // Cases 2 and 31 put the left side in tension: its resistance is the smaller of
                // the web (or tube wall) resistance and the total bolt tension resistance dFt_wc.
                m_Report.AddSection(Prompts.Instance["JCheck_DesignResistanceLeftSide"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && hollowSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSideCircularBeam_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSideCircularBeam_Formula_Extended"]);
                    // For hollow tube sections, the wall resistance is avc·fy/gammaM0, with no ne
                    // reduction and no weld length.
                    double dFcWrdBeam = avc * m_ColumnProfData.Material.Fy / m_dGammaMO;
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSideCircularBeam_Formula_Extended_Vals"],
                                    avc, m_ColumnProfData.Material.Fy, m_dGammaMO, dFt_wc), ParagraphStatus.NormalStandard);

                    dFtfd_left = Math.Min(dFcWrdBeam, dFt_wc);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals2"],
                                    dFcWrdBeam, dFt_wc), ParagraphStatus.NormalStandard);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals3"], dFtfd_left), ParagraphStatus.NormalStandard);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals"],
                                    ne, dWeldLength, t_p, m_ColumnProfData.Material.Fy, m_dGammaMO, dFt_wc), ParagraphStatus.NormalStandard);

                    // For example, dFcWrd = 300 and dFt_wc = 250 give 250, so the bolts govern.
                    dFtfd_left = Math.Min(dFcWrd, dFt_wc);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals2"],
                                    dFcWrd, dFt_wc), ParagraphStatus.NormalStandard);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals3"], dFtfd_left), ParagraphStatus.NormalStandard);
                }
            }

            // Cases 2 and 32 put the right side in tension; the formulas match the left side, so
            // both sides get the same value when both run.
            if (2 == m_nCaseDesignResistance || 32 == m_nCaseDesignResistance)
            {
                //right     
                m_Report.AddSection(Prompts.Instance["JCheck_DesignResistanceRightSide"]);

                if (m_EC3Joint == EC3Joints.TubeBasePlate && hollowSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSideCircularBeam_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSideCircularBeam_Formula_Extended"]);
                    // Same wall resistance as on the left side, avc·fy/gammaM0.
                    double dFcWrdBeam = avc * m_ColumnProfData.Material.Fy / m_dGammaMO;
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSideCircularBeam_Formula_Extended_Vals"],
                                    avc, m_ColumnProfData.Material.Fy, m_dGammaMO, dFt_wc), ParagraphStatus.NormalStandard);

                    dFtfd_right = Math.Min(dFcWrdBeam, dFt_wc);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals2"],
                                    dFcWrdBeam, dFt_wc), ParagraphStatus.NormalStandard);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals3"], dFtfd_right), ParagraphStatus.NormalStandard);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals"],
                                    ne, dWeldLength, t_p, m_ColumnProfData.Material.Fy, m_dGammaMO, dFt_wc), ParagraphStatus.NormalStandard);

                    dFtfd_right = Math.Min(dFcWrd, dFt_wc);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals2"],
                                    dFcWrd, dFt_wc), ParagraphStatus.NormalStandard);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals3"], dFtfd_right), ParagraphStatus.NormalStandard);
                }
            }

            // Sides not in compression keep 0 here, and the case formulas below use only the side
            // resistances their case sets.
            double dFcfd_left = 0;
            double dFcfd_right = 0;

            // Cases 1 and 32 load the left side in compression.
            if (1 == m_nCaseDesignResistance || 32 == m_nCaseDesignResistance) //compression
            {
                double H = m_ColumnProfData.H;
                bool b = false;
                // When the plate is shorter than the section depth, the plate length replaces H
                // and the flange thickness is no longer subtracted from the lever arm.
                if (m_PlateData.L < H)
                { H = m_PlateData.L; b = true; }

                // Converts the column moment resistance into a flange force over the lever arm H −
                // tf; for example, 117500000 / (300 − 10) ≈ 405172.
                double MRd = Mprd / (H - (b == true ? 0 : m_ColumnProfData.tf));

                m_Report.AddSection(Prompts.Instance["JCheck_LeftCompressiveResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && hollowSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LeftCompressiveResistanceCircularBeam_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistanceCircularBeam_Formula_Extended_Vals"],
                                fj / 1000, Ab, Mprd / 1000, H - (b == true ? 0 : m_ColumnProfData.tf)), ParagraphStatus.NormalStandard);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended_Vals"],
                                fj / 1000, m_dBeffFlange, m_dLeffFlange, Mprd / 1000, H, (b == true ? 0 : m_ColumnProfData.tf)), ParagraphStatus.NormalStandard);
                }

                // The left compressive resistance is the smaller of the concrete bearing force and
                // the flange force from Mprd.
                dFcfd_left = Math.Min(FRc, MRd);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended_Vals3"], FRc, MRd), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended_Vals2"], dFcfd_left), ParagraphStatus.NormalStandard);
            }

            // Cases 1 and 31 load the right side in compression; the computation matches the left
            // side, so the two values are equal when both run.
            if (1 == m_nCaseDesignResistance || 31 == m_nCaseDesignResistance) //compression
            {
                double H = m_ColumnProfData.H;
                bool b = false;
                if (m_PlateData.L < H)
                { H = m_PlateData.L; b = true; }

                double MRd = Mprd / (H - (b == true ? 0 : m_ColumnProfData.tf));

                m_Report.AddSection(Prompts.Instance["JCheck_RightCompressiveResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_RightCompressiveResistance_Formula"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && hollowSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_RightCompressiveResistanceCircularBeam_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistanceCircularBeam_Formula_Extended_Vals"],
                                fj / 1000, Ab, Mprd / 1000, H - (b == true ? 0 : m_ColumnProfData.tf)), ParagraphStatus.NormalStandard);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended_Vals"],
                                fj / 1000, m_dBeffFlange, m_dLeffFlange, Mprd / 1000, H, (b == true ? 0 : m_ColumnProfData.tf)), ParagraphStatus.NormalStandard);
                }

                dFcfd_right = Math.Min(FRc, MRd);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended_Vals3"], FRc, MRd), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended_Vals2"], dFcfd_right), ParagraphStatus.NormalStandard);
            }

            // Stays 0 when the case is none of 1, 2, 31 or 32, and that 0 is then stored in
            // m_dMjRd.
            double dMjRd = 0.0;

            // Case 1, both sides in compression. For example, Fc = 1000 on each side, both lever
            // arms 100 and e = 50 give dh = 200, F_c1 = −1000·200/3/1000 = −66.7 and F_c2 =
            // −1000·200/1/1000 = −200, so MjRd = 66.7.
            if (1 == m_nCaseDesignResistance) //compression+bending
            {
                //ok, all lever arms are positive
                double dh = lc_right + lc_left;
                double dF_c1 = -dFcfd_left * dh / (1 + lc_right / m_dE) / 1000;
                double dF_c2 = -dFcfd_right * dh / (-1 + lc_left / m_dE) / 1000;

                // A NaN result becomes 0, and that side then governs with MjRd = 0.
                if (double.IsNaN(dF_c1))
                    dF_c1 = 0;
                if (double.IsNaN(dF_c2))
                    dF_c2 = 0;

                dMjRd = Math.Min(Math.Abs(dF_c1), Math.Abs(dF_c2));

                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase1_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase1_Formula_Extended_Vals"],
                            Math.Abs(dM), dFcfd_left, dh, lc_right, m_dE, dFcfd_right, dh, lc_left, m_dE), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JFEqualMin2F"], dMjRd, dF_c1, dF_c2), ParagraphStatus.NormalStandard);
                // The applied moment is compared by absolute value, so the sign of dM does not
                // affect the check.
                state |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dMjRd);
            }

            // Case 2, both sides in tension. For example, Ft = 500 on each side, both tension arms
            // 150 and e = 100 give dh = 300, F_t1 = 500·300/2.5/1000 = 60 and F_t2 =
            // 500·300/0.5/1000 = 300, so MjRd = 60.
            if (2 == m_nCaseDesignResistance)//tension+bending
            {
                //ok, all lever arms are positive
                double dh = lt_left + lt_right;
                double dF_t1 = dFtfd_left * dh / (1 + lt_right / m_dE) / 1000;
                double dF_t2 = dFtfd_right * dh / (-1 + lt_left / m_dE) / 1000;

                if (double.IsNaN(dF_t1))
                    dF_t1 = 0;
                if (double.IsNaN(dF_t2))
                    dF_t2 = 0;

                dMjRd = Math.Min(Math.Abs(dF_t1), Math.Abs(dF_t2));

                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase2_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase2_Formula_Extended_Vals"],
                            Math.Abs(dM), dFtfd_left, dh, lt_right, m_dE, dFtfd_right, dh, lt_left, m_dE), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JFEqualMin2F"], dMjRd, dF_t1, dF_t2), ParagraphStatus.NormalStandard);
                state |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dMjRd);
            }

            // Case 31, left side in tension and right side in compression: the lever arm combines
            // the left tension arm and the right compression arm, and each side term uses the
            // other side's arm in its denominator.
            if (31 == m_nCaseDesignResistance)//tension+bending
            {
                //ok, all lever arms are positive
                double dh = lt_left + lc_right;
                double dF_t1 = dFtfd_left * dh / (1 + lc_right / m_dE) / 1000;
                double dF_c2 = -dFcfd_right * dh / (-1 + lt_left / m_dE) / 1000;

                if (double.IsNaN(dF_t1))
                    dF_t1 = 0;
                if (double.IsNaN(dF_c2))
                    dF_c2 = 0;

                dMjRd = Math.Min(Math.Abs(dF_t1), Math.Abs(dF_c2));

                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase31_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase31_Formula_Extended_Vals"],
                            Math.Abs(dM), dFtfd_left, dh, lc_right, m_dE, dFcfd_right, dh, lt_left, m_dE), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JFEqualMin2F"], dMjRd, dF_t1, dF_c2), ParagraphStatus.NormalStandard);
                state |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dMjRd);
            }

            // Case 32, left side in compression and right side in tension, mirroring case 31.
            if (32 == m_nCaseDesignResistance)//tension+bending
            {
                //ok, all lever arms are positive
                double dh = lc_left + lt_right;
                double dF_c1 = -dFcfd_left * dh / (1 + lt_right / m_dE) / 1000;
                double dF_t2 = dFtfd_right * dh / (-1 + lc_left / m_dE) / 1000;

                if (double.IsNaN(dF_c1))
                    dF_c1 = 0;
                if (double.IsNaN(dF_t2))
                    dF_t2 = 0;

                dMjRd = Math.Min(Math.Abs(dF_c1), Math.Abs(dF_t2));

                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase32_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase32_Formula_Extended_Vals"],
                            Math.Abs(dM), dFcfd_left, dh, lt_right, m_dE, dFtfd_right, dh, lc_left, m_dE), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JFEqualMin2F"], dMjRd, dF_c1, dF_t2), ParagraphStatus.NormalStandard);
                state |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dMjRd);
            }

            // A zero plastic modulus makes Mprd 0, so every MRd above is 0; the error message is
            // added in upper case.
            if (JointDesignUtils.Utils.Equals(m_ColumnProfData.SectionPlasticModulus, 0.0))
            {
                m_Report.AddParagraph("");
                m_Report.AddParagraph(Prompts.Instance["BasePlateCut_ErrorMessage"].ToUpperInvariant(), ParagraphStatus.Error);
            }

            m_dMjRd = dMjRd;

            //shear (with normal)
            state |= ComputeColumnBasePlateInShear(dN, dV);

            // Each inequality result has been OR-ed into state, so a failing flag from any step
            // remains in the returned value.
            return state;
        }

        /// <summary>
        /// The units-aware formatter built in the constructor, used for every formatted report
        /// paragraph.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Shear check: the resistance is Cf,d × compressive N plus bolts × per-bolt shear
        /// resistance. For example, 0.2 × 500 + 4 × 50 = 300, which is compared with |V|. A tensile
        /// or zero N contributes no friction.
        /// </summary>
        private CheckState ComputeColumnBasePlateInShear(double dN, double dV)
        {
            CheckState state = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheck_ShearColumnBasePlate"]);

            // dFvRd holds the applied shear dV, and only its absolute value is checked.
            double dFvRd = dV;
            double dN_Ed = 0;
            if (dN < 0)
                dN_Ed = Math.Abs(dN);
            m_Report.AddParagraph(Prompts.Instance["JCheck_ShearColumnBasePlate_Formula"]);
            double dVstRd = (m_dFrictionCoeff_Cfd * dN_Ed) + m_nNumberOfBolts * dF_vbRd;

            m_Report.AddParagraph(Prompts.Instance["JCheck_ShearColumnBasePlate_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ShearColumnBasePlate_Formula_Extended_Vals"],
                            Math.Abs(dFvRd), m_dFrictionCoeff_Cfd, dN_Ed, m_nNumberOfBolts, dF_vbRd), ParagraphStatus.NormalStandard);

            state |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvRd), dVstRd);

            return state;
        }

        /// <summary>
        /// Splits bolt rows about a reference axis and fills m_ColumnCheck with distances, applied
        /// forces and resistances for each side. It also sorts and shortens the fields m_dFtrEd and
        /// m_dFtrEpRd in place, so both must hold at least one element, or Array.Resize receives
        /// −1.
        /// </summary>
        private void computeDistBoltToColumnAxis(double dN)
        {
            int i;
            ArrayList m_InBoltsDistanceFromLeftFlangePlate = new ArrayList();
            ArrayList m_InBoltsDistanceFromRightFlangePlate = new ArrayList();

            // The reference axis lies at half the width (load parallel with the flange) or half
            // the depth, plus m_dColumnOffset[0].
            double dZreference = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2
                                                                                    : m_ColumnProfData.H / 2) + m_dColumnOffset[0];
            double dPlateDist = 0;

            // first distinguish the distances.
            for (i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; --i)
            {
                // Accumulates spacings from the last row down to index 1, so IntermedDistRows[0]
                // never enters dPlateDist. For example, reference 150 and spacings [40, 60, 100,
                // 100]: i = 3 → 100 gives right 50; i = 2 → 200 gives left 50; i = 1 → 260 gives
                // left 110.
                dPlateDist += m_BoltPattern.IntermedDistRows[i];
                if (dPlateDist > dZreference)  //to column right flange
                {
                    // Each row adds its distance once per bolt in that row, as set in
                    // m_nBoltsIndex.
                    m_InBoltsDistanceFromLeftFlangePlate.AddRange(ArrayList.Repeat(dPlateDist - dZreference, m_nBoltsIndex[i]));
                }
                else
                {                              //to column left flange
                    m_InBoltsDistanceFromRightFlangePlate.AddRange(ArrayList.Repeat(dZreference - dPlateDist, m_nBoltsIndex[i]));
                }
            }
            //sort numbers ascending
            m_InBoltsDistanceFromLeftFlangePlate.Sort();
            // Left distances end up descending and right distances ascending; the example above
            // gives left [110, 50] and right [50].
            m_InBoltsDistanceFromLeftFlangePlate.Reverse(); //descending, because of bolts index
            m_InBoltsDistanceFromRightFlangePlate.Sort();

            m_ColumnCheck.dZi_Left = new double[m_InBoltsDistanceFromLeftFlangePlate.Count];
            // ToArray replaces the array allocated on the line above; the same holds for the right
            // side.
            m_ColumnCheck.dZi_Left = (double[])m_InBoltsDistanceFromLeftFlangePlate.ToArray(typeof(double));

            m_ColumnCheck.dZi_Right = new double[m_InBoltsDistanceFromRightFlangePlate.Count];
            m_ColumnCheck.dZi_Right = (double[])m_InBoltsDistanceFromRightFlangePlate.ToArray(typeof(double));

            m_ColumnCheck.dFtrEd_left = new double[m_InBoltsDistanceFromLeftFlangePlate.Count];
            m_ColumnCheck.dFtrEd_right = new double[m_InBoltsDistanceFromRightFlangePlate.Count];

            // Sorting descending and then resizing drops the smallest applied force. Because the
            // field itself changes, repeated calls keep shortening it.
            Array.Sort(m_dFtrEd, new DoubleComparer(eSortType.eDescending));
            Array.Resize(ref m_dFtrEd, m_dFtrEd.Length - 1);
            ArrayList tempArr = new ArrayList();
            tempArr.AddRange(m_dFtrEd);
            // Pads with |dN|/bolts until there is one value per bolt: the pad count works out to
            // total bolts − current count. For example, 2 left + 1 right with 2 forces adds one.
            // The first left-count values go to the left side and the rest to the right.
            if (tempArr.Count < (m_InBoltsDistanceFromLeftFlangePlate.Count + m_InBoltsDistanceFromRightFlangePlate.Count))
                tempArr.AddRange(ArrayList.Repeat(Math.Abs(dN) / m_nNumberOfBolts, m_InBoltsDistanceFromRightFlangePlate.Count - (tempArr.Count - m_InBoltsDistanceFromLeftFlangePlate.Count)));
            Array.Copy(tempArr.ToArray(), 0, m_ColumnCheck.dFtrEd_left, 0, m_InBoltsDistanceFromLeftFlangePlate.Count);
            Array.Copy(tempArr.ToArray(), m_InBoltsDistanceFromLeftFlangePlate.Count, m_ColumnCheck.dFtrEd_right, 0, m_InBoltsDistanceFromRightFlangePlate.Count);

            m_ColumnCheck.dFtrRd_left = new double[m_InBoltsDistanceFromLeftFlangePlate.Count];
            m_ColumnCheck.dFtrRd_right = new double[m_InBoltsDistanceFromRightFlangePlate.Count];

            // Same handling for the resistances, except that the smallest is dropped and the
            // padding is 0.
            Array.Sort(m_dFtrEpRd, new DoubleComparer(eSortType.eDescending));
            Array.Resize(ref m_dFtrEpRd, m_dFtrEpRd.Length - 1);
            tempArr.Clear();
            tempArr.AddRange(m_dFtrEpRd);
            if (tempArr.Count < (m_InBoltsDistanceFromLeftFlangePlate.Count + m_InBoltsDistanceFromRightFlangePlate.Count))
                tempArr.AddRange(ArrayList.Repeat(0.0, m_InBoltsDistanceFromRightFlangePlate.Count - (tempArr.Count - m_InBoltsDistanceFromLeftFlangePlate.Count)));
            Array.Copy(tempArr.ToArray(), 0, m_ColumnCheck.dFtrRd_left, 0, m_InBoltsDistanceFromLeftFlangePlate.Count);
            Array.Copy(tempArr.ToArray(), m_InBoltsDistanceFromLeftFlangePlate.Count, m_ColumnCheck.dFtrRd_right, 0, m_InBoltsDistanceFromRightFlangePlate.Count);

            //sort the distance and resistance data in array
            Array.Sort(m_ColumnCheck.dFtrRd_left, new DoubleComparer(eSortType.eAscending));
            // Both resistance arrays are re-sorted ascending after the split, while the applied
            // force arrays keep their order.
            Array.Sort(m_ColumnCheck.dFtrRd_right, new DoubleComparer(eSortType.eAscending));

            // Counts of bolts on each side of the reference axis, which equal the lengths of the
            // distance arrays.
            m_ColumnCheck.nNoOfLeftTensionedBolts = m_InBoltsDistanceFromLeftFlangePlate.Count;
            m_ColumnCheck.nNoOfRightTensionedBolts = m_InBoltsDistanceFromRightFlangePlate.Count;
        }

        /// <summary>
        /// Decides the design case from the side forces and e, and stores the lever arms. The tests
        /// run in order (1, then 2, then 31, else 32), and a later match overwrites an earlier one.
        /// The report inequalities here only print; their results are not returned.
        /// </summary>
        private void computeLeverArms(double m_dfM, double m_dfN, double m_dfV)
        {
            double dZcl = 0;
            double dZcr = 0;
            double dZtl = 0;
            double dZtr = 0;

            double F_td = 0;
            double F_tr = 0;
            // F_td and F_tr are the applied bolt forces summed per side, replaced below for pure
            // axial loading.
            for (int m = 0; m < m_ColumnCheck.dFtrEd_left.Length; ++m)
                F_td += m_ColumnCheck.dFtrEd_left[m];

            for (int l = 0; l < m_ColumnCheck.dFtrEd_right.Length; ++l)
                F_tr += m_ColumnCheck.dFtrEd_right[l];

            //tension
            double F_trd = 0;
            double MwRd = 0;
            // MwRd/F_trd is the resistance-weighted mean left distance. For example, resistances
            // [10, 20] at [110, 50] give 2100/30 = 70.
            for (int k = 0; k < m_ColumnCheck.dFtrRd_left.Length; ++k)
                MwRd += m_ColumnCheck.dFtrRd_left[k] * m_ColumnCheck.dZi_Left[k];

            for (int j = 0; j < m_ColumnCheck.dFtrRd_left.Length; ++j)
                F_trd += m_ColumnCheck.dFtrRd_left[j];

            //compression
            double F_cr = 0;
            double MwRr = 0;
            for (int i = 0; i < m_ColumnCheck.dFtrRd_right.Length; ++i)
                MwRr += m_ColumnCheck.dFtrRd_right[i] * m_ColumnCheck.dZi_Right[i];

            //rigth compression resistance
            for (int i = 0; i < m_ColumnCheck.dFtrRd_right.Length; ++i)
                F_cr += m_ColumnCheck.dFtrRd_right[i];

            double h = 0;// H_c - tension & compression lever arm
            if ((object.Equals(m_ColumnProfData.SectionShape, "I")) && (m_LoadDirection == eLoadDirection.kParallelWithFlange))
                h = m_ColumnProfData.W / 2;
            else
                h = (m_LoadDirection == eLoadDirection.kParallelWithWeb ? m_ColumnProfData.H / 2 : m_ColumnProfData.W / 2) - m_ColumnProfData.tf / 2;

            // A plate smaller than the column in the load direction limits h to half of the plate
            // dimension.
            if (m_PlateData.L < m_ColumnProfData.H && m_LoadDirection == eLoadDirection.kParallelWithWeb)
                h = m_PlateData.L / 2;
            else if (m_PlateData.W < m_ColumnProfData.W && m_LoadDirection == eLoadDirection.kParallelWithFlange)
                h = m_PlateData.W / 2;

            // For pure compression, each side receives half of the negative N, which overrides the
            // summed bolt forces.
            if (JointDesignUtils.Utils.Equals(m_dfM, 0.0) && m_dfN < 0)
            {
                F_td = m_dfN / 2;
                F_tr = m_dfN / 2;
            }

            dZcl = h;
            dZcr = h;

            //check the dZc, dZt values
            checkZParameters(ref dZcl, ref dZcr, ref dZtl, ref dZtr);

            // Case 1: a side qualifies when its force is not tensile and e lies between 0 and its
            // compression arm; left for positive e and right for e ≤ 0.
            bool bValid1_1 = false; bool bValid1_2 = false;

            if (F_td <= 0 && 0 < m_dE && m_dE < dZcl)
            {
                bValid1_1 = true;
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase1Formula1"]);
                m_Report.Inequality("Inequality_Force", F_td, 0);
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase1Formula2"]);
                m_Report.StrictInequality("Inequality_Distance2_Strict", 0, m_dE, dZcl);
            }
            if (F_tr <= 0 && m_dE <= 0 && m_dE > -dZcr)
            {
                bValid1_2 = true;
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase1Formula3"]);
                m_Report.Inequality("Inequality_Force", F_tr, 0);
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase1Formula4"]);
                m_Report.StrictInequality1("Inequality_Distance2_Strict1", -dZcr , m_dE, 0);
            }

            if (bValid1_1 || bValid1_2)
                m_nCaseDesignResistance = 1;


            // For pure tension, the tension arms come from the outer spacings and offsets: tube
            // plates use row spacings, other plates use column spacings. Each side then carries
            // N/2.
            if (JointDesignUtils.Utils.Equals(m_dfM, 0.0) && m_dfN > 0)
            {
                if (m_EC3Joint == EC3Joints.TubeBasePlate)
                {
                    dZtl = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) 
                           - (m_BoltPattern.IntermedDistRows[0] - m_dColumnOffset[1]);
                    dZcr = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) 
                           + (m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1] - m_dColumnOffset[1]);
                }
                else
                {
                    dZtl = m_ColumnProfData.H / 2 - (m_BoltPattern.IntermedDistCols[0] - m_dColumnOffset[0]);
                    dZcr = m_ColumnProfData.H / 2 + (m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1] - m_dColumnOffset[1]);
                }

                F_td = m_dfN / 2;
                F_tr = m_dfN / 2;
            }
            else
            {
                // F_trd = 0 makes this NaN or infinity, which checkZParameters then resets to 0.
                dZtl = MwRd / F_trd;
                dZtr = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) 
                       + m_dColumnOffset[1] - m_BoltPattern.IntermedDistRows[0];
            }

            //check the dZc, dZt values
            checkZParameters(ref dZcl, ref dZcr, ref dZtl, ref dZtr);

            bool bValid2_1 = false; bool bValid2_2 = false;

            // Case 2 mirrors case 1 with tensile side forces and tension arms, and it overwrites
            // case 1 if both hold.
            if (F_td > 0 && m_dE < dZtl && 0 < m_dE)
            {
                bValid2_1 = true;
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase2Formula1"]);
                m_Report.Inequality("Inequality_Force2", 0, F_td);
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase2Formula2"]);
                m_Report.StrictInequality("Inequality_Distance2_Strict", 0, m_dE, dZtl);
            }
            if (F_tr > 0 && m_dE > -dZtr && m_dE <= 0)
            {
                bValid2_2 = true;
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase2Formula3"]);
                m_Report.Inequality("Inequality_Force2", 0, F_tr);
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase2Formula4"]);
                m_Report.StrictInequality("Inequality_Distance2_Strict1", -dZtr , m_dE, 0); 
            }

            if (bValid2_1 || bValid2_2)
                m_nCaseDesignResistance = 2;

            //compression + tension
            dZtl = MwRd / F_trd;
            // Before the case 3 tests, the left tension arm is recomputed from the weighted mean
            // just above and the right compression arm is reset to h, undoing the pure-tension
            // values.
            dZcr = h;

            //check the dZc, dZt values
            checkZParameters(ref dZcl, ref dZcr, ref dZtl, ref dZtr);

            bool bValid31 = false, bValid32 = false;
            // Case 31: the left side is in tension with e beyond its tension arm, or the right
            // side is not tensile with e at or below −zcr. For example, h = 140, e = 200 and ztl =
            // 70 select 31.
            if (F_td > 0 && m_dE > dZtl)
            {
                bValid31 = true;
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase3Formula1"]);
                m_Report.Inequality("Inequality_Force2", 0, F_td);
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase3Formula2"]);
                m_Report.StrictInequality("Inequality_Distance_Strict", dZtl, m_dE);
            }
            if (F_tr <= 0 && m_dE <= -dZcr)
            {
                bValid32 = true;
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase3Formula3"]);
                m_Report.Inequality("Inequality_Force", F_tr, 0);
                m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase3Formula4"]);
                m_Report.Inequality("Inequality_Distance", m_dE, -dZcr);
            }

            // Case 32 is tested only when 31 fails; it reuses the left weighted distance as the
            // right tension arm and checks e alone, without any force conditions.
            if (bValid31 || bValid32)
                m_nCaseDesignResistance = 31;
            else
            {
                //left compression, right tension
                dZcl = h;
                dZtr = MwRd / F_trd;

                //check the dZc, dZt values
                checkZParameters(ref dZcl, ref dZcr, ref dZtl, ref dZtr);

                bool bValid32_c = false, bValid32_t = false;
                if (m_dE <= -dZtr)
                {
                    bValid32_c = true;
                    m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase3Formula5"]);
                    m_Report.Inequality("Inequality_Distance", m_dE, -dZtr);
                }
                if (m_dE > dZcl)
                {
                    bValid32_t = true;
                    m_Report.AddParagraph(Prompts.Instance["JDesignResistanceCase3Formula6"]);
                    m_Report.StrictInequality("Inequality_Distance_Strict", dZcl, m_dE);
                }

                if (bValid32_c || bValid32_t)
                    m_nCaseDesignResistance = 32;
            }

            //all lever arms are positive  
            checkZParameters(ref dZcl, ref dZcr, ref dZtl, ref dZtr);

            // Lever arm arrays keep the right side at index 0 and the left side at index 1,
            // matching what CheckBeam reads.
            m_dLeverArmBothCompression[1] = dZcl;
            m_dLeverArmBothCompression[0] = dZcr;
            m_dLeverArmBothTension[1] = dZtl;
            m_dLeverArmBothTension[0] = dZtr;
            // Reports the dominant action from the final case value.
            AddCaseMessage(m_nCaseDesignResistance);
        }

        /// <summary>
        /// Shear area of the column web plus stiffeners. Web stiffeners add count × thickness ×
        /// (width − corner size), where the corner size is ignored when the corner finish code is
        /// 3. For example, 2 × 10 × (80 − 15) = 1300. Middle stiffeners add count × thickness ×
        /// width.
        /// </summary>
        private double ComputeAvc()
        {
            //avc
            double A_vc = m_ColumnProfData.ShearArea;
            if (m_StiffenerInspector.Stiffeners.bWebStiff)
                A_vc += m_StiffenerInspector.Stiffeners.nNoWebStiff * m_StiffenerInspector.Stiffeners.dThickWebStiff * 
                        (m_StiffenerInspector.Stiffeners.dWidthWebStiff - 
                        (m_StiffenerInspector.Stiffeners.nCornerFinishWebStiff != 3 ? m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff : 0.0));
            if (m_StiffenerInspector.Stiffeners.bMiddleStiff)
                A_vc += m_StiffenerInspector.Stiffeners.nNoMiddleStiff * m_StiffenerInspector.Stiffeners.dThickMiddleStiff * m_StiffenerInspector.Stiffeners.dWidthMiddleStiff;

            return A_vc;
        }

        private double getStartLevelDist()
        {
            double startLevelDist = m_ColumnProfData.tf / 2;

            if ((object.Equals(m_ColumnProfData.SectionShape, "I")) && (m_LoadDirection == eLoadDirection.kParallelWithFlange)) //I profile
                startLevelDist = 0;
              
            startLevelDist += m_dColumnOffset[0] + (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W : m_ColumnProfData.H);

            return startLevelDist;
        }

        /// <summary>
        /// Case 1 reports a dominant compressive axial force and case 2 a dominant tensile force;
        /// any other value, including 31, 32 or an unset 0, reports a dominant bending moment.
        /// </summary>
        private void AddCaseMessage(int nCase)
        {
            switch (nCase)
            {
                case 1:
                    m_Report.AddParagraphBold(Prompts.Instance["JDominantCompresiveAxialForce"]);
                    break;
                case 2:
                    m_Report.AddParagraphBold(Prompts.Instance["JDominantTensileForce"]);
                    break;
                default:
                    m_Report.AddParagraphBold(Prompts.Instance["JDominantBendingMoment"]);
                    break;
            }
            m_Report.AddParagraph("");
        }

        /// <summary>
        /// Replaces NaN or infinite lever arms with 0, which divisions by a zero resistance sum can
        /// produce; finite negative values pass through unchanged.
        /// </summary>
        private void checkZParameters(ref double dZcl, ref double dZcr, ref double dZtl, ref double dZtr)
        {
            if (double.IsNaN(dZcl) || double.IsInfinity(dZcl))
                dZcl = 0;
            if (double.IsNaN(dZcr) || double.IsInfinity(dZcr))
                dZcr = 0;
            if (double.IsNaN(dZtl) || double.IsInfinity(dZtl))
                dZtl = 0;
            if (double.IsNaN(dZtr) || double.IsInfinity(dZtr))
                dZtr = 0;
        }
    };//ColumnBasesDesignResistance
}//EC3JointDesign
