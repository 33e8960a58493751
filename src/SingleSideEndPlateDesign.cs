/*
 * Implements a joint design module that the host loads through COM and drives via
 * INodeStressAppModule. It supplies rule and settings pages, reports its processing modes and, in
 * CheckJoint, verifies a single-side end plate joint between two input beams. CheckJoint reads
 * module settings and efforts, reads joint parameters into a JointFillerData value, derives cope
 * sizes and the bolt pattern, and runs bolt, plate, beam, weld and coped-beam checks per load
 * case, OR-ing their statuses. The helpers share results through member fields, so
 * setDefaultValues, readFillerData, computeCopeData and getBoltPattern must run in that order
 * before any check.
 */
using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using AstControlsLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Runtime.InteropServices;
using AstDocReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;


namespace EC3JointDesign
{
   /// <summary>
   /// The fixed GUID and COM visibility let the host create this module by class identity. The
   /// class implements every member of INodeStressAppModule, including those that only return 0 or
   /// an empty string.
   /// </summary>
   [Guid("65857910-2AB7-4C47-A4F9-4FF2A2CB20E5"),
   ComVisible(true)]
   public class SingleSideEndPlateDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public SingleSideEndPlateDesign()
      {
         // setDefaultValues replaces the design system, thread condition, report formats,
         // standard, steel and display options from the joint's module settings when CheckJoint
         // runs, so the values set here matter only before the first check.
         m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
         m_nRecalculateSimpleMaxTorsor = 0;
         // The one-element effort arrays give index 0 a valid slot until setDefaultValues replaces
         // them with one entry per load case from Utils.computeTheEfforts.
         m_sCaseName = new string[1];
         m_dfV = new double[1];
         m_dfN = new double[1];
         m_dfM = new double[1];
         m_dfV_proj = new double[1];
         m_dfN_proj = new double[1];
         m_BoltThreadCondition = eBoltThreadCondition.Threaded;
         m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
         m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
         m_StandardEN = eStandardEN.EN_10025;
         m_Steel = eSteel.kExposed;
         m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;
         // Section sizes, cope sizes and plate dimensions start at zero. They are filled during
         // CheckJoint by the shortening helpers, computeCopeData and getBoltPattern.
         m_dSecBeamHeight = 0;
         m_dSecBeamWidth =  0;
         m_dSecBeamFlangeThick = 0;
         m_dSecBeamWebThick = 0;
         m_dfTopCopeLength = 0;
         m_dfTopCopeDepth = 0;
         m_dfJCopeLength = 0;
         m_dfJCopeDepth = 0;
         m_dfPlateHeight = 0;
         m_dfPlateWidth = 0;
         m_dTopSecOff = 0;
         // Collects named weld throat thicknesses for the report summary. CheckJoint clears it
         // first, and checkWeldOnSecondaryBeam fills it during the first load case.
         m_WeldsThickness = new List<WeldInfo>();
      }


      /// <summary>
      /// Destructor
      /// </summary>
      ~SingleSideEndPlateDesign()
      {
      }


      /// <summary>
      /// Sets or gets the module's joint reference.
      /// </summary>
      public AstSTEELAUTOMATIONLib.StressModuleJoint Joint
      {
         // CheckJoint, GetLastReportFilename and most other members use m_joint without a null
         // check, so the host has to assign the joint before calling them. Only
         // InitializeDesignModuleData returns early on null.
         set
         {
            // Stores the joint in class member
            m_joint = value;
         }

         get
         {
            return m_joint;
         }
      }


      /// <summary>
      /// Gets the module name to be displayed in the combo box into
      /// analysis settings page
      /// </summary>
      public string ModuleName
      {
         get
         {
            // Returns a fixed label, whatever the joint or settings.
            return "EC3 Design";
         }
      }


      /// <summary>
      /// Sets or gets the design standard
      /// </summary>
      public string Standard
      {
         get
         {
            // The getter returns a constant and the setter keeps nothing, so the value read never
            // depends on what the host assigns.
            return "Standard";
         }

         set
         {
         }
      }


      /// <summary>
      /// Defines data to be initialized when the joint type is
      /// initialized.
      /// </summary>
      ///    
      public void InitializeDesignModuleData()
      {
         // Without a joint there is no data to initialize, so the call does nothing.
         if (m_joint == null)
         {
            return;
         }

         // Utils.InitializeEC3JointDesignData receives this module as well as the joint.
         Utils.InitializeEC3JointDesignData(m_joint, this);
      }


      /// <summary>
      /// Checks if the design is possible in the current
      /// configuration. 
      /// </summary>
      public bool DesignEngineAvailable()
      {
         // No configuration is rejected: the design engine is reported available unconditionally.
         return true;
      }

      /// <summary>
      /// Method defining how and what data will be exported
      /// from the joint module data.
      /// </summary>
      public eJointStatus ExportJoint()
      {
         // No export work is done. GetProcessingModes reports export as unavailable, and this
         // returns status 0.
         return 0;
      }


      /// <summary>
      /// Method releasing user pages for TypeSpecificData data sheet. Clears associations previously
      /// created with 'GetUserPage' or 'GetUserSettingsPages' and then frees the page.
      /// </summary>
      public void FreeUserPages()
      {
         // Disposing and then nulling each dialog makes a second call harmless. It also lets
         // GetUserPages and GetUserSettingsPages create fresh dialogs later.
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
      /// Method releasing user pages from simple torsors data sheet. Clears associations previously
      /// created with 'GetUserPage' or 'GetUserSettingsPages' and then frees the page.
      /// </summary>
      public void FreeUserTorsorsPage()
      {
         // Uses the same dispose-then-null pattern for the page built by GetUserTorsorsPage, which
         // the host requests through its own method.
         if (m_SimpleTorsorsPage != null)
         {
            m_SimpleTorsorsPage.Dispose();
            m_SimpleTorsorsPage = null;
         }
      }


      /// <summary>
      /// Defines feature needed to activate this YieldStressModule.
      /// The names of the features are the lowercase names defined
      /// in AstCtrlsLib : use AstCtrlsLib.FeatureNameToLowerCase method to
      /// perform the transformation.
      /// </summary>
      public bool GetFeatureName(ref string FeatureName)
      {
         // The ref argument receives the feature key and true is returned; the key does not depend
         // on the joint.
         FeatureName = "JOINT_DESIGN_EC3";
         return true;
      }


      /// <summary>
      /// This method is called when a feature's license is
      /// not valid.
      /// You can use it to lock advance features.
      /// </summary>
      public void InvalidFeature(int reserved)
      {
      }


      /// <summary>
      /// Accesses the report-generation module name holding the '$Export$' command, to be executed by the report generation module itself.
      /// </summary>
      public string GetExportName()
      {
         // Not appropriate, since the new Report Generation Model accesses and generates its reports by itself.

         return "";
      }


      /// <summary>
      /// Accesses the report-generation module name holding the '$Import$' command, to be executed by the report generation module itself.
      /// </summary>
      public string GetImportName()
      {
         // Not appropriate, since the new Report Generation Model accesses and generates its reports by itself.

         return "";
      }

      
      /// <summary>
      /// Gets the output file of the last calculation.
      /// If bQuickReportFilename is FALSE -> long filename (multiple files output format).
      /// If bQuickReportFilename is TRUE -> quick rapport filename (dsp file format).
      /// </summary>
      public string GetLastReportFilename(bool bQuickReportFilename)
      {
         // The quick report path is the .txt file that CheckJoint writes with either the
         // conclusion or the short report.
         if (bQuickReportFilename)
         {
            return m_joint.GetModuleOutputFileName(this) + ".txt";
         }
         else
         {
            // ReportFormat is read from the module-specific data, initialized from the
            // JointDesignReportFormat default when absent. A value of 0 gives the .rtf name and
            // any other value the .html name. m_DetailedReportFormat is updated so it agrees with
            // the returned extension.
            int nReportFormat = (int)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nReportFormat == 0)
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
      /// This method informs AS that the predesign and designPro methods works or not.
      /// </summary>
      public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
      {
         // Only the check mode and load-case use are offered. Presize, import and export are
         // switched off, which is consistent with PresizeJoint, ImportJoint and ExportJoint
         // returning 0.
         bCheckAvailable = true;
         bPresizeAvailable = false;
         bImportAvailable = false;
         bExportAvailable = false;
         bUseLoadCasesAvailable = true;
      }

      
      /// <summary>
      /// Method loading the pages of rules to be shown in the module's user interface. Their positions
      /// will depend on the implementation; and their size as well. All must have the same size though.
      /// </summary>
      public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
      {
         // A new TorsorsDlg is created on each call and kept in m_pTorsorsPage so FreeUserPages
         // can dispose it. setJoint hands the dialog this module rather than the raw joint.
         m_pTorsorsPage = new TorsorsDlg(false);
         // Set ref to joint into user page
         m_pTorsorsPage.setJoint(this);
         // The host page is created through the joint and bound to the dialog's window handle,
         // which is converted to a 32-bit integer for RulePage.hWnd.
         AstSTEELAUTOMATIONLib.RulePage page = this.Joint.CreateRulePage();
         page.title = 0x15848;
         // get the handle of the window displaying the rules
         page.hWnd = m_pTorsorsPage.Handle.ToInt32();

         pagesRet.Add(page);
      }


      /// <summary>
      /// Dynamically allows the insertion of a new page of settings/options after the computation mode (check, pre-design, import, export, analysis type) 'Settings' page of the form data sheet.
      /// If no additional page required -> Return a ByVal ref of nothing (C# null) i.e. RulePage ref stays to zero.
      /// </summary>
      public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
      {
         // The sheet prompt and the settings page title receive the same numeric value. The
         // SettingsDlg is kept in m_SettingsPage so FreeUserPages can dispose it.
         pPropSheetData.SheetPrompt = 0x1584C;
         m_SettingsPage = new SettingsDlg();
         // Set ref to joint into user page
         m_SettingsPage.setJoint(this);
         AstSTEELAUTOMATIONLib.RulePage page = this.Joint.CreateRulePage();
         page.title = 0x1584C;
         page.hWnd = m_SettingsPage.Handle.ToInt32();
         pagesSettingsRet.Add(page);
      }


      /// <summary>
      /// Method registering an implemented type specific dialog control.
      /// </summary>
      public void GetUserTorsorsPage(AstSTEELAUTOMATIONLib.RulePage pageRet)
      {
         // Unlike the other page methods, this one fills the caller's RulePage directly instead of
         // adding a page to an array. FreeUserTorsorsPage disposes the dialog.
         m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
         // Set ref to joint into user page
         m_SimpleTorsorsPage.setJoint(this);
         pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
      }


      /// <summary>
      /// Defines how and what data will be imported
      /// to the joint module data.
      /// </summary>
      public eJointStatus ImportJoint()
      {
         // Import is switched off in GetProcessingModes, so status 0 is returned with no work
         // done.
         return 0;
      }

      
      /// <summary>
      /// Starts the pre-design computation of the joint.
      /// </summary>
      public eJointStatus PresizeJoint()
      {
         return 0;
      }


      /// <summary>
      /// Checks if Joint is valid with current data.
      /// </summary>
      public eJointStatus CheckJoint()
      {
         // Clearing the weld list keeps thicknesses from a previous check out of this run's
         // summary.
         m_WeldsThickness.Clear();
         eJointStatus eStatusRet = 0;

         // The rest of the module treats InputObjects[0] as the main beam and [1] as the secondary
         // beam. With any other count, the method returns status 0 and writes no report files.
         int numberOfInputObjs = m_joint.InputObjects.Count;
         if (numberOfInputObjs != 2)
         {
            return eStatusRet;
         }

         // Starting from OK, each check's status is OR-ed in, so a failure flag from any check or
         // load case stays set in the result.
         eStatusRet = eJointStatus.kJointStatusOK; // green

         // Report values are formatted with the joint's units.
         JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units))
         {
            Name = Prompts.Instance["SingleSideEndPlate_ReportTitle"]
         };
         bool bShowLoadCaseName;
         // setDefaultValues must run first. It fills the efforts, projected efforts, case names,
         // profile data and plate material that every later step reads.
         setDefaultValues(true, out bShowLoadCaseName);
         // The formatter must exist before the load-case loop, because GenericString returns this
         // field when formatting case names.
         m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
         Report.SubTitle = Prompts.Instance["Standard"];
         Report.AddDescription(Prompts.Instance["SingleSideEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
         // The connected-elements table gets two captions read by readUPS_PRP, one for the
         // type-of-profile id and one for the name id.
         UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP((int)StructuredProfilesUPS.kTypeOfProfileId),
                                                                                                       AstCrtlDb.Instance.readUPS_PRP((int)DSPStructuredProfilesUPS.kNameId)});
         UtilsBase.addForcesAtEdges();
         UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
         // If the input forces are rejected, the method returns 0 before any geometry is computed,
         // so no report file is generated for this run.
         if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
         {
            return 0;
         }

         UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
         UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3SingleSideEndPlate_NSAModule");
            
         // Order matters here. readFillerData fills the struct through ref, and computeCopeData
         // turns its cope settings into member cope sizes. getBoltPattern then builds the pattern
         // and sets the section offsets and plate height that the checks and weld lengths read.
         JointFillerData fillerData = new JointFillerData();
         readFillerData(ref fillerData);
         computeCopeData(fillerData);

         RectangularBoltPattern BoltPattern;
         getBoltPattern(fillerData, out BoltPattern);
         // The cope depths are added to the section offsets only after getBoltPattern has set
         // them, so each offset includes its cope; a top offset of 20 and a top cope depth of 30
         // give 50. getBoltPattern assigns both offsets for vertical layouts 0 to 3 and height
         // modes 0 to 4, so in those cases the addition starts from fresh values each check.
         m_dTopSecOff += m_dfTopCopeDepth;
         m_dBottomSecOff += m_dfJCopeDepth;

         // PERFORM CHECKING FOR ALL LOADING CASES
         for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
         {
            // Each load case opens its own report section. The loop index selects that case's
            // efforts in the arrays filled by setDefaultValues.
            Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

            // CHECKING THE BOLTS

            if (BoltPattern.nh > 0 && BoltPattern.nv > 0)
            {
               // Bolts are checked only when both nh and nv of the pattern are positive; otherwise
               // no bolt section is added for that case.
               eStatusRet |= checkBolts(Report, BoltPattern, fillerData, nTorsorsIndex);
            }

            // CHECKING THE PLATE

            eStatusRet |= checkPlate(Report, BoltPattern, fillerData, nTorsorsIndex);

            // CHECKING THE SECOND BEAM STRENGTH

            eStatusRet |= checkBeam(Report, BoltPattern, fillerData, nTorsorsIndex);

            // CHECKING THE WELDS

            eStatusRet |= checkWeldOnSecondaryBeam(Report, BoltPattern, fillerData, nTorsorsIndex);

            // CHECKING THE COPED BEAM

            eStatusRet |= checkCopedBeamStrength(Report, fillerData, nTorsorsIndex);

         }

         // Capacity parameters are written back to the joint from the finished report, after all
         // load cases.
         UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
         // The weld thickness summary uses the list filled during the first load case.
         EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

         UtilsBase.addConclusion(Report, eStatusRet);

         // Display settings are applied before generation, so each written file uses them.
         Report.SetDisplayFormula(m_DisplayOptions);
         Report.SetSupportMathMl(true);
         Report.SetSupportGreekLetters(true);

         // Both branches write to the .txt path that GetLastReportFilename returns for the quick
         // report; only the generator differs.
         if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
         {
            Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
         }
         else
         {
            Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
         }

         // The detailed report goes to .rtf or .html according to the format read by
         // setDefaultValues.
         if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
         {
            Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
         }
         else
         {
            Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
         }

         // Returns the OR of all check statuses over all load cases.
         return eStatusRet;
      }


      /// <summary>
      /// Gets or sets the flag indicating that the simple joint max efforts have to be recalculated.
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


      /// <summary>
      /// Checks welds on secondary beam.
      /// </summary>
      private eJointStatus checkWeldOnSecondaryBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
      {
         // Web welds are checked in both branches. Flange welds join only when getWeldLengths
         // returned flange lengths, which requires an I, U, T or C section with an uncoped side
         // and a non-negative offset on that side.
         eJointStatus eStatusRet = eJointStatus.kJointStatusOK;
         List<double> dWeldLengthOnFlangeTop;
         List<double> dWeldLengthOnFlangeBottom;
         List<double> dWeldLengthOnWeb;
         // getWeldLengths depends on the cope sizes, offsets and plate height held in member
         // fields. It must therefore follow computeCopeData, getBoltPattern and the offset
         // adjustment in CheckJoint.
         getWeldLengths(out dWeldLengthOnFlangeTop, out dWeldLengthOnFlangeBottom, out dWeldLengthOnWeb);

         Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);

         if (dWeldLengthOnFlangeTop.Count > 0 || dWeldLengthOnFlangeBottom.Count > 0)
         {
            double dWeldLengthMin = WeldInfo.getMinimumWeldLength(dWeldLengthOnWeb, (double)fillerData.dWeldThicknessWeb);
            // The web weld conditions use the minimum web weld length for all three length
            // arguments, with the secondary beam and plate materials.
            WeldInfo InfoWeld = new WeldInfo(2, (double)fillerData.dWeldThicknessWeb, dWeldLengthMin, dWeldLengthMin, dWeldLengthMin, new Material[] { m_ProfilesData[1].Material, m_PlateMaterial });
            WeldStrengthCheckNew CheckWelds = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, InfoWeld);

            Report.AddSection(Prompts.Instance["JCheckWeld_ConditionsWeb"]);
            // Plain assignment does not lose anything here, because eStatusRet still holds OK at
            // this point.
            eStatusRet = CheckWelds.CheckConditions();
            // Thicknesses are recorded only for the first load case, so each weld appears once in
            // the summary however many cases are checked.
            if (nTorsorsIndex == 0)
               m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int)eWeldNames.kSeSe_Web_ThroatThickness), Thickness = (double)fillerData.dWeldThicknessWeb });

            // Both flange weld descriptions are built from effective, minimum and maximum lengths,
            // but only one of them is checked.
            WeldInfo InfoWeldBottom = new WeldInfo(1, (double)fillerData.dWeldThicknessFlangeBottom, WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeBottom, (double)fillerData.dWeldThicknessFlangeBottom), WeldInfo.getMinimumWeldLength(dWeldLengthOnFlangeBottom, (double)fillerData.dWeldThicknessFlangeBottom), WeldInfo.getMaximumWeldLength(dWeldLengthOnFlangeBottom, (double)fillerData.dWeldThicknessFlangeBottom), new Material[] { m_ProfilesData[1].Material, m_PlateMaterial });
            WeldInfo InfoWeldUpper = new WeldInfo(1, (double)fillerData.dWeldThicknessFlangeTop, WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeTop, (double)fillerData.dWeldThicknessFlangeTop), WeldInfo.getMinimumWeldLength(dWeldLengthOnFlangeTop, (double)fillerData.dWeldThicknessFlangeTop), WeldInfo.getMaximumWeldLength(dWeldLengthOnFlangeTop, (double)fillerData.dWeldThicknessFlangeTop), new Material[] { m_ProfilesData[1].Material, m_PlateMaterial });
            // With both flanges welded, the thinner throat is checked: a top of 4 and a bottom of
            // 5 checks the top weld, and equal thicknesses check the bottom one. With only the top
            // welded, the top is checked; otherwise the bottom is.
            if (dWeldLengthOnFlangeTop.Count > 0 && dWeldLengthOnFlangeBottom.Count > 0)
            {
               if (InfoWeldBottom.Thickness > InfoWeldUpper.Thickness)
               {
                  CheckWelds = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, InfoWeldUpper);
               }
               else
               {
                  CheckWelds = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, InfoWeldBottom);
               }
            }
            else if (dWeldLengthOnFlangeTop.Count > 0 && dWeldLengthOnFlangeBottom.Count == 0)
            {
               CheckWelds = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, InfoWeldUpper);
            }
            else
            {
               CheckWelds = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, InfoWeldBottom);
            }

            Report.AddSection(Prompts.Instance["JCheckWeld_ConditionsFlange"]);
            eStatusRet |= CheckWelds.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // The strength formula takes absolute unprojected N and V from m_dfN and m_dfV,
            // whereas bolts, plate and beam use the projected efforts. It also takes the effective
            // lengths and throat thicknesses of the web and both flanges.
            eStatusRet |= CheckWelds.CheckWeldFormula9(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]), WeldInfo.getEfectiveWeldLength(dWeldLengthOnWeb, (double)fillerData.dWeldThicknessWeb), WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeTop, (double)fillerData.dWeldThicknessFlangeTop), WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeBottom, (double)fillerData.dWeldThicknessFlangeBottom), (double)fillerData.dWeldThicknessWeb, (double)fillerData.dWeldThicknessFlangeTop, (double)fillerData.dWeldThicknessFlangeBottom);
            // Both flange thicknesses are listed for the first load case, even when only one
            // flange has weld lengths.
            if (nTorsorsIndex == 0)
            {
               m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int)eWeldNames.kSeSe_Bottom_ThroatThickness), Thickness = (double)fillerData.dWeldThicknessFlangeBottom });
               m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int)eWeldNames.kSeSe_Top_ThroatThickness), Thickness = (double)fillerData.dWeldThicknessFlangeTop });
            }
         }
         else
         {
            // This is the web-only case, used whenever getWeldLengths returned no flange lengths.
            // Strength is checked with CheckWeldFormula1 on absolute N and V.
            double dWeldLengthMin = WeldInfo.getMinimumWeldLength(dWeldLengthOnWeb, (double)fillerData.dWeldThicknessWeb);
            WeldInfo InfoWeld = new WeldInfo(2, (double)fillerData.dWeldThicknessWeb, dWeldLengthMin, dWeldLengthMin, dWeldLengthMin, new Material[] { m_ProfilesData[1].Material, m_PlateMaterial });
            WeldStrengthCheckNew CheckWelds = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, InfoWeld);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            eStatusRet = CheckWelds.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            eStatusRet |= CheckWelds.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
            if (nTorsorsIndex == 0)
               m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int)eWeldNames.kSeSe_Web_ThroatThickness), Thickness = (double)fillerData.dWeldThicknessWeb });
         }

         return eStatusRet;
      }


      /// <summary>
      /// Checks bolts strength.
      /// </summary>
      private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
      {
         eJointStatus eStatusRet = eJointStatus.kJointStatusOK;

         // Two plate elements are described: index 0 takes the end plate thickness and material,
         // and index 1 the main beam's thickness and material.
         double[] dPlateElementsThickness = new double[2];
         double[] dPlateElementsFu = new double[2];

         
         // The column situation stays true unless the main beam is found rotated relative to the
         // secondary beam.
         bool bColumnSituation = true;   // top situation
         double dUpperDist = 0.0;
         double dLowerDist = 0.0;

         IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
         IBeam SecBeam = (IBeam)m_joint.InputObjects[1];
         bool bMainBeamRotated = false;
         // Utils.isMainBeamRotated is called both ways round, main against secondary and secondary
         // against main, and the two flags steer different choices below.
         Utils.isMainBeamRotated(MainBeam, SecBeam, out bMainBeamRotated, true);
         bool bIsSecBeamRotated = false;
         Utils.isMainBeamRotated(SecBeam, MainBeam, out bIsSecBeamRotated, true);

         if (bMainBeamRotated)
            bColumnSituation = false;
         // The main beam height used for the lower distance is its profile H, or W when the
         // secondary beam is not rotated.
         double dMainBeamPhysicalHeight = m_ProfilesData[0].H;
         if (!bIsSecBeamRotated)
            dMainBeamPhysicalHeight = m_ProfilesData[0].W;
         // The lower distance is computed only when the secondary beam is rotated; otherwise it
         // stays 0. Example: an upper distance of 40 plus a delta of 10 gives 50, and a main
         // height of 300 with plate height 180 leaves 300 - 50 - 180 = 70.
         Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, MainBeam, SecBeam, ref dUpperDist);

         double dDeltaDist = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(MainBeam, SecBeam, 10);
         if (bIsSecBeamRotated)
         {
            dUpperDist = dUpperDist + dDeltaDist;
            dLowerDist = dMainBeamPhysicalHeight - dUpperDist - m_dfPlateHeight;
         }

         double dHorizOffsetLeft = 0;
         double dHorizOffsetRight = 0;
         // The last argument true makes getHorizontalOffset also measure the main and secondary
         // beam bodies along the plate side direction.
         getHorizontalOffset(fillerData, BoltPattern, out dHorizOffsetLeft, out dHorizOffsetRight, true);

         // Index 1 takes the main beam web thickness when the main beam is rotated, and the flange
         // thickness otherwise.
         dPlateElementsThickness[0] = (double)fillerData.dPlateThickness;
         if (bMainBeamRotated)
            dPlateElementsThickness[1] = m_ProfilesData[0].tw;
         else
            dPlateElementsThickness[1] = m_ProfilesData[0].tf;
         dPlateElementsFu[0] = m_PlateMaterial.Fu;
         dPlateElementsFu[1] = m_ProfilesData[0].Material.Fu;

         // Check the bolts
         BoltStrengthCheck CheckBolts = new BoltStrengthCheck(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units),
                                                              Report, m_DesignSystem, BoltPattern, dPlateElementsThickness, dPlateElementsFu);

         // In the offset arrays, index 0 is zero and index 1 holds the main beam distances
         // computed above. Index 2 of the vertical arrays holds the secondary section offsets from
         // getBoltPattern, including cope depths.
         CheckBolts.ColumnSituation = bColumnSituation;
         CheckBolts.BoltVerticalTopOffset[0] = 0;
         CheckBolts.BoltVerticalTopOffset[1] = dUpperDist;
         CheckBolts.BoltVerticalTopOffset[2] = m_dTopSecOff;

         CheckBolts.BoltVerticalBottomOffset[0] = 0;
         CheckBolts.BoltVerticalBottomOffset[1] = dLowerDist;
         CheckBolts.BoltVerticalBottomOffset[2] = m_dBottomSecOff;

         CheckBolts.BoltHorizontalLeftOffset[0] = 0;
         CheckBolts.BoltHorizontalLeftOffset[1] = dHorizOffsetLeft;
         CheckBolts.BoltHorizontalRightOffset[0] = 0;
         CheckBolts.BoltHorizontalRightOffset[1] = dHorizOffsetRight;
         CheckBolts.ThreadCondition = m_BoltThreadCondition;
         CheckBolts.BoltStandard = (string)fillerData.sBoltsStandard;
         CheckBolts.BoltMaterial = (string)fillerData.sBoltsMaterial;
         CheckBolts.NumberOfIdenticalConnObjs = 1;

         // nSlottedPart 1 slots the end plate, 2 the main beam and 3 both, while 0 leaves round
         // holes. Both direction settings use the same nSlotDirection.
         if (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)
         {
            CheckBolts.SlottedHoles = 2; // on End Plate
            CheckBolts.SlottedDirection = (int)fillerData.nSlotDirection;
         }
         else
         {
            CheckBolts.SlottedHoles = 0;
            CheckBolts.SlottedDirection = 0;
         }

         if (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)
         {
            CheckBolts.SlottedHolesOnMain = 1;
            CheckBolts.SlottedDirectionOnMain = (int)fillerData.nSlotDirection;
         }
         else
         {
            CheckBolts.SlottedHolesOnMain = 0;
            CheckBolts.SlottedDirectionOnMain = 0;
         }
         // The remaining inputs are BoltCheckingOnMain, the secondary flange thickness measured at
         // the plate plane and the secondary web thickness.
         CheckBolts.BoltCheckingOnMain = true;
         CheckBolts.SecBeamFlange = m_dSecBeamFlangeThick;
         CheckBolts.BeamWebThickness = m_ProfilesData[1].tw;
         CheckBolts.StandardEN = m_StandardEN;
         CheckBolts.Steel = m_Steel;

         // The main check runs with projected N and V and a first argument of 0. The combined
         // shear and tension check is added only for positive projected N, so zero or negative N
         // skips it.
         eStatusRet = (CheckBolts.Check(0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
         if (m_dfN_proj[nTorsorsIndex] > 0)
         {
            eStatusRet |= (CheckBolts.BoltShearAndTensionVerification(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], 0) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
         }

         return eStatusRet;
      }


      /// <summary>
      /// Checks plate strength.
      /// </summary>
      private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
      {
         // Plate shear uses the plate height derived from the bolt pattern, the plate thickness
         // and the plate material. Only the magnitude of projected V is checked, and any unmet
         // state returns a failure flag.
         ShearVerification CheckPlatShear = new ShearVerification(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units),
                                                                  Report, m_DesignSystem, BoltPattern, m_dfPlateHeight, (double)fillerData.dPlateThickness, m_PlateMaterial);
         CheckPlatShear.NumberOfIdenticalConnObjs = 1;
         CheckPlatShear.ShearCheckingOnMain = true;

         if (CheckPlatShear.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
         {
            return eJointStatus.kJointStatusVERIFICATION_FAIL;
         }

         return eJointStatus.kJointStatusOK;
      }


      /// <summary>
      /// Checks secondary beam strength.
      /// </summary>
      private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
      {
         // The shear length passed on is the smaller of the profile shear area and common length
         // times web thickness, divided by that thickness. Example: a shear area of 2000 and a
         // common length of 150 with tw 6.5 give min(2000, 975) / 6.5 = 150. For shapes other than
         // I, U, T or C the common length is 0.
         double dBeamShearThickness = m_ProfilesData[1].tw;
         double dProfileShearArea = m_ProfilesData[1].ShearArea;
         double dCommonArea = computeCommonLength(m_ProfilesData[1])* m_ProfilesData[1].tw;
         double relMinProfVar = Math.Min(dProfileShearArea, dCommonArea) / m_ProfilesData[1].tw;
         BeamStrengthCheck CheckBeamStrength = new BeamStrengthCheck(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, relMinProfVar, 
                                                                                                dBeamShearThickness, m_ProfilesData[1]);
         // TopOffset takes the cope-adjusted top offset, and LeftOffset the negated plate
         // clearance. PositiveSignOfV is false and the magnitude of projected V is checked.
         CheckBeamStrength.TopOffset = m_dTopSecOff;
         CheckBeamStrength.LeftOffset = -(double)fillerData.dPlateClearance;
         CheckBeamStrength.PositiveSignOfV = false;
         if (CheckBeamStrength.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
         {
            return eJointStatus.kJointStatusVERIFICATION_FAIL;
         }

         return eJointStatus.kJointStatusOK;
      }


      /// <summary>
      /// Checks the resistance of the coped secondary beam.
      /// </summary>
      private eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
      {
         // ignore if no cope
         if (fillerData.nTopCope > 1)
         {
            // Cope types above 1 zero the shared cope fields, which then stay zero for later load
            // cases. computeCopeData has already zeroed types other than 0 and 1.
            m_dfTopCopeDepth = 0;
            m_dfTopCopeLength = 0;
         }

         if (fillerData.nJCope > 1)
         {
            m_dfJCopeDepth = 0;
            m_dfJCopeLength = 0;
         }
         // The check runs when at least one side has cope type 0 or 1 with both depth and length
         // positive. Values equal to zero per Utils.Equals count as no cope.
         if ((fillerData.nTopCope <= 1 && !(m_dfTopCopeDepth < 0 || (Utils.Equals(m_dfTopCopeDepth, 0)) || m_dfTopCopeLength < 0 || (Utils.Equals(m_dfTopCopeLength, 0)))) ||
             (fillerData.nJCope <= 1 && !(m_dfJCopeDepth < 0 || (Utils.Equals(m_dfJCopeDepth, 0)) || m_dfJCopeLength < 0 || (Utils.Equals(m_dfJCopeLength, 0)))))
         {
            // The distance argument is the plate clearance plus the plate thickness.
            CopedBeamStrengthCheck CheckCope = new CopedBeamStrengthCheck(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units),
                                                                       Report, m_DesignSystem, m_ProfilesData[1], m_ProfilesData[1].Material, m_dfTopCopeLength, m_dfTopCopeDepth,
                                                                       m_dfJCopeLength, m_dfJCopeDepth, (double)fillerData.dPlateClearance + (double)fillerData.dPlateThickness);

            // get plastic moment
            ICS3d Part1CS = null;
            // The cope reference point is found as in setDefaultValues. The secondary beam's cut
            // CS at the main beam gives a line along its Z axis, which is intersected with the
            // main beam's detailed body.
            eBeamEnd eHitEnd = default(eBeamEnd);
            ((IBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, ref Part1CS, ref eHitEnd, true);

            ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            Line.CreateFromVectorAndPoint(Part1CS.Origin, Part1CS.ZAxis);
            IAstModeler bodyModeler = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
            IPoint3dArray pts = bodyModeler.intersectWithLine(Line);

            // After sorting along Z, the last hit is used, or the cut origin when there is none.
            // The point is then moved back along Z by the plate thickness before the plastic
            // modulus is computed with both cope depths.
            JointDesignUtils.Utils.SortPoints(ref pts, Part1CS.ZAxis);
            IPoint3d CopePoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            CopePoint.setFrom(Part1CS.Origin);

            if (pts.Count != 0)
            {
               CopePoint.setFrom(pts[pts.Count - 1]);
            }
            JointDesignUtils.Utils.movePoint(CopePoint, Part1CS.ZAxis, -(double)fillerData.dPlateThickness, out CopePoint);
            CheckCope.PlasticSectionModulus = PlasticModulus.GetPlasticModulus(((IBeam)m_joint.InputObjects[1]), m_dfTopCopeDepth, m_dfJCopeDepth, CopePoint);

            if (CheckCope.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
            {
               return eJointStatus.kJointStatusVERIFICATION_FAIL;
            }
         }

         return eJointStatus.kJointStatusOK;
      }



      /// <summary>
      /// Performs computation of the horizontal offset between edges of plate.
      /// </summary>
      private void getHorizontalOffset(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, bool bOnMainBeam)
      {
         // The first and last column entries are edge distances, so the middle span is the total
         // minus both. Example: columns 40, 60, 40 give a total of 140 and a span of 60; a
         // secondary width of 150 gives left 75 - (40 + 30) = 5 and right 5.
         dLeftOffset = 0;
         dRightOffset = 0;
         double dTotalDimHoriz = 0;
         for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
         {
            dTotalDimHoriz += BoltPattern.IntermedDistCols[i];
         }
         double dMidBoltDim = dTotalDimHoriz - BoltPattern.IntermedDistCols[0] - BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1];

         dLeftOffset = (m_dSecBeamWidth / 2 - (BoltPattern.IntermedDistCols[0] + dMidBoltDim / 2));
         dRightOffset = (m_dSecBeamWidth / 2 - (BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1] + dMidBoltDim / 2));

         // OffsetFromCenter moves the pattern sideways: with 10, left becomes -5 and right 15 in
         // the example above.
         dLeftOffset = dLeftOffset - fillerData.dOffsetFromCenter;
         dRightOffset = dRightOffset + fillerData.dOffsetFromCenter;

         // On the main beam, the offsets are corrected by measured geometry along the side
         // direction from getPlateDirections.
         if (bOnMainBeam)
         {
            IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam SecBeam = (IBeam)m_joint.InputObjects[1];
            IVector3d vPlTopDir, vPlNorm, vPlSideDir;
            getPlateDirections(MainBeam, SecBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);

            ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            IPoint3dArray pts = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            // The main beam's simple body is intersected with a line along the side direction
            // through its mid origin. If that throws, the extent is built from whichever beam axis
            // is closest to the side direction.
            try
            {
               IAstModeler bodyModeler = MainBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple);
               Line.CreateFromVectorAndPoint(MainBeam.PhysicalCSMid.Origin, vPlSideDir);
               pts = bodyModeler.intersectWithLine(Line);
            }
            catch (Exception ex)
            {
               IVector3d XAxis = MainBeam.PhysicalCSMid.XAxis;
               IVector3d YAxis = MainBeam.PhysicalCSMid.YAxis;
               IVector3d ZAxis = MainBeam.PhysicalCSMid.ZAxis;

               IPlane Plane = (IPlane)new DSCGEOMCOMLib.planeClass();
               Plane.CreateFromPointAndNormal(MainBeam.PhysicalCSMid.Origin, vPlNorm);
               XAxis.Project(Plane);
               YAxis.Project(Plane);
               ZAxis.Project(Plane);

               double dAngleXAxis = XAxis.GetAngle(vPlSideDir);
               double dAngleYAxis = YAxis.GetAngle(vPlSideDir);
               double dAngleZAxis = ZAxis.GetAngle(vPlSideDir);

               // Angles within 0.0001 of pi are reduced by pi, so an axis pointing opposite to the
               // side direction counts as aligned with it.
               if (Math.Abs(dAngleXAxis - Math.PI) < 0.0001)
                  dAngleXAxis = dAngleXAxis - Math.PI;
               if (Math.Abs(dAngleYAxis - Math.PI) < 0.0001)
                  dAngleYAxis = dAngleYAxis - Math.PI;
               if (Math.Abs(dAngleZAxis - Math.PI) < 0.0001)
                  dAngleZAxis = dAngleZAxis - Math.PI;

               double dMinAngle = Math.Min(dAngleXAxis, Math.Min(dAngleYAxis, dAngleZAxis));
               IVector3d dMainBeamDim = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
               double dHorizDim = 0;

               bool bToCalc = true;
               // If X is closest, the beam end points give the extent. If Z is closest, points at
               // plus and minus half the main profile H along Z are used; otherwise points at plus
               // and minus half of m_ProfilesData[1].W along Y.
               if (Math.Abs(dMinAngle - dAngleXAxis) < 0.000001 && XAxis.Length > 0.000001)
               {
                  pts.Add(MainBeam.StartPoint);
                  pts.Add(MainBeam.EndPoint);
                  bToCalc = false;
               }
               else if ((Math.Abs(dMinAngle - dAngleZAxis) < 0.000001) && ZAxis.Length > 0.000001)
               {
                  dMainBeamDim = MainBeam.PhysicalCSMid.ZAxis;
                  dHorizDim = m_ProfilesData[0].H;
               }
               else
               {
                  dMainBeamDim = MainBeam.PhysicalCSMid.YAxis;
                  dHorizDim = m_ProfilesData[1].W;
               }

               if (bToCalc)
               {
                  IPoint3d Min = MainBeam.PhysicalCSMid.Origin;
                  IPoint3d Max = MainBeam.PhysicalCSMid.Origin;

                  dMainBeamDim.Normalize();
                  dMainBeamDim.Multiply(dHorizDim / 2);
                  Min.Add(dMainBeamDim);
                  dMainBeamDim.Normalize();
                  dMainBeamDim.Multiply(-dHorizDim / 2);
                  Max.Add(dMainBeamDim);

                  pts.Add(Min);
                  pts.Add(Max);
               }
            }
            double dLeftOffsetFromProf = 0;
            double dRightOffsetFromProf = 0;
            // The right span is the distance between the extreme main beam points after sorting
            // along the side direction. The first sorted point becomes the reference Min.
            if (pts.Count > 0)
            {
               Utils.SortPoints(ref pts, vPlSideDir);
               IPoint3d Min = pts[0];
               dRightOffsetFromProf = Min.DistanceTo(pts[pts.Count - 1]);
               // The secondary beam is measured the same way; if that throws, points at plus and
               // minus half its profile W along its Y axis are used.
               try
               {
                  Line.CreateFromVectorAndPoint(SecBeam.PhysicalCSMid.Origin, vPlSideDir);
                  pts = SecBeam.getAstModeler(eBodyContext.kBCtxtPhysicalSimple).intersectWithLine(Line);
               }
               catch (Exception ex)
               {
                  pts.Clear();
                  IVector3d YAxis = SecBeam.PhysicalCSMid.YAxis;
                  double dDim = m_ProfilesData[1].W;

                  IPoint3d SecMin = SecBeam.PhysicalCSMid.Origin;
                  IPoint3d SecMax = SecBeam.PhysicalCSMid.Origin;

                  YAxis.Normalize();
                  YAxis.Multiply(dDim / 2);
                  SecMin.Add(YAxis);
                  YAxis.Normalize();
                  YAxis.Multiply(-dDim / 2);
                  SecMax.Add(YAxis);

                  pts.Add(SecMin);
                  pts.Add(SecMax);
               }
               if (pts.Count > 0)
               {
                  Utils.SortPoints(ref pts, vPlSideDir);
                  // The first secondary point is projected onto the plate plane through Min along
                  // the secondary X axis, then onto the plane through Min normal to the top
                  // direction, so only the sideways distance remains.
                  IPoint3d Max = pts[0];
                  IPlane Plane = (IPlane)new DSCGEOMCOMLib.planeClass();
                  Plane.CreateFromPointAndNormal(Min, vPlNorm);
                  Max.Project(Plane, SecBeam.PhysicalCSMid.XAxis);
                  Plane.CreateFromPointAndNormal(Min, vPlTopDir);
                  Max.Project(Plane, vPlTopDir);

                  // The distance is negated when getHighestPt along the side direction picks the
                  // secondary point, which gives a signed offset.
                  dLeftOffsetFromProf = Min.DistanceTo(Max);
                  IPoint3d ptHighest;
                  Utils.getHighestPt(Min, Max, vPlSideDir, out ptHighest);
                  if (Utils.Equals(ptHighest.x, Max.x) && Utils.Equals(ptHighest.y, Max.y) && Utils.Equals(ptHighest.z, Max.z))   // sign of dLeftOffsetFromProf changes
                  {
                     dLeftOffsetFromProf = dLeftOffsetFromProf * (-1);
                  }
               }
            }
            // The right correction is the main span minus the secondary width minus the left
            // correction. Example: a span of 200, a width of 150 and a left correction of 20 add
            // 30 on the right.
            dLeftOffset += dLeftOffsetFromProf;
            double dRightOffsetProf = dRightOffsetFromProf - m_dSecBeamWidth - dLeftOffsetFromProf;
            dRightOffset += dRightOffsetProf;
         }
      }


      /// <summary>
      /// Computes value of copping of the secondary beam.
      /// </summary>
      private void computeCopeData(JointFillerData fillerData)
      {
         // Cope sizes start from the user values and are then adjusted from the main and secondary
         // profiles. The results go to the member cope fields read by the checks and weld lengths.
         IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
         IBeam SecBeam = (IBeam)m_joint.InputObjects[1];
         double dMainHeight = m_ProfilesData[0].H;
         double dMainLength = m_ProfilesData[0].W;
         double dMainWebThickness = m_ProfilesData[0].tw;
         double dMainFlangeThickness = m_ProfilesData[0].tf;
         double dCopedHeight = m_ProfilesData[1].H;
         double dCopedFlangeThickness = m_ProfilesData[1].tf;
         double dCopedRoundingRadius = m_ProfilesData[1].R;
         double dPlateOffset = (double)fillerData.dPlateClearance + (double)fillerData.dPlateThickness;

         m_dfTopCopeLength = (double)fillerData.dTopCopeLength;
         m_dfTopCopeDepth = (double)fillerData.dTopCopeDepth;
         m_dfJCopeLength = (double)fillerData.dJCopeLength;
         m_dfJCopeDepth = (double)fillerData.dJCopeDepth;

         bool bRotated = false;
         Utils.isMainBeamRotated(MainBeam, SecBeam, out bRotated, true);
         bool bIsSecBeamRotated = false;
         Utils.isMainBeamRotated(SecBeam, MainBeam, out bIsSecBeamRotated, true);
         // Length setting 1 adds half of main W minus tw, less the plate offset; setting 2
         // subtracts half of tw and the plate offset; other values keep the user length. Example:
         // W 200, tw 10, offset 15 and user 5 give 5 + 95 - 15 = 85 for setting 1, and 5 - 20 =
         // -15 for setting 2, later clamped to 0.
         switch (fillerData.nTopCopeSetting4Length)
         {
            case 1:
               m_dfTopCopeLength += (dMainLength - dMainWebThickness) / 2 - dPlateOffset;
               break;
            case 2:
               m_dfTopCopeLength -= dMainWebThickness / 2 + dPlateOffset;
               break;
         }

         // The bottom length follows the same rules with its own setting.
         switch (fillerData.nBottomCopeSetting4Length)
         {
            case 1:
               m_dfJCopeLength += (dMainLength - dMainWebThickness) / 2 - dPlateOffset;
               break;
            case 2:
               m_dfJCopeLength -= dMainWebThickness / 2 + dPlateOffset;
               break;
         }

         IVector3d XAxis, YAxis, ZAxis;
         getPlateDirections(MainBeam, SecBeam, out XAxis, out YAxis, out ZAxis);
         // dDeltaDim is the vertical middle offset between the beams along the plate top
         // direction; top depths subtract it and bottom depths add it.
         double dDeltaDim = Utils.getVerticalMiddleOffset(MainBeam, SecBeam, XAxis);
         // Depths are adjusted only when both rotation tests are true. Setting 0 subtracts half
         // the height difference, setting 1 adds the main flange thickness back, and setting 3
         // fixes the depth at secondary tf plus R. Example: main H 400, secondary H 300, no delta
         // and user 80 give 30 for setting 0, and 45 for setting 1 with tf 15.
         if (bRotated && bIsSecBeamRotated) // not going downward
         {
            switch (fillerData.nTopCopeSetting4Depth)
            {
               case 0: // free
                  m_dfTopCopeDepth -= ((dMainHeight - dCopedHeight) / 2) + dDeltaDim;
                  break;
               case 1:
                  m_dfTopCopeDepth -= ((dMainHeight - dCopedHeight) / 2) - dMainFlangeThickness + dDeltaDim;
                  break;
               case 3:
                  m_dfTopCopeDepth = dCopedFlangeThickness + dCopedRoundingRadius;
                  break;
            }
         }

         if (bRotated && bIsSecBeamRotated) // not going downward
         {
            switch (fillerData.nBottomCopeSetting4Depth)
            {
               case 0: // free
                  m_dfJCopeDepth -= ((dMainHeight - dCopedHeight) / 2) - dDeltaDim;
                  break;
               case 1:
                  m_dfJCopeDepth -= ((dMainHeight - dCopedHeight) / 2) - dMainFlangeThickness - dDeltaDim;
                  break;
               case 3:
                  m_dfJCopeDepth = dCopedFlangeThickness + dCopedRoundingRadius;
                  break;
            }
         }
         // In the other orientations a cope type of 0 clears that cope, so only type 1 copes
         // survive there.
         if (!bRotated || (bRotated && !bIsSecBeamRotated))
         {
            if (fillerData.nTopCope == 0)
            {
               m_dfTopCopeLength = 0;
               m_dfTopCopeDepth = 0;
            }
            if (fillerData.nJCope == 0)
            {
               m_dfJCopeLength = 0;
               m_dfJCopeDepth = 0;
            }
         }
         // Cope types other than 0 and 1 clear the cope in every orientation.
         if (fillerData.nTopCope != 0 && fillerData.nTopCope != 1)
         {
            m_dfTopCopeLength = 0;
            m_dfTopCopeDepth = 0;
         }

         if (fillerData.nJCope != 0 && fillerData.nJCope != 1)
         {
            m_dfJCopeLength = 0;
            m_dfJCopeDepth = 0;
         }

         // Negative results are clamped to 0, so later code can treat zero as no cope.
         if (m_dfTopCopeLength < 0)
         {
            m_dfTopCopeLength = 0;
         }
         if (m_dfTopCopeDepth < 0)
         {
            m_dfTopCopeDepth = 0;
         }
         if (m_dfJCopeLength < 0)
         {
            m_dfJCopeLength = 0;
         }
         if (m_dfJCopeDepth < 0)
         {
            m_dfJCopeDepth = 0;
         }
      }


      /// <summary>
      ///  Gets the weld lengths.
      /// </summary>
      private void getWeldLengths(out List<double> dWeldLengthOnFlangeTop, out List<double> dWeldLengthOnFlangeJ, out List<double> dWeldLengthOnWeb)
      {
         // Each list is created first, so callers receive empty lists, not null, when a branch
         // adds nothing.
         dWeldLengthOnFlangeTop = new List<double>();
         dWeldLengthOnFlangeJ = new List<double>();
         dWeldLengthOnWeb = new List<double>();
         IBeam SecBeam = (IBeam)m_joint.InputObjects[1];

         // For I, U, T and C sections, the branch depends on which side is uncoped, and the web
         // length is added twice in every branch.
         if (m_ProfilesData[1].SectionShape == "I" ||
             m_ProfilesData[1].SectionShape == "U" ||
             m_ProfilesData[1].SectionShape == "T" ||
             m_ProfilesData[1].SectionShape == "C")
         {
            // When the plate is taller than the section, there are no copes and both offsets are
            // non-negative, both flanges and the web take weld cords from the section.
            if ((m_dfPlateHeight > m_ProfilesData[1].H) && Utils.Equals(m_dfTopCopeDepth, 0) && Utils.Equals(m_dfTopCopeLength, 0) && Utils.Equals(m_dfJCopeDepth, 0) && Utils.Equals(m_dfJCopeLength, 0) &&
                (m_dTopSecOff > 0 || Utils.Equals(m_dTopSecOff, 0)) && (m_dBottomSecOff > 0 || Utils.Equals(m_dBottomSecOff, 0)))
            {
               WeldInfo.getWeldCords(SecBeam, out dWeldLengthOnFlangeTop, eBeamEffectiveLength.kFlange);
               WeldInfo.getWeldCords(SecBeam, out dWeldLengthOnFlangeJ, eBeamEffectiveLength.kFlange);
               WeldInfo.getWeldCords(SecBeam, out dWeldLengthOnWeb, eBeamEffectiveLength.kWeb);
               dWeldLengthOnWeb.AddRange(dWeldLengthOnWeb); // take twice the height of the whole flange (+3 bis R) because the profile is placed in the top situation
            }
            else if (Utils.Equals(m_dfTopCopeDepth, 0) && Utils.Equals(m_dfTopCopeLength, 0) && (m_dTopSecOff > 0 || Utils.Equals(m_dTopSecOff, 0)))
            {
               // Uncoped top: top flange cords, and a web length of plate height minus top offset,
               // tf and R, less the bottom offset when a bottom cope exists and that offset is
               // positive. Example: plate 250, top offset 20, tf 10 and R 12 give 208.
               WeldInfo.getWeldCords(SecBeam, out dWeldLengthOnFlangeTop, eBeamEffectiveLength.kFlange);
               double dWeldLengthWeb = m_dfPlateHeight - m_dTopSecOff - m_ProfilesData[1].tf - m_ProfilesData[1].R;
               if (!Utils.Equals(m_dfJCopeDepth, 0) && !Utils.Equals(m_dfJCopeLength, 0) && m_dBottomSecOff > 0)
               {
                  dWeldLengthWeb -= m_dBottomSecOff;
               }
               dWeldLengthOnWeb.Add(dWeldLengthWeb);
               dWeldLengthOnWeb.Add(dWeldLengthWeb);
            }
            else if (Utils.Equals(m_dfJCopeDepth, 0) && Utils.Equals(m_dfJCopeLength, 0) && (m_dBottomSecOff > 0 || Utils.Equals(m_dBottomSecOff, 0)))
            {
               // Uncoped bottom, mirrored: bottom flange cords, with the web length measured from
               // the bottom offset.
               WeldInfo.getWeldCords(SecBeam, out dWeldLengthOnFlangeJ, eBeamEffectiveLength.kFlange);
               double dWeldLengthWeb = m_dfPlateHeight - m_dBottomSecOff - m_ProfilesData[1].tf - m_ProfilesData[1].R;
               if (!Utils.Equals(m_dfTopCopeDepth, 0) && !Utils.Equals(m_dfTopCopeLength, 0) && m_dTopSecOff > 0)
               {
                  dWeldLengthWeb -= m_dTopSecOff;
               }
               dWeldLengthOnWeb.Add(dWeldLengthWeb);
               dWeldLengthOnWeb.Add(dWeldLengthWeb);
            }
            else
            {
               // Both sides coped: no flange welds, and the web length is the plate height less
               // each positive offset on a coped side.
               double dWeldLengthWeb = m_dfPlateHeight;
               if (!Utils.Equals(m_dfTopCopeDepth, 0) && !Utils.Equals(m_dfTopCopeLength, 0) && m_dTopSecOff > 0)
               {
                  dWeldLengthWeb -= m_dTopSecOff;
               }
               if (!Utils.Equals(m_dfJCopeDepth, 0) && !Utils.Equals(m_dfJCopeLength, 0) && m_dBottomSecOff > 0)
               {
                  dWeldLengthWeb -= m_dBottomSecOff;
               }
               dWeldLengthOnWeb.Add(dWeldLengthWeb);
               dWeldLengthOnWeb.Add(dWeldLengthWeb);
            }            
            return;
         }
         // Other shapes use half the perimeter of the outer profile polygon, after transforming it
         // by the beam's XY matrix and its end physical CS, added twice as the web length.
         AstSTEELAUTOMATIONLib.IAugPolygon3d outerPoly = SecBeam.getProfType().getOuterAugPolygon(false, 0.0001, false, false);

         AstSTEELAUTOMATIONLib.IMatrix3d mat1 = SecBeam.getMatSysAsXY2Sys();
         AstSTEELAUTOMATIONLib.IMatrix3d mat2 = SecBeam.get_PhysicalCSAt(eBeamEnd.kBeamEnd).Matrix3d;
         outerPoly.TransformBy(mat1);
         outerPoly.TransformBy(mat2);
         double dPerimeter = (double)outerPoly.Perimeter / 2;

         dWeldLengthOnWeb.Add(dPerimeter);
         dWeldLengthOnWeb.Add(dPerimeter);
      }


      /// <summary>
      /// Places the bolt pattern.
      /// </summary>
      private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
         // The row count is the sum of the three group sizes and the column count is nNoCols.
         // IntermedDistRows holds the first distance, then the spacings and group gaps, with the
         // end distance last.
         BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNoBoltsGr1 + fillerData.nNoBoltsGr2 + fillerData.nNoBoltsGr3, fillerData.nNoCols, (double)fillerData.dBoltDiameter, 2);

         int i = 0;
         // Vertical layout 1 derives the first distance so the pattern ends at the plate edge:
         // plate height (the grayed value for height modes 0 and 1) minus the end distance and the
         // group spans. Example: plate 200, end 40 and group 1 of 3 bolts at 60 give 200 - 40 -
         // 120 = 40.
         if (fillerData.nVertLayout == 1)
         {
            double dFirstDist = (fillerData.nPlateHeightBy == 0 || fillerData.nPlateHeightBy == 1 ? fillerData.dPlateHeightGrayed : fillerData.dPlateHeight) - fillerData.dEndDist;
            if (fillerData.nNoBoltsGr1 > 1)
            {
               dFirstDist -= (fillerData.nNoBoltsGr1 - 1) * fillerData.dIntermDistGr1;
            }
            if (fillerData.nNoBoltsGr2 > 0)
            {
               dFirstDist -= fillerData.dStartDistGr2 + (fillerData.nNoBoltsGr2 - 1) * fillerData.dIntermDistGr2;
            }
            if (fillerData.nNoBoltsGr3 > 0)
            {
               dFirstDist -= fillerData.dStartDistGr3 + (fillerData.nNoBoltsGr3 - 1) * fillerData.dIntermDistGr3;
            }
            BoltPattern.IntermedDistRows[i++] = dFirstDist;
         }
         else
         {
            // Other layouts start from group 1's start distance.
            BoltPattern.IntermedDistRows[i++] = fillerData.dStartDistGr1;
         }
         for (int j = 1; j < fillerData.nNoBoltsGr1; j++)
         {
            BoltPattern.IntermedDistRows[i++] = fillerData.dIntermDistGr1;
         }
         // A gap entry before group 2 is written only when group 1 has bolts, and before group 3
         // when either earlier group has bolts, so empty groups add no entries.
         if (fillerData.nNoBoltsGr2 != 0 && fillerData.nNoBoltsGr1 != 0)
         {
            BoltPattern.IntermedDistRows[i++] = fillerData.dStartDistGr2;
         }
         for (int j = 1; j < fillerData.nNoBoltsGr2; j++)
         {
            BoltPattern.IntermedDistRows[i++] = fillerData.dIntermDistGr2;
         }
         if (fillerData.nNoBoltsGr3 != 0)
         {
            if (fillerData.nNoBoltsGr1 != 0 || fillerData.nNoBoltsGr2 != 0)
            {
               BoltPattern.IntermedDistRows[i++] = fillerData.dStartDistGr3;
            }
         }
         for (int j = 1; j < fillerData.nNoBoltsGr3; j++)
         {
            BoltPattern.IntermedDistRows[i++] = fillerData.dIntermDistGr3;
         }
         // i now indexes the last entry; case 3 with height mode 4 reuses it.
         BoltPattern.IntermedDistRows[i] = fillerData.dEndDist;

         // Each vertical layout sets the top and bottom section offsets. Height modes 2 and 3 use
         // dPlateHeight, modes 0 and 1 use dPlateHeightGrayed, and modes 1 and 3 swap the offsets
         // and reverse the rows.
         switch (fillerData.nVertLayout)
         {
            case 0:
               switch (fillerData.nPlateHeightBy)
               {
                  case 0:
                  case 1:
                  case 2:
                  case 3:
                     // Layout 0 uses the layout distance as the top offset. Example: plate 300,
                     // layout -30 and section H 250 give a top offset of -30 and a bottom offset
                     // of 300 + 30 - 250 = 80.
                     m_dTopSecOff = (double)fillerData.dLayoutDist;
                     if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3)
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeight - (double)fillerData.dLayoutDist - m_ProfilesData[1].H;
                     }
                     else
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeightGrayed - (double)fillerData.dLayoutDist - m_ProfilesData[1].H;
                     }
                     if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                     {
                        double dTemp = m_dTopSecOff;
                        m_dTopSecOff = m_dBottomSecOff;
                        m_dBottomSecOff = dTemp;
                        Array.Reverse(BoltPattern.IntermedDistRows);
                     }
                     break;
                  // Height mode 4 centres the section: both offsets are half of plate height minus
                  // section H.
                  case 4:
                     m_dTopSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     m_dBottomSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     break;
               }
               break;
            case 1:
               switch (fillerData.nPlateHeightBy)
               {
                  case 0:
                  case 1:
                  case 2:
                  case 3:
                     // Layout 1 measures from the centre of group 1. Example: 3 bolts at 70 span
                     // 140; with H 300 and layout 10, the top offset is (140 - 300) / 2 + 10 =
                     // -70.
                     m_dTopSecOff = ((fillerData.nNoBoltsGr1 - 1) * fillerData.dIntermDistGr1 - m_ProfilesData[1].H) / 2 + fillerData.dLayoutDist;
                     if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3)
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeight - m_dTopSecOff - m_ProfilesData[1].H;
                     }
                     else
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeightGrayed - m_dTopSecOff - m_ProfilesData[1].H;
                     }
                     if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                     {
                        double dTemp = m_dTopSecOff;
                        m_dTopSecOff = m_dBottomSecOff;
                        m_dBottomSecOff = dTemp;
                        Array.Reverse(BoltPattern.IntermedDistRows);
                     }
                     break;
                  case 4:
                     m_dTopSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     // In height mode 4, group 1 is also centred on the plate: the first distance
                     // is half of plate height minus the group span.
                     BoltPattern.IntermedDistRows[0] = ((double)fillerData.dPlateHeight - (fillerData.nNoBoltsGr1 - 1) * fillerData.dIntermDistGr1) / 2;
                     m_dBottomSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     break;
               }
               break;
            case 2:
               switch (fillerData.nPlateHeightBy)
               {
                  case 0:
                  case 1:
                  case 2:
                  case 3:
                     // Layout 2 sets the top offset to the start distance minus the layout
                     // distance.
                     m_dTopSecOff = (double)fillerData.dStartDistGr1 - (double)fillerData.dLayoutDist;
                     if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3)
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeight - (m_ProfilesData[1].H + m_dTopSecOff);
                     }
                     else
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeightGrayed - (m_ProfilesData[1].H + m_dTopSecOff);
                     }
                     if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                     {
                        double dTemp = m_dTopSecOff;
                        m_dTopSecOff = m_dBottomSecOff;
                        m_dBottomSecOff = dTemp;
                        Array.Reverse(BoltPattern.IntermedDistRows);
                     }
                     break;
                  case 4:
                     m_dTopSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     // In height mode 4, the first row is placed the start distance below the
                     // centred section top.
                     BoltPattern.IntermedDistRows[0] = m_dTopSecOff + fillerData.dStartDistGr1;
                     m_dBottomSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     break;
               }
               break;
            case 3: // automatic
               switch (fillerData.nPlateHeightBy)
               {
                  case 0:
                  case 1:
                  case 2:
                  case 3:
                     // Automatic layout takes the top offset from geometry: the top-to-top beam
                     // offset minus the plate's distance from the upper flange.
                     double dDist = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], 10);
                     double dLayoutDist = 0;
                     Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, (IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], ref dLayoutDist);
                     m_dTopSecOff = (double)dDist - dLayoutDist;
                     if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3 || fillerData.nPlateHeightBy == 4)
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeight - m_dTopSecOff - m_ProfilesData[1].H;
                     }
                     else
                     {
                        m_dBottomSecOff = (double)fillerData.dPlateHeightGrayed - m_dTopSecOff - m_ProfilesData[1].H;
                     }
                     if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                     {
                        double dTemp = m_dTopSecOff;
                        m_dTopSecOff = m_dBottomSecOff;
                        m_dBottomSecOff = dTemp;
                        Array.Reverse(BoltPattern.IntermedDistRows);
                     }
                     break;
                  case 4:
                     double dOffset = 0;
                     Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, (IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], ref dOffset);
                     m_dTopSecOff = (double)(double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     // In height mode 4, the first row is the upper-flange distance plus the
                     // centred top offset. The last entry is zeroed, then set to plate height
                     // minus TotalVerticalLength read with that entry at zero.
                     BoltPattern.IntermedDistRows[0] = dOffset + m_dTopSecOff;
                     BoltPattern.IntermedDistRows[i] = 0;
                     BoltPattern.IntermedDistRows[i] = (double)fillerData.dPlateHeight - BoltPattern.TotalVerticalLength;
                     m_dBottomSecOff = (double)fillerData.dPlateHeight / 2 - m_ProfilesData[1].H / 2;
                     break;
               }
               break;
         }

         // For columns, index 0 and the last index hold the edges; between them come the per-side
         // spacings, the centre distance and the spacings again. Example: 4 columns give edge,
         // spacing, centre, spacing, edge, and 2 columns give edge, centre, edge.
         i = 1;
         for (int j = 1; j < fillerData.nNoCols / 2; j++)
         {
            BoltPattern.IntermedDistCols[i++] = fillerData.dHrIntermDist;
         }
         BoltPattern.IntermedDistCols[i++] = fillerData.dBoltsCenterDist;
         for (int j = 1; j < fillerData.nNoCols / 2; j++)
         {
            BoltPattern.IntermedDistCols[i++] = fillerData.dHrIntermDist;
         }

         // HorizLength is read after the inner entries are set and before the edges are.
         double dHorizontalLength = BoltPattern.HorizLength;
         // Layout 0 centres the pattern in the plate width and shifts it by OffsetFromCenter.
         // Example: width 200, HorizLength 100 and offset 10 give a last entry of 40 and a first
         // entry of 60. Layout 1 works from the secondary beam width with the edge distances;
         // other values take EdgeDist2 and EdgeDist1 directly.
         switch (fillerData.nHorizLayout)
         {
            case 0:
               BoltPattern.IntermedDistCols[i++] = (fillerData.dPlateWidth - dHorizontalLength) / 2 - fillerData.dOffsetFromCenter;
               BoltPattern.IntermedDistCols[0] = (fillerData.dPlateWidth - dHorizontalLength) / 2 + fillerData.dOffsetFromCenter;
               break;
            case 1:
               BoltPattern.IntermedDistCols[i++] = m_dSecBeamWidth / 2 + (double)fillerData.dHrEdgeDist1 - dHorizontalLength / 2 - fillerData.dOffsetFromCenter;
               BoltPattern.IntermedDistCols[0] = m_dSecBeamWidth / 2 + (double)fillerData.dHrEdgeDist2 - dHorizontalLength / 2 + fillerData.dOffsetFromCenter;
               break;
            default:
               BoltPattern.IntermedDistCols[i++] = (double)fillerData.dHrEdgeDist2;
               BoltPattern.IntermedDistCols[0] = (double)fillerData.dHrEdgeDist1;
               break;
         }

         // Hole sizes are set per element: k 0 is slotted for slot part 1 or 3 and k 1 for part 2
         // or 3, matching the flags in checkBolts. Direction 0 lengthens slots horizontally and
         // other values vertically; round holes are diameter plus tolerance both ways.
         for (int k = 0; k < 2; k++)
         {
            if ((k == 0 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)) ||
                (k == 1 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)))
            {
               if (fillerData.nSlotDirection == 0)
               {
                  BoltPattern.Hole.HorizLength[k] = (double)fillerData.dSlotLength;
                  BoltPattern.Hole.VertLength[k] = (double)fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                  BoltPattern.Hole.HorizOffset[k] = (double)fillerData.dSlotOffset;
                  BoltPattern.Hole.VertOffset[k] = 0;
               }
               else
               {
                  BoltPattern.Hole.HorizLength[k] = (double)fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                  BoltPattern.Hole.VertLength[k] = (double)fillerData.dSlotLength;
                  BoltPattern.Hole.HorizOffset[k] = 0;
                  BoltPattern.Hole.VertOffset[k] = (double)fillerData.dSlotOffset;
               }
            }
            else
            {
               BoltPattern.Hole.HorizLength[k] = (double)fillerData.dBoltDiameter + fillerData.dHoleTolerance;
               BoltPattern.Hole.VertLength[k] = (double)fillerData.dBoltDiameter + fillerData.dHoleTolerance;
               BoltPattern.Hole.HorizOffset[k] = 0;
               BoltPattern.Hole.VertOffset[k] = 0;
            }
         }
         // The plate size used by the checks comes from the pattern totals, not directly from the
         // plate height and width parameters.
         m_dfPlateHeight = BoltPattern.TotalVerticalLength;
         m_dfPlateWidth = BoltPattern.TotalHorizontalLength;
      }


      /// <summary>
      /// Gets plate directions.
      /// </summary>
      private void getPlateDirections(AstSTEELAUTOMATIONLib.IBeam mainBeam, AstSTEELAUTOMATIONLib.IBeam secBeam, out AstSTEELAUTOMATIONLib.IVector3d vPlTopDir, out AstSTEELAUTOMATIONLib.IVector3d vPlNorm, out AstSTEELAUTOMATIONLib.IVector3d vPlSideDir)
      {

         // Builds a local system at the secondary beam's cut origin, with X as the plate top
         // direction, Z as the plate normal and Y as the side direction.
         vPlTopDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
         vPlNorm = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
         vPlSideDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
         DSCGEOMCOMLib.Vector3d Up = new DSCGEOMCOMLib.Vector3dClass();
         Up.Create(0, 0, 1);

         ICS3d localCS = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
         IVector3d Zdir;

         IVector3d xDirMain = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
         IVector3d vBeamXDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

         IPoint3d ptBeamSt =  mainBeam.StartPoint;
         IPoint3d ptBeamEnd = mainBeam.EndPoint;
         ICS3d CS = null;
         eBeamEnd eMainFeatureHitEnd = default(eBeamEnd);
         // An inclined main beam, whose end z values differ, takes X from its lowest to its
         // highest end. Up is negated for the second getHighestPt call and restored afterwards.
         if (!Utils.Equals(ptBeamSt.z, ptBeamEnd.z))
         {
            IPoint3d ptTopMain;
            Utils.getHighestPt(ptBeamSt, ptBeamEnd, (IVector3d)Up, out ptTopMain);
            Up.Multiply(-1);
            IPoint3d ptBotMain;
            Utils.getHighestPt(ptBeamSt, ptBeamEnd, (IVector3d)Up, out ptBotMain);
            Up.Multiply(-1);
            xDirMain = (IVector3d)ptTopMain.Subtract(ptBotMain);

            secBeam.getCutOuterCS(true, mainBeam, -1, ref CS, ref eMainFeatureHitEnd, true);
            // In both branches, the normal is the secondary cut CS Z axis reversed.
            vBeamXDir = CS.ZAxis;
            vBeamXDir.Multiply(-1);
         }
         else
         {
            // For a level main beam, X is Up crossed with the normal when they are not parallel,
            // otherwise the beam direction, and is then reversed.
            xDirMain = (IVector3d)ptBeamEnd.Subtract(ptBeamSt);

            bool bMainBeamRotated = false;
            Utils.isMainBeamRotated(mainBeam, secBeam, out bMainBeamRotated, true);
            if (bMainBeamRotated)
            {
               vBeamXDir = mainBeam.PhysicalCSStart.YAxis;
            }
            else
            {
               vBeamXDir = mainBeam.PhysicalCSStart.ZAxis;
            }
            secBeam.getCutOuterCS(true, mainBeam, -1, ref CS, ref eMainFeatureHitEnd, true);
            vBeamXDir = CS.ZAxis;
            vBeamXDir.Multiply(-1);

            if (!((IVector3d)Up).IsParallelWith(vBeamXDir))
            {
               xDirMain = ((IVector3d)Up).CrossProduct(vBeamXDir);
            }
            xDirMain.Multiply(-1);
         }

         // Y is the normal crossed with X.
         IVector3d Ydir = vBeamXDir.CrossProduct(xDirMain);
         Zdir = vBeamXDir;

         // The origin comes from the secondary cut CS obtained in either branch.
         localCS.Origin = CS.Origin;
         localCS.XAxis = xDirMain;
         localCS.YAxis = Ydir;
         localCS.ZAxis = Zdir;

         // When the secondary beam is rotated relative to the main beam, the system turns a
         // quarter turn about Z, exchanging the top and side directions.
         bool bMainRotated = false;
         Utils.isMainBeamRotated(secBeam, mainBeam, out bMainRotated, true);
         if (bMainRotated)
         {
            localCS.RotateCSAroundZ(-Math.PI / 2);
         }

         vPlTopDir.setFrom(localCS.XAxis);
         vPlNorm.setFrom(localCS.ZAxis);
         vPlSideDir.setFrom(localCS.YAxis);
      }


      /// <summary>
      /// Reads filler data.
      /// </summary>
      private void readFillerData(ref JointFillerData fillerData)
      {
         // Default diameter, edge and spacing distances come from the host defaults. The edge and
         // spacing defaults are a minimum ratio times the default diameter, passed through
         // Utils.roundValueUp with 5.
         double dDefaultDiameter = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kHole, "Diameter");
         double dDefaultEdgeDist = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kPlanarMinMax, "MinEdgeDistanceHoles") * dDefaultDiameter, 5);
         double dDefaultIntermedDist = Utils.roundValueUp((double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kPlanarMinMax, "MinIntermedDistanceHoles") * dDefaultDiameter, 5);

         fillerData.dHoleTolerance = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kHole, "HoleTolerance");
         // Bolt settings
         fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", dDefaultDiameter);
         // Each value is looked up on the joint by its key, with the given fallback. The explicit
         // casts throw if the stored type differs.
         fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString((int)eASDefaultType.kHole, "Norm"));
         fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString((int)eASDefaultType.kHole, "Material"));
         fillerData.nBoltsOnGaugeLines = (Int32)Utils.getJointParameter(m_joint, "BoltsOnGaugeLines", 1);
         fillerData.nOfGaugeLines = (int)(Int32)Utils.getJointParameter(m_joint, "NoGaugeLine", 0);
         fillerData.dBoltsCenterDist = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75d);
         // With bolts on gauge lines and gauge line number 0, the centre distance is replaced by
         // the main beam's gauge line distance.
         if (fillerData.nBoltsOnGaugeLines == 1 && fillerData.nOfGaugeLines == 0)
         {
            Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out fillerData.dBoltsCenterDist, false);
         }
         // The per-side count is doubled, so the column count is even and getBoltPattern can split
         // it into halves.
         fillerData.nNoCols = 2 * (Int32)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);

         fillerData.dHrIntermDist = (double)Utils.getJointParameter(m_joint, "IntermedDist", dDefaultIntermedDist);
         fillerData.dHrEdgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", dDefaultEdgeDist);
         fillerData.dHrEdgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", dDefaultEdgeDist);

         fillerData.dOffsetFromCenter = (double)Utils.getJointParameter(m_joint, "OffsetFromCenter", 0d);
         fillerData.nHorizLayout = (Int32)Utils.getJointParameter(m_joint, "HorizLayout", 2);

         // Plate width
         fillerData.dPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 100d);
         // setDefaultValues reads the same key with the same default when placing the cope point.
         fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kPlanar, "Thickness"));
         fillerData.dPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0d);

         // Plate height
         fillerData.nVertLayout = (Int32)Utils.getJointParameter(m_joint, "VertLayout", 0);
         fillerData.dLayoutDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30d);
         fillerData.nPlateHeightBy = (Int32)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);
         fillerData.dPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100d);
         fillerData.dPlateHeightGrayed = (double)Utils.getJointParameter(m_joint, "PlateHeightGrayed", 100d);

         // The three bolt groups are laid out in order by getBoltPattern; groups 2 and 3 default
         // to empty.
         fillerData.nNoBoltsGr1 = (Int32)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
         fillerData.nNoBoltsGr2 = (Int32)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
         fillerData.nNoBoltsGr3 = (Int32)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);

         fillerData.dStartDistGr1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance", dDefaultEdgeDist);
         fillerData.dStartDistGr2 = (double)Utils.getJointParameter(m_joint, "Dist2FirstGr", 30d);
         fillerData.dStartDistGr3 = (double)Utils.getJointParameter(m_joint, "Dist2SecGr", 30d);

         fillerData.dIntermDistGr1 = (double)Utils.getJointParameter(m_joint, "SpacingGr1", 2 * dDefaultIntermedDist);
         fillerData.dIntermDistGr2 = (double)Utils.getJointParameter(m_joint, "SpacingGr2", dDefaultIntermedDist);
         fillerData.dIntermDistGr3 = (double)Utils.getJointParameter(m_joint, "SpacingGr3", dDefaultIntermedDist);
         fillerData.dEndDist = (double)Utils.getJointParameter(m_joint, "EndDistance", dDefaultEdgeDist);

         // Slot part and direction select hole shapes in getBoltPattern and slot flags in
         // checkBolts.
         fillerData.nSlottedPart = (Int32)Utils.getJointParameter(m_joint, "SlottedPart", 0);
         fillerData.nSlotDirection = (Int32)Utils.getJointParameter(m_joint, "SlotDirection", 0);
         fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0d);
         fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2 * dDefaultDiameter);

         double dDefaultThickness = (double)ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kWeld, "Thickness");
         fillerData.dWeldThicknessWeb = (double)Utils.getJointParameter(m_joint, "Sec1Web", dDefaultThickness);
         fillerData.dWeldThicknessFlangeTop = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", dDefaultThickness);
         fillerData.dWeldThicknessFlangeBottom = (double)Utils.getJointParameter(m_joint, "Sec1FlBottom", dDefaultThickness);

         // TopCope1 fills nTopCope and BottomCope1 fills nJCope. Types 0 and 1 are the only ones
         // computeCopeData keeps.
         fillerData.nTopCope = (Int32)Utils.getJointParameter(m_joint, "TopCope1", 0);
         fillerData.nJCope = (Int32)Utils.getJointParameter(m_joint, "BottomCope1", 0);

         fillerData.dTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength1", 5d);
         fillerData.dTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth1", 10d);
         fillerData.dJCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength1", 5d);
         fillerData.dJCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth1", 10d);

         // These settings select the length and depth adjustment branches in computeCopeData.
         fillerData.nTopCopeSetting4Length = (Int32)Utils.getJointParameter(m_joint, "TopCopeSettingHoriz1", 1);
         fillerData.nTopCopeSetting4Depth = (Int32)Utils.getJointParameter(m_joint, "TopCopeSettingVert1", 1);
         fillerData.nBottomCopeSetting4Length = (Int32)Utils.getJointParameter(m_joint, "BottomCopeSettingHoriz1", 1);
         fillerData.nBottomCopeSetting4Depth = (Int32)Utils.getJointParameter(m_joint, "BottomCopeSettingVert1", 1);
      }


      /// <summary>
      /// As a value type, this is taken by ref in readFillerData so its writes reach CheckJoint.
      /// The other helpers receive copies and only read them.
      /// </summary>
      private struct JointFillerData
      {
         public double dHoleTolerance;
         public double dBoltDiameter;
         public string sBoltsStandard;
         public string sBoltsMaterial;
         public int nBoltsOnGaugeLines;
         public int nOfGaugeLines;
         public double dBoltsCenterDist;
         public int nNoCols;
         public double dHrIntermDist;
         public double dHrEdgeDist1;
         public double dHrEdgeDist2;
         public int nHorizLayout;
         public double dOffsetFromCenter;
         public double dPlateWidth;
         public double dPlateThickness;
         public double dPlateClearance;
         /// <summary>
         /// nVertLayout selects getBoltPattern's vertical layout, with 3 being automatic.
         /// </summary>
         public Int32 nVertLayout;
         public double dLayoutDist;
         /// <summary>
         /// nPlateHeightBy 0 and 1 use dPlateHeightGrayed, 2 and 3 use dPlateHeight, and 4 centres
         /// the section on the plate.
         /// </summary>
         public Int32 nPlateHeightBy;
         public double dPlateHeight;
         public double dPlateHeightGrayed;

         public Int32 nNoBoltsGr1;
         public Int32 nNoBoltsGr2;
         public Int32 nNoBoltsGr3;
         public double dStartDistGr1;
         public double dStartDistGr2;
         public double dStartDistGr3;
         public double dIntermDistGr1;
         public double dIntermDistGr2;
         public double dIntermDistGr3;
         public double dEndDist;
         /// <summary>
         /// nSlottedPart is 0 for none, 1 for the end plate, 2 for the main beam and 3 for both.
         /// </summary>
         public Int32 nSlottedPart;
         public Int32 nSlotDirection;
         public double dSlotOffset;
         public double dSlotLength;
         public double dWeldThicknessWeb;
         public double dWeldThicknessFlangeTop;
         public double dWeldThicknessFlangeBottom;
         public Int32 nTopCope;
         public Int32 nJCope;
         public double dTopCopeLength;
         public double dTopCopeDepth;
         public double dJCopeLength;
         public double dJCopeDepth;
         public Int32 nTopCopeSetting4Length;
         public Int32 nTopCopeSetting4Depth;
         public Int32 nBottomCopeSetting4Length;
         public Int32 nBottomCopeSetting4Depth;
      }

      /// <summary>
      /// Reads the module settings and initializes the efforts and profile data.
      /// </summary>
      private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
      {
         bShowLoadCaseName = true;
         // Get design system
         m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
         // Module settings are read through Utils.GetOrInitJointNSAModuleSpecificData, with the
         // given defaults used when a setting is absent.
         Utils.getDesignSystem(m_joint, ref m_DesignSystem);
         m_BoltThreadCondition = (eBoltThreadCondition)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
         m_ConclusionReportFormat = (eTextReportFormat)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
         m_DetailedReportFormat = (eDetailedReportFormat)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
         m_StandardEN = (eStandardEN)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
         m_Steel = (eSteel)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
         m_DisplayOptions = (eDisplayOptions)(Int32)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

         // Efforts come per load case from the module's loading cases, and the projected arrays
         // are then sized to the case count.
         Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName,
                                 1);
         m_dfN_proj = new double[m_sCaseName.Length];
         m_dfV_proj = new double[m_sCaseName.Length];
         // A single case whose name starts with SimpleMax turns off the load case name display.
         if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
         {
            bShowLoadCaseName = false;
         }

         double dMtop, dNtop;
         double dMbot, dNbot;
         IPoint3d Center;
         // Only N and V are projected at the main beam, with zero moments passed in; the moment
         // and flange force outputs are not kept.
         for (int i = 0; i < m_sCaseName.Length; i++)
         {
            Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfN[i], m_dfV[i], 0, 0, out m_dfN_proj[i], out m_dfV_proj[i], out dMtop, out dMbot, out dNtop, out dNbot);
         }
         // The main profile data is built at the beams' intersection point, and the secondary
         // profile data at the cope point.
         Utils.getIntersectionPoint(m_joint.InputObjects, out Center);
         
         m_ProfilesData = new ProfileData[2];
         for (int i = 0; i < 2; i++)
         {
            if (i == 0)
            {
               m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], Center);
            }
            else
            {
               // The cope point is found as in checkCopedBeamStrength and moved back by the plate
               // thickness read from the joint.
               ICS3d Part1CS = null;
               eBeamEnd eHitEnd = default(eBeamEnd);
               ((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, ref Part1CS, ref eHitEnd, true);

               ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
               Line.CreateFromVectorAndPoint(Part1CS.Origin, Part1CS.ZAxis);
               IAstModeler bodyModeler = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
               IPoint3dArray pts = bodyModeler.intersectWithLine(Line);

               JointDesignUtils.Utils.SortPoints(ref pts, Part1CS.ZAxis);
               IPoint3d CopePoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
               CopePoint.setFrom(Part1CS.Origin);

               if (pts.Count != 0)
               {
                  CopePoint.setFrom(pts[pts.Count - 1]);
               }
               double dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble((int)eASDefaultType.kPlanar, "Thickness"));
               JointDesignUtils.Utils.movePoint(CopePoint, Part1CS.ZAxis, -dPlateThickness, out CopePoint);
               m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], CopePoint);

               // Two planes with the same point and normal are needed, because
               // getSecBeamHeightAtShortening re-creates the plane it receives.
               IPlane Plane = (IPlane)new DSCGEOMCOMLib.planeClass();
               Plane.CreateFromPointAndNormal(CopePoint, Part1CS.ZAxis);

               IPlane PlaneWidth = (IPlane)new DSCGEOMCOMLib.planeClass();
               PlaneWidth.CreateFromPointAndNormal(CopePoint, Part1CS.ZAxis);

               getSecBeamHeightAtShortening(Plane);
               getSecBeamWidthAtShortening(PlaneWidth);
            }
         }
         // The plate material starts at the host default. When checking, a created object whose
         // role name starts with Endplate supplies it, and the last such object wins.
         m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString((int)eASDefaultType.kPlanar, "Material")); // plate material

         if (bUsedForChecking)
         {
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
               if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Endplate"))
               {
                  m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
               }
            }
         }
      }


      /// <summary>
      /// Computes the dimensions of the section at shortening.
      /// </summary>
      private void getSecBeamHeightAtShortening(IPlane plShort)
      {
         IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
         IBeam SecBeam = (IBeam)m_joint.InputObjects[1];
         IAugPolygonsArray ResultPoly;
         // The secondary beam's outer polygons at the plane are taken before the plane is
         // replaced.
         ResultPoly = SecBeam.getOuterAugPolygonsAtPlane(eBodyContext.kBCtxtPhysicalDetailed, plShort, plShort.PointOnPlane, 0.000001);
         bool bRotated = false;
         Utils.isMainBeamRotated(SecBeam, MainBeam, out bRotated, true);
         // The plane is then re-created through the secondary mid origin, normal to Z when the
         // secondary beam is rotated and to Y otherwise, and every vertex is projected onto it.
         if (bRotated)
         {
            plShort.CreateFromPointAndNormal(SecBeam.PhysicalCSMid.Origin, SecBeam.PhysicalCSMid.ZAxis);
         }
         else
         {
            plShort.CreateFromPointAndNormal(SecBeam.PhysicalCSMid.Origin, SecBeam.PhysicalCSMid.YAxis);
         }

         IPoint3dArray pts = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
         IPoint3dComparer ListComparer;
         List<IPoint3d> sortedList; 
         foreach (object obj in ResultPoly)
         {
            foreach (IPoint3d pt in ((IAugPolygon3d)obj).Vertices)
            {
               pt.orthoProject(plShort);
               // Utils.Contains and the Distinct comparer both drop duplicate points.
               if (!Utils.Contains(pts, pt))
                  pts.Add(pt);
            }
         }
         // Sorting along the plane normal crossed with the main X axis orders the points across
         // the section. The first-to-last distance gives the height, and the first-to-second
         // distance the flange thickness.
         Utils.SortPoints(ref pts, plShort.Normal.CrossProduct(MainBeam.PhysicalCSMid.XAxis));
         ListComparer = new IPoint3dComparer();
         sortedList = pts.OfType<IPoint3d>().Distinct(ListComparer).ToList();
         if (sortedList.Count > 1)
         {
            m_dSecBeamHeight = sortedList[0].DistanceTo(sortedList[sortedList.Count - 1]);
            m_dSecBeamFlangeThick = sortedList[0].DistanceTo(sortedList[1]);
         }
         else
         {
            // With fewer than two distinct points, profile H and tf are divided by the sine of the
            // angle between the beam axes. Example: at 60 degrees the sine is 0.866, so H 300
            // becomes about 346.4. Sines of 0.000001 or less leave the values unchanged.
            m_dSecBeamHeight = (double)m_ProfilesData[1].H;
            m_dSecBeamFlangeThick = (double)m_ProfilesData[1].tf;
            double dAngle = Math.Sin(MainBeam.PhysicalCSMid.XAxis.GetAngle(SecBeam.PhysicalCSMid.XAxis));
            if (dAngle > 0.000001)
            {
               m_dSecBeamFlangeThick = m_dSecBeamFlangeThick / dAngle;
               m_dSecBeamHeight = m_dSecBeamHeight / dAngle;
            }
         }
      }


      /// <summary>
      /// Computes the dimensions of the section at shortening.
      /// </summary>
      private void getSecBeamWidthAtShortening(IPlane plShort)
      {
         IBeam MainBeam = (IBeam)m_joint.InputObjects[0];
         IBeam SecBeam = (IBeam)m_joint.InputObjects[1];

         // Starts from profile W and tw, which stay unchanged if the intersection finds fewer than
         // two points.
         m_dSecBeamWidth = (double)m_ProfilesData[1].W;
         m_dSecBeamWebThick = (double)m_ProfilesData[1].tw;
         // project
         ICS3d Part1CS = null;
         eBeamEnd eHitEnd = default(eBeamEnd);
         SecBeam.getCutOuterCS(false, MainBeam, -1, ref Part1CS, ref eHitEnd, true);

         try
         {
            // The secondary body is intersected with a line along its Y axis through its mid
            // origin, and the points are sorted along Y.
            IAstModeler bodyModeler = SecBeam.getAstModeler((eBodyContext)14);
            ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            Line.CreateFromVectorAndPoint(SecBeam.PhysicalCSMid.Origin, (IVector3d)SecBeam.PhysicalCSMid.YAxis);
            IPoint3dArray pts = bodyModeler.intersectWithLine(Line);
            if (pts.Count > 1)
            {
               JointDesignUtils.Utils.SortPoints(ref pts, SecBeam.PhysicalCSMid.YAxis);
               IPoint3d xLow = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
               IPoint3d xHigh = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
               xLow.setFrom(pts[0]);
               xHigh.setFrom(pts[pts.Count - 1]);

               // The extreme points are projected along the secondary X axis onto the plane, so
               // the width is measured in that plane.
               xLow.Project(plShort, (IVector3d)SecBeam.PhysicalCSMid.XAxis);
               xHigh.Project(plShort, (IVector3d)SecBeam.PhysicalCSMid.XAxis);
               m_dSecBeamWidth = xLow.DistanceTo(xHigh);
               // With more than two points, the web thickness is the smaller of the distance from
               // the first point to the second and, with more than three points, from the third
               // point to the last. Example: points at 0, 10, 140 and 150 give min(10, 10) = 10.
               if (pts.Count > 2)
               {
                  IPoint3d pt3 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                  IPoint3d pt4 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                  double dTemp = double.MaxValue;
                  double dTemp2 = double.MaxValue;
                  pt3.setFrom(pts[1]);
                  pt3.Project(plShort, (IVector3d)SecBeam.PhysicalCSMid.XAxis);
                  dTemp = xLow.DistanceTo(pt3);
                  if (pts.Count > 3)
                  {
                     pt4.setFrom(pts[2]);
                     pt4.Project(plShort, (IVector3d)SecBeam.PhysicalCSMid.XAxis);
                     dTemp2 = pt4.DistanceTo(xHigh);
                  }
                  m_dSecBeamWebThick = Math.Min(dTemp, dTemp2);
               }
            }
         }
         catch (Exception ex)
         {
            // If the intersection throws, W and tw are divided by the sine of the angle between
            // the projected Y axis and the secondary X axis, when that sine exceeds 0.000001.
            IVector3d YAxis = SecBeam.PhysicalCSMid.YAxis;
            YAxis.Project(plShort);
            double dAngle = Math.Sin(YAxis.GetAngle(SecBeam.PhysicalCSMid.XAxis));
            if (dAngle > 0.000001)
            {
               m_dSecBeamWidth = m_dSecBeamWidth / dAngle;
               m_dSecBeamWebThick = m_dSecBeamWebThick / dAngle;
            }
         }
      }


      /// <summary>
      /// Computes the length of the common part between the two material.
      /// </summary>
      private double computeCommonLength(ProfileData SecProfData)
      {
         // Mirrors the branches of getWeldLengths without doubling. It gives the full section
         // height when the plate is taller and uncoped, otherwise the web length on the uncoped
         // side or the plate height less the coped offsets, and 0 for other shapes.
         double dLength = 0;
         if (SecProfData.SectionShape == "I" || SecProfData.SectionShape == "U" || SecProfData.SectionShape == "T" || SecProfData.SectionShape == "C")
         {
            if ((m_dfPlateHeight > SecProfData.H) && Utils.Equals(m_dfTopCopeDepth, 0) && Utils.Equals(m_dfTopCopeLength, 0) && Utils.Equals(m_dfJCopeDepth, 0) && Utils.Equals(m_dfJCopeLength, 0) &&
                (m_dTopSecOff > 0 || Utils.Equals(m_dTopSecOff, 0)) && (m_dBottomSecOff > 0 || Utils.Equals(m_dBottomSecOff, 0)))
            {
               dLength +=  SecProfData.H;
            }
            else if (Utils.Equals(m_dfTopCopeDepth, 0) && Utils.Equals(m_dfTopCopeLength, 0) && (m_dTopSecOff > 0 || Utils.Equals(m_dTopSecOff, 0)))
            {
               dLength += (m_dfPlateHeight - m_dTopSecOff - SecProfData.tf - SecProfData.R);
               if (!Utils.Equals(m_dfJCopeDepth, 0) && !Utils.Equals(m_dfJCopeLength, 0) && m_dBottomSecOff > 0)
               {
                  dLength -= m_dBottomSecOff;
               }
            }
            else if (Utils.Equals(m_dfJCopeDepth, 0) && Utils.Equals(m_dfJCopeLength, 0) && (m_dBottomSecOff > 0 || Utils.Equals(m_dBottomSecOff, 0)))
            {
               dLength += (m_dfPlateHeight - m_dBottomSecOff - SecProfData.tf - SecProfData.R);
               if (!Utils.Equals(m_dfTopCopeDepth, 0) && !Utils.Equals(m_dfTopCopeLength, 0) && m_dTopSecOff > 0)
               {
                  dLength -= m_dTopSecOff;
               }
            }
            else
            {
               dLength += m_dfPlateHeight;
               if (!Utils.Equals(m_dfTopCopeDepth, 0) && !Utils.Equals(m_dfTopCopeLength, 0) && m_dTopSecOff > 0)
               {
                  dLength -= m_dTopSecOff;
               }
               if (!Utils.Equals(m_dfJCopeDepth, 0) && !Utils.Equals(m_dfJCopeLength, 0) && m_dBottomSecOff > 0)
               {
                  dLength -= m_dBottomSecOff;
               }
            }
         }
         return dLength;
      }


      /// <summary>
      ///  Property for string maanipulation with units.
      /// </summary> 
      private JointDesignUtils.UnitFormattableString GenericString
      {
         // Returns the formatter created in CheckJoint, which is null before the first check.
         get { return m_UnitFormattableString; }
      }


      #region Member variables
      private JointDesignUtils.UnitFormattableString m_UnitFormattableString;
      /// <summary>
      /// Set by the host through Joint; its InputObjects hold the main beam at 0 and the secondary
      /// beam at 1.
      /// </summary>
      private AstSTEELAUTOMATIONLib.StressModuleJoint m_joint;
      private JointDesignUtils.DesignSystem m_DesignSystem;
      private TorsorsDlg m_pTorsorsPage;
      private SimpleTorsorsDlg m_SimpleTorsorsPage;
      private SettingsDlg m_SettingsPage;
      private eBoltThreadCondition m_BoltThreadCondition;
      /// <summary>
      /// Written by GetLastReportFilename and setDefaultValues, and read by CheckJoint to choose
      /// the detailed report file.
      /// </summary>
      private eDetailedReportFormat m_DetailedReportFormat;
      private eTextReportFormat m_ConclusionReportFormat;
      private eStandardEN m_StandardEN;
      private eSteel m_Steel;
      private eDisplayOptions m_DisplayOptions;
      private int m_nRecalculateSimpleMaxTorsor;
      /// <summary>
      /// Load case names, parallel to the effort arrays; their length sets how many cases
      /// CheckJoint checks.
      /// </summary>
      private string[] m_sCaseName;
      private double[] m_dfV;      // shear force
      private double[] m_dfN;      // axial force
      private double[] m_dfM;      // bending moment
      private double[] m_dfV_proj; // shear force projected
      private double[] m_dfN_proj; // axial force projected
      /// <summary>
      /// Section dimensions measured at the plate plane by the shortening helpers.
      /// </summary>
      private double m_dSecBeamHeight;
      private double m_dSecBeamWidth;
      private double m_dSecBeamFlangeThick;
      private double m_dSecBeamWebThick;
      private Material m_PlateMaterial;
      /// <summary>
      /// Cope sizes after computeCopeData, which checkCopedBeamStrength can zero.
      /// </summary>
      private double m_dfTopCopeLength;
      private double m_dfTopCopeDepth;
      private double m_dfJCopeLength;
      private double m_dfJCopeDepth;
      /// <summary>
      /// Plate size taken from getBoltPattern's pattern totals.
      /// </summary>
      private double m_dfPlateHeight;
      private double m_dfPlateWidth;
      private double m_dTopSecOff;     // offset between the main beam top and top of plate
      private double m_dBottomSecOff;  // offset between the main beam bottom and bottom of plate
      List<WeldInfo> m_WeldsThickness;
      /// <summary>
      /// Index 0 is the main beam and index 1 the secondary beam, rebuilt by setDefaultValues on
      /// each check.
      /// </summary>
      private ProfileData[] m_ProfilesData;
      #endregion
   }
}
