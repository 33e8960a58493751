/*
 * Computes the sizes used when detailing and checking a haunched end-plate joint: the web doubler,
 * the column stiffener lengths, the vertical offsets from the end plate to the flanges of both
 * beams, the plate coordinate system, and the secondary beam's height at its cut. Inputs come from
 * a JointFillerData instance and from shared class state: m_ProfilesData (index 0 for the first
 * input beam, 1 for the second), the two input beams of m_joint, m_ColumnCS, m_dHaunchHeight and
 * the calculated top and bottom distances. getSecBeamHeightAtShortening writes m_dSecBeamHeight
 * and m_dSecBeamFlangeThick, which the computed web doubler height reads, so it must run first.
 * getVerticalDistBtwPlateAndMainBeam calls getVerticalDistBtwPlateAndSecBeam and subtracts that
 * result from the distance it measures.
 */
using JointDesignUtils;

using System;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign :
    INodeStressAppModule,       // Standard NS Module interface.
    INodeStressAppModuleExtension   // Extension to allow us the option to create connections.
    {
        #region Custom functions
        /// <summary>
        /// Returns the height and the width of the web doubler
        /// </summary>
        /// <param name="fillerData">The joint filler data</param>
        /// <param name="bUsedForChecking">Specifies which routine called the function (specify true if called by the checking routine)</param>
        /// <param name="dWebDblHeight">The height of the web doubler (computed or inputted, dependent upon flags)</param>
        /// <param name="dWebDblWidth">The width of the web doubler (computed or inputted, dependent upon flags)</param>
        private void computeWebDoublerDimensions(JointFillerData fillerData, bool bUsedForChecking, out double dWebDblHeight, out double dWebDblWidth)
        {
            //Check calculation method
            if (bUsedForChecking)
            {
                // In checking mode the stored doubler sizes are returned exactly as entered, so
                // the check judges the user's values and the width and height settings are not
                // consulted.
                dWebDblHeight = fillerData.dWebDoublerHeight;
                dWebDblWidth = fillerData.dWebDoublerWidth;
                return;
            }

            // Width setting 0 takes the main profile depth between root radii, H - 2R; for
            // example, H=300 and R=15 give 270. Any other setting keeps the input width.
            if (fillerData.nWebDoublerWidthSetting == 0)
                dWebDblWidth = m_ProfilesData[0].H - 2 * m_ProfilesData[0].R;
            else
                dWebDblWidth = fillerData.dWebDoublerWidth;

            // Height setting 1 keeps the input height. Any other setting derives the height from
            // the secondary beam height at the cut plus the haunch height.
            if (fillerData.nWebDoublerHeightSetting == 1)
                dWebDblHeight = fillerData.dWebDoublerHeight;
            else
            {
                // Both stiffener thicknesses are removed first. The justification steps below then
                // add back none, half or all of each thickness.
                dWebDblHeight = m_dSecBeamHeight + m_dHaunchHeight - fillerData.dColumnStiff1Thickness - fillerData.dColumnStiff3Thickness;

                // Justification 1 adds half the thickness and 2 adds all of it; other values add
                // nothing. For example, height 400, haunch 200, thicknesses 10 and 12, and
                // justifications 1 and 2 give 600 - 22 = 578, then +5 and +12 = 595.
                if (fillerData.nJustification1 == 1)
                    dWebDblHeight += fillerData.dColumnStiff1Thickness / 2;
                else if (fillerData.nJustification1 == 2)
                    dWebDblHeight += fillerData.dColumnStiff1Thickness;

                if (fillerData.nJustification3 == 1)
                    dWebDblHeight += fillerData.dColumnStiff3Thickness / 2;
                else if (fillerData.nJustification3 == 2)
                    dWebDblHeight += fillerData.dColumnStiff3Thickness;
            }
        }

        /// <summary>
        /// Returns the lengths of the column stiffeners
        /// </summary>
        /// <param name="fillerData">The joint filler data</param>
        /// <param name="bUsedForChecking">Specifies which routine called the function (specify true if called by the checking routine)</param>
        /// <param name="dStiff1Length">The length of the column flange stiffener (computed or inputted, dependent upon flags)</param>
        /// <param name="dStiff3Length">The length of the back column flange stiffener (computed or inputted, dependent upon flags)</param>
        private void computeColumnStiffenerLengths(JointFillerData fillerData, bool bUsedForChecking, out double dStiff1Length, out double dStiff3Length)
        {
            // The input lengths are the defaults. They are returned unchanged in checking mode or
            // when a stiffener's type is 0 or 4.
            dStiff1Length = fillerData.dColumnStiff1Length;
            dStiff3Length = fillerData.dColumnStiff3Length;

            if (!bUsedForChecking)
            {
                double dSectionHeight = m_ProfilesData[0].H;
                // The gap is read from the defaults provider and is left clear at each flange end
                // of the stiffener.
                double dGap = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFlangeGap");

                IVector3d vec1, vec2;
                IBeam mainBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
                IBeam secBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
                vec1 = mainBeam.PhysicalCSMid.XAxis;
                vec2 = secBeam.PhysicalCSMid.XAxis;
                // The angle between the two beam axes is folded into 0..π/2, so its sine is the
                // same whichever way either axis points.
                double dAngle = vec1.GetAngle(vec2);
                if (dAngle > Math.PI / 2)
                    dAngle = Math.PI - dAngle;
                double dSinAngle = Math.Sin(dAngle);

                if (fillerData.nColumnStiff1Type != 0 && fillerData.nColumnStiff1Type != 4)
                {
                    // The clear depth between the flanges, less a gap at each end; for example,
                    // H=300, tf=tfb=15 and gap=5 give 300 - 40 = 260.
                    dStiff1Length = dSectionHeight - (m_ProfilesData[0].tf + m_ProfilesData[0].tfb + 2 * dGap);
                    switch (fillerData.nColumnStiff1Type)
                    {
                        // Type 1 halves the length (260 becomes 130) and type 2 sets it to zero;
                        // other types keep the full length.
                        case 1: dStiff1Length = dStiff1Length / 2; break;
                        case 2: dStiff1Length = dStiff1Length * 0; break;
                    }
                    // A sloped stiffener is lengthened by 1/sin of the beam angle, so 260 at 60°
                    // becomes about 300. A sine at or below 1e-6 uses the divisor 1, which avoids
                    // dividing by zero for parallel beams.
                    if (fillerData.nColumnStiff1Sloped == 1)
                        dStiff1Length = dStiff1Length / (dSinAngle > 0.000001 ? dSinAngle : 1);
                }
                if (fillerData.nColumnStiff3Type != 0 && fillerData.nColumnStiff3Type != 4)
                {
                    // The back stiffener follows the same rules, using its own type and slope
                    // flags.
                    dStiff3Length = dSectionHeight - (m_ProfilesData[0].tf + m_ProfilesData[0].tfb + 2 * dGap);
                    switch (fillerData.nColumnStiff3Type)
                    {
                        case 1: dStiff3Length = dStiff3Length / 2; break;
                        case 2: dStiff3Length = dStiff3Length * 0; break;
                    }
                    if (fillerData.nColumnStiff3Sloped == 1)
                        dStiff3Length = dStiff3Length / (dSinAngle > 0.000001 ? dSinAngle : 1);
                }
            }
        }

        /// <summary>
        /// Returns the vertical distance between the end plate and upper (lower) flanges of the main beam
        /// </summary>
        /// <param name="fillerData">The joint filler data</param>
        /// <param name="bTopDist">Flag specifying which distance should be calculated (upper direction (0), bottom direction (1))</param>
        /// <param name="BoltPattern">The bolt pattern</param>
        private double getVerticalDistBtwPlateAndMainBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bTopDist)
        {
            // The plate-to-secondary-flange distance is taken with bIgnoreHaunch set. On the
            // bottom side this adds the haunch height and subtracts m_dCalculatedDistBottom. The
            // result is subtracted from the measured beam distance at the end.
            double dDist = getVerticalDistBtwPlateAndSecBeam(fillerData, bTopDist, true);

            IBeam mainBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
            IBeam secBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];
            IVector3d vecVertDir = new Vector3dClass();
            IVector3d vecHrzDir = new Vector3dClass();
            IVector3d vecOrthDir = new Vector3dClass();

            // Z of the column system is the measuring direction, reversed for the bottom side. X
            // is the horizontal offset direction and Y is the out-of-plane direction; the
            // projections below use all three.
            vecVertDir = m_ColumnCS.ZAxis;
            vecHrzDir = m_ColumnCS.XAxis;
            vecOrthDir = m_ColumnCS.YAxis;
            if (!bTopDist)
                vecVertDir.Multiply(-1);

            IPoint3dArray intersectPts = new Point3dArrayClass();
            ILine3d ln = new Line3dClass();
            try
            {
                IAstModeler modeler = mainBeam.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
                // A line through the main beam's mid origin along the measuring direction is cut
                // with its detailed body. After sorting along that direction, the first hit
                // becomes point1.
                ln.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vecVertDir);
                intersectPts = modeler.intersectWithLine(ln);
            }
            catch (Exception)//If the modeler is not available, the main beam end points are used instead.
            {
                // When the modeler call throws, the main beam's two end points stand in for the
                // body intersections.
                intersectPts.Add(mainBeam.StartPoint);
                intersectPts.Add(mainBeam.EndPoint);
            }
            double dBeamDist = 0;
            if (intersectPts.Count > 0)
            {
                JointDesignUtils.Utils.SortPoints(ref intersectPts, vecVertDir);
                IPoint3d point1 = intersectPts[0];

                IPoint3d point2 = new Point3dClass();
                eBeamEnd eEnd = default(eBeamEnd);
                ICS3d BeamCS = null;
                // The secondary beam's cut system at the main beam supplies a reference origin.
                // That origin is shifted horizontally by the end plate thickness plus the
                // construction gap.
                secBeam.getCutOuterCS(true, mainBeam, -1, ref BeamCS, ref eEnd, true);

                //Shift BeamCS origin by the value of the plate thickness and the construction gap
                JointDesignUtils.Utils.SortPoints(ref intersectPts, vecHrzDir);
                point2 = BeamCS.Origin;
                IVector3d vec3 = new Vector3dClass();
                vec3.setFrom(vecHrzDir);
                vec3.Normalize();
                vec3.Multiply(fillerData.dEndPlateThickness + fillerData.dConstructionGap);
                point2.Add(vec3);

                try
                {
                    IAstModeler modeler = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
                    ln.CreateFromVectorAndPoint(point2, vecVertDir);
                    intersectPts = modeler.intersectWithLine(ln);
                }
                catch (Exception)//If the modeler is not available, the secondary beam flange points are computed instead.
                {
                    // The fallback builds two flange points. Each starts from the secondary mid
                    // origin, is offset by ±H/2 along its Z axis, and is projected along its X
                    // axis onto the plane through the shifted point, normal to the cut Z axis.
                    intersectPts = new Point3dArrayClass();

                    IPlane pln3 = new planeClass();
                    pln3.CreateFromPointAndNormal(point2, BeamCS.ZAxis);
                    IPoint3d point3 = secBeam.PhysicalCSMid.Origin;

                    double dHeight = m_ProfilesData[1].H;

                    IVector3d vec2 = new Vector3dClass();
                    vec2 = secBeam.PhysicalCSMid.ZAxis;
                    vec2.Normalize();
                    vec2.Multiply(dHeight / 2);
                    point3.Add(vec2);
                    point3.Project(pln3, secBeam.PhysicalCSMid.XAxis);
                    intersectPts.Add(point3);

                    point3 = secBeam.PhysicalCSMid.Origin;
                    vec2.Normalize();
                    vec2.Multiply(-dHeight / 2);
                    point3.Add(vec2);
                    point3.Project(pln3, secBeam.PhysicalCSMid.XAxis);
                    intersectPts.Add(point3);
                }

                if (intersectPts.Count > 0)
                {
                    // The first secondary point is projected onto planes through point1, normal to
                    // the out-of-plane and horizontal axes. This leaves only the offset along the
                    // measuring direction, so the distance is purely vertical.
                    JointDesignUtils.Utils.SortPoints(ref intersectPts, vecVertDir);
                    IPoint3d point3 = intersectPts[0];
                    IPlane pln = new planeClass();
                    pln.CreateFromPointAndNormal(point1, vecOrthDir);
                    point3.Project(pln, vecOrthDir);
                    pln.CreateFromPointAndNormal(point1, vecHrzDir);
                    point3.Project(pln, vecHrzDir);
                    dBeamDist = point1.DistanceTo(point3);

                    IPoint3d farthestPt;
                    // The distance turns negative when getHighestPt reports the secondary point,
                    // rather than point1, as the farther one along the measuring direction.
                    JointDesignUtils.Utils.getHighestPt(point1, point3, vecVertDir, out farthestPt);
                    if (JointDesignUtils.Utils.Equals(farthestPt.x, point3.x) && JointDesignUtils.Utils.Equals(farthestPt.y, point3.y) && JointDesignUtils.Utils.Equals(farthestPt.z, point3.z))
                        dBeamDist *= -1;
                }
            }
            // On the top side of a non-continuous column, the measured distance is replaced by one
            // derived from the column extension and the cap plate.
            if (bTopDist && fillerData.nContinuousColumn == 0)
            {
                if (fillerData.nCapPlateType == 0)
                {
                    // Cap type 0 with a horizontal cap uses the column extension directly.
                    if (fillerData.nCapPlateHorizontal == 1)
                        dBeamDist = fillerData.dColumnExtension;
                    else
                    {
                        // For a sloped type-0 cap, the column origin is offset by plate thickness
                        // plus gap along the main beam Z axis and projected onto a plane normal to
                        // the secondary Z axis. The remaining component, sqrt(t² - d²), is
                        // subtracted from the extension; for example, t=20 and d=12 give 16.
                        IPlane pln = new planeClass();
                        pln.CreateFromPointAndNormal(m_ColumnCS.Origin, secBeam.PhysicalCSMid.ZAxis);

                        IVector3d vec = secBeam.PhysicalCSMid.ZAxis;
                        vec.Normalize();
                        vec.Multiply(fillerData.dColumnExtension);
                        IPoint3d origin1 = m_ColumnCS.Origin;
                        IPoint3d origin2 = m_ColumnCS.Origin;
                        IVector3d vec2 = mainBeam.PhysicalCSMid.ZAxis;
                        vec2.Normalize();
                        vec2.Multiply(fillerData.dEndPlateThickness + fillerData.dConstructionGap);
                        origin2.Add(vec2);
                        origin2.Project(pln, mainBeam.PhysicalCSMid.XAxis);
                        double ddDist = origin1.DistanceTo(origin2);
                        ddDist = Math.Sqrt(Math.Abs((fillerData.dEndPlateThickness + fillerData.dConstructionGap) * (fillerData.dEndPlateThickness + fillerData.dConstructionGap) - ddDist * ddDist));

                        dBeamDist = fillerData.dColumnExtension - ddDist;
                    }
                }
                else
                {
                    // Other cap types with a horizontal cap use the extension minus the cap plate
                    // thickness.
                    if (fillerData.nCapPlateHorizontal == 1)
                        dBeamDist = fillerData.dColumnExtension - fillerData.dCapPlateThickness;
                    else
                    {
                        // For a sloped cap, one point is offset by plate thickness and a second by
                        // plate plus cap thickness, and both are projected onto a plane normal to
                        // the main beam Z axis. The distance between them is subtracted from the
                        // extension.
                        IPlane pln = new planeClass();
                        pln.CreateFromPointAndNormal(m_ColumnCS.Origin, mainBeam.PhysicalCSMid.ZAxis);

                        IVector3d vec = secBeam.PhysicalCSMid.ZAxis;
                        vec.Normalize();
                        vec.Multiply(fillerData.dCapPlateThickness);
                        IPoint3d origin1 = m_ColumnCS.Origin;

                        IVector3d vec2 = mainBeam.PhysicalCSMid.ZAxis;
                        vec2.Normalize();
                        vec2.Multiply(fillerData.dEndPlateThickness);
                        origin1.Add(vec2);

                        IPoint3d origin2 = m_ColumnCS.Origin;
                        origin2.Add(vec2);
                        origin2.Add(vec);
                        origin1.Project(pln, vec2);
                        origin2.Project(pln, secBeam.PhysicalCSMid.XAxis);

                        double ddDist = origin1.DistanceTo(origin2);
                        dBeamDist = fillerData.dColumnExtension - ddDist;
                    }

                }
            }

            // The final value is the beam distance minus the plate-to-secondary distance taken at
            // the start.
            dDist = dBeamDist - dDist;

            return dDist;

        }

        /// <summary>
        /// Returns the main plate directions
        /// </summary>
        /// <param name="fillerData">The joint filler data</param>
        /// <param name="columnCS">The computed coordinate system of the column main plate</param>
        /// <param name="column">The column</param>
        /// <param name="rafter">The secondary beam</param>
        private void getPlateDirections(JointFillerData fillerData, IBeam column, IBeam rafter, out ICS3d columnCS)
        {
            columnCS = new CS3dClass();
            ICS3d connectCS = new CS3dClass();
            eBeamEnd columnEnd = new eBeamEnd();
            eBeamEnd rafterEnd = new eBeamEnd();
            // Haunch position 0 calls getCutOuterCS with false. Any other position calls it with
            // true, swaps the reported column end, and reverses Z and Y while keeping X.
            if (fillerData.nHaunchPosition == 0)
                column.getCutOuterCS(false, rafter, -1, ref columnCS, ref columnEnd, true);
            else
            {
                column.getCutOuterCS(true, rafter, -1, ref columnCS, ref columnEnd, true);
                if (eBeamEnd.kBeamStart == columnEnd)
                    columnEnd = eBeamEnd.kBeamEnd;
                else
                    columnEnd = eBeamEnd.kBeamStart;
                IVector3d vec1 = new Vector3dClass();
                IVector3d vec2 = new Vector3dClass();
                vec1 = columnCS.ZAxis;
                vec2 = columnCS.YAxis;
                vec1.Multiply(-1);
                vec2.Multiply(-1);
                columnCS.ZAxis = vec1;
                columnCS.YAxis = vec2;
            }

            // The rafter's cut system against the column gives the plate origin and, once
            // reversed, the plate's new X axis.
            rafter.getCutOuterCS(true, column, -1, ref connectCS, ref rafterEnd, true);

            IVector3d xAxis = new Vector3dClass();
            IVector3d yAxis = new Vector3dClass();
            IVector3d zAxis = new Vector3dClass();
            IPoint3d origin = columnCS.Origin;
            IPoint3d origin2 = connectCS.Origin;
            xAxis = columnCS.ZAxis;
            zAxis = connectCS.ZAxis;
            zAxis.Multiply(-1);

            IPlane pln = new planeClass();
            IPlane pln2 = new planeClass();
            pln.CreateFromPointAndNormal(origin2, zAxis);
            pln2.CreateFromPointAndNormal(origin, xAxis);

            // The new Y is column Z × new X, and the new Z is new X × Y. This gives a right-handed
            // frame whose Z lies in the plane of the column Z axis and the new X.
            IVector3d vec2b = xAxis.CrossProduct(zAxis);
            yAxis = xAxis.CrossProduct(zAxis);
            IVector3d normal = zAxis.CrossProduct(yAxis);
            vec2b = vec2b.CrossProduct(xAxis);
            // The origin is moved onto the rafter cut plane and then onto the plane through the
            // column cut origin normal to the column Z axis, so it lies on both faces.
            origin2.Project(pln, vec2b);
            origin2.Project(pln2, normal);

            zAxis.Normalize();
            yAxis.Normalize();
            normal.Normalize();

            columnCS.Origin = origin2;
            columnCS.XAxis = zAxis;
            columnCS.YAxis = yAxis;
            columnCS.ZAxis = normal;
        }

        /// <summary>
        /// Returns the vertical distance between the end plate and upper (lower) flange of the secondary beam
        /// </summary>
        /// <param name="fillerData">The joint filler data</param>
        /// <param name="bTopDist">Flag specifying which distance should be calculated (upper direction (0), bottom direction (1))</param>
        /// <param name="bIgnoreHaunch">Flag specifying whether the haunch height should be ignored or not</param>
        private double getVerticalDistBtwPlateAndSecBeam(JointFillerData fillerData, bool bTopDist, bool bIgnoreHaunch)
        {
            double dDist;

            if (bTopDist)
            {
                // On the top side, the plate projection above is reduced by m_dCalculatedDistTop.
                dDist = fillerData.dEndPlateProjTop - m_dCalculatedDistTop;
            }
            else
            {
                // On the bottom side without the flag, the raw bottom projection is returned. With
                // the flag, the haunch height is added and m_dCalculatedDistBottom is subtracted.
                if (!bIgnoreHaunch)
                    dDist = fillerData.dEndPlateProjBottom;
                else
                    dDist = fillerData.dEndPlateProjBottom + m_dHaunchHeight - m_dCalculatedDistBottom;
            }

            return dDist;

        }

        /// <summary>
        /// computes the height of the secondary beam at the shortening
        /// </summary>
        /// <param name="plShort">The input plane of the shortening</param>
        private void getSecBeamHeightAtShortening(IPlane plShort)
        {

            IBeam mainBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[0];
            IBeam secBeam = (IBeam)((IStressModuleJoint)m_joint).InputObjects[1];

            // These are the outer section polygons of the secondary beam where the shortening
            // plane cuts it, using a tolerance of 1e-6.
            IAugPolygonsArray augsBeam = secBeam.getOuterAugPolygonsAtPlane(eBodyContext.kBCtxtPhysicalDetailed, plShort, plShort.PointOnPlane, 0.000001);

            bool bIsRotated;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bIsRotated, true);
            // The passed plane is then redefined through the secondary mid origin. Its normal is
            // the beam's Z axis when isMainBeamRotated reports rotation, otherwise its Y axis.
            if (bIsRotated)
                plShort.CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis);
            else
                plShort.CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.YAxis);
            IPoint3dArray pts = new Point3dArrayClass();
            foreach (IAugPolygon3d apoly in augsBeam)
            {
                foreach (IPoint3d pt in apoly.Vertices)
                {
                    // Each vertex is projected flat onto that plane and added only if not already
                    // present.
                    pt.orthoProject(plShort);
                    if (!Utils.Contains(pts, pt))
                        pts.Add(pt);
                }
            }
            // The points are sorted along the main beam axis and made distinct. With more than
            // two, the first-to-last distance is the height and the first-to-second distance is
            // the flange thickness.
            Utils.SortPoints(ref pts, mainBeam.PhysicalCSMid.XAxis);
            IPoint3dComparer comparer = new IPoint3dComparer();
            List<IPoint3d> fpts = pts.OfType<IPoint3d>().Distinct(comparer).ToList();
            if (fpts.Count > 2)
            {
                m_dSecBeamHeight = fpts[0].DistanceTo(fpts[fpts.Count - 1]);
                m_dSecBeamFlangeThick = fpts[0].DistanceTo(fpts[1]);
            }
            else
            {
                // With two or fewer points, profile H and tf are divided by the sine of the angle
                // between the beam axes; for example, H=400 at 60° gives about 462. A sine at or
                // below 1e-6 leaves them unchanged.
                m_dSecBeamHeight = m_ProfilesData[1].H;
                m_dSecBeamFlangeThick = m_ProfilesData[1].tf;

                double dAngle = Math.Sin(mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis));
                if (dAngle > 0.000001)
                {
                    m_dSecBeamFlangeThick /= dAngle;
                    m_dSecBeamHeight /= dAngle;
                }
            }

        }

#endregion
    
    }

}
