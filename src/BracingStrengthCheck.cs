/*
 * Checks a bracing member's axial resistance against a design force and writes every step into a
 * joint design report. Check chooses the path from the force: tension runs gross-section yielding,
 * a net-section fracture check (an HSS variant or a bolt-pattern variant) and, when the bolt
 * pattern has both rows and columns, block tearing; any other force runs compression yielding.
 * Each sub-check adds its own subsection, formula lines and filled-in values, then compares force
 * with resistance through the report, and the results are OR-combined into one CheckState. The
 * printout setters must be called before Check, because the checks read those fields directly.
 */
using JointDesignUtils;
using System;
using System.Linq;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;

namespace EC3JointDesign
{
    /// <summary>
    /// Profile, material, bolt pattern and safety factors are fixed at construction, while the
    /// printout values can be changed through setters between construction and Check.
    /// </summary>
    class BracingStrengthCheck
    {
        #region Construction
        /// <summary>
        /// Defaults are one connected object, the profile web thickness and height as the values at
        /// the gusset, and no extra area. Callers change these through the setters when the gusset
        /// geometry differs from the plain profile.
        /// </summary>
        public BracingStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport _Report, DesignSystem _DesignSystem
            , RectangularBoltPattern _Pattern, ProfileData _BracingProfData, Material _BracingMaterial)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = _Report;

            m_BoltPattern = _Pattern;
            // A fallback pattern is built from the design system so that later reads of nh, nv,
            // the bolt diameter and the hole tolerance in the checks never touch a null pattern.
            if (null == m_BoltPattern)
            {
                m_BoltPattern = new RectangularBoltPattern(_DesignSystem, 0, 0, 0.0, 2);
            }

            m_UnitFormattableString = new UnitFormattableString(UM);
            m_DesignSystem = _DesignSystem;
            m_BracingProfData = _BracingProfData;
            m_BracingMaterial = _BracingMaterial;

            m_nNumberOfIdenticalConnObjs = 1;
            m_dBracingThicknessAtGusset = m_BracingProfData.tw;
            m_dBracingHeightAtGusset = m_BracingProfData.H;
            m_dAdditionalArea = 0.0;

            //safetyfactors
            m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            // gammaM0 divides every yielding term and gammaM2 every fracture term, in each check
            // below.
            m_dGammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
        }
        #endregion

        #region General Methods
        /// <summary>
        /// dN is signed: tension is positive and compression is zero or negative. The section
        /// header is written once, and each sub-check called below appends its own subsection in
        /// the same order as the calls.
        /// </summary>
        public CheckState Check(double dN)
        {
            // Zero is the empty flag set, and each sub-check result is OR-ed into it, so any flag
            // raised by one check stays in the final result.
            CheckState checkResult = 0;

            {           //Write out the header first
                m_Report.AddSection(Prompts.Instance["JCheckBracing"]);
            }

            // The 1e-06 tolerance means a zero or tiny positive force takes the compression
            // branch, where Math.Abs turns it into a non-negative value.
            if (dN > 1e-06)
            {
                checkResult |= TensionYieldingCheck(dN);

                //For members with holes, check for ultimate capacity of the net section area
                if (m_EC3Joint == EC3Joints.HSSBracingComplex)
                {
                    checkResult |= TensionUltimateCheckHSS(dN);
                }
                else
                {
                    checkResult |= TensionUltimateCheck(dN);
                }

                //Block tearing concerns shear plane and tension plane crack.
                //This requires a certain plate geometry and only applicable on plates with at least
                //2 rows and 2 columns bolt forming a block.
                if (m_BoltPattern.nh > 0 && m_BoltPattern.nv > 0)
                {
                    checkResult |= BlockTearingCheck(dN);
                }
            }
            else
            {
                checkResult |= CompressionYieldingCheck(Math.Abs(dN));
            }
            return checkResult;
        }

        #endregion

        #region Properties
        UnitFormattableString GenericString { get { return m_UnitFormattableString; } }

        #region Printout Properties

        /// <summary>
        /// Each value multiplies the resistance in every check, so two identical connected objects
        /// double each capacity.
        /// </summary>
        public int NumberOfIdenticalConnObjs { set { m_nNumberOfIdenticalConnObjs = value; } }
        public double BracingThicknessAtGusset { set { m_dBracingThicknessAtGusset = value; } }
        public double BracingHeightAtGusset { set { m_dBracingHeightAtGusset = value; } }
        /// <summary>
        /// This area is added to the profile's sectional area in the two yielding checks only; the
        /// fracture and block tearing checks ignore it.
        /// </summary>
        public double AdditionalArea { set { m_dAdditionalArea = value; } }
        /// <summary>
        /// This is read only by the HSS fracture check. The constructor does not set it, so unless
        /// the setter is called it keeps the default 0 and that check's resistance is 0.
        /// </summary>
        public double BracingNetTensionedArea { set { m_dBracingNetTensionArea = value; } }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Resistance is n·(A + Aadd)·fy/γM0. For example, n = 1, A = 2000, Aadd = 0, fy = 235 and
        /// γM0 = 1.0 give 470000, which is compared with |dN|.
        /// </summary>
        CheckState CompressionYieldingCheck(double dN)
        {
            m_Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_ComprYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_ComprYield_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_ComprYield_Formula_Vals"],
                                                        dN, m_nNumberOfIdenticalConnObjs, m_BracingProfData.SectionalArea + m_dAdditionalArea, m_BracingMaterial.Fy, m_dGammaM0), ParagraphStatus.NormalStandard);

            return m_Report.Inequality("Inequality_Force", dN,
                                                        m_nNumberOfIdenticalConnObjs * (m_BracingProfData.SectionalArea + m_dAdditionalArea) * m_BracingMaterial.Fy / m_dGammaM0);

        }
        /// <summary>
        /// Resistance adds a tension-plane fracture term on Atg and a shear-plane yield term on Avg
        /// divided by √3. Plate thickness here is the profile tw, not the gusset thickness set
        /// through the setter.
        /// </summary>
        CheckState BlockTearingCheck(double dN)
        {
            CheckState checkResult = 0;
            m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);

            // The hole diameter is the bolt diameter plus the hole tolerance. Each net length
            // subtracts whole or half holes of this size.
            double bolthole = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
            // W and T sections use a single block with half the fracture term (0.5·fu). The value
            // 2 passed to the formula prompt selects the text for this case.
            if (m_BracingProfData.SectionShape == "W" || m_BracingProfData.SectionShape == "T")//wideflange
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula"], 2));
                m_Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula1_Extended"]);

                double dAtg = 0.0;
                if (m_BoltPattern.nh > 1)
                {
                    // The tension length is IntermedDistCols[nh] + (nh−1)·IntermedDistCols[1]
                    // minus (nh−0.5) holes, so IntermedDistCols must hold at least nh+1 entries.
                    dAtg = ((m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
                        + (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1]
                        - (m_BoltPattern.nh - 0.5) * bolthole) * m_BracingProfData.tw);
                }
                else
                {
                    dAtg = ((m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
                        - (m_BoltPattern.nh - 0.5) * bolthole) * m_BracingProfData.tw);
                }

                double dAvg = 0.0;
                if (m_BoltPattern.nv > 1)
                {
                    // For nv = 2 with rows[0] = 40, rows[1] = 70, a hole of 22 and tw = 10: (40 +
                    // 70 − 1.5·22)·10 = 770.
                    dAvg = ((m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] - (m_BoltPattern.nv - 0.5) * bolthole) * m_BracingProfData.tw);
                }
                else
                {
                    dAvg = ((m_BoltPattern.IntermedDistRows[0] - (m_BoltPattern.nv - 0.5) * bolthole) * m_BracingProfData.tw);
                }

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula1_Vals"],
                                            dN, m_nNumberOfIdenticalConnObjs, m_BracingMaterial.Fu, dAtg, m_dGammaM2, m_BracingMaterial.Fy, dAvg, m_dGammaM0, Math.Sqrt(3)), ParagraphStatus.NormalStandard);
                checkResult = m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * (0.5 * m_BracingMaterial.Fu * dAtg / m_dGammaM2 +
                    m_BracingMaterial.Fy * dAvg / (m_dGammaM0 * Math.Sqrt(3))));
            }
            else
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula"], 1));
                m_Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Extended"]);

                double dAtg = 0.0;
                double dAtg1;
                double dAtg2;
                // Only this branch uses the gusset height, where it bounds the tension path on the
                // far side of the bolt group.
                double Height = m_dBracingHeightAtGusset;
                if (m_BoltPattern.nh > 1)
                {
                    // Two candidate tension paths are compared and the smaller area governs. For
                    // nh = 2, cols = [30, 60, 40], a hole of 22, tw = 8 and Height = 200: Atg1 =
                    // (40 + 30 − 22)·8 = 384, Atg2 = (200 − 40 − 30 − 22)·8 = 864, so Atg = 384.
                    dAtg1 = ((m_BoltPattern.IntermedDistCols[m_BoltPattern.nh] + m_BoltPattern.IntermedDistCols[0]
                        + (m_BoltPattern.nh - 2) * m_BoltPattern.IntermedDistCols[1]
                        - (m_BoltPattern.nh - 1) * bolthole) * m_BracingProfData.tw);

                    dAtg2 = ((Height - m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
                        - m_BoltPattern.IntermedDistCols[0]
                        - (m_BoltPattern.nh - 1) * bolthole) * m_BracingProfData.tw);
                    dAtg = Math.Min(dAtg1, dAtg2);
                }
                else
                {
                    // With one bolt column there is no hole in the tension path, so neither
                    // candidate subtracts a hole.
                    dAtg1 = ((m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
                        + m_BoltPattern.IntermedDistCols[0]) * m_BracingProfData.tw);

                    dAtg2 = ((Height - m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
                        - m_BoltPattern.IntermedDistCols[0]) * m_BracingProfData.tw);
                    dAtg = Math.Min(dAtg1, dAtg2);
                }

                double dAvg = 0.0;
                if (m_BoltPattern.nv > 1)
                {
                    dAvg = ((m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1]
                        - (m_BoltPattern.nv - 0.5) * bolthole) * m_BracingProfData.tw);
                }
                else
                {
                    dAvg = ((m_BoltPattern.IntermedDistRows[0] - (m_BoltPattern.nv - 0.5) * bolthole) * m_BracingProfData.tw);
                }

                // With more than one column, the shear area is doubled to count two shear planes.
                if (m_BoltPattern.nh > 1)
                {
                    dAvg = 2.0 * dAvg;
                }

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Vals"],
                                                    dN, m_nNumberOfIdenticalConnObjs, m_BracingMaterial.Fu, dAtg, m_dGammaM2, m_BracingMaterial.Fy, dAvg, m_dGammaM0, Math.Sqrt(3)), ParagraphStatus.NormalStandard);

                // Unlike the W/T branch, the full fu·Atg/γM2 term is used here, with no 0.5
                // factor.
                checkResult = m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * (m_BracingMaterial.Fu * dAtg / m_dGammaM2 +
                    m_BracingMaterial.Fy * dAvg / (m_dGammaM0 * Math.Sqrt(3))));
            }
            return checkResult;
        }
        CheckState TensionYieldingCheck(double dN)
        {
            m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonYield"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonYield_Formula_Vals"],
                                                            dN, m_nNumberOfIdenticalConnObjs, m_BracingProfData.SectionalArea + m_dAdditionalArea, m_BracingMaterial.Fy, m_dGammaM0), ParagraphStatus.NormalStandard);

            return m_Report.Inequality("Inequality_Force", dN,
                                                            m_nNumberOfIdenticalConnObjs * (m_BracingProfData.SectionalArea + m_dAdditionalArea) * m_BracingMaterial.Fy / m_dGammaM0);
        }
        /// <summary>
        /// The net area normally comes from the gross area minus nh holes through the gusset
        /// thickness, with 0.9·fu. A W section with exactly one bolt column takes the single-row
        /// rules, with a β factor chosen from the bolt pitch.
        /// </summary>
        CheckState TensionUltimateCheck(double dN)
        {
            CheckState checkResult = 0;

            m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);

            double dBdiam = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;

            // With no rows or no columns, the hole size is zeroed so the net area below equals the
            // gross area.
            if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
            {
                dBdiam = 0.0;
            }

            double dA = m_BracingProfData.SectionalArea;
            // For a W section whose H and W differ, the area is rebuilt from the smaller
            // dimension. For example, H = 200, W = 100, tw = 6 and tf = 8 give 100·14 + 6·8 =
            // 1448.
            if (m_BracingProfData.SectionShape == "W" && m_BracingProfData.H != m_BracingProfData.W)
            {
                dA = Math.Min(m_BracingProfData.H, m_BracingProfData.W) * (m_BracingProfData.tw + m_BracingProfData.tf) + (m_BracingProfData.tf * m_BracingProfData.tw);
            }

            if (m_BracingProfData.SectionShape != "W" || m_BoltPattern.nh > 1 || m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);

                double dAnet = dA - m_BoltPattern.nh * dBdiam * m_dBracingThicknessAtGusset; //Atg flanges
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"],
                                                            dN, m_nNumberOfIdenticalConnObjs, dAnet, m_BracingMaterial.Fu, m_dGammaM2), ParagraphStatus.NormalStandard);

                checkResult = m_Report.Inequality("Inequality_Force", dN, 0.9 * m_nNumberOfIdenticalConnObjs
                    * dAnet * m_BracingMaterial.Fu / m_dGammaM2);
            }
            else
            {
                // Web single-row connection - Handled as a UPE element with web fasteners
                int npr = m_BoltPattern.nv;
                // With one bolt row, resistance is 2·(dwidth − 0.5·d0)·t·fu/γM2. dwidth is read
                // from the last entry of IntermedDistCols.
                if (npr == 1)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula2_Extended"]);

                    double dwidth = m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1];
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula2_Vals"],
                                                            dN, m_nNumberOfIdenticalConnObjs, dwidth, dBdiam, m_dBracingThicknessAtGusset, m_BracingMaterial.Fu, m_dGammaM2), ParagraphStatus.NormalStandard);

                    checkResult = m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * 2 * (dwidth - 0.5 * dBdiam) * m_dBracingThicknessAtGusset * m_BracingMaterial.Fu / m_dGammaM2);
                }
                else if (npr == 2)
                {
                    double p1 = m_BoltPattern.IntermedDistRows[1];
                    double beta;
                    // β runs linearly from 0.4 at p1 = 2.5·d0 to 0.7 at p1 = 5·d0. For d0 = 22 and
                    // p1 = 82.5: 0.3·(82.5 − 55)/55 + 0.4 = 0.55.
                    if (p1 <= 2.5 * dBdiam)
                    {
                        beta = 0.4;
                    }
                    else if (p1 >= 5.0 * dBdiam)
                    {
                        beta = 0.7;
                    }
                    else
                    {
                        beta = 0.3 * (p1 - 2.5 * dBdiam) / (2.5 * dBdiam) + 0.4;
                    }

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Extended"], 2));

                    double dAnet = dA - m_BoltPattern.nh * dBdiam * m_dBracingThicknessAtGusset; //Atg flanges

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Vals"],
                                                            dN, m_nNumberOfIdenticalConnObjs, beta, dAnet, m_BracingMaterial.Fu, m_dGammaM2), ParagraphStatus.NormalStandard);

                    checkResult = m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * beta * dAnet * m_BracingMaterial.Fu / m_dGammaM2);
                }
                else
                {
                    // For three or more rows, the same pitch is used but β runs from 0.5 to 0.7.
                    // The p1 = 82.5, d0 = 22 example gives 0.2·0.5 + 0.5 = 0.6.
                    double p1 = m_BoltPattern.IntermedDistRows[1];

                    double beta;
                    if (p1 <= 2.5 * dBdiam)
                    {
                        beta = 0.5;
                    }
                    else if (p1 >= 5.0 * dBdiam)
                    {
                        beta = 0.7;
                    }
                    else
                    {
                        beta = 0.2 * (p1 - 2.5 * dBdiam) / (2.5 * dBdiam) + 0.5;
                    }

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Extended"], 3));

                    double dAnet = dA - m_BoltPattern.nh * dBdiam * m_dBracingThicknessAtGusset; //Atg flanges
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Vals"],
                                                            dN, m_nNumberOfIdenticalConnObjs, beta, dAnet, m_BracingMaterial.Fu, m_dGammaM2), ParagraphStatus.NormalStandard);

                    checkResult = m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * beta
                        * dAnet * m_BracingMaterial.Fu / (m_dGammaM2));


                }
            }
            return checkResult;
        }

        /// <summary>
        /// Skips the hole geometry entirely and uses the net area given through
        /// BracingNetTensionedArea, with resistance 0.9·n·Anet·fu/γM2.
        /// </summary>
        CheckState TensionUltimateCheckHSS(double dN)
        {
            m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"],
                                                            dN, m_nNumberOfIdenticalConnObjs, m_dBracingNetTensionArea, m_BracingMaterial.Fu, m_dGammaM2), ParagraphStatus.NormalStandard);

            return m_Report.Inequality("Inequality_Force", dN, 0.9 * m_nNumberOfIdenticalConnObjs
                * m_dBracingNetTensionArea * m_BracingMaterial.Fu / m_dGammaM2);
        }
        #endregion

        #region Private Attributes

        private UnitFormattableString m_UnitFormattableString = null;
        private JointDesignReport m_Report = null;
        private RectangularBoltPattern m_BoltPattern = null;
        private DesignSystem m_DesignSystem = null;
        private EC3Joints m_EC3Joint;
        private Material m_BracingMaterial = null;
        private ProfileData m_BracingProfData = null;

        private int m_nNumberOfIdenticalConnObjs;
        /// <summary>
        /// This thickness is used for hole deductions and single-row net widths in the bolt-pattern
        /// fracture check. Block tearing uses the profile tw instead.
        /// </summary>
        private double m_dBracingThicknessAtGusset;
        private double m_dBracingHeightAtGusset;
        private double m_dAdditionalArea;

        private double m_dBracingNetTensionArea;

        double m_dGammaM0;
        double m_dGammaM2;
        #endregion
    }
}
