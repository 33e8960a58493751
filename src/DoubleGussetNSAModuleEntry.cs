/*
 * Checks a joint where two diagonals meet a main member through a gusset plate, and writes a quick
 * report and a detailed report of the results. The host sets Joint, may request the effort and
 * settings pages, and then calls CheckJoint. CheckJoint runs setDefaultValues (settings,
 * per-diagonal efforts, profile data, plate materials) and readFillerData (joint parameters), then
 * builds each diagonal's bolt pattern and weld geometry. From the two exterior gusset points it
 * derives the gusset length at the main member, and one of three routines turns the two diagonal
 * axial forces into main-member forces Nc, Vc and Mc held in shared arrays. For each pair of load
 * cases it then runs the diagonal, gusset, bracing and main-member connection checks and ORs their
 * statuses together; because member fields carry data between these steps, their order inside
 * CheckJoint matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using DSCGEOMCOMLib;
using JointDesignUtils;

namespace EC3JointDesign
{
  /// <summary>
  /// Exposes the class to COM under a fixed class identifier; the host creates the module through
  /// that identifier, so changing the GUID changes which object the host finds.
  /// </summary>
  [ComVisible(true), Guid("4FD80651-CE56-4761-8034-CA5AF364C2CD")]

  public class DoubleGussetDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule,
                                    AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
  {
    /// <summary>
    /// Created in CheckJoint before the first report text is formatted and read through
    /// GenericString; it stays null until CheckJoint has run, so any formatting call made earlier
    /// has no formatter.
    /// </summary>
    private UnitFormattableString m_UnitFormattableString;
    /// <summary>
    /// Joint parameters gathered by readFillerData. It is a struct, so each check method gets its
    /// own copy and any change made there does not reach CheckJoint or the other checks.
    /// </summary>
    struct JointFillerData
    {
      public double dPlateThickness;
      public double dDist2Diag1;
      public double dDist2Diag2;
      public double dGap;
      /// <summary>
      /// Read from the joint but not consulted by any check below.
      /// </summary>
      public int nShape;
      /// <summary>
      /// Placement of the gusset relative to the diagonal. Value 1 is the gap case (weld lengths
      /// are doubled and single-sided welds are used in checkWeldOnBracing). Value 2 doubles the
      /// plate count in the gusset and bolt checks, and any non-zero value centres the gusset point
      /// in getStiffenerWidth.
      /// </summary>
      public int nGussetPlCentered;
      /// Bolts between gusset and diagonals
      public double dGDDiameter;
      public string sGDBoltsStandard;
      public string sGDBoltsMaterial;
      public string sGDBoltsSet;
      /// <summary>
      /// Rows and columns of the bolt group between gusset and diagonal 1; if either is zero,
      /// getBoltPattern returns an empty pattern and the weld or chapter-only branch of CheckJoint
      /// applies.
      /// </summary>
      public int nGDNoLinesDiag1;
      public int nGDNoColumnsDiag1;
      public int nGDNoLinesDiag2;
      public int nGDNoColumnsDiag2;
      /// <summary>
      /// First row distance of the diagonal 1 pattern, stored as IntermedDistRows[0] by
      /// getBoltPattern.
      /// </summary>
      public double dDistBoltDiag1;
      public double dIntermedDistLines1;
      /// <summary>
      /// Last row entry of the diagonal 1 pattern, stored at IntermedDistRows[nRows].
      /// </summary>
      public double dDistBoltGusset1;
      /// <summary>
      /// First column distance of the diagonal 1 pattern; the last column entry is whatever remains
      /// of the diagonal height after this and the column spacings.
      /// </summary>
      public double dEdgeDist1;
      public double dIntermedDistCols1;
      public double dDistBoltDiag2;
      public double dIntermedDistLines2;
      public double dDistBoltGusset2;
      public double dEdgeDist2;
      public double dIntermedDistCols2;
      /// Projections
      public double dProjection1;
      public double dProjection2;
      public double dProjection3;
      public double dProjection4;
      ///Gusset Plate shape
      public int nParallelGussetPlate;
      public double dHeight;
      /// <summary>
      /// Projection5 and Projection6 are subtracted from the distance between the two exterior
      /// gusset points to give m_dGussetLengthAtColumn; Projection1 and Projection4 move those
      /// points along each diagonal in ComputeWeldData4Bracing.
      /// </summary>
      public double dProjection5;
      public double dProjection6;
      public double dProjection7;
      public double dLength;
      // Welds thickness
      public double dBeamGussetWeldTh;
      public int nBeamGussetWeldLocation;
      // Welds thickness
      public double dDiagGussetWeldTh1;
      /// <summary>
      /// Zero means the diagonal 1 connection is bolted (checkBolts, and a bolt entry in
      /// GetBoltProperties); any other value selects checkWeldOnBracing.
      /// </summary>
      public int nDiagGussetWeldLocation1;
      public double dWeldLength1;
      // Welds thickness
      public double dDiagGussetWeldTh2;
      public int nDiagGussetWeldLocation2;
      public double dWeldLength2;
      // Stiffener
      public int nStiffener;
      public double dStiffThickness;
      // End plate
      public int nCreateEndPlatePg9;
      public double dThicknessPg9;
      /// <summary>
      /// End plate width rule used in three places: 0 uses the full main member width, 1 uses
      /// dWidthPg9, 2 subtracts the two width offsets, and any other value lays the bolts out from
      /// the two edge distances.
      /// </summary>
      public int nWidthLayoutPg9;
      public double dWidthPg9;
      public double dWidthOffset1Pg9;
      public double dWidthOffset2Pg9;
      // Height
      public int nHeightLayoutPg9;
      /// <summary>
      /// Used when the height layout is 1; layout 0 uses m_dGussetLengthAtColumn, layout 2 adds the
      /// two height offsets to it, and layout 3 (end plate bolt routine only) derives the height
      /// from the bolt spacing.
      /// </summary>
      public double dHeightPg9;
      public double dHeightOffset1Pg9;
      public double dHeightOffset2Pg9;
      // Bolts
      public int nBoltLayout;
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
      /// Which hole slot of the end plate pattern is slotted: 2 marks slot 0, 1 marks slot 1, 3
      /// marks both, and any other value leaves both round.
      /// </summary>
      public int nSlottedParts;
      /// <summary>
      /// 0 makes the slots horizontal (slot length and offset on the horizontal axis); any other
      /// value makes them vertical.
      /// </summary>
      public int nSlotDirection;
      public double dSlotOffset;
      public double dSlotLength;
      // End connection
      public int nBGConnectionType;
      /// <summary>
      /// This field and those after it are read only when nBGConnectionType is above 1 (bolted
      /// gusset to main member); otherwise they keep the struct defaults of zero or null. Type 1 or
      /// 3 adds the gusset weld check.
      /// </summary>
      public double dBGDiameter;
      public string sBGBoltsStandard;
      public string sBGBoltsMaterial;
      public string sBGBoltsSet;
      public int nBoltsInGroup1Along;
      public double dDist4Gr1;
      public int nBoltsInGroup2Along;
      public double dDist4Gr2;
      /// <summary>
      /// Value 1 measures the first bolt row from the gusset end; any other value centres the two
      /// bolt groups on the projected middle of the diagonals.
      /// </summary>
      public int nBoltsPositionAlong;
      public double dDistBtwGroups;
      public double dDistGussetBoltAlong;
      public double dOffset;
      /// <summary>
      /// Value 1 places the across-bolt columns on both sides, doubling the column count of the
      /// pattern and the bolt count in GetBoltProperties.
      /// </summary>
      public int nCreateBoltsInside;
      /// <summary>
      /// Half the gap between the two inner bolt columns; the across layout places 2 * dTrusquinage
      /// between the groups.
      /// </summary>
      public double dTrusquinage;
      public int nNoBoltsAcross;
      public double dDistBtwBoltsAcross;
      public double dDistGussetBoltAcross;
    };

    /// <summary>
    /// Set by the host through Joint; apart from InitializeDesignModuleData, every method uses it
    /// without a null test.
    /// </summary>
    AstSTEELAUTOMATIONLib.StressModuleJoint m_joint = null;

    /// <summary>
    /// Reset to Imperial in setDefaultValues and then handed by ref to getDesignSystem, which may
    /// replace it.
    /// </summary>
    DesignSystem m_DesignSystem = DesignSystem.Imperial;

    /// The user pages

    TorsorsDlg m_TorsorsPage1 = null;
    /// <summary>
    /// Page 1 is bound to diagonal index 1 (bottom) and page 2 to diagonal index 2 (top) in
    /// GetUserPages.
    /// </summary>
    TorsorsDlg m_TorsorsPage2 = null;

    /// <summary>
    /// Created in GetUserTorsorsPage and released by FreeUserTorsorsPage.
    /// </summary>
    SimpleTorsorsDlg m_SimpleTorsorsPage = null;

    /// <summary>
    /// Created in GetUserSettingsPages and released by FreeUserPages.
    /// </summary>
    SettingsDlg m_SettingsPage = null;

    /// <summary>
    /// These settings start from the constructor defaults and are overwritten from the joint's
    /// module data on each setDefaultValues call; GetLastReportFilename also rewrites
    /// m_DetailedReportFormat.
    /// </summary>
    eBoltThreadCondition m_BoltThreadCondition;
    eDetailedReportFormat m_DetailedReportFormat;
    eTextReportFormat m_ConclusionReportFormat;
    eStandardEN m_StandardEN;
    eSteel m_Steel;
    AstDocReport.eDisplayOptions m_DisplayOptions;

    /// <summary>
    /// Only stored and returned through RecalculateSimpleMaxTorsor; nothing in this class reads it.
    /// </summary>
    int m_nRecalculateSimpleMaxTorsor = 0;

    /// Used for supporting the connection section
    Material m_PlateMaterial = null;
    /// <summary>
    /// Both plate materials start from the default plate material; when checking, setDefaultValues
    /// replaces them with the materials of the created objects whose role names start with Gusset
    /// and EndPlate.
    /// </summary>
    Material m_EndPlateMaterial = null;
    /// <summary>
    /// Distance between the two exterior gusset points minus Projection5 and Projection6, set in
    /// CheckJoint before any routine that reads it (column force routines, weld and end plate
    /// checks).
    /// </summary>
    double m_dGussetLengthAtColumn = 0;
    /// <summary>
    /// Distance between the two edge points of each diagonal at the gusset, written by
    /// ComputeWeldData4Bracing and read by checkWeldOnBracing, so the weld data must be computed
    /// before the weld checks.
    /// </summary>
    double m_dDiag1HeightAtGusset = 0;
    double m_dDiag2HeightAtGusset = 0;

    /// Torsors
    string[] m_sCaseName1 = null;
    /// <summary>
    /// Case names and forces per diagonal share their index: entry k of the M, N, V and name arrays
    /// describes load case k of that diagonal.
    /// </summary>
    string[] m_sCaseName2 = null;
    double[] m_dfM1 = null, m_dfM2 = null;
    double[] m_dfN1 = null, m_dfN2 = null;
    double[] m_dfV1 = null, m_dfV2 = null;
    /// <summary>
    /// Forces at the main member connection, sized in setDefaultValues to the smaller case count of
    /// the two diagonals and filled by one of the three column force routines.
    /// </summary>
    double[] m_dfMc = null,
      m_dfNc = null,
      m_dfVc = null;
    /// <summary>
    /// Cleared at the start of CheckJoint; the weld checks append an entry only for load case 0, so
    /// each weld appears once in the report.
    /// </summary>
    List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();
    /// <summary>
    /// Three entries taken from input objects 0, 1 and 2: the main member, then diagonal 1 and
    /// diagonal 2.
    /// </summary>
    ProfileData[] m_ProfilesData = null;

    /// <summary>
    /// The constructor sets report and steel defaults that stay in effect until setDefaultValues
    /// reads the joint's own settings.
    /// </summary>
    public DoubleGussetDesign()
    {
      m_BoltThreadCondition = eBoltThreadCondition.Threaded;
      m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
      m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
      m_StandardEN = eStandardEN.EN_10025;
      m_Steel = eSteel.kExposed;
      m_DisplayOptions = AstDocReport.eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;
      // One-element arrays keep the force and case-name fields non-null until setDefaultValues
      // replaces them with arrays sized by the load cases.
      m_dfMc = new double[1];
      m_dfNc = new double[1];
      m_dfVc = new double[1];
      m_dfM1 = new double[1];
      m_dfM2 = new double[1];
      m_dfN1 = new double[1];
      m_dfN2 = new double[1];
      m_dfV1 = new double[1];
      m_dfV2 = new double[1];
      m_sCaseName1 = new string[1];
      m_sCaseName2 = new string[1];
    }

    ~DoubleGussetDesign()
    { }
    #region  "INodeStressAppModule Impl."

    #region Properties

    /// <summary>
    /// Sets the joint.
    /// </summary>
    /// <value>The joint.</value>
    public AstSTEELAUTOMATIONLib.StressModuleJoint Joint
    { get => m_joint;
      set => m_joint = value; 
    }

    /// <summary>
    /// Gets the name of the module.
    /// </summary>
    /// <value>The name of the module.</value>
    public string ModuleName
    {  get => "EC3 Design"; 
    }

    //not supported
    public string Standard
    { 
      // Always returns the same text; the setter discards any value.
      get => "Standard"; 
      set
      { }
    }

    #endregion

    /// Returns true if the DesignEngine is available
    public bool DesignEngineAvailable()
    {
      return true;
    }

    /// Export is not supported
    public AstSTEELAUTOMATIONLib.eJointStatus ExportJoint()
    {
      return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE;
    }

    /// Initializes the design module specific data in joint.
    public void InitializeDesignModuleData()
    {
      // Without a joint there is nothing to initialize, so the call returns quietly.
      if (m_joint == null)
        return;

      JointDesignUtils.Utils.InitializeEC3JointDesignData(m_joint, this);
    }

    /// Free the pages if necessary
    public void FreeUserPages()
    {
      // Each page is disposed and its field nulled, so a second call does nothing for pages
      // already released.
      if (m_SettingsPage != null)
      {
        m_SettingsPage.Dispose();
        m_SettingsPage = null;
      }
      if (m_TorsorsPage1 != null)
      {
        m_TorsorsPage1.Dispose();
        m_TorsorsPage1 = null;
      }
      if (m_TorsorsPage2 != null)
      {
        m_TorsorsPage2.Dispose();
        m_TorsorsPage2 = null;
      }
    }

    ///  Free the page if necessary
    public void FreeUserTorsorsPage()
    {
      // Same release pattern as FreeUserPages, for the single simple efforts page.
      if (m_SimpleTorsorsPage != null)
      {
        m_SimpleTorsorsPage.Dispose();
        m_SimpleTorsorsPage = null;
      }
    }

    /// If supported it must return true and
    /// return in the passed string the keyword for the feature
    ///  related with this module.
    public bool GetFeatureName(ref string FeatureName)
    {
      // The keyword is returned through the ref parameter; the true result reports that a feature
      // name exists.
      FeatureName = "JOINT_DESIGN_EC3";
      return true;
    }

    /// <summary>
    /// No action is taken when the host reports an invalid feature.
    /// </summary>
    public void InvalidFeature(int reserved)
    { }

    /// Export is not supported, no name is returned.
    public string GetExportName()
    {
      return "";
    }

    /// Import is not supported, no name is returned.
    public string GetImportName()
    {
      return "";
    }

    /// Returns the last report filename corresponding with the
    /// specified parameter
    public string GetLastReportFilename(bool bQuickReportFilename)
    {
      // The quick report is always the .txt file that CheckJoint writes as its conclusion or short
      // report.
      if (bQuickReportFilename == true)
        return m_joint.GetModuleOutputFileName(this) + ".txt";
      // ReportFormat is the same key that setDefaultValues reads; 0 gives the RTF name and any
      // other value the HTML name, and the matching format is also stored in
      // m_DetailedReportFormat.
      int fValue = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
        JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
      if (fValue == 0)
      {
        m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
        return m_joint.GetModuleOutputFileName(this) + ".rtf";
      }
      else
      {
        m_DetailedReportFormat = eDetailedReportFormat.kHTMLReportFormat;
        return m_joint.GetModuleOutputFileName(this) + ".html";
      }
    } // GetLastReportFilename

    /// Returns the processing modes for the c++ code.
    public void GetProcessingModes(out bool bCheckAvailable,
      out bool bPresizeAvailable,
      out bool bImportAvailable,
      out bool bExportAvailable,
      out bool bUseLoadCasesAvailable)
    {
      // Only checking and load-case use are offered; this matches PresizeJoint, ImportJoint and
      // ExportJoint, which all return kJointStatusNONE.
      bCheckAvailable = true;
      bPresizeAvailable = false;
      bImportAvailable = false;
      bExportAvailable = false;
      bUseLoadCasesAvailable = true;
    }

    ///Sets the user pages, the platform is again responsible for the pages
    public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
    {
      //bottom
      //create page and set the pointer, the platform is again responsible to destroy it
      m_TorsorsPage1 = new TorsorsDlg(false, false);
      // Index 1 binds this page to the efforts of the first diagonal.
      m_TorsorsPage1.setJoint(this, 1);

      // The rule page carries a title resource id and the window handle of the WinForms control
      // that the host embeds.
      AstSTEELAUTOMATIONLib.RulePage tmpPage = m_joint.CreateRulePage();
      tmpPage.title = 88160; // Efforts (Bottom)
      System.Windows.Forms.Control ctrl = m_TorsorsPage1;
      // Reading Handle creates the control's window handle if it does not yet exist; the host
      // receives it as a 32-bit integer.
      tmpPage.hWnd = ctrl.Handle.ToInt32();
      pagesRet.Add(tmpPage);

      //create page and set the pointer, the platform is again responsible to destroy it
      m_TorsorsPage2 = new TorsorsDlg(false, false);
      // Index 2 binds the second page to the efforts of the second diagonal.
      m_TorsorsPage2.setJoint(this, 2);
      tmpPage = m_joint.CreateRulePage();
      tmpPage.title = 88161; // Efforts (Top)
      ctrl = m_TorsorsPage2;
      tmpPage.hWnd = ctrl.Handle.ToInt32();
      pagesRet.Add(tmpPage);
    }

    ///Sets the user settings pages, the platform is again responsible for the pages
    public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
    {
      // The sheet prompt and the page title use the same resource id.
      pPropSheetData.SheetPrompt = 88140; // Settings
      //create page and set the pointer, the platform is again responsible to destroy it
      m_SettingsPage = new SettingsDlg();
      m_SettingsPage.setJoint(this);

      AstSTEELAUTOMATIONLib.RulePage tmpPage = m_joint.CreateRulePage();
      tmpPage.title = 88140; // Settings
      System.Windows.Forms.Control ctrl = m_SettingsPage;
      // As with the effort pages, the host shows the control through its window handle.
      tmpPage.hWnd = ctrl.Handle.ToInt32();
      pagesSettingsRet.Add(tmpPage);
    }

    ///Sets the UserTorsorsPage, the platform is again responsible for this page
    public void GetUserTorsorsPage(AstSTEELAUTOMATIONLib.RulePage pageRet)
    {
      //the user started from the common efforts dialog
      //create page and set the pointer, the platform is again responsible to destroy it
      m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
      // This page replaces any earlier simple efforts page in m_SimpleTorsorsPage without
      // disposing it first.
      m_SimpleTorsorsPage.setJoint(this);

      System.Windows.Forms.Control ctrl = m_SimpleTorsorsPage;
      // Only the handle is set; the caller owns the RulePage object passed in.
      pageRet.hWnd = ctrl.Handle.ToInt32();
    }

    /// Import is not supported
    public AstSTEELAUTOMATIONLib.eJointStatus ImportJoint()
    {
      return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE;
    }

    /// Presizes the joint
    public AstSTEELAUTOMATIONLib.eJointStatus PresizeJoint()
    {
      return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE;
    }

    /// Checks the joint.
    public AstSTEELAUTOMATIONLib.eJointStatus CheckJoint()
    {
      // Clearing first keeps welds from an earlier run out of this report.
      m_WeldsThickness.Clear();
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE;
      // Fewer than three input objects means no main member plus two diagonals, so the method
      // returns kJointStatusNONE before building any report; the code below indexes inputs 0, 1
      // and 2.
      if (((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count < 3)
        return eRet;
      else
        eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      /// Used for report
      JointDesignReport jReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      jReport.Name = Prompts.Instance["DoubleGusset_ReportTitle"];

      bool bShowLoadCaseName = false;
      // setDefaultValues must run first: it fills the force arrays, profile data and plate
      // materials that every later step reads.
      setDefaultValues(true /*used for checking*/, out bShowLoadCaseName);

      // input data
      JointFillerData fillerData = new JointFillerData();
      // readFillerData fills the struct through ref; the check methods below then receive copies
      // of it.
      readFillerData(ref fillerData);
      // The formatter must exist before the first GenericString.Format call in the load case loop.
      m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
      jReport.SubTitle = Prompts.Instance["Standard"];
      jReport.AddDescription(Prompts.Instance["DoubleGusset_ReportTitle"] + " " +
                             Prompts.Instance["Description"]);
      // Labels the three connected elements in input order: the main beam, then Part 1 and Part 2.
      UtilsBase.addConnectedElements(jReport, m_joint, m_UnitFormattableString,
        new List<string> { AstCrtlDb.Instance.readUPS_PRP(130001 /*Main beam*/),
                         AstCrtlDb.Instance.readUPS_PRP(96842 /*Part*/) + " 1",
                         AstCrtlDb.Instance.readUPS_PRP(96842 /*Part*/) + " 2"});
      UtilsBase.addForcesAtEdges();
      // Lists the load cases of diagonal 1; the second list follows after its input check.
      UtilsBase.addLoadingCases(jReport, m_UnitFormattableString, m_dfM1, m_dfN1, m_dfV1, m_sCaseName1);

      // If checkInputForces rejects the forces of either diagonal, CheckJoint returns
      // kJointStatusNONE without writing any report file.
      if (!UtilsBase.checkInputForces(jReport, m_joint, this, m_DetailedReportFormat, m_sCaseName1))
        return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE;

      UtilsBase.addLoadingCases(jReport, m_UnitFormattableString, m_dfM2, m_dfN2, m_dfV2, m_sCaseName2);

      if (!UtilsBase.checkInputForces(jReport, m_joint, this, m_DetailedReportFormat, m_sCaseName2))
        return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE;

      UtilsBase.addJointDescription(jReport, this, m_UnitFormattableString);

      UtilsBase.addJointDetailPictures(jReport, m_joint, this, m_DetailedReportFormat, "EC3DoubleGusset_NSAModule");

      RectangularBoltPattern BoltGussetPatternOnBracing1, BoltGussetPatternOnBracing2;
      // Empty placeholder patterns (no rows or columns, diameter 16) so both variables hold an
      // object even when the bolted branch below is skipped.
      RectangularBoltPattern BoltGussetPatternOnColumn = new RectangularBoltPattern(m_DesignSystem,
                                                                                    0, 0, 16, 2);
      RectangularBoltPattern BoltEndPlatePatternOnColumn = new RectangularBoltPattern(m_DesignSystem,
                                                                                      0, 0, 16, 2);

      // Get pattern data
      getBoltPattern(fillerData, out BoltGussetPatternOnBracing1, 1);
      // getBoltPattern fills the diagonal 1 and diagonal 2 patterns from the diagonal bolt
      // parameters, or returns an empty pattern when there are no rows or columns.
      getBoltPattern(fillerData, out BoltGussetPatternOnBracing2, 2);

      // Compute the weld length at bracing : Beam gusset weld
      ComputeWeldData4Bracing(fillerData, BoltGussetPatternOnBracing1, 1,
        out double dWeldLengthTop1, out double dWeldLengthBottom1,
        out double dEdgeDistTop1, out double dEdgeDistBottom1,
        out double dDistBtwBeams1, out AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1);
      // For each diagonal, ComputeWeldData4Bracing returns top and bottom weld lengths, edge
      // distances, the gap to the main member face and the exterior gusset point; it also stores
      // the diagonal height at the gusset in a member field.
      ComputeWeldData4Bracing(fillerData, BoltGussetPatternOnBracing2, 2,
        out double dWeldLengthTop2, out double dWeldLengthBottom2,
        out double dEdgeDistTop2, out double dEdgeDistBottom2,
        out double dDistBtwBeams2, out AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2);
      // For example, exterior points 600 apart with Projection5 = 20 and Projection6 = 30 give a
      // gusset length of 550 at the main member.
      m_dGussetLengthAtColumn = ptExteriorGusset1.DistanceTo(ptExteriorGusset2) -
        fillerData.dProjection5 - fillerData.dProjection6;

      // Determination of forces on gusset-column connection
      double dOffsetFromStart = 0d;
      double dOffsetFromEnd = 0d; // Only needed for end plate check
      double offsetLeftPlEP = 0, offsetRightPlEP = 0;
      // A bolted gusset (type 2 or 3) or a bolted end plate (2) takes the bolted route; otherwise
      // the main member forces come from the welded geometry. Each routine overwrites m_dfNc,
      // m_dfVc and m_dfMc.
      if (fillerData.nBGConnectionType == 2 ||
          fillerData.nBGConnectionType == 3 ||
          fillerData.nCreateEndPlatePg9 == 2)
      {
        getBoltPatternOnColumn_BoltedConnection(fillerData, ptExteriorGusset1,
          ptExteriorGusset2, out BoltGussetPatternOnColumn, out dOffsetFromStart,
          out dOffsetFromEnd);
        // When an end plate also exists, its routine runs second, so its lever arm sets the final
        // main member forces. If it returns early (no bolts), the forces of the bolted routine
        // stay; if both return early, they remain the zeros from setDefaultValues.
        if (fillerData.nCreateEndPlatePg9 != 0)
          getBoltPatternOnColumn_EndPlateConnection(fillerData, ptExteriorGusset1,
            ptExteriorGusset2, out BoltEndPlatePatternOnColumn,
            out offsetLeftPlEP, out offsetRightPlEP);
      }
      else
        computeForcesForWeldedConnection(fillerData, ptExteriorGusset1, ptExteriorGusset2);

      /// have to check for all loads cases
      for (int i = 0; i < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); i++)
      {
        // Case i of diagonal 1 is paired with case i of diagonal 2; extra cases on the longer side
        // are not checked.
        jReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"],
                                          m_sCaseName1[i] + " + " + m_sCaseName2[i]));

        /// Check the gusset on bracing connection_1 
        if (fillerData.nDiagGussetWeldLocation1 == 0 &&
           BoltGussetPatternOnBracing1.nv != 0 && BoltGussetPatternOnBracing1.nh != 0)
          eRet |= checkBolts(jReport, BoltGussetPatternOnBracing1, fillerData, i, 1);
        else if (fillerData.nDiagGussetWeldLocation1 != 0)
        {
          // Diagonal 1: bolts are checked only when the weld location is 0 and the pattern has
          // both rows and columns; a non-zero location checks the weld instead. Each status is
          // ORed into eRet, so a failure flag once set is never cleared.
          eRet |= checkWeldOnBracing(jReport, BoltGussetPatternOnBracing1, fillerData,
            dWeldLengthTop1, dWeldLengthBottom1, dEdgeDistTop1, dEdgeDistBottom1, i, 1);
        }
        // With neither bolts nor a weld, only the chapter heading is written for this connection.
        if (BoltGussetPatternOnBracing1.nv == 0 &&
            BoltGussetPatternOnBracing1.nh == 0 &&
            fillerData.nDiagGussetWeldLocation1 == 0)
          jReport.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 1));
        // The bracing and gusset checks run whatever connection type the diagonal has.
        eRet |= checkBracing(jReport, BoltGussetPatternOnBracing1, fillerData, i, 1);
        // checkGusset reverses the pattern's row distances and restores them before returning, so
        // the pattern is in its original order again for diagonal 2 and the next load case.
        eRet |= checkGusset(jReport, BoltGussetPatternOnBracing1, fillerData,
          dWeldLengthTop1, dWeldLengthBottom1, dDistBtwBeams1, i, 1);

        /// Check the gusset on bracing connection_2  
        if (fillerData.nDiagGussetWeldLocation2 == 0 &&
           BoltGussetPatternOnBracing2.nv != 0 && BoltGussetPatternOnBracing2.nh != 0)
          eRet |= checkBolts(jReport, BoltGussetPatternOnBracing2, fillerData, i, 2);
        else if (fillerData.nDiagGussetWeldLocation2 != 0)
        {
          eRet |= checkWeldOnBracing(jReport, BoltGussetPatternOnBracing2, fillerData,
            dWeldLengthTop2, dWeldLengthBottom2, dEdgeDistTop2, dEdgeDistBottom2, i, 2);
        }
        if (BoltGussetPatternOnBracing2.nv == 0 &&
           BoltGussetPatternOnBracing2.nh == 0 &&
            fillerData.nDiagGussetWeldLocation2 == 0)
          jReport.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 2));
        eRet |= checkBracing(jReport, BoltGussetPatternOnBracing2, fillerData, i, 2);
        eRet |= checkGusset(jReport, BoltGussetPatternOnBracing2, fillerData,
          dWeldLengthTop2, dWeldLengthBottom2, dDistBtwBeams2, i, 2);

        /// Check the gusset on column: End Plate Connection
        if (fillerData.nCreateEndPlatePg9 == 2)
        {
          // A bolted end plate (2) checks its bolts and then the plate in shear; a welded end
          // plate (1) checks its welds; only when there is no end plate is the bolted gusset
          // checked against the main member.
          jReport.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EP"]);
          addColumnForcesValues(jReport, i);
          eRet |= checkBoltsOnEndPlate(jReport, BoltEndPlatePatternOnColumn,
            fillerData, offsetLeftPlEP, offsetRightPlEP, i);
          eRet |= checkEndPlate(jReport, BoltEndPlatePatternOnColumn, fillerData, i);
        }
        else if (fillerData.nCreateEndPlatePg9 == 1)
        {
          jReport.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EPWeld"]);
          addColumnForcesValues(jReport, i);
          eRet |= checkWeldOnEndPlate(jReport, fillerData, i);
        }
        /// Check the gusset on column: Bolted connection
        else if (fillerData.nBGConnectionType > 1)
        {
          // Bolted gusset to main member, reached only without an end plate.
          jReport.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_Bolted"]);
          addColumnForcesValues(jReport, i);
          eRet |= checkBoltsOnColumn(jReport, BoltGussetPatternOnColumn,
            fillerData, dOffsetFromStart, dOffsetFromEnd, i);
          eRet |= checkGussetAtColumn(jReport, BoltGussetPatternOnColumn, fillerData, i);
        }
        /// Check the weld on gusset plate
        if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
          eRet |= checkWeldOnGusset(jReport, fillerData, i);
      }

      // Capacity parameters are written back to the joint before the reports are generated.
      UtilsBase.SetParametersConnectionCapacity(m_joint, this, jReport);

      // Get bolts and welds
      EC3Utils.addWeldsThickness(jReport, m_UnitFormattableString, m_WeldsThickness);
      // Bolt rows come only from the groups present in the parameters; see GetBoltProperties.
      EC3Utils.addBoltProperties(jReport, m_UnitFormattableString,
                             GetBoltProperties(fillerData), false);

      // The conclusion is based on the status ORed over all checks and load cases.
      UtilsBase.addConclusion(jReport, eRet);

      // make report settings
      jReport.SetDisplayFormula(m_DisplayOptions);
      // Display settings must be set before the Generate calls, which write the files.
      jReport.SetSupportMathMl(true);
      jReport.SetSupportGreekLetters(true);

      // The quick report always goes to the .txt name; its content depends on the conclusion
      // format setting.
      if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
        jReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
      else
        jReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
      // The detailed report uses the .rtf or .html name that GetLastReportFilename returns for the
      // same setting.
      if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
        jReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
      else
        jReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

      // kJointStatusOK unless some check ORed in a failure flag.
      return eRet;
    }
    /// <summary>
    /// Only stored here; no other member of this class reads it.
    /// </summary>
    public int RecalculateSimpleMaxTorsor
    {
      get => m_nRecalculateSimpleMaxTorsor;
      set => m_nRecalculateSimpleMaxTorsor = value;
    }

    /// Returns the needed input parameter of this module into the passed struct.
    public void GetUsedParameters(ref Array pUsedParams)
    {
      // Joint parameter keys, matching the names readFillerData reads; "Thickness" is the
      // stiffener thickness key. The array replaces whatever pUsedParams held.
      string[] Params = new string[]
      {"PlateThickness", "Dist2Diag1", "Dist2Diag2", "GussetPlCentered",
       "GDDiameter","GDNoLinesDiag1","GDNoColumnsDiag1","GDNoLinesDiag2","GDNoColumnsDiag2",
       "DistBoltDiag1","IntermedDistLines1","DistBoltGusset1","EdgeDist1","IntermedDistCols1",
       "DistBoltDiag2","IntermedDistLines2","DistBoltGusset2","EdgeDist2","IntermedDistCols2",
       "Projection1","Projection4", "Projection5", "Projection6",
       "BeamGussetWeldTh", "Diag1GussetWeldTh", "Diag1GussetWeldLocation", "Diag1WeldLength",
       "Diag2GussetWeldTh", "Diag2GussetWeldLocation", "Diag2WeldLength",
       "Thickness", "Stiffener",
       "CreateEndPlatePg9", "WidthLayoutPg9", "WidthPg9", "WidthOffset1Pg9", "WidthOffset2Pg9",
       "HeightLayoutPg9", "HeightPg9", "HeightOffset1Pg9", "HeightOffset2Pg9",
       "BoltLayout", "BoltsOnGaugeLine","Gauge", "EdgeDistance1",
       "EdgeDistance2", "Offset1", "NumberOfBolts","IntermediateDistance","EdgeDistance3",
       "EdgeDistance4", "Offset2", "BoltsDiameter",
       "SlottedParts", "SlotDirection" ,"SlotOffset", "SlotLength",
       "BGConnectionType", "BGDiameter",
       "BoltsInGroup1Along", "Dist4Gr1", "BoltsInGroup2Along",
       "Dist4Gr2", "BoltsPositionAlong",
         "DistBtwGroups","DistGussetBoltAlong",
         "CreateBoltsInside","Trusquinage"
       ,"NoBoltsAcross", "DistBtwBoltsAcross","DistGussetBoltAcross",
      };
      // A string array is assigned to the System.Array reference, so the caller receives all the
      // keys listed above.
      pUsedParams = Params;
    }
    #endregion

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnEndPlate(JointDesignReport Report,
                                        JointFillerData fillerData, int nTorsorsIndex)
    {
      // Welded end plate check: a horizontal weld across the plate width, then side welds when the
      // plate is narrower than the main member by enough.
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      // edgeDistance is the end plate width in use and weldLength its height; both depend on the
      // layout parameters.
      double edgeDistance = 0;
      double weldLength = 0;

      /// Compute the weld length
      if (fillerData.nHeightLayoutPg9 == 0)
        weldLength = m_dGussetLengthAtColumn;
      else if (fillerData.nHeightLayoutPg9 == 1)
        weldLength = fillerData.dHeightPg9;
      else
        weldLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;

      /// Compute the edge dist
      double col_sH = 0;
      /// Find what is the beam's height
      Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
        (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1],
        out bool bRotation, true /*for columns too*/);

      // col_sH is the main member width seen by the end plate: W when the member is not rotated
      // relative to diagonal 1, H when it is.
      if (!bRotation)
        col_sH = m_ProfilesData[0].W;
      else
        col_sH = m_ProfilesData[0].H;

      // Layout 0 uses the full width, layout 1 the smaller of width and dWidthPg9, any other value
      // subtracts only positive offsets; for example col_sH = 200 with offsets 10 and -5 gives
      // 190.
      if (fillerData.nWidthLayoutPg9 == 0)
        edgeDistance = col_sH;
      else if (fillerData.nWidthLayoutPg9 == 1)
        edgeDistance = Math.Min(col_sH, fillerData.dWidthPg9);
      else
      {
        // Negative offsets widen the plate elsewhere but are not taken off this width.
        edgeDistance = col_sH;
        if (fillerData.dWidthOffset1Pg9 > 0)
          edgeDistance -= fillerData.dWidthOffset1Pg9;
        if (fillerData.dWidthOffset2Pg9 > 0)
          edgeDistance -= fillerData.dWidthOffset2Pg9;
      }

      // Check the weld between gusset plate and end plate (horizontal weld)
      double weldLengthH = edgeDistance - 2 * fillerData.dBeamGussetWeldTh;
      // The horizontal weld length loses one throat thickness at each end: 190 - 2 * 5 = 180. The
      // weld joins the main member material to the end plate material.
      WeldInfo weldBF = new WeldInfo(1 /*one fillet weld*/, fillerData.dBeamGussetWeldTh,
                                   weldLengthH, weldLengthH, weldLengthH,
                                   new Material[] { m_ProfilesData[0].Material, m_EndPlateMaterial });
      // Each weld check object is bound to one WeldInfo; the side welds below get a new one.
      WeldStrengthCheckNew WeldCheckF = new WeldStrengthCheckNew(EC3Joints.DoubleGusset,
        new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldBF);

      // When the horizontal length is not positive, the horizontal weld section is skipped
      // entirely.
      if (weldLengthH > 1e-06)
      {
        Report.AddSection(Prompts.Instance["JCheck_WeldTopAndBottom"]);

        /// Clasification of the weld
        Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
        /// Check thickness, fe and beta
        eRet |= WeldCheckF.CheckConditions();

        /// Strength of weld
        Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
        // The formula receives the full end plate height as the length.
        double weldLengthV = weldLength;
        // The moment is taken as its absolute value while Nc keeps its sign.
        eRet |= WeldCheckF.CheckWeldFormula3(Math.Abs(m_dfMc[nTorsorsIndex]),
          m_dfNc[nTorsorsIndex], weldLengthV);
        // Save the information
        if (nTorsorsIndex == 0)
          m_WeldsThickness.Add(new WeldInfo()
          {
            Name = AstorJointsCalculation.Instance.getWeldName(11),
            Thickness = fillerData.dBeamGussetWeldTh
          });
      }

      // Side welds are checked when half the width difference exceeds 1.5 throats: for col_sH =
      // 200 and a 180 width, 10 > 7.5 with a 5 weld, so they are checked.
      if (Math.Abs(edgeDistance - col_sH) / 2 >
                          1.5 * fillerData.dBeamGussetWeldTh) // for around welds
      {
        // Two fillet welds of height minus two throats, e.g. 450 - 10 = 440.
        double weldLengthV = weldLength - 2 * fillerData.dBeamGussetWeldTh;
        weldBF = new WeldInfo(2 /*two fillet welds*/, fillerData.dBeamGussetWeldTh,
                              weldLengthV, weldLengthV, weldLengthV,
                              new Material[] { m_ProfilesData[0].Material, m_EndPlateMaterial });
        WeldCheckF = new WeldStrengthCheckNew(EC3Joints.DoubleGusset,
          new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldBF);

        Report.AddSection(Prompts.Instance["JCheck_WeldSides"]);
        /// Clasification of the weld
        Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
        eRet |= WeldCheckF.CheckConditions();

        /// Strength of weld
        Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
        // The side welds take only the shear force Vc.
        eRet |= WeldCheckF.CheckWeldFormula4(Math.Abs(m_dfVc[nTorsorsIndex]));
      }
      // OR of the horizontal and side weld results, or OK when neither section ran.
      return eRet;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkEndPlate(JointDesignReport Report,
                                         RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData, int nTorsorsIndex)
    {
      // The sum of all row entries is the full height of the end plate pattern, including both end
      // distances.
      double distCols = 0;
      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
        distCols += BoltPattern.IntermedDistRows[i];

      // Shear of the end plate, using its own thickness and material.
      ShearVerification newShearChecking = new ShearVerification(EC3Joints.DoubleGusset,
       new UnitsManager(m_joint.Units), Report, m_DesignSystem,
        BoltPattern, distCols, fillerData.dThicknessPg9, m_EndPlateMaterial)
      {
        NumberOfIdenticalConnObjs = 1,
        ShearCheckingOnMain = true,
      };

      // Only the absolute shear force is checked; the result is either OK or verification failure.
      if (newShearChecking.Check(Math.Abs(m_dfVc[nTorsorsIndex])) != CheckState.eVerificationIsMet)
        return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      else
        return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnEndPlate(JointDesignReport Report,
                                        RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData,
                                        double dLeftOffset, double dRightOffset,
                                        int nTorsorsIndex)
    {
      // Bolted end plate check: bearing under Nc and Vc, then shear with tension when Nc is
      // positive.
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      // plateParams and fus hold the gusset plate side in slot 0 and the main member side in slot
      // 1.
      double[] plateParams = new double[2];
      double[] fus = new double[2];

      /// Fill in the required information
      plateParams[0] = fillerData.dPlateThickness;

      /// Compute col_sH
      Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
        (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1],
        out bool bRotation, true /*for columns too*/);

      // The main member side uses its web thickness when rotated relative to diagonal 1 and its
      // flange thickness otherwise.
      if (bRotation)
        plateParams[1] = m_ProfilesData[0].tw;
      else
        plateParams[1] = m_ProfilesData[0].tf;

      // Ultimate strengths come from the gusset material and the main member material.
      fus[0] = m_PlateMaterial.Fu;
      fus[1] = m_ProfilesData[0].Material.Fu;

      // Bearing check on the end plate bolt pattern with the two plate thicknesses and strengths.
      BoltStrengthCheck BrgBolted = new BoltStrengthCheck(EC3Joints.DoubleGusset,
                                               new UnitsManager(m_joint.Units),
                                               Report, m_DesignSystem, BoltPattern,
                                               plateParams, fus);
      // Only horizontal slot 1 gets non-zero offsets: the left and right end plate offsets
      // computed in getBoltPatternOnColumn_EndPlateConnection.
      BrgBolted.BoltVerticalTopOffset[0] = 0.0; BrgBolted.BoltVerticalTopOffset[1] = 0.0;
      BrgBolted.BoltVerticalBottomOffset[0] = 0.0; BrgBolted.BoltVerticalBottomOffset[1] = 0.0; BrgBolted.BoltVerticalBottomOffset[2] = 0.0;
      BrgBolted.BoltHorizontalLeftOffset[0] = 0.0; BrgBolted.BoltHorizontalLeftOffset[1] = dLeftOffset;
      BrgBolted.BoltHorizontalRightOffset[0] = 0.0; BrgBolted.BoltHorizontalRightOffset[1] = dRightOffset;
      // End plate bolts use the BoltsStandard and BoltsMaterial parameters and the slotted hole
      // settings.
      BrgBolted.ThreadCondition = this.m_BoltThreadCondition;
      BrgBolted.BoltStandard = fillerData.sBoltsStandard;
      BrgBolted.BoltMaterial = fillerData.sBoltsMaterial;
      BrgBolted.NumberOfIdenticalConnObjs = 1;
      BrgBolted.SlottedHoles = fillerData.nSlottedParts;
      BrgBolted.SlottedDirection = fillerData.nSlotDirection;
      BrgBolted.BoltCheckingOnMain = true;
      BrgBolted.BoltPositionForGussetJoints = 2;
      BrgBolted.StandardEN = m_StandardEN;
      BrgBolted.Steel = m_Steel;

      // For section shape "F" of diagonal 1 the width W is passed as web thickness, otherwise its
      // flange thickness.
      if (m_ProfilesData[1].SectionShape == "F")
        BrgBolted.BeamWebThickness = m_ProfilesData[1].W;
      else
        BrgBolted.BeamWebThickness = m_ProfilesData[1].tf;

      // Bearing is checked with zero moment and the absolute Nc and Vc.
      if (BrgBolted.Check(0.0, Math.Abs(m_dfNc[nTorsorsIndex]),
                               Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet)
        eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      else
        eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;

      /// check with the shear and tension
      if (m_dfNc[nTorsorsIndex] > 0)
      {
        // Shear with tension applies only when Nc is positive; the signed forces are passed, and a
        // failure here is ORed onto the bearing result.
        if (BrgBolted.BoltShearAndTensionVerification(m_dfNc[nTorsorsIndex],
            m_dfVc[nTorsorsIndex], 0) == CheckState.eVerificationIsMet)
          eRet |= AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
        else
          eRet |= AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      }
      // OK only if bearing passed and, when Nc > 0, the combined check passed too.
      return eRet;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnGusset(JointDesignReport Report,
                                        JointFillerData fillerData, int nTorsorsIndex)
    {
      /// Perform required weld verifications 
      int eRet = (int) AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      // The weld runs between the main member (no end plate) or the end plate, and the gusset
      // plate.
      Material[] materials = new Material[2];
      /// find the Fu to be used
      materials[0] = fillerData.nCreateEndPlatePg9 == 0 ? m_ProfilesData[0].Material : m_EndPlateMaterial;
      materials[1] = m_PlateMaterial;
      // Two fillet welds along the gusset length minus two throats: with length 550 and a 6 weld,
      // 550 - 12 = 538.
      double weldLength = m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh;
      // The same length is passed three times to WeldInfo.
      WeldInfo w = new WeldInfo(2 /*two fillet welds*/, fillerData.dBeamGussetWeldTh,
                                weldLength, weldLength, weldLength, materials);
      WeldStrengthCheckNew WeldCheckF = new WeldStrengthCheckNew(EC3Joints.DoubleGusset,
        new UnitsManager(m_joint.Units), Report, m_DesignSystem, w);
      
      // The chapter names the partner: the main member when there is no end plate, otherwise the
      // end plate.
      if (fillerData.nCreateEndPlatePg9 == 0)
        Report.AddChapter(Prompts.Instance["JCheck_GussetColumnConnection"]);
      else
        Report.AddChapter(Prompts.Instance["JCheck_GussetEndPlateConnection"]);

      /// Clasification of the weld section
      Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
      // The status is handled as int here and cast back to eJointStatus on return.
      eRet |= (int) WeldCheckF.CheckConditions();

      /// Strength of weld
      Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
      // Formula 11 takes the absolute moment, normal and shear forces at the main member
      // connection.
      eRet |= (int)WeldCheckF.CheckWeldFormula11(Math.Abs(m_dfMc[nTorsorsIndex]), 
                                    Math.Abs(m_dfNc[nTorsorsIndex]),
                                    Math.Abs(m_dfVc[nTorsorsIndex]));

      // Save the information
      if (nTorsorsIndex == 0)
        m_WeldsThickness.Add(new WeldInfo()
        {
          Name = fillerData.nCreateEndPlatePg9 == 0 ? AstorJointsCalculation.Instance.getWeldName(9) : AstorJointsCalculation.Instance.getWeldName(10),
          Thickness = fillerData.dBeamGussetWeldTh
        });

      // Weld name 9 or 10 is recorded for load case 0, following the same end plate test as the
      // chapter title.
      return (AstSTEELAUTOMATIONLib.eJointStatus)eRet;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkGussetAtColumn(JointDesignReport Report,
                                        RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData, int nTorsorsIndex)
    {
      // dHeight is the full height of the gusset pattern on the main member and dWidth its full
      // width; both are sums over the pattern entries.
      double dHeight = 0, dWidth = 0;

      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
        dHeight += BoltPattern.IntermedDistRows[i];

      for(int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
        dWidth += BoltPattern.IntermedDistCols[i];

      // The shear check is built on the gusset plate thickness and material with the full pattern
      // width.
      ShearVerification newShearChecking = new ShearVerification(EC3Joints.SingleGusset,
        new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
        dWidth, fillerData.dPlateThickness, m_PlateMaterial);

      /// Net section verification
      AstSTEELAUTOMATIONLib.eJointStatus eRet;
      // First the net section is checked in the other direction under |Nc| with
      // ShearCheckingOnMain set.
      newShearChecking.NumberOfIdenticalConnObjs = 1;
      newShearChecking.ShearCheckingOnMain = true;
      // The same object is reused below, so the net section check must run before its properties
      // are switched.
      if (newShearChecking.CheckOnOtherDir(Math.Abs(m_dfNc[nTorsorsIndex])) == CheckState.eVerificationIsMet)
        eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      else
        eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;

      // Next the check is switched to an eccentric shear check over the pattern height, with the
      // sign of Vc passed separately since Check receives |Vc|.
      newShearChecking.ObjectHeight = dHeight;
      newShearChecking.ShearCheckingOnMain = false;
      newShearChecking.IsEccentric = true;
      // A zero Vc counts as negative here.
      newShearChecking.PositiveSignOfV = m_dfVc[nTorsorsIndex] > 0 ? true : false;

      /// Nst + kshear computation 
      if (newShearChecking.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet)
        eRet |= AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      else
        eRet |= AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;

      return eRet;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnColumn(JointDesignReport Report,
                                        RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData,
                                      double dLeftOffset, double dRightOffset,
                                        int k)
    {
      // Bolts of the gusset on the main member, checked with the BG bolt parameters.
      double[] plateParams = new double[2];
      double[] fus = new double[2];
      double dWidth = 0;
      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
        dWidth += BoltPattern.IntermedDistRows[i];

      /// Fill in the required information
      plateParams[0] = fillerData.dPlateThickness;
      // The main member side always uses its web thickness here, whatever its rotation.
      plateParams[1] = m_ProfilesData[0].tw;
      fus[0] = m_PlateMaterial.Fu;
      fus[1] = m_ProfilesData[0].Material.Fu;

      // Bearing check with gusset and main member strengths, like checkBoltsOnEndPlate.
      BoltStrengthCheck BrgBolted = new BoltStrengthCheck(EC3Joints.DoubleGusset,
                                               new UnitsManager(m_joint.Units),
                                               Report, m_DesignSystem, BoltPattern,
                                               plateParams, fus);
      // Only the left horizontal offset is set for this pattern.
      BrgBolted.BoltHorizontalLeftOffset[0] = 0; BrgBolted.BoltHorizontalLeftOffset[1] = dLeftOffset;
      BrgBolted.ThreadCondition = this.m_BoltThreadCondition;
      // Column bolts use the BG standard and material.
      BrgBolted.BoltStandard = fillerData.sBGBoltsStandard;
      BrgBolted.BoltMaterial = fillerData.sBGBoltsMaterial;
      BrgBolted.NumberOfIdenticalConnObjs = 1;
      BrgBolted.BoltPositionForGussetJoints = 1;
      BrgBolted.StandardEN = m_StandardEN;
      BrgBolted.Steel = m_Steel;

      // Moment, normal and shear forces of load case k are all passed as absolute values.
      if (BrgBolted.Check(Math.Abs(m_dfMc[k]), Math.Abs(m_dfNc[k]),
                                Math.Abs(m_dfVc[k])) != CheckState.eVerificationIsMet)
        return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;

      return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkGusset(JointDesignReport Report,
                                        RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData,
                                          double dWeldLengthTop, double dWeldLengthBottom,
                                          double dDistBtwBeams,
                                        int nTorsorsIndex, int nDiagIndex)
    {
      // Gusset net section and, under compression, buckling check for one diagonal.
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;

      // Perform required weld verifications 
      Array.Reverse(BoltPattern.IntermedDistRows);
      /// Perform the verifications
      GussetStrengthCheck NetSection = new GussetStrengthCheck(EC3Joints.DoubleGusset,
        eCheckType.kOnGusset, new UnitsManager(m_joint.Units),
        Report, m_DesignSystem, BoltPattern, m_PlateMaterial,
        fillerData.dPlateThickness);
      // With nGussetPlCentered == 2 the check counts two identical plates.
      NetSection.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;
      // The gap to the main member face comes from ComputeWeldData4Bracing.
      NetSection.DistBtwMembers = dDistBtwBeams;
      /// Note: this verification will be performed only when the connection has
      /// only welds
      if (BoltPattern.nh == 0 || BoltPattern.nh == 0)
      {
        // With no bolt rows (nh zero) the mean weld length is used, e.g. 120 and 100 give 110, and
        // the bracing height at the gusset is taken from the diagonal profile.
        NetSection.WeldLength = (dWeldLengthTop + dWeldLengthBottom) / 2;
        /// Compute diagonal height at the gusset
        Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nDiagIndex],
          (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
          out bool bRotation, true /*for columns too*/);
        // Rotated relative to the main member, the diagonal's width W faces the gusset; otherwise
        // its height H.
        if (bRotation)
          NetSection.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].W;
        else
          NetSection.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].H;
      }

      /// For compression
      if ((nDiagIndex == 1 && m_dfN1[nTorsorsIndex] < -1e-06) ||
          (nDiagIndex == 2 && m_dfN2[nTorsorsIndex] < -1e-06))
      {
        /// Compute stiffener width
        double dStiffener1Width = 0, dStiffener2Width = 0;
        // Stiffener widths are zero when nStiffener is 0.
        getStiffenerWidth(fillerData, nDiagIndex, out dStiffener1Width, out dStiffener2Width);

        /// subtract first the flange thickness
        Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
                                 (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1],
                                 out bool bRotation, true /*for columns too*/);
        // When the main member is rotated relative to diagonal 1, the main flange thickness comes
        // off each stiffener width, never below zero: 80 - 12 = 68, 10 - 12 gives 0.
        if (bRotation)
        {
          // Index 0 is the main member profile.
          double dMainFlangeThickness = ((ProfileData)m_ProfilesData[0]).tf;
          dStiffener1Width = Math.Max(0, dStiffener1Width - dMainFlangeThickness);
          dStiffener2Width = Math.Max(0, dStiffener2Width - dMainFlangeThickness);
        }

        /// Now get the buckling Area
        NetSection.GyrationRadius = Utils.getGyrationRadiusAndBucklingArea(getBucklingHeight(fillerData, BoltPattern,
                                                               NetSection.DistBtwMembers, NetSection.WeldLength, NetSection.BracingHeightAtGusset),
                                                 fillerData.dPlateThickness, dStiffener1Width, dStiffener2Width, fillerData.dStiffThickness,
                                                 out double dBucklingArea);
        // Gyration radius and buckling area are set only for compression; for tension they keep
        // the check object's defaults.
        NetSection.BucklingArea = dBucklingArea;
      }

      /// Check tension
      if (nDiagIndex == 1)
        eRet = NetSection.Check(m_dfN1[nTorsorsIndex]) == CheckState.eVerificationIsMet ?
                                              AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      else
        eRet = NetSection.Check(m_dfN2[nTorsorsIndex]) == CheckState.eVerificationIsMet ?
                                              AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      // Restores the original row order reversed at the top of the method; both reversals must
      // stay paired because the same pattern object is used again in CheckJoint.
      Array.Reverse(BoltPattern.IntermedDistRows);
      return eRet;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkBracing(JointDesignReport Report,
                                        RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData, int nTorsorsIndex,
                                        int nDiagIndex)
    {
      // Strength of the diagonal member at the gusset under its signed axial force.
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;

      // check if the flanges or the webs of the bracing are at the edge of the beam
      Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nDiagIndex],
        (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
        out bool bRotation, true /*for columns too*/);

      // The check uses the diagonal's own profile and material with its bolt pattern.
      BracingStrengthCheck BracingTension = new BracingStrengthCheck(EC3Joints.DoubleGusset,
        new UnitsManager(m_joint.Units),
        Report, m_DesignSystem, BoltPattern, m_ProfilesData[nDiagIndex],
        m_ProfilesData[nDiagIndex].Material);
      // Integer division: three inputs give (3 - 1) / 2 = 1 identical object, five inputs give 2.
      BracingTension.NumberOfIdenticalConnObjs = (((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count - 1) / 2;
      // Rotated, the diagonal meets the gusset with its flange (tf and width W); otherwise with
      // its web (tw and height H).
      if (bRotation)
      {
        BracingTension.BracingThicknessAtGusset = m_ProfilesData[nDiagIndex].tf;
        BracingTension.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].W;
      }
      else
      {
        BracingTension.BracingThicknessAtGusset = m_ProfilesData[nDiagIndex].tw;
        BracingTension.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].H;
      }

      // The signed force is passed, so the check sees whether it is tension or compression.
      if (nDiagIndex == 1)
        eRet = BracingTension.Check(m_dfN1[nTorsorsIndex]) == CheckState.eVerificationIsMet ?
                                              AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      else
        eRet = BracingTension.Check(m_dfN2[nTorsorsIndex]) == CheckState.eVerificationIsMet ?
                                              AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;

      return eRet;
    }

    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnBracing(JointDesignReport Report,
                                          RectangularBoltPattern BoltPattern,
                                          JointFillerData fillerData,
                                          double dWeldLengthTop, double dWeldLengthBottom,
                                          double dEdgeDistTop, double dEdgeDistBottom,
                                            int nTorsorsIndex, int nDiagIndex)
    {
      // Weld between a diagonal and the gusset, checked with formula 10 for each weld line.
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      double weldThickness = 0;
      // bBothSides becomes false for W sections and the gap case; only then is the bottom weld
      // passed as a second line below.
      bool bBothSides = true;

      /// For sections like W, the weld has to be included on both sides 
      bBothSides = m_ProfilesData[nDiagIndex].SectionShape != "W" &&
                fillerData.nGussetPlCentered != 1 /* The gap case*/;
      // Each diagonal has its own weld thickness parameter.
      if (nDiagIndex == 1)
        weldThickness = fillerData.dDiagGussetWeldTh1;
      else
        weldThickness = fillerData.dDiagGussetWeldTh2;

      /// Just compute the combined length
      if (fillerData.nGussetPlCentered == 1)
      {
        // In the gap case the welds on both sides are added into one length: 100 becomes 200.
        dWeldLengthTop *= 2;
        dWeldLengthBottom *= 2;
      }

      // Each length loses two throats: 200 - 2 * 5 = 190.
      dWeldLengthTop -= 2 * weldThickness;
      dWeldLengthBottom -= 2 * weldThickness;

      /// Visual check if a combined weld was defined
      int nWeldType = 1;
      // Only the first created object whose role is "Weld" is inspected; if IsCombiWelding returns
      // anything other than -1, the weld counts as two fillets (type 2).
      int nCombWeldIndex = -1;
      for (int i = 0; i < ((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.CreatedObjects).Count; i++)
      {
        if (((AstSTEELAUTOMATIONLib.IRole)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject).Name.ToString() == "Weld")
        {
          nCombWeldIndex = ((AstSTEELAUTOMATIONLib.IWeld)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.CreatedObjects)[i]).IsCombiWelding();
          break;
        }
      }
      // nWeldType 2 also goes into both entries of the type array passed to formula 10.
      if (nCombWeldIndex != -1)
        nWeldType = 2;
      /// Perform required weld verifications 
      WeldInfo weldInfo = new WeldInfo(nWeldType /*one or two fillet weld*/,weldThickness,
                  Math.Min(dWeldLengthTop, dWeldLengthBottom), Math.Min(dWeldLengthTop, dWeldLengthBottom),
                  Math.Max(dWeldLengthTop, dWeldLengthBottom),
                  new Material[] { m_ProfilesData[nDiagIndex].Material, m_PlateMaterial });

      // The WeldInfo built just above takes the shorter length twice and the longer once, with the
      // diagonal and gusset plate materials.
      WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.DoubleGusset,
                                  new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);
      // Any non-zero centring option counts two identical welds.
      WeldCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered >= 1 ? 2 : 1;
      Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], nDiagIndex));

      /// Clasification of the weld section
      Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
      // Conditions (thickness and related limits) are checked before strength.
      eRet |= WeldCheck.CheckConditions();

      /// Strength of weld
      Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
      // Slot 0 is always the top weld; slot 1 stays zero unless bBothSides is false.
      double[] thickness = new double[2];
      double[] weldLength = new double[2];
      double[] edgeDist = new double[2];
      thickness[0] = weldThickness;
      weldLength[0] = dWeldLengthTop;
      edgeDist[0] = dEdgeDistTop;
      // A zero slot 1 leaves formula 10 with a single weld line.
      if (!bBothSides)
      {
        edgeDist[1] = dEdgeDistBottom;
        weldLength[1] = dWeldLengthBottom;
        thickness[1] = weldThickness;
      }
      // Formula 10 takes the absolute axial force and the diagonal height stored by
      // ComputeWeldData4Bracing for this diagonal.
      if (nDiagIndex == 1)
      {
        eRet |= WeldCheck.CheckWeldFormula10(Math.Abs(m_dfN1[nTorsorsIndex]), thickness, weldLength,
                                           edgeDist, new int[] { nWeldType, nWeldType }, 
                                           m_dDiag1HeightAtGusset);
      }
      else
      {
        eRet |= WeldCheck.CheckWeldFormula10(Math.Abs(m_dfN2[nTorsorsIndex]), thickness, weldLength,
                                           edgeDist, new int[] { nWeldType, nWeldType },
                                           m_dDiag2HeightAtGusset);
      }
      
      // Save the information
      if(nTorsorsIndex == 0)
        m_WeldsThickness.Add(new WeldInfo()
        {
          Name = GenericString.Format(AstorJointsCalculation.Instance.getWeldName(8), nDiagIndex),
          Thickness = weldThickness
        });

      return eRet;
    }


    /// <summary>
    /// Perform EN Checking 
    /// </summary>
    private AstSTEELAUTOMATIONLib.eJointStatus checkBolts(JointDesignReport Report,
                                        RectangularBoltPattern BoltPattern,
                                        JointFillerData fillerData,
                                        int nTorsorsIndex, int nDiagIndex)
    {
      // Bolts between gusset and diagonal, checked for the diagonal's axial force alone.
      AstSTEELAUTOMATIONLib.eJointStatus eRet = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
      double[] plateParams = new double[2];
      double[] fus = new double[2];

      /// Fill in the required information
      plateParams[0] = fillerData.dPlateThickness;

      /// Compute col_sH
      int nIndex = 1;
      // Diagonal 2 is read from the last input object; with three inputs that is index 2, the same
      // as nDiagIndex.
      if (nDiagIndex == 2)
        nIndex = ((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count - 1;
      Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nIndex],
                               (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
                               out bool bRotation, true /*for columns too*/);
      // The diagonal's bearing thickness depends on rotation and shape: not rotated uses tw (W for
      // shape "F"), rotated uses tf (H for shape "F").
      if (!bRotation)
      {
        if (m_ProfilesData[nIndex].SectionShape == "F")
          plateParams[1] = m_ProfilesData[nIndex].W;
        else
          plateParams[1] = ((ProfileData)m_ProfilesData[nIndex]).tw;
      }
      else
      {
        if (m_ProfilesData[nIndex].SectionShape == "F")
          plateParams[1] = m_ProfilesData[nIndex].H;
        else
          plateParams[1] = ((ProfileData)m_ProfilesData[nIndex]).tf;
      }

      // fus uses nDiagIndex while the thickness above uses nIndex; they coincide for three inputs.
      fus[0] = m_PlateMaterial.Fu;
      fus[1] = m_ProfilesData[nDiagIndex].Material.Fu;

      // Built with the diagonal pattern and the plate and diagonal values above.
      BoltStrengthCheck BrgBolted = new BoltStrengthCheck(EC3Joints.DoubleGusset,
                                               new UnitsManager(m_joint.Units),
                                               Report, m_DesignSystem, BoltPattern,
                                               plateParams, fus);
      // Shear planes are the larger of the diagonal pairs count and the plate count: three inputs
      // with nGussetPlCentered == 2 give max(1, 2) = 2.
      BrgBolted.NumberOfShearPlanes = Math.Max((((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count - 1) / 2, 
        fillerData.nGussetPlCentered == 2 ? 2 : 1);
      BrgBolted.ThreadCondition = this.m_BoltThreadCondition;
      BrgBolted.BoltStandard = fillerData.sGDBoltsStandard;
      BrgBolted.BoltMaterial = fillerData.sGDBoltsMaterial;
      BrgBolted.NumberOfIdenticalConnObjs = 1;
      BrgBolted.SlottedHoles = 0;
      BrgBolted.BoltCheckingOnMain = true;
      // Shape "F" has no separate flange, so its width stands in for the web thickness.
      if (m_ProfilesData[nIndex].SectionShape == "F")
      {
        BrgBolted.SecBeamFlange = 0.0;
        BrgBolted.BeamWebThickness = m_ProfilesData[nIndex].W;
      }
      else
      {
        BrgBolted.SecBeamFlange = m_ProfilesData[nIndex].tf;
        BrgBolted.BeamWebThickness = m_ProfilesData[nIndex].tw;
      }

      // Total plate thickness on the gusset side: two 10 plates give 20, a single one gives 10.
      BrgBolted.TiSum_OnPlate = (fillerData.nGussetPlCentered == 2 ? 2 : 1) * fillerData.dPlateThickness;
      // For shapes "H" and "O" the diagonal contributes two walls, doubling its thickness sum.
      if (m_ProfilesData[nIndex].SectionShape == "H" || m_ProfilesData[nIndex].SectionShape == "O")
        BrgBolted.TiSum_OnBeam = 2 * plateParams[1];
      else
        BrgBolted.TiSum_OnBeam = plateParams[1];
      // Position 0 marks the diagonal-to-gusset bolts; the main member checks use 1 and 2.
      BrgBolted.BoltPositionForGussetJoints = 0;
      BrgBolted.BeamIndex = nDiagIndex;
      BrgBolted.StandardEN = m_StandardEN;
      BrgBolted.Steel = m_Steel;

      // Only the absolute axial force is passed; moment and shear are zero.
      if (nDiagIndex == 1)
        eRet = BrgBolted.Check(0, Math.Abs(m_dfN1[nTorsorsIndex]), 0.0) == CheckState.eVerificationIsMet ?
                                              AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      else
        eRet = BrgBolted.Check(0, Math.Abs(m_dfN2[nTorsorsIndex]), 0.0) == CheckState.eVerificationIsMet ?
                                              AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
      return eRet;
    }

    /// <summary>
    /// Computes the bolt pattern
    /// </summary>
    private void getBoltPattern(JointFillerData fillerData,
                                out RectangularBoltPattern BoltPattern, int nDiagIndex)
    {
      /// Check that the bolt pattern is created
      AstSTEELAUTOMATIONLib.IBeam Beam0 = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      // Input 0 is the main member and input nDiagIndex the diagonal whose pattern is built.
      AstSTEELAUTOMATIONLib.IBeam Beam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nDiagIndex];

      // The parameters of diagonal 1 or 2 are copied into these locals so one code path serves
      // both.
      int nRows = 0, nCols = 0;
      double dDistBltToGaugeLine = 0, dEdgeDist = 0,
        dIntermedDistLines = 0, dIntermedDistCols = 0, dDistBltIntermediate = 0;
      if (nDiagIndex == 1)
      {
        nRows = fillerData.nGDNoLinesDiag1;
        nCols = fillerData.nGDNoColumnsDiag1;
        dDistBltToGaugeLine = fillerData.dDistBoltDiag1;
        dEdgeDist = fillerData.dEdgeDist1;
        dIntermedDistLines = fillerData.dIntermedDistLines1;
        dIntermedDistCols = fillerData.dIntermedDistCols1;
        dDistBltIntermediate = fillerData.dDistBoltGusset1;
      }
      else
      {
        nRows = fillerData.nGDNoLinesDiag2;
        nCols = fillerData.nGDNoColumnsDiag2;
        dDistBltToGaugeLine = fillerData.dDistBoltDiag2;
        dEdgeDist = fillerData.dEdgeDist2;
        dIntermedDistLines = fillerData.dIntermedDistLines2;
        dIntermedDistCols = fillerData.dIntermedDistCols2;
        dDistBltIntermediate = fillerData.dDistBoltGusset2;
      }
      // With zero rows or columns the pattern is empty and the method returns before any distances
      // or holes are set.
      if (nRows != 0 && nCols != 0)
        BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                               nRows, nCols, fillerData.dGDDiameter, 2);
      else
      {
        BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                              0, 0, fillerData.dGDDiameter, 2);
        return;
      }

      /// Distance to the neutral line
      BoltPattern.IntermedDistRows[0] = dDistBltToGaugeLine;
      // The rows get nRows + 1 entries: the first distance, nRows - 1 spacings, then the last
      // distance; two rows with 40, 70, 40 give [40, 70, 40].
      for (int i = 1; i < nRows; i++)
        BoltPattern.IntermedDistRows[i] = dIntermedDistLines;
      // The last row entry is the DistBoltGusset value for this diagonal.
      BoltPattern.IntermedDistRows[nRows] = dDistBltIntermediate;

      /// find what is the beam's height
      Utils.isMainBeamRotated(Beam, Beam0, out bool bRotation, true);

      // The diagonal depth seen by the pattern is W when rotated relative to the main member, H
      // otherwise.
      double dBeamHeight = 0;
      if (bRotation)
        dBeamHeight = ((ProfileData)m_ProfilesData[nDiagIndex]).W;
      else
        dBeamHeight = ((ProfileData)m_ProfilesData[nDiagIndex]).H;

      // Columns are the edge distance, the spacings, then whatever remains of the depth: H = 200,
      // edge 50, two columns 60 apart give [50, 60, 90].
      BoltPattern.IntermedDistCols[0] = dEdgeDist;
      for (int i = 1; i < nCols; i++)
        BoltPattern.IntermedDistCols[i] = dIntermedDistCols;
      // If edge plus spacings exceed the depth, this last entry becomes negative.
      BoltPattern.IntermedDistCols[nCols] = dBeamHeight - dEdgeDist -
                                            (nCols - 1) * dIntermedDistCols;

      /// Increase the hole diameter with the hole tolerance
      double HoleTol = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
      // Both hole slots get round holes of diameter plus tolerance, e.g. 20 + 2 = 22, with no
      // offsets.
      for (int i = 0; i < 2; i++)
      {
        BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + HoleTol;
        BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + HoleTol;
        BoltPattern.Hole.HorizOffset[i] = 0.0;
        BoltPattern.Hole.VertOffset[i] = 0.0;
      }
    }

    /// <summary>
    /// Generic method to compute buckling height
    /// </summary>
    private double getBucklingHeight(JointFillerData fillerData,
                                     RectangularBoltPattern BoltPattern,
                                     double dDistBtwBeams,
                                     double dWeldLength, double BracingHeightAtGusset)
    {
      /// buckling height is considered as the length
      /// to the most unfavorable edge of the plate
      if (fillerData.nStiffener == 0)
      {
        // Without stiffener, the height is the column distance plus a 30 degree spread over half
        // the member gap plus the row length: 60 + 2 * tan(30 deg) * (40 / 2 + 110) = 210.1. With
        // a stiffener, 30 * sqrt(235 / (1000 * Fy)) * t + stiffener thickness is returned; Fy =
        // 0.235, t = 10 and 8 give 308.
        double distCols1 = 0,
          distRows = 0;
        // The second column entry is used only when the pattern has more than two column entries;
        // otherwise it stays 0.
        if (BoltPattern.IntermedDistCols.Length > 2)
          distCols1 = BoltPattern.IntermedDistCols[1];

        // For a bolted pattern the row length is every row entry except the last (the distance
        // past the final row).
        if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
        {
          for (int i = 0; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            distRows += BoltPattern.IntermedDistRows[i];
        }
        else
        {
          // For a weld-only diagonal the weld length and the bracing height replace the row length
          // and column distance.
          distRows = dWeldLength;
          distCols1 = BracingHeightAtGusset;
        }

        /// Gusset Plate Design Guide has 30 deg angle
        return distCols1 + 2 * Math.Tan(Math.PI / 6) * (dDistBtwBeams / 2 + distRows);
      }
      else
        return 30 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) * fillerData.dPlateThickness + fillerData.dStiffThickness;
    }

    /// <summary>
    /// Computes the forces applied at the weld of the gusset to the column
    /// </summary>
    private void computeForcesForWeldedConnection(JointFillerData fillerData,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
                                                AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2)
    {
      // Builds the welded gusset's centre and lever arms from the model geometry, then turns the
      // diagonal forces into main member forces for every paired load case.
      AstSTEELAUTOMATIONLib.IPlane weldLinePl = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      AstSTEELAUTOMATIONLib.IPlane lookPl = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // Input 0 is the main member, input 1 diagonal 1 and the last input diagonal 2.
      AstSTEELAUTOMATIONLib.IBeam mainBeam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      AstSTEELAUTOMATIONLib.IBeam beam2 = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1];
      AstSTEELAUTOMATIONLib.IBeam beamn = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count - 1];
      AstSTEELAUTOMATIONLib.ICS3d startCS = null;
      AstSTEELAUTOMATIONLib.eBeamEnd nBeamEnd = default;
      // The weld line is the Z axis of diagonal 1's cut outer coordinate system against the main
      // member, through its origin.
      beam2.getCutOuterCS(true, mainBeam, -1, ref startCS, ref nBeamEnd, true);
      AstSTEELAUTOMATIONLib.IVector3d weldLine = startCS.ZAxis;
      AstSTEELAUTOMATIONLib.IPoint3d ptWeldPt = startCS.Origin;

      /// Project the end beam center on the weld line
      AstSTEELAUTOMATIONLib.IPoint3d ptG1 = beam2.PhysicalCSMid.Origin;
      // Each diagonal's mid origin is projected along its own axis onto the plane normal to the
      // weld line, then flattened onto the planes through the weld point normal to the main
      // member's Z and Y axes.
      AstSTEELAUTOMATIONLib.IPoint3d ptG2 = beamn.PhysicalCSMid.Origin;
      // Both planes pass through the weld point; lookPl is redefined with another normal between
      // projections.
      weldLinePl.CreateFromPointAndNormal(ptWeldPt, weldLine);
      lookPl.CreateFromPointAndNormal(ptWeldPt, mainBeam.PhysicalCSMid.ZAxis);
      ptG2.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptG2.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptWeldPt, mainBeam.PhysicalCSMid.YAxis);
      ptG2.orthoProject(lookPl);

      /// The weld center is at the middle of the gusset length
      double dHalfLength = m_dGussetLengthAtColumn / 2;
      // The weld centre lies half the gusset length from exterior point 1 towards exterior point
      // 2: with a length of 550 it is 275 along that line.
      AstSTEELAUTOMATIONLib.IPoint3d ptBCenter = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      // The direction is normalised before scaling, so only dHalfLength sets the distance.
      AstSTEELAUTOMATIONLib.IVector3d ptB = ptExteriorGusset2.Subtract(ptExteriorGusset1);
      ptBCenter.setFrom(ptExteriorGusset1);
      ptB.Normalize();
      ptB.Multiply(dHalfLength);
      ptBCenter.Add(ptB);

      // The centre and both diagonal points are brought onto the same planes so the distances
      // below are measured in one projected view.
      weldLinePl.CreateFromPointAndNormal(ptWeldPt, weldLine);
      lookPl.CreateFromPointAndNormal(ptWeldPt, mainBeam.PhysicalCSMid.ZAxis);
      ptG1.Project(weldLinePl, beam2.PhysicalCSMid.XAxis);
      ptG2.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptBCenter.orthoProject(lookPl);
      ptG1.orthoProject(lookPl);
      ptG2.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptWeldPt, mainBeam.PhysicalCSMid.YAxis);
      ptBCenter.orthoProject(lookPl);
      ptG1.orthoProject(lookPl);
      ptG2.orthoProject(lookPl);

      // Lever arms: distances from the weld centre to the projected diagonal points.
      double dDistMain1 = ptBCenter.DistanceTo(ptG1);
      double dDistMain2 = ptBCenter.DistanceTo(ptG2);

      // A1 and A2 are the diagonal mid origins flattened onto the last plane; the vectors from
      // them to the projected points give each diagonal's direction.
      AstSTEELAUTOMATIONLib.IPoint3d A1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d A2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      A1.setFrom(beam2.PhysicalCSMid.Origin);
      A2.setFrom(beamn.PhysicalCSMid.Origin);
      A1.orthoProject(lookPl);
      A2.orthoProject(lookPl);

      // Angles between the main member's X axis and each diagonal direction, used for the force
      // split.
      double dAngle1 = mainBeam.PhysicalCSMid.XAxis.GetAngle(ptG1.Subtract(A1));
      double dAngle2 = mainBeam.PhysicalCSMid.XAxis.GetAngle(ptG2.Subtract(A2));
      // A diagonal past 90 degrees flips the sign of its moment contribution.
      int dInvert = dAngle1 > Math.PI / 2 ? -1 : 1;
      int dInvertN = dAngle2 > Math.PI/2 ? -1 : 1;

      // Only the paired cases are filled; the arrays were sized to this count in setDefaultValues.
      for (int k = 0; k < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); k++)
      {
        // Nc = N1 sin a1 + N2 sin a2 and Vc = N1 cos a1 + N2 cos a2; N1 = 100 at 60 deg and N2 =
        // -100 at 120 deg give Nc = 0 and Vc = 100. Mc then adds 100 * 0.866 * d1 / 1000 and (-1)
        // * (-100) * 0.866 * d2 / 1000, i.e. 34.64 for d1 = d2 = 200.
        m_dfNc[k] = m_dfN1[k] * Math.Sin(dAngle1) + m_dfN2[k] * Math.Sin(dAngle2);
        m_dfVc[k] = m_dfN1[k] * Math.Cos(dAngle1) + m_dfN2[k] * Math.Cos(dAngle2);
        m_dfMc[k] = dInvert * m_dfN1[k] * Math.Sin(dAngle1) * dDistMain1 / 1000
                  + dInvertN * m_dfN2[k] * Math.Sin(dAngle2) * dDistMain2 / 1000;
      }
    }

    /// <summary>
    /// Compute the bolt pattern for the end plate connection when there are 
    /// no bolts on the main members. Returns also the offset (particular case)
    /// to be applied to the end plate shape.
    /// </summary>
    private void getBoltPatternOnColumn_EndPlateConnection(JointFillerData fillerData,
                                                 AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
                                                 AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2,
                                                 out RectangularBoltPattern BoltPattern,
                                                 out double dLeftOffset, out double dRightOffset)
    {
      // End plate bolt pattern on the main member: two bolt columns, nNumberOfBolts rows, plus
      // left and right plate offsets; it also recomputes the main member forces around the bolt
      // group.
      dLeftOffset = 0; dRightOffset = 0;
      // Always two bolt columns, hence the two gauge-line columns below.
      BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                              fillerData.nNumberOfBolts, 2,
                                              fillerData.dBoltsDiameter, 2);

      // With no bolts the pattern is empty, the offsets stay zero and the main member forces are
      // left unchanged.
      if (fillerData.nNumberOfBolts == 0)
        return; // were no bolts

      /// compute the distance between gusset and beams
      /// and the column height
      double gussetHeight = 0;
      // Plate height by layout: 3 sums the bolt spacing and end distances, e.g. 40 + 40 + 2 * 70 =
      // 220 for three bolts.
      if (fillerData.nHeightLayoutPg9 == 0)
        gussetHeight = m_dGussetLengthAtColumn;
      else if (fillerData.nHeightLayoutPg9 == 1)
        gussetHeight = fillerData.dHeightPg9;
      else if (fillerData.nHeightLayoutPg9 == 2)
        gussetHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
      else /// End Plate
        gussetHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 +
                      (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;

      /// Compute the bolt row place (start from the gusset)
      double distRows = 0;
      // Layouts 0 to 2 centre the rows on the height and then shift them by Offset2: height 400,
      // three bolts 70 apart give p = 130, and with Offset2 = 10 the rows become [120, 70, 70,
      // 140].
      if (fillerData.nHeightLayoutPg9 != 3) // always distanced from the gusset
      {
        // p is the end distance that centres the bolt rows in the plate height.
        double p = 0.0;
        /// Compute the first distance
        p = (gussetHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2.0;
        distRows += p - fillerData.dOffset2;
        BoltPattern.IntermedDistRows[0] = p - fillerData.dOffset2;

      }
      else // only end plate
      {
        distRows += fillerData.dEdgeDistance3;
        BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
      }
      // distRows sums every entry written so far, so the last entry below can close the height.
      for (int i = 1; i < fillerData.nNumberOfBolts; i++)
      {
        distRows += fillerData.dIntermediateDistance;
        BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistance;
      }
      // The last entry is whatever remains of the height: 400 - 260 = 140 in the example.
      BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = gussetHeight - distRows;

      /// Check if the beams are parallel
      bool bRotation = false;
      // Main member width at the end plate: W when not rotated relative to diagonal 1, H when
      // rotated.
      double col_sH = 0;

      Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
        (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1],
        out bRotation, true /*for columns too*/);
      if (!bRotation)
        col_sH = m_ProfilesData[0].W;
      else
        col_sH = m_ProfilesData[0].H;

      /// Get the gauge lines dist
      double dColDist = 0;
      if (fillerData.nBoltsOnGaugeLine == 1 &&
          !((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0]).IsKindOf(AstSTEELAUTOMATIONLib.eClassType.kSteelIProfType))
        JointDesignUtils.Utils.GetGaugeLinesDist((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0], out dColDist, false);
      else
        dColDist = fillerData.dGauge;

      /// Compute the bolt columns place
      if (fillerData.nWidthLayoutPg9 == 0) // Full column width
      {
        // distance to the edge will be the half of the empty space 
        dLeftOffset = 0; dRightOffset = 0;
        // Full width: both bolt columns are centred and shifted by Offset1; width 200, gauge 100,
        // Offset1 10 give [60, 100, 40].
        double p = 0;
        p = col_sH;
        BoltPattern.IntermedDistCols[0] = (p - dColDist) / 2 + fillerData.dOffset1;
        BoltPattern.IntermedDistCols[1] = dColDist;
        BoltPattern.IntermedDistCols[2] = (p - dColDist) / 2 - fillerData.dOffset1;
      }
      else if (fillerData.nWidthLayoutPg9 == 1) // Free width
      {
        // Free width: the plate overhangs equally on both sides, e.g. width 260 on a 200 member
        // gives 30 each side.
        double p = fillerData.dWidthPg9;
        dLeftOffset = (p - col_sH) / 2.0; dRightOffset = dLeftOffset;

        BoltPattern.IntermedDistCols[0] = (p - dColDist) / 2 + fillerData.dOffset1;
        BoltPattern.IntermedDistCols[1] = dColDist;
        BoltPattern.IntermedDistCols[2] = (p - dColDist) / 2 - fillerData.dOffset1;
      }
      else if (fillerData.nWidthLayoutPg9 == 2) // Offsets
      {
        // Offsets layout: the plate is narrowed by the two offsets, which are returned negated.
        double p = col_sH - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
        dLeftOffset = -fillerData.dWidthOffset1Pg9;
        dRightOffset = -fillerData.dWidthOffset2Pg9;

        // BoltLayout 1 centres the bolts on the narrowed plate (200 with offsets 10 and 20, gauge
        // 100 gives [35, 100, 35]); any other value keeps them centred on the member ([40, 100,
        // 30]).
        if (fillerData.nBoltLayout == 1)
        {
          BoltPattern.IntermedDistCols[0] = (p - dColDist) / 2 + fillerData.dOffset1;
          BoltPattern.IntermedDistCols[1] = dColDist;
          BoltPattern.IntermedDistCols[2] = (p - dColDist) / 2 - fillerData.dOffset1;
        }
        else
        {
          // Offset1 is subtracted on the left and added on the right here, opposite to the other
          // layouts.
          BoltPattern.IntermedDistCols[0] = (col_sH - dColDist) / 2 - fillerData.dWidthOffset1Pg9 - fillerData.dOffset1;
          BoltPattern.IntermedDistCols[1] = dColDist;
          BoltPattern.IntermedDistCols[2] = (col_sH - dColDist) / 2 - fillerData.dWidthOffset2Pg9 + fillerData.dOffset1;
        }
      }
      else //Full bolts
      {
        // Full bolts: the given edge distances set the plate edges; the offsets are the difference
        // from the centred position, e.g. 50 - (200 - 100) / 2 = 0.
        dLeftOffset = fillerData.dEdgeDistance1 - (col_sH - dColDist) / 2;
        dRightOffset = fillerData.dEdgeDistance2 - (col_sH - dColDist) / 2;

        BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
        BoltPattern.IntermedDistCols[1] = dColDist;
        BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;
      }

      /// Compute the holes for each bolt
      /// - the shape of the hole
      double HoleTol = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
      // Hole slot 0 is slotted for SlottedParts 2 or 3, slot 1 for 1 or 3; slotted holes take the
      // slot length and offset on one axis and a round diameter on the other.
      for (int i = 0; i < 2; i++)
      {
        // Slotted slots use the slot length along the chosen axis; the other holes are round with
        // diameter plus tolerance.
        if ((i == 0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
           (i == 1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)))
        {
          // SlotDirection 0 puts the slot length and offset on the horizontal axis.
          if(fillerData.nSlotDirection == 0) // Horizontal oblong holes
          {
            BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
            BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + HoleTol;
            BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
            BoltPattern.Hole.VertOffset[i] = 0;
          }
          else // Vertical
          {
            BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + HoleTol;
            BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
            BoltPattern.Hole.HorizOffset[i] = 0;
            BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
          }
        }
        else // no tolerance possible
        {
          BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + HoleTol;
          BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + HoleTol;
          BoltPattern.Hole.HorizOffset[i] = 0;
          BoltPattern.Hole.VertOffset[i] = 0;
        }
      }

      /// Define the weld line plane and the beam flange plane
      AstSTEELAUTOMATIONLib.IPlane weldLinePl = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // Same projection scheme as computeForcesForWeldedConnection, but the centre is the bolt
      // group centre rather than the middle of the gusset.
      AstSTEELAUTOMATIONLib.IPlane lookPl = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // Here beam2 is input 0 (the main member) and beam3 input 1 (diagonal 1).
      AstSTEELAUTOMATIONLib.IBeam beam2 = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      AstSTEELAUTOMATIONLib.IBeam beam3 = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1];
      AstSTEELAUTOMATIONLib.IBeam beamn = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count - 1];

      /// For weld connection, weld line is in the middle - it is the same for
      /// both
      AstSTEELAUTOMATIONLib.ICS3d startCS = null;
      AstSTEELAUTOMATIONLib.eBeamEnd nBeamEnd = default;
      // The weld line again comes from diagonal 1's cut outer coordinate system against the main
      // member.
      beam3.getCutOuterCS(true, beam2, -1, ref startCS, ref nBeamEnd, true);
      AstSTEELAUTOMATIONLib.IVector3d weldLine = startCS.ZAxis;
      AstSTEELAUTOMATIONLib.IPoint3d ptWeldPt = startCS.Origin;
      /// Determine the projection length
      AstSTEELAUTOMATIONLib.IPoint3d ptG1 = beam3.PhysicalCSMid.Origin;
      AstSTEELAUTOMATIONLib.IPoint3d ptG2 = beamn.PhysicalCSMid.Origin;
      // The second diagonal's point is projected along its axis and flattened before the centre is
      // known.
      weldLinePl.CreateFromPointAndNormal(ptWeldPt, weldLine);
      lookPl.CreateFromPointAndNormal(ptWeldPt, beam2.PhysicalCSMid.ZAxis);
      ptG2.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptG2.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptWeldPt, beam2.PhysicalCSMid.YAxis);
      ptG2.orthoProject(lookPl);

      /// Correct the gusset center
      double gussetCenter = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
      // The bolt group centre lies rows[0] + mean row offset from exterior point 1 along the
      // gusset, e.g. 120 + 70 = 190 for rows [120, 70, 70, 140].
      AstSTEELAUTOMATIONLib.IPoint3d ptBCenter = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IVector3d ptB = ptExteriorGusset2.Subtract(ptExteriorGusset1);
      ptBCenter.setFrom(ptExteriorGusset1);
      ptB.Normalize();
      // getWeightCenterCoordinateOnOneDir measures from the first row, so the first row distance
      // is added to reach the centre.
      ptB.Multiply(gussetCenter + BoltPattern.IntermedDistRows[0]);
      ptBCenter.Add(ptB);

      // Centre and diagonal points are brought onto the same two planes before their distances are
      // measured.
      weldLinePl.CreateFromPointAndNormal(ptWeldPt, weldLine);
      lookPl.CreateFromPointAndNormal(ptWeldPt, beam2.PhysicalCSMid.ZAxis);
      ptG1.Project(weldLinePl, beam3.PhysicalCSMid.XAxis);
      ptG2.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptBCenter.orthoProject(lookPl);
      ptG1.orthoProject(lookPl);
      ptG2.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptWeldPt, beam2.PhysicalCSMid.YAxis);
      ptBCenter.orthoProject(lookPl);
      ptG1.orthoProject(lookPl);
      ptG2.orthoProject(lookPl);
      // Lever arms from the bolt group centre to each projected diagonal point.
      double dDistMain1 = ptBCenter.DistanceTo(ptG1);
      double dDistMain2 = ptBCenter.DistanceTo(ptG2);

      AstSTEELAUTOMATIONLib.IPoint3d A1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d A2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      A1.setFrom(beam3.PhysicalCSMid.Origin);
      A2.setFrom(beamn.PhysicalCSMid.Origin);
      A1.orthoProject(lookPl);
      A2.orthoProject(lookPl);
      // Angles against the main member's X axis, as in the welded case.
      double dAngle1 = beam2.PhysicalCSMid.XAxis.GetAngle(ptG1.Subtract(A1));
      double dAngle2 = beam2.PhysicalCSMid.XAxis.GetAngle(ptG2.Subtract(A2));
      int dInvert = dAngle1 > Math.PI / 2 ? -1 : 1;
      int dInvertN = dAngle2 > Math.PI / 2 ? -1 : 1;

      // Same force split as the welded routine, with lever arms measured from the bolt group
      // centre.
      for (int k = 0; k < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); k++)
      {
        m_dfNc[k] = m_dfN1[k] * Math.Sin(dAngle1) + m_dfN2[k] * Math.Sin(dAngle2);
        m_dfVc[k] = m_dfN1[k] * Math.Cos(dAngle1) + m_dfN2[k] * Math.Cos(dAngle2);
        m_dfMc[k] = dInvert * m_dfN1[k] * Math.Sin(dAngle1) * dDistMain1 / 1000
                  + dInvertN * m_dfN2[k] * Math.Sin(dAngle2) * dDistMain2 / 1000;
      }
    }

    /// <summary>
    /// Compute the bolt pattern for the bolted connection in case of
    /// joining bracings with main beams. Returns also the offset (particular 
    /// case) to be applied to the end plate shape.
    /// </summary>
    private void getBoltPatternOnColumn_BoltedConnection(JointFillerData fillerData,
                                                  AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
                                                  AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2,
                                                  out RectangularBoltPattern BoltPattern,
                                                  out double dLeftOffset, out double dRightOffset)
    {
      // Bolted gusset to main member: builds the bolt pattern from group and across parameters,
      // returns the across offset, and recomputes the main member forces around the bolt group.
      dLeftOffset = 0; dRightOffset = 0;
      // With connection type below 2 an empty placeholder pattern is returned and the forces are
      // not touched.
      BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);

      /// No bolts were defined
      if (fillerData.nBGConnectionType < 2)
        return;

      // Rows are both groups together; columns are doubled when bolts are created on both sides,
      // e.g. 2 + 2 rows and one bolt across on both sides give a 4 x 2 pattern.
      BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                                               fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along,
                                               fillerData.nCreateBoltsInside == 1 ? 2 * fillerData.nNoBoltsAcross : fillerData.nNoBoltsAcross, 
                                               fillerData.dBGDiameter, 
                                               2);
                                              
      /// Get the bolt pattern
      double dWidthDim = 0;
      // beam2 is the main member, beam3 diagonal 1 and beamn diagonal 2, as in the end plate
      // routine.
      AstSTEELAUTOMATIONLib.IBeam beam2 = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      AstSTEELAUTOMATIONLib.IBeam beam3 = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1];
      AstSTEELAUTOMATIONLib.IBeam beamn = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects).Count - 1];

      // The weld line direction comes from diagonal 1's cut outer coordinate system.
      AstSTEELAUTOMATIONLib.ICS3d startCS = null;
      AstSTEELAUTOMATIONLib.eBeamEnd nBeamEnd = default;
      beam3.getCutOuterCS(true, beam2, -1, ref startCS, ref nBeamEnd, true);
      AstSTEELAUTOMATIONLib.IVector3d weldLine = startCS.ZAxis;
      AstSTEELAUTOMATIONLib.IPoint3d ptG1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d ptG2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      // setFrom gives ptG1 and ptG2 their own objects, so projecting them moves only these points.
      ptG1.setFrom(beam3.PhysicalCSMid.Origin);
      ptG2.setFrom(beamn.PhysicalCSMid.Origin);

      /// project points on weld line to get the weld line center
      AstSTEELAUTOMATIONLib.IPlane weldLinePl = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      AstSTEELAUTOMATIONLib.IPlane lookPl = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // The diagonal mid points are projected along their axes onto the plane through exterior
      // point 1, then flattened onto the main member's Z and Y planes.
      weldLinePl.CreateFromPointAndNormal(ptExteriorGusset1, weldLine);
      lookPl.CreateFromPointAndNormal(ptExteriorGusset1, beam2.PhysicalCSMid.ZAxis);
      ptG1.Project(weldLinePl, beam3.PhysicalCSMid.XAxis);
      ptG2.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptG1.orthoProject(lookPl);
      ptG2.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptExteriorGusset1, beam2.PhysicalCSMid.YAxis);
      ptG1.orthoProject(lookPl);
      ptG2.orthoProject(lookPl);

      // ptB, the middle of the two projected diagonal points, is the reference for centring the
      // bolt groups.
      JointDesignUtils.Utils.getMiddlePoint(ptG1, ptG2, out AstSTEELAUTOMATIONLib.IPoint3d ptB);
      // Distance from exterior gusset point 1 to that middle point, measured along the gusset.
      double dDistGussetFirstRow = ptB.DistanceTo(ptExteriorGusset1);

      // bolts position along the beam
      if (fillerData.nBoltsPositionAlong == 1) // gusset
      {
        // Gusset-referenced layout: the first row is DistGussetBoltAlong from the gusset end,
        // followed by group 1 spacings, the group gap and group 2 spacings. With 40, two bolts per
        // group, spacings 70 and gap 100 the rows are [40, 70, 100, 70, L - 280].
        double distRowsU = fillerData.dDistGussetBoltAlong;
        int nrRowsU = 0;

        /// Group 1
        BoltPattern.IntermedDistRows[0] = fillerData.dDistGussetBoltAlong;
        // nrRowsU tracks the index of the last written spacing, so group 2 continues right after
        // group 1.
        for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
        {
          BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
          distRowsU += fillerData.dDist4Gr1;
          nrRowsU += 1;
        }

        // If there are bolts in first group
        if (fillerData.nBoltsInGroup1Along > 0)
        {
          // The group gap follows the last bolt of group 1.
          BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
          distRowsU += fillerData.dDistBtwGroups;
          nrRowsU += 1;
        }
        else
        {
          // Without group 1, the first row moves to DistBtwGroups - Dist4Gr1 + DistGussetBoltAlong
          // and group 2 starts there.
          BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups - fillerData.dDist4Gr1 + fillerData.dDistGussetBoltAlong;
          distRowsU = BoltPattern.IntermedDistRows[0];
        }

        // Group 2
        for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
        {
          // Each group 2 spacing goes at the next index; the final entry then closes the gusset
          // length, e.g. 500 - 280 = 220.
          nrRowsU += 1;
          BoltPattern.IntermedDistRows[nrRowsU] = fillerData.dDist4Gr2;
          distRowsU += fillerData.dDist4Gr2;
        }

        /// Gusset height
        BoltPattern.IntermedDistRows[nrRowsU + 1] = m_dGussetLengthAtColumn - distRowsU;
      }
      else // gusset gravity center
      {
        // Centred layout: rows are placed symmetrically about the middle point between the
        // diagonals.
        int nrRowsU = 0;
        double distRowsU = 0;
        // Distance from the middle to the first bolt of group 1: half the gap plus group 1's
        // spacings, e.g. 50 + 70 = 120.
        double centerToFirstGroup1 = fillerData.dDistBtwGroups / 2 + (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
        if (fillerData.nBoltsInGroup1Along > 0)
        {
          // With the middle point 250 from the gusset end the first row sits at 130, giving bolts
          // at 130, 200, 300 and 370, centred on 250.
          BoltPattern.IntermedDistRows[0] = dDistGussetFirstRow - centerToFirstGroup1;
          distRowsU = BoltPattern.IntermedDistRows[0];
          for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
          {
            BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
            distRowsU += fillerData.dDist4Gr1;
            nrRowsU += 1;
          }
          /// So there are two groups
          if (fillerData.nBoltsInGroup2Along > 0)
          {
            // The gap and group 2 are added only when group 2 has bolts.
            BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
            distRowsU += fillerData.dDistBtwGroups;
            nrRowsU += 1;
            /// Group 2
            for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
            {
              nrRowsU += 1;
              BoltPattern.IntermedDistRows[nrRowsU] = fillerData.dDist4Gr2;
              distRowsU += fillerData.dDist4Gr2;
            }
          }
          // The last entry closes the gusset length, e.g. L - 370.
          BoltPattern.IntermedDistRows[nrRowsU + 1] = m_dGussetLengthAtColumn - distRowsU;
        }
        else
        {
          // Without group 1, group 2 starts half the gap past the middle point.
          BoltPattern.IntermedDistRows[0] = (fillerData.dDistBtwGroups / 2) + dDistGussetFirstRow;
          distRowsU = BoltPattern.IntermedDistRows[0];
          for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
          {
            nrRowsU += 1;
            BoltPattern.IntermedDistRows[nrRowsU] = fillerData.dDist4Gr2;
            distRowsU += fillerData.dDist4Gr2;
          }
          // Same closing entry for the group 2 only layout.
          BoltPattern.IntermedDistRows[nrRowsU + 1] = m_dGussetLengthAtColumn - distRowsU;
        }
      }


      /// Increase the hole diameter with the hole tolerance
      double HoleTol = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
      // Every hole slot gets a round hole of the BG diameter plus tolerance.
      for (int i = 0; i < 2; i++)
      {
        BoltPattern.Hole.HorizLength[i] = fillerData.dBGDiameter + HoleTol;
        BoltPattern.Hole.VertLength[i] = fillerData.dBGDiameter + HoleTol;
        BoltPattern.Hole.HorizOffset[i] = 0.0;
        BoltPattern.Hole.VertOffset[i] = 0.0;
      }

      /// Check if the beams are parallel
      AstSTEELAUTOMATIONLib.IVector3d aVectB = beam2.PhysicalCSMid.YAxis;
      // The main member's width across the bolts is H when its Y axis is parallel with diagonal
      // 1's Y or Z axis, otherwise W.
      AstSTEELAUTOMATIONLib.IVector3d aVectC = beam3.PhysicalCSMid.YAxis;
      AstSTEELAUTOMATIONLib.IVector3d aVectCW = beam3.PhysicalCSMid.ZAxis;
      bool jRetBool = aVectB.IsParallelWith(aVectC);
      bool iRetBool = aVectB.IsParallelWith(aVectCW);
      // dWidthDim sets the free edge widths of the across layout below.
      if (jRetBool || iRetBool)
        dWidthDim = ((ProfileData)m_ProfilesData[0]).H;
      else
        dWidthDim = ((ProfileData)m_ProfilesData[0]).W;

      // Bolts on both sides: the columns run edge, one side's spacings, 2 * Trusquinage, the other
      // side's spacings, edge.
      if (fillerData.nCreateBoltsInside == 1)
      {
        // Example: width 300, Trusquinage 50, two bolts across 40 apart give Wtotal = 100 + 80 =
        // 180 and Wfree = 60, so the columns are [60, 40, 100, 40, 60], summing to 300.
        double Wtotal = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
        double Wfree = (dWidthDim - Wtotal) / 2;

        // The negated across distance is returned as the left offset passed to checkBoltsOnColumn.
        dLeftOffset = -fillerData.dDistGussetBoltAcross;

        int index = 0;

        // The first column also carries DistGussetBoltAcross, so with a non-zero value the entries
        // no longer sum to the width.
        BoltPattern.IntermedDistCols[0] = Wfree + fillerData.dDistGussetBoltAcross;
        for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
          BoltPattern.IntermedDistCols[++index] = fillerData.dDistBtwBoltsAcross;

        // The gap between the two inner columns is twice Trusquinage.
        BoltPattern.IntermedDistCols[++index] = 2 * fillerData.dTrusquinage;
        for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
          BoltPattern.IntermedDistCols[++index] = fillerData.dDistBtwBoltsAcross;

        // index has advanced to the last slot, 2 * nNoBoltsAcross.
        BoltPattern.IntermedDistCols[++index] = Wfree;
      }
      else
      {
        // One side only: the columns run Trusquinage plus the across distance, the spacings, then
        // the free width, e.g. [50, 100] for width 300 and one bolt.
        double Wtotal = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
        double Wfree = (dWidthDim - Wtotal) / 2;
        // The left offset is half the width minus the across distance.
        dLeftOffset = dWidthDim / 2 - fillerData.dDistGussetBoltAcross;
        int index = 0;

        // nNoBoltsAcross + 1 entries are written in this branch.
        BoltPattern.IntermedDistCols[0] = fillerData.dTrusquinage + fillerData.dDistGussetBoltAcross;
        for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
          BoltPattern.IntermedDistCols[++index] = fillerData.dDistBtwBoltsAcross;

        // Wfree is computed from the two-sided total, as in the branch above.
        BoltPattern.IntermedDistCols[++index] = Wfree;
      }

      /// Get the weight center on each case
      AstSTEELAUTOMATIONLib.IPoint3d ptBeamCenter = beam3.PhysicalCSMid.Origin;
      // ptBeamEnd follows diagonal 2; it is projected along its axis and flattened before the
      // centre is known.
      AstSTEELAUTOMATIONLib.IPoint3d ptBeamEnd = beamn.PhysicalCSMid.Origin;
      // This first projection uses planes through diagonal 1's mid origin; the planes are rebuilt
      // through exterior point 1 below.
      weldLinePl.CreateFromPointAndNormal(ptBeamCenter, weldLine);
      lookPl.CreateFromPointAndNormal(ptBeamCenter, beam2.PhysicalCSMid.ZAxis);
      ptBeamEnd.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptBeamEnd.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptBeamCenter, beam2.PhysicalCSMid.YAxis);
      ptBeamEnd.orthoProject(lookPl);

      /// Correct the gusset center
      double gussetCenter = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
      // The bolt group centre lies rows[0] + mean row offset from exterior point 1; for rows [130,
      // 70, 100, 70, ...] that is 130 + 120 = 250.
      AstSTEELAUTOMATIONLib.IPoint3d ptBCenter = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IVector3d ptBCenterV = ptExteriorGusset2.Subtract(ptExteriorGusset1);
      ptBCenter.setFrom(ptExteriorGusset1);
      ptBCenterV.Normalize();
      ptBCenterV.Multiply(gussetCenter + BoltPattern.IntermedDistRows[0]);
      ptBCenter.Add(ptBCenterV);

      // All three points are projected onto the same planes through exterior point 1 so that their
      // distances are comparable.
      weldLinePl.CreateFromPointAndNormal(ptExteriorGusset1, weldLine);
      lookPl.CreateFromPointAndNormal(ptExteriorGusset1, beam2.PhysicalCSMid.ZAxis);
      ptBeamCenter.Project(weldLinePl, beam3.PhysicalCSMid.XAxis);
      ptBeamEnd.Project(weldLinePl, beamn.PhysicalCSMid.XAxis);
      ptBCenter.orthoProject(lookPl);
      ptBeamCenter.orthoProject(lookPl);
      ptBeamEnd.orthoProject(lookPl);
      lookPl.CreateFromPointAndNormal(ptExteriorGusset1, beam2.PhysicalCSMid.YAxis);
      ptBCenter.orthoProject(lookPl);
      ptBeamCenter.orthoProject(lookPl);
      ptBeamEnd.orthoProject(lookPl);
      // Lever arms from the bolt group centre to each diagonal.
      double dDistMain1 = ptBCenter.DistanceTo(ptBeamCenter);
      double dDistMain2 = ptBCenter.DistanceTo(ptBeamEnd);

      AstSTEELAUTOMATIONLib.IPoint3d A1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d A2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      A1.setFrom(beam3.PhysicalCSMid.Origin);
      A2.setFrom(beamn.PhysicalCSMid.Origin);
      A1.orthoProject(lookPl);
      A2.orthoProject(lookPl);
      // Angles against the main member's X axis, as in the other two force routines.
      double dAngle1 = beam2.PhysicalCSMid.XAxis.GetAngle(ptBeamCenter.Subtract(A1));
      double dAngle2 = beam2.PhysicalCSMid.XAxis.GetAngle(ptBeamEnd.Subtract(A2));
      int dInvert = dAngle1 > Math.PI / 2 ? -1 : 1;
      int dInvertN = dAngle2 > Math.PI / 2 ? -1 : 1;

      // Same force split as the welded and end plate routines.
      for (int k = 0; k < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); k++)
      {
        m_dfNc[k] = m_dfN1[k] * Math.Sin(dAngle1) + m_dfN2[k] * Math.Sin(dAngle2);
        m_dfVc[k] = m_dfN1[k] * Math.Cos(dAngle1) + m_dfN2[k] * Math.Cos(dAngle2);
        m_dfMc[k] = dInvert * m_dfN1[k] * Math.Sin(dAngle1) * dDistMain1 / 1000
                  + dInvertN * m_dfN2[k] * Math.Sin(dAngle2) * dDistMain2 / 1000;
      }
    }

    /// <summary>
    /// Get the data at the welded end
    /// </summary>
    private void ComputeWeldData4Bracing(JointFillerData fillerData,
                    RectangularBoltPattern BoltPattern,
                    int nDiagIndex,
                    out double  dWeldLengthTop, out double  dWeldLengthBottom,
                    out double  dEdgeDistTop, out double  dEdgeDistBottom,
                    out double  dDistBtwBeams, out AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset)
    {
      // Outputs are zeroed first, so an early return leaves zero lengths, distances and gap and a
      // new, unset exterior point.
      dWeldLengthTop = 0; dWeldLengthBottom = 0;
      dEdgeDistTop = 0; dEdgeDistBottom = 0;
      dDistBtwBeams = 0;
      // The caller measures the gusset length between the two returned points, so an early return
      // affects m_dGussetLengthAtColumn.
      ptExteriorGusset = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      // Determine the weld length
      AstSTEELAUTOMATIONLib.IBeam main = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      // Input 0 is the main member and input nDiagIndex the diagonal handled here.
      AstSTEELAUTOMATIONLib.IBeam diag = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nDiagIndex];
      AstSTEELAUTOMATIONLib.IPoint3d BeamMidPoint = diag.PhysicalCSMid.Origin;
      AstSTEELAUTOMATIONLib.IVector3d BeamAxis = diag.PhysicalCSMid.XAxis;
      AstSTEELAUTOMATIONLib.ICS3d weldcsBeam = null;
      AstSTEELAUTOMATIONLib.eBeamEnd cutEnd = default;
      // Cut outer coordinate system of the diagonal against the main member; its origin is where
      // the search for the weld start begins.
      diag.getCutOuterCS(true, main, -1, ref weldcsBeam, ref cutEnd, true);
      AstSTEELAUTOMATIONLib.IVector3d Vectorial = weldcsBeam.ZAxis;
      AstSTEELAUTOMATIONLib.IPoint3d StartFin = weldcsBeam.Origin;

      // When the cut is at the diagonal's start, the axis is reversed; the exterior point is later
      // found by moving along this axis.
      if (cutEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
        BeamAxis.Multiply(-1);

      // planeJK is later rebuilt through the chosen start point, normal to the diagonal axis.
      AstSTEELAUTOMATIONLib.IPlane planeJK = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // Compare if Beam is Rotated
      JointDesignUtils.Utils.isMainBeamRotated(diag, main, out bool isBeamRotated, true);

      // Define the directions
      AstSTEELAUTOMATIONLib.IVector3d Direction1;
      AstSTEELAUTOMATIONLib.IVector3d Direction2;

      // Direction1 crosses the diagonal where the weld edges are sought; rotation swaps the Y and
      // Z axes.
      if (!isBeamRotated)
      {
        Direction1 = diag.PhysicalCSMid.ZAxis;
        Direction2 = diag.PhysicalCSMid.YAxis;
      }
      else
      {
        Direction1 = diag.PhysicalCSMid.YAxis;
        Direction2 = diag.PhysicalCSMid.ZAxis;
      }

      // VirtualStart begins at the cut origin and is moved by Dist2Diag below.
      AstSTEELAUTOMATIONLib.IPoint3d VirtualStart = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      VirtualStart.setFrom(StartFin);

      AstSTEELAUTOMATIONLib.IPlane tempPlane = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // With a non-zero Dist2Diag the unit vector is scaled to -Dist2Diag; with a zero value it
      // stays a unit vector, so the start still moves by one unit.
      Vectorial.Normalize();
      if (1 == nDiagIndex && Math.Abs(fillerData.dDist2Diag1) > 1e-06)
        Vectorial.Multiply(-fillerData.dDist2Diag1);
      else if (2 == nDiagIndex && Math.Abs(fillerData.dDist2Diag2) > 1e-06)
        Vectorial.Multiply(-fillerData.dDist2Diag2);

      // The start is shifted along the cut Z axis by the scaled vector.
      VirtualStart.Add(Vectorial);
      // Vectorial is turned back into a unit normal for the plane through the shifted start.
      Vectorial.Multiply(-1);
      Vectorial.Normalize();
      // The reference points are first flattened onto the plane through the diagonal's mid origin,
      // normal to its axis.
      tempPlane.CreateFromPointAndNormal(diag.PhysicalCSMid.Origin, BeamAxis);

      // Four reference axes of the diagonal: centre left, centre right, top flange middle and
      // bottom flange middle.
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrLeft, out AstSTEELAUTOMATIONLib.IPoint3d point11, out AstSTEELAUTOMATIONLib.IVector3d Vect);
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrRight, out AstSTEELAUTOMATIONLib.IPoint3d point22, out Vect);
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisTopFlgMid, out AstSTEELAUTOMATIONLib.IPoint3d point13, out Vect);
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisBotFlgMid, out AstSTEELAUTOMATIONLib.IPoint3d point24, out Vect);
      // Each point is flattened onto the mid plane, then projected along the axis onto the plane
      // through the shifted start.
      point11.orthoProject(tempPlane);
      point22.orthoProject(tempPlane);
      point13.orthoProject(tempPlane);
      point24.orthoProject(tempPlane);

      // Get the peak point
      tempPlane.CreateFromPointAndNormal(VirtualStart, Vectorial);
      // project
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      // One projected point per reference axis; the nearest one becomes the weld start.
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt3 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      // Each projected point is set from its reference point and projected along the beam axis.
      Pundkt.setFrom(point11);
      Pundkt.Project(tempPlane, BeamAxis);
      Pundkt1.setFrom(point22);
      Pundkt1.Project(tempPlane, BeamAxis);
      Pundkt2.setFrom(point13);
      Pundkt2.Project(tempPlane, BeamAxis);
      Pundkt3.setFrom(point24);
      Pundkt3.Project(tempPlane, BeamAxis);

      // The reference whose projection moves it least replaces VirtualStart; on equal distances
      // the earlier one wins.
      double distance = double.MaxValue;
      double tmpDistance = point11.DistanceTo(Pundkt);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt;
      }
      tmpDistance = point22.DistanceTo(Pundkt1);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt1;
      }
      tmpDistance = point13.DistanceTo(Pundkt2);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt2;
      }
      tmpDistance = point24.DistanceTo(Pundkt3);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt3;
      }

      // **************************************|START : get the point here will start the calculation the weld length

      AstSTEELAUTOMATIONLib.IPoint3d FirstPUNKTForBeams = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      AstSTEELAUTOMATIONLib.IPoint3d StartPUNKTForBeams11 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      // StartPUNKTForBeams11 is the top edge of the weld; its copy stays in place until the
      // exterior point is built from it.
      StartPUNKTForBeams11.setFrom(VirtualStart);
      // planeJK passes through the weld start, normal to the diagonal axis; the edge distances are
      // measured in it.
      planeJK.CreateFromPointAndNormal(VirtualStart, BeamAxis);
      // make vector
      AstSTEELAUTOMATIONLib.ILine3d line = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
      // A line through the start along Direction1 crosses the diagonal's body to find the opposite
      // edge.
      line.CreateFromVectorAndPoint(VirtualStart, Direction1);// point,direction

      // Check whether is the main beam the real or physical Axis
      try
      {
        // The centre-line solid is tried first and the detailed physical body when it gives no
        // intersection.
        AstSTEELAUTOMATIONLib.IPoint3dArray arrIntersectPoint = diag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kTrueSolidCenterLine).intersectWithLine(line);
        // A missing intersection with both bodies returns with zero outputs.
        if (arrIntersectPoint.Count == 0)
          arrIntersectPoint = diag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line);

        // Of the first and last intersections, the one farther from the start is taken as the
        // opposite edge, e.g. 180 rather than 5.
        if (arrIntersectPoint.Count > 0)
        {
          // Only the two ends of the intersection list are compared.
          double dis11 = arrIntersectPoint[0].DistanceTo(VirtualStart);
          double dis1 = arrIntersectPoint[arrIntersectPoint.Count - 1].DistanceTo(VirtualStart);
          if (dis11 > dis1)
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[0]);
          else
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[arrIntersectPoint.Count - 1]);
        }
        else
          return;
      }
      catch (Exception)
      {
        // If the solid intersection throws, the profile outline is used: moved to the cut end,
        // flattened onto the plane through the start and intersected with the same line.
        AstSTEELAUTOMATIONLib.IAugPolygon3d aug = diag.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
        AstSTEELAUTOMATIONLib.IMatrix3d mat = diag.getMatSysAsXY2Sys();
        // The outline is taken into the beam system, then to the start or end coordinate system
        // according to the cut end.
        aug.TransformBy(mat);
        if (cutEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
          aug.TransformBy(diag.PhysicalCSStart.Matrix3d);
        else
          aug.TransformBy(diag.PhysicalCSEnd.Matrix3d);
        // The outline is flattened onto the plane through the start normal to the diagonal axis.
        tempPlane.CreateFromPointAndNormal(VirtualStart, diag.PhysicalCSMid.XAxis);
        aug.orthoProject(tempPlane);
        // The line is passed as a curve to the polygon intersection.
        AstSTEELAUTOMATIONLib.IPoint3dArray arrIntersectPoint = aug.IntersectWithCurve((AstSTEELAUTOMATIONLib.ICurve3d)line);

        if (arrIntersectPoint.Count > 0)
        {
          double dis11 = arrIntersectPoint[0].DistanceTo(VirtualStart);
          double dis1 = arrIntersectPoint[arrIntersectPoint.Count - 1].DistanceTo(VirtualStart);
          if (dis11 > dis1)
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[0]);
          else
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[arrIntersectPoint.Count - 1]);
        }
        else
          return;

        // In this path only the direction to the found point is kept; the edge is rebuilt one
        // profile dimension from the start.
        AstSTEELAUTOMATIONLib.IVector3d vector = FirstPUNKTForBeams.Subtract(StartPUNKTForBeams11);
        AstSTEELAUTOMATIONLib.IVector3d aVectB = diag.PhysicalCSMid.YAxis;
        AstSTEELAUTOMATIONLib.IVector3d aVectC = main.PhysicalCSMid.YAxis;
        AstSTEELAUTOMATIONLib.IVector3d aVectCW = main.PhysicalCSMid.ZAxis;
        // The dimension is W when the diagonal's Y axis is parallel with the main member's Y or Z
        // axis, otherwise H.
        bool jRetBool = aVectB.IsParallelWith(aVectC);
        bool iRetBool = aVectB.IsParallelWith(aVectCW);
        double dWidthDim;
        // dWidthDim is the diagonal's depth across the weld in this fallback.
        if (jRetBool || iRetBool)
          dWidthDim = ((ProfileData)m_ProfilesData[nDiagIndex]).W;
        else
          dWidthDim = ((ProfileData)m_ProfilesData[nDiagIndex]).H;

        // The opposite edge lies at the start plus dWidthDim along the found direction.
        FirstPUNKTForBeams.setFrom(StartPUNKTForBeams11);
        vector.Normalize();
        vector.Multiply(dWidthDim);
        FirstPUNKTForBeams.Add(vector);
      }

      /// Edge distances from the diagonal axis
      BeamMidPoint.orthoProject(planeJK);
      // The diagonal's mid point, flattened onto planeJK, gives the edge distances from its axis
      // to the top and bottom edges.
      dEdgeDistTop = BeamMidPoint.DistanceTo(StartPUNKTForBeams11);
      // dEdgeDistBottom uses the opposite edge found above.
      dEdgeDistBottom = BeamMidPoint.DistanceTo(FirstPUNKTForBeams);

      /// Distance between the diagonal and the face of the main member
      AstSTEELAUTOMATIONLib.IPlane planeFace = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // vectToMain points against the cut Z axis, towards the main member face.
      AstSTEELAUTOMATIONLib.IVector3d vectToMain = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
      vectToMain.setFrom(weldcsBeam.ZAxis);
      vectToMain.Multiply(-1);
      // The main member face at the cut origin gives the plane onto which the weld middle is
      // projected.
      AstSTEELAUTOMATIONLib.ICS3d faceCS = main.getFaceCSAtPoint(weldcsBeam.Origin, vectToMain, true, true);
      planeFace.CreateFromPointAndNormal(faceCS.Origin, faceCS.ZAxis);
      AstSTEELAUTOMATIONLib.IPoint3d ptMiddleOnFace = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      // Middle point between the two weld edges.
      JointDesignUtils.Utils.getMiddlePoint(FirstPUNKTForBeams, StartPUNKTForBeams11, out AstSTEELAUTOMATIONLib.IPoint3d ptMiddle);
      ptMiddleOnFace.setFrom(ptMiddle);
      // ptMiddleOnFace is projected along the diagonal axis, so the distance below is measured
      // along the diagonal.
      ptMiddleOnFace.Project(planeFace, diag.PhysicalCSMid.XAxis);
      // dDistBtwBeams is the gap from the weld middle to the main member face.
      dDistBtwBeams = ptMiddle.DistanceTo(ptMiddleOnFace);

      /// Weld length: the bolt pattern length or the user length
      double dWeldLength = 0;
      // A bolted diagonal uses the sum of its row entries as weld length; otherwise the user weld
      // length of that diagonal.
      if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
      {
        for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
          dWeldLength += BoltPattern.IntermedDistRows[i];
      }
      else
        dWeldLength = nDiagIndex == 1 ? fillerData.dWeldLength1 : fillerData.dWeldLength2;

      // The diagonal height at the gusset is the distance between the two weld edges, stored for
      // checkWeldOnBracing.
      if (nDiagIndex == 1)
        m_dDiag1HeightAtGusset = StartPUNKTForBeams11.DistanceTo(FirstPUNKTForBeams);
      else
        m_dDiag2HeightAtGusset = StartPUNKTForBeams11.DistanceTo(FirstPUNKTForBeams);

      // Top and bottom lengths are equal here; checkWeldOnBracing adjusts them.
      dWeldLengthTop = dWeldLength;
      dWeldLengthBottom = dWeldLength;

      /// Exterior point of the gusset
      AstSTEELAUTOMATIONLib.IVector3d vectProjection = VirtualStart.Subtract(FirstPUNKTForBeams);
      // The exterior point starts at the top edge and moves the weld length along the diagonal
      // axis.
      BeamAxis.Normalize();
      BeamAxis.Multiply(dWeldLength);
      StartPUNKTForBeams11.Add(BeamAxis);
      // Projection1 (diagonal 1) or Projection4 (diagonal 2) moves it further along the direction
      // from the opposite edge towards the start.
      if (nDiagIndex == 1 && Math.Abs(fillerData.dProjection1) > 1e-06)
      {
        vectProjection.Normalize();
        vectProjection.Multiply(fillerData.dProjection1);
        StartPUNKTForBeams11.Add(vectProjection);
      }
      else if (nDiagIndex == 2 && Math.Abs(fillerData.dProjection4) > 1e-06)
      {
        vectProjection.Normalize();
        vectProjection.Multiply(fillerData.dProjection4);
        StartPUNKTForBeams11.Add(vectProjection);
      }

      // The point is then brought onto the main member face.
      StartPUNKTForBeams11.orthoProject(planeFace);

      // For a straight main member the point is also flattened onto the planes through its mid
      // origin normal to its Y and Z axes, so it lies on the main member's axis line; a bent beam
      // skips this step.
      if (!main.IsKindOf(AstSTEELAUTOMATIONLib.eClassType.eBentBeam))
      {
        tempPlane.CreateFromPointAndNormal(main.PhysicalCSMid.Origin, main.PhysicalCSMid.YAxis);
        StartPUNKTForBeams11.orthoProject(tempPlane);

        tempPlane.CreateFromPointAndNormal(main.PhysicalCSMid.Origin, main.PhysicalCSMid.ZAxis);
        StartPUNKTForBeams11.orthoProject(tempPlane);
      }
      // setFrom fills the object created at the top with the final position.
      ptExteriorGusset.setFrom(StartPUNKTForBeams11);
    }

    /// <summary>
    /// Get a more fine centroid from projections
    /// </summary>
    private double getWeightCenterCoordinateOnOneDir(double[] dist)
    {
      // Mean row position measured from the first bolt row, taken from a distances array whose
      // first and last entries are end distances.
      double dFirstMoment = 0, dSecondMoment2 = 0;
      // nrRowsU is the number of bolt rows (entries minus one).
      int nrRowsU = dist.Length - 1;
      // With one row or none the centre is the first row itself, so 0 is returned.
      if (nrRowsU <= 1)
        return 0;

      // dSecondMoment2 accumulates each row's offset from the first row and dFirstMoment sums
      // those offsets.
      for (int i = 1; i < dist.Length - 1; i++)
      {
        dSecondMoment2 += dist[i];
        dFirstMoment += dSecondMoment2;
      }
      // Dividing by the row count includes the first row at offset 0: rows [130, 70, 100, 70, 130]
      // give offsets 0, 70, 170, 240 and (0 + 70 + 170 + 240) / 4 = 120.
      return dFirstMoment / nrRowsU;
    }

    /// <summary>
    /// Widths of the stiffeners on each side of the gusset, measured across the main member from
    /// the gusset position; returns zeros when there is no stiffener or when the geometry cannot be
    /// resolved.
    /// </summary>
    void getStiffenerWidth(JointFillerData fillerData, int nDiagIndex,
      out double dStiff1Width, out double dStiff2Width)
    {
      // Both widths stay zero on every early return.
      dStiff1Width = 0; dStiff2Width = 0;
      // nStiffener 0 means no stiffener; 1 keeps side 1 only, 2 keeps side 2 only, and any other
      // value keeps both.
      if (fillerData.nStiffener == 0)
        return;

      // Input 0 is the main member and input nDiagIndex the diagonal.
      AstSTEELAUTOMATIONLib.IBeam main = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      AstSTEELAUTOMATIONLib.IBeam diag = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nDiagIndex];
      AstSTEELAUTOMATIONLib.IPoint3d BeamMidPoint = diag.PhysicalCSMid.Origin;
      AstSTEELAUTOMATIONLib.IVector3d BeamAxis = diag.PhysicalCSMid.XAxis;
      AstSTEELAUTOMATIONLib.ICS3d weldcsBeam = null;
      AstSTEELAUTOMATIONLib.eBeamEnd cutEnd = default;
      // The cut outer coordinate system is computed again here and once more below.
      diag.getCutOuterCS(true, main, -1, ref weldcsBeam, ref cutEnd, true);
      AstSTEELAUTOMATIONLib.IVector3d Vectorial = weldcsBeam.ZAxis;
      AstSTEELAUTOMATIONLib.IPoint3d StartFin = weldcsBeam.Origin;

      if (cutEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
        BeamAxis.Multiply(-1);

      AstSTEELAUTOMATIONLib.IPlane planeJK = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // Compare if Beam is Rotated
      JointDesignUtils.Utils.isMainBeamRotated(diag, main, out bool isBeamRotated, true);

      // Define the directions
      AstSTEELAUTOMATIONLib.IVector3d Direction1;
      AstSTEELAUTOMATIONLib.IVector3d Direction2;

      if (!isBeamRotated)
      { Direction1 = diag.PhysicalCSMid.ZAxis; Direction2 = diag.PhysicalCSMid.YAxis; }
      else
      { Direction1 = diag.PhysicalCSMid.YAxis; Direction2 = diag.PhysicalCSMid.ZAxis; }

      AstSTEELAUTOMATIONLib.IPoint3d VirtualStart = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      VirtualStart.setFrom(StartFin);

      AstSTEELAUTOMATIONLib.IPlane tempPlane = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      AstSTEELAUTOMATIONLib.IPoint3d FirstPUNKTForBeams = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      // The start point search repeats ComputeWeldData4Bracing: a shift by Dist2Diag, then the
      // nearest projected reference point.
      Vectorial.Normalize();
      if (1 == nDiagIndex && Math.Abs(fillerData.dDist2Diag1) > 1e-06)
        Vectorial.Multiply(-fillerData.dDist2Diag1);
      else if (2 == nDiagIndex && Math.Abs(fillerData.dDist2Diag2) > 1e-06)
        Vectorial.Multiply(-fillerData.dDist2Diag2);

      VirtualStart.Add(Vectorial);
      Vectorial.Multiply(-1);
      Vectorial.Normalize();
      tempPlane.CreateFromPointAndNormal(diag.PhysicalCSMid.Origin, BeamAxis);

      // Same four reference axes as in ComputeWeldData4Bracing.
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrLeft, out AstSTEELAUTOMATIONLib.IPoint3d point11, out AstSTEELAUTOMATIONLib.IVector3d Vect);
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrRight, out AstSTEELAUTOMATIONLib.IPoint3d point22, out Vect);
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisTopFlgMid, out AstSTEELAUTOMATIONLib.IPoint3d point13, out Vect);
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisBotFlgMid, out AstSTEELAUTOMATIONLib.IPoint3d point24, out Vect);
      point11.orthoProject(tempPlane);
      point22.orthoProject(tempPlane);
      point13.orthoProject(tempPlane);
      point24.orthoProject(tempPlane);

      // Get the peak point
      tempPlane.CreateFromPointAndNormal(VirtualStart, Vectorial);
      // project
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d Pundkt3 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      Pundkt.setFrom(point11);
      Pundkt.Project(tempPlane, BeamAxis);
      Pundkt1.setFrom(point22);
      Pundkt1.Project(tempPlane, BeamAxis);
      Pundkt2.setFrom(point13);
      Pundkt2.Project(tempPlane, BeamAxis);
      Pundkt3.setFrom(point24);
      Pundkt3.Project(tempPlane, BeamAxis);

      // The nearest projected reference point becomes the start.
      double distance = double.MaxValue;
      double tmpDistance = point11.DistanceTo(Pundkt);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt;
      }
      tmpDistance = point22.DistanceTo(Pundkt1);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt1;
      }
      tmpDistance = point13.DistanceTo(Pundkt2);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt2;
      }
      tmpDistance = point24.DistanceTo(Pundkt3);
      if (distance > tmpDistance)
      {
        distance = tmpDistance;
        VirtualStart = Pundkt3;
      }

      // planeJK, through the start and normal to the axis, receives the diagonal mid point below.
      planeJK.CreateFromPointAndNormal(VirtualStart, BeamAxis);
      // make vector
      AstSTEELAUTOMATIONLib.ILine3d line = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
      // The line along Direction1 finds the opposite edge, as in ComputeWeldData4Bracing.
      line.CreateFromVectorAndPoint(VirtualStart, Direction1);

      // Check whether is the main beam the real or physical Axis
      try
      {
        // A missing intersection with both bodies returns zero widths.
        AstSTEELAUTOMATIONLib.IPoint3dArray arrIntersectPoint = diag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kTrueSolidCenterLine).intersectWithLine(line);
        if (arrIntersectPoint.Count == 0)
          arrIntersectPoint = diag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line);

        if (arrIntersectPoint.Count > 0)
        {
          double dis11 = arrIntersectPoint[0].DistanceTo(VirtualStart);
          double dis1 = arrIntersectPoint[arrIntersectPoint.Count - 1].DistanceTo(VirtualStart);
          if (dis11 > dis1)
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[0]);
          else
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[arrIntersectPoint.Count - 1]);
        }
        else
          return;
      }
      catch (Exception)
      {
        // Fallback through the profile outline, as in ComputeWeldData4Bracing.
        AstSTEELAUTOMATIONLib.IAugPolygon3d aug = diag.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
        AstSTEELAUTOMATIONLib.IMatrix3d mat = diag.getMatSysAsXY2Sys();
        aug.TransformBy(mat);
        if (cutEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
          aug.TransformBy(diag.PhysicalCSStart.Matrix3d);
        else
          aug.TransformBy(diag.PhysicalCSEnd.Matrix3d);
        tempPlane.CreateFromPointAndNormal(VirtualStart, diag.PhysicalCSMid.XAxis);
        aug.orthoProject(tempPlane);
        AstSTEELAUTOMATIONLib.IPoint3dArray arrIntersectPoint = aug.IntersectWithCurve((AstSTEELAUTOMATIONLib.ICurve3d)line);

        if (arrIntersectPoint.Count > 0)
        {
          double dis11 = arrIntersectPoint[0].DistanceTo(VirtualStart);
          double dis1 = arrIntersectPoint[arrIntersectPoint.Count - 1].DistanceTo(VirtualStart);
          if (dis11 > dis1)
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[0]);
          else
            FirstPUNKTForBeams.setFrom(arrIntersectPoint[arrIntersectPoint.Count - 1]);
        }
        else
          return;

        // Here the direction is taken from the start itself, not from a copy of it.
        AstSTEELAUTOMATIONLib.IVector3d vector = FirstPUNKTForBeams.Subtract(VirtualStart);
        AstSTEELAUTOMATIONLib.IVector3d aVectB = diag.PhysicalCSMid.YAxis;
        AstSTEELAUTOMATIONLib.IVector3d aVectC = main.PhysicalCSMid.YAxis;
        AstSTEELAUTOMATIONLib.IVector3d aVectCW = main.PhysicalCSMid.ZAxis;
        bool jRetBool = aVectB.IsParallelWith(aVectC);
        bool iRetBool = aVectB.IsParallelWith(aVectCW);
        double dWidthDim;
        if (jRetBool || iRetBool)
          dWidthDim = ((ProfileData)m_ProfilesData[nDiagIndex]).W;
        else
          dWidthDim = ((ProfileData)m_ProfilesData[nDiagIndex]).H;

        FirstPUNKTForBeams.setFrom(VirtualStart);
        vector.Normalize();
        vector.Multiply(dWidthDim);
        FirstPUNKTForBeams.Add(vector);
      }

      // Vectorial becomes the cut Z axis again; it is the normal of planeJK further down.
      Vectorial = weldcsBeam.ZAxis;
      // The mid point is flattened onto the plane through the start.
      BeamMidPoint.orthoProject(planeJK);

      AstSTEELAUTOMATIONLib.ILine3d line1 = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();

      /// Directions at the cut end of the diagonal
      diag.getCutOuterCS(true, main, -1, ref weldcsBeam, ref cutEnd, true);
      // vectToMain is the negated, normalised cut Z axis.
      AstSTEELAUTOMATIONLib.IVector3d vectToMain = weldcsBeam.ZAxis;
      vectToMain.Multiply(-1);
      vectToMain.Normalize();
      AstSTEELAUTOMATIONLib.IPoint3d ptCutEnd, ptOtherEnd;
      // ptCutEnd is the diagonal end that meets the main member, ptOtherEnd the far one.
      if (cutEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd)
      {
        ptCutEnd = diag.EndPoint;
        ptOtherEnd = diag.StartPoint;
      }
      else
      {
        ptOtherEnd = diag.EndPoint;
        ptCutEnd = diag.StartPoint;
      }
      // Unit vector along the diagonal away from the cut end.
      AstSTEELAUTOMATIONLib.IVector3d vectAxis = ptOtherEnd.Subtract(ptCutEnd);
      vectAxis.Normalize();
      AstSTEELAUTOMATIONLib.IVector3d Direct;
      // If the diagonal runs parallel to the direction towards the main member, no cross direction
      // exists and zero widths are returned.
      if (!vectToMain.IsParallelWith(vectAxis))
        Direct = vectToMain.CrossProduct(vectAxis);
      else
        return;

      // Direct is perpendicular to both the diagonal and the direction to the main member.
      Direct.Normalize();
      // Direct12 is perpendicular to Direct and the diagonal; it orders the intersection points
      // below.
      AstSTEELAUTOMATIONLib.IVector3d Direct12 = Direct.CrossProduct(vectAxis);
      Direct12.Normalize();

      try
      {
        line1 = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
        // Line through the flattened mid point along Direction2, across the diagonal.
        line1.CreateFromVectorAndPoint(BeamMidPoint, Direction2);
        // The simple physical body is tried first and the detailed one when it gives no points.
        AstSTEELAUTOMATIONLib.IPoint3dArray arrIntersectPoint = diag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalSimple).intersectWithLine(line1);
        // Direct12 is reversed before sorting, which sets which end counts as first.
        Direct12.Multiply(-1);
        if (arrIntersectPoint.Count == 0)
          arrIntersectPoint = diag.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(line1);

        if (arrIntersectPoint.Count > 0)
        {
          // Sorting along Direct12 makes the first and last points the two outer faces of the
          // diagonal.
          JointDesignUtils.Utils.SortPoints(ref arrIntersectPoint, Direct12);
          AstSTEELAUTOMATIONLib.IPoint3d ptFirst = arrIntersectPoint[0];
          AstSTEELAUTOMATIONLib.IPoint3d ptLast = arrIntersectPoint[arrIntersectPoint.Count - 1];
          AstSTEELAUTOMATIONLib.IPoint3d ptGusset = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

          // For a centred gusset the gusset position moves to the midpoint between the two faces.
          if (fillerData.nGussetPlCentered != 0)
          {
            AstSTEELAUTOMATIONLib.IVector3d vector = ptFirst.Subtract(ptLast);
            double distanceP2M2 = ptFirst.DistanceTo(ptLast) / 2;
            vector.Normalize();
            vector.Multiply(-distanceP2M2);
            ptFirst.Add(vector);
          }
          // The gusset point is projected along the diagonal axis onto the plane through the main
          // member origin normal to the cut Z axis.
          planeJK.CreateFromPointAndNormal(main.PhysicalCSMid.Origin, Vectorial);
          ptFirst.Project(planeJK, BeamAxis);
          // ptGusset keeps this position while ptFirst is reused for the main member faces.
          ptGusset.setFrom(ptFirst);

          /// Intersect the main member across the gusset
          AstSTEELAUTOMATIONLib.IAstModeler mainModeler = main.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kTrueSolidCenterLine);
          // A line along Direction2 through the gusset point crosses the main member's centre-line
          // solid.
          line1.CreateFromVectorAndPoint(ptFirst, Direction2);
          // No intersection with the main member leaves both widths zero.
          arrIntersectPoint = mainModeler.intersectWithLine(line1);
          if (arrIntersectPoint.Count > 0)
          {
            JointDesignUtils.Utils.SortPoints(ref arrIntersectPoint, Direct12);
            ptFirst = arrIntersectPoint[0];
            ptLast = arrIntersectPoint[arrIntersectPoint.Count - 1];
            // Each width is the distance from the gusset point to one outer face of the main
            // member.
            dStiff1Width = ptFirst.DistanceTo(ptGusset);
            dStiff2Width = ptLast.DistanceTo(ptGusset);
            // A centred gusset loses half the plate thickness on each side, e.g. 150 - 5 = 145 for
            // a 10 plate; nStiffener 1 or 2 then zeroes the other side.
            if (fillerData.nGussetPlCentered != 0)
            {
              dStiff1Width -= fillerData.dPlateThickness / 2;
              dStiff2Width -= fillerData.dPlateThickness / 2;
              if (fillerData.nStiffener == 1)
                dStiff2Width = 0;
              else if (fillerData.nStiffener == 2)
                dStiff1Width = 0;
            }
            else if (fillerData.nStiffener == 1)
            {
              // Off-centre, the plate lies on side 1, so its full thickness comes off side 1 only:
              // 150 - 10 = 140, with side 2 kept unless nStiffener is 1.
              dStiff2Width = 0;
              dStiff1Width -= fillerData.dPlateThickness;
            }
            else if (fillerData.nStiffener == 2)
              dStiff1Width = 0;
            else
              dStiff1Width -= fillerData.dPlateThickness;
          }
        }
      }
      catch (Exception)
      {
        // Fallback when the solid intersection throws: the diagonal faces come from its profile
        // outline and the main member faces from its width about its axis.
        AstSTEELAUTOMATIONLib.IAugPolygon3d aug = diag.getProfType().getOuterAugPolygon(true, 0.0001, false, false);
        aug.TransformBy(diag.getMatSysAsXY2Sys());
        if (cutEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart)
          aug.TransformBy(diag.PhysicalCSStart.Matrix3d);
        else
          aug.TransformBy(diag.PhysicalCSEnd.Matrix3d);
        // The outline is flattened onto the plane through the mid point normal to the diagonal
        // axis.
        AstSTEELAUTOMATIONLib.IPlane planeAug = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
        planeAug.CreateFromPointAndNormal(BeamMidPoint, BeamAxis);
        line1.CreateFromVectorAndPoint(BeamMidPoint, Direction2);
        aug.orthoProject(planeAug);
        AstSTEELAUTOMATIONLib.IPoint3dArray arrIntersectPoint = aug.IntersectWithCurve((AstSTEELAUTOMATIONLib.ICurve3d)line1);

        if (arrIntersectPoint.Count > 0)
        {
          // This path sorts along Direct rather than Direct12.
          JointDesignUtils.Utils.SortPoints(ref arrIntersectPoint, Direct);
          AstSTEELAUTOMATIONLib.IPoint3d ptFirst = arrIntersectPoint[0];
          AstSTEELAUTOMATIONLib.IPoint3d ptLast = arrIntersectPoint[arrIntersectPoint.Count - 1];
          AstSTEELAUTOMATIONLib.IPoint3d ptGusset = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

          if (fillerData.nGussetPlCentered != 0)
          {
            AstSTEELAUTOMATIONLib.IVector3d vector = ptFirst.Subtract(ptLast);
            double distanceP2M2 = ptFirst.DistanceTo(ptLast) / 2;
            vector.Normalize();
            vector.Multiply(-distanceP2M2);
            ptFirst.Add(vector);
          }
          planeJK.CreateFromPointAndNormal(main.PhysicalCSMid.Origin, Vectorial);
          ptFirst.Project(planeJK, BeamAxis);
          ptGusset.setFrom(ptFirst);

          /// Use the main member width around its axis
          AstSTEELAUTOMATIONLib.IPoint3d ptMainCenter = main.PhysicalCSMid.Origin;
          // The main member width across the line is W when its Y axis is parallel with the
          // diagonal's Y or Z axis, otherwise H.
          AstSTEELAUTOMATIONLib.IVector3d aVectB = diag.PhysicalCSMid.YAxis;
          AstSTEELAUTOMATIONLib.IVector3d aVectBW = diag.PhysicalCSMid.ZAxis;
          AstSTEELAUTOMATIONLib.IVector3d aVectC = main.PhysicalCSMid.YAxis;
          bool jRetBool = aVectC.IsParallelWith(aVectB);
          bool iRetBool = aVectC.IsParallelWith(aVectBW);
          double dMainWidth;
          // dMainWidth sets how far the two side points lie from the main member centre.
          if (jRetBool || iRetBool)
            dMainWidth = ((ProfileData)m_ProfilesData[0]).W;
          else
            dMainWidth = ((ProfileData)m_ProfilesData[0]).H;

          AstSTEELAUTOMATIONLib.IPoint3d ptSide1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
          AstSTEELAUTOMATIONLib.IPoint3d ptSide2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
          AstSTEELAUTOMATIONLib.IPlane planeMain = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
          // The main member centre is flattened onto the plane through the gusset point normal to
          // the main member axis.
          planeMain.CreateFromPointAndNormal(ptFirst, main.PhysicalCSMid.XAxis);
          ptMainCenter.orthoProject(planeMain);
          ptSide1.setFrom(ptMainCenter);
          ptSide2.setFrom(ptMainCenter);
          // Direction2 is scaled and reversed to place the two side points half a width each way,
          // then reversed back.
          Direction2.Normalize();
          Direction2.Multiply(dMainWidth / 2);
          ptSide1.Add(Direction2);
          Direction2.Multiply(-1);
          ptSide2.Add(Direction2);
          // The two side points stand in for the main member faces found by intersection in the
          // other path.
          AstSTEELAUTOMATIONLib.IPoint3dArray arrSides = (AstSTEELAUTOMATIONLib.IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
          arrSides.Add(ptSide2);
          arrSides.Add(ptSide1);
          Direction2.Multiply(-1);

          // Sorted along Direct, the first point is side 1 and the last side 2.
          JointDesignUtils.Utils.SortPoints(ref arrSides, Direct);
          ptFirst = arrSides[0];
          ptLast = arrSides[1];
          // Widths are measured from the gusset point to each side point.
          dStiff1Width = ptFirst.DistanceTo(ptGusset);
          dStiff2Width = ptLast.DistanceTo(ptGusset);
          // The same thickness and stiffener-side rules apply as in the intersection path.
          if (fillerData.nGussetPlCentered != 0)
          {
            dStiff1Width -= fillerData.dPlateThickness / 2;
            dStiff2Width -= fillerData.dPlateThickness / 2;
            if (fillerData.nStiffener == 1)
              dStiff2Width = 0;
            else if (fillerData.nStiffener == 2)
              dStiff1Width = 0;
          }
          else if (fillerData.nStiffener == 1)
          {
            dStiff2Width = 0;
            dStiff1Width -= fillerData.dPlateThickness;
          }
          else if (fillerData.nStiffener == 2)
            dStiff1Width = 0;
          else
            dStiff1Width -= fillerData.dPlateThickness;
        }
      }
    }

    /// <summary>
    /// Reads the joint parameters, using the defaults where a parameter is missing
    /// </summary>
    private void readFillerData(ref JointFillerData fillerData)
    {
      // Each getJointParameter call returns the stored joint value or the given default; the cast
      // must match the stored type.
      fillerData.dPlateThickness = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "PlateThickness",
        ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
      // Dist2Diag defaults to 20, which ComputeWeldData4Bracing uses to shift the weld start.
      fillerData.dDist2Diag1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Dist2Diag1", 20d);
      fillerData.dDist2Diag2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Dist2Diag2", 20d);
      fillerData.dGap = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Gap", 0d);
      fillerData.nShape = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "Shape", 0);
      // The centring option defaults to 0.
      fillerData.nGussetPlCentered = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "GussetPlCentered", 0);

      // Bolts between gusset and diagonals
      fillerData.dGDDiameter = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "GDDiameter",
        ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
      fillerData.sGDBoltsStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "GDBoltsStandard",
        ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
      fillerData.sGDBoltsMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "GDBoltsMaterial",
        ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
      fillerData.sGDBoltsSet = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "GDBoltsSet",
        ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
      fillerData.nGDNoLinesDiag1 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "GDNoLinesDiag1", 2);
      fillerData.nGDNoColumnsDiag1 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "GDNoColumnsDiag1", 1);
      fillerData.nGDNoLinesDiag2 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "GDNoLinesDiag2", 2);
      fillerData.nGDNoColumnsDiag2 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "GDNoColumnsDiag2", 1);

      // These three defaults feed the default bolt distances below, each passed through
      // roundValueUp with 5.
      double dMinIntermedDist = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
      double dPatternDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter");
      double dMinEdgeDist = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");
      // First and last row distances default to edge ratio times pattern diameter; row spacings
      // use the spacing ratio.
      fillerData.dDistBoltDiag1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistBoltDiag1",
        JointDesignUtils.Utils.roundValueUp(dMinEdgeDist * dPatternDiameter, 5d));
      fillerData.dIntermedDistLines1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "IntermedDistLines1",
        JointDesignUtils.Utils.roundValueUp(dPatternDiameter * dMinIntermedDist, 5d));
      fillerData.dDistBoltGusset1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistBoltGusset1",
        JointDesignUtils.Utils.roundValueUp(dMinEdgeDist * dPatternDiameter, 5d));
      // The default first column distance is computed from the diagonal's geometry by
      // computeDistToGaugeLines4Angles.
      fillerData.dEdgeDist1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "EdgeDist1",
        computeDistToGaugeLines4Angles(1));
      // The default column spacing depends on dGDDiameter, so that diameter must be read first.
      fillerData.dIntermedDistCols1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "IntermedDistCols1",
        JointDesignUtils.Utils.roundValueUp(2d * fillerData.dGDDiameter, 5d));
      fillerData.dDistBoltDiag2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistBoltDiag2",
        JointDesignUtils.Utils.roundValueUp(dMinEdgeDist * dPatternDiameter, 5d));
      fillerData.dIntermedDistLines2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "IntermedDistLines2",
        JointDesignUtils.Utils.roundValueUp(dPatternDiameter * dMinIntermedDist, 5d));
      fillerData.dDistBoltGusset2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistBoltGusset2",
        JointDesignUtils.Utils.roundValueUp(dMinEdgeDist * dPatternDiameter, 5d));
      fillerData.dEdgeDist2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "EdgeDist2",
        computeDistToGaugeLines4Angles(2));
      fillerData.dIntermedDistCols2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "IntermedDistCols2",
        JointDesignUtils.Utils.roundValueUp(2d * fillerData.dGDDiameter, 5d));

      // Projections and gusset shape
      fillerData.dProjection1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection1", 0d);
      fillerData.dProjection2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection2", 0d);
      fillerData.dProjection3 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection3", 0d);
      fillerData.dProjection4 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection4", 0d);
      fillerData.nParallelGussetPlate = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "ParallelGussetPlate", 0);
      fillerData.dHeight = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Height", 0d);
      fillerData.dProjection5 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection5", 0d);
      fillerData.dProjection6 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection6", 0d);
      fillerData.dProjection7 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Projection7", 0d);
      fillerData.dLength = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Length", 0d);

      // Welds
      double dWeldThickness = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
      // All weld thicknesses share one default; the diagonal weld locations default to 0 (bolted)
      // and the weld lengths to 100.
      fillerData.dBeamGussetWeldTh = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "BeamGussetWeldTh", dWeldThickness);
      fillerData.nBeamGussetWeldLocation = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BeamGussetWeldLocation", 2);
      fillerData.dDiagGussetWeldTh1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Diag1GussetWeldTh", dWeldThickness);
      fillerData.nDiagGussetWeldLocation1 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "Diag1GussetWeldLocation", 0);
      fillerData.dWeldLength1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Diag1WeldLength", 100d);
      fillerData.dDiagGussetWeldTh2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Diag2GussetWeldTh", dWeldThickness);
      fillerData.nDiagGussetWeldLocation2 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "Diag2GussetWeldLocation", 0);
      fillerData.dWeldLength2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Diag2WeldLength", 100d);

      // Stiffener
      fillerData.dStiffThickness = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Thickness",
        ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
      // Stiffener option 0 means no stiffener.
      fillerData.nStiffener = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "Stiffener", 0);

      // End plate
      fillerData.nCreateEndPlatePg9 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
      // End plate thickness and layouts default to the first option of each (0) and zero sizes.
      fillerData.dThicknessPg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "ThicknessPg9",
        ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
      fillerData.nWidthLayoutPg9 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
      fillerData.dWidthPg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "WidthPg9", 0d);
      fillerData.dWidthOffset1Pg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0d);
      fillerData.dWidthOffset2Pg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0d);
      fillerData.nHeightLayoutPg9 = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
      fillerData.dHeightPg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "HeightPg9", 0d);
      fillerData.dHeightOffset1Pg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0d);
      fillerData.dHeightOffset2Pg9 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0d);

      // End plate bolts
      fillerData.nBoltLayout = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltLayout", 0);
      fillerData.nBoltsOnGaugeLine = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
      fillerData.dGauge = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Gauge", 0d);
      fillerData.dEdgeDistance1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "EdgeDistance1",
        ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
      fillerData.dEdgeDistance2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "EdgeDistance2",
        ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
      fillerData.dOffset1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Offset1", 0d);
      // Two end plate bolt rows by default; edge distances and spacing come from the pattern
      // defaults.
      fillerData.nNumberOfBolts = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NumberOfBolts", 2);
      fillerData.dIntermediateDistance = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "IntermediateDistance",
        ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx"));
      fillerData.dEdgeDistance3 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "EdgeDistance3",
        ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
      fillerData.dEdgeDistance4 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "EdgeDistance4",
        ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
      fillerData.dOffset2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Offset2", 0d);
      fillerData.dBoltsDiameter = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsDiameter",
        ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
      fillerData.sBoltsStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsStandard",
        ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
      fillerData.sBoltsMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsMaterial",
        ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
      fillerData.sBoltsSet = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsSet",
        ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
      fillerData.nSlottedParts = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "SlottedParts", 0);
      fillerData.nSlotDirection = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "SlotDirection", 0);
      fillerData.dSlotOffset = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "SlotOffset", 0d);
      // The default slot length is twice the default bolt diameter.
      fillerData.dSlotLength = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "SlotLength",
        2d * ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));

      // End connection
      fillerData.nBGConnectionType = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BGConnectionType", 1);
      // BG parameters are read only for bolted gusset types; for type 1 they stay zero or null.
      if (fillerData.nBGConnectionType > 1)
      {
        fillerData.dBGDiameter = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "BGDiameter",
          ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
        fillerData.sBGBoltsStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BGBoltsStandard",
          ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
        fillerData.sBGBoltsMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BGBoltsMaterial",
          ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
        fillerData.sBGBoltsSet = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "BGBoltsSet",
          ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
        fillerData.nBoltsInGroup1Along = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2);
        fillerData.dDist4Gr1 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Dist4Gr1",
          JointDesignUtils.Utils.roundValueUp(dMinIntermedDist * dPatternDiameter, 5d));
        fillerData.nBoltsInGroup2Along = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2);
        fillerData.dDist4Gr2 = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Dist4Gr2",
          JointDesignUtils.Utils.roundValueUp(dMinIntermedDist * dPatternDiameter, 5d));
        fillerData.nBoltsPositionAlong = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsPositionAlong", 0);
        fillerData.dDistBtwGroups = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistBtwGroups", 100d);
        fillerData.dDistGussetBoltAlong = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistGussetBoltAlong",
          JointDesignUtils.Utils.roundValueUp(dMinEdgeDist * dPatternDiameter, 5d));
        fillerData.dOffset = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Offset", 0d);
        fillerData.nCreateBoltsInside = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "CreateBoltsInside", 1);
        // The main member's gauge line distance becomes the Trusquinage default when positive,
        // otherwise 30.
        JointDesignUtils.Utils.GetGaugeLinesDist((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
          out double dGaugeDist, false);
        // Only the default uses the gauge distance; a stored Trusquinage value takes its place.
        fillerData.dTrusquinage = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "Trusquinage",
          dGaugeDist > 0 ? dGaugeDist : 30d);
        fillerData.nNoBoltsAcross = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NoBoltsAcross", 1);
        fillerData.dDistBtwBoltsAcross = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50d);
        fillerData.dDistGussetBoltAcross = (double)JointDesignUtils.Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0d);
      }
    }

    /// <summary>
    /// Reads the module settings, the efforts and the profiles data
    /// </summary>
    private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
    {
      // Stays true unless either diagonal has a single case named SimpleMax...; CheckJoint
      // discards this value.
      bShowLoadCaseName = true;
      // Reset before the by-ref call so a value from an earlier joint is not carried over.
      m_DesignSystem = DesignSystem.Imperial;
      JointDesignUtils.Utils.getDesignSystem(m_joint, ref m_DesignSystem);

      // Module settings stored on the joint; the report format keys are the same ones
      // GetLastReportFilename reads.
      m_BoltThreadCondition = (eBoltThreadCondition)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "BoltThreadCondition", 0);
      m_ConclusionReportFormat = (eTextReportFormat)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
      m_DetailedReportFormat = (eDetailedReportFormat)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
      m_StandardEN = (eStandardEN)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "StandardEN", 0);
      m_Steel = (eSteel)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "Exposed", 0);
      m_DisplayOptions = (AstDocReport.eDisplayOptions)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this,
        "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

      // Efforts on both diagonals
      JointDesignUtils.Utils.computeTheEfforts(m_joint,
        (AstSTEELAUTOMATIONLib.IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this),
        m_joint.UseDetailedTorsors, out m_dfM1, out m_dfN1, out m_dfV1, out m_sCaseName1, 1);
      // Efforts for diagonal 1 and diagonal 2 replace the force and name arrays; their lengths can
      // differ.
      JointDesignUtils.Utils.computeTheEfforts(m_joint,
        (AstSTEELAUTOMATIONLib.IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this),
        m_joint.UseDetailedTorsors, out m_dfM2, out m_dfN2, out m_dfV2, out m_sCaseName2, 2);

      // A single case whose name starts with SimpleMax on either diagonal switches off the load
      // case name.
      if ((m_sCaseName1.Length == 1 && m_sCaseName1[0].StartsWith("SimpleMax")) ||
          (m_sCaseName2.Length == 1 && m_sCaseName2[0].StartsWith("SimpleMax")))
        bShowLoadCaseName = false;

      // Main member force arrays are sized to the paired cases and start at zero until a force
      // routine fills them.
      int nCases = Math.Min(m_sCaseName1.Length, m_sCaseName2.Length);
      m_dfMc = new double[nCases];
      m_dfNc = new double[nCases];
      m_dfVc = new double[nCases];

      // Profiles data
      JointDesignUtils.Utils.getIntersectionPoint((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects,
        out AstSTEELAUTOMATIONLib.IPoint3d ptIntersection, null);
      // Profile data for exactly three inputs: the main member at the members' intersection point,
      // each diagonal at its cut origin against the main member.
      m_ProfilesData = new ProfileData[3];
      AstSTEELAUTOMATIONLib.ICS3d cutCS = null;
      AstSTEELAUTOMATIONLib.eBeamEnd cutEnd = default;
      // Indexes 0 to 2 are read, so at least three input objects are required; CheckJoint tests
      // this first.
      for (int i = 0; i < 3; i++)
      {
        AstSTEELAUTOMATIONLib.IBeam beam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[i];
        if (i == 0)
          m_ProfilesData[i] = new ProfileData(beam, ptIntersection);
        else
        {
          beam.getCutOuterCS(true, (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0],
            -1, ref cutCS, ref cutEnd, true);
          // The diagonal profiles are evaluated at the cut origin, where they meet the main
          // member.
          m_ProfilesData[i] = new ProfileData(beam, cutCS.Origin);
        }
      }

      // Materials of the created plates
      m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
      // Both materials start from the default plate material; checking replaces them with the
      // created plates' materials.
      m_EndPlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
      // Only a checking call reads the created objects.
      if (bUsedForChecking)
      {
        bool bGussetFound = false;
        bool bEndPlateFound = false;
        AstSTEELAUTOMATIONLib.IAstObjectsArr createdObjects = (AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.CreatedObjects;
        // Role names starting with "Gusset" and "EndPlate" give the materials; without an end
        // plate the scan runs to the end, and the last gusset seen sets the plate material.
        for (int i = 0; i < createdObjects.Count; i++)
        {
          string sRoleName = ((AstSTEELAUTOMATIONLib.IRole)createdObjects[i].RoleObject).Name.ToString();
          if (sRoleName.StartsWith("Gusset"))
          {
            m_PlateMaterial = new Material(((AstSTEELAUTOMATIONLib.IEqualPartObject)createdObjects[i]).Material.ToString());
            bGussetFound = true;
          }
          if (sRoleName.StartsWith("EndPlate"))
          {
            m_EndPlateMaterial = new Material(((AstSTEELAUTOMATIONLib.IEqualPartObject)createdObjects[i]).Material.ToString());
            bEndPlateFound = true;
          }
          // The scan stops once both plates have been found.
          if (bGussetFound && bEndPlateFound)
            break;
        }
      }
    }

    /// <summary>
    /// Get the highest point from a list along the given direction. 
    /// </summary>
    void getHighestPt(AstSTEELAUTOMATIONLib.IPoint3dArray points, AstSTEELAUTOMATIONLib.IVector3d vector, out AstSTEELAUTOMATIONLib.IPoint3d ptHighest)
    {
      // Returns the first of the points after SortPoints orders them along vector.
      ptHighest = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      // The points are copied into a new array so that sorting leaves the caller's array in its
      // original order.
      AstSTEELAUTOMATIONLib.IPoint3dArray newArr = (AstSTEELAUTOMATIONLib.IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
      for (int i = 0; i < points.Count; i++)
      {
        AstSTEELAUTOMATIONLib.IPoint3d pt = points[i];
        AstSTEELAUTOMATIONLib.IPoint3d newPt = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
        newPt.setFrom(pt);
        newArr.Add(newPt);
      }
      // SortPoints reorders newArr in place through the ref parameter.
      JointDesignUtils.Utils.SortPoints(ref newArr, vector);
      // Element 0 of the sorted copy is returned.
      ptHighest = newArr[0];
    }

    /// <summary>
    /// Tests whether two points lie on the same side of a plane by comparing their offset vectors
    /// from it.
    /// </summary>
    private void pointsOnSameSideOfPlane(AstSTEELAUTOMATIONLib.IPlane plane, AstSTEELAUTOMATIONLib.IPoint3d pt1, AstSTEELAUTOMATIONLib.IPoint3d pt2,
                                        out bool bPointsOnSameSide)
    {
      AstSTEELAUTOMATIONLib.IVector3d vectorToPlane1;
      AstSTEELAUTOMATIONLib.IVector3d vectorToPlane2;
      AstSTEELAUTOMATIONLib.IPoint3d projPt1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      AstSTEELAUTOMATIONLib.IPoint3d projPt2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      projPt1.setFrom(pt1);
      projPt2.setFrom(pt2);
      // Copies are projected, so pt1 and pt2 stay where they were.
      projPt1.orthoProject(plane); projPt2.orthoProject(plane);

      vectorToPlane1 = pt1.Subtract(projPt1);
      vectorToPlane2 = pt2.Subtract(projPt2);

      // Same side means the two offset vectors point the same way within a 0.001 tolerance.
      if(vectorToPlane1.IsCodirectionalWithTol(vectorToPlane2, 0.001))
      {
        bPointsOnSameSide = true;
        return;
      }
      else
      {
        bPointsOnSameSide = false;
        return;
      }
    }
    /// <summary>
    /// Keeps the gauge points that lie on the other side of plSplit from ptKLowLeft.
    /// </summary>
    void splitGaugePoints(AstSTEELAUTOMATIONLib.IPoint3dArray ptsGauge, AstSTEELAUTOMATIONLib.IPoint3d ptKLowLeft, AstSTEELAUTOMATIONLib.IPlane plSplit,
      out AstSTEELAUTOMATIONLib.IPoint3dArray ptsGaugeSplitted)
    {
      ptsGaugeSplitted = (AstSTEELAUTOMATIONLib.IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

      // The count is read once before the loop.
      for (int i = 0, n = ptsGauge.Count; i < n; i++)
      {
        AstSTEELAUTOMATIONLib.IPoint3d pt = ptsGauge[i];
        bool bPointsOnSameSide = true;
        pointsOnSameSideOfPlane(plSplit, ptKLowLeft, pt, out bPointsOnSameSide);
        // Points on the reference corner's side are left out.
        if (!bPointsOnSameSide)
          ptsGaugeSplitted.Add(pt);
      }
    }

    /// <summary>
    /// Computes the distance to gauge lines for angles
    /// </summary>
    private double computeDistToGaugeLines4Angles(int nDiagIndex)
    {
      // Default first column distance for a diagonal's bolts: the distance from a profile corner
      // to the gauge line on the other side of the split plane, or half the leg when no such gauge
      // line is found.
      double dResult = 0;
      AstSTEELAUTOMATIONLib.IBeam mainBeam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
      AstSTEELAUTOMATIONLib.IBeam diag = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[nDiagIndex];

      AstSTEELAUTOMATIONLib.ICS3d mainBeamCSS = mainBeam.PhysicalCSStart;
      AstSTEELAUTOMATIONLib.ICS3d diagCSS = diag.PhysicalCSStart;
      AstSTEELAUTOMATIONLib.ICS3d diagCut = null;
      AstSTEELAUTOMATIONLib.IVector3d mainBeamXAxis = mainBeamCSS.XAxis;
      AstSTEELAUTOMATIONLib.IVector3d diagXAxis = diagCSS.XAxis;
      AstSTEELAUTOMATIONLib.IVector3d projVect;
      AstSTEELAUTOMATIONLib.IVector3d diagEndXAxis = diagCSS.XAxis;
      AstSTEELAUTOMATIONLib.IVector3d diagYAxis = diagCSS.YAxis;
      AstSTEELAUTOMATIONLib.IVector3d diagZAxis = diagCSS.ZAxis;
      AstSTEELAUTOMATIONLib.eBeamEnd diagEnd = default;

      // Cut outer coordinate system of the diagonal against the main member, here with false as
      // the first argument.
      diag.getCutOuterCS(false, mainBeam, -1, ref diagCut, ref diagEnd, true);

      // When the cut is at the diagonal's end, its X axis is reversed.
      if (diagEnd == AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd)
        diagXAxis.Multiply(-1);

      AstSTEELAUTOMATIONLib.IPoint3d auxPoint = diagCut.Origin;
      // projVect is perpendicular to both the main member and the diagonal.
      projVect = mainBeamXAxis.CrossProduct(diagXAxis);
      // diagXAxis becomes the in-plane direction perpendicular to the main member.
      diagXAxis = mainBeamXAxis.CrossProduct(projVect);
      AstSTEELAUTOMATIONLib.IPlane plane1 = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      AstSTEELAUTOMATIONLib.IPlane plane2 = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // plane1 passes through the cut origin with that direction as normal.
      plane1.CreateFromPointAndNormal(auxPoint, diagXAxis);
      diagYAxis.Project(plane1);
      // If the diagonal's Y axis, projected onto plane1, is parallel with projVect, its flanges
      // are treated as parallel to the gusset.
      bool isBeamFlangsParallelToDiag = diagYAxis.IsParallelWith(projVect);
      // The projection above changed diagYAxis, so it is read again from the start coordinate
      // system.
      diagYAxis = diagCSS.YAxis; //  Since the vector was projected
      // Draft lines of the profile are gauge line points in profile coordinates.
      AstSTEELAUTOMATIONLib.IPoint3dArray userPoints = diag.getProfType().getDraftLines();
      // Each draft point is taken into world coordinates through the beam system and the mid
      // coordinate system.
      for (int k = 0, nOuterPts = userPoints.Count; k < nOuterPts; k++)
      {
        AstSTEELAUTOMATIONLib.IPoint3d userPoint = userPoints[k];
        AstSTEELAUTOMATIONLib.IMatrix3d mat3d = diag.getMatSysAsXY2Sys();
        userPoint.TransformBy(mat3d);
        AstSTEELAUTOMATIONLib.IMatrix3d mat31d = diag.PhysicalCSMid.Matrix3d;
        userPoint.TransformBy(mat31d);
      }

      AstSTEELAUTOMATIONLib.IPlane planeSplit = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      AstSTEELAUTOMATIONLib.IPlane planeLeg = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
      // The bottom-left corner is the reference point for every distance measured here.
      diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eAxis_X7Y_BottomLeft, out AstSTEELAUTOMATIONLib.IPoint3d ptKLowLeft,
        out AstSTEELAUTOMATIONLib.IVector3d vectEndFlgLeftToFlgRight);
      AstSTEELAUTOMATIONLib.IPoint3d ptKLowRight;
      // The flange orientation picks the split plane (through the centre, normal to Z or Y), the
      // second corner (bottom right or top left) and the leg plane.
      if (isBeamFlangsParallelToDiag)
      {
        diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrMid, out ptKLowRight,
          out vectEndFlgLeftToFlgRight);
        planeSplit.CreateFromPointAndNormal(ptKLowRight, diagZAxis);
        diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eAxis_X1Y_BottomRight, out ptKLowRight,
          out vectEndFlgLeftToFlgRight);
        planeLeg.CreateFromPointAndNormal(ptKLowLeft, diagYAxis);
      }
      else
      {
        // Other orientation: the split plane is normal to Y and the second corner is the top left.
        diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kRefAxisCentrMid, out ptKLowRight,
          out vectEndFlgLeftToFlgRight);
        planeSplit.CreateFromPointAndNormal(ptKLowRight, diagYAxis);
        diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eAxis_X3Y_TopLeft, out ptKLowRight,
          out vectEndFlgLeftToFlgRight);
        planeLeg.CreateFromPointAndNormal(ptKLowLeft, diagZAxis);
      }
      // Corner-to-corner vector, used as the sorting direction and as the fallback leg.
      vectEndFlgLeftToFlgRight = ptKLowRight.Subtract(ptKLowLeft);
      // With draft lines, the gauge point chosen is the first one on the far side of the split
      // plane when sorted along the leg.
      if (userPoints.Count > 0)
      {
        // Only points across the split plane from the corner are kept.
        splitGaugePoints(userPoints, ptKLowLeft, planeSplit, out AstSTEELAUTOMATIONLib.IPoint3dArray ptsGauge);
        getHighestPt(ptsGauge, vectEndFlgLeftToFlgRight, out ptKLowRight);

        // The gauge point is projected along the diagonal's end X axis onto the plane through the
        // corner, and the vector from it to the corner is measured.
        plane2.CreateFromPointAndNormal(ptKLowLeft, diagEndXAxis);
        ptKLowRight.Project(plane2, diagEndXAxis);
        vectEndFlgLeftToFlgRight = ptKLowLeft.Subtract(ptKLowRight);
      }
      // The vector is flattened onto the leg plane before its direction is tested.
      vectEndFlgLeftToFlgRight.Project(planeLeg);

      bool isVectorParallel;
      // The expected leg direction is Y for one flange orientation and Z for the other.
      if (!isBeamFlangsParallelToDiag)
        isVectorParallel = vectEndFlgLeftToFlgRight.IsParallelWith(diagYAxis);
      else
        isVectorParallel = vectEndFlgLeftToFlgRight.IsParallelWith(diagZAxis);

      // A vector parallel with the leg gives its length as the result.
      if (isVectorParallel)
        dResult = vectEndFlgLeftToFlgRight.Length;
      else
      {
        // Otherwise the result is half the corner-to-corner distance, e.g. 50 for a 100 leg.
        if (isBeamFlangsParallelToDiag)
          diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eAxis_X1Y_BottomRight, out ptKLowRight, out vectEndFlgLeftToFlgRight);
        else
          diag.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.eAxis_X3Y_TopLeft, out ptKLowRight, out vectEndFlgLeftToFlgRight);
        vectEndFlgLeftToFlgRight = ptKLowRight.Subtract(ptKLowLeft);
        dResult = vectEndFlgLeftToFlgRight.Length;
        // Halving puts the column at the middle of the leg.
        dResult *= 0.5;
      }
      return dResult;
    }

    /// <summary>
    /// Writes the signed main member forces of one load case as a section with three paragraphs.
    /// </summary>
    private void addColumnForcesValues(JointDesignReport Report, int nTorsorsIndex)
    {
      // The values printed are the ones the force routine left in m_dfMc, m_dfNc and m_dfVc.
      Report.AddSection(Prompts.Instance["JColumnEfforts"]);
      Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_M"],
                                         m_dfMc[nTorsorsIndex]));
      Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_N"],
                                       m_dfNc[nTorsorsIndex]));
      Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_V"],
                                        m_dfVc[nTorsorsIndex]));
    }

    /// <summary>
    /// Gives the check methods the formatter created in CheckJoint; it returns null before
    /// CheckJoint has run.
    /// </summary>
    private UnitFormattableString GenericString
    {
      get => m_UnitFormattableString;
    }
    /// <summary>
    /// Bolt rows for the report: diagonal 1 and diagonal 2 when bolted, the end plate bolts when
    /// the end plate is bolted, and the gusset-to-main-member bolts for connection types above 1;
    /// groups with zero bolts are left out.
    /// </summary>
    private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
    {
      List<BoltInfo> listBolts = new List<BoltInfo>();
      // This default is read once and shared by every row.
      double nDiameter = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
      // Diagonal weld location 0 means bolts, so a row is added only then.
      if (fillerData.nDiagGussetWeldLocation1 == 0)
      {
        BoltInfo bolt = new BoltInfo();
        bolt.Name = AstorJointsCalculation.Instance.getBoltName(5);
        bolt.BoltType = fillerData.sGDBoltsStandard;
        bolt.Diameter = fillerData.dGDDiameter;
        // Bolt count is rows times columns, e.g. 2 x 1 = 2.
        bolt.Number = fillerData.nGDNoLinesDiag1 * fillerData.nGDNoColumnsDiag1;
        bolt.Grade = fillerData.sGDBoltsMaterial;
        bolt.Assembly = fillerData.sGDBoltsSet;
        bolt.HoleDiameter = nDiameter;
        Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out double dBoltTensileStressArea);
        bolt.Area = dBoltTensileStressArea;
        // Groups with zero rows or columns give zero bolts and are not listed.
        if (bolt.Number != 0)
          listBolts.Add(bolt);
      }
      if (fillerData.nDiagGussetWeldLocation2 == 0)
      {
        BoltInfo bolt = new BoltInfo();
        bolt.Name = AstorJointsCalculation.Instance.getBoltName(6);
        bolt.BoltType = fillerData.sGDBoltsStandard;
        bolt.Diameter = fillerData.dGDDiameter;
        bolt.Number = fillerData.nGDNoLinesDiag2 * fillerData.nGDNoColumnsDiag2;
        bolt.Grade = fillerData.sGDBoltsMaterial;
        bolt.Assembly = fillerData.sGDBoltsSet;
        bolt.HoleDiameter = nDiameter;
        Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out double dBoltTensileStressArea);
        bolt.Area = dBoltTensileStressArea;
        if (bolt.Number != 0)
          listBolts.Add(bolt);
      }
      // Only a bolted end plate (2) has bolts; the welded one (1) adds no row.
      if (fillerData.nCreateEndPlatePg9 == 2)
      {
        BoltInfo bolt = new BoltInfo();
        bolt.Name = AstorJointsCalculation.Instance.getBoltName(7);
        bolt.BoltType = fillerData.sBoltsStandard;
        bolt.Diameter = fillerData.dBoltsDiameter;
        // The end plate pattern has two bolt columns, so three rows give six bolts.
        bolt.Number = fillerData.nNumberOfBolts * 2 /* two columns */;
        bolt.Grade = fillerData.sBoltsMaterial;
        bolt.Assembly = fillerData.sBoltsSet;
        bolt.HoleDiameter = nDiameter;
        Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out double dBoltTensileStressArea);
        bolt.Area = dBoltTensileStressArea;
        if (bolt.Number != 0)
          listBolts.Add(bolt);
      }
      // Connection types above 1 are bolted, matching where readFillerData reads the BG values.
      if (fillerData.nBGConnectionType > 1)
      {
        BoltInfo bolt = new BoltInfo();
        bolt.Name = AstorJointsCalculation.Instance.getBoltName(8);
        bolt.BoltType = fillerData.sBGBoltsStandard;
        bolt.Diameter = fillerData.dBGDiameter;
        // Bolts on both sides double the count: 2 x (2 + 2) x 1 = 8.
        bolt.Number = (fillerData.nCreateBoltsInside != 0 ? 2 : 1)
                     * (fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along)
                     * fillerData.nNoBoltsAcross;
        bolt.Grade = fillerData.sBGBoltsMaterial;
        bolt.Assembly = fillerData.sBGBoltsSet;
        bolt.HoleDiameter = nDiameter;
        Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out double dBoltTensileStressArea);
        bolt.Area = dBoltTensileStressArea;
        if(bolt.Number != 0)
          listBolts.Add(bolt);
      }
      // The list keeps this fixed order: diagonal 1, diagonal 2, end plate, main member.
      return listBolts;
    }
  };
}
