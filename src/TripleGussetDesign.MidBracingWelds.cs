/*
 * Works out the weld lengths between gusset plates and three members of a triple-gusset joint,
 * plus edge distances for the middle member. The members come from m_joint.InputObjects: the
 * first, the second, the middle one and the last. The middle member's cut against the first input
 * is offset by fillerData.dDist2Diag2. That gives a reference point on the member's section
 * (refPoint) and a far tip (diag2TipPoini) across its depth. Both then feed the edge distances,
 * the gap to the first member's face, the m_dDiag2HeightAtGusset field and the weld measurements.
 * The weld lengths come from body/line intersections, with plane-intersection fallbacks in catch
 * blocks for when a modeler call throws.
 */
using JointDesignUtils;
using System;
using System.Runtime.InteropServices;

namespace EC3JointDesign
{
    [Guid("9F3806DA-DEC5-481A-B8D8-48BA7F4984B0")]
    [ComVisible(true)]
    public partial class TripleGussetDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        /// <summary>
        /// Fills the ref outputs for the middle member and writes indices 0, 1 and 2 of
        /// dWeldLengthTop and dWeldLengthBottom (second input, middle member, last input), so both
        /// arrays need at least three entries. It reads m_joint and m_ProfilesData, sets
        /// m_dDiag2HeightAtGusset, and may project the interior and exterior gusset point objects
        /// in place.
        /// </summary>
        private void ComputeWeldData4MidBracing(JointFillerData fillerData, AstSTEELAUTOMATIONLib.IPoint3d ptInteriorGusset1,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptInteriorGusset3,
                                                ref AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
                                                ref AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset3,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptInteriorGussetShort1,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptInteriorGussetShort3,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGussetShort1,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGussetShort3,
                                                ref double dEndEdgeDistance, ref double dEdgeDistTop, ref double dEdgeDistBottom,
                                                ref double dDistBtwBeams, ref double[] dWeldLengthTop, ref double[] dWeldLengthBottom)
        {
            // The scalar outputs are zeroed first, so an early return (no intersection for the
            // tip) leaves them at 0. The weld arrays are not cleared, and any entry no branch
            // writes keeps the caller's value.
            dEndEdgeDistance = 0;
            dEdgeDistTop = 0;
            dEdgeDistBottom = 0;
            dDistBtwBeams = 0;

            // Index 0 is the member the other members are cut against, and index 1 is the top
            // member whose welds go to slot 0.
            AstSTEELAUTOMATIONLib.IBeam beamBottomPart = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            AstSTEELAUTOMATIONLib.IBeam beamTopPart = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
            // Count / 2 uses integer division: with 3 inputs this is index 1 (the same object as
            // beamTopPart), and with 4 inputs it is index 2.
            AstSTEELAUTOMATIONLib.IBeam iBeamMiddle = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2];
            // The last input gets slot 2 of the weld arrays. With 3 inputs this is index 2.
            AstSTEELAUTOMATIONLib.IBeam iBeamBottom = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[m_joint.InputObjects.Count - 1];

            AstSTEELAUTOMATIONLib.IPoint3d mid_origin = iBeamMiddle.PhysicalCSMid.Origin;
            AstSTEELAUTOMATIONLib.IVector3d iBeamMidBF = iBeamMiddle.PhysicalCSMid.XAxis;

            AstSTEELAUTOMATIONLib.ICS3d outerCutMainCS = null;
            AstSTEELAUTOMATIONLib.eBeamEnd beamEndPart = default(AstSTEELAUTOMATIONLib.eBeamEnd);

            // Supplies the outer cut coordinate system of the middle member against the first
            // input, and which end (start or end) carries that cut. The rest of the method depends
            // on both values.
            iBeamMiddle.getCutOuterCS(true, beamBottomPart, -1, ref outerCutMainCS, ref beamEndPart, true);

            AstSTEELAUTOMATIONLib.IVector3d norm = outerCutMainCS.ZAxis;
            AstSTEELAUTOMATIONLib.IPoint3d cutOrgin = outerCutMainCS.Origin;

            AstSTEELAUTOMATIONLib.ILine3d cutLine = new DSCGEOMCOMLib.Line3dClass();
            cutLine.CreateFromVectorAndPoint(cutOrgin, norm);

            // When the cut is at the start end, the middle member's X axis is reversed so the axis
            // direction used below is taken relative to the cut end.
            if (beamEndPart == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
                iBeamMidBF.Multiply(-1);

            bool isRotated;
            // The rotation flag decides which of the middle member's mid Y and Z axes act as the
            // transverse (yvector) and normal (zvector) directions for the section work and weld
            // planes.
            Utils.isMainBeamRotated(iBeamMiddle, beamBottomPart, out isRotated, true);

            AstSTEELAUTOMATIONLib.IVector3d yvector;
            AstSTEELAUTOMATIONLib.IVector3d zvector;

            if (!isRotated)
            {
                yvector = iBeamMiddle.PhysicalCSMid.ZAxis;
                zvector = iBeamMiddle.PhysicalCSMid.YAxis;
            }
            else
            {
                yvector = iBeamMiddle.PhysicalCSMid.YAxis;
                zvector = iBeamMiddle.PhysicalCSMid.ZAxis;
            }

            // secPoint starts at the cut origin and is pushed along the cut normal by the diagonal
            // offset.
            AstSTEELAUTOMATIONLib.IPoint3d secPoint = new DSCGEOMCOMLib.Point3dClass();

            secPoint.setFrom(cutOrgin);

            norm.Normalize();

            // Example: with dDist2Diag2 = 50, the unit normal becomes -50·Z and secPoint lands 50
            // units against the cut Z axis. When the value is within 1e-6 of zero, the unit normal
            // itself is added.
            if (Math.Abs(fillerData.dDist2Diag2) > 1e-6)
                norm.Multiply(-fillerData.dDist2Diag2);

            secPoint.Add(norm);

            // After this flip and renormalise, norm is a unit vector whose sign follows
            // dDist2Diag2. With 50 it ends as +Z, with a negative value as -Z. It becomes the
            // offset plane's normal and the reference direction for the parallel-gusset angle
            // tests below.
            norm.Multiply(-1);
            norm.Normalize();

            AstSTEELAUTOMATIONLib.IPlane originPlane = new DSCGEOMCOMLib.planeClass();
            // This first plane is the middle member's mid cross-section, used to bring the four
            // profile reference points into one common section.
            originPlane.CreateFromPointAndNormal(iBeamMiddle.PhysicalCSMid.Origin, iBeamMidBF);

            AstSTEELAUTOMATIONLib.IPoint3d ptExtBottom = null;
            AstSTEELAUTOMATIONLib.IPoint3d ptInnTop = null, ptInnBottom = null, ptSec = null;

            AstSTEELAUTOMATIONLib.IVector3d xAxis;

            // Each call returns a point on one profile reference axis (the axis direction in xAxis
            // is discarded). Together they give four candidate corners of the section.
            iBeamMiddle.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eProfAxis_OppositeWebLeft, out ptExtBottom, out xAxis);
            iBeamMiddle.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eProfAxis_OppositeWebRight, out ptInnTop, out xAxis);
            iBeamMiddle.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kWebLeftSideAxis, out ptInnBottom, out xAxis);
            iBeamMiddle.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eProfAxis_WebRight, out ptSec, out xAxis);

            ptExtBottom.orthoProject(originPlane);
            ptInnTop.orthoProject(originPlane);
            ptInnBottom.orthoProject(originPlane);
            ptSec.orthoProject(originPlane);

            // The same plane object is redefined as the offset cut plane through secPoint. The
            // mid-section plane is not needed after the projections above.
            originPlane.CreateFromPointAndNormal(secPoint, norm);

            AstSTEELAUTOMATIONLib.IPoint3d ptExtBottomToPlane = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d ptInnTopToPlane = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d ptInnBottomToPlane = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d ptSecToPlane = new DSCGEOMCOMLib.Point3dClass();

            // Each candidate is copied and then projected along the member axis onto the offset
            // cut plane, so the distance from each original to its copy measures how far that
            // corner sits from the cut.
            ptExtBottomToPlane.setFrom(ptExtBottom);
            ptExtBottomToPlane.Project(originPlane, iBeamMidBF);

            ptInnTopToPlane.setFrom(ptInnTop);
            ptInnTopToPlane.Project(originPlane, iBeamMidBF);

            ptInnBottomToPlane.setFrom(ptInnBottom);
            ptInnBottomToPlane.Project(originPlane, iBeamMidBF);

            ptSecToPlane.setFrom(ptSec);
            ptSecToPlane.Project(originPlane, iBeamMidBF);

            // Keeps the candidate with the smallest travel to the offset plane. The strict > means
            // a tie keeps the earlier candidate in the order listed.
            double dMinDist2Plane = double.MaxValue;
            double dDist2Plane;

            dDist2Plane = ptExtBottom.DistanceTo(ptExtBottomToPlane);

            if (dMinDist2Plane > dDist2Plane)
            {
                dMinDist2Plane = dDist2Plane;
                // secPoint now refers to the chosen projected point object itself rather than a
                // copy.
                secPoint = ptExtBottomToPlane;
            }

            dDist2Plane = ptInnTop.DistanceTo(ptInnTopToPlane);

            if (dMinDist2Plane > dDist2Plane)
            {
                dMinDist2Plane = dDist2Plane;
                secPoint = ptInnTopToPlane;
            }

            dDist2Plane = ptInnBottom.DistanceTo(ptInnBottomToPlane);

            if (dMinDist2Plane > dDist2Plane)
            {
                dMinDist2Plane = dDist2Plane;
                secPoint = ptInnBottomToPlane;
            }

            dDist2Plane = ptSec.DistanceTo(ptSecToPlane);

            if (dMinDist2Plane > dDist2Plane)
            {
                dMinDist2Plane = dDist2Plane;
                secPoint = ptSecToPlane;
            }

            AstSTEELAUTOMATIONLib.IPoint3d diag2TipPoini = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d refPoint = new DSCGEOMCOMLib.Point3dClass();
            // refPoint is a separate copy of the chosen point, the top edge reference used for the
            // edge distances, weld lengths and bolt positions below.
            refPoint.setFrom(secPoint);

            AstSTEELAUTOMATIONLib.IPlane planeParallel = new DSCGEOMCOMLib.planeClass();
            // planeParallel is the cross-section through the reference point. It is used to bring
            // the member's mid origin into that section before the edge distances.
            planeParallel.CreateFromPointAndNormal(secPoint, iBeamMidBF);

            AstSTEELAUTOMATIONLib.ILine3d line3d = new DSCGEOMCOMLib.Line3dClass();
            // A line through the reference point along the transverse direction crosses the
            // member's full depth. Its far intersection becomes the tip.
            line3d.CreateFromVectorAndPoint(secPoint, yvector);

            try
            {
                // The internal body is tried first. If it returns no points, the detailed physical
                // body is tried with the same line.
                AstSTEELAUTOMATIONLib.IPoint3dArray pointIntArray = iBeamMiddle.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.eBodyContext_BeamInternal).intersectWithLine(line3d);
                if (pointIntArray.Count == 0)
                    pointIntArray = iBeamMiddle.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                // With several hits, the first and last are compared and the one farther from the
                // reference point becomes the tip. With no hits the method returns, leaving the
                // scalar outputs at zero and m_dDiag2HeightAtGusset unchanged.
                if (pointIntArray.Count > 0)
                {
                    double dDist0 = pointIntArray[0].DistanceTo(secPoint);
                    double dDist1 = pointIntArray[pointIntArray.Count - 1].DistanceTo(secPoint);

                    if (dDist0 > dDist1)
                        diag2TipPoini.setFrom(pointIntArray[0]);
                    else
                        diag2TipPoini.setFrom(pointIntArray[pointIntArray.Count - 1]);
                }
                else
                    return;
            }
            catch (Exception)
            {               
                // Fallback when a modeler call throws: the profile outline is placed in model
                // space and intersected instead, and only the direction of that hit is kept.
                AstSTEELAUTOMATIONLib.IAugPolygon3d m_pro = iBeamMiddle.getProfType().getOuterAugPolygon(true, 1e-4, false, false);
                m_pro.TransformBy(iBeamMiddle.getMatSysAsXY2Sys());

                // The outline is moved to the physical coordinate system of whichever end carries
                // the cut.
                if (beamEndPart == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
                    m_pro.TransformBy(iBeamMiddle.PhysicalCSStart.Matrix3d);
                else
                    m_pro.TransformBy(iBeamMiddle.PhysicalCSEnd.Matrix3d);

                AstSTEELAUTOMATIONLib.IPlane iPlane = new DSCGEOMCOMLib.planeClass();
                iPlane.CreateFromPointAndNormal(secPoint, iBeamMiddle.PhysicalCSMid.XAxis);

                // Flattening the outline onto the section plane through the reference point puts
                // it in the same plane as the transverse line, so the curve intersection can find
                // points.
                m_pro.orthoProject(iPlane);

                // The hit farther from the reference point is chosen, as in the try block. With no
                // hits the method returns early.
                AstSTEELAUTOMATIONLib.IPoint3dArray interPoints = m_pro.IntersectWithCurve((AstSTEELAUTOMATIONLib.ICurve3d)line3d);
                if (interPoints.Count > 0)
                {
                    double dDist0 = interPoints[0].DistanceTo(secPoint);
                    double dDist1 = interPoints[interPoints.Count - 1].DistanceTo(secPoint);

                    if (dDist0 > dDist1)
                        diag2TipPoini.setFrom(interPoints[0]);
                    else
                        diag2TipPoini.setFrom(interPoints[interPoints.Count - 1]);
                }
                else
                    return;

                // The span is used only as a direction. Its length is replaced by a profile
                // dimension below.
                AstSTEELAUTOMATIONLib.IVector3d vecSpan = diag2TipPoini.Subtract(secPoint);
                AstSTEELAUTOMATIONLib.IVector3d vecYmain = iBeamMiddle.PhysicalCSMid.YAxis;
                AstSTEELAUTOMATIONLib.IVector3d vecZmain = iBeamMiddle.PhysicalCSMid.ZAxis;

                AstSTEELAUTOMATIONLib.IVector3d vecYOpposed = beamBottomPart.PhysicalCSMid.YAxis;
                AstSTEELAUTOMATIONLib.IVector3d vecZOpposedl = beamBottomPart.PhysicalCSMid.ZAxis;

                // If the middle member's Y axis is parallel to either the Y or the Z axis of the
                // first input, the width W of m_ProfilesData[2] is used, otherwise the height H.
                // Example: H = 300 puts the tip 300 units from the reference point along the span
                // direction.
                bool sameAsYOpp = vecYmain.IsParallelWith(vecYOpposed);
                bool sameAsZOpp = vecYmain.IsParallelWith(vecZOpposedl);

                double h;
                if (sameAsZOpp || sameAsYOpp)
                    h = m_ProfilesData[2].W;
                else
                    h = m_ProfilesData[2].H;

                // Resetting the tip to the reference point before adding the scaled span gives tip
                // = refPoint + h·unit(span).
                diag2TipPoini.setFrom(secPoint);

                vecSpan.Normalize();
                vecSpan.Multiply(h);
                diag2TipPoini.Add(vecSpan);
            }

            // Projecting the mid origin into the reference section gives the distances from the
            // member's centre to the top reference point and to the far tip within that section.
            mid_origin.orthoProject(planeParallel);

            dEdgeDistTop = mid_origin.DistanceTo(refPoint);
            dEdgeDistBottom = mid_origin.DistanceTo(diag2TipPoini);

            AstSTEELAUTOMATIONLib.IPlane originPlanef1 = new DSCGEOMCOMLib.planeClass();

            // The face lookup on the first input starts at the middle member's cut origin and
            // looks against the cut normal. The resulting face coordinate system's origin and Z
            // axis define the face plane.
            AstSTEELAUTOMATIONLib.IVector3d offSet = new DSCGEOMCOMLib.Vector3dClass();
            offSet.setFrom(outerCutMainCS.ZAxis);
            offSet.Multiply(-1);

            AstSTEELAUTOMATIONLib.ICS3d outerCutBeamCS;
            outerCutBeamCS = beamBottomPart.getFaceCSAtPoint(outerCutMainCS.Origin, offSet, true, true);
            originPlanef1.CreateFromPointAndNormal(outerCutBeamCS.Origin, outerCutBeamCS.ZAxis);

            AstSTEELAUTOMATIONLib.IPoint3d ip2;

            AstSTEELAUTOMATIONLib.IPoint3d pppp = new DSCGEOMCOMLib.Point3dClass();

            // The midpoint between the reference point and the tip is projected along the middle
            // member's axis onto that face plane. The travel length is reported as the distance
            // between the members.
            JointDesignUtils.Utils.getMiddlePoint(diag2TipPoini, refPoint, out ip2);
            pppp.setFrom(ip2);
            pppp.Project(originPlanef1, iBeamMiddle.PhysicalCSMid.XAxis);

            dDistBtwBeams = ip2.DistanceTo(pppp);

            // Stores the section depth between reference point and tip on the instance for use
            // outside this method.
            m_dDiag2HeightAtGusset = refPoint.DistanceTo(diag2TipPoini);

            AstSTEELAUTOMATIONLib.IPlane planeProj = new DSCGEOMCOMLib.planeClass();

            // planeProj has the same point and normal as the face plane. The exterior gusset
            // points are projected onto it at the very end.
            planeProj.CreateFromPointAndNormal(outerCutBeamCS.Origin, outerCutBeamCS.ZAxis);

            AstSTEELAUTOMATIONLib.IPlane planeP1 = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPoint3d pt2D_1 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d pt2D_2 = new DSCGEOMCOMLib.Point3dClass();

            // Shape 1 measures each member's welds along its own gusset line (interior to exterior
            // points). Any other shape measures all three along the single line through the two
            // exterior gusset points.
            if (fillerData.nShape == 1)
            {
                try
                {
                    // For parallel gusset plates, both interior points are flattened onto one
                    // plane normal to norm, so the line between them is perpendicular to norm.
                    if (fillerData.nParallelGussetPlate == 1)
                    {
                        AstSTEELAUTOMATIONLib.IPoint3d ptRef = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IVector3d vtRef = new DSCGEOMCOMLib.Vector3dClass();

                        // If the vector from interior point 1 to interior point 3 makes an obtuse
                        // angle with norm, point 3 lies further against norm and becomes the
                        // plane's anchor, otherwise point 1 does.
                        if (Math.Abs(ptInteriorGusset3.Subtract(ptInteriorGusset1).GetAngle(norm)) > Math.PI / 2)
                            ptRef.setFrom(ptInteriorGusset3);
                        else
                            ptRef.setFrom(ptInteriorGusset1);

                        AstSTEELAUTOMATIONLib.IPlane planeRef = new DSCGEOMCOMLib.planeClass();
                        planeRef.CreateFromPointAndNormal(ptRef, norm);

                        ptInteriorGusset1.orthoProject(planeRef);
                        ptInteriorGusset3.orthoProject(planeRef);
                    }

                    // Top member: the line from exterior to interior gusset point 1 is flattened
                    // onto the plane through the top member's mid origin normal to zvector before
                    // being intersected with its detailed body.
                    AstSTEELAUTOMATIONLib.IVector3d testVec = ptInteriorGusset1.Subtract(ptExteriorGusset1);

                    pt2D_1.setFrom(ptExteriorGusset1);
                    pt2D_2.setFrom(ptInteriorGusset1);

                    planeP1.CreateFromPointAndNormal(beamTopPart.PhysicalCSMid.Origin, zvector);

                    pt2D_1.orthoProject(planeP1);
                    pt2D_2.orthoProject(planeP1);

                    line3d.CreateFromPoints(pt2D_1, pt2D_2);

                    AstSTEELAUTOMATIONLib.IPoint3dArray interPointArr = beamTopPart.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    if (interPointArr.Count == 0)
                        interPointArr = beamTopPart.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    // The hits are ordered with testVec (from exterior toward interior point 1).
                    // The last hit is then measured to the short exterior point and the first to
                    // the short interior point.
                    JointDesignUtils.Utils.SortPoints(ref interPointArr, testVec);

                    if (interPointArr.Count > 0)
                    {
                        dWeldLengthTop[0] = interPointArr[interPointArr.Count - 1].DistanceTo(ptExteriorGussetShort1);
                        dWeldLengthBottom[0] = interPointArr[0].DistanceTo(ptInteriorGussetShort1);
                    }

                    // Middle member: the same approach along the line from interior point 3 to
                    // interior point 1, flattened onto the plane through the middle member's mid
                    // origin.
                    testVec = ptInteriorGusset1.Subtract(ptInteriorGusset3);

                    pt2D_1.setFrom(ptInteriorGusset3);
                    pt2D_2.setFrom(ptInteriorGusset1);

                    planeP1.CreateFromPointAndNormal(iBeamMiddle.PhysicalCSMid.Origin, zvector);

                    pt2D_1.orthoProject(planeP1);
                    pt2D_2.orthoProject(planeP1);

                    line3d.CreateFromPoints(pt2D_1, pt2D_2);

                    interPointArr = iBeamMiddle.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    if (interPointArr.Count == 0)
                        interPointArr = iBeamMiddle.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    JointDesignUtils.Utils.SortPoints(ref interPointArr, testVec);

                    if (interPointArr.Count > 0)
                    {
                        AstSTEELAUTOMATIONLib.IPoint3d ptRef = new DSCGEOMCOMLib.Point3dClass();
                        ptRef.setFrom(refPoint); ;
                        ptRef.Project(planeP1, testVec);

                        // refPoint is projected along testVec onto a plane through each end hit,
                        // so each length measures only the offset across the gusset line, not
                        // along it. Both the top and bottom lengths are measured from refPoint
                        // here.
                        planeP1.CreateFromPointAndNormal(interPointArr[interPointArr.Count - 1], testVec);
                        ptRef.setFrom(refPoint); ;
                        ptRef.Project(planeP1, testVec);

                        dWeldLengthTop[1] = interPointArr[interPointArr.Count - 1].DistanceTo(ptRef);

                        planeP1.CreateFromPointAndNormal(interPointArr[0], testVec);
                        ptRef.setFrom(refPoint); ;
                        ptRef.Project(planeP1, testVec);

                        dWeldLengthBottom[1] = interPointArr[0].DistanceTo(ptRef);
                    }

                    // Last input member: the line from exterior to interior point 3, flattened
                    // onto the plane through that member's mid origin.
                    testVec = ptInteriorGusset3.Subtract(ptExteriorGusset3);

                    pt2D_1.setFrom(ptExteriorGusset3);
                    pt2D_2.setFrom(ptInteriorGusset3);

                    planeP1.CreateFromPointAndNormal(iBeamBottom.PhysicalCSMid.Origin, zvector);

                    pt2D_1.orthoProject(planeP1);
                    pt2D_2.orthoProject(planeP1);

                    line3d.CreateFromPoints(pt2D_1, pt2D_2);

                    interPointArr = iBeamBottom.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    if (interPointArr.Count == 0)
                        interPointArr = iBeamBottom.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    JointDesignUtils.Utils.SortPoints(ref interPointArr, testVec);

                    // As for the top member, the last ordered hit goes to the exterior short point
                    // and the first to the interior short point. With no hits both slots keep
                    // their previous values.
                    if (interPointArr.Count > 0)
                    {
                        dWeldLengthTop[2] = interPointArr[interPointArr.Count - 1].DistanceTo(ptExteriorGussetShort3);
                        dWeldLengthBottom[2] = interPointArr[0].DistanceTo(ptInteriorGussetShort3);
                    }
                }
                catch (Exception)
                {
                    // Fallback for shape 1 when anything in the try block throws. Slots already
                    // written stay unless overwritten here, and interior points may already have
                    // been flattened by the try block.
                    line3d = new DSCGEOMCOMLib.Line3dClass();
                    line3d.CreateFromPoints(ptExteriorGusset1, ptInteriorGusset1);

                    AstSTEELAUTOMATIONLib.IPlane planeIntersect = new DSCGEOMCOMLib.planeClass();
                    planeP1 = new DSCGEOMCOMLib.planeClass();

                    AstSTEELAUTOMATIONLib.IPoint3d ptIntersect = null;
                    AstSTEELAUTOMATIONLib.IPoint3d ptIntersect1 = null;

                    AstSTEELAUTOMATIONLib.IVector3d vecZRef;

                    bool bParal0, bParal1;

                    AstSTEELAUTOMATIONLib.IVector3d vecYLocal = beamTopPart.PhysicalCSMid.YAxis;
                    AstSTEELAUTOMATIONLib.IVector3d yVector = beamBottomPart.PhysicalCSMid.YAxis;
                    AstSTEELAUTOMATIONLib.IVector3d zVector = beamBottomPart.PhysicalCSMid.ZAxis;

                    bParal0 = vecYLocal.IsParallelWith(yVector);
                    bParal1 = vecYLocal.IsParallelWith(zVector);

                    // The weld plane normal is the top member's Z axis when its Y axis is parallel
                    // to the first input's Y or Z, otherwise its Y axis.
                    if (bParal0 || bParal1)
                        vecZRef = beamTopPart.PhysicalCSMid.ZAxis;
                    else
                        vecZRef = beamTopPart.PhysicalCSMid.YAxis;

                    // The gusset line is cut by planes through the exterior and interior short
                    // points with that normal. The intersection flags say whether each plane was
                    // hit.
                    planeIntersect.CreateFromPointAndNormal(ptExteriorGussetShort1, vecZRef);
                    planeP1.CreateFromPointAndNormal(ptInteriorGussetShort1, vecZRef);

                    bool b0 = planeIntersect.intersectWithLine(line3d, ref ptIntersect);
                    bool b1 = planeP1.intersectWithLine(line3d, ref ptIntersect1);

                    AstSTEELAUTOMATIONLib.ICS3d outerCS = null;
                    AstSTEELAUTOMATIONLib.eBeamEnd part = default(AstSTEELAUTOMATIONLib.eBeamEnd);

                    // vecBase points along the top member toward its cut end: start minus end when
                    // the cut is at the start, end minus start otherwise.
                    beamTopPart.getCutOuterCS(true, beamBottomPart, -1, ref outerCS, ref part, true);

                    AstSTEELAUTOMATIONLib.IPoint3d iStart = beamTopPart.PhysicalCSStart.Origin;
                    AstSTEELAUTOMATIONLib.IPoint3d iEnd = beamTopPart.PhysicalCSEnd.Origin;

                    AstSTEELAUTOMATIONLib.IVector3d vecBase;

                    if (AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart == part)
                        vecBase = iStart.Subtract(iEnd);
                    else
                        vecBase = iEnd.Subtract(iStart);

                    AstSTEELAUTOMATIONLib.IVector3d vecAux1 = ptExteriorGussetShort1.Subtract(ptIntersect);
                    AstSTEELAUTOMATIONLib.IVector3d vecAux2 = ptInteriorGussetShort1.Subtract(ptIntersect1);

                    // A length is stored only when its plane was hit and the short point lies from
                    // the intersection in the vecBase direction. Otherwise the slot keeps its
                    // earlier value.
                    bool bdd1 = vecBase.IsCodirectionalWith(vecAux1);
                    bool bdd2 = vecBase.IsCodirectionalWith(vecAux2);

                    if (b0 && bdd1)
                        dWeldLengthTop[0] = ptIntersect.DistanceTo(ptExteriorGussetShort1);

                    if (b1 && bdd2)
                        dWeldLengthBottom[0] = ptIntersect1.DistanceTo(ptInteriorGussetShort1);

                    // The same plane test is repeated for the last input member on the line
                    // through interior and exterior point 3, with its own normal choice and
                    // cut-end direction.
                    line3d.CreateFromPoints(ptInteriorGusset3, ptExteriorGusset3);

                    AstSTEELAUTOMATIONLib.IVector3d vecY = iBeamBottom.PhysicalCSMid.YAxis;

                    bParal0 = vecY.IsParallelWith(yVector);
                    bParal1 = vecY.IsParallelWith(zVector);

                    if (bParal0 || bParal1)
                        vecZRef = iBeamBottom.PhysicalCSMid.ZAxis;
                    else
                        vecZRef = iBeamBottom.PhysicalCSMid.YAxis;

                    planeIntersect.CreateFromPointAndNormal(ptExteriorGussetShort3, vecZRef);
                    planeP1.CreateFromPointAndNormal(ptInteriorGussetShort3, vecZRef);

                    b0 = planeIntersect.intersectWithLine(line3d, ref ptIntersect);
                    b1 = planeP1.intersectWithLine(line3d, ref ptIntersect1);

                    vecAux1 = ptExteriorGussetShort3.Subtract(ptIntersect);
                    vecAux2 = ptInteriorGussetShort3.Subtract(ptIntersect1);

                    iBeamBottom.getCutOuterCS(true, beamBottomPart, -1, ref outerCS, ref part, true);

                    iStart = iBeamBottom.PhysicalCSStart.Origin;
                    iEnd = iBeamBottom.PhysicalCSEnd.Origin;

                    if (AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart == part)
                        vecBase = iStart.Subtract(iEnd);
                    else
                        vecBase = iEnd.Subtract(iStart);

                    bdd1 = vecBase.IsCodirectionalWith(vecAux1);
                    bdd2 = vecBase.IsCodirectionalWith(vecAux2);

                    if (b0 && bdd1)
                        dWeldLengthTop[2] = ptIntersect.DistanceTo(ptExteriorGussetShort3);

                    if (b1 && bdd2)
                        dWeldLengthBottom[2] = ptIntersect1.DistanceTo(ptInteriorGussetShort3);

                    // Middle member fallback: the normal is chosen the same way. vecBase follows
                    // the middle member's cut end against the first input.
                    vecY = iBeamMiddle.PhysicalCSMid.YAxis;

                    bParal0 = vecY.IsParallelWith(yVector);
                    bParal1 = vecY.IsParallelWith(zVector);

                    AstSTEELAUTOMATIONLib.IProfileType profType = iBeamMiddle.getProfType();

                    if (bParal0 || bParal1)
                        vecZRef = iBeamMiddle.PhysicalCSMid.ZAxis;
                    else
                        vecZRef = iBeamMiddle.PhysicalCSMid.YAxis;

                    iBeamMiddle.getCutOuterCS(true, beamBottomPart, -1, ref outerCS, ref part, true);

                    iStart = iBeamMiddle.PhysicalCSStart.Origin;
                    iEnd = iBeamMiddle.PhysicalCSEnd.Origin;

                    if (AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart == part)
                        vecBase = iStart.Subtract(iEnd);
                    else
                        vecBase = iEnd.Subtract(iStart);

                    // The parallel-plate flattening is repeated here because the try block may
                    // have thrown before reaching it.
                    if (fillerData.nParallelGussetPlate == 1)
                    {
                        AstSTEELAUTOMATIONLib.IPoint3d ptRef = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IVector3d vtRef = new DSCGEOMCOMLib.Vector3dClass();

                        if (Math.Abs(ptInteriorGusset3.Subtract(ptInteriorGusset1).GetAngle(norm)) > Math.PI / 2)
                            ptRef.setFrom(ptInteriorGusset3);
                        else
                            ptRef.setFrom(ptInteriorGusset1);

                        AstSTEELAUTOMATIONLib.IPlane planeRef = new DSCGEOMCOMLib.planeClass();
                        planeRef.CreateFromPointAndNormal(ptRef, norm);

                        ptInteriorGusset1.orthoProject(planeRef);
                        ptInteriorGusset3.orthoProject(planeRef);
                    }

                    line3d.CreateFromPoints(ptInteriorGusset1, ptInteriorGusset3);

                    // Unlike the try block, the middle member's planes pass through refPoint and
                    // the tip, so the bottom length is measured from the tip.
                    planeIntersect.CreateFromPointAndNormal(refPoint, vecZRef);
                    b0 = planeIntersect.intersectWithLine(line3d, ref ptIntersect);

                    planeP1.CreateFromPointAndNormal(diag2TipPoini, vecZRef);
                    b1 = planeP1.intersectWithLine(line3d, ref ptIntersect1);

                    vecAux1 = refPoint.Subtract(ptIntersect);
                    vecAux2 = diag2TipPoini.Subtract(ptIntersect1);

                    bdd1 = vecBase.IsCodirectionalWith(vecAux1);
                    bdd2 = vecBase.IsCodirectionalWith(vecAux2);

                    if (b0 && bdd1)
                        dWeldLengthTop[1] = ptIntersect.DistanceTo(refPoint);

                    if (b1 && bdd2)
                        dWeldLengthBottom[1] = ptIntersect1.DistanceTo(diag2TipPoini);
                }
            }
            else
            {
                // Shapes other than 1: one line from exterior point 1 to exterior point 3 is
                // intersected with all three member bodies in turn.
                try
                {
                    if (fillerData.nParallelGussetPlate == 1)
                    {
                        AstSTEELAUTOMATIONLib.IPoint3d ptRef = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IVector3d vtRef = new DSCGEOMCOMLib.Vector3dClass();

                        // Same anchor choice as the interior case, but applied to the two exterior
                        // gusset points, which are flattened onto a plane normal to norm.
                        if (Math.Abs(ptExteriorGusset3.Subtract(ptExteriorGusset1).GetAngle(norm)) > Math.PI / 2)
                            ptRef.setFrom(ptExteriorGusset3);
                        else
                            ptRef.setFrom(ptExteriorGusset1);

                        AstSTEELAUTOMATIONLib.IPlane planeRef = new DSCGEOMCOMLib.planeClass();
                        planeRef.CreateFromPointAndNormal(ptRef, norm);

                        ptExteriorGusset1.orthoProject(planeRef);
                        ptExteriorGusset3.orthoProject(planeRef);
                    }


                    // testVec points from exterior point 3 toward exterior point 1 and is used to
                    // order the hits on every member.
                    AstSTEELAUTOMATIONLib.IVector3d testVec = ptExteriorGusset1.Subtract(ptExteriorGusset3);

                    line3d.CreateFromPoints(ptExteriorGusset1, ptExteriorGusset3);

                    AstSTEELAUTOMATIONLib.IPoint3dArray interPointArr = beamTopPart.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    if (interPointArr.Count == 0)
                        interPointArr = beamTopPart.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    JointDesignUtils.Utils.SortPoints(ref interPointArr, testVec);

                    if (interPointArr.Count > 0)
                    {
                        // For the top member the first ordered hit is measured to the exterior
                        // short point and the last to the interior short point, the reverse of the
                        // other two members.
                        dWeldLengthTop[0] = interPointArr[0].DistanceTo(ptExteriorGussetShort1);
                        dWeldLengthBottom[0] = interPointArr[interPointArr.Count - 1].DistanceTo(ptInteriorGussetShort1);
                    }

                    interPointArr = iBeamMiddle.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    if (interPointArr.Count == 0)
                        interPointArr = iBeamMiddle.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    JointDesignUtils.Utils.SortPoints(ref interPointArr, testVec);

                    if (interPointArr.Count > 0)
                    {
                        // Middle member: the last hit is measured to refPoint and the first to the
                        // tip, both without projection.
                        dWeldLengthTop[1] = interPointArr[interPointArr.Count - 1].DistanceTo(refPoint);
                        dWeldLengthBottom[1] = interPointArr[0].DistanceTo(diag2TipPoini);
                    }

                    interPointArr = iBeamBottom.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    if (interPointArr.Count == 0)
                        interPointArr = iBeamBottom.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line3d);

                    JointDesignUtils.Utils.SortPoints(ref interPointArr, testVec);

                    if (interPointArr.Count > 0)
                    {
                        // Last input member: the last hit goes to exterior short point 3 and the
                        // first to interior short point 3. Empty results leave both slots
                        // untouched.
                        dWeldLengthTop[2] = interPointArr[interPointArr.Count - 1].DistanceTo(ptExteriorGussetShort3);
                        dWeldLengthBottom[2] = interPointArr[0].DistanceTo(ptInteriorGussetShort3);
                    }
                }
                catch (Exception)
                {
                    // Fallback for the exterior-line shape. It flattens again in case the try
                    // block threw before doing so, then rebuilds the shared line from the exterior
                    // points.
                    if (fillerData.nParallelGussetPlate == 1)
                    {
                        AstSTEELAUTOMATIONLib.IPoint3d ptRef = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IVector3d vtRef = new DSCGEOMCOMLib.Vector3dClass();

                        if (Math.Abs(ptExteriorGusset3.Subtract(ptExteriorGusset1).GetAngle(norm)) > Math.PI / 2)
                            ptRef.setFrom(ptExteriorGusset3);
                        else
                            ptRef.setFrom(ptExteriorGusset1);

                        AstSTEELAUTOMATIONLib.IPlane planeRef = new DSCGEOMCOMLib.planeClass();
                        planeRef.CreateFromPointAndNormal(ptRef, norm);

                        ptExteriorGusset1.orthoProject(planeRef);
                        ptExteriorGusset3.orthoProject(planeRef);
                    }

                    // A fresh line object is created here, and the same line is reused for all
                    // three members' plane intersections below.
                    line3d = new DSCGEOMCOMLib.Line3dClass();
                    line3d.CreateFromPoints(ptExteriorGusset1, ptExteriorGusset3);

                    AstSTEELAUTOMATIONLib.IPlane planeIntersect = new DSCGEOMCOMLib.planeClass();
                    planeP1 = new DSCGEOMCOMLib.planeClass();

                    AstSTEELAUTOMATIONLib.IPoint3d ptIntersect = null;
                    AstSTEELAUTOMATIONLib.IPoint3d ptIntersect1 = null;

                    AstSTEELAUTOMATIONLib.IVector3d vecZRef;

                    bool bParal0, bParal1;

                    AstSTEELAUTOMATIONLib.IVector3d vecYLocal = beamTopPart.PhysicalCSMid.YAxis;
                    AstSTEELAUTOMATIONLib.IVector3d yVector = beamBottomPart.PhysicalCSMid.YAxis;
                    AstSTEELAUTOMATIONLib.IVector3d zVector = beamBottomPart.PhysicalCSMid.ZAxis;

                    bParal0 = vecYLocal.IsParallelWith(yVector);
                    bParal1 = vecYLocal.IsParallelWith(zVector);

                    if (bParal0 || bParal1)
                        vecZRef = beamTopPart.PhysicalCSMid.ZAxis;
                    else
                        vecZRef = beamTopPart.PhysicalCSMid.YAxis;

                    planeIntersect.CreateFromPointAndNormal(ptExteriorGussetShort1, vecZRef);
                    planeP1.CreateFromPointAndNormal(ptInteriorGussetShort1, vecZRef);

                    bool b0 = planeIntersect.intersectWithLine(line3d, ref ptIntersect);
                    bool b1 = planeP1.intersectWithLine(line3d, ref ptIntersect1);

                    AstSTEELAUTOMATIONLib.ICS3d outerCS = null;
                    AstSTEELAUTOMATIONLib.eBeamEnd part = default(AstSTEELAUTOMATIONLib.eBeamEnd);

                    beamTopPart.getCutOuterCS(true, beamBottomPart, -1, ref outerCS, ref part, true);

                    AstSTEELAUTOMATIONLib.IPoint3d iStart = beamTopPart.PhysicalCSStart.Origin;
                    AstSTEELAUTOMATIONLib.IPoint3d iEnd = beamTopPart.PhysicalCSEnd.Origin;

                    AstSTEELAUTOMATIONLib.IVector3d vecBase;

                    if (AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart == part)
                        vecBase = iStart.Subtract(iEnd);
                    else
                        vecBase = iEnd.Subtract(iStart);

                    AstSTEELAUTOMATIONLib.IVector3d vecAux1 = ptExteriorGussetShort1.Subtract(ptIntersect);
                    AstSTEELAUTOMATIONLib.IVector3d vecAux2 = ptInteriorGussetShort1.Subtract(ptIntersect1);

                    bool bdd1 = vecBase.IsCodirectionalWith(vecAux1);
                    bool bdd2 = vecBase.IsCodirectionalWith(vecAux2);

                    if (b0 && bdd1)
                        dWeldLengthTop[0] = ptIntersect.DistanceTo(ptExteriorGussetShort1);

                    if (b1 && bdd2)
                        dWeldLengthBottom[0] = ptIntersect1.DistanceTo(ptInteriorGussetShort1);

                    AstSTEELAUTOMATIONLib.IVector3d vecY = iBeamMiddle.PhysicalCSMid.YAxis;

                    bParal0 = vecY.IsParallelWith(yVector);
                    bParal1 = vecY.IsParallelWith(zVector);

                    if (bParal0 || bParal1)
                        vecZRef = iBeamMiddle.PhysicalCSMid.ZAxis;
                    else
                        vecZRef = iBeamMiddle.PhysicalCSMid.YAxis;

                    // The middle member's planes go through refPoint and the tip with its chosen
                    // normal, and their hits are checked against its cut-end direction.
                    planeIntersect.CreateFromPointAndNormal(refPoint, vecZRef);
                    planeP1.CreateFromPointAndNormal(diag2TipPoini, vecZRef);

                    b0 = planeIntersect.intersectWithLine(line3d, ref ptIntersect);
                    b1 = planeP1.intersectWithLine(line3d, ref ptIntersect1);

                    iBeamMiddle.getCutOuterCS(true, beamBottomPart, -1, ref outerCS, ref part, true);

                    iStart = iBeamMiddle.PhysicalCSStart.Origin;
                    iEnd = iBeamMiddle.PhysicalCSEnd.Origin;

                    if (AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart == part)
                        vecBase = iStart.Subtract(iEnd);
                    else
                        vecBase = iEnd.Subtract(iStart);

                    vecAux1 = refPoint.Subtract(ptIntersect);
                    vecAux2 = diag2TipPoini.Subtract(ptIntersect1);

                    bdd1 = vecBase.IsCodirectionalWith(vecAux1);
                    bdd2 = vecBase.IsCodirectionalWith(vecAux2);

                    if (b0 && bdd1)
                        dWeldLengthTop[1] = ptIntersect.DistanceTo(refPoint);

                    if (b1 && bdd2)
                        dWeldLengthBottom[1] = ptIntersect1.DistanceTo(diag2TipPoini);

                    AstSTEELAUTOMATIONLib.IVector3d vecY1 = iBeamBottom.PhysicalCSMid.YAxis;
                    bParal0 = vecY1.IsParallelWith(yVector);
                    bParal1 = vecY1.IsParallelWith(zVector);

                    if (bParal0 || bParal1)
                        vecZRef = iBeamBottom.PhysicalCSMid.ZAxis;
                    else
                        vecZRef = iBeamBottom.PhysicalCSMid.YAxis;

                    // The last input's cut end is found against the first input, and vecBase
                    // points toward that end before its two short-point planes are tested.
                    iBeamBottom.getCutOuterCS(true, beamBottomPart, -1, ref outerCS, ref part, true);

                    iStart = iBeamBottom.PhysicalCSStart.Origin;
                    iEnd = iBeamBottom.PhysicalCSEnd.Origin;

                    if (AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart == part)
                        vecBase = iStart.Subtract(iEnd);
                    else
                        vecBase = iEnd.Subtract(iStart);

                    planeIntersect.CreateFromPointAndNormal(ptExteriorGussetShort3, vecZRef);
                    planeP1.CreateFromPointAndNormal(ptInteriorGussetShort3, vecZRef);

                    b0 = planeIntersect.intersectWithLine(line3d, ref ptIntersect);
                    b1 = planeP1.intersectWithLine(line3d, ref ptIntersect1);

                    vecAux1 = ptExteriorGussetShort3.Subtract(ptIntersect);
                    vecAux2 = ptInteriorGussetShort3.Subtract(ptIntersect1);

                    bdd1 = vecBase.IsCodirectionalWith(vecAux1);
                    bdd2 = vecBase.IsCodirectionalWith(vecAux2);

                    if (b0 && bdd1)
                        dWeldLengthTop[2] = ptIntersect.DistanceTo(ptExteriorGussetShort3);

                    if (b1 && bdd2)
                        dWeldLengthBottom[2] = ptIntersect1.DistanceTo(ptInteriorGussetShort3);
                }
            }

            // Distance along the member from the reference point to the last bolt row: edge
            // distance plus (rows − 1) row spacings. Example: 40 + (3 − 1)·70 = 180.
            double dDistTipSec = fillerData.dDistBoltDiag2 + (fillerData.nGDNoLinesDiag2 - 1) * fillerData.dIntermedDistLines2;
            // Spread across the bolt columns: (columns − 1) column spacings. With 2 columns at 60
            // this is 60, and a single column gives 0.
            double dDistPerpendicSecBolts = ((fillerData.nGDNoColumnsDiag2 - 1) * fillerData.dIntermedDistCols2);

            // The plane's normal is zvector crossed with the interior-point direction, so the
            // plane contains both the line from interior point 3 to interior point 1 and zvector.
            AstSTEELAUTOMATIONLib.IVector3d testVec2 = ptInteriorGusset1.Subtract(ptInteriorGusset3);
            AstSTEELAUTOMATIONLib.IVector3d cross = zvector.CrossProduct(testVec2);

            AstSTEELAUTOMATIONLib.IPlane originPlanef2 = new DSCGEOMCOMLib.planeClass();
            originPlanef2.CreateFromPointAndNormal(ptInteriorGusset1, cross);

            // axisDiag2 runs across the section from the reference point to the tip. The bolt
            // positions are stepped along it.
            AstSTEELAUTOMATIONLib.IVector3d axisDiag2 = diag2TipPoini.Subtract(refPoint);

            //MoveOrigin FOR IP
            AstSTEELAUTOMATIONLib.IPoint3d renewedSecOrigin1, renewedSecOrigin2;
            // The first bolt position is refPoint shifted by dDistTipSec along the member axis,
            // then by dEdgeDist2 across the section. The second (next call) is a further column
            // spread across the section.
            JointDesignUtils.Utils.movePoint(refPoint, iBeamMidBF, dDistTipSec, out renewedSecOrigin1);
            JointDesignUtils.Utils.movePoint(renewedSecOrigin1, axisDiag2, fillerData.dEdgeDist2, out renewedSecOrigin1);

            //MoveOrigin IF WE GO DOWN
            JointDesignUtils.Utils.movePoint(renewedSecOrigin1, axisDiag2, dDistPerpendicSecBolts, out renewedSecOrigin2);

            // The end edge distance is the smaller of the two bolt positions' distances to that
            // plane. Example: 85 and 120 give 85.
            dEndEdgeDistance = Math.Min(originPlanef2.get_DistanceTo(renewedSecOrigin1), originPlanef2.get_DistanceTo(renewedSecOrigin2));

            // The ref exterior gusset points finish flattened onto the first input's face plane
            // found above.
            ptExteriorGusset1.orthoProject(planeProj);
            ptExteriorGusset3.orthoProject(planeProj);
        }
    }
}
