/*
 * Checks an HSS bracing joint in which a diagonal member is joined to a gusset at a column through
 * sandwich plates and an optional butt strap, and writes the results to a conclusion report and a
 * detailed report. The host first assigns Joint, asks for pages and processing modes, and then
 * calls CheckJoint. CheckJoint loads settings, efforts and materials into fields, gathers the
 * joint parameters into a JointFillerData value, builds three rectangular bolt patterns, and sets
 * up the joint coordinate system and planes before looping over load cases. For each case several
 * check methods add report chapters, and each returns a status that is ORed into the overall
 * result. The fields set during CheckJoint (members, materials, efforts, planes, coordinate
 * system) are state shared by the private helpers, so those helpers only give meaningful results
 * after CheckJoint has set it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using AstDocReport;
using System.Runtime.InteropServices;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Linq;

namespace EC3JointDesign
{
    /// <summary>
    /// Class for hss bracing complex joint.
    /// </summary>
    [ComVisible(true)]
    [Guid("4F27880D-431A-4AF2-9BC8-54075D4EC749")]
    public class HSSBracingComplexDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        #region Private members
        /// <summary>
        /// Formats report strings in the joint's units. It is created in CheckJoint and exposed
        /// through GenericString, so it is null until a check has started, and GenericString.Format
        /// must not be used before that point.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Host joint assigned through the Joint property. InitializeDesignModuleData returns early
        /// while it is null, but most other members dereference it directly, so the host must
        /// assign it before calling them.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// Starts as SI and is passed by ref to Utils.getDesignSystem in setDefaultValues, which
        /// may replace it. The result is handed to every bolt pattern and strength check built in
        /// this class.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.DesignSystem_SI;
        /// <summary>
        /// Dialog created by GetUserPages and kept here so that FreeUserPages can dispose it. The
        /// host page receives only its window handle.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage;
        /// <summary>
        /// Created by GetUserTorsorsPage and disposed separately by FreeUserTorsorsPage, not by
        /// FreeUserPages.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        /// <summary>
        /// Created by GetUserSettingsPages and disposed together with the torsors page in
        /// FreeUserPages.
        /// </summary>
        private SettingsDlg m_SettingsPage;
        /// <summary>
        /// This option and the ones below are overwritten from the joint's stored module data in
        /// setDefaultValues on every check. The initializers only matter before the first check
        /// runs.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.Threaded;
        /// <summary>
        /// Set both by setDefaultValues and by GetLastReportFilename. At the end of CheckJoint it
        /// decides whether the detailed report is written as RTF or HTML.
        /// </summary>
        private eDetailedReportFormat m_DetailedReportFormat;
        /// <summary>
        /// Chooses between GenerateConclusionReport and GenerateShortReport. Both write to the same
        /// .txt file name.
        /// </summary>
        private eTextReportFormat m_ConclusionReportFormat;
        private int m_nRecalculateSimpleMaxTorsor = 0;
        private eStandardEN m_StandardEN = eStandardEN.EN_10025;
        private eSteel m_Steel = eSteel.kExposed;
        private eBoltsOption m_BoltsOption;
        private eSlipResistant m_SlipResistant;
        private eDisplayOptions m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;
        /// <summary>
        /// Derived in setDefaultValues from the stored FrictionClass index through
        /// Utils.getFrictionCoefficient. Both bolt checks receive it.
        /// </summary>
        private double m_dFrictionCoefficient = 0.0;

        /// <summary>
        /// Load-case names, paired with the moment, shear and axial effort arrays below.
        /// computeTheEfforts in setDefaultValues replaces all four arrays. The case loop indexes
        /// the effort arrays with each name index, so they need at least as many entries as this
        /// array.
        /// </summary>
        private string[] m_sCaseName = new string[1];
        private double[] m_dfM = { 0 };
        private double[] m_dfV = { 0 };
        /// <summary>
        /// Axial effort per case, and its sign selects branches. Below -0.000001 the gusset
        /// buckling properties are set. At zero or above, the reinforcement area uses the plate
        /// length rather than its width.
        /// </summary>
        private double[] m_dfN = { 0 };

        /// <summary>
        /// Rebuilt on every check in setDefaultValues. The column and diagonal materials come from
        /// their beams. The plate materials start from the default beam material and are replaced
        /// by the first created object whose role name matches.
        /// </summary>
        private Material m_ColumnMaterial;
        private Material m_DiagonalMaterial;
        private Material m_SandwichMaterial;
        private Material m_GussetMaterial;
        private Material m_ButtStrapMaterial;
        private Material m_EndPlateMaterial;
        private Material m_AngleMaterial;
        /// <summary>
        /// Cleared at the start of CheckJoint and reported through EC3Utils.addWeldsThickness after
        /// the case loop.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();

        private ICS3d m_CSJoint = new CS3dClass(); // local coordinate system of the joint
        private const double ANGLE = Math.PI / 6.0; // 30 degrees (in radians); the angle of the stress lines in the plate, for bolt check
        // array of planes;
        // 0 - the top base plate of the gusset
        // 1 - the bottom base plate of the gusset
        // 2 - an additional plate parallel with the second, used for defining the geometry of the gusset
        // N.B Lower and upper plates are used for computing gyration redius and buckling area
        private IPlane[] m_Planes = new IPlane[3];
        /// <summary>
        /// Input members set by getInputObjects from fixed positions: index 0 is the column, 1 is
        /// the additional object and 2 is the diagonal.
        /// </summary>
        private IBeam m_Column;
        private IBeam m_Diagonal;
        /// <summary>
        /// Handled as a beam or as an IPlate in getAdditionalPlane. CheckJoint also uses its kind
        /// to choose the label text for the second connected element.
        /// </summary>
        private IAstObject m_AdditionalObject;
        #endregion
        /// <summary>
        /// Allocates a one-entry name array. setDefaultValues replaces it before any case is
        /// checked.
        /// </summary>
        public HSSBracingComplexDesign()
        {
            m_sCaseName = new string[1];
        }
        ~HSSBracingComplexDesign()
        {
        }
        #region INodeStressAppModule
        /// <summary>
        /// Host-facing accessor for m_joint. Every check, page and report-name call reads the joint
        /// through the field it sets.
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

        public string Standard
        {
            get
            {
                return "Standard"; // We don't handle translation...
            }
            set
            {
                // Not relevant...
            }
        }

        /// <summary>
        /// Verify if engine available.
        /// </summary>
        /// <returns>true if engine is available</returns>
        public bool DesignEngineAvailable()
        {
            return true;
        }

        ///<summary>EXE Directly creates the joint.</summary>
        public eJointStatus ExportJoint()
        {
            // Export is not offered: GetProcessingModes reports it as unavailable, and this
            // returns the NONE status.
            return eJointStatus.kJointStatusNONE;
        }

        ///<summary>Initialise joint with default data.</summary>
        public void InitializeDesignModuleData()
        {
            // There is nothing to initialize without a joint. Otherwise
            // Utils.InitializeEC3JointDesignData fills the joint's data for this module.
            if (m_joint == null)
                return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Frees the custom pages for the joint.
        /// /// </summary>
        public void FreeUserPages()
        {
            // Each page is disposed and its reference cleared, so a repeated call does nothing and
            // the next Get call creates a fresh dialog.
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
        /// <summary>
        /// Frees the custom torsor page for the joint.
        /// /// </summary>
        public void FreeUserTorsorsPage()
        {
            // Same dispose-and-clear pattern for the simple torsors page, so repeated calls do
            // nothing.
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Retrieves the module specific feature name.
        /// </summary>
        /// <param name="FeatureName">module name (general form)</param>
        /// <returns></returns>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3"; // Use the same general name for all modules
            return true;
        }

        /// <summary>
        /// Performs cleanup after feature verification failure.
        /// </summary>
        /// <param name="reserved">Not used</param>
        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// Get the export MCD filename, this filename is used when exporting joint; it's used to automatically
        /// launch the calculation engine from export. Return an empty string if this we don't maintain some kind
        /// of MCD modules export.
        /// </summary>
        /// <returns>export MCD filename, or string.Empty</returns>
        public string GetExportName()
        {
            // An empty name tells the caller there is no export module. This matches
            // bExportAvailable being false.
            return "";
        }
        /// <summary>
        /// Get the export data file name (datafile); this filename is used when exporting joint; it's used to automatically
        /// launch the calculation engine from export. Return an empty string  if we don't maintain some kind
        /// of MCD modules export. If a MCD is provided by GetExportName, return a filename for this purpose. It can
        /// be different from the other one.
        /// </summary>
        /// <returns>export datafile name (can be different from the export module one, if caller uses this kind of name)</returns>
        public string GetImportName()
        {
            // Empty for the same reason; import is reported as unavailable too.
            return "";
        }

        /// <summary>
        /// Retrieves the full pathname of the last file created by the nodal module; 
        /// this file can be any of the nodal module creation (except import/export file).
        /// This is used when user ask to check again a joint. If file is not found, 
        /// user is told that he must ask for global check. Typically, it can be the module report file.
        /// </summary>
        /// <param name="bQuickReportFilename">bool indicating if caller is looking for the short report name</param>
        /// <returns>bool indicating if they need specific error message when file does not exist</returns>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // The quick report is the .txt file that CheckJoint writes through either
            // GenerateConclusionReport or GenerateShortReport.
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            // Reads the stored ReportFormat again, falling back to the default from
            // ASDefaultsProvider, so it does not depend on a previous CheckJoint run. As a side
            // effect it stores the matching enum in m_DetailedReportFormat. Any value other than 0
            // yields the .html name, the other extension CheckJoint can write.
            int nDetailFilterIndex = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(eDefaultsCategory.OTHERS, eDefaultsNames.JointDesignReportFormat));
            if (nDetailFilterIndex == 0 /*RTF*/)
            {
                m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            else
            {
                m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".html";
            }
        }
        /// <summary>
        /// Retrieves the module's available processing mode
        /// </summary>
        /// <param name="bCheckAvailable">whether check mode is available</param>
        /// <param name="bPresizeAvailable">whether presize mode is available</param>
        /// <param name="bImportAvailable">whether import mode is available</param>
        /// <param name="bExportAvailable">whether export mode is available</param>
        /// <param name="bUseLoadCasesAvailable">whether using load cases is available</param>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
                                           out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            // Only check mode with load cases is offered. Presize, import and export are off,
            // consistent with PresizeJoint, ImportJoint and ExportJoint returning NONE.
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// GetUserPages
        /// </summary>
        /// <param name="pagesRet">retrieved pages array</param>
        /// <param name="pPropSheetData">torsors sheet data</param>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // A new dialog is created on each call and stored so that FreeUserPages can dispose it
            // later.
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);

            RulePage NewPage = m_joint.CreateRulePage();
            NewPage.title = 88136;//External_Efforts
            // The page carries the dialog's window handle as a 64-bit value. Reading Handle makes
            // the WinForms control create its window if it has not yet done so.
            NewPage.hWnd = m_pTorsorsPage.Handle.ToInt64();
            pagesRet.Add(NewPage);
        }

        /// <summary>
        /// GetUserSettingsPages
        /// </summary>
        /// <param name="pagesSettingsRet">retrieved settings pages array</param>
        /// <param name="pPropSheetData">settings sheet data</param>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            // The sheet prompt and the page title use the same resource id.
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage NewPage = m_joint.CreateRulePage();
            NewPage.title = 88140; //Settings
            NewPage.hWnd = m_SettingsPage.Handle.ToInt64();
            pagesSettingsRet.Add(NewPage);
        }
        /// <summary>
        /// Retrieves the user data page for module's check-simple mode
        /// </summary>
        /// <param name="pageRet">the user torsors page</param>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // Only the handle is set on the supplied page; its title is left to the caller.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt64();
        }
        ///<summary>AST directly create the joint.</summary>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Joint checking.
        /// </summary>
        /// <returns>joint checking status</returns>
        public eJointStatus CheckJoint()
        {
            // Cleared first so that welds recorded by a previous check do not appear in this run's
            // report.
            m_WeldsThickness.Clear();
            eJointStatus Flag = eJointStatus.kJointStatusNONE;
            // The joint needs exactly three input objects, read by position in getInputObjects.
            // Any other count returns NONE before a report is built or any file is written.
            if (m_joint.InputObjects.Count != 3)
                return Flag;

            // Starts as OK, and each check's status is ORed in. A failing bit from any case or any
            // check therefore stays set in the final result.
            Flag = eJointStatus.kJointStatusOK;

            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["HSSBracingComplex_ReportTitle"];

            // Must come before setDefaultValues, which dereferences m_Column and m_Diagonal to
            // read their materials.
            getInputObjects(out m_Column, out m_Diagonal, out m_AdditionalObject);
            // Loads options, efforts and materials into fields. Passing true makes it also take
            // the plate materials from the joint's created objects.
            setDefaultValues(true, out bool bShowLoadCaseName);
            // Must exist before the first GenericString.Format call, which happens in the case
            // loop below.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["HSSBracingComplex_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // Chooses the label text for the additional object. One resource id is the default;
            // another is read when the object is a straight beam.
            string sPLATE_ON_FACE = AstCrtlDb.Instance.readUPS_PRP(71302);
            if (m_AdditionalObject.IsKindOf(eClassType.kStraightBeam))
                sPLATE_ON_FACE = AstCrtlDb.Instance.readUPS_PRP(88047);
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), sPLATE_ON_FACE, AstCrtlDb.Instance.readUPS_PRP(96842) });
            // Every load case and its efforts are added to the report before the forces are
            // validated.
            UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);

            // If the forces are rejected, the method returns NONE at once. No conclusion or
            // detailed report file is written for this run.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.kJointStatusNONE;

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3HSSBracingComplex_NSAModule");

            // JointFillerData is a struct. It is filled here by ref, while the bolt-pattern and
            // check helpers receive copies, so values they assign to its scalar fields never reach
            // this variable. The arrays inside are reference types and are shared by every copy.
            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);
            // Must follow readFillerData, because it derives the butt-strap width, edge distance
            // and slot length from the bolt and sandwich values read there.
            readButStrapInfo(ref fillerData);

            // The three patterns share the bolt counts and diameter but differ in row distances
            // and hole counts. The gusset pattern uses the sandwich and gusset edge distances; the
            // sandwich and butt-strap patterns use the sandwich spacing.
            getBoltPatternOnGusset(fillerData, out RectangularBoltPattern BoltPatternOnGusset);
            getBoltPatternOnSandwich(fillerData, out RectangularBoltPattern BoltPatternOnSandwich);
            getBoltPatternOnButStrap(fillerData, out RectangularBoltPattern BoltPatternButStrap);

            // Needs the gusset pattern's TotalVerticalLength. It sets m_CSJoint and m_Planes,
            // which gussetBucklingLengths reads for every case, so it runs once before the loop.
            computeCSAndPlanes(fillerData, BoltPatternOnGusset);
            // For each case, all five checks are called in this order and append chapters under
            // that case. The sandwich-to-bracing and butt-strap-to-bracing checks return OK
            // without output when their configuration does not apply.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                Flag |= checkBoltsOnGussetAndSandwich(Report, fillerData, BoltPatternOnGusset, i);
                Flag |= checkGussetAndSandwichPlates(Report, BoltPatternOnGusset, fillerData, i);
                Flag |= checkSandwichPlateAndBracing(Report, fillerData, i);
                Flag |= checkButStrapPlateAndBracing(Report, fillerData, i);
                Flag |= checkBoltsOnButStrapAndSandwich(Report, fillerData, BoltPatternOnSandwich, BoltPatternButStrap, i);
            }

            // Capacity parameters and weld thicknesses are added after all cases. The conclusion
            // is then derived from the combined Flag.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            UtilsBase.addConclusion(Report, Flag);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // Both branches write the same .txt name that GetLastReportFilename returns for the
            // quick report; only the style of the content differs.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            // The detailed report goes to .rtf or .html depending on the format read in
            // setDefaultValues. GetLastReportFilename derives the extension from the same stored
            // setting.
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return Flag;
        }

        /// <summary>
        /// Joint presizing.
        /// </summary>
        /// <returns>joint presizing status</returns>
        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// 0 to 3 - Tells we are currently recalculating...
        /// Used to populate used parameters by joint design...
        /// </summary>
        public int RecalculateSimpleMaxTorsor { get => m_nRecalculateSimpleMaxTorsor; set => m_nRecalculateSimpleMaxTorsor = value; }

        /// <summary>
        /// Retrieve used parameters.
        /// </summary>
        /// <returns>used parameters if function succeeds, otherwise null</returns>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] usedParams = new string[] { "Gogu" };

            pUsedParams = usedParams;
        }
        #endregion
        #region Class specific

        /// <summary>
        /// Refreshes every per-check option from the joint's module-specific data, each read
        /// through GetOrInitJointNSAModuleSpecificData with a fallback default, and then computes
        /// the load-case efforts and resolves the materials. bShowLoadCaseName starts as true and
        /// is cleared only when the efforts reduce to a single case whose name starts with
        /// SimpleMax. Because it reads m_Column and m_Diagonal, getInputObjects must have run
        /// first.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(eDefaultsCategory.OTHERS, eDefaultsNames.JointDesignConclusionReportFormat));

            // default values for the PP/Printing commands
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(eDefaultsCategory.OTHERS, eDefaultsNames.JointDesignReportFormat));

            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)eStandardEN.EN_10025);
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", (int)eSteel.kExposed);
            m_BoltsOption = (eBoltsOption)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltsOption", (int)eBoltsOption.Normal);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(eDefaultsCategory.OTHERS, eDefaultsNames.JointDesignDisplayOptions));
            // FrictionClass is stored as an integer index, with 0 as the fallback, and is turned
            // into a coefficient on the next line.
            int iValue = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "FrictionClass", 0 /*BoltClass.BC_8_8*/);

            m_dFrictionCoefficient = Utils.getFrictionCoefficient(iValue);
            m_SlipResistant = (eSlipResistant)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "SlipResistant", (int)eSlipResistant.ServiceabilityLimitState);

            // Replaces the name array and the three effort arrays from the joint's selected
            // loading cases. The joint's UseDetailedTorsors flag is passed straight through.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
               m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);

            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            m_ColumnMaterial = new Material(m_Column.Material.ToString());
            m_DiagonalMaterial = new Material(m_Diagonal.Material.ToString());
            // Plate materials start from the default beam material. The loop below overwrites them
            // only when a created object with a matching role exists.
            m_GussetMaterial = new Material(Utils.getDefaultString(eDefaultsCategory.BEAM, eDefaultsNames.Material));
            m_ButtStrapMaterial = new Material(Utils.getDefaultString(eDefaultsCategory.BEAM, eDefaultsNames.Material));
            m_SandwichMaterial = new Material(Utils.getDefaultString(eDefaultsCategory.BEAM, eDefaultsNames.Material));
            m_EndPlateMaterial = new Material(Utils.getDefaultString(eDefaultsCategory.BEAM, eDefaultsNames.Material));
            m_AngleMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(eDefaultsCategory.BEAM, eDefaultsNames.Material));

            //for recalculation
            bool bPlateIsSet = false, bSandwichIsSet = false, bTapPlateIsSet = false;
            bool bEndPlateMaterialIsSet = false, bAngleMaterialIsSet = false;

            // Created objects are scanned in order, and only the first object per role prefix sets
            // a material; the flags block later matches. The loop ends early once all five are
            // found. Example: objects named Gusset1 and then Gusset2 leave the gusset material
            // taken from Gusset1.
            if (bUsedForChecking)
            {
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string sRole = m_joint.CreatedObjects[i].RoleObject.Name.ToString();

                    if (sRole.StartsWith("Gusset") && !bPlateIsSet)
                    {
                        // The casts assume that every object whose role starts with one of these
                        // prefixes implements IEqualPartObject. Otherwise the explicit cast throws
                        // InvalidCastException.
                        m_GussetMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bPlateIsSet = true;
                    }
                    if (sRole.StartsWith("SandwichPlate") && !bSandwichIsSet)
                    {
                        m_SandwichMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bSandwichIsSet = true;
                    }
                    if (sRole.StartsWith("Cover1") && !bTapPlateIsSet)
                    {
                        m_ButtStrapMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bTapPlateIsSet = true;
                    }
                    if (sRole.StartsWith("EndPlate") && !bEndPlateMaterialIsSet)
                    {
                        m_EndPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bEndPlateMaterialIsSet = true;
                    }
                    if (sRole.StartsWith("Angle_Cleat") && !bAngleMaterialIsSet)
                    {
                        m_AngleMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bAngleMaterialIsSet = true;
                    }
                    if (bPlateIsSet && bSandwichIsSet && bTapPlateIsSet && bEndPlateMaterialIsSet && bAngleMaterialIsSet)
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only alias of m_UnitFormattableString, used to format prompts that take arguments.
        /// </summary>
        private UnitFormattableString GenericString { get => m_UnitFormattableString; }

        /// <summary>
        /// Copies each joint parameter the checks need into fillerData, each through
        /// Utils.getJointParameter with a fallback default. The defaults are constants,
        /// unit-dependent pairs, default plate or weld values, or values derived earlier in this
        /// method, so the order of the reads matters.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.nShapeAtColumn = (int)Utils.getJointParameter(m_joint, "ShapeAtColumn", 0);
            fillerData.nShapeAtPlate = (int)Utils.getJointParameter(m_joint, "ShapeAtPlate", 0);
            fillerData.nDistanceLayout = (int)Utils.getJointParameter(m_joint, "DistanceLayout", 1);
            fillerData.nAligned2BasePlate = (int)Utils.getJointParameter(m_joint, "Aligned2BasePlate", 0);
            fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0);
            fillerData.dThickness = (double)Utils.getJointParameter(m_joint, "Thickness", Utils.getDefaultPlateThickness());

            fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0);
            fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0);
            // Each unit-dependent default passes two alternatives, together with the joint, to
            // Utils.getUnitDependentValue, which returns the one to use.
            fillerData.dUpperWidth = (double)Utils.getJointParameter(m_joint, "UpperWidth", Utils.getUnitDependentValue(m_joint, 175, 177.8));
            fillerData.dGussetHeight = (double)Utils.getJointParameter(m_joint, "Height", Utils.getUnitDependentValue(m_joint, 225, 228.6));
            fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", Utils.getUnitDependentValue(m_joint, 225, 228.6));
            fillerData.dOffsetFromPlate = (double)Utils.getJointParameter(m_joint, "OffsetFromPlate", 0);

            fillerData.dProjection = (double)Utils.getJointParameter(m_joint, "Projection", 0);

            // Bolt diameter, standard and material first take the defaults for the connection
            // diameter, and then the stored parameters override them. sBoltsSet has no default
            // lookup, so its fallback is the field's current value, which is null in the fresh
            // struct created by CheckJoint.
            Utils.getBoltProperties((int)eDefaultsNames.ConnectionDiameter, out fillerData.dBoltsDiameter, out fillerData.sBoltsStandard, out fillerData.sBoltsMaterial, out string sDiamStrength);

            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", fillerData.dBoltsDiameter);
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", fillerData.sBoltsStandard);
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", fillerData.sBoltsMaterial);
            fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", fillerData.sBoltsSet);

            fillerData.dWeldColumnGusset = (double)Utils.getJointParameter(m_joint, "WeldColumnGusset", Utils.getDefaultDouble(eDefaultsCategory.WELD, eDefaultsNames.Thickness));
            fillerData.dWeldBaseGusset = (double)Utils.getJointParameter(m_joint, "WeldBaseGusset", Utils.getDefaultDouble(eDefaultsCategory.WELD, eDefaultsNames.Thickness));
            fillerData.dWeldButDiag = (double)Utils.getJointParameter(m_joint, "WeldButDiag", Utils.getDefaultDouble(eDefaultsCategory.WELD, eDefaultsNames.Thickness));

            // Minimum distances are default factors scaled by the bolt diameter read above, so
            // this block must follow that override. Example: a factor of 1.5 and a diameter of 20
            // give 30 as the default for the edge-distance parameters below.
            double dMinEdgeDistance = Utils.getDefaultDouble(eDefaultsCategory.OTHERS, eDefaultsNames.MinEdgeDistanceHoles);
            double dMinDistance = Utils.getDefaultDouble(eDefaultsCategory.OTHERS, eDefaultsNames.MinIntermedDistanceHoles);
            dMinEdgeDistance *= fillerData.dBoltsDiameter;
            dMinDistance *= fillerData.dBoltsDiameter;
            Utils.roundValueUp(dMinEdgeDistance, 5);
            Utils.roundValueUp(dMinDistance, 5);

            fillerData.nBolt1CutBackLayout = (int)Utils.getJointParameter(m_joint, "Bolt1CutBackLayout", 0);
            fillerData.dBolt1CutBack = (double)Utils.getJointParameter(m_joint, "Bolt1CutBack", Utils.getUnitDependentValue(m_joint, 25, 25.4));
            fillerData.dBolt1EdgeDistSandwich = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDistSandwich", dMinEdgeDistance);
            // Two bolts along and two oblong are the defaults. These counts size the bolt patterns
            // and enter every width, edge-distance and slot-length formula.
            fillerData.nBolt1NoBoltsAlong = (int)Utils.getJointParameter(m_joint, "Bolt1NoBoltsAlong", 2);
            fillerData.dBolt1IntermedDistAlong = (double)Utils.getJointParameter(m_joint, "Bolt1IntermedDistAlong", dMinDistance);
            fillerData.dBolt1EdgeDistGusset = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDistGusset", dMinEdgeDistance);
            fillerData.dBolt1EdgeDist = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDist", dMinEdgeDistance);
            fillerData.nBolt1NoBoltsOblong = (int)Utils.getJointParameter(m_joint, "Bolt1NoBoltsOblong", 2);
            fillerData.dBolt1IntermedDistOblong = (double)Utils.getJointParameter(m_joint, "Bolt1IntermedDistOblong", dMinDistance);

            // NoBoltsOnSandwichPl and Sw1NoPlates decide which checks run. A bolt value of 0 skips
            // the sandwich-to-bracing check. A plate count of 2 doubles the sandwich ply thickness
            // and the shear and friction planes in the bolt checks.
            fillerData.nNoBoltsOnSandwichPlate = (int)Utils.getJointParameter(m_joint, "NoBoltsOnSandwichPl", 0);
            fillerData.nCenterSandwichPlate = (int)Utils.getJointParameter(m_joint, "CenterSandwichPlate", 0);
            fillerData.nNoOfSandwichPlates = (int)Utils.getJointParameter(m_joint, "Sw1NoPlates", 2);
            fillerData.dSandwichThickness = (double)Utils.getJointParameter(m_joint, "Sw1Thick", Utils.getDefaultPlateThickness());
            fillerData.dSandwichDistGussetBut = (double)Utils.getJointParameter(m_joint, "Sw1DistGussetBut", Utils.getUnitDependentValue(m_joint, 25, 25.4));
            fillerData.dSandwichEdgeDistBut = (double)Utils.getJointParameter(m_joint, "Sw1EdgeDistBut", dMinEdgeDistance);
            fillerData.dSandwichIntermDist = (double)Utils.getJointParameter(m_joint, "Sw1IntermDist", dMinDistance);
            fillerData.dSandwichEdgeDistSandwich = (double)Utils.getJointParameter(m_joint, "Sw1EdgeDistSandwich", dMinEdgeDistance);
            fillerData.dSandwichLength = (double)Utils.getJointParameter(m_joint, "Sw1Length", 100);
            fillerData.dSandwichGap = (double)Utils.getJointParameter(m_joint, "Sw1Gap", 0.0);

            // CreateButstrapPlate defaults to 1. Together with Bs1Type it selects between the
            // butt-strap formulas in readButStrapInfo and in the check methods.
            fillerData.nCreateButtStrap = (int)Utils.getJointParameter(m_joint, "CreateButstrapPlate", 1);
            fillerData.nButtStrapType = (int)Utils.getJointParameter(m_joint, "Bs1Type", 0);
            fillerData.dButtStrapThick = (double)Utils.getJointParameter(m_joint, "Bs1Thick", Utils.getDefaultPlateThickness());
            fillerData.dButtStrapGap = (double)Utils.getJointParameter(m_joint, "Bs1Gap", 0);
            fillerData.nButtStrapCutBackLayout = (int)Utils.getJointParameter(m_joint, "Bs1CutBackLayout", 0);
            fillerData.dButtStrapCutBackValue = (double)Utils.getJointParameter(m_joint, "Bs1CutBackValue", Utils.getUnitDependentValue(m_joint, 50, 50.8));

            fillerData.nButtStrapLengthLayout = (int)Utils.getJointParameter(m_joint, "Bs1LengthLayout", 1);
            fillerData.dButtStrapSlotLength = (double)Utils.getJointParameter(m_joint, "Bs1SlotLength", Utils.getUnitDependentValue(m_joint, 100, 101.6));
            fillerData.dButtStrapTotalLength = (double)Utils.getJointParameter(m_joint, "Bs1TotalLength", 100);

            fillerData.nButtStrapWidthLayout = (int)Utils.getJointParameter(m_joint, "Bs1WidthLayout", 0);
            fillerData.dButtStrapWidth = (double)Utils.getJointParameter(m_joint, "Bs1Width", 100);

            fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
            fillerData.dStiffenerThickness = (double)Utils.getJointParameter(m_joint, "ThicknessStiffnerPlates", Utils.getDefaultPlateThickness());
            // Stiffener widths are read only for the selected stiffeners: values 1 and 3 enable
            // the first, values 2 and 3 the second. Any other value leaves the width at 0, and
            // that 0 is what the gusset buckling calculation receives.
            if (fillerData.nStiffener == 1 || fillerData.nStiffener == 3)
                fillerData.dStiffener1Width = (double)Utils.getJointParameter(m_joint, "Stiffener1Width", 0);
            else
                fillerData.dStiffener1Width = 0.0;
            if (fillerData.nStiffener == 2 || fillerData.nStiffener == 3)
                fillerData.dStiffener2Width = (double)Utils.getJointParameter(m_joint, "Stiffener2Width", 0);
            else
                fillerData.dStiffener2Width = 0.0;
            fillerData.nReinforcementPlate = (int)Utils.getJointParameter(m_joint, "ReinforcementPlate", 0);
            fillerData.dfRPlateThickness = (double)Utils.getJointParameter(m_joint, "RPlateThickness", 8);
            fillerData.dfRPlateLength = (double)Utils.getJointParameter(m_joint, "RPlateLength", 250);
            fillerData.dfRPlateWidth = (double)Utils.getJointParameter(m_joint, "RPlateWidth", 10);
            fillerData.dfRPlateWeldThickness = (double)Utils.getJointParameter(m_joint, "RPlateWeldThickness", 4);
            // The remaining groups are per member. Each array holds two entries, filled from
            // parameters whose names are built with Utils.Format from a base name and the index
            // plus one.
            fillerData.nConnectionAtMember = new int[2];
            fillerData.nConnectionAtMember[0] = (int)Utils.getJointParameter(m_joint, "ConnectionAtMember1", 0);
            fillerData.nConnectionAtMember[1] = (int)Utils.getJointParameter(m_joint, "ConnectionAtMember2", 0);
            // The members-connection bolts follow the same pattern: defaults for the connection
            // diameter first, then the stored parameters.
            Utils.getBoltProperties((int)eDefaultsNames.ConnectionDiameter, out fillerData.dBoltsDiameterMembersConnection, out fillerData.sBoltsStandardMembersConnection, out fillerData.sBoltsMaterialMembersConnection, out string sDiamResis);
            fillerData.dBoltsDiameterMembersConnection = (double)Utils.getJointParameter(m_joint, "BoltsDiameterMembersConnection", fillerData.dBoltsDiameterMembersConnection);
            fillerData.sBoltsStandardMembersConnection = (string)Utils.getJointParameter(m_joint, "BoltsStandardMembersConnection", fillerData.sBoltsStandardMembersConnection);
            fillerData.sBoltsSetMembersConnection = (string)Utils.getJointParameter(m_joint, "BoltsSetMembersConnection", fillerData.sBoltsSetMembersConnection);
            fillerData.sBoltsMaterialMembersConnection = (string)Utils.getJointParameter(m_joint, "BoltsMaterialMembersConnection", fillerData.sBoltsMaterialMembersConnection);
            fillerData.dEndPlateThickness = new double[2];
            fillerData.nEndPlateWidthLayout = new int[2];
            fillerData.dEndPlateWidth = new double[2];
            fillerData.dEndPlateWidthOffset1 = new double[2];
            fillerData.dEndPlateWidthOffset2 = new double[2];
            fillerData.nEndPlateHeightLayout = new int[2];
            fillerData.dEndPlateHeight = new double[2];
            fillerData.dEndPlateHeightOffset1 = new double[2];
            fillerData.dEndPlateHeightOffset2 = new double[2];
            for (int i = 0; i < 2; i++)
            {
                fillerData.dEndPlateThickness[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("ThicknessPWBM", i + 1), Utils.getDefaultPlateThickness());
                fillerData.nEndPlateWidthLayout[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("WidthLayoutPWBM%d", i + 1), 0);
                fillerData.dEndPlateWidth[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("WidthPWBM", i + 1), 0);
                fillerData.dEndPlateWidthOffset1[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("WidthOffset1PWBM", i + 1), 0);
                fillerData.dEndPlateWidthOffset2[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("WidthOffset2PWBM", i + 1), 0);
                fillerData.nEndPlateHeightLayout[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("HeightLayoutPWBM", i + 1), 0);
                fillerData.dEndPlateHeight[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("HeightPWBM", i + 1), 0);
                fillerData.dEndPlateHeightOffset1[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("HeightOffset1PWBM", i + 1), 0);
                fillerData.dEndPlateHeightOffset2[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("HeightOffset2PWBM", i + 1), 0);
            }
            fillerData.nClipAngleNumberOfAngles = new int[2];
            fillerData.sClipAngleSectionType = new string[2];
            fillerData.sClipAngleSectionSize = new string[2];
            fillerData.nClipAngleLongLegSide = new int[2];
            fillerData.nClipAngleSetOutAtMain = new int[2];
            fillerData.dClipAngleBackMark1 = new double[2];
            fillerData.dClipAngleClearanceToMain = new double[2];
            fillerData.nClipAngleSetOutAtGusset = new int[2];
            fillerData.dClipAngleBackMark2 = new double[2];
            fillerData.dClipAngleClearanceToGusset = new double[2];
            for (int i = 0; i < 2; i++)
            {
                // Clip-angle section type and size start from the default profile and are then
                // overridden by the stored parameters for that member.
                Utils.getDefaultProfile(eDefaultsCategory.OTHERS, eDefaultsNames.HyperSectionW, out fillerData.sClipAngleSectionType[i], out fillerData.sClipAngleSectionSize[i]);
                fillerData.nClipAngleNumberOfAngles[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("NumberOfAnglesC_BB_BW_WB_M", i + 1), 0);
                fillerData.sClipAngleSectionType[i] = (string)Utils.getJointParameter(m_joint, Utils.Format("SectionTypeC_BB_BW_WB_M", i + 1), fillerData.sClipAngleSectionType[i]);
                fillerData.sClipAngleSectionSize[i] = (string)Utils.getJointParameter(m_joint, Utils.Format("SectionSizeC_BB_BW_WB_M", i + 1), fillerData.sClipAngleSectionSize[i]);
                fillerData.nClipAngleLongLegSide[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("LongLegSideC_BB_BW_WB_M", i + 1), 0);
                fillerData.nClipAngleSetOutAtMain[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SetOutAtMainC_BB_BW_WB_M", i + 1), 1);
                fillerData.dClipAngleBackMark1[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("BackMark1C_BB_BW_WB_M", i + 1), 50);
                fillerData.dClipAngleClearanceToMain[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("ClipClearanceToMainC_BB_BW_WB_M", i + 1), 0);
                fillerData.nClipAngleSetOutAtGusset[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SetOutAtGussetC_BB_BW_WB_M", i + 1), 0);
                fillerData.dClipAngleBackMark2[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("BackMark2C_BB_BW_WB_M", i + 1), 50);
                fillerData.dClipAngleClearanceToGusset[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("ClipClearanceToGussetC_BB_BW_WB_M", i + 1), 0);
            }
            fillerData.nBoltLayoutPBM = new int[2];
            fillerData.nBoltsOnGaugeLinePBM = new int[2];
            fillerData.dGaugePBM = new double[2];
            fillerData.dEdgeDistance1PBM = new double[2];
            fillerData.dEdgeDistance2PBM = new double[2];
            fillerData.dOffset1PBM = new double[2];
            fillerData.nNumberOfBoltsPBM = new int[2];
            fillerData.dIntermediateDistancePBM = new double[2];
            fillerData.dEdgeDistance3PBM = new double[2];
            fillerData.dEdgeDistance4PBM = new double[2];
            fillerData.dOffset2PBM = new double[2];
            for (int i = 0; i < 2; i++)
            {
                fillerData.nBoltLayoutPBM[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("BoltLayoutPBM", i + 1), 0);
                fillerData.nBoltsOnGaugeLinePBM[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("BoltsOnGaugeLinePBM", i + 1), 1);
                fillerData.dGaugePBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("GaugePBM", i + 1), 0);
                fillerData.dEdgeDistance1PBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance1PBM", i + 1), 25);
                fillerData.dEdgeDistance2PBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance2PBM", i + 1), 25);
                fillerData.dOffset1PBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("Offset1PBM", i + 1), 0);
                fillerData.nNumberOfBoltsPBM[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("NumberOfBoltsPBM", i + 1), 2);
                fillerData.dIntermediateDistancePBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("IntermediateDistancePBM", i + 1), 50);
                fillerData.dEdgeDistance3PBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance3PBM", i + 1), 25);
                fillerData.dEdgeDistance4PBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance4PBM", i + 1), 25);
                fillerData.dOffset2PBM[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("Offset2PBM", i + 1), 0);
            }
            fillerData.nClipAnggleSetOut = new int[2];
            fillerData.dClipAngleSetOutDistance = new double[2];
            fillerData.nClipAngleNumberOfBolts = new int[2];
            fillerData.dClipAngleEdgeDistance1 = new double[2];
            fillerData.dClipAngleSpacing = new double[2];
            fillerData.dClipAngleEdgeDistance2 = new double[2];
            fillerData.nClipAngleBoltStagger = new int[2];
            fillerData.dClipAngleLength = new double[2];
            for (int i = 0; i < 2; i++)
            {
                fillerData.nClipAnggleSetOut[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SetOutC_BB_BW_WB_M", i + 1), 0);
                fillerData.dClipAngleSetOutDistance[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("SetOutDistanceC_BB_BW_WB_M", i + 1), 50);
                fillerData.nClipAngleNumberOfBolts[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("NumberOfBoltsC_BB_BW_WB_M", i + 1), 3);
                fillerData.dClipAngleEdgeDistance1[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance1C_BB_BW_WB_M", i + 1), Utils.getDefaultDouble(eDefaultsCategory.OTHERS, eDefaultsNames.Pattern_Wx));
                fillerData.dClipAngleSpacing[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("SpacingC_BB_BW_WB_M", i + 1), Utils.getDefaultDouble(eDefaultsCategory.OTHERS, eDefaultsNames.Pattern_Dx));
                fillerData.dClipAngleEdgeDistance2[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance2C_BB_BW_WB_M", i + 1), Utils.getDefaultDouble(eDefaultsCategory.OTHERS, eDefaultsNames.Pattern_Wx));
                fillerData.nClipAngleBoltStagger[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("BoltStaggerC_BB_BW_WB_M", i + 1), 0);
                fillerData.dClipAngleLength[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("ClipAngleLengthC_BB_BW_WB_M", i + 1), 0);
            }
            fillerData.nSlottedPartsMain = new int[2];
            fillerData.nSlotDirectionMain = new int[2];
            fillerData.dSlotOffsetMain = new double[2];
            fillerData.dSlotLengthMain = new double[2];
            fillerData.nSlottedPartsGusset = new int[2];
            fillerData.nSlotDirectionGusset = new int[2];
            fillerData.dSlotOffsetGusset = new double[2];
            fillerData.dSlotLengthGusset = new double[2];
            for (int i = 0; i < 2; i++)
            {
                fillerData.nSlottedPartsMain[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SlottedPartsMainC_M", i + 1), 0);
                fillerData.nSlotDirectionMain[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SlotDirectionMainC_M", i + 1), 0);
                fillerData.dSlotOffsetMain[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("SlotOffsetMainC_M", i + 1), 0);
                // Slot lengths default to twice the members-connection bolt diameter, so that
                // diameter must be read before this loop. Example: a diameter of 20 gives a
                // default slot length of 40.
                fillerData.dSlotLengthMain[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("SlotLengthMainC_M", i + 1), fillerData.dBoltsDiameterMembersConnection * 2);
                fillerData.nSlottedPartsGusset[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SlottedPartsGussetC_M", i + 1), 0);
                fillerData.nSlotDirectionGusset[i] = (int)Utils.getJointParameter(m_joint, Utils.Format("SlotDirectionGussetC_M", i + 1), 0);
                fillerData.dSlotOffsetGusset[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("SlotOffsetGussetC_M", i + 1), 0);
                fillerData.dSlotLengthGusset[i] = (double)Utils.getJointParameter(m_joint, Utils.Format("SlotLengthGussetC_M", i + 1), fillerData.dBoltsDiameterMembersConnection * 2);
            }
        }

        /// <summary>
        /// Derives the butt-strap width, edge distance and calculated slot length from the bolt
        /// layout, the sandwich layout and, for type 2, the diagonal's profile. It writes into
        /// fillerData by ref, so CheckJoint's instance carries the results into the bolt patterns
        /// and checks.
        /// </summary>
        private void readButStrapInfo(ref JointFillerData fillerData)
        {
            // bIsRotated decides which profile dimension gives the strap width for type 2.
            Utils.isMainBeamRotated(m_Diagonal, m_Column, out bool bIsRotated, true);

            IPoint3d bracingPoint = new Point3dClass();
            // bracing_point defines the 0 point of the cross section
            // This should be the "central" point (in terms of working lines) of the cross section.
            bracingPoint.setFrom(m_Diagonal.PhysicalCSMid.Origin);
            // The diagonal's mid-section origin is moved into profile coordinates so that profile
            // data can be queried at that point.
            bracingPoint.TransformBy(m_Diagonal.GetMatProf2WCS().Inverse);

            // For type 2, the width is the chosen outer dimension minus two plate thicknesses,
            // whether or not a strap is created. Example: a width of 200 with plates 10 thick
            // gives 180.
            if (fillerData.nButtStrapType == 2)
            {
                // TUBE
                fillerData.dButtStrapWidth = m_Diagonal.getProfType().getGeometricalDataAtPoint(
                    bIsRotated ? eProfCommonData.pcdProfileWebThickness : eProfCommonData.kWidth,
                    bracingPoint) - 2.0 *
                    m_Diagonal.getProfType().getGeometricalDataAtPoint(
                        eProfCommonData.kThicknessPlates,
                        bracingPoint);
            }

            // Everything below applies only when a strap is created.
            if (fillerData.nCreateButtStrap != 0)
            {
                if (fillerData.nButtStrapType == 2)
                {
                    // For type 2, the oblong bolt span is added to the width before halving.
                    // Example: width 180 and two oblong bolts at 60 give (180 + 60) / 2 = 120.
                    fillerData.dButtStrapEdgeDistance = (fillerData.dButtStrapWidth +
                        (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;
                }
                else
                {
                    // Width layout 0 takes the Bolt1 edge distance directly. Any other layout
                    // centres the bolt span within the stored width.
                    if (fillerData.nButtStrapWidthLayout == 0)
                        fillerData.dButtStrapEdgeDistance = fillerData.dBolt1EdgeDist;
                    else
                    {
                        // Example: width 160 and two oblong bolts at 60 give (160 - 60) / 2 = 50
                        // on each side.
                        fillerData.dButtStrapEdgeDistance = (fillerData.dButtStrapWidth -
                            (fillerData.nBolt1NoBoltsOblong - 1) *
                            fillerData.dBolt1IntermedDistOblong) / 2.0;
                    }
                }
                // The slot length starts as the stored value and is recomputed only for length
                // layout 0.
                fillerData.dButtStrapSlotLengthCalculated = fillerData.dButtStrapSlotLength;
                if (fillerData.nNoBoltsOnSandwichPlate != 0)
                {
                    if (fillerData.nButtStrapLengthLayout == 0)
                    {
                        // Example: total 300, cut-back 50 and gusset distance 25 give 300 - (50 -
                        // 25) = 275.
                        fillerData.dButtStrapSlotLengthCalculated = fillerData.dButtStrapTotalLength -
                             (fillerData.dButtStrapCutBackValue - fillerData.dSandwichDistGussetBut);
                    }
                }
                else
                {
                    if (fillerData.nButtStrapLengthLayout == 0)
                    {
                        // Both positions are measured from the gusset: the strap's far end and the
                        // last sandwich bolt row. Example: distance 25, total 300 and two rows at
                        // 60 give 325 and 85.
                        double dButtStrapRightEndCoordonate = fillerData.dSandwichDistGussetBut + fillerData.dButtStrapTotalLength;
                        double dSandwichRightEdgeCoordonate = fillerData.dSandwichDistGussetBut +
                            (fillerData.nBolt1NoBoltsAlong - 1) * fillerData.dSandwichIntermDist;
                        // Cut-back layout 1 also subtracts the sandwich edge distance. Continuing
                        // the example with edge 40 and cut-back 50, layout 1 gives 325 - (85 + 40)
                        // - 50 = 150 and any other layout gives 325 - 85 - 50 = 190.
                        if (fillerData.nButtStrapCutBackLayout == 1)
                            fillerData.dButtStrapSlotLengthCalculated = dButtStrapRightEndCoordonate - (dSandwichRightEdgeCoordonate +
                                fillerData.dSandwichEdgeDistBut) - fillerData.dButtStrapCutBackValue;
                        else
                            fillerData.dButtStrapSlotLengthCalculated = dButtStrapRightEndCoordonate - dSandwichRightEdgeCoordonate -
                                fillerData.dButtStrapCutBackValue;
                    }
                }
                // For straps other than type 2 with width layout 0, the width is rebuilt from the
                // bolts: two edge distances plus the oblong span. Example: edge 40 and two bolts
                // at 60 give 140.
                if (fillerData.nButtStrapType != 2 &&
                    fillerData.nButtStrapWidthLayout == 0)
                {
                    fillerData.dButtStrapWidth = 2 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) *
                        fillerData.dBolt1IntermedDistOblong;// bolt.dDistanceLayoutPattern
                }
            }
        }

        /// <summary>
        /// Reads the three inputs from fixed positions. The casts of the first and third entries to
        /// IBeam throw InvalidCastException if those entries are not beams.
        /// </summary>
        private void getInputObjects(out IBeam column, out IBeam diagonal, out IAstObject additionalObject)
        {
            column = (IBeam)m_joint.InputObjects[0];
            additionalObject = m_joint.InputObjects[1];
            diagonal = (IBeam)m_joint.InputObjects[2];
        }

        /// <summary>
        /// Builds the gusset-side pattern. Each distance array holds a leading edge distance, the
        /// gaps between successive bolts and a closing edge distance, so n bolts use n + 1 entries.
        /// The rows use the sandwich and gusset edges; the columns use the Bolt1 edge at both ends.
        /// </summary>
        private void getBoltPatternOnGusset(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // The last constructor argument is 3 with two sandwich plates and 2 otherwise. The
            // hole loop below fills exactly that many entries.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong,
                   fillerData.dBoltsDiameter, fillerData.nNoOfSandwichPlates == 2 ? 3 : 2);

            // Example: two rows, sandwich edge 40, spacing 60 and gusset edge 45 give rows of {40,
            // 60, 45}.
            BoltPattern.IntermedDistRows[0] = fillerData.dBolt1EdgeDistSandwich;
            for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dBolt1IntermedDistAlong;
            }
            BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = fillerData.dBolt1EdgeDistGusset;

            BoltPattern.IntermedDistCols[0] = fillerData.dBolt1EdgeDist;
            for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
            }
            BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = fillerData.dBolt1EdgeDist;

            // Every hole gets the bolt diameter plus the default tolerance in both directions,
            // with no offset. Example: a diameter of 20 and a tolerance of 2 give 22.
            double dHoleTolerance = Utils.getDefaultDouble(eDefaultsCategory.CONNECTION, eDefaultsNames.HoleTolerance);
            for (int i = 0; i < (fillerData.nNoOfSandwichPlates == 2 ? 3 : 2); i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }

        /// <summary>
        /// Same layout as the gusset pattern, but the rows use the sandwich edge and spacing
        /// values. There are 2 hole entries with two sandwich plates and 1 otherwise.
        /// </summary>
        private void getBoltPatternOnSandwich(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong,
                   fillerData.dBoltsDiameter, fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);

            BoltPattern.IntermedDistRows[0] = fillerData.dSandwichEdgeDistBut;
            for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dSandwichIntermDist;
            }
            BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = fillerData.dSandwichEdgeDistSandwich;
            BoltPattern.IntermedDistCols[0] = fillerData.dBolt1EdgeDist; ;
            for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
            }
            BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = fillerData.dBolt1EdgeDist;

            double dHoleTolerance = Utils.getDefaultDouble(eDefaultsCategory.CONNECTION, eDefaultsNames.HoleTolerance);
            for (int i = 0; i < (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1); i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }

        /// <summary>
        /// Builds the butt-strap pattern. The rows use the sandwich spacing, with no finite
        /// distance after the last row, and the columns centre the oblong bolts within the strap
        /// width.
        /// </summary>
        private void getBoltPatternOnButStrap(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong,
                   fillerData.dBoltsDiameter, fillerData.nNoOfSandwichPlates == 2 ? 3 : 2);

            BoltPattern.IntermedDistRows[0] = fillerData.dSandwichEdgeDistBut;
            for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dSandwichIntermDist;
            }
            // double.MaxValue leaves no finite edge distance beyond the last row.
            BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = double.MaxValue;

            // fillerData is a copy here, so this width only affects the column distances computed
            // below, not CheckJoint's value.
            if (fillerData.nButtStrapWidthLayout == 0)
            {
                fillerData.dButtStrapWidth = 2 * fillerData.dBolt1EdgeDist +
                    (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong;//  bolt.dDistanceLayoutPattern
            }
            // Both outer column distances are half of the width left over after the bolt span.
            // Example: width 140 and two oblong bolts at 60 give (140 - 60) / 2 = 40 on each side.
            BoltPattern.IntermedDistCols[0] = (fillerData.dButtStrapWidth -
                (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;
            for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
            }
            BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] =
                (fillerData.dButtStrapWidth - (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;

            double dHoleTolerance = Utils.getDefaultDouble(eDefaultsCategory.CONNECTION, eDefaultsNames.HoleTolerance);
            for (int i = 0; i < (fillerData.nNoOfSandwichPlates == 2 ? 3 : 2); i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }
        public enum ePlanePoz
        {
            kFace,
            kDown,
            kUp
        };
        /// <summary>
        /// Builds m_Planes[0] from the column and diagonal, then sets m_CSJoint at the gusset bolt
        /// group, offset from the face along the diagonal. It then defines m_Planes[1] and
        /// m_Planes[2] from the additional object and the gusset height. m_CSJoint is written
        /// before getAdditionalPlane is called, because that method reads it.
        /// </summary>
        private void computeCSAndPlanes(JointFillerData fillerData,
            RectangularBoltPattern BoltPatternOnGusset)
        {
            // m_Planes[0] is the column face plane computed for the diagonal. Its point and normal
            // anchor all of the geometry below.
            JointDesignUtils.Utils.getBeamFacePlane(m_Column, m_Diagonal, out m_Planes[0]); // computes plane in global system
            IVector3d diagonalAxis;
            Utils.getAxisDirWithRefPoint(m_Planes[0].PointOnPlane, m_Diagonal, out diagonalAxis);
            // projects plane parallel to the face of the column so it will intersect the profile
            IPlane projectionPlane = new planeClass();
            // The column's outer outline is taken at a plane through that face point, normal to
            // the column's X axis.
            projectionPlane.CreateFromPointAndNormal(m_Planes[0].PointOnPlane, m_Column.PhysicalCSMid.XAxis);
            IAugPolygonsArray outerPolys = m_Column.getOuterAugPolygonsAtPlane(eBodyContext.kBCtxtPhysicalDetailed,
                projectionPlane, projectionPlane.PointOnPlane, 0.000001);

            // With no outline, the polygon stays empty, no intersections are found and the column
            // limit stays 0.
            IAugPolygon3d beamPoly = new AugPolygon3dClass();
            if (outerPolys.Count > 0)
                beamPoly.setFrom(outerPolys[0]);

            IPlane projectPlane2 = new planeClass();
            projectPlane2.CreateFromPointAndNormal(m_Planes[0].PointOnPlane, beamPoly.Normal()); // Projection plane
            beamPoly.orthoProject(projectPlane2);
            ILine3d orthoLine = new Line3dClass();
            orthoLine.CreateFromVectorAndPoint(m_Planes[0].PointOnPlane, m_Planes[0].Normal);
            // A line through the face point along the face normal meets the outline. After the
            // points are sorted along the normal, the first hit gives dfColumnLimit as its
            // distance from the face point.
            IPoint3dArray beamIntersections = beamPoly.IntersectWithCurve(orthoLine);
            double dfColumnLimit = 0.0;
            if (beamIntersections.Count > 0)
            {
                Utils.SortPoints(ref beamIntersections, m_Planes[0].Normal);
                dfColumnLimit = beamIntersections[0].DistanceTo(m_Planes[0].PointOnPlane);
            }
            // dAngleToX is the angle between the face normal and the diagonal axis; dAngleToY is
            // its complement.
            double dAngleToX = m_Planes[0].Normal.GetAngle(diagonalAxis);
            double dAngleToY = Math.PI / 2 - dAngleToX;
            double dExtraSetDistance = 0.0;
            if (fillerData.nBolt1CutBackLayout == 0 /*User defined cut-back*/)
            {
                // The set-back is (cut-back + column limit) / sin(dAngleToY) plus half the pattern
                // height divided by tan(dAngleToY). Example: cut-back 25, limit 0, dAngleToY of 60
                // degrees and height 140 give 25 / 0.866 + 140 / (2 × 1.732), about 28.9 + 40.4 =
                // 69.3. Other layouts use the cut-back directly.
                dExtraSetDistance = (fillerData.dBolt1CutBack + dfColumnLimit) / Math.Sin(dAngleToY) + BoltPatternOnGusset.TotalVerticalLength / (2.0 * Math.Tan(dAngleToY));
            }
            else
            {
                dExtraSetDistance = fillerData.dBolt1CutBack;
            }
            IVector3d yAxis = new Vector3dClass();
            // The cross direction of the diagonal is its Z axis when it is rotated relative to the
            // column, and its Y axis otherwise.
            Utils.isMainBeamRotated(m_Diagonal, m_Column, out bool bIsRotated, false);
            if (bIsRotated)
            {
                yAxis = m_Diagonal.PhysicalCSMid.ZAxis;
            }
            else
            {
                yAxis = m_Diagonal.PhysicalCSMid.YAxis;
            }
            // The two ends of the pattern height at ptTemp are compared by their distance to the
            // face plane. yAxis is then set to point from the nearer end to the farther one, so
            // its sign does not depend on the profile's own axes.
            IPoint3d ptShort1, ptShort2, ptTemp;
            JointDesignUtils.Utils.movePoint(m_Planes[0].PointOnPlane, diagonalAxis, dExtraSetDistance, out ptTemp);
            JointDesignUtils.Utils.movePoint(ptTemp, yAxis, BoltPatternOnGusset.TotalVerticalLength / 2.0, out ptShort1);
            JointDesignUtils.Utils.movePoint(ptTemp, yAxis, -BoltPatternOnGusset.TotalVerticalLength / 2.0, out ptShort2);
            double d1 = 0.0, d2 = 0.0;
            d1 = m_Planes[0].get_DistanceTo(ptShort1);
            d2 = m_Planes[0].get_DistanceTo(ptShort2);
            if (d1 < d2)
                yAxis = ptShort2.Subtract(ptShort1);
            else
                yAxis = ptShort1.Subtract(ptShort2);
            // zAxis is Y × X, with X the diagonal axis. yPlaneAxis is the face normal × Z, and it
            // becomes the normal of planes 1 and 2.
            IVector3d zAxis = yAxis.CrossProduct(diagonalAxis);

            IVector3d yPlaneAxis = m_Planes[0].Normal.CrossProduct(zAxis);

            // The joint's coordinate system has its origin at ptTemp, the face point moved along
            // the diagonal by dExtraSetDistance.
            m_CSJoint.Origin = ptTemp;
            m_CSJoint.XAxis = diagonalAxis;
            m_CSJoint.YAxis = yAxis;
            m_CSJoint.ZAxis = zAxis;

            IPoint3d additionalPoint1, additionalPoint2;

            // additionalPoint2 starts half the pattern height along yAxis. getAdditionalPlane
            // moves it by ref relative to the additional object, and it is then projected onto the
            // face plane.
            JointDesignUtils.Utils.movePoint(ptTemp, yAxis, BoltPatternOnGusset.TotalVerticalLength / 2.0, out additionalPoint2);

            getAdditionalPlane(m_AdditionalObject, ref additionalPoint2, fillerData.dOffsetFromPlate, out m_Planes[1]);
            additionalPoint2.orthoProject(m_Planes[0]);

            // m_Planes[1] is rebuilt through the adjusted point, with yPlaneAxis as its normal, so
            // its orientation comes from the joint's coordinate system.
            m_Planes[1] = new planeClass();
            // The additional plane is parallel with the first one
            m_Planes[1].CreateFromPointAndNormal(additionalPoint2, yPlaneAxis);

            // The third one is parallel with the first one, separated by a gap equal with the height of the gusset
            JointDesignUtils.Utils.movePoint(additionalPoint2, yPlaneAxis, -fillerData.dGussetHeight, out additionalPoint1);
            m_Planes[2] = new planeClass();
            m_Planes[2].CreateFromPointAndNormal(additionalPoint1, yPlaneAxis);
        }
        /// <summary>
        /// Moves ptInput to a point on the additional object shifted by dOffsetFromPlate, and
        /// returns a plane there. Beams and plates are handled in separate branches. Points are
        /// projected along m_CSJoint.ZAxis onto workingPlane, which passes through the system's
        /// origin, so m_CSJoint must already be set.
        /// </summary>
        private void getAdditionalPlane(IAstObject additionalObject, ref IPoint3d ptInput,
            double dOffsetFromPlate, out IPlane additionalPlane)
        {
            additionalPlane = new planeClass();
            IPlane workingPlane = new planeClass();
            workingPlane.CreateFromPointAndNormal(m_CSJoint.Origin, m_CSJoint.ZAxis);
            if (additionalObject.IsKindOf(eClassType.kBeam))
            {
                // For a beam, its face plane toward the column and its axis, flattened into the
                // working plane, set up the geometry. normalAxis is the vector from the face point
                // to ptInput, projected along the beam axis onto a plane normal to that axis.
                JointDesignUtils.Utils.getBeamFacePlane(m_Column, (IBeam)additionalObject, out IPlane additionalBeamPlane);
                Utils.getAxisDirWithRefPoint(additionalBeamPlane.PointOnPlane, (IBeam)additionalObject, out IVector3d projAxis);
                projAxis.Project(workingPlane);
                IPoint3d phPoint = additionalBeamPlane.PointOnPlane;
                ptInput.orthoProject(additionalBeamPlane);
                ptInput.Project(workingPlane, m_CSJoint.ZAxis);
                phPoint.Project(workingPlane, m_CSJoint.ZAxis);
                IVector3d vmacAxis = ptInput.Subtract(phPoint);
                IPlane projectPlane = new planeClass();
                projectPlane.CreateFromPointAndNormal(phPoint, projAxis);
                IVector3d normalAxis = vmacAxis.ProjectByDir(projectPlane, projAxis);

                // The beam contour at the face point is sorted along normalAxis.
                // contour.Vertices[0] is projected into the working plane and moved by the offset
                // to give the new ptInput.
                IAugPolygon3d contour = JointDesignUtils.Utils.getBeamContourAtPoint((IBeam)additionalObject, additionalBeamPlane.PointOnPlane);
                IPoint3dArray points = contour.Vertices;
                JointDesignUtils.Utils.SortPoints(ref points, normalAxis);
                ptInput.setFrom(contour.Vertices[0]);
                ptInput.Project(workingPlane, m_CSJoint.ZAxis);
                JointDesignUtils.Utils.movePoint(ptInput, normalAxis, dOffsetFromPlate, out ptInput);
                // The moved point is projected back onto the beam face along the beam axis and
                // then into the working plane. The returned plane uses normalAxis as its normal.
                ptInput.Project(additionalBeamPlane, projAxis);
                ptInput.Project(workingPlane, m_CSJoint.ZAxis);
                additionalPlane.CreateFromPointAndNormal(ptInput, normalAxis);
            }
            else
            {
                ((IPlate)additionalObject).getUpperAndLowerPlane(out IPlane upperPlane, out IPlane lowerPlane);
                // For a plate, ptInput is projected onto its upper and lower faces along the plate
                // normal, flattened into the working plane, and the nearer projection is kept.
                IPoint3d upperPoint = new Point3dClass();
                IPoint3d lowerPoint = new Point3dClass();
                upperPoint.setFrom(ptInput);
                lowerPoint.setFrom(ptInput);
                IVector3d plateNormal = ((IPlate)additionalObject).getDefinitionPlaneCS().ZAxis;
                plateNormal.Project(workingPlane);
                upperPoint.Project(upperPlane, plateNormal);
                lowerPoint.Project(lowerPlane, plateNormal);

                JointDesignUtils.Utils.getClosestPointTo(ptInput, upperPoint, lowerPoint, out IPoint3d closestPoint);
                IVector3d offsetDirection = new Vector3dClass();
                // The offset direction is the normal of the face that was not chosen: the lower
                // face's normal when the upper projection is nearest, and the upper face's normal
                // otherwise.
                if (JointDesignUtils.Utils.pointsAreEqual(closestPoint, upperPoint, 0.0001))
                    offsetDirection.setFrom(lowerPlane.Normal);
                else
                    offsetDirection.setFrom(upperPlane.Normal);
                // The moved point is projected onto the column face plane along plateNormal × Z
                // and then into the working plane. The returned plane passes through closestPoint
                // with offsetDirection as its normal.
                IVector3d projectionDirection = plateNormal.CrossProduct(m_CSJoint.ZAxis);

                JointDesignUtils.Utils.movePoint(closestPoint, offsetDirection, dOffsetFromPlate, out ptInput);
                ptInput.Project(m_Planes[0], projectionDirection);
                ptInput.Project(workingPlane, m_CSJoint.ZAxis);

                additionalPlane.CreateFromPointAndNormal(closestPoint, offsetDirection);
            }
        }
        /// <summary>
        /// dL is the distance from the face point of m_Planes[0] to the plane through the
        /// coordinate-system origin normal to the diagonal axis. dH spreads the bolt group at ANGLE
        /// on both sides. Example: nv = 2, sv = 60, dL = 100, nh = 2 and sh = 60 give (60 + 50) ×
        /// tan 30° × 2 + 60, about 127 + 60 = 187.
        /// </summary>
        private void gussetBucklingLengths(JointFillerData fillerData,
            RectangularBoltPattern BoltPatternOnGusset,
            out double dL, out double dH)
        {
            // The level where the ends of the co-inciding side will be clamped
            // The other sides will be inclined by 30 degrees at an angle of 1/2dL with respect to the beam axis
            IPlane xPlane = new planeClass();
            xPlane.CreateFromPointAndNormal(m_CSJoint.Origin, m_CSJoint.XAxis);
            dL = xPlane.get_DistanceTo(m_Planes[0].PointOnPlane);

            dH = ((BoltPatternOnGusset.nv - 1) * BoltPatternOnGusset.sv + (dL / 2)) * Math.Tan(ANGLE) * 2.0
                + (BoltPatternOnGusset.nh - 1) * BoltPatternOnGusset.sh;
        }
        #endregion

        #region Checks

        /// <summary>
        /// Runs the bolt strength check for the gusset-to-sandwich bolts for one case. The
        /// thickness and Fu arrays are paired by index, with the gusset first. The check passes
        /// when Check returns 0, and any other result ORs in VERIFICATION_FAIL.
        /// </summary>
        private eJointStatus checkBoltsOnGussetAndSandwich(JointDesignReport Report, JointFillerData fillerData,
           RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus Flag = eJointStatus.kJointStatusOK;

            double[] dFu = new double[2], dDimensions = new double[2];

            Report.AddChapter(Prompts.Instance["JCheck_GussetSandwichPlateConnection"]);
            dDimensions[0] = fillerData.dThickness;
            // Two sandwich plates count as a single ply of double thickness. Example: plates 10
            // thick give 20.
            dDimensions[1] = fillerData.dSandwichThickness * (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);

            dFu[0] = m_GussetMaterial.Fu;
            dFu[1] = m_SandwichMaterial.Fu;

            BoltStrengthCheck cheq = new BoltStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern, dDimensions, dFu);
            cheq.NumberOfIdenticalConnObjs = 1;
            cheq.ThreadCondition = m_BoltThreadCondition;
            cheq.BoltStandard = fillerData.sBoltsStandard;
            cheq.BoltMaterial = fillerData.sBoltsMaterial;
            // Two sandwich plates give two shear planes and two friction planes; any other count
            // gives one of each.
            cheq.NumberOfShearPlanes = fillerData.nNoOfSandwichPlates == 2 ? 2 : 1;
            cheq.NumberOfFrictionPlanes = fillerData.nNoOfSandwichPlates == 2 ? 2 : 1;
            cheq.FrictionCoefficient = m_dFrictionCoefficient;
            cheq.BoltsOption = m_BoltsOption;
            cheq.StandardEN = m_StandardEN;
            cheq.Steel = m_Steel;
            cheq.SlipResistant = m_SlipResistant;
            cheq.BoltCheckingOnMain = true;

            Flag |= (cheq.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            // The extra tension verification runs only for preloaded bolts that are checked for
            // slip at the ultimate limit state.
            if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
            {
                Flag |= (cheq.TensionVerificationUltimateLimitState(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            return Flag;
        }

        /// <summary>
        /// Checks the gusset and sandwich plates for one case and returns a status built as an int.
        /// MBlockSect starts at 2 and becomes 3 (2 | 3) if either check returns a nonzero value;
        /// the int is then cast straight to eJointStatus.
        /// </summary>
        private eJointStatus checkGussetAndSandwichPlates(JointDesignReport Report,
            RectangularBoltPattern BoltPattern,
            JointFillerData fillerData, int nTorsorsIndex)
        {
            int MBlockSect = 2;

            double dDistBetweenMembers = 0.0, dH = 0.0;
            // dDistBetweenMembers receives gussetBucklingLengths' dL. dH is used only for the
            // gyration radius below.
            gussetBucklingLengths(fillerData, BoltPattern, out dDistBetweenMembers, out dH);

            GussetStrengthCheck gussetCheck = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnGusset, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern, m_GussetMaterial, fillerData.dThickness);
            gussetCheck.DistBtwMembers = dDistBetweenMembers;

            // check stiffened plate if it's figured out... Only for efforts applied from left side
            if (m_dfN[nTorsorsIndex] < -0.000001)
            {
                // Gyration radius and buckling area are set only for axial efforts below
                // -0.000001; otherwise the gusset check receives neither. The widths of stiffeners
                // that readFillerData did not enable are 0.
                gussetCheck.GyrationRadius = JointDesignUtils.Utils.getGyrationRadiusAndBucklingArea(dH, fillerData.dThickness, fillerData.dStiffener1Width,
                    fillerData.dStiffener2Width, fillerData.dStiffenerThickness, out double dBucklingArea);
                gussetCheck.BucklingArea = dBucklingArea;
            }
            MBlockSect |= (gussetCheck.Check(m_dfN[nTorsorsIndex]) == 0) ? 2 : 3;

            GussetStrengthCheck sandCheck = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnSandwich, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern, m_SandwichMaterial, fillerData.dSandwichThickness);
            // The sandwich check uses the lower yield strength of the gusset and sandwich
            // materials. It counts two identical plates when there are two sandwich plates, and
            // one otherwise.
            sandCheck.NominalYieldStrength = Math.Min(m_GussetMaterial.Fy, m_SandwichMaterial.Fy);
            sandCheck.NumberOfIdenticalConnObjs = fillerData.nNoOfSandwichPlates == 2 ? 2 : 1;

            MBlockSect |= (sandCheck.Check(m_dfN[nTorsorsIndex]) == 0) ? 2 : 3;
            return (eJointStatus)MBlockSect;
        }

        /// <summary>
        /// Checks the weld, the sandwich plate and the diagonal's net section where the sandwich
        /// plate is welded to the diagonal. It returns OK without output when there are three
        /// sandwich plates or when the sandwich bolt value is 0.
        /// </summary>
        private eJointStatus checkSandwichPlateAndBracing(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus Flag = eJointStatus.kJointStatusOK;

            if (fillerData.nNoOfSandwichPlates == 3 || fillerData.nNoBoltsOnSandwichPlate == 0)
                return Flag;

            Report.AddChapter(Prompts.Instance["JCheckSandwichPlateBracingConnection"]);
            Utils.isMainBeamRotated(m_Diagonal, m_Column, out bool bIsRotated, true);

            ProfileData brace = new ProfileData(m_Diagonal);

            // A rotated diagonal uses the profile's W as its height; otherwise H is used.
            double dProfileHeight = bIsRotated ? brace.W : brace.H;

            PlateData tie = new PlateData();
            // Based on Formula 6.10 (without the part for LIP flanges which does not apply on this situation (?!)):
            // if wee have oblong holes this should still be used instead with the 2 * dBolt1EdgeDist +  (nBolt1NoBoltsOblong - 1) * dBolt1IntermedDistOblong
            tie.W = fillerData.dButtStrapWidth = (2 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong);

            if (fillerData.nButtStrapLengthLayout == 0)
            {
                // Length layout 0 gives total length + gusset distance - cut-back, for example 300
                // + 25 - 50 = 275. Other layouts use the stored slot length.
                tie.L = fillerData.dButtStrapTotalLength + fillerData.dSandwichDistGussetBut - fillerData.dButtStrapCutBackValue;
            }
            else
            {
                tie.L = fillerData.dButtStrapSlotLength;
            }
            // In case after the cuts the sandwich has no weld
            if (fillerData.nButtStrapType == 1 && dProfileHeight > tie.W)
            {
                // Type 1 with a diagonal taller than the plate width gets a zero weld length. That
                // is reported as an incorrect design, and the case fails below.
                tie.L = 0.0;
            }
            tie.Thick = fillerData.dSandwichThickness;
            Material[] connectingMaterial = new Material[2];
            connectingMaterial[0] = m_DiagonalMaterial;
            connectingMaterial[1] = m_SandwichMaterial;

            // With a zero length no weld check runs, but the plate and bracing checks further down
            // still do.
            if (JointDesignUtils.Utils.Equals(tie.L, 0.0))
            {
                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                Report.AddParagraph(Prompts.Instance["JIncorrectJointDesign"], ParagraphStatus.PS_EMPHASIS1);
                Flag |= eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            else
            {
                // The weld length deducts twice the weld thickness, and the minimum length passed
                // on is twice the weld length. Example: L 275 with a weld of 5 gives 265 and 530.
                double dWeldLength = tie.L - 2.0 * fillerData.dWeldButDiag;
                double dWeldMinimumLength = 2 * dWeldLength;

                // The first WeldInfo argument is 1 for type 2 and 2 for the other types.
                WeldInfo weldSection = new WeldInfo(fillerData.nButtStrapType == 2 ? 1 : 2, fillerData.dWeldButDiag, dWeldMinimumLength, dWeldLength, dWeldLength, connectingMaterial);
                WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldSection);

                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                // The warning compares the weld with the sandwich thickness and the diagonal's web
                // thickness. The profile height replaces the web when tw or tf is zero.
                WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldButDiag, new double[] { fillerData.dSandwichThickness, JointDesignUtils.Utils.Equals(brace.tw, 0.0) || JointDesignUtils.Utils.Equals(brace.tf, 0.0) ? dProfileHeight : brace.tw });
                Flag |= weldCheck.CheckConditions();

                // A centred sandwich plate without a butt strap uses Formula 14 on |N|. Every
                // other configuration uses Formula 15 with the weld section modulus and an
                // eccentricity.
                if (fillerData.nCenterSandwichPlate == 1 && fillerData.nCreateButtStrap == 0)
                {
                    Flag |= weldCheck.CheckWeldFormula14(Math.Abs(m_dfN[nTorsorsIndex]));
                }
                else
                {
                    IVector3d lgAxis = new Vector3dClass(), vlAxis = new Vector3dClass();
                    lgAxis.Create(1, 0, 0);
                    vlAxis.Create(0, 1, 0);
                    double dCorBracingHeight = dProfileHeight;
                    // For type 2, the height used for the section modulus loses two flange
                    // thicknesses.
                    if (fillerData.nButtStrapType == 2)
                    {
                        dCorBracingHeight = dProfileHeight - 2 * brace.tf;
                    }
                    double dIyw = WeldInfo.GetWeldingAssemblySectionModulus(lgAxis, vlAxis, weldSection.MinimumLength,
                        dCorBracingHeight, weldSection.Thickness, true, eLoadDirection.kParallelWithWeb);
                    if (fillerData.nButtStrapType == 2)
                    {
                        // EccentricityOffset is set on weldSection just before each Formula 15
                        // call.
                        weldSection.EccentricityOffset = fillerData.dThickness / 2.0;
                        Report.AddSection(GenericString.Format(Prompts.Instance["JCheck_WeldVer_Assembly"], 1, 2));
                        Report.AddParagraph(Prompts.Instance["JCheck_WeldVer_EccentricConn"], ParagraphStatus.NormalStandard);
                        Flag |= weldCheck.CheckWeldFormula15(Math.Abs(m_dfN[nTorsorsIndex]), dIyw);
                    }
                    else
                    {
                        // Other types check two assemblies with increasing eccentricity. Example:
                        // gap 2, gusset 10 and sandwich 8 give 2 + 5 = 7 and then 7 + 4 = 11.
                        weldSection.EccentricityOffset = fillerData.dSandwichGap + fillerData.dThickness / 2.0;
                        Report.AddSection(GenericString.Format(Prompts.Instance["JCheck_WeldVer_Assembly"], 1, 2));
                        Report.AddParagraph(Prompts.Instance["JCheck_WeldVer_EccentricConn"], ParagraphStatus.NormalStandard);
                        Flag |= weldCheck.CheckWeldFormula15(Math.Abs(m_dfN[nTorsorsIndex]), dIyw);

                        weldSection.EccentricityOffset = fillerData.dSandwichGap + fillerData.dThickness / 2.0 + tie.Thick / 2.0;
                        Report.AddSection(GenericString.Format(Prompts.Instance["JCheck_WeldVer_Assembly"], 3, 4));
                        Report.AddParagraph(Prompts.Instance["JCheck_WeldVer_EccentricConn"], ParagraphStatus.NormalStandard);
                        Flag |= weldCheck.CheckWeldFormula15(Math.Abs(m_dfN[nTorsorsIndex]), dIyw);
                    }
                }
            }
            // Checks the sandwich plate without a bolt pattern. The tie length is used as the weld
            // length and half the width difference as each edge distance. Example: width 140 and
            // height 100 give 20.
            GussetStrengthCheck sandCheck = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnSandwich, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, null, m_SandwichMaterial, tie.Thick);
            sandCheck.NominalYieldStrength = Math.Min(m_GussetMaterial.Fy, m_SandwichMaterial.Fy);
            sandCheck.BracingHeightAtGusset = dProfileHeight;
            sandCheck.WeldLength = tie.L;
            sandCheck.TopEdgeDistances = Math.Abs((tie.W - dProfileHeight) / 2.0);
            sandCheck.BottomEdgeDistances = Math.Abs((tie.W - dProfileHeight) / 2.0);
            // Type 2 subtracts two flange thicknesses from the bracing height and sets both edge
            // distances to zero.
            if (fillerData.nButtStrapType == 2)
            {
                sandCheck.BracingHeightAtGusset = dProfileHeight - 2.0 * brace.tf;
                sandCheck.TopEdgeDistances = 0;
                sandCheck.BottomEdgeDistances = 0;
            }
            Flag |= (sandCheck.Check(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            double dReinforcementArea = 0.0;
            double dNosArea = 0.0;

            // Reinforcement depends on the plate option and the sign of N. For N at or above zero,
            // the area is length × thickness, doubled for option 3, and it is added to the net
            // area. For negative N the width replaces the length and the net area stays 0.
            // Example: option 3, length 250 and thickness 8 give 4000.
            if (fillerData.nReinforcementPlate != 0)
            {
                if (m_dfN[nTorsorsIndex] > 0.0 || JointDesignUtils.Utils.Equals(m_dfN[nTorsorsIndex], 0.0))
                {
                    dReinforcementArea = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * (fillerData.dfRPlateLength) * (fillerData.dfRPlateThickness);

                    // The main plate thickness counts the tie thickness twice when the sandwich
                    // bolt value is 2, and adds the strap thickness when a strap is created.
                    double dMainPlateThickness = (fillerData.nNoBoltsOnSandwichPlate == 2 ? 2 : 1) * tie.Thick +
                    (fillerData.nCreateButtStrap == 1 ? 1 : 0) * fillerData.dButtStrapThick;

                    if (fillerData.nReinforcementPlate != 0)
                    {
                        if (fillerData.nButtStrapType == 0 || fillerData.nButtStrapType == 2)
                        {
                            // Types 0 and 2 deduct twice the main thickness times tf; type 1
                            // deducts nothing.
                            dNosArea = brace.SectionalArea - 2.0 * dMainPlateThickness * brace.tf + dReinforcementArea;
                        }
                        else if (fillerData.nReinforcementPlate != 0 && fillerData.nButtStrapType == 1)
                        {
                            dNosArea = brace.SectionalArea + dReinforcementArea;
                        }
                    }
                }
                else
                {
                    dReinforcementArea = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * (fillerData.dfRPlateWidth) * (fillerData.dfRPlateThickness);
                }
            }
            else
            {
                double dMainPlateThickness = (fillerData.nNoBoltsOnSandwichPlate == 2 ? 2 : 1) * tie.Thick +
                   (fillerData.nCreateButtStrap == 1 ? 1 : 0) * fillerData.dButtStrapThick;
                // Without reinforcement the net area always deducts. Example: area 3000, main
                // thickness 8 and tf 5 give 3000 - 2 × 8 × 5 = 2920.
                dNosArea = brace.SectionalArea - 2.0 * dMainPlateThickness * brace.tf;
            }

            BracingStrengthCheck sandBracingCheck = new BracingStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, null, brace, m_DiagonalMaterial);
            // The bracing check receives both areas and the case's axial effort.
            sandBracingCheck.AdditionalArea = dReinforcementArea;
            sandBracingCheck.BracingNetTensionedArea = dNosArea;

            Flag |= (sandBracingCheck.Check(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            return Flag;
        }

        /// <summary>
        /// Follows the same sequence for a butt strap welded to the diagonal. It runs when the
        /// sandwich bolt value is 0, or when it is 1 and a strap is created. Any other combination,
        /// such as 1 without a strap, returns OK without output.
        /// </summary>
        private eJointStatus checkButStrapPlateAndBracing(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus Flag = eJointStatus.kJointStatusOK;
            if (fillerData.nNoBoltsOnSandwichPlate != 0 && (fillerData.nNoBoltsOnSandwichPlate != 1 || fillerData.nCreateButtStrap != 1))
                return Flag;

            Report.AddChapter(Prompts.Instance["JCheckTabPlateBracingConnection"]);
            Utils.isMainBeamRotated(m_Diagonal, m_Column, out bool bIsRotated, true);
            ProfileData brace = new ProfileData(m_Diagonal);

            double dProfileHeight = 0.0;

            dProfileHeight = bIsRotated ? brace.W : brace.H;

            PlateData tie = new PlateData();

            // Based on Formula 6.12 (without the part for LIP flanges which does not apply on this situation (?!))
            // if we have oblong holes this should still be used instead with the 2 * dBolt1EdgeDist +  (nBolt1NoBoltsOblong - 1) * dBolt1IntermedDistOblong
            if (fillerData.nButtStrapWidthLayout == 0)
            {
                // Width layout 0 rebuilds the width from the bolts, while other layouts keep the
                // stored width. In both cases only this copy of fillerData changes.
                tie.W = fillerData.dButtStrapWidth = (2 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong);
            }
            else
            {
                tie.W = fillerData.dButtStrapWidth;
            }

            if (fillerData.nButtStrapLengthLayout == 0)
            {
                // The length is computed as in the sandwich check, for example 300 + 25 - 50 = 275
                // for layout 0.
                tie.L = fillerData.dButtStrapTotalLength + fillerData.dSandwichDistGussetBut - fillerData.dButtStrapCutBackValue;
            }
            else
            {
                tie.L = fillerData.dButtStrapSlotLength;
            }
            // In case after the cuts the butstrap has no weld
            if (fillerData.nButtStrapType == 1 && dProfileHeight > tie.W)
            {
                tie.L = 0.0;
            }
            // The strap's thickness and material take the place of the sandwich values used in the
            // sandwich check.
            tie.Thick = fillerData.dButtStrapThick;
            Material[] connectingMaterial = new Material[2];
            connectingMaterial[0] = m_DiagonalMaterial;
            connectingMaterial[1] = m_ButtStrapMaterial;

            if (JointDesignUtils.Utils.Equals(tie.L, 0.0))
            {
                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                Report.AddParagraph(Prompts.Instance["JIncorrectJointDesign"], ParagraphStatus.PS_EMPHASIS1);
                Flag |= eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            else
            {
                double dWeldLength = tie.L - 2.0 * fillerData.dWeldButDiag;
                double dWeldMinimumLength = 2 * dWeldLength;

                WeldInfo weldSection = new WeldInfo(fillerData.nButtStrapType == 2 ? 1 : 2, fillerData.dWeldButDiag, dWeldMinimumLength, dWeldLength, dWeldLength, connectingMaterial);
                WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldSection);

                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldButDiag, new double[] { fillerData.dButtStrapThick, JointDesignUtils.Utils.Equals(brace.tw, 0.0) || JointDesignUtils.Utils.Equals(brace.tf, 0.0) ? dProfileHeight : brace.tw });
                Flag |= weldCheck.CheckConditions();
                // Only Formula 14 on |N| is used here, with no Formula 15 step.
                Flag |= weldCheck.CheckWeldFormula14(Math.Abs(m_dfN[nTorsorsIndex]));
            }
            GussetStrengthCheck tensionCheck = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnTabPlate, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, null, m_ButtStrapMaterial, tie.Thick);
            // The strap tension check uses the strap's yield strength alone. Type 2 subtracts two
            // flanges and zeroes the edge distances, type 0 uses the full height, and type 1 sets
            // no bracing height.
            tensionCheck.NominalYieldStrength = m_ButtStrapMaterial.Fy;
            tensionCheck.WeldLength = tie.L;
            tensionCheck.TopEdgeDistances = Math.Abs((tie.W - dProfileHeight) / 2.0);
            tensionCheck.BottomEdgeDistances = Math.Abs((tie.W - dProfileHeight) / 2.0);
            if (fillerData.nButtStrapType == 2)
            {
                tensionCheck.BracingHeightAtGusset = dProfileHeight - 2.0 * brace.tf;
                tensionCheck.TopEdgeDistances = 0;
                tensionCheck.BottomEdgeDistances = 0;
            }
            else if (fillerData.nButtStrapType == 0)
            {
                tensionCheck.BracingHeightAtGusset = dProfileHeight;
            }
            Flag |= (tensionCheck.Check(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            double dReinforcementArea = 0.0;
            double dNosArea = 0.0;

            // Uses the same reinforcement rules as the sandwich check, but the net area deducts
            // twice the strap thickness times tf. Example: area 3000, strap 10 and tf 5 give 2900.
            if (fillerData.nReinforcementPlate != 0)
            {
                if (m_dfN[nTorsorsIndex] > 0.0 || JointDesignUtils.Utils.Equals(m_dfN[nTorsorsIndex], 0.0))
                {
                    dReinforcementArea = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * (fillerData.dfRPlateLength) * (fillerData.dfRPlateThickness);

                    if (fillerData.nReinforcementPlate != 0)
                    {
                        if (fillerData.nButtStrapType == 0 /*Face*/ || fillerData.nButtStrapType == 2 /*Slot*/)
                        {
                            dNosArea = brace.SectionalArea - 2.0 * tie.Thick * brace.tf + dReinforcementArea;
                        }
                        else if (fillerData.nReinforcementPlate != 0 && fillerData.nButtStrapType == 1 /*2Plates*/)
                        {
                            dNosArea = brace.SectionalArea + dReinforcementArea;
                        }
                    }
                }
                else
                {
                    dReinforcementArea = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * (fillerData.dfRPlateWidth) * (fillerData.dfRPlateThickness);
                }
            }
            else
            {
                dNosArea = brace.SectionalArea - 2.0 * tie.Thick * brace.tf;
            }

            BracingStrengthCheck sandBracingCheck = new BracingStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, null, brace, m_DiagonalMaterial);
            sandBracingCheck.AdditionalArea = dReinforcementArea;
            sandBracingCheck.BracingNetTensionedArea = dNosArea;

            Flag |= (sandBracingCheck.Check(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            return Flag;
        }

        /// <summary>
        /// Checks the bolts between the sandwich plies and the butt strap using the butt-strap
        /// pattern, with thickness and Fu paired by index and the sandwich first. Unlike the two
        /// welded checks it has no early return, so it adds its chapter for every case.
        /// </summary>
        private eJointStatus checkBoltsOnButStrapAndSandwich(JointDesignReport Report, JointFillerData fillerData,
            RectangularBoltPattern BoltPatternOnSandwich, RectangularBoltPattern BoltPatternOnButStrap, int nTorsorsIndex)
        {
            eJointStatus Flag = eJointStatus.kJointStatusOK;

            double[] dFu = new double[2], dDimensions = new double[2];

            Report.AddChapter(Prompts.Instance["JCheck_TabPlateSandwichPlateConnection"]);
            dDimensions[0] = fillerData.dSandwichThickness * (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
            dDimensions[1] = fillerData.dButtStrapThick;

            dFu[0] = m_SandwichMaterial.Fu;
            dFu[1] = m_ButtStrapMaterial.Fu;

            BoltStrengthCheck cheq = new BoltStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPatternOnButStrap, dDimensions, dFu);
            // The first entry's right horizontal offset is set to double.MaxValue, so no finite
            // right offset is given.
            cheq.BoltHorizontalRightOffset[0] = double.MaxValue;
            cheq.NumberOfIdenticalConnObjs = 1;
            cheq.ThreadCondition = m_BoltThreadCondition;
            cheq.BoltStandard = fillerData.sBoltsStandard;
            cheq.BoltMaterial = fillerData.sBoltsMaterial;
            cheq.NumberOfShearPlanes = fillerData.nNoOfSandwichPlates == 2 ? 2 : 1;
            cheq.NumberOfFrictionPlanes = fillerData.nNoOfSandwichPlates == 2 ? 2 : 1;
            cheq.FrictionCoefficient = m_dFrictionCoefficient;
            cheq.BoltsOption = m_BoltsOption;
            cheq.StandardEN = m_StandardEN;
            cheq.Steel = m_Steel;
            cheq.SlipResistant = m_SlipResistant;
            cheq.BoltCheckingOnMain = true;

            Flag |= (cheq.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            // As in the gusset bolt check, the ultimate-limit-state tension verification applies
            // only to preloaded bolts with ULS slip resistance.
            if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
            {
                Flag |= (cheq.TensionVerificationUltimateLimitState(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            return Flag;
        }
        #endregion

        /// <summary>
        /// Value type holding one check's joint parameters. CheckJoint fills an instance by ref,
        /// while other helpers receive copies, so their writes to scalar fields stay local and
        /// writes into the arrays would be shared. The arrays are null until readFillerData
        /// allocates them with two entries each.
        /// </summary>
        private struct JointFillerData
        {
            // member variables required in jointdesign checking matrix
            public int nShapeAtColumn;
            public int nShapeAtPlate;
            public int nDistanceLayout;
            public int nAligned2BasePlate;
            public double dOffset;
            /// <summary>
            /// Gusset thickness: the first ply in the gusset bolt check, the gusset check thickness
            /// and part of the weld eccentricity offsets.
            /// </summary>
            public double dThickness;
            public double dProjection1;
            public double dProjection2;
            public double dUpperWidth;
            /// <summary>
            /// Distance between m_Planes[1] and m_Planes[2].
            /// </summary>
            public double dGussetHeight;
            public double dLowerWidth;
            /// <summary>
            /// Offset passed to getAdditionalPlane.
            /// </summary>
            public double dOffsetFromPlate;
            public double dProjection;
            /// <summary>
            /// 0 makes computeCSAndPlanes derive the set-back from the cut-back, the column limit
            /// and the angle; any other value uses the cut-back directly.
            /// </summary>
            public int nBolt1CutBackLayout;
            public double dBolt1CutBack;
            public double dBolt1EdgeDistSandwich;
            /// <summary>
            /// Bolt count in the row direction; the patterns use this count + 1 row distances.
            /// </summary>
            public int nBolt1NoBoltsAlong;
            public double dBolt1IntermedDistAlong;
            public double dBolt1EdgeDistGusset;
            public double dBolt1EdgeDist;
            /// <summary>
            /// Bolt count in the other direction; it enters the width, edge and column formulas as
            /// (n - 1) × spacing.
            /// </summary>
            public int nBolt1NoBoltsOblong;
            public double dBolt1IntermedDistOblong;

            /// <summary>
            /// 0 skips the sandwich-to-bracing check and enables the strap check; 1 runs the strap
            /// check only when a strap is created; 2 doubles the tie thickness in that check's
            /// net-area deduction.
            /// </summary>
            public int nNoBoltsOnSandwichPlate;

            public int nCenterSandwichPlate;

            /// <summary>
            /// 2 doubles the ply thickness, shear planes and friction planes and sets the hole
            /// counts; 3 skips the sandwich-to-bracing check.
            /// </summary>
            public int nNoOfSandwichPlates;
            public double dSandwichThickness;
            public double dSandwichDistGussetBut;
            public double dSandwichEdgeDistBut;
            public double dSandwichIntermDist;
            public double dSandwichEdgeDistSandwich;
            public double dSandwichLength;
            public double dSandwichGap;

            public int nCreateButtStrap;
            /// <summary>
            /// Branch key. 2 takes the width from the diagonal profile and uses flange-reduced
            /// heights; 1 zeroes the weld when the profile is taller than the width; 0 and 2 deduct
            /// flange area in the net sections.
            /// </summary>
            public int nButtStrapType;
            public double dButtStrapThick;
            public double dButtStrapGap;
            public int nButtStrapCutBackLayout;
            public double dButtStrapCutBackValue;

            public int nButtStrapLengthLayout;
            public double dButtStrapSlotLength;
            public double dButtStrapTotalLength;
            // When oblong holes are used sometimes the values need to be calculated
            public int nButtStrapWidthLayout;
            /// <summary>
            /// Overwritten by readButStrapInfo depending on type and layout; the checks set only
            /// their own copies.
            /// </summary>
            public double dButtStrapWidth;

            public double dButtStrapEdgeDistance;
            /// <summary>
            /// Set only by readButStrapInfo, and only when a strap is created.
            /// </summary>
            public double dButtStrapSlotLengthCalculated;

            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            public double dWeldColumnGusset;
            public double dWeldBaseGusset;
            /// <summary>
            /// Weld thickness between the strap or sandwich plate and the diagonal. It is
            /// subtracted twice from the weld length and becomes the weld section thickness.
            /// </summary>
            public double dWeldButDiag;

            /// <summary>
            /// 1 or 3 enables stiffener 1; 2 or 3 enables stiffener 2.
            /// </summary>
            public int nStiffener;
            public double dStiffenerThickness;
            public double dStiffener1Width;
            public double dStiffener2Width;

            /// <summary>
            /// A nonzero value enables reinforcement, and 3 doubles its area.
            /// </summary>
            public int nReinforcementPlate;
            public double dfRPlateThickness;
            public double dfRPlateLength;
            public double dfRPlateWidth;
            public double dfRPlateWeldThickness;

            /*Members Connection*/
            public int[] nConnectionAtMember;

            public double dBoltsDiameterMembersConnection;
            public string sBoltsStandardMembersConnection;
            public string sBoltsMaterialMembersConnection;
            public string sBoltsSetMembersConnection;

            public double[] dEndPlateThickness;
            public int[] nEndPlateWidthLayout;
            public double[] dEndPlateWidth;
            public double[] dEndPlateWidthOffset1;
            public double[] dEndPlateWidthOffset2;
            public int[] nEndPlateHeightLayout;
            public double[] dEndPlateHeight;
            public double[] dEndPlateHeightOffset1;
            public double[] dEndPlateHeightOffset2;

            /*Clip angle*/
            public int[] nClipAngleNumberOfAngles;
            public string[] sClipAngleSectionType;
            public string[] sClipAngleSectionSize;
            public int[] nClipAngleLongLegSide;
            public int[] nClipAngleSetOutAtMain;
            public double[] dClipAngleBackMark1;
            public double[] dClipAngleClearanceToMain;
            public int[] nClipAngleSetOutAtGusset;
            public double[] dClipAngleBackMark2;
            public double[] dClipAngleClearanceToGusset;

            /*Plate bolt member*/
            public int[] nBoltLayoutPBM;
            public int[] nBoltsOnGaugeLinePBM;
            public double[] dGaugePBM;
            public double[] dEdgeDistance1PBM;
            public double[] dEdgeDistance2PBM;
            public double[] dOffset1PBM;
            public int[] nNumberOfBoltsPBM;
            public double[] dIntermediateDistancePBM;
            public double[] dEdgeDistance3PBM;
            public double[] dEdgeDistance4PBM;
            public double[] dOffset2PBM;

            /*Clip angle on members*/
            public int[] nClipAnggleSetOut;
            public double[] dClipAngleSetOutDistance;
            public int[] nClipAngleNumberOfBolts;
            public double[] dClipAngleEdgeDistance1;
            public double[] dClipAngleSpacing;
            public double[] dClipAngleEdgeDistance2;
            public int[] nClipAngleBoltStagger;
            public double[] dClipAngleLength;
            public int[] nSlottedPartsMain;
            public int[] nSlotDirectionMain;
            public double[] dSlotOffsetMain;
            public double[] dSlotLengthMain;

            public int[] nSlottedPartsGusset;
            public int[] nSlotDirectionGusset;
            public double[] dSlotOffsetGusset;
            public double[] dSlotLengthGusset;
        }
    }
}
