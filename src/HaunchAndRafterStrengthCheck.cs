/*
 * Runs the haunch and rafter strength checks of a joint and writes every step, formula and value
 * into a JointDesignReport. A caller sets the haunch geometry, angles and flags through the
 * properties, assigns StiffenerInspector, then calls Check with the moment, axial force, shear and
 * projected axial force. For each haunch that is present, Check verifies the geometric conditions
 * and the haunch flange resistance; it then checks the beam web against the web force that the
 * haunch force computation produced. ComputeHaunchDesignForces derives the internal forces,
 * CheckHaunch keeps the per-side flange forces in fields that the properties expose, and every
 * check result is merged into one CheckState with bitwise OR.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using System;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the geometry of up to two haunches (top and bottom) on one beam and checks each of
    /// them in turn. It also records the forces it derives for later readers.
    /// </summary>
    internal class HaunchAndRafterStrengthCheck
    {
        /// <summary>
        /// Formats localized prompts with numeric values for the report paragraphs; it is built
        /// from the UnitsManager passed to the constructor.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report;
        private DesignSystem m_DesignSystem;
        private EC3Joints m_EC3Joint;

        //Section properties
        private ProfileData profData_SecBeam;
        /// <summary>
        /// Beam flange and height as set through the properties; the plastic modulus calls use
        /// these values, while the lever arm heights use profData_SecBeam.H and tf.
        /// </summary>
        private double m_dSecBeamFlange;
        private double m_dSecBeamHeight;
        /// <summary>
        /// Column height, used only in the bottom haunch moment. Half of it, projected by cos(alpha
        /// bottom), is added to the shear lever arm.
        /// </summary>
        private double m_dColumnHeight;

        private Material m_HaunchMaterial;
        private Material m_SecBeamMaterial;

        //Top Haunch properties
        private bool m_bTopHaunch;
        /// <summary>
        /// Web, flange, height, length and width of the top haunch. The shear area adds the web
        /// times the height even when no top haunch is present, so these fields should stay zero in
        /// that case.
        /// </summary>
        private double m_dTopHaunchWeb;
        private double m_dTopHaunchFlange;
        private double m_dTopHaunchHeight;
        private double m_dTopHaunchLength;
        private double m_dTopHaunchWidth;
        /// <summary>
        /// Angles in radians: VerifyConditions converts them with 180/PI, and the force split uses
        /// them directly in Cos and Sin.
        /// </summary>
        private double m_dAlphaTop;
        private double m_dBetaTop;

        //Bottom Haunch properties
        private bool m_bBottomHaunch;
        private double m_dBottomHaunchWeb;
        private double m_dBottomHaunchFlange;
        private double m_dBottomHaunchHeight;
        private double m_dBottomHaunchLength;
        private double m_dBottomHaunchWidth;
        private double m_dAlphaBottom;
        private double m_dBetaBottom;

        //Additional plate thickness for the haunch tension check
        private double m_dAdditionalPlateThickness;

        //Section weld thickness
        private double m_dBeamWeldThickness;

        //Haunch and Beam forces with generic denomination
        double m_dFfHEd_sloped_top;
        /// <summary>
        /// Per-side flange forces that CheckHaunch writes. They start at Double.MaxValue, so a
        /// reader can tell that a side has not been computed.
        /// </summary>
        double m_dFfHEd_top;
        double m_dFfBEd_sloped_top;
        double m_dFfHEd_sloped_bottom;
        double m_dFfHEd_bottom;
        double m_dFfBEd_sloped_bottom;

        //Stiffener influence
        private StiffenersStrengthCheck m_StiffenerInspector;

        //bool to indicate whether haunch flange is missing
        private bool m_bHaunchFlangeMissing;

        /// <summary>
        /// Both haunch flags start false, so Check reports only the beam web until TopHaunch or
        /// BottomHaunch is set.
        /// </summary>
        public HaunchAndRafterStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, ProfileData _profData_SecBeam, Material _HaunchMaterial, Material _SecBeamMaterial)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);

            profData_SecBeam = _profData_SecBeam;

            m_DesignSystem = _DesignSystem;

            m_bTopHaunch = false;
            m_bBottomHaunch = false;

            m_HaunchMaterial = _HaunchMaterial;
            m_SecBeamMaterial = _SecBeamMaterial;

            // Default weld thickness. CheckBeam adds 2·√2 times this value to the effective web
            // width, so 4 contributes about 11.31.
            m_dBeamWeldThickness = 4;

            // Double.MaxValue marks "not yet computed" for each stored force. A side whose haunch
            // is never checked keeps this value.
            m_dFfHEd_sloped_top = Double.MaxValue;
            m_dFfHEd_top = Double.MaxValue;
            m_dFfBEd_sloped_top = Double.MaxValue;
            m_dFfHEd_sloped_bottom = Double.MaxValue;
            m_dFfHEd_bottom = Double.MaxValue;
            m_dFfBEd_sloped_bottom = Double.MaxValue;

            m_bHaunchFlangeMissing = false;
        }

        //Haunch and Rafter strength checks
        public CheckState Check(double dM, double dN, double dV, double dN_proj)
        {
            // Each check's state is OR-ed into this result, so one combined state is returned for
            // all haunches and the beam.
            CheckState ret = CheckState.eVerificationIsMet;
            // Receives the web force from each CheckHaunch call. If both haunches exist, the
            // bottom value overwrites the top one before CheckBeam runs; with no haunch it stays
            // 0.0, which sends CheckBeam to its tension branch.
            double dFWbEd = 0.0;

            if (m_bTopHaunch)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_Haunch_Top"]);
                // The geometric conditions are reported before the resistance check. Both use the
                // same beam web and flange thicknesses but the top haunch's own dimensions.
                ret |= VerifyConditions(m_dAlphaTop, m_dBetaTop, profData_SecBeam.tw, m_dTopHaunchWeb, profData_SecBeam.tf, m_dTopHaunchFlange);
                ret |= CheckHaunch(dM, dN, dV, dN_proj, true, out dFWbEd);
            }

            if (m_bBottomHaunch)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_Haunch_Bottom"]);
                ret |= VerifyConditions(m_dAlphaBottom, m_dBetaBottom, profData_SecBeam.tw, m_dBottomHaunchWeb, profData_SecBeam.tf, m_dBottomHaunchFlange);
                ret |= CheckHaunch(dM, dN, dV, dN_proj, false, out dFWbEd);
            }

            // The beam chapter is always written, even when no haunch flag is set.
            m_Report.AddChapter(Prompts.Instance["JCheck_Beam"]);
            ret |= CheckBeam(dM, dN, dV, dN_proj, dFWbEd);

            return ret;
        }

        private UnitFormattableString GenericString
        {
            get => m_UnitFormattableString;
        }

        /// <summary>
        /// Reports three geometric conditions: the haunch web against the beam web, the haunch
        /// flange against the beam flange (skipped when the flange is missing), and the angle
        /// between the haunch and the beam against 45 degrees.
        /// </summary>
        private CheckState VerifyConditions(double dAlpha, double dBeta, double dTwb, double dTwh, double dTfb, double dTfh)
        {
            CheckState ret = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheckBolts_Conditions"]);

            m_Report.AddSubSection(Prompts.Instance["JCheck_Haunch_Conditions1"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Conditions1_Formula"]);
            ret |= m_Report.Inequality("Inequality_Distance", dTwb, dTwh);

            // Only provide the check for the flange if the haunch has flange data
            if (!m_bHaunchFlangeMissing)
            {
                // Skipped when HaunchFlangeMissing is set, because no haunch flange thickness is
                // available to compare.
                m_Report.AddSubSection(Prompts.Instance["JCheck_Haunch_Conditions2"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Conditions2_Formula"]);
                ret |= m_Report.Inequality("Inequality_Distance", dTfb, dTfh);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_Haunch_Conditions3"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Conditions3_Formula"], 45.0));
            // The angles are given in radians and converted to degrees for display only. For
            // example, beta 0.5236 rad is shown as 30.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Conditions3_Formula_Extended"], dBeta * 180 / Math.PI, dAlpha * 180 / Math.PI, 45.0), AstDocReport.ParagraphStatus.NormalStandard);
            // Only the absolute difference matters, so beta 30° with alpha 0° and beta 0° with
            // alpha 30° both compare 30 against 45.
            ret |= m_Report.Inequality("Inequality_Angle", Math.Abs(dBeta - dAlpha) * 180 / Math.PI, 45);

            return ret;
        }

        /// <summary>
        /// Computes the haunch forces for one side, stores them, then checks the haunch flange in
        /// tension when the force is negative or near zero, or in compression otherwise. The web
        /// force goes back to Check through dFWbEd.
        /// </summary>
        private CheckState CheckHaunch(double dM, double dN, double dV, double dN_proj, bool bOnTop, out double dFWbEd)
        {
            CheckState ret = CheckState.eVerificationIsMet;

            // The partial factor comes from the shared calculation instance, so the report and the
            // resistances use the same value as the rest of the joint.
            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

            double dFfBEd;
            double dFfBEd_sloped;
            double dMEdHaunch;
            double dFfHEd;
            double dFfHEd_sloped;

            //First compute all the internal forces: 
            ComputeHaunchDesignForces( dM, dN, dV, dN_proj, bOnTop, out dFfBEd, out dFfBEd_sloped, out dMEdHaunch, out dFfHEd, out dFfHEd_sloped, out dFWbEd);
            
            //Store the results in the entire class
            if (bOnTop)
            {
                // The stored values come from whichever Check call ran last; a later call on the
                // same instance overwrites them.
                m_dFfHEd_sloped_top = dFfHEd_sloped;
                m_dFfHEd_top = dFfHEd;
                m_dFfBEd_sloped_top = dFfBEd_sloped;
            }
            else
            {
                m_dFfHEd_sloped_bottom = dFfHEd_sloped;
                m_dFfHEd_bottom = dFfHEd;
                m_dFfBEd_sloped_bottom = dFfBEd_sloped;
            }

            //Don't provide checks if the flange of the haunch is missing
            if (m_bHaunchFlangeMissing)
            {
                // The forces are already stored and dFWbEd is already set, so the beam check still
                // runs when the flange is missing. Only the flange resistance section is left out.
                return ret;
            }

            // A value within 1e-6 of zero counts as tension. The sign is dropped afterwards, so
            // the comparison uses the magnitude.
            if (dFfHEd < 0.0 || Math.Abs(dFfHEd)<1e-6)
            {
                dFfHEd = Math.Abs(dFfHEd);
                m_Report.AddSection(Prompts.Instance["JCheck_Haunch_Tension"]);

                double dHeight = 0.0;
                // When both haunches exist, the lever arm spans the sloped beam depth plus both
                // haunch heights measured to their flange centres, using the bottom angle. For
                // example, with H 400, cos 1, and both haunches 300 high with 10 mm flanges: 400 +
                // 295 + 295 = 990.
                if (!bOnTop && m_bTopHaunch || bOnTop && m_bBottomHaunch)
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) +
                              (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0) +
                              (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0);
                }
                else if (!bOnTop)
                {
                    // Single bottom haunch: the sloped beam depth minus half the beam flange plus
                    // the haunch height to its flange centre. For example: 400 − 6.75 + (300 − 5)
                    // = 688.25.
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) -
                                profData_SecBeam.tf / 2.0 +
                                (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0);
                }
                else
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaTop) -
                               profData_SecBeam.tf / 2.0 +
                               (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0);
                }

                // The shear area adds both haunch webs (height × web) to the beam's own shear
                // area. A side that is not present contributes nothing only if its fields are
                // zero.
                double dShearArea = profData_SecBeam.ShearArea +
                                           m_dTopHaunchHeight * m_dTopHaunchWeb +
                                           m_dBottomHaunchHeight * m_dBottomHaunchWeb;

                // Uses the weaker of the two steels, so the shear resistance never exceeds what
                // the lower yield strength allows.
                double dV_pl_Rd = Math.Min(m_HaunchMaterial.Fy, m_SecBeamMaterial.Fy) * dShearArea / (gammaM0 * Math.Sqrt(3));
                // Shear reduction factor. For example, with dV = 0.75·VplRd and gammaM0 = 1.0: (1
                // − (1.5 − 1)²)/1 = 0.75. Here the result is taken as an absolute value; the
                // compression branch leaves it signed.
                double rho = Math.Abs((1 - Math.Pow(2 * dV / dV_pl_Rd - 1, 2)) / gammaM0);

                // Up to and including half the plastic shear resistance, shear is ignored and rho
                // is reset to 1. Utils.Equals makes the boundary value fall on this side.
                if ((dV < 0.5 * dV_pl_Rd) || Utils.Equals(dV, 0.5 * dV_pl_Rd))
                {
                    rho = 1.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant1_Formula"]);
                    m_Report.AddParagraph("");
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant2_Formula"]);
                    m_Report.AddParagraph("");
                }

                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Tension_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Tension_Formula_Extended"]);

                double WpByHalfPl = 0.0;
                double NtRd = 0.0;
                if (!bOnTop)
                {
                    // Bending capacity of the combined beam-and-haunch section, reduced by rho and
                    // scaled by the haunch yield strength. The report shows it divided by 1e3.
                    WpByHalfPl = rho * m_HaunchMaterial.Fy * PlasticModulus.GetSectionPlasticModulus4Haunch(m_dSecBeamFlange,
                        profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W, m_dBottomHaunchFlange, m_dBottomHaunchWeb, m_dBottomHaunchHeight, m_dBottomHaunchWidth);
                    // The resistance is the smaller of two values: the bending capacity divided by
                    // the lever arm less one flange thickness, and the tension capacity of the
                    // haunch flange plus any additional plate over the haunch width.
                    NtRd = Math.Min(WpByHalfPl / (dHeight - m_dBottomHaunchFlange), (m_dBottomHaunchFlange + m_dAdditionalPlateThickness) * m_dBottomHaunchWidth * m_HaunchMaterial.Fy);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, WpByHalfPl / 1e3, dHeight, m_dBottomHaunchFlange, m_dBottomHaunchFlange, m_dAdditionalPlateThickness, m_dBottomHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.NormalStandard);
                }
                else
                {
                    WpByHalfPl = rho * m_HaunchMaterial.Fy * PlasticModulus.GetSectionPlasticModulus4Haunch(m_dSecBeamFlange,
                        profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W, m_dTopHaunchFlange, m_dTopHaunchWeb, m_dTopHaunchHeight, m_dTopHaunchWidth);
                    NtRd = Math.Min(WpByHalfPl / (dHeight - m_dTopHaunchFlange), (m_dTopHaunchFlange + m_dAdditionalPlateThickness) * m_dTopHaunchWidth * m_HaunchMaterial.Fy);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, WpByHalfPl / 1e3, dHeight, m_dTopHaunchFlange, m_dTopHaunchFlange, m_dAdditionalPlateThickness, m_dTopHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.NormalStandard);
                }
                // The force magnitude is compared against the smaller resistance, and the result
                // is merged into ret.
                ret |= m_Report.Inequality("Inequality_Force", dFfHEd, NtRd);
            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheck_Haunch_Compression"]);

                bool bCase1 = true;
                // Selects between two compression formulas by comparing the combined haunch and
                // beam height against 600. Above it, Case 2 applies and the flange term is divided
                // by 0.8.
                if (!bOnTop && m_dBottomHaunchHeight + m_dSecBeamHeight > 600 ||
                    bOnTop && m_dTopHaunchHeight + m_dSecBeamHeight > 600)
                {
                    bCase1 = false;
                }

                // Same lever arm selection as the tension branch: both haunches, bottom only, or
                // top only.
                double dHeight = 0.0;
                if (!bOnTop && m_bTopHaunch || bOnTop && m_bBottomHaunch)
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) +
                              (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0) + 
                              (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0);
                }
                else if (!bOnTop)
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) -
                                profData_SecBeam.tf / 2.0 +
                                (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0) ;
                }
                else
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaTop) -
                               profData_SecBeam.tf / 2.0 + 
                               (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0) ;
                }

                double dShearArea = profData_SecBeam.ShearArea +
                                           m_dTopHaunchHeight * m_dTopHaunchWeb +
                                            m_dBottomHaunchHeight * m_dBottomHaunchWeb;

                double dV_pl_Rd = Math.Min(m_HaunchMaterial.Fy, m_SecBeamMaterial.Fy) * dShearArea / (gammaM0 * Math.Sqrt(3));
                // Unlike the tension branch there is no Math.Abs here. The value matters only when
                // dV exceeds half of VplRd, because below that it is replaced by 1.
                double rho = (1 - Math.Pow(2 * dV / dV_pl_Rd - 1, 2)) / gammaM0;
                
                if ((dV < 0.5 * dV_pl_Rd) || Utils.Equals(dV, 0.5 * dV_pl_Rd))
                {
                    rho = 1.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant1_Formula"]);
                    m_Report.AddParagraph("");
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant2_Formula"]);
                    m_Report.AddParagraph("");
                }

                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Compression_Formula"]);

                double NtRd = 0.0;
                // Case 1 keeps the flange term unscaled. Case 2 divides it by 0.8, which raises
                // that cap by a factor of 1.25 before Math.Min picks the smaller value.
                if (bCase1)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1"]);
                    if (!bOnTop)
                    {
                        double WpByHalfPl = rho * m_HaunchMaterial.Fy * PlasticModulus.GetSectionPlasticModulus4Haunch(m_dSecBeamFlange,
                            profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W, m_dBottomHaunchFlange, m_dBottomHaunchWeb, m_dBottomHaunchHeight, m_dBottomHaunchWidth);
                        NtRd = Math.Min(WpByHalfPl / (dHeight - m_dBottomHaunchFlange), 
                            (m_dBottomHaunchFlange + m_dAdditionalPlateThickness) * m_dBottomHaunchWidth * m_HaunchMaterial.Fy);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, WpByHalfPl / 1e3, dHeight, 
                            m_dBottomHaunchFlange, m_dBottomHaunchFlange, m_dAdditionalPlateThickness, m_dBottomHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.NormalStandard);
                    }
                    else
                    {
                        double WpByHalfPl = rho * m_HaunchMaterial.Fy * PlasticModulus.GetSectionPlasticModulus4Haunch(m_dSecBeamFlange,
                            profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W, m_dTopHaunchFlange, m_dTopHaunchWeb, m_dTopHaunchHeight, m_dTopHaunchWidth);
                        NtRd = Math.Min(WpByHalfPl / (dHeight - m_dTopHaunchFlange), 
                            (m_dTopHaunchFlange + m_dAdditionalPlateThickness) * m_dTopHaunchWidth * m_HaunchMaterial.Fy);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, WpByHalfPl / 1e3, dHeight, 
                            m_dTopHaunchFlange, m_dTopHaunchFlange,m_dAdditionalPlateThickness, m_dTopHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.NormalStandard);
                    }
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended2"]);
                    if (!bOnTop)
                    {
                        double WpByHalfPl = rho * m_HaunchMaterial.Fy * PlasticModulus.GetSectionPlasticModulus4Haunch(m_dSecBeamFlange,
                            profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W, m_dBottomHaunchFlange, m_dBottomHaunchWeb, m_dBottomHaunchHeight, m_dBottomHaunchWidth);
                        // For example, a 10 mm flange with no plate, 200 wide and Fy 355 gives
                        // 710000 in Case 1 and 887500 here.
                        NtRd = Math.Min(WpByHalfPl / (dHeight - m_dBottomHaunchFlange), 
                            (m_dBottomHaunchFlange + m_dAdditionalPlateThickness) * m_dBottomHaunchWidth * m_HaunchMaterial.Fy / 0.8);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended2_Vals"], dFfHEd, WpByHalfPl / 1e3, dHeight,
                            m_dBottomHaunchFlange, m_dBottomHaunchFlange, m_dAdditionalPlateThickness , m_dBottomHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.NormalStandard);
                    }
                    else
                    {
                        double WpByHalfPl = rho * m_HaunchMaterial.Fy * PlasticModulus.GetSectionPlasticModulus4Haunch(m_dSecBeamFlange,
                            profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W, m_dTopHaunchFlange, m_dTopHaunchWeb, m_dTopHaunchHeight, m_dTopHaunchWidth);
                        NtRd = Math.Min(WpByHalfPl / (dHeight - m_dTopHaunchFlange), 
                            (m_dTopHaunchFlange + m_dAdditionalPlateThickness) * m_dTopHaunchWidth * m_HaunchMaterial.Fy / 0.8);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended2_Vals"], dFfHEd, WpByHalfPl / 1e3, dHeight,
                            m_dTopHaunchFlange, m_dTopHaunchFlange, m_dAdditionalPlateThickness,  m_dTopHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.NormalStandard);
                    }
                }
                // dFfHEd keeps its sign in this branch, where it is positive, so it is compared
                // directly with NtRd.
                ret |= m_Report.Inequality("Inequality_Force", dFfHEd, NtRd);
            }

            return ret;
        }

        //Check the beam web against the force transferred by the haunch
        private CheckState CheckBeam(double dM, double dN, double dV, double dN_proj, double dFWbEd)
        {
            // Only one beam web check runs, either compression or tension, chosen by the sign of
            // dFWbEd and by which haunch exists.
            CheckState ret = CheckState.eVerificationIsMet;

            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double gammaM1 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");

            //Compute Weff,wp
            double Weff_wp = 0.0;
            if (m_bTopHaunch)
            {
                // Effective web width: the haunch flange, plus 2·√2 times the weld thickness, plus
                // 5 times (beam flange + root radius). For example: 10 + 11.31 + 5·(13.5 + 21) =
                // 193.81. The top haunch flange is used whenever a top haunch exists.
                Weff_wp = m_dTopHaunchFlange + 2.0 * Math.Sqrt(2) * m_dBeamWeldThickness + 5.0 * (profData_SecBeam.tf + profData_SecBeam.R);
            }
            else
            {
                Weff_wp = m_dBottomHaunchFlange + 2.0 * Math.Sqrt(2) * m_dBeamWeldThickness + 5.0 * (profData_SecBeam.tf + profData_SecBeam.R);
            }

            // The shear area here is simply the full beam height times the web thickness. It feeds
            // the interaction factor on the next line.
            double AVC = (profData_SecBeam.H * profData_SecBeam.tw);
            // The reduction grows with the effective width relative to the shear area. For
            // example, with Weff·tw equal to half of AVC: 1/√(1 + 1.3·0.25) ≈ 0.869.
            double rhoatNRd = 1 / Math.Sqrt(1 + 1.3 * Math.Pow(Weff_wp * profData_SecBeam.tw / AVC, 2));

            //Compute beta
            double hw = profData_SecBeam.H - 2 * (profData_SecBeam.tf + profData_SecBeam.R);
            // Web slenderness, computed over the clear web height between the flanges and root
            // radii.
            double lambdap = 0.932 * Math.Sqrt(Weff_wp * hw * m_SecBeamMaterial.Fy / (m_SecBeamMaterial.E * Math.Pow(profData_SecBeam.tw, 2)));
            double betaM = 1;
            // Up to 0.72 there is no buckling reduction; beyond it, for example λ = 1.0 gives
            // betaM = 0.8/1 = 0.8.
            if (lambdap > 0.72)
            {
                betaM = (lambdap - 0.2) / Math.Pow(lambdap, 2);
            }

            double dFc_wb_Rd = 0.0;
            // The web is checked in compression for a positive force with a bottom haunch, or a
            // negative force with a top haunch. Every other case, including a zero force, is
            // treated as tension.
            if ((dFWbEd > 0.0 && m_bBottomHaunch) || (dFWbEd< 0.0 && m_bTopHaunch))
            {
                dFWbEd = Math.Abs(dFWbEd);
                // The smaller of two resistances governs: web yielding with gammaM0, and
                // buckling-reduced resistance with gammaM1.
                dFc_wb_Rd = Math.Min(rhoatNRd * 1 * Weff_wp * profData_SecBeam.tw * m_SecBeamMaterial.Fy / gammaM0,
                    rhoatNRd * 1 * betaM * Weff_wp * profData_SecBeam.tw * m_SecBeamMaterial.Fy / gammaM1);

                // StiffenerInspector must be assigned before Check runs, since both branches write
                // the web demand and resistance into it.
                StiffenerInspector.FcWbEd = dFWbEd;
                StiffenerInspector.FcWbRd = dFc_wb_Rd;
                m_Report.AddSection(Prompts.Instance["JCheck_Beam_Compression"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Compression_Formula"]);

                // The stiffener contribution is added only when the web alone is not enough and a
                // rafter stiffener exists with a non-zero resistance; otherwise the plain formula
                // is reported.
                if (dFWbEd < dFc_wb_Rd || dFc_wb_Rd == dFWbEd || !StiffenerInspector.Stiffeners.bRaftStiff || StiffenerInspector.FcRaftStRd < 1e-6)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Compression_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Beam_Compression_Formula_Vals"], Math.Abs(dFWbEd), rhoatNRd, 1, Weff_wp, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0,
                        rhoatNRd, 1, betaM, Weff_wp, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM1), AstDocReport.ParagraphStatus.NormalStandard);
                }
                else
                {
                    // The stiffener text is appended to the same formula and value paragraphs, so
                    // the report shows one combined expression.
                    string dummy = Prompts.Instance["JCheck_Beam_Compression_Formula_Extended"];
                    string dummy2 = GenericString.Format(Prompts.Instance["JCheck_Beam_Compression_Formula_Vals"], Math.Abs(dFWbEd), rhoatNRd, 1, Weff_wp, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0,
                        rhoatNRd, 1, betaM, Weff_wp, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM1);
                    string strCnclStiff = " " + Prompts.Instance["JCheck_RaftStiff_Compression_Influence"];
                    string strCnclStiff2 = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], StiffenerInspector.FcRaftStRd);
                    dummy += strCnclStiff;
                    dummy2 += strCnclStiff2;
                    m_Report.AddParagraph(dummy);
                    m_Report.AddParagraph(dummy2, AstDocReport.ParagraphStatus.NormalStandard);
                    // Sum the design resistance obtained by the beam web plates with the part of compression taken by the additional plates
                    dFc_wb_Rd +=StiffenerInspector.FcRaftStRd;
                }
            }
            else
            {
                // The tension resistance uses the effective width without the interaction or
                // buckling reductions.
                dFc_wb_Rd = Weff_wp * profData_SecBeam.tw * m_SecBeamMaterial.Fy / gammaM0;

                dFWbEd = Math.Abs(dFWbEd);
                StiffenerInspector.FtWbEd = dFWbEd;
                StiffenerInspector.FtWbRd = dFc_wb_Rd;
                m_Report.AddSection(Prompts.Instance["JCheck_Beam_Tension"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Tension_Formula"]);

                // Same rule as in compression: the tension stiffener resistance is added only when
                // the web alone falls short and the stiffener is present and contributes.
                if (dFWbEd < dFc_wb_Rd || dFc_wb_Rd == dFWbEd || !StiffenerInspector.Stiffeners.bRaftStiff || StiffenerInspector.FtRaftStRd < 1e-6)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Tension_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Beam_Tension_Formula_Vals"], Math.Abs(dFWbEd), Weff_wp, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0), AstDocReport.ParagraphStatus.NormalStandard);
                }
                else
                {
                    string dummy = Prompts.Instance["JCheck_Beam_Tension_Formula_Extended"];
                    string dummy2 = GenericString.Format(Prompts.Instance["JCheck_Beam_Tension_Formula_Vals"], Math.Abs(dFWbEd), Weff_wp, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0);
                    string strCnclStiff = " " + Prompts.Instance["JCheck_RaftStiff_Tension_Influence"];
                    string strCnclStiff2 = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"],
                        StiffenerInspector.FtRaftStRd);
                    dummy += strCnclStiff;
                    dummy2 += strCnclStiff2;
                    m_Report.AddParagraph(dummy);
                    m_Report.AddParagraph(dummy2, AstDocReport.ParagraphStatus.NormalStandard);
                    dFc_wb_Rd += StiffenerInspector.FtRaftStRd;
                }

            }
            // The final comparison uses the resistance including any stiffener share added above.
            ret |= m_Report.Inequality("Inequality_Force", Math.Abs(dFWbEd), dFc_wb_Rd);

            return ret;
        }

        //Compute the internal forces in the connection
        private void ComputeHaunchDesignForces(
            double dM, 
            double dN, 
            double dV,
            double dN_proj,
            bool bOnTop, 
            out double dFfBEd,
            out double dFfBEd_sloped,
            out double dMEdHaunch, 
            out double dFfHEd, 
            out double dFfHEd_sloped,
            out double dFWbEd)
        {
            // The bottom and top branches differ in the sign of the axial terms, the shear lever
            // arm and the angles they use. The top branch uses the bottom angle only in the
            // two-haunch lever arm.
            if (!bOnTop)
            {
                // The moment is scaled by 1e3 before combining with the shear times a length. For
                // the bottom side, the lever arm adds half the column height projected by
                // cos(alpha bottom).
                dMEdHaunch = dM * 1e3 - dV * (m_dBottomHaunchLength + m_dColumnHeight / (2.0 * Math.Cos(m_dAlphaBottom)));

                // Beam flange force from the reduced moment over the beam height, minus half the
                // axial force. dN enters with the opposite sign on the top side.
                dFfBEd = dMEdHaunch / profData_SecBeam.H - dN / 2.0;

                double dHeight = 0.0;
                if (!m_bTopHaunch)
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) -
                                profData_SecBeam.tf / 2.0 +
                                (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0);
                }
                else
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) +
                              (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0) +
                              (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0);
                }

                // The haunch flange force uses the full scaled moment, not dMEdHaunch, over the
                // lever arm. Half the projected axial force is taken off here and added on the top
                // side.
                dFfHEd = dM * 1e3 / dHeight - dN_proj/2.0;

                // The force along the sloped haunch flange. For example, beta 30° divides by cos
                // 30 ≈ 0.866, so 1000 becomes about 1155.
                dFfHEd_sloped = dFfHEd / Math.Cos(m_dBetaBottom);

                // The component of the sloped force across the beam, which CheckBeam checks
                // against the web. For example, 1155·sin 30° ≈ 577. Its sign follows dFfHEd and
                // selects CheckBeam's branch.
                dFWbEd = dFfHEd_sloped * Math.Sin(Math.Abs(m_dBetaBottom - m_dAlphaBottom));

                // The beam flange force left after the haunch flange takes its component along the
                // beam. It is stored for later readers and is not checked here.
                dFfBEd_sloped = dFfBEd - dFfHEd_sloped * Math.Cos(m_dBetaBottom - m_dAlphaBottom);
            }
            else
            {
                // The top side uses only the haunch length as the shear lever arm, with no column
                // term.
                dMEdHaunch = dM * 1e3 - dV * m_dTopHaunchLength;
                dFfBEd = dMEdHaunch / profData_SecBeam.H + dN / 2.0;

                double dHeight = 0.0;

                if (!m_bBottomHaunch)
                {
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaTop) -
                                profData_SecBeam.tf / 2.0 +
                                (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0);
                }
                else
                {
                    // With both haunches, the same combined lever arm as the bottom side is used,
                    // based on the bottom angle, so both sides divide dM by the same height.
                    dHeight = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) +
                              (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2.0) +
                              (m_dTopHaunchHeight - m_dTopHaunchFlange / 2.0);
                }

                // Mirrors the bottom formula with the axial share added instead of subtracted.
                dFfHEd = dM * 1e3 / dHeight + dN_proj / 2.0;

                dFfHEd_sloped = dFfHEd / Math.Cos(m_dBetaTop);

                dFWbEd = dFfHEd_sloped * Math.Sin(Math.Abs(m_dBetaTop - m_dAlphaTop));

                dFfBEd_sloped = dFfBEd - dFfHEd_sloped * Math.Cos(m_dBetaTop - m_dAlphaTop);
            }
        }

        /// <summary>
        /// Plain setters with no checks; every value must be set before Check, since the
        /// calculations read the fields directly.
        /// </summary>
        public double SecBeamFlange { get => m_dSecBeamFlange; set => m_dSecBeamFlange = value; }
        public double SecBeamHeight { get => m_dSecBeamHeight; set => m_dSecBeamHeight = value; }
        public double ColumnHeight { get => m_dColumnHeight; set => m_dColumnHeight = value; }
        public bool TopHaunch { get => m_bTopHaunch; set => m_bTopHaunch = value; }
        public double TopHaunchWeb { get => m_dTopHaunchWeb; set => m_dTopHaunchWeb = value; }
        public double TopHaunchFlange { get => m_dTopHaunchFlange; set => m_dTopHaunchFlange = value; }
        public double TopHaunchHeight { get => m_dTopHaunchHeight; set => m_dTopHaunchHeight = value; }
        public double TopHaunchLength { get => m_dTopHaunchLength; set => m_dTopHaunchLength = value; }
        public double TopHaunchWidth { get => m_dTopHaunchWidth; set => m_dTopHaunchWidth = value; }
        public double AlphaTop { get => m_dAlphaTop; set => m_dAlphaTop = value; }
        public double BetaTop { get => m_dBetaTop; set => m_dBetaTop = value; }
        public bool BottomHaunch { get => m_bBottomHaunch; set => m_bBottomHaunch = value; }
        public double BottomHaunchWeb { get => m_dBottomHaunchWeb; set => m_dBottomHaunchWeb = value; }
        public double BottomHaunchFlange { get => m_dBottomHaunchFlange; set => m_dBottomHaunchFlange = value; }
        public double BottomHaunchHeight { get => m_dBottomHaunchHeight; set => m_dBottomHaunchHeight = value; }
        public double BottomHaunchLength { get => m_dBottomHaunchLength; set => m_dBottomHaunchLength = value; }
        public double BottomHaunchWidth { get => m_dBottomHaunchWidth; set => m_dBottomHaunchWidth = value; }
        public double AlphaBottom { get => m_dAlphaBottom; set => m_dAlphaBottom = value; }
        public double BetaBottom { get => m_dBetaBottom; set => m_dBetaBottom = value; }
        public double AdditionalPlateThickness { get => m_dAdditionalPlateThickness; set => m_dAdditionalPlateThickness = value; }
        public double BeamWeldThickness { get => m_dBeamWeldThickness; set => m_dBeamWeldThickness = value; }

        /// <summary>
        /// Results written by CheckHaunch. They read Double.MaxValue for a side whose haunch was
        /// not checked, and the setters allow a caller to overwrite them.
        /// </summary>
        public double FfHEd_sloped_top { get => m_dFfHEd_sloped_top; set => m_dFfHEd_sloped_top = value; }
        public double FfHEd_top { get => m_dFfHEd_top; set => m_dFfHEd_top = value; }
        public double FfBEd_sloped_top { get => m_dFfBEd_sloped_top; set => m_dFfBEd_sloped_top = value; }

        public double FfHEd_sloped_bottom { get => m_dFfHEd_sloped_bottom; set => m_dFfHEd_sloped_bottom = value; }
        public double FfHEd_bottom { get => m_dFfHEd_bottom; set => m_dFfHEd_bottom = value; }
        public double FfBEd_sloped_bottom { get => m_dFfBEd_sloped_bottom; set => m_dFfBEd_sloped_bottom = value; }

        /// <summary>
        /// Must be assigned before Check runs. CheckBeam reads its stiffener data and resistances
        /// and writes the web demand and resistance into it.
        /// </summary>
        public StiffenersStrengthCheck StiffenerInspector { get => m_StiffenerInspector; set => m_StiffenerInspector = value; }
        /// <summary>
        /// Write-only flag. When set, the flange thickness condition and the flange resistance
        /// check are skipped, but the forces are still computed and stored.
        /// </summary>
        public bool HaunchFlangeMissing { set => m_bHaunchFlangeMissing = value; }
    }
}
