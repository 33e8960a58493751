/*
 * Checks a beam web's shear resistance against a design shear force dV and writes each step, with
 * formulas and substituted values, to a joint design report. Check opens a chapter and delegates
 * to CheckBeam, which ORs the CheckState from each report Inequality into one result. The shear
 * yield check is always computed. For single-side and moment end plates the method stops there;
 * otherwise it adds a net-section ultimate check and, when a bolt pattern exists, a tear-out
 * check. The offset and sign properties only affect tear-out, so set them before calling Check.
 */
#nullable disable warnings
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using JointDesignUtils;


namespace EC3JointDesign
{
    class BeamStrengthCheck

    {

        private UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report;
        private DesignSystem m_DesignSystem;
        private EC3Joints m_EC3Joint;
        private ProfileData m_BeamProfile;
        private RectangularBoltPattern m_BoltPattern;
        private double m_dBeamHeight;
        private double m_dBeamThickness;
        private double m_dTopOff;
        private double m_dBottomOff;
        private double m_dLeftOff;
        private Boolean m_bPositiveSignOfV;
        /// <summary>
        /// Offsets start at zero and the sign starts positive, so by default tear-out uses the
        /// bottom edge distance evB with no extra offset.
        /// </summary>
        public BeamStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, RectangularBoltPattern pattern, double dBeamHeight, double dBeamThickness, ProfileData _ProfileData)
        {
     (m_EC3Joint, m_Report, m_UnitFormattableString, m_DesignSystem, m_dBeamHeight, m_dBeamThickness, m_BeamProfile, m_BoltPattern)
        = (_EC3Joint, Report, new UnitFormattableString(UM), _DesignSystem, dBeamHeight, dBeamThickness, _ProfileData, pattern);
     m_dTopOff = 0;
     m_dBottomOff = 0;
     m_dLeftOff = 0;
     m_bPositiveSignOfV =true;

     }

    


        public CheckState Check( double dV)
        {
            CheckState state = default;
            m_Report.AddChapter(Prompts.Instance["JCheck_BeamShearChecking"]);
            return state | CheckBeam(dV);
        }

        UnitFormattableString GenericString
    => m_UnitFormattableString;

        private CheckState CheckBeam( double dV)
        {
            CheckState state = default;

            double dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double dGammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            // 6.2.3 (2)
            
            m_Report.AddSection(Prompts.Instance["JCheck_ShearYield"]);
            // Despite its name, dAv is a force resistance: fy·h·t/(γM0·√3). For example, fy=235,
            // h=300, t=8 and γM0=1.0 give 235·2400/1.732 ≈ 325,600.
            double dAv = 1.0 * m_BeamProfile.Material.Fy * m_dBeamHeight * m_dBeamThickness/(dGammaM0 * Math.Sqrt(3.0));
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            // The literal 1 fills the 1.0 factor placeholder in the prompt; h·t is reported as the
            // shear area.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], dV, 1, m_BeamProfile.Material.Fy, m_dBeamHeight * m_dBeamThickness, dGammaM0, Math.Sqrt(3.0)), ParagraphStatus.NormalStandard);
            state |= m_Report.Inequality("Inequality_Force", dV, dAv);

            // These two joint types return after the yield check, so their report has no ultimate
            // or tear-out section.
            if (m_EC3Joint == EC3Joints.SingleSideEndPlate ||
            m_EC3Joint == EC3Joints.MomentEndPlate)
            {
                return state;
            }
            
            // 6.2.3(2)            
            m_Report.AddSection(Prompts.Instance["JCheck_ShearUltimate"]);
            double dAv_g = 0.0;
            if (m_BoltPattern != null)
            {
                // The net area removes the vertical length of nv holes from the web height. For
                // example, h=300, nv=3, hole 22 and t=8 give (300−66)·8 = 1872.
                dAv_g = ( m_dBeamHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[1]) * m_dBeamThickness;
            }
            else
            {
                dAv_g = m_dBeamHeight * m_dBeamThickness;
            }
            // With no bolt pattern, dAv_g is the gross area h·t and no tear-out check follows.
            double dAv_UltimateYield = 0.9 * m_BeamProfile.Material.Fu * dAv_g / (dGammaM2 * Math.Sqrt(3.0));
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"], dV, 1, m_BeamProfile.Material.Fu, dAv_g, dGammaM2, Math.Sqrt(3.0)), ParagraphStatus.NormalStandard);
            state |= m_Report.Inequality("Inequality_Force", dV, dAv_UltimateYield);
            if (m_BoltPattern != null)
            {
                //6.2.8.3(2)
                // Shear tear-out at the beam.
                m_Report.AddSection(Prompts.Instance["JCheck_ShearTear"]); 
                // Horizontal net tension area: edge plus left offset plus bolt spacings, minus
                // nh−0.5 hole lengths. For example, ehL=40, nh=2, sh=60, hole 22 and t=8 give
                // (40+60−33)·8 = 536.
                double dAnt_UltimateTear = (m_BoltPattern.ehL + LeftOffset + (m_BoltPattern.nh - 1)
                    * m_BoltPattern.sh - (m_BoltPattern.nh - 0.5) *
                    m_BoltPattern.Hole.HorizLength[1])* m_dBeamThickness;
                // The vertical edge distance depends on the shear direction: positive shear uses
                // the bottom edge plus BottomOffset, negative shear uses the top edge plus
                // TopOffset.
                double dehV = m_BoltPattern.evB + m_dBottomOff;
                if( !m_bPositiveSignOfV)
                {
                    dehV = m_BoltPattern.evT + m_dTopOff;
                }
                double dAnv = (dehV+ (m_BoltPattern.nv - 1)*m_BoltPattern.sv -(m_BoltPattern.nv - 0.5) * 
                    m_BoltPattern.Hole.VertLength[1]) * m_dBeamThickness;


                // Tear-out resistance adds 0.5·fu·Ant/γM2 for tension to fy·Anv/(γM0·√3) for shear
                // yield on the net vertical area.
                double dAv_Tear = 0.5 * m_BeamProfile.Material.Fu * dAnt_UltimateTear / dGammaM2 +
                    1.0 * m_BeamProfile.Material.Fy * dAnv / (dGammaM0 * Math.Sqrt(3.0));       
             
                m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula"]); 
                m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended"]); 
              
                string Vformula = GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"], dV, 1, 
                    m_BeamProfile.Material.Fu, dAnt_UltimateTear, dGammaM2, m_BeamProfile.Material.Fy, dAnv,dGammaM0, Math.Sqrt(3.0));
                m_Report.AddParagraph(Vformula, ParagraphStatus.NormalStandard);

                state |= m_Report.Inequality("Inequality_Force", dV, dAv_Tear);
            }
            return state;
        }
        /// <summary>
        /// TopOffset, BottomOffset and LeftOffset are added to the bolt pattern's edge distances,
        /// and only in the tear-out areas.
        /// </summary>
        public double TopOffset
        {
            get { return m_dTopOff; }
            set { m_dTopOff = value; }
        }
        public double BottomOffset
        {
            get { return m_dBottomOff; }
            set { m_dBottomOff = value; }
        }
        public double LeftOffset
        {
            get { return m_dLeftOff; }
            set { m_dLeftOff = value; }
        }
        public Boolean PositiveSignOfV
        {
            get { return m_bPositiveSignOfV; }
            set { m_bPositiveSignOfV = value; }
        }
    }
}
