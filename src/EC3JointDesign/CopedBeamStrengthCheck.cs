/*
 * Checks a coped beam end for bending under shear and writes the working into a joint design
 * report. The caller builds the checker with the beam profile, material and cope geometry, sets
 * PlasticSectionModulus, then calls Check. Check opens a report chapter and hands off to
 * CheckStrength. The moment comes from the shear times an eccentricity, and the bending resistance
 * is reduced once the shear exceeds half the plastic shear resistance.
 */
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using JointDesignUtils.HtmlReport;

namespace EC3JointDesign
{
    class CopedBeamStrengthCheck
    {
		UnitFormattableString m_UnitFormattableString;
        JointDesignReport m_Report;
        DesignSystem m_DesignSystem;
        EC3Joints m_EC3Joint;
        ProfileData m_BeamProfData;
        Material m_BeamMaterial;
		/// <summary>
		/// The constructor does not set this; it stays zero until the property is assigned, in
		/// which case Mrd is zero.
		/// </summary>
		double m_dPlasticSectionModulus;
        double m_dTopCopeLength, m_dBottomCopeLength;
        double m_dTopCopeDepth, m_dBottomCopeDepth;
        double m_dCutBack;

        public CopedBeamStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, ProfileData _BeamProfData, Material _BeamMaterial, double _dTopCopeLength, double _dTopCopeDepth, double _dBottomCopeLength, double _dBottomCopeDepth, double _dCutBack)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
			m_UnitFormattableString = new UnitFormattableString(UM);
            m_DesignSystem = _DesignSystem;
            m_BeamProfData = _BeamProfData;
            m_BeamMaterial = _BeamMaterial;
            m_dTopCopeLength = _dTopCopeLength;
            m_dBottomCopeLength = _dBottomCopeLength;
            m_dTopCopeDepth = _dTopCopeDepth;
            m_dBottomCopeDepth = _dBottomCopeDepth;
            m_dCutBack = _dCutBack;
        }

        public CheckState Check(double dV)
        {
            // Starts with no flags set so that results from each check can be OR-combined.
            CheckState result = 0;
			
            m_Report.AddChapter(Prompts.Instance["JCheck_Cope"]);
            result |= CheckStrength(dV);

            return result;
        }

        UnitFormattableString GenericString { get { return m_UnitFormattableString; } }
        CheckState CheckStrength(double dV)
        {
            CheckState state = 0;

            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

            m_Report.AddSection(Prompts.Instance["JCheck_Section"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckCope_Assumptions"]);

            // The longer cope governs the lever arm. For example, a cut back of 10 with copes of
            // 100 and 80 gives e = 110.
            double e = m_dCutBack + Math.Max(m_dTopCopeLength, m_dBottomCopeLength);
            double M = dV * e;
            // Shear area is the web thickness times the depth left after removing both copes, e.g.
            // H = 300 with copes of 40 and 0 leaves 260.
            double Av = m_BeamProfData.tw * (m_BeamProfData.H - m_dTopCopeDepth - m_dBottomCopeDepth);
            double Vpl = m_BeamMaterial.Fy * Av / (gammaM0 * Math.Sqrt(3));
            double Mrd;
            // A shear of exactly half Vpl takes the unreduced branch.
            if ((dV < 0.5 * Vpl) || Utils.Equals(dV, 0.5 * Vpl))
            {
                m_Report.AddParagraph("");
                m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant1_Formula"]);
                m_Report.AddParagraph("");
                Mrd = m_dPlasticSectionModulus * m_BeamMaterial.Fy / gammaM0;
                m_Report.AddParagraph(Prompts.Instance["JCheckCope_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckCope_Formula_Extended1"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckCope_Formula_Extended1_Vals"], dV, e, m_dPlasticSectionModulus, m_BeamMaterial.Fy, gammaM0), State: AstDocReport.ParagraphStatus.NormalStandard);
                // Both sides are scaled by the same factor, so the pass/fail outcome matches the
                // unscaled values.
                state |= m_Report.Inequality("Inequality_Moment", M * 1e-3, Mrd * 1e-3);
            }
            else
            {
                m_Report.AddParagraph("");
                m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant2_Formula"]);
                m_Report.AddParagraph("");
                // Reduction factor: for dV = 0.75·Vpl, 2·0.75 − 1 = 0.5, so r = 0.25 and Mrd is
                // 75% of the full plastic moment. At dV = Vpl, r = 1 and Mrd falls to zero.
                double r = Math.Pow(2 * dV / Vpl - 1, 2);
                Mrd = m_dPlasticSectionModulus * m_BeamMaterial.Fy * (1 - r) / gammaM0;
                m_Report.AddParagraph(Prompts.Instance["JCheckCope_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckCope_Formula_Extended2"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckCope_Formula_Extended2_Vals"], dV, e, m_dPlasticSectionModulus, m_BeamMaterial.Fy, r, gammaM0), State: AstDocReport.ParagraphStatus.NormalStandard);
                state |= m_Report.Inequality("Inequality_Moment", M * 1e-3, Mrd * 1e-3);
            }

            return state;
        }

        public double PlasticSectionModulus
        {
            set { m_dPlasticSectionModulus = value; }

            get { return m_dPlasticSectionModulus; }
        }
    }
}
