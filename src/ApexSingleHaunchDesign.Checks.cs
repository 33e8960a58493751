/*
 * Prepares and runs the end-plate strength checks of an apex joint with a single haunch for one
 * internal-force set, chosen by nTorsorsIndex in the m_dfM, m_dfN, m_dfV and projected m_dfV_proj
 * and m_dfN_proj arrays. setValuesForStiffenersStrengthCheck fills a StiffenersStrengthCheck from
 * the filler data, using the sign of the bending moment to decide which side carries the haunch
 * and which stiffener settings apply. checkPlate runs a shear check of the end plate against the
 * bolt pattern. checkWelds checks the flange and web welds and then, only when a haunch exists,
 * the haunch welds, writing chapters into the report and combining each result into the returned
 * status with |= so that a failure flag, once set, stays set. getHaunchStrengthCheckData measures
 * two angles against the plate normal.
 */
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.DocumentManagement.QueryObject;
using Autodesk.AdvanceSteel.DocumentManagement.AssemblyInfo;
using Autodesk.AdvanceSteel.DocumentManagement.Persistence;
using Autodesk.AdvanceSteel.DocumentManagement.Transaction;
using Autodesk.AdvanceSteel.CADAccess.Types;
using Autodesk.AdvanceSteel.CADAux;
using AstSTEELAUTOMATIONLib;
using System;
using Autodesk.AdvanceSteel.ModelAdministration;
using EC3JointDesign;
using JointDesignUtils;
using System.Collections.Generic;
using DSCPROFILESACCESSCOMLib;
using DSCGEOMCOMLib;
using System.Linq;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {
        /// <summary>
        /// The ref argument is always replaced by a new checker, so any instance passed in is
        /// discarded. Haunch flags and dimensions are set first, then stiffener geometry, then the
        /// diagonal stiffener, and last the unused stiffener kinds are switched off.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, RectangularBoltPattern boltPattern, ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex, JointFillerData fillerData)
        {
            stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_MainBeamData.Material);
            // nSide2 of zero is treated as having no haunch, the same rule
            // getHaunchStrengthCheckData applies when it zeroes dBeta.
            if (fillerData.nSide2 == 0)
            {
                stiffenerInspector.Haunch.bBottomHaunch = false;
                stiffenerInspector.Haunch.bTopHaunch = false;
            }
            else
                if (m_dfM[nTorsorsIndex] < 0)
                {
                    stiffenerInspector.Haunch.bBottomHaunch = false;
                    stiffenerInspector.Haunch.bTopHaunch = true;
                }
                else
                {
                    stiffenerInspector.Haunch.bBottomHaunch = true;
                    stiffenerInspector.Haunch.bTopHaunch = false;
                }
            // Only the side chosen above gets dimensions, and both sides take the same m_dHaunch
            // values; with no haunch, neither set is written.
            if (stiffenerInspector.Haunch.bBottomHaunch)
            {
                stiffenerInspector.Haunch.dBottomHaunchLength = m_dHaunchLength;
                stiffenerInspector.Haunch.dBottomHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dBottomHaunchFlange = m_dHaunchFlange;
            }
            else
                if (stiffenerInspector.Haunch.bTopHaunch)
                {
                    stiffenerInspector.Haunch.dTopHaunchLength = m_dHaunchLength;
                    stiffenerInspector.Haunch.dTopHaunchHeight = m_dHaunchHeight;
                    stiffenerInspector.Haunch.dTopHaunchFlange = m_dHaunchFlange;
                }
            double dWMain = m_MainBeamData.W;
            double dTw = m_MainBeamData.tw;
            // Outstand on each side of the main beam web, for example W = 200 and tw = 10 gives
            // (200 - 10) / 2 = 95.
            double dWidth = (dWMain - dTw) / 2;
            // Starts at one seam and becomes two when combination welding is found below; the
            // value is used again for the diagonal stiffener seams.
            int nSeams = 1;
            double dLBottomStiff, dLDiagStiff;
            computeColumnStiffenerLengths(fillerData, true, out dLBottomStiff, out dLDiagStiff);
            if (fillerData.nCornerFinish != 0)
            {
                stiffenerInspector.Stiffeners.dCornerSize = fillerData.dChamferSize;
            }
            // Fixed weld thickness in the joint's units, independent of the filler data.
            stiffenerInspector.Stiffeners.dWeldThickness = 9.0;
            stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            stiffenerInspector.Stiffeners.nNoSeams = 1;
            int Combination = 0;
            // Only the first created object whose role name is "Weld" is consulted. If none
            // exists, Combination stays 0, which is not -1, so the two-seam branch below is taken.
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                if (((IRole)m_joint.CreatedObjects[i].RoleObject).Name.ToString() == "Weld")
                {
                    Combination = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }
            // Any result other than -1 means two seams.
            if (Combination != -1)
            {
                nSeams = 2;
                stiffenerInspector.Stiffeners.nNoSeams = 2;
            }
            // The -1e-06 tolerance sends tiny negative moments such as -1e-7 into this branch
            // along with zero and positive ones.
            if (m_dfM[nTorsorsIndex] > -1e-06)
            {
                stiffenerInspector.Stiffeners.dWidth = dWidth;
                stiffenerInspector.Stiffeners.bTopStiffeners = false;
                stiffenerInspector.Stiffeners.bBottomStiffeners = (fillerData.nStiffenerType1 != 0);
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dThicknessStiffener1;
                stiffenerInspector.Stiffeners.dLengthBottom = dLBottomStiff;
                // In this branch a full bottom stiffener means stiffener type 1; the
                // negative-moment branch uses type 3 instead.
                stiffenerInspector.Stiffeners.bFullBottomStiffener = (fillerData.nStiffenerType1 == 1);
                // The first flag passed to getNumberOfOuterBolts differs between the two branches;
                // only whether the count is above zero is kept.
                stiffenerInspector.Stiffeners.bTopOuterBolts = (getNumberOfOuterBolts(boltPattern, true, false) > 0);
            }
            else
            {
                stiffenerInspector.Stiffeners.dWidth = dWidth;
                stiffenerInspector.Stiffeners.bBottomStiffeners = (fillerData.nStiffenerType1 != 0);
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dThicknessStiffener1;
                stiffenerInspector.Stiffeners.dLengthBottom = dLBottomStiff;
                stiffenerInspector.Stiffeners.bFullBottomStiffener = (fillerData.nStiffenerType1 == 3);
                stiffenerInspector.Stiffeners.bTopStiffeners = false;
                stiffenerInspector.Stiffeners.bTopOuterBolts = (getNumberOfOuterBolts(boltPattern, false, false) > 0);
            }
            stiffenerInspector.Stiffeners.bDiagStiffeners = (fillerData.nStiffenerType2 != 0);
            if (fillerData.nStiffenerType2 != 0)
            {
                stiffenerInspector.Stiffeners.dWeldThicknessDiag = 9.0;
                stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dThicknessStiffener2;
                stiffenerInspector.Stiffeners.dLengthDiag = dLDiagStiff;
                stiffenerInspector.Stiffeners.bFullDiagStiffener = (fillerData.nStiffenerType2 == 1);
                // The diagonal corner size falls back to 0 without a corner finish, whereas the
                // main dCornerSize is simply left unset in that case.
                stiffenerInspector.Stiffeners.dCornerSizeDiag = (fillerData.nCornerFinish != 0) ? fillerData.dChamferSize : 0;
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
                // The diagonal stiffener is taken to be in tension unless the moment sign and
                // nSloped2 pair up as shown; for example a moment of -5 with nSloped2 = 0 gives
                // compression, and so does a moment of +5 with nSloped2 = 1.
                if ((m_dfM[nTorsorsIndex] < 0 && fillerData.nSloped2 == 0) ||
                     (m_dfM[nTorsorsIndex] > -1e-06 && fillerData.nSloped2 == 1))
                {
                    stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
                }
                stiffenerInspector.Stiffeners.nNoSeamsDiag = nSeams;
            }
            // Web plates, Morris, intermediate and rafter stiffeners never apply to this joint and
            // are always switched off.
            stiffenerInspector.Stiffeners.bWebPlates = false;
            stiffenerInspector.Stiffeners.bMorrisStiffeners = false;
            stiffenerInspector.Stiffeners.bIntermStiffener = false;
            stiffenerInspector.Stiffeners.bRaftStiff = false;
        }
        /// <summary>
        /// Returns either OK or VERIFICATION_FAIL, based solely on the shear verification of the
        /// end plate.
        /// </summary>
        private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.kJointStatusOK;
            // The bolt pattern's total vertical length is passed to the shear checker as tBased.
            double tBased = BoltPattern.TotalVerticalLength;
            ShearVerification ShearChecker = new ShearVerification(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report,
            m_DesignSystem, BoltPattern, tBased, fillerData.dEndPlateThickness, m_PlateMaterial);
            ShearChecker.NumberOfIdenticalConnObjs = 1;
            ShearChecker.ShearCheckingOnMain = true;
            // The sign of the projected shear is dropped, so equal forces in either direction give
            // the same result.
            Status |= ((ShearChecker.Check(System.Math.Abs(m_dfV_proj[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
            return Status;
        }
        /// <summary>
        /// Flange and web welds are always checked; haunch welds are checked only when nSide2 is
        /// nonzero. Each check adds its own report section, and every status is ORed into the
        /// result.
        /// </summary>
        private eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, double dFfHEd_sloped, double dFfHEd, double dFfBEd_sloped, double dBeta, int nTorsorsIndex)
        {
            eJointStatus Status = eJointStatus.kJointStatusOK;
            IBeam MainBeam;
            // The beam with the smaller H is used, with ties going to the second input; the
            // material arrays below make the same choice.
            if (m_MainBeamData.H < m_SecBeamData.H)
                MainBeam = (IBeam)m_joint.InputObjects[0];
            else
                MainBeam = (IBeam)m_joint.InputObjects[1];
            double dSecBeamFlangeThick;
            double dSecBeamHeight;
            double dR3_1S;
            getSecBeamHeightAtShortening(out dSecBeamFlangeThick, out dSecBeamHeight, out dR3_1S);
            WeldInfo weldInfo = null;
            WeldStrengthCheckNew weldChecker;
            // With an all-around weld, the effective length from getFEWL loses one web-weld size
            // at each end, for example 300 - 2 * 6 = 288.
            if (fillerData.nAllAroundForEndPlate == 1)
            {
                double dRAuB, dRAuT;
                getHorizontalOffsets(fillerData, BoltPattern, out dRAuB, out dRAuT);
                double dFEWL = getFEWL(m_dTopSecOff, dRAuB, dRAuT, dSecBeamFlangeThick, m_SecBeamData);
                dFEWL = dFEWL - 2 * fillerData.dEndPlWebWeldSize;
                weldInfo = new WeldInfo(1, fillerData.dEndPlWebWeldSize, dFEWL, dFEWL, dFEWL, new JointDesignUtils.Material[] { ((m_MainBeamData.H < m_SecBeamData.H) ? m_MainBeamData : m_SecBeamData).Material, m_PlateMaterial, m_HaunchMaterial });
            }
            else
            {
                // Otherwise the effective length is derived from the chosen beam's flange through
                // WeldInfo.
                weldInfo = new WeldInfo(1, fillerData.dEndPlFlangeTopWeldSize, MainBeam, new JointDesignUtils.Material[] { ((m_MainBeamData.H < m_SecBeamData.H) ? m_MainBeamData : m_SecBeamData).Material, m_PlateMaterial, m_HaunchMaterial }, eBeamEffectiveLength.kFlange);
            }
            weldChecker = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);
            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_BeamFlange"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            Status |= weldChecker.CheckConditions();
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            // The moment enters as an absolute value, while the projected axial force keeps its
            // sign; getHf supplies the depth used by the formula.
            Status |= weldChecker.CheckWeldFormula3(System.Math.Abs(m_dfM[nTorsorsIndex]), m_dfN_proj[nTorsorsIndex], getHf(fillerData, dSecBeamHeight, dSecBeamFlangeThick));
            // Weld sizes are recorded only for the first torsor, so repeated calls for the other
            // force sets add no duplicates.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(24), Thickness = fillerData.dEndPlFlangeTopWeldSize });
            // Clear web depth minus two weld sizes, for example 400 - 2*15 - 2*20 - 2*5 = 320.
            double dLewpp = dSecBeamHeight - 2 * dSecBeamFlangeThick - 2 * dR3_1S - 2 * fillerData.dEndPlWebWeldSize;
            // Unlike the flange weld, this one is described with 2 as its first argument.
            weldInfo = new WeldInfo(2, fillerData.dEndPlWebWeldSize, dLewpp, dLewpp, dLewpp, new JointDesignUtils.Material[] { ((m_MainBeamData.H < m_SecBeamData.H) ? m_MainBeamData : m_SecBeamData).Material, m_PlateMaterial, m_HaunchMaterial });
            weldChecker = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_BeamWeb"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            Status |= weldChecker.CheckConditions();
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            Status |= weldChecker.CheckWeldFormula4(System.Math.Abs(m_dfV_proj[nTorsorsIndex]));
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(25), Thickness = fillerData.dEndPlWebWeldSize });
            }
            if (fillerData.nSide2 != 0)
            {
                HaunchData hd = new HaunchData();
                hd.dWeldLength_FlangePlate = new List<double>();
                hd.dWeldThickness_WebSecBeam = fillerData.dHaunchWebMemberWeldSize;
                hd.dWeldLength_WebSecBeam = m_dWeldLengthBeamWeb;
                // A double fillet or weld type code 1011 counts as two seams; any other type
                // counts as one.
                if ((int)eBevelFillet.kDoubleFillet == fillerData.nHaunchWebMemberWeldType || 1011 == fillerData.nHaunchWebMemberWeldType)
                {
                    hd.nNoSeams_WebSecBeam = 2;
                }
                else
                {
                    hd.nNoSeams_WebSecBeam = 1;
                }
                hd.dWeldThickness_WebPlate = fillerData.dHaunchWebEndPlWeldSize;
                // The flange plate thickness is measured along the slope by dividing by
                // cos(dBeta). For example, a height of 300, chamfers of 20 and 20, and a thickness
                // of 10 give 250 at dBeta = 0 and 240 at 60 degrees.
                hd.dWeldLength_WebPlate = fillerData.dHaunchHeight - fillerData.dHaunchChamfer2 - fillerData.dHaunchChamfer3 - fillerData.dFlangePlateThickness1 / System.Math.Cos(dBeta);
                if ((int)eBevelFillet.kDoubleFillet == fillerData.nHaunchWebEndPlWeldType || 1011 == fillerData.nHaunchWebEndPlWeldType)
                {
                    hd.nNoSeams_WebPlate = 2;
                }
                else
                {
                    hd.nNoSeams_WebPlate = 1;
                }
                hd.dWeldThickness_FlangePlate = fillerData.dHaunchFlangeBottomEndPlSize;
                double dWidthFlange = 0.0;
                // When the smaller of chamfers 1 and 3 exceeds the web plate thickness, two
                // full-width welds are listed; otherwise two outstands and one full width are
                // listed, for example width 200 and web 10 give 95, 95 and 200.
                if (2 == fillerData.nSide2)//lap joint
                {
                    dWidthFlange = fillerData.dFlangePlateWidth1;
                    if (System.Math.Min(fillerData.dHaunchChamfer1, fillerData.dHaunchChamfer3) > fillerData.dWebPlateThickness1)
                    {
                        hd.dWeldLength_FlangePlate.Add(dWidthFlange);
                        hd.dWeldLength_FlangePlate.Add(dWidthFlange);
                    }
                    else
                    {
                        hd.dWeldLength_FlangePlate.Add((dWidthFlange - fillerData.dWebPlateThickness1) / 2);
                        hd.dWeldLength_FlangePlate.Add((dWidthFlange - fillerData.dWebPlateThickness1) / 2);
                        hd.dWeldLength_FlangePlate.Add(dWidthFlange);
                    }
                }
                else //butt joint
                {
                    // The profile object of the second input beam is redefined with the haunch
                    // class and section so that its dimensions can be read.
                    IProfType secMemProfile = ((IBeam)m_joint.InputObjects[1]).getProfType();
                    secMemProfile.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                    dWidthFlange = secMemProfile.getGeometricalData(eProfCommonData.kWidth);
                    double dBoltedLength = secMemProfile.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
                    double dr2 = secMemProfile.getGeometricalData(eProfCommonData.kInnerRadius);
                    // dBoltedLength holds the web thickness here, so each outstand is (b - tw)/2 -
                    // r, for example (180 - 8.6)/2 - 15 = 70.7.
                    hd.dWeldLength_FlangePlate.Add((dWidthFlange - dBoltedLength) / 2 - dr2);
                    hd.dWeldLength_FlangePlate.Add((dWidthFlange - dBoltedLength) / 2 - dr2);
                    hd.dWeldLength_FlangePlate.Add(dWidthFlange);
                }
                if ((int)eBevelFillet.kDoubleFillet == fillerData.nHaunchFlangeBottomEndPlType || 1011 == fillerData.nHaunchFlangeBottomEndPlType)
                {
                    hd.nNoSeams_FlangePlate = 2;
                }
                else
                {
                    hd.nNoSeams_FlangePlate = 1;
                }
                // Only a lap joint gets a separate web-to-flange weld; for a butt joint these
                // HaunchData fields are left unset.
                if (2 == fillerData.nSide2)//lap joint
                {
                    hd.dWeldThickness_WebFlange = fillerData.dHaunchWebEndPlWeldSize;
                    hd.dWeldLength_WebFlange = m_dWeldLengthFlangeWeb;
                    if ((int)eBevelFillet.kDoubleFillet == fillerData.nHaunchWebEndPlWeldType || 1011 == fillerData.nHaunchWebEndPlWeldType)
                    {
                        hd.nNoSeams_WebFlange = 2;
                    }
                    else
                    {
                        hd.nNoSeams_WebFlange = 1;
                    }
                }
                hd.dFfHEd_sloped = dFfHEd_sloped;
                hd.dFfHEd = dFfHEd;
                hd.dFfBEd_sloped = dFfBEd_sloped;
                hd.dBeta = dBeta;
                // Haunch welds use the absolute values of the unprojected M, N and V, whereas the
                // flange and web checks above use the projected N and V.
                Status |= CheckHaunchWelds(System.Math.Abs(m_dfM[nTorsorsIndex]), System.Math.Abs(m_dfN[nTorsorsIndex]), System.Math.Abs(m_dfV[nTorsorsIndex]), false, Report, hd, nTorsorsIndex);
            }
            return Status;
        }
        /// <summary>
        /// Both angles are folded into [0, π/2], so the direction of either vector does not matter;
        /// for example 120 degrees becomes 60 degrees.
        /// </summary>
        private void getHaunchStrengthCheckData(JointFillerData fillerData, out double dAlpha, out double dBeta, IPoint3d pHaunchSart, IPoint3d pHaunchEnd)
        {
            dAlpha = 0;
            dBeta = 0;
            IBeam iMainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam iSecBeam = (IBeam)m_joint.InputObjects[1];
            IVector3d vDirNormalToPlate = (IVector3d)new Vector3dClass();
            vDirNormalToPlate.setFrom(this.m_PlateNormal);
            // dAlpha is the angle between the plate normal and the X axis of the first input
            // beam's middle coordinate system.
            dAlpha = vDirNormalToPlate.GetAngle(iMainBeam.PhysicalCSMid.XAxis);
            if (dAlpha > Math.PI / 2) //in [90,180] deg => in [0,90] deg
            {
                dAlpha = Math.PI - dAlpha;
            }
            // Haunch direction from end point to start point; the folding below makes the reversed
            // order give the same dBeta.
            IVector3d vHaunch = pHaunchSart.Subtract(pHaunchEnd);
            dBeta = vDirNormalToPlate.GetAngle(vHaunch);
            if (dBeta > Math.PI / 2) //in [90,180] deg => in [0,90] deg
            {
                dBeta = Math.PI - dBeta;
            }
            if (fillerData.nSide2 == 0)
            {
                dBeta = 0; //no haunch at all
            }
        }
    }
}
