/*
 * Computes the geometry a bracing diagonal needs where it meets the main beam of a triple gusset
 * joint. It also fills a rectangular bolt pattern for that diagonal from the filler data. Both
 * methods read the main beam from input object 0 of m_joint and the diagonal from input object
 * nDiagIndex. ComputeWeldData4Bracing returns edge distances measured from the diagonal's centre,
 * the gap to the main beam face, and short and long gusset corner points flattened onto one plane.
 * Its connection length is the sum of the bolt pattern's row distances, and it falls back to the
 * filler weld length when the pattern has no rows or columns, as getBoltPattern builds it for an
 * unbolted diagonal. As a side effect it stores the diagonal's height at the gusset in the
 * m_dDiag1/2/3HeightAtGusset field chosen by the index.
 */
using AstSTEELAUTOMATIONLib;

using JointDesignUtils;

using System;
using System.Linq;
using System.Runtime.InteropServices;

using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;

namespace EC3JointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        private void ComputeWeldData4Bracing(JointFillerData fillerData,
          JointDesignUtils.RectangularBoltPattern BoltPattern,
          int nDiagIndex,
          ref double dEdgeDistTop,
          ref double dEdgeDistBottom,
          ref double dDistBtwBeams,
          ref IPoint3d ptExteriorGusset,
          ref IPoint3d ptInteriorGusset,
          ref IPoint3d ptExteriorGussetShort,
          ref IPoint3d ptInteriorGussetShort)
        {
            // Outputs are reset first, so an early return leaves zero distances and fresh points
            // rather than whatever the caller passed in.
            dEdgeDistTop = 0;
            dEdgeDistBottom = 0;
            dDistBtwBeams = 0;
            ptExteriorGusset = (IPoint3d)new Point3dClass();
            ptInteriorGusset = (IPoint3d)new Point3dClass();
            ptExteriorGussetShort = (IPoint3d)new Point3dClass();
            ptInteriorGussetShort = (IPoint3d)new Point3dClass();

            IBeam MainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0];
            IBeam DiagMember = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[nDiagIndex];

            //                          ___________||_________                   
            //   _________   _________i  _________  _________   _________       
            //  |      o  |         o  |\       /|  |     /|  |  /|      |      
            //  |         |         o  |  \   /  |  |    / |  | / |      |      
            //  |_________|         o  |___\ /___|  |   /__|  |/__|______|      
            //                                       |  /       /   |          
            //  |  xAxis  |                          | /        /    |xAxisNeg 
            //   ---------> DiagDir X                | /     ----------->      
            //                                       | /       /                 
            //                                       | /      / Direction                   
            //                                       |/______/                  

            IVector3d DiagDir = DiagMember.PhysicalCSMid.XAxis;
            ICS3d dummyCS = null;
            eBeamEnd mainBeamEnd = default;
            // The call fills dummyCS with the cut coordinate system of the diagonal against the
            // main beam, and mainBeamEnd with the diagonal end that is cut there.
            DiagMember.getCutOuterCS(true, MainBeam, -1, ref dummyCS, ref mainBeamEnd, true);
            // DiagDir starts as the member's mid X axis; it is reversed when the start end is the
            // cut one, so its sense depends on which end meets the main beam.
            if (mainBeamEnd == eBeamEnd.kBeamStart)
            {
                DiagDir.Multiply(-1);
            }

            // xAxis aliases the cut system's Z axis, while o2 is a separate point copied from its
            // origin, so moving end later does not move the cut origin.
            IVector3d xAxis = dummyCS.ZAxis;

            IPoint3d o2 = (IPoint3d)new Point3dClass();
            o2.setFrom(dummyCS.Origin);

            IPlane xPlane = (IPlane)new planeClass();
            bool bIsYaxisTheMREmbed = false;
            // The rotation check decides which diagonal axis is normal to the gusset plane and
            // which lies in it; the two are swapped when bIsYaxisTheMREmbed is set.
            JointDesignUtils.Utils.isMainBeamRotated(DiagMember, MainBeam, out bIsYaxisTheMREmbed, true);
            IVector3d planeNormal;
            IVector3d planeYAxis;
            if (!bIsYaxisTheMREmbed)
            {
                planeNormal = DiagMember.PhysicalCSMid.ZAxis;
                planeYAxis = DiagMember.PhysicalCSMid.YAxis;
            }
            else
            {
                planeNormal = DiagMember.PhysicalCSMid.YAxis;
                planeYAxis = DiagMember.PhysicalCSMid.ZAxis;
            }

            IPoint3d end = (IPoint3d)new Point3dClass();
            end.setFrom(o2);
            IPlane edgePlane = (IPlane)new planeClass();

            xAxis.Normalize();

            // end is moved along the cut Z axis by minus the filler distance of this diagonal, for
            // example dDist2Diag1 = 20 puts end 20 behind o2. When that distance is zero within
            // 1e-6, xAxis stays a unit vector and end moves one unit.
            if ((nDiagIndex == 1) && (Math.Abs(fillerData.dDist2Diag1) > 1e-6))
            {
                xAxis.Multiply(-fillerData.dDist2Diag1);
            }
            else if ((nDiagIndex == 2) && (Math.Abs(fillerData.dDist2Diag2) > 1e-6))
            {
                xAxis.Multiply(-fillerData.dDist2Diag2);
            }
            else if ((nDiagIndex == 3) && (Math.Abs(fillerData.dDist2Diag3) > 1e-6))
            {
                xAxis.Multiply(-fillerData.dDist2Diag3);
            }
            end.Add(xAxis);
            // After the flip and normalize, xAxis is the unit normal of the plane through end that
            // is used below.
            xAxis.Multiply(-1);
            xAxis.Normalize();
            // The first edgePlane is the diagonal's cross-section plane at its mid origin, and the
            // four reference axis points (centre left and right, top and bottom flange middles)
            // are dropped onto it.
            edgePlane.CreateFromPointAndNormal(DiagMember.PhysicalCSMid.Origin,
                DiagDir);

            IPoint3d pointA,
              pointB,
              pointC,
              pointD;

            DiagMember.getRefAxisWCS(eProfRefAxis.kRefAxisCentrLeft, out pointA, out _);
            DiagMember.getRefAxisWCS(eProfRefAxis.kRefAxisCentrRight, out pointB, out _);

            DiagMember.getRefAxisWCS(eProfRefAxis.kRefAxisTopFlgMid, out pointC, out _);
            DiagMember.getRefAxisWCS(eProfRefAxis.kRefAxisBotFlgMid, out pointD, out _);

            pointA.orthoProject(edgePlane);
            pointB.orthoProject(edgePlane);
            pointC.orthoProject(edgePlane);
            pointD.orthoProject(edgePlane);

            // edgePlane is rebuilt through end, and each cross-section point is then slid along
            // DiagDir onto it, giving four candidates for the end of the diagonal.
            edgePlane.CreateFromPointAndNormal(end, xAxis);

            IPoint3d proj1A = (IPoint3d)new Point3dClass();
            IPoint3d proj2B = (IPoint3d)new Point3dClass();
            IPoint3d proj3C = (IPoint3d)new Point3dClass();
            IPoint3d proj4D = (IPoint3d)new Point3dClass();

            proj1A.setFrom(pointA);
            proj1A.Project(edgePlane, DiagDir);

            proj2B.setFrom(pointB);
            proj2B.Project(edgePlane, DiagDir);

            proj3C.setFrom(pointC);
            proj3C.Project(edgePlane, DiagDir);

            proj4D.setFrom(pointD);
            proj4D.Project(edgePlane, DiagDir);

            // The candidate needing the shortest slide wins, and end is set to that projected
            // point object. For slides of 120, 95, 140 and 110, proj2B is chosen; the strict
            // comparison keeps the earlier point on a tie.
            double dMin = double.MaxValue;
            double dDistanceToEnd = pointA.DistanceTo(proj1A);

            if (dMin > dDistanceToEnd)
            {
                dMin = dDistanceToEnd;
                end = proj1A;
            }

            dDistanceToEnd = pointB.DistanceTo(proj2B);

            if (dMin > dDistanceToEnd)
            {
                dMin = dDistanceToEnd;
                end = proj2B;
            }

            dDistanceToEnd = pointC.DistanceTo(proj3C);

            if (dMin > dDistanceToEnd)
            {
                dMin = dDistanceToEnd;
                end = proj3C;
            }

            dDistanceToEnd = pointD.DistanceTo(proj4D);

            if (dMin > dDistanceToEnd)
            {
                dMin = dDistanceToEnd;
                end = proj4D;
            }

            IPoint3d nearEdge = (IPoint3d)new Point3dClass();
            // xPlane passes through the chosen end with DiagDir as its normal. The crossing line
            // through end runs along planeNormal, across the profile depth.
            xPlane.CreateFromPointAndNormal(end, DiagDir);


            ////* Find intersection between xPlane and the line that lays along the
            //   * Diag. It will be the nearEdge (the edge
            //   * of the gusset nearest to the connection).
            //   */

            ILine3d xPlaneDiagCrossingLine = (ILine3d)new Line3dClass();
            xPlaneDiagCrossingLine.CreateFromVectorAndPoint(end, planeNormal);

            try
            {
                // The profile-tip body is tried first and the true solid centre-line body only
                // when it gives no hits. Of the first and last hit, the one farther from end
                // becomes nearEdge, the opposite face of the diagonal.
                IPoint3dArray pts = DiagMember.getAstModeler(eBodyContext.eBody_ProfileTip).
                  intersectWithLine(xPlaneDiagCrossingLine);

                if (pts.Count == 0)
                {
                    pts = DiagMember.getAstModeler(eBodyContext.kTrueSolidCenterLine).
                      intersectWithLine(xPlaneDiagCrossingLine);
                }

                if (pts.Count > 0)
                {
                    double d1 = pts[0].DistanceTo(end);
                    double d2 = pts[pts.Count - 1].DistanceTo(end);

                    if (d1 > d2)
                    {
                        nearEdge.setFrom(pts[0]);
                    }
                    else
                    {
                        nearEdge.setFrom(pts[pts.Count - 1]);
                    }
                }
                else
                {
                    // With no hit at all the method leaves here, so the outputs keep their reset
                    // values and no height field is written.
                    return;    // Error! this code shouldn't run.
                }
            }
            catch (Exception)
            {
                // for HB profile intersectWithLine(xPlaneDiagCrossingLine) throws an exception
                var poly = DiagMember.getProfType().getOuterAugPolygon(true, 0.0001, false, false);

                // The outer profile polygon is taken from profile coordinates into the XY system,
                // then placed at whichever end of the diagonal is cut against the main beam.
                poly.TransformBy(DiagMember.getMatSysAsXY2Sys());

                if (mainBeamEnd == eBeamEnd.kBeamStart)
                    poly.TransformBy(DiagMember.PhysicalCSStart.Matrix3d);
                else
                    poly.TransformBy(DiagMember.PhysicalCSEnd.Matrix3d);

                IPlane yzPlaneInProfSystem = (IPlane)new planeClass();
                yzPlaneInProfSystem.CreateFromPointAndNormal(end, DiagMember.PhysicalCSMid.XAxis);
                // The polygon is flattened onto the cross-section plane through end, so that the
                // crossing line can meet its outline.
                poly.orthoProject(yzPlaneInProfSystem);

                var intersections = poly.IntersectWithCurve((ICurve3d)xPlaneDiagCrossingLine);

                if (intersections.Count > 0)
                {
                    double d1 = intersections[0].DistanceTo(end);
                    double d2 = intersections[intersections.Count - 1].DistanceTo(end);

                    if (d1 > d2)
                    {
                        nearEdge.setFrom(intersections[0]);
                    }
                    else
                    {
                        nearEdge.setFrom(intersections[intersections.Count - 1]);
                    }
                }
                else
                {
                    return;    // Error! this code shouldn't run.
                }

                // Only the direction from end toward the farther hit is kept; nearEdge is rebuilt
                // at a set distance along it.
                var xEndDiagLine = nearEdge.Subtract(end);

                IVector3d diagYAxis = DiagMember.PhysicalCSMid.YAxis;
                IVector3d mainBeamYAxis = MainBeam.PhysicalCSMid.YAxis;
                IVector3d mainBeamZAxis = MainBeam.PhysicalCSMid.ZAxis;

                bool isParallelY = diagYAxis.IsParallelWith(mainBeamYAxis);
                bool isParallelZ = diagYAxis.IsParallelWith(mainBeamZAxis);

                // The offset is the profile W when the diagonal's Y axis is parallel to the main
                // beam's Y or Z axis, otherwise H. For example, a hit 35 away and W = 200 put
                // nearEdge 200 from end in that direction.
                double dDiagH = (isParallelY || isParallelZ) ? m_ProfilesData[nDiagIndex].W : m_ProfilesData[nDiagIndex].H;

                nearEdge.setFrom(end);
                xEndDiagLine.Normalize();
                xEndDiagLine.Multiply(dDiagH);
                nearEdge.Add(xEndDiagLine);
            }

            //find normal for the gusset face from the beam end cutout
            xAxis = dummyCS.ZAxis;
            //                    
            //                                  |\   
            //                                  | \  
            //                             end  |  \ 
            //                              > __|__ \
            //           ___________||_________|    /
            //           _________   _________i  _________  _________   _________       
            //          |      o  |         o  |\       /|  |     /|  |  /|      |      
            //          |         |         o  |  \   /  |  |    / |  | / |      |      
            //          |_________|         o  |___\ /___|  |   /__|  |/__|______|      
            //                                               |  /       /   |          
            //                                               | /        /    |xAxisNeg 
            //                                    DiagDir X  | /     ----------->      
            //                                               | /       /                 
            //                                               | /      / Direction                   
            //                                               |/______/                  

            IPoint3d centerPoint = DiagMember.PhysicalCSMid.Origin;

            // The diagonal's mid origin is dropped onto xPlane, so the two edge distances are
            // measured within the cross-section that holds end and nearEdge.
            centerPoint.orthoProject(xPlane);

            // dEdgeDistTop is the distance from the centre to the end point, and dEdgeDistBottom
            // is the distance from the centre to the opposite edge.
            dEdgeDistTop = centerPoint.DistanceTo(end);
            dEdgeDistBottom = centerPoint.DistanceTo(nearEdge);

            //  The plane defined by the main beam
            //  From XPlaneNormalToMainBeamAxis you can find dDistBtwBeams
            //                    
            //                                  |\   
            //                                  | \  
            //                             end  |  \ 
            //                              > __|__ \
            //           ___________||_________|    /
            //           _________   _________i  _________  _________   _________       
            //          |      o  |         o  |\       /|  |     /|  |  /|      |      
            //          |         |         o  |  \   /  |  |    / |  | / |      |      
            //          |_________|         o  |___\ /___|  |   /__|  |/__|______|      
            //                                               |  /       /   |          
            //                                               | /        /    |xAxisNeg 
            //                                    DiagDir X  | /     ----------->      
            //                                               | /       /                 
            //                               XPlaneNormalTo| /      / Direction          
            //                                    MainBeam |/______/                  
            //

            IPlane XPlaneNormalToMainBeamAxis = (IPlane)new planeClass();
            ICS3d MainBeam_csFaceAt;
            {
                IVector3d normalMainBeam = (IVector3d)new Vector3dClass();

                normalMainBeam.setFrom(dummyCS.ZAxis);
                normalMainBeam.Multiply(-1);

                // The main beam face is looked up at the cut origin with the reversed cut Z as its
                // normal. The face system's origin and Z axis define the plane of the main beam
                // face used for the gap and the final flattening.
                MainBeam_csFaceAt = MainBeam.getFaceCSAtPoint(dummyCS.Origin, normalMainBeam, true, true);
                XPlaneNormalToMainBeamAxis.CreateFromPointAndNormal(MainBeam_csFaceAt.Origin, MainBeam_csFaceAt.ZAxis);
            }
            IPoint3d nearPtMainBeam = (IPoint3d)new Point3dClass();

            // The gap is measured from the midpoint of the two diagonal edges. nearPtMainBeam gets
            // a copy so that out_point stays at the midpoint for the distance below.
            JointDesignUtils.Utils.getMiddlePoint(nearEdge, end, out IPoint3d out_point);
            nearPtMainBeam.setFrom(out_point);

            // With an end plate, the face plane is shifted by the plate thickness, so the gap is
            // measured to the plate rather than to the beam face. In both cases the midpoint is
            // slid along the diagonal's X axis.
            if (fillerData.nCreateEndPlatePg9 != 0)
            {
                IPlane plane = (IPlane)new planeClass();
                plane.CreateFromPointAndNormal(MainBeam_csFaceAt.Origin,
                    MainBeam_csFaceAt.ZAxis);
                plane.Translate(fillerData.dThicknessPg9);
                nearPtMainBeam.Project(plane, DiagMember.PhysicalCSMid.XAxis);
            }
            else
                nearPtMainBeam.Project(XPlaneNormalToMainBeamAxis,
                  DiagMember.PhysicalCSMid.XAxis);
            dDistBtwBeams = out_point.DistanceTo(nearPtMainBeam);

            //Calculate the skew angle of bracing
            double dBracingConnectionLength = 0.0;
            // A bolted connection's length is the sum of every entry in IntermedDistRows. For a
            // pattern from getBoltPattern with 3 lines, bolt distance 40, spacing 70 and corner
            // distance 50, the entries it sets add to 40 + 70 + 70 + 50 = 230.
            if ((0 != BoltPattern.nv) && (0 != BoltPattern.nh))
            {
                for (int iRow = 0; iRow < BoltPattern.IntermedDistRows.Length; iRow++)
                {
                    dBracingConnectionLength += BoltPattern.IntermedDistRows[iRow];
                }
            }
            else
            {
                // A welded connection uses the weld length of its diagonal; an index other than 1,
                // 2 or 3 leaves the length at zero.
                switch (nDiagIndex)
                {
                    case 1: dBracingConnectionLength = fillerData.dWeldLength1; break;
                    case 2: dBracingConnectionLength = fillerData.dWeldLength2; break;
                    case 3: dBracingConnectionLength = fillerData.dWeldLength3; break;
                }
            }

            // The height is the edge-to-edge distance taken before the points move below. Any
            // index other than 1 or 2 writes the third field.
            if (nDiagIndex == 1)
            {
                m_dDiag1HeightAtGusset = end.DistanceTo(nearEdge);
            }
            else if (nDiagIndex == 2)
            {
                m_dDiag2HeightAtGusset = end.DistanceTo(nearEdge);
            }
            else
            {
                m_dDiag3HeightAtGusset = end.DistanceTo(nearEdge);
            }

            IPlane xPlaneBeamAxis = (IPlane)new planeClass();
            xPlaneBeamAxis.CreateFromPointAndNormal(MainBeam_csFaceAt.Origin,
              MainBeam_csFaceAt.ZAxis);

            // The two vectors point in opposite senses; interiorGussetLine runs from nearEdge to
            // end and is used below to widen the gusset.
            IVector3d exteriorGussetLine = nearEdge.Subtract(end);
            IVector3d interiorGussetLine = end.Subtract(nearEdge);

            // nearEdge is replaced by the projection of the diagonal centre onto the line through
            // the old nearEdge, so the interior corner lies level with the centre.
            xPlane.CreateFromPointAndNormal(nearEdge, exteriorGussetLine);

            nearEdge.setFrom(centerPoint);
            nearEdge.orthoProject(xPlane);

            // The short corners are copied before the shift along DiagDir, so they mark the gusset
            // edge at the diagonal end.
            ptExteriorGussetShort.setFrom(end);
            ptInteriorGussetShort.setFrom(nearEdge);

            // Both corners move along DiagDir by the connection length, for example 230 from the
            // bolt rows above, to give the long corners.
            DiagDir.Normalize();
            DiagDir.Multiply(dBracingConnectionLength);

            end.Add(DiagDir);
            nearEdge.Add(DiagDir);

            // The projections widen the gusset outward. end moves away from nearEdge by
            // dProjection1, and nearEdge moves away from end by dProjection2; for example, 15
            // moves end 15 farther out. Diagonal 2 gets no projections.
            if (nDiagIndex == 1)
            {
                if (Math.Abs(fillerData.dProjection1) > 1e-6)
                {
                    interiorGussetLine.Normalize();
                    interiorGussetLine.Multiply(fillerData.dProjection1);
                    end.Add(interiorGussetLine);
                    interiorGussetLine.Multiply(fillerData.dProjection1);
                }
                if (Math.Abs(fillerData.dProjection2) > 1e-6)
                {
                    interiorGussetLine.Normalize();
                    interiorGussetLine.Multiply(-fillerData.dProjection2);
                    nearEdge.Add(interiorGussetLine);
                    interiorGussetLine.Multiply(-fillerData.dProjection2);
                }
            }
            else if (nDiagIndex == 3)    // Only for Diag with index 3
            {
                if (Math.Abs(fillerData.dProjection4) > 1e-6)
                {
                    interiorGussetLine.Normalize();
                    interiorGussetLine.Multiply(fillerData.dProjection4);
                    end.Add(interiorGussetLine);
                    interiorGussetLine.Multiply(fillerData.dProjection4);
                }
                if (Math.Abs(fillerData.dProjection3) > 1e-6)
                {
                    interiorGussetLine.Normalize();
                    interiorGussetLine.Multiply(-fillerData.dProjection3);
                    nearEdge.Add(interiorGussetLine);
                    interiorGussetLine.Multiply(-fillerData.dProjection3);
                }
            }

            IPoint3d projInteriorGusset = DiagMember.PhysicalCSMid.Origin;
            projInteriorGusset.Project(xPlaneBeamAxis,
              DiagMember.PhysicalCSMid.XAxis);

            // All corner points are flattened onto the plane through the main beam face origin
            // whose normal is the in-plane Y axis chosen by the rotation check. This puts short
            // and long corners in one common plane.
            edgePlane.CreateFromPointAndNormal(MainBeam_csFaceAt.Origin, planeYAxis);


            nearEdge.orthoProject(edgePlane);
            end.orthoProject(edgePlane);
            projInteriorGusset.orthoProject(edgePlane);
            ptExteriorGussetShort.orthoProject(edgePlane);
            ptInteriorGussetShort.orthoProject(edgePlane);

            ptExteriorGusset.setFrom(end);
            ptInteriorGusset.setFrom(nearEdge);
        }

        /// <summary>
        /// Fills BoltPattern for one diagonal from the filler fields of index 1 or 2; any other
        /// index reads the third set. When lines or columns are zero, the pattern is built with no
        /// rows or columns and the method returns at once. ComputeWeldData4Bracing treats that as a
        /// welded connection.
        /// </summary>
        private void getBoltPattern(JointFillerData fillerData, out JointDesignUtils.RectangularBoltPattern BoltPattern, int nDiagIndex)
        {
            // MainBeam is read only for the rotation check, which decides whether W or H gives the
            // height across the columns.
            IBeam MainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0];
            IBeam DiagMember = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[nDiagIndex];

            int numberOfLines;
            int numberOfColumns;
            double distanceFromBoltToGuesset,
              edgeDist,
              intermedDistLines,
              intermedDistCols,
              distanceFromTheCornerColumn;

            if (nDiagIndex == 1)
            {
                numberOfLines = fillerData.nGDNoLinesDiag1;
                numberOfColumns = fillerData.nGDNoColumnsDiag1;
                distanceFromBoltToGuesset = fillerData.dDistBoltDiag1;
                edgeDist = fillerData.dEdgeDist1;
                intermedDistLines = fillerData.dIntermedDistLines1;
                intermedDistCols = fillerData.dIntermedDistCols1;
                distanceFromTheCornerColumn = fillerData.dDistBoltGusset1;
            }
            else if (nDiagIndex == 2)
            {
                numberOfLines = fillerData.nGDNoLinesDiag2;
                numberOfColumns = fillerData.nGDNoColumnsDiag2;
                distanceFromBoltToGuesset = fillerData.dDistBoltDiag2;
                edgeDist = fillerData.dEdgeDist2;
                intermedDistLines = fillerData.dIntermedDistLines2;
                intermedDistCols = fillerData.dIntermedDistCols2;
                distanceFromTheCornerColumn = fillerData.dDistBoltGusset2;
            }
            else
            {
                numberOfLines = fillerData.nGDNoLinesDiag3;
                numberOfColumns = fillerData.nGDNoColumnsDiag3;
                distanceFromBoltToGuesset = fillerData.dDistBoltDiag3;
                edgeDist = fillerData.dEdgeDist3;
                intermedDistLines = fillerData.dIntermedDistLines3;
                intermedDistCols = fillerData.dIntermedDistCols3;
                distanceFromTheCornerColumn = fillerData.dDistBoltGusset3;
            }

            if (numberOfLines != 0 && numberOfColumns != 0)
            {
                BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, numberOfLines, numberOfColumns, fillerData.dGDDiameter, 2);
            }
            else
            {
                BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter, 2);
                return;
            }

            // Row entries run from index 0 to numberOfLines: the distance from the bolts to the
            // gusset first, then the spacing between lines, then the corner column distance. This
            // makes numberOfLines + 1 entries.
            BoltPattern.IntermedDistRows[0] = distanceFromBoltToGuesset;
            for (int i = 1; i < numberOfLines; i++)
            {
                BoltPattern.IntermedDistRows[i] = intermedDistLines;
            }

            BoltPattern.IntermedDistRows[numberOfLines] = distanceFromTheCornerColumn;

            bool bIsYaxisTheMREmbed = false;
            JointDesignUtils.Utils.isMainBeamRotated(DiagMember, MainBeam, out bIsYaxisTheMREmbed, true);

            double dMainBeamHeight = 0;
            // When the rotation check sets bIsYaxisTheMREmbed, W of m_ProfilesData at nDiagIndex
            // is used in place of H.
            if (bIsYaxisTheMREmbed)
            {
                dMainBeamHeight = m_ProfilesData[nDiagIndex].W;
            }
            else
            {
                dMainBeamHeight = m_ProfilesData[nDiagIndex].H;
            }

            // Column entries are the edge distance, then the column spacing, and finally the
            // remainder of the height. For H = 200, edge distance 40 and 3 columns at 60, the last
            // entry is 200 - 40 - 120 = 40.
            BoltPattern.IntermedDistCols[0] = edgeDist;
            for (int i = 1; i < numberOfColumns; i++)
            {
                BoltPattern.IntermedDistCols[i] = intermedDistCols;
            }

            BoltPattern.IntermedDistCols[numberOfColumns] = dMainBeamHeight - edgeDist - ((numberOfColumns - 1) * intermedDistCols);

            // The hole tolerance comes from the defaults provider, and each hole is the bolt
            // diameter plus that tolerance in both directions; a diameter of 20 with tolerance 2
            // gives 22.
            double tol = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            // Both hole entries, index 0 and 1, get the same size and zero offsets.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + tol;
                BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + tol;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }
    }
}
