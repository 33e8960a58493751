using System;
using System.Linq;

namespace EC3JointDesign
{
	public partial class TripleGussetDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
	{
		#region Helper functions
		/// <summary>
		/// computes forces for welded connection without bolts
		/// </summary>
		/// <param name="ptExteriorGusset1">exterior point on the first brace</param>
		/// <param name="ptExteriorGusset2">exterior point on the second brace</param>
		private void computeForcesForWeldedConnection(JointFillerData fillerData,
													  AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
													  AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2)
		{
			// Two scratch planes that are rebuilt several times below. Each
			// CreateFromPointAndNormal call replaces the previous plane, so the order of the
			// projections matters.
			AstSTEELAUTOMATIONLib.IPlane iPlaneColume = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
			AstSTEELAUTOMATIONLib.IPlane iPlaneDist = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();

			// Input object 0 is always treated as the column. Input 1 and the objects at Count / 2
			// and Count - 1 are the three diagonals. With 4 inputs, that is indices 1, 2 and 3.
			AstSTEELAUTOMATIONLib.IBeam iBeamColumn = m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IBeam; //- z axis aligned with the column axis; definuje, ktery profil je sloup
			AstSTEELAUTOMATIONLib.IBeam iBeamDiag1 = m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.IBeam;
			AstSTEELAUTOMATIONLib.IBeam iBeamDiag2 = m_joint.InputObjects[m_joint.InputObjects.Count / 2] as AstSTEELAUTOMATIONLib.IBeam;
			AstSTEELAUTOMATIONLib.IBeam iBeamDiag3 = m_joint.InputObjects[m_joint.InputObjects.Count - 1] as AstSTEELAUTOMATIONLib.IBeam;

			AstSTEELAUTOMATIONLib.IVector3d vecAxisDiag1 = iBeamDiag1.PhysicalCSMid.XAxis;
			AstSTEELAUTOMATIONLib.IVector3d vecAxisDiag2 = iBeamDiag2.PhysicalCSMid.XAxis;
			AstSTEELAUTOMATIONLib.IVector3d vecAxisDiag3 = iBeamDiag3.PhysicalCSMid.XAxis;

			//-- gusset is created in AngleOfColumn plane, capture AngleOfColumn plane normal
			AstSTEELAUTOMATIONLib.ICS3d csDiag1Cut = null;
			// getCutOuterCS fills both refs. Its cut frame gives the gusset plane normal (Z) and
			// origin used below.
			AstSTEELAUTOMATIONLib.eBeamEnd eOrientation1 = default;
			iBeamDiag1.getCutOuterCS(true, iBeamColumn, -1, ref csDiag1Cut, ref eOrientation1, true);
			AstSTEELAUTOMATIONLib.IVector3d vecNormal = csDiag1Cut.ZAxis;
			AstSTEELAUTOMATIONLib.IPoint3d ptPlaneOrigin = csDiag1Cut.Origin;

			//-- third vector of back-and-forth orthogonal WCS
			AstSTEELAUTOMATIONLib.IVector3d vecThirdOrtho = vecAxisDiag1.CrossProduct(iBeamColumn.PhysicalCSMid.XAxis);
			//-- angle of Diag2 and the glusset
			AstSTEELAUTOMATIONLib.IVector3d vecDiag2Gusset = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag1 = iBeamDiag1.PhysicalCSMid.Origin;
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag2 = iBeamDiag2.PhysicalCSMid.Origin;
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag3 = iBeamDiag3.PhysicalCSMid.Origin;

			//-- projectedPointOnColumnPlane = projection of ptDiag2 and ptDiag3 onto a plane PLlt which is orthogonal to colummn plane
			iPlaneColume.CreateFromPointAndNormal(ptDiag1, vecNormal); // establish iPlaneColumn
			iPlaneDist.CreateFromPointAndNormal(ptDiag1, vecThirdOrtho); // establish iPlaneDist for projections
			ptDiag2.Project(iPlaneColume, iBeamDiag2.PhysicalCSMid.XAxis);
			ptDiag3.Project(iPlaneColume, iBeamDiag3.PhysicalCSMid.XAxis);
			ptDiag2.orthoProject(iPlaneDist);
			ptDiag3.orthoProject(iPlaneDist);

			//-- project plane PLlt onto center of column, orthogonal to column axis while capturing initial Diag3Top from above
			iPlaneDist.CreateFromPointAndNormal(ptPlaneOrigin, iBeamColumn.PhysicalCSMid.YAxis);
			ptDiag2.orthoProject(iPlaneDist); // preklapnuti bodu 2 a 3 na stred sloupu (pro vazby na prut pat)
			ptDiag3.orthoProject(iPlaneDist);
			ptDiag1.Subtract(ptDiag3);

			//-- Diag2Top & Diag3Top are updated in following sections
			double dGlVecLen = m_dGussetLengthAtColumn / 2.0;
			// ptTop starts at the first exterior point and moves half the column gusset length
			// towards the second. With m_dGussetLengthAtColumn = 400, it lands 200 from
			// ptExteriorGusset1. CheckJoint sets that length before calling this method.
			AstSTEELAUTOMATIONLib.IPoint3d ptTop = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IVector3d g = ptExteriorGusset2.Subtract(ptExteriorGusset1); // vector along the gusset
			ptTop.setFrom(ptExteriorGusset1);
			g.Normalize();
			g.Multiply(dGlVecLen);
			ptTop.Add(g);

			//-- project the gusset exterior points onto a plane parallel with the column's one
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag1Origin = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag2Origin = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag3Origin = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			ptDiag1Origin.setFrom(iBeamDiag1.PhysicalCSMid.Origin);
			ptDiag2Origin.setFrom(iBeamDiag2.PhysicalCSMid.Origin);
			ptDiag3Origin.setFrom(iBeamDiag3.PhysicalCSMid.Origin);

			bool bIsBeamRotated;
			JointDesignUtils.Utils.isMainBeamRotated(iBeamColumn, iBeamDiag1, out bIsBeamRotated, true);
			// For an unrotated column, the plane passes through the first exterior gusset point.
			// For a rotated one, it passes through the column origin instead. Both planes share
			// the cut normal.
			if (!bIsBeamRotated)
			{
				iPlaneColume.CreateFromPointAndNormal(ptExteriorGusset1, vecNormal);
			}
			else
			{
				//-- column is too wide for ptExterior1, project all relevant geometry onto a plane parallel with column
				iPlaneColume.CreateFromPointAndNormal(iBeamColumn.PhysicalCSMid.Origin, vecNormal);
			}

			// The distance plane goes through the column origin, normal to diagonal 1 × column
			// axis. Every lever arm below is measured inside it.
			iPlaneDist.CreateFromPointAndNormal(iBeamColumn.PhysicalCSMid.Origin, vecThirdOrtho);

			// Each diagonal origin slides along its own axis onto the column-parallel plane, then
			// drops orthogonally onto the distance plane. Do not swap these two steps.
			ptDiag1Origin.Project(iPlaneColume, iBeamDiag1.PhysicalCSMid.XAxis);
			ptDiag2Origin.Project(iPlaneColume, iBeamDiag2.PhysicalCSMid.XAxis);
			ptDiag3Origin.Project(iPlaneColume, iBeamDiag3.PhysicalCSMid.XAxis);

			ptTop.orthoProject(iPlaneColume); // ortogonal projection of ptTop onto the iPlaneColume
			ptTop.orthoProject(iPlaneDist);   // ortogonal projection of ptTop onto the iPlaneDist
			ptDiag1Origin.orthoProject(iPlaneDist);
			ptDiag2Origin.orthoProject(iPlaneDist);
			ptDiag3Origin.orthoProject(iPlaneDist);

			//-- preetupity N1,N2,N3 kolmá na patní plechy úhleninn
			double dEccentricity = ptTop.DistanceTo(ptDiag1Origin);
			// The lever arms of the three diagonal forces are measured from ptTop after both
			// projections. The moment formula below treats them as millimetres.
			double dDistBtwDiag1Diag2 = ptTop.DistanceTo(ptDiag2Origin);
			double dDistBtwDiag1Diag3 = ptTop.DistanceTo(ptDiag3Origin);

			AstSTEELAUTOMATIONLib.IPoint3d ptDiag1ProjLt = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag2ProjLt = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d ptDiag3ProjLt = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			ptDiag1ProjLt.setFrom(iBeamDiag1.PhysicalCSMid.Origin);
			ptDiag2ProjLt.setFrom(iBeamDiag2.PhysicalCSMid.Origin);
			ptDiag3ProjLt.setFrom(iBeamDiag3.PhysicalCSMid.Origin);
			ptDiag1ProjLt.orthoProject(iPlaneDist);
			ptDiag2ProjLt.orthoProject(iPlaneDist);
			ptDiag3ProjLt.orthoProject(iPlaneDist);
			//-- Calculate angles between column axis and local gusset vector
			double dAngle1 = iBeamColumn.PhysicalCSMid.XAxis.GetAngle(ptDiag1Origin.Subtract(ptDiag1ProjLt));
			// The angle is between the column axis and the offset from each projected origin to
			// its plain orthogonal projection. It lies in 0..π.
			double dAngle2 = iBeamColumn.PhysicalCSMid.XAxis.GetAngle(ptDiag2Origin.Subtract(ptDiag2ProjLt));
			double dAngle3 = iBeamColumn.PhysicalCSMid.XAxis.GetAngle(ptDiag3Origin.Subtract(ptDiag3ProjLt));

			// An angle above 90° flips the sign of that diagonal's moment contribution, so forces
			// on opposite sides of ptTop counteract.
			int nMultiplyNc1 = dAngle1 > Math.PI / 2 ? -1 : 1;
			int nMultiplyNc2 = dAngle2 > Math.PI / 2 ? -1 : 1;
			int nMultiplyNc3 = dAngle3 > Math.PI / 2 ? -1 : 1;

			//-- Copy loads predominated by diagonals to column
			int nLoadCases = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
			// Only as many load cases as the shortest case-name array are combined. m_dfNc, m_dfVc
			// and m_dfMc must hold at least that many entries.
			for (int i = 0; i < nLoadCases; i++)
			{
				// Example: N1 = 100 at 60° gives 86.6 to Nc and 50 to Vc. With an arm of 150 mm
				// and sin = 1, it adds 100 · 150 / 1000 = 15 to Mc.
				m_dfNc[i] = m_dfN1[i] * Math.Sin(dAngle1) + m_dfN2[i] * Math.Sin(dAngle2) + m_dfN3[i] * Math.Sin(dAngle3);
				m_dfVc[i] = m_dfN1[i] * Math.Cos(dAngle1) + m_dfN2[i] * Math.Cos(dAngle2) + m_dfN3[i] * Math.Cos(dAngle3);
				//-- dEccentricity and dDist (LevelerA) are in mm, Mc is in kNm, hence the 1/1000
				m_dfMc[i] = nMultiplyNc1 * m_dfN1[i] * Math.Sin(dAngle1) * dEccentricity / 1000 +
							nMultiplyNc2 * m_dfN2[i] * Math.Sin(dAngle2) * dDistBtwDiag1Diag2 / 1000 +
							nMultiplyNc3 * m_dfN3[i] * Math.Sin(dAngle3) * dDistBtwDiag1Diag3 / 1000;
			}

			// Any zero lever arm marks the joint as not eccentric. This method only clears the
			// flag and never sets it back to true.
			if (JointDesignUtils.Utils.Equals(dEccentricity, 0.0) || JointDesignUtils.Utils.Equals(dDistBtwDiag1Diag2, 0.0) || JointDesignUtils.Utils.Equals(dDistBtwDiag1Diag3, 0.0))
				m_bIsEccentric = false;
		}

        /// <summary>
        /// Buckling height of the gusset. Without stiffeners: first intermediate column spacing +
        /// 2·tan 30°·(half the gap between beams + summed inner row spacings). Example: 100 +
        /// 1.1547·(30 + 80) ≈ 227. With stiffeners: 30·√(235 / (1000·Fy)) + stiffener thickness. Fy
        /// = 0.235 gives 30 + t. Fy = 0 makes the result infinite.
        /// </summary>
        private double getBucklingHeight(JointFillerData fillerData,
                                         JointDesignUtils.RectangularBoltPattern BoltPattern,
                                         double dDistBtwBeams, double dWeldLength, double BracingHeightAtGusset)
        {
            //-- Buckling height calculation
            //-- use half-lenght of the unloaded side unless distance is less than dimension a (b in SZS) in which case use lenght between outermost a and 1.5a from Leveler A
            //-- buckling throught 2 rows of bolts, stiffeners perpendicular to a side with greater demand/capacity ratio
            //-- use a+0.8*e (e+0.5a in SZS) where e is distance from side and element in the middle, buckling from element in the middle, a.k.a. by default 1.2*thicness of the plate
            //-- Vzpěr a výztuže
            //-- vzpěrná délka - bud' 1/3 nebo výpočtem
            //-- Odvození vzpěrné délky (d2 v SZS) - Obrázek 71 pro nl=0 (str 112), 72 pro nl=1, 73 pro nl=2
            //-- Obrazek 71: dB = 0.5*delka vertikalne na horni strane (mozna vodorovne, mozna l.1 z 72); dK = svetla dalka od posledniho (zakladniho) radku skrutkoveho spoje (delka e?); d1 = a = vzdalenost mezi osami prvku
            //-- pokud je spojovaci smersník je zarazen do vecsi vzdalenosti nez a od jinych, rozsiri se pole zkoumani
            //-- d2 = 1.5a

            if (fillerData.nStiffener == 0)
            {
                // IntermedDistCols[1] is read only when the array has more than two entries.
                // Otherwise the column term is 0.
                double dDistCol1 = BoltPattern.IntermedDistCols.Length > 2 ? BoltPattern.IntermedDistCols[1] : 0.0;
                double dDistRows = 0.0;
                // A pattern with no lines or no columns has no bolts. The weld length and the
                // bracing height at the gusset then take the place of the row and column spacings.
                if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
                {
                    // The first and last entries are edge distances, not spacings between rows, so
                    // they are left out of the sum.
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                        dDistRows += BoltPattern.IntermedDistRows[i];
                }
                else
                {
                    dDistRows = dWeldLength;
                    dDistCol1 = BracingHeightAtGusset;
                }
                return dDistCol1 + 2.0 * Math.Tan(Math.PI / 6.0) * (dDistBtwBeams / 2.0 + dDistRows);
            }
            else
                return 30.0 * Math.Sqrt(235.0 / (1000.0 * m_PlateMaterial.Fy)) + fillerData.dStiffThickness;
        }

		/// <summary>
		/// Widths of the two stiffeners on either side of the gusset for diagonal nDiagIndex. Both
		/// stay 0 when there is no stiffener, when no intersection is found, or when the cut normal
		/// is parallel to the diagonal.
		/// </summary>
		private void getStiffenerWidth(JointFillerData fillerData, int nDiagIndex, out double dStiff1Width, out double dStiff2Width)
		{
			//-- Section 4.2.1.2 [SZS C K 106], Figure 73
			//maximální vzdálenost ve vodorovném směru a

			dStiff1Width = dStiff2Width = 0.0;
			if (fillerData.nStiffener == 0)
				return;

			// Same input convention as the force computation: object 0 is the column.
			AstSTEELAUTOMATIONLib.IBeam iBeamColumn = m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IBeam;
			AstSTEELAUTOMATIONLib.IBeam iBeamDiag = m_joint.InputObjects[nDiagIndex] as AstSTEELAUTOMATIONLib.IBeam;

			AstSTEELAUTOMATIONLib.IPoint3d ptDiag = iBeamDiag.PhysicalCSMid.Origin;
			AstSTEELAUTOMATIONLib.IVector3d Diagxaxis = iBeamDiag.PhysicalCSMid.XAxis;

			//-- Calc dist1 and dist2
			AstSTEELAUTOMATIONLib.ICS3d csDiagCut = null;
			AstSTEELAUTOMATIONLib.eBeamEnd eOrientation = default;
			// eOrientation says which end of the diagonal is cut at the column. When it is the
			// start, the diagonal x axis is reversed so it points towards the column side.
			iBeamDiag.getCutOuterCS(true, iBeamColumn, -1, ref csDiagCut, ref eOrientation, true);
			AstSTEELAUTOMATIONLib.IVector3d csDiagCutZAxis = csDiagCut.ZAxis;
			AstSTEELAUTOMATIONLib.IPoint3d csDiagCutOrigin = csDiagCut.Origin;

			//-- SZS C.105 ALG. 12.5, Fig. 73: L.2 = (0.8 až 0.675) × tgθ·(d2ii + d2),  0.8 – pro cásobní prerušovaný SK, 0.675 –pro nerez a vyztuhy na jedne strane
			if (eOrientation == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
				Diagxaxis.Multiply(-1);

			AstSTEELAUTOMATIONLib.IPlane iPlaneColumn = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
            //-- Compare object rotation
            bool areBeamsRotated;
            JointDesignUtils.Utils.isMainBeamRotated(iBeamDiag, iBeamColumn, out areBeamsRotated, true);

            AstSTEELAUTOMATIONLib.IVector3d vecNormal, vecAxis;
            // On a rotated diagonal, its Y and Z axes swap roles for the stiffener normal and for
            // the search direction across the section.
            if (!areBeamsRotated)
			{
				vecNormal = iBeamDiag.PhysicalCSMid.ZAxis;
				vecAxis = iBeamDiag.PhysicalCSMid.YAxis;
			}
			else
			{
				vecNormal = iBeamDiag.PhysicalCSMid.YAxis;
				vecAxis = iBeamDiag.PhysicalCSMid.ZAxis;
			}

			AstSTEELAUTOMATIONLib.IPoint3d ptStiffPlane = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass(); // plane for projection of stiffener top point
			ptStiffPlane.setFrom(csDiagCutOrigin);

			AstSTEELAUTOMATIONLib.IPlane XLroughStiffPlane = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
			AstSTEELAUTOMATIONLib.IPoint3d ptCoord1Stiff = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

			// Only diagonals 1 and 2 use a configured offset. For other indices, or when the
			// offset is within 1e-6 of zero, the vector stays unit length and the point moves by 1
			// along the cut Z axis.
			csDiagCutZAxis.Normalize();
			if (nDiagIndex == 1 && Math.Abs(fillerData.dDist2Diag1) > 1e-6)
				csDiagCutZAxis.Multiply(-fillerData.dDist2Diag1);
			else if (nDiagIndex == 2 && Math.Abs(fillerData.dDist2Diag2) > 1e-6)
				csDiagCutZAxis.Multiply(-fillerData.dDist2Diag2);
			ptStiffPlane.Add(csDiagCutZAxis); // variable distance of the plane from ptStiffener
			// After the flip and normalising, the normal is sign(offset)·Z. Example: offset 15
			// moves the point −15 along Z, and the plane normal becomes +Z.
			csDiagCutZAxis.Multiply(-1);
			csDiagCutZAxis.Normalize();

			//-- Stáhnuti dvou rovin do sebe
			XLroughStiffPlane.CreateFromPointAndNormal(iBeamDiag.PhysicalCSMid.Origin, Diagxaxis);

			//-- Find the extremes (vertical distances) of the diagonal profile
			AstSTEELAUTOMATIONLib.IPoint3d refXCLm, refXCLp, refYCLm, refYCLp;
			AstSTEELAUTOMATIONLib.IVector3d refvec;
			iBeamDiag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrLeft, out refXCLm, out refvec);
			iBeamDiag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrRight, out refXCLp, out refvec);
			iBeamDiag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisBotFlgMid, out refYCLm, out refvec);
			iBeamDiag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisTopFlgMid, out refYCLp, out refvec);

			// The four section reference axes (left, right, bottom flange, top flange) are
			// flattened onto the cross-section plane at the diagonal mid point.
			refXCLm.orthoProject(XLroughStiffPlane);
			refXCLp.orthoProject(XLroughStiffPlane);
			refYCLm.orthoProject(XLroughStiffPlane);
			refYCLp.orthoProject(XLroughStiffPlane);

            XLroughStiffPlane.CreateFromPointAndNormal(ptStiffPlane, csDiagCutZAxis);

            //-- Find a stiffener which is projected to the stiffplane from the lowest of those four points
            AstSTEELAUTOMATIONLib.IPoint3d XLCMpLLprProj = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d XLCMmLLprProj = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d YLCMpLLprProj = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			AstSTEELAUTOMATIONLib.IPoint3d YLCMmLLprProj = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

			// Each flattened reference point is pushed along the diagonal axis onto the stiffener
			// plane.
			XLCMpLLprProj.setFrom(refXCLm);
			XLCMpLLprProj.Project(XLroughStiffPlane, Diagxaxis);
			XLCMmLLprProj.setFrom(refXCLp);
			XLCMmLLprProj.Project(XLroughStiffPlane, Diagxaxis);
			YLCMpLLprProj.setFrom(refYCLm);
			YLCMpLLprProj.Project(XLroughStiffPlane, Diagxaxis);
			YLCMmLLprProj.setFrom(refYCLp);
			YLCMmLLprProj.Project(XLroughStiffPlane, Diagxaxis);

			// Keeps the reference point with the shortest push, i.e. the one closest to the
			// stiffener plane. The strict comparison lets the earlier point win a tie.
			double dMin = Double.MaxValue;
			double dDist = refXCLm.DistanceTo(XLCMpLLprProj);
			if (dMin > dDist)
			{
				dMin = dDist;
				ptStiffPlane = XLCMpLLprProj;
			}

			dDist = refXCLp.DistanceTo(XLCMmLLprProj);
			if (dMin > dDist)
			{
				dMin = dDist;
				ptStiffPlane = XLCMmLLprProj;
			}

			dDist = refYCLm.DistanceTo(YLCMpLLprProj);
			if (dMin > dDist)
			{
				dMin = dDist;
				ptStiffPlane = YLCMpLLprProj;
			}

			dDist = refYCLp.DistanceTo(YLCMmLLprProj);
			if (dMin > dDist)
			{
				dMin = dDist;
				ptStiffPlane = YLCMmLLprProj;
			}

			//-- Create plane from the lowest stiffener point
			iPlaneColumn.CreateFromPointAndNormal(ptStiffPlane, Diagxaxis);

			//-- Line from the lowest stiffener point, used for intersection with the Diag modeller
			AstSTEELAUTOMATIONLib.ILine3d iLineDist = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
			// This line through the chosen point, along the section normal, crosses the diagonal
			// solid at the stiffener's far edge.
			iLineDist.CreateFromVectorAndPoint(ptStiffPlane, vecNormal);

			AstSTEELAUTOMATIONLib.IPlane iPlaneStiff;
			AstSTEELAUTOMATIONLib.IVector3d vecToColumn;
			AstSTEELAUTOMATIONLib.ICS3d csColumnFace;
			AstSTEELAUTOMATIONLib.IVector3d vecNormalStiff;
			AstSTEELAUTOMATIONLib.ILine3d iLineStiff;
			AstSTEELAUTOMATIONLib.IPoint3dArray iPtArrStiff;
			AstSTEELAUTOMATIONLib.IVector3d vecCutNormal, vecInPlane, vecDiagDir, vecSortDir, vecStiffDir;
			AstSTEELAUTOMATIONLib.IPoint3d ptDiagCutEnd, ptDiagOtherEnd, ptStiff1, ptStiff2;

			//-- we have to use try & catch due to some singularities (e.g. IPE)
			try
			{
				// Try the centre-line solid first, then the detailed physical body. Some profiles
				// throw here, which sends control to the polygon fallback.
				AstSTEELAUTOMATIONLib.IPoint3dArray iPtArrIntersections = iBeamDiag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kTrueSolidCenterLine).intersectWithLine(iLineDist);
				if (iPtArrIntersections.Count == 0)
					iPtArrIntersections = iBeamDiag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(iLineDist);
				if (iPtArrIntersections.Count > 0)
				{
					double dSortField1 = iPtArrIntersections[0].DistanceTo(ptStiffPlane);
					double dSortField2 = iPtArrIntersections[iPtArrIntersections.Count - 1].DistanceTo(ptStiffPlane);
					// The intersection farther from the start point becomes the stiffener top. On
					// equal distances, the last one is used.
					if (dSortField1 > dSortField2)
						ptCoord1Stiff.setFrom(iPtArrIntersections[0]);
					else
						ptCoord1Stiff.setFrom(iPtArrIntersections[iPtArrIntersections.Count - 1]);
				}
				else
					return; //-- we didn't find any intersection, something is wrong, return back to the main fn
			}
			catch (Exception)
			{
				// Fallback: the outer profile polygon is placed at the cut end, flattened onto the
				// stiffener plane, and intersected with the same line.
				AstSTEELAUTOMATIONLib.IAugPolygon3d iBeamDiagAugPoly = iBeamDiag.getProfType().getOuterAugPolygon(true, 1e-4, false, false);
				iBeamDiagAugPoly.TransformBy(iBeamDiag.getMatSysAsXY2Sys());
				if (eOrientation == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
					iBeamDiagAugPoly.TransformBy(iBeamDiag.PhysicalCSStart.Matrix3d);
				else
					iBeamDiagAugPoly.TransformBy(iBeamDiag.PhysicalCSEnd.Matrix3d);
				AstSTEELAUTOMATIONLib.IPlane iPlaneStiffApprox = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
				iPlaneStiffApprox.CreateFromPointAndNormal(ptStiffPlane, iBeamDiag.PhysicalCSMid.XAxis);
				iBeamDiagAugPoly.orthoProject(iPlaneStiffApprox);
				AstSTEELAUTOMATIONLib.IPoint3dArray iPtArrIntersectionsApprox = iBeamDiagAugPoly.IntersectWithCurve((AstSTEELAUTOMATIONLib.ICurve3d)iLineDist);
				AstSTEELAUTOMATIONLib.IVector3d csStiffStartToEndVector, colAxisY, colAxisZ, diagAxisY;
				bool checkAxePar1, checkAxePar2;
				double dStiffHeight;

				if (iPtArrIntersectionsApprox.Count > 0)
				{
					double dSortField1Appr = iPtArrIntersectionsApprox[0].DistanceTo(ptStiffPlane);
					double dSortField2Appr = iPtArrIntersectionsApprox[iPtArrIntersectionsApprox.Count - 1].DistanceTo(ptStiffPlane);
					if (dSortField1Appr > dSortField2Appr)
						ptCoord1Stiff.setFrom(iPtArrIntersectionsApprox[0]);
					else
						ptCoord1Stiff.setFrom(iPtArrIntersectionsApprox[iPtArrIntersectionsApprox.Count - 1]);
				}
				else
					return; //-- we didn't find any intersection, something is wrong, return back to the main fn

				//-- create relative vector of stiffener (we need at least some height)
				csStiffStartToEndVector = ptCoord1Stiff.Subtract(ptStiffPlane);
				//-- Find parameters for secondary diagonal plane
				diagAxisY = iBeamDiag.PhysicalCSMid.YAxis;
				vecNormal = iBeamDiag.PhysicalCSMid.ZAxis;
				colAxisY = iBeamColumn.PhysicalCSMid.YAxis;
				colAxisZ = iBeamColumn.PhysicalCSMid.ZAxis;
				//-- check if the projection should be to the YXFlange or XFlange
				checkAxePar1 = diagAxisY.IsParallelWith(colAxisY);
				checkAxePar2 = diagAxisY.IsParallelWith(colAxisZ);
				// If the diagonal's Y axis lines up with a column axis, the stiffener height is
				// the profile width W. Otherwise it is H.
				if (checkAxePar1 || checkAxePar2)
					dStiffHeight = m_ProfilesData[nDiagIndex].W;
				else
					dStiffHeight = m_ProfilesData[nDiagIndex].H;
				//-- top point of the stiffener at the profile dimension from the lowest stiffener point
				ptCoord1Stiff.setFrom(ptStiffPlane);
				// The top point is rebuilt at exactly dStiffHeight from the start point. Example:
				// W = 200 puts it 200 away, in the direction of the intersection found.
				csStiffStartToEndVector.Normalize();
				csStiffStartToEndVector.Multiply(dStiffHeight);
				ptCoord1Stiff.Add(csStiffStartToEndVector);
			}

			//-- be sure about the vector orientation
			csDiagCutZAxis = csDiagCut.ZAxis;

			// The diagonal mid point is dropped onto the cross-section plane through the chosen
			// stiffener point.
			ptDiag.orthoProject(iPlaneColumn);
			AstSTEELAUTOMATIONLib.IPlane iPlaneColumnFace = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
			iPlaneStiff = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
			vecToColumn = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			vecToColumn.setFrom(csDiagCut.ZAxis);
			vecToColumn.Multiply(-1);
			// The column face is found looking into the column, opposite to the cut normal.
			csColumnFace = iBeamColumn.getFaceCSAtPoint(csDiagCut.Origin, vecToColumn, true, true);
			iPlaneColumnFace.CreateFromPointAndNormal(csColumnFace.Origin, csColumnFace.ZAxis);
			vecNormalStiff = ptCoord1Stiff.Subtract(ptStiffPlane);
			iPlaneStiff.CreateFromPointAndNormal(ptCoord1Stiff, vecNormalStiff);
			iLineStiff = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
			iPtArrStiff = (AstSTEELAUTOMATIONLib.IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

			// The cut frame is queried again, so csDiagCut and eOrientation below come straight
			// from the model.
			iBeamDiag.getCutOuterCS(true, iBeamColumn, -1, ref csDiagCut, ref eOrientation, true);
			vecCutNormal = csDiagCut.ZAxis;
			vecCutNormal.Multiply(-1);
			vecCutNormal.Normalize();
			// ptDiagCutEnd is the end at the column, and the direction runs away from it along the
			// diagonal.
			if (eOrientation == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd)
			{
				ptDiagCutEnd = iBeamDiag.EndPoint;
				ptDiagOtherEnd = iBeamDiag.StartPoint;
			}
			else
			{
				ptDiagOtherEnd = iBeamDiag.EndPoint;
				ptDiagCutEnd = iBeamDiag.StartPoint;
			}
			vecDiagDir = ptDiagOtherEnd.Subtract(ptDiagCutEnd);
			vecDiagDir.Normalize();
			// A cut normal parallel to the diagonal gives no cross product, so the method returns
			// with both widths at 0.
			if (!vecCutNormal.IsParallelWith(vecDiagDir))
				vecStiffDir = vecCutNormal.CrossProduct(vecDiagDir);
			else
				return;
			vecStiffDir.Normalize();
			vecSortDir = vecStiffDir.CrossProduct(vecDiagDir);
			vecSortDir.Normalize();
			vecInPlane = vecStiffDir.CrossProduct(vecCutNormal);
			vecInPlane.Normalize();
			vecCutNormal.CrossProduct(vecInPlane).Normalize();

			try
			{
				iLineStiff = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
				iLineStiff.CreateFromVectorAndPoint(ptDiag, vecAxis);
				iPtArrStiff = iBeamDiag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(iLineStiff);
				if (iPtArrStiff.Count == 0)
					iPtArrStiff = iBeamDiag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(iLineStiff);
				// Intersections are sorted against the reversed sort direction, so index 0 and the
				// last index are the two extremes of the section.
				vecSortDir.Multiply(-1);
				if (iPtArrStiff.Count > 0)
				{
					JointDesignUtils.Utils.SortPoints(ref iPtArrStiff, vecSortDir);
					ptStiff1 = iPtArrStiff[0];
					ptStiff2 = iPtArrStiff[iPtArrStiff.Count - 1];
					AstSTEELAUTOMATIONLib.IPoint3d ptGussetCenter = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
					// Example: with extremes 200 apart, ptStiff1 moves 100 towards ptStiff2, i.e.
					// to the middle of the section.
					if (fillerData.nGussetPlCentered != 0)
					{
						//-- gusset plate centered: move the point to the middle
						AstSTEELAUTOMATIONLib.IVector3d vecHalf = ptStiff1.Subtract(ptStiff2);
						double dHalfDist = ptStiff1.DistanceTo(ptStiff2) / 2.0;
						vecHalf.Normalize();
						vecHalf.Multiply(-dHalfDist);
						ptStiff1.Add(vecHalf);
					}
					// The gusset centre is carried along the diagonal axis onto the plane through
					// the column centre.
					iPlaneColumn.CreateFromPointAndNormal(iBeamColumn.PhysicalCSMid.Origin, csDiagCutZAxis);
					ptStiff1.Project(iPlaneColumn, Diagxaxis);
					ptGussetCenter.setFrom(ptStiff1);
					AstSTEELAUTOMATIONLib.IAstModeler colModeler = iBeamColumn.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kTrueSolidCenterLine);
					iLineStiff.CreateFromVectorAndPoint(ptStiff1, vecAxis);
					// The extremes of the column solid along the same axis give the stiffener
					// reach on each side of the gusset centre.
					iPtArrStiff = colModeler.intersectWithLine(iLineStiff);
					if (iPtArrStiff.Count > 0)
					{
						JointDesignUtils.Utils.SortPoints(ref iPtArrStiff, vecSortDir);
						ptStiff1 = iPtArrStiff[0];
						ptStiff2 = iPtArrStiff[iPtArrStiff.Count - 1];
						dStiff1Width = ptStiff1.DistanceTo(ptGussetCenter); // closer goes first
						dStiff2Width = ptStiff2.DistanceTo(ptGussetCenter);

						// Example with reaches 95 and 95 and a 10 mm plate. Centred: 90 and 90.
						// Not centred: 85 and 95, because the whole plate sits on side 1.
						// nStiffener 1 keeps only side 1, and 2 keeps only side 2.
						if (fillerData.nGussetPlCentered != 0)
						{
							dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2.0;
							dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2.0;
							//-- Calculate widths of stiffeners with gussetPlCentered
							if (fillerData.nStiffener == 1) // stiffener only on left side
								dStiff2Width = 0.0;
							else if (fillerData.nStiffener == 2) //stiffener only on right side
								dStiff1Width = 0.0;
						}
						else
						{
							if (fillerData.nStiffener == 1) // stiffener only on left side
							{
								dStiff2Width = 0.0;
								dStiff1Width -= fillerData.dPlateThickness;
							}
							else if (fillerData.nStiffener == 2) //stiffener only on right side
								dStiff1Width = 0.0;
							else //stiffener on both sides
								dStiff1Width -= fillerData.dPlateThickness;
						}
					}
				}
			}
			catch (Exception)
			{
				// Fallback when the modeller throws: the diagonal profile polygon is intersected
				// instead. The reach is then taken from the column profile size.
				AstSTEELAUTOMATIONLib.IAugPolygon3d iDiagAugPoly = iBeamDiag.getProfType().getOuterAugPolygon(true, 1e-4, false, false);
				iDiagAugPoly.TransformBy(iBeamDiag.getMatSysAsXY2Sys());
				if (eOrientation == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
					iDiagAugPoly.TransformBy(iBeamDiag.PhysicalCSStart.Matrix3d);
				else
					iDiagAugPoly.TransformBy(iBeamDiag.PhysicalCSEnd.Matrix3d);
				AstSTEELAUTOMATIONLib.IPlane iPlaneDiagApprox = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
				iPlaneDiagApprox.CreateFromPointAndNormal(ptDiag, Diagxaxis);
				iLineStiff.CreateFromVectorAndPoint(ptDiag, vecAxis);
				iDiagAugPoly.orthoProject(iPlaneDiagApprox);
				iPtArrStiff = iDiagAugPoly.IntersectWithCurve((AstSTEELAUTOMATIONLib.ICurve3d)iLineStiff);
				if (iPtArrStiff.Count > 0)
				{
					JointDesignUtils.Utils.SortPoints(ref iPtArrStiff, vecStiffDir);
					ptStiff1 = iPtArrStiff[0];
					ptStiff2 = iPtArrStiff[iPtArrStiff.Count - 1];
					AstSTEELAUTOMATIONLib.IPoint3d ptGussetCenterApprox = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
					AstSTEELAUTOMATIONLib.IPoint3d ptOriginColumn;
					AstSTEELAUTOMATIONLib.IVector3d diagAxisY, diagAxisZ;
					bool checkAxePar1, checkAxePar2;
					double dStiffHeight;
					AstSTEELAUTOMATIONLib.IPoint3d ptStiffTop, ptStiffBottom;
					AstSTEELAUTOMATIONLib.IPlane planeOriginColumnProj;
					AstSTEELAUTOMATIONLib.IPoint3dArray testPointArr;
					if (fillerData.nGussetPlCentered != 0)
					{
						//-- gusset plate centered: move the point to the middle
						AstSTEELAUTOMATIONLib.IVector3d vecHalf = ptStiff1.Subtract(ptStiff2);
						double dHalfDist = ptStiff1.DistanceTo(ptStiff2) / 2.0;
						vecHalf.Normalize();
						vecHalf.Multiply(-dHalfDist);
						ptStiff1.Add(vecHalf);
					}
					iPlaneColumn.CreateFromPointAndNormal(csColumnFace.Origin, csColumnFace.ZAxis);
					ptStiff1.Project(iPlaneColumn, Diagxaxis);
					ptGussetCenterApprox.setFrom(ptStiff1);
					ptOriginColumn = iBeamColumn.PhysicalCSMid.Origin;
					diagAxisY = iBeamDiag.PhysicalCSMid.YAxis;
					diagAxisZ = iBeamDiag.PhysicalCSMid.ZAxis;
					AstSTEELAUTOMATIONLib.IVector3d colAxisY = iBeamColumn.PhysicalCSMid.YAxis;
					//-- check if the projection should be to the YXFlange or XFlange
					checkAxePar1 = colAxisY.IsParallelWith(diagAxisY);
					checkAxePar2 = colAxisY.IsParallelWith(diagAxisZ);
					// The column's W or H is chosen by the same axis test as above, but using the
					// column's own profile data (index 0).
					if (checkAxePar1 || checkAxePar2)
						dStiffHeight = m_ProfilesData[0].W;
					else
						dStiffHeight = m_ProfilesData[0].H;
					ptStiffTop = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
					ptStiffBottom = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
					planeOriginColumnProj = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
					// The column origin is moved into the cross section containing ptStiff1, and
					// the two stiffener ends are placed ±height/2 from it. Example: H = 300 gives
					// ±150.
					planeOriginColumnProj.CreateFromPointAndNormal(ptStiff1, iBeamColumn.PhysicalCSMid.XAxis);
					ptOriginColumn.orthoProject(planeOriginColumnProj);
					ptStiffTop.setFrom(ptOriginColumn);
					ptStiffBottom.setFrom(ptOriginColumn);
					vecAxis.Normalize();
					vecAxis.Multiply(dStiffHeight / 2.0);
					ptStiffTop.Add(vecAxis);
					vecAxis.Multiply(-1); // the second (opposite) point into the other direction
					ptStiffBottom.Add(vecAxis);
					testPointArr = (AstSTEELAUTOMATIONLib.IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
					testPointArr.Add(ptStiffBottom);
					testPointArr.Add(ptStiffTop);
					vecAxis.Multiply(-1); // reset the vector changes

					JointDesignUtils.Utils.SortPoints(ref testPointArr, vecStiffDir);
					ptStiff1 = testPointArr[0];
					ptStiff2 = testPointArr[1];
					dStiff1Width = ptStiff1.DistanceTo(ptGussetCenterApprox); // closer goes first
					dStiff2Width = ptStiff2.DistanceTo(ptGussetCenterApprox);

					// The plate-thickness deductions and side selection match the modeller branch
					// above.
					if (fillerData.nGussetPlCentered != 0)
					{
						dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2.0;
						dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2.0;
						//-- Calculate widths of stiffeners with gussetPlCentered
						if (fillerData.nStiffener == 1) // stiffener only on left side
							dStiff2Width = 0.0;
						else if (fillerData.nStiffener == 2) //stiffener only on right side
							dStiff1Width = 0.0;
					}
					else
					{
						if (fillerData.nStiffener == 1) // stiffener only on left side
						{
							dStiff2Width = 0.0;
							dStiff1Width -= fillerData.dPlateThickness;
						}
						else if (fillerData.nStiffener == 2) //stiffener only on right side
							dStiff1Width = 0.0;
						else //stiffener on both sides
							dStiff1Width -= fillerData.dPlateThickness;
					}
				}
			}
		}

        /// <summary>
        /// Mean position of the rows, measured from the first row (position 0). Example: spacings
        /// {edge, 50, 50, edge} put rows at 0, 50 and 100, so the result is 150 / 3 = 50. Arrays
        /// with two or fewer entries return 0.
        /// </summary>
        private double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            //-- one direction is enough
            double dTotalDist = 0.0;
            double dMomentum = 0.0;
            int nSize = dist.Length - 1;
            if (nSize <= 1)
                return 0.0;
            //-- skip the first one because measuring position doesn't start there (reference line is in between of 0 and 1)
            for (int i = 1; i < dist.Length - 1; i++)
            {
                // The running total is each row's position. The first and last entries are edge
                // distances and are skipped.
                dTotalDist += dist[i];
                dMomentum += dTotalDist;
            }
            return dMomentum / nSize;
        }
        #endregion
    }
}
