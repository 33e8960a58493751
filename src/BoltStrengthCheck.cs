/*
 * Runs the bolt checks of a steel joint design and writes each step's formula, values and
 * pass/fail inequality to a report, combining the results into one CheckState with bitwise OR. The
 * constructor takes the joint type, bolt pattern and the thicknesses and tensile strengths of the
 * connected objects; callers then set properties such as bolt grade, slot settings, offsets and
 * splice data. Check reads the bolt ultimate strength, fills the thickness sums, writes the
 * chapter heading and verifies spacing rules. It then picks a shear or slip route from the bolt
 * option and the main/secondary side, and feeds the resulting per-bolt shear into the bearing
 * check. The tension, punching and combined checks share state: m_dFub is refreshed by some
 * methods and only read by others, m_dMinFvbRd is written by the base plate punching check and
 * read by the combined check, and the slot fields are swapped temporarily during bearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using JointDesignUtils;
using JDUtils = JointDesignUtils.Utils;

namespace EC3JointDesign
{
    internal partial class BoltStrengthCheck
    {
        #region Protected Data Members

        /// <summary>
        /// Wraps the units manager given to the constructor; exposed as GenericString and used to
        /// format every value line written to the report.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Receives every section, paragraph and inequality; each Inequality call returns the
        /// CheckState that the methods OR together.
        /// </summary>
        private JointDesignReport m_Report;

        /// <summary>
        /// Bolt layout. The IntermedDistRows and IntermedDistCols arrays hold one more entry than
        /// there are bolt lines: entries 1 to Length-2 are the pitches between consecutive lines,
        /// and the end entries are read separately by some checks (gusset edge distances,
        /// eccentricity on the main side).
        /// </summary>
        private RectangularBoltPattern m_BoltPattern;

        private DesignSystem m_DesignSystem;

        /// <summary>
        /// Threaded picks the tensile stress area in GetBoltArea and the grade-dependent shear
        /// factor in GetAlphaV; Unthreaded uses the nominal shank area and always a factor of 0.6.
        /// </summary>
        private eBoltThreadCondition m_ThreadCondition = eBoltThreadCondition.Threaded;

        /// <summary>
        /// Eurocode 3 joint type 
        /// </summary>
        private EC3Joints m_EC3Joint;

        /// <summary>
        /// European Standard
        /// </summary>
        private eStandardEN m_StandardEN;

        /// <summary>
        /// Bolts option
        /// </summary>
        private eBoltsOption m_BoltsOption;

        /// <summary>
        /// Slip resistant type
        /// </summary>
        private eSlipResistant m_SlipResistant;

        /// <summary>
        /// Steel Category
        /// </summary>
        private eSteel m_Steel;

        /// <summary>
        /// bolt standard
        /// </summary>
        private string m_sBoltStandard;

        /// <summary>
        /// bolt material
        /// </summary>
        private string m_sBoltMaterial;

        /// <summary>
        /// width of the secondary beam/column
        /// </summary>
        private double m_dSecBeamWidth;

        /// <summary>
        /// thickness of the main beam/column web
        /// </summary>
        private double m_dBeamWebThickness;

        /// <summary>
        /// thickness of the secondary beam/column flange
        /// </summary>
        private double m_dSecBeamFlange;

        /// <summary>
        /// nominal ultimate tensile strength of the bolts
        /// </summary>
        private double m_dFub;

        /// <summary>
        /// thickness on the plate
        /// </summary>
        private double m_dTiSum_OnPlate;

        /// <summary>
        /// thickness on the beam
        /// </summary>
        private double m_dTiSum_OnBeam;

        /// <summary>
        /// Starts at 1. For base plates, BoltPunchingShearResistance overwrites it with the smaller
        /// of plate bearing and anchor bolt shear, and BoltShearAndTensionVerification2 then uses
        /// it as the shear resistance. It is exposed read-only through MinFvbRd.
        /// </summary>
        private double m_dMinFvbRd;

        /// <summary>
        /// Slip factor that multiplies every slip resistance; the default of 1 leaves the product
        /// unchanged.
        /// </summary>
        private double m_dFrictionCoefficient;

        /// <summary>
        /// Partial safety factor, read once at construction, that divides every bolt shear,
        /// tension, punching and bearing resistance.
        /// </summary>
        private double m_dGammaMb;

        /// <summary>
        /// sum of yi
        /// </summary>
        private double m_dSum_yi;

        /// <summary>
        /// Used in the ratio dM * 1000 * m_dYmax / m_dSum_yi for the bolt tension of double side
        /// clip angles and for the combined check. It is write-only and defaults to 0, so both
        /// values must be set before those checks, or the ratio becomes 0/0.
        /// </summary>
        private double m_dYmax;

        /// <summary>
        /// distance of the compression resultant in web from beam neutral axis
        /// </summary>
        private double m_deV;

        /// <summary>
        /// distance of the tensile resultant in the flanges from beam neutral axis
        /// </summary>
        private double m_deN;

        /// <summary>
        /// Read at construction and shown only in the tension ultimate limit state report; that
        /// method fetches the same factor again for its own computation.
        /// </summary>
        private double m_dGammaM0;

        /// <summary>
        /// Plate yield strength that multiplies the net width in
        /// TensionVerificationUltimateLimitState; it is not set in the constructor, so it stays 0
        /// until the property is assigned.
        /// </summary>
        private double m_dNominalYieldStrength;

        /// <summary>
        /// distance between the tensile and compression resultant
        /// </summary>
        private double m_dMomentArm;


        /// <summary>
        /// number of flanges; this should be 2 unless it is a column splice, where this will have the value 1
        /// </summary>
        private double m_nNumberOfFlanges;

        /// <summary>
        /// Extra factor on the splice flange shear resistance, applied only when it is non-zero;
        /// the default 0 leaves the resistance unchanged.
        /// </summary>
        private double m_dFvRdAdditional;

        /// <summary>
        /// For a circular tube base plate, getEdgeDistances uses this value for both p1 and p2
        /// instead of the pattern pitches.
        /// </summary>
        private double m_dSpacingBetween2Bolts;

        /// <summary>
        /// thickness of the connected objects
        /// </summary>
        private double[] m_ConnObjThickness;

        /// <summary>
        /// tensile strength of the connected objects
        /// </summary>
        private double[] m_ConnObjTensileStrength;

        /// <summary>
        /// The four offset arrays have one entry per connected object plus one. Entry 1 is added to
        /// the pattern edge distances when edges are measured off the plate, and entry 2 of the
        /// bottom array sets the lever-arm origin in GetHrData.
        /// </summary>
        private double[] m_BoltVerticalTopOffset;

        /// <summary>
        /// Bottom counterpart of the top offsets; GetHrData reads entry 2, so the array needs at
        /// least three entries there.
        /// </summary>
        private double[] m_BoltVerticalBottomOffset;

        /// <summary>
        /// Left counterpart; added to ehL when edges are measured off the plate.
        /// </summary>
        private double[] m_BoltHorizontalLeftOffset;

        /// <summary>
        /// Right counterpart; added to ehR when edges are measured off the plate.
        /// </summary>
        private double[] m_BoltHorizontalRightOffset;

        /// <summary>
        /// number of identical joints
        /// </summary>
        private int m_nNumberOfIdenticalConnObjs;

        /// <summary>
        /// number of planes to be checked for shear 
        /// </summary>
        private int m_nNumberOfShearPlanes;

        /// <summary>
        /// number of connected objects
        /// </summary>
        private int m_nNumberOfConnObjs;

        /// <summary>
        /// Determines if the slotted holes must be taken into account when calculating coefficients for double cleat angle connections
        /// </summary>
        private int m_nSlottedHoles;

        /// <summary>
        /// A value of 1 swaps e1 and e2 in condition checking. During the second bearing check it
        /// is replaced by m_nSlotDirectionOnMain and restored afterwards.
        /// </summary>
        private int m_nSlotDirection;

        /// <summary>
        /// Slot setting for the main side. It is swapped into m_nSlottedHoles for the second
        /// bearing check, and when non-zero it also triggers the slot factors in
        /// GetHoleSizeCoefficient.
        /// </summary>
        private int m_nSlottedHolesOnMain;

        /// <summary>
        /// Slot direction for the main side; swapped in alongside m_nSlottedHolesOnMain during the
        /// second bearing check.
        /// </summary>
        private int m_nSlotDirectionOnMain;

        /// <summary>
        /// For gusset joints, 0 selects the bracing-side chapter heading, bearing titles and edge
        /// distances, and routes the shear on the main side through the axial force. A non-zero
        /// value makes Check fill the thickness sums itself and routes shear through the shear
        /// force; values above 1 change the first bearing subtitle.
        /// </summary>
        private int m_nBoltPositionForGussetJoints;

        /// <summary>
        /// Index formatted into the chapter title for double and triple gussets.
        /// </summary>
        private int m_nBeamIndex;

        /// <summary>
        /// number of planes with friction
        /// </summary>
        private int m_nNumberOfFrictionPlanes;


        /// <summary>
        /// number of columns
        /// </summary>
        private int m_nNoOfColumns;

        /// <summary>
        /// number of rows
        /// </summary>
        private int m_nNoOfRows;

        /// <summary>
        /// A non-zero value selects the staggered spacing rules (p2 at least 1.2 d0 plus a diagonal
        /// of at least 2.4 d0); zero requires p2 to be at least 2.4 d0.
        /// </summary>
        private int m_nStaggerType;

        /// <summary>
        /// Optional per-row bolt counts for GetHrData: a row with count c adds its squared lever
        /// arm c times in total. It may be null.
        /// </summary>
        private int [] m_nBoltsIndex;

        /// <summary>
        /// Two counts of outer bolt rows, one from each end. Pitches next to these rows are left
        /// out of the p1 minimum for end plates and gussets, and entry 1 also shortens the
        /// lever-arm array in GetHrData. The constructor creates {0, 0}.
        /// </summary>
        private int [] m_NumberOfOuterBolts;

        /// <summary>
        /// is 'true' when calculating bolts on main beam
        /// </summary>
        private bool m_bBoltCheckingOnMain;

        /// <summary>
        ///  Determines if column conditions must be respected when claculating connection bearing checks
        /// </summary>
        private bool m_bColumnSituation;

        /// <summary>
        /// Switches VerifyConditions to a single edge and pitch check. It also stops tube base
        /// plates from gathering maximum distances, and with a tube base plate it makes p come from
        /// m_dSpacingBetween2Bolts.
        /// </summary>
        private bool m_bCircularPlate;

        /// <summary>
        /// When true, the sign of the N * eN term in the double clip angle and splice web moment is
        /// flipped to negative.
        /// </summary>
        private bool m_bAxialLoadIsAbove;

        /// <summary>
        /// Chooses + (upper) or - (lower) for the flange force share in the splice flange shear and
        /// slip checks.
        /// </summary>
        private bool m_bBoltCheckingOnUpperFlange;

        /// <summary>
        /// In splice joints, true sends the shear and slip checks through the flange force route;
        /// false sends them through the eccentric web route.
        /// </summary>
        private bool m_bBoltCheckingOnFlange;

        /// <summary>
        /// Null means a single-section splice, where the flange force is M * 1000 - V * eV. When
        /// set, its areas and second moments split N and M between flanges and web.
        /// </summary>
        private SpliceJointEffortDistribution m_SpliceEff;

        #endregion // Private Data Members

        /// <summary>
        /// Constructor
        /// </summary>
        public BoltStrengthCheck(EC3Joints _EC3Joint, UnitsManager _UM, JointDesignReport _Report, DesignSystem _DesignSystem, RectangularBoltPattern _Pattern, double[] _Thicknesses, double[] _TensileStrengths)
        {
            // Store the joint inputs; the thickness and tensile strength arrays are indexed in
            // parallel, with entry 0 as the plate side and entry 1 as the beam side.
            m_EC3Joint = _EC3Joint;
            m_UnitFormattableString = new UnitFormattableString(_UM);
            m_Report = _Report;
            m_DesignSystem = _DesignSystem;
            m_BoltPattern = _Pattern;
            m_ConnObjThickness = _Thicknesses;
            m_ConnObjTensileStrength = _TensileStrengths;
            // The number of connected objects follows the thickness array, and it sizes the offset
            // arrays below.
            m_nNumberOfConnObjs = _Thicknesses.Length;

            // Defaults that callers override through the properties before running checks.
            m_ThreadCondition = eBoltThreadCondition.Threaded;
            m_StandardEN = eStandardEN.EN_10025;
            m_BoltsOption = eBoltsOption.Normal;
            m_SlipResistant = eSlipResistant.ServiceabilityLimitState;
            m_Steel = eSteel.kExposed;
            // Offset arrays start at zero, so edge distances off the plate equal the pattern's own
            // edges until offsets are set.
            m_BoltVerticalTopOffset = new double[m_nNumberOfConnObjs + 1];
            m_BoltVerticalBottomOffset = new double[m_nNumberOfConnObjs + 1];
            m_BoltHorizontalLeftOffset = new double[m_nNumberOfConnObjs + 1];
            m_BoltHorizontalRightOffset = new double[m_nNumberOfConnObjs + 1];
            // Two entries are required because getEdgeDistances and GetHrData read indexes 0 and
            // 1.
            m_NumberOfOuterBolts = new int[2];
            m_nNumberOfIdenticalConnObjs = 1;
            m_nNumberOfShearPlanes = 1;
            // Default bolt standard and grade strings; every strength, area and head-width lookup
            // is keyed on them.
            m_sBoltStandard = "6914";
            m_sBoltMaterial = "10.9";
            m_dSecBeamWidth = 0;
            m_nSlottedHoles = 0;
            m_nSlotDirection = 0;
            m_nSlottedHolesOnMain = 0;
            m_nSlotDirectionOnMain = 0;
            m_dFub = 0;
            m_bBoltCheckingOnMain = false;
            m_bColumnSituation = false;
            m_dBeamWebThickness = 0;
            m_dSecBeamFlange = 0;
            m_dTiSum_OnPlate = 0;
            m_dTiSum_OnBeam = 0;
            m_nBoltPositionForGussetJoints = 0;
            m_nBeamIndex = 0;
            // Non-zero start for the base plate shear resistance, in case the combined check runs
            // before punching has set it.
            m_dMinFvbRd = 1;
            m_dSum_yi = 0.0;
            m_dYmax = 0.0;
            m_deV = 0.0;
            m_deN = 0.0;
            m_dMomentArm = 0.0;
            m_SpliceEff = null;
            m_nStaggerType = 0;
            m_dFrictionCoefficient = 1;
            m_nNumberOfFrictionPlanes = 1;
            m_bCircularPlate = false;
            m_bAxialLoadIsAbove = false;
            // Safety factors are fetched once here; later changes in the source are not seen by
            // this instance.
            m_dGammaMb = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMb");
            m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            // Column count is the array length minus one: a pattern with 3 bolt columns has 4
            // entries in IntermedDistCols.
            m_nNoOfColumns = m_BoltPattern.IntermedDistCols.Length - 1;
            // Double side clip angles are always treated as a single row, whatever the pattern
            // holds; NoOfRows can still override this.
            m_nNoOfRows = (m_EC3Joint == EC3Joints.DoubleSideClipAngle ? 1 : (m_BoltPattern.IntermedDistRows.Length - 1));
        }

        #region Public members

        /// <summary>
        /// Check the connection of structural objects using bolts between flanges and/or web on eccentricity
        /// </summary>
        public CheckState Check(double dM, double dN, double dV)
        {
            // Starts as met; each sub-check can only add flags through OR.
            CheckState retCheck = CheckState.eVerificationIsMet;

            // Refreshes m_dFub from the current standard and grade, because the shear and slip
            // checks below read the field without fetching it again.
            JDUtils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);

            //get thicknesses of the connected surfaces
            if (m_EC3Joint != EC3Joints.BasePlate && m_EC3Joint != EC3Joints.BasePlateCut && m_EC3Joint != EC3Joints.TubeBasePlate &&
                m_EC3Joint != EC3Joints.SingleGusset && m_EC3Joint != EC3Joints.DoubleGusset && m_EC3Joint != EC3Joints.DoubleSideClipAngle && m_EC3Joint != EC3Joints.TripleGusset && m_EC3Joint != EC3Joints.SpliceJoint
                || m_nBoltPositionForGussetJoints != 0)
            {
                // Plate-side thickness sum is the count of identical objects times the first
                // thickness, for example 2 angles of 10 give 20. For base plates, gussets, double
                // clip angles and splices at gusset position 0, the sums keep the values set
                // through the properties.
                m_dTiSum_OnPlate = m_nNumberOfIdenticalConnObjs * m_ConnObjThickness[0];
                m_dTiSum_OnBeam = m_ConnObjThickness[1];
            }

            // The chapter heading must come before the conditions section so that it groups all
            // following sections.
            DisplayChapterName();
            // must respect the inequalities regarding values for edges and middle distances of bolts

            retCheck |= VerifyConditions();
            // Carries the governing per-bolt shear from the chosen shear route into the bearing
            // check.
            double dFvEd;

            switch (m_EC3Joint)
            {
                case EC3Joints.BasePlateCut:
                case EC3Joints.BasePlate:
                case EC3Joints.TubeBasePlate:
                case EC3Joints.CornerBasePlate:
                    // Base plates and corner base plates stop after the spacing conditions; their
                    // anchor checks run through the public tension, punching and combined methods.
                    return retCheck;

                default:
                    // must have a shear strength verification
                    dFvEd = 0.0;
                    // Secondary side: ordinary bolts get the shear check, and any other bolt
                    // option gets the slip check.
                    if (!m_bBoltCheckingOnMain)
                    {
                        if (m_BoltsOption == eBoltsOption.Normal)
                            retCheck |= BoltVerification(dM, dN, dV, out dFvEd);
                        else
                        {
                            // The slip check also outputs the critical resultant from the
                            // eccentric distribution, which is reused as the shear for bearing.
                            retCheck |= BoltPreloadedVerification(dM, dN, dV, out dFvEd);
                            // Preloaded bolts at serviceability state are additionally checked in
                            // ordinary shear with the same force.
                            if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.ServiceabilityLimitState)
                                retCheck |= BoltShearVerification(dFvEd);
                        }
                    }
                    else
                    {
                        // Main side: ordinary bolts, and preloaded bolts at serviceability, get
                        // the shear check first.
                        if (m_BoltsOption == eBoltsOption.Normal || (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.ServiceabilityLimitState))
                        {
                            // Passed by ref so that, for preloaded bolts, the following slip call
                            // can overwrite the value bearing will use.
                            retCheck |= BoltVerificationOnMain(dM, dN, dV, ref dFvEd);
                        }

                        // Preloaded bolts then get a slip check whose dFvEd replaces the shear
                        // result; for serviceability state the bearing check therefore uses the
                        // slip route's force.
                        if (m_BoltsOption == eBoltsOption.Preloaded)
                        {
                            // Splices need the moment for the flange force, so they use the
                            // overload that takes dM.
                            if (m_EC3Joint == EC3Joints.SpliceJoint)
                            {
                                retCheck |= BoltPreloadedVerificationOnMain(dM, dN, dV, out dFvEd);
                            }
                            else
                            {
                                retCheck |= BoltPreloadedVerificationOnMain(dN, dV, out dFvEd);
                            }
                        }
                    }

                    //bearing check
                    retCheck |= BoltBearingVerification(Math.Abs(dN), Math.Abs(dV), dFvEd);

                    // Bearing is checked with the absolute per-bolt shear from whichever route ran
                    // last.
                    break;
            }
            return retCheck;
        }

        /// <summary>
        /// Compute the minimum of the bearing resistance on the plate and the bolt shear resistance
        /// </summary>
        public double ComputeShearForce()
        {
            //Determine min(Fvb_Rd_plate, Fvb_Rd_bolt) 
            JDUtils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);

            // GetCoefficients with true returns the plate-side bearing factors; the fu and
            // thickness outputs are not used here.
            double alphaB, k1, fu, thickness;
            GetCoefficients(out alphaB, out fu, out k1, out thickness, true);

            // Plate bearing resistance alphaB * k1 * fu * d * sum of plate thicknesses / gammaMb,
            // reduced by the hole factor of the first hole.
            double fvbPlateRd = alphaB * k1 * m_ConnObjTensileStrength[0] * m_BoltPattern.BoltDiameter * m_dTiSum_OnPlate / m_dGammaMb;
            fvbPlateRd *= Epsilon(0);
            double dBoltArea = 0.0;
            // The tensile stress area for this diameter comes from the bolt standard tables.
            JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);

            double fYb = AstorJointsCalculation.Instance.getBoltsYieldStrength(m_sBoltMaterial, m_sBoltStandard);
            // Anchor bolt shear factor that falls with bolt yield strength: for fyb = 640 it is
            // 0.44 - 0.192 = 0.248.
            double avValue = (0.44 - 0.0003 * fYb);
            double fvbBoltRd = avValue * m_dFub * dBoltArea / m_dGammaMb;

            // The smaller of plate bearing and anchor shear governs.
            return Math.Min(fvbPlateRd, fvbBoltRd);
        }

        /// <summary>
        /// Runs the tension check, then punching, then combined shear and tension.
        /// </summary>
        public CheckState BoltShearAndTensionVerification(double dN, double dV, double dM)
        {
            double dFtEd, dFtRd;
            // The | operator evaluates all three calls from left to right. Tension fills dFtEd and
            // dFtRd and refreshes m_dFub; punching sets m_dMinFvbRd for base plates; the combined
            // check then reads all of these, so the order must be kept.
            return CheckState.eVerificationIsMet | BoltTensionVerification(dN, dV, dM, out dFtEd, out dFtRd) | BoltPunchingShearResistance(dN, dV, dFtEd) | BoltShearAndTensionVerification2(dV, dFtEd, dFtRd);
        }

        /// <summary>
        /// Computes the tension in the most loaded bolt from the axial force and, when present, the
        /// moment, and compares it with the bolt tension resistance.
        /// </summary>
        public CheckState BoltTensionVerification(double dN, double dV, double dM, out double dFtEd, out double dFtRd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            //tension check
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                m_Report.AddSection(Prompts.Instance["JCheckAnchorBolt_TensionVerification"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheckBolts_TensionVerification"]);

            // Counts every bolt as rows times columns; for double side clip angles the row count
            // is 1.
            int nTotalNumberofBolts = m_nNoOfColumns * m_nNoOfRows;
            // Refreshed here because the combined check that follows reads m_dFub without fetching
            // it.
            JDUtils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);

            // Uniform share of the axial force, for example 120 over 1 object and 6 bolts gives 20
            // per bolt.
            dFtEd = dN / (m_nNumberOfIdenticalConnObjs * nTotalNumberofBolts);
            double dBoltArea = 0.0;
            // Tension resistance factor for ordinary bolts.
            double k2 = 0.9;
            JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);
            // Bolt tension resistance 0.9 * fub * As / gammaMb, returned to the caller for the
            // interaction check.
            dFtRd = k2 * m_dFub * dBoltArea / m_dGammaMb;
            int biggerLine = 0;
            double dHr1 = 0.0;
            double dHr_sum = 0.0;
            // Double side clip angles add the moment term from the ymax over sum of yi ratio,
            // whatever the size of the moment.
            if( m_EC3Joint == EC3Joints.DoubleSideClipAngle)
            {
                dFtEd = dFtEd + dM * Math.Pow(10.0, 3.0) * m_dYmax / m_dSum_yi;
            }
            else if (Math.Abs(dM) >= 1e-06)
            {
                // Returns the largest lever arm and the sum of squared lever arms, measured from
                // the compression point set by the bottom offset.
                GetHrData(out dHr1, out dHr_sum);

                switch (m_EC3Joint)
                {
                    //number of columns for tension checking
                    case EC3Joints.MomentEndPlate:
                    case EC3Joints.SingleGusset:
                    case EC3Joints.DoubleGusset:
                    case EC3Joints.TripleGusset:
                    case EC3Joints.BasePlateCut:
                        // Gussets, moment end plates and cut base plates divide the moment term by
                        // the number of bolt columns.
                        biggerLine = m_BoltPattern.nh;
                        break;
                    //bolts from upper side are counted
                    case EC3Joints.BasePlate:
                    case EC3Joints.TubeBasePlate:
                        // Base plates count a single line for the moment term.
                        biggerLine = 1;
                        break;
                    //number of rows for tension checking
                    default:
                        // Other joints divide the moment term by the number of bolt rows.
                        biggerLine = m_BoltPattern.nv;
                        break;
                }

                // Skipped when no row lies above the compression point. For example, dM = 10, Hr1
                // = 300, 2 lines and sum of squares 130000 add 10 * 1000 * 300 / 260000 = 11.54.
                if(dHr_sum> 1e-06)
                    dFtEd = dFtEd + dM * (Math.Pow(10.0, 3.0) * dHr1) / (biggerLine * dHr_sum);
            }

            // The formula paragraph shown follows the same three-way split as the computation
            // above.
            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula"]);
            if ( m_EC3Joint == EC3Joints.DoubleSideClipAngle)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended3"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended_Vals3"], dN, m_nNumberOfIdenticalConnObjs, nTotalNumberofBolts, dM, m_dYmax, m_dSum_yi, k2, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
            }
            else if (Math.Abs(dM) < 1e-06)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended_Vals"], dN, m_nNumberOfIdenticalConnObjs, nTotalNumberofBolts, k2, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended2"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended_Vals2"], dM, dHr1, biggerLine, dHr_sum, dN, m_nNumberOfIdenticalConnObjs, nTotalNumberofBolts, k2, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
            }

            //if only compression appears
            if (dFtEd < 0.0 || JDUtils.Equals(dFtEd, 0.0))
            {
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula1"], dFtEd), ParagraphStatus.NormalStandard);
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula2"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                m_Report.AddParagraph("");
                return retCheck;
            }

            // Compares the governing bolt tension with its resistance.
            retCheck |= m_Report.Inequality("Inequality_Force", dFtEd, dFtRd);

            return retCheck;
        }

        /// <summary>
        /// Determine bolts punching resistance
        /// </summary>
        public CheckState BoltPunchingShearResistance(double dN, double dV, double dFtEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            //begin bolt punching checks
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                m_Report.AddSection(Prompts.Instance["JCheckAnchorBolt_PunchingVerification"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheckBolts_PunchingVerification"]);

            // Corner base plates get the anchor title above but take the punching route below.
            if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
            {
                // Refreshed because the anchor shear below uses fub.
                JDUtils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);

                double alphaB, k1, fu, thickness;
                GetCoefficients(out alphaB, out fu, out k1, out thickness, true);

                // last formula before eq. 3.4
                double fvbPlateRd = alphaB * k1 * m_ConnObjTensileStrength[0] * m_BoltPattern.BoltDiameter * m_dTiSum_OnPlate / m_dGammaMb;
                // Same reduction for slotted or oversized holes as the plate bearing elsewhere.
                fvbPlateRd *= Epsilon(0);

                // Per-bolt shear over all identical objects and bolts; zero shear skips the check
                // without updating m_dMinFvbRd.
                double Av = Math.Abs(dV) / (m_nNumberOfIdenticalConnObjs * m_nNoOfColumns * m_nNoOfRows);
                if(Av < 0.0 || JDUtils.Equals(Av, 0.0))
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                    m_Report.AddParagraph("");
                    return retCheck;
                }

                double fYb = AstorJointsCalculation.Instance.getBoltsYieldStrength(m_sBoltMaterial, m_sBoltStandard);
                double avValue = (0.44 - 0.0003 * fYb);
                double dBoltArea = 0.0;
                
                JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);
                double fvbBoltRd = avValue * m_dFub * dBoltArea / m_dGammaMb;

                // Stored for BoltShearAndTensionVerification2, which uses it instead of the
                // ordinary bolt shear resistance for base plates.
                m_dMinFvbRd = Math.Min(fvbPlateRd, fvbBoltRd);

                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification1_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification1_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_PunchingVerification1_Formula_Extended_Vals"], Math.Abs(dV), m_nNumberOfIdenticalConnObjs, m_nNoOfColumns * m_nNoOfRows, alphaB, k1, m_ConnObjTensileStrength[0], m_BoltPattern.BoltDiameter, m_dTiSum_OnPlate, m_dGammaMb, avValue, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);

                // The per-bolt shear must not exceed the governing of the two resistances.
                retCheck |= m_Report.Inequality("Inequality_Force", Av, m_dMinFvbRd);
            }
            else
            {
                // Uses the tension passed in; when it is zero or negative nothing is punched
                // through.
                if (dFtEd < 0.0 || JDUtils.Equals(dFtEd, 0.0)) //if only compression appears
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                    m_Report.AddParagraph("");
                    return retCheck;
                }

                // The punching perimeter uses the smaller of the nut width and the head width, so
                // the weaker side governs.
                double dnutHeadWidth = AstorBase.Instance.getNutHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
                double doulHeadWidth = AstorBase.Instance.getBoltHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
                double dm = Math.Min(dnutHeadWidth, doulHeadWidth);

                // Takes the thinner of the first two objects together with its own tensile
                // strength; for thicknesses 12 and 10 it picks index 1.
                double t = m_ConnObjThickness[0];
                int indice = 0;
                if (m_ConnObjThickness.Length > 1 && t > m_ConnObjThickness[1])
                {
                    indice = 1;
                    t = m_ConnObjThickness[1];
                }

                // Punching resistance 0.6 * pi * dm * t * fu / gammaMb.
                double res = 0.6 * Math.PI * dm * t * m_ConnObjTensileStrength[indice] / m_dGammaMb;
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended_Vals"], dFtEd, Math.PI, dm, t, m_ConnObjTensileStrength[indice], m_dGammaMb), ParagraphStatus.NormalStandard);
                retCheck |= m_Report.Inequality("Inequality_Force", dFtEd, res);
            }

            return retCheck;
        }
        /// <summary>
        /// Bolt checks under combined shear and tension, for bolts loaded in shear and tension
        /// </summary>
        public CheckState BoltShearAndTensionVerification2(double dV, double dFtEd, double dFtRd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                m_Report.AddSection(Prompts.Instance["JCheckAnchorBolt_ShearTensionVerification"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheckBolts_ShearTensionVerification"]);

            // Skipped when the bolts see no tension or no shear. This also keeps a base plate from
            // using m_dMinFvbRd when punching skipped for zero shear.
            if (dFtEd < 0.0 || JDUtils.Equals(dFtEd, 0.0) || JDUtils.Equals(dV, 0.0))
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                m_Report.AddParagraph("");
                return retCheck;
            }

            int totalNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;

            // Per-bolt shear over all bolts and identical objects, taken as an absolute value.
            double shearVal = Math.Abs(dV) / (totalNumberOfBolts * m_nNumberOfIdenticalConnObjs);
            double alphav = GetAlphaV();

            double dBoltArea = GetBoltArea();
            // Single-plane shear resistance; m_dFub is expected to have been refreshed by the
            // tension check that runs first.
            double fvrd = (1.0) * alphav * m_dFub * dBoltArea / m_dGammaMb;
            // Base plates replace it with the value stored by the punching check.
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate)
                fvrd = m_dMinFvbRd;

            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula_Vals"], shearVal, fvrd, Math.Abs(dFtEd), dFtRd), ParagraphStatus.NormalStandard);
            // Shear ratio plus tension over 1.4 times the tension resistance must stay at or below
            // 1: for example 20 / 50 + 30 / (1.4 * 60) = 0.4 + 0.357 = 0.757 passes.
            retCheck |= m_Report.Inequality("Inequality", shearVal / fvrd + Math.Abs(dFtEd) / (1.4 * dFtRd), 1.0);
            return retCheck;
        }

        /// <summary>
        /// Slip check for preloaded bolts where the preload is reduced by applied tension, followed
        /// by punching; bolts of other grades return met without writing anything.
        /// </summary>
        public CheckState CombinedTensionAndShearVerification(double dN, double dV, double dM)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            // Double side clip angles count only columns; its row count is already 1 unless it was
            // overridden.
            int totalNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;
            if (m_EC3Joint == EC3Joints.DoubleSideClipAngle)
                totalNumberOfBolts = m_nNoOfColumns;

            if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
            {
                m_Report.AddSection(GenericString.Format(Prompts.Instance["JCheckCombinedTension"]));
                // Signed per-bolt shear; its absolute value is used in the inequality.
                double shearVal = dV / (totalNumberOfBolts * m_nNumberOfIdenticalConnObjs);

                double dBoltArea = 0.0;
                JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);

                // Preload force 0.7 * fub * As, with no safety factor.
                double FtRd = 0.7 * m_dFub * dBoltArea;

                // Bolt tension from the moment ratio scaled by 1000, plus the uniform axial share.
                double tensionForPreload = dM * (m_dYmax / m_dSum_yi);
                tensionForPreload *= Math.Pow(10.0, 3.0);
                tensionForPreload += dN / (m_nNumberOfIdenticalConnObjs * totalNumberOfBolts);

                // With no tension the slip check is skipped, but punching below still runs and
                // skips itself for the same reason.
                if (tensionForPreload < 0.0 || JDUtils.Equals(tensionForPreload, 0.0))
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
                    m_Report.AddParagraph("");
                }
                else
                {
                    // Two partial factors for the slip resistance, indexed by the slip state enum
                    // cast to int, so only the values 0 and 1 are valid.
                    double[] kSValues = new double[2] { 1.1, 1.25 };

                    string[] stepTitleHeaders = new string[2] { "JCheckSlipResistantServiceability", "JCheckSlipResistantUltimate" };
                    double kS = GetHoleSizeCoefficient();
                    // The preload is reduced by 0.8 times the tension. For example, kS = 1, one
                    // plane, a slip factor of 0.5, a preload of 100 and a tension of 25 give 0.5 *
                    // 80 / 1.25 = 32.
                    double shearValDes = kS * m_nNumberOfFrictionPlanes * m_dFrictionCoefficient * (FtRd - 0.8 * tensionForPreload) / kSValues[(int)m_SlipResistant];
                    m_Report.AddSubSection(Prompts.Instance[stepTitleHeaders[(int)m_SlipResistant]]);

                    m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended2"]));

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals4"], Math.Abs(dV), m_nNumberOfIdenticalConnObjs,
                        totalNumberOfBolts, m_nNumberOfFrictionPlanes, kS,
                        m_dFrictionCoefficient, 0.7, m_dFub, dBoltArea, 0.8, tensionForPreload, kSValues[(int)m_SlipResistant]), ParagraphStatus.NormalStandard);

                    retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(shearVal), shearValDes);
                }
                // Punching is checked with the same tension as the slip reduction.
                retCheck |= BoltPunchingShearResistance(dN, dV, tensionForPreload);
            }

            return retCheck;
        }

        /// <summary>
        /// Determine the bearing capacity of the main beam web
        /// </summary>
        public CheckState BearingCapacityOfMainBeamWeb(double dV1, double dV2, int[] numberOfBolts)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            m_Report.AddSection(GenericString.Format(Prompts.Instance["JCheckBearingCapacityOfMainBeamWeb"]));

            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearing_Formula"]);
            // Adds the per-bolt shares of both forces, for example 40 / 4 + 30 / 3 = 20.
            // numberOfBolts needs two non-zero entries.
            double Fed = (dV1 / numberOfBolts[0]) + (dV2 / numberOfBolts[1]);
            JDUtils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);

            double alphaB, k1, fu, thickness;
            // false selects the beam-side coefficients; the thickness output appears only in the
            // report.
            GetCoefficients(out alphaB, out fu, out k1, out thickness, false);

            // last formula before eq. 3.4
            double fvbMainBeamWebRd = alphaB * k1 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_dTiSum_OnBeam / m_dGammaMb;
            // The hole reduction uses the first hole entry, as on the plate side.
            fvbMainBeamWebRd *= Epsilon(0);

            m_Report.AddParagraph(Prompts.Instance["JCheckBearingCapacity_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBearingCapacity_Formula_Vals"], Math.Abs(dV1), numberOfBolts[0], dV2, numberOfBolts[1], alphaB, k1, m_ConnObjTensileStrength[1], thickness, m_dTiSum_OnBeam, m_dGammaMb), ParagraphStatus.NormalStandard);

            // The absolute combined share is compared with the web bearing resistance.
            retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(Fed), fvbMainBeamWebRd);

            return retCheck;
        }

        /// <summary>
        /// check for tension resistance ultimate limit state
        /// </summary>
        public CheckState TensionVerificationUltimateLimitState(double dN)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            // if there are no bolts already there is no need to make verifications
            if (JDUtils.Equals(dN, 0.0) || dN < 0.0)
                if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
                    return retCheck;

            m_Report.AddSection(Prompts.Instance["JCheckPlate_TensonUltimateLimitState"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckPlate_TensonUltim_Formula"]);
            int totalNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;
            // Per-bolt axial force; the sign is dropped.
            double NStrength = Math.Abs(dN) / totalNumberOfBolts;
            double netArea = 0.0;
            // The hole diameter here adds the safety tolerance, not the hole tolerance used
            // elsewhere.
            double holeDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;

            // minimum net area as per mechanics
            if (m_BoltPattern.evT > (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(30.0 * Math.PI / 180.0) && // we have much distance on the top
                m_BoltPattern.evB > (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(30.0 * Math.PI / 180.0)) // and on the bottom
            {
                // Width across the columns plus a 30 degree spread on both sides, minus the holes.
                // For 2 columns at 80, 3 rows at 60 and holes of 22: 80 + 138.6 - 44 = 174.6.
                netArea = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + 2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(30.0 * Math.PI / 180.0) - m_BoltPattern.nh * holeDiameter;
            }
            else
            {
                // Otherwise the full vertical edges are added instead of the spread.
                netArea += (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + (m_BoltPattern.evT + m_BoltPattern.evB) - m_BoltPattern.nh * holeDiameter;
            }
            double nDesignCapacity = 0.0;
            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            // Capacity uses the yield strength set through NominalYieldStrength.
            nDesignCapacity = netArea * m_dNominalYieldStrength / gammaM0;

            m_Report.AddParagraph(Prompts.Instance["JCheckPlate_TensonUltim_Formula2"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckPlate_TensonUltim_Formula2_Vals"], Math.Abs(dN), totalNumberOfBolts, netArea, m_dNominalYieldStrength, m_dGammaM0), ParagraphStatus.NormalStandard);

            // Plain assignment; retCheck still holds met at this point, so nothing is lost.
            retCheck = m_Report.Inequality("Inequality_Force", NStrength, nDesignCapacity);
            return retCheck;
        }

        #endregion //Public members

        #region Protected members

        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Returns the larger of each pair of edge distances and the largest row and column pitch,
        /// for comparison with the minima used in the spacing rules.
        /// </summary>
        private CheckState getMaxEdgeDistances(out double e1Max, out double e2Max, out double p1Max, out double p2Max)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            //get the maximum edge distances
            e1Max = Math.Max(m_BoltPattern.evT, m_BoltPattern.evB);
            e2Max = Math.Max(m_BoltPattern.ehL, m_BoltPattern.ehR);

            //get the max. distances between holes based on cross direction
            p1Max = Double.NegativeInfinity;
            // With a single bolt line the loop does not run and the maximum stays at negative
            // infinity.
            for ( int i = 1; i < m_BoltPattern.IntermedDistRows.Length - 1; i++)
                p1Max = Math.Max(p1Max, m_BoltPattern.IntermedDistRows[i]);

            //get the max. distances between holes based on the shear direction
            p2Max = Double.NegativeInfinity;
            for (int i = 1; i < m_BoltPattern.IntermedDistCols.Length - 1; i++)
                p2Max = Math.Max(p2Max, m_BoltPattern.IntermedDistCols[i]);

            return retCheck;
        }

        private CheckState VerifyConditions()
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheckBolts_Conditions"]);

            // d0 is the bolt diameter plus the hole tolerance; all spacing limits scale with it.
            double holeDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance;
            double e1 = 0.0;
            double e2 = 0.0;
            double p1 = 0.0;
            double p2 = 0.0;
            double e1Max = 0.0;
            double e2Max = 0.0;
            double p1Max = 0.0;
            double p2Max = 0.0;


            // Measured on the plate in condition mode, so slot type 1 picks the second hole entry
            // and the slot direction may swap e1 and e2.
            getEdgeDistances(true, true, out e1, out e2, out p1, out p2);

            // Maximum distances are gathered only for rectangular base plates; otherwise they stay
            // 0.
            if (m_EC3Joint == EC3Joints.BasePlate || (m_EC3Joint == EC3Joints.TubeBasePlate && !m_bCircularPlate))
            {
                getMaxEdgeDistances(out e1Max, out e2Max, out p1Max, out p2Max);
            }

            // Minimum edge distance is 1.2 d0, or 1.5 d0 for slotted holes: with d0 = 22 this
            // gives 26.4 or 33.
            double firstInequalityMinVal = (m_nSlottedHoles == 0 ? (1.2 * holeDiameter) : (1.5 * holeDiameter));
            // Minimum row pitch 2.2 d0, for example 48.4 for d0 = 22.
            double secondInequalityMinVal = 2.2 * holeDiameter;
            // Minimum unstaggered column pitch 2.4 d0, for example 52.8 for d0 = 22.
            double thirdInequalityMinVal = 2.4 * holeDiameter;
            // The thinnest connected object sets the upper limits; an empty thickness array makes
            // Min throw.
            double minThickness = m_ConnObjThickness.Min();

            // see ]3[, 3.7. tab. 3-3
            double multiplier1, fourthMultiplier, thirdMultiplier, multiplier2;

            // EN_10025 uses the first set of limit factors and every other standard the second,
            // for example an edge limit of 4 * 10 + 40 = 80 for t = 10 in exposed steel.
            if (m_StandardEN == eStandardEN.EN_10025)
            {
                multiplier1 = 4;
                fourthMultiplier = 40;
                thirdMultiplier = 14;
                multiplier2 = 200;
            }
            else
            {
                // With this set, an EN_10025_5 edge limit is max(8t, 125) and a pitch limit is
                // min(14t, 175), for example 125 and 140 for t = 10.
                multiplier1 = 8;
                fourthMultiplier = 125;
                thirdMultiplier = 14;
                multiplier2 = 175;
            }

            // verify min, and max. values for edge and intermediate distances
            if (!m_bCircularPlate)
            {
                // Round holes get both lower and upper limits on e1 and e2.
                if (m_nSlottedHoles == 0)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions1"]);
                    // EN_10025_5 bounds the edge distance by the larger of the thickness term and
                    // the constant.
                    if (m_StandardEN == eStandardEN.EN_10025_5)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 1.2, "d", 0, "e", 1, "max", multiplier1, fourthMultiplier));
                        retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e1, Math.Max(multiplier1 * minThickness, fourthMultiplier));
                    }
                    else
                        if (m_Steel == eSteel.kExposed)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula1"], 1.2, "d", 0, "e", 1, multiplier1, fourthMultiplier));
                        // Exposed steel adds the thickness term and the constant.
                        retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e1, multiplier1 * minThickness + fourthMultiplier);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions1_Formula"]);
                        // Any other case checks only the lower limit.
                        retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e1);
                    }

                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        // if not a single bolt line, many bolt lines
                        if (Math.Abs(e1Max - Double.MaxValue) > 10.0 && !JDUtils.Equals(e1, e1Max))
                        {
                            // see if e1 should be checked with the respective inequalities or as a distance to the inner bolts line
                            retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e1Max, Math.Max(multiplier1 * minThickness, fourthMultiplier));
                        }
                    }

                    // Same three-way split for e2.
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions2"]);

                    if (m_StandardEN == eStandardEN.EN_10025_5)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 1.2, "d", 0, "e", 2, "max", multiplier1, fourthMultiplier));
                        retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e2, Math.Max(multiplier1 * minThickness, fourthMultiplier));
                    }
                    else
                        if (m_Steel == eSteel.kExposed)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula1"], 1.2, "d", 0, "e", 2, multiplier1, fourthMultiplier));
                        retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e2, multiplier1 * minThickness + fourthMultiplier);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions2_Formula"]);
                        retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e2);
                    }

                    // Rectangular base plates also check the larger edge when it differs from the
                    // smaller one, using the max form of the upper limit.
                    if ((m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate) &&
                        Math.Abs(e2Max - Double.MaxValue) > 10.0 && !JDUtils.Equals(e2, e2Max))
                    {
                        // see if e2 should be checked with the respective inequalities or as a distance to the inner bolts line
                        retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e2Max, Math.Max(multiplier1 * minThickness, fourthMultiplier));
                    }
                }
                else
                {
                    // Slotted holes check only the lower limits, on both the smaller and the
                    // larger edges.
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions1_Slotted"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions1_Slot_Formula"]);
                    retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e1);

                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        if (Math.Abs(e1Max - Double.MaxValue) > 10.0 && !JDUtils.Equals(e1, e1Max))
                        {
                            // see if e1 should be checked with the respective inequalities or as a distance to the inner bolts line
                            retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e1Max);
                        }
                    }

                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions2_Slotted"]);

                    m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions2_Slot_Formula"]);
                    retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e2);

                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        if (Math.Abs(e2Max - Double.MaxValue) > 10.0 && !JDUtils.Equals(e2, e2Max))
                        {
                            // see if e2 should be checked with the respective inequalities or as a distance to the inner bolts line
                            retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e2Max);
                        }
                    }
                }

                // Row pitch is checked only with more than one row and a real pitch; values near
                // Double.MaxValue are the sentinel for no pitch.
                if (m_BoltPattern.nv > 1 && Math.Abs(p1 - Double.MaxValue) > 10.0)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions3"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 2.2, "d", 0, "p", 1, "min", thirdMultiplier, multiplier2));
                    // Upper pitch limit is the smaller of the thickness term and the constant.
                    retCheck |= m_Report.Inequality("Inequality_Distance2", secondInequalityMinVal, p1, Math.Min(thirdMultiplier * minThickness, multiplier2));

                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        if (Math.Abs(p1Max - Double.MaxValue) > 10.0 && !JDUtils.Equals(p1, p1Max))
                        {
                            // Base plates also check the largest pitch when it differs.
                            retCheck |= m_Report.Inequality("Inequality_Distance2", secondInequalityMinVal, p1Max, Math.Min(thirdMultiplier * minThickness, multiplier2));
                        }
                    }
                }

                // Column pitch is checked only with more than one column and a real pitch.
                if (m_BoltPattern.nh > 1 && Math.Abs(p2 - Double.MaxValue) > 10.0)
                {
                    // Staggered patterns check p2 against 1.2 d0 and add a diagonal check.
                    if (m_nStaggerType != 0) // case A or case ]c[
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions4"]);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 1.2, "d", 0, "p", 2, "min", thirdMultiplier, multiplier2));
                        retCheck |= m_Report.Inequality("Inequality_Distance2", 1.2 * holeDiameter, p2, Math.Min(thirdMultiplier * minThickness, multiplier2));

                        // Diagonal between staggered bolts: p2 = 40 and p1 = 60 give sqrt(1600 +
                        // 900) = 50, which must be at least 2.4 d0.
                        double dL = Math.Sqrt(Math.Pow(p2, 2.0) + Math.Pow(p1 / 2.0, 2.0)); // according with ]3[, Figure 3-1
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 2.4, "d", 0, "L", "", "min", thirdMultiplier, multiplier2));
                        retCheck |= m_Report.Inequality("Inequality_Distance2", 2.4 * holeDiameter, dL, Math.Min(thirdMultiplier * minThickness, multiplier2));
                    }
                    else // case B or case d
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions4"]);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 2.4, "d", 0, "p", 2, "min", thirdMultiplier, multiplier2));
                        // Unstaggered patterns need p2 of at least 2.4 d0.
                        retCheck |= m_Report.Inequality("Inequality_Distance2", thirdInequalityMinVal, p2, Math.Min(thirdMultiplier * minThickness, multiplier2));

                        if ((m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate) && Math.Abs(p2Max - Double.MaxValue) > 10.0 && !JDUtils.Equals(p2, p2Max))
                        {
                            retCheck |= m_Report.Inequality("Inequality_Distance2", thirdInequalityMinVal, p2Max, Math.Min(thirdMultiplier * minThickness, multiplier2));
                        }
                    }
                }
            }
            else //plate is defined as circular
            {
                // Circular plates use one edge distance and one pitch, whatever the row and column
                // layout.
                m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions5"]);
                if (m_StandardEN == eStandardEN.EN_10025_5)
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 1.2, "d", 0, "e", "", "max", multiplier1, fourthMultiplier));
                    // The edge limits follow the same standard and exposure split as for
                    // rectangular plates.
                    retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e1, Math.Max(multiplier1 * minThickness, fourthMultiplier));
                }
                else if (m_Steel == eSteel.kExposed)
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula1"], 1.2, "d", 0, "e", "", multiplier1, fourthMultiplier));
                    retCheck |= m_Report.Inequality("Inequality_Distance2", firstInequalityMinVal, e1, multiplier1 * minThickness + fourthMultiplier);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions1_Formula1"]);
                    retCheck |= m_Report.Inequality("Inequality_Distance", firstInequalityMinVal, e1);
                }

                // For tube base plates, p1 here is the spacing between two bolts set through
                // SpacingBetween2Bolts.
                if (m_BoltPattern.nv > 1 && Math.Abs(p1 - Double.MaxValue) > 10.0)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions6"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"], 2.2, "d", 0, "p", "", "min", thirdMultiplier, multiplier2));
                    retCheck |= m_Report.Inequality("Inequality_Distance2", secondInequalityMinVal, p1, Math.Min(thirdMultiplier * minThickness, multiplier2));
                }
            }

            return retCheck;
        }

        /// <summary>
        /// Ordinary shear check on the secondary side: finds the most loaded bolt under axial
        /// force, shear and eccentric moment and compares it with the bolt shear resistance.
        /// </summary>
        private CheckState BoltVerification(double dM, double dN, double dV, out double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltShearChecking"]);
            int k_max;
            double dFvEdNx, dFvEdVy;
            double[] dFvEdMx, dFvEdMy;

            // Eccentricity of the shear is the left edge plus half the horizontal length of the
            // pattern.
            double XG = m_BoltPattern.ehL + m_BoltPattern.HorizLength / 2.0;
            // Returns the critical resultant and the components of the bolt at k_max, which are
            // shown in the report.
            ComputeShearForces(dN, dV, dM, XG, out dFvEd, out dFvEdNx, out dFvEdVy, out dFvEdMx, out dFvEdMy, out k_max);

            double alphav = GetAlphaV();
            double dBoltArea = GetBoltArea();
            // Shear resistance n * alphaV * fub * A / gammaMb: one plane with 0.6, 800 and 245
            // over 1.25 gives 94080.
            double fvrd = m_nNumberOfShearPlanes * alphav * m_dFub * dBoltArea / m_dGammaMb;
            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula"]);
            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
            else
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);

            // The report shows the four components of the critical bolt so the resultant can be
            // traced.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals"], dFvEdNx, dFvEdMx[k_max], dFvEdVy, dFvEdMy[k_max], m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);

            // Compares the critical resultant, not a per-bolt average.
            retCheck |= m_Report.Inequality("Inequality_Force", dFvEd, fvrd);

            return retCheck;
        }

        /// <summary>
        /// Slip check on the secondary side; the critical resultant is always returned, even when
        /// the grade skips the check.
        /// </summary>
        private CheckState BoltPreloadedVerification(double dM, double dN, double dV, out double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            int k_max;
            double dFvEdNx, dFvEdVy;
            double[] dFvEdMx, dFvEdMy;


            double XG = m_BoltPattern.ehL + m_BoltPattern.HorizLength / 2.0;
            // Same distribution and eccentricity as BoltVerification, so bearing receives a
            // comparable force.
            ComputeShearForces(dN, dV, dM, XG, out dFvEd, out dFvEdNx, out dFvEdVy, out dFvEdMx, out dFvEdMy, out k_max);
            // here is verification similar to bolt preloaded on main
            // verify bolts slip resistant
            {
                // Only grades 8.8 and 10.9 are slip checked; other grades write nothing here.
                if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
                {
                    m_Report.AddSection(Prompts.Instance["JCheckHighStrengthBolts"]);

                    double dBoltArea = 0.0;
                    JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);
                    // Preload 0.7 * fub * As, with no reduction for applied tension in this route.
                    double FtRd = 0.7 * m_dFub * dBoltArea;


                    double[] kSValues = new double[2] { 1.1, 1.25 };

                    string[] stepTitleHeaders = new string[2] { "JCheckSlipResistantServiceability", "JCheckSlipResistantUltimate" };
                    double kS = GetHoleSizeCoefficient();
                    // Slip resistance kS * planes * slip factor * preload, divided by the partial
                    // factor chosen by the slip state.
                    double shearValDes = kS * m_nNumberOfFrictionPlanes * m_dFrictionCoefficient * FtRd / kSValues[(int)m_SlipResistant];
                    m_Report.AddSubSection(Prompts.Instance[stepTitleHeaders[(int)m_SlipResistant]]);

                    m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended3"]));

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals5"], dFvEdNx, dFvEdMx[k_max], dFvEdVy, dFvEdMy[k_max],
                        m_nNumberOfFrictionPlanes, kS, m_dFrictionCoefficient, m_dFub, dBoltArea, kSValues[(int)m_SlipResistant]), ParagraphStatus.NormalStandard);

                    // The absolute critical resultant is compared with the slip resistance.
                    retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), shearValDes);
                }
            }

            return retCheck;
        }

        /// <summary>
        /// Shear check for bolts on the main side. Joint types with a uniform distribution return
        /// from inside the switch; the rest fall through to an eccentric distribution.
        /// </summary>
        private CheckState BoltVerificationOnMain(double dM, double dN, double dV, ref double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltShearChecking"]);
            int k_max;
            double dFvEdNx, dFvEdVy;
            double[] dFvEdMx, dFvEdMy;

            // Total bolts as columns times rows; for double side clip angles rows is 1.
            int totalNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;

            double alphav = GetAlphaV();
            double dBoltArea = GetBoltArea();

            double fvrd = m_nNumberOfShearPlanes * alphav * m_dFub * dBoltArea / m_dGammaMb;
            // For bolts of 12 or 14 diameter in the listed grades, double clip, bracing complex
            // and splice joints reduce the shear resistance to 85 percent.
            if (conditionIsVerify())
            {
                if (m_EC3Joint == EC3Joints.DoubleSideClipAngle || m_EC3Joint == EC3Joints.HSSBracingComplex || m_EC3Joint == EC3Joints.SpliceJoint)
                {
                    fvrd = (0.85) * fvrd;
                }
            }

            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula"]);
            switch (m_EC3Joint)
            {
                case EC3Joints.ClipAngle:
                case EC3Joints.MomentEndPlate:
                case EC3Joints.SingleSideEndPlate:
                case EC3Joints.FlangeHaunch:
                case EC3Joints.ApexSingleHaunch:
                case EC3Joints.DoubleSideClipAngle:
                    // Every listed joint takes the uniform share unless it is a clip angle with
                    // one identical object on the main side, which falls through to the eccentric
                    // route.
                    if (m_nNumberOfIdenticalConnObjs != 1 || !m_bBoltCheckingOnMain || m_EC3Joint != EC3Joints.ClipAngle)
                    {
                        // Uniform share of the shear over all bolts and identical objects.
                        dFvEd = dV / (totalNumberOfBolts * m_nNumberOfIdenticalConnObjs);
                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th2"]);
                        else
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh2"]);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals2"], Math.Abs(dV), m_nNumberOfIdenticalConnObjs, totalNumberOfBolts, m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);

                        retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), fvrd);
                        return retCheck;
                    }
                    break;
                case EC3Joints.SingleGusset:
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                case EC3Joints.HSSBracingComplex:
                    // A non-zero gusset position shares the shear; position 0 shares the axial
                    // force.
                    if (m_nBoltPositionForGussetJoints != 0)
                    {
                        dFvEd = dV / (totalNumberOfBolts * m_nNumberOfIdenticalConnObjs);

                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th2"]);
                        else
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh2"]);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals2"], dV, m_nNumberOfIdenticalConnObjs,
                            totalNumberOfBolts, m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
                    }
                    else
                    {
                        dFvEd = dN / (totalNumberOfBolts * m_nNumberOfIdenticalConnObjs);

                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th3"]);
                        else
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh3"]);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals2"], dN, m_nNumberOfIdenticalConnObjs,
                            totalNumberOfBolts,
                            m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
                    }

                    // Both gusset branches compare the absolute share with the resistance and
                    // return.
                    retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), fvrd);
                    return retCheck;

                case EC3Joints.SpliceJoint:
                    // Splice flange bolts take a share of the axial force plus the flange force
                    // from the moment; splice web bolts fall through to the eccentric route.
                    if (m_bBoltCheckingOnFlange)
                    {
                        double xFed, NF;

                        //determine flange axial forces
                        xFed = 0.0;

                        // Without splice data the flange force is the moment scaled by 1000 less
                        // the shear times eV.
                        if (m_SpliceEff == null)
                        {
                            // verify both flanges
                            NF = (dM * 1.0E3 - dV * m_deV);
                        }
                        else
                        {
                            // verify a flange at a time
                            NF = (m_nNumberOfFlanges * m_SpliceEff.Iy_flange / m_SpliceEff.Iy_profile) * dM * 1.0E3;
                        }

                        // Divided by the lever arm, which defaults to 0 and must be set through
                        // MomentArm.
                        xFed = NF / m_dMomentArm;

                        // Upper flange bolts add the flange force and lower flange bolts subtract
                        // it.
                        double NofF = 1.0;
                        if (!m_bBoltCheckingOnUpperFlange)
                            NofF = -1.0;

                        if (m_SpliceEff == null)
                        {
                            // single section
                            dFvEd = dN / (totalNumberOfBolts * m_nNumberOfFlanges) + (NofF * xFed) / totalNumberOfBolts;

                            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th4"], (NofF > 0.0 ? "+" : "-")));
                            else
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh4"], (NofF > 0.0 ? "+" : "-")));

                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals7"], dN, totalNumberOfBolts, m_nNumberOfFlanges, (NofF > 0.0 ? "+" : "-"), xFed, totalNumberOfBolts, m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
                        }
                        else
                        {
                            // for double section each connected element axial load
                            dFvEd = m_SpliceEff.A_flange / m_SpliceEff.A_profile * dN / totalNumberOfBolts + (NofF * xFed) / totalNumberOfBolts;

                            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th5"], (NofF > 0.0 ? "+" : "-")));
                            else
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh5"], (NofF > 0.0 ? "+" : "-")));

                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals8"], m_SpliceEff.A_flange, m_SpliceEff.A_profile, dN, totalNumberOfBolts, (NofF > 0.0 ? "+" : "-"), xFed, totalNumberOfBolts, m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);
                        }

                        // Optional extra factor on the resistance, applied only when set.
                        if (!JDUtils.Equals(m_dFvRdAdditional, 0.0))
                        {
                            fvrd *= m_dFvRdAdditional;
                        }

                        // Compares the signed share computed above.
                        retCheck |= m_Report.Inequality("Inequality_Force", dFvEd, fvrd);
                        return retCheck;
                    }
                    break;
            }

            // bolts loaded by the eccentric shear
            ComputeShearForces(dN, dV, dM, (m_BoltPattern.HorizLength / 2.0 + m_dBeamWebThickness / 2.0 + m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1]), out dFvEd, out dFvEdNx, out dFvEdVy, out dFvEdMx, out dFvEdMy, out k_max);

            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
            else
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);
            // As in BoltVerification, the report shows the critical bolt's components.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals"], dFvEdNx, dFvEdMx[k_max], dFvEdVy, dFvEdMy[k_max],
                m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);

            retCheck |= m_Report.Inequality("Inequality_Force", dFvEd, fvrd);

            return retCheck;
        }

        /// <summary>
        /// Slip check on the main side with a uniform share of the shear.
        /// </summary>
        private CheckState BoltPreloadedVerificationOnMain(double dN, double dV, out double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            // Assigned before the grade test, so bearing gets the share even when no slip check
            // runs.
            dFvEd = dV / (m_nNoOfColumns * m_nNoOfRows * m_nNumberOfIdenticalConnObjs);
            // verify bolts slip resistant
            {
                if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
                {
                    m_Report.AddSection(Prompts.Instance["JCheckHighStrengthBolts"]);

                    double dBoltArea = 0.0;
                    JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);
                    // Preload 0.7 * fub * As.
                    double FtRd = 0.7 * m_dFub * dBoltArea;

                    double[] kSValues = new double[2] { 1.1, 1.25 };

                    string[] stepTitleHeaders = new string[2] { "JCheckSlipResistantServiceability", "JCheckSlipResistantUltimate" };
                    double kS = GetHoleSizeCoefficient();
                    // Same slip resistance as the secondary side, with no tension reduction.
                    double shearValDes = kS * m_nNumberOfFrictionPlanes * m_dFrictionCoefficient * FtRd / kSValues[(int)m_SlipResistant];
                    m_Report.AddSubSection(Prompts.Instance[stepTitleHeaders[(int)m_SlipResistant]]);

                    m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended"]));

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals3"], Math.Abs(dV), m_nNumberOfIdenticalConnObjs,
                        m_nNoOfColumns * m_nNoOfRows, kS,
                        m_nNumberOfFrictionPlanes, m_dFrictionCoefficient, 0.7, m_dFub, dBoltArea, kSValues[(int)m_SlipResistant]), ParagraphStatus.NormalStandard);

                    // The absolute uniform share is compared with the slip resistance.
                    retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), shearValDes);
                }
            }

            return retCheck;
        }

        /// <summary>
        /// spliced joint all bolts preload check
        /// </summary>
        private CheckState BoltPreloadedVerificationOnMain(double dM, double dN, double dV, out double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;
            double NF;

            int totalNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;

            // Flange force from the moment, less the shear times eV, divided by the lever arm;
            // only the flange branch uses it.
            NF = (dM * 1.0E3 - dV * m_deV);
            NF = NF / m_dMomentArm;

            // Stays 0 for grades other than 8.8 and 10.9, so bearing is then checked with zero
            // force.
            dFvEd = 0.0;
            // verify bolts slip resistant          
            {
                if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
                {
                    m_Report.AddSection(Prompts.Instance["JCheckHighStrengthBolts"]);

                    double dBoltArea = 0.0;
                    JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);
                    double FtRd = 0.7 * m_dFub * dBoltArea;

                    double[] kSValues = new double[2] { 1.1, 1.25 };

                    string[] stepTitleHeaders = new string[2] { "JCheckSlipResistantServiceability", "JCheckSlipResistantUltimate" };
                    double kS = GetHoleSizeCoefficient();
                    double shearValDes = kS * m_nNumberOfFrictionPlanes * m_dFrictionCoefficient * FtRd / kSValues[(int)m_SlipResistant];
                    m_Report.AddSubSection(Prompts.Instance[stepTitleHeaders[(int)m_SlipResistant]]);

                    m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);
                    if (m_bBoltCheckingOnFlange)
                    {
                        // Upper flange adds the flange force and lower flange subtracts it.
                        int NofF = 1;
                        if (!m_bBoltCheckingOnUpperFlange)
                            NofF = -1;

                        // Axial share per bolt over both flanges plus the flange force share, as
                        // in the ordinary splice shear check.
                        dFvEd = dN / (totalNumberOfBolts * m_nNumberOfFlanges) + (NofF * NF) / totalNumberOfBolts;

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended4"], (NofF > 0 ? "+" : "-")));

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals9"], dN, totalNumberOfBolts, m_nNumberOfFlanges, (NofF > 0 ? "+" : "-"), NF, totalNumberOfBolts,
                            kS, m_nNumberOfFrictionPlanes, m_dFrictionCoefficient, 0.7, m_dFub, dBoltArea, kSValues[(int)m_SlipResistant]), ParagraphStatus.NormalStandard);
                    }
                    else // on the web
                    {
                        int k_max;
                        double dFvEdNx, dFvEdVy;
                        double[] dFvEdMx, dFvEdMy;

                        // Web bolts use the eccentric distribution, with the eccentricity taken
                        // from the left edge.
                        double XG = m_BoltPattern.ehL + m_BoltPattern.HorizLength / 2.0;
                        ComputeShearForces(dN, dV, dM, XG, out dFvEd, out dFvEdNx, out dFvEdVy, out dFvEdMx, out dFvEdMy, out k_max);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended6"]));
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals11"], dFvEdNx, dFvEdMx[k_max], dFvEdVy, dFvEdMy[k_max],
                            kS,
                            m_nNumberOfFrictionPlanes, m_dFrictionCoefficient, 0.7, m_dFub, dBoltArea, kSValues[(int)m_SlipResistant]), ParagraphStatus.NormalStandard);
                    }

                    retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), shearValDes);
                }
            }

            return retCheck;
        }

        /// <summary>
        /// Checks bearing of the given per-bolt shear first on the plate side and then on the beam
        /// or member side; dN and dV are taken but only dFvEd enters the checks.
        /// </summary>
        private CheckState BoltBearingVerification(double dN, double dV, double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltBearing"]);

            double alphaB, k1, fu, thickness;
            // true selects the plate-side coefficients.
            GetCoefficients(out alphaB, out fu, out k1, out thickness, true);

            // last formula before eq. 3.4
            double fBbPlateRD = alphaB * k1 * m_ConnObjTensileStrength[0] * m_BoltPattern.BoltDiameter * m_dTiSum_OnPlate / m_dGammaMb;
            // Reduces for slotted or oversized holes using the first hole entry.
            fBbPlateRD *= Epsilon(0);
            // The switch only picks the subtitle, apart from the splice cap below.
            switch (m_EC3Joint)
            {
                case EC3Joints.ShearPlate:
                case EC3Joints.MomentEndPlate:
                case EC3Joints.SingleSideEndPlate:
                case EC3Joints.FlangeHaunch:
                case EC3Joints.BasePlateCut:
                case EC3Joints.ApexSingleHaunch:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnPlate"]);
                    break;

                case EC3Joints.SingleGusset:
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                    // Gusset positions above 1 are titled as plate; 0 and 1 are titled as gusset
                    // plate.
                    if (m_nBoltPositionForGussetJoints > 1)
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnPlate"]);
                    else if (m_nBoltPositionForGussetJoints == 0 || m_nBoltPositionForGussetJoints == 1)
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnGussetPlate"]);
                    break;

                case EC3Joints.ClipAngle:
                case EC3Joints.ClipAngleSkewed:
                case EC3Joints.DoubleSideClipAngle:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnAngle"]);
                    break;

                case EC3Joints.HSSBracingComplex:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnGusset"]);
                    break;

                case EC3Joints.SpliceJoint:
                    if (m_bBoltCheckingOnFlange)
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnSplicePlate"]);
                    else
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnWebPlate"]);
                    // With a single bolt column in a splice the bearing is capped, for example 1.5
                    // * 360 * 20 * 10 / 1.25 = 86400.
                    if (1 == m_BoltPattern.nh) //1.5 * t * fu / gammaMb, reference ]7[
                    {
                        double maximB = 1.5 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_ConnObjThickness[0] / 1.25;
                        if (fBbPlateRD > maximB)
                            fBbPlateRD = maximB;
                    }
                    break;
            }

            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearing_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps"], Epsilon(0)));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps_Vals"],
                Math.Abs(dFvEd), Epsilon(0), alphaB, k1, m_ConnObjTensileStrength[0], m_BoltPattern.BoltDiameter, m_dTiSum_OnPlate, m_dGammaMb), ParagraphStatus.NormalStandard);

            // Plate-side bearing against the absolute per-bolt shear.
            retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), fBbPlateRD);

            // Apex haunch joints stop after the plate side.
            if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
                return retCheck;

            #region // see the second condition

            // The main-side slot settings are in force for the GetCoefficients call below and are
            // restored after the second inequality; an exception in between would leave them
            // swapped.
            int backupSlotted = m_nSlottedHoles;
            m_nSlottedHoles = m_nSlottedHolesOnMain;

            int backupSlottedDirection = m_nSlotDirection;
            m_nSlotDirection = m_nSlotDirectionOnMain;

            // false selects the beam-side coefficients.
            GetCoefficients(out alphaB, out fu, out k1, out thickness, false);

            // last formula before eq. 3.4
            double fBbBeamRD = alphaB * k1 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_dTiSum_OnBeam / m_dGammaMb;
            // The second hole entry sets the reduction on the beam side; Epsilon returns 1 if
            // there is no such entry.
            fBbBeamRD *= Epsilon(1);

            switch (m_EC3Joint)
            {
                case EC3Joints.SingleGusset:
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                    if (m_nBoltPositionForGussetJoints == 0)
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnBracing"]);
                    else
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnColumn"]);
                    break;

                case EC3Joints.HSSBracingComplex:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnSandwich"]);
                    break;

                case EC3Joints.SpliceJoint:
                    if (m_bBoltCheckingOnFlange)
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnMemberFlange"]);
                    else
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnWebMember"]);
                    // The same single-column cap as on the plate side, with the same inputs.
                    if (1 == m_BoltPattern.nh) //1.5 * t * fu / gammaMb, reference ]7[
                    {
                        double maximB = 1.5 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_ConnObjThickness[0] / 1.25;
                        if (fBbBeamRD > maximB)
                            fBbBeamRD = maximB;
                    }
                    break;

                default:
                    // For other joints the title follows the side being checked.
                    if (!m_bBoltCheckingOnMain)
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnSecBeam"]);
                    else
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnMainBeam"]);
                    break;
            }

            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearing_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps"], Epsilon(1)));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps_Vals"],
                Math.Abs(dFvEd), Epsilon(1), alphaB, k1, m_ConnObjTensileStrength[1], m_BoltPattern.BoltDiameter, m_dTiSum_OnBeam, m_dGammaMb), ParagraphStatus.NormalStandard);

            // Beam-side bearing against the same per-bolt shear.
            retCheck |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), fBbBeamRD);

            m_nSlottedHoles = backupSlotted;
            m_nSlotDirection = backupSlottedDirection;
            #endregion

            return retCheck;
        }

        /// <summary>
        /// Ordinary shear check reusing the force from the slip route, for preloaded bolts at
        /// serviceability state.
        /// </summary>
        private CheckState BoltShearVerification(double dFvEd)
        {
            CheckState retCheck = CheckState.eVerificationIsMet;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltShearChecking"]);

            double alphav = GetAlphaV();
            double dBoltArea = GetBoltArea();
            // Same resistance, and the same 85 percent reduction for small bolts, as in the
            // main-side shear check.
            double fvrd = m_nNumberOfShearPlanes * alphav * m_dFub * dBoltArea / m_dGammaMb;
            if (conditionIsVerify())
            {
                if (m_EC3Joint == EC3Joints.DoubleSideClipAngle || m_EC3Joint == EC3Joints.HSSBracingComplex || m_EC3Joint == EC3Joints.SpliceJoint)
                {
                    fvrd = (0.85) * fvrd;
                }
            }

            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
            else
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals6"], dFvEd, m_nNumberOfShearPlanes, alphav, m_dFub, dBoltArea, m_dGammaMb), ParagraphStatus.NormalStandard);

            // Compares the signed force passed in.
            retCheck |= m_Report.Inequality("Inequality_Force", dFvEd, fvrd);

            return retCheck;
        }


        /// <summary>
        /// Get the shearing coefficient 
        /// </summary>
        private double GetAlphaV()
        {
            // Grades that always get 0.6 when threaded.
            List<string> boltMaterials = new List<string>();
            boltMaterials.Add("4.6");
            boltMaterials.Add("5.6");
            boltMaterials.Add("8.8");

            // 0.6 for bolts grade 4.6, 5.6 and 8.8 (reference ]3[ table 3.4)
            if (m_ThreadCondition == eBoltThreadCondition.Unthreaded || boltMaterials.Contains(m_sBoltMaterial))
                return 0.6;
            else
                return 0.5;
        }

        /// <summary>
        /// Product of hole factors for the slip resistance; with no slots and no oversizing it
        /// stays 1.
        /// </summary>
        private double GetHoleSizeCoefficient()
        {
            double k1 = 1.0;
            // reference ]3[ table 3.7
            if (m_nSlottedHoles != 0 || m_nSlottedHolesOnMain != 0)
            {
                // Long vertical slot: half its length exceeds d0.
                if (m_BoltPattern.Hole.VertLength[0] / 2.0 > m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance)
                    k1 *= (0.63);
            }

            if (m_nSlottedHoles != 0 || m_nSlottedHolesOnMain != 0)
            {
                // Long horizontal slot; multiplies into any factor already applied.
                if (m_BoltPattern.Hole.HorizLength[0] / 2.0 > m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance)
                    k1 *= (0.7);
            }

            if (m_nSlottedHoles != 0 || m_nSlottedHolesOnMain != 0)
            {
                // Short vertical slot: half its length is below d0.
                if (m_BoltPattern.Hole.VertLength[0] / 2.0 < m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance)
                    k1 *= (0.76);
            }

            // Oversized holes apply their factor whether or not there are slots.
            if (OversizedHoles())
                k1 *= (0.85);

            // Short horizontal slot. For example, vertical length 50, horizontal 30 and d0 22
            // apply 0.63 and 0.85, giving 0.5355.
            if (m_nSlottedHoles != 0 || m_nSlottedHolesOnMain != 0)
            {
                if (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance > m_BoltPattern.Hole.HorizLength[0] / 2.0)
                    k1 *= (0.85);
            }

            return k1;
        }

        /// <summary>
        /// Bolt area - based on tensile area or nominal area
        /// </summary>
        private double GetBoltArea()
        {
            double dBoltArea = 0.0;
            // take the bolt area based on the thread condition
            // reference ]3[ 3.6.1 (7) and table 3.4
            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                JDUtils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dBoltArea);
            else
                dBoltArea = Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4.0;

            return dBoltArea;
        }

        /// <summary>
        /// Returns the coordinates of bolt (i, j) relative to the centroid. The first bolt sits at
        /// 0 and each later bolt adds the pitches before it: with pitches 80 and 80, bolt 3 sits at
        /// 160, which with a centroid of 80 gives 80.
        /// </summary>
        private void getRadialDist(int i, int j, double XG, double YG, ref double CijX, ref double CijY)
        {
            double dX = 0.0;
            double dY = 0.0;

            for (int n = 1; n < i; n++)
                dX += m_BoltPattern.IntermedDistCols[n];

            for (int n = 1; n < j; n++)
                dY += m_BoltPattern.IntermedDistRows[n];

            CijX = dX - XG;
            CijY = dY - YG;
        }

        /// <summary>
        /// Get the edge distances and the distances between holes
        /// </summary>
        private void getEdgeDistances(bool bOnPlate, bool bUsedForConditionsChecking, out double e1, out double e2, out double p1, out double p2)
        {
            e1 = 0.0;
            e2 = 0.0;
            p1 = 0.0;
            p2 = 0.0;

            // d0 used for the slot corrections.
            double holeDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance;
            double dTopOffset = 0.0;
            double dBottomOffset = 0.0;
            double dLeftOffset = 0.0;
            double dRightOffset = 0.0;

            // Off the plate, the second object's offsets extend the pattern edges.
            if (!bOnPlate)
            {
                dTopOffset = m_BoltVerticalTopOffset[1];
                dBottomOffset = m_BoltVerticalBottomOffset[1];
                dLeftOffset = m_BoltHorizontalLeftOffset[1];
                dRightOffset = m_BoltHorizontalRightOffset[1];
            }

            bool bClipAngle = m_EC3Joint == EC3Joints.ClipAngle || m_EC3Joint == EC3Joints.ClipAngleSkewed || m_EC3Joint == EC3Joints.DoubleSideClipAngle;
            bool bGusset = m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset;

            if (m_nSlottedHoles == 0)
            {
                // Smallest edge distance in each direction.
                e1 = Math.Min(m_BoltPattern.evT + dTopOffset, m_BoltPattern.evB + dBottomOffset);
                e2 = Math.Min(m_BoltPattern.ehL + dLeftOffset, m_BoltPattern.ehR + dRightOffset);

                // Clip angles use one fixed side: left on the main side, right on the secondary
                // side.
                if (bClipAngle)
                {
                    if (m_bBoltCheckingOnMain)
                        e2 = m_BoltPattern.ehL + dLeftOffset;
                    else
                        e2 = m_BoltPattern.ehR + dRightOffset;
                }

                switch (m_EC3Joint)
                {
                    case EC3Joints.MomentEndPlate:
                    case EC3Joints.SingleSideEndPlate:
                    case EC3Joints.FlangeHaunch:
                    case EC3Joints.SingleGusset:
                    case EC3Joints.DoubleGusset:
                    case EC3Joints.TripleGusset:
                    case EC3Joints.ApexSingleHaunch:
                        // When there are enough rows, pitches next to outer bolt groups are
                        // skipped. With 5 rows and outer counts {1, 1}, pitches 1 and 4 are
                        // skipped, leaving the minimum of 2 and 3. If the test fails, p1 and p2
                        // stay 0.
                        if (m_BoltPattern.IntermedDistRows.Length - 2 >= m_NumberOfOuterBolts[0])
                        {
                            // the distances next to the outer bolts are not taken into account
                            p1 = Double.MaxValue;
                            for (int i = 1; i < m_BoltPattern.IntermedDistRows.Length - 1; i++)
                            {
                                if (i != m_NumberOfOuterBolts[0] && i != m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1])
                                    p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i]);
                            }

                            p2 = Double.MaxValue;
                            // The middle column pitch is skipped; with two columns this is the
                            // only pitch, so a gusset takes it directly and other joints keep the
                            // sentinel.
                            int middleColumn = (m_BoltPattern.IntermedDistCols.Length - 1) / 2;
                            if (3 == m_BoltPattern.IntermedDistCols.Length && bGusset)
                                p2 = m_BoltPattern.IntermedDistCols[1];

                            for (int i = 1; i < m_BoltPattern.IntermedDistCols.Length - 1; i++)
                            {
                                if (i != middleColumn)
                                    p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[i]);
                            }
                        }
                        break;

                    default:
                        // Other joints take the smallest of all pitches.
                        p1 = Double.MaxValue;
                        for (int i = 1; i < m_BoltPattern.IntermedDistRows.Length - 1; i++)
                            p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i]);

                        p2 = Double.MaxValue;
                        for (int i = 1; i < m_BoltPattern.IntermedDistCols.Length - 1; i++)
                            p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[i]);

                        // Circular tube plates use the set spacing in both directions.
                        if (m_EC3Joint == EC3Joints.TubeBasePlate && m_bCircularPlate)
                        {
                            p1 = m_dSpacingBetween2Bolts;
                            p2 = m_dSpacingBetween2Bolts;
                        }
                        break;
                }
            }
            else
            {
                // Slot type 1 in condition mode, or any side off the plate, uses the second hole
                // entry.
                int holeIndex = 0;
                if ((m_nSlottedHoles == 1 && bUsedForConditionsChecking) || !bOnPlate)
                    holeIndex = 1;

                // The slot adds its length beyond d0 to the horizontal hole size.
                double slotLength = m_BoltPattern.Hole.HorizLength[holeIndex] - holeDiameter;

                // Edge minus half the vertical hole, plus half d0, shifted by the vertical offset:
                // 40 - 15 + 11 = 36 for a hole length of 30 and d0 = 22.
                e1 = Math.Min(m_BoltPattern.evT - m_BoltPattern.Hole.VertLength[holeIndex] / 2.0 + holeDiameter / 2.0 - m_BoltPattern.Hole.VertOffset[holeIndex] + dTopOffset,
                              m_BoltPattern.evB - m_BoltPattern.Hole.VertLength[holeIndex] / 2.0 + holeDiameter / 2.0 + m_BoltPattern.Hole.VertOffset[holeIndex] + dBottomOffset);
                // Horizontal edges lose half the slot length and shift by the horizontal offset.
                e2 = Math.Min(m_BoltPattern.ehL + dLeftOffset - slotLength / 2.0 + m_BoltPattern.Hole.HorizOffset[holeIndex],
                              m_BoltPattern.ehR + dRightOffset - slotLength / 2.0 - m_BoltPattern.Hole.HorizOffset[holeIndex]);

                if (bClipAngle)
                {
                    if (m_bBoltCheckingOnMain)
                        e2 = m_BoltPattern.ehL + dLeftOffset - slotLength / 2.0 + m_BoltPattern.Hole.HorizOffset[holeIndex];
                    else
                        e2 = m_BoltPattern.ehR + dRightOffset - slotLength / 2.0 - m_BoltPattern.Hole.HorizOffset[holeIndex];
                }

                switch (m_EC3Joint)
                {
                    case EC3Joints.MomentEndPlate:
                    case EC3Joints.SingleSideEndPlate:
                    case EC3Joints.FlangeHaunch:
                    case EC3Joints.SingleGusset:
                    case EC3Joints.DoubleGusset:
                    case EC3Joints.TripleGusset:
                    case EC3Joints.BasePlateCut:
                    case EC3Joints.ApexSingleHaunch:
                    case EC3Joints.HSSBracingComplex:
                        // Same outer-bolt exclusion as for round holes, with each pitch reduced by
                        // the hole length beyond d0.
                        if (m_BoltPattern.IntermedDistRows.Length - 2 >= m_NumberOfOuterBolts[0])
                        {
                            p1 = Double.MaxValue;
                            for (int i = 1; i < m_BoltPattern.IntermedDistRows.Length - 1; i++)
                            {
                                if (i != m_NumberOfOuterBolts[0] && i != m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1])
                                    p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i] - m_BoltPattern.Hole.VertLength[holeIndex] + holeDiameter);
                            }

                            p2 = Double.MaxValue;
                            if (3 == m_BoltPattern.IntermedDistCols.Length && bGusset)
                                p2 = m_BoltPattern.IntermedDistCols[1];

                            // Only the first column pitch is reduced and compared here.
                            if (m_BoltPattern.IntermedDistCols.Length > 2)
                                p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[1] - m_BoltPattern.Hole.HorizLength[holeIndex] + holeDiameter);
                        }
                        break;

                    default:
                        p1 = Double.MaxValue;
                        for (int i = 1; i < m_BoltPattern.IntermedDistRows.Length - 1; i++)
                            p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i] - m_BoltPattern.Hole.VertLength[holeIndex] + holeDiameter);

                        p2 = Double.MaxValue;
                        for (int i = 1; i < m_BoltPattern.IntermedDistCols.Length - 1; i++)
                            p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[i] - m_BoltPattern.Hole.HorizLength[holeIndex] + holeDiameter);
                        break;
                }

                // the slot direction swaps the edge distances
                if (m_nSlotDirection == 1 && bUsedForConditionsChecking)
                {
                    double dTemp = e1;
                    e1 = e2;
                    e2 = dTemp;
                }
            }

            // A single line has no pitch; the sentinel makes the spacing rules skip it.
            if (m_BoltPattern.nh == 1)
                p2 = Double.MaxValue;

            if (m_BoltPattern.nv == 1)
                p1 = Double.MaxValue;

            // Gusset bracing outside condition mode takes e1 from the end entries of the row
            // array: the last entry on the plate side, the first off it. On the plate side e2
            // becomes the sentinel.
            bool bGussetOnBracing = bGusset && m_nBoltPositionForGussetJoints == 0;
            if (bGussetOnBracing && bOnPlate && !bUsedForConditionsChecking)
            {
                e1 = m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1];
                e2 = Double.MaxValue;
            }

            if (bGussetOnBracing && !bOnPlate && !bUsedForConditionsChecking)
                e1 = m_BoltPattern.IntermedDistRows[0];
        }

        /// <summary>
        /// Shares axial force and shear equally over all bolts, adds moment components proportional
        /// to each bolt's distance from the centroid, and returns the largest resultant and its
        /// bolt index.
        /// </summary>
        private void ComputeShearForces(double dN, double dV, double dM, double dEccentricity, out double dFvEd, out double dFvEdNx, out double dFvEdVy, out double[] dFvEdMx, out double[] dFvEdMy, out int k_max)
        {
            // Splice web bolts take only the web area share of the axial force.
            if (m_EC3Joint == EC3Joints.SpliceJoint && m_SpliceEff != null)
            {
                // according with ]7[-81
                dFvEdNx = dN * m_SpliceEff.A_web / m_SpliceEff.A_profile / (m_nNoOfColumns * m_nNoOfRows);
            }
            else
                dFvEdNx = dN / (m_nNoOfColumns * m_nNoOfRows);
            // Shear is shared evenly over every bolt.
            dFvEdVy = dV / (m_nNoOfColumns * m_nNoOfRows);
            // get the shear forces

            double XG = getWeightCenterCoordinateOnOneDir(m_BoltPattern.IntermedDistCols);
            double YG = getWeightCenterCoordinateOnOneDir(m_BoltPattern.IntermedDistRows);

            // Indexed from 1 to match the column and row loops; index 0 is unused.
            double[,] CijX = new double[m_nNoOfColumns + 1, m_nNoOfRows + 1];
            double[,] CijY = new double[m_nNoOfColumns + 1, m_nNoOfRows + 1];
            double Sk = 0.0;

            //determine distances
            for (int i = 1; i <= m_nNoOfColumns; i++)
            {
                for (int j = 1; j <= m_nNoOfRows; j++)
                {
                    getRadialDist(i, j, XG, YG, ref CijX[i, j], ref CijY[i, j]);

                    // Sum of squared distances of all bolts, the polar term that divides every
                    // moment component.
                    Sk += Math.Pow(CijX[i, j], 2) + Math.Pow(CijY[i, j], 2);
                }
            }

            // Indexed by a running counter k from 0, one entry per bolt.
            dFvEdMx = new double[m_nNoOfColumns * m_nNoOfRows + 1];
            dFvEdMy = new double[m_nNoOfColumns * m_nNoOfRows + 1];

            dFvEd = 0.0;

            // Direction of the axial eccentricity term in the double clip and splice moments.
            double sign = 1.0;
            if (m_bAxialLoadIsAbove)
                sign = -1;
            k_max = 0;
            int k = 0;


            // determine the critical combination
            for (int i = 1; i <= m_nNoOfColumns; i++)
            {
                for (int j = 1; j <= m_nNoOfRows; j++)
                {
                    // get the shearing force efforts
                    // if gusset situation
                    if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                    {
                        // Gussets take the moment scaled by 1000 directly.
                        dFvEdMx[k] = dM * Math.Pow(10.0, 3.0) * CijY[i, j] / Sk;
                        dFvEdMy[k] = dM * Math.Pow(10.0, 3.0) * CijX[i, j] / Sk;
                    }
                    else if (m_EC3Joint == EC3Joints.DoubleSideClipAngle || m_EC3Joint == EC3Joints.SpliceJoint)
                    {
                        if (m_EC3Joint == EC3Joints.SpliceJoint && m_SpliceEff != null)
                        {
                            // according with ]7[-81
                            dFvEdMx[k] = (dV * m_deV - (m_SpliceEff.Iy_web / m_SpliceEff.Iy_profile) * dM * Math.Pow(10.0, 3.0) +
                                            sign * dN * (m_SpliceEff.A_web / m_SpliceEff.A_profile) * m_deN) * CijY[i, j] / Sk;
                            dFvEdMy[k] = (dV * m_deV - (m_SpliceEff.Iy_web / m_SpliceEff.Iy_profile) * dM * Math.Pow(10.0, 3.0) +
                                            sign * dN * (m_SpliceEff.A_web / m_SpliceEff.A_profile) * m_deN) * CijX[i, j] / Sk;
                        }
                        else
                        {
                            dFvEdMx[k] = (dV * m_deV - dM * Math.Pow(10.0, 3.0) + sign * dN * m_deN) * CijY[i, j] / Sk;
                            dFvEdMy[k] = (dV * m_deV - dM * Math.Pow(10.0, 3.0) + sign * dN * m_deN) * CijX[i, j] / Sk;
                        }
                    }
                    else
                    {
                        // Other joints use shear times the eccentricity passed in; the gusset and
                        // splice branches ignore it.
                        dFvEdMx[k] = dV * dEccentricity * CijY[i, j] / Sk;
                        dFvEdMy[k] = dV * dEccentricity * CijX[i, j] / Sk;
                    }

                    // Resultant on this bolt: Nx 10, Mx 30, Vy 20 and My -5 give sqrt(40 squared +
                    // 15 squared) = 42.72.
                    double ftValue = Math.Sqrt(Math.Pow(dFvEdNx + dFvEdMx[k], 2) + Math.Pow(dFvEdVy + dFvEdMy[k], 2));

                    // Strictly greater keeps the first bolt on ties; if all resultants are 0,
                    // k_max and dFvEd stay 0.
                    if (ftValue > dFvEd)
                    {
                        k_max = k;
                        dFvEd = ftValue;
                    }

                    k++;
                }
            }
        }

        /// <summary>
        /// Returns the largest lever arm and the weighted sum of squared lever arms for bolt rows
        /// above a compression point, for the moment term of the tension check.
        /// </summary>
        private void GetHrData(out double dH1, out double dHr_sum)
        {
            // One slot per row up to the number of rows less the outer count at the second end.
            double[] m_Hr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];
            dHr_sum = 0.0;

            // Compression point at the bottom offset of the third object plus half the flange
            // thickness; for a cut base plate a negative offset resets it to 0.
            double dH = m_BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2.0;
            if (m_EC3Joint == EC3Joints.BasePlateCut && m_BoltVerticalBottomOffset[2] < 0)
                dH = 0;

            dH1 = 0.0;
            {
                double dSum = 0.0;
                {
                    // Accumulates entries from the last one downward. Entries 60, 80 and 50 with a
                    // point at 50 give lever arms 0, 80 and 140, and a sum of squares of 26000.
                    for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
                    {
                        dSum += m_BoltPattern.IntermedDistRows[i];
                        if (dSum >= dH)
                        {
                            m_Hr[i] = dSum - dH;
                            dHr_sum += (m_Hr[i] * m_Hr[i]);
                            // Rows with several bolts add their squared lever arm again for each
                            // extra bolt; the last index is clamped to the array's end.
                            if (m_nBoltsIndex != null && i <= m_nBoltsIndex.Length)
                            {
                                int multiIndex = (i == m_nBoltsIndex.Length ? (i - 1) : i);
                                dHr_sum += (m_nBoltsIndex[multiIndex] - 1) * m_Hr[i] * m_Hr[i];
                            }
                        }
                    }
                }
            }
            // Index 1 has accumulated the most, so it holds the largest lever arm; it stays 0 if
            // no row reached the point.
            dH1 = m_Hr[1];
        }

        /// <summary>
        /// True only for bolt diameters of exactly 12 or 14 in one of the listed grades; it drives
        /// the 85 percent shear resistance reduction.
        /// </summary>
        private bool conditionIsVerify()
        {
            // valid bolt properties as per ]3[, 3.14, figure 3-11
            List<string> boltMaterials = new List<string>();
            boltMaterials.Add("4.8");
            boltMaterials.Add("5.8");
            boltMaterials.Add("6.8");
            boltMaterials.Add("8.8");
            boltMaterials.Add("10.9");

            List<double> boltMaterials_k2 = new List<double>() { 12, 14 };
            if (boltMaterials_k2.Contains(m_BoltPattern.BoltDiameter)) //k2 should be 0.9 instead 1.0
                return boltMaterials.Contains(m_sBoltMaterial);

            return false;
        }

        /// <summary>
        /// Holes count as oversized when d0 reaches the oversized hole diameter, within the
        /// library's equality tolerance.
        /// </summary>
        private bool OversizedHoles()
        {
            if (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance > m_BoltPattern.Hole.OversizedHoleDiameter ||
                JDUtils.Equals(m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance, m_BoltPattern.Hole.OversizedHoleDiameter))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bearing reduction for the hole at nIndex: 0.6 when longer horizontally than vertically,
        /// 0.8 when oversized, and 0.48 when both apply.
        /// </summary>
        private double Epsilon(int nIndex)
        {
            double epsilon = 1.0;
            if (nIndex >= m_BoltPattern.Hole.HorizLength.Length) // reference ]3[, 4.2 (15)
                return epsilon;

            if (m_BoltPattern.Hole.HorizLength[nIndex] > m_BoltPattern.Hole.VertLength[nIndex])
                epsilon *= (0.6); // reference ]3[, 3.15c - see paragraph 5, cluase b

            if (OversizedHoles())
                epsilon *= (0.8); // reference ]3[, 3.15c - see paragraph 5, cluase a

            return epsilon;
        }

        /// <summary>
        /// Writes the chapter heading that groups the following sections. Single gussets get one
        /// only at position 0, and corner base plates, bracing complexes and splices get none.
        /// </summary>
        private void DisplayChapterName()
        {
            // display the respective chapter name
            switch (m_EC3Joint)
            {
                case EC3Joints.ClipAngle:
                case EC3Joints.ClipAngleSkewed:
                case EC3Joints.DoubleSideClipAngle:
                    if (m_bBoltCheckingOnMain)
                        m_Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationMain"]);
                    else
                        m_Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationSecondary"]);
                    break;

                case EC3Joints.SingleGusset:
                    if (m_nBoltPositionForGussetJoints == 0)
                        m_Report.AddChapter(Prompts.Instance["JCheck_BracingGussetConnection"]);
                    break;

                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                    if (m_nBoltPositionForGussetJoints == 0)
                        m_Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], m_nBeamIndex));
                    break;

                case EC3Joints.BasePlateCut:
                case EC3Joints.BasePlate:
                case EC3Joints.TubeBasePlate:
                    m_Report.AddChapter(Prompts.Instance["JCheck_AnchorBoltVerification"]);
                    break;

                case EC3Joints.CornerBasePlate:
                case EC3Joints.HSSBracingComplex:
                case EC3Joints.SpliceJoint:
                    break;

                default:
                    m_Report.AddChapter(Prompts.Instance["JCheck_BoltVerification"]);
                    break;
            }
        }

        /// <summary>
        /// Get the weight center
        /// </summary>
        private double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            double resultDist = 0.0;
            double dimOnDirection = 0.0;

            int length = dist.Length - 1;
            if (length <= 1)
                return 0.0;

            for (int i = 1; i < dist.Length - 1; i++)
            {
                dimOnDirection += dist[i];
                resultDist += dimOnDirection;
            }

            return resultDist / (length);
        }
        #endregion //Protected members

        #region Properties
        /// <summary>
        /// Plate-side thickness sum; Check overwrites it except for base plates, gussets, double
        /// clip angles and splices at gusset position 0.
        /// </summary>
        public double TiSum_OnPlate
        {
            get
            {
                return m_dTiSum_OnPlate;
            }
            set
            {
                m_dTiSum_OnPlate = value;
            }
        }

        /// <summary>
        /// Beam-side thickness sum; Check overwrites it under the same conditions.
        /// </summary>
        public double TiSum_OnBeam
        {
            get
            {
                return m_dTiSum_OnBeam;
            }
            set
            {
                m_dTiSum_OnBeam = value;
            }
        }

        /// <summary>
        /// 0 means round holes; 1 also switches edge measurement to the second hole entry in
        /// condition mode.
        /// </summary>
        public int SlottedHoles
        {
            get
            {
                return m_nSlottedHoles;
            }
            set
            {
                m_nSlottedHoles = value;
            }
        }

        public int SlottedDirection
        {
            get
            {
                return m_nSlotDirection;
            }
            set
            {
                m_nSlotDirection = value;
            }
        }

        public int SlottedHolesOnMain
        {
            get
            {
                return m_nSlottedHolesOnMain;
            }
            set
            {
                m_nSlottedHolesOnMain = value;
            }
        }

        public int SlottedDirectionOnMain
        {
            get
            {
                return m_nSlotDirectionOnMain;
            }
            set
            {
                m_nSlotDirectionOnMain = value;
            }
        }

        public int NumberOfIdenticalConnObjs
        {
            get
            {
                return m_nNumberOfIdenticalConnObjs;
            }
            set
            {
                m_nNumberOfIdenticalConnObjs = value;
            }
        }

        public int NumberOfShearPlanes
        {
            get
            {
                return m_nNumberOfShearPlanes;
            }
            set
            {
                m_nNumberOfShearPlanes = value;
            }
        }

        public double SecBeamWidth
        {
            get
            {
                return m_dSecBeamWidth;
            }
            set
            {
                m_dSecBeamWidth = value;
            }
        }

        public string BoltStandard
        {
            get
            {
                return m_sBoltStandard;
            }
            set
            {
                m_sBoltStandard = value;
            }
        }

        public string BoltMaterial
        {
            get
            {
                return m_sBoltMaterial;
            }
            set
            {
                m_sBoltMaterial = value;
            }
        }

        /// <summary>
        /// Replacing an array must keep at least two entries, because index 1 is read off the
        /// plate.
        /// </summary>
        public double[] BoltVerticalTopOffset
        {
            get
            {
                return m_BoltVerticalTopOffset;
            }
            set
            {
                m_BoltVerticalTopOffset = value;
            }
        }

        /// <summary>
        /// Needs at least three entries, because GetHrData reads index 2.
        /// </summary>
        public double[] BoltVerticalBottomOffset
        {
            get
            {
                return m_BoltVerticalBottomOffset;
            }
            set
            {
                m_BoltVerticalBottomOffset = value;
            }
        }

        public double[] BoltHorizontalLeftOffset
        {
            get
            {
                return m_BoltHorizontalLeftOffset;
            }
            set
            {
                m_BoltHorizontalLeftOffset = value;
            }
        }

        public double[] BoltHorizontalRightOffset
        {
            get
            {
                return m_BoltHorizontalRightOffset;
            }
            set
            {
                m_BoltHorizontalRightOffset = value;
            }
        }

        public bool BoltCheckingOnMain
        {
            get
            {
                return m_bBoltCheckingOnMain;
            }
            set
            {
                m_bBoltCheckingOnMain = value;
            }
        }

        public bool ColumnSituation
        {
            get
            {
                return m_bColumnSituation;
            }
            set
            {
                m_bColumnSituation = value;
            }
        }

        public bool BoltCheckingOnUpperFlange
        {
            get
            {
                return m_bBoltCheckingOnUpperFlange;
            }
            set
            {
                m_bBoltCheckingOnUpperFlange = value;
            }
        }

        public bool BoltCheckingOnFlange
        {
            get
            {
                return m_bBoltCheckingOnFlange;
            }
            set
            {
                m_bBoltCheckingOnFlange = value;
            }
        }

        public double BeamWebThickness
        {
            get
            {
                return m_dBeamWebThickness;
            }
            set
            {
                m_dBeamWebThickness = value;
            }
        }

        public double SecBeamFlange
        {
            get
            {
                return m_dSecBeamFlange;
            }
            set
            {
                m_dSecBeamFlange = value;
            }
        }

        /// <summary>
        /// Must hold two entries; both are read.
        /// </summary>
        public int[] NumberOfOuterBolts
        {
            get
            {
                return m_NumberOfOuterBolts;
            }
            set
            {
                m_NumberOfOuterBolts = value;
            }
        }

        public eBoltThreadCondition ThreadCondition
        {
            get
            {
                return m_ThreadCondition;
            }
            set
            {
                m_ThreadCondition = value;
            }
        }

        public int BoltPositionForGussetJoints
        {
            get
            {
                return m_nBoltPositionForGussetJoints;
            }
            set
            {
                m_nBoltPositionForGussetJoints = value;
            }
        }

        public int BeamIndex
        {
            get
            {
                return m_nBeamIndex;
            }
            set
            {
                m_nBeamIndex = value;
            }
        }

        /// <summary>
        /// Read-only; set only by the base plate punching check.
        /// </summary>
        public double MinFvbRd
        {
            get
            {
                return m_dMinFvbRd;
            }
        }

        public eStandardEN StandardEN
        {
            get
            {
                return m_StandardEN;
            }
            set
            {
                m_StandardEN = value;
            }
        }

        public eBoltsOption BoltsOption
        {
            get
            {
                return m_BoltsOption;
            }
            set
            {
                m_BoltsOption = value;
            }
        }

        public eSlipResistant SlipResistant
        {
            get
            {
                return m_SlipResistant;
            }
            set
            {
                m_SlipResistant = value;
            }
        }

        public eSteel Steel
        {
            get
            {
                return m_Steel;
            }
            set
            {
                m_Steel = value;
            }
        }

        public double FrictionCoefficient
        {
            get
            {
                return m_dFrictionCoefficient;
            }
            set
            {
                m_dFrictionCoefficient = value;
            }
        }

        public int NumberOfFrictionPlanes
        {
            get
            {
                return m_nNumberOfFrictionPlanes;
            }
            set
            {
                m_nNumberOfFrictionPlanes = value;
            }
        }

        /// <summary>
        /// May be left null, in which case each row counts once.
        /// </summary>
        public int[] BoltsIndex
        {
            get
            {
                return m_nBoltsIndex;
            }
            set
            {
                m_nBoltsIndex = value;
            }
        }

        public bool CircularPlate
        {
            get
            {
                return m_bCircularPlate;
            }
            set
            {
                m_bCircularPlate = value;
            }
        }

        /// <summary>
        /// Overrides the count derived from the pattern in the constructor; the shear and tension
        /// shares divide by the product of columns and rows.
        /// </summary>
        public int NoOfColumns
        {
            get
            {
                return m_nNoOfColumns;
            }
            set
            {
                m_nNoOfColumns = value;
            }
        }

        /// <summary>
        /// Overrides the derived row count, including the fixed 1 for double side clip angles.
        /// </summary>
        public int NoOfRows
        {
            get
            {
                return m_nNoOfRows;
            }
            set
            {
                m_nNoOfRows = value;
            }
        }

        /// <summary>
        /// Write-only; the denominator of the ymax ratio, which must be non-zero before it is used.
        /// </summary>
        public double Sum_Yi
        {
            set
            {
                m_dSum_yi = value;
            }
        }

        public double Ymax
        {
            set
            {
                m_dYmax = value;
            }
        }

        public double Ev
        {
            get
            {
                return m_deV;
            }
            set
            {
                m_deV = value;
            }
        }

        public double En
        {
            get
            {
                return m_deN;
            }
            set
            {
                m_deN = value;
            }
        }

        /// <summary>
        /// Write-only; true flips the sign of the axial eccentricity term.
        /// </summary>
        public bool AxialLoadIsAbove
        {
            set
            {
                m_bAxialLoadIsAbove = value;
            }
        }

        public double NominalYieldStrength
        {
            get
            {
                return m_dNominalYieldStrength;
            }
            set
            {
                m_dNominalYieldStrength = value;
            }
        }

        public double MomentArm
        {
            get
            {
                return m_dMomentArm;
            }
            set
            {
                m_dMomentArm = value;
            }
        }

        /// <summary>
        /// Flange count, stored as a double and used as a divisor of the axial share in the splice
        /// checks.
        /// </summary>
        public double NumberOfFlanges
        {
            get
            {
                return m_nNumberOfFlanges;
            }
            set
            {
                m_nNumberOfFlanges = value;
            }
        }

        /// <summary>
        /// Write-only; 0 leaves the splice flange resistance unchanged.
        /// </summary>
        public double FvRdAdditional
        {
            set
            {
                m_dFvRdAdditional = value;
            }
        }

        public int StaggerType
        {
            get
            {
                return m_nStaggerType;
            }
            set
            {
                m_nStaggerType = value;
            }
        }

        /// <summary>
        /// Write-only; used as both pitches for circular tube base plates.
        /// </summary>
        public double SpacingBetween2Bolts
        {
            set
            {
                m_dSpacingBetween2Bolts = value;
            }
        }

        /// <summary>
        /// Write-only; null selects the single-section splice formulas.
        /// </summary>
        public SpliceJointEffortDistribution SpliceJoint_EffortDistribution
        {
            set
            {
                m_SpliceEff = value;
            }
        }

        #endregion
    }
}
