/*
 * Derives the end plate geometry of an apex joint between two beams, then the haunch sizes and
 * column stiffener lengths used in its checks. GetPlateDirections builds four edge planes, either
 * around the midpoint of two parallel or end-to-end beams or from each beam's cut against the
 * other. It intersects them with a plane through the middle of the main beam's top contour and
 * hands the result to EndPlate2Angles for the miter planes and plate corners. It stores m_PlateDir
 * and m_PlateNormal, which computeHaunchDimensions4Check and computeColumnStiffenerLengths read,
 * so it must run before them.
 */
global using System;
global using System.Runtime.InteropServices;
global using System.Drawing;

using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using static JointDesignUtils.Utils;
using static JointDesignUtils.ASDefaultsProvider;
using System.Drawing.Drawing2D;
using AstDocReport;
using System.Linq;
using System.Windows;
using AstDocReport.BaseElements;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Point3dArrayClass = DSCGEOMCOMLib.Point3dArrayClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using AugPolygon3dClass = DSCGEOMCOMLib.AugPolygon3dClass;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {
        /// <summary>
        /// get plate 1 and 2 and stiffener directions
        /// </summary>
        private eJointStatus GetPlateDirections(JointFillerData fillerData,out IVector3d vect1, out IVector3d coordY1, out IVector3d normal1, out IPoint3d PointPlate4, out IPoint3d PointPlate1, out IPlane csMit1)
        {
            eJointStatus returned = eJointStatus.kJointStatusDATA_ERROR;

            // Input object 0 is used as the main beam and input object 1 as the secondary beam in
            // every method of this partial class; each method reads them again from m_joint.
            IBeam mBeamFrame = (IBeam)m_joint.InputObjects[0];
            IBeam sBeamFrame = (IBeam)m_joint.InputObjects[1];

            IVector3d csMainX = mBeamFrame.PhysicalCSMid.XAxis;
            IVector3d csSecondaryX = sBeamFrame.PhysicalCSMid.XAxis;

            // Parallel X axes send the beams down the branch built from beam heights around a
            // centre point instead of from cut coordinate systems.
            bool bParallel1 = csMainX.IsParallelWith(csSecondaryX);

            bool bIsASectionM = mBeamFrame.IsKindOf(eClassType.eStructSection);
            bool bIsASectionS = sBeamFrame.IsKindOf(eClassType.eStructSection);

            IPoint3d mMainStart = mBeamFrame.PhysicalCSStart.Origin;
            IPoint3d mMainEnd = mBeamFrame.PhysicalCSEnd.Origin;

            IPoint3d mSecondaryStart = sBeamFrame.PhysicalCSStart.Origin;
            IPoint3d mSecondaryEnd = sBeamFrame.PhysicalCSEnd.Origin;


            IVector3d vMainY = mBeamFrame.PhysicalCSMid.YAxis;
            IVector3d vMainZ = mBeamFrame.PhysicalCSMid.ZAxis;
            IVector3d vSecondaryY = sBeamFrame.PhysicalCSMid.YAxis;
            IVector3d vSecondaryZ = sBeamFrame.PhysicalCSMid.ZAxis;

            eBeamEnd MainStart = eBeamEnd.kBeamEnd;
            eBeamEnd SecondaryStart = eBeamEnd.kBeamEnd;
            // Which end of the secondary beam is cut: filled by reference from getCutOuterCS in
            // the general branch, or chosen from plane distances in the parallel branch.
            eBeamEnd SecondaryStart2Cut = eBeamEnd.kBeamEnd;
            bool bReversed = false;


            // Each 500/501 pair holds the two depth-edge points of one beam end and seeds two of
            // the four edge planes below.
            IPoint3d StartPoint500 = new Point3dClass();
            IPoint3d StartPoint501 = new Point3dClass();

            IPoint3d EndPoint501 = new Point3dClass();
            IPoint3d EndPoint500 = new Point3dClass();

            IPlane intersectionPlane1 = new planeClass();
            IPlane intersectionPlane2 = new planeClass();
            IPlane intersectionPlane3 = new planeClass();
            IPlane intersectionPlane4 = new planeClass();
            // intersectionPoint1 and intersectionPoint2 are class fields reset here; they end up
            // as the two ends of the joint line, and EndPlate2Angles is called with one of them.
            intersectionPoint1 = new Point3dClass();
            intersectionPoint2 = new Point3dClass();

            IVector3d vLookTowards;
            IVector3d vSecondaryDir;
            IVector3d vBeamsNormal;
            IVector3d vMiterNormal;
            IVector3d vSelect1;

            // check if the two closest end points of the beams coincide
            if (bIsASectionM)
            {
                // Sorting the four end points along the main X axis puts the two innermost at
                // indices 1 and 2; when they coincide exactly the beams meet end to end and
                // bReversed is set. This test is made only when the main beam is a structural
                // section.
                IPoint3dArray mSortedPoints = new Point3dArrayClass();

                mSortedPoints.Add(mMainStart);
                mSortedPoints.Add(mMainEnd);
                mSortedPoints.Add(mSecondaryStart);
                mSortedPoints.Add(mSecondaryEnd);

                JointDesignUtils.Utils.SortPoints(ref mSortedPoints, csMainX);

                EndPoint501 = mSortedPoints[1];
                StartPoint501 = mSortedPoints[2];

                if (EndPoint501.x == StartPoint501.x && EndPoint501.y == StartPoint501.y && EndPoint501.z == StartPoint501.z)
                {
                    bReversed = true;
                }
            }

             //if the 2 beams have the same X axis orientation,
            //the program will use a standard Apex
            if (bParallel1 || bReversed)
            {
                // With the ends sorted along the main X axis, indices 1 and 2 are the two ends
                // facing each other, and their midpoint becomes the centre point of the joint.
                IPoint3dArray mPoint3dArr = new Point3dArrayClass();

                mPoint3dArr.Add(mMainStart);
                mPoint3dArr.Add(mMainEnd);
                mPoint3dArr.Add(mSecondaryStart);
                mPoint3dArr.Add(mSecondaryEnd);

                JointDesignUtils.Utils.SortPoints(ref mPoint3dArr, csMainX);

                IPoint3d mPoint2 = mPoint3dArr[1];
                IPoint3d mPoint3 = mPoint3dArr[2];
                // mPoint3 is moved halfway toward mPoint2 in place: with mPoint3 at x = 90 and
                // mPoint2 at x = 100 the difference 10 is halved to 5 and mPoint3 ends at x = 95.
                IVector3d vNormalBetweenTwoPoints = mPoint2.Subtract(mPoint3);
                vNormalBetweenTwoPoints.Multiply(0.5);
                mPoint3.Add(vNormalBetweenTwoPoints);

                IPlane plane1 = new planeClass();
                // A plane through the centre point, normal to the main X axis, picks the near end
                // of each beam as the one with the smaller distance; vect1 and vSecondaryDir then
                // point from the centre toward the far ends.
                plane1.CreateFromPointAndNormal(mPoint3, csMainX);

                double dDistStart = plane1.get_DistanceTo(mMainStart);
                double DistEnd = plane1.get_DistanceTo(mMainEnd);

                double dSecStart = plane1.get_DistanceTo(mSecondaryStart);
                double DistSecEnd = plane1.get_DistanceTo(mSecondaryEnd);

                IPoint3d mMainClosePoint = new Point3dClass();
                IPoint3d mSecClosePoint = new Point3dClass();

                // compute the closest points on the beams to the CP which is the middle of the two closest points
                if (dDistStart < DistEnd)
                {
                    MainStart = eBeamEnd.kBeamStart;
                    vect1 = mMainEnd.Subtract(mPoint3);
                    mMainClosePoint.setFrom(mMainStart);
                }
                else
                {
                    MainStart = eBeamEnd.kBeamEnd;
                    vect1 = mMainStart.Subtract(mPoint3);
                    mMainClosePoint.setFrom(mMainEnd);
                }

                if (dSecStart < DistSecEnd)
                {
                    SecondaryStart2Cut = eBeamEnd.kBeamStart;
                    vSecondaryDir = mSecondaryEnd.Subtract(mPoint3);
                    mSecClosePoint.setFrom(mSecondaryStart);
                }
                else
                {
                    SecondaryStart2Cut = eBeamEnd.kBeamEnd;
                    vSecondaryDir = mSecondaryStart.Subtract(mPoint3);
                    mSecClosePoint.setFrom(mSecondaryEnd);
                }

                // The main beam's Z axis at the centre point gives the direction across the beam
                // depth; it is reversed for end-to-end beams.
                vLookTowards = mBeamFrame.getCSAtPoint(mPoint3).ZAxis;
                double heightM, heightSec;
                double heightMax;
               
                heightM = m_MainBeamData.H;
                heightSec = m_SecBeamData.H;

                // The deeper section sets the joint line: with H = 400 and 300, heightMax is 400
                // and the two intersection points lie 200 either side of the centre point along Z.
                if (heightM > heightSec)
                    heightMax = heightM;
                else
                    heightMax = heightSec;

                if (bReversed)
                {
                    //the vector needs to be flipped
                    vLookTowards.Multiply(-1);
                }

                // Normalising before each Multiply turns the vector back into a unit direction, so
                // every scale that follows is an absolute length instead of compounding the
                // previous one.
                vLookTowards.Normalize();
                vLookTowards.Multiply(heightMax / (double)2);
                intersectionPoint2.setFrom(mPoint3);
                intersectionPoint2.Add(vLookTowards);

                vLookTowards.Normalize();
                vLookTowards.Multiply((-heightMax) / (double)2);
                intersectionPoint1.setFrom(mPoint3);
                intersectionPoint1.Add(vLookTowards);

                // After the negative scaling vLookTowards points toward intersectionPoint1; this
                // flip restores the direction toward intersectionPoint2, and it then serves as the
                // normal of all four edge planes.
                vLookTowards.Multiply(-1);
                // The line from intersectionPoint1 to intersectionPoint2 is the depth direction;
                // each beam's near end is offset by plus and minus half its own height along it,
                // so H = 300 gives edge points 150 each way.
                vNormalBetweenTwoPoints = intersectionPoint2.Subtract(intersectionPoint1);

                vNormalBetweenTwoPoints.Normalize();
                vNormalBetweenTwoPoints.Multiply(heightSec / (double)2);
                StartPoint501.setFrom(mSecClosePoint);
                StartPoint501.Add(vNormalBetweenTwoPoints);

                vNormalBetweenTwoPoints.Normalize();
                vNormalBetweenTwoPoints.Multiply(heightM / (double)2);
                StartPoint500.setFrom(mMainClosePoint);
                StartPoint500.Add(vNormalBetweenTwoPoints);

                vNormalBetweenTwoPoints.Normalize();
                vNormalBetweenTwoPoints.Multiply((-heightSec) / (double)2);
                EndPoint501.setFrom(mSecClosePoint);
                EndPoint501.Add(vNormalBetweenTwoPoints);

                vNormalBetweenTwoPoints.Normalize();
                vNormalBetweenTwoPoints.Multiply((-heightM) / (double)2);
                EndPoint500.setFrom(mMainClosePoint);
                EndPoint500.Add(vNormalBetweenTwoPoints);

                // Each edge plane passes through one edge point with the depth direction as
                // normal, so in this branch planes 1 and 2 bound the secondary beam end and planes
                // 3 and 4 the main beam end.
                intersectionPlane1.CreateFromPointAndNormal(EndPoint501, vLookTowards);
                intersectionPlane2.CreateFromPointAndNormal(StartPoint501, vLookTowards);
                intersectionPlane3.CreateFromPointAndNormal(EndPoint500, vLookTowards);
                intersectionPlane4.CreateFromPointAndNormal(StartPoint500, vLookTowards); 
                
                // For end-to-end beams the common normal comes from the two beam directions;
                // otherwise it comes from the depth direction and vect1, whose order sets its
                // sign.
                if (bReversed)
                {
                    vBeamsNormal = vect1.CrossProduct(vSecondaryDir);
                }
                else
                {
                    vBeamsNormal = vNormalBetweenTwoPoints.CrossProduct(vect1);
                }

                // vMiterNormal is perpendicular to both the depth direction and vBeamsNormal, and
                // vSelect1 is the axis about which the plate normals are rotated later.
                vMiterNormal = vNormalBetweenTwoPoints.CrossProduct(vBeamsNormal);
                vSelect1 = vect1.CrossProduct(vNormalBetweenTwoPoints);
            }
            else
            {
                ICS3d csMainCut = null;
                ICS3d csSecondaryMiter = null;
                ICS3d csSecondaryCut = null;
                IVector3d vSecondaryNormal;

                // getCutOuterCS is called with true and then false on each beam against the other;
                // csMainCut and csSecondaryCut are reused, so each origin and Z axis is read into
                // an edge plane before the next call overwrites it. Planes 1 and 2 come from the
                // main beam's cuts and 3 and 4 from the secondary's.
                mBeamFrame.getCutOuterCS(true, sBeamFrame, -1, ref csMainCut, ref MainStart, true);
                EndPoint501 = csMainCut.Origin;
                vLookTowards = csMainCut.ZAxis;
                intersectionPlane1.CreateFromPointAndNormal(EndPoint501, vLookTowards);

                mBeamFrame.getCutOuterCS(false, sBeamFrame, -1, ref csMainCut, ref MainStart, true);
                StartPoint501 = csMainCut.Origin;
                vLookTowards = csMainCut.ZAxis;
                intersectionPlane2.CreateFromPointAndNormal(StartPoint501, vLookTowards);

                sBeamFrame.getCutOuterCS(true, mBeamFrame, -1, ref csSecondaryCut, ref SecondaryStart2Cut, true);
                EndPoint500 = csSecondaryCut.Origin;
                vSecondaryNormal = csSecondaryCut.ZAxis;
                intersectionPlane3.CreateFromPointAndNormal(EndPoint500, vSecondaryNormal);

                sBeamFrame.getCutOuterCS(false, mBeamFrame, -1, ref csSecondaryCut, ref SecondaryStart2Cut, true);
                StartPoint500 = csSecondaryCut.Origin;
                vSecondaryNormal = csSecondaryCut.ZAxis;
                intersectionPlane4.CreateFromPointAndNormal(StartPoint500, vSecondaryNormal);

                // vect1 runs along the main beam from its cut end toward its other end;
                // vSecondaryDir runs between the secondary beam's two cut origins, with its sign
                // chosen by which end is cut.
                if (MainStart == eBeamEnd.kBeamStart)
                {
                    vect1 = mMainEnd.Subtract(mMainStart);
                }
                else
                {
                    vect1 = mMainStart.Subtract(mMainEnd);
                }

                if (SecondaryStart2Cut == eBeamEnd.kBeamStart)
                {
                    vSecondaryDir = StartPoint500.Subtract(EndPoint500);
                }
                else
                {
                    vSecondaryDir = EndPoint500.Subtract(StartPoint500);
                }
                vBeamsNormal = vect1.CrossProduct(vSecondaryDir);
                // The miter coordinate system between the beams supplies the miter normal from its
                // Z axis and the rotation axis vSelect1 from its X axis.
                mBeamFrame.getCutMiterCS(-1, sBeamFrame, ref csMainCut, ref csSecondaryMiter, ref MainStart, ref SecondaryStart);
                vMiterNormal = csMainCut.ZAxis;
                vSelect1 = csMainCut.XAxis;
            }

            IAugPolygon3d ConsistencyPoints = new AugPolygon3dClass();

            // The main beam's top face contour is used to find a point midway across vBeamsNormal;
            // sorting its vertices along that normal makes the first and last vertices the two
            // extremes.
            JointDesignUtils.Utils.ComputeContourForBeam(mBeamFrame, (int)JointDesignUtils.Utils.FaceType.eFace_Top, out ConsistencyPoints);

            IPoint3dArray VertCon = new Point3dArrayClass();

            VertCon = ConsistencyPoints.Vertices;

            IPoint3d metricOpUnionPoint0 = new Point3dClass();
            IPoint3d metricOpUnionPoint1 = new Point3dClass();
            IPoint3d ResultantPoint = new Point3dClass();

            // With no vertices the two points keep their newly created values and the midpoint is
            // computed from those.
            if (VertCon.Count != 0)
            {
                JointDesignUtils.Utils.SortPoints(ref VertCon, vBeamsNormal);
                metricOpUnionPoint0 = VertCon[0];
                metricOpUnionPoint1 = VertCon[VertCon.Count - 1];
            }

            // The midpoint is reached by moving half the distance from the last vertex toward the
            // first: extremes 200 apart give a point 100 from each.
            double CoOpDist = metricOpUnionPoint0.DistanceTo(metricOpUnionPoint1);
            IVector3d PointDifference2 = metricOpUnionPoint0.Subtract(metricOpUnionPoint1);
            PointDifference2.Normalize();
            PointDifference2.Multiply(CoOpDist / 2);
            ResultantPoint.setFrom(metricOpUnionPoint1);
            ResultantPoint.Add(PointDifference2);

            IPlane CastProduct1 = new planeClass();
            // CastProduct1 is the plane through that midpoint, normal to vBeamsNormal, in which
            // the intersection points and all four plate corners are found.
            CastProduct1.CreateFromPointAndNormal(ResultantPoint, vBeamsNormal);


            // In the general branch each intersection point is where this plane meets one edge
            // plane of each beam, 1 with 3 and 2 with 4; the parallel branch keeps the points
            // placed from heightMax.
            if (!bParallel1 && !bReversed)
            {
                CastProduct1.intersectWithPlanes(intersectionPlane1, intersectionPlane3, out intersectionPoint1);
                CastProduct1.intersectWithPlanes(intersectionPlane2, intersectionPlane4, out intersectionPoint2);
            }

            // vNormalMeter is perpendicular to the joint line and to vBeamsNormal; it is the base
            // plate normal when nBisectingLine is 0.
            vLookTowards = intersectionPoint2.Subtract(intersectionPoint1);
            IVector3d vNormalMeter = vLookTowards.CrossProduct(vBeamsNormal);

            double mShortenedDist = 0.0;
            IVector3d vCoOperateDIst = intersectionPoint2.Subtract(intersectionPoint1);


            // Only when neither beam is a structural section are both ends of the joint line moved
            // along it by the plate thickness plus half the construction gap, divided by the
            // tangent of the line's angle to vect1: t = 20 and gap = 10 give 25, and at 60 degrees
            // the shift is 25 / 1.732, about 14.4.
            if (!bIsASectionM && !bIsASectionS)
            {
                double dAngle;

                dAngle = vect1.GetAngle(vCoOperateDIst);

                double dGap = fillerData.dEndPlateThickness + (fillerData.dConstructionGap / 2);
                mShortenedDist = dGap / Math.Tan(dAngle);

                vCoOperateDIst.Normalize();
                vCoOperateDIst.Multiply(mShortenedDist);
                intersectionPoint1.Add(vCoOperateDIst);
                intersectionPoint2.Add(vCoOperateDIst);

            }

            // acos(-1) is pi, so dValue is the user angle in radians: 10 degrees gives about
            // 0.1745, and the two plate normals are rotated by plus and minus half of it, 5
            // degrees each.
            double dPi = System.Math.Acos(-1);
            double dValue = fillerData.dAngle * dPi / 180;

            normal1 = new Vector3dClass();

            IVector3d Vect = new Vector3dClass();

            IPoint3d PointPlate2;
            IPoint3d PointPlate3;
            IPlane csMit2;

            //compute normalized directions
            if (fillerData.nSide1 == 0) // face A of the main beam
            {
                // nSide1 picks the face: face A uses intersectionPoint1 and vSelect1 as it is,
                // face B uses intersectionPoint2 and reverses vSelect1; nBisectingLine picks the
                // base normal, vNormalMeter for 0 and vMiterNormal otherwise.
                if (fillerData.nBisectingLine == 0) // if the user chose  {cs.x}
                {
                    // normal1 and Vect start from the same base and turn in opposite senses, so
                    // the angle between the two plate normals equals dValue.
                    normal1.setFrom(vNormalMeter);
                    Vect.setFrom(vNormalMeter);
                    normal1.RotateBy(vSelect1, dValue / 2);
                    Vect.RotateBy(vSelect1, -dValue / 2);

                    EndPlate2Angles(fillerData, normal1, Vect, intersectionPoint1, intersectionPlane1, intersectionPlane2, intersectionPlane3, intersectionPlane4, CastProduct1, out PointPlate1, out PointPlate2, out PointPlate3, out PointPlate4, out csMit1, out csMit2);
                    //CP 1,2,3,4
                }
                else // if the user chose  {cs.y}
                {
                    normal1.setFrom(vMiterNormal);
                    Vect.setFrom(vMiterNormal);
                    normal1.RotateBy(vSelect1, dValue / 2);
                    Vect.RotateBy(vSelect1, -dValue / 2);

                    EndPlate2Angles(fillerData, normal1, Vect, intersectionPoint1, intersectionPlane1, intersectionPlane2, intersectionPlane3, intersectionPlane4, CastProduct1, out PointPlate1, out PointPlate2, out PointPlate3, out PointPlate4, out csMit1, out csMit2);
                    //CP 1,2,3,4
                }
            }
            else // Face B of the main beam
            {
                if (fillerData.nBisectingLine == 0) // if the user chose  {cs.x}
                {
                    normal1.setFrom(vNormalMeter);
                    Vect.setFrom(vNormalMeter);
                    // vSelect1 is reversed in place, so on face B the coordY1 output computed at
                    // the end uses the reversed axis as well.
                    vSelect1.Multiply(-1);
                    normal1.RotateBy(vSelect1, dValue / 2);
                    Vect.RotateBy(vSelect1, -dValue / 2);
                    EndPlate2Angles(fillerData, normal1, Vect, intersectionPoint2, intersectionPlane1, intersectionPlane2, intersectionPlane3, intersectionPlane4, CastProduct1, out PointPlate1, out PointPlate2, out PointPlate3, out PointPlate4, out csMit1, out csMit2);

                    //CP 1,2,3,4
                }
                else // if the user chose  {cs.y}
                {
                    vSelect1.Multiply(-1);
                    normal1.setFrom(vMiterNormal);
                    Vect.setFrom(vMiterNormal);
                    normal1.RotateBy(vSelect1, dValue / 2);
                    Vect.RotateBy(vSelect1, -dValue / 2);

                    EndPlate2Angles(fillerData, normal1, Vect, intersectionPoint2, intersectionPlane1, intersectionPlane2, intersectionPlane3, intersectionPlane4, CastProduct1, out PointPlate1, out PointPlate2, out PointPlate3, out PointPlate4, out csMit1, out csMit2);
                    //CP 1,2,3,4
                }
            }

            // m_PlateDir is perpendicular to both the plate normal and vBeamsNormal, so it lies in
            // the plate and in the mid plane; the haunch and stiffener methods measure their
            // angles against it and against the stored copy of normal1.
            m_PlateDir = normal1.CrossProduct(vBeamsNormal);
            m_PlateNormal = new Vector3dClass();
            m_PlateNormal.setFrom(normal1);
            // coordY1 completes the plate axes from the rotation axis and the plate normal.
            coordY1 = vSelect1.CrossProduct(normal1);

            return returned;
        }
        /// <summary>
        /// compute the miter planes at both sides of the intersection point and the plate corner points
        /// </summary>
        private eJointStatus EndPlate2Angles(JointFillerData fillerData, IVector3d normal1, IVector3d normal2, IPoint3d intersectionPoint, IPlane csplane1, IPlane csplane2, IPlane csplane3, IPlane csplane4, IPlane planePtr, out IPoint3d PointPlate1, out IPoint3d PointPlate2, out IPoint3d PointPlate3, out IPoint3d PointPlate4, out IPlane csMit1, out IPlane csMit2)
        {
            eJointStatus returned = eJointStatus.kJointStatusDATA_ERROR;

            IBeam mBeamFrame = (IBeam)m_joint.InputObjects[0];
            IBeam sBeamFrame = (IBeam)m_joint.InputObjects[1];

            // Each miter plane sits t + tfS / 2 from the intersection point: a 20 plate with a 10
            // gap gives 25, with csMit1 on the side opposite normal1 and csMit2 on the side of
            // normal2.
            double t = fillerData.dEndPlateThickness;
            double tfS = fillerData.dConstructionGap;

            IPoint3d planeRefer2 = new Point3dClass();
            IPoint3d frstPlane32 = new Point3dClass();

            csMit1 = new planeClass();
            csMit2 = new planeClass();

            IVector3d SPACE1 = new Vector3dClass();
            IVector3d BEYOND2 = new Vector3dClass();

            SPACE1.setFrom(normal1);
            BEYOND2.setFrom(normal2);


            // compute additional planes for cutting miter lines.
            planeRefer2.setFrom(intersectionPoint);
            SPACE1.Normalize();
            SPACE1.Multiply(-(t + tfS / 2));
            planeRefer2.Add(SPACE1);

            // The scaled offset vector itself is the plane normal, so csMit1 faces against normal1
            // while csMit2 faces along normal2.
            csMit1.CreateFromPointAndNormal(planeRefer2, SPACE1);

            frstPlane32.setFrom(intersectionPoint);
            BEYOND2.Normalize();
            BEYOND2.Multiply(t + tfS / 2);
            frstPlane32.Add(BEYOND2);

            csMit2.CreateFromPointAndNormal(frstPlane32, BEYOND2);

            // Each corner is where the mid plane, one edge plane and one miter plane meet: corners
            // 1 and 4 lie on csMit1 with planes 4 and 3, corners 2 and 3 on csMit2 with planes 2
            // and 1.
            planePtr.intersectWithPlanes(csplane4, csMit1, out PointPlate1);
            planePtr.intersectWithPlanes(csplane2, csMit2, out PointPlate2);
            planePtr.intersectWithPlanes(csplane1, csMit2, out PointPlate3);
            planePtr.intersectWithPlanes(csplane3, csMit1, out PointPlate4);

            return returned;
        }


        /// <summary>
        /// Computes the height, the length and the flange width of the haunch depending on the user's choice.
        /// </summary>
        private void computeHaunchDimensions4Check(JointFillerData fillerData, IPoint3d m_HaunchStart, IPoint3d m_HaunchEnd)
        {


            IBeam mBeamFrame = (IBeam)m_joint.InputObjects[0];
            IBeam sBeamFrame = ((IBeam)m_joint.InputObjects[1]);
            double dAngle;
            // Only the secondary depth at the shortening is used here, by the height choices that
            // subtract the section depth.
            getSecBeamHeightAtShortening(out double dSecBeamFlangeThick, out double dDepthSec, out double dSecWebRadius);

            // Choice 0 subtracts the whole section depth and choice 1 half of it, so H = 600 with
            // depth 400 gives 200 or 400; choice 2 and any unknown value keep H.
            if (fillerData.nHeightHaunchChoice == 0) // user chooses H minus WebHeight(the depth of the structural section)
            {
                m_dHaunchHeight = fillerData.dHaunchHeight - dDepthSec;
            }
            else if (1 == fillerData.nHeightHaunchChoice) //user chooses H minus half the WebHeight (the depth of the structural section)
            {
                m_dHaunchHeight = fillerData.dHaunchHeight - dDepthSec / 2;
            }
            else if (2 == fillerData.nHeightHaunchChoice) //User chooses only H
            {
                m_dHaunchHeight = fillerData.dHaunchHeight;
            }
            else if (3 == fillerData.nHeightHaunchChoice) //User chooses to define the H using the beam direction
            {
                // Choice 3 turns H into a length along the haunch: the angle between the haunch
                // and m_PlateDir is folded into 0 to 90 degrees, and at 30 degrees H = 600 becomes
                // 600 / 0.5 = 1200.
                dAngle = m_HaunchStart.Subtract(m_HaunchEnd).GetAngle(m_PlateDir);
                if (dAngle > Math.PI / 2)
                {
                    dAngle = Math.PI - dAngle;
                }

                double dSin = Math.Sin(dAngle);
                m_dHaunchHeight = fillerData.dHaunchHeight / dSin;
            }
            else
            {
                m_dHaunchHeight = fillerData.dHaunchHeight;
            }
            //nHaunchChoice is the combobox where the user specifies the calculation mode]
            //of the length of the haunch


            if (1 == fillerData.nLengthHaunchChoice1)
            {
                // Choice 1 keeps the length as given; any other choice treats it as measured along
                // the plate normal.
                m_dHaunchLength = fillerData.dHaunchLength;
            }
            else
            {
                //we get the direction of the haunch from its two ends
                IVector3d vHaunchDir = m_HaunchEnd.Subtract(m_HaunchStart);

                //we get the angle between the plate normal and the haunch direction
                double dNormalAngle = m_PlateNormal.GetAngle(vHaunchDir);
                // Folding keeps the cosine positive; a length of 1000 at 60 degrees becomes 1000 /
                // 0.5 = 2000.
                if (dNormalAngle > Math.PI / 2)
                {
                    dNormalAngle = Math.PI - dNormalAngle;
                }

                double dCos = Math.Cos(dNormalAngle);
                m_dHaunchLength = fillerData.dHaunchLength / dCos;

                // if user chooses to consider the length of the haunch as the distance between
                //the plate and the boundary
                if (2 == fillerData.nLengthHaunchChoice1)
                {

                    //we compute the angle between the plate dir and beam dir
                    double dDirAngle = m_PlateDir.GetAngle(vHaunchDir);
                    if (dDirAngle > Math.PI / 2)
                    {
                        dDirAngle = Math.PI - dDirAngle;
                    }

                    // Choice 2 also removes the plate thickness measured along the haunch: t = 20
                    // removes 20 at 90 degrees to the plate and 40 at 30 degrees.
                    m_dHaunchLength -= fillerData.dEndPlateThickness / Math.Sin(dDirAngle);
                }
            }

            //we get the direction of the haunch
            IVector3d vBeamDir = m_HaunchEnd.Subtract(m_HaunchStart);

            //compute the angle between the plate and the haunch direction
            double dPlateAngle = m_PlateDir.GetAngle(vBeamDir);
            // The flange value chosen below is divided by the sine of this folded angle, giving
            // its extent along the plate.
            if (dPlateAngle > Math.PI / 2)
            {
                dPlateAngle = Math.PI - dPlateAngle;
            }

            if (fillerData.nSide2 == 1)
            {
                // When nSide2 is 1 the named haunch section is built through the profile-type
                // object obtained from the secondary beam and its width is read; otherwise the
                // flange plate thickness is used.
                IProfType profType = sBeamFrame.getProfType();
                profType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                m_dHaunchFlange = profType.getGeometricalData(eProfCommonData.kWidth);
            }
            else
            {
                m_dHaunchFlange = fillerData.dFlangePlateThickness1;
            }

            //we multiply the haunch flange by 1/sin(angle between the plate and the haunch direction)
            m_dHaunchFlange *= 1 / System.Math.Sin(dPlateAngle);
        }

        /// <summary>
        /// define vertical distance between the plate and the secondary beam.
        /// </summary>
        private double getVerticalDistBtwPlateAndSecBeam(JointFillerData fillerData, bool bTopDist, bool bIgnoreHaunch)
        {
            // The bottom distance adds m_dHaunchHeight when bIgnoreHaunch is true, so
            // computeHaunchDimensions4Check must have run first.
            if (bTopDist)
                return fillerData.dEndPlateProjTop;
            if (bIgnoreHaunch)
                return fillerData.dEndPlateProjBottom + m_dHaunchHeight;
            return fillerData.dEndPlateProjBottom;
        }


        /// <summary>
        /// computes main beam column stiffeners lengths
        /// </summary>
        private void computeColumnStiffenerLengths(JointFillerData fillerData, bool bUsedForChecking, out double dStiff1Length, out double dStiff2Length)
        {
            // The user lengths are returned unchanged when bUsedForChecking is true, and each one
            // is also kept when its stiffener type is 0 or 3.
            dStiff1Length = fillerData.dLengthStiffener1;
            dStiff2Length = fillerData.dLengthStiffener2;

            if (!bUsedForChecking)
            {
                //main beam height
                double dMainHeight = m_MainBeamData.H;

                //main flange thickness
                double dMainFlangeThickness = m_MainBeamData.tf;
                // A stiffener between flanges loses both flange thicknesses and a default gap at
                // each flange.
                double dFlangeGap = (double)ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFlangeGap"); 


                // The angle between the beam axis and m_PlateDir is folded into 0 to 90 degrees so
                // its sine is never negative.
                double MinorAngle = ((IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis.GetAngle(m_PlateDir);

                if (MinorAngle > (Math.PI / 2))
                {
                    MinorAngle = Math.PI - MinorAngle;
                }

                double dSinAngle =  Math.Sin(MinorAngle);//angle between the normalized vector and the plate

                //if stiffener is between flanges then its length is the height minus the flanges and gaps, divided by the sine when sloped
                if (fillerData.nStiffenerType1 != 0 && fillerData.nStiffenerType1 != 3)
                {
                    // With H = 500, tf = 16 and a 10 gap the clear length is 500 - 2 * 26 = 448,
                    // and type 2 takes 75 percent, 336. A sloped stiffener is lengthened by
                    // dividing by the sine, and a sine at or below 1e-6 divides by 1 so a
                    // near-zero angle cannot inflate the length.
                    dStiff1Length = dMainHeight - 2 * (dMainFlangeThickness + dFlangeGap);
                    switch (fillerData.nStiffenerType1)
                    {
                        case 2:
                            dStiff1Length = 0.75 * dStiff1Length;
                            break;
                        case 3:
                            dStiff1Length = dStiff1Length / 2;
                            break;
                    }

                    if (1 == fillerData.nSloped1)
                    {
                        dStiff1Length = dStiff1Length / (dSinAngle > 1e-6 ? dSinAngle : 1);
                    }
                }

                // The second stiffener takes its angle from the secondary beam's axis but its
                // clear length from the main beam's height and flange.
                MinorAngle = ((IBeam)m_joint.InputObjects[1]).PhysicalCSMid.XAxis.GetAngle(m_PlateDir);

                if (MinorAngle > (Math.PI / 2))
                {
                    MinorAngle = Math.PI - MinorAngle;
                }

                dSinAngle = Math.Sin(MinorAngle);//angle between the normalized vector and the plate

                if (fillerData.nStiffenerType2 != 0 && fillerData.nStiffenerType2 != 3)
                {
                    dStiff2Length = dMainHeight - 2 * (dMainFlangeThickness + dFlangeGap);
                    switch (fillerData.nStiffenerType2)
                    {
                        case 2:
                            dStiff2Length = 0.75 * dStiff2Length;
                            break;
                        case 3:
                            dStiff2Length = dStiff2Length / 2;
                            break;
                    }

                    if (1 == fillerData.nSloped2)
                    {
                        dStiff2Length = dStiff2Length / (dSinAngle > 1e-6 ? dSinAngle : 1);
                    }
                }
            }
        }

    }
}
