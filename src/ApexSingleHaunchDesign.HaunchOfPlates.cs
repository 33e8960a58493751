/*
 * Works out where a haunch plate meets a straight or curved beam at an apex joint, and then runs
 * the strength check of the haunch and rafter. getHaunchDirectionsForPlate turns the filler-data
 * length and height choices into geometry points. It returns the haunch start point and a short
 * direction segment, and it stores the weld lengths and haunch height in instance fields.
 * checkHaunchAndRafter reads m_dHaunchHeight, so the geometry method must run first for that value
 * to be current. The helpers cover arc length, circle-to-arc intersection, an iterative search for
 * haunch dimensions and choosing the sign of a rotation axis.
 */
using System;
using System.Linq;
using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using Arc3dClass = DSCGEOMCOMLib.Arc3dClass;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using Point3dArrayClass = DSCGEOMCOMLib.Point3dArrayClass;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {

        /// <summary>
        /// Straight beams use the angle between the beam and column vectors. Curved beams use a
        /// circle through PointPlate4 around the projected arc centre, cut by spPlane after it is
        /// shifted back by the haunch length. vector1, vector2 and spPlane are normalized, rescaled
        /// or translated on the objects passed in, so callers see them changed. As well as the two
        /// out points, the method writes m_dWeldLengthBeamWeb, m_dWeldLengthFlangeWeb and
        /// m_dHaunchHeight.
        /// </summary>
        private eJointStatus getHaunchDirectionsForPlate(ApexSingleHaunchDesign.JointFillerData fillerData,
            IPoint3d PointPlate4,
            IPoint3d PointPlate1,
            IVector3d vector1, // vector of beam
            IVector3d vector2, // vector of column
            IPlane spPlane, //plane of the beam-column intersection
            out IPoint3d m_HaunchStart,
            out IPoint3d m_HaunchEnd)
        {
            // No path in this method changes the status, so it always returns kJointStatusOK.
            eJointStatus functionReturnValue = eJointStatus.kJointStatusOK;
            // Only the first input object's kind matters here: a bent beam takes the curved
            // branch, and anything else takes the straight one.
            IBeam pBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];

            IPoint3d PointOnBeam = new Point3dClass();
            IPoint3d PointOnEquivalentBeam = new Point3dClass();

            double dfAlfa = 0, dfBeta, dfBeta2, dfBeta3 = 0, dfBeta4 = 0;
            double n, x;

            double dfPlateLength = 0, distArc, dfAngle = 0;
            double dfNewHaunchLength = 0, dfNewHaunchHeight = 0;
            double r = 0;

            double dChamferFlange;
            double dWebPlateThickness = 0, dFlangePlateThickness, dChamferWeb, dChamferHaunch;

            IVector3d vectbeam = new Vector3dClass();
            double dHaunchLength;

            // r is the end-plate span between the two plate points, and height choices 0 and 1
            // subtract it (or half of it) from the requested haunch height.
            r = PointPlate4.DistanceTo(PointPlate1);

            IPoint3d PointOnHaunch1 = new Point3dClass();
            IPoint3d PointOnHaunchOpposite = new Point3dClass();
            IPoint3d PointOnArc1 = new Point3dClass();
            IPoint3d PointOnArc2 = new Point3dClass();
            IPoint3d PointOnArc0 = new Point3dClass();
            double dHaunchHeight = 0; //height of the haunch in the 2nd flange

            // The requested length is cut by the end plate and the gap when measured to the beam
            // edge. For example, 500 - (20 + 5) = 475. An unknown choice gives a length of 0.
            switch (fillerData.nLengthHaunchChoice1)
            {
                case 0: // to C/L of sec. beam
                    dHaunchLength = fillerData.dHaunchLength; // to C/L of sec. beam
                    break;
                case 1: // to edge of sec. beam
                    dHaunchLength = fillerData.dHaunchLength - (fillerData.dEndPlateThickness + fillerData.dConstructionGap); // to edge of sec. beam
                    break;
                case 2: // to end of plate
                    dHaunchLength = fillerData.dHaunchLength - (fillerData.dEndPlateThickness + fillerData.dConstructionGap + dWebPlateThickness / 2); // to end of plate
                    break;
                default:
                    dHaunchLength = 0;
                    break;
            }
            // With no default case, an unknown height choice leaves dHaunchHeight at 0. For
            // example, with a height of 300 and r = 200, choice 0 gives 100 and choice 1 gives
            // 200.
            switch (fillerData.nHeightHaunchChoice)
            {
                case 0: // to bottom of end plate
                    dHaunchHeight = fillerData.dHaunchHeight - (r); // to bottom of end plate
                    break;
                case 1: // middle of the profile
                    dHaunchHeight = fillerData.dHaunchHeight - (r / 2);
                    break;
                case 2: // to top edge of the section
                    dHaunchHeight = fillerData.dHaunchHeight;
                    break;
                case 3: // to haunch bottom dimension
                    dHaunchHeight = fillerData.dHaunchHeight;
                    break;
            }

            // The normal of the beam-column plane is used only in the curved branch, to build the
            // plane and circle through the plate point.
            IVector3d normal = vector1.CrossProduct(vector2);
            PointOnBeam.setFrom(PointPlate4);

            dFlangePlateThickness = fillerData.dFlangePlateThickness1;
            dChamferHaunch = fillerData.dHaunchChamfer1;
            dChamferWeb = fillerData.dHaunchChamfer2;
            dChamferFlange = fillerData.dHaunchChamfer3;

            if (!pBeam.IsKindOf(eClassType.eBentBeam))
            {
                // The plate length along the beam is the haunch length divided by the sine of the
                // beam-column angle. Angles above 90° use the supplement, which has the same sine.
                // For example, n = 60° and a length of 400 give 400 / 0.866 ≈ 461.9. At exactly
                // 90° both tests match, and both give the same value.
                n = vector2.GetAngle(vector1);

                if (n <= Math.PI / 2)
                    dfPlateLength = dHaunchLength / Math.Sin(n);

                if (n >= Math.PI / 2)
                {
                    x = Math.PI - n;

                    dfPlateLength = dHaunchLength / Math.Sin(x);
                }

                // Calculation of slices and other dimensions for haunch head section layout
                if (fillerData.nHeightHaunchChoice == 0 || 1 == fillerData.nHeightHaunchChoice || 2 == fillerData.nHeightHaunchChoice)
                {
                    // By the law of cosines, dfBeta is the diagonal opposite angle n in the
                    // triangle of plate length and haunch height. For example, 461.9 and 300 at
                    // 60° give √(213352 + 90000 − 138570) ≈ 405.9. Math.Asin returns NaN when the
                    // haunch length or flange thickness exceeds dfBeta.
                    dfBeta = Math.Sqrt(Math.Pow(dfPlateLength, 2) + Math.Pow(dHaunchHeight, 2) - 2 * dfPlateLength * dHaunchHeight * Math.Cos(n));
                    double radAngle = Math.Asin(dHaunchLength / dfBeta);
                    double chamferAngle = Math.Asin(dFlangePlateThickness / dfBeta);
                    // dfBeta3 is the flange thickness measured along the column. For example, a
                    // thickness of 15 with radAngle ≈ 80.2° and chamferAngle ≈ 2.1° gives 15 / sin
                    // 82.3° ≈ 15.1, so the new height is 300 − 15.1 = 284.9.
                    dfBeta3 = dFlangePlateThickness / (Math.Sin(radAngle + chamferAngle));
                    dfBeta4 = dChamferFlange * (Math.Sin(radAngle + chamferAngle));
                    dfAlfa = dChamferHaunch * (Math.Sin(n - (Math.PI / 2 - (radAngle + chamferAngle))));

                    dfNewHaunchHeight = dHaunchHeight - dfBeta3;
                    dfNewHaunchLength = dfBeta3;
                }
                else if (3 == fillerData.nHeightHaunchChoice)
                {
                    // For height choice 3, the arm angle comes from the height less the flange
                    // thickness over the plate length. Acos needs that ratio to be within [-1, 1].
                    double HaunchHeightMinusFlangeThickness = dHaunchHeight - dFlangePlateThickness;
                    double armAngle = Math.Acos(HaunchHeightMinusFlangeThickness / dfPlateLength);
                    x = n - armAngle;

                    dfBeta4 = dFlangePlateThickness / Math.Cos(x);
                    dfAlfa = Math.Sin(armAngle) * dChamferHaunch;

                    dfNewHaunchHeight = dHaunchHeight / Math.Cos(x) - dFlangePlateThickness / Math.Cos(x);
                    dfNewHaunchLength = dfBeta4;
                }

                #region Compute the SecPoint
                // The haunch corner on the column side lies dfNewHaunchHeight up the column from
                // the plate point.
                PointOnHaunch1.setFrom(PointOnBeam);
                vector2.Normalize();
                vector2.Multiply(dfNewHaunchHeight);
                PointOnHaunch1.Add(vector2);
                #endregion

                #region Compute the HaunchEnd
                // The opposite corner lies a full plate length along the beam, and the vector
                // between the two corners gives the haunch flange direction.
                PointOnHaunchOpposite.setFrom(PointOnBeam);
                vector1.Normalize();
                vector1.Multiply(dfPlateLength);
                PointOnHaunchOpposite.Add(vector1);

                vectbeam = PointOnHaunchOpposite.Subtract(PointOnHaunch1);
                distArc = vectbeam.Length;

                // The weld ends on the beam sit dChamferWeb from the plate and dChamferHaunch
                // short of the haunch end. For example, 461.9 − 20 − 15 gives a beam-web weld of
                // 426.9.
                vector1.Normalize();
                vector1.Multiply(dfPlateLength - dChamferHaunch);
                PointOnArc1.setFrom(PointOnBeam);
                PointOnArc1.Add(vector1);

                PointOnArc2.setFrom(PointOnBeam);
                vector1.Normalize();
                vector1.Multiply(dChamferWeb);
                PointOnArc2.Add(vector1);

                // PointOnArc0 lies on the haunch flange line, dfAlfa short of the opposite corner,
                // and it closes the flange-to-web weld.
                vectbeam.Normalize();
                vectbeam.Multiply(distArc - dfAlfa);
                PointOnArc0.setFrom(PointOnHaunch1);
                PointOnArc0.Add(vectbeam);
                #endregion
            }
            else //Curved beam
            {
                // Projecting the arc centre onto the joint plane through the plate point makes the
                // new circle pass through PointOnBeam.
                IArc3d arc = ((IBentBeam)pBeam).get_SystemlineArc3d(true);
                IPoint3d center = arc.Center;
                IVector3d arcNormal = arc.Normal;
                IPlane planeCirc = new planeClass();
                planeCirc.CreateFromPointAndNormal(PointOnBeam, normal);

                center.orthoProject(planeCirc);

                double dfArcArmLenght = PointOnBeam.DistanceTo(center);
                double dRadius;

                IArc3d newArc = new Arc3dClass();
                newArc.CreateFromPointAndNormal(center, normal, dfArcArmLenght);

                IVector3d interNormalBentPlane = vector1.CrossProduct(vector2);

                // The shifted plane cuts the circle at up to two points, and the one nearer the
                // plate point is used as the equivalent straight-beam end.
                spPlane.Translate(-dHaunchLength);

                IPoint3d interPoint1 = new Point3dClass();
                IPoint3d interPoint2 = new Point3dClass();

                int nInter = 0;
                spPlane.intersectWithArc(newArc, ref nInter, ref interPoint1, ref interPoint2);

                double dfDist1 = PointOnBeam.DistanceTo(interPoint1);
                double dfDist2 = PointOnBeam.DistanceTo(interPoint2);

                if (dfDist1 < dfDist2)
                    PointOnEquivalentBeam.setFrom(interPoint1);
                else
                    PointOnEquivalentBeam.setFrom(interPoint2);

                IVector3d direction = new Vector3dClass();
                // dRadius is the chord from the plate point to that end. It stands in for the
                // plate length in the law-of-cosines step below.
                dRadius = PointOnBeam.DistanceTo(PointOnEquivalentBeam);
                direction = PointOnEquivalentBeam.Subtract(PointOnBeam);

                dfAngle = vector2.GetAngle(direction);
                if ((fillerData.nHeightHaunchChoice == 0) || (1 == fillerData.nHeightHaunchChoice) || (2 == fillerData.nHeightHaunchChoice))
                {
                    dfBeta = Math.Sqrt(Math.Pow(dRadius, 2) + Math.Pow(dHaunchHeight, 2) - 2 * dRadius * dHaunchHeight * Math.Cos(dfAngle));
                    dfBeta3 = dFlangePlateThickness / (Math.Sin(Math.Asin(dHaunchLength / dfBeta) + Math.Asin(dFlangePlateThickness / dfBeta)));
                    dfBeta4 = dChamferFlange * (Math.Cos(Math.Asin(dHaunchLength / dfBeta) + Math.Asin(dFlangePlateThickness / dfBeta)));

                    // Calculation of slices and other dimensions for haunch head section layout
                    PointOnHaunchOpposite.setFrom(PointOnEquivalentBeam);
                    vector2.Normalize();
                    vector2.Multiply(dHaunchHeight - dfBeta3);
                    PointOnHaunch1.setFrom(PointOnBeam);
                    PointOnHaunch1.Add(vector2);

                    vectbeam = PointOnHaunchOpposite.Subtract(PointOnHaunch1);
                }
                else if (3 == fillerData.nHeightHaunchChoice)
                {
                    // Only choice 3 needs a plate length here. It is taken from the chord angle in
                    // the same way as in the straight branch.
                    if (dfAngle <= Math.PI / 2)
                        dfPlateLength = dHaunchLength / Math.Sin(dfAngle);
                    else
                        dfPlateLength = dHaunchLength / Math.Sin(Math.PI - dfAngle);

                    double HaunchHeightMinusFlangeThickness = dHaunchHeight - dFlangePlateThickness;

                    x = dfAngle - Math.Acos(HaunchHeightMinusFlangeThickness / dfPlateLength);

                    dfBeta2 = HaunchHeightMinusFlangeThickness / Math.Cos(x);
                    dfBeta3 = dFlangePlateThickness / Math.Cos(x);
                    dfBeta4 = dChamferFlange * Math.Sin(x);

                    PointOnHaunchOpposite.setFrom(PointOnEquivalentBeam);
                    vector2.Normalize();
                    vector2.Multiply(dfBeta2);
                    PointOnHaunch1.setFrom(PointOnBeam);
                    PointOnHaunch1.Add(vector2);

                    vectbeam = PointOnHaunchOpposite.Subtract(PointOnHaunch1);
                }

                IVector3d vectorOnPointArc1, vectorPlateOne;

                // A chamfer length divided by the circle radius gives the angle, in radians, to
                // turn the radial vectors. For example, 20 / 5000 = 0.004 rad.
                vectorPlateOne = PointOnBeam.Subtract(center);
                vectorOnPointArc1 = PointOnHaunchOpposite.Subtract(center);

                double dfanglePlate_ArcOne = dChamferHaunch / dfArcArmLenght;
                double dfanglePlate_ArcTwo = dChamferWeb / dfArcArmLenght;

                vectorOnPointArc1.RotateBy(arcNormal, dfanglePlate_ArcOne);
                vectorPlateOne.RotateBy(arcNormal, -dfanglePlate_ArcTwo);

                ILine3d lineA = new Line3dClass();
                ILine3d lineB = new Line3dClass();

                lineA.CreateFromVectorAndPoint(center, vectorOnPointArc1);
                lineB.CreateFromVectorAndPoint(center, vectorPlateOne);

                IPoint3dArray pointOutA = new Point3dArrayClass();
                IPoint3dArray pointOutB = new Point3dArrayClass();

                // Radial lines through the turned vectors meet the circle at the weld end points.
                // When a line has no hit, the arc point stays the newly created point.
                pointOutA = newArc.IntersectCurve((ICurve3d)lineA);
                pointOutB = newArc.IntersectCurve((ICurve3d)lineB);

                if (pointOutA.Count != 0)
                {
                    JointDesignUtils.Utils.SortPoints(ref pointOutA, vectorOnPointArc1);
                    PointOnArc1 = pointOutA[0];
                }

                // This normal lies in the joint plane and is perpendicular to the haunch line, so
                // the plane built from it contains that line. Projecting PointOnArc1 onto it gives
                // the flange-side weld end.
                IVector3d normalHaunch = new Vector3dClass();
                normalHaunch = interNormalBentPlane.CrossProduct(vectbeam);

                IPlane planeInterPoint = new planeClass();
                planeInterPoint.CreateFromPointAndNormal(PointOnHaunchOpposite, normalHaunch);

                PointOnArc0 = new Point3dClass();
                PointOnArc0.setFrom(PointOnArc1);
                PointOnArc0.orthoProject(planeInterPoint);

                if (pointOutB.Count != 0)
                {
                    JointDesignUtils.Utils.SortPoints(ref pointOutB, vectorPlateOne);
                    PointOnArc2 = pointOutB[0];
                }

                // Only the start offset is set in this branch, because PointOnHaunch1 was already
                // placed at the reduced height.
                dfNewHaunchLength = dfBeta3;
            }

            // The start point is the column-side corner moved dfNewHaunchLength further up the
            // column.
            m_HaunchStart = new Point3dClass();

            vector2.Normalize();
            vector2.Multiply(dfNewHaunchLength);
            m_HaunchStart.setFrom(PointOnHaunch1);
            m_HaunchStart.Add(vector2);

            // The end point is only 10 units along the flange direction, so callers get a
            // direction from it, not a true haunch end.
            vectbeam.Normalize();
            vectbeam.Multiply(10);

            m_HaunchEnd = new Point3dClass();
            m_HaunchEnd.setFrom(m_HaunchStart);
            m_HaunchEnd.Add(vectbeam);

            //chamfer points for 3rd flange
            IPoint3d PointPosition5 = new Point3dClass();
            IPoint3d PointPosition6 = new Point3dClass();
            IPoint3d PointPosition7 = new Point3dClass();

            // P5 and P6 trim the column-side edge by the web and flange chamfers, and P7 steps
            // dfBeta4 along the flange line for the flange weld.
            vector2.Normalize();
            vector2.Multiply(dChamferWeb);
            PointPosition5.setFrom(PointOnBeam);
            PointPosition5.Add(vector2);

            vector2.Normalize();
            vector2.Multiply(-dChamferFlange);
            PointPosition6.setFrom(PointOnHaunch1);
            PointPosition6.Add(vector2);

            vectbeam.Normalize();
            vectbeam.Multiply(dfBeta4);
            PointPosition7.setFrom(PointOnHaunch1);
            PointPosition7.Add(vectbeam);

            // The weld lengths are straight distances between the chamfered end points, so on
            // curved beams the beam weld is a chord.
            m_dWeldLengthBeamWeb = PointOnArc1.DistanceTo(PointOnArc2);
            m_dWeldLengthFlangeWeb = PointPosition7.DistanceTo(PointOnArc0);

            // The stored height adds back the flange thickness and two chamfers. For example,
            // (284.9 − 15 − 10) + 15 + 20 + 15 = 309.9.
            m_dHaunchHeight = PointPosition5.DistanceTo(PointPosition6) + fillerData.dFlangePlateThickness1 + fillerData.dHaunchChamfer1 + fillerData.dHaunchChamfer2;

            return functionReturnValue;
        }

        /// <summary>
        /// The angle is asin(d / R), and the arc length is that angle times R. For example, R =
        /// 5000 and d = 1000 give 0.2014 rad and about 1006.7. When d exceeds R, both results are
        /// NaN.
        /// </summary>
        private eJointStatus GetArcLength(IArc3d beamArc, double dfDistance, out double dfArcLength, out double dfAngle)
        {
            eJointStatus functionReturnValue = eJointStatus.kJointStatusOK;

            double dfR = beamArc.Radius;
            dfAngle = Math.Asin(dfDistance / dfR);
            dfArcLength = dfAngle * dfR;

            return functionReturnValue;
        }

        /// <summary>
        /// spPoint is projected onto the arc plane in place. A circle of radius haunchlenght around
        /// it is then cut with spArc, and the hit that sorts first along spVector is returned.
        /// </summary>
        private eJointStatus getCirclePoint(IPlane spPlane, IArc3d spArc, IPoint3d spPoint, IVector3d spVector, double haunchlenght, out IPoint3d spCirclePoint)
        {

            eJointStatus functionReturnValue = eJointStatus.kJointStatusOK;
            IVector3d Normal = spArc.Normal;
            IPoint3d center = spArc.Center;

            IPlane p = new planeClass();
            p.CreateFromPointAndNormal(center, Normal);

            spPoint.orthoProject(p);

            IArc3d m_Arc = new Arc3dClass();
            m_Arc.CreateFromPointAndNormal(spPoint, Normal, haunchlenght);

            IPoint3dArray m_vsp14Pnts = new Point3dArrayClass();
            m_vsp14Pnts = m_Arc.IntersectCurve((ICurve3d)spArc);

            if (m_vsp14Pnts.Count > 0)
            {
                JointDesignUtils.Utils.SortPoints(ref m_vsp14Pnts, spVector);
                spCirclePoint = m_vsp14Pnts[0];

                return functionReturnValue;
            }
            else
            {
                spCirclePoint = new Point3dClass();
                spCirclePoint.setFrom(center);

                return functionReturnValue;
            }
        }

        /// <summary>
        /// The method finds the point where a haunch line, rotated step by step, leaves a
        /// chamfer-sized gap on the second input beam. It then reports two distances measured along
        /// vect1 from startPoint. vect1 and vect2 are rescaled on the objects passed in.
        /// </summary>
        private eJointStatus getHaunchDimensions(IPlane spPlane, IPoint3d startPoint, IVector3d vect1, IVector3d vect2, double haunchHeight, double haunchLength, double chamfer, out double dist1, out double dist5)
        {
            eJointStatus functionReturnValue = eJointStatus.kJointStatusOK;

            IBeam pBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
            double dfDistPlus;
            double e = 0;
            double dfAngle2;
            int n = 200;
            IVector3d Normal = spPlane.Normal;

            ILine3d line = new Line3dClass();
            ILine3d lineB = new Line3dClass();
            ILine3d lineC = new Line3dClass();

            IPoint3dArray interpoints;
            IPoint3dArray interpoints2;

            double dfAngle1 = vect2.GetAngle(vect1);

            //Solve Quadratic form for Haunch length
            double MyAngle = Math.Pow(haunchHeight, 2) * 4 * Math.Pow(Math.Cos(dfAngle1), 2);
            // The chosen beam-side length L solves L² − 2hL·cosα + h² − l² = 0, so a side of
            // length h along vect2 and L along vect1 closes with l. For example, h = 300, l = 400
            // and α = 90° give L = √70000 ≈ 264.6.
            double MyAngle2 = 4 * (Math.Pow(haunchHeight, 2) - Math.Pow(haunchLength, 2));
            double dfOptimizedHaunchLength = (2 * haunchHeight * Math.Cos(dfAngle1) + Math.Sqrt(MyAngle - MyAngle2)) / 2;

            IPoint3d Start = new Point3dClass();
            IPoint3d End = new Point3dClass();

            Start.setFrom(startPoint);
            End.setFrom(startPoint);

            vect1.Normalize();
            vect1.Multiply(dfOptimizedHaunchLength);
            End.Add(vect1);

            vect2.Normalize();
            vect2.Multiply(haunchHeight);
            Start.Add(vect2);

            // vect3 is the hypotenuse from the column-side point to the beam-side point, and it is
            // turned about the normal chosen by getNormal.
            IVector3d vect3 = End.Subtract(Start);

            IVector3d normal;
            getNormal(vect1, vect2, vect3, out normal);
            // The first step is half the angle between the hypotenuse and the column direction.
            dfAngle2 = vect3.GetAngle(vect2);
            dfAngle2 = dfAngle2 / 2;

            IPoint3d interPointB = new Point3dClass();
            IPoint3d PointInterPlane = new Point3dClass();
            IPoint3d newPointOnBeam = new Point3dClass();

            interPointB.setFrom(End);

            IPlane m_plane = new planeClass();
            IPlane m_plane2 = new planeClass();
            // Each pass turns vect3 further by the current step, then measures the gap between the
            // beam projection and the plane normal to vect3. It halves the step and turns back
            // whenever the last turn overshot the chamfer. The loop stops within 0.01 of the
            // chamfer or after 200 passes.
            do
            {
                n = n - 1;

                interPointB.setFrom(Start);
                vect3.RotateBy(normal, dfAngle2);
                interPointB.Add(vect3);

                m_plane.CreateFromPointAndNormal(interPointB, Normal);

                IVector3d vectorNormalBeamEnd = vect3.CrossProduct(normal);
                m_plane2.CreateFromPointAndNormal(interPointB, vectorNormalBeamEnd);

                PointInterPlane.setFrom(startPoint);
                JointDesignUtils.Utils.projectAlongBeam(pBeam, m_plane, interPointB, ref PointInterPlane);

                newPointOnBeam.setFrom(PointInterPlane);
                newPointOnBeam.orthoProject(m_plane2);

                dfDistPlus = PointInterPlane.DistanceTo(newPointOnBeam);
                e = Math.Abs(dfDistPlus - chamfer);

                dfAngle2 = dfAngle2 / 2;

                if ((dfDistPlus > chamfer && dfAngle2 > 0) || (dfDistPlus < chamfer && dfAngle2 < 0))
                    dfAngle2 = dfAngle2 * (-1);
            }
            while (e > 0.01 && n > 0);

            // Both the column-parallel line and the rotated-direction line through the found point
            // are cut with the beam line. dist1 is the offset of the first hit from startPoint,
            // and dist5 is the distance between the two hits.
            line.CreateFromVectorAndPoint(startPoint, vect1);
            lineB.CreateFromVectorAndPoint(interPointB, vect2);

            IVector3d secondVector = interPointB.Subtract(Start);

            lineC.CreateFromVectorAndPoint(interPointB, secondVector);

            interpoints = line.IntersectCurve((ICurve3d)lineB);
            interpoints2 = line.IntersectCurve((ICurve3d)lineC);

            IPoint3d auxPoint1 = interpoints[0];
            IPoint3d auxPoint2 = interpoints2[0];

            dist1 = auxPoint1.DistanceTo(startPoint);
            dist5 = auxPoint1.DistanceTo(auxPoint2);

            return functionReturnValue;
        }

        private eJointStatus getNormal(IVector3d vect1, IVector3d vect2, IVector3d vToRotate, out IVector3d normal)
        {
            eJointStatus functionReturnValue = eJointStatus.kJointStatusOK;

            normal = new Vector3dClass();
            // The axis is the normal of vect1 and vect2. Copies of vToRotate are turned ±0.1 rad
            // about it to see which way moves away from −vect2.
            IVector3d pNormal = vect1.CrossProduct(vect2);
            IVector3d vectNeg = new Vector3dClass();
            IVector3d vectUnused = new Vector3dClass();
            double angleVectNeg = 0;
            double angleVectUnused = 0;

            vectNeg.setFrom(vToRotate);
            vectUnused.setFrom(vToRotate);
            vectNeg.RotateBy(pNormal, 0.1);
            vectUnused.RotateBy(pNormal, 0.1 * (-1));

            IVector3d conVect2 = new Vector3dClass();
            conVect2.setFrom(vect2);

            conVect2.Multiply(-1);

            angleVectNeg = vectNeg.GetAngle(conVect2);

            angleVectUnused = vectUnused.GetAngle(conVect2);

            // The axis keeps its sign when a positive turn increases the angle to −vect2.
            // Otherwise, including when the angles are equal, it is flipped.
            if (angleVectNeg > angleVectUnused)
            {
                normal.setFrom(pNormal);
                return functionReturnValue;
            }
            else
            {
                normal.setFrom(pNormal);
                normal.Multiply(-1);
                return functionReturnValue;
            }
        }

        private eJointStatus checkHaunchAndRafter(JointDesignReport Report, ApexSingleHaunchDesign.JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector,
            out double dFfHEd_sloped, out double dFfHEd, out double dFfBEd_sloped, double dAlpha, double dBeta, int nTorsorsIndex)
        {
            eJointStatus functionReturnValue = eJointStatus.kJointStatusOK;

            // Without a second haunch, all three forces are zero and nothing is checked.
            if (0 == fillerData.nSide2)             //  No 2nd haunch
            {
                dFfHEd_sloped = 0;
                dFfHEd = 0;
                dFfBEd_sloped = 0;
                return functionReturnValue;
            }

            // theta is the angle between the second beam's mid-section X axis and the plate
            // normal. Dividing by its cosine turns an in-plane length into a length along the
            // flange. For example, 475 / cos 10° ≈ 482.3.
            double theta = ((IBeam)((IStressModuleJoint)m_joint).InputObjects[1]).PhysicalCSMid.XAxis.GetAngle(m_PlateNormal);
            // Length to be checked is in the plane of the end-plate, not in the direction of the 2nd haunch flange
            double haunchLength2ndFlgDir = 0;
            if (1 == fillerData.nLengthHaunchChoice1)
            {
                haunchLength2ndFlgDir = (fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap) / Math.Cos(theta);
            }
            else
            {
                haunchLength2ndFlgDir = fillerData.dHaunchLength;
            }

            double BottomHaunchWeb = 0;
            double BottomHaunchFlange = 0;
            double BottomHaunchWidth = 0;

            // A haunch made from a rolled section takes its web, flange and width from the
            // profile, and a plate-built haunch takes them from the filler plates.
            if (1 == fillerData.nSide2)     // 2nd haunch is a stiffener
            {
                IProfType webType = ((IBeam)((IStressModuleJoint)m_joint).InputObjects[1]).getProfType();
                webType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                BottomHaunchWeb = webType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);//Thickness
                BottomHaunchFlange = webType.getGeometricalData(eProfCommonData.PCD_ProfTFlange);
                BottomHaunchWidth = webType.getGeometricalData(eProfCommonData.kWidth);
            }
            else                            // 2nd haunch was created as a haunch
            {
                BottomHaunchWeb = fillerData.dWebPlateThickness1;
                BottomHaunchFlange = fillerData.dFlangePlateThickness1;
                BottomHaunchWidth = fillerData.dFlangePlateWidth1;
            }

            HaunchAndRafterStrengthCheck hrCheck = new HaunchAndRafterStrengthCheck(EC3Joints.ApexSingleHaunch, new JointDesignUtils.UnitsManager(((IStressModuleJoint)m_joint).Units), Report, m_DesignSystem, m_SecBeamData, m_HaunchMaterial, m_SecBeamData.Material);

            double beamFlange, beamHeight, beamRadius;
            getSecBeamHeightAtShortening(out beamFlange, out beamHeight, out beamRadius);

            hrCheck.BeamWeldThickness = fillerData.dEndPlFlangeTopWeldSize;
            hrCheck.SecBeamFlange = beamFlange;
            hrCheck.SecBeamHeight = beamHeight;
            // The column height passed to the check is the end-plate thickness plus half the gap.
            hrCheck.ColumnHeight = fillerData.dEndPlateThickness + fillerData.dConstructionGap / 2;

            if (fillerData.nAdditionalPlateUnderHaunch == 1)
            {
                hrCheck.AdditionalPlateThickness = fillerData.dAdditionalPlateThickness;
            }

            hrCheck.BottomHaunch = true;
            hrCheck.BottomHaunchFlange = BottomHaunchFlange;
            // This value is the one getHaunchDirectionsForPlate stored, not a filler-data input.
            hrCheck.BottomHaunchHeight = m_dHaunchHeight;
            hrCheck.BottomHaunchLength = haunchLength2ndFlgDir;
            hrCheck.BottomHaunchWeb = BottomHaunchWeb;
            hrCheck.BottomHaunchWidth = BottomHaunchWidth;
            hrCheck.AlphaBottom = dAlpha;
            hrCheck.BetaBottom = dBeta;
            hrCheck.StiffenerInspector = stiffenerInspector;
            hrCheck.HaunchFlangeMissing = m_bFlangeHaunchMissing;

            // The check uses the load values at nTorsorsIndex, and a failed check ORs the
            // verification-fail flag into the status.
            functionReturnValue |= hrCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfN_proj[nTorsorsIndex]) == CheckState.eVerificationIsMet ?
                eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            // Each reported force is the smaller of the top and bottom values from the check.
            dFfHEd_sloped = Math.Min(hrCheck.FfHEd_sloped_top, hrCheck.FfHEd_sloped_bottom);
            dFfHEd = Math.Min(hrCheck.FfHEd_top, hrCheck.FfHEd_bottom);
            dFfBEd_sloped = Math.Min(hrCheck.FfBEd_sloped_top, hrCheck.FfBEd_sloped_bottom);

            return functionReturnValue;
        }
    }
}
