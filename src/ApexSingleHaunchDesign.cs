/*
 * A design-check module, exposed to COM, for an apex joint with a single haunch. The host hands it
 * a joint through the module interface, asks which processing modes it supports and which dialog
 * pages to embed, and then calls CheckJoint. CheckJoint reads the joint's parameters into a
 * JointFillerData and derives plate and haunch geometry. For each load case it checks the bolts,
 * plate, haunch and rafter, welds and rotational stiffness, combining their statuses. It then
 * writes a conclusion report and a detailed report. Load-case arrays, accumulated weld and diagram
 * lists, geometry offsets and the report formats are kept in fields shared between these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using CS3dClass = DSCGEOMCOMLib.CS3dClass;
using IAstObjectsArr = AstSTEELAUTOMATIONLib.IAstObjectsArr;
using AstDocReport;

namespace EC3JointDesign
{
    [Guid("84F06142-EE1A-4EF5-BC21-57BAE627CF86")]
    [ComVisible(true)]
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
    {
        #region Interface methods

        /// <summary>
        /// Sets the default design options and gives every reference field a value. The per-case
        /// force and name arrays start with one element, and the result lists start empty.
        /// m_JointCS starts as a new coordinate-system object, so none of these fields is null
        /// before Joint is assigned.
        /// </summary>
        public ApexSingleHaunchDesign()
        {
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;
            m_sCaseName = new string[1];
            m_dfV = new double[1];
            m_dfN = new double[1];
            m_dfM = new double[1];
            m_dfN_proj = new double[1];
            m_dfV_proj = new double[1];
            m_dHaunchHeight = 0;
            m_dHaunchLength = 0;
            m_dHaunchFlange = 0;
            m_dAlphaAngle = 0;
            m_dSupplimentaryBendingMoment = 0;
            m_WeldsThickness = new List<WeldInfo>();
            m_ConclusionDiagramValues = new List<List<double>>();
            m_bFlangeHaunchMissing = false;
            // The COM coclass is created directly and used only through its ICS3d interface.
            m_JointCS = (ICS3d)new CS3dClass();
        }

        /// <summary>
        /// The finalizer does nothing, so the dialog pages are disposed only through FreeUserPages
        /// and FreeUserTorsorsPage.
        /// </summary>
        ~ApexSingleHaunchDesign()
        {
        }

        /// <summary>
        /// The host-supplied joint. Apart from InitializeDesignModuleData, every method that uses
        /// it dereferences it without a null check, so it must be set before pages are requested or
        /// CheckJoint runs.
        /// </summary>
        public StressModuleJoint Joint
        {
            get => m_joint;
            set => m_joint = value;
        }

        public string ModuleName => "EC3 Design";

        /// <summary>
        /// Reading Standard always returns the same fixed text, and assigning to it is ignored.
        /// </summary>
        public string Standard
        {
            get => "Standard";
            set
            {
            }
        }

        /// <summary>
        /// DesignEngineAvailable always reports true. The import, export and presize entry points
        /// below only return kJointStatusNONE, matching the modes switched off in
        /// GetProcessingModes.
        /// </summary>
        public bool DesignEngineAvailable() =>
            true;

        public eJointStatus ExportJoint() =>
            eJointStatus.kJointStatusNONE;

        /// <summary>
        /// This does nothing until a joint has been assigned; after that it delegates all module
        /// data setup to the shared utility for this joint and module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint is null)
                return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }
        /// <summary>
        /// Disposes the torsors page and the settings page created by GetUserPages and
        /// GetUserSettingsPages. Nulling each field after disposal makes a second call harmless.
        /// The simple torsors page is released separately by FreeUserTorsorsPage.
        /// </summary>
        public void FreeUserPages()
        {
            if (m_pTorsorsPage != null)
            {
                m_pTorsorsPage.Dispose();
                m_pTorsorsPage = null;
            }

            if (m_SettingsPage != null)
            {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }
        }

        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Always reports the fixed feature name and returns true.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// Import and export are switched off, so both names are empty.
        /// </summary>
        public string GetExportName() =>
            "";

        public string GetImportName() =>
            "";

        /// <summary>
        /// With the quick flag set, this returns the module's base output name with .txt. Otherwise
        /// it reads the stored ReportFormat value, seeded from the defaults when absent. A value of
        /// 0 selects RTF and any other value selects HTML; for example, 1 gives the .html name. It
        /// also stores the choice in m_DetailedReportFormat, which CheckJoint later reads to pick
        /// the detailed report writer.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return $"{m_joint.GetModuleOutputFileName(this)}.txt";

            var nFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"))!;

            if (nFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                return $"{m_joint.GetModuleOutputFileName(this)}.rtf";
            }

            m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
            return $"{m_joint.GetModuleOutputFileName(this)}.html";
        }

        /// <summary>
        /// Only checking and load-case use are offered. This matches CheckJoint being the only
        /// entry point that does real work.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
            out bool bImportAvailable, out bool bExportAvailable,
            out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Builds a new torsors dialog bound to this module and wraps it in a rule page created by
        /// the joint. Reading Handle makes WinForms create the window, and the host embeds the
        /// window by that handle value.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);
            var pPage = m_joint.CreateRulePage();
            pPage.title = 88136;
            pPage.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(pPage);
        }

        /// <summary>
        /// Same pattern as GetUserPages for the settings dialog. The sheet prompt and the page
        /// title are given the same number.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            var pPage = m_joint.CreateRulePage();
            pPage.title = 88140;
            pPage.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(pPage);
        }

        /// <summary>
        /// Unlike the other page methods, this fills a page supplied by the host instead of
        /// creating one and adding it to an array.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint() =>
            eJointStatus.kJointStatusNONE;

        public eJointStatus PresizeJoint() =>
            eJointStatus.kJointStatusNONE;

        public eJointStatus CheckJoint()
        {
            // The accumulated weld and diagram lists are emptied first, so a repeated check does
            // not report entries from an earlier run twice.
            m_WeldsThickness.Clear();
            m_ConclusionDiagramValues.Clear();
            var eResult = eJointStatus.kJointStatusNONE;
            // A joint without exactly two input objects returns kJointStatusNONE before any report
            // is built or written.
            if (m_joint.InputObjects.Count != 2)
                return eResult;
            // The status starts as OK, and each check's status is OR-ed into it. A bit set by any
            // check in any load case therefore stays set in the final result.
            eResult = eJointStatus.kJointStatusOK;

            var sReport = new JointDesignReport(new UnitsManager(m_joint.Units))
            {
                Name = Prompts.Instance["ApexSingleHaunch_ReportTitle"]
            };
            setDefaultValues(true, out _);
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            sReport.SubTitle = Prompts.Instance["Standard"];

            sReport.AddDescription(Prompts.Instance["ApexSingleHaunch_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // Two property strings read from the control database by key are passed as the gusset
            // parameters when the connected elements are listed.
            var gussetParameters = new List<string>
            {
                AstCrtlDb.Instance.readUPS_PRP(130001),
                AstCrtlDb.Instance.readUPS_PRP(96842)
            };

            UtilsBase.addConnectedElements(sReport, m_joint, m_UnitFormattableString, gussetParameters);
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(sReport, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            // If the input forces fail validation, the method returns kJointStatusNONE without
            // generating any report file.
            if (!UtilsBase.checkInputForces(sReport, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.kJointStatusNONE;

            UtilsBase.addJointDescription(sReport, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(sReport, m_joint, this, m_DetailedReportFormat, "EC3ApexSingleHaunch_NSAModule");

            // readFillerData uses m_MainBeamData.W as the default end-plate width, so the profile
            // data must be available before this point.
            var fillerData = new JointFillerData();
            readFillerData(ref fillerData);

            getBoltPattern(fillerData, out var boltPattern);

            // The plate origin points computed here also provide the distance passed to the
            // supplementary bending moment for every load case.
            GetPlateDirections(fillerData, out var plateDir, out var plateOffsetDir, out var plateNormal, out var plateOriginOffsetPoint, out var plateOriginBeamPoint, out var platePlane);

            IPoint3d haunchOriginOffsetPoint, haunchOriginBeamPoint;
            double haunchProfileLe = 0;
            double haunchProfileTw = 0;
            // nSide2 selects how the haunch geometry is derived: 1 uses the haunch-direction path,
            // and 2 uses the plate-based path. Any other value skips both, leaving haunchProfileLe
            // and haunchProfileTw at 0 for the haunch and weld checks.
            if (fillerData.nSide2 == 1)
            {
                getHaunchDirections(fillerData, plateDir, plateOffsetDir, plateNormal,
                    plateOriginOffsetPoint, plateOriginBeamPoint, platePlane, out haunchOriginOffsetPoint,
                    out haunchOriginBeamPoint);
                getHaunchStrengthCheckData(fillerData, out haunchProfileLe, out haunchProfileTw,
                    haunchOriginOffsetPoint, haunchOriginBeamPoint);
                computeHaunchDimensions4Check(fillerData, haunchOriginOffsetPoint, haunchOriginBeamPoint);
            }
            else if (fillerData.nSide2 == 2)
            {
                getHaunchDirectionsForPlate(fillerData, plateOriginOffsetPoint, plateOriginBeamPoint,
                    plateDir, plateOffsetDir, platePlane, out haunchOriginOffsetPoint,
                    out haunchOriginBeamPoint);
                getHaunchStrengthCheckData(fillerData, out haunchProfileLe, out haunchProfileTw,
                    haunchOriginOffsetPoint, haunchOriginBeamPoint);
                computeHaunchDimensions4Check(fillerData, haunchOriginOffsetPoint, haunchOriginBeamPoint);
            }

            // The top and bottom vertical offsets are stored in fields once per check, before the
            // load-case loop.
            m_dTopSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, true, false);
            m_dBottomSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, false, false);

            // For the plate-based haunch, a flange plate width or thickness equal to zero marks
            // the haunch flange as missing.
            if (fillerData.nSide2 == 2)
            {
                if (Utils.Equals(fillerData.dFlangePlateWidth1, 0) || Utils.Equals(fillerData.dFlangePlateThickness1, 0))
                    m_bFlangeHaunchMissing = true;
            }

            // One pass per load case. iIndexCase indexes m_sCaseName and the per-case force
            // arrays, and stiffener lines are recomputed each pass because their computation takes
            // the case index.
            for (int iIndexCase = 0; iIndexCase < m_sCaseName.Length; iIndexCase++)
            {
                getStiffenerIndexes(fillerData, boltPattern, out var stiffenerLines, out var stiffenerLines_plz5, out var stiffenerLines_plz6, out var dfXDisplacements, out var nAllAroundIndex, iIndexCase);

                sReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[iIndexCase]));
                // The distance between the two plate origin points is passed in as a length for
                // this case's supplementary moment.
                AddSupplimentaryBendingMoment(fillerData, boltPattern, plateOriginOffsetPoint.DistanceTo(plateOriginBeamPoint), iIndexCase);
                // A fresh stiffener-check object per case keeps values from one case out of the
                // next. It is filled here and then read by the bolt, haunch and stiffness checks.
                StiffenersStrengthCheck sSSCheck = new StiffenersStrengthCheck();
                setValuesForStiffenersStrengthCheck(sReport, boltPattern, ref sSSCheck, iIndexCase, fillerData);

                double[] rgBoltsElongation, rgBoltsTension, rgBoltsShear, rgZCoordinates;

                double dResistantOutputBolts, dAppliedTension, dAppliedCompression;

                // The bolt check returns per-bolt elongation, tension, shear and z coordinates
                // plus resistance and applied forces. checkRotationalStiffness consumes these
                // outputs, so it must run after this check.
                eResult |= CheckBolts(sReport, boltPattern, fillerData, sSSCheck, stiffenerLines, stiffenerLines_plz5,
                    stiffenerLines_plz6, dfXDisplacements, out rgBoltsElongation, out rgBoltsTension, out rgBoltsShear, out dResistantOutputBolts, out dAppliedTension, out dAppliedCompression, out rgZCoordinates, iIndexCase);

                eResult |= checkPlate(sReport, boltPattern, fillerData, iIndexCase);

                // The three results produced here are inputs to checkWelds, which is why the weld
                // check follows this one.
                eResult |= checkHaunchAndRafter(sReport, fillerData, sSSCheck,
                    out double dOtherBeamResult,
                    out double dWebResult,
                    out double dFlangeResult,
                    haunchProfileLe, haunchProfileTw, iIndexCase);

                eResult |= checkWelds(sReport, fillerData, boltPattern, dOtherBeamResult, dWebResult,
                    dFlangeResult, haunchProfileTw, iIndexCase);

                eResult |= checkRotationalStiffness(sReport, boltPattern, fillerData, sSSCheck, rgBoltsElongation,
                    rgBoltsTension, rgBoltsShear, dResistantOutputBolts, dAppliedTension, dAppliedCompression,
                    rgZCoordinates, iIndexCase);
            }

            // This runs once, after all load cases, using the report built across them.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, sReport);

            EC3Utils.addWeldsThickness(sReport, m_UnitFormattableString, m_WeldsThickness);

            var boltProperties = GetBoltProperties(fillerData);
            EC3Utils.addBoltProperties(sReport, m_UnitFormattableString, boltProperties, false);

            UtilsBase.addConclusion(sReport, eResult);

            // The conclusion diagram is drawn from the per-case moments, the values collected
            // during the checks, and the case names.
            EC3Utils.addConclusionDiagram(this, sReport, m_UnitFormattableString.UnitsManager, m_dfM,
                m_ConclusionDiagramValues, m_sCaseName);

            sReport.SetSupportMathMl(true);
            sReport.SetSupportGreekLetters(true);
            sReport.SetDisplayFormula(m_DisplayOptions);

            // Both branches write the same .txt file name; only the kind of text report differs.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
                sReport.GenerateConclusionReport($"{m_joint.GetModuleOutputFileName(this)}.txt");
            else
                sReport.GenerateShortReport($"{m_joint.GetModuleOutputFileName(this)}.txt");

            // The detailed format may have been changed by GetLastReportFilename. RTF and HTML
            // share the same base output name and differ only in extension.
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
                sReport.GenerateDetailedRTFReport($"{m_joint.GetModuleOutputFileName(this)}.rtf");
            else
                sReport.GenerateDetailedReport($"{m_joint.GetModuleOutputFileName(this)}.html");

            return eResult;
        }

        #endregion Interface methods

        #region New and hide methods

        public int RecalculateSimpleMaxTorsor
        {
            get => m_nRecalculateSimpleMaxTorsor;
            set => m_nRecalculateSimpleMaxTorsor = value;
        }
        #endregion New and hide methods

        #region Private methods

        /// <summary>
        /// Each value is looked up on the joint by parameter name, and the given default is used
        /// when it is absent. The casts unbox the result, so a stored value must have exactly the
        /// cast type, for example a boxed double for a thickness and a boxed int for a choice.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // End plate
            fillerData.dEndPlateThickness =
                (double)(Utils.getJointParameter(m_joint, "Thickness", 10.0))!;
            fillerData.dConstructionGap =
                (double)(Utils.getJointParameter(m_joint, "Gap", 0.0))!;
            fillerData.dEndPlateLength =
                (double)(Utils.getJointParameter(m_joint, "EndPlateLength", 300.0))!;
            fillerData.nEndPlateWidthChoice =
                (int)(Utils.getJointParameter(m_joint, "EndPlateWidthChoice", 0))!;
            fillerData.dEndPlateWidth =
                (double)(Utils.getJointParameter(m_joint, "EndPlateWidth",
                    m_MainBeamData.W))!;
            fillerData.dEndPlateProjLeft =
                (double)(Utils.getJointParameter(m_joint, "EndPlateProjLeft", 0.0))!;
            fillerData.dEndPlateProjRight =
                (double)(Utils.getJointParameter(m_joint, "EndPlateProjRight", 0.0))!;
            fillerData.dAngle =
                (double)(Utils.getJointParameter(m_joint, "Angle", 0.0))!;
            fillerData.nBisectingLine =
                (int)(Utils.getJointParameter(m_joint, "BisectingLine", 1))!;
            fillerData.dEndPlateProjTop =
                (double)(Utils.getJointParameter(m_joint, "EndPlateProjTop", 0.0))!;
            fillerData.dEndPlateProjBottom =
                (double)(Utils.getJointParameter(m_joint, "EndPlateProjBottom", 0.0))!;
            fillerData.nSide1 =
                (int)(Utils.getJointParameter(m_joint, "Side1", 0))!;
            fillerData.nSide2 =
                (int)(Utils.getJointParameter(m_joint, "Side2", 0))!;
            fillerData.nHeightHaunchChoice =
                (int)(Utils.getJointParameter(m_joint, "HeightHaunchChoice", 2))!;
            fillerData.dHaunchHeight =
                (double)(Utils.getJointParameter(m_joint, "HeightRafter", 160.0))!;
            fillerData.dHaunchLength =
                (double)(Utils.getJointParameter(m_joint, "LengthInnerPlateFace1", 450.0))!;
            fillerData.nLengthHaunchChoice1 =
                (int)(Utils.getJointParameter(m_joint, "LengthHaunchChoice1", 0))!;
            fillerData.dHaunchChamfer1 =
                (double)(Utils.getJointParameter(m_joint, "Chamfer1", 30.0))!;
            fillerData.dHaunchChamfer2 =
                (double)(Utils.getJointParameter(m_joint, "Chamfer2", 30.0))!;
            fillerData.dHaunchChamfer3 =
                (double)(Utils.getJointParameter(m_joint, "Chamfer3", 30.0))!;
            fillerData.nSameAsRafter1 =
                (int)(Utils.getJointParameter(m_joint, "SameAsRafter1", 1))!;
            // When SameAsRafter1 is 1, the haunch class and section come from the profile key of
            // the first input beam. Otherwise they come from the stored parameters, whose defaults
            // are split from the default section string.
            if (fillerData.nSameAsRafter1 == 1)
            {
                Utils.splitBeamsInternalName(((IBeam)m_joint.InputObjects[0]).getProfType().getKey(),
                    out fillerData.sHaunchClass1, out fillerData.sHaunchSection1);
            }
            else
            {
                Utils.splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(0, "HyperSectionI"),
                    out string sTmpClass, out string sTmpSection);
                fillerData.sHaunchClass1 =
                    (string)(Utils.getJointParameter(m_joint, "HaunchClass1", sTmpClass))!;
                fillerData.sHaunchSection1 =
                    (string)(Utils.getJointParameter(m_joint, "HaunchSection1", sTmpSection))!;
            }

            fillerData.dFlangePlateWidth1 =
                (double)(Utils.getJointParameter(m_joint, "FlangePlateWidth1", 100.0))!;
            fillerData.dFlangePlateThickness1 =
                (double)(Utils.getJointParameter(m_joint, "FlangePlateThickness1", 10.0))!;
            fillerData.dWebPlateThickness1 =
                (double)(Utils.getJointParameter(m_joint, "WebPlateThickness1", 10.0))!;
            fillerData.dAdditionalPlateThickness =
                (double)(Utils.getJointParameter(m_joint, "ThicknessPlate1", 10.0))!;
            fillerData.nAdditionalPlateUnderHaunch =
                (int)(Utils.getJointParameter(m_joint, "AdditionalplateunderHaunch", 0))!;

            // Bolts
            fillerData.dBoltsDiameter =
                (double)(Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")))!;
            // The hole tolerance is read only from the defaults and is never taken from the joint
            // parameters.
            fillerData.dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.sBoltsType =
                (string)(Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm")))!;
            fillerData.sBoltsGrade =
                (string)(Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material")))!;
            fillerData.sBoltAssembly =
                (string)(Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur")))!;
            fillerData.dBoltsHorDistance =
                (double)(Utils.getJointParameter(m_joint, "HorizontalDistance", 60.0))!;
            fillerData.nBoltsNumberPerSide =
                (int)(Utils.getJointParameter(m_joint, "NumberPerSide", 1))!;
            fillerData.dBoltsIntermDistance =
                (double)(Utils.getJointParameter(m_joint, "IntermedDistance", 40.0))!;
            fillerData.nBoltsDistanceToPreviousBolt =
                (int)(Utils.getJointParameter(m_joint, "DistanceBolts", 1))!;
            fillerData.dBoltsGroup1Distance =
                (double)(Utils.getJointParameter(m_joint, "StartDistance1", 50.0))!;
            fillerData.dBoltsGroup1LinesDist =
                (double)(Utils.getJointParameter(m_joint, "InterDist1", 100.0))!;
            fillerData.nBoltsGroup1LinesNumber =
                (int)(Utils.getJointParameter(m_joint, "NumberPerXAxis1", 2))!;
            fillerData.dBoltsGroup2Distance =
                (double)(Utils.getJointParameter(m_joint, "StartDistance2", 90.0))!;
            fillerData.dBoltsGroup2LinesDist =
                (double)(Utils.getJointParameter(m_joint, "InterDist2", 100.0))!;
            fillerData.nBoltsGroup2LinesNumber =
                (int)(Utils.getJointParameter(m_joint, "NumberPerXAxis2", 2))!;
            fillerData.dBoltsGroup3Distance =
                (double)(Utils.getJointParameter(m_joint, "StartDistance3", 90.0))!;
            fillerData.dBoltsGroup3LinesDist =
                (double)(Utils.getJointParameter(m_joint, "InterDist3", 100.0))!;
            fillerData.nBoltsGroup3LinesNumber =
                (int)(Utils.getJointParameter(m_joint, "NumberPerXAxis3", 0))!;
            fillerData.dBoltsGroup4Distance =
                (double)(Utils.getJointParameter(m_joint, "StartDistance4", 90.0))!;
            fillerData.dBoltsGroup4LinesDist =
                (double)(Utils.getJointParameter(m_joint, "InterDist4", 100.0))!;
            fillerData.nBoltsGroup4LinesNumber =
                (int)(Utils.getJointParameter(m_joint, "NumberPerXAxis4", 0))!;
            fillerData.nBoltsGroup1Reinforcement =
                (int)(Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup1", 0))!;
            fillerData.nBoltsGroup2Reinforcement =
                (int)(Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup2", 0))!;
            fillerData.nBoltsGroup3Reinforcement =
                (int)(Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup3", 0))!;
            fillerData.nBoltsGroup4Reinforcement =
                (int)(Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup4", 0))!;
            fillerData.dBoltsReinforcementPlateThickness =
                (double)(Utils.getJointParameter(m_joint, "ThicknessReinforcingPlate", 5.0))!;

            // Welds
            double dDefaultSize = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.dEndPlWebWeldSize =
                (double)(Utils.getJointParameter(m_joint, "WeldSize1", dDefaultSize))!;
            fillerData.dEndPlFlangeTopWeldSize =
                (double)(Utils.getJointParameter(m_joint, "WeldSize2", dDefaultSize))!;
            fillerData.dHaunchWebEndPlWeldSize =
                (double)(Utils.getJointParameter(m_joint, "WeldSize4", dDefaultSize))!;
            fillerData.nHaunchWebEndPlWeldType =
                (int)(Utils.getJointParameter(m_joint, "WeldType4", 9))!;
            fillerData.nAllAroundForEndPlate =
                (int)(Utils.getJointParameter(m_joint, "AllAroundForEndPlate", 0))!;
            fillerData.dHaunchFlangeBottomEndPlSize =
                (double)(Utils.getJointParameter(m_joint, "WeldSize5", dDefaultSize))!;
            fillerData.nHaunchFlangeBottomEndPlType =
                (int)(Utils.getJointParameter(m_joint, "WeldType5", 9))!;
            fillerData.dHaunchWebMemberWeldSize =
                (double)(Utils.getJointParameter(m_joint, "WeldSize6", dDefaultSize))!;
            fillerData.nHaunchWebMemberWeldType =
                (int)(Utils.getJointParameter(m_joint, "WeldType6", 9))!;

            // Plate hardener
            fillerData.dThicknessStiffener1 =
                (double)(Utils.getJointParameter(m_joint, "ThicknessStiffener1", 10.0))!;
            fillerData.dThicknessStiffener2 =
                (double)(Utils.getJointParameter(m_joint, "ThicknessStiffener2", 10.0))!;
            fillerData.nJustification1 =
                (int)(Utils.getJointParameter(m_joint, "Justification1", 0))!;
            fillerData.nStiffenerType1 =
                (int)(Utils.getJointParameter(m_joint, "StiffenerType1", 1))!;
            fillerData.nStiffenerType2 =
                (int)(Utils.getJointParameter(m_joint, "StiffenerType2", 1))!;
            fillerData.nCornerFinish =
                (int)(Utils.getJointParameter(m_joint, "CornerFinishStiff", 0))!;
            fillerData.dChamferSize =
                (double)(Utils.getJointParameter(m_joint, "ChamferSize", 20.0))!;
            fillerData.dLengthStiffener1 =
                (double)(Utils.getJointParameter(m_joint, "LengthStiffener1", 50.0))!;
            fillerData.dLengthStiffener2 =
                (double)(Utils.getJointParameter(m_joint, "LengthStiffener2", 50.0))!;
            fillerData.nSloped1 =
                (int)(Utils.getJointParameter(m_joint, "Sloped1", 0))!;
            fillerData.nSloped2 =
                (int)(Utils.getJointParameter(m_joint, "Sloped2", 0))!;
            fillerData.nStiffenerSide =
                (int)(Utils.getJointParameter(m_joint, "StiffenerSide", 0))!;
            fillerData.nStiffenerMember =
                (int)(Utils.getJointParameter(m_joint, "StiffenerMember", 0))!;
            fillerData.dBeamStiffenerThickness =
                (double)(Utils.getJointParameter(m_joint, "BeamStiffenerThickness", Utils.getDefaultPlateThickness()))!;
            fillerData.dBeamStiffenerOffset =
                (double)(Utils.getJointParameter(m_joint, "BeamStiffenerOffset", 0.0))!;
        }
        #endregion Private methods

        #region Fields
        /// <summary>
        /// Recreated at the start of every CheckJoint from the joint's units, and used to format
        /// values in the report.
        /// </summary>
        UnitFormattableString m_UnitFormattableString;


        // Inputs
        StressModuleJoint m_joint = null;
        /// <summary>
        /// Set to SI in the constructor.
        /// </summary>
        DesignSystem m_DesignSystem;


        // Input Also
        TorsorsDlg m_pTorsorsPage = null;     // The tabbed page for Torsors management
        SimpleTorsorsDlg m_SimpleTorsorsPage = null;
        SettingsDlg m_SettingsPage = null;      // The tabbed page for settings
        /// <summary>
        /// The report and display options are given defaults in the constructor. The detailed
        /// format may later be overwritten by GetLastReportFilename.
        /// </summary>
        eBoltThreadCondition m_BoltThreadCondition;
        eDetailedReportFormat m_DetailedReportFormat;
        eTextReportFormat m_ConclusionReportFormat;
        eStandardEN m_StandardEN;
        eSteel m_Steel;
        eDisplayOptions m_DisplayOptions;



        // private data
        int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// Parallel per-case arrays. Each index is one load case, and the case loop runs over
        /// m_sCaseName.Length.
        /// </summary>
        string[] m_sCaseName;
        double[] m_dfV;
        double[] m_dfN;
        double[] m_dfM;
        double[] m_dfN_proj;
        double[] m_dfV_proj;
        Material m_HaunchMaterial;
        Material m_StiffenerMaterial;
        Material m_PlateMaterial;

        double m_dHaunchHeight;
        double m_dHaunchLength;
        double m_dHaunchFlange;
        double m_dWeldLengthBeamWeb;
        double m_dWeldLengthFlangeWeb;
        /// <summary>
        /// Recomputed by each CheckJoint before the load-case loop.
        /// </summary>
        double m_dTopSecOff;
        double m_dBottomSecOff;

        IVector3d m_PlateDir;
        IVector3d m_PlateNormal;
        IPoint3d intersectionPoint1;
        IPoint3d intersectionPoint2;
        double m_dAlphaAngle;
        double m_dSupplimentaryBendingMoment;
        /// <summary>
        /// Emptied at the start of each check and passed to the report's weld thickness section at
        /// the end.
        /// </summary>
        List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Emptied at the start of each check and used to draw the conclusion diagram.
        /// </summary>
        List<List<double>> m_ConclusionDiagramValues;
        /// <summary>
        /// Set in CheckJoint only for the plate-based haunch when its flange plate has zero width
        /// or thickness.
        /// </summary>
        bool m_bFlangeHaunchMissing;

        ICS3d m_JointCS;

        /// <summary>
        /// Its W supplies the default end-plate width in readFillerData.
        /// </summary>
        ProfileData m_MainBeamData;
        ProfileData m_SecBeamData;
        #endregion Fields

    }
}
