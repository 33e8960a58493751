/*
 * Builds the bolt pattern of a flange haunch end plate and derives the haunch, offset and
 * stiffener measures its checks use. getBoltPattern fills the column and row spacings that
 * getNumberOfOuterBolts and getMorrisStiffData then walk. computeHaunchDimensions4Check sets
 * m_dHaunchHeight, m_dHaunchLength and m_dHaunchFlange, which getHaunchStrengthCheckData,
 * getNumberOfOuterBolts on the haunch and getSlopedStiffData read, so it must run first. Geometry
 * is measured in m_ColumnCS, with m_ProfilesData[0] and [1] for the primary and secondary beams.
 */
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using System;
using JointDesignUtils;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Rows are the bolt lines of all four groups; columns are nBoltsNumberPerSide on each
            // of two sides.
            int nBoltLines = fillerData.nBoltsGroup1LinesNumber + fillerData.nBoltsGroup2LinesNumber +
                fillerData.nBoltsGroup3LinesNumber + fillerData.nBoltsGroup4LinesNumber;

            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nBoltLines, 2 * fillerData.nBoltsNumberPerSide,
                fillerData.dBoltsDiameter, 2);

            double dBeamWidth, dDistLeft, dDistRight;
            dBeamWidth = m_ProfilesData[1].W;
            // Width taken by the bolts is the inner spacings on both sides plus the gauge between
            // the halves: 2 bolts per side at 60 with a 100 gauge take 2 * 1 * 60 + 100 = 220.
            double dAvailWidth = 2 * (fillerData.nBoltsNumberPerSide - 1) * fillerData.dBoltsIntermDistance +
                fillerData.dBoltsHorDistance;

            dDistLeft = dDistRight = 0.0;
            // Choice 1 centres the bolts on the plate width, so a 300 plate leaves 40 at each
            // edge; otherwise each edge is that side's projection plus half the beam width left
            // over, e.g. 20 + (200 - 220) / 2 = 10.
            if (fillerData.nEndPlateWidthChoice == 1)
            {
                dDistLeft = (fillerData.dEndPlateWidth - dAvailWidth) / 2;
                dDistRight = dDistLeft;
            }
            else
            {
                dDistLeft = fillerData.dEndPlateProjLeft + (dBeamWidth - dAvailWidth) / 2;
                dDistRight = fillerData.dEndPlateProjRight + (dBeamWidth - dAvailWidth) / 2;
            }
            // Column spacings hold 2 * nBoltsNumberPerSide + 1 entries: left edge, inner spacings,
            // gauge, inner spacings, right edge.
            int iCurHCol = 0;
            BoltPattern.IntermedDistCols[iCurHCol++] = dDistLeft;
            for (int j = 0; j < fillerData.nBoltsNumberPerSide - 1; j++)
            {
                BoltPattern.IntermedDistCols[iCurHCol++] = fillerData.dBoltsIntermDistance;
            }
            BoltPattern.IntermedDistCols[iCurHCol++] = fillerData.dBoltsHorDistance;
            for (int j = 0; j < fillerData.nBoltsNumberPerSide - 1; j++)
            {
                BoltPattern.IntermedDistCols[iCurHCol++] = fillerData.dBoltsIntermDistance;
            }
            BoltPattern.IntermedDistCols[iCurHCol++] = dDistRight;

            // Mode 1 reads each group distance from the previous bolt line: each group adds its
            // distance then its line spacings, and the last entry is the plate length left over.
            // Group 1 with 2 lines at 50 and 80 plus group 2 at 100 on a 400 plate gives 50, 80,
            // 100, 170.
            if (fillerData.nBoltsDistanceToPreviousBolt == 1)
            {
                int iCurVCol = 0;
                double dRowDist = 0.0;
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup1Distance;
                    dRowDist += fillerData.dBoltsGroup1Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup1LinesNumber - 1; j++)
                    {
                        BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup1LinesDist;
                        dRowDist += fillerData.dBoltsGroup1LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup2Distance;
                    dRowDist += fillerData.dBoltsGroup2Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup2LinesNumber - 1; j++)
                    {
                        BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup2LinesDist;
                        dRowDist += fillerData.dBoltsGroup2LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup3Distance;
                    dRowDist += fillerData.dBoltsGroup3Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup3LinesNumber - 1; j++)
                    {
                        BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup3LinesDist;
                        dRowDist += fillerData.dBoltsGroup3LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup4Distance;
                    dRowDist += fillerData.dBoltsGroup4Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup4LinesNumber - 1; j++)
                    {
                        dRowDist += fillerData.dBoltsGroup4LinesDist;
                        BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dBoltsGroup4LinesDist;
                    }
                }
                // This closing entry makes the row spacings add up to dEndPlateLength.
                BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dEndPlateLength - dRowDist;
            }
            else
            {
                int iCurVCol = 0;
                double[] dTempDist = new double[nBoltLines];

                double dCurRowDist = 0.0;
                double dTotal;
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    dCurRowDist = fillerData.dBoltsGroup1Distance;
                    dTempDist[iCurVCol++] = fillerData.dBoltsGroup1Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup1LinesNumber - 1; j++)
                    {
                        dTempDist[iCurVCol++] = fillerData.dBoltsGroup1LinesDist + dCurRowDist;
                        dCurRowDist += fillerData.dBoltsGroup1LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    dCurRowDist = fillerData.dBoltsGroup2Distance;
                    dTempDist[iCurVCol++] = fillerData.dBoltsGroup2Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup2LinesNumber - 1; j++)
                    {
                        dTempDist[iCurVCol++] = fillerData.dBoltsGroup2LinesDist + dCurRowDist;
                        dCurRowDist += fillerData.dBoltsGroup2LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    dCurRowDist = fillerData.dBoltsGroup3Distance;
                    dTempDist[iCurVCol++] = fillerData.dBoltsGroup3Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup3LinesNumber - 1; j++)
                    {
                        dTempDist[iCurVCol++] = fillerData.dBoltsGroup3LinesDist + dCurRowDist;
                        dCurRowDist += fillerData.dBoltsGroup3LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    dCurRowDist = fillerData.dBoltsGroup4Distance;
                    dTempDist[iCurVCol++] = fillerData.dBoltsGroup4Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup4LinesNumber - 1; j++)
                    {
                        dTempDist[iCurVCol++] = fillerData.dBoltsGroup4LinesDist + dCurRowDist;
                        dCurRowDist += fillerData.dBoltsGroup4LinesDist;
                    }
                }
                // The differences telescope, so dTotal equals the largest position and the last
                // entry again closes the total at dEndPlateLength.
                Array.Sort(dTempDist);
                dTotal = dTempDist[0];
                iCurVCol = 0;
                BoltPattern.IntermedDistRows[iCurVCol++] = dTempDist[0];
                for (int j = 1; j < dTempDist.Length; j++)
                {
                    BoltPattern.IntermedDistRows[iCurVCol++] = dTempDist[j] - dTempDist[j - 1];
                    dTotal += dTempDist[j] - dTempDist[j - 1];
                }
                BoltPattern.IntermedDistRows[iCurVCol++] = fillerData.dEndPlateLength - dTotal;
            }
            // Both hole entries get an opening of bolt diameter plus tolerance in each direction,
            // with no offset.
            for (int j = 0; j < 2; j++)
            {
                BoltPattern.Hole.HorizLength[j] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.VertLength[j] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.HorizOffset[j] = 0.0;
                BoltPattern.Hole.VertOffset[j] = 0.0;
            }
        }

        /// <summary>
        /// Rows are counted by adding spacings from one edge; the first spacing is the edge
        /// distance, so each running sum is one bolt line's distance from that edge.
        /// </summary>
        private int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop, bool bOnHaunch)
        {
            int nRetVal = 0;
            double dOffset = 0.0;
            // Off the haunch the count stops at the first line at or beyond the offset: spacings
            // 50, 80, 100, 170 with m_dTopSecOff = 100 give sums 50 and 130, so 1 bolt.
            if (!bOnHaunch)
            {
                if (bTop)
                {
                    for (int j = 0; j < BoltPattern.IntermedDistRows.Length; j++)
                    {
                        dOffset += BoltPattern.IntermedDistRows[j];
                        if (dOffset < m_dTopSecOff)
                            nRetVal++;
                        else
                            break;
                    }
                }
                else
                {
                    for (int j = BoltPattern.IntermedDistRows.Length - 1; j >= 0; j--)
                    {
                        dOffset += BoltPattern.IntermedDistRows[j];
                        if (dOffset < m_dBottomSecOff)
                            nRetVal++;
                        else
                            break;
                    }
                }
            }
            else
            {
                // On the haunch, lines measured from the bottom count when strictly between
                // m_dBottomSecOff and that plus m_dHaunchHeight, with no early stop: offset 200
                // and height 150 count the line at 270 but not those at 170 or 350.
                for (int j = BoltPattern.IntermedDistRows.Length - 1; j >= 0; j--)
                {
                    dOffset += BoltPattern.IntermedDistRows[j];
                    if (dOffset < m_dBottomSecOff + m_dHaunchHeight && dOffset > m_dBottomSecOff)
                        nRetVal++;
                }
            }
            return nRetVal;
        }

        private void computeHaunchDimensions4Check(JointFillerData fillerData)
        {
            // Without a haunch, height and length are zeroed and m_dHaunchFlange keeps its
            // previous value.
            if (fillerData.nHaunchType == 0)
            {
                m_dHaunchHeight = 0.0;
                m_dHaunchLength = 0.0;
                return;
            }
            IBeam beamPrimary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
            IBeam beamSecondary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
            double dAngle;
            // Setting 0 subtracts the secondary height; 1 subtracts half of it less the primary
            // half height plus plate thickness times the tangent of the complement of the angle
            // between the beam axes, which for perpendicular beams is tan 0 = 0, so only half the
            // height is removed; 3 reads the stored CalculatedHaunchHeight, defaulting to
            // dHaunchHeight; 2 and others keep dHaunchHeight.
            if (fillerData.nHaunchHeightSettings == 0)
                m_dHaunchHeight = fillerData.dHaunchHeight - m_dSecBeamHeight;
            else if (fillerData.nHaunchHeightSettings == 1)
            {
                double m_dPriHeight = m_ProfilesData[0].H;

                dAngle = (Math.PI / 2) - beamPrimary.PhysicalCSMid.XAxis.GetAngle(beamSecondary.PhysicalCSMid.XAxis);
                m_dHaunchHeight = fillerData.dHaunchHeight - (m_dSecBeamHeight / 2 - (m_dPriHeight / 2 + fillerData.dEndPlateThickness) * Math.Tan(dAngle));
            }
            else if (fillerData.nHaunchHeightSettings == 2)
                m_dHaunchHeight = fillerData.dHaunchHeight;
            else if (fillerData.nHaunchHeightSettings == 3)
                m_dHaunchHeight = (double)Utils.getJointParameter(m_joint, "CalculatedHaunchHeight", fillerData.dHaunchHeight);
            else
                m_dHaunchHeight = fillerData.dHaunchHeight;
            // The length always comes from the stored CalculatedHaunchLength, with dHaunchLength
            // as default.
            m_dHaunchLength = (double)Utils.getJointParameter(m_joint, "CalculatedHaunchLength", fillerData.dHaunchLength);

            // A triangle at the secondary beam's mid origin gives the haunch slope: ptTo lies
            // m_dHaunchHeight against the column Z axis, ptTemp is m_dHaunchLength further along
            // the column X axis projected along Z onto the plane through the origin normal to the
            // beam's Z axis, and the angle at ptTo between the two legs is measured.
            IVector3d vecZ = new Vector3dClass(), vecXCol = new Vector3dClass();
            vecZ = m_ColumnCS.ZAxis;
            vecXCol = m_ColumnCS.XAxis;
            IPlane plBeam = new planeClass();
            plBeam.CreateFromPointAndNormal(beamSecondary.PhysicalCSMid.Origin, beamSecondary.PhysicalCSMid.ZAxis);
            IPoint3d ptTo = beamSecondary.PhysicalCSMid.Origin, ptTemp = beamSecondary.PhysicalCSMid.Origin, ptFrom;
            IVector3d vecBetweenBeams;
            ptFrom = beamSecondary.PhysicalCSMid.Origin;
            vecZ.Normalize();
            vecZ.Multiply(-m_dHaunchHeight);
            ptTo.Add(vecZ);
            ptTemp.setFrom(ptTo);
            vecXCol.Normalize();
            vecXCol.Multiply(m_dHaunchLength);
            ptTemp.Add(vecXCol);
            ptTemp.Project(plBeam, vecZ);
            IVector3d vecFrom = ptFrom.Subtract(ptTo), vecTo = ptTemp.Subtract(ptTo);
            vecBetweenBeams = vecFrom;
            dAngle = vecFrom.GetAngle(vecTo);
            // A sine under 1e-6 is replaced by 1, so a degenerate triangle leaves the flange value
            // unscaled instead of dividing by zero.
            double dSine = Math.Sin(dAngle);
            if (Math.Abs(dSine) < 1e-06)
                dSine = 1.0;

            // Type 1 reads the top flange from the named haunch section through the secondary
            // beam's profile-type object; other types use the flange plate thickness, and either
            // is then divided by the sine.
            if (fillerData.nHaunchType == 1)
            {
                IProfType prHaunch = beamSecondary.getProfType();
                prHaunch.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                m_dHaunchFlange = prHaunch.getGeometricalData(eProfCommonData.PCD_ProfTFlange);
            }
            else
                m_dHaunchFlange = fillerData.dHaunchFlangePlateThickness;
            m_dHaunchFlange *= 1 / dSine;
        }

        private void getHaunchStrengthCheckData(JointFillerData fillerData,
            out double dAlpha, out double dBeta, out double dHaunchLengthProj)
        {
            dAlpha = dBeta = 0.0;
            dHaunchLengthProj = m_dHaunchLength;
            IBeam beamPrimary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
            IBeam beamSecondary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
            IVector3d vecZ = new Vector3dClass(), vecXCol = new Vector3dClass();
            vecZ = m_ColumnCS.ZAxis;
            vecXCol = m_ColumnCS.XAxis;
            // dAlpha is the angle between the column X axis and the secondary beam axis, folded
            // into 0 to 90 degrees.
            dAlpha = vecXCol.GetAngle(beamSecondary.PhysicalCSMid.XAxis);
            if (dAlpha > Math.PI / 2)
                dAlpha = Math.PI - dAlpha;

            // dHaunchLengthProj is the distance between the column origin and a point
            // m_dHaunchLength along the column X axis, both projected along the column Z axis onto
            // the plane through the origin normal to the beam's Z axis.
            IPoint3d ptSt1 = m_ColumnCS.Origin, ptSt2 = m_ColumnCS.Origin;
            IVector3d vecDir = beamSecondary.PhysicalCSMid.XAxis;
            IPoint3d ptCast1 = m_ColumnCS.Origin, ptTo = m_ColumnCS.Origin;
            vecXCol.Normalize();
            vecXCol.Multiply(m_dHaunchLength);
            ptTo.Add(vecXCol);
            IPlane plBeam = new planeClass();
            plBeam.CreateFromPointAndNormal(m_ColumnCS.Origin, beamSecondary.PhysicalCSMid.ZAxis);
            ptCast1.Project(plBeam, vecZ);
            ptTo.Project(plBeam, vecZ);
            dHaunchLengthProj = ptCast1.DistanceTo(ptTo);

            // dBeta is the folded angle between the column X axis and the line from a point
            // dHaunchLengthProj along the beam to a point m_dHaunchHeight along the column Z axis;
            // only the direction of the scaled vecXCol matters.
            vecZ.Normalize();
            vecZ.Multiply(m_dHaunchHeight);
            ptSt1.Add(vecZ);
            vecDir.Normalize();
            vecDir.Multiply(dHaunchLengthProj);
            ptSt2.Add(vecDir);
            IVector3d vecFrom = ptSt1.Subtract(ptSt2);
            dBeta = vecXCol.GetAngle(vecFrom);
            if (dBeta > Math.PI / 2)
                dBeta = Math.PI - dBeta;
        }

        private void getHorizontalOffset(JointFillerData fillerData,
            RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, bool bOnColumn)
        {
            dLeftOffset = dRightOffset = 0.0;
            // Choice 0 takes the user projections; otherwise the plate overhang is split evenly,
            // e.g. (300 - 200) / 2 = 50 on each side.
            if (fillerData.nEndPlateWidthChoice == 0)
            {
                dLeftOffset = fillerData.dEndPlateProjLeft;
                dRightOffset = fillerData.dEndPlateProjRight;
            }
            else
            {
                double dBeamWidth = m_ProfilesData[1].W;
                dLeftOffset = (fillerData.dEndPlateWidth - dBeamWidth) / 2;
                dRightOffset = dLeftOffset;
            }

            // On the column the offsets are measured against the primary section: a line along the
            // column Y axis through each beam's mid origin is cut with its detailed body, the
            // primary hits sorted along Y give its width, and the first secondary hit, projected
            // onto the primary's first hit, gives dNewOffset.
            if (bOnColumn)
            {
                IBeam beamPrimary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
                IBeam beamSecondary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
                double dBeamWidth = m_ProfilesData[0].W;
                IVector3d vecZ = new Vector3dClass(), vecX = new Vector3dClass(), vecY = new Vector3dClass();
                vecZ = m_ColumnCS.ZAxis;
                vecX = m_ColumnCS.XAxis;
                vecY = m_ColumnCS.YAxis;
                double dNewOffset = 0.0;
                try
                {
                    IAstModeler modeler = beamPrimary.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
                    IAstModeler modelerSec = beamSecondary.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
                    ILine3d line = new Line3dClass();
                    line.CreateFromVectorAndPoint(beamPrimary.PhysicalCSMid.Origin, vecY);
                    IPoint3dArray ptSt = modeler.intersectWithLine(line);
                    // When either intersection finds no points dNewOffset stays 0.
                    if (ptSt.Count > 0)
                    {
                        Utils.SortPoints(ref ptSt, vecY);
                        IPoint3d ptFrom = ptSt[0];
                        dBeamWidth = ptFrom.DistanceTo(ptSt[ptSt.Count - 1]);

                        line.CreateFromVectorAndPoint(beamSecondary.PhysicalCSMid.Origin, vecY);
                        ptSt = modelerSec.intersectWithLine(line);
                        if (ptSt.Count > 0)
                        {
                            Utils.SortPoints(ref ptSt, vecY);
                            IPoint3d ptTo = ptSt[0];
                            IPlane pl = new planeClass();
                            pl.CreateFromPointAndNormal(ptFrom, vecX);
                            ptTo.Project(pl, beamSecondary.PhysicalCSMid.XAxis);
                            pl.CreateFromPointAndNormal(ptFrom, vecZ);
                            ptTo.Project(pl, vecZ);
                            dNewOffset = ptFrom.DistanceTo(ptTo);

                            IPoint3d ptHighest;
                            Utils.getHighestPt(ptFrom, ptTo, vecY, out ptHighest);
                            // The offset becomes negative when Utils.getHighestPt along the Y axis
                            // returns a point equal to ptTo.
                            if (Utils.Equals(ptHighest.x, ptTo.x) && Utils.Equals(ptHighest.y, ptTo.y) &&
                                Utils.Equals(ptHighest.z, ptTo.z))
                                dNewOffset *= -1;
                        }
                    }
                }
                catch (Exception)
                {
                    // If the body intersection throws, each face is approximated by moving a mid
                    // origin half a width along Y, using dBeamWidth as it stands and the secondary
                    // width from the profile data.
                    double dColWidth = m_ProfilesData[1].W;
                    IPoint3d ptFrom = beamPrimary.PhysicalCSMid.Origin;
                    IVector3d vecCol = new Vector3dClass();
                    vecCol.setFrom(vecY);
                    vecCol.Normalize();
                    vecCol.Multiply(dBeamWidth / 2);
                    ptFrom.Add(vecCol);
                    IPoint3d ptTo = beamSecondary.PhysicalCSMid.Origin;
                    vecCol.Normalize();
                    vecCol.Multiply(dColWidth / 2);
                    ptTo.Add(vecCol);
                    IPlane pl = new planeClass();
                    pl.CreateFromPointAndNormal(ptFrom, beamPrimary.PhysicalCSMid.ZAxis);
                    ptTo.Project(pl, beamSecondary.PhysicalCSMid.XAxis);
                    pl.CreateFromPointAndNormal(ptFrom, beamPrimary.PhysicalCSMid.XAxis);
                    ptTo.orthoProject(pl);
                    dNewOffset = ptFrom.DistanceTo(ptTo);

                    IPoint3d ptHighest;
                    Utils.getHighestPt(ptFrom, ptTo, vecY, out ptHighest);
                    if (Utils.Equals(ptHighest.x, ptTo.x) && Utils.Equals(ptHighest.y, ptTo.y) &&
                        Utils.Equals(ptHighest.z, ptTo.z))
                        dNewOffset *= -1;

                }
                // The space left on the far side is the primary width minus the offset and the
                // secondary width, and each plate projection is subtracted on its side: widths 300
                // and 200, offset 40 and projections of 20 give 20 on the left and 40 on the
                // right.
                double dAfterOffset = dBeamWidth - dNewOffset - m_ProfilesData[1].W;
                dLeftOffset = dNewOffset - dLeftOffset;
                dRightOffset = dAfterOffset - dRightOffset;
            }
        }

        private void getSlopedStiffData(JointFillerData fillerData, out double dAngle)
        {
            dAngle = 0.0;
            IBeam beamPrimary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
            IBeam beamSecondary = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
            ICS3d cs = null;
            eBeamEnd end = default;
            // vecXPri is the secondary axis, reversed when the outer cut lies at the beam start,
            // so its sign follows which end meets the primary.
            IVector3d vecXPri = beamSecondary.PhysicalCSMid.XAxis;
            beamSecondary.getCutOuterCS(true, beamPrimary, -1, ref cs, ref end, true);
            if ((int)end == (int)eBeamEnd.kBeamStart)
                vecXPri.Multiply(-1);
            IVector3d vecZ = m_ColumnCS.ZAxis, vecX = m_ColumnCS.XAxis, vecY = m_ColumnCS.YAxis;
            IPlane cutFace = new planeClass();
            // cutFace is the secondary's cut plane; both stiffener end points are projected onto
            // it along the beam axis.
            cutFace.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);
            IPoint3dArray ptIntersLeft = new Point3dArrayClass();
            try
            {
                ILine3d lineLeft = new Line3dClass();
                lineLeft.CreateFromVectorAndPoint(beamSecondary.PhysicalCSMid.Origin,
                    beamSecondary.PhysicalCSMid.ZAxis);
                // The line along the beam's Z axis through its mid origin gives the body's
                // crossing points along its depth; if that throws, two points are placed half the
                // profile height either side of the origin.
                ptIntersLeft = beamSecondary.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(lineLeft);
            }
            catch (Exception)
            {
                ptIntersLeft = new Point3dArrayClass();
                double dHeight = m_ProfilesData[1].H;
                IPoint3d ptTemp = beamSecondary.PhysicalCSMid.Origin;
                IVector3d vecTemp = new Vector3dClass();
                vecTemp = beamSecondary.PhysicalCSMid.ZAxis;
                vecTemp.Normalize();
                vecTemp.Multiply(dHeight / 2);
                ptTemp.Add(vecTemp);
                ptIntersLeft.Add(ptTemp);
                ptTemp = beamSecondary.PhysicalCSMid.Origin;
                vecTemp.Normalize();
                vecTemp.Multiply(-dHeight / 2);
                ptTemp.Add(vecTemp);
                ptIntersLeft.Add(ptTemp);
            }
            // At least two crossing points are needed; with fewer, dAngle stays 0.
            if (ptIntersLeft.Count > 1)
            {
                // dOffsetPri is the distance between the two stiffener positions: secondary height
                // plus haunch height less both stiffener thicknesses, with half or the whole
                // thickness added back for centre or face justification. Heights 400 and 200 with
                // two centred 10 stiffeners give 600 - 20 + 5 + 5 = 590.
                double dOffsetPri = m_dSecBeamHeight + m_dHaunchHeight - fillerData.dColumnStiff1Thickness - fillerData.dColumnStiff3Thickness;
                if (fillerData.nJustification1 == (int)eJustification.eJustificationCenter)
                    dOffsetPri += fillerData.dColumnStiff1Thickness / 2;
                else if (fillerData.nJustification1 == (int)eJustification.eJustificationFace)
                    dOffsetPri += fillerData.dColumnStiff1Thickness;
                if (fillerData.nJustification3 == (int)eJustification.eJustificationCenter)
                    dOffsetPri += fillerData.dColumnStiff3Thickness / 2;
                else if (fillerData.nJustification3 == (int)eJustification.eJustificationFace)
                    dOffsetPri += fillerData.dColumnStiff3Thickness;
                // After sorting along the column Z axis the first point is the start and the end
                // lies dOffsetPri against Z; the second Multiply flips vecZ back but leaves it
                // scaled, which only matters as a direction below.
                Utils.SortPoints(ref ptIntersLeft, vecZ);
                IPoint3d ptStartCenter = new Point3dClass();
                IPoint3d ptEndCenter = new Point3dClass();
                ptStartCenter.setFrom(ptIntersLeft[0]);
                ptEndCenter.setFrom(ptIntersLeft[0]);
                vecZ.Multiply(-dOffsetPri);
                ptEndCenter.Add(vecZ);
                vecZ.Multiply(-1);
                ptStartCenter.Project(cutFace, beamSecondary.PhysicalCSMid.XAxis);
                ptEndCenter.Project(cutFace, beamSecondary.PhysicalCSMid.XAxis);
                double dBeamWidth = m_ProfilesData[1].tf;
                int nSlPr = fillerData.nColumnStiff1Sloped, nSlSec = fillerData.nColumnStiff3Sloped;
                // The sine of the angle between the column Z axis and vecXPri stretches the clear
                // primary depth for a sloped stiffener; below 1e-6 it is taken as 1.
                double dSine = Math.Sin(vecZ.GetAngle(vecXPri));
                if (Math.Abs(dSine) < 1e-06)
                    dSine = 1.0;
                IPoint3d ptFrom = new Point3dClass(), ptTo = new Point3dClass();
                ptFrom.setFrom(ptStartCenter);
                ptTo.setFrom(ptEndCenter);
                // Each end is moved by the primary clear depth H - (tf + tfb): along -vecXPri
                // divided by the sine when that stiffener is sloped, otherwise straight along the
                // column X axis.
                double dBeamHeightPriMod = m_ProfilesData[0].H -
                    (m_ProfilesData[0].tf + m_ProfilesData[0].tfb);
                double dBeamHeightSecMod = dBeamHeightPriMod;
                if (nSlPr != 0)
                {
                    IVector3d vecCast = new Vector3dClass();
                    vecCast.setFrom(vecXPri);

                    dBeamHeightPriMod *= 1 / dSine;
                    vecCast.Normalize();
                    vecCast.Multiply(-dBeamHeightPriMod);
                    ptFrom.Add(vecCast);
                }
                else
                {
                    IVector3d vecCast = new Vector3dClass();
                    vecCast.setFrom(vecX);
                    vecCast.Normalize();
                    vecCast.Multiply(dBeamHeightPriMod);
                    ptFrom.Add(vecCast);
                }
                if (nSlSec != 0)
                {
                    IVector3d vecCast = new Vector3dClass();
                    vecCast.setFrom(vecXPri);

                    dBeamHeightSecMod *= 1 / dSine;
                    vecCast.Normalize();
                    vecCast.Multiply(-dBeamHeightSecMod);
                    ptTo.Add(vecCast);
                }
                else
                {
                    IVector3d vecCast = new Vector3dClass();
                    vecCast.setFrom(vecX);
                    vecCast.Normalize();
                    vecCast.Multiply(dBeamHeightSecMod);
                    ptTo.Add(vecCast);
                }
                ptFrom.Subtract(ptStartCenter);
                IVector3d vecCenter = new Vector3dClass();
                double[] dVectCenter = { ptFrom.x, ptFrom.y, ptFrom.z };
                double[] dVectCenter2 = { ptTo.x, ptTo.y, ptTo.z };
                double[] dStart = { ptStartCenter.x, ptStartCenter.y, ptStartCenter.z };
                double[] dEnd = { ptEndCenter.x, ptEndCenter.y, ptEndCenter.z };
                // The diagonal runs from the moved start point to the end point for the left
                // direction, or from the start point to the moved end point otherwise; its folded
                // angle to the beam's Z axis is the result.
                if (fillerData.nSlopedStiffDirection == (int)eNStiffDirections.eNStiffDirecLeft)
                    vecCenter = ptFrom.Subtract(ptEndCenter);
                else
                    vecCenter = ptStartCenter.Subtract(ptTo);
                dAngle = vecCenter.GetAngle(beamSecondary.PhysicalCSMid.ZAxis);
                if (dAngle > Math.PI / 2)
                    dAngle = Math.PI - dAngle;
            }
        }

        private void getMorrisStiffData(JointFillerData fillerData,
            RectangularBoltPattern BoltPattern, out double dAngle, out double dLength)
        {
            // Row spacings from getBoltPattern close at the plate length, so this sum is
            // dEndPlateLength; the rise is that less the distance from the plate top and the
            // bottom offset, less all or half the stiffener thickness for left or centre
            // justification.
            double dHeight = 0.0;
            for (int j = 0; j < BoltPattern.IntermedDistRows.Length; j++)
                dHeight += BoltPattern.IntermedDistRows[j];
            dHeight -= m_dDistFromPlTopToMorrisStiff + m_dBottomSecOff;
            if (fillerData.nJustification3 == (int)eJustification.eJustificationLeft)
                dHeight -= fillerData.dColumnStiff3Thickness;
            else if (fillerData.nJustification3 == (int)eJustification.eJustificationCenter)
                dHeight -= fillerData.dColumnStiff3Thickness / 2;

            // The run is the primary clear depth less the stiffener thickness and the default
            // flange gap, minus the clearance.
            double dTemp1 = fillerData.dMorrisClearance;
            double dTemp2 = m_ProfilesData[0].H - (m_ProfilesData[0].tf + m_ProfilesData[0].tfb) -
                fillerData.dMorrisThickness - (double)ASDefaultsProvider.Instance.GetDefaultDouble(
                    eDefaultsModules.eDefaultsModulesComponent, "StiffenerFlangeGap");
            // Angle and length follow from the right triangle: a 300 rise over a 400 run gives
            // atan(0.75), about 36.9 degrees, and a length of 500.
            dAngle = Math.Atan(dHeight / (dTemp2 - dTemp1));
            dLength = Math.Sqrt(Math.Pow(dHeight, 2.0) + Math.Pow(dTemp2 - dTemp1, 2.0));
        }

        private void getRafterStiffLength(JointFillerData fillerData, out double dLength)
        {
            // Type 4 keeps the user length; otherwise a straight stiffener spans the secondary
            // profile depth between flanges and a sloped one uses m_dSecBeamHeight and
            // m_dSecBeamFlangeThick, e.g. 400 - 2 * 15 = 370, which a half stiffener halves to 185
            // and a cut-out sets to 0.
            dLength = fillerData.dColumnStiff4Length;
            if (fillerData.nColumnStiff4Type != 4)
            {
                if (fillerData.nColumnStiff4Sloped == 0)
                    dLength = m_ProfilesData[1].H - 2 * m_ProfilesData[1].tf;
                else
                    dLength = m_dSecBeamHeight - 2 * m_dSecBeamFlangeThick;
                if (fillerData.nColumnStiff4Type == (int)eSheetStiffenerType.eSheetStiffenerTypeHalfStiffener)
                    dLength /= 2;
                else if (fillerData.nColumnStiff4Type == (int)eSheetStiffenerType.eSheetStiffenerTypeCutOut)
                    dLength *= 0;
            }
        }
    }
}
