/*
 * Runs shear checks on a connecting plate or angle of a steel joint and writes each step into a
 * shared design report: shear yield on the gross area, ultimate shear on the area left after bolt
 * holes, and block tearout when the bolt pattern has holes both ways. The caller builds the object
 * with the joint type, report, bolt pattern, height, thickness and material. It sets the optional
 * properties, then calls Check for load along the height or CheckOnOtherDir for load across it.
 * Each call adds headings, formula text and values to the report, and combines every comparison
 * result into one CheckState with |.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the geometry and options for one connecting object. The properties are read only while
    /// a check runs, so they must be set before Check or CheckOnOtherDir is called.
    /// </summary>
    class ShearVerification
    {
        // Report status used for the paragraphs that list the formula values
        private const AstDocReport.ParagraphStatus ValuesParagraphStatus = (AstDocReport.ParagraphStatus)7;

        // Members that are pre-defined, customised accoring to the joint designed
        private JointDesignUtils.UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report;
        private JointDesignUtils.DesignSystem m_DesignSystem;
        private EC3Joints m_EC3Joint;
        private JointDesignUtils.Material m_ObjectMaterial;
        private JointDesignUtils.RectangularBoltPattern m_BoltPattern;
        private double m_dObjectHeight;
        private double m_dObjectThickness;
        private int m_nNumberOfIdenticalConnObjs;
        private bool m_bShearCheckingOnMain;
        /// <summary>
        /// Any non-zero value, together with slot direction 1 and a DoubleSideClipAngle joint,
        /// switches the ultimate net area in CheckObject to the slotted-hole formula.
        /// </summary>
        private int m_nSlottedHoles;
        private int m_nSlotDirection;
        /// <summary>
        /// Selects the vertical end distance used in the tearout check of CheckObject: evT when
        /// true, evB when false.
        /// </summary>
        private bool m_bPositiveSignOfV;
        /// <summary>
        /// Chooses the reduced 0.5 factor on the Fu term of the tearout resistance; CheckOnOtherDir
        /// applies it only for TripleGusset.
        /// </summary>
        private bool m_bIsEccentric;


        /// <summary>
        /// Defaults give one identical object, the secondary side, no slots, a positive load sign
        /// and a concentric layout, until the properties change them.
        /// </summary>
        public ShearVerification(EC3Joints _EC3Joint, JointDesignUtils.UnitsManager UM, JointDesignReport Report,
            JointDesignUtils.DesignSystem _DesignSystem,
            JointDesignUtils.RectangularBoltPattern pattern, double dObjectHeight, double dObjectThickness, JointDesignUtils.Material ObjectMaterial)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
            m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(UM);
            m_DesignSystem = _DesignSystem;
            m_dObjectHeight = dObjectHeight;
            m_dObjectThickness = dObjectThickness;
            // Every resistance in both check methods is multiplied by this count, so 1 means a
            // single object.
            m_nNumberOfIdenticalConnObjs = 1;
            m_ObjectMaterial = ObjectMaterial;
            m_BoltPattern = pattern;
            m_bShearCheckingOnMain = false;
            m_nSlottedHoles = 0;
            m_nSlotDirection = 0;
            m_bPositiveSignOfV = true;
            m_bIsEccentric = false;
        }



        /// <summary>
        /// Opens the report heading that fits the joint family, then runs the three shear checks
        /// for the load dV and returns their combined state.
        /// </summary>
        public JointDesignUtils.CheckState Check(double dV)
        {
            // define chapter
            JointDesignUtils.CheckState check = default(JointDesignUtils.CheckState);
            // End plates, haunches and Unknown joints always get a new chapter with the plate
            // title, whatever ShearCheckingOnMain holds.
            if (EC3Joints.MomentEndPlate == m_EC3Joint || EC3Joints.SingleSideEndPlate == m_EC3Joint || EC3Joints.Unknown == m_EC3Joint
                || EC3Joints.FlangeHaunch == m_EC3Joint || EC3Joints.ApexSingleHaunch == m_EC3Joint)
                m_Report.AddChapter(Prompts.Instance["JCheck_PlateShearChecking"]);
            else if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
            {
                // Gussets get a section rather than a chapter, so later headings in CheckObject
                // drop one more level to subsections.
                if (m_bShearCheckingOnMain == true)
                    m_Report.AddSection(Prompts.Instance["JCheck_PlateShearChecking"]);
                else
                    m_Report.AddSection(Prompts.Instance["JCheck_PlateShearCheckingOnY"]);
            }
            else
            {
                // Every other joint type, such as the clip angles, gets a chapter whose title
                // depends on which side is being checked.
                if (m_bShearCheckingOnMain == true)
                    m_Report.AddChapter(Prompts.Instance["JCheck_AngleShearCheckingOnMain"]);
                else
                    m_Report.AddChapter(Prompts.Instance["JCheck_AngleShearCheckingOnSec"]);
            }

            // check connecting object
            check = check | CheckObject(dV);

            // finish the check
            return check;
        }


        // 24/01/2011
        public JointDesignUtils.CheckState CheckOnOtherDir(double dN)
        {
            // define chapter
            JointDesignUtils.CheckState check = default(JointDesignUtils.CheckState);

            // Only a section heading is added here, for every joint type, before the checks for
            // the load across the height.
            m_Report.AddSection(Prompts.Instance["JCheck_PlateShearCheckingOnX"]);

            // check connecting object
            check = check | CheckObjectOnOtherDir(dN);

            // finish the check
            return check;
        }



        /// <summary>
        /// Formatter built in the constructor from the units manager; it turns the value arrays
        /// into the report's unit-aware text.
        /// </summary>
        private JointDesignUtils.UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }



        /// <summary>
        /// Runs three checks in a fixed order (yield, ultimate net shear, tearout) and combines the
        /// comparison of dV with each resistance into the returned state.
        /// </summary>
        private JointDesignUtils.CheckState CheckObject(double dV)
        {
            // define check variable and temporary object
            JointDesignUtils.CheckState check = default(JointDesignUtils.CheckState);

            // Both partial safety factors are fetched from the joints calculation database on each
            // call, not cached.
            double gammaM0 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double gammaM2 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            // Gussets use subsections because Check already opened a section for them.
            if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearYield"]);

            // check the shear yield resistance, TBC2008 3.1
            double dV_Rk = NumberOfIdenticalConnObjs * m_ObjectMaterial.Fy * (m_dObjectHeight * m_dObjectThickness) / (gammaM0 * Math.Sqrt(3.0));

            // description
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            // The array order must match the placeholders in the prompt template. The values
            // paragraph uses the report status held in ValuesParagraphStatus.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"]
                , new object[] { dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fy, m_dObjectHeight * m_dObjectThickness, gammaM0, Math.Sqrt(3.0) }), ValuesParagraphStatus);

            // Example: Fy 235, height 200, thickness 10, gammaM0 1.0 and one object give dV_Rk =
            // 235×2000/1.732 ≈ 271,355 in the supplied units.
            check = check | m_Report.Inequality("Inequality_Force", dV, dV_Rk);
            if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearUltimate"]);

            // Check The Ultimate Service Limit State TBC2008 3.2
            double totBolthole = 0.0;
            // With no pattern, or nv equal to 0, no holes are deducted and the gross area
            // height×thickness is used.
            if (m_BoltPattern != null && m_BoltPattern.nv != 0)
            {
                if (EC3Joints.DoubleSideClipAngle == m_EC3Joint && m_nSlottedHoles != 0 && m_nSlotDirection ==1)
                {
                    // Each end distance is reduced by half the slot's vertical length minus half
                    // of diameter plus tolerance, and the smaller result is kept. Example: slot
                    // 30, diameter 20, tolerance 2 gives 15−11 = 4, so evT 40 and evB 35 give
                    // min(36, 31) = 31.
                    double ev_step = Math.Min(m_BoltPattern.evT - (m_BoltPattern.Hole.VertLength[0] / 2.0 - ((m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance) / 2.0)),
                        m_BoltPattern.evB - (m_BoltPattern.Hole.VertLength[0] / 2.0 - ((m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance) / 2.0)));
                    
                    // Both ends of each pitch lose the same slot excess, so with sv 70 and an
                    // excess of 4 the result is 70−8 = 62.
                    double sv_step = m_BoltPattern.sv - 2.0 * (m_BoltPattern.Hole.VertLength[0] / 2.0 - ((m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance) / 2.0));

                    // The height cancels out, leaving (2×ev_step + (nv−1)×sv_step −
                    // nv×VertLength)×thickness. Example: nv 3, VertLength 30, thickness 10 gives
                    // (62+124−90)×10 = 960.
                    totBolthole = (m_dObjectHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[0] - (m_dObjectHeight - 2.0 * ev_step - (m_BoltPattern.nv-1) * sv_step)) * m_dObjectThickness;
                }
                else
                    totBolthole = (m_dObjectHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness;
            }
            else
                totBolthole = m_dObjectHeight * m_dObjectThickness;
            // Net-area resistance with 0.90 on Fu and gammaM2. Example: Fu 360, area 960, gammaM2
            // 1.25 gives 311,040/2.165 ≈ 143,660.
            double dVeff_Rk = NumberOfIdenticalConnObjs * 0.90 * m_ObjectMaterial.Fu * totBolthole / (gammaM2 * Math.Sqrt(3.0));
            //description
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"]
                , new object[] { dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, totBolthole, gammaM2, Math.Sqrt(3.0) }), ValuesParagraphStatus);

            check = check | m_Report.Inequality("Inequality_Force", dV, dVeff_Rk);

            // check the shear tearout resistance TBC2008 3.5
            if (m_BoltPattern != null && m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
            {
                // Tearout is checked only when the pattern exists and both nv and nh are non-zero;
                // otherwise the method returns after two checks.
                if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                    m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                else
                    m_Report.AddSection(Prompts.Instance["JCheck_ShearTear"]);

                // Horizontal end distance defaults to ehR. Clip angles checked on the main side
                // switch to ehL.
                double eh = m_BoltPattern.ehR;

                if (EC3Joints.ClipAngle == m_EC3Joint || EC3Joints.ClipAngleSkewed == m_EC3Joint || EC3Joints.DoubleSideClipAngle == m_EC3Joint)
                {
                    if (m_bShearCheckingOnMain)
                        eh = m_BoltPattern.ehL;
                }
                // Example: eh 30, nh 2, sh 60, HorizLength 22, thickness 10 gives (30+60−33)×10 =
                // 570.
                double Anetv_step = (eh + (m_BoltPattern.nh - 1) * m_BoltPattern.sh - (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness;

                // End plate, haunch and gusset families (not Unknown) replace the value with the
                // smaller of two areas: one built from both horizontal end distances, the other
                // from the summed column distances minus both end distances.
                if (EC3Joints.MomentEndPlate == m_EC3Joint || EC3Joints.SingleSideEndPlate == m_EC3Joint || EC3Joints.FlangeHaunch == m_EC3Joint
                    || EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint || EC3Joints.ApexSingleHaunch == m_EC3Joint)
                {
                    double totDist = 0.0;
                    // An empty IntermedDistCols array leaves totDist at 0.
                    for (int i = 0; i < m_BoltPattern.IntermedDistCols.Length; i++)
                        totDist += m_BoltPattern.IntermedDistCols[i];

                    Anetv_step = Math.Min((m_BoltPattern.ehR + m_BoltPattern.ehL + (m_BoltPattern.nh - 2) * m_BoltPattern.sh - (m_BoltPattern.nh - 1) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness,
                        (totDist - m_BoltPattern.ehR - m_BoltPattern.ehL - (m_BoltPattern.nh - 1) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness);
                }

                // The load sign decides which vertical end distance bounds the tearout block.
                double ev = m_BoltPattern.evT;
                if (m_bPositiveSignOfV == false)
                    ev = m_BoltPattern.evB;
                // Example: height 200, ev 40, nv 3, VertLength 22, thickness 10 gives
                // (200−40−55)×10 = 1050.
                double Anetnv_step = (m_dObjectHeight - ev - (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness;
                // For the same end plate, haunch and gusset families the area is counted twice.
                if (EC3Joints.MomentEndPlate == m_EC3Joint || EC3Joints.SingleSideEndPlate == m_EC3Joint || EC3Joints.FlangeHaunch == m_EC3Joint || EC3Joints.ApexSingleHaunch == m_EC3Joint
                    || EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                    Anetnv_step *= 2.0;

                // Eccentric layouts halve the Fu term. Each branch writes its own prompt keys, so
                // the report text matches the formula used.
                if (m_bIsEccentric)
                {
                    // Example with Fu 360, Anetv 570, gammaM2 1.25, Fy 235, Anetnv 1050, gammaM0
                    // 1.0: 82,080 + 142,460 ≈ 224,540.
                    double dVeff_Rk_acc = NumberOfIdenticalConnObjs * (0.5 * m_ObjectMaterial.Fu * Anetv_step / gammaM2 + m_ObjectMaterial.Fy * Anetnv_step / (gammaM0 * Math.Sqrt(3.0)));
                    // description
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"]
                , new object[] { dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, Anetv_step, gammaM2, m_ObjectMaterial.Fy, Anetnv_step, gammaM0, Math.Sqrt(3.0) }), ValuesParagraphStatus);

                    check = check | m_Report.Inequality("Inequality_Force", dV, dVeff_Rk_acc);
                }
                else
                {
                    // Same inputs without the halving: 164,160 + 142,460 ≈ 306,620.
                    double dVeff_Rk_con = NumberOfIdenticalConnObjs * (m_ObjectMaterial.Fu * Anetv_step / gammaM2 + m_ObjectMaterial.Fy * Anetnv_step / (gammaM0 * Math.Sqrt(3.0)));
                    // description
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula2"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"]
                , new object[] { dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, Anetv_step, gammaM2, m_ObjectMaterial.Fy, Anetnv_step, gammaM0, Math.Sqrt(3.0) }), ValuesParagraphStatus);

                    check = check | m_Report.Inequality("Inequality_Force", dV, dVeff_Rk_con);
                }

                
            }
            return check;
        }




        //********************************************
        //**************** 24/01/2011
        //********************************************
        private JointDesignUtils.CheckState CheckObjectOnOtherDir(double dN)
        {
            // define check variable and temporary object
            JointDesignUtils.CheckState check = default(JointDesignUtils.CheckState);

            // Repeats the three checks of CheckObject for the load dN across the height.
            // Horizontal hole lengths and nh are used for the net area, and the row data and
            // vertical end distances for the tearout block. There is no slot, load-sign or
            // main-side handling here.
            double gammaM0 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double gammaM2 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearYield"]);

            // check the shear yield resistance, TBC2008 3.1
            double dV_Rk = NumberOfIdenticalConnObjs * m_ObjectMaterial.Fy * (m_dObjectHeight * m_dObjectThickness) / (gammaM0 * Math.Sqrt(3.0));

            // description
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_FormulaOtherDir"]);
            // Description prompts use the OtherDir keys, while the values template is shared with
            // CheckObject.
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula_ExtendedOtherDir"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"]
                , new object[] { dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fy, m_dObjectHeight * m_dObjectThickness, gammaM0, Math.Sqrt(3.0) }), ValuesParagraphStatus);

            check = check | m_Report.Inequality("Inequality_Force", dN, dV_Rk);
            if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearUltimate"]);

            // Check The Ultimate Service Limit State TBC2008 3.2
            double totBolthole = 0.0;
            // Holes are deducted using nh and the horizontal hole length, still from
            // m_dObjectHeight.
            if (m_BoltPattern != null && m_BoltPattern.nh != 0)
                totBolthole = (m_dObjectHeight - m_BoltPattern.nh * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness;
            else
                totBolthole = m_dObjectHeight * m_dObjectThickness;
            // Same 0.90 net-area formula as in CheckObject, applied to the area from the
            // horizontal hole deduction.
            double dVeff_Rk = NumberOfIdenticalConnObjs * 0.90 * m_ObjectMaterial.Fu * totBolthole / (gammaM2 * Math.Sqrt(3.0));

            //description
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_FormulaOtherDir"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula_ExtendedOtherDir"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"]
                , new object[] { dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, totBolthole, gammaM2, Math.Sqrt(3.0) }), ValuesParagraphStatus);

            check = check | m_Report.Inequality("Inequality_Force", dN, dVeff_Rk);

            // check the shear tearout resistance TBC2008 3.5
            if (m_BoltPattern != null && m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
            {
                if (EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                    m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                else
                    m_Report.AddSection(Prompts.Instance["JCheck_ShearTear"]);

                // Starts from evT regardless of the load sign. Example: evT 40, nv 3, sv 70,
                // VertLength 22, thickness 10 gives (40+140−55)×10 = 1250.
                double Anetv_step = (m_BoltPattern.evT + (m_BoltPattern.nv - 1) * m_BoltPattern.sv - (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness;
                // Same family override as CheckObject, but it sums IntermedDistRows and uses evT
                // and evB.
                if (EC3Joints.MomentEndPlate == m_EC3Joint || EC3Joints.SingleSideEndPlate == m_EC3Joint || EC3Joints.FlangeHaunch == m_EC3Joint
                    || EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                {
                    double totDist = 0.0;
                    for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; i++)
                        totDist += m_BoltPattern.IntermedDistRows[i];

                    Anetv_step = Math.Min((m_BoltPattern.evT + m_BoltPattern.evB + (m_BoltPattern.nv - 2) * m_BoltPattern.sv - (m_BoltPattern.nv - 1) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness,
                        (totDist - m_BoltPattern.evT - m_BoltPattern.evB - (m_BoltPattern.nv - 1) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness);
                }

                // Always uses ehR, with nh and the horizontal hole length, measured from
                // m_dObjectHeight.
                double Anetnv_step = (m_dObjectHeight - m_BoltPattern.ehR - (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness;
                if (EC3Joints.MomentEndPlate == m_EC3Joint || EC3Joints.SingleSideEndPlate == m_EC3Joint || EC3Joints.FlangeHaunch == m_EC3Joint
                    || EC3Joints.SingleGusset == m_EC3Joint || EC3Joints.DoubleGusset == m_EC3Joint || EC3Joints.TripleGusset == m_EC3Joint)
                    Anetnv_step *= 2.0;

                // Only an eccentric TripleGusset takes the halved Fu term. Every other joint,
                // eccentric or not, uses the full formula.
                if (m_bIsEccentric && EC3Joints.TripleGusset == m_EC3Joint)
                {
                    double dVeff_Rk_acc = NumberOfIdenticalConnObjs * (0.5 * m_ObjectMaterial.Fu * Anetv_step / gammaM2 + m_ObjectMaterial.Fy * Anetnv_step / (gammaM0 * Math.Sqrt(3.0)));
                    // description
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"]
                        , new object[] { dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, Anetv_step, gammaM2, m_ObjectMaterial.Fy, Anetnv_step, gammaM0, Math.Sqrt(3.0) }), ValuesParagraphStatus);

                    check = check | m_Report.Inequality("Inequality_Force", dN, dVeff_Rk_acc);
                }
                else
                {
                    double dVeff_Rk_con = NumberOfIdenticalConnObjs * (m_ObjectMaterial.Fu * Anetv_step / gammaM2 + m_ObjectMaterial.Fy * Anetnv_step / (gammaM0 * Math.Sqrt(3.0)));
                    // description
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula2OtherDir"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended2OtherDir"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"]
                        , new object[] { dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, Anetv_step, gammaM2, m_ObjectMaterial.Fy, Anetnv_step, gammaM0, Math.Sqrt(3.0) }), ValuesParagraphStatus);

                    check = check | m_Report.Inequality("Inequality_Force", dN, dVeff_Rk_con);
                }
            }

            // Holds the two or three combined comparison results, depending on whether tearout
            // ran.
            return check;
        }



        // to get  or set the number of identical connecting object
        // yield and ultimate checking on the shear resistance of the object should be multiplied by this
        public int NumberOfIdenticalConnObjs
        {
            // Scales the tearout resistance as well as yield and ultimate, in both check methods.
            set { m_nNumberOfIdenticalConnObjs = value; }
            get { return m_nNumberOfIdenticalConnObjs; }
        }

        /// <summary>
        /// Affects only Check: it picks the heading title and, for clip angles, swaps ehR for ehL
        /// in tearout.
        /// </summary>
        public bool ShearCheckingOnMain
        {
            set { m_bShearCheckingOnMain = value; }
            get { return m_bShearCheckingOnMain; }
        }

        /// <summary>
        /// Changing it between calls alters the gross, net and tearout areas of the next check.
        /// </summary>
        public double ObjectHeight
        {
            set { m_dObjectHeight = value; }
            get { return m_dObjectHeight; }
        }

        /// <summary>
        /// Read only by the slotted-hole branch of CheckObject, where any non-zero value counts.
        /// </summary>
        public int SlottedHoles
        {
            set { m_nSlottedHoles = value; }
            get { return m_nSlottedHoles; }
        }

        /// <summary>
        /// Only the value 1 enables the slotted-hole net area.
        /// </summary>
        public int SlotedDirection
        {
            set { m_nSlotDirection = value; }
            get { return m_nSlotDirection; }
        }

        /// <summary>
        /// Read only by the tearout step of CheckObject.
        /// </summary>
        public bool PositiveSignOfV
        {
            set { m_bPositiveSignOfV = value; }
            get { return m_bPositiveSignOfV; }
        }

        public bool IsEccentric
        {
            // Set-only property: the flag can be changed but not read back.
            set { m_bIsEccentric = value; }
        }

    }
}
