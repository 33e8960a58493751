/*
 * Computes areas and second moments of area about the y axis for a beam's profile, split into
 * flange and web parts. The constructor reads the beam's profile data once and fills all six
 * values; the properties only return them, so later changes to the beam are not reflected. Only
 * shapes "I", "U", "F" and "W" are handled, and any other shape leaves every value at zero.
 */
using System;

namespace EC3JointDesign
{
    public class SpliceJointEffortDistribution
    {
        private AstSTEELAUTOMATIONLib.IBeam m_beam;
        private double dIy_flange;   // moment of inertia of both flanges
        private double dIy_web;      // moment of inertia of the web
        private double dIy_profile;  // moment of inertia of the whole section

        private double dA_flange;    // cross-section area of both flanges
        private double dA_web;       // cross-section area of the web
        private double dA_profile;   // cross-section area of the whole section


        public double Iy_flange { get { return dIy_flange; } }
        public double Iy_web { get { return dIy_web; } }
        public double Iy_profile { get { return dIy_profile; } }

        public double A_flange { get { return dA_flange; } }
        public double A_web { get { return dA_web; } }
        public double A_profile { get { return dA_profile; } }


        /// <summary>
        /// m_beam must be set before the two calls, since both read profile data from it.
        /// </summary>
        public SpliceJointEffortDistribution(AstSTEELAUTOMATIONLib.IBeam beam)
        {
            m_beam = beam;
            getMomentsOfInertia(out dIy_flange, out dIy_web, out dIy_profile);
            getSectionArea(out dA_flange, out dA_web, out dA_profile);
        }

        private void getMomentsOfInertia(out double dIy_flange, out double dIy_web, out double dIy_profile)
        {
            dIy_flange = 0;
            dIy_web = 0;
            dIy_profile = 0;

            JointDesignUtils.ProfileData data = new JointDesignUtils.ProfileData(m_beam);

            if (data.SectionShape == "I")
            {
                // The flange's own term tf³W/12 plus the parallel-axis shift, with the flange
                // centre H/2 − tf/2 from mid-height.
                dIy_flange = Math.Pow(data.tf, 3) * data.W / 12 + Math.Pow(data.H / 2 - data.tf / 2, 2) * data.tf * data.W;
                // The web spans the clear depth H − 2tf and is centred on mid-height, so it has no
                // shift term.
                dIy_web = Math.Pow(data.H - data.tf * 2, 3) * data.tw / 12;
                dIy_profile = dIy_flange * 2 + dIy_web;
            }
            else if (data.SectionShape == "U")
            {
                dIy_flange = Math.Pow(data.tf, 3) * data.W / 12 + Math.Pow(data.H / 2 - data.tf / 2, 2) * data.tf * data.W;
                dIy_web = Math.Pow(data.H - data.tf * 2, 3) * data.tw / 12;
                dIy_profile = dIy_flange * 2 + dIy_web;
            }
            else if (data.SectionShape == "F")
            {
                dIy_flange = 0;
                // "F" is treated as a solid H by W rectangle with no flange part.
                dIy_web = (Math.Pow(data.H, 3) * data.W) / 12; 
                dIy_profile = dIy_web; 
            }
            else if (data.SectionShape == "W")    // T section
            {
                // The formulas below treat dy as the centroid's distance from the flange's outer
                // face; the web centre sits H/2 + tf/2 from that face.
                double dy = m_beam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCarG_Yg);

                // flange
                dIy_flange = (Math.Pow(data.tf, 3) * data.W) / 12 + Math.Pow(dy - data.tf / 2, 2) * data.tf * data.W;

                // web
                dIy_web = (Math.Pow(data.H - data.tf, 3) * data.tw) / 12 + Math.Pow(data.H / 2 - data.tf / 2 + data.tf - dy, 2) * data.tw * (data.H - data.tf);

                // A T section has one flange, so the flange value is added only once.
                dIy_profile = dIy_flange + dIy_web;
            }
        }

        private void getSectionArea(out double dA_flange, out double dA_web, out double dA_profile)
        {
            dA_flange = 0;
            dA_web = 0;
            dA_profile = 0;

            JointDesignUtils.ProfileData data = new JointDesignUtils.ProfileData(m_beam);

            if (data.SectionShape == "I")
            {
                dA_flange = data.W * data.tf;
                dA_web = (data.H - data.tf * 2) * data.tw;
                // With H=200, W=100, tf=10 and tw=6, the web is (200−20)·6 = 1080 and the profile
                // is 2·1000 + 1080 = 3080.
                dA_profile = dA_flange * 2 + dA_web;
            }
            else if (data.SectionShape == "U")
            {
                dA_flange = data.W * data.tf;
                dA_web = (data.H - data.tf * 2) * data.tw;
                dA_profile = dA_flange * 2 + dA_web;
            }
            else if (data.SectionShape == "F")
            {
                dA_flange = 0;
                dA_web = data.H * data.W;
                dA_profile = dA_web;
            }
            else if (data.SectionShape == "W")    // T section
            {
                dA_flange = data.W * data.tf;
                dA_web = (data.H - data.tf) * data.tw;
                dA_profile = dA_flange + dA_web;
            }
        }
    }
}
