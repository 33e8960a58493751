/*
 * Checks a single gusset plate joint between a main beam (input object 0) and a bracing (input
 * object 1) as an EC3 design module that the host drives through COM. CheckJoint first loads
 * settings, load-case forces, profile data and plate materials (setDefaultValues). It then reads
 * the joint parameters into a JointFillerData value (readFillerData) and builds the bracing bolt
 * pattern. Geometry helpers derive the gusset length on the main beam face and split the bracing
 * force into column-side moment, axial and shear components. For each load case the bolt, weld,
 * bracing, gusset and end plate checks run, their statuses are merged and all results go into one
 * report, saved as text plus RTF or HTML. The force arrays, the gusset length and the bracing
 * height at the gusset are fields shared between these steps. So setDefaultValues must run before
 * any helper, and the column-geometry helpers must run before the column checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using AstSTEELAUTOMATIONLib;
using AstDocReport;
using DSCGEOMCOMLib;

using JointDesignUtils;

namespace EC3JointDesign
{
   /// <summary>
   /// Exposed to COM under a fixed GUID so the host can create the module by class identity. The
   /// two implemented interfaces are the contract through which the host sets the joint, asks for
   /// names, pages and processing modes, and triggers CheckJoint.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("620DCD78-0EA8-4F29-937F-D805A879A9F0")]
    public class SingleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        // status values reported by the single checks
        private const eJointStatus kCheckPassed = (eJointStatus)2;
        /// <summary>
        /// Results of individual checks are merged with |=. Because 2 | 3 equals 3, a single
        /// kCheckFailed turns a kCheckPassed accumulator into kCheckFailed, and ORing kCheckPassed
        /// into a failed value leaves it failed.
        /// </summary>
        private const eJointStatus kCheckFailed = (eJointStatus)3;
        /// <summary>
        /// Display option in force only until setDefaultValues reads the stored DisplayOptions
        /// setting; CheckJoint later passes that setting to Report.SetDisplayFormula.
        /// </summary>
        private const eDisplayOptions kDefaultDisplayOptions = (eDisplayOptions)4;
        // beams of this class have no gauge lines to place the end plate bolts on
        private const eClassType kGaugeLinesExcludedClass = (eClassType)216;

        /// <summary>
        /// Unit-aware formatter created in CheckJoint from the joint units. GenericString returns
        /// it, so addColumnForcesValues and the load-case headings depend on CheckJoint having set
        /// it first.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Set by the host through Joint. Apart from InitializeDesignModuleData, the methods here
        /// dereference it without a null test, so it must be assigned before pages are requested or
        /// a check is run.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// Starts as SI and is reset, then read from the joint, by setDefaultValues. It is handed
        /// to every bolt pattern and strength-check object so their computations share one design
        /// system.
        /// </summary>
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Property pages created on demand by the page getters and released by FreeUserPages and
        /// FreeUserTorsorsPage, which dispose them and clear the fields.
        /// </summary>
        private TorsorsDlg m_TorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;
        /// <summary>
        /// Report and bolt settings. The constructor values hold only until setDefaultValues
        /// replaces them with the module-specific data stored on the joint.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private eSteel m_Steel;
        private eDisplayOptions m_DisplayOptions;
        private int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// Both start as the default plate material in setDefaultValues. During a check they are
        /// replaced by the material of created objects whose role names begin with Gusset and
        /// EndPlate.
        /// </summary>
        private Material m_PlateMaterial;
        private Material m_EndPlateMaterial;
        /// <summary>
        /// Gusset length along the main beam face. ComputeWeldData4Bracing and the three
        /// column-geometry methods each overwrite it, so its value comes from whichever of them ran
        /// last. The gusset and end plate weld checks read it, as does end plate height layout 0.
        /// </summary>
        private double m_dGussetLengthAtColumn;
        /// <summary>
        /// Distance between the outermost points where the bracing crosses the gusset line.
        /// ComputeWeldData4Bracing sets it and the bracing weld formula in checkWeldOnBracing
        /// consumes it.
        /// </summary>
        private double m_dDiagHeightAtGusset;
        /// <summary>
        /// Per-load-case arrays filled by Utils.computeTheEfforts in setDefaultValues. The check
        /// loop indexes them with the same index as m_sCaseName, so they are expected to have one
        /// entry per case name.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfM;
        private double[] m_dfN;
        private double[] m_dfV;
        /// <summary>
        /// Column-side components of the bracing axial force, filled by the column-geometry
        /// methods: Nc = N·sin(angle), Vc = N·cos(angle), Mc = Nc·eccentricity/1000.
        /// setDefaultValues resizes them to the number of load cases.
        /// </summary>
        private double[] m_dfMc;
        private double[] m_dfNc;
        private double[] m_dfVc;
        /// <summary>
        /// Weld names and throats for the report summary. The list is cleared at the start of
        /// CheckJoint and appended only while the first load case is processed, so each weld
        /// appears once however many cases there are.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Cut coordinate system of the bracing at the main beam, replaced in setDefaultValues by
        /// getCutOuterCS. Its origin seeds the bracing profile data, and together with its reversed
        /// Z axis it locates the main beam face.
        /// </summary>
        private ICS3d m_JointCS;
        /// <summary>
        /// Section dimensions and materials of the main beam and the bracing, built in
        /// setDefaultValues. Most geometry choices pick between W and H, or between tw and tf, of
        /// these depending on whether the main beam is rotated.
        /// </summary>
        private ProfileData m_MainBeamData;
        private ProfileData m_SecBeamData;

        /// <summary>
        /// Gives every field a usable value before the first check. The single-element force and
        /// name arrays are placeholders that setDefaultValues replaces with arrays sized to the
        /// real load cases.
        /// </summary>
        public SingleGussetDesign()
        {
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_DisplayOptions = kDefaultDisplayOptions;
            m_dGussetLengthAtColumn = 0;
            m_dDiagHeightAtGusset = 0;

            m_dfMc = new double[1];
            m_dfNc = new double[1];
            m_dfVc = new double[1];

            m_dfM = new double[1];
            m_dfN = new double[1];
            m_dfV = new double[1];
            m_sCaseName = new string[1];

            m_WeldsThickness = new List<WeldInfo>();
            m_JointCS = new CS3dClass();
        }
        ~SingleGussetDesign()
        {
        }
        /// <summary>
        /// Host-assigned joint. Every other member reads input objects, units and parameters from
        /// it.
        /// </summary>
        public StressModuleJoint Joint
        {
            get
            {
                return m_joint;
            }
            set
            {
                m_joint = value;
            }
        }
        public string ModuleName
        {
            get 
            {
                return "EC3 Design";
            }
        }
        /// <summary>
        /// The getter returns a fixed label, and the setter discards whatever value it receives.
        /// </summary>
        public string Standard
        {
            get
            {
                return "Standard";
            }
            set
            {
            }
        }
        public bool DesignEngineAvailable()
        {
            return true;
        }
        public eJointStatus ExportJoint()
        {
            return eJointStatus.kJointStatusOK;
        }
        /// <summary>
        /// Returns without effect when no joint has been assigned yet. Otherwise it lets the shared
        /// utility prepare the EC3 design data on the joint for this module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
            {
                return;
            }
            
            JointDesignUtils.Utils.InitializeEC3JointDesignData(m_joint, this);
        }
        /// <summary>
        /// Disposes the settings page and the detailed torsors page and clears their fields, so a
        /// second call finds nulls and does nothing.
        /// </summary>
        public void FreeUserPages()
        {
            if (m_SettingsPage != null)
            {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }

            if (m_TorsorsPage != null)
            {
                m_TorsorsPage.Dispose();
                m_TorsorsPage = null;
            }            
        }
        /// <summary>
        /// Releases only the simple torsors page; FreeUserPages handles the other two pages.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }
        /// <summary>
        /// Reports a fixed feature key and always succeeds.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }
        public void InvalidFeature(int reserved)
        {
        }
        public string GetExportName()
        {
            return "";
        }
        public string GetImportName()
        {
            return "";
        }
        /// <summary>
        /// Builds the report path from the joint's module output name. The quick report is always
        /// .txt. The detailed one is .rtf when the stored ReportFormat equals the RTF value and
        /// .html for any other value, and as a side effect m_DetailedReportFormat is updated to
        /// match.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            string sFilename;
            if (bQuickReportFilename)
            {
                sFilename = m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            else
            {
                // Reads the module-specific ReportFormat value, using the modules default category
                // value as the fallback.
                int reportFormat = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                    "ReportFormat", 
                                    JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(eEC3DefaultCategory.kModulesDefaults, "JointDesignReportFormat"));
                string sReportFormatExtension;
                if (reportFormat == (int)eDetailedReportFormat.kRTFReportFormat)
                {
                    m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                    sReportFormatExtension = ".rtf";
                }
                else
                {
                    m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
                    sReportFormatExtension = ".html";
                }
                sFilename = m_joint.GetModuleOutputFileName(this) + sReportFormatExtension;
            }
            return sFilename;
        }
        /// <summary>
        /// Only checking and load-case use are offered. Presizing, import and export are reported
        /// unavailable, matching the status-only methods for those modes.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }
        /// <summary>
        /// Creates the detailed torsors page, binds it to this module and hands its window handle
        /// to the host inside a new rule page whose title is a resource identifier.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_TorsorsPage = new TorsorsDlg(false,false);
            m_TorsorsPage.setJoint(this);
            RulePage pRulePage = m_joint.CreateRulePage();
            pRulePage.title = 88136;
            pRulePage.hWnd = (long)(int)m_TorsorsPage.Handle;
            pagesRet.Add(pRulePage);
        }
        /// <summary>
        /// Same pattern as GetUserPages, for the settings page. The property sheet prompt and the
        /// page title use the same resource identifier.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage pRulePage = m_joint.CreateRulePage();
            pRulePage.title = 88140;
            pRulePage.hWnd = (long)(int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(pRulePage);
        }
        /// <summary>
        /// Unlike the other page getters, this fills the rule page supplied by the host instead of
        /// adding a new one.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (long)(int)m_SimpleTorsorsPage.Handle;
        }
        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJointStatusOK;
        }
        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointStatusOK;
        }
        /// <summary>
        /// Runs the full check and writes the reports. It resets the weld summary, loads settings
        /// and forces, describes the joint, and builds the bolt patterns and column forces. Then,
        /// for each load case, it checks the bracing connection, the bracing, the gusset and the
        /// column-side connection. Finally it writes the summaries and emits the text and detailed
        /// reports, and returns the accumulated status of all checks.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            // Cleared first because the per-check methods only ever append to it.
            m_WeldsThickness.Clear();
            eJointStatus nResult = eJointStatus.kJointStatusOK;
            // Geometry below needs the main beam and the bracing at indices 0 and 1. With fewer
            // input objects the method returns OK without building any report.
            if (m_joint.InputObjects.Count < 2)
            {
                return nResult;
            }
            // The accumulator starts at passed and every check result is ORed into it, so one
            // failure fixes the final status at failed.
            nResult = kCheckPassed;
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["SingleGusset_ReportTitle"];
            bool showLoadCaseName;
            // Must run before anything that reads forces, profile data, materials or m_JointCS,
            // since it fills all of them for this run.
            setDefaultValues(true, out showLoadCaseName);
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["SingleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // Lists the connected members in the report, with two column labels read from the
            // property text table.
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842), });
            UtilsBase.addForcesAtEdges();

            UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            // When the input forces fail the module's pre-check, the method stops here with an OK
            // status and no report files are generated.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
            {
                return eJointStatus.kJointStatusOK;
            }

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3SingleGusset_NSAModule");

            // Parameters are read into a fresh struct, so every field not read by readFillerData
            // keeps its zero or null default.
            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);
            RectangularBoltPattern BoltPattern;
            RectangularBoltPattern BoltPatternOnColumn_BoltedConnection = new RectangularBoltPattern(m_DesignSystem);
            RectangularBoltPattern BoltPatternOnColumn_EndPlateConnection = new RectangularBoltPattern(m_DesignSystem);
            // The bracing-to-gusset pattern. It is empty (zero rows and columns) when no bolt
            // lines or columns are set.
            getBoltPattern(fillerData, out BoltPattern);
            double dLeftOffsetColumn_B = 0, dRightOffsetColumn_B = 0;
            double dLeftOffsetColumn_EP = 0, dRightOffsetColumn_EP = 0;
            bool bIsEccentric;
            // Bolted column connections (types 2 and 3) and the bolted end plate both need the
            // column patterns, so both builders run and each writes the column forces, the gusset
            // length and the eccentric flag. The end plate builder runs second. Wherever it
            // reaches its force loop, its values are the ones the load-case loop uses.
            if (fillerData.nBGConnectionType == 2 || fillerData.nBGConnectionType == 3 || 
                fillerData.nCreateEndPlatePg9 == 2)
            {
                getBoltPatternOnColumn_BoltedConnection(fillerData, BoltPattern,
                                                        out BoltPatternOnColumn_BoltedConnection, out dLeftOffsetColumn_B, out dRightOffsetColumn_B,
                                                        out bIsEccentric);
                getBoltPatternOnColumn_EndPlateConnection(fillerData, BoltPattern,
                                                          out BoltPatternOnColumn_EndPlateConnection, out dLeftOffsetColumn_EP, out dRightOffsetColumn_EP,
                                                          out bIsEccentric);
            }
            else
            {
                // this function is relevant for the case of welded joint
                computeForcesForWeldedConnection(fillerData, BoltPattern, out bIsEccentric);
            }

            // One pass per load case. Every check reads its forces by the loop index, and weld
            // summary entries are added only on the first pass.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                // DiagGussetWeldLocation 0 means the bracing is bolted to the gusset. Bolts are
                // checked only when the pattern has both rows and columns; any other location
                // value checks the weld on the bracing instead.
                if (fillerData.nWeldLocationDiagonalGusset == 0)
                {
                    if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
                    {
                        nResult |= checkBolts(Report, BoltPattern, fillerData, i);
                    }
                }
                else
                {
                    nResult |= checkWeldOnBracing(Report, BoltPattern, fillerData, i);
                }
                // A bolted bracing without any bolts cannot be verified, so only the chapter
                // heading is written and the report still shows the section.
                if (BoltPattern.nv == 0 && BoltPattern.nh == 0 && 
                    fillerData.nWeldLocationDiagonalGusset == 0)
                {
                    // verification of bolted connection between bracing and gusset plate cannot be done
                    Report.AddChapter(Prompts.Instance["JCheck_BracingGussetConnection"]);
                }
                // The bracing member and the gusset plate are checked for every load case,
                // regardless of connection type.
                nResult |= checkBracing(Report, BoltPattern, fillerData, i);
                nResult |= checkGusset(Report, BoltPattern, fillerData, i);
                // Column side: a bolted end plate (2) checks its bolts and plate, and a welded end
                // plate (1) checks its welds. Only without an end plate does a bolted
                // gusset-to-column connection (type above 1) get its bolts and gusset shear
                // checked.
                if (fillerData.nCreateEndPlatePg9 == 2)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EP"]);
                    addColumnForcesValues(Report, i);
                    nResult |= checkBoltsOnEndPlate(Report, BoltPatternOnColumn_EndPlateConnection, fillerData,
                                                    dLeftOffsetColumn_EP, dRightOffsetColumn_EP, i);
                    nResult |= checkEndPlate(Report, BoltPatternOnColumn_EndPlateConnection, fillerData, i, bIsEccentric);
                }
                else if (fillerData.nCreateEndPlatePg9 == 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EPWeld"]);
                    addColumnForcesValues(Report, i);
                    nResult |= checkWeldOnEndPlate(Report, fillerData, i);
                }
                else if (fillerData.nBGConnectionType > 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_Bolted"]);
                    addColumnForcesValues(Report, i);
                    nResult |= checkBoltsOnColumn(Report, BoltPatternOnColumn_BoltedConnection, fillerData,
                                                dLeftOffsetColumn_B, dRightOffsetColumn_B, i);
                    nResult |= checkGussetAtColumn(Report, BoltPatternOnColumn_BoltedConnection, fillerData, i);
                }
                // Types 1 and 3 also weld the gusset, so type 3 gets both the bolt checks above
                // and this weld check.
                if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
                {
                    nResult |= checkWeldOnGusset(Report, fillerData, i);
                }
            }
            // After the loop, the capacities, the weld throat summary and the bolt groups from
            // GetBoltProperties are appended once for the whole report.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData),false);

            // The conclusion reflects the accumulated status over all load cases.
            UtilsBase.addConclusion(Report, nResult);
            // After all the checks are done add display options
            Report.SetDisplayFormula(m_DisplayOptions);
            // Add info about math ML
            Report.SetSupportMathMl(true);
            // Add info about greek letters
            Report.SetSupportGreekLetters(true);

            // Both conclusion formats go to the .txt file. The detailed report goes to .rtf or
            // .html, the same extension rule GetLastReportFilename uses to locate it.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }

            return nResult;
        }
        public int RecalculateSimpleMaxTorsor
        {
            set
            {
                m_nRecalculateSimpleMaxTorsor = value;
            }
            get
            {
                return m_nRecalculateSimpleMaxTorsor;
            }
        }
        /// <summary>
        /// Names reported to the host as the parameters this module depends on. Each listed name is
        /// a key that readFillerData reads with Utils.getJointParameter.
        /// </summary>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] usedParams = new string[]{"PlateThickness","DistBtwBeams","Chamfer",
                                               "GussetPlCentered","GDDiameter","GDNoLines","GDNoColumns","DistBoltDiag","IntermedDistLines",
                                               "DistBoltGusset","EdgeDist","IntermedDistCols",
                                               "Projection1","Projection2","Projection3",
                                               "DiagGussetWeldLocation","BeamGussetWeldTh","DiagGussetWeldTh","WeldLength",
                                               "Thickness","Stiffener", 
                                               "CreateEndPlatePg9","WidthLayoutPg9","WidthPg9","WidthOffset1Pg9","WidthOffset2Pg9",
                                                "HeightLayoutPg9", "HeightPg9", "HeightOffset1Pg9", "HeightOffset2Pg9", 
                                               "BoltLayout", "BoltsOnGaugeLine","Gauge", "EdgeDistance1","EdgeDistance2","Offset1", 
                                               "NumberOfBolts_New","IntermediateDistance","EdgeDistance3","EdgeDistance4","Offset2",
                                               "BoltsDiameter","SlottedParts","SlotDirection","SlotOffset","SlotLength",
                                               "BGConnectionType",
                                               "BGDiameter","BoltsInGroup1Along","Dist4Gr1","BoltsInGroup2Along","Dist4Gr2",
                                               "BoltsPositionAlong","DistBtwGroups","DistGussetBoltAlong","CreateBoltsInside",
                                               "Trusquinage","NoBoltsAcross","DistBtwBoltsAcross","DistGussetBoltAcross",};
            pUsedParams = usedParams;
        }
        /// <summary>
        /// Checks the gusset plate under the bracing axial force for one load case. It sets the
        /// number of plates, the bracing depth at the gusset and the distance between members along
        /// the bracing. It also sets the weld length for patterns without horizontal bolts, the
        /// buckling height and, under compression, the buckling radius and area, then runs the
        /// gusset strength check.
        /// </summary>
        private eJointStatus checkGusset(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Row distances are reversed in place for the gusset check and reversed back just
            // before returning. The shared pattern is therefore in its original order for the next
            // checks and load cases.
            Array.Reverse(BoltPattern.IntermedDistRows);
            GussetStrengthCheck GussetInspector = new GussetStrengthCheck(EC3Joints.SingleGusset, eCheckType.kOnGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern, m_PlateMaterial, fillerData.dPlateThickness);
            // GussetPlCentered 2 means two identical gusset plates; any other value counts one.
            GussetInspector.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
            bool rotatedMainBeam;
            // The bracing depth at the gusset is its width when rotated and its height otherwise.
            // The argument order here passes the bracing first.
            Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[1]), ((IBeam)m_joint.InputObjects[0]), out rotatedMainBeam);
            if (rotatedMainBeam)
            {
                GussetInspector.BracingHeightAtGusset = m_SecBeamData.W;
            }
            else
            {
                GussetInspector.BracingHeightAtGusset = m_SecBeamData.H;
            }
            IPlane plane;
            Utils.getBeamFacePlane((IBeam)(m_joint.InputObjects[0]), (IBeam)(m_joint.InputObjects[1]), out plane);
            IVector3d xAxis;
            Utils.getAxisDirWithRefPoint(plane.PointOnPlane, (IBeam)(m_joint.InputObjects[1]), out xAxis);
            // Angle between the main beam face normal and the bracing axis; its complement is the
            // bracing inclination to the face. For a bracing at 30° from the normal, the
            // inclination is 60°.
            double dBraceAngle = plane.Normal.GetAngle(xAxis);
            double dInclinationAngle = Math.PI / 2 - dBraceAngle;
            double dDistBtwBeams = fillerData.dDistBtwBeams;
            // With an end plate, the plate thickness takes up part of the gap, so it is subtracted
            // before measuring along the bracing.
            if (fillerData.nCreateEndPlatePg9 != 0)
            {
                dDistBtwBeams -= fillerData.dThicknessPg9;
            }

            // Distance from the face to where the full bracing depth starts, measured along the
            // bracing: gap/sin(i) + depth/2/tan(i). Example: gap 20, depth 200 and i = 45° give
            // 20/0.707 + 100/1 ≈ 128.3. At i = 90° the second term is about zero and the result is
            // the gap.
            GussetInspector.DistBtwMembers = dDistBtwBeams / Math.Sin(dInclinationAngle) + GussetInspector.BracingHeightAtGusset / 2 / Math.Tan(dInclinationAngle);
            IPoint3d ptOrig;
            IVector3d vDir;
            double dDistanceOblong;

            // Compute the weld length if the sections are not parallel
            if (BoltPattern.nh == 0 || BoltPattern.nh == 0)
            {
                // Runs when the pattern's nh is zero, as getBoltPattern produces when there are no
                // bolt lines or columns. The mean of the top and bottom weld lengths becomes the
                // weld length; for example 120 and 80 give 100.
                double dWeldLengthTop, dWeldLengthBottom, dEdgeDistTop, dEdgeDistBottom;
                ComputeWeldData4Bracing(fillerData, BoltPattern, out dWeldLengthTop, out dWeldLengthBottom,
                                        out dEdgeDistTop, out dEdgeDistBottom);
                GussetInspector.WeldLength = (dWeldLengthTop + dWeldLengthBottom) / 2;
            }
            // The gusset outline and its reference frame feed both buckling-height calls. The
            // first call (not for compression) may store a calculated buckling height on the
            // inspector. The second is used only for the compression radius of gyration.
            IAugPolygon3d poly = CalculateGussetPoly(fillerData, out ptOrig, out xAxis, out vDir, out dDistanceOblong);
            double dBuckligHeight = CalculateBuckingHeight(fillerData, BoltPattern, ref GussetInspector,
                                         ptOrig, vDir, xAxis, dDistanceOblong, poly, false);
            double dBuckligHeightForCompressionBuckling = CalculateBuckingHeight(fillerData, BoltPattern, ref GussetInspector,
                                                        ptOrig, vDir, xAxis, dDistanceOblong, poly, true);

            // Buckling properties are needed only in compression. The small tolerance keeps zero
            // and rounding-noise forces on the tension path.
            if (m_dfN[nTorsorsIndex] < -0.000001)
            {
                double dStiffWidth1 = 0;
                double dStiffWidth2 = 0;
                getStiffenerWidth(fillerData, out dStiffWidth1, out dStiffWidth2);

                bool bRotatedMainBeam;
                Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[0]), ((IBeam)m_joint.InputObjects[1]), out bRotatedMainBeam);
                // When rotated, the main beam flange thickness is taken off each stiffener width.
                // The result is clamped at zero, so a stiffener narrower than the flange counts as
                // absent.
                if (bRotatedMainBeam)
                {
                    double dMainBeamFlangeThick = m_MainBeamData.tf;
                    dStiffWidth1 = Math.Max(0, dStiffWidth1 - dMainBeamFlangeThick);
                    dStiffWidth2 = Math.Max(0, dStiffWidth2 - dMainBeamFlangeThick);
                }
                double dStiffenerArea;
                // The radius of gyration and the buckling area come from the compression buckling
                // height, the plate thickness, and the stiffener widths and thickness.
                GussetInspector.GyrationRadius = Utils.getGyrationRadiusAndBucklingArea(dBuckligHeightForCompressionBuckling,
                                        fillerData.dPlateThickness, dStiffWidth1, dStiffWidth2,
                                        fillerData.dStiffThickness, out dStiffenerArea);
                GussetInspector.BucklingArea = dStiffenerArea;
            }

            // The signed axial force is passed so the check can tell tension from compression.
            CheckState gussetState = GussetInspector.Check(m_dfN[nTorsorsIndex]);
            Array.Reverse(BoltPattern.IntermedDistRows);
            return (gussetState == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed;
        }
        /// <summary>
        /// Returns the theoretical effective width of the gusset. Through out parameters it also
        /// returns the spread at 30° on one side and the distance spanned by the bolt columns.
        /// dDistBtwBeams is 0 for the non-compression call. With a stiffener, the width comes
        /// instead from a slenderness-based plate width plus the stiffener thickness, and
        /// dDistBtwBolts stays 0.
        /// </summary>
        private double getBucklingHeight(JointFillerData fillerData, RectangularBoltPattern BoltPattern, 
                                        double dDistBtwBeams, double dWeldLength, double BracingHeightAtGusset,
                                        out double dTangentDist, out double dDistBtwBolts)
        {
            dDistBtwBolts = 0;
            if (fillerData.nStiffener == 0)
            {
                // Spread of the inner bolt columns. IntermedDistCols has one entry more than the
                // number of columns, so three columns (four entries) at 60 span (4−2)·60 = 120,
                // and fewer than three entries give 0. The second entry is taken as the spacing.
                dDistBtwBolts = ((BoltPattern.IntermedDistCols.Length > 2) ? ((BoltPattern.IntermedDistCols.Length - 2) * BoltPattern.IntermedDistCols[1]) : 0);
                double dSumRows = 0;
                // The bolted case sums only the inner row distances, leaving out the edge
                // distances at both ends.
                if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
                {
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                    {
                        dSumRows += BoltPattern.IntermedDistRows[i];
                    }
                }
                else
                {
                    // Welded bracing: the weld length replaces the row span, the bracing depth
                    // replaces the column span, and the gap is not counted.
                    dSumRows = dWeldLength;
                    dDistBtwBolts = BracingHeightAtGusset;
                    dDistBtwBeams = 0;
                }
                dTangentDist = Math.Tan(Math.PI / 6) * (dDistBtwBeams / 2 + dSumRows);
                // Worked case: rows [40,70,70,40], gap 20 and a column span of 120. The tangent
                // distance is tan30°·(10+140) ≈ 86.6, and the width is 120 + 2·86.6 ≈ 293.2.
                return dDistBtwBolts + 2 * Math.Tan(Math.PI / 6) * (dDistBtwBeams / 2 + dSumRows);
            }
            dTangentDist = 15 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) * fillerData.dPlateThickness + fillerData.dStiffThickness;
            // With a stiffener the width is 30·√(235/(1000·Fy))·t + ts. When 1000·Fy equals 235
            // the root is 1, so t = 10 and ts = 10 give 310, and the tangent distance above gives
            // 160.
            return 30 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) * fillerData.dPlateThickness + fillerData.dStiffThickness;
        }
        /// <summary>
        /// Checks the bracing member under the axial force for one load case. When the main beam is
        /// rotated it uses the flange thickness and the width; otherwise the web thickness and the
        /// height. Each input object besides the main beam counts as one identical connected
        /// object.
        /// </summary>
        private eJointStatus checkBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            bool rotatedMainBeam;
            Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[1]), ((IBeam)m_joint.InputObjects[0]), out rotatedMainBeam);
            BracingStrengthCheck BracingInspector = new BracingStrengthCheck(EC3Joints.SingleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern, m_SecBeamData, m_SecBeamData.Material);            
            BracingInspector.NumberOfIdenticalConnObjs = m_joint.InputObjects.Count - 1;
            if (rotatedMainBeam)
            {
                BracingInspector.BracingThicknessAtGusset = m_SecBeamData.tf;
                BracingInspector.BracingHeightAtGusset = m_SecBeamData.W;
            }
            else
            {
                BracingInspector.BracingThicknessAtGusset = m_SecBeamData.tw;
                BracingInspector.BracingHeightAtGusset = m_SecBeamData.H;
            }
            return (BracingInspector.Check(m_dfN[nTorsorsIndex]) == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed;
        }
        // Kh=1 along column, Kv=1 along brace
        private eJointStatus checkBoltsOnColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData,
                                                double dLeftOffset, double dRightOffset, int nTorsorsIndex)
        {
            // Checks the bolts joining the gusset (ply 0, gusset thickness and plate material) to
            // the main beam web (ply 1). The loads are the column-side moment, axial and shear
            // components, all passed as absolute values so only magnitudes matter.
            double[] thick = new double[2];
            double[] Fu = new double[2];
            double dHeight = 0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                dHeight += BoltPattern.IntermedDistRows[i];
            }
            thick[0] = fillerData.dPlateThickness;
            thick[1] = m_MainBeamData.tw;
            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_MainBeamData.Material.Fu;
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SingleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern, thick, Fu);
            // Ply 0 has no horizontal offset. Ply 1 takes the left offset computed when the column
            // pattern was built, which is the negative DistGussetBoltAcross when bolts are placed
            // inside.
            BoltInspector.BoltHorizontalLeftOffset[0] = 0;
            BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOffset;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.BoltStandard = fillerData.sBGBoltsStandard;
            BoltInspector.BoltMaterial = fillerData.sBGBoltsMaterial;
            BoltInspector.NumberOfIdenticalConnObjs = 1;
            // Position code 1 is the gusset-to-column placement; checkBoltsOnEndPlate uses 2 and
            // checkBolts uses 0.
            BoltInspector.BoltPositionForGussetJoints = 1;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;
            return (BoltInspector.Check(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? 
                    kCheckPassed : kCheckFailed;
        }
        // Kh=0, Kv=1
        private eJointStatus checkBoltsOnEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData,
                                                 double dLeftOffset, double dRightOffset, int nTorsorsIndex)
        {
            // Checks the end plate bolts. Ply 0 is the end plate; ply 1 is the main beam, taking
            // its web or flange thickness depending on rotation. Shear and axial components are
            // checked first, and in tension a combined shear-and-tension check follows.
            eJointStatus nRetVal = kCheckPassed;
            double[] thick = new double[2];
            double[] Fu = new double[2];
            thick[0] = fillerData.dThicknessPg9;
            bool rotatedMainBeam;
            // The argument order here passes the main beam first. Rotated takes the web thickness,
            // otherwise the flange thickness.
            Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[0]), ((IBeam)m_joint.InputObjects[1]), out rotatedMainBeam);            
            if (rotatedMainBeam)
            {
                thick[1] = m_MainBeamData.tw;
            }
            else
            {
                thick[1] = m_MainBeamData.tf;
            }
            Fu[0] = m_EndPlateMaterial.Fu;
            Fu[1] = m_MainBeamData.Material.Fu;
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SingleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern, thick, Fu);
            // If we have more groups of bolts we need to get the offset between the 
            // start of the bolt pattern and the extremities of the plate
            BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOffset;
            // Both plate-side horizontal offsets come from the end plate width layout; they stay
            // zero for full-width plates.
            BoltInspector.BoltHorizontalRightOffset[1] = dRightOffset;
            // Index 1 vertical offsets are set to the largest double, so no finite vertical edge
            // distance applies there. Index 2 takes the pattern's top and bottom edge distances.
            BoltInspector.BoltVerticalTopOffset[1] = double.MaxValue;
            BoltInspector.BoltVerticalTopOffset[2] = BoltPattern.evT;
            BoltInspector.BoltVerticalBottomOffset[1] = double.MaxValue;
            BoltInspector.BoltVerticalBottomOffset[2] = BoltPattern.evB;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.BoltStandard = fillerData.sBoltsStandard;
            BoltInspector.BoltMaterial = fillerData.sBoltsMaterial;
            // SlottedParts 2 or 3 puts slots on the plate ply, and 1 or 3 on the main ply, so 3
            // sets both. The stored value is the SlottedParts code itself, and 0 clears the slot
            // settings.
            if (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)
            {
                BoltInspector.SlottedHoles = fillerData.nSlottedParts;
                BoltInspector.SlottedDirection = fillerData.nSlotDirection;
            }
            else
            {
                BoltInspector.SlottedHoles = 0;
                BoltInspector.SlottedDirection = 0;
            }
            if (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)
            {
                BoltInspector.SlottedHolesOnMain = fillerData.nSlottedParts;
                BoltInspector.SlottedDirectionOnMain = fillerData.nSlotDirection;
            }
            else
            {
                BoltInspector.SlottedHolesOnMain = 0;
                BoltInspector.SlottedDirectionOnMain = 0;
            }
            BoltInspector.BoltCheckingOnMain = true;
            BoltInspector.BoltPositionForGussetJoints = 2;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;
            // The first pass uses zero moment and the magnitudes of Nc and Vc.
            nRetVal = (BoltInspector.Check(0, Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed;
            // Only a positive Nc triggers the combined shear-and-tension verification, which gets
            // signed Nc and Vc plus |Mc|. Its result is ORed into the first one.
            if (m_dfNc[nTorsorsIndex] > 0.0)
            {
                nRetVal |= BoltInspector.BoltShearAndTensionVerification(m_dfNc[nTorsorsIndex], m_dfVc[nTorsorsIndex], Math.Abs(m_dfMc[nTorsorsIndex])) == CheckState.eVerificationIsMet ? kCheckPassed : kCheckFailed;
            }
            
            return nRetVal;
        }
        // Kh=1
        private eJointStatus checkGussetAtColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, 
                                                    JointFillerData fillerData, int nTorsorsIndex)
        {
            // Shear check of the gusset at the column for the bolted connection. First the full
            // column pattern width is checked against the axial component along the other
            // direction. Then the row height is used in an eccentric shear check against Vc.
            double dHeight = 0;
            double dWidth = 0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                dHeight += BoltPattern.IntermedDistRows[i];
            }
            for (int j = 0; j < BoltPattern.IntermedDistCols.Length; j++)
            {
                dWidth += BoltPattern.IntermedDistCols[j];
            }
            // The section width passed at construction is the sum of all column distances.
            // ObjectHeight is set from the rows only before the second check.
            ShearVerification shear = new ShearVerification(EC3Joints.SingleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern,
                                        dWidth, fillerData.dPlateThickness,
                                        m_PlateMaterial);
            shear.NumberOfIdenticalConnObjs = 1;
            shear.ShearCheckingOnMain = true;
            // CheckOnOtherDir, with the main-member flag set, handles the axial component. The
            // flag is cleared before the eccentric shear check.
            eJointStatus nRetVal = (shear.CheckOnOtherDir(Math.Abs(m_dfNc[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed;
            shear.ObjectHeight = dHeight;
            shear.ShearCheckingOnMain = false;
            shear.IsEccentric = true;
            return nRetVal | ((shear.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed);

        }
        // Kh=0, Kv=1
        private eJointStatus checkEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                          JointFillerData fillerData, int nTorsorsIndex, bool bIsEccentric)
        {
            // Shear check of the end plate. The height is the sum of all row distances, the
            // thickness and material are the end plate's, and the eccentric flag comes from the
            // column-geometry builder.
            double dHeight = 0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                dHeight += BoltPattern.IntermedDistRows[i];
            }
            ShearVerification shear = new ShearVerification(EC3Joints.SingleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern,
                                        dHeight, fillerData.dThicknessPg9,
                                        m_EndPlateMaterial);
            shear.NumberOfIdenticalConnObjs = 1;
            shear.IsEccentric = bIsEccentric;
            return (shear.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed;
        }
        //bolted connection
        private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the bolts joining bracing and gusset under the bracing axial force only. Ply
            // 0 is the gusset plate. Ply 1 is the bracing part the bolts pass through, chosen by
            // section shape and rotation.
            double[] thick = new double[2];
            double[] Fu = new double[2];
            thick[0] = fillerData.dPlateThickness;
            bool rotatedMainBeam;
            Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[1]), ((IBeam)m_joint.InputObjects[0]), out rotatedMainBeam);
            // For a flat section, the full width (not rotated) or height (rotated) is the bolted
            // thickness, since a flat has no separate web or flange. Other sections use the web
            // thickness when not rotated and the flange thickness when rotated.
            if (!rotatedMainBeam)
            {
                if (m_SecBeamData.SectionShape == "F") // if the section is FLAT
                {
                    thick[1] = m_SecBeamData.W;
                }
                else
                {
                    thick[1] = m_SecBeamData.tw;
                }
            }
            else
            {
                if (m_SecBeamData.SectionShape == "F") // if the section is FLAT
                {
                    thick[1] = m_SecBeamData.H;
                }
                else
                {
                    thick[1] = m_SecBeamData.tf;
                }
            }
            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_SecBeamData.Material.Fu;
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SingleGusset,
                                        new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                        BoltPattern, thick, Fu);
            // Shear planes are the larger of the connected-object count and the gusset count. Two
            // input objects with two centered gussets give max(1, 2) = 2.
            BoltInspector.NumberOfShearPlanes = Math.Max(m_joint.InputObjects.Count - 1, (fillerData.nGussetPlCentered == 2) ? 2 : 1);
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.BoltStandard = fillerData.sGDBoltsStandard;
            BoltInspector.BoltMaterial = fillerData.sGDBoltsMaterial;
            BoltInspector.BoltCheckingOnMain = true;

            // A flat gets no flange and its full width as web thickness, the same value as ply 1
            // when not rotated.
            if (m_SecBeamData.SectionShape == "F") // if the section is FLAT
            {
                BoltInspector.SecBeamFlange = 0;
                BoltInspector.BeamWebThickness = m_SecBeamData.W;
            }
            else
            {
                BoltInspector.SecBeamFlange = m_SecBeamData.tf;
                BoltInspector.BeamWebThickness = m_SecBeamData.tw;
            }
            // force that doesn't depend on profile type in the case of side 2
            BoltInspector.TiSum_OnPlate = ((fillerData.nGussetPlCentered == 2) ? 2 : 1) * fillerData.dPlateThickness;

            // force that depend on profile type in the case of side 2
            // Case of double T profile OR double section
            if (m_SecBeamData.SectionShape == "H" || m_SecBeamData.SectionShape == "O")
            {
                // Two plies of the bracing thickness are summed for these shapes and one
                // otherwise. The gusset sum above counts two plates for GussetPlCentered 2.
                BoltInspector.TiSum_OnBeam = 2 * thick[1];
            }
            // Case of T and other profiles
            else
            {
                BoltInspector.TiSum_OnBeam = thick[1];
            }
            BoltInspector.BoltPositionForGussetJoints = 0;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;
            
            // Only the axial magnitude is checked; moment and shear are passed as zero.
            return (BoltInspector.Check(0, Math.Abs(m_dfN[nTorsorsIndex]), 0) == CheckState.eVerificationIsMet) ? kCheckPassed : kCheckFailed;
        }
        // check weld on fold and web at EP connection
        private eJointStatus checkWeldOnEndPlate(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the welds of a welded end plate to the main beam. Ly is the end plate height
            // along the gusset and Lz its width across the beam. The top and bottom welds are
            // checked with |Mc|, signed Nc and Ly, and the side welds, when they exist, with |Vc|.
            eJointStatus nRetVal = kCheckPassed;
            double dLz = 0;
            double dLy = 0;
            // Height layout 0 uses the gusset length at the column and 1 the fixed height. Any
            // other value uses the gusset length plus both offsets, e.g. 260 + 20 + 20 = 300.
            if (fillerData.nHeightLayoutPg9 == 0)
            {
                dLy = m_dGussetLengthAtColumn;
            }
            else if (fillerData.nHeightLayoutPg9 == 1)
            {
                dLy = fillerData.dHeightPg9;
            }
            else
                dLy = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;

            double dMainBeamSection = 0;
            bool rotatedMainBeam;
            // The argument order passes the main beam first. Not rotated uses the section width;
            // rotated uses its height.
            Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[0]), ((IBeam)m_joint.InputObjects[1]), out rotatedMainBeam);
            if (!rotatedMainBeam)
                dMainBeamSection = m_MainBeamData.W;
            else
                dMainBeamSection = m_MainBeamData.H;
            // Width layout 0 is the full section and 1 the fixed width capped at the section. Any
            // other value is the section minus each positive offset.
            if (fillerData.nWidthLayoutPg9 == 0)
                dLz = dMainBeamSection;
            else if (fillerData.nWidthLayoutPg9 == 1)
                dLz = Math.Min(dMainBeamSection, fillerData.dWidthPg9);
            else
            {
                dLz = dMainBeamSection;
                if (fillerData.dWidthOffset1Pg9 > 0)
                    dLz -= fillerData.dWidthOffset1Pg9;
                if (fillerData.dWidthOffset2Pg9 > 0)
                    dLz -= fillerData.dWidthOffset2Pg9;
            }
            // Effective weld lengths remove two throat thicknesses from the width; e.g. Lz 200 and
            // throat 5 give 190 for the total, minimum and maximum. The welded materials are the
            // main beam and the end plate.
            WeldInfo weldInfo = new WeldInfo(1, fillerData.dBeamGussetWeldTh, dLz - 2 * fillerData.dBeamGussetWeldTh,
                                            dLz - 2 * fillerData.dBeamGussetWeldTh, dLz - 2 * fillerData.dBeamGussetWeldTh, new Material[] { m_MainBeamData.Material, m_EndPlateMaterial });
            WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
                                                new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

            Report.AddSection(Prompts.Instance["JCheck_WeldTopAndBottom"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nRetVal |= WeldInspector.CheckConditions();
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            nRetVal |= WeldInspector.CheckWeldFormula3(Math.Abs(m_dfMc[nTorsorsIndex]), 
                                    m_dfNc[nTorsorsIndex], dLy);
            // Recorded only on the first load case, so the summary lists this weld once.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(eWeldNames.kCreatEPG93Weld1),
                                                      Thickness = fillerData.dBeamGussetWeldTh});
            // Side welds exist only when the plate is narrower than the section by more than 1.5
            // throats on each side. Section 200, plate 180 and throat 5 give 10 > 7.5, so they are
            // checked. A full-width plate gives 0 and they are skipped.
            if (Math.Abs(dLz - dMainBeamSection) / 2 > 1.5 * fillerData.dBeamGussetWeldTh)
            {
                // The side welds run along the plate height, again minus two throats.
                weldInfo = new WeldInfo(2, fillerData.dBeamGussetWeldTh, dLy - 2 * fillerData.dBeamGussetWeldTh,
                                        dLy - 2 * fillerData.dBeamGussetWeldTh, dLy - 2 * fillerData.dBeamGussetWeldTh,
                                        new Material[] { m_MainBeamData.Material, m_EndPlateMaterial });
                WeldInspector = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
                                                    new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

                Report.AddSection(Prompts.Instance["JCheck_WeldSides"]);
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                nRetVal |= WeldInspector.CheckConditions();
                Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
                nRetVal |= WeldInspector.CheckWeldFormula4(Math.Abs(m_dfVc[nTorsorsIndex]));
            }

            return nRetVal;
        }
        /// <summary>
        /// Checks the weld of the gusset to the column, or to the end plate, under |Mc|, |Nc| and
        /// |Vc|. It uses the gusset length at the column minus two throats, on two weld lines.
        /// </summary>
        private eJointStatus checkWeldOnGusset(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Statuses are ORed as integers here and cast back on return, the same merging as
            // elsewhere.
            int nRetVal = (int)kCheckPassed;
            Material[] Materials = new Material[2];
            // Without an end plate, the first welded part is the main beam; with one, it takes the
            // plate material.
            if (fillerData.nCreateEndPlatePg9 == 0)
            {
                Materials[0] = m_MainBeamData.Material; //Material of the profile that is welded
            }
            else
            {
                Materials[0] = m_PlateMaterial; //Material of the the end plate
            }
            Materials[1] = m_PlateMaterial; //Material of the plate

            WeldInfo weldInfo = new WeldInfo(2, fillerData.dBeamGussetWeldTh, m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh,
                                            m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh, m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh, Materials);
            WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
                                                new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);
            // The chapter heading names the counterpart the gusset is welded to.
            if (fillerData.nCreateEndPlatePg9 == 0)
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetColumnConnection"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetEndPlateConnection"]);
            }
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nRetVal |= (int)WeldInspector.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            nRetVal |= (int)WeldInspector.CheckWeldFormula11(Math.Abs(m_dfMc[nTorsorsIndex]), 
                                Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]));
            // First load case only. The weld name depends on whether an end plate exists.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo(){
                            Name = (fillerData.nCreateEndPlatePg9 == 0) ? AstorJointsCalculation.Instance.getWeldName(eWeldNames.kCreatGG) :
                                                                          AstorJointsCalculation.Instance.getWeldName(eWeldNames.kCreatEPGG),
                            Thickness = fillerData.dBeamGussetWeldTh});

            return (eJointStatus)nRetVal;
        }

        // check the weld of the bracing/gusset plate connection from the bracing's habillage
        private eJointStatus checkWeldOnBracing(JointDesignReport Report, 
            RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the fillet welds between bracing and gusset under |N|. The weld lengths along
            // the top and bottom bracing edges come from ComputeWeldData4Bracing, which also sets
            // the m_dDiagHeightAtGusset value read below.
            eJointStatus nRetVal = kCheckPassed;
            double dWeldLengthTop, dWeldLengthBottom, dEdgeDistTop, dEdgeDistBottom;
            ComputeWeldData4Bracing(fillerData, BoltPattern, out dWeldLengthTop, out dWeldLengthBottom,
                                    out dEdgeDistTop, out dEdgeDistBottom);

            // GussetPlCentered 1 counts each weld length twice before throats are removed, e.g. a
            // top length of 120 becomes 240 and L1 = 230 with a throat of 5.
            if (fillerData.nGussetPlCentered == 1)
            {
                dWeldLengthTop *= 2;
                dWeldLengthBottom *= 2;
            }
            // Effective lengths remove two throats. Top 120, bottom 80, throat 5 and not centered
            // give L1 = 110 and L2 = 70, so total 180, minimum 70 and maximum 110.
            double dL1 = dWeldLengthTop - 2 * fillerData.dDiagGussetWeldTh;
            double dL2 = dWeldLengthBottom - 2 * fillerData.dDiagGussetWeldTh;
            WeldInfo weldInfo = new WeldInfo(2, fillerData.dDiagGussetWeldTh, dL1 + dL2, Math.Min(dL1, dL2), Math.Max(dL1, dL2), 
                                            new Material[] { m_SecBeamData.Material, m_PlateMaterial});
            WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
                                                new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);
            // Any centered layout counts two identical weld groups.
            WeldInspector.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered >= 1) ? 2 : 1;

            Report.AddChapter(Prompts.Instance["JCheck_BracingGussetConnection"]);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nRetVal |= WeldInspector.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Non-W sections with GussetPlCentered other than 1 use a simplified verification: one
            // weld group with the total length and the top edge distance. Otherwise two groups are
            // used, pairing the top edge distance with L2 and the bottom edge distance with L1.
            bool bSimplifiedVer = (m_SecBeamData.SectionShape != "W" && fillerData.nGussetPlCentered != 1) ? true : false;
            double[] len = new double[2];
            double[] dGwe = new double[2];   double[] dAwe = new double[2];
            double[] shapeTi = new double[2];
            len[0] = dEdgeDistTop;
            dGwe[0] = dL1 + dL2;
            shapeTi[0] = fillerData.dDiagGussetWeldTh;
            if (!bSimplifiedVer)
            {
                len[1] = dEdgeDistBottom;
                dGwe[0] = dL2;
                dGwe[1] = dL1;
                shapeTi[1] = fillerData.dDiagGussetWeldTh;
            }

            // Each group's throat, length and edge distance feed the formula, with one weld per
            // group and the bracing height at the gusset.
            nRetVal |= WeldInspector.CheckWeldFormula10(Math.Abs(m_dfN[nTorsorsIndex]), shapeTi, dGwe, len,
                            new int[] { 1, 1 }, m_dDiagHeightAtGusset);
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(eWeldNames.kCreatDGDGWeld1),
                    Thickness = fillerData.dDiagGussetWeldTh
                });

            return nRetVal;
        }
        /// <summary>
        /// Finds where the bracing crosses the gusset and the weld lengths from each bracing edge
        /// to the gusset outline along the bracing axis. It also finds the edge distances from the
        /// bracing start and the gusset length along the main beam face. m_dDiagHeightAtGusset and
        /// m_dGussetLengthAtColumn are written as side effects.
        /// </summary>
        private void ComputeWeldData4Bracing(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dWeldLengthTop,
                                    out double dWeldLengthBottom, out double dEdgeDistTop, out double dEdgeDistBottom)
        {
            dWeldLengthTop = 0; dWeldLengthBottom = 0;
            dEdgeDistTop = 0; dEdgeDistBottom = 0;
            IPoint3d ptOrig;
            IVector3d xAxis;
            IVector3d vDir;
            double dDistanceOblong;
            // Outline and frame of the gusset: ptOrig lies on the gusset, xAxis runs along the
            // bracing and vDir across it.
            IAugPolygon3d poly = CalculateGussetPoly(fillerData, out ptOrig, out xAxis, out vDir, out dDistanceOblong);
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            IPoint3dArray intPts;
            try
            {
                // get the intersection points between gusset plate and beam
                var _intPts = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
                // A line across the bracing through ptOrig is intersected with the detailed
                // bracing body.
                ILine3d ln = new Line3dClass();
                ln.CreateFromVectorAndPoint(ptOrig, vDir);
                intPts = _intPts.intersectWithLine(ln);
            }
            catch (Exception)
            {
                // compute the intercection between the profile section and gusset plate
                IAugPolygon3d profAugPoly = secBeam.getProfType().getOuterAugPolygon(true, 0.000001, false, false);
                // When the modeler call throws, the bracing's outer profile is moved into a plane
                // through ptOrig and intersected with the same line instead.
                IPlane pl = new planeClass();
                pl.CreateFromPointAndNormal(ptOrig, profAugPoly.Normal());
                profAugPoly.Project(pl, profAugPoly.Normal());
                // get the intersection points between gusset plate and beam
                ILine3d ln = new Line3dClass();
                ln.CreateFromVectorAndPoint(ptOrig, vDir);
                intPts = profAugPoly.IntersectWithCurve(ln);
            }
            // check if the points do not exist (low precision of the software for some cases)
            if (intPts.Count == 0 || intPts.Count == 1)
            {
                bool bRotatedMainBeam;
                Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);
                double dBeamThickness = 0;
                if (!bRotatedMainBeam)
                {
                    dBeamThickness = m_SecBeamData.H;
                }
                else
                {
                    dBeamThickness = m_SecBeamData.W;
                }
                IPoint3d ptWeld1, ptWeld2;
                Utils.movePoint(ptOrig, vDir, dBeamThickness / 2, out ptWeld1);
                Utils.movePoint(ptOrig, vDir, -dBeamThickness / 2, out ptWeld2);
                intPts.Add(ptWeld1);
                intPts.Add(ptWeld2);
            }
            {
                // Sorted along vDir, the first and last points are the two bracing edges.
                Utils.SortPoints(ref intPts, vDir);
                ILine3d ln = new Line3dClass();
                // From each edge, a line along the bracing axis meets the gusset outline. After
                // sorting along xAxis the first hit is taken, and its distance to the edge is that
                // edge's weld length.
                ln.CreateFromVectorAndPoint(intPts[0], xAxis);
                var intPtsArray = poly.IntersectWithCurve(ln);
                Utils.SortPoints(ref intPtsArray, xAxis);
                dWeldLengthTop = intPtsArray[0].DistanceTo(intPts[0]);
                ln.CreateFromVectorAndPoint(intPts[intPts.Count - 1], xAxis);
                intPtsArray = poly.IntersectWithCurve(ln);
                Utils.SortPoints(ref intPtsArray, xAxis);
                dWeldLengthBottom = intPtsArray[0].DistanceTo(intPts[intPts.Count - 1]);
                // The bracing start point is projected along xAxis onto the plane through ptOrig
                // normal to xAxis. It is then projected orthogonally onto the plane spanned by
                // xAxis and vDir, and edge distances are measured from there.
                IPoint3d orthoProj = new Point3dClass();
                orthoProj.setFrom(secBeam.StartPoint);
                IPlane plorthoProj = new planeClass();
                plorthoProj.CreateFromPointAndNormal(ptOrig, xAxis);
                orthoProj.Project(plorthoProj, xAxis);
                plorthoProj.CreateFromPointAndNormal(ptOrig, xAxis.CrossProduct(vDir));
                orthoProj.orthoProject(plorthoProj);
                dEdgeDistTop = orthoProj.DistanceTo(intPts[0]);
                dEdgeDistBottom = orthoProj.DistanceTo(intPts[intPts.Count - 1]);
                // Distance between the two edges, later used as the bracing height in the bracing
                // weld formula.
                m_dDiagHeightAtGusset = intPts[0].DistanceTo(intPts[intPts.Count - 1]);
            }
            // The two outline vertices nearest the main beam face plane are found. With <=, a
            // later vertex at equal distance wins, and the second search skips the first vertex
            // found.
            IPlane pl1;
            Utils.getBeamFacePlane(mainBeam, secBeam, out pl1);
            int i = 0; int j = 0;
            double m = Double.MaxValue;
            for (int k = 0; k < poly.Vertices.Count; k++)
            {
                double d = pl1.get_DistanceTo(poly.Vertices[k]);
                if (d <= m)
                {
                    m = d;
                    i = k;
                }
            }
            IPoint3d point1 = new Point3dClass();
            point1.setFrom(poly.Vertices[i]);
            m = Double.MaxValue;
            for (int k = 0; k < poly.Vertices.Count; k++)
            {
                double d = pl1.get_DistanceTo(poly.Vertices[k]);
                if (d <= m && k != i)
                {
                    m = d;
                    j = k;
                }

            }
            IPoint3d point2 = new Point3dClass();
            point2.setFrom(poly.Vertices[j]);
            // Their distance is the gusset length at the column, which the gusset-to-column weld
            // check reads.
            m_dGussetLengthAtColumn = point1.DistanceTo(point2);
        }
        // find the edges of the stiffeners
        // dStiff1Width is for the left stiffener when looking the joint from top + can be 0 (no stiffener)
        // dStiff2Width is for the right stiffener when looking the joint from top + can be 0 (no stiffener)
        private void getStiffenerWidth(JointFillerData fillerData, out double dStiff1Width, out double dStiff2Width)
        {
            // Widths stay zero when there is no stiffener or when an intersection below finds
            // nothing. Otherwise the method picks a bracing corner, finds the opposite bracing
            // side across its width, and intersects the main beam across its height to measure the
            // space on each side of the gusset plate. The plate thickness and the stiffener side
            // setting then reduce the two results.
            dStiff1Width = 0;
            dStiff2Width = 0;
            if (fillerData.nStiffener == 0) return;
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            IPoint3d ptOrig = secBeam.PhysicalCSMid.Origin;
            IVector3d xAxis = secBeam.PhysicalCSMid.XAxis;
            ICS3d cs = null;
            eBeamEnd end = default(eBeamEnd);
            // Cut coordinate system of the bracing at the main beam, and which bracing end is cut;
            // both steer the directions below.
            secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref end);
            IVector3d vBeamZDir = cs.ZAxis;
            IPoint3d ptSecPrfOnEdge = cs.Origin;
            if (end == eBeamEnd.kBeamStart)
                xAxis.Multiply(-1);         // to get the direction over the beam
            IPlane pl = new planeClass();
            bool bRotatedMainBeam;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);
            IVector3d vDirWidth, vDirHeight;
            // Width and height directions swap with rotation: not rotated uses the bracing Z as
            // width and Y as height.
            if (!bRotatedMainBeam)
            {
                vDirWidth = secBeam.PhysicalCSMid.ZAxis;
                vDirHeight = secBeam.PhysicalCSMid.YAxis;
            }
            else
            {
                vDirWidth = secBeam.PhysicalCSMid.YAxis;
                vDirHeight = secBeam.PhysicalCSMid.ZAxis;
            }
            // compute the section for the normal
            IPoint3d point = cs.Origin;
            IPlane plane = new planeClass();
            IPoint3d pointProjOnFace = new Point3dClass();
            // Moves point, which starts at the cut origin, by the gap against the cut Z axis.
            // vBeamZDir is then restored to a unit vector in its original sense for the plane
            // below.
            vBeamZDir.Normalize();
            vBeamZDir.Multiply(-fillerData.dDistBtwBeams);
            point.Add(vBeamZDir);
            vBeamZDir.Multiply(-1);
            vBeamZDir.Normalize();
            plane.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, xAxis);
            // computing the points for ortogonal projection
            IPoint3d ptCornerLeftHigh, ptCornerLeftLow, ptCornerRightHigh, ptCornerRightLow;
            IVector3d topDir;
            // Four corner reference points of the bracing profile in world coordinates. Each is
            // projected onto the plane through the main beam origin, then along the bracing axis
            // onto the plane at the gap from the cut.
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X3Y_TopLeft, out ptCornerLeftHigh, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X5Y_TopRight, out ptCornerLeftLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X1Y_BottomRight, out ptCornerRightLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X7Y_BottomLeft, out ptCornerRightHigh, out topDir);
            ptCornerLeftHigh.orthoProject(plane);
            ptCornerLeftLow.orthoProject(plane);
            ptCornerRightLow.orthoProject(plane);
            ptCornerRightHigh.orthoProject(plane);

            plane.CreateFromPointAndNormal(point, vBeamZDir);
            IPoint3d pointProjOnFaceLeftHigh = new Point3dClass();
            IPoint3d pointProjOnFaceLeftLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightHigh = new Point3dClass();

            pointProjOnFaceLeftHigh.setFrom(ptCornerLeftHigh);
            pointProjOnFaceLeftHigh.Project(plane, xAxis);
            pointProjOnFaceLeftLow.setFrom(ptCornerLeftLow);
            pointProjOnFaceLeftLow.Project(plane, xAxis);
            pointProjOnFaceRightLow.setFrom(ptCornerRightLow);
            pointProjOnFaceRightLow.Project(plane, xAxis);
            pointProjOnFaceRightHigh.setFrom(ptCornerRightHigh);
            pointProjOnFaceRightHigh.Project(plane, xAxis);

            // Starting from the smallest double and keeping larger distances, this selects the
            // corner whose two projections lie farthest apart. Ties keep the earlier corner.
            double dMinDistProjection = double.MinValue;
            double distanceProj = ptCornerLeftHigh.DistanceTo(pointProjOnFaceLeftHigh);
            if (dMinDistProjection < distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftHigh;
            }
            distanceProj = ptCornerLeftLow.DistanceTo(pointProjOnFaceLeftLow);
            if (dMinDistProjection < distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftLow;
            }
            distanceProj = ptCornerRightLow.DistanceTo(pointProjOnFaceRightLow);
            if (dMinDistProjection < distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightLow;
            }
            distanceProj = ptCornerRightHigh.DistanceTo(pointProjOnFaceRightHigh);
            if (dMinDistProjection < distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightHigh;
            }
            // Plane through the chosen point, normal to the bracing axis; ptOrig is later
            // projected onto it.
            pl.CreateFromPointAndNormal(point, xAxis);
            ILine3d ln = new Line3dClass();
            ln.CreateFromVectorAndPoint(point, vDirWidth);
            IPoint3dArray intPts;
            try
            {
                // The simple bracing body is tried first, and the true-solid centre-line body when
                // the simple one gives no hit.
                var secAstModeler = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
                intPts = secAstModeler.intersectWithLine(ln);
                if (intPts.Count == 0)
                {
					var secAstModeler2 = secBeam.getAstModeler(eBodyContext.kTrueSolidCenterLine);
					intPts = secAstModeler2.intersectWithLine(ln);
                }
                // Of the first and last hits, the one farther from the chosen point is kept.
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                // if it is not a profile, it has marking lines, but the intersectWithLines
                // method cannot be applied - try to intersect the outer profile with the vector
                IAugPolygon3d augPrfOuter = secBeam.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                // If the body intersection throws, the profile outline is placed at the cut end,
                // flattened onto a plane through the chosen point and intersected with the same
                // width line.
                augPrfOuter.TransformBy(secBeam.getMatSysAsXY2Sys());
                if (end == eBeamEnd.kBeamStart)
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSEnd.Matrix3d);
                }
                IPlane planeProf = new planeClass();
                planeProf.CreateFromPointAndNormal(point, secBeam.PhysicalCSMid.XAxis);
                augPrfOuter.orthoProject(planeProf);
                intPts = augPrfOuter.IntersectWithCurve(ln);
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
                //find the width of the layer where the plate must be welded
                IVector3d vRefPointVect = pointProjOnFace.Subtract(point);
                IVector3d vecPrfAxis = secBeam.PhysicalCSMid.YAxis;
                IVector3d _Dir = secBeam.PhysicalCSMid.ZAxis;
                IVector3d vecToUpLayer = mainBeam.PhysicalCSMid.YAxis;
                IVector3d vecMainBeamZ = mainBeam.PhysicalCSMid.ZAxis;
                bool bOnBeamY = vecPrfAxis.IsParallelWith(vecToUpLayer);
                bool bOnBeamZ = vecPrfAxis.IsParallelWith(vecMainBeamZ);
                IProfType prfType = secBeam.getProfType();
                double dWidthOfRegion;

                // In this fallback the hit is replaced. The point is moved from the chosen point
                // toward the hit by the bracing width (when profile Y is parallel to either main
                // beam axis) or by its height (otherwise).
                if (bOnBeamY || bOnBeamZ)
                {
                    dWidthOfRegion = m_SecBeamData.W;
                }
                else
                {
                    dWidthOfRegion = m_SecBeamData.H;
                }
                pointProjOnFace.setFrom(point);
                vRefPointVect.Normalize();
                vRefPointVect.Multiply(dWidthOfRegion);
                pointProjOnFace.Add(vRefPointVect);
            }
            vBeamZDir = cs.ZAxis;
            ptSecPrfOnEdge = cs.Origin;
            ptOrig.orthoProject(pl);
            IPlane firstPlaneProf = new planeClass();
            IPlane secondPlaneProf = new planeClass();
            IVector3d dirJCSZ = new Vector3dClass();
            dirJCSZ.setFrom(m_JointCS.ZAxis);
            dirJCSZ.Multiply(-1);
            // Face coordinate system of the main beam at the joint origin, looking against the
            // joint Z axis. Its plane receives the projected offset direction.
            ICS3d csFace = mainBeam.getFaceCSAtPoint(m_JointCS.Origin, dirJCSZ, true, true);
            firstPlaneProf.CreateFromPointAndNormal(csFace.Origin, csFace.ZAxis);
            IVector3d secVect = pointProjOnFace.Subtract(point);
            // Unless the chamfer code is 3, a non-zero Projection3 shifts the far point by that
            // amount along the offset direction flattened into the face plane.
            if (fillerData.nChamfer != 3 && Math.Abs(fillerData.dProjection3) > 0.000001)
            {
                secVect.Project(firstPlaneProf);
                secVect.Normalize();
                secVect.Multiply(fillerData.dProjection3);
                pointProjOnFace.Add(secVect);
                secVect.Multiply(fillerData.dProjection3);
                secVect.Normalize();
            }
            secondPlaneProf.CreateFromPointAndNormal(pointProjOnFace, secVect);

            // get the direction of the bracing member
            secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref end);
            // The direction from the bracing toward the main beam is the cut Z reversed. Start and
            // end are swapped when the end is cut, so the bracing axis vector points from the cut
            // end outward.
            IVector3d vDirToMainBeam = cs.ZAxis;
            vDirToMainBeam.Multiply(-1);
            vDirToMainBeam.Normalize();
            IPoint3d ptBeamStart, ptBeamEnd;
            if (end == eBeamEnd.kBeamEnd)
            {
                ptBeamStart = secBeam.EndPoint;
                ptBeamEnd = secBeam.StartPoint;
            }
            else
            {
                ptBeamEnd = secBeam.EndPoint;
                ptBeamStart = secBeam.StartPoint;
            }
            IVector3d vecBeamAxis = ptBeamEnd.Subtract(ptBeamStart);
            vecBeamAxis.Normalize();
            IVector3d vecStiffenerWeldDirOnBeam;
            // A bracing parallel to the direction toward the main beam gives no cross product, so
            // the widths stay zero.
            if (!(vDirToMainBeam.IsParallelWith(vecBeamAxis)))
            {
                vecStiffenerWeldDirOnBeam = vDirToMainBeam.CrossProduct(vecBeamAxis);
            }
            else
            {
                return;
            }
            vecStiffenerWeldDirOnBeam.Normalize();
            // Helper directions built from the weld direction, the bracing axis and the direction
            // to the main beam. The weld direction is the one used to sort intersection points
            // below.
            IVector3d vecSecProfLatDir = vecStiffenerWeldDirOnBeam.CrossProduct(vecBeamAxis);
            vecSecProfLatDir.Normalize();
            IVector3d vecToUpperLayer = vecStiffenerWeldDirOnBeam.CrossProduct(vDirToMainBeam);
            vecToUpperLayer.Normalize();
            vDirToMainBeam.CrossProduct(vecToUpperLayer).Normalize();
            ILine3d lineIntEdge = new Line3dClass();
            lineIntEdge.CreateFromVectorAndPoint(ptOrig, vDirHeight);
            vecSecProfLatDir.Multiply(-1);
            IPoint3dArray intPtArrayOnUpLayer;
            IPoint3d _Pt1PrfMainBeam, _Pt2PrfMainBeam;
            try
            {
                // The width line through the chosen point is intersected again with the detailed
                // bracing body, falling back to the centre-line body.
                intPtArrayOnUpLayer = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(ln);
                if (intPtArrayOnUpLayer.Count == 0)
                {
                    intPtArrayOnUpLayer = secBeam.getAstModeler(eBodyContext.kTrueSolidCenterLine).intersectWithLine(ln);
                }
                if (intPtArrayOnUpLayer.Count > 0)
                {
                    Utils.SortPoints(ref intPtArrayOnUpLayer, vecStiffenerWeldDirOnBeam);
                    _Pt1PrfMainBeam = intPtArrayOnUpLayer[0];
                    _Pt2PrfMainBeam = intPtArrayOnUpLayer[intPtArrayOnUpLayer.Count - 1];
                    IPoint3d ptTmp = new Point3dClass();
                    // With a centered gusset, the first point moves halfway toward the second, to
                    // their midpoint: points 10 apart move it by 5.
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        IVector3d vecHalf = _Pt1PrfMainBeam.Subtract(_Pt2PrfMainBeam);
                        double dHalfDist = _Pt1PrfMainBeam.DistanceTo(_Pt2PrfMainBeam) / 2;
                        vecHalf.Normalize();
                        vecHalf.Multiply(-dHalfDist);
                        _Pt1PrfMainBeam.Add(vecHalf);
                    }
                    // The reference point is projected along the bracing axis onto the plane
                    // through the main beam origin normal to the cut Z. A line across the height
                    // through it then meets the main beam body.
                    pl.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, vBeamZDir);
                    _Pt1PrfMainBeam.Project(pl, xAxis);

                    ptTmp.setFrom(_Pt1PrfMainBeam);
                    var secMainBeam = mainBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);

                    lineIntEdge.CreateFromVectorAndPoint(_Pt1PrfMainBeam, vDirHeight);
                    intPtArrayOnUpLayer = secMainBeam.intersectWithLine(lineIntEdge);
                    if (intPtArrayOnUpLayer.Count > 0)
                    {
                        Utils.SortPoints(ref intPtArrayOnUpLayer, vecStiffenerWeldDirOnBeam);
                        _Pt1PrfMainBeam = intPtArrayOnUpLayer[0];
                        _Pt2PrfMainBeam = intPtArrayOnUpLayer[intPtArrayOnUpLayer.Count - 1];

                        // The distances from the reference point to the outermost main beam hits
                        // are the raw widths on the two sides.
                        dStiff1Width = _Pt1PrfMainBeam.DistanceTo(ptTmp);
                        dStiff2Width = _Pt2PrfMainBeam.DistanceTo(ptTmp);
                        // Centered: half the plate thickness comes off both sides, so 100 and 100
                        // with t = 10 give 95 and 95; stiffener 1 keeps only the first side and 2
                        // only the second. Not centered: the first side loses the full thickness
                        // whenever it is kept, so a two-sided case gives 90 and 100.
                        if (fillerData.nGussetPlCentered != 0)
                        {
                            dStiff1Width -= fillerData.dPlateThickness / 2;
                            dStiff2Width -= fillerData.dPlateThickness / 2;
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                            }
                            else if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                        }
                        else
                        {
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                                dStiff1Width -= fillerData.dPlateThickness;
                            }
                            else if (fillerData.nStiffener == 2)
                            {
                                dStiff1Width = 0;
                            }
                            else
                            {
                                dStiff1Width -= fillerData.dPlateThickness;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // if it is not a profile, it has marking lines, but the intersectWithLines
                // method cannot be applied - try to intersect the outer profile with the vector
                IAugPolygon3d augPrfOuter = secBeam.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                // Fallback when the body intersection throws: the profile outline is moved to the
                // cut end, flattened through ptOrig and crossed along the height direction.
                augPrfOuter.TransformBy(secBeam.getMatSysAsXY2Sys());
                if (end == eBeamEnd.kBeamStart)
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSEnd.Matrix3d);
                }
                IPlane planeProf = new planeClass();
                planeProf.CreateFromPointAndNormal(ptOrig, xAxis);
                lineIntEdge.CreateFromVectorAndPoint(ptOrig, vDirHeight);
                augPrfOuter.orthoProject(planeProf);
                intPtArrayOnUpLayer = augPrfOuter.IntersectWithCurve(lineIntEdge);
                if (intPtArrayOnUpLayer.Count > 0)
                {
                    // take into account just the points on the visible side
                    Utils.SortPoints(ref intPtArrayOnUpLayer, vecStiffenerWeldDirOnBeam);
                    _Pt1PrfMainBeam = intPtArrayOnUpLayer[0];         //it works also for the rotated profiles
                    _Pt2PrfMainBeam = intPtArrayOnUpLayer[intPtArrayOnUpLayer.Count - 1];
                    IPoint3d ptTmp = new Point3dClass();
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        IVector3d vecHalf = _Pt1PrfMainBeam.Subtract(_Pt2PrfMainBeam);
                        double dHalfDist = _Pt1PrfMainBeam.DistanceTo(_Pt2PrfMainBeam) / 2;
                        vecHalf.Normalize();
                        vecHalf.Multiply(-dHalfDist);
                        _Pt1PrfMainBeam.Add(vecHalf);
                    }
                    pl.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, vBeamZDir);
                    _Pt1PrfMainBeam.Project(pl, xAxis);

                    ptTmp.setFrom(_Pt1PrfMainBeam);

                    //find the width of the layer where the stiff must be welded
                    IPoint3d _Pt3OriginProf = mainBeam.PhysicalCSMid.Origin;
                    IVector3d _Dir1 = secBeam.PhysicalCSMid.YAxis;
                    IVector3d _Dir2 = secBeam.PhysicalCSMid.ZAxis;
                    IVector3d vecMainBeamY = mainBeam.PhysicalCSMid.YAxis;
                    IVector3d vecMainBeamZ = mainBeam.PhysicalCSMid.ZAxis;
                    bool bOnBeamY = vecMainBeamY.IsParallelWith(_Dir1);
                    bool bOnBeamZ = vecMainBeamY.IsParallelWith(_Dir2);
                    IProfType profType = mainBeam.getProfType();
                    double dSectionOnBeamWidth;
                    // The main beam section extent (width or height, chosen by axis parallelism)
                    // gives two stiffener edges at ±half that extent from the main beam origin,
                    // projected into the plane through the reference point.
                    if (bOnBeamY || bOnBeamZ)
                    {
                        dSectionOnBeamWidth = m_MainBeamData.W;
                    }
                    else
                    {
                        dSectionOnBeamWidth = m_MainBeamData.H;
                    }
                    IPlane _SecondPlaneupperLayerProf = new planeClass();
                    _SecondPlaneupperLayerProf.CreateFromPointAndNormal(_Pt1PrfMainBeam, mainBeam.PhysicalCSMid.XAxis);
                    _Pt3OriginProf.orthoProject(_SecondPlaneupperLayerProf);
                    IPoint3d _PtUpProfSunnyFace = new Point3dClass();
                    IPoint3d _PtUpProfShadowFace = new Point3dClass();
                    _PtUpProfSunnyFace.setFrom(_Pt3OriginProf);
                    _PtUpProfShadowFace.setFrom(_Pt3OriginProf);
                    // vDirHeight is scaled to half the extent, used in both senses, and flipped
                    // back to its original sense. Its length stays scaled afterwards.
                    vDirHeight.Normalize();
                    vDirHeight.Multiply(dSectionOnBeamWidth / 2);
                    _PtUpProfSunnyFace.Add(vDirHeight);
                    vDirHeight.Multiply(-1);
                    _PtUpProfShadowFace.Add(vDirHeight);
                    IPoint3dArray _StiffenerIntPts = new Point3dArrayClass();
                    _StiffenerIntPts.Add(_PtUpProfShadowFace);
                    _StiffenerIntPts.Add(_PtUpProfSunnyFace);
                    vDirHeight.Multiply(-1);
                    // Sorted along the weld direction, the two edges feed the same width
                    // computation and plate-thickness rules as the main branch.
                    Utils.SortPoints(ref _StiffenerIntPts, vecStiffenerWeldDirOnBeam);
                    _Pt1PrfMainBeam = _StiffenerIntPts[0];
                    _Pt2PrfMainBeam = _StiffenerIntPts[1];
                    dStiff1Width = _Pt1PrfMainBeam.DistanceTo(ptTmp);
                    dStiff2Width = _Pt2PrfMainBeam.DistanceTo(ptTmp);
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        dStiff1Width -= fillerData.dPlateThickness / 2;
                        dStiff2Width -= fillerData.dPlateThickness / 2;
                        if (fillerData.nStiffener == 1)
                        {
                            dStiff2Width = 0;
                        }
                        else if (fillerData.nStiffener == 2)
                        {
                            dStiff1Width = 0;
                        }
                    }
                    else
                    {
                        if (fillerData.nStiffener == 1)
                        {
                            dStiff2Width = 0;
                            dStiff1Width -= fillerData.dPlateThickness;
                        }
                        else if (fillerData.nStiffener == 2)
                        {
                            dStiff1Width = 0;
                        }
                        else
                        {
                            dStiff1Width -= fillerData.dPlateThickness;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the gusset-to-column bolt pattern, its left offset and the column force
        /// components. It first derives the gusset length on the main beam face and the position of
        /// the bracing axis on it. For connection types below 2 it returns after storing that
        /// length. Otherwise it lays out rows along the column and columns across the main beam,
        /// then sets Nc, Vc and Mc per load case from the bolt group centroid eccentricity.
        /// </summary>
        private void getBoltPatternOnColumn_BoltedConnection(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnBracing,
                            out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, out bool bIsEccentric)
        {
            bIsEccentric = false;
            dLeftOffset = 0; dRightOffset = 0;
            BoltPattern = new RectangularBoltPattern(m_DesignSystem);
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            IPoint3d ptOrig = secBeam.PhysicalCSMid.Origin;
            IVector3d xAxis = secBeam.PhysicalCSMid.XAxis;
            ICS3d cs = null;
            eBeamEnd end = default(eBeamEnd);
            // Cut coordinate system and cut end of the bracing at the main beam. The bracing X
            // axis is reversed when the start is cut.
            secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref end);
            IVector3d vBeamZDir = cs.ZAxis;
            IPoint3d ptSecPrfOnEdge = cs.Origin;
            if (end == eBeamEnd.kBeamStart)
                xAxis.Multiply(-1);         // to get the direction over the beam
            IPlane pl = new planeClass();
            bool bRotatedMainBeam;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);
            IVector3d vDirWidth, vDirHeight;
            if (!bRotatedMainBeam)
            {
                vDirWidth = secBeam.PhysicalCSMid.ZAxis;
                vDirHeight = secBeam.PhysicalCSMid.YAxis;
            }
            else
            {
                vDirWidth = secBeam.PhysicalCSMid.YAxis;
                vDirHeight = secBeam.PhysicalCSMid.ZAxis;
            }
            // compute the section for the normal
            IPoint3d point = cs.Origin;
            IPlane plane = new planeClass();
            // point is moved from the cut origin by the gap against cut Z. vBeamZDir is then
            // restored to a unit vector in its original sense.
            vBeamZDir.Normalize();
            vBeamZDir.Multiply(-fillerData.dDistBtwBeams);
            point.Add(vBeamZDir);
            vBeamZDir.Multiply(-1);
            vBeamZDir.Normalize();
            // Corners are projected onto a plane through the bracing end opposite the cut.
            if (eBeamEnd.kBeamStart == end)
            {
                plane.CreateFromPointAndNormal(secBeam.PhysicalCSEnd.Origin, xAxis);
            }
            else
            {
                plane.CreateFromPointAndNormal(secBeam.PhysicalCSStart.Origin, xAxis);
            }
            // computing the points for ortogonal projection
            IPoint3d ptCornerLeftHigh, ptCornerLeftLow, ptCornerRightHigh, ptCornerRightLow;
            IVector3d topDir;
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X3Y_TopLeft, out ptCornerLeftHigh, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X5Y_TopRight, out ptCornerLeftLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X1Y_BottomRight, out ptCornerRightLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X7Y_BottomLeft, out ptCornerRightHigh, out topDir);

            ptCornerLeftHigh.orthoProject(plane);
            ptCornerLeftLow.orthoProject(plane);
            ptCornerRightLow.orthoProject(plane);
            ptCornerRightHigh.orthoProject(plane);

            plane.CreateFromPointAndNormal(point, vBeamZDir);
            IPoint3d pointProjOnFaceLeftHigh = new Point3dClass();
            IPoint3d pointProjOnFaceLeftLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightHigh = new Point3dClass();

            pointProjOnFaceLeftHigh.setFrom(ptCornerLeftHigh);
            pointProjOnFaceLeftHigh.Project(plane, xAxis);
            pointProjOnFaceLeftLow.setFrom(ptCornerLeftLow);
            pointProjOnFaceLeftLow.Project(plane, xAxis);
            pointProjOnFaceRightLow.setFrom(ptCornerRightLow);
            pointProjOnFaceRightLow.Project(plane, xAxis);
            pointProjOnFaceRightHigh.setFrom(ptCornerRightHigh);
            pointProjOnFaceRightHigh.Project(plane, xAxis);

            // Starting from the largest double and keeping smaller distances, this selects the
            // corner whose two projections are closest. Ties keep the earlier corner.
            double dMinDistProjection = double.MaxValue;
            double distanceProj = ptCornerLeftHigh.DistanceTo(pointProjOnFaceLeftHigh);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftHigh;
            }
            distanceProj = ptCornerLeftLow.DistanceTo(pointProjOnFaceLeftLow);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftLow;
            }
            distanceProj = ptCornerRightLow.DistanceTo(pointProjOnFaceRightLow);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightLow;
            }
            distanceProj = ptCornerRightHigh.DistanceTo(pointProjOnFaceRightHigh);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightHigh;
            }
            // insert the top point of the proffile
            IPoint3d pointProjOnFace = new Point3dClass();
            // pointSec keeps the selected corner; pointProjOnFace becomes the opposite side of the
            // bracing across its width.
            IPoint3d pointSec = new Point3dClass();
            pointSec.setFrom(point);
            pl.CreateFromPointAndNormal(point, xAxis);
            ILine3d ln = new Line3dClass();
            ln.CreateFromVectorAndPoint(point, vDirWidth);
            IPoint3dArray intPts;
            double dIntIntWidth;
            try
            {
                // The simple body is tried first and the centre-line body if it gives no hit. Of
                // the outermost hits, the one farther from the corner is kept. No hit at all
                // returns with the empty pattern and no forces written.
                var secAstModeler = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
                intPts = secAstModeler.intersectWithLine(ln);
                if (intPts.Count == 0)
                {
					var secAstModeler2 = secBeam.getAstModeler(eBodyContext.kTrueSolidCenterLine);
					intPts = secAstModeler2.intersectWithLine(ln);
                }
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                // if it is not a profile, it has marking lines, but the intersectWithLines
                // method cannot be applied - try to intersect the outer profile with the vector
                IAugPolygon3d augPrfOuter = secBeam.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                // If the body intersection throws, the profile outline at the cut end is used. The
                // far side is then placed the bracing width or height from the corner, along the
                // direction to the hit.
                augPrfOuter.TransformBy(secBeam.getMatSysAsXY2Sys());
                if (end == eBeamEnd.kBeamStart)
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSEnd.Matrix3d);
                }
                IPlane planeProf = new planeClass();
                planeProf.CreateFromPointAndNormal(pointSec, secBeam.PhysicalCSMid.XAxis);
                augPrfOuter.orthoProject(planeProf);
                intPts = augPrfOuter.IntersectWithCurve(ln);
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
                //find the width of the layer where the plate must be welded
                IVector3d vRefPointVect = pointProjOnFace.Subtract(pointSec);

                IVector3d vecPrfAxis = secBeam.PhysicalCSMid.YAxis;
                IVector3d _Dir = secBeam.PhysicalCSMid.ZAxis;
                IVector3d vecToUpLayer = mainBeam.PhysicalCSMid.YAxis;
                IVector3d vecStiffenerWeldDirOnBeam = mainBeam.PhysicalCSMid.ZAxis;
                bool bOnBeamY = vecPrfAxis.IsParallelWith(vecToUpLayer);
                bool bOnBeamZ = vecPrfAxis.IsParallelWith(vecStiffenerWeldDirOnBeam);
                IProfType prfType = secBeam.getProfType();
                double dWidthOfRegion;

                if (bOnBeamY || bOnBeamZ)
                {
                    dWidthOfRegion = m_SecBeamData.W;
                }
                else
                {
                    dWidthOfRegion = m_SecBeamData.H;
                }
                pointProjOnFace.setFrom(pointSec);
                vRefPointVect.Normalize();
                vRefPointVect.Multiply(dWidthOfRegion);
                pointProjOnFace.Add(vRefPointVect);
            }
            vBeamZDir = cs.ZAxis;
            ptSecPrfOnEdge = cs.Origin;       // It is the point between the gusset and main beams' webs
            ptOrig.orthoProject(pl);
            double dBracingHeight = 0;
            // Bracing height along its axis: the full bolt row span of the bracing pattern, or the
            // weld length when that pattern is empty.
            if (BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
            {
                for (int i = 0; i < BoltPatternOnBracing.IntermedDistRows.Length; i++)
                {
                    dBracingHeight += BoltPatternOnBracing.IntermedDistRows[i];
                }
            }
            else
            {
                dBracingHeight = fillerData.dWeldLength;
            }
            IPlane firstPlaneProf = new planeClass();
            IPlane secondPlaneProf = new planeClass();
            // First plane: the main beam contact plane through the cut origin, normal to cut Z.
            // secVect points across the bracing from the corner and secVect2 the opposite way.
            firstPlaneProf.CreateFromPointAndNormal(ptSecPrfOnEdge, vBeamZDir);
            IVector3d secVect = pointProjOnFace.Subtract(pointSec);
            IVector3d secVect2 = pointSec.Subtract(pointProjOnFace);

            // Unless the chamfer code is 3, a non-zero Projection3 extends the far side by that
            // amount along secVect flattened into the face plane.
            if (fillerData.nChamfer != 3 && Math.Abs(fillerData.dProjection3) > 0.000001)
            {
                secVect.Project(firstPlaneProf);
                secVect.Normalize();
                secVect.Multiply(fillerData.dProjection3);
                pointProjOnFace.Add(secVect);
                secVect.Multiply(fillerData.dProjection3);
                secVect.Normalize();
            }

            // ptOrig, already on the plane normal to the bracing axis, is projected onto the plane
            // at the far side and then onto the face. The second projection is orthogonal, except
            // for chamfer 3, where it runs along the bracing axis. The result is the far end of
            // the gusset on the face.
            secondPlaneProf.CreateFromPointAndNormal(pointProjOnFace, secVect);
            pointProjOnFace.setFrom(ptOrig);
            pointProjOnFace.orthoProject(secondPlaneProf);
            if (fillerData.nChamfer != 3)
            {
                pointProjOnFace.orthoProject(firstPlaneProf);
            }
            else
            {
                pointProjOnFace.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            }
            // pointSec moves along the bracing axis by the bracing height and outward by
            // Projection1, then onto the face the same way. This is the near end of the gusset on
            // the face.
            xAxis.Normalize();
            xAxis.Multiply(dBracingHeight);
            pointSec.Add(xAxis);
            if (Math.Abs(fillerData.dProjection1) > 0.000001)
            {
                secVect2.Normalize();
                secVect2.Multiply(fillerData.dProjection1);
                pointSec.Add(secVect2);
            }
            if (fillerData.nChamfer != 3)
            {
                pointSec.orthoProject(firstPlaneProf);
            }
            else
            {
                pointSec.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            }
            // ptEDist is where the bracing axis meets the face. All three points are flattened
            // onto one plane, so the distances between them run along the gusset edge.
            IPoint3d ptEDist = secBeam.PhysicalCSMid.Origin;
            ptEDist.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            pl.CreateFromPointAndNormal(pointSec, vDirHeight);
            pointProjOnFace.orthoProject(pl);
            ptEDist.orthoProject(pl);
            // m_dGussetLengthAtColumn is overwritten here. dLeftEdgeDist is the distance from the
            // near end to the bracing axis point.
            m_dGussetLengthAtColumn = pointProjOnFace.DistanceTo(pointSec);
            double dLeftEdgeDist = pointSec.DistanceTo(ptEDist);
            // Types below 2 stop here with the length stored, an empty pattern, and the column
            // forces left as they were.
            if (fillerData.nBGConnectionType < 2)
                return;

            // Start to create the bolt pattern on column
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along, (fillerData.nCreateBoltsInside == 1) ? 2 * fillerData.nNoBoltsAcross : fillerData.nNoBoltsAcross,
                fillerData.dBGDiameter, 2); // connection is for webs only
            // Rows along the column, whose count is the two group counts together. Uniform (1)
            // places the edge distance, the group 1 spacings, the gap between groups when group 2
            // exists, the group 2 spacings, and the remainder to the far end. Example: 40, two
            // bolts at 70, gap 100, two at 70 and length 400 give [40,70,100,70,120].
            if (fillerData.nBoltsPositionAlong == 1) // uniform
            {
                double dSum = fillerData.dDistGussetBoltAlong;
                int ii = 0;
                BoltPattern.IntermedDistRows[0] = fillerData.dDistGussetBoltAlong;
                for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                {
                    BoltPattern.IntermedDistRows[++ii] = fillerData.dDist4Gr1;
                    dSum += fillerData.dDist4Gr1;
                }
                if (fillerData.nBoltsInGroup2Along > 0)
                {
                    BoltPattern.IntermedDistRows[++ii] = fillerData.dDistBtwGroups;
                    dSum += fillerData.dDistBtwGroups;
                }
                for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
                {
                    BoltPattern.IntermedDistRows[++ii] = fillerData.dDist4Gr2;
                    dSum += fillerData.dDist4Gr2;
                }
                BoltPattern.IntermedDistRows[++ii] = m_dGussetLengthAtColumn - dSum;
            }
            else // uniform in plate
            {
                // Otherwise the groups are placed about the bracing axis point. The first row sits
                // half the gap plus group 1's span before dLeftEdgeDist, e.g. 200 − (50 + 70) =
                // 80, giving [80,70,100,70,L−320]. With no group 1 bolts, group 2 starts half the
                // gap past that point.
                int ii = 0;
                double dSum = 0;
                double dLengthGroups = fillerData.dDistBtwGroups / 2 + (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
                if (fillerData.nBoltsInGroup1Along > 0)
                {
                    BoltPattern.IntermedDistRows[0] = dLeftEdgeDist - dLengthGroups;
                    dSum = BoltPattern.IntermedDistRows[0];
                    for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                    {
                        BoltPattern.IntermedDistRows[++ii] = fillerData.dDist4Gr1;
                        dSum += fillerData.dDist4Gr1;
                    }
                    if (fillerData.nBoltsInGroup2Along > 0)
                    {
                        BoltPattern.IntermedDistRows[++ii] = fillerData.dDistBtwGroups;
                        dSum += fillerData.dDistBtwGroups;
                        for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
                        {
                            BoltPattern.IntermedDistRows[++ii] = fillerData.dDist4Gr2;
                            dSum += fillerData.dDist4Gr2;
                        }
                    }
                    BoltPattern.IntermedDistRows[++ii] = m_dGussetLengthAtColumn - dSum;
                }
                else
                {
                    BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups / 2 + dLeftEdgeDist;
                    dSum = BoltPattern.IntermedDistRows[0];
                    for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
                    {
                        BoltPattern.IntermedDistRows[++ii] = fillerData.dDist4Gr2;
                        dSum += fillerData.dDist4Gr2;
                    }
                    BoltPattern.IntermedDistRows[++ii] = m_dGussetLengthAtColumn - dSum;
                }
            }
            // compute the transversal distances between bolts
            // vertical web connection (Y - WEB, Z - SIDES)
            try
            {
                // get the intersection points between gusset plate and beam
                var mainModel = mainBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
                // Main beam inner width across the web line: the distance between the outermost
                // hits of a line through the main beam origin along cut Z. It is the section
                // height when there are fewer than two hits, and height or width by axis
                // parallelism when the modeler throws.
                ln.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vBeamZDir);
                intPts = mainModel.intersectWithLine(ln);
                dIntIntWidth = m_MainBeamData.H;
                if (intPts.Count > 1)
                {
                    dIntIntWidth = intPts[0].DistanceTo(intPts[intPts.Count - 1]);
                }
            }
            catch (Exception)
            {
                IVector3d totalWidthDir = mainBeam.PhysicalCSMid.YAxis;
                IVector3d webDir = mainBeam.PhysicalCSMid.ZAxis;
                IVector3d vecYAxisOfBeam = secBeam.PhysicalCSMid.YAxis;
                IVector3d vecZAxisOfBeam = secBeam.PhysicalCSMid.ZAxis;
                bool bParallelY = totalWidthDir.IsParallelWith(vecYAxisOfBeam);
                bool bParallelZ = totalWidthDir.IsParallelWith(vecZAxisOfBeam);
                if (bParallelY || bParallelZ)
                {
                    dIntIntWidth = m_MainBeamData.H;
                }
                else
                {
                    dIntIntWidth = m_MainBeamData.W;
                }
            }
            // CreateBoltsInside 1 doubles the columns symmetrically about the centre. The pattern
            // spans 2·Trusquinage plus both runs of across spacings, and the rest is split
            // equally. Example: width 200, Trusquinage 30, one bolt across and offset 0 give a
            // span of 60, space 70 and columns [70,60,70].
            if (fillerData.nCreateBoltsInside == 1)
            {
                double dTotalBoltPatternHorizSize = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                double dSpace = (dIntIntWidth - dTotalBoltPatternHorizSize) / 2;
                // The plate side then gets a negative offset equal to the across distance.
                dLeftOffset = -fillerData.dDistGussetBoltAcross;
                int ll = 0;
                BoltPattern.IntermedDistCols[0] = dSpace + fillerData.dDistGussetBoltAcross;
                for (int o = 1; o < fillerData.nNoBoltsAcross; o++)
                {
                    BoltPattern.IntermedDistCols[++ll] = fillerData.dDistBtwBoltsAcross;
                }
                BoltPattern.IntermedDistCols[++ll] = 2 * fillerData.dTrusquinage;
                for (int o = 1; o < fillerData.nNoBoltsAcross; o++)
                {
                    BoltPattern.IntermedDistCols[++ll] = fillerData.dDistBtwBoltsAcross;
                }
                BoltPattern.IntermedDistCols[++ll] = dSpace;
            }
            else
            {
                // One-sided layout: columns are [Trusquinage + offset, spacings, remaining space],
                // covering half the width. Width 200, Trusquinage 30 and one bolt across give
                // [30,70], and the left offset is 200/2 − offset = 100.
                double dTotalBoltPatternHorizSize = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                double dSpace = (dIntIntWidth - dTotalBoltPatternHorizSize) / 2;
                dLeftOffset = dIntIntWidth / 2 - fillerData.dDistGussetBoltAcross;
                int ll = 0;
                BoltPattern.IntermedDistCols[0] = fillerData.dTrusquinage + fillerData.dDistGussetBoltAcross;
                for (int o = 1; o < fillerData.nNoBoltsAcross; o++)
                {
                    BoltPattern.IntermedDistCols[++ll] = fillerData.dDistBtwBoltsAcross;
                }
                BoltPattern.IntermedDistCols[++ll] = dSpace;
            }
            // Load point: from the near end toward the far end by the first row distance plus the
            // bolt group centroid. Its distance to the bracing axis point is the eccentricity.
            double weightCenterCoordinate = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
            IPoint3d LoadsApplicationPoint = new Point3dClass();
            secVect = pointProjOnFace.Subtract(pointSec);
            LoadsApplicationPoint.setFrom(pointSec);
            secVect.Normalize();
            secVect.Multiply(weightCenterCoordinate + BoltPattern.IntermedDistRows[0]);
            LoadsApplicationPoint.Add(secVect);
            double eDist = LoadsApplicationPoint.DistanceTo(ptEDist);
            // The angle between the member axes is folded into [0, π/2], so the sense of the axis
            // directions does not matter.
            double angle2 = mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis);
            if (angle2 > Math.PI / 2) angle2 = Math.PI - angle2;
            // Example: N = 100, angle 60° and e = 150 give Nc ≈ 86.6, Vc = 50 and Mc ≈ 12.99. The
            // components keep the sign of N.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                m_dfNc[i] = m_dfN[i] * Math.Sin(angle2);
                m_dfVc[i] = m_dfN[i] * Math.Cos(angle2);
                m_dfMc[i] = (m_dfN[i] * Math.Sin(angle2)) * eDist / 1000;
            }
            // Any non-zero eccentricity marks the connection as eccentric.
            if (!Utils.Equals(eDist, 0))
            {
                bIsEccentric = true;
            }
        }

        /// <summary>
        /// Builds the end plate bolt pattern (bolt rows along the column, two bolt columns on a
        /// gauge), its plate-edge offsets and the column force components. Zero bolts return right
        /// after creating the pattern, before any geometry or forces. The row layout follows the
        /// height layout and the column layout follows the width layout. The eccentricity uses the
        /// plate extents around the gusset.
        /// </summary>
        private void getBoltPatternOnColumn_EndPlateConnection(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnBracing,
                                    out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, out bool bIsEccentric)
        {
            bIsEccentric = false;
            dLeftOffset = 0; dRightOffset = 0;
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2,
                                                    fillerData.dBoltsDiameter, 2); // connection is for webs only

            if (fillerData.nNumberOfBolts == 0)
            {
                return;
            }
            // compute the height of the end plate
            double dPlateHeight = 0;
            // Plate height: layout 0 is the gusset length, 1 the fixed height, 2 the gusset length
            // plus offsets. Layout 3 derives it from edge distances and spacing, e.g. 40 + 40 +
            // 2·70 = 220 for three bolts.
            if (fillerData.nHeightLayoutPg9 == 0)
            {
                dPlateHeight = m_dGussetLengthAtColumn;
            }
            else if (fillerData.nHeightLayoutPg9 == 1)
            {
                dPlateHeight = fillerData.dHeightPg9;
            }
            else if (fillerData.nHeightLayoutPg9 == 2)
            {
                dPlateHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            }
            else
            {
                dPlateHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
            }
            // distances between the bolt rows
            double dRowsSum = 0;
            // Except in layout 3, the bolt group is centred in the plate and shifted by Offset2.
            // Height 300, three bolts at 70 and offset 10 give an edge of 80 and rows
            // [70,70,70,90].
            if (fillerData.nHeightLayoutPg9 != 3)
            {
                double dEdgeDist = (dPlateHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2;
                dRowsSum += dEdgeDist - fillerData.dOffset2;
                BoltPattern.IntermedDistRows[0] = dEdgeDist - fillerData.dOffset2;
            }
            else
            {
                dRowsSum += fillerData.dEdgeDistance3;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
            }
            // Inner spacings fill entries 1 to bolts−1, and entry nNumberOfBolts closes the sum to
            // the plate height.
            for (int i = 1; i < fillerData.nNumberOfBolts; i++)
            {
                dRowsSum += fillerData.dIntermediateDistance;
                BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistance;
            }
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dPlateHeight - dRowsSum;
            // distances between the bolt columns
            bool bMainBeamRotated = false;
            double dMainBeamWidth = 0;
            // The argument order passes the main beam first. Width is the section width when not
            // rotated and the height when rotated.
            Utils.isMainBeamRotated(((IBeam)m_joint.InputObjects[0]), ((IBeam)m_joint.InputObjects[1]), out bMainBeamRotated);
            if (!bMainBeamRotated)
            {
                dMainBeamWidth = m_MainBeamData.W;
            }
            else
            {
                dMainBeamWidth = m_MainBeamData.H;
            }
            double dPlateWidth = 0;
            double dGauge;
            // The gauge comes from the main beam's gauge lines when bolts are on the gauge line
            // and the beam is not of the excluded class; otherwise the user gauge is used.
            if (fillerData.nBoltsOnGaugeLine == 1 && !((IBeam)m_joint.InputObjects[0]).IsKindOf(kGaugeLinesExcludedClass))
            {
                Utils.GetGaugeLinesDist(((IBeam)m_joint.InputObjects[0]), out dGauge);
            }
            else
            {
                dGauge = fillerData.dGauge;
            }
            // Layout 0: the plate is as wide as the beam, with the gauge centred and shifted by
            // Offset1. Width 200, gauge 100 and offset 10 give [60,100,40].
            if (fillerData.nWidthLayoutPg9 == 0)
            {
                dPlateWidth = dMainBeamWidth;
                BoltPattern.IntermedDistCols[0] = (dPlateWidth - dGauge) / 2 + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dGauge;
                BoltPattern.IntermedDistCols[2] = (dPlateWidth - dGauge) / 2 - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 1)
            {
                dPlateWidth = fillerData.dWidthPg9;
                // Fixed width: the offsets are half the overhang, negative when the plate is
                // narrower than the beam.
                dLeftOffset = (dPlateWidth - dMainBeamWidth) / 2;
                dRightOffset = dLeftOffset;
                BoltPattern.IntermedDistCols[0] = (dPlateWidth - dGauge) / 2 + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dGauge;
                BoltPattern.IntermedDistCols[2] = (dPlateWidth - dGauge) / 2 - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 2)
            {
                // Offsets layout: the plate is the beam width minus both offsets, and also minus
                // two flange thicknesses when rotated. Each plate-side offset adds one flange
                // thickness.
                double dFlangeThickness = m_MainBeamData.tf;
                dPlateWidth = dMainBeamWidth - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
                if (bMainBeamRotated)
                {
                    dPlateWidth -= 2 * dFlangeThickness;
                }
                dLeftOffset = fillerData.dWidthOffset1Pg9 + dFlangeThickness;
                dRightOffset = fillerData.dWidthOffset2Pg9 + dFlangeThickness;
                // BoltLayout 1 centres the gauge on the plate. Otherwise it is centred on the main
                // beam and measured from the plate edge by removing the plate offset.
                if (fillerData.nBoltLayout == 1)
                {
                    BoltPattern.IntermedDistCols[0] = (dPlateWidth - dGauge) / 2 + fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dGauge;
                    BoltPattern.IntermedDistCols[2] = (dPlateWidth - dGauge) / 2 - fillerData.dOffset1;
                }
                else
                {
                    BoltPattern.IntermedDistCols[0] = (dMainBeamWidth - dGauge) / 2 - fillerData.dWidthOffset1Pg9 - fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dGauge;
                    BoltPattern.IntermedDistCols[2] = (dMainBeamWidth - dGauge) / 2 - fillerData.dWidthOffset2Pg9 + fillerData.dOffset1;
                }
            }
            else
            {
                // Layout 3 sizes the plate from the gauge and two edge distances: 100 + 40 + 40 =
                // 180 on a 200 beam gives offsets of 40 − 50 = −10 on both sides.
                dPlateWidth = dGauge + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = fillerData.dEdgeDistance1 - (dMainBeamWidth - dGauge) / 2;
                dRightOffset = fillerData.dEdgeDistance2 - (dMainBeamWidth - dGauge) / 2;
                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
                BoltPattern.IntermedDistCols[1] = dGauge;
                BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;
            }
            // holes on the end plate (0) and on the main beam (1)
            double dDiffNominalCleareance = ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kBoltsDefault, "HoleTolerance");
            // Index 0 is the end plate and 1 the main beam. Slotted plies get the slot length and
            // offset in the slot direction (0 horizontal, otherwise vertical). The other
            // direction, and unslotted plies, use the bolt diameter plus the HoleTolerance
            // default.
            for (int i = 0; i < 2; i++)
            {
                if ((i == 0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
                    (i == 1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)))
                {
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dDiffNominalCleareance;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dDiffNominalCleareance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dDiffNominalCleareance;
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dDiffNominalCleareance;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }
            // compute the section for the normal
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            // From here the gusset extent on the face is derived as in the bolted builder, except
            // that the face plane comes from the main beam face at the joint origin.
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            IPoint3d ptOrig = secBeam.PhysicalCSMid.Origin;
            IVector3d xAxis = secBeam.PhysicalCSMid.XAxis;
            ICS3d cs = null;
            eBeamEnd end = default(eBeamEnd);
            secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref end);
            IVector3d vBeamZDir = cs.ZAxis;
            IPoint3d ptSecPrfOnEdge = cs.Origin;
            if (end == eBeamEnd.kBeamStart)
                xAxis.Multiply(-1);         // to get the direction over the beam
            IPlane pl = new planeClass();
            bool bRotatedMainBeam;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);
            IVector3d vDirWidth, vDirHeight;
            if (!bRotatedMainBeam)
            {
                vDirWidth = secBeam.PhysicalCSMid.ZAxis;
                vDirHeight = secBeam.PhysicalCSMid.YAxis;
            }
            else
            {
                vDirWidth = secBeam.PhysicalCSMid.YAxis;
                vDirHeight = secBeam.PhysicalCSMid.ZAxis;
            }
            // compute the section for the normal
            IPoint3d point = cs.Origin;
            IPlane plane = new planeClass();
            vBeamZDir.Normalize();
            vBeamZDir.Multiply(-fillerData.dDistBtwBeams);
            point.Add(vBeamZDir);
            vBeamZDir.Multiply(-1);
            vBeamZDir.Normalize();
            // Corners are projected onto the plane through the bracing end opposite the cut, as in
            // the bolted builder.
            if (eBeamEnd.kBeamStart == end)
            {
                plane.CreateFromPointAndNormal(secBeam.PhysicalCSEnd.Origin, xAxis);
            }
            else
            {
                plane.CreateFromPointAndNormal(secBeam.PhysicalCSStart.Origin, xAxis);
            }

            // computing the points for ortogonal projection
            IPoint3d ptCornerLeftHigh, ptCornerLeftLow, ptCornerRightHigh, ptCornerRightLow;
            IVector3d topDir;
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X3Y_TopLeft, out ptCornerLeftHigh, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X5Y_TopRight, out ptCornerLeftLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X1Y_BottomRight, out ptCornerRightLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X7Y_BottomLeft, out ptCornerRightHigh, out topDir);

            ptCornerLeftHigh.orthoProject(plane);
            ptCornerLeftLow.orthoProject(plane);
            ptCornerRightLow.orthoProject(plane);
            ptCornerRightHigh.orthoProject(plane);

            plane.CreateFromPointAndNormal(point, vBeamZDir);
            IPoint3d pointProjOnFaceLeftHigh = new Point3dClass();
            IPoint3d pointProjOnFaceLeftLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightHigh = new Point3dClass();

            pointProjOnFaceLeftHigh.setFrom(ptCornerLeftHigh);
            pointProjOnFaceLeftHigh.Project(plane, xAxis);
            pointProjOnFaceLeftLow.setFrom(ptCornerLeftLow);
            pointProjOnFaceLeftLow.Project(plane, xAxis);
            pointProjOnFaceRightLow.setFrom(ptCornerRightLow);
            pointProjOnFaceRightLow.Project(plane, xAxis);
            pointProjOnFaceRightHigh.setFrom(ptCornerRightHigh);
            pointProjOnFaceRightHigh.Project(plane, xAxis);

            // The nearest corner is kept, exactly as in the bolted builder; ties keep the earlier
            // corner.
            double dMinDistProjection = double.MaxValue;
            double distanceProj = ptCornerLeftHigh.DistanceTo(pointProjOnFaceLeftHigh);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftHigh;
            }
            distanceProj = ptCornerLeftLow.DistanceTo(pointProjOnFaceLeftLow);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftLow;
            }
            distanceProj = ptCornerRightLow.DistanceTo(pointProjOnFaceRightLow);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightLow;
            }
            distanceProj = ptCornerRightHigh.DistanceTo(pointProjOnFaceRightHigh);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightHigh;
            }
            // insert the top point of the proffile
            IPoint3d pointProjOnFace = new Point3dClass();
            IPoint3d pointSec = new Point3dClass();
            // pointSec keeps the nearest corner; pointProjOnFace becomes the far side of the
            // bracing, found across its width.
            pointSec.setFrom(point);
            pl.CreateFromPointAndNormal(point, xAxis);
            ILine3d ln = new Line3dClass();
            ln.CreateFromVectorAndPoint(point, vDirWidth);
            IPoint3dArray intPts;
            try
            {
                // No intersection returns before the overhang and force steps. The pattern built
                // above and any earlier column forces stay in place.
                var secAstModeler = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
                intPts = secAstModeler.intersectWithLine(ln);
                if (intPts.Count == 0)
                {
					var secAstModeler2 = secBeam.getAstModeler(eBodyContext.kTrueSolidCenterLine);
					intPts = secAstModeler2.intersectWithLine(ln);
                }
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                // if it is not a profile, it has marking lines, but the intersectWithLines
                // method cannot be applied - try to intersect the outer profile with the vector
                IAugPolygon3d augPrfOuter = secBeam.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                augPrfOuter.TransformBy(secBeam.getMatSysAsXY2Sys());
                if (end == eBeamEnd.kBeamStart)
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSEnd.Matrix3d);
                }
                IPlane planeProf = new planeClass();
                planeProf.CreateFromPointAndNormal(pointSec, secBeam.PhysicalCSMid.XAxis);
                augPrfOuter.orthoProject(planeProf);
                intPts = augPrfOuter.IntersectWithCurve(ln);
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
                //find the width of the layer where the plate must be welded
                IVector3d vRefPointVect = pointProjOnFace.Subtract(pointSec);

                IVector3d vecPrfAxis = secBeam.PhysicalCSMid.YAxis;
                IVector3d _Dir = secBeam.PhysicalCSMid.ZAxis;
                IVector3d vecToUpLayer = mainBeam.PhysicalCSMid.YAxis;
                IVector3d vecStiffenerWeldDirOnBeam = mainBeam.PhysicalCSMid.ZAxis;
                bool bOnBeamY = vecPrfAxis.IsParallelWith(vecToUpLayer);
                bool bOnBeamZ = vecPrfAxis.IsParallelWith(vecStiffenerWeldDirOnBeam);
                IProfType prfType = secBeam.getProfType();
                double dWidthOfRegion;

                if (bOnBeamY || bOnBeamZ)
                {
                    dWidthOfRegion = m_SecBeamData.W;
                }
                else
                {
                    dWidthOfRegion = m_SecBeamData.H;
                }
                pointProjOnFace.setFrom(pointSec);
                vRefPointVect.Normalize();
                vRefPointVect.Multiply(dWidthOfRegion);
                pointProjOnFace.Add(vRefPointVect);
            }
            vBeamZDir = cs.ZAxis;
            ptSecPrfOnEdge = cs.Origin;
            ptOrig.orthoProject(pl);
            // Bracing height: the full row span of the bracing pattern, or the weld length without
            // bolts.
            double dBracingHeight = 0;
            if (BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
            {
                for (int i = 0; i < BoltPatternOnBracing.IntermedDistRows.Length; i++)
                {
                    dBracingHeight += BoltPatternOnBracing.IntermedDistRows[i];
                }
            }
            else
            {
                dBracingHeight = fillerData.dWeldLength;
            }
            IPlane firstPlaneProf = new planeClass();
            IPlane secondPlaneProf = new planeClass();

            // The face plane is taken from the main beam face at the joint origin, looking against
            // the joint Z axis.
            IVector3d dirJCSZ = new Vector3dClass();
            dirJCSZ.setFrom(m_JointCS.ZAxis);
            dirJCSZ.Multiply(-1);
            ICS3d csFace = mainBeam.getFaceCSAtPoint(m_JointCS.Origin, dirJCSZ, true, true);
            firstPlaneProf.CreateFromPointAndNormal(csFace.Origin, csFace.ZAxis);
            IVector3d secVect = pointProjOnFace.Subtract(pointSec);
            IVector3d secVect2 = pointSec.Subtract(pointProjOnFace);

            // Projection3 shift of the far side, skipped for chamfer 3, as in the other builders.
            if (fillerData.nChamfer != 3 && Math.Abs(fillerData.dProjection3) > 0.000001)
            {
                secVect.Project(firstPlaneProf);
                secVect.Normalize();
                secVect.Multiply(fillerData.dProjection3);
                pointProjOnFace.Add(secVect);
                secVect.Multiply(fillerData.dProjection3);
                secVect.Normalize();
            }

            secondPlaneProf.CreateFromPointAndNormal(pointProjOnFace, secVect);
            pointProjOnFace.setFrom(ptOrig);
            pointProjOnFace.orthoProject(secondPlaneProf);
            if (fillerData.nChamfer != 3)
            {
                pointProjOnFace.orthoProject(firstPlaneProf);
            }
            else
            {
                pointProjOnFace.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            }
            // Near end: along the bracing axis by the bracing height and outward by Projection1,
            // then onto the face.
            xAxis.Normalize();
            xAxis.Multiply(dBracingHeight);
            pointSec.Add(xAxis);
            if (Math.Abs(fillerData.dProjection1) > 0.000001)
            {
                secVect2.Normalize();
                secVect2.Multiply(fillerData.dProjection1);
                pointSec.Add(secVect2);
            }
            if (fillerData.nChamfer != 3)
            {
                pointSec.orthoProject(firstPlaneProf);
            }
            else
            {
                pointSec.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            }
            IPoint3d ptEDist = secBeam.PhysicalCSMid.Origin;
            ptEDist.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            pl.CreateFromPointAndNormal(pointSec, vDirHeight);
            pointProjOnFace.orthoProject(pl);
            ptEDist.orthoProject(pl);
            // Overwrites the gusset length at the column with the value from this builder.
            m_dGussetLengthAtColumn = pointProjOnFace.DistanceTo(pointSec);

            // End plate overhang beyond the gusset on each side. Layout 1 splits the excess evenly
            // (300 plate and 260 gusset give 20 each), and 2 uses the offsets. Any other layout
            // derives it from the row sum and Offset2.
            double dLeftEdgeDist = 0;
            double dRightEdgeDist = 0;
            if (fillerData.nHeightLayoutPg9 == 1)
            {
                dLeftEdgeDist = (fillerData.dHeightPg9 - m_dGussetLengthAtColumn) / 2;
                dRightEdgeDist = dLeftEdgeDist;
            }
            else if (fillerData.nHeightLayoutPg9 == 2)
            {
                dLeftEdgeDist = fillerData.dHeightOffset1Pg9;
                dRightEdgeDist = fillerData.dHeightOffset2Pg9;
            }
            else
            {
                double sum = 0;
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    sum += BoltPattern.IntermedDistRows[i];
                }
                dLeftEdgeDist = sum - m_dGussetLengthAtColumn + fillerData.dOffset2;
                dRightEdgeDist = -fillerData.dOffset2;
            }
            // pointSec is pushed back by the left overhang and pointProjOnFace forward by the
            // right one, so the two points become the end plate ends. The vector is restored to a
            // unit vector between the moves.
            secVect = pointProjOnFace.Subtract(pointSec);
            secVect.Normalize();
            secVect.Multiply(-dLeftEdgeDist);
            pointSec.Add(secVect);
            secVect.Multiply(-dLeftEdgeDist);
            secVect.Normalize();
            secVect.Multiply(dRightEdgeDist);
            pointProjOnFace.Add(secVect);
            secVect.Multiply(dRightEdgeDist);
            secVect.Normalize();
            // The load point is measured from the plate end: the bolt group centroid plus the last
            // row distance. Its distance to the bracing axis point is the eccentricity.
            double eDist = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows) + BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
            IPoint3d ep = new Point3dClass();
            ep.setFrom(pointSec);
            secVect = pointProjOnFace.Subtract(pointSec);
            secVect.Normalize();
            secVect.Multiply(eDist);
            ep.Add(secVect);
            eDist = ep.DistanceTo(ptEDist);
            // Same force split as the bolted builder: Nc = N·sin, Vc = N·cos and Mc = Nc·e/1000,
            // for every load case.
            double angle2 = mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis);
            if (angle2 > Math.PI / 2) angle2 = Math.PI - angle2;
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                m_dfNc[i] = m_dfN[i] * Math.Sin(angle2);
                m_dfVc[i] = m_dfN[i] * Math.Cos(angle2);
                m_dfMc[i] = (m_dfN[i] * Math.Sin(angle2)) * eDist / 1000;
            }
            if (!Utils.Equals(eDist, 0))
            {
                bIsEccentric = true;
            }
        }

        // called when gusset is centered and we compute the forces from the gusset to the main beam (there are no bolts)
        private void computeForcesForWeldedConnection(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnBracing, out bool bIsEccentric)
        {
            // Derives the gusset length at the column and the column force components for
            // non-bolted column connections. The eccentricity is measured from the bracing axis
            // point to the middle of the welded length. It follows the same face geometry as the
            // end plate builder, and a missing intersection returns before the forces are written.
            bIsEccentric = false;
            // compute the section for the normal
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            IPoint3d ptOrig = secBeam.PhysicalCSMid.Origin;
            IVector3d xAxis = secBeam.PhysicalCSMid.XAxis;
            ICS3d cs = null;
            eBeamEnd end = default(eBeamEnd);
            secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref end);
            IVector3d vBeamZDir = cs.ZAxis;
            IPoint3d ptSecPrfOnEdge = cs.Origin;
            if (end == eBeamEnd.kBeamStart)
                xAxis.Multiply(-1);         // to get the direction over the beam
            IPlane pl = new planeClass();
            bool bRotatedMainBeam;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);
            IVector3d vDirWidth, vDirHeight;
            if (!bRotatedMainBeam)
            {
                vDirWidth = secBeam.PhysicalCSMid.ZAxis;
                vDirHeight = secBeam.PhysicalCSMid.YAxis;
            }
            else
            {
                vDirWidth = secBeam.PhysicalCSMid.YAxis;
                vDirHeight = secBeam.PhysicalCSMid.ZAxis;
            }
            // compute the section for the normal
            IPoint3d point = cs.Origin;
            IPlane plane = new planeClass();
            vBeamZDir.Normalize();
            vBeamZDir.Multiply(-fillerData.dDistBtwBeams);
            point.Add(vBeamZDir);
            vBeamZDir.Multiply(-1);
            vBeamZDir.Normalize();
            // Corners are projected onto the plane through the bracing end opposite the cut. The
            // nearest corner is then selected, as in the other builders.
            if (eBeamEnd.kBeamStart == end)
            {
                plane.CreateFromPointAndNormal(secBeam.PhysicalCSEnd.Origin, xAxis);
            }
            else
            {
                plane.CreateFromPointAndNormal(secBeam.PhysicalCSStart.Origin, xAxis);
            }

            // computing the points for ortogonal projection
            IPoint3d ptCornerLeftHigh, ptCornerLeftLow, ptCornerRightHigh, ptCornerRightLow;
            IVector3d topDir;
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X3Y_TopLeft, out ptCornerLeftHigh, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X5Y_TopRight, out ptCornerLeftLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X1Y_BottomRight, out ptCornerRightLow, out topDir);
            secBeam.getRefAxisWCS(eProfRefAxis.eAxis_X7Y_BottomLeft, out ptCornerRightHigh, out topDir);

            ptCornerLeftHigh.orthoProject(plane);
            ptCornerLeftLow.orthoProject(plane);
            ptCornerRightLow.orthoProject(plane);
            ptCornerRightHigh.orthoProject(plane);

            plane.CreateFromPointAndNormal(point, vBeamZDir);
            IPoint3d pointProjOnFaceLeftHigh = new Point3dClass();
            IPoint3d pointProjOnFaceLeftLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightLow = new Point3dClass();
            IPoint3d pointProjOnFaceRightHigh = new Point3dClass();

            pointProjOnFaceLeftHigh.setFrom(ptCornerLeftHigh);
            pointProjOnFaceLeftHigh.Project(plane, xAxis);
            pointProjOnFaceLeftLow.setFrom(ptCornerLeftLow);
            pointProjOnFaceLeftLow.Project(plane, xAxis);
            pointProjOnFaceRightLow.setFrom(ptCornerRightLow);
            pointProjOnFaceRightLow.Project(plane, xAxis);
            pointProjOnFaceRightHigh.setFrom(ptCornerRightHigh);
            pointProjOnFaceRightHigh.Project(plane, xAxis);

            double dMinDistProjection = double.MaxValue;
            double distanceProj = ptCornerLeftHigh.DistanceTo(pointProjOnFaceLeftHigh);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftHigh;
            }
            distanceProj = ptCornerLeftLow.DistanceTo(pointProjOnFaceLeftLow);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceLeftLow;
            }
            distanceProj = ptCornerRightLow.DistanceTo(pointProjOnFaceRightLow);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightLow;
            }
            distanceProj = ptCornerRightHigh.DistanceTo(pointProjOnFaceRightHigh);
            if (dMinDistProjection > distanceProj)
            {
                dMinDistProjection = distanceProj;
                point = pointProjOnFaceRightHigh;
            }
            // insert the top point of the proffile
            IPoint3d pointProjOnFace = new Point3dClass();
            // pointSec keeps the nearest corner; pointProjOnFace becomes the far side across the
            // width.
            IPoint3d pointSec = new Point3dClass();
            pointSec.setFrom(point);
            pl.CreateFromPointAndNormal(point, xAxis);
            ILine3d ln = new Line3dClass();
            ln.CreateFromVectorAndPoint(point, vDirWidth);
            IPoint3dArray intPts;
            try
            {
                // Missing intersections return before the forces are written, so earlier column
                // values remain.
                var secAstModeler = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
                intPts = secAstModeler.intersectWithLine(ln);
                if (intPts.Count == 0)
                {
					var secAstModeler2 = secBeam.getAstModeler(eBodyContext.kTrueSolidCenterLine);
					intPts = secAstModeler2.intersectWithLine(ln);
                }
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                // if it is not a profile, it has marking lines, but the intersectWithLines
                // method cannot be applied - try to intersect the outer profile with the vector
                IAugPolygon3d augPrfOuter = secBeam.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
                augPrfOuter.TransformBy(secBeam.getMatSysAsXY2Sys());
                if (end == eBeamEnd.kBeamStart)
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSStart.Matrix3d);
                }
                else
                {
                    augPrfOuter.TransformBy(secBeam.PhysicalCSEnd.Matrix3d);
                }
                IPlane planeProf = new planeClass();
                planeProf.CreateFromPointAndNormal(pointSec, secBeam.PhysicalCSMid.XAxis);
                augPrfOuter.orthoProject(planeProf);
                intPts = augPrfOuter.IntersectWithCurve(ln);
                if (intPts.Count > 0)
                {
                    // take into account just the points on the visible side
                    double d1 = intPts[0].DistanceTo(point);
                    double d2 = intPts[intPts.Count - 1].DistanceTo(point);
                    if (d1 > d2)
                    {
                        pointProjOnFace.setFrom(intPts[0]);
                    }
                    else
                    {
                        pointProjOnFace.setFrom(intPts[intPts.Count - 1]);
                    }
                }
                else
                {
                    return;
                }
                //find the width of the layer where the plate must be welded
                IVector3d vRefPointVect = pointProjOnFace.Subtract(pointSec);

                IVector3d vecPrfAxis = secBeam.PhysicalCSMid.YAxis;
                IVector3d _Dir = secBeam.PhysicalCSMid.ZAxis;
                IVector3d vecToUpLayer = mainBeam.PhysicalCSMid.YAxis;
                IVector3d vecStiffenerWeldDirOnBeam = mainBeam.PhysicalCSMid.ZAxis;
                bool bOnBeamY = vecPrfAxis.IsParallelWith(vecToUpLayer);
                bool bOnBeamZ = vecPrfAxis.IsParallelWith(vecStiffenerWeldDirOnBeam);
                IProfType prfType = secBeam.getProfType();
                double dWidthOfRegion;

                if (bOnBeamY || bOnBeamZ)
                {
                    dWidthOfRegion = m_SecBeamData.W;
                }
                else
                {
                    dWidthOfRegion = m_SecBeamData.H;
                }
                pointProjOnFace.setFrom(pointSec);
                vRefPointVect.Normalize();
                vRefPointVect.Multiply(dWidthOfRegion);
                pointProjOnFace.Add(vRefPointVect);
            }
            vBeamZDir = cs.ZAxis;
            ptSecPrfOnEdge = cs.Origin;
            ptOrig.orthoProject(pl);
            // Bracing height from the bracing pattern rows or the weld length, as in the other
            // builders.
            double dBracingHeight = 0;
            if (BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
            {
                for (int i = 0; i < BoltPatternOnBracing.IntermedDistRows.Length; i++)
                {
                    dBracingHeight += BoltPatternOnBracing.IntermedDistRows[i];
                }
            }
            else
            {
                dBracingHeight = fillerData.dWeldLength;
            }
            IPlane firstPlaneProf = new planeClass();
            IPlane secondPlaneProf = new planeClass();

            IVector3d dirJCSZ = new Vector3dClass();
            dirJCSZ.setFrom(m_JointCS.ZAxis);
            dirJCSZ.Multiply(-1);
            // Face plane taken from the main beam face at the joint origin.
            ICS3d csFace = mainBeam.getFaceCSAtPoint(m_JointCS.Origin, dirJCSZ, true, true);
            firstPlaneProf.CreateFromPointAndNormal(csFace.Origin, csFace.ZAxis);
            IVector3d secVect = pointProjOnFace.Subtract(pointSec);
            IVector3d secVect2 = pointSec.Subtract(pointProjOnFace);

            if (fillerData.nChamfer != 3 && Math.Abs(fillerData.dProjection3) > 0.000001)
            {
                secVect.Project(firstPlaneProf);
                secVect.Normalize();
                secVect.Multiply(fillerData.dProjection3);
                pointProjOnFace.Add(secVect);
                secVect.Multiply(fillerData.dProjection3);
                secVect.Normalize();
            }

            secondPlaneProf.CreateFromPointAndNormal(pointProjOnFace, secVect);
            pointProjOnFace.setFrom(ptOrig);
            pointProjOnFace.orthoProject(secondPlaneProf);
            if (fillerData.nChamfer != 3)
            {
                pointProjOnFace.orthoProject(firstPlaneProf);
            }
            else
            {
                pointProjOnFace.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            }
            // The near end moves along the bracing axis and by Projection1, the far end comes from
            // ptOrig, and both land on the face.
            xAxis.Normalize();
            xAxis.Multiply(dBracingHeight);
            pointSec.Add(xAxis);
            if (Math.Abs(fillerData.dProjection1) > 0.000001)
            {
                secVect2.Normalize();
                secVect2.Multiply(fillerData.dProjection1);
                pointSec.Add(secVect2);
            }
            if (fillerData.nChamfer != 3)
            {
                pointSec.orthoProject(firstPlaneProf);
            }
            else
            {
                pointSec.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            }
            IPoint3d ptEDist = secBeam.PhysicalCSMid.Origin;
            ptEDist.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            pl.CreateFromPointAndNormal(pointSec, vDirHeight);
            pointProjOnFace.orthoProject(pl);
            ptEDist.orthoProject(pl);
            // The final alignment puts the axis point and both ends on the face plane before the
            // midpoint is taken.
            ptEDist.Project(firstPlaneProf, secBeam.PhysicalCSMid.XAxis);
            pointProjOnFace.orthoProject(firstPlaneProf);
            pointSec.orthoProject(firstPlaneProf);

            // Compute the gusset height
            IPoint3d middlePoint = new Point3dClass();
            // Midpoint of the gusset edge on the face. Its distance to the axis point is the
            // eccentricity when there is no end plate, or with height layouts 0 and 1.
            Utils.getMiddlePoint(pointSec, pointProjOnFace, out middlePoint);
            m_dGussetLengthAtColumn = pointProjOnFace.DistanceTo(pointSec);
            pointSec.DistanceTo(ptEDist);
            pointProjOnFace.DistanceTo(ptEDist);

            // Compute er
            double angle2 = mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis);
            if (angle2 > Math.PI / 2) angle2 = Math.PI - angle2;
            double edist = 0;
            if (fillerData.nCreateEndPlatePg9 == 0)
            {
                edist = ptEDist.DistanceTo(middlePoint);
            }
            else
            {
                if (fillerData.nHeightLayoutPg9 == 0 || fillerData.nHeightLayoutPg9 == 1)
                {
                    edist = ptEDist.DistanceTo(middlePoint);
                }
                else
                {
                    // For other end plate height layouts, the ends move out by HeightOffset1 and
                    // HeightOffset2. Offsets of 20 and 60 shift the midpoint 20 toward the far
                    // end.
                    secVect = pointProjOnFace.Subtract(pointSec);
                    secVect.Normalize();
                    secVect.Multiply(-fillerData.dHeightOffset1Pg9);
                    pointSec.Add(secVect);
                    secVect.Multiply(-fillerData.dHeightOffset1Pg9);
                    secVect.Normalize();
                    secVect.Multiply(fillerData.dHeightOffset2Pg9);
                    pointProjOnFace.Add(secVect);
                    secVect.Multiply(fillerData.dHeightOffset2Pg9);
                    secVect.Normalize();
                    Utils.getMiddlePoint(pointSec, pointProjOnFace, out middlePoint);
                    edist = ptEDist.DistanceTo(middlePoint);
                }
            }
            // Nc, Vc and Mc per load case, as in the bolted builders.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                m_dfNc[i] = m_dfN[i] * Math.Sin(angle2);
                m_dfVc[i] = m_dfN[i] * Math.Cos(angle2);
                m_dfMc[i] = (m_dfN[i] * Math.Sin(angle2)) * edist / 1000;
            }
            if (!Utils.Equals(edist, 0))
            {
                bIsEccentric = true;
            }
        }

        // compute the pattern of the bolts on the diagonal gusset plate
        // Kh=Kv=1
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Builds the bracing-to-gusset pattern. Rows run along the bracing from DistBoltDiag,
            // the line spacing and DistBoltGusset; columns run across the bracing depth. Holes use
            // the bolt diameter plus the default tolerance on both plies.
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            // Zero lines or zero columns give an empty pattern, which callers use to recognise a
            // bracing without bolts.
            if (fillerData.nGDNoLines != 0 && fillerData.nGDNoColumns != 0)
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGDNoLines, fillerData.nGDNoColumns,
                    fillerData.dGDDiameter, 2);
            }
            else
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter, 2);
                return;
            }
            BoltPattern.IntermedDistRows[0] = fillerData.dDistBoltDiag;
            for (int i = 1; i < fillerData.nGDNoLines; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dIntermedDistLines;
            }
            BoltPattern.IntermedDistRows[fillerData.nGDNoLines] = fillerData.dDistBoltGusset;
            bool bRotatedMainBeam;
            // The depth across the bracing is its width when rotated and its height otherwise.
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);
            double dHorizSize = 0;
            if (bRotatedMainBeam)
            {
                dHorizSize = m_SecBeamData.W;
            }
            else
            {
                dHorizSize = m_SecBeamData.H;
            }

            // Setting 0 centres the columns: depth 200 with two columns at 60 gives [70,60,70].
            // Any other setting puts EdgeDist on one side and the remainder on the other, e.g. 50
            // gives [50,60,90].
            if (fillerData.nSettingsForEdgeDistance == 0)
            {
                double dDist = (dHorizSize - fillerData.dIntermedDistCols * (fillerData.nGDNoColumns - 1)) / 2;
                BoltPattern.IntermedDistCols[0] = dDist;
                BoltPattern.IntermedDistCols[fillerData.nGDNoColumns] = dDist;
            }
            else
            {
                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDist;
                BoltPattern.IntermedDistCols[fillerData.nGDNoColumns] = dHorizSize - fillerData.dEdgeDist - (fillerData.nGDNoColumns - 1) * fillerData.dIntermedDistCols;
            }
            for (int i = 1; i < fillerData.nGDNoColumns; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dIntermedDistCols;
            }
            double dDiffNominalCleareance = ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kBoltsDefault, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + dDiffNominalCleareance;
                BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + dDiffNominalCleareance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }
        /// <summary>
        /// Reads every joint parameter the checks use, each with a default when the joint has none.
        /// Beam/gusset bolt values are read only for connection types above 1, so for other types
        /// those fields keep their zero or null values.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kPlatesDefault, "Thickness"));
            fillerData.dDistBtwBeams = (double)Utils.getJointParameter(m_joint, "DistBtwBeams", 20.0);
            fillerData.dGap = (double)Utils.getJointParameter(m_joint, "Gap", 0.0);
            fillerData.nChamfer = (int)Utils.getJointParameter(m_joint, "Chamfer", 2);
            fillerData.nGussetPlLayout = (int)Utils.getJointParameter(m_joint, "GussetPlLayout", 0);
            fillerData.dProj2PointHeight = (double)Utils.getJointParameter(m_joint, "Proj2PointHeight", 0.0);
            fillerData.nGussetPlCentered = (int)Utils.getJointParameter(m_joint, "GussetPlCentered", 0);
            // Values used for gusset plate
            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kBoltsDefault, "Diameter"));
            fillerData.sGDBoltsStandard = (string)Utils.getJointParameter(m_joint, "GDBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Norm"));
            fillerData.sGDBoltsMaterial = (string)Utils.getJointParameter(m_joint, "GDBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Material"));
            fillerData.sGDBoltsSet = (string)Utils.getJointParameter(m_joint, "GDBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Garnitur"));
            fillerData.nGDNoLines = (int)Utils.getJointParameter(m_joint, "GDNoLines", 2);
            fillerData.nGDNoColumns = (int)Utils.getJointParameter(m_joint, "GDNoColumns", 1);
            // Pattern defaults feed derived defaults: edge and line distances are multiples of the
            // default hole diameter, passed through Utils.roundValueUp with step 5.
            double dDistBtwLines = ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "MinIntermedDistanceHoles");
            double dHoleDiam = ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "Pattern_Diameter");
            double dDistFromEdge = ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "MinEdgeDistanceHoles");
            fillerData.dDistBoltDiag = (double)Utils.getJointParameter(m_joint, "DistBoltDiag", Utils.roundValueUp(dDistFromEdge * dHoleDiam, 5));
            fillerData.dIntermedDistLines = (double)Utils.getJointParameter(m_joint, "IntermedDistLines", Utils.roundValueUp(dHoleDiam * dDistBtwLines, 5));
            fillerData.dDistBoltGusset = (double)Utils.getJointParameter(m_joint, "DistBoltGusset", Utils.roundValueUp(dDistFromEdge * dHoleDiam, 5));
            fillerData.nSettingsForEdgeDistance = (int)Utils.getJointParameter(m_joint, "SettingsForEdgeDistance", 1);
            // The default argument is evaluated before the call, so the gauge line geometry in
            // computeDistToGaugeLines4Angles runs on every read, whether or not a value is stored.
            fillerData.dEdgeDist = (double)Utils.getJointParameter(m_joint, "EdgeDist", computeDistToGaugeLines4Angles());
            // The column spacing default is twice the bolt diameter, rounded the same way.
            fillerData.dIntermedDistCols = (double)Utils.getJointParameter(m_joint, "IntermedDistCols", Utils.roundValueUp(2 * fillerData.dGDDiameter, 5));
            fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
            fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
            fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 20.0);
            fillerData.dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);
            // Old data
            fillerData.dUpperWidth = (double)Utils.getJointParameter(m_joint, "UpperWidth", 0.0);
            fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", 0.0);
            fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", 0.0);
            // New data
            double dDefaultThickness = ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kWeldsDefault, "Thickness");
            fillerData.nWeldLocationDiagonalGusset = (int)Utils.getJointParameter(m_joint, "DiagGussetWeldLocation", 0);
            fillerData.dBeamGussetWeldTh = (double)Utils.getJointParameter(m_joint, "BeamGussetWeldTh", dDefaultThickness);
            fillerData.dDiagGussetWeldTh = (double)Utils.getJointParameter(m_joint, "DiagGussetWeldTh", dDefaultThickness);
            fillerData.dWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLength", 100.0);
            // The stiffener thickness is stored under the generic key Thickness.
            fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "Thickness", 
                                                ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kPlatesDefault, "Thickness"));
            fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
            fillerData.nCreateEndPlatePg9 = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
            fillerData.dThicknessPg9 = (double)Utils.getJointParameter(m_joint, "ThicknessPg9", 
                                    ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kPlatesDefault, "Thickness"));
            fillerData.nWidthLayoutPg9 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
            fillerData.dWidthPg9 = (double)Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
            fillerData.dWidthOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
            fillerData.dWidthOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
            fillerData.nHeightLayoutPg9 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
            fillerData.dHeightPg9 = (double)Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
            fillerData.dHeightOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
            fillerData.dHeightOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);

            fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", 0);
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
            fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", 0.0);
            fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1",
                                                    ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "Pattern_Wy"));
            fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2",
                                                    ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "Pattern_Wy"));
            fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", 0.0);
            fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts_New", 2);
            fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance",
                                                    ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "Pattern_Dx"));
            fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3",
                                                    ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "Pattern_Wy"));
            fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4",
                                                    ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kRectPatternDefault, "Pattern_Wy"));
            fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kBoltsDefault, "Diameter"));
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Material"));
            fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Garnitur"));
            fillerData.nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", 0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength",
                2.0 * ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kBoltsDefault, "Diameter"));
            // Defaults to 1, which CheckJoint treats as a welded gusset-to-column connection.
            fillerData.nBGConnectionType = (int)Utils.getJointParameter(m_joint, "BGConnectionType", 1);
            if (fillerData.nBGConnectionType > 1)
            {
                // Values used for beam/gusset connection
                fillerData.dBGDiameter = (double)Utils.getJointParameter(m_joint, "BGDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(eEC3DefaultCategory.kBoltsDefault, "Diameter"));
                fillerData.sBGBoltsStandard = (string)Utils.getJointParameter(m_joint, "BGBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Norm"));
                fillerData.sBGBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BGBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Material"));
                fillerData.sBGBoltsSet = (string)Utils.getJointParameter(m_joint, "BGBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kBoltsDefault, "Garnitur"));
                fillerData.nBoltsInGroup1Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2);
                fillerData.dDist4Gr1 = (double)Utils.getJointParameter(m_joint, "Dist4Gr1", Utils.roundValueUp(dDistBtwLines * dHoleDiam, 5));
                fillerData.nBoltsInGroup2Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2);
                fillerData.dDist4Gr2 = (double)Utils.getJointParameter(m_joint, "Dist4Gr2", Utils.roundValueUp(dDistBtwLines * dHoleDiam, 5));
                fillerData.nBoltsPositionAlong = (int)Utils.getJointParameter(m_joint, "BoltsPositionAlong", 0);
                fillerData.dDistBtwGroups = (double)Utils.getJointParameter(m_joint, "DistBtwGroups", 100.0);
                fillerData.dDistGussetBoltAlong = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAlong", Utils.roundValueUp(dDistFromEdge * dHoleDiam, 5));
                fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);
                fillerData.nCreateBoltsInside = (int)Utils.getJointParameter(m_joint, "CreateBoltsInside", 1);

                double _dTrusDist = 0;
                Utils.GetGaugeLinesDist(((IBeam)m_joint.InputObjects[0]), out _dTrusDist);
                // Trusquinage defaults to the main beam gauge line distance when that is positive,
                // and to 30 otherwise.
                fillerData.dTrusquinage = (double)Utils.getJointParameter(m_joint, "Trusquinage", (_dTrusDist > (double)0) ? _dTrusDist : (double)30);
                fillerData.nNoBoltsAcross = (int)Utils.getJointParameter(m_joint, "NoBoltsAcross", 1);
                fillerData.dDistBtwBoltsAcross = (double)Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50.0);
                fillerData.dDistGussetBoltAcross = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0.0);
            }
        }
        /// <summary>
        /// Loads module settings and this run's forces and geometry: design system, report formats,
        /// standard and steel exposure, and display options. It also sets the per-case forces, the
        /// sized column-force arrays, the joint coordinate system, the profile data and the plate
        /// materials. bShowLoadCaseName becomes false for a single case whose name starts with
        /// SimpleMax.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                "ConclusionReportFormat",
                                 JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(eEC3DefaultCategory.kModulesDefaults, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                "ReportFormat",
                                 JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(eEC3DefaultCategory.kModulesDefaults, "JointDesignReportFormat"));

            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                "StandardEN", 0);
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                "Exposed", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                "DisplayOptions",
                                 JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(eEC3DefaultCategory.kModulesDefaults, "JointDesignDisplayOptions"));
            
            // Forces for the module's load cases, detailed or simple according to the joint. This
            // replaces m_dfM, m_dfN, m_dfV and m_sCaseName.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), 
                                    m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
            {
                bShowLoadCaseName = false;
            }
            // The column arrays are reallocated to the case count and zero-filled. They keep zeros
            // until a column-geometry method writes them.
            int nSizeM = m_sCaseName.Length;
            m_dfMc = new double[nSizeM];
            m_dfNc = new double[nSizeM];
            m_dfVc = new double[nSizeM];
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            eBeamEnd end = default(eBeamEnd);
            // Overwrites m_JointCS through ref. The bracing profile data is taken at its origin,
            // and the main beam data at the members' intersection point.
            secBeam.getCutOuterCS(true, mainBeam, -1, ref m_JointCS, ref end);
            IPoint3d intPt;
            Utils.getIntersectionPoint(m_joint.InputObjects, out intPt);
            m_MainBeamData = new ProfileData(mainBeam, intPt);
            m_SecBeamData = new ProfileData(secBeam, m_JointCS.Origin);
            // Both materials start from the default plate material, so they are defined even when
            // no created objects match.
            string sPlateMaterial = ASDefaultsProvider.Instance.GetDefaultString(eEC3DefaultCategory.kPlatesDefault, "Material");
            m_PlateMaterial = new Material(sPlateMaterial);
            m_EndPlateMaterial = new Material(sPlateMaterial);

            // PR - #16689: get the material of the plate only when checking the joint, because this function
            // may be called before applying the calculation note
            if (bUsedForChecking)
            {
                // Created objects are scanned by role name. A later match overwrites an earlier
                // one, and the scan stops once both a gusset and an end plate have been found.
                bool gusPlGetted = false, endPlGetted = false;
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string _RoleName = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                    if (_RoleName.StartsWith("Gusset"))
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        gusPlGetted = true;
                    }
                    if (_RoleName.StartsWith("EndPlate"))
                    {
                        m_EndPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        endPlGetted = true;
                    }
                    if (gusPlGetted && endPlGetted)
                    {
                        break;
                    }
                }
            }
        }

        // For angles we also need to consider the offsets of the axis!!!
        private double computeDistToGaugeLines4Angles()
        {
            // Computes the default EdgeDist from the bracing profile's gauge lines. It decides
            // whether the bracing profile lies parallel to the plate, finds the gauge point on the
            // relevant side and measures its offset from the reference axis. When that offset does
            // not run along the expected profile axis, it falls back to half the distance between
            // two reference axes.
            double temp = 0;
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];
            // need to consider the right cs if we don't have a coped profile - always the start point here
            ICS3d csMain = mainBeam.PhysicalCSStart;
            ICS3d csSec = secBeam.PhysicalCSStart;
            ICS3d csCutSec = null;
            IVector3d vDirMainBeam = csMain.XAxis;
            IVector3d vDirSecBeam = csSec.XAxis;
            IVector3d vX = new Vector3dClass();

            IVector3d XAxis = csSec.XAxis;
            IVector3d YAxis = csSec.YAxis;
            IVector3d ZAxis = csSec.ZAxis;
            eBeamEnd end = default(eBeamEnd);
            secBeam.getCutOuterCS(false, mainBeam, -1, ref csCutSec, ref end);
            if (end == eBeamEnd.kBeamEnd)
            {
                vDirSecBeam.Multiply(-1);
            }
            IPoint3d ptCSCutSec = csCutSec.Origin;

            // vX is normal to the plane of both member axes, and vDirSecBeam becomes the in-plane
            // direction normal to the main beam.
            vX = vDirMainBeam.CrossProduct(vDirSecBeam);
            vDirSecBeam = vDirMainBeam.CrossProduct(vX);

            IPlane pl = new planeClass();
            IPlane planeProjSec = new planeClass();

            // to get the vertical profile axis
            pl.CreateFromPointAndNormal(ptCSCutSec, vDirSecBeam);
            // The bracing Y axis, projected onto the plane normal to that direction, is tested
            // against vX to see whether the profile lies parallel to the plate. YAxis is then
            // reset.
            YAxis.Project(pl);
            bool bParPlate = YAxis.IsParallelWith(vX);
            YAxis = csSec.YAxis;
            // get the intersection points between the sec beam and the gauge lines (the axis of the preferential orientation)
            IPoint3dArray gaugesOnSecBeam = secBeam.getProfType().getDraftLines();
            IPoint3dArray gaugeLinesOnVertProfileSide = new Point3dArrayClass();
            // HACK; for some reason the transformation for the markline pt is not correct
            // we have to compute the transformation here manually: matrix from profile then transform mid point cs to world
            for (int i = 0; i < gaugesOnSecBeam.Count; i++)
            {

                IPoint3d refPtProf = new Point3dClass();
                IPoint3d markLinePt = gaugesOnSecBeam[i];
                // Each gauge point is transformed from profile coordinates by the profile matrix,
                // then by the mid coordinate system of the bracing.
                IMatrix3d matrix = secBeam.getMatSysAsXY2Sys();
                //I stored the matrix from profile orientation to coped profile below and beom specific orientation and then transform from beam position in world
                markLinePt.TransformBy(matrix);
                IMatrix3d matrix1 = secBeam.PhysicalCSMid.Matrix3d;
                markLinePt.TransformBy(matrix1);
            }

            IVector3d gaugesDir = new Vector3dClass();
            // get the plane of the profile axis
            IPlane profileAxisSec = new planeClass();
            IPlane planeProjVert = new planeClass();
            IPoint3d ptRefAxis;
            IPoint3d _Dir;
            secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisCentrLeft, out ptRefAxis, out gaugesDir);
            // Parallel case: the split plane passes through the top flange middle, normal to Z,
            // and the offset is projected onto the plane normal to Y. Otherwise Y and Z swap, and
            // the centre middle axis becomes the second reference.
            if (bParPlate)
            {
                secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisTopFlgMid, out _Dir, out gaugesDir);
                profileAxisSec.CreateFromPointAndNormal(_Dir, ZAxis);
                secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisBotFlgMid, out _Dir, out gaugesDir);
                planeProjVert.CreateFromPointAndNormal(ptRefAxis, YAxis);
            }
            else
            {
                secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisTopFlgMid, out _Dir, out gaugesDir);
                profileAxisSec.CreateFromPointAndNormal(_Dir, YAxis);
                secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisCentrMid, out _Dir, out gaugesDir);
                planeProjVert.CreateFromPointAndNormal(ptRefAxis, ZAxis);
            }

            gaugesDir = _Dir.Subtract(ptRefAxis);
            // With gauge lines present, the points across the split plane from the reference point
            // are kept. The first of them after sorting along the reference direction is projected
            // along the bracing axis, and the vector to the reference point becomes the offset.
            if (gaugesOnSecBeam.Count > 0)
            {
                splitGaugePoints(gaugesOnSecBeam, ptRefAxis, profileAxisSec, out gaugeLinesOnVertProfileSide);
                getHighestPt(gaugeLinesOnVertProfileSide, gaugesDir, out _Dir);
                planeProjSec.CreateFromPointAndNormal(ptRefAxis, XAxis);
                _Dir.Project(planeProjSec, XAxis);
                gaugesDir = ptRefAxis.Subtract(_Dir);
            }
            // project the point on plane
            gaugesDir.Project(planeProjVert);
            bool bDist;
            // An offset along the expected axis (Y when not parallel, Z when parallel) gives the
            // distance directly.
            if (!bParPlate)
            {
                bDist = gaugesDir.IsParallelWith(YAxis);
            }
            else
            {
                bDist = gaugesDir.IsParallelWith(ZAxis);
            }
            if (bDist)
            {
                temp = gaugesDir.Length;
            }
            else
            {
                // Otherwise the distance is half the span between the reference axis and the
                // centre middle axis (not parallel) or the bottom flange middle axis (parallel).
                if (!bParPlate)
                {
                    secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisCentrMid, out _Dir, out gaugesDir);
                }
                else
                {
                    secBeam.getRefAxisWCS(eProfRefAxis.kRefAxisBotFlgMid, out _Dir, out gaugesDir);
                }
                gaugesDir = _Dir.Subtract(ptRefAxis);

                temp = gaugesDir.Length;
                temp *= 0.5;
            }
            return temp;
        }
        // Splits a array of points in 2 parts: the points in front of the plane, depending of the vector(unit)  and the points behind
        private void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, out IPoint3dArray ptsGaugeSplitted)
        {
            // Keeps only the points that are not on the same side of the plane as the reference
            // point, using the test in pointsOnSameSideOfPlane.
            ptsGaugeSplitted = new Point3dArrayClass();
            int nCount = ptsGauge.Count;

            for (int i = 0; i < nCount; i++)
            {
                IPoint3d pt = ptsGauge[i];
                bool _so;
                pointsOnSameSideOfPlane(plSplit, ptKLowLeft, pt, out _so);
                if (!_so)
                {
                    ptsGaugeSplitted.Add(pt);
                }
            }
        }
        // Gets a value and true if the 2 points are on the same side of the plane
        private void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
        {
            // Compares the directions from each point's orthogonal projection to the point itself;
            // codirectional within 0.001 means the same side.
            IVector3d _Dir1 = new Vector3dClass();
            IVector3d _Dir2 = new Vector3dClass();
            IPoint3d ptTmp1 = new Point3dClass(), ptTmp2 = new Point3dClass();
            ptTmp1.setFrom(pt1);
            ptTmp2.setFrom(pt2);
            ptTmp1.orthoProject(plane);
            ptTmp2.orthoProject(plane);
            _Dir1 = pt1.Subtract(ptTmp1);
            _Dir2 = pt2.Subtract(ptTmp2);
            if (_Dir1.IsCodirectionalWithTol(_Dir2, 0.001))
            {
                bPointsOnSameSide = true;
                return;
            }
            bPointsOnSameSide = false;
            return;
        }

        private void getHighestPt(IPoint3dArray points, IVector3d vector, out IPoint3d ptHighest)
        {
            // Copies the points so that sorting leaves the caller's array untouched, then returns
            // the first point in Utils.SortPoints order along the vector.
            ptHighest = new Point3dClass();
            IPoint3dArray pointArray = new Point3dArrayClass();
            for (int i = 0; i < points.Count; i++)
            {
                IPoint3d point = points[i];
                IPoint3d pt = new Point3dClass();
                pt.setFrom(point);
                pointArray.Add(pt);
            }
            Utils.SortPoints(ref pointArray, vector);
            ptHighest = pointArray[0];
        }

        // return the vertical distance from the origin of the first hole to the gravity center corresponding to all the holes
        // if number of holes = 1 => the distance is 0
        private double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            // dist holds one edge distance, the spacings, then the other edge, so the hole count
            // is length − 1. Hole positions from the first hole are running sums of the inner
            // spacings, and their mean is the centroid: [40,70,70,40] gives positions 0, 70 and
            // 140 and returns 70. Arrays with fewer than three entries give 0.
            double sum1 = 0;
            double sum2 = 0;
            int nTotalHoles = dist.Length - 1;
            if (nTotalHoles <= 1)
            {
                return (double)0;
            }
            for (int i = 1; i < dist.Length - 1; i++)
            {
                sum2 += dist[i];
                sum1 += sum2;
            }
            return sum1 / (double)nTotalHoles;
        }

        private void addColumnForcesValues(JointDesignReport Report, int nTorsorsIndex)
        {
            // Writes the column moment, axial and shear values for one load case. It needs
            // m_UnitFormattableString, which CheckJoint creates.
            Report.AddSection(Prompts.Instance["JColumnEfforts"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_M"], m_dfMc[nTorsorsIndex]));
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_N"], m_dfNc[nTorsorsIndex]));
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_V"], m_dfVc[nTorsorsIndex]));
        }

        /// <summary>
        /// Short alias used in format calls; it is null until CheckJoint creates the formatter.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Builds the gusset outline on the main beam face and returns its frame: ptOrig on the
        /// bracing centre line at the distance that clears the gap, xAxis along the bracing, vDir
        /// across it toward the face, and the bracing depth. The outline shape depends on Chamfer,
        /// and codes outside 0–4 return an empty polygon.
        /// </summary>
        private IAugPolygon3d CalculateGussetPoly(JointFillerData fillerData, out IPoint3d ptOrig, out IVector3d xAxis, out IVector3d vDir, out double distanceOblong)
        {
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];

            IPlane sourceF;
            Utils.getBeamFacePlane(mainBeam, secBeam, out sourceF);
            Utils.getAxisDirWithRefPoint(sourceF.PointOnPlane, secBeam, out xAxis);

            bool bRotatedMainBeam;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatedMainBeam);

            vDir = new Vector3dClass();

            // Across direction: bracing Z when not rotated, Y when rotated. The depth is the
            // matching height or width.
            if (!bRotatedMainBeam)
            {
                vDir.setFrom(secBeam.PhysicalCSMid.ZAxis);
            }
            else
            {
                vDir.setFrom(secBeam.PhysicalCSMid.YAxis);
            }
            mainBeam.getCSAtPoint(sourceF.PointOnPlane);
            double dAngle = mainBeam.PhysicalCSMid.XAxis.GetAngle(xAxis);
            if (dAngle > Math.PI)
            {
                dAngle = xAxis.GetAngle(mainBeam.PhysicalCSMid.XAxis);
            }
            double dDistBtwBeams = 0;

            distanceOblong = 0;
            if (!bRotatedMainBeam)
            {
                distanceOblong = m_SecBeamData.H;
            }
            else
            {
                distanceOblong = m_SecBeamData.W;
            }
            // Distance along the bracing that keeps its near edge the gap away from the face. At a
            // right angle it is the gap alone; otherwise gap/sin + depth/2/tan, using the acute
            // angle. Gap 20, depth 200 and 60° give 23.1 + 57.7 ≈ 80.8.
            if (dAngle == (Math.PI / 2))
            {
                dDistBtwBeams = fillerData.dDistBtwBeams;
            }
            else if (dAngle < (Math.PI / 2))
            {
                dDistBtwBeams = fillerData.dDistBtwBeams / Math.Sin(dAngle) + distanceOblong / 2 / Math.Tan(dAngle);
            }
            else if (dAngle > (Math.PI / 2))
            {
                dDistBtwBeams = fillerData.dDistBtwBeams / Math.Sin(Math.PI - dAngle) + distanceOblong / 2 / Math.Tan(Math.PI - dAngle);
            }

            IPlane plPerp = new planeClass();
            plPerp.CreateFromPointAndNormal(sourceF.PointOnPlane, xAxis.CrossProduct(mainBeam.PhysicalCSMid.XAxis));

            // The bracing contour is flattened onto the plane of both member axes and sorted
            // across the bracing. The midpoint of its extremes is projected onto the face along
            // the bracing axis, then moved out by that distance.
            IAugPolygon3d polygon1 = Utils.getBeamContourAtPoint(secBeam, secBeam.PhysicalCSMid.Origin);
            polygon1.orthoProject(plPerp);
            IPoint3dArray temp = new Point3dArrayClass();
            temp.setFrom(polygon1.Vertices);

            Utils.SortPoints(ref temp, vDir);

            Utils.getRelaPoint(temp[0], temp[temp.Count - 1], 0.5, out ptOrig);
            ptOrig.Project(sourceF, xAxis);

            Utils.movePoint(ptOrig, xAxis, dDistBtwBeams, out ptOrig);

            IPoint3d point1;
            IPoint3d point2;
            // point1 and point2 are the bracing edges at ±half depth. After the swap, point1 is
            // the one nearer the face and vDir points toward it.
            Utils.movePoint(ptOrig, vDir, distanceOblong / 2, out point1);
            Utils.movePoint(ptOrig, vDir, -distanceOblong / 2, out point2);

            if (sourceF.get_DistanceTo(point1) < sourceF.get_DistanceTo(point2))
            {
                vDir = point1.Subtract(ptOrig);
            }
            else
            {
                vDir = point2.Subtract(ptOrig);
                IPoint3d pointTmp = new Point3dClass();
                pointTmp.setFrom(point1);
                point1.setFrom(point2);
                point2.setFrom(pointTmp);
            }

            IPlane TopPlane = new planeClass();
            TopPlane.CreateFromPointAndNormal(ptOrig, xAxis);
            IVector3d VectorNormalSection = xAxis.CrossProduct(vDir);
            IPlane CentralPlane = new planeClass();
            CentralPlane.CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, VectorNormalSection);
            IVector3d planeVector = new Vector3dClass();
            planeVector.setFrom(sourceF.Normal);
            planeVector.Project(CentralPlane);
            // vectorFinalSectionNormal is built from the gusset-plane normal and the face normal.
            // planeVector is the face normal flattened into the central plane of the bracing.
            IVector3d vectorFinalSectionNormal = xAxis.CrossProduct(vDir).CrossProduct(sourceF.Normal);
            double longitudinalMovemennt = 0;
            // The gusset reaches beyond ptOrig by the full bolt row span along the bracing, or by
            // the weld length when there are no bolt lines.
            if (fillerData.nGDNoLines != 0)
            {
                longitudinalMovemennt += fillerData.dDistBoltDiag + (fillerData.nGDNoLines - 1) * fillerData.dIntermedDistLines + fillerData.dDistBoltGusset;
            }
            else
            {
                longitudinalMovemennt += fillerData.dWeldLength;
            }
            IAugPolygon3d poly = new AugPolygon3dClass();

            switch (fillerData.nChamfer)
            {
                // Code 0 gives four vertices: the near top corner on the face, the far top corner,
                // its counterpart along the face, and the far edge moved Projection3 outward on
                // the face.
                case 0:
                    {
                        IPoint3d point6 = new Point3dClass();
                        point6.setFrom(point2);
                        Utils.movePoint(point6, vectorFinalSectionNormal, -fillerData.dProjection3, out point6);
                        //dProjection1 - project the shape from the left
                        point6.Project(sourceF, planeVector);
                        // Moving the top plane by the row span puts point1 and point2 at the outer
                        // end of the gusset, widened by Projection1 and Projection2.
                        TopPlane.Translate(longitudinalMovemennt);

                        point1.Project(TopPlane, xAxis);
                        point2.Project(TopPlane, xAxis);
                        Utils.movePoint(point1, vDir, fillerData.dProjection1, out point1);
                        Utils.movePoint(point2, vDir, -fillerData.dProjection2, out point2);
                        //if we have chamfer then project the points on begin/end mainRafters
                        point1.Project(sourceF, planeVector);

                        IPlane pl = new planeClass();
                        pl.CreateFromPointAndNormal(point1, vectorFinalSectionNormal);
                        IPlane pl1 = new planeClass();
                        pl1.CreateFromPointAndNormal(point2, planeVector);
                        pl.intersectWithPlanes(CentralPlane, pl1, out point2);
                        IPoint3d point3;
                        Utils.movePoint(point6, planeVector, point2.DistanceTo(point1), out point3);

                        // With an end plate, the face moves out by the plate thickness so the
                        // face-side vertices sit on the plate.
                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            sourceF.Translate(fillerData.dThicknessPg9);
                            point1.Project(sourceF, planeVector);
                            point6.Project(sourceF, planeVector);
                        }
                        poly.AppendVertex(point1);
                        poly.AppendVertex(point2);
                        poly.AppendVertex(point3);
                        poly.AppendVertex(point6);
                    }
                    break;
                // Codes 1 and 2 add a corner, point6b, on the plane through point6: code 2 reaches
                // it along the bracing axis and code 1 orthogonally.
                case 1:
                case 2:
                    {
                        IPoint3d point6 = new Point3dClass();
                        point6.setFrom(point2);
                        Utils.movePoint(point6, vectorFinalSectionNormal, -fillerData.dProjection3, out point6);
                        //dProjection1 - project the shape from the left
                        point6.Project(sourceF, planeVector);
                        TopPlane.Translate(longitudinalMovemennt);

                        point1.Project(TopPlane, xAxis);
                        point2.Project(TopPlane, xAxis);
                        Utils.movePoint(point1, vDir, fillerData.dProjection1, out point1);
                        Utils.movePoint(point2, vDir, -fillerData.dProjection2, out point2);
                        IPoint3d point1b = new Point3dClass();
                        point1b.setFrom(point1);
                        //if we have chamfer then project the points on begin/end mainRafters
                        point1b.Project(sourceF, planeVector);

                        IPlane pl = new planeClass();
                        pl.CreateFromPointAndNormal(point6, vectorFinalSectionNormal);
                        IPoint3d point6b = new Point3dClass();
                        point6b.setFrom(point2);
                        if (fillerData.nChamfer == 2)
                            point6b.Project(pl, xAxis);
                        else
                            point6b.orthoProject(pl);

                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            sourceF.Translate(fillerData.dThicknessPg9);
                            point1b.Project(sourceF, planeVector);
                            point6.Project(sourceF, planeVector);
                        }
                        poly.AppendVertex(point1b);
                        poly.AppendVertex(point1);
                        poly.AppendVertex(point2);
                        poly.AppendVertex(point6b);
                        poly.AppendVertex(point6);
                    }
                    break;
                // Code 3 gives a quadrilateral whose face-side corners are the top corners
                // projected back along the bracing axis.
                case 3:
                    {
                        //dProjection1 - project the shape from the left
                        TopPlane.Translate(longitudinalMovemennt);

                        point1.Project(TopPlane, xAxis);
                        point2.Project(TopPlane, xAxis);
                        Utils.movePoint(point1, vDir, fillerData.dProjection1, out point1);
                        Utils.movePoint(point2, vDir, -fillerData.dProjection2, out point2);
                        IPoint3d point6 = new Point3dClass();
                        IPoint3d point3 = new Point3dClass();
                        point6.setFrom(point2);
                        point3.setFrom(point1);
                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            sourceF.Translate(fillerData.dThicknessPg9);
                        }
                        point3.Project(sourceF, xAxis);
                        point6.Project(sourceF, xAxis);
                        poly.AppendVertex(point1);
                        poly.AppendVertex(point3);
                        poly.AppendVertex(point6);
                        poly.AppendVertex(point2);
                    }
                    break;
                // Code 4 places point6b at LowerWidth from point6 along planeVector; the polygon
                // has five vertices, like codes 1 and 2.
                case 4:
                    {
                        IPoint3d point6 = new Point3dClass();
                        point6.setFrom(point2);
                        Utils.movePoint(point6, vectorFinalSectionNormal, -fillerData.dProjection3, out point6);
                        //dProjection1 - project the shape from the left
                        point6.Project(sourceF, planeVector);
                        TopPlane.Translate(longitudinalMovemennt);

                        point1.Project(TopPlane, xAxis);
                        point2.Project(TopPlane, xAxis);
                        Utils.movePoint(point1, vDir, fillerData.dProjection1, out point1);
                        Utils.movePoint(point2, vDir, -fillerData.dProjection2, out point2);
                        IPoint3d point1b = new Point3dClass();
                        point1b.setFrom(point1);
                        //if we have chamfer then project the points on begin/end mainRafters
                        point1b.Project(sourceF, planeVector);

                        IPlane pl = new planeClass();
                        pl.CreateFromPointAndNormal(point6, vectorFinalSectionNormal);
                        IPoint3d point6b = new Point3dClass();
                        point6b.setFrom(point2);
                        Utils.movePoint(point6, planeVector, fillerData.dLowerWidth, out point6b);

                        if (fillerData.nCreateEndPlatePg9 != 0)
                        {
                            sourceF.Translate(fillerData.dThicknessPg9);
                            point1b.Project(sourceF, planeVector);
                            point6.Project(sourceF, planeVector);
                        }
                        poly.AppendVertex(point1b);
                        poly.AppendVertex(point1);
                        poly.AppendVertex(point2);
                        poly.AppendVertex(point6b);
                        poly.AppendVertex(point6);
                    }
                    break;
            }
            return poly;
        }
        //Gusset plate - older code
        private double CalculateBuckingHeight(JointFillerData fillerData, RectangularBoltPattern BoltPattern, ref GussetStrengthCheck GussetInspector, 
                                        IPoint3d ptOrig, IVector3d vDir, IVector3d xAxis, double distanceOblong, IAugPolygon3d poly, bool bForCompressionBuckling)
        {
            // Effective buckling width of the gusset along a line across it. It is the smaller of
            // the value from getBucklingHeight and the bolt column span plus the distances from
            // the outer columns to the gusset outline, each capped at the tangent distance. The
            // non-compression call stores a smaller measured value on the inspector.
            double dBuckligHeight = 0;
            double dBuckligHeightAdded = 0;
            IPoint3d pt = new Point3dClass();
            pt.setFrom(ptOrig);
            double dDist, dTmpTangent;
            if (bForCompressionBuckling)
            {
                dBuckligHeight = getBucklingHeight(fillerData, BoltPattern, GussetInspector.DistBtwMembers, 
                                        GussetInspector.WeldLength,
                                        GussetInspector.BracingHeightAtGusset, out dTmpTangent,
                                        out dDist);
                // For compression, the line moves back by half the member distance, counted from
                // the first bolt row when there are bolt lines. Otherwise it sits at the first
                // row, or at ptOrig without bolt lines.
                Utils.movePoint(pt, xAxis, (fillerData.nGDNoLines == 0) ? -GussetInspector.DistBtwMembers / 2 : fillerData.dDistBoltDiag - GussetInspector.DistBtwMembers / 2, out pt);
            }
            else
            {
                dBuckligHeight = getBucklingHeight(fillerData, BoltPattern, 0, GussetInspector.WeldLength,
                                            GussetInspector.BracingHeightAtGusset, out dTmpTangent, out dDist);
                Utils.movePoint(pt, xAxis, (fillerData.nGDNoLines == 0) ? 0 : fillerData.dDistBoltDiag, out pt);
            }


            ILine3d lineRef = new Line3dClass();
            lineRef.CreateFromVectorAndPoint(pt, vDir);
            IPoint3dArray intPts = poly.IntersectWithCurve(lineRef);
            // The line meets the gusset outline; after sorting across the bracing, the first and
            // last hits are the outline edges.
            Utils.SortPoints(ref intPts, vDir);
            IPoint3d pt1, pt2;
            // Without bolt lines, the reference points are the bracing edges. With bolts, they are
            // the first column (EdgeDist in from one edge) and the point one column span beyond
            // it.
            if (fillerData.nGDNoLines == 0)
            {
                Utils.movePoint(pt, vDir, distanceOblong / 2, out pt1);
                Utils.movePoint(pt, vDir, -distanceOblong / 2, out pt2);
            }
            else
            {
                Utils.movePoint(pt, vDir, distanceOblong / 2, out pt);
                Utils.movePoint(pt, vDir, -fillerData.dEdgeDist, out pt1);
                Utils.movePoint(pt1, vDir, -dDist, out pt2);
            }

            dBuckligHeightAdded = dDist;

            // Example: span 120, tangent 86.6 and edge distances 50 and 100 give 120 + 50 + 86.6 =
            // 256.6. That is smaller than 293.2, so 256.6 is returned.
            double d = intPts[0].DistanceTo(pt1);
            if (d < dTmpTangent) dBuckligHeightAdded += d;
            else dBuckligHeightAdded += dTmpTangent;

            d = intPts[intPts.Count - 1].DistanceTo(pt2);
            if (d < dTmpTangent) dBuckligHeightAdded += d;
            else dBuckligHeightAdded += dTmpTangent;

            if (dBuckligHeight > dBuckligHeightAdded)
            {
                dBuckligHeight = dBuckligHeightAdded;
                // Only the non-compression call changes the inspector; the compression result is
                // simply returned.
                if (!bForCompressionBuckling)
                {
                    GussetInspector.UseCalculatedHeight = true;
                    GussetInspector.BucklingHeight = dBuckligHeight;
                }
            }
            return dBuckligHeight;
        }
        /// <summary>
        /// Lists the bolt groups for the report summary. These are the bracing-to-gusset bolts when
        /// the bracing is bolted, the end plate bolts for a bolted end plate, and the
        /// gusset-to-column bolts for types above 1. Groups with zero bolts are left out. Each
        /// entry takes the HoleTolerance default and the tensile stress area for its type and
        /// diameter.
        /// </summary>
        private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            List<BoltInfo> boltList = new List<BoltInfo>();            
            double dDiffFromClearance = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(
                                            eEC3DefaultCategory.kBoltsDefault, "HoleTolerance");
            if (fillerData.nWeldLocationDiagonalGusset == 0) // there are bolts only if the bracing is connected to gusset plate by bolts
            {
                BoltInfo boltInfo = new BoltInfo();
                boltInfo.Name = AstorJointsCalculation.Instance.getBoltName(eBoltNames.kCreatDGB1);
                boltInfo.BoltType = fillerData.sGDBoltsStandard;
                boltInfo.Diameter = fillerData.dGDDiameter;
                boltInfo.Number = fillerData.nGDNoLines * fillerData.nGDNoColumns;
                boltInfo.Grade = fillerData.sGDBoltsMaterial;
                boltInfo.Assembly = fillerData.sGDBoltsSet;
                boltInfo.HoleDiameter = dDiffFromClearance;
                double dBoltArea = 0;
                Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dBoltArea);
                boltInfo.Area = dBoltArea;
                if (boltInfo.Number != 0)
                {
                    boltList.Add(boltInfo);
                }
            }

            // if if the end plate needs bolts create bolt info
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                BoltInfo boltInfo = new BoltInfo();
                boltInfo.Name = AstorJointsCalculation.Instance.getBoltName(eBoltNames.kCreatEPGPB1);
                boltInfo.BoltType = fillerData.sBoltsStandard;
                boltInfo.Diameter = fillerData.dBoltsDiameter;
                boltInfo.Number = fillerData.nNumberOfBolts * 2; // default 2 lines are modeled
                boltInfo.Grade = fillerData.sBoltsMaterial;
                boltInfo.Assembly = fillerData.sBoltsSet;
                boltInfo.HoleDiameter = dDiffFromClearance;
                double dBoltArea = 0;
                Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dBoltArea);
                boltInfo.Area = dBoltArea;
                if (boltInfo.Number != 0)
                {
                    boltList.Add(boltInfo);
                }
            }

            //if the main beam or the end plate are connected to the stiff by bolts create bolt info
            if (fillerData.nBGConnectionType > 1)
            {
                BoltInfo boltInfo = new BoltInfo();
                boltInfo.Name = AstorJointsCalculation.Instance.getBoltName(eBoltNames.kCreatBGB1);
                boltInfo.BoltType = fillerData.sBGBoltsStandard;
                boltInfo.Diameter = fillerData.dBGDiameter;
                // Inside placement doubles the count: two groups of two with one bolt across,
                // placed inside, give 2·4·1 = 8.
                boltInfo.Number = ((fillerData.nCreateBoltsInside != 0) ? 2 : 1) * (fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along) * fillerData.nNoBoltsAcross;
                boltInfo.Grade = fillerData.sBGBoltsMaterial;
                boltInfo.Assembly = fillerData.sBGBoltsSet;
                boltInfo.HoleDiameter = dDiffFromClearance;
                double dBoltArea = 0;
                Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dBoltArea);
                boltInfo.Area = dBoltArea;
                if (boltInfo.Number != 0)
                {
                    boltList.Add(boltInfo);
                }
            }
            return boltList;
        }

        /// <summary>
        /// Plain value type holding every joint parameter read by readFillerData. It is filled by
        /// ref once per check and passed by value to the helpers, which only read it.
        /// </summary>
        private struct JointFillerData
        {
            public double dPlateThickness;
            public double dDistBtwBeams;
            public double dGap;
            /// <summary>
            /// CalculateGussetPoly builds outlines for codes 0 to 4, and the column geometry treats
            /// 3 separately for projections along the bracing axis.
            /// </summary>
            public int nChamfer;			// 0-2; 1- chamfer; 2-roundness; 3 - no chafer; 4 ?
            public int nGussetPlLayout;       // 0 - Gauge lines; 1 - Axis
            public double dProj2PointHeight;
            public int nGussetPlCentered;     // 0 - No; 1 - DG Centered; 2 - GG Centered
            // Values used for check of detailed torsors
            public double dGDDiameter;
            public string sGDBoltsStandard;
            public string sGDBoltsMaterial;
            public string sGDBoltsSet;
            public int nGDNoLines;
            public int nGDNoColumns;
            public double dDistBoltDiag;
            public double dIntermedDistLines;
            public double dDistBoltGusset;
            /// <summary>
            /// getBoltPattern distinguishes only 0, which centres the columns, from any other
            /// value.
            /// </summary>
            public int nSettingsForEdgeDistance; // 0 - Uniform; 1 - In gauge; 2 - Off main; 3 - Off sec
            public double dEdgeDist;
            public double dIntermedDistCols;
            public double dProjection1;      // Proj off sec prof 1
            public double dProjection2;      // Proj off sec prof 2
            public double dProjection3;      // Proj off sec prof 3
            public double dProjection4;      // Proj off sec prof 4
            // Old data: TriDimensional connection
            public double dUpperWidth;
            public double dHeight;
            public double dLowerWidth;
            // New data
            public int nWeldLocationDiagonalGusset;  // 0 - Bolts, 1 - FilletWeld
            public double dBeamGussetWeldTh;
            public double dDiagGussetWeldTh;
            public double dWeldLength;
            public int nStiffener;    // 0 - No; 1 - Left; 2 - Right; 3 - Both
            public double dStiffThickness;
            /// <summary>
            /// CheckJoint uses 2 for the end plate bolt and plate checks and 1 for the end plate
            /// weld check. Any non-zero value moves the gusset face by the plate thickness.
            /// </summary>
            public int nCreateEndPlatePg9;    // 0 - No; 1 - Weld; 2 - Bolt
            public double dThicknessPg9;
            /// <summary>
            /// checkWeldOnEndPlate treats any value above 1 as offsets, while the end plate bolt
            /// builder treats 3 as gauge plus edge distances.
            /// </summary>
            public int nWidthLayoutPg9;   // 0 - Full; 1 - Fixed; 2 - Offsets; 3 - Max(offsets,fixed)
            public double dWidthPg9;
            public double dWidthOffset1Pg9;
            public double dWidthOffset2Pg9;
            /// <summary>
            /// Layout 3 makes the end plate builder size the plate from the bolt edge distances and
            /// spacing.
            /// </summary>
            public int nHeightLayoutPg9;  // 0 - Gusset height; 1 - Fixed; 2 - Offsets; 3 - Layout
            public double dHeightPg9;
            public double dHeightOffset1Pg9;
            public double dHeightOffset2Pg9;
            public int nBoltLayout;   // 0 - Main beam; 1 - Stiff
            public int nBoltsOnGaugeLine;
            public double dGauge;
            public double dEdgeDistance1;
            public double dEdgeDistance2;
            public double dOffset1;
            public int nNumberOfBolts;
            public double dIntermediateDistance;
            public double dEdgeDistance3;
            public double dEdgeDistance4;
            public double dOffset2;
            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            /// <summary>
            /// In the end plate checks, 2 or 3 slot the plate ply and 1 or 3 the main beam ply.
            /// </summary>
            public int nSlottedParts;     // 0 - No; 1 - Gusset; 2 - End plate; 3 - Both
            public int nSlotDirection;    // 0 - On x; 1 - On y
            public double dSlotOffset;
            public double dSlotLength;
            /// <summary>
            /// CheckJoint checks bolts on the column for values above 1, and the gusset weld for 1
            /// and 3.
            /// </summary>
            public int nBGConnectionType; // 0 - Weld; 1 - Bolted ; 2 - Bolted and welded; 3 - Bolted other side
            public double dBGDiameter;
            public string sBGBoltsStandard;
            public string sBGBoltsMaterial;
            public string sBGBoltsSet;
            public int nBoltsInGroup1Along;
            public double dDist4Gr1;
            public int nBoltsInGroup2Along;
            public double dDist4Gr2;
            /// <summary>
            /// Any value other than 1 lays the groups out about the bracing axis point.
            /// </summary>
            public int nBoltsPositionAlong;         // 0 - In plate; 1 - Uniform
            public double dDistBtwGroups;
            public double dDistGussetBoltAlong;
            public double dOffset;
            public int nCreateBoltsInside;    // 0 - No; 1 - Yes
            /// <summary>
            /// The default comes from the main beam gauge line distance, or 30 when that distance
            /// is not positive.
            /// </summary>
            public double dTrusquinage;
            public int nNoBoltsAcross;
            public double dDistBtwBoltsAcross;
            public double dDistGussetBoltAcross;
        }
    }
}
