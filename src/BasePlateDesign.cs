/*
 * Checks a column base plate with anchor bolts for one host joint and writes a conclusion text
 * file plus a detailed RTF or HTML report. CheckJoint drives each run. setDefaultValues reads the
 * stored settings, the N, V and M efforts for each load case and the materials, and builds the
 * joint coordinate system; readFillerData copies the geometric parameters into a JointFillerData
 * value; getBoltPatternOnBeam, getPlateOffsets and ModifyBoltPattern turn that value into a bolt
 * grid and four plate projections. For each load case the bolt, base plate, weld, column and
 * rotational stiffness checks run in a fixed order, because later checks read results that earlier
 * ones leave in fields. checkBolts_BasePlateCut reverses the shared bolt row array for negative
 * moments and checkRotationalStiffness reverses it back. The remaining public members answer the
 * host's module queries and create or dispose the property sheet pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Runtime.InteropServices;
using System.Linq;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCROOTSCOMLib;
using JointDesignUtils;
using AstDocReport;

using IVector3d = AstSTEELAUTOMATIONLib.IVector3d;
using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using IPlane = AstSTEELAUTOMATIONLib.IPlane;
using ICS3d = AstSTEELAUTOMATIONLib.ICS3d;

namespace EC3JointDesign
{
    /// <summary>
    /// Exposed to COM under a fixed class GUID so the host can create it, and implements the host's
    /// INodeStressAppModule contract, whose callbacks are the public methods below. Most run state
    /// lives in fields that CheckJoint and its helpers refill, so one instance can check the same
    /// joint repeatedly.
    /// </summary>
    [Guid("329F5EE2-0C4E-4048-ABAC-BBCF174C4098")]
    [ComVisible(true)]


    public class BasePlateDesign : INodeStressAppModule
    {

        /// <summary>
        /// A value snapshot of the joint's geometric parameters. readFillerData fills it once per
        /// CheckJoint, and it is passed by value into every check, so a check that changed a field
        /// would only change its own copy. Counts and switches are ints, except
        /// nCreateLevelingPlate and the shim counts, which are doubles; that is why they are
        /// compared with 1.0 and multiplied directly by thicknesses.
        /// </summary>
        struct JointFillerData
        {
            public double	dBaseThickness;
            /// <summary>
            /// Base normal mode, as computeBasePlaneAndNormals interprets the same parameter: 0
            /// follows the beam axis, 1 uses the NormX/NormY/NormZ vector, and 2 projects the beam
            /// axis onto a plane whose normal is that vector. That method reads the parameter
            /// itself, so this copy is only carried along.
            /// </summary>
            public int		nDirection;
            /// <summary>
            /// Layout switch used by getPlateOffsets and getBoltPatternOnBeam. 0 takes
            /// dBaseProj1..4 as projections beyond the section faces. 1 centres a dBaseLength by
            /// dBaseWidth plate and shifts it by the two parallel offsets. 2 measures the
            /// projections from the section axes. 3 measures them from the outer bolt lines.
            /// computeCS applies the Rotation parameter only when this value is non-zero.
            /// </summary>
            public int		nBaseLayout;
            public int		nBaseProjEqual;
            /// <summary>
            /// dBaseProj1 to dBaseProj4 feed the top, bottom, left and right sides in that order.
            /// Top and bottom pair with section height H; left and right pair with width W.
            /// </summary>
            public double	dBaseProj1;
            public double	dBaseProj2;
            public double	dBaseProj3;
            public double	dBaseProj4;
            public double	dBaseLength;
            public double	dBaseWidth;
            /// <summary>
            /// Shifts the plate without resizing it. Layouts 1 and 2 add the web offset to the top
            /// projection and subtract it from the bottom, and they treat the flange offset the
            /// same way between left and right.
            /// </summary>
            public double	dOffsetParallelWeb;
            public double	dOffsetParallelFlange;
            public double	dAnchorDiameter;
            public string	strAnchorType;
            public string	strAnchorGrade;
            public string	strAnchorAssembly;
            /// <summary>
            /// When 1, dToleranceValue is added to the anchor diameter to size the holes; any other
            /// value uses the global HoleTolerance default.
            /// </summary>
            public int		nHoleToleranceDefinition;
            public double	dToleranceValue;
            public int		nCreateWasherPlate;
            public double	dWasherThickness;
            //joint_anchor parameters
            public int		nColumnNumber;
            public double	dColumnInterDist;
            public double	dColumnOffset;
            /// <summary>
            /// Placement of the second column group. 0 means none; 1 means one group after the main
            /// columns (right); 2 means one group before them (left); 3 means a group on both
            /// sides. Each group has nColumn2Number columns spaced dColumn2InterDist, set
            /// dColumn2Dist from the main group.
            /// </summary>
            public int		nColumnGroup2;
            public int		nColumn2Number;
            public double	dColumn2Dist;
            public double	dColumn2InterDist;
            /// <summary>
            /// When 1 and the main grid has more than two rows and more than two columns,
            /// GetBoltsIndex keeps only the outer ring of the main grid, and the base plate moment
            /// check evaluates rows individually.
            /// </summary>
            public int      nRemoveCenterBolts;
            public int		nRowNumber;
            public double	dRowInterDist;
            public double	dRowOffset;
            /// <summary>
            /// Row counterpart of nColumnGroup2: 1 places a group before the main rows (top), 2
            /// after them (bottom), 3 on both sides. getPlateOffsets adds the group span to the top
            /// projection for 1 and 3 and to the bottom for 2 and 3.
            /// </summary>
            public int		nRowGroup2;
            public int		nRow2Number;
            public double	dRow2Dist;
            public double	dRow2InterDist;
            public double	dWeldWebValue;
            /// <summary>
            /// Selects the flange weld model in checkWelds. 0 uses the smaller of the two flange
            /// throats over the beam's flange effective length. 1 uses the web throat over lengths
            /// computed from the plate projections.
            /// </summary>
            public int		nAllAround;
            public double	dWeldFlangeTopValue;
            public double	dWeldFlangeBottomValue;
            //joint_stiffeners parameters
            public double	nCreateLevelingPlate;
            public double	dLevelingThickness;
            /// <summary>
            /// The shim counts are doubles so they can be multiplied directly by the matching
            /// dShimThick values when the packing thickness is summed.
            /// </summary>
            public double	nShimNumber1;
            public double	dShimThick1;
            public double	nShimNumber2;
            public double	dShimThick2;
            public double	nShimNumber3;
            public double	dShimThick3;
            public double	nShimNumber4;
            public double	dShimThick4;
            public int		nCreateWebStiffener;
            /// <summary>
            /// A value of 1 makes checkColumn count web stiffeners twice when there are no outside
            /// stiffeners; with outside stiffeners it adds two more instead.
            /// </summary>
            public int		nWebStiffLocation;
            public double	dfWebStiffThick;
            public double	dfWebStiffWidth;
            public double	dfWebStiffHeight;
            /// <summary>
            /// Inside corner finish used by getCenterOfWebStiffener. 3 skips the outline and
            /// returns half the stiffener width. 1 rounds the cut corner about a centre inside it.
            /// 2 rounds it about the original corner point with the normal reversed. Any other
            /// value keeps the straight cut of dfWebStiffSizeInside.
            /// </summary>
            public int		nWebStiffCornerFinishInside;
            public double	dfWebStiffSizeInside;
            public double	dfWebStiffOutsideChHeight;
            public double	dfWebStiffOutsideChWidth;
            public int		nCreateOutsideStiffener;
            public double	dfOutsideStiffThick;
            public double	dfOutsideStiffLength;
            public double	dfOutsideStiffHeight;
            public int		nCreateFlangeStiffener;
            public double	dfFlangeStiffThick;
            public double	dfFlangeStiffWidth;
            public double	dfFlangeStiffHeight;
            public int		nFlangeStiffCornerFinishInside;
            public double	dfFlangeStiffSizeInside;
            public double	dfFlangeStiffOutsideChHeight;
            public double	dfFlangeStiffOutsideChWidth;
            public int		nCreateMiddleStiffener;
            public double	dfMiddleStiffThick;
            public double	dfMiddleStiffWidth;
            public double	dfMiddleStiffHeight;
            public int		nMiddleStiffCornerFinishInside;
            public double	dfMiddleStiffSizeInside;
            public double	dfMiddleStiffOutsideChHeight;
            public double	dfMiddleStiffOutsideChWidth;
            //other parameters
            public double	dOrigX;
            public double	dOrigY;
            public double	dOrigZ;
            public double	dNormX;
            public double	dNormY;
            public double	dNormZ;
            public int		nSecondaryConcreteObject;
        }

        UnitFormattableString m_UnitFormattableString;
        StressModuleJoint m_joint;
        DesignSystem m_DesignSystem;
        TorsorsDlg m_pTorsorsPage;
        SimpleTorsorsDlg m_SimpleTorsorsPage;
        SettingsDlg m_SettingsPage;
        eBoltThreadCondition m_BoltThreadCondition;
        eDetailedReportFormat m_DetailedReportFormat;
        eTextReportFormat m_ConclusionReportFormat;
        int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// Concrete class text. setDefaultValues replaces the constructor value with the class held
        /// in the ConcreteClass setting. That setting is itself overwritten from the concrete
        /// input's material whenever that material is a recognised class.
        /// </summary>
        string m_sConcreteClass;
        eStandardEN m_StandardEN;
        eSteel m_Steel;
        eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Filled by computeTheEfforts in setDefaultValues. m_sCaseName, m_dfM, m_dfV and m_dfN are
        /// read as parallel arrays indexed by the load case number k of CheckJoint's loop, so they
        /// must all have the same length.
        /// </summary>
        string[] m_sCaseName;
        double[] m_dfM;
        double[] m_dfV;
        double[] m_dfN;
        Material m_PlateMaterial;
        Material m_StiffenerMaterial;
        Material m_ShimPlateMaterial;
        Material m_LevelingPlateMaterial;
        /// <summary>
        /// Shear force stored by checkBolts for the current load case and read by checkColumn in
        /// the same iteration; it is only current if checkBolts runs first.
        /// </summary>
        double dF_vEd;
        /// <summary>
        /// m_dFtEpRd through m_dMx_plate, the two int arrays and m_dHr hold results copied out of
        /// the base plate moment check and the column check for the current load case. checkColumn
        /// and checkRotationalStiffness consume them, and every loop iteration overwrites them.
        /// </summary>
        double[] m_dFtEpRd;
        double[] m_dFtrEd;
        double[] m_dFtrRd;
        double[] m_dZCompression;
        double[] m_dZTension;
        double[] m_dBeffTrWc;
        double[] m_dLeffMin_col;
        double[] m_dLeffMin_plate;
        double m_dM_col;
        double m_dM_plate;
        double m_dMx_plate;
        int[] m_nIsDevelopedPryingEffect;
        int[] m_nIsOnExtension;
        /// <summary>
        /// How far the plate projects beyond each section face: top and bottom along H, left and
        /// right along W. getPlateOffsets sets these, ModifyBoltPattern reduces them when outer
        /// bolt lines become edges, and every check reads them. Layout 3 yields negative values
        /// when the bolt group is narrower than the section.
        /// </summary>
        double m_dSecBottomOffset;
        double m_dSecTopOffset;
        double m_dSecLeftOffset;
        double m_dSecRightOffset;
        eLoadDirection m_LoadDirection;
        /// <summary>
        /// Grout friction coefficient picked from the GroutLayerType setting and passed to the
        /// column check.
        /// </summary>
        double m_dGroutLayerValue;
        double m_dBeffFlange;
        double m_dLeffFlange;
        int m_nCaseDesignResistance;
        double m_dMjRd;
        double m_dE;
        double[] m_dHr;
        /// <summary>
        /// Weld name and throat pairs for the report summary. They are added only during load case
        /// 0, so each weld appears once.
        /// </summary>
        List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Set by ModifyBoltPattern when any side has more than one bolt line beyond the section,
        /// and passed to the base plate moment check.
        /// </summary>
        bool m_bMoreThanTwoOutSideBolts;
        /// <summary>
        /// Joint coordinate system built by computeCS, with its origin on the base plane and Z
        /// along the base normal. Its origin also anchors m_BeamData.
        /// </summary>
        ICS3d m_JointCS;
        ProfileData m_BeamData;
        /// <summary>
        /// One list of rotational stiffness output values per load case, in case order.
        /// checkRotationalStiffness appends to it and the conclusion diagram draws from it.
        /// </summary>
        List<List<double>> m_ConclusionDiagramValues;

        /// <summary>
        /// Sets fallbacks for settings that setDefaultValues later reads from the joint, and
        /// creates the lists and coordinate system so they are not null before the first check. No
        /// joint is needed at construction.
        /// </summary>
        public BasePlateDesign()
        {
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            m_nRecalculateSimpleMaxTorsor = 0;

            m_sCaseName = new string[1];
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            m_sConcreteClass = "C30/37";
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;

            m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_WeldsThickness = new List<WeldInfo>();
            m_bMoreThanTwoOutSideBolts = false;
            m_JointCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            m_ConclusionDiagramValues = new List<List <double>>();
        }

        ~BasePlateDesign() {}

		//Access to Module data
		public StressModuleJoint Joint { get { return m_joint; } set {m_joint = value; } }
		public string ModuleName { get {return "EC3 Design"; }}
        public string Standard { get { return "Standard"; } set { } }

        //Methods
        public bool DesignEngineAvailable()
        {
            // Reads the section shape of the first input object, so m_joint must already be set
            // and hold at least one input. Only the shape code "O" disables the design engine;
            // every other shape enables it.
            string section_shape;
            m_joint.InputObjects[0].AsInterface<IBeam>().getProfType().getSectionShape(out section_shape);
            if (section_shape != "O") return true;
            return false;
        }

        public eJointStatus ExportJoint() { return eJointStatus.kJointStatusOK; }

        //Module methods
        public void InitializeDesignModuleData()
        {
            // The host may call this before a joint is attached, in which case nothing is
            // initialised.
            if (m_joint == null) return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the torsors and settings pages created by GetUserPages and
        /// GetUserSettingsPages. Nulling each field makes a repeated call a no-op and lets later
        /// Get calls create fresh pages.
        /// </summary>
        public void FreeUserPages() {
            if (m_pTorsorsPage != null) {
                m_pTorsorsPage.Dispose();
                m_pTorsorsPage = null;
            }
            if (m_SettingsPage != null) {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }
        }
        /// <summary>
        /// Counterpart of GetUserTorsorsPage, using the same dispose-and-null pattern.
        /// </summary>
        public void FreeUserTorsorsPage() {
            if (m_SimpleTorsorsPage != null) {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(int reserved) { }

        public string GetExportName() { return ""; }

        public string GetImportName() { return ""; }

        /// <summary>
        /// Returns the file name a report run writes. The quick report is always .txt. Otherwise
        /// the ReportFormat setting selects .rtf for 0 and .html for any other value. As a side
        /// effect the call also sets m_DetailedReportFormat to the chosen format.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt"; //$NON-NLS");
            
            // When the joint has no stored value, the global JointDesignReportFormat default
            // applies. For example, a stored 1 yields the output name plus ".html".
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint,this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat")) ;
            if (nReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".rtf";//$NON-NLS");
            }

            m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
            return m_joint.GetModuleOutputFileName(this) + ".html"; //$NON-NLS");
        }
        /// <summary>
        /// Tells the host that only checking with load cases is available. Presizing, import and
        /// export are reported unavailable, matching the stub PresizeJoint, ImportJoint and
        /// ExportJoint methods.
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
        /// The dialog's window handle reaches the host through the RulePage, so the dialog must
        /// stay alive until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // Simple torsors is created in this time using user page call-back
            m_pTorsorsPage = new TorsorsDlg(true);

            m_pTorsorsPage.setJoint(this);

            RulePage pPage = m_joint.CreateRulePage();
            pPage.title = 88136; //PS_TAB_TORSORS
            pPage.hWnd = (long)m_pTorsorsPage.Handle;
            pagesRet.Add(pPage);

        }

        /// <summary>
        /// Settings tab built the same way as GetUserPages. The sheet prompt and the page title use
        /// the same resource id.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140; //PS_TAB_SETTINGS
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage pPage = m_joint.CreateRulePage();
            pPage.title = 88140; //IDS_TAB_SETTINGS
            pPage.hWnd = (long)m_SettingsPage.Handle;
            pagesSettingsRet.Add(pPage);
        }

        /// <summary>
        /// Gives the caller's page the handle of a new simple torsors dialog; FreeUserTorsorsPage
        /// releases it.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // Simple torsors is created in this time using user page call-back
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (long)m_SimpleTorsorsPage.Handle;

        }
        public eJointStatus ImportJoint() { return eJointStatus.kJointStatusOK; }

		//This method Checks joint with input and output available parameters
        public eJointStatus CheckJoint()
        {
            // Both lists accumulate inside the load case loop, so they are emptied first.
            // Otherwise a second check of the same joint would list welds and diagram values
            // twice.
            m_WeldsThickness.Clear();
            m_ConclusionDiagramValues.Clear();
            eJointStatus jointParametersStatus = eJointStatus.kJointStatusOK;
            //Get Check
            int nPrimaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
            // The SecondaryConcreteObject parameter sets the expected input count: 0 means the
            // column alone, 1 means the column plus a concrete object as the last input. On a
            // mismatch the method returns its starting OK status before any report is built.
            if ((nPrimaryConcreteObject == 0 && m_joint.InputObjects.Count != 1) ||
                (nPrimaryConcreteObject == 1 && m_joint.InputObjects.Count != 2))
                return jointParametersStatus;
            else
                jointParametersStatus = eJointStatus.kJointStatusOK;

            //Implement check
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            // The report is filled in reading order: title and description, connected elements,
            // load cases, joint description and pictures, one block per load case, then the
            // summaries and the conclusion.
            Report.Name = Prompts.Instance["BasePlate_ReportTitle"];
            bool bShowLoadCaseName;
            // Must run before anything that reads efforts, materials, m_BeamData or the coordinate
            // system. It fills m_dfM, m_dfN, m_dfV and m_sCaseName for addLoadingCases below, and
            // m_BeamData for readFillerData.
            setDefaultValues(true, out bShowLoadCaseName);
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
          
            Report.SubTitle = Prompts.Instance["Standard"];
		    Report.AddDescription(Prompts.Instance["BasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // The first table row comes from a fixed prompt entry; a row naming the concrete
            // object is added only when a concrete input exists.
            List<string> inputProfilesNamesList = new List<string>();
		    inputProfilesNamesList.Add( AstCrtlDb.Instance.readUPS_PRP(130001));
            if (nPrimaryConcreteObject == 1) inputProfilesNamesList.Add(UtilsBase.getConcreteElemNameForTable(m_joint.InputObjects[1]));
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, inputProfilesNamesList);
            UtilsBase.addForcesAtEdges();
           
            // Lists each load case with its M, N and V. The efforts are then validated, and if
            // they are rejected the method returns OK without writing any report file.
            UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName); 
            
            //Check forces at edges
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.kJointStatusOK;

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3BasePlate_NSAModule"); 
 
            // readFillerData takes several defaults from m_BeamData, so it depends on
            // setDefaultValues having already run.
            JointFillerData fillerData = new JointFillerData();
            readFillerData( out fillerData);          

            // The raw grid is built first, then the projections are derived, and only then does
            // ModifyBoltPattern run. It needs both the grid and the projections, and it reduces
            // the projections for sides whose outer bolt lines become edges.
            RectangularBoltPattern m_BoltPattern1;
            getBoltPatternOnBeam(fillerData, out m_BoltPattern1);
            getPlateOffsets(fillerData, m_BoltPattern1);

            RectangularBoltPattern m_BoltPattern;
            // m_BoltPattern is either a new, smaller pattern or the same object as m_BoltPattern1.
            // Either way, all checks in the loop share it and reverse its row array in place.
            ModifyBoltPattern(m_BoltPattern1, out m_BoltPattern);
            
            // Every load case runs the same five checks in a fixed order. checkBolts sets dF_vEd
            // for checkColumn. checkBolts_BasePlateCut stores tension results and, for negative
            // moments, leaves the rows reversed. checkColumn stores lever arms and resistances.
            // checkRotationalStiffness consumes them all and reverses the rows back. Statuses are
            // OR-combined, so a failure flag from any check survives later passing ones.
            for (int k = 0; k < m_sCaseName.Length; k++)                
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[k]));  
                jointParametersStatus |= checkBolts(Report, fillerData, m_BoltPattern, k);
                jointParametersStatus |= checkBolts_BasePlateCut(Report, fillerData, m_BoltPattern, k);
                jointParametersStatus |= checkWelds(Report, fillerData, k);
                jointParametersStatus |= checkColumn(Report, fillerData, m_BoltPattern, k);
                jointParametersStatus |= checkRotationalStiffness(Report, m_BoltPattern, fillerData, k);
            }
            // After the loop come the weld thicknesses gathered in case 0, one bolt properties
            // row, the overall conclusion from the combined status, and one stiffness diagram per
            // load case.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, this.m_WeldsThickness);
            EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), true);
            UtilsBase.addConclusion(Report, jointParametersStatus);
            EC3Utils.addConclusionDiagram(this, Report, m_UnitFormattableString.UnitsManager, m_dfM, m_ConclusionDiagramValues, m_sCaseName);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // Both conclusion styles write to the same .txt name that GetLastReportFilename
            // returns for the quick report. The detailed report's extension follows the format
            // that setDefaultValues read.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
           
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
                
            return jointParametersStatus;
        }

        public eJointStatus PresizeJoint(){ return eJointStatus.kJointStatusOK; }

        public int RecalculateSimpleMaxTorsor { get { return m_nRecalculateSimpleMaxTorsor; } set {m_nRecalculateSimpleMaxTorsor = value;} }

// Private functions

        void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Loads every setting and derived value the checks need, in dependency order: design
            // system and report options, concrete class, code options, grout coefficient, efforts
            // per load case, materials, and finally the coordinate system and the column profile
            // data.
            bShowLoadCaseName = true;
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            // Nastavime standard a tridu, pokud jsme nasli objekt betonu
            int nPrimaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
            // With a concrete input, the class comes from the material of the last input object. A
            // recognised class (index above -1) is written into the ConcreteClass setting,
            // overriding the user's choice, and the read that follows returns it.
            if (nPrimaryConcreteObject != 0)
            {
                m_sConcreteClass = ((EqualPartObject)m_joint.InputObjects[m_joint.InputObjects.Count - 1]).Material.ToString();
                int nConcClass = Utils.getConcreteClass(m_sConcreteClass);
                if (nConcClass > -1)
                    m_joint.SetJointNSAModuleSpecificData(this, nConcClass, "ConcreteClass");
            }

            // Converts the stored index back to class text. Without a concrete input this is the
            // user's stored choice or the default class.
            int nConcreteClass = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint,this,"ConcreteClass", Utils.getDefaultConcreteClass());
            m_sConcreteClass = Utils.getConcreteClass(nConcreteClass);

            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_LoadDirection = (eLoadDirection)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "LoadDirection", 0) ;
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);

            // GroutLayerType indexes this two-entry table, so only stored values 0 (giving 0.2)
            // and 1 (giving 0.3) are valid.
            double[] val = { 0.2, 0.3 };
            int nGroutLayerType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "GroutLayerType", 0);
            m_dGroutLayerValue = val[nGroutLayerType];

            //Calculate N, V, M forces
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);

            // computeTheEfforts produced one entry per load case. When there is a single case
            // whose name starts with SimpleMax, bShowLoadCaseName is cleared.
            if (m_sCaseName.Length == 1)
            {
                if (m_sCaseName[0].StartsWith("SimpleMax")) //$NON-NLS-1$
                    bShowLoadCaseName = false;
            }

            //get material
            string sDefaultPlateMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
            // Plate and stiffener materials start from the default plate material. Shim and
            // leveling materials are set only from created parts below, so when no such parts
            // exist they keep their earlier value, which is null on the first run; checkColumn
            // tolerates that.
            m_PlateMaterial = new Material(sDefaultPlateMaterial);
            m_StiffenerMaterial = new Material(sDefaultPlateMaterial);
            if (bUsedForChecking)
            {
                string sDefaultSteelMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
                bool bPM, bSTFM, bSHM, bLM;
                bPM = bSTFM = bSHM = bLM = false;

                // Scans the created parts and takes the material of the first part whose role name
                // starts with each of four prefixes. Once all four are found the scan stops, so a
                // later part with the same role never overrides the first.
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string s = ((EqualPartObject)(m_joint.CreatedObjects[i])).RoleObject.Name.ToString();
                    if (s.StartsWith("Baseplate") && bPM == false)
                    {
                        m_PlateMaterial = new Material(((EqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        bPM = true;
                    }
                    if (s.StartsWith("Stiffener") && bSTFM == false)
                    {
                        m_StiffenerMaterial = new Material(((EqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        bSTFM = true;
                    }
                    if (s.StartsWith("ShimPlate") && bSHM == false)
                    {
                        m_ShimPlateMaterial = new Material(((EqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        bSHM = true;
                    }
                    if (s.StartsWith("LandingPlate") && bLM == false)
                    {
                        m_LevelingPlateMaterial = new Material(((EqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        bLM = true;
                    }
                    if (bPM && bSTFM && bSHM && bLM) break;
                }

                if (m_StiffenerMaterial == null)
                {
                    m_StiffenerMaterial = new Material(sDefaultSteelMaterial);
                }
            }

            // computeCS must run before ProfileData is built, because its origin is passed in.
            computeCS();
            
            m_BeamData = new ProfileData((Beam)m_joint.InputObjects[0], m_JointCS.Origin);
            
            // The plastic section modulus is computed only when the first input is a profile, not
            // a plate. The flag passed is false for loading parallel with the web and true for the
            // other direction.
            if (!((Beam)m_joint.InputObjects[0]).IsKindOf(eClassType.kPlate))
            {
             if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
             {
                m_BeamData.SectionPlasticModulus = PlasticModulus.GetPlasticCrossSectModulus(((Beam)m_joint.InputObjects[0]).getProfType(), false);
             }
             else
             {
                m_BeamData.SectionPlasticModulus = PlasticModulus.GetPlasticCrossSectModulus(((Beam)m_joint.InputObjects[0]).getProfType(), true);
             }
            }
        }

        UnitFormattableString GenericString { get { return m_UnitFormattableString; } }

        /// <summary>
        /// Nastaveni souradn.system podle Base plate
        /// </summary>
        void computeCS()
        {
            //1. compute base normal and base plane
            IVector3d BeamNormal, BaseNormal;
            // Builds m_JointCS in four steps: the base plane and normals, the beam's local system
            // at the plane, an in-plane X direction found by projecting two points along the beam
            // onto the plane, and an optional rotation about the base normal.
            IPlane BasePlane;
            computeBasePlaneAndNormals(out BeamNormal, out BaseNormal, out BasePlane);

            //2. computing plate CS
            double dfRotation = (double) Utils.getJointParameter(m_joint, "Rotation", 0.0);

            // The Rotation parameter, in degrees, is applied only when BaseLayout is non-zero.
            int nBaseLayout = (int) Utils.getJointParameter(m_joint,"BaseLayout", 0);

            Beam beam = (Beam)m_joint.InputObjects[0];

            // Local beam system at the base plane point. Its Z axis is the starting direction for
            // the plate axes.
            ICS3d beamCSAtBasePlane = beam.getCSAtPoint(BasePlane.PointOnPlane);

            //vector point to inner part of the alph
            IVector3d BaseXAxis = beamCSAtBasePlane.ZAxis;
            BaseXAxis.Normalize();
            // Adding the beam axis tilts the section Z direction. The sum is not normalised again,
            // and this same vector becomes the Y axis of m_JointCS at the end.
            BaseXAxis.Add(BeamNormal);

            //BaseZAxis = cross(NormVec3, XAxis) in vimaxscript
            IVector3d BaseZAxis = BaseXAxis.CrossProduct(BeamNormal);
            // The cross product with the beam axis gives a direction perpendicular to both.
            // Normalising it gives the 100-unit step below a known length.
            BaseZAxis.Normalize();

            IPoint3d lOrigin = beamCSAtBasePlane.Origin;
            IPoint3d hOrigin = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            hOrigin.setFrom(lOrigin);
            IVector3d tmp = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            tmp.setFrom(BaseZAxis);
            // A second point 100 units from the beam system origin along BaseZAxis. Once both
            // points are projected along the beam onto the base plane, their difference is an
            // in-plane direction. Any non-zero step would do, since the difference is normalised.
            tmp.Multiply(100);
            hOrigin.Add(tmp);

            IPoint3d PointOnBasePlane = BasePlane.PointOnPlane;

            Utils.projectAlongBeam(beam, BasePlane, PointOnBasePlane, ref lOrigin);
            Utils.projectAlongBeam(beam, BasePlane, PointOnBasePlane, ref hOrigin);

            IVector3d PlateXAxis = hOrigin.Subtract(lOrigin);
            PlateXAxis.Normalize();

            // Converts degrees to radians (for example 90 becomes π/2) and rotates about the base
            // normal, so the X axis stays in the base plane.
            if (nBaseLayout != 0 && !Utils.Equals(dfRotation, 0.0))
            {
                double alpha = dfRotation * Math.PI / 180.0;
                PlateXAxis.RotateBy(BaseNormal, alpha);
                PlateXAxis.Normalize();
            }

            IVector3d tmpY = BaseNormal.CrossProduct(PlateXAxis);
            tmpY.Normalize();

            // The origin lies on the possibly translated base plane. X is the projected and
            // possibly rotated direction, Y is the tilted section direction computed above, and Z
            // is the base normal.
            m_JointCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            m_JointCS.Origin = BasePlane.PointOnPlane;
            m_JointCS.XAxis = PlateXAxis;
            m_JointCS.YAxis = BaseXAxis;
            m_JointCS.ZAxis = BaseNormal;
        }

        /// <summary>
        /// Finds the column end that meets the base, the beam axis there, the plate normal chosen
        /// by Direction, and the base plane through the beam for that normal, optionally moved by
        /// column shortening.
        /// </summary>
        void computeBasePlaneAndNormals(out IVector3d beamNormal, out IVector3d baseNormal, out IPlane basePlane)
        {
            Beam beam = (Beam)m_joint.InputObjects[0];

            double zMaxBeam = beam.PhysicalCSStart.Origin.z;
            double zMinBeam = beam.PhysicalCSEnd.Origin.z;
            IPoint3d meetBeamPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            // The end with the lower z coordinate is the meet point. For example, a start at z
            // 3000 and an end at z 0 selects the end; equal heights select the start.
            if (zMaxBeam > zMinBeam) meetBeamPoint.setFrom(beam.PhysicalCSEnd.Origin);
            else meetBeamPoint.setFrom(beam.PhysicalCSStart.Origin);
            
            double dfNormX = (double) Utils.getJointParameter(m_joint, "NormX", 0.0);
            double dfNormY = (double) Utils.getJointParameter(m_joint, "NormY", 0.0);
            double dfNormZ = (double) Utils.getJointParameter(m_joint, "NormZ", 0.0);
            
            eBeamEnd Beam_end = beam.get_EndAt(meetBeamPoint);
            
            double dfThk = (double) Utils.getJointParameter(m_joint,"BaseThickness", 10.0); //$NON-NLS-1$
            int nColumnShortening = (int) Utils.getJointParameter(m_joint,"ColumnShortening", 0); //$NON-NLS-1$
            double dfValue = (double) Utils.getJointParameter(m_joint,"ExtensionValue", 0.0); //$NON-NLS-1$
            int nDirection = (int) Utils.getJointParameter(m_joint,"Direction", 0); //$NON-NLS-1$

            // Beam normal at meet point is inverse at the end of beam
            ICS3d beamCSAtMeetPt = beam.getSysCSAt(Beam_end);
            // The system X axis at the meet end gives the beam direction. It is negated only when
            // the meet point is the beam's end rather than its start.
            IPoint3d PointToCS0 = beamCSAtMeetPt.Origin;
            //Finding the Axial vector or the x-axis
            beamNormal = beamCSAtMeetPt.XAxis;
            beamNormal.Normalize();

            if (Beam_end == eBeamEnd.kBeamEnd) beamNormal.Multiply(-1);

            IVector3d vBaseNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();	
            baseNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            
            if (nDirection == 0)  //parallel w/ beam
            { 
                baseNormal.setFrom(beamNormal);
            }

            if (1 == nDirection)  //by Coordinates
            {
                vBaseNormal.Create(dfNormX, dfNormY, dfNormZ);
                vBaseNormal.Normalize();
                baseNormal.setFrom(vBaseNormal);
            }

            if (2 == nDirection)  //custom normal
            {
                // Mode 2 keeps the beam axis but projects it onto the plane through the meet point
                // whose normal is the user vector, which removes its component along that vector.
                // For example, a vertical axis with user vector (1,0,0) is unchanged.
                vBaseNormal.Create(dfNormX, dfNormY, dfNormZ);
                vBaseNormal.Normalize();
                baseNormal.setFrom(beamNormal);

                IPlane projectionPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                projectionPlane.CreateFromPointAndNormal(PointToCS0, vBaseNormal);

                baseNormal.Project(projectionPlane);
                baseNormal.Normalize();
            }

            //If normal plane is projection - need to find point with the same projection on examining beam
            IPlane NormalPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            // getBeamCSAtPlane supplies the beam system where this plane meets the beam, and its
            // origin replaces the meet point for all later steps.
            NormalPlane.CreateFromPointAndNormal(PointToCS0, baseNormal);
            ICS3d CSAtPlane;
            Utils.getBeamCSAtPlane(beam, NormalPlane, out CSAtPlane);
            PointToCS0 = CSAtPlane.Origin;

            IVector3d YAxis = CSAtPlane.YAxis;
            IVector3d ZAxis = CSAtPlane.ZAxis;
            
            IPlane YPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane ZPlane = (IPlane)new DSCGEOMCOMLib.planeClass();

            YPlane.CreateFromPointAndNormal(PointToCS0, YAxis);
            ZPlane.CreateFromPointAndNormal(PointToCS0, ZAxis);
            
            // Projecting a copy of the base normal onto the section's Y and Z planes leaves only
            // its component along the beam axis. If that component does not point the same way as
            // beamNormal, the base normal is flipped, so the plane normal always faces the same
            // way along the beam.
            IVector3d cNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            cNormal.setFrom(baseNormal);
        
            //Projection
            cNormal.Project(YPlane);
            cNormal.Project(ZPlane);
            cNormal.Normalize();

            if (!cNormal.IsCodirectionalWith(beamNormal)) baseNormal.Multiply(-1);

            basePlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            basePlane.CreateFromPointAndNormal(PointToCS0, baseNormal);
          
            // ColumnShortening 1 moves the plane by the absolute plate thickness and 2 by the
            // signed ExtensionValue. Zero amounts are skipped, and other modes leave the plane
            // through the beam point.
            if (1 == nColumnShortening && !Utils.Equals(dfThk, 0.0))
            {
                basePlane.Translate(Math.Abs(dfThk));
            }


            if (2 == nColumnShortening && !Utils.Equals(dfValue, 0.0))
            {
                basePlane.Translate(dfValue);
            }
        }

        
        /// <summary>
        /// Converts the layout parameters into the four m_dSec*Offset projections. Layout 1
        /// example: length 400, H 300 and web offset 20 give a top of (400−300)/2+20 = 70 and a
        /// bottom of 30. Layout 2 example: Proj1 250 with H 300 gives 250−150 = 100. A layout
        /// outside 0–3 leaves the previous projections unchanged.
        /// </summary>
        CheckState getPlateOffsets(JointFillerData fillerData, RectangularBoltPattern boltPattern)
        {
            CheckState retState = CheckState.eVerificationIsMet;

            double dfBeamH = m_BeamData.H;
            double dfBeamW = m_BeamData.W;
            double dfBaseLength = fillerData.dBaseLength;
            double dfBaseWidth = fillerData.dBaseWidth;

            if (fillerData.nBaseLayout == 0)
            {
                m_dSecTopOffset = fillerData.dBaseProj1;
                m_dSecBottomOffset = fillerData.dBaseProj2;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                m_dSecTopOffset = (dfBaseLength - dfBeamH) / 2.0;
                m_dSecBottomOffset = (dfBaseLength - dfBeamH) / 2.0;
                m_dSecLeftOffset = (dfBaseWidth - dfBeamW) / 2.0;
                m_dSecRightOffset = (dfBaseWidth - dfBeamW) / 2.0;
                m_dSecTopOffset = m_dSecTopOffset + fillerData.dOffsetParallelWeb;
                m_dSecBottomOffset = m_dSecBottomOffset - fillerData.dOffsetParallelWeb;
                m_dSecLeftOffset = m_dSecLeftOffset + fillerData.dOffsetParallelFlange;
                m_dSecRightOffset = m_dSecRightOffset - fillerData.dOffsetParallelFlange;
            }
            else if (2 == fillerData.nBaseLayout)
            {
                //eqal edges I and III and II and IV

                m_dSecTopOffset = fillerData.dBaseProj1 - dfBeamH / 2.0 + fillerData.dOffsetParallelWeb;
                m_dSecBottomOffset = fillerData.dBaseProj2 - dfBeamH / 2.0 - fillerData.dOffsetParallelWeb;
                m_dSecLeftOffset = fillerData.dBaseProj3 - dfBeamW / 2.0 + fillerData.dOffsetParallelFlange;
                m_dSecRightOffset = fillerData.dBaseProj4 - dfBeamW / 2.0 - fillerData.dOffsetParallelFlange;
            }
            else if (3 == fillerData.nBaseLayout)
            { 
                // Layout 3 measures projections from the outer bolt lines, so the main group spans
                // are summed first: (n−1) gaps each. For the second groups, the distance to the
                // main group plus their own gaps is summed.
                double sumRowInterDist = 0.0, sumColInterDist = 0.0, thNumberInterDist1 = 0.0, thNumberInterDist2 = 0.0;
                for (int i = 0; i < fillerData.nRowNumber - 1; i++)
                    sumRowInterDist = sumRowInterDist + fillerData.dRowInterDist;
                for (int j = 0; j < fillerData.nColumnNumber - 1; j++)
                    sumColInterDist = sumColInterDist + fillerData.dColumnInterDist;
                thNumberInterDist1 = fillerData.dRow2Dist;
                thNumberInterDist2 = fillerData.dColumn2Dist;
                for (int i = 0; i < fillerData.nRow2Number - 1; i++)
                    thNumberInterDist1 = thNumberInterDist1 + fillerData.dRow2InterDist;
                for (int j = 0; j < fillerData.nColumn2Number - 1; j++)
                    thNumberInterDist2 = thNumberInterDist2 + fillerData.dColumn2InterDist;

                // Example for the top: H 300, two main rows 200 apart, Proj1 80 and row offset 0
                // give −(150 − 100 − 80) = 30. A row offset raises one side and lowers the other
                // by the same amount.
                m_dSecTopOffset = -1.0 * (dfBeamH / 2.0 - sumRowInterDist / 2.0 - fillerData.dBaseProj1 -
                                                fillerData.dRowOffset);
                m_dSecBottomOffset = -1.0 * (dfBeamH / 2.0 - sumRowInterDist / 2.0 - fillerData.dBaseProj2 +
                                                fillerData.dRowOffset);
                m_dSecLeftOffset = -1.0 * (dfBeamW / 2.0 - sumColInterDist / 2.0 - fillerData.dBaseProj3 -
                                            fillerData.dColumnOffset);
                m_dSecRightOffset = -1.0 * (dfBeamW / 2.0 - sumColInterDist / 2.0 - fillerData.dBaseProj4 +
                                                fillerData.dColumnOffset);

                // A second group on a side pushes that edge out by the group's whole span. For
                // example, Row2Dist 100 and two extra rows 75 apart add 175 to the top for groups
                // 1 and 3.
                m_dSecTopOffset = ((fillerData.nRowGroup2 == 1) || (fillerData.nRowGroup2 == 3)) ? (m_dSecTopOffset + thNumberInterDist1) : m_dSecTopOffset;
                m_dSecBottomOffset = ((fillerData.nRowGroup2 == 2) || (fillerData.nRowGroup2 == 3)) ? (m_dSecBottomOffset + thNumberInterDist1) : m_dSecBottomOffset;
                m_dSecLeftOffset = ((fillerData.nColumnGroup2 == 2) || (fillerData.nColumnGroup2 == 3)) ?   (m_dSecLeftOffset + thNumberInterDist2) : m_dSecLeftOffset;
                m_dSecRightOffset = ((fillerData.nColumnGroup2 == 1) || (fillerData.nColumnGroup2 == 3)) ?  (m_dSecRightOffset + thNumberInterDist2) : m_dSecRightOffset;
            }

            return retState;
        }

        /// <summary>
        /// Counts the bolt lines lying in the projection beyond a section face. IntermedDistRows
        /// starts with the plate edge distance, so the running sum is the distance from the edge to
        /// each row, and counting stops at the first row that reaches the projection. Example: rows
        /// [40, 60, 200, 60, 40] with a top projection of 120 count 40 and 100 and stop at 300,
        /// giving 2. For load direction 1, the right and left projections replace top and bottom.
        /// </summary>
        int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop)
        {
            int nNOB = 0;//number of outer bolts

            double sumDist = 0.0;

            if (bTop)
            {
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    sumDist = sumDist + BoltPattern.IntermedDistRows[i];
                    if (sumDist < ((int)m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecRightOffset))
                        nNOB = nNOB + 1;
                    else break;
                }
            }
            else
            {
                // Walks from the end of the array, so the running sum is measured from the
                // opposite plate edge.
                for (int i = (BoltPattern.IntermedDistRows.Length - 1); i >= 0; i--)
                {
                    sumDist = sumDist + BoltPattern.IntermedDistRows[i];
                    if (sumDist < ((int)m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecLeftOffset))
                        nNOB = nNOB + 1;
                    else break;
                }
            }

            return nNOB;
        }

        /// <summary>
        /// Column counterpart of getNumberOfOuterBolts over IntermedDistCols. For load direction 1,
        /// the bottom and top projections replace left and right.
        /// </summary>
        int getNumberOfOuterBolts2(RectangularBoltPattern BoltPattern, bool bLeft)
        {
            int nNOB = 0;//number of outer bolts

            double sumDist = 0.0;

            if (bLeft)
            {
                for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
                {
                    sumDist = sumDist + BoltPattern.IntermedDistCols[i];

                    if (sumDist < ((int)m_LoadDirection == 0 ? m_dSecLeftOffset : m_dSecBottomOffset))
                        nNOB = nNOB + 1;
                    else break;
                }
            }
            else
            {
                for (int i = (BoltPattern.IntermedDistCols.Length - 1); i >= 0; i--)
                {
                    sumDist = sumDist + BoltPattern.IntermedDistCols[i];
                    if (sumDist < ((int)m_LoadDirection == 0 ? m_dSecRightOffset : m_dSecTopOffset))
                        nNOB = nNOB + 1;
                    else break;
                }
            }

            return nNOB;
        }

        /// <summary>
        /// Builds the anchor grid as gap arrays. Index 0 holds the distance from the plate edge to
        /// the first line, the next entries hold the gaps between lines, and the index equal to the
        /// line count holds the distance from the last line to the edge. Gaps are written in order:
        /// leading second group, main group, trailing second group.
        /// </summary>
        void getBoltPatternOnBeam(JointFillerData fillerData,out RectangularBoltPattern BoltPatternOnBeam)
        {
            double dfBaseLength = fillerData.dBaseLength;
            double dfBaseWidth = fillerData.dBaseWidth;

            double dfBeamH = m_BeamData.H;
            double dfBeamW = m_BeamData.W;

            int nNumberOfColumns = fillerData.nColumnNumber;

            // A one-sided second group adds its line count once and a two-sided group adds it
            // twice. For example, 2 main columns plus group 3 with 1 column each gives 4.
            if (1 == fillerData.nColumnGroup2 || 2 == fillerData.nColumnGroup2) nNumberOfColumns += fillerData.nColumn2Number;
            if (3 == fillerData.nColumnGroup2) nNumberOfColumns += 2 * fillerData.nColumn2Number;
            int nNumberOfRows = fillerData.nRowNumber;

            if (1 == fillerData.nRowGroup2 || 2 == fillerData.nRowGroup2) nNumberOfRows += fillerData.nRow2Number;
            if (3 == fillerData.nRowGroup2) nNumberOfRows += 2 * fillerData.nRow2Number;

            // With no columns or no rows, the pattern is created empty and returned before any
            // gaps, hole size or counts are written.
            if (0 != nNumberOfColumns && 0 != nNumberOfRows)
            {
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem, nNumberOfRows, nNumberOfColumns, fillerData.dAnchorDiameter, 1);
            }
            else
            {
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dAnchorDiameter, 1);
                return;
            }

            double dfInflBolts1 = 0.0;
            double dfInflBolts2 = 0.0;
            int i; //loop counter
            int nIndex; //each elements of Cols array

            // IntermedCols
            nIndex = 1;
            //1. Group
            if (2 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
            {
                if (0 != fillerData.nColumn2Number)
                {
                    for (i = 1; i < fillerData.nColumn2Number; i++)
                        BoltPatternOnBeam.IntermedDistCols[nIndex++] = fillerData.dColumn2InterDist;

                    // Gap between the leading group and the main group. Without a main group the
                    // two second groups meet directly, so the distance counts twice.
                    BoltPatternOnBeam.IntermedDistCols[nIndex++] = 0 != fillerData.nColumnNumber ? fillerData.dColumn2Dist : 2.0 * fillerData.dColumn2Dist;
                }
            }
            for (i = 1; i < fillerData.nColumnNumber; i++)
                BoltPatternOnBeam.IntermedDistCols[nIndex++] = fillerData.dColumnInterDist;
            //2. Group
            if (1 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
            {
                if (0 != fillerData.nColumn2Number)
                {
                    // Skipped without a main group; for group 3 the doubled gap written above
                    // already separates the two groups.
                    if (0 != fillerData.nColumnNumber)
                    {
                        BoltPatternOnBeam.IntermedDistCols[nIndex++] = fillerData.dColumn2Dist;
                    }
                    for (i = 1; i < fillerData.nColumn2Number; i++)
                        BoltPatternOnBeam.IntermedDistCols[nIndex++] = fillerData.dColumn2InterDist;
                }
            }

            // Total of the gaps written so far. This method has not yet assigned the edge slots 0
            // and n.
            double dfSumDist = 0.0;
            for (i = 0; i < BoltPatternOnBeam.IntermedDistCols.Length; i++)
                dfSumDist = dfSumDist + BoltPatternOnBeam.IntermedDistCols[i];
            double dfTempD = 0.0;

            // For a one-sided group, the group span (its distance to the main group plus its own
            // gaps) is added once more. The edge formulas below subtract it again, which centres
            // the main group rather than the whole grid.
            if (1 == fillerData.nColumnGroup2 || 2 == fillerData.nColumnGroup2)
                if (0 != fillerData.nColumn2Number)
                    {
                        for (i = 0; i < fillerData.nColumn2Number - 1; i++)
                            dfTempD = dfTempD + fillerData.dColumn2InterDist;
                        dfTempD = dfTempD + fillerData.dColumn2Dist;
                        dfSumDist = dfSumDist + dfTempD;
                    }

            // Distance from each plate edge to the main group's centre line: half the plate width
            // for layout 1, half the section width plus that side's projection for layout 0, and
            // the projection itself for layout 2.
            double dfIOC = 0.0, dfIIOC = 0.0;//IOCInternOutsideCorner/IIOCInternOutsideCorner
            if (1 == fillerData.nBaseLayout)
            {
                dfIOC = dfBaseWidth / 2.0;
                dfIIOC = dfBaseWidth / 2.0;
            }
            else if ((0 == fillerData.nBaseLayout))
            {
                dfIOC = dfBeamW / 2.0 + fillerData.dBaseProj3; //BaseLayout -> manual
                dfIIOC = dfBeamW / 2.0 + fillerData.dBaseProj4;
            }
            else if (2 == fillerData.nBaseLayout)
            {
                dfIOC = fillerData.dBaseProj3;
                dfIIOC = fillerData.dBaseProj4;
            }

            if (3 != fillerData.nBaseLayout)
            {
                // Centred example: layout 1, width 400, two columns 200 apart and no second group
                // give both edges 400/2 − 200/2 = 100. A ColumnOffset of 20 then makes them 80 and
                // 120, and layouts 1 and 2 shift them again by the flange offset.
                if (fillerData.nColumnGroup2 != 1) dfInflBolts1 = dfIOC - dfSumDist / 2.0;
                if (fillerData.nColumnGroup2 != 2) dfInflBolts2 = dfIIOC - dfSumDist / 2.0;
                // With a one-sided group, the group's side uses the centring formula and the other
                // edge is the remainder of the plate width. For example, width 500, main span 200
                // and trailing span 100 give 250 − 100 − 100 = 50 and 500 − 300 − 50 = 150, which
                // keeps the main group centred.
                if (1 == fillerData.nColumnGroup2) dfInflBolts1 = dfBaseWidth - (dfSumDist - dfTempD + dfInflBolts2);
                if (2 == fillerData.nColumnGroup2) dfInflBolts2 = dfBaseWidth - (dfSumDist - dfTempD + dfInflBolts1);

                dfInflBolts1 = dfInflBolts1 - fillerData.dColumnOffset;
                dfInflBolts2 = dfInflBolts2 + fillerData.dColumnOffset;
                if (1 == fillerData.nBaseLayout || 2 == fillerData.nBaseLayout)
                {
                    dfInflBolts1 = dfInflBolts1 + fillerData.dOffsetParallelFlange;
                    dfInflBolts2 = dfInflBolts2 - fillerData.dOffsetParallelFlange;
                }

                BoltPatternOnBeam.IntermedDistCols[0] = dfInflBolts1;
                BoltPatternOnBeam.IntermedDistCols[nNumberOfColumns] = dfInflBolts2;
            }
            else
            {
                // Layout 3 already measures the projections from the outer bolt lines, so they
                // become the edge distances unchanged.
                BoltPatternOnBeam.IntermedDistCols[0] = fillerData.dBaseProj3;
                BoltPatternOnBeam.IntermedDistCols[nNumberOfColumns] = fillerData.dBaseProj4;
            }
            
            // IntermedRows
            nIndex = 1;
            // Rows repeat the column procedure with the group sides swapped: groups 1 and 3 lead
            // (top), groups 2 and 3 trail (bottom), and plate length and section height replace
            // width.
            dfInflBolts1 = 0.0;  dfInflBolts2 = 0.0;
            if (1 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
            {
                if (0 != fillerData.nRow2Number)
                {
                    for (i = 1; i < fillerData.nRow2Number; i++)
                        BoltPatternOnBeam.IntermedDistRows[nIndex++] = fillerData.dRow2InterDist;

                    BoltPatternOnBeam.IntermedDistRows[nIndex++] = 0 != fillerData.nRowNumber ? fillerData.dRow2Dist : 2.0 * fillerData.dRow2Dist;
                }
            }
            for (i = 1; i < fillerData.nRowNumber; i++)
                BoltPatternOnBeam.IntermedDistRows[nIndex++] = fillerData.dRowInterDist;

            if (2 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
            {
                if (0 != fillerData.nRow2Number)
                {
                    if (0 != fillerData.nRowNumber)
                    {
                        BoltPatternOnBeam.IntermedDistRows[nIndex++] = fillerData.dRow2Dist;
                    }

                    for (i = 1; i < fillerData.nRow2Number; i++)
                        BoltPatternOnBeam.IntermedDistRows[nIndex++] = fillerData.dRow2InterDist;
                }
            }

            dfSumDist = 0.0;
            for (i = 0; i < BoltPatternOnBeam.IntermedDistRows.Length; i++)
                dfSumDist = dfSumDist + BoltPatternOnBeam.IntermedDistRows[i];

            dfTempD = 0.0;

            if (1 == fillerData.nRowGroup2 || 2 == fillerData.nRowGroup2)
                if (0 != fillerData.nRow2Number)
                {
                    for (i = 0; i < fillerData.nRow2Number - 1; i++)
                        dfTempD = dfTempD + fillerData.dRow2InterDist;
                    dfTempD = dfTempD + fillerData.dRow2Dist;
                    dfSumDist = dfSumDist + dfTempD;
                }

            dfIOC = 0.0;  
            dfIIOC = 0.0;

            if (1 == fillerData.nBaseLayout)
            {
                dfIOC = dfBaseLength / 2.0;
                dfIIOC = dfBaseLength / 2.0;
            }
            else if (0 == fillerData.nBaseLayout)
            {
                dfIOC = dfBeamH / 2.0 + fillerData.dBaseProj1;
                dfIIOC = dfBeamH / 2.0 + fillerData.dBaseProj2;  //Base layout - manual
            }
            else if (2 == fillerData.nBaseLayout)
            {
                dfIOC = fillerData.dBaseProj1;
                dfIIOC = fillerData.dBaseProj2;
            }

            if (3 == fillerData.nBaseLayout)
            {
                BoltPatternOnBeam.IntermedDistRows[0] = fillerData.dBaseProj1;
                BoltPatternOnBeam.IntermedDistRows[nNumberOfRows] = fillerData.dBaseProj2;
            }
            else
            {
                // Centring for rows, mirroring the column branch, with the row offset and the web
                // offset in place of the column and flange offsets.
                if (fillerData.nRowGroup2 != 2) dfInflBolts1 = dfIOC - dfSumDist / 2.0;
                if (fillerData.nRowGroup2 != 1) dfInflBolts2 = dfIIOC - dfSumDist / 2.0;
                if (2 == fillerData.nRowGroup2) dfInflBolts1 = dfBaseLength - (dfSumDist - dfTempD + dfInflBolts2);
                if (1 == fillerData.nRowGroup2) dfInflBolts2 = dfBaseLength - (dfSumDist - dfTempD + dfInflBolts1);
                dfInflBolts1 = dfInflBolts1 - fillerData.dRowOffset;
                dfInflBolts2 = dfInflBolts2 + fillerData.dRowOffset;
                if (1 == fillerData.nBaseLayout || 2 == fillerData.nBaseLayout)
                {
                    dfInflBolts1 = dfInflBolts1 + fillerData.dOffsetParallelWeb;
                    dfInflBolts2 = dfInflBolts2 - fillerData.dOffsetParallelWeb;
                }
                BoltPatternOnBeam.IntermedDistRows[0] = dfInflBolts1;
                BoltPatternOnBeam.IntermedDistRows[nNumberOfRows] = dfInflBolts2;
            }
            // Hole size is the anchor diameter plus the tolerance, for example 20 + 2 = 22. The
            // joint's ToleranceValue replaces the global default only when HoleToleranceDefinition
            // is 1.
            double dfToleranceValue = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            if (fillerData.nHoleToleranceDefinition == 1) dfToleranceValue = fillerData.dToleranceValue;

            BoltPatternOnBeam.Hole.HorizLength[0] = fillerData.dAnchorDiameter + dfToleranceValue;
            BoltPatternOnBeam.Hole.VertLength[0] = fillerData.dAnchorDiameter + dfToleranceValue;
            BoltPatternOnBeam.Hole.HorizOffset[0] = 0.0;
            BoltPatternOnBeam.Hole.VertOffset[0] = 0.0;
            
            // When no column set meets a row set (see areBolts), the counts nv and nh are zeroed
            // while the gap arrays keep their values.
            if(!areBolts(fillerData))
            {
                BoltPatternOnBeam.nv = 0;
                BoltPatternOnBeam.nh  = 0;   
            }

        }

        /// <summary>
        /// Runs the anchor bolt resistance checks for one load case and stores the shear force for
        /// checkColumn. The moment sign decides the tension side: for negative moments the
        /// outer-bolt counts are swapped and the row array is reversed in place, then reversed back
        /// before returning.
        /// </summary>
        eJointStatus checkBolts(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            int nCheckResult = (int)eJointStatus.kJointStatusOK;

            double[] BasePlateThicknesses = new double[2];
            BasePlateThicknesses[0] = fillerData.dBaseThickness;
            BasePlateThicknesses[1] = fillerData.dBaseThickness;
            double[] dfFu = new double[2];
            dfFu[0] = m_PlateMaterial.Fu;
            dfFu[1] = m_BeamData.Material.Fu;

            // locate nb. of rows at top and bottom.
            int nbTopRows; int nbBotRows;
            // sign of Moment depends on compression/tension side.
            if (m_dfM[nTorsorsIndex] > 0)
            {
                nbTopRows = getNumberOfOuterBolts(BoltPattern, true); nbBotRows = getNumberOfOuterBolts(BoltPattern, false);
            }
            else
            {
                nbTopRows = getNumberOfOuterBolts(BoltPattern, false); nbBotRows = getNumberOfOuterBolts(BoltPattern, true);
            }
            // More than one bolt line beyond the section on either side adds two warning sections
            // to the report.
            if ((nbBotRows > 1) || (nbTopRows > 1))
            {
                Report.AddSection(Prompts.Instance["WarningMessageBasePlate1"]);  //  Paragraph
                Report.AddSection(Prompts.Instance["WarningMessageBasePlate2"]);    //  Paragraph
            }
            bool isM_Under_0 = false;
            if (m_dfM[nTorsorsIndex] < 0)
                isM_Under_0 = true;
            if (isM_Under_0) Array.Reverse(BoltPattern.IntermedDistRows);
            
            // Both thickness entries are the plate thickness, paired in dfFu with the plate's and
            // the column's ultimate strengths.
            BoltStrengthCheck CBoltStrengthCheck = new BoltStrengthCheck(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, BasePlateThicknesses, dfFu);
            
            CBoltStrengthCheck.BoltMaterial = fillerData.strAnchorGrade;
            CBoltStrengthCheck.BoltStandard = fillerData.strAnchorType;
            CBoltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            CBoltStrengthCheck.NumberOfIdenticalConnObjs = 1;
            // locate number of bolts
            CBoltStrengthCheck.SlottedHoles = 0;

            CBoltStrengthCheck.BoltCheckingOnMain = true;  // New way of checking (distances from bolt axis)
            // The plate-side grip includes the leveling plate only when one is created; the flag
            // is a double compared with 1.0.
            CBoltStrengthCheck.TiSum_OnPlate = fillerData.dBaseThickness + (fillerData.nCreateLevelingPlate == 1.0 ? fillerData.dLevelingThickness : 0.0);
            CBoltStrengthCheck.TiSum_OnBeam = m_BeamData.tw;
            CBoltStrengthCheck.SecBeamFlange = m_BeamData.tf;
            CBoltStrengthCheck.NumberOfOuterBolts[0] = nbTopRows;
            CBoltStrengthCheck.NumberOfOuterBolts[1] = nbBotRows;
            CBoltStrengthCheck.BoltVerticalBottomOffset[0] = 0;
            CBoltStrengthCheck.BoltVerticalBottomOffset[1] = 0;
            // Only slot 2 of each offset array carries a value. The vertical pair swaps with the
            // moment sign, consistent with the swapped outer-bolt counts.
            CBoltStrengthCheck.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
            CBoltStrengthCheck.BoltVerticalTopOffset[0] = 0;
            CBoltStrengthCheck.BoltVerticalTopOffset[1] = 0;
            CBoltStrengthCheck.BoltVerticalTopOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            CBoltStrengthCheck.BoltHorizontalLeftOffset[0] = 0;
            CBoltStrengthCheck.BoltHorizontalLeftOffset[1] = 0;
            CBoltStrengthCheck.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;
            CBoltStrengthCheck.BoltHorizontalRightOffset[0] = 0;
            CBoltStrengthCheck.BoltHorizontalRightOffset[1] = 0;
            CBoltStrengthCheck.BoltHorizontalRightOffset[2] = m_dSecRightOffset;
            CBoltStrengthCheck.StandardEN = m_StandardEN;
            CBoltStrengthCheck.Steel = m_Steel;
            bool removeChenterBolts = false;
            // BoltsIndex lists the bolts in each row, and their total is passed as the column
            // count with a single row. For example, three full rows of four give {4,4,4}, so 12
            // columns and 1 row.
            CBoltStrengthCheck.BoltsIndex = GetBoltsIndex(fillerData,  out removeChenterBolts);
            CBoltStrengthCheck.NoOfColumns = CBoltStrengthCheck.BoltsIndex.Sum();
            CBoltStrengthCheck.NoOfRows = 1;

            
            // Each result maps to 2 when met and 3 otherwise, and is OR-ed into the status, so a
            // failure in either check sets the bit that 3 has beyond 2.
            nCheckResult |= (CBoltStrengthCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet ? 2 : 3);

            nCheckResult |= (CBoltStrengthCheck.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.eVerificationIsMet ? 2 : 3);
                
            dF_vEd = CBoltStrengthCheck.ComputeShearForce();

            if (isM_Under_0) Array.Reverse(BoltPattern.IntermedDistRows);
           return (eJointStatus)nCheckResult;
        }

        /// <summary>
        /// When any side has more than one bolt line beyond the section, builds a smaller pattern
        /// in which the outermost line on each such side becomes the new plate edge, and reduces
        /// that side's projection to match; otherwise it returns the input pattern itself. Example:
        /// rows [40, 60, 200, 60, 40] with two outer lines at top and bottom give newRows = 5 + 1 −
        /// 2 − 2 = 2. The rebuilt rows start with 60, copy 200 and end with 60, and both
        /// projections drop by 40.
        /// </summary>
        eJointStatus ModifyBoltPattern(RectangularBoltPattern boltPatternInitial, out RectangularBoltPattern boltPatternFinal)
        { 
            eJointStatus retStatus = eJointStatus.kJointStatusOK;

            int nNumberOfOuterBoltsTop = getNumberOfOuterBolts(boltPatternInitial, true);
            int nNumberOfOuterBoltsBottom = getNumberOfOuterBolts(boltPatternInitial, false);
            int nNumberOfOuterBoltsLeft = getNumberOfOuterBolts2(boltPatternInitial, true);
            int nNumberOfOuterBoltsRight = getNumberOfOuterBolts2(boltPatternInitial, false);

            int newRows = boltPatternInitial.IntermedDistRows.Length + 1 - nNumberOfOuterBoltsBottom - nNumberOfOuterBoltsTop;
            int newCols = boltPatternInitial.IntermedDistCols.Length + 1 - nNumberOfOuterBoltsRight - nNumberOfOuterBoltsLeft;
            //don't cut, just move offsets
            if (nNumberOfOuterBoltsBottom > 1 ||
                nNumberOfOuterBoltsTop > 1 ||
                nNumberOfOuterBoltsLeft > 1 ||
                nNumberOfOuterBoltsRight > 1)
            {
                
                m_bMoreThanTwoOutSideBolts = true;
                boltPatternFinal = new RectangularBoltPattern(m_DesignSystem,
                                                                        newRows,
                                                                        newCols,
                                                                        boltPatternInitial.BoltDiameter, 1);

                // Sides with at most one outer line keep their original edge distance. Sides with
                // more take the gap between their outermost line and the next one.
                double dft = boltPatternInitial.IntermedDistRows[0];
                double dfb = boltPatternInitial.IntermedDistRows[boltPatternInitial.IntermedDistRows.Length - 1];
                double dfl = boltPatternInitial.IntermedDistCols[0];
                double dfr = boltPatternInitial.IntermedDistCols[boltPatternInitial.IntermedDistCols.Length - 1];

                if (nNumberOfOuterBoltsTop > 1 ) dft = boltPatternInitial.IntermedDistRows[nNumberOfOuterBoltsTop-1];
                if (nNumberOfOuterBoltsBottom > 1 ) dfb = boltPatternInitial.IntermedDistRows[boltPatternInitial.IntermedDistRows.Length - nNumberOfOuterBoltsBottom];
                if (nNumberOfOuterBoltsLeft > 1 ) dfl = boltPatternInitial.IntermedDistCols[nNumberOfOuterBoltsLeft-1];
                if (nNumberOfOuterBoltsRight > 1 ) dfr = boltPatternInitial.IntermedDistCols[boltPatternInitial.IntermedDistCols.Length - nNumberOfOuterBoltsRight];

                //here we construct new boltpattern
                boltPatternFinal.IntermedDistRows[0] = dft;
                // Inner gaps are copied shifted by the number of dropped leading entries, which is
                // the top count minus 1 for rows and the left count minus 1 for columns.
                for (int i = 1; i < boltPatternFinal.IntermedDistRows.Length - 1; i++)
                {
                    boltPatternFinal.IntermedDistRows[i] = boltPatternInitial.IntermedDistRows[i + nNumberOfOuterBoltsTop - 1];
                }
                boltPatternFinal.IntermedDistRows[boltPatternFinal.IntermedDistRows.Length - 1] = dfb;
                boltPatternFinal.IntermedDistCols[0] = dfl;
                
                for (int i = 1; i < boltPatternFinal.IntermedDistCols.Length - 1; i++)
                {
                    boltPatternFinal.IntermedDistCols[i] = boltPatternInitial.IntermedDistCols[i + nNumberOfOuterBoltsLeft - 1];
                }
                boltPatternFinal.IntermedDistCols[boltPatternFinal.IntermedDistCols.Length - 1] = dfr;
                
                // and here we change offsets
                for (int i = 0; i < nNumberOfOuterBoltsTop-1; i++)
                {
                    // Each dropped leading gap is taken off the projection, so the projection is
                    // now measured from the line that became the edge; for example 120 − 40 = 80.
                    m_dSecTopOffset =  m_dSecTopOffset - boltPatternInitial.IntermedDistRows[i];
                }

                for (int i = 0; i < nNumberOfOuterBoltsBottom-1; i++)
                {
                    m_dSecBottomOffset = m_dSecBottomOffset - boltPatternInitial.IntermedDistRows[boltPatternInitial.IntermedDistRows.Length - 1 - i];
                }

                for (int i = 0; i < nNumberOfOuterBoltsLeft-1; i++)
                {
                    m_dSecLeftOffset = m_dSecLeftOffset - boltPatternInitial.IntermedDistCols[i];
                }

                for (int i = 0; i < nNumberOfOuterBoltsRight-1; i++)
                {
                    m_dSecRightOffset = m_dSecRightOffset - boltPatternInitial.IntermedDistCols[boltPatternInitial.IntermedDistCols.Length - 1 - i];
                }
            }
            else boltPatternFinal = boltPatternInitial;

            return retStatus;
        }
        
        /// <summary>
        /// Checks the base plate in bending together with its anchors for one load case and copies
        /// the intermediate results into fields for checkColumn and checkRotationalStiffness.
        /// Unlike checkBolts, it leaves the row array reversed for negative moments;
        /// checkRotationalStiffness reverses it back after checkColumn has used it.
        /// </summary>
        eJointStatus checkBolts_BasePlateCut(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            int nCheckResult = (int)eJointStatus.kJointStatusOK;

            // Stiffener data for the moment check: column material as base, stiffener material, no
            // haunches and one seam count.
            StiffenersStrengthCheck CStiffenersStrengthCheck = new StiffenersStrengthCheck(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_BeamData.Material);

            CStiffenersStrengthCheck.Haunch.bTopHaunch = false; //no haunch
            CStiffenersStrengthCheck.Haunch.bBottomHaunch = false; //no haunch
            CStiffenersStrengthCheck.Stiffeners.mMaterial = m_StiffenerMaterial;
            CStiffenersStrengthCheck.Stiffeners.nNoSeams = 1;//no seam

            double[] BasePlateThicknesses = new double[3];
            double[] dfFu = new double[3];
            double[] dfFy = new double[3];

            // Packing counts the leveling plate and all four shim sets, but only when a leveling
            // plate is created. For example, a 10 leveling plate plus 2 shims of 3 gives 16.
            double AllThicknesses = 0.0;
            if (1.0 == fillerData.nCreateLevelingPlate)
            {
                AllThicknesses += fillerData.dLevelingThickness;
                AllThicknesses += fillerData.nShimNumber1 * fillerData.dShimThick1;
                AllThicknesses += fillerData.nShimNumber2 * fillerData.dShimThick2;
                AllThicknesses += fillerData.nShimNumber3 * fillerData.dShimThick3;
                AllThicknesses += fillerData.nShimNumber4 * fillerData.dShimThick4;
            }

            // Three thickness layers: plate, washer plate (0 when absent) and packing. Plate
            // strengths pair with the first layer and column strengths with the other two.
            BasePlateThicknesses[0] = fillerData.dBaseThickness;
            BasePlateThicknesses[1] = fillerData.nCreateWasherPlate != 0 ? fillerData.dWasherThickness : 0.0;
            BasePlateThicknesses[2] = AllThicknesses;
            dfFu[0] = m_PlateMaterial.Fu;
            dfFu[1] = m_BeamData.Material.Fu;
            dfFu[2] = m_BeamData.Material.Fu;
            dfFy[0] = m_PlateMaterial.Fy;
            dfFy[1] = m_BeamData.Material.Fy;
            dfFy[2] = m_BeamData.Material.Fy;

            // locate nb. of rows at top and bottom.
            int nbTopRows; int nbBotRows;
            // sign of Moment depends on compression/tension side.
            if (m_dfM[nTorsorsIndex] > 0.0)
            {
                nbTopRows = getNumberOfOuterBolts(BoltPattern, true); 
                nbBotRows = getNumberOfOuterBolts(BoltPattern, false);
            }
            else
            {
                nbTopRows = getNumberOfOuterBolts(BoltPattern, false); 
                nbBotRows = getNumberOfOuterBolts(BoltPattern, true);
            }

            bool isM_Under_0 = false;
            if (m_dfM[nTorsorsIndex] < 0.0)
                isM_Under_0 = true;
            if (isM_Under_0)
                Array.Reverse(BoltPattern.IntermedDistRows);

            // Stiffener positions: index 0 on the column, and on the plate the row index equal to
            // the tension-side outer-bolt count.
            ArrayList StiffenerIndexesOnColumn = new ArrayList();
            StiffenerIndexesOnColumn.Add(0); //web

            ArrayList StiffenerIndexesOnEndPlate = new ArrayList();
            StiffenerIndexesOnEndPlate.Add(nbTopRows); //on the first anchor

            BoltStrengthCheck_Moment m_BoltStrengthCheck_Moment = new BoltStrengthCheck_Moment(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                                                                                BoltPattern, BasePlateThicknesses, dfFu, dfFy, m_BeamData, m_BeamData);
            m_BoltStrengthCheck_Moment.BoltMaterial = fillerData.strAnchorGrade;
            m_BoltStrengthCheck_Moment.BoltStandard = fillerData.strAnchorType;
            m_BoltStrengthCheck_Moment.BoltAssembly = fillerData.strAnchorAssembly;
            m_BoltStrengthCheck_Moment.ThreadCondition = m_BoltThreadCondition;
            m_BoltStrengthCheck_Moment.SlottedHoles = 0;
            m_BoltStrengthCheck_Moment.StiffenerInspector = CStiffenersStrengthCheck;
            m_BoltStrengthCheck_Moment.StiffenerIndexesOnColumn = StiffenerIndexesOnColumn;
            m_BoltStrengthCheck_Moment.StiffenerIndexesOnEndPlate = StiffenerIndexesOnEndPlate;
            m_BoltStrengthCheck_Moment.BeamFlangeThickness = m_BeamData.tf;
            m_BoltStrengthCheck_Moment.NumberOfOuterBolts[0] = nbTopRows;
            m_BoltStrengthCheck_Moment.NumberOfOuterBolts[1] = nbBotRows;
            m_BoltStrengthCheck_Moment.Welds.dWebWeldThickness  = fillerData.dWeldWebValue;
            m_BoltStrengthCheck_Moment.Welds.dFlangeWeldThickness = fillerData.dWeldFlangeTopValue;

            m_BoltStrengthCheck_Moment.MoreThanTwoOutSideBolts = m_bMoreThanTwoOutSideBolts;

            // Vertical offsets follow the moment sign and the load direction. For positive
            // moments, bottom and top take the bottom and top projections (right and left for load
            // direction 1); for negative moments they swap. All three slots hold the same value.
            if (m_dfM[nTorsorsIndex] > 0.0)
            {
                m_BoltStrengthCheck_Moment.BoltVerticalBottomOffset[0] = ((int) m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecRightOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalBottomOffset[1] = ((int) m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecRightOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalBottomOffset[2] = ((int) m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecRightOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalTopOffset[0] = ((int) m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecLeftOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalTopOffset[1] = ((int) m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecLeftOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalTopOffset[2] = ((int) m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecLeftOffset);
            }
            else
            {
                m_BoltStrengthCheck_Moment.BoltVerticalBottomOffset[0] = ((int) m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecLeftOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalBottomOffset[1] = ((int) m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecLeftOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalBottomOffset[2] = ((int) m_LoadDirection == 0 ? m_dSecTopOffset : m_dSecLeftOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalTopOffset[0] = ((int) m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecRightOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalTopOffset[1] = ((int) m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecRightOffset);
                m_BoltStrengthCheck_Moment.BoltVerticalTopOffset[2] = ((int) m_LoadDirection == 0 ? m_dSecBottomOffset : m_dSecRightOffset);
            }

            // Horizontal slot 1 holds the negated projection and slot 2 the projection itself. For
            // load direction 1, top and bottom replace left and right.
            m_BoltStrengthCheck_Moment.BoltHorizontalLeftOffset[0] = 0;
            m_BoltStrengthCheck_Moment.BoltHorizontalLeftOffset[1] = -((int) m_LoadDirection == 0 ? m_dSecLeftOffset : m_dSecTopOffset);
            m_BoltStrengthCheck_Moment.BoltHorizontalLeftOffset[2] = ((int) m_LoadDirection == 0 ? m_dSecLeftOffset : m_dSecTopOffset);
            m_BoltStrengthCheck_Moment.BoltHorizontalRightOffset[0] = 0;
            m_BoltStrengthCheck_Moment.BoltHorizontalRightOffset[1] = -((int) m_LoadDirection == 0 ? m_dSecRightOffset : m_dSecBottomOffset);
            m_BoltStrengthCheck_Moment.BoltHorizontalRightOffset[2] = ((int) m_LoadDirection == 0 ? m_dSecRightOffset : m_dSecBottomOffset);

            m_BoltStrengthCheck_Moment.SignOfMoment = m_dfM[nTorsorsIndex] > 0;
            m_BoltStrengthCheck_Moment.LoadDirection = m_LoadDirection;

            // Uses the same per-row bolt counts as checkBolts. When center bolts are removed, the
            // check evaluates rows individually.
            bool removeChenterBolts = false;
            m_BoltStrengthCheck_Moment.BoltsIndex = GetBoltsIndex(fillerData, out removeChenterBolts);
            m_BoltStrengthCheck_Moment.CheckAsIndividual = removeChenterBolts;
            nCheckResult |= (m_BoltStrengthCheck_Moment.Check(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.eVerificationIsMet ? 2 : 3);

            // These results are kept for the later checks of this load case, and each call
            // overwrites the previous case's values.
            m_dBeffTrWc = m_BoltStrengthCheck_Moment.BeffTrWc;
            m_dLeffMin_col = m_BoltStrengthCheck_Moment.MinLeff_col;
            m_dLeffMin_plate = m_BoltStrengthCheck_Moment.MinLeff_plate;
            m_dFtrRd = m_BoltStrengthCheck_Moment.FtrRd;
            m_dM_col = m_BoltStrengthCheck_Moment.IndividualBoltRows.m;
            m_dM_plate = m_BoltStrengthCheck_Moment.IndividualBoltRows.m_pl;
            m_dMx_plate = m_BoltStrengthCheck_Moment.IndividualBoltRows.mx_pl;
            m_dFtEpRd = m_BoltStrengthCheck_Moment.DesignTensionResistance;
            m_dFtrEd = m_BoltStrengthCheck_Moment.FtrEd;
            m_nIsDevelopedPryingEffect = m_BoltStrengthCheck_Moment.IsDevelopedPryingEffect;
            m_nIsOnExtension = m_BoltStrengthCheck_Moment.IsOnExtension;

            m_dHr = m_BoltStrengthCheck_Moment.IndividualBoltRows.dHr;

            return (eJointStatus)nCheckResult;
        }

        /// <summary>
        /// Checks the welds between column and plate for one load case: first the flange welds
        /// against moment and axial force, then the web weld against shear. Each weld gets a throat
        /// size condition plus the weld checker's own conditions. Throats are recorded for the
        /// summary only in case 0.
        /// </summary>
        eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        { 
            eJointStatus retStatus = eJointStatus.kJointStatusOK;
            double dfHeight = m_BeamData.H;
            double dfFlangeThickness = m_BeamData.tf;
            double dfWebThickness = m_BeamData.tw;
            // Flange throat: without all-around welding, the smaller of the two flange throats
            // (for example 6 and 5 give 5); with all-around welding, the web throat.
            double a1 = fillerData.nAllAround == 0 ? Math.Min(fillerData.dWeldFlangeTopValue, fillerData.dWeldFlangeBottomValue) : fillerData.dWeldWebValue;

            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"] + " " + Prompts.Instance["JCheck_WeldVer_ColumnFlange"]);
            WeldInfo sBeamTypeWeldFlange = null;
            
            if (fillerData.nAllAround == 1)
            {
                // For all-around welding, weld lengths are computed from the top and bottom
                // projections, and the shorter one less two throats is used for all three length
                // slots. For example, 300 and 280 with a1 5 give 270.
                double dfFlangesWeldLen = EC3Utils.getFEWL(m_dSecTopOffset, m_dSecLeftOffset, m_dSecRightOffset, m_BeamData);
                double dfFlangesWeldLen2 = EC3Utils.getFEWL(m_dSecBottomOffset, m_dSecLeftOffset, m_dSecRightOffset, m_BeamData);
                double minWeldLen = Math.Min(dfFlangesWeldLen, dfFlangesWeldLen2) - 2.0 * a1;
                
                sBeamTypeWeldFlange = new WeldInfo(1, a1, minWeldLen, minWeldLen, minWeldLen, new Material[] {m_BeamData.Material, m_PlateMaterial});
            }
            else sBeamTypeWeldFlange = new WeldInfo(1, a1, (Beam)m_joint.InputObjects[0], new Material[] { m_BeamData.Material, m_PlateMaterial }, eBeamEffectiveLength.kFlange);

            WeldStrengthCheckNew CWeldFlange = new WeldStrengthCheckNew(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, sBeamTypeWeldFlange);
           
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            
            // The throat is compared against 0.7 times the thinner of plate and flange; sorting
            // ascending puts that one first. For example, a plate of 20 and a flange of 12 give
            // 8.4.
            double[] dfThicks = new double[2] {fillerData.dBaseThickness, dfFlangeThickness};
            Report.AddParagraph(Prompts.Instance["JWarningFormula_Welds1"]);//$NON-NLS-1$
            Array.Sort(dfThicks, new DoubleComparer(eSortType.eAscending));
            
            {
                // Each sub-check maps to OK or VERIFICATION_FAIL and is OR-ed in, so one failure
                // remains in the result.
                eJointStatus internal_retStatus = (Report.Inequality("Inequality_Distance", a1, 0.7 * dfThicks[0]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
                retStatus |= internal_retStatus;
            }
            {
                eJointStatus internal_retStatus = CWeldFlange.CheckConditions();
                retStatus |= internal_retStatus;
            }

            Report.AddSection(Prompts.Instance["JCheck_WeldVer2"]);

            // Distance passed to the flange weld formula: section height minus one flange
            // thickness.
            double dfHeightWithoutFlange = dfHeight - dfFlangeThickness;

            {
                eJointStatus internal_retStatus = CWeldFlange.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], dfHeightWithoutFlange);
                retStatus |= internal_retStatus;
            }
            if (nTorsorsIndex == 0)
                this.m_WeldsThickness.Add(new WeldInfo() 
                {Name = AstorJointsCalculation.Instance.getWeldName(4), Thickness = a1 });


            
            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"] + " " + Prompts.Instance["JCheck_WeldVer_ColumnWeb"]);
            WeldInfo sBeamTypeWeld_Web = new WeldInfo(2, fillerData.dWeldWebValue, (Beam)m_joint.InputObjects[0], new Material[] { m_BeamData.Material, m_PlateMaterial }, eBeamEffectiveLength.kWeb);
            WeldStrengthCheckNew CWeld_Web = new WeldStrengthCheckNew(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, sBeamTypeWeld_Web);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);

            // Same throat condition for the web weld, against the thinner of plate and web.
            double[] dfThicks2 = new double[2] {fillerData.dBaseThickness, dfWebThickness};
            Report.AddParagraph(Prompts.Instance["JWarningFormula_Welds2"]);//$NON-NLS-1$
            Array.Sort(dfThicks2, new DoubleComparer(eSortType.eAscending));
           
            {
                eJointStatus internal_retStatus = (Report.Inequality("Inequality_Distance", fillerData.dWeldWebValue, 0.7 * dfThicks2[0]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
                retStatus |= internal_retStatus;
            }
            {
                eJointStatus internal_retStatus = CWeld_Web.CheckConditions();
                retStatus |= internal_retStatus;
            }

            Report.AddSection(Prompts.Instance["JCheck_WeldVer2"]);
            
           
            {
                // The web weld formula takes only the shear magnitude.
                eJointStatus internal_retStatus = CWeld_Web.CheckWeldFormula4(Math.Abs(m_dfV[nTorsorsIndex]));
                retStatus |= internal_retStatus;
            }
            if (nTorsorsIndex == 0)
                this.m_WeldsThickness.Add(new WeldInfo() 
                {Name = AstorJointsCalculation.Instance.getWeldName(5), Thickness = fillerData.dWeldWebValue });
            
            return retStatus;
        }

        /// <summary>
        /// Returns in dLength1 the distance across the stiffener from the edge at full
        /// WebStiffWidth to the centroid of its outline. The outline is WebStiffHeight along x by
        /// WebStiffWidth along y, with the corner at (height, width) cut by WebStiffSizeInside and
        /// the origin corner optionally chamfered. For example, 100 by 50 with no cuts has its
        /// centroid at y 25 and returns 25. Corner finish 3 returns half the width directly.
        /// </summary>
        eJointStatus getCenterOfWebStiffener(JointFillerData fillerData, out double dLength1)
        {
            eJointStatus retState = eJointStatus.kJointStatusOK;
            // These names are swapped relative to the axes: 'thickness' holds the stiffener width
            // and spans y, while 'width' holds its height and spans x.
            double thickness = fillerData.dfWebStiffWidth;
            double width = fillerData.dfWebStiffHeight;

            if (3 == fillerData.nWebStiffCornerFinishInside)
            {
                dLength1 = thickness / 2.0;
                return retState;
            }


            //Create polygon stiffener
            DSCGEOMCOMLib.AugPolygon3d stiffenerPolygon = new DSCGEOMCOMLib.AugPolygon3d();    
            // The two direction vectors are reused for every offset, so each use normalises before
            // scaling; leaving out a Normalize would compound the previous length.
            DSCGEOMCOMLib.Vector3d VerticalWidth = new DSCGEOMCOMLib.Vector3d();    
            DSCGEOMCOMLib.Vector3d HorizonatlThickness = new DSCGEOMCOMLib.Vector3d();  
          
            //preparing vertex and normal
            VerticalWidth.Create(1, 0, 0);
            HorizonatlThickness.Create(0, 1, 0);
            
            DSCGEOMCOMLib.Point3d stiffPtPos = new DSCGEOMCOMLib.Point3dClass();
            stiffPtPos.Create(0, 0, 0);

            DSCGEOMCOMLib.Point3d stiffLeftPt1 = new DSCGEOMCOMLib.Point3dClass();    
            stiffLeftPt1.setFrom(stiffPtPos);
            
            VerticalWidth.Normalize();
            VerticalWidth.Multiply(width);
            stiffLeftPt1.Add(VerticalWidth);
            
            // The corner points are (height, 0), then (height, width − s) and (height − s, width),
            // which cut the far corner by s = WebStiffSizeInside, then (0, width).
            DSCGEOMCOMLib.Point3d LeftPt2 = new DSCGEOMCOMLib.Point3dClass();    
            LeftPt2.setFrom(stiffLeftPt1);

            HorizonatlThickness.Normalize();
            HorizonatlThickness.Multiply(thickness - fillerData.dfWebStiffSizeInside);
            LeftPt2.Add(HorizonatlThickness);
            
            DSCGEOMCOMLib.Point3d stiffRightPt2 = new DSCGEOMCOMLib.Point3dClass();
            stiffRightPt2.setFrom(stiffPtPos);

            HorizonatlThickness.Normalize();
            HorizonatlThickness.Multiply(thickness);
            stiffRightPt2.Add(HorizonatlThickness);

            DSCGEOMCOMLib.Point3d RightPt1 = new DSCGEOMCOMLib.Point3dClass();
            RightPt1.setFrom(stiffRightPt2);

            VerticalWidth.Normalize();
            VerticalWidth.Multiply(width - fillerData.dfWebStiffSizeInside);
            RightPt1.Add(VerticalWidth);
            
            // The outside chamfer points (chHeight, 0) and (0, chWidth) replace the origin only
            // when both sizes are non-zero; either one alone is ignored.
            DSCGEOMCOMLib.Point3d TopCrop2 = new DSCGEOMCOMLib.Point3dClass();
            TopCrop2.setFrom(stiffPtPos);
            
            if (!Utils.Equals(fillerData.dfWebStiffOutsideChHeight, 0.0))
            {
                VerticalWidth.Normalize();
                VerticalWidth.Multiply(fillerData.dfWebStiffOutsideChHeight);
                TopCrop2.Add(VerticalWidth);
            }

            DSCGEOMCOMLib.Point3d BottomCrop1 = new DSCGEOMCOMLib.Point3dClass();
            BottomCrop1.setFrom(stiffPtPos);
            
            
            if (!Utils.Equals(fillerData.dfWebStiffOutsideChWidth, 0.0))
            {
                HorizonatlThickness.Normalize();
                HorizonatlThickness.Multiply(fillerData.dfWebStiffOutsideChWidth);
                BottomCrop1.Add(HorizonatlThickness);
            }

            // Rounding centres: option 1 uses (height − s, width − s), inside the cut corner;
            // option 2 uses the original corner (height, width) with the polygon normal reversed.
            DSCGEOMCOMLib.Point3d BottomRadiusCenter1 = new DSCGEOMCOMLib.Point3dClass();
            BottomRadiusCenter1.setFrom(LeftPt2);

            VerticalWidth.Normalize();
            VerticalWidth.Multiply(-fillerData.dfWebStiffSizeInside);
            BottomRadiusCenter1.Add(VerticalWidth);
            
            DSCGEOMCOMLib.Point3d BottomRadiusCenter2 = new DSCGEOMCOMLib.Point3dClass();
            BottomRadiusCenter2.setFrom(LeftPt2);

            HorizonatlThickness.Normalize();
            HorizonatlThickness.Multiply(fillerData.dfWebStiffSizeInside);
            BottomRadiusCenter2.Add(HorizonatlThickness);

            if (!Utils.Equals(fillerData.dfWebStiffOutsideChHeight, 0.0) && !Utils.Equals(fillerData.dfWebStiffOutsideChWidth, 0.0))
            {
                stiffenerPolygon.AppendNewVertex(BottomCrop1, null, false);
                stiffenerPolygon.AppendNewVertex(TopCrop2, null, false);
            }
            else stiffenerPolygon.AppendNewVertex(stiffPtPos, null, false); // start (0,0,0)

            stiffenerPolygon.AppendNewVertex(stiffLeftPt1, null, false);
            stiffenerPolygon.AppendNewVertex(LeftPt2, null, false);
            stiffenerPolygon.AppendNewVertex(RightPt1, null, false);
            stiffenerPolygon.AppendNewVertex(stiffRightPt2, null, false);
            stiffenerPolygon.Reinitialize(true);

            DSCGEOMCOMLib.Vector3d vInfo = stiffenerPolygon.Normal();

            DSCGEOMCOMLib.vertexInfo rounding = new DSCGEOMCOMLib.vertexInfoClass();
            if (2 == fillerData.nWebStiffCornerFinishInside)
            {
                vInfo.Multiply(-1.0);
                rounding.CreateFromCenterAndNormal(fillerData.dfWebStiffSizeInside, BottomRadiusCenter2, vInfo);
            }
                
           if (1 == fillerData.nWebStiffCornerFinishInside)
           {
                rounding.CreateFromCenterAndNormal(fillerData.dfWebStiffSizeInside, BottomRadiusCenter1, vInfo);
           }
           
            // recompute Stiff with the outer radius:
            if (1 == fillerData.nWebStiffCornerFinishInside || 2 == fillerData.nWebStiffCornerFinishInside)
            {
                // For rounded finishes, the outline is rebuilt with the arc attached to the vertex
                // at (height, width − s).
                stiffenerPolygon.Clear();

                if (!Utils.Equals(fillerData.dfWebStiffOutsideChHeight, 0.0) && !Utils.Equals(fillerData.dfWebStiffOutsideChWidth, 0.0))
                {
                    stiffenerPolygon.AppendNewVertex(BottomCrop1, null, false);
                    stiffenerPolygon.AppendNewVertex(TopCrop2, null, false);
                }
                else stiffenerPolygon.AppendNewVertex(stiffPtPos, null, false);
                
                stiffenerPolygon.AppendNewVertex(stiffLeftPt1, null, false);
                stiffenerPolygon.AppendNewVertex(LeftPt2, rounding, false);
                stiffenerPolygon.AppendNewVertex(RightPt1, null, false);
                stiffenerPolygon.AppendNewVertex(stiffRightPt2, null, false);
                stiffenerPolygon.Reinitialize(true);
            }

            DSCGEOMCOMLib.Point3d centerOfGravity = new DSCGEOMCOMLib.Point3dClass();

            // The centroid comes from GetMomentsOfInertia only for a valid outline; otherwise
            // centerOfGravity stays the newly created point.
            if (stiffenerPolygon.Validity == DSCGEOMCOMLib.ePolyValidity.kValid)
            {
                double momentX, momentY, momentZ;
                stiffenerPolygon.GetMomentsOfInertia(out momentX, out momentY, out momentZ, out centerOfGravity);
                DSCGEOMCOMLib.Point3d CenterOfGravity = new DSCGEOMCOMLib.Point3dClass();
                double area = stiffenerPolygon.Area;
                stiffenerPolygon.GetGravityCenter(ref area);
           }

            dLength1 = thickness - centerOfGravity.y;

            return retState;
        }

        /// <summary>
        /// Checks the column base for one load case: plate and concrete resistance through
        /// ColumnBasesDesignResistance, then column bending through ColumnStrengthCheck_Moment. It
        /// reads dF_vEd from checkBolts and the tension results from checkBolts_BasePlateCut for
        /// the same case, and stores lever arms, resistances and E for checkRotationalStiffness.
        /// </summary>
        eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern m_BoltPattern, int nTorsorsIndex)
        {
            int nCheckResult = (int)eJointStatus.kJointStatusOK;

            double dHalfOfStiffWidth = 0.0;
            // The half-width distance is passed to ColumnStrengthCheck_Moment below.
            getCenterOfWebStiffener(fillerData, out dHalfOfStiffWidth);

            PlateData ThePlateData = new PlateData();

            // Plate width and length swap with the load direction so that L always runs along the
            // loaded direction.
            ThePlateData.W = ((int) m_LoadDirection == 0 ? fillerData.dBaseWidth : fillerData.dBaseLength);
            ThePlateData.L = ((int) m_LoadDirection == 0 ? fillerData.dBaseLength : fillerData.dBaseWidth);
            ThePlateData.Thick = fillerData.dBaseThickness;

            // Total thickness is the plate, the leveling plate if one is created, and all shim
            // sets whether or not a leveling plate exists. For example, 20 + 10 + 2×3 = 36.
            if (1.0 == fillerData.nCreateLevelingPlate) ThePlateData.Thick += fillerData.dLevelingThickness;
            ThePlateData.Thick += fillerData.nShimNumber1 * fillerData.dShimThick1;
            ThePlateData.Thick += fillerData.nShimNumber2 * fillerData.dShimThick2;
            ThePlateData.Thick += fillerData.nShimNumber3 * fillerData.dShimThick3;
            ThePlateData.Thick += fillerData.nShimNumber4 * fillerData.dShimThick4;

            // Takes the weakest yield strength among plate, leveling plate and shims, skipping
            // materials that setDefaultValues did not find.
            Material mat = m_PlateMaterial;
            if (m_LevelingPlateMaterial != null)
                if (mat.Fy > m_LevelingPlateMaterial.Fy) mat = m_LevelingPlateMaterial;
            if (m_ShimPlateMaterial != null)
                if (mat.Fy > m_ShimPlateMaterial.Fy) mat = m_ShimPlateMaterial;

            ThePlateData.Material = mat;
            
            StiffenersStrengthCheck sInspector = new StiffenersStrengthCheck();

            // Sets the stiffener count and one geometry for the checker. For load parallel with
            // the web, outside stiffeners count 2 and web stiffeners add to them; for the other
            // direction, middle and flange stiffeners combine the same way.
            if ((int) m_LoadDirection == 0)
            {
                if (0 != fillerData.nCreateOutsideStiffener)
                {
                    sInspector.Stiffeners.bWebStiff = true;
                    sInspector.Stiffeners.nNoWebStiff = 2;
                    sInspector.Stiffeners.dThickWebStiff = fillerData.dfOutsideStiffThick;
                    sInspector.Stiffeners.dWidthWebStiff = fillerData.dfOutsideStiffLength;
                    sInspector.Stiffeners.dHeightWebStiff = fillerData.dfOutsideStiffHeight;
                }

                if (0 != fillerData.nCreateWebStiffener)
                {
                    if (sInspector.Stiffeners.bWebStiff)
                    {
                        // Web stiffeners added to outside ones: 2 for mode 3, otherwise 1, plus 2
                        // more for location 1. For example, mode 3 at location 1 gives 2 + 2 + 2 =
                        // 6.
                        if (3 == fillerData.nCreateWebStiffener) sInspector.Stiffeners.nNoWebStiff += 2;
                        else sInspector.Stiffeners.nNoWebStiff += 1;
                        if (1 == fillerData.nWebStiffLocation) sInspector.Stiffeners.nNoWebStiff += 2;

                        // The web stiffener's geometry replaces the outside one only when its
                        // width is less than the outside stiffener length.
                        if (fillerData.dfWebStiffWidth < fillerData.dfOutsideStiffLength)
                        {
                            sInspector.Stiffeners.dThickWebStiff = fillerData.dfWebStiffThick;
                            sInspector.Stiffeners.dWidthWebStiff = fillerData.dfWebStiffWidth;
                            sInspector.Stiffeners.dHeightWebStiff = fillerData.dfWebStiffHeight;
                            sInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nWebStiffCornerFinishInside;
                            sInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfWebStiffSizeInside;
                            sInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfWebStiffHeight - fillerData.dfWebStiffOutsideChHeight;
                            sInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfWebStiffWidth - fillerData.dfWebStiffOutsideChWidth;
                        }
                    }
                    else
                    {
                        // Without outside stiffeners: 2 for mode 3, otherwise 1, doubled for
                        // location 1. For example, mode 3 at location 1 gives 4.
                        sInspector.Stiffeners.bWebStiff = true;
                        if (3 == fillerData.nCreateWebStiffener) sInspector.Stiffeners.nNoWebStiff = 2;
                        else sInspector.Stiffeners.nNoWebStiff = 1;
                        if (1 == fillerData.nWebStiffLocation) sInspector.Stiffeners.nNoWebStiff *= 2;
                        sInspector.Stiffeners.dThickWebStiff = fillerData.dfWebStiffThick;
                        sInspector.Stiffeners.dWidthWebStiff = fillerData.dfWebStiffWidth;
                        sInspector.Stiffeners.dHeightWebStiff = fillerData.dfWebStiffHeight;
                        sInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nWebStiffCornerFinishInside;
                        sInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfWebStiffSizeInside;
                        sInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfWebStiffHeight - fillerData.dfWebStiffOutsideChHeight;
                        sInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfWebStiffWidth - fillerData.dfWebStiffOutsideChWidth;
                    }
                }
            }
            else
            {
                if (0 != fillerData.nCreateMiddleStiffener)
                {
                    sInspector.Stiffeners.bWebStiff = true;
                    if (3 == fillerData.nCreateMiddleStiffener) sInspector.Stiffeners.nNoWebStiff = 2;
                    else sInspector.Stiffeners.nNoWebStiff = 1;

                    sInspector.Stiffeners.dThickWebStiff = fillerData.dfMiddleStiffThick;
                    sInspector.Stiffeners.dWidthWebStiff = fillerData.dfMiddleStiffWidth;
                    sInspector.Stiffeners.dHeightWebStiff = fillerData.dfMiddleStiffHeight;
                    sInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nMiddleStiffCornerFinishInside;
                    sInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfMiddleStiffSizeInside;
                    sInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfMiddleStiffHeight - fillerData.dfMiddleStiffOutsideChHeight;
                    sInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfMiddleStiffWidth - fillerData.dfMiddleStiffOutsideChWidth;
                }

                if (0 != fillerData.nCreateFlangeStiffener)
                {
                    if (sInspector.Stiffeners.bWebStiff)
                    {
                        // Flange stiffeners add 4 for mode 3, otherwise 2; for example, one middle
                        // stiffener plus mode 3 gives 5. Their geometry replaces the middle one
                        // only when narrower.
                        if (3 == fillerData.nCreateFlangeStiffener) sInspector.Stiffeners.nNoWebStiff += 4;
                        else sInspector.Stiffeners.nNoWebStiff += 2;
                        

                        if (fillerData.dfFlangeStiffWidth < fillerData.dfMiddleStiffWidth)
                        {
                            sInspector.Stiffeners.dThickWebStiff = fillerData.dfFlangeStiffThick;
                            sInspector.Stiffeners.dWidthWebStiff = fillerData.dfFlangeStiffWidth;
                            sInspector.Stiffeners.dHeightWebStiff = fillerData.dfFlangeStiffHeight;
                            sInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nFlangeStiffCornerFinishInside;
                            sInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfFlangeStiffSizeInside;
                            sInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfFlangeStiffHeight - fillerData.dfFlangeStiffOutsideChHeight;
                            sInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfFlangeStiffWidth - fillerData.dfFlangeStiffOutsideChWidth;
                        }
                    }
                    else
                    {
                        sInspector.Stiffeners.bWebStiff = true;
                        if (3 == fillerData.nCreateFlangeStiffener) sInspector.Stiffeners.nNoWebStiff = 4;
                        else sInspector.Stiffeners.nNoWebStiff = 2;
                        sInspector.Stiffeners.dThickWebStiff = fillerData.dfFlangeStiffThick;
                        sInspector.Stiffeners.dWidthWebStiff = fillerData.dfFlangeStiffWidth;
                        sInspector.Stiffeners.dHeightWebStiff = fillerData.dfFlangeStiffHeight;
                        sInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nFlangeStiffCornerFinishInside;
                        sInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfFlangeStiffSizeInside;
                        sInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfFlangeStiffHeight - fillerData.dfFlangeStiffOutsideChHeight;
                        sInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfFlangeStiffWidth - fillerData.dfFlangeStiffOutsideChWidth;
                    }
                }
            }

            // The checker's separate middle stiffener entry is always zero; middle stiffener data
            // goes through the web stiffener slots above.
            sInspector.Stiffeners.nNoMiddleStiff = 0;
            sInspector.Stiffeners.dThickMiddleStiff = 0.0;
            sInspector.Stiffeners.dWidthMiddleStiff = 0.0;
            sInspector.Stiffeners.mMaterial = m_StiffenerMaterial;

            ColumnBasesDesignResistance Column = new ColumnBasesDesignResistance(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_BeamData, m_BoltPattern, ThePlateData);
            
            // Gap arrays have one more entry than lines, so this is columns × rows. For example, 5
            // and 4 entries give 4 × 3 = 12.
            Column.NumberOfBolts = (m_BoltPattern.IntermedDistCols.Length - 1) * (m_BoltPattern.IntermedDistRows.Length - 1);
            Column.ShearForce = dF_vEd;
            Column.FlangeWeldThickness = fillerData.dWeldFlangeTopValue;
            Column.DesignTensionResistance = m_dFtEpRd;
            Column.ConcreteClass = m_sConcreteClass;
            
            // Compression and tension side offsets follow the moment sign. For positive moments,
            // slot 0 takes the bottom (or right) projection and slot 1 the top (or left); negative
            // moments swap them.
            if ((int) m_LoadDirection == 0)
            {
                Column.ColumnOffset[0] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
                Column.ColumnOffset[1] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            }
            else
            {
                Column.ColumnOffset[0] = m_dfM[nTorsorsIndex] > 0 ? m_dSecRightOffset : m_dSecLeftOffset;
                Column.ColumnOffset[1] = m_dfM[nTorsorsIndex] > 0 ? m_dSecLeftOffset : m_dSecRightOffset;
            }
            Column.LoadDirection = m_LoadDirection;
            Column.StiffenerInspector = sInspector;
            // Tensioned rows are all rows minus the outer lines counted from the array's end, in
            // the array's current order, which for negative moments is the reversed order left by
            // checkBolts_BasePlateCut.
            Column.NoOfTensionedBolts = m_BoltPattern.IntermedDistRows.Length - 1 - getNumberOfOuterBolts(m_BoltPattern, false); //nb. of rows of bolts in tension
            
            Column.FtrEd = m_dFtrEd;
            // Coefficient taken from the GroutLayerType table in setDefaultValues.
            Column.FrictionCoefficientGLayer = m_dGroutLayerValue; //SK: 0.3; SP: 0.2 Coefficient of friction between the grout layer and base plate
            // Adds an error paragraph when the section plastic modulus is zero; the check still
            // runs.
            if (Utils.Equals(m_BeamData.SectionPlasticModulus,0.0))
            {
                Report.AddParagraph("");
                Report.AddParagraph("");
                Report.AddParagraph(Prompts.Instance["BasePlateCut_ErrorMessage"].ToUpperInvariant(),AstDocReport.ParagraphStatus.Error);
            }

            nCheckResult |= (Column.CheckBeam(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet ? 2 : 3);

            //Use internal properties -> data provided in report referring to the last run
            m_dBeffFlange = Column.BeffFlange;
            m_dLeffFlange = Column.LeffFlange;
            m_dZCompression = Column.LeverArmBothCompression;
            m_dZTension = Column.LeverArmBothTension;
            m_nCaseDesignResistance = Column.CaseDesignResistance;
            m_dMjRd = Column.MjRd;
            m_dE = Column.E;

            ColumnStrengthCheck_Moment ColumnCheckM = new ColumnStrengthCheck_Moment(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_BeamData);

            ColumnCheckM.StiffenerInspector = sInspector;
            ColumnCheckM.LoadDirection = m_LoadDirection;
            ColumnCheckM.HalfOfStiffWidth = dHalfOfStiffWidth;

            // Column bending uses the moment magnitude, and its result maps to OK or
            // VERIFICATION_FAIL rather than 2 or 3.
            nCheckResult |= (((ColumnCheckM.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet ? (int)eJointStatus.kJointStatusOK : (int)eJointStatus.kJointStatusVERIFICATION_FAIL)));

            return (eJointStatus)nCheckResult;
        }
        
        /// <summary>
        /// Computes the rotational stiffness for one load case from the component results stored by
        /// the earlier checks, writes diagram images named per load case, and appends the case's
        /// output values to m_ConclusionDiagramValues.
        /// </summary>
        eJointStatus checkRotationalStiffness(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorIndex)
        {
            int nCheckResult = (int)eJointStatus.kJointStatusOK;

            double dfBottomBoltThk, dfBottomBoltThread, dfBottomBoltHead;
            // Fetches thickness values for the anchor set from its type, grade, assembly and
            // diameter. When a washer plate is created, its thickness is added to the first value.
            AstorBase.Instance.getBoltThicknesses(fillerData.strAnchorType, fillerData.strAnchorGrade,fillerData.strAnchorAssembly, BoltPattern.BoltDiameter, out dfBottomBoltThk, out dfBottomBoltThread, out dfBottomBoltHead);
           
            if (fillerData.nCreateWasherPlate != 0) dfBottomBoltThk += fillerData.dWasherThickness;
            // Anchor elongation length is 8 diameters, plus 2 plate thicknesses, plus the set
            // thickness, plus half the thread value. For example, d 20, plate 25, set 16 and
            // thread 30 give 160 + 50 + 16 + 15 = 241.
            double dfBoltElongation = 8.0 * BoltPattern.BoltDiameter + 2.0 * fillerData.dBaseThickness + dfBottomBoltThk + 0.5 * dfBottomBoltThread;

            RotationalStiffnessCheck CRotationalStiffnessCheck = new RotationalStiffnessCheck(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_BeamData, m_PlateMaterial, m_BeamData.Material);

            CRotationalStiffnessCheck.BeffTrWc = m_dBeffTrWc;
            CRotationalStiffnessCheck.M_col = m_dM_col;
            CRotationalStiffnessCheck.MinLeff_col = m_dLeffMin_col;
            CRotationalStiffnessCheck.MinLeff_plate = m_dLeffMin_plate;
            CRotationalStiffnessCheck.M_plate = m_dM_plate;
            CRotationalStiffnessCheck.Mx_plate = m_dMx_plate;
            CRotationalStiffnessCheck.FtrRd = m_dFtrRd;
            CRotationalStiffnessCheck.BoltElongation = dfBoltElongation;
            CRotationalStiffnessCheck.BeffFlange = m_dBeffFlange;
            CRotationalStiffnessCheck.LeffFlange = m_dLeffFlange;
            CRotationalStiffnessCheck.BoltElongation = dfBoltElongation;
            CRotationalStiffnessCheck.PlateThickness = fillerData.dBaseThickness;
            // The tension-side outer count and offset follow the moment sign as in the other
            // checks. For negative moments the row array is still reversed at this point.
            CRotationalStiffnessCheck.NumberOfOuterBolts[1] = (m_dfM[nTorsorIndex] > 0.0) ? getNumberOfOuterBolts(BoltPattern, false) : getNumberOfOuterBolts(BoltPattern, true);
            CRotationalStiffnessCheck.BoltVerticalBottomOffset = m_dfM[nTorsorIndex] > 0.0 ? m_dSecTopOffset : m_dSecBottomOffset;
            CRotationalStiffnessCheck.ConcreteClass = m_sConcreteClass;
            CRotationalStiffnessCheck.CaseDesignResistance = m_nCaseDesignResistance;
            CRotationalStiffnessCheck.MjRd = m_dMjRd;
            CRotationalStiffnessCheck.LeverArmBothCompression = m_dZCompression;
            CRotationalStiffnessCheck.LeverArmBothTension = m_dZTension;
            CRotationalStiffnessCheck.IsDevelopedPryingEffect = m_nIsDevelopedPryingEffect;
            CRotationalStiffnessCheck.IsOnExtension = m_nIsOnExtension;
            CRotationalStiffnessCheck.HrDistances = m_dHr;

            // Image names append the load case index, for example output name + "2.jpg" and +
            // "2Stiffness.jpg", so load cases do not overwrite each other.
            CRotationalStiffnessCheck.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + nTorsorIndex.ToString() + ".jpg";
            CRotationalStiffnessCheck.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + nTorsorIndex.ToString() + "Stiffness.jpg";
            CRotationalStiffnessCheck.CaseName = m_sCaseName[nTorsorIndex];
          
            nCheckResult |= (CRotationalStiffnessCheck.Check_BasePlateDesign(m_dfM[nTorsorIndex], m_dfN[nTorsorIndex], m_dE) == CheckState.eVerificationIsMet ? 2 : 3);

            // Appended in loop order, so list index k matches m_sCaseName[k] for the conclusion
            // diagram.
            m_ConclusionDiagramValues.Add(CRotationalStiffnessCheck.OutputValues);

            // sign of Moment depends on compression/tension side: the rows reversed by checkBolts_BasePlateCut are restored.
            if (m_dfM[nTorsorIndex] < 0.0)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return (eJointStatus)nCheckResult;
        }

        /// <summary>
        /// Reads every joint parameter into a fresh JointFillerData, with a default for each absent
        /// value. Several defaults come from global settings or from m_BeamData, which
        /// setDefaultValues must already have filled.
        /// </summary>
        void readFillerData(out JointFillerData fillerData)
        {
            fillerData = new JointFillerData ();
            fillerData.dBaseThickness = (double) Utils.getJointParameter(m_joint, "BaseThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nDirection = (int) Utils.getJointParameter(m_joint, "Direction", 0);
            fillerData.nBaseLayout = (int) Utils.getJointParameter(m_joint, "BaseLayout", 0);
            fillerData.nBaseProjEqual = (int) Utils.getJointParameter(m_joint, "BaseProjEqual", 1);
            fillerData.dBaseProj1 = (double) Utils.getJointParameter(m_joint, "BaseProj1", 0.0);
            fillerData.dBaseProj2 = (double) Utils.getJointParameter(m_joint, "BaseProj2", 0.0);
            fillerData.dBaseProj3 = (double) Utils.getJointParameter(m_joint, "BaseProj3", 0.0);
            fillerData.dBaseProj4 = (double) Utils.getJointParameter(m_joint, "BaseProj4", 0.0);
            
            fillerData.dBaseLength =  (double)Utils.getJointParameter(m_joint, "BaseLength", 100.0);
            fillerData.dBaseWidth = (double)Utils.getJointParameter(m_joint, "BaseWidth", 100.0);
            fillerData.dOffsetParallelWeb = (double)Utils.getJointParameter(m_joint, "OffsetParallelWeb", 0.0);
            fillerData.dOffsetParallelFlange = (double)Utils.getJointParameter(m_joint, "OffsetParallelFlange", 0.0);
            // With UseRealAnchor 1, the anchor defaults come from the anchor default record named
            // by the AnchorDefaultKey setting; otherwise they come from the anchor defaults group.
            // Either way, values stored on the joint take precedence.
            int nAnchorUseRealData = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", 0);
            if (nAnchorUseRealData == 1)
            {
                int nDefaultKey = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
                string sStandard,sQuality,sSet; double dDimension, dFry;//dFry - only for Steelwork
                ASDefaultsProvider.Instance.GetAnchorDefaults(nDefaultKey, out sStandard, out sQuality, out sSet, out dDimension, out dFry);

                fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", dDimension);
                fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", sStandard);
                fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", sQuality);
                fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", sSet);
            }
            else
            {
                fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(402, "Diameter"));
                fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", ASDefaultsProvider.Instance.GetDefaultString(402, "Standard"));
                fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", ASDefaultsProvider.Instance.GetDefaultString(402, "Material"));
                fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", ASDefaultsProvider.Instance.GetDefaultString(402, "Set"));
            }
            fillerData.nHoleToleranceDefinition =  (int)Utils.getJointParameter(m_joint,"HoleToleranceDefinition",0);
            fillerData.dToleranceValue = (double)Utils.getJointParameter(m_joint, "ToleranceValue", ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance"));
            fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherThickness = (double)Utils.getJointParameter(m_joint, "WasherThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            
            fillerData.nColumnNumber =  (int)Utils.getJointParameter(m_joint,"ColumnNumber",2);
            // The default column spacing comes from the section width and the default row spacing
            // from half the section height, through the rounding helpers.
            double EleW = Utils.roundValueDown((double)m_BeamData.W, 50.0);
            fillerData.dColumnInterDist = (double)Utils.getJointParameter(m_joint, "ColumnInterDist", EleW);
            fillerData.dColumnOffset = (double)Utils.getJointParameter(m_joint, "ColumnOffset", 0.0);
            fillerData.nColumnGroup2 = (int)Utils.getJointParameter(m_joint, "ColumnGroup2", 0);
            fillerData.nColumn2Number = (int)Utils.getJointParameter(m_joint, "Column2Number", 0);
            fillerData.dColumn2Dist = (double)Utils.getJointParameter(m_joint, "Column2Dist", 75.0);
            fillerData.dColumn2InterDist = (double)Utils.getJointParameter(m_joint, "Column2InterDist", 75.0);
            fillerData.nRemoveCenterBolts = (int)Utils.getJointParameter(m_joint, "RemoveBolts",0);
            
            fillerData.nRowNumber = (int)Utils.getJointParameter(m_joint, "RowNumber", 2);
            double EleH = Utils.roundValueUp((double)m_BeamData.H / 2, 20);
            fillerData.dRowInterDist = (double)Utils.getJointParameter(m_joint,"RowInterDist", EleH);
            fillerData.dRowOffset = (double)Utils.getJointParameter(m_joint,"RowOffset", 0.0);
            fillerData.nRowGroup2 = (int)Utils.getJointParameter(m_joint,"RowGroup2", 0);
            fillerData.nRow2Number = (int)Utils.getJointParameter(m_joint,"Row2Number", 0);
            fillerData.dRow2Dist = (double)Utils.getJointParameter(m_joint,"Row2Dist", 100.0);
            fillerData.dRow2InterDist = (double)Utils.getJointParameter(m_joint,"Row2InterDist", 75.0);

            fillerData.dWeldWebValue = (double)Utils.getJointParameter(m_joint, "WeldWebValue", 4.0);
            fillerData.nAllAround = (int)Utils.getJointParameter(m_joint, "AllAround", 0);
            fillerData.dWeldFlangeTopValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeTopValue", 4.0);
            fillerData.dWeldFlangeBottomValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeBottomValue", 4.0);

            // The int parameter is stored into a double field; later code compares it with 1.0.
            fillerData.nCreateLevelingPlate = (int)Utils.getJointParameter(m_joint, "CreateLevelingPlate", 0);
            fillerData.dLevelingThickness = (double)Utils.getJointParameter(m_joint, "LevelingThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
         
            // The shim counts are read as ints and widened into the double fields.
            fillerData.nShimNumber1 =  (int)Utils.getJointParameter(m_joint, "ShimNumber1", 0);
            fillerData.dShimThick1 =  (double)Utils.getJointParameter(m_joint, "ShimThick1", 3.0);
            fillerData.nShimNumber2 =  (int)Utils.getJointParameter(m_joint, "ShimNumber2", 0);
            fillerData.dShimThick2 =  (double)Utils.getJointParameter(m_joint, "ShimThick2", 3.0);
            fillerData.nShimNumber3 =  (int)Utils.getJointParameter(m_joint, "ShimNumber3", 0);
            fillerData.dShimThick3 =  (double)Utils.getJointParameter(m_joint, "ShimThick3", 3.0);
            fillerData.nShimNumber4 =  (int)Utils.getJointParameter(m_joint, "ShimNumber4", 0);
            fillerData.dShimThick4 =  (double)Utils.getJointParameter(m_joint, "ShimThick4", 3.0);
            
            double dfDefaultStiffenerThicknessBasedOnWeb = 0.0, dWebThk = 0.0;
           
            // The default inside corner size for web stiffeners comes from the chamfer settings,
            // not the fillet settings, for this profile.
            getDefaultChamferSize(out dfDefaultStiffenerThicknessBasedOnWeb, false);
            dWebThk = m_BeamData.tw;
            fillerData.nCreateWebStiffener = (int)Utils.getJointParameter(m_joint, "CreateWebStiffener", 0);
            fillerData.nWebStiffLocation = (int)Utils.getJointParameter(m_joint, "WebStiffLocation", 0);
            fillerData.dfWebStiffThick = (double)Utils.getJointParameter(m_joint, "WebStiffThick", dWebThk);
            fillerData.dfWebStiffWidth = (double)Utils.getJointParameter(m_joint, "WebStiffWidth", 50.0);
            fillerData.dfWebStiffHeight = (double)Utils.getJointParameter(m_joint, "WebStiffHeight", 100.0);
            fillerData.nWebStiffCornerFinishInside = (int)Utils.getJointParameter(m_joint, "WebStiffCornerFinishInside", 0);
            fillerData.dfWebStiffSizeInside = (double)Utils.getJointParameter(m_joint, "WebStiffSizeInside", dfDefaultStiffenerThicknessBasedOnWeb);
            fillerData.dfWebStiffOutsideChHeight =  (double)Utils.getJointParameter(m_joint,"WebStiffOutsideChHeight" , 0.0);
            fillerData.dfWebStiffOutsideChWidth =  (double)Utils.getJointParameter(m_joint, "WebStiffOutsideChWidth", 0.0);

            fillerData.nCreateMiddleStiffener = (int)Utils.getJointParameter(m_joint, "CreateMiddleStiffener", 0);
            fillerData.dfMiddleStiffThick = (double)Utils.getJointParameter(m_joint, "MiddleStiffThick", dWebThk);
            fillerData.dfMiddleStiffWidth = (double)Utils.getJointParameter(m_joint, "MiddleStiffWidth", 50.0);
            fillerData.dfMiddleStiffHeight = (double)Utils.getJointParameter(m_joint, "MiddleStiffHeight", 0.0);
            fillerData.nMiddleStiffCornerFinishInside = (int)Utils.getJointParameter(m_joint, "MiddleStiffCornerFinishInside", 0);
            fillerData.dfMiddleStiffSizeInside = (double)Utils.getJointParameter(m_joint, "MiddleStiffSizeInside", 0.0);
            fillerData.dfMiddleStiffOutsideChHeight = (double)Utils.getJointParameter(m_joint, "MiddleStiffOutsideChHeight", 0.0);
            fillerData.dfMiddleStiffOutsideChWidth = (double)Utils.getJointParameter(m_joint, "MiddleStiffOutsideChWidth", 0.0);

            fillerData.nCreateOutsideStiffener = (int)Utils.getJointParameter(m_joint, "CreateOutsideStiffener", 0);
            fillerData.dfOutsideStiffThick =  (double)Utils.getJointParameter(m_joint, "OutsideStiffThick", 0.0);
            fillerData.dfOutsideStiffLength =  (double)Utils.getJointParameter(m_joint, "OutsideStiffLength", 0.0);
            fillerData.dfOutsideStiffHeight =  (double)Utils.getJointParameter(m_joint, "OutsideStiffHeight", 0.0);

            fillerData.nCreateFlangeStiffener =  (int)Utils.getJointParameter(m_joint, "CreateFlangeStiffener", 0);
            fillerData.dfFlangeStiffThick =  (double)Utils.getJointParameter(m_joint, "FlangeStiffThick", 0.0);
            fillerData.dfFlangeStiffWidth =  (double)Utils.getJointParameter(m_joint, "FlangeStiffWidth", 0.0);
            fillerData.dfFlangeStiffHeight =  (double)Utils.getJointParameter(m_joint, "FlangeStiffHeight", 0.0);
            fillerData.nFlangeStiffCornerFinishInside =  (int)Utils.getJointParameter(m_joint, "FlangeStiffCornerFinishInside", 0);
            fillerData.dfFlangeStiffSizeInside =  (double)Utils.getJointParameter(m_joint, "FlangeStiffSizeInside", 0.0);
            fillerData.dfFlangeStiffOutsideChHeight =  (double)Utils.getJointParameter(m_joint, "FlangeStiffOutsideChHeight", 0.0);
            fillerData.dfFlangeStiffOutsideChWidth =  (double)Utils.getJointParameter(m_joint, "FlangeStiffOutsideChWidth", 0.0);
            
            fillerData.dOrigX =  (double)Utils.getJointParameter(m_joint, "OrigX", 0.0); 
            fillerData.dOrigY =  (double)Utils.getJointParameter(m_joint, "OrigY", 0.0); 
            fillerData.dOrigZ =  (double)Utils.getJointParameter(m_joint, "OrigZ", 0.0);
            fillerData.dNormX =  (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
            fillerData.dNormY =  (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
            fillerData.dNormZ =  (double)Utils.getJointParameter(m_joint, "NormZ", 1.0);
            fillerData.nSecondaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
        }

        /// <summary>
        /// Returns two row indices. The first is how many rows lie within the top projection. The
        /// second is the last row index minus the number of leading gap sums that exceed the top
        /// projection plus the section height. Example: rows [40, 60, 200, 60, 40], top 120 and H
        /// 200 give 2; of the sums 40, 100, 300 and 360 only 360 exceeds 320, giving 5 − 1 − 1 = 3.
        /// </summary>
        void getColumnFlangeIndexes(RectangularBoltPattern BoltPattern,out ArrayList ColumnFlangeList)
        {
            ColumnFlangeList = new ArrayList();
            
            double _dist = 0.0; //to be cumulative
            int _i = 0;
            int _j = 0;
            double dfBeamH = m_BeamData.H;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                _dist += BoltPattern.IntermedDistRows[i];
                if (_dist < m_dSecTopOffset) _i++; else break;
            }
            _dist = 0.0; //to be cumulative
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                _dist += BoltPattern.IntermedDistRows[i];
                if (_dist > m_dSecTopOffset + dfBeamH) _j++;
            }
            
            ColumnFlangeList.Add(_i);
            ColumnFlangeList.Add(BoltPattern.IntermedDistRows.Length - 1 - _j);
        }

        /// <summary>
        /// Returns true when at least one non-empty column set meets a non-empty row set. A column
        /// set is the main columns or a present leading or trailing second group, and the same
        /// holds for rows. The nine combinations are all covered; for example, no main columns, a
        /// trailing column group of 2 and 2 main rows still return true.
        /// </summary>
        bool areBolts(JointFillerData fillerData)
        {
            bool retState = false;
              
            bool cond1, cond2, cond3, cond4, cond5, cond6, cond7, cond8, cond9;
            cond1 = cond2 = cond3 = cond4 = cond5 = cond6 = cond7 = cond8 = cond9 = false;

            bool bCO1, bCO2, bRO1, bRO2;
            bCO1 = bCO2 = bRO1 = bRO2 = false;

            if (1 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2) if (0 != fillerData.nColumn2Number) bCO1 = true;
            if (2 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2) if (0 != fillerData.nColumn2Number) bCO2 = true;
            if (1 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2) if (0 != fillerData.nRow2Number) bRO1 = true;
            if (2 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2) if (0 != fillerData.nRow2Number) bRO2 = true;

            if (0 != fillerData.nColumnNumber && 0 != fillerData.nRowNumber) cond2 = true;
            if (bCO1 && 0 != fillerData.nRowNumber) cond4 = true;
            if (bCO2 && 0 != fillerData.nRowNumber) cond7 = true;
            if (0 != fillerData.nColumnNumber & bRO1) cond3 = true;
            if (0 != fillerData.nColumnNumber & bRO2) cond6 = true;
            
            if (bCO1 & bRO1) cond5 = true;
            if (bCO2 & bRO1) cond8 = true;
            if (bCO1 & bRO2) cond7 = true;
            if (bCO2 & bRO2) cond9 = true;

            if ((cond2 || cond4 || cond7 || cond3 || cond6 || cond5 || cond8 || cond9)) retState = true;
            
            return retState;
        }

        void getDefaultChamferSize(out double dfChamferSize, bool bCornerFinish)
        {
            IProfType profType = ((Beam)m_joint.InputObjects[0]).getProfType();
            double dfRadius = 0.0;
           
            dfRadius = m_BeamData.R;
            string sType, sI_O, sSubType;

            profType.getSectionClass(out sType, out sI_O, out sSubType);
            int calc = 0;
            double dfIncr = 0.0;
            //calc = 0 -> Chamfer(value in DB)
            //calc = 1 -> Chamfer(radius of beam)
            //calc = 2 -> Chamfer(web thickness)
            if ("U" == sType) //$NON-NLS-1$
            {
                if (!bCornerFinish)
                {
                    calc = ASDefaultsProvider.Instance.GetDefaultInt(0, "StiffenerChamferCalcU");
                    dfChamferSize = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerChamferValueU");
                    dfIncr = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerChamferIncrU");
                }
                else
                {
                    calc = ASDefaultsProvider.Instance.GetDefaultInt(0, "StiffenerFilletCalcU");
                    dfChamferSize =  ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFilletValueU");
                    dfIncr = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFilletIncrU");
                }
            }
            else
            {
                if (!bCornerFinish)
                {
                    calc = ASDefaultsProvider.Instance.GetDefaultInt(0, "StiffenerChamferCalcI");
                    dfChamferSize =  ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerChamferValueI");
                    dfIncr = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerChamferIncrI");
                }
                else
                {
                    calc = ASDefaultsProvider.Instance.GetDefaultInt(0, "StiffenerFilletCalcI");
                    dfChamferSize = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFilletValueI");
                    dfIncr = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFilletIncrI");
                }
            }
            switch (calc)
            {
                case 1:
                    {
                        if (dfRadius > 0)
                            dfChamferSize = dfRadius;
                    }
                    break;
                case 2:
                    {
                        if (dfRadius > 0)
                        {
                            if (Math.Abs(dfIncr) < 0.000001) return;
                            // Rounds the radius up to the next multiple of the increment. For
                            // example, radius 13 with step 5 gives floor(18/5) = 3 and 2×5 = 10 ≠
                            // 13, so the size is 15. When the radius already is a multiple, such
                            // as 10, the stored value is kept, as it is when the step is near
                            // zero.
                            int nIncr = (int)Math.Floor((dfRadius + dfIncr) / dfIncr);
                            if (Math.Abs((nIncr - 1) * dfIncr - dfRadius) >= 0.000001)
                                dfChamferSize = nIncr * dfIncr;
                        }
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Returns the bolt count for each row over all rows, second groups included. For example,
        /// 2 main rows, a row group of 1 on both sides and 3 columns give {3,3,3,3}. With center
        /// removal in effect, only the main grid is described: first and last rows full, the rest 2
        /// each, so 4×4 gives {4,2,2,4}, 12 bolts.
        /// </summary>
        int[] GetBoltsIndex(JointFillerData fillerData, out bool removeChenterBolts)
        {
            int nColumnNumber = fillerData.nColumnNumber +
                (1 == fillerData.nColumnGroup2 || 2 == fillerData.nColumnGroup2 ? fillerData.nColumn2Number : 0) +
                (3 == fillerData.nColumnGroup2 ? 2 * fillerData.nColumn2Number : 0);

            int nRowNumber = fillerData.nRowNumber +
                (1 == fillerData.nRowGroup2 || 2 == fillerData.nRowGroup2 ? fillerData.nRow2Number : 0) +
                (3 == fillerData.nRowGroup2 ? 2 * fillerData.nRow2Number : 0);
            int nNumberOfBolts = nColumnNumber * nRowNumber;
            removeChenterBolts = false;
                if ((fillerData.nRemoveCenterBolts == 1 && fillerData.nColumnNumber > 2 && fillerData.nRowNumber > 2))
                {
                    removeChenterBolts = true;
                    nNumberOfBolts -= (fillerData.nRowNumber - 2) * (fillerData.nColumnNumber - 2);
                }

            int[] RowsColumns;
            if (removeChenterBolts)
            {
                RowsColumns = new int[fillerData.nRowNumber];
                for (int i = 0; i < RowsColumns.Length; i++)
                {
                    if (i == 0 || i == RowsColumns.Length - 1)
                        RowsColumns[i] = fillerData.nColumnNumber;
                    else RowsColumns[i] = 2;
                }
            }
            else RowsColumns = (int[])ArrayList.Repeat(nColumnNumber, nRowNumber).ToArray(typeof(int)); //dim (totalNbRow,totalNbCol)
            return RowsColumns;
        }

        /// <summary>
        /// Builds the single anchor summary row for the report, counting bolts as the sum of
        /// GetBoltsIndex; when the count is zero an empty list is returned.
        /// </summary>
        List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            bool removeChenterBolts;
            BoltInfo BoltProperties = new BoltInfo();
                BoltProperties.Name = AstorJointsCalculation.Instance.getBoltName(2);
                BoltProperties.BoltType = fillerData.strAnchorType;
                BoltProperties.Diameter = fillerData.dAnchorDiameter;
                BoltProperties.Number = GetBoltsIndex(fillerData, out removeChenterBolts).Sum();
                BoltProperties.Grade = fillerData.strAnchorGrade;
                BoltProperties.Assembly = fillerData.strAnchorAssembly;
                BoltProperties.HoleDiameter = fillerData.dToleranceValue;
                double area;
                // The tensile stress area is looked up from the anchor type and diameter.
                Utils.getBoltTensileStressArea(BoltProperties.BoltType, BoltProperties.Diameter, out area);
                BoltProperties.Area = area;
            if (BoltProperties.Number != 0)
                return new List<BoltInfo>() { BoltProperties };
            return new List<BoltInfo>();
        }
    }
}
