/*
 * Fills a JointFillerData record from the parameters stored on the joint and prepares the joint's
 * design context. When a parameter is missing, the default is usually derived from the two input
 * profiles or taken from ASDefaultsProvider. setDefaultValues reads the design system, report
 * settings and load cases, projects each case's forces, and builds m_ProfilesData at the corner.
 * It also picks the plate, haunch and stiffener materials. readFillerData takes many defaults from
 * m_ProfilesData[0] and [1], so that array must already hold both profiles when it runs; in this
 * code, setDefaultValues is what creates it.
 */
using System;
using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using System.Linq;
using System.Xml.XPath;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using System.Windows.Forms;
using DSCROOTSCOMLib;
using System.Security.Principal;
using AxASTCONTROLSLib;
using System.Runtime.CompilerServices;

namespace EC3JointDesign
{
    /// <summary>
    /// Class for the Flange Haunch Joint design
    /// </summary>
    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        #region Data Reading & Writing


        /// <summary>
        /// read fillerdata from the script var
        /// </summary>
        /// <param name="fillerData"></param>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // The default is the first profile's flange thickness, rounded up with step 5 and
            // never below 15. If the rounded value is 10, Math.Max yields 15; if it is 20, the
            // default is 20.
            fillerData.dEndPlateThickness = Utils.getJointParameter(m_joint, "EndPlateThickness", Math.Max(Utils.roundValueUp(m_ProfilesData[0].tf, 5), 15));

            fillerData.dConstructionGap = Utils.getJointParameter(m_joint, "ConstructionGap", 0d);
            fillerData.nEndPlateLengthChoice = Utils.getJointParameter(m_joint, "EndPlateLengthChoice", 0);
            fillerData.dEndPlateLength = Utils.getJointParameter(m_joint, "EndPlateLength", 100d);
            fillerData.dEndPlateProjTop = Utils.getJointParameter(m_joint, "EndPlateProjTop", -5d);
            fillerData.dEndPlateProjBottom = Utils.getJointParameter(m_joint, "EndPlateProjBottom", 5d);
            fillerData.nEndPlateWidthChoice = Utils.getJointParameter(m_joint, "EndPlateWidthChoice", 1);
            fillerData.dEndPlateWidth = Utils.getJointParameter(m_joint, "EndPlateWidth", m_ProfilesData[0].W);
            fillerData.dEndPlateProjLeft = Utils.getJointParameter(m_joint, "EndPlateProjLeft", 5d);
            fillerData.dEndPlateProjRight = Utils.getJointParameter(m_joint, "EndPlateProjRight", 5d);
            // Length, width and the top and bottom projections are out arguments here. Whatever
            // calculateEndPlateDimensions assigns replaces the values read for those four fields
            // just above.
            calculateEndPlateDimensions(out fillerData.dEndPlateLength, out fillerData.dEndPlateWidth, out fillerData.dEndPlateProjTop, out fillerData.dEndPlateProjBottom);
            // The inner lookup runs first. A stored "BoltsDiameter" wins, then a stored
            // "BoltDiameter", and only if neither exists is the diameter 16.
            fillerData.dBoltsDiameter = Utils.getJointParameter(m_joint, "BoltsDiameter", Utils.getJointParameter(m_joint, "BoltDiameter", 16d));
            // Hole tolerance is never read from the joint. It always comes from defaults group
            // 401, so it cannot differ from joint to joint.
            fillerData.dHoleTolerance = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.sBoltsType = Utils.getJointParameter(m_joint, "BoltsType", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsGrade = Utils.getJointParameter(m_joint, "BoltsGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // The stored key is "BoltsSet" and the default key is "Garnitur", although the field
            // is sBoltsAssembly. Stored data is found only by these exact key strings.
            fillerData.sBoltsAssembly = Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nBoltsOnGaugeLine = Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
            fillerData.dBoltsHorDistance = Utils.getJointParameter(m_joint, "BoltsHorDistance", 60d);
            fillerData.nBoltsNumberPerSide = Utils.getJointParameter(m_joint, "BoltsNumberPerSide", 1);
            fillerData.dBoltsIntermDistance = Utils.getJointParameter(m_joint, "BoltsIntermDistance", 30d);
            fillerData.nBoltsDistanceToPreviousBolt = Utils.getJointParameter(m_joint, "BoltsDistanceToPreviousBolt", 1);

            // With the eOnGauge3 choice, the horizontal distance read above is overwritten by the
            // gauge-line distance of the first input beam.
            if (fillerData.nBoltsOnGaugeLine == (int)eBoltsOrLinesOnGaugeLineChoice.eOnGauge3)
                Utils.GetGaugeLinesDist((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], out fillerData.dBoltsHorDistance, false);

            // Despite the local's name, this is simply the height of the second profile. The
            // bolt-group and haunch defaults below are derived from it.
            double dHaunchFlangesGaugeLinesDistance = m_ProfilesData[1].H;
            double H = dHaunchFlangesGaugeLinesDistance, H0 = dHaunchFlangesGaugeLinesDistance;
            double tf = m_ProfilesData[1].tf;
            double tw = m_ProfilesData[1].tw;

            // H becomes a quarter of the second profile's height and H0 becomes half. A 400 height
            // gives 100 and 200 before rounding up with step 5.
            H *= 0.25;
            H0 *= .5;
            double H_ok = Utils.roundValueUp(H, 5);
            double H0_ok = Utils.roundValueUp(H0, 5);
            double tf_ok = Utils.roundValueUp(tf, 5);
            double tw_ok = Utils.roundValueUp(tw, 5);

            // Group 1 defaults to the quarter height for its distance and the half height for its
            // line spacing, with 2 lines. Group 2 uses the half height for both values.
            fillerData.dBoltsGroup1Distance = Utils.getJointParameter(m_joint, "BoltsGroup1Distance", H_ok);
            fillerData.dBoltsGroup1LinesDist = Utils.getJointParameter(m_joint, "BoltsGroup1LinesDist", H0_ok);
            fillerData.nBoltsGroup1LinesNumber = Utils.getJointParameter(m_joint, "BoltsGroup1LinesNumber", 2);
            fillerData.dBoltsGroup2Distance = Utils.getJointParameter(m_joint, "BoltsGroup2Distance", H0_ok);
            fillerData.dBoltsGroup2LinesDist = Utils.getJointParameter(m_joint, "BoltsGroup2LinesDist", H0_ok);
            fillerData.nBoltsGroup2LinesNumber = Utils.getJointParameter(m_joint, "BoltsGroup2LinesNumber", 2);
            fillerData.dBoltsGroup3Distance = Utils.getJointParameter(m_joint, "BoltsGroup3Distance", 50d);
            fillerData.dBoltsGroup3LinesDist = Utils.getJointParameter(m_joint, "BoltsGroup3LinesDist", 100d);
            // Groups 3 and 4 default to zero lines, so their distance and spacing defaults of 50
            // and 100 matter only once a line count is stored.
            fillerData.nBoltsGroup3LinesNumber = Utils.getJointParameter(m_joint, "BoltsGroup3LinesNumber", 0);
            fillerData.dBoltsGroup4Distance = Utils.getJointParameter(m_joint, "BoltsGroup4Distance", 50d);
            fillerData.dBoltsGroup4LinesDist = Utils.getJointParameter(m_joint, "BoltsGroup4LinesDist", 100d);
            fillerData.nBoltsGroup4LinesNumber = Utils.getJointParameter(m_joint, "BoltsGroup4LinesNumber", 0);
            fillerData.nBoltsGroup1Reinforcement = Utils.getJointParameter(m_joint, "BoltsGroup1Reinforcement", 0);
            fillerData.nBoltsGroup2Reinforcement = Utils.getJointParameter(m_joint, "BoltsGroup2Reinforcement", 0);
            fillerData.nBoltsGroup3Reinforcement = Utils.getJointParameter(m_joint, "BoltsGroup3Reinforcement", 0);
            fillerData.nBoltsGroup4Reinforcement = Utils.getJointParameter(m_joint, "BoltsGroup4Reinforcement", 0);
            fillerData.dBoltsReinforcementPlateThickness = Utils.getJointParameter(m_joint, "BoltsReinforcementPlateThickness", 5d);
            fillerData.nHaunchType = Utils.getJointParameter(m_joint, "HaunchType", 1);
            fillerData.nHaunchPosition = Utils.getJointParameter(m_joint, "HaunchPosition", 0);
            fillerData.nHaunchLengthSettings = Utils.getJointParameter(m_joint, "HaunchLengthSettings", 0);
            fillerData.nHaunchHeightSettings = Utils.getJointParameter(m_joint, "HaunchHeightSettings", (int)eHaunchHeightSettings.eHaunchHMax2);
            // Both haunch defaults are multiples of the rounded half height. With H0_ok = 200, the
            // length defaults to 1200 and the height to 400.
            fillerData.dHaunchLength = Utils.getJointParameter(m_joint, "HaunchLength", H0_ok * 6);
            fillerData.dHaunchHeight = Utils.getJointParameter(m_joint, "HaunchHeight", H0_ok * 2);
            fillerData.sHaunchClass = Utils.getJointParameter(m_joint, "HaunchClass", "HEA nach DIN");
            fillerData.sHaunchSection = Utils.getJointParameter(m_joint, "HaunchSection", "HEA100");
            double w_ok, f_ok, H_w_ok;
            // w_ok and f_ok start from the already rounded web and flange thicknesses of the
            // second profile and are passed through roundValueUp again below.
            w_ok = tw_ok;
            f_ok = tf_ok;
            H_w_ok = m_ProfilesData[1].W;

            w_ok = Utils.roundValueUp(w_ok, 5);
            f_ok = Utils.roundValueUp(f_ok, 5);
            // The flange plate width default uses the second profile's width, rounded down with
            // step 10 rather than up.
            H_w_ok = Utils.roundValueDown(H_w_ok, 10);

            fillerData.dHaunchWebPlateThickness = Utils.getJointParameter(m_joint, "HaunchWebPlateThickness", w_ok);
            fillerData.dHaunchFlangePlateThickness = Utils.getJointParameter(m_joint, "HaunchFlangePlateThickness", f_ok);
            fillerData.dHaunchFlangePlateWidth = Utils.getJointParameter(m_joint, "HaunchFlangePlateWidth", H_w_ok);


            // This one default chamfer from group 0 is shared by chamfers 1 to 3, the Morris
            // chamfer and the column stiffener chamfer size.
            double defChamfer = (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerChamferValueI");

            fillerData.dChamfer1 = Utils.getJointParameter(m_joint, "Chamfer1", defChamfer); //stiff 1 chamfer
            fillerData.dChamfer2 = Utils.getJointParameter(m_joint, "Chamfer2", defChamfer);
            fillerData.dChamfer3 = Utils.getJointParameter(m_joint, "Chamfer3", defChamfer);
            fillerData.nAdditionalPlateUnderHaunch = Utils.getJointParameter(m_joint, "AdditionalPlateUnderHaunch", (int)eKindaAdditionalPlateUnderFlanges.eSelectionNo);
            // The additional plate defaults to the rounded flange thickness. The cap plate below
            // uses the same rounded value, tf_ok.
            fillerData.dAdditionalPlateThickness = Utils.getJointParameter(m_joint, "AdditionalPlateThickness", f_ok);
            fillerData.nCapPlateType = Utils.getJointParameter(m_joint, "CapPlateType", (int)eCapPlateType.eCapPlateBoth);
            fillerData.nCapPlateHorizontal = Utils.getJointParameter(m_joint, "CapPlateHorizontal", (int)eCapPlateOrientationHor.eCapPlateLeft);
            fillerData.dCapPlateThickness = Utils.getJointParameter(m_joint, "CapPlateThickness", tf_ok);
            fillerData.nContinuousColumn = Utils.getJointParameter(m_joint, "ContinuousColumn", (int)eContinuousColumn.eSelectionNo);
            fillerData.dColumnExtension = Utils.getJointParameter(m_joint, "ColumnExtension", 0d);
            fillerData.nOutsideStiffener_Rafter = Utils.getJointParameter(m_joint, "OutsideStiffOnRafter", (int)eOutsideStiff.eOutsideStiffLeft);
            fillerData.nColumnStiffeningType = Utils.getJointParameter(m_joint, "ColumnStiffeningType", (int)eStiffeningType.eSelectionAuto2);
            fillerData.nColumnStiff1Type = Utils.getJointParameter(m_joint, "ColumnStiff1Type", (int)eS1TypeSelection.eS1Undefined);
            fillerData.nColumnStiff2Type = Utils.getJointParameter(m_joint, "ColumnStiff2Type", (int)eS2TypeSelection.eS2Undefined);
            fillerData.nColumnStiff3Type = Utils.getJointParameter(m_joint, "ColumnStiff3Type", (int)eS3TypeSelection.eS3Undefined);
            // The fourth stiffener's type, thickness, length and slope are stored under
            // "RafterStiff4..." keys, while the fields are named ColumnStiff4.
            fillerData.nColumnStiff4Type = Utils.getJointParameter(m_joint, "RafterStiff4Type", (int)eS4TypeSelection.eS4Undefined);
            // All four stiffener thicknesses default to the second profile's web thickness after
            // rounding.
            fillerData.dColumnStiff1Thickness = Utils.getJointParameter(m_joint, "ColumnStiff1Thickness", w_ok);
            fillerData.dColumnStiff2Thickness = Utils.getJointParameter(m_joint, "ColumnStiff2Thickness", w_ok);
            fillerData.dColumnStiff3Thickness = Utils.getJointParameter(m_joint, "ColumnStiff3Thickness", w_ok);
            fillerData.dColumnStiff4Thickness = Utils.getJointParameter(m_joint, "RafterStiff4Thickness", w_ok);
            fillerData.nJustification1 = Utils.getJointParameter(m_joint, "Justification1", (int)eJustification.eJustificationCenter);
            fillerData.nJustification2 = Utils.getJointParameter(m_joint, "Justification2", (int)eJustification.eJustificationCenter);
            fillerData.nJustification3 = Utils.getJointParameter(m_joint, "Justification3", (int)eJustification.eJustificationCenter);
            fillerData.nJustification4 = Utils.getJointParameter(m_joint, "Justification4", (int)eJustification.eJustificationCenter);
            fillerData.dColumnStiff1Length = Utils.getJointParameter(m_joint, "ColumnStiff1Length", 50d);
            fillerData.dColumnStiff2Length = Utils.getJointParameter(m_joint, "ColumnStiff2Length", 50d);
            fillerData.dColumnStiff3Length = Utils.getJointParameter(m_joint, "ColumnStiff3Length", 50d);
            fillerData.dColumnStiff4Length = Utils.getJointParameter(m_joint, "RafterStiff4Length", 50d);
            fillerData.nColumnStiff1Sloped = Utils.getJointParameter(m_joint, "ColumnStiff1Sloped", (int)eStiffSlopeTypes.eNotSloped);
            fillerData.nColumnStiff2Sloped = Utils.getJointParameter(m_joint, "ColumnStiff2Sloped", (int)eStiffSlopeTypes.eNotSloped);
            fillerData.nColumnStiff3Sloped = Utils.getJointParameter(m_joint, "ColumnStiff3Sloped", (int)eStiffSlopeTypes.eNotSloped);
            fillerData.nColumnStiff4Sloped = Utils.getJointParameter(m_joint, "RafterStiff4Sloped", (int)eStiffSlopeTypes.eNotSloped);
            // D_ok, the plate thickness from defaults group 300, is the default for the S2, web
            // doubler and sloped stiffener thicknesses.
            double D_ok = (double)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness");
            int BuildSlopedStiffener = 0;
            fillerData.nS2Present = Utils.getJointParameter(m_joint, "S2Present", BuildSlopedStiffener);
            int s2From1 = 1, s2From2 = 2, RafterPosNum = 0;
            // RafterPosNum is fixed at 0, so the condition is false and the side defaults to
            // s2From2, that is 2. S2Present likewise defaults to 0 through BuildSlopedStiffener.
            fillerData.nS2Side = Utils.getJointParameter(m_joint, "S2Side", RafterPosNum == 1 ? s2From1 : s2From2);
            fillerData.dS2TopDistance = Utils.getJointParameter(m_joint, "S2TopDistance", 50d);
            fillerData.dS2Thickness = Utils.getJointParameter(m_joint, "S2Thickness", D_ok);
            fillerData.dS2RafterLength = Utils.getJointParameter(m_joint, "S2RafterLength", 75d);

            fillerData.nMorrisStartFrom = Utils.getJointParameter(m_joint, "MorrisStartFrom", (int)eMSFChoice.eFromBolt);
            // The clearance defaults to the first profile's height rounded down with step 5.
            fillerData.dMorrisClearance = Utils.getJointParameter(m_joint, "MorrisClearance", Utils.roundValueDown(m_ProfilesData[0].H, 5));
            // The width default is half of the first profile's width minus its flange thickness. W
            // = 300 and tf = 20 give 140 before rounding down with step 5.
            fillerData.dMorrisWidth = Utils.getJointParameter(m_joint, "MorrisWidth", Utils.roundValueDown((m_ProfilesData[0].W - m_ProfilesData[0].tf) / 2.0, 5));
            fillerData.dMorrisChamfer = Utils.getJointParameter(m_joint, "MorrisChamfer", defChamfer);
            fillerData.nCreateRib = Utils.getJointParameter(m_joint, "CreateRib", (int)eCreateRib.eNotCreate);
            fillerData.nRibStartFrom = Utils.getJointParameter(m_joint, "RibStartFrom", (int)eMSFChoice.eFromBolt);
            fillerData.nRibNumber = Utils.getJointParameter(m_joint, "RibNumber", (int)eRibNumber.eThree);
            fillerData.dMorrisThickness = Utils.getJointParameter(m_joint, "MorrisThickness", w_ok);
            fillerData.dRibThickness = Utils.getJointParameter(m_joint, "RibThickness", w_ok);
            fillerData.nWebDoublerSide = Utils.getJointParameter(m_joint, "WebDoublerSide", 3);
            fillerData.nWebDoublerWidthSetting = Utils.getJointParameter(m_joint, "WebDoublerWidthSetting", (int)eWebDoublerWidthSetting.eWebDoublerFlanginsFlanginsHD);
            fillerData.dWebDoublerWidth = Utils.getJointParameter(m_joint, "WebDoublerWidth", 150d);
            fillerData.nWebDoublerHeightSetting = Utils.getJointParameter(m_joint, "WebDoublerHeightSetting", (int)eWebDoublerHeightSetting.eWebDoublerfromPath);
            fillerData.dWebDoublerHeight = Utils.getJointParameter(m_joint, "WebDoublerHeight", 100d);
            fillerData.dWebDoublerThickness = Utils.getJointParameter(m_joint, "WebDoublerThickness", D_ok);
            fillerData.nSlopedStiffDirection = Utils.getJointParameter(m_joint, "SlopedStiffDirection", (int)eSlopedStiffDirection.eInside);
            fillerData.dSlopedStiffThickness = Utils.getJointParameter(m_joint, "SlopedStiffThickness", D_ok);
            fillerData.nSlopedStiffLengthType = Utils.getJointParameter(m_joint, "SlopedStiffLengthType", (int)SlopedStiffLengthType.eSlopeLineLength);
            fillerData.dSlopedStiffLengthValue = Utils.getJointParameter(m_joint, "SlopedStiffLengthValue", 100d);
            fillerData.nSlopedStiffCornerFinishType = Utils.getJointParameter(m_joint, "SlopedStiffCornerFinishType", (int)eCornerFinishType.eChamfer); //3
            fillerData.dSlopedStiffCornerFinishSize = Utils.getJointParameter(m_joint, "SlopedStiffCornerFinishSize", 20d);
            // The stored keys "S2CornerFinish" and "S2CornerFinishSizeAtColumn" feed the column
            // stiffener chamfer fields.
            fillerData.nColumnStiffChamferType = Utils.getJointParameter(m_joint, "S2CornerFinish", (int)eColumnStiffCornerFinishType.eChamfer);
            fillerData.dColumnStiffChamferSize = Utils.getJointParameter(m_joint, "S2CornerFinishSizeAtColumn", defChamfer);

            // One weld thickness from defaults group 800 is the default for all eight weld sizes
            // that follow.
            double weld_ok = (double)ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.dWeldStiffFlange = Utils.getJointParameter(m_joint, "WeldStiffFlange", weld_ok);
            fillerData.dWeldStiffWeb = Utils.getJointParameter(m_joint, "WeldStiffWeb", weld_ok);
            fillerData.dWeldCapPlateFlange = Utils.getJointParameter(m_joint, "WeldCapPlateFlange", weld_ok);
            fillerData.dWeldRafterFlange = Utils.getJointParameter(m_joint, "WeldRafterFlange", weld_ok);
            fillerData.dWeldRafterWeb = Utils.getJointParameter(m_joint, "WeldRafterWeb", weld_ok);
            fillerData.dWeldHaunchWeb = Utils.getJointParameter(m_joint, "WeldHaunchWeb", weld_ok);
            fillerData.dWeldHaunchFlange = Utils.getJointParameter(m_joint, "WeldHaunchFlange", weld_ok);
            fillerData.dWeldHaunchRafter = Utils.getJointParameter(m_joint, "WeldHaunchRafter", weld_ok);
        }

        /// <summary>
        /// Set the joint default values
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // The out flag starts true and is cleared only for the single "SimpleMax" case below.
            bShowLoadCaseName = true;

            // The design system is reset first, so if getDesignSystem leaves it untouched,
            // NoDesignSystem remains.
            m_DesignSystem = DesignSystem.NoDesignSystem;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each setting is read as a module-specific integer on the joint, with the given
            // default, and cast to its enum. The "ReportFormat" key feeds m_DetailedReportFormat
            // and the "Exposed" key feeds m_Steel.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);

            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            //loads - obtain M, N, V
            Utils.computeTheEfforts(m_joint, ((IStressModuleJoint)m_joint).GetJointNSAModuleLoadingCases(this), ((IStressModuleJoint)m_joint).UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];
            // If the only case is named "SimpleMax...", the caller is told not to show a load case
            // name.
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            // For each case, N and V are combined between the two input beams. Only the projected
            // N and V are kept in the fields; the other outputs are locals that go out of scope.
            for (int icn = 0; icn < m_sCaseName.Length; icn++)
            {
                Utils.getCombinedForcesDataAtMain((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], (IBeam)((IStressModuleJoint)m_joint).InputObjects[1],
                       null, m_dfN[icn], m_dfV[icn], 0, 0,
                       out m_dfN_proj[icn], out m_dfV_proj[icn],
                       out double N1, out double Ys1, out double Zs1, out double mz1);
            }

            //geometry issues (wo the parameters)

            Utils.getIntersectionPoint(((IStressModuleJoint)m_joint).InputObjects, out IPoint3d pCornerPoint, null);
            // The array is rebuilt on every call, which replaces any earlier profile data. Index 0
            // must be filled before index 1, because the end plate default for index 1 reads
            // m_ProfilesData[0].tf.
            m_ProfilesData = new ProfileData[2];
            for (int i = 0; i < 2; i++)
            {
                // The first beam's profile data is taken directly at the corner point where the
                // input objects intersect.
                if (i == 0)
                    m_ProfilesData[i] = new ProfileData((IBeam)((IStressModuleJoint)m_joint).InputObjects[i], pCornerPoint);
                else
                {
                    ICS3d TempCS = default(ICS3d);
                    eBeamEnd TempBeamEnd = default(eBeamEnd);
                    ((IBeam)((IStressModuleJoint)m_joint).InputObjects[i]).getCutOuterCS(true, (IBeam)((IStressModuleJoint)m_joint).InputObjects[0], -1, ref TempCS, ref TempBeamEnd, true);
                    ILine3d TempLine = new DSCGEOMCOMLib.Line3dClass() { };
                    TempLine.CreateFromVectorAndPoint(TempCS.Origin, TempCS.ZAxis);
                    // The line is intersected with the first beam's detailed physical body, and
                    // the hits are sorted along the cut's Z axis.
                    IPoint3dArray pInterSectPoints = ((IBeam)((IStressModuleJoint)m_joint).InputObjects[0]).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(TempLine);
                    Utils.SortPoints(ref pInterSectPoints, TempCS.ZAxis);

                    IPoint3d FinalPoint = new DSCGEOMCOMLib.Point3dClass { };
                    FinalPoint.setFrom(TempCS.Origin);
                    // The last sorted hit is used when one exists. With no hits, the point stays
                    // at the cut origin.
                    if (pInterSectPoints.Count != 0)
                        FinalPoint.setFrom(pInterSectPoints[pInterSectPoints.Count - 1]);
                    // fillerData has not been read at this stage, so the end plate thickness is
                    // looked up again with the same default rule as in readFillerData.
                    double l_dEndPlateThickness = Utils.getJointParameter(m_joint, "EndPlateThickness", Math.Max(Utils.roundValueUp(m_ProfilesData[0].tf, 5), 15));


                    // The point is moved back along the Z axis by the end plate thickness. The
                    // second beam's profile data is then measured at that shifted point.
                    Utils.movePoint(FinalPoint, TempCS.ZAxis, -l_dEndPlateThickness, out FinalPoint);

                    m_ProfilesData[i] = new ProfileData((IBeam)((IStressModuleJoint)m_joint).InputObjects[i], FinalPoint);

                    IPlane plane = new DSCGEOMCOMLib.planeClass { };
                    // A plane through the shifted point, normal to the cut's Z axis, is passed to
                    // getSecBeamHeightAtShortening.
                    plane.CreateFromPointAndNormal(FinalPoint, TempCS.ZAxis);
                    getSecBeamHeightAtShortening(plane);
                }
            }
            // Stiffener and plate materials start from the group 300 default material. The haunch
            // material starts from the second profile's material.
            string defaultMaterialName = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(300, "Material").ToString();
            m_HaunchMaterial = m_ProfilesData[1].Material;
            m_StiffenerMaterial = new Material(defaultMaterialName);
            m_PlateMaterial = new Material(defaultMaterialName);
            // When checking, materials of already created objects override these defaults by
            // role-name prefix. Names that match no prefix are ignored, and if several objects
            // share a prefix, the last one in CreatedObjects wins.
            if (bUsedForChecking)
            {
                string EndPlateMaterialName = defaultMaterialName, HaunchMaterialName = defaultMaterialName, StiffenerMaterialName = defaultMaterialName;
                for (int i = 0; i < ((IStressModuleJoint)m_joint).CreatedObjects.Count; i++)
                {
                    String ObjectName = ((IRole)((IStressModuleJoint)m_joint).CreatedObjects[i].RoleObject).Name;
                    if (ObjectName.StartsWith("Endplate"))
                    {
                        EndPlateMaterialName = ((IEqualPartObject)(((IStressModuleJoint)m_joint).CreatedObjects[i])).Material;
                        m_PlateMaterial = new Material(EndPlateMaterialName);
                    }
                    else if (ObjectName.StartsWith("Haunch"))
                    {
                        HaunchMaterialName = ((IEqualPartObject)(((IStressModuleJoint)m_joint).CreatedObjects[i])).Material;
                        m_HaunchMaterial = new Material(HaunchMaterialName);
                    }
                    else if (ObjectName.StartsWith("Stiffener"))
                    {
                        StiffenerMaterialName = ((IEqualPartObject)(((IStressModuleJoint)m_joint).CreatedObjects[i])).Material;
                        m_StiffenerMaterial = new Material(StiffenerMaterialName);
                    }
                }
            }
        }


        #endregion
        #region Interfaces

        /// <summary>
        /// Returns m_UnitFormattableString as it is.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        #endregion
    }
}
