/*
 * Holds the parameter record for a three-diagonal gusset joint, plus the geometry and strength
 * helpers that work on it: the gauge-line distance of an angle brace, the placement of a diagonal
 * gusset, the buckling height of a gusset plate, the column-force report lines and the bolt list.
 * All the geometry reads the joint's input objects, with the column at index 0 and the brace at
 * index nDiagIndex. getInfos produces an axis, a side direction, an origin and a profile depth.
 * CalculateBuckingHeight takes those same values as parameters and caps the result of
 * getBucklingHeight. The gauge-line search chains splitGaugePoints, pointsOnSameSideOfPlane and
 * getHighestPt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        #region Struct for Data
        /// <summary>
        /// Flat value record of every joint setting, grouped by part. Being a struct, each method
        /// here receives its own copy. The three diagonal bolt groups share one diameter, standard,
        /// material and set, and differ only in their line and column counts.
        /// </summary>
        private struct JointFillerData
        {
            /// <summary>
            /// Gusset plate thickness. The stiffened branch of getBucklingHeight multiplies it into
            /// both the tangent distance and the height.
            /// </summary>
            public double dPlateThickness;
            /// <summary>
            /// Gap values for diagonals 1 to 3. getInfos picks one by nDiagIndex, and any index
            /// other than 1 or 2 takes the Diag3 value.
            /// </summary>
            public double dDist2Diag1;
            public double dDist2Diag2;
            public double dDist2Diag3;
            public double dGap;
            public int nShape;
            public int nGussetPlCentered;
            //BoltGroup Diag1
            public double dGDDiameter;
            public string sGDBoltsStandard;
            public string sGDBoltsMaterial;
            public string sGDBoltsSet;
            /// <summary>
            /// Lines times columns gives the bolt count reported for diagonal 1. If either is zero,
            /// the group is left out of GetBoltProperties.
            /// </summary>
            public int nGDNoLinesDiag1;
            public int nGDNoColumnsDiag1;
            //BoltGroup Diag2
            public int nGDNoLinesDiag2;
            public int nGDNoColumnsDiag2;
            //BoltGroup Diag3
            public int nGDNoLinesDiag3;
            public int nGDNoColumnsDiag3;
            //Gusset Diag 1
            public double dDistBoltDiag1;
            public double dIntermedDistLines1;
            public double dDistBoltGusset1;
            public double dEdgeDist1;
            public double dIntermedDistCols1;
            //Gusset Diag 2
            public double dDistBoltDiag2;
            public double dIntermedDistLines2;
            public double dDistBoltGusset2;
            public double dEdgeDist2;
            public double dIntermedDistCols2;
            //Gusset Diag 3
            public double dDistBoltDiag3;
            public double dIntermedDistLines3;
            public double dDistBoltGusset3;
            public double dEdgeDist3;
            public double dIntermedDistCols3;
            //Projections
            public double dProjection1;
            public double dProjection2;
            public double dProjection3;
            public double dProjection4;
            public int nParallelGussetPlate;
            public double dHeight;
            public double dProjection8;
            public double dProjection9;
            public double dProjection5;
            public double dProjection6;
            public double dProjection7;
            public double dLength;
            //Diag Gusset (Beam Weld)
            public int nDiagGussetWeldLocation1;
            public int nDiagGussetWeldLocation2;
            public int nDiagGussetWeldLocation3;
            public double dDiagGussetWeldTh1;
            public double dDiagGussetWeldTh2;
            public double dDiagGussetWeldTh3;
            public double dWeldLength1;
            public double dWeldLength2;
            public double dWeldLength3;
            //Beam Gusset (Column)
            public double dBeamGussetWeldTh;
            public int nBeamGussetWeldLocation;
            //Stiffener Plates
            public int nStiffener;
            /// <summary>
            /// Added once, unscaled, to both the stiffened tangent distance and the stiffened
            /// buckling height.
            /// </summary>
            public double dStiffThickness;
            //Beam Gusset
            public int nBGConnectionType;
            public double dBGDiameter;
            public string sBGBoltsStandard;
            public string sBGBoltsMaterial;
            public string sBGBoltsSet;
            public int nBoltsInGroup1Along;
            public double dDist4Gr1;
            public int nBoltsInGroup2Along;
            public double dDist4Gr2;
            public int nBoltsPositionAlong;
            public double dDistBtwGroups;
            public double dDistGussetBoltAlong;
            public double dOffset;
            /// <summary>
            /// Non-zero doubles the beam gusset bolt count in GetBoltProperties.
            /// </summary>
            public int nCreateBoltsInside;
            public double dTrusquinage;
            public int nNoBoltsAcross;
            public double dDistBtwBoltsAcross;
            public double dDistGussetBoltAcross;
            //End Plate
            public int nCreateEndPlatePg9;
            public double dThicknessPg9;
            public int nWidthLayoutPg9;
            public double dWidthPg9;
            public double dWidthOffset1Pg9;
            public double dWidthOffset2Pg9;
            public int nHeightLayoutPg9;
            public double dHeightPg9;
            public double dHeightOffset1Pg9;
            public double dHeightOffset2Pg9;
            public int nBoltLayout;
            public int nBoltsOnGaugeLine;
            public double dGauge;
            public double dEdgeDistance1;
            public double dEdgeDistance2;
            public double dOffset1;
            /// <summary>
            /// GetBoltProperties reports twice this number for the end plate.
            /// </summary>
            public int nNumberOfBolts;
            public double dIntermediateDistance;
            public double dEdgeDistance3;
            public double dEdgeDistance4;
            public double dOffset2;
            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            public int nSlottedParts;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
        }
        #endregion Struct for Data

        #region Private methods

        /// <summary>
        /// Returns a distance for an angle brace, measured from its left flange side to the
        /// outermost draft (gauge) point. If that vector does not line up with the brace axis being
        /// tested, it returns half the flange-to-flange distance instead.
        /// </summary>
        private double computeDistToGaugeLines4Angles(int nDiagIndex)
        {
            double dDistToGaugeLines = 0;
            IBeam beamCol = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0];
            IBeam beamBrace = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[nDiagIndex];

            ICS3d csCol = beamCol.PhysicalCSStart;
            ICS3d csBrace = beamBrace.PhysicalCSStart;
            ICS3d csCut = null;
            IVector3d xAxisCol;
            IVector3d xAxisBrace = csBrace.XAxis;
            IVector3d vect = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vectExport = csBrace.XAxis;
            IVector3d yAxis = csBrace.YAxis;
            IVector3d zAxis = csBrace.ZAxis;
            eBeamEnd eRefEnd = default(eBeamEnd);
            // Finds how the brace is cut against the column; eRefEnd says which brace end is
            // involved.
            beamBrace.getCutOuterCS(false, beamCol, -1, ref csCut, ref eRefEnd, true);

            // When the cut is at the brace end, the x axis is reversed so that it points
            // consistently for the cross products below.
            if (eRefEnd == eBeamEnd.kBeamEnd)
                xAxisBrace.Multiply(-1);
            IPoint3d ptO = csCut.Origin;
            xAxisCol = csCol.XAxis;
            // vect is normal to the plane spanned by the column and brace axes. Crossing again
            // gives a brace direction in that plane that is perpendicular to the column.
            vect = xAxisCol.CrossProduct(xAxisBrace);
            xAxisBrace = xAxisCol.CrossProduct(vect);
            IPlane pl = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane plProj = (IPlane)new DSCGEOMCOMLib.planeClass();
            pl.CreateFromPointAndNormal(ptO, xAxisBrace);
            yAxis.Project(pl);
            // Tests whether the brace Y axis, projected onto the plane across that in-plane
            // direction, lies along the plane normal. This decides which flange pair and which
            // axes are used below.
            bool bIsParallel = yAxis.IsParallelWith(vect);
            // Restored because Project changed yAxis in place, and the later planes need the
            // unprojected axis.
            yAxis = csBrace.YAxis;
            IPoint3dArray ptsDrafts = beamBrace.getProfType().getDraftLines();
            IPoint3dArray ptsGaugeLines = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            IVector3d refElem;
            IPoint3d pt1, pt2;
            // Each draft point is transformed from profile XY coordinates by the system matrix and
            // then by the brace mid cross-section matrix.
            for (int i = 0; i < ptsDrafts.Count; i++)
            {
                IPoint3d ptDraft = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                ptDraft = ptsDrafts[i];
                IMatrix3d mat = beamBrace.getMatSysAsXY2Sys();
                ptDraft.TransformBy(mat);
                IMatrix3d mat2 = beamBrace.PhysicalCSMid.Matrix3d;
                ptDraft.TransformBy(mat2);
            }
            refElem = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPlane pl1 = (IPlane)new DSCGEOMCOMLib.planeClass(), pl2 = (IPlane)new DSCGEOMCOMLib.planeClass();
            beamBrace.getRefAxisWCS(eProfRefAxis.kLeftFlangeSideAxis, out pt1, out refElem);
            // Parallel case: measure towards the right flange side, split with a plane normal to
            // Z, and flatten with a plane normal to Y. The other case swaps Y and Z and uses the
            // bottom flange side.
            if (bIsParallel)
            {
                beamBrace.getRefAxisWCS(eProfRefAxis.kWebLeftSideAxis, out pt2, out refElem);
                pl1.CreateFromPointAndNormal(pt2, zAxis);
                beamBrace.getRefAxisWCS(eProfRefAxis.kRightFlangeSideAxis, out pt2, out refElem);
                pl2.CreateFromPointAndNormal(pt1, yAxis);
            }
            else
            {
                beamBrace.getRefAxisWCS(eProfRefAxis.kWebLeftSideAxis, out pt2, out refElem);
                pl1.CreateFromPointAndNormal(pt2, yAxis);
                beamBrace.getRefAxisWCS(eProfRefAxis.kBottomFlangeSideAxis, out pt2, out refElem);
                pl2.CreateFromPointAndNormal(pt1, zAxis);
            }
            // Default measurement vector from the left flange side to the opposite flange side. It
            // is kept when the profile has no draft points.
            refElem = pt2.Subtract(pt1);
            if (ptsDrafts.Count > 0)
            {
                // Keeps the draft points that splitGaugePoints accepts relative to pl1, then takes
                // the extreme one along refElem. getHighestPt reads index 0, so at least one point
                // has to survive the split.
                splitGaugePoints(ptsDrafts, pt1, pl1, out ptsGaugeLines);
                getHighestPt(ptsGaugeLines, refElem, out pt2);
                plProj.CreateFromPointAndNormal(pt1, vectExport);
                // Projects the gauge point along the brace x axis into the cross-section plane
                // through pt1, so the distance has no component along the member.
                pt2.Project(plProj, vectExport);
                refElem = pt1.Subtract(pt2);
            }
            // Drops the component normal to pl2, leaving only the in-section direction that is
            // tested next.
            refElem.Project(pl2);
            bool bGaugeDist;
            if (!bIsParallel)
                bGaugeDist = refElem.IsParallelWith(yAxis);
            else
                bGaugeDist = refElem.IsParallelWith(zAxis);
            // Only a vector lying along the tested axis is taken as the gauge distance. Otherwise
            // half the flange-to-flange length is used.
            if (bGaugeDist)
                dDistToGaugeLines = refElem.Length;
            else
            {
                if (bIsParallel)
                    beamBrace.getRefAxisWCS(eProfRefAxis.kRightFlangeSideAxis, out pt2, out refElem);
                else
                    beamBrace.getRefAxisWCS(eProfRefAxis.kBottomFlangeSideAxis, out pt2, out refElem);
                refElem = pt2.Subtract(pt1);
                dDistToGaugeLines = refElem.Length;
                // Half the flange-to-flange distance, for example 0.5 × 100 = 50 for a 100 leg.
                dDistToGaugeLines *= 0.5;
            }
            return dDistToGaugeLines;
        }
        /// <summary>
        /// Split has a clear meaning if points are ordered from one side to another.
        /// </summary>
        private void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, out IPoint3dArray ptsGaugeSplitted)
        {
            // Returns a new array holding the gauge points for which pointsOnSameSideOfPlane
            // reports false relative to ptKLowLeft. The input array is not changed.
            ptsGaugeSplitted = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            int nCount = ptsGauge.Count;
            bool bWrongSide;
            for (int i = 0; i < nCount; i++)
            {
                IPoint3d ptTest = ptsGauge[i];
                pointsOnSameSideOfPlane(plSplit, ptKLowLeft, ptTest, out bWrongSide);
                if (!bWrongSide)
                    ptsGaugeSplitted.Add(ptTest);
            }
        }
        /// <summary>
        /// Reports whether pt1 and pt2 lie on the same side of the plane. It compares the direction
        /// of each point's offset from its orthogonal foot on the plane, within a 1E-3 tolerance.
        /// </summary>
        private void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
        {
            IVector3d vectToProject = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d referenceVect = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d point1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d point2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            // Copies are projected so that the caller's points are not moved by orthoProject.
            point1.setFrom(pt1);
            point2.setFrom(pt2);

            point1.orthoProject(plane);
            point2.orthoProject(plane);
            vectToProject = pt1.Subtract(point1);
            referenceVect = pt2.Subtract(point2);
            bool bcodirection = vectToProject.IsCodirectionalWithTol(referenceVect, 1E-3);
            if (bcodirection)
                bPointsOnSameSide = true;
            else
                bPointsOnSameSide = false;
        }
        /// <summary>
        /// Get the highest point.
        /// </summary>
        private void getHighestPt(IPoint3dArray points, IVector3d vector, out IPoint3d ptHighest)
        {
            // Copies every point into a fresh array before sorting, so the caller's array keeps
            // its order. It returns the first point after SortPoints orders the copies along
            // vector. An empty input has no index 0.
            ptHighest = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3dArray ptsSorted = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            for (int i = 0; i < points.Count; i++)
            {
                IPoint3d pt = points[i];
                IPoint3d ptOriginal = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                ptOriginal.setFrom(pt);
                ptsSorted.Add(ptOriginal);
            }
            JointDesignUtils.Utils.SortPoints(ref ptsSorted, vector);
            ptHighest = ptsSorted[0];
        }

        /// <summary>
        /// Adds a column-efforts section holding the moment, axial and shear values stored at
        /// nTorsorsIndex, each formatted through the unit-aware GenericString.
        /// </summary>
        private void addColumnForcesValues(JointDesignReport Report, int nTorsorsIndex)
        {
            Report.AddSection(Prompts.Instance["JColumnEfforts"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_M"], m_dfMc[nTorsorsIndex]));
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_N"], m_dfNc[nTorsorsIndex]));
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_V"], m_dfVc[nTorsorsIndex]));
        }
        /// <summary>
        /// Works out where a diagonal gusset sits on the column face. xAxis is the brace direction
        /// towards that face, vDir points from the origin to the half-depth side nearer the face,
        /// ptOrig is the gusset origin, and distanceOblong is the brace depth. plProj is finally
        /// rebuilt through the brace mid origin.
        /// </summary>
        private void getInfos(JointFillerData fillerData, int nDiagIndex, out IVector3d xAxis, out IVector3d vDir, out IPoint3d ptOrig,
                          out IPlane plProj, out double distanceOblong)
        {
            IBeam beamCol = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0];
            IBeam beamBrace = (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[nDiagIndex];

            //Get the line of application of Diagral gusset plates
            IPlane pl;
            JointDesignUtils.Utils.getBeamFacePlane(beamCol, beamBrace, out pl);
            JointDesignUtils.Utils.getAxisDirWithRefPoint(pl.PointOnPlane, beamBrace, out xAxis);
            // VDir is used to find the distances in order to move the gusset plates.
            bool bIsRotated;
            // A rotated brace uses its Y axis and width, an unrotated one its Z axis and height,
            // so vDir and distanceOblong always describe the same profile dimension.
            JointDesignUtils.Utils.isMainBeamRotated(beamBrace, beamCol, out bIsRotated, true);
            vDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            if (!bIsRotated)
                vDir.setFrom(beamBrace.PhysicalCSMid.ZAxis);
            else
                vDir.setFrom(beamBrace.PhysicalCSMid.YAxis);


            beamCol.getCSAtPoint(pl.PointOnPlane);
            double theta = beamCol.PhysicalCSMid.XAxis.GetAngle(xAxis);
            // Keeps theta as the smaller reading of the angle when GetAngle returns a value above
            // pi.
            if (theta > Math.PI)
                theta = xAxis.GetAngle(beamCol.PhysicalCSMid.XAxis);

            double distBtwFlanges = 0;
            distanceOblong = 0;
            if (!bIsRotated)
                distanceOblong = m_ProfilesData[nDiagIndex].H;   // Get the height of the profile, it is then used to find the point of origin
            else
                distanceOblong = m_ProfilesData[nDiagIndex].W;

            double distDiag;
            if (nDiagIndex == 1)
                distDiag = fillerData.dDist2Diag1;
            else if (nDiagIndex == 2)
                distDiag = fillerData.dDist2Diag2;
            else
                distDiag = fillerData.dDist2Diag3;
            // Offset along xAxis from the profile centre to the gusset origin: distDiag/sinθ +
            // depth/(2·tanθ). Example: θ=60°, distDiag=20, depth=200 gives 23.09+57.74=80.83. Near
            // 90° both formulas tend to distDiag, so the exact-equality branch only shortcuts that
            // case.
            if (theta == (Math.PI / 2))
                distBtwFlanges = distDiag;
            else if (theta < (Math.PI / 2))
                distBtwFlanges = distDiag / Math.Sin(theta) + distanceOblong / (2 * Math.Tan(theta));
            else if (theta > (Math.PI / 2))
                distBtwFlanges = distDiag / Math.Sin(Math.PI - theta) + distanceOblong / (2 * Math.Tan(Math.PI - theta));

            // Now find the point of origin
            plProj = (IPlane)new DSCGEOMCOMLib.planeClass();
            // Projection plane containing both the brace axis and the column axis, used to flatten
            // the brace contour.
            plProj.CreateFromPointAndNormal(pl.PointOnPlane, xAxis.CrossProduct(beamCol.PhysicalCSMid.XAxis));
            IAugPolygon3d polyBrace = JointDesignUtils.Utils.getBeamContourAtPoint(beamBrace, beamBrace.PhysicalCSMid.Origin);
            polyBrace.orthoProject(plProj);
            IPoint3dArray ptListPoly = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            ptListPoly.setFrom(polyBrace.Vertices);
            // The first and last vertices along vDir are the profile extremes. Their midpoint is
            // the profile centre.
            JointDesignUtils.Utils.SortPoints(ref ptListPoly, vDir);
            IPoint3d pt1 = ptListPoly[0];
            IPoint3d pt2 = ptListPoly[ptListPoly.Count - 1];
            IPoint3d pt3;
            JointDesignUtils.Utils.getRelaPoint(pt1, pt2, 0.5, out pt3); //Center point of profile
            // The centre is carried along xAxis onto the column face plane, then moved by
            // distBtwFlanges to give the gusset origin.
            pt3.Project(pl, xAxis);
            JointDesignUtils.Utils.movePoint(pt3, xAxis, distBtwFlanges, out ptOrig); //Move the point to the location of Gusset
            IPoint3d pt4;
            JointDesignUtils.Utils.movePoint(ptOrig, vDir, (distanceOblong / 2), out pt4); //used to find the belonging side of the profile
            IPoint3d pt5;
            JointDesignUtils.Utils.movePoint(ptOrig, vDir, (-distanceOblong / 2), out pt5);
            // Whichever half-depth point lies closer to the face plane fixes the sign of vDir.
            // vDir then has length distanceOblong/2 rather than unit length.
            if (pl.get_DistanceTo(pt4) < pl.get_DistanceTo(pt5))
            {
                vDir = pt4.Subtract(ptOrig);
            }
            else
            {
                vDir = pt5.Subtract(ptOrig);
                IPoint3d pt6 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                pt6.setFrom(pt4); //swap pt4 and pt5 because the min distance is not  where pl.get_DistanceTo(pt4) < pl.get_DistanceTo(pt5) 
                pt4.setFrom(pt5);
                pt5.setFrom(pt6);
            }
            // The final plProj passes through the brace mid origin, normal to the plane of xAxis
            // and vDir.
            IVector3d vect4Plane = xAxis.CrossProduct(vDir);
            plProj.CreateFromPointAndNormal(beamBrace.PhysicalCSMid.Origin, vect4Plane);
        }
        /// <summary>
        /// Takes the height from getBucklingHeight and caps it by a width measured across the
        /// contour poly. The cap is the bolt span plus, on each side, the smaller of the tangent
        /// distance and the gap to the contour. The compression case measures from a point shifted
        /// back by half the member gap.
        /// </summary>
        private double CalculateBuckingHeight(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern BoltPattern, ref GussetStrengthCheck GussetInspector,
                                              IPoint3d ptOrig, IVector3d vDir, IVector3d xAxis, double distanceOblong, IAugPolygon3d poly, bool bForCompressionBuckling)
        {
            double dBuckHeight = 0;
            double dIntermedDist = 0;
            IPoint3d ptOrigTemp = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            // Works on a copy, so the caller's ptOrig is left unchanged by movePoint.
            ptOrigTemp.setFrom(ptOrig);
            double dTangentDist, dDistBtwBolts;
            if (bForCompressionBuckling)
            {
                dBuckHeight = getBucklingHeight(fillerData, BoltPattern, GussetInspector.DistBtwMembers, GussetInspector.WeldLength, GussetInspector.BracingHeightAtGusset,
                                            out dTangentDist, out dDistBtwBolts);
                // With no bolt rows or columns (the welded case), the origin shifts only by the
                // half member gap. A bolted gusset also shifts by the end distance evB.
                if (BoltPattern.nv == 0 && BoltPattern.nh == 0)
                    JointDesignUtils.Utils.movePoint(ptOrigTemp, xAxis, -GussetInspector.DistBtwMembers / 2, out ptOrigTemp);
                else
                    JointDesignUtils.Utils.movePoint(ptOrigTemp, xAxis, BoltPattern.evB - GussetInspector.DistBtwMembers / 2, out ptOrigTemp);
            }
            else
            {
                dBuckHeight = getBucklingHeight(fillerData, BoltPattern, 0, GussetInspector.WeldLength, GussetInspector.BracingHeightAtGusset,
                                            out dTangentDist, out dDistBtwBolts);
                if (BoltPattern.nv == 0 && BoltPattern.nh == 0)
                    JointDesignUtils.Utils.movePoint(ptOrigTemp, xAxis, 0, out ptOrigTemp);
                else
                    JointDesignUtils.Utils.movePoint(ptOrigTemp, xAxis, BoltPattern.evB, out ptOrigTemp);
            }

            ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            // Line through the shifted origin along vDir. Its sorted intersections with poly give
            // the two plate edges.
            line.CreateFromVectorAndPoint(ptOrigTemp, vDir);
            IPoint3dArray intersectPoints = poly.IntersectWithCurve((ICurve3d)line);
            JointDesignUtils.Utils.SortPoints(ref intersectPoints, vDir);

            IPoint3d pt1, pt2;
            if (BoltPattern.nv == 0 && BoltPattern.nh == 0)
            {
                JointDesignUtils.Utils.movePoint(ptOrigTemp, vDir, distanceOblong / 2, out pt1);
                JointDesignUtils.Utils.movePoint(ptOrigTemp, vDir, -distanceOblong / 2, out pt2);
            }
            else
            {
                // Bolted case: pt1 is the outermost bolt line, ehL in from the half-depth edge,
                // and pt2 lies the bolt span further in.
                JointDesignUtils.Utils.movePoint(ptOrigTemp, vDir, distanceOblong / 2, out ptOrigTemp);
                JointDesignUtils.Utils.movePoint(ptOrigTemp, vDir, -BoltPattern.ehL, out pt1);
                JointDesignUtils.Utils.movePoint(pt1, vDir, -dDistBtwBolts, out pt2);
            }
            dIntermedDist = dDistBtwBolts;
            double dDistUpTo1stPtInters = 0;
            // With no intersections both gaps stay 0, so the cap reduces to the bolt span when the
            // tangent distance is positive.
            if (intersectPoints.Count != 0)
            {
                dDistUpTo1stPtInters = intersectPoints[0].DistanceTo(pt1);
            }
            // Example: span 140, tangent 50, edge gaps 30 and 80 give 140+30+50=220, so a height
            // of 260 is capped to 220.
            if (dDistUpTo1stPtInters < dTangentDist)
                dIntermedDist += dDistUpTo1stPtInters;
            else
                dIntermedDist += dTangentDist;
            if (intersectPoints.Count != 0)
            {
                dDistUpTo1stPtInters = intersectPoints[intersectPoints.Count - 1].DistanceTo(pt2);
            }
            if (dDistUpTo1stPtInters < dTangentDist)
                dIntermedDist += dDistUpTo1stPtInters;
            else
                dIntermedDist += dTangentDist;
            if (dBuckHeight > dIntermedDist)
            {
                dBuckHeight = dIntermedDist;
                // Only the non-compression call records a capped height, and it does so through
                // the ref inspector, where the caller can see it.
                if (!bForCompressionBuckling)
                {
                    GussetInspector.UseCalculatedHeight = true;
                    GussetInspector.BucklingHeight = dBuckHeight;
                }
            }
            return dBuckHeight;
        }
        /// <summary>
        /// Returns the buckling height and, through out parameters, the tangent distance and bolt
        /// span that CalculateBuckingHeight needs for its cap. An unstiffened plate uses a 30°
        /// spread on each side of the bolt or weld group. A stiffened plate uses 15ε·t and 30ε·t
        /// plus the stiffener thickness.
        /// </summary>
        private double getBucklingHeight(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern BoltPattern, double dDistBtwBeams, double dWeldLength,
                                         double BracingHeightAtGusset, out double dTangentDist, out double dDistBtwBolts)
        {
            // Holds the caller's member gap. The welded branch later zeroes dDistBtwBeams, but the
            // tangent distance still uses this original value.
            double dBucklingHeight = dDistBtwBeams;
            dDistBtwBolts = 0;
            if (fillerData.nStiffener == 0)
            {
                // The column span assumes equal spacing taken from element 1: for a length of 5
                // with [1]=70, the span is 3×70=210. Arrays of length 2 or less give 0.
                dDistBtwBolts = BoltPattern.IntermedDistCols.Length > 2 ? (BoltPattern.IntermedDistCols.Length - 2) * BoltPattern.IntermedDistCols[1] : 0;
                double dIntermedDist = 0;
                // Bolt connection
                if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
                {
                    // Search vo1+vo2+...+von
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                    {
                        // Sums the inner row spacings, skipping the first and last entries of the
                        // array.
                        dIntermedDist = dIntermedDist + BoltPattern.IntermedDistRows[i];
                    }
                }
                else // Welding
                {
                    // Welded (or partly empty) pattern: the weld length replaces the row sum, the
                    // bracing height replaces the bolt span, and the member gap drops out of the
                    // height.
                    dIntermedDist = dWeldLength;
                    dDistBtwBolts = BracingHeightAtGusset;
                    dDistBtwBeams = 0;
                }
                dTangentDist = Math.Tan(Math.PI / 6) * ((dBucklingHeight / 2) + dIntermedDist);  //30degree, n=2*(30/360) formula
                // Example: gap 100, row sum 120, span 80 gives tangent 0.577×170=98.2 and height
                // 80+2×98.2=276.3.
                dBucklingHeight = dDistBtwBolts + 2 * Math.Tan(Math.PI / 6) * ((dDistBtwBeams / 2) + dIntermedDist); // Buckling Length
            }
            else
            {
                // ε = √(235/(Fy·1000)). With Fy·1000=355, t=10 and stiffener 8, this gives tangent
                // 130.0 and height 252.1. The bolt span stays 0 in this branch.
                dTangentDist = (15 * Math.Sqrt(235 / (m_PlateMaterial.Fy * 1000)) * fillerData.dPlateThickness) + fillerData.dStiffThickness;
                dBucklingHeight = (30 * Math.Sqrt(235 / (m_PlateMaterial.Fy * 1000)) * fillerData.dPlateThickness) + fillerData.dStiffThickness;
            }
            return dBucklingHeight;
        }
        #endregion Private methods

        #region Properties
        /// <summary>
        /// Formatter used to insert unit-converted values into report prompts.
        /// </summary>
        private JointDesignUtils.UnitFormattableString GenericString { get { return m_UnitFormattableString; } }
        /// <summary>
        /// Builds the bolt list for the report: up to three diagonal groups, the end plate bolts
        /// when nCreateEndPlatePg9 is 2, and the beam gusset bolts when nBGConnectionType is above
        /// 1. Groups whose count works out to zero are left out. Each entry takes its tensile
        /// stress area from the standard and diameter.
        /// </summary>
        private List<JointDesignUtils.BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            List<JointDesignUtils.BoltInfo> boltsInfoArr = new List<JointDesignUtils.BoltInfo>();
            // One default hole tolerance, read once and assigned as HoleDiameter on every group.
            double holeTolerance = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble
                                                    (JointDesignUtils.ASDefaultsProvider.eMemberType.mtBoltTypes, "HoleTolerance");

            JointDesignUtils.BoltInfo boltInfo = new JointDesignUtils.BoltInfo();
            boltInfo.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(5);
            boltInfo.BoltType = fillerData.sGDBoltsStandard;
            boltInfo.Diameter = fillerData.dGDDiameter;
            boltInfo.Number = fillerData.nGDNoLinesDiag1 * fillerData.nGDNoColumnsDiag1;
            boltInfo.Grade = fillerData.sGDBoltsMaterial;
            boltInfo.Assembly = fillerData.sGDBoltsSet;
            boltInfo.HoleDiameter = holeTolerance;
            double dArea = 0;
            JointDesignUtils.Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dArea);
            boltInfo.Area = dArea;
            if (boltInfo.Number != 0)
                boltsInfoArr.Add(boltInfo);

            JointDesignUtils.BoltInfo boltInfo2 = new JointDesignUtils.BoltInfo();
            boltInfo2.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(6);
            boltInfo2.BoltType = fillerData.sGDBoltsStandard;
            boltInfo2.Diameter = fillerData.dGDDiameter;
            boltInfo2.Number = fillerData.nGDNoLinesDiag2 * fillerData.nGDNoColumnsDiag2;
            boltInfo2.Grade = fillerData.sGDBoltsMaterial;
            boltInfo2.Assembly = fillerData.sGDBoltsSet;
            boltInfo2.HoleDiameter = holeTolerance;
            double dArea2 = 0;
            JointDesignUtils.Utils.getBoltTensileStressArea(boltInfo2.BoltType, boltInfo2.Diameter, out dArea2);
            boltInfo2.Area = dArea2;
            if (boltInfo2.Number != 0)
                boltsInfoArr.Add(boltInfo2);
            
            JointDesignUtils.BoltInfo boltInfo3 = new JointDesignUtils.BoltInfo();
            boltInfo3.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(13);
            boltInfo3.BoltType = fillerData.sGDBoltsStandard;
            boltInfo3.Diameter = fillerData.dGDDiameter;
            boltInfo3.Number = fillerData.nGDNoLinesDiag3 * fillerData.nGDNoColumnsDiag3;
            boltInfo3.Grade = fillerData.sGDBoltsMaterial;
            boltInfo3.Assembly = fillerData.sGDBoltsSet;
            boltInfo3.HoleDiameter = holeTolerance;
            double dArea3 = 0;
            JointDesignUtils.Utils.getBoltTensileStressArea(boltInfo3.BoltType, boltInfo3.Diameter, out dArea3);
            boltInfo3.Area = dArea3;
            if (boltInfo3.Number != 0)
                boltsInfoArr.Add(boltInfo3);

            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                JointDesignUtils.BoltInfo boltInfoEP = new JointDesignUtils.BoltInfo();
                boltInfoEP.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(7);
                boltInfoEP.BoltType = fillerData.sBoltsStandard;
                boltInfoEP.Diameter = fillerData.dBoltsDiameter;
                boltInfoEP.Number = fillerData.nNumberOfBolts * 2;
                boltInfoEP.Grade = fillerData.sBoltsMaterial;
                boltInfoEP.Assembly = fillerData.sBoltsSet;
                boltInfoEP.HoleDiameter = holeTolerance;
                double dArea4 = 0;
                JointDesignUtils.Utils.getBoltTensileStressArea(boltInfoEP.BoltType, boltInfoEP.Diameter, out dArea4);
                boltInfoEP.Area = dArea4;
                if (boltInfoEP.Number != 0)
                    boltsInfoArr.Add(boltInfoEP);
            }
            
            if (fillerData.nBGConnectionType > 1)
            {
                JointDesignUtils.BoltInfo boltInfo4 = new JointDesignUtils.BoltInfo();
                boltInfo4.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(8);
                boltInfo4.BoltType = fillerData.sBGBoltsStandard;
                boltInfo4.Diameter = fillerData.dBGDiameter;
                // Inside-bolts factor × (group 1 + group 2 along) × bolts across. Example: inside
                // set, 3+2 along and 2 across gives 2×5×2=20.
                boltInfo4.Number = ((fillerData.nCreateBoltsInside != 0) ? 2 : 1) * (fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along) * fillerData.nNoBoltsAcross;
                boltInfo4.Grade = fillerData.sBGBoltsMaterial;
                boltInfo4.Assembly = fillerData.sBGBoltsSet;
                boltInfo4.HoleDiameter = holeTolerance;
                double dArea5 = 0;
                JointDesignUtils.Utils.getBoltTensileStressArea(boltInfo4.BoltType, boltInfo4.Diameter, out dArea5);
                boltInfo4.Area = dArea5;
                if (boltInfo4.Number != 0)
                    boltsInfoArr.Add(boltInfo4);
            }
            return boltsInfoArr;
        }
        #endregion Properties
    }
}
