/*
 * Runs several Eurocode 3 design steps for an apex joint with one haunch. It builds the joint
 * coordinate frame and the angle alpha from the two input beams' geometry. It works out which
 * end-plate bolt rows need web or stiffener checks, adds a supplementary bending moment from the
 * eccentric axial force, runs the rotational stiffness check for one load case, and checks the
 * haunch welds. The methods share instance state: the per-case force arrays m_dfM, m_dfN and the
 * projected forces; the offsets m_dTopSecOff and m_dBottomSecOff; and the profile data
 * m_MainBeamData and m_SecBeamData. ComputeVectorsAnAngleAlpha assigns the profile data,
 * intersectionPoint1/2 and m_JointCS, and the stiffness and index routines read the profile data.
 * AddSupplimentaryBendingMoment writes m_dSupplimentaryBendingMoment, which
 * checkRotationalStiffness adds to the moment it checks, while per-case results go into
 * m_ConclusionDiagramValues and m_WeldsThickness.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;

using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using JointDesignUtils;
using AstDocReport;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {
        #region checkRotationalStiffness
        /// <summary>
        /// rotational stiffness check formula 6.13
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="BoltPattern"></param>
        /// <param name="fillerData"></param>
        /// <param name="stiffenerInspector"></param>
        /// <param name="dBeffTrWc"></param>
        /// <param name="dLeffMin_col"></param>
        /// <param name="dLeffMin_plate"></param>
        /// <param name="dM_col"></param>
        /// <param name="dM_plate"></param>
        /// <param name="dMx_plate"></param>
        /// <param name="dFtrRd"></param>
        /// <param name="nTorsorsIndex"></param>
        /// <returns></returns>
        eJointStatus checkRotationalStiffness(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, double[] dBeffTrWc, double[] dLeffMin_col, double[] dLeffMin_plate, double dM_col, double dM_plate, double dMx_plate, double[] dFtrRd, int nTorsorsIndex)
        {
            // The status is kept as an int so that failure flags from the check can be OR-ed in
            // and cast back to eJointStatus at the end.
            int nStatus = (int)eJointStatus.kJointStatusOK;
            double dBoltHeadThickness = 0, dBoltNutThickness = 0, dBoltWasherThickness = 0, dBoltElongation = 0;
            // Fetches the head, nut and washer thicknesses for the chosen bolt type, grade and
            // diameter; these feed the bolt elongation length below.
            AstorBase.Instance.getBoltThicknesses(fillerData.sBoltsType, fillerData.sBoltsGrade, null, BoltPattern.BoltDiameter,
                                                    out dBoltHeadThickness, out dBoltNutThickness, out dBoltWasherThickness);

            bool bRotated;
            Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0], (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1], out bRotated);

            // The elongation length is the grip of two end plates plus the construction gap, the
            // full head and half of the nut and washer; e.g. plate 20, gap 0, head 13, nut 16,
            // washer 4 gives 40 + 0 + 13 + 8 + 2 = 63.
            dBoltElongation = 2.0 * fillerData.dEndPlateThickness +
                              fillerData.dConstructionGap +
                              dBoltHeadThickness + dBoltNutThickness / 2 + dBoltWasherThickness / 2;
            // If any of the four bolt groups has reinforcement switched on (flag 1) and at least
            // one bolt line, the reinforcement plate thickness is added exactly once, however many
            // groups qualify.
            if ((fillerData.nBoltsGroup1Reinforcement == 1 && fillerData.nBoltsGroup1LinesNumber > 0) ||
                  (fillerData.nBoltsGroup2Reinforcement == 1 && fillerData.nBoltsGroup2LinesNumber > 0) ||
                  (fillerData.nBoltsGroup3Reinforcement == 1 && fillerData.nBoltsGroup3LinesNumber > 0) ||
                  (fillerData.nBoltsGroup4Reinforcement == 1 && fillerData.nBoltsGroup4LinesNumber > 0))
            {
                dBoltElongation += fillerData.dBoltsReinforcementPlateThickness;
            }

            // The sign of this case's moment picks the offset: a negative moment uses the top
            // offset, otherwise the bottom offset is used as the bolts' vertical bottom offset.
            double dOffset = m_dfM[nTorsorsIndex] < 0 ? m_dTopSecOff : m_dBottomSecOff;

            // The checker gets the profile and material of the shallower beam (smaller H); when
            // both heights are equal the secondary beam's data is used because the comparison is
            // strict.
            RotationalStiffnessCheck checker = new RotationalStiffnessCheck(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_MainBeamData.H < m_SecBeamData.H ? m_MainBeamData : m_SecBeamData, m_PlateMaterial, (m_MainBeamData.H < m_SecBeamData.H ? m_MainBeamData.Material : m_SecBeamData.Material));

            // Only the flange thickness and the beam height at the shortening are used by this
            // check; the third output is not passed on.
            getSecBeamHeightAtShortening(out double dSecBeamFlangeThick, out double dBeamHeight, out double dSecWebRadius);

            checker.BoltVerticalBottomOffset = dOffset;
            checker.BeamFlangeThickness = dSecBeamFlangeThick;
            checker.BeamHeight = dBeamHeight;
            checker.PlateThickness = fillerData.dEndPlateThickness;
            checker.BeffTrWc = dBeffTrWc;
            checker.MinLeff_col = dLeffMin_col;
            checker.MinLeff_plate = dLeffMin_plate;
            // Moments are passed as magnitudes, so the checker never sees their sign; the sign is
            // handled by the row swap and the reversal below.
            checker.M_col = Math.Abs(dM_col);
            checker.M_plate = Math.Abs(dM_plate);
            checker.Mx_plate = Math.Abs(dMx_plate);
            checker.FtrRd = dFtrRd;
            checker.BoltElongation = dBoltElongation;
            checker.BoltStandard = fillerData.sBoltsType;
            checker.BoltMaterial = fillerData.sBoltsGrade;
            // Default mapping for a non-negative moment: ROW1 uses flags (true, false), ROW2
            // (false, false) and ROW3 (false, true).
            checker.NumberOfOuterBolts[(int)eBoltManagerZone.ROW1] = getNumberOfOuterBolts(BoltPattern, true, false);
            checker.NumberOfOuterBolts[(int)eBoltManagerZone.ROW2] = getNumberOfOuterBolts(BoltPattern, false, false);
            checker.NumberOfOuterBolts[(int)eBoltManagerZone.ROW3] = getNumberOfOuterBolts(BoltPattern, false, true);
            bool compression = false;
            // For a negative moment the tension side flips, so ROW1 and ROW2 exchange flag sets,
            // ROW1 taking (false, true) and ROW2 (true, false), while ROW3 keeps (false, true).
            if (m_dfM[nTorsorsIndex] < 0)
            {
                checker.NumberOfOuterBolts[(int)eBoltManagerZone.ROW1] = getNumberOfOuterBolts(BoltPattern, false, true);
                checker.NumberOfOuterBolts[(int)eBoltManagerZone.ROW2] = getNumberOfOuterBolts(BoltPattern, true, false);
                checker.NumberOfOuterBolts[(int)eBoltManagerZone.ROW3] = getNumberOfOuterBolts(BoltPattern, false, true);
                compression = true;
                // Reverses the shared row-spacing array in place so the distances run from the
                // other edge while Check runs; it is reversed back after Check so later callers
                // see the original order.
                Array.Reverse(BoltPattern.IntermedDistRows);
            }
            checker.StiffenerInspector = stiffenerInspector;
            checker.SecBeamMomentOfInertia = m_SecBeamData.MomentOfInertia;
            checker.SecBeamLength = (m_MainBeamData.H < m_SecBeamData.H ? (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0] : (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]).SystemlineLength;
            // The load-case index is appended to both diagram file names so each case writes its
            // own images instead of overwriting another's.
            checker.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + nTorsorsIndex.ToString() + ".jpg";
            checker.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + nTorsorsIndex.ToString() + "Stiffness.jpg";
            checker.CaseName = m_sCaseName[nTorsorsIndex];
            checker.BeamArea = (m_MainBeamData.H < m_SecBeamData.H ? m_MainBeamData : m_SecBeamData).SectionalArea;
            // Checks the projected N and V together with the moment plus the supplementary moment.
            // Only kVerificationNeeded sets the VERIFICATION_FAIL flag; any other result leaves
            // the status unchanged.
            nStatus |= checker.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex] + m_dSupplimentaryBendingMoment) == CheckState.kVerificationNeeded ? (int)eJointStatus.kJointStatusVERIFICATION_FAIL : (int)eJointStatus.kJointStatusOK;

            // One set of output values is appended per call, so the list grows by one entry per
            // load case checked.
            m_ConclusionDiagramValues.Add(checker.OutputValues);
            if (compression)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
            }
            return (eJointStatus)nStatus;
        }
        #endregion checkRotationalStiffness

        #region getStiffenerIndexes
        /// <summary>
        /// Returns the indexes to check the beam web for stiffener.
        /// </summary>
        /// <param name="fillerData"></param>
        /// <param name="BoltPattern"></param>
        /// <param name="columnIndex"></param>
        /// <param name="plateIndex"></param>
        void getStiffenerIndexes(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out ArrayList columnIndex, out ArrayList plateIndex, out ArrayList boltsIndex, out double[,] stiffenerDataCol, out int nIntermStiffIndex, int nTorsorsIndex)
        {
            // The offset choice here is the opposite of checkRotationalStiffness: a negative
            // moment uses the bottom offset, otherwise the top offset.
            double dOffset = m_dfM[nTorsorsIndex] < 0 ? m_dBottomSecOff : m_dTopSecOff;
            // -1 marks that no intermediate stiffener row was found; nothing in this method
            // changes it.
            nIntermStiffIndex = -1;

            // Receives the same three outputs as in checkRotationalStiffness, in the same order,
            // under different names: the first is used as a thickness threshold and the third as a
            // line offset.
            getSecBeamHeightAtShortening(out double dThresholdPlateThickness, out double dBeamHeight, out double dBeamLineOffsetUnderTorsor);

            columnIndex = new ArrayList();
            plateIndex = new ArrayList();
            boltsIndex = new ArrayList();
            // Allocated with one row per vertical bolt row plus one and three columns; this method
            // leaves every entry at zero.
            stiffenerDataCol = new double[BoltPattern.nv + 1, 3];

            // A negative offset puts the first plate check row at index 0 with no search.
            if (dOffset < 0)
            {
                if (!plateIndex.Contains(0))
                {
                    plateIndex.Add(0);
                }
            }
            else
            {
                // Walks the cumulative row distances and takes the first index whose running sum
                // exceeds the offset; e.g. spacings {50, 80, 80} and offset 100 give 50, then 130
                // > 100, so index 1. If the sum never exceeds the offset, or the first spacing
                // already reaches it, the index stays 0.
                int nIndex = 0;
                double dTopDist = BoltPattern.IntermedDistRows[0];
                if (dTopDist < dOffset)
                {
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        dTopDist += BoltPattern.IntermedDistRows[i];
                        if (dTopDist > dOffset)
                        {
                            nIndex = i;
                            break;
                        }
                    }
                }
                // The Contains guards keep each row index only once even when several searches
                // land on the same row.
                if (!plateIndex.Contains(nIndex))
                {
                    plateIndex.Add(nIndex);
                }
            }

            int nIndexMid = 0;

            // Target depth for the second plate row: the third helper output plus the offset minus
            // the first output; e.g. 15 + 40 - 12 = 43, searched with the same running-sum rule as
            // above.
            double dMidDist = dBeamLineOffsetUnderTorsor + dOffset - dThresholdPlateThickness;
            double dMidDistRows = BoltPattern.IntermedDistRows[0];
            if (dMidDistRows < dMidDist)
            {
                for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dMidDistRows += BoltPattern.IntermedDistRows[i];
                    if (dMidDistRows > dMidDist)
                    {
                        nIndexMid = i;
                        break;
                    }
                }
            }
            if (!plateIndex.Contains(nIndexMid))
            {
                plateIndex.Add(nIndexMid);
            }

            // A beam-stiffener row is added only when a stiffener side is set and the chosen
            // stiffener member matches the shallower beam.
            if (fillerData.nStiffenerSide != (int)eStiffenerSide.STIFFENER_SIDE_NO_SIDE)
            {
                // 1 stands for the main beam being shallower; equal heights fall to 2, matching
                // the shallower-beam rule used elsewhere.
                int nWhichBeamIsRotated = 0;
                if (m_MainBeamData.H < m_SecBeamData.H)
                {
                    nWhichBeamIsRotated = 1; // refers to first/main beam
                }
                else
                {
                    nWhichBeamIsRotated = 2;// refers to second/secondaryt beam
                }

                if (((fillerData.nStiffenerMember == (int)eStiffenerMember.STIFFENER_MEMBER_BOTH ||
                           fillerData.nStiffenerMember == (int)eStiffenerMember.STIFFENER_MEMBER_PRIMARY)
                         && nWhichBeamIsRotated == 1) ||
                    ((fillerData.nStiffenerMember == (int)eStiffenerMember.STIFFENER_MEMBER_BOTH ||
                           fillerData.nStiffenerMember == (int)eStiffenerMember.STIFFENER_MEMBER_SECONDARY)
                         && nWhichBeamIsRotated == 2))
                {
                    int nBeamStiffnerIndex = 0;
                    // The stiffener target uses half of the third helper output plus the offset
                    // minus the beam stiffener offset; e.g. 30/2 + 40 - 10 = 45.
                    double dLineOfTorsionIntermDist = dBeamLineOffsetUnderTorsor / 2 + dOffset - fillerData.dBeamStiffenerOffset;
                    double dBeamStiffenerInterm = BoltPattern.IntermedDistRows[0];
                    if (dBeamStiffenerInterm < dLineOfTorsionIntermDist)
                    {
                        for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                        {
                            dBeamStiffenerInterm += BoltPattern.IntermedDistRows[i];
                            if (dBeamStiffenerInterm > dLineOfTorsionIntermDist)
                            {
                                nBeamStiffnerIndex = i;
                                break;
                            }
                        }
                    }
                    if (!plateIndex.Contains(nBeamStiffnerIndex))
                    {
                        plateIndex.Add(nBeamStiffnerIndex);
                    }
                }
            }

            // Defines a depth band from the top offset to that level plus the haunch height minus
            // its flange, measured with the third helper output added on both ends.
            double dTrBottom = m_dTopSecOff + dBeamLineOffsetUnderTorsor;
            double dTrTop = dBeamLineOffsetUnderTorsor + m_dTopSecOff + m_dHaunchHeight - m_dHaunchFlange;//haunch/second beam => secondary beam height is lowered to fit within haunch
            double dTrInterm = BoltPattern.IntermedDistRows[0];
            // Unlike the plate searches this collects every row in the band, not just the first.
            // The loop starts at i = 1, so the first spacing alone is never tested, and each hit
            // is stored as i + 1, one higher than the index convention used for plateIndex.
            if (dTrInterm < dTrTop)
            {
                for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dTrInterm += BoltPattern.IntermedDistRows[i];
                    if (Utils.dblValueBetween(dTrInterm, dTrBottom, dTrTop))
                    {
                        boltsIndex.Add(i + 1);
                    }
                }
            }

            // Sorts ascending so callers get row indexes in order, however the searches added
            // them.
            plateIndex.Sort();
            columnIndex.Sort();
        }

        #endregion getStiffenerIndexes

        #region ComputeVectorsAnAngleAlpha(out IVector3d vYAxis, out IVector3d vZAxis, out double dAlphaAngle)
        /// <summary>
        /// Compute unit vectors of axis 
        /// </summary>
        /// <param name="vYAxis">calculated unit Y Vector</param>
        /// <param name="vZAxis">calculated unit Z Vector</param>
        /// <param name="dAlphaAngle">alpha angle</param>
        private void ComputeVectorsAnAngleAlpha(out IVector3d vYAxis, out IVector3d vZAxis, out double dAlphaAngle)
        {
            // Input object 0 is taken as the main beam and object 1 as the secondary beam
            // throughout.
            IBeam mainBeam = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0];
            IBeam secBeam = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1];
            IVector3d vMainBeamDirection;
            IVector3d vTheBMainBeam = mainBeam.PhysicalCSMid.XAxis;
            IVector3d vTheSeclBeam = secBeam.PhysicalCSMid.XAxis;
            // Parallel middle axes, or a curved main beam whose end meets the secondary beam end,
            // go through the midpoint-based branch; any other layout uses the beams' cut
            // coordinate systems.
            bool bMidBeamsParallels = vTheBMainBeam.IsParallelWith(vTheSeclBeam);//2 beams parallels
            bool bMainBeamIsCurved = mainBeam.IsKindOf(eClassType.eBentBeam);

            IPoint3d ptMainBeamStart = mainBeam.PhysicalCSStart.Origin;
            IPoint3d ptMainBeamEnd = mainBeam.PhysicalCSEnd.Origin;

            IPoint3d vBeamStart = secBeam.PhysicalCSStart.Origin;
            IPoint3d vBeamEnd = secBeam.PhysicalCSEnd.Origin;

            IVector3d vTheMMainBeam = mainBeam.PhysicalCSMid.YAxis;
            IVector3d vZTheSMainBeam = mainBeam.PhysicalCSMid.ZAxis;

            IVector3d vXTheMSecBeam = secBeam.PhysicalCSMid.YAxis;
            IVector3d vZTheMSecBeam = secBeam.PhysicalCSMid.ZAxis;

            eBeamEnd BmMainEnd = eBeamEnd.kBeamEnd, BmMainBeamEnd2 = eBeamEnd.kBeamEnd, bBmSecEnd1 = eBeamEnd.kBeamEnd;
            bool bTwoBeamMitred = false;

            IPoint3d vpt1Main1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();//first point od the intersection cut
            IPoint3d vpt1Main2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d vptSec1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d vptSec2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            IPlane clPlaneMain1 = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane clPlaneMain2 = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane clPlaneSec1 = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane clPlaneSec2 = (IPlane)new DSCGEOMCOMLib.planeClass();

            intersectionPoint1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            intersectionPoint2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            // For a curved main beam the four end points are sorted along the main beam axis; if
            // the two middle points coincide, the beams meet end to end and are treated as mitred.
            if (bMainBeamIsCurved)
            {
                IPoint3dArray clInters = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

                clInters.Add(ptMainBeamStart);
                clInters.Add(ptMainBeamEnd);
                clInters.Add(vBeamStart);
                clInters.Add(vBeamEnd);

                Utils.SortPoints(ref clInters, vTheBMainBeam);

                vpt1Main1 = clInters[1];
                vpt1Main2 = clInters[2];

                if (vpt1Main1.x == vpt1Main2.x && vpt1Main1.y == vpt1Main2.y && vpt1Main1.z == vpt1Main2.z)
                {
                    bTwoBeamMitred = true;
                }
            }

            // Sorting the four end points along the main axis puts the two ends at the joint in
            // the middle of the array, at indexes 1 and 2.
            if (bMidBeamsParallels || bTwoBeamMitred)
            {
                IPoint3dArray clInters = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

                clInters.Add(ptMainBeamStart);
                clInters.Add(ptMainBeamEnd);
                clInters.Add(vBeamStart);
                clInters.Add(vBeamEnd);

                Utils.SortPoints(ref clInters, vTheBMainBeam);

                IPoint3d ptMidPointMainBeam = clInters[1];
                IPoint3d ptMidPointSecBeam = clInters[2];

                // Half the vector from the secondary inner end to the main inner end is added to
                // the secondary end, moving that point to the midpoint between the two inner ends.
                IVector3d vector = ptMidPointMainBeam.Subtract(ptMidPointSecBeam);
                vector.Multiply(0.5);
                ptMidPointSecBeam.Add(vector);

                IPlane clPlaneMiddle = (IPlane)new DSCGEOMCOMLib.planeClass();
                clPlaneMiddle.CreateFromPointAndNormal(ptMidPointSecBeam, vTheBMainBeam);

                // For each beam the end nearer to the middle plane is taken as the joint end; the
                // direction vector runs from the midpoint to that beam's other end.
                double dDistP1P1secBM = clPlaneMiddle.get_DistanceTo(ptMainBeamStart);
                double dDistP1P2secBM = clPlaneMiddle.get_DistanceTo(ptMainBeamEnd);
                double dDistP2P1secBM = clPlaneMiddle.get_DistanceTo(vBeamStart);
                double dDistP2P2secBM = clPlaneMiddle.get_DistanceTo(vBeamEnd);

                IPoint3d pt1SecBeam = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                IPoint3d pt2SecBeam = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                if (dDistP1P1secBM < dDistP1P2secBM)
                {
                    BmMainEnd = eBeamEnd.kBeamStart;
                    vMainBeamDirection = ptMainBeamEnd.Subtract(ptMidPointSecBeam);
                    pt1SecBeam.setFrom(ptMainBeamStart);
                }
                else
                {
                    BmMainEnd = eBeamEnd.kBeamEnd;
                    vMainBeamDirection = ptMainBeamStart.Subtract(ptMidPointSecBeam);
                    pt1SecBeam.setFrom(ptMainBeamEnd);
                }

                if (dDistP2P1secBM < dDistP2P2secBM)
                {
                    bBmSecEnd1 = eBeamEnd.kBeamStart;
                    vZTheMSecBeam = vBeamEnd.Subtract(ptMidPointSecBeam);
                    pt2SecBeam.setFrom(vBeamStart);
                }
                else
                {
                    bBmSecEnd1 = eBeamEnd.kBeamEnd;
                    vZTheMSecBeam = vBeamStart.Subtract(ptMidPointSecBeam);
                    pt2SecBeam.setFrom(vBeamEnd);
                }

                // The main beam's Z axis at the joint midpoint becomes the direction along which
                // the section heights are laid off.
                vTheMMainBeam = mainBeam.getCSAtPoint(ptMidPointSecBeam).ZAxis;

                IPoint3d clPt3SecBeam = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                clPt3SecBeam.setFrom(ptMidPointSecBeam);

                // The midpoint is moved into the main beam's profile coordinates so both heights
                // can be read at that position along the member.
                clPt3SecBeam.TransformBy(mainBeam.GetMatProf2WCS().Inverse);
                double dMainBeamHeight = mainBeam.getProfType().getGeometricalDataAtPoint(eProfCommonData.kProfCommonHeight, clPt3SecBeam);
                double dSecBeamHeight = secBeam.getProfType().getGeometricalDataAtPoint(eProfCommonData.kProfCommonHeight, clPt3SecBeam);

                // The main beam height is used unless the two heights are equal within
                // Utils.Equals, when the secondary height (the same value) is taken.
                double dProfHeight = 0.0f;
                if (!Utils.Equals(dMainBeamHeight, dSecBeamHeight))
                {
                    dProfHeight = dMainBeamHeight;
                }
                else
                {
                    dProfHeight = dSecBeamHeight;
                }

                // In the mitred layout the height direction is flipped so the two intersection
                // points come out on the correct sides.
                if (bTwoBeamMitred)
                {
                    vTheMMainBeam.Multiply(-1.0f);
                }

                // Each intersection point lies half the profile height from the midpoint along the
                // height axis; e.g. a 400 profile puts them 200 above and 200 below.
                vTheMMainBeam.Normalize();
                vTheMMainBeam.Multiply(dProfHeight / 2);
                intersectionPoint2.setFrom(ptMidPointSecBeam);
                intersectionPoint2.Add(vTheMMainBeam);

                vTheMMainBeam.Normalize();
                vTheMMainBeam.Multiply(-dProfHeight / 2);
                intersectionPoint1.setFrom(ptMidPointSecBeam);
                intersectionPoint1.Add(vTheMMainBeam);

                // The vector is restored to its original sense before it is used as the common
                // normal of the four cut planes below.
                vTheMMainBeam.Multiply(-1.0f);//reverse
                vXTheMSecBeam = intersectionPoint2.Subtract(intersectionPoint1);
                vXTheMSecBeam.Normalize();
                vXTheMSecBeam.Multiply(dSecBeamHeight / 2);

                vpt1Main2.setFrom(pt2SecBeam);
                vpt1Main2.Add(vXTheMSecBeam);

                vXTheMSecBeam.Normalize();
                vXTheMSecBeam.Multiply(dMainBeamHeight / 2);

                vptSec2.setFrom(pt1SecBeam);
                vptSec2.Add(vXTheMSecBeam);

                vXTheMSecBeam.Normalize();
                vXTheMSecBeam.Multiply(-dSecBeamHeight / 2);

                vpt1Main1.setFrom(pt2SecBeam);
                vpt1Main1.Add(vXTheMSecBeam);

                vXTheMSecBeam.Normalize();
                vXTheMSecBeam.Multiply(dMainBeamHeight / 2);

                vptSec1.setFrom(pt1SecBeam);
                vptSec1.Add(vXTheMSecBeam);

                // All four cut planes share the same normal and differ only in the point they pass
                // through.
                clPlaneMain1.CreateFromPointAndNormal(vpt1Main1, vTheMMainBeam);
                clPlaneMain2.CreateFromPointAndNormal(vpt1Main2, vTheMMainBeam);
                clPlaneSec1.CreateFromPointAndNormal(vptSec1, vTheMMainBeam);
                clPlaneSec2.CreateFromPointAndNormal(vptSec2, vTheMMainBeam);
                // The cross-product order differs between the mitred and parallel cases so the
                // resulting normal keeps a consistent side.
                if (bTwoBeamMitred)
                {
                    vZTheSMainBeam = vMainBeamDirection.CrossProduct(vZTheMSecBeam);
                }
                else
                {
                    vZTheSMainBeam = vXTheMSecBeam.CrossProduct(vMainBeamDirection);
                }
            }
            else
            {
                // getCutOuterCS is called once per side (true, then false) for each beam; each
                // call gives a cut origin and Z axis that define one bounding plane and fills in
                // which end of the beam is at the joint.
                ICS3d clMainInnerCS = null;
                mainBeam.getCutOuterCS(true, secBeam, -1, ref clMainInnerCS, ref BmMainEnd, true);
                vpt1Main1 = clMainInnerCS.Origin;
                vTheBMainBeam = clMainInnerCS.ZAxis;
                clPlaneMain1.CreateFromPointAndNormal(vpt1Main1, vTheBMainBeam);

                mainBeam.getCutOuterCS(false, secBeam, -1, ref clMainInnerCS, ref BmMainEnd, true);
                vpt1Main2 = clMainInnerCS.Origin;
                vTheBMainBeam = clMainInnerCS.ZAxis;
                clPlaneMain2.CreateFromPointAndNormal(vpt1Main2, vTheBMainBeam);

                ICS3d clSecInnerCS = null;
                secBeam.getCutOuterCS(true, mainBeam, -1, ref clSecInnerCS, ref bBmSecEnd1, true);
                vptSec1 = clSecInnerCS.Origin;
                vTheSeclBeam = clSecInnerCS.ZAxis;
                clPlaneSec1.CreateFromPointAndNormal(vptSec1, vTheSeclBeam);

                secBeam.getCutOuterCS(false, mainBeam, -1, ref clSecInnerCS, ref bBmSecEnd1, true);
                vptSec2 = clSecInnerCS.Origin;
                vTheSeclBeam = clSecInnerCS.ZAxis;
                clPlaneSec2.CreateFromPointAndNormal(vptSec2, vTheSeclBeam);
                // The main beam direction points from its joint end toward its far end.
                if (BmMainEnd == eBeamEnd.kBeamStart)
                {
                    vMainBeamDirection = ptMainBeamEnd.Subtract(ptMainBeamStart);
                }
                else
                {
                    vMainBeamDirection = ptMainBeamStart.Subtract(ptMainBeamEnd);
                }

                // For the secondary beam the direction is taken between the two cut origins, not
                // between its end points.
                if (bBmSecEnd1 == eBeamEnd.kBeamStart)
                {
                    vZTheMSecBeam = vptSec2.Subtract(vptSec1);
                }
                else
                {
                    vZTheMSecBeam = vptSec1.Subtract(vptSec2);
                }

                // The normal of the plane holding both beam directions is used to sort the contour
                // vertices and to orient the joint frame.
                vZTheSMainBeam = vMainBeamDirection.CrossProduct(vZTheMSecBeam);

                ICS3d clBeAxProfMainEndTwoCS = null;
                mainBeam.getCutMiterCS(-1, secBeam, ref clMainInnerCS, ref clBeAxProfMainEndTwoCS, ref BmMainEnd, ref BmMainBeamEnd2);
            }
            IAugPolygon3d aug3D = (IAugPolygon3d)new DSCGEOMCOMLib.AugPolygon3dClass();
            // The contour vertices are sorted along that normal; the first and last vertices give
            // a segment whose midpoint lies on the face used for the main plane.
            Utils.ComputeContourForBeam(mainBeam, 3, out aug3D); // Underside = 3 - works for secondary beam and haunch

            IPoint3dArray clInters1 = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            clInters1 = aug3D.Vertices;
            IPoint3d vpt1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d vpt2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d clPtOnFace = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            if (clInters1.Count != 0)
            {
                Utils.SortPoints(ref clInters1, vZTheSMainBeam);
                vpt1 = clInters1[0];
                vpt2 = clInters1[clInters1.Count - 1];
            }
            double dSeg = vpt1.DistanceTo(vpt2);
            IVector3d m_vDirection = vpt1.Subtract(vpt2);

            m_vDirection.Normalize();
            m_vDirection.Multiply(dSeg / 2);
            clPtOnFace.setFrom(vpt2);
            clPtOnFace.Add(m_vDirection);

            IPlane clPlaneMain = (IPlane)new DSCGEOMCOMLib.planeClass();
            clPlaneMain.CreateFromPointAndNormal(clPtOnFace, vZTheSMainBeam);
            // Only the cut-based branch still needs the intersection points; there each point is
            // the meeting of the main plane with one pair of cut planes. The midpoint branch has
            // already placed them.
            if (!bMidBeamsParallels && !bTwoBeamMitred)
            {
                clPlaneMain.intersectWithPlanes(clPlaneMain1, clPlaneSec1, out intersectionPoint1);
                clPlaneMain.intersectWithPlanes(clPlaneMain2, clPlaneSec2, out intersectionPoint2);
            }

            // Y runs along the joint line from point 1 to point 2, and Z is perpendicular to both
            // Y and the beam-plane normal.
            vYAxis = intersectionPoint2.Subtract(intersectionPoint1);
            vZAxis = vYAxis.CrossProduct(vZTheSMainBeam);

            // Both directions are reversed so that they point back toward the joint before the
            // angles are measured.
            vMainBeamDirection.Multiply(-1.0f);
            vZTheMSecBeam.Multiply(-1.0f);

            double dAngle1 = vZAxis.GetAngle(vMainBeamDirection);
            double dAngle2 = vZAxis.GetAngle(vZTheMSecBeam);

            // An angle above a right angle is reduced by 90°, e.g. 100° becomes 10° while 80°
            // stays 80°; alpha is the smaller of the two results.
            if (dAngle1 > Math.PI / 2)
            {
                dAngle1 -= Math.PI / 2;
            }

            if (dAngle2 > Math.PI / 2)
            {
                dAngle2 -= Math.PI / 2;
            }

            dAlphaAngle = Math.Min(dAngle1, dAngle2);

            // intersectionPoint2 is moved to the midpoint of the two intersection points, so after
            // this method the field holds the joint centre, not the second end.
            IVector3d vctMiddlePoint = intersectionPoint1.Subtract(intersectionPoint2);
            vctMiddlePoint.Multiply(0.5);
            intersectionPoint2.Add(vctMiddlePoint);

            // Both profiles are evaluated at the joint centre, which matters for members whose
            // section varies along their length.
            m_MainBeamData = new ProfileData(mainBeam, intersectionPoint2);
            m_SecBeamData = new ProfileData(secBeam, intersectionPoint2);

            m_JointCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            m_JointCS.Origin = intersectionPoint2;
            // X is Y × Z, which completes the frame; the origin is the joint centre.
            m_JointCS.XAxis = vYAxis.CrossProduct(vZAxis);
            m_JointCS.ZAxis = vZAxis;
            m_JointCS.YAxis = vYAxis; // not needed but set just for clarity
        }
        #endregion ComputeVectorsAnAngleAlpha(out IVector3d vYAxis, out IVector3d vZAxis, out double dAlphaAngle)

        void AddSupplimentaryBendingMoment(JointFillerData fillerData, RectangularBoltPattern BoltPattern, double distBTWPoints, int nTorsorsIndex)
        {
            // The moment is only recomputed when nSide2 is nonzero; otherwise
            // m_dSupplimentaryBendingMoment keeps whatever value it already held.
            if (fillerData.nSide2 != 0)
            {
                // Lever arm: half the bolt group's vertical length plus evT, minus tan(alpha) ×
                // plate thickness, the top offset and half of distBTWPoints. The result is
                // N·cos(alpha)·|dm|/1000, so its sign follows N; e.g. N = 50, alpha = 0 and dm =
                // -120 give 50 × 1 × 120 / 1000 = 6.
                double dm = BoltPattern.VertLength / 2 + BoltPattern.evT - Math.Tan(m_dAlphaAngle) * fillerData.dEndPlateThickness - m_dTopSecOff - distBTWPoints / 2;
                m_dSupplimentaryBendingMoment = m_dfN[nTorsorsIndex] * Math.Cos(m_dAlphaAngle) * Math.Abs(dm) / 1000.0;
            }
        }
        #region CheckHaunchWelds
        eJointStatus CheckHaunchWelds(double dM, double dN, double dV, bool bTopHaunch, JointDesignReport Report, HaunchData HaunchWelds, int nTorsorsIndex)
        {
            // Each sub-check's status is OR-ed in, so a failure flag from any weld stays set in
            // the returned value.
            eJointStatus nStatus = eJointStatus.kJointStatusOK;
            // The same three materials serve every weld checked below: the secondary beam web, the
            // end plate and the haunch.
            Material[] HaunchWeldMaterials = { m_SecBeamData.Material, //web of beam
                                                   m_PlateMaterial, //plate (acts as flange for beam web
                                                   m_HaunchMaterial //haunch (acts like beam flange/web )
                                                 };

            // The effective length is the weld length minus twice its throat thickness, used as
            // effective, minimum and maximum length alike; e.g. 200 - 2 × 5 = 190.
            double dCalcLength = HaunchWelds.dWeldLength_WebSecBeam - 2 * HaunchWelds.dWeldThickness_WebSecBeam;
            WeldInfo WeldInfo1 = new WeldInfo(HaunchWelds.nNoSeams_WebSecBeam,
                HaunchWelds.dWeldThickness_WebSecBeam, //because dCalcLength takes the reduction into account
                dCalcLength,
                dCalcLength,
                dCalcLength,
                HaunchWeldMaterials);

            // One checker is reused for all the welds; the shared WeldInfo1 is updated and handed
            // back through SetWeldInfo before each new weld is checked.
            WeldStrengthCheckNew checker = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, WeldInfo1);

            if (bTopHaunch)
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Top"]);
            }
            else
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Bottom"]);
            }
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nStatus |= checker.CheckConditions();

            // The web-to-secondary-beam weld is checked against the magnitude of the sloped flange
            // force.
            nStatus |= checker.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfBEd_sloped));

            // Weld thicknesses are recorded only for the first load case, so the list gets one
            // entry per weld rather than one per case.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(26) : AstorJointsCalculation.Instance.getWeldName(27),
                    Thickness = HaunchWelds.dWeldThickness_WebSecBeam
                });
            }

            //WEB => BOLTED PLATE
            dCalcLength = HaunchWelds.dWeldLength_WebPlate - 2 * HaunchWelds.dWeldThickness_WebPlate;
            // The web-to-plate weld reuses the same length rule: weld length minus twice its
            // thickness.
            WeldInfo1.NoSeams = HaunchWelds.nNoSeams_WebPlate;
            WeldInfo1.Thickness = HaunchWelds.dWeldThickness_WebPlate;
            WeldInfo1.EffectiveLength = dCalcLength;
            WeldInfo1.MinimumLength = dCalcLength;
            WeldInfo1.MaximumLength = dCalcLength;

            checker.SetWeldInfo(WeldInfo1);

            if (bTopHaunch)
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Top"]);
            }
            else
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Bottom"]);
            }
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nStatus |= checker.CheckConditions();

            // Only the component of the sloped haunch force given by sin(beta) is applied to the
            // web-to-plate weld.
            nStatus |= checker.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd_sloped * Math.Sin(HaunchWelds.dBeta)));
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(28) : AstorJointsCalculation.Instance.getWeldName(29),
                    Thickness = HaunchWelds.dWeldThickness_WebPlate
                });
            }

            // Both haunch flange welds are skipped when the haunch flange is missing.
            if (!m_bFlangeHaunchMissing)
            {
                //PLATE => HAUNCH FLANGE

                WeldInfo1.NoSeams = 1;
                // The flange-to-plate weld is one seam, and its lengths come from the WeldInfo
                // length helpers rather than the twice-thickness reduction used for the web welds.
                WeldInfo1.Thickness = HaunchWelds.dWeldThickness_FlangePlate;
                WeldInfo1.EffectiveLength = WeldInfo.getEfectiveWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                WeldInfo1.MinimumLength = WeldInfo.getMinimumWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                WeldInfo1.MaximumLength = WeldInfo.getMaximumWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);

                checker.SetWeldInfo(WeldInfo1);

                if (bTopHaunch)
                {
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Top"]);
                }
                else
                {
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Bottom"]);
                }
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                nStatus |= checker.CheckConditions();

                nStatus |= checker.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd)); // dFfHEd has no angle here, from plate to flange

                if (nTorsorsIndex == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo()
                    {
                        Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(30) : AstorJointsCalculation.Instance.getWeldName(31),
                        Thickness = HaunchWelds.dWeldThickness_FlangePlate
                    });
                }
                //WEB => HAUNCH FLANGE
                if (HaunchWelds.dWeldLength_WebFlange > 0.000001) //in case 5401 constraint is missing. profile such HUP100
                {
                    // Reached only when the web-to-flange weld length exceeds 1e-6, so a
                    // zero-length weld is never checked or recorded.
                    dCalcLength = HaunchWelds.dWeldLength_WebFlange - 2 * HaunchWelds.dWeldThickness_WebFlange;
                    WeldInfo1.NoSeams = HaunchWelds.nNoSeams_WebFlange;
                    WeldInfo1.Thickness = HaunchWelds.dWeldThickness_WebFlange;
                    WeldInfo1.EffectiveLength = dCalcLength;
                    WeldInfo1.MinimumLength = dCalcLength;
                    WeldInfo1.MaximumLength = dCalcLength;

                    checker.SetWeldInfo(WeldInfo1);

                    if (bTopHaunch)
                    {
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Top"]);
                    }
                    else
                    {
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Bottom"]);
                    }
                    Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                    nStatus |= checker.CheckConditions();

                    nStatus |= checker.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd_sloped));
                    if (nTorsorsIndex == 0)
                    {
                        m_WeldsThickness.Add(new WeldInfo()
                        {
                            Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(32) : AstorJointsCalculation.Instance.getWeldName(33),
                            Thickness = HaunchWelds.dWeldThickness_WebFlange
                        });
                    }
                }
            }
            // The returned status combines every condition and formula check across all the welds
            // checked for this haunch.
            return nStatus;
        }
        #endregion CheckHaunchWelds
    } //ApexSingleHaunchDesign
} //namespace EC3JointDesign
