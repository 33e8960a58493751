using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using DotNetRoots.CustomExceptions;
using DSCGEOMCOMLib;
using ACDAAC = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
    {
        #region Data Structures

        // The data structure is used to store the parameters from the custom UI, in addition to be stored as Attributes to the joint for future editing.
        struct JointFillerData
        {
            public double dEndPlateThickness;                       // End Plate: Thickness (This is a required value by the custom UI, and it has no default value)
            public double dConstructionGap;                         // End Plate: Construction Gap (Default value: 0.0)
            public double dEndPlateLength;                          // End Plate: Length (This is a required value by the custom UI, and it has no default value)
            public int nEndPlateWidthChoice;                        // End Plate: Width Choice (Default: 2, meaning Width)
            public double dEndPlateWidth;                           // End Plate: Width
            public double dEndPlateProjLeft;                        // End Plate: Projection Left
            public double dEndPlateProjRight;                       // End Plate: Projection Right
            public double dAngle;                                   // End Plate: Haunch Member Angle
            public int nBisectingLine;                              // End Plate: Rebate Angle (Default: 2, meaning Bisecting line)
            public double dEndPlateProjTop;                         // End Plate: Projection Top
            public double dEndPlateProjBottom;                      // End Plate: Projection Bottom 
            public int nSide1;                                      // End Plate: Side 1 (Unused, but initialised to prevent errors, as its value is not defined in the UI)
            public int nSide2;                                      // End Plate: Side 2 (Unused, but initialised to prevent errors, as its value is not defined in the UI)
            public int nHeightHaunchChoice;                         // Haunch: Height Choice (Default: 2, meaning Vertical height)
            public string sHaunchClass1;                            // Haunch: Class 1
            public string sHaunchSection1;                          // Haunch: Section 1
            public double dHaunchHeight;                            // Haunch: Vertical Height  (This is a required value by the custom UI, and it has no default value)
            public double dHaunchLength;                            // Haunch: Length (This is a required value by the custom UI, and it has no default value)
            public int nLengthHaunchChoice1;                        // Haunch: Length Choice 1  (Default: 2, meaning Length)
            public double dHaunchChamfer1;                          // Haunch: Chamfer 1
            public double dHaunchChamfer2;                          // Haunch: Chamfer 2
            public double dHaunchChamfer3;                          // Haunch: Chamfer 3
            public int nSameAsRafter1;                              // Additional Plates: Same as Rafter  Flange Plate 1 (Default: 0, meaning Unchecked)
            public double dFlangePlateWidth1;                       // Additional Plates: Top Flange Width
            public double dFlangePlateThickness1;                   // Additional Plates: Flange Plate: Thickness   (This is a required value by the custom UI, and it has no default value)
            public double dWebPlateThickness1;                      // Additional Plates: Web Plate: Thickness       (This is a required value by the custom UI, and it has no default value)
            public double dAdditionalPlateThickness;                // Additional Plates: Thickness
            public int nAdditionalPlateUnderHaunch;                 // Additional Plates: Under the Haunch (Default: 0, meaning Unchecked)
            #region Bolts
            public double dBoltsDiameter;                           // Bolts: Diameter
            public string sBoltsType;                               // Bolts: Type   
            public string sBoltsGrade;                              // Bolts: Grade
            public string sBoltAssembly;                            // Bolts: Assembly
            public double dHoleTolerance;                           // Bolts: Tolerance
            public double dBoltsHorDistance;                        // Bolts: Horizontal Distance
            public int nBoltsNumberPerSide;                         // Bolts: Number of Bolts per Side Per Group
            public double dBoltsIntermDistance;                     // Bolts: Intermediate Distance
            public int nBoltsDistanceToPreviousBolt;                // Bolts: Distance to Flange/Previous Bolt (Default: 2, meaning Distance to Leftmost Bolt of Previous Group)
            public double dBoltsGroup1Distance;                     // Bolts: 1st Group, Flange Distance
            public double dBoltsGroup1LinesDist;                    // Bolts: 1st Group, Distance Between Lines
            public int nBoltsGroup1LinesNumber;                     // Bolts: 1st Group, No. of Lines
            public double dBoltsGroup2Distance;                     // Bolts: 2nd Group, Flange Distance
            public double dBoltsGroup2LinesDist;                    // Bolts: 2nd Group, Distance Between Lines
            public int nBoltsGroup2LinesNumber;                     // Bolts: 2nd Group, No. of Lines
            public double dBoltsGroup3Distance;                     // Bolts: 3rd Group, Flange Distance
            public double dBoltsGroup3LinesDist;                    // Bolts: 3rd Group, Distance Between Lines
            public int nBoltsGroup3LinesNumber;                     // Bolts: 3rd Group, No. of Lines
            public double dBoltsGroup4Distance;                     // Bolts: 4th Group, Flange Distance
            public double dBoltsGroup4LinesDist;                    // Bolts: 4th Group, Distance Between Lines
            public int nBoltsGroup4LinesNumber;                     // Bolts: 4th Group, No. of Lines
            public int nBoltsGroup1Reinforcement;                   // Bolts: 1st Group Reinforcement (Default: 1, meaning Checked)
            public int nBoltsGroup2Reinforcement;                   // Bolts: 2nd Group Reinforcement (Default: 1, meaning Checked)
            public int nBoltsGroup3Reinforcement;                   // Bolts: 3rd Group Reinforcement (Default: 1, meaning Checked)
            public int nBoltsGroup4Reinforcement;                   // Bolts: 4th Group Reinforcement (Default: 1, meaning Checked)
            public double dBoltsReinforcementPlateThickness;        // Bolts: Reinforcement Plates Thickness (Default: 10 mm)
            #endregion
            #region Welds
            public double dEndPlWebWeldSize;                        // Welds: End Plate to Haunch Web
            public double dEndPlFlangeTopWeldSize;                  // Welds: End Plate to Haunch Flange Top
            public double dHaunchWebEndPlWeldSize;                  // Welds: Haunch Web to End Plate
            public int nAllAroundForEndPlate;                       // Welds: All Around for END Plate (Unused, as there is no visible', so initialised to prevent errors)
            public int nHaunchWebEndPlWeldType;                     // Welds: Type for Haunch Web to End Plate  (Unused, as there is no visible) , so initialised to prevent errors
            public double dHaunchFlangeBottomEndPlSize;             // Welds: Haunch Flange Bottom to End Plate
            public int nHaunchFlangeBottomEndPlType;                // Welds: Type for Haunch Flange Bottom to End Plate (Unused, as there is no visible) so initialised to prevent errors
            public double dHaunchWebMemberWeldSize;                 // Welds: Haunch Web to Main Member
            public int nHaunchWebMemberWeldType;                    // Welds: Type for Haunch Web to Main Member (Unused, as there is no visible) , so initialised to prevent errors
            #endregion
            #region Stiffeners
            public double dThicknessStiffener1;                     // Stiffeners: Thickness 1
            public double dThicknessStiffener2;                     // Stiffeners: Thickness 2
            public int nJustification1;                             // Stiffeners: Justification (Default: 0, meaning Left Justify)
            public int nStiffenerType1;                             // Stiffeners: Stiffener 1 Selected (Default: 0)
            public int nStiffenerType2;                             // Stiffeners: Stiffener 2 Selected (Default: 0) 
            public int nCornerFinish;                               // Stiffeners: Corner Finish (Default: 0, meaning No Corner Finish)
            public double dChamferSize;                             // Stiffeners: Corner Finish Chamfer Size
            public double dLengthStiffener1;                        // Stiffeners: Length: On Top Flange
            public double dLengthStiffener2;                        // Stiffeners: Length: On Lower Flange
            public int nSloped1;                                    // Stiffeners: Sloped on Top Flange (Default: 0, meaning Unchecked)
            public int nSloped2;                                    // Stiffeners: Sloped on Lower Flange (Default: 0, meaning Unchecked)
            public int nStiffenerSide;                              // Stiffeners: Side (Default: 1, meaning Flange)
            public int nStiffenerMember;                            // Stiffeners: Member (Default: 1, meaning One Side)
            public double dBeamStiffenerThickness;                  // Stiffeners: Beam Stiffener Thickness
            public double dBeamStiffenerOffset;                     // Stiffeners: Beam Stiffener Offset
            #endregion
        };
        #endregion

        #region EndPlate Methods.
        // calculate Hf : distance between flanges of members.
        private double getHf(JointFillerData fillerData, double dSecBeamHeight, double dSecBeamFlange)
        {
            // get HF
            double fHf = dSecBeamHeight - dSecBeamFlange;
            // When nSide2 is 0 the result is just the beam height minus one flange, e.g. 400 -
            // 13.5 = 386.5; every other value takes the haunch geometry into account.
            if (fillerData.nSide2 != 0)
            {
                // InputObjects[0] is treated as the secondary beam and InputObjects[1] as the main
                // beam, so the joint's input order decides which is which.
                AstSTEELAUTOMATIONLib.IBeam secBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
                AstSTEELAUTOMATIONLib.IBeam mainBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];

                AstSTEELAUTOMATIONLib.IVector3d projZVector = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
                AstSTEELAUTOMATIONLib.IVector3d vectFromSecBeamToProject = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
                GetPlateDirections(fillerData, 
                    out AstSTEELAUTOMATIONLib.IVector3d platDirZ, out AstSTEELAUTOMATIONLib.IVector3d platDirY, out AstSTEELAUTOMATIONLib.IVector3d platDirX,
                    out AstSTEELAUTOMATIONLib.IPoint3d platOrigin, out AstSTEELAUTOMATIONLib.IPoint3d platCenter, out AstSTEELAUTOMATIONLib.IPlane platePlane);

                projZVector = secBeam.PhysicalCSMid.ZAxis;
                vectFromSecBeamToProject = secBeam.PhysicalCSMid.XAxis;

                AstSTEELAUTOMATIONLib.IPoint3d originOfSecBeam = secBeam.PhysicalCSMid.Origin;
                AstSTEELAUTOMATIONLib.IPoint3d endBeamSec = secBeam.PhysicalCSMid.Origin;  // origin + lenght

                // Scaling the secondary beam X axis to the haunch length puts endBeamSec one
                // haunch length along that beam from its origin.
                vectFromSecBeamToProject.Normalize();
                vectFromSecBeamToProject.Multiply(m_dHaunchLength);

                endBeamSec.Add(vectFromSecBeamToProject);      // endpoint
                                                               // projecting end point on the main beams (it works for any beams angle, nut it is better if it is always 90);
                AstSTEELAUTOMATIONLib.IPlane p = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
                // Both haunch points are flattened onto this plane, which passes through the
                // secondary beam origin and is normal to the main beam Z axis.
                p.CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, mainBeam.PhysicalCSMid.ZAxis);

                originOfSecBeam.Project(p, projZVector);
                endBeamSec.Project(p, projZVector);
                // projZVector is resized only after both projections have used it as a direction.
                // From here on it is an offset of length m_dHaunchHeight against the secondary
                // beam Z axis.
                projZVector.Normalize();
                projZVector.Multiply(-m_dHaunchHeight);
                // ZVector is pointing inside the beam, so moving originOfSecBeam on Z coordinate.
                originOfSecBeam.Add(projZVector);
                // This direction runs from the end point to the lowered origin, which gives the
                // slope of the haunch lower edge.
                AstSTEELAUTOMATIONLib.IVector3d vecAngle = originOfSecBeam.Subtract(endBeamSec);
                vecAngle.Normalize();

                // The angle is folded so that the cosine below is non-negative: above 180° it is
                // mirrored, and above 90° it is reduced by 90°, so 120° becomes 30°.
                double dAngleZY = vecAngle.GetAngle(mainBeam.PhysicalCSMid.XAxis);
                if (dAngleZY > Math.PI)
                    dAngleZY = (2 * Math.PI) - dAngleZY;    //this will go from Zero to 180degree(PI)
                if (dAngleZY > Math.PI / 2)
                    dAngleZY -= Math.PI / 2;                //this will go from 0 to 90degree(PI/2) and then subtract 90degree(PI/2)
                double dMemberDim = 0;
                // With nSide2 == 1 the thickness comes from the haunch profile; any other non-zero
                // value uses the flange plate thickness. Dividing by the cosine gives the
                // thickness measured along the slope, e.g. 10 / cos 60° = 20.
                if (1 == fillerData.nSide2)
                {
                    // The profile object is re-created from the haunch class and section only so
                    // that its plate thickness can be read.
                    AstSTEELAUTOMATIONLib.IProfType profType = (AstSTEELAUTOMATIONLib.IProfType)((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType();
                    profType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                    dMemberDim = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kThicknessPlates) / (Math.Cos(dAngleZY));
                }
                else
                    dMemberDim = fillerData.dFlangePlateThickness1 / (Math.Cos(dAngleZY));

                // Example: height 400, flange 13.5, haunch height 300 and member dimension 20 give
                // 400 - 6.75 + 300 - 10 = 683.25.
                fHf = dSecBeamHeight - dSecBeamFlange / 2 + m_dHaunchHeight - dMemberDim / 2;
            }
            return fHf;
        }
        #endregion

        #region Bolts Methods.
        // Calculate F(e,wl) - Length Effective per Bolt.
        private double getFEWL(double dTopOffset, double dLeftOffset, double dRightOffset, double dFlangeThickness, JointDesignUtils.ProfileData profData)
        {
            // The result is the sum of a left part, a right part and a top part. Each side adds
            // (W/2 - tw/2 - R) + W/2. A negative side offset shortens both terms by that offset,
            // and an offset of zero or above adds nothing extra.
            double fEwl = 0;

            // Utils.Equals lets an offset within tolerance of zero count as zero instead of as a
            // small negative value.
            if (JointDesignUtils.Utils.Equals(dLeftOffset, 0) || dLeftOffset > 0)
            {
                // Example with W = 180, tw = 8.6 and R = 21: 64.7 + 90 = 154.7 per side. A left
                // offset of -10 gives 54.7 + 80 = 134.7 instead.
                fEwl += profData.W / 2 - profData.tw / 2 - profData.R;
                fEwl += profData.W / 2;
            }
            else
            {
                fEwl += profData.W / 2 - profData.tw / 2 - profData.R + dLeftOffset;
                fEwl += profData.W / 2 + dLeftOffset;
            }

            if (JointDesignUtils.Utils.Equals(dRightOffset, 0) || dRightOffset > 0)
            {
                fEwl += profData.W / 2 - profData.tw / 2 - profData.R;
                fEwl += profData.W / 2;
            }
            else
            {
                fEwl += profData.W / 2 - profData.tw / 2 - profData.R + dRightOffset;
                fEwl += profData.W / 2 + dRightOffset;
            }

            // A top offset of zero or above adds twice the flange thickness, e.g. 2 × 14 = 28.
            if (JointDesignUtils.Utils.Equals(dTopOffset, 0) || dTopOffset > 0)
            {
                fEwl += 2 * dFlangeThickness;
            }
            else
            {
                // A negative top offset smaller in size than the flange thickness adds twice the
                // remaining thickness, e.g. 2 × (14 - 5) = 18.
                if (Math.Abs(dTopOffset) < dFlangeThickness)
                {
                    fEwl += 2 * (dFlangeThickness + dTopOffset);
                }
                else
                {
                    // Once the top offset reaches the full flange thickness, the whole length is
                    // reset to 0, including the side parts already added.
                    fEwl = 0;
                }
            }

            return fEwl;
        }

        // get Bolts distances and number to use in joint calculation.
        private List<JointDesignUtils.BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            JointDesignUtils.BoltInfo boltInfo = new JointDesignUtils.BoltInfo();
            boltInfo.Name = ACDAAC.Instance.getBoltName(1);
            boltInfo.BoltType = fillerData.sBoltsType;
            boltInfo.Diameter = fillerData.dBoltsDiameter;
            boltInfo.Number = (fillerData.nBoltsGroup1LinesNumber + fillerData.nBoltsGroup2LinesNumber + fillerData.nBoltsGroup3LinesNumber +
                fillerData.nBoltsGroup4LinesNumber) * 2 * fillerData.nBoltsNumberPerSide;
            boltInfo.Grade = fillerData.sBoltsGrade;
            boltInfo.Assembly = fillerData.sBoltAssembly;
            boltInfo.HoleDiameter = fillerData.dHoleTolerance;
            double boltArea;
            JointDesignUtils.Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out boltArea);
            boltInfo.Area = boltArea;
            // With no bolts the list is returned empty rather than holding an entry whose Number
            // is 0.
            if (boltInfo.Number != 0)
                return new List<JointDesignUtils.BoltInfo> { boltInfo };
            else
                return new List<JointDesignUtils.BoltInfo>() { };
        }
        #endregion
    }
}
