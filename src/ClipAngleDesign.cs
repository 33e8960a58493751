/*
 * Checks the strength of a clip angle joint between a supporting main beam and a supported
 * secondary beam, as a COM-visible design module of the host joint framework. CheckJoint drives
 * the whole run: setDefaultValues loads settings, per-case forces, profile data and angle data
 * into fields, and readFillerData copies the joint's bolt, slot, cope and weld parameters into a
 * JointFillerData value. computeCopeData and computeAngleLength then derive the cope and angle
 * geometry, and the two bolt-pattern builders describe the holes on each leg. For every load case
 * the bolt or weld, angle, beam and coped-beam checks run and their statuses are combined, and
 * text plus RTF or HTML reports are written at the end. The check helpers read those shared
 * fields, so they depend on that call order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Runtime.InteropServices;

using AstSTEELAUTOMATIONLib;
using DSCPROFILESACCESSCOMLib;
using EC3JointDesign.Properties;

using Autodesk.AdvanceSteel.DotNetRoots.AstEx;
using Autodesk.AdvanceSteel.DotNetRoots.Exceptions;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using JointDesignUtils;
using AstDocReport;
using System.Runtime;
using Autodesk.AdvanceSteel.DotNetRoots.CommonLayer;

namespace EC3JointDesign
{
    /// <summary>
    /// COM-visible module class the host drives through the INodeStressAppModule members;
    /// CheckJoint fills the cached joint data that every private check helper reads.
    /// </summary>
    [Guid("D0112DD5-1D92-43BF-B0E3-24862408258A")]
    [ComVisible(true)]
    public class ClipAngleDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Value type holding the joint parameters that readFillerData reads; because it is a
        /// struct, a method that takes it without ref works on its own copy, and its changes never
        /// reach the caller.
        /// </summary>
        struct JointFillerData
        {
            //Bolts data - cleat part
            public double dHoleTolerance;
            public double dBoltDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsAssembly;

            //Bolts data - cleat vertical
            public double dCutBack;
            public double dHorizEdgeDistStart;
            /// <summary>
            /// Bolt columns on the main-beam leg; the secondary leg uses nHorizNoBoltsSec with its
            /// own back mark and spacing.
            /// </summary>
            public int nHorizNoBolts;
            public double dHorizIntermedDist;
            
            public double dHorizEdgeDistStartSec;
            public int nHorizNoBoltsSec;
            public double dHorizIntermedDistSec;

            public double dGr1VertStartDist;
            public double dGr2VertStartDist;
            /// <summary>
            /// Bolt rows in the first vertical group; together with nGr2NoLines it sets the row
            /// count of both bolt patterns and the computed angle length.
            /// </summary>
            public int nGr1NoLines;
            /// <summary>
            /// Compared against eBoltsStaggerType values: a staggered top or bottom row lengthens
            /// the angle by half a group spacing, and the no-stagger values drop one row from a
            /// bolt pattern.
            /// </summary>
            public int nBoltStagger;
            public double dGr1VertIntermedDist;
            public int nGr2NoLines;
            public double dGr2VertIntermedDist;
            public double dVertEdgeDistEnd;
            public double dHorizEdgeDistEnd;

            /// <summary>
            /// Compared against eSetBoltOut values in getBoltRowsStartDistOffsetToBeam; a value
            /// matching none of them leaves the first-row offset at its starting zero.
            /// </summary>
            public int nVertLayout;
            public double dVertSetOutDist;
            /// <summary>
            /// Zero makes checkBoltsOnSecondary use the forces projected at the main beam; any
            /// other value uses the beam-axis forces.
            /// </summary>
            public int nBoltsAlignment;

            /// <summary>
            /// Slot code for the main side: 1 slots hole index 1, 2 slots index 0, 3 slots both;
            /// any other value keeps round holes on both plies.
            /// </summary>
            public int nSlottedPart;
            /// <summary>
            /// Zero gives a horizontal slot (slot length and offset on the horizontal hole size);
            /// any other value makes the slot vertical.
            /// </summary>
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;

            public int nSecSlottedPart;
            public int nSecSlotDirection;
            public double dSecSlotOffset;
            public double dSecSlotLength;

            /// <summary>
            /// Cope codes: computeCopeData keeps cope dimensions only for 0 and 1 and zeroes them
            /// for higher codes.
            /// </summary>
            public int nTopCope;
            public int nBottomCope;
            public int nTopCopeSetting4Length;
            public int nTopCopeSetting4Depth;
            public int nBottomCopeSetting4Length;
            public int nBottomCopeSetting4Depth;

            /// <summary>
            /// Read by CheckJoint and GetBoltProperties: 0 bolts both legs, 1 welds the main leg, 2
            /// welds the secondary leg, 3 welds both.
            /// </summary>
            public int nWeldedAt;

            /// <summary>
            /// Zero means two angles, so the checks count two identical connecting parts and
            /// GetBoltProperties doubles the main-leg bolt count; any other value means one angle.
            /// </summary>
            public int nNoAngles;
            public double dWeldThicknessMain;
            public double dWeldThicknessSec;
        } 

        public ClipAngleDesign()
	    {
            // Starts with no design system and one-element force and name arrays, which
            // setDefaultValues replaces with arrays sized to the real load cases.
            m_DesignSystem = DesignSystem.NoDesignSystem;
            m_nRecalculateSimpleMaxTorsor = 0;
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

            // Initial report and standard settings; setDefaultValues overwrites each of them from
            // the module data before any check.
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
            m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;

            // Receives one entry per welded leg during a check; CheckJoint clears it on entry so
            // repeated checks do not pile up entries.
            m_WeldsThickness = new List<WeldInfo>();
	    }
        ~ClipAngleDesign()
        {
        }

        #region INodeStressAppModule Members

        /// <summary>
        /// Host-supplied joint; almost every method dereferences it, so it has to be set before a
        /// check or a page request.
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
        /// The setter ignores its value, so the getter keeps returning the same text.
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
            return eJointStatus.kJointStatusNONE;
        }

        /// <summary>
        /// Does nothing until a joint is attached; otherwise the joint's design data setup is
        /// delegated to Utils.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (null == m_joint)
                return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the pages created by GetUserPages and GetUserSettingsPages and clears the
        /// references, so calling it twice, or before the pages exist, does nothing.
        /// </summary>
        public void FreeUserPages()
        {
            if (null != m_pTorsorsPage)
            {
                m_pTorsorsPage.Dispose();
                m_pTorsorsPage = null;
            }
            if (null != m_SettingsPage)
            {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }
        }

        /// <summary>
        /// Same disposal for the page created by GetUserTorsorsPage.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (null != m_SimpleTorsorsPage)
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

        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// Import and export are reported as unavailable in GetProcessingModes, so both names stay
        /// empty.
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
        /// The quick report is always the .txt file; the detailed name follows the stored
        /// ReportFormat (0 gives .rtf, anything else .html), and m_DetailedReportFormat is updated
        /// to match so later report generation uses the same format.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            else
            {
                // Reads the stored ReportFormat value, passing the application default as the
                // fallback.
                int addinReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

                if (addinReportFormat == 0)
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
        }

        /// <summary>
        /// Only checking and the use of load cases are offered; presizing, import and export report
        /// false.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable,
                                out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Creates the forces dialog and passes its window handle to a new rule page, so the
        /// WinForms control is shown inside the host's property sheet; the dialog stays referenced
        /// until FreeUserPages.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();

            page.title = 88136;
            page.hWnd = m_pTorsorsPage.Handle.ToInt64();

            pagesRet.Add(page);
            // add the dialog into the array
        }

        /// <summary>
        /// Creates the settings dialog the same way and embeds it by window handle in a new
        /// settings rule page.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();

            page.title = 88140;
            page.hWnd = m_SettingsPage.Handle.ToInt64();

            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// Embeds a new simple forces dialog in the caller's page by window handle;
        /// FreeUserTorsorsPage disposes it.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // create a new instance of the user-defined dialog
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt64();
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

        public eJointStatus CheckJoint()
        {
            // Cleared first because the weld checks append to it during each run, for the first
            // load case only.
            m_WeldsThickness.Clear();
            eJointStatus jntStatus = eJointStatus.kJointStatusNONE;

            // Anything other than exactly two input objects ends the check with NONE and writes no
            // report.
            if (m_joint.InputObjects.Count != 2)
                return jntStatus;
            // Starts from OK; every check result is OR-ed in, so a flag set by any check stays set
            // in the final status.
            jntStatus = eJointStatus.kJointStatusOK;

            //-------------------Initializarea raportului--------------------------------
            JointDesignReport Rep = new JointDesignReport(new UnitsManager(m_joint.Units));
            Rep.Name = Prompts.Instance["ClipAngle_ReportTitle"];

            //The user default values for the joint come from application settings
            bool bShowLoadCaseName;
            // Has to run before everything below, since it loads the design system, forces,
            // projected forces, profile data and angle data that later steps read; its returned
            // flag is not used here.
            setDefaultValues(true, out bShowLoadCaseName);
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Rep.SubTitle = Prompts.Instance["Standard"];
            Rep.AddDescription(Prompts.Instance["ClipAngle_ReportTitle"] + " " + Prompts.Instance["Description"]);

            UtilsBase.addConnectedElements(Rep, m_joint, m_UnitFormattableString,
                                           new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            UtilsBase.addForcesAtEdges();
            UtilsBase.addLoadingCases(Rep, m_UnitFormattableString, new double[m_dfN.Length], m_dfN, m_dfV, m_sCaseName);
            // If the input forces fail their check, the run stops with NONE before any report file
            // is written.
            if (!UtilsBase.checkInputForces(Rep, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.kJointStatusNONE;
            UtilsBase.addJointDescription(Rep, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(Rep, m_joint, this, m_DetailedReportFormat, "EC3ClipAngle_NSAModule");

            //Read creator rule parameters
            JointFillerData fillerData = new JointFillerData();
            // Depends on m_ProfilesData and m_dfLegLengthOnMain from setDefaultValues, so it
            // cannot move above that call.
            readFillerData(ref fillerData);

            //Compute the cope dimensions if needed
            computeCopeData(fillerData);

            //Compute the cleat length if needed
            computeAngleLength(fillerData);
            //-------------------------------------------------------------------------

            //Get bolt status if have holes
            RectangularBoltPattern BoltPattern1 = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPattern2 = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            // Both patterns are replaced through the out parameters, and either may come back null
            // when that leg is welded or has no bolts.
            getBoltPatternOnMainBeam(fillerData, out BoltPattern1);
            getBoltPatternOnSecBeam(fillerData, out BoltPattern2);

            //Check
            for (int nIndex = 0; nIndex < m_sCaseName.Length; nIndex++)
            {
                // One report section per load case; every check below reads that case's forces
                // through nIndex.
                Rep.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nIndex]));

                // WeldedAt 0 or 2 keeps the main leg bolted; 1, 3 or any other code checks a weld
                // there instead.
                if (fillerData.nWeldedAt == 0 || fillerData.nWeldedAt == 2) 
                    jntStatus |= checkBoltsOnMain(Rep, BoltPattern1, ref fillerData, nIndex);
                else
                    jntStatus |= checkWeldOnMain(Rep, fillerData, nIndex);

                // The main-side angle check runs for every case; with a null pattern it uses the
                // angle length as its shear length.
                jntStatus |= checkAngleOnMain(Rep, BoltPattern1, fillerData, nIndex);

                // WeldedAt 0 or 1 keeps the secondary leg bolted; any other code checks its weld.
                if (fillerData.nWeldedAt == 0 || fillerData.nWeldedAt == 1)
                    jntStatus |= checkBoltsOnSecondary(Rep, BoltPattern2, ref fillerData, nIndex);
                else
                    jntStatus |= checkWeldOnSecondary(Rep, fillerData, nIndex);

                jntStatus |= checkAngleOnSecondary(Rep, BoltPattern2, fillerData, nIndex);

                // Strength of the secondary beam at the connection, using the secondary bolt
                // pattern.
                jntStatus |= checkBeam(Rep, BoltPattern2, fillerData, nIndex);

                // The coped-beam check runs only when a top or bottom cope length is non-zero
                // after computeCopeData.
                if (!Utils.Equals(m_dfTopCopeLength, 0.0) || !Utils.Equals(m_dfBottomCopeLength, 0.0))
                    jntStatus |= checkCopedBeamStrength(Rep, fillerData, nIndex);
            }

            //Joint capacity
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, Rep);

            //Save weld thickness
            EC3Utils.addWeldsThickness(Rep, m_UnitFormattableString, m_WeldsThickness);
            //Save Bolt Properties
            EC3Utils.addBoltProperties(Rep, m_UnitFormattableString, GetBoltProperties(fillerData), false);

            //conclusions chapter
            UtilsBase.addConclusion(Rep, jntStatus);

            //Save report
            Rep.SetDisplayFormula(m_DisplayOptions);
            Rep.SetSupportMathMl(true);
            Rep.SetSupportGreekLetters(true);

            // The conclusion file is always written as .txt; the format setting only picks between
            // conclusion and short content.
            if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
                Rep.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Rep.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            // The detailed report goes to .rtf or .html according to m_DetailedReportFormat, the
            // same names GetLastReportFilename returns.
            if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
                Rep.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Rep.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return jntStatus;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointStatusNONE;
        }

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

        #endregion

        /// <summary>
        /// Shortcut to the formatter created in CheckJoint; it is null until the first check.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        //----------------------------------------------------------------------------------

        #region Check Bolts

        private eJointStatus checkBoltsOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the main-leg bolts for one load case: first in shear with the projected
            // forces and zero as the first argument, then, only under positive projected axial
            // force, for combined shear and tension, OR-ing both results.
            eJointStatus JntStatus;

            // Index 0 describes the angle ply and index 1 the main-beam ply, for both thickness
            // and ultimate strength.
            double[] AngleTickness = new double[2];
            double[] AngleMaterialFu = new double[2];

            AngleTickness[0] = m_dfAngleThickness;
            bool bMainBeamRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bMainBeamRotated, true);
            // A rotated main beam supplies tw as the connected ply thickness, otherwise tf.
            if (bMainBeamRotated)
                AngleTickness[1] = m_ProfilesData[0].tw;
            else
            	AngleTickness[1] = m_ProfilesData[0].tf;

            AngleMaterialFu[0] = m_AngleMaterial.Fu;
            AngleMaterialFu[1] = m_ProfilesData[0].Material.Fu;

            double dLeftOffset, dTopOffset, dBottomOffset;
            bool bColumnSituation;
            // Gives the vertical edge distances on the main beam, or a centred horizontal offset
            // with the column flag set when the main beam is not rotated.
            getEdgeDistancesOnMain( BoltPattern, fillerData, out dLeftOffset, out dTopOffset, out dBottomOffset, out bColumnSituation);

            //First test if there is no tensor axial F, V check bolts with axial F = 0
            BoltStrengthCheck BoltChecking = new BoltStrengthCheck(EC3Joints.ClipAngle,
                                                            new UnitsManager(m_joint.Units), Report,
                                                            m_DesignSystem, BoltPattern,
                                                            AngleTickness, AngleMaterialFu);
            BoltChecking.BoltVerticalTopOffset[1] = dTopOffset;
            BoltChecking.BoltVerticalBottomOffset[1] = dBottomOffset;
            // MaxValue lifts any horizontal edge limit for the beam ply.
            BoltChecking.BoltHorizontalLeftOffset[1] = double.MaxValue;
            BoltChecking.BoltHorizontalRightOffset[1] = double.MaxValue;
            
            BoltChecking.ThreadCondition = m_BoltThreadCondition;
            BoltChecking.BoltStandard = fillerData.sBoltsStandard;
            BoltChecking.BoltMaterial = fillerData.sBoltsMaterial;
            // Zero-angle code means two angles, so two identical connecting parts; the main-side
            // bolts are always checked in one shear plane.
            BoltChecking.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
            BoltChecking.NumberOfShearPlanes = 1;
            BoltChecking.SlottedHoles = fillerData.nSlottedPart;
            BoltChecking.SlottedDirection = fillerData.nSlotDirection;
            BoltChecking.BoltCheckingOnMain = true;
            BoltChecking.ColumnSituation = bColumnSituation;
            BoltChecking.BeamWebThickness = m_ProfilesData[1].tw;

            BoltChecking.StandardEN = m_StandardEN;
            BoltChecking.Steel = m_Steel;

            //Check bolt shear
            if (BoltChecking.Check(0.0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.eVerificationIsMet)
                JntStatus = eJointStatus.kJointStatusOK;
            else
                JntStatus = eJointStatus.kJointStatusVERIFICATION_FAIL;

            //And after check bolt shear/tension if exist axial tensor force
            if (m_dfN_proj[nTorsorsIndex] > 0)
            {
                // Runs only for positive projected axial force; zero or negative values skip the
                // interaction check.
                if (BoltChecking.BoltShearAndTensionVerification(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], 0.0) == CheckState.eVerificationIsMet)
                    JntStatus |= eJointStatus.kJointStatusOK;
                else
                    JntStatus |= eJointStatus.kJointStatusVERIFICATION_FAIL;
            }

            return JntStatus;
        }

        private eJointStatus checkBoltsOnSecondary(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the secondary-leg bolts for one load case in a single call, with the force
            // pair chosen by nBoltsAlignment and the shear planes by the number of angles.
            eJointStatus JntStatus;

            double[] AngleTickness = new double[2];
            double[] AngleMaterialFu = new double[2];

            double dFirstRowOffset = BoltPattern.TotalVerticalLength;
            // Depth of the secondary beam at its shortening, the basis of the bottom edge distance
            // below.
            double dBeamHeightToGetSlope = Utils.getSecBeamHeightAtShortening(m_joint.InputObjects[0], m_joint.InputObjects[1]);

            double dTopOffset = 0.0;

            // Distance from the beam top to the first bolt row, already reduced by the top cope
            // depth.
            dTopOffset = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);

            AngleTickness[0] = m_dfAngleThickness;
            AngleTickness[1] = m_ProfilesData[1].tw;
            AngleMaterialFu[0] = m_AngleMaterial.Fu;
            AngleMaterialFu[1] = m_ProfilesData[1].Material.Fu;

            //First test if there is no tensor axial F, V check bolts with axial F = 0
            BoltStrengthCheck BoltChecking = new BoltStrengthCheck(EC3Joints.ClipAngle,
                                                            new UnitsManager(m_joint.Units), Report,
                                                            m_DesignSystem, BoltPattern,
                                                            AngleTickness, AngleMaterialFu);
            BoltChecking.BoltVerticalTopOffset[1] = dTopOffset;
            // Bottom edge distance is what remains of the depth after the pattern, the top offset
            // and both copes. Example: depth 400, VertLength 150, evT 50, evB 50, top offset 60
            // and no copes give 400 - 250 - 60 = 90.
            BoltChecking.BoltVerticalBottomOffset[1] = dBeamHeightToGetSlope - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB) - (dTopOffset + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
            // The cut-back enters negated as the left offset; the right side has no horizontal
            // limit.
            BoltChecking.BoltHorizontalLeftOffset[1] = -fillerData.dCutBack;
            BoltChecking.BoltHorizontalRightOffset[1] = double.MaxValue;

            BoltChecking.ThreadCondition = m_BoltThreadCondition;
            BoltChecking.BoltStandard = fillerData.sBoltsStandard;
            BoltChecking.BoltMaterial = fillerData.sBoltsMaterial;
            BoltChecking.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
            // Two angles give two shear planes and two identical parts; a single angle gives one
            // of each.
            BoltChecking.NumberOfShearPlanes = (fillerData.nNoAngles == 0 ? 2 : 1);
            BoltChecking.SlottedHoles = fillerData.nSecSlottedPart;
            BoltChecking.SlottedDirection = fillerData.nSecSlotDirection;

            BoltChecking.StandardEN = m_StandardEN;
            BoltChecking.Steel = m_Steel;

            // Alignment 0 uses the forces projected at the main beam; any other value passes m_dfN
            // and m_dfV unchanged.
            if (fillerData.nBoltsAlignment == 0)
            {
                //Check bolt shear and tension with forces projections on the bolt axes
                if (BoltChecking.Check(0.0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.eVerificationIsMet)
                    JntStatus = eJointStatus.kJointStatusOK;
                else
                    JntStatus = eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            else
            {
                //Check bolt shear and tension with force combinations (according to beam axes)
                if (BoltChecking.Check(0.0, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.eVerificationIsMet)
                    JntStatus = eJointStatus.kJointStatusOK;
                else
                    JntStatus = eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
            return JntStatus;
        }

        #endregion

        #region Check Angle

        private eJointStatus checkAngleOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Shear check of the angle on the main side; the shear length is the pattern's total
            // vertical length, or the full angle length when the pattern is null.
            ShearVerification AngleShearChecking = new ShearVerification(EC3Joints.ClipAngle,
                                                                      new UnitsManager(m_joint.Units), Report,
                                                                      m_DesignSystem, BoltPattern,
                                                                      BoltPattern != null ? BoltPattern.TotalVerticalLength : m_dfAngleLength,
                                                                      m_dfAngleThickness, m_AngleMaterial);
            AngleShearChecking.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
            AngleShearChecking.ShearCheckingOnMain = true;

            //Check if is excentric      
            if (BoltPattern != null)
            {
                // Height of the bolt group's centre line: first-row offset plus half the pattern's
                // total vertical length.
                double dBoltLine = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true) + BoltPattern.TotalVerticalLength / 2.0;
                IVector3d AbscissaDirection, ordinateDirection, tempNormal;
                Utils.getAngleDirections(m_joint.InputObjects[0], m_joint.InputObjects[1], out AbscissaDirection, out ordinateDirection, out tempNormal);
                bool bMainBeamRotated;
                Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bMainBeamRotated, true);
                double dMainBeamHeight = 0.0;
                // H is used for a rotated main beam and W otherwise, halved below.
                if (bMainBeamRotated)
                    dMainBeamHeight = m_ProfilesData[0].H;
                else
                    dMainBeamHeight = m_ProfilesData[0].W;
                IPoint3d BottomFlangeMidPoint;
                // Moves half that size along the abscissa from the main beam's physical start
                // origin and measures the distance back to the beam start point.
                Utils.movePoint(m_joint.InputObjects[0].PhysicalCSStart.Origin, AbscissaDirection, dMainBeamHeight/2.0, out BottomFlangeMidPoint);
                double dBottomFlangeMidPointBool = BottomFlangeMidPoint.DistanceTo(m_joint.InputObjects[0].StartPoint);
                // Any mismatch judged by Utils.Equals marks the angle eccentric; with a null
                // pattern the flag is never set here.
                if (!Utils.Equals(dBoltLine, dBottomFlangeMidPointBool))
                    AngleShearChecking.IsEccentric = true;
            }

            // The check gets the absolute shear plus this sign flag, so the direction of V is
            // kept.
            AngleShearChecking.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;

            //Check angle shear
            if (AngleShearChecking.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
                return eJointStatus.kJointStatusVERIFICATION_FAIL;

            return eJointStatus.kJointStatusOK;
        }

        private eJointStatus checkAngleOnSecondary(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Same angle shear check on the secondary side, with the two beams swapped in the
            // geometry calls and the cope-reduced first-row offset.
            ShearVerification AngleShearChecking = new ShearVerification(EC3Joints.ClipAngle,
                                                                      new UnitsManager(m_joint.Units), Report,
                                                                      m_DesignSystem, BoltPattern,
                                                                      BoltPattern != null ? BoltPattern.TotalVerticalLength : m_dfAngleLength,
                                                                      m_dfAngleThickness, m_AngleMaterial);

            //Check if is excentric      
            if (BoltPattern != null)
            {
                double dBoltLine = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false) + BoltPattern.TotalVerticalLength / 2.0;
                IVector3d AbscissaDirection, ordinateDirection, tempNormal;
                Utils.getAngleDirections(m_joint.InputObjects[1], m_joint.InputObjects[0], out AbscissaDirection, out ordinateDirection, out tempNormal);
                bool bSecBeamRotated;
                // Called with the beams swapped, so the answer refers to the secondary beam.
                Utils.isMainBeamRotated(m_joint.InputObjects[1], m_joint.InputObjects[0], out bSecBeamRotated, true);
                double dSecBeamHeight = 0.0;
                if (bSecBeamRotated)
                    dSecBeamHeight = m_ProfilesData[1].H;
                else
                    dSecBeamHeight = m_ProfilesData[1].W;
                IPoint3d BottomFlangeMidPoint;
                Utils.movePoint(m_joint.InputObjects[1].PhysicalCSStart.Origin, AbscissaDirection, dSecBeamHeight / 2.0, out BottomFlangeMidPoint);
                double dBottomFlangeMidPointBool = BottomFlangeMidPoint.DistanceTo(m_joint.InputObjects[1].StartPoint);
                if (!Utils.Equals(dBoltLine, dBottomFlangeMidPointBool))
                    AngleShearChecking.IsEccentric = true;
            }
            AngleShearChecking.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
            AngleShearChecking.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;

            //Check angle shear
            if (AngleShearChecking.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
                return eJointStatus.kJointStatusVERIFICATION_FAIL;

            return eJointStatus.kJointStatusOK;
        }

        #endregion

        #region Check Initial Beam Strength

        private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the secondary beam web at the connection for one load case, with the
            // pattern's total vertical length, or the angle length without a pattern, as the shear
            // length.
            double dBeamWeb = m_ProfilesData[1].tw;

            BeamStrengthCheck BeamStrengthChecking = new BeamStrengthCheck(EC3Joints.ClipAngle,
                                                                       new UnitsManager(m_joint.Units),
                                                                       Report, m_DesignSystem, BoltPattern,
                                                                       BoltPattern != null ? BoltPattern.TotalVerticalLength : m_dfAngleLength,
                                                                       dBeamWeb, m_ProfilesData[1]);

            double dTopOffset = 0.0;
            // Top and bottom offsets are set only for a bolted secondary leg; the bottom one uses
            // the same remainder formula as checkBoltsOnSecondary.
            if (BoltPattern != null)
            {
                dTopOffset = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);
                BeamStrengthChecking.TopOffset = dTopOffset;
                BeamStrengthChecking.BottomOffset = Utils.getSecBeamHeightAtShortening(m_joint.InputObjects[0], m_joint.InputObjects[1]) - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB) - (dTopOffset + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
            }
            // The cut-back is passed negated as the left offset, as for the secondary bolts.
            BeamStrengthChecking.LeftOffset = -fillerData.dCutBack;
            BeamStrengthChecking.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;

            //Check initial beam strength
            if (BeamStrengthChecking.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
                return eJointStatus.kJointStatusVERIFICATION_FAIL;

            return eJointStatus.kJointStatusOK;
        }

        /// <summary>
        /// Checks the coped section of the secondary beam for one load case. Cope codes above 1
        /// zero the matching cope fields here, and those fields stay zero for the later load cases
        /// of the same run.
        /// </summary>
        private eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            //Coping data 
            if (fillerData.nTopCope > 1)
            {
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            if (fillerData.nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }

            // Returns OK without any report output when neither the top nor the bottom cope has
            // both a positive depth and a positive length. Example: top depth 30 with length 0 and
            // no bottom cope counts as uncoped.
            if ((fillerData.nTopCope > 1 || m_dfTopCopeDepth < 0.0 || Utils.Equals(m_dfTopCopeDepth, 0.0) ||
                m_dfTopCopeLength < 0.0 || Utils.Equals(m_dfTopCopeLength, 0.0)) &&
                (fillerData.nBottomCope > 1 || m_dfBottomCopeDepth < 0.0 || Utils.Equals(m_dfBottomCopeDepth, 0.0) ||
                m_dfBottomCopeLength < 0.0 || Utils.Equals(m_dfBottomCopeLength, 0.0)))
                return eJointStatus.kJointStatusOK;

            CopedBeamStrengthCheck CopedBeamStrengthChecking = new CopedBeamStrengthCheck(EC3Joints.ClipAngle,
                                                                       new UnitsManager(m_joint.Units),
                                                                       Report, m_DesignSystem, m_ProfilesData[1],
                                                                       m_ProfilesData[1].Material, m_dfTopCopeLength,
                                                                       m_dfTopCopeDepth, m_dfBottomCopeLength,
                                                                       m_dfBottomCopeDepth, fillerData.dCutBack);

            ICS3d CutOuterCS = null;
            eBeamEnd CutBeamEnd = default(eBeamEnd);

            // Finds the coordinate system of the secondary beam's cut against the main beam.
            m_joint.InputObjects[1].getCutOuterCS(true, m_joint.InputObjects[0], -1, ref CutOuterCS, ref CutBeamEnd, true);

            ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            line.CreateFromVectorAndPoint(CutOuterCS.Origin, CutOuterCS.ZAxis);
            // A line from the cut origin along its Z axis is intersected with the main beam's
            // simple physical body.
            IPoint3dArray InterfacePointsArr = m_joint.InputObjects[0].getAstModeler(eBodyContext.kBCtxtPhysicalSimple).intersectWithLine(line);

            // After sorting along that Z axis the last hit is used; with no hits the cut origin
            // itself is the reference point.
            Utils.SortPoints(ref InterfacePointsArr, CutOuterCS.ZAxis);

            IPoint3d InterfacePoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            InterfacePoint.setFrom(CutOuterCS.Origin);
            if (InterfacePointsArr.Count != 0)
                InterfacePoint.setFrom(InterfacePointsArr[InterfacePointsArr.Count - 1]);

            // Plastic modulus of the secondary section reduced by both cope depths, taken at that
            // interface point.
            CopedBeamStrengthChecking.PlasticSectionModulus = PlasticModulus.GetPlasticModulus(m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, InterfacePoint);
            //Check initial beam with cope strength
            if (CopedBeamStrengthChecking.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
                    return eJointStatus.kJointStatusVERIFICATION_FAIL;

            return eJointStatus.kJointStatusOK;
        }

        #endregion

        #region Check Weld

        private eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the main-side weld for one load case, modelled as three runs (angle length
            // plus two runs of the main leg length), reporting the geometric conditions before the
            // strength formula.
            eJointStatus JntStatus;

            //Weld data
            double dWeldLineLength = m_dfAngleLength;
            double dWeldLenTop = m_dfLegLengthOnMain;
            double dWeldLenRight = m_dfLegLengthOnMain;

            double dIx = 0;
            double dIy = 0;

            // The same inertia helper serves both welds; here the two leg runs come first and the
            // angle length is the vertical run.
            computeInertiaMomentsForWeldAtSecondary(dWeldLenTop, dWeldLenRight, dWeldLineLength, fillerData.dWeldThicknessMain, out dIx, out dIy);
            double Cx, Cy;
            // Cx and Cy are computed with the leg runs lengthened by the weld thickness.
            EC3JointDesign.WeldInfo.ComponentOfRadialDistance(dWeldLenTop + fillerData.dWeldThicknessMain, dWeldLenRight + fillerData.dWeldThicknessMain, dWeldLineLength, fillerData.dWeldThicknessMain, out Cx, out Cy);
            // Effective length removes six weld thicknesses from the three runs. Example: angle
            // length 250, leg 90 and weld 5 give 90 + 90 + 250 - 30 = 400.
            double dTotalWeldLen = dWeldLenTop + dWeldLenRight + dWeldLineLength - 6 * fillerData.dWeldThicknessMain;
            
            // Joined materials are the main beam and the angle.
            WeldInfo WeldInfo = new WeldInfo(1, fillerData.dWeldThicknessMain,
                                             dTotalWeldLen, WeldInfo.getMinimumWeldLength(new List<double>(3) { dWeldLenTop, dWeldLenRight, dWeldLineLength }, fillerData.dWeldThicknessMain),
                                             dTotalWeldLen, new Material[2] { m_ProfilesData[0].Material, m_AngleMaterial });
            WeldInfo.Cx = Cx;
            WeldInfo.Cy = Cy;
            WeldInfo.Ix = dIx;
            WeldInfo.Iy = dIy;

            WeldStrengthCheckNew WeldChecking = new WeldStrengthCheckNew(EC3Joints.ClipAngle,
                                                               new UnitsManager(m_joint.Units), Report,
                                                               m_DesignSystem,
                                                               WeldInfo);

            WeldChecking.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);

            Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);

            //Check weld geometric conditions
            JntStatus = WeldChecking.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

            // Two angles use formula 1 and one angle formula 2, both fed with absolute N and V.
            if (fillerData.nNoAngles == 0)
                JntStatus |= WeldChecking.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
            else
                JntStatus |= WeldChecking.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));


            // Recorded only for the first load case, so the weld summary lists this weld once per
            // run.
            if (nTorsorsIndex == 0)
            {
                WeldInfo Info = new WeldInfo();
                Info.Name = AstorJointsCalculation.Instance.getWeldName(6);
                Info.Thickness = fillerData.dWeldThicknessMain;
                m_WeldsThickness.Add(Info);
            }

            return JntStatus;
        }

        private eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Checks the secondary-side weld: both leg runs are shortened by the cut-back, the
            // cut-back becomes the eccentricity offset, and only formula 2 is used whatever the
            // angle count.
            eJointStatus JntStatus, JntStatus2;

            //Weld data
            double dWeldLineLength = m_dfAngleLength;
            // Example: leg 150 and cut-back 10 give 140 for each leg run.
            double dCleatSecLength = m_dfLegLengthOnSec - fillerData.dCutBack;
            double dWeldLenRight = m_dfLegLengthOnSec - fillerData.dCutBack;
            double dWeldLenBottom = fillerData.dCutBack;

            double dIx = 0;
            double dIy = 0;

            computeInertiaMomentsForWeldAtSecondary(dWeldLenRight, dCleatSecLength, dWeldLineLength, fillerData.dWeldThicknessSec, out dIx, out dIy);
            double Cx, Cy;
            EC3JointDesign.WeldInfo.ComponentOfRadialDistance(dWeldLenRight + fillerData.dWeldThicknessSec, dCleatSecLength + fillerData.dWeldThicknessSec, dWeldLineLength, fillerData.dWeldThicknessSec, out Cx, out Cy);
            // Continuing the example with angle length 250 and weld 5: 140 + 140 + 250 - 30 = 500.
            double dTotalWeldLen = dWeldLenRight + dCleatSecLength + dWeldLineLength - 6 * fillerData.dWeldThicknessSec;

            WeldInfo WeldInfo = new WeldInfo(1, fillerData.dWeldThicknessSec,
                                             dTotalWeldLen, WeldInfo.getMinimumWeldLength(new List<double>(3) { dWeldLenRight, dCleatSecLength, dWeldLineLength }, fillerData.dWeldThicknessSec),
                                             dTotalWeldLen, new Material[2] { m_ProfilesData[1].Material, m_AngleMaterial });
            WeldInfo.Cx = Cx;
            WeldInfo.Cy = Cy;
            WeldInfo.Ix = dIx;
            WeldInfo.Iy = dIy;
            WeldInfo.EccentricityOffset = dWeldLenBottom;

            WeldStrengthCheckNew WeldChecking = new WeldStrengthCheckNew(EC3Joints.ClipAngle,
                                                               new UnitsManager(m_joint.Units), Report,
                                                               m_DesignSystem,
                                                               WeldInfo);

            WeldChecking.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);

            Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);

            //Check weld geometric conditions
            JntStatus = WeldChecking.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

            // The conditions status is OR-ed with the formula result, so a failed condition still
            // shows in the returned value.
            JntStatus2 = JntStatus | WeldChecking.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            // Recorded only for the first load case, so the summary lists this weld once per run.
            if (nTorsorsIndex == 0)
            {
                WeldInfo Info = new WeldInfo();
                Info.Name = AstorJointsCalculation.Instance.getWeldName(7);
                Info.Thickness = fillerData.dWeldThicknessSec;
                m_WeldsThickness.Add(Info);
            }

            return JntStatus2;
        }

        #endregion

        /// <summary>
        /// Works out edge offsets for the main-beam ply. A rotated main beam gets a top offset from
        /// getBoltRowsStartDistOffsetToBeam and the rest of H as bottom offset; otherwise the top
        /// offset is zeroed, the columns are centred on H and the column flag is set.
        /// </summary>
        private void getEdgeDistancesOnMain(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            dLeftOff = 0;
            dTopOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true);
            dBottomOff = 0;
            bColumnSituation = false;

            double dBoltRowsLength = 0;
            double dBoltColsLength = 0;

            // Sums the spacing arrays to get the overall column and row spans of the pattern.
            for (int k = 0; k < BoltPattern.IntermedDistCols.Length; k++)
                dBoltColsLength += BoltPattern.IntermedDistCols[k];
            for (int k = 0; k < BoltPattern.IntermedDistRows.Length; k++)
                dBoltRowsLength += BoltPattern.IntermedDistRows[k];

            //Test speciala in cazul infinit de generic in care beam1 este column
            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bMainBeamIsRotated, true);
            if (bMainBeamIsRotated)
            {
                // Example: H 400, row span 150 and top offset 100 give a bottom offset of 150,
                // with the left offset left at 0.
                dBottomOff = m_ProfilesData[0].H - dBoltRowsLength - dTopOff;
                return;
            }

            dTopOff = 0;
            // Example: H 300 with a column span of 100 leaves 100 as the left offset.
            dLeftOff = (m_ProfilesData[0].H - dBoltColsLength) / 2.0;
            bColumnSituation = true;
        }

        /// <summary>
        /// Sets m_dfAngleLength from the vertical bolt layout, except for WeldedAt 3, where it
        /// comes straight from the AngleLength parameter.
        /// </summary>
        private void computeAngleLength(JointFillerData fillerData)
        {
            // Reads WeldedAt from the joint again instead of from fillerData, with 0 as default.
            int weldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            if (weldedAt != 3)
            {
                // Sum of the end distance and, for each present group, its start distance and
                // spacings. Example: end 50, group 1 with 3 lines at 75 and start 50, no group 2
                // gives 50 + 2*75 + 50 = 250.
                m_dfAngleLength = fillerData.dVertEdgeDistEnd;
                if (fillerData.nGr1NoLines > 0)
                    m_dfAngleLength += (fillerData.nGr1NoLines - 1) * fillerData.dGr1VertIntermedDist + fillerData.dGr1VertStartDist;
                if (fillerData.nGr2NoLines > 0)
                    m_dfAngleLength += (fillerData.nGr2NoLines - 1) * fillerData.dGr2VertIntermedDist + fillerData.dGr2VertStartDist;

                // A staggered top or bottom row adds half of each present group's spacing, so the
                // example becomes 250 + 37.5 = 287.5.
                if (fillerData.nBoltStagger == (int)eBoltsStaggerType.StaggerTopRow || fillerData.nBoltStagger == (int)eBoltsStaggerType.StaggerBottomRow)
                {
                    if (fillerData.nGr1NoLines > 0)
                        m_dfAngleLength += fillerData.dGr1VertIntermedDist / 2.0;
                    if (fillerData.nGr2NoLines > 0)
                        m_dfAngleLength += fillerData.dGr2VertIntermedDist / 2.0;
                }
            }
            else
                m_dfAngleLength = (double)Utils.getJointParameter(m_joint, "AngleLength", 0.0);
        }

        /// <summary>
        /// Builds the main-leg bolt pattern: rows from the two vertical groups, columns from the
        /// main horizontal layout and hole sizes for both plies; the result is null when the main
        /// leg is welded or has no bolts.
        /// </summary>
        private void getBoltPatternOnMainBeam(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // With no stagger one row is dropped; fillerData is a copy here, so the caller's row
            // count keeps the value read.
            if (fillerData.nBoltStagger == (int)eBoltsStaggerType.NoStagger)
                fillerData.nGr1NoLines--;

            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGr1NoLines + fillerData.nGr2NoLines,
                                                     fillerData.nHorizNoBolts, fillerData.dBoltDiameter, 2);

            //Fill the data
            BoltPattern.evT = fillerData.dGr1VertStartDist;
            // Index k of IntermedDistRows holds the spacing before row k; index 0 stays as the
            // constructor made it, and group 2's start distance sits at the first group 2 index.
            for (int nIndex = 1; nIndex < fillerData.nGr1NoLines; nIndex++)
                BoltPattern.IntermedDistRows[nIndex] = fillerData.dGr1VertIntermedDist;
            if (fillerData.nGr2NoLines > 0)
            {
                BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
                for (int nIndex = 1; nIndex < fillerData.nGr2NoLines; nIndex++)
                    BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + nIndex] = fillerData.dGr2VertIntermedDist;
            }
            // Example: 3 rows dropped to 2 with no group 2 put the spacing at index 1 and the end
            // distance at index 2.
            BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;
            BoltPattern.ehL = fillerData.dHorizEdgeDistEnd;
            for (int nIndex = 1; nIndex < fillerData.nHorizNoBolts; nIndex++)
                BoltPattern.IntermedDistCols[nIndex] = fillerData.dHorizIntermedDist;
            // Columns follow the same scheme, with the start distance from readFillerData at the
            // last index and the end distance in ehL.
            BoltPattern.IntermedDistCols[fillerData.nHorizNoBolts] = fillerData.dHorizEdgeDistStart;

            // Hole index 0 is slotted for codes 2 and 3, index 1 for codes 1 and 3; other holes
            // are diameter plus tolerance both ways. Example: diameter 20 and tolerance 2 give 22
            // by 22, while a horizontal 50 slot gives 50 by 22 with the offset horizontal.
            for (int nIndex = 0; nIndex < 2; nIndex++)
            {
                if ((nIndex == 0 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)) ||
                    (nIndex == 1 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)))
                {
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[nIndex] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[nIndex] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[nIndex] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.VertLength[nIndex] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[nIndex] = 0;
                        BoltPattern.Hole.VertOffset[nIndex] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.VertLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[nIndex] = 0;
                    BoltPattern.Hole.VertOffset[nIndex] = 0;
                }
            }

            // The built pattern is dropped when the main leg is welded or has no rows or no
            // columns.
            if (fillerData.nWeldedAt == (int)eWeldedAt.MainBeam || fillerData.nWeldedAt == (int)eWeldedAt.BothBeams ||
                fillerData.nGr1NoLines + fillerData.nGr2NoLines == 0 || fillerData.nHorizNoBolts == 0)
                BoltPattern = null;
        }

        /// <summary>
        /// Builds the secondary-leg pattern the same way, with the secondary column count and
        /// spacing, the secondary back mark as ehL and the secondary slot settings; null when that
        /// leg is welded or empty.
        /// </summary>
        private void getBoltPatternOnSecBeam(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Back mark on the secondary leg, defaulting by unit system; set-out mode 1 adds the
            // cut-back to it.
            double dHorizSetupSec = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65.0, 63.5));
            int nHz = (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", 0);
            if (1 == nHz)
                dHorizSetupSec += fillerData.dCutBack;

            // Only the NoStaggerSecondary value drops a row here, again in this method's copy
            // only.
            if (fillerData.nBoltStagger == (int)eBoltsStaggerType.NoStaggerSecondary)
                fillerData.nGr1NoLines--;

            // Edge distance left at the far end of the secondary leg. Example: leg 150, back mark
            // 65 and two columns at 75 give 150 - 65 - 75 = 10.
            double dHorizEdgeDistEnd = m_dfLegLengthOnSec - dHorizSetupSec - (fillerData.dHorizIntermedDistSec * (fillerData.nHorizNoBoltsSec - 1));

            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGr1NoLines + fillerData.nGr2NoLines,
                                                     fillerData.nHorizNoBoltsSec, fillerData.dBoltDiameter, 2);

            //Fill the data
            BoltPattern.evT = fillerData.dGr1VertStartDist;
            for (int nIndex = 1; nIndex < fillerData.nGr1NoLines; nIndex++)
                BoltPattern.IntermedDistRows[nIndex] = fillerData.dGr1VertIntermedDist;

            if (fillerData.nGr2NoLines > 0)
            {
                BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
                for (int nIndex = 1; nIndex < fillerData.nGr2NoLines; nIndex++)
                    BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + nIndex] = fillerData.dGr2VertIntermedDist;
            }

            BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;
            BoltPattern.ehL = dHorizSetupSec;

            for (int nIndex = 1; nIndex < fillerData.nHorizNoBoltsSec; nIndex++)
                BoltPattern.IntermedDistCols[nIndex] = fillerData.dHorizIntermedDistSec;
            BoltPattern.IntermedDistCols[fillerData.nHorizNoBoltsSec] = dHorizEdgeDistEnd;

            for (int nIndex = 0; nIndex < 2; nIndex++)
            {
                if ((nIndex == 0 && (fillerData.nSecSlottedPart == 2 || fillerData.nSecSlottedPart == 3)) ||
                    (nIndex == 1 && (fillerData.nSecSlottedPart == 1 || fillerData.nSecSlottedPart == 3)))
                {
                    if (fillerData.nSecSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[nIndex] = fillerData.dSecSlotLength;
                        BoltPattern.Hole.VertLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[nIndex] = fillerData.dSecSlotOffset;
                        BoltPattern.Hole.VertOffset[nIndex] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.VertLength[nIndex] = fillerData.dSecSlotLength;
                        BoltPattern.Hole.HorizOffset[nIndex] = 0;
                        BoltPattern.Hole.VertOffset[nIndex] = fillerData.dSecSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.VertLength[nIndex] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[nIndex] = 0;
                    BoltPattern.Hole.VertOffset[nIndex] = 0;
                }
            }

            // The pattern is dropped when the secondary leg is welded or has no rows or no
            // columns.
            if (fillerData.nWeldedAt == (int)eWeldedAt.SecBeam || fillerData.nWeldedAt == (int)eWeldedAt.BothBeams ||
                fillerData.nGr1NoLines + fillerData.nGr2NoLines == 0 || fillerData.nHorizNoBoltsSec == 0)
                BoltPattern = null;
        }

        /// <summary>
        /// Returns the vertical distance to the first bolt row for the chosen layout; the main side
        /// adds the offset between the beam tops, the secondary side subtracts the top cope depth.
        /// </summary>
        private double getBoltRowsStartDistOffsetToBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bMainBeam)
        {
            double dFirstRowOffset = 0.0;

            if (bMainBeam) // the YUp_limit_state document doesn't take into account the clearance between the primary beam and cleat for the calculations of edge distance e1
            {
                switch (fillerData.nVertLayout)
                {
                    case (int)eSetBoltOut.BySpecifiedDistance:
                        dFirstRowOffset = fillerData.dVertSetOutDist;   //from top edge of the supported beam
                        break;
                    case (int)eSetBoltOut.AutomaticOverTop:
                        dFirstRowOffset = fillerData.dVertSetOutDist - BoltPattern.evT; //from bolt row to top edge of the cleat
                        break;
                    // Centres the first group on the secondary depth H. Example: H 400, sv 75, 3
                    // lines and evT 50 give 200 - 75 - 50 = 75; without a pattern it is H/2.
                    case (int)eSetBoltOut.AutomaticBetweenFlanges:
                        if (BoltPattern != null)
                            dFirstRowOffset = m_ProfilesData[1].H / 2 - BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2.0 - BoltPattern.evT;
                        else
                            dFirstRowOffset = m_ProfilesData[1].H / 2;
                        break;
                }

                // The offset between the secondary and main beam tops, which also takes the
                // cut-back, is added for every main-side layout.
                dFirstRowOffset += Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0], m_joint.InputObjects[1], fillerData.dCutBack);
            }
            else
            {
                // Secondary side: the same three layouts, each lowered by the top cope depth.
                // Example: a specified distance of 75 with a 30 cope gives 45.
                switch (fillerData.nVertLayout)
                {
                    case (int)eSetBoltOut.BySpecifiedDistance:
                        dFirstRowOffset = fillerData.dVertSetOutDist - m_dfTopCopeDepth; //from top edge of the supported beam
                        break;
                    case (int)eSetBoltOut.AutomaticOverTop:
                        dFirstRowOffset = fillerData.dVertSetOutDist - BoltPattern.evT - m_dfTopCopeDepth; //from bolt row to top edge of the cleat
                        break;
                    case (int)eSetBoltOut.AutomaticBetweenFlanges:
                        if (BoltPattern != null)
                            dFirstRowOffset = m_ProfilesData[1].H / 2 - BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2.0 - BoltPattern.evT - m_dfTopCopeDepth;
                        else
                            dFirstRowOffset = m_ProfilesData[1].H / 2 - m_dfTopCopeDepth;
                        break;
                }
            }

            return dFirstRowOffset;
        }

        /// <summary>
        /// Returns the two inertia moments of a weld outline drawn as a closed band of width
        /// dWeldThick: a horizontal run dWeldLenTop long at height dWeldLenRight, a vertical run of
        /// height dWeldLenRight at x = 0, and a horizontal run dWeldLenBottom long at y = 0.
        /// </summary>
        private void computeInertiaMomentsForWeldAtSecondary(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick, out double dIx, out double dIy)
        {
            dIx = 0;
            dIy = 0;

            DSCGEOMCOMLib.Point3d p1 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d p2 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d p3 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d p4 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d p5 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d p6 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d p7 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pc = new DSCGEOMCOMLib.Point3dClass();
            // p1 to p4 trace the inner edge and p5, p6, p7 and pc the outer edge one weld
            // thickness out, closing back to p1.
            p1.Create(dWeldLenTop, dWeldLenRight, 0);
            p2.Create(0.0, dWeldLenRight, 0);
            p3.Create(0.0, 0.0, 0.0);
            p4.Create(dWeldLenBottom, 0.0, 0);
            p5.Create(dWeldLenBottom, -dWeldThick, 0);
            p6.Create(-dWeldThick, -dWeldThick, 0);
            p7.Create(-dWeldThick, dWeldLenRight + dWeldThick, 0);
            pc.Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0);

            DSCGEOMCOMLib.AugPolygon3dClass augPoly = new DSCGEOMCOMLib.AugPolygon3dClass();
            DSCGEOMCOMLib.vertexInfo vInfo = new DSCGEOMCOMLib.vertexInfoClass();
            augPoly.AppendNewVertex(p1, vInfo, false);
            augPoly.AppendNewVertex(p2, vInfo, false);
            augPoly.AppendNewVertex(p3, vInfo, false);
            augPoly.AppendNewVertex(p4, vInfo, false);
            augPoly.AppendNewVertex(p5, vInfo, false);
            augPoly.AppendNewVertex(p6, vInfo, false);
            augPoly.AppendNewVertex(p7, vInfo, false);
            augPoly.AppendNewVertex(pc, vInfo, false);
            augPoly.Reinitialize(true);
            double dummy;
            DSCGEOMCOMLib.Point3d dCOM;
            // Only Ix and Iy are returned; the third moment and the centroid are discarded.
            augPoly.GetMomentsOfInertia(out dIx, out dIy, out dummy, out dCOM);
        }

        /// <summary>
        /// Loads everything a check needs: design system, stored report and standard settings,
        /// per-case forces and their projections, profile data for both beams, the angle material
        /// and the angle dimensions.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            //Design system
            m_DesignSystem = DesignSystem.NoDesignSystem;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            //Standard
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                    "BoltThreadCondition", 0);
            // Each setting comes from module-specific data with a fallback; thread condition,
            // standard and exposure fall back to 0, the report and display options to application
            // defaults.
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                        "ConclusionReportFormat",
                                        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                        "ReportFormat",
                                        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                        "StandardEN", 0);
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                        "Exposed", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
                                        "DisplayOptions",
                                        ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            //Initializarea datelor de forta
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                                    out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 30);
            // Projection arrays are resized to the number of cases just returned, replacing the
            // one-element arrays from the constructor.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            //BS5950-1:2000 demand to not show the "SimpleMax" name
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            //Proiectia fortelor
            for (int nIndex = 0; nIndex < m_sCaseName.Length; nIndex++)
            {
                // Each case's N and V are projected at the main beam; the other outputs are
                // discarded.
                double dummy1, dummy2, dummy3, dummy4;
                Utils.getCombinedForcesDataAtMain(m_joint.InputObjects[0], m_joint.InputObjects[1], null, m_dfN[nIndex],
                                                  m_dfV[nIndex], 0, 0, out m_dfN_proj[nIndex], out m_dfV_proj[nIndex],
                                                  out dummy4, out dummy3, out dummy2, out dummy1);
            }
            //Get intersection point if exists ( if not - geometric default intersection )
            IPoint3d IntersectionPoint;
            // The beams' intersection point is the reference for the main beam's profile data.
            Utils.getIntersectionPoint(m_joint.InputObjects, out IntersectionPoint, null);

            //Get Profiles Data
            m_ProfilesData = new ProfileData[2];
            for (int nIndex = 0; nIndex < 2; nIndex++)
            {
                if (nIndex == 0)
                {
                    m_ProfilesData[nIndex] = new ProfileData(m_joint.InputObjects[nIndex], IntersectionPoint);
                }
                else
                {
                    // The secondary beam's profile data is taken at its interface with the main
                    // beam: the last body intersection along the cut's Z axis, or the cut origin
                    // when there is none.
                    ICS3d CutOuterCS = null;
                    eBeamEnd CutBeamEnd = default(eBeamEnd);

                    m_joint.InputObjects[nIndex].getCutOuterCS(true, m_joint.InputObjects[0], -1, ref CutOuterCS, ref CutBeamEnd, true);

                    ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    line.CreateFromVectorAndPoint(CutOuterCS.Origin, CutOuterCS.ZAxis);
                    IPoint3dArray InterfacePointsArr = m_joint.InputObjects[0].getAstModeler(eBodyContext.kBCtxtPhysicalSimple).intersectWithLine(line);

                    Utils.SortPoints(ref InterfacePointsArr, CutOuterCS.ZAxis); 

                    IPoint3d InterfacePoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    InterfacePoint.setFrom(CutOuterCS.Origin);
                    if (InterfacePointsArr.Count != 0)
                        InterfacePoint.setFrom(InterfacePointsArr[InterfacePointsArr.Count - 1]);

                    m_ProfilesData[nIndex] = new ProfileData(m_joint.InputObjects[nIndex], InterfacePoint);
                }
            }
            // Default angle material; during a check it is replaced by the material of the first
            // created object whose role is Angle_Cleat#1 or Angle_Cleat#2.
            m_AngleMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));

            if (bUsedForChecking)
            {
                int nCreatedObjs = (int)m_joint.CreatedObjects.Count;
                for (int i = 0; i < nCreatedObjs; i++)
                {
                    string Role= (m_joint.CreatedObjects[i].RoleObject).Name.ToString();
                    if (Role == "Angle_Cleat#1" || Role == "Angle_Cleat#2")
                    {
                        m_AngleMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        break;
                    }
                }
            }
            // Angle thickness and leg lengths are set last; readFillerData depends on them.
            getAngleData();
        }

        /// <summary>
        /// Copies the joint's rule parameters into fillerData, each with a default, several of them
        /// unit-dependent; it needs m_ProfilesData and the leg lengths from setDefaultValues.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            //Read Cleat part data
            int hzSetOutMainFiller = (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1);
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", 
                                                ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", 
                                                ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sBoltsAssembly = (string)Utils.getJointParameter(m_joint, "BoltsSet",
                                                ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter",
                                                ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.dCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
            // Hole tolerance comes only from the application defaults, never from the joint.
            fillerData.dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            //Bolts data 
            fillerData.nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltsStagger", 0);
            fillerData.dHorizEdgeDistStart = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100.0, 101.60));
            // Set-out modes 1 and 2 turn the back mark into (back mark - tw) / 2. Example: 100
            // with tw 8 gives 46.
            if (hzSetOutMainFiller > 0 && hzSetOutMainFiller < 3) // is not between flanges and is not free mode
                fillerData.dHorizEdgeDistStart = (fillerData.dHorizEdgeDistStart - m_ProfilesData[1].tw) / 2.0;

            // Free mode 3 adds half the gap between tw and the next whole number above its integer
            // part. Example: tw 7.5 rounds to 8 and adds 0.25; a whole tw of 8 goes to 9 and adds
            // 0.5.
            if (hzSetOutMainFiller == 3) // free mode
            {
                double webThickness = m_ProfilesData[1].tw;
                double webThicknessRounded = (int)webThickness + 1.0;
                double distOfAxisFromFlang = (webThicknessRounded - webThickness) / 2.0;

                fillerData.dHorizEdgeDistStart = fillerData.dHorizEdgeDistStart + distOfAxisFromFlang;
            }

            fillerData.nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
            fillerData.dGr1VertStartDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist", Utils.getUnitDependentValue(m_joint, 50.0, 50.80));
            fillerData.dGr2VertStartDist = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr", Utils.getUnitDependentValue(m_joint, 75.0, 76.20));
            fillerData.dHorizIntermedDist = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing", Utils.getUnitDependentValue(m_joint, 50.0, 50.80));

            fillerData.nGr1NoLines = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);

            fillerData.dHorizEdgeDistStartSec = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65.0, 63.5));
            int nHz = (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", 0);
            // Secondary set-out mode 1 measures the back mark past the cut-back, as
            // getBoltPatternOnSecBeam does.
            if (1 == nHz)
                fillerData.dHorizEdgeDistStartSec += fillerData.dCutBack;
            fillerData.nHorizNoBoltsSec = (int)Utils.getJointParameter(m_joint, "NoBoltsSecHoriz", 1);
            fillerData.dHorizIntermedDistSec = (double)Utils.getJointParameter(m_joint, "SecHorizSpacing", Utils.getUnitDependentValue(m_joint, 75.0, 76.20));

            fillerData.dGr1VertIntermedDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1", Utils.getUnitDependentValue(m_joint, 75.0, 76.20));

            fillerData.nGr2NoLines = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
            fillerData.dGr2VertIntermedDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2", Utils.getUnitDependentValue(m_joint, 75.0, 76.20));

            fillerData.dVertEdgeDistEnd = (double)Utils.getJointParameter(m_joint, "VertEndDist", Utils.getUnitDependentValue(m_joint, 50.0, 50.80));
            // Clearance is floored at zero; set-out mode 2 replaces it with computeDistCleat2Sec,
            // also floored at zero.
            double dClearance = Math.Max((double)Utils.getJointParameter(m_joint, "SecClearance", 0.0), 0);
            if (2 == hzSetOutMainFiller) //Free Mode
                dClearance = Math.Max(computeDistCleat2Sec(), 0);
            // End distance left on the main leg. Example: leg 90, clearance 10, start 46 and one
            // column give 54.
            fillerData.dHorizEdgeDistEnd = m_dfLegLengthOnMain + dClearance - fillerData.dHorizEdgeDistStart -
                                             (fillerData.dHorizIntermedDist * (fillerData.nHorizNoBolts - 1));

            fillerData.nVertLayout = (int)Utils.getJointParameter(m_joint, "VertSetOut", 0);
            fillerData.dVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 75.0, 76.20));

            fillerData.nBoltsAlignment = (int)Utils.getJointParameter(m_joint, "AlignToSlope", 0);

            fillerData.nSlottedPart = (int)Utils.getJointParameter(m_joint, "MainSlottedParts", 0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "MainSlotDirection", 0);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "MainSlotOffset", 0.0);
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "MainSlotLength", Utils.getUnitDependentValue(m_joint, 50.0, 50.80));

            fillerData.nSecSlottedPart = (int)Utils.getJointParameter(m_joint, "SecSlottedParts", 0);
            fillerData.nSecSlotDirection = (int)Utils.getJointParameter(m_joint, "SecSlotDirection", 0);
            fillerData.dSecSlotOffset = (double)Utils.getJointParameter(m_joint, "SecSlotOffset", 0.0);
            fillerData.dSecSlotLength = (double)Utils.getJointParameter(m_joint, "SecSlotLength", Utils.getUnitDependentValue(m_joint, 50.0, 50.80));

            fillerData.nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            fillerData.nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);
            fillerData.nTopCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
            fillerData.nTopCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
            fillerData.nBottomCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
            fillerData.nBottomCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

            fillerData.nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);

            fillerData.nNoAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);
            fillerData.dWeldThicknessMain = (double)Utils.getJointParameter(m_joint, "WeldSizeMain", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.dWeldThicknessSec = (double)Utils.getJointParameter(m_joint, "WeldSizeSec", ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
        }

        /// <summary>
        /// Derives a clearance from the main back mark, a gauge value of the angle profile and tw
        /// of the main beam; returns 0 when the profile has no DSTV values.
        /// </summary>
        private double computeDistCleat2Sec()
        {
            IBeam MainBeam = m_joint.InputObjects[0] as IBeam;

            ProfTypeClass ProfileTypeObj = new ProfTypeClass();
            //Utilize standard profile
            string strStd, strName;
            // The angle section comes from AngleType and AngleSize, with the application's default
            // section split into standard and name as fallback.
            Utils.splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(0, "HyperSectionW"), out strStd, out strName);

            //Create profile           primary   default
            strStd = (string)Utils.getJointParameter(m_joint, "AngleType", strStd);
            strName = (string)Utils.getJointParameter(m_joint, "AngleSize", strName);
            ProfileTypeObj.createProfType(strStd, strName);

            double cleatHSbyDSTV = ProfileTypeObj.getGeometricalData(eProfCommonData.kWidth);
            double cleatBSbyDSTV = ProfileTypeObj.getGeometricalData(eProfCommonData.kProfCommonHeight);

            IProfTypeDSTVValues dstvValues = ProfileTypeObj.getDSTVValues();
            double Kg = 0.0;
            if (null == dstvValues)
                return 0.0;
            // W3 is used when LongLegSide is 0 and the two profile sizes differ by more than 10;
            // otherwise W1.
            if (0 == (int)Utils.getJointParameter(m_joint, "LongLegSide", 0) && Math.Abs(cleatHSbyDSTV - cleatBSbyDSTV) > 10.0)
                    Kg = dstvValues.W3;  // long leg on secondary
            else
                    Kg = dstvValues.W1;  // long leg on primary

            double tw = m_ProfilesData[0].tw;

            // Example: back mark 100, gauge 30 and tw 10 give (100 - 60 - 10) / 2 = 15.
            return ((double)Utils.getJointParameter(m_joint, "MainHorizBackMark",
                        Utils.getUnitDependentValue(m_joint, 100.0, 101.60)) - 2.0*Kg - tw) / 2.0 ;
        }

        /// <summary>
        /// Sets the four cope fields from joint parameters, adjusts the lengths to the chosen
        /// reference, adjusts the depths when both beams are rotated, then zeroes switched-off
        /// copes and floors negatives at zero.
        /// </summary>
        private void computeCopeData(JointFillerData fillerData)
        {
            IBeam MainBeam = m_joint.InputObjects[0];
            IBeam SecBeam = m_joint.InputObjects[1];

            double dMainBeamHeight = m_ProfilesData[0].H;
            double dMainBeamWidth = m_ProfilesData[0].W;
            double dMainBeamWeb = m_ProfilesData[0].tw;
            double dMainBeamFlange = m_ProfilesData[0].tf;

            double dSecBeamHeight = m_ProfilesData[1].H;
            double dSecBeamFlange = m_ProfilesData[1].tf;
            double dSecBeamRadius = m_ProfilesData[1].R;

            // Lengths default to 5 and depths to 10 when the parameters are missing.
            m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
            m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
            m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
            m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);

            bool bMainBeamRotated;
            Utils.isMainBeamRotated(MainBeam, SecBeam, out bMainBeamRotated, true);
            bool bSecBeamRotated;
            Utils.isMainBeamRotated(SecBeam, MainBeam, out bSecBeamRotated, true);

            switch (fillerData.nTopCopeSetting4Length)
            {
                // Gauge-centre reference adds half of (W - tw) less the cut-back. Example: W 200,
                // tw 10, cut-back 10 turn 5 into 5 + 95 - 10 = 90.
                case (int)eSetCopeLength.AlongBoltedGaugeCenter:
                    m_dfTopCopeLength += (dMainBeamWidth - dMainBeamWeb) / 2 - fillerData.dCutBack;
                    break;
                // Main-web reference subtracts half of tw plus the cut-back: 5 - (5 + 10) = -10,
                // floored to 0 at the end.
                case (int)eSetCopeLength.AlongMainWeb:
                    m_dfTopCopeLength -= dMainBeamWeb / 2 + fillerData.dCutBack;
                    break;
            }
            switch (fillerData.nBottomCopeSetting4Length)
            {
                case (int)eSetCopeLength.AlongBoltedGaugeCenter:
                    m_dfBottomCopeLength += (dMainBeamWidth - dMainBeamWeb) / 2 - fillerData.dCutBack;
                    break;
                case (int)eSetCopeLength.AlongMainWeb:
                    m_dfBottomCopeLength -= dMainBeamWeb / 2 + fillerData.dCutBack;
                    break;
            }

            IVector3d AbscissaDirection1, OrdinateDirection, TempNormal1;
            Utils.getAngleDirections(MainBeam, SecBeam, out AbscissaDirection1, out OrdinateDirection, out TempNormal1);

            // Vertical offset between the beams along the abscissa, applied with opposite signs to
            // the top and bottom depths.
            double dOffset = Utils.getVerticalMiddleOffset(MainBeam, SecBeam, AbscissaDirection1);
            
            //Top Cope
            if(!Utils.autoCopeDoSomething(MainBeam, SecBeam, AbscissaDirection1, fillerData.nTopCope, fillerData.nTopCopeSetting4Depth, m_dfTopCopeDepth))
            {
                // When autoCopeDoSomething reports nothing to do on this side, the top cope is
                // cleared.
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            else
                if(bMainBeamRotated && bSecBeamRotated)
                {
                    // Depth references apply only when both beams are rotated. Example along the
                    // beam centre: depth 10, main H 500, secondary H 300 and offset 0 give 10 -
                    // 100 = -90, floored later; following-flange sets tf plus R instead.
                    switch (fillerData.nTopCopeSetting4Depth)
                    {
                        case (int)eSetCopeDepth.AlongBeamCenter:
                            m_dfTopCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 - dOffset;
                            break;
                        case (int)eSetCopeDepth.AtSecondaryBeam:
                            m_dfTopCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 + dMainBeamFlange - dOffset;
                            break;
                        case (int)eSetCopeDepth.AlongFollowingFlange:
                            m_dfTopCopeDepth = dSecBeamFlange + dSecBeamRadius;
                            break;
                    }
                }

            //Bottom Cope - inverted abscissa 
            AbscissaDirection1.Multiply(-1);
            // The abscissa was flipped just before, so the same test now looks at the bottom side.
            if (!Utils.autoCopeDoSomething(MainBeam, SecBeam, AbscissaDirection1, fillerData.nBottomCope, fillerData.nBottomCopeSetting4Depth, m_dfBottomCopeDepth))
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }
            else
                if (bMainBeamRotated && bSecBeamRotated)
                {
                    switch (fillerData.nBottomCopeSetting4Depth)
                    {
                        case (int)eSetCopeDepth.AlongBeamCenter:
                            m_dfBottomCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 + dOffset;
                            break;
                        case (int)eSetCopeDepth.AtSecondaryBeam:
                            m_dfBottomCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 + dMainBeamFlange + dOffset;
                            break;
                        case (int)eSetCopeDepth.AlongFollowingFlange:
                            m_dfBottomCopeDepth = dSecBeamFlange + dSecBeamRadius;
                            break;
                    }
                }
           
            // Unless both beams are rotated, a cope code of 0 clears that cope.
            if (!bMainBeamRotated || (bMainBeamRotated && !bSecBeamRotated))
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

            if (fillerData.nTopCope != 0 && fillerData.nTopCope != 1) //Not at all nor clean & slotted
            {
                m_dfTopCopeLength = 0.0;
                m_dfTopCopeDepth = 0.0;
            }
            if (fillerData.nBottomCope != 0 && fillerData.nBottomCope != 1) //Not at all nor clean & slotted
            {
                m_dfBottomCopeLength = 0.0;
                m_dfBottomCopeDepth = 0.0;
            }

            // Negative results from the adjustments above are floored at zero.
            if (m_dfTopCopeLength < 0)
                m_dfTopCopeLength = 0;
            if (m_dfTopCopeDepth < 0)
                m_dfTopCopeDepth = 0;
            if (m_dfBottomCopeLength < 0)
                m_dfBottomCopeLength = 0;
            if (m_dfBottomCopeDepth < 0)
                m_dfBottomCopeDepth = 0;

            //back to initial abscissa
            AbscissaDirection1.Multiply(-1);
        }

        /// <summary>
        /// Reads the angle profile, sets its thickness and assigns the leg lengths to each beam.
        /// </summary>
        private void getAngleData()
        {
            string strStd, strName;
            Utils.splitBeamsInternalName(ASDefaultsProvider.Instance.GetDefaultString(0, "HyperSectionW"), out strStd, out strName);

            //Create profile           primary   default
            strStd = (string)Utils.getJointParameter(m_joint, "AngleType", strStd);
            strName = (string)Utils.getJointParameter(m_joint, "AngleSize", strName);
            ProfType AngleProfileProfType = new ProfTypeClass();
            AngleProfileProfType.createProfType(strStd, strName);

            m_dfAngleThickness = AngleProfileProfType.getGeometricalData(eProfCommonData.PCD_ProfTFlange);
            int nLongAndShortLeg = (int)Utils.getJointParameter(m_joint, "LongLegSide", 0);
            // LongLegSide 1 puts the profile width on the main beam and its height on the
            // secondary; any other value swaps them.
            if (1 == nLongAndShortLeg)
            {
                m_dfLegLengthOnMain = AngleProfileProfType.getGeometricalData(eProfCommonData.kWidth);
                m_dfLegLengthOnSec = AngleProfileProfType.getGeometricalData(eProfCommonData.kProfCommonHeight);
            }
            else
            {
                m_dfLegLengthOnSec = AngleProfileProfType.getGeometricalData(eProfCommonData.kWidth);
                m_dfLegLengthOnMain = AngleProfileProfType.getGeometricalData(eProfCommonData.kProfCommonHeight);
            }
        }

        /// <summary>
        /// Lists one bolt group per bolted leg for the report, skipping groups with zero bolts.
        /// </summary>
        private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            List<BoltInfo> listBolts = new List<BoltInfo>();
            if (fillerData.nWeldedAt == 0 || fillerData.nWeldedAt == 2)
            {
                BoltInfo boltInfo = new BoltInfo();
                boltInfo.Name = AstorJointsCalculation.Instance.getBoltName(3);
                boltInfo.BoltType = fillerData.sBoltsStandard;
                boltInfo.Diameter = fillerData.dBoltDiameter;
                // Main leg: columns times rows, doubled for two angles. Example: 1 column, 3 rows
                // and two angles give 6.
                boltInfo.Number = fillerData.nHorizNoBolts * (fillerData.nGr1NoLines + fillerData.nGr2NoLines) *
                                  (fillerData.nNoAngles == 0 ? 2 : 1);
                boltInfo.Grade = fillerData.sBoltsMaterial;
                boltInfo.Assembly = fillerData.sBoltsAssembly;
                boltInfo.HoleDiameter = fillerData.dHoleTolerance;
                
                //Get Bolt Tension Stress Area
                double dummy;
                Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dummy);
                boltInfo.Area = dummy;
                if (boltInfo.Number != 0)
                    listBolts.Add(boltInfo);
            }
            if (fillerData.nWeldedAt == 0 || fillerData.nWeldedAt == 1)
            {
                BoltInfo boltInfo = new BoltInfo();
                boltInfo.Name = AstorJointsCalculation.Instance.getBoltName(4);
                boltInfo.BoltType = fillerData.sBoltsStandard;
                boltInfo.Diameter = fillerData.dBoltDiameter;
                // The secondary count is not doubled for two angles. Example: 2 columns and 3 rows
                // give 6.
                boltInfo.Number = fillerData.nHorizNoBoltsSec * (fillerData.nGr1NoLines + fillerData.nGr2NoLines);
                boltInfo.Grade = fillerData.sBoltsMaterial;
                boltInfo.Assembly = fillerData.sBoltsAssembly;
                boltInfo.HoleDiameter = fillerData.dHoleTolerance;
                
                //Get Bolt Tension Stress Area
                double dummy;
                Utils.getBoltTensileStressArea(boltInfo.BoltType, boltInfo.Diameter, out dummy);
                boltInfo.Area = dummy;
                if (boltInfo.Number != 0)
                    listBolts.Add(boltInfo);
            }
            return listBolts;
        }

        /// <summary>
        /// Returns a fixed list of joint parameter names, replacing whatever array the caller
        /// passed.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] dummy = { "AlignToSlope", "AngleLength", "AngleSize", 
                               "BoltsDiameter", "BoltsStagger", "BottomCope", 
                               "BottomCopeDepth", "BottomCopeLength", "BottomCopeSetting4Depth",
                               "BottomCopeSetting4Length", "CutBack", "HorizSetOutMain", 
                               "HorizSetOutSec", "LongLegSide", "MainHorizBackMark", 
                               "MainHorizSpacing", "MainSlotDirection", "MainSlotLength",
                               "MainSlotOffset", "MainSlottedParts", "NoAngles", 
                               "NoBoltsMainHoriz", "NoBoltsSecHoriz", "SecClearance", 
                               "SecHorizBackMark", "SecHorizSpacing", "SecSlotDirection", 
                               "SecSlotLength", "SecSlotOffset", "SecSlottedParts", 
                               "TopCope", "TopCopeDepth", "TopCopeLength", 
                               "TopCopeSetting4Depth", "TopCopeSetting4Length", "VertDistToFirstGr", 
                               "VertEdgeDist", "VertEndDist", "VertNoBoltsGr1", 
                               "VertNoBoltsGr2", "VertSetOut", "VertSetOutDist", 
                               "VertSpacingGr1", "VertSpacingGr2", "WeldedAt",
                               "WeldSizeMain", "WeldSizeSec" };

            pUsedParams = dummy;
        }

        #region Private Fields

        //Possible data to have a call from it when user is modifying the locked rule
        private StressModuleJoint m_joint;
        /// <summary>
        /// Created in CheckJoint for each run and used to format values in the report.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        //Pages
        private TorsorsDlg m_pTorsorsPage = null;
        private SimpleTorsorsDlg m_SimpleTorsorsPage = null;
        private SettingsDlg m_SettingsPage = null;

        //Settings
        private DesignSystem m_DesignSystem;

        //Standard data
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private eSteel m_Steel;
        private eDisplayOptions m_DisplayOptions;
        
        //Recalculate maximums simple
        private int m_nRecalculateSimpleMaxTorsor;

        //Load cases atributes
        private string[] m_sCaseName;
        /// <summary>
        /// Per-case moment, axial and shear values from setDefaultValues, indexed like m_sCaseName.
        /// </summary>
        private double[] m_dfM, m_dfN, m_dfV;
        /// <summary>
        /// N and V projected at the main beam for each case; most checks use these, while the welds
        /// and the slope-aligned secondary bolts use the unprojected values.
        /// </summary>
        private double[] m_dfV_proj, m_dfN_proj;

        //Parameters retrieved from joint
        private Material m_AngleMaterial;
        /// <summary>
        /// Cope sizes set by computeCopeData; checkCopedBeamStrength zeroes them for cope codes
        /// above 1.
        /// </summary>
        private double m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth;
        /// <summary>
        /// Angle data from getAngleData and computeAngleLength, read by the bolt, weld and angle
        /// checks.
        /// </summary>
        private double m_dfAngleThickness, m_dfAngleLength, m_dfLegLengthOnMain, m_dfLegLengthOnSec;    //Angle
        private List<WeldInfo> m_WeldsThickness;

        /// <summary>
        /// Index 0 holds the main beam and index 1 the secondary beam.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        #endregion
    }
}
