/*
 * Runs an EC3 design check on a triple gusset joint: a main member plus three diagonals joined
 * through gusset plates. The host creates the dialog pages through the page methods and frees them
 * through FreeUserPages and FreeUserTorsorsPage. CheckJoint does the checking. It reads the filler
 * data, adds each diagonal's load cases, builds bolt patterns and weld geometry, checks every
 * load-case combination and then writes a text report and a detailed report. The checks share
 * state through fields: the per-diagonal force and case-name arrays, the corrected column force
 * arrays, the materials and profile data, and the weld-thickness list that CheckJoint clears and
 * later reports.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using AstDocReport;
using System.Linq.Expressions;
using Autodesk.AdvanceSteel.Dialogs;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
	{
        
        #region constructors
		/// <summary>
		/// Sets the defaults: SI units, threaded bolts, an RTF detailed report, a text conclusion
		/// report and EN 10025. These hold until settings or filler data replace them.
		/// </summary>
		public TripleGussetDesign()
		{
			m_DesignSystem = DesignSystem.DesignSystem_SI;
			m_nRecalculateSimpleMaxTorsor = 0;
			m_BoltThreadCondition = eBoltThreadCondition.Threaded;
			m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
			m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
			m_StandardEN = eStandardEN.EN_10025;
			m_Steel = eSteel.kExposed;
			m_DisplayOptions = eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;
			m_dGussetLengthAtColumn = 0.0;
			m_dDiag1HeightAtGusset = 0.0;
			m_dDiag2HeightAtGusset = 0.0;
			m_dDiag3HeightAtGusset = 0.0;
			// Each force and case-name array starts with a single entry. If nothing replaces the
			// case-name arrays, the load-case loop in CheckJoint runs exactly once.
			m_dfMc = new double[1];
			m_dfNc = new double[1];
			m_dfVc = new double[1];
			m_dfM1 = new double[1];
			m_dfM2 = new double[1];
			m_dfM3 = new double[1];
			m_dfN1 = new double[1];
			m_dfN2 = new double[1];
			m_dfN3 = new double[1];
			m_dfV1 = new double[1];
			m_dfV2 = new double[1];
			m_dfV3 = new double[1];
			m_sCaseName1 = new string[1];
			m_sCaseName2 = new string[1];
			m_sCaseName3 = new string[1];
			m_bIsEccentric = true;
			m_WeldsThickness = new List<WeldInfo>();
		}

		~TripleGussetDesign()
		{
		}
		#endregion

		#region public methods
		public StressModuleJoint Joint
		{
		  set
		  {
			 m_joint = value;
		  }
		  get
		  {
			 return m_joint;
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
		/// The getter always returns the same fixed text, and the setter discards whatever value it
		/// is given.
		/// </summary>
		public string Standard
		{
			get
			{
				return "Standard";
			}
			set	{}
		}
		public bool DesignEngineAvailable() 
		{
			return true;
		}
		public AstSTEELAUTOMATIONLib.eJointStatus ExportJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE; 
		}
		/// <summary>
		/// Does nothing until a joint has been assigned. After that, the shared utility fills the
		/// EC3 design data for this module on that joint.
		/// </summary>
		public void InitializeDesignModuleData() 
		{
			if(m_joint == null)
				return; 
			JointDesignUtils.Utils.InitializeEC3JointDesignData(m_joint, this);
		}
		/// <summary>
		/// Each dialog is disposed and then set to null. Calling this twice is therefore harmless,
		/// and the next GetUserPages call builds fresh dialogs.
		/// </summary>
		public void FreeUserPages()
		{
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
			if (m_TorsorsPage3 != null)
			{
				m_TorsorsPage3.Dispose();
				m_TorsorsPage3 = null;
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
		/// A quick request always gets the .txt name. Otherwise the stored "ReportFormat" value is
		/// read, and if it is missing it is first initialised from the "JointDesignReportFormat"
		/// default. Only the RTF value gives .rtf; any other value gives .html.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
				return m_joint.GetModuleOutputFileName(this) + ".txt";

			int nFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", (object)ASDefaultsProvider.Instance.GetDefaultInt((int)eTextReportFormat.kTxtReportFormat, "JointDesignReportFormat"));

			if (nFormat == (int)eDetailedReportFormat.kRTFReportFormat)
			{
				// The chosen format is also written back to m_DetailedReportFormat, so the next
				// CheckJoint run generates the detailed report under the same extension.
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
		/// Only checking and load-case use are offered. This matches PresizeJoint, ImportJoint and
		/// ExportJoint, which all return NONE.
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
		/// Builds one torsor page per diagonal, for kTerm1, kTerm2 and kTerm3. Each dialog's window
		/// handle is wrapped in a rule page and added in diagonal order. The old torsor names are
		/// converted before any dialog reads them.
		/// </summary>
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			convertOldMaxTorsorsInternalNames();
			m_TorsorsPage1 = new TorsorsDlg(false, false);
			m_TorsorsPage1.setJoint(this, eDimension.kTerm1);
			RulePage page = m_joint.CreateRulePage();
			page.title = 88160;
			page.hWnd = (int)m_TorsorsPage1.Handle;
			pagesRet.Add(page);

			m_TorsorsPage2 = new TorsorsDlg(false, false);
			m_TorsorsPage2.setJoint(this, eDimension.kTerm2);
			RulePage page2 = m_joint.CreateRulePage();
			page2.title = 88161;
			page2.hWnd = (int)m_TorsorsPage2.Handle;
			pagesRet.Add(page2);

			m_TorsorsPage3 = new TorsorsDlg(false, false);
			m_TorsorsPage3.setJoint(this, eDimension.kTerm3);
			RulePage page3 = m_joint.CreateRulePage();
			page3.title = 88162;
			page3.hWnd = (int)m_TorsorsPage3.Handle;
			pagesRet.Add(page3);
		}
		/// <summary>
		/// Builds the single settings page. The same prompt number serves as both the sheet prompt
		/// and the page title.
		/// </summary>
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{		
			pPropSheetData.SheetPrompt = 88140;
		
			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);
			RulePage page = m_joint.CreateRulePage();
			page.title = 88140;
			page.hWnd = (int)m_SettingsPage.Handle;
		
			pagesSettingsRet.Add(page);
		}
		/// <summary>
		/// Unlike the other page methods, this fills the page supplied by the caller instead of
		/// creating a new one.
		/// </summary>
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			convertOldMaxTorsorsInternalNames();
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
		}
		public AstSTEELAUTOMATIONLib.eJointStatus ImportJoint() 
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE; 
		}
		public AstSTEELAUTOMATIONLib.eJointStatus PresizeJoint() 
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusNONE; 
		}
		public AstSTEELAUTOMATIONLib.eJointStatus CheckJoint()
		{
			// The weld list is cleared first so that welds recorded by an earlier run do not
			// appear in this report.
			m_WeldsThickness.Clear();
			eJointStatus nElementStatus = eJointStatus.kJointStatusNONE;
			//at least 4 IOR children
			if (m_joint.InputObjects.Count < 4)
				return nElementStatus;
			// Every check result is OR-ed into this status. Once a failure flag is set, a later
			// passing check cannot clear it.
			nElementStatus = eJointStatus.kJointStatusOK;

			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["TripleGusset_ReportTitle"];
			
			bool bGussetDataProcessed;

			//read mandatory filler input data
			setDefaultValues(true, out bGussetDataProcessed);

			JointFillerData fillerData = new JointFillerData();
			readFillerData(ref fillerData);

			// The formatter is kept in a field so the private check helpers can reuse it with the
			// joint's units.
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["TripleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

			// add input forces, sections, and loading cases 
			UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2", AstCrtlDb.Instance.readUPS_PRP(96842) + " 3" });
			UtilsBase.addForcesAtEdges();

			// Each diagonal's cases are added and then validated in turn. If any validation fails,
			// the method returns NONE before the report is generated.
			UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM1, m_dfN1, m_dfV1, m_sCaseName1);
			if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName1))
				return eJointStatus.kJointStatusNONE;
			UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM2, m_dfN2, m_dfV2, m_sCaseName2);
			if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName2))
				return eJointStatus.kJointStatusNONE;
			UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM3, m_dfN3, m_dfV3, m_sCaseName3);
			if (!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName3))
				return eJointStatus.kJointStatusNONE;

			UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
			UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3TripleGusset_NSAModule");

			//compute bolt pattern
			RectangularBoltPattern[] BoltPattern = new RectangularBoltPattern[3];
			// These are placeholder patterns. They are replaced through out parameters only in the
			// bolted branch below; in the welded case they stay as they are.
			RectangularBoltPattern BoltPatternColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16.0f, 2);
			RectangularBoltPattern BoltPatternEndPlate = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16.0f, 2);
			getBoltPattern(fillerData, out BoltPattern[0], 1);
			getBoltPattern(fillerData, out BoltPattern[1], 2);
			getBoltPattern(fillerData, out BoltPattern[2], 3);

			//get weld data from bracings
			IPoint3d BeamGussetCenterPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d TopConnectionPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d BottomConnectionPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d Diag3GussetCenterPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d MidConnectionPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d MidBeamGussetTwoInterPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d MidConnLinesIntersect = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d MidPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d InitialBeamGussetCenterPoint = new DSCGEOMCOMLib.Point3dClass();
			IPoint3d InitialDiag3GussetCenterPoint = new DSCGEOMCOMLib.Point3dClass();
			double dDist2 = 0.0;
			double[] dA = new double[3];
			double[] dCw = new double[3];
			double[] dHp = new double[3]; double[] dLw = new double[3]; double[] dnw = new double[3];

			// Diagonals 1 and 3 are computed first, because the points they return are the inputs
			// for the middle diagonal below.
			ComputeWeldData4Bracing(fillerData, BoltPattern[0], 1, ref dCw[0], ref dHp[0], ref dnw[0], ref BeamGussetCenterPoint, ref BottomConnectionPoint, ref TopConnectionPoint, ref MidConnectionPoint);

			ComputeWeldData4Bracing(fillerData, BoltPattern[2], 3, ref dCw[2], ref dHp[2], ref dnw[2], ref Diag3GussetCenterPoint, ref MidBeamGussetTwoInterPoint, ref MidConnLinesIntersect, ref MidPoint);

			// The gusset centre points are copied now because ComputeWeldData4MidBracing receives
			// the originals by ref.
			InitialBeamGussetCenterPoint.setFrom(BeamGussetCenterPoint);
			InitialDiag3GussetCenterPoint.setFrom(Diag3GussetCenterPoint);

			// Diagonal 2 (index 1) is computed from the geometry of diagonals 1 and 3. This call
			// also fills dDist2 and the dA and dLw arrays that are later used for all three
			// diagonals.
			ComputeWeldData4MidBracing(fillerData, BottomConnectionPoint, MidBeamGussetTwoInterPoint, ref BeamGussetCenterPoint, ref Diag3GussetCenterPoint, MidConnectionPoint, MidPoint, TopConnectionPoint, MidConnLinesIntersect, ref dDist2, ref dCw[1], ref dHp[1], ref dnw[1], ref dA, ref dLw);

			// Picks a plate that has a JointTransfer and whose transfer id or role contains
			// "gusset", in any case. If no plate matches, an empty contour is passed on to
			// checkGusset.
			System.Func<IPlate, bool> filterFunc = x => x.HasPropertyValue(y => y.JointTransfer) && (x.JointTransfer.Id.ToLowerInvariant().Contains("gusset") || x.Role.ToLowerInvariant().Contains("gusset"));
			IPlate beamGusset = Utils.GetObject<IPlate>(m_joint, filterFunc);
			IAugPolygon3d gussetBaseContour = new DSCGEOMCOMLib.AugPolygon3dClass();
			if (beamGusset != null)
				gussetBaseContour = beamGusset.getBaseContour();

			//compute column gusset length
			m_dGussetLengthAtColumn = BeamGussetCenterPoint.DistanceTo(Diag3GussetCenterPoint) - fillerData.dProjection5 - fillerData.dProjection6;

			//for weld connection on central diagonal - calculate gap at the center of a weld on gusset between diagonals and column
			BoltPattern[1].IntermedDistRows[(int)BoltPattern[1].IntermedDistRows.Length - 1] = dDist2;

			// bolted connection case
			double dLeftOffset = 0.0;
			double dRightOffset = 0.0;
			double dEndPlateOffsetLeft = 0.0;
			double dEndPlateOffsetRight = 0.0;

			// The bolted branch is taken for connection types 2 or 3, or when nCreateEndPlatePg9
			// is 2. Inside it, the end-plate pattern is built only when nCreateEndPlatePg9 is not
			// 0.
			if (fillerData.nBGConnectionType == 2 || fillerData.nBGConnectionType == 3 || fillerData.nCreateEndPlatePg9 == 2)
			{
				getBoltPatternOnColumn_BoltedConnection(fillerData, BeamGussetCenterPoint, Diag3GussetCenterPoint, out BoltPatternColumn, out dLeftOffset, out dRightOffset);
				if (fillerData.nCreateEndPlatePg9 != 0)
				{
					getBoltPatternOnColumn_EndPlateConnection(fillerData, BeamGussetCenterPoint, Diag3GussetCenterPoint, out BoltPatternEndPlate, out dEndPlateOffsetLeft, out dEndPlateOffsetRight);
				}
			}
			else //welded connection case
			{
				computeForcesForWeldedConnection(fillerData, BeamGussetCenterPoint, Diag3GussetCenterPoint);
			}

			//main check
			int[] nDiagGussetWeldLocation = new int[3] { fillerData.nDiagGussetWeldLocation1, fillerData.nDiagGussetWeldLocation2, fillerData.nDiagGussetWeldLocation3 };
			// The loop runs up to the shortest case-name array, so index i is valid for all three
			// diagonals. Cases are combined by position: the i-th case of each diagonal forms one
			// combination.
			for (int i = 0; i < Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length); i++)
			{
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[i] + " + " + m_sCaseName2[i] + " + " + m_sCaseName3[i]));
				
				for (int j = 0; j < 3; j++)
				{
					// A weld location takes precedence over bolts. For example, location 0 with
					// nv=2 and nh=1 runs checkBolts, while a non-zero location runs the weld check
					// even when no bolts exist. With neither, only a warning is added. The bracing
					// and gusset checks below run for every diagonal in every case.
					if (nDiagGussetWeldLocation[j] != 0 && BoltPattern[j].nv != 0 && BoltPattern[j].nh != 0)
						nElementStatus |= checkWeldOnBracing(Report, BoltPattern[j], fillerData, dA[j], dLw[j], dCw[j], dHp[j], i, j + 1);
					else if (nDiagGussetWeldLocation[j] == 0 && BoltPattern[j].nv != 0 && BoltPattern[j].nh != 0)
						nElementStatus |= checkBolts(Report, BoltPattern[j], fillerData, i, j + 1);
					else if (nDiagGussetWeldLocation[j] != 0)
						nElementStatus |= checkWeldOnBracing(Report, BoltPattern[j], fillerData, dA[j], dLw[j], dCw[j], dHp[j], i, j + 1);
					else
					{
						Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], j + 1));
						Report.AddSection(Prompts.Instance["JCheckBolts_Conditions"]);
						Report.AddParagraph(Prompts.Instance["WarningMessageTripleGusset"], ParagraphStatus.PS_VERIFICATION_WARNING);
						// nothing to check for bracings, leave nElementStatus unchanged
					}
					nElementStatus |= checkBracing(Report, BoltPattern[j], fillerData, i, j + 1);
					nElementStatus |= checkGusset(Report, BoltPattern[j], fillerData, dA[j], dLw[j], dnw[j], i, j + 1, gussetBaseContour);
				}

				//add end plate or column gusset check
				if (fillerData.nCreateEndPlatePg9 == 2)
				{
					Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EP"]);
					addColumnForcesValues(Report, i);
					nElementStatus |= checkBoltsOnEndPlate(Report, BoltPatternEndPlate, fillerData, dEndPlateOffsetLeft, dEndPlateOffsetRight, i);
					nElementStatus |= checkEndPlate(Report, BoltPatternEndPlate, fillerData, i);
				}
				else if (fillerData.nCreateEndPlatePg9 == 1)
				{
					Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EPWeld"]);
					addColumnForcesValues(Report, i);
					nElementStatus |= checkWeldOnEndPlate(Report, fillerData, i);
				}
				else if (fillerData.nBGConnectionType > 1)
				{
					Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_Bolted"]);
					addColumnForcesValues(Report, i);
					nElementStatus |= checkBoltsOnColumn(Report, BoltPatternColumn, fillerData, dLeftOffset, dRightOffset, i);
					nElementStatus |= checkGussetAtColumn(Report, BoltPatternColumn, fillerData, i);
				}

				//add check on gusset weld
				if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
				{
					if (fillerData.nBeamGussetWeldLocation != 0)
						nElementStatus |= checkWeldOnGusset(Report, fillerData, i);
				}
			}

			// After all cases have run, the weld thicknesses recorded by the checks and the bolt
			// properties are appended, and the conclusion is drawn from the combined status.
			UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), false);
			UtilsBase.addConclusion(Report, nElementStatus);

			//set reports options
			Report.SetDisplayFormula(m_DisplayOptions);
			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);

			//generate reports
			if (m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			else
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			
			// The extension chosen here matches the one GetLastReportFilename returns, because
			// both read m_DetailedReportFormat.
			if (m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			else
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

			return nElementStatus;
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
		/// <summary>
		/// Returns the names of every joint parameter this module reads, handing them back to the
		/// caller as an Array.
		/// </summary>
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			string[] usedParams = new string[] {"PlateThickness", "Dist2Diag1", "Dist2Diag2", "Dist2Diag3"
				, "Shape", "GussetPlCentered" , "GDDiameter"
				, "GDNoLinesDiag1", "GDNoColumnsDiag1", "GDNoLinesDiag2" 
				, "GDNoColumnsDiag2", "GDNoLinesDiag3" , "GDNoColumnsDiag3" 
				, "DistBoltDiag1", "IntermedDistLines1", "DistBoltGusset1" 
				, "EdgeDist1", "IntermedDistCols1", "DistBoltDiag2" 
				, "IntermedDistLines2", "DistBoltGusse2" , "EdgeDist2" 
				, "IntermedDistCols2", "DistBoltDiag3", "IntermedDistLines3" 
				, "DistBoltGusse3", "EdgeDist3", "IntermedDistCols3" 
				, "Projection1", "Projection2", "Projection3" 
				, "Projection4", "ParallelGussetPlate", "Projection5" 
				, "Projection6", "BeamGussetWeldTh", "Diag2GussetWeldTh"
				, "Diag1GussetWeldTh", "Diag1GussetWeldLocation", "Diag1WeldLength" 
				, "Diag3WeldLength", "BGConnectionType", "BGDiameter" 
				, "BoltsInGroup1Along", "Dist4Gr1", "BoltsInGroup2Along" 
				, "Dist4Gr2", "BoltsPositionAlong", "DistBtwGroups" 
				, "DistGussetBoltAlong", "CreateBoltsInside", "Trusquinage" 
				, "NoBoltsAcross", "DistBtwBoltsAcross", "DistGussetBoltAcross" 
				, "CreateEndPlatePg9", "WidthLayoutPg9", "WidthPg9" 
				, "WidthOffset1Pg9", "WidthOffset2Pg9", "HeightLayoutPg9" 
				, "HeightPg9", "HeightOffset1Pg9", "HeightOffset2Pg9" 
				, "BoltLayout", "BoltsOnGaugeLine", "Gauge" 
				, "EdgeDistance1", "EdgeDistance2", "Offset1" 
				, "NumberOfBolts", "IntermediateDistance", "EdgeDistance3" 
				, "EdgeDistance4", "Offset2", "BoltsDiameter"
				, "SlottedParts", "SlotDirection", "SlotOffset", "SlotLength", "Thickness"
				, "Stiffener"};

			pUsedParams = usedParams;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Checks the bolts between the gusset and the column for one load case. The second
		/// thickness and its ultimate strength belong to the main profile, so index 0 of each array
		/// is the gusset plate and index 1 is the column. m_ProfilesData and m_PlateMaterial must
		/// already be filled when this runs.
		/// </summary>
		private eJointStatus checkBoltsOnColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
		{
			eJointStatus status = eJointStatus.kJointStatusOK;

			// bolt group thickness to determine bolt effective length
			double[] Thicknesses = new double[2];
			double[] plateFu = new double[2];
			double dc = 0.0;
			for (int j = 0; j < BoltPattern.IntermedDistRows.Length; j++)
				dc += BoltPattern.IntermedDistRows[j];

			Thicknesses[0] = fillerData.dPlateThickness;
			
			bool bRotated;
			// If the main member is rotated relative to the second input, the bolts pass through
			// its flange, so the flange thickness is used instead of the web thickness.
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bRotated, true);
			if(!bRotated)
                Thicknesses[1] = m_ProfilesData[0].tw;
			else
                Thicknesses[1] = m_ProfilesData[0].tf;

            plateFu[0] = m_PlateMaterial.Fu;
            plateFu[1] = m_ProfilesData[0].Material.Fu;

			BoltStrengthCheck Check = new BoltStrengthCheck(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, Thicknesses, plateFu);
			// Only the column-side plate gets a horizontal offset; the gusset plate's offset stays
			// at 0.
			Check.BoltHorizontalLeftOffset[0] = 0.0;
			Check.BoltHorizontalLeftOffset[1] = dLeftOffset;
			
			Check.ThreadCondition = m_BoltThreadCondition;
			Check.BoltStandard = fillerData.sBGBoltsStandard;
			Check.BoltMaterial = fillerData.sBGBoltsMaterial;
			Check.NumberOfIdenticalConnObjs = 1;
			Check.BoltPositionForGussetJoints = 1;
			Check.StandardEN = m_StandardEN;
			Check.Steel = m_Steel;
			// The corrected column forces are taken as absolute values, so their sign does not
			// affect the result. nTorsorsIndex must lie within the corrected arrays.
			status |= Check.Check(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet ? 
				eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
			
			return status;
		}
		#endregion

		#region private fields
		UnitFormattableString m_UnitFormattableString;
		SimpleTorsorsDlg m_SimpleTorsorsPage;
		TorsorsDlg m_TorsorsPage1;
		TorsorsDlg m_TorsorsPage2;
		TorsorsDlg m_TorsorsPage3;
		SettingsDlg m_SettingsPage;
		eBoltThreadCondition m_BoltThreadCondition;
		AstSTEELAUTOMATIONLib.StressModuleJoint m_joint;
		DesignSystem m_DesignSystem;
		int m_nRecalculateSimpleMaxTorsor;
		Material m_PlateMaterial;
		Material m_EndPlateMaterial;
		eDetailedReportFormat m_DetailedReportFormat;
		eTextReportFormat m_ConclusionReportFormat;
		eStandardEN m_StandardEN;
		eSteel m_Steel;
		eDisplayOptions m_DisplayOptions;
		//needed for dimensions
		double m_dGussetLengthAtColumn;
		double m_dDiag1HeightAtGusset;
		double m_dDiag2HeightAtGusset;
		double m_dDiag3HeightAtGusset;
		
		//needed for recalculate
		string[] m_sCaseName1;
		string[] m_sCaseName2;
		string[] m_sCaseName3;
		double[] m_dfM1;
		double[] m_dfM2;
		double[] m_dfM3;
		double[] m_dfN1;
		double[] m_dfN2;
		double[] m_dfN3;
		double[] m_dfV1;
		double[] m_dfV2;
		double[] m_dfV3;
		//corrected
		double[] m_dfMc;
		double[] m_dfNc;
		double[] m_dfVc;
		bool m_bIsEccentric;
		/// <summary>
		/// Filled by the weld checks during CheckJoint and reported once after all cases have run.
		/// </summary>
		List<WeldInfo> m_WeldsThickness;
		ProfileData[] m_ProfilesData;
		#endregion
	}
}
