/*
 * Checks a corner base plate joint: it reads the joint's stored settings and geometry, places the
 * bolts of each of the plate's two legs, and runs bolt strength checks for every load case into a
 * report. CheckJoint drives everything. setDefaultValues must run first, because it fills the
 * per-case forces, the materials, the load direction and the profile data that the later steps
 * read. readFillerData gathers the plate, bolt, washer and landing parameters into one
 * JointFillerData value. computeCS and getLegBoltPatterns then turn that value into two leg bolt
 * patterns, and computeBoltPattern merges them into one row of bolts for the combined tension
 * check. Each check returns a flag set, and these are OR-ed into the joint status that CheckJoint
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Runtime.InteropServices;
using JointDesignUtils;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    /// <summary>
    /// Design module that the host calls through INodeStressAppModule. Every interface method
    /// except InitializeDesignModuleData dereferences m_joint, so Joint must be set before the host
    /// calls them.
    /// </summary>
    [Guid("FEB9E731-2A0A-4B08-9900-2E674F69985E")]
    [ComVisible(true)]
    public class CornerBasePlateDesign : INodeStressAppModule
    {
        // **************************************************************************
        // *                                MEMBERS                                 *
        // **************************************************************************
        private UnitFormattableString m_UnitFormattableString;

        // Joint and Module attributes
        private StressModuleJoint m_joint;
        /// <summary>
        /// Stays SI until setDefaultValues asks Utils.getDesignSystem for the joint's system. The
        /// value is passed to every RectangularBoltPattern and BoltStrengthCheck built here.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.DesignSystem_SI;

        //User IU
        private TorsorsDlg m_pTorsorsPage = null;
        /// <summary>
        /// Created by GetUserTorsorsPage and disposed by FreeUserTorsorsPage, separately from the
        /// two pages that FreeUserPages releases.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage = null;
        private SettingsDlg m_SettingsPage = null;

        // Settings
        int m_nRecalculateSimpleMaxTorsor = 0;

        /// <summary>
        /// These three hold construction defaults only until setDefaultValues or
        /// GetLastReportFilename replaces them with the joint's stored module data.
        /// </summary>
        eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.Threaded;
        eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
        eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;

        // Torsors
        string m_sConcreteClass = "C30/37";
        /// <summary>
        /// StandardEN and Steel are forwarded to the check in VerifyBoltConditions but are not set
        /// on the check in checkBoltsTension.
        /// </summary>
        eStandardEN m_StandardEN = eStandardEN.EN_10025;
        eSteel m_Steel = eSteel.kExposed;
        /// <summary>
        /// Decides which cs axis is treated as the load axis in getLegBoltPatterns. That choice
        /// swaps the row and column spacings and bolt counts, and it picks which leg supplies the
        /// start edge in computeBoltPattern.
        /// </summary>
        eLoadDirection m_LoadDirection = eLoadDirection.kPerpendicularToFlange;

        /// <summary>
        /// Parallel per-load-case arrays filled by Utils.computeTheEfforts. CheckJoint indexes
        /// m_dfM, m_dfN and m_dfV with every index of m_sCaseName, so they must be at least as
        /// long.
        /// </summary>
        string[] m_sCaseName = new string[1];
        double[] m_dfM;
        double[] m_dfV;
        double[] m_dfN;

        /// <summary>
        /// Beam material comes from the first input object. Plate material comes from a default
        /// grade, overridden by any created object whose role name starts with "Baseplate".
        /// </summary>
        Material m_BeamMaterial;
        Material m_PlateMaterial;

        /// <summary>
        /// The first input object, set in setDefaultValues. computeCS reads its axes only when it
        /// is a beam.
        /// </summary>
        IAstObject m_InputObject;
        ProfileData m_ProfileData;

        // **************************************************************************
        // *                           GENERAL METHODS                              *
        // **************************************************************************
        public CornerBasePlateDesign()
        {
            // Repeats the field initializers. setDefaultValues overwrites all of these before any
            // check uses them.
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_sCaseName = new string[1];
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_sConcreteClass = "C30/37";
        }

        ~CornerBasePlateDesign()
        {
        }

        /// <summary>
        /// The joint whose parameters, input objects, loading cases and output file name every
        /// check reads. It must be set before the other interface members are called.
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

        // ************************************************************************
        // *                      INodeStressAppModule INTEFACE                   *
        // ************************************************************************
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
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Does nothing when no joint is attached. Otherwise Utils.InitializeEC3JointDesignData
        /// prepares the module's data on the joint.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Releases the torsors and settings dialogs created by GetUserPages and
        /// GetUserSettingsPages and clears the references, so a later call finds nothing to
        /// dispose. The simple torsors page is released by FreeUserTorsorsPage.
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
        /// Always reports success with a fixed feature name.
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
        /// Builds the report path from the joint's module output file name. The quick report is
        /// always ".txt". The detailed report is ".rtf" when the stored ReportFormat is 0 and
        /// ".html" for any other value; with a stored value of 1, for example, the path ends in
        /// ".html".
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
            {
                return ((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) + ".txt";
            }
            else
            {
                // The stored format is read, or initialized from the host default, and also
                // written back into m_DetailedReportFormat. This keeps the next detailed report
                // generated by CheckJoint consistent with the name returned here.
                int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                if (nReportFormat == 0)
                {
                    m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                    return ((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) +".rtf";
                }
                else
                {
                    m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
                    return ((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) +".html";
                }
            }
        }

        /// <summary>
        /// Only checking and load-case use are offered. This matches PresizeJoint, ImportJoint and
        /// ExportJoint, which all return kJointStatusNONE.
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
        /// Creates the torsors dialog, binds it to this module and hands its window handle to the
        /// host inside a rule page. The dialog stays alive in m_pTorsorsPage until FreeUserPages
        /// disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);

            RulePage pPage = ((IStressModuleJoint)m_joint).CreateRulePage();
            pPage.title = 88136;
            // The host embeds the page through this window handle, so the dialog must not be
            // disposed while the page is shown.
            pPage.hWnd = (long)(int)m_pTorsorsPage.Handle;
            pagesRet.Add(pPage);
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage pPageSet = ((IStressModuleJoint)m_joint).CreateRulePage();
            pPageSet.title = 88140;
            pPageSet.hWnd = (long)(int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(pPageSet);
        }
        /// <summary>
        /// Same pattern as GetUserPages, except that the caller supplies the rule page and only the
        /// window handle is filled in.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = (long)(int)m_SimpleTorsorsPage.Handle;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Runs the full check and writes the conclusion and detailed reports. It returns
        /// kJointStatusNONE when the inputs do not fit or the input forces are rejected. Otherwise
        /// it returns kJointStatusOK, with kJointStatusVERIFICATION_FAIL added when any bolt check
        /// fails.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus bRetValue = eJointStatus.kJointStatusNONE;

            int nSecondaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
            // With no secondary concrete object the joint needs exactly one input object, and with
            // one it needs exactly two, the last being the concrete. A mismatch returns before any
            // report is made. Any other parameter value passes this test.
            if ((nSecondaryConcreteObject == 0 && m_joint.InputObjects.Count != 1) ||
                 (nSecondaryConcreteObject == 1 && m_joint.InputObjects.Count != 2))
                return bRetValue;

            // Starts from OK so that the flags OR-ed in below can only add VERIFICATION_FAIL.
            bRetValue = eJointStatus.kJointStatusOK;

            // Creation of today's report
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["CornerBasePlate_ReportTitle"];
            bool bShowLoadCaseName;
            // Must run before anything below. It loads the forces, case names, materials,
            // m_InputObject, m_ProfileData and m_LoadDirection that the report sections and the
            // geometry steps read.
            setDefaultValues(true, out bShowLoadCaseName);

            // GenericString returns this object, so the Format calls in the case loop depend on it
            // being created here.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            EC3Utils.addJointLocalization(Report, m_joint, m_UnitFormattableString);
            UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
            UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            // A rejected force set ends the check with NONE, and no report files are generated.
            if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName)) return eJointStatus.kJointStatusNONE;

            // Any exception from adding the detail pictures is swallowed, so a picture failure
            // still lets the bolt checks and reports proceed.
            try
            {
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3CornerBasePlate_NSAModule");
            }
            catch (Exception) { }

            JointFillerData CBP = new JointFillerData();
            readFillerData(ref CBP);

            ICS3d cs;
            // The coordinate system is rooted at the lower end of the beam. getLegBoltPatterns
            // rotates it in place, so it is computed once here, before the case loop.
            computeCS(CBP, out cs);

            List<RectangularBoltPattern> ArrBoltPatterns;
            // The list holds two patterns: index 0 for leg 1 and index 1 for leg 2. They depend
            // only on geometry, so they are built once for all load cases.
            getLegBoltPatterns(CBP, cs, out ArrBoltPatterns);

            // Each load case gets a leg 1 check, a leg 2 check and a combined tension check. A
            // failure in any case stays in bRetValue because the flags are only ever OR-ed in.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                if (bShowLoadCaseName)
                    Report.AddChapter(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                // Check bolts of Leg 1
                Report.AddChapter(Prompts.Instance["JCheck_BoltLeg1Checking"]);
                bRetValue |= VerifyBoltConditions(Report, ArrBoltPatterns[0], CBP, i);
                // Check bolts of Leg 2
                Report.AddChapter(Prompts.Instance["JCheck_BoltLeg2Checking"]);
                bRetValue |= VerifyBoltConditions(Report, ArrBoltPatterns[1], CBP, i);

                RectangularBoltPattern BoltPattern;
                int nNumberOfAllBolts;
                // The combined pattern depends on the case, because computeBoltPattern reverses
                // its distances when that case's moment is negative.
                computeBoltPattern(ArrBoltPatterns, out BoltPattern, out nNumberOfAllBolts, i);
                bRetValue |= checkBoltsTension(CBP, Report, BoltPattern, nNumberOfAllBolts, i);
            }

            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

            //addConclusionReport
            UtilsBase.addConclusion(Report, bRetValue);

            //Final report generation
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);
            // Both report files are named after the joint's module output file name.
            // GetLastReportFilename rebuilds the same names when the host asks for them.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
                Report.GenerateConclusionReport(((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) + ".txt");

            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
                Report.GenerateDetailedRTFReport(((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(((IStressModuleJoint)m_joint).GetModuleOutputFileName(this) + ".html");

            // A result with any failure is OK combined with VERIFICATION_FAIL, never NONE, once
            // the input tests above have passed.
            return bRetValue;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Stored and returned as given. Nothing else in this class reads it.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get
            {
                return m_nRecalculateSimpleMaxTorsor;
            }

            set
            {
                m_nRecalculateSimpleMaxTorsor = value;
            }
        }

        // **************************************************************************
        // *                           PRIVATE METHODS                              *
        // **************************************************************************
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Loads every setting the check needs from the joint's module-specific data.
            // GetOrInitJointNSAModuleSpecificData returns the stored value or stores the supplied
            // default. When bUsedForChecking is true, the plate material also follows the created
            // base plate object. bShowLoadCaseName comes back false only for a single SimpleMax
            // case.
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // A stored 0 selects threaded bolts, and any other value selects unthreaded.
            int nBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,"BoltThreadCondition", 0);
            if (nBoltThreadCondition == 0)
                m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            else
                m_BoltThreadCondition = eBoltThreadCondition.Unthreaded;

            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            if (nConclusionReportFormat == 0)
                m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            else
                m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;

            //Detailed report format: Older versions use RTF, newest versions use html.
            int nReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            // Stored 0 selects RTF for the detailed report, and any other value selects HTML. This
            // is the same mapping GetLastReportFilename uses.
            if (nReportFormat == 0)
                m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            else
                m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;

            int nSecondaryConcreteObject = (int)Utils.getJointParameter(m_joint, "SecondaryConcreteObject", 0);
            // When a concrete object is attached, its material name is converted to a class index.
            // A recognized index (above -1) is written into the module data, so the GetOrInit call
            // below returns it instead of the stored or default class.
            if (nSecondaryConcreteObject != 0)
            {
                m_sConcreteClass = (((IAstObjectsArr)m_joint.InputObjects)[((int)m_joint.InputObjects.Count - 1)] as IEqualPartObject).Material.ToString();
                int nConcreteClassNewValue = Utils.getConcreteClass(m_sConcreteClass);
                if (nConcreteClassNewValue > -1)
                    m_joint.SetJointNSAModuleSpecificData(this, nConcreteClassNewValue, "ConcreteClass");
            }
            int nConcreteClass = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", Utils.getDefaultConcreteClass());
            m_sConcreteClass = Utils.getConcreteClass(nConcreteClass);

            int nStandardEN = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            // Only 0 maps to EN_10025. Every other stored value, not just 1, maps to EN_10210.
            m_StandardEN = (eStandardEN)(nStandardEN == 0 ? eStandardEN.EN_10025 : eStandardEN.EN_10210);

            // Cast straight from the stored integer, with no range mapping like the neighbouring
            // settings.
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);

            int nLoadDirection = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "LoadDirection", 0);
            // Stored 0 gives perpendicular to the flange, and anything else gives parallel.
            m_LoadDirection = (eLoadDirection)(nLoadDirection == 0 ? eLoadDirection.kPerpendicularToFlange : eLoadDirection.kParallelWithFlange);

            //Torsor Computation 
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);
            // A single case whose name starts with "SimpleMax" is the simplified envelope, so
            // CheckJoint omits the per-case chapter titles. With two or more cases the names are
            // always shown.
            if ((m_sCaseName.Length == 1) && (m_sCaseName[0].StartsWith("SimpleMax")))
            {
                bShowLoadCaseName = false;
            }

            //Material assignation
            string sSteelGrade = Utils.getDefaultString(300, "Material");
            // The beam's Fu is used as the second ultimate strength in both bolt checks.
            m_BeamMaterial = new JointDesignUtils.Material((((IAstObjectsArr)m_joint.InputObjects)[0] as IEqualPartObject).Material);
            m_PlateMaterial = new JointDesignUtils.Material(sSteelGrade);
            // Every created object whose role name starts with "Baseplate" replaces the plate
            // material, so the last such object wins. With none, the default grade stays.
            if (bUsedForChecking)
            {
                string roleName = Utils.getDefaultString(300, "Material");
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Baseplate"))
                    {
                        roleName = (m_joint.CreatedObjects[i] as IEqualPartObject).Material;
                        m_PlateMaterial = new JointDesignUtils.Material(roleName);
                    }
                }
            }

            m_InputObject = (((IAstObjectsArr)m_joint.InputObjects)[0] as IAstObject);

            IPoint3d ptRelativePosition;
            // The joint's relative position is combined with the beam to build m_ProfileData.
            // getLegBoltPatterns reads W and H from it for the plate footprint.
            Utils.getJointLocalization(m_joint, out ptRelativePosition);

            // Beam Profile Type Data
            m_ProfileData = new ProfileData(m_InputObject as IBeam, ptRelativePosition);

        }

        /// <summary>
        /// Null until CheckJoint creates m_UnitFormattableString.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Copies every plate, anchor, washer, bolt layout, weld and landing parameter from the
        /// joint into fillerData. Each missing parameter takes the default shown. For the
        /// two-element bolt-layout arrays, index 0 holds the Leg1 parameters and index 1 the Leg2
        /// ones.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // Plate
            fillerData.nHorizontalAlignment = (int)Utils.getJointParameter(m_joint, "HorizontalAlignment", 1);
            fillerData.dPlateRotation = (double)Utils.getJointParameter(m_joint, "PlateRotation", 0);
            fillerData.dBasePlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", Utils.getDefaultPlateThickness());
            fillerData.dPlateLegAngle = (double)Utils.getJointParameter(m_joint, "PlateLegAngle", 90);
            fillerData.dLegWidth = new double[2];
            fillerData.dLegLength = new double[2];
            fillerData.dProjectionsLeg1 = new double[2];
            fillerData.dProjectionsLeg2 = new double[2];

            double dBeamThickness = ((IBeam)(((IAstObjectsArr)m_joint.InputObjects)[0])).getProfType().getGeometricalData(eProfCommonData.kThicknessPlates);
            double dBeamHeight = ((IBeam)(((IAstObjectsArr)m_joint.InputObjects)[0])).getProfType().getGeometricalData(eProfCommonData.kProfCommonHeight);
            // Leg widths default to the beam's plate thickness and height plus 100. With a profile
            // height of 300, for example, LegWidth2 defaults to 400.
            fillerData.dLegWidth[0] = (double)Utils.getJointParameter(m_joint, "LegWidth1", (double)(dBeamThickness + 100));
            fillerData.dLegWidth[1] = (double)Utils.getJointParameter(m_joint, "LegWidth2", (double)(dBeamHeight + 100));
            // Index 0 is read from LegLength2 and index 1 from LegLength1. getLegBoltPatterns
            // pairs dLegLength[1] with leg 1's direction and dLegLength[0] with leg 2's.
            fillerData.dLegLength[0] = (double)Utils.getJointParameter(m_joint, "LegLength2", 100);
            fillerData.dLegLength[1] = (double)Utils.getJointParameter(m_joint, "LegLength1", 100);
            fillerData.dProjectionsLeg1[0] = (double)Utils.getJointParameter(m_joint, "Projection1", 50);
            fillerData.dProjectionsLeg1[1] = (double)Utils.getJointParameter(m_joint, "Projection2", 100);
            fillerData.dProjectionsLeg2[0] = (double)Utils.getJointParameter(m_joint, "Projection3", 50);
            fillerData.dProjectionsLeg2[1] = (double)Utils.getJointParameter(m_joint, "Projection4", 100);

            // Anchors
            int nUseStructuralLibrary = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", 0);
            // A value of 1 takes the diameter, standard and length defaults from the anchor
            // defaults provider. Any other value uses the default bolt properties instead.
            if (nUseStructuralLibrary == 1)
            {
                int iAnchorDefaultKey = ASDefaultsProvider.Instance.GetDefaultInt(407, "AnchorDefaultKey");
                string sRodStandardDefault;
                string sRodMaterialDefault;
                string sNutMaterialDefault;
                double dRodDiameterDefault;
                double dLengthDefault;

                ASDefaultsProvider.Instance.GetAnchorDefaults(iAnchorDefaultKey, out sRodStandardDefault, out sRodMaterialDefault, out sNutMaterialDefault, out dRodDiameterDefault, out dLengthDefault);

                fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", dRodDiameterDefault);
                fillerData.sBoltType = (string)Utils.getJointParameter(m_joint, "BoltsStandard", sRodStandardDefault);
                // The default grade here is the anchor's nut material default.
                fillerData.sBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", sNutMaterialDefault);
                fillerData.dAnchorLengthValue = (double)Utils.getJointParameter(m_joint, "BoltLength", dLengthDefault);
            }
            else
            {
                string sNutStandard;
                // The default bolt properties are fetched first and then used as fallbacks for the
                // per-joint parameters just below.
                Utils.getBoltProperties(402, out fillerData.dBoltDiameter, out fillerData.sBoltType, out fillerData.sBoltGrade, out sNutStandard);

                fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", fillerData.dBoltDiameter);
                fillerData.sBoltType = (string)Utils.getJointParameter(m_joint, "BoltsStandard", fillerData.sBoltType);
                fillerData.sBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", fillerData.sBoltGrade);
                // Without real anchors the bolt length defaults to the base plate thickness read
                // above, so the plate must be read first.
                fillerData.dAnchorLengthValue = (double)Utils.getJointParameter(m_joint, "BoltLength", fillerData.dBasePlateThickness);
            }
            fillerData.nAnchorLengthDefinition = (int)Utils.getJointParameter(m_joint, "BoltLengthDefinition", 0);
            fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(m_joint, "HoleToleranceDefinition", 0);
            fillerData.dHoleToleranceValue = (double)Utils.getJointParameter(m_joint, "HoleTolerance", Utils.getDefaultDouble(401, "HoleTolerance"));

            //Washer plate
            fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherPlateThickness = (double)Utils.getJointParameter(m_joint, "ThicknessWasherPlate", Utils.getDefaultPlateThickness());
            // The washer size defaults to three times the default plate thickness, rounded up by
            // Utils.roundValueUp.
            fillerData.dWasherSize = (double)Utils.getJointParameter(m_joint, "SizeWasherPlate", Utils.roundValueUp(m_joint, 3 * Utils.getDefaultDouble(300, "Thickness"), 10.0, 6.35));
            fillerData.dWasherHoleDiameter = (double)Utils.getJointParameter(m_joint, "HoleDiameter3", (double)(fillerData.dHoleToleranceValue));

            fillerData.nCreateBolts = new int[2];
            fillerData.nSetOut = new int[2];
            fillerData.nNumberOfColumns = new int[2];
            fillerData.nNumberOfRows = new int[2];
            fillerData.dDistanceOfColumns = new double[2];
            fillerData.dDistanceOfRows = new double[2];
            fillerData.dEccentricityBoltColumns = new double[2];
            fillerData.dEccentricityBoltRows = new double[2];
            fillerData.dLegEdgeDistColumns = new double[2];
            fillerData.dLegEdgeDistRows = new double[2];
            fillerData.dLegColDistColumns = new double[2];
            fillerData.dLegColDistRows = new double[2];

            // Defaults give each leg one column of two rows of bolts, with bolts created on both
            // legs.
            fillerData.nCreateBolts[0] = (int)Utils.getJointParameter(m_joint, "Leg1CreateBolts", 1);
            fillerData.nCreateBolts[1] = (int)Utils.getJointParameter(m_joint, "Leg2CreateBolts", 1);
            fillerData.nSetOut[0] = (int)Utils.getJointParameter(m_joint, "Leg1SetOutBolts", 0);
            fillerData.nSetOut[1] = (int)Utils.getJointParameter(m_joint, "Leg2SetOutBolts", 0);
            fillerData.nNumberOfColumns[0] = (int)Utils.getJointParameter(m_joint, "Leg1NoCols", 1);
            fillerData.nNumberOfColumns[1] = (int)Utils.getJointParameter(m_joint, "Leg2NoCols", 1);
            fillerData.nNumberOfRows[0] = (int)Utils.getJointParameter(m_joint, "Leg1NoRows", 2);
            fillerData.nNumberOfRows[1] = (int)Utils.getJointParameter(m_joint, "Leg2NoRows", 2);
            // Bolt spacings default to half the leg length (columns) or half the leg width (rows).
            // A leg length of 100, for example, gives a column spacing of 50.
            fillerData.dDistanceOfColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1DistCols", (double)(fillerData.dLegLength[0] / 2));
            fillerData.dDistanceOfColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2DistCols", (double)(fillerData.dLegLength[1] / 2));
            fillerData.dDistanceOfRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1DistRows", (double)(fillerData.dLegWidth[0] / 2));
            fillerData.dDistanceOfRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2DistRows", (double)(fillerData.dLegWidth[1] / 2));
            fillerData.dEccentricityBoltColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1EccentricityCols", 0);
            fillerData.dEccentricityBoltColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2EccentricityCols", 0);
            fillerData.dEccentricityBoltRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1EccentricityRows", 0);
            fillerData.dEccentricityBoltRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2EccentricityRows", 0);
            fillerData.dLegEdgeDistColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1EdgeDistCols", 30);
            fillerData.dLegEdgeDistColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2EdgeDistCols", 30);
            fillerData.dLegEdgeDistRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1EdgeDistRows", 30);
            fillerData.dLegEdgeDistRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2EdgeDistRows", 30);
            fillerData.dLegColDistColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1ColDistCols", (double)(0));
            fillerData.dLegColDistColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2ColDistCols", (double)(0));
            fillerData.dLegColDistRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1ColDistRows", (double)(0));
            fillerData.dLegColDistRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2ColDistRows", (double)(0));

            // Welds
            fillerData.nNumberOfWelds = (int)Utils.getJointParameter(m_joint, "NoWelds", 0);
            fillerData.dWeldThickness = (double)Utils.getJointParameter(m_joint, "WeldSize", Utils.getDefaultDouble(800, "Thickness"));

            // Landing
            fillerData.nCreateLanding = (int)Utils.getJointParameter(m_joint, "CreateLanding", 0);
            fillerData.dLandingThickness = (double)Utils.getJointParameter(m_joint, "LandingThickness", Utils.getDefaultPlateThickness());

        }

        /// <summary>
        /// Builds the coordinate system whose origin is the lower end of the beam. X runs along the
        /// beam or is forced vertical, depending on the alignment setting. When the input object is
        /// not a beam, cs keeps whatever a new CS3dClass holds.
        /// </summary>
        private void computeCS(JointFillerData fillerData, out ICS3d cs)
        {
            cs = new DSCGEOMCOMLib.CS3dClass();

            if (m_InputObject.IsKindOf(eClassType.kBeam))
            {
                IVector3d vXBeam = (m_InputObject as IBeam).PhysicalCSStart.XAxis;
                IVector3d vYBeam = (m_InputObject as IBeam).PhysicalCSStart.YAxis;
                IVector3d vZBeam = (m_InputObject as IBeam).PhysicalCSStart.ZAxis;
                IPoint3d pt1 = (m_InputObject as IBeam).PhysicalCSStart.Origin;
                IPoint3d ptStart, ptEnd = (m_InputObject as IBeam).PhysicalCSEnd.Origin;
                // The origin is the end with the smaller z. On equal heights the end origin is
                // taken.
                if (pt1.z < ptEnd.z)
                    ptStart = (m_InputObject as IBeam).PhysicalCSStart.Origin;
                else
                    ptStart = (m_InputObject as IBeam).PhysicalCSEnd.Origin;

                // Alignment of X axis
                // ******************************
                int nHorizontlAlignment = fillerData.nHorizontalAlignment;
                switch (nHorizontlAlignment)
                {
                    // Alignment 1 forces X to global Z. The Y and Z axes are then projected with
                    // ProjectByDir onto the plane through the start point normal to that vertical
                    // X.
                    case 1:
                        {
                            IPlane planeParallelToBeam = new DSCGEOMCOMLib.planeClass();
                            vXBeam.Create(0, 0, 1);
                            planeParallelToBeam.CreateFromPointAndNormal(ptStart, vXBeam);
                            vZBeam.ProjectByDir(planeParallelToBeam, vXBeam);
                            vYBeam.ProjectByDir(planeParallelToBeam, vXBeam);
                        }
                        break;

                    // Alignment 2 first projects the beam's X onto the horizontal plane through
                    // the start point. It then projects Y and Z onto the plane normal to that new
                    // X.
                    case 2:
                        {
                            IVector3d vMainDirection = new Vector3dClass();
                            vMainDirection.Create(0, 0, 1);

                            IPlane planeParallelToBeam = new DSCGEOMCOMLib.planeClass();
                            planeParallelToBeam.CreateFromPointAndNormal(ptStart, vMainDirection);
                            vXBeam.ProjectByDir(planeParallelToBeam, vMainDirection);
                            planeParallelToBeam.CreateFromPointAndNormal(ptStart, vXBeam);
                            vZBeam.ProjectByDir(planeParallelToBeam, vXBeam);
                            vYBeam.ProjectByDir(planeParallelToBeam, vXBeam);
                        }
                        break;
                    // Alignment 0, and any value not listed, keeps the beam's own start axes.
                    case 0: // start->end (default)
                        break;
                }

                // Compute
                cs.Origin = ptStart;
                // The axis vectors here are the ones the chosen alignment case modified.
                cs.XAxis = vXBeam;
                cs.YAxis = vYBeam;
                cs.ZAxis = vZBeam;
            }
        }

        /// <summary>
        /// Converts degrees to radians. A 30° rotation, for example, gives about 0.5236.
        /// </summary>
        private double getRotAngle(double dPlateRotation)
        {
            return dPlateRotation * Math.PI / 180;
        }

        /// <summary>
        /// Returns half the deviation of the leg angle from 90°, in radians. At 90° it gives 0. At
        /// 110° it gives (20° in radians) / 2, about 0.1745. The two leg directions are later
        /// rotated by this value in opposite senses.
        /// </summary>
        private double getPlateLegAngle(double dPlateLegAngle)
        {
            return ((dPlateLegAngle * Math.PI / 180) - (Math.PI / 2)) / 2;
        }

        /// <summary>
        /// Builds the outline of the angle plate as a six-vertex polygon in the rotated cs. It then
        /// places the bolts of each leg with computeBoltOrigin and builds one
        /// RectangularBoltPattern per leg. Each pattern's edge distances are measured against that
        /// polygon, and its inner spacings are projected onto the load axis. The method rotates cs
        /// in place.
        /// </summary>
        private void getLegBoltPatterns(JointFillerData fillerData, ICS3d cs, out List<RectangularBoltPattern> boltPatterns)
        {
            //computing of basic plane
            double dRotAngle = getRotAngle(fillerData.dPlateRotation);
            double dPlateLegAngle = getPlateLegAngle(fillerData.dPlateLegAngle);

            // Extents of the profile's W by H box turned by the plate rotation. With W=200 and
            // H=100, a rotation of 0 gives height 100 and width 200, and a rotation of 90° swaps
            // them.
            double dHeight = (m_ProfileData.W * Math.Sin(dRotAngle)) +
                       (m_ProfileData.H * Math.Cos(dRotAngle));
            double dWidth = (m_ProfileData.W * Math.Cos(dRotAngle)) +
                       (m_ProfileData.H * Math.Sin(dRotAngle));

            //Move Origin to base of contact plate 
            IVector3d vLoadDirection = new Vector3dClass();
            IVector3d vPerpLoadDirection = new Vector3dClass();
            // The load axis and its perpendicular are taken from the axes before the rotation
            // below. Only the leg directions follow the rotated axes.
            if (m_LoadDirection == eLoadDirection.kPerpendicularToFlange)
            {
                vLoadDirection.setFrom(cs.YAxis);
                vPerpLoadDirection.setFrom(cs.ZAxis);
            }
            else
            {
                vLoadDirection.setFrom(cs.ZAxis);
                vPerpLoadDirection.setFrom(cs.YAxis);
            }
            // Rotates the caller's cs about X, so every axis read after this line is rotated.
            cs.RotateCSAroundX(dRotAngle);

            IPoint3d Origin;
            // Shifts the beam origin by half the rotated extents to the corner of the profile's
            // footprint.
            Utils.movePoint(cs.Origin, cs.YAxis, -dWidth / 2, out Origin);
            Utils.movePoint(Origin, cs.ZAxis, -dHeight / 2, out Origin);

            // prepare vectors
            IVector3d vLeg1LongDirection = new Vector3dClass();
            IVector3d vLeg1PerpDirection = new Vector3dClass();
            IVector3d vLeg2LongDirection = new Vector3dClass();
            IVector3d vLeg2PerpDirection = new Vector3dClass();

            vLeg1LongDirection.setFrom(cs.YAxis);
            vLeg1PerpDirection.setFrom(cs.ZAxis);
            vLeg2LongDirection.setFrom(cs.ZAxis);
            vLeg2PerpDirection.setFrom(cs.YAxis);

            // Leg 1 turns by +dPlateLegAngle and leg 2 by -dPlateLegAngle, so at a 90° leg angle
            // both stay on the cs axes.
            vLeg1LongDirection.RotateBy(cs.XAxis, dPlateLegAngle);
            vLeg1PerpDirection.RotateBy(cs.XAxis, dPlateLegAngle);
            vLeg2LongDirection.RotateBy(cs.XAxis, -dPlateLegAngle);
            vLeg2PerpDirection.RotateBy(cs.XAxis, -dPlateLegAngle);

            //start points of lines
            IPoint3d ptStartLeg1Line1, ptStartLeg2Line1;
            // Each start point is pushed outward along one leg by the other leg's first
            // projection, divided by cos(2·dPlateLegAngle). At a 90° leg angle the divisor is 1,
            // and a 50 projection moves the point 50.
            Utils.movePoint(Origin, vLeg1LongDirection, -fillerData.dProjectionsLeg2[0] / Math.Cos(2 * dPlateLegAngle), out ptStartLeg1Line1);
            Utils.movePoint(Origin, vLeg2LongDirection, -fillerData.dProjectionsLeg1[0] / Math.Cos(2 * dPlateLegAngle), out ptStartLeg2Line1);

            //lines
            ILine3d Leg1Line1 = new Line3dClass();
            ILine3d Leg2Line1 = new Line3dClass();
            Leg1Line1.CreateFromVectorAndPoint(ptStartLeg1Line1, vLeg2LongDirection);
            Leg2Line1.CreateFromVectorAndPoint(ptStartLeg2Line1, vLeg1LongDirection);
            IPoint3dArray ptsPoints;
            // The two offset lines cross at the outer corner of the plate, which becomes the new
            // Origin for the outline.
            ptsPoints = Leg1Line1.IntersectCurve(Leg2Line1);
            Origin.setFrom(ptsPoints[0]);
            // From the outer corner, each leg runs its length along its own direction and then its
            // width along its perpendicular. This gives the outer far corner and the inner far
            // corner of that leg.
            Utils.movePoint(Origin, vLeg1LongDirection, fillerData.dLegLength[1], out IPoint3d ptStartLeg1Line2);
            Utils.movePoint(ptStartLeg1Line2, vLeg1PerpDirection, fillerData.dLegWidth[0], out IPoint3d ptEndLeg1Line2);
            Utils.movePoint(Origin, vLeg2LongDirection, fillerData.dLegLength[0], out IPoint3d ptStartLeg2Line2);
            Utils.movePoint(ptStartLeg2Line2, vLeg2PerpDirection, fillerData.dLegWidth[1], out IPoint3d ptEndLeg2Line2);
            Leg1Line1.CreateFromVectorAndPoint(ptEndLeg1Line2, vLeg1LongDirection);
            Leg2Line1.CreateFromVectorAndPoint(ptEndLeg2Line2, vLeg2LongDirection);
            // Lines along each leg from its inner far corner cross at the inner (re-entrant)
            // corner pt.
            ptsPoints = Leg1Line1.IntersectCurve(Leg2Line1);
            IPoint3d pt = new Point3dClass();
            pt.setFrom(ptsPoints[0]);

            // compute the polygon of the angle
            IAugPolygon3d polygon = new AugPolygon3dClass();
            // The vertices go around the L-shape: outer corner, leg 1 outer far end, leg 1 inner
            // far end, inner corner, leg 2 inner far end, leg 2 outer far end.
            polygon.AppendVertex(Origin);
            polygon.AppendVertex(ptStartLeg1Line2);
            polygon.AppendVertex(ptEndLeg1Line2);
            polygon.AppendVertex(pt);
            polygon.AppendVertex(ptEndLeg2Line2);
            polygon.AppendVertex(ptStartLeg2Line2);

            // build bolt patterns
            boltPatterns = new List<RectangularBoltPattern>();
            // Index 0 is leg 1 and index 1 is leg 2, matching the order CheckJoint expects in the
            // returned list.
            for (int i = 0; i < 2; i++)
            {
                List<IPoint3d> arrBoltOrigin = new List<IPoint3d>();
                double dDistBetweenRows = 0;
                double dDistBetweenCols = 0;
                // The inner edge length passed in is the distance from the leg's inner far corner
                // to the inner corner. computeBoltOrigin centres the bolts along that length.
                if (i == 0)
                    computeBoltOrigin(fillerData, vLeg1PerpDirection, vLeg1LongDirection, cs, ptStartLeg1Line2, ptEndLeg1Line2.DistanceTo(pt), i, ref arrBoltOrigin);
                else
                    computeBoltOrigin(fillerData, vLeg2PerpDirection, vLeg2LongDirection, cs, ptStartLeg2Line2, ptEndLeg2Line2.DistanceTo(pt), i, ref arrBoltOrigin);

                // Attribution between Distances Cols and Distances Rows according axis along the Load Direction
                if ((m_LoadDirection == eLoadDirection.kPerpendicularToFlange && i == 0) ||
                    (m_LoadDirection == eLoadDirection.kParallelWithFlange && i != 0))
                {
                    // Spacings are projected onto the load axis. With a 100 spacing, no leg
                    // deviation and a 30° rotation, the projected spacing is 100·cos(30°) ≈ 86.6.
                    // With no rotation it stays 100.
                    dDistBetweenRows = fillerData.dDistanceOfColumns[i] * Math.Cos(dRotAngle + dPlateLegAngle);
                    dDistBetweenCols = fillerData.dDistanceOfRows[i] * Math.Cos(dPlateLegAngle - dRotAngle);
                }
                else
                {
                    dDistBetweenRows = fillerData.dDistanceOfRows[i] * Math.Cos(dPlateLegAngle - dRotAngle);
                    dDistBetweenCols = fillerData.dDistanceOfColumns[i] * Math.Cos(dRotAngle + dPlateLegAngle);
                }

                // create bolt pattern
                int nNumberOfHoles = 1;
                if (fillerData.nCreateLanding != 0)
                    nNumberOfHoles++;
                if (fillerData.nCreateWasherPlate != 0)
                    nNumberOfHoles++;
                int nNumberOfTransversalBolts, nNumberOfCompressedBolts;
                // The same load-direction and leg pairing decides whether columns or rows count as
                // the transversal bolts. The other count is taken as compressed.
                if ((m_LoadDirection == eLoadDirection.kParallelWithFlange && i == 0) ||
                    (m_LoadDirection == eLoadDirection.kPerpendicularToFlange && i != 0))
                {
                    nNumberOfTransversalBolts = fillerData.nNumberOfColumns[i];
                    nNumberOfCompressedBolts = fillerData.nNumberOfRows[i];
                }
                else
                {
                    nNumberOfTransversalBolts = fillerData.nNumberOfRows[i];
                    nNumberOfCompressedBolts = fillerData.nNumberOfColumns[i];
                }
                RectangularBoltPattern boltPattern = new RectangularBoltPattern(
                    m_DesignSystem,
                    nNumberOfTransversalBolts,
                    nNumberOfCompressedBolts,
                    fillerData.dBoltDiameter,
                    nNumberOfHoles);

                // compute intermediate distances 
                double dStartEdge;
                double dEndEdge;

                // Edge distances across the load axis fill IntermedDistRows. The first and last
                // entries are the smallest edge distances over all bolts, and every entry between
                // them gets the same projected spacing.
                getDistances(arrBoltOrigin, vPerpLoadDirection, polygon, out dStartEdge, out dEndEdge);
                boltPattern.IntermedDistRows[0] = dStartEdge;
                for (int j = 1; j < boltPattern.IntermedDistRows.Length - 1; j++)
                    boltPattern.IntermedDistRows[j] = dDistBetweenCols;
                boltPattern.IntermedDistRows[boltPattern.IntermedDistRows.Length - 1] = dEndEdge;

                // The same scheme along the load axis fills IntermedDistCols.
                getDistances(arrBoltOrigin, vLoadDirection, polygon, out dStartEdge, out dEndEdge);
                boltPattern.IntermedDistCols[0] = dStartEdge;
                for (int j = 1; j < boltPattern.IntermedDistCols.Length - 1; j++)
                    boltPattern.IntermedDistCols[j] = dDistBetweenRows;
                boltPattern.IntermedDistCols[boltPattern.IntermedDistCols.Length - 1] = dEndEdge;

                boltPatterns.Add(boltPattern);
            }
        }
        /// <summary>
        /// Adds the bolt positions of one leg to ptsBoltOrigin, moving from the leg's outer far
        /// corner into the width along vPerp and back toward the corner along -vDir. When bolt
        /// creation is off for the leg, nothing is added and the list stays empty.
        /// </summary>
        private void computeBoltOrigin(JointFillerData fillerData, IVector3d vPerp, IVector3d vDir, ICS3d cs, IPoint3d ptStart, double dLengthInside, int nIndex, ref List<IPoint3d> ptsBoltOrigin)
        {

            //create Origin for bolt pattern
            if (fillerData.nCreateBolts[nIndex] != 0)
            {
                IPoint3d ptBoltStart = new Point3dClass();
                switch (fillerData.nSetOut[nIndex])
                {
                    case 0://centered;
                        // Centred set-out. With an inner length of 150 and two columns 50 apart,
                        // dStartCols is 75 - 25 = 50. With a width of 200 and two rows 100 apart,
                        // dStartRows is (200 - 100) / 2 = 50. The eccentricities then shift both
                        // values.
                        double dStartCols =
                            (dLengthInside / 2)
                            - (((fillerData.nNumberOfColumns[nIndex] - 1) * fillerData.dDistanceOfColumns[nIndex]) / 2)
                            - fillerData.dEccentricityBoltColumns[nIndex];
                        double dStartRows =
                            ((fillerData.dLegWidth[nIndex] - ((fillerData.nNumberOfRows[nIndex] - 1) * fillerData.dDistanceOfRows[nIndex])) / 2)
                            + fillerData.dEccentricityBoltRows[nIndex];

                        Utils.movePoint(ptStart, vPerp, dStartRows, out ptBoltStart);
                        Utils.movePoint(ptBoltStart, vDir, -dStartCols, out ptBoltStart);
                        break;

                    case 1://leg edge distance;
                        // Set-out 1 places the first bolt directly at the leg's stored edge
                        // distances.
                        Utils.movePoint(ptStart, vPerp, fillerData.dLegEdgeDistRows[nIndex], out ptBoltStart);
                        Utils.movePoint(ptBoltStart, vDir, -fillerData.dLegEdgeDistColumns[nIndex], out ptBoltStart);
                        break;

                    case 2://column distance from Origin (bolts just generated in Leg 1)
                        // Set-out 2 measures from cs.Origin. Along the leg, the column offset and
                        // the span of the columns are subtracted from the plane distance to
                        // ptStart. Across the leg, half the row span is subtracted and the row
                        // offset added.
                        IPlane plane = new planeClass();
                        plane.CreateFromPointAndNormal(cs.Origin, vDir);
                        double dDistFromOrigin = plane.get_DistanceTo(ptStart) -
                            fillerData.dLegColDistColumns[nIndex] -
                            ((fillerData.nNumberOfColumns[nIndex] - 1) * fillerData.dDistanceOfColumns[nIndex]);
                        plane.CreateFromPointAndNormal(ptStart, vPerp);
                        double dLegColDistRows = plane.get_DistanceTo(cs.Origin)
                            - ((fillerData.nNumberOfRows[nIndex] - 1) * fillerData.dDistanceOfRows[nIndex] / 2)
                            + fillerData.dLegColDistRows[nIndex];

                        Utils.movePoint(ptStart, vPerp, dLegColDistRows, out ptBoltStart);
                        Utils.movePoint(ptBoltStart, vDir, -dDistFromOrigin, out ptBoltStart);
                        break;
                }
                // Builds the grid column by column, rows inside each column, giving
                // nNumberOfColumns × nNumberOfRows points. With the defaults of 1 × 2 that is two
                // points. When set-out matches none of the cases, the grid starts from the newly
                // constructed point.
                for (int j = 0; j < fillerData.nNumberOfColumns[nIndex]; j++)
                {
                    // compute point for the next column of bolts 
                    Utils.movePoint(ptBoltStart, vDir, -fillerData.dDistanceOfColumns[nIndex] * j, out IPoint3d ptStartColumn);
                    for (int k = 0; k < fillerData.nNumberOfRows[nIndex]; k++)
                    {
                        // compute point for the single bolt 
                        Utils.movePoint(ptStartColumn, vPerp, fillerData.dDistanceOfRows[nIndex] * k, out IPoint3d ptStartRow);
                        ptsBoltOrigin.Add(ptStartRow);
                    }
                }
            }
        }

        /// <summary>
        /// For each bolt, intersects a line along vDir with the plate outline. The distances to the
        /// first two crossings, sorted along vDir, become that bolt's start and end edge distances.
        /// The smallest of each over all bolts is returned. For example, bolts with (30, 70) and
        /// (40, 60) give start 30 and end 60.
        /// </summary>
        private void getDistances(List<IPoint3d> ptsArray, IVector3d vDir, IAugPolygon3d polygon, out double dStartEdge, out double dEndEdge)
        {
            List<double> listStartEdges = new List<double>();
            List<double> listEndEdges = new List<double>();
            for (int i = 0; i < ptsArray.Count; i++)
            {
                // intersect the bolt line and the shape
                ILine3d boltLine = new Line3dClass();
                boltLine.CreateFromVectorAndPoint(ptsArray[i], vDir);
                IPoint3dArray ptsPointsBolts = polygon.IntersectWithCurve(boltLine);
                // Only the first two sorted crossings are used, even when the line crosses the
                // L-shape more than twice.
                if (ptsPointsBolts.Count >= 2)
                {
                    Utils.SortPoints(ref ptsPointsBolts, vDir);
                    // compute distances and check whether the first pair of bolts are inside or outside the shape 
                    double tmpStartEdge = ptsPointsBolts[0].DistanceTo(ptsArray[i]);
                    double tmpEndEdge = ptsPointsBolts[1].DistanceTo(ptsArray[i]);
                    // A bolt outside the outline gets negative distances, so it becomes the
                    // minimum and shows up in the check.
                    if (!polygon.IsPointInside(ptsArray[i], true, 1e-6))
                    {
                        tmpStartEdge = -tmpStartEdge;
                        tmpEndEdge = -tmpEndEdge;
                    }
                    listStartEdges.Add(tmpStartEdge);
                    listEndEdges.Add(tmpEndEdge);
                }
                else
                {
                    // A bolt whose line does not cross the outline twice forces both results to
                    // negative infinity after the sort.
                    listStartEdges.Add(double.NegativeInfinity);
                    listEndEdges.Add(double.NegativeInfinity);
                }
            }
            // sort the list and use the first value
            listStartEdges.Sort();
            listEndEdges.Sort();

            // With no bolts (bolt creation off on that leg), both lists are empty and
            // FirstOrDefault returns 0.
            dStartEdge = listStartEdges.FirstOrDefault();
            dEndEdge = listEndEdges.FirstOrDefault();
        }

        /// <summary>
        /// Merges both legs into one line of bolts along a single axis for the combined tension
        /// check. It lays out each leg's inner distances as cumulative positions from zero, sorts
        /// all positions, and keeps the non-zero gaps behind one start edge. NumberOfAllBolts is
        /// the total count of both legs.
        /// </summary>
        private void computeBoltPattern(List<RectangularBoltPattern> BoltPatterns,
            out RectangularBoltPattern BoltPattern, out int NumberOfAllBolts, int nIndex)
        {
            IPoint3d pt = new Point3dClass();
            IVector3d vDir = new Vector3dClass();
            vDir.Create(1, 0, 0);
            IPoint3dArray arrBolts = new Point3dArrayClass();
            arrBolts.Add(pt);

            // decompose the internal distances
            for (int j = BoltPatterns[0].IntermedDistRows.Length - 1; j > 0; j--)
            {
                // Walks one leg's IntermedDistRows from the last entry down to index 1, skipping
                // the start edge at index 0. For [30, 50, 40] the positions are 0, 40 and 90.
                Utils.movePoint(pt, vDir, BoltPatterns[0].IntermedDistRows[j], out pt);
                arrBolts.Add(pt);
            }
            // decompose the internal distances
            pt = new Point3dClass();
            for (int j = BoltPatterns[1].IntermedDistRows.Length - 1; j > 0; j--)
            {
                Utils.movePoint(pt, vDir, BoltPatterns[1].IntermedDistRows[j], out pt);
                arrBolts.Add(pt);
            }

            // Sorting merges the two legs. With leg 2 at 40 and 100 added to 0, 40 and 90, the
            // sorted positions are 0, 40, 40, 90, 100.
            Utils.SortPoints(ref arrBolts, vDir);

            List<double> list = new List<double>();
            // The start edge comes from leg 1 when the load is parallel to the flange and from leg
            // 2 otherwise.
            if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
                list.Add(BoltPatterns[0].IntermedDistRows[0]);
            else
                list.Add(BoltPatterns[1].IntermedDistRows[0]);

            // Gaps that Utils.Equals treats as zero are dropped, so coincident positions count
            // once. The example above gives gaps 40, 50 and 10.
            for (int j = 0; j < arrBolts.Count - 1; j++)
            {
                double dDistance = arrBolts[j].DistanceTo(arrBolts[j + 1]);
                if (!Utils.Equals(dDistance, 0.0))
                {
                    list.Add(dDistance);
                }
            }
            // A negative moment for this case reverses the order, so the start edge moves to the
            // end of the list.
            if (m_dfM[nIndex] < 0)
                list.Reverse();

            // The pattern has list.Count - 1 bolts, and the list of start edge plus gaps is
            // installed as its distances. Diameter and connected-part count come from leg 1's
            // pattern.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, (int)list.Count - 1, 0,
                BoltPatterns[0].BoltDiameter,
                BoltPatterns[0].Hole.NoConnObjs);
            BoltPattern.IntermedDistRows = list.ToArray();
            // Counts all bolts of both legs, not only the distinct positions kept above.
            NumberOfAllBolts = BoltPatterns[0].nv * BoltPatterns[0].nh +
                BoltPatterns[1].nv * BoltPatterns[1].nh;
        }

        /// <summary>
        /// Runs the leg bolt check for one load case. The plate strength uses the thinner of the
        /// landing and washer plates against the plate's Fu, and the base plate thickness against
        /// the beam's Fu. Failure returns OK combined with VERIFICATION_FAIL.
        /// </summary>
        private eJointStatus VerifyBoltConditions(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            double[] arrThicknesses = new double[2];
            double[] arrFus = new double[2];
            arrThicknesses[0] = Math.Min(fillerData.dLandingThickness, fillerData.dWasherPlateThickness);
            arrThicknesses[1] = fillerData.dBasePlateThickness;
            arrFus[0] = m_PlateMaterial.Fu;
            arrFus[1] = m_BeamMaterial.Fu;
            BoltStrengthCheck BSC = new BoltStrengthCheck(EC3Joints.CornerBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, arrThicknesses, arrFus);

            BSC.ThreadCondition = m_BoltThreadCondition;
            BSC.BoltStandard = fillerData.sBoltType;
            BSC.BoltMaterial = fillerData.sBoltGrade;
            BSC.StandardEN = m_StandardEN;
            BSC.Steel = m_Steel;

            // Check takes the moment first, then the axial force, then the shear.
            CheckState sdtatus = BSC.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]);
            if (sdtatus != CheckState.eVerificationIsMet)
                return eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL;

            return eJointStatus.kJointStatusOK;
        }

        /// <summary>
        /// Runs the combined shear and tension check for one load case on the merged pattern. Both
        /// thicknesses are the base plate thickness, and failure returns OK combined with
        /// VERIFICATION_FAIL.
        /// </summary>
        private eJointStatus checkBoltsTension(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int NumberOfAllBolts, int nTorsorsIndex)
        {
            BoltStrengthCheck BSC = new BoltStrengthCheck(EC3Joints.CornerBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                new double[] { fillerData.dBasePlateThickness, fillerData.dBasePlateThickness }, new double[] { m_PlateMaterial.Fu, m_BeamMaterial.Fu });
            BSC.ThreadCondition = m_BoltThreadCondition;
            BSC.BoltStandard = fillerData.sBoltType;
            BSC.BoltMaterial = fillerData.sBoltGrade;
            // The check sees every bolt of both legs as one row: columns are all the bolts and
            // rows are 1.
            BSC.NoOfColumns = NumberOfAllBolts;
            BSC.NoOfRows = 1;

            // This verification takes the axial force first, then the shear, then the moment,
            // unlike the order used in VerifyBoltConditions.
            if (BSC.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) != CheckState.eVerificationIsMet)
                return eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL;

            return eJointStatus.kJointStatusOK;
        }

        /// <summary>
        /// Holds the plate geometry read by readFillerData, passed by value into the geometry and
        /// check methods. The arrays inside it are shared by every copy.
        /// </summary>
        struct JointFillerData
        {
            public int nHorizontalAlignment;
            public double dPlateRotation;
            public double dBasePlateThickness;
            public double dPlateLegAngle;
            public double[] dLegWidth;
            public double[] dLegLength;
            public double[] dProjectionsLeg1;
            public double[] dProjectionsLeg2;
            public double dBoltDiameter;
            public string sBoltType;
            public string sBoltGrade;
            public int nAnchorLengthDefinition;
            public double dAnchorLengthValue;
            public int nHoleToleranceDefinition;
            public double dHoleToleranceValue;
            public int nCreateWasherPlate;
            public double dWasherPlateThickness;
            public double dWasherSize;
            public double dWasherHoleDiameter;
            public int[] nCreateBolts;
            public int[] nSetOut;
            public int[] nNumberOfColumns;
            public int[] nNumberOfRows;
            public double[] dDistanceOfColumns;
            public double[] dDistanceOfRows;
            public double[] dEccentricityBoltColumns;
            public double[] dEccentricityBoltRows;
            public double[] dLegEdgeDistColumns;
            public double[] dLegEdgeDistRows;
            public double[] dLegColDistColumns;
            public double[] dLegColDistRows;
            public int nNumberOfWelds;
            public double dWeldThickness;
            public int nCreateLanding;
            public double dLandingThickness;
        }
    }
}
