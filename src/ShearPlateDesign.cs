/*
 * Checks a shear-plate connection between two beams and writes its design reports. The host
 * supplies the joint and asks for the property pages. It then calls CheckJoint, which loads forces
 * and profile data in setDefaultValues and reads the joint parameters into a JointFillerData
 * value. computeCopeData derives the effective cope sizes, and bolt patterns are measured from the
 * modelled plate and beam bodies. For each load case the code runs the bolt or secondary-weld,
 * plate, beam, main-weld and coped-beam checks and ORs their statuses together. Fields written by
 * the setup steps are read by the check methods, so the order inside CheckJoint has to be kept.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;
using AstSTEELAUTOMATIONLib;
using DSCPROFILESACCESSCOMLib;
using AstDocReport;
using System.Linq;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;


namespace EC3JointDesign
{
    /// <summary>
    /// The fixed Guid is the COM class identity of this module, and ComVisible exposes the class to
    /// COM clients such as the host.
    /// </summary>
    [
     Guid("BE543A23-1DA4-4758-90C1-6ED672973DC9"),
     ComVisible(true)
    ]
    public class ShearPlateDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Built inside CheckJoint after computeCopeData. GenericString returns this field, so it
        /// is null until a check has reached that step.
        /// </summary>
        private JointDesignUtils.UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Set by the host through Joint. Apart from InitializeDesignModuleData, the methods
        /// dereference it directly, so it must be set before any page or check call.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// Starts as SI and is overwritten from the joint in setDefaultValues. It is passed to
        /// every check object and bolt pattern.
        /// </summary>
        private JointDesignUtils.DesignSystem m_DesignSystem;
        /// <summary>
        /// Created by GetUserPages and disposed and cleared by FreeUserPages.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage;
        /// <summary>
        /// Created by GetUserTorsorsPage and disposed and cleared by FreeUserTorsorsPage.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        /// <summary>
        /// Created by GetUserSettingsPages and released together with the torsors page in
        /// FreeUserPages.
        /// </summary>
        private SettingsDlg m_SettingsPage;
        /// <summary>
        /// Reloaded from the joint's module-specific data at each check in setDefaultValues. The
        /// constructor value only matters before the first check.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        /// <summary>
        /// Also rewritten by GetLastReportFilename, which reads the same stored "ReportFormat"
        /// value.
        /// </summary>
        private JointDesignUtils.eDetailedReportFormat m_DetailedReportFormat;
        private JointDesignUtils.eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private eSteel m_Steel;
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Only stored and returned through the RecalculateSimpleMaxTorsor property in this class.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
        #region Torsors data
        /// <summary>
        /// Parallel arrays with one entry per load case. Every torsor array is addressed with the
        /// same nTorsorsIndex in the check loop.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfM;
        private double[] m_dfN;
        private double[] m_dfV;
        /// <summary>
        /// Projected forces from getCombinedForcesDataAtMain. The plate, beam and coped-beam checks
        /// read them, and the bolt check reads them when bolts are aligned with BoltsAlignment 0.
        /// </summary>
        private double[] m_dfV_proj;
        private double[] m_dfN_proj;
        #endregion
        /// <summary>
        /// Defaults to the plate material from the defaults provider and is replaced by the
        /// material of the first created "LugPlate" object during a check.
        /// </summary>
        private JointDesignUtils.Material m_PlateMaterial;
        /// <summary>
        /// Snapshot of the joint parameters, filled by readFillerData. It is passed by value,
        /// except to checkBolts, which takes it by ref so that it can write dPlateHeight back to
        /// CheckJoint.
        /// </summary>
        private struct JointFillerData
        {
            public double dCutBack;
            public double dCornerSize;
            /// <summary>
            /// Selects the plate-height formula in computePlateHeightAtMainFace and which weld legs
            /// are shortened in getWeldLengthsAtSecondary. Value 4 also resets dPlateHeight in the
            /// weld-only branch of CheckJoint.
            /// </summary>
            public int nPlateType;
            /// <summary>
            /// Any value above 1 doubles NumberOfIdenticalConnObjs, and for bolts also
            /// NumberOfShearPlanes, in every check that reads it.
            /// </summary>
            public int nChangeSide;
            public double dPlateThickness;
            public int nFullPlate;
            public double dShearWebGap;
            public double dShearFlangeGap;
            public double dHoleTolerance;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            public double dBoltsDiameter;
            public double dSlotOffset;
            public double dSlotLength;
            /// <summary>
            /// Values 2 and 3 mark the plate holes as slotted; values 1 and 3 mark the main holes
            /// as slotted.
            /// </summary>
            public int nSlottedPart;
            public int nSlotDirection;
            public double dPlateLength;
            public double dHorizEdgeDistStart;
            public double dHorizIntermedDist;
            public double dHorizEdgeDistEnd;
            public int nCutBackLayout;
            public int nHorizLayout;
            /// <summary>
            /// Value 0 uses the main face normal as the vertical axis and the projected forces. Any
            /// other value uses the secondary beam axis and the raw forces.
            /// </summary>
            public int nBoltsAlignment;
            public int nHorizNoBolts;
            public double dVertSetOutDist;
            public double dPlateHeight;
            public double dGr1VertStartDist;
            public double dGr1VertIntermedDist;
            public double dGr2VertStartDist;
            public double dGr2VertIntermedDist;
            public double dVertEdgeDistEnd;
            public int nVertLayout;
            public int nGr2NoLines;
            public int nGr1NoLines;
            public double dWeldThickMainWeb;
            public double dWeldLengthIfNoBolts;
            public double dWeldThickAtSecBeam;
            public int nWeldTypeToSecBeam;
            public int nWeldTypeToMainBeam;
            public int nNoChamfers;
            /// <summary>
            /// Only types 0 and 1 get a computed trim size. Type 3 also makes the bolt checks
            /// measure edge distances against the detailed beam body.
            /// </summary>
            public int nTopCope;
            public int nBottomCope;
            public double dTopCopeLength;
            public double dTopCopeDepth;
            public double dBottomCopeLength;
            public double dBottomCopeDepth;
            public int nTopCopeSetting4Length;
            public int nTopCopeSetting4Depth;
            public int nBottomCopeSetting4Length;
            public int nBottomCopeSetting4Depth;
        };
        /// <summary>
        /// Effective cope sizes produced by computeCopeData. They are clamped to zero or more and
        /// read by checkBeam and checkCopedBeamStrength.
        /// </summary>
        private double m_dfTopCopeLength;
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeLength;
        private double m_dfBottomCopeDepth;
        /// <summary>
        /// Running value shared between CheckJoint, computePlateHeightAtMainFace and
        /// checkWeldOnMain. CheckJoint presets it before each call because some plate types add to
        /// or subtract from the current value.
        /// </summary>
        private double m_dfPlateHeightAtMainFace;
        /// <summary>
        /// Written only by checkBolts, from the top edge distance of the beam bolt pattern.
        /// </summary>
        private double m_dfTopOffsetBtwPlateAndBeam;
        /// <summary>
        /// Weld names and thicknesses for the report summary. CheckJoint clears the list, and each
        /// weld check adds to it only on the first load case, so each weld appears once.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Index 0 holds the main beam and index 1 the secondary beam. The array is rebuilt on
        /// every check by setDefaultValues.
        /// </summary>
        private JointDesignUtils.ProfileData[] m_ProfilesData;

        public ShearPlateDesign()
        {
            m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
            m_nRecalculateSimpleMaxTorsor = 0;

            // Single-element arrays keep the torsor fields non-null until setDefaultValues
            // replaces them with arrays sized to the load cases.
            m_sCaseName = new string[1];
            m_dfM = new double[1];
            m_dfN = new double[1];
            m_dfV = new double[1];
            m_dfV_proj = new double[1];
            m_dfN_proj = new double[1];
            m_dfTopCopeLength = 0.0;
            m_dfTopCopeDepth = 0.0;
            m_dfBottomCopeLength = 0.0;
            m_dfBottomCopeDepth = 0.0;
            m_dfPlateHeightAtMainFace = 0.0;
            m_dfTopOffsetBtwPlateAndBeam = 0.0;

            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = JointDesignUtils.eTextReportFormat.kTxtReportFormat;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;

            m_WeldsThickness = new List<WeldInfo>();
        }

        ~ShearPlateDesign()
        {
        }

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

        #region INodeStressAppModule Members

        public string ModuleName
        {
            get
            {
                return "EC3 Design";
            }
        }

        /// <summary>
        /// The setter discards its value, so reads always return the constant string.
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

        /// <summary>
        /// Export is switched off in GetProcessingModes, so this returns the neutral status.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Does nothing when no joint is attached; otherwise it hands this module to the shared EC3
        /// initialisation.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null) return;
            JointDesignUtils.Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the torsors and settings dialogs and clears their fields, so a later
        /// GetUserPages or GetUserSettingsPages call builds fresh ones.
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
        /// Always reports the same feature key and success.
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
        /// Import and export are disabled in GetProcessingModes, so both name getters return an
        /// empty string.
        /// </summary>
        public string GetExportName()
        {
            return "";
        }

        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// Quick reports always use the .txt name. Otherwise the stored "ReportFormat" value,
        /// initialised from the "JointDesignReportFormat" default when absent, picks .rtf for 0 and
        /// .html for anything else, and it also updates m_DetailedReportFormat.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            int nFormat = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                             JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nFormat == 0)
            {
                m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.kRTFReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            else
            {
                m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.kHTMLReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".html";
            }
        }

        /// <summary>
        /// Only checking with load cases is offered. These flags match the stub bodies of
        /// PresizeJoint, ImportJoint and ExportJoint.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable,
                                        out bool bPresizeAvailable,
                                        out bool bImportAvailable,
                                        out bool bExportAvailable,
                                        out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Each call creates a new torsors dialog bound to this module and overwrites any earlier
        /// one. The host receives the dialog's window handle narrowed to a 32-bit integer.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet,
                                        PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);
            RulePage pPage = m_joint.CreateRulePage();
            pPage.title = (int)eJointPropDlgPrompts.kPromptTorsorsTitle;
            pPage.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(pPage);
        }

        /// <summary>
        /// Same pattern as GetUserPages, but for the settings dialog; the settings title prompt is
        /// used both for the sheet and for the page.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet,
                                        PropertySheetData pPropSheetData)
        {
            //	tab label in property sheet
            pPropSheetData.SheetPrompt = (int)eJointPropDlgPrompts.kPromptSettingsTitle;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage pPage = m_joint.CreateRulePage();
            pPage.title = (int)eJointPropDlgPrompts.kPromptSettingsTitle;
            pPage.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(pPage);
        }

        /// <summary>
        /// Fills the page supplied by the host instead of creating a rule page, and keeps the
        /// dialog in m_SimpleTorsorsPage.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }
        #region INodeStressAppModuleExtension Members
        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Runs the full design check and writes the reports. The result is the bitwise OR of every
        /// check's status, and kJointStatusNONE is returned early for a joint without exactly two
        /// inputs or with rejected forces.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            // Clears the weld list first so that welds from an earlier run are not listed again.
            m_WeldsThickness.Clear();
            eJointStatus status = eJointStatus.kJointStatusNONE;

            // Index 0 is read as the main beam and index 1 as the secondary beam throughout the
            // class.
            if (m_joint.InputObjects.Count != 2) return eJointStatus.kJointStatusNONE;

            JointDesignReport Report = new JointDesignReport(new JointDesignUtils.UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["ShearPlate_ReportTitle"];
            bool bShowLoadCaseName;
            // Must run before readFillerData and computeCopeData, because both read m_ProfilesData
            // and it also loads the force arrays used below.
            setDefaultValues(true, out bShowLoadCaseName);
            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);
            // Fills the m_dfTopCope and m_dfBottomCope fields, which the loop reads to decide
            // whether the coped-beam check runs.
            computeCopeData(fillerData);
            m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(new JointDesignUtils.UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["ShearPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
            // Passes the tee and tapered-tee profile names from the profile database to
            // addConnectedElements.
            JointDesignUtils.UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP((int)eASTProfiles.kTaperedTeeProfile), AstCrtlDb.Instance.readUPS_PRP((int)eASTProfiles.kTeeProfile) });
            JointDesignUtils.UtilsBase.addForcesAtEdges();
            // A new, zero-filled array of the same length goes in the first force slot, alongside
            // the axial and shear arrays and the case names.
            JointDesignUtils.UtilsBase.addLoadingCases(Report, m_UnitFormattableString, new double[m_dfN.Length], m_dfN, m_dfV, m_sCaseName);
            if (false == JointDesignUtils.UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.kJointStatusNONE;
            JointDesignUtils.UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            JointDesignUtils.UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3ShearPlate_NSAModule");
          
            // A null plate pattern means no lug plate with bolts was found, and the loop then
            // treats the plate as welded to the secondary.
            JointDesignUtils.RectangularBoltPattern plateBoltPattern = GetBoltPatternForPlate(fillerData);
            JointDesignUtils.RectangularBoltPattern beamBoltPattern = GetBoltPatternForBeam(fillerData, false);
            // The trimmed-contour beam pattern is built only when a plate pattern exists and a
            // cope is of type 3. Otherwise both variables point to the same pattern.
            JointDesignUtils.RectangularBoltPattern beamBoltPatternIgnoringTrim = beamBoltPattern;
            if (plateBoltPattern != null && (fillerData.nTopCope == 3 || fillerData.nBottomCope == 3))
                beamBoltPatternIgnoringTrim = GetBoltPatternForBeam(fillerData, true);
            for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

                if (plateBoltPattern != null)
                {
                    // Presets the running height with the bolt group's vertical extent;
                    // computePlateHeightAtMainFace then adjusts or replaces it according to the
                    // plate type.
                    m_dfPlateHeightAtMainFace = plateBoltPattern.TotalVerticalLength;
                    computePlateHeightAtMainFace(fillerData);
                    // checkBolts writes the bolt group height into fillerData.dPlateHeight. The
                    // computePlateHeightAtMainFace call for the next load case sees that value
                    // rather than the PlateHeight parameter.
                    status |= checkBolts(Report, plateBoltPattern, beamBoltPatternIgnoringTrim, ref fillerData, nTorsorsIndex);
                }
                else
                {
                    // With no bolts, the weld length stands for the plate height both in
                    // fillerData and as the starting value of the running height.
                    fillerData.dPlateHeight = fillerData.dWeldLengthIfNoBolts;
                    m_dfPlateHeightAtMainFace = fillerData.dWeldLengthIfNoBolts;
                    computePlateHeightAtMainFace(fillerData);
                    if (fillerData.nPlateType == 4) //Notch (100%)
                        fillerData.dPlateHeight = m_dfPlateHeightAtMainFace;
                    // A WeldLocationToSecBeam value of 0 means there is no weld to the secondary
                    // beam, so its check is skipped.
                    if (fillerData.nWeldTypeToSecBeam != 0)              
                        status |= checkWeldOnSecondary(Report, fillerData, nTorsorsIndex);              
                }

                // The plate check receives a null pattern in the weld-only case.
                status |= checkPlate(Report, plateBoltPattern, fillerData, nTorsorsIndex);
                // Uses the pattern measured on the simple beam body, not the trim-adjusted one
                // given to the bolt check.
                status |= checkBeam(Report, beamBoltPattern, fillerData, nTorsorsIndex);
                if (fillerData.nWeldTypeToMainBeam != 0)
                    status |= checkWeldOnMain(Report, fillerData, nTorsorsIndex);
                // The coped-beam check runs only when at least one effective cope length is
                // non-zero.
                if (JointDesignUtils.Utils.Equals(m_dfTopCopeLength, 0.0) == false 
                || JointDesignUtils.Utils.Equals(m_dfBottomCopeLength, 0.0) == false)
                    status |= checkCopedBeamStrength(Report, fillerData, nTorsorsIndex);               
            }
            JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), false);
            JointDesignUtils.UtilsBase.addConclusion(Report, status);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // Both conclusion variants are written to the same .txt name that
            // GetLastReportFilename returns for quick reports.
            if (m_ConclusionReportFormat == JointDesignUtils.eTextReportFormat.kTxtReportFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            
            // The detailed report extension follows the same RTF-or-HTML choice that
            // GetLastReportFilename reads.
            if (m_DetailedReportFormat == JointDesignUtils.eDetailedReportFormat.kRTFReportFormat)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return status;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }
        #endregion

        #endregion

        #region INodeStressAppModule Properties
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }
        /// <summary>
        /// Returns null until CheckJoint has created the formatter.
        /// </summary>
        private JointDesignUtils.UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }
        #endregion

        #region Check methods
        /// <summary>
        /// Sets up a bolt check over the plate and the secondary web as the two connected plies and
        /// runs it with the axial and shear forces of one load case. The result is OK or
        /// VERIFICATION_FAIL. It also stores the plate's bolt group height in fillerData and the
        /// beam's top edge distance in m_dfTopOffsetBtwPlateAndBeam.
        /// </summary>
        private eJointStatus checkBolts(
            JointDesignReport Report,
            JointDesignUtils.RectangularBoltPattern plateBoltPattern,
            JointDesignUtils.RectangularBoltPattern beamBoltPattern,
            ref JointFillerData fillerData,
            int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusNONE;

            // Ply 0 is the plate and ply 1 is the secondary web; the thickness and Fu arrays
            // follow the same order.
            double[] dfThicknesses = new double[] { fillerData.dPlateThickness, m_ProfilesData[1].tw };
            double[] dfFu = new double[] { m_PlateMaterial.Fu, m_ProfilesData[1].Material.Fu };
            fillerData.dPlateHeight = plateBoltPattern.TotalVerticalLength;
            m_dfTopOffsetBtwPlateAndBeam = beamBoltPattern.evT;
            // Value 2 when plates sit on both sides (ChangeSide above 1), otherwise 1. It feeds
            // both the identical-object count and the shear-plane count.
            int nSimmetry = fillerData.nChangeSide > 1 ? 2 : 1;
            BoltStrengthCheck boltCheck = new BoltStrengthCheck(EC3Joints.ShearPlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, plateBoltPattern, dfThicknesses, dfFu);
            // Edge offsets of ply 1 are the beam pattern's edge distances minus the plate's. For
            // example, beam top 60 and plate top 40 give 20.
            boltCheck.BoltVerticalTopOffset[1] = beamBoltPattern.evT - plateBoltPattern.evT;
            boltCheck.BoltVerticalBottomOffset[1] = beamBoltPattern.evB - plateBoltPattern.evB;
            boltCheck.BoltHorizontalLeftOffset[1] = beamBoltPattern.ehL - plateBoltPattern.ehL;
            // No finite distance is supplied for the right edge of ply 1.
            boltCheck.BoltHorizontalRightOffset[1] = double.MaxValue;

            boltCheck.ThreadCondition = m_BoltThreadCondition;
            boltCheck.BoltStandard = fillerData.sBoltsStandard;
            boltCheck.BoltMaterial = fillerData.sBoltsMaterial;

            boltCheck.NumberOfIdenticalConnObjs = nSimmetry;
            boltCheck.NumberOfShearPlanes = nSimmetry;

            // SlottedPart 3 sets both flags. Both plies share the single SlotDirection value.
            boltCheck.SlottedHoles = (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3) ? 1 : 0;
            boltCheck.SlottedDirection = fillerData.nSlotDirection;
            boltCheck.SlottedHolesOnMain = (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3) ? 1 : 0;
            boltCheck.SlottedDirectionOnMain = fillerData.nSlotDirection;
            boltCheck.StandardEN = m_StandardEN;
            boltCheck.Steel = m_Steel;

            // The bending moment passed is always 0.0. Only the choice between projected and raw N
            // and V depends on the alignment.
            if (fillerData.nBoltsAlignment == 0)
                status |= (boltCheck.Check(0.0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == JointDesignUtils.CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            else
                status |= (boltCheck.Check(0.0, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == JointDesignUtils.CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            return status;
        }
        /// <summary>
        /// Checks the plate in shear, with the height stored in fillerData, against the absolute
        /// projected shear of one load case. Plates on both sides count as two identical objects.
        /// </summary>
        private eJointStatus checkPlate(
            JointDesignReport Report,
            JointDesignUtils.RectangularBoltPattern plateBoltPattern,
            JointFillerData fillerData,
            int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusNONE;

            ShearVerification shearVerif = new ShearVerification(EC3Joints.ShearPlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem,
                    plateBoltPattern, fillerData.dPlateHeight, fillerData.dPlateThickness, m_PlateMaterial);
            shearVerif.NumberOfIdenticalConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;
            return status | ((shearVerif.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
        }
        /// <summary>
        /// Checks the secondary web in shear. The web height at the shortening is reduced by both
        /// effective cope depths; for example, 400 minus a 30 top cope gives 370.
        /// </summary>
        private eJointStatus checkBeam(
            JointDesignReport Report,
            JointDesignUtils.RectangularBoltPattern beamBoltPattern,
            JointFillerData fillerData,
            int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusNONE;

            double dH = JointDesignUtils.Utils.getSecBeamHeightAtShortening(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam);
            dH -= (m_dfTopCopeDepth + m_dfBottomCopeDepth);
            double dt = m_ProfilesData[1].tw;
            BeamStrengthCheck beamCheck = new BeamStrengthCheck(
                EC3Joints.ShearPlate, new JointDesignUtils.UnitsManager(m_joint.Units),
                Report, m_DesignSystem, beamBoltPattern, dH, dt, m_ProfilesData[1]);
            beamCheck.PositiveSignOfV = false;
            return status | ((beamCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
        }
        /// <summary>
        /// Checks the fillet weld joining the plate to the main beam for one load case. The weld
        /// length comes from the running plate height set just before this call.
        /// </summary>
        private eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusNONE;

            int nSimmetry = 1;
            int index = -1;

            // Takes the first created object with one of the three weld role names. A
            // combi-welding index other than -1 means the weld is counted twice.
            for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
            {
                if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#10" ||
                    m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#12" ||
                    m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#13")
                {
                    index = (m_joint.CreatedObjects[i] as IWeld).IsCombiWelding();
                    break;
                }
            }

            if (index != -1)
                nSimmetry = 2;

            // Takes one weld thickness off each end of the plate height; a 200 height with a 5
            // weld gives 190, used for all three length arguments.
            double dLen = m_dfPlateHeightAtMainFace - 2 * fillerData.dWeldThickMainWeb;

            WeldInfo weldInfo = new WeldInfo(nSimmetry, fillerData.dWeldThickMainWeb,
                dLen, dLen, dLen,
                new JointDesignUtils.Material[] { m_ProfilesData[0].Material, m_PlateMaterial });
            WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(
                EC3Joints.ShearPlate, new JointDesignUtils.UnitsManager(m_joint.Units),
                Report, m_DesignSystem, weldInfo);
            // Plates on both sides double the identical connection objects, on top of the weld
            // symmetry count.
            weldCheck.NumberOfIdenticalConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;
            Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= weldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Uses the absolute unprojected N and V of the load case.
            status |= weldCheck.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            // Recorded only on the first load case, so the summary lists this weld once.
            if (nTorsorsIndex == 0)
            m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int) JointDesignTypeE.WeldOnMainWeb), Thickness = fillerData.dWeldThickMainWeb });

            return status;
        }
        /// <summary>
        /// Checks the three-sided weld joining the plate to the secondary beam. Weld leg lengths,
        /// section inertias, radial distance components and an eccentricity are derived first, then
        /// the weld is checked with the absolute raw N and V.
        /// </summary>
        private eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusNONE;

            double dWeldLenTop, dWeldLenBottom, dWeldLenRight, dEccentricityOffset;
            getWeldLengthsAtSecondary(fillerData, out dWeldLenTop, out dWeldLenBottom, out dWeldLenRight, out dEccentricityOffset);
            double dIx, dIy;
            computeInertiaMomentsForWeldAtSecondary(dWeldLenTop, dWeldLenBottom, dWeldLenRight, fillerData.dWeldThickAtSecBeam, out dIx, out dIy);
            double dCx, dCy;
            WeldInfo.ComponentOfRadialDistance(dWeldLenTop, dWeldLenBottom, dWeldLenRight, fillerData.dWeldThickAtSecBeam, out dCx, out dCy);

            // Sum of the three legs less two weld thicknesses; legs of 40, 40 and 100 with a 5
            // weld give 170.
            double dLen = dWeldLenTop + dWeldLenBottom + dWeldLenRight - 2.0 * fillerData.dWeldThickAtSecBeam;
            WeldInfo weldInfo = new WeldInfo(1, fillerData.dWeldThickAtSecBeam, dLen, dLen, dLen,
                new JointDesignUtils.Material[] { m_ProfilesData[1].Material, m_PlateMaterial });
            weldInfo.Cx = dCx;
            weldInfo.Cy = dCy;
            weldInfo.Ix = dIx;
            weldInfo.Iy = dIy;
            weldInfo.EccentricityOffset = dEccentricityOffset;
            WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(
                EC3Joints.ShearPlate, new JointDesignUtils.UnitsManager(m_joint.Units),
                Report, m_DesignSystem, weldInfo);
            weldCheck.NumberOfIdenticalConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;
            Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= weldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            status |= weldCheck.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            if (nTorsorsIndex == 0)
            m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int) JointDesignTypeE.WeldOnSecondaryBeam), Thickness = fillerData.dWeldThickAtSecBeam });

            return status;
        }
        /// <summary>
        /// Checks the coped secondary beam at the main web for one load case. Returns OK without
        /// adding to the report when neither side has a positive cope depth and length.
        /// </summary>
        private eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.kJointStatusNONE;

            // Cope types above 1 are zeroed here as well. These are the shared fields, so later
            // load cases and checkBeam see the zeroed values.
            if (fillerData.nTopCope > 1)
            {
                m_dfTopCopeDepth = 0;
                m_dfTopCopeLength = 0;
            }

            if (fillerData.nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0;
                m_dfBottomCopeLength = 0;
            }

            // The early return needs both sides to lack a cope: each side counts as uncoped when
            // its type is above 1 or its depth or length is zero or negative.
            if (fillerData.nTopCope > 1 || m_dfTopCopeDepth < 0.0 || JointDesignUtils.Utils.Equals(m_dfTopCopeDepth, 0.0) == true || m_dfTopCopeLength < 0.0 || JointDesignUtils.Utils.Equals(m_dfTopCopeLength, 0.0) == true)
                if (fillerData.nBottomCope > 1 || m_dfBottomCopeDepth < 0.0 || JointDesignUtils.Utils.Equals(m_dfBottomCopeDepth, 0.0) == true || m_dfBottomCopeLength < 0.0 || JointDesignUtils.Utils.Equals(m_dfBottomCopeLength, 0.0) == true)
                    return eJointStatus.kJointStatusOK;

            CopedBeamStrengthCheck check = new CopedBeamStrengthCheck(EC3Joints.ShearPlate, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem,
                m_ProfilesData[1], m_ProfilesData[1].Material, m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth, fillerData.dCutBack);
            // Finds the secondary's cut coordinate system at the main beam, casts a line along its
            // Z axis through the detailed main body, and keeps the last intersection after sorting
            // along Z. With no hits, the cut origin is used.
            ICS3d csMain = null;
            eBeamEnd nMainEnd = default(eBeamEnd);
            (m_joint.InputObjects[1] as IBeam).getCutOuterCS(true, m_joint.InputObjects[0] as IBeam, -1, ref csMain, ref nMainEnd, true);
            ILine3d lin = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            lin.CreateFromVectorAndPoint(csMain.Origin, csMain.ZAxis);
            var intersections = (m_joint.InputObjects[0] as IBeam).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(lin);
            JointDesignUtils.Utils.SortPoints(ref intersections, csMain.ZAxis);
            IPoint3d ptMainWebCenter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMainWebCenter.setFrom(csMain.Origin);
            if (intersections.Count > 0)                                                                                               
                ptMainWebCenter.setFrom(intersections[intersections.Count - 1]);
            // The plastic modulus of the coped section is computed about that main-web point and
            // overrides the check's own value.
            check.PlasticSectionModulus = JointDesignUtils.PlasticModulus.GetPlasticModulus(m_joint.InputObjects[1] as IBeam, m_dfTopCopeDepth, m_dfBottomCopeDepth, ptMainWebCenter);
            status |= ((check.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);

            return status;
        }
        /// <summary>
        /// Builds the weld as a closed outline and takes its second moments of area from the
        /// polygon. The inner corners trace the top leg, the vertical leg and the bottom leg; the
        /// outer edge is offset by the weld thickness to the left, above and below.
        /// </summary>
        private void computeInertiaMomentsForWeldAtSecondary(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick, out double dIx, out double dIy)
        {
            dIx = 0;
            dIy = 0;

            double dIz;
            DSCGEOMCOMLib.Point3d ptCenter;

            DSCGEOMCOMLib.Point3d ptTopRight = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptTopLeft = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptBottomLeft = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptBottomRight = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptBottomRight1 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptBottomLeft1 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptTopLeft1 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d ptTopRight1 = new DSCGEOMCOMLib.Point3dClass();

            // Here dWeldLenRight is the vertical leg, so the top leg sits at that height and the
            // bottom leg at y = 0.
            ptTopRight.Create(dWeldLenTop, dWeldLenRight, 0.0);
            ptTopLeft.Create(0.0, dWeldLenRight, 0.0);
            ptBottomLeft.Create(0.0, 0.0, 0.0);
            ptBottomRight.Create(dWeldLenBottom, 0.0, 0.0);
            ptBottomRight1.Create(dWeldLenBottom, -dWeldThick, 0.0);
            ptBottomLeft1.Create(-dWeldThick, -dWeldThick, 0.0);
            ptTopLeft1.Create(-dWeldThick, dWeldLenRight + dWeldThick, 0.0);
            ptTopRight1.Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0.0);

            DSCGEOMCOMLib.AugPolygon3d WeldPolygon = new DSCGEOMCOMLib.AugPolygon3dClass();
            WeldPolygon.AppendVertex(ptTopRight);
            WeldPolygon.AppendVertex(ptTopLeft);
            WeldPolygon.AppendVertex(ptBottomLeft);
            WeldPolygon.AppendVertex(ptBottomRight);
            WeldPolygon.AppendVertex(ptBottomRight1);
            WeldPolygon.AppendVertex(ptBottomLeft1);
            WeldPolygon.AppendVertex(ptTopLeft1);
            WeldPolygon.AppendVertex(ptTopRight1);
            // Only Ix and Iy are passed out; the polar value and the centroid are discarded.
            WeldPolygon.GetMomentsOfInertia(out dIx, out dIy, out dIz, out ptCenter);
        }

        /// <summary>
        /// Gives the top, bottom and vertical weld legs on the secondary and the eccentricity
        /// offset. Example: edge distance 120, cutback 10 and HorizLayout 0 give 110 for each
        /// horizontal leg before any flange reduction.
        /// </summary>
        private void getWeldLengthsAtSecondary(JointFillerData fillerData, out double dLenTop, out double dLenBottom, out double dLenRight, out double dEccentricityOffset)
        {
            dLenTop = 0;
            dLenBottom = 0;
            dLenRight = 0;
            dEccentricityOffset = fillerData.dCutBack;
            int fullPlate = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "FullPlate", 0);
            
            // The vertical leg defaults to WeldLengthIfNoBolts and is replaced only for a full
            // plate.
            dLenRight = fillerData.dWeldLengthIfNoBolts;
            if (fillerData.nHorizLayout == 0)
            {
                dLenTop = fillerData.dHorizEdgeDistStart - fillerData.dCutBack;
                dLenBottom = fillerData.dHorizEdgeDistStart - fillerData.dCutBack;
            }
            else
            {
                dLenTop = fillerData.dHorizEdgeDistStart;
                dLenBottom = fillerData.dHorizEdgeDistStart;
            }
           // For plate type 3 with FullPlate 1, the vertical leg is the main depth between the
           // flanges, plus one flange thickness for "W" or "T" shapes. For example, H 400 and tf
           // 15 give 370, or 385.
           if ( fillerData.nPlateType == 3 && fullPlate == 1)
            {
                dLenRight = m_ProfilesData[0].H -  2.0 * m_ProfilesData[0].tf;
                if (m_ProfilesData[0].SectionShape == "W" || m_ProfilesData[0].SectionShape == "T")
                    dLenRight += m_ProfilesData[0].tf;
            }
            else
            {
                // Overhang beyond the main web: half of (W − tw) less the cutback, or the full W −
                // tw less the cutback for "W" shapes. W 200, tw 10 and cutback 10 give 85.
                double fTop = (m_ProfilesData[0].W - m_ProfilesData[0].tw) / 2.0 - fillerData.dCutBack;
                if (m_ProfilesData[0].SectionShape == "W")
                    fTop = m_ProfilesData[0].W - m_ProfilesData[0].tw - fillerData.dCutBack;
                // Plate types 1 and 3 shorten the top leg and types 2 and 3 the bottom leg. A 110
                // leg less the 85 overhang leaves 25.
                if (fillerData.nPlateType == 1 || fillerData.nPlateType == 3)
                    dLenTop -= fTop;
                if (fillerData.nPlateType == 2 || fillerData.nPlateType == 3)
                    dLenBottom -= fTop;

                // For types 1 and 3 the eccentricity becomes the overhang; all other cases keep
                // the cutback.
                if (fillerData.nPlateType == 3 || fillerData.nPlateType == 1)
                {
                    dEccentricityOffset = (m_ProfilesData[0].W - m_ProfilesData[0].tw) / 2.0 - fillerData.dCutBack;
                    if (m_ProfilesData[0].SectionShape == "W")
                        dEccentricityOffset = m_ProfilesData[0].W - m_ProfilesData[0].tw - fillerData.dCutBack;
                }
            }
        }
        #endregion

        #region Bolt pattern and checked object data
        /// <summary>
        /// Measures the bolt layout on the lug plate and returns it as a rectangular pattern, or
        /// null when the plate, its bolts or the distances are missing. Bolt centres and directions
        /// are projected into the plate plane, and distances are taken against the plate outline.
        /// </summary>
        private JointDesignUtils.RectangularBoltPattern GetBoltPatternForPlate(JointFillerData fillerData)
        {
            JointDesignUtils.RectangularBoltPattern ret = null;

            // Matches any plate whose role contains "LugPlate"; the plate and the bolts are found
            // with the same filter.
            Func<IPlate, bool> plateFilter = x => x.Role.Contains("LugPlate");
            IPlate plate = JointDesignUtils.Utils.GetObject<IPlate>(m_joint, plateFilter);
            List<IBolt> bolts = JointDesignUtils.Utils.GetBolts<IPlate>(m_joint, plateFilter);
            if (plate != null && bolts != null)
            {
                IAugPolygon3d plateContour = plate.getOuterAugPolygon();
                IPlane plateContourPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                plateContourPlane.CreateFromPointAndNormal(plateContour.Vertices[0], plateContour.Normal());

                IVector3d vectX, vectY;
                // vectX starts as the secondary's top direction. BoltsAlignment 0 pairs it with
                // the main face normal, after projecting vectX onto the face; other values take
                // the secondary axis as vectY.
                getDirection4Top(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out vectX);
                IPlane plane;
                JointDesignUtils.Utils.getBeamFacePlane(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out plane);

                if (fillerData.nBoltsAlignment == 0)
                {
                    vectY = plane.Normal;
                    vectX.Project(plane);
                }
                else
                {
                    JointDesignUtils.Utils.getAxisDirWithRefPoint(plane.PointOnPlane, m_joint.InputObjects[1] as IBeam, out vectY);
                }

                // Reversing vectX before projecting both axes into the plate plane sets the sense
                // in which distances are measured along it.
                vectX.Multiply(-1);
                vectX.Project(plateContourPlane);
                vectY.Project(plateContourPlane);

                List<IPoint3d> ptCenterBolts = new List<IPoint3d>();
                // Collects every element origin of every bolt and flattens it onto the plate
                // plane, so that out-of-plane offsets do not change the measured distances.
                foreach (IBolt b in bolts)
                    ptCenterBolts.AddRange(b.getElementOrigins().OfType<IPoint3d>().ToList());
                foreach (IPoint3d p in ptCenterBolts)
                    p.orthoProject(plateContourPlane);

                List<double> horizDists, vertDists;
                JointDesignUtils.Utils.GetDistancesByDir(ptCenterBolts, plateContour, vectX, out horizDists);
                JointDesignUtils.Utils.GetDistancesByDir(ptCenterBolts, plateContour, vectY, out vertDists);
                // Both distance lists must be non-empty. Each count minus one is passed to the
                // pattern constructor; four distances give 3.
                if (horizDists.Count != 0 && vertDists.Count != 0)
                {
                    IBolt theBolt = bolts.First();
                    IAstObjectsArr holes = theBolt.GetConnectedObjects();
                    int nHoles = holes.Count;
                    ret = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, horizDists.Count - 1, vertDists.Count - 1,
                        fillerData.dBoltsDiameter, nHoles);
                    ret.IntermedDistRows = horizDists.ToArray();
                    ret.IntermedDistCols = vertDists.ToArray();
                    BoltHoleDefinition holeInfo = null;
                    // Sizes each hole of the first bolt. A slot along X takes the slot length
                    // horizontally and diameter plus tolerance vertically, and any other slot is
                    // the reverse. A round hole is diameter plus tolerance both ways; a 20 bolt
                    // with a 2 tolerance gives 22. Holes without a definition keep the pattern's
                    // initial values.
                    for (int i = 0; i < nHoles; ++i)
                    {
                        theBolt.GetHole(holes[i], ref holeInfo);
                        if (holeInfo == null) continue;
                        if (holeInfo.HoleType == eHoleType.kSlot)
                        {
                            if (holeInfo.HoleDirection == eAxisDirection.kAxisDirX)
                            {
                                ret.Hole.HorizLength[i] = holeInfo.HoleSlotLength;
                                ret.Hole.VertLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                                ret.Hole.HorizOffset[i] = holeInfo.HoleOffset;
                                ret.Hole.VertOffset[i] = 0.0;
                            }
                            else
                            {
                                ret.Hole.HorizLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                                ret.Hole.VertLength[i] = holeInfo.HoleSlotLength;
                                ret.Hole.HorizOffset[i] = 0.0;
                                ret.Hole.VertOffset[i] = holeInfo.HoleOffset;
                            }
                        }
                        else
                        {
                            ret.Hole.HorizLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                            ret.Hole.VertLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                            ret.Hole.HorizOffset[i] = 0.0;
                            ret.Hole.VertOffset[i] = 0.0;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Same measurement as GetBoltPatternForPlate, but against a section contour of the
        /// secondary beam. With ignoreTrim and a type-3 cope, the outer distances are replaced by
        /// values measured on the detailed body.
        /// </summary>
        private JointDesignUtils.RectangularBoltPattern GetBoltPatternForBeam(JointFillerData fillerData, bool ignoreTrim)
        {
            JointDesignUtils.RectangularBoltPattern ret = null;

            Func<IPlate, bool> plateFilter = x => x.Role.Contains("LugPlate");
            List<IBolt> bolts = JointDesignUtils.Utils.GetBolts<IPlate>(m_joint, plateFilter);
            if (bolts == null) return null;
            IPlane beamContourPlane = null, beamContourPlaneFullTrim = null;
            IAugPolygon3d beamContour = null, beamContourFullTrim = null;
            // The contour comes from the simple physical body, so cope trims modelled only in the
            // detailed body do not shorten the edge distances here.
            GetBeamContourForBoltPattern(eBodyContext.kBCtxtPhysicalSimple, out beamContour, out beamContourPlane);
            if (beamContour == null || beamContourPlane == null)
                return null;
            if (ignoreTrim && (fillerData.nTopCope == 3 || fillerData.nBottomCope == 3))
                GetBeamContourForBoltPattern(eBodyContext.kBCtxtPhysicalDetailed, out beamContourFullTrim, out beamContourPlaneFullTrim);
            IVector3d vectX, vectY;
            getDirection4Top(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out vectX);
            IPlane plane;
            JointDesignUtils.Utils.getBeamFacePlane(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out plane);

            if (plane == null) return null;

            if (fillerData.nBoltsAlignment == 0)
            {
                vectY = plane.Normal;
                vectX.Project(plane);
            }
            else
            {
                JointDesignUtils.Utils.getAxisDirWithRefPoint(plane.PointOnPlane, m_joint.InputObjects[1] as IBeam, out vectY);
            }

            vectX.Multiply(-1);

            vectX.Project(beamContourPlane);
            vectY.Project(beamContourPlane);
          
            List<IPoint3d> ptCenterBolts = new List<IPoint3d>();
            foreach (IBolt b in bolts)
                ptCenterBolts.AddRange(b.getElementOrigins().OfType<IPoint3d>().ToList());
            foreach (IPoint3d p in ptCenterBolts)
                p.orthoProject(beamContourPlane);
            List<double> horizDists, vertDists, vertDists1;
            JointDesignUtils.Utils.GetDistancesByDir(ptCenterBolts, beamContour, vectX, out horizDists);
            JointDesignUtils.Utils.GetDistancesByDir(ptCenterBolts, beamContour, vectY, out vertDists);
            // Distances along vectX on the detailed contour replace the first entry (top cope type
            // 3) and the last entry (bottom cope type 3). They are copied into the list named
            // horizDists.
            if (beamContourFullTrim != null && horizDists.Count > 0)
            {
                JointDesignUtils.Utils.GetDistancesByDir(ptCenterBolts, beamContourFullTrim, vectX, out vertDists1);
                if (vertDists1.Count > 0)
                {
                    if (fillerData.nTopCope == 3)
                        horizDists[0] = vertDists1[0];
                    if (fillerData.nBottomCope == 3)
                        horizDists[horizDists.Count - 1] = vertDists1[vertDists1.Count - 1];
                }
            }
            if (horizDists.Count != 0 && vertDists.Count != 0)
            {
                IBolt theBolt = bolts.First();
                IAstObjectsArr holes = theBolt.GetConnectedObjects();
                int nHoles = holes.Count;
                ret = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, horizDists.Count - 1, vertDists.Count - 1,
                    fillerData.dBoltsDiameter, nHoles);
                ret.IntermedDistRows = horizDists.ToArray();
                ret.IntermedDistCols = vertDists.ToArray();
                BoltHoleDefinition holeInfo = null;
                for (int i = 0; i < nHoles; ++i)
                {
                    theBolt.GetHole(holes[i], ref holeInfo);
                    if (holeInfo == null) continue;
                    if (holeInfo.HoleType == eHoleType.kSlot)
                    {
                        if (holeInfo.HoleDirection == eAxisDirection.kAxisDirX)
                        {
                            ret.Hole.HorizLength[i] = holeInfo.HoleSlotLength;
                            ret.Hole.VertLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                            ret.Hole.HorizOffset[i] = holeInfo.HoleOffset;
                            ret.Hole.VertOffset[i] = 0.0;
                        }
                        else
                        {
                            ret.Hole.HorizLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                            ret.Hole.VertLength[i] = holeInfo.HoleSlotLength;
                            ret.Hole.HorizOffset[i] = 0.0;
                            ret.Hole.VertOffset[i] = holeInfo.HoleOffset;
                        }
                    }
                    else
                    {
                        ret.Hole.HorizLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                        ret.Hole.VertLength[i] = theBolt.ScrewDiameter + holeInfo.HoleTolerance;
                        ret.Hole.HorizOffset[i] = 0.0;
                        ret.Hole.VertOffset[i] = 0.0;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Finds a closed outline of the secondary beam on a plane through its mid
        /// coordinate-system origin, normal to its local Y axis. If that cut gives no usable
        /// polygon, the outer contours on planes at the extreme body points along that normal are
        /// used instead, keeping the larger one. contourPlane is always non-null on return.
        /// </summary>
        private void GetBeamContourForBoltPattern(eBodyContext context, out IAugPolygon3d contour, out IPlane contourPlane)
        {
            contour = null;
            contourPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            if (m_joint.InputObjects.Count < 1 || !(m_joint.InputObjects[1] is IBeam)) return;

            IBeam s = m_joint.InputObjects[1] as IBeam;
            IAstModeler modeler = s.getAstModeler(context);
            if (modeler == null) return;

            // The plane goes through the profile centre; its normal is the mid coordinate system's
            // Y axis.
            IPoint3d profileCenter = s.PhysicalCSMid.Origin;
            IVector3d profileCenterNormal = s.PhysicalCSMid.YAxis;
            contourPlane.CreateFromPointAndNormal(profileCenter, profileCenterNormal);
            ILineSeg3dArray intersections = modeler.intersectWithPlane(contourPlane);
            // Cut segments are chained end to end, and their start points form the polygon. Only a
            // kClosePoints validity ends the search here.
            if (intersections.Count != 0)
            {
                contour = new DSCGEOMCOMLib.AugPolygon3dClass() as IAugPolygon3d;
                List<ILineSeg3d> sorted = SortCurves(intersections.OfType<ILineSeg3d>().ToList());
                for (int i = 0; i < sorted.Count; ++i)
                    contour.AppendVertex(sorted[i].StartPoint);
                contour.Reinitialize(true);
                if (contour.Validity == ePolyValidity.kClosePoints) return;
            }

            //variant when there is no material at that section (NSA 3D)
            ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            // The line runs along the plane normal, so its hits with the body give the two extreme
            // faces to test.
            line.CreateFromVectorAndPoint(profileCenter, profileCenterNormal);
            IPoint3dArray points = modeler.intersectWithLine(line);
            // Without hits, two points at half the secondary width W on either side of the centre
            // are used.
            if (points.Count != 0)
                JointDesignUtils.Utils.SortPoints(ref points, profileCenterNormal);
            else
            {
                points = new DSCGEOMCOMLib.Point3dArrayClass() as IPoint3dArray;
                IPoint3d ptLeft, ptRight;
                JointDesignUtils.Utils.movePoint(profileCenter, profileCenterNormal, m_ProfilesData[1].W / 2.0, out ptLeft);
                JointDesignUtils.Utils.movePoint(profileCenter, profileCenterNormal, -m_ProfilesData[1].W / 2.0, out ptRight);
                points.Add(ptLeft);
                points.Add(ptRight);
            }

            // Outer contours are detected on parallel planes at the first and last sorted points.
            IPlane planeLeft = (IPlane)new DSCGEOMCOMLib.planeClass();
            planeLeft.CreateFromPointAndNormal(points[0], profileCenterNormal);
            IAugPolygonsArray leftContours = modeler.DetectOuterContoursOnPlane(planeLeft);
            IPlane planeRight = (IPlane)new DSCGEOMCOMLib.planeClass();
            planeRight.CreateFromPointAndNormal(points[points.Count - 1], profileCenterNormal);
            IAugPolygonsArray rightContours = modeler.DetectOuterContoursOnPlane(planeRight);
            // If neither side gives a contour, whatever the first attempt appended to contour is
            // left as the result.
            if (leftContours == null && rightContours == null)
                return;
            else if (leftContours != null && rightContours != null && leftContours.Count != 0 && rightContours.Count != 0)
            {
                // Only the first contour on each side is compared; the larger area wins, and on a
                // tie the right side is used.
                if (leftContours[0].Area > rightContours[0].Area)
                {
                    contour = leftContours[0];
                    contourPlane = planeLeft;

                }
                else
                {
                    contour = rightContours[0];
                    contourPlane = planeRight;
                }
            }
            else if (leftContours != null && leftContours.Count != 0)
            {
                contour = leftContours[0];
                contourPlane = planeLeft;
            }
            else if (rightContours != null && rightContours.Count != 0)
            {
                contour = rightContours[0];
                contourPlane = planeRight;
            }
        }
        /// <summary>
        /// Chains line segments into one path, starting from the first one. Each round takes the
        /// first remaining segment whose start, or reversed end, meets the current end; segments
        /// that never connect are left out. The input list is consumed and matched segments may be
        /// reversed in place.
        /// </summary>
        public static List<ILineSeg3d> SortCurves(List<ILineSeg3d> curves)
        {
            List<ILineSeg3d> sorted = new List<ILineSeg3d>();
            if (curves.Count == 0)
                return sorted;

            // Bounds the rounds to one per remaining segment, so an unmatched round adds nothing
            // and the loop still ends.
            int nCurves = curves.Count - 1;
            sorted.Add(curves.First());
            curves.RemoveAt(0);
            for (int i = 0; i < nCurves; ++i)
            {
                ILineSeg3d pCurr = sorted.Last();
                for (int j = 0; j < curves.Count; ++j)
                {
                    ILineSeg3d pTest = curves[j];
                    IPoint3d p1 = pCurr.EndPoint;
                    IPoint3d p2 = pTest.StartPoint;
                    IPoint3d p3 = pTest.EndPoint;
                    if (JointDesignUtils.Utils.pointsAreEqual(p1, p2))
                    {
                        sorted.Add(pTest);
                        curves.RemoveAt(j);
                        break;
                    }
                    else if (JointDesignUtils.Utils.pointsAreEqual(p1, p3))
                    {
                        // A reversed match is rewritten in place. For example, with A = P→Q, B =
                        // R→Q and C = R→P, B becomes Q→R and the result is A, B, C.
                        pTest.CreateFromPoints(p3, p2);
                        sorted.Add(pTest);
                        curves.RemoveAt(j);
                        break;
                    }
                }
            }
            return sorted;
        }
        #endregion

        #region Data correction methods
        /// <summary>
        /// Turns the user cope settings into the effective cope lengths and depths. It adjusts
        /// lengths for their reference setting and depths for rotated beams, then zeroes cope types
        /// without a computed trim, negative results, and every cope when CutBackLayout is 2.
        /// </summary>
        private void computeCopeData(JointFillerData fillerData)
        {
            IBeam s1 = m_joint.InputObjects[0] as IBeam;
            IBeam s2 = m_joint.InputObjects[1] as IBeam;

            // All values used for the main beam come from profile 0; dMainBeamH holds its W.
            // dCutBack here is the layout-adjusted distance, not the raw CutBack parameter.
            double dSecBeamH = m_ProfilesData[0].H;
            double dMainBeamH = m_ProfilesData[0].W;
            double dMainBeamt = m_ProfilesData[0].tw;
            double dMainBeamtf = m_ProfilesData[0].tf;
            double dCutBack = getDistBtwSecBeamAndMainFace();
            double dSecBeamH1 = m_ProfilesData[1].H;
            double dSecBeamtf1 = m_ProfilesData[1].tf;
            double dSecBeamR = m_ProfilesData[1].R;

            m_dfTopCopeLength = fillerData.dTopCopeLength;
            m_dfTopCopeDepth = fillerData.dTopCopeDepth;
            m_dfBottomCopeLength = fillerData.dBottomCopeLength;
            m_dfBottomCopeDepth = fillerData.dBottomCopeDepth;

            bool isRotated1;
            JointDesignUtils.Utils.isMainBeamRotated(s1, s2, out isRotated1);
            bool isRotated2;
            JointDesignUtils.Utils.isMainBeamRotated(s2, s1, out isRotated2);
            // Setting 1 adds (W − tw)/2 less the cutback and setting 2 subtracts tw/2 plus the
            // cutback; other settings keep the user value. With W 300, tw 10, cutback 10 and
            // length 5, setting 1 gives 140 and setting 2 gives −10, later clamped to 0.
            switch (fillerData.nTopCopeSetting4Length)
            {
                case 1: //At end
                    m_dfTopCopeLength += (dMainBeamH - dMainBeamt) / 2.0 - dCutBack;
                    break;
                case 2: //Offset over main beam web thickness
                    m_dfTopCopeLength -= dMainBeamt / 2.0 + dCutBack;
                    break;
            }

            switch (fillerData.nBottomCopeSetting4Length)
            {
                case 1: //At end
                    m_dfBottomCopeLength += (dMainBeamH - dMainBeamt) / 2.0 - dCutBack;
                    break;
                case 2: //Offset over main beam web thickness
                    m_dfBottomCopeLength -= dMainBeamt / 2.0 + dCutBack;
                    break;
            }
            IVector3d z, x, y;
            JointDesignUtils.Utils.getAngleDirections(s1, s2, out z, out x, out y);
            double dVerticalMiddleOffset = JointDesignUtils.Utils.getVerticalMiddleOffset(s1, s2, z);
            // When autoCopeDoSomething returns false for this side, the top cope is dropped
            // completely.
            if (false == JointDesignUtils.Utils.autoCopeDoSomething(s1, s2, z, fillerData.nTopCope, fillerData.nTopCopeSetting4Depth, m_dfTopCopeDepth))
            {
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            else
            {
                // The depth adjustment runs only when both isMainBeamRotated calls report true. It
                // then shifts the depth by half the height difference, the flange thickness and
                // the vertical middle offset, or replaces it with flange thickness plus root
                // radius.
                if (isRotated1)
                {
                    if ((isRotated1 && !isRotated2) == false)
                    {
                        switch (fillerData.nTopCopeSetting4Depth)
                        {
                            case 0: //Bolt height
                                m_dfTopCopeDepth += -(dSecBeamH - dSecBeamH1) / 2.0 - dVerticalMiddleOffset;
                                break;
                            case 1: //Secondary top flange
                                m_dfTopCopeDepth += -(dSecBeamH - dSecBeamH1) / 2.0 + dMainBeamtf - dVerticalMiddleOffset;
                                break;
                            case 3: //Cope top flange
                                m_dfTopCopeDepth = dSecBeamtf1 + dSecBeamR;
                                break;
                        }
                    }
                }
            }
                
            // Reverses z so that the same helper is asked about the bottom side.
            z.Multiply(-1);
            if (false == JointDesignUtils.Utils.autoCopeDoSomething(s1, s2, z, fillerData.nBottomCope, fillerData.nBottomCopeSetting4Depth, m_dfBottomCopeDepth))
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }
            else
            {
                if (isRotated1)
                {
                    if ((isRotated1 && !isRotated2) == false)
                    {
                        switch (fillerData.nBottomCopeSetting4Depth)
                        {
                            case 0: //Bolt height
                                // Same scheme as the top, but the vertical middle offset is added
                                // rather than subtracted.
                                m_dfBottomCopeDepth += -(dSecBeamH - dSecBeamH1) / 2.0 + dVerticalMiddleOffset;
                                break;
                            case 1: //Secondary top flange
                                m_dfBottomCopeDepth += -(dSecBeamH - dSecBeamH1) / 2.0 + dMainBeamtf + dVerticalMiddleOffset;
                                break;
                            case 3: //Cope top flange
                                m_dfBottomCopeDepth = dSecBeamtf1 + dSecBeamR;
                                break;
                        }
                    }
                }
            }

            // Unless both beams are rotated, cope type 0 gives no trim on that side.
            if (isRotated1 == false || (isRotated1 == true && isRotated2 == false))
            {
                if (fillerData.nTopCope == 0)
                {
                    m_dfTopCopeLength = 0.0;
                    m_dfTopCopeDepth = 0.0;
                }
                if (fillerData.nBottomCope == 0)
                {
                    m_dfBottomCopeLength = 0.0;
                    m_dfBottomCopeDepth = 0.0;
                }
            }
            if (fillerData.nTopCope != 0 && fillerData.nTopCope != 1) //Cascade, Custom: no trim computation
            {
                m_dfTopCopeLength = 0.0;
                m_dfTopCopeDepth = 0.0;
            }
            if (fillerData.nBottomCope != 0 && fillerData.nBottomCope != 1) //Cascade, Custom: no trim computation
            {
                m_dfBottomCopeLength = 0.0;
                m_dfBottomCopeDepth = 0.0;
            }

            // Clamping keeps negative lengths or depths from reaching checkBeam, which subtracts
            // the depths, and from the coped-beam check.
            if (m_dfTopCopeLength < 0.0)
                m_dfTopCopeLength = 0.0;
            if (m_dfTopCopeDepth < 0.0)
                m_dfTopCopeDepth = 0.0;
            if (m_dfBottomCopeLength < 0.0)
                m_dfBottomCopeLength = 0.0;
            if (m_dfBottomCopeDepth < 0.0)
                m_dfBottomCopeDepth = 0.0;

            if (fillerData.nCutBackLayout == 2)  // between web faces
            {
                m_dfTopCopeLength = 0.0;
                m_dfTopCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
                m_dfBottomCopeDepth = 0.0;
            }
        }

        /// <summary>
        /// Converts the running height into the plate height at the main face. Types 0, 3 and 4,
        /// and type 2 with layouts 0 and 1, replace it outright. Type 1 with layouts 0 and 1 adds
        /// to or subtracts from the preset value, and layout 2 averages it with H. Unlisted type or
        /// layout values leave it unchanged.
        /// </summary>
        private void computePlateHeightAtMainFace(JointFillerData fillerData)
        {
            double dH = m_ProfilesData[0].H;
            double dtf = m_ProfilesData[0].tf;
            int nPlateType = fillerData.nPlateType; //0 partially, 1 up, 2 down, 3 full
            switch (nPlateType)
            {
                case 0: //Partially (N, V)
                    // Height less one corner size per chamfer; 200 with two 20 chamfers gives 160.
                    m_dfPlateHeightAtMainFace = fillerData.dPlateHeight - (double)(fillerData.nNoChamfers) * fillerData.dCornerSize;
                    break;
                case 1: //Up (N, V)
                    switch (fillerData.nVertLayout)
                    {
                        case 0: //Same to bolt setout                         
                            // Example: a preset of 200, setout 30, tf 15 and one 20 chamfer give
                            // 200 + 30 − 35 = 195.
                            m_dfPlateHeightAtMainFace += fillerData.dVertSetOutDist - (dtf + (double)(fillerData.nNoChamfers) * fillerData.dCornerSize);                     
                            break;
                        case 1: //Same to beam bottom
                            m_dfPlateHeightAtMainFace -= fillerData.dGr1VertStartDist - fillerData.dVertSetOutDist + (dtf + (double)(fillerData.nNoChamfers) * fillerData.dCornerSize);
                            break;
                        case 2: //As defined
                            // Half the preset plus half the main depth, less flange and chamfers;
                            // preset 200, H 400, tf 15 and one 20 chamfer give 265.
                            m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2.0 + dH / 2.0 - (dtf + (double)(fillerData.nNoChamfers) * fillerData.dCornerSize);
                            break;
                    }
                    break;
                case 2: //Down (N, V)
                    switch (fillerData.nVertLayout)
                    {
                        case 0: //Same to bolt setout
                            m_dfPlateHeightAtMainFace = -fillerData.dVertSetOutDist + dH - (dtf + (double)(fillerData.nNoChamfers) * fillerData.dCornerSize);
                            break;
                        case 1: //Same to Beam top
                            m_dfPlateHeightAtMainFace = fillerData.dGr1VertStartDist - fillerData.dVertSetOutDist + dH - (dtf + (double)(fillerData.nNoChamfers) * fillerData.dCornerSize);
                            break;
                        case 2: //As defined
                            m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2.0 + dH / 2.0 - (dtf + (double)(fillerData.nNoChamfers) * fillerData.dCornerSize);
                            break;
                    }
                    break;
                case 3: //Full (V)
                    // Full and notched plates span between the main flanges; H 400, tf 15 and two
                    // 20 chamfers give 330.
                    m_dfPlateHeightAtMainFace = dH - 2.0 * dtf - (double)(fillerData.nNoChamfers) * fillerData.dCornerSize;
                    break;

                case 4: //Notch 100% (V)
                    m_dfPlateHeightAtMainFace = dH - 2.0 * dtf - (double)(fillerData.nNoChamfers) * fillerData.dCornerSize;
                    break;


            }
        }

        /// <summary>
        /// Returns the CutBack parameter, whose default depends on the joint units (10.0 or 12.7),
        /// adjusted by CutBackLayout. Layout 1 keeps it; layout 2 adds (W − tw)/2 when the main
        /// beam is rotated. Other layouts subtract tw/2 if rotated, otherwise half of profile 0's
        /// H; cutback 10 with H 300 gives −140.
        /// </summary>
        private double getDistBtwSecBeamAndMainFace()
        {
            double dist = 0.0;
            dist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "CutBack", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
            IBeam s1 = m_joint.InputObjects[0] as IBeam;
            IBeam s2 = m_joint.InputObjects[1] as IBeam;
            double dSecBeamH = m_ProfilesData[0].H;
            double dMainBeamH = m_ProfilesData[0].W;
            double dMainBeamt = m_ProfilesData[0].tw;
            int nShorteningLayout = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "CutBackLayout", 1);
            bool isRotated1;
            JointDesignUtils.Utils.isMainBeamRotated(s1, s2, out isRotated1);
            switch (nShorteningLayout)
            {
                case 1:
                    //No change
                    break;
                case 2:
                    if (isRotated1)
                        dist += (dMainBeamH - dMainBeamt) / 2.0;
                    break;
                default:
                    if (isRotated1)
                        dist -= dMainBeamt / 2.0;
                    else
                        dist -= dSecBeamH / 2.0;
                    break;
            }
            return dist;
        }
        #endregion

        #region Geometric data retrieval
        /// <summary>
        /// Takes the Z axis of the top-of-secondary coordinate system and projects it onto the
        /// plane through the secondary's joint end, normal to the secondary's local Y there. The
        /// bolt pattern code uses this as its vertical reference.
        /// </summary>
        private void getDirection4Top(IBeam mainBeam, IBeam secBeam, out IVector3d vDownUp)
        {
            DSCGEOMCOMLib.CS3d cs;
            JointDesignUtils.Utils.getCoordSystemForTopOfSecondary(mainBeam, secBeam, out cs);

            IPoint3d ptIntersection;
            getIntersectionPoint(mainBeam, secBeam, out ptIntersection);
            
            vDownUp = cs.ZAxis as IVector3d;
            IVector3d vXSecDirX = secBeam.getCSAtPoint(ptIntersection).YAxis;
            
            IPlane pl = (IPlane)new DSCGEOMCOMLib.planeClass();
            pl.CreateFromPointAndNormal(ptIntersection, vXSecDirX);
            vDownUp.Project(pl);
        }
        /// <summary>
        /// Returns the secondary end point that getCutOuterCS reports as cut by the main beam: the
        /// start point for kBeamStart, otherwise the end point.
        /// </summary>
        private void getIntersectionPoint(IBeam mainBeam, IBeam secBeam, out IPoint3d ptIntersection)
        {
            ICS3d cs = null;
            eBeamEnd end = default(eBeamEnd);
            secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref end, true);
            if (end == eBeamEnd.kBeamStart)
                ptIntersection = secBeam.StartPoint;
            else
                ptIntersection = secBeam.EndPoint;
        }
        #endregion

        #region Reading data
        /// <summary>
        /// Copies every parameter the checks use from the joint into fillerData, with fallback
        /// defaults from the defaults provider, unit-dependent constants or fixed numbers. It needs
        /// m_ProfilesData, so it must run after setDefaultValues.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            double dDefaultBoltsDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter");
            fillerData.dCutBack = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "CutBack", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
            fillerData.nTopCope = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCope", 0);
            fillerData.nBottomCope = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCope", 0);
            fillerData.dTopCopeLength = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
            fillerData.dTopCopeDepth = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
            fillerData.dBottomCopeLength = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
            fillerData.dBottomCopeDepth = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);
            fillerData.nTopCopeSetting4Length = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
            fillerData.nTopCopeSetting4Depth = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
            fillerData.nBottomCopeSetting4Length = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
            fillerData.nBottomCopeSetting4Depth = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

            fillerData.dCornerSize = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "CornerSize", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 20.0, 25.4));
            fillerData.nNoChamfers = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NoChamfers", 0);
            // A PlateCornerFinish of 0 replaces the corner size with the main profile's root
            // radius.
            if (0 == (int)JointDesignUtils.Utils.getJointParameter(m_joint, "PlateCornerFinish", 3))
                fillerData.dCornerSize = m_ProfilesData[0].R; //NSA profile data
            fillerData.nChangeSide = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "ChangeSide", 0);
            fillerData.nPlateType = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "PlateType", 0);
            fillerData.dPlateThickness = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "PlateThickness", (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.nFullPlate = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "FullPlate", 0);

            fillerData.dShearWebGap = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "ShearWebGap", 0.0);
            fillerData.dShearFlangeGap = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "ShearFlangeGap", 0.0);
            // The hole tolerance always comes from the defaults provider, never from the joint.
            fillerData.dHoleTolerance = (double)JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.sBoltsStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsStandard", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsMaterial", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sBoltsSet = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsSet", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.dBoltsDiameter = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsDiameter", dDefaultBoltsDiameter);
            fillerData.dSlotOffset = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            fillerData.dSlotLength = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "SlotLength", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
            fillerData.nSlottedPart = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "SlottedPart", 0);
            fillerData.nSlotDirection = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "SlotDirection", 0);
            fillerData.dPlateLength = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "PlateLength", 0.0);
            // The edge defaults scale with the default bolt: diameter 20 and tolerance 2 give 1.5
            // × 24 = 36, and the intermediate default is 4.5 × 20 = 90.
            fillerData.dHorizEdgeDistStart = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizEdgeDistStart", 1.5 * (dDefaultBoltsDiameter + 2.0 * fillerData.dHoleTolerance));
            fillerData.dHorizIntermedDist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizIntermedDist", 4.5 * dDefaultBoltsDiameter);
            fillerData.dHorizEdgeDistEnd = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizEdgeDistEnd", 1.5 * (dDefaultBoltsDiameter + 2.0 * fillerData.dHoleTolerance));
            fillerData.nCutBackLayout = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "CutBackLayout", 1);
            fillerData.nHorizLayout = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizLayout", 0);
            fillerData.nBoltsAlignment = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsAlignment", 0);
            fillerData.nHorizNoBolts = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizNoBolts", 2);
            fillerData.dVertSetOutDist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "VertSetOutDist", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 30.0, 25.4));
            fillerData.dPlateHeight = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "PlateHeight", 0.0);
            fillerData.dGr1VertStartDist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Gr1VertStartDist", 50.0);
            fillerData.dGr1VertIntermedDist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Gr1VertIntermedDist", 100.0);
            fillerData.dGr2VertStartDist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Gr2VertStartDist", 50.0);
            fillerData.dGr2VertIntermedDist = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Gr2VertIntermedDist", 100.0);
            fillerData.dVertEdgeDistEnd = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "VertEndDist", 50.0);
            fillerData.nVertLayout = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "VertLayout", 0);
            fillerData.nGr2NoLines = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "Gr2NoLines", 0);
            fillerData.nGr1NoLines = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "Gr1NoLines", 2);
            fillerData.dWeldThickMainWeb = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldThickMainWeb", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.dWeldLengthIfNoBolts = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldLengthIfNoBolts", 100.0);
            fillerData.dWeldThickAtSecBeam = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldThickAtSecBeam", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.nWeldTypeToSecBeam = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldLocationToSecBeam", 0);
            fillerData.nWeldTypeToMainBeam = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldLocationMainWeb", 1);
        }
        #endregion

        #region Defaults
        /// <summary>
        /// Loads the design system and report and check options from the joint, computes the forces
        /// per load case and their projections, builds both profile records and picks the plate
        /// material. bUsedForChecking allows the material of an existing lug plate to override the
        /// default.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;

            m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
            JointDesignUtils.Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_BoltThreadCondition = (eBoltThreadCondition)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition",
                                                                         0);
            m_ConclusionReportFormat = (JointDesignUtils.eTextReportFormat)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                                                         JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (JointDesignUtils.eDetailedReportFormat)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                                         JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_Steel = (eSteel)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
            m_DisplayOptions = (eDisplayOptions)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                                                                         JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Replaces all four torsor arrays; the projected arrays are then resized to the same
            // case count.
            JointDesignUtils.Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            // A single load case whose name starts with "SimpleMax" clears bShowLoadCaseName.
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax") == true)
                bShowLoadCaseName = false;

            double M, N1, N2, V;
            IPoint3d ptCommon;
            for (int i = 0; i < m_sCaseName.Length; ++i)
            {
                // Only the projected N and V are kept per case; the M, V, N1 and N2 outputs are
                // overwritten on each pass.
                JointDesignUtils.Utils.getCombinedForcesDataAtMain(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, null, m_dfN[i], m_dfV[i], 0.0, 0.0, out m_dfN_proj[i], out m_dfV_proj[i], out M, out V, out N1, out N2);
            }

            JointDesignUtils.Utils.getIntersectionPoint(m_joint.InputObjects, out ptCommon);

            // The main profile is measured at the common intersection point of the inputs. The
            // secondary is measured at the last main-body hit along the secondary's cut Z axis,
            // the same point checkCopedBeamStrength finds.
            m_ProfilesData = new JointDesignUtils.ProfileData[2];
            for (int i = 0; i < 2; ++i)
            {
                if (i == 0)
                {
                    m_ProfilesData[i] = new JointDesignUtils.ProfileData(m_joint.InputObjects[i] as IBeam, ptCommon);
                    continue;
                }

                eBeamEnd nMainEnd = default(eBeamEnd);
                ICS3d csMain = null;
                (m_joint.InputObjects[i] as IBeam).getCutOuterCS(true, m_joint.InputObjects[0] as IBeam, -1, ref csMain, ref nMainEnd, true);
                ILine3d lin = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                lin.CreateFromVectorAndPoint(csMain.Origin, csMain.ZAxis);
                var intersections = (m_joint.InputObjects[0] as IBeam).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(lin);
                JointDesignUtils.Utils.SortPoints(ref intersections, csMain.ZAxis);

                IPoint3d ptMainWebCenter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                ptMainWebCenter.setFrom(csMain.Origin);
                if (intersections.Count > 0)
                    ptMainWebCenter.setFrom(intersections[intersections.Count - 1]);

                m_ProfilesData[i] = new JointDesignUtils.ProfileData(m_joint.InputObjects[i] as IBeam, ptMainWebCenter);
            }

            // The first created object whose role starts with "LugPlate" supplies the material;
            // the default is used when none exists.
            m_PlateMaterial = new JointDesignUtils.Material(JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            if (bUsedForChecking == true)
            {
                for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("LugPlate"))
                    {
                        m_PlateMaterial = new JointDesignUtils.Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
                        break;
                    }
                }
            }
        }
        #endregion

        #region INodeStressAppModuleExtension Members
        /// <summary>
        /// A FullPlate value of 1 returns false straight away. Otherwise the bolt row length, edge
        /// plus spacings plus edge, less the web gap (HorizLayout 0) or the cutback, is compared
        /// with (W − tw)/2. 36 + 90 + 36 − 10 = 152 exceeds (200 − 10)/2 = 95, giving true.
        /// </summary>
        private bool isFullPlate(JointFillerData fillerData, JointDesignUtils.ProfileData profData)
        {
            if (fillerData.nFullPlate == 1)
                return false;

            double d1 = fillerData.dHorizEdgeDistStart +
               (fillerData.nHorizNoBolts - 1) * fillerData.dHorizIntermedDist +
               fillerData.dHorizEdgeDistEnd;
            if (fillerData.nHorizLayout == 0)
                d1 -= fillerData.dShearWebGap;
            else
                d1 -= fillerData.dCutBack;
            if (d1 > (profData.W - profData.tw) / 2.0)
                return true;

            return false;
        }

        /// <summary>
        /// Builds the single bolt entry for the report summary and attaches the tensile stress area
        /// looked up for the bolt type and diameter.
        /// </summary>
        private List<JointDesignUtils.BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            List<JointDesignUtils.BoltInfo> ret = new List<JointDesignUtils.BoltInfo>();
            JointDesignUtils.BoltInfo info = new JointDesignUtils.BoltInfo();
            info.Name = AstorJointsCalculation.Instance.getBoltName((int)JointDesignTypeE.ShearPlate);
            info.BoltType = fillerData.sBoltsStandard;
            info.Diameter = fillerData.dBoltsDiameter;
            // Bolts per row times the line count of both groups; 2 × (2 + 0) gives 4.
            info.Number = fillerData.nHorizNoBolts * (fillerData.nGr1NoLines + fillerData.nGr2NoLines);
            info.Grade = fillerData.sBoltsMaterial;
            info.Assembly = fillerData.sBoltsSet;
            info.HoleDiameter = fillerData.dHoleTolerance;
            double val;
            JointDesignUtils.Utils.getBoltTensileStressArea(info.BoltType, info.Diameter, out val);
            info.Area = val;
            // A zero count leaves the list empty, so no bolt row is reported for weld-only plates.
            if (info.Number != 0)
                ret.Add(info);
            return ret;
        }

        /// <summary>
        /// Hands the host the list of joint parameter names this module declares it depends on.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] values = {  "FullPlate","PlateDimensions",
                                "CutBack", "CutBackLayout", "TopCope", "BottomCope", 
                                "TopCopeLength", "TopCopeDepth", "BottomCopeLength", "BottomCopeDepth",
                                "TopCopeSetting4Length", "TopCopeSetting4Depth", "BottomCopeSetting4Length", "BottomCopeSetting4Depth", 
                                "CornerSize", "PlateCornerFinish", "ChangeSide", 
                                "PlateType", "PlateThickness", "ShearWebGap", 
                                "SlotOffset", "SlotLength", "SlottedPart", "SlotDirection", 
                                "PlateLength", "HorizEdgeDistStart", "HorizIntermedDist", "HorizEdgeDistEnd",  
                                "HorizLayout", "BoltsAlignment", "HorizNoBolts", "VertSetOutDist", 
                                "PlateHeight", "Gr1VertStartDist", "Gr1VertIntermedDist",
                                "Gr2VertStartDist", "Gr2VertIntermedDist", "VertEndDist", 
                                "VertLayout", "Gr2NoLines", "Gr1NoLines", 
                                "WeldThickMainWeb", "WeldLengthIfNoBolts", "WeldThickAtSecBeam", "WeldLocationToSecBeam", "WeldLocationMainWeb"
                              };
            pUsedParams = values;
        }

        #endregion
    }
}
