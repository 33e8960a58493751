/*
 * Sizes the end plate of a haunched rafter joint, trims its bolt pattern to the rows that carry
 * load, checks the haunch welds, and supplies lever-arm and bolt data to the rest of the design
 * class. Joint parameters travel either as a `JointFillerData` value or straight from `m_joint`
 * through `Utils.getJointParameter`. The beams are always `m_joint.InputObjects[0]` and `[1]`.
 * Geometry comes from their cut coordinate systems and from `m_ColumnCS`. `recomputeBoltPattern`
 * and `CheckHaunchWelds` write shared fields (`m_dCalculatedDistTop`/`Bottom`,
 * `m_dTopSecOff`/`BottomSecOff`, `m_WeldsThickness`, and for a moment `m_dfM`), so the order and
 * number of their calls change the class state that later code reads.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.RCWrappers;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using static EC3JointDesign.EC3Utils;
using JB = EC3JointDesign.JointBreakdown;
using DS = JointDesignUtils.DesignSystem;
using JointDesignUtils;
using Utils = JointDesignUtils.Utils;
using AstorJointsCalc = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        /// <summary>
        /// Flat value type that holds the joint parameters as plain fields: choices and flags as
        /// ints, sizes as doubles, catalog names as strings. Because it is a struct, each method
        /// that takes it works on its own copy. In this file only the haunch, haunch profile and
        /// bolt fields are read.
        /// </summary>
        struct JointFillerData
        {
            public double dEndPlateThickness;
            public double dConstructionGap;
            public int nEndPlateLengthChoice;
            public double dEndPlateLength;
            public double dEndPlateProjTop;
            public double dEndPlateProjBottom;
            public int nEndPlateWidthChoice;
            public double dEndPlateWidth;
            public double dEndPlateProjLeft;
            public double dEndPlateProjRight;
            /// <summary>
            /// Diameter, hole value, type, grade and assembly are copied straight into the
            /// `BoltInfo` that `GetBoltProperties` returns.
            /// </summary>
            public double dBoltsDiameter;
            public double dHoleTolerance;
            public string sBoltsType;
            public string sBoltsGrade;
            public string sBoltsAssembly;
            public int nBoltsOnGaugeLine;
            public double dBoltsHorDistance;
            public int nBoltsNumberPerSide;
            public double dBoltsIntermDistance;
            public int nBoltsDistanceToPreviousBolt;
            /// <summary>
            /// Four bolt groups, each with a distance, a spacing between lines and a line count.
            /// `GetBoltProperties` adds up the four line counts to get the bolt total.
            /// </summary>
            public double dBoltsGroup1Distance;
            public double dBoltsGroup1LinesDist;
            public int nBoltsGroup1LinesNumber;
            public double dBoltsGroup2Distance;
            public double dBoltsGroup2LinesDist;
            public int nBoltsGroup2LinesNumber;
            public double dBoltsGroup3Distance;
            public double dBoltsGroup3LinesDist;
            public int nBoltsGroup3LinesNumber;
            public double dBoltsGroup4Distance;
            public double dBoltsGroup4LinesDist;
            public int nBoltsGroup4LinesNumber;
            public int nBoltsGroup1Reinforcement;
            public int nBoltsGroup2Reinforcement;
            public int nBoltsGroup3Reinforcement;
            public int nBoltsGroup4Reinforcement;
            public double dBoltsReinforcementPlateThickness;
            /// <summary>
            /// Read as `JB.HaunchType` by `recomputeBoltPattern` and `getHf`. `NoHaunch` skips the
            /// haunch-dependent branches in both.
            /// </summary>
            public int nHaunchType;
            public int nHaunchPosition;
            public int nHaunchLengthSettings;
            public int nHaunchHeightSettings;
            public double dHaunchLength;
            public double dHaunchHeight;
            /// <summary>
            /// Class and section names that `getHf` passes to `createProfType` when the haunch is a
            /// rolled-profile flange plate.
            /// </summary>
            public string sHaunchClass;
            public string sHaunchSection;
            public double dHaunchWebPlateThickness;
            public double dHaunchFlangePlateThickness;
            public double dHaunchFlangePlateWidth;
            public double dChamfer1;
            public double dChamfer2;
            public double dChamfer3;
            public int nAdditionalPlateUnderHaunch;
            public double dAdditionalPlateThickness;
            public int nCapPlateType;
            public int nCapPlateHorizontal;
            public double dCapPlateThickness;
            public int nContinuousColumn;
            public double dColumnExtension;
            public int nOutsideStiffener_Rafter;
            public int nColumnStiffeningType;
            public int nColumnStiff1Type;
            public int nColumnStiff2Type;
            public int nColumnStiff3Type;
            public int nColumnStiff4Type;
            public double dColumnStiff1Thickness;
            public double dColumnStiff2Thickness;
            public double dColumnStiff3Thickness;
            public double dColumnStiff4Thickness;
            public double dColumnStiff1Length;
            public double dColumnStiff2Length;
            public double dColumnStiff3Length;
            public double dColumnStiff4Length;
            public int nColumnStiff1Sloped;
            public int nColumnStiff2Sloped;
            public int nColumnStiff3Sloped;
            public int nColumnStiff4Sloped;
            public int nJustification1;
            public int nJustification2;
            public int nJustification3;
            public int nJustification4;
            public int nS2Present;
            public int nS2Side;
            public double dS2TopDistance;
            public double dS2Thickness;
            public double dS2RafterLength;
            public int nMorrisStartFrom;
            public double dMorrisClearance;
            public double dMorrisWidth;
            public double dMorrisChamfer;
            public double dMorrisThickness;
            public double dRibThickness;
            public int nCreateRib;
            public int nRibStartFrom;
            public int nRibNumber;
            public int nWebDoublerSide;
            public int nWebDoublerWidthSetting;
            public double dWebDoublerWidth;
            public int nWebDoublerHeightSetting;
            public double dWebDoublerHeight;
            public double dWebDoublerThickness;
            public int nSlopedStiffDirection;
            public double dSlopedStiffThickness;
            public int nSlopedStiffLengthType;
            public double dSlopedStiffLengthValue;
            public int nSlopedStiffCornerFinishType;
            public double dSlopedStiffCornerFinishSize;
            public double dWeldStiffFlange;
            public double dWeldStiffWeb;
            public double dWeldCapPlateFlange;
            public int nColumnStiffChamferType;
            public double dColumnStiffChamferSize;
            public double dWeldRafterFlange;
            public double dWeldRafterWeb;
            public double dWeldHaunchWeb;
            public double dWeldHaunchFlange;
            public double dWeldHaunchRafter;
        };

        /// <summary>
        /// Returns the plate length, the width and the top and bottom projections past the
        /// rafter-plus-haunch depth. All four outputs start at zero, so unmatched choices leave
        /// zeros. Length is measured from a depth corrected for the angle between the two beams.
        /// </summary>
        void calculateEndPlateDimensions(out double length, out double width, out double topProj, out double bottomProj)
        {
            length = 0;
            width = 0;
            topProj = 0;
            bottomProj = 0;

            // Two frames are filled by `getCutOuterCS` below. One is for the beam the plate sits
            // against, the other for the second input beam.
            AstSTEELAUTOMATIONLib.ICS3d BeamCS = new DSCGEOMCOMLib.CS3dClass();
            AstSTEELAUTOMATIONLib.ICS3d SecBeamCS = new DSCGEOMCOMLib.CS3dClass();

            AstSTEELAUTOMATIONLib.IVector3d BeamZVec, YVec, XVec, ZVec_SecBeam, secInternCutPlane, secBeamXVec;
            AstSTEELAUTOMATIONLib.IPoint3d BeamCenter, SecBeamCenter;
            AstSTEELAUTOMATIONLib.IPlane CutPlane = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane Plane = new DSCGEOMCOMLib.planeClass();

            // Defaults to a top haunch when the joint has no `HaunchPosition` parameter.
            JB.HaunchPosition nHaunchPosition = (JB.HaunchPosition)Utils.getJointParameter(m_joint, "HaunchPosition", (int)JB.HaunchPosition.Top);
            AstSTEELAUTOMATIONLib.IBeam actBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            AstSTEELAUTOMATIONLib.IBeam actBeam_SecBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
            AstSTEELAUTOMATIONLib.eBeamEnd del = new AstSTEELAUTOMATIONLib.eBeamEnd();
            if (nHaunchPosition == JB.HaunchPosition.Top)
            {
                actBeam.getCutOuterCS(false, actBeam_SecBeam, -1, ref BeamCS, ref del, true);
            }
            else
            {
                // For a bottom haunch the cut frame is taken with the other flag, and the beam-end
                // marker is swapped. Flipping Z and Y together below turns the frame half a turn
                // about X, so it stays right-handed.
                actBeam.getCutOuterCS(true, actBeam_SecBeam, -1, ref BeamCS, ref del, true);
                if (del == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
                    del = AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd;
                else
                    del = AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart;

                BeamZVec = BeamCS.ZAxis;
                YVec = BeamCS.YAxis;
                BeamZVec.Multiply(-1);
                YVec.Multiply(-1);

                BeamCS.ZAxis = BeamZVec;
                BeamCS.YAxis = YVec;
            }

            AstSTEELAUTOMATIONLib.eBeamEnd delNotUsed = new AstSTEELAUTOMATIONLib.eBeamEnd();
            // The end marker from this call is not kept.
            actBeam_SecBeam.getCutOuterCS(true, actBeam, -1, ref SecBeamCS, ref delNotUsed, true);


            BeamCenter = BeamCS.Origin;
            SecBeamCenter = SecBeamCS.Origin;
            BeamZVec = BeamCS.ZAxis;
            ZVec_SecBeam = SecBeamCS.ZAxis;
            // The second beam's Z axis is reversed so the cut plane's normal points back toward
            // the first beam.
            ZVec_SecBeam.Multiply(-1);
            CutPlane.CreateFromPointAndNormal(SecBeamCenter, ZVec_SecBeam);
            Plane.CreateFromPointAndNormal(BeamCenter, BeamZVec);

            // Perpendicular to both the first beam's Z axis and the reversed second-beam Z axis.
            // This is the common axis of the frames built below.
            XVec = BeamZVec.CrossProduct(ZVec_SecBeam);
            YVec = BeamZVec.CrossProduct(ZVec_SecBeam);

            // Both results lie in planes that contain the common axis. They give the projection
            // directions for the two steps that follow.
            secInternCutPlane = ZVec_SecBeam.CrossProduct(YVec);
            secBeamXVec = XVec.CrossProduct(BeamZVec);

            // Slides the second beam's origin onto its cut plane, then onto the first beam's
            // plane, so the point ends on the line where the two planes meet.
            SecBeamCenter.Project(CutPlane, secBeamXVec);
            SecBeamCenter.Project(Plane, secInternCutPlane);

            // Cross products of unit vectors that are not perpendicular are shorter than one, so
            // every axis is normalized before it goes into a frame.
            ZVec_SecBeam.Normalize();
            YVec.Normalize();
            secInternCutPlane.Normalize();
            secBeamXVec.Normalize();
            XVec.Normalize();
            BeamZVec.Normalize();

            // The first beam's frame is moved to the intersection point. Its X axis now runs along
            // the reversed second-beam Z, which is normal to the plate face.
            BeamCS.Origin = SecBeamCenter;
            BeamCS.XAxis = ZVec_SecBeam;
            BeamCS.YAxis = YVec;
            BeamCS.ZAxis = secInternCutPlane;

            AstSTEELAUTOMATIONLib.ICS3d TempCS = new DSCGEOMCOMLib.CS3dClass();
            TempCS.Origin = SecBeamCenter;

            AstSTEELAUTOMATIONLib.IPlane SectionalPlane = new DSCGEOMCOMLib.planeClass();
            // Steps from the second beam's cut origin by plate thickness plus gap. With the
            // defaults that is 10 + 0 = 10, or 12 with a gap of 2. This reaches the plate's outer
            // face.
            AstSTEELAUTOMATIONLib.IPoint3d lambda = SecBeamCS.Origin;
            AstSTEELAUTOMATIONLib.IVector3d vectorRib = BeamCS.XAxis;
            vectorRib.Normalize();
            vectorRib.Multiply((double)Utils.getJointParameter(m_joint, 
                                                               "EndPlateThickness", 
                                                               10.0) + (double)Utils.getJointParameter(m_joint, 
                                                                                                       "ConstructionGap", 
                                                                                                       0.0));
            lambda.Add(vectorRib);
            vectorRib = BeamCS.XAxis;
            vectorRib.Normalize();
            // Plane parallel to the plate face at that offset. The second beam is sampled where it
            // crosses this plane.
            SectionalPlane.CreateFromPointAndNormal(lambda, vectorRib);

            AstSTEELAUTOMATIONLib.IPoint3d newRotationPoint = actBeam_SecBeam.getSysCSMid().Origin;
            AstSTEELAUTOMATIONLib.IPoint3d pt = SectionalPlane.PointOnPlane;

            // Starts from the second beam's mid-system origin and projects along that beam onto
            // the sectional plane. The beam frame at the resulting point gives the local axes used
            // next.
            Utils.projectAlongBeam(actBeam_SecBeam, SectionalPlane, pt, ref newRotationPoint);
                        
            AstSTEELAUTOMATIONLib.ICS3d newCS = new DSCGEOMCOMLib.CS3dClass();
            Utils.getBeamCSAtPoint(actBeam_SecBeam, newRotationPoint, ref newCS);
                        
            AstSTEELAUTOMATIONLib.IVector3d vectorx3 = newCS.XAxis;
            AstSTEELAUTOMATIONLib.IVector3d vectory3 = newCS.YAxis;
            AstSTEELAUTOMATIONLib.IVector3d vectorz3 = newCS.ZAxis;

            AstSTEELAUTOMATIONLib.IPlane projectPlaneX3 = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane projectPlaneY3 = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane projectPlaneZ3 = new DSCGEOMCOMLib.planeClass();

            projectPlaneX3.CreateFromPointAndNormal(newRotationPoint, vectorx3);
            projectPlaneY3.CreateFromPointAndNormal(newRotationPoint, vectory3);
            projectPlaneZ3.CreateFromPointAndNormal(newRotationPoint, vectorz3);

            // Removing the components along Y3 and Z3 leaves only the part of `secBeamXVec` along
            // the beam's local X3, which is then rescaled to unit length.
            secBeamXVec.Project(projectPlaneY3);
            secBeamXVec.Project(projectPlaneZ3);
            secBeamXVec.Normalize();

            // Removes the component along X3, leaving the Z direction in the cross-section plane
            // at that point.
            BeamZVec.Project(projectPlaneX3);
            BeamZVec.Normalize();

            SecBeamCS.Origin = SecBeamCenter;
            SecBeamCS.XAxis = secBeamXVec;
            SecBeamCS.YAxis = XVec;
            SecBeamCS.ZAxis = BeamZVec;

            double angleXvecZ3_secInternCutPlane = 0;

            // Angle between the plate normal and the beam axis found above. It tilts the measured
            // depth onto the plate.
            angleXvecZ3_secInternCutPlane = ZVec_SecBeam.GetAngle(secBeamXVec);
            double ribFlangeHeight = m_ProfilesData[1].H;
            double ribFlangeThickness = m_ProfilesData[1].W;
            // Profile height divided by the cosine gives the depth along the plate. For example, H
            // = 300 and an angle of 0.2 rad give 300 / 0.980 ≈ 306.1. Near 90 degrees the cosine
            // goes toward zero and the length grows without bound.
            double DjHorEP = ribFlangeHeight / Math.Cos(angleXvecZ3_secInternCutPlane);
            // The haunch depth is read from the stored `CalculatedHaunchHeight`, defaulting to
            // 150. It is not recomputed here.
            double AHaunchHeight = (double)Utils.getJointParameter(m_joint, "CalculatedHaunchHeight", 150.0);

            int endPlateLengthChoice = (int)Utils.getJointParameter(m_joint, "EndPlateLengthChoice", 0);
            int endPlateWidthChoice = (int)Utils.getJointParameter(m_joint, "EndPlateWidthChoice", 0);

            double endPlateProjTopInp = (double)Utils.getJointParameter(m_joint, "EndPlateProjTop", 0.0);
            double endPlateProjBottomInp = (double)Utils.getJointParameter(m_joint, "EndPlateProjBottom", 0.0);
            double endPlateProjLeftInp = (double)Utils.getJointParameter(m_joint, "EndPlateProjLeft", 0.0);
            double endPlateProjRightInp = (double)Utils.getJointParameter(m_joint, "EndPlateProjRight", 0.0);

            double endPlateLengthInp = (double)Utils.getJointParameter(m_joint, "EndPlateLength", 200.0);
            double endPlateWidthInp = (double)Utils.getJointParameter(m_joint, "EndPlateWidth", 100.0);

            // Automatic length adds both projections to the slanted depth plus the haunch. For
            // example, 300 + 150 + 20 + 30 = 500.
            if (endPlateLengthChoice == 0) //autocomputed
            {
                length = DjHorEP + AHaunchHeight + endPlateProjTopInp + endPlateProjBottomInp;
                topProj = endPlateProjTopInp;
                bottomProj = endPlateProjBottomInp;
            }
            else //user input
            {
                // With a user length, choice 1 fixes the top projection and choice 2 fixes the
                // bottom one, and the other takes the remainder. Any other non-zero choice keeps
                // both projections at zero.
                length = endPlateLengthInp;
                if (endPlateLengthChoice == 1)
                {
                    topProj = endPlateProjTopInp;
                    // For example, length 520, depth 300, haunch 150 and top 20 give bottom = 520
                    // − 450 − 20 = 50. A length shorter than the depth plus the top gives a
                    // negative value, and nothing here clamps it.
                    bottomProj = length - (DjHorEP + AHaunchHeight) - topProj;
                }
                if (endPlateLengthChoice == 2)
                {
                    bottomProj = endPlateProjBottomInp;
                    topProj = length - (DjHorEP + AHaunchHeight) - bottomProj;
                }
            }

            if (endPlateWidthChoice == 0) //autocomputed
            {
                // Automatic width is the second profile's `W` plus the left and right projections.
                // For example, 180 + 10 + 10 = 200.
                width = ribFlangeThickness + endPlateProjLeftInp + endPlateProjRightInp;
            }
            else //user input
            {
                width = endPlateWidthInp;
            }
        }

        /// <summary>
        /// Trims rows from both ends of `BoltPattern.IntermedDistRows` according to which haunch
        /// works in compression for torsor `nTorsorsIndex`. The dropped spacings are added to the
        /// calculated top and bottom distances and taken off the section offsets. Only
        /// `nHaunchType` is read from `fillerData`.
        /// </summary>
        void recomputeBoltPattern(JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            bool bIsTopHaunchSelected, bIsBottomHaunchSelected;
            bool bIsBeamZOK = true;

            AstSTEELAUTOMATIONLib.IVector3d ZVec = new DSCGEOMCOMLib.Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d ZVecHorizontal = new DSCGEOMCOMLib.Vector3dClass();

            // The global Z axis. When the column frame's Z axis does not point the same way (0.01
            // tolerance), the moment sign convention is treated as reversed.
            ZVecHorizontal.Create(0, 0, 1);
            
            if (!m_ColumnCS.ZAxis.IsCodirectionalWithTol(ZVecHorizontal, 0.01))
            {
                bIsBeamZOK = false;
            }

            JB.HaunchType HaunchType = (JB.HaunchType)fillerData.nHaunchType;

            if (HaunchType == JB.HaunchType.NoHaunch)
            {
                // Without a haunch neither end is flagged. The row decision below then depends on
                // the moment sign alone.
                bIsTopHaunchSelected = false;
                bIsBottomHaunchSelected = false;
            }
            else
            {

                if (bIsBeamZOK)
                {
                    // With an upward column Z, a negative moment selects the top haunch. A zero or
                    // positive moment selects the bottom one.
                    if (m_dfM[nTorsorsIndex] < 0) //bending compression downwards
                    {
                        bIsTopHaunchSelected = true;
                        bIsBottomHaunchSelected = false;
                    }
                    else  //bending compression upwards
                    {
                        bIsTopHaunchSelected = false;
                        bIsBottomHaunchSelected = true;
                    }
                }
                else
                {
                    // With a reversed column Z the test is mirrored: a positive moment selects the
                    // top haunch.
                    if (m_dfM[nTorsorsIndex] > 0) //bending compression downwards
                    {
                        bIsTopHaunchSelected = true;
                        bIsBottomHaunchSelected = false;
                    }
                    else  //bending compression upwards
                    {
                        bIsTopHaunchSelected = false;
                        bIsBottomHaunchSelected = true;
                    }
                }
            }

            if (!bIsBeamZOK)
            {
                // Flips the shared moment only for the row test below. It is flipped back right
                // after, so `m_dfM` leaves this method unchanged.
                m_dfM[nTorsorsIndex] = -1 * m_dfM[nTorsorsIndex];
            }

            int[] InnerOuter_NoBoltsOnRows = new int[2];

            // The four cases reduce to: any negative moment, or a positive moment with the top
            // haunch. A zero moment, or a positive one without the top haunch, takes the else
            // branch with the two counts swapped.
            if ((((m_dfM[nTorsorsIndex] < 0) && (bIsBottomHaunchSelected)) ||
                ((m_dfM[nTorsorsIndex] < 0) && (!bIsBottomHaunchSelected && !bIsTopHaunchSelected)) ||
                ((m_dfM[nTorsorsIndex] < 0) && (bIsTopHaunchSelected)) ||
                ((m_dfM[nTorsorsIndex] > 0) && (bIsTopHaunchSelected))))
            {
                InnerOuter_NoBoltsOnRows[0] = getNumberOfOuterBolts(BoltPattern, false, false); // outer number of bolts
                InnerOuter_NoBoltsOnRows[1] = getNumberOfOuterBolts(BoltPattern, true, false); // inner number of bolts
            }
            else
            {
                InnerOuter_NoBoltsOnRows[0] = getNumberOfOuterBolts(BoltPattern, true, false); // outer number of bolts
                InnerOuter_NoBoltsOnRows[1] = getNumberOfOuterBolts(BoltPattern, false, false); // inner number of bolts
            }
            if (!bIsBeamZOK)
            {
                m_dfM[nTorsorsIndex] = -1 * m_dfM[nTorsorsIndex];
            }

            // At most one row per side leaves the pattern untouched. Otherwise count − 1 rows are
            // dropped at the front and at the back.
            if ((InnerOuter_NoBoltsOnRows[0] > 1) || (InnerOuter_NoBoltsOnRows[1] > 1))
            {
                int ntopElimin = 0, ntopElimex = 0;

                if (InnerOuter_NoBoltsOnRows[0] > 1)
                    ntopElimin = InnerOuter_NoBoltsOnRows[0] - 1;
                if (InnerOuter_NoBoltsOnRows[1] > 1)
                    ntopElimex = InnerOuter_NoBoltsOnRows[1] - 1;


                // The old spacings are copied first because the property is replaced by a shorter
                // array. If the two removals exceed the array length, the negative size throws
                // `OverflowException`.
                double[] NewIntDist = new double[BoltPattern.IntermedDistRows.Length];
                BoltPattern.IntermedDistRows.CopyTo(NewIntDist, 0);
                int sterg = 0;

                BoltPattern.IntermedDistRows = new double[NewIntDist.Length - ntopElimin - ntopElimex];
                // `nv` is kept one less than the new spacing count. For example, 6 spacings with 2
                // dropped at the front and 1 at the back leave 3 spacings and nv = 2.
                BoltPattern.nv = NewIntDist.Length - ntopElimin - ntopElimex - 1;

                // Keeps the middle part. From [a,b,c,d,e,f] with 2 and 1 removed, the result is
                // [c,d,e].
                for (int bolts = ntopElimin; bolts < NewIntDist.Length - ntopElimex; bolts++)
                {
                    BoltPattern.IntermedDistRows[sterg] = NewIntDist[bolts];
                    sterg++;
                }

                // The dropped leading spacings (a + b in the example) are added to
                // `m_dCalculatedDistTop`. Because it adds rather than assigns, an earlier value in
                // the field carries over.
                for (int eliminaSus = 0; eliminaSus < ntopElimin; eliminaSus++)
                {
                    m_dCalculatedDistTop = m_dCalculatedDistTop + NewIntDist[eliminaSus];
                }
                // After reversing, the trailing spacings come first, so the next loop sums f into
                // `m_dCalculatedDistBottom`.
                Array.Reverse(NewIntDist);


                for (int eliminaJos = 0; eliminaJos < ntopElimex; eliminaJos++)
                {
                    m_dCalculatedDistBottom = m_dCalculatedDistBottom + NewIntDist[eliminaJos];
                }

                // Each offset shrinks by the whole running total, not just by this call's removal.
                m_dTopSecOff = m_dTopSecOff - m_dCalculatedDistTop;
                m_dBottomSecOff = m_dBottomSecOff - m_dCalculatedDistBottom;
            } 
        }

        /// <summary>
        /// Checks the haunch welds in a fixed order: web to second beam, web plate, then flange
        /// plate and web-to-flange when a flange haunch exists. Each check gets a report section
        /// with its conditions and a formula check against a design force from `HaunchWelds`.
        /// Results are combined with bitwise OR, so a status bit raised by any check stays in the
        /// returned value.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus CheckHaunchWelds(double dM, double dN, double dV, bool bTopHaunch, JointDesignReport Report, HaunchData HaunchWelds, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus retStatus = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;

            // Materials in order: second profile, plate, haunch. They are shared by every weld
            // checked below.
            Material[] materials = new Material[] { m_ProfilesData[1].Material, m_PlateMaterial, m_HaunchMaterial };
            // Effective length removes two weld thicknesses for the end returns. For example, 200
            // − 2·5 = 190 is used as the effective, minimum and maximum length alike.
            double dWeldLength = (HaunchWelds.dWeldLength_WebSecBeam - 2 * HaunchWelds.dWeldThickness_WebSecBeam);
            WeldInfo winfo = new WeldInfo(HaunchWelds.nNoSeams_WebSecBeam,
                                          HaunchWelds.dWeldThickness_WebSecBeam,
                                          dWeldLength,
                                          dWeldLength,
                                          dWeldLength,
                                          materials);

            // One checker object is reused for every weld. Only its `WeldInfo` is swapped through
            // `SetWeldInfo`, so each weld's data must be set before its checks run.
            WeldStrengthCheckNew chkWeld = new WeldStrengthCheckNew(EC3JointDesign.EC3Joints.ApexSingleHaunch, 
                                                                    new UnitsManager(m_joint.Units), 
                                                                    Report, 
                                                                    m_DesignSystem, 
                                                                    winfo);
            // The section heading is added before the checks run, so their report lines fall under
            // the matching top or bottom heading.
            if (bTopHaunch)
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Top"]);
            else
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Bottom"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);

            retStatus |= chkWeld.CheckConditions();

            // Only the size of the force matters. It is the sloped force from `dFfBEd_sloped`.
            retStatus |= chkWeld.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfBEd_sloped));

            // Weld thicknesses are recorded only for torsor index 0, so checking further indices
            // adds no repeat entries to `m_WeldsThickness`. Top and bottom take paired weld-name
            // ids.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? AstorJointsCalc.Instance.getWeldName(26) : AstorJointsCalc.Instance.getWeldName(27),
                    Thickness = HaunchWelds.dWeldThickness_WebSecBeam
                });
            //Web haunch plate
            dWeldLength = HaunchWelds.dWeldLength_WebPlate - 2 * HaunchWelds.dWeldThickness_WebPlate;
            // The same `winfo` object is changed in place and then handed back to the checker.
            winfo.NoSeams = HaunchWelds.nNoSeams_WebPlate;
            winfo.Thickness = HaunchWelds.dWeldThickness_WebPlate;
            winfo.EffectiveLength = dWeldLength;
            winfo.MinimumLength = dWeldLength;
            winfo.MaximumLength = dWeldLength;
            chkWeld.SetWeldInfo(winfo);
            if (bTopHaunch)
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Top"]);
            else
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Bottom"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);

            retStatus |= chkWeld.CheckConditions();

            // The web-plate weld is loaded by the component of the sloped force given by
            // sin(dBeta).
            retStatus |= chkWeld.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd_sloped * Math.Sin(HaunchWelds.dBeta)));

            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? AstorJointsCalc.Instance.getWeldName(28) : AstorJointsCalc.Instance.getWeldName(29),
                    Thickness = HaunchWelds.dWeldThickness_WebPlate
                });

            // The flange-plate and web-to-flange welds exist only when a flange haunch is present.
            if (!m_bFlangeHaunchMissing)
            {
                //Flange haunch plate
                winfo.NoSeams = 1;
                winfo.Thickness = HaunchWelds.dWeldThickness_FlangePlate;
                // Unlike the web welds, the flange weld's three lengths come from the `WeldInfo`
                // helper methods, with a single seam.
                winfo.EffectiveLength = WeldInfo.getEfectiveWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                winfo.MinimumLength = WeldInfo.getMinimumWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                winfo.MaximumLength = WeldInfo.getMaximumWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                chkWeld.SetWeldInfo(winfo);
                if (bTopHaunch)
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Top"]);
                else
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Bottom"]);
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);

                retStatus |= chkWeld.CheckConditions();

                // Checked against the unsloped force `dFfHEd`.
                retStatus |= chkWeld.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd));

                if (nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo()
                    {
                        Name = bTopHaunch ? AstorJointsCalc.Instance.getWeldName(30) : AstorJointsCalc.Instance.getWeldName(31),
                        Thickness = HaunchWelds.dWeldThickness_FlangePlate
                    });

                //Web and Flange haunch plate
                if (HaunchWelds.dWeldLength_WebFlange > 1e-6)
                {
                    // Only reached when the web-to-flange weld has a length above 1e-6. Its length
                    // gets the same two-thickness deduction as the web welds.
                    dWeldLength = HaunchWelds.dWeldLength_WebFlange - 2 * HaunchWelds.dWeldThickness_WebFlange;
                    winfo.NoSeams = HaunchWelds.nNoSeams_WebFlange;
                    winfo.Thickness = HaunchWelds.dWeldThickness_WebFlange;
                    winfo.EffectiveLength = dWeldLength;
                    winfo.MinimumLength = dWeldLength;
                    winfo.MaximumLength = dWeldLength;
                    chkWeld.SetWeldInfo(winfo);
                    if (bTopHaunch)
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Top"]);
                    else
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Bottom"]);
                    Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);

                    retStatus |= chkWeld.CheckConditions();

                    retStatus |= chkWeld.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd_sloped));

                    if (nTorsorsIndex == 0)
                        m_WeldsThickness.Add(new WeldInfo()
                        {
                            Name = bTopHaunch ? AstorJointsCalc.Instance.getWeldName(32) : AstorJointsCalc.Instance.getWeldName(33),
                            Thickness = HaunchWelds.dWeldThickness_WebFlange
                        });
                }
            }

            return retStatus;
        }

        /// <summary>
        /// Returns the lever arm `hf`. Without a haunch it is the second beam's height minus one
        /// flange thickness, for example 400 − 12 = 388. With a haunch it runs from the rafter
        /// flange mid-plane to the haunch flange mid-plane.
        /// </summary>
        double getHf(JointFillerData fillerData)
        {
            double hf = m_dSecBeamHeight - m_dSecBeamFlangeThick;
            JB.HaunchType HaunchType = (JB.HaunchType)fillerData.nHaunchType;

            if (HaunchType != JB.HaunchType.NoHaunch)
            {
                AstSTEELAUTOMATIONLib.IBeam firstBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
                AstSTEELAUTOMATIONLib.IBeam actBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];

                AstSTEELAUTOMATIONLib.IVector3d ZVec = new DSCGEOMCOMLib.Vector3dClass();
                AstSTEELAUTOMATIONLib.IVector3d XVec = new DSCGEOMCOMLib.Vector3dClass();

                // Uses the axes and origin of `m_ColumnCS`. The X axis is scaled in place so that
                // `tp2` lies one haunch length from the origin.
                ZVec = m_ColumnCS.ZAxis;
                XVec = m_ColumnCS.XAxis;

                AstSTEELAUTOMATIONLib.IPoint3d tp1 = m_ColumnCS.Origin;
                AstSTEELAUTOMATIONLib.IPoint3d tp2 = m_ColumnCS.Origin;

                XVec.Normalize();
                XVec.Multiply(m_dHaunchLength);
                tp2.Add(XVec);

                AstSTEELAUTOMATIONLib.IPlane HaunchCenPlane = new DSCGEOMCOMLib.planeClass();
                // Both points are dropped along the column Z onto the plane through the origin
                // normal to the second beam's Z axis. `tp1` is then lowered by the haunch height,
                // so `tp1 − tp2` follows the sloping haunch flange.
                HaunchCenPlane.CreateFromPointAndNormal(m_ColumnCS.Origin,actBeam.PhysicalCSMid.ZAxis);
                tp1.Project(HaunchCenPlane, ZVec);
                tp2.Project(HaunchCenPlane, ZVec);

                ZVec.Normalize();
                ZVec.Multiply(-m_dHaunchHeight);
                tp1.Add(ZVec);
                AstSTEELAUTOMATIONLib.IVector3d tp2tp1Vec = tp1.Subtract(tp2);
                tp2tp1Vec.Normalize();
                //нужен только угол, само направление не важно
                double tangentAngle = tp2tp1Vec.GetAngle(actBeam.PhysicalCSMid.XAxis);
                // Folds the raw angle into an acute slope. For example, 2.9 rad becomes π − 2.9 ≈
                // 0.24. Anything still above π/2 is reduced by π/2.
                if (tangentAngle > Math.PI)
                    tangentAngle = 2 * Math.PI - tangentAngle;
                else
                    tangentAngle = Math.PI - tangentAngle;
                if (tangentAngle > Math.PI / 2)
                    tangentAngle -= Math.PI / 2;
                double haunchTangentHt = 0.0;

                // A flange-plate haunch on a beam that is not a gable takes its plate thickness
                // from the catalog profile named by class and section. Every other haunch uses
                // `dHaunchFlangePlateThickness`.
                if ((HaunchType == JB.HaunchType.FlangePlate)&&(!((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).IsKindOf(AstSTEELAUTOMATIONLib.eClassType.kGable)))
                {
                    AstSTEELAUTOMATIONLib.IProfType profile = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType();
                    profile.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                    // Dividing by the cosine gives the flange thickness measured across the slope.
                    haunchTangentHt = profile.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kThicknessPlates) / Math.Cos(tangentAngle);
                }
                else 
                {
                    haunchTangentHt = fillerData.dHaunchFlangePlateThickness / Math.Cos(tangentAngle);
                }
                // For example, height 400, flange 12, haunch height 150, plate 10 and angle 0 give
                // (400 − 6) + (150 − 5) = 539.
                hf = (m_dSecBeamHeight - m_dSecBeamFlangeThick / 2) + (m_dHaunchHeight - haunchTangentHt / 2);
            }

            return hf;
        }

        /// <summary>
        /// Returns a list holding one `BoltInfo` for the end-plate bolts. The list is empty when
        /// the bolt count works out to zero.
        /// </summary>
        List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            List<BoltInfo> bolts = new List<BoltInfo>();
            BoltInfo boltInfo = new BoltInfo();
            boltInfo.Name = AstorJointsCalc.Instance.getBoltName(1);
            boltInfo.BoltType = fillerData.sBoltsType;
            boltInfo.Diameter = fillerData.dBoltsDiameter;
            boltInfo.Number = 2 * fillerData.nBoltsNumberPerSide * (fillerData.nBoltsGroup1LinesNumber + fillerData.nBoltsGroup2LinesNumber + fillerData.nBoltsGroup3LinesNumber + fillerData.nBoltsGroup4LinesNumber);
            boltInfo.Grade = fillerData.sBoltsGrade;
            boltInfo.Assembly = fillerData.sBoltsAssembly;
            // `HoleDiameter` takes the hole tolerance value as it stands.
            boltInfo.HoleDiameter = fillerData.dHoleTolerance;

            double area;
            // The tensile stress area is looked up from the bolt type and diameter through the
            // `out` argument.
            Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out area);
            boltInfo.Area = area;

            if(boltInfo.Number != 0)
                bolts.Add(boltInfo);

            return bolts;
        }
    };
}
