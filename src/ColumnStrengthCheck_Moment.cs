/*
 * Checks an EC3 steel joint's column against a given moment, axial force and shear. Each step is
 * written into the joint report as paragraphs, and the checks combine into one CheckState. Check
 * runs CheckColumn first. That method covers web slenderness, the web panel in shear and, except
 * for base plates, the web in transverse compression. It also returns the lever arm dHf that
 * CheckColumnBuckling then uses. Both paths read stiffener, haunch and plate geometry through
 * StiffenerInspector and write their design and resistance forces back into it, so the setters
 * must be filled before Check is called.
 */
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using SteelApplication;
using System;
using System.Linq;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the column profile plus the connected beam, plate and base plate geometry for one
    /// check run. A caller sets these through the properties at the end of the class and then calls
    /// Check. Nothing is cached between calls, but CheckColumn writes VWpEd, VWpRd, FcWcEd and
    /// FcWcRd into the shared StiffenerInspector each time it runs.
    /// </summary>
    class ColumnStrengthCheck_Moment
    {
        /// <summary>
        /// Formatter built from the units manager. Every numeric values paragraph goes through it,
        /// via GenericString.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report;
        private DesignSystem m_DesignSystem;
        private EC3Joints m_EC3Joint;
        private UnitsManager m_UM;
        private ProfileData m_ColumnProfData;
        /// <summary>
        /// A new PlateData is created so CheckColumn can read L and Thick without a null check.
        /// While L equals zero, the plate is treated as absent when the lever arm is chosen.
        /// </summary>
        private PlateData m_PlateData;

        //GENERAL PURPOSE  DATA
        private double m_dSecBeamFlangeThickness;
        /// <summary>
        /// Defaults to 100 with a flange of 10, which gives a lever arm of 90 until real beam data
        /// are set.
        /// </summary>
        private double m_dSecBeamHeight;
        /// <summary>
        /// Zero or negative means no eigenvector result exists. CheckColumnBuckling then returns
        /// eVerificationIsMet without writing anything to the report.
        /// </summary>
        private double m_dBucklingMomentOfInertia;
        private double m_dFlangeWeldThickness;
        /// <summary>
        /// Added to the secondary beam height when Hw is computed for the paired top and bottom
        /// stiffener case.
        /// </summary>
        private double m_dHaunchHeight;
        /// <summary>
        /// Supplies stiffener, haunch and web doubler data and receives the computed forces. It has
        /// no default, so it must be assigned before Check, because CheckColumn dereferences it on
        /// every path.
        /// </summary>
        private StiffenersStrengthCheck m_StiffenerInspector;
        //END OF GENERAL PURPOSE DATA

        //SPECIAL DATA FOR BASE PLATE:
        private eLoadDirection m_LoadDirection;
        /// <summary>
        /// Not set in the constructor, so it stays 0 unless assigned. In the web stiffener shear
        /// case for non-base-plate joints, ds becomes H + 2 × this value.
        /// </summary>
        private double m_dHalfOfStiffWidth;
        /// <summary>
        /// Used only for BasePlateCut joints. When the column height H exceeds it, it replaces the
        /// slenderness numerator in the web condition.
        /// </summary>
        private double m_dMainCustumHeight;
        /// <summary>
        /// Used as the stiffener lever distance ds for BasePlateCut joints in the web stiffener
        /// shear case.
        /// </summary>
        private double m_dCenterlinesStiffenersDist;
        //END OF SPECIAL BASE PLATE DATA

        public ColumnStrengthCheck_Moment(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report,
            DesignSystem _DesignSystem, ProfileData _ColumnProfData)
        {
            // The formatter is bound to the same units manager that is stored in m_UM, so reported
            // values follow its unit settings.
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_Report = Report;
            m_DesignSystem = _DesignSystem;
            m_EC3Joint = _EC3Joint;
            m_UM = UM;
            m_ColumnProfData = _ColumnProfData;
            m_PlateData = new PlateData();
            m_dSecBeamFlangeThickness = 10; //just an initial value
            m_dSecBeamHeight = 100; //just an initial value
            m_dFlangeWeldThickness = 4; //just an initial value
            // Keeps the buckling check switched off until a positive inertia is assigned through
            // BucklingMomentOfInertia.
            m_dBucklingMomentOfInertia = 0; //initial value 0 to indicate that there is no eigenvector result available
            m_dHaunchHeight = 0;

            //base plate info
            m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_dMainCustumHeight = 0;
            m_dCenterlinesStiffenersDist = 0;
        }

        /// <summary>
        /// Runs the shear and compression checks and then the buckling check, OR-ing their states
        /// into one result. The order is required: CheckColumn produces dHf through its out
        /// parameter, and CheckColumnBuckling divides the moment by it. dM is expected in kN·m and
        /// the forces in kN, per the parameter documentation below.
        /// </summary>
        public CheckState Check(double dM, double dN, double dV)
        {
            CheckState result = CheckState.eVerificationIsMet;
            //specitication EN1993 S-6.4.8.2
            double dHf;
            // The result starts as eVerificationIsMet, and each sub-check's state is OR-ed in. Any
            // flag raised by either check therefore stays in the returned value.
            result |= CheckColumn(dM, dN, dV, out dHf);
            result |= CheckColumnBuckling(dM, dN, dHf);
            return result;
        }

        /// <summary>
        /// Short alias used by every formatted values paragraph in this class.
        /// </summary>
        private UnitFormattableString GenericString => m_UnitFormattableString;

        /// <summary>
        ///  checks column against buckling when there are compressive loads
        ///  according to specifications EN1993 11.3.4
        /// </summary>
        /// <param name="dM"></param>
        /// <param name="dN"></param>
        /// <param name="dHf"> Height of main beam</param>
        private CheckState CheckColumnBuckling(double dM, double dN, double dHf)
        {
            // Base plate joint types never report buckling. When the inertia is unavailable, the
            // method returns this unchanged state and writes nothing.
            CheckState result = CheckState.eVerificationIsMet;
            //shouldn't enter the check if base plate
            if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
            {
                return result;
            }
            //no eigenvector result available for the buckling moment of inertia
            if (m_dBucklingMomentOfInertia <= 0.0)
            {
                return result;
            }
            // Equivalent concentrated force from the moment couple, minus half the axial force.
            // For example, M = 100 kN·m and dHf = 400 give 250. With N = −200 the result is 250 +
            // 100 = 350, and with N = +200 it is 150. The check and its report run only when this
            // is positive.
            double dEquivNL = (1000 * Math.Abs(dM) / dHf) - (dN / 2.0);
            var stiffOptions = StiffenerInspector.Stiffeners;
            // Extra web thickness added by web plates: their weld thickness times their count.
            // With no web plates the count is zero and this term vanishes.
            double dThirdTerm = StiffenerInspector.Stiffeners.dWeldThicknessWebPl * StiffenerInspector.Stiffeners.nNoWebPl;
            //first factor to be tried (with virtually no factor due to stiffeners and haunches)
            if (dEquivNL > 0) //if there are compression load effects
            {
                // Partial safety factor for member instability, read from the joint calculation
                // database by its key.
                double dGammaM1 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");
                m_Report.AddSection(Prompts.Instance["JCheck_ColumnBuckling"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnBuckling_Formula"]);
                String formulaExt = Prompts.Instance["JCheck_ColumnBuckling_FormulaExt"];
                if (dN > 0) //sign correction for formula
                {
                    // The report template is written with '+' before the axial term. When dN is
                    // positive the value above subtracts N/2, so every '+' in the text is swapped
                    // to '-' to match.
                    formulaExt = formulaExt.Replace('+', '-');
                }
                m_Report.AddParagraph(formulaExt);
                //posible tube steel type:
                double dAlpha = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getImperfectionFactorAlpha("c");
                // Effective strut area: the clear web height between flanges plus the beam flange
                // thickness, times the web thickness increased by any web plates. For example, H =
                // 300, tf = tfb = 15, beam flange 10 and tw = 9 give (300 − 30 + 10) × 9 = 2520.
                double dArea = (m_ColumnProfData.H - (m_ColumnProfData.tf + m_ColumnProfData.tfb) + m_dSecBeamFlangeThickness) * (m_ColumnProfData.tw + dThirdTerm);

                //modify the parameters if there are stiffeners
                if (StiffenerInspector.Stiffeners.bTopStiffeners || StiffenerInspector.Stiffeners.bBottomStiffeners)
                {
                    // This is the same ε as √(0.235 / Fy) in CheckColumn. For example, Fy = 0.355
                    // gives about 0.814.
                    double dEpsilon = Math.Sqrt(235.0 / (1000.0 * m_ColumnProfData.Material.Fy));
                    // When both top and bottom stiffeners exist, only the top one is used. The
                    // area is replaced, not added to, by a web strip of width stiffener thickness
                    // + 30ε plus two stiffener outstands.
                    if (StiffenerInspector.Stiffeners.bTopStiffeners)
                    {
                        dArea = (StiffenerInspector.Stiffeners.dThicknessTop + 30 * dEpsilon) * (m_ColumnProfData.tw + dThirdTerm);//associated column of material
                        dArea += 2 * StiffenerInspector.Stiffeners.dThicknessTop * StiffenerInspector.Stiffeners.dWidth; //cross sectional area of the upper stiffener
                    }
                    else
                    {
                        dArea = (StiffenerInspector.Stiffeners.dThicknessBottom + 30 * dEpsilon) * (m_ColumnProfData.tw + dThirdTerm);//associated column of material
                        dArea += 2 * StiffenerInspector.Stiffeners.dThicknessBottom * StiffenerInspector.Stiffeners.dWidth; //cross sectional area of the lower stiffener
                    }
                }

                // Buckling length is 75 % of the straight web depth between root radii. For
                // example, H = 300, tf = tfb = 15 and R = 27 give 0.75 × (300 − 84) = 162.
                double dBuckLength = 0.75 * (m_ColumnProfData.H - (m_ColumnProfData.tf + m_ColumnProfData.tfb + (2 * m_ColumnProfData.R)));
                double dLambda1 = Math.PI * Math.Sqrt(m_ColumnProfData.Material.E / m_ColumnProfData.Material.Fy);
                // Relative slenderness is the buckling length over the radius of gyration √(I/A),
                // divided by λ1 = π√(E/Fy).
                double dRelativeSlender = dBuckLength / (Math.Sqrt(m_dBucklingMomentOfInertia / dArea) * dLambda1);
                double dPhi = 0.5 * (1 + dAlpha * (dRelativeSlender - 0.2) + Math.Pow(dRelativeSlender, 2));
                // The reduction factor χ comes from φ and the relative slenderness, and is capped
                // at 1.0 so a stocky web never gains capacity. The capacity is then χ·A·Fy/γM1.
                double dKhi = Math.Min(1.0 / (dPhi + Math.Sqrt(dPhi * dPhi - dRelativeSlender * dRelativeSlender)), 1.00);
                double dCapacity = (dKhi * dArea * m_ColumnProfData.Material.Fy) / dGammaM1;

                String formulaValues = GenericString.Format(Prompts.Instance["JCheck_ColumnBuckling_FormulaVals"], Math.Abs(dM), dHf, Math.Abs(dN), dKhi, dArea, m_ColumnProfData.Material.Fy, dGammaM1);
                if (dN > 0) //sign correction for formula
                {
                    formulaValues = formulaValues.Replace('+', '-');
                }
                m_Report.AddParagraph(formulaValues, ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                // The equivalent compression force is compared with the buckling capacity. The
                // returned state is merged into the method result.
                result |= m_Report.Inequality("Inequality_Force", dEquivNL, dCapacity);
            }
            return result;
        }

        /// <summary>
        /// Check to ensure the column has enough capacity to withstand the loads provided
        /// </summary>
        /// <param name="dM">moment of column (kN·m)</param>
        /// <param name="dN">axil force (kN), (+ * -)</param>
        /// <param name="dV">shear force (kN)</param>
        /// <param name="dHf">height of the main beam </param>
        /// <returns></returns>
        private CheckState CheckColumn(double dM, double dN, double dV, out double dHf)
        {
            CheckState result = CheckState.eVerificationIsMet;

            double dGammaM0 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double dGammaM1 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");

            m_Report.AddChapter(Prompts.Instance["JCheck_Column"]);

            m_Report.AddSection(Prompts.Instance["JCheck_ColumnShear"]);
            m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnConditions_Formula"]);
            //ALL CONDITION EN-1993 S-6.2.6.1 and expression (6.22)
            double dAlias = m_ColumnProfData.WebSlenderness;
            if (m_LoadDirection != eLoadDirection.kParallelWithWeb)
                dAlias = m_ColumnProfData.FlangeSlenderness;
            if (m_EC3Joint == EC3Joints.BasePlateCut)
            {
                // For BasePlateCut the numerator is replaced whenever H exceeds MainCustumHeight.
                // If that setter was never called, the height is 0, so any positive H makes the
                // numerator 0.
                if (m_ColumnProfData.H > m_dMainCustumHeight)
                    dAlias = m_dMainCustumHeight;
            }

            double dFactor = Math.Sqrt(0.235 / m_ColumnProfData.Material.Fy);
            // The condition is dAlias / tw ≤ 69ε. For example, Fy = 0.355 gives ε ≈ 0.814 and a
            // limit of about 56.2.
            double dLimit = 69;

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnConditions_Formula_Vals"], dAlias, m_ColumnProfData.tw, dLimit, dFactor), ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
            result |= m_Report.Inequality("Inequality", dAlias / m_ColumnProfData.tw, dLimit * dFactor);
            //	ALL CONDITION  - modification factor due to beam H-beams -> Shearing section EN-1993 S-6.2.6.3
            dHf = m_dSecBeamHeight - m_dSecBeamFlangeThickness;
            // A plate length shorter than the lever arm replaces it. A zero length means no plate
            // and leaves the lever arm unchanged.
            if (Utils.Equals(m_PlateData.L, 0.0) == false) // == plate is used
            {
                if (m_PlateData.L < dHf)
                {
                    dHf = m_PlateData.L;
                }
            }
            if (m_EC3Joint == EC3Joints.FlangeHaunch)
            {
                if (StiffenerInspector.Haunch.bTopHaunch || StiffenerInspector.Haunch.bBottomHaunch) //calculation due to the haunches
                {
                    // With haunches, the lever arm is rebuilt from the beam height minus half a
                    // flange. It is then extended by each haunch's height less half its flange.
                    // For example, 400 − 8 = 392, and a top haunch of 200 with a 12 flange adds
                    // 194, giving 586. This overrides any plate-length choice made above.
                    dHf = m_dSecBeamHeight - (m_dSecBeamFlangeThickness / 2);
                    if (StiffenerInspector.Haunch.bTopHaunch)
                    {
                        dHf += (StiffenerInspector.Haunch.dTopHaunchHeight - (StiffenerInspector.Haunch.dTopHaunchFlange / 2.0));
                    }
                    if (StiffenerInspector.Haunch.bBottomHaunch)
                    {
                        dHf += (StiffenerInspector.Haunch.dBottomHaunchHeight - (StiffenerInspector.Haunch.dBottomHaunchFlange / 2.0));
                    }
                }
            }
            // Shear area is the profile's own value plus web plate length times the thinner of the
            // web plate and the web. The web plate terms contribute nothing when they are zero.
            double dVShearArea = m_ColumnProfData.ShearArea + (StiffenerInspector.Stiffeners.dLengthWebPl * Math.Min(StiffenerInspector.Stiffeners.dThicknessWebPl, m_ColumnProfData.tw));

            // The design panel shear is the flange force 1000·M/dHf plus half the axial force's
            // magnitude. M keeps its sign here, unlike the buckling check.
            double dVWpEd = ((1000 * dM) / dHf) + Math.Abs(dN / 2.0); //expression (6.25) for EN-1993 S-6.2.6.3
            if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
            {
                // For base plates, the supplied shear force is used directly as the panel design
                // force.
                dVWpEd = dV; //special case for base plate
            }

            // The unstiffened panel resistance is 0.9·Fy·Avc/(√3·γM0). It is stored below before
            // any stiffener terms are added, so StiffenerInspector keeps the bare value.
            double dVWpRd = (0.9 * m_ColumnProfData.Material.Fy * dVShearArea) / (Math.Sqrt(3.0) * dGammaM0);
            StiffenerInspector.VWpEd = dVWpEd;
            StiffenerInspector.VWpRd = dVWpRd;

            //special case due to tubes
            bool bIsEllipticalSectionType = false;
            // Section shapes "O", "D" and "R" take the tube formulas in the web stiffener branches
            // below.
            if ("O" == m_ColumnProfData.SectionShape || "D" == m_ColumnProfData.SectionShape || "R" == m_ColumnProfData.SectionShape)
            {
                bIsEllipticalSectionType = true;
            }

            //Report optimization of several available formulae
            m_Report.AddSubSection(Prompts.Instance["JCheck_ColumnShear2"]);

            //SUB CASES DUE TO STIFFENERS AND HAUNCHES, VARIABLE USED dVShearArea, dVWpEd, dVWpRd
            if (StiffenerInspector.Stiffeners.bTopStiffeners && StiffenerInspector.Stiffeners.bBottomStiffeners
                || (StiffenerInspector.VwpDiagStRd > 1e-6) || (StiffenerInspector.VwbPlRd > 1e-6 && dVWpEd > dVWpRd)
                || (StiffenerInspector.VwpMorrisStRd > 1e-6 && dVWpEd > dVWpRd) || StiffenerInspector.Stiffeners.bWebStiff)
            {
                String formulaUsed = "";
                String beforeformula = "";
                String qualitativeFormula = "";
                // Builds the short symbolic formula by appending one term per active contribution.
                // The top/bottom stiffener term and the web stiffener term are assigned rather
                // than appended, so when web stiffeners are present only their term remains.
                if (StiffenerInspector.Stiffeners.bTopStiffeners && StiffenerInspector.Stiffeners.bBottomStiffeners)
                {
                    formulaUsed = " " + Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula"];
                }
                if (StiffenerInspector.VwpDiagStRd > 1e-6)
                {
                    formulaUsed += " " + Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula"];
                }
                if (StiffenerInspector.VwbPlRd > 1e-6 && dVWpEd - dVWpRd > 0)
                {
                    formulaUsed += " " + Prompts.Instance["JCheck_WebPlates_Shear_Influrnce"];
                }
                if (StiffenerInspector.VwpMorrisStRd > 1e-6 && dVWpEd - dVWpRd > 0)
                {
                    formulaUsed += " " + Prompts.Instance["JCheck_MorrisStiffShear_Influence_Formula"];
                }
                if (StiffenerInspector.Stiffeners.bWebStiff)
                {
                    formulaUsed = " " + Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula"];
                }
                qualitativeFormula = Prompts.Instance["JCheck_ColumnShear_Formula"] + formulaUsed;
                m_Report.AddParagraph(qualitativeFormula);

                //extended general formula
                formulaUsed = "";
                if (StiffenerInspector.Stiffeners.bTopStiffeners && StiffenerInspector.Stiffeners.bBottomStiffeners)
                {
                    formulaUsed = Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Extended"];
                }
                if (StiffenerInspector.VwpDiagStRd > 1e-6)
                {
                    formulaUsed += " " + Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula_Extended"];
                }
                if (StiffenerInspector.VwbPlRd > 1e-6 && dVWpEd - dVWpRd > 0)
                {
                    formulaUsed += " " + Prompts.Instance["JCheck_WebPlates_Shear_Influrnce_Extended"];
                }
                if (StiffenerInspector.VwpMorrisStRd > 1e-6 && dVWpEd - dVWpRd > 0)
                {
                    formulaUsed += " " + Prompts.Instance["JCheck_MorrisStiffShear_Influence_Formula_Extended"];
                }
                // The web stiffener term has three variants: a circular one for tube base plates
                // with an "O", "D" or "R" section, and otherwise one chosen by load direction.
                // Like the short formula, it replaces any earlier extended terms.
                if (StiffenerInspector.Stiffeners.bWebStiff)
                {
                    if (m_EC3Joint == EC3Joints.TubeBasePlate && bIsEllipticalSectionType)
                    {
                        formulaUsed = Prompts.Instance["JCheck_TensionCompressionStiffCircular_Influence_Formula_Extended"];
                    }
                    else
                    {
                        if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
                            formulaUsed = Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_ExtendedBasePlate"];
                        else
                            formulaUsed = Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_ExtendedBasePlate1"];
                    }
                }

                if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
                {
                    qualitativeFormula = Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals2"] + formulaUsed;
                }
                else
                {
                    qualitativeFormula = Prompts.Instance["JCheck_ColumnShear_Formula_Extended"] + formulaUsed;
                }

                m_Report.AddParagraph(qualitativeFormula);
                String subCasesValues = "";
                double dWebDiagArea;//diagonal influence if it's used
                // The effective diagonal area removes the corner cut once for a partial diagonal
                // and twice for a full one. For example, length 500, corner 30 and thickness 10
                // give 4400 for full and 4700 for partial.
                if (StiffenerInspector.Stiffeners.bFullDiagStiffener)
                {
                    dWebDiagArea = (StiffenerInspector.Stiffeners.dLengthDiag - (2 * StiffenerInspector.Stiffeners.dCornerSizeDiag)) * StiffenerInspector.Stiffeners.dThicknessDiag;
                }
                else
                {
                    dWebDiagArea = (StiffenerInspector.Stiffeners.dLengthDiag - StiffenerInspector.Stiffeners.dCornerSizeDiag) * StiffenerInspector.Stiffeners.dThicknessDiag;
                }
                double dMorrisArea = (StiffenerInspector.Stiffeners.dLengthMorris - StiffenerInspector.Stiffeners.dCornerSizeMorris) * StiffenerInspector.Stiffeners.dThicknessMorris;
                double dWebPlArea = StiffenerInspector.Stiffeners.dWidthWebPl * StiffenerInspector.Stiffeners.dThicknessWebPl;
                String formula;
                //calculates top and bottom stiffeners influence
                if (StiffenerInspector.Stiffeners.bTopStiffeners && StiffenerInspector.Stiffeners.bBottomStiffeners)
                {
                    // The distance between the two stiffener midlines is the beam height plus
                    // haunch, less half of each stiffener thickness.
                    double Hw = m_dSecBeamHeight + m_dHaunchHeight - StiffenerInspector.Stiffeners.dThicknessTop / 2.0 -
                        StiffenerInspector.Stiffeners.dThicknessBottom / 2.0;
                    double Mfc_Rd = m_ColumnProfData.W * (m_ColumnProfData.tf * m_ColumnProfData.tfb) / 4.0 * m_ColumnProfData.Material.Fy / dGammaM0;
                    double Mfst_Rd = StiffenerInspector.Stiffeners.dWidth * Math.Pow(Math.Min(StiffenerInspector.Stiffeners.dThicknessTop, StiffenerInspector.Stiffeners.dThicknessBottom), 2) / 4.0 * StiffenerInspector.Stiffeners.mMaterial.Fy / dGammaM0;
                    Mfc_Rd = Mfc_Rd / 1000;//N·m to kN·m
                    Mfst_Rd = Mfst_Rd / 1000; //N·m to kN·m
                    // The moments are divided by 1000 for the report and multiplied back here, so
                    // the force keeps the unconverted scale. For example, Mfc = 5000 and Mfst =
                    // 3000 become 5 and 3. With Hw = 400, valD = 50 and valE = 40, so 40 is added
                    // to the resistance.
                    double valD = (4 * Mfc_Rd * 1000) / Hw; //kN to N
                    double valE = (2 * Mfc_Rd * 1000 + 2 * Mfst_Rd * 1000) / Hw; //kN to N
                    double dCorrectionOptimalFormula = Math.Min(valD, valE);
                    // This text is formatted before the addition, so it shows the unstiffened
                    // resistance next to both candidate corrections.
                    beforeformula = GenericString.Format(Prompts.Instance["JFormulaColumnWebPanelInShear"], dVWpEd, dVWpRd, valD, valE);
                    dVWpRd = dVWpRd + dCorrectionOptimalFormula;
                    subCasesValues = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Vals"],
                        Mfc_Rd, Hw, Mfc_Rd, Mfst_Rd, Hw);
                }

                if (StiffenerInspector.VwpDiagStRd > 1e-6)
                {
                    // A diagonal stiffener's resistance is always added once it is above the
                    // threshold. It is added before the web plate and Morris terms are tested.
                    dVWpRd += StiffenerInspector.VwpDiagStRd;
                    subCasesValues += " " + GenericString.Format(Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula_Extended_Vals"],
                        2, StiffenerInspector.Stiffeners.mMaterial.Fy, dWebDiagArea,
                        Math.Cos(StiffenerInspector.Stiffeners.dAlphaDiag), Math.Sqrt(3.0), dGammaM0);
                }
                // Web plates and then Morris stiffeners are added only while the design force
                // still exceeds the running resistance. Each addition can make the next test
                // false, so this order decides which terms appear.
                if (StiffenerInspector.VwbPlRd > 1e-6 && dVWpEd - dVWpRd > 0)
                {
                    dVWpRd += StiffenerInspector.VwbPlRd;
                    subCasesValues += " " + GenericString.Format(Prompts.Instance["JCheck_WebPlates_Shear_Influrnce_Extended_Vals"],
                        StiffenerInspector.Stiffeners.nNoWebPl, StiffenerInspector.Stiffeners.mMaterial.Fy,
                        dWebPlArea, Math.Sqrt(3.0), dGammaM0);
                }
                if (StiffenerInspector.VwpMorrisStRd > 1e-6 && dVWpEd - dVWpRd > 0)
                {
                    dVWpRd += StiffenerInspector.VwpMorrisStRd;
                    subCasesValues += " " + GenericString.Format(Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula_Extended_Vals"],
                        2, StiffenerInspector.Stiffeners.mMaterial.Fy,
                        dMorrisArea,
                        Math.Cos(StiffenerInspector.Stiffeners.dAlphaMorris), Math.Sqrt(3.0), dGammaM0);
                }
                if (StiffenerInspector.Stiffeners.bWebStiff)
                {
                    if (m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        // For tube base plates, NSt is the cosine-weighted stiffener count from
                        // CalculateNST. ds is the centroid height of one stiffener outline from
                        // CalculateDS.
                        double NSt = CalculateNST(StiffenerInspector.Stiffeners.nNoWebStiff, bIsEllipticalSectionType);
                        double ds = CalculateDS();//length of compression stiffeners

                        if (bIsEllipticalSectionType) //for tubes
                        {
                            double Mc_Rd = m_ColumnProfData.SectionPlasticModulus * m_ColumnProfData.Material.Fy / dGammaM0;
                            double Mst_Rd = StiffenerInspector.Stiffeners.dWidthWebStiff *
                                            StiffenerInspector.Stiffeners.dWidthWebStiff * StiffenerInspector.Stiffeners.dThickWebStiff *
                                            StiffenerInspector.Stiffeners.mMaterial.Fy / (4 * dGammaM0);
                            Mc_Rd = Mc_Rd / 1000; //N·m to kN·m
                            Mst_Rd = Mst_Rd / 1000; //N·m to kN·m
                            // Both candidates divide by ds. The smaller, governed either by the
                            // section's plastic moment or by the stiffener plate's moment
                            // w²·t·Fy/4γM0, is added to the resistance.
                            double dValD = (NSt * Mc_Rd * 1000) / ds; //kN to N
                            double dValE = (NSt * Mst_Rd * 1000) / ds; //kN to N
                            double dCorrectionOptimalFormula = Math.Min(dValD, dValE);
                            beforeformula = GenericString.Format(Prompts.Instance["JFormulaColumnWebPanelInShear"], dVWpEd, dVWpRd, dValD, dValE);
                            dVWpRd = dVWpRd + dCorrectionOptimalFormula;
                            subCasesValues = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiffCircular_Influence_Formula_Vals"],
                                     0 + NSt, Mc_Rd, ds, NSt, Mst_Rd, ds);
                        }
                        else //for other profiles in base plates difornt to tubes.
                        {
                            double Mc_Rd = (((m_LoadDirection != eLoadDirection.kParallelWithWeb) ? m_ColumnProfData.H :
                                m_ColumnProfData.W) - (m_ColumnProfData.tf + m_ColumnProfData.tfb)) * (m_ColumnProfData.tf * m_ColumnProfData.tfb) / 4.0 *
                                m_ColumnProfData.Material.Fy / dGammaM0; //For Euro sections correction due to centroit mass needed
                            double Mst_Rd = StiffenerInspector.Stiffeners.dWidthWebStiff *
                                            StiffenerInspector.Stiffeners.dWidthWebStiff * StiffenerInspector.Stiffeners.dThickWebStiff *
                                            StiffenerInspector.Stiffeners.mMaterial.Fy / (4 * dGammaM0);
                            Mc_Rd = Mc_Rd / 1000; //N·m to kN·m
                            Mst_Rd = Mst_Rd / 1000; //N·m to kN·m

                            // For non-tube base plates, two flange hinges join the NSt stiffeners.
                            // Either all 2 + NSt use the column's moment, or the flanges use it
                            // and the stiffeners use their own plate moment.
                            double dValD = (2 + NSt) * Mc_Rd * 1000 / ds; //kN to N
                            double dValE = (2 * Mc_Rd * 1000 + NSt * Mst_Rd * 1000) / ds; //kN to N
                            double dCorrectionOptimalFormula = Math.Min(dValD, dValE);
                            beforeformula = GenericString.Format(Prompts.Instance["JFormulaColumnWebPanelInShear"], dVWpEd, dVWpRd, dValD, dValE);
                            dVWpRd = dVWpRd + dCorrectionOptimalFormula;
                            subCasesValues = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Vals_BasePlate"],
                                2 + NSt, Mc_Rd, ds, 2, Mc_Rd, NSt, Mst_Rd, ds);
                        }
                    }
                    else
                    {
                        // For the remaining joint types, NSl is the web stiffener count, and NSt
                        // is 2 flanges for loads parallel to the web or 1 otherwise. The hinge
                        // thickness tf3 follows the same choice: tf or tw.
                        int NSl = StiffenerInspector.Stiffeners.nNoWebStiff;
                        int NSt = ((m_LoadDirection == eLoadDirection.kParallelWithWeb) ? 2 : 1);
                        double tf3 = ((m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_ColumnProfData.tf : m_ColumnProfData.tw);
                        double ds = 0;
                        // BasePlate uses the stiffener centroid height from CalculateDS, and
                        // BasePlateCut uses the stored centerline distance. Other joints use H + 2
                        // × HalfOfStiffWidth, for example 300 + 2 × 50 = 400.
                        if (m_EC3Joint == EC3Joints.BasePlate)
                            ds = CalculateDS();//length of compression stiffeners
                        else if (m_EC3Joint == EC3Joints.BasePlateCut)
                            ds = m_dCenterlinesStiffenersDist;
                        else
                            ds = m_ColumnProfData.H + 2 * m_dHalfOfStiffWidth;

                        double Mc_Rd = m_ColumnProfData.W * Math.Pow(tf3, 2) / 4.0 * m_ColumnProfData.Material.Fy / dGammaM0; //For Euro sections correction due to centroit mass needed
                        double Mst_Rd = StiffenerInspector.Stiffeners.dWidthWebStiff *
                                        StiffenerInspector.Stiffeners.dWidthWebStiff * StiffenerInspector.Stiffeners.dThickWebStiff *
                                        StiffenerInspector.Stiffeners.mMaterial.Fy / (4 * dGammaM0);
                        Mc_Rd = Mc_Rd / 1000; //N·m to kN·m
                        Mst_Rd = Mst_Rd / 1000; //N·m to kN·m

                        // For example, NSt = 2, NSl = 2, Mc = 1, Mst = 3 and ds = 400 give valD =
                        // 4 × 1000 / 400 = 10 and valE = (2000 + 6000) / 400 = 20. The smaller,
                        // 10, is added.
                        double dValD = (NSt + NSl) * Mc_Rd * 1000 / ds; //kN to N
                        double dValE = (NSt * Mc_Rd * 1000 + NSl * Mst_Rd * 1000) / ds; //kN to N
                        double dCorrectionOptimalFormula = Math.Min(dValD, dValE);
                        beforeformula = GenericString.Format(Prompts.Instance["JFormulaColumnWebPanelInShear"], dVWpEd, dVWpRd, dValD, dValE);
                        dVWpRd = dVWpRd + dCorrectionOptimalFormula;
                        subCasesValues = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Vals_BasePlate"],
                            NSt + NSl, Mc_Rd, ds, NSt, Mc_Rd, NSl, Mst_Rd, ds);
                    }
                }
                formula = "";
                if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
                {
                    // The values line is chosen by joint type. Base plates show the supplied
                    // shear, and other joints show the moment, lever arm and axial terms behind
                    // dVWpEd.
                    formula = GenericString.Format(Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals3"],
                        Math.Abs(dVWpEd), (0.9), m_ColumnProfData.Material.Fy, dVShearArea, Math.Sqrt(3.0), dGammaM0) + subCasesValues;
                }
                else
                {
                    formula = GenericString.Format(Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals"],
                        dM, dHf, Math.Abs(dN), (0.9), m_ColumnProfData.Material.Fy, dVShearArea, Math.Sqrt(3.0), dGammaM0) + subCasesValues;
                }

                m_Report.AddParagraph(formula, ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                // The comparison line exists only when a stiffener min-of-two correction was
                // computed. Otherwise it stays empty and is skipped.
                if (beforeformula.Length != 0)
                {
                    m_Report.AddParagraph(beforeformula, ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                }
                // The magnitude of the design shear is compared, so a negative moment still loads
                // the panel. The resistance includes every added contribution.
                result |= m_Report.Inequality("Inequality_Force", Math.Abs(dVWpEd), dVWpRd);
            }
            else //NORMAL CASE
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnShear_Formula"]);

                if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
                {
                    // Base plates report the circular column shear formula and its values, even in
                    // this unstiffened branch.
                    m_Report.AddParagraph(Prompts.Instance["JCheck_CircularColumnShear_Formula_Extended"]);
                    //values
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_CircularColumnShear_Formula_Extended_Vals"],
                        Math.Abs(dVWpEd), (0.9), m_ColumnProfData.Material.Fy, dVShearArea, Math.Sqrt(3.0), dGammaM0), ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnShear_Formula_Extended"]);
                    //values
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals"],
                        dM, dHf, Math.Abs(dN), (0.9), m_ColumnProfData.Material.Fy, dVShearArea, Math.Sqrt(3.0), dGammaM0), ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                }

                result |= m_Report.Inequality("Inequality_Force", Math.Abs(dVWpEd), dVWpRd);
            }

            //no more checks needed
            if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate)
            {
                // Base plates end after the shear check. The compression stage and the FcWc values
                // in StiffenerInspector are not updated for them.
                return result;
            }
            //COLUMN COMPRESSION EN-1993 S-6.2.6.3 expression (6.23)
            //stiffener in weak can be directly modified:
            dVShearArea = m_ColumnProfData.ShearArea + (StiffenerInspector.Stiffeners.dLengthWebPl * Math.Min(StiffenerInspector.Stiffeners.dThicknessWebPl, m_ColumnProfData.tw));
            // Effective web thickness is the column web thickness scaled by the web doubler
            // influence factor held in StiffenerInspector.
            double dTWCWebDoubler = m_ColumnProfData.tw * StiffenerInspector.twc_WebDoublerInfluence; //t w eff factor
            // Effective width of web in compression: beam flange plus 2√2 weld throat, plus 5 ×
            // (tf + R), plus the plate thickness. For example, 16 + 11.3 + 5 × 42 + 20 ≈ 257.3.
            double dBeff = m_dSecBeamFlangeThickness + 2 * Math.Sqrt(2) * m_dFlangeWeldThickness +
            5 * (m_ColumnProfData.tf + m_ColumnProfData.R) + m_PlateData.Thick;//effective width

            //important factors
            double dOmegaWc = 1 / (Math.Sqrt(1 + 1.3 * Math.Pow(dBeff * dTWCWebDoubler / dVShearArea, 2)));//factor for weakened by shear wb
            // The longitudinal stress factor is fixed at 1.0, so column axial stress never reduces
            // this resistance.
            double dKbetawp = 1.0; //factor for interaction with shear (principal plane wp)

            //calculation of lambda parameter
            double dankawp = 0.932 * Math.Sqrt(dBeff * (m_ColumnProfData.H - 2 * (m_ColumnProfData.tf + m_ColumnProfData.R)) * m_ColumnProfData.Material.Fy / (m_ColumnProfData.Material.E * dTWCWebDoubler * dTWCWebDoubler));
            double dRho = 1.0;
            if (dankawp > 0.72)
                dRho = (dankawp - 0.2) / (dankawp * dankawp);

            double dNEd = 0.0; //compresion only
            // The design compression is the flange force with half the axial magnitude subtracted
            // for positive dN and added otherwise. A negative result triggers the "verification
            // not necessary" note below, but the inequality is still written.
            if (dN > 0)
                dNEd = (1000 * dM / dHf) - Math.Abs(dN / 2.0);
            else
                dNEd = ((1000 * dM / dHf) + Math.Abs(dN / 2.0));

            double dCapacity = (dOmegaWc * dKbetawp * dBeff * dTWCWebDoubler * m_ColumnProfData.Material.Fy) / dGammaM0;
            double dCapacityKwca = (dOmegaWc * dKbetawp * dRho * dBeff * dTWCWebDoubler * m_ColumnProfData.Material.Fy) / dGammaM1;
            // The governing resistance is the smaller of the yield form with γM0 and the local
            // buckling form with ρ and γM1. Both are stored in StiffenerInspector before any
            // stiffener additions.
            double dCapacityOptimized = Math.Min(dCapacity, dCapacityKwca);
            StiffenerInspector.FcWcEd = dNEd;
            StiffenerInspector.FcWcRd = dCapacityOptimized;

            m_Report.AddSection(Prompts.Instance["JCheck_ColumnCompression"]);

            double beforeCorrectionVal = StiffenerInspector.FcStRd;
            // The stiffener compression resistance is counted only when the unstiffened web is
            // insufficient. Otherwise it is zeroed, so the plain formula is reported.
            if (beforeCorrectionVal > 1e-6 && (dNEd - Math.Min(dCapacity, dCapacityKwca)) < 0)
            {
                beforeCorrectionVal = 0.0;
            }
            if (dNEd < 0.0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                m_Report.AddParagraph("");
            }
            // The enhanced compression formula is used when a stiffener term survived, or when a
            // diagonal exists and the stored force still exceeds the stored resistance plus that
            // term.
            if (beforeCorrectionVal > 1E-6 || (StiffenerInspector.FcDiagStRd > 1E-6 && ((StiffenerInspector.FcWcEd - StiffenerInspector.FcWcRd - beforeCorrectionVal) > 0.0)))
            {
                String subCases = "";
                String subCasesValues = "";
                String qualitativeFormula = "";
                if (beforeCorrectionVal > 1E-6)
                {
                    subCases = " " + Prompts.Instance["JCheck_CompressionStiff_Influence_Formula"];
                    subCasesValues = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], StiffenerInspector.FcStRd);
                    dCapacityOptimized += StiffenerInspector.FcStRd;
                }

                // Within the enhanced branch, the diagonal term is added if it is positive or if
                // the remaining shortfall is positive. A shortfall alone therefore adds a diagonal
                // value of zero or less.
                if (StiffenerInspector.FcDiagStRd > 1E-6 || StiffenerInspector.FcWcEd - StiffenerInspector.FcWcRd - beforeCorrectionVal > 0.0)
                {
                    subCases = subCases + " " + Prompts.Instance["JCheck_DiagonalCompression_Influence_Formula"];
                    subCasesValues = subCasesValues + " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], StiffenerInspector.FcDiagStRd);
                    dCapacityOptimized += StiffenerInspector.FcDiagStRd;
                }

                qualitativeFormula = Prompts.Instance["JCheck_ColumnCompression_Formula"] + subCases;
                m_Report.AddParagraph(qualitativeFormula);
                qualitativeFormula = Prompts.Instance["JCheck_ColumnCompression_Formula_Extended"] + Prompts.Instance["JCheck_ColumnCompression_Formula_Extended2"];
                if (dN > 0)
                {
                    // All '+' signs in the combined formula text become '-' for positive dN,
                    // mirroring the subtraction at the start of this stage.
                    qualitativeFormula = qualitativeFormula.Replace("+", "-");
                }
                qualitativeFormula = qualitativeFormula + subCases;
                m_Report.AddParagraph(qualitativeFormula);
                String formula = "";
                if (dN < 0)
                {
                    formula = GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"], dM, dHf, Math.Abs(dN), (dOmegaWc),
                        (dKbetawp), dBeff, dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM0, (dOmegaWc), (dKbetawp), dRho, dBeff, dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM1) + subCasesValues;
                }
                else
                {
                    formula = GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"].Replace("+", "-"), dM, dHf,
                        Math.Abs(dN), (dOmegaWc), (dKbetawp), dBeff, dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM0, (dOmegaWc), (dKbetawp), dRho, dBeff,
                        dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM1) + subCasesValues;
                }
                m_Report.AddParagraph(formula, ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                // Shows which of the two unstiffened capacities governs. Any stiffener additions
                // appear only in the values line above and in the final comparison.
                formula = GenericString.Format(Prompts.Instance["JFEqualMin2F"], Math.Min(dCapacity, dCapacityKwca), dCapacity, dCapacityKwca);
                m_Report.AddParagraph(formula, ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                result |= m_Report.Inequality("Inequality_Force", dNEd, dCapacityOptimized);
            }
            else
            {
                // Plain case: the formula, the sign-adjusted extended formula, its values and the
                // min-of-two line, followed by a comparison against the unstiffened capacity.
                m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnCompression_Formula"]);
                String conditionality = Prompts.Instance["JCheck_ColumnCompression_Formula_Extended"] + Prompts.Instance["JCheck_ColumnCompression_Formula_Extended2"];
                if (dN < 0)
                {
                    m_Report.AddParagraph(conditionality);
                }
                else
                {
                    m_Report.AddParagraph(conditionality.Replace("+", "-"));
                }
                if (dN < 0)
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"], dM, dHf, Math.Abs(dN),
                        (dOmegaWc), (dKbetawp), dBeff, dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM0,
                        (dOmegaWc), (dKbetawp), dRho, dBeff, dTWCWebDoubler,
                        m_ColumnProfData.Material.Fy, dGammaM1), ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                }
                else
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"].Replace("+", "-"), dM, dHf,
                        Math.Abs(dN), (dOmegaWc), (dKbetawp), dBeff, dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM0, (dOmegaWc), (dKbetawp), dRho, dBeff,
                        dTWCWebDoubler, m_ColumnProfData.Material.Fy, dGammaM1), ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                }
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JFEqualMin2F"], Math.Min(dCapacity, dCapacityKwca), dCapacity, dCapacityKwca), ParagraphStatus.NormalStandard | ParagraphStatus.NormalStandard);
                result |= m_Report.Inequality("Inequality_Force", dNEd, dCapacityOptimized);
            }
            // The state combines the slenderness, shear and compression comparisons.
            return result;
        }

        /// <summary>
        /// Calculates NSt which is the number of stiffeners along the longer side.
        /// Changes in function of kParallelWithWeb
        /// </summary>
        /// <param name="numberOfStiffeners"></param>
        /// <param name="bCircularPlate">Flags if the task is mainly for tubes or not</param>
        /// <returns></returns>
        private double CalculateNST(int numberOfStiffeners, bool bCircularPlate)
        {
            double dDegreesOnSep = 0;
            double[] adDegreesOnSep = new double[numberOfStiffeners];
            if (bCircularPlate)
            {
                // Integer division, so 5 stiffeners give 72° but 7 give 51°. A count of zero
                // throws DivideByZeroException here.
                dDegreesOnSep = 360 / numberOfStiffeners;
                // The first stiffener's angle depends on parity and direction. Odd counts start on
                // the load axis (0°), or offset by 90° minus the spacing. Even counts start half a
                // spacing off the axis, or 90° minus that.
                if ((numberOfStiffeners % 2) != 0)
                {
                    if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
                    {
                        adDegreesOnSep[0] = 0.0;
                    }
                    else
                    {
                        adDegreesOnSep[0] = Math.Abs(90.0 - dDegreesOnSep);
                    }
                }
                else
                {
                    if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
                    {
                        adDegreesOnSep[0] = dDegreesOnSep / 2.0;
                    }
                    else
                    {
                        adDegreesOnSep[0] = Math.Abs(90.0 - (dDegreesOnSep / 2.0));
                    }
                }
                double dValue = adDegreesOnSep[0];
                // Each next stiffener advances by the spacing. The running angle wraps above 180
                // and is folded from 90–180 back into 0–90, so every cosine is non-negative. For
                // example, four stiffeners parallel to the web all end at 45°, giving 4 × 0.707 ≈
                // 2.83.
                for (int st = 1; st < numberOfStiffeners; st++)
                {
                    dValue += dDegreesOnSep;
                    if (dValue > 180)
                        dValue -= 180;
                    if (dValue >= 90 && dValue <= 180)
                    {
                        adDegreesOnSep[st] = (180.0 - dValue);
                    }
                    else
                    {
                        adDegreesOnSep[st] = dValue;
                    }
                }
            }
            else
            {
                if (numberOfStiffeners == 4)
                {
                    if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
                    {
                        // The diagonal angle from the load axis is atan of the half-dimensions, in
                        // radians, then converted to degrees. For example, W = 200 and H = 300
                        // give 33.7°, cos ≈ 0.832, so NSt ≈ 3.33.
                        dDegreesOnSep = Math.Atan((m_ColumnProfData.W / 2.0) / (m_ColumnProfData.H / 2.0));
                    }
                    else
                    {
                        dDegreesOnSep = Math.Atan((m_ColumnProfData.H / 2.0) / (m_ColumnProfData.W / 2.0));
                    }
                    dDegreesOnSep *= 180 / Math.PI;
                    for (int st = 0; st < numberOfStiffeners; st++)
                    {
                        adDegreesOnSep[st] = dDegreesOnSep;
                    }
                }
            }

            double dNSt = 0;
            for (int st = 0; st < adDegreesOnSep.Length; st++)
            {
                dNSt += Math.Cos(adDegreesOnSep[st] * Math.PI / 180.0);
            }
            return dNSt;
        }

        // Especial case of base plate calculations
        //calculates the distance taking account the 4 simmetric stiffeners of NON circular plates.
        private double CalculateDS()
        {
            if (m_StiffenerInspector.Stiffeners.bWebStiff)
            {
                IVector3d BaseX = new Vector3dClass();
                BaseX.Create(1, 0, 0);
                IVector3d BaseY = new Vector3dClass();
                BaseY.Create(0, 1, 0);
                IPoint3d p1 = new Point3dClass();
                IAugPolygon3d polyIx = new AugPolygon3dClass();
                IVertexInfo vi = new vertexInfoClass();
                // p1 is the origin at the top inner corner, p2 lies one stiffener height below it,
                // and p3 lies one width further in −X. These three points frame the outline.
                IPoint3d p2; Utils.movePoint(p1, BaseY, -m_StiffenerInspector.Stiffeners.dHeightWebStiff, out p2);
                IPoint3d p3; Utils.movePoint(p2, BaseX, -m_StiffenerInspector.Stiffeners.dWidthWebStiff, out p3);
                polyIx.AppendNewVertex(p1, vi);
                polyIx.AppendNewVertex(p2, vi);

                // Corner finishes 0–2 append a point raised by the corner size and a point set in
                // along the bottom. The convex and concave cases give the raised point arc vertex
                // info centred on p3, with opposite normals X×Y and Y×X. Finish 3 adds no corner
                // points, and any other value does the same.
                switch ((int)m_StiffenerInspector.Stiffeners.nCornerFinishWebStiff)
                {
                    case 0: //To the line
                        Utils.movePoint(p2, BaseY, m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out p2);
                        polyIx.AppendNewVertex(p2, vi);
                        IPoint3d p4; Utils.movePoint(p2, BaseY, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out p4);
                        Utils.movePoint(p4, BaseX, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out p4);
                        polyIx.AppendNewVertex(p4, vi);
                        break;
                    case 1: //convex
                        Utils.movePoint(p2, BaseY, m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out p2);
                        IVertexInfo viEx1 = new vertexInfoClass();
                        IVector3d NormalConvex = BaseX.CrossProduct(BaseY);
                        viEx1.CreateFromCenterAndNormal(m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, p3, NormalConvex);
                        polyIx.AppendNewVertex(p2, viEx1);
                        IPoint3d pt4; Utils.movePoint(p2, BaseY, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pt4);
                        Utils.movePoint(pt4, BaseX, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pt4);
                        polyIx.AppendNewVertex(pt4, vi);
                        break;
                    case 2://concave
                        Utils.movePoint(p2, BaseY, m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out p2);
                        IVertexInfo viEx2 = new vertexInfoClass();
                        IVector3d NormalConcave = BaseY.CrossProduct(BaseX);
                        viEx2.CreateFromCenterAndNormal(m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, p3, NormalConcave);
                        polyIx.AppendNewVertex(p2, viEx2);
                        IPoint3d pt;
                        Utils.movePoint(p2, BaseY, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pt);
                        Utils.movePoint(pt, BaseX, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pt);
                        polyIx.AppendNewVertex(pt, vi);
                        break;
                    case 3: //extended
                        break;
                }

                IPoint3d p23;
                // The bottom crop raises the outer bottom point. The top width sets the last
                // vertex along the top edge before the polygon is reinitialised.
                Utils.movePoint(p3, BaseY, m_StiffenerInspector.Stiffeners.dBottomCropWebStiff, out p23); //bottom cut

                IPoint3d p4Ix;
                Utils.movePoint(p1, BaseX, -m_StiffenerInspector.Stiffeners.dWidthAtTopWebStiff, out p4Ix); //width on the top
                polyIx.AppendNewVertex(p3, vi);
                polyIx.AppendNewVertex(p23, vi);
                polyIx.AppendNewVertex(p4Ix, vi);
                polyIx.Reinitialize(true);
                double dArea = 0;
                // The area is filled by reference but is not used. Only the centroid's height
                // above the plane through p3 is returned.
                IPoint3d GravityCenter = polyIx.GetGravityCenter(ref dArea);
                IPlane p = new planeClass();
                p.CreateFromPointAndNormal(p3, BaseY);
                double length = p.get_DistanceTo(GravityCenter);
                return length;
            }
            return 0.0;
        }

        #region Getters and Setters
        /// <summary>
        /// Beam flange thickness enters the lever arm, the buckling strut area and the effective
        /// compression width.
        /// </summary>
        public double SecBeamFlangeThickness
        { get { return m_dSecBeamFlangeThickness; } set { m_dSecBeamFlangeThickness = value; } }

        public double SecBeamHeight
        { get { return m_dSecBeamHeight; } set { m_dSecBeamHeight = value; } }

        public double FlangeWeldThickness
        { get { return m_dFlangeWeldThickness; } set { m_dFlangeWeldThickness = value; } }

        /// <summary>
        /// Must be assigned before Check. Both check methods and CalculateDS read it without a null
        /// test.
        /// </summary>
        public StiffenersStrengthCheck StiffenerInspector
        { get { return m_StiffenerInspector; } set { m_StiffenerInspector = value; } }

        /// <summary>
        /// A positive value enables the buckling check. Zero or less disables it.
        /// </summary>
        public double BucklingMomentOfInertia
        { get { return m_dBucklingMomentOfInertia; } set { m_dBucklingMomentOfInertia = value; } }

        public double HaunchHeight
        { get { return m_dHaunchHeight; } set { m_dHaunchHeight = value; } }

        public eLoadDirection LoadDirection
        { get { return m_LoadDirection; } set { m_LoadDirection = value; } }

        public double HalfOfStiffWidth
        { get { return m_dHalfOfStiffWidth; } set { m_dHalfOfStiffWidth = value; } }

        public PlateData PlateData
        { get { return m_PlateData; } set { m_PlateData = value; } }

        /// <summary>
        /// Write-only. Read only by the BasePlateCut slenderness rule in CheckColumn.
        /// </summary>
        public double MainCustumHeight
        { set { m_dMainCustumHeight = value; } }

        /// <summary>
        /// Write-only. Read only as ds for BasePlateCut joints in the web stiffener shear case.
        /// </summary>
        public double CenterlinesStiffenersDist
        { set { m_dCenterlinesStiffenersDist = value; } }

        #endregion
    }
}
