using System;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace EC3JointDesign
{
    /// <summary>
    /// Part of a beam's section that a weld runs round
    /// </summary>
    public enum eBeamEffectiveLength
    {
        kFlange = 0,
        kWeb = 1
    }

    /// <summary>
    /// A fillet weld (or a group of identical seams): throat thickness, lengths, the materials it joins and, for a
    /// weld group, the data of its polar moment check
    /// </summary>
    public class WeldInfo
    {
        public WeldInfo()
        {
            Name = "";
            NoSeams = 1;
            ConnObjMaterial = new Material[0];
        }

        public WeldInfo(int nNoSeams, double dThickness, double dEffectiveLength, double dMinimumLength, double dMaximumLength, Material[] connObjMaterial)
            : this()
        {
            NoSeams = nNoSeams;
            Thickness = dThickness;
            EffectiveLength = dEffectiveLength;
            MinimumLength = dMinimumLength;
            MaximumLength = dMaximumLength;
            ConnObjMaterial = connObjMaterial ?? new Material[0];
        }

        public WeldInfo(int nNoSeams, double dThickness, double dEffectiveLength, double dMinimumLength, double dMaximumLength, Material material1, Material material2)
            : this(nNoSeams, dThickness, dEffectiveLength, dMinimumLength, dMaximumLength, new Material[] { material1, material2 })
        {
        }

        /// <summary>
        /// A weld round the flange or the web of a beam; a seam runs round the flange or along one face of the web
        /// </summary>
        public WeldInfo(int nNoSeams, double dThickness, IBeam beam, Material[] connObjMaterial, eBeamEffectiveLength part)
            : this()
        {
            List<double> dfCords;
            getWeldCords(beam, out dfCords, part);
            NoSeams = nNoSeams;
            Thickness = dThickness;
            EffectiveLength = getEfectiveWeldLength(part == eBeamEffectiveLength.kWeb ? dfCords.GetRange(0, 1) : dfCords, dThickness);
            MinimumLength = getMinimumWeldLength(dfCords, dThickness);
            MaximumLength = getMaximumWeldLength(dfCords, dThickness);
            ConnObjMaterial = connObjMaterial ?? new Material[0];
        }

        public WeldInfo(int nNoSeams, double dThickness, IBeam beam, Material material1, Material material2, eBeamEffectiveLength part)
            : this(nNoSeams, dThickness, beam, new Material[] { material1, material2 }, part)
        {
        }

        public string Name { get; set; }

        /// <summary>
        /// Throat thickness a
        /// </summary>
        public double Thickness { get; set; }

        public int NoSeams { get; set; }

        public double EffectiveLength { get; set; }

        public double MinimumLength { get; set; }

        public double MaximumLength { get; set; }

        public Material[] ConnObjMaterial { get; set; }

        /// <summary>
        /// Distances from the weld group's centroid to its farthest point, across and along
        /// </summary>
        public double Cx { get; set; }

        public double Cy { get; set; }

        public double Ix { get; set; }

        public double Iy { get; set; }

        public double EccentricityOffset { get; set; }

        /// <summary>
        /// Effective length of the seams: each seam less 2a for its end craters (EN 1993-1-8, 4.5.1)
        /// </summary>
        public static double getEfectiveWeldLength(List<double> dfLengths, double dThickness)
        {
            return dfLengths.Sum(l => Math.Max(0.0, l - 2.0 * dThickness));
        }

        public static double getMinimumWeldLength(List<double> dfLengths, double dThickness)
        {
            return dfLengths.Count == 0 ? 0.0 : dfLengths.Min(l => Math.Max(0.0, l - 2.0 * dThickness));
        }

        public static double getMaximumWeldLength(List<double> dfLengths, double dThickness)
        {
            return dfLengths.Count == 0 ? 0.0 : dfLengths.Max(l => Math.Max(0.0, l - 2.0 * dThickness));
        }

        /// <summary>
        /// Lengths of the seams round a flange (its outer face and the two inner parts beside the web and root
        /// radii) or along a web (both faces between the root radii)
        /// </summary>
        public static void getWeldCords(IBeam beam, out List<double> dfCords, eBeamEffectiveLength part)
        {
            ProfileData data = new ProfileData(beam);
            if (part == eBeamEffectiveLength.kFlange)
            {
                double dInner = Math.Max(0.0, (data.W - data.tw - 2.0 * data.R) / 2.0);
                dfCords = new List<double> { data.W, dInner, dInner };
            }
            else
            {
                double dWeb = Math.Max(0.0, data.H - 2.0 * data.tf - 2.0 * data.R);
                dfCords = new List<double> { dWeb, dWeb };
            }
        }

        /// <summary>
        /// A C-shaped weld group: a line of length dRight joined at its ends by lines of length dTop and dBottom.
        /// Cx, Cy are the distances from its centroid to its farthest end, across and along the line.
        /// </summary>
        public static void ComponentOfRadialDistance(double dTop, double dBottom, double dRight, double dThickness, out double dCx, out double dCy)
        {
            double dTotal = dTop + dBottom + dRight;
            if (dTotal <= 0.0)
            {
                dCx = dCy = 0.0;
                return;
            }
            double dXg = (dTop * dTop / 2.0 + dBottom * dBottom / 2.0) / dTotal;
            double dYg = (dTop * dRight + dRight * dRight / 2.0) / dTotal;
            double dTopCorner = Math.Sqrt(Math.Pow(dTop - dXg, 2) + Math.Pow(dRight - dYg, 2));
            double dBottomCorner = Math.Sqrt(Math.Pow(dBottom - dXg, 2) + dYg * dYg);
            if (dTopCorner >= dBottomCorner)
            {
                dCx = dTop - dXg;
                dCy = dRight - dYg;
            }
            else
            {
                dCx = dBottom - dXg;
                dCy = dYg;
            }
        }

        /// <summary>
        /// Elastic section modulus of a rectangular ring of welds (throat a): two seams of length dLength1 along vDir1
        /// and two of length dLength2 along vDir2, bent about the axis along vDir2 (or along vDir1 when not bAboutDir2)
        /// </summary>
        public static double GetWeldingAssemblySectionModulus(IVector3d vDir1, IVector3d vDir2, double dLength1, double dLength2, double dThickness, bool bAboutDir2, eLoadDirection loadDirection)
        {
            double dDepth = bAboutDir2 ? dLength1 : dLength2;
            double dWidth = bAboutDir2 ? dLength2 : dLength1;
            if (dDepth <= 0.0) return 0.0;
            double dI = 2.0 * dThickness * Math.Pow(dDepth, 3) / 12.0 + 2.0 * dWidth * dThickness * Math.Pow(dDepth / 2.0, 2);
            return dI / (dDepth / 2.0);
        }
    }
}
