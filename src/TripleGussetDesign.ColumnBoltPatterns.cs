/*
 * Lays out the rectangular bolt pattern where a triple-gusset joint meets its column, for either
 * an end-plate or a bolted gusset connection, and uses the same geometry to resolve the three
 * incoming beam forces into actions at the column. Each method first fills the row gaps
 * (IntermedDistRows) and column gaps (IntermedDistCols) of a new RectangularBoltPattern from
 * JointFillerData and the gusset length. It then sizes the two hole sets from the bolt diameter
 * and the default hole tolerance, and builds projection planes from the joint's input beams. Lever
 * arms and angles measured in those planes turn the per-case forces m_dfN1..m_dfN3 into m_dfNc,
 * m_dfVc and m_dfMc, and may clear m_bIsEccentric. The force arrays, case-name arrays,
 * m_ProfilesData and m_dGussetLengthAtColumn must be filled before either method runs.
 */
using System;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EC3JointDesign
{
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        #region Bolt Connection Calculations Method

        /// <summary>
        /// This method is used to identify bolt pattern for End Plate Connection in Triple Gusset Joint design.
        /// </summary>
        /// <param name="fillerData">JointFillerData</param>
        /// <param name="ptExteriorGusset1">IPoint3d</param>
        /// <param name="ptExteriorGusset2">IPoint3d</param>
        /// <param name="BoltPattern">RectangularBoltPattern</param>
        /// <param name="dLeftOffset">double</param>
        /// <param name="dRightOffset">double</param>
        private void getBoltPatternOnColumn_EndPlateConnection(JointFillerData fillerData, IPoint3d ptExteriorGusset1, IPoint3d ptExteriorGusset2, out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            //With User-Defined BoltPattern option on bolted connection type, 
            //set all parameters manually on related command
            dLeftOffset = 0;
            dRightOffset = 0;
            // The code below writes row gaps at indexes 0 through nNumberOfBolts and column gaps
            // at 0 to 2, which is one gap before each bolt line plus a closing edge gap. With no
            // bolts the pattern is returned as allocated, with zero offsets.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameter, 2);  //2 holes per section
            if (fillerData.nNumberOfBolts == 0)  //ie. command Bolt Parameters has not been set Yet: see Fillet Weld case
                return;

            // BoltZone is the length along the column that the row gaps must add up to.
            // nHeightLayoutPg9 picks it: 0 is the gusset length at the column, 1 a user height, 2
            // the gusset length widened by two offsets, and any other value the bolts' own extent
            // from two edge distances and the spacings.
            double BoltZone = 0;

            if (fillerData.nHeightLayoutPg9 == 0)
                BoltZone = m_dGussetLengthAtColumn;
            else if (fillerData.nHeightLayoutPg9 == 1)
                BoltZone = fillerData.dHeightPg9;
            else if (fillerData.nHeightLayoutPg9 == 2)
                BoltZone = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            else
                BoltZone = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;

            // Running distance from the start of BoltZone to the last bolt row, used to derive the
            // closing gap.
            double dSumY = 0;


            // For layouts 0 to 2 the bolt group is centred in BoltZone and shifted by dOffset2.
            // For example, BoltZone 300, 3 bolts, spacing 80 and dOffset2 10 give a first gap of
            // (300 - 160) / 2 - 10 = 60.
            if (fillerData.nHeightLayoutPg9 != 3)
            {
                double dEqDist = (BoltZone - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2;
                dSumY += dEqDist - fillerData.dOffset2;
                BoltPattern.IntermedDistRows[0] = dEqDist - fillerData.dOffset2;
            }
            else
            {
                dSumY += fillerData.dEdgeDistance3;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
            }
            for (int nC = 1; nC < fillerData.nNumberOfBolts; nC++)
            {
                dSumY += fillerData.dIntermediateDistance;
                BoltPattern.IntermedDistRows[nC] = fillerData.dIntermediateDistance;
            }

            // The closing gap takes whatever is left, so all row gaps sum to BoltZone exactly. In
            // the example above it is 300 - (60 + 160) = 80.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = BoltZone - dSumY;


            // Spanish profiles have no gauge parameter.

            bool bIsMainBeamRotated = false;
            // dUsedHeight is the centre beam's profile width, or its height when
            // Utils.isMainBeamRotated reports it rotated against the left beam. The column gaps
            // are laid across this dimension.
            double dUsedHeight = 0;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainBeamRotated, true);
            if (!bIsMainBeamRotated)
                dUsedHeight = m_ProfilesData[0].W;
            else
                dUsedHeight = m_ProfilesData[0].H;
            double dGaugeUsed = 0;



            // The spacing between the two bolt columns comes from the profile's gauge lines only
            // when nBoltsOnGaugeLine is 1 and the centre beam is not a Spanish profile. Otherwise
            // the user value dGauge is used.
            if ((fillerData.nBoltsOnGaugeLine == 1) && (!((IBeam)m_joint.InputObjects[0]).IsKindOf(eClassType.eClassSpanishProfile)))
            {
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dGaugeUsed, false);
            }
            else
                dGaugeUsed = fillerData.dGauge;


            // Each width layout fills the three column gaps (edge, gauge, edge) and the left and
            // right offsets measured against dUsedHeight. Layout 0 makes the gaps sum to
            // dUsedHeight with the gauge centred and shifted by dOffset1; for example, width 200,
            // gauge 100 and dOffset1 10 give 60, 100, 40.
            if (fillerData.nWidthLayoutPg9 == 0)     //equally spaced on column
            {
                dLeftOffset = 0;
                dRightOffset = 0;
                BoltPattern.IntermedDistCols[0] = ((dUsedHeight - dGaugeUsed) / 2) + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dGaugeUsed;
                BoltPattern.IntermedDistCols[2] = ((dUsedHeight - dGaugeUsed) / 2) - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 1)      //define by user in Width parameter
            {
                // Width dWidthPg9 extends equally past both sides of dUsedHeight, and the gauge is
                // centred in the full width. For example, 240 on 200 gives offsets of 20 each and
                // gaps of 70, 100, 70 before dOffset1.
                dLeftOffset = (fillerData.dWidthPg9 - dUsedHeight) / 2;
                dRightOffset = dLeftOffset;
                BoltPattern.IntermedDistCols[0] = ((fillerData.dWidthPg9 - dGaugeUsed) / 2) + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dGaugeUsed;
                BoltPattern.IntermedDistCols[2] = ((fillerData.dWidthPg9 - dGaugeUsed) / 2) - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 2)  //overhang defined by user on bolt command
            {
                // The width is narrowed by the two user offsets, so both side offsets are
                // negative. nBoltLayout 1 centres the gauge in the narrowed width. Any other value
                // keeps the gauge centred on dUsedHeight and takes the offsets off the outer gaps,
                // which still sum to dTotalWidth.
                double dTotalWidth = dUsedHeight - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
                dLeftOffset = - fillerData.dWidthOffset1Pg9;
                dRightOffset = - fillerData.dWidthOffset2Pg9;
                if (fillerData.nBoltLayout == 1)  //bolts are in support's wide
                {
                    BoltPattern.IntermedDistCols[0] = ((dTotalWidth - dGaugeUsed) / 2) + fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dGaugeUsed;
                    BoltPattern.IntermedDistCols[2] = ((dTotalWidth - dGaugeUsed) / 2) - fillerData.dOffset1;
                }
                else //bolts are not in support's wide
                {
                    BoltPattern.IntermedDistCols[0] = ((dUsedHeight - dGaugeUsed) / 2) - fillerData.dWidthOffset1Pg9 - fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dGaugeUsed;
                    BoltPattern.IntermedDistCols[2] = ((dUsedHeight - dGaugeUsed) / 2) - fillerData.dWidthOffset2Pg9 + fillerData.dOffset1;
                }

            }
            else //case 3 //Gauge group edge distances defined by user in bolt command
            {
                // The user's edge distances fix the outer gaps directly, so each offset is that
                // edge minus the edge a centred gauge would have. For example, dUsedHeight 200,
                // gauge 100 and edges 60 and 40 give offsets of 10 and -10.
                double dTotalWidth = dGaugeUsed + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = fillerData.dEdgeDistance1 - (dUsedHeight - dGaugeUsed) / 2;
                dRightOffset = fillerData.dEdgeDistance2 - (dUsedHeight - dGaugeUsed) / 2;
                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
                BoltPattern.IntermedDistCols[1] = dGaugeUsed;
                BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;

            }

            // Every hole size below is the bolt diameter plus this default hole tolerance read
            // from ASDefaultsProvider.
            double dHoleTollerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            // The pattern holds two hole sets. nSlottedParts chooses which are slotted: 1 slots
            // set 1, 2 slots set 0, 3 slots both, and any other value neither.
            for (int i = 0; i < 2; i++)
            {
                if (((i == 0) && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
                    ((i == 1) && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)))//slotted hole
                {
                    // nSlotDirection 0 stretches the slot horizontally to dSlotLength with
                    // dSlotOffset along it, and any other value does the same vertically. The
                    // dimension across the slot stays the normal hole size.
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTollerance;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTollerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else //normal hole
                {
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTollerance;
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTollerance;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }
            IPlane plX = new DSCGEOMCOMLib.planeClass() as IPlane;
            IPlane plY = new DSCGEOMCOMLib.planeClass() as IPlane;
            // Input objects are read by position: index 0 is the centre beam, 1 the left beam,
            // Count / 2 the right beam and the last one the column. The force sums below pair them
            // with m_dfN1, m_dfN2 and m_dfN3 in that order.
            IBeam BeamCenter = (IBeam)m_joint.InputObjects[0];
            IBeam BeamLeft = (IBeam)m_joint.InputObjects[1];
            IBeam BeamRight = (IBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2];
            IBeam BeamCol = (IBeam)m_joint.InputObjects[(m_joint.InputObjects.Count) - 1];
            IVector3d vzLeftBeam = BeamLeft.PhysicalCSMid.XAxis;
            IVector3d vzInnerBeam = BeamRight.PhysicalCSMid.XAxis;
            IVector3d VzCol = BeamCol.PhysicalCSMid.XAxis;
            ICS3d csOuter = null;
            eBeamEnd eBeamEnd = new eBeamEnd();
            // The Z axis of the left beam's outer cut against the centre beam is used as one plane
            // normal. The cross product of the left and centre beam axes gives the gusset-plane
            // normal, and both are reused for every projection below.
            BeamLeft.getCutOuterCS(true, BeamCenter, -1, ref csOuter, ref eBeamEnd, true);
            IVector3d vxOutSupport = csOuter.ZAxis;
            IVector3d vxGusset = vzLeftBeam.CrossProduct(BeamCenter.PhysicalCSMid.XAxis);
            IVector3d vyGusset = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptNewBeamLeft = BeamLeft.PhysicalCSMid.Origin;
            IPoint3d ptNewBeamCol = BeamCol.PhysicalCSMid.Origin;
            plX.CreateFromPointAndNormal(ptNewBeamLeft, vxOutSupport);
            plY.CreateFromPointAndNormal(ptNewBeamLeft, vxGusset);
            ptNewBeamCol.Project(plX, BeamCol.PhysicalCSMid.XAxis);
            ptNewBeamCol.orthoProject(plY);
            ptNewBeamLeft.Subtract(ptNewBeamCol);

            //This point, located on center of exterior gusset line, will be needed below to calculate level arm of the force wtr beam axis
            double dHalfLengthGuss = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
            // The force reference point is reached by walking from ptExteriorGusset1 toward
            // ptExteriorGusset2 by the first row gap plus the value
            // getWeightCenterCoordinateOnOneDir returns for the row gaps. It therefore depends on
            // the row layout filled above.
            IPoint3d ptExtGullinecenter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            vyGusset = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptExtGullinecenter.setFrom(ptExteriorGusset1);
            vyGusset.Normalize();
            vyGusset.Multiply(dHalfLengthGuss + BoltPattern.IntermedDistRows[0]);
            ptExtGullinecenter.Add(vyGusset);
            //Crossed product of these x axis gives the direction where the moment due to the Normal of each inner beam will be calculated
            IPoint3d ptBeamXLeft = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptBeamXRight = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptBeamXCol = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptBeamXLeft.setFrom(BeamLeft.PhysicalCSMid.Origin);
            ptBeamXRight.setFrom(BeamRight.PhysicalCSMid.Origin);
            ptBeamXCol.setFrom(BeamCol.PhysicalCSMid.Origin);
            // Elements project points from inner beams on exterior gusset corner plane / and their intersection with interior gusset line to be able calculate lever arms of the forces...
            bool IsMainBeamRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated(BeamCenter, BeamLeft, out IsMainBeamRotated, true);
            // The plane that beam axes are intersected with passes through ptExteriorGusset1, or
            // through the centre beam origin when that beam is rotated. Its normal is the
            // cut-plane axis in both cases.
            if (!IsMainBeamRotated)
                plX.CreateFromPointAndNormal(ptExteriorGusset1, vxOutSupport);
            else
                plX.CreateFromPointAndNormal(BeamCenter.PhysicalCSMid.Origin, vxOutSupport);
            plY.CreateFromPointAndNormal(BeamCenter.PhysicalCSMid.Origin, vxGusset);
            // Each beam origin is slid along its own axis onto plX, giving where the beam line
            // crosses that plane. That point and the reference point are then dropped onto the
            // gusset plane plY, so every lever arm is measured within plY.
            ptBeamXLeft.Project(plX, BeamLeft.PhysicalCSMid.XAxis);
            ptBeamXRight.Project(plX, BeamRight.PhysicalCSMid.XAxis);
            ptBeamXCol.Project(plX, BeamCol.PhysicalCSMid.XAxis);
            ptExtGullinecenter.orthoProject(plX);
            ptExtGullinecenter.orthoProject(plY);
            ptBeamXLeft.orthoProject(plY);
            ptBeamXRight.orthoProject(plY);
            ptBeamXCol.orthoProject(plY);
            //   this is the moment arm: the intersection point of beams with this plane is projected on the interior plane
            //   so that the length to the center of the gusset (&forces position) can be found
            double dLeverArmL = ptExtGullinecenter.DistanceTo(ptBeamXLeft);
            double dLeverArmR = ptExtGullinecenter.DistanceTo(ptBeamXRight);
            double dLeverArmCol = ptExtGullinecenter.DistanceTo(ptBeamXCol);
            // Perpendicular drops of the beam origins onto plY give each beam's base point. The
            // vector from there to the crossing point is the beam's direction in the gusset plane,
            // which is compared with the centre beam axis below.
            IPoint3d ptBeamLy = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptBeamRy = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptBeamCoy = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptBeamLy.setFrom(BeamLeft.PhysicalCSMid.Origin);
            ptBeamRy.setFrom(BeamRight.PhysicalCSMid.Origin);
            ptBeamCoy.setFrom(BeamCol.PhysicalCSMid.Origin);
            ptBeamLy.orthoProject(plY);
            ptBeamRy.orthoProject(plY);
            ptBeamCoy.orthoProject(plY);
            //Angle with the main beam,to calculate internal actions in the beam axis: NBEAM=NYfOPERATE*sin(a)+NZ*cos(a)...
            double dAngleXBeamL = BeamCenter.PhysicalCSMid.XAxis.GetAngle(ptBeamXLeft.Subtract(ptBeamLy));
            double dAngleXBeamR = BeamCenter.PhysicalCSMid.XAxis.GetAngle(ptBeamXRight.Subtract(ptBeamRy));
            double dAngleXBeamCol = BeamCenter.PhysicalCSMid.XAxis.GetAngle(ptBeamXCol.Subtract(ptBeamCoy));
            // A beam whose in-plane direction makes more than a right angle with the centre beam
            // axis gets sign -1, which reverses its moment contribution. An angle of exactly 90
            // degrees keeps +1.
            int ISignAngleL = 0;
            int ISignAngleR = 0;
            int ISignAngleCol = 0;
            ///-to take into account the sign of the result  assume that it moves in the gauge direction...////
            if (dAngleXBeamL > (Math.PI / 2.0))
                ISignAngleL = -1;
            else
                ISignAngleL = 1;
            if (dAngleXBeamR > (Math.PI / 2.0))
                ISignAngleR = -1;
            else
                ISignAngleR = 1;
            if (dAngleXBeamCol > (Math.PI / 2.0))
                ISignAngleCol = -1;
            else
                ISignAngleCol = 1;

            // Only as many load cases as the shortest of the three case-name arrays are combined.
            // m_dfN1..m_dfN3 and the output arrays m_dfNc, m_dfVc and m_dfMc must have at least
            // that many entries.
            int nLen = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            for (int nC = 0; nC < nLen; nC++)
            {
                // Per case, each beam force is split by its angle a into a sin(a) part, summed
                // into m_dfNc, and a cos(a) part, summed into m_dfVc. m_dfMc sums the sin parts
                // times their signed lever arms divided by 1000. For example, N1 = 100 at 90
                // degrees with a lever arm of 50 adds 100 to Nc, 0 to Vc and 5 to Mc.
                m_dfNc[nC] = (m_dfN1[nC] * Math.Sin(dAngleXBeamL)) + (m_dfN2[nC] * Math.Sin(dAngleXBeamR)) + (m_dfN3[nC] * Math.Sin(dAngleXBeamCol));
                m_dfVc[nC] = (m_dfN1[nC] * Math.Cos(dAngleXBeamL)) + (m_dfN2[nC] * Math.Cos(dAngleXBeamR)) + (m_dfN3[nC] * Math.Cos(dAngleXBeamCol));
                m_dfMc[nC] = (ISignAngleL * m_dfN1[nC] * Math.Sin(dAngleXBeamL) * dLeverArmL / 1000) + (ISignAngleR * m_dfN2[nC] * Math.Sin(dAngleXBeamR) * dLeverArmR / 1000) + (ISignAngleCol * m_dfN3[nC] * Math.Sin(dAngleXBeamCol) * dLeverArmCol / 1000);
            }
            // m_bIsEccentric is only ever cleared here, never set. It keeps its earlier value
            // unless Utils.Equals finds one of the lever arms equal to zero.
            if (Utils.Equals(dLeverArmL, 0.0) || Utils.Equals(dLeverArmR, 0.0) || Utils.Equals(dLeverArmCol, 0.0))//this check if bolts are centered on gusset;
                m_bIsEccentric = false;

        }


        /// <summary>
        /// This method is used to identify bolt pattern for Bolted Connection in Triple Gusset Joint design.
        /// </summary>
        /// <param name="fillerData">JointFillerData</param>
        /// <param name="ptExteriorGusset1">IPoint3d</param>
        /// <param name="ptExteriorGusset2">IPoint3d</param>
        /// <param name="BoltPattern">RectangularBoltPattern</param>
        /// <param name="dLeftOffset">double</param>
        /// <param name="dRightOffset">double</param>
        private void getBoltPatternOnColumn_BoltedConnection(JointFillerData fillerData, IPoint3d ptExteriorGusset1, IPoint3d ptExteriorGusset2, out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            //With User-Defined BoltPattern option on Knee bolted connection type, 
            //Set all parameters manually on related command
            dLeftOffset = 0;
            dRightOffset = 0;

            // This pattern, with no rows or columns, is what the caller receives, together with
            // zero offsets, whenever nBGConnectionType is below 2.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);  // just allocate. BoltPattern members are not yet computed...
            // empty bolt pattern if not bolted connection
            if (fillerData.nBGConnectionType < 2)
            {
                return;
            }

            // Rows count the bolts of both groups along the gusset. Columns count nNoBoltsAcross,
            // doubled when nCreateBoltsInside is 1 so that a set of lines sits on each side. The
            // gap arrays below are filled with one entry more than the rows or columns.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along, fillerData.nCreateBoltsInside == 1 ? (2 * fillerData.nNoBoltsAcross) : fillerData.nNoBoltsAcross, fillerData.dBGDiameter, 2); // two holes per section

            // The same positional order of input objects is used as in the end-plate method:
            // centre, left, middle index for right, and last for column.
            IBeam beamCenter = (IBeam)m_joint.InputObjects[0];
            IBeam beamLeft = (IBeam)m_joint.InputObjects[1];
            IBeam beamRight = (IBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2];
            IBeam beamCol = (IBeam)m_joint.InputObjects[(m_joint.InputObjects.Count) - 1];

            IVector3d vzLeftBeam = beamLeft.PhysicalCSMid.XAxis;
            IVector3d vzInnerBeam = beamRight.PhysicalCSMid.XAxis;
            IVector3d VzCol = beamCol.PhysicalCSMid.XAxis;

            ICS3d csOuter = null;
            eBeamEnd eBeamEnd = new eBeamEnd();
            beamLeft.getCutOuterCS(true, beamCenter, -1, ref csOuter, ref eBeamEnd, true);
            IVector3d vxGussetCenter = csOuter.ZAxis;



            // The left beam and column axes are intersected with the plane through the centre beam
            // origin, normal to the cut-plane axis. The results are flattened onto the gusset
            // plane and onto the cut plane through ptExteriorGusset1, and their midpoint is the
            // reference for the centred row layout.
            IPoint3d ptCgToGussetCenterLeft = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptCgToGussetCenterR = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptCgToGussetCenterLeft.setFrom(beamLeft.PhysicalCSMid.Origin);
            ptCgToGussetCenterR.setFrom(beamCol.PhysicalCSMid.Origin);
            IVector3d vyGussetCenter = vzLeftBeam.CrossProduct(beamCenter.PhysicalCSMid.XAxis);

            IPlane plPrjPlaneX = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane plPrjPlaneY = (IPlane)new DSCGEOMCOMLib.planeClass();

            plPrjPlaneX.CreateFromPointAndNormal(beamCenter.PhysicalCSMid.Origin, vxGussetCenter);
            plPrjPlaneY.CreateFromPointAndNormal(ptExteriorGusset1, vyGussetCenter);
            ptCgToGussetCenterLeft.Project(plPrjPlaneX, beamLeft.PhysicalCSMid.XAxis);
            ptCgToGussetCenterR.Project(plPrjPlaneX, beamCol.PhysicalCSMid.XAxis);
            ptCgToGussetCenterLeft.orthoProject(plPrjPlaneY);
            ptCgToGussetCenterR.orthoProject(plPrjPlaneY);
            plPrjPlaneY.CreateFromPointAndNormal(ptExteriorGusset1, vxGussetCenter);
            ptCgToGussetCenterLeft.orthoProject(plPrjPlaneY);
            ptCgToGussetCenterR.orthoProject(plPrjPlaneY);

            IPoint3d ptMiddle = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            Utils.getMiddlePoint(ptCgToGussetCenterLeft, ptCgToGussetCenterR, out ptMiddle);
            // These two distances split the exterior gusset line into its lengths on either side
            // of the midpoint.
            double dDistToExtGlineLeft = ptMiddle.DistanceTo(ptExteriorGusset1);
            double dDistToExtGlineRight = ptMiddle.DistanceTo(ptExteriorGusset2);

            //Define the Bolt Pattern and its holes- for this check if the bolts are declared on all the gusset or just side by side beams..
            if (fillerData.nBoltsPositionAlong == 1)
            {
                // Rows are laid from the gusset edge: edge distance, group 1 spacings, gap between
                // groups, group 2 spacings, then what is left of m_dGussetLengthAtColumn. For
                // example, 2 + 2 bolts, edge 40, spacings 60, gap 100 and length 400 give 40, 60,
                // 100, 60, 140. j is the index of the last gap written.
                double dDistAlignedBeams = fillerData.dDistGussetBoltAlong;
                int j = 0;
                BoltPattern.IntermedDistRows[0] = fillerData.dDistGussetBoltAlong;
                for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
                    dDistAlignedBeams += fillerData.dDist4Gr1;
                    j += 1;
                }
                if (fillerData.nBoltsInGroup1Along > 0)
                {
                    BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
                    dDistAlignedBeams += fillerData.dDistBtwGroups;
                    j += 1;
                }
                else
                {
                    // With no group 1 bolts the first gap is dDistGussetBoltAlong + dDistBtwGroups
                    // - dDist4Gr1. j stays 0, so the group 2 spacings fill from index 1.
                    BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups - fillerData.dDist4Gr1 + fillerData.dDistGussetBoltAlong;
                    dDistAlignedBeams = BoltPattern.IntermedDistRows[0];
                }
                for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
                {
                    j += 1;
                    BoltPattern.IntermedDistRows[j] = fillerData.dDist4Gr2;
                    dDistAlignedBeams += fillerData.dDist4Gr2;
                }
                j += 1;
                BoltPattern.IntermedDistRows[j] = m_dGussetLengthAtColumn - dDistAlignedBeams;
            }
            else
            {
                // The two groups straddle the midpoint, each starting half of dDistBtwGroups from
                // it, and dDistfromGIgroup1 and 2 are the distances from the midpoint to each
                // group's outermost bolt. For example, 200 left, 250 right, gap 100 and two bolts
                // per group at 60 give 90, 60, 100, 60, 140, summing to 450.
                int j = 0;
                double dDistfromGIgroup1 = fillerData.dDistBtwGroups / 2 + (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
                double dDistfromGIgroup2 = fillerData.dDistBtwGroups / 2 + (fillerData.nBoltsInGroup2Along - 1) * fillerData.dDist4Gr2;
                if (fillerData.nBoltsInGroup1Along > 0)
                {
                    BoltPattern.IntermedDistRows[0] = dDistToExtGlineLeft - dDistfromGIgroup1;
                    for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                    {
                        BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
                        j += 1;
                    }

                    if (fillerData.nBoltsInGroup2Along > 0)
                    {
                        BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
                        j += 1;
                        for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
                        {
                            j += 1;
                            BoltPattern.IntermedDistRows[j] = fillerData.dDist4Gr2;
                        }
                    }
                    j += 1;
                    // The closing gap runs from the outermost bolt to ptExteriorGusset2, so the
                    // row gaps sum to the two midpoint distances together.
                    BoltPattern.IntermedDistRows[j] = dDistToExtGlineRight - dDistfromGIgroup2;

                }

                else
                {
                    // With no group 1 bolts the first group 2 bolt sits half the group gap past
                    // the midpoint. The closing gap is what remains of m_dGussetLengthAtColumn.
                    BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups / 2 + dDistToExtGlineLeft;
                    double dDistfromExtGline = BoltPattern.IntermedDistRows[0];
                    for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
                    {
                        j += 1;
                        BoltPattern.IntermedDistRows[j] = fillerData.dDist4Gr2;
                        dDistfromExtGline += fillerData.dDist4Gr2;
                    }
                    j += 1;
                    BoltPattern.IntermedDistRows[j] = m_dGussetLengthAtColumn - dDistfromExtGline;

                }

            }


            IVector3d vyMainBeam = beamCenter.PhysicalCSMid.YAxis;
            IVector3d vzMainBeam = beamCenter.PhysicalCSMid.ZAxis;
            IVector3d vyExternalSupport = beamLeft.PhysicalCSMid.YAxis;
            IVector3d vzExternalSupport = beamLeft.PhysicalCSMid.ZAxis;


            // The centre beam's profile height is used when its Y axis is parallel to the left
            // beam's Y or Z axis, and its width otherwise. The column gaps are laid across this
            // dimension.
            double dHeightUsed;
            bool ParallelRight = vyMainBeam.IsParallelWith(vyExternalSupport);
            bool ParallelRightS = vyMainBeam.IsParallelWith(vzExternalSupport);
            if ((ParallelRight == true) || (ParallelRightS == true))
                dHeightUsed = m_ProfilesData[0].H;
            else
                dHeightUsed = m_ProfilesData[0].W;


            if (fillerData.nCreateBoltsInside == 1)   //bolts in both sides
            {
                // dDistBetweenLines spans from the outermost line on one side to that on the
                // other, and the rest of dHeightUsed is split equally as edge gaps. For example,
                // height 300, dTrusquinage 50, 2 bolts across at 40 and dDistGussetBoltAcross 10
                // give 70, 40, 100, 40, 60.
                double dDistBetweenLines = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                double dDistBetweenLinesDividedBy2 = (dHeightUsed - dDistBetweenLines) / 2;
                // The extra dDistGussetBoltAcross added to the first gap is matched by this
                // negative left offset.
                dLeftOffset = -1 * fillerData.dDistGussetBoltAcross;
                int j = 0;
                BoltPattern.IntermedDistCols[0] = dDistBetweenLinesDividedBy2 + fillerData.dDistGussetBoltAcross;
                for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
                {
                    // The index expression j += 1 advances j before writing, so the gaps go to
                    // consecutive slots after 0.
                    BoltPattern.IntermedDistCols[j += 1] = fillerData.dDistBtwBoltsAcross;
                }

                BoltPattern.IntermedDistCols[j += 1] = 2 * fillerData.dTrusquinage;
                for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
                {
                    BoltPattern.IntermedDistCols[j += 1] = fillerData.dDistBtwBoltsAcross;
                }

                BoltPattern.IntermedDistCols[j += 1] = dDistBetweenLinesDividedBy2;
            }
            else
            {
                // With one side only, the first gap is dTrusquinage plus dDistGussetBoltAcross and
                // the closing gap reuses the two-sided edge value. For example, height 300,
                // dTrusquinage 50, 2 bolts at 40 and 10 across give 60, 40, 60.
                double dDistBetweenLines = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                double dDistBetweenLinesDividedBy2 = (dHeightUsed - dDistBetweenLines) / 2;

                // In the example above the left offset is 300 / 2 - 10 = 140. dRightOffset stays 0
                // throughout this method.
                dLeftOffset = dHeightUsed / 2 - fillerData.dDistGussetBoltAcross;
                int j = 0;
                BoltPattern.IntermedDistCols[0] = fillerData.dTrusquinage + fillerData.dDistGussetBoltAcross;
                for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
                {
                    BoltPattern.IntermedDistCols[j += 1] = fillerData.dDistBtwBoltsAcross;
                }


                BoltPattern.IntermedDistCols[j += 1] = dDistBetweenLinesDividedBy2;
            }

            // Both hole sets are plain round holes of the bolt diameter plus the default
            // tolerance, since this connection has no slotted option.
            double dHoleTollerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBGDiameter + dHoleTollerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBGDiameter + dHoleTollerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }

            #region Internal Forces calculation
            IVector3d vyWA = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptBeamOri = beamLeft.PhysicalCSMid.Origin;
            IPoint3d ptBeamOriAux = beamCol.PhysicalCSMid.Origin;

            plPrjPlaneX.CreateFromPointAndNormal(ptBeamOri, vxGussetCenter);
            plPrjPlaneY.CreateFromPointAndNormal(ptBeamOri, vyGussetCenter);
            ptBeamOriAux.Project(plPrjPlaneX, beamCol.PhysicalCSMid.XAxis);
            ptBeamOriAux.orthoProject(plPrjPlaneY);
            IVector3d vyBeam12 = ptBeamOri.Subtract(ptBeamOriAux);

            // The force reference point is found on the exterior gusset line from the row gaps
            // just filled, the same way as in the end-plate method.
            double dHalDthGussetAtCol = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
            IPoint3d ptByGbounds = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IVector3d vyGussetLine = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptByGbounds.setFrom(ptExteriorGusset1);
            vyGussetLine.Normalize();
            vyGussetLine.Multiply(dHalDthGussetAtCol + BoltPattern.IntermedDistRows[0]);
            ptByGbounds.Add(vyGussetLine);

            IPoint3d ptBeamPosOnXLeft = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptBeamPosOnXRight = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptBeamPosOnXCol = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptBeamPosOnXLeft.setFrom(beamLeft.PhysicalCSMid.Origin);
            ptBeamPosOnXRight.setFrom(beamRight.PhysicalCSMid.Origin);
            ptBeamPosOnXCol.setFrom(beamCol.PhysicalCSMid.Origin);

            bool IsMainBeamRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated(beamCenter, beamLeft, out IsMainBeamRotated, true);
            // The plane choice, projections, angles and signs below follow the end-plate method
            // step for step. The left beam, right beam and column are again paired with m_dfN1,
            // m_dfN2 and m_dfN3.
            if (!IsMainBeamRotated)
                plPrjPlaneX.CreateFromPointAndNormal(ptExteriorGusset1, vxGussetCenter);
            else
                plPrjPlaneX.CreateFromPointAndNormal(beamCenter.PhysicalCSMid.Origin, vxGussetCenter);
            plPrjPlaneY.CreateFromPointAndNormal(beamCenter.PhysicalCSMid.Origin, vyGussetCenter);
            ptBeamPosOnXLeft.Project(plPrjPlaneX, beamLeft.PhysicalCSMid.XAxis);
            ptBeamPosOnXRight.Project(plPrjPlaneX, beamRight.PhysicalCSMid.XAxis);
            ptBeamPosOnXCol.Project(plPrjPlaneX, beamCol.PhysicalCSMid.XAxis);
            ptByGbounds.orthoProject(plPrjPlaneX);
            ptByGbounds.orthoProject(plPrjPlaneY);
            ptBeamPosOnXLeft.orthoProject(plPrjPlaneY);
            ptBeamPosOnXRight.orthoProject(plPrjPlaneY);
            ptBeamPosOnXCol.orthoProject(plPrjPlaneY);

            // Lever arms are in-plane distances from the reference point to where each beam axis
            // crosses plPrjPlaneX.
            double dLeverArmL = ptByGbounds.DistanceTo(ptBeamPosOnXLeft);
            double dLeverArmR = ptByGbounds.DistanceTo(ptBeamPosOnXRight);
            double dLeverArmCol = ptByGbounds.DistanceTo(ptBeamPosOnXCol);

            IPoint3d ptExternalXOnY = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptInternalXOnY = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptColXOnY = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptExternalXOnY.setFrom(beamLeft.PhysicalCSMid.Origin);
            ptInternalXOnY.setFrom(beamRight.PhysicalCSMid.Origin);
            ptColXOnY.setFrom(beamCol.PhysicalCSMid.Origin);
            ptExternalXOnY.orthoProject(plPrjPlaneY);
            ptInternalXOnY.orthoProject(plPrjPlaneY);
            ptColXOnY.orthoProject(plPrjPlaneY);

            //Angle with the main beam,to calculation the internal actions in the beam axis: NBEAM=NYfOPERATE*sin(a)+NZ*cos(a)...
            double dAngleXBeamL = beamCenter.PhysicalCSMid.XAxis.GetAngle(ptBeamPosOnXLeft.Subtract(ptExternalXOnY));
            double dAngleXBeamR = beamCenter.PhysicalCSMid.XAxis.GetAngle(ptBeamPosOnXRight.Subtract(ptInternalXOnY));
            double dAngleXBeamCol = beamCenter.PhysicalCSMid.XAxis.GetAngle(ptBeamPosOnXCol.Subtract(ptColXOnY));

            int ISignAngleL = 0;
            int ISignAngleR = 0;
            int ISignAngleCol = 0;
            ///-to take into account the sign of the result  assume that it moves in the gauge direction...////
            if (dAngleXBeamL > (Math.PI / 2.0))
                ISignAngleL = -1;
            else
                ISignAngleL = 1;
            if (dAngleXBeamR > (Math.PI / 2.0))
                ISignAngleR = -1;
            else
                ISignAngleR = 1;
            if (dAngleXBeamCol > (Math.PI / 2.0))
                ISignAngleCol = -1;
            else
                ISignAngleCol = 1;

            // Per load case the combination matches the end-plate method: Nc from the sin parts,
            // Vc from the cos parts, and Mc from the signed sin parts times their lever arms
            // divided by 1000.
            int nLen = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            for (int nC = 0; nC < nLen; nC++)
            {
                m_dfNc[nC] = (m_dfN1[nC] * Math.Sin(dAngleXBeamL)) + (m_dfN2[nC] * Math.Sin(dAngleXBeamR)) + (m_dfN3[nC] * Math.Sin(dAngleXBeamCol));
                m_dfVc[nC] = (m_dfN1[nC] * Math.Cos(dAngleXBeamL)) + (m_dfN2[nC] * Math.Cos(dAngleXBeamR)) + (m_dfN3[nC] * Math.Cos(dAngleXBeamCol));
                m_dfMc[nC] = (ISignAngleL * m_dfN1[nC] * Math.Sin(dAngleXBeamL) * dLeverArmL / 1000) + (ISignAngleR * m_dfN2[nC] * Math.Sin(dAngleXBeamR) * dLeverArmR / 1000) + (ISignAngleCol * m_dfN3[nC] * Math.Sin(dAngleXBeamCol) * dLeverArmCol / 1000);
            }
            #endregion

            // As in the end-plate method, m_bIsEccentric is only cleared, when a lever arm is
            // zero, and is otherwise left as it was.
            if (Utils.Equals(dLeverArmL, 0.0) || Utils.Equals(dLeverArmR, 0.0) || Utils.Equals(dLeverArmCol, 0.0))//this check if we are in the case of an exact and aligned group of bolts on the gusset plate
                m_bIsEccentric = false;
        }

        #endregion
    }
}
