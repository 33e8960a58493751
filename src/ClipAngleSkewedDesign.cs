/*
 * Runs a strength check for a joint made of two beams connected by one or two clip angles, exposed
 * to a host application through a COM interface. CheckJoint drives the work in order.
 * setDefaultValues loads the module settings, the forces for each load case, the profile data and
 * the angle material. readFillerData, computeCopeData and computeAngleLength then read the joint
 * geometry into fields, and the two pattern builders lay out the bolts on each beam. For each load
 * case, the bolt or weld, angle, beam and coped-beam checks run against that shared state, and
 * their statuses are OR-combined. The combined result is written as a conclusion report and a
 * detailed report.
 */
using System;

namespace EC3JointDesign
{
    /// <summary>
    /// Registered for COM under a fixed GUID so the host can create it. The host sets Joint before
    /// calling anything that reads m_joint, since most members dereference it without a null check.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("7AD5D713-86A6-4C09-8847-258232D8887C")]
	public class ClipAngleSkewedDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
	{
		/// <summary>
		/// The per-case arrays start with one element so they can be indexed before
		/// setDefaultValues replaces them with arrays sized to the load cases. m_dfN_projOnMain and
		/// m_dfV_projOnMain stay null until then.
		/// </summary>
		public ClipAngleSkewedDesign()
		{
			m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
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

			m_BoltThreadCondition = eBoltThreadCondition.Threaded;
			m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.kRTFReportFormat;
			m_ConclusionReportFormat = JointDesignUtils.eTextReportFormat.kTxtReportFormat;
			m_StandardEN = eStandardEN.EN_10025;
			m_Steel = eSteel.kExposed;
			m_DisplayOptions = AstDocReport.eDisplayOptions.kDisplayOptionsUsePlainTextForFormula;

			m_dfAngleThickness = 0.0;
			m_dfAngleLength = 0.0;
			m_dfLegLengthOnMain = 0.0;
			m_dfLegLengthOnSec = 0.0;

			m_WeldsThickness = new System.Collections.Generic.List<WeldInfo>();
		}

		~ClipAngleSkewedDesign()
		{
		}


		#region private data structures

		/// <summary>
		/// Holds the joint parameters that readFillerData reads, each with its default. Because
		/// this is a struct, passing it by value hands the callee a copy. Changes a callee makes,
		/// such as the row decrements in the pattern builders, stay in that copy.
		/// </summary>
		private struct JointFillerData
		{
			public double dAngleLength;

			public double dHoleTolerance;
			public double dBoltDiameter;
			public string sBoltsStandard, sBoltsMaterial, sBoltsAssembly;

			public double dCutBack;
			public double dMainClearance;

			public double dGr1VertStartDist;
			public double dGr2VertStartDist;
			/// <summary>
			/// Number of bolt rows in the first vertical group. The pattern builders add
			/// nGr2NoLines to get the total row count.
			/// </summary>
			public int nGr1NoLines;
			public double dGr1VertIntermedDist;
			public int nGr2NoLines;
			public double dGr2VertIntermedDist;
			public double dVertEdgeDistEnd;
			/// <summary>
			/// Stagger mode. The code adds half a spacing to the angle length for 1 or 2, drops one
			/// first-group row from the main-beam pattern for 3, and drops one from the secondary
			/// pattern for 4.
			/// </summary>
			public int nBoltStagger;

			public int nHorizNoBolts;
			public int nHorizSetOutMain;
			public double dHorizIntermedDist;

			public double dSecClearance;
			public double dHorizEdgeDistStartSec;
			public int nHorizNoBoltsSec;
			public double dHorizIntermedDistSec;

			public int nVertLayout;
			public double dVertSetOutDist;
			public int nBoltsAlignment;
			/// <summary>
			/// For 2 or 3, the bolt checks set SlottedHoles and the pattern gets a slot at hole
			/// index 0, which pairs with the angle thickness. For 1 or 3, the main-member slot
			/// fields and hole index 1 are used.
			/// </summary>
			public int nSlottedPart;
			public int nSlotDirection;
			public double dSlotOffset;
			public double dSlotLength;


			public int nSecSlottedPart;
			public int nSecSlotDirection;
			public double dSecSlotOffset;
			public double dSecSlotLength;

			public int nTopCope;
			public int nBottomCope;
			public int nTopCopeSetting4Length;
			public int nTopCopeSetting4Depth;
			public int nBottomCopeSetting4Length;
			public int nBottomCopeSetting4Depth;

			/// <summary>
			/// Decides which side is bolted. For 0 or 2, CheckJoint checks bolts on the main beam.
			/// For 0 or 1, it checks bolts on the secondary beam. Any other side gets a weld check,
			/// and its bolt pattern is set to null.
			/// </summary>
			public int nWeldedAt;
			/// <summary>
			/// The code treats 0 as two angles, which doubles the connected-object count, the shear
			/// planes and the main bolt count. getAngles reads 1 and 2 as keeping only the left or
			/// only the right angle.
			/// </summary>
			public int nNoAngles;
			public double dWeldThicknessMain;
			public double dWeldThicknessSec;
		};
		#endregion


		#region private data members
		/// <summary>
		/// Created anew at each CheckJoint call from the joint's units. Until then it is null, and
		/// so is GenericString.
		/// </summary>
		private JointDesignUtils.UnitFormattableString m_UnitFormattableString;

		private AstSTEELAUTOMATIONLib.StressModuleJoint m_joint;

		/// <summary>
		/// Reset to SI, then overwritten from the joint, each time setDefaultValues runs.
		/// </summary>
		private JointDesignUtils.DesignSystem m_DesignSystem;

		/// <summary>
		/// Dialogs created by the GetUser*Pages methods. FreeUserPages and FreeUserTorsorsPage
		/// dispose them and clear the references.
		/// </summary>
		private TorsorsDlg m_pTorsorsPage;
		private SimpleTorsorsDlg m_SimpleTorsorsPage;

		private SettingsDlg m_SettingsPage;

		private eBoltThreadCondition m_BoltThreadCondition;
		private JointDesignUtils.eDetailedReportFormat m_DetailedReportFormat;
		private JointDesignUtils.eTextReportFormat m_ConclusionReportFormat;
		private eStandardEN m_StandardEN;
		private eSteel m_Steel;
		private AstDocReport.eDisplayOptions m_DisplayOptions;

		/// <summary>
		/// Only stored and returned through RecalculateSimpleMaxTorsor. Nothing in this class reads
		/// it otherwise.
		/// </summary>
		private int m_nRecalculateSimpleMaxTorsor;
		/// <summary>
		/// One name per load case. After setDefaultValues, every per-case force array below has
		/// this array's length, and they share its index.
		/// </summary>
		private string[] m_sCaseName;

		/// <summary>
		/// Per-case bending moment, axial force and shear, as filled by computeTheEfforts.
		/// </summary>
		private double[] m_dfM;
		private double[] m_dfN;
		private double[] m_dfV;
		/// <summary>
		/// Per-case forces projected by getCombinedForcesDataAtMain. The angle, beam and coped-beam
		/// checks use their sign and absolute value.
		/// </summary>
		private double[] m_dfV_proj;
		private double[] m_dfN_proj;
		/// <summary>
		/// Per-case forces projected onto the axes chosen by computeAxis, then adjusted for
		/// rotation in setDefaultValues. Only checkBoltsOnMain uses them.
		/// </summary>
		private double[] m_dfN_projOnMain;
		private double[] m_dfV_projOnMain;
		/// <summary>
		/// Starts from the default material. setDefaultValues replaces it with the material of a
		/// created FoldedCleat object when one exists.
		/// </summary>
		private JointDesignUtils.Material m_AngleMaterial;

		/// <summary>
		/// Cope sizes set by computeCopeData and clamped to zero or more. checkCopedBeamStrength
		/// can zero them again, and the zeroed values then persist for later load cases.
		/// </summary>
		private double m_dfTopCopeLength;
		private double m_dfTopCopeDepth;
		private double m_dfBottomCopeLength;
		private double m_dfBottomCopeDepth;

		/// <summary>
		/// Thickness and leg lengths come from getAngleData. The length comes from
		/// computeAngleLength.
		/// </summary>
		private double m_dfAngleThickness;
		private double m_dfAngleLength;
		private double m_dfLegLengthOnMain;
		private double m_dfLegLengthOnSec;

		/// <summary>
		/// Weld names and thicknesses listed in the report summary. Cleared at the start of each
		/// check and filled only while the first load case runs.
		/// </summary>
		private System.Collections.Generic.List<WeldInfo> m_WeldsThickness;

		/// <summary>
		/// Index 0 describes InputObjects[0], the main beam, taken at the beams' intersection
		/// point. Index 1 describes the secondary beam at the point found in setDefaultValues.
		/// </summary>
		private JointDesignUtils.ProfileData[] m_ProfilesData;
		#endregion


		#region INodeStressModuleApp Members
		public AstSTEELAUTOMATIONLib.StressModuleJoint Joint
		{
			set { m_joint = value; }
			get { return m_joint; }
		}
		public String ModuleName
		{
			get { return "EC3 Design"; }
		}
		/// <summary>
		/// The setter ignores its value, so the getter always returns the same constant.
		/// </summary>
		public String Standard
		{
			set { }
			get { return "Standard"; }
		}

		public bool DesignEngineAvailable()
		{
			return true;
		}
		public AstSTEELAUTOMATIONLib.eJointStatus ExportJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
		}

		/// <summary>
		/// Does nothing when no joint has been assigned yet.
		/// </summary>
		public void InitializeDesignModuleData()
		{
			if (m_joint == null)
				return;

			JointDesignUtils.Utils.InitializeEC3JointDesignData(m_joint, this);
		}

		/// <summary>
		/// Frees the torsors and settings dialogs only. The simple torsors page has its own release
		/// method, FreeUserTorsorsPage.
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

		public bool GetFeatureName(ref String FeatureName)
		{
			FeatureName = "JOINT_DESIGN_EC3";
			return true;
		}
		public void InvalidFeature(int reserved)
		{
		}

		public String GetExportName()
		{
			return "";
		}
		public String GetImportName()
		{
			return "";
		}
		/// <summary>
		/// The quick report is always the module output name plus ".txt". The detailed name depends
		/// on the stored "ReportFormat", with 0 meaning RTF and any other value HTML. As a side
		/// effect, the method also updates m_DetailedReportFormat.
		/// </summary>
		public String GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
			{
				return m_joint.GetModuleOutputFileName(this) + ".txt";
			}
			else
			{
				int nReportFormat = (int)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(
					m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

				if (nReportFormat == 0)
				{
					m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.kRTFReportFormat;
					return m_joint.GetModuleOutputFileName(this) + ".rtf";
				}
				else
				{
					m_DetailedReportFormat = JointDesignUtils.eDetailedReportFormat.kHTMLReportFormat;
					return m_joint.GetModuleOutputFileName(this) + ".html";
				}
			}
		}

		/// <summary>
		/// Only checking and load-case use are offered. Presize, import and export are reported as
		/// unavailable, and their methods simply return OK.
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
		/// Creates the torsors dialog, binds it to this module, and gives the host its window
		/// handle on a new rule page. The dialog stays alive until FreeUserPages.
		/// </summary>
		public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
		{
			m_pTorsorsPage = new TorsorsDlg(false);
			m_pTorsorsPage.setJoint(this);

			AstSTEELAUTOMATIONLib.RulePage page = m_joint.CreateRulePage();
			page.title = 88136;
			page.hWnd = m_pTorsorsPage.Handle.ToInt64();

			pagesRet.Add(page);
		}

		/// <summary>
		/// Sets the sheet prompt and adds one settings page wrapping a new SettingsDlg, which
		/// FreeUserPages disposes later.
		/// </summary>
		public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
		{
			pPropSheetData.SheetPrompt = 88140;

			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);

			AstSTEELAUTOMATIONLib.RulePage page = m_joint.CreateRulePage();
			page.title = 88140;
			page.hWnd = m_SettingsPage.Handle.ToInt64();

			pagesSettingsRet.Add(page);
		}

		/// <summary>
		/// The host supplies the page here, so only its window handle is filled from the new simple
		/// torsors dialog.
		/// </summary>
		public void GetUserTorsorsPage(AstSTEELAUTOMATIONLib.RulePage pageRet)
		{
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt64();
		}

		public AstSTEELAUTOMATIONLib.eJointStatus ImportJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
		}

		/// <summary>
		/// Runs the full design check and writes both reports. The return value is the OR of every
		/// check's status, so one failed verification marks the whole joint.
		/// </summary>
		public AstSTEELAUTOMATIONLib.eJointStatus CheckJoint()
		{
			// Clears earlier weld entries so that repeated checks on the same instance do not
			// accumulate duplicates in the summary.
			m_WeldsThickness.Clear();
			AstSTEELAUTOMATIONLib.eJointStatus eStatus = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
			// Anything other than exactly two input objects returns OK without building a report,
			// because every later step casts InputObjects[0] and [1] to beams.
			if (m_joint.InputObjects.Count != 2)
				return eStatus;


			eStatus = AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
			JointDesignReport Report = new JointDesignReport(new JointDesignUtils.UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["ClipAngleSkewed_ReportTitle"];
			bool bShowLoadCaseName;
			// Must run before any geometry or check step. It fills the force arrays, the profile
			// data, the angle material and the angle dimensions that everything below reads.
			setDefaultValues(true, out bShowLoadCaseName);

			//GENERIC PAGE
			m_UnitFormattableString = new JointDesignUtils.UnitFormattableString(new JointDesignUtils.UnitsManager(m_joint.Units));
			
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["ClipAngleSkewed_ReportTitle"] + " " + Prompts.Instance["Description"]);

			JointDesignUtils.UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, 
				new System.Collections.Generic.List<string>{ 
					Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(130001), 
					Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96842)});

			JointDesignUtils.UtilsBase.addForcesAtEdges();
			// A zero array as long as the axial-force array fills the first force column of the
			// load-case table.
			JointDesignUtils.UtilsBase.addLoadingCases(Report, m_UnitFormattableString, new double[m_dfN.Length], m_dfN, m_dfV, m_sCaseName);
			// When the input forces fail validation, the method returns OK at this point and no
			// report files are generated.
			if (!JointDesignUtils.UtilsBase.checkInputForces(Report, m_joint, this, m_DetailedReportFormat, m_sCaseName))
				return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;

			JointDesignUtils.UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
			JointDesignUtils.UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3ClipAngleSkewed_NSAModule");

			JointFillerData fillerData = new JointFillerData();
			readFillerData(out fillerData);

			// Cope depths are needed before the checks run, because the bolt and beam offsets
			// subtract them. computeCopeData also reads m_ProfilesData, which setDefaultValues
			// filled.
			computeCopeData(fillerData);

			// m_dfAngleLength must be set before the weld and shear checks, which use it as the
			// angle height.
			computeAngleLength(fillerData);
			JointDesignUtils.RectangularBoltPattern BoltPattern;
			// Either pattern may come back null when its side is welded or has no bolts. The
			// branches below only pass a pattern to a bolt check when that side is bolted.
			getBoltPatternOnMainBeam(out BoltPattern, fillerData);
			JointDesignUtils.RectangularBoltPattern BoltPatternOnSecBeam;
			getBoltPatternOnSecBeam(out BoltPatternOnSecBeam, fillerData);

			// Each load case adds its own section to the report. The `|=` keeps any failure flag
			// set by an earlier case or check.
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

				// A joint bolted on both sides, or bolted to the main beam only, has its main-side
				// bolts checked. Otherwise the angle is treated as welded to the main beam.
				if (fillerData.nWeldedAt == 0 ||
					 fillerData.nWeldedAt == 2)
				{
					eStatus |= checkBoltsOnMain(Report, BoltPattern, ref fillerData, i);
				}
				else
				{
					eStatus |= checkWeldOnMain(Report, fillerData, i);
				}

				eStatus |= checkAngleOnMain(Report, BoltPattern, fillerData, i);

				// For a joint bolted on both sides or bolted to the secondary beam only, the
				// secondary bolts are checked. Otherwise the secondary weld is checked.
				if (fillerData.nWeldedAt == 0 ||
					 fillerData.nWeldedAt == 1)
				{
					eStatus |= checkBoltsOnSecondary(Report, BoltPatternOnSecBeam, ref fillerData, i);
				}
				else
				{
					eStatus |= checkWeldOnSecondary(Report, fillerData, i);
				}

				eStatus |= checkAngleOnSecondary(Report, BoltPatternOnSecBeam, fillerData, i);

				eStatus |= checkBeam(Report, BoltPatternOnSecBeam, fillerData, i);

				// The coped-beam check runs when either cope length differs from zero. It may zero
				// the cope fields itself, and later iterations then skip it.
				if (!JointDesignUtils.Utils.Equals(m_dfTopCopeLength, 0) || !JointDesignUtils.Utils.Equals(m_dfBottomCopeLength, 0))
				{
					eStatus |= checkCopedBeamStrength(Report, fillerData, i);
				}
			}

			// The weld and bolt summaries are added once, after all load cases, so they appear a
			// single time in the report.
			JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			EC3Utils.addBoltProperties(Report, m_UnitFormattableString, GetBoltProperties(fillerData), false);
			JointDesignUtils.UtilsBase.addConclusion(Report, eStatus);

			Report.SetDisplayFormula(m_DisplayOptions);
			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);
			// Both text variants go to the same ".txt" file, and the conclusion format only
			// selects which generator writes it.
			if (m_ConclusionReportFormat == JointDesignUtils.eTextReportFormat.kTxtReportFormat)
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			else
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

			// The detailed report extension follows the format: ".rtf" for RTF and ".html"
			// otherwise, matching GetLastReportFilename.
			if (m_DetailedReportFormat == JointDesignUtils.eDetailedReportFormat.kRTFReportFormat)
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			else
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

			return eStatus;
		}



		public AstSTEELAUTOMATIONLib.eJointStatus PresizeJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
		}
		#endregion


		#region INodeStressAppModuleExtension Members
		public int RecalculateSimpleMaxTorsor
		{
			get { return m_nRecalculateSimpleMaxTorsor; }
			set { m_nRecalculateSimpleMaxTorsor = value; }
		}
		#endregion


		#region Private properties and finctions
		private JointDesignUtils.UnitFormattableString GenericString
		{
			get { return m_UnitFormattableString; }
		}

		/// <summary>
		/// Checks the bolts that join the angle to the main beam for one load case. It uses the
		/// forces projected onto the main beam, and adds a combined shear-and-tension check when
		/// the axial force is tensile.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnMain(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;

			double[] dfAngleThicknessTmp = new double[2];
			double[] dfAngleFuTmp = new double[2];

			dfAngleThicknessTmp[0] = m_dfAngleThickness;
			bool bRotation;
			// When the main beam is rotated, the bolts pass through its web. Otherwise they pass
			// through its flange, and the second plate thickness follows that choice.
			JointDesignUtils.Utils.isMainBeamRotated(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.Beam, m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.Beam, out bRotation, true);
			if (bRotation)
			{
				dfAngleThicknessTmp[1] = m_ProfilesData[0].tw;
			}
			else
			{
				dfAngleThicknessTmp[1] = m_ProfilesData[0].tf;
			}
			
			
			dfAngleFuTmp[0] = m_AngleMaterial.Fu;
			dfAngleFuTmp[1] = m_ProfilesData[0].Material.Fu;

			double d, eT, eB;
			bool bColumnSituation;
			// Supplies the top and bottom edge distances on the main beam, and whether the bolts
			// sit in a column-like flange.
			getEdgeDistancesOnMain(BoltPattern, fillerData, out d, out eT, out eB, out bColumnSituation);

			BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dfAngleThicknessTmp, dfAngleFuTmp);
			BoltCheck.BoltVerticalTopOffset[1] = eT;
			BoltCheck.BoltVerticalBottomOffset[1] = eB;
			// Passing double.MaxValue for both horizontal sides gives them the largest
			// representable edge distance.
			BoltCheck.BoltHorizontalLeftOffset[1] = double.MaxValue;
			BoltCheck.BoltHorizontalRightOffset[1] = double.MaxValue;
			BoltCheck.ThreadCondition = m_BoltThreadCondition;
			BoltCheck.BoltStandard = fillerData.sBoltsStandard;
			BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
			// With two angles, the bolts act through two connected parts and two shear planes.
			// With one angle, each count is 1.
			BoltCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
			BoltCheck.NumberOfShearPlanes = (fillerData.nNoAngles == 0 ? 2 : 1);
			// Slot values 2 and 3 set slots in the angle, and 1 and 3 set slots in the main
			// member. Any other value leaves both as round holes.
			if (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)
			{
				BoltCheck.SlottedHoles = fillerData.nSlottedPart;
				BoltCheck.SlottedDirection = fillerData.nSlotDirection;
			}
			else
			{
				BoltCheck.SlottedHoles = 0;
				BoltCheck.SlottedDirection = 0;
			}
			if (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)
			{
				BoltCheck.SlottedHolesOnMain = fillerData.nSlottedPart;
				BoltCheck.SlottedDirectionOnMain = fillerData.nSlotDirection;
			}
			else
			{
				BoltCheck.SlottedHolesOnMain = 0;
				BoltCheck.SlottedDirectionOnMain = 0;
			}
			BoltCheck.BoltCheckingOnMain = true;
			BoltCheck.ColumnSituation = bColumnSituation;
			BoltCheck.BeamWebThickness = m_ProfilesData[1].tw;
			BoltCheck.StandardEN = m_StandardEN;
			BoltCheck.Steel = m_Steel;

			// Moment is passed as zero, so only the projected axial force and shear on the main
			// beam enter this check.
			eStatus = BoltCheck.Check(0.0, m_dfN_projOnMain[nTorsorsIndex], m_dfV_projOnMain[nTorsorsIndex]) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
			// Only a positive projected axial force, which this code treats as tension, triggers
			// the combined verification. A zero or negative value skips it.
			if (m_dfN_projOnMain[nTorsorsIndex] > 0.0)
			{
				eStatus |= BoltCheck.BoltShearAndTensionVerification(m_dfN_projOnMain[nTorsorsIndex], m_dfV_projOnMain[nTorsorsIndex], 0) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
			}

			return eStatus;
		}

		/// <summary>
		/// Checks the bolts through the angle and the secondary beam web. Unlike the main-side
		/// check, it uses the raw per-case N and V rather than projected values.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnSecondary(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
		{
			double[] dfAngleThicknessTmp = new double[2];
			double[] dfAngleFuTmp = new double[2];

			double dWebCutLength = 0.0;
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
				dWebCutLength += BoltPattern.IntermedDistRows[i];
			}

			double dSecHeight = JointDesignUtils.Utils.getSecBeamHeightAtShortening(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.Beam, m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.Beam);
			double dWebCutStartFrmTop = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);

			dfAngleThicknessTmp[0] = m_dfAngleThickness;
			dfAngleThicknessTmp[1] = m_ProfilesData[1].tw;

			dfAngleFuTmp[0] = m_AngleMaterial.Fu;
			dfAngleFuTmp[1] = m_ProfilesData[1].Material.Fu;

			BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dfAngleThicknessTmp, dfAngleFuTmp);
			BoltCheck.BoltVerticalTopOffset[1] = dWebCutStartFrmTop;
			
			// The bottom edge distance is what remains of the secondary height after the pattern,
			// the top offset and both copes. For example, height 300, pattern 250, top offset 20
			// and no copes give 30.
			BoltCheck.BoltVerticalBottomOffset[1] = dSecHeight - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB) - (dWebCutStartFrmTop + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
			// The negative cut-back is passed as the left offset, reflecting the gap the cut-back
			// leaves between the beam end and the connection.
			BoltCheck.BoltHorizontalLeftOffset[1] = -fillerData.dCutBack;
			BoltCheck.BoltHorizontalRightOffset[1] = double.MaxValue;
			BoltCheck.ThreadCondition = m_BoltThreadCondition;
			BoltCheck.BoltStandard = fillerData.sBoltsStandard;
			BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
			BoltCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
			BoltCheck.NumberOfShearPlanes = (fillerData.nNoAngles == 0 ? 2 : 1);
			if (fillerData.nSecSlottedPart == 2 || fillerData.nSecSlottedPart == 3)
			{
				BoltCheck.SlottedHoles = fillerData.nSecSlottedPart;
				BoltCheck.SlottedDirection = fillerData.nSecSlotDirection;
			}
			else
			{
				BoltCheck.SlottedHoles = 0;
				BoltCheck.SlottedDirection = 0;
			}
			if (fillerData.nSecSlottedPart == 1 || fillerData.nSecSlottedPart == 3)
			{
				BoltCheck.SlottedHolesOnMain = fillerData.nSecSlottedPart;
				BoltCheck.SlottedDirectionOnMain = fillerData.nSecSlotDirection;
			}
			else
			{
				BoltCheck.SlottedHolesOnMain = 0;
				BoltCheck.SlottedDirectionOnMain = 0;
			}
			BoltCheck.StandardEN = m_StandardEN;
			BoltCheck.Steel = m_Steel;

			return BoltCheck.Check(0.0, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
		}

		/// <summary>
		/// Checks the fillet weld that joins the angle to the main beam for one load case, and
		/// records that weld for the summary on the first case.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			System.Collections.Generic.List<double> dfWeldDimensions = new System.Collections.Generic.List<double>();
			// The weld line is described as three segments: a leg, the angle length, and a leg
			// again. The effective and minimum lengths are derived from these.
			dfWeldDimensions.Add(m_dfLegLengthOnMain);
			dfWeldDimensions.Add(m_dfAngleLength);
			dfWeldDimensions.Add(m_dfLegLengthOnMain);

			// The same minimum length fills two constructor arguments. The materials are the main
			// beam's and the angle's.
			WeldInfo thisWeld = new WeldInfo(
				1,
				fillerData.dWeldThicknessMain, 
				WeldInfo.getEfectiveWeldLength(dfWeldDimensions, fillerData.dWeldThicknessMain),
				WeldInfo.getMinimumWeldLength(dfWeldDimensions, fillerData.dWeldThicknessMain),
				WeldInfo.getMinimumWeldLength(dfWeldDimensions, fillerData.dWeldThicknessMain),
				new JointDesignUtils.Material[] { m_ProfilesData[0].Material, m_AngleMaterial });
			WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, thisWeld);
			WeldCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);

			Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			AstSTEELAUTOMATIONLib.eJointStatus eStatus = WeldCheck.CheckConditions();

			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			// Absolute values are used, so the sign of N and V does not change this weld check.
			eStatus |= WeldCheck.CheckWeldFormula1(System.Math.Abs(m_dfN[nTorsorsIndex]), System.Math.Abs(m_dfV[nTorsorsIndex]));

			// Recording the weld only for the first load case keeps one summary entry per weld,
			// however many cases are checked.
			if (nTorsorsIndex == 0)
			{
				WeldInfo thisWeldForDetails = new WeldInfo();
				thisWeldForDetails.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(6);
				thisWeldForDetails.Thickness = fillerData.dWeldThicknessMain;
				m_WeldsThickness.Add(thisWeldForDetails);
			}
			
			return eStatus;
		}

		/// <summary>
		/// Checks the weld that joins the angle to the secondary beam web. The weld group's inertia
		/// and its eccentricity come from the cut-back geometry.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;
			
			// The legs lying along the secondary web are shortened by the cut-back. For example, a
			// 75 leg with a cut-back of 10 leaves 65 for both the top and bottom runs.
			double dLegLengthCut = m_dfLegLengthOnSec - fillerData.dCutBack;
			double dCheckLength = m_dfAngleLength;
			double dWeldLenTop = m_dfLegLengthOnSec - fillerData.dCutBack;
			double dWeldLenBottom = m_dfLegLengthOnSec - fillerData.dCutBack;
			double dWeldLenRight = fillerData.dCutBack;

			double dIxAtW = 0.0;
			double dIyAtW = 0.0;
			double dCxAtW = 0.0;
			double dCyAtW = 0.0;

			// The third length passed in is the angle length, which the inertia routine treats as
			// the vertical run joining the top and bottom arms.
			computeInertiaMomentsForWeldAtSecondary(dWeldLenTop, dWeldLenBottom, dCheckLength, fillerData.dWeldThicknessSec, out dIxAtW, out dIyAtW);
			
			WeldInfo.ComponentOfRadialDistance(dWeldLenTop, dWeldLenBottom, dCheckLength, fillerData.dWeldThicknessSec, out dCxAtW, out dCyAtW);

			System.Collections.Generic.List<double> dfWeldDimensionsSec = new System.Collections.Generic.List<double>();

			dfWeldDimensionsSec.Add(dLegLengthCut);
			dfWeldDimensionsSec.Add(dCheckLength);
			dfWeldDimensionsSec.Add(dWeldLenTop);

			WeldInfo thisWeld = new WeldInfo(
				2, 
				fillerData.dWeldThicknessSec, 
				WeldInfo.getEfectiveWeldLength(dfWeldDimensionsSec, fillerData.dWeldThicknessSec),
				WeldInfo.getMinimumWeldLength(dfWeldDimensionsSec, fillerData.dWeldThicknessSec),
				WeldInfo.getMinimumWeldLength(dfWeldDimensionsSec, fillerData.dWeldThicknessSec),
				new JointDesignUtils.Material[] { m_ProfilesData[1].Material, m_AngleMaterial });
			thisWeld.Ix = dIxAtW;
			thisWeld.Iy = dIyAtW;
			thisWeld.Cx = dCxAtW;
			thisWeld.Cy = dCyAtW;
			// The eccentricity is the cut-back distance, measured from the weld group to the beam
			// end.
			thisWeld.EccentricityOffset = dWeldLenRight;
			WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, thisWeld);
			WeldCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);

			Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			eStatus = WeldCheck.CheckConditions();
				
			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			// A double-angle joint uses the first weld formula. A single angle uses the second
			// one.
			if (fillerData.nNoAngles == 0)
			{
				eStatus |= WeldCheck.CheckWeldFormula1(System.Math.Abs(m_dfN[nTorsorsIndex]), System.Math.Abs(m_dfV[nTorsorsIndex]));
			}
			else
			{
				eStatus |= WeldCheck.CheckWeldFormula2(System.Math.Abs(m_dfN[nTorsorsIndex]), System.Math.Abs(m_dfV[nTorsorsIndex]));
			}

			if (nTorsorsIndex == 0)
			{
				WeldInfo thisWeldForDetails = new WeldInfo();
				thisWeldForDetails.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(7);
				thisWeldForDetails.Thickness = fillerData.dWeldThicknessSec;
				m_WeldsThickness.Add(thisWeldForDetails);
			}

			return eStatus;
		}

		/// <summary>
		/// Checks the angle leg on the main beam in shear, using the magnitude of the projected
		/// shear and recording its sign separately.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkAngleOnMain(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{	
			ShearVerification ShearCheck = new ShearVerification(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_dfAngleLength, m_dfAngleThickness, m_AngleMaterial);
			ShearCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
			ShearCheck.ShearCheckingOnMain = true;

			ShearCheck.IsEccentric = true;
			ShearCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;
			return ShearCheck.Check(System.Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
		}

		/// <summary>
		/// Uses the same projected shear as the main-side angle check, but does not mark the check
		/// as being on the main beam.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkAngleOnSecondary(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			ShearVerification ShearCheck = new ShearVerification(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_dfAngleLength, m_dfAngleThickness, m_AngleMaterial);
			ShearCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0 ? 2 : 1);
			ShearCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;
			ShearCheck.IsEccentric = true;
			return ShearCheck.Check(System.Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
		}

		/// <summary>
		/// Checks the secondary beam web around the bolt zone. When there is no bolt pattern, the
		/// whole angle length is used as the cut length.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBeam(JointDesignReport Report, JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			double dProfThickness = m_ProfilesData[1].tw;
			double dCutLength = 0.0;
			
			// Casting to object makes this a plain reference null test, bypassing any == operator
			// the pattern type might define.
			if ((object)BoltPattern == null)
			{
				dCutLength = m_dfAngleLength;
			}
			else
			{
				dCutLength = BoltPattern.TotalVerticalLength;
			}

			BeamStrengthCheck BeamCheck = new BeamStrengthCheck(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dCutLength, dProfThickness, m_ProfilesData[1]);

			double dWebCutStartFromTop = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);
			BeamCheck.TopOffset = dWebCutStartFromTop;
			// The bottom offset follows the same formula as in checkBoltsOnSecondary, with the cut
			// length in place of the pattern height.
			BeamCheck.BottomOffset = JointDesignUtils.Utils.getSecBeamHeightAtShortening(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.Beam, m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.Beam) - dCutLength - (dWebCutStartFromTop + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
			BeamCheck.LeftOffset = -fillerData.dCutBack;                       
			BeamCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;
			return BeamCheck.Check(System.Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
		}
		
		/// <summary>
		/// Checks the coped section of the secondary beam. It returns OK without a check when
		/// neither cope has a positive depth and length.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Cope values above 1 clear the matching fields. Because these are instance fields,
			// the cleared values also hold for the following load cases.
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

			// Each cope is treated as absent when its setting is above 1 or its depth or length is
			// not positive. Only when both copes are absent does the check end early.
			if (fillerData.nTopCope > 1 || m_dfTopCopeDepth < 0.0 || JointDesignUtils.Utils.Equals(m_dfTopCopeDepth, 0.0) || m_dfTopCopeLength < 0.0 || JointDesignUtils.Utils.Equals(m_dfTopCopeLength, 0.0))
			{
				if (fillerData.nBottomCope > 1 || m_dfBottomCopeDepth < 0.0 || JointDesignUtils.Utils.Equals(m_dfBottomCopeDepth, 0.0) || m_dfBottomCopeLength < 0.0 || JointDesignUtils.Utils.Equals(m_dfBottomCopeLength, 0.0))
				{
					return AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK;
				}
			}

			CopedBeamStrengthCheck CopedBeamCheck = new CopedBeamStrengthCheck(EC3Joints.ClipAngleSkewed, new JointDesignUtils.UnitsManager(m_joint.Units), Report, m_DesignSystem, 
				m_ProfilesData[1], m_ProfilesData[1].Material, m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth, fillerData.dCutBack);

			// The plastic modulus is taken at the same reference point used for the secondary
			// profile data. That point is the last intersection, along the cut's Z axis, of a line
			// through the cut origin with the main beam body, or the origin itself when there is
			// no intersection.
			AstSTEELAUTOMATIONLib.ICS3d cs = null;
			AstSTEELAUTOMATIONLib.eBeamEnd be = default(AstSTEELAUTOMATIONLib.eBeamEnd);
			((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1]).getCutOuterCS(true, (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0], -1, ref cs, ref be, true);
			AstSTEELAUTOMATIONLib.ILine3d line = new DSCGEOMCOMLib.Line3dClass();
			line.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
			AstSTEELAUTOMATIONLib.IPoint3dArray pts = (m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.Beam).getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalSimple).intersectWithLine(line);
			if (pts.Count > 0)
				JointDesignUtils.Utils.SortPoints(ref pts, cs.ZAxis);
			AstSTEELAUTOMATIONLib.IPoint3d point = new DSCGEOMCOMLib.Point3dClass();
			point.setFrom(cs.Origin);
			if (pts.Count != 0)
				point.setFrom(pts[pts.Count - 1]);
			CopedBeamCheck.PlasticSectionModulus = JointDesignUtils.PlasticModulus.GetPlasticModulus((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth, point);

			return CopedBeamCheck.Check(System.Math.Abs(m_dfV_proj[nTorsorsIndex])) == JointDesignUtils.CheckState.eVerificationIsMet ? AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusOK : AstSTEELAUTOMATIONLib.eJointStatus.kJointStatusVERIFICATION_FAIL;
		}


		/// <summary>
		/// Builds the bolt grid on the secondary leg. The horizontal set-out is measured from the
		/// heel and shifted for skew by the web half-thickness. The result is null when that side
		/// is welded or has no bolts.
		/// </summary>
		private void getBoltPatternOnSecBeam(out JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData)
		{
			AstSTEELAUTOMATIONLib.IVector3d vDir1 = ((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis;
			AstSTEELAUTOMATIONLib.IVector3d vDir2 = ((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1]).PhysicalCSMid.XAxis;
			// The skew is the deviation of the two beam axes from perpendicular. Perpendicular
			// beams give 0, and beams at 60 degrees give 30 degrees.
			double dAngle = Math.Abs(Math.PI / 2 - vDir1.GetAngle(vDir2));
			// Parallel axes would make the skew a right angle, where the tangent is unbounded, so
			// that case is treated as no skew.
			if (JointDesignUtils.Utils.Equals(dAngle, Math.PI / 2))
				dAngle = 0.0;

			// For example, a 30-degree skew with a 10 web gives tan(30°) × 5, about 2.89, which is
			// subtracted from both horizontal end distances.
			double dIntersectionDistOffset = Math.Tan(dAngle) * m_ProfilesData[1].tw / 2.0;

			double dHorizSetOutStart = JointDesignUtils.Utils.getJointParameter(m_joint, "SecHorizBackMark", (JointDesignUtils.Utils.getUnitDependentValue(m_joint, 65.0, 63.5)));
			if ((int)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizSetOutSec", 0) == 1)
				dHorizSetOutStart += fillerData.dCutBack;

			// Stagger mode 4 drops one first-group row. Since fillerData is a copy, only this
			// pattern sees the reduced count.
			if (fillerData.nBoltStagger == 4)
			{
				fillerData.nGr1NoLines = fillerData.nGr1NoLines - 1;
			}

			double dAnglePlusWeldLegLength = m_dfLegLengthOnSec;

			// The far-end distance is the leg length minus the start distance and the bolt
			// spacings. For example, leg 75, start 65 and one bolt leave 10.
			double dHorizSetOut = dAnglePlusWeldLegLength - dHorizSetOutStart - ((fillerData.nHorizNoBoltsSec - 1) * fillerData.dHorizIntermedDistSec);
			dHorizSetOut -= dIntersectionDistOffset;
			dHorizSetOutStart -= dIntersectionDistOffset;


			// Rows are the two vertical groups combined, and columns are the horizontal bolts on
			// the secondary leg.
			BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, (fillerData.nGr1NoLines + fillerData.nGr2NoLines), fillerData.nHorizNoBoltsSec, fillerData.dBoltDiameter, 2);
			BoltPattern.evT = fillerData.dGr1VertStartDist;
			// Row gaps from index 1 hold the first group's spacing. The second group's start
			// distance and spacing follow, and the last slot holds the end distance. Three
			// first-group rows at 75 with end 50 give gaps 75, 75, 50 from index 1 on.
			for (int i = 1; i < fillerData.nGr1NoLines; i++) BoltPattern.IntermedDistRows[i] = fillerData.dGr1VertIntermedDist;

			if (fillerData.nGr2NoLines > 0)
			{
				BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
				for (int i = 1; i < fillerData.nGr2NoLines; i++) BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + i] = fillerData.dGr2VertIntermedDist;
			}
			BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;

			// Column gaps run from the start distance, through the spacings, to the remaining far
			// distance in the last slot.
			BoltPattern.ehL = dHorizSetOutStart;
			for (int i = 1; i < fillerData.nHorizNoBoltsSec; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dHorizIntermedDistSec;
			BoltPattern.IntermedDistCols[fillerData.nHorizNoBoltsSec] = dHorizSetOut;

			// Hole index 0 is slotted for secondary slot values 2 or 3, and index 1 for 1 or 3.
			// Any other index gets a round hole of bolt diameter plus tolerance.
			for (int i = 0; i < 2; i++)
			{
				if (((i == 0 && (fillerData.nSecSlottedPart == 2 || fillerData.nSecSlottedPart == 3)) || (i == 1 && (fillerData.nSecSlottedPart == 1 || fillerData.nSecSlottedPart == 3))))
				{
					// Direction 0 lengthens the hole horizontally and offsets it horizontally. Any
					// other direction does the same vertically.
					if (fillerData.nSecSlotDirection == 0)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSecSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSecSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0.0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSecSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0.0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSecSlotOffset;
					}
				}
				else
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0;
					BoltPattern.Hole.VertOffset[i] = 0;
				}
			}

			// WeldedAt 2 or 3 welds the secondary side, so no pattern is returned. An empty grid
			// is also returned as null.
			if (fillerData.nWeldedAt == 2 || fillerData.nWeldedAt == 3 || fillerData.nGr1NoLines + fillerData.nGr2NoLines == 0 || fillerData.nHorizNoBoltsSec == 0)
			{
				BoltPattern = null;
			}
		}

		/// <summary>
		/// Builds the bolt grid on the main-beam leg. Its set-out is derived from the back mark and
		/// corrected for the secondary web thickness, clearance and skew angle.
		/// </summary>
		private void getBoltPatternOnMainBeam(out JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData)
		{
			double dAngleLeft, dAngleRight;
			double dAngleSmaller = getAngles(out dAngleLeft, out dAngleRight);

			double dHorizSetOut = JointDesignUtils.Utils.getJointParameter(m_joint, "MainHorizBackMark", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 100.0, 101.6));
			if (fillerData.nHorizSetOutMain == 1)
			{
				// With HorizSetOutMain 1, the back mark is reduced by the secondary web width
				// along the skew and then halved. For example, 100 and a web of 10 at 90 degrees
				// give (100 − 10) × 0.5 = 45.
				dHorizSetOut = (dHorizSetOut - m_ProfilesData[1].tw * (1.0 / Math.Sin(dAngleSmaller))) * 0.5;
			}
			// The clearance is widened by the skew. At 90 degrees it is subtracted as given, and
			// at 30 degrees it is doubled.
			if (!JointDesignUtils.Utils.Equals(fillerData.dSecClearance, 0.0))
				dHorizSetOut -= fillerData.dSecClearance / Math.Sin(dAngleSmaller);

			// Stagger mode 3 drops one first-group row from this pattern only, because fillerData
			// is a copy.
			if (fillerData.nBoltStagger == 3)
			{
				fillerData.nGr1NoLines = fillerData.nGr1NoLines - 1;
			}

			double dAnglePlusWeldLegLength = m_dfLegLengthOnMain;

			// For example, leg 75, set-out 45 and one bolt give an end distance of 30 at the start
			// of the row of columns.
			double dHorizSetOutEnd = dAnglePlusWeldLegLength - dHorizSetOut - ((fillerData.nHorizNoBolts - 1) * fillerData.dHorizIntermedDist);

			BoltPattern = new JointDesignUtils.RectangularBoltPattern(m_DesignSystem, (fillerData.nGr1NoLines + fillerData.nGr2NoLines), fillerData.nHorizNoBolts, fillerData.dBoltDiameter, 2);
			BoltPattern.evT = fillerData.dGr1VertStartDist;
			for (int i = 1; i < fillerData.nGr1NoLines; i++) BoltPattern.IntermedDistRows[i] = fillerData.dGr1VertIntermedDist;

			if (fillerData.nGr2NoLines > 0)
			{
				BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
				for (int i = 1; i < fillerData.nGr2NoLines; i++) BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + i] = fillerData.dGr2VertIntermedDist;
			}
			BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;

			// Here the start slot holds the computed end distance and the last gap holds the
			// set-out, which is the reverse of the secondary pattern's ordering.
			BoltPattern.ehL = dHorizSetOutEnd;
			for (int i = 1; i < fillerData.nHorizNoBolts; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dHorizIntermedDist;
			BoltPattern.IntermedDistCols[fillerData.nHorizNoBolts] = dHorizSetOut;

			for (int i = 0; i < 2; i++)
			{
				if (((i == 0 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)) || (i == 1 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3))))
				{
					if (fillerData.nSlotDirection == 0)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0.0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0.0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
					}
				}
				else
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0;
					BoltPattern.Hole.VertOffset[i] = 0;
				}
			}

			// WeldedAt 1 or 3 welds the main side, so no pattern is returned. An empty grid also
			// yields null.
			if (fillerData.nWeldedAt == 1 || fillerData.nWeldedAt == 3 || fillerData.nGr1NoLines + fillerData.nGr2NoLines == 0 || fillerData.nHorizNoBolts == 0)
			{
				BoltPattern = null;
			}
		}

		/// <summary>
		/// Derives the main-beam edge distances from the pattern sums and the rotation test. A
		/// rotated main beam gets top and bottom distances. Otherwise the bolts are centred across
		/// the profile height and flagged as a column situation.
		/// </summary>
		private void getEdgeDistancesOnMain(JointDesignUtils.RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			dLeftOff = 0.0;
			dTopOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true);
			dBottomOff = 0.0;
			bColumnSituation = false;

			double dRowsMaxLength = 0.0;
			double dColsMaxLength = 0.0;
			// The summed column gaps and row gaps give the full pattern width and height,
			// including their end distances.
			for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
			{
				dColsMaxLength += BoltPattern.IntermedDistCols[i];
			}
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
				dRowsMaxLength += BoltPattern.IntermedDistRows[i];
			}

			AstSTEELAUTOMATIONLib.Beam beam1 = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.Beam beam2 = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1];

			bool bRotation;
			JointDesignUtils.Utils.isMainBeamRotated(beam1, beam2, out bRotation, true);

			if (bRotation)
			{
				// For example, height 400, rows summing 250 and a top offset of 75 leave 75 at the
				// bottom.
				dBottomOff = m_ProfilesData[0].H - dRowsMaxLength - dTopOff;
				return;
			}
			else
			{
				dTopOff = 0.0;
				// For example, height 300 and columns summing 75 give (300 − 75) / 2 = 112.5 on
				// each side.
				dLeftOff = (m_ProfilesData[0].H - dColsMaxLength) / 2.0;
				bColumnSituation = true;
				return;
			}
		}

		/// <summary>
		/// Returns the distance from the beam's top to the first bolt row. VertSetOut 0 takes the
		/// set-out distance as it is, 1 subtracts the top edge distance, and 2 centres the pattern.
		/// Any other value leaves 0.
		/// </summary>
		private double getBoltRowsStartDistOffsetToBeam(JointFillerData fillerData, JointDesignUtils.RectangularBoltPattern BoltPattern, bool bMainBeam)
		{
			double dTopOff = 0.0;
			if (bMainBeam)
			{
				switch (fillerData.nVertLayout)
				{
					case 0: dTopOff = fillerData.dVertSetOutDist; break;
					case 1: dTopOff = fillerData.dVertSetOutDist - BoltPattern.evT; break;
					case 2:
						{
							if (BoltPattern != null)
							{
								// For example, height 400, spacing 75, three rows and top edge 50
								// give 200 − 75 − 50 = 75.
								dTopOff = m_ProfilesData[0].H / 2.0 - BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2.0 - BoltPattern.evT;
							}
							else
							{
								dTopOff = m_ProfilesData[0].H / 2.0;
							}
							break;
						}
				}
				//additionnal offset is used when the two beam are not at the same height, 
				//the method computes the offset of the bolt rows for the main beam giving the offset of 
				//the bolts rows of the secondary beam.
				dTopOff += JointDesignUtils.Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.Beam, m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.Beam, fillerData.dCutBack);
			}
			else
			{
				// On the secondary beam, layouts 0 and 1 measure below the top cope, so the cope
				// depth is subtracted.
				switch (fillerData.nVertLayout)
				{
					case 0: dTopOff = fillerData.dVertSetOutDist - m_dfTopCopeDepth; break;
					case 1: dTopOff = fillerData.dVertSetOutDist - (BoltPattern != null ? BoltPattern.evT : 0.0) - m_dfTopCopeDepth; break;
					case 2:
					{
						if (BoltPattern != null)
						{
							// For example, height 300 and a pattern of 250 overall leave (300 −
							// 250) / 2 = 25 above it.
							dTopOff = (m_ProfilesData[1].H - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB))/2.0;
						}
						else
						{
							dTopOff = m_ProfilesData[1].H / 2.0;
						}
						break;
					}
				}
			}

			return dTopOff;
		}

		/// <summary>
		/// Returns the smaller angle between the beam axes, and both side angles. For example, 60
		/// degrees gives left 60, right 120 and smaller 60. A single angle on one side clears the
		/// other side's value and forces that side's angle.
		/// </summary>
		private double getAngles(out double dAngleLeft, out double dAngleRight)
		{
			double dAngleSmaller = 0.0;
			dAngleLeft = 0.0;
			dAngleRight = 0.0;

			AstSTEELAUTOMATIONLib.Beam beam1 = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.Beam beam2 = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1];

			dAngleLeft = beam1.PhysicalCSMid.XAxis.GetAngle(beam2.PhysicalCSMid.XAxis);
			dAngleRight = Math.PI - dAngleLeft;

			dAngleSmaller = Math.Min(dAngleLeft, dAngleRight);

			// NoAngles is read from the joint directly here, not from fillerData. It means the
			// same parameter.
			int nNoAngles = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NoAngles", 0);
			if (nNoAngles == 1)
			{
				dAngleRight = 0.0;
				dAngleSmaller = dAngleLeft;
			}
			else if (nNoAngles == 2)
			{
				dAngleLeft = 0.0;
				dAngleSmaller = dAngleRight;
			}

			return dAngleSmaller;
		}

		/// <summary>
		/// Picks two main-beam directions for projecting forces, based on how the reference
		/// direction, perpendicular to the main face toward the secondary, sits against the main
		/// beam's axes.
		/// </summary>
		private void computeAxis(AstSTEELAUTOMATIONLib.Beam mainBeam, AstSTEELAUTOMATIONLib.Beam secBeam, out AstSTEELAUTOMATIONLib.IVector3d vDir1, out AstSTEELAUTOMATIONLib.IVector3d vDir2)
		{
			// determine the beam axes which will be used as vDir1 and vDir2
			AstSTEELAUTOMATIONLib.IPlane facePlaneMainToSec;
			JointDesignUtils.Utils.getBeamFacePlane(mainBeam, secBeam, out facePlaneMainToSec);
			AstSTEELAUTOMATIONLib.IVector3d vRefFacePlaneMain_PerpToSec;
			JointDesignUtils.Utils.getAxisDirWithRefPoint(facePlaneMainToSec.PointOnPlane, secBeam, out vRefFacePlaneMain_PerpToSec);

			AstSTEELAUTOMATIONLib.IVector3d vMainXAxis = mainBeam.PhysicalCSMid.XAxis;
			// the axis along the section's height (the beam's Z) and the one across it
			AstSTEELAUTOMATIONLib.IVector3d vMainYAxis = mainBeam.PhysicalCSMid.ZAxis;
			AstSTEELAUTOMATIONLib.IVector3d vMainZAxis = mainBeam.PhysicalCSMid.YAxis;

			// Each angle is folded into the range 0 to 90 degrees, so that opposite vectors count
			// as the same direction.
			double dAngleOnYAxis = vMainYAxis.GetAngle(vRefFacePlaneMain_PerpToSec);
			if (dAngleOnYAxis > Math.PI / 2.0)
				dAngleOnYAxis = Math.PI - dAngleOnYAxis;

			double dAngleOnXAxis = vMainXAxis.GetAngle(vRefFacePlaneMain_PerpToSec);
			if (dAngleOnXAxis > Math.PI / 2.0)
				dAngleOnXAxis = Math.PI - dAngleOnXAxis;

			double dMaxAngle = Math.Max(dAngleOnYAxis, dAngleOnXAxis);

			vDir1 = new DSCGEOMCOMLib.Vector3dClass();
			vDir2 = new DSCGEOMCOMLib.Vector3dClass();
			// When the reference lies further from the section axis than from the length axis, the
			// section height and width axes are used. Otherwise the length and height axes are
			// used.
			if (dMaxAngle > dAngleOnXAxis)
			{
				vDir1.setFrom(vMainYAxis);
				vDir2.setFrom(vMainZAxis);
			}
			else
			{
				vDir1.setFrom(vMainXAxis);
				vDir2.setFrom(vMainYAxis);
			}
		}

		/// <summary>
		/// Loads everything the checks read: the design system, report and steel options, per-case
		/// forces and their projections, profile data for both beams, the angle material, and the
		/// angle dimensions.
		/// </summary>
		private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			bShowLoadCaseName = true;

			m_DesignSystem = JointDesignUtils.DesignSystem.DesignSystem_SI;
			JointDesignUtils.Utils.getDesignSystem(m_joint, ref m_DesignSystem);

			// Each option comes from module-specific data stored on the joint, with the given
			// fallback. The report options fall back to application defaults.
			m_BoltThreadCondition = (eBoltThreadCondition)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
			m_ConclusionReportFormat = (JointDesignUtils.eTextReportFormat)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(
				m_joint, this, "ConclusionReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DetailedReportFormat = (JointDesignUtils.eDetailedReportFormat)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(
				m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			m_StandardEN = (eStandardEN)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
			m_Steel = (eSteel)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
			m_DisplayOptions = (AstDocReport.eDisplayOptions)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(
				m_joint, this, "DisplayOptions", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

			// Replaces the one-element arrays from the constructor. The per-case arrays have
			// m_sCaseName's length from here on.
			JointDesignUtils.Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
													  out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);

			// The projection arrays are sized to match the load cases before the loop below
			// indexes them.
			m_dfN_proj = new double[m_sCaseName.Length];
			m_dfV_proj = new double[m_sCaseName.Length];
			m_dfN_projOnMain = new double[m_sCaseName.Length];
			m_dfV_projOnMain = new double[m_sCaseName.Length];

			// A single case whose name begins with "SimpleMax" sets bShowLoadCaseName to false.
			if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
				bShowLoadCaseName = false;

			AstSTEELAUTOMATIONLib.Beam beam1 = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.Beam beam2 = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1];
			AstSTEELAUTOMATIONLib.IVector3d vDir1, vDir2;
			computeAxis(beam1, beam2, out vDir1, out vDir2);
			bool bRotationOnMain;
			// The arguments are in secondary-then-main order, the same order computeCopeData uses
			// for its secondary rotation flag.
			JointDesignUtils.Utils.isMainBeamRotated(beam2, beam1, out bRotationOnMain, true);

			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				double signOfMain, dExtra1, dExtra2, dExtra3;
				JointDesignUtils.Utils.getCombinedForcesDataAtMainWithRef(beam1, beam2, null, m_dfN[i], m_dfV[i], 0, 0, vDir1, vDir2,
					out m_dfN_projOnMain[i], out m_dfV_projOnMain[i], out signOfMain, out dExtra1, out dExtra2, out dExtra3);
				// When that flag is set, the axial force on the main beam is zeroed. Otherwise the
				// raw shear replaces the projected shear, so only one projected component survives
				// in each case.
				if(bRotationOnMain)
				{
					m_dfN_projOnMain[i] = 0.0;
				}
				else
				{
					m_dfV_projOnMain[i] = m_dfV[i];
				}
				JointDesignUtils.Utils.getCombinedForcesDataAtMain(beam1, beam2, null, m_dfN[i], m_dfV[i], 0, 0, out m_dfN_proj[i], out m_dfV_proj[i], out signOfMain, out dExtra1, out dExtra2, out dExtra3);
			}

			AstSTEELAUTOMATIONLib.IPoint3d ptIntersection;
			// The main beam's profile data is taken at this intersection point. The secondary
			// beam's uses its own reference point below.
			JointDesignUtils.Utils.getIntersectionPoint(m_joint.InputObjects, out ptIntersection, null);

			m_ProfilesData = new JointDesignUtils.ProfileData[2];
			for (int nSide = 0; nSide < 2; ++nSide)
			{
				if (nSide == 0)
				{
					m_ProfilesData[nSide] = new JointDesignUtils.ProfileData((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[nSide], ptIntersection);
				}
				else
				{
					// The secondary reference point is the last intersection, sorted along the cut
					// Z axis, of the cut origin's Z line with the main beam's physical body. When
					// there is none, the cut origin is used.
					AstSTEELAUTOMATIONLib.ICS3d cs = null;
					AstSTEELAUTOMATIONLib.eBeamEnd be = default(AstSTEELAUTOMATIONLib.eBeamEnd);
					((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[nSide]).getCutOuterCS(true, (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0], -1, ref cs, ref be, true);
					AstSTEELAUTOMATIONLib.ILine3d line = new DSCGEOMCOMLib.Line3dClass();
					line.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
					AstSTEELAUTOMATIONLib.IPoint3dArray pts = (m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.Beam).getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.kBCtxtPhysicalSimple).intersectWithLine(line);
					if (pts.Count > 0)
						JointDesignUtils.Utils.SortPoints(ref pts, cs.ZAxis);
					AstSTEELAUTOMATIONLib.IPoint3d point = new DSCGEOMCOMLib.Point3dClass();
					point.setFrom(cs.Origin);
					if (pts.Count  != 0)
						point.setFrom(pts[pts.Count  - 1]);
					m_ProfilesData[nSide] = new JointDesignUtils.ProfileData((AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[nSide], point);
				}
			}

			// The default material applies unless a created FoldedCleat#1 or #2 object is found
			// while checking. The first match wins.
			m_AngleMaterial = new JointDesignUtils.Material(JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
			if(bUsedForChecking)
			{
				for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
				{
					string sRole = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
					if (sRole == "FoldedCleat#1" || sRole == "FoldedCleat#2")
					{
						m_AngleMaterial = new JointDesignUtils.Material(((AstSTEELAUTOMATIONLib.EqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						break;
					}
				}
			}
			getAngleData();
		}

		/// <summary>
		/// Reads the main and secondary leg lengths and the thickness, each with a metric or
		/// imperial default chosen by the joint's units.
		/// </summary>
		private void getAngleData()
		{
			m_dfLegLengthOnMain = JointDesignUtils.Utils.getJointParameter(m_joint, "MainLegLength", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
			m_dfLegLengthOnSec = JointDesignUtils.Utils.getJointParameter(m_joint, "SecLegLength", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
			m_dfAngleThickness = JointDesignUtils.Utils.getJointParameter(m_joint, "AngleThickness", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
		}

		/// <summary>
		/// A given angle length is used only when it is positive and WeldedAt is 3. Otherwise the
		/// length is rebuilt from the vertical bolt layout.
		/// </summary>
		private void computeAngleLength(JointFillerData fillerData)
		{
			m_dfAngleLength = fillerData.dAngleLength;
			int nGeoType = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldedAt", 0);
			// For example, end 50, three rows at 75 and start 50 give 50 + 150 + 50 = 250, with no
			// second group.
			if (m_dfAngleLength < 1.0e-6 || nGeoType != 3)
			{
				m_dfAngleLength = fillerData.dVertEdgeDistEnd;

				if (fillerData.nGr1NoLines > 0)
				{
					m_dfAngleLength = m_dfAngleLength + (fillerData.nGr1NoLines - 1) * fillerData.dGr1VertIntermedDist + fillerData.dGr1VertStartDist;
				}
				if (fillerData.nGr2NoLines > 0)
				{
					m_dfAngleLength = m_dfAngleLength + (fillerData.nGr2NoLines - 1) * fillerData.dGr2VertIntermedDist + fillerData.dGr2VertStartDist;
				}

				// Stagger modes 1 and 2 add half of each group's spacing. For the example above
				// that is 250 + 37.5 = 287.5.
				if (fillerData.nBoltStagger == 1 || fillerData.nBoltStagger == 2)
				{
					if (fillerData.nGr1NoLines > 0)
					{
						m_dfAngleLength = m_dfAngleLength + fillerData.dGr1VertIntermedDist / 2;
					}
					if (fillerData.nGr2NoLines > 0)
					{
						m_dfAngleLength = m_dfAngleLength + fillerData.dGr2VertIntermedDist / 2;
					}
				}
			}
		}

		/// <summary>
		/// Computes the top and bottom cope sizes of the secondary beam. It adjusts the joint
		/// values by the main-beam geometry, zeroes unused copes, and clamps negative results to
		/// zero.
		/// </summary>
		private void computeCopeData(JointFillerData fillerData)
		{
			AstSTEELAUTOMATIONLib.Beam mainBeam = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.Beam secBeam = (AstSTEELAUTOMATIONLib.Beam)m_joint.InputObjects[1];
			double dMainProfHeight = m_ProfilesData[0].H;
			double dMainProfWidth = m_ProfilesData[0].W;
			double dMainProfWT = m_ProfilesData[0].tw;
			double dMainProfFT = m_ProfilesData[0].tf;
			double dSecProfHeight = m_ProfilesData[1].H;
			double dSecProfFT = m_ProfilesData[1].tf;
			double dSecProfRT = m_ProfilesData[1].R;

			m_dfTopCopeLength = JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
			m_dfTopCopeDepth = JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
			m_dfBottomCopeLength = JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
			m_dfBottomCopeDepth = JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);

			bool bMainBeamRotation;
			JointDesignUtils.Utils.isMainBeamRotated(mainBeam, secBeam, out bMainBeamRotation, true);
			bool bSecBeamRotation;
			JointDesignUtils.Utils.isMainBeamRotated(secBeam, mainBeam, out bSecBeamRotation, true);
			// Length setting 1 adds half the flange outstand and removes the cut-back. For
			// example, 5 + (200 − 10) / 2 − 10 = 90. Setting 2 subtracts half the web and the
			// cut-back.
			switch (fillerData.nTopCopeSetting4Length)
			{
				case 1: m_dfTopCopeLength += (dMainProfWidth - dMainProfWT) / 2.0 - fillerData.dCutBack; break;
				case 2: m_dfTopCopeLength -= dMainProfWT / 2.0 + fillerData.dCutBack; break;
			}
			switch (fillerData.nBottomCopeSetting4Length)
			{
				case 1: m_dfBottomCopeLength += (dMainProfWidth - dMainProfWT) / 2.0 - fillerData.dCutBack; break;
				case 2: m_dfBottomCopeLength -= dMainProfWT / 2.0 + fillerData.dCutBack; break;
			}

			AstSTEELAUTOMATIONLib.IVector3d vDirAngle, vDirAngleX, vDirAngleY;
			JointDesignUtils.Utils.getAngleDirections(mainBeam, secBeam, out vDirAngle, out vDirAngleX, out vDirAngleY);
			double dVertialMiddleOffset = JointDesignUtils.Utils.getVerticalMiddleOffset(mainBeam, secBeam, vDirAngle);

			//Determine cope parameters values
			if (JointDesignUtils.Utils.autoCopeDoSomething(mainBeam, secBeam, vDirAngle, fillerData.nTopCope, fillerData.nTopCopeSetting4Depth, m_dfTopCopeDepth))
			{
				// The depth is adjusted only when both the main and secondary rotation flags are
				// set.
				if (bMainBeamRotation)
				{
					if (!bMainBeamRotation || bSecBeamRotation)
					{
						switch (fillerData.nTopCopeSetting4Depth)
						{
							case 0: m_dfTopCopeDepth += -(dMainProfHeight - dSecProfHeight) / 2.0 - dVertialMiddleOffset; break;
							// For example, heights 400 and 300, a flange of 15 and no offset give
							// 10 − 50 + 15 = −25, which the clamp below turns into 0.
							case 1: m_dfTopCopeDepth += -(dMainProfHeight - dSecProfHeight) / 2.0 + dMainProfFT - dVertialMiddleOffset; break;
							// Setting 3 replaces the depth with the secondary flange thickness
							// plus its root radius.
							case 3: m_dfTopCopeDepth = dSecProfFT + dSecProfRT; break;
						}
					}
				}
			}
			else
			{
				// When no cope is needed on this side, both its length and depth are zeroed.
				m_dfTopCopeDepth = 0.0;
				m_dfTopCopeLength = 0.0;
			}

			// The bottom cope is tested in the opposite vertical direction. The offset also enters
			// the bottom formulas with the opposite sign.
			vDirAngle.Multiply(-1);
			if (JointDesignUtils.Utils.autoCopeDoSomething(mainBeam, secBeam, vDirAngle, fillerData.nBottomCope, fillerData.nBottomCopeSetting4Depth, m_dfBottomCopeDepth))
			{
				if (bMainBeamRotation)
				{
					if (!bMainBeamRotation || bSecBeamRotation)
					{
						switch (fillerData.nBottomCopeSetting4Depth)
						{
							case 0: m_dfBottomCopeDepth += -(dMainProfHeight - dSecProfHeight) / 2.0 + dVertialMiddleOffset; break;
							case 1: m_dfBottomCopeDepth += -(dMainProfHeight - dSecProfHeight) / 2.0 + dMainProfFT + dVertialMiddleOffset; break;
							case 3: m_dfBottomCopeDepth = dSecProfFT + dSecProfRT; break;
						}
					}
				}
			}
			else
			{
				m_dfBottomCopeDepth = 0.0;
				m_dfBottomCopeLength = 0.0;
			}
			// Without both rotations set, a cope value of 0 forces that cope to zero, whatever was
			// computed above.
			if (!bMainBeamRotation || (bMainBeamRotation && !bSecBeamRotation))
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
			// Cope values other than 0 and 1 disable that cope.
			if (fillerData.nTopCope != 0 && fillerData.nTopCope != 1)
			{
				m_dfTopCopeLength = 0.0;
				m_dfTopCopeDepth = 0.0;
			}
			if (fillerData.nBottomCope != 0 && fillerData.nBottomCope != 1)
			{
				m_dfBottomCopeLength = 0.0;
				m_dfBottomCopeDepth = 0.0;
			}

			// Negative results from the adjustments above are clamped to zero, so later checks can
			// rely on non-negative cope sizes.
			if (m_dfTopCopeLength < 0.0)
				m_dfTopCopeLength = 0.0;
			if (m_dfTopCopeDepth < 0.0)
				m_dfTopCopeDepth = 0.0;
			if (m_dfBottomCopeLength < 0.0)
				m_dfBottomCopeLength = 0.0;
			if (m_dfBottomCopeDepth < 0.0)
				m_dfBottomCopeDepth = 0.0;

			// Flips the direction vector back to its orientation as returned by
			// getAngleDirections.
			vDirAngle.Multiply(-1);
		}

		/// <summary>
		/// Computes the inertia of a C-shaped weld outline. The vertical run of length
		/// dWeldLenRight sits on x = 0 with the weld thickness outside it, and the top and bottom
		/// arms extend along x. Ixy and the last output point are discarded.
		/// </summary>
		private void computeInertiaMomentsForWeldAtSecondary(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick, out double dIx, out double dIy)
		{
			dIx = 0.0;
			dIy = 0.0;
			double dIxy;
			//WELD POLYGON
			DSCGEOMCOMLib.Point3d PtWT = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWRT = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWRB = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWB = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWLB = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWLBo = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWLTo = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d PtWTo = new DSCGEOMCOMLib.Point3dClass();

			((DSCGEOMCOMLib.Point3d)PtWT).Create(dWeldLenTop, dWeldLenRight, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWRT).Create(0.0, dWeldLenRight, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWRB).Create(0.0, 0.0, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWB).Create(dWeldLenBottom, 0.0, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWLB).Create(dWeldLenBottom, -dWeldThick, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWLBo).Create(-dWeldThick, -dWeldThick, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWLTo).Create(-dWeldThick, dWeldLenRight + dWeldThick, 0.0);
			((DSCGEOMCOMLib.Point3d)PtWTo).Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0.0);

			// The eight vertices trace the outer boundary: the inner edge at x = 0, the arms
			// ending at the given lengths, and a band of weld thickness around the outside.
			DSCGEOMCOMLib.AugPolygon3dClass Polygon3dWeldTop = new DSCGEOMCOMLib.AugPolygon3dClass();
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWT);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWRT);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWRB);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWB);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWLB);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWLBo);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWLTo);
			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).AppendVertex(PtWTo);

			((DSCGEOMCOMLib.AugPolygon3d)Polygon3dWeldTop).GetMomentsOfInertia(out dIx, out dIy, out dIxy, out PtWT);


		}

		/// <summary>
		/// Fills the struct from the joint parameters. Where a parameter is missing, it uses a
		/// fixed default, a unit-dependent metric or imperial value, or an application default.
		/// </summary>
		private void readFillerData(out JointFillerData fillerData)
		{
			fillerData = new JointFillerData();

			fillerData.dAngleLength = JointDesignUtils.Utils.getJointParameter(m_joint, "AngleLength", 0.0);
			fillerData.dHoleTolerance = JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
			fillerData.dBoltDiameter = JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsDiameter", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
			fillerData.sBoltsStandard = JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsStandard", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
			fillerData.sBoltsMaterial = JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsMaterial", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
			fillerData.sBoltsAssembly = JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsSet", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
			fillerData.dMainClearance = JointDesignUtils.Utils.getJointParameter(m_joint, "MainClearance", 0);
			// The cut-back is read early because the secondary start distance below may add it.
			fillerData.dCutBack = JointDesignUtils.Utils.getJointParameter(m_joint, "CutBack", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 10.0, 12.7));
			fillerData.dGr1VertStartDist = JointDesignUtils.Utils.getJointParameter(m_joint, "VertEdgeDist", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
			fillerData.dGr2VertStartDist = JointDesignUtils.Utils.getJointParameter(m_joint, "VertDistToFirstGr", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
			// Bolt counts come back as doubles and are cast to int, which truncates any fractional
			// part.
			fillerData.nGr1NoLines = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
			fillerData.dGr1VertIntermedDist = JointDesignUtils.Utils.getJointParameter(m_joint, "VertSpacingGr1", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
			fillerData.nGr2NoLines = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
			fillerData.dGr2VertIntermedDist = JointDesignUtils.Utils.getJointParameter(m_joint, "VertSpacingGr2", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
			fillerData.nBoltStagger = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BoltsStagger", 0);
			fillerData.dVertEdgeDistEnd = JointDesignUtils.Utils.getJointParameter(m_joint, "VertEndDist", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

			fillerData.nHorizNoBolts = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
			fillerData.dHorizIntermedDist = JointDesignUtils.Utils.getJointParameter(m_joint, "MainHorizSpacing", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 50.0, 50.8));
			fillerData.dSecClearance = JointDesignUtils.Utils.getJointParameter(m_joint, "SecClearance", 0.0);
			fillerData.nHorizSetOutMain = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizSetOutMain", 1);

			fillerData.dHorizEdgeDistStartSec = JointDesignUtils.Utils.getJointParameter(m_joint, "SecHorizBackMark", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 65.0, 63.5));
			// HorizSetOutSec 1 measures the secondary start distance from the cut-back end, as
			// getBoltPatternOnSecBeam also does.
			if ((int)JointDesignUtils.Utils.getJointParameter(m_joint, "HorizSetOutSec", 0) == 1)
				fillerData.dHorizEdgeDistStartSec += fillerData.dCutBack;
			fillerData.nHorizNoBoltsSec = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NoBoltsSecHoriz", 1);
			fillerData.dHorizIntermedDistSec = JointDesignUtils.Utils.getJointParameter(m_joint, "SecHorizSpacing", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));

			// VertSetOut selects the layout case used by getBoltRowsStartDistOffsetToBeam.
			fillerData.nVertLayout = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "VertSetOut", 0);
			fillerData.dVertSetOutDist = JointDesignUtils.Utils.getJointParameter(m_joint, "VertSetOutDist", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 75.0, 76.2));
			fillerData.nBoltsAlignment = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "AlignToSlope", 0);
			fillerData.nSlottedPart = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "MainSlottedParts", 0);
			fillerData.nSlotDirection = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "MainSlotDirection", 0);
			fillerData.dSlotOffset = JointDesignUtils.Utils.getJointParameter(m_joint, "MainSlotOffset", 0.0);
			fillerData.dSlotLength = JointDesignUtils.Utils.getJointParameter(m_joint, "MainSlotLength", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

			fillerData.nSecSlottedPart = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "SecSlottedParts", 0);
			fillerData.nSecSlotDirection = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "SecSlotDirection", 0);
			fillerData.dSecSlotOffset = JointDesignUtils.Utils.getJointParameter(m_joint, "SecSlotOffset", 0.0);
			fillerData.dSecSlotLength = JointDesignUtils.Utils.getJointParameter(m_joint, "SecSlotLength", JointDesignUtils.Utils.getUnitDependentValue(m_joint, 50.0, 50.8));

			fillerData.nTopCope = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCope", 0);
			fillerData.nBottomCope = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCope", 0);
			fillerData.nTopCopeSetting4Length = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
			fillerData.nTopCopeSetting4Depth = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
			fillerData.nBottomCopeSetting4Length = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
			fillerData.nBottomCopeSetting4Depth = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

			// NoAngles and WeldedAt decide which checks run and how parts and bolts are counted.
			fillerData.nNoAngles = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "NoAngles", 0);
			fillerData.nWeldedAt = (int)JointDesignUtils.Utils.getJointParameter(m_joint, "WeldedAt", 0);
			fillerData.dWeldThicknessMain = JointDesignUtils.Utils.getJointParameter(m_joint, "WeldSizeMain", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
			fillerData.dWeldThicknessSec = JointDesignUtils.Utils.getJointParameter(m_joint, "WeldSizeSec", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness"));
		}

		/// <summary>
		/// Lists the bolt groups for the report summary. Main-side bolts appear when that side is
		/// bolted, and secondary-side bolts likewise. Groups with a zero count are left out.
		/// </summary>
		private System.Collections.Generic.List<JointDesignUtils.BoltInfo> GetBoltProperties(JointFillerData fillerData)
		{
			System.Collections.Generic.List<JointDesignUtils.BoltInfo> list = new System.Collections.Generic.List<JointDesignUtils.BoltInfo>();
			int nWeldedAt = (fillerData.nWeldedAt);//0 = Bolted to both sides, 1 = Bolted to secondary beam, 2 = Bolted to main beam, 3 = Welded to both sides
			if (nWeldedAt == 0 || nWeldedAt == 2)
			{
				JointDesignUtils.BoltInfo thisBinfo = new JointDesignUtils.BoltInfo();
				thisBinfo.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(3);
				thisBinfo.BoltType = fillerData.sBoltsStandard;
				thisBinfo.Diameter = fillerData.dBoltDiameter;
				// With two angles the count doubles. For example, 1 column × 3 rows × 2 = 6 bolts.
				thisBinfo.Number = fillerData.nHorizNoBolts * (fillerData.nGr1NoLines + fillerData.nGr2NoLines) * (fillerData.nNoAngles == 0 ? 2 : 1);
				thisBinfo.Grade = fillerData.sBoltsMaterial;
				thisBinfo.Assembly = fillerData.sBoltsAssembly;
				thisBinfo.HoleDiameter = fillerData.dHoleTolerance;
				double dArea;
				JointDesignUtils.Utils.getBoltTensileStressArea(thisBinfo.BoltType, thisBinfo.Diameter, out dArea);
				thisBinfo.Area = dArea;
				if (thisBinfo.Number != 0)
					list.Add(thisBinfo);
			}
			if (nWeldedAt == 0 || nWeldedAt == 1)
			{
				JointDesignUtils.BoltInfo thisBinfo2Sec = new JointDesignUtils.BoltInfo();
				thisBinfo2Sec.Name = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getBoltName(4);
				thisBinfo2Sec.BoltType = fillerData.sBoltsStandard;
				thisBinfo2Sec.Diameter = fillerData.dBoltDiameter;
				// The secondary count is not doubled for two angles. For example, 1 column × 3
				// rows = 3 bolts.
				thisBinfo2Sec.Number = fillerData.nHorizNoBoltsSec * (fillerData.nGr1NoLines + fillerData.nGr2NoLines);
				thisBinfo2Sec.Grade = fillerData.sBoltsMaterial;
				thisBinfo2Sec.Assembly = fillerData.sBoltsAssembly;
				thisBinfo2Sec.HoleDiameter = fillerData.dHoleTolerance;
				double dArea;
				JointDesignUtils.Utils.getBoltTensileStressArea(thisBinfo2Sec.BoltType, thisBinfo2Sec.Diameter, out dArea);
				thisBinfo2Sec.Area = dArea;
				if (thisBinfo2Sec.Number != 0)
					list.Add(thisBinfo2Sec);
			}
			return list;
		}

		#endregion

		/// <summary>
		/// Reports the joint parameter names this module declares as its inputs, as a fixed array.
		/// </summary>
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			string[] aUsedParams = new string[] { 
				"AlignToSlope", "AngleLength", "AngleThickness", "BoltsDiameter", "BoltsStagger", "BottomCope", "BottomCopeDepth", "BottomCopeLength", "BottomCopeSetting4Depth", "BottomCopeSetting4Length",
				"CutBack", "HorizSetOutMain", "HorizSetOutSec", "MainHorizBackMark", "MainHorizSpacing", "MainLegLength", "MainSlotDirection", "MainSlotLength", "MainSlotOffset", "MainSlottedParts",
				"NoAngles", "NoBoltsMainHoriz", "NoBoltsSecHoriz", "SecClearance", "SecHorizBackMark", "SecHorizSpacing", "SecLegLength", "SecSlotDirection", "SecSlotLength", "SecSlotOffset",
				"SecSlottedParts", "TopCope", "TopCopeDepth", "TopCopeLength", "TopCopeSetting4Depth", "TopCopeSetting4Length", "VertDistToFirstGr", "VertEdgeDist", "VertEndDist", "VertNoBoltsGr1",
				"VertNoBoltsGr2", "VertSetOut", "VertSetOutDist", "VertSpacingGr1", "VertSpacingGr2", "WeldedAt", "WeldSizeMain", "WeldSizeSec"
			};

			pUsedParams = aUsedParams;
		}
	}
}
