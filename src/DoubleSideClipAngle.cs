/*
 * Checks a joint in which two secondary beams are connected to one main beam through clip angles,
 * one side for each secondary, and writes the design report. CheckJoint drives the flow:
 * setDefaultValues loads stored settings, per-case forces for both sides, projected forces,
 * profile data and angle materials into fields, and readFillerData copies the joint parameters
 * into a JointFillerData struct. Bolt patterns for the main-beam and secondary-beam legs of each
 * side are then built and the cope sizes adjusted. For every paired load case the side 1 and side
 * 2 chains run bolt or weld checks on the main beam, angle shear checks, bolt or weld checks on
 * the secondary beam and beam and coped-beam checks, OR-ing each status into one result. Weld
 * sizes, the bolt list and the conclusion are appended and a text file plus an RTF or HTML file
 * are written, while the other public members answer the host module interface.
 */
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using DSCRootsCOMLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Utils = JointDesignUtils.Utils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using ReferenceAtType = JointDesignUtils.ReferenceAtType;
using ASDefaultsProvider = JointDesignUtils.ASDefaultsProvider;
using BoltInfo = JointDesignUtils.BoltInfo;
using CheckState = JointDesignUtils.CheckState;
using DesignSystem = JointDesignUtils.DesignSystem;
using eBeamToPutCopeOn = JointDesignUtils.eBeamToPutCopeOn;
using eDetailedReportFormat = JointDesignUtils.eDetailedReportFormat;
using eReferenceAtMain = JointDesignUtils.eReferenceAtMain;
using eReferenceAtSec = JointDesignUtils.eReferenceAtSec;
using eTextReportFormat = JointDesignUtils.eTextReportFormat;
using eTypeOfSlottedPart = JointDesignUtils.eTypeOfSlottedPart;
using LowerPolygon = JointDesignUtils.LowerPolygon;
using Material = JointDesignUtils.Material;
using PlasticModulus = JointDesignUtils.PlasticModulus;
using ProfType = DSCPROFILESACCESSCOMLib.ProfType;
using ProfileData = JointDesignUtils.ProfileData;
using RectangularBoltPattern = JointDesignUtils.RectangularBoltPattern;
using ShortCheck = JointDesignUtils.ShortCheck;
using UnitFormattableString = JointDesignUtils.UnitFormattableString;
using UnitsManager = JointDesignUtils.UnitsManager;
using UtilsBase = JointDesignUtils.UtilsBase;
using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using ILine3d = AstSTEELAUTOMATIONLib.ILine3d;
using ICS3d = AstSTEELAUTOMATIONLib.ICS3d;
using IPlane = AstSTEELAUTOMATIONLib.IPlane;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using CS3dClass = DSCGEOMCOMLib.CS3dClass;
using AugPolygon3dClass = DSCGEOMCOMLib.AugPolygon3dClass;
using vertexInfo = DSCGEOMCOMLib.vertexInfo;
using vertexInfoClass = DSCGEOMCOMLib.vertexInfoClass;

using eBoltThreadCondition = EC3JointDesign.eBoltThreadCondition;
using eBoltsOption = EC3JointDesign.eBoltsOption;
using eSlipResistant = EC3JointDesign.eSlipResistant;
using eStandardEN = EC3JointDesign.eStandardEN;
using eSteel = EC3JointDesign.eSteel;
using AstDocReport;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    [ComVisible(true)]
    [Guid("6448B095-A40A-4488-837A-6F9808EFB9EF")]
    public partial class DoubleSideClipAngle : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Created by CheckJoint right after setDefaultValues and returned by GenericString. The
        /// Format calls that build load case titles in CheckJoint and weld names in
        /// checkWeldOnSecondary read it, so it has to exist before they run.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Host joint assigned through Joint. Throughout this class InputObjects[0] is treated as
        /// the main beam and InputObjects[1] and [2] as the side 1 and side 2 secondary beams. Most
        /// methods use this field without a null test, so the host must set it before calling them.
        /// </summary>
        private StressModuleJoint m_joint;
        /// <summary>
        /// Starts as Imperial and is replaced in setDefaultValues through Utils.getDesignSystem;
        /// every bolt pattern and check object built here receives it.
        /// </summary>
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Torsor pages for side 1 and side 2, created by GetUserPages and disposed and cleared by
        /// FreeUserPages.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage1;
        private TorsorsDlg m_pTorsorsPage2;
        /// <summary>
        /// Created by GetUserTorsorsPage and released by FreeUserTorsorsPage; FreeUserPages does
        /// not touch it.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        /// <summary>
        /// Created by GetUserSettingsPages; FreeUserPages disposes it together with the two torsor
        /// pages.
        /// </summary>
        private SettingsDlg m_SettingsPage;
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private int m_nRecalculateSimpleMaxTorsor;
        private eStandardEN m_StandardEN;
        private eSteel m_Steel;
        private eBoltsOption m_BoltsOption;
        private eSlipResistant m_SlipResistant;
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Starts at 0.5 and is replaced in setDefaultValues by the value
        /// Utils.getFrictionCoefficient returns for the stored FrictionClass; both bolt checks hand
        /// it to their check objects.
        /// </summary>
        private double m_dFrictionCoefficient;
        /// <summary>
        /// Load case names and the per-case moment, axial and shear values, suffix 1 for side 1 and
        /// suffix 2 for side 2, all filled by Utils.computeTheEfforts. Entry k of each array
        /// belongs to the same case, and CheckJoint pairs entry k of side 1 with entry k of side 2.
        /// </summary>
        private string[] m_sCaseName1;
        private string[] m_sCaseName2;
        private double[] m_dfN1;
        private double[] m_dfN2;
        private double[] m_dfM1;
        private double[] m_dfM2;
        private double[] m_dfV1;
        private double[] m_dfV2;
        /// <summary>
        /// Axial and shear forces per case after projection by Utils.getCombinedForcesDataAtMain
        /// against the main beam. They give the shear sign in the angle checks, the shear of the
        /// coped-beam check and the forces of the secondary bolt check when AlignToSlopeSec is 0.
        /// </summary>
        private double[] m_dfV1_Proj;
        private double[] m_dfN1_Proj;
        private double[] m_dfV2_Proj;
        private double[] m_dfN2_Proj;
        /// <summary>
        /// Angle materials of side 1 and side 2. setDefaultValues starts both from the default
        /// material and, when checking, takes them from the created Angle_Cleat objects; their Fu
        /// and Fy feed the bolt, shear and weld checks.
        /// </summary>
        private Material m_AngleFromLeftSideMaterial;
        private Material m_AngleFromRightSideMaterial;
        /// <summary>
        /// Weld names and sizes gathered by the weld checks of one CheckJoint run and printed by
        /// EC3Utils.addWeldsThickness. CheckJoint clears it first, so a repeated run does not list
        /// the same weld twice.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
        /// <summary>
        /// Three entries built in setDefaultValues: index 0 is the main beam, 1 and 2 the secondary
        /// beams. It is indexed by beam index, so side code uses m_ProfilesData[nSecBeamIndex]
        /// while fillerData arrays use nSecBeamIndex - 1.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        /// <summary>
        /// Gives every field a usable value before the host calls anything: one-element force and
        /// name arrays, an empty weld list and default report, bolt and steel options.
        /// setDefaultValues overwrites these from the joint each time a check runs.
        /// </summary>
        public DoubleSideClipAngle()
        {
            m_DesignSystem = DesignSystem.Imperial;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_BoltsOption = eBoltsOption.Normal;
            m_DisplayOptions = (eDisplayOptions)4;
            m_dFrictionCoefficient = 0.5;
            m_sCaseName1 = new string[1];
            m_sCaseName2 = new string[1];
            m_dfN1 = new double[1];
            m_dfN2 = new double[1];
            m_dfM1 = new double[1];
            m_dfM2 = new double[1];
            m_dfV1 = new double[1];
            m_dfV2 = new double[1];
            m_dfV1_Proj = new double[1];
            m_dfN1_Proj = new double[1];
            m_dfV2_Proj = new double[1];
            m_dfN2_Proj = new double[1];
            m_WeldsThickness = new List<WeldInfo>();
        }

        ~DoubleSideClipAngle()
        {
        }

        public StressModuleJoint Joint
        {
            get => m_joint;
            set => m_joint = value;
        }

        public string ModuleName => @"EC3 Design";

        /// <summary>
        /// Returns a fixed text; the setter ignores any value assigned.
        /// </summary>
        public string Standard
        {
            get => "Standard";
            set { }
        }

        public bool DesignEngineAvailable() => true;

        /// <summary>
        /// Export is not offered: GetProcessingModes reports it unavailable and this returns
        /// kJointStatusNONE without touching the joint.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            const eJointStatus retStatus = eJointStatus.kJointStatusNONE;
            return retStatus;
        }

        /// <summary>
        /// Leaves module data untouched when no joint has been assigned; otherwise
        /// Utils.InitializeEC3JointDesignData sets it up for this joint and module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the two torsor pages and the settings page made by GetUserPages and
        /// GetUserSettingsPages. Each reference is set to null after disposal, so a second call
        /// finds nothing to dispose.
        /// </summary>
        public void FreeUserPages()
        {
            if (null != m_pTorsorsPage1)
            {
                m_pTorsorsPage1.Dispose();
                m_pTorsorsPage1 = null;
            }

            if (null != m_pTorsorsPage2)
            {
                m_pTorsorsPage2.Dispose();
                m_pTorsorsPage2 = null;
            }

            if (null != m_SettingsPage)
            {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }
        }

        /// <summary>
        /// Disposes the page made by GetUserTorsorsPage and clears the reference, so a second call
        /// does nothing.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (null != m_SimpleTorsorsPage)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Reports the fixed feature name JOINT_DESIGN_EC3 and returns true in every case.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(int @reserved)
        {
            return;
        }

        //INodeStressAppModuleExtension

        public string GetExportName()
        {
            string sRetVal = "";
            return sRetVal;
        }

        /// <summary>
        /// Import and export names are empty strings; GetProcessingModes marks import and export as
        /// unavailable.
        /// </summary>
        public string GetImportName()
        {
            string sRetVal = "";
            return sRetVal;
        }

        //Report file extension 
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // The quick report name is the module output name plus .txt. For the detailed report
            // the stored ReportFormat value, with the JointDesignReportFormat default, decides the
            // extension: the RTF value gives .rtf and any other value .html. The choice is also
            // written to m_DetailedReportFormat, the field CheckJoint reads when it generates the
            // detailed file, so the name returned here and the file written match.
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + @".txt";
            else
            {
                int nDetailedReportFormat =
                    (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                if (nDetailedReportFormat == (int)eDetailedReportFormat.kRTFReportFormat)
                {
                    m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
                    return (m_joint.GetModuleOutputFileName(this) + @".rtf");
                }
                else
                {
                    m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
                    return (m_joint.GetModuleOutputFileName(this) + @".html");
                }
            }
        }

        // INodeStressAppModuleExtension

        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable,
            out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            // Only checking and the use of load cases are offered; presize, import and export are
            // not, and PresizeJoint, ImportJoint and ExportJoint each return kJointStatusNONE.
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
            return;
        }

        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // Two separate TorsorsDlg instances are created, and the second setJoint argument
            // tells each which side, 1 or 2, it edits. Both are kept in fields so FreeUserPages
            // can dispose them later.
            m_pTorsorsPage1 = new TorsorsDlg(true);
            m_pTorsorsPage1.setJoint(this, 1);

            // Get page information from page.
            RulePage pageRet = m_joint.CreateRulePage();
            pageRet.title = 88160;
            // The host receives only the window handle as an int; reading Handle makes the form
            // create its window if it has none yet.
            pageRet.hWnd = m_pTorsorsPage1.Handle.ToInt32();

            // Add page to property sheet.
            pagesRet.Add(pageRet);

            // First page. ( this is where the master beam torsors are defined )
            m_pTorsorsPage2 = new TorsorsDlg(true);
            // The second page is added to the same array right after the first, so the host sees
            // side 1 before side 2.
            m_pTorsorsPage2.setJoint(this, 2);

            // Get page information from page.
            RulePage pageRet2 = m_joint.CreateRulePage();
            pageRet2.title = 88161;
            pageRet2.hWnd = m_pTorsorsPage2.Handle.ToInt32();

            // Add page to property sheet.
            pagesRet.Add(pageRet2);

            // Second page. ( this is where the slave beam torsors are defined )
        } //GetUserPages

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            // Create the settings page.
            pPropSheetData.SheetPrompt = 88140;
            // The sheet prompt and the page title use the same number, and the page is kept in
            // m_SettingsPage for FreeUserPages.
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            // Collect the page data.
            RulePage pageRet = m_joint.CreateRulePage();
            pageRet.title = 88140;
            pageRet.hWnd = m_SettingsPage.Handle.ToInt32();

            // Add page to the Settings-Page array.
            pagesSettingsRet.Add(pageRet);
        } //GetUserSettingsPages

        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // The simple torsor page is created, bound to this module and handed to the host by
            // window handle; FreeUserTorsorsPage disposes it.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
        {
            eJointStatus retStatus = eJointStatus.kJointStatusNONE;
            return retStatus;
        }

        // EC3-1-8: Doube side clip angle
        public eJointStatus CheckJoint()
        {
            // The weld list is emptied first because the weld checks append to it on every run.
            m_WeldsThickness.Clear();
            // status check
            var retStatus = eJointStatus.kJointStatusNONE;

            // Exactly three input objects are required, the main beam and two secondary beams; any
            // other count returns kJointStatusNONE and no report is written.
            if (m_joint.InputObjects.Count != 3)
                return retStatus;

            // Status starts as OK and every check result is OR-ed into it, so once a check sets
            // the verification-fail flag it stays set for the conclusion, whatever later checks
            // return.
            retStatus = eJointStatus.kJointStatusOK;
            var doubleSideClipAngleReport = new JointDesignReport(new UnitsManager(m_joint.Units))
            {
                Name = Prompts.Instance["DoubleSideClipAngle_ReportTitle"]
            };

            // default input 
            setDefaultValues(true, out bool bShowLoadCaseName);

            // new instance unit formattable string
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            // add the subtitle
            doubleSideClipAngleReport.SubTitle = Prompts.Instance["Standard"];

            // add description to the report
            doubleSideClipAngleReport.AddDescription(Prompts.Instance["DoubleSideClipAngle_ReportTitle"] + @" " +
                                                      Prompts.Instance["Description"]);

            // add data
            UtilsBase.addConnectedElements(doubleSideClipAngleReport, m_joint, m_UnitFormattableString,
                new List<string>
                {
                    AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) + @" 1",
                    AstCrtlDb.Instance.readUPS_PRP(96842) + @" 2"
                });
            // setDefaultValues, called above with bUsedForChecking true, has already filled the
            // force arrays, profile data and angle materials that everything from here on reads.
            UtilsBase.addForcesAtEdges();

            // Load cases of each side are listed and validated in turn. If either validation fails
            // the method returns kJointStatusNONE before any report file is generated.
            UtilsBase.addLoadingCases(doubleSideClipAngleReport, this.m_UnitFormattableString, m_dfM1, m_dfN1, m_dfV1,
                m_sCaseName1);
            if (false == UtilsBase.checkInputForces(doubleSideClipAngleReport, m_joint, this,
                    m_DetailedReportFormat, m_sCaseName1))
            {
                return eJointStatus.kJointStatusNONE;
            }

            UtilsBase.addLoadingCases(doubleSideClipAngleReport, m_UnitFormattableString, m_dfM2, m_dfN2, m_dfV2,
                m_sCaseName2);
            if (false == UtilsBase.checkInputForces(doubleSideClipAngleReport, m_joint, this,
                    m_DetailedReportFormat, m_sCaseName2))
            {
                return eJointStatus.kJointStatusNONE;
            }

            UtilsBase.addJointDescription(doubleSideClipAngleReport, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(doubleSideClipAngleReport, m_joint, this,
                m_DetailedReportFormat, "EC3DoubleSideClipAngle_NSAModule");

            // double side clip angle code
            JointFillerData fillerData = new JointFillerData();
            // readFillerData fills the struct from joint parameters; the two fix-ups below then
            // make side 2 copy side 1 where the settings ask for it.
            readFillerData(ref fillerData);

            // When nAnglesSide is 0 the side 2 angle type, size and long-leg choice are copied
            // from side 1, so the side 2 values read from the joint are replaced.
            if (0 == fillerData.nAnglesSide)
            {
                fillerData.sAngleTypeSide[1] = fillerData.sAngleTypeSide[0];
                fillerData.sAngleSizeSide[1] = fillerData.sAngleSizeSide[0];
                fillerData.nLongLegSideSide[1] = fillerData.nLongLegSideSide[0];
            }

            // When HorizSame is 1 the side 2 secondary bolt columns (set-out, count, back mark and
            // spacing) are copied from side 1 before any pattern is built.
            if (1 == fillerData.nHorizSame)
            {
                fillerData.nHorizSetOutSec[1] = fillerData.nHorizSetOutSec[0];
                fillerData.nHorizNoBoltsSec[1] = fillerData.nHorizNoBoltsSec[0];
                fillerData.dHorizBackMarkSec[1] = fillerData.dHorizBackMarkSec[0];
                fillerData.dHorizSpacingSec[1] = fillerData.dHorizSpacingSec[0];
            }

            // Per-side arrays: index 0 is side 1 and index 1 is side 2. nElemRemStart and
            // nElemRemEnd keep how many bolt rows the stagger logic removed at each end of the
            // main-beam pattern.
            int[] nElemRemStart = new int[2];
            int[] nElemRemEnd = new int[2];
            RectangularBoltPattern[] BoltPatternOnMainBeam = new RectangularBoltPattern[2];
            RectangularBoltPattern[] BoltPatternOnSecBeam = new RectangularBoltPattern[2];
            // For each side the main-beam and secondary-beam patterns are built and
            // computeCopeData then adjusts the cope lengths and depths in fillerData.
            // GetBeamOffsets and checkCopedBeamStrength read those adjusted cope values, so this
            // loop must finish before the case loop starts.
            for (int nSecBeamIndex = 0; nSecBeamIndex < 2; nSecBeamIndex++)
            {
                getBoltPatternOnMainBeam(ref fillerData, out BoltPatternOnMainBeam[nSecBeamIndex], nSecBeamIndex + 1,
                    out nElemRemStart[nSecBeamIndex], out nElemRemEnd[nSecBeamIndex]);
                getBoltPatternOnSecBeam(ref fillerData, out BoltPatternOnSecBeam[nSecBeamIndex], nSecBeamIndex + 1);

                computeCopeData(ref fillerData, nSecBeamIndex + 1);
            }

            // Main-beam bolt count per side, combined across both angles when nAngle is 0; see
            // getNumberOfBolts.
            getNumberOfBolts(fillerData, BoltPatternOnMainBeam[0], BoltPatternOnMainBeam[1], out int[] numberOfBolts);

            // The bolt list takes the larger main count of the two sides and nv × nh of each
            // secondary pattern; main counts of 6 and 4, for example, report 6 main bolts.
            List<BoltInfo> retBolts = GetBoltProperties(fillerData,
                Math.Max(numberOfBolts[0], numberOfBolts[1]),
                new int[]
                {
                    BoltPatternOnSecBeam[0].nv * BoltPatternOnSecBeam[0].nh,
                    BoltPatternOnSecBeam[1].nv * BoltPatternOnSecBeam[1].nh
                });

            // check each case
            for (int nTorsorsSideIndex = 0;
                 nTorsorsSideIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length);
                 nTorsorsSideIndex++)
            {
                // Cases are paired by position and the loop runs to the shorter name array, so
                // with 3 cases on side 1 and 2 on side 2 only the first two pairs are checked.
                doubleSideClipAngleReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"],
                    m_sCaseName1[nTorsorsSideIndex] + " + " + m_sCaseName2[nTorsorsSideIndex]));
                doubleSideClipAngleReport.AddChapter(
                    GenericString.Format(Prompts.Instance["JCheck_VerificationOnLeftSide"]));

                // Side 1 chain. bIsEccentric is computed only in the bolted branch; with a welded
                // main connection it stays false for the angle check.
                bool bIsEccentric = false;
                // nWeldAtMain 0 means bolts through the main beam: the eccentricity and the Sum_yi
                // and Ymax terms for this side's moment are computed and passed to
                // checkBoltsOnMain. Any other value checks the main-beam weld instead.
                if (0 == fillerData.nWeldAtMain)
                {
                    bIsEccentric = GetEccentricityOnMain(fillerData, numberOfBolts, nElemRemStart, nElemRemEnd,
                        BoltPatternOnMainBeam, 1);
                    GetSumYi(fillerData, m_dfM1[nTorsorsSideIndex],
                        numberOfBolts, nElemRemStart, nElemRemEnd, BoltPatternOnMainBeam, 1,
                        out double dSum_yi, out double dYmax);
                    retStatus |= checkBoltsOnMain(doubleSideClipAngleReport,
                        BoltPatternOnMainBeam[0], fillerData, numberOfBolts, nTorsorsSideIndex, 1,
                        dSum_yi, dYmax);
                } else
                {
                    retStatus |=
                        checkWeldOnMain(doubleSideClipAngleReport, fillerData, BoltPatternOnMainBeam[0],
                            nTorsorsSideIndex, 1);
                }

                retStatus |=
                    checkAnglesOnMain(doubleSideClipAngleReport, BoltPatternOnMainBeam[0], fillerData,
                        nTorsorsSideIndex, 1, bIsEccentric);

                // The secondary connection is chosen per side through nWeldAtSec: 0 checks bolts,
                // any other value checks the weld.
                if (0 == fillerData.nWeldAtSec[0])
                {
                    retStatus |= checkBoltsOnSecondary(doubleSideClipAngleReport, BoltPatternOnSecBeam, fillerData,
                        nTorsorsSideIndex, 1);
                } else
                {
                    retStatus |= checkWeldOnSecondary(doubleSideClipAngleReport, fillerData, BoltPatternOnSecBeam[0],
                        nTorsorsSideIndex, 1);
                }

                retStatus |= checkAnglesOnSec(doubleSideClipAngleReport, BoltPatternOnSecBeam[0], fillerData,
                    nTorsorsSideIndex, 1);
                // The secondary beam and coped-beam checks run whether the secondary connection is
                // bolted or welded. checkCopedBeamStrength takes fillerData by ref and may zero
                // cope values, which then stay zero for later cases.
                retStatus |= checkSecondaryBeam(doubleSideClipAngleReport, BoltPatternOnSecBeam, fillerData,
                    nTorsorsSideIndex, 1);
                retStatus |= checkCopedBeamStrength(doubleSideClipAngleReport, ref fillerData, nTorsorsSideIndex, 1);

                // Side 2 chain: the same checks as side 1 with index 2, the side 2 forces and the
                // second entries of the pattern arrays.
                doubleSideClipAngleReport.AddChapter(
                    GenericString.Format(Prompts.Instance["JCheck_VerificationOnRightSide"]));

                bIsEccentric = false;
                if (0 == fillerData.nWeldAtMain)
                {
                    bIsEccentric = GetEccentricityOnMain(fillerData, numberOfBolts, nElemRemStart, nElemRemEnd,
                        BoltPatternOnMainBeam, 2);
                    GetSumYi(fillerData, m_dfM2[nTorsorsSideIndex], numberOfBolts,
                        nElemRemStart, nElemRemEnd, BoltPatternOnMainBeam, 2, out double dSum_yi,
                        out double dYmax);
                    retStatus |= checkBoltsOnMain(doubleSideClipAngleReport,
                        BoltPatternOnMainBeam[1],
                        fillerData, numberOfBolts, nTorsorsSideIndex, 2, dSum_yi, dYmax);
                }
                else
                {
                    retStatus |=
                        checkWeldOnMain(doubleSideClipAngleReport, fillerData, BoltPatternOnMainBeam[1],
                            nTorsorsSideIndex, 2);
                }

                retStatus |=
                    checkAnglesOnMain(doubleSideClipAngleReport, BoltPatternOnMainBeam[1],
                        fillerData, nTorsorsSideIndex, 2, bIsEccentric);

                if (0 == fillerData.nWeldAtSec[1])
                {
                    retStatus |= checkBoltsOnSecondary(doubleSideClipAngleReport, BoltPatternOnSecBeam, fillerData,
                        nTorsorsSideIndex, 2);
                }
                else
                {
                    retStatus |= checkWeldOnSecondary(doubleSideClipAngleReport, fillerData, BoltPatternOnSecBeam[1],
                        nTorsorsSideIndex, 2);
                }

                retStatus |= checkAnglesOnSec(doubleSideClipAngleReport, BoltPatternOnSecBeam[1], fillerData,
                    nTorsorsSideIndex, 2);
                retStatus |= checkSecondaryBeam(doubleSideClipAngleReport, BoltPatternOnSecBeam, fillerData,
                    nTorsorsSideIndex, 2);
                retStatus |= checkCopedBeamStrength(doubleSideClipAngleReport, ref fillerData, nTorsorsSideIndex, 2);
            }

            // After all cases the joint, module and report go to
            // UtilsBase.SetParametersConnectionCapacity, then the weld sizes gathered during the
            // checks, the bolt list and the conclusion built from the combined status are
            // appended.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, doubleSideClipAngleReport);

            EC3Utils.addWeldsThickness(doubleSideClipAngleReport, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addBoltProperties(doubleSideClipAngleReport, m_UnitFormattableString, retBolts, false);
            UtilsBase.addConclusion(doubleSideClipAngleReport, retStatus);
            // Display options read in setDefaultValues are applied to the report before any file
            // is generated.
            doubleSideClipAngleReport.SetDisplayFormula(m_DisplayOptions);
            doubleSideClipAngleReport.SetSupportMathMl(true);
            doubleSideClipAngleReport.SetSupportGreekLetters(true);

            // In both branches the short file ends in .txt; m_ConclusionReportFormat decides only
            // whether a conclusion or a short report is written into it.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
            {
                doubleSideClipAngleReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + @".txt");
            }
            else
            {
                doubleSideClipAngleReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + @".txt");
            }

            // The detailed format comes from m_DetailedReportFormat as set in setDefaultValues:
            // the RTF value writes .rtf and any other value .html, the same names
            // GetLastReportFilename returns.
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
            {
                doubleSideClipAngleReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + @".rtf");
            }
            else
            {
                doubleSideClipAngleReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + @".html");
            }

            return (retStatus);
        }

        public eJointStatus PresizeJoint()
        {
            const eJointStatus retStatus = eJointStatus.kJointStatusNONE;
            return retStatus;
        }

        public int RecalculateSimpleMaxTorsor
        {
            get => m_nRecalculateSimpleMaxTorsor;
            set => m_nRecalculateSimpleMaxTorsor = value;
        }

        /// <summary>
        /// Shorthand for m_UnitFormattableString; it holds null until CheckJoint creates the
        /// formatter.
        /// </summary>
        private UnitFormattableString GenericString => m_UnitFormattableString;

        /// <summary>
        /// Loads everything the checks read from fields: design system, report, bolt and display
        /// options, friction coefficient, per-case forces for both sides and their projections,
        /// profile data for the three beams and the angle materials. bShowLoadCaseName comes back
        /// false when either side holds a single SimpleMax case. bUsedForChecking decides whether
        /// the angle materials are read from the created parts.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Imperial is the starting value handed by ref to Utils.getDesignSystem.
            m_DesignSystem = DesignSystem.Imperial;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each option is read from the module-specific data under its key with the default
            // given in the call and cast to its enum; report format and display defaults come from
            // the ASDefaultsProvider tables.
            m_BoltThreadCondition =
                (eBoltThreadCondition)(int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                    "BoltThreadCondition", 0);
            m_ConclusionReportFormat =
                (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                    ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat =
                (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                    ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN =
                (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_Steel =
                (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
            m_BoltsOption =
                    (eBoltsOption)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltsOption", (int)eBoltsOption.Normal);
            m_SlipResistant =
                    (eSlipResistant)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "SlipResistant", (int)eSlipResistant.ServiceabilityLimitState);
            m_DisplayOptions =
                    (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                    ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // The stored friction class is an int turned into a coefficient here; the default
            // class is 0.
            var iFrictionClass =
                (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "FrictionClass", 0);
            m_dFrictionCoefficient = Utils.getFrictionCoefficient(iFrictionClass);

            // Forces are computed separately for side 1 and side 2 from the same loading cases;
            // the last argument picks the side and fills the matching set of arrays.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM1, out m_dfN1, out m_dfV1, out m_sCaseName1, 1);
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM2, out m_dfN2, out m_dfV2, out m_sCaseName2, 2);

            // A single case whose name starts with SimpleMax on either side hides load case names,
            // and the projected arrays keep the size they already had (one element from the
            // constructor on a first run).
            if ((1 == m_sCaseName1.Length && m_sCaseName1[0].StartsWith("SimpleMax")) ||
                (1 == m_sCaseName2.Length && m_sCaseName2[0].StartsWith("SimpleMax")))
            {
                bShowLoadCaseName = false;
            }
            else
            {
                bShowLoadCaseName = true;

                // Otherwise the projected arrays are resized to the number of paired cases, the
                // shorter of the two case lists, so the loop below can fill every index it
                // reaches.
                int nCaseNameLength = Math.Min(m_sCaseName1.Length, m_sCaseName2.Length);

                m_dfN1_Proj = new double[nCaseNameLength];
                m_dfV1_Proj = new double[nCaseNameLength];
                m_dfV2_Proj = new double[nCaseNameLength];
                m_dfN2_Proj = new double[nCaseNameLength];
            }

            // For case k, each side's N and V are projected using the main beam and that side's
            // secondary beam; only the projected N and V outputs are kept and the other four are
            // discarded.
            for (int nCaseIndex = 0;
                    nCaseIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length);
                    nCaseIndex++)
            {
                // project forces
                Utils.getCombinedForcesDataAtMain(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, null,
                                                    m_dfN1[nCaseIndex], m_dfV1[nCaseIndex], 0.0, 0.0,
                                                    out m_dfN1_Proj[nCaseIndex], out m_dfV1_Proj[nCaseIndex], out _, out _, out _, out _);

                Utils.getCombinedForcesDataAtMain(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[2] as IBeam, null,
                                                    m_dfN2[nCaseIndex], m_dfV2[nCaseIndex], 0.0, 0.0,
                                                    out m_dfN2_Proj[nCaseIndex], out m_dfV2_Proj[nCaseIndex], out _, out _, out _, out _);
            }

            // Intersection point of the input members, used as the location at which the main beam
            // profile data is taken.
            Utils.getIntersectionPoint(m_joint.InputObjects, out IPoint3d ptLocalIntersectionPoint);

            // Profile data is taken at a point on each member: the main beam at the intersection
            // point, each secondary beam at the exit point found below.
            m_ProfilesData = new ProfileData[3];
            for (int nBeamIndex = 0; nBeamIndex < 3; nBeamIndex++)
            {
                if (0 == nBeamIndex)
                    m_ProfilesData[nBeamIndex] = new ProfileData(m_joint.InputObjects[nBeamIndex] as IBeam, ptLocalIntersectionPoint);
                else
                {
                    ((IBeam)m_joint.InputObjects[nBeamIndex]).getCutOuterCS(true, m_joint.InputObjects[0] as IBeam, -1,
                        out ICS3d csCutOutMid, out eBeamEnd _);
                    // A line through the origin of the secondary beam's cut coordinate system,
                    // along its Z axis, is intersected with the main beam's detailed body. The
                    // hits are sorted along that axis and the last is used; with no hit the cut
                    // system origin itself is kept. checkCopedBeamStrength repeats this
                    // construction for the plastic modulus.
                    ILine3d pLine = (ILine3d)new Line3dClass();
                    pLine.CreateFromVectorAndPoint(csCutOutMid.Origin, csCutOutMid.ZAxis);

                    var ppoint3dArray = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(pLine);
                    Utils.SortPoints(ref ppoint3dArray, csCutOutMid.ZAxis);

                    IPoint3d ptOut = (IPoint3d)new Point3dClass();
                    ptOut.setFrom(csCutOutMid.Origin);

                    if (0 != ppoint3dArray.Count)
                        ptOut.setFrom(ppoint3dArray[ppoint3dArray.Count - 1]);

                    m_ProfilesData[nBeamIndex] = new ProfileData(m_joint.InputObjects[nBeamIndex] as IBeam, ptOut);
                }
            }

            // Both angles start with the default material. When checking, the first created object
            // named Angle_Cleat#1 or #2 gives the side 1 material and the first named
            // Angle_Cleat#3 or #4 gives side 2; with no match the default stays.
            m_AngleFromLeftSideMaterial = new Material(Utils.getDefaultString(300, "Material"));
            m_AngleFromRightSideMaterial = new Material(Utils.getDefaultString(300, "Material"));
            if (bUsedForChecking)
            {
                for (int nIndex = 0; nIndex < m_joint.CreatedObjects.Count; nIndex++)
                {
                    var sNameOfCreatedObject = m_joint.CreatedObjects[nIndex].RoleObject.Name.ToString();

                    if ((sNameOfCreatedObject == @"Angle_Cleat#1") ||
                        (sNameOfCreatedObject == @"Angle_Cleat#2"))
                    {
                        m_AngleFromLeftSideMaterial =
                            new Material((m_joint.CreatedObjects[nIndex] as IEqualPartObject).Material
                                .ToString());
                        break;
                    }
                }

                for (int nIndex = 0; nIndex < m_joint.CreatedObjects.Count; nIndex++)
                {
                    var sNameOfCreatedObject = m_joint.CreatedObjects[nIndex].RoleObject.Name.ToString();
                    if ((sNameOfCreatedObject == @"Angle_Cleat#3") || (sNameOfCreatedObject == @"Angle_Cleat#4"))
                    {
                        m_AngleFromRightSideMaterial =
                            new Material((m_joint.CreatedObjects[nIndex] as IEqualPartObject).Material
                                .ToString());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies every joint parameter the checks need into fillerData and creates its two-element
        /// arrays, index 0 for side 1 and index 1 for side 2. Each value is read with
        /// Utils.getJointParameter and a default given in the call; several defaults come from the
        /// defaults tables and some scale with the bolt diameter.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // secondary beam cope data ( when no copes exists, these values will remain 0 )
            fillerData.nTopCopeSec = new int[2];
            fillerData.nTopCopeSetting4LengthSec = new int[2];
            fillerData.nTopCopeSetting4DepthSec = new int[2];
            fillerData.dTopCopeLengthSec = new double[2];
            fillerData.dTopCopeDepthSec = new double[2];

            // Default length and depth for every cope on both sides, used in the cope length and
            // depth reads below.
            double dFitDistFlangeOuter = Utils.getDefaultDouble(203, "FitDistFlangeOuter");
            double dFitDistFlangeSide = Utils.getDefaultDouble(203, "FitDistFlangeSide");

            // Cope flags default to 0 and the length and depth setting choices to 1.
            // computeCopeData later applies these choices and clears copes whose flag is neither 0
            // nor 1.
            fillerData.nTopCopeSec[0] =
                (int)Utils.getJointParameter(m_joint,
                    "TopCopeSec1", (int)0);
            fillerData.nTopCopeSetting4LengthSec[0] = (int)Utils.getJointParameter(m_joint,
                "TopCopeSetting4LengthSec1", (int)1);
            fillerData.nTopCopeSetting4DepthSec[0] = (int)Utils.getJointParameter(m_joint,
                "TopCopeSetting4DepthSec1", (int)1);
            fillerData.dTopCopeLengthSec[0] = (double)Utils.getJointParameter(m_joint,
                "TopCopeLengthSec1", (double)dFitDistFlangeOuter);
            fillerData.dTopCopeDepthSec[0] = (double)Utils.getJointParameter(m_joint,
                "TopCopeDepthSec1", (double)dFitDistFlangeSide);

            fillerData.nTopCopeSec[1] =
                (int)Utils.getJointParameter(m_joint,
                    "TopCopeSec2", (int)0);
            fillerData.nTopCopeSetting4LengthSec[1] = (int)Utils.getJointParameter(m_joint,
                "TopCopeSetting4LengthSec2", (int)1);
            fillerData.nTopCopeSetting4DepthSec[1] = (int)Utils.getJointParameter(m_joint,
                "TopCopeSetting4DepthSec2", (int)1);
            fillerData.dTopCopeLengthSec[1] = (double)Utils.getJointParameter(m_joint,
                "TopCopeLengthSec2", (double)dFitDistFlangeOuter);
            fillerData.dTopCopeDepthSec[1] = (double)Utils.getJointParameter(m_joint,
                "TopCopeDepthSec2", (double)dFitDistFlangeSide);

            fillerData.nBottomCopeSec = new int[2];
            fillerData.nBottomCopeSetting4LengthSec = new int[2];
            fillerData.nBottomCopeSetting4DepthSec = new int[2];
            fillerData.dBottomCopeLengthSec = new double[2];
            fillerData.dBottomCopeDepthSec = new double[2];

            fillerData.nBottomCopeSec[0] = (int)Utils.getJointParameter(m_joint,
                "BottomCopeSec1", (int)0);
            fillerData.nBottomCopeSetting4LengthSec[0] = (int)Utils.getJointParameter(m_joint,
                "BottomCopeSetting4LengthSec1", (int)1);
            fillerData.nBottomCopeSetting4DepthSec[0] = (int)Utils.getJointParameter(m_joint,
                "BottomCopeSetting4DepthSec1", (int)1);
            fillerData.dBottomCopeLengthSec[0] = (double)Utils.getJointParameter(m_joint,
                "BottomCopeLengthSec1", (double)dFitDistFlangeOuter);
            fillerData.dBottomCopeDepthSec[0] = (double)Utils.getJointParameter(m_joint,
                "BottomCopeDepthSec1", (double)dFitDistFlangeSide);

            fillerData.nBottomCopeSec[1] = (int)Utils.getJointParameter(m_joint,
                "BottomCopeSec2", (int)0);
            fillerData.nBottomCopeSetting4LengthSec[1] = (int)Utils.getJointParameter(m_joint,
                "BottomCopeSetting4LengthSec2", (int)1);
            fillerData.nBottomCopeSetting4DepthSec[1] = (int)Utils.getJointParameter(m_joint,
                "BottomCopeSetting4DepthSec2", (int)1);
            fillerData.dBottomCopeLengthSec[1] = (double)Utils.getJointParameter(m_joint,
                "BottomCopeLengthSec2", (double)dFitDistFlangeOuter);
            fillerData.dBottomCopeDepthSec[1] = (double)Utils.getJointParameter(m_joint,
                "BottomCopeDepthSec2", (double)dFitDistFlangeSide);

            // cleat data
            fillerData.sAngleTypeSide = new string[2];
            fillerData.sAngleSizeSide = new string[2];
            fillerData.dMainClearanceSide = new double[2];
            fillerData.dSecClearanceSide = new double[2];
            fillerData.dCutBackSide = new double[2];
            fillerData.nLongLegSideSide = new int[2];

            // left angle data
            Utils.getDefaultProfile(0, "HyperSectionW", out fillerData.sAngleTypeSide[0],
                out fillerData.sAngleSizeSide[0]);
            // Angle type and size start from Utils.getDefaultProfile and are overridden by
            // AngleTypeSide1 and AngleSizeSide1; the side 2 block below repeats this with its own
            // keys and defaults.
            fillerData.sAngleTypeSide[0] = (string)Utils.getJointParameter(m_joint, "AngleTypeSide1",
                fillerData.sAngleTypeSide[0]);
            fillerData.sAngleSizeSide[0] = (string)Utils.getJointParameter(m_joint, "AngleSizeSide1",
                fillerData.sAngleSizeSide[0]);
            fillerData.dCutBackSide[0] = (double)Utils.getJointParameter(m_joint, "CutBackSide1",
                Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
            fillerData.nLongLegSideSide[0] =
                (int)Utils.getJointParameter(m_joint, "LongLegSideSide1", (int)0);
            // nAnglesSide and nAngle are single values shared by both sides. CheckJoint copies the
            // side 1 angle to side 2 when nAnglesSide is 0, and nAngle 0 means both angles, which
            // several checks treat as a connection with two identical objects.
            fillerData.nAnglesSide = (int)Utils.getJointParameter(m_joint,
                "AnglesSide1", (int)0);
            fillerData.nAngle = (int)Utils.getJointParameter(m_joint, "Angle", (int)0);

            fillerData.dMainClearanceSide[0] =
                (double)Utils.getJointParameter(m_joint, "MainClearanceSide1", (double)0);
            fillerData.dSecClearanceSide[0] =
                (double)Utils.getJointParameter(m_joint, "SecClearanceSide1", (double)0);

            // right angle data
            Utils.getDefaultProfile(0, "HyperSectionW", out fillerData.sAngleTypeSide[1],
                out fillerData.sAngleSizeSide[1]);
            fillerData.sAngleTypeSide[1] = (string)Utils.getJointParameter(m_joint, "AngleTypeSide2",
                fillerData.sAngleTypeSide[1]);
            fillerData.sAngleSizeSide[1] = (string)Utils.getJointParameter(m_joint, "AngleSizeSide2",
                fillerData.sAngleSizeSide[1]);
            fillerData.dCutBackSide[1] = (double)Utils.getJointParameter(m_joint, "CutBackSide2",
                Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
            fillerData.nLongLegSideSide[1] =
                (int)Utils.getJointParameter(m_joint, "LongLegSideSide2", (int)0);
            fillerData.dMainClearanceSide[1] =
                (double)Utils.getJointParameter(m_joint, "MainClearanceSide2", (double)0);
            fillerData.dSecClearanceSide[1] =
                (double)Utils.getJointParameter(m_joint, "SecClearanceSide2", (double)0);

            // weld data
            double dDefaultThickness = Utils.getDefaultDouble(800, "Thickness");

            // One weld flag and size for the main beam, shared by both sides, and one flag and
            // size per side for the secondary beams; every size defaults to the Thickness default
            // read above.
            fillerData.nWeldAtMain = (int)Utils.getJointParameter(m_joint,
                "WeldAtMain", (int)0);
            fillerData.dWeldSizeMain = (double)Utils.getJointParameter(m_joint,
                "WeldSizeMain", (double)dDefaultThickness);

            fillerData.nWeldAtSec = new int[2];
            fillerData.dWeldSizeSec = new double[2];
            fillerData.nWeldAtSec[0] = (int)Utils.getJointParameter(m_joint,
                "WeldAtSec1", (int)0);
            fillerData.nWeldAtSec[1] = (int)Utils.getJointParameter(m_joint,
                "WeldAtSec2", (int)0);
            fillerData.dWeldSizeSec[0] = (double)Utils.getJointParameter(m_joint,
                "WeldSizeSec1", (double)dDefaultThickness);
            fillerData.dWeldSizeSec[1] = (double)Utils.getJointParameter(m_joint,
                "WeldSizeSec2", (double)dDefaultThickness);

            // set out
            fillerData.nAlignToSlopeSec = new int[2];

            // Bolt diameter, standard, material and assembly come from the bolt defaults first and
            // are then overridden from the joint; the assembly is read from the BoltsSet key.
            Utils.getBoltProperties(401,
                out fillerData.dBoltsDiameter,
                out fillerData.sBoltsStandard,
                out fillerData.sBoltsMaterial,
                out fillerData.sBoltsAssembly);
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint,
                "BoltsDiameter", (double)fillerData.dBoltsDiameter);
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard",
                fillerData.sBoltsStandard);
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial",
                fillerData.sBoltsMaterial);
            fillerData.sBoltsAssembly = (string)Utils.getJointParameter(m_joint, "BoltsSet",
                fillerData.sBoltsAssembly);
            fillerData.nAlignToSlopeSec[0] =
                (int)Utils.getJointParameter(m_joint, "AlignToSlopeSec1", (int)0);
            fillerData.nAlignToSlopeSec[1] =
                (int)Utils.getJointParameter(m_joint, "AlignToSlopeSec2", (int)0);

            // First column of bolt holes ( distance is taken on main beam )
            fillerData.nHorizSetOutMain = (int)Utils.getJointParameter(m_joint,
                "HorizSetOutMain", (int)1);
            // Main-leg columns: set-out choice, number of columns, back mark and spacing, consumed
            // by computeBoltPaternDistCols.
            fillerData.nNoBoltsMainHoriz = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz",
                (int)1);
            fillerData.dMainHorizBackMark = (double)Utils.getJointParameter(m_joint,
                "MainHorizBackMark",
                Utils.getUnitDependentValue(m_joint, 100.0, 101.6));
            fillerData.dMainHorizSpacing = (double)Utils.getJointParameter(m_joint,
                "MainHorizSpacing",
                Utils.getUnitDependentValue(m_joint, 500.0, 50.80));

            // Second column of bolt holes ( distance is taken on second beam )
            fillerData.nHorizSetOutSec = new int[2];
            // Secondary-leg columns per side, consumed by computeBoltPaternDistCols2; CheckJoint
            // replaces side 2 with side 1 when HorizSame is 1, which is also the default.
            fillerData.nHorizNoBoltsSec = new int[2];
            fillerData.dHorizBackMarkSec = new double[2];
            fillerData.dHorizSpacingSec = new double[2];
            fillerData.nHorizSetOutSec[0] = (int)Utils.getJointParameter(m_joint,
                "HorizSetOutSec1", (int)0);
            fillerData.nHorizNoBoltsSec[0] = (int)Utils.getJointParameter(m_joint,
                "HorizNoBoltsSec1", (int)1);
            fillerData.dHorizBackMarkSec[0] = (double)Utils.getJointParameter(m_joint,
                "HorizBackMarkSec1",
                Utils.getUnitDependentValue(m_joint, 65.0, 63.5));
            fillerData.dHorizSpacingSec[0] = (double)Utils.getJointParameter(m_joint,
                "HorizSpacingSec1",
                Utils.getUnitDependentValue(m_joint, 50.00, 50.80));
            fillerData.nHorizSame = (int)Utils.getJointParameter(m_joint, "HorizSame",
                (int)1);
            fillerData.nHorizSetOutSec[1] = (int)Utils.getJointParameter(m_joint,
                "HorizSetOutSec2", (int)0);
            fillerData.nHorizNoBoltsSec[1] = (int)Utils.getJointParameter(m_joint,
                "HorizNoBoltsSec2", (int)1);
            fillerData.dHorizBackMarkSec[1] = (double)Utils.getJointParameter(m_joint,
                "HorizBackMarkSec2",
                Utils.getUnitDependentValue(m_joint, 65.0, 63.5));
            fillerData.dHorizSpacingSec[1] = (double)Utils.getJointParameter(m_joint,
                "HorizSpacingSec2",
                Utils.getUnitDependentValue(m_joint, 50, 50.80));

            // row of bolt holes
            fillerData.nStaggerAtSecondary = new int[2];
            // Stagger settings, shared by both sides except nStaggerAtSecondary, steer how
            // computeBoltPaternDistRows and getBoltRowsStartDistOffsetToBeam shape and place the
            // bolt rows.
            fillerData.nStaggerReferenceAt = (int)Utils.getJointParameter(m_joint,
                "StaggerReferenceAt", (int)0);
            fillerData.nStaggerSetOut = (int)Utils.getJointParameter(m_joint,
                "StaggerSetOut", (int)1);
            fillerData.dStaggerSetOutDist = (double)Utils.getJointParameter(m_joint,
                "StaggerSetOutDist",
                Utils.getUnitDependentValue(m_joint, 80.0, 76.19999999999999));
            fillerData.nStaggerAngle = (int)Utils.getJointParameter(m_joint,
                "StaggerAngle", (int)0);
            fillerData.nStaggerReduceBoltsBy = (int)Utils.getJointParameter(m_joint,
                "StaggerReduceBoltsBy", (int)1);
            fillerData.nStaggerShortening = (int)Utils.getJointParameter(m_joint,
                "StaggerShortening", (int)0);
            fillerData.dStaggerStartDist = (double)Utils.getJointParameter(m_joint,
                "StaggerStartDist",
                Utils.getUnitDependentValue(m_joint, 40.0, 38.099999999999994));
            fillerData.nStaggerDifferentDist = (int)Utils.getJointParameter(m_joint,
                "StaggerDifferentDist", (int)0);
            fillerData.dStaggerEndDist = (double)Utils.getJointParameter(m_joint,
                "StaggerEndDist",
                Utils.getUnitDependentValue(m_joint, 80.0, 76.19999999999999));

            fillerData.nStaggerAtSecondary[0] = (int)Utils.getJointParameter(m_joint,
                "StaggerSec1", (int)0);
            fillerData.nStaggerAtSecondary[1] = (int)Utils.getJointParameter(m_joint,
                "StaggerSec2", (int)0);

            // Group 1 of Bolts
            double dMinimumEdgeDistance =
                Utils.roundValueUp(
                    Utils.getDefaultDouble(0, "MinEdgeDistanceHoles") * fillerData.dBoltsDiameter, 5.0);
            // Edge and spacing defaults are a default factor times the bolt diameter passed
            // through Utils.roundValueUp with 5.0, so they follow the diameter read above; the
            // diameter has to be read before this point.
            double dMinimumSpacingBolts =
                Utils.roundValueUp(
                    Utils.getDefaultDouble(0, "MinIntermedDistanceHoles") * fillerData.dBoltsDiameter, 5.0);
            // By default group 1 holds 3 bolts and groups 2 and 3 are empty, so the raw row list
            // is one edge distance, two spacings and the end distance.
            fillerData.nNoBoltsGroup1 = (int)Utils.getJointParameter(m_joint,
                "NoBoltsGroup1", (int)3);
            fillerData.dEdgeDistGroup1 = (double)Utils.getJointParameter(m_joint, "EdgeDistGroup1",
                (double)dMinimumEdgeDistance);
            fillerData.dSpacingGroup1 = (double)Utils.getJointParameter(m_joint,
                "SpacingGroup1", (double)dMinimumSpacingBolts);

            // Group 2 of Bolts
            fillerData.nNoBoltsGroup2 = (int)Utils.getJointParameter(m_joint,
                "NoBoltsGroup2", (int)0);
            fillerData.dDistanceGroup2 = (double)Utils.getJointParameter(m_joint,
                "DistanceGroup2", (double)dMinimumSpacingBolts);
            fillerData.dSpacingGroup2 = (double)Utils.getJointParameter(m_joint,
                "SpacingGroup2", (double)dMinimumSpacingBolts);

            // Group 3 of Bolts
            fillerData.nNoBoltsGroup3 = (int)Utils.getJointParameter(m_joint,
                "NoBoltsGroup3", (int)0);
            fillerData.dDistanceGroup3 = (double)Utils.getJointParameter(m_joint,
                "DistanceGroup3", (double)dMinimumSpacingBolts);
            fillerData.dSpacingGroup3 = (double)Utils.getJointParameter(m_joint,
                "SpacingGroup3", (double)dMinimumSpacingBolts);

            // distance start/end
            fillerData.dBoltsEndDist = (double)Utils.getJointParameter(m_joint,
                "BoltsEndDist", (double)dMinimumEdgeDistance);

            // slotted parts on main beam
            fillerData.dMainHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
            // Default slot length is twice the bolt diameter plus hole tolerance; a diameter of 20
            // and tolerance of 2 give 2 × 22 = 44. It is the default for the main, cleat and
            // secondary slots below.
            double dMaxSlot =
                2.0 * (fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance); // max value for slotted holes

            // Main beam slot settings; getBoltPatternOnMainBeam uses them for hole entry 1 when
            // SlottedPartsMain is 1.
            fillerData.nSlottedPartsMain = (int)Utils.getJointParameter(m_joint,
                "SlottedPartsMain", (int)0);
            fillerData.nSlotDirectionMain = (int)Utils.getJointParameter(m_joint,
                "SlotDirectionMain", (int)0);
            fillerData.dSlotOffsetMain = (double)Utils.getJointParameter(m_joint,
                "SlotOffsetMain",
                (double)0);
            fillerData.dSlotLengthMain = (double)Utils.getJointParameter(m_joint,
                "SlotLengthMain",
                (double)dMaxSlot);

            // slotted parts on cleat
            fillerData.nSlottedPartsCleat = new int[2];
            // Slot settings per angle; the main-side code selects the entry by side when nAngle is
            // 0 and by nAngle % 2 otherwise.
            fillerData.nSlotDirectionCleat = new int[2];
            fillerData.dSlotOffsetCleat = new double[2];
            fillerData.dSlotLengthCleat = new double[2];
            fillerData.nSlottedPartsCleat[0] = (int)Utils.getJointParameter(m_joint,
                "SlottedPartsCleat1",
                (int)0);
            fillerData.nSlotDirectionCleat[0] = (int)Utils.getJointParameter(m_joint,
                "SlotDirectionCleat1",
                (int)0);
            fillerData.dSlotOffsetCleat[0] = (double)Utils.getJointParameter(m_joint,
                "SlotOffsetCleat1",
                (double)0);
            fillerData.dSlotLengthCleat[0] = (double)Utils.getJointParameter(m_joint,
                "SlotLengthCleat1",
                (double)dMaxSlot);

            fillerData.nSlottedPartsCleat[1] = (int)Utils.getJointParameter(m_joint,
                "SlottedPartsCleat2",
                (int)0);
            fillerData.nSlotDirectionCleat[1] = (int)Utils.getJointParameter(m_joint,
                "SlotDirectionCleat2",
                (int)0);
            fillerData.dSlotOffsetCleat[1] = (double)Utils.getJointParameter(m_joint,
                "SlotOffsetCleat2",
                (double)0);
            fillerData.dSlotLengthCleat[1] = (double)Utils.getJointParameter(m_joint,
                "SlotLengthCleat2",
                (double)dMaxSlot);

            // slotted parts on beams
            fillerData.nSlottedPartsSec = new int[2];
            // Slot settings per secondary beam: getBoltPatternOnSecBeam slots hole entry 0 for
            // values 2 and 3 and entry 1 for values 1 and 3, so 3 slots both.
            fillerData.nSlotDirectionSec = new int[2];
            fillerData.dSlotOffsetSec = new double[2];
            fillerData.dSlotLengthSec = new double[2];

            fillerData.nSlottedPartsSec[0] = (int)Utils.getJointParameter(m_joint,
                "SlottedPartsSec1",
                (int)0);
            fillerData.nSlotDirectionSec[0] = (int)Utils.getJointParameter(m_joint,
                "SlotDirectionSec1",
                (int)0);
            fillerData.dSlotOffsetSec[0] = (double)Utils.getJointParameter(m_joint,
                "SlotOffsetSec1",
                (double)0);
            fillerData.dSlotLengthSec[0] = (double)Utils.getJointParameter(m_joint,
                "SlotLengthSec1",
                (double)dMaxSlot);

            fillerData.nSlottedPartsSec[1] = (int)Utils.getJointParameter(m_joint,
                "SlottedPartsSec2",
                (int)0);
            fillerData.nSlotDirectionSec[1] = (int)Utils.getJointParameter(m_joint,
                "SlotDirectionSec2",
                (int)0);
            fillerData.dSlotOffsetSec[1] = (double)Utils.getJointParameter(m_joint,
                "SlotOffsetSec2",
                (double)0);
            fillerData.dSlotLengthSec[1] = (double)Utils.getJointParameter(m_joint,
                "SlotLengthSec2",
                (double)dMaxSlot);
        }

        /// <summary>
        /// Builds the bolt pattern on the main-beam leg of one side's angle: rows from
        /// computeBoltPaternDistRows with boltsOnMain true, columns from computeBoltPaternDistCols
        /// and hole sizes for the two hole entries. The row list holds the start edge, each spacing
        /// and the end edge, so n + 1 distances give n rows: [40, 70, 70, 40] gives nv = 3. The
        /// stagger removal counts are passed back for the eccentricity and Sum_yi steps in
        /// CheckJoint.
        /// </summary>
        private void getBoltPatternOnMainBeam(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern,
            int nSecBeamIndex, out int nElemRemStart, out int nElemRemEnd)
        {
            // Get all vertical distances between the bolts, beam edges. (Vertical or Horizontal distance depends
            // on the coding decision)
            computeBoltPaternDistRows(ref fillerData, out var boltPaternDistRows,
                                            true, nSecBeamIndex, out nElemRemStart, out nElemRemEnd);

            // compute distances between column of bolt holes ( bolts pitch )
            computeBoltPaternDistCols(fillerData, out var boltPaternDistCols, nSecBeamIndex);

            // new instance
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, boltPaternDistRows.Count - 1,
                boltPaternDistCols.Length - 1, fillerData.dBoltsDiameter, 2);

            // vert / horiz distance
            for (int i = 0; i < boltPaternDistRows.Count; i++)
            {
                // The pattern's row array is filled entry by entry from the list, while the column
                // array is replaced by the computed one.
                BoltPattern.IntermedDistRows[i] = boltPaternDistRows[i];
            }
            BoltPattern.IntermedDistCols = boltPaternDistCols;

            // holes settings
            for (int iHD = 0; iHD < 2; iHD++)
            {
                // Hole entry 0 takes the cleat slot settings and entry 1 the main beam slot
                // settings. The cleat index is the side (0 or 1) when nAngle is 0, otherwise
                // nAngle % 2, so nAngle 1 reads entry 1 and nAngle 2 reads entry 0.
                if (0 == iHD)
                {
                    if (fillerData.nSlottedPartsCleat[(0 == fillerData.nAngle)
                            ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)] == 1)
                    {
                        // Slot direction 0 lengthens and offsets the hole horizontally; any other
                        // value does so vertically. The cross dimension is the bolt diameter plus
                        // hole tolerance.
                        if (0 == fillerData.nSlotDirectionCleat[
                            (0 == fillerData.nAngle) ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)])
                        {
                            BoltPattern.Hole.HorizLength[iHD] = fillerData.dSlotLengthCleat[
                                (0 == fillerData.nAngle) ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)];
                            BoltPattern.Hole.VertLength[iHD] =
                                fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                            BoltPattern.Hole.HorizOffset[iHD] = fillerData.dSlotOffsetCleat[
                                0 == fillerData.nAngle ? nSecBeamIndex - 1 : (fillerData.nAngle % 2)];
                            BoltPattern.Hole.VertOffset[iHD] = 0.0;
                        }
                        else
                        {
                            BoltPattern.Hole.HorizLength[iHD] =
                                fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                            BoltPattern.Hole.VertLength[iHD] = fillerData.dSlotLengthCleat[
                                (0 == fillerData.nAngle) ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)];
                            BoltPattern.Hole.HorizOffset[iHD] = 0.0;
                            BoltPattern.Hole.VertOffset[iHD] = fillerData.dSlotOffsetCleat[
                                (0 == fillerData.nAngle) ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)];
                        }
                        // Ends this pass so the round-hole branch below does not overwrite the
                        // cleat slot just set.
                        continue;
                    }
                }

                // Entry 1 is slotted when SlottedPartsMain is 1. Any entry without a slot gets
                // diameter plus tolerance in both directions and zero offsets.
                if (1 == iHD && fillerData.nSlottedPartsMain == 1)
                {
                    if (fillerData.nSlotDirectionMain == 0)
                    {
                        BoltPattern.Hole.HorizLength[iHD] = fillerData.dSlotLengthMain;
                        BoltPattern.Hole.VertLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.HorizOffset[iHD] = fillerData.dSlotOffsetMain;
                        BoltPattern.Hole.VertOffset[iHD] = 0.0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.VertLength[iHD] = fillerData.dSlotLengthMain;
                        BoltPattern.Hole.HorizOffset[iHD] = 0.0;
                        BoltPattern.Hole.VertOffset[iHD] = fillerData.dSlotOffsetMain;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                    BoltPattern.Hole.VertLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                    BoltPattern.Hole.HorizOffset[iHD] = 0.0;
                    BoltPattern.Hole.VertOffset[iHD] = 0.0;
                }
            }

            if (boltPaternDistRows.Count == 0)
            {
                BoltPattern = null;
                return;
            }
        }

        /// <summary>
        /// Same construction for the secondary-beam leg: rows with boltsOnMain false, so the
        /// secondary stagger settings apply, and columns from computeBoltPaternDistCols2. The
        /// stagger removal counts are discarded here.
        /// </summary>
        private void getBoltPatternOnSecBeam(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern,
            int nSecBeamIndex)
        {
            // Get all vertical distances between the bolts, beam edges. (Vertical or Horizontal distance depends
            // on the coding decision)
            computeBoltPaternDistRows(ref fillerData, out var boltPaternDistRows,
                                            false, nSecBeamIndex, out _, out _);

            // compute distances between column of bolt holes ( bolts pitch )
            computeBoltPaternDistCols2(fillerData, out var boltPaternDistCols2, nSecBeamIndex);

            // new instance
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, boltPaternDistRows.Count - 1,
                boltPaternDistCols2.Length - 1, fillerData.dBoltsDiameter, 2);

            // vert / horiz distance
            for (int i = 0; i < boltPaternDistRows.Count; i++)
            {
                BoltPattern.IntermedDistRows[i] = boltPaternDistRows[i];
            }
            BoltPattern.IntermedDistCols = boltPaternDistCols2;

            // holes settings
            for (int iHD = 0; iHD < 2; iHD++)
            {
                // nSlottedPartsSec 2 or 3 slots hole entry 0 and 1 or 3 slots entry 1; direction
                // and size rules match those on the main beam.
                if ((0 == iHD && (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 2 ||
                                  fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 3)) ||
                    (1 == iHD && (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 1 ||
                                  fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 3)))
                {
                    if (fillerData.nSlotDirectionSec[nSecBeamIndex - 1] == 0)
                    {
                        BoltPattern.Hole.HorizLength[iHD] = fillerData.dSlotLengthSec[nSecBeamIndex - 1];
                        BoltPattern.Hole.VertLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.HorizOffset[iHD] = fillerData.dSlotOffsetSec[nSecBeamIndex - 1];
                        BoltPattern.Hole.VertOffset[iHD] = 0.0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.VertLength[iHD] = fillerData.dSlotLengthSec[nSecBeamIndex - 1];
                        BoltPattern.Hole.HorizOffset[iHD] = 0.0;
                        BoltPattern.Hole.VertOffset[iHD] = fillerData.dSlotOffsetSec[nSecBeamIndex - 1];
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                    BoltPattern.Hole.VertLength[iHD] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                    BoltPattern.Hole.HorizOffset[iHD] = 0.0;
                    BoltPattern.Hole.VertOffset[iHD] = 0.0;
                }
            }

            if (boltPaternDistRows.Count == 0)
            {
                BoltPattern = null;
                return;
            }
        }

        /// <summary>
        /// Produces the row distances of one side and returns how many rows were dropped at the
        /// start and at the end. The raw list comes from getListWithBoltsVerticalDistances;
        /// nStaggerAngle then picks one of three adjustments for this side, after which the dropped
        /// rows' spacings are removed while the first and last edge entries stay.
        /// </summary>
        private void computeBoltPaternDistRows(ref JointFillerData fillerData,
                                                out List<double> boltPaternDistRows,
                                                bool boltsOnMain,
                                                int nSecBeamIndex,
                                                out int nElemRemStart,
                                                out int nElemRemEnd)
        {
            // get a list containing all bolts distances, no matter if they are horizontal or vertically
            boltPaternDistRows = getListWithBoltsVerticalDistances(fillerData, boltsOnMain, nSecBeamIndex);

            // Both counts stay 0 when no stagger branch matches this side, and the raw list is
            // returned unchanged.
            int reduceBoltsAtStart = 0;
            int reduceBoltsAtEnd = 0;

            // start dist & end dist ( perpendicular to secondary beam axis ( main beam is rotated 90 deg )
            if ((1 == nSecBeamIndex && 1 == fillerData.nStaggerAngle) ||
                (1 == nSecBeamIndex && 3 == fillerData.nStaggerAngle) ||
                (2 == nSecBeamIndex && 2 == fillerData.nStaggerAngle) ||
                (2 == nSecBeamIndex && 4 == fillerData.nStaggerAngle))
            {
                // Shortening branch for nStaggerAngle 1 or 3 on side 1 and 2 or 4 on side 2.
                // nReduceAmountBolts is 1 for angles 1 and 2 and nStaggerReduceBoltsBy for angles
                // 3 and 4.
                int nReduceAmountBolts = 1; // equal bolt shortening
                if (3 == fillerData.nStaggerAngle || 4 == fillerData.nStaggerAngle)
                {
                    nReduceAmountBolts = fillerData.nStaggerReduceBoltsBy;
                }
                double dVertEdgeDistStart = 0.0;
                double dVertEdgeDistEnd = 0.0;
                switch (fillerData.nStaggerShortening)
                {
                    // Mode 0 uses StaggerStartDist at the start and, when StaggerDifferentDist is
                    // 1, StaggerEndDist at the end; otherwise the start distance at both ends.
                    case 0: // Distance Start and Distance End
                        dVertEdgeDistStart = fillerData.dStaggerStartDist;
                        if (1 == fillerData.nStaggerDifferentDist)
                        {
                            dVertEdgeDistEnd = fillerData.dStaggerEndDist;
                        }
                        else
                        {
                            dVertEdgeDistEnd = fillerData.dStaggerStartDist;
                        }

                        // On a secondary beam, getStaggerDistance may add half the group 1 spacing
                        // to one end before the edge distances are fitted; on the main beam both
                        // stay as set.
                        getStaggerDistance(fillerData, boltsOnMain, nSecBeamIndex,
                            ref dVertEdgeDistStart,
                            ref dVertEdgeDistEnd);

                        // In this mode angles 3 and 4 fit the start without dropping rows and drop
                        // at the end, while angles 1 and 2 drop at the start and fit the end
                        // without dropping.
                        if (3 == fillerData.nStaggerAngle || 4 == fillerData.nStaggerAngle)
                        {
                            getEdgeDistance(ref dVertEdgeDistStart, boltPaternDistRows, 0, out reduceBoltsAtStart);
                        }
                        else
                        {
                            getEdgeDistance(ref dVertEdgeDistStart, boltPaternDistRows, nReduceAmountBolts,
                                out reduceBoltsAtStart);
                        }

                        // getEdgeDistance works from the front of the list, so the list is
                        // reversed to fit the end distance and reversed back afterwards.
                        boltPaternDistRows.Reverse();

                        if (3 == fillerData.nStaggerAngle || 4 == fillerData.nStaggerAngle)
                        {
                            getEdgeDistance(ref dVertEdgeDistEnd, boltPaternDistRows, nReduceAmountBolts,
                                out reduceBoltsAtEnd);
                        }
                        else
                        {
                            getEdgeDistance(ref dVertEdgeDistEnd, boltPaternDistRows, 0, out reduceBoltsAtEnd);
                        }

                        boltPaternDistRows.Reverse();
                        break;

                    // Mode 1 fits StaggerStartDist at the start, dropping up to nReduceAmountBolts
                    // rows there, and uses BoltsEndDist at the end.
                    case 1: // Start Stagger and End Distance
                        dVertEdgeDistStart = fillerData.dStaggerStartDist;
                        dVertEdgeDistEnd = fillerData.dBoltsEndDist;

                        getStaggerDistance(fillerData, boltsOnMain, nSecBeamIndex,
                            ref dVertEdgeDistStart,
                            ref dVertEdgeDistEnd);

                        getEdgeDistance(ref dVertEdgeDistStart, boltPaternDistRows, nReduceAmountBolts,
                            out reduceBoltsAtStart);
                        break;

                    // Mode 2 keeps the existing start edge and fits StaggerStartDist at the end,
                    // working on the reversed list.
                    case 2: // Start Distance and End Stagger
                        dVertEdgeDistStart = boltPaternDistRows[0];
                        dVertEdgeDistEnd = fillerData.dStaggerStartDist;

                        boltPaternDistRows.Reverse();

                        getStaggerDistance(fillerData, boltsOnMain, nSecBeamIndex,
                            ref dVertEdgeDistStart,
                            ref dVertEdgeDistEnd);

                        getEdgeDistance(ref dVertEdgeDistEnd, boltPaternDistRows, nReduceAmountBolts,
                            out reduceBoltsAtEnd);

                        boltPaternDistRows.Reverse();
                        break;
                }

                // The fitted edge distances replace the first and last entries of the list.
                boltPaternDistRows[0] = dVertEdgeDistStart;
                boltPaternDistRows[boltPaternDistRows.Count - 1] = dVertEdgeDistEnd;
            }
            // start dist & end dist ( along secondary beam axis )
            else if ((1 == nSecBeamIndex && 5 == fillerData.nStaggerAngle) ||
                     (2 == nSecBeamIndex && 6 == fillerData.nStaggerAngle))
            {
                // Along-axis branch that drops one row at the end (angle 5 on side 1, 6 on side
                // 2). A first entry larger than the first spacing is reduced by it first: [100,
                // 70, 70, 40] becomes [30, 70, 70, 40].
                if (boltPaternDistRows[0] > boltPaternDistRows[1])
                {
                    boltPaternDistRows[0] = boltPaternDistRows[0] - boltPaternDistRows[1];
                }

                double dTotalDist = 0.0;
                for (int i = 0; i < boltPaternDistRows.Count; i++)
                    dTotalDist += boltPaternDistRows[i];

                double dIntermediateDist = 0.0;
                // The spacing taken out is that of the lowest-numbered group with bolts, because
                // group 1 is tested last and overwrites the others.
                if (fillerData.nNoBoltsGroup3 > 0)
                    dIntermediateDist = fillerData.dSpacingGroup3;
                if (fillerData.nNoBoltsGroup2 > 0)
                    dIntermediateDist = fillerData.dSpacingGroup2;
                if (fillerData.nNoBoltsGroup1 > 0)
                    dIntermediateDist = fillerData.dSpacingGroup1;

                dTotalDist -= dIntermediateDist;

                double dSum = 0.0;
                for (int i = 0; i < boltPaternDistRows.Count - 2; i++)
                    dSum += boltPaternDistRows[i];

                // The last entry becomes total minus spacing minus all entries except the last
                // two, which equals last spacing plus end edge minus the removed spacing. For [40,
                // 70, 70, 40] with spacing 70: 220 - 70 - 110 = 40, and removing the entry before
                // the end gives [40, 70, 40].
                boltPaternDistRows[boltPaternDistRows.Count - 1] = dTotalDist - dSum;

                reduceBoltsAtEnd = 1;
            }
            else if ((1 == nSecBeamIndex && 6 == fillerData.nStaggerAngle) ||
                     (2 == nSecBeamIndex && 5 == fillerData.nStaggerAngle))
            {
                // Mirror branch that drops one row at the start (angle 6 on side 1, 5 on side 2).
                // The sum skips index 1 and the last entry, so the last entry becomes index 1 plus
                // the end edge minus the spacing; for [40, 70, 70, 40] it stays 40 and removing
                // index 1 gives [40, 70, 40].
                double dTotalDist = 0.0;
                for (int i = 0; i < boltPaternDistRows.Count; i++)
                    dTotalDist += boltPaternDistRows[i];

                double dIntermediateDist = 0.0;
                if (fillerData.nNoBoltsGroup3 > 0)
                    dIntermediateDist = fillerData.dSpacingGroup3;
                if (fillerData.nNoBoltsGroup2 > 0)
                    dIntermediateDist = fillerData.dSpacingGroup2;
                if (fillerData.nNoBoltsGroup1 > 0)
                    dIntermediateDist = fillerData.dSpacingGroup1;

                dTotalDist -= dIntermediateDist;

                double dSum = 0.0;
                for (int i = 0; i < boltPaternDistRows.Count; i++)
                {
                    if (i != 1 && i != boltPaternDistRows.Count - 1)
                        dSum += boltPaternDistRows[i];
                }

                boltPaternDistRows[boltPaternDistRows.Count - 1] = dTotalDist - dSum;

                reduceBoltsAtStart = 1;
            }

            // Rows are removed only when fewer removals than list entries are asked for. Start
            // removals delete index 1, the spacing after the start edge, and end removals delete
            // the entry before the end edge, so the edge values survive.
            if (reduceBoltsAtStart + reduceBoltsAtEnd < boltPaternDistRows.Count)
            {
                for (int i = 0; i < reduceBoltsAtStart; i++)
                {
                    if (boltPaternDistRows.Count > 1)
                        boltPaternDistRows.RemoveAt(1);
                }

                for (int i = 0; i < reduceBoltsAtEnd; i++)
                {
                    if (boltPaternDistRows.Count > 1)
                        boltPaternDistRows.RemoveAt(boltPaternDistRows.Count - 2);
                }
            }

            // The removal counts go back to the caller even when the guard above skipped the
            // removal.
            nElemRemStart = reduceBoltsAtStart;
            nElemRemEnd = reduceBoltsAtEnd;
        }

        /// <summary>
        /// Column distances on the main-beam leg for one side, ordered far edge, spacings, near
        /// edge. Columns that would lie beyond the leg length plus this side's secondary clearance
        /// are dropped, and what is left of the leg becomes the far edge.
        /// </summary>
        private void computeBoltPaternDistCols(JointFillerData fillerData, out double[] boltPaternDistCols,
            int nSecBeamIndex)
        {
            double dHorizEdgeDist = fillerData.dMainHorizBackMark;
            double dActualHorizEdgeDist = 0.0;

            // We should refer the distances to the beam edge
            if (1 == fillerData.nHorizSetOutMain || 3 == fillerData.nHorizSetOutMain)
            {
                // With set-out 1 or 3 the back mark is turned into an edge from the secondary web:
                // (back mark - web thickness) / 2, e.g. (100 - 10) / 2 = 45.
                dHorizEdgeDist = (dHorizEdgeDist - m_ProfilesData[nSecBeamIndex].tw) * 0.5;
            }

            getAngleData(fillerData, nSecBeamIndex, out var dLegLenghtMainBeam, out _);

            int noBoltsHoriz = fillerData.nNoBoltsMainHoriz;
            double dTotalDist = fillerData.dMainHorizSpacing * (fillerData.nNoBoltsMainHoriz - 1);

            for (int i = 0; i < fillerData.nNoBoltsMainHoriz; i++)
            {
                // Column i sits at edge + i × spacing; the first one beyond leg plus clearance
                // limits the count to i. With leg 90, clearance 0, edge 45, spacing 50 and 2
                // columns, i = 1 gives 95 > 90, so one column remains and both edges are 45.
                if (dLegLenghtMainBeam + fillerData.dSecClearanceSide[nSecBeamIndex - 1]
                    < dHorizEdgeDist + fillerData.dMainHorizSpacing * i)
                {
                    dTotalDist = fillerData.dMainHorizSpacing * (i - 1);
                    noBoltsHoriz = i;
                    break;
                }
            }

            // The far edge is what remains of the leg after the near edge and the spacings: leg
            // 150, edge 45, spacing 50 and 2 columns give 150 - 45 - 50 = 55 and the array [55,
            // 50, 45].
            dActualHorizEdgeDist = dLegLenghtMainBeam + fillerData.dSecClearanceSide[nSecBeamIndex - 1]
                                             - dHorizEdgeDist - dTotalDist;

            // fill up distances between column of bolt holes ( bolts pitch )
            boltPaternDistCols = new double[noBoltsHoriz + 1];
            boltPaternDistCols[0] = dActualHorizEdgeDist;
            int i2 = 1;
            for (i2 = 1; i2 < noBoltsHoriz; i2++)
            {
                boltPaternDistCols[i2] = fillerData.dMainHorizSpacing;
            }

            // With no column left the array has a single entry, which holds the near edge instead
            // of the far edge.
            if (noBoltsHoriz > 0)
                boltPaternDistCols[i2] = dHorizEdgeDist;
            else
                boltPaternDistCols[0] = dHorizEdgeDist;
        }

        /// <summary>
        /// Column distances on the secondary-beam leg of one side. Columns are trimmed against the
        /// secondary leg length as in computeBoltPaternDistCols but with no clearance term, and the
        /// array is reversed at the end so the back-mark edge comes first.
        /// </summary>
        private void computeBoltPaternDistCols2(JointFillerData fillerData, out double[] boltPaternDistCols,
            int nSecBeamIndex)
        {
            // cope data for the second column bolt holes 
            double dHorizEdgeDist = fillerData.dHorizBackMarkSec[nSecBeamIndex - 1];
            double dActualHorizEdgeDist = 0.0;

            // Set-out 1 adds the cut back to the back mark, e.g. 65 + 10 = 75.
            if (1 == fillerData.nHorizSetOutSec[nSecBeamIndex - 1])
            {
                dHorizEdgeDist = fillerData.dHorizBackMarkSec[nSecBeamIndex - 1] +
                                 fillerData.dCutBackSide[nSecBeamIndex - 1];
            }
            getAngleData(fillerData, nSecBeamIndex, out _, out var dLegLenghtSec);

            int noBoltsHoriz = fillerData.nHorizNoBoltsSec[nSecBeamIndex - 1];
            double dTotalDist = fillerData.dHorizSpacingSec[nSecBeamIndex - 1] *
                                (fillerData.nHorizNoBoltsSec[nSecBeamIndex - 1] - 1);

            for (int i = 0; i < fillerData.nHorizNoBoltsSec[nSecBeamIndex - 1]; i++)
            {
                if (dLegLenghtSec < dHorizEdgeDist + fillerData.dHorizSpacingSec[nSecBeamIndex - 1] * i)
                {
                    dTotalDist = fillerData.dHorizSpacingSec[nSecBeamIndex - 1] * (i - 1);
                    noBoltsHoriz = i;
                    break;
                }
            }

            // With leg 100, edge 75 and one column the far edge is 100 - 75 - 0 = 25, giving [25,
            // 75], returned as [75, 25] after the reversal.
            dActualHorizEdgeDist = dLegLenghtSec - dHorizEdgeDist - dTotalDist;

            // fill up distances between column of bolt holes ( bolts pitch )
            boltPaternDistCols = new double[noBoltsHoriz + 1];
            boltPaternDistCols[0] = dActualHorizEdgeDist;
            int i2 = 1;
            for (i2 = 1; i2 < noBoltsHoriz; i2++)
            {
                boltPaternDistCols[i2] = fillerData.dHorizSpacingSec[nSecBeamIndex - 1];
            }

            if (noBoltsHoriz > 0)
                boltPaternDistCols[i2] = dHorizEdgeDist;
            else
                boltPaternDistCols[0] = dHorizEdgeDist;

            Array.Reverse(boltPaternDistCols);
        }

        /// <summary>
        /// Raw row list: group 1 edge distance and spacings, the gap and spacings of groups 2 and 3
        /// when they have bolts, and the end distance. fillerData is a copy of the caller's struct,
        /// so the bolt count changes made through boltStaggerPlusOrMinnusOne apply only to this
        /// call and the next call starts from the stored counts.
        /// </summary>
        private List<double> getListWithBoltsVerticalDistances(JointFillerData fillerData, bool boltsOnMain,
            int nSecBeamIndex)
        {
            List<double> boltpatternDistances = new List<double>();
            // On a secondary beam, stagger setting 3 adds one bolt to each group and setting 4
            // removes one; on the main beam counts are kept.
            boltStaggerPlusOrMinnusOne(fillerData, boltsOnMain, nSecBeamIndex, ref fillerData.nNoBoltsGroup1);

            // group 1 bolt distances
            double dDistance = fillerData.dEdgeDistGroup1;
            // Setting 4 moves the first bolt half a spacing further in, and the end distance below
            // grows by half of the last group's spacing. Group 1 of 3 bolts at 70 with edges 40
            // turns [40, 70, 70, 40] into [75, 70, 75]: one bolt fewer, same total length 220.
            if (!boltsOnMain && 4 == fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
            {
                // add half group 1 bolt distance
                dDistance = fillerData.dEdgeDistGroup1 + fillerData.dSpacingGroup1 / 2.0;
            }
            boltpatternDistances.Add(dDistance);

            // Group 1 contributes its count minus one spacings; with a count of 0 or 1 none are
            // added.
            for (int i = 0; i < fillerData.nNoBoltsGroup1 - 1; i++)
            {
                boltpatternDistances.Add(fillerData.dSpacingGroup1);
            }

            // Group 2
            if (fillerData.nNoBoltsGroup2 > 0)
            {
                boltStaggerPlusOrMinnusOne(fillerData, boltsOnMain, nSecBeamIndex, ref fillerData.nNoBoltsGroup2);
                // The gap to group 2 comes from boltStaggerDistToNextGroup, which adjusts
                // DistanceGroup2 for stagger settings 3 and 4 on a secondary beam.
                boltpatternDistances.Add(boltStaggerDistToNextGroup(fillerData,
                    fillerData.dDistanceGroup2,
                    fillerData.dSpacingGroup1,
                    fillerData.dSpacingGroup2,
                    boltsOnMain,
                    nSecBeamIndex));

                for (int i = 0; i < fillerData.nNoBoltsGroup2 - 1; i++)
                {
                    boltpatternDistances.Add(fillerData.dSpacingGroup2);
                }
            }

            // Group 3
            if (fillerData.nNoBoltsGroup3 > 0)
            {
                boltStaggerPlusOrMinnusOne(fillerData, boltsOnMain, nSecBeamIndex, ref fillerData.nNoBoltsGroup3);
                boltpatternDistances.Add(boltStaggerDistToNextGroup(fillerData,
                    fillerData.dDistanceGroup3,
                    fillerData.dSpacingGroup2,
                    fillerData.dSpacingGroup3,
                    boltsOnMain,
                    nSecBeamIndex));

                for (int i = 0; i < fillerData.nNoBoltsGroup3 - 1; i++)
                {
                    boltpatternDistances.Add(fillerData.dSpacingGroup3);
                }
            }

            // bolts end dist
            double dDistanceEnd = fillerData.dBoltsEndDist;
            // The half-spacing added to the end distance is that of group 3 if it has bolts, else
            // group 2, else group 1, so it matches the last group actually present.
            if (!boltsOnMain && 4 == fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
            {
                dDistanceEnd = fillerData.dBoltsEndDist + ((fillerData.nNoBoltsGroup3 > 0)
                    ? (fillerData.dSpacingGroup3)
                    : ((fillerData.nNoBoltsGroup2 > 0) ? (fillerData.dSpacingGroup2) : (fillerData.dSpacingGroup1))) /
                               2.0;
            }
            boltpatternDistances.Add(dDistanceEnd);
            return boltpatternDistances;
        }

        /// <summary>
        /// Fits a wanted edge distance to the front of the list and sets how many rows to drop
        /// there, starting from reduceAmountBolts. Each spacing from index reduceAmountBolts down
        /// to 1 that the distance exceeds is absorbed and one row fewer is dropped: 100 against
        /// [40, 70, 70, 40] with 1 to drop becomes 30 with none dropped, while 40 is kept and one
        /// row is dropped.
        /// </summary>
        private void getEdgeDistance(ref double dVertEdgeDistStart, List<double> verticalDistances,
            int reduceAmountBolts, out int reduceBoltsAtStart)
        {
            reduceBoltsAtStart = reduceAmountBolts;
            for (int i = reduceAmountBolts; i > 0; i--)
            {
                if (dVertEdgeDistStart > verticalDistances[i])
                {
                    dVertEdgeDistStart = dVertEdgeDistStart - verticalDistances[i];
                    reduceBoltsAtStart = reduceBoltsAtStart - 1;
                }
            }

            // A negative distance walks forward, adding entries until the sum exceeds the entry at
            // reduceAmountBolts plus the overshoot, and each entry passed drops one more row. With
            // -10, 0 to drop and [40, 70, 70, 40]: 40 is not above 50, so one row is dropped, then
            // 110 is, giving 110 - 50 = 60.
            if (dVertEdgeDistStart < 0)
            {
                double dDist = 0.0;

                for (int i = reduceAmountBolts; i < verticalDistances.Count; i++)
                {
                    dDist += verticalDistances[i];
                    if (verticalDistances[reduceAmountBolts] +
                        Math.Abs(dVertEdgeDistStart) < dDist)
                    {
                        dVertEdgeDistStart = dDist - (verticalDistances[reduceAmountBolts] +
                                                       Math.Abs(dVertEdgeDistStart));
                        return;
                    }
                    else
                    {
                        reduceBoltsAtStart = reduceBoltsAtStart + 1;
                        continue;
                    }
                }
            }
        }

        private void getStaggerDistance(JointFillerData fillerData, bool boltsOnMain, int nSecBeamIndex,
            ref double dVertEdgeDistStart,
            ref double dVertEdgeDistEnd)
        {
            // in case of the secondary beam, the distances are set from the direct originating pt.
            // if the number of bolts of Gr1 is even but is selected to have the same distance as a
            // odd nr of Gr1/the distance is increased by 50% of distance setting.
            if (!boltsOnMain)
            {
                // Applies only to secondary beams: nStaggerAtSecondary 1 adds half the group 1
                // spacing to the start distance and 2 adds it to the end distance; other values
                // leave both unchanged.
                switch (fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
                {
                    case 1:
                        dVertEdgeDistStart = dVertEdgeDistStart + fillerData.dSpacingGroup1 / 2.0;
                        break;

                    case 2:
                        dVertEdgeDistEnd = dVertEdgeDistEnd + fillerData.dSpacingGroup1 / 2.0;
                        break;
                }
            }
        }

        private void boltStaggerPlusOrMinnusOne(JointFillerData fillerData, bool boltsOnMain, int nSecBeamIndex,
            ref int numberOfBolts)
        {
            // in case of the secondary beam, the distances are set from the direct originating pt.
            // if the number of bolts of Gr1 is even but is selected to have the same distance as a
            // odd nr of Gr1/the distance is increased by 50% of distance setting.

            if (!boltsOnMain && 3 == fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
            {
                // On a secondary beam setting 3 adds one bolt to the group and setting 4 removes
                // one; any other case leaves the count as given.
                numberOfBolts = numberOfBolts + 1;
            }

            if (!boltsOnMain && 4 == fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
            {
                numberOfBolts = numberOfBolts - 1;
            }
        }

        private double boltStaggerDistToNextGroup(JointFillerData fillerData, double secGroupDist,
            double firstGroupSpacingDist,
            double secGroupSpacingDist, bool boltsOnMain, int nSecBeamIndex)
        {
            // Gap between two groups on a secondary beam: setting 3 shortens the group distance by
            // half of each neighbouring spacing and setting 4 lengthens it. DistanceGroup2 100
            // with spacings 70 and 60 gives 35 or 165.
            double distToNextGroup = secGroupDist;

            if (!boltsOnMain && 3 == fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
            {
                distToNextGroup = secGroupDist - firstGroupSpacingDist / 2.0 - secGroupSpacingDist / 2.0;
            }

            if (!boltsOnMain && 4 == fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
            {
                distToNextGroup = secGroupDist + firstGroupSpacingDist / 2.0 + secGroupSpacingDist / 2.0;
            }

            return distToNextGroup;
        }

        /// <summary>
        /// Checks the bolts through the main beam for one side and one case. It gathers the two
        /// plate thicknesses and ultimate strengths (angle and main beam), the edge offsets on the
        /// main beam, the number of shear and friction planes and the Sum_yi and Ymax terms, then
        /// runs the general bolt check plus the verifications the bolt option calls for, OR-ing
        /// their results.
        /// </summary>
        private eJointStatus checkBoltsOnMain(JointDesignReport Report,
                                    RectangularBoltPattern BoltPattern,
                                    JointFillerData fillerData,
                                    int[] numberOfBolts,
                                    int nTorsorsIndex,
                                    int nSecBeamIndex,
                                    double dSum_yi, double dYmax)
        {
            // compute EI
            double[] theLeftAndRightEi = new double[2];
            double[] theLeftAndRightFu = new double[2];
            ProfType profileType = new ProfType();
            double[] dLegLengthOfAngles = new double[2];
            // dLegLengthOfAngles holds each side's angle thickness, read through
            // pcdProfileWebThickness, not a leg length.
            for (int i = 0; i < fillerData.sAngleSizeSide.Length; i++)
            {
                profileType.createProfType(fillerData.sAngleTypeSide[i],
                    fillerData.sAngleSizeSide[i]);
                dLegLengthOfAngles[i] =
                    profileType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
            }

            // ei
            if (0 == fillerData.nAngle)
            {
                // Angle thickness: the mean of both angles when nAngle is 0; with nAnglesSide 1
                // and nAngle 1 the other side's angle, index nSecBeamIndex % 2; otherwise this
                // side's angle.
                theLeftAndRightEi[0] = (dLegLengthOfAngles[0] + dLegLengthOfAngles[1]) / 2;
            }
            else
            {
                if (1 == fillerData.nAnglesSide && 1 == fillerData.nAngle)
                {
                    theLeftAndRightEi[0] =
                        dLegLengthOfAngles[nSecBeamIndex % 2];
                }
                else
                {
                    theLeftAndRightEi[0] = dLegLengthOfAngles[nSecBeamIndex - 1];
                }
            }

            // Main beam thickness under the bolts: the web when the main beam is rotated relative
            // to this secondary beam, the flange otherwise.
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam,
                m_joint.InputObjects[nSecBeamIndex] as IBeam, out var bMainBeamIsRotated);
            theLeftAndRightEi[1] = (bMainBeamIsRotated) ? m_ProfilesData[0].tw : m_ProfilesData[0].tf;

            // fu
            theLeftAndRightFu[0] = (1 == nSecBeamIndex)
                ? m_AngleFromLeftSideMaterial.Fu
                : m_AngleFromRightSideMaterial.Fu;
            // Fu of the first plate is this side's angle material and Fu of the second the main
            // beam profile material.
            theLeftAndRightFu[1] = m_ProfilesData[0].Material.Fu;

            // eccentricity on main beam
            getEdgeDistancesOnMain(BoltPattern, fillerData, nSecBeamIndex, out double dLeftOff, out double dTopOff,
                out double dBottomOff, out bool bColumnSituation);

            // Vertical offsets on the main beam come from getEdgeDistancesOnMain; both horizontal
            // offsets are given Double.MaxValue rather than a measured distance.
            var boltStrengthCheck = new BoltStrengthCheck(EC3Joints.DoubleSideClipAngle,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, theLeftAndRightEi, theLeftAndRightFu)
            {
                // eccentricity on main beam
                BoltVerticalTopOffset = { [1] = dTopOff },
                BoltVerticalBottomOffset = { [1] = dBottomOff },
                BoltHorizontalLeftOffset = { [1] = Double.MaxValue },
                BoltHorizontalRightOffset = { [1] = Double.MaxValue },
                ThreadCondition = m_BoltThreadCondition,
                BoltStandard = fillerData.sBoltsStandard,
                BoltMaterial = fillerData.sBoltsMaterial
            };

            // number of connected elem.
            int nNumberOfConnectedElem = 0;
            // One shear plane for stagger angles 1, 2, 5 and 6. Otherwise two when both sides have
            // the same main count; with different counts the side with the smaller count gets two
            // and the other one, so counts 4 and 6 give side 1 two planes and side 2 one.
            if (fillerData.nStaggerAngle == 1 || fillerData.nStaggerAngle == 2 ||
                fillerData.nStaggerAngle == 5 || fillerData.nStaggerAngle == 6)
            {
                nNumberOfConnectedElem = 1;
            }
            else
            {
                if (numberOfBolts[0] == numberOfBolts[1])
                {
                    nNumberOfConnectedElem = 2;
                }
                else if (1 == nSecBeamIndex)
                {
                    nNumberOfConnectedElem = (numberOfBolts[0] < numberOfBolts[1]) ? 2 : 1;
                }
                else
                {
                    nNumberOfConnectedElem = (numberOfBolts[0] < numberOfBolts[1]) ? 1 : 2;
                }
            }

            // One connected object is declared and the planes are carried by NumberOfShearPlanes;
            // the same count is used for friction planes.
            boltStrengthCheck.NumberOfIdenticalConnObjs = 1;
            boltStrengthCheck.NumberOfShearPlanes = nNumberOfConnectedElem;
            // SlottedHoles is set to 2 only when the selected cleat is slotted; otherwise the
            // check object keeps its own value.
            if (fillerData.nSlottedPartsCleat[0 == fillerData.nAngle
                    ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)] != 0)
            {
                boltStrengthCheck.SlottedHoles = 2;
            }

            boltStrengthCheck.SlottedDirection =
                fillerData.nSlotDirectionCleat[(fillerData.nAngle == 0) ? (nSecBeamIndex - 1) : (fillerData.nAngle % 2)];
            boltStrengthCheck.SlottedHolesOnMain = fillerData.nSlottedPartsMain;
            boltStrengthCheck.SlottedDirectionOnMain = fillerData.nSlotDirectionMain;
            boltStrengthCheck.BoltCheckingOnMain = true;
            boltStrengthCheck.ColumnSituation = bColumnSituation;
            boltStrengthCheck.BeamWebThickness = m_ProfilesData[nSecBeamIndex].tw;
            boltStrengthCheck.StandardEN = m_StandardEN;
            boltStrengthCheck.Steel = m_Steel;
            boltStrengthCheck.BoltsOption = m_BoltsOption;
            boltStrengthCheck.NumberOfFrictionPlanes = nNumberOfConnectedElem;
            boltStrengthCheck.FrictionCoefficient = m_dFrictionCoefficient;
            boltStrengthCheck.SlipResistant = m_SlipResistant;
            // NoOfColumns receives this side's main bolt count; TiSum_OnPlate is the sum of both
            // angle thicknesses with two planes, otherwise the single plate thickness.
            boltStrengthCheck.NoOfColumns = numberOfBolts[nSecBeamIndex - 1];
            boltStrengthCheck.Sum_Yi = dSum_yi;
            boltStrengthCheck.Ymax = dYmax;
            boltStrengthCheck.TiSum_OnBeam = theLeftAndRightEi[1];
            boltStrengthCheck.TiSum_OnPlate = (2 == nNumberOfConnectedElem)
                ? (dLegLengthOfAngles[0] + dLegLengthOfAngles[1])
                : theLeftAndRightEi[0];
            eJointStatus retStatus;
            // The general check runs with this side's M, N and V. Normal bolts then get the shear
            // and tension verification with |M|; other bolt options get the combined tension and
            // shear verification and the bearing check of the main beam web, which receives the
            // shear of both sides and both bolt counts.
            if (1 == nSecBeamIndex)
            {
                retStatus = (CheckState.eVerificationIsMet == boltStrengthCheck.Check(m_dfM1[nTorsorsIndex],
                                m_dfN1[nTorsorsIndex],
                                m_dfV1[nTorsorsIndex]))
                    ? eJointStatus.kJointStatusOK
                    : eJointStatus.kJointStatusVERIFICATION_FAIL;
                if (m_BoltsOption == eBoltsOption.Normal)
                {
                    retStatus |=
                        CheckState.eVerificationIsMet == boltStrengthCheck.BoltShearAndTensionVerification(m_dfN1[nTorsorsIndex],
                            m_dfV1[nTorsorsIndex],
                            Math.Abs(m_dfM1[nTorsorsIndex]))
                            ? eJointStatus.kJointStatusOK
                            : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
                else
                {
                    retStatus |=
                        CheckState.eVerificationIsMet ==
                        boltStrengthCheck.CombinedTensionAndShearVerification(m_dfN1[nTorsorsIndex],
                            m_dfV1[nTorsorsIndex],
                            Math.Abs(m_dfM1[nTorsorsIndex]))
                            ? eJointStatus.kJointStatusOK
                            : eJointStatus.kJointStatusVERIFICATION_FAIL;
                    retStatus |=
                        CheckState.eVerificationIsMet ==
                        boltStrengthCheck.BearingCapacityOfMainBeamWeb(m_dfV1[nTorsorsIndex],
                            m_dfV2[nTorsorsIndex],
                            numberOfBolts)
                            ? eJointStatus.kJointStatusOK
                            : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
            }
            else
            {
                // Side 2 runs the same sequence with the side 2 moment, axial and shear values.
                retStatus = (CheckState.eVerificationIsMet == boltStrengthCheck.Check(m_dfM2[nTorsorsIndex],
                                m_dfN2[nTorsorsIndex],
                                m_dfV2[nTorsorsIndex]))
                    ? eJointStatus.kJointStatusOK
                    : eJointStatus.kJointStatusVERIFICATION_FAIL;
                if (m_BoltsOption == eBoltsOption.Normal)
                {
                    retStatus |=
                        CheckState.eVerificationIsMet == boltStrengthCheck.BoltShearAndTensionVerification(m_dfN2[nTorsorsIndex],
                            m_dfV2[nTorsorsIndex],
                            Math.Abs(m_dfM2[nTorsorsIndex]))
                            ? eJointStatus.kJointStatusOK
                            : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
                else
                {
                    retStatus |=
                        CheckState.eVerificationIsMet ==
                        boltStrengthCheck.CombinedTensionAndShearVerification(m_dfN2[nTorsorsIndex],
                            m_dfV2[nTorsorsIndex],
                            Math.Abs(m_dfM2[nTorsorsIndex]))
                            ? eJointStatus.kJointStatusOK
                            : eJointStatus.kJointStatusVERIFICATION_FAIL;
                    retStatus |=
                        CheckState.eVerificationIsMet ==
                        boltStrengthCheck.BearingCapacityOfMainBeamWeb(m_dfV1[nTorsorsIndex],
                            m_dfV2[nTorsorsIndex],
                            numberOfBolts)
                            ? eJointStatus.kJointStatusOK
                            : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
            }

            return retStatus;
        }

        /// <summary>
        /// Checks the bolts joining one side's angles to its secondary beam, with the angle and the
        /// secondary web as the two plates, the eccentricity of the bolt group relative to the
        /// secondary beam and the beam's free top and bottom distances.
        /// </summary>
        private eJointStatus checkBoltsOnSecondary(JointDesignReport Report,
            RectangularBoltPattern[] BoltPattern,
            JointFillerData fillerData, int nTorsorsIndex, int nSecBeamIndex)
        {
            // compute EI
            double[] dEi = new double[2];
            double[] dFu = new double[2];
            ProfType prof_type = new ProfType();
            double[] dLegLengthOfAngles = new double[2];
            for (int i = 0; i < fillerData.sAngleSizeSide.Length; i++)
            {
                prof_type.createProfType(fillerData.sAngleTypeSide[i],
                    fillerData.sAngleSizeSide[i]);
                dLegLengthOfAngles[i] =
                    prof_type.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
            }

            // ei
            if (2 == fillerData.nAnglesSide && 0 == fillerData.nAngle)
            {
                // The mean thickness of both angles is used only when nAnglesSide is 2 and nAngle
                // is 0; otherwise this side's angle.
                dEi[0] = (dLegLengthOfAngles[0] + dLegLengthOfAngles[1]) / 2;
            }
            else
            {
                dEi[0] = dLegLengthOfAngles[nSecBeamIndex - 1];
            }

            // The second plate is the secondary beam web, with Fu from that beam's own profile
            // material.
            dEi[1] = m_ProfilesData[nSecBeamIndex].tw;

            // fu
            dFu[0] = (1 == nSecBeamIndex)
                ? m_AngleFromLeftSideMaterial.Fu
                : m_AngleFromRightSideMaterial.Fu;
            dFu[1] = m_ProfilesData[nSecBeamIndex].Material.Fu;

            var boltSecondaryStrengthCheck = new BoltStrengthCheck(EC3Joints.DoubleSideClipAngle,
                new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern[nSecBeamIndex - 1], dEi, dFu);

            // eccentricity on second beam
            GetEccentricityOnSecondary(fillerData, BoltPattern[nSecBeamIndex - 1], nSecBeamIndex,
                out double dEccentricity, out bool bIsEccentric, out bool bAxialLoadIsAbove);

            // Ev is the left edge of the pattern plus half its horizontal length plus half the
            // main web, e.g. 30 + 0.5 × 50 + 0.5 × 10 = 60. En is the vertical eccentricity from
            // GetEccentricityOnSecondary.
            boltSecondaryStrengthCheck.Ev = BoltPattern[nSecBeamIndex - 1].ehL + 0.5 *
                                            BoltPattern[nSecBeamIndex - 1].HorizLength +
                                            0.5 * m_ProfilesData[0].tw;
            boltSecondaryStrengthCheck.En = dEccentricity;
            boltSecondaryStrengthCheck.AxialLoadIsAbove = bAxialLoadIsAbove;

            double dTopOffset, dBottomOffset;
            // Top and bottom offsets to the secondary beam edges, reduced by the cope depths, come
            // from GetBeamOffsets; the left offset is the negative cut back.
            GetBeamOffsets(fillerData, nSecBeamIndex, BoltPattern, out dTopOffset, out dBottomOffset);

            boltSecondaryStrengthCheck.BoltVerticalTopOffset[1] = dTopOffset;
            boltSecondaryStrengthCheck.BoltVerticalBottomOffset[1] = dBottomOffset;
            boltSecondaryStrengthCheck.BoltHorizontalLeftOffset[1] = -fillerData.dCutBackSide[nSecBeamIndex - 1];
            boltSecondaryStrengthCheck.BoltHorizontalRightOffset[1] = Double.MaxValue;
            boltSecondaryStrengthCheck.ThreadCondition = m_BoltThreadCondition;

            boltSecondaryStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
            boltSecondaryStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;

            int nNumberOfConnectedElem = 0;
            // One plane for stagger angles 1, 2, 5 and 6 or any single-angle setup (nAngle not 0),
            // two for both angles. Unlike the main check, the same number also sets identical
            // objects and friction planes.
            if (fillerData.nStaggerAngle == 1 || fillerData.nStaggerAngle == 2 ||
                fillerData.nStaggerAngle == 5 || fillerData.nStaggerAngle == 6 ||
                fillerData.nAngle != 0)
            {
                nNumberOfConnectedElem = 1;
            }
            else
            {
                nNumberOfConnectedElem = 2;
            }

            boltSecondaryStrengthCheck.NumberOfShearPlanes = nNumberOfConnectedElem;
            boltSecondaryStrengthCheck.NumberOfIdenticalConnObjs = nNumberOfConnectedElem;
            boltSecondaryStrengthCheck.NumberOfFrictionPlanes = nNumberOfConnectedElem;
            boltSecondaryStrengthCheck.NoOfRows = BoltPattern[nSecBeamIndex - 1].nv;
            // Values 2 or 3 feed SlottedHoles and 1 or 3 feed SlottedHolesOnMain, each with the
            // stored value and direction; anything else sets that pair to 0.
            if (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 2 ||
                fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 3)
            {
                boltSecondaryStrengthCheck.SlottedHoles = fillerData.nSlottedPartsSec[nSecBeamIndex - 1];
                boltSecondaryStrengthCheck.SlottedDirection = fillerData.nSlotDirectionSec[nSecBeamIndex - 1];
            }
            else
            {
                boltSecondaryStrengthCheck.SlottedHoles = 0;
                boltSecondaryStrengthCheck.SlottedDirection = 0;
            }

            if (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 1 ||
                fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 3)
            {
                boltSecondaryStrengthCheck.SlottedHolesOnMain = fillerData.nSlottedPartsSec[nSecBeamIndex - 1];
                boltSecondaryStrengthCheck.SlottedDirectionOnMain = fillerData.nSlotDirectionSec[nSecBeamIndex - 1];
            }
            else
            {
                boltSecondaryStrengthCheck.SlottedHolesOnMain = 0;
                boltSecondaryStrengthCheck.SlottedDirectionOnMain = 0;
            }

            boltSecondaryStrengthCheck.StandardEN = m_StandardEN;
            boltSecondaryStrengthCheck.Steel = m_Steel;
            boltSecondaryStrengthCheck.BoltsOption = m_BoltsOption;
            boltSecondaryStrengthCheck.FrictionCoefficient = m_dFrictionCoefficient;
            boltSecondaryStrengthCheck.SlipResistant = m_SlipResistant;
            // The nominal yield strength passed is that of this side's angle material.
            boltSecondaryStrengthCheck.NominalYieldStrength = (1 == nSecBeamIndex)
                ? m_AngleFromLeftSideMaterial.Fy
                : m_AngleFromRightSideMaterial.Fy;
            boltSecondaryStrengthCheck.TiSum_OnPlate =
                (2 == nNumberOfConnectedElem) ? (dLegLengthOfAngles[0] + dLegLengthOfAngles[1]) : dEi[0];
            boltSecondaryStrengthCheck.TiSum_OnBeam = dEi[1];

            eJointStatus retStatus;

            if (1 == nSecBeamIndex)
            {
                // With AlignToSlopeSec 0 the check uses the projected N and V; otherwise the raw
                // side forces. The moment is the raw value in both cases.
                if (0 == fillerData.nAlignToSlopeSec[nSecBeamIndex - 1])
                {
                    retStatus = (boltSecondaryStrengthCheck.Check(m_dfM1[nTorsorsIndex],
                                    m_dfN1_Proj[nTorsorsIndex],
                                    m_dfV1_Proj[nTorsorsIndex])) == CheckState.eVerificationIsMet
                        ? eJointStatus.kJointStatusOK
                        : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
                else
                {
                    retStatus = (boltSecondaryStrengthCheck.Check(m_dfM1[nTorsorsIndex],
                                    m_dfN1[nTorsorsIndex],
                                    m_dfV1[nTorsorsIndex])) == CheckState.eVerificationIsMet
                        ? eJointStatus.kJointStatusOK
                        : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
                // Preloaded bolts designed at the ultimate limit state also get the tension
                // verification with the raw axial force.
                if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                {
                    retStatus |= (boltSecondaryStrengthCheck.TensionVerificationUltimateLimitState(
                                     m_dfN1[nTorsorsIndex])) ==
                                 CheckState.eVerificationIsMet
                        ? eJointStatus.kJointStatusOK
                        : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
            }
            else
            {
                if (0 == fillerData.nAlignToSlopeSec[nSecBeamIndex - 1])
                {
                    retStatus = (boltSecondaryStrengthCheck.Check(m_dfM2[nTorsorsIndex],
                                    m_dfN2_Proj[nTorsorsIndex],
                                    m_dfV2_Proj[nTorsorsIndex])) == CheckState.eVerificationIsMet
                        ? eJointStatus.kJointStatusOK
                        : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
                else
                {
                    retStatus = (boltSecondaryStrengthCheck.Check(m_dfM2[nTorsorsIndex],
                                    m_dfN2[nTorsorsIndex],
                                    m_dfV2[nTorsorsIndex])) == CheckState.eVerificationIsMet
                        ? eJointStatus.kJointStatusOK
                        : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
                if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                {
                    retStatus |= (boltSecondaryStrengthCheck.TensionVerificationUltimateLimitState(
                                     m_dfN2[nTorsorsIndex])) ==
                                 CheckState.eVerificationIsMet
                        ? eJointStatus.kJointStatusOK
                        : eJointStatus.kJointStatusVERIFICATION_FAIL;
                }
            }
            return retStatus;
        }

        /// <summary>
        /// Works out the pattern's edge offsets on the main beam for checkBoltsOnMain. The top
        /// offset starts as the row start offset from getBoltRowsStartDistOffsetToBeam. When the
        /// main beam is rotated the bottom offset is main height minus row length minus top offset,
        /// e.g. 400 - 220 - 40 = 140; otherwise the top is set to 0, the pattern is centred across
        /// the main height in dLeftOff and bColumnSituation becomes true.
        /// </summary>
        private void getEdgeDistancesOnMain(RectangularBoltPattern BoltPattern, JointFillerData fillerData,
            int nSecBeamIndex, out double dLeftOff, out double dTopOff,
            out double dBottomOff, out bool bColumnSituation)
        {
            dLeftOff = 0.0;
            dTopOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true, nSecBeamIndex);
            dBottomOff = 0.0;

            bColumnSituation = false;
            double dTotalVert = 0.0;
            double dTotalHoriz = 0.0;
            // Horizontal and vertical extents are the sums of all column and row distances, edge
            // distances included.
            for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
            {
                dTotalHoriz += BoltPattern.IntermedDistCols[i];
            }

            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                dTotalVert += BoltPattern.IntermedDistRows[i];
            }

            var beamMain = m_joint.InputObjects[0] as IBeam;
            var beamSec = m_joint.InputObjects[nSecBeamIndex] as IBeam;
            Utils.isMainBeamRotated(beamMain, beamSec, out bool bMainBeamIsRotated);

            if (bMainBeamIsRotated)
            {
                dBottomOff = m_ProfilesData[0].H - dTotalVert - dTopOff;
            }
            else
            {
                dTopOff = 0.0;
                dLeftOff = (m_ProfilesData[0].H - dTotalHoriz) * 0.5;
                bColumnSituation = true;
            }
        }

        /// <summary>
        /// Offset to the first bolt row, chosen by nStaggerSetOut: 0 takes StaggerSetOutDist as
        /// given, 1 subtracts the pattern's top edge evT, 2 centres the pattern on the height of
        /// the reference beam picked by nStaggerReferenceAt (0 for beam 1, 1 for beam 2). Other
        /// set-out values leave 0.
        /// </summary>
        private double getBoltRowsStartDistOffsetToBeam(JointFillerData fillerData,
                                                        RectangularBoltPattern BoltPattern,
                                                        bool bMainBeam,
                                                        int nSecBeamIndex)
        {
            double offsetToMainBeam = 0.0;

            if (bMainBeam)
            {
                switch (fillerData.nStaggerSetOut)
                {
                    case 0: // Along Secondary Beam Axis
                        offsetToMainBeam = fillerData.dStaggerSetOutDist;
                        break;

                    case 1: // Start From Secondary Beam Top
                        offsetToMainBeam = fillerData.dStaggerSetOutDist - BoltPattern.evT;
                        break;

                    case 2: // Symmetrical Ref Point
                        // On the main beam the centred pattern length is VertLength + evT + evB,
                        // e.g. (300 - (140 + 40 + 40)) / 2 = 40; with no pattern half the
                        // reference beam height is used.
                        if (BoltPattern != null)
                            offsetToMainBeam = (m_ProfilesData[fillerData.nStaggerReferenceAt + 1].H -
                                                (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB)) / 2.0;
                        else
                            offsetToMainBeam = m_ProfilesData[fillerData.nStaggerReferenceAt + 1].H *
                                               0.5;
                        break;
                }

                // For the main beam the value Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop
                // returns for the main and reference beam, with this side's cut back, is added in
                // every set-out mode.
                offsetToMainBeam +=
                    Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0] as IBeam,
                        m_joint.InputObjects[(0 == fillerData.nStaggerReferenceAt) ? 1 : 2] as IBeam,
                        fillerData.dCutBackSide[nSecBeamIndex - 1]);
            }
            else
            {
                switch (fillerData.nStaggerSetOut)
                {
                    case 0: // Along Secondary Beam Axis
                        offsetToMainBeam = fillerData.dStaggerSetOutDist;
                        break;

                    case 1: // Start From Secondary Beam Top
                        offsetToMainBeam = fillerData.dStaggerSetOutDist - BoltPattern.evT;
                        break;

                    case 2: // Symmetrical Ref Point
                        // For the secondary beam the centred case uses TotalVerticalLength, and
                        // with no pattern it takes half the height of this side's beam rather than
                        // the reference beam; no top-level term is added.
                        if (BoltPattern != null)
                            offsetToMainBeam = (m_ProfilesData[fillerData.nStaggerReferenceAt + 1].H -
                                                BoltPattern.TotalVerticalLength) / 2.0;
                        else
                            offsetToMainBeam = m_ProfilesData[nSecBeamIndex].H * 0.5;
                        break;
                }
            }

            return offsetToMainBeam;
        }

        /// <summary>
        /// Gets the leg length of the angle on the main beam and the one on the secondary beam
        /// </summary>
        private void getAngleData(JointFillerData fillerData,
            int nSecbeamIndex,
            out double dfLegLengthOnMain,
            out double dfLegLengthOnSec)
        {
            ProfType profType = new ProfType();
            profType.createProfType(fillerData.sAngleTypeSide[nSecbeamIndex - 1],
                fillerData.sAngleSizeSide[nSecbeamIndex - 1]);
            // With LongLegSideSide 1 the profile width is the leg on the main beam and the height
            // the leg on the secondary beam; any other value swaps them.
            if (1 == fillerData.nLongLegSideSide[nSecbeamIndex - 1])
            {
                dfLegLengthOnMain = profType.getGeometricalData(eProfCommonData.kWidth);
                dfLegLengthOnSec = profType.getGeometricalData(eProfCommonData.kProfCommonHeight);
            }
            else
            {
                dfLegLengthOnSec = profType.getGeometricalData(eProfCommonData.kWidth);
                dfLegLengthOnMain = profType.getGeometricalData(eProfCommonData.kProfCommonHeight);
            }
        }

        /// <summary>
        /// Shear check of the angle leg on the main beam for one side. The shear length is the
        /// pattern's vertical extent VertLength + evT + evB, the thickness is the angle's web
        /// thickness and the material is this side's angle material.
        /// </summary>
        private eJointStatus checkAnglesOnMain(JointDesignReport Report,
                                               RectangularBoltPattern BoltPattern,
                                               JointFillerData fillerData,
                                               int nTorsIndex,
                                               int nSecBeamIndex,
                                               bool bIsEccentric)
        {
            ProfTypeClass profType;
            profType = new ProfTypeClass();
            profType.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1],
                fillerData.sAngleSizeSide[nSecBeamIndex - 1]);
            double angleThickness = profType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);

            // The sign flag follows the projected shear while the checked value is the absolute
            // raw shear. Both angles count as two identical objects when nAngle is 0, and the slot
            // data comes from the cleat selected by side or by nAngle % 2.
            var shearVerification = new ShearVerification(EC3Joints.DoubleSideClipAngle,
                new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern,
                BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB,
                angleThickness,
                (1 == nSecBeamIndex)
                    ? m_AngleFromLeftSideMaterial
                    : m_AngleFromRightSideMaterial)
            {
                ShearCheckingOnMain = true,
                IsEccentric = bIsEccentric,
                PositiveSignOfV = (1 == nSecBeamIndex)
                    ? m_dfV1_Proj[nTorsIndex] > 0.0
                    : m_dfV2_Proj[nTorsIndex] > 0.0,
                NumberOfIdenticalConnObjs = (0 == fillerData.nAngle) ? 2 : 1,
                SlottedHoles = fillerData.nSlottedPartsCleat[0 == fillerData.nAngle
                    ? nSecBeamIndex - 1
                    : (fillerData.nAngle % 2)],
                SlotedDirection = fillerData.nSlotDirectionCleat[0 == fillerData.nAngle
                    ? nSecBeamIndex - 1
                    : (fillerData.nAngle % 2)]
            };

            // The result is either kJointStatusVERIFICATION_FAIL or kJointStatusOK, with no other
            // flag.
            if (CheckState.eVerificationIsMet !=
                shearVerification.Check(Math.Abs((1 == nSecBeamIndex)
                    ? m_dfV1[nTorsIndex]
                    : m_dfV2[nTorsIndex])))
            {
                return eJointStatus.kJointStatusVERIFICATION_FAIL;
            }

            return eJointStatus.kJointStatusOK;
        }

        /// <summary>
        /// Same shear check for the angle leg on the secondary beam, with the eccentricity flag
        /// from GetEccentricityOnSecondary. Slot values 2 or 3 set both SlottedHoles and
        /// SlotedDirection to 1, whatever slot direction is stored.
        /// </summary>
        private eJointStatus checkAnglesOnSec(JointDesignReport Report,
                                               RectangularBoltPattern BoltPattern,
                                               JointFillerData fillerData,
                                               int nTorsIndex,
                                               int nSecBeamIndex)
        {
            ProfTypeClass profType = new ProfTypeClass();
            profType.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1],
                fillerData.sAngleSizeSide[nSecBeamIndex - 1]);
            double angleThickness = profType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);

            // eccentricity on second beam
            GetEccentricityOnSecondary(fillerData, BoltPattern, nSecBeamIndex,
                out double dEccentricity, out bool bIsEccentric, out bool bAxialLoadIsAbove);

            var shearVerification = new ShearVerification(EC3Joints.DoubleSideClipAngle,
                new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern,
                BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB,
                angleThickness,
                (1 == nSecBeamIndex)
                    ? m_AngleFromLeftSideMaterial
                    : m_AngleFromRightSideMaterial)
            {
                IsEccentric = bIsEccentric,
                NumberOfIdenticalConnObjs = (0 == fillerData.nAngle) ? 2 : 1,
                PositiveSignOfV = (1 == nSecBeamIndex)
                    ? m_dfV1_Proj[nTorsIndex] > 0.0
                    : m_dfV2_Proj[nTorsIndex] > 0.0
            };

            if (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 2 ||
                fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == 3)
            {
                shearVerification.SlottedHoles = 1;
                shearVerification.SlotedDirection = 1;
            }
            else
            {
                shearVerification.SlottedHoles = 0;
                shearVerification.SlotedDirection = 0;
            }

            if (CheckState.eVerificationIsMet !=
                shearVerification.Check(Math.Abs((1 == nSecBeamIndex)
                    ? m_dfV1[nTorsIndex]
                    : m_dfV2[nTorsIndex])))
            {
                return eJointStatus.kJointStatusVERIFICATION_FAIL;
            }

            return eJointStatus.kJointStatusOK;
        }

        private eJointStatus checkSecondaryBeam(JointDesignReport Report, RectangularBoltPattern[] BoltPattern,
                                                JointFillerData fillerData, int nTorsIndex, int nSecBeamIndex)
        {
            // Checks the secondary beam web at this side's bolt group, using the pattern and its
            // total vertical length, the web thickness and the profile data of the beam.
            var beamStrengthCheck = new BeamStrengthCheck(EC3Joints.DoubleSideClipAngle,
                                                 new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                                 BoltPattern[nSecBeamIndex - 1],
                                                 BoltPattern[nSecBeamIndex - 1].TotalVerticalLength,
                                                 m_ProfilesData[nSecBeamIndex].tw,
                                                 m_ProfilesData[nSecBeamIndex]);
            GetBeamOffsets(fillerData, nSecBeamIndex, BoltPattern,
                out double dTopOffset, out double dBottomOffset);
            beamStrengthCheck.TopOffset = dTopOffset;
            beamStrengthCheck.BottomOffset = dBottomOffset;
            // Top and bottom offsets come from GetBeamOffsets; the left offset is minus (cut back
            // - main clearance), e.g. -(10 - 2) = -8.
            beamStrengthCheck.LeftOffset =
                -(fillerData.dCutBackSide[nSecBeamIndex - 1] - fillerData.dMainClearanceSide[nSecBeamIndex - 1]);

            // The sign flag and the checked shear use the raw side shear, not the projected one.
            beamStrengthCheck.PositiveSignOfV = (1 == nSecBeamIndex)
                ? m_dfV1[nTorsIndex] > 0.0
                : m_dfV2[nTorsIndex] > 0.0;
            if (CheckState.eVerificationIsMet != beamStrengthCheck.Check(Math.Abs((1 == nSecBeamIndex)
                ? m_dfV1[nTorsIndex] //  shear force
                : m_dfV2[nTorsIndex])))
            {
                return eJointStatus.kJointStatusVERIFICATION_FAIL;
            }

            return eJointStatus.kJointStatusOK;
        }

        /// <summary>
        /// Checks a coped secondary beam. When both cope lengths are 0 nothing is checked and OK is
        /// returned. Cope flags above 1 zero that cope in fillerData, which is passed by ref, so
        /// the zeroed values remain for later cases.
        /// </summary>
        private eJointStatus checkCopedBeamStrength(JointDesignReport Report, ref JointFillerData fillerData, int nTorsindex, int nBeamIndex)
        {
            var retStatus = eJointStatus.kJointStatusOK;

            // verify if there are defined copes
            if (!Utils.Equals(fillerData.dTopCopeLengthSec[nBeamIndex - 1], 0.0) ||
                !Utils.Equals(fillerData.dBottomCopeLengthSec[nBeamIndex - 1], 0.0))
            {
                if (fillerData.nTopCopeSec[nBeamIndex - 1] > 1)
                {
                    fillerData.dTopCopeDepthSec[nBeamIndex - 1] = 0.0;
                    fillerData.dTopCopeLengthSec[nBeamIndex - 1] = 0.0;
                }

                if (fillerData.nBottomCopeSec[nBeamIndex - 1] > 1)
                {
                    fillerData.dBottomCopeDepthSec[nBeamIndex - 1] = 0.0;
                    fillerData.dBottomCopeLengthSec[nBeamIndex - 1] = 0.0;
                }

                // If the top and the bottom cope are both switched off or have a zero or negative
                // depth or length, the check is skipped and OK returned; one valid cope is enough
                // to run it.
                if ((fillerData.nTopCopeSec[nBeamIndex - 1] > 1
                     || fillerData.dTopCopeDepthSec[nBeamIndex - 1] < 0.0
                     || Utils.Equals(fillerData.dTopCopeDepthSec[nBeamIndex - 1], 0.0)
                     || fillerData.dTopCopeLengthSec[nBeamIndex - 1] < 0.0
                     || Utils.Equals(fillerData.dTopCopeLengthSec[nBeamIndex - 1], 0.0)) &&
                    (fillerData.nBottomCopeSec[nBeamIndex - 1] > 1
                     || fillerData.dBottomCopeDepthSec[nBeamIndex - 1] < 0.0
                     || Utils.Equals(fillerData.dBottomCopeDepthSec[nBeamIndex - 1], 0.0)
                     || fillerData.dBottomCopeLengthSec[nBeamIndex - 1] < 0.0
                     || Utils.Equals(fillerData.dBottomCopeLengthSec[nBeamIndex - 1], 0.0)))
                {
                    return retStatus;
                }

                // The cope sizes were adjusted by computeCopeData before the case loop, so these
                // are the effective cut sizes.
                var copedBeamStrength = new CopedBeamStrengthCheck(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                    m_ProfilesData[nBeamIndex], m_ProfilesData[nBeamIndex].Material,
                    fillerData.dTopCopeLengthSec[nBeamIndex - 1],
                    fillerData.dTopCopeDepthSec[nBeamIndex - 1],
                    fillerData.dBottomCopeLengthSec[nBeamIndex - 1],
                    fillerData.dBottomCopeDepthSec[nBeamIndex - 1],
                    fillerData.dCutBackSide[nBeamIndex - 1]);

                ((IBeam)m_joint.InputObjects[nBeamIndex]).getCutOuterCS(true,
                    m_joint.InputObjects[0] as IBeam, -1, out var csCutOutMid, out var _);
                // The exit point of the secondary beam axis from the main beam is found as in
                // setDefaultValues and given to PlasticModulus.GetPlasticModulus with both cope
                // depths.
                ILine3d pLine = (ILine3d)new Line3dClass();
                pLine.CreateFromVectorAndPoint(csCutOutMid.Origin, csCutOutMid.ZAxis);

                var ppoint3dArray = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(pLine);
                Utils.SortPoints(ref ppoint3dArray, csCutOutMid.ZAxis);

                IPoint3d ptOut = (IPoint3d)new Point3dClass();
                ptOut.setFrom(csCutOutMid.Origin);

                if (0 != ppoint3dArray.Count)
                    ptOut.setFrom(ppoint3dArray[ppoint3dArray.Count - 1]);

                copedBeamStrength.PlasticSectionModulus =
                    PlasticModulus.GetPlasticModulus((IBeam)m_joint.InputObjects[nBeamIndex],
                        fillerData.dTopCopeDepthSec[nBeamIndex - 1],
                        fillerData.dBottomCopeDepthSec[nBeamIndex - 1], ptOut);

                // The check uses the absolute projected shear of this side.
                retStatus = (CheckState.eVerificationIsMet ==
                             copedBeamStrength.Check(Math.Abs((1 == nBeamIndex)
                                 ? m_dfV1_Proj[nTorsindex] //  shear force
                                 : m_dfV2_Proj[nTorsindex])))
                    ? eJointStatus.kJointStatusOK
                    : eJointStatus.kJointStatusVERIFICATION_FAIL;
            }

            return retStatus;
        }

        /// <summary>
        /// Turns one side's cope settings into effective cope lengths and depths stored in
        /// fillerData. Lengths are shifted by the length setting, depths by the depth setting when
        /// both rotation tests are true, copes that Utils.autoCopeDoSomething rejects are cleared,
        /// and any negative result is clamped to 0.
        /// </summary>
        private void computeCopeData(ref JointFillerData fillerData, int nSecBeamIndex)
        {
            var mainBeam = m_joint.InputObjects[0] as IBeam;
            var secBeam = m_joint.InputObjects[nSecBeamIndex] as IBeam;

            double dHeightMainBeam = m_ProfilesData[0].H;
            double dWidthMainBeam = m_ProfilesData[0].W;
            double dTwMainBeam = m_ProfilesData[0].tw;
            double dTfMainBeam = m_ProfilesData[0].tf;
            double dHeightSecBeam = m_ProfilesData[nSecBeamIndex].H;
            double dTfSecBeam = m_ProfilesData[nSecBeamIndex].tf;
            double dRBSecBeam = m_ProfilesData[nSecBeamIndex].R;

            Utils.isMainBeamRotated(mainBeam, secBeam, out bool bMainBeamRotated);
            Utils.isMainBeamRotated(secBeam, mainBeam, out bool bSecBeamRotated);

            // Length setting 1 adds (main width - main web) / 2 - cut back, e.g. 50 + (200 - 10) /
            // 2 - 10 = 135; setting 2 subtracts half the main web plus the cut back, e.g. 50 - 5 -
            // 10 = 35; other settings keep the value.
            switch (fillerData.nTopCopeSetting4LengthSec[nSecBeamIndex - 1])
            {
                case 1: // From Main Beam Axis
                    fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] +=
                        (dWidthMainBeam - dTwMainBeam) / 2.0
                        - fillerData.dCutBackSide[nSecBeamIndex - 1];
                    break;

                case 2: // From Secondary Beam Y Axis
                    fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] -=
                        (dTwMainBeam / 2.0) + fillerData.dCutBackSide[nSecBeamIndex - 1];
                    break;
            }

            switch (fillerData.nBottomCopeSetting4LengthSec[nSecBeamIndex - 1])
            {
                case 1: // From Main Beam Axis
                    fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] +=
                        (dWidthMainBeam - dTwMainBeam) / 2.0
                        - fillerData.dCutBackSide[nSecBeamIndex - 1];
                    break;

                case 2: // From Secondary Beam Y Axis
                    fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] -=
                        (dTwMainBeam / 2.0) + fillerData.dCutBackSide[nSecBeamIndex - 1];
                    break;
            }

            // dOffsetMidd is what Utils.getVerticalMiddleOffset returns for the direction from
            // Utils.getAngleDirections; the top cope subtracts it and the bottom cope, tested with
            // the direction reversed, adds it.
            Utils.getAngleDirections(mainBeam, secBeam, out var dirForBeamOne, out _, out _);
            double dOffsetMidd =
                Utils.getVerticalMiddleOffset(mainBeam, secBeam, dirForBeamOne);

            // top cope
            if (Utils.autoCopeDoSomething(mainBeam, secBeam, dirForBeamOne,
                fillerData.nTopCopeSec[nSecBeamIndex - 1], fillerData.nTopCopeSetting4DepthSec[nSecBeamIndex - 1],
                fillerData.dTopCopeDepthSec[nSecBeamIndex - 1]))
            {
                // Depth corrections apply only when the main beam is rotated against the secondary
                // and the secondary against the main. Setting 0 subtracts half the height
                // difference and the offset, e.g. 80 - (400 - 300) / 2 - 0 = 30; setting 1 also
                // adds the main flange, 30 + 15 = 45; setting 3 sets the secondary flange plus
                // root radius.
                if (bMainBeamRotated && bSecBeamRotated)
                {
                    switch (fillerData.nTopCopeSetting4DepthSec[nSecBeamIndex - 1])
                    {
                        case 0:
                            fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] +=
                                -(dHeightMainBeam - dHeightSecBeam) * 0.5 - dOffsetMidd;
                            break;

                        case 1:
                            fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] +=
                                -(dHeightMainBeam - dHeightSecBeam) * 0.5
                                + dTfMainBeam - dOffsetMidd;
                            break;

                        case 3:
                            fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = dTfSecBeam + dRBSecBeam;
                            break;
                    }
                }
            }
            else
            {
                // When no cope is to be made on this edge both its depth and length are zeroed.
                fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0.0;
                fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0.0;
            }

            // bottom cope
            dirForBeamOne.Multiply(-1.0);
            // The bottom cope repeats the top logic with the direction reversed and the middle
            // offset added instead of subtracted.
            if (Utils.autoCopeDoSomething(mainBeam, secBeam, dirForBeamOne,
                fillerData.nBottomCopeSec[nSecBeamIndex - 1],
                fillerData.nBottomCopeSetting4DepthSec[nSecBeamIndex - 1],
                fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1]))
            {
                if (bMainBeamRotated && bSecBeamRotated)
                {
                    switch (fillerData.nBottomCopeSetting4DepthSec[nSecBeamIndex - 1])
                    {
                        case 0:
                            fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] +=
                                -(dHeightMainBeam - dHeightSecBeam) * 0.5 + dOffsetMidd;
                            break;

                        case 1:
                            fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] +=
                                -(dHeightMainBeam - dHeightSecBeam) * 0.5
                                + dTfMainBeam + dOffsetMidd;
                            break;

                        case 3:
                            fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = dTfSecBeam + dRBSecBeam;
                            break;
                    }
                }
            }
            else
            {
                fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0.0;
                fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0.0;
            }

            // Unless both rotation tests are true, a flag of 0 clears that cope.
            if (!bMainBeamRotated || (bMainBeamRotated && !bSecBeamRotated))
            {
                if (0 == fillerData.nTopCopeSec[nSecBeamIndex - 1])
                {
                    fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0.0;
                    fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0.0;
                }
                if (0 == fillerData.nBottomCopeSec[nSecBeamIndex - 1])
                {
                    fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0.0;
                    fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0.0;
                }
            }
            // Flags other than 0 and 1 clear the cope here, so later checks never see sizes on
            // such a cope.
            if (0 != fillerData.nTopCopeSec[nSecBeamIndex - 1] && 1 != fillerData.nTopCopeSec[nSecBeamIndex - 1])
            {
                fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0.0;
                fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0.0;
            }
            if (0 != fillerData.nBottomCopeSec[nSecBeamIndex - 1] && 1 != fillerData.nBottomCopeSec[nSecBeamIndex - 1])
            {
                fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0.0;
                fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0.0;
            }

            // Negative results of the shifts above are clamped to 0, so a cope shorter than its
            // shift becomes 0 rather than negative.
            if (fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] < 0.0)
            {
                fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0.0;
            }

            if (fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] < 0.0)
            {
                fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0.0;
            }

            if (fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] < 0.0)
            {
                fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0.0;
            }

            if (fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] < 0.0)
            {
                fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0.0;
            }
        }

        // documentation EC3-1-8, section 3.8
        private eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData,
                                             RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nSecBeamIndex)
        {
            // Checks the weld of one side's angle leg to the main beam. Weld length is the
            // pattern's total vertical length plus two legs minus two weld sizes: 220 + 2 × 90 - 2
            // × 6 = 388. The section properties come from getWeldMommentOfInertia and the
            // eccentricity from the secondary clearance, the weld size and getEccentricityOffset
            // of this side's secondary beam.
            eJointStatus retStatus = eJointStatus.kJointStatusOK;

            // compute eccentricity
            ProfTypeClass profType = new ProfTypeClass();
            profType.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1],
                fillerData.sAngleSizeSide[nSecBeamIndex - 1]);

            getAngleData(fillerData, nSecBeamIndex, out var dLegLenghtMainBeam, out _);
            double dWeldMainBeamLength = BoltPattern.TotalVerticalLength + 2.0 * dLegLenghtMainBeam -
                                         2.0 * fillerData.dWeldSizeMain;
            // moment of inertia
            getWeldMommentOfInertia(dLegLenghtMainBeam, BoltPattern.TotalVerticalLength,
                fillerData.dWeldSizeMain, out var dIx, out var dIy, out var dCx, out var dCy);

            var ecentricityOffset =
                getEccentricityOffset(fillerData, nSecBeamIndex, true, nSecBeamIndex);

            // The same length is passed three times, and the materials pair the main beam material
            // with this side's angle material.
            var weldInfoSelection = new WeldInfo(1, fillerData.dWeldSizeMain,
                dWeldMainBeamLength, dWeldMainBeamLength, dWeldMainBeamLength,
                new[] { m_ProfilesData[0].Material, (1 == nSecBeamIndex)
                    ? m_AngleFromLeftSideMaterial
                    : m_AngleFromRightSideMaterial })
            {
                EccentricityOffset = fillerData.dSecClearanceSide[nSecBeamIndex - 1] +
                                                  fillerData.dWeldSizeMain + ecentricityOffset,
                Ix = dIx,
                Iy = dIy,
                Cx = dCx,
                Cy = dCy
            };

            // Both angles count as two identical objects when nAngle is 0.
            var weldStrengthCheck = new WeldStrengthCheckNew(EC3Joints.DoubleSideClipAngle,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoSelection)
            {
                NumberOfIdenticalConnObjs = (0 == fillerData.nAngle) ? 2 : 1
            };
            Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            // The conditions use the thinner of the secondary beam web and the angle, and the leg
            // length on the main beam.
            double[] arrThicknessOfTheElementsI =
            {
                m_ProfilesData[nSecBeamIndex].tw,
                profType.getGeometricalData(eProfCommonData.pcdProfileWebThickness)
            };

            retStatus |= weldStrengthCheck.CheckConditions2(Math.Min(arrThicknessOfTheElementsI[0],
                                arrThicknessOfTheElementsI[1]),
                            dLegLenghtMainBeam);

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Formula 7 takes the absolute M, N and V of this side, the main leg less one weld
            // size and the pattern's vertical extent VertLength + evT + evB.
            if (1 == nSecBeamIndex)
            {
                retStatus |= weldStrengthCheck.CheckWeldFormula7(Math.Abs(m_dfM1[nTorsorsIndex]),
                                Math.Abs(m_dfN1[nTorsorsIndex]),
                                Math.Abs(m_dfV1[nTorsorsIndex]), //shearforce
                                dLegLenghtMainBeam - fillerData.dWeldSizeMain,
                                BoltPattern.VertLength + BoltPattern.evT +
                                BoltPattern.evB);
            }
            else
            {
                retStatus |= weldStrengthCheck.CheckWeldFormula7(Math.Abs(m_dfM2[nTorsorsIndex]),
                                Math.Abs(m_dfN2[nTorsorsIndex]),
                                Math.Abs(m_dfV2[nTorsorsIndex]), //shearforce
                                dLegLenghtMainBeam - fillerData.dWeldSizeMain,
                                BoltPattern.VertLength + BoltPattern.evT +
                                BoltPattern.evB);
            }

            // The main weld size is recorded once per run, on the first case of side 1, because
            // one size serves both sides.
            if (nTorsorsIndex == 0 && nSecBeamIndex == 1)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(6),
                    Thickness = fillerData.dWeldSizeMain
                });

            return retStatus;
        }

        private eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData,
                                                  RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nSecBeamIndex)
        {
            // Checks the weld of one side's angle leg to its secondary beam. The length is the
            // pattern's total vertical length plus two secondary legs with no weld-size deduction,
            // e.g. 220 + 2 × 100 = 420. The eccentricity adds the main clearance, this side's weld
            // size and getEccentricityOffset of the main beam.
            eJointStatus retStatus = eJointStatus.kJointStatusOK;

            // compute eccentricity
            ProfTypeClass profType = new ProfTypeClass();
            profType.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1],
                 fillerData.sAngleSizeSide[nSecBeamIndex - 1]);

            getAngleData(fillerData, nSecBeamIndex, out var dLegLenghtMainBeam, out var dLegLenghtSec);
            double dWeldLengthLenghtSec = BoltPattern.TotalVerticalLength + 2.0 * dLegLenghtSec;
            // moment of inertia
            getWeldMommentOfInertia(dLegLenghtSec, BoltPattern.TotalVerticalLength,
                fillerData.dWeldSizeSec[nSecBeamIndex - 1],
                out var dIx, out var dIy, out var dCx, out var dCy);

            var eccentricityOffset =
                getEccentricityOffset(fillerData, 0, false, nSecBeamIndex);

            var weldInfo = new WeldInfo(1, fillerData.dWeldSizeSec[nSecBeamIndex - 1],
                dWeldLengthLenghtSec, dWeldLengthLenghtSec, dWeldLengthLenghtSec,
                new[] { m_ProfilesData[0].Material, (1 == nSecBeamIndex)
                    ? m_AngleFromLeftSideMaterial
                    : m_AngleFromRightSideMaterial })
            {
                EccentricityOffset = fillerData.dMainClearanceSide[nSecBeamIndex - 1] + fillerData.dWeldSizeSec[
                    nSecBeamIndex - 1] + eccentricityOffset,
                Ix = dIx,
                Iy = dIy,
                Cx = dCx,
                Cy = dCy
            };

            var weldStrengthCheck = new WeldStrengthCheckNew(EC3Joints.DoubleSideClipAngle,
                new UnitsManager(m_joint.Units),
                Report, m_DesignSystem, weldInfo)
            {
                NumberOfIdenticalConnObjs = (0 == fillerData.nAngle) ? 2 : 1
            };
            Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            double[] arrThicknessOfTheElementsI =
            {
                m_ProfilesData[nSecBeamIndex].tw,
                profType.getGeometricalData(eProfCommonData.pcdProfileWebThickness)
            };

            // The conditions take the leg length on the main beam, while formula 8 below uses the
            // secondary leg less one weld size and the total vertical length.
            retStatus |=
                weldStrengthCheck.CheckConditions2(Math.Min(arrThicknessOfTheElementsI[0], arrThicknessOfTheElementsI[1]),
                    dLegLenghtMainBeam);

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            if (1 == nSecBeamIndex)
            {
                retStatus |= weldStrengthCheck.CheckWeldFormula8(Math.Abs(m_dfM1[nTorsorsIndex]),
                                Math.Abs(m_dfN1[nTorsorsIndex]),
                                Math.Abs(m_dfV1[nTorsorsIndex]), //shearforce
                                dLegLenghtSec - fillerData.dWeldSizeSec[nSecBeamIndex - 1],
                                BoltPattern.TotalVerticalLength);
            }
            else
            {
                retStatus |= weldStrengthCheck.CheckWeldFormula8(Math.Abs(m_dfM2[nTorsorsIndex]),
                                Math.Abs(m_dfN2[nTorsorsIndex]),
                                Math.Abs(m_dfV2[nTorsorsIndex]), //shearforce
                                dLegLenghtSec - fillerData.dWeldSizeSec[nSecBeamIndex - 1],
                                BoltPattern.TotalVerticalLength);
            }

            // Each side records its secondary weld size once, on the first case, with the side
            // number formatted into the name through GenericString.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = GenericString.Format(AstorJointsCalculation.Instance.getWeldName(12), nSecBeamIndex),
                    Thickness = fillerData.dWeldSizeSec[nSecBeamIndex - 1]
                });

            return retStatus;
        }

        /// <summary>
        /// Section properties of a C-shaped weld outline: two horizontal strips of length
        /// dfLegLengthOnMain and thickness t at top and bottom, joined by a vertical strip of
        /// thickness t at x = -leg, total height angle length + 2t, open toward +x. The eight
        /// vertices are appended in order, with true passed on the last one.
        /// </summary>
        public void getWeldMommentOfInertia(double dfLegLengthOnMain,
                                  double dfAngleLength,
                                  double dWeldThickness,
                                  out double dIx, //about centroid axis parallel to web
                                  out double dIy, //about centroid axis perpendicular to web
                                  out double dCx,
                                  out double dcy)
        {
            var mainContour = new AugPolygon3dClass();
            var point0 = new Point3dClass();
            var point1 = new Point3dClass();
            var point2 = new Point3dClass();
            var point3 = new Point3dClass();
            var point4 = new Point3dClass();
            var point5 = new Point3dClass();
            var point6 = new Point3dClass();
            var point7 = new Point3dClass();
            point0.Create(0.0, 0.0, 0.0);
            point1.Create(-dfLegLengthOnMain, 0.0, 0.0);
            point2.Create(-dfLegLengthOnMain, -dfAngleLength - 2.0 * dWeldThickness, 0.0);
            point3.Create(0.0, -dfAngleLength - 2.0 * dWeldThickness, 0.0);
            point4.Create(0.0, -dfAngleLength - dWeldThickness, 0.0);
            point5.Create(-dfLegLengthOnMain + dWeldThickness, -dfAngleLength - dWeldThickness, 0.0);
            point6.Create(-dfLegLengthOnMain + dWeldThickness, -dWeldThickness, 0.0);
            point7.Create(0.0, -dWeldThickness, 0.0);

            vertexInfo VertexInfo = new vertexInfoClass();
            mainContour.AppendNewVertex(point0, VertexInfo, false);
            mainContour.AppendNewVertex(point1, VertexInfo, false);
            mainContour.AppendNewVertex(point2, VertexInfo, false);
            mainContour.AppendNewVertex(point3, VertexInfo, false);
            mainContour.AppendNewVertex(point4, VertexInfo, false);
            mainContour.AppendNewVertex(point5, VertexInfo, false);
            mainContour.AppendNewVertex(point6, VertexInfo, false);
            mainContour.AppendNewVertex(point7, VertexInfo, true);

            // Ix and Iy come straight from the polygon; the centroid is kept for dCx.
            mainContour.GetMomentsOfInertia(out dIx, out dIy, out _, out var pCentroid);
            IPoint3d pMiddle;
            // pMiddle is the point at 0.5 between point0 and point3, the middle of the open side,
            // which shares the mid-height line with the centroid.
            Utils.getRelaPoint((IPoint3d)point0, (IPoint3d)point3, 0.5, out pMiddle);

            // dCx is thus the horizontal distance from the open side to the centroid. For leg 90,
            // length 220 and t 6: strips 2 × 540 at x = -45 and web 1320 at x = -87 give -68.1, so
            // dCx = 68.1.
            dCx = pMiddle.DistanceTo((IPoint3d)pCentroid);
            // dcy is half the total height less one weld thickness, which equals half the angle
            // length: (220 + 12) / 2 - 6 = 110.
            dcy = pMiddle.DistanceTo((IPoint3d)point0) - dWeldThickness;
        }

        private double getEccentricityOffset(JointFillerData fillerData, int nBeamIndex, bool bMainBeam,
            int nSecBeamIndex)
        {
            double eccentricityOffset = 0.0;

            var beam = (IBeam)m_joint.InputObjects[nBeamIndex];
            if (m_ProfilesData[nBeamIndex].SectionShape.Equals("C") || // UPN or UPE
                m_ProfilesData[nBeamIndex].SectionShape.Equals("U")) // UPE
            {
                // For C and U sections the contour at the mid coordinate system gives the
                // centroid, and the distance from a plane through the contour's minimum extent,
                // normal to the section Y axis, to that centroid is measured.
                var csMid = beam.PhysicalCSMid;
                var polMid = Utils.getBeamContourAtPoint(beam, csMid.Origin);
                var polygonArea = polMid.Area;
                var centroid = polMid.GetGravityCenter(ref polygonArea);

                IPlane PlaneWeb1 = (IPlane)new planeClass();
                IPlane PlaneWeb2 = (IPlane)new planeClass();
                PlaneWeb1.CreateFromPointAndNormal(polMid.Extents.MinPoint, csMid.YAxis);
                PlaneWeb2.CreateFromPointAndNormal(polMid.Extents.MaxPoint, csMid.YAxis);

                ICS3d csBeam = (ICS3d)new CS3dClass();
                var matrixMain = beam.getMatSysAsXY2Sys();
                if (bMainBeam)
                {
                    ((IBeam)m_joint.InputObjects[0]).getCutOuterCS(true, m_joint.InputObjects[1] as IBeam,
                        -1, out var outCS2m, out var _);
                    csMid.Matrix3d.TransformBy(matrixMain);
                    csMid.TransformBy(csBeam.Matrix3d);
                    outCS2m.Matrix3d.TransformBy(matrixMain);
                    outCS2m.TransformBy(csBeam.Matrix3d);

                    // Main-beam case: the form with the sign flipped and the web thickness added
                    // is used when nAngle is 2, or when the cut system's Z axis runs with the
                    // section Y axis and nAngle is 1; otherwise the plain distance.
                    if (outCS2m.ZAxis.IsCodirectionalWith(csMid.YAxis) && fillerData.nAngle == 1 || fillerData.nAngle == 2)
                        eccentricityOffset = (-PlaneWeb1.get_DistanceTo(centroid)) + m_ProfilesData[nBeamIndex].tw;
                    else
                        eccentricityOffset = (PlaneWeb1.get_DistanceTo(centroid));
                }
                else
                {
                    ((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, m_joint.InputObjects[0] as IBeam,
                        -1, out var outCS2s, out var _);
                    csMid.Matrix3d.TransformBy(matrixMain);
                    csMid.TransformBy(csBeam.Matrix3d);
                    outCS2s.Matrix3d.TransformBy(matrixMain);
                    outCS2s.TransformBy(csBeam.Matrix3d);

                    // Secondary case: the flipped form applies when the axes are codirectional on
                    // side 1; otherwise the plain distance.
                    if (outCS2s.ZAxis.IsCodirectionalWith(csMid.YAxis) && nSecBeamIndex == 1)
                        eccentricityOffset = (-PlaneWeb1.get_DistanceTo(centroid)) + m_ProfilesData[nBeamIndex].tw;
                    else
                        eccentricityOffset = (PlaneWeb1.get_DistanceTo(centroid));
                }
            }
            else if (m_ProfilesData[nBeamIndex].SectionShape.Equals("I")) // IPE
            {
                eccentricityOffset = m_ProfilesData[nBeamIndex].tw / 2.0;
            }

            return eccentricityOffset;
        }

        /// <summary>
        /// Main-beam bolt count per side from nv × nh. With both angles (nAngle 0), stagger angles
        /// 3 and 4 double each side's own count and any other setting adds the other side's count:
        /// patterns of 3 and 2 bolts give 5 and 5, or 6 and 4 with angle 3. Otherwise each side
        /// keeps its own count.
        /// </summary>
        private void getNumberOfBolts(JointFillerData fillerData,
                                      RectangularBoltPattern BoltPatternOnMainBeamLeftSide,
                                      RectangularBoltPattern BoltPatternOnMainBeamRightSide,
                                      out int[] numberOfBolts)
        {
            numberOfBolts = new int[2];
            numberOfBolts[0] = BoltPatternOnMainBeamLeftSide.nv * BoltPatternOnMainBeamLeftSide.nh;
            numberOfBolts[1] = BoltPatternOnMainBeamRightSide.nv * BoltPatternOnMainBeamRightSide.nh;

            if (0 == fillerData.nAngle)
            {
                if (fillerData.nStaggerAngle == 3 || fillerData.nStaggerAngle == 4)
                {
                    numberOfBolts[0] *= 2;
                }
                else
                {
                    numberOfBolts[0] +=
                        BoltPatternOnMainBeamRightSide.nv * BoltPatternOnMainBeamRightSide.nh;
                }

                if (fillerData.nStaggerAngle == 3 || fillerData.nStaggerAngle == 4)
                {
                    numberOfBolts[1] *= 2;
                }
                else
                {
                    numberOfBolts[1] +=
                        BoltPatternOnMainBeamLeftSide.nv * BoltPatternOnMainBeamLeftSide.nh;
                }
            }
        }

        /// <summary>
        /// Compares the bolt group position with the secondary beam's reference point. The bolt
        /// side is measured from the row start offset; the beam side is the distance from the
        /// beam's start point to its start CS origin moved half the height (main rotated) or half
        /// the width along the direction from Utils.getAngleDirections. A difference that
        /// Utils.Equals does not accept marks the connection eccentric.
        /// </summary>
        private void GetEccentricityOnSecondary(JointFillerData fillerData,
                                                RectangularBoltPattern BoltPattern,
                                                int nSecBeamIndex,
                                                out double dEccentricity,
                                                out bool bIsEccentric,
                                                out bool bAxialLoadIsAbove)
        {
            // get the distance from center of second beam to lower bolt row
            double dDistanceToSecBeam =
                getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false, nSecBeamIndex);
            // Bolt group centre: start offset plus top edge plus half the row length, e.g. 40 + 40
            // + 0.5 × 140 = 150.
            dDistanceToSecBeam += (BoltPattern.VertLength) * 0.5 + BoltPattern.evT;

            // direction of the reference point
            Utils.getAngleDirections(m_joint.InputObjects[0] as IBeam,
                                     m_joint.InputObjects[nSecBeamIndex] as IBeam,
                                     out var beamMain, out _, out _);

            // check if main beam is rotated 90 deg
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam,
                                    m_joint.InputObjects[nSecBeamIndex] as IBeam,
                                    out var bMainBeamIsRotated);

            // offset from center of secondary beam to reference point
            double dOffsetToBeamAxes = 0.0;
            if (bMainBeamIsRotated)
            {
                dOffsetToBeamAxes = m_ProfilesData[nSecBeamIndex].H;
            }
            else
            {
                dOffsetToBeamAxes = m_ProfilesData[nSecBeamIndex].W;
            }

            // get the reference point of the second beam
            Utils.movePoint(((IBeam)m_joint.InputObjects[nSecBeamIndex]).PhysicalCSStart.Origin, beamMain,
                dOffsetToBeamAxes * 0.5, out var ptCenter);

            // calc eccentricity
            double dActualEccentricity = ptCenter.DistanceTo(((IBeam)m_joint.InputObjects[nSecBeamIndex]).StartPoint);
            if (!Utils.Equals(dDistanceToSecBeam, dActualEccentricity))
            {
                bIsEccentric = true;
            }
            else
            {
                bIsEccentric = false;
            }

            // The eccentricity is the absolute difference and the axial load is above when the
            // bolt distance is the larger: 150 against 120 gives 30 with bAxialLoadIsAbove true.
            dEccentricity = Math.Abs(dDistanceToSecBeam - dActualEccentricity);
            if (dDistanceToSecBeam > dActualEccentricity)
            {
                bAxialLoadIsAbove = true;
            }
            else
            {
                bAxialLoadIsAbove = false;
            }
        }

        /// <summary>
        /// Free web distances above and below one side's secondary bolt group, after copes. The
        /// start offset is taken from pattern 1 when nStaggerAngle is 3 and from pattern 0
        /// otherwise. The bottom distance is section height minus start offset minus pattern
        /// length, e.g. 300 - 40 - 220 = 40, and a top cope of 25 leaves 40 - 25 = 15 at the top.
        /// </summary>
        private void GetBeamOffsets(JointFillerData fillerData, int nSecBeamIndex,
                                    RectangularBoltPattern[] BoltPattern,
                                    out double dTopOffset, out double dBottomOffset)
        {
            double dHeigthSecSectionCenter =
                Utils.getSecBeamHeightAtShortening(m_joint.InputObjects[0] as IBeam,
                    m_joint.InputObjects[nSecBeamIndex] as IBeam);

            // distance between beam and bolt group
            double dBackOff = 0.0;
            if (3 == fillerData.nStaggerAngle)
                dBackOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern[1], false, nSecBeamIndex);
            else
                dBackOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern[0], false, nSecBeamIndex);

            //offset to center
            double nCopeRefSetting =
                Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0] as IBeam,
                    m_joint.InputObjects[1 + fillerData.nStaggerReferenceAt] as IBeam);

            //offset to center oposite beam
            double nCopeRefSettingO =
                Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0] as IBeam,
                    m_joint.InputObjects[(0 == fillerData.nStaggerReferenceAt) ? 2 : 1] as IBeam);

            // subtract the distance from top and bottom if user wants to work in same level
            if (((0 == fillerData.nStaggerReferenceAt) && (2 == nSecBeamIndex)) ||
                ((1 == fillerData.nStaggerReferenceAt) && (1 == nSecBeamIndex)))
            {
                // Only the side that is not the stagger reference is shifted (reference 0 shifts
                // side 2, reference 1 shifts side 1), by the difference between the
                // getOffsetDistBtwSecBeamTopAndMainBeamTop values of the other beam and the
                // reference beam, so both sides measure from one level.
                dBackOff -= nCopeRefSettingO - nCopeRefSetting;
            }

            // get the distance from bottom of the beam to bolts rows
            double dBottomDist = dHeigthSecSectionCenter - dBackOff - BoltPattern[nSecBeamIndex - 1].TotalVerticalLength;

            // add the cope depth
            dTopOffset = dBackOff - fillerData.dTopCopeDepthSec[nSecBeamIndex - 1];
            dBottomOffset = dBottomDist - fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1];
        }

        /// <summary>
        /// Bolt list for the report: one main-beam entry when nWeldAtMain is 0 and one entry per
        /// side whose secondary connection is bolted. Entries share the diameter, standard, grade
        /// and assembly from fillerData and take the tensile stress area from
        /// Utils.getBoltTensileStressArea; the default hole tolerance is stored in HoleDiameter as
        /// read.
        /// </summary>
        private List<BoltInfo> GetBoltProperties(JointFillerData fillerData,
                                         int noBoltsOnMain,
                                         int[] noBoltsOnSec)
        {
            var retBolts = new List<BoltInfo>();

            double dHoleTol = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            if (fillerData.nWeldAtMain == 0)
            {
                var bolt = new BoltInfo();
                bolt.Name = AstorJointsCalculation.Instance.getBoltName(9);
                bolt.BoltType = fillerData.sBoltsStandard;
                bolt.Diameter = fillerData.dBoltsDiameter;
                bolt.Number = noBoltsOnMain;
                bolt.Grade = fillerData.sBoltsMaterial;
                bolt.Assembly = fillerData.sBoltsAssembly;
                bolt.HoleDiameter = dHoleTol;
                Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out var area);
                bolt.Area = area;

                // Entries with a count of 0 are left out of the list.
                if (bolt.Number != 0)
                    retBolts.Add(bolt);
            }

            for (int i = 0; i < 2; i++)
            {
                if (fillerData.nWeldAtSec[i] == 0)
                {
                    var bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(10 + i);
                    bolt.BoltType = fillerData.sBoltsStandard;
                    bolt.Diameter = fillerData.dBoltsDiameter;
                    bolt.Number = noBoltsOnSec[i];
                    bolt.Grade = fillerData.sBoltsMaterial;
                    bolt.Assembly = fillerData.sBoltsAssembly;
                    bolt.HoleDiameter = dHoleTol;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out var area);
                    bolt.Area = area;

                    if (bolt.Number != 0)
                        retBolts.Add(bolt);
                }
            }

            return retBolts;
        }

        /// <summary>
        /// Hands the host the names of the joint parameters this module uses, as a string array; a
        /// key read in readFillerData appears here only if it is listed by hand.
        /// </summary>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] sTorsParams =
            {
                @"TopCopeSec1",
                @"TopCopeSetting4LengthSec1",
                @"TopCopeSetting4DepthSec1",
                @"TopCopeLengthSec1",
                @"TopCopeDepthSec1",
                @"TopCopeSec2",
                @"TopCopeSetting4LengthSec2",
                @"TopCopeSetting4DepthSec2",
                @"TopCopeLengthSec2",
                @"TopCopeDepthSec2",
                @"BottomCopeSec1",
                @"BottomCopeSetting4LengthSec1",
                @"BottomCopeSetting4DepthSec1",
                @"BottomCopeLengthSec1",
                @"BottomCopeDepthSec1",
                @"BottomCopeSec2",
                @"BottomCopeSetting4LengthSec2",
                @"BottomCopeSetting4DepthSec2",
                @"BottomCopeLengthSec2",
                @"BottomCopeDepthSec2",
                @"AngleTypeSide1",
                @"CutBackSide1",
                @"LongLegSideSide1",
                @"AnglesSide1",
                @"Angle",
                @"MainClearanceSide1",
                @"SecClearanceSide1",
                @"AngleTypeSide2",
                @"CutBackSide2",
                @"LongLegSideSide2",
                @"MainClearanceSide2",
                @"SecClearanceSide2",
                @"WeldAtMain",
                @"WeldSizeMain",
                @"WeldAtSec1",
                @"WeldAtSec2",
                @"WeldSizeSec1",
                @"WeldSizeSec2",
                @"BoltsDiameter",
                @"AlignToSlopeSec1",
                @"AlignToSlopeSec2",
                @"HorizSetOutMain",
                @"NoBoltsMainHoriz",
                @"MainHorizBackMark",
                @"MainHorizSpacing",
                @"HorizSetOutSec1",
                @"HorizNoBoltsSec1",
                @"HorizBackMarkSec1",
                @"HorizSpacingSec1",
                @"HorizSame",
                @"HorizSetOutSec2",
                @"HorizNoBoltsSec2",
                @"HorizBackMarkSec2",
                @"HorizSpacingSec2",
                @"StaggerReferenceAt",
                @"StaggerSetOut",
                @"StaggerSetOutDist",
                @"StaggerAngle",
                @"StaggerReduceBoltsBy",
                @"StaggerShortening",
                @"StaggerStartDist",
                @"StaggerDifferentDist",
                @"StaggerEndDist",
                @"StaggerSec1",
                @"StaggerSec2",
                @"NoBoltsGroup1",
                @"EdgeDistGroup1",
                @"SpacingGroup1",
                @"NoBoltsGroup2",
                @"DistanceGroup2",
                @"SpacingGroup2",
                @"NoBoltsGroup3",
                @"DistanceGroup3",
                @"SpacingGroup3",
                @"BoltsEndDist",
                @"SlottedPartsMain",
                @"SlotDirectionMain",
                @"SlotOffsetMain",
                @"SlotLengthMain",
                @"SlottedPartsCleat1",
                @"SlotDirectionCleat1",
                @"SlotOffsetCleat1",
                @"SlotLengthCleat1",
                @"SlottedPartsCleat2",
                @"SlotDirectionCleat2",
                @"SlotOffsetCleat2",
                @"SlotLengthCleat2",
                @"SlottedPartsSec1",
                @"SlotDirectionSec1",
                @"SlotOffsetSec1",
                @"SlotLengthSec1",
                @"SlottedPartsSec2",
                @"SlotDirectionSec2",
                @"SlotOffsetSec2",
                @"SlotLengthSec2",
            };
            pUsedParams = sTorsParams;
        }

        /// <summary>
        /// Value type holding the joint settings read by readFillerData. Copying or passing it by
        /// value copies the scalar fields, but the array fields still refer to the same arrays, so
        /// a callee's writes into array elements reach the caller while scalar changes do not.
        /// Two-element arrays are indexed by side: 0 for InputObjects[1], 1 for InputObjects[2].
        /// </summary>
        private struct JointFillerData
        {
            public string[] sAngleTypeSide;
            public string[] sAngleSizeSide;
            public int[] nLongLegSideSide;
            public double[] dCutBackSide;
            public int nAnglesSide; // 0 angles are even
            public int nAngle; // 0 = both angles
            public double[] dMainClearanceSide;
            public double[] dSecClearanceSide;

            /// <summary>
            /// Cope flags, length and depth setting choices and sizes per side; computeCopeData and
            /// checkCopedBeamStrength overwrite the sizes in place.
            /// </summary>
            public int[] nTopCopeSec;
            public int[] nTopCopeSetting4LengthSec;
            public int[] nTopCopeSetting4DepthSec;
            public double[] dTopCopeLengthSec;
            public double[] dTopCopeDepthSec;
            public int[] nBottomCopeSec;
            public int[] nBottomCopeSetting4LengthSec;
            public int[] nBottomCopeSetting4DepthSec;
            public double[] dBottomCopeLengthSec;
            public double[] dBottomCopeDepthSec;

            /// <summary>
            /// nWeldAtMain 0 means bolts on the main beam for both sides; nWeldAtSec does the same
            /// per side.
            /// </summary>
            public int nWeldAtMain;
            public double dWeldSizeMain;
            public int[] nWeldAtSec;
            public double[] dWeldSizeSec;

            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsAssembly;

            /// <summary>
            /// AlignToSlopeSec 0 makes the secondary bolt check use projected forces.
            /// </summary>
            public int[] nAlignToSlopeSec;

            public int nHorizSetOutMain;
            public int nNoBoltsMainHoriz;
            public double dMainHorizBackMark;
            public double dMainHorizSpacing;

            public int[] nHorizSetOutSec;
            public int[] nHorizNoBoltsSec;
            public double[] dHorizBackMarkSec;
            public double[] dHorizSpacingSec;
            public int nHorizSame; // 1 yes 0 no

            /// <summary>
            /// Picks the reference secondary beam: 0 for beam 1, 1 for beam 2.
            /// </summary>
            public int nStaggerReferenceAt;
            public int nStaggerSetOut; // 0 = Along Secondary Beam
            public double dStaggerSetOutDist;
            /// <summary>
            /// Values 1 to 6 are used: 1 and 3 shorten side 1 rows and 2 and 4 side 2 rows, with 3
            /// and 4 dropping nStaggerReduceBoltsBy rows; 5 and 6 are the along-axis cases. Angles
            /// 3 and 4 also double the main counts when both angles are used.
            /// </summary>
            public int nStaggerAngle;
            public int nStaggerReduceBoltsBy;
            public int nStaggerShortening; // 0 = DISTANCE START AND END; 1 = START STAGGER AND DISTANCE END; 2 = START DISTANCE AND END STAGGER
            public double dStaggerStartDist;
            public int nStaggerDifferentDist;
            public double dStaggerEndDist;
            /// <summary>
            /// Per-side secondary stagger: 1 and 2 add half the group 1 spacing at the start or
            /// end, 3 adds and 4 removes one bolt per group with matching gap and edge changes.
            /// </summary>
            public int[] nStaggerAtSecondary;

            /// <summary>
            /// Group 1 starts at dEdgeDistGroup1; groups 2 and 3 start at their distance from the
            /// previous group and take part only with a count above 0.
            /// </summary>
            public int nNoBoltsGroup1;
            public double dEdgeDistGroup1;
            public double dSpacingGroup1;
            public int nNoBoltsGroup2;
            public double dDistanceGroup2;
            public double dSpacingGroup2;
            public int nNoBoltsGroup3;
            public double dDistanceGroup3;
            public double dSpacingGroup3;
            public double dBoltsEndDist;

            public int nSlottedPartsMain;
            public int nSlotDirectionMain;
            public double dSlotOffsetMain;
            public double dSlotLengthMain;

            public int[] nSlottedPartsCleat;
            public int[] nSlotDirectionCleat;
            public double[] dSlotOffsetCleat;
            public double[] dSlotLengthCleat;

            public int[] nSlottedPartsSec;
            public int[] nSlotDirectionSec;
            public double[] dSlotOffsetSec;
            public double[] dSlotLengthSec;

            /// <summary>
            /// Tolerance added to the bolt diameter for every round hole and slot width in both
            /// patterns, on main and secondary beams alike.
            /// </summary>
            public double dMainHoleTolerance;
        }
    }
}
