/*
 * Prepares the inputs for a moment-connection bolt check and runs it once per load case.
 * setDefaultValues loads the stored settings, computes the forces for each load case projected
 * onto the main member's axes, and selects the plate, haunch and stiffener materials.
 * getBoltPattern turns the entered group data into row and column gaps of a
 * RectangularBoltPattern. CheckBolts passes that pattern to BoltStrengthCheck_Moment, together
 * with thicknesses, strengths, geometric offsets and outer-bolt counts taken from the helper
 * methods. setDefaultValues must run before CheckBolts, because CheckBolts indexes the force
 * arrays that setDefaultValues fills. CheckBolts also reverses the row gaps of the shared pattern
 * while it runs and then restores them.
 */
using System;
using System.Linq;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System.Collections;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {
        /// <summary>
        /// Fills the per-joint state that the other methods read: design system, report and check
        /// settings, forces for each load case, and materials. bShowLoadCaseName is false only when
        /// there is a single case and its name begins with "SimpleMax". bUsedForChecking decides
        /// whether materials come from objects already created for the joint or stay at their
        /// defaults.
        /// </summary>
        void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;

            // SI is assigned first so that it remains the value if Utils.getDesignSystem does not
            // overwrite the ref argument.
            m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each setting is read with GetOrInitJointNSAModuleSpecificData under its key, using
            // the last argument as the fallback. Three fallbacks come from ASDefaultsProvider and
            // the others are 0. The int results are cast to the enums without any range check.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (JointDesignUtils.eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (JointDesignUtils.eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);

            // Fills m_dfM, m_dfN, m_dfV and m_sCaseName with one entry per loading case of this
            // module. CheckBolts reads all of them with the same nTorsorsIndex, so they must stay
            // parallel.
            JointDesignUtils.Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            // The projected arrays are sized from the case names, so index i refers to the same
            // case in every array.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            // The axes returned here are used to project each case's N and V onto the main member.
            // Only the projected N and V outputs are kept, and the other force components are
            // passed as zero.
            ComputeVectorsAnAngleAlpha(out IVector3d XAxisMain, out IVector3d YAxisMain, out m_dAlphaAngle);
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Utils.getCombinedForcesDataAtMainWithRef(
                    m_joint.InputObjects[0] as IBeam,
                    m_joint.InputObjects[1] as IBeam,
                    null,
                    m_dfN[i],
                    m_dfV[i],
                    0,
                    0,
                    XAxisMain,
                    YAxisMain,
                    out m_dfN_proj[i],
                    out m_dfV_proj[i],
                    out _,
                    out _,
                    out _,
                    out _);
            }

            // By default the end plate and stiffener use the default material string, while the
            // haunch starts with the secondary beam's material.
            string sDefaultMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
            m_HaunchMaterial = m_SecBeamData.Material;
            m_StiffenerMaterial = new JointDesignUtils.Material(sDefaultMaterial);
            m_PlateMaterial = new Material(sDefaultMaterial);
            string mainMaterial = sDefaultMaterial;
            string sideMaterial = sDefaultMaterial;
            string stiffenerMaterial = sDefaultMaterial;

            // Created objects are matched by the prefix of their role name, and objects with any
            // other prefix are ignored. If several objects share a prefix, the last one in
            // CreatedObjects sets the material. A matched object that does not implement
            // IEqualPartObject makes the explicit cast throw.
            if (bUsedForChecking)
            {
                int nbCreated = m_joint.CreatedObjects.Count;
                for (int i = 0; i < nbCreated; i++)
                {
                    string sRoleObjName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                    if (sRoleObjName.StartsWith("EndPlate"))
                    {
                        mainMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        m_PlateMaterial = new JointDesignUtils.Material(mainMaterial);
                    }
                    else if (sRoleObjName.StartsWith("Haunch"))
                    {
                        sideMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        m_HaunchMaterial = new JointDesignUtils.Material(sideMaterial);
                    }
                    else if (sRoleObjName.StartsWith("Stiffener"))
                    {
                        stiffenerMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        m_StiffenerMaterial = new JointDesignUtils.Material(stiffenerMaterial);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only access to m_UnitFormattableString.
        /// </summary>
        UnitFormattableString GenericString
        {
            get
            {
                return this.m_UnitFormattableString;
            }
        }

        /// <summary>
        /// The pattern has one row per line across the four bolt groups and two mirrored column
        /// sets of nBoltsNumberPerSide each. IntermedDistCols and IntermedDistRows hold gaps, not
        /// positions. Each has one entry more than its bolt count: an edge distance, then the
        /// spacings between bolts, then a closing edge distance.
        /// </summary>
        void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Row and Col Distances
            int rows = fillerData.nBoltsGroup1LinesNumber +
                fillerData.nBoltsGroup2LinesNumber +
                fillerData.nBoltsGroup3LinesNumber +
                fillerData.nBoltsGroup4LinesNumber;

            BoltPattern = new RectangularBoltPattern(
                        m_DesignSystem, // design system
                        rows,   // number of rows
                        2 * fillerData.nBoltsNumberPerSide,   // number of columns
                        fillerData.dBoltsDiameter,    // bolt diameter
                        2);    // entered distances between centers

            double dWidth = m_SecBeamData.W;
            // This is the span between the outermost bolt columns: (n-1) spacings on each side
            // plus the central gap. For n=2, a spacing of 60 and a central gap of 100, it is 220.
            double dStandardEndPlWidth = 2 * (fillerData.nBoltsNumberPerSide - 1) * fillerData.dBoltsIntermDistance + fillerData.dBoltsHorDistance;

            double dDist1Col;
            double dDist2Col;
            int indexOut;
            // The edge distances of the first and last columns depend on how the plate width is
            // defined. Standard width with a 200 beam and a 220 span reduces each projection by
            // 10. Fixed width 300 gives (300-220)/2 = 40 at both edges. Width at column uses the
            // projections as entered. Any other choice gives zero edge distances.
            switch (fillerData.nEndPlateWidthChoice)
            {
                case 0:
                    // PLATE_WIDTH_STANDARD
                    dDist1Col = fillerData.dEndPlateProjLeft + (dWidth - dStandardEndPlWidth) / 2;
                    dDist2Col = fillerData.dEndPlateProjRight + (dWidth - dStandardEndPlWidth) / 2;
                    break;
                case 1:
                    //PLATE_WIDTH_FIXED
                    dDist1Col = (fillerData.dEndPlateWidth - dStandardEndPlWidth) / 2;
                    dDist2Col = dDist1Col;
                    break;
                case 2:
                    //PLATE_WIDTH_AT_COLUMN_LEFT
                    dDist1Col = fillerData.dEndPlateProjLeft;
                    dDist2Col = fillerData.dEndPlateProjRight;
                    break;
                default:
                    dDist1Col = 0;
                    dDist2Col = dDist1Col;
                    break;
            }

            // Column gaps are written in this order: left edge, spacings of the left set, central
            // gap, spacings of the right set, right edge. That makes 2n+1 entries for 2n columns.
            indexOut = 0;
            BoltPattern.IntermedDistCols[indexOut++] = dDist1Col;
            for (int i = 0; i < fillerData.nBoltsNumberPerSide - 1; i++)
            {
                BoltPattern.IntermedDistCols[indexOut++] = fillerData.dBoltsIntermDistance;
            }
            BoltPattern.IntermedDistCols[indexOut++] = fillerData.dBoltsHorDistance;
            for (int i = 0; i < fillerData.nBoltsNumberPerSide - 1; i++)
            {
                BoltPattern.IntermedDistCols[indexOut++] = fillerData.dBoltsIntermDistance;
            }
            BoltPattern.IntermedDistCols[indexOut++] = dDist2Col;

            // In this mode each group distance is measured from the previous bolt centre, so gaps
            // are written in group order and summed as they go. The final entry is whatever
            // remains of the plate length. Example: group 1 with 2 lines, distance 50 and spacing
            // 80, plus group 2 with 1 line at 100, on a 400 plate, gives 50, 80, 100, 170. Groups
            // with zero lines add nothing.
            if (fillerData.nBoltsDistanceToPreviousBolt == (int)eDimensionDistance.BOLTS_DIST_FROM_PREVIOUS_CENTRE)
            {
                indexOut = 0;
                double dSumRow = 0;
                // Add bolts distances in rows
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup1Distance;
                    dSumRow += fillerData.dBoltsGroup1Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup1LinesNumber - 1; i++)
                    {
                        BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup1LinesDist;
                        dSumRow += fillerData.dBoltsGroup1LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup2Distance;
                    dSumRow += fillerData.dBoltsGroup2Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup2LinesNumber - 1; i++)
                    {
                        BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup2LinesDist;
                        dSumRow += fillerData.dBoltsGroup2LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup3Distance;
                    dSumRow += fillerData.dBoltsGroup3Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup3LinesNumber - 1; i++)
                    {
                        BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup3LinesDist;
                        dSumRow += fillerData.dBoltsGroup3LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup4Distance;
                    dSumRow += fillerData.dBoltsGroup4Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup4LinesNumber - 1; i++)
                    {
                        dSumRow += fillerData.dBoltsGroup4LinesDist;
                        BoltPattern.IntermedDistRows[indexOut++] = fillerData.dBoltsGroup4LinesDist;
                    }
                }
                // No bound is applied here, so gaps that add up to more than dEndPlateLength
                // produce a negative final entry.
                BoltPattern.IntermedDistRows[indexOut++] = fillerData.dEndPlateLength - dSumRow;
            }
            else
            {
                // In this mode each group distance is a position measured from a common origin.
                // Each further line of a group adds the group's line spacing to the previous
                // position. All positions are collected, sorted and converted to gaps, so groups
                // may be entered in any order or interleave.
                indexOut = 0;
                double[] distRowsList = new double[rows];
                double dSumDist = 0;
                // Add bolts distances in rows
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    dSumDist = fillerData.dBoltsGroup1Distance;
                    distRowsList[indexOut++] = fillerData.dBoltsGroup1Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup1LinesNumber - 1; i++)
                    {
                        distRowsList[indexOut++] = fillerData.dBoltsGroup1LinesDist + dSumDist;
                        dSumDist += fillerData.dBoltsGroup1LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    dSumDist = fillerData.dBoltsGroup2Distance;
                    distRowsList[indexOut++] = fillerData.dBoltsGroup2Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup2LinesNumber - 1; i++)
                    {
                        distRowsList[indexOut++] = fillerData.dBoltsGroup2LinesDist + dSumDist;
                        dSumDist += fillerData.dBoltsGroup2LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    dSumDist = fillerData.dBoltsGroup3Distance;
                    distRowsList[indexOut++] = fillerData.dBoltsGroup3Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup3LinesNumber - 1; i++)
                    {
                        distRowsList[indexOut++] = fillerData.dBoltsGroup3LinesDist + dSumDist;
                        dSumDist += fillerData.dBoltsGroup3LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    dSumDist = fillerData.dBoltsGroup4Distance;
                    distRowsList[indexOut++] = fillerData.dBoltsGroup4Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup4LinesNumber - 1; i++)
                    {
                        distRowsList[indexOut++] = fillerData.dBoltsGroup4LinesDist + dSumDist;
                        dSumDist += fillerData.dBoltsGroup4LinesDist;
                    }
                }

                // Sorting before taking differences keeps every gap non-negative. Example:
                // positions 50 and 130 from group 1 and 100 from group 2 sort to 50, 100, 130.
                // They give gaps 50, 50, 30, and on a 400 plate the last entry is 400 - 130 = 270.
                // dSumDist telescopes to the largest position. Element 0 is read unconditionally,
                // so this branch needs at least one bolt line.
                Array.Sort(distRowsList);
                dSumDist = distRowsList[0];
                indexOut = 0;
                BoltPattern.IntermedDistRows[indexOut++] = distRowsList[0];
                for (int i = 1; i < distRowsList.Length; i++)
                {
                    BoltPattern.IntermedDistRows[indexOut++] = distRowsList[i] - distRowsList[i - 1];
                    dSumDist += distRowsList[i] - distRowsList[i - 1];
                }
                BoltPattern.IntermedDistRows[indexOut++] = fillerData.dEndPlateLength - dSumDist;
            }
            // holes
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Runs the moment-connection bolt check for load case nTorsorsIndex and returns either OK
        /// or the verification-fail flag. After the check it copies out the effective widths and
        /// lengths, the m distances and the row tension resistances. It relies on setDefaultValues
        /// having filled the force arrays and on a pattern built by getBoltPattern.
        /// </summary>
        eJointStatus CheckBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, ArrayList columnIndex, ArrayList plateIndex, ArrayList boltsIndex, double[,] stiffDataColumn, out double[] dBeffTrWc, out double[] dLeffMin_col, out double[] dLeffMin_plate, out double dM_col, out double dM_plate,
            out double dMx_plate, out double[] dFtrRd, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusOK;

            // The haunch web thickness defaults to the entered plate thickness. When nSide2 is 1
            // it is instead read from a profile type created from sHaunchClass1 and
            // sHaunchSection1.
            double dWebThick = fillerData.dWebPlateThickness1;
            if (fillerData.nSide2 == 1)
            {
                IProfType haunchProfType = (m_joint.InputObjects[1] as IBeam).getProfType();
                haunchProfType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                dWebThick = haunchProfType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
            }

            // Indices 0 and 1 both hold the end plate thickness. Index 2 is the reinforcement
            // plate thickness, set only when a group that actually has lines uses S_REINFORCEMENT;
            // otherwise it is 0.
            double[] EndPlateThickness = new double[3];
            EndPlateThickness[0] = fillerData.dEndPlateThickness;
            EndPlateThickness[1] = fillerData.dEndPlateThickness;
            if ((fillerData.nBoltsGroup1Reinforcement == (int)eReinforcementChoice.S_REINFORCEMENT && fillerData.nBoltsGroup1LinesNumber > 0) ||
                (fillerData.nBoltsGroup2Reinforcement == (int)eReinforcementChoice.S_REINFORCEMENT && fillerData.nBoltsGroup2LinesNumber > 0) ||
                (fillerData.nBoltsGroup3Reinforcement == (int)eReinforcementChoice.S_REINFORCEMENT && fillerData.nBoltsGroup3LinesNumber > 0) ||
                (fillerData.nBoltsGroup4Reinforcement == (int)eReinforcementChoice.S_REINFORCEMENT && fillerData.nBoltsGroup4LinesNumber > 0))
            {
                EndPlateThickness[2] = fillerData.dBoltsReinforcementPlateThickness;
            }
            else
            {
                EndPlateThickness[2] = 0.0;
            }
            // Fu and Fy follow the same order in both arrays: end plate, main beam, secondary
            // beam.
            double[] Fu = new double[3];
            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_MainBeamData.Material.Fu;
            Fu[2] = m_SecBeamData.Material.Fu;
            double[] dFyp = new double[3];
            dFyp[0] = m_PlateMaterial.Fy;
            dFyp[1] = m_MainBeamData.Material.Fy;
            dFyp[2] = m_SecBeamData.Material.Fy;
            BoltStrengthCheck_Moment BoltsCheck = new BoltStrengthCheck_Moment(EC3Joints.ApexSingleHaunch, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, EndPlateThickness, Fu, dFyp, m_MainBeamData, m_SecBeamData);

            BoltsCheck.ThreadCondition = m_BoltThreadCondition;
            BoltsCheck.BoltMaterial = fillerData.sBoltsGrade;
            BoltsCheck.BoltStandard = fillerData.sBoltsType;
            BoltsCheck.NumberOfIdenticalConnObjs = 1;

            // No slotted holes are used. The index 0 horizontal offsets are zero, and index 1
            // takes the left and right offsets that getHorizontalOffsets derives from the model
            // geometry.
            BoltsCheck.SlottedHoles = 0;
            BoltsCheck.SlottedDirection = (int)eSlottedDirection.NoSlotted;
            BoltsCheck.BoltHorizontalLeftOffset[0] = 0.0;
            getHorizontalOffsets(fillerData, BoltPattern, out double dBoltsLeftOffset, out double dBoltsRightOffset);
            BoltsCheck.BoltHorizontalLeftOffset[1] = dBoltsLeftOffset;
            BoltsCheck.BoltHorizontalRightOffset[0] = 0;
            BoltsCheck.BoltHorizontalRightOffset[1] = dBoltsRightOffset;
            BoltsCheck.PlateClearance = fillerData.dConstructionGap;
            BoltsCheck.BeamWebThickness = m_SecBeamData.tw;
            BoltsCheck.HaunchWebThickness = dWebThick;

            // The flange thickness comes from the shallower beam divided by the slope sine, not
            // directly from m_SecBeamData.tf.
            getSecBeamHeightAtShortening(out double dTf, out _, out _);
            BoltsCheck.BeamFlangeThickness = dTf;

            bool bRowsReversed = false;
            BoltsCheck.StiffenerIndexesOnColumn = columnIndex;
            BoltsCheck.StiffenerIndexesOnEndPlate = plateIndex;
            BoltsCheck.BoltsIndexBetweenHaunchAndBeamFlange = boltsIndex;
            BoltsCheck.StiffenerDistancesOnColumn = stiffDataColumn;
            // A positive moment keeps m_dTopSecOff at the first end of the pattern. Otherwise,
            // zero included, the top and bottom offsets swap and the first two outer-bolt counts
            // swap with them. Count index 2 is always the haunch band.
            if (m_dfM[nTorsorsIndex] > 0)
            {
                BoltsCheck.BoltVerticalTopOffset[0] = 0.0;
                BoltsCheck.BoltVerticalTopOffset[1] = m_dTopSecOff;
                BoltsCheck.BoltVerticalTopOffset[2] = m_dTopSecOff;
                BoltsCheck.BoltVerticalBottomOffset[0] = 0.0;
                BoltsCheck.BoltVerticalBottomOffset[1] = m_dBottomSecOff;
                BoltsCheck.BoltVerticalBottomOffset[2] = m_dBottomSecOff;
                BoltsCheck.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
                BoltsCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
                BoltsCheck.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
            }
            else
            {
                BoltsCheck.BoltVerticalTopOffset[0] = 0.0;
                BoltsCheck.BoltVerticalTopOffset[1] = m_dBottomSecOff;
                BoltsCheck.BoltVerticalTopOffset[2] = m_dBottomSecOff;
                BoltsCheck.BoltVerticalBottomOffset[0] = 0.0;
                BoltsCheck.BoltVerticalBottomOffset[1] = m_dTopSecOff;
                BoltsCheck.BoltVerticalBottomOffset[2] = m_dTopSecOff;
                BoltsCheck.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, false);
                BoltsCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
                BoltsCheck.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
                bRowsReversed = true;
                // The row gaps are reversed in place so the checker reads the rows from the other
                // end. The outer-bolt counts above were taken before this, on the unreversed gaps.
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            BoltsCheck.StiffenerIndexesOnEndPlate = plateIndex;
            BoltsCheck.Welds.dWebWeldThickness = fillerData.dEndPlWebWeldSize;
            BoltsCheck.Welds.dFlangeWeldThickness = fillerData.dEndPlFlangeTopWeldSize;
            BoltsCheck.OutsideTopStiffener = false;
            BoltsCheck.StiffenerInspector = stiffenerInspector;
            BoltsCheck.StandardEN = m_StandardEN;
            BoltsCheck.Steel = m_Steel;

            // The checker receives the projected N and V and the case moment plus
            // m_dSupplimentaryBendingMoment. Any result other than eVerificationIsMet sets the
            // fail flag.
            if (BoltsCheck.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex] + m_dSupplimentaryBendingMoment) != CheckState.eVerificationIsMet)
                status |= eJointStatus.kJointStatusVERIFICATION_FAIL;
            else
                status |= eJointStatus.kJointStatusOK;

            // Restores the caller's pattern. Without this step, any later use of BoltPattern, such
            // as the next load case, would see the rows in reverse order.
            if (bRowsReversed)
                Array.Reverse(BoltPattern.IntermedDistRows);

            // These values are read after Check, so they describe the load case just checked.
            dBeffTrWc = BoltsCheck.BeffTrWc;
            dLeffMin_col = BoltsCheck.MinLeff_col;
            dLeffMin_plate = BoltsCheck.MinLeff_plate;
            dFtrRd = BoltsCheck.FtrRd;
            dM_col = BoltsCheck.IndividualBoltRows.m;
            dM_plate = BoltsCheck.IndividualBoltRows.m_pl;
            dMx_plate = BoltsCheck.IndividualBoltRows.mx_pl;
            return status;
        }


        /// <summary>
        /// Returns the height, flange thickness and root radius of the shallower beam; on a tie the
        /// secondary beam is used. Each value is divided by the sine of the angle between that
        /// beam's axis and m_PlateDir, which measures it along the plate. Example: H 400 at 80
        /// degrees becomes about 406.
        /// </summary>
        void getSecBeamHeightAtShortening(out double dSecBeamFlangeThick, out double dSecHeight, out double dSecWebRadius)
        {
            // get secondary beam height to compute the slope angle
            IBeam mainBeam = (m_joint.InputObjects[0] as IBeam);
            IBeam secBeam = (m_joint.InputObjects[1] as IBeam);
            double dSin = 0.0;
            if (m_MainBeamData.H < m_SecBeamData.H)
            {
                dSecHeight = m_MainBeamData.H;
                dSecBeamFlangeThick = m_MainBeamData.tf;
                dSecWebRadius = m_MainBeamData.R;
                dSin = Math.Sin(mainBeam.PhysicalCSMid.XAxis.GetAngle(m_PlateDir));
            }
            else
            {
                dSecHeight = m_SecBeamData.H;
                dSecBeamFlangeThick = m_SecBeamData.tf;
                dSecWebRadius = m_SecBeamData.R;
                dSin = Math.Sin(secBeam.PhysicalCSMid.XAxis.GetAngle(m_PlateDir));
            }
            // When the sine is 1e-6 or less, the division is skipped and the unscaled profile
            // values are returned. This avoids a huge result when the beam is nearly parallel to
            // the plate direction.
            if (dSin > 1e-6) // security
            {
                dSecHeight /= dSin;
                dSecBeamFlangeThick /= dSin;
                dSecWebRadius /= dSin;
            }
        }

        /// <summary>
        /// Counts bolt rows inside a band measured from one end of the pattern by adding up row
        /// gaps; the first and last gaps are edge distances. With gaps 50, 80, 100, 170: the top
        /// count with m_dTopSecOff 100 is 1 (50 counts, 130 stops). The bottom count with
        /// m_dBottomSecOff 200 is 1 (170 counts, 270 stops).
        /// </summary>
        int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop, bool bOnHaunch)
        {
            int nOuterBoltsNumber = 0;
            double dBoltDistance = 0.0;
            if (!bOnHaunch)
            {
                // The top and bottom counts stop at the first row outside the band, so only an
                // unbroken run of rows from the edge is counted.
                if (bTop)
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        dBoltDistance += BoltPattern.IntermedDistRows[i];
                        if (dBoltDistance < m_dTopSecOff)
                            nOuterBoltsNumber++;
                        else break;
                    }
                else
                    for (int i = BoltPattern.IntermedDistRows.Length - 1; i >= 0; i--)
                    {
                        dBoltDistance += BoltPattern.IntermedDistRows[i];
                        if (dBoltDistance < m_dBottomSecOff)
                            nOuterBoltsNumber++;
                        else break;
                    }
            }
            else
            {
                // The haunch count scans the whole pattern from the bottom without stopping. It
                // counts every cumulative distance strictly between m_dBottomSecOff and
                // m_dBottomSecOff + m_dHaunchHeight. With 100 and 200, the gaps above give 170 and
                // 270 inside the band, so the count is 2.
                for (int i = BoltPattern.IntermedDistRows.Length - 1; i >= 0; i--)
                {
                    dBoltDistance += BoltPattern.IntermedDistRows[i];
                    if (dBoltDistance < m_dBottomSecOff + m_dHaunchHeight && dBoltDistance > m_dBottomSecOff)
                        nOuterBoltsNumber++;
                }
            }
            return nOuterBoltsNumber;
        }

        /// <summary>
        /// Computes the index 1 left and right offsets used by CheckBolts. It first finds the plate
        /// overhang beyond the secondary beam on each side. Each overhang is then subtracted from
        /// the distance between the facing edges of the two beams, measured across the main beam.
        /// </summary>
        void getHorizontalOffsets(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0.0;
            dRightOffset = 0.0;
            double dWidth = m_SecBeamData.W;
            double dStandardEndPlWidth = 2 * (fillerData.nBoltsNumberPerSide - 1) * fillerData.dBoltsIntermDistance + fillerData.dBoltsHorDistance;
            // With a fixed width of 260 over a 200 beam, both overhangs are 30. A choice that
            // matches no case leaves both at 0.
            switch ((PlateWidthChoice)fillerData.nEndPlateWidthChoice)
            {
                case PlateWidthChoice.PLATE_WIDTH_STANDARD:

                    dLeftOffset = fillerData.dEndPlateProjLeft;
                    dRightOffset = fillerData.dEndPlateProjRight;
                    break;
                case PlateWidthChoice.PLATE_WIDTH_FIXED:
                    double dSecProfWidth = m_SecBeamData.W;
                    dLeftOffset = (fillerData.dEndPlateWidth - dSecProfWidth) / 2;
                    dRightOffset = dLeftOffset;
                    break;
                case PlateWidthChoice.PLATE_WIDTH_AT_COLUMN_LEFT:
                    dLeftOffset = (dStandardEndPlWidth / 2) + fillerData.dEndPlateProjLeft - (dWidth / 2);
                    dRightOffset = (dStandardEndPlWidth / 2) + fillerData.dEndPlateProjRight - (dWidth / 2);
                    break;
            }

            IBeam mainBeam;
            IBeam secBeam;
            mainBeam = m_joint.InputObjects[0] as IBeam;
            secBeam = m_joint.InputObjects[1] as IBeam;

            // The widths fall back to the profile W values if the intersections below find no
            // points or an exception is thrown.
            double a = m_MainBeamData.W;
            double b = m_SecBeamData.W;
            IVector3d XAxisp = new DSCGEOMCOMLib.Vector3dClass();
            IVector3d YAxisp = new DSCGEOMCOMLib.Vector3dClass();
            IVector3d ZAxisp = new DSCGEOMCOMLib.Vector3dClass();
            ICS3d mainCS;
            GetMainBeamDirection(out mainCS);
            XAxisp = mainCS.XAxis;
            YAxisp = mainCS.YAxis;
            ZAxisp = mainCS.ZAxis;

            double dNormalDist = 0;
            // Each beam's simplified physical body is intersected with a line through its mid
            // origin along ZAxisp. The hits are sorted along ZAxisp, and the distance between the
            // first and last hit gives that beam's width along Z: a for the main beam, b for the
            // secondary. p1 and p2 are the first hits.
            try
            {
                IAstModeler orgModeler = mainBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
                IAstModeler mainSecModeler = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);

                ILine3d line = new DSCGEOMCOMLib.Line3dClass();
                line.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, ZAxisp);
                IPoint3dArray pts2 = orgModeler.intersectWithLine(line);
                if (pts2.Count > 0) // security
                {
                    JointDesignUtils.Utils.SortPoints(ref pts2, ZAxisp);
                    IPoint3d p1 = pts2[0];

                    a = p1.DistanceTo(pts2[pts2.Count - 1]);

                    line.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, ZAxisp);
                    pts2 = mainSecModeler.intersectWithLine(line);
                    if (pts2.Count > 0) // security
                    {
                        JointDesignUtils.Utils.SortPoints(ref pts2, ZAxisp);
                        IPoint3d p2 = pts2[0];
                        b = p2.DistanceTo(pts2[pts2.Count - 1]);

                        IPlane planeNormalRef = new DSCGEOMCOMLib.planeClass();
                        planeNormalRef.CreateFromPointAndNormal(p1, YAxisp);

                        // p2 is moved along the secondary beam axis into the plane through p1
                        // normal to YAxisp, then along XAxisp into the plane through p1 normal to
                        // XAxisp. The remaining p1 to p2 distance is therefore the offset between
                        // the two first edges.
                        p2.Project(planeNormalRef, secBeam.PhysicalCSMid.XAxis);

                        planeNormalRef.CreateFromPointAndNormal(p1, XAxisp);
                        p2.Project(planeNormalRef, XAxisp);

                        dNormalDist = p1.DistanceTo(p2);
                        // DistanceTo gives an unsigned value. It is negated when getHighestPt
                        // along ZAxisp returns a point equal to p2 in all three coordinates.
                        IPoint3d pTempLeft;
                        JointDesignUtils.Utils.getHighestPt(p1, p2, ZAxisp, out pTempLeft);
                        if (JointDesignUtils.Utils.Equals(pTempLeft.x, p2.x) && JointDesignUtils.Utils.Equals(pTempLeft.y, p2.y) && JointDesignUtils.Utils.Equals(pTempLeft.z, p2.z))
                        {
                            // We have to switch sign
                            dNormalDist = -dNormalDist;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // If any exception occurs in the geometry path, the mid origins are shifted by
                // half of a and b along the normalized ZAxisp. They are then projected using the
                // main beam's own axes, and the same sign rule is applied to dNormalDist.
                IPoint3d p1 = mainBeam.PhysicalCSMid.Origin;
                IVector3d axisV = new DSCGEOMCOMLib.Vector3dClass();
                axisV.setFrom(ZAxisp);
                axisV.Normalize();
                axisV.Multiply(a / 2);
                p1.Add(axisV);
                IPoint3d p2 = secBeam.PhysicalCSMid.Origin;
                // axisV already has length a/2 at this point, so it is normalized again before
                // being scaled to b/2.
                axisV.Normalize();
                axisV.Multiply(b / 2);
                p2.Add(axisV);

                IPlane planeNormalRef = new DSCGEOMCOMLib.planeClass();
                planeNormalRef.CreateFromPointAndNormal(p1, mainBeam.PhysicalCSMid.ZAxis);

                p2.Project(planeNormalRef, secBeam.PhysicalCSMid.XAxis);

                planeNormalRef.CreateFromPointAndNormal(p1, mainBeam.PhysicalCSMid.XAxis);
                p2.orthoProject(planeNormalRef);

                dNormalDist = p1.DistanceTo(p2);
                IPoint3d pTempLeft;
                JointDesignUtils.Utils.getHighestPt(p1, p2, ZAxisp, out pTempLeft);
                if (JointDesignUtils.Utils.Equals(pTempLeft.x, p2.x) && JointDesignUtils.Utils.Equals(pTempLeft.y, p2.y) && JointDesignUtils.Utils.Equals(pTempLeft.z, p2.z))
                {
                    // We have to switch sign
                    dNormalDist = -dNormalDist;
                }
            }

            // This is the main beam width remaining beyond the far edge of the secondary beam.
            // Example: a 300, b 200 and dNormalDist 50 leave 50, and with overhangs of 30 both
            // offsets become 20.
            double dNewThirdDist = a - dNormalDist - b;

            dLeftOffset = dNormalDist - dLeftOffset;
            dRightOffset = dNewThirdDist - dRightOffset;
        }


        /// <summary>
        /// Builds a frame at the main beam's mid origin. X is the main beam axis, Y runs from the
        /// second cut point of the secondary beam on the main beam to the first, and Z is Y × X.
        /// The vectors are not normalized here.
        /// </summary>
        void GetMainBeamDirection(out ICS3d mainCS)
        {
            // XAxis is axis of main beam
            // YAxis is axis parallel to flanges
            // ZAxis is axis parallel to webs
            IBeam mainBeam = (m_joint.InputObjects[0] as IBeam);
            IBeam secBeam = (m_joint.InputObjects[1] as IBeam);

            ICS3d out_CS = new DSCGEOMCOMLib.CS3dClass();
            eBeamEnd outPA = eBeamEnd.BE_NONE;
            secBeam.getCutOuterCS(true, mainBeam, -1, ref out_CS, ref outPA, true);
            IPoint3d outPoint1 = out_CS.Origin;
            // The first origin is read before out_CS is reused for the second cut.
            secBeam.getCutOuterCS(false, mainBeam, -1, ref out_CS, ref outPA, true);
            IPoint3d outPoint2 = out_CS.Origin;
            IVector3d axis1 = mainBeam.PhysicalCSMid.XAxis;
            IVector3d axis2 = outPoint1.Subtract(outPoint2);
            IVector3d axis3 = axis2.CrossProduct(axis1);
            mainCS = new DSCGEOMCOMLib.CS3dClass();
            mainCS.Origin = mainBeam.PhysicalCSMid.Origin;
            mainCS.XAxis = axis1;
            mainCS.YAxis = axis2;
            mainCS.ZAxis = axis3;
        }
    }
}
