/*
 * Static helpers for the EC3 joint design modules, in four groups. The first group stacks WinForms
 * controls vertically. The second writes report content: weld thicknesses, the joint location, a
 * bolt table, and the moment and stiffness conclusion diagrams, each into a JointDesignReport the
 * caller supplies. The third, getFEWL, computes a length from profile dimensions and offsets. The
 * fourth, getInputBeams, reads the main and secondary beams out of a joint's input objects,
 * depending on the module's type. The helpers share no state, so they can be called in any order,
 * except that addBoltProperties needs the report to already hold at least one description section.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using AstSTEELAUTOMATIONLib;
using AstDocReport;
using JointDesignUtils;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace EC3JointDesign
{
    /// <summary>
    /// Every member is static and takes all it needs as arguments. Where a name clashes with an
    /// overload in UtilsBase, the base version is reached by qualifying the call with UtilsBase.
    /// </summary>
    class EC3Utils : UtilsBase
    {

        /// <summary>
        /// Puts LBToMove directly under initialLB with a 5-unit gap by changing only its Top, so
        /// its horizontal position and size stay as they are. Because Label is a reference type,
        /// the change lands on the control already on the form.
        /// </summary>
        public static void moveControl(Label initialLB, ref Label LBToMove)
        {
            LBToMove.Top = initialLB.Bottom + 5;
        }
        /// <summary>
        /// Same vertical stacking as the Label overload, for combo boxes: only Top changes, set 5
        /// units below the bottom of initialCTRL.
        /// </summary>
        public static void moveControl(ComboBox initialCTRL, ref ComboBox CTRLToMove)
        {
            CTRLToMove.Top = initialCTRL.Bottom + 5;
        }
        /// <summary>
        /// Converts the WeldInfo list into the two parallel lists the UtilsBase overload expects.
        /// Entry i of the name list and entry i of the thickness list describe the same weld,
        /// because both are filled in a single pass in list order. An empty input passes two empty
        /// lists on.
        /// </summary>
        public static void addWeldsThickness(JointDesignReportBase report, UnitFormattableString genericString, List<WeldInfo> weldsThickness)
        {
            List<string> sWName = new List<string>();
            List<double> dWThickness = new List<double>();
            foreach (WeldInfo wItem in weldsThickness)
            {
                sWName.Add(wItem.Name);
                dWThickness.Add(wItem.Thickness);
            }
            // Qualified with UtilsBase so the call goes to the base overload that takes names and
            // thicknesses, rather than back into this method.
            UtilsBase.addWeldsThickness(report, genericString, sWName, dWThickness);
        }
        /// <summary>
        /// Adds one subsection to the report that states where the joint is, using the point that
        /// Utils.getJointLocalization returns.
        /// </summary>
        public static void addJointLocalization(JointDesignReport report, StressModuleJoint pJoint, UnitFormattableString genericString)
        {
            IPoint3d pJointCenter;
            Utils.getJointLocalization(pJoint, out pJointCenter);
            // genericString formats the x, y and z coordinates into the JCheckLocalization prompt
            // text with the report's units.
            report.AddSubSection(genericString.Format(Prompts.Instance["JCheckLocalization"],
                                                      pJointCenter.x,
                                                      pJointCenter.y,
                                                      pJointCenter.z));
        }
        /// <summary>
        /// Builds an eight-column table with a header row and one row per bolt, then attaches it to
        /// the report's last description section. An empty list returns before anything is created,
        /// so no empty table appears. isAnchor switches both the table title and the fourth column
        /// header (the anchor bolt rows label instead of the plain count label).
        /// </summary>
        public static void addBoltProperties(JointDesignReport report, UnitFormattableString genericString, List<BoltInfo> info, bool isAnchor)
        {
            if (info.Count == 0)
                return;
            var tBolt = new DocumentTable();
            tBolt.Name = AstCrtlDb.Instance.readUPS_PRP(isAnchor? (int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointAnchorBoltsTitle :(int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBasicBoltsTitle);
            tBolt.Width = 800;
            // One extra row for the header. For example, three bolts give four rows: row 0 holds
            // the headers and rows 1 to 3 hold the bolts.
            tBolt.Row = new TableRow[info.Count + 1];
            for (int i = 0; i < tBolt.Row.Length; i++)
            {
                tBolt.Row[i] = new TableRow();
                // The column count of 8 must match the eight header assignments and the eight
                // value assignments below; adding a column means raising this number too.
                tBolt.Row[i].Column = new TableColumn[8];

                for (int j = 0; j < tBolt.Row[i].Column.Length; j++)
                    tBolt.Row[i].Column[j] = new TableColumn();
            }

            // iTotCols is post-incremented on every assignment, so the headers fill columns 0 to 7
            // in the order written. Reordering these lines reorders the table columns.
            int iTotCols = 0;
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsName);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsType);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsDiameter);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP(isAnchor? (int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsNRows: (int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsN);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsGrade);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsAssembly);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsHoleDiameter);
            tBolt.Row[0].Column[iTotCols++].Text = AstCrtlDb.Instance.readUPS_PRP((int)ASTREVIT.ASTRINPUTUPS.kAsdUpsSteelJointBoltsArea);

            for (int i = 0; i < info.Count; i++)
            {
                // Reset for each bolt so that its values line up under the headers in the same
                // column order.
                iTotCols = 0;
                tBolt.Row[i + 1].Column[iTotCols++].Text = info[i].Name;
                tBolt.Row[i + 1].Column[iTotCols++].Text = info[i].BoltType;
                // The Distance, N and Area specifiers make genericString apply the matching unit
                // formatting, which is why raw numbers are not converted here.
                tBolt.Row[i + 1].Column[iTotCols++].Text = genericString.Format("{0:Distance}", info[i].Diameter);
                tBolt.Row[i + 1].Column[iTotCols++].Text = genericString.Format("{0:N}", info[i].Number);
                tBolt.Row[i + 1].Column[iTotCols++].Text = info[i].Grade;
                tBolt.Row[i + 1].Column[iTotCols++].Text = info[i].Assembly;
                tBolt.Row[i + 1].Column[iTotCols++].Text = genericString.Format("{0:Distance}", info[i].HoleDiameter);
                tBolt.Row[i + 1].Column[iTotCols++].Text = genericString.Format("{0:Area}", info[i].Area);
            }
            // Needs report.Description to hold at least one entry, because the table goes into the
            // last one.
            report.Description[report.Description.Length - 1].AddTable(tBolt);
        }
        /// <summary>
        /// Draws a moment-rotation and a stiffness-rotation picture from the cases with the extreme
        /// moments. dM[i], dConclusionDiagramValues[i] and sCaseNames[i] all describe case i, and
        /// each value list must hold at least five numbers. The method draws nothing when the three
        /// lengths differ or when there is only one case.
        /// </summary>
        public static void addConclusionDiagram(INodeStressAppModule pCurJoint, JointDesignReport report, UnitsManager UM, double[] dM, List<List<double>> dConclusionDiagramValues, string[] sCaseNames)
        {
            int iCnt = dM.Length;
            if (dConclusionDiagramValues.Count != dM.Length || sCaseNames.Length != dM.Length || dM.Length == 1)
                return;
            // Both picture paths start from the module's output file name. Only the suffix tells
            // the moment picture from the stiffness picture.
            string sMomentConclusionPicture = ((IStressModuleJoint)pCurJoint.Joint).GetModuleOutputFileName(pCurJoint) + "MomentConclusion.jpg";
            string sStiffnessConclusionPicture = ((IStressModuleJoint)pCurJoint.Joint).GetModuleOutputFileName(pCurJoint) + "StiffnessConclusion.jpg";
            //dictionary for M key is idx value M
            Dictionary<int, double> dM_data = new Dictionary<int, double>();
            // The key is the case index, so after sorting by moment each value can still be traced
            // back to its case's diagram values and name.
            for (int i = 0; i < iCnt; i++)
            {
                dM_data.Add(i, dM[i]);
            }
            // The key and value lists taken next are read in the order produced by this sort.
            // Index 0 then holds the smallest moment and iCnt - 1 the largest. For example, dM =
            // {5, -3, 2} gives iKeyList {1, 2, 0} and iValueList {-3, 2, 5}.
            dM_data = dM_data.OrderBy(x => x.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
            List<int> iKeyList = new List<int>(dM_data.Keys);
            List<double> iValueList = new List<double>(dM_data.Values);
            //finish dictionary for M key is idx value M
            if (iValueList[0] < 0 && iValueList[iCnt - 1] > 0)
            {
                List<double> pM = new List<double>(dConclusionDiagramValues[iKeyList[0]]);
                List<double> nM = new List<double>(dConclusionDiagramValues[iKeyList[iCnt - 1]]);

                var diagramM_Rot = new MomentRotationConclusionDiagram(UM, sMomentConclusionPicture,
                        nM[0], nM[1], nM[2], nM[3], nM[4], iValueList[iCnt - 1], sCaseNames[iKeyList[iCnt - 1]],
                        pM[0], pM[1], pM[2], pM[3], pM[4], iValueList[0], sCaseNames[iKeyList[0]]);
                bool bMomentDrawn = diagramM_Rot.DrawDiagram();
                string sMomentPictureName = Path.GetFileName(sMomentConclusionPicture);
                // A picture is added only if drawing reported success and the name ends in .jpg.
                // The report receives only the file name, not the full path.
                if (bMomentDrawn && sMomentPictureName != null && sMomentPictureName.EndsWith(".jpg"))
                    report.AddPicture(sMomentPictureName);
                
                var diagramS_Rot = new StiffnessRotationConclusionDiagram(UM, sStiffnessConclusionPicture,
                        nM[0], nM[1], nM[2], nM[3], nM[4],iValueList[iCnt - 1],sCaseNames[iKeyList[iCnt - 1]],
                        pM[0], pM[1], pM[2], pM[3], pM[4],iValueList[0],sCaseNames[iKeyList[0]]);
                bool bStiffnessDrawn = diagramS_Rot.DrawDiagram();
                string sStiffnessPictureName = Path.GetFileName(sStiffnessConclusionPicture);
                if (bStiffnessDrawn && sStiffnessPictureName != null && sStiffnessPictureName.EndsWith(".jpg"))
                    report.AddPicture(sStiffnessPictureName);
            }

            else if (iValueList[0] < 0 && iValueList[iCnt - 1] < 0)
            {
                List<double> nM = new List<double>(dConclusionDiagramValues[iKeyList[0]]);
                var diagramM_Rot = new MomentRotationDiagram(UM, sMomentConclusionPicture,
                        nM[0], nM[1], nM[2], nM[3], nM[4], iValueList[0], sCaseNames[iKeyList[0]]);
                bool bMomentDrawn = diagramM_Rot.DrawDiagram();
                string sMomentPictureName = Path.GetFileName(sMomentConclusionPicture);
                if (bMomentDrawn && sMomentPictureName != null && sMomentPictureName.EndsWith(".jpg"))
                    report.AddPicture(sMomentPictureName);
               
                var diagramS_Rot = new StiffnessRotationDiagram(UM, sStiffnessConclusionPicture,
                        nM[0], nM[1], nM[2], nM[3], nM[4], iValueList[0], sCaseNames[iKeyList[0]]);
                bool bStiffnessDrawn = diagramS_Rot.DrawDiagram();
                string sStiffnessPictureName = Path.GetFileName(sStiffnessConclusionPicture);
                if (bStiffnessDrawn && sStiffnessPictureName != null && sStiffnessPictureName.EndsWith(".jpg"))
                    report.AddPicture(sStiffnessPictureName);
            }
            else
            {
                // Reached when the smallest moment is not negative, and also when the largest
                // moment is exactly zero. In both cases the largest case is drawn. For example, dM
                // = {-4, 0} fails both tests above, so the case with moment 0 is drawn.
                List<double> pM = new List<double>(dConclusionDiagramValues[iKeyList[iCnt - 1]]);
                var diagramM_Rot = new MomentRotationDiagram(UM, sMomentConclusionPicture,
                        pM[0], pM[1], pM[2], pM[3], pM[4], iValueList[iCnt - 1], sCaseNames[iKeyList[iCnt - 1]]);
                bool bMomentDrawn = diagramM_Rot.DrawDiagram();
                string sMomentPictureName = Path.GetFileName(sMomentConclusionPicture);
                if (bMomentDrawn && sMomentPictureName != null && sMomentPictureName.EndsWith(".jpg"))
                    report.AddPicture(sMomentPictureName);

                var diagramS_Rot = new StiffnessRotationDiagram(UM, sStiffnessConclusionPicture,
                        pM[0], pM[1], pM[2], pM[3], pM[4], iValueList[iCnt - 1],sCaseNames[iKeyList[iCnt - 1]]);
                bool bStiffnessDrawn = diagramS_Rot.DrawDiagram();
                string sStiffnessPictureName = Path.GetFileName(sStiffnessConclusionPicture);
                if (bStiffnessDrawn && sStiffnessPictureName != null && sStiffnessPictureName.EndsWith(".jpg"))
                    report.AddPicture(sStiffnessPictureName);
            }
        }
        /// <summary>
        /// Adds up one contribution each from the left, right and top flanges, using the profile's
        /// W, tw, R and tf. A zero or positive side offset adds the full amounts, and a negative
        /// side offset shortens both terms of that side by its size. For example, W = 200, tw = 10,
        /// R = 15 and left offset 0 give 80 + 100 = 180; a left offset of -20 gives 60 + 80 = 140.
        /// </summary>
        public static double getFEWL(double dTopOffset, double dLeftOffset, double dRightOffset, ProfileData profData)
        {
            //add left flange WL
            double dFEWL = 0.0;
            // An offset that Utils.Equals reports as equal to 0 is handled like a positive one, so
            // it adds the unreduced amounts.
            if (Utils.Equals(dLeftOffset, 0) || dLeftOffset > 0)
            {
                dFEWL += profData.W / 2.0 - profData.tw / 2.0 - profData.R;
                dFEWL += profData.W / 2.0;
            }
            else
            {
                dFEWL += profData.W / 2.0 - profData.tw / 2.0 - profData.R + dLeftOffset;
                dFEWL += profData.W / 2.0 + dLeftOffset;
            }
            //add right flange WL
            if (Utils.Equals(dRightOffset, 0) || dRightOffset > 0)
            {
                dFEWL += profData.W / 2.0 - profData.tw / 2.0 - profData.R;
                dFEWL += profData.W / 2.0;
            }
            else
            {
                dFEWL += profData.W / 2.0 - profData.tw / 2.0 - profData.R + dRightOffset;
                dFEWL += profData.W / 2.0 + dRightOffset;
            }
            //Add top flange WL
            if (Utils.Equals(dTopOffset, 0) || dTopOffset > 0)
            {
                dFEWL += 2.0 * profData.tf;
            }
            else if (Math.Abs(dTopOffset) < profData.tf)
            {
                dFEWL += 2.0 * (profData.tf + dTopOffset);
            }
            else
            {
                // A top offset at least as large in size as tf sets the whole result to 0,
                // discarding the left and right contributions already added.
                dFEWL = 0.0;
            }
            return dFEWL;
        }
        /// <summary>
        /// Reads the joint's InputObjects array according to the module's concrete type. For most
        /// types, index 0 is the main beam and index 1 is the secondary beam. The double gusset,
        /// double-side clip angle and triple gusset types read the secondary beam at nSecBeamIndex
        /// instead. The base plate types set only secBeam, from index 0, and leave mainBeam as the
        /// caller passed it. The method returns true only when the beams its branch sets are
        /// non-null. A module matching none of the types returns false with both refs unchanged.
        /// </summary>
        public static bool getInputBeams(INodeStressAppModule currNSAModule, int nSecBeamIndex, ref IBeam mainBeam, ref IBeam secBeam)
        {
            bool bGetInputStatus = false;

            // The type checks are independent ifs, not else-ifs, so if a module matched several
            // types, the last matching block would decide the refs and the result.
            if (currNSAModule is ShearPlateDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is ClipAngleDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is MomentEndPlateDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is SingleSideEndPlateDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is ClipAngleSkewedDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is FlangeHaunchDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is SingleGussetDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            // nSecBeamIndex lets the caller choose which of several secondary members to read. It
            // must be a valid index into InputObjects.
            if (currNSAModule is DoubleGussetDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[nSecBeamIndex];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            // Base plate joints have a single input member, which is stored as secBeam. mainBeam
            // is not written, so the caller's value survives.
            if (currNSAModule is BasePlateCutDesign)
            {
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                if (secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is ApexSingleHaunchDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is DoubleSideClipAngle)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[nSecBeamIndex];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is BasePlateDesign)
            {
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                if (secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is TubeBasePlateDesign)
            {
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                if (secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is TripleGussetDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[nSecBeamIndex];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is CornerBasePlateDesign)
            {
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                if (secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is HSSBracingComplexDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }

            if (currNSAModule is SpliceJointDesign)
            {
                mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[0];
                secBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)currNSAModule.Joint).InputObjects)[1];

                if (mainBeam != null && secBeam != null)
                {
                    bGetInputStatus = true;
                }
            }
            // Stays false unless one of the blocks above matched and found its beams non-null.
            return bGetInputStatus;
        }
    }
}
