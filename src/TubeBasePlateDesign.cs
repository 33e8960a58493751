/*
 * Runs a code check of a tube column base plate joint and writes its conclusion and detailed
 * reports. The host assigns Joint and calls CheckJoint. CheckJoint loads settings and per-case
 * forces, reads the plate, anchor, stiffener and shim parameters into a JointFillerData, and turns
 * the plate projections into the four m_dSec*Offset fields. For each load case it builds one bolt
 * pattern, either rectangular (merged from an upper and a side group) or round (a bolt circle),
 * and runs bolt, base-plate bending, weld, column-base and rotational-stiffness checks in that
 * order. Fields carry results from earlier checks into later ones, and the case statuses are
 * OR-combined into the returned status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using System.Runtime.InteropServices;
using Math = System.Math;
using System.Linq;

namespace EC3JointDesign
{
    /// <summary>
    /// COM-visible module object the host drives through INodeStressAppModule. One instance keeps
    /// its settings, forces, materials and intermediate check results in fields between calls, so a
    /// CheckJoint run always refills them before use.
    /// </summary>
    [ComVisible(true)]
    [Guid("F72F1178-4086-4205-9C39-C09C0B1A6B52")]
    public class TubeBasePlateDesign : INodeStressAppModule
    {
        /// <summary>
        /// Flat copy of the joint parameters that readFillerData fills. Being a struct, it is
        /// copied into each helper by value, so a helper that overwrites projections changes only
        /// its own copy.
        /// </summary>
        private struct JointFillerData
        {
            public int nPlateShape;
            public double dThicknessPlate1;
            public double dfAnchorDiameter;
            public string strAnchorType;
            public string strAnchorGrade;
            public string strAnchorAssembly;
            public int nPlateLayout;
            public int nProjEqual;
            public double dPlateProj1;
            public double dPlateProj2;
            public double dPlateProj3;
            public double dPlateProj4;
            public double dPlateLength;
            public double dPlateWidth;
            public int nUpperVertLayout;
            public double dUpperVertDistance;
            public double dUpperVertEdgeDistance;
            public int nUpperNumberOfBoltsSide1;
            public int nUpperHorizLayout;
            public double dUpperHorizDistance;
            public double dUpperHorizEdgeDistance1;
            public double dUpperHorizEdgeDistance2;
            public int nSideHorizLayout;
            public double dSideHorizDistance;
            public double dSideHorizEdgeDistance;
            public int nSideNumberOfBoltsSide1;
            public int nSideLayout;
            public double dSideDistance;
            public double dSideEdgeDistance1;
            public double dSideEdgeDistance2;
            public int nCreateWasherPlate;
            public double dWasherThickness;
            public double dWeldEndplateTubeValue;
            public int nCreateStiff1;
            public int nStiffLayout1;
            public double dStiffThickness1;
            public double dStiffWidthBottom1;
            public double dStiffWidthTop;
            public double dStiffHeight;
            public double dStiffBottomCrop;
            public int nStiffCornerFinish;
            public double dStiffCornerSize;
            public int nCreateLevelingPlate;
            public double dLevelingThickness;
            public int nShimNumber1;
            public double dShimThick1;
            public int nShimNumber2;
            public double dShimThick2;
            public int nShimNumber3;
            public double dShimThick3;
            public double nShimNumber4;
            public double dShimThick4;
        };

        /// <summary>
        /// Created in CheckJoint after setDefaultValues and read through GenericString. Code that
        /// formats strings before CheckJoint has run would see null.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        private StressModuleJoint m_joint;
        private DesignSystem m_DesignSystem;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        /// <summary>
        /// Only stored and returned through RecalculateSimpleMaxTorsor; nothing in this class reads
        /// it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
        private string m_sConcreteClass;
        private eStandardEN m_StandardEN;
        private eSteel m_Steel;
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// m_sCaseName, m_dfM, m_dfV and m_dfN are filled together by computeTheEfforts and share
        /// one index per load case. The index i in CheckJoint and nTorsorsIndex in the checks
        /// address all four arrays at once.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfM;
        private double[] m_dfV;
        private double[] m_dfN;
        /// <summary>
        /// Plate and stiffener materials are reset to the default plate material on every
        /// setDefaultValues call. Shim and leveling materials are only assigned when a created
        /// object with a matching role is found, and checkColumn treats null as "not present".
        /// </summary>
        private Material m_PlateMaterial;
        private Material m_StiffenerMaterial;
        private Material m_ShimPlateMaterial;
        private Material m_LevelingPlateMaterial;
        /// <summary>
        /// From m_nIsDevelopedPryingEffect down to m_dMx_plate, these fields are written by
        /// checkBolts_BasePlateCut and read by checkRotationalStiffness for the same load case.
        /// m_dFtEpRd and m_dFtrEd also feed checkColumn.
        /// </summary>
        private int[] m_nIsDevelopedPryingEffect;
        private int[] m_nIsOnExtension;
        /// <summary>
        /// Minimum bolt shear resistance taken from checkBolts. checkColumn passes it on as the
        /// shear force, so checkBolts must run first for each case.
        /// </summary>
        private double m_dF_vEd;
        private double[] m_dFtEpRd;
        private double[] m_dFtrEd;
        private double[] m_dFtrRd;
        private double[] m_dZCompression;
        private double[] m_dZTension;
        private double[] m_dBeffTrWc;
        private double[] m_dHr;
        private double[] m_dLeffMin_col;
        private double[] m_dLeffMin_plate;
        private double m_dM_col;
        private double m_dM_plate;
        private double m_dMx_plate;
        /// <summary>
        /// Projections of the plate beyond the tube section, set by getPlateOffsets. Top/Bottom are
        /// measured across the section width W, and Left/Right along the section height H. Every
        /// bolt-pattern builder and check reads them, so getPlateOffsets must run before the case
        /// loop.
        /// </summary>
        private double m_dSecBottomOffset;
        private double m_dSecTopOffset;
        private double m_dSecLeftOffset;
        private double m_dSecRightOffset;
        private eLoadDirection m_LoadDirection;
        /// <summary>
        /// Value picked from a two-entry table by the GroutLayerType setting and handed to the
        /// column-base check as the grout layer friction coefficient.
        /// </summary>
        private double m_dGroutLayerValue;
        /// <summary>
        /// Results of the column-base check in checkColumn (effective flange width and length,
        /// lever arms, resistance case, MjRd, E). checkRotationalStiffness consumes them afterwards
        /// for the same load case.
        /// </summary>
        private double m_dBeffFlange;
        private double m_dLeffFlange;
        private int m_nCaseDesignResistance;
        private double m_dMjRd;
        private double m_dE;
        /// <summary>
        /// Outer bolt-line counts from getNumberOfOuterBoltsSpecificCases, recomputed per load case
        /// from the sign of the moment. The "Rows" pair is a copy of the first pair and goes to
        /// checkBolts; the first pair goes to checkBolts_BasePlateCut.
        /// </summary>
        private int m_nNumberOfUpperOuterBolts;
        private int m_nNumberOfLowerOuterBolts;
        private int m_nNumberOfUppOuterRowsBolts;
        private int m_nNumberOfLowOuterRowsBolts;

        /// <summary>
        /// Weld thickness rows for the summary table. They are cleared at the start of each
        /// CheckJoint, and checkWelds adds one entry only for the first load case.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        private ProfileData m_BeamData;
        /// <summary>
        /// One list of stiffness diagram values per load case, appended by checkRotationalStiffness
        /// in case order and cleared at the start of CheckJoint.
        /// </summary>
        private List<List<double>> m_ConclusionDiagramValues;

        /// <summary>
        /// Sets starting values. setDefaultValues overwrites nearly all of them from the joint's
        /// stored module data at the start of every CheckJoint.
        /// </summary>
        public TubeBasePlateDesign()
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
            m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;
            m_dGroutLayerValue = 0;
            m_WeldsThickness = new List<WeldInfo>();
            m_ConclusionDiagramValues = new List<List<double>>();
        }

        ~TubeBasePlateDesign() { }

        #region INodeStressAppModule Implementation
        /// <summary>
        /// Must be assigned before any method that builds pages, reads parameters or checks. Those
        /// methods dereference m_joint without a null test; only InitializeDesignModuleData guards
        /// it.
        /// </summary>
        public StressModuleJoint Joint { get { return m_joint; } set { m_joint = value; } }

        public string ModuleName { get { return "EC3 Design"; } }

        public string Standard { get { return "Standard"; } set { } }

        /// <summary>
        /// The engine has no external dependency to probe, so it reports itself as available
        /// unconditionally.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is not implemented; GetProcessingModes reports it as unavailable, matching this
        /// NONE status.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// With no joint assigned yet, there is nothing to initialize, so it returns quietly
        /// instead of passing null on.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
            {
                return;
            }

            Utils.InitializeEC3JointDesignData((StressModuleJoint)m_joint, this);
        }

        /// <summary>
        /// Disposes the dialogs created by GetUserPages and GetUserSettingsPages and clears the
        /// references, so a second call or a later rebuild does not touch disposed controls.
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

        /// <summary>
        /// Counterpart of GetUserTorsorsPage, with the same dispose-and-null pattern for the simple
        /// torsors dialog.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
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

        public string GetExportName()
        {
            return "";
        }

        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// Builds the report file name from the module output base name. The quick report always
        /// uses .txt. Otherwise the stored ReportFormat value picks the extension: 0 gives .rtf and
        /// any other value gives .html. As a side effect, m_DetailedReportFormat is updated to
        /// match.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }

            // Reads the stored ReportFormat module value. If none exists yet, it is initialized
            // from the defaults entry, so a fresh joint follows the global default.
            int nDefaultReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nDefaultReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            else
            {
                m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
                return m_joint.GetModuleOutputFileName(this) + ".html";
            };
        }

        /// <summary>
        /// Only checking and load-case use are offered; presizing, import and export are reported
        /// as unavailable.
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
        /// Creates the torsors dialog and hands its window handle to a host rule page. The dialog
        /// stays referenced in m_pTorsorsPage until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);
            RulePage pageTorsor = m_joint.CreateRulePage();
            pageTorsor.title = 88136;
            pageTorsor.hWnd = (long)m_pTorsorsPage.Handle;
            pagesRet.Add(pageTorsor);
        }

        /// <summary>
        /// Same pattern as GetUserPages for the settings dialog; the numeric ids passed to the host
        /// are used as they stand.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage pageSettings = m_joint.CreateRulePage();
            pageSettings.title = 88140;
            pageSettings.hWnd = (long)m_SettingsPage.Handle;
            pagesSettingsRet.Add(pageSettings);
        }

        /// <summary>
        /// Embeds the simple torsors dialog into the page supplied by the host; FreeUserTorsorsPage
        /// releases it.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (long)m_SimpleTorsorsPage.Handle;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Entry point of a check run. It validates the inputs, loads settings and forces, reads
        /// the geometry, runs the per-case checks and writes the report files. Returns NONE when
        /// the inputs or forces are not usable; otherwise returns OK OR-combined with any
        /// VERIFICATION_FAIL from the checks.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            // Both collections are cleared here because a previous run's weld rows and diagram
            // values would otherwise be reported again.
            m_WeldsThickness.Clear();
            m_ConclusionDiagramValues.Clear();
            eJointStatus jointStatus = eJointStatus.kJointStatusNONE;

            // The joint must have exactly one input object (the column), or two when a secondary
            // concrete object is attached. For example, SecondaryConcreteObject = 1 with only one
            // input returns NONE before any report is built.
            int nSecondaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
            if ((nSecondaryConcreteObject == 0 && (int)m_joint.InputObjects.Count != 1) || (nSecondaryConcreteObject == 1 && (int)m_joint.InputObjects.Count != 2))
            {
                return jointStatus;
            }

            jointStatus = eJointStatus.kJointStatusOK;

            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));

            Report.Name = Prompts.Instance["TubeBasePlate_ReportTitle"];

            bool bShowLoadCaseName;

            // Must run before anything that reads m_dfM/m_dfN/m_dfV, m_sCaseName, m_BeamData or
            // the materials, because it fills all of them.
            setDefaultValues(true, out bShowLoadCaseName);

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["TubeBasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // The first concrete entry name comes from a fixed resource id. A second name is added
            // only when a secondary concrete object is present as input 1.
            List<string> nameConcreteElements = new List<string>();
            nameConcreteElements.Add(AstCrtlDb.Instance.readUPS_PRP(130001));
            if (nSecondaryConcreteObject == 1)
            {
                nameConcreteElements.Add(UtilsBase.getConcreteElemNameForTable(m_joint.InputObjects[1]));
            }
            UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, nameConcreteElements);
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            // When the input forces fail validation, the run stops with NONE, and no report file
            // is generated for this run.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
            {
                return eJointStatus.kJointStatusNONE;
            }

            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3TubeBasePlate_NSAModule");

            // readFillerData needs m_BeamData from setDefaultValues, and getPlateOffsets needs the
            // filled parameters. The offsets it sets are read by every bolt-pattern builder in the
            // loop, so this order is required.
            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);
            getPlateOffsets(fillerData);

            // One pass per load case. The bolt pattern is rebuilt for each case because
            // checkBolts_BasePlateCut may reverse its arrays and the bolt index array for a
            // negative moment.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                // Plate shape 0 is rectangular: the upper and side bolt groups are built
                // separately and merged. Any other value is handled as a round plate with bolts on
                // a circle.
                if (fillerData.nPlateShape == 0)
                {
                    int[] nBoltIndex;
                    RectangularBoltPattern boltPatternUpper;
                    getBoltPatternUpper(fillerData, out boltPatternUpper);

                    RectangularBoltPattern boltPatternSide;
                    getBoltPatternSide(fillerData, out boltPatternSide);

                    RectangularBoltPattern boltPattern;
                    ComputeBoltPatternRectangularPlate(boltPatternSide, boltPatternUpper, out boltPattern, out nBoltIndex);

                    // Sets the outer-bolt counts for this case's moment sign. It must precede
                    // checkBolts and checkBolts_BasePlateCut, which read those counts.
                    getNumberOfOuterBoltsSpecificCases(false, null, boltPattern, i);

                    // Order matters. checkBolts sets m_dF_vEd, checkBolts_BasePlateCut sets the
                    // resistances and geometry fields, and checkColumn uses both and sets MjRd and
                    // the lever arms. checkRotationalStiffness then consumes all of these.
                    jointStatus |= checkBolts(Report, fillerData, boltPattern, 0.0, nBoltIndex, i, false);
                    jointStatus |= checkBolts_BasePlateCut(Report, fillerData, boltPattern, nBoltIndex, false, i);

                    jointStatus |= checkWelds(Report, fillerData, false, i);
                    jointStatus |= checkColumn(Report, fillerData, boltPattern, nBoltIndex, false, i);

                    jointStatus |= checkRotationalStiffness(Report, boltPattern, fillerData, nBoltIndex, false, i);
                }
                else
                {
                    RectangularBoltPattern boltPattern;
                    int[] nBoltsIndex;
                    double spacingBetween2Bolts;
                    getBoltPatternRound(fillerData, out boltPattern, out spacingBetween2Bolts, out nBoltsIndex);

                    getNumberOfOuterBoltsSpecificCases(true, nBoltsIndex, boltPattern, i);

                    jointStatus |= checkBolts(Report, fillerData, boltPattern, spacingBetween2Bolts, nBoltsIndex, i, true);
                    jointStatus |= checkBolts_BasePlateCut(Report, fillerData, boltPattern, nBoltsIndex, true, i);

                    jointStatus |= checkWelds(Report, fillerData, true, i);
                    jointStatus |= checkColumn(Report, fillerData, boltPattern, nBoltsIndex, true, i);

                    jointStatus |= checkRotationalStiffness(Report, boltPattern, fillerData, nBoltsIndex, true, i);
                }
            }

            // After all cases, the report gets the capacity parameters, weld and bolt summaries,
            // conclusion and diagram. GetBoltProperties reuses the fillerData read before the
            // loop.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), true);
            UtilsBase.addConclusion(Report, jointStatus);
            EC3Utils.addConclusionDiagram(this, Report, m_UnitFormattableString.UnitsManager, m_dfM, m_ConclusionDiagramValues, m_sCaseName);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // Only the .txt conclusion is written; the setting only chooses between the conclusion
            // and the short layout.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
            {
                Report.GenerateConclusionReport((string)m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport((string)m_joint.GetModuleOutputFileName(this) + ".txt");
            }

            // The detailed report is written as RTF or HTML depending on the format loaded in
            // setDefaultValues.
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
            {
                Report.GenerateDetailedRTFReport((string)m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport((string)m_joint.GetModuleOutputFileName(this) + ".html");
            }

            return jointStatus;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Plain stored value exposed to the host; this class never reads it.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }
        #endregion

        /// <summary>
        /// Reloads all per-run settings from the joint's module data, storing defaults where
        /// nothing is stored yet. It also computes the load cases, loads the column profile and
        /// resolves the materials. bShowLoadCaseName is set to false only when the single case name
        /// starts with "SimpleMax".
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            // Module settings are stored as integers and cast to their enums here. A stored value
            // outside an enum's range would still be cast without a check.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            int nSecondaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
            // When a concrete object is attached, it is the last input object, and its material
            // name is taken as the concrete class. If that name matches a known class (index >
            // -1), the index is stored, so the next line reads it instead of the default.
            if (nSecondaryConcreteObject != 0)
            {
                m_sConcreteClass = ((IEqualPartObject)m_joint.InputObjects[(int)m_joint.InputObjects.Count - 1]).Material.ToString();
                int indexConcreteClass = Utils.getConcreteClass(m_sConcreteClass);
                if (indexConcreteClass > -1)
                {
                    m_joint.SetJointNSAModuleSpecificData(this, indexConcreteClass, "ConcreteClass");
                }
            }
            // Reads the stored class index, or stores the default one. The index is then turned
            // back into its class name, so m_sConcreteClass always comes from the class list
            // rather than raw material text.
            int nConcreteClass = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", Utils.getDefaultConcreteClass());
            m_sConcreteClass = Utils.getConcreteClass(nConcreteClass);

            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)0);
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", (int)0);
            m_LoadDirection = (eLoadDirection)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "LoadDirection", (int)0);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // GroutLayerType selects the friction value by index: 0 gives 0.2 and 1 gives 0.3. Any
            // other stored index would throw IndexOutOfRangeException here.
            double[] GroutLayerValues = new double[] { 0.2, 0.3 };
            int nGroutLayerType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "GroutLayerType", (int)0);
            m_dGroutLayerValue = GroutLayerValues[nGroutLayerType];

            // Fills the moment, axial force, shear and case-name arrays from the joint's loading
            // cases, detailed or simple depending on UseDetailedTorsors. All later per-case
            // indexing relies on these arrays having equal length.
            Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
            {
                bShowLoadCaseName = false;
            }

            AstSTEELAUTOMATIONLib.IPoint3d jointLocalization;
            Utils.getJointLocalization(m_joint, out jointLocalization);
            // The column profile always comes from input object 0. Its dimensions (H, W, tf, tw),
            // shape and material drive every later computation.
            m_BeamData = new ProfileData((IBeam)m_joint.InputObjects[0], jointLocalization);

            // Plate and stiffener materials start as the default plate material. They are replaced
            // below only when checking and a created part with the right role exists.
            string strDefaultPlateMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
            m_PlateMaterial = new Material(strDefaultPlateMaterial);
            m_StiffenerMaterial = new Material(strDefaultPlateMaterial);

            // Scans the created parts once and takes the material of the first part whose role
            // name starts with each prefix. The loop stops early only when all four kinds have
            // been found.
            if (bUsedForChecking)
            {
                string strDefaultMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
                bool bPlateFound = false;
                bool bStiffenerFound = false;
                bool bShimPlateFound = false;
                bool bLevelingPlateFound = false;
                for (int nObject = 0; nObject < (int)m_joint.CreatedObjects.Count; nObject++)
                {
                    string strRoleName = ((IRole)m_joint.CreatedObjects[nObject].RoleObject).Name.ToString();
                    if (strRoleName.StartsWith("Baseplate") && !bPlateFound)
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[nObject]).Material.ToString());
                        bPlateFound = true;
                    }
                    if (strRoleName.StartsWith("Stiffener") && !bStiffenerFound)
                    {
                        m_StiffenerMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[nObject]).Material.ToString());
                        bStiffenerFound = true;
                    }
                    if (strRoleName.StartsWith("ShimPlate") && !bShimPlateFound)
                    {
                        m_ShimPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[nObject]).Material.ToString());
                        bShimPlateFound = true;
                    }
                    if (strRoleName.StartsWith("LandingPlate") && !bLevelingPlateFound)
                    {
                        m_LevelingPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[nObject]).Material.ToString());
                        bLevelingPlateFound = true;
                    }
                    if (bPlateFound & bStiffenerFound & bShimPlateFound & bLevelingPlateFound)
                    {
                        break;
                    }
                }
                if (m_StiffenerMaterial == null)
                {
                    m_StiffenerMaterial = new Material(strDefaultMaterial);
                }
            }
        }

        /// <summary>
        /// Short alias used when formatting load case titles in the report.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Builds the side bolt group as two bolt lines along the section height, each with
        /// nSideNumberOfBoltsSide1 bolts. Distances are listed edge to edge: for n lines, the array
        /// holds the edge distance, n-1 spacings and the far edge distance. A count of 0 returns an
        /// empty 0x0 pattern right away.
        /// </summary>
        private void getBoltPatternSide(JointFillerData fillerData, out RectangularBoltPattern boltPattern)
        {
            int nRows = 2;
            int nCols = fillerData.nSideNumberOfBoltsSide1;
            if (nCols > 0)
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem, nRows, nCols, fillerData.dfAnchorDiameter, 1);
            }
            else
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dfAnchorDiameter, 1);
                return;
            }

            double dSectionHeight = m_BeamData.H;
            // Layout 1 places the two lines dSideHorizDistance outside the section faces. With
            // left/right offsets of 100, distance 40 and H = 200, the values are 60, 280, 60,
            // totalling the 400 plate length. Otherwise the two lines are centred with spacing
            // dSideHorizDistance: 180, 40, 180.
            if (1 == fillerData.nSideHorizLayout)
            {
                boltPattern.IntermedDistRows[0] = m_dSecLeftOffset - fillerData.dSideHorizDistance;
                boltPattern.IntermedDistRows[1] = fillerData.dSideHorizDistance * 2 + dSectionHeight;
                boltPattern.IntermedDistRows[2] = m_dSecRightOffset - fillerData.dSideHorizDistance;
            }
            else
            {
                boltPattern.IntermedDistRows[0] = m_dSecLeftOffset + dSectionHeight / 2 - fillerData.dSideHorizDistance / 2;
                boltPattern.IntermedDistRows[1] = fillerData.dSideHorizDistance;
                boltPattern.IntermedDistRows[2] = m_dSecRightOffset + dSectionHeight / 2 - fillerData.dSideHorizDistance / 2;
            }

            int nCol = 1;
            if (nCols > 1)
            {
                // Layout 1 uses explicit edge distances and a constant pitch. Otherwise the bolts
                // are centred on the section width. For example, with top offset 100, W = 200, 3
                // bolts and pitch 60, the first gap is 100 + 100 - 60 = 140, then 60, 60, and the
                // mirrored gap from the bottom side.
                if (1 == fillerData.nSideLayout)
                {
                    boltPattern.IntermedDistCols[0] = fillerData.dSideEdgeDistance1;
                    for (nCol = 1; nCol < nCols; nCol++)
                    {
                        boltPattern.IntermedDistCols[nCol] = fillerData.dSideDistance;
                    }
                    // After the loop, nCol equals nCols, so the closing edge distance goes into
                    // the last slot.
                    boltPattern.IntermedDistCols[nCol] = fillerData.dSideEdgeDistance2;
                }
                else
                {
                    double dSectionWidth = m_BeamData.W;
                    boltPattern.IntermedDistCols[0] = m_dSecTopOffset + dSectionWidth / 2 - (nCols - 1) * fillerData.dSideDistance / 2;
                    for (nCol = 1; nCol < nCols; nCol++)
                    {
                        boltPattern.IntermedDistCols[nCol] = fillerData.dSideDistance;
                    }
                    boltPattern.IntermedDistCols[nCol] = m_dSecBottomOffset + dSectionWidth / 2 - (nCols - 1) * fillerData.dSideDistance / 2;
                }
            }
            else if (1 == fillerData.nSideLayout)
            {
                boltPattern.IntermedDistCols[0] = fillerData.dSideEdgeDistance1;
                boltPattern.IntermedDistCols[1] = fillerData.dSideEdgeDistance2;
            }
            else
            {
                double dSectionWidth = m_BeamData.W;
                boltPattern.IntermedDistCols[0] = m_dSecTopOffset + dSectionWidth / 2;
                boltPattern.IntermedDistCols[1] = m_dSecBottomOffset + dSectionWidth / 2;
            }

            // For loading parallel with the flange, the pattern is rebuilt with rows and columns
            // swapped and the two distance arrays exchanged. The later checks then always see the
            // loaded direction as rows.
            if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
            {
                double[] distRows = boltPattern.IntermedDistRows;
                double[] distCols = boltPattern.IntermedDistCols;
                boltPattern = new RectangularBoltPattern(m_DesignSystem, nCols, nRows, fillerData.dfAnchorDiameter, 1);
                boltPattern.IntermedDistCols = distRows;
                boltPattern.IntermedDistRows = distCols;
            }
        }

        /// <summary>
        /// Mirror of getBoltPatternSide for the upper group: nUpperNumberOfBoltsSide1 bolt lines
        /// along the height, each with two bolts across the width. A count of 0 returns an empty
        /// 0x0 pattern.
        /// </summary>
        private void getBoltPatternUpper(JointFillerData fillerData, out RectangularBoltPattern boltPattern)
        {
            int nRows = fillerData.nUpperNumberOfBoltsSide1;
            int nCols = 2;
            if (nRows > 0)
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem, nRows, nCols, fillerData.dfAnchorDiameter, 1);
            }
            else
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dfAnchorDiameter, 1);
                return;
            }

            double dSectionWidth = m_BeamData.W;
            int nRow = 1;
            // Layout 1 uses the given edge distances and pitch. Otherwise the lines are centred on
            // the section height, for example 100 + 200/2 - (3-1)*50/2 = 150 for three lines at
            // pitch 50 with left offset 100 and H = 200.
            if (nRows > 1)
            {
                if (1 == fillerData.nUpperHorizLayout)
                {
                    boltPattern.IntermedDistRows[0] = fillerData.dUpperHorizEdgeDistance1;
                    for (nRow = 1; nRow < nRows; nRow++)
                    {
                        boltPattern.IntermedDistRows[nRow] = fillerData.dUpperHorizDistance;
                    }
                    boltPattern.IntermedDistRows[nRow] = fillerData.dUpperHorizEdgeDistance2;
                }
                else
                {
                    double dSectionHeight = m_BeamData.H;
                    boltPattern.IntermedDistRows[0] = m_dSecLeftOffset + dSectionHeight / 2 - (nRows - 1) * fillerData.dUpperHorizDistance / 2;
                    for (nRow = 1; nRow < nRows; nRow++)
                    {
                        boltPattern.IntermedDistRows[nRow] = fillerData.dUpperHorizDistance;
                    }
                    boltPattern.IntermedDistRows[nRow] = m_dSecRightOffset + dSectionHeight / 2 - (nRows - 1) * fillerData.dUpperHorizDistance / 2;
                }
            }
            else
            {
                double dSectionHeight = m_BeamData.H;
                if (1 == fillerData.nUpperHorizLayout)
                {
                    boltPattern.IntermedDistRows[0] = fillerData.dUpperHorizEdgeDistance1;
                    boltPattern.IntermedDistRows[1] = fillerData.dUpperHorizEdgeDistance2;
                }
                else
                {
                    boltPattern.IntermedDistRows[0] = m_dSecLeftOffset + dSectionHeight / 2;
                    boltPattern.IntermedDistRows[1] = m_dSecRightOffset + dSectionHeight / 2;
                }
            }

            // Vertical layout 1 puts the two bolt columns dUpperVertDistance outside the section
            // width. Any other value centres them dUpperVertDistance apart.
            if (1 == fillerData.nUpperVertLayout)
            {
                boltPattern.IntermedDistCols[0] = m_dSecTopOffset - fillerData.dUpperVertDistance;
                boltPattern.IntermedDistCols[1] = fillerData.dUpperVertDistance * 2 + dSectionWidth;
                boltPattern.IntermedDistCols[2] = m_dSecBottomOffset - fillerData.dUpperVertDistance;
            }
            else
            {
                boltPattern.IntermedDistCols[0] = m_dSecTopOffset + dSectionWidth / 2 - fillerData.dUpperVertDistance / 2;
                boltPattern.IntermedDistCols[1] = fillerData.dUpperVertDistance;
                boltPattern.IntermedDistCols[2] = m_dSecBottomOffset + dSectionWidth / 2 - fillerData.dUpperVertDistance / 2;
            }

            // Same row/column exchange as the side group, so both groups are oriented alike before
            // they are merged.
            if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
            {
                double[] distRows = boltPattern.IntermedDistRows;
                double[] distCols = boltPattern.IntermedDistCols;
                boltPattern = new RectangularBoltPattern(m_DesignSystem, nCols, nRows, fillerData.dfAnchorDiameter, 1);
                boltPattern.IntermedDistCols = distRows;
                boltPattern.IntermedDistRows = distCols;
            }
        }

        /// <summary>
        /// Merges the upper and side groups into one pattern. Positions along each axis are
        /// accumulated from 0 on a single line (both axes move along y), so each entry is a
        /// distance from the plate edge. Positions shared by both groups are merged, and their bolt
        /// counts added. In the result, the axes are crossed: merged column positions become the
        /// pattern's rows, and merged row positions its columns.
        /// </summary>
        private void ComputeBoltPatternRectangularPlate(RectangularBoltPattern boltPatternSide, RectangularBoltPattern boltPatternUpper, out RectangularBoltPattern boltPattern, out int[] nBoltIndex)
        {
            IPoint3dArray rowPoints = (IPoint3dArray)new Point3dArrayClass();
            AstSTEELAUTOMATIONLib.IPoint3d currentPoint = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
            currentPoint.Create(0, 0, 0);
            AstSTEELAUTOMATIONLib.IVector3d moveDirection = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d sortDirection = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();
            moveDirection.Create(0, 1, 0);
            sortDirection.Create(0, -1, 0);

            // The comparer makes points at the same position share one key. The origin is seeded
            // with count 0 so that the first gap, from the plate edge to the first bolt line, is
            // kept.
            Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int> rowBoltCount = new Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int>(new IPoint3dComparer());
            rowBoltCount.Add(currentPoint, 0);
            rowPoints.Add(currentPoint);

            if (boltPatternUpper.IntermedDistRows.Length > 1)
            {
                for (int nRow = 0; nRow < boltPatternUpper.IntermedDistRows.Length; nRow++)
                {
                    Utils.movePoint(currentPoint, moveDirection, boltPatternUpper.IntermedDistRows[nRow], out currentPoint);
                    rowPoints.Add(currentPoint);
                    // Each upper row position carries the number of bolts across it, which is the
                    // column-distance count minus one (the number of columns).
                    rowBoltCount.Add(currentPoint, boltPatternUpper.IntermedDistCols.Length - 1);
                }
            }

            currentPoint = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
            currentPoint.Create(0, 0, 0);
            if (boltPatternSide.IntermedDistRows.Length > 1)
            {
                for (int nRow = 0; nRow < boltPatternSide.IntermedDistRows.Length; nRow++)
                {
                    Utils.movePoint(currentPoint, moveDirection, boltPatternSide.IntermedDistRows[nRow], out currentPoint);
                    // When the side group lands on a position the upper group already produced,
                    // the counts are added by remove-and-reinsert. For example, 2 upper bolts and
                    // 2 side bolts on one line give 4.
                    if (!Utils.Contains(rowPoints, currentPoint))
                    {
                        rowPoints.Add(currentPoint);
                        rowBoltCount.Add(currentPoint, boltPatternSide.IntermedDistCols.Length - 1);
                    }
                    else
                    {
                        int nExistingCount;
                        rowBoltCount.TryGetValue(currentPoint, out nExistingCount);
                        rowBoltCount.Remove(currentPoint);
                        rowBoltCount.Add(currentPoint, nExistingCount + boltPatternSide.IntermedDistCols.Length - 1);
                    }
                }
            }
            // Sorting turns the accumulated positions into one ordered list, so consecutive
            // distances below are gaps between neighbouring lines.
            Utils.SortPoints(ref rowPoints, sortDirection);

            IPoint3dArray colPoints = (IPoint3dArray)new Point3dArrayClass();
            currentPoint = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
            currentPoint.Create(0, 0, 0);
            Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int> colBoltCount = new Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int>(new IPoint3dComparer());
            colBoltCount.Add(currentPoint, 0);
            colPoints.Add(currentPoint);

            if (boltPatternUpper.IntermedDistCols.Length > 1)
            {
                for (int nCol = 0; nCol < boltPatternUpper.IntermedDistCols.Length; nCol++)
                {
                    Utils.movePoint(currentPoint, moveDirection, boltPatternUpper.IntermedDistCols[nCol], out currentPoint);
                    colPoints.Add(currentPoint);
                    colBoltCount.Add(currentPoint, boltPatternUpper.IntermedDistRows.Length - 1);
                }
            }

            currentPoint = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
            currentPoint.Create(0, 0, 0);
            if (boltPatternSide.IntermedDistCols.Length > 1)
            {
                for (int nCol = 0; nCol < boltPatternSide.IntermedDistCols.Length; nCol++)
                {
                    Utils.movePoint(currentPoint, moveDirection, boltPatternSide.IntermedDistCols[nCol], out currentPoint);
                    if (!Utils.Contains(colPoints, currentPoint))
                    {
                        colPoints.Add(currentPoint);
                        colBoltCount.Add(currentPoint, boltPatternSide.IntermedDistRows.Length - 1);
                    }
                    else
                    {
                        int nExistingCount;
                        colBoltCount.TryGetValue(currentPoint, out nExistingCount);
                        colBoltCount.Remove(currentPoint);
                        colBoltCount.Add(currentPoint, nExistingCount + boltPatternSide.IntermedDistRows.Length - 1);
                    }
                }
            }
            Utils.SortPoints(ref colPoints, sortDirection);

            // The count minus 2 excludes the origin and the far plate edge from the bolt lines,
            // leaving only the interior positions as rows and columns.
            boltPattern = new RectangularBoltPattern(m_DesignSystem, (int)colPoints.Count - 2, (int)rowPoints.Count - 2, boltPatternUpper.BoltDiameter, 1);

            double dDistance = 0;
            // boltIndexes[k] is the bolt count at the k-th sorted position, found by matching its
            // y coordinate. Entry 0 is the origin with 0 bolts; the last position has no entry.
            int[] boltIndexes = new int[(int)colPoints.Count - 1];
            for (int nCol = 0; nCol < (int)colPoints.Count - 1; nCol++)
            {
                dDistance = colPoints[nCol].DistanceTo(colPoints[nCol + 1]);
                boltPattern.IntermedDistRows[nCol] = dDistance;
                foreach (KeyValuePair<AstSTEELAUTOMATIONLib.IPoint3d, int> colEntry in colBoltCount)
                {
                    if (Utils.Equals(colEntry.Key.y, colPoints[nCol].y))
                    {
                        boltIndexes[nCol] = colEntry.Value;
                        break;
                    }
                }
            }

            // Gaps between consecutive sorted row positions become the merged pattern's column
            // distances.
            for (int nRow = 0; nRow < (int)rowPoints.Count - 1; nRow++)
            {
                dDistance = rowPoints[nRow].DistanceTo(rowPoints[nRow + 1]);
                boltPattern.IntermedDistCols[nRow] = dDistance;
            }

            nBoltIndex = boltIndexes;
        }

        /// <summary>
        /// Builds a round-plate bolt circle as an equivalent rectangular pattern. Bolts are placed
        /// on a circle, projected onto the two plate axes, and positions shared by several bolts
        /// become one line. nBoltsIndex returns the bolt count per row line after a leading 0
        /// placeholder. spacingBetween2Bolts returns the chord between neighbouring bolts.
        /// </summary>
        private void getBoltPatternRound(JointFillerData fillerData, out RectangularBoltPattern boltPattern, out double spacingBetween2Bolts, out int[] nBoltsIndex)
        {
            double dSectionHeight = m_BeamData.H;
            double dPlateDiameter = fillerData.dPlateWidth;
            // PlateLayout 0 derives the plate diameter from the section height plus twice the
            // first projection. Otherwise the stored plate width is used as the diameter.
            if (fillerData.nPlateLayout == 0)
            {
                dPlateDiameter = dSectionHeight + 2 * fillerData.dPlateProj1;
            }

            double dEdgeDistance;
            // Vertical layout 0 takes dUpperVertDistance as the bolt-circle diameter; other
            // layouts place bolts that far outside the section. With H = 200 and D = 400: layout 0
            // with distance 300 gives edge 50 and radius 150, and layout 1 with distance 50 also
            // gives edge 50 and radius 100 + 50 = 150.
            if (fillerData.nUpperVertLayout == 0)
            {
                dEdgeDistance = (dSectionHeight - fillerData.dUpperVertDistance) / 2 + (dPlateDiameter - dSectionHeight) / 2;
            }
            else
            {
                dEdgeDistance = (dPlateDiameter - dSectionHeight) / 2 - fillerData.dUpperVertDistance;
            }

            double dBoltRadius = dPlateDiameter / 2 - dEdgeDistance;
            // Chord between adjacent bolts, 2·sin(π/n)·r. For 4 bolts at r = 150: 2 × 0.7071 × 150
            // ≈ 212.1.
            spacingBetween2Bolts = 2 * Math.Sin(2 * Math.PI / fillerData.nUpperNumberOfBoltsSide1 * 0.5) * dBoltRadius;

            AstSTEELAUTOMATIONLib.IPoint3d ptCenter = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
            AstSTEELAUTOMATIONLib.IVector3d vecX = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d vecY = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();
            vecX.Create(1, 0, 0);
            vecY.Create(0, 1, 0);
            AstSTEELAUTOMATIONLib.IVector3d vecNormal = vecX.CrossProduct(vecY);

            AstSTEELAUTOMATIONLib.IPlane planeX = (AstSTEELAUTOMATIONLib.IPlane)new planeClass();
            AstSTEELAUTOMATIONLib.IPlane planeY = (AstSTEELAUTOMATIONLib.IPlane)new planeClass();
            // planeX has normal X and planeY has normal Y through the centre. Projecting onto
            // planeY keeps a bolt's x (its row key), and projecting onto planeX keeps its y (its
            // column key).
            planeX.CreateFromPointAndNormal(ptCenter, vecX);
            planeY.CreateFromPointAndNormal(ptCenter, vecY);

            IPoint3dComparer pointComparer = new IPoint3dComparer();
            Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int> rowPoints = new Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int>(pointComparer);
            Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int> colPoints = new Dictionary<AstSTEELAUTOMATIONLib.IPoint3d, int>(pointComparer);
            List<int> boltsPerRow = new List<int>();
            boltsPerRow.Add(0);

            // Bolt k sits at angle k·2π/n from +X. With 4 bolts at r = 150, the x values are 150,
            // 0, -150, 0, so the rows are x = 150 (1 bolt), x = 0 (2 bolts) and x = -150 (1 bolt),
            // giving nBoltsIndex [0, 1, 2, 1]. Grouping of nearly equal coordinates depends on
            // IPoint3dComparer equality.
            for (int nBolt = 0; nBolt < fillerData.nUpperNumberOfBoltsSide1; nBolt++)
            {
                AstSTEELAUTOMATIONLib.IVector3d vecDirection = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();
                vecDirection.setFrom(vecX);
                double dAngleStep = 2 * Math.PI / fillerData.nUpperNumberOfBoltsSide1;
                vecDirection.RotateBy(vecNormal, dAngleStep * nBolt);

                AstSTEELAUTOMATIONLib.IPoint3d ptBolt;
                Utils.movePoint(ptCenter, vecDirection, dBoltRadius, out ptBolt);

                AstSTEELAUTOMATIONLib.IPoint3d ptRow = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
                AstSTEELAUTOMATIONLib.IPoint3d ptCol = (AstSTEELAUTOMATIONLib.IPoint3d)new Point3dClass();
                ptRow.setFrom(ptBolt);
                ptCol.setFrom(ptBolt);
                ptRow.orthoProject(planeY);
                ptCol.orthoProject(planeX);

                int nRowIndex;
                // A new row position gets the next boltsPerRow slot with count 1; a repeat
                // position increments its slot. Slot 0 stays as the leading 0.
                if (!rowPoints.TryGetValue(ptRow, out nRowIndex))
                {
                    rowPoints.Add(ptRow, boltsPerRow.Count);
                    boltsPerRow.Add(1);
                }
                else
                {
                    boltsPerRow[nRowIndex]++;
                }

                int nColIndex;
                if (!colPoints.TryGetValue(ptCol, out nColIndex))
                {
                    colPoints.Add(ptCol, nBolt);
                }
            }
            nBoltsIndex = boltsPerRow.ToArray();

            // The plate edges at ±D/2 on both axes are added as extra positions, unless a bolt
            // already lies exactly there. The sorted lists then start and end at the plate edge.
            int nValue;
            AstSTEELAUTOMATIONLib.IPoint3d ptRowEdge1, ptRowEdge2, ptColEdge1, ptColEdge2;
            Utils.movePoint(ptCenter, vecX, dPlateDiameter / 2, out ptRowEdge1);
            Utils.movePoint(ptCenter, vecX, -dPlateDiameter / 2, out ptRowEdge2);
            ptRowEdge1.orthoProject(planeY);
            ptRowEdge2.orthoProject(planeY);
            if (!rowPoints.TryGetValue(ptRowEdge1, out nValue))
            {
                rowPoints.Add(ptRowEdge1, 1);
            }
            if (!rowPoints.TryGetValue(ptRowEdge2, out nValue))
            {
                rowPoints.Add(ptRowEdge2, 1);
            }

            Utils.movePoint(ptCenter, vecY, dPlateDiameter / 2, out ptColEdge1);
            Utils.movePoint(ptCenter, vecY, -dPlateDiameter / 2, out ptColEdge2);
            ptColEdge1.orthoProject(planeX);
            ptColEdge2.orthoProject(planeX);
            if (!colPoints.TryGetValue(ptColEdge1, out nValue))
            {
                colPoints.Add(ptColEdge1, 1);
            }
            if (!colPoints.TryGetValue(ptColEdge2, out nValue))
            {
                colPoints.Add(ptColEdge2, 1);
            }

            // With more than one bolt, the pattern gets (positions - 2) rows and columns. For 4
            // bolts and D = 400, the sorted row positions -200, -150, 0, 150, 200 give distances
            // 50, 150, 150, 50. With one bolt or none, the method returns an empty 0x0 pattern.
            if (fillerData.nUpperNumberOfBoltsSide1 > 1)
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem, rowPoints.Count - 2, colPoints.Count - 2, fillerData.dfAnchorDiameter, 1);

                IPoint3dArray sortedRowPoints = (IPoint3dArray)new Point3dArrayClass();
                foreach (AstSTEELAUTOMATIONLib.IPoint3d ptRowKey in rowPoints.Keys)
                {
                    sortedRowPoints.Add(ptRowKey);
                }
                // vecX is reversed after all uses as a direction, so only the sort direction
                // changes for the row positions.
                vecX.Multiply(-1);
                Utils.SortPoints(ref sortedRowPoints, vecX);
                for (int nRow = 0; nRow < (int)sortedRowPoints.Count - 1; nRow++)
                {
                    boltPattern.IntermedDistRows[nRow] = sortedRowPoints[nRow].DistanceTo(sortedRowPoints[nRow + 1]);
                }

                IPoint3dArray sortedColPoints = (IPoint3dArray)new Point3dArrayClass();
                foreach (AstSTEELAUTOMATIONLib.IPoint3d ptColKey in colPoints.Keys)
                {
                    sortedColPoints.Add(ptColKey);
                }
                Utils.SortPoints(ref sortedColPoints, vecY);
                for (int nCol = 0; nCol < (int)sortedColPoints.Count - 1; nCol++)
                {
                    boltPattern.IntermedDistCols[nCol] = sortedColPoints[nCol].DistanceTo(sortedColPoints[nCol + 1]);
                }
                return;
            }

            boltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dfAnchorDiameter, 1);
        }

        /// <summary>
        /// Sets the four section-to-plate-edge offsets. PlateLayout 1 centres the section: plate
        /// width 400 with W = 200 gives 100 at top and bottom, and plate length 400 with H = 200
        /// gives 100 left and right. Otherwise the projections are used, all equal to Projection1
        /// when EqualProj is 1. The returned state is always eVerificationIsMet.
        /// </summary>
        private CheckState getPlateOffsets(JointFillerData fillerData)
        {
            CheckState checkState = CheckState.eVerificationIsMet;
            if (1 == fillerData.nProjEqual)
            {
                fillerData.dPlateProj2 = fillerData.dPlateProj1;
                fillerData.dPlateProj3 = fillerData.dPlateProj1;
                fillerData.dPlateProj4 = fillerData.dPlateProj1;
            }
            double dSectionHeight = m_BeamData.H;
            double dSectionWidth = m_BeamData.W;

            if (1 == fillerData.nPlateLayout)
            {
                m_dSecTopOffset = (fillerData.dPlateWidth - dSectionWidth) / 2;
                m_dSecBottomOffset = (fillerData.dPlateWidth - dSectionWidth) / 2;
            }
            else
            {
                m_dSecTopOffset = fillerData.dPlateProj3;
                m_dSecBottomOffset = fillerData.dPlateProj4;
            }

            if (1 == fillerData.nPlateLayout)
            {
                m_dSecLeftOffset = (fillerData.dPlateLength - dSectionHeight) / 2;
                m_dSecRightOffset = (fillerData.dPlateLength - dSectionHeight) / 2;
                return checkState;
            }

            m_dSecLeftOffset = fillerData.dPlateProj1;
            m_dSecRightOffset = fillerData.dPlateProj2;
            return checkState;
        }

        /// <summary>
        /// Counts the bolt lines that lie within the plate's projection at one end. It walks the
        /// row distances from that end and keeps adding while the running distance from the plate
        /// edge stays below the offset. bTop starts at the first entry and compares against the top
        /// offset (flange direction) or the right offset. With distances 50, 150, 150, 50 and an
        /// offset of 100: 50 &lt; 100 counts one, then 200 stops, so the result is 1.
        /// </summary>
        private int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop)
        {
            int nOuterBolts = 0;
            double dDistance = 0;
            if (bTop)
            {
                for (int nRow = 0; nRow < BoltPattern.IntermedDistRows.Length; nRow++)
                {
                    dDistance += BoltPattern.IntermedDistRows[nRow];
                    if (!(dDistance < (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_dSecTopOffset : m_dSecRightOffset)))
                    {
                        break;
                    }
                    nOuterBolts++;
                }
            }
            else
            {
                for (int nRow = BoltPattern.IntermedDistRows.Length - 1; nRow >= 0; nRow--)
                {
                    dDistance += BoltPattern.IntermedDistRows[nRow];
                    if (!(dDistance < (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_dSecBottomOffset : m_dSecLeftOffset)))
                    {
                        break;
                    }
                    nOuterBolts++;
                }
            }
            return nOuterBolts;
        }

        /// <summary>
        /// The sign of the case moment decides which end counts as upper. A positive moment reads
        /// the start of the distance array as upper; zero or a negative moment swaps the ends. Both
        /// pairs of fields receive the same counts.
        /// </summary>
        private void getNumberOfOuterBoltsSpecificCases(bool bCircularBeam, int[] nBoltsIndex, RectangularBoltPattern boltPattern, int nTorsorsIndex)
        {
            if (m_dfM[nTorsorsIndex] > 0)
            {
                m_nNumberOfUpperOuterBolts = getNumberOfOuterBolts(boltPattern, true);
                m_nNumberOfLowerOuterBolts = getNumberOfOuterBolts(boltPattern, false);
            }
            else
            {
                m_nNumberOfUpperOuterBolts = getNumberOfOuterBolts(boltPattern, false);
                m_nNumberOfLowerOuterBolts = getNumberOfOuterBolts(boltPattern, true);
            }
            m_nNumberOfUppOuterRowsBolts = m_nNumberOfUpperOuterBolts;
            m_nNumberOfLowOuterRowsBolts = m_nNumberOfLowerOuterBolts;
        }

        /// <summary>
        /// Runs the anchor bolt strength check and then the combined shear-and-tension verification
        /// for one case, and keeps the minimum shear resistance for checkColumn. Both plate
        /// thickness entries are the base plate thickness; Fu comes from the plate and the column
        /// material.
        /// </summary>
        private eJointStatus checkBolts(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, double spacingBetween2Bolts, int[] nBoltsIndex, int nTorsorsIndex, bool bCircularBeam)
        {
            eJointStatus jointStatus = eJointStatus.kJointStatusOK;

            double[] dPlatesThickness = new double[2];
            dPlatesThickness[0] = fillerData.dThicknessPlate1;
            dPlatesThickness[1] = fillerData.dThicknessPlate1;

            double[] dPlatesFu = new double[2];
            dPlatesFu[0] = m_PlateMaterial.Fu;
            dPlatesFu[1] = m_BeamData.Material.Fu;

            bool bNegativeMoment = false;
            if (m_dfM[nTorsorsIndex] < 0)
            {
                bNegativeMoment = true;
            }
            // For a negative moment, the row distances are reversed in place so the checker sees
            // the tension side first. They are reversed back before returning, because the same
            // pattern object is passed to the later checks of this case.
            if (bNegativeMoment)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            BoltStrengthCheck boltCheck = new BoltStrengthCheck(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dPlatesThickness, dPlatesFu);
            boltCheck.BoltMaterial = fillerData.strAnchorGrade;
            boltCheck.BoltStandard = fillerData.strAnchorType;
            boltCheck.ThreadCondition = m_BoltThreadCondition;
            boltCheck.NumberOfIdenticalConnObjs = 1;
            boltCheck.SlottedHoles = 0;
            boltCheck.BoltCheckingOnMain = true;
            // The clamp thickness on the plate side includes the leveling plate only when
            // CreateLevelingPlate is 1. For example, a 20 plate with a 10 leveling plate gives 30.
            boltCheck.TiSum_OnPlate = fillerData.dThicknessPlate1 + (fillerData.nCreateLevelingPlate == 1 ? fillerData.dLevelingThickness : 0);
            boltCheck.TiSum_OnBeam = m_BeamData.tw;
            boltCheck.SecBeamFlange = m_BeamData.tf;
            boltCheck.NumberOfOuterBolts[0] = m_nNumberOfUppOuterRowsBolts;
            boltCheck.NumberOfOuterBolts[1] = m_nNumberOfLowOuterRowsBolts;
            // Zero and negative moments both take the else branches here, but only a negative
            // moment reverses the distances above.
            boltCheck.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
            boltCheck.BoltVerticalTopOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            boltCheck.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;
            boltCheck.BoltHorizontalRightOffset[2] = m_dSecRightOffset;
            boltCheck.BoltsIndex = nBoltsIndex;
            boltCheck.StandardEN = m_StandardEN;
            boltCheck.Steel = m_Steel;
            boltCheck.CircularPlate = bCircularBeam;
            // A round plate is checked as one bolt row with the pattern's column count and the
            // chord spacing. A rectangular plate uses two rows with the upper and side bolt counts
            // summed as columns.
            if (bCircularBeam)
            {
                boltCheck.NoOfColumns = BoltPattern.IntermedDistCols.Length - 1;
                boltCheck.NoOfRows = 1;
                boltCheck.SpacingBetween2Bolts = spacingBetween2Bolts;
            }
            else
            {
                boltCheck.NoOfColumns = fillerData.nUpperNumberOfBoltsSide1 + fillerData.nSideNumberOfBoltsSide1;
                boltCheck.NoOfRows = 2;
            }

            // Each verification adds VERIFICATION_FAIL unless it returns eVerificationIsMet; the
            // shear-and-tension check receives |M|.
            jointStatus |= boltCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            jointStatus |= boltCheck.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            m_dF_vEd = boltCheck.MinFvbRd;

            if (bNegativeMoment)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            return jointStatus;
        }

        /// <summary>
        /// Runs the moment check of the bolts and base plate (the T-stub style checks behind the
        /// effective lengths and prying data). It stores the tension resistances, effective
        /// lengths, lever data and prying flags used later by checkColumn and
        /// checkRotationalStiffness.
        /// </summary>
        private eJointStatus checkBolts_BasePlateCut(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int[] nBoltsIndex, bool bCircularPlate, int nTorsorsIndex)
        {
            eJointStatus jointStatus = eJointStatus.kJointStatusOK;

            StiffenersStrengthCheck stiffenersCheck = new StiffenersStrengthCheck(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_BeamData.Material);
            stiffenersCheck.Haunch.bTopHaunch = false;
            stiffenersCheck.Haunch.bBottomHaunch = false;
            stiffenersCheck.Stiffeners.mMaterial = m_StiffenerMaterial;
            stiffenersCheck.Stiffeners.nNoSeams = 1;

            double[] dPlatesThickness = new double[3];
            double[] dPlatesFu = new double[3];
            double[] dPlatesFy = new double[3];

            // The third thickness is leveling plus shims, and shims count here only when the
            // leveling plate flag is 1. For example, a 10 leveling plate with two 3 shims gives
            // 16; if the flag is 0, it gives 0 even with shims set.
            double dLevelingThickness = 0;
            if (1 == fillerData.nCreateLevelingPlate)
            {
                dLevelingThickness += fillerData.dLevelingThickness;
                dLevelingThickness += fillerData.nShimNumber1 * fillerData.dShimThick1;
                dLevelingThickness += fillerData.nShimNumber2 * fillerData.dShimThick2;
                dLevelingThickness += fillerData.nShimNumber3 * fillerData.dShimThick3;
                dLevelingThickness += fillerData.nShimNumber4 * fillerData.dShimThick4;
            }

            dPlatesThickness[0] = fillerData.dThicknessPlate1;
            // The washer plate thickness is used only when CreateWasherPlate is non-zero;
            // otherwise that layer is 0.
            dPlatesThickness[1] = fillerData.nCreateWasherPlate != 0 ? fillerData.dWasherThickness : 0;
            dPlatesThickness[2] = dLevelingThickness;

            dPlatesFu[0] = m_PlateMaterial.Fu;
            dPlatesFu[1] = m_BeamData.Material.Fu;
            dPlatesFu[2] = m_BeamData.Material.Fu;

            dPlatesFy[0] = m_PlateMaterial.Fy;
            dPlatesFy[1] = m_BeamData.Material.Fy;
            dPlatesFy[2] = m_BeamData.Material.Fy;

            bool bNegativeMoment = false;
            if (m_dfM[nTorsorsIndex] < 0)
            {
                bNegativeMoment = true;
            }
            // For a negative moment, both the row distances and the bolt counts are reversed, the
            // counts from index 1 on, so the leading 0 placeholder stays first. These reversals
            // are not undone here. checkColumn and checkRotationalStiffness for the same case
            // therefore receive the reversed arrays, and the next case rebuilds them.
            if (bNegativeMoment)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
                Array.Reverse(nBoltsIndex, 1, nBoltsIndex.Length - 1);
            }

            // One stiffener position on the column at index 0 and one on the end plate at the
            // upper outer bolt count, which marks the boundary between the projection bolts and
            // the rest.
            ArrayList stiffenerIndexesOnColumn = new ArrayList();
            stiffenerIndexesOnColumn.Add(0);
            ArrayList stiffenerIndexesOnEndPlate = new ArrayList();
            stiffenerIndexesOnEndPlate.Add(m_nNumberOfUpperOuterBolts);

            BoltStrengthCheck_Moment boltMomentCheck = new BoltStrengthCheck_Moment(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dPlatesThickness, dPlatesFu, dPlatesFy, m_BeamData, m_BeamData);
            boltMomentCheck.BoltMaterial = fillerData.strAnchorGrade;
            boltMomentCheck.BoltStandard = fillerData.strAnchorType;
            boltMomentCheck.BoltAssembly = fillerData.strAnchorAssembly;
            boltMomentCheck.ThreadCondition = m_BoltThreadCondition;
            boltMomentCheck.SlottedHoles = 0;
            boltMomentCheck.StiffenerInspector = stiffenersCheck;
            boltMomentCheck.StiffenerIndexesOnColumn = stiffenerIndexesOnColumn;
            boltMomentCheck.StiffenerIndexesOnEndPlate = stiffenerIndexesOnEndPlate;
            boltMomentCheck.BeamFlangeThickness = m_BeamData.tf;
            boltMomentCheck.NumberOfOuterBolts[0] = m_nNumberOfUpperOuterBolts;
            boltMomentCheck.NumberOfOuterBolts[1] = m_nNumberOfLowerOuterBolts;
            // The single tube-to-plate weld thickness is used for both the web and the flange weld
            // inputs.
            boltMomentCheck.Welds.dWebWeldThickness = fillerData.dWeldEndplateTubeValue;
            boltMomentCheck.Welds.dFlangeWeldThickness = fillerData.dWeldEndplateTubeValue;
            boltMomentCheck.bCircularPlate = bCircularPlate;
            // Rectangular plates are checked bolt line by bolt line; round plates are not, so they
            // use the circular-plate path.
            boltMomentCheck.CheckAsIndividual = !bCircularPlate;
            boltMomentCheck.BoltsIndex = nBoltsIndex;

            bool bParallelWithFlange = m_LoadDirection == eLoadDirection.kParallelWithFlange;
            // The vertical offsets follow the moment sign and the load direction. In the flange
            // direction a positive moment uses bottom/top as they are, and other moments swap
            // them. In the web direction the right/left offsets are used and are not swapped by
            // sign.
            if (m_dfM[nTorsorsIndex] > 0)
            {
                boltMomentCheck.BoltVerticalBottomOffset[0] = bParallelWithFlange ? m_dSecBottomOffset : m_dSecRightOffset;
                boltMomentCheck.BoltVerticalBottomOffset[1] = bParallelWithFlange ? m_dSecBottomOffset : m_dSecRightOffset;
                boltMomentCheck.BoltVerticalBottomOffset[2] = bParallelWithFlange ? m_dSecBottomOffset : m_dSecRightOffset;
                boltMomentCheck.BoltVerticalTopOffset[0] = bParallelWithFlange ? m_dSecTopOffset : m_dSecLeftOffset;
                boltMomentCheck.BoltVerticalTopOffset[1] = bParallelWithFlange ? m_dSecTopOffset : m_dSecLeftOffset;
                boltMomentCheck.BoltVerticalTopOffset[2] = bParallelWithFlange ? m_dSecTopOffset : m_dSecLeftOffset;
            }
            else
            {
                boltMomentCheck.BoltVerticalBottomOffset[0] = bParallelWithFlange ? m_dSecTopOffset : m_dSecRightOffset;
                boltMomentCheck.BoltVerticalBottomOffset[1] = bParallelWithFlange ? m_dSecTopOffset : m_dSecRightOffset;
                boltMomentCheck.BoltVerticalBottomOffset[2] = bParallelWithFlange ? m_dSecTopOffset : m_dSecRightOffset;
                boltMomentCheck.BoltVerticalTopOffset[0] = bParallelWithFlange ? m_dSecBottomOffset : m_dSecLeftOffset;
                boltMomentCheck.BoltVerticalTopOffset[1] = bParallelWithFlange ? m_dSecBottomOffset : m_dSecLeftOffset;
                boltMomentCheck.BoltVerticalTopOffset[2] = bParallelWithFlange ? m_dSecBottomOffset : m_dSecLeftOffset;
            }
            // Index 0 of the horizontal offsets is zero; indexes 1 and 2 take the offsets across
            // the loaded direction.
            boltMomentCheck.BoltHorizontalLeftOffset[0] = 0;
            boltMomentCheck.BoltHorizontalLeftOffset[1] = bParallelWithFlange ? m_dSecLeftOffset : m_dSecTopOffset;
            boltMomentCheck.BoltHorizontalLeftOffset[2] = bParallelWithFlange ? m_dSecLeftOffset : m_dSecTopOffset;
            boltMomentCheck.BoltHorizontalRightOffset[0] = 0;
            boltMomentCheck.BoltHorizontalRightOffset[1] = bParallelWithFlange ? m_dSecRightOffset : m_dSecBottomOffset;
            boltMomentCheck.BoltHorizontalRightOffset[2] = bParallelWithFlange ? m_dSecRightOffset : m_dSecBottomOffset;
            boltMomentCheck.SignOfMoment = m_dfM[nTorsorsIndex] > 0;
            boltMomentCheck.LoadDirection = m_LoadDirection;

            jointStatus |= boltMomentCheck.Check(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            // These arrays and values are taken over by reference from the checker and kept in
            // fields, because checkColumn and checkRotationalStiffness run later without access to
            // this checker.
            m_dBeffTrWc = boltMomentCheck.BeffTrWc;
            m_dLeffMin_col = boltMomentCheck.MinLeff_col;
            m_dLeffMin_plate = boltMomentCheck.MinLeff_plate;
            m_dFtrRd = boltMomentCheck.FtrRd;
            m_dM_col = boltMomentCheck.IndividualBoltRows.m;
            m_dM_plate = boltMomentCheck.IndividualBoltRows.m_pl;
            m_dMx_plate = boltMomentCheck.IndividualBoltRows.mx_pl;
            m_dFtEpRd = boltMomentCheck.DesignTensionResistance;
            m_dFtrEd = boltMomentCheck.FtrEd;
            m_nIsDevelopedPryingEffect = boltMomentCheck.IsDevelopedPryingEffect;
            m_nIsOnExtension = boltMomentCheck.IsOnExtension;
            m_dHr = boltMomentCheck.IndividualBoltRows.dHr;

            return jointStatus;
        }

        /// <summary>
        /// Checks the tube-to-plate fillet weld. Round sections use one closed circumference; other
        /// shapes split the weld into two lengths along and across the load direction. The weld
        /// thickness is recorded once for the summary table.
        /// </summary>
        private eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, bool bCircularPlate, int nTorsorsIndex)
        {
            eJointStatus jointStatus = eJointStatus.kJointStatusOK;
            double dSectionHeight = m_BeamData.H;
            double dFlangeThickness = m_BeamData.tf;
            double dSectionWidth = m_BeamData.W;
            string strSectionShape = m_BeamData.SectionShape;

            AstSTEELAUTOMATIONLib.IVector3d vecLength = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d vecWidth = (AstSTEELAUTOMATIONLib.IVector3d)new Vector3dClass();

            double dWeldLength1 = 0;
            double dWeldLength2 = 0;
            // Section shape codes "O", "D" and "R" take the circular path. The weld runs around
            // the tube at radius W/2 plus the weld size: W = 200 and a = 6 give 2π × 106 ≈ 666.0.
            bool bRoundSection = strSectionShape == "O" || strSectionShape == "D" || strSectionShape == "R";
            if (bRoundSection)
            {
                dWeldLength1 = 2 * Math.PI * (dSectionWidth / 2 + fillerData.dWeldEndplateTubeValue);
                dWeldLength2 = 2 * Math.PI * (dSectionWidth / 2 + fillerData.dWeldEndplateTubeValue);
            }
            else if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
            {
                dWeldLength1 = dSectionHeight;
                dWeldLength2 = dSectionWidth;
                vecLength.Create(1, 0, 0);
                vecWidth.Create(0, 1, 0);
            }
            else
            {
                dWeldLength1 = dSectionWidth;
                dWeldLength2 = dSectionHeight;
                vecLength.Create(0, 1, 0);
                vecWidth.Create(1, 0, 0);
            }

            // Each effective length deducts twice the weld size for the end craters. 666.0 - 12 =
            // 654.0 in the round example.
            double dEffectiveLength1 = dWeldLength1 - 2 * fillerData.dWeldEndplateTubeValue;
            double dEffectiveLength2 = dWeldLength2 - 2 * fillerData.dWeldEndplateTubeValue;

            // The weld info gets the longer effective length as both its main and total length and
            // the shorter as its second length. Its materials are the column and the plate.
            WeldInfo weldInfo = new WeldInfo(1, fillerData.dWeldEndplateTubeValue, Math.Max(dEffectiveLength1, dEffectiveLength2), Math.Min(dEffectiveLength1, dEffectiveLength2), Math.Max(dEffectiveLength1, dEffectiveLength2), new Material[] { m_BeamData.Material, m_PlateMaterial });
            WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldEndplateTubeValue, new double[] { fillerData.dThicknessPlate1, dFlangeThickness });
            jointStatus |= weldCheck.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Non-round sections get a section modulus for each weld direction and are checked
            // with formula 5; round sections use formula 6 with the section height. Both checks
            // get absolute force values, so the sign of the case does not matter here.
            if (!bRoundSection)
            {
                double[] dSectionModulus = new double[2];
                dSectionModulus[0] = WeldInfo.GetWeldingAssemblySectionModulus(vecLength, vecWidth, dEffectiveLength1, dWeldLength2, fillerData.dWeldEndplateTubeValue, true, m_LoadDirection);
                dSectionModulus[1] = WeldInfo.GetWeldingAssemblySectionModulus(vecWidth, vecLength, dEffectiveLength2, dWeldLength1, fillerData.dWeldEndplateTubeValue, false, m_LoadDirection);
                jointStatus |= weldCheck.CheckWeldFormula5(dEffectiveLength1, dEffectiveLength2, dSectionModulus, 2, Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
            }
            else
            {
                jointStatus |= weldCheck.CheckWeldFormula6(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]), dSectionHeight);
            }

            // Adding the weld row only for case 0 keeps one entry in the summary however many load
            // cases there are.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(23), Thickness = fillerData.dWeldEndplateTubeValue });
            }

            return jointStatus;
        }

        /// <summary>
        /// Returns the plate width and length. For PlateLayout 0 they are computed from the section
        /// and projections (W = 200 with projections 100 and 100 gives width 400); otherwise the
        /// stored sizes are kept. Round plates and EqualProj = 1 force all projections to
        /// Projection1, which only affects this method's struct copy.
        /// </summary>
        private void getPlateDimensions(JointFillerData fillerData, bool bCircularPlate, out double dPlateWidth, out double dPlateLength)
        {
            dPlateWidth = fillerData.dPlateWidth;
            dPlateLength = fillerData.dPlateLength;

            if (1 == fillerData.nProjEqual | bCircularPlate)
            {
                fillerData.dPlateProj2 = fillerData.dPlateProj1;
                fillerData.dPlateProj3 = fillerData.dPlateProj1;
                fillerData.dPlateProj4 = fillerData.dPlateProj1;
            }
            if (fillerData.nPlateLayout == 0)
            {
                dPlateWidth = m_BeamData.W + fillerData.dPlateProj3 + fillerData.dPlateProj4;
                dPlateLength = m_BeamData.H + fillerData.dPlateProj1 + fillerData.dPlateProj2;
            }
        }

        /// <summary>
        /// Runs the column-base resistance check (concrete, anchors, plate) and then the column
        /// moment check for one case. It combines the plate stack, the weakest plate material, the
        /// stiffener layout and earlier bolt results. The MjRd, E and lever arm values it stores
        /// are needed by checkRotationalStiffness.
        /// </summary>
        private eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern m_BoltPattern, int[] nBoltsIndex, bool bCircularPlate, int nTorsorsIndex)
        {
            eJointStatus jointStatus = eJointStatus.kJointStatusOK;
            getPlateDimensions(fillerData, bCircularPlate, out double dPlateWidth, out double dPlateLength);

            PlateData plateData = new PlateData();
            plateData.W = dPlateWidth;
            plateData.L = dPlateLength;
            plateData.Thick = fillerData.dThicknessPlate1;
            // The plate stack adds the leveling plate only when it is created, and adds every shim
            // group unconditionally. A 20 plate, a 10 leveling plate and two 3 shims give 36.
            if (fillerData.nCreateLevelingPlate == 1)
            {
                plateData.Thick += fillerData.dLevelingThickness;
            }
            plateData.Thick += fillerData.nShimNumber1 * fillerData.dShimThick1;
            plateData.Thick += fillerData.nShimNumber2 * fillerData.dShimThick2;
            plateData.Thick += fillerData.nShimNumber3 * fillerData.dShimThick3;
            plateData.Thick += fillerData.nShimNumber4 * fillerData.dShimThick4;

            // The material with the lowest Fy among base plate, leveling plate and shims is used
            // for the whole stack. Shim and leveling materials are skipped when they are null.
            Material plateMaterial = m_PlateMaterial;
            if (m_LevelingPlateMaterial != null && plateMaterial.Fy > m_LevelingPlateMaterial.Fy)
            {
                plateMaterial = m_LevelingPlateMaterial;
            }
            if (m_ShimPlateMaterial != null && plateMaterial.Fy > m_ShimPlateMaterial.Fy)
            {
                plateMaterial = m_ShimPlateMaterial;
            }
            plateData.Material = plateMaterial;

            StiffenersStrengthCheck stiffenersCheck = new StiffenersStrengthCheck();
            // The stiffener count depends on layout and load direction. Layout 0 gives 2 only in
            // the flange direction, layout 1 gives 2 only in the web direction, and layout 2 gives
            // one per bolt on a round plate or 4 otherwise. Any other layout leaves the checker's
            // own default count. The stiffener dimensions below are assigned even when
            // CreateStiff1 is 0.
            if (fillerData.nCreateStiff1 != 0)
            {
                switch (fillerData.nStiffLayout1)
                {
                    case 0:
                        if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
                        {
                            stiffenersCheck.Stiffeners.nNoWebStiff = 2;
                        }
                        else
                        {
                            stiffenersCheck.Stiffeners.nNoWebStiff = 0;
                        }
                        break;
                    case 1:
                        if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
                        {
                            stiffenersCheck.Stiffeners.nNoWebStiff = 0;
                        }
                        else
                        {
                            stiffenersCheck.Stiffeners.nNoWebStiff = 2;
                        }
                        break;
                    case 2:
                        if (bCircularPlate)
                        {
                            stiffenersCheck.Stiffeners.nNoWebStiff = fillerData.nUpperNumberOfBoltsSide1;
                        }
                        else
                        {
                            stiffenersCheck.Stiffeners.nNoWebStiff = 4;
                        }
                        break;
                }
                if (stiffenersCheck.Stiffeners.nNoWebStiff != 0)
                {
                    stiffenersCheck.Stiffeners.bWebStiff = true;
                }
                else
                {
                    stiffenersCheck.Stiffeners.bWebStiff = false;
                }
            }
            stiffenersCheck.Stiffeners.dWidthWebStiff = fillerData.dStiffWidthBottom1;
            stiffenersCheck.Stiffeners.dWidthAtTopWebStiff = fillerData.dStiffWidthTop;
            stiffenersCheck.Stiffeners.dHeightWebStiff = fillerData.dStiffHeight;
            stiffenersCheck.Stiffeners.dBottomCropWebStiff = fillerData.dStiffBottomCrop;
            stiffenersCheck.Stiffeners.nCornerFinishWebStiff = fillerData.nStiffCornerFinish;
            stiffenersCheck.Stiffeners.dCornerSizeWebStiff = fillerData.dStiffCornerSize;
            stiffenersCheck.Stiffeners.dThickWebStiff = fillerData.dStiffThickness1;
            stiffenersCheck.Stiffeners.nLayout = fillerData.nStiffLayout1;
            stiffenersCheck.Stiffeners.mMaterial = m_StiffenerMaterial;

            ColumnBasesDesignResistance columnBaseCheck = new ColumnBasesDesignResistance(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_BeamData, m_BoltPattern, plateData);
            // A round plate uses the pattern's column distance count minus 2; a rectangular plate
            // uses both upper and side groups on both sides, for example 2 × (2 + 2) = 8.
            if (bCircularPlate)
            {
                columnBaseCheck.NumberOfBolts = m_BoltPattern.IntermedDistCols.Length - 2;
            }
            else
            {
                columnBaseCheck.NumberOfBolts = 2 * (fillerData.nUpperNumberOfBoltsSide1 + fillerData.nSideNumberOfBoltsSide1);
            }
            // This is the minimum bolt shear resistance stored by checkBolts for the same case,
            // passed in as the shear input.
            columnBaseCheck.ShearForce = m_dF_vEd;
            columnBaseCheck.FlangeWeldThickness = fillerData.dWeldEndplateTubeValue;
            columnBaseCheck.DesignTensionResistance = m_dFtEpRd;
            columnBaseCheck.ConcreteClass = m_sConcreteClass;
            // The column offsets follow the moment sign the same way as in the bolt checks. Offset
            // 0 is the bottom or right side for a positive moment, and the sides are swapped
            // otherwise.
            if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
            {
                columnBaseCheck.ColumnOffset[0] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
                columnBaseCheck.ColumnOffset[1] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            }
            else
            {
                columnBaseCheck.ColumnOffset[0] = m_dfM[nTorsorsIndex] > 0 ? m_dSecRightOffset : m_dSecLeftOffset;
                columnBaseCheck.ColumnOffset[1] = m_dfM[nTorsorsIndex] > 0 ? m_dSecLeftOffset : m_dSecRightOffset;
            }
            columnBaseCheck.LoadDirection = m_LoadDirection;
            columnBaseCheck.StiffenerInspector = stiffenersCheck;
            columnBaseCheck.FtrEd = m_dFtrEd;
            columnBaseCheck.BoltsIndex = nBoltsIndex;
            columnBaseCheck.FrictionCoefficientGLayer = m_dGroutLayerValue;

            jointStatus |= columnBaseCheck.CheckBeam(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            // These column-base results are kept for checkRotationalStiffness, which runs next for
            // the same case.
            m_dBeffFlange = columnBaseCheck.BeffFlange;
            m_dLeffFlange = columnBaseCheck.LeffFlange;
            m_dZCompression = columnBaseCheck.LeverArmBothCompression;
            m_dZTension = columnBaseCheck.LeverArmBothTension;
            m_nCaseDesignResistance = columnBaseCheck.CaseDesignResistance;
            m_dMjRd = columnBaseCheck.MjRd;
            m_dE = columnBaseCheck.E;

            ColumnStrengthCheck_Moment columnCheck = new ColumnStrengthCheck_Moment(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_BeamData);
            columnCheck.StiffenerInspector = stiffenersCheck;
            columnCheck.LoadDirection = m_LoadDirection;
            columnCheck.PlateData = plateData;

            // The column moment check gets |M|, while N and V keep their signs.
            jointStatus |= columnCheck.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            return jointStatus;
        }

        /// <summary>
        /// Computes the rotational stiffness and base plate design for one case from the results
        /// stored by the earlier checks. It appends the case's diagram values for the conclusion
        /// diagram.
        /// </summary>
        private eJointStatus checkRotationalStiffness(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int[] nBoltsIndex, bool bCircularBeam, int nTorsorIndex)
        {
            eJointStatus jointStatus = eJointStatus.kJointStatusOK;

            double dWasherThickness, dNutThickness, dHeadThickness;
            AstorBase.Instance.getBoltThicknesses(fillerData.strAnchorType, fillerData.strAnchorGrade, fillerData.strAnchorAssembly, BoltPattern.BoltDiameter, out dWasherThickness, out dNutThickness, out dHeadThickness);
            // Washer thickness comes from the anchor assembly data and, when a washer plate is
            // created, its thickness is added.
            if (fillerData.nCreateWasherPlate != 0)
            {
                dWasherThickness += fillerData.dWasherThickness;
            }
            // Anchor elongation length: 8d + 2·t_plate + washer + half the nut height. For
            // example, d = 20, plate 20, washer 4 and nut 16 give 160 + 40 + 4 + 8 = 212.
            double dBoltElongation = 8 * BoltPattern.BoltDiameter + 2 * fillerData.dThicknessPlate1 + dWasherThickness + 0.5 * dNutThickness;

            PlateData plateInfo = new PlateData();
            getPlateDimensions(fillerData, bCircularBeam, out double dPlateWidth, out double dPlateLength);
            // Width and length are exchanged in the web direction, so W is always the plate size
            // along the loaded direction as the stiffness check expects.
            plateInfo.W = m_LoadDirection == eLoadDirection.kParallelWithFlange ? dPlateWidth : dPlateLength;
            plateInfo.L = m_LoadDirection == eLoadDirection.kParallelWithFlange ? dPlateLength : dPlateWidth;
            plateInfo.Thick = fillerData.dThicknessPlate1;
            plateInfo.Material = m_PlateMaterial;

            RotationalStiffnessCheck stiffnessCheck = new RotationalStiffnessCheck(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_BeamData, m_PlateMaterial, m_BeamData.Material);
            stiffnessCheck.BeffTrWc = m_dBeffTrWc;
            stiffnessCheck.M_col = m_dM_col;
            stiffnessCheck.MinLeff_col = m_dLeffMin_col;
            stiffnessCheck.MinLeff_plate = m_dLeffMin_plate;
            stiffnessCheck.M_plate = m_dM_plate;
            stiffnessCheck.Mx_plate = m_dMx_plate;
            stiffnessCheck.FtrRd = m_dFtrRd;
            stiffnessCheck.BoltElongation = dBoltElongation;
            stiffnessCheck.BeffFlange = m_dBeffFlange;
            stiffnessCheck.LeffFlange = m_dLeffFlange;
            stiffnessCheck.PlateThickness = fillerData.dThicknessPlate1;
            stiffnessCheck.PlateInfo = plateInfo;
            // Only index 1 is set: the outer bolt count at the end opposite the upper side, which
            // matches m_nNumberOfLowerOuterBolts from getNumberOfOuterBoltsSpecificCases. It is
            // recounted on the pattern as it stands after the earlier checks.
            stiffnessCheck.NumberOfOuterBolts[1] = m_dfM[nTorsorIndex] > 0 ? getNumberOfOuterBolts(BoltPattern, false) : getNumberOfOuterBolts(BoltPattern, true);
            stiffnessCheck.BoltVerticalBottomOffset = m_dfM[nTorsorIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            stiffnessCheck.ConcreteClass = m_sConcreteClass;
            stiffnessCheck.CaseDesignResistance = m_nCaseDesignResistance;
            stiffnessCheck.MjRd = m_dMjRd;
            stiffnessCheck.LeverArmBothCompression = m_dZCompression;
            stiffnessCheck.LeverArmBothTension = m_dZTension;
            stiffnessCheck.IsDevelopedPryingEffect = m_nIsDevelopedPryingEffect;
            stiffnessCheck.IsOnExtension = m_nIsOnExtension;
            stiffnessCheck.HrDistances = m_dHr;
            // The case index is put in the diagram file names, so each load case writes its own
            // pair of images next to the report.
            stiffnessCheck.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + nTorsorIndex.ToString() + ".jpg";
            stiffnessCheck.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + nTorsorIndex.ToString() + "Stiffness.jpg";
            stiffnessCheck.CaseName = m_sCaseName[nTorsorIndex];

            jointStatus |= stiffnessCheck.Check_BasePlateDesign(m_dfM[nTorsorIndex], m_dfN[nTorsorIndex], m_dE) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

            // One entry per case in loop order; addConclusionDiagram pairs them with m_dfM and
            // m_sCaseName by position.
            m_ConclusionDiagramValues.Add(stiffnessCheck.OutputValues);

            return jointStatus;
        }

        /// <summary>
        /// Reads every joint parameter into the struct. Missing values fall back to the defaults
        /// provider or to sizes derived from the column section, so m_BeamData must be loaded
        /// first. For example, without a stored PlateWidth, a 200 wide section gives a 600 plate.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            double dSectionWidth = m_BeamData.W;
            double dSectionHeight = m_BeamData.H;
            double dFlangeThickness = m_BeamData.tf;

            fillerData.nPlateShape = (int)Utils.getJointParameter(m_joint, "PlateShape", 0);
            fillerData.dThicknessPlate1 = (double)Utils.getJointParameter(m_joint, "PlateThick1", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));

            // With UseRealAnchor = 1, the missing anchor values fall back to the anchor defaults
            // entry selected by AnchorDefaultKey; otherwise each value has its own defaults
            // lookup.
            int nUseRealAnchor = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", 0);
            if (1 == nUseRealAnchor)
            {
                int nAnchorDefaultKey = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
                string strType, strAssembly, strGrade;
                double dDiameter, dLength;
                ASDefaultsProvider.Instance.GetAnchorDefaults(nAnchorDefaultKey, out strType, out strAssembly, out strGrade, out dDiameter, out dLength);
                fillerData.dfAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", dDiameter);
                fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", strType);
                fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", strGrade);
                fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", strAssembly);
            }
            else
            {
                fillerData.dfAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(402, "Diameter"));
                fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", ASDefaultsProvider.Instance.GetDefaultString(402, "Standard"));
                fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", ASDefaultsProvider.Instance.GetDefaultString(402, "Material"));
                fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", ASDefaultsProvider.Instance.GetDefaultString(402, "Set"));
            }

            fillerData.nPlateLayout = (int)Utils.getJointParameter(m_joint, "PlateLayout", 1);
            fillerData.nProjEqual = (int)Utils.getJointParameter(m_joint, "EqualProj", 0);
            fillerData.dPlateProj1 = (double)Utils.getJointParameter(m_joint, "Projection1", 100.0);
            fillerData.dPlateProj2 = (double)Utils.getJointParameter(m_joint, "Projection2", 100.0);
            fillerData.dPlateProj3 = (double)Utils.getJointParameter(m_joint, "Projection3", 100.0);
            fillerData.dPlateProj4 = (double)Utils.getJointParameter(m_joint, "Projection4", 100.0);
            fillerData.dPlateWidth = (double)Utils.getJointParameter(m_joint, "PlateWidth", 3 * dSectionWidth);
            // Non-zero plate shapes are round, so the length is set equal to the width, which
            // serves as the diameter.
            if (fillerData.nPlateShape != 0)
            {
                fillerData.dPlateLength = fillerData.dPlateWidth;
            }
            else
            {
                fillerData.dPlateLength = (double)Utils.getJointParameter(m_joint, "PlateLength", 3 * dSectionHeight);
            }

            fillerData.nUpperVertLayout = (int)Utils.getJointParameter(m_joint, "BoltLayoutVert", 1);
            fillerData.dUpperVertDistance = (double)Utils.getJointParameter(m_joint, "VerticalDistance", dSectionWidth / 2);
            fillerData.dUpperVertEdgeDistance = (double)Utils.getJointParameter(m_joint, "VerticalEdge", dSectionWidth / 2);
            fillerData.nUpperNumberOfBoltsSide1 = (int)Utils.getJointParameter(m_joint, "BoltsHoriz", 2);
            fillerData.nUpperHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 0);
            fillerData.dUpperHorizDistance = (double)Utils.getJointParameter(m_joint, "BoltsHorDistance", dSectionWidth);
            fillerData.dUpperHorizEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "Edge1Hor", dSectionHeight);
            fillerData.dUpperHorizEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "Edge2Hor", dSectionHeight);

            fillerData.nSideHorizLayout = (int)Utils.getJointParameter(m_joint, "SideHorizLayout", 1);
            fillerData.dSideHorizDistance = (double)Utils.getJointParameter(m_joint, "SideHorizDistance", dSectionHeight / 2);
            fillerData.dSideHorizEdgeDistance = (double)Utils.getJointParameter(m_joint, "SideHorizEdge", dSectionHeight / 2);
            fillerData.nSideNumberOfBoltsSide1 = (int)Utils.getJointParameter(m_joint, "BoltNoAlongS1", 2);
            fillerData.nSideLayout = (int)Utils.getJointParameter(m_joint, "Layout", 0);
            fillerData.dSideDistance = (double)Utils.getJointParameter(m_joint, "BoltDistAlongS1", dSectionWidth);
            fillerData.dSideEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "BoltEdgeDist1", dSectionWidth / 2);
            fillerData.dSideEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "BoltEdgeDist2", dSectionWidth / 2);

            fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherThickness = (double)Utils.getJointParameter(m_joint, "WasherThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.dWeldEndplateTubeValue = (double)Utils.getJointParameter(m_joint, "WeldThick1", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));

            fillerData.nCreateStiff1 = (int)Utils.getJointParameter(m_joint, "CreateStiff1", 0);
            fillerData.nStiffLayout1 = (int)Utils.getJointParameter(m_joint, "StiffLayout1", 2);
            fillerData.dStiffThickness1 = (double)Utils.getJointParameter(m_joint, "stiffenerThickness", dFlangeThickness);
            fillerData.dStiffWidthBottom1 = (double)Utils.getJointParameter(m_joint, "StiffWidthBottom1", dSectionHeight);
            fillerData.dStiffWidthTop = (double)Utils.getJointParameter(m_joint, "StiffWidthTop1", 25.4);
            fillerData.dStiffHeight = (double)Utils.getJointParameter(m_joint, "StiffHeight", dSectionHeight);
            fillerData.dStiffBottomCrop = (double)Utils.getJointParameter(m_joint, "StiffBottomCrop1", 25.4);
            fillerData.nStiffCornerFinish = (int)Utils.getJointParameter(m_joint, "CornerFinish1", 0);
            fillerData.dStiffCornerSize = (double)Utils.getJointParameter(m_joint, "CornerFinishSize", 25.4);

            fillerData.nCreateLevelingPlate = (int)Utils.getJointParameter(m_joint, "CreateLevelingPlate", 0);
            fillerData.dLevelingThickness = (double)Utils.getJointParameter(m_joint, "LevelingThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nShimNumber1 = (int)Utils.getJointParameter(m_joint, "ShimNumber1", 0);
            fillerData.dShimThick1 = (double)Utils.getJointParameter(m_joint, "ShimThick1", 3.0);
            fillerData.nShimNumber2 = (int)Utils.getJointParameter(m_joint, "ShimNumber2", 0);
            fillerData.dShimThick2 = (double)Utils.getJointParameter(m_joint, "ShimThick2", 3.0);
            fillerData.nShimNumber3 = (int)Utils.getJointParameter(m_joint, "ShimNumber3", 0);
            fillerData.dShimThick3 = (double)Utils.getJointParameter(m_joint, "ShimThick3", 3.0);
            fillerData.nShimNumber4 = (int)Utils.getJointParameter(m_joint, "ShimNumber4", 0);
            fillerData.dShimThick4 = (double)Utils.getJointParameter(m_joint, "ShimThick4", 3.0);
        }

        /// <summary>
        /// Builds the bolt summary row. Rectangular plates have (upper + side) × 2 anchors, for
        /// example (2 + 2) × 2 = 8, and round plates have the bolt-circle count. When the count is
        /// 0, an empty list is returned, so no bolt row is reported.
        /// </summary>
        private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            int nNumberOfBolts = 0;
            if (fillerData.nPlateShape == 0)
            {
                nNumberOfBolts = (fillerData.nUpperNumberOfBoltsSide1 + fillerData.nSideNumberOfBoltsSide1) * 2;
            }
            else
            {
                nNumberOfBolts = fillerData.nUpperNumberOfBoltsSide1;
            }

            double dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            BoltInfo boltInfo = new BoltInfo();
            boltInfo.Name = AstorJointsCalculation.Instance.getBoltName(2);
            boltInfo.BoltType = fillerData.strAnchorType;
            boltInfo.Diameter = fillerData.dfAnchorDiameter;
            boltInfo.Number = nNumberOfBolts;
            boltInfo.Grade = fillerData.strAnchorGrade;
            boltInfo.Assembly = fillerData.strAnchorAssembly;
            boltInfo.HoleDiameter = dHoleTolerance;

            double dArea;
            // The tensile stress area is looked up from the anchor type and diameter and stored on
            // the row for the report.
            Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dArea);
            boltInfo.Area = dArea;

            if (boltInfo.Number != 0)
            {
                return new List<BoltInfo>() { boltInfo };
            }
            return new List<BoltInfo>();
        }
    }
}
