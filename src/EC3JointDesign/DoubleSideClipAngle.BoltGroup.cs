using System;
using AstSTEELAUTOMATIONLib;
using Utils = JointDesignUtils.Utils;
using RectangularBoltPattern = JointDesignUtils.RectangularBoltPattern;

namespace EC3JointDesign
{
    public partial class DoubleSideClipAngle
    {
        /// <summary>
        /// Whether the bolts on the main beam of one side (nSecBeamIndex 1 or 2) act eccentrically on the angle: the rows
        /// are shortened unequally at the start and at the end, or the middle of the rows is off the secondary beam's axis
        /// </summary>
        private bool GetEccentricityOnMain(JointFillerData fillerData, int[] numberOfBolts, int[] nElemRemStart, int[] nElemRemEnd,
                                           RectangularBoltPattern[] BoltPattern, int nSecBeamIndex)
        {
            int nSide = nSecBeamIndex - 1;
            if (nElemRemStart[nSide] != nElemRemEnd[nSide])
                return true;

            RectangularBoltPattern pattern = BoltPattern[nSide];
            double dBoltsMiddle = getBoltRowsStartDistOffsetToBeam(fillerData, pattern, true, nSecBeamIndex)
                                  + pattern.evT + pattern.VertLength / 2.0;
            double dBeamAxis = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[nSecBeamIndex] as IBeam)
                               + m_ProfilesData[nSecBeamIndex].H / 2.0;
            return !Utils.Equals(dBoltsMiddle, dBeamAxis);
        }

        /// <summary>
        /// The bolts on the main beam of one side turning under the moment about the row in compression (the bottom row
        /// for a positive moment, the top row else): the sum of the squares of the rows' distances to it over all bolts,
        /// and the largest distance
        /// </summary>
        private void GetSumYi(JointFillerData fillerData, double dM, int[] numberOfBolts, int[] nElemRemStart, int[] nElemRemEnd,
                              RectangularBoltPattern[] BoltPattern, int nSecBeamIndex, out double dSum_yi, out double dYmax)
        {
            RectangularBoltPattern pattern = BoltPattern[nSecBeamIndex - 1];
            dSum_yi = 0.0;
            dYmax = 0.0;
            int nRows = pattern.nv;
            if (nRows < 2)
                return;

            // rows measured down from the top row
            double[] dfRows = new double[nRows];
            for (int i = 1; i < nRows; i++)
                dfRows[i] = dfRows[i - 1] + pattern.IntermedDistRows[i];

            double dPivot = dM >= 0.0 ? dfRows[nRows - 1] : 0.0;
            int nBoltsInRow = Math.Max(1, numberOfBolts[nSecBeamIndex - 1] / nRows);
            foreach (double dRow in dfRows)
            {
                double dY = Math.Abs(dRow - dPivot);
                dSum_yi += nBoltsInRow * dY * dY;
                dYmax = Math.Max(dYmax, dY);
            }
        }
    }
}
