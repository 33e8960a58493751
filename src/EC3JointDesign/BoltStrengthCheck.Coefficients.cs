using System;

namespace EC3JointDesign
{
    internal partial class BoltStrengthCheck
    {
        /// <summary>
        /// Coefficients of the bearing resistance Fb,Rd = k1 ab fu d t / gammaM2 (EN 1993-1-8, Table 3.4), on the
        /// plate or on the beam: ab = min(ad, fub/fu, 1.0) with ad = e1/(3 d0) for end bolts and p1/(3 d0) - 1/4 for
        /// inner bolts; k1 = min(2.8 e2/d0 - 1.7, 1.4 p2/d0 - 1.7, 2.5)
        /// </summary>
        private void GetCoefficients(out double alphaB, out double fu, out double k1, out double thickness, bool bOnPlate)
        {
            double e1, e2, p1, p2;
            getEdgeDistances(bOnPlate, false, out e1, out e2, out p1, out p2);

            double d0 = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance;
            fu = m_ConnObjTensileStrength[bOnPlate ? 0 : 1];
            thickness = bOnPlate ? m_dTiSum_OnPlate : m_dTiSum_OnBeam;

            double alphaD = e1 / (3.0 * d0);
            if (p1 < Double.MaxValue / 2.0)
                alphaD = Math.Min(alphaD, p1 / (3.0 * d0) - 0.25);
            alphaB = Math.Min(Math.Min(alphaD, m_dFub / fu), 1.0);

            k1 = 2.5;
            if (e2 < Double.MaxValue / 2.0)
                k1 = Math.Min(k1, 2.8 * e2 / d0 - 1.7);
            if (p2 < Double.MaxValue / 2.0)
                k1 = Math.Min(k1, 1.4 * p2 / d0 - 1.7);
        }
    }
}
