/*
 * Computes a joint's rotational stiffness from per-row stiffness coefficients and writes every
 * step (formula, substituted values, result) into a JointDesignReport, then draws moment-rotation
 * and stiffness-rotation diagrams. The caller builds the object, fills geometry, per-row arrays,
 * resistances and the stiffener inspector through the write-only properties, and then calls Check
 * for bolted joints or Check_BasePlateDesign for base plates. Check chains the
 * component-coefficient step, the equivalent-coefficient step, stiffness classification, the
 * elastic-limit step and the plastic-stiffness step, in that order, because later steps read
 * m_dMjRd as accumulated by RotationElasticLimit. Both entry points append the moment resistance,
 * two rotations and two stiffness values to OutputValues. Per-row arrays are read from index 1
 * upward, so index 0 is a placeholder in every row loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AstDocReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;

namespace EC3JointDesign
{
    /// <summary>
    /// Keeps all inputs as fields set one by one before a check runs. No setter validates or
    /// recomputes anything, so a value left at its constructor default reaches the formulas
    /// unchanged.
    /// </summary>
    class RotationalStiffnessCheck
    {
        #region Private members

        /// <summary>
        /// Formatter behind GenericString; it fills the report templates with the numeric values
        /// passed as object arrays.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString = null;
        private JointDesignReport m_Report = null;
        private RectangularBoltPattern m_BoltPattern = null;
        private DesignSystem m_DesignSystem = null;

        /// <summary>
        /// Joint type; it chooses the row label in the report (anchor bolt row, anchor bolt or bolt
        /// row), the apex-only coefficient path, the axial-force condition and the branch used for
        /// lever distances.
        /// </summary>
        private EC3Joints m_EC3Joint;
        private UnitsManager m_UM = null;
        private ProfileData m_ColumnProfData = null;

        /// <summary>
        /// Enters the web-compression width eb, the offset that locates the centre of compression,
        /// and the bolt offset used in Wc.
        /// </summary>
        private double m_dBeamFlangeThickness = 0.0;
        private double m_dBeamHeight = 0.0;
        /// <summary>
        /// Plate thickness appears cubed in the plate-bending coefficients (k5 and k15), so small
        /// changes have a large effect.
        /// </summary>
        private double m_dPlateThickness = 0.0;
        /// <summary>
        /// Weld size added to eb as 2·√2·a in ComputeStiffnessCoeficients.
        /// </summary>
        private double m_dFlangeWeldThickness = 0.0;

        /// <summary>
        /// Effective web widths per row. The length of this array fixes how many rows
        /// ComputeStiffnessCoeficients and the apex variant process, and a value near zero makes
        /// that row's k3 infinite instead of computed.
        /// </summary>
        private double[] m_dBeffTrWc = null;
        /// <summary>
        /// Minimum effective lengths of the column flange per row, used in k4 = 0.9·leff·tfc³/m³.
        /// </summary>
        private double[] m_dMinLeff_col = null;
        /// <summary>
        /// Minimum effective lengths of the plate per row. The base plate path skips any row whose
        /// value is not positive.
        /// </summary>
        private double[] m_dMinLeff_plate = null;
        /// <summary>
        /// Design tension resistance per row; RotationElasticLimit multiplies it by the row's lever
        /// distance and sums the products into m_dMjRd.
        /// </summary>
        private double[] m_dFtrRd = null;

        /// <summary>
        /// Distance m for the column flange; its cube divides k4, so a zero value gives an infinite
        /// coefficient.
        /// </summary>
        private double m_dM_col = 0.0;
        /// <summary>
        /// Distance m used for ordinary plate rows; m_dMx_plate replaces it for rows marked as
        /// outer or on the extension.
        /// </summary>
        private double m_dM_plate = 0.0;
        private double m_dMx_plate = 0.0;
        /// <summary>
        /// Bolt elongation length; the bolt coefficients k10 and k16 both divide the tensile stress
        /// area by it.
        /// </summary>
        private double m_dBoltElongation = 0.0;
        /// <summary>
        /// Vertical bolt offset. It shifts the centre of compression in ComputeHorizontalDistances
        /// and reduces the shear lever Wc when positive.
        /// </summary>
        private double m_dBoltVerticalBottomOffset = 0.0;
        /// <summary>
        /// Moment of inertia and length of the connected beam; E·I/L times the classification
        /// factors gives the stiffness boundaries. With the defaults (I = 0) every boundary is
        /// zero.
        /// </summary>
        private double m_dSecBeamMomentOfInertia = 0.0;
        private double m_dSecBeamLength = 0.0;

        /// <summary>
        /// Bolt standard, passed with the bolt diameter to Utils.getBoltTensileStressArea.
        /// </summary>
        private string m_sBoltStandard = null;
        private string m_sBoltMaterial = null;

        /// <summary>
        /// Outer-bolt counts; only index 1 is read. It shortens the dHr array and limits which rows
        /// count as inner rows when a haunch is present.
        /// </summary>
        private int[] m_NumberOfOuterBolts = null;

        private Material m_BeamMaterial = null;

        /// <summary>
        /// Target files for the two diagrams; a picture enters the report only if the file name
        /// ends in ".jpg" and drawing succeeded.
        /// </summary>
        private string m_sOutputPath = null;
        private string m_sOutputPath_Stiffness = null;
        private string m_sCaseName = null;

        /// <summary>
        /// Must be set before Check runs: it supplies the stiffener flags, the web plate size, the
        /// web doubler factor for the column web thickness, and the haunch data.
        /// </summary>
        private StiffenersStrengthCheck m_StiffenerInspector = null;
        /// <summary>
        /// Limit used to mark leading rows as outer rows (they then use m_dMx_plate in k5). It has
        /// its own setter, independent of the bottom offset.
        /// </summary>
        private double m_dBoltVerticalOffsetPlateSecBeam = 0.0;
        /// <summary>
        /// Effective width and length of the base plate flange zone; their product under a square
        /// root gives the concrete coefficient k13 for rectangular columns.
        /// </summary>
        private double m_dbeffFlange = 0.0;
        private double m_dleffFlange = 0.0;
        /// <summary>
        /// Two-entry lever arm arrays: index 1 holds the lever arm and index 0 the far arm, for the
        /// compression and the tension side respectively.
        /// </summary>
        private double[] m_dLeverArmBothCompression = null;
        private double[] m_dLeverArmBothTension = null;
        /// <summary>
        /// Concrete class name used to look up the bearing strengths for k13.
        /// </summary>
        private string m_sConcreteClass = null;
        /// <summary>
        /// Design moment resistance. In the base plate path it comes from the setter. In the Check
        /// path RotationElasticLimit adds Σ hr·FtrRd to whatever it holds and then scales the total
        /// by 10⁻³.
        /// </summary>
        private double m_dMjRd = 0.0;

        /// <summary>
        /// Selects the lever-arm combination in Check_BasePlateDesign: 1, 2, 31 and 32 each pair a
        /// different side, 1 also skips the anchor tension coefficients, and 0 suppresses the
        /// diagrams.
        /// </summary>
        private int m_nCaseDesignResistance = 0;

        /// <summary>
        /// Plate data: its material E is the modulus in Sj_ini, its Fy sets the bearing width c,
        /// and L limits that width for tube base plates.
        /// </summary>
        private PlateData m_PlateData = null;

        /// <summary>
        /// Per-row flags compared with 1: prying selects 0.85/1.6 against 0.425/2.0, and extension
        /// selects m_dMx_plate over m_dM_plate.
        /// </summary>
        private int[] m_nIsDevelopedPryingEffect = null;
        private int[] m_nIsOnExtension = null;

        /// <summary>
        /// Beam cross-section area for the 5 % axial-force condition on end plate and apex joints.
        /// </summary>
        private double m_dBeamArea = 0.0;

        /// <summary>
        /// Lever distances per anchor row for the base plate path; Check computes its own distances
        /// instead.
        /// </summary>
        private double[] m_dHr = null;

        // output diagram values
        private List<double> m_OutputValues;

        #endregion

        /// <summary>
        /// Stores the joint type, report, bolt pattern, column profile and materials, and fills
        /// every other input with a placeholder default that the setters are expected to replace.
        /// </summary>
        public RotationalStiffnessCheck(EC3Joints _EC3Joint, UnitsManager UM,
                                        JointDesignReport Report, DesignSystem _DesignSystem,
                                        RectangularBoltPattern pattern,
                                        ProfileData _ColumnProfData, Material _plateMat,
                                        Material _secBeamMat)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
            m_DesignSystem = _DesignSystem;
            m_BoltPattern = pattern;

            // Length-1 arrays hold only index 0, so every row loop starting at 1 runs zero times
            // until the setters supply real arrays.
            m_dBeffTrWc = new double[1];
            m_dMinLeff_col = new double[1];
            m_dMinLeff_plate = new double[1];
            m_dFtrRd = new double[1];

            // Three zeroed outer-bolt counts, so by default no rows are treated as outer rows.
            m_NumberOfOuterBolts = new int[3];

            // Check_BasePlateDesign reads index 1 of both lever arm arrays, which these length-1
            // defaults do not have; real arrays must be set first.
            m_dLeverArmBothCompression = new double[1];
            m_dLeverArmBothTension = new double[1];

            m_dM_col = 0.0;
            m_dM_plate = 0.0;
            m_dMx_plate = 0.0;

            m_UM = UM;
            // GenericString returns this formatter for every report line that carries numbers.
            m_UnitFormattableString = new UnitFormattableString(UM);

            // Keeps the plate material in a fresh PlateData. Setting PlateInfo later replaces the
            // whole object, including its material.
            m_PlateData = new PlateData();
            m_PlateData.Material = _plateMat;
            m_BeamMaterial = _secBeamMat;

            // Placeholder geometry used until BeamFlangeThickness, BeamHeight, PlateThickness and
            // FlangeWeldThickness are set.
            m_dBeamFlangeThickness = 10.0;
            m_dBeamHeight = 100.0;
            m_dPlateThickness = 10.0;
            m_dFlangeWeldThickness = 4.0;
            m_ColumnProfData = _ColumnProfData;
            m_dBoltVerticalBottomOffset = 0.0;

            m_dSecBeamLength = 100.0;

            // Default bolt standard and grade strings, overwritten by BoltStandard and
            // BoltMaterial.
            m_sBoltStandard = "6914";
            m_sBoltMaterial = "10.9";

            m_sOutputPath = "";
            m_sOutputPath_Stiffness = "";
            m_sCaseName = "";

            // Copies the bottom offset, which is still 0.0 here. Setting BoltVerticalBottomOffset
            // later does not update this copy.
            m_dBoltVerticalOffsetPlateSecBeam = m_dBoltVerticalBottomOffset;

            m_OutputValues = new List<double>();
        }

        #region Check functions

        /// <summary>
        /// Base plate path: builds the concrete coefficient k13, per-row anchor coefficients k15
        /// and k16, their equivalent K15C, then Sj for the chosen lever-arm case, then
        /// classification, elastic and plastic rotations and optional diagrams. dfE is the
        /// eccentricity term in the factor e/(e + zc).
        /// </summary>
        public CheckState Check_BasePlateDesign(double dM, double dN, double dfE)
        {
            // Nothing below changes this value, so the method always reports the verification as
            // met.
            CheckState nState = CheckState.eVerificationIsMet;

            m_Report.AddChapter(Prompts.Instance["JCheck_RotationalStiffness"]);

            m_Report.AddSection(Prompts.Instance["JCheck_RotationalStiff_Initial"]);
            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Basic"]);

            double dBoltTensileStressArea = 0.0;
            // Looks up the tensile stress area of one bolt from the standard and diameter; k16
            // scales it.
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltTensileStressArea);
            bool isRounded = false;
            // Any of the three listed section-shape codes marks the column as round. The circular
            // k13 formula is used only for tube base plates with such a column.
            if ("O" == m_ColumnProfData.SectionShape || "D" == m_ColumnProfData.SectionShape || "R" == m_ColumnProfData.SectionShape)
                isRounded = true;

            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k13"], ParagraphStatus.NormalStandard);
            // The beam material's E is the modulus for both k13 and the final Sj in this path.
            double dEc = m_BeamMaterial.E;
            double dfcd;
            // The lookup returns one strength and also gives the design bearing strength through
            // the out parameter; that design value is divided by 1000 before it is used in k13.
            double dfc = ASDefaultsProvider.Instance.getDesignBearingStrength(m_sConcreteClass, out dfcd);
            dfcd /= 1000.0;
            double dK13 = 0.0;

            // Each list starts with a zero placeholder so the first added row lands at index 1.
            // Entries are appended only for rows that pass the leff test, so after a skipped row
            // the list index no longer matches the row number.
            List<double> K15 = new List<double>() { 0.0 };
            List<double> K16 = new List<double>() { 0.0 };
            double K15C = 0.0;

            if (m_EC3Joint == EC3Joints.TubeBasePlate && isRounded)
            {
                // Bearing width c = tp·√(1000·fy / (3·fj·γM0)), with fd = fc/1.5 and fj = 2·fd/3.
                // Example: fc = 30 gives fd = 20 and fj ≈ 13.33; with fy = 235, γM0 = 1 and tp =
                // 20, c ≈ 20·√(235000/40) ≈ 1533.
                double dassumedGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
                double dAssumedfd = dfc / 1.5;
                double dAssumedVerticalPressureInConcrete = (2.0 * dAssumedfd) / 3.0;
                double dassumed_c = m_dPlateThickness * Math.Pow((1000.0 * m_PlateData.Material.Fy) / (3.0 * dAssumedVerticalPressureInConcrete * dassumedGammaM0), 0.5);

                // Limits c to half the plate overhang beyond the column. Example: L = 400 and H =
                // 200 cap c at 100.
                if (dassumed_c > (m_PlateData.L - m_ColumnProfData.H) / 2.0)
                    dassumed_c = (m_PlateData.L - m_ColumnProfData.H) / 2.0;

                double Ac0 = 0.0;
                // When c stays inside the tube wall's inner edge the bearing area is an annulus,
                // otherwise a full disc. Example: W = 200, tf = 10, c = 50 gives π·(150² − 40²) ≈
                // 65659.
                if (dassumed_c < m_ColumnProfData.W / 2.0 - m_ColumnProfData.tf)
                    Ac0 = Math.PI * (Math.Pow(m_ColumnProfData.W / 2.0 + dassumed_c, 2) - Math.Pow(m_ColumnProfData.W / 2.0 - m_ColumnProfData.tf - dassumed_c, 2));
                else
                    Ac0 = Math.PI * Math.Pow(m_ColumnProfData.W / 2.0 + dassumed_c, 2);

                // k13 = fcd·√Ac0 / (1.275·E). The absolute value keeps the square root defined.
                dK13 = dfcd * (Math.Sqrt(Math.Abs(Ac0))) / (1.275 * dEc);
                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiffCircularBeam_k13_Formula"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiffCircularBeam_k13_Formula_Values"], new Object[] {dfcd, Ac0, 1.275, dEc}), ParagraphStatus.NormalStandard);
            }
            else
            {
                // Rectangular case: the bearing area is beff·leff. If either value is still at its
                // zero default, k13 is zero.
                dK13 = dfcd * Math.Sqrt(m_dbeffFlange * m_dleffFlange) / (1.275 * dEc);
                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k13_Formula"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k13_Formula_Values"], new Object[] { dfcd, m_dbeffFlange, m_dleffFlange, dEc }), ParagraphStatus.NormalStandard);
            }

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_Value"], new Object[] { 13, dK13 }), ParagraphStatus.NormalStandard);

            // Flexibility of the tension anchor bolts
            K15 = new List<double>() { 0.0 };
            // Resets the per-row lists so only rows from the loop below follow the placeholder.
            K16 = new List<double>() { 0.0 };
            K15C = 0.0;

            double dK15C = 0.0;

            // Case 1 skips the anchor-tension coefficients entirely, leaving K15C at zero and both
            // lists holding only their placeholder.
            if (m_nCaseDesignResistance != 1)
            {
                // Iterates the plate effective lengths, so m_nIsOnExtension and
                // m_nIsDevelopedPryingEffect must have at least as many entries.
                for (int i = 1; i < m_dMinLeff_plate.Length; i++)
                {
                    if (m_dMinLeff_plate[i] > 0.0)
                    {
                        m_Report.AddParagraph("", ParagraphStatus.NormalStandard);

                        if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
                            m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], new Object[] { i.ToString() }));
                        else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                            m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], new Object[] { i.ToString() }));
                        else
                            m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], new Object[] { i.ToString() }));

                        m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k15"], ParagraphStatus.NormalStandard);

                        // Rows on the extension bend over m_dMx_plate, the others over m_dM_plate.
                        double dMPlate = (m_nIsOnExtension[i] == 1) ? m_dMx_plate : m_dM_plate;
                        // k15 = coef·leff·tp³/m³ with coef 0.85 under prying and 0.425 without.
                        // Example: leff = 200, tp = 20, m = 40 and prying gives
                        // 0.85·200·8000/64000 = 21.25.
                        if (1 == m_nIsDevelopedPryingEffect[i])
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula"], new Object[] {i,0.85 }), ParagraphStatus.NormalStandard);
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula_Values"], new Object[] {i, 0.85, m_dMinLeff_plate[i], m_dPlateThickness, dMPlate }), ParagraphStatus.NormalStandard);
                            K15.Add(0.85 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3) / Math.Pow(dMPlate, 3));
                        }
                        else
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula"], new Object[] { i, 0.425 }), ParagraphStatus.NormalStandard);
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula_Values"], new Object[] { i, 0.425, m_dMinLeff_plate[i], m_dPlateThickness, dMPlate }), ParagraphStatus.NormalStandard);
                            K15.Add(0.425 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3) / Math.Pow(dMPlate, 3));
                        }

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 15, i, K15[K15.Count - 1] }), ParagraphStatus.NormalStandard);

                        // k16 = 1.6·As/Lb under prying and 2.0·As/Lb without. Example: As = 245
                        // and Lb = 100 with prying gives 3.92.
                        K16.Add(((1 == m_nIsDevelopedPryingEffect[i]) ? 1.6 : 2.0) * dBoltTensileStressArea / m_dBoltElongation);

                        m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k16"], ParagraphStatus.NormalStandard);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k16_Formula"], new Object[] { i, ((1 == m_nIsDevelopedPryingEffect[i]) ? 1.6 : 2.0) }), ParagraphStatus.NormalStandard);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k16_Formula_Values"], new Object[] { i, ((1 == m_nIsDevelopedPryingEffect[i]) ? 1.6 : 2.0), dBoltTensileStressArea, m_dBoltElongation }), ParagraphStatus.NormalStandard);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 16, i, K16[K16.Count - 1] }), ParagraphStatus.NormalStandard);
                    }
                }

                dK15C = 0.0;

                // One slot per list entry including the placeholder; slot 0 stays zero and is
                // never combined.
                double[] K1011_Prying = new double[K15.Count];

                for (int i = 1; i < K1011_Prying.Length; i++)
                {
                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
                        m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], new Object[] { i.ToString() }));
                    else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                        m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], new Object[] { i.ToString() }));
                    else
                        m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], new Object[] { i.ToString() }));

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2"], new Object[] { i, i }), ParagraphStatus.NormalStandard);
                    // Combines k15 and k16 of one row in series, 1/(1/k15 + 1/k16), skipping terms
                    // within 1e-6 of zero. Example: 21.25 and 3.92 give 1/(0.0471 + 0.2551) ≈
                    // 3.31. If both terms are skipped, the sum stays 0 and 1/0 becomes infinity.
                    dK15C = 0.0;

                    if (Math.Abs(K15[i]) > 1e-06)
                        dK15C += 1 / Math.Abs(K15[i]);

                    if (Math.Abs(K16[i]) > 1e-06)
                        dK15C += 1 / Math.Abs(K16[i]);

                    K1011_Prying[i] = 1 / dK15C;

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2_Values"], new Object[] { i, K1011_Prying[i] }), ParagraphStatus.NormalStandard);
                    if (i < m_dBeffTrWc.Length - 1)
                        m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
                }

                m_Report.AddSubSection(Prompts.Instance["JCheck_LevelArm"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_LevelArm_Formula"], ParagraphStatus.NormalStandard);

                // Equivalent lever arm zeq = Σ k·h² / Σ k·h, over rows present in both arrays.
                // Example: k = 3 and 2 at h = 300 and 200 give 350000/1300 ≈ 269.2.
                double dSumQuad = 0.0;
                double dSum = 0.0;
                for (int i = 1; i < Math.Min(m_dHr.Length, K1011_Prying.Length); i++)
                {
                    dSumQuad += K1011_Prying[i] * m_dHr[i] * m_dHr[i];
                    dSum += K1011_Prying[i] * m_dHr[i];
                }
                double dZeq = dSumQuad / dSum;
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LevelArm_Vals"], new Object[] { dZeq }), ParagraphStatus.NormalStandard);

                m_Report.AddSubSection(Prompts.Instance["JCheck_EquivStiffCoef"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_EquivStiffCoef_Formula"], ParagraphStatus.NormalStandard);
                // Equivalent coefficient K15C = Σ k·h / zeq; continuing the example, 1300/269.2 ≈
                // 4.83.
                K15C = dSum / dZeq;
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EquivStiffCoef_Vals"], new Object[] { K15C }), ParagraphStatus.NormalStandard);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_RotStiff"]);

            // Index 1 is the lever arm and index 0 the far arm of each side.
            double z_lever_compression = m_dLeverArmBothCompression[1];
            double z_far_compression = m_dLeverArmBothCompression[0];
            double z_lever_tension = m_dLeverArmBothTension[1];
            double z_far_tension = m_dLeverArmBothTension[0];
            double k_compression = dK13;
            double k_tension = dK13;
            double k_tension_far = 0.0;

            // With more than one bolt row or column, the far tension side uses K15C. For a single
            // bolt, k_tension is replaced by the series value of the last k15 and k16 entries.
            if (m_BoltPattern.nv > 1 || m_BoltPattern.nh > 1)
                k_tension_far = K15C;
            else
                k_tension = 1 / (1 / K15[K15.Count - 1] + 1 / K16[K16.Count - 1]);
            // The lever-side tension coefficient is the same value as the far-side one.
            double k_tension_lever = k_tension_far;

            double dZComp = 0.0;
            double dZTens = 0.0;
            double dTotalLeverArm = 0.0;
            double k = 1.0;
            double sj = 0.0;
            // The ratio depends on m_dMjRd, so MjRd must be set before this call.
            k = getStiffenessRatio(dM);
            // Each case pairs two sides: zc = (zfar·k_a − zlever·k_b)/(k_a + k_b) and sj =
            // E·z²/(k·(1/k_a + 1/k_b))·e/(e + zc). dZTens is the same expression with k = 1. A
            // value outside the four cases leaves both at zero.
            switch (m_nCaseDesignResistance)
            {
                case 1:
                    // Example: zlever = zfar = 150 and both coefficients 10 give z = 300, zc = 0
                    // and sj = E·90000/(0.2·k).
                    dTotalLeverArm = z_lever_compression + z_far_compression;
                    dZComp = (z_far_compression * k_compression - z_lever_compression * k_tension) / (k_compression + k_tension);
                    sj = dEc * dTotalLeverArm * dTotalLeverArm / (k * (1 / k_tension + 1 / k_compression)) * (dfE / (dfE + dZComp));
                    dZTens = dEc * dTotalLeverArm * dTotalLeverArm / (1.0 * (1 / k_tension + 1 / k_compression)) * (dfE / (dfE + dZComp));

                    m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended1"], ParagraphStatus.NormalStandard);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"], new Object[] { dEc, dTotalLeverArm, dTotalLeverArm, k, k_tension, k_compression, dfE, dfE, dZComp }), ParagraphStatus.NormalStandard);
                    break;

                case 2:
                    dTotalLeverArm = z_lever_tension + z_far_tension;
                    dZComp = (z_far_tension * k_tension_lever - z_lever_tension * k_tension_far) / (k_tension_lever + k_tension_far);
                    sj = dEc * dTotalLeverArm * dTotalLeverArm / (k * (1 / k_tension_far + 1 / k_tension_lever)) * (dfE / (dfE + dZComp));
                    dZTens = dEc * dTotalLeverArm * dTotalLeverArm / (1.0 * (1 / k_tension_far + 1 / k_tension_lever)) * (dfE / (dfE + dZComp));

                    m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended2"], ParagraphStatus.NormalStandard);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"], new Object[] { dEc, dTotalLeverArm, dTotalLeverArm, k, k_tension_far, k_tension_lever, dfE, dfE, dZComp }), ParagraphStatus.NormalStandard);
                    break;

                case 31:
                    dTotalLeverArm = z_lever_tension + z_far_compression;
                    dZComp = (z_far_compression * k_compression - z_lever_tension * k_tension_far) / (k_tension_far + k_compression);
                    sj = dEc * dTotalLeverArm * dTotalLeverArm / (k * (1 / k_tension_far + 1 / k_compression)) * (dfE / (dfE + dZComp));
                    dZTens = dEc * dTotalLeverArm * dTotalLeverArm / (1.0 * (1 / k_tension_far + 1 / k_compression)) * (dfE / (dfE + dZComp));

                    m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended3"], ParagraphStatus.NormalStandard);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"], new Object[] { dEc, dTotalLeverArm, dTotalLeverArm, k, k_tension_far, k_compression, dfE, dfE, dZComp }), ParagraphStatus.NormalStandard);
                    break;

                case 32:
                    dTotalLeverArm = z_lever_compression + z_far_tension;
                    dZComp = (z_far_tension * k_tension_lever - z_lever_compression * k_tension) / (k_tension + k_tension_lever);
                    sj = dEc * dTotalLeverArm * dTotalLeverArm / (k * (1 / k_tension + 1 / k_tension_lever)) * (dfE / (dfE + dZComp));
                    dZTens = dEc * dTotalLeverArm * dTotalLeverArm / (1.0 * (1 / k_tension + 1 / k_tension_lever)) * (dfE / (dfE + dZComp));

                    m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended4"], ParagraphStatus.NormalStandard);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"], new Object[] { dEc, dTotalLeverArm, dTotalLeverArm, k, k_tension, k_tension_lever, dfE, dfE, dZComp }), ParagraphStatus.NormalStandard);
                    break;
            }

            // sj is divided by 1000 wherever it is reported, compared or drawn.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiffFormula"], new Object[] { sj / 1000 }), ParagraphStatus.NormalStandard);

            m_Report.AddSubSection(Prompts.Instance["JCheck_RotStiffClassification"]);

            // A moment above MjRd gives the first conclusion. Otherwise the unscaled dZTens is
            // compared with 30·E·Ic/Lc of the column to choose between the other two.
            if (Math.Abs(dM) > Math.Abs(m_dMjRd))
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConclusionBasePlate"], ParagraphStatus.NormalStandard);
            }
            else if (dZTens >= 30.0 * dEc * m_ColumnProfData.MomentOfInertia / m_ColumnProfData.Length)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConclusionBasePlate1"], ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConclusionBasePlate2"], ParagraphStatus.NormalStandard);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationElastic"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationElastic_Formula"], ParagraphStatus.NormalStandard);

            // Elastic-limit rotation = (2/3)·MjRd / (dZTens/1000).
            double dPhiJEl = (2.0 / 3.0) * (m_dMjRd / (dZTens / 1000.0));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationElastic_Formula_Vals"], new Object[] { m_dMjRd, (dZTens / 1000.0) }), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationElastic_Formula_Vals2"], new Object[] { dPhiJEl }), ParagraphStatus.NormalStandard);

            m_Report.AddSubSection(Prompts.Instance["JCheck_RotAtPlLimit"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotAtPlLimit_Formula"], ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotAtPlLimit_Formula_Vals"], new Object[] { m_dMjRd, sj / 1000 }), ParagraphStatus.NormalStandard);

            // Plastic-limit rotation = MjRd / (sj/1000), so any k above 1 makes it larger.
            double dPhiJPl = m_dMjRd / (sj / 1000);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotAtPlLimit_Formula_Vals2"], new Object[] { dPhiJPl }), ParagraphStatus.NormalStandard);

            m_Report.AddSection(Prompts.Instance["JCheck_ElPlRotStiff"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_ElPlRotStiff_Formula"], ParagraphStatus.NormalStandard);
            // Slope between the two limits: (MjRd/3)/(φpl − φel). Example: MjRd = 100, stiffness
            // 20000 and k = 1 give φel ≈ 0.00333, φpl = 0.005 and a slope of 20000. Equal
            // rotations divide by zero.
            double dJS = (m_dMjRd - 2.0 / 3.0 * m_dMjRd) / (dPhiJPl - dPhiJEl);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElPlRotStiff_Formula_Vals"], new Object[] { m_dMjRd, m_dMjRd, dPhiJPl, dPhiJEl }), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElPlRotStiff_Formula_Vals2"], new Object[] { dJS }), ParagraphStatus.NormalStandard);

            // The order (MjRd, elastic rotation, plastic rotation, secant stiffness, initial
            // stiffness) matches the Check path.
            m_OutputValues.Add(m_dMjRd);
            m_OutputValues.Add(dPhiJEl);
            m_OutputValues.Add(dPhiJPl);
            m_OutputValues.Add(sj / 1000);
            m_OutputValues.Add(dZTens / 1000);

            // create rotation diagram
            if (m_nCaseDesignResistance != 0)
            {
                // Diagrams are drawn only for a nonzero case. Each section heading is added even
                // if drawing fails; the picture itself depends on the returned flag and a ".jpg"
                // file name.
                MomentRotationDiagram oMomentRotationDiagram = new MomentRotationDiagram(m_UM, m_sOutputPath, m_dMjRd, dPhiJEl, dPhiJPl,
                                                               sj / 1000, dZTens / 1000, dM, m_sCaseName);
                bool bDrawn = oMomentRotationDiagram.DrawDiagram();
                m_Report.AddSection(Prompts.Instance["JCheck_MomentRotationDiagram"]);
                // Path.GetFileName returns null for a null path, which the null test below
                // handles.
                string sFname = Path.GetFileName(m_sOutputPath);
                if (bDrawn && sFname != null && sFname.EndsWith(".jpg"))
                    m_Report.AddPicture(sFname);

                StiffnessRotationDiagram oStiffnessRotationDiagram = new StiffnessRotationDiagram(m_UM, m_sOutputPath_Stiffness, m_dMjRd, dPhiJEl, dPhiJPl,
                                                                     sj / 1000, dZTens / 1000, dM, m_sCaseName);
                bool bDrawn2 = oStiffnessRotationDiagram.DrawDiagram();
                m_Report.AddSection(Prompts.Instance["JCheck_StiffnessRotationDiagram"]);
                string sFname2 = Path.GetFileName(m_sOutputPath_Stiffness);
                if (bDrawn2 && sFname2 != null && sFname2.EndsWith(".jpg"))
                    m_Report.AddPicture(sFname2);
            }
            return nState;
        }

        /// <summary>
        /// Bolted-joint path. It ORs the state flags of its steps, and the only flag source is the
        /// axial-force inequality inside ComputeEquivalentStiffnessCoeficients.
        /// </summary>
        public CheckState Check(double dN, double dV, double dM)
        {
            int nState = 0;

            m_Report.AddChapter(Prompts.Instance["JCheck_RotationalStiffness"]);

            double[] K101112 = new double[1];

            // folosite pe mai multe puncte
            double dK1 = 0.0;
            // Infinite web coefficients are represented by double.MaxValue, which the later step
            // recognises and leaves out.
            double dK2 = 0.0;
            double[] K10_Eff = new double[1];

            // The apex joint has no column, so both web coefficients are set to the infinite
            // marker and only the row coefficients are computed.
            if(m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                dK1 = double.MaxValue;
                dK2 = double.MaxValue;
                ComputeStiffnessCoeficients_Apex(out K10_Eff);
            }
            else
            {
                ComputeStiffnessCoeficients(out dK1, out dK2, out K10_Eff);
            }

            double dSj_ini = 0.0;
            // The first out array actually receives the row lever distances dHr, which the next
            // steps use as lever arms.
            nState |= (int)ComputeEquivalentStiffnessCoeficients(dN, dM, K10_Eff, dK1, dK2, out K101112, out dSj_ini);

            // Classification needs only the initial stiffness and prints to the report.
            JointClasificationByStiffness(dSj_ini);

            double dPhiJEl;
            // Must run before RotationalStiffness: it adds to m_dMjRd, which getStiffenessRatio
            // and the plastic rotation read.
            RotationElasticLimit(K101112, dSj_ini, out dPhiJEl);

            double dPhiJPl, dSj;
            RotationalStiffness(dSj_ini, dPhiJEl, dM, out dPhiJPl, out dSj);
            // Five values per call are appended to the same list, so repeated checks keep
            // accumulating entries.
            m_OutputValues.Add(m_dMjRd);
            m_OutputValues.Add(dPhiJEl);
            m_OutputValues.Add(dPhiJPl);
            m_OutputValues.Add(dSj);
            m_OutputValues.Add(dSj_ini);

            // create rotation diagram
            MomentRotationDiagram oMomentRotationDiagram = new MomentRotationDiagram(m_UM, m_sOutputPath, m_dMjRd, dPhiJEl, dPhiJPl,
                                                           dSj, dSj_ini, dM, m_sCaseName);
            // Same drawing and picture rules as the base plate path, except that the diagrams are
            // always drawn here.
            bool bDrawn = oMomentRotationDiagram.DrawDiagram();
            m_Report.AddSection(Prompts.Instance["JCheck_MomentRotationDiagram"]);
            string sFname = Path.GetFileName(m_sOutputPath);
            if (bDrawn && sFname != null && sFname.EndsWith(".jpg"))
                m_Report.AddPicture(sFname);

            StiffnessRotationDiagram oStiffnessRotationDiagram = new StiffnessRotationDiagram(m_UM, m_sOutputPath_Stiffness, m_dMjRd, dPhiJEl, dPhiJPl,
                                                                 dSj, dSj_ini, dM, m_sCaseName);
            bool bDrawn2 = oStiffnessRotationDiagram.DrawDiagram();
            m_Report.AddSection(Prompts.Instance["JCheck_StiffnessRotationDiagram"]);
            string sFname2 = Path.GetFileName(m_sOutputPath_Stiffness);
            if (bDrawn2 && sFname2 != null && sFname2.EndsWith(".jpg"))
                m_Report.AddPicture(sFname2);

            // The OR of the flags is cast back to the enum.
            return (CheckState)nState;
        }

        #endregion

        #region Helper functions
        /// <summary>
        /// Shortcut for the formatter used by every report line that carries values.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Computes the web coefficients k1 (shear) and k2 (compression) once, then k3, k4, k5 and
        /// k10 per row, and combines each row in series into dKeff. Here h_c_we = H − 2·(tf + R) is
        /// the column web height between root radii.
        /// </summary>
        private void ComputeStiffnessCoeficients(out double dK1, out double dK2, out double[] dKeff)
        {
            dK1 = 0.0;
            dK2 = 0.0;

            double dBoltTensileStressArea = 0.0;
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltTensileStressArea);
            // One bolt coefficient 1.6·As/Lb shared by every row. Example: As = 245 and Lb = 100
            // give 3.92.
            double dK10 = 1.6 * dBoltTensileStressArea / m_dBoltElongation;

            // folosite pe mai multe puncte
            double h_c_we = m_ColumnProfData.H - 2 * (m_ColumnProfData.tf + m_ColumnProfData.R);

            // Step 111
            m_Report.AddSection(Prompts.Instance["JCheck_RotationalStiff_Initial"]);
            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Basic"]);

            // Column web panel in shear
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k1"], ParagraphStatus.NormalStandard);
            // Top and bottom stiffeners together make the shear coefficient infinite.
            if (m_StiffenerInspector.Stiffeners.bTopStiffeners && m_StiffenerInspector.Stiffeners.bBottomStiffeners)
            {
                dK1 = double.MaxValue;
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_inf"], new Object[] { 1 }), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k1_Formula"], ParagraphStatus.NormalStandard);
                // Shear area is the profile's shear area plus web plate length × min(plate
                // thickness, web thickness).
                double Av = m_ColumnProfData.ShearArea + m_StiffenerInspector.Stiffeners.dLengthWebPl * Math.Min(m_StiffenerInspector.Stiffeners.dThicknessWebPl, m_ColumnProfData.tw);

                double dOffsetBoltFromPlate = 0.0;
                // Only a positive bottom offset moves the compression point, by the offset plus
                // half the beam flange.
                if (m_dBoltVerticalBottomOffset > 0.0)
                    dOffsetBoltFromPlate = m_dBoltVerticalBottomOffset + m_dBeamFlangeThickness / 2.0;

                // Shear lever Wc = pattern height + spacing at index nv − that offset. Example:
                // 300 + 60 − 0 gives 360.
                double Wc = m_BoltPattern.VertLength + m_BoltPattern.IntermedDistRows[m_BoltPattern.nv] - dOffsetBoltFromPlate;

                // With more than two spacings, a positive offset and at least one outer bolt, Wc
                // loses half the first spacing.
                if (m_BoltPattern.IntermedDistRows.Length > 2)
                {
                    if (m_dBoltVerticalBottomOffset > 0 && m_NumberOfOuterBolts[1] > 0)
                        Wc -= m_BoltPattern.IntermedDistRows[1] / 2.0;
                }
                // k1 = 0.38·Av/(1·Wc); the factor 1 is printed with the values. Example: Av = 2000
                // and Wc = 360 give about 2.11.
                dK1 = (0.38 * Av) / (1 * Wc);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k1_Formula_Values"], new Object[] { Av, 1, Wc }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_Value"], new Object[] { 1, dK1 }), ParagraphStatus.NormalStandard);
            }

            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k2"], ParagraphStatus.NormalStandard);
            // A bottom stiffener alone makes the compression coefficient infinite.
            if (m_StiffenerInspector.Stiffeners.bBottomStiffeners)
            {
                dK2 = double.MaxValue;
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_inf"], new Object[] { 2 }), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k2_Formula"], ParagraphStatus.NormalStandard);
                // eb = tfb + 2√2·a + 5·(tfc + r) + tp. Example: 10 + 2√2·4 + 5·30 + 20 ≈ 191.3.
                double eb = m_dBeamFlangeThickness + (2 * Math.Sqrt(2) * m_dFlangeWeldThickness) +
                   (5 * (m_ColumnProfData.tf + m_ColumnProfData.R)) + m_dPlateThickness;
                // k2 = 0.7·eb·twc/h_c_we, where twc is scaled by the web doubler factor from the
                // inspector.
                dK2 = (0.7 * eb * m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence) / h_c_we;
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k2_Formula_Values"], new Object[] { eb, m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence, h_c_we }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_Value"], new Object[] { 2, dK2 }), ParagraphStatus.NormalStandard);
            }

            // This K1 array holds the plate-bending coefficient printed as k5; it is unrelated to
            // dK1.
            double[] K1 = new double[m_dBeffTrWc.Length];
            double[] K3 = new double[m_dBeffTrWc.Length];
            double[] K4 = new double[m_dBeffTrWc.Length];

            dKeff = new double[m_dBeffTrWc.Length];

            // Marks leading rows as outer while the running spacing total stays below the
            // plate-to-beam offset, stopping at the first row that fails. Example: offset 80 and
            // spacings 50, 60 mark only row 1.
            int[] isOuterBolt = new int[m_dBeffTrWc.Length];
            double dD = 0.0;
            for (int i = 1; i < m_dBeffTrWc.Length; i++)
            {
                dD += m_BoltPattern.IntermedDistRows[i - 1];
                if (!(m_dBoltVerticalOffsetPlateSecBeam - dD > 0.0))
                    break;
                isOuterBolt[i] = 1;
            }

            // do it for each bolt row
            for (int i = 1; i < m_dBeffTrWc.Length; i++)
            {
                m_Report.AddParagraph("", ParagraphStatus.NormalStandard);

                if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
                    m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], new Object[] { i.ToString() }));
                else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                    m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], new Object[] { i.ToString() }));
                else
                    m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], new Object[] { i.ToString() }));
                // A near-zero effective width makes k3 double.MaxValue, whose reciprocal adds
                // essentially nothing to the series sum.
                if (Math.Abs(m_dBeffTrWc[i]) > 1e-06)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k3"], ParagraphStatus.NormalStandard);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k3_Formula"], new Object[] { i, i }), ParagraphStatus.NormalStandard);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k3_Formula_Values"], new Object[] { i, m_dBeffTrWc[i], m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence, h_c_we }), ParagraphStatus.NormalStandard);

                    K3[i] = (0.7 * m_dBeffTrWc[i] * m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence) / h_c_we;
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 3, i, K3[i] }), ParagraphStatus.NormalStandard);
                }
                else
                {
                    K3[i] = double.MaxValue;
                }

                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k4"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k4_Formula"], new Object[] { i }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k4_Formula_Values"], new Object[] { i, m_dMinLeff_col[i], m_ColumnProfData.tf, m_dM_col }), ParagraphStatus.NormalStandard);

                // k4 = 0.9·leff·tfc³/m³. Example: leff = 200, tfc = 15, m = 30 gives
                // 0.9·200·3375/27000 = 22.5.
                K4[i] = 0.9 * m_dMinLeff_col[i] * Math.Pow(m_ColumnProfData.tf, 3) / Math.Pow(m_dM_col, 3);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 4, i, K4[i] }), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k5"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula"], new Object[] { i }), ParagraphStatus.NormalStandard);
                // Outer rows bend over m_dMx_plate, the other rows over m_dM_plate.
                if (isOuterBolt[i] == 1)
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula_Values"], new Object[] { i, m_dMinLeff_plate[i], m_dPlateThickness, m_dMx_plate }), ParagraphStatus.NormalStandard);
                    K1[i] = 0.9 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3) / Math.Pow(m_dMx_plate, 3);
                }
                else
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula_Values"], new Object[] { i, m_dMinLeff_plate[i], m_dPlateThickness, m_dM_plate }), ParagraphStatus.NormalStandard);
                    K1[i] = 0.9 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3) / Math.Pow(m_dM_plate, 3);
                }
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 5, i, K1[i] }), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k10"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula"], new Object[] { i }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula_Values"], new Object[] { i, dBoltTensileStressArea, m_dBoltElongation }), ParagraphStatus.NormalStandard);
                // The shared bolt coefficient is printed for every row.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 10, i, dK10 }), ParagraphStatus.NormalStandard);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Coefficient"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula"], ParagraphStatus.NormalStandard);

            // Every row's series sum starts from 1/k10, skipped if k10 is near zero.
            double K1011 = 0.0;

            if (Math.Abs(dK10) > 1e-06)
                K1011 += 1 / Math.Abs(dK10);

            m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            for (int i = 1; i < m_dBeffTrWc.Length; i++)
            {
                // Each row restarts from the shared 1/k10 so rows do not accumulate into each
                // other.
                double K101112 = K1011;

                if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
                    m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], new Object[] { i.ToString() }));
                else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                    m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], new Object[] { i.ToString() }));
                else
                    m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], new Object[] { i.ToString() }));

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2"], new Object[] { i, i }), ParagraphStatus.NormalStandard);

                if (Math.Abs(K3[i]) > 1e-06)
                    K101112 += 1 / Math.Abs(K3[i]);
                if (Math.Abs(K4[i]) > 1e-06)
                    K101112 += 1 / Math.Abs(K4[i]);
                if (Math.Abs(K1[i]) > 1e-06)
                    K101112 += 1 / Math.Abs(K1[i]);

                // keff = 1/(1/k10 + 1/k3 + 1/k4 + 1/k5). Example: 3.92, 5, 20 and 10 give 1/0.6051
                // ≈ 1.65.
                dKeff[i] = 1 / K101112;

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2_Values"], new Object[] { i, dKeff[i] }), ParagraphStatus.NormalStandard);
                if (i < m_dBeffTrWc.Length - 1)
                    m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            }
        }

        /// <summary>
        ///ComputeStiffnessCoeficients_Apex
        /// </summary>
        private void ComputeStiffnessCoeficients_Apex( out double[] Keff)
        {
            // Apex variant: only plate bending and bolt elongation count, with the same shared k10
            // = 1.6·As/Lb.
            double dBoltTensileStressArea = 0.0;
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltTensileStressArea);
            double dK10 = 1.6 * dBoltTensileStressArea / m_dBoltElongation;

            // Step 111
            m_Report.AddSection(Prompts.Instance["JCheck_RotationalStiff_Initial"]);
            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Basic"]);

            // Rows come from the length of m_dBeffTrWc, but every row uses m_dM_plate and none is
            // treated as outer.
            double[] K1 = new double[m_dBeffTrWc.Length]; 
            Keff = new double[m_dBeffTrWc.Length];
 
            // do it for each bolt row
            for (int i = 1; i < m_dBeffTrWc.Length; i++)
            {
                m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], new Object[] { i.ToString() }));

                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k5"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula"], new Object[] { i }), ParagraphStatus.NormalStandard);
               
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula_Values"], new Object[] { i, m_dMinLeff_plate[i], m_dPlateThickness, m_dM_plate }), ParagraphStatus.NormalStandard);
                K1[i] = 0.9 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3) / Math.Pow(m_dM_plate, 3);

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 5, i, K1[i] }), ParagraphStatus.NormalStandard);

                m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k10"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula"], new Object[] { i }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula_Values"], new Object[] { i, dBoltTensileStressArea, m_dBoltElongation }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], new Object[] { 10, i, dK10 }), ParagraphStatus.NormalStandard);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Coefficient"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula"], ParagraphStatus.NormalStandard);

            double dK101112 = 0.0;

            if (Math.Abs(dK10) > 1e-06)
                dK101112 += 1 / Math.Abs(dK10);

            m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            for (int i = 1; i < m_dBeffTrWc.Length; i++)
            {
                // Per row keff = 1/(1/k10 + 1/k5), each row starting from the shared 1/k10.
                double K101112 = dK101112;
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], new Object[] { i.ToString() }));

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2"], new Object[] { i, i }), ParagraphStatus.NormalStandard);

                if (Math.Abs(K1[i]) > 1e-06)
                    K101112 += 1 / Math.Abs(K1[i]);

                Keff[i] = 1 / K101112;

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2_Values"], new Object[] { i, Keff[i] }), ParagraphStatus.NormalStandard);
                if (i < m_dBeffTrWc.Length - 1)
                    m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            }
        }

        /// <summary>
        /// Finds the row lever distances, reduces the rows to one lever arm zeq and one coefficient
        /// K15C, applies the axial-force condition for end plate and apex joints, then returns
        /// Sj_ini = 10⁻³·E·zeq²/Σ(1/k) through dSj.
        /// </summary>
        private CheckState ComputeEquivalentStiffnessCoeficients(double dN, double dM, double[] dKeff, double dK1, double dK2, out double[] dHr, out double dSj)
        {
            CheckState nState = CheckState.eVerificationIsMet;

            double dvalue = 0.0;

            //compute distances from hinge
            ComputeHorizontalDistances(dM, out dHr);

            // Step 128
            m_Report.AddSubSection(Prompts.Instance["JCheck_LevelArm"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_LevelArm_Formula"], ParagraphStatus.NormalStandard);

            double SumK = 0.0;
            // Only rows present in both arrays count. If every distance is zero, both sums are
            // zero and zeq becomes NaN.
            for (int i = 1; i < Math.Min(dHr.Length, dKeff.Length); i++)
            {
                dvalue = dvalue + dKeff[i] * dHr[i] * dHr[i];
                SumK = SumK + dKeff[i] * dHr[i];
            }
            double dZeq = dvalue / SumK;
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LevelArm_Vals"], new Object[] { dZeq }), ParagraphStatus.NormalStandard);

            //Step 129
            m_Report.AddSubSection(Prompts.Instance["JCheck_EquivStiffCoef"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_EquivStiffCoef_Formula"], ParagraphStatus.NormalStandard);
            // Same reduction as the base plate path: K15C = Σ k·h / zeq.
            double K15C = SumK / dZeq;
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EquivStiffCoef_Vals"], new Object[] { K15C }), ParagraphStatus.NormalStandard);

            //Step 131
            // Initial rotational stiffness
            m_Report.AddSubSection(Prompts.Instance["JCheck_InitRotStiff"]);

            if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                m_Report.AddParagraphBold(Prompts.Instance["JCheckBolts_Conditions"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_InitialRotationalStiffeners_Formula"], ParagraphStatus.NormalStandard);

                double dassumedGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
                // Limit = 5 % of Fy·A/γM0. Example: Fy = 235, A = 5000 and γM0 = 1 give 58750,
                // compared with |N|.
                double dNCheckYield = 0.05 * ((m_BeamMaterial.Fy * m_dBeamArea) / (dassumedGammaM0));

                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitialRotationalStiffeners_Formula_Vals"], new Object[] { Math.Abs(dN), m_BeamMaterial.Fy, m_dBeamArea, dassumedGammaM0 }), ParagraphStatus.NormalStandard);
                
                // The inequality result is ORed into the state returned to Check.
                nState |= m_Report.Inequality("Inequality_Force", Math.Abs(dN) , dNCheckYield);
            }

            // The double.MaxValue marker decides which web terms enter the denominator, giving
            // four formula variants. No branch divides by an infinite coefficient.
            if (Math.Abs(dK1 - double.MaxValue) > 1e-06 && Math.Abs(dK2 - double.MaxValue) > 1e-06)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_InitRotStiff_Formula"], ParagraphStatus.NormalStandard);
                dSj = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dZeq * dZeq / (1 / dK1 + 1 / dK2 + 1 / K15C);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals"], new Object[] { m_PlateData.Material.E, dZeq * dZeq, 1, dK1, dK2, K15C }), ParagraphStatus.NormalStandard);
            }
            else if (Math.Abs(dK1 - double.MaxValue) > 1e-06)
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula2"], new Object[] { 1 }), ParagraphStatus.NormalStandard);
                dSj = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dZeq * dZeq / (1 / dK1 + 1 / K15C);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals3"], new Object[] { m_PlateData.Material.E, dZeq * dZeq, 1, dK1, K15C }), ParagraphStatus.NormalStandard);
            }
            else if (Math.Abs(dK2 - double.MaxValue) > 1e-06)
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula2"], new Object[] { 2 }), ParagraphStatus.NormalStandard);
                dSj = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dZeq * dZeq / (1 / dK2 + 1 / K15C);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals3"], new Object[] { m_PlateData.Material.E, dZeq * dZeq, 1, dK2, K15C }), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_InitRotStiff_Formula3"], ParagraphStatus.NormalStandard);
                // Example with both web terms infinite: E = 210000, zeq = 300 and K15C = 5 give
                // 10⁻³·210000·90000·5 = 94,500,000.
                dSj = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dZeq * dZeq / (1 / K15C);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals4"], new Object[] { m_PlateData.Material.E, dZeq * dZeq, 1, K15C }), ParagraphStatus.NormalStandard);
            }

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals2"], new Object[] { dSj }), ParagraphStatus.NormalStandard);

            return nState;
        }

        /// <summary>
        /// Sums hr·FtrRd over rows with a nonzero resistance onto m_dMjRd, scales by 10⁻³, and
        /// derives the elastic rotation (2/3)·MjRd/Sj_ini. Example: 300·150 + 200·100 = 65000 gives
        /// MjRd = 65.
        /// </summary>
        private void RotationElasticLimit(double[] dHr, double dSj_ini, out double dPhiJEl)
        {
            // Step 134
            m_Report.AddSubSection(Prompts.Instance["JCheck_RotationElastic"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotationElastic_Formula"], ParagraphStatus.NormalStandard);

            for (int i = 1; i < Math.Min(dHr.Length, m_dFtrRd.Length); i++)
                if (Math.Abs(m_dFtrRd[i]) > 1e-06)
                    m_dMjRd += dHr[i] * m_dFtrRd[i];
            // The scaling applies to the whole field, including any value it held before the sum.
            m_dMjRd *= Math.Pow(10.0, -3);

            dPhiJEl = (2.0 / 3.0) * m_dMjRd / dSj_ini;
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationElastic_Formula_Vals"], new Object[] { m_dMjRd, dSj_ini }), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationElastic_Formula_Vals2"], new Object[] { dPhiJEl }), ParagraphStatus.NormalStandard);
        }

        /// <summary>
        /// Divides Sj_ini by the ratio from getStiffenessRatio to get Sj, then the plastic rotation
        /// MjRd/Sj and the slope between the elastic and plastic limits.
        /// </summary>
        private void RotationalStiffness(double dSj_ini, double dPhiJEl, double dM, out double dPhiJPl, out double dSj)
        {
            // Step 135
            m_Report.AddSection(Prompts.Instance["JCheck_UltimatePlRotStiff"]);
            m_Report.AddSubSection( Prompts.Instance["JCheck_UltimatePlRotStiff2"]);

            double k = getStiffenessRatio(dM);
            // Example: Sj_ini = 20000 and |M| = 0.8·MjRd give k ≈ 1.636 and Sj ≈ 12225.
            dSj = dSj_ini / k;
            m_Report.AddParagraph(Prompts.Instance["JCheck_UltimatePlRotStiff_Formula"], ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimatePlRotStiff_FormulaVals"], new Object[] { dSj_ini, k }), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimatePlRotStiff_FormulaVals2"], new Object[] { dSj }), ParagraphStatus.NormalStandard);
            // Step 136
            m_Report.AddSubSection(Prompts.Instance["JCheck_RotAtPlLimit"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_RotAtPlLimit_Formula"], ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotAtPlLimit_Formula_Vals"], new Object[] { m_dMjRd, dSj }), ParagraphStatus.NormalStandard);

            dPhiJPl = m_dMjRd / dSj;
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotAtPlLimit_Formula_Vals2"], new Object[] { dPhiJPl }), ParagraphStatus.NormalStandard);

            //Step 137
            m_Report.AddSection(Prompts.Instance["JCheck_ElPlRotStiff"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_ElPlRotStiff_Formula"], ParagraphStatus.NormalStandard);
            // Equal elastic and plastic rotations (k = 1 and the same stiffness) make this slope a
            // division by zero.
            double dJS = (m_dMjRd - 2.0 / 3.0 * m_dMjRd) / (dPhiJPl - dPhiJEl);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElPlRotStiff_Formula_Vals"],
                new Object[] { m_dMjRd, m_dMjRd, dPhiJPl, dPhiJEl }), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElPlRotStiff_Formula_Vals2"], new Object[] { dJS }), ParagraphStatus.NormalStandard);
        }

        /// <summary>
        /// Places Sj_ini in zone 1, 2 or 3 against multiples of 10⁻³·E·I/L of the beam: 8 and 0.5
        /// for braced frames, 25 and 0.5 for unbraced frames. Example: E = 210000, I = 1e8 and L =
        /// 6000 give a base of 3.5e6, so braced boundaries of 2.8e7 and 1.75e6.
        /// </summary>
        private void JointClasificationByStiffness(double dSj_ini)
        {
            m_Report.AddSubSection(Prompts.Instance["JCheck_StiffClasification"]);

            m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_Braced"], ParagraphStatus.NormalStandard);

            // Zone 1 includes values within 1e-6 of the upper boundary. Zone 2 is strictly between
            // the boundaries, so a value exactly on the lower boundary falls into zone 3.
            if( ( dSj_ini > ( 8 * Math.Pow( 10.0, -3.0 ) * m_BeamMaterial.E*m_dSecBeamMomentOfInertia / m_dSecBeamLength ) )
                || ( System.Math.Abs( dSj_ini - ( 8 * System.Math.Pow( 10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength ) ) < 1e-6))
            {
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], new Object[] { 1 }));
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1_Comment"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values"], new Object[] { 8.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], new Object[] { 8 * System.Math.Pow( 10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini }), ParagraphStatus.NormalStandard);
            }
            else if (0.5 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength < dSj_ini 
                    && dSj_ini < 8 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength)
            {
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], new Object[] { 2 }));
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2_Comment"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values"], new Object[] { 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini, 8.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph( GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values2"], new Object[] { 0.5 * System.Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini, 8 * System.Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength }), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], new Object[] { 3 }));
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3_Comment"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z3_Values"], new Object[] { dSj_ini, 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph( GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], new Object[] { dSj_ini, 0.5 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength }), ParagraphStatus.NormalStandard);
            }
            m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_UnBraced"], ParagraphStatus.NormalStandard);

            // Same three-way split with the unbraced factor 25 in place of 8; with the example
            // base of 3.5e6, zone 1 starts at 8.75e7.
            if( ( dSj_ini > ( 25.0 * Math.Pow( 10.0, -3.0 ) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength ) )
                || ( Math.Abs( dSj_ini - ( 25.0 * Math.Pow( 10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength ) ) < 1e-6))
            {
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], new Object[] { 1 }));
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1_Comment"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values"], new Object[] { 25.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph( GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], new Object[] { 25.0 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini }), ParagraphStatus.NormalStandard);
            }
            else if (0.5 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength < dSj_ini 
                       && dSj_ini < 25.0 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength)
            {
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], new Object[] { 2 }));
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2_Comment"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values"], new Object[] { 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini, 25.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph( GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values2"], new Object[] { 0.5 * System.Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini, 25 * System.Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength }), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], new Object[] { 3 }));
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3_Comment"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3"], ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z3_Values"], new Object[] { dSj_ini, 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength }), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph( GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], new Object[] { dSj_ini, 0.5 * Math.Pow(10.0, -3) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength }), ParagraphStatus.NormalStandard);
            }
        }

        /// <summary>
        /// Fills dHr, sized nv − outer bolts + 1, with each row's distance to the centre of
        /// compression. It walks the spacings from the last index down to 1 and subtracts a
        /// compression offset that depends on the joint type, the haunch and the sign of the
        /// moment.
        /// </summary>
        private void ComputeHorizontalDistances(double dM, out double[] dHr)
        {
            // Joints without a haunch, or whose haunch is on the side matching the moment sign,
            // use the beam flange as the compression point; so do end plate and apex joints.
            if (m_EC3Joint == EC3Joints.MomentEndPlate ||
                (!m_StiffenerInspector.Haunch.bTopHaunch && !m_StiffenerInspector.Haunch.bBottomHaunch) ||
                (m_EC3Joint == EC3Joints.FlangeHaunch && dM < 0 && m_StiffenerInspector.Haunch.bBottomHaunch) ||
                (m_EC3Joint == EC3Joints.FlangeHaunch && dM > 0 && m_StiffenerInspector.Haunch.bTopHaunch) ||
                m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                // Hr - horizontal distance to center of compression
                dHr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];

                // Example: spacings 40, 80, 90, 100 with a zero offset and tfb = 10 give distance
                // 5, and rows 3, 2 and 1 get 95, 185 and 265. Spacing 0 is never added.
                double distance = 0.0;
                if (m_dBoltVerticalBottomOffset >= 0)
                    distance = m_dBoltVerticalBottomOffset + m_dBeamFlangeThickness / 2.0;

                double sumAux = 0.0;
                for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
                {
                    sumAux += m_BoltPattern.IntermedDistRows[i];

                    // A row is filled only once the running sum reaches the offset and the index
                    // fits the array; the other entries stay zero.
                    if (sumAux >= distance && dHr.Length > i)
                        dHr[i] = sumAux - distance;
                }
            }
            else
            {
                //Step 126
                // Hr - horizontal distance to center of compression
                dHr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];
                // With a haunch on the opposite side, the offset grows by half the haunch flange
                // for positive moments and by half the beam flange otherwise.
                double distanceOuterbolt = 0.0;
                if (m_dBoltVerticalBottomOffset >= 0)
                    distanceOuterbolt = m_dBoltVerticalBottomOffset;
                double sum = 0.0;

                if (m_StiffenerInspector.Haunch.bBottomHaunch)
                {
                    if (dM > 0)
                        distanceOuterbolt += m_StiffenerInspector.Haunch.dBottomHaunchFlange / 2.0;
                    else
                        distanceOuterbolt += m_dBeamFlangeThickness / 2.0;
                }
                else
                {
                    if (dM > 0)
                        distanceOuterbolt += m_StiffenerInspector.Haunch.dTopHaunchFlange / 2.0;
                    else
                        distanceOuterbolt += m_dBeamFlangeThickness / 2.0;
                }

                // Rows above this index are outer rows; their spacing still accumulates but their
                // distance stays zero.
                int IndexInnerRows = m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1];
                for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
                {
                    sum += m_BoltPattern.IntermedDistRows[i];
                    if (sum >= distanceOuterbolt && i <= IndexInnerRows)
                    {
                        dHr[i] = sum - distanceOuterbolt;
                    }
                }
            }
        }

        /// <summary>
        /// Stiffness ratio used to divide the initial stiffness. Above MjRd it is 1.5^2.7 ≈ 2.99;
        /// between 2/3 and 1 of MjRd it is (1.5·|M|/|MjRd|)^2.7, e.g. 1.2^2.7 ≈ 1.64 at 0.8·MjRd;
        /// otherwise it is 1, which includes |M| exactly equal to MjRd.
        /// </summary>
        private double getStiffenessRatio(double dM)
        {
            if (Math.Abs(dM) > m_dMjRd)
                return Math.Pow(1.5, 2.7);
            if (2.0 / 3.0 * m_dMjRd < Math.Abs(dM) && Math.Abs(dM) < m_dMjRd)
                return Math.Pow(1.5 * Math.Abs(dM) / Math.Abs(m_dMjRd), 2.7);
            return 1.0;
        }

        #endregion

        #region Setters and Getters

        /// <summary>
        /// Write-only inputs. They only store values, so each must be set before the check that
        /// reads it.
        /// </summary>
        public double BeamFlangeThickness { set { m_dBeamFlangeThickness = value; } }
        public double BeamHeight { set { m_dBeamHeight = value; } }
        public double PlateThickness { set { m_dPlateThickness = value; } }
        public double FlangeWeldThickness { set { m_dFlangeWeldThickness = value; } }
        public double[] BeffTrWc { set { m_dBeffTrWc = value; } }
        public double[] MinLeff_col { set { m_dMinLeff_col = value; } }
        public double[] MinLeff_plate { set { m_dMinLeff_plate = value; } }
        public double[] FtrRd { set { m_dFtrRd = value; } }
        public double M_col { set { m_dM_col = value; } }
        /// <summary>
        /// Only M_plate, NumberOfOuterBolts and OutputValues can be read back.
        /// </summary>
        public double M_plate { get { return m_dM_plate; } set { m_dM_plate = value; } }
        public double Mx_plate { set { m_dMx_plate = value; } }
        public double BoltElongation { set { m_dBoltElongation = value; } }
        public double BoltVerticalBottomOffset { set { m_dBoltVerticalBottomOffset = value; } }
        public string BoltStandard { set { m_sBoltStandard = value; } }
        public string BoltMaterial { set { m_sBoltMaterial = value; } }
        /// <summary>
        /// The getter returns the stored array itself, so the caller can change its counts in
        /// place.
        /// </summary>
        public int[] NumberOfOuterBolts { get { return m_NumberOfOuterBolts; } set { m_NumberOfOuterBolts = value; } }
        public double SecBeamMomentOfInertia { set { m_dSecBeamMomentOfInertia = value; } }
        public double SecBeamLength { set { m_dSecBeamLength = value; } }
        public string DiagramOutputPath { set { m_sOutputPath = value; } }
        public string DiagramOutputPath_Stiffness { set { m_sOutputPath_Stiffness = value; } }
        public string CaseName { set { m_sCaseName = value; } }
        public StiffenersStrengthCheck StiffenerInspector { set { m_StiffenerInspector = value; } }
        public double BoltVerticalOffsetPlateSecBeam { set { m_dBoltVerticalOffsetPlateSecBeam = value; } }
        public double BeffFlange { set { m_dbeffFlange = value; } }
        public double LeffFlange { set { m_dleffFlange = value; } }
        public double[] LeverArmBothCompression { set { m_dLeverArmBothCompression = value; } }
        public double[] LeverArmBothTension { set { m_dLeverArmBothTension = value; } }
        public string ConcreteClass { set { m_sConcreteClass = value; } }
        /// <summary>
        /// In the Check path this value is the starting point that RotationElasticLimit adds to
        /// before scaling.
        /// </summary>
        public double MjRd { set { m_dMjRd = value; } }
        /// <summary>
        /// Read only by Check_BasePlateDesign.
        /// </summary>
        public int CaseDesignResistance { set { m_nCaseDesignResistance = value; } }
        public PlateData PlateInfo { set { m_PlateData = value; } }
        public int[] IsDevelopedPryingEffect { set { m_nIsDevelopedPryingEffect = value; } }
        public int[] IsOnExtension { set { m_nIsOnExtension = value; } }
        public double BeamArea { set { m_dBeamArea = value; } }
        /// <summary>
        /// Read only by Check_BasePlateDesign; Check computes its own distances.
        /// </summary>
        public double[] HrDistances { set { m_dHr = value; } }
        /// <summary>
        /// Returns the live list, which every call of Check or Check_BasePlateDesign extends by
        /// five values.
        /// </summary>
        public List<double> OutputValues { get { return m_OutputValues; } }
        #endregion
    }
}
