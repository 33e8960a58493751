/*
 * Runs weld strength and weld geometry checks for steel joints and writes each step into a design
 * report, returning OK or verification failure for each check. The constructor takes the lowest
 * ultimate strength among the connected parts' materials, looks up the matching correlation factor
 * and the partial safety factor, and derives the design shear strength once. Each Check method
 * then computes acting forces or stresses from the loads the caller passes and the current
 * WeldInfo, adds the formula text and values to the report, and compares acting and resisting
 * values through the report's Inequality call. Results are ORed into a CheckState, and the method
 * reports OK only if that combined value still equals eVerificationIsMet. The methods share the
 * strength fields, the identical-object count and the WeldInfo, which SetWeldInfo can swap between
 * checks.
 */
using System;
using System.Linq;
using JU = Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using JointDesignUtils;
using static DotNetRoots.Extensions.Integration;
using static JointDesignUtils.Utils;
using static JointDesignUtils.StructLibrary;


namespace EC3JointDesign
{
    class WeldStrengthCheckNew
    {
        #region Members
        /// <summary>
        /// Formatter built from the units manager in the constructor; every report line that fills
        /// values into a prompt template goes through it.
        /// </summary>
        UnitFormattableString m_UnitFormattableString = null;
        JointDesignReport m_Report;
        DesignSystem m_DesignSystem = DesignSystem.DesignSystem_SI;
        /// <summary>
        /// Joint type; CheckConditions, CheckWeldFormula3 and ReduceFactorBeta use it to choose
        /// which extra checks or factors apply.
        /// </summary>
        EC3Joints m_EC3Joint = EC3Joints.CrossBeam;
        WeldInfo m_WeldInfo = null;
        /// <summary>
        /// Count of identical connected objects sharing the load; the formulas either multiply
        /// resistance by it or divide loads by it. It defaults to 1 and is changed only through the
        /// public property.
        /// </summary>
        int m_nNumberOfIdenticalConnObjs = 1;
        /// <summary>
        /// Lowest ultimate strength found among the connected parts' materials when the object was
        /// built.
        /// </summary>
        double m_dFu;
        /// <summary>
        /// Design shear strength of the weld, fu / (sqrt(3) * betaW * gammaMw), set once in the
        /// constructor and used as a per-area resistance in most force checks.
        /// </summary>
        double m_dFvwD;
        /// <summary>
        /// Partial safety factor read from the calculation library under the key "gammaMw".
        /// </summary>
        double m_dGammaMw;
        /// <summary>
        /// Correlation factor for the material of the part with the lowest fu.
        /// </summary>
        double m_dBetaW;
        #endregion



        #region Properties
        /// <summary>
        /// Read-only access to the formatter, used when prompt templates are filled with numbers.
        /// </summary>
        UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Red.fact. for steel grade
        /// </summary>
        double ReduceFactorBeta
        {
            // Works from the current WeldInfo's effective length and throat thickness. Below 150
            // times the thickness the factor stays 1.0; at or above it falls linearly. Example:
            // thickness 5 gives a limit of 750; length 750 gives 1.2 - 0.2 * 1 = 1.0, so the two
            // cases meet there, and length 1500 gives 1.2 - 0.2 * 2 = 0.8.
            get
            {
                double dReduceFactorBeta = 1.0;

                if (m_WeldInfo.EffectiveLength >= (150.0 * m_WeldInfo.Thickness))
                    dReduceFactorBeta = 1.2 - (0.2 * m_WeldInfo.EffectiveLength) / (150.0 * m_WeldInfo.Thickness);

                return dReduceFactorBeta;
            }
        }

        /// <summary>
        /// Number of identical connected objects; set it before calling a check, since the value is
        /// read at check time and not in the constructor.
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            get { return m_nNumberOfIdenticalConnObjs; }
            set { m_nNumberOfIdenticalConnObjs = value; }
        }
        #endregion

        #region Constructors
        #region Purpose:
        /// <summary>
        /// Derives all strength values once from the materials in _WeldInfo; they are not refreshed
        /// when SetWeldInfo later supplies a different WeldInfo.
        /// </summary>
        public WeldStrengthCheckNew(EC3Joints _EC3Joint,
                                    UnitsManager _UM, 
                                    JointDesignReport Report, 
                                    DesignSystem _DesignSystem,
                                    WeldInfo _WeldInfo)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(_UM);
            m_DesignSystem = _DesignSystem;
            // m_WeldInfo has to be stored before the strength lookup below, since
            // CalculateNominalUltimateStrength reads its material list.
            m_WeldInfo = _WeldInfo;

            int nFuMin_coef = 0;
            // Returns the minimum fu and, through the out parameter, the index of that material,
            // so the correlation factor is taken for the same material that governs strength.
            m_dFu = CalculateNominalUltimateStrength(out nFuMin_coef);
            m_dBetaW = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(m_WeldInfo.ConnObjMaterial[nFuMin_coef].MaterialName);

            m_dGammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");

            // Example: fu 360, betaW 0.8 and gammaMw 1.25 give 360 / (1.732 * 0.8 * 1.25) = 360 /
            // 1.732, about 207.8.
            m_dFvwD = m_dFu / (Math.Sqrt(3) * m_dBetaW * m_dGammaMw);
        }
        #endregion


        #endregion

        /// <summary>
        /// Replaces only the geometry and seam data; m_dFu, m_dBetaW, m_dGammaMw and m_dFvwD keep
        /// the values computed from the WeldInfo given to the constructor.
        /// </summary>
        public void SetWeldInfo(WeldInfo weldInfo)
        {
            m_WeldInfo = weldInfo;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckConditions()
        {
            // Each Inequality result is ORed into this value; any result that is not
            // eVerificationIsMet leaves it different and turns the whole check into a failure.
            CheckState checkState = CheckState.eVerificationIsMet;

            m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldThick"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldThick_Formula"]);
            // Minimum throat thickness: the fixed bound 3 is passed first and the weld thickness
            // second, the same order as the other distance checks.
            checkState |= m_Report.Inequality("Inequality_Distance", 3, m_WeldInfo.Thickness);

            m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldLength"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldLength_Formula"]);
            // Minimum length bound is the larger of 30 and six times the thickness. Example:
            // thickness 4 gives max(30, 24) = 30, thickness 6 gives 36.
            checkState |= m_Report.Inequality("Inequality_Distance", Math.Max(30, 6 * m_WeldInfo.Thickness), m_WeldInfo.MinimumLength);

            EC3Joints e = m_EC3Joint;
            // Only these three joint types also get the upper length limit of 150 times the
            // thickness.
            if(e == EC3Joints.CornerQuadWB || e == EC3Joints.CornerQuadWBWeld || e == EC3Joints.HSSBracingComplex)
            {
                m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MaxWeldLength"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula4"], new object[] { 150.0 }));
                // Here the weld's maximum length is the first argument and the limit second, since
                // this is an upper bound.
                checkState |= m_Report.Inequality("Inequality_Distance", m_WeldInfo.MaximumLength, 150 * m_WeldInfo.Thickness);
            }

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckConditions2(double dMinThickness, double dWidthOfTheShortestPart)
        {
            // Same accumulation scheme as CheckConditions, with extra bounds taken from the
            // thinnest connected part and the width of the shortest part.
            CheckState checkState = CheckState.eVerificationIsMet;

            m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldThick"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldThick_Formula2"], new object[] { 3.0, 0.7 }));
            // Three-value distance check: the thickness sits between the fixed lower value 3 and
            // 0.7 times the thinnest part. Example: a 10 thick part gives an upper value of 7.
            checkState |= m_Report.Inequality("Inequality_Distance2", 3, m_WeldInfo.Thickness, 0.7 * dMinThickness);


            m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldLength"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula2"], new object[] { 30.0, 6 }));
            // Minimum length check, same as in CheckConditions: max(30, 6 * thickness).
            checkState |= m_Report.Inequality("Inequality_Distance", Math.Max(30, 6 * m_WeldInfo.Thickness), m_WeldInfo.MinimumLength);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula3"], new object[] { 15.0 }));
            // Second minimum length bound: the smaller of 15 times the thickness and the given
            // width. Example: thickness 5 and width 60 give min(75, 60) = 60.
            checkState |= m_Report.Inequality("Inequality_Distance", Math.Min(15 * m_WeldInfo.Thickness, dWidthOfTheShortestPart), m_WeldInfo.MinimumLength);


            m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MaxWeldLength"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula4"], new object[] { 150.0 }));
            // Unlike CheckConditions, the upper length limit is checked for every joint type.
            checkState |= m_Report.Inequality("Inequality_Distance", m_WeldInfo.MaximumLength, 150 * m_WeldInfo.Thickness);

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula1(double dN, double dV)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Resultant of the normal and shear forces. Example: N = 30 and V = 40 give 50.
            double FEd = Math.Sqrt(Math.Pow(dN, 2) + Math.Pow(dV, 2));

            double dFwvEdRes = 0;
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);

            // Resistance = objects * seams * fvwd * thickness * effective length. Example: 1 * 2 *
            // 207.8 * 5 * 100 = 207800, in the units the caller's forces use.
            dFwvEdRes = (m_nNumberOfIdenticalConnObjs * m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);

            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"],
                                                        new object[] {FEd,
                                                              m_nNumberOfIdenticalConnObjs,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              m_WeldInfo.Thickness,
                                                              m_WeldInfo.EffectiveLength
                                                        }), ParagraphStatus.NormalStandard);

            // The resultant force is checked against the whole resistance of all seams and all
            // identical objects.
            checkState |= m_Report.Inequality("Inequality_Force", FEd, dFwvEdRes);

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula2(double dN, double dV)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Normal and shear forces turned into stresses over thickness * length, shared among
            // the identical objects; the seam count is not part of this area.
            double FEd1 = dN / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);
            double FEd2 = dV / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);

            // Lever arm of the shear about the weld group centroid: the centroid's x coordinate
            // minus the eccentricity offset. Only its size is used below.
            double ei = -m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx;

            // Torsional stress from V * |ei|: Fm uses the y distance Cy and Fn the x distance Cx,
            // both divided by the polar value Ix + Iy.
            double Fm = dV * Math.Abs(ei) * m_WeldInfo.Cy / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));
            double Fn = dV * Math.Abs(ei) * m_WeldInfo.Cx / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy)); ;
            // Each direct stress is added to the torsional component on the same axis and the two
            // sums are combined as a vector; the result is checked against fvwd itself, which is
            // already a stress.
            double Fv = Math.Sqrt(Math.Pow(FEd1 + Fm, 2) + Math.Pow(FEd2 + Fn, 2));


            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula_Extended"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer2_Formula_Extended_Vals"],
                                                       new object[] {FEd1, Fm,
                                                              FEd2,
                                                              Fn,
                                                              m_dFu,
                                                              Math.Sqrt(3),
                                                              m_dBetaW,
                                                              m_dGammaMw
                                                        }), ParagraphStatus.NormalStandard);

            checkState |= m_Report.Inequality("Inequality_Stress", Fv, m_dFvwD);

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula3(double dM, double dN, double dHf)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Resistance of all seams, without the identical-object count; the report line below
            // shows the literal 1 for that count to match.
            double capacity = m_WeldInfo.NoSeams * (m_dFvwD)
                                          * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
            // For base plates a long-weld reduction applies; when the factor is exactly 1.0
            // multiplying would change nothing, so it is skipped.
            if (m_EC3Joint == EC3Joints.BasePlate && ReduceFactorBeta != 1.0)
            {
                capacity *= ReduceFactorBeta;
            }

            // Flange force from the moment over the lever arm plus half the axial force, with the
            // moment scaled by 1000 before dividing by dHf. Example: M = 100, hf = 500 and N = 40
            // give 100000 / 500 + 20 = 220.
            double Fw = dM * 1000 / dHf + dN / 2;
            // For these two haunch joints the force is the larger magnitude of the tension-side
            // and compression-side sums. Example: with N = -40 and the same M and hf, max(|200 -
            // 20|, |200 + 20|) = 220. The result is never negative, so these joints always take
            // the checking branch.
            if (m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.FlangeHaunch)
                Fw = Math.Max(Math.Abs(dM * 1000 / dHf + dN / 2), Math.Abs(dM * 1000 / dHf - dN / 2));
            // A negative force, or one that Utils.Equals does not treat as zero, skips the
            // strength check; the report then states that verification is not needed and the
            // status stays OK.
            if (Fw > 0 || Utils.Equals(Fw, 0))
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula_Extended_OnFlange"]);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals_OnFlange"],
                                                   new object[] {dM, dHf,
                                                                dN, 1,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              m_WeldInfo.Thickness,
                                                              m_WeldInfo.EffectiveLength
                                                            }), ParagraphStatus.NormalStandard);
                // Both sides as magnitudes, so the sign of the loads or of the capacity does not
                // decide the outcome.
                checkState |= m_Report.Inequality("Inequality_Force", Math.Abs(Fw), Math.Abs(capacity));
            }
            else
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWelds_Formula"],
                                                    new object[] { Fw }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheckWelds_Formula1"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                // Blank paragraph adds spacing after the note in the report.
                m_Report.AddParagraph("");
            }

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula4(double dV)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Same seam resistance as in CheckWeldFormula3, without the identical-object count and
            // without any long-weld reduction.
            double capacity = m_WeldInfo.NoSeams * (m_dFvwD)
                                          * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
            // The whole shear force is taken by the weld; it is compared by magnitude, so a
            // negative shear is checked the same way as a positive one.
            double Fw = dV;
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula_Extended_OnWeb"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"],
                                                new object[] {Math.Abs(Fw), m_nNumberOfIdenticalConnObjs,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              m_WeldInfo.Thickness,
                                                              m_WeldInfo.EffectiveLength
                                                            }), ParagraphStatus.NormalStandard);

            checkState |= m_Report.Inequality("Inequality_Force", Math.Abs(Fw), Math.Abs(capacity));

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula5(double dLeffFront, double dLeffLongitudinal, double[] dWeldingAssemblyModulus, int nw, double dM, double dN, double dV)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Loads are split evenly over the nw weld parts. Since nw is an int and the loads are
            // double, the division is floating point.
            double NEdpart = dN / nw;
            double VEdpart = dV / nw;

            // Part moment = M / nw plus the axial force times the offset from eccentricity and
            // centroid x, also per part; the whole sum, eccentric part included, is then scaled by
            // 1000.
            double MEdWeldPart = (dM / nw + dN * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx) / nw);
            MEdWeldPart *= 1000; // kNm [dfrom consider moment magnitude in SHS corner beam joint]


            #region Front Weld Part, check weld together with section perimeter AC and AD weld in in2176p2para2
            {

                // Throat area of two front welds of length dLeffFront. Example: thickness 5 and
                // length 100 give 1000.
                double dWLeff = 2 * m_WeldInfo.Thickness * dLeffFront;

                // Normal stress from axial load plus bending over the first entry of the section
                // modulus array; the array therefore needs at least two entries, since the
                // longitudinal part reads index 1.
                double tauE1 = NEdpart / dWLeff + MEdWeldPart / dWeldingAssemblyModulus[0];
                double tauE2 = VEdpart / dWLeff;
                double tauE3 = 0.0;

                m_Report.AddSubSection(Prompts.Instance["JFrontWeld"]);

                m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                    new object[] {tauE1, tauE2, tauE3,
                                  m_dFu * ReduceFactorBeta,
                                  m_dBetaW,
                                  m_dGammaMw
                                 }), ParagraphStatus.NormalStandard);

                // Comparison stress sqrt(t1^2 + 3 * (t2^2 + t3^2)) against fu * beta / (betaW *
                // gammaMw); beta comes from the WeldInfo effective length, not from dLeffFront.
                checkState |= m_Report.Inequality("Inequality_Stress",
                                                  Math.Sqrt(Math.Pow(tauE1, 2) + 3 * (Math.Pow(tauE2, 2) + Math.Pow(tauE3, 2))),
                                                  m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));
            }
            #endregion


            #region Longitudinal Weld Part, check weld together with section perimeter AB and CD weld in in2176p2para2
            {
                double dWLeff = 2 * m_WeldInfo.Thickness * dLeffLongitudinal;

                // In the longitudinal welds the shear force runs along the weld, so it becomes the
                // third component.
                double tauE3 = VEdpart / dWLeff;
                double tauE1 = (NEdpart / dWLeff + MEdWeldPart / dWeldingAssemblyModulus[1]);
                // The normal stress is split into two equal parts by dividing by sqrt(2). Example:
                // 100 gives about 70.7 for each.
                double tauE2 = tauE1 / Math.Sqrt(2);

                // tauE2 has already been computed from the unsplit value, so this reassignment has
                // to come after it.
                tauE1 = tauE1 / Math.Sqrt(2); // shear normal to the weld

                m_Report.AddSubSection(Prompts.Instance["JLongitudinal_Welds"]);

                m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                    new object[] {tauE1, tauE2, tauE3,
                                  m_dFu * ReduceFactorBeta,
                                  m_dBetaW,
                                  m_dGammaMw
                                 }), ParagraphStatus.NormalStandard);

                checkState |= m_Report.Inequality("Inequality_Stress",
                                                  Math.Sqrt(Math.Pow(tauE1, 2) + 3 * (Math.Pow(tauE2, 2) + Math.Pow(tauE3, 2))),
                                                  m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));
            }
            #endregion

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula6(double dM, double dN, double dV, double dColumnHeight)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Axial load acts along x and shear along y in the stress terms below.
            double FxEd = dN;
            double FyEd = dV;
            double e = m_WeldInfo.EccentricityOffset;
            double x = m_WeldInfo.Cx;

            // Moment about the weld: M scaled by 1000, plus the axial force times the offset and
            // centroid x, which is not scaled.
            double MEd = dM * 1000 + dN * (e + x); 


            // Circular weld around diameter dColumnHeight: throat area a * pi * D and modulus a *
            // pi * D^2 / 4. Example: a = 5 and D = 200 give about 3141.6 and 157080.
            double dWLeff = m_WeldInfo.Thickness * Math.PI * dColumnHeight;
            double dZu1v = m_WeldInfo.Thickness * Math.PI * Math.Pow(dColumnHeight, 2) / 4;

            #region Check beam and SHS connection
            {
                // Peak normal stress on the ring from axial load plus bending.
                double tauEx = (FxEd / (dWLeff) + MEd / dZu1v);

                // Both perpendicular components take the normal stress divided by sqrt(2);
                // F_dd2ss2 is therefore equal to F_dd1ss1.
                double F_dd1ss1 = tauEx / Math.Sqrt(2);
                double tauEz = FyEd / dWLeff;
                double F_dd2ss2 = tauEx / Math.Sqrt(2);

                m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                    new object[] {F_dd1ss1, F_dd2ss2, tauEz,
                                  m_dFu * ReduceFactorBeta,
                                  m_dBetaW,
                                  m_dGammaMw
                                 }), ParagraphStatus.NormalStandard);

                // First check: comparison stress with the shear tauEz, against fu * beta / (betaW
                // * gammaMw).
                checkState |= m_Report.Inequality("Inequality_Stress",
                                                  Math.Sqrt(Math.Pow(F_dd1ss1, 2) + 3 * (Math.Pow(F_dd2ss2, 2) + Math.Pow(tauEz, 2))),
                                                  m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));
            }
            #endregion

            m_Report.AddParagraph("");

            #region Check welding of an realistically shaped circular beam section as per in2176p2 (linear) op 328 foto 10.3
            m_Report.AddParagraph(Prompts.Instance["JCheck_WeldVerificationCircularBeamFormula"]);
            {
                // Same perpendicular component as in the first check, recomputed for this block.
                double F_dd1ss1 = (FxEd / (dWLeff) + MEd / dZu1v) / Math.Sqrt(2);
                double strengthEffective = m_dFu;
                double dGammaMw = m_dGammaMw;

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_WeldVerificationCircularBeamFormulaVals"],
                    new object[] { F_dd1ss1, strengthEffective, dGammaMw }), ParagraphStatus.NormalStandard);

                // Second check: only the perpendicular normal component against fu / gammaMw, with
                // neither betaW nor the long-weld factor; both checks must pass for OK.
                checkState |= m_Report.Inequality("Inequality_Stress",
                    F_dd1ss1,
                    strengthEffective / dGammaMw);
            }
            #endregion

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula7(double dM, double dN, double dV, double dLongitudinalLength, double dColumnHeight)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Loads are shared evenly among the identical objects before the stresses are formed.
            double dNEdPart = dN / m_nNumberOfIdenticalConnObjs;
            double dVEdPart = dV / m_nNumberOfIdenticalConnObjs;

            // Moment per object plus the per-object shear times the offset and centroid x; there
            // is no 1000 scaling here.
            double dsMEdPart = dM / m_nNumberOfIdenticalConnObjs + dVEdPart * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx);


            #region Check Longitudinal Weld
            {
                // Two longitudinal welds: area 2 * a * L, and modulus a * L * H, which takes the
                // moment as a couple over height H.
                double dWLeff = 2 * m_WeldInfo.Thickness * (dLongitudinalLength);
                double dZu3m = m_WeldInfo.Thickness * dLongitudinalLength * dColumnHeight;

                // Axial and moment stresses add on the same axis; shear is the only other
                // component and the third is zero.
                double F_tt1 = dNEdPart / dWLeff + dsMEdPart / dZu3m;
                double F_tt2 = dVEdPart / dWLeff;
                double F_tt3 = 0.0;


                m_Report.AddSubSection(Prompts.Instance["JLongitudinal_Welds"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                    new object[] { F_tt1, F_tt2, F_tt3,
                                  m_dFu * ReduceFactorBeta,
                                  m_dBetaW,
                                  m_dGammaMw
                                 }), ParagraphStatus.NormalStandard);


                checkState |= m_Report.Inequality("Inequality_Stress",
                                                  Math.Sqrt(Math.Pow(F_tt1, 2) + 3 * (Math.Pow(F_tt2, 2) + Math.Pow(F_tt3, 2))),
                                                  m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));
            }
            #endregion


            #region Check Front Weld
            {
                // Front weld across the height H: area a * H and modulus a * H^2 / 6. Example: a =
                // 5 and H = 300 give 1500 and 75000.
                double dWLeff = m_WeldInfo.Thickness * dColumnHeight;
                double dZu3v = m_WeldInfo.Thickness * Math.Pow(dColumnHeight, 2) / 6;




                double F_dd2ss2 = dVEdPart / dWLeff;
                // Total normal stress on the front weld; it is split by sqrt(2) into two equal
                // components when reported and checked below.
                double F_dd1ss1 = dNEdPart / dWLeff + dsMEdPart / dZu3v;

                m_Report.AddSubSection(Prompts.Instance["JFrontWeld"]);

                m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                    new object[] {F_dd1ss1 / Math.Sqrt(2), F_dd1ss1 / Math.Sqrt(2), F_dd2ss2,
                                  m_dFu * ReduceFactorBeta,
                                  m_dBetaW,
                                  m_dGammaMw
                                 }), ParagraphStatus.NormalStandard);


                // Comparison stress with the split normal stress in both the first and the second
                // term, plus the shear F_dd2ss2.
                checkState |= m_Report.Inequality("Inequality_Stress",
                                                  Math.Sqrt(Math.Pow(F_dd1ss1 / Math.Sqrt(2), 2) + 3 * (Math.Pow(F_dd1ss1 / Math.Sqrt(2), 2) + Math.Pow(F_dd2ss2, 2))),
                                                  m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));
            }
            #endregion

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula8(double dM, double dN, double dV, double dTopLength, double dColumnHeight)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Direct stresses over a weld group of total length H + 2 * top length, shared by the
            // identical objects. Example: H = 300 and top length 100 give 500.
            double d_as_x = dN / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * (dColumnHeight + 2 * dTopLength));
            double d_as_y = dV / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * (dColumnHeight + 2 * dTopLength));

            // Torsion from the moment plus the shear times the offset and centroid x; Fm uses the
            // y distance Cy and Fn the x distance Cx over the polar value Ix + Iy.
            double Fm = (dM + dV * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx))
                        * m_WeldInfo.Cy / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));

            double Fn = (dM + dV * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx))
                        * m_WeldInfo.Cx / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));

            // Shear stress and torsional component on the y axis are added, then those on the x
            // axis.
            double Fv = d_as_y + Fn;
            double Fu = d_as_x + Fm;





            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula_Extended"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer2_Formula_Extended_Vals"],
                                                       new object[] {d_as_x, Fm,
                                                              d_as_y,
                                                              Fn,
                                                              m_dFu * ReduceFactorBeta,
                                                              Math.Sqrt(3),
                                                              m_dBetaW,
                                                              m_dGammaMw
                                                        }), ParagraphStatus.NormalStandard);

            // The vector sum is checked against fu * beta / (sqrt(3) * betaW * gammaMw), which
            // equals fvwd multiplied by the long-weld factor.
            checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(Math.Pow(Fv, 2) + Math.Pow(Fu, 2)),
                                              m_dFu * ReduceFactorBeta / (Math.Sqrt(3) * m_dBetaW * m_dGammaMw));

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula9(double dN, double dV, double dLeff, double dLeff1, double dLeff2,
                                                                    double dWebWeldThickness, double dTopWeldThickness, double dBottomWeldThickness)
        {
            CheckState checkState = CheckState.eVerificationIsMet;
            // Resultant of axial and shear forces.
            double F = Math.Sqrt(dN * dN + dV * dV);

            double dFwvEdRes = 0;
            
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);

            // The web length dLeff uses the thinnest of the three welds, while the top and bottom
            // lengths use their own thicknesses.
            double dMinWeldThickness = Math.Min(Math.Min(dWebWeldThickness, dTopWeldThickness), dBottomWeldThickness);
            // Resistance = objects * seams * fvwd * (tmin * Leff + ttop * Leff1 + tbottom *
            // Leff2). Example: thicknesses 4, 6, 5 and lengths 200, 100, 0 give 4 * 200 + 6 * 100
            // + 0 = 1400 before the other factors.
            dFwvEdRes = (m_nNumberOfIdenticalConnObjs * m_WeldInfo.NoSeams * m_dFvwD * (dMinWeldThickness * dLeff + dTopWeldThickness * dLeff1 + dBottomWeldThickness * dLeff2));

            string s13 = Prompts.Instance["JCheckWeldVer_Formula_Extended_Part1"] + Prompts.Instance["JCheckWeldVer_Formula_Extended_Part2"];
            m_Report.AddParagraph(s13);

            // Lengths at or below 1e-6 count as missing. These branches only choose which template
            // and values the report shows; the resistance above always includes all three terms.
            if(dLeff1 > 1e-6 && dLeff2 > 1e-6)
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals2"],
                                                        new object[] {F,
                                                              m_nNumberOfIdenticalConnObjs,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              dMinWeldThickness,
                                                              dLeff,
                                                              dTopWeldThickness,
                                                              dLeff1,
                                                              dBottomWeldThickness,
                                                              dLeff2
                                                        }), ParagraphStatus.NormalStandard);
            }
            else if(dLeff1 > 1e-6)
            {
                // Only the top weld is present, so the bottom thickness and length are not listed.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals3"],
                                                   new object[] {F,
                                                              m_nNumberOfIdenticalConnObjs,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              dMinWeldThickness,
                                                              dLeff,
                                                              dTopWeldThickness,
                                                              dLeff1,
                                                        }), ParagraphStatus.NormalStandard);
            }
            else if(dLeff2 > 1e-6)
            {
                // Only the bottom weld is present; it uses the same three-term template as the
                // top-only case.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals3"],
                                                new object[] {F,
                                                              m_nNumberOfIdenticalConnObjs,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              dMinWeldThickness,
                                                              dLeff,
                                                              dBottomWeldThickness,
                                                              dLeff2
                                                        }), ParagraphStatus.NormalStandard);
            }
            else
            {
                // Neither top nor bottom weld is present, so the single-weld template is used;
                // NumberOfIdenticalConnObjs returns the same field as the other branches.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"],
                                                        new object[] {F,
                                                              NumberOfIdenticalConnObjs,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              dMinWeldThickness,
                                                              dLeff
                                                        }), ParagraphStatus.NormalStandard);
            }
            checkState |= m_Report.Inequality("Inequality_Force", F, dFwvEdRes);

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula10(double dN, double[] weldThickness, double[] dLeff, double[] BracingEdgeDist, int[] NoSeams, double dWidth)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            double FEd = dN;

            // Seams are numbered from 1 in the report while the arrays are indexed from 0, hence
            // the iCounter - 1 lookups below.
            int nStart = 1;

            // A last effective length of zero means a single seam; then the full force is checked
            // against seam 0 alone.
            if (dLeff[dLeff.Length - 1] < 1e-6)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2_Extended"]);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"],
                                                    new object[] {FEd,
                                                              m_nNumberOfIdenticalConnObjs,
                                                              NoSeams[0],
                                                              m_dFvwD,
                                                              weldThickness[0],
                                                              dLeff[0]
                                                            }), ParagraphStatus.NormalStandard);

                // Single-seam resistance: objects * NoSeams[0] * fvwd * thickness[0] * Leff[0].
                checkState |= m_Report.Inequality("Inequality_Force", FEd, m_nNumberOfIdenticalConnObjs * NoSeams[0] * m_dFvwD * weldThickness[0] * dLeff[0]);
            }
            else
            {
                // Two seams, counters 1 and 2, so each array needs at least two entries.
                for (int iCounter = nStart; iCounter < 3; ++iCounter)
                {
                    m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_WeldSeam"], new object[] { iCounter }));
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula3"],
                                                    new object[] { iCounter, iCounter }));
                    // (iCounter % 2) + 1 gives 2 for seam 1 and 1 for seam 2, so each seam's
                    // formula refers to the other seam's number.
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula3_Extended"],
                                                                new object[] { (iCounter % 2) + 1, iCounter }));

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula3_Extended_Vals"],
                                                        new object[] {FEd,
                                                                      BracingEdgeDist[iCounter - 1],
                                                                      dWidth,
                                                                      m_nNumberOfIdenticalConnObjs,
                                                                      NoSeams[iCounter - 1],
                                                                      m_dFvwD,
                                                                      weldThickness[iCounter - 1],
                                                                      dLeff[iCounter - 1]
                                                                    }), ParagraphStatus.NormalStandard);

                    // Each seam carries the share FEd * edge distance / width. Example: FEd = 100,
                    // width 200 and edge distances 120 and 80 give 60 and 40.
                    checkState |= m_Report.Inequality("Inequality_Force",
                                                      FEd * BracingEdgeDist[iCounter - 1] / dWidth,
                                                      m_nNumberOfIdenticalConnObjs * NoSeams[iCounter - 1] * m_dFvwD * weldThickness[iCounter - 1] * dLeff[iCounter - 1]);
                }
            }


            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula11(double dM, double dN, double dV)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // The moment is scaled by 1000 before being used with the weld lengths.
            double dMoment = dM * 1000;

            m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_Formula"]);

            // Single line weld of length L: Zx is the distance to the outer end, L / 2, and Ax is
            // the second moment a * L^3 / 12.
            double Zx = m_WeldInfo.EffectiveLength / 2;
            double Ax = m_WeldInfo.Thickness * Math.Pow(m_WeldInfo.EffectiveLength, 3) / 12;

            double Ay = m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;


            double sigmae = dMoment * Zx / (m_WeldInfo.NoSeams * Ax) + dN / (m_WeldInfo.NoSeams * Ay);

            double tauEy = dV / (m_WeldInfo.NoSeams * Ay);


            // The normal stress is split into two equal components, each times sqrt(2) / 2.
            // Example: 100 gives about 70.7 for each.
            double tauEx = sigmae * Math.Sqrt(2) / 2;
            double tauEz = sigmae * Math.Sqrt(2) / 2;

            m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                new object[] {tauEx, tauEz, tauEy, m_dFu, m_dBetaW, m_dGammaMw }), ParagraphStatus.NormalStandard);

            // Checked against fu / (betaW * gammaMw), without the long-weld factor.
            checkState |= m_Report.Inequality("Inequality_Stress",
                                              Math.Sqrt(Math.Pow(tauEx, 2) + 3 * (Math.Pow(tauEz, 2) + Math.Pow(tauEy, 2))),
                                              m_dFu / (m_dBetaW * m_dGammaMw));

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula12(double dFwEdRes)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Unlike most other checks, this one opens its own report subsection.
            m_Report.AddSubSection(Prompts.Instance["JCheck_WeldVer"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_HaunchWeld_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"],
                                                     new object[] {dFwEdRes,
                                                              1,
                                                              m_WeldInfo.NoSeams,
                                                              m_dFvwD,
                                                              m_WeldInfo.Thickness,
                                                              m_WeldInfo.EffectiveLength
                                                        }), ParagraphStatus.NormalStandard);

            // The caller supplies the acting force; the resistance uses seams, fvwd, thickness and
            // length, without the identical-object count, matching the 1 shown in the report.
            CheckState val = m_Report.Inequality("Inequality_Force", dFwEdRes,
                                                 m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);
            checkState |= val;

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula13(double NEd, double nf, double NfEd, double fwvd, double a, double summLeff, bool bCheckingOnUpperFlange)
        {
            // The caller supplies all values here, including the design strength fwvd; the
            // object's fields are used only for the report.
            CheckState checkState = CheckState.eVerificationIsMet;

            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);
            // Upper and lower flange differ only in the report templates; the inequality below is
            // the same for both.
            if (bCheckingOnUpperFlange)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula5_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula5_Extended_Vals"],
                                                      new object[] {NEd,
                                                              nf,
                                                              NfEd,
                                                              fwvd,
                                                              a,
                                                              summLeff
                                                        }), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula6_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula6_Extended_Vals"],
                                                      new object[] {NEd,
                                                              nf,
                                                              NfEd,
                                                              fwvd,
                                                              a,
                                                              summLeff
                                                        }), ParagraphStatus.NormalStandard);
            }

            // Acting force = NEd / nf + NfEd. Example: NEd = 300, nf = 2 and NfEd = 50 give 200,
            // checked against fwvd * a * summLeff.
            checkState |= m_Report.Inequality("Inequality_Force", NEd / nf + NfEd, fwvd * a * summLeff);

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula13_2(double NEd, double nf, double NfEd, double fwvd, double a, double summLeff, bool bCheckingOnUpperFlange, SpliceJointEffortDistribution sped)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);
            // The flange share of NEd is taken from the area ratio, and NfEd is added on the upper
            // flange and subtracted on the lower.
            if (bCheckingOnUpperFlange)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula7_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula7_Extended_Vals"],
                                                      new object[] {sped.A_flange,
                                                              sped.A_profile,
                                                              NEd,
                                                              NfEd,
                                                              fwvd,
                                                              a,
                                                              summLeff
                                                        }), ParagraphStatus.NormalStandard);
                // Example: A_flange 2000, A_profile 6000 and NEd 300 give a share of 100; NfEd 50
                // makes the upper value 150.
                checkState |= m_Report.Inequality("Inequality_Force", (sped.A_flange / sped.A_profile) * NEd + NfEd, fwvd * a * summLeff);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula8_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula8_Extended_Vals"],
                                                      new object[] {sped.A_flange,
                                                              sped.A_profile,
                                                              NEd,
                                                              NfEd,
                                                              fwvd,
                                                              a,
                                                              summLeff
                                                        }), ParagraphStatus.NormalStandard);
                // With the same values the lower flange gets 100 - 50 = 50.
                checkState |= m_Report.Inequality("Inequality_Force", (sped.A_flange / sped.A_profile) * NEd - NfEd, fwvd * a * summLeff);
            }

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula14(double dN)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // Resistance = objects * seams * fvwd * thickness * length, then reduced for long
            // welds; the report lists the unreduced inputs.
            double dFwvEdRes = m_nNumberOfIdenticalConnObjs * m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
            // The factor stays 1.0 until the effective length reaches 150 times the thickness.
            dFwvEdRes *= ReduceFactorBeta;

            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], 
                                                       new object[] {dN,
                                                                     m_nNumberOfIdenticalConnObjs,
                                                                     m_WeldInfo.NoSeams,
                                                                     m_dFvwD,
                                                                     m_WeldInfo.Thickness,
                                                                     m_WeldInfo.EffectiveLength
                                                        }), ParagraphStatus.NormalStandard);

            // The axial force is compared as passed, with no absolute value taken.
            checkState |= m_Report.Inequality("Inequality_Force", dN, dFwvEdRes);

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }


        #region Purpose:
        /// <summary>
        /// Check the conditions
        /// </summary>
        /// <returns> Status</returns>
        #endregion
        public AstSTEELAUTOMATIONLib.eJointStatus CheckWeldFormula15(double dN, double dWeldingAssemblySectionModulus)
        {
            CheckState checkState = CheckState.eVerificationIsMet;

            // The axial force is split over two weld parts, and each half acts at the eccentricity
            // offset.
            double dNEdPart = dN / 2;
            double dMEdHaunchWeldPart = dN / 2 * m_WeldInfo.EccentricityOffset;
            // Throat area of one weld part; the section modulus comes from the caller.
            double dWLeff = m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
            double dZu1v = dWeldingAssemblySectionModulus;

            // The moment stress is split into two equal components by dividing by sqrt(2); the
            // axial half is the third component, along the weld.
            double tauEx = dMEdHaunchWeldPart / dZu1v / Math.Sqrt(2);
            double tauEz = dMEdHaunchWeldPart / dZu1v / Math.Sqrt(2);
            double tauEy = dNEdPart / dWLeff;

            m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"],
                new object[] {tauEx, tauEz, tauEy, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw }), ParagraphStatus.NormalStandard);

            // Comparison stress against fu * beta / (betaW * gammaMw), with beta from the current
            // WeldInfo.
            checkState |= m_Report.Inequality("Inequality_Stress",
                                              Math.Sqrt(Math.Pow(tauEx, 2) + 3 * (Math.Pow(tauEz, 2) + Math.Pow(tauEy, 2))),
                                              m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));

            if (checkState != CheckState.eVerificationIsMet) return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
            return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        }

        #region Purpose:
        /// <summary>
        /// Calculate nominal ultimate strength(in N/sq mm.)
        /// </summary>
        /// <returns></returns>
        #endregion
        double CalculateNominalUltimateStrength(out int nFuMin_coef)
        {
            // Starts at Double.MaxValue so the first material always replaces it; with an empty
            // material list this value and index 0 are returned unchanged.
            double dMinimumFu = Double.MaxValue;
            nFuMin_coef = 0;

            for (int iCounter = 0; iCounter < m_WeldInfo.ConnObjMaterial.Length; ++iCounter)
            {
                // The strict less-than keeps the first material when several share the lowest fu.
                // Example: Fu values 430, 360, 360 give index 1 and 360.
                if (m_WeldInfo.ConnObjMaterial[iCounter].Fu < dMinimumFu)
                {
                    nFuMin_coef = iCounter;
                    dMinimumFu = m_WeldInfo.ConnObjMaterial[iCounter].Fu;
                }
            }
            return dMinimumFu;
        }

        /// <summary>
        /// Static helper that needs no weld object; it compares a weld throat value with the
        /// thinnest connected part.
        /// </summary>
        public static CheckState DisplayWarningMessage(JointDesignReport Report, double d_as, double[] ConnectedObjThickness)
        {
            CheckState retVal = CheckState.eVerificationIsMet;

            Report.AddParagraph(Prompts.Instance["JWarningFormula_Welds"]);
            // Array.Sort reorders the caller's array in place, so the caller sees it sorted
            // afterwards; the comparer decides which value ends up at index 0.
            Array.Sort(ConnectedObjThickness, new DoubleComparer(eSortType.eAscending));

            // Checks d_as against 0.7 times the first element after sorting. Example: sorted
            // thicknesses starting with 8 give 5.6.
            retVal |= Report.Inequality("Inequality_Distance", d_as, 0.7 * ConnectedObjThickness[0]);
            return retVal;
        }
    }
}
