/*
 * Prepares and runs the strength checks for a flange-haunch joint between a column (profile 0) and
 * a beam or rafter (profile 1). setValuesForStiffenersStrengthCheck fills a new
 * StiffenersStrengthCheck with haunch and stiffener data, and checkBolts and checkColumn then read
 * that object, so it has to run first. checkPlate does a shear check of the end plate on its own.
 * All three checks read the shared load arrays at nTorsorsIndex and return either OK or
 * VERIFICATION_FAIL. When the column Z axis is not along global Z, the moment entry is negated for
 * the duration of a call and restored before it returns. These methods only ever set
 * m_bHaunchDirSameAsZWCS to false; they never set it back to true.
 */
using System;
using System.Collections;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using AstDocReport;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Replaces stiffenerInspector with a new instance and fills it from fillerData, the bolt
        /// pattern and the profile data. The inspector is then passed to checkBolts and
        /// checkColumn. The two index arguments are copied unchanged into the Morris and
        /// intermediate stiffener data.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern,
            int nMorrisStiffIndex, int nIntermStiffIndex, ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            // The column Z axis counts as matching global Z when it is codirectional within a
            // tolerance of 0.01.
            IVector3d vGlobalZAxis = new Vector3dClass();
            vGlobalZAxis.Create(0, 0, 1);
            if (!m_ColumnCS.ZAxis.IsCodirectionalWithTol(vGlobalZAxis, 0.01)) { m_bHaunchDirSameAsZWCS = false; }

            stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_ProfilesData[0].Material);

            // Haunch type 0 means the joint has no haunch, so both haunch flags are cleared.
            if (fillerData.nHaunchType == 0)
            {
                stiffenerInspector.Haunch.bTopHaunch = false;
                stiffenerInspector.Haunch.bBottomHaunch = false;
            }
            else
            {
                // The haunch side follows the sign of the moment, read before any negation. With
                // the column Z axis up, M = -30 gives a top haunch and M = +30 a bottom haunch.
                // With the axis reversed, the mapping flips. A zero moment gives a bottom haunch
                // either way.
                if (m_bHaunchDirSameAsZWCS)
                {
                    if (m_dfM[nTorsorsIndex] < 0) { stiffenerInspector.Haunch.bTopHaunch = true; stiffenerInspector.Haunch.bBottomHaunch = false; }
                    else { stiffenerInspector.Haunch.bTopHaunch = false; stiffenerInspector.Haunch.bBottomHaunch = true; }
                }
                else
                {
                    if (m_dfM[nTorsorsIndex] > 0) { stiffenerInspector.Haunch.bTopHaunch = true; stiffenerInspector.Haunch.bBottomHaunch = false; }
                    else { stiffenerInspector.Haunch.bTopHaunch = false; stiffenerInspector.Haunch.bBottomHaunch = true; }
                }
            }

            // The same three haunch dimensions are copied only to the side that was chosen; the
            // other side's values are left as the new inspector sets them.
            if (stiffenerInspector.Haunch.bBottomHaunch)
            {
                stiffenerInspector.Haunch.dBottomHaunchLength = m_dHaunchLength;
                stiffenerInspector.Haunch.dBottomHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dBottomHaunchFlange = m_dHaunchFlange;
            }
            else if (stiffenerInspector.Haunch.bTopHaunch)
            {
                stiffenerInspector.Haunch.dTopHaunchLength = m_dHaunchLength;
                stiffenerInspector.Haunch.dTopHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dTopHaunchFlange = m_dHaunchFlange;
            }

            // From here on, a positive moment always means the same physical direction. That is
            // why the sign tests below can ignore column orientation. The moment is negated back
            // at the end of the method.
            if (!m_bHaunchDirSameAsZWCS) { m_dfM[nTorsorsIndex] *= -1; } //temporary to compute lengths and stiffeners

            // data from column
            double dWidth = (m_ProfilesData[0].W - m_ProfilesData[0].tw) / 2;
            // Defaults to a single weld seam; this becomes two when the joint's weld reports combi
            // welding.
            int nNoSeams = 1;

            double dStiffLengthTop, dStiffLengthBottom;
            computeColumnStiffenerLengths(fillerData, true, out dStiffLengthTop, out dStiffLengthBottom);
            // Chamfer type 0 leaves the corner size at the inspector's default.
            if (fillerData.nColumnStiffChamferType != 0) stiffenerInspector.Stiffeners.dCornerSize = fillerData.dColumnStiffChamferSize;
            // The stiffener weld uses the larger of the two fillerData weld sizes, so 6 and 8 give
            // 8. The same rule is used for the diagonal, Morris, intermediate and rafter
            // stiffeners.
            stiffenerInspector.Stiffeners.dWeldThickness = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
            stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            stiffenerInspector.Stiffeners.nNoSeams = 1;

            // Determine number of welds for the other stiffeners
            int nWeldCombiIndex = 0;
            // Only the first created object whose role is named "Weld" is read. IsCombiWelding
            // returning -1 keeps one seam; any other value means two. If no object has that role,
            // the index stays 0, which also gives two seams.
            for (int k = 0; k < m_joint.CreatedObjects.Count; k++)
            {
                if ((m_joint.CreatedObjects[k].RoleObject as IRole).Name.ToString() == "Weld")
                {
                    nWeldCombiIndex = (m_joint.CreatedObjects[k] as IWeld).IsCombiWelding();
                    break;
                }
            }
            if (nWeldCombiIndex != -1)
            {
                nNoSeams = 2;
                stiffenerInspector.Stiffeners.nNoSeams = 2;
            }

            // These parameters are related to the column stiffeners
            // If tensile load, pull out else push in
            if (m_dfM[nTorsorsIndex] > -1e-06)
            {
                // dWidth is the flange outstand on one side of the web. For W = 300 and tw = 11 it
                // is 144.5. Moments down to -1e-06 count as tension here, so the numbered
                // stiffeners keep their positions: stiffener 1 is top and stiffener 3 is bottom.
                stiffenerInspector.Stiffeners.dWidth = dWidth;
                stiffenerInspector.Stiffeners.bTopStiffeners = fillerData.nColumnStiff1Type != 0;
                stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dColumnStiff1Thickness;
                stiffenerInspector.Stiffeners.dLengthTop = dStiffLengthTop;
                stiffenerInspector.Stiffeners.bFullTopStiffener = (fillerData.nColumnStiff1Type == 3);

                stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nColumnStiff3Type != 0;
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dColumnStiff3Thickness;
                stiffenerInspector.Stiffeners.dLengthBottom = dStiffLengthBottom;
                stiffenerInspector.Stiffeners.bFullBottomStiffener = (fillerData.nColumnStiff3Type == 3);
                // Type 3 on a numbered stiffener sets the full-stiffener flag. Outer bolts are
                // counted on the top side in this branch.
                stiffenerInspector.Stiffeners.bTopOuterBolts = getNumberOfOuterBolts(BoltPattern, true, false) > 0;
            }
            else
            {
                // Under a compressive moment, the top/bottom roles swap. Stiffener 1's thickness,
                // length and full flag go to the bottom slot, stiffener 3's go to the top slot,
                // and outer bolts are counted on the bottom side.
                stiffenerInspector.Stiffeners.dWidth = dWidth;
                stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nColumnStiff1Type != 0;
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dColumnStiff1Thickness;
                stiffenerInspector.Stiffeners.dLengthBottom = dStiffLengthTop;
                stiffenerInspector.Stiffeners.bFullBottomStiffener = (fillerData.nColumnStiff1Type == 3);

                stiffenerInspector.Stiffeners.bTopStiffeners = fillerData.nColumnStiff3Type != 0;
                stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dColumnStiff3Thickness;
                stiffenerInspector.Stiffeners.dLengthTop = dStiffLengthBottom;
                stiffenerInspector.Stiffeners.bFullTopStiffener = (fillerData.nColumnStiff3Type == 3);
                stiffenerInspector.Stiffeners.bTopOuterBolts = getNumberOfOuterBolts(BoltPattern, false, false) > 0;
            }

            // Diagonal stiffener data is filled only when the column stiffening type is 3.
            stiffenerInspector.Stiffeners.bDiagStiffeners = fillerData.nColumnStiffeningType == 3;
            if (fillerData.nColumnStiffeningType == 3)
            {
                stiffenerInspector.Stiffeners.dWeldThicknessDiag = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
                stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dSlopedStiffThickness;
                stiffenerInspector.Stiffeners.dLengthDiag = fillerData.dSlopedStiffLengthValue;
                stiffenerInspector.Stiffeners.bFullDiagStiffener = fillerData.nSlopedStiffLengthType == 0;
                // A corner finish type of 0 gives a corner size of zero.
                stiffenerInspector.Stiffeners.dCornerSizeDiag = fillerData.nSlopedStiffCornerFinishType != 0 ? fillerData.dSlopedStiffCornerFinishSize : 0;
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
                // The diagonal starts as a tension member and is switched to compression when the
                // moment sign and slope direction disagree. Examples: M = -50 with direction 0
                // gives compression; M = 0 with direction 1 also gives compression.
                if (((m_dfM[nTorsorsIndex] < 0) && (fillerData.nSlopedStiffDirection == 0)) || ((m_dfM[nTorsorsIndex] > -1e-06) && (fillerData.nSlopedStiffDirection == 1)))
                {
                    stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
                }
                stiffenerInspector.Stiffeners.nNoSeamsDiag = nNoSeams;
                double dAphaDiag;
                getSlopedStiffData(fillerData, out dAphaDiag);
                stiffenerInspector.Stiffeners.dAlphaDiag = dAphaDiag;
            }

            // Web doubler plates are used only with stiffening type 2 and a nonzero doubler side.
            // Side 3 means plates on both sides of the web, so nNoWebPl becomes 2.
            stiffenerInspector.Stiffeners.bWebPlates = (fillerData.nColumnStiffeningType == 2) && (fillerData.nWebDoublerSide != 0);
            if ((fillerData.nColumnStiffeningType == 2) && (fillerData.nWebDoublerSide != 0))
            {
                double webDoublerLength, webDoublerWidth;
                computeWebDoublerDimensions(fillerData, true, out webDoublerLength, out webDoublerWidth);
                stiffenerInspector.Stiffeners.nNoWebPl = fillerData.nWebDoublerSide == 3 ? 2 : 1;
                stiffenerInspector.Stiffeners.dLengthWebPl = webDoublerLength;
                stiffenerInspector.Stiffeners.dWidthWebPl = webDoublerWidth;
                stiffenerInspector.Stiffeners.dThicknessWebPl = fillerData.dWebDoublerThickness;
                stiffenerInspector.Stiffeners.dWeldThicknessWebPl = fillerData.dWeldStiffFlange;

                // Determine number of welds here for web plate
                eWeldType weldType = eWeldType.eWeldType_NoWeld;
                int nNoSeamsWebPl = 1;
                // The search looks for the role "Weld#1" and reuses nWeldCombiIndex from the
                // earlier search. If no such object exists, the earlier result decides the seam
                // count and weldType stays NoWeld. Seam A's weld type is used unless it is the
                // default value, in which case seam B is read.
                for (int k = 0; k < m_joint.CreatedObjects.Count; k++)
                {
                    if ((m_joint.CreatedObjects[k].RoleObject as IRole).Name.ToString() == "Weld#1")
                    {
                        nWeldCombiIndex = (m_joint.CreatedObjects[k] as IWeld).IsCombiWelding();
                        weldType = (m_joint.CreatedObjects[k] as IWeld).GetWeldType(eWeldSeam.eWeldSeam_A);
                        if (weldType != default(eWeldType)) break;
                        weldType = (m_joint.CreatedObjects[k] as IWeld).GetWeldType(eWeldSeam.eWeldSeam_B);
                        break;
                    }
                }
                if (nWeldCombiIndex != -1)
                {
                    nNoSeamsWebPl = 2;
                }
                stiffenerInspector.Stiffeners.nNoSeamsWebPl = nNoSeamsWebPl;
                // Any weld type other than fillet or none counts as a butt weld for the doubler
                // plates.
                stiffenerInspector.Stiffeners.bButtWeldWebPl = !(weldType == eWeldType.eWeldType_Fillet || weldType == eWeldType.eWeldType_NoWeld);
            }

            // Morris stiffeners need stiffening type 1 and a thickness that Utils.Equals does not
            // treat as zero.
            stiffenerInspector.Stiffeners.bMorrisStiffeners = (fillerData.nColumnStiffeningType == 1) && !Utils.Equals(fillerData.dMorrisThickness, 0);
            if ((fillerData.nColumnStiffeningType == 1) && !Utils.Equals(fillerData.dMorrisThickness, 0))
            {
                double dAphaMorris, dLengthMorris;
                getMorrisStiffData(fillerData, BoltPattern, out dAphaMorris, out dLengthMorris);
                stiffenerInspector.Stiffeners.dAlphaMorris = dAphaMorris;
                stiffenerInspector.Stiffeners.dLengthMorris = dLengthMorris;
                // Uses the same -1e-06 tension threshold as the column stiffeners, applied to the
                // possibly negated moment.
                stiffenerInspector.Stiffeners.bTensionMorrisStiffener = m_dfM[nTorsorsIndex] > -1e-06;
                stiffenerInspector.Stiffeners.dWidthMorris = fillerData.dMorrisWidth;
                stiffenerInspector.Stiffeners.dThicknessMorris = fillerData.dMorrisThickness;
                stiffenerInspector.Stiffeners.dCornerSizeMorris = fillerData.dMorrisChamfer;
                stiffenerInspector.Stiffeners.dWeldThicknessMorris = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
                stiffenerInspector.Stiffeners.nNoSeamsMorris = nNoSeams;
                stiffenerInspector.Stiffeners.nMorrisStiffIndex = nMorrisStiffIndex;
            }

            // The intermediate stiffener counts when nS2Present is 1 and nS2Side is anything other
            // than 1.
            stiffenerInspector.Stiffeners.bIntermStiffener = (fillerData.nS2Present == 1) && !(fillerData.nS2Side == 1);
            if ((fillerData.nS2Present == 1) && !(fillerData.nS2Side == 1))
            {
                stiffenerInspector.Stiffeners.dLengthInterm = fillerData.dS2RafterLength;
                stiffenerInspector.Stiffeners.dThicknessInterm = fillerData.dS2Thickness;
                stiffenerInspector.Stiffeners.nNoSeamsInterm = nNoSeams;
                stiffenerInspector.Stiffeners.dWeldThicknessInterm = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
                stiffenerInspector.Stiffeners.nIntermStiffIndex = nIntermStiffIndex;
            }

            // A rafter stiffener needs both a nonzero stiffener-4 type and a haunch. Its width is
            // the outstand of the beam profile (index 1), not the column.
            stiffenerInspector.Stiffeners.bRaftStiff = (fillerData.nColumnStiff4Type != 0) && (fillerData.nHaunchType != 0);
            if ((fillerData.nColumnStiff4Type != 0) && (fillerData.nHaunchType != 0))
            {
                double dLength;
                getRafterStiffLength(fillerData, out dLength);
                stiffenerInspector.Stiffeners.bFullRaftStiff = fillerData.nColumnStiff4Type == 3;
                stiffenerInspector.Stiffeners.dThicknessRaftStiff = fillerData.dColumnStiff4Thickness;
                stiffenerInspector.Stiffeners.dWidthRaftStiff = (m_ProfilesData[1].W - m_ProfilesData[1].tw) / 2;
                stiffenerInspector.Stiffeners.dLengthRafterStiff = dLength;
                stiffenerInspector.Stiffeners.dWeldThicknessRaftStiff = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
                stiffenerInspector.Stiffeners.nNoSeamsRaftStiff = nNoSeams;
            }

            // Middle and web stiffeners are always switched off for this joint type.
            stiffenerInspector.Stiffeners.bMiddleStiff = false;

            stiffenerInspector.Stiffeners.bWebStiff = false;

            // back to normal
            if (!m_bHaunchDirSameAsZWCS) { m_dfM[nTorsorsIndex] *= -1; }
        }

        /// <summary>
        /// Runs the EC3 bolt-row check for the moment connection. Fills its out parameters from the
        /// BoltStrengthCheck_Moment object once the check has run. stiffenerInspector must already
        /// have been filled by setValuesForStiffenersStrengthCheck, because its haunch flags pick
        /// the row orientation.
        /// </summary>
        private eJointStatus checkBolts(
            JointDesignReport Report,
            RectangularBoltPattern BoltPattern,
            ref JointFillerData fillerData, 
            StiffenersStrengthCheck stiffenerInspector,
            ArrayList columnIndex, 
            ArrayList plateIndex, 
            ArrayList boltsIndex, 
            double[,] stiffDataColumn,
            out double[] dBeffTrWc, 
            out double[] dLeffMin_col, 
            out double[] dLeffMin_plate, 
            out double dM_col, 
            out double dM_plate,
            out double dMx_plate, 
            out double[] dFtrRd,
            int nTorsorsIndex)
        {
            // For column flange, end plate and reinforcement plate
            eJointStatus retVal = eJointStatus.kJointStatusOK;

            // Define which thickness has to be used for the haunch section (depending on type of haunch)
            double dHaunchWebThick = fillerData.dHaunchWebPlateThickness;
            // For haunch type 1, the haunch web thickness comes from a profile created from the
            // haunch class and section names. For other types, the haunch web plate thickness is
            // used.
            if (fillerData.nHaunchType == 1)
            {
                IProfType virtProf = (m_joint.InputObjects[1] as IBeam).getProfType();
                virtProf.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                dHaunchWebThick = virtProf.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
            }

            // Set thicknesses (end plate, beam web, reinforcement)
            double[] dThicknesses = new double[3];
            // Index 0 holds end plate values, index 1 column values, and index 2 reinforcement
            // plate values; dFu and dFy follow the same order.
            double[] dFu = new double[3], dFy = new double[3];

            double VDistTop = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
            double VDistBottom = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);
            double HDistLeft = 0, HDistRight = 0;
            getHorizontalOffset(fillerData, BoltPattern, out HDistLeft, out HDistRight, true);
            dThicknesses[0] = fillerData.dEndPlateThickness;
            IBeam supportingBeam = m_joint.InputObjects[0] as IBeam;
            IBeam secBeam = m_joint.InputObjects[1] as IBeam;
            bool rotated;
            Utils.isMainBeamRotated(supportingBeam, secBeam, out rotated, true);
            // If the column is rotated relative to the beam, the beam bears on the column web.
            // Otherwise, the flange facing the beam is chosen by comparing the cut coordinate
            // system's Z axis with the column's mid physical Z axis: same direction gives tf,
            // otherwise tfb.
            if (rotated)
            {
                dThicknesses[1] = m_ProfilesData[0].tw;
            }
            else
            {
                // find position of the profile flange
                ICS3d CSguess = null;
                eBeamEnd eEndguess = default(eBeamEnd);
                supportingBeam.getCutOuterCS(true, secBeam, -1, ref CSguess, ref eEndguess, true);
                if (Utils.vectHaveSameDirection(CSguess.ZAxis, supportingBeam.PhysicalCSMid.ZAxis)) // Flange is in the new z positive direction

                    dThicknesses[1] = m_ProfilesData[0].tf;
                else
                    dThicknesses[1] = m_ProfilesData[0].tfb;
            }
            // The reinforcement thickness is used if any of the four bolt groups has reinforcement
            // set to 1 and at least one bolt line; otherwise it is 0.
            if ((((fillerData.nBoltsGroup1Reinforcement == 1) && (fillerData.nBoltsGroup1LinesNumber > 0))
                || ((fillerData.nBoltsGroup2Reinforcement == 1) && (fillerData.nBoltsGroup2LinesNumber > 0)))
                || ((fillerData.nBoltsGroup3Reinforcement == 1) && (fillerData.nBoltsGroup3LinesNumber > 0))
                || ((fillerData.nBoltsGroup4Reinforcement == 1) && (fillerData.nBoltsGroup4LinesNumber > 0))
                )
            {
                dThicknesses[2] = fillerData.dBoltsReinforcementPlateThickness;
            }
            else
            {
                dThicknesses[2] = 0;
            }

            // Set ultimate and yield strength for each of the three plates
            dFu[0] = m_PlateMaterial.Fu;
            // The column material supplies index 1; the plate material supplies Fu at indices 0
            // and 2.
            dFu[1] = m_ProfilesData[0].Material.Fu;
            dFu[2] = m_PlateMaterial.Fu;
            dFy[0] = m_PlateMaterial.Fy;
            dFy[1] = m_ProfilesData[0].Material.Fy;
            dFy[2] = m_ProfilesData[1].Material.Fy;

            // Set values for bolt check
            BoltStrengthCheck_Moment bsc = new BoltStrengthCheck_Moment(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dThicknesses,
                dFu, dFy, m_ProfilesData[0], m_ProfilesData[1]);
            IVector3d vGlobalZAxis = new Vector3dClass();
            vGlobalZAxis.Create(0, 0, 1);
            // The orientation flag is re-evaluated here with the same 0.01 tolerance, so
            // checkBolts does not depend on an earlier call having set it.
            if (!m_ColumnCS.ZAxis.IsCodirectionalWithTol(vGlobalZAxis, 0.01)) { m_bHaunchDirSameAsZWCS = false; }
            bool bReversedRows = false;
            bsc.StiffenerIndexesOnColumn = columnIndex;
            bsc.StiffenerIndexesOnEndPlate = plateIndex;
            bsc.BoltsIndexBetweenHaunchAndBeamFlange = boltsIndex;
            bsc.StiffenerDistancesOnColumn = stiffDataColumn;

            // Negated here and restored just before returning, so that positive means the same
            // direction as in setValuesForStiffenersStrengthCheck.
            if (!m_bHaunchDirSameAsZWCS) { m_dfM[nTorsorsIndex] *= -1; }

            // see definition of d[0] and d[1] to understand the following distance definitions
            if (((m_dfM[nTorsorsIndex] < 0) && stiffenerInspector.Haunch.bBottomHaunch) ||
                ((m_dfM[nTorsorsIndex] < 0) && !stiffenerInspector.Haunch.bBottomHaunch && !stiffenerInspector.Haunch.bTopHaunch)  ||
                ((m_dfM[nTorsorsIndex] < 0) && stiffenerInspector.Haunch.bTopHaunch) ||
                ((m_dfM[nTorsorsIndex] > 0) && stiffenerInspector.Haunch.bTopHaunch))
            {
                // The condition comes down to: any negative moment, or a positive moment with a
                // top haunch. So M = -20 with any haunch arrives here, while M = +20 with a bottom
                // haunch, or M = 0, goes to the else branch. Here the top and bottom offsets and
                // outer-bolt counts are swapped. The shared IntermedDistRows array is reversed in
                // place.
                bsc.BoltVerticalTopOffset[0] = 0;
                bsc.BoltVerticalTopOffset[1] = VDistBottom;
                bsc.BoltVerticalTopOffset[2] = m_dBottomSecOff;

                bsc.BoltVerticalBottomOffset[0] = 0;
                bsc.BoltVerticalBottomOffset[1] = VDistTop;
                bsc.BoltVerticalBottomOffset[2] = m_dTopSecOff;

                // This case reverses the bolt rows as well
                bsc.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, false);
                bsc.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
                bsc.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
                bReversedRows = true;
                Array.Reverse(BoltPattern.IntermedDistRows);
            }
            else
            {
                // Normal orientation: top offsets use the top distance and top section offset, and
                // outer bolts are counted on the top side first.
                bsc.BoltVerticalTopOffset[0] = 0;
                bsc.BoltVerticalTopOffset[1] = VDistTop;
                bsc.BoltVerticalTopOffset[2] = m_dTopSecOff;

                bsc.BoltVerticalBottomOffset[0] = 0;
                bsc.BoltVerticalBottomOffset[1] = VDistBottom;
                bsc.BoltVerticalBottomOffset[2] = m_dBottomSecOff;
                bsc.NumberOfOuterBolts[0] = bsc.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
                bsc.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
                bsc.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
            }
            // Horizontal offsets keep slot 0 at zero and slot 1 at the plate-to-beam offset on
            // each side.
            bsc.BoltHorizontalLeftOffset[0] = 0;
            bsc.BoltHorizontalLeftOffset[1] = HDistLeft;

            bsc.BoltHorizontalRightOffset[0] = 0;
            bsc.BoltHorizontalRightOffset[1] = HDistRight;

            bsc.PlateClearance = fillerData.dConstructionGap;
            bsc.ThreadCondition = m_BoltThreadCondition;
            bsc.BoltStandard = fillerData.sBoltsType;
            bsc.BoltMaterial = fillerData.sBoltsGrade;
            bsc.NumberOfIdenticalConnObjs = 1;
            bsc.SlottedHoles = 0;
            bsc.SlottedDirection = 0;
            bsc.BeamWebThickness = m_ProfilesData[1].tw;
            bsc.HaunchWebThickness = dHaunchWebThick;
            bsc.BeamFlangeThickness = m_dSecBeamFlangeThick;
            bsc.BeamWidth = m_ProfilesData[1].W;
            bsc.Welds.dWebWeldThickness = fillerData.dWeldRafterWeb;
            bsc.Welds.dStiffWeldThickness = fillerData.dWeldStiffFlange;
            bsc.Welds.dFlangeWeldThickness = fillerData.dWeldRafterFlange;
            bsc.OutsideTopStiffener = (fillerData.nOutsideStiffener_Rafter == 1);
            bsc.StiffenerInspector = stiffenerInspector;

            // True when either calculated distance is nonzero. For example, 0 and 0 gives false,
            // while 0 and 40 gives true.
            bsc.MoreThanTwoOutSideBolts = (m_dCalculatedDistTop == 0) && (m_dCalculatedDistBottom == 0) ? false : true;
            bsc.StandardEN = m_StandardEN;
            bsc.Steel = m_Steel;

            // Check if there are errors
            retVal |= bsc.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            // Undoes the earlier in-place reversal so that BoltPattern leaves this method in its
            // original row order.
            if (bReversedRows)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            // get Beff and Leff for report
            dBeffTrWc = bsc.BeffTrWc;

            // get minimum leff
            dLeffMin_col = bsc.MinLeff_col;
            // These arrays and values are read after Check, which computes them.
            dLeffMin_plate = bsc.MinLeff_plate;

            // get ftrRd
            dFtrRd = bsc.FtrRd;

            // get mTrRd and mTrRx
            dM_col = bsc.IndividualBoltRows.m;
            dM_plate = bsc.IndividualBoltRows.m_pl;
            dMx_plate = bsc.IndividualBoltRows.mx_pl;
            // Restores the moment sign negated above, so later checks see the original value.
            if (!m_bHaunchDirSameAsZWCS) { m_dfM[nTorsorsIndex] *= -1; } //back to normal

            return retVal;
        }

        /// <summary>
        /// Checks the end plate in shear over the bolt pattern's total vertical length and the end
        /// plate thickness. The check gets the shear magnitude, with the sign passed through a
        /// separate flag.
        /// </summary>
        private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus errorStatus = eJointStatus.kJointStatusOK;

            ShearVerification sv = new ShearVerification(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                        BoltPattern.TotalVerticalLength, fillerData.dEndPlateThickness, m_PlateMaterial);

            sv.NumberOfIdenticalConnObjs = 1;
            // ShearCheckingOnMain is set to true and exactly one identical connection object is
            // assumed.
            sv.ShearCheckingOnMain = true;

            // set V as is in this moment
            sv.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0 ? true : false;
            // check
            errorStatus |= sv.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            // V = -120 gives PositiveSignOfV false and a check with 120; V = 0 also gives false.
            return errorStatus;
        }

        /// <summary>
        /// Checks the column profile against the joint loads, with the filled stiffener inspector
        /// and the end plate thickness as input. The check uses the moment's absolute value, the
        /// projected axial force and the unprojected shear at nTorsorsIndex.
        /// </summary>
        private eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            // For vertical stiffeners
            double dWebStiffThick = 0;
            int nTypeThickness = 0; // 0 = column web, 1 = column flange, 2 = stiffner plate (if there is more than 1, it is always the stiffener
            // Only a bottom stiffener switches the buckling section from the bare column web (type
            // 0) to the stiffener plate (type 2); a top stiffener alone leaves type 0 and a
            // thickness of 0.
            if (stiffenerInspector.Stiffeners.bBottomStiffeners)
            {
                dWebStiffThick = stiffenerInspector.Stiffeners.dThicknessBottom;
                nTypeThickness = 2;
            }

            // for column profile
            ColumnStrengthCheck_Moment csc = new ColumnStrengthCheck_Moment(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_ProfilesData[0]);
            csc.SecBeamFlangeThickness = m_dSecBeamFlangeThick;
            csc.SecBeamHeight = m_dSecBeamHeight;
            csc.FlangeWeldThickness = fillerData.dWeldRafterFlange;
            PlateData plateData = new PlateData();
            plateData.Thick = fillerData.dEndPlateThickness;
            csc.PlateData = plateData;
            csc.StiffenerInspector = stiffenerInspector;

            // compute height region considered for given reinforced for beam web
            csc.HaunchHeight = m_dHaunchHeight;
            // The beam flange thickness is the default. A nonzero top haunch flange takes
            // priority, then a nonzero bottom one; setValuesForStiffenersStrengthCheck fills at
            // most one of them.
            double dFlangeThickness = m_ProfilesData[1].tf;
            if (stiffenerInspector.Haunch.dTopHaunchFlange != 0)
            {
                dFlangeThickness = stiffenerInspector.Haunch.dTopHaunchFlange;
            }
            else if (stiffenerInspector.Haunch.dBottomHaunchFlange != 0)
            {
                dFlangeThickness = stiffenerInspector.Haunch.dBottomHaunchFlange;
            }
            // The first argument is the column web's clear height between the flanges. For H =
            // 300, tf = 15 and tfb = 15 it is 270.
            csc.BucklingMomentOfInertia = Utils.getInertialMoment4Buckling(m_ProfilesData[0].H - (m_ProfilesData[0].tf + m_ProfilesData[0].tfb), m_ProfilesData[0].tw, dFlangeThickness,
            stiffenerInspector.Stiffeners.dThicknessWebPl, stiffenerInspector.Stiffeners.nNoWebPl, stiffenerInspector.Stiffeners.dWidth, dWebStiffThick, nTypeThickness, m_StiffenerMaterial.Fy);

            // check
            if (csc.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) != CheckState.eVerificationIsMet)
            {
                // Any check state other than met is reported as a verification failure.
                return eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            return eJointStatus.kJointStatusOK;
        }
    }
}
