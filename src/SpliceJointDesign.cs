/*
 * Checks a splice joint between two beams: it loads settings, per-load-case forces, profile data
 * and plate materials into fields, reads the joint's bolt, plate and weld parameters into a
 * JointFillerData struct, and builds one bolt pattern per flange side and web side. For each load
 * case it runs bolt or weld checks chosen by the splice type and connection types, OR-combines
 * their statuses, and writes a text report plus an RTF or HTML detailed report. Most members
 * dereference m_joint, so Joint must be set first. setDefaultValues must run before the pattern
 * builders and area helpers, because they read the fields it sets.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Runtime.InteropServices;
using System;

using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using DatabaseAccess = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Utility;

using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.RunTimeManagement;

using AstSTEELAUTOMATIONLib;
using ASTCONTROLSLib;
using AstDocReport;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;

namespace EC3JointDesign
{
   [Guid("FC7635A3-B07A-4A46-91F3-49A2E1418F1F"), ComVisible(true)]
   public partial class SpliceJointDesign: INodeStressAppModule, INodeStressAppModuleExtension
   {
      /// <summary>
      /// Sets starting values for the fields. CheckJoint later replaces the settings ones through
      /// setDefaultValues. The two effort-distribution objects stay null until CheckJoint creates
      /// them. The weld list is created here so the Clear at the start of every check never meets a
      /// null list.
      /// </summary>
      public SpliceJointDesign()
      {
         m_DesignSystem = DesignSystem.Imperial;

         // Starts at 0. The host reads and writes it only through the RecalculateSimpleMaxTorsor
         // property.
         m_nRecalculateSimpleMaxTorsor = 0;

         m_BoltThreadCondition = eBoltThreadCondition.Threaded;
         m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
         m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
         m_StandardEN = eStandardEN.EN_10025;
         m_Steel = eSteel.kExposed;
         m_BoltsOption = eBoltsOption.Normal;
         m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;

         // Placeholder coefficient. setDefaultValues overwrites it by passing the stored
         // FrictionClass index to getFrictionCoefficient.
         m_dFrictionCoefficient = 0.5;

         // Zero until setDefaultValues reads the host default. The bolt pattern builders add it to
         // the bolt diameter to size holes. A pattern built before setDefaultValues therefore gets
         // holes exactly the bolt size, e.g. 20 instead of 22 for a tolerance of 2.
         m_dfHoleTolerance = 0.0;

         // Collects weld data during a check. CheckJoint clears it first and passes it to
         // EC3Utils.addWeldsThickness after the load-case loop.
         m_WeldsThickness = new List<WeldInfo>();

         m_SpliceEff_Right = null;
         m_SpliceEff_Left = null;
      }
      /// <summary>
      /// Does no cleanup. The dialog pages are released only through FreeUserPages and
      /// FreeUserTorsorsPage.
      /// </summary>
      ~SpliceJointDesign()
      {
      }
      #region INodeStressAppModule Members
      /// <summary>
      /// The host joint this module works on. InitializeDesignModuleData is the only member here
      /// that tests it for null. CheckJoint, GetLastReportFilename and the page getters dereference
      /// it directly.
      /// </summary>
      public StressModuleJoint Joint
      {
         get
         {
            return this.m_joint;
         }
         set
         {
            m_joint = value;
         }
      }

      /// <summary>
      /// A fixed display name that does not depend on the joint or its settings.
      /// </summary>
      public string ModuleName
      {
         get
         {
            return "EC3 Design";
         }
      }

      /// <summary>
      /// The getter always returns the same fixed text and the setter discards the assigned value.
      /// No standard choice is kept through this property; the EN standard actually used comes from
      /// setDefaultValues.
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

      /// <summary>
      /// Reports the design engine as available unconditionally.
      /// </summary>
      public bool DesignEngineAvailable()
      {
         return true;
      }

      /// <summary>
      /// Does no work and reports success. GetProcessingModes also flags export as unavailable, so
      /// the host is not expected to call it for real work.
      /// </summary>
      public eJointStatus ExportJoint()
      {
         eJointStatus ejsRet = eJointStatus.kJointStatusOK;
         return ejsRet;
      }

      /// <summary>
      /// Returns silently when no joint is attached. Otherwise the shared helper initializes this
      /// module's data stored on the joint.
      /// </summary>
      public void InitializeDesignModuleData()
      {
         if (this.m_joint == null)
            return;

         JointDesignUtils.Utils.InitializeEC3JointDesignData(this.m_joint, this);
      }

      /// <summary>
      /// Disposes the pages created by GetUserPages and GetUserSettingsPages and nulls the fields.
      /// A second call, or a call before the pages exist, therefore does nothing.
      /// </summary>
      public void FreeUserPages()
      {
         if (null != this.m_pTorsorsPage)
         {
            this.m_pTorsorsPage.Dispose();
            this.m_pTorsorsPage = null;
         }
         if (null != this.m_SettingsPage)
         {
            this.m_SettingsPage.Dispose();
            this.m_SettingsPage = null;
         }
      }

      /// <summary>
      /// Counterpart of GetUserTorsorsPage. It disposes that page once and clears the field, so
      /// repeated calls are harmless.
      /// </summary>
      public void FreeUserTorsorsPage()
      {
         if (null != this.m_SimpleTorsorsPage)
         {
            this.m_SimpleTorsorsPage.Dispose();
            this.m_SimpleTorsorsPage = null;
         }
      }

      /// <summary>
      /// Returns an empty name, matching the export flag cleared in GetProcessingModes.
      /// </summary>
      public string GetExportName()
      {
         return "";
      }

      /// <summary>
      /// Writes the feature name into the ref argument and reports success unconditionally.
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
      /// Empty, like GetExportName, because import is reported unavailable.
      /// </summary>
      public string GetImportName()
      {
         return "";
      }

      /// <summary>
      /// Builds the report path from the joint's module output base name. The quick report is
      /// always the .txt file. For the detailed report, the stored ReportFormat value picks the
      /// extension, with the host's JointDesignReportFormat default as fallback, and
      /// m_DetailedReportFormat is updated as a side effect.
      /// </summary>
      public string GetLastReportFilename(bool bQuickReportFilename)
      {
         string sReportFilename = "";

         if (bQuickReportFilename)
         {
            // The same base name plus .txt that CheckJoint writes its conclusion or short report
            // to.
            sReportFilename = this.m_joint.GetModuleOutputFileName(this) + ".txt";
         }
         else
         {
            int nReportFormat = (int) Utils.GetOrInitJointNSAModuleSpecificData
                (this.m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            // Only 0 selects RTF; any other stored value, e.g. 1 or an out-of-range 7, selects
            // HTML. CheckJoint sets m_DetailedReportFormat again in setDefaultValues, so this
            // assignment does not decide its output.
            if (nReportFormat == 0)
            {
               m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
               sReportFilename = this.m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            else
            {
               m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
               sReportFilename = this.m_joint.GetModuleOutputFileName(this) + ".html";
            }
         }

         return sReportFilename;
      }

      /// <summary>
      /// Only checking and the use of load cases are offered. Presizing, import and export are
      /// reported unavailable, which matches the no-op PresizeJoint, ImportJoint and ExportJoint.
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
      /// Creates the torsors dialog, links it to this module, and hands its native window handle to
      /// a rule page created by the joint. Reading Handle creates the window if it does not exist
      /// yet. The dialog stays in m_pTorsorsPage until FreeUserPages disposes it.
      /// </summary>
      public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
      {
         this.m_pTorsorsPage = new TorsorsDlg(true);
         this.m_pTorsorsPage.setJoint(this);

         RulePage rpRulePage = this.m_joint.CreateRulePage();
         rpRulePage.title = 88136;
         rpRulePage.hWnd = this.m_pTorsorsPage.Handle.ToInt32();
         pagesRet.Add(rpRulePage);
      }

      /// <summary>
      /// Same steps as GetUserPages, for the settings dialog. The sheet prompt and the page title
      /// get the same number. The dialog lives in m_SettingsPage until FreeUserPages disposes it.
      /// </summary>
      public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
      {
         pPropSheetData.SheetPrompt = 88140;

         this.m_SettingsPage = new SettingsDlg();
         this.m_SettingsPage.setJoint(this);
         RulePage rpRulePage = this.m_joint.CreateRulePage();
         rpRulePage.title = 88140;

         rpRulePage.hWnd = this.m_SettingsPage.Handle.ToInt32();
         pagesSettingsRet.Add(rpRulePage);
      }

      /// <summary>
      /// Unlike GetUserPages, this fills the page supplied by the host instead of creating and
      /// appending one. The dialog is freed by FreeUserTorsorsPage.
      /// </summary>
      public void GetUserTorsorsPage(RulePage pageRet)
      {
         this.m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
         this.m_SimpleTorsorsPage.setJoint(this);
         pageRet.hWnd = this.m_SimpleTorsorsPage.Handle.ToInt32();
      }

      /// <summary>
      /// Does no work and reports success; import is reported unavailable in GetProcessingModes.
      /// </summary>
      public eJointStatus ImportJoint()
      {
         eJointStatus ejsRet = eJointStatus.kJointStatusOK;

         return ejsRet;
      }

      /// <summary>
      /// Main check. It resets per-run state, loads settings and forces, validates the input
      /// forces, and builds the six bolt patterns. It then loops over load cases running the flange
      /// and web checks chosen by fillerData, adds summaries and writes the reports. The returned
      /// status is the OR of every check's state, starting from kJointStatusOK.
      /// </summary>
      public eJointStatus CheckJoint()
      {
         // Emptied first so welds recorded by a previous run do not reach this run's report.
         m_WeldsThickness.Clear();
         eJointStatus ejsRet = eJointStatus.kJointStatusOK;

         // A splice needs exactly two input objects. With any other count the method returns OK at
         // once and writes no report. The guard also protects setDefaultValues and the indexing of
         // InputObjects[0] and [1] below.
         if ((int) this.m_joint.InputObjects.Count != 2)
            return ejsRet;

         ejsRet = eJointStatus.kJointStatusOK;

         // The report formats its values with a units manager built from the joint's units.
         JointDesignReport Report = new JointDesignReport(new UnitsManager(this.m_joint.Units));
         Report.Name = Prompts.Instance["SpliceJoint_ReportTitle"];

         bool bNothing;
         // Must come before everything below. It fills the force arrays, case names, profile data,
         // materials, hole tolerance and design system that the report helpers, pattern builders
         // and checks read. Passing true makes it read plate materials and reinforcement
         // thicknesses from the created plates. The load-case-name flag it returns is not used
         // here.
         setDefaultValues(true, out bNothing);

         // Input 1 is treated as the right side and input 0 as the left. This is the same pairing
         // as m_ProfilesData[1] and [0] in the right and left helpers.
         m_SpliceEff_Right = new SpliceJointEffortDistribution(this.m_joint.InputObjects[1] as IBeam);
         m_SpliceEff_Left = new SpliceJointEffortDistribution(this.m_joint.InputObjects[0] as IBeam);

         // GenericString returns this field, so it must be set before any Format call, such as the
         // load-case title in the loop below.
         m_UnitFormattableString = new UnitFormattableString(new UnitsManager(this.m_joint.Units));

         Report.SubTitle = Prompts.Instance["Standard"];
         Report.AddDescription(Prompts.Instance["SpliceJoint_ReportTitle"] + " " + Prompts.Instance["Description"]);
         // Both connected elements are labelled with the same database prompt followed by 1 or 2.
         JointDesignUtils.UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, 
                                 new List<string>(new string[] { DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", 
                                    DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" }));
         JointDesignUtils.UtilsBase.addForcesAtEdges();
         JointDesignUtils.UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);

         // If the force check fails, the method stops here and returns OK without writing any
         // report file.
         if (JointDesignUtils.UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName) == false)
            return eJointStatus.kJointStatusOK;

         JointDesignUtils.UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
         JointDesignUtils.UtilsBase.addJointDetailPictures(Report, this.m_joint, this, m_DetailedReportFormat, "EC3SpliceJoint_NSAModule");

         // The struct is filled in place through ref. Every value falls back to a default when the
         // joint lacks that parameter.
         JointFillerData fillerData = new JointFillerData();
         readFillerData(ref fillerData);

         // Zero-sized placeholders. Each is replaced through the out parameter of the matching
         // builder below, which reads m_dfHoleTolerance and m_DesignSystem set by
         // setDefaultValues.
         RectangularBoltPattern BoltPatternLeftTopFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
         RectangularBoltPattern BoltPatternLeftBottomFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
         RectangularBoltPattern BoltPatternRightTopFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
         RectangularBoltPattern BoltPatternRightBottomFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
         RectangularBoltPattern BoltPatternWebLeft = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
         RectangularBoltPattern BoltPatternWebRight = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
         getBoltPatternOnRightTopFlange(fillerData, out BoltPatternRightTopFlange);
         getBoltPatternOnLeftTopFlange(fillerData, out BoltPatternLeftTopFlange);
         getBoltPatternOnRightBottomFlange(fillerData, out BoltPatternRightBottomFlange);
         getBoltPatternOnLeftBottomFlange(fillerData, out BoltPatternLeftBottomFlange);
         getBoltPatternOnWebRight(fillerData, out BoltPatternWebRight);
         getBoltPatternOnWebLeft(fillerData, out BoltPatternWebLeft);
         // One pass per load case. i indexes the parallel arrays m_sCaseName, m_dfM, m_dfN and
         // m_dfV.
         for (int i = 0; i < m_sCaseName.Length; ++i)
         {
            Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
            // Splice types 1, 3 and 4 include the top flange; types 1, 3 and 5 include the bottom
            // flange. For example, type 4 checks the top flange and the web but not the bottom
            // flange. Type 0, the default, checks only the web.
            if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 4)
            {
               // Connection type 1 or 3 welds the right (2nd beam) side and 2 or 3 welds the left
               // (1st beam) side; any other value uses bolts. So 0 bolts both sides and 3 welds
               // both.
               if (fillerData.nFlangePlateConnectionTypeTop == 1 || fillerData.nFlangePlateConnectionTypeTop == 3)
                  ejsRet |= checkWeldsOnFlange(Report, BoltPatternRightTopFlange, ref fillerData, i, true, true);
               else
                  ejsRet |= checkBoltsOnFlange(Report, BoltPatternRightTopFlange, ref fillerData, i, true, true);
               if (fillerData.nFlangePlateConnectionTypeTop == 2 || fillerData.nFlangePlateConnectionTypeTop == 3)
                  ejsRet |= checkWeldsOnFlange(Report, BoltPatternRightTopFlange, ref fillerData, i, true, false);
               else
                  ejsRet |= checkBoltsOnFlange(Report, BoltPatternLeftTopFlange, ref fillerData, i, true, false);
            }

            if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 5)
            {
               // Same decoding as the top flange, read from nFlangePlateConnectionTypeBottom.
               if (fillerData.nFlangePlateConnectionTypeBottom == 1 || fillerData.nFlangePlateConnectionTypeBottom == 3)
                  ejsRet |= checkWeldsOnFlange(Report, BoltPatternRightBottomFlange, ref fillerData, i, false, true);
               else
                  ejsRet |= checkBoltsOnFlange(Report, BoltPatternRightBottomFlange, ref fillerData, i, false, true);
               if (fillerData.nFlangePlateConnectionTypeBottom == 2 || fillerData.nFlangePlateConnectionTypeBottom == 3)
                  ejsRet |= checkWeldsOnFlange(Report, BoltPatternLeftBottomFlange, ref fillerData, i, false, false);
               else
                  ejsRet |= checkBoltsOnFlange(Report, BoltPatternLeftBottomFlange, ref fillerData, i, false, false);
            }

            if (fillerData.nTypeOfSplice != 3) // connection type is not of sandwich type
            {
               // For the web, type 0 bolts both sides, 1 welds the right side and bolts the left,
               // and 2 bolts the right side and welds the left. GetBoltProperties uses the same
               // mapping when it lists the web bolts.
               if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 2)
                  ejsRet |= checkBoltsOnWeb(Report, BoltPatternWebRight, ref fillerData, i, true);
               else
                  ejsRet |= checkWeldsOnWeb(Report, BoltPatternWebRight, ref fillerData, i, true);
               if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 1)
                  ejsRet |= checkBoltsOnWeb(Report, BoltPatternWebLeft, ref fillerData, i, false);
               else
                  ejsRet |= checkWeldsOnWeb(Report, BoltPatternWebLeft, ref fillerData, i, false);
            }
         }

         // Runs after all load cases. It stores the capacity parameters on the joint and appends
         // the weld, bolt and conclusion sections; the conclusion reflects the combined status.
         JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(this.m_joint, this, Report);
         EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
         // The bolt summary is built from the same fillerData and branching, so welded sides get
         // no bolt entry.
         EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), false);
         JointDesignUtils.UtilsBase.addConclusion(Report, ejsRet);

         // Formula display follows the DisplayOptions setting read in setDefaultValues. MathML and
         // Greek letters are switched on unconditionally.
         Report.SetDisplayFormula(m_DisplayOptions);
         Report.SetSupportMathMl(true);
         Report.SetSupportGreekLetters(true);

         // Both branches write the same .txt path: a short report for any non-text conclusion
         // format, otherwise the conclusion report. GetLastReportFilename(true) returns this path.
         if (m_ConclusionReportFormat != eTextReportFormat.kTxtReportFormat)
            Report.GenerateShortReport(this.m_joint.GetModuleOutputFileName(this) + ".txt");
         else
            Report.GenerateConclusionReport(this.m_joint.GetModuleOutputFileName(this) + ".txt");
         // The detailed report goes to .rtf only for the RTF format. Every other value writes
         // .html, using the same base name that GetLastReportFilename builds.
         if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
            Report.GenerateDetailedRTFReport(this.m_joint.GetModuleOutputFileName(this) + ".rtf");
         else
            Report.GenerateDetailedReport(this.m_joint.GetModuleOutputFileName(this) + ".html");

         return ejsRet;
      }

      /// <summary>
      /// Does no work and reports success; presizing is reported unavailable.
      /// </summary>
      public eJointStatus PresizeJoint()
      {
         eJointStatus ejsRet = eJointStatus.kJointStatusOK;

         return ejsRet;
      }
      #endregion
      #region INodeStressAppModuleExtension
      /// <summary>
      /// Plain storage for the host; this class applies no rule to the value.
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
      #endregion
      /// <summary>
      /// Short alias for the formatter that CheckJoint creates. It is null until then, so report
      /// code that formats through it works only during or after a check.
      /// </summary>
      private UnitFormattableString GenericString
      {
         get
         {
            return m_UnitFormattableString;
         }
      }

      /// <summary>
      /// Loads everything the checks read from the joint: formatting settings, per-case forces,
      /// profile data of both beams, and plate materials. bShowLoadCaseName comes back false only
      /// when the single load case is a SimpleMax one. With bUsedForChecking false, the plate scan
      /// is skipped and every plate material stays the host default.
      /// </summary>
      private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
      {
         bShowLoadCaseName = true;

         // FORMATTING
         m_DesignSystem = DesignSystem.Imperial;
         // The Imperial value is only a fallback, kept when the helper leaves the ref argument
         // unchanged.
         JointDesignUtils.Utils.getDesignSystem(this.m_joint, ref m_DesignSystem);

         // Each setting is read by key through GetOrInitJointNSAModuleSpecificData, with 0 or a
         // host default as fallback. The stored integer is cast directly to its enum.
         m_BoltThreadCondition = (eBoltThreadCondition)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "BoltThreadCondition", 0);
         m_ConclusionReportFormat = (eTextReportFormat) JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
         m_DetailedReportFormat = (eDetailedReportFormat) JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
         m_StandardEN = (eStandardEN)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "StandardEN", 0);
         m_BoltsOption = (eBoltsOption)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "BoltsOption", 0);         
         m_SlipResistant = (eSlipResistant) JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "SlipResistant", 0);         
         // m_Steel is read from the key "Exposed", not from a key matching the field's name.
         m_Steel = (eSteel)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
             (this.m_joint, this, "Exposed", 0);
         // The stored friction class is an integer index. getFrictionCoefficient maps it to the
         // coefficient that replaces the constructor's 0.5.
         int iFriction = (int) JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
               (this.m_joint, this, "FrictionClass", 0);
         m_dFrictionCoefficient = JointDesignUtils.Utils.getFrictionCoefficient(iFriction);
         m_DisplayOptions = (eDisplayOptions) JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData
               (this.m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

         // JOINT EFFORTS
         JointDesignUtils.Utils.computeTheEfforts(this.m_joint, this.m_joint.GetJointNSAModuleLoadingCases(this), this.m_joint.
            UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
         // A lone case whose name starts with SimpleMax hides load case names. Two or more cases
         // always show them.
         if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
            bShowLoadCaseName = false;

         // JOINT CHARACTERISTICS
         AstSTEELAUTOMATIONLib.IPoint3d spliceIntersectionPoint;
         // Both profiles are described relative to the same intersection point of the input
         // objects, so the left and right data share one reference.
         JointDesignUtils.Utils.getIntersectionPoint(this.m_joint.InputObjects, out spliceIntersectionPoint, null);
         // Exactly two entries, matching the two inputs CheckJoint requires: index 0 is the first
         // (left) beam and index 1 the second (right).
         m_ProfilesData = new ProfileData[2];
         for (int i = 0; i < 2; i++)
         {
            m_ProfilesData[i] = new ProfileData(this.m_joint.InputObjects[i] as IBeam, spliceIntersectionPoint);
         }

         // JOINT MATERIALS
         string sDefaultMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
         string sTopFlangePlateMaterial = sDefaultMaterial, sBottomFlangePlateMaterial = sDefaultMaterial, sWebPlateMaterial = sDefaultMaterial;
         string sTopInnerPlateMaterial = sDefaultMaterial, sBottomInnerPlateMaterial = sDefaultMaterial;
         // The hole tolerance comes from the host defaults, not from the joint parameters, so
         // every joint checked here uses the same value.
         m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
         // Each pair of role names maps to one material, so if both plates of a pair exist, the
         // one later in CreatedObjects wins. Plate#3 and Plate#4 give the left and right
         // reinforcement thicknesses. When those plates are absent, the fields keep their earlier
         // values (0 on a new instance).
         if (bUsedForChecking)
         {
            for (int i = 0; i < this.m_joint.CreatedObjects.Count; i++)
            {
               string sRole = this.m_joint.CreatedObjects[i].RoleObject.Name.ToString();
               if (sRole == "Plate#13" || sRole == "Plate#9")
                  sTopFlangePlateMaterial = (this.m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
               else if (sRole == "Plate#14" || sRole == "Plate#10")
                  sBottomFlangePlateMaterial = (this.m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
               else if (sRole == "Plate#5" || sRole == "Plate#6")
                  sTopInnerPlateMaterial = (this.m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
               else if (sRole == "Plate#7" || sRole == "Plate#8")
                  sBottomInnerPlateMaterial = (this.m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
               else if (sRole == "Plate#11" || sRole == "Plate#12")
                  sWebPlateMaterial = (this.m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
               else if (sRole == "Plate#3")
                  dThicknessLeftReinforcementPlate = (this.m_joint.CreatedObjects[i] as IPlate).Thickness;
               else if (sRole == "Plate#4")
                  dThicknessRightReinforcementPlate = (this.m_joint.CreatedObjects[i] as IPlate).Thickness;
            }
         }
         // Material objects are built from the names. A role plate that was never found keeps the
         // default material's properties.
         m_TopFlangePlateMaterial = new Material(sTopFlangePlateMaterial);
         m_BottomFlangePlateMaterial = new Material(sBottomFlangePlateMaterial);
         m_TopInnerPlateMaterial = new Material(sTopInnerPlateMaterial);
         m_BottomInnerPlateMaterial = new Material(sBottomInnerPlateMaterial);
         m_WebPlateMaterial = new Material(sWebPlateMaterial);
      }

      /// <summary>
      /// Builds the pattern of the top flange plate on the 2nd (right) beam. The flange row count
      /// is doubled into the pattern's column direction, with the two groups separated by the gauge
      /// distance. The beam-side columns go into the row direction. Spacing arrays are filled from
      /// index 1. Example with 2 rows: IntermedDistCols[1] gets the intermediate spacing, [2] the
      /// gauge, [3] the intermediate spacing again, giving four bolt lines.
      /// </summary>
      private void getBoltPatternOnRightTopFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols2ndBeamTop, fillerData.nFlangeBoltsNoRowsTop * 2,
                                                      fillerData.dFlangeBoltsDiameterTop, 2);
         // The 2nd-beam end distance is used for both top and bottom edges and the distance from
         // the flange edges for both sides, so the margins are symmetric.
         BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist2ndBeamTop;
         BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist2ndBeamTop;
         BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
         BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; ++i)
            BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistTop;
         BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsGaugeDistTop;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; ++i)
            BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsIntermDistTop;
         for (int i = 1; i < fillerData.nFlangeBoltsNoCols2ndBeamTop; ++i)
            BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
         // Both hole entries are round holes of bolt diameter plus tolerance with no offset. For
         // example, a 20 bolt with tolerance 2 gives 22 by 22 holes.
         for (int i = 0; i < 2; ++i)
         {
            BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = 0.0;
         }
      }

      /// <summary>
      /// Same layout as the right top flange, but with the 1st (left) beam's column count, end
      /// distance and column spacing.
      /// </summary>
      private void getBoltPatternOnLeftTopFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols1stBeamTop, fillerData.nFlangeBoltsNoRowsTop * 2,
                                                      fillerData.dFlangeBoltsDiameterTop, 2);
         BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist1stBeamTop;
         BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist1stBeamTop;
         BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
         BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; ++i)
            BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistTop;
         BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsGaugeDistTop;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; ++i)
            BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsIntermDistTop;
         for (int i = 1; i < fillerData.nFlangeBoltsNoCols1stBeamTop; ++i)
            BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist1stBeamTop;
         for (int i = 0; i < 2; ++i)
         {
            BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = 0.0;
         }
      }

      /// <summary>
      /// Same layout as the right top flange, built from the bottom-flange values of the 2nd beam.
      /// </summary>
      private void getBoltPatternOnRightBottomFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols2ndBeamBottom, fillerData.nFlangeBoltsNoRowsBottom * 2,
                                                      fillerData.dFlangeBoltsDiameterBottom, 2);
         BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist2ndBeamBottom;
         BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist2ndBeamBottom;
         BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
         BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; ++i)
            BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistBottom;
         BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsGaugeDistBottom;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; ++i)
            BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsIntermDistBottom;
         for (int i = 1; i < fillerData.nFlangeBoltsNoCols2ndBeamBottom; ++i)
            BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
         for (int i = 0; i < 2; ++i)
         {
            BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = 0.0;
         }
      }

      /// <summary>
      /// Bottom-flange values of the 1st beam; otherwise the same layout as the other flange
      /// patterns.
      /// </summary>
      private void getBoltPatternOnLeftBottomFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols1stBeamBottom, fillerData.nFlangeBoltsNoRowsBottom * 2,
                                                      fillerData.dFlangeBoltsDiameterBottom, 2);
         BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist1stBeamBottom;
         BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist1stBeamBottom;
         BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
         BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; ++i)
            BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistBottom;
         BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsGaugeDistBottom;
         for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; ++i)
            BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsIntermDistBottom;
         for (int i = 1; i < fillerData.nFlangeBoltsNoCols1stBeamBottom; ++i)
            BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
         for (int i = 0; i < 2; ++i)
         {
            BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = 0.0;
         }
      }

      /// <summary>
      /// Builds the 2nd-beam web pattern. Unlike the flange patterns, rows are not doubled and
      /// there is no gauge gap. Web rows use dWebBoltsIntermDist and the 2nd-beam columns use their
      /// own spacing. The distance from the plate edges goes to top and bottom, and the 2nd-beam
      /// end distance to both sides.
      /// </summary>
      private void getBoltPatternOnWebRight(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nWebBoltsNoRows, fillerData.nWebBoltsNoCols2ndBeam,
                                                      fillerData.dWebBoltsDiameter, 2);

         BoltPattern.evT = fillerData.dWebBoltsEdgeDistFromEdges;
         BoltPattern.evB = fillerData.dWebBoltsEdgeDistFromEdges;
         BoltPattern.ehL = fillerData.dWebBoltsEdgeDist2ndBeam;
         BoltPattern.ehR = fillerData.dWebBoltsEdgeDist2ndBeam;
         for (int i = 1; i < fillerData.nWebBoltsNoRows; ++i)
            BoltPattern.IntermedDistRows[i] = fillerData.dWebBoltsIntermDist;
         for (int i = 1; i < fillerData.nWebBoltsNoCols2ndBeam; ++i)
            BoltPattern.IntermedDistCols[i] = fillerData.dWebBoltsIntermDist2ndBeam;
         for (int i = 0; i < 2; ++i)
         {
            BoltPattern.Hole.HorizLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = 0.0;
         }
      }

      /// <summary>
      /// Left-web counterpart, using the 1st beam's column count, end distance and column spacing.
      /// </summary>
      private void getBoltPatternOnWebLeft(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nWebBoltsNoRows, fillerData.nWebBoltsNoCols1stBeam,
                                                      fillerData.dWebBoltsDiameter, 2);

         BoltPattern.evT = fillerData.dWebBoltsEdgeDistFromEdges;
         BoltPattern.evB = fillerData.dWebBoltsEdgeDistFromEdges;
         BoltPattern.ehL = fillerData.dWebBoltsEdgeDist1stBeam;
         BoltPattern.ehR = fillerData.dWebBoltsEdgeDist1stBeam;
         for (int i = 1; i < fillerData.nWebBoltsNoRows; ++i)
            BoltPattern.IntermedDistRows[i] = fillerData.dWebBoltsIntermDist;
         for (int i = 1; i < fillerData.nWebBoltsNoCols1stBeam; ++i)
            BoltPattern.IntermedDistCols[i] = fillerData.dWebBoltsIntermDist1stBeam;
         for (int i = 0; i < 2; ++i)
         {
            BoltPattern.Hole.HorizLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.VertLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
            BoltPattern.Hole.HorizOffset[i] = 0.0;
            BoltPattern.Hole.VertOffset[i] = 0.0;
         }
      }

      /// <summary>
      /// Reads every bolt, plate, weld and layout parameter of the joint by name, each with a
      /// fallback. Order matters: bolt diameters are read before the distances whose defaults are
      /// multiples of them. Example: with diameter 20 and no stored distances, edge, plane and
      /// gauge distances become 40 and intermediate spacings 60.
      /// </summary>
      private void readFillerData(ref JointFillerData fillerData)
      {
         fillerData.sWebBoltsStandard = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
         fillerData.sWebBoltsMaterial = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
         fillerData.sWebBoltsSet = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
         fillerData.dWebBoltsDiameter = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
         fillerData.dWebBoltsEdgeDist1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsEdgeDist1stBeam", 2 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsIntermDist1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsIntermDist1stBeam", 3 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsPlaneDist1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsPlaneDist1stBeam", 2 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsEdgeDistFromEdges = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsEdgeDistFromEdges", 2 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsIntermDist = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsIntermDist", 3 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsEdgeDist2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsEdgeDist2ndBeam", 2 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsIntermDist2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsIntermDist2ndBeam", 3 * fillerData.dWebBoltsDiameter);
         fillerData.dWebBoltsPlaneDist2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsPlaneDist2ndBeam", 2 * fillerData.dWebBoltsDiameter);
         // Counts default to a 2 by 2 web pattern on each beam side.
         fillerData.nWebBoltsNoCols1stBeam = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsNoCols1stBeam", 2);
         fillerData.nWebBoltsNoRows = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsNoRows", 2);
         fillerData.nWebBoltsNoCols2ndBeam = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebBoltsNoCols2ndBeam", 2);
         // Plate geometry, alignment and the distance-relation flag default to 0 when absent.
         fillerData.dDistWebPlateFromTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "DistWebPlateFromTop", 0);
         fillerData.dLengthWebPlate1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "LengthWebPlate1stBeam", 0);
         fillerData.dLengthWebPlate2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "LengthWebPlate2ndBeam", 0);
         fillerData.dWidthWebPlate = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WidthWebPlate", 0);
         // Read before the flange plate sizes below, because their fallbacks use it.
         fillerData.dThicknessWebPlate = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ThicknessWebPlate", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
         fillerData.nWebPlateConnectionType = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebPlateConnectionType", 0);
         fillerData.nWebPlateSide = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebPlateSide", 0);
         fillerData.nWebPlateAlignment = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebPlateAlignment", 0);
         fillerData.nDistanceRelation = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "DistanceRelation", 0);
         fillerData.sFlangeBoltsStandardTop = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsStandardTop", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
         fillerData.sFlangeBoltsMaterialTop = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsMaterialTop", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
         fillerData.sFlangeBoltsSetTop = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsSetTop", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
         fillerData.dFlangeBoltsDiameterTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsDiameterTop", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
         // Flange defaults are two columns per beam and one row, i.e. 2 × 1 × 2 = 4 bolts per beam
         // side once the row count is doubled in the pattern.
         fillerData.nFlangeBoltsNoCols1stBeamTop = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoCols1stBeamTop", 2);
         fillerData.nFlangeBoltsNoCols2ndBeamTop = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoCols2ndBeamTop", 2);
         fillerData.nFlangeBoltsNoRowsTop = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoRowsTop", 1);
         fillerData.dFlangeBoltsEdgeDist1stBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsEdgeDist1stBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsIntermDist1stBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsIntermDist1stBeamTop", 3 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsPlaneDist1stBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsPlaneDist1stBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsEdgeDistFromEdgesTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsEdgeDistFromEdgesTop", 2 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsIntermDistTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsIntermDistTop", 3 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsGaugeDistTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsGaugeDistTop", 2 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsEdgeDist2ndBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsEdgeDist2ndBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsIntermDist2ndBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsIntermDist2ndBeamTop", 3 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.dFlangeBoltsPlaneDist2ndBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsPlaneDist2ndBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
         fillerData.sFlangeBoltsStandardBottom = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsStandardBottom", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
         fillerData.sFlangeBoltsMaterialBottom = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsMaterialBottom", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
         fillerData.sFlangeBoltsSetBottom = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsSetBottom", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
         fillerData.dFlangeBoltsDiameterBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsDiameterBottom", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
         fillerData.nFlangeBoltsNoCols1stBeamBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoCols1stBeamBottom", 2);
         fillerData.nFlangeBoltsNoCols2ndBeamBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoCols2ndBeamBottom", 2);
         fillerData.nFlangeBoltsNoRowsBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoRowsBottom", 1);
         fillerData.nFlangeBoltsNoCols1stBeamBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoCols1stBeamBottom", 2);
         fillerData.nFlangeBoltsNoCols2ndBeamBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoCols2ndBeamBottom", 2);
         fillerData.nFlangeBoltsNoRowsBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsNoRowsBottom", 1);
         fillerData.dFlangeBoltsEdgeDist1stBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsEdgeDist1stBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsIntermDist1stBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsIntermDist1stBeamBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsPlaneDist1stBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsPlaneDist1stBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsEdgeDistFromEdgesBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsEdgeDistFromEdgesBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsIntermDistBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsIntermDistBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsGaugeDistBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsGaugeDistBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsEdgeDist2ndBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsEdgeDist2ndBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsIntermDist2ndBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsIntermDist2ndBeamBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
         fillerData.dFlangeBoltsPlaneDist2ndBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangeBoltsPlaneDist2ndBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
         // Flange plate thickness and width fall back to the web plate thickness read above, so a
         // missing width equals that thickness.
         fillerData.dFlangePlateThicknessTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateThicknessTop", fillerData.dThicknessWebPlate);
         fillerData.dFlangePlateThicknessBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateThicknessBottom", fillerData.dThicknessWebPlate);
         fillerData.dFlangePlateWidthTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateWidthTop", fillerData.dThicknessWebPlate);
         fillerData.dFlangePlateWidthBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateWidthBottom", fillerData.dThicknessWebPlate);
         // Option flags. The area, strength and reduction helpers treat only 1 as on for inner
         // plates and reinforcement plates.
         fillerData.nWebReinforcedPlate = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebReinforcedPlate", 0);
         fillerData.nCreateInnerPlates = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "CreateInnerPlates", 0);
         fillerData.dInnerPlatesThicknessTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesThicknessTop", 0);
         fillerData.dInnerPlatesThicknessBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesThicknessBottom", 0);
         fillerData.dInnerPlatesWidthTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesWidthTop", 0);
         fillerData.dInnerPlatesWidthBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesWidthBottom", 0);
         fillerData.dInnerPlatesDistFromEdgeTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesDistFromEdgeTop", 0);
         fillerData.dInnerPlatesDistFromEdgeBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesDistFromEdgeBottom", 0);
         fillerData.dInnerPlatesDistFromEdge1stBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesDistFromEdge1stBeamTop", 0);
         fillerData.dInnerPlatesDistFromEdge2ndBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesDistFromEdge2ndBeamTop", 0);
         fillerData.dInnerPlatesDistFromEdge1stBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesDistFromEdge1stBeamBottom", 0);
         fillerData.dInnerPlatesDistFromEdge2ndBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesDistFromEdge2ndBeamBottom", 0);
         fillerData.nWebPlateConnectionType = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WebPlateConnectionType", 0);
         // Connection types default to 0, which means bolts on both sides; other values select
         // welds per side as decoded in CheckJoint.
         fillerData.nFlangePlateConnectionTypeTop = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateConnectionTypeTop", 0);
         fillerData.nFlangePlateConnectionTypeBottom = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateConnectionTypeBottom", 0);
         fillerData.dWeldsWebPlate1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WeldsWebPlate1stBeam", 0);
         fillerData.dWeldsWebPlate2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WeldsWebPlate2ndBeam", 0);
         fillerData.dWeldsTopFlangePlate1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WeldsTopFlangePlate1stBeam", 0);
         fillerData.dWeldsTopFlangePlate2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WeldsTopFlangePlate2ndBeam", 0);
         fillerData.dWeldsBottomFlangePlate1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WeldsBottomFlangePlate1stBeam", 0);
         fillerData.dWeldsBottomFlangePlate2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "WeldsBottomFlangePlate2ndBeam", 0);
         fillerData.dFlangePlateDistFromEdgeTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateDistFromEdgeTop", 0);
         fillerData.dFlangePlateDistFromEdgeBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateDistFromEdgeBottom", 0);
         fillerData.dFlangePlateLength1stBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateLength1stBeamTop", 0);
         fillerData.dFlangePlateLength2ndBeamTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateLength2ndBeamTop", 0);
         fillerData.dFlangePlateLength1stBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateLength1stBeamBottom", 0);
         fillerData.dFlangePlateLength2ndBeamBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "FlangePlateLength2ndBeamBottom", 0);
         fillerData.dInnerPlatesLengthTop = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesLengthTop", 0);
         fillerData.dInnerPlatesLengthBottom = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "InnerPlatesLengthBottom", 0);
         fillerData.dGapTo1stBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "GapTo1stBeam", 0);
         fillerData.dGapTo2ndBeam = (double)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "GapTo2ndBeam", 0);
         fillerData.nZigZagWebBeam1 = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ZigZagWebBeam1", 0);
         fillerData.nZigZagWebBeam2 = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ZigZagWebBeam2", 0);
         fillerData.nZigZagFlangeTopBeam1 = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ZigZagFlangeTopBeam1", 0);
         fillerData.nZigZagFlangeTopBeam2 = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ZigZagFlangeTopBeam2", 0);
         fillerData.nZigZagFlangeDownBeam1 = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ZigZagFlangeDownBeam1", 0);
         fillerData.nZigZagFlangeDownBeam2 = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "ZigZagFlangeDownBeam2", 0);
         // With the default 0, neither flange is checked and only the web checks run.
         fillerData.nTypeOfSplice = (int)JointDesignUtils.Utils.getJointParameter(this.m_joint,
                                          "TypeOfSplice", 0);
      }

      /// <summary>
      /// Computes the offsets of the top flange bolt group on the 2nd beam. The group reaches (rows
      /// − 1) × spacing + gauge / 2 from the centre. What remains of W / 2 after the edge distance
      /// is returned as both top and bottom offset. Example: W 300, edge 30, 2 rows, spacing 50,
      /// gauge 80 give 90 and 150 − 30 − 90 = 30. The column flag is always true.
      /// </summary>
      private void getEdgeDistancesRightTopFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
      {
         double dWebHeightAdjustedWithPlateThickness = m_ProfilesData[1].W;
         double dSumOfBoltsOffset = (fillerData.nFlangeBoltsNoRowsTop - 1) * fillerData.dFlangeBoltsIntermDistTop + fillerData.dFlangeBoltsGaugeDistTop / 2; // top
         dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dSumOfBoltsOffset;
         dLeftOff = fillerData.dFlangeBoltsPlaneDist2ndBeamTop;
         dBottomOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dSumOfBoltsOffset; // top
         bColumnSituation = true;
      }

      /// <summary>
      /// 1st-beam top variant. The group extent uses the bottom-flange row count, spacing and
      /// gauge, while the edge and plane distances are the 1st-beam top-flange values.
      /// </summary>
      private void getEdgeDistancesLeftTopFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
      {
         double dWebHeightAdjustedWithPlateThickness = m_ProfilesData[0].W;
         double dSumOfBoltsOffset = (fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom + fillerData.dFlangeBoltsGaugeDistBottom / 2; // bottom
         dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dSumOfBoltsOffset;
         dLeftOff = fillerData.dFlangeBoltsPlaneDist1stBeamTop;
         dBottomOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dSumOfBoltsOffset; // bottom
         bColumnSituation = true;
      }

      /// <summary>
      /// Same arithmetic as the top variant, using the bottom-flange values of the 2nd beam and its
      /// profile W.
      /// </summary>
      private void getEdgeDistancesRightBottomFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
      {
         double dWebHeightAdjustedWithPlateThickness = m_ProfilesData[1].W;
         double dSumOfBoltsOffset = (fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom + fillerData.dFlangeBoltsGaugeDistBottom / 2; // bottom
         dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dSumOfBoltsOffset;
         dLeftOff = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom;
         dBottomOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dSumOfBoltsOffset; // bottom
         bColumnSituation = true;
      }

      /// <summary>
      /// Same arithmetic, using the bottom-flange values of the 1st beam and its profile W.
      /// </summary>
      private void getEdgeDistancesLeftBottomFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
      {
         double dWebHeightAdjustedWithPlateThickness = m_ProfilesData[0].W;
         double dSumOfBoltsOffset = (fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom + fillerData.dFlangeBoltsGaugeDistBottom / 2; // bottom
         dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dSumOfBoltsOffset;
         dLeftOff = fillerData.dFlangeBoltsPlaneDist1stBeamBottom;
         dBottomOff = dWebHeightAdjustedWithPlateThickness / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dSumOfBoltsOffset; // bottom
         bColumnSituation = true;
      }

      /// <summary>
      /// Places the web bolt group in the 2nd beam's height H. The group spans (rows − 1) ×
      /// spacing. For alignment 2 or 3 the top offset is measured from the top; otherwise the group
      /// is centred on H and then shifted. The bottom offset is what remains of H. Example: H 400,
      /// 3 rows at 70 give a span of 140; centred with no shift, top = 200 − 70 = 130 and bottom =
      /// 400 − 130 − 140 = 130.
      /// </summary>
      private void getEdgeDistancesRightWebPlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
      {
         double dWebWidthAdjustedWithPlateThickness = m_ProfilesData[1].W;
         double dWebHeightAdjustedWithPlateThickness = m_ProfilesData[1].H;
         double dSumOfBoltsOffset = (fillerData.nWebBoltsNoRows - 1) * fillerData.dWebBoltsIntermDist;
         if (fillerData.nDistanceRelation == 1)
         {// distance is measured from top to the center if the joint line connects the bolt pattern
            if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) // Aligned with the tops of the connected sections
               dTopOff = fillerData.dDistWebPlateFromTop;
            else // Centered on section length
               dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - dSumOfBoltsOffset / 2 + fillerData.dDistWebPlateFromTop;
            dBottomOff = dWebHeightAdjustedWithPlateThickness - dTopOff - dSumOfBoltsOffset; // bottom
         }
         else
         {// distance is measured from top to the first bolt
            // In this case the given distance stops at the plate edge, so for aligned plates the
            // edge distance is added to reach the first bolt. The centred case is the same as in
            // the other branch.
            if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) // Aligned with the tops of the connected sections
               dTopOff = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
            else // Centered on section length
               dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - dSumOfBoltsOffset / 2 + fillerData.dDistWebPlateFromTop;
            dBottomOff = dWebHeightAdjustedWithPlateThickness - dTopOff - dSumOfBoltsOffset; // bottom
         }
         // The left offset is the 2nd-beam plane distance whatever the alignment or distance
         // relation.
         dLeftOff = fillerData.dWebBoltsPlaneDist2ndBeam;
         bColumnSituation = true;
      }

      /// <summary>
      /// Left-web counterpart, using the 1st beam's profile H and plane distance.
      /// </summary>
      private void getEdgeDistancesLeftWebPlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
      {
         double dWebWidthAdjustedWithPlateThickness = m_ProfilesData[0].W;
         double dWebHeightAdjustedWithPlateThickness = m_ProfilesData[0].H;
         double dSumOfBoltsOffset = (fillerData.nWebBoltsNoRows - 1) * fillerData.dWebBoltsIntermDist;
         if (fillerData.nDistanceRelation == 1)
         {// distance is measured from top to the center if the joint line connects the bolt pattern
            if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) // Aligned with the tops of the connected sections
               dTopOff = fillerData.dDistWebPlateFromTop;
            else // Centered on section length
               dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - dSumOfBoltsOffset / 2 + fillerData.dDistWebPlateFromTop;
            dBottomOff = dWebHeightAdjustedWithPlateThickness - dTopOff - dSumOfBoltsOffset; // bottom
         }
         else
         {// distance is measured from top to the first bolt
            if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) // Aligned with the tops of the connected sections
               dTopOff = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
            else // Centered on section length
               dTopOff = dWebHeightAdjustedWithPlateThickness / 2 - dSumOfBoltsOffset / 2 + fillerData.dDistWebPlateFromTop;
            dBottomOff = dWebHeightAdjustedWithPlateThickness - dTopOff - dSumOfBoltsOffset; // bottom
         }
         dLeftOff = fillerData.dWebBoltsPlaneDist1stBeam;
         bColumnSituation = true;
      }

      /// <summary>
      /// Checks the web plate against the shear force of load case nTorsorsIndex in up to three
      /// steps: gross shear yield, net shear ultimate and, only for bolted plates, block tearing.
      /// All resistances are scaled by the number of identical connected objects. Each step reports
      /// its formula and values and OR-combines its inequality state into the result.
      /// </summary>
      private CheckState WebPlateVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                                     ref JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
      {
         CheckState inequality = CheckState.eVerificationIsMet;

         Report.AddSection(Prompts.Instance["JCheck_WebPlateVerifications"]);

         /* Gross section web plate verification      
          * Shear check      
          */
         double Nz;
         // Plate strengths come from the web plate material set in setDefaultValues. The two
         // partial factors are looked up by key on each call.
         double dFry = m_WebPlateMaterial.Fy, Anv, dFru = m_WebPlateMaterial.Fu;
         double gammam0 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
         double gammam2 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
         Anv = (fillerData.dThicknessWebPlate) * (fillerData.dWidthWebPlate); // Anv
         // Gross resistance is n·fy·A/(gammam0·√3). Example: plate 300 × 10, fy 235, n 1 and
         // gammam0 1.0 give 235 × 3000 / 1.732 ≈ 407,000.
         Nz = (BoltInspector.NumberOfIdenticalConnObjs * dFry * Anv) / (gammam0 * Math.Sqrt(3)); // Npl Rd
         Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
         AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
         AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
         AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFry, fillerData.dWidthWebPlate * fillerData.dThicknessWebPlate, 
           gammam0, Math.Sqrt(3)));
         inequality |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], Nz);

         /* Shear check 
          */
         double Anet, Nu;
         Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);
         double dDiameterPlusTolerance = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
         double dAvnuW = 0.0;
         // The net area removes nv holes across the plate width. Example: width 300, thickness 10,
         // nv 3, holes 22 give (300 − 66) × 10 = 2340. With fu 360 and gammam2 1.25, Nu = 0.9 ×
         // 360 × 2340 / (1.25 × 1.732) ≈ 350,000.
         dAvnuW = (fillerData.dWidthWebPlate - ((BoltPattern.nv) * (dDiameterPlusTolerance))) *
                  (fillerData.dThicknessWebPlate); // Anet
         Anet = dAvnuW;
         Nu = (BoltInspector.NumberOfIdenticalConnObjs * 0.9 * dFru * Anet) / (gammam2 * Math.Sqrt(3.0)); // Nu Rd
         AddReportLine(Report, Prompts.Instance["JCheckShearUltimate_Formula"]);
         AddReportLine(Report, Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
         AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFru, Anet, gammam2,
            Math.Sqrt(3.0)));
         inequality |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], Nu);

         /* Tear-out check too 
          */
         double Ne;
         double AvT = 0, Anv1, Anv2;
         // Block tearing is checked only for bolted plates; welded plates return after the two
         // shear checks.
         if (forBolts)
         {
            Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
            // Three candidate paths along the bolt line, each with its hole reductions: from the
            // end through all columns, between the outer columns, and the end distance alone. The
            // smallest governs.
            Anv1 = (BoltPattern.ehR + (BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 0.5) * dDiameterPlusTolerance) *
         (fillerData.dThicknessWebPlate);
            Anv2 = ((BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 1.0) * dDiameterPlusTolerance) *
         (fillerData.dThicknessWebPlate);
            double Anv3 = (BoltPattern.ehR - 0.5 * dDiameterPlusTolerance) * (fillerData.dThicknessWebPlate);
            Anv = Math.Min(Math.Min(Anv1, Anv2), Anv3); // Anv
            double Aut = 0, Auv = 0;
            // The sign of the shear picks the top or the bottom end distance. Because Auv is
            // always twice Aut, the minimum is Aut when Aut is zero or positive and Auv when Aut
            // is negative.
            if (m_dfV[nTorsorsIndex] > 0)
            {                  // top
               Aut = ((((fillerData.dWidthWebPlate - BoltPattern.evT - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * (fillerData.dThicknessWebPlate))));
               Auv = 2 * ((((fillerData.dWidthWebPlate - BoltPattern.evT - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * (fillerData.dThicknessWebPlate))));
            }
            else
            {                               // bottom
               Aut = ((((fillerData.dWidthWebPlate - BoltPattern.evB - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * (fillerData.dThicknessWebPlate))));
               Auv = 2 * ((((fillerData.dWidthWebPlate - BoltPattern.evB - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * (fillerData.dThicknessWebPlate))));
            }
            AvT = Math.Min(Aut, Auv); // AvT

            double gapToBeam;
            if (right)
               gapToBeam = fillerData.dGapTo2ndBeam;
            else
               gapToBeam = fillerData.dGapTo1stBeam;

            // s1 is the lever arm from half the pattern length, the gap to the beam on this side,
            // and the inspector's horizontal offset. f is the axial-force eccentricity, computed
            // for the web when the inspector is not checking a flange.
            double s1 = BoltPattern.HorizLength / 2 + gapToBeam + BoltInspector.BoltHorizontalLeftOffset[1];
            double dHalfBoltPatternH = BoltPattern.VertLength / 2.0;
            double f;
            GetNEccentricity(fillerData, BoltPattern, out f, dHalfBoltPatternH, right, !BoltInspector.BoltCheckingOnFlange);

            // The full fu term is used only when s1 and f are both exactly zero; any eccentricity
            // halves it.
            if (s1 == 0 && f == 0)
            {
               Ne = BoltInspector.NumberOfIdenticalConnObjs * (dFru * Anv / gammam2 + dFry * AvT / (gammam0 * Math.Sqrt(3)));
               AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula2"]);
               AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
               AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFru, Anv, 
                           gammam2, dFry, AvT, gammam0, Math.Sqrt(3)));
            }
            else
            {
               Ne = BoltInspector.NumberOfIdenticalConnObjs * (0.5 * dFru * Anv / gammam2 + dFry * AvT / (gammam0 * Math.Sqrt(3)));
               AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula"]);
               AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended"]);
               AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFru, Anv,
                           gammam2, dFry, AvT, gammam0, Math.Sqrt(3)));
            }
            inequality |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], Ne);
         }

         return inequality;
      }

      private void AddReportLine(JointDesignReport Report, string Line)
      {
         Report.AddParagraph(Line);
      }

      /// <summary>
      /// Counts how many flange bolt lines fall on an inner plate, walking inward from the flange
      /// edge. The first line sits at the edge distance; each later step uses the intermediate
      /// spacing, except the gauge at the step into the second group. Trace: dist 20, width 120, 4
      /// rows, spacing 50, edge 40, gauge 100 give a reach of 100. The first line counts 1 and the
      /// spacing leaves 50 for 2. The gauge would leave −50, so 2 is returned.
      /// </summary>
      private int CalculateNvInner(double InnerPlateDistFromEdge, double InnerPlateWidth, int NoOfRows,
                                       double SplicePlateIntermediateDistance, double SplicePlateEdgeDistance,
                                       double SplicePlateGaugeDistance)
      {
         int nv = 0;

         // Returns 0 when the inner plate ends before the first bolt line.
         if (InnerPlateDistFromEdge - SplicePlateEdgeDistance + InnerPlateWidth < 0)
            return 0;
         double resW = InnerPlateDistFromEdge + InnerPlateWidth;
         int resRows = NoOfRows;
         resW -= SplicePlateEdgeDistance;
         if (NoOfRows != 0)
         {
            nv++;
            resRows -= 1;
         }
         // The loop ends when the remaining reach is no longer positive or all rows are counted,
         // so it stops even with zero spacings.
         while (resW > 0 && resRows != 0)
         {
            // When NoOfRows / 2 rows remain, the next step crosses the gauge gap. Integer division
            // makes 5 rows switch at 2 remaining.
            if (resRows == NoOfRows / 2)
            {
               resW -= SplicePlateGaugeDistance;
               if (resW > 0.0)
               {
                  resRows--;
                  nv++;
               }
            }
            else
            {
               resW -= SplicePlateIntermediateDistance;
               if (resW > 0.0)
               {
                  resRows--;
                  nv++;
               }
            }
         }
         return nv;
      }

      /// <summary>
      /// Gross flange area: the splice plate plus two inner plates when inner plates are on.
      /// Example: 200 × 12 plus 2 × (80 × 10) = 4000.
      /// </summary>
      private double CalculateA(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                            bool top, bool right, BoltStrengthCheck BoltInspector)
      {
         double A;
         if (top)
         {
            A = fillerData.dFlangePlateWidthTop * fillerData.dFlangePlateThicknessTop;
            if (fillerData.nCreateInnerPlates == 1)
               A += 2 * (fillerData.dInnerPlatesThicknessTop * fillerData.dInnerPlatesWidthTop);
         }
         else
         {
            A = fillerData.dFlangePlateWidthBottom * fillerData.dFlangePlateThicknessBottom;
            if (fillerData.nCreateInnerPlates == 1)
               A += 2 * (fillerData.dInnerPlatesThicknessBottom * fillerData.dInnerPlatesWidthBottom);
         }
         return A;
      }

      /// <summary>
      /// Net flange area. The splice plate loses nh holes across its width, and each inner plate
      /// loses the holes CalculateNvInner finds on it. Example: width 200, thickness 12, nh 4,
      /// holes 22 give (200 − 88) × 12 = 1344.
      /// </summary>
      private double CalculateAnet(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                            bool top, bool right, BoltStrengthCheck BoltInspector)
      {
         double Anet, Anet2; // nvinner is the total number of bolts for the Inner plates on one flange, with both the 1st beam and 2nd beam
         double dDiameterPlusTolerance = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
         if (top)
         {
            Anet = (fillerData.dFlangePlateWidthTop - ((BoltPattern.nh /* cols */) * (dDiameterPlusTolerance))) *
                     (fillerData.dFlangePlateThicknessTop);
            if (fillerData.nCreateInnerPlates == 1)
            {
               int nvinner = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop,
                     BoltPattern.nh, fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop,
                     fillerData.dFlangeBoltsGaugeDistTop);
               Anet2 = (fillerData.dInnerPlatesWidthTop - (nvinner * (dDiameterPlusTolerance))) *
               (fillerData.dInnerPlatesThicknessTop);
               Anet += 2 * Anet2;
            }
         }
         else
         {
            Anet = (fillerData.dFlangePlateWidthBottom - ((BoltPattern.nh /*cols */) * (dDiameterPlusTolerance))) *
                     (fillerData.dFlangePlateThicknessBottom);
            if (fillerData.nCreateInnerPlates == 1)
            {
               int nvinner = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom,
                  BoltPattern.nh, fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom,
                  fillerData.dFlangeBoltsGaugeDistBottom);
               Anet2 = (fillerData.dInnerPlatesWidthBottom - (nvinner * (dDiameterPlusTolerance))) *
               (fillerData.dInnerPlatesThicknessBottom);
               Anet += 2 * Anet2;
            }
         }
         return Anet;
      }

      /// <summary>
      /// Net tension area for flange block tearing. The splice plate path is the smaller of the
      /// path across the spacings and the path through both edge distances. When inner plates
      /// exist, their own smaller path is added twice.
      /// </summary>
      private double CalculateAnt(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                       bool top, bool right, BoltStrengthCheck BoltInspector)
      {
         double Ant, Ant1, Ant2;
         double han, gn, dDiameterPlusTolerance, hp, hpinner, nvinner, wheretoplacefirst, wheretoplacelast;
         if (top)
         {
            han = fillerData.dFlangeBoltsIntermDistTop;
            gn = fillerData.dFlangeBoltsGaugeDistTop;
            dDiameterPlusTolerance = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            hp = fillerData.dFlangePlateThicknessTop;
            nvinner = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop,
               BoltPattern.nh, fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop);
            hpinner = fillerData.dInnerPlatesThicknessTop;
            wheretoplacefirst = (BoltPattern.ehL + fillerData.dInnerPlatesDistFromEdgeTop);
            wheretoplacelast = (BoltPattern.ehR + fillerData.dInnerPlatesDistFromEdgeTop);
         }
         else
         {
            han = fillerData.dFlangeBoltsIntermDistBottom;
            gn = fillerData.dFlangeBoltsGaugeDistBottom;
            dDiameterPlusTolerance = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            hp = fillerData.dFlangePlateThicknessBottom;
            nvinner = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom,
               BoltPattern.nh, fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom);
            hpinner = fillerData.dInnerPlatesThicknessBottom;
            wheretoplacefirst = (BoltPattern.ehL + fillerData.dInnerPlatesDistFromEdgeBottom);
            wheretoplacelast = (BoltPattern.ehR + fillerData.dInnerPlatesDistFromEdgeBottom);
         }
         // Integer division sends nh of 2 or 3 to this branch; nh of 0, 1, or 4 and more takes the
         // other one. Example: gauge 100, nh 2, holes 22, thickness 12 give (100 − 22) × 12 = 936.
         // With edges of 40 the other path is (40 − 11 + 40 − 11) × 12 = 696, so 696 governs.
         if ((BoltPattern.nh /*cols */) / 2 == 1)  // for columns less than 2, we only have 1 column of the flange plate to check
         {
            double Ant1temp = (gn - ((BoltPattern.nh - 1) * dDiameterPlusTolerance)) * hp;
            Ant2 = (BoltPattern.ehL - 0.5 * dDiameterPlusTolerance + (BoltPattern.ehR - 0.5 * dDiameterPlusTolerance)) * hp; // Ant
            Ant1 = Math.Min(Ant1temp, Ant2);                                                                                     // the inner plates are not counted because they are withen the flange plates
         }
         else // otherwise we have two or more columns of the flange plate to check
         {
            double Ant1temp = ((BoltPattern.nh - 2) * han + gn - (BoltPattern.nh - 1) * dDiameterPlusTolerance) * hp;
            Ant2 = (BoltPattern.ehL - 0.5 * dDiameterPlusTolerance + (BoltPattern.ehR - 0.5 * dDiameterPlusTolerance)) * hp; // Ant, check the flange plates first
            // Inner plate paths use the inner bolt count and edges shifted by the inner plate's
            // distance from the flange edge. The smaller path is added twice, or not at all
            // without inner plates.
            double Ant1temp2 = ((nvinner - 1) * han - (nvinner - 1) * dDiameterPlusTolerance) * hpinner;
            double Ant2temp2 = (wheretoplacefirst - 0.5 * dDiameterPlusTolerance + (wheretoplacelast - 0.5 * dDiameterPlusTolerance)) * hpinner; // Ant, check the inner plate
            Ant1temp2 = Math.Min(Ant1temp2, Ant2temp2);
            double temp;
            if (fillerData.nCreateInnerPlates == 1) temp = 2;                                                                                    // there are two inner plates or none, if true both are identical
            else temp = 0;
            Ant1 = Math.Min(Ant1temp, Ant2) + Ant1temp2 * temp;
         }
         Ant = Ant1;
         return Ant;
      }

      /// <summary>
      /// Net shear area along the beam for flange block tearing: two paths on the splice plate,
      /// plus two on the inner plates when they exist. The side flags pick the spacing and the
      /// inner-plate offset of the 1st or 2nd beam.
      /// </summary>
      private double CalculateAnv(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                             bool top, bool right, BoltStrengthCheck BoltInspector)
      {
         double Anv, Anv1, Anv2, Anv12;
         double han, evT, dDiameterPlusTolerance, hp, hpinner;
         if (top)
         {
            if (right)
            {
               han = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
               evT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge2ndBeamTop;
            }
            else
            {
               han = fillerData.dFlangeBoltsIntermDist1stBeamTop;
               evT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge1stBeamTop;
            }
            dDiameterPlusTolerance = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            hp = fillerData.dFlangePlateThicknessTop;
            hpinner = fillerData.dInnerPlatesThicknessTop;
         }							
         else
         {
            if (right)
            {
               han = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
               evT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge2ndBeamBottom;
            }
            else
            {
               han = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
               evT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge1stBeamBottom;
            }
            dDiameterPlusTolerance = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            hp = fillerData.dFlangePlateThicknessBottom;
            hpinner = fillerData.dInnerPlatesThicknessBottom;
         }
         if ((BoltPattern.nh /* cols */) / 2 == 1)
         {
            // Splice path: (nv − 1) spacings plus the end distance, less nv − 0.5 holes, doubled.
            // Example: nv 2, spacing 60, end 40, holes 22, thickness 12 give (60 + 40 − 33) × 12 =
            // 804, doubled to 1608. The inner path uses the end distance shifted by the inner
            // plate's offset.
            Anv1 = 2 * (((BoltPattern.nv - 1) * han + BoltPattern.evT - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * hp); //2*AnvF1
            Anv2 = ((BoltPattern.nv - 1) * han + evT - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * hpinner;              // AnvF2    
         }
         else
         {
            Anv1 = 2 * (((BoltPattern.nv - 1) * han + BoltPattern.evT - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * hp); //2*AnvF1
            Anv2 = ((BoltPattern.nv - 1) * han + evT - (BoltPattern.nv - 0.5) * dDiameterPlusTolerance) * hpinner;              // AnvF2  
         }
         double temp;
         if (fillerData.nCreateInnerPlates == 1) temp = 2;
         else temp = 0;
         Anv12 = Anv1 + temp * Anv2;
         Anv = Anv12;
         return Anv;
      }

      /// <summary>
      /// Uses the weaker ultimate strength of the splice plate and the inner plate when inner
      /// plates exist. Example: 360 and 430 give 360. Without inner plates the flange plate value
      /// is kept.
      /// </summary>
      private double CalculateFu(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                               bool top, bool right, BoltStrengthCheck BoltInspector)
      {
         double dFu = 0.0;
         if (top)
         {
            dFu = m_TopFlangePlateMaterial.Fu;
            if (m_TopInnerPlateMaterial.Fu < dFu && fillerData.nCreateInnerPlates == 1)
               dFu = m_TopInnerPlateMaterial.Fu;
         }
         else
         {
            dFu = m_BottomFlangePlateMaterial.Fu;
            if (m_BottomInnerPlateMaterial.Fu < dFu && fillerData.nCreateInnerPlates == 1)
               dFu = m_BottomInnerPlateMaterial.Fu;
         }
         return dFu;
      }

      /// <summary>
      /// Same rule as CalculateFu, applied to the yield strength.
      /// </summary>
      private double CalculateFy(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                                  bool top, bool right, BoltStrengthCheck BoltInspector)
      {
         double dFy;
         if (top)
         {
            dFy = m_TopFlangePlateMaterial.Fy;
            if (m_TopInnerPlateMaterial.Fy < dFy  && fillerData.nCreateInnerPlates == 1)
               dFy = m_TopInnerPlateMaterial.Fy;
         }
         else
         {
            dFy = m_BottomFlangePlateMaterial.Fy;
            if (m_BottomInnerPlateMaterial.Fy < dFy && fillerData.nCreateInnerPlates == 1)
               dFy = m_BottomInnerPlateMaterial.Fy;
         }
         return dFy;
      }

      /// <summary>
      /// Tension check of the web connection from the most loaded bolt.
      /// ComputeShearForcesSpliceJoint gives the largest bolt resultant, and nv times that force is
      /// compared with Anet·fy/gammam0. fy is the lower of the web plate and first profile yield
      /// strengths.
      /// </summary>
      private CheckState TensionVerificationsOfCategoryCOnWeb(JointDesignReport Report,
                                                                    RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex,
                                                                    bool right, BoltStrengthCheck BoltInspector)
      {
         CheckState inequality = CheckState.eVerificationIsMet;

         /* determine tension using momentarm
         */

         Report.AddSection(Prompts.Instance["JCheck_TensionVerificationOfCategoryC"]);

         double dFvEd = 0;
         double dFvEdNx = 0;
         double dFvEdVy = 0;

         double[] dFvEdMx;
         double[] dFvEdMy;
         int k_max;

         double nPlateThickness;

         if (right == true)
            nPlateThickness = m_ProfilesData[1].tf;
         else
            nPlateThickness = m_ProfilesData[0].tf;

         ComputeShearForcesSpliceJoint(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex], out dFvEd, out dFvEdNx, out dFvEdVy,
            out dFvEdMx, out dFvEdMy, out k_max, BoltPattern, BoltInspector, right, ref fillerData);

         // Computing the tension
         double Anet, Ft, Fy;
         double gammam0 = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
         Fy = Math.Min(m_WebPlateMaterial.Fy, m_ProfilesData[0].Material.Fy);
         // The moment arm is reduced by nv bolt diameters without hole tolerance and multiplied by
         // the flange thickness of the profile on this side.
         Anet = (BoltInspector.MomentArm - (BoltPattern.nv * fillerData.dWebBoltsDiameter)) * nPlateThickness;
         Ft = Anet * Fy / gammam0;
         // dFvEd is a maximum of square roots starting at 0, so it is never negative and this
         // block always runs.
         if (dFvEd >= 0)
         {
            AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula"]);
            AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended"]);
            AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended_Vals"], dFvEd, BoltPattern.nv, Anet, Fy, gammam0));
            inequality |= Report.Inequality("Inequality_Force", dFvEd * BoltPattern.nv, Ft);
         }

         return inequality;
      }

      /// <summary>
      /// Splits the forces of one load case over the bolts of a pattern. N and V are shared
      /// equally. The moment about the pattern centroid, V·e1 − M − N·e3, is shared in proportion
      /// to each bolt's offset over the sum of squared offsets. It returns the per-bolt parts, the
      /// largest resultant, and that bolt's index in k_max.
      /// </summary>
      private void ComputeShearForcesSpliceJoint(double dN, double dV, double dM,
                                                out double dFvEd, out double dFvEdNx, out double dFvEdVy,
                                                out double[] dFvEdMx, out double[] dFvEdMy, out int k_max,
                                                RectangularBoltPattern BoltPattern, BoltStrengthCheck BoltInspector,
                                                bool right, ref JointFillerData fillerData)
      {
         // e1: lever arm of the shear force, from half of the bolt pattern length, the gap to the beam and the horizontal offset
         // e3: eccentricity of the normal force relative to the bolt pattern
         // the shear forces acting on the bolt pattern is the summation of the contributions due to normal, shear force, and moment
         // compute shear forces
         int nBoltNumber = BoltPattern.nv * BoltPattern.nh;
         // Staggered layouts remove nh/2 bolts from the direct shares. Example: N 100, V 50, nv 3,
         // nh 2 give 6 bolts with shares of 16.7 and 8.3. With stagger type 1 there are 5 bolts,
         // with shares of 20 and 10.
         if (BoltInspector.StaggerType == 1 || BoltInspector.StaggerType == 2)
            nBoltNumber -= (int)BoltPattern.nh / 2;
         dFvEdNx = dN / nBoltNumber;
         dFvEdVy = dV / nBoltNumber;
         double nPlateThickness;
         if (right == true)
            nPlateThickness = m_ProfilesData[1].tf;
         else
            nPlateThickness = m_ProfilesData[0].tf;
         double e1, e3, gapToBeam;
         if (right == true)
            gapToBeam = fillerData.dGapTo2ndBeam;
         else
            gapToBeam = fillerData.dGapTo1stBeam;

         // e1 is built as in the block-tearing check of WebPlateVerifications, from the gap on the
         // checked side.
         e1 = BoltPattern.HorizLength / 2 + gapToBeam + BoltInspector.BoltHorizontalLeftOffset[1];
         double dHalfBoltPatternH = BoltPattern.VertLength / 2.0;
         GetNEccentricity(fillerData, BoltPattern, out e3, dHalfBoltPatternH, right, !BoltInspector.BoltCheckingOnFlange);

         // weighted center of the bolt pattern
         double xe5, ye5;
         // Centroid coordinates in both directions come from the spacing arrays. getRadialDist
         // then gives each bolt's offset from them, and dsum2 collects the squared offsets.
         xe5 = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistCols);
         ye5 = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
         double[,] Cijx = new double[BoltPattern.IntermedDistCols.Length, BoltPattern.IntermedDistRows.Length]; double[,] Cijy = new double[BoltPattern.IntermedDistCols.Length, BoltPattern.IntermedDistRows.Length];
         double dsum2 = 0;
         for (int i = 1; i <= (BoltPattern.IntermedDistCols.Length - 1); ++i)
         {
            for (int j = 1; j <= (BoltPattern.IntermedDistRows.Length - 1); ++j)
            {
               getRadialDist(i, j, xe5, ye5, ref Cijx[i, j], ref Cijy[i, j], BoltPattern);
               dsum2 += Math.Pow(Cijx[i, j], 2) + Math.Pow(Cijy[i, j], 2);
            }
         }

         // computing Fx and Fy on each bolt
         int nNumOfBolts;
         // The result arrays are filled in column-then-row order by the loop below, with index
         // counting the pairs.
         nNumOfBolts = BoltPattern.nv * BoltPattern.nh;
         dFvEdMx = new double[nNumOfBolts];
         dFvEdMy = new double[nNumOfBolts];
         dFvEd = 0.0;
         k_max = 0;
         int index = 0;
         for (int i = 1; i <= (BoltPattern.IntermedDistCols.Length - 1); ++i)
         {
            for (int j = 1; j <= (BoltPattern.IntermedDistRows.Length - 1); ++j)
            {
               // A bolt's moment share is T·offset/dsum2, where the x part uses the y offset and
               // the y part the x offset, so its size is T·r/dsum2. Example: two bolts at ±50 in x
               // with T 10000 give dsum2 5000 and 100 on each.
               dFvEdMx[index] = (dV * e1 - dM - dN * e3) * Cijy[i, j] / dsum2;
               dFvEdMy[index] = (dV * e1 - dM - dN * e3) * Cijx[i, j] / dsum2;
               double temp = Math.Sqrt(Math.Pow(dFvEdNx + dFvEdMx[index], 2) + Math.Pow(dFvEdVy + dFvEdMy[index], 2));
               // Keeps the largest combined resultant; on ties the earlier bolt stays in k_max.
               if (temp > dFvEd)
               {
                  k_max = index;
                  dFvEd = temp;
               }
               ++index;
            }
         }
      }

      /// <summary>
      /// Mean position of the bolt lines in one direction, measured from the first line. Entries 1
      /// to Length − 2 are spacings, and their running sums are the positions. Trace with spacings
      /// 60 and 60 (Length 4): positions 0, 60, 120 sum to 180, divided by 3 gives 60. Arrays with
      /// Length of 2 or less return 0.
      /// </summary>
      private double getWeightCenterCoordinateOnOneDir(double[] dist)
      {
         double CoordOnOneDir = 0.0;
         double sum = 0.0;
         int no = dist.Length - 1; // get the effective number of distances specified in the bolt pattern. It'is one more than the number of boltes
         if (no <= 1)
            return 0.0;
         // Iterate the distance
         // For a bolt pattern, the distance is measured from left and bottom
         for (int i = 1; i < (dist.Length - 1); ++i) // distance from left/bottom of the bolt pattern
         {
            sum += dist[i];
            CoordOnOneDir += sum;
         }
         return CoordOnOneDir / no;
      }

      /// <summary>
      /// The position of bolt (i, j) is the sum of the spacings before it, minus the centroid.
      /// Example: spacings 60 and 60 with centroid 60 and i 3 give 120 − 60 = 60.
      /// </summary>
      private void getRadialDist(int i, int j, double XG, double YG, ref double CijX, ref double CijY, RectangularBoltPattern BoltPattern)
      {
         double TempX = 0.0, TempY = 0.0;
         for (int k = 1; k < i; ++k)
            TempX += BoltPattern.IntermedDistCols[k];
         for (int k = 1; k < j; ++k)
            TempY += BoltPattern.IntermedDistRows[k];
         CijX = TempX - XG;
         CijY = TempY - YG;
      }

      /// <summary>
      /// Builds the weld group as a closed eight-vertex band of width dWeldThick. It has a leg of
      /// dWeldLenRight along y, plus legs of dWeldLenTop at its far end and dWeldLenBottom at y 0
      /// along x. Example: 100, 100, 200 and thickness 5 give an area of 105 × 210 − 100 × 200 =
      /// 2050. The library polygon returns the moments, and its centroid output reuses P1.
      /// </summary>
      private void getWeldMommentOfInertia(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick,
      out double Ix, out double Iy)
      {
         Ix = 0;
         Iy = 0;
         double xs;
         DSCGEOMCOMLib.Point3d P1 = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P2 = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P3 = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P4 = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P1_Right = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P2_Right = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P3_Right = new DSCGEOMCOMLib.Point3dClass();
         DSCGEOMCOMLib.Point3d P4_Right = new DSCGEOMCOMLib.Point3dClass();

         P1.Create(dWeldLenTop, dWeldLenRight, 0);
         P2.Create(0, dWeldLenRight, 0);
         P3.Create(0, 0, 0);
         P4.Create(dWeldLenBottom, 0, 0);

         P1_Right.Create(dWeldLenBottom, -dWeldThick, 0);
         P2_Right.Create(-dWeldThick, -dWeldThick, 0);
         P3_Right.Create(-dWeldThick, dWeldLenRight + dWeldThick, 0);
         P4_Right.Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0);

         // For positive lengths, the vertices run along the inner edge and back along the outer
         // edge, so the outline closes without crossing itself.
         DSCGEOMCOMLib.AugPolygon3d polyg = new DSCGEOMCOMLib.AugPolygon3dClass();
         DSCGEOMCOMLib.vertexInfo pVertexIn = new DSCGEOMCOMLib.vertexInfoClass();
         polyg.AppendNewVertex(P1, pVertexIn, false);
         polyg.AppendNewVertex(P2, pVertexIn, false);
         polyg.AppendNewVertex(P3, pVertexIn, false);
         polyg.AppendNewVertex(P4, pVertexIn, false);
         polyg.AppendNewVertex(P1_Right, pVertexIn, false);
         polyg.AppendNewVertex(P2_Right, pVertexIn, false);
         polyg.AppendNewVertex(P3_Right, pVertexIn, false);
         polyg.AppendNewVertex(P4_Right, pVertexIn, false);
         polyg.Reinitialize(true);
         polyg.GetMomentsOfInertia(out Ix, out Iy, out xs, out P1);
      }

      /// <summary>
      /// Bolt count after removing staggered positions. Flanges drop nh/2 bolts for stagger 1 or 2.
      /// Webs drop nv/2 for either, and stagger 1 drops one more when nv is odd. Example with nh 4
      /// and nv 3: a flange with stagger 1 gives 10; a web gives 10 with stagger 1 and 11 with
      /// stagger 2. bZigZagEnable is false only for stagger 0.
      /// </summary>
      private int CalculateBoltsNumber(int nStaggerType, bool bCheckOnFlange, RectangularBoltPattern boltPattern, out bool bZigZagEnable)
      {
         bZigZagEnable = true;
         if (nStaggerType == 0)
            bZigZagEnable = false;
         int nBoltsNumber = boltPattern.nh * boltPattern.nv;
         if (bCheckOnFlange == true) // bolt checking on flanges
         {
            if (nStaggerType == 1 || nStaggerType == 2)
               nBoltsNumber -= boltPattern.nh / 2;
         }
         else  // bolt checking on web
         {
            if (nStaggerType == 1)
            {
               nBoltsNumber -= boltPattern.nv / 2;
               if (boltPattern.nv % 2 != 0)
                  nBoltsNumber -= 1;
            }
            else if (nStaggerType == 2)
            {
               nBoltsNumber -= boltPattern.nv / 2;
            }
         }
         return nBoltsNumber;
      }

      /// <summary>
      /// Returns a reduction factor from two rules. With a reinforcement plate on the web and the
      /// checked side's plate at least d/3 thick, it is 9d/(8d + 3t); e.g. d 24 and t 10 give
      /// 216/222 ≈ 0.973. With neither rule applying, 0.0 is returned.
      /// </summary>
      private double Calculate_dFvRd(RectangularBoltPattern boltPattern, double dLj,
         double dThicknessRightReinforcementPlate, double dThicknessLeftReinforcementPlate, bool bBoltCheckingOnRightFlange,
         int nWebReinforcedPlate)
      {
         double dFvRd = 0.0;

         // with reinforced plate
         if (nWebReinforcedPlate == 1)
         {
            // right side
            if (bBoltCheckingOnRightFlange == true)
            {
               if (dThicknessRightReinforcementPlate >= boltPattern.BoltDiameter / 3.0)
               {
                  dFvRd = (9.0 * boltPattern.BoltDiameter) / (8 * boltPattern.BoltDiameter + 3.0 * dThicknessRightReinforcementPlate);
               }
            }
            // left side
            else
            {
               if (dThicknessLeftReinforcementPlate >= boltPattern.BoltDiameter / 3.0)
               {
                  dFvRd = (9.0 * boltPattern.BoltDiameter) / (8 * boltPattern.BoltDiameter + 3.0 * dThicknessLeftReinforcementPlate);
               }
            }
         }

         // When the joint length exceeds 15d, this value replaces any reinforcement factor.
         // Example: d 20 and dLj 400 give 1 − 100/4000 = 0.975.
         if (dLj > 15.0 * boltPattern.BoltDiameter)
            dFvRd = 1.0 - (dLj - 15.0 * boltPattern.BoltDiameter) / (200.0 * boltPattern.BoltDiameter);
         return dFvRd;
      }

      /// <summary>
      /// Picks the chapter title of a bolt check. The upper and right flange flags matter only for
      /// flanges, and the web flag only otherwise.
      /// </summary>
      private void DisplayChapterName(ref JointDesignReport Report, bool bBoltCheckingOnFlange, bool bBoltCheckingOnUpperFlange, bool bBoltCheckingOnRightFlange, bool bBoltCheckingOnRightWeb)
      {
         if (bBoltCheckingOnFlange == true)
         {
            if (bBoltCheckingOnUpperFlange == true)
            {
               if (bBoltCheckingOnRightFlange == true)
                  Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightUpperFlange"]);
               else
                  Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftUpperFlange"]);
            }
            else
            {
               if (bBoltCheckingOnRightFlange == true)
                  Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightLowerFlange"]);
               else
                  Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftLowerFlange"]);
            }
         }
         else
         {
            if (bBoltCheckingOnRightWeb == true)
            {
               Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightWeb"]);
            }
            else
            {
               Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftWeb"]);
            }
         }
      }

      /// <summary>
      /// Lists the bolt groups for the report summary, using the same splice-type and
      /// connection-type branching as CheckJoint, so welded sides get no entry. Flange counts are
      /// columns × rows × 2 per beam and web counts are columns × rows. Groups with a count of 0
      /// are skipped. Each entry gets its tensile stress area from its bolt standard and diameter.
      /// </summary>
      private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
      {
         double diameterTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
         List<BoltInfo> boltProperties = new List<BoltInfo>();

         if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 4)
         {
            if (fillerData.nFlangePlateConnectionTypeTop == 2 || fillerData.nFlangePlateConnectionTypeTop == 3)
            {
               // we don't need the flange bolt pattern
            }
            else
            {
               BoltInfo newBoltProperty = new BoltInfo();
               newBoltProperty.Name = DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(16);
               newBoltProperty.BoltType = fillerData.sFlangeBoltsStandardTop;
               newBoltProperty.Diameter = fillerData.dFlangeBoltsDiameterTop;
               // Example: 2 columns and 1 row give 4 bolts on this side, matching the doubled rows
               // in the flange pattern.
               newBoltProperty.Number = fillerData.nFlangeBoltsNoCols1stBeamTop * fillerData.nFlangeBoltsNoRowsTop * 2;
               newBoltProperty.Grade = fillerData.sFlangeBoltsMaterialTop;
               newBoltProperty.Assembly = fillerData.sFlangeBoltsSetTop;
               newBoltProperty.HoleDiameter = diameterTolerance;
               Double area = 0;
               Utils.getBoltTensileStressArea(newBoltProperty.BoltType, newBoltProperty.Diameter, out area);
               newBoltProperty.Area = area;
               if (newBoltProperty.Number != 0)
                  boltProperties.Add(newBoltProperty);
            }

            if (fillerData.nFlangePlateConnectionTypeTop == 1 || fillerData.nFlangePlateConnectionTypeTop == 3)
            {
               // we don't need the flange bolt pattern
            }
            else
            {
               BoltInfo newBoltProperty = new BoltInfo();
               newBoltProperty.Name = DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(17);
               newBoltProperty.BoltType = fillerData.sFlangeBoltsStandardTop;
               newBoltProperty.Diameter = fillerData.dFlangeBoltsDiameterTop;
               newBoltProperty.Number = fillerData.nFlangeBoltsNoCols2ndBeamTop * fillerData.nFlangeBoltsNoRowsTop * 2;
               newBoltProperty.Grade = fillerData.sFlangeBoltsMaterialTop;
               newBoltProperty.Assembly = fillerData.sFlangeBoltsSetTop;
               newBoltProperty.HoleDiameter = diameterTolerance;
               Double area = 0;
               Utils.getBoltTensileStressArea(newBoltProperty.BoltType, newBoltProperty.Diameter, out area);
               newBoltProperty.Area = area;
               if (newBoltProperty.Number != 0)
                  boltProperties.Add(newBoltProperty);
            }
         }

         if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 5)
         {
            if (fillerData.nFlangePlateConnectionTypeBottom == 2 || fillerData.nFlangePlateConnectionTypeBottom == 3)
            {
               // we don't need the flange bolt pattern
            }
            else
            {
               BoltInfo newBoltProperty = new BoltInfo();
               newBoltProperty.Name = DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(18);
               newBoltProperty.BoltType = fillerData.sFlangeBoltsStandardBottom;
               newBoltProperty.Diameter = fillerData.dFlangeBoltsDiameterBottom;
               newBoltProperty.Number = fillerData.nFlangeBoltsNoCols1stBeamBottom * fillerData.nFlangeBoltsNoRowsBottom * 2;
               newBoltProperty.Grade = fillerData.sFlangeBoltsMaterialBottom;
               newBoltProperty.Assembly = fillerData.sFlangeBoltsSetBottom;
               newBoltProperty.HoleDiameter = diameterTolerance;
               Double area = 0;
               Utils.getBoltTensileStressArea(newBoltProperty.BoltType, newBoltProperty.Diameter, out area);
               newBoltProperty.Area = area;
               if (newBoltProperty.Number != 0)
                  boltProperties.Add(newBoltProperty);
            }

            if (fillerData.nFlangePlateConnectionTypeBottom == 1 || fillerData.nFlangePlateConnectionTypeBottom == 3)
            {
               // we don't need the flange bolt pattern
            }
            else
            {
               BoltInfo newBoltProperty = new BoltInfo();
               newBoltProperty.Name = DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(19);
               newBoltProperty.BoltType = fillerData.sFlangeBoltsStandardBottom;
               newBoltProperty.Diameter = fillerData.dFlangeBoltsDiameterBottom;
               newBoltProperty.Number = fillerData.nFlangeBoltsNoCols2ndBeamBottom * fillerData.nFlangeBoltsNoRowsBottom * 2;
               newBoltProperty.Grade = fillerData.sFlangeBoltsMaterialBottom;
               newBoltProperty.Assembly = fillerData.sFlangeBoltsSetBottom;
               newBoltProperty.HoleDiameter = diameterTolerance;
               Double area = 0;
               Utils.getBoltTensileStressArea(newBoltProperty.BoltType, newBoltProperty.Diameter, out area);
               newBoltProperty.Area = area;
               if (newBoltProperty.Number != 0)
                  boltProperties.Add(newBoltProperty);
            }
         }

         if (fillerData.nTypeOfSplice != 3)
         {
            if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 1)
            {
               BoltInfo newBoltProperty = new BoltInfo();
               newBoltProperty.Name = DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(14);
               newBoltProperty.BoltType = fillerData.sWebBoltsStandard;
               newBoltProperty.Diameter = fillerData.dWebBoltsDiameter;
               // Example: 2 columns and 3 rows give 6 web bolts on the 1st beam.
               newBoltProperty.Number = fillerData.nWebBoltsNoCols1stBeam * fillerData.nWebBoltsNoRows;
               newBoltProperty.Grade = fillerData.sWebBoltsMaterial;
               newBoltProperty.Assembly = fillerData.sWebBoltsSet;
               newBoltProperty.HoleDiameter = diameterTolerance;
               Double area = 0;
               Utils.getBoltTensileStressArea(newBoltProperty.BoltType, newBoltProperty.Diameter, out area);
               newBoltProperty.Area = area;
               if (newBoltProperty.Number != 0)
                  boltProperties.Add(newBoltProperty);
            }

            if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 2)
            {
               BoltInfo newBoltProperty = new BoltInfo();
               newBoltProperty.Name = DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(15);
               newBoltProperty.BoltType = fillerData.sWebBoltsStandard;
               newBoltProperty.Diameter = fillerData.dWebBoltsDiameter;
               newBoltProperty.Number = fillerData.nWebBoltsNoCols2ndBeam * fillerData.nWebBoltsNoRows;
               newBoltProperty.Grade = fillerData.sWebBoltsMaterial;
               newBoltProperty.Assembly = fillerData.sWebBoltsSet;
               newBoltProperty.HoleDiameter = diameterTolerance;
               Double area = 0;
               Utils.getBoltTensileStressArea(newBoltProperty.BoltType, newBoltProperty.Diameter, out area);
               newBoltProperty.Area = area;
               if (newBoltProperty.Number != 0)
                  boltProperties.Add(newBoltProperty);
            }
         }
         return boltProperties;
      }

      #region Modules Parameters
      /// <summary>
      /// Reports no used parameters: the caller's array is replaced by an empty one.
      /// </summary>
      public void GetUsedParameters(ref Array pUsedParams)
      {
         string[] usedParams = new string[] { };
         pUsedParams = usedParams;
      }
      #endregion

      #region members
      private UnitFormattableString m_UnitFormattableString;
      private StressModuleJoint m_joint;
      private DesignSystem m_DesignSystem;
      private TorsorsDlg m_pTorsorsPage;
      private SimpleTorsorsDlg m_SimpleTorsorsPage;
      private SettingsDlg m_SettingsPage;
      private eBoltThreadCondition m_BoltThreadCondition;
      private eSlipResistant m_SlipResistant;
      private eDetailedReportFormat m_DetailedReportFormat;
      private eTextReportFormat m_ConclusionReportFormat;
      private eStandardEN m_StandardEN;
      private eSteel m_Steel;
      private eBoltsOption m_BoltsOption;
      private eDisplayOptions m_DisplayOptions;
      private double m_dFrictionCoefficient;
      private int m_nRecalculateSimpleMaxTorsor;
      /// <summary>
      /// Parallel arrays filled by setDefaultValues, one entry per load case and indexed by the
      /// CheckJoint loop.
      /// </summary>
      private string[] m_sCaseName;
      private double[] m_dfM;
      private double[] m_dfN;
      private double[] m_dfV;
      private Material m_TopFlangePlateMaterial;
      private Material m_BottomFlangePlateMaterial;
      private Material m_TopInnerPlateMaterial;
      private Material m_BottomInnerPlateMaterial;
      private Material m_WebPlateMaterial;
      private double m_dfHoleTolerance;
      /// <summary>
      /// Reinforcement plate thicknesses found by role in setDefaultValues. They keep their
      /// previous values when the plate is not found.
      /// </summary>
      private double dThicknessRightReinforcementPlate;
      private double dThicknessLeftReinforcementPlate;
      private List<WeldInfo> m_WeldsThickness;
      /// <summary>
      /// Two entries after setDefaultValues: 0 for the first (left) beam and 1 for the second
      /// (right).
      /// </summary>
      private ProfileData[] m_ProfilesData;
      /// <summary>
      /// Created on each check from the two input beams; null before the first check.
      /// </summary>
      private SpliceJointEffortDistribution m_SpliceEff_Right;
      private SpliceJointEffortDistribution m_SpliceEff_Left;

      /// <summary>
      /// A value type, so readFillerData and the checks take it by ref to share one copy, while the
      /// pattern and edge-distance builders get their own copy.
      /// </summary>
      private struct JointFillerData
      {
         /// <summary>
         /// Types 1, 3 and 4 include the top flange, 1, 3 and 5 the bottom flange, and every type
         /// except 3 the web.
         /// </summary>
         public int nTypeOfSplice;
         public double dDistWebPlateFromTop;
         public double dLengthWebPlate1stBeam;
         public double dLengthWebPlate2ndBeam;
         public double dWidthWebPlate;
         public double dThicknessWebPlate;
         /// <summary>
         /// 0 bolts both web sides, 1 welds the right side, and 2 welds the left side.
         /// </summary>
         public int nWebPlateConnectionType;
         public int nWebPlateSide;
         /// <summary>
         /// 2 or 3 measure dDistWebPlateFromTop from the top; other values centre the bolt group on
         /// the height first.
         /// </summary>
         public int nWebPlateAlignment;
         /// <summary>
         /// 1 measures dDistWebPlateFromTop to the bolt group. Other values measure it to the
         /// plate, so the edge distance is added for aligned plates.
         /// </summary>
         public int nDistanceRelation;
         public double dWebBoltsEdgeDist1stBeam; // distance from the end to the first line of bolts
         public double dWebBoltsIntermDist1stBeam;  // space distance between bolts for the 1st beam
         public double dWebBoltsPlaneDist1stBeam;  // distance from the table to the web plate
         public double dWebBoltsEdgeDistFromEdges;    // distance from the top to the first line of bolts
         public double dWebBoltsIntermDist;  // space distance between bolts
         public double dWebBoltsEdgeDist2ndBeam;  // distance from the end to the first line of bolts for the 2nd beam
         public double dWebBoltsIntermDist2ndBeam;  // space distance between bolts for the 2nd beam
         public double dWebBoltsPlaneDist2ndBeam;  // distance from the table to the web plate for the 2nd beam 
         public double dWebBoltsDiameter;
         public string sWebBoltsStandard;
         public string sWebBoltsMaterial;
         public string sWebBoltsSet;
         public int nWebBoltsNoCols1stBeam;
         public int nWebBoltsNoRows;
         public int nWebBoltsNoCols2ndBeam;

         // bolt arrangements for the flange plates
         public double dFlangeBoltsEdgeDist1stBeamTop;	// distance from the end to the first line of bolts for the 1st beam
         public double dFlangeBoltsIntermDist1stBeamTop;  // space distance between bolts for the 1st beam
         public double dFlangeBoltsPlaneDist1stBeamTop;  // distance from the axle line to the web plate
         public double dFlangeBoltsEdgeDistFromEdgesTop;  // distance from the top line to the first line of bolts
         public double dFlangeBoltsIntermDistTop;  // space distance between bolts of the flange plate of the 1st and 2nd beam
         public double dFlangeBoltsGaugeDistTop;	// gauge distance between bolts if there are more than 2 rows for the flange plate
         public double dFlangeBoltsEdgeDist2ndBeamTop;	// distance from the end to the first line of bolts for the 2nd beam
         public double dFlangeBoltsIntermDist2ndBeamTop;  // space distance between bolts for the 2nd beam
         public double dFlangeBoltsPlaneDist2ndBeamTop;  // distance from the axle line to the web plate for the 2nd beam 
         public double dFlangeBoltsDiameterTop;
         public string sFlangeBoltsStandardTop;
         public string sFlangeBoltsMaterialTop;
         public string sFlangeBoltsSetTop;
         public int nFlangeBoltsNoCols1stBeamTop;
         public int nFlangeBoltsNoCols2ndBeamTop;
         public int nFlangeBoltsNoRowsTop;
         public double dFlangeBoltsEdgeDist1stBeamBottom;	// distance from the end to the first line of bolts for the 1st beam
         public double dFlangeBoltsIntermDist1stBeamBottom;  // space distance between bolts for the 1st beam
         public double dFlangeBoltsPlaneDist1stBeamBottom;  // distance from the axle line to the web plate
         public double dFlangeBoltsEdgeDistFromEdgesBottom;  // distance from the top line to the first line of bolts
         public double dFlangeBoltsIntermDistBottom;  // space distance between bolts
         public double dFlangeBoltsGaugeDistBottom;	// gauge distance between bolts if there are more than 2 rows
         public double dFlangeBoltsEdgeDist2ndBeamBottom;	// distance from the end to the first line of bolts for the 2nd beam
         public double dFlangeBoltsIntermDist2ndBeamBottom;  // space distance between bolts for the 2nd beam
         public double dFlangeBoltsPlaneDist2ndBeamBottom;  // distance from the axle line to the web plate for the 2nd beam 
         public double dFlangeBoltsDiameterBottom;
         public string sFlangeBoltsStandardBottom;
         public string sFlangeBoltsMaterialBottom;
         public string sFlangeBoltsSetBottom;
         public int nFlangeBoltsNoCols1stBeamBottom;
         public int nFlangeBoltsNoCols2ndBeamBottom;
         public int nFlangeBoltsNoRowsBottom;
         public double dFlangePlateThicknessTop; // thickness of the plate joins the two flanges of the 1st beam and 2nd beam
         public double dFlangePlateThicknessBottom; // thickness of the plate joins the two flanges of the 1st beam and 2nd beam
         public double dFlangePlateWidthTop; // total length of the plate joins the flanges of the 1st and 2nd beam
         public double dFlangePlateWidthBottom; // total length of the plate joins the flanges of the 1st and 2nd beam
         public double dFlangePlateDistFromEdgeTop;
         public double dFlangePlateDistFromEdgeBottom;
         public int nWebReinforcedPlate;
         public int nCreateInnerPlates;
         public double dInnerPlatesThicknessTop; //the condition of the inner plates
         public double dInnerPlatesThicknessBottom;
         public double dInnerPlatesWidthTop;
         public double dInnerPlatesWidthBottom;
         public double dInnerPlatesDistFromEdgeTop;
         public double dInnerPlatesDistFromEdgeBottom;
         public double dInnerPlatesDistFromEdge1stBeamTop;
         public double dInnerPlatesDistFromEdge2ndBeamTop;
         public double dInnerPlatesDistFromEdge1stBeamBottom;
         public double dInnerPlatesDistFromEdge2ndBeamBottom;
         /// <summary>
         /// 1 or 3 welds the right side of the flange and 2 or 3 welds the left side; other values
         /// bolt that side.
         /// </summary>
         public int nFlangePlateConnectionTypeTop;
         public int nFlangePlateConnectionTypeBottom;
         public double dWeldsWebPlate1stBeam;
         public double dWeldsWebPlate2ndBeam;
         public double dWeldsTopFlangePlate1stBeam;
         public double dWeldsTopFlangePlate2ndBeam;
         public double dWeldsBottomFlangePlate1stBeam;
         public double dWeldsBottomFlangePlate2ndBeam;
         public double dFlangePlateLength1stBeamTop;
         public double dFlangePlateLength2ndBeamTop;
         public double dFlangePlateLength1stBeamBottom;
         public double dFlangePlateLength2ndBeamBottom;
         public double dInnerPlatesLengthTop;
         public double dInnerPlatesLengthBottom;
         public double dGapTo1stBeam;
         public double dGapTo2ndBeam;
         public int nZigZagWebBeam1;
         public int nZigZagWebBeam2;
         public int nZigZagFlangeTopBeam1;
         public int nZigZagFlangeTopBeam2;
         public int nZigZagFlangeDownBeam1;
         public int nZigZagFlangeDownBeam2;
      };
      #endregion
   };
};
