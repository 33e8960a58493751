/*
 * Computes the start point, end point and an intermediate point (ptCen) of a single haunch at an
 * apex joint, then derives two weld lengths from them. The method takes two direction vectors,
 * plate points and a plane, and reads the first input beam of m_joint together with the length and
 * height choices in the filler data. Straight rafters are solved with triangle trigonometry: law
 * of cosines, closed forms, or a fixed 0.001 step search. Bent rafters are solved on a circle
 * concentric with the beam's system-line arc, using rotation searches whose step is halved on each
 * pass. Afterwards it writes m_dWeldLengthBeamWeb and m_dWeldLengthFlangeWeb from the shared
 * fields m_PlateNormal and m_PlateDir. The caller's vCoord1, vCoord2 and spPlane are changed in
 * place along the way.
 */
using System;
using System.Drawing;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using System.Windows.Forms;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {
        #region Methods

        /// <summary>
        /// Places m_HaunchStart at PointPlate4 offset along vCoord2 by the haunch length at the end
        /// plate, and m_HaunchEnd and ptCen along vCoord1 (straight rafters) or on the concentric
        /// circle (bent rafters). vCoord1 and vCoord2 are normalized and rescaled in place, and
        /// spPlane may be translated, so the caller's objects do not keep their input values.
        /// </summary>
        private eJointStatus getHaunchDirections(JointFillerData fillerData, 
                                                 IVector3d vCoord1, 
                                                 IVector3d vCoord2, 
                                                 IVector3d normal1,
                                                 IPoint3d PointPlate4, 
                                                 IPoint3d PointPlate1, 
                                                 IPlane spPlane,
                                                 out IPoint3d m_HaunchStart, 
                                                 out IPoint3d m_HaunchEnd)
        {

            // No branch below reassigns this status, so the method returns eJointStatus_UPDATED
            // once it reaches the end.
            eJointStatus nStatus = eJointStatus.eJointStatus_UPDATED;

            // Rafter1 member and properties
            IBeam beamRafter1 = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]; 
            beamRafter1.IsKindOf(eClassType.eBentBeam); // Rafter1
            // This is the height entered in the filler data, not the section height; every height
            // choice except 4 is based on it.
            double dRafter1Height = fillerData.dHaunchHeight;

            // Haunch height is the same as the rafter height 
            double dHaunchHeightAtStartMm;
            // Section height of the main beam; it only matters when nSameAsRafter1 is 1 and height
            // choice 4 is used.
            double dRafter1HeightMm = m_MainBeamData.H;

            // Only the value 1 selects the section height; any other value falls back to the
            // filler haunch height. The result is read only by the height-choice-4 formulas.
            if (1 == fillerData.nSameAsRafter1)
                dHaunchHeightAtStartMm = dRafter1HeightMm;
            else
                dHaunchHeightAtStartMm = dRafter1Height;

            double dClipPlateThickness = 0;

            // Haunch length variables

            double dHaunchLength1 = 0;
            // Length measured along vCoord1 from the plate point to ptCen; it stays 0 if no branch
            // assigns it.
            double dHaunchLengthOnTopFlange = 0;

            // Choices 0 and 1 use the raw haunch length; choice 1 also selects the
            // perpendicular-to-web solution further down. Choice 2 removes end plate thickness and
            // construction gap, e.g. 600 - 20 - 5 = 575. Any value outside 0..3 leaves the length
            // at 0.
            switch (fillerData.nLengthHaunchChoice1)
            {
                case 0:
                    dHaunchLength1 = fillerData.dHaunchLength;
                    break;

                case 1:
                    dHaunchLength1 = fillerData.dHaunchLength;
                    break;

                case 2:
                    dHaunchLength1 = fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap;
                    break;

                case 3:
                    dHaunchLength1 = fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap - dClipPlateThickness / 2;
                    break;
            }

            //Find distance from Plate Point(P1) to Plate Point(P2): for Haunch Height adequate calculations

            double dHPlate1 = 0;
            // Distance between the two plate points; height choices 0 and 1 reduce the haunch
            // height by all or half of it.
            double dLPlate1 = PointPlate4.DistanceTo(PointPlate1);

            // Example with height 400 and plate distance 100: choice 0 gives 300, choice 1 gives
            // 350, and choices 2 to 4 keep 400. Any other value leaves dHPlate1 at 0.
            switch (fillerData.nHeightHaunchChoice)
            {
                case 0:
                    dHPlate1 = dRafter1Height - dLPlate1;
                    break;

                case 1:
                    dHPlate1 = dRafter1Height - dLPlate1 / 2;
                    break;

                case 2:
                    dHPlate1 = dRafter1Height;
                    break;

                case 3:
                    dHPlate1 = dRafter1Height;
                    break;

                case 4:
                    dHPlate1 = dRafter1Height;
                    break;
            }

            // Selects between the triangle solution for straight rafters and the arc-based
            // solution for bent rafters.
            bool bIsBentBeam = beamRafter1.IsKindOf(eClassType.eBentBeam);

            // Check case : straight beams, bent beams

            IPoint3d pntPlate4Ast = (IPoint3d)new DSCGEOMCOMLib.Point3dClass(); // copy
            // All offsets are built from this copy, so PointPlate4 itself is not moved by the Add
            // calls below.
            pntPlate4Ast.setFrom(PointPlate4);
            double dHaunchLengthAtEnd = 0;
            double dDifferenceHeightChordHeight1 = 0;
            double dLengthAtEndPage = 0;
            double dDistance = 0;
            double dPointDistance = 0;

            // Chooses the direction in which spPlane is shifted before it is intersected with the
            // arc; with the value 1 set here, the plane is shifted by minus the haunch length.
            int nSign = 1;

            IPoint3d pIntersectHaunch = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pEnd = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptCen = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            // Both out points are allocated before any branch, so the caller always receives point
            // objects even when an intersection below finds fewer than two points and leaves them
            // unset.
            m_HaunchStart = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            m_HaunchEnd = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            double dAngleBetweenRafters;
            double dComputedHaunchLength;
            double dComputedAngle;
            double dLengthStep1;
            double dLengthStep2;
            double dDifferenceHeight;
            double dDeduct;
            double dDeduct1;
            double dAngleBC;
            double dLengthTangB;
            double dAngleA;
            double dAngleC;
            double dAngleOC;
            IPoint3d pHaunchStart;
            IVector3d vHaunchStart;
            IPlane plHaunchStart;
            double dDistanceHaunchLengthAvg;
            IArc3d arHaunchStart;
            IVector3d currentNormal;
            IVector3d normal;
            IVector3d vectXY;
            int nCount;
            IPoint3d pStart;
            IPoint3d ptGeom2;
            IPoint3d ptDim;
            IPoint3d pB10Pnt;
            IPoint3d pB20Pnt;
            IPoint3d pT1;
            double dTempDistance;
            double dTempTopDistance;
            double dAngleRafters;
            IVector3d vTranslate;
            IPoint3d pTranslate;
            double dabsolute;
            double dmin;
            IPoint3d pMinPoint;
            IPoint3d pMaxPoint;
            // Receives the intersection count from intersectWithArc in the bent, height-choice-4
            // search.
            int nReturn = 0;

            //=====================================
            //                  Straight beams
            //=====================================

            if (!bIsBentBeam)
            {
                // Angles between rafters
                dAngleBetweenRafters = vCoord2.GetAngle(vCoord1); // alpha >  0

                //Haunch length must be perpendicular with the web plane
                if (fillerData.nLengthHaunchChoice1 == 1)
                {
                    // Starting at 0 makes the equality loops below run at least once, unless the
                    // target length is itself 0 within the Utils.Equals tolerance.
                    dComputedHaunchLength = 0;
                    // For choices 0 to 2 the end-plate length is just the adjusted height, and
                    // getHaunchDimensions supplies the top-flange length and the chamfer extension
                    // dDistance.
                    if (fillerData.nHeightHaunchChoice == 0 ||
                        fillerData.nHeightHaunchChoice == 1 ||
                        fillerData.nHeightHaunchChoice == 2)
                    {
                        dHaunchLengthAtEnd = dHPlate1;
                        getHaunchDimensions(spPlane, pntPlate4Ast, vCoord1, vCoord2, dHPlate1,
                                           dHaunchLength1, fillerData.dHaunchChamfer1, out dHaunchLengthOnTopFlange, out dDistance);
                    }

                    else
                        if (fillerData.nHeightHaunchChoice == 3)
                        {
                            // With a chamfer, no closed form is used. The target length is reduced
                            // by a growing step until the length recomputed from the triangle,
                            // minus the chamfer legs, matches dHaunchLength1 under Utils.Equals.
                            if (fillerData.dHaunchChamfer1 != 0)
                            {
                                dComputedAngle = 0;
                                dLengthStep1 = 0;
                                while (!JointDesignUtils.Utils.Equals(dHaunchLength1, dComputedHaunchLength))
                                {
                                    // Top-flange side of the triangle: the stepped length divided
                                    // by sin(alpha). For example, at alpha = 90° and step 0 it
                                    // equals the haunch length.
                                    dHaunchLengthOnTopFlange = (dHaunchLength1 - dLengthStep1) / Math.Sin(dAngleBetweenRafters);
                                    dDifferenceHeight = dHPlate1 - fillerData.dHaunchChamfer1;
                                    dDifferenceHeightChordHeight1 = Math.Sqrt(Math.Pow(dHaunchLengthOnTopFlange, 2) - Math.Pow(dDifferenceHeight, 2));
                                    // Angle between the top-flange side and the leg of length
                                    // (height - chamfer), taken from the right triangle formed by
                                    // those two sides.
                                    dComputedAngle = Math.Asin(dDifferenceHeightChordHeight1 / dHaunchLengthOnTopFlange);// Computed angle for Haunch length at Top vs Haunch Length circle
                                    dLengthAtEndPage = dHPlate1 / Math.Cos(dAngleBetweenRafters - dComputedAngle);
                                    // Law of cosines: the third side between the end-plate length
                                    // and the top-flange length, with the rafter angle alpha as
                                    // the included angle.
                                    double dDifferenceBC = Math.Sqrt(Math.Pow(dLengthAtEndPage, 2) + Math.Pow(dHaunchLengthOnTopFlange, 2) - 2 * dHaunchLengthOnTopFlange * dLengthAtEndPage * Math.Cos(dAngleBetweenRafters));
                                    dAngleA = Math.Asin(dHPlate1 / dLengthAtEndPage);
                                    // Effective haunch length: the side measured past the chamfer
                                    // leg, minus the part the chamfer removes at angle A.
                                    dComputedHaunchLength = Math.Sqrt(Math.Pow(dDifferenceBC, 2) - Math.Pow(fillerData.dHaunchChamfer1, 2)) - fillerData.dHaunchChamfer1 / Math.Tan(dAngleA);
                                    // Steps of 0.001 mean the number of passes grows with how far
                                    // the stepped length must drop below the target.
                                    dLengthStep1 += 0.001;
                                }

                                // Extension past ptCen to the haunch end, caused by the chamfer
                                // being inclined by the computed angle.
                                dDistance = fillerData.dHaunchChamfer1 / Math.Cos(dComputedAngle);
                                dHaunchLengthAtEnd = dLengthAtEndPage;
                            }
                            else
                            {
                                // Without a chamfer, the top-flange length solves sin²α·x² - D·x +
                                // D1/4 = 0 with x = top², and the larger root is taken. This needs
                                // D² ≥ D1, otherwise Sqrt returns NaN.
                                dDeduct = (2 * dHPlate1 * dHaunchLength1 * Math.Sin(dAngleBetweenRafters) * Math.Cos(dAngleBetweenRafters) + Math.Pow(dHaunchLength1, 2) * Math.Pow(Math.Sin(dAngleBetweenRafters), 2));
                                dDeduct1 = 4 * Math.Pow(Math.Sin(dAngleBetweenRafters), 2) * Math.Pow(dHPlate1, 2) * Math.Pow(dHaunchLength1, 2);
                                // Worked numbers for alpha = 90°, L = 1000, H = 300: D = 1e6, D1 =
                                // 3.6e11, the root is sqrt(6.4e11) = 8e5, so top² = (1e6 + 8e5) /
                                // 2 = 9e5 and the top length is about 948.7.
                                dHaunchLengthOnTopFlange = Math.Sqrt((dDeduct + Math.Sqrt(Math.Pow(dDeduct, 2) - dDeduct1)) / (2 * Math.Pow((Math.Sin(dAngleBetweenRafters)), 2)));
                                // The triangle area gives top·end·sinα = H·L; with the numbers
                                // above, end = 300·1000/948.7 ≈ 316.2.
                                dHaunchLengthAtEnd = (dHPlate1 * dHaunchLength1) / (dHaunchLengthOnTopFlange * Math.Sin(dAngleBetweenRafters));
                            }
                        }
                        else
                            if (fillerData.nHeightHaunchChoice == 4)
                            {
                                // Same 0.001 step search as choice 3, but based on the start
                                // height minus twice the chamfer.
                                dLengthStep2 = 0;
                                while (!JointDesignUtils.Utils.Equals(dHaunchLength1, dComputedHaunchLength))
                                {
                                    dHaunchLengthOnTopFlange = (dHaunchLength1 - dLengthStep2) / Math.Sin(dAngleBetweenRafters);
                                    // The Acos argument must stay within [-1, 1], so the
                                    // top-flange length must be at least (start height -
                                    // 2·chamfer); otherwise the angle is NaN.
                                    dAngleA = Math.Acos((dHaunchHeightAtStartMm - 2 * fillerData.dHaunchChamfer1) / dHaunchLengthOnTopFlange);
                                    dDistance = fillerData.dHaunchChamfer1 / (Math.Cos(dAngleA));

                                    // This is for OP vs Concave angle
                                    dLengthAtEndPage = (dHaunchHeightAtStartMm - fillerData.dHaunchChamfer1) / Math.Cos(dAngleBetweenRafters - dAngleA);
                                    // Law of cosines between the top-flange length and the
                                    // end-plate length around alpha, giving the diagonal from
                                    // which the chamfer is cut.
                                    dDifferenceHeightChordHeight1 = Math.Sqrt(Math.Pow(dHaunchLengthOnTopFlange, 2) + Math.Pow(dLengthAtEndPage, 2) - 2 * dHaunchLengthOnTopFlange * dLengthAtEndPage * Math.Cos(dAngleBetweenRafters));
                                    // Angle at the diagonal: the sine-rule angle opposite the top
                                    // flange plus the angle taken up by the chamfer across the
                                    // diagonal.
                                    dAngleBC = Math.Asin(dHaunchLengthOnTopFlange * Math.Sin(dAngleBetweenRafters) / dDifferenceHeightChordHeight1) + Math.Asin(fillerData.dHaunchChamfer1 / dDifferenceHeightChordHeight1);
                                    dComputedHaunchLength = Math.Sqrt(Math.Pow(dDifferenceHeightChordHeight1, 2) - Math.Pow(fillerData.dHaunchChamfer1, 2)) - (fillerData.dHaunchChamfer1 / Math.Tan(dAngleBC));
                                    dLengthStep2 += 0.001;
                                }
                                // Keeps the end-plate length from the last pass of the search.
                                dHaunchLengthAtEnd = dLengthAtEndPage;
                            }
                }

                else if (fillerData.nLengthHaunchChoice1 != 1)
                {
                    // Converts the length measured perpendicular to the other rafter into a length
                    // along the top flange. For example, L = 500 at 60° gives 500 / 0.866 ≈ 577.4;
                    // obtuse angles use the sine of the supplement.
                    if (dAngleBetweenRafters <= Math.PI / 2)
                        dHaunchLengthOnTopFlange = dHaunchLength1 / Math.Sin(dAngleBetweenRafters);

                    else
                       if (dAngleBetweenRafters > Math.PI / 2)
                    {
                        dAngleC = Math.PI - dAngleBetweenRafters;
                        dHaunchLengthOnTopFlange = dHaunchLength1 / Math.Sin(dAngleC);
                    }

                    if (fillerData.nHeightHaunchChoice == 0 ||
                        fillerData.nHeightHaunchChoice == 1 ||
                        fillerData.nHeightHaunchChoice == 2)
                    {
                        // Law of cosines: the diagonal from the end of the plate height to the end
                        // of the top flange, with alpha as the included angle.
                        dDifferenceHeightChordHeight1 = Math.Sqrt(Math.Pow(dHaunchLengthOnTopFlange, 2) + Math.Pow(dHPlate1, 2) - 2 * dHaunchLengthOnTopFlange * dHPlate1 * Math.Cos(dAngleBetweenRafters));
                        // Angle A is the angle at the height side found by the law of cosines,
                        // plus the extra angle the chamfer takes up across the diagonal.
                        dAngleA = Math.Acos((Math.Pow(dHPlate1, 2) + Math.Pow(dDifferenceHeightChordHeight1, 2) - Math.Pow(dHaunchLengthOnTopFlange, 2)) / (2 * dHPlate1 * dDifferenceHeightChordHeight1)) + Math.Asin(fillerData.dHaunchChamfer1 / dDifferenceHeightChordHeight1);
                        // The chamfer extension is measured along the flange, so it is divided by
                        // the cosine of A's deviation from the direction perpendicular to the
                        // flange.
                        dDistance = fillerData.dHaunchChamfer1 / Math.Cos(dAngleBetweenRafters - (Math.PI / 2) + dAngleA);
                        dHaunchLengthAtEnd = dHPlate1;
                    }
                    else
                        if (fillerData.nHeightHaunchChoice == 3)
                    {
                        // Tangent leg: the height that is left once the chamfer is removed; the
                        // chord comes from the right triangle with the top-flange length as
                        // hypotenuse.
                        dLengthTangB = dHPlate1 - fillerData.dHaunchChamfer1;
                        dDifferenceHeightChordHeight1 = Math.Sqrt(Math.Pow(dHaunchLengthOnTopFlange, 2) - Math.Pow(dLengthTangB, 2));
                        dAngleA = Math.Asin(dDifferenceHeightChordHeight1 / dHaunchLengthOnTopFlange);
                        // The end-plate length stretches as alpha departs from A. When alpha
                        // equals A it equals the height.
                        dLengthAtEndPage = dHPlate1 / Math.Cos(dAngleBetweenRafters - dAngleA);
                        dDistance = fillerData.dHaunchChamfer1 / Math.Cos(dAngleA);
                        dHaunchLengthAtEnd = dLengthAtEndPage;
                    }
                    else
                        if (fillerData.nHeightHaunchChoice == 4)
                    {
                        // Acos needs (start height - 2·chamfer) ≤ top-flange length; otherwise the
                        // angle is NaN.
                        dAngleA = Math.Acos((dHaunchHeightAtStartMm - 2 * fillerData.dHaunchChamfer1) / dHaunchLengthOnTopFlange);
                        dDistance = fillerData.dHaunchChamfer1 / Math.Cos(dAngleA);
                        dLengthAtEndPage = (dHaunchHeightAtStartMm - fillerData.dHaunchChamfer1) / Math.Cos(dAngleBetweenRafters - dAngleA);
                        dHaunchLengthAtEnd = dLengthAtEndPage;
                    }


                }

                // All three output points start at the plate point and are then moved by their own
                // lengths along vCoord2 or vCoord1.
                m_HaunchStart.setFrom(pntPlate4Ast);
                m_HaunchEnd.setFrom(pntPlate4Ast);
                ptCen.setFrom(pntPlate4Ast);

                // Normalizing before Multiply turns the vector into an exact offset of
                // dHaunchLengthAtEnd, whatever its input length.
                vCoord2.Normalize();
                vCoord2.Multiply(dHaunchLengthAtEnd);

                m_HaunchStart.Add(vCoord2);

                vCoord1.Normalize();
                // The haunch end sits past ptCen by the chamfer extension dDistance.
                vCoord1.Multiply(dHaunchLengthOnTopFlange + dDistance);

                m_HaunchEnd.Add(vCoord1);

                // vCoord1 was scaled above, so it is normalized again before being rescaled for
                // ptCen.
                vCoord1.Normalize();
                vCoord1.Multiply(dHaunchLengthOnTopFlange);

                ptCen.Add(vCoord1);
            }

            //============================================
            //                  Bent beams
            //============================================
            else // bent beams
            {
                // The haunch is built on a circle concentric with the rafter's system-line arc;
                // its centre and normal come from that arc.
                IArc3d arc1 = ((IBentBeam)beamRafter1).get_SystemlineArc3d(true);
                pHaunchStart = arc1.Center;
                vHaunchStart = arc1.Normal;
                plHaunchStart = (IPlane)new DSCGEOMCOMLib.planeClass();

                plHaunchStart.CreateFromPointAndNormal(PointPlate4, vHaunchStart);
                // Projects the arc centre into the plane through PointPlate4, so the new circle
                // lies in the same plane as the plate point.
                pHaunchStart.orthoProject(plHaunchStart);

                dDistanceHaunchLengthAvg = pHaunchStart.DistanceTo(pntPlate4Ast);

                arHaunchStart = (IArc3d)new DSCGEOMCOMLib.Arc3dClass();
                // The circle passes through the plate point, because its radius is the distance
                // from the projected centre to that point.
                arHaunchStart.CreateFromPointAndNormal(pHaunchStart, vHaunchStart, dDistanceHaunchLengthAvg);

                pB20Pnt = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                pB10Pnt = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                pB20Pnt.setFrom(pntPlate4Ast);

                vCoord2.Normalize();

                // Helper points 200 units along each direction give the chord vector vectXY that
                // getNormal uses to orient the rotation axis currentNormal.
                vCoord2.Multiply(200);

                pB20Pnt.Add(vCoord2);

                pB10Pnt.setFrom(pntPlate4Ast);

                vCoord1.Normalize();

                vCoord1.Multiply(200);

                pB10Pnt.Add(vCoord1);

                vectXY = pB10Pnt.Subtract(pB20Pnt);

                // currentNormal is the axis for every RotateBy below in the bent branch, so its
                // sign sets the direction of rotation.
                getNormal(vCoord1, vCoord2, vectXY, out currentNormal);

                if (1 == fillerData.nLengthHaunchChoice1)
                {
                    // Search settings: stop once the error is below 0.01, or after nCount = 200
                    // passes.
                    dTempDistance = 0;
                    double dInterval = 0.01;
                    dAngleRafters = 0;
                    normal = spPlane.Normal;
                    nCount = 200;
                    if (fillerData.nHeightHaunchChoice == 0 ||
                    fillerData.nHeightHaunchChoice == 1 ||
                    fillerData.nHeightHaunchChoice == 2)
                    {
                        // As for straight rafters, the start point sits at the adjusted height
                        // along vCoord2.
                        dHaunchLengthAtEnd = dHPlate1;
                        m_HaunchStart.setFrom(pntPlate4Ast);
                        vCoord2.Normalize();
                        vCoord2.Multiply(dHaunchLengthAtEnd);

                        m_HaunchStart.Add(vCoord2);

                        // pT1 is the point on the circle chosen by getCirclePoint for the haunch
                        // length; the search begins from the direction toward it.
                        getCirclePoint(spPlane, arHaunchStart, m_HaunchStart, vCoord1, dHaunchLength1, out pT1);
                        vTranslate = pT1.Subtract(m_HaunchStart);

                        dAngleRafters = vTranslate.GetAngle(vCoord2);
                        // The first rotation step is half the angle between that direction and
                        // vCoord2; the loop halves it on each pass.
                        dAngleRafters = dAngleRafters / 2;

                        pStart = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        ptGeom2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        ptDim = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        pStart.setFrom(pT1);

                        IPlane plHaunchGeom1 = (IPlane)new DSCGEOMCOMLib.planeClass();
                        IPlane plHauchGeom2 = (IPlane)new DSCGEOMCOMLib.planeClass();

                        do
                        {
                            nCount--;

                            pStart.setFrom(m_HaunchStart);

                            // Rotations accumulate on vTranslate, so each pass turns the direction
                            // by the current step from where the previous pass left it.
                            vTranslate.RotateBy(currentNormal, dAngleRafters);

                            pStart.Add(vTranslate);

                            plHaunchGeom1.CreateFromPointAndNormal(pStart, normal);

                            IVector3d pt2 = vTranslate.CrossProduct(currentNormal);

                            plHauchGeom2.CreateFromPointAndNormal(pStart, pt2);

                            ptGeom2.setFrom(pntPlate4Ast);

                            // Projects the plate point along the beam onto the plane through the
                            // trial point, giving where the top flange meets that plane.
                            JointDesignUtils.Utils.projectAlongBeam(beamRafter1, plHaunchGeom1, pStart, ref ptGeom2);

                            ptDim.setFrom(ptGeom2);
                            ptDim.orthoProject(plHauchGeom2);

                            // Measures how far that flange point lies from the plane perpendicular
                            // to the trial direction; the search drives this distance toward the
                            // chamfer size.
                            dTempTopDistance = ptGeom2.DistanceTo(ptDim);

                            dTempDistance = Math.Abs(dTempTopDistance - fillerData.dHaunchChamfer1);

                            dAngleRafters = dAngleRafters / 2;
                            // If the step is still heading in the direction that increases the
                            // error, it is reversed. Example: step 0.2 halves to 0.1, and if the
                            // distance is still above the chamfer it becomes -0.1.
                            if ((dTempTopDistance) > fillerData.dHaunchChamfer1 && dAngleRafters > 0 || (dTempTopDistance) < fillerData.dHaunchChamfer1 && dAngleRafters < 0)
                                dAngleRafters *= -1;

                        } while (dTempDistance > dInterval && nCount > 0);

                        ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                        IPoint3dArray ptArray;

                        // A line through the final trial point along vCoord2 meets the circle; the
                        // intersection nearer the plate point becomes ptCen. With fewer than two
                        // intersections ptCen keeps its previous value.
                        line.CreateFromVectorAndPoint(pStart, vCoord2);

                        ptArray = line.IntersectCurve((ICurve3d)arHaunchStart);

                        if ((int)ptArray.Count > 1)
                        {
                            pIntersectHaunch = ptArray[0];
                            pEnd = ptArray[1];

                            double dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                            double dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                            if (dToFirstPointDist < dDisttoLast)
                            {
                                ptCen.setFrom(pIntersectHaunch);
                            }
                            else
                            {
                                ptCen.setFrom(pEnd);
                            }
                        }

                        // The line from the start point through the final trial point meets the
                        // circle, and the nearer intersection becomes the haunch end.
                        IVector3d HaunchTopFlangeLengthRot = pStart.Subtract(m_HaunchStart);
                        line.CreateFromVectorAndPoint(m_HaunchStart, HaunchTopFlangeLengthRot);
                        ptArray = line.IntersectCurve((ICurve3d)arHaunchStart);
                        if ((int)ptArray.Count > 1)
                        {
                            pIntersectHaunch = ptArray[0];
                            pEnd = ptArray[1];

                            double dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                            double dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                            if (dToFirstPointDist < dDisttoLast)
                            {
                                m_HaunchEnd.setFrom(pIntersectHaunch);
                            }
                            else
                            {
                                m_HaunchEnd.setFrom(pEnd);
                            }
                        }
                    }
                    else if (3 == fillerData.nHeightHaunchChoice)
                    {
                        // Height choice 3 starts from the circle point at the rafter-height
                        // distance from the plate point.
                        getCirclePoint(spPlane, arHaunchStart, pntPlate4Ast, vCoord1, dRafter1Height, out pT1);

                        IVector3d newVectHunch1 = pT1.Subtract(pntPlate4Ast);

                        newVectHunch1.Normalize();

                        IVector3d newVectH = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

                        newVectH.setFrom(vCoord2);
                        newVectH.Multiply(-1);

                        newVectH.Normalize();

                        // The vector is flipped twice, so it points along vCoord2 with length
                        // (height - chamfer); for example 400 - 20 = 380.
                        newVectH.Multiply(-dRafter1Height + fillerData.dHaunchChamfer1);

                        dAngleRafters = newVectHunch1.GetAngle(newVectH);

                        // Math.Acos(-1) is π. Angles above 90° start with a step of π/4, and
                        // smaller angles start with half the angle.
                        if (dAngleRafters > Math.Acos(-1) / 2)
                        {
                            dAngleRafters = Math.Acos(-1) / 4;

                        }
                        else
                        {
                            dAngleRafters *= 0.5;
                        }

                        pTranslate = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        pMinPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        pMaxPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        IPlane pt = (IPlane)new DSCGEOMCOMLib.planeClass();

                        IVector3d vBeamZAxis = beamRafter1.cs.ZAxis;
                        IVector3d Vectordir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
                        Vectordir.setFrom(vCoord2);
                        Vectordir.Multiply(-1);


                        // This direction test only runs when the height vector is not parallel to
                        // the beam's Z axis.
                        if (newVectH.IsParallelWith(vBeamZAxis) == false)
                        {
                            pTranslate.setFrom(pntPlate4Ast);
                            pTranslate.Add(newVectH);

                            pt.CreateFromPointAndNormal(pTranslate, newVectH);

                            pMinPoint.setFrom(pntPlate4Ast);
                            pMaxPoint.setFrom(pntPlate4Ast);
                            pMinPoint.Project(pt, vCoord2);
                            // pMinPoint is the plate point projected along vCoord2 onto the trial
                            // plane, and pMaxPoint is the plate point projected along the beam
                            // onto it. The distance between them is the trial haunch length.
                            JointDesignUtils.Utils.projectAlongBeam(beamRafter1, pt, pTranslate, ref pMaxPoint);
 
                            dabsolute = pMinPoint.DistanceTo(pMaxPoint);

                            IPlane pl1 = (IPlane)new DSCGEOMCOMLib.planeClass();
                            pl1.CreateFromPointAndNormal(pMinPoint, Vectordir);

                            pMaxPoint.orthoProject(pl1);

                            IVector3d pVectorNew = pMaxPoint.Subtract(pMinPoint);
                            pVectorNew.Normalize();

                            // When the offset points along spPlane's normal and is still shorter
                            // than the target, the first rotation is reversed.
                            if (pVectorNew.IsCodirectionalWith(normal) && dabsolute < dHaunchLength1)
                            {
                                dAngleRafters *= -1;
                            }
                        }

                        // Rotation axis perpendicular to both rafter directions; its orientation
                        // depends on the order of the cross product.
                        IVector3d ptRotatePlane = vCoord1.CrossProduct(vCoord2);

                        do
                        {
                            nCount--;
                            pTranslate.setFrom(pntPlate4Ast);

                            // Rotations accumulate on newVectH, and the tip plane is rebuilt from
                            // each new direction.
                            newVectH.RotateBy(ptRotatePlane, -dAngleRafters);
                            pTranslate.Add(newVectH);
                            pt.CreateFromPointAndNormal(pTranslate, newVectH);

                            pMinPoint.setFrom(pntPlate4Ast);
                            pMaxPoint.setFrom(pntPlate4Ast);
                            pMinPoint.Project(pt, vCoord2);

                            JointDesignUtils.Utils.projectAlongBeam(beamRafter1, pt, pTranslate, ref pMaxPoint);

                            dmin = pMinPoint.DistanceTo(pMaxPoint);

                            dTempDistance = Math.Abs(dmin - dHaunchLength1);

                            dAngleRafters = dAngleRafters / 2;

                            // The step halves on each pass and flips when the trial length
                            // overshoots. The search shares the 200-pass budget and the 0.01
                            // tolerance with the other loop.
                            if (dmin > dHaunchLength1 && dAngleRafters < 0 || dmin < dHaunchLength1 && dAngleRafters > 0)
                            {
                                dAngleRafters *= -1;
                            }

                        } while (dTempDistance > dInterval && nCount > 0);

                        ptCen.setFrom(pMaxPoint);
                        // Shifting the tip plane by the chamfer places start and end on the
                        // chamfered edge, while ptCen keeps the unshifted beam-projected point.
                        pt.Translate(fillerData.dHaunchChamfer1);
                        pMinPoint.Project(pt, vCoord2);
                        pMaxPoint.orthoProject(pt);
                        m_HaunchStart.setFrom(pMinPoint);
                        m_HaunchEnd.setFrom(pMaxPoint);

                        dHaunchLengthAtEnd = pntPlate4Ast.DistanceTo(m_HaunchStart);
                    }

                    else if (4 == fillerData.nHeightHaunchChoice)
                    {
                        // Bent version of the 0.001 step search, in which the rafter angle is
                        // taken again from the circle on every pass.
                        var sdHaunchLength = 0.0;
                        double dLengthStep3 = 0;

                        while (!JointDesignUtils.Utils.Equals(dHaunchLength1, sdHaunchLength))
                        {

                            // It will move the direction (up and down) based on higher of next rafter and lower height
                            if (1 == nSign)
                                spPlane.Translate(-dHaunchLength1 + dLengthStep3);
                            else
                                spPlane.Translate(dHaunchLength1 - dLengthStep3);

                            spPlane.intersectWithArc(arHaunchStart, ref nReturn, ref pIntersectHaunch, ref pEnd);

                            if (1 == nSign)
                                spPlane.Translate(dHaunchLength1 - dLengthStep3);
                            else
                                spPlane.Translate(-dHaunchLength1 + dLengthStep3);

                            double dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                            double dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                            if (dToFirstPointDist < dDisttoLast)
                            {
                                ptCen.setFrom(pIntersectHaunch);
                            }
                            else
                            {
                                ptCen.setFrom(pEnd);
                            }

                            IVector3d newPoint = ptCen.Subtract(pntPlate4Ast);

                            // Replaces the fixed angle between rafters with the angle between
                            // vCoord2 and the direction to the current circle point.
                            dAngleBetweenRafters = vCoord2.GetAngle(newPoint);

                            dHaunchLengthOnTopFlange = (dHaunchLength1 - dLengthStep3) / Math.Sin(dAngleBetweenRafters);

                            // As in the straight case, the Acos argument must stay within [-1, 1]
                            // or the angle becomes NaN.
                            dAngleA = Math.Acos((dHaunchHeightAtStartMm - 2 * fillerData.dHaunchChamfer1) / dHaunchLengthOnTopFlange);

                            dDistance = fillerData.dHaunchChamfer1 / (Math.Cos(dAngleA));

                            dLengthAtEndPage = (dHaunchHeightAtStartMm - fillerData.dHaunchChamfer1) / Math.Cos(dAngleBetweenRafters - dAngleA); // This is for OP vs Concave angle

                            dDifferenceHeightChordHeight1 = Math.Sqrt(Math.Pow(dHaunchLengthOnTopFlange, 2) + Math.Pow(dLengthAtEndPage, 2) - 2 * dHaunchLengthOnTopFlange * dLengthAtEndPage * Math.Cos(dAngleBetweenRafters));

                            double dAngleB = Math.Asin(dHaunchLengthOnTopFlange * Math.Sin(dAngleBetweenRafters) / dDifferenceHeightChordHeight1) + Math.Asin(fillerData.dHaunchChamfer1 / dDifferenceHeightChordHeight1);

                            sdHaunchLength = Math.Sqrt(Math.Pow(dDifferenceHeightChordHeight1, 2) - Math.Pow(fillerData.dHaunchChamfer1, 2)) - (fillerData.dHaunchChamfer1 / Math.Tan(dAngleB));

                            dLengthStep3 += 0.001;

                        }

                        // Keeps the end-plate length from the last pass for the start point.
                        dHaunchLengthAtEnd = dLengthAtEndPage;
                        vCoord2.Normalize();

                        vCoord2.Multiply(dHaunchLengthAtEnd);
                        m_HaunchStart.setFrom(pntPlate4Ast);
                        m_HaunchStart.Add(vCoord2);

                        //For HaunchLength At Top
                        double dArcLength;
                        // GetArcLength returns the angles that correspond to the arc lengths top +
                        // dDistance (end) and top (ptCen).
                        GetArcLength(arHaunchStart, dHaunchLengthOnTopFlange + dDistance, out dArcLength, out dAngleRafters);
                        GetArcLength(arHaunchStart, dHaunchLengthOnTopFlange, out dArcLength, out dAngleOC);

                        IVector3d vX1 = pntPlate4Ast.Subtract(pHaunchStart);
                        IVector3d vX2 = pntPlate4Ast.Subtract(pHaunchStart);

                        // Rotates the radius vector from the centre to the plate point by each
                        // angle, giving the directions toward the end point and ptCen.
                        vX1.RotateBy(currentNormal, dAngleRafters);
                        vX2.RotateBy(currentNormal, dAngleOC);

                        ILine3d Ha1 = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                        ILine3d Ha2 = (ILine3d)new DSCGEOMCOMLib.Line3dClass();

                        Ha1.CreateFromVectorAndPoint(pHaunchStart, vX1);
                        Ha2.CreateFromVectorAndPoint(pHaunchStart, vX2);

                        IPoint3dArray pPointHunch1, pPointHunch2;

                        pPointHunch1 = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
                        pPointHunch2 = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

                        pPointHunch1 = Ha1.IntersectCurve((ICurve3d)arHaunchStart);
                        pPointHunch2 = Ha2.IntersectCurve((ICurve3d)arHaunchStart);

                        // Both points are set only when both radial lines meet the circle twice;
                        // in each case the intersection nearer the plate point is kept.
                        if ((int)pPointHunch2.Count > 1 && (int)pPointHunch1.Count > 1)
                        {
                            pIntersectHaunch = pPointHunch1[0];
                            pEnd = pPointHunch1[1];

                            double dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                            double dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                            if (dToFirstPointDist < dDisttoLast)
                            {
                                m_HaunchEnd.setFrom(pIntersectHaunch);
                            }
                            else
                            {
                                m_HaunchEnd.setFrom(pEnd);
                            }

                            pIntersectHaunch = pPointHunch2[0];
                            pEnd = pPointHunch2[1];

                            dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                            dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                            if (dToFirstPointDist < dDisttoLast)
                            {
                                ptCen.setFrom(pIntersectHaunch);
                            }
                            else
                            {
                                ptCen.setFrom(pEnd);
                            }
                        }
                    }
                }
                else
                {
                    // The plane is shifted by the haunch length and is not moved back in this
                    // branch, so spPlane stays shifted when the method returns.
                    if (1 == nSign)
                        spPlane.Translate(-dHaunchLength1);
                    else
                        spPlane.Translate(dHaunchLength1);

                    int retI = 0;
                    // Of the two plane-arc intersections, the one nearer the plate point becomes
                    // ptCen.
                    spPlane.intersectWithArc(arHaunchStart, ref retI, ref pIntersectHaunch, ref pEnd);

                    double dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                    double dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                    if (dToFirstPointDist < dDisttoLast)
                    {
                        ptCen.setFrom(pIntersectHaunch);
                    }
                    else
                    {
                        ptCen.setFrom(pEnd);
                    }

                    if (fillerData.nHeightHaunchChoice == 0 ||
                        fillerData.nHeightHaunchChoice == 1 ||
                        fillerData.nHeightHaunchChoice == 2)
                    {
                        dHaunchLengthAtEnd = dHPlate1;
                    }
                    else
                        if (fillerData.nHeightHaunchChoice == 3)
                    {
                        IVector3d newPoint = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

                        dDistance = pntPlate4Ast.DistanceTo(ptCen);

                        newPoint = ptCen.Subtract(pntPlate4Ast);

                        dAngleC = vCoord2.GetAngle(newPoint);

                        // Angle A is angle C minus the angle whose cosine is (height - chamfer) /
                        // chord; the end-plate length is then the height over cos A.
                        dAngleA = dAngleC - Math.Acos((dHPlate1 - fillerData.dHaunchChamfer1) / dDistance);

                        dHaunchLengthAtEnd = dHPlate1 / Math.Cos(dAngleA);

                    }
                    else
                        if (fillerData.nHeightHaunchChoice == 4)
                    {
                        IVector3d newPoint = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

                        dDistance = pntPlate4Ast.DistanceTo(ptCen);

                        newPoint = ptCen.Subtract(pntPlate4Ast);

                        dAngleC = vCoord2.GetAngle(newPoint);

                        // Complement of the angle whose sine is (start height - 2·chamfer) /
                        // chord. Asin needs this ratio within [-1, 1].
                        dAngleA = (Math.PI / 2) - Math.Asin((dHaunchHeightAtStartMm - 2 * fillerData.dHaunchChamfer1) / dDistance);

                        dHaunchLengthAtEnd = (dHaunchHeightAtStartMm - fillerData.dHaunchChamfer1) / Math.Cos(dAngleC - dAngleA);
                    }

                    vCoord2.Normalize();

                    vCoord2.Multiply(dHaunchLengthAtEnd);

                    m_HaunchStart.setFrom(pntPlate4Ast);

                    m_HaunchStart.Add(vCoord2);

                    dPointDistance = m_HaunchStart.DistanceTo(ptCen);

                    // Reuses the rafter-angle variable for the small angle the chamfer takes up as
                    // seen from the start point: asin(chamfer / distance to ptCen).
                    dAngleBetweenRafters = Math.Asin(fillerData.dHaunchChamfer1 / dPointDistance);

                    IVector3d dirKvektors = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

                    dirKvektors = m_HaunchStart.Subtract(ptCen);

                    // Turns the direction from ptCen to the start point by that angle, so the line
                    // from the start point meets the circle where the chamfered edge ends.
                    dirKvektors.RotateBy(currentNormal, dAngleBetweenRafters);

                    ILine3d newHaunchLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();

                    newHaunchLine.CreateFromVectorAndPoint(m_HaunchStart, dirKvektors);

                    IPoint3dArray newPntArray = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

                    newPntArray = arHaunchStart.IntersectCurve((ICurve3d)newHaunchLine);

                    // Only with two intersections is the haunch end set, using the one nearer the
                    // plate point.
                    if ((int)newPntArray.Count > 1)
                    {
                        pIntersectHaunch = newPntArray[0];
                        pEnd = newPntArray[1];

                        dToFirstPointDist = pntPlate4Ast.DistanceTo(pIntersectHaunch);
                        dDisttoLast = pntPlate4Ast.DistanceTo(pEnd);

                        if (dToFirstPointDist < dDisttoLast)
                        {
                            m_HaunchEnd.setFrom(pIntersectHaunch);
                        }
                        else
                        {
                            m_HaunchEnd.setFrom(pEnd);
                        }
                    }
                }

            }

            IPlane plFillerLocationPB = (IPlane)new DSCGEOMCOMLib.planeClass();

            // Reference plane through the haunch start, with the plate normal held in
            // m_PlateNormal.
            plFillerLocationPB.CreateFromPointAndNormal(m_HaunchStart, m_PlateNormal);

            IPoint3d pEndBeamPnt = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            pEndBeamPnt.setFrom(m_HaunchEnd);
            // Projects the haunch end along the beam's mid X axis onto the reference plane, giving
            // the point where the web weld ends.
            pEndBeamPnt.Project(plFillerLocationPB, ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]).PhysicalCSMid.XAxis);
            // The web weld runs from ptCen to that projected point, shortened by the chamfer.
            m_dWeldLengthBeamWeb = pEndBeamPnt.DistanceTo(ptCen) - fillerData.dHaunchChamfer1;

            double dLenCR = ptCen.DistanceTo(m_HaunchEnd);
            double dBeta = m_PlateDir.GetAngle(beamRafter1.PhysicalCSMid.XAxis);
            // Folds the angle to at most 90°, for example 120° becomes 60°, so the law-of-cosines
            // term uses the acute angle.
            if (dBeta > Math.PI / 2)
                dBeta = Math.PI - dBeta;

            // Both values are already squared lengths: the chamfer and the ptCen-to-end distance.
            double dLenNewCE = Math.Pow(fillerData.dHaunchChamfer1, 2);
            double dLenNewCR = Math.Pow(dLenCR, 2);
            // Law of cosines. Example with chamfer 20, CR 30 and beta 90°: sqrt(400 + 900) ≈
            // 36.06.
            double dLenNewER = Math.Sqrt(dLenNewCE + dLenNewCR - 2 * fillerData.dHaunchChamfer1 * dLenCR * Math.Cos(dBeta));
            // The flange weld is the straight start-to-end length minus the side cut off near the
            // end.
            m_dWeldLengthFlangeWeb = m_HaunchEnd.DistanceTo(m_HaunchStart) - dLenNewER;
            return (nStatus);
        }
        #endregion
    }
}
