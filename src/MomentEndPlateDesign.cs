/*
 * Checks a bolted moment end plate joint between two beams for every load case and writes the
 * results as report files, as a COM-visible module whose interface methods the host calls.
 * CheckJoint drives the work. setDefaultValues loads settings, efforts, both profiles, measured
 * beam sizes and materials into fields, and readFillerData copies the joint parameters into a
 * struct. Per load case, getBoltPattern and RecomputeBoltPattern build the row and column
 * spacings, then either a moment-carrying chain or a beam-to-beam chain of checks runs. Those
 * checks share the offsets and outer-row counts held in fields, so they must run after
 * RecomputeBoltPattern for the same case. Everything lands in one JointDesignReport, saved as text
 * plus RTF or HTML.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using CheckState = JointDesignUtils.CheckState;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.Utilities;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using DSCGEOMCOMLib;

using IVector3d = AstSTEELAUTOMATIONLib.IVector3d;
using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using IPlane = AstSTEELAUTOMATIONLib.IPlane;
using ILine3d = AstSTEELAUTOMATIONLib.ILine3d;
using ICS3d = AstSTEELAUTOMATIONLib.ICS3d;
using IPoint3dArray = AstSTEELAUTOMATIONLib.IPoint3dArray;
using IAugPolygon3d = AstSTEELAUTOMATIONLib.IAugPolygon3d;
using IAugPolygonsArray = AstSTEELAUTOMATIONLib.IAugPolygonsArray;
using Vector3d = DSCGEOMCOMLib.Vector3d;

namespace EC3JointDesign
{
	/// <summary>
	/// The fixed GUID gives the COM class a stable identity for registration, so changing it makes
	/// the host see a different class.
	/// </summary>
	[
		ComVisible(true),
		Guid("2F56EE71-2311-4400-B96F-02E016A86B9E")
	]
	public class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppModuleExtension
	{     
		/// <summary>
		/// Formats unit-aware values for the report. CheckJoint creates it and GenericString
		/// returns it, so it stays null until CheckJoint has run.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;
		/// <summary>
		/// Host joint. InputObjects[0] is used as the main member (mB, profile index 0) and
		/// InputObjects[1] as the secondary beam (sB, profile index 1). Almost every method
		/// dereferences it, so it must be set through Joint before any other call.
		/// </summary>
		private StressModuleJoint m_joint;
		private DesignSystem m_DesignSystem;
		/// <summary>
		/// Dialogs created by the page getters; FreeUserPages and FreeUserTorsorsPage dispose them
		/// and clear the references.
		/// </summary>
		private TorsorsDlg m_pTorsorsPage;
		private SimpleTorsorsDlg m_SimpleTorsorsPage;
		private SettingsDlg m_SettingsPage;
		/// <summary>
		/// Settings re-read from module data by setDefaultValues at the start of each check; the
		/// constructor values only hold until then.
		/// </summary>
		private eBoltThreadCondition m_BoltThreadCondition;
		private eDetailedReportFormat m_DetailedReportFormat;
		private eTextReportFormat m_ConclusionReportFormat;
		private eStandardEN m_StandardEN;
		private eSteel m_Steel;
		private eDisplayOptions m_DisplayOptions;
		private int m_nRecalculateSimpleMaxTorsor;
		/// <summary>
		/// Per-load-case arrays that setDefaultValues fills with one entry per case; index i refers
		/// to the same case in every array.
		/// </summary>
		private string[] m_sCaseName;
		private double[] m_dfV;
		private double[] m_dfN;
		private double[] m_dfM;
		/// <summary>
		/// Axial and shear forces for each case as returned by Utils.getCombinedForcesDataAtMain;
		/// bolt, plate and beam checks use these rather than m_dfN and m_dfV.
		/// </summary>
		private double[] m_dfV_proj;
		private double[] m_dfN_proj;
		/// <summary>
		/// The material name from the defaults is used until setDefaultValues, when checking,
		/// replaces it with the material of the created end plate or stiffener objects.
		/// </summary>
		private Material m_PlateMaterial;
		private Material m_StiffenerMaterial;
		/// <summary>
		/// Secondary beam height, flange thickness, width and web thickness measured at the plate
		/// cut plane, which can differ from the profile values when the beam meets the main member
		/// at an angle.
		/// </summary>
		private double m_dSecBeamHeight;
		private double m_dSecBeamFlangeThick;
		private double m_dSecBeamWidth;
		private double m_dSecBeamWebThick;
		/// <summary>
		/// Number of bolt rows lying between the plate top or bottom edge and the beam edge offset,
		/// counted by getNumberOfOuterBolts from computeJointSituation.
		/// </summary>
		private int m_nNoTopBolts;
		private int m_nNoBottomBolts;
		/// <summary>
		/// Signed distances from the plate top and bottom edges to the secondary beam top and
		/// bottom. RecomputeBoltPattern sets them per load case and reduces them by any trimmed row
		/// spacing.
		/// </summary>
		private double m_dTopSecOff;
		private double m_dBottomSecOff;
		/// <summary>
		/// Total edge and row spacing removed when RecomputeBoltPattern drops extra outer rows; any
		/// non-zero value sets MoreThanTwoOutSideBolts on the bolt inspector.
		/// </summary>
		private double m_dCalculatedDistTop;
		private double m_dCalculatedDistBottom;
		/// <summary>
		/// Weld summary for the report, filled only while checking load case 0, so each weld
		/// appears once however many cases run.
		/// </summary>
		private List<WeldInfo> m_WeldsThickness;
		/// <summary>
		/// One list of rotational stiffness output values per load case that went through the
		/// moment-carrying chain, so it can hold fewer entries than there are load cases.
		/// </summary>
		private List<List<double>> m_ConclusionDiagramValues;
		/// <summary>
		/// Profile data with [0] for the main member at the joint intersection point and [1] for
		/// the secondary beam at the plate back face; set by setDefaultValues and null before it.
		/// </summary>
		private ProfileData[] m_ProfilesData;

		/// <summary>
		/// Starts every effort array with one element so nothing is null before setDefaultValues
		/// resizes them to the load case count. The section sizes set here are overwritten once
		/// setDefaultValues measures the secondary beam.
		/// </summary>
		public MomentEndPlateDesign()
		{
			m_DesignSystem = DesignSystem.DesignSystem_SI;
			m_nRecalculateSimpleMaxTorsor = 0;
			m_BoltThreadCondition = eBoltThreadCondition.Threaded;
			m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
			m_ConclusionReportFormat = eTextReportFormat.kTxtReportFormat;
			m_StandardEN = eStandardEN.EN_10025;
			m_Steel = eSteel.kExposed;
			m_sCaseName = new string[1];
			m_dfV = new double[1];
			m_dfN = new double[1];
			m_dfM = new double[1];
			m_dfV_proj = new double[1];
			m_dfN_proj = new double[1];
			m_dSecBeamHeight = 100d;
			m_dSecBeamFlangeThick = 10d;
			m_dSecBeamWidth = 100d;
			m_dSecBeamWebThick = 10d;
			m_nNoTopBolts = 0;
			m_nNoBottomBolts = 0;
			m_dTopSecOff = 0d;
			m_dBottomSecOff = 0d;
			m_dCalculatedDistTop = 0d;
			m_dCalculatedDistBottom = 0d;
			m_WeldsThickness = new List<WeldInfo>();
			m_ConclusionDiagramValues = new List<List<double>>();
		}

		~MomentEndPlateDesign()
		{
		}

		//////////////////////////
		// Implement Interface ///
		////////////////////////// 
		#region Implement INodeStressAppModule 

		///////////////////////
		// Define Properties 
		///////////////////////
		//! \brief	Returns joint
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

		public string Standard
		{
			set
			{
			}

			get
			{
				return "Standard";
			}
		}

		///////////////////////
		// Define methods
		///////////////////////
		public bool DesignEngineAvailable()
		{
			return true;
		}

		//! \brief	Export connection to other environments
		//! \return	int connection status (system type)
		public eJointStatus ExportJoint()
		{
			return eJointStatus.kJointStatusDATA_ERROR;
		}
		/// <summary>
		/// Does nothing until a joint is attached; otherwise hands the joint and this module to
		/// Utils.InitializeEC3JointDesignData.
		/// </summary>
		public void InitializeDesignModuleData()
		{
			if(m_joint is null) { return; }
			Utils.InitializeEC3JointDesignData(m_joint, this);
		}
		/// <summary>
		/// Disposes the torsors and settings dialogs and nulls the fields so the next page request
		/// builds new ones. The simple torsors dialog has its own release method,
		/// FreeUserTorsorsPage.
		/// </summary>
		public void FreeUserPages()
		{
			if(m_pTorsorsPage is not null)
			{
				m_pTorsorsPage.Dispose();
				m_pTorsorsPage = null;
			}

			if(m_SettingsPage is not null)
			{
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}
		}
		public void FreeUserTorsorsPage()
		{
			if(m_SimpleTorsorsPage != null)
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
		//! \brief	Get the name of the file containing connection torsors definition 
		//!			except for simplified torsorss (empty string if no exported files)
		//! \return	empty string 
		public string GetExportName()
		{
			return "";
		}

		//! \brief	Get the name of the file containing connection definition
		//!			except for simplified torsorss (only first char is mandatory) 
		//! \return	empty string 
		public string GetImportName()
		{
			return "";
		}

		//! \brief	Get the path of the file containing the joint report.
		//! \param	bQuickReportFilename A boolean indicating if we want the output filename for quick-report or not.
		//! \return	path of the file containing the report
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if(bQuickReportFilename)
			{
				return m_joint.GetModuleOutputFileName(this) + ".txt";
			}

			// Reads the same setting, with the same global default, that setDefaultValues reads,
			// so the extension here and the file CheckJoint writes agree.
			int reportFormatValue = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			if(reportFormatValue == 0)
			{
				m_DetailedReportFormat = eDetailedReportFormat.kRTFReportFormat;
				return m_joint.GetModuleOutputFileName(this) + ".rtf";
			}
			else
			{
				m_DetailedReportFormat = eDetailedReportFormat.MSOffice;
				return m_joint.GetModuleOutputFileName(this) + ".html";
			}
		}

		//! \brief	Calculation processing modes 
		//! \param	bCheckAvailable Indicates whether the module uses connection 
		//!							torsors in consistency check mode.
		//! \param	bPresizeAvailable Indicates whether the module uses connection 
		//!							torsors in pre-sizing mode.
		//! \param	bImportAvailable Indicates whether the module accepts imported torsors.
		//! \param	bExportAvailable Indicates whether the module accepts exported torsors.
		//! \param	bUseLoadCasesAvailable Indicates whether the module uses loadcases or simplified torsors in consistency check mode.
		public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
		{
			// Only consistency checking is offered, and it runs from load cases; pre-sizing,
			// import and export report as unavailable, matching PresizeJoint, ImportJoint and
			// ExportJoint returning DATA_ERROR.
			bCheckAvailable = true;
			bPresizeAvailable = false;
			bImportAvailable = false;
			bExportAvailable = false;
			bUseLoadCasesAvailable = true;
		}

		//! \brief	Provides a series of pages PropertySheet
		//! \param	pagesRet Array of pages PropertySheet to be added to the 
		//!			dialog PropertySheet used for the joint design controls
		//! \param	pPropSheetData Data necessary to initialize/create the interface 
		//!			of the joint design
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			// setDefaultValues has to come first: readFillerData reads m_ProfilesData[1] and, for
			// some layouts, the measured beam height that setDefaultValues fills in. The bolt
			// pattern is then built from that data before the dialog is created.
			bool b;
			setDefaultValues(true, out b);
			JointFillerData fillerData = new JointFillerData();
			readFillerData(ref fillerData);
			RectangularBoltPattern BoltPattern;
			getBoltPattern(fillerData, out BoltPattern);

			// The dialog gets this module through setJoint and is handed to the host as a rule
			// page identified by its window handle.
			m_pTorsorsPage = new TorsorsDlg(true);
			m_pTorsorsPage.setJoint(this);
			RulePage pTorsorsPage = m_joint.CreateRulePage();
			pTorsorsPage.title = 88136;
			pTorsorsPage.hWnd = (long)(int)m_pTorsorsPage.Handle;
			pagesRet.Add(pTorsorsPage);
		}

		//! \brief	Provides the first page of the dialog PropertySheet 
		//!			relative to the joint. Also set the title of that page
		//! \param	pagesSettingsRet Array containing the page PropertySheet 
		//!			for the settings dialog of the joint design
		//! \param	pPropSheetData Data necessary to initialize/create the 
		//!			interface of the joint design  
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
			//set title for the property sheet
			pPropSheetData.SheetPrompt = 88140;
			// The settings dialog is kept in m_SettingsPage so FreeUserPages can dispose it; its
			// handle becomes the tab the host adds to the settings sheet.
			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);

			RulePage pSettingsPage = m_joint.CreateRulePage();
			pSettingsPage.title = 88140;						// Title of the tab to add
			pSettingsPage.hWnd = (long)(int)m_SettingsPage.Handle;	// Handle to the tab dialog
			pagesSettingsRet.Add(pSettingsPage);
		}

		//! \brief	Provides the simple torsor dialog for the connection
		//! \param	pageRet Simple torsor dialog values 
		//!			by the module
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			// Same loading order as GetUserPages, because readFillerData depends on fields that
			// setDefaultValues sets.
			bool b;
			setDefaultValues(true, out b);
			JointFillerData fillerData = new JointFillerData();
			readFillerData(ref fillerData);
			RectangularBoltPattern BoltPattern;
			getBoltPattern(fillerData, out BoltPattern);

			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = (long)(int)m_SimpleTorsorsPage.Handle;
		}

		//! \brief	Import connection from other environments
		//! \return	int connection status (not supported for the moment)
		public eJointStatus ImportJoint()
		{
			return eJointStatus.kJointStatusDATA_ERROR;
		}

		public eJointStatus PresizeJoint()
		{
			return eJointStatus.kJointStatusDATA_ERROR;
		}

		//! \brief	Joint checking of formulas
		//! \return	int joint status (kJointStatus)
		public eJointStatus CheckJoint()
		{
			eJointStatus connStatus = eJointStatus.kJointStatusDATA_ERROR;

			if((int)(m_joint.InputObjects.Count) != 2)
			{
				return connStatus;
			}
			connStatus = eJointStatus.kJointStatusOK;
			// Both lists accumulate across load cases, so emptying them first keeps entries from
			// an earlier run out of this report.
			m_WeldsThickness.Clear();
			m_ConclusionDiagramValues.Clear();

			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			
			Report.Name = Prompts.Instance["MomentEndPlate_ReportTitle"];
			bool b;
			// Loads the efforts, projected forces, profiles, measured beam sizes and materials
			// that every later step reads, so it must stay ahead of the report sections and
			// readFillerData.
			setDefaultValues(true, out b);

			// Created after setDefaultValues so the formatter uses the joint's current units;
			// GenericString returns it for the load case titles below.
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["MomentEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

			UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> {AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842)}); 
			UtilsBase.addForcesAtEdges();
			UtilsBase.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
			// Stops with DATA_ERROR when the input forces fail validation, before any load case is
			// checked or any report file is written.
			if(!UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName)) { return eJointStatus.kJointStatusDATA_ERROR; }

			// Add joint description
			UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
			
			// Add joint pictures
			UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3MomentEndPlate_NSAModule");
 
			JointFillerData fillerData = new JointFillerData();
			// Read once and shared by all load cases. JointFillerData is a struct, so each helper
			// receives its own copy unless it takes it by ref.
			readFillerData(ref fillerData);
			for(int i = 0; i < m_sCaseName.Length; i++)
			{
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

				RectangularBoltPattern BoltPattern;
				// A fresh pattern is built for every case, and RecomputeBoltPattern then trims
				// outer rows and sets the offset fields for this case, so trimming never carries
				// from one case into the next.
				getBoltPattern(fillerData, out BoltPattern);
				RecomputeBoltPattern(fillerData, ref BoltPattern, i);

				int nConnCase = 0;
				int nCheckCase = 1;
				// Must follow RecomputeBoltPattern, because in case 1 it counts outer rows from
				// the offsets that call just set.
				computeJointSituation(BoltPattern, fillerData, m_dfM[i], nCheckCase, out nConnCase);
				// Moments within 1e-6 of zero are routed to the beam-to-beam chain even in case 1,
				// so every helper of the moment chain sees a strictly positive or negative moment.
				if(nConnCase == 1 && Math.Abs(m_dfM[i]) > 1e-06)
				{
					connStatus |= CheckJoint_MomentFlange(Report, fillerData, BoltPattern, i);
				}
				else if(nConnCase == 2 || (nConnCase == 1 && Math.Abs(m_dfM[i]) < 1e-06))
				{
					// Adds the warning to the first description block once for each load case that
					// takes this branch.
					Report.Description[0].AddParagraph(Prompts.Instance["JWarningMomentEndPlate"], ParagraphStatus.PS_VERIFICATION_WARNING);
					connStatus |= CheckJoint_BeamBeam(Report, fillerData, BoltPattern, i);
				}
				else
				{
					// Overwrites, rather than ORs, the status, so a data error here replaces any
					// earlier verification result.
					Report.Description[0].AddParagraph(Prompts.Instance["JCheck_ErrorMessage"].ToUpperInvariant(), ParagraphStatus.Error);
					connStatus = eJointStatus.kJointStatusDATA_ERROR;
				}
			}
			// The summary sections after the loop use what the per-case checks accumulated: weld
			// thicknesses from case 0, bolt totals from the shared parameters, and one diagram
			// entry per moment-chain case.
			UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), false);

			UtilsBase.addConclusion(Report, connStatus);
			EC3Utils.addConclusionDiagram(this, Report, m_UnitFormattableString.UnitsManager, m_dfM, m_ConclusionDiagramValues, m_sCaseName);
			Report.SetDisplayFormula(m_DisplayOptions);	

			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);
			// The text file always ends in .txt; the setting only chooses between the conclusion
			// layout and the short layout.
			if(m_ConclusionReportFormat == eTextReportFormat.kTxtReportFormat)
			{
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}
			else
			{
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}

			// RTF for kRTFReportFormat and HTML for anything else, the same split that
			// GetLastReportFilename uses when it names the file.
			if(m_DetailedReportFormat == eDetailedReportFormat.kRTFReportFormat)
			{
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			}
			else
			{
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
			}
			
			return connStatus;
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
		/// Gives the host the names of the joint parameters this module depends on, as a string
		/// array assigned to the ref argument.
		/// </summary>
		public void GetUsedParameters(ref Array pUsedParams)
		{
			string[] ParamNames =
			{
				"AllAround4EndPlate",
				"BoltDiameter",
				"BoltsDefinedByMainBeam",
				"BoltsOnGaugeLine",
				"BottomIntermedDist",
				"BottomLines",
				"BottomStartDistance",
				"CenterDistance",
				"CornerFinish",
				"CornerFinishSize",
				"CreateBottomStiffener",
				"CreateTopStiffener",
				"EndPlateAtFlangeBottom",
				"EndPlateAtFlangeTop",
				"EndPlateAtWeb",
				"FromLastBoltBottom",
				"FromLastBoltTop",
				"Gr1IntermedDist",
				"Gr1Lines",
				"Gr1StartDistance",
				"Gr2IntermedDist",
				"Gr2Lines",
				"Gr2StartDistance",
				"HeightProj1",
				"HeightProj2",
				"HorizontalBottom",
				"HorizontalTop",
				"IntermediateDistance",
				"LayoutDistance",
				"LengthSloped",
				"MainBoltLayout",
				"NumberOfBoltsPerSide",
				"OffsetFromCenter",
				"OutsideBolts",
				"PlateClearance",
				"PlateHeight",
				"PlateHeightLayout",
				"PlateThickness",
				"PlateWidthLayout",
				"ReinforcingPlates1",
				"ReinforcingPlates2",
				"ReinforcingPlates3",
				"ReinforcingPlates4",
				"RPlateThickness",
				"SlopedStiffenerWeld",
				"SlotDirection",
				"SlotLength",
				"SlotOffset",
				"SlottedPart",
				"StiffenerAtFlange",
				"StiffenerAtFlangeType",
				"StiffenerAtWeb",
				"StiffenerAtWebType",
				"StiffenerBottom",
				"StiffenerSloped",
				"StiffenerTop",
				"ThicknessBottom",
				"ThicknessSloped",
				"ThicknessTop",
				"TopIntermedDist",
				"TopLines",
				"TopStartDistance",
				"TotalStartDistance",
				"ValueBottom",
				"ValueSloped",
				"ValueTop",
				"WDHeight",
				"WDHeightOffset1",
				"WDHeightOffset2",
				"WDHeightValue",
				"WDLength",
				"WDLengthOffset1",
				"WDLengthOffset2",
				"WDLengthValue",
				"WDThickness1",
				"WDThickness2",
				"WebDoubler",
				"WebDoublerWeld",
				"Width",
				"WidthProj1",
				"WidthProj2"
			};

			pUsedParams = ParamNames;
		}
		#endregion

		/// <summary>
		/// Runs the moment-carrying checks for one load case in a fixed order. The stiffener
		/// inspector is built first and shared: the bolt, column and rotational checks read it, and
		/// its own Check runs after the column check. checkBolts_MomentFlange must precede
		/// checkRotationalStiffness, which takes its effective widths, lengths, m values and
		/// tension resistances through the out values.
		/// </summary>
		private eJointStatus CheckJoint_MomentFlange(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{
			eJointStatus CheckStatus = eJointStatus.kJointStatusDATA_ERROR;

			StiffenersStrengthCheck stiffenerInspector = new StiffenersStrengthCheck();
			// Passed by ref because the method replaces the inspector with a fully configured new
			// instance; the placeholder created just above is discarded.
			setValuesForStiffenersStrengthCheck(Report, fillerData, ref stiffenerInspector, nTorsorsIndex);

			double[] dBeffTrWc, dLeffMin_col, dLeffMin_plate, dFtrRd;
			double dM_col, dM_plate, dMx_plate;
			CheckStatus = eJointStatus.kJointStatusOK;
			CheckStatus |= checkBolts_MomentFlange(Report, BoltPattern, ref fillerData, stiffenerInspector, out dBeffTrWc, out dLeffMin_col, out dLeffMin_plate, out dM_col, out dM_plate, out dMx_plate, out dFtrRd, nTorsorsIndex);
			CheckStatus |= checkPlate(Report, BoltPattern, fillerData, nTorsorsIndex);
			CheckStatus |= checkColumn_MomentFlange(Report, BoltPattern, fillerData, stiffenerInspector, nTorsorsIndex);
			CheckStatus |= checkWeldOnSecondaryBeam(Report, BoltPattern, fillerData, true, nTorsorsIndex);
			CheckStatus |= (stiffenerInspector.Check() == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
			CheckStatus |= checkRotationalStiffness(Report, BoltPattern, fillerData, stiffenerInspector, dBeffTrWc, dLeffMin_col, dLeffMin_plate, dM_col, dM_plate, dMx_plate, dFtrRd, nTorsorsIndex);          
			return CheckStatus;
		}

		/// <summary>
		/// Beam-to-beam chain for one load case: bolts with shear and optional tension, plate
		/// shear, secondary beam web shear, then welds without the moment-case flange rule.
		/// </summary>
		private eJointStatus CheckJoint_BeamBeam(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{
			eJointStatus CheckStatus = eJointStatus.kJointStatusDATA_ERROR;

			CheckStatus = eJointStatus.kJointStatusOK;
			CheckStatus |= checkBolts_BeamBeam(Report, BoltPattern, fillerData, nTorsorsIndex);
			CheckStatus |= checkPlate(Report, BoltPattern, fillerData, nTorsorsIndex);
			CheckStatus |= checkBeam(Report, BoltPattern, fillerData, nTorsorsIndex);
			CheckStatus |= checkWeldOnSecondaryBeam(Report, BoltPattern, fillerData, false, nTorsorsIndex);

			return CheckStatus;
		}
		/// <summary>
		/// Chooses case 2 when either beam is reported rotated relative to the other, or when the
		/// main member's mid X axis lies within 1e-4 rad of π/2 or 3π/2 from global Z. Otherwise it
		/// stays in case 1 and refreshes m_nNoTopBolts and m_nNoBottomBolts from the current
		/// offsets. For example, a main member whose X axis is global Z gives an angle of 0 and
		/// stays in case 1.
		/// </summary>
		private void computeJointSituation(RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dM_Value, int nCheckCase, out int nConnectionCase)
		{
			nConnectionCase = 1;

			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);

			bool bRotated;
			Utils.isMainBeamRotated(mB, sB, out bRotated);

			bool bRotatedInvert;
			Utils.isMainBeamRotated(sB, mB, out bRotatedInvert);

			if(bRotated || bRotatedInvert)
			{
				nConnectionCase = 2;
				return;
			}

			Vector3d Z = new Vector3dClass();
			Z.Create(0, 0, 1);

			double dfAngle = Z.GetAngle((Vector3d)((IBeam)(m_joint.InputObjects[0])).PhysicalCSMid.XAxis);
			if(Math.Abs(dfAngle - Math.PI / 2) < 0.0001 || Math.Abs(dfAngle - 3d * Math.PI / 2d) < 0.0001)
			{
				nConnectionCase = 2;
				return;
			}

			getNumberOfOuterBolts(BoltPattern, m_dTopSecOff, m_dBottomSecOff, out m_nNoTopBolts, out m_nNoBottomBolts);
		}

		/// <summary>
		/// Sets up the moment bolt inspector with plate data, offsets, slot data, welds and the
		/// stiffener rows aligned with bolts, runs it with |M|, and passes its effective-length
		/// results out for checkRotationalStiffness. fillerData is taken by ref, but this method
		/// only reads it.
		/// </summary>
		private eJointStatus checkBolts_MomentFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, out double[] dBeffTrWc, out double[] dLeffMin_col, out double[] dLeffMin_plate, out double dM_col, out double dM_plate, out double dMx_plate, out double[] dFtrRd, int nTorsorsIndex)
		{
			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);

			eJointStatus CheckStatus = eJointStatus.kJointStatusDATA_ERROR;

			// Three slots per array: [0] end plate, [1] main member part the plate bears against,
			// [2] reinforcement plate, with thickness 0 when none is present.
			double[] dPlateThick = new double[3];
			double[] dPlateFu = new double[3];
			double[] dPlateFy = new double[3];

			double dTopOffsetSecBeamToBolts = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
			double dBottomOffsetSecBeamToBolts = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);
			double dLeftOffsetSecBeamToBolts = 0d;
			double dRightOffsetSecBeamToBolts = 0d;
			getHorizontalOffset(fillerData, BoltPattern, out dLeftOffsetSecBeamToBolts, out dRightOffsetSecBeamToBolts, true);

			dPlateThick[0] = fillerData.dPlateThickness;

			bool bRotated;
			Utils.isMainBeamRotated(mB, sB, out bRotated);

			// A rotated main member presents its web to the plate. Otherwise the flange facing the
			// cut is used: tf when the cut CS Z axis runs the same way as the member's mid Z axis,
			// and tfb when it does not.
			if(bRotated)
			{
				dPlateThick[1] = m_ProfilesData[0].tw;
			}
			else
			{
				ICS3d cs = null;
				eBeamEnd beamEnd = default;
				mB.getCutOuterCS(true, sB, -1, ref cs, ref beamEnd, true);
				if(Utils.vectHaveSameDirection(cs.ZAxis, mB.PhysicalCSMid.ZAxis))
				{
					dPlateThick[1] = m_ProfilesData[0].tf;
				}
				else
				{
					dPlateThick[1] = m_ProfilesData[0].tfb;
				}
			}

			if(fillerData.bReinfPlates)
			{
				dPlateThick[2] = fillerData.dReinfThickness;
			}
			else
			{
				dPlateThick[2] = 0d;
			}

			dPlateFu[0] = m_PlateMaterial.Fu;
			dPlateFu[1] = m_ProfilesData[0].Material.Fu;
			dPlateFu[2] = m_PlateMaterial.Fu;

			dPlateFy[0] = m_PlateMaterial.Fy;
			dPlateFy[1] = m_ProfilesData[0].Material.Fy;
			dPlateFy[2] = m_ProfilesData[1].Material.Fy;

			bool bNegativeMoment = false;

			// Array.Reverse works in place on the array the pattern holds. For a negative moment
			// the rows are flipped so the tension side comes first for the inspector, and they are
			// flipped back after Check; without that second reversal, later checks of this case
			// would see the pattern upside down.
			if(m_dfM[nTorsorsIndex] < 0)
			{
				bNegativeMoment = true;
				Array.Reverse(BoltPattern.IntermedDistRows);
			}
			
			BoltStrengthCheck_Moment MomentBoltInspector = new BoltStrengthCheck_Moment(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dPlateThick, dPlateFu, dPlateFy, m_ProfilesData[0], m_ProfilesData[1]);
			
			// A positive moment keeps the top as the tension side. For a negative moment the
			// bottom offsets and outer counts move into the top slots, matching the reversed rows.
			if(m_dfM[nTorsorsIndex] > 0)
			{
				MomentBoltInspector.BoltVerticalTopOffset[0] = 0;
				MomentBoltInspector.BoltVerticalTopOffset[1] = -1d * dTopOffsetSecBeamToBolts;
				MomentBoltInspector.BoltVerticalTopOffset[2] = m_dTopSecOff;

				MomentBoltInspector.BoltVerticalBottomOffset[0] = 0;
				MomentBoltInspector.BoltVerticalBottomOffset[1] = -1d * dBottomOffsetSecBeamToBolts;
				MomentBoltInspector.BoltVerticalBottomOffset[2] = m_dBottomSecOff;

				MomentBoltInspector.NumberOfOuterBolts[0] = m_nNoTopBolts;
				MomentBoltInspector.NumberOfOuterBolts[1] = m_nNoBottomBolts;
			}
			else
			{
				MomentBoltInspector.BoltVerticalTopOffset[0] = 0;
				MomentBoltInspector.BoltVerticalTopOffset[1] = -1d * dBottomOffsetSecBeamToBolts;
				MomentBoltInspector.BoltVerticalTopOffset[2] = m_dBottomSecOff;

				MomentBoltInspector.BoltVerticalBottomOffset[0] = 0;
				MomentBoltInspector.BoltVerticalBottomOffset[1] = -1d * dTopOffsetSecBeamToBolts;
				MomentBoltInspector.BoltVerticalBottomOffset[2] = m_dTopSecOff;

				MomentBoltInspector.NumberOfOuterBolts[0] = m_nNoBottomBolts;
				MomentBoltInspector.NumberOfOuterBolts[1] = m_nNoTopBolts;
			}

			MomentBoltInspector.BoltHorizontalLeftOffset[0] = 0;
			MomentBoltInspector.BoltHorizontalLeftOffset[1] = dLeftOffsetSecBeamToBolts;

			MomentBoltInspector.BoltHorizontalRightOffset[0] = 0;
			MomentBoltInspector.BoltHorizontalRightOffset[1] = dRightOffsetSecBeamToBolts;

			MomentBoltInspector.PlateClearance = fillerData.dPlateClearance;

			MomentBoltInspector.ThreadCondition = m_BoltThreadCondition;

			MomentBoltInspector.BoltStandard = fillerData.sBoltsStandard;
			MomentBoltInspector.BoltMaterial = fillerData.sBoltsMaterial;
			MomentBoltInspector.NumberOfIdenticalConnObjs = 1;
			// Slot codes map as follows: SlottedPart 2 gives 1 on the main member and 0 on the
			// plate; 1 gives 0 on the main member and 2 on the plate; 3 sets both to 3; 0 sets
			// both to 0.
			if(fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)
			{
				MomentBoltInspector.SlottedHolesOnMain = (fillerData.nSlottedPart == 2) ? 1 : fillerData.nSlottedPart;
				MomentBoltInspector.SlottedDirectionOnMain = fillerData.nSlotDirection;

			}
			else
			{
				MomentBoltInspector.SlottedHolesOnMain = 0;
				MomentBoltInspector.SlottedDirectionOnMain = 0;
			}
			if(fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)
			{
				MomentBoltInspector.SlottedHoles = (fillerData.nSlottedPart == 1) ? 2 : fillerData.nSlottedPart;
				MomentBoltInspector.SlottedDirection = fillerData.nSlotDirection;
			}
			else
			{
				MomentBoltInspector.SlottedHoles = 0;
				MomentBoltInspector.SlottedDirection = 0;
			}
			MomentBoltInspector.BeamWebThickness = m_ProfilesData[1].tw;
			MomentBoltInspector.BeamFlangeThickness = m_dSecBeamFlangeThick;
			MomentBoltInspector.BeamWidth = m_dSecBeamWidth;
			MomentBoltInspector.Welds.dWebWeldThickness = fillerData.dWeldThicknessOnWeb;
			MomentBoltInspector.Welds.dStiffWeldThickness = fillerData.dWeldThickStiffFlange;
			MomentBoltInspector.StandardEN = m_StandardEN;
			MomentBoltInspector.Steel = m_Steel;

			// Distance from the plate top to the beam-side stiffener position: the top offset plus
			// half the beam height minus the stiffener offset. For example 40 + 300/2 - 20 = 170.
			double dMaxOffsetStiffener = m_dTopSecOff + m_ProfilesData[1].H/2d - fillerData.dBeamStiffenerOffset;

			// Row indexes that end-plate stiffeners line up with: the top outer count, optionally
			// the row where the cumulative distance first passes dMaxOffsetStiffener, and the
			// first bottom outer row. With entries 40, 80, 80, 80 and a limit of 170, the sum
			// reaches 200 at ii = 3, so index 2 is added.
			ArrayList alignedWithBolts = new ArrayList();
			alignedWithBolts.Add(MomentBoltInspector.NumberOfOuterBolts[0]);
			if(fillerData.nStiffenerMember == 0 || fillerData.nStiffenerMember == 2)
			{
				if(fillerData.nStiffenerSide != 0)
				{
					// Add the index of the bottom row of bolts until is surpassed by the stiffener position
					double dOffset = BoltPattern.IntermedDistRows[0];
					for(int ii = 1; ii < BoltPattern.IntermedDistRows.Length; ii++)
					{
						if(dOffset > dMaxOffsetStiffener)
						{
							alignedWithBolts.Add((ii - 1));
							break;
						}
						
						dOffset += BoltPattern.IntermedDistRows[ii];
					}
				}
			}

			// Index of the innermost bottom outer row. For 6 entries with one bottom outer row
			// this gives 6 - 1 - 1 = 4.
			alignedWithBolts.Add(BoltPattern.IntermedDistRows.Length-1 - MomentBoltInspector.NumberOfOuterBolts[1]);

			alignedWithBolts.Sort();

			// Same scheme for stiffeners on the column side. A top or bottom stiffener counts only
			// when the first or last edge distance is shorter than the matching offset, meaning
			// the end row sits beyond the beam edge, and when at least one outer row exists there.
			ArrayList alignedWithWeldings = new ArrayList();
			if(fillerData.nStiffenerTop != 0 && BoltPattern.IntermedDistRows.First() < m_dTopSecOff)
			{
				if(MomentBoltInspector.NumberOfOuterBolts[0] != 0)
				{
					alignedWithWeldings.Add(MomentBoltInspector.NumberOfOuterBolts[0]);
				}
			}
			if(fillerData.nStiffenerMember == 0 || fillerData.nStiffenerMember == 1)
			{
				if(fillerData.nStiffenerSide != 0)
				{
					// Add the index of the bottom row of bolts until is surpassed by the stiffener position
					double dOffset = BoltPattern.IntermedDistRows[0];
					for(int ii = 1; ii < BoltPattern.IntermedDistRows.Length; ii++)
					{
						if(dOffset > dMaxOffsetStiffener)
						{
							alignedWithWeldings.Add((ii - 1));
							break;
						}
						dOffset += BoltPattern.IntermedDistRows[ii];
					}
				}
			}
			if(fillerData.nStiffenerBottom != 0 && BoltPattern.IntermedDistRows.Last() < m_dBottomSecOff)
			{
				if(MomentBoltInspector.NumberOfOuterBolts[1] != 0)
				{
					alignedWithWeldings.Add(BoltPattern.IntermedDistRows.Length-1 - MomentBoltInspector.NumberOfOuterBolts[1]);
				}
			}
			alignedWithWeldings.Sort();

			MomentBoltInspector.StiffenerIndexesOnColumn = alignedWithWeldings;
			MomentBoltInspector.StiffenerIndexesOnEndPlate = alignedWithBolts;

			// The flange weld on the tension side sets the weld thickness: the top flange weld for
			// a positive moment, the bottom one otherwise. An all-around weld uses the web weld
			// thickness in both cases.
			if(m_dfM[nTorsorsIndex] > 0)
			{
				MomentBoltInspector.OutsideTopStiffener = (fillerData.nStiffenerTop_Outer == 1);
				if(fillerData.nAllAround4EndPlate == 1)
				{
					MomentBoltInspector.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnWeb;
				}
				else
				{
					MomentBoltInspector.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnFlangeTop;
				}
			}
			else
			{
				MomentBoltInspector.OutsideTopStiffener = (fillerData.nStiffenerBottom_Outer == 1);
				if(fillerData.nAllAround4EndPlate == 1)
				{
					MomentBoltInspector.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnWeb;
				}
				else
				{
					MomentBoltInspector.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnFlangeBottom;
				}
			}
			MomentBoltInspector.StiffenerInspector = stiffenerInspector;
			// Set when RecomputeBoltPattern trimmed any outer rows for this case.
			MomentBoltInspector.MoreThanTwoOutSideBolts = (m_dCalculatedDistTop == 0 && m_dCalculatedDistBottom == 0) ? false : true;

			// The moment is passed as a magnitude, because its sign is already expressed by the
			// reversed rows and swapped offsets.
			CheckStatus = (MomentBoltInspector.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex],
														Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK :
														eJointStatus.kJointStatusVERIFICATION_FAIL);

			if(bNegativeMoment)
			{
				Array.Reverse(BoltPattern.IntermedDistRows);
			}

			// Hands the inspector's per-row results to CheckJoint_MomentFlange, which passes them
			// unchanged to checkRotationalStiffness.
			dBeffTrWc = MomentBoltInspector.BeffTrWc;
			dLeffMin_col = MomentBoltInspector.MinLeff_col;
			dLeffMin_plate = MomentBoltInspector.MinLeff_plate;
			dFtrRd = MomentBoltInspector.FtrRd;
			dM_col = MomentBoltInspector.IndividualBoltRows.m;
			dM_plate = MomentBoltInspector.IndividualBoltRows.m_pl;
			dMx_plate = MomentBoltInspector.IndividualBoltRows.mx_pl;

			return CheckStatus;
		}

		/// <summary>
		/// Bolt check without moment: shear from projected V plus, when projected N is positive,
		/// combined shear and tension using |M|.
		/// </summary>
		private eJointStatus checkBolts_BeamBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus CheckStatus = eJointStatus.kJointStatusOK;

			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);

			double[] dPlateThick = new double[2];
			double[] dPlateFu = new double[2];
			double dTopOffsetSecBeamToBolts = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
			double dBottomOffsetSecBeamToBolts = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);
			double dLeftOffsetSecBeamToBolts = 0d;
			double dRightOffsetSecBeamToBolts = 0d;
			getHorizontalOffset(fillerData, BoltPattern, out dLeftOffsetSecBeamToBolts, out dRightOffsetSecBeamToBolts, true);

			dPlateThick[0] = fillerData.dPlateThickness;

			bool bRotated;
			Utils.isMainBeamRotated(mB, sB, out bRotated);

			if(bRotated)
			{
				dPlateThick[1] = m_ProfilesData[0].tw;
			}
			else
			{
				ICS3d cs = null;
				eBeamEnd beamEnd = default;
				mB.getCutOuterCS(true, sB, -1, ref cs, ref beamEnd, true);
				if(Utils.vectHaveSameDirection(cs.ZAxis, mB.PhysicalCSMid.ZAxis))
				{
					dPlateThick[1] = m_ProfilesData[0].tf;
				}
				else
				{
					dPlateThick[1] = m_ProfilesData[0].tfb;
				}
			}

			dPlateFu[0] = m_PlateMaterial.Fu;
			dPlateFu[1] = m_ProfilesData[0].Material.Fu;
			
			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dPlateThick, dPlateFu);
			// ColumnSituation is false only when the main member is rotated, which is also the
			// case where its web thickness is used as the bearing plate.
			bool bIsOnColumn = true;
			if(bRotated)
			{
				bIsOnColumn = false;
			}
			BoltInspector.ColumnSituation = bIsOnColumn;
			BoltInspector.BoltVerticalTopOffset[0] = 0d;
			BoltInspector.BoltVerticalTopOffset[1] = -1d * dTopOffsetSecBeamToBolts;
			BoltInspector.BoltVerticalBottomOffset[0] = 0d;
			BoltInspector.BoltVerticalBottomOffset[1] = -1d * dBottomOffsetSecBeamToBolts;
			BoltInspector.BoltVerticalBottomOffset[2] = m_dBottomSecOff;
			BoltInspector.BoltHorizontalLeftOffset[0] = 0d;
			BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOffsetSecBeamToBolts;
			BoltInspector.BoltHorizontalRightOffset[0] = 0d;
			BoltInspector.BoltHorizontalRightOffset[1] = dRightOffsetSecBeamToBolts;
			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = fillerData.sBoltsStandard;
			BoltInspector.BoltMaterial = fillerData.sBoltsMaterial;
			BoltInspector.NumberOfIdenticalConnObjs = 1;
			BoltInspector.SlottedHoles = fillerData.nSlottedPart;
			BoltInspector.SlottedDirection = fillerData.nSlotDirection;
			BoltInspector.BoltCheckingOnMain = true;
			BoltInspector.SecBeamFlange = m_dSecBeamFlangeThick;
			BoltInspector.StandardEN = m_StandardEN;
			BoltInspector.Steel = m_Steel;
			BoltInspector.BeamWebThickness = m_ProfilesData[1].tw;
			CheckStatus = (BoltInspector.Check(0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
			// Combined shear and tension is verified only under positive projected N; otherwise
			// the result of the first Check alone stands.
			if(m_dfN_proj[nTorsorsIndex] > 0)
			{
                CheckStatus |= (BoltInspector.BoltShearAndTensionVerification(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
			}

			return CheckStatus;
		}

		/// <summary>
		/// Shear check of the end plate over its full height, which is the sum of all row entries
		/// (edge projections plus spacings). For example 50 + 75 + 50 = 175.
		/// </summary>
		private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			double dHeight = 0;
			for(int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
				dHeight += BoltPattern.IntermedDistRows[i];
			}

			ShearVerification ShearInspector = new ShearVerification(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dHeight, fillerData.dPlateThickness, m_PlateMaterial);
			ShearInspector.NumberOfIdenticalConnObjs = 1;
			ShearInspector.ShearCheckingOnMain = true;
			// The inspector gets the magnitude of V and, separately, the sign flag, so the
			// direction still reaches the report.
			ShearInspector.PositiveSignOfV = (m_dfV_proj[nTorsorsIndex] > 0);
			if(ShearInspector.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
			{
				return eJointStatus.kJointStatusVERIFICATION_FAIL;
			}
			return eJointStatus.kJointStatusOK;
		}

		/// <summary>
		/// Shear check of the secondary beam web, using the web thickness as width, the measured
		/// beam height and the current offsets. LeftOffset is the negated plate clearance.
		/// </summary>
		private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			double dWidth = m_ProfilesData[1].tw;

			BeamStrengthCheck BeamInspector = new BeamStrengthCheck(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_dSecBeamHeight, dWidth, m_ProfilesData[1]);
			BeamInspector.TopOffset = m_dTopSecOff;
			BeamInspector.BottomOffset = m_dBottomSecOff;
			BeamInspector.LeftOffset = -fillerData.dPlateClearance;
			BeamInspector.PositiveSignOfV = (m_dfV_proj[nTorsorsIndex] > 0);
			if(BeamInspector.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) != CheckState.eVerificationIsMet)
			{
				return eJointStatus.kJointStatusVERIFICATION_FAIL;
			}
			return eJointStatus.kJointStatusOK;
		}

		/// <summary>
		/// Checks the welds joining the plate to the secondary beam. Check 1 covers the
		/// tension-side flange weld when one exists, using |M|, N and the lever arm H - tf. Check 2
		/// covers the web weld against |V|. Both share a single chapter heading, which is added
		/// only once.
		/// </summary>
		private eJointStatus checkWeldOnSecondaryBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, bool bMomentFlangeCase, int nTorsorsIndex)
		{
			eJointStatus CheckStatus = eJointStatus.kJointStatusOK;

			double dWeldLengthOnWeb, dWeldLengthOnFlangeTop, dWeldLengthOnFlangeBottom;
			getWeldLengths(BoltPattern, fillerData, out dWeldLengthOnWeb, out dWeldLengthOnFlangeTop, out dWeldLengthOnFlangeBottom);
			
			bool bExtraWeldChecked = false;
			// Check 1
			if(!Utils.Equals(dWeldLengthOnFlangeTop, 0) && (m_dfM[nTorsorsIndex] > 0 || Utils.Equals(Math.Abs(m_dfM[nTorsorsIndex]), 0)) ||
				!Utils.Equals(dWeldLengthOnFlangeBottom, 0) && (m_dfM[nTorsorsIndex] < 0 || Utils.Equals(Math.Abs(m_dfM[nTorsorsIndex]), 0)))
			{
				bExtraWeldChecked = true;
				Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
				double thickness = 0;
				WeldInfo weldInfo=null;
				// An all-around weld uses the web weld thickness over the computed flange length;
				// otherwise the flange weld of the tension side is described from the beam's
				// flange effective length.
				if(fillerData.nAllAround4EndPlate == 1)
				{
					thickness = fillerData.dWeldThicknessOnWeb;
					double dWeldLength = (m_dfM[nTorsorsIndex] > 0) ? dWeldLengthOnFlangeTop : dWeldLengthOnFlangeBottom;
					weldInfo = new WeldInfo(1, thickness, dWeldLength, dWeldLength, dWeldLength, m_ProfilesData[1].Material, m_PlateMaterial);
				}
				else
				{
					thickness = (m_dfM[nTorsorsIndex] > 0) ? fillerData.dWeldThicknessOnFlangeTop : fillerData.dWeldThicknessOnFlangeBottom;
					weldInfo = new WeldInfo(1, thickness, (IBeam)m_joint.InputObjects[1], m_ProfilesData[1].Material, m_PlateMaterial, eBeamEffectiveLength.kFlange);
				}
				WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo );
				Report.AddSection(Prompts.Instance["JCheck_WeldVer_Flange"]);
				Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
				CheckStatus |= WeldInspector.CheckConditions();
				Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
				CheckStatus |= WeldInspector.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], m_ProfilesData[1].H - m_ProfilesData[1].tf);
				// Weld summaries are recorded only for case 0, so repeated load cases do not list
				// the same weld twice.
				if(nTorsorsIndex == 0)
				{
					m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(13), Thickness = thickness });
				}
			}

			// Check 2
			if(!Utils.Equals(dWeldLengthOnWeb, 0))
			{
				if(!bExtraWeldChecked)
				{
					Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
				}
				// Each end of the web weld loses one weld thickness. A 250 length with a thickness
				// of 5 becomes 240.
				dWeldLengthOnWeb -= 2.0 * fillerData.dWeldThicknessOnWeb;
				WeldInfo weldInfo = new WeldInfo(2, fillerData.dWeldThicknessOnWeb, dWeldLengthOnWeb, dWeldLengthOnWeb, dWeldLengthOnWeb, m_ProfilesData[1].Material, m_PlateMaterial);
				WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo );
				Report.AddSection(Prompts.Instance["JCheck_WeldVer_Web"]);
				Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
				CheckStatus |= WeldInspector.CheckConditions();
				Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
				CheckStatus |= WeldInspector.CheckWeldFormula4(Math.Abs(m_dfV[nTorsorsIndex]));
				if(nTorsorsIndex == 0)
				{
					m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(14), Thickness = fillerData.dWeldThicknessOnWeb });
				}
			}

			return CheckStatus;
		}

		/// <summary>
		/// Column-side resistance for the moment chain, using the tension-side flange weld, end
		/// plate size, the shared stiffener inspector and a buckling inertia that includes web
		/// doublers and stiffeners. It is checked with |M|, projected N and the unprojected V.
		/// </summary>
		private eJointStatus checkColumn_MomentFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
		{
			double dHeight = 0;
			for(int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
				dHeight += BoltPattern.IntermedDistRows[i];
			}
           
            double dWElTran = fillerData.dWeldThicknessOnWeb;
			if(fillerData.nAllAround4EndPlate == 0)
			{
				if(m_dfM[nTorsorsIndex] > 0)
				{
					dWElTran = fillerData.dWeldThicknessOnFlangeTop;
				}
				else
				{
					dWElTran = fillerData.dWeldThicknessOnFlangeBottom;
				}
			}
			double dStiffTran = 0d;
			int nStiff_f = 0;
			// Only when the inspector's bottom stiffeners are present, which after the sign swap
			// in setValuesForStiffenersStrengthCheck means the compression side, do their
			// thickness and a count of 2 enter the buckling inertia.
			if(stiffenerInspector.Stiffeners.bBottomStiffeners)
			{
				dStiffTran = stiffenerInspector.Stiffeners.dThicknessBottom;
				nStiff_f = 2;
			}
           
            
			ColumnStrengthCheck_Moment ColumnInspector = new ColumnStrengthCheck_Moment(
				EC3Joints.MomentEndPlate, 
				new UnitsManager(m_joint.Units), 
				Report, m_DesignSystem, 
				m_ProfilesData[0]);

			ColumnInspector.SecBeamFlangeThickness = m_dSecBeamFlangeThick;
			ColumnInspector.SecBeamHeight = m_dSecBeamHeight;
			ColumnInspector.FlangeWeldThickness = dWElTran;

			PlateData PlateInfo = new PlateData();
			PlateInfo.Thick = fillerData.dPlateThickness;
			PlateInfo.W = fillerData.dPlateWidth;
			PlateInfo.L = fillerData.dPlateHeight;

			ColumnInspector.PlateData = PlateInfo;
			ColumnInspector.StiffenerInspector = stiffenerInspector;

			// Web depth between flanges is H - tf - tfb. The remaining inputs are the column web
			// thickness, the secondary flange thickness, doubler thickness and count, stiffener
			// width and thickness, and stiffener Fy.
			ColumnInspector.BucklingMomentOfInertia = Utils.getInertialMoment4Buckling(m_ProfilesData[0].H - (m_ProfilesData[0].tf + m_ProfilesData[0].tfb), m_ProfilesData[0].tw, m_ProfilesData[1].tf, stiffenerInspector.Stiffeners.dThicknessWebPl, stiffenerInspector.Stiffeners.nNoWebPl, stiffenerInspector.Stiffeners.dWidth, dStiffTran, nStiff_f, m_StiffenerMaterial.Fy);

			if(ColumnInspector.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN_proj[nTorsorsIndex],m_dfV[nTorsorsIndex]) != CheckState.eVerificationIsMet)
			{
				return eJointStatus.kJointStatusVERIFICATION_FAIL;
			}

			return eJointStatus.kJointStatusOK;
		}

		/// <summary>
		/// Rotational stiffness for the moment chain. It builds a bolt elongation length and feeds
		/// the bolt check results, tension-side offsets and outer counts to the inspector, which
		/// also writes two diagram images per case. Its output values are appended to
		/// m_ConclusionDiagramValues for the conclusion diagram.
		/// </summary>
		private eJointStatus checkRotationalStiffness(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, double[] dBeffTrWc, double[] dLeffMin_col, double[] dLeffMin_plate, double dM_col, double dM_plate, double dMx_plate, double[] dFtrRd, int nTorsorsIndex)
		{
			IBeam mB = (IBeam)m_joint.InputObjects[0];
			IBeam sB = (IBeam)m_joint.InputObjects[1];

			double dWeldThickness = fillerData.dWeldThicknessOnWeb;
			if(fillerData.nAllAround4EndPlate == 0)
			{
				if(m_dfM[nTorsorsIndex] > 0)
				{
					dWeldThickness = fillerData.dWeldThicknessOnFlangeTop;
				}
				else
				{
					dWeldThickness = fillerData.dWeldThicknessOnFlangeBottom;
				}
			}

			double d, dArea, dAs;
			// Three values for the bolt's standard, grade and diameter are returned into d, dArea
			// and dAs and enter the elongation length below.
			AstorBase.Instance.getBoltThicknesses(fillerData.sBoltsStandard, fillerData.sBoltsMaterial, null, BoltPattern.BoltDiameter, out d, out dArea, out dAs);
			double dOffset = 0.0;
			bool bRotated;
			Utils.isMainBeamRotated(mB, sB, out bRotated);
			if(bRotated)
			{
				dOffset = m_ProfilesData[0].tw;
			}
			else
			{
				ICS3d cs = null;
				eBeamEnd beamEnd = default;
				mB.getCutOuterCS(true, sB, -1, ref cs, ref beamEnd, true);
				if(Utils.vectHaveSameDirection(cs.ZAxis, mB.PhysicalCSMid.ZAxis))
				{
					dOffset = m_ProfilesData[0].tf;
				}
				else
				{
					dOffset = m_ProfilesData[0].tfb;
				}
			}
			// The sum of plate, main member part, clearance and the bolt values, plus any
			// reinforcement plate. For example 20 + 15 + 0 + 3 + 10/2 + 12/2 = 49.
			double dBoltElongation = fillerData.dPlateThickness + dOffset + fillerData.dPlateClearance + d + dArea / 2 + dAs / 2;
			if(fillerData.bReinfPlates)
			{
				dBoltElongation += fillerData.dReinfThickness;
			}

			bool bNegativeMoment = false;
			// Same in-place reversal and restore as in checkBolts_MomentFlange, so the inspector
			// sees the tension side first.
			if(m_dfM[nTorsorsIndex] < 0)
			{
				bNegativeMoment = true;
				Array.Reverse(BoltPattern.IntermedDistRows);
			}
			RotationalStiffnessCheck RotStiffnessInspector = new RotationalStiffnessCheck(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_ProfilesData[0], m_PlateMaterial, m_ProfilesData[1].Material);
			// Because this method runs only for non-zero moments, the two ternaries swap top and
			// bottom exactly when the moment is negative.
			RotStiffnessInspector.BoltVerticalBottomOffset = (m_dfM[nTorsorsIndex] < 0) ? m_dTopSecOff : m_dBottomSecOff;
			RotStiffnessInspector.BeamFlangeThickness = m_dSecBeamFlangeThick;
			RotStiffnessInspector.BeamHeight = m_dSecBeamHeight;
			RotStiffnessInspector.FlangeWeldThickness = dWeldThickness;
			RotStiffnessInspector.PlateThickness = fillerData.dPlateThickness;
			RotStiffnessInspector.BeffTrWc = dBeffTrWc;
			RotStiffnessInspector.MinLeff_col = dLeffMin_col;
			RotStiffnessInspector.MinLeff_plate = dLeffMin_plate;
			RotStiffnessInspector.M_col = dM_col;
			RotStiffnessInspector.M_plate = dM_plate;
			RotStiffnessInspector.Mx_plate = dMx_plate;
			RotStiffnessInspector.FtrRd = dFtrRd;
			RotStiffnessInspector.BoltElongation = dBoltElongation;
			RotStiffnessInspector.BoltStandard = fillerData.sBoltsStandard;
			RotStiffnessInspector.BoltMaterial = fillerData.sBoltsMaterial;
			RotStiffnessInspector.NumberOfOuterBolts[0] = bNegativeMoment ? m_nNoBottomBolts : m_nNoTopBolts;
			RotStiffnessInspector.NumberOfOuterBolts[1] = bNegativeMoment ? m_nNoTopBolts : m_nNoBottomBolts;
			RotStiffnessInspector.BoltVerticalOffsetPlateSecBeam = (m_dfM[nTorsorsIndex] > 0) ? m_dTopSecOff : m_dBottomSecOff;
			RotStiffnessInspector.StiffenerInspector = stiffenerInspector;
			RotStiffnessInspector.SecBeamMomentOfInertia = m_ProfilesData[1].MomentOfInertia;
			RotStiffnessInspector.SecBeamLength = sB.SystemlineLength;
			// File names end in the case index, so case 2 writes <name>2.jpg and
			// <name>2Stiffness.jpg and cases never overwrite each other.
			RotStiffnessInspector.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + nTorsorsIndex.ToString() + ".jpg";
 			RotStiffnessInspector.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + nTorsorsIndex.ToString() + "Stiffness.jpg";
			RotStiffnessInspector.CaseName = m_sCaseName[nTorsorsIndex];
			double dBeamArea = m_ProfilesData[1].SectionalArea;
			RotStiffnessInspector.BeamArea = dBeamArea;

			eJointStatus CheckStatus = (RotStiffnessInspector.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL);
			m_ConclusionDiagramValues.Add(RotStiffnessInspector.OutputValues);

			if(bNegativeMoment)
			{
				Array.Reverse(BoltPattern.IntermedDistRows);
			}

			return CheckStatus;
		}

		/// <summary>
		/// Replaces the caller's inspector through ref with a new one configured from the
		/// stiffener, diagonal and web doubler parameters. For a negative moment top and bottom
		/// data are swapped so the inspector's top is the tension side.
		/// </summary>
		private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, JointFillerData fillerData, ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
		{
			stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_ProfilesData[0].Material);

			double dStiffLenTOP = 0, dStiffLenBOTTOM = 0, dStiffWidth = 0;
			bool bFullLengthTOP = true, bFullLengthBOTTOM = true;
			// Lengths come from getStiffenerData only when a top or bottom stiffener exists;
			// otherwise only the width is set, from the main profile.
			if(fillerData.nStiffenerTop != 0 || fillerData.nStiffenerBottom != 0)
			{
				getStiffenerData(fillerData, out dStiffLenTOP, out dStiffLenBOTTOM, out dStiffWidth, out bFullLengthTOP, out bFullLengthBOTTOM);
			}
			else
			{
				// Outstand on each side of the web. For W 300 and tw 11 this is (300 - 11) / 2 =
				// 144.5.
				dStiffWidth = (m_ProfilesData[0].W - m_ProfilesData[0].tw) / 2.0;
			}
			// If torsors are not swapped
			if(m_dfM[nTorsorsIndex] > 0)
			{
				stiffenerInspector.Stiffeners.bTopStiffeners = (fillerData.nStiffenerTop != 0);
				stiffenerInspector.Stiffeners.bBottomStiffeners = (fillerData.nStiffenerBottom != 0);
				stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dStiffenerTopThickness;
				stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dStiffenerBottomThickness;
				stiffenerInspector.Stiffeners.dWidth = dStiffWidth;
				stiffenerInspector.Stiffeners.dLengthTop = dStiffLenTOP;
				stiffenerInspector.Stiffeners.dLengthBottom = dStiffLenBOTTOM;
				stiffenerInspector.Stiffeners.bFullTopStiffener = bFullLengthTOP;
				stiffenerInspector.Stiffeners.bFullBottomStiffener = bFullLengthBOTTOM;
			}
			else
			{
				stiffenerInspector.Stiffeners.bTopStiffeners = (fillerData.nStiffenerBottom != 0);
				stiffenerInspector.Stiffeners.bBottomStiffeners = (fillerData.nStiffenerTop != 0);
				stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dStiffenerBottomThickness;
				stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dStiffenerTopThickness;
				stiffenerInspector.Stiffeners.dWidth = dStiffWidth;
				stiffenerInspector.Stiffeners.dLengthTop = dStiffLenBOTTOM;
				stiffenerInspector.Stiffeners.dLengthBottom = dStiffLenTOP;
				stiffenerInspector.Stiffeners.bFullTopStiffener = bFullLengthBOTTOM;
				stiffenerInspector.Stiffeners.bFullBottomStiffener = bFullLengthTOP;
			}
			// Corner finish type 3 gives zero corner size; every other type uses the
			// CornerFinishSize parameter for both straight and diagonal stiffeners.
			if(fillerData.nCornerFinish != 3)
			{
				stiffenerInspector.Stiffeners.dCornerSize = fillerData.dCornerFinishSize;
				stiffenerInspector.Stiffeners.dCornerSizeDiag = fillerData.dCornerFinishSize;
			}
			else
			{
				stiffenerInspector.Stiffeners.dCornerSize = 0;
				stiffenerInspector.Stiffeners.dCornerSizeDiag = 0;
			}
			// The thicker of the stiffener flange and web welds is used for all stiffener welds.
			stiffenerInspector.Stiffeners.dWeldThickness = Math.Max(fillerData.dWeldThickStiffFlange, fillerData.dWeldThickStiffWeb);
			stiffenerInspector.Stiffeners.nNoSeams = 1;
			// Two seams are counted when either stiffener weld type value exceeds 1000, and one
			// otherwise.
			if(fillerData.nWeldTypeStiffFlange > 1000 || fillerData.nWeldTypeStiffWeb > 1000)
			{
				stiffenerInspector.Stiffeners.nNoSeams = 2;
			}
			stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
			stiffenerInspector.Stiffeners.bDiagStiffeners = (fillerData.nStiffenerSloped != 0);
			stiffenerInspector.Stiffeners.dWeldThicknessDiag = fillerData.dSlopedStiffenerWeld;
			stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dThicknessSloped;
			stiffenerInspector.Stiffeners.dLengthDiag = fillerData.dValueSloped;
			stiffenerInspector.Stiffeners.bFullDiagStiffener = (fillerData.nLengthSloped == 0);
			// A diagonal stiffener is treated as in tension unless the sloped type is 2 under a
			// positive moment or 1 under a negative one.
			stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;

			if(m_dfM[nTorsorsIndex] > 0 && fillerData.nStiffenerSloped == 2)
			{
				stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
			}
			else if(m_dfM[nTorsorsIndex] < 0 && fillerData.nStiffenerSloped == 1)
			{
				stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
			}

			int nNoSeamsDiag = 2;
			int bWeldingType = -1;
			stiffenerInspector.Stiffeners.nNoSeamsDiag = nNoSeamsDiag;
			if(stiffenerInspector.Stiffeners.bDiagStiffeners)
			{
				double dAlpha;
				// The angle is computed geometrically only when diagonal stiffeners exist;
				// otherwise it stays 0.
				getSlopedStiffData(out dAlpha);
				stiffenerInspector.Stiffeners.dAlphaDiag = dAlpha;
			}
			else
			{
				stiffenerInspector.Stiffeners.dAlphaDiag = 0;
			}
			stiffenerInspector.Stiffeners.bWebPlates = (fillerData.nWebDoubler != 0);
			if(fillerData.nWebDoubler != 0)
			{
				double dWidth, dLength, dThick;
				int nNoWebDbl;
				// The first output is named dHeight in getWebDblData and is stored here as the
				// plate width.
				getWebDblData(fillerData, out dWidth, out dLength, out dThick, out nNoWebDbl);
				stiffenerInspector.Stiffeners.nNoWebPl = nNoWebDbl;
				stiffenerInspector.Stiffeners.dLengthWebPl = dLength;
				stiffenerInspector.Stiffeners.dWidthWebPl = dWidth;
				stiffenerInspector.Stiffeners.dThicknessWebPl = dThick;
				stiffenerInspector.Stiffeners.dWeldThicknessWebPl = fillerData.dfWDThickness1;

				eWeldType wType = eWeldType.eWeldType_NoWeld;
				nNoSeamsDiag = 1;
				// Finds the first created weld whose role is Weld#22 to Weld#29 and reads its
				// combination flag and seam A type. Seam B is read only when seam A's type is 0.
				// Only that first matching weld is used.
				for(int nIndex = 0; nIndex < (int)(m_joint.CreatedObjects).Count; nIndex++)
				{
					string role = (m_joint.CreatedObjects[nIndex].RoleObject).Name;
					if(role == "Weld#22" || role == "Weld#23" || role == "Weld#24" || role == "Weld#25" || role == "Weld#26" || role == "Weld#27" || role == "Weld#28" || role == "Weld#29")
					{
						bWeldingType = ((m_joint.CreatedObjects[nIndex] as IWeld)).IsCombiWelding();
						wType = (m_joint.CreatedObjects[nIndex] as IWeld).GetWeldType(eWeldSeam.eWeldSeam_A);
						if((int)wType != 0)
						{
							break;
						}
						wType = (m_joint.CreatedObjects[nIndex] as IWeld).GetWeldType(eWeldSeam.eWeldSeam_B);
						break;
					}
				}
				// Two seams when a matching weld was found and IsCombiWelding returned something
				// other than -1, otherwise one seam.
				if(bWeldingType != -1)
				{
					nNoSeamsDiag = 2;
				}
				
				stiffenerInspector.Stiffeners.nNoSeamsWebPl = nNoSeamsDiag;
				// A butt weld is assumed whenever a weld type was found and it is not type 1011.
				stiffenerInspector.Stiffeners.bButtWeldWebPl = (wType != eWeldType.eWeldType_NoWeld && (int)wType != 1011);
			}
			stiffenerInspector.Stiffeners.bMiddleStiff = false;
			stiffenerInspector.Stiffeners.bWebStiff = false;
		}

		/// <summary>
		/// Derives web doubler height, length, thickness and count from the joint parameters. Each
		/// size has three modes: 0 takes the full clear dimension, 1 subtracts both offsets, any
		/// other value takes the explicit value.
		/// </summary>
		private void getWebDblData(JointFillerData fillerData, out double dHeight, out double dLength, out double dThick, out int nNoWebDbl)
		{
			dHeight = 0;
			dLength = 0;
			dThick = 0;
			nNoWebDbl = 1;

			double Radius = m_ProfilesData[0].R;
			double h_col = m_ProfilesData[0].H;
			double tfc = m_ProfilesData[0].tf;
			// Clear web depth of the main member, H - 2tf - 2R. For example 300 - 30 - 40 = 230,
			// and with offsets 10 and 20 in length mode 1 the length becomes 200.
			double dValue = h_col - 2.0 * tfc - 2 * Radius;

			double tfs = m_ProfilesData[1].tf;

			int nWebDoubler = (int)Utils.getJointParameter(m_joint, "WebDoubler", 0);
			int nWDLength = (int)Utils.getJointParameter(m_joint, "WDLength", 0);
			double dWDValue5 = (double)Utils.getJointParameter(m_joint, "WDLengthOffset1", 0.0);
			double dWDValue6 = (double)Utils.getJointParameter(m_joint, "WDLengthOffset2", 0.0);
			double dWDValue7 = (double)Utils.getJointParameter(m_joint, "WDLengthValue", dValue);
			// The default doubler height is the measured secondary beam height minus the top and
			// bottom thickness parameters.
			double dValueh = m_dSecBeamHeight - fillerData.dThicknessBottom - fillerData.dThicknessTop;
			int nWDHeight = (int)Utils.getJointParameter(m_joint, "WDHeight", 0);
			double dWDValueH9 = (double)Utils.getJointParameter(m_joint, "WDHeightOffset1", 0.0);
			double dWDValueH10 = (double)Utils.getJointParameter(m_joint, "WDHeightOffset2", 0.0);
			double dWDValueH11 = (double)Utils.getJointParameter(m_joint, "WDHeightValue", dValueh);
			double dWDThicknessA6 = (double)Utils.getJointParameter(m_joint, "WDThickness1", 8.0);
			double dWDThicknessA7 = (double)Utils.getJointParameter(m_joint, "WDThickness2", 8.0);
			
			if(nWDHeight == 0)
			{
				dHeight = dValueh;
			}
			else if(nWDHeight == 1)
			{
				dHeight = dValueh - dWDValueH9 - dWDValueH10;
			}
			else // value
			{
				dHeight = dWDValueH11;
			}

			if(nWDLength == 0)
			{
				dLength = dValue;
			}
			else if(nWDLength == 1)
			{
				dLength = dValue - dWDValue5 - dWDValue6;
			}
			else // value
			{
				dLength = dWDValue7;
			}

			// Type 1 takes WDThickness1 and type 2 WDThickness2. Type 3 takes the thinner of the
			// two and counts two doublers. Any other type leaves thickness 0 and count 1.
			switch(nWebDoubler)
			{
				case 1:
					dThick = dWDThicknessA6;
					break;
				case 2:
					dThick = dWDThicknessA7;
					break;
				case 3:
					dThick = Math.Min(dWDThicknessA6, dWDThicknessA7);
					nNoWebDbl = 2;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Computes the diagonal stiffener angle. It finds the secondary beam's top and bottom at
		/// the cut plane, moves those points by the horizontal stiffener thicknesses and the column
		/// flange cut-offs to form a four-point outline, then passes the outline and its edge
		/// angles to getStiffenerAngle.
		/// </summary>
		private void getSlopedStiffData(out double dAngle)
		{
			dAngle = 0;
			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);

			ICS3d cs = null;
			eBeamEnd beamEnd = default;
			IVector3d xAxis = sB.PhysicalCSMid.XAxis;
			// The secondary beam's X axis is negated when the cut is at its end, so the moves
			// along xAxis below always head the same way relative to the joint.
			sB.getCutOuterCS(true, mB, -1, ref cs, ref beamEnd, true);
			if(beamEnd == eBeamEnd.kBeamEnd)
			{
				xAxis.Multiply(-1);
			}

			IVector3d vPlTopDir, vPlNorm, vPlSideDir;
			getPlateDirections(mB, sB, out vPlTopDir, out vPlNorm, out vPlSideDir);

			IPlane stPlnStiffSide = (IPlane)new planeClass();
			stPlnStiffSide.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);

			IPoint3dArray ppHintersChannel = (IPoint3dArray)new Point3dArrayClass();
			try
			{
				ILine3d lTemp = (ILine3d)new Line3dClass();
				lTemp.CreateFromVectorAndPoint(sB.PhysicalCSMid.Origin, sB.PhysicalCSMid.ZAxis);
				
				// Hits the detailed body along the beam's Z axis. If the modeler throws, points at
				// ±H/2 along Z from the mid origin are used instead.
				ppHintersChannel = sB.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(lTemp);
			}
			catch(Exception e)
			{
				ppHintersChannel = (IPoint3dArray)new Point3dArrayClass();
				double C_h_mydim = m_ProfilesData[1].H;
				IPoint3d temp;
				Utils.movePoint(sB.PhysicalCSMid.Origin, sB.PhysicalCSMid.ZAxis, C_h_mydim / 2, out temp);
				ppHintersChannel.Add(temp);
				Utils.movePoint(sB.PhysicalCSMid.Origin, sB.PhysicalCSMid.ZAxis, -C_h_mydim / 2, out temp);
				ppHintersChannel.Add(temp);
			}
			// With fewer than two hits the method keeps dAngle at 0.
			if(ppHintersChannel.Count > 1)
			{
				// After sorting along the plate top direction, the first and last points are the
				// extreme top and bottom, each projected onto the cut plane along the beam axis.
				Utils.SortPoints<IPoint3d>(ref ppHintersChannel, vPlTopDir);
				IPoint3d First = (IPoint3d)new Point3dClass(), Last = (IPoint3d)new Point3dClass();
				First.setFrom(ppHintersChannel[0]);
				Last.setFrom(ppHintersChannel[ppHintersChannel.Count - 1]);
				First.Project(stPlnStiffSide, sB.PhysicalCSMid.XAxis);
				Last.Project(stPlnStiffSide, sB.PhysicalCSMid.XAxis);

				double tfc = m_ProfilesData[1].tf;

				double dTTOP = (double)Utils.getJointParameter(m_joint, "ThicknessTop", tfc);
				double dTBOT = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", tfc);
				double dTSLI = (double)Utils.getJointParameter(m_joint, "ThicknessSloped", tfc);


				int StHorizTop = (int)Utils.getJointParameter(m_joint, "HorizontalTop", 0);
				int StHorizBottom = (int)Utils.getJointParameter(m_joint, "HorizontalBottom", 0);

				// Non-horizontal stiffeners are measured along the inclined direction, so
				// thicknesses are divided by the sine of the plate-to-axis angle. A sine below
				// 1e-6 is replaced by 1 to avoid dividing by zero.
				double sin = Math.Sin(vPlTopDir.GetAngle(xAxis));
				if(Math.Abs(sin) < 1e-06)
				{
					sin = 1;
				}
				if(StHorizTop == 0)
				{
					dTTOP *= 1 / sin;
				}
				if(StHorizBottom == 0)
				{
					dTBOT *= 1 / sin;
				}

				Utils.movePoint(Last, vPlTopDir, dTBOT, out Last);
				Utils.movePoint(First, vPlTopDir, -dTTOP, out First);


				IPoint3d stC1new = (IPoint3d)new Point3dClass();
				IPoint3d stC3new = (IPoint3d)new Point3dClass();
				stC1new.setFrom(First);
				stC3new.setFrom(Last);

				double h_col = m_ProfilesData[0].H;
				double tfc_col = m_ProfilesData[0].tf;

				// Cut-offs are the main flange thickness plus the default flange gap, and the far
				// points sit at H - tf - gap, with both scaled by 1/sin when not horizontal.
				double flangeGap = Utils.getDefaultDouble(0, "StiffenerFlangeGap");
				// direction [!lower_col_flange, web_col, !upper_col_flange]
				double thickness_cutoffTOP = tfc_col + flangeGap;
				double thickness_cutoffBOT = tfc_col + flangeGap;

				double hGapTop = h_col - tfc_col - flangeGap;
				double hGapBot = h_col - tfc_col - flangeGap;

				if(StHorizTop == 0)
				{
					thickness_cutoffTOP *= 1 / sin;
					hGapTop *= 1.0 / sin;
					Utils.movePoint(First, xAxis, -thickness_cutoffTOP, out First);
					Utils.movePoint(stC1new, xAxis, -hGapTop, out stC1new);
				}
				else
				{
					Utils.movePoint(First, cs.ZAxis, thickness_cutoffTOP, out First);
					Utils.movePoint(stC1new, cs.ZAxis, hGapTop, out stC1new);
				}
				if(StHorizBottom == 0)
				{
					thickness_cutoffBOT *= 1 / sin;
					hGapBot *= 1.0 / sin;
					Utils.movePoint(Last, xAxis, -thickness_cutoffBOT, out Last);
					Utils.movePoint(stC3new, xAxis, -hGapBot, out stC3new);
				}
				else
				{
					Utils.movePoint(Last, cs.ZAxis, thickness_cutoffBOT, out Last);
					Utils.movePoint(stC3new, cs.ZAxis, hGapBot, out stC3new);
				}

				// The order matters to getStiffenerAngle: First to Last gives t1, stC3new to
				// stC1new gives t2, and Last to stC3new gives t0.
				List<IPoint3d> ppStiffenerX = new List<IPoint3d>();
				ppStiffenerX.Add(First);
				ppStiffenerX.Add(Last);
				ppStiffenerX.Add(stC3new);
				ppStiffenerX.Add(stC1new);

				double nGamma1 = 0, nGamma2 = 0;
				if(StHorizTop == 0)
				{
					nGamma1 = vPlTopDir.GetAngle(xAxis);
				}
				else
				{
					nGamma1 = vPlTopDir.GetAngle(cs.ZAxis);
				}
				if(StHorizBottom == 0)
				{
					nGamma2 = vPlTopDir.GetAngle(xAxis);
				}
				else
				{
					nGamma2 = vPlTopDir.GetAngle(cs.ZAxis);
				}

				// StiffenerSloped = 1 selects the bottom-derived angle and any other value the
				// top-derived one.
				if((int)Utils.getJointParameter(m_joint, "StiffenerSloped", 0) == 1)
				{
					getStiffenerAngle(ppStiffenerX, nGamma1, nGamma2, true, true, dTSLI, 1, out dAngle);
				}
				else
				{
					getStiffenerAngle(ppStiffenerX, nGamma1, nGamma2, true, true, dTSLI, 0, out dAngle);
				}
			}
		}

		/// <summary>
		/// Returns stiffener lengths, width and full-length flags. Lengths come from ValueTop and
		/// ValueBottom unless those are near zero and the type is not 4; then they are derived from
		/// the main member's clear depth by type and reduced by the flange gap.
		/// </summary>
		private void getStiffenerData(JointFillerData fillerData, out double dStiffLenTOP, out double dStiffLenBOTTOM, out double dStiffWidth, out bool bFullLengthTOP, out bool bFullLengthBOTTOM)
		{
			bFullLengthTOP = true;
			bFullLengthBOTTOM = true;

			dStiffLenTOP = fillerData.dValueTop;
			dStiffLenBOTTOM = fillerData.dValueBottom;
			dStiffWidth = 0;
			IBeam mB = (IBeam)m_joint.InputObjects[0];
			IBeam sB = (IBeam)m_joint.InputObjects[1];
			
			double b_col = m_ProfilesData[0].W;
			double tw_col = m_ProfilesData[0].tw;

			// Width is the outstand on one side of the web, (b - tw) / 2.
			dStiffWidth = (b_col - tw_col) / 2.0;

			double flangegap = ASDefaultsProvider.Instance.GetDefaultDouble(0, "StiffenerFlangeGap");
			
			double h_col = m_ProfilesData[0].H;
			double tfc = m_ProfilesData[0].tf;
			double h_col_P = h_col;
			double tfc_P = tfc;
			double dGamma = mB.PhysicalCSMid.XAxis.GetAngle(sB.PhysicalCSMid.XAxis);
			double dAlpha = mB.PhysicalCSMid.YAxis.GetAngle(sB.PhysicalCSMid.YAxis);
			// When the Y axes are parallel (angle within 1e-4 of 0 or 2π), depth and flange
			// thickness are divided by the sine of the angle between the X axes, folded into
			// 0..π/2. The unscaled _P values serve stiffeners flagged horizontal.
			if(Math.Abs(dAlpha) < 1.0e-4 || Math.Abs(2 * Math.PI - dAlpha) < 1.0e-4)
			{
				dGamma = Math.Min(Math.Abs(dGamma), Math.Abs(Math.PI - dGamma));
				double dGamma_sin = Math.Sin(dGamma);
				if(Math.Abs(dGamma_sin) < 1.0e-6)
				{
					dGamma_sin = 1;
				}
				h_col *= (1 / dGamma_sin);
				tfc *= (1 / dGamma_sin);
			}
			// Reference full lengths, scaled and unscaled, against which computed lengths are
			// compared within 1 unit below.
			double dValue = h_col - 2 * tfc - 2 * flangegap;
			double dValue_P = h_col_P - 2 * tfc_P - 2 * flangegap;
			if((fillerData.dValueTop < 0.00001 || fillerData.dValueBottom < 0.00001) && (fillerData.nStiffenerTop != 4 || fillerData.nStiffenerBottom != 4))
			{
				if(fillerData.dValueTop < 0.00001 && fillerData.nStiffenerTop != 4)
				{
					if(fillerData.nHorizontalTop == 0)
					{
						switch(fillerData.nStiffenerTop)
						{
							// Type 1 is the full clear depth, type 2 half and type 3 three
							// quarters. For h 300 and tf 15: 270, 135 and 202.5.
							case 1:
								dStiffLenTOP = h_col - 2.0 * tfc;
								break;
							case 2:
								dStiffLenTOP = (h_col - 2.0 * tfc) / 2.0;
								break;
							case 3:
								dStiffLenTOP = (h_col - 2.0 * tfc) * 3.0 / 4.0;
								break;
							default:
								break;
						}
					}
					else
					{
						switch(fillerData.nStiffenerTop)
						{
							case 1:
								dStiffLenTOP = h_col_P - 2.0 * tfc_P;
								break;
							case 2:
								dStiffLenTOP = (h_col_P - 2.0 * tfc_P) / 2.0;
								break;
							case 3:
								dStiffLenTOP = (h_col_P - 2.0 * tfc_P) * 3.0 / 4.0;
								break;
						}
						
					}
					// Type 1 loses the gap at both flanges and types 2 and 3 at one. With a gap of
					// 5 this gives 260 and 130 for types 1 and 2.
					if(fillerData.nStiffenerTop == 1)
					{
						dStiffLenTOP -= 2.00 * flangegap;
					}
					else if(fillerData.nStiffenerTop != 4)
					{
						dStiffLenTOP -= flangegap;
					}
				}

				if(fillerData.dValueBottom < 0.00001 && fillerData.nStiffenerBottom != 4)
				{
					if(fillerData.nHorizontalBottom == 0)
					{
						switch(fillerData.nStiffenerBottom)
						{
							case 1:
								dStiffLenBOTTOM = h_col -2.0 * tfc;
								break;
							case 2:
								dStiffLenBOTTOM = (h_col - 2.0 * tfc) / 2.0;
								break;
							case 3:
								dStiffLenBOTTOM = (h_col - 2.0 * tfc) * 3.0 / 4.0;
								break;
							default:
								break;
						}
					}
					else
					{
						switch(fillerData.nStiffenerBottom)
						{
							case 1:
								dStiffLenBOTTOM = h_col_P - 2.0 * tfc_P;
								break;
							case 2:
								dStiffLenBOTTOM = (h_col_P - 2.0 * tfc_P) / 2.0;
								break;
							case 3:
								dStiffLenBOTTOM = (h_col_P - 2.0 * tfc_P) * 3.0 / 4.0;
								break;
							default:
								break;
						}
					}
					if(fillerData.nStiffenerBottom == 1)
					{
						dStiffLenBOTTOM -= 2.00 * flangegap;
					}
					else if(fillerData.nStiffenerBottom != 4)
					{
						dStiffLenBOTTOM -= flangegap;
					}
				}
			}

			// Only types 2 and 3 clear the full-length flag; every other type leaves it true.
			if(fillerData.nStiffenerTop == 2 || fillerData.nStiffenerTop == 3)
			{
				bFullLengthTOP = false;
			}
			else if(Math.Abs(dStiffLenTOP - dValue) < 1 || Math.Abs(dStiffLenTOP - dValue_P) < 1)
			{
				bFullLengthTOP = true;
			}
			if(fillerData.nStiffenerBottom == 2 || fillerData.nStiffenerBottom == 3)
			{
				bFullLengthBOTTOM = false;
			}
			else if(Math.Abs(dStiffLenBOTTOM - dValue) < 1 || Math.Abs(dStiffLenBOTTOM - dValue_P) < 1)
			{
				bFullLengthBOTTOM = true;
			}
		}

		/// <summary>
		/// Builds the rectangular pattern from the layout parameters. IntermedDistRows holds the
		/// top edge projection, the spacing between successive rows, then the bottom edge
		/// projection. IntermedDistCols holds the left projection, bolt spacings, the center gap
		/// and the right projection. Hole sizes come from the slot settings.
		/// </summary>
		private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			// Row count is both gauge groups plus top and/or bottom outside lines, as selected by
			// OutsideBolts: 1 top, 2 bottom, 3 both.
			int nNoOfElements = fillerData.nGr1Lines + fillerData.nGr2Lines;
			if(fillerData.nOutsideBolts == 1 || fillerData.nOutsideBolts == 3)
			{
				nNoOfElements += fillerData.nTopLines;
			}
			if(fillerData.nOutsideBolts == 2 || fillerData.nOutsideBolts == 3)
			{
				nNoOfElements += fillerData.nBottomLines;
			}

			// Sized to the row count, but only count - 1 spacings are written, so the last slot
			// stays 0 and is never copied.
			double[] dfIntermedDistRows = new double[nNoOfElements];
			int nIndex = 0;

			double dGaugeDistance = 0;
			if(fillerData.nGr1Lines != 0)
			{
				// Vertical span of the gauge rows. With one line in each group and
				// Gr2StartDistance 75 it is 0 + 75 + 0 = 75.
				dGaugeDistance += ((fillerData.nGr1Lines - 1)) * fillerData.dGr1IntermedDist + fillerData.dGr2StartDistance;
			}
			dGaugeDistance += ((fillerData.nGr2Lines - 1)) * fillerData.dGr2IntermedDist;

			// Top lines
			if(fillerData.nOutsideBolts == 1 || fillerData.nOutsideBolts == 3)
			{
				if(fillerData.nTopLines > 0)
				{
					for(int i = 1; i < fillerData.nTopLines; i++)
					{
						dfIntermedDistRows[nIndex++] = fillerData.dTopIntermedDist;
					}
					// The gap from the lowest top line to the first gauge row is either
					// TopStartDistance directly (FromLastBoltTop = 1) or is measured from the beam
					// top. In the second case it adds the gauge start, or, for the centered main
					// layout, half of the beam height not covered by gauge rows.
					if((fillerData.nGr1Lines + fillerData.nGr2Lines) > 0)
					{
						if(fillerData.nFromLastBoltTop == 1)
						{
							dfIntermedDistRows[nIndex++] = fillerData.dTopStartDistance;
						}
						else
						{
							if(fillerData.nMainBoltLayout == 0)
							{
								if(fillerData.nGr1Lines > 0)
								{
									dfIntermedDistRows[nIndex++] = fillerData.dTopStartDistance + fillerData.dGr1StartDistance;
								}
								else if(fillerData.nGr2Lines > 0)
								{
									dfIntermedDistRows[nIndex++] = fillerData.dTopStartDistance + fillerData.dGr2StartDistance;
								}
							}
							else
							{
								dfIntermedDistRows[nIndex++] = (m_dSecBeamHeight - dGaugeDistance) / 2.00 + fillerData.dTopStartDistance;
							}
						}
					}
				}
			}
			// Gauge lines
			if((fillerData.nGr1Lines + fillerData.nGr2Lines) > 0)
			{
				for(int i = 1; i < fillerData.nGr1Lines; i++)
				{
					dfIntermedDistRows[nIndex++] = fillerData.dGr1IntermedDist;
				}
				// Gr2StartDistance is the gap between the two gauge groups when both exist.
				if(fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
				{
					dfIntermedDistRows[nIndex++] = fillerData.dGr2StartDistance;
				}
				for(int i = 1; i < fillerData.nGr2Lines; i++)
				{
					dfIntermedDistRows[nIndex++] = fillerData.dGr2IntermedDist;
				}
			}
			// Bottom lines
			if(fillerData.nOutsideBolts == 2 || fillerData.nOutsideBolts == 3)
			{
				if(fillerData.nBottomLines > 0)
				{
					// Distance from the last gauge row to the beam bottom. BottomStartDistance is
					// added to it unless FromLastBoltBottom = 1, in which case it is used alone.
					double dLength = 0;
					if(fillerData.nMainBoltLayout == 0)
					{
						if(fillerData.nGr1Lines > 0)
						{
							dLength = m_dSecBeamHeight - (dGaugeDistance + fillerData.dGr1StartDistance);
						}
						else
						{
							dLength = m_dSecBeamHeight - (dGaugeDistance + fillerData.dGr2StartDistance);
						}
					}
					else
					{
						dLength = (m_dSecBeamHeight - dGaugeDistance) / 2.00;
					}
					if(fillerData.nFromLastBoltBottom == 1)
					{
						dfIntermedDistRows[nIndex++] = fillerData.dBottomStartDistance;
					}
					else
					{
						dfIntermedDistRows[nIndex++] = dLength + fillerData.dBottomStartDistance;
					}
					for(int i = 1; i < fillerData.nBottomLines; i++)
					{
						dfIntermedDistRows[nIndex++] = fillerData.dBottomIntermedDist;
					}
				}
			}

			double dHeightProj1 = 0, dHeightProj2 = 0;
			double dHead = 0;
			// dHead is the span from the first to the last row. Two rows 75 apart give dHead = 75.
			for(int i = 0; i < dfIntermedDistRows.Length - 1; i++)
			{
				dHead += dfIntermedDistRows[i];
			}
			// Layout 0 positions the first row from LayoutDistance, corrected for gauge start or
			// top lines, and the bottom projection takes what remains of PlateHeight.
			if(fillerData.nPlateHeightLayout == 0)
			{
				if(fillerData.nTotalStartDistance == 1)
				{
					dHeightProj1 = fillerData.dLayoutDistance;
					dHeightProj2 = fillerData.dPlateHeight - dHead - fillerData.dLayoutDistance;
				}
				else
				{
					if(fillerData.nMainBoltLayout == 0)
					{
						if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)
						{
							dHeightProj1 = fillerData.dLayoutDistance;
							if(fillerData.nGr1Lines > 0)
							{
								dHeightProj1 += fillerData.dGr1StartDistance;
							}
							else if(fillerData.nGr2Lines > 0)
							{
								dHeightProj1 += fillerData.dGr2StartDistance;
							}
							dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
						}
						else if(fillerData.nFromLastBoltTop == 0)
						{
							dHeightProj1 = fillerData.dLayoutDistance;
							if(fillerData.nTopLines > 0)
							{
								dHeightProj1 -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
							}
							dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
						}
						else
						{
							dHeightProj1 = fillerData.dLayoutDistance;
							if(fillerData.nTopLines > 0)
							{
								if(fillerData.nGr1Lines > 0)
								{
									dHeightProj1 -= fillerData.dTopStartDistance - fillerData.dGr1StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
								}
								else if(fillerData.nGr2Lines > 0)
								{
									dHeightProj1 -= fillerData.dTopStartDistance - fillerData.dGr2StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
								}
							}
							dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
						}
					}
					else
					{
						double dOffset = 0;
						if(fillerData.nGr1Lines > 0)
						{
							dOffset += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;
						}
						if(fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
						{
							dOffset += fillerData.dGr2StartDistance;
						}
						if(fillerData.nGr2Lines > 0)
						{
							dOffset += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;
						}
						double dLength = (m_dSecBeamHeight - dOffset) / 2.00;
						if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)
						{
							dHeightProj1 = fillerData.dLayoutDistance + dLength;
							dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
						}
						else if(fillerData.nFromLastBoltTop == 0)
						{
							dHeightProj1 = fillerData.dLayoutDistance;
							if(fillerData.nTopLines > 0)
							{
								dHeightProj1 -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
							}
							dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
						}
						else
						{
							dHeightProj1 = fillerData.dLayoutDistance + dLength;
							if(fillerData.nTopLines > 0)
							{
								dHeightProj1 -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
							}
							dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
						}
					}
				}
			}
			else if(fillerData.nPlateHeightLayout == 1)
			{
				// Layout 1 takes both edge projections straight from the parameters. With 50 and
				// 50 and two rows 75 apart, IntermedDistRows becomes 50, 75, 50.
				dHeightProj1 = fillerData.dHeightProj1;
				dHeightProj2 = fillerData.dHeightProj2;
			}
			else
			{
				// Other layouts derive plate height from the measured beam height plus both
				// projections. fillerData is a by-value copy here, so this height applies only
				// inside this call.
				fillerData.dPlateHeight = m_dSecBeamHeight + fillerData.dHeightProj1 + fillerData.dHeightProj2;
				if(fillerData.nMainBoltLayout == 0)
				{
					if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)
					{
						dHeightProj1 = fillerData.dHeightProj1;
						if(fillerData.nGr1Lines > 0)
						{
							dHeightProj1 += fillerData.dGr1StartDistance;
						}
						else if(fillerData.nGr2Lines > 0)
						{
							dHeightProj1 += fillerData.dGr2StartDistance;
						}
						dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
					}
					else if(fillerData.nFromLastBoltTop == 0)
					{
						dHeightProj1 = fillerData.dHeightProj1;
						if(fillerData.nTopLines > 0)
						{
							dHeightProj1 -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
						}
						dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
					}
					else
					{
						dHeightProj1 = fillerData.dHeightProj1;
						if(fillerData.nTopLines > 0)
						{
							if(fillerData.nGr1Lines > 0)
							{
								dHeightProj1 -= fillerData.dTopStartDistance - fillerData.dGr1StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
							}
							else if(fillerData.nGr2Lines > 0)
							{
								dHeightProj1 -= fillerData.dTopStartDistance - fillerData.dGr2StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
							}
						}
						dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
					}
				}
				else
				{
					double dOffset = 0;
					if(fillerData.nGr1Lines > 0)
					{
						dOffset += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;
					}
					if(fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
					{
						dOffset += fillerData.dGr2StartDistance;
					}
					if(fillerData.nGr2Lines > 0)
					{
						dOffset += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;
					}
					double dLength = (m_dSecBeamHeight - dOffset) / 2.0;
					if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)
					{
						dHeightProj1 = fillerData.dHeightProj1 + dLength;
						dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
					}
					else if(fillerData.nFromLastBoltTop == 0)
					{
						dHeightProj1 = fillerData.dHeightProj1;
						if(fillerData.nTopLines > 0)
						{
							dHeightProj1 -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
						}
						dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
					}
					else
					{
						dHeightProj1 = fillerData.dHeightProj1 + dLength;
						if(fillerData.nTopLines > 0)
						{
							dHeightProj1 -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
						}
						dHeightProj2 = fillerData.dPlateHeight - dHead - dHeightProj1;
					}
				}
			}

			
			// The pattern needs at least rows + 1 row entries, because indexes 0 to nNoOfElements
			// are written: the top projection, the spacings shifted by one, and the bottom
			// projection.
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, nNoOfElements, 2 * fillerData.nNumberOfBoltsPerSide, fillerData.dBoltsDiameter, 2);
			BoltPattern.IntermedDistRows[0] = dHeightProj1;
			for(int i = 0; i < dfIntermedDistRows.Length - 1; i++)
			{
				BoltPattern.IntermedDistRows[i + 1] = dfIntermedDistRows[i];
			}
			BoltPattern.IntermedDistRows[dfIntermedDistRows.Length] = dHeightProj2;

            double dWidthProj1 = 0, dWidthProj2 = 0;
			bool bUse4Bolts = true;
			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);
			bool bRotated ;
			Utils.isMainBeamRotated(mB, sB, out bRotated);
			bool bRotatedInvert ;
			Utils.isMainBeamRotated(sB, mB, out bRotatedInvert);
			// When neither beam is rotated, bolts sit on the gauge line and the secondary object
			// is not a kBeam, the center distance comes from the main member's gauge lines and
			// adding the beam width is skipped.
			if(!bRotated && !bRotatedInvert && fillerData.nBoltsOnGaugeLine == 1)
			{
				if(!sB.IsKindOf(eClassType.kBeam))
				{
					Utils.GetGaugeLinesDist((IBeam)(m_joint.InputObjects[0]), out fillerData.dCenterDistance);
					bUse4Bolts = false;
				}
			}
			if(fillerData.nPlateWidthLayout == 0)
			{
				// Layout 0 centers the bolt group on the plate width, shifted by OffsetFromCenter.
				// Width 200, center 100 and one bolt per side give 50 on each side.
				dWidthProj1 = (fillerData.dPlateWidth - (fillerData.dCenterDistance + (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance)) / 2 - fillerData.dOffsetFromCenter;
				dWidthProj2 = (fillerData.dPlateWidth - (fillerData.dCenterDistance + (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance)) / 2 + fillerData.dOffsetFromCenter;
			}
			else if(fillerData.nPlateWidthLayout == 1)
			{
				double dBe = m_ProfilesData[1].W;
				if(fillerData.nBoltsDefinedByMainBeam == 1 && bUse4Bolts)
				{
					// When bolts are defined by the main member, the beam width is added to the
					// center distance. Like the plate height above, this changes only the local
					// copy.
					fillerData.dCenterDistance = fillerData.dCenterDistance + dBe;
				}
				dWidthProj1 = (dBe / 2.00) + fillerData.dWidthProj1 - fillerData.dCenterDistance / 2.00 - (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance - fillerData.dOffsetFromCenter;
				dWidthProj2 = (dBe / 2.00) + fillerData.dWidthProj2 - fillerData.dCenterDistance / 2.00 - (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance + fillerData.dOffsetFromCenter;
			}
			else
			{
				double dBe = m_ProfilesData[1].W;
				if(fillerData.nBoltsDefinedByMainBeam == 1 && bUse4Bolts)
				{
					fillerData.dCenterDistance = fillerData.dCenterDistance + dBe;
				}
				dWidthProj1 = fillerData.dWidthProj1;
				dWidthProj2 = fillerData.dWidthProj2;
			}
			// Columns run from the left projection through the spacings on each side of the center
			// gap to the right projection; one bolt per side gives three entries.
			nIndex = 0;
			BoltPattern.IntermedDistCols[nIndex++] = dWidthProj1;
			for(int i = 0; i < fillerData.nNumberOfBoltsPerSide - 1; i++)
			{
				BoltPattern.IntermedDistCols[nIndex++] = fillerData.dIntermediateDistance;
			}
			BoltPattern.IntermedDistCols[nIndex++] = fillerData.dCenterDistance;
			for(int i = 0; i < fillerData.nNumberOfBoltsPerSide - 1; i++)
			{
				BoltPattern.IntermedDistCols[nIndex++] = fillerData.dIntermediateDistance;
			}
			BoltPattern.IntermedDistCols[nIndex++] = dWidthProj2;

			// Slot 0 is slotted for SlottedPart 1 or 3 and slot 1 for 2 or 3. SlotDirection 0
			// lengthens the hole horizontally, any other value vertically. Unslotted holes are the
			// bolt diameter plus the hole tolerance both ways.
			for(int i = 0; i < 2; i++)
			{
				if((i == 0 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)) || (i == 1 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)))
				{
					if(fillerData.nSlotDirection == 0)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
					}
				}
				else
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0;
					BoltPattern.Hole.VertOffset[i] = 0;
				}
			}
		}
		/// <summary>
		/// Counts rows from each plate edge while the cumulative distance stays within the offset.
		/// Entries 50, 75, 50 with a top offset of 60 give one top row, because 50 ≤ 60 and the
		/// loop then ends. The first and last rows are never both counted from the same side.
		/// </summary>
		private void getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, double dTopOffset, double dBottomOffset, out int nNoTopBolts, out int nNoBottomBolts)
		{
			nNoTopBolts = 0;
			nNoBottomBolts = 0;
			double dOffset = BoltPattern.IntermedDistRows[0];
			for(int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
			{
				if(dOffset > dTopOffset)
				{
					break;
				}
				nNoTopBolts++;
				dOffset += BoltPattern.IntermedDistRows[i];
			}

			dOffset = BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
			for(int i = BoltPattern.IntermedDistRows.Length - 2; i > 0; i--)
			{
				if(dOffset > dBottomOffset)
				{
					break;
				}
				nNoBottomBolts++;
				dOffset += BoltPattern.IntermedDistRows[i];
			}
		}

		/// <summary>
		/// Returns the top or bottom secondary beam offset reduced by dDist2. dDist2 is the
		/// separation, along the plate top direction, between the main member's extreme point and
		/// the secondary beam's extreme point at the plate face, made negative when the secondary
		/// beam point is the higher one. The bottom case reverses the direction so the same steps
		/// find the lower extremes.
		/// </summary>
		private double getVerticalDistBtwPlateAndMainBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bTopDist)
		{
			double dDist = 0;
			if(bTopDist)
			{
				dDist = m_dTopSecOff;
			}
			else
			{
				dDist = m_dBottomSecOff;
			}

			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);

			IVector3d vPlWeldHHDir, vPlNorm, vPlWeldVHDir;
			getPlateDirections(mB, sB, out vPlWeldHHDir, out vPlNorm, out vPlWeldVHDir);

			if(!bTopDist)
				vPlWeldHHDir.Multiply(-1);

			ILine3d l = (ILine3d)new Line3dClass();
			IPoint3dArray ppH = (IPoint3dArray)new Point3dArrayClass();
			// Main member extremes come from its detailed body. If that throws, they are taken at
			// ±H/2 or ±W/2 from the mid origin when the members are rotated relative to each
			// other, and from its start and end points otherwise.
			try
			{
				l.CreateFromVectorAndPoint(mB.PhysicalCSMid.Origin, (IVector3d)vPlWeldHHDir);
				ppH = mB.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(l);
			}
			catch(Exception e)
			{
				ppH = (IPoint3dArray)new Point3dArrayClass();
				bool bRotated;
				Utils.isMainBeamRotated(mB, sB, out bRotated);
				bool bAligned;
				Utils.isMainBeamRotated(sB, mB, out bAligned);
				if(bAligned)
				{
					double h = 0;
					IVector3d v;
					if(bRotated)
					{
						h = m_ProfilesData[0].H;
						v = mB.PhysicalCSMid.ZAxis;
					}
					else
					{
						h = m_ProfilesData[0].W;
						v = mB.PhysicalCSMid.YAxis;
					}
					IPoint3d temp = (IPoint3d)new Point3dClass();
					temp = mB.PhysicalCSMid.Origin;
					v.Normalize();
					v.Multiply(h / 2);
					temp.Add(v);
					ppH.Add(temp);

					temp = mB.PhysicalCSMid.Origin;
					v.Normalize();
					v.Multiply(-h / 2);
					temp.Add(v);
					ppH.Add(temp);
				}
				else
				{
					ppH.Add(mB.StartPoint);
					ppH.Add(mB.EndPoint);
				}
			}
			double dDist2 = 0;
			if(ppH.Count > 0)
			{
				Utils.SortPoints<IPoint3d>(ref ppH, vPlWeldHHDir);
				IPoint3d topMain = ppH[0];
				IPoint3d end = (IPoint3d)new Point3dClass();

				ICS3d cs = null;
				eBeamEnd beamEnd = default;
				// The secondary beam's far origin is used: the start origin when the cut is at the
				// end. A line along its axis from there finds the main member face.
				sB.getCutOuterCS(true, mB, -1, ref cs, ref beamEnd, true);
				if(beamEnd == eBeamEnd.kBeamEnd)
				{
					end = sB.PhysicalCSStart.Origin;
				}
				else
				{
					end = sB.PhysicalCSEnd.Origin;
				}

				l = (ILine3d)new Line3dClass();
				IVector3d vXs;
				try
				{
					l.CreateFromVectorAndPoint(end, sB.PhysicalCSMid.XAxis);
					ppH = mB.getAstModeler(eBodyContext.kModelerRib).intersectWithLine(l);
				}
				catch(Exception e)
				{
					ppH = (IPoint3dArray)new Point3dArrayClass();
					IPlane plTemp = (IPlane)new planeClass();
					plTemp.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);
					end.Project(plTemp, sB.PhysicalCSMid.XAxis);
					ppH.Add(end);
				}
				// Sorting along the plate normal picks the main member face point, which then
				// moves by plate thickness plus clearance to the plate's back face.
				Utils.SortPoints<IPoint3d>(ref ppH, vPlNorm);
				end = ppH[0];

				vXs = (IVector3d)new Vector3dClass();
				vXs.setFrom(vPlNorm);
				vXs.Normalize();
				vXs.Multiply(fillerData.dPlateThickness + fillerData.dPlateClearance);
				end.Add(vXs);

				try
				{
					l.CreateFromVectorAndPoint(end, vPlWeldHHDir);
					ppH = sB.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(l);
				}
				catch(Exception e)
				{
					ppH = (IPoint3dArray)new Point3dArrayClass();
					IPlane plTemp = (IPlane)new planeClass();
					plTemp.CreateFromPointAndNormal(end, cs.ZAxis);
					
					IVector3d v1 = sB.PhysicalCSMid.ZAxis;
					IVector3d v2 = sB.PhysicalCSMid.YAxis;
					v1.Project(plTemp);
					v2.Project(plTemp);
					double p = v1.GetAngle(vPlWeldHHDir);
					double l1 = v2.GetAngle(vPlWeldHHDir);
					if(Math.Abs(Math.PI - p) < 0.0001)
					{
						p -= Math.PI;
					}
					if(Math.Abs(Math.PI - l1) < 0.0001)
					{
						l1 -= Math.PI;
					}
					IVector3d v;
					double h = 0;
					if(p < l1)
					{
						v = sB.PhysicalCSMid.ZAxis;
						h = m_ProfilesData[1].H;
					}
					else
					{
						v = sB.PhysicalCSMid.YAxis;
						h = m_ProfilesData[1].W;
					}

					IPoint3d temp = sB.PhysicalCSMid.Origin;
					IPoint3d temp2 = sB.PhysicalCSMid.Origin;

					v.Normalize();
					v.Multiply(h / 2);
					temp.Add(v);
					temp.Project(plTemp, sB.PhysicalCSMid.XAxis);
					v.Normalize();
					v.Multiply(-h / 2);
					temp2.Add(v);
					temp2.Project(plTemp, sB.PhysicalCSMid.XAxis);
					ppH.Add(temp);
					ppH.Add(temp2);
				}
				if(ppH.Count > 0)
				{
					Utils.SortPoints<IPoint3d>(ref ppH, vPlWeldHHDir);
					IPoint3d shortBeamTop = ppH[0];

					// Projecting along the side direction and along the normal leaves only the
					// separation along the top direction, so the distance measures height
					// difference alone.
					IPlane ortho = (IPlane)new planeClass();
					ortho.CreateFromPointAndNormal(topMain, vPlWeldVHDir);
					shortBeamTop.Project(ortho, vPlWeldVHDir);
					ortho.CreateFromPointAndNormal(topMain, vPlNorm);
					shortBeamTop.Project(ortho, vPlNorm);

					dDist2 = topMain.DistanceTo(shortBeamTop);

					IPoint3d heighst;
					Utils.getHighestPt(topMain, shortBeamTop, vPlWeldHHDir, out heighst);

					if(Utils.Equals(heighst.x, shortBeamTop.x) && Utils.Equals(heighst.y, shortBeamTop.y) && Utils.Equals(heighst.z, shortBeamTop.z))
					{
						dDist2 *= -1;
					}
				}
			}
			dDist -= dDist2;
			return dDist;
		}

		/// <summary>
		/// Builds the plate's axes: normal opposite to the secondary beam's cut CS Z, top
		/// direction, and side direction as normal × top. For a sloped main member the top runs
		/// from its low end to its high end; otherwise it is the negated global Z × normal. The
		/// frame turns -90° about its normal when the secondary beam is rotated relative to the
		/// main member.
		/// </summary>
		private void getPlateDirections(IBeam mainBeam, IBeam secBeam, out IVector3d vPlTopDir, out IVector3d vPlNorm, out IVector3d vPlSideDir)
		{
			vPlTopDir = (IVector3d)new Vector3dClass();
			vPlNorm = (IVector3d)new Vector3dClass();
			vPlSideDir = (IVector3d)new Vector3dClass();

			Vector3d Z = new Vector3dClass();
			Z.Create(0, 0, 1);

			// Compute local coordinate system to position plates
			ICS3d pCsBasePlate = (ICS3d)new CS3dClass();

			IVector3d vSTTopDir;
			IVector3d vSTNorm = (IVector3d)new Vector3dClass();
			IVector3d vSTSideDir = (IVector3d)new Vector3dClass();

			IPoint3d pStStart = mainBeam.StartPoint;
			IPoint3d pStEnd = mainBeam.EndPoint;

			ICS3d cs = null;
			eBeamEnd beamEnd = default;
			if(!Utils.Equals(pStStart.z, pStEnd.z))
			{
				IPoint3d high_point;
				Utils.getHighestPt(pStStart, pStEnd, (IVector3d)Z, out high_point);
				Z.Multiply(-1);
				IPoint3d low_point;
				Utils.getHighestPt(pStStart, pStEnd, (IVector3d)Z, out low_point);
				Z.Multiply(-1);
				vSTTopDir = high_point.Subtract(low_point);

				secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref beamEnd, true);

				vSTNorm = cs.ZAxis;
				vSTNorm.Multiply(-1);
			}
			else
			{
				vSTTopDir = pStEnd.Subtract(pStStart);

				bool bRotated;
				Utils.isMainBeamRotated(mainBeam, secBeam, out bRotated);
				if(bRotated)
				{
					vSTNorm = mainBeam.PhysicalCSStart.YAxis;
				}
				else
				{
					vSTNorm = mainBeam.PhysicalCSStart.ZAxis;
				}

				secBeam.getCutOuterCS(true, mainBeam, -1, ref cs, ref beamEnd, true);
				vSTNorm = cs.ZAxis;
				vSTNorm.Multiply(-1);
				// If the normal is parallel to global Z, the top direction stays start-to-end of
				// the main member before the negation.
				if(!((IVector3d)Z).IsParallelWith(vSTNorm))
				{
					vSTTopDir = ((IVector3d)Z).CrossProduct(vSTNorm);
				}
				vSTTopDir.Multiply(-1);
			}
			vSTSideDir = vSTNorm.CrossProduct(vSTTopDir);

			pCsBasePlate.Origin = cs.Origin;
			pCsBasePlate.XAxis = vSTTopDir;
			pCsBasePlate.YAxis = vSTSideDir;
			pCsBasePlate.ZAxis = vSTNorm;

			bool bRot = false;
			// rotates with 90 deg around Z axis
			Utils.isMainBeamRotated(secBeam, mainBeam, out bRot);
			if(bRot)
			{
				pCsBasePlate.RotateCSAroundZ(-Math.PI / 2);
			}

			vPlTopDir.setFrom(pCsBasePlate.XAxis);
			vPlNorm.setFrom(pCsBasePlate.ZAxis);
			vPlSideDir.setFrom(pCsBasePlate.YAxis);
		}

		/// <summary>
		/// Distance from the plate top edge to the secondary beam top, from the layout parameters
		/// and, for centered layouts, the inner row span. The bottom distance is total plate height
		/// minus beam height minus the top distance. With a top of 60, plate height 300 and beam
		/// height 200, the bottom is 40.
		/// </summary>
		private double getVerticalDistBtwPlateAndSecBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern,bool bTopDist )
		{
			double dDist = 0;

			double dCalculatedDist = 0;
			double dBoltsHeigth = 0;
			// dCalculatedDist is the span from the first to the last row, and dBoltsHeigth adds
			// both edge projections to give the plate height.
			for(int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
			{
				dCalculatedDist += BoltPattern.IntermedDistRows[i];
			}
			dBoltsHeigth = dCalculatedDist + BoltPattern.IntermedDistRows[0] + BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];

			if(fillerData.nPlateHeightLayout == 0)
			{
				if(fillerData.nTotalStartDistance == 0)
				{
					dDist = fillerData.dLayoutDistance;
				}
				else
				{
					if(fillerData.nMainBoltLayout == 0)
					{
						if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
						{
							dDist = fillerData.dLayoutDistance;
							if(fillerData.nGr1Lines > 0)
							{
								dDist -= fillerData.dGr1StartDistance;
							}
							else if(fillerData.nGr2Lines > 0)
							{
								dDist -= fillerData.dGr2StartDistance;
							}
						}
						else if(fillerData.nFromLastBoltTop == 0)
						{
							dDist = fillerData.dLayoutDistance + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
						}
						else
						{
							dDist = fillerData.dLayoutDistance + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
							if(fillerData.nGr1Lines > 0)
							{
								dDist -= fillerData.dGr1StartDistance;
							}
							else if(fillerData.nGr2Lines > 0)
							{
								dDist -= fillerData.dGr2StartDistance;
							}
						}
					}
					else
					{
						if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
						{
							dDist = dCalculatedDist / 2.0 + fillerData.dLayoutDistance - m_dSecBeamHeight / 2.0;
						}
						else if(fillerData.nFromLastBoltTop == 0)
						{
							dDist = fillerData.dLayoutDistance + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
						}
						else
						{
							double dOffset = 0;
							if(fillerData.nGr1Lines > 0)
							{
								dOffset += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;
							}
							if(fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
							{
								dOffset += fillerData.dGr2StartDistance;
							}
							if(fillerData.nGr2Lines > 0)
							{
								dOffset += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;
							}
							dDist = dOffset / 2.0 + fillerData.dLayoutDistance + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist - m_dSecBeamHeight / 2.0;
						}
					}
				}
			}
			else if(fillerData.nPlateHeightLayout == 1)
			{
				if(fillerData.nMainBoltLayout == 0)
				{
					if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
					{
						dDist = fillerData.dHeightProj1;
						if(fillerData.nGr1Lines > 0)
						{
							dDist -= fillerData.dGr1StartDistance;
						}
						else if(fillerData.nGr2Lines > 0)
						{
							dDist -= fillerData.dGr2StartDistance;
						}
					}
					else if(fillerData.nFromLastBoltTop == 0)
					{
						dDist = fillerData.dHeightProj1 + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
					}
					else
					{
						dDist = fillerData.dHeightProj1 + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
						if(fillerData.nGr1Lines > 0)
						{
							dDist -= fillerData.dGr1StartDistance;
						}
						else if(fillerData.nGr2Lines > 0)
						{
							dDist -= fillerData.dGr2StartDistance;
						}
					}
				}
				else
				{
					if(fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
					{
						dDist = (dCalculatedDist - m_dSecBeamHeight) / 2.0 + fillerData.dHeightProj1;
					}
					else if(fillerData.nFromLastBoltTop == 0)
					{
						dDist = fillerData.dHeightProj1 + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
					}
					else
					{
						double dOffset = 0;
						if(fillerData.nGr1Lines > 0)
						{
							dOffset += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;
						}
						if(fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
						{
							dOffset += fillerData.dGr2StartDistance;
						}
						if(fillerData.nGr2Lines > 0)
						{
							dOffset += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;
						}
						dDist = dOffset / 2.0 + fillerData.dHeightProj1 + fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist - m_dSecBeamHeight / 2.0;
					}
				}
			}
			else
			{
				dDist = fillerData.dHeightProj1;
			}
			if(!bTopDist)
			{
				dDist = dBoltsHeigth - m_dSecBeamHeight - dDist;
			}
			return dDist;
		}
		/// <summary>
		/// Horizontal distances from the outer bolt columns to the secondary beam edges, corrected
		/// by OffsetFromCenter. For the main member side, each is shifted by how far the main
		/// member's side extremes reach beyond the beam. Columns 50, 100, 50 on a beam width of 150
		/// give 75 - (50 + 50) = -25.
		/// </summary>
		private void getHorizontalOffset(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, bool bOnMainBeam)
		{
			dLeftOffset = 0;
			dRightOffset = 0;
			double dBoltWidth = 0;
			double dMainBeamWidth = 0;
			for(int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
			{
				dBoltWidth += BoltPattern.IntermedDistCols[i];
			}
			double dCalculatedWidth = dBoltWidth - BoltPattern.IntermedDistCols[0] - BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1];

			dLeftOffset = m_dSecBeamWidth / 2 - (BoltPattern.IntermedDistCols[0] + dCalculatedWidth / 2);
			dRightOffset = m_dSecBeamWidth / 2 - (BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1] + dCalculatedWidth / 2);

			dLeftOffset -= fillerData.dOffsetFromCenter;
			dRightOffset += fillerData.dOffsetFromCenter;

			
			if(bOnMainBeam)
			{
				IBeam mB = (IBeam)(m_joint.InputObjects[0]);
				IBeam sB = (IBeam)(m_joint.InputObjects[1]);
				
				IVector3d vPlTopDir, vPlNorm, vPlSideDir;
				getPlateDirections(mB, sB, out vPlTopDir, out vPlNorm, out vPlSideDir);

				ILine3d l1 = (ILine3d)new Line3dClass();
				IPoint3dArray pts = (IPoint3dArray)new Point3dArrayClass();

				try
				{
					IAstModeler mod = mB.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
					l1.CreateFromVectorAndPoint(mB.PhysicalCSMid.Origin, (IVector3d)vPlSideDir);
					pts = mod.intersectWithLine(l1);
				}
				catch(Exception e)
				{
					IVector3d vX = mB.PhysicalCSMid.XAxis;
					IVector3d vY = mB.PhysicalCSMid.YAxis;
					IVector3d vZ = mB.PhysicalCSMid.ZAxis;

					IPlane plTemp = (IPlane)new planeClass();
					plTemp.CreateFromPointAndNormal(mB.PhysicalCSMid.Origin, (IVector3d)vPlNorm);

					vX.Project(plTemp);
					vY.Project(plTemp);
					vZ.Project(plTemp);
					
					double p = vX.GetAngle(vPlSideDir);
					double l = vY.GetAngle(vPlSideDir);
					double j = vZ.GetAngle(vPlSideDir);
					if(Math.Abs(Math.PI - p) < 0.0001)
					{
						p -= Math.PI;
					}
					if(Math.Abs(Math.PI - l) < 0.0001)
					{
						l -= Math.PI;
					}
					if(Math.Abs(Math.PI - j) < 0.0001)
					{
						j -= Math.PI;
					}


					double minAngle = Math.Min(p, Math.Min(l, j));
					IVector3d v = (IVector3d)new Vector3dClass();
					double h = 0;
					bool bUseStartEnd = true;
					if(Math.Abs(minAngle - p) < 1e-06 && vX.Length > 1e-06)
					{
						pts.Add(mB.StartPoint);
						pts.Add(mB.EndPoint);
						bUseStartEnd = false;
					}
					else if(Math.Abs(minAngle - j) < 1e-06 && vZ.Length > 1e-06)
					{
						v = mB.PhysicalCSMid.ZAxis;
						h = m_ProfilesData[0].H;
					}
					else
					{
						v = mB.PhysicalCSMid.YAxis;
						h = m_ProfilesData[0].W;
					}
					if(bUseStartEnd)
					{
						IPoint3d temp = mB.PhysicalCSMid.Origin;
						IPoint3d temp2 = mB.PhysicalCSMid.Origin;

						v.Normalize();
						v.Multiply(h / 2);
						temp.Add(v);
						v.Normalize();
						v.Multiply(-h / 2);
						temp2.Add(v);

						pts.Add(temp);
						pts.Add(temp2);
					}
				}

				double dOffsetMain = 0;
				if(pts.Count > 0)
				{
					Utils.SortPoints<IPoint3d>(ref pts, vPlSideDir);
					IPoint3d top = pts[0];
					dMainBeamWidth = top.DistanceTo(pts[pts.Count - 1]);

					try
					{
						l1.CreateFromVectorAndPoint(sB.PhysicalCSMid.Origin, (IVector3d)vPlSideDir);
						pts = sB.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(l1);
					}
					catch(Exception e)
					{
						pts.Clear();
						IVector3d v = sB.PhysicalCSMid.YAxis;
						double h = m_ProfilesData[1].W;
						IPoint3d temp = sB.PhysicalCSMid.Origin;
						IPoint3d temp2 = sB.PhysicalCSMid.Origin;

						v.Normalize();
						v.Multiply(h / 2);
						temp.Add(v);
						v.Normalize();
						v.Multiply(-h / 2);
						temp2.Add(v);

						pts.Add(temp);
						pts.Add(temp2);
					}
					if(pts.Count > 0)
					{
						Utils.SortPoints<IPoint3d>(ref pts, vPlSideDir);
						IPoint3d bottom = pts[0];

						IPlane plTemp = (IPlane)new planeClass();
						plTemp.CreateFromPointAndNormal(top, (IVector3d)vPlNorm);
						bottom.Project(plTemp, sB.PhysicalCSMid.XAxis);
						plTemp.CreateFromPointAndNormal(top, (IVector3d)vPlTopDir);
						bottom.Project(plTemp, (IVector3d)vPlTopDir);
						// Signed side offset between the main member's first extreme and the
						// secondary beam edge, made negative when the beam edge is the higher
						// point along the side direction.
						dOffsetMain = top.DistanceTo(bottom);

						IPoint3d h;
						Utils.getHighestPt(top, bottom, vPlSideDir, out h);

						if(Utils.Equals(h.x, bottom.x) && Utils.Equals(h.y, bottom.y) && Utils.Equals(h.z, bottom.z))
						{
							dOffsetMain *= -1;
						}

					}
				}
				dLeftOffset = dLeftOffset + dOffsetMain;
				// The opposite side gets the rest of the width. Main width 300, beam width 150 and
				// offset 75 add 75 on the right.
				double dOffsetOpposite = dMainBeamWidth - m_dSecBeamWidth - dOffsetMain;

				dRightOffset = dRightOffset + dOffsetOpposite;
			}
		}
		/// <summary>
		/// Weld lengths between plate and secondary beam. For I, U, T, C and W shapes, the flange
		/// welds exist only where the plate covers that flange, and the web weld is limited by the
		/// plate height and the clear web. Any other shape puts the whole outline perimeter at the
		/// plate back face into the web length.
		/// </summary>
		private void getWeldLengths(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dWeldLengthOnWeb, out double dWeldLengthOnFlangeTop, out double dWeldLengthOnFlangeBottom)
		{
			IBeam mB = (IBeam)(m_joint.InputObjects[0]);
			IBeam sB = (IBeam)(m_joint.InputObjects[1]);

			double dCalculatedDist = 0;
			for(int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
				dCalculatedDist += BoltPattern.IntermedDistRows[i];
			}

			dWeldLengthOnWeb = 0;
			dWeldLengthOnFlangeTop = 0;
			dWeldLengthOnFlangeBottom = 0;

			string sSection = m_ProfilesData[1].SectionShape;
			if(sSection == "I" || sSection == "U" || sSection == "T" || sSection == "C" || sSection == "W")
			{
				double tw = m_ProfilesData[1].tw;
				double tf = m_ProfilesData[1].tf;
				double h = m_ProfilesData[1].H;
				double b = m_ProfilesData[1].W;
				double r = m_ProfilesData[1].R;
				// Flange thickness is scaled by the measured-to-profile height ratio, so an
				// inclined cut thickens it. tf 10 with heights 346.4 and 300 gives 11.55.
				tf = tf * m_dSecBeamHeight / h;
				h = m_dSecBeamHeight;

				IVector3d vPlTopDir, vPlNorm, vPlSideDir;
				getPlateDirections(mB, sB, out vPlTopDir, out vPlNorm, out vPlSideDir);

				ICS3d cs = null;
				eBeamEnd beamEnd = default;
				sB.getCutOuterCS(false, mB, -1, ref cs, ref beamEnd, true);
				IPlane plTemp = (IPlane)new planeClass();
				plTemp.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);
				IVector3d vZ = sB.PhysicalCSMid.ZAxis;
				vZ.Project(plTemp);

				// Compares the plate top direction with the beam's Z axis projected into the cut
				// plane, within 0.01, to find which side of a T or W shape carries the flange.
				bool bAligned = vPlTopDir.IsCodirectionalWithTol(vZ, 0.01);

				// A top flange weld exists when the plate reaches above the beam top, or when its
				// edge lies inside the flange thickness.
				if(m_dTopSecOff > 0 || Math.Abs(m_dTopSecOff) < tf)
				{
					if((sSection == "T" || sSection == "W") && !bAligned)
					{
						dWeldLengthOnFlangeTop = 0;
					}
					else
					{
						if(fillerData.nAllAround4EndPlate == 1)
						{
							double HTo = BoltPattern.ehL + BoltPattern.HorizLength / 2 - m_dSecBeamWidth / 2;
							double HBo = BoltPattern.ehR + BoltPattern.HorizLength / 2 - m_dSecBeamWidth / 2;
							HTo -= fillerData.dOffsetFromCenter;
							HBo += fillerData.dOffsetFromCenter;
							dWeldLengthOnFlangeTop = EC3Utils.getFEWL(m_dTopSecOff, HTo, HBo, m_ProfilesData[1]);
							dWeldLengthOnFlangeTop -= 2 * fillerData.dWeldThicknessOnWeb;
						}
						else
						{
							// Without an all-around weld, the flange weld runs both faces of the
							// flange minus root radii and web. b 150, r 15 and tw 7 give 300 - 30
							// - 7 = 263.
							dWeldLengthOnFlangeTop = 2 * b - 2 * r - tw;
						}
					}
				}

				if(dWeldLengthOnFlangeTop > 0)
				{
					double dLefWeb = 0;
					if(m_dTopSecOff > 0)
					{
						dLefWeb = dCalculatedDist - m_dTopSecOff - tf;
					}
					else
					{
						dLefWeb = dCalculatedDist - (tf - Math.Abs(m_dTopSecOff));
					}
					// A web run longer than h - tf is capped at the clear web: h - tf - r for T
					// and W, h - 2tf - 2r otherwise.
					if(dLefWeb > h - tf)
					{
						if(sSection == "T" || sSection == "W")
						{
							dWeldLengthOnWeb = h - tf - r;
						}
						else
						{
							dWeldLengthOnWeb = h - 2 * tf - 2 * r;
						}
					}
					else
					{
						dWeldLengthOnWeb = dLefWeb;
					}
				}
				else
				{
					// With no top flange weld, the web weld is the smaller of the plate height and
					// the beam depth remaining below the plate top.
					double dRightWeb = 0;
					dRightWeb = h - Math.Abs(m_dTopSecOff) - tf;
					if(dRightWeb > dCalculatedDist || Math.Abs(dRightWeb - dCalculatedDist) < 1e-06)
					{
						dWeldLengthOnWeb = dCalculatedDist;
					}
					else
					{
						dWeldLengthOnWeb = dRightWeb;
					}
				}
				if((sSection == "T" || sSection == "W") && bAligned)
				{
					dWeldLengthOnFlangeBottom = 0;
				}
				else
				{
					// Hret is positive when the plate reaches below the beam bottom; within tf of
					// it, the bottom flange weld is counted as well.
					double Hret = dCalculatedDist - m_dTopSecOff - h;
					if(Hret > 0 || Math.Abs(Hret) < tf)
					{
						if((sSection == "T" || sSection == "W") && bAligned)
						{
							dWeldLengthOnFlangeBottom = 0;
						}
						else
						{
							if(fillerData.nAllAround4EndPlate == 1)
							{
								double HTo = BoltPattern.ehL + BoltPattern.HorizLength / 2 - m_dSecBeamWidth / 2;
								double HBo = BoltPattern.ehR + BoltPattern.HorizLength / 2 - m_dSecBeamWidth / 2;
								HTo -= fillerData.dOffsetFromCenter;
								HBo += fillerData.dOffsetFromCenter;
								dWeldLengthOnFlangeBottom = EC3Utils.getFEWL(m_dBottomSecOff, HTo, HBo, m_ProfilesData[1]);
								dWeldLengthOnFlangeBottom -= 2 * fillerData.dWeldThicknessOnWeb;
							}
							else
							{
								dWeldLengthOnFlangeBottom = 2 * b - 2 * r - tw;
							}
						}
					}
				}
			}
			else
			{
				ICS3d cs = null;
				eBeamEnd beamEnd = default;
				sB.getCutOuterCS(false, mB, -1, ref cs, ref beamEnd, true);
				ILine3d l = (ILine3d)new Line3dClass();
				l.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
				IPoint3dArray pts = mB.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(l);
				Utils.SortPoints(ref pts, cs.ZAxis);

				IPoint3d a = (IPoint3d)new Point3dClass();
				a.setFrom(cs.Origin);
				if(pts.Count != 0)
				{
					a.setFrom(pts[pts.Count - 1]);
				}
				IPlane plTemp = (IPlane)new planeClass();
				plTemp.CreateFromPointAndNormal(a, cs.ZAxis);
				plTemp.Translate(-fillerData.dPlateThickness);
				IAugPolygonsArray pPoly = sB.getOuterAugPolygonsAtPlane(eBodyContext.kModelerRib, plTemp, plTemp.PointOnPlane, 1e-06);
				IAugPolygon3d aug = (IAugPolygon3d)new AugPolygon3dClass();
				if(pPoly.Count != 0)
				{
					aug.setFrom(pPoly[0]);
				}
				aug.Project(plTemp, sB.PhysicalCSMid.XAxis);

				dWeldLengthOnWeb = aug.Perimeter;
			}
		}

		#region "Setting Values"
		/// <summary>
		/// Reads the module settings and load-case efforts, projects N and V per case, builds both
		/// profiles, and measures the secondary beam at the plate back face. When checking, it also
		/// takes the materials of the created plates. It sets bShowLoadCaseName false for a single
		/// case whose name starts with SimpleMax.
		/// </summary>
		private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			bShowLoadCaseName = true;

			// Design System
			m_DesignSystem = DesignSystem.DesignSystem_SI;
			Utils.getDesignSystem(m_joint, ref m_DesignSystem);

			//Bolt setting
			m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);

			// Report settings
			m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
			m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
			m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

			// Replaces the effort arrays and case names. The projected arrays are then reallocated
			// to the new case count, so all of them stay parallel.
			Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
			m_dfN_proj = new double[m_sCaseName.Length];
			m_dfV_proj = new double[m_sCaseName.Length];

			if(m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
			{
				bShowLoadCaseName = false;
			}
			for(int i = 0; i < m_sCaseName.Length; i++)
			{
				double dAlpha, dBeta, dLambda;
				double dLambdaBeta;
				// Projects each case's N and V onto the main member; the other outputs are not
				// kept.
				Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfN[i], m_dfV[i], 0.0, 0.0, out m_dfN_proj[i], out m_dfV_proj[i], out dAlpha, out dLambdaBeta, out dBeta, out dLambda);
			}

			IPoint3d allJointPoint;
			Utils.getIntersectionPoint(m_joint.InputObjects, out allJointPoint, null);

			m_ProfilesData = new ProfileData[2];
			for(int i = 0; i < 2; i++)
			{
				if(i == 0)
				{
					m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], allJointPoint);
				}
				else
				{
					ICS3d cs = null;
					eBeamEnd beamEnd = default;
					((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, ref cs, ref beamEnd, true);
					ILine3d l = (ILine3d)new Line3dClass();
					l.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
					IPoint3dArray pts = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.kBCtxtPhysicalDetailed).intersectWithLine(l);
					Utils.SortPoints(ref pts, cs.ZAxis);

					IPoint3d a = (IPoint3d)new Point3dClass();
					a.setFrom(cs.Origin);
					if(pts.Count != 0)
					{
						a.setFrom(pts[pts.Count - 1]);
					}

					double dPlTemp_THICK = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")); 
					Utils.movePoint(a, cs.ZAxis, -dPlTemp_THICK, out a);
					m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], a);
					IPlane plTemp = (IPlane)new planeClass();
					plTemp.CreateFromPointAndNormal(a, cs.ZAxis);
					// Height and flange thickness are measured first, then width and web
					// thickness, on the plane through that point.
					getSecBeamHeightAtShortening(plTemp);
					getSecBeamWidthAtShortening(plTemp);
				}
			}


			string sMatterialName = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
			m_PlateMaterial = new Material(sMatterialName);
			m_StiffenerMaterial = new Material(sMatterialName);

			if(bUsedForChecking)
			{
				string sColMaterial = sMatterialName;
				string sStiffenerMaterial = sMatterialName;

				// Each created object whose role starts with Endplate sets the plate material, and
				// each stiffener or web doubler role sets the stiffener material; when several
				// match, the last one read wins.
				for(int nIndex = 0; nIndex < (int)(m_joint.CreatedObjects).Count; nIndex++)
				{
					string role = (m_joint.CreatedObjects[nIndex].RoleObject).Name.ToString();
					if(role.StartsWith("Endplate"))
					{
						sColMaterial = (m_joint.CreatedObjects[nIndex] as IEqualPartObject).Material.ToString();
					}
					if(role.StartsWith("Stiffener") || role == "WebDoubler#1" || role == "WebDoubler#2")
					{
						sStiffenerMaterial = (m_joint.CreatedObjects[nIndex] as IEqualPartObject).Material.ToString();
					}
				}

				m_PlateMaterial = new Material(sColMaterial);
				m_StiffenerMaterial = new Material(sStiffenerMaterial);
			}
		}
		/// <summary>
		/// Copies joint parameters into the struct, with per-parameter defaults. It must run after
		/// setDefaultValues, because it reads m_ProfilesData[1].tf and, for plate height layouts
		/// other than 0 and 1, m_dSecBeamHeight.
		/// </summary>
		private void readFillerData(ref JointFillerData fillerData)
		{
			fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0); 
			fillerData.dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance"); fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
			fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
			fillerData.sBoltsAssembly = (string)Utils.getJointParameter(m_joint, "BoltAssembly", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
			fillerData.nPlateHeightLayout = (int)Utils.getJointParameter(m_joint, "PlateHeightLayout", 1);
			fillerData.nTotalStartDistance = (int)Utils.getJointParameter(m_joint, "TotalStartDistance", 1);
			fillerData.dLayoutDistance = (double)Utils.getJointParameter(m_joint, "LayoutDistance", 75.0); 
			fillerData.dHeightProj1 = (double)Utils.getJointParameter(m_joint, "HeightProj1", 50.0);
			fillerData.dHeightProj2 = (double)Utils.getJointParameter(m_joint, "HeightProj2", 50.0); 
			fillerData.dPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 10.0); 
			// For derived layouts the plate height is recomputed from the measured beam height
			// plus both projections. Beam height 300 with projections 50 and 50 gives 400.
			if(fillerData.nPlateHeightLayout != 0 && fillerData.nPlateHeightLayout != 1)
			{
				fillerData.dPlateHeight = m_dSecBeamHeight + fillerData.dHeightProj1 + fillerData.dHeightProj2;
			}
			fillerData.nPlateWidthLayout = (int)Utils.getJointParameter(m_joint, "PlateWidthLayout", 2); 
			fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1); 
			fillerData.nBoltsDefinedByMainBeam = (int)Utils.getJointParameter(m_joint, "BoltsDefinedByMainBeam", 0);
			fillerData.nNumberOfBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsPerSide", 1); 
			fillerData.dCenterDistance = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0); 
			fillerData.dPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 10.0); 
			fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", 75.0); 
			fillerData.dWidthProj1 = (double)Utils.getJointParameter(m_joint, "WidthProj1", 50.0); 
			fillerData.dWidthProj2 = (double)Utils.getJointParameter(m_joint, "WidthProj2", 50.0); 
			fillerData.dOffsetFromCenter = (double)Utils.getJointParameter(m_joint, "OffsetFromCenter", 0.0);
			fillerData.nMainBoltLayout = (int)Utils.getJointParameter(m_joint, "MainBoltLayout", 0); 
			fillerData.nGr1Lines = (int)Utils.getJointParameter(m_joint, "Gr1Lines", 1); 
			fillerData.nGr2Lines = (int)Utils.getJointParameter(m_joint, "Gr2Lines", 1);
			fillerData.nOutsideBolts = (int)Utils.getJointParameter(m_joint, "OutsideBolts", 0);
			fillerData.nFromLastBoltTop = (int)Utils.getJointParameter(m_joint, "FromLastBoltTop", 0);
			fillerData.nFromLastBoltBottom = (int)Utils.getJointParameter(m_joint, "FromLastBoltBottom", 0);
			fillerData.nTopLines = (int)Utils.getJointParameter(m_joint, "TopLines", 1);
			fillerData.nBottomLines = (int)Utils.getJointParameter(m_joint, "BottomLines", 1); 
			fillerData.dGr1StartDistance = (double)Utils.getJointParameter(m_joint, "Gr1StartDistance", 75.0); 
			fillerData.dGr2StartDistance = (double)Utils.getJointParameter(m_joint, "Gr2StartDistance", 75.0); 
			fillerData.dGr1IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr1IntermedDist", 75.0); 
			fillerData.dGr2IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr2IntermedDist", 75.0); 
			fillerData.dTopStartDistance = (double)Utils.getJointParameter(m_joint, "TopStartDistance", 75.0); 
			fillerData.dBottomStartDistance = (double)Utils.getJointParameter(m_joint, "BottomStartDistance", 75.0); 
			fillerData.dTopIntermedDist = (double)Utils.getJointParameter(m_joint, "TopIntermedDist", 75.0); 
			fillerData.dBottomIntermedDist = (double)Utils.getJointParameter(m_joint, "BottomIntermedDist", 75.0); 
			fillerData.nSlottedPart = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0); 
			fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0); 
			fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0); 
			fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2.0 * (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0)); 
			fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")); 
			fillerData.dPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0); 
			// Reinforcement plates count as present if any of the four flags is non-zero.
			if((int)Utils.getJointParameter(m_joint, "ReinforcingPlates1", 0) + (int)Utils.getJointParameter(m_joint, "ReinforcingPlates2", 0) + (int)Utils.getJointParameter(m_joint, "ReinforcingPlates3", 0) + (int)Utils.getJointParameter(m_joint, "ReinforcingPlates4", 0) != 0)
			{
				fillerData.bReinfPlates = true;
			}
			else
			{
				fillerData.bReinfPlates = false;
			}

			fillerData.dReinfThickness = (double)Utils.getJointParameter(m_joint, "RPlateThickness", 10.0); 
			// The default read into dSlotLength is the fallback thickness for every weld parameter
			// below.
			double dSlotLength = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
			fillerData.dWeldThicknessOnWeb = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", dSlotLength); 
			fillerData.dWeldThicknessOnFlangeTop = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", dSlotLength); 
			fillerData.dWeldThicknessOnFlangeBottom = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeBottom", dSlotLength); 
			fillerData.nAllAround4EndPlate = (int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0); 
			fillerData.dWeldThickStiffFlange = (double)Utils.getJointParameter(m_joint, "StiffenerAtFlange", dSlotLength); 
			fillerData.nWeldTypeStiffFlange = (int)Utils.getJointParameter(m_joint, "StiffenerAtFlangeType", 1011); 
			fillerData.dWeldThickStiffWeb = (double)Utils.getJointParameter(m_joint, "StiffenerAtWeb", dSlotLength); 
			fillerData.nWeldTypeStiffWeb = (int)Utils.getJointParameter(m_joint, "StiffenerAtWebType", 1011);
			fillerData.dSlopedStiffenerWeld = (double)Utils.getJointParameter(m_joint, "SlopedStiffenerWeld", dSlotLength);
			fillerData.nStiffenerTop = (int)Utils.getJointParameter(m_joint, "StiffenerTop", 0);
			fillerData.nStiffenerBottom = (int)Utils.getJointParameter(m_joint, "StiffenerBottom", 0);
			fillerData.nStiffenerTop_Outer = (int)Utils.getJointParameter(m_joint, "CreateTopStiffener", 0);
			fillerData.nStiffenerBottom_Outer = (int)Utils.getJointParameter(m_joint, "CreateBottomStiffener", 0);
			fillerData.dStiffenerTopThickness = (double)Utils.getJointParameter(m_joint, "ThicknessTop", 8.0); 
			fillerData.dStiffenerBottomThickness = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", 8.0);
			// The secondary flange thickness is the fallback for ThicknessTop, ThicknessBottom and
			// ThicknessSloped. The two preceding lines read the same top and bottom names with a
			// fallback of 8.
			double dFlangeThickness = m_ProfilesData[1].tf;
			fillerData.dThicknessTop = (double)Utils.getJointParameter(m_joint, "ThicknessTop", dFlangeThickness);
			fillerData.dThicknessBottom = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", dFlangeThickness);
			fillerData.dValueTop = (double)Utils.getJointParameter(m_joint, "ValueTop", 0.0); 
			fillerData.dValueBottom = (double)Utils.getJointParameter(m_joint, "ValueBottom", 0.0);
			fillerData.nHorizontalTop = (int)Utils.getJointParameter(m_joint, "HorizontalTop", 0); 
			fillerData.nHorizontalBottom = (int)Utils.getJointParameter(m_joint, "HorizontalBottom", 0);
			fillerData.nCornerFinish = (int)Utils.getJointParameter(m_joint, "CornerFinish", 0);
			fillerData.dCornerFinishSize = (double)Utils.getJointParameter(m_joint, "CornerFinishSize", 20.0);
			fillerData.dThicknessSloped = (double)Utils.getJointParameter(m_joint, "ThicknessSloped", dFlangeThickness);
			fillerData.dValueSloped = (double)Utils.getJointParameter(m_joint, "ValueSloped", 0.0);
			fillerData.nStiffenerSloped = (int)Utils.getJointParameter(m_joint, "StiffenerSloped", 0);
			fillerData.nLengthSloped = (int)Utils.getJointParameter(m_joint, "LengthSloped", 0);
			fillerData.nWebDoubler = (int)Utils.getJointParameter(m_joint, "WebDoubler", 0); 
			fillerData.nWDLength = (int)Utils.getJointParameter(m_joint, "WDLength", 0);
			fillerData.dfWDLengthOffset1 = (double)Utils.getJointParameter(m_joint, "WDLengthOffset1", 0.0);
			fillerData.dfWDLengthOffset2 = (double)Utils.getJointParameter(m_joint, "WDLengthOffset2", 0.0);
			fillerData.dfWDLengthValue = (double)Utils.getJointParameter(m_joint, "WDLengthValue", 10.0);
			fillerData.nWDHeight = (int)Utils.getJointParameter(m_joint, "WDHeight", 0);
			fillerData.dfWDHeightOffset1 = (double)Utils.getJointParameter(m_joint, "WDHeightOffset1", 0.0);
			fillerData.dfWDHeightOffset2 = (double)Utils.getJointParameter(m_joint, "WDHeightOffset2", 0.0);
			fillerData.dfWDHeightValue = (double)Utils.getJointParameter(m_joint, "WDHeightValue", 10.0);
			fillerData.dfWDThickness1 = (double)Utils.getJointParameter(m_joint, "WDThickness1", 8.0); 
			fillerData.dfWDThickness2 = (double)Utils.getJointParameter(m_joint, "WDThickness2", 8.0);
            fillerData.nStiffenerSide = (int)Utils.getJointParameter(m_joint, "StiffenerSide", 0);
            fillerData.nStiffenerMember = (int)Utils.getJointParameter(m_joint, "StiffenerMember", 0);

            fillerData.dBeamStiffenerThickness = (double)Utils.getJointParameter(m_joint, "BeamStiffenerThickness", 0.0);
            fillerData.dBeamStiffenerWidth = (double)Utils.getJointParameter(m_joint, "BeamStiffenerWidth", 0.0);
            fillerData.dBeamStiffenerHeight = (double)Utils.getJointParameter(m_joint, "BeamStiffenerHeight", 0.0);
            fillerData.nStiffenerPerpendicular = (int)Utils.getJointParameter(m_joint, "StiffenerPerpendicular", 0);
            fillerData.nStiffenerCornerFinish = (int)Utils.getJointParameter(m_joint, "StiffenerCornerFinish", 0);
            fillerData.dSizeOfCornerFinish = (double)Utils.getJointParameter(m_joint, "SizeOfCornerFinish", 0.0);
            fillerData.dBeamStiffenerChamferHeight = (double)Utils.getJointParameter(m_joint, "BeamStiffenerChamferHeight", 0.0);
            fillerData.dBeamStiffenerChamferWidth = (double)Utils.getJointParameter(m_joint, "BeamStiffenerChamferWidth", 0.0);
            fillerData.dBeamStiffenerOffset = (double)Utils.getJointParameter(m_joint, "BeamStiffenerOffset", 0.0);
		}

		/// <summary>
		/// Measures the secondary beam height and flange thickness from its outline on plShort. The
		/// vertices are projected onto a plane through the beam's mid origin, deduplicated, and
		/// sorted along the main member axis. The first-to-last distance is the height and the
		/// first-to-second the flange thickness.
		/// </summary>
		private void getSecBeamHeightAtShortening(IPlane plShort)
		{
			IBeam mainBeam = (IBeam)(m_joint.InputObjects[0]);
			IBeam secBeam = (IBeam)(m_joint.InputObjects[1]);

			IAugPolygonsArray shortItsct = secBeam.getOuterAugPolygonsAtPlane(eBodyContext.kBCtxtPhysicalDetailed, plShort, plShort.PointOnPlane, 1e-06);
			bool bRotated;
			Utils.isMainBeamRotated(secBeam, mainBeam, out bRotated);
			if(bRotated)
			{
				// plShort itself is redefined here, with the Z axis as normal for a rotated beam
				// and the Y axis otherwise, before the vertices are projected onto it.
				plShort.CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis);
			}
			else
			{
				plShort.CreateFromPointAndNormal(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.YAxis);
			}

			IPoint3dArray pts = (IPoint3dArray)new Point3dArrayClass();
			foreach(IAugPolygon3d pol in shortItsct)
			{
				foreach(IPoint3d pt in pol.Vertices)
				{
					pt.orthoProject(plShort);
					if(!Utils.Contains(pts, pt))
					{
						pts.Add(pt);
					}
				}
			}
			Utils.SortPoints(ref pts, mainBeam.PhysicalCSMid.XAxis);

			var checker = new IPoint3dComparer();
			List<IPoint3d> nonRepPts = pts.OfType<IPoint3d>().Distinct(checker).ToList();

			// Three or more distinct points are needed to read both a height and a flange
			// thickness.
			if(nonRepPts.Count > 2)
			{
				m_dSecBeamHeight = nonRepPts[0].DistanceTo(nonRepPts[nonRepPts.Count - 1]);
				m_dSecBeamFlangeThick = nonRepPts[0].DistanceTo(nonRepPts[1]);
			}
			else
			{
				m_dSecBeamHeight = m_ProfilesData[1].H;
				m_dSecBeamFlangeThick = m_ProfilesData[1].tf;
				double sin = Math.Sin(mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis));
				if(sin > 1.0e-6)
				{
					m_dSecBeamFlangeThick /= sin;
					m_dSecBeamHeight /= sin;
				}
			}
		}
		/// <summary>
		/// Measures the secondary beam width and web thickness along its Y axis, projected onto
		/// plShort, starting from the profile values. The web thickness is the smaller of the first
		/// and last gaps when more than two points are found. If the body intersection throws, the
		/// profile values are divided by the sine of the angle between Y and X.
		/// </summary>
		private void getSecBeamWidthAtShortening(IPlane plShort)
		{
			IBeam mainBeam = (IBeam)(m_joint.InputObjects[0]);
			IBeam secBeam = (IBeam)(m_joint.InputObjects[1]);

			m_dSecBeamWidth = m_ProfilesData[1].W;
			m_dSecBeamWebThick = m_ProfilesData[1].tw;

			ICS3d cs = null;
			eBeamEnd beamEnd = default;
			secBeam.getCutOuterCS(false, mainBeam, -1, ref cs, ref beamEnd, true);

			try
			{
				IAstModeler mod = secBeam.getAstModeler(eBodyContext.kBCtxtPhysicalDetailed);
				ILine3d l = (ILine3d)new Line3dClass();
				l.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.YAxis);
				IPoint3dArray pts = mod.intersectWithLine(l);

				if(pts.Count > 1)
				{
					Utils.SortPoints(ref pts, secBeam.PhysicalCSMid.YAxis);
					IPoint3d top = (IPoint3d)new Point3dClass();
					IPoint3d bottom = (IPoint3d)new Point3dClass();
					top.setFrom(pts[0]);
					bottom.setFrom(pts[pts.Count - 1]);
					top.Project(plShort, secBeam.PhysicalCSMid.XAxis);
					bottom.Project(plShort, secBeam.PhysicalCSMid.XAxis);
					m_dSecBeamWidth = top.DistanceTo(bottom);

					if(pts.Count > 2)
					{
						IPoint3d temp = (IPoint3d)new Point3dClass();
						IPoint3d temp2 = (IPoint3d)new Point3dClass();
						double dDist = double.MaxValue;
						double dDist2 = double.MaxValue;
						temp.setFrom(pts[1]);
						temp.Project(plShort, secBeam.PhysicalCSMid.XAxis);
						dDist = top.DistanceTo(temp);
						if(pts.Count > 3)
						{
							temp2.setFrom(pts[2]);
							temp2.Project(plShort, secBeam.PhysicalCSMid.XAxis);
							dDist2 = temp2.DistanceTo(bottom);
						}
						m_dSecBeamWebThick = Math.Min(dDist, dDist2);
					}
				}

			}
			catch(Exception e)
			{
				IVector3d vTemp = secBeam.PhysicalCSMid.YAxis;
				vTemp.Project(plShort);
				double dSin = Math.Sin(vTemp.GetAngle(secBeam.PhysicalCSMid.XAxis));
				if(dSin > 1.0e-6)
				{
					m_dSecBeamWidth /= dSin;
					m_dSecBeamWebThick /= dSin;
				}
			}
		}

		private UnitFormattableString GenericString
		{
			get
			{
				return m_UnitFormattableString;
			}
		}

		/// <summary>
		/// Solves for the diagonal stiffener angle from the outline lengths t1, t2 and t0, the two
		/// edge angles and the stiffener thickness. Each end gives a quartic, or in the other
		/// branch a quadratic, in a root r.
		/// </summary>
		private void getStiffenerAngle(List<IPoint3d> spPoints, double dfGamma1, double dfGamma2, bool sloped1, bool sloped2, double dfStiffenerThick, int nStiffenerSlope, out double dfDelta)
		{
			double t1 = 0;
			double t2 = 0;
			double t0 = 0;

			t1 = spPoints[0].DistanceTo(spPoints[1]);
			t2 = spPoints[2].DistanceTo(spPoints[3]);
			t0 = spPoints[1].DistanceTo(spPoints[2]);

			double dS1S1 = 1, dS1C1 = 1, dS2S1 = 1, dS2C1 = 1, dSC1S1 = 1, dSC2S1 = 1, dSS1C1 = 1, dSCa1 = 1, dSCa2 = 1, dA1 = 1, dB1 = 1, dC1 = 1, dX1 = 1, dRoot = 1;
			double dAngleT = 1, dAngleB = 1;
			if(sloped1)
			{
				dS1S1 = Math.Sin(dfGamma1); // sin(gamma1)
				dS1C1 = Math.Cos(Math.PI - dfGamma1); // cos(PI-gamma1)
				dS2S1 = Math.Sin(dfGamma2); //sin(gamma2)
				dS2C1 = Math.Cos(Math.PI - dfGamma2); //cos(PI-gamma2)
				dSC1S1 = dfStiffenerThick * dS1S1 * (dS1C1 * (dS1C1 * dS2S1 - dS1S1 * dS2C1) - dS2S1);
				dSC2S1 = dfStiffenerThick * dS1S1 * dS1S1 * (dS1C1 * dS2C1 + dS1S1 * dS2S1);
				dSS1C1 = -dfStiffenerThick * (dS1S1 * (2 * dS1S1 * dS1C1 * dS2S1 + dS2C1 * (dS1C1 * dS1C1 - dS1S1 * dS1S1)) + dS1C1 * dS2S1);
				dSCa1 = dS2S1 * (t1 * dS1S1 * dS1C1 + t0 * dS2S1);
				dSCa2 = -t1 * dS1S1 * dS1S1 * dS2S1;
				dA1 = 2 * (dSCa1 - dSS1C1) / (dSC2S1 - dSCa2);
				dB1 = 2 * (2 * dSC1S1 - dSC2S1) / (dSC2S1 - dSCa2);
				dC1 = 2 * (dSCa1 + dSS1C1) / (dSC2S1 - dSCa2);
				dX1 = (dSC2S1 + dSCa2) / (dSC2S1 - dSCa2);
				Utils.solve4thDegrePolinom(dA1, dB1, dC1, dX1, out dRoot);
				// The angle comes from the half-angle substitution sin θ = 2r / (1 + r²), where r
				// = tan(θ/2).
				dAngleT = Math.Asin(2 * dRoot / (1 + dRoot * dRoot));
			}
			else
			{
				dS1S1 = t1 * Math.Sin(dfGamma1);
				dS1C1 = -2 * (t1 * Math.Cos(Math.PI - dfGamma1) + t0);
				dS2S1 = -dfStiffenerThick;
				dC1 = dS1C1 / (dS2S1 - dS1S1);
				dX1 = (dS2S1 + dS1S1) / (dS2S1 - dS1S1);
				// Takes the quadratic root with the plus sign in the formula.
				dRoot = 0.5 * (-dC1 + Math.Sqrt(dC1 * dC1 - 4 * dX1));
				dAngleT = Math.Asin(2 * dRoot / (1 + dRoot * dRoot));
			}
			if(sloped2)
			{
				dS1S1 = Math.Sin(dfGamma1); // sin(gamma1)
				dS1C1 = Math.Cos(dfGamma1); // cos(gamma1)
				dS2S1 = Math.Sin(dfGamma2); //sin(gamma2)
				dS2C1 = Math.Cos(dfGamma2); //cos(gamma2)
				dSC1S1 = dfStiffenerThick * dS1S1 * (dS1C1 * (dS1C1 * dS2S1 - dS1S1 * dS2C1) - dS2S1);
				dSC2S1 = dfStiffenerThick * dS1S1 * dS1S1 * (dS1C1 * dS2C1 + dS1S1 * dS2S1);
				dSS1C1 = -dfStiffenerThick * (dS1S1 * (2 * dS1S1 * dS1C1 * dS2S1 + dS2C1 * (dS1C1 * dS1C1 - dS1S1 * dS1S1)) + dS1C1 * dS2S1);
				dSCa1 = dS2S1 * (t2 * dS1S1 * dS1C1 + t0 * dS2S1);
				dSCa2 = -t2 * dS1S1 * dS1S1 * dS2S1;
				dA1 = 2 * (dSCa1 - dSS1C1) / (dSC2S1 - dSCa2);
				dB1 = 2 * (2 * dSC1S1 - dSC2S1) / (dSC2S1 - dSCa2);
				dC1 = 2 * (dSCa1 + dSS1C1) / (dSC2S1 - dSCa2);
				dX1 = (dSC2S1 + dSCa2) / (dSC2S1 - dSCa2);
				Utils.solve4thDegrePolinom(dA1, dB1, dC1, dX1, out dRoot);
				dAngleB = Math.Asin(2 * dRoot / (1 + dRoot * dRoot));
			}
			else
			{
				dS1S1 = t2 * Math.Sin(dfGamma2);
				dS1C1 = -2 * (t2 * Math.Cos(dfGamma2) + t0);
				dS2S1 = -dfStiffenerThick;
				dC1 = dS1C1 / (dS2S1 - dS1S1);
				dX1 = (dS2S1 + dS1S1) / (dS2S1 - dS1S1);
				dRoot = 0.5 * (-dC1 + Math.Sqrt(dC1 * dC1 - 4 * dX1));
				dAngleB = Math.Asin(2 * dRoot / (1 + dRoot * dRoot));
			}

			// Slope 1 returns the angle from the t2 end and any other value the angle from the t1
			// end.
			if(nStiffenerSlope == 1)
			{
				dfDelta = dAngleB;
			}
			else
			{
				dfDelta = dAngleT;
			}
		}

		/// <summary>
		/// Sets the edge-to-beam offsets for this case. If more than one row lies beyond the beam
		/// on a side, all but the innermost are removed and their spacing is subtracted from the
		/// offset. With two top outer rows and leading entries 30 and 60, the 30 is dropped, 60
		/// becomes the new edge entry, and m_dCalculatedDistTop = 30.
		/// </summary>
		private void RecomputeBoltPattern(JointFillerData fillerData, ref RectangularBoltPattern BoltPattern, int index)
		{
			int[] calculatedBolts = new int[2];
			m_dCalculatedDistTop = m_dCalculatedDistBottom = 0d;
			m_dTopSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, BoltPattern, true);
			m_dBottomSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, BoltPattern, false);
			getNumberOfOuterBolts(BoltPattern, m_dTopSecOff, m_dBottomSecOff, out calculatedBolts[0], out calculatedBolts[1]);
			if(calculatedBolts[0] > 1 || calculatedBolts[1] > 1)
			{
				int TopSkip = 0;
				int BottomSkip = 0;
				if(calculatedBolts[0] > 1)
				{
					TopSkip = calculatedBolts[0] - 1;
				}
				if(calculatedBolts[1] > 1)
				{
					BottomSkip = calculatedBolts[1] - 1;
				}

				double[] temp = new double[BoltPattern.IntermedDistRows.Length];
				BoltPattern.IntermedDistRows.CopyTo(temp, 0);
				int j = 0;
				// The trimmed array replaces the pattern's rows. nv is set to one less than the
				// new length, keeping the pattern's row count consistent with its entries.
				BoltPattern.IntermedDistRows = new double[temp.Length - TopSkip - BottomSkip];
				BoltPattern.nv = temp.Length - TopSkip - BottomSkip - 1;
				for(int i = TopSkip; i < temp.Length - BottomSkip; i++)
				{
					BoltPattern.IntermedDistRows[j] = temp[i];
					j++;
				}
				for(int i = 0; i < TopSkip; i++)
				{
					m_dCalculatedDistTop += temp[i];
				}

				// Reversing the local copy lets the same forward loop sum the trailing entries for
				// the bottom side.
				Array.Reverse(temp);

				for(int i = 0; i < BottomSkip; i++)
				{
					m_dCalculatedDistBottom += temp[i];
				}
				m_dTopSecOff -= m_dCalculatedDistTop;
				m_dBottomSecOff -= m_dCalculatedDistBottom;
			}	
		}
		#endregion

		/// <summary>
		/// One bolt summary entry: rows × 2 × bolts per side. Four rows with two per side give 16.
		/// Nothing is returned when the count is 0.
		/// </summary>
		private List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
		{
			int nNoOfElements = fillerData.nGr1Lines + fillerData.nGr2Lines;
			if(fillerData.nOutsideBolts == 1 || fillerData.nOutsideBolts == 3)
			{
				nNoOfElements += fillerData.nTopLines;
			}
			if(fillerData.nOutsideBolts == 2 || fillerData.nOutsideBolts == 3)
			{
				nNoOfElements += fillerData.nBottomLines;
			}

			List<BoltInfo> vBoltsData = new List<BoltInfo>();
			BoltInfo boltsData = new BoltInfo();
			boltsData.Name = AstorJointsCalculation.Instance.getBoltName(1);
			boltsData.BoltType = fillerData.sBoltsStandard;
			boltsData.Diameter = fillerData.dBoltsDiameter;
			boltsData.Number = nNoOfElements * 2 *fillerData.nNumberOfBoltsPerSide;
			boltsData.Grade = fillerData.sBoltsMaterial;
			boltsData.Assembly = fillerData.sBoltsAssembly;
			boltsData.HoleDiameter = fillerData.dHoleTolerance;
			double tensileStressArea = 0;
			Utils.getBoltTensileStressArea(boltsData.BoltType, boltsData.Diameter, out tensileStressArea);
			boltsData.Area = tensileStressArea;
			if(boltsData.Number != 0) vBoltsData.Add(boltsData);
			return vBoltsData;
		}

		/// <summary>
		/// Snapshot of the joint parameters filled by readFillerData. Being a struct, it is copied
		/// when passed by value, so changes made inside getBoltPattern do not reach the caller.
		/// </summary>
		private struct JointFillerData
		{
			public double dBoltsDiameter;
			public double dHoleTolerance;
			public string sBoltsStandard;
			public string sBoltsMaterial;
			public string sBoltsAssembly;
			public int nPlateHeightLayout;
			public int nTotalStartDistance;
			public double dLayoutDistance;
			public double dHeightProj1;
			public double dHeightProj2;
			public double dPlateHeight;
			public double dPlateThickness;
			public double dPlateClearance;
			public int nPlateWidthLayout;
			public int nBoltsOnGaugeLine;
			public int nBoltsDefinedByMainBeam;
			public int nNumberOfBoltsPerSide;
			public double dCenterDistance;
			public double dPlateWidth;
			public double dIntermediateDistance;
			public double dWidthProj1;
			public double dWidthProj2;
			public double dOffsetFromCenter;
			public int nMainBoltLayout;
			public int nGr1Lines;
			public int nGr2Lines;
			public int nOutsideBolts;
			public int nFromLastBoltTop;
			public int nFromLastBoltBottom;
			public int nTopLines;
			public int nBottomLines;
			public double dGr1StartDistance;
			public double dGr2StartDistance;
			public double dGr1IntermedDist;
			public double dGr2IntermedDist;
			public double dTopStartDistance;
			public double dBottomStartDistance;
			public double dTopIntermedDist;
			public double dBottomIntermedDist;
			public int nSlottedPart;
			public int nSlotDirection;
			public double dSlotOffset;
			public double dSlotLength;
			public bool bReinfPlates;
			public double dReinfThickness;
			public double dWeldThicknessOnWeb;
			public double dWeldThicknessOnFlangeTop;
			public double dWeldThicknessOnFlangeBottom;
			public int nAllAround4EndPlate;
			public double dWeldThickStiffFlange;
			public int nWeldTypeStiffFlange;
			public double dWeldThickStiffWeb;
			public int nWeldTypeStiffWeb;
			public double dSlopedStiffenerWeld;
			public int nStiffenerTop;
			public int nStiffenerBottom;
			public int nStiffenerTop_Outer;
			public int nStiffenerBottom_Outer;
			public double dStiffenerTopThickness;
			public double dStiffenerBottomThickness;
			public double dThicknessTop;
			public double dThicknessBottom;
			public double dValueTop;
			public double dValueBottom;
			public int nHorizontalTop;
			public int nHorizontalBottom;
			public int nCornerFinish;
			public double dCornerFinishSize;
			public double dThicknessSloped;
			public double dValueSloped;
			public int nStiffenerSloped;
			public int nLengthSloped;
			public int nWebDoubler;
			public int nWDLength;
			public double dfWDLengthOffset1;
			public double dfWDLengthOffset2;
			public double dfWDLengthValue;
			public int nWDHeight;
			public double dfWDHeightOffset1;
			public double dfWDHeightOffset2;
			public double dfWDHeightValue;
			public double dfWDThickness1;
			public double dfWDThickness2;
			public int nStiffenerSide;
			public int nStiffenerMember;
			public double dBeamStiffenerThickness;
			public double dBeamStiffenerWidth;
			public double dBeamStiffenerHeight;
			public int nStiffenerPerpendicular;
			public int nStiffenerCornerFinish;
			public double dSizeOfCornerFinish;
			public double dBeamStiffenerChamferHeight;
			public double dBeamStiffenerChamferWidth;
			public double dBeamStiffenerOffset;
		}

	}
}
