/*
 * Checks bolt tension, punching, shear-plus-tension and T-stub tension resistances for bolted
 * moment joints (end plates, haunches, base plates) and writes every formula, value and inequality
 * to a JointDesignReport. Check is the entry point. For joints other than base plates it first
 * runs a BoltStrengthCheck on the main member and a combined bolt verification. It then fills
 * per-row data (bolt-row forces, m/e/n parameters, effective lengths) and per-group data, and runs
 * the individual-row and group-of-rows checks that read them. Results are OR-ed into one
 * CheckState. The methods share a lot of state through fields and through the
 * StiffenersStrengthCheck held in StiffenerInspector, which must be assigned before Check because
 * force and web-resistance values are written into it and read back later in the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;

namespace EC3JointDesign
{
   /// <summary>
   /// Callers build it with the connected-object arrays, then set properties such as
   /// StiffenerInspector, BoltsIndex, NumberOfOuterBolts, the vertical and horizontal offsets, the
   /// stiffener index lists, welds and web thicknesses, and then call Check. The public
   /// IndividualBoltRows and GroupOfBoltRows structs and array properties such as FtrEd, FtrRd,
   /// BeffTrWc, MinLeff_col, MinLeff_plate and DesignTensionResistance hold the computed values
   /// after Check returns.
   /// </summary>
   internal class BoltStrengthCheck_Moment
   {
      #region Constructor

      /// <summary>
      /// Thicknesses, TensileStrengths and YieldingStrengths are parallel arrays indexed by
      /// connected object. Index 0 is used as the plate that bends as a T-stub (end or base plate),
      /// index 1 supplies the yield strength used for column web tension and column bending, and
      /// index 2 supplies the yield strength for web tension and the extra thickness added to bolt
      /// length. Paths that read index 2 therefore need at least three entries.
      /// </summary>
      public BoltStrengthCheck_Moment(EC3Joints _EC3Joint, UnitsManager UM
                                 , JointDesignReport Report, DesignSystem _DesignSystem, RectangularBoltPattern pattern
                                 , double[] Thicknesses, double[] TensileStrengths, double[] YieldingStrengths
                                 , ProfileData _MainBeamProfData, ProfileData _SecBeamProfData)
      {
         m_EC3Joint = _EC3Joint;
         m_Report = Report;
         m_BoltPattern = pattern;
         m_UM = UM;
         m_ConnObjThickness = Thicknesses;
         m_ConnObjTensileStrength = TensileStrengths;
         m_ConnObjYieldingStrength = YieldingStrengths;
         // Formatter used through GenericString to place values with units into the prompt
         // templates of the report.
         m_UnitFormattableString = new UnitFormattableString(UM);
         // The connected-object count sizes the horizontal offset arrays below with one extra
         // slot, so with three objects they hold four entries. The geometry code reads indexes 1
         // and 2 of them.
         m_nNumberOfConnObjs = Thicknesses.Length;
         m_nNumberOfIdenticalConnObjs = 1;
         // Vertical offsets have three slots. The geometry code reads index 1 (added to the first
         // row spacing to form e1, and compared with cumulative row spacing to detect extension
         // rows) and index 2 (compared with cumulative row spacing to count rows above it).
         // Callers can replace these arrays through the properties.
         m_BoltVerticalTopOffset = new double[3];
         m_BoltVerticalBottomOffset = new double[3];
         m_BoltHorizontalLeftOffset = new double[m_nNumberOfConnObjs + 1];
         m_BoltHorizontalRightOffset = new double[m_nNumberOfConnObjs + 1];
         // Index 0 holds the number of rows counted as outer (extension) rows above the others.
         // Index 1 is subtracted from nv when the p-distance arrays and the row groups are sized,
         // so that many rows at the far end are left out of the group analysis.
         m_NumberOfOuterBolts = new int[3];
         // One-element placeholder so FtrEd is never null before Fill_IndividualBoltRowsData
         // replaces it with the real per-row forces.
         m_dFtrEd = new double[1];

         m_DesignSystem = _DesignSystem;

         // Default bolt description. Check looks up fub and the washer, nut and head thicknesses
         // from these strings, so callers wanting other bolts must set BoltStandard, BoltMaterial
         // and BoltAssembly before calling Check.
         m_sBoltStandard = "6914";
         m_sBoltMaterial = "10.9";
         m_sBoltAssembly = "NaW";
         m_ThreadCondition = eBoltThreadCondition.Threaded;
         m_dSecBeamWidth = 0;
         m_dSecBeamFlange = 0;

         // Slotted-hole settings are only forwarded to the BoltStrengthCheck built in
         // Call_BoltStrengthCheckOnMain; nothing else in this class reads them.
         m_nSlottedHoles = 0; //No slotted holes
         m_nSlotDirection = 0; 
         m_nSlottedHolesOnMain = 0; //No slotted holes
         m_nSlotDirectionOnMain = 0; 

         // Replaced in Check by the lookup on bolt standard and material; every resistance using
         // fub is computed after that lookup.
         m_dFub = 0;
         // Default web thicknesses of 10 feed ComputeDesignTensionResistance_BeamTension unless
         // BeamWebThickness or HaunchWebThickness are set.
         m_dBeamWebThickness = 10; 
         m_dHaunchWebThickness = 10;
         m_dPlateClearance = 0;
         // Throat thicknesses default to zero, so unless Welds is filled every 0.8·√2·a weld
         // deduction in the geometry drops out.
         Welds = new WeldData ();
         IndividualBoltRows = new IndividualBoltRowsData ();
         GroupOfBoltRows = new GroupOfBoltRowsData ();
         m_bOutsideTopStiffener = false;
         m_bIsEndPlateWider = false;
         m_MainBeamProfData = _MainBeamProfData;
         m_SecBeamProfData = _SecBeamProfData;
         // Recomputed in both Fill methods before the effective-length routines read it, so this
         // initial value only matters if those routines run first.
         bColumnEndCase = false;
         m_bMoreThanTwoOutSideBolts = false;
         m_bCheckAsIndividual = false;
         m_LoadDirection = eLoadDirection.kParallelWithWeb;
         m_StandardEN = eStandardEN.EN_10025;

         // Rows whose web-tension resistance should use the haunch web thickness.
         // ComputeDesignTensionResistance_BeamTension converts this list with
         // ToArray(typeof(int)), so every element must be a boxed int.
         BoltsIndexBetweenHaunchAndBeamFlange = new ArrayList ();
      }
      #endregion

      #region Public methods
      /// <summary>
      /// Runs the full bolt verification for design axial force dN, shear dV and moment dM. dM is
      /// multiplied by 1000 when turned into bolt forces, while dN and dV are used as given. Each
      /// sub-check returns a CheckState that is OR-ed in, so a failing flag raised early is not
      /// cleared by later checks that pass.
      /// </summary>
      public CheckState Check(double dN, double dV, double dM)
      {
         CheckState State = CheckState.eVerificationIsMet;
         // These two lookups must come first. m_dFub feeds every bolt resistance below, and the
         // washer, nut and head thicknesses feed the bolt elongation length used in the prying
         // tests.
         Utils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);
         AstorBase.Instance.getBoltThicknesses(m_sBoltStandard, m_sBoltMaterial, m_sBoltAssembly, m_BoltPattern.BoltDiameter, out m_dWaserThicknes, out m_dNutThickness, out m_dBoltHeadThickness);

         // Base-plate joints (BasePlateCut, BasePlate, TubeBasePlate) skip the main-member bolt
         // check and the shear/tension/punching verification and go straight to the T-stub checks.
         if ((m_EC3Joint != EC3Joints.BasePlateCut) && (m_EC3Joint != EC3Joints.BasePlate) && (m_EC3Joint != EC3Joints.TubeBasePlate))
         {
            // A failed main-member check sets kVerificationNeeded, and later results are OR-ed
            // onto that flag rather than replacing it.
            eJointStatus nRetVal = Call_BoltStrengthCheckOnMain(dN, dV, dM);
            if (nRetVal == eJointStatus.kJointStatusVERIFICATION_FAIL)
               State = CheckState.kVerificationNeeded;

            State |= BoltShearAndTensionVerification (dN, dV, dM);
         }

         // The public fields are passed by ref, so the Fill methods write straight into
         // IndividualBoltRows and GroupOfBoltRows. The group fill takes the row forces just
         // computed, which is why it must follow the individual fill.
         Fill_IndividualBoltRowsData (dN, dM, ref IndividualBoltRows);
         Fill_GroupOfBoltRowsData (dN, dM, IndividualBoltRows.dFtrEd, ref GroupOfBoltRows);

         // Both checks only read the structs filled above plus fields the Fill methods set
         // (m_dFtrRd, m_dBeffTrWc and the values stored in the stiffener inspector), so their
         // order relative to the Fill calls cannot change.
         State |= IndividualBoltRowsCheck(dN, dM);
         State |= GroupOfBoltRowsCheck(dN, dM, IndividualBoltRows.dFtrEd);

         return State;
      }

      #endregion

      #region Private methods and properties
      private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }


      /// <summary>
      /// Delegates a bolt check to BoltStrengthCheck for the first two connected objects only. It
      /// copies their thickness and tensile strength, the index 1 and 2 offsets and the bolt and
      /// slot settings, and maps any result other than eVerificationIsMet to
      /// kJointStatusVERIFICATION_FAIL.
      /// </summary>
      private eJointStatus Call_BoltStrengthCheckOnMain(double dN, double dV, double dM)
      {
         double[] dThickness = new double[2];
         double[] dTensileStrength = new double[2];
         dThickness[0] = m_ConnObjThickness[0];
         dThickness[1] = m_ConnObjThickness[1];
         dTensileStrength[0] = m_ConnObjTensileStrength[0];
         dTensileStrength[1] = m_ConnObjTensileStrength[1];

         BoltStrengthCheck BoltCheck = new BoltStrengthCheck(m_EC3Joint, m_UM, m_Report, m_DesignSystem, m_BoltPattern
                                                            , dThickness, dTensileStrength);

         // Index 0 of each copied offset array is forced to zero, while indexes 1 and 2 carry this
         // object's values.
         BoltCheck.BoltVerticalTopOffset[0] = 0;
         BoltCheck.BoltVerticalTopOffset[1] = m_BoltVerticalTopOffset[1];
         BoltCheck.BoltVerticalBottomOffset[0] = 0;
         BoltCheck.BoltVerticalBottomOffset[1] = m_BoltVerticalBottomOffset[1];
         // Index 2 of the bottom offset is copied as is for MomentEndPlate and BasePlateCut. For
         // FlangeHaunch with a bottom haunch the haunch height is subtracted first, e.g. offset
         // 300 with haunch height 200 passes 100. For other joints BoltCheck keeps its own value.
         // The FlangeHaunch branch reads m_StiffenerInspector, so that property must already be
         // set.
         if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
            BoltCheck.BoltVerticalBottomOffset[2] = m_BoltVerticalBottomOffset[2];
         else if (m_EC3Joint == EC3Joints.FlangeHaunch)
         {
            if (m_StiffenerInspector.Haunch.bBottomHaunch)
               BoltCheck.BoltVerticalBottomOffset[2] = m_BoltVerticalBottomOffset[2] - m_StiffenerInspector.Haunch.dBottomHaunchHeight;
            else
               BoltCheck.BoltVerticalBottomOffset[2] = m_BoltVerticalBottomOffset[2];
         }
         
         BoltCheck.BoltHorizontalLeftOffset[0] = 0;
         BoltCheck.BoltHorizontalLeftOffset[1] = m_BoltHorizontalLeftOffset[1];
         BoltCheck.BoltHorizontalRightOffset[0] = 0;
         BoltCheck.BoltHorizontalRightOffset[1] = m_BoltHorizontalRightOffset[1];
         BoltCheck.ThreadCondition = m_ThreadCondition;
         BoltCheck.BoltStandard = m_sBoltStandard;
         BoltCheck.BoltMaterial = m_sBoltMaterial;
         // Always 1 here, whatever NumberOfIdenticalConnObjs was set to on this object.
         BoltCheck.NumberOfIdenticalConnObjs = 1;

         BoltCheck.SlottedHoles = m_nSlottedHoles;
         BoltCheck.SlottedDirection = m_nSlotDirection;
         BoltCheck.SlottedHolesOnMain = m_nSlottedHolesOnMain;
         BoltCheck.SlottedDirectionOnMain = m_nSlotDirectionOnMain;

         // Tells the delegated check it is verifying bolts on the main member in a column
         // situation.
         BoltCheck.BoltCheckingOnMain = true;
         BoltCheck.ColumnSituation = true;
         BoltCheck.SecBeamFlange = m_dSecBeamFlange;
         BoltCheck.StandardEN = m_StandardEN;
         BoltCheck.Steel = m_Steel;

         // The moment is not passed; the delegated check receives 0, the axial force and the
         // shear.
         if (BoltCheck.Check (0, dN, dV) != CheckState.eVerificationIsMet)
            return eJointStatus.kJointStatusVERIFICATION_FAIL;

         return eJointStatus.kJointStatusOK;
      }

      /// <summary>
      /// Runs three bolt verifications in sequence and reports each: the tension in the most
      /// stressed bolt against Bt, punching of the thinnest plate against BpRd, and the
      /// shear-plus-tension interaction. Bolt tension comes from a linear distribution about a
      /// reference line near the compression flange, plus or minus an equal share of the axial
      /// force.
      /// </summary>
      private CheckState BoltShearAndTensionVerification(double dN, double dV, double dM)
      {
         CheckState State = CheckState.eVerificationIsMet;

         double gammaMb = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMb");

         int i = m_BoltPattern.IntermedDistCols.Length - 1; //no of columns without the outermost        
         int j = m_BoltPattern.IntermedDistRows.Length - 1; //no of rows without the outermost

         double As = 0;
         // Bt = k·fub·As/γMb with k = 0.9. For example fub 1000, As 245 and γMb 1.25 give
         // 0.9·1000·245/1.25 = 176400.
         double k = 0.9;
         Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out As);
         double Bt = k * m_dFub * As / gammaMb;

         double ItemMax = 0;
         double Item = 0;

         // Bolt count for the axial share is the product of the two pattern-derived counts above,
         // both taken from the spacing array lengths minus one.
         int NumOfBolts = j * i;

         double YA = 0;
         double OffsetToBottomOfBeamFlange = 0;

         // The first branch covers MomentEndPlate, FlangeHaunch, BasePlateCut and any joint with
         // neither haunch. The else branch only runs for other joint types that have a top or
         // bottom haunch, where the reference line depends on the sign of dM.
         if ((m_EC3Joint == EC3Joints.MomentEndPlate) || !(m_StiffenerInspector.Haunch.bTopHaunch || m_StiffenerInspector.Haunch.bBottomHaunch) 
                                                      || (m_EC3Joint == EC3Joints.FlangeHaunch) || (m_EC3Joint == EC3Joints.BasePlateCut))
         {
            // The reference is moved to mid-thickness of the secondary beam flange only when index
            // 2 of the bottom offset is non-negative; otherwise it stays 0. For example offset 40
            // and flange 20 give 50.
            if (BoltVerticalBottomOffset[2] >= 0)
               OffsetToBottomOfBeamFlange = BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2;

            // Walks rows from the bottom gap upward, accumulating YA as each row's height. Rows
            // below the reference are skipped; the others add Ystar² to Item, and the lever arm of
            // the last interval (r = 1) becomes ItemMax. For spacing [.., 100, 100, 60] and
            // reference 50 the heights are 60, 160 and 260, giving lever arms 10, 110 and 210,
            // Item 56300 and ItemMax 210.
            for (int r = m_BoltPattern.IntermedDistRows.Length - 1; r > 0; r--)
            {
               YA += m_BoltPattern.IntermedDistRows [r];
             
               if (YA >= OffsetToBottomOfBeamFlange)
               {
                  double Ystar = YA - OffsetToBottomOfBeamFlange;
                  Item += Ystar * Ystar;
                  if (r == 1)
                  {
                     ItemMax = Ystar;
                  }
               }
            }
         }
         else
         {
            
            // With a haunch the reference starts at index 2 of the bottom offset. Positive moment
            // adds half the relevant haunch flange thickness; zero or negative moment adds half
            // the secondary beam flange.
            if (m_StiffenerInspector.Haunch.bBottomHaunch)
            {
               OffsetToBottomOfBeamFlange = BoltVerticalBottomOffset[2];
               if (dM > 0)
                  OffsetToBottomOfBeamFlange += m_StiffenerInspector.Haunch.dBottomHaunchFlange / 2;
               else
                  OffsetToBottomOfBeamFlange += m_dSecBeamFlange / 2;
            }
            else
            {
               OffsetToBottomOfBeamFlange = BoltVerticalBottomOffset[2];
               if (dM > 0)
                  OffsetToBottomOfBeamFlange += m_StiffenerInspector.Haunch.dTopHaunchFlange / 2;
               else
                  OffsetToBottomOfBeamFlange += m_dSecBeamFlange / 2;
            }

            // Same accumulation as the first branch, only measured from the haunch-dependent
            // reference.
            for (int r = m_BoltPattern.IntermedDistRows.Length - 1; r > 0; r--)
            {
               YA += m_BoltPattern.IntermedDistRows [r];

               if (YA >= OffsetToBottomOfBeamFlange)
               {
                  double Ystar = YA - OffsetToBottomOfBeamFlange;
                  Item += Ystar * Ystar;
                  if (r == 1)
                  {
                     ItemMax = Ystar;
                  }
               }
            }
         }

         // The sign of the moment was only needed to pick the reference line above; from here on
         // only its magnitude is used.
         dM = System.Math.Abs(dM);
         // Despite its name this is the moment part of the tension in the top bolt,
         // 1000·|M|·ymax/(nh·Σy²). For M = 100, ItemMax 210, nh 2 and Item 56300 it gives
         // 21000000/112600 ≈ 186.5. If no row lies above the reference, Item is 0 and the double
         // division gives a non-finite value rather than an exception.
         double SecMomentOfInertia = 1000 * dM * ItemMax / (m_BoltPattern.nh * Item);
         // Equal share of the axial force per bolt, spread over all identical connected objects
         // and all counted bolts.
         double AxialForce = System.Math.Abs(dN) / (m_nNumberOfIdenticalConnObjs * NumOfBolts);
         double TensileForce = 0;

         // Positive dN adds the axial share to the moment tension and any other value subtracts
         // it. A result below 1e-6 returns at once, which also skips the punching and interaction
         // checks below.
         if (dN > 0)
         {
            TensileForce = SecMomentOfInertia + AxialForce;
            if (TensileForce < 0.000001)
               return State;

            m_Report.AddSection(Prompts.Instance["JCheckBolts_TensionVerification"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_MomentPos"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_MomentPos_Vals"], dM
               , ItemMax, m_BoltPattern.nh, Item, System.Math.Abs(dN), m_nNumberOfIdenticalConnObjs, NumOfBolts, k, m_dFub, As, gammaMb), ParagraphStatus.NormalStandard);

            // Inequality reports TensileForce against Bt and returns the flag that is OR-ed into
            // the result.
            State |= m_Report.Inequality("Inequality_Force", TensileForce, Bt);
         }
         else
         {
            TensileForce = SecMomentOfInertia - AxialForce;
            if (TensileForce < 0.000001)
               return State;

            m_Report.AddSection(Prompts.Instance["JCheckBolts_TensionVerification"]);

            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_MomentNeg"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_MomentNeg_Vals"], dM
               , ItemMax, m_BoltPattern.nh, Item, System.Math.Abs(dN), m_nNumberOfIdenticalConnObjs, NumOfBolts, k, m_dFub, As, gammaMb), ParagraphStatus.NormalStandard);

            State |= m_Report.Inequality("Inequality_Force", TensileForce, Bt);
         }


         // Punching uses the smaller of the nut and bolt head widths as the loaded perimeter
         // diameter.
         m_Report.AddSection(Prompts.Instance["JCheckBolts_PunchingVerification"]);
         double NutHeadWidth = AstorBase.Instance.getNutHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
         double BoltHeadWidth = AstorBase.Instance.getBoltHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
         double MinHeadWidth = System.Math.Min(NutHeadWidth, BoltHeadWidth);

         // Starts from thickness 0 and moves to a later entry only if it is smaller and non-zero,
         // so zero-thickness slots are skipped. For thicknesses [20, 0, 15] it picks 15 at index
         // 2. The tensile strength at the same index is then used.
         double tMin = m_ConnObjThickness[0];
         int IndexOfMinTPl = 0;
         for (int i1 = 1; i1 < m_ConnObjThickness.Length; i1++)
         {
            if ((tMin > m_ConnObjThickness[i1]) && (System.Math.Abs(m_ConnObjThickness[i1]) > 0.000001))
            {
               IndexOfMinTPl = i1;
               tMin = m_ConnObjThickness[i1];
            }
         }

         // BpRd = 0.6·π·dm·tp·fu/γMb. Width 30, thickness 15, fu 360 and γMb 1.25 give about
         // 244290.
         double BpRd = 0.6 * System.Math.PI * MinHeadWidth * tMin * m_ConnObjTensileStrength[IndexOfMinTPl] / gammaMb;
         m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula"]);
         m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended"]);
         m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended_Vals"], TensileForce
            , System.Math.PI, MinHeadWidth, tMin, m_ConnObjTensileStrength[IndexOfMinTPl], gammaMb), ParagraphStatus.NormalStandard);

         State |= m_Report.Inequality("Inequality_Force", TensileForce, BpRd);


         m_Report.AddSection(Prompts.Instance["JCheckBolts_ShearTensionVerification"]);

         // Shear per bolt uses the same two pattern counts as NumOfBolts, times the
         // NumberOfIdenticalConnObjs property.
         double ShearForce = System.Math.Abs(dV) / (i * j * NumberOfIdenticalConnObjs);
         double Alphav = getAlphaV();
         double A = 0;
         // The shear area is the tensile stress area for threaded bolts and the gross area πd²/4
         // otherwise, e.g. 314.16 for d = 20.
         if (m_ThreadCondition == eBoltThreadCondition.Threaded)
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out A);
         else
            A = System.Math.PI * System.Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4;

         // Shear resistance per bolt, αv·fub·A/γMb, with αv from getAlphaV (0.6 or 0.5).
         double TotalResistance = 1 * Alphav * m_dFub * A / gammaMb;

         m_Report.AddParagraph(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula"]);
         m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula_Vals"], ShearForce
            , TotalResistance, TensileForce, Bt), ParagraphStatus.NormalStandard);

         // Interaction Fv/Fv,Rd + Ft/(1.4·Bt) ≤ 1. With shear ratio 0.3, Ft 100000 and Bt 176400
         // it gives 0.3 + 100000/246960 ≈ 0.705.
         State |= m_Report.Inequality("Inequality", (ShearForce / TotalResistance) + (TensileForce / (1.4 * Bt)), 1);

         return State;
      }

   
      /// <summary>
      /// Weld throat thicknesses; the geometry code subtracts 0.8·√2·a for each, e.g. a = 5 removes
      /// about 5.66 from a free distance.
      /// </summary>
      public struct WeldData
      {
         public double dWebWeldThickness;
         public double dFlangeWeldThickness;
         public double dStiffWeldThickness;
      };

      public WeldData Welds;

      #endregion // private methods

      #region IndividualBoltRowsCheck

      /// <summary>
      /// Per-row results shared between the individual fill and check. Every array is indexed by
      /// bolt row starting at 1, and index 0 is a placeholder because dHr carries a leading 0.
      /// </summary>
      public struct IndividualBoltRowsData
      {
         public bool bSkipCheck;
         public double[] dHr;
         public double dHr_sum;

         /// <summary>
         /// Bolt count the axial force is divided by when row forces are built.
         /// </summary>
         public int nNht;

         public double[] dFtrEd;

         public double m;
         public double e;
         public double emin;
         public double n;
         public double e1;

         /// <summary>
         /// End-plate counterparts of m/e/emin/n, with the x-suffixed values for the extension rows
         /// above the beam flange and w_pl the bolt spacing across.
         /// </summary>
         public double m_pl;
         public double mx_pl;
         public double w_pl;
         public double ex_pl;
         public double e_pl;
         public double emin_pl;
         public double emin_b_pl;
         public double n_pl;
         public double nx_pl;

         public double[] dLeff1;
         public double[] dLeff2;
         public double[] dLeff1_endPlate;
         public double[] dLeff2_endPlate;
         /// <summary>
         /// Only filled for rectangular tube base plates, holding the three m values (top, side,
         /// diagonal).
         /// </summary>
         public double[] mArray;
      }

      public IndividualBoltRowsData IndividualBoltRows;

      /// <summary>
      /// Builds all per-row inputs in a fixed order: lever arms, then row forces, then column and
      /// end-plate geometric parameters, then the column-end case, then effective lengths, then
      /// column web tension values stored in the stiffener inspector for the rows that need them
      /// later. It also sets bSkipCheck when every row is in compression.
      /// </summary>
      private void Fill_IndividualBoltRowsData(double dN, double dM, ref IndividualBoltRowsData BoltRowsData)
      {
         double GammaMO = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

         BoltRowsData.bSkipCheck = false;

         // compute H (height) values - including the distance from wing flange to 1st bolt
         ComputeHorizontalDistances(dM, out BoltRowsData.dHr, out BoltRowsData.dHr_sum, out BoltRowsData.nNht);

         // compute design axial tension forces
         BoltRowsData.dFtrEd = new double[BoltRowsData.dHr.Length];

         // Result arrays sized like dHr so they share its row numbering; index 0 stays unused.
         m_dBeffTrWc = new double[BoltRowsData.dHr.Length];
         m_dMinLeff_col = new double[BoltRowsData.dHr.Length];
         m_dMinLeff_plate = new double[BoltRowsData.dHr.Length];
         m_dFtrRd = new double[BoltRowsData.dHr.Length];

         // nNo0 counts visited rows and nNoNeg counts rows with negative force. The two are
         // compared at the end to decide whether the whole individual check is skipped.
         int nNo0 = 0;
         int nNoNeg = 0;
         for (int i = 1; i < BoltRowsData.dHr.Length; i++)
         {
            double dTensileStress = 0;
            // Haunch joints divide by the lever-arm sum only; other joints also divide by nh to
            // get a per-bolt value. With M = 100, lever arm 210 and sum 56300, a FlangeHaunch
            // gives 1000·100·210/56300 ≈ 373.0, and a MomentEndPlate with nh = 2 gives about
            // 186.5.
            if (m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.FlangeHaunch)
               dTensileStress = 1000 * System.Math.Abs(dM) * BoltRowsData.dHr[i] / BoltRowsData.dHr_sum;
            else
               dTensileStress = 1000 * System.Math.Abs(dM) * BoltRowsData.dHr[i] / (m_BoltPattern.nh * BoltRowsData.dHr_sum);

            double dAxialForce = 0;
            // BasePlateCut and the haunch joints spread dN over nNht only; the others also divide
            // by the number of identical connected objects.
            if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.FlangeHaunch)
                dAxialForce = System.Math.Abs (dN)/ BoltRowsData.nNht;
            else
               dAxialForce = System.Math.Abs(dN) / (m_nNumberOfIdenticalConnObjs * BoltRowsData.nNht);

            // As in the bolt verification, positive dN adds tension and any other value subtracts
            // it, so a row can end up with a negative force.
            if (dN > 0)
               BoltRowsData.dFtrEd[i] = dTensileStress + dAxialForce;
            else
               BoltRowsData.dFtrEd[i] = dTensileStress - dAxialForce;

            // Unless bolts are checked individually, or the joint is a tube or corner base plate,
            // the per-bolt value is scaled by nh to give a row force. For a MomentEndPlate the two
            // nh factors on the moment part cancel, so 186.5 per bolt becomes 373.0 per row.
            if (!m_bCheckAsIndividual && (m_EC3Joint != EC3Joints.TubeBasePlate) && (m_EC3Joint != EC3Joints.CornerBasePlate))
               BoltRowsData.dFtrEd[i] *= m_BoltPattern.nh;

            nNo0++;
            if (BoltRowsData.dFtrEd[i] < 0)
               nNoNeg++;

            // Positive forces of rows 1 and 2 go into the stiffener inspector.
            // ComputeDesignTensionResistance_ColumnTension compares them there with the stored web
            // resistances to decide whether stiffener contributions apply. A non-positive force
            // leaves the inspector's earlier value in place.
            if (i == 1 && BoltRowsData.dFtrEd[1] > 0)
               m_StiffenerInspector.Ft1Ed = BoltRowsData.dFtrEd[i];
            else if (i == 2 && BoltRowsData.dFtrEd[2] > 0)
               m_StiffenerInspector.Ft2Ed = BoltRowsData.dFtrEd[i];

            // Positive forces of the two rows at and below the Morris stiffener index are stored
            // for the same comparison, but only when tension Morris stiffeners are present.
            if ((BoltRowsData.dFtrEd[i] > 0) && (m_StiffenerInspector.Stiffeners.bMorrisStiffeners) && (m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener))
            {
               if (i == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex)
                  m_StiffenerInspector.Fti1Ed = BoltRowsData.dFtrEd[i];
               else if (i == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1)
                  m_StiffenerInspector.Fti2Ed = BoltRowsData.dFtrEd[i];
            }
            // Same for the intermediate stiffener rows, which feed the intermediate-stiffener
            // influence test.
            if ((BoltRowsData.dFtrEd[i] > 0) && (m_StiffenerInspector.Stiffeners.bIntermStiffener))
            {
               if (i == m_StiffenerInspector.Stiffeners.nIntermStiffIndex)
                  m_StiffenerInspector.Fti1Ed_interm = BoltRowsData.dFtrEd[i];
               else if (i == m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1)
                  m_StiffenerInspector.Fti2Ed_interm = BoltRowsData.dFtrEd[i];
            }
         }

         // Element-wise copy exposed through FtrEd, so later changes to the struct's array do not
         // reach callers through this field.
         m_dFtrEd = new double[BoltRowsData.dFtrEd.Length];
         for (int i = 0; i < BoltRowsData.dFtrEd.Length; i++)
            m_dFtrEd[i] = BoltRowsData.dFtrEd [i];

         // compute m, e, emin and n values for column
         ComputeGeometricalParameters4Column(true, out BoltRowsData.m, out BoltRowsData.e, out BoltRowsData.emin, out BoltRowsData.n, out BoltRowsData.e1, out double[] pCol);

         // compute m, e, emin and n values for end plate
         ComputeGeometricalParameters4EndPlate(out BoltRowsData.m_pl, out BoltRowsData.e_pl, out BoltRowsData.emin_pl, out BoltRowsData.nx_pl, 
            out BoltRowsData.ex_pl, out BoltRowsData.mx_pl, out BoltRowsData.w_pl, out BoltRowsData.emin_b_pl, out BoltRowsData.n_pl, out double[] pPlt);



         // Column-end case when e1 ≤ 2m + 0.625e, with a 1e-4 tolerance on equality. For m = 30
         // and e = 40 the limit is 85, so e1 = 80 sets it. The flag changes how row 1 is treated
         // in the column effective-length routines called next.
         if (BoltRowsData.e1 < (2 * BoltRowsData.m + 0.625 * BoltRowsData.e) || (System.Math.Abs(BoltRowsData.e1 - (2 * BoltRowsData.m + 0.625 * BoltRowsData.e)) < 0.0001))
            bColumnEndCase = true;
         else
            bColumnEndCase = false;

         // compute effective lengths
         IndividualBoltRows.dLeff1 = new double[BoltRowsData.dHr.Length];
         // Here BoltRowsData is the IndividualBoltRows field itself (Check passes it by ref), so
         // these arrays are replaced again by the out arguments of the effective-length calls
         // below.
         IndividualBoltRows.dLeff2 = new double[BoltRowsData.dHr.Length];
         IndividualBoltRows.dLeff1_endPlate = new double[BoltRowsData.dHr.Length];
         IndividualBoltRows.dLeff2_endPlate = new double[BoltRowsData.dHr.Length];
         // Placeholder for the three tube-base-plate m values, also replaced by
         // ComputeEffectiveLengths_EndPlate.
         IndividualBoltRows.mArray = new double[3] { 0, 0, 0 };
         // column
         if ((m_EC3Joint == EC3Joints.MomentEndPlate && !this.StiffenerInspector.Stiffeners.bTopStiffeners && !this.StiffenerInspector.Stiffeners.bBottomStiffeners)
            || (m_EC3Joint == EC3Joints.FlangeHaunch && (m_StiffenerIndexesOnColumn.Count == 0)) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.BasePlate)
               || (m_EC3Joint == EC3Joints.TubeBasePlate)) 
            ComputeEffectiveLengths_Unstiffened(BoltRowsData.m, BoltRowsData.e, BoltRowsData.e1, BoltRowsData.dHr.Length, out BoltRowsData.dLeff1, out BoltRowsData.dLeff2);
         else
            ComputeEffectiveLengths_Stiffened(BoltRowsData.m, BoltRowsData.e, BoltRowsData.e1, BoltRowsData.dHr.Length, out BoltRowsData.dLeff1, out BoltRowsData.dLeff2);

         // end plate
         ComputeEffectiveLengths_EndPlate (BoltRowsData.m_pl, BoltRowsData.mx_pl, BoltRowsData.e_pl, BoltRowsData.ex_pl, BoltRowsData.w_pl, BoltRowsData.dHr.Length, out BoltRowsData.dLeff1_endPlate, out BoltRowsData.dLeff2_endPlate, out BoltRowsData.mArray);

         // Runs the column web tension computation for rows 1 and 2 in value-only mode (no report
         // text), so Ft1WcRd and Ft2WcRd are in the stiffener inspector before the
         // stiffener-influence tests in the individual check read them. It only runs for rows that
         // exist and carry positive force.
         if (1 < BoltRowsData.dFtrEd.Length)
         {
            if (BoltRowsData.dFtrEd[1] > 0)
               ComputeDesignTensionResistance_ColumnTension(1, GammaMO, BoltRowsData.dLeff1, BoltRowsData.dLeff2, "1", true);
         }

         if (2 < BoltRowsData.dFtrEd.Length)
         {
            if (BoltRowsData.dFtrEd[2] > 0)
               ComputeDesignTensionResistance_ColumnTension(2, GammaMO, BoltRowsData.dLeff1, BoltRowsData.dLeff2, "2", true);
         }

         // For tension Morris stiffeners with an index above 1, stores web resistances for the
         // stiffener row and the row below it. Index 2 is skipped for the first row because row 2
         // was already handled above.
         if ((m_StiffenerInspector.Stiffeners.bMorrisStiffeners) && (m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener) 
            && (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex > 1))
         {
            if (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex != 2)
            {
               if ((m_StiffenerInspector.Stiffeners.nMorrisStiffIndex < BoltRowsData.dFtrEd.Length) && (BoltRowsData.dFtrEd[m_StiffenerInspector.Stiffeners.nMorrisStiffIndex] > 0))
               {
                  ComputeDesignTensionResistance_ColumnTension(m_StiffenerInspector.Stiffeners.nMorrisStiffIndex, GammaMO, BoltRowsData.dLeff1, BoltRowsData.dLeff2, (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex).ToString(), true);
               }
            }
            if ((m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1) < BoltRowsData.dFtrEd.Length)
            {
               if (BoltRowsData.dFtrEd[m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1] > 0)
               {
                  ComputeDesignTensionResistance_ColumnTension(m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1, GammaMO, BoltRowsData.dLeff1, BoltRowsData.dLeff2, (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1).ToString(), true);
               }
            }
         }

         // Same value-only pre-computation for the rows around an intermediate stiffener.
         if ((m_StiffenerInspector.Stiffeners.bIntermStiffener) && (m_StiffenerInspector.Stiffeners.nIntermStiffIndex > 1))
         {
            if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex != 2)
            {
               if ((m_StiffenerInspector.Stiffeners.nIntermStiffIndex < BoltRowsData.dFtrEd.Length) && BoltRowsData.dFtrEd[m_StiffenerInspector.Stiffeners.nIntermStiffIndex] > 0)
               {
                  ComputeDesignTensionResistance_ColumnTension(m_StiffenerInspector.Stiffeners.nIntermStiffIndex, GammaMO, BoltRowsData.dLeff1, BoltRowsData.dLeff2, (m_StiffenerInspector.Stiffeners.nIntermStiffIndex).ToString(), true);
               }
            }
            if ((m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1) < BoltRowsData.dFtrEd.Length)
            {
               if (BoltRowsData.dFtrEd[m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1] > 0)
               {
                  ComputeDesignTensionResistance_ColumnTension(m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1, GammaMO, BoltRowsData.dLeff1, BoltRowsData.dLeff2, (m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1).ToString(), true);
               }
            }
         }

         // When every row is in compression the individual check only allocates its output array
         // and returns a met state.
         if (nNoNeg == nNo0)
            BoltRowsData.bSkipCheck = true;
      }

      /// <summary>
      /// Reports and verifies each tensioned bolt row. The first loop computes every applicable
      /// resistance (column web tension, column flange bending, end-plate bending, beam web
      /// tension) and writes the details. The second loop compares each row force with the smallest
      /// of those resistances. Rows with non-positive force are reported in neither loop.
      /// </summary>
      private CheckState IndividualBoltRowsCheck(double dN, double dM)
      {
         CheckState State = CheckState.eVerificationIsMet;

         double GammaMO = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");


         double[] TensionForceWc = new double[IndividualBoltRows.dHr.Length];
         double[] TensionForceCol = new double[IndividualBoltRows.dHr.Length];
         double[] TensionForcePlate = new double[IndividualBoltRows.dHr.Length];

         // Reallocated before the skip test, so DesignTensionResistance has the row-count length
         // even when nothing is checked.
         m_dFtrEpRd = new double[IndividualBoltRows.dHr.Length];

         if (IndividualBoltRows.bSkipCheck)
            return State;

         // Base plates and corner base plates, cut and tube base plates, and all other joints each
         // get their own section heading.
         if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.CornerBasePlate))
            m_Report.AddSection(Prompts.Instance["JCheck_IndividualTensionResistanceForAnchors"]);
         else if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate))
            m_Report.AddSection(Prompts.Instance["JCheck_IndividualTensionResistanceForAnchor"]);
         else
            m_Report.AddSection(Prompts.Instance["JCheck_IndividualTensionResistance"]);

         m_Report.AddParagraph(Prompts.Instance["JCheck_IndividualTensionResistance_GeneralFormula"]);

         DisplayFormula(ref m_Report, dN, m_EC3Joint);

         // Base plates (cut, plain, tube) and apex haunches have no column-side T-stub, so column
         // parameters, column effective lengths and the column bending resistance are left out for
         // them.
         bool bIncludeEC3GeometricParameters4Col = true;
         if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.BasePlate) 
            || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.ApexSingleHaunch))
            bIncludeEC3GeometricParameters4Col = false;

         if (bIncludeEC3GeometricParameters4Col)
         {
            // column
            if ((m_EC3Joint == EC3Joints.MomentEndPlate && !this.StiffenerInspector.Stiffeners.bTopStiffeners && !this.StiffenerInspector.Stiffeners.bBottomStiffeners)
              || (m_EC3Joint == EC3Joints.FlangeHaunch && (this.StiffenerIndexesOnColumn.Count == 0)))
               m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam"]);
            else
               m_Report.AddSubSection (Prompts.Instance["JCheck_GeomParam_Stiff"]);

            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_emin"], IndividualBoltRows.emin), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_n"], IndividualBoltRows.n), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e1"], IndividualBoltRows.e1), ParagraphStatus.NormalStandard);
         }

         // endplate
         if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate)
            || (m_EC3Joint == EC3Joints.CornerBasePlate))
            m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_BasePlate"]);
         else
            m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_EndPlate"]);

         // Tube base plates print the circular-plate parameters, or the three m values from mArray
         // plus e and ex for a rectangular plate.
         if (m_EC3Joint == EC3Joints.TubeBasePlate)
         {
            if (m_bCircularPlate)
            {
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_ex"], IndividualBoltRows.ex_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_mx"], IndividualBoltRows.mx_pl), ParagraphStatus.NormalStandard);
            }
            else
            {
               for (int i = 0; i < IndividualBoltRows.mArray.Length; i++)
                  m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_mArray"], i.ToString (), IndividualBoltRows.mArray [i]), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_ex"], IndividualBoltRows.ex_pl), ParagraphStatus.NormalStandard);
            }
         }
         else
         {
            // Extension parameters are printed only when there are outer rows above the beam
            // flange (NumberOfOuterBolts[0] non-zero).
            if (NumberOfOuterBolts [0] != 0)
            {
               if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
                  || (m_EC3Joint == EC3Joints.CornerBasePlate))
                  m_Report.AddParagraph(Prompts.Instance["JCheck_ExtensionAbove2"], ParagraphStatus.NormalStandard);
               else
                  m_Report.AddParagraph(Prompts.Instance["JCheck_ExtensionAbove"], ParagraphStatus.NormalStandard);

               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph (this.GenericString.Format(Prompts.Instance["JCheck_emin"], IndividualBoltRows.emin_b_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_n"], IndividualBoltRows.n_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_nx"], IndividualBoltRows.nx_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_ex"], IndividualBoltRows.ex_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_mx"], IndividualBoltRows.mx_pl), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_w"], IndividualBoltRows.w_pl), ParagraphStatus.NormalStandard);
            }

            if (m_EC3Joint == EC3Joints.BasePlateCut)
               m_Report.AddParagraph(Prompts.Instance["JCheck_BetweenCol"], ParagraphStatus.NormalStandard);
            else if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddParagraph(Prompts.Instance["JCheck_Between2"], ParagraphStatus.NormalStandard);
            else
               m_Report.AddParagraph(Prompts.Instance["JCheck_Between"], ParagraphStatus.NormalStandard);

            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m_pl), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_emin"], IndividualBoltRows.emin_pl), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_n"], IndividualBoltRows.n_pl), ParagraphStatus.NormalStandard);

         }

         // Fills the prying flags per row from the end-plate m values and Leff1; the results are
         // exposed through IsDevelopedPryingEffect and IsOnExtension.
         ComputePryingArray(dM, dN, IndividualBoltRows.m_pl, IndividualBoltRows.mx_pl, IndividualBoltRows.dLeff1_endPlate);

         // Adds a note to the report when MoreThanTwoOutSideBolts is set; the prompt pair depends
         // on whether the joint is a base plate type.
         if (this.m_bMoreThanTwoOutSideBolts)
         {
            m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            string strMessage = null;
            if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
               || (m_EC3Joint == EC3Joints.CornerBasePlate))
               strMessage = Prompts.Instance["JDesignTensionResistanceMessage2"] + " " + Prompts.Instance["JDesignTensionResistanceMessage4"];
            else
               strMessage = Prompts.Instance["JDesignTensionResistanceMessage1"] + " " + Prompts.Instance["JDesignTensionResistanceMessage2"];
            m_Report.AddParagraph(strMessage, ParagraphStatus.NormalStandard);            
         }

         // Rows with non-positive force still record the smaller column effective length, but
         // their plate value is set to 0 and no resistance is computed.
         for (int i= 1; i < IndividualBoltRows.dHr.Length; i++)
         {
            if (IndividualBoltRows.dFtrEd[i] <= 0)
            {
               m_dMinLeff_plate[i] = 0;
               m_dMinLeff_col[i] = System.Math.Min (IndividualBoltRows.dLeff1 [i], IndividualBoltRows.dLeff2 [i]);
               continue;
            }

            m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
            // Anchor rows, single anchors and ordinary bolt rows get different bold headings.
            // BasePlate switches between the first two according to CheckAsIndividual.
            if ((m_EC3Joint == EC3Joints.BasePlate && !m_bCheckAsIndividual) || (m_EC3Joint == EC3Joints.BasePlateCut))
               m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
            else if( (m_EC3Joint == EC3Joints.BasePlate && m_bCheckAsIndividual) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
               || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
            else
               m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

            if (bIncludeEC3GeometricParameters4Col)
            {
               if ((m_EC3Joint == EC3Joints.MomentEndPlate && !this.StiffenerInspector.Stiffeners.bTopStiffeners && !this.StiffenerInspector.Stiffeners.bBottomStiffeners)
                  || (m_EC3Joint == EC3Joints.FlangeHaunch && (this.StiffenerIndexesOnColumn.Count == 0)))
                  m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen"], ParagraphStatus.NormalStandard);
               else
                  m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_Stiff"], ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], IndividualBoltRows.dLeff1[i]), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], IndividualBoltRows.dLeff2[i]), ParagraphStatus.NormalStandard);
            }

            // endplate
            if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
               || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_BasePlate"], ParagraphStatus.NormalStandard);
            else
               m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_EndPlate"], ParagraphStatus.NormalStandard);

            // Plain base plates and circular tube plates report one end-plate effective length;
            // other joints report both Leff1 and Leff2.
            if ((m_EC3Joint == EC3Joints.BasePlate) || ((m_EC3Joint == EC3Joints.TubeBasePlate) && m_bCircularPlate))
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff_Formula"], IndividualBoltRows.dLeff1_endPlate[i]), ParagraphStatus.NormalStandard);
            else
            {
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], IndividualBoltRows.dLeff1_endPlate[i]), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], IndividualBoltRows.dLeff2_endPlate[i]), ParagraphStatus.NormalStandard);
            }

            // Called with bOnlyComputeVals false, so it writes the formulas and adds any stiffener
            // contributions. It returns 1.0 for ApexSingleHaunch, BasePlate and TubeBasePlate.
            TensionForceWc[i] = ComputeDesignTensionResistance_ColumnTension(i, GammaMO, IndividualBoltRows.dLeff1, IndividualBoltRows.dLeff2, i.ToString (), false);

            // When column parameters are excluded this entry stays 0; it is only read in the
            // branch that prints column values.
            if (bIncludeEC3GeometricParameters4Col)
               TensionForceCol[i] = ComputeDesignTensionResistance_ColumnBending(IndividualBoltRows.m, dM, dN, IndividualBoltRows.mx_pl, IndividualBoltRows.n, i, IndividualBoltRows.dLeff1, IndividualBoltRows.dLeff2, i.ToString());

            
            // The end-plate bending resistance is kept in m_dFtrEpRd so callers can read it
            // through DesignTensionResistance.
            m_dFtrEpRd[i] = ComputeDesignTensionResistance_EndPlateBending(dM, IndividualBoltRows.dFtrEd[i], IndividualBoltRows.m_pl, IndividualBoltRows.mx_pl, IndividualBoltRows.n_pl, IndividualBoltRows.nx_pl, i, IndividualBoltRows.dLeff1_endPlate, IndividualBoltRows.dLeff2_endPlate, i.ToString(), true);

            if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
               TensionForcePlate[i] = ComputeDesignTensionResistance_BeamTension(i, GammaMO, IndividualBoltRows.dLeff1_endPlate, IndividualBoltRows.dLeff2_endPlate, i.ToString());
            else
            {
               // Web tension applies only to rows below the extension. Extension rows get
               // Double.MaxValue as a marker, which the second loop tests to choose the formula
               // without that term. With one outer row, row 1 gets the marker and rows 2 and up
               // get real values.
               if (i > m_NumberOfOuterBolts [0])
                  TensionForcePlate[i] = ComputeDesignTensionResistance_BeamTension(i, GammaMO, IndividualBoltRows.dLeff1_endPlate, IndividualBoltRows.dLeff2_endPlate, i.ToString());
               else
                  TensionForcePlate[i] = Double.MaxValue;
            }

            m_dMinLeff_plate[i] = System.Math.Min(IndividualBoltRows.dLeff1_endPlate[i], IndividualBoltRows.dLeff2_endPlate[i]);

            m_dMinLeff_col[i] = System.Math.Min (IndividualBoltRows.dLeff1 [i], IndividualBoltRows.dLeff2 [i]);
         }

         m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
         // Second pass: for each tensioned row it prints the load formula with its values,
         // collects the applicable resistances keyed by their prompt key, and reports the force
         // against the smallest one.
         for (int i = 1; i < IndividualBoltRows.dHr.Length; i++)
         {
            if (IndividualBoltRows.dFtrEd [i] <= 0)
               continue;

            if ((m_EC3Joint == EC3Joints.BasePlate && !m_bCheckAsIndividual) || (m_EC3Joint == EC3Joints.BasePlateCut))
               m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
            else if ((m_EC3Joint == EC3Joints.BasePlate && m_bCheckAsIndividual) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
               || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
            else
               m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_IndividualTensionResistance_GeneralFormula3"], i.ToString(), i.ToString()));

            // Sign shown in the load formula, matching the plus or minus rule used to build the
            // row forces.
            string strSignOfAxialForce = dN > 0 ? "+" : "-";

            string strMessage = "";
            // Maps each applicable resistance's prompt key to its value. Each branch below adds
            // distinct keys, so Add never meets a duplicate.
            System.Collections.Generic.Dictionary<string, double> d = new Dictionary<string, double>();

            // endplate
            if (bIncludeEC3GeometricParameters4Col)
            {
               // Rows whose web tension resistance was computed use the four-term formula;
               // extension rows carrying the MaxValue marker use the three-term one.
               if (!Utils.Equals(TensionForcePlate[i], Double.MaxValue))
               {
                  string strTempFormula = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), strSignOfAxialForce) +
                                                               GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula5"], i.ToString(), i.ToString(), i.ToString(), i.ToString());
                  m_Report.AddParagraph(strTempFormula);
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals2"], m_BoltPattern.nh, System.Math.Abs(dM)
                     , IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, strSignOfAxialForce, System.Math.Abs(dN)
                     , m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, TensionForceWc[i], TensionForceCol[i], m_dFtrEpRd[i], TensionForcePlate[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistance_Title", TensionForceWc[i]);
                  d.Add("JCheck_TensionResistance_Bending", TensionForceCol[i]);
                  d.Add("JCheck_TensionResistanceEndPl_Bending", m_dFtrEpRd[i]);
                  d.Add("JCheck_TensionResistanceWeb_Title", TensionForcePlate[i]);
               }
               else
               {
                  string strTempFormula = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), strSignOfAxialForce) +
                                                               GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula2"], i.ToString(), i.ToString(), i.ToString());
                  m_Report.AddParagraph(strTempFormula);
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals1"], m_BoltPattern.nh, System.Math.Abs(dM)
                     , IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, strSignOfAxialForce, System.Math.Abs(dN)
                     , m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, TensionForceWc[i], TensionForceCol[i], m_dFtrEpRd[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistance_Title", TensionForceWc[i]);
                  d.Add("JCheck_TensionResistance_Bending", TensionForceCol[i]);
                  d.Add("JCheck_TensionResistanceEndPl_Bending", m_dFtrEpRd[i]);
               }
            }
            else
            {
               // Without column parameters the terms depend on joint type: BasePlateCut uses
               // base-plate bending and web tension, tube or individually checked base plates use
               // base-plate bending only, apex haunches use end-plate bending and web tension, and
               // anything else uses end-plate bending alone.
               if (m_EC3Joint == EC3Joints.BasePlateCut)
               {
                  string strTempFormula = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), strSignOfAxialForce) +
                                                               GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula6"], i.ToString(), i.ToString());
                  m_Report.AddParagraph(strTempFormula);
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals4"], m_BoltPattern.nh, System.Math.Abs(dM)
                     , IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, strSignOfAxialForce, System.Math.Abs(dN)
                     , m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, m_dFtrEpRd[i], TensionForceWc[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistanceBasePl_Bending", m_dFtrEpRd[i]);
                  d.Add("JCheck_TensionResistance_Title", TensionForceWc[i]);
               }
               else if ((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_bCheckAsIndividual))
               {
                  string strTempFormula = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula7"], i.ToString(), strSignOfAxialForce) +
                                                               GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula3"], i.ToString());
                  m_Report.AddParagraph(strTempFormula);
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals5"], System.Math.Abs(dM)
                     , IndividualBoltRows.dHr[i], IndividualBoltRows.dHr_sum, strSignOfAxialForce, System.Math.Abs(dN)
                     , m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, m_dFtrEpRd[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistanceBasePl_Bending", m_dFtrEpRd[i]);

               }
               else if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
               {
                  string strTempFormula = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), strSignOfAxialForce) +
                                                               GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula4"], i.ToString(), i.ToString());
                  m_Report.AddParagraph(strTempFormula);
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals4"], m_BoltPattern.nh, System.Math.Abs(dM)
                     , IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, strSignOfAxialForce, System.Math.Abs(dN)
                     , m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, m_dFtrEpRd[i], TensionForcePlate[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistanceEndPl_Bending", m_dFtrEpRd[i]);
                  d.Add("JCheck_TensionResistanceWeb_Title", TensionForcePlate[i]);
               }
               else
               {
                  string strTempFormula = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), strSignOfAxialForce) +
                                                               GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula3"], i.ToString());
                  m_Report.AddParagraph(strTempFormula);
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals3"], m_BoltPattern.nh, System.Math.Abs(dM)
                     , IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, strSignOfAxialForce, System.Math.Abs(dN)
                     , m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, m_dFtrEpRd[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistanceEndPl_Bending", m_dFtrEpRd[i]);
               }
            }

            // Ascending order puts the governing resistance first. Its value becomes FtrRd for the
            // row and its key names the mode in the message. For 250, 180 and 300 the row is
            // checked against 180.
            if (d.Count != 0)
            {
               var items = from pair in d
                           orderby pair.Value ascending
                           select pair;
               m_dFtrRd[i] = items.FirstOrDefault().Value;
               strMessage = Prompts.Instance[items.FirstOrDefault().Key];
               strMessage = " " + Prompts.Instance["JFrom"] + "(" + strMessage + ")";

               State |= m_Report.InequalityWithMessage("Inequality_Force", IndividualBoltRows.dFtrEd[i], m_dFtrRd[i], strMessage);
            }
         }

         return State;
      }

     
      #endregion

      #region GroupOfBoltRowsCheck

      /// <summary>
      /// Per-group results for consecutive-row groups; the arrays are indexed by group number in
      /// nRowsIndexes, not by row.
      /// </summary>
      public struct GroupOfBoltRowsData
      {
         public bool bSkipCheck;

         /// <summary>
         /// Marks rows with negative force; any group containing such a row is skipped in the group
         /// check.
         /// </summary>
         public bool[] bIgnoredBoltRow;

         public int nArrayDimension;
         public int nStartIndex;
         /// <summary>
         /// Each entry lists consecutive row numbers, e.g. {1,2} or {2,3,4}, ordered by group size
         /// and then by starting row.
         /// </summary>
         public int[][] nRowsIndexes;

         public double m;
         public double e;
         public double emin;
         public double n;
         public double e1;

         /// <summary>
         /// p distances per row for the column and the end plate, filled by computePDistances.
         /// </summary>
         public double[] p_Col;
         public double[] p_Plt;


         public double m_pl;
         public double e_pl;
         public double emin_pl;
         public double nx_pl;
         public double ex_pl;
         public double mx_pl;
         public double w_pl;
         public double emin_b_pl;
         public double n_pl;

         public double[] dLeff1;
         public double[] dLeff2;
         public double[] dLeff1_endPlate;
         public double[] dLeff2_endPlate;

      }

      public GroupOfBoltRowsData GroupOfBoltRows;

      /// <summary>
      /// Builds the list of consecutive-row groups to check, removes groups that hold a stiffener
      /// on both the column side and the end-plate side, and computes the geometry and group
      /// effective lengths for the rest. It then pre-computes the first group's column web tension
      /// in value-only mode. Several outcomes set bSkipCheck and return early.
      /// </summary>
      private void Fill_GroupOfBoltRowsData(double dN, double dM, double[] dFtrEd, ref GroupOfBoltRowsData BoltRowsData)
      {
         BoltRowsData.bSkipCheck = false;

         // Cut and tube base plates get no group check.
         if ((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
         {
            BoltRowsData.bSkipCheck = true;
            return;
         }

         double GammaMO = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

         int nTensionBolts = 0;

         // Rows with negative force are flagged as ignored, and nTensionBolts counts those flagged
         // rows.
         BoltRowsData.bIgnoredBoltRow = new bool[dFtrEd.Length];
         for (int i = 1; i < dFtrEd.Length; i++)
         {
            if (dFtrEd[i] < 0)
            {
               BoltRowsData.bIgnoredBoltRow[i] = true;
               nTensionBolts++;
               continue;
            }
            BoltRowsData.bIgnoredBoltRow[i] = false;
         }

         // Skips when every row is flagged, or when exactly one row is unflagged. For four rows
         // with three negative, 4 − 3 = 1 leaves nothing to group.
         if ((dFtrEd.Length - 1 == nTensionBolts) || (dFtrEd.Length - 1 - nTensionBolts == 1))
         {
            BoltRowsData.bSkipCheck = true;
            return;
         }

         BoltRowsData.nStartIndex = 1;
         int NofOuterBoltRows = 2;
         int nCount = 0;
         // i2 rows at the far end are left out, so groups only span rows 1 to nv − i2.
         int i2 = m_NumberOfOuterBolts[1];
         int nDim = 1;
         // nDim = 1 + 2 + … + (L − 1) with L = nv − i2, i.e. L(L−1)/2, which equals the number of
         // consecutive runs of at least two rows. For L = 4 it is 6.
         for (int k = 2; k < m_BoltPattern.nv - i2 - BoltRowsData.nStartIndex + 1; k++)
            nDim += k;

         BoltRowsData.nArrayDimension = nDim;
         BoltRowsData.nRowsIndexes = new int[nDim][];

         int j = BoltRowsData.nStartIndex;
         // Fewer than two usable rows leaves no group, so the check is skipped before the jagged
         // array is filled.
         if (NofOuterBoltRows > m_BoltPattern.nv - i2 - BoltRowsData.nStartIndex + 1)
         {
            BoltRowsData.bSkipCheck = true;
            return;
         }

         // Sliding-window enumeration: it records rows j to j+size−1, moves j forward, and once
         // the window would pass row L it restarts at row 1 with one more row. For L = 4 it yields
         // 1-2, 2-3, 3-4, 1-2-3, 2-3-4 and 1-2-3-4, filling exactly nDim slots.
         while (NofOuterBoltRows <= m_BoltPattern.nv - i2 - BoltRowsData.nStartIndex + 1)
         {
            int nTemp = 0;
            BoltRowsData.nRowsIndexes[nCount] = new int[NofOuterBoltRows];
            for (int ir = j; ir < j + NofOuterBoltRows; ir++)
               BoltRowsData.nRowsIndexes[nCount][nTemp++] = ir;
            nCount++;


            if (j == m_BoltPattern.nv - i2 || j + NofOuterBoltRows > m_BoltPattern.nv - i2)
            {
               j = BoltRowsData.nStartIndex;
               NofOuterBoltRows++;
            }
            else
               j++;
         }

         // Compacts the list by dropping groups that contain a column stiffener (side 0) and an
         // end-plate stiffener (side 1). For base plates and apex haunches side 0 always answers
         // true, so only the end-plate test matters there.
         int[][] ArrayCopy = new int[BoltRowsData.nRowsIndexes.Length][];
         int ActualCount = 0;
         for (int t = 0; t < BoltRowsData.nRowsIndexes.Length; t++)
         {
            if (ContainsAnInnerStiffener(BoltRowsData.nRowsIndexes[t], 0) && ContainsAnInnerStiffener(BoltRowsData.nRowsIndexes[t], 1))
               continue;
            ArrayCopy[ActualCount++] = BoltRowsData.nRowsIndexes[t];
         }
         BoltRowsData.nRowsIndexes = new int[ActualCount][];
         for (int t = 0; t < ActualCount; t++)
            BoltRowsData.nRowsIndexes[t] = ArrayCopy[t];
         BoltRowsData.nArrayDimension = ActualCount;


         // If every group was removed there is nothing to check.
         if (ActualCount == 0)
         {
            BoltRowsData.bSkipCheck = true;
            return;
         }

         // With a single remaining group that includes a compression row, the check is skipped,
         // though the geometry below is still computed.
         if ( BoltRowsData.nArrayDimension == 1 && ContainsIgnoredBolt (BoltRowsData.nRowsIndexes [0], BoltRowsData.bIgnoredBoltRow))
         {
            BoltRowsData.bSkipCheck = true;
         }

         // Passing false makes the column routine also fill the p distances the group effective
         // lengths need.
         ComputeGeometricalParameters4Column(false, out BoltRowsData.m, out BoltRowsData.e, out BoltRowsData.emin, out BoltRowsData.n, out BoltRowsData.e1, out BoltRowsData.p_Col);

         // BoltRowsData is GroupOfBoltRows passed by ref, so these reads see the values written
         // just above. The column-end flag is recomputed with the group's m, e and e1 before the
         // column group effective lengths use it.
         if (GroupOfBoltRows.e1 < (2 * GroupOfBoltRows.m + 0.625 * GroupOfBoltRows.e) || (System.Math.Abs(GroupOfBoltRows.e1 - (2 * GroupOfBoltRows.m + 0.625 * GroupOfBoltRows.e)) < 0.0001))
            bColumnEndCase = true;
         else
            bColumnEndCase = false;

         ComputeGeometricalParameters4EndPlate(out BoltRowsData.m_pl, out BoltRowsData.e_pl, out BoltRowsData.emin_pl, out BoltRowsData.nx_pl,
            out BoltRowsData.ex_pl, out BoltRowsData.mx_pl, out BoltRowsData.w_pl, out BoltRowsData.emin_b_pl, out BoltRowsData.n_pl, out BoltRowsData.p_Plt);
        
         // compute effective lengths
         BoltRowsData.dLeff1 = new double[BoltRowsData.nArrayDimension];
         BoltRowsData.dLeff2 = new double[BoltRowsData.nArrayDimension];
         BoltRowsData.dLeff1_endPlate = new double[BoltRowsData.nArrayDimension];
         BoltRowsData.dLeff2_endPlate = new double[BoltRowsData.nArrayDimension];

         // beam column
         ComputeEffectiveLengths_Column_Group(BoltRowsData.p_Col, BoltRowsData.m, BoltRowsData.e, BoltRowsData.e1, BoltRowsData.nRowsIndexes, out BoltRowsData.dLeff1, out BoltRowsData.dLeff2);

         // endplate
         ComputeEffectiveLengths_EndPlate_Group(BoltRowsData.p_Plt, BoltRowsData.m_pl, BoltRowsData.e_pl, BoltRowsData.nRowsIndexes, out BoltRowsData.dLeff1_endPlate, out BoltRowsData.dLeff2_endPlate);

         // When the first group has no compression row, its column web tension is computed in
         // value-only mode, with group index 0 and a label such as "1-2". A "1-2" label stores
         // Ft12WcRd in the stiffener inspector for the stiffener tests.
         if (!ContainsIgnoredBolt(BoltRowsData.nRowsIndexes[0], BoltRowsData.bIgnoredBoltRow))
         {
            string strRows = "";
            for (int i = 0; i < BoltRowsData.nRowsIndexes[0].Length; i++)
            {
               if (i != BoltRowsData.nRowsIndexes[0].Length - 1)
                  strRows += BoltRowsData.nRowsIndexes[0][i].ToString() + "-";
               else
                  strRows += BoltRowsData.nRowsIndexes[0][i].ToString();
            }
            ComputeDesignTensionResistance_ColumnTension(0, GammaMO, GroupOfBoltRows.dLeff1, GroupOfBoltRows.dLeff2, strRows, true);
         }
      }

      /// <summary>
      /// Returns true as soon as one row in the group is flagged. Row numbers beyond the flag array
      /// are skipped rather than indexed.
      /// </summary>
      private bool ContainsIgnoredBolt(int[] nConsideredBoltRows, bool[] bIgnoredBoltRows)
      {
         for (int i = 0; i < nConsideredBoltRows.Length; i++)
         {
            if (bIgnoredBoltRows.Length <= nConsideredBoltRows[i])
               continue;

            if (bIgnoredBoltRows[nConsideredBoltRows[i]])
               return true;
         }
         return false;
      }

      /// <summary>
      /// Tests every member except the last against the end-plate stiffener indexes. When
      /// SignOfMoment is false, rows are mirrored as nv − row, so with nv = 6 row 2 is looked up as
      /// 4.
      /// </summary>
      private bool ContainesAColumnFlange(int[] nConsideredBoltRows)
      {
         if (this.StiffenerIndexesOnEndPlate.Count > 0)
         {
            if (m_bSignOfMoment)
            {
               for (int i = 0; i < nConsideredBoltRows.Length - 1; i++)
               {
                  if (this.StiffenerIndexesOnEndPlate.Contains(nConsideredBoltRows[i]))
                     return true;
               }
            }
            else
            {
               for (int i = 0; i < nConsideredBoltRows.Length - 1; i++)
               {
                  if (this.StiffenerIndexesOnEndPlate.Contains(m_BoltPattern.nv - nConsideredBoltRows[i]))
                     return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// nSide 0 tests column stiffeners, 1 tests end-plate stiffeners and 2 tests both. As in
      /// ContainesAColumnFlange the last member is not tested, and rows are mirrored as nv − row
      /// when there is a top haunch. For BasePlateCut, BasePlate and ApexSingleHaunch, side 0
      /// returns true even without stiffeners, which removes the column-side terms for those
      /// joints.
      /// </summary>
      private bool ContainsAnInnerStiffener(int[] nConsideredBoltRows, int nSide)
      {
         if (this.StiffenerIndexesOnColumn.Count > 0)
         {
            if ((nSide == 0) || (nSide == 2))
            {
               if (!m_StiffenerInspector.Haunch.bTopHaunch)
               {
                  for (int i = 0; i < nConsideredBoltRows.Length - 1; i++)
                  {
                     if (this.StiffenerIndexesOnColumn.Contains (nConsideredBoltRows [i]))
                        return true;
                  }
               }
               else
               {
                  for (int i = 0; i < nConsideredBoltRows.Length - 1; i++)
                  {
                     if (this.StiffenerIndexesOnColumn.Contains (m_BoltPattern.nv - nConsideredBoltRows [i]))
                        return true;
                  }
               }
            }
         }

         if (this.StiffenerIndexesOnEndPlate.Count > 0)
         {
            if ((nSide == 1) || (nSide == 2))
            {
               if (!m_StiffenerInspector.Haunch.bTopHaunch)
               {
                  for (int i = 0; i < nConsideredBoltRows.Length - 1; i++)
                  {
                     if (this.StiffenerIndexesOnEndPlate.Contains (nConsideredBoltRows [i]))
                        return true;
                  }
               }
               else
               {
                  for (int i = 0; i < nConsideredBoltRows.Length - 1; i++)
                  {
                     if (this.StiffenerIndexesOnEndPlate.Contains (m_BoltPattern.nv - nConsideredBoltRows [i]))
                        return true;
                  }
               }
            }
         }

         if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.ApexSingleHaunch))
         {
            if (nSide == 0)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Reports and verifies each group of consecutive tension rows. The first loop computes the
      /// column web, column bending, plate bending and web tension resistances applicable to each
      /// group, using Double.MaxValue for those that do not apply. The second loop sums the group's
      /// row forces and compares them with the smallest applicable resistance.
      /// </summary>
      private CheckState GroupOfBoltRowsCheck(double dN, double dM, double[] dFtrEd)
      {
         CheckState State = CheckState.eVerificationIsMet;

         if (GroupOfBoltRows.bSkipCheck)
            return State;

         // True for cut and plain base plates and apex haunches. It selects their report formulas
         // and turns off the first-group handling below.
         bool bAnchorNoInfluenceFromHypoteticBolts2 = false;
         if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate)
            bAnchorNoInfluenceFromHypoteticBolts2 = true;

         // Counts the rows whose cumulative spacing stays below index 2 of the top offset. For
         // spacing [40, 80, 100] and offset 100 the count is 1, because 40 < 100 but 120 ≥ 100.
         int NoOfTensionBoltRows = 0;
         double TopOffset = 0;
         for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; i++)
         {
            TopOffset += m_BoltPattern.IntermedDistRows[i];
            if (TopOffset >= this.BoltVerticalTopOffset[2])
               break;

            NoOfTensionBoltRows++;
         }

         double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

         if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate)
            || (m_EC3Joint == EC3Joints.CornerBasePlate))
            m_Report.AddSection(Prompts.Instance["JCheck_GroupTensionResistanceForAnchors"]);
         else
            m_Report.AddSection(Prompts.Instance["JCheck_GroupTensionResistance"]);

         m_Report.AddParagraph(Prompts.Instance["JCheck_IndividualTensionResistance_GeneralFormula2"]);
         if (!bAnchorNoInfluenceFromHypoteticBolts2)
            m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General2"]);
         else if (this.m_EC3Joint == EC3Joints.BasePlateCut)
            m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General3"]);
         else if (this.m_EC3Joint == EC3Joints.ApexSingleHaunch)
            m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_GenApex1"]);
         else
            m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_GenBasePlate"]);

         // Number of p values printed: the column p array length, or the row count from dHr for
         // FlangeHaunch. The same length is used for the end-plate p array.
         int ArrLength = GroupOfBoltRows.p_Col.Length;
         if (m_EC3Joint == EC3Joints.FlangeHaunch)
            ArrLength = IndividualBoltRows.dHr.Length;
         if (!bAnchorNoInfluenceFromHypoteticBolts2)
         {
            // column
            if ((m_EC3Joint == EC3Joints.MomentEndPlate && !this.StiffenerInspector.Stiffeners.bTopStiffeners && !this.StiffenerInspector.Stiffeners.bBottomStiffeners)
               || (m_EC3Joint == EC3Joints.FlangeHaunch && (this.StiffenerIndexesOnColumn.Count == 0)))
               m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam"]);
            else
               m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_Stiff"]);

            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_m"], GroupOfBoltRows.m), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], GroupOfBoltRows.e), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_emin"], GroupOfBoltRows.emin), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_n"], GroupOfBoltRows.n), ParagraphStatus.NormalStandard);
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e1"], GroupOfBoltRows.e1), ParagraphStatus.NormalStandard);
            for (int nIndex = GroupOfBoltRows.nStartIndex; nIndex < ArrLength; nIndex++)
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_p"], nIndex.ToString(), GroupOfBoltRows.p_Col[nIndex]), ParagraphStatus.NormalStandard);
         }
         
         // endplate
         if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
            || (m_EC3Joint == EC3Joints.CornerBasePlate))
            m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_BasePlate"]);
         else
            m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_EndPlate"]);

         if (m_EC3Joint == EC3Joints.BasePlateCut)
            m_Report.AddParagraph(Prompts.Instance["JCheck_BetweenCol"], ParagraphStatus.NormalStandard);
         else if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.CornerBasePlate))
            m_Report.AddParagraph(Prompts.Instance["JCheck_Between2"], ParagraphStatus.NormalStandard);
         else
            m_Report.AddParagraph(Prompts.Instance["JCheck_Between"], ParagraphStatus.NormalStandard);
         m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_m"], GroupOfBoltRows.m_pl), ParagraphStatus.NormalStandard);
         m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_e"], GroupOfBoltRows.e_pl), ParagraphStatus.NormalStandard);
         m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_emin"], GroupOfBoltRows.emin_pl), ParagraphStatus.NormalStandard);
         m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_n"], GroupOfBoltRows.n_pl), ParagraphStatus.NormalStandard);
         for (int nIndex = GroupOfBoltRows.nStartIndex; nIndex < ArrLength; nIndex++)
            m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_p"], nIndex.ToString(), GroupOfBoltRows.p_Plt[nIndex]), ParagraphStatus.NormalStandard);


         double[] TensionForceWc = new double[GroupOfBoltRows.nArrayDimension];
         double[] TensionForceCol = new double[GroupOfBoltRows.nArrayDimension];
         double[] TensionForcePlate = new double[GroupOfBoltRows.nArrayDimension];
         double[] TensionForcePlate2 = new double[GroupOfBoltRows.nArrayDimension];

         // Groups containing a compression row are skipped in both loops, so their resistance
         // entries keep their default 0.
         for (int i = 0; i < GroupOfBoltRows.nArrayDimension; i++ )
         {
            bool bFirstBoltGroup = false;

            if (ContainsIgnoredBolt(GroupOfBoltRows.nRowsIndexes[i], GroupOfBoltRows.bIgnoredBoltRow))
               continue;

            m_Report.AddParagraph("", ParagraphStatus.NormalStandard);

            string stringBoltRows = "";
            for (int j = 0; j < GroupOfBoltRows.nRowsIndexes[i].Length; j++)
            {
               if (j != GroupOfBoltRows.nRowsIndexes[i].Length - 1)
                  stringBoltRows += GroupOfBoltRows.nRowsIndexes[i][j].ToString() + "-";
               else
                  stringBoltRows += GroupOfBoltRows.nRowsIndexes[i][j].ToString();

               // A group is a first bolt group when any member lies within the rows counted above.
               // Such groups skip the plate bending and web tension terms and are checked with the
               // column-side terms only.
               if (GroupOfBoltRows.nRowsIndexes[i][j] <= NoOfTensionBoltRows)
                  bFirstBoltGroup = true;
            }

            if (bAnchorNoInfluenceFromHypoteticBolts2)
               bFirstBoltGroup = false;

            if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
               m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRows_n"], stringBoltRows));
            else if ((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolts_n"], stringBoltRows));
            else
               m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRows_n"], stringBoltRows));


            // column
            if (m_EC3Joint == EC3Joints.MomentEndPlate || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[i], 0)))
            {
               // Unstiffened MomentEndPlate, or FlangeHaunch without column stiffeners, uses the
               // plain effective-length prompt; otherwise the stiffened one.
               if ((m_EC3Joint == EC3Joints.MomentEndPlate && !this.StiffenerInspector.Stiffeners.bTopStiffeners && !this.StiffenerInspector.Stiffeners.bBottomStiffeners)
               || (m_EC3Joint == EC3Joints.FlangeHaunch && (this.StiffenerIndexesOnColumn.Count == 0)))
                  m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen"], ParagraphStatus.NormalStandard);
               else
                  m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_Stiff"], ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], GroupOfBoltRows.dLeff1[i]), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], GroupOfBoltRows.dLeff2[i]), ParagraphStatus.NormalStandard);
            }

            // endplate
            if ((m_EC3Joint == EC3Joints.MomentEndPlate && !bFirstBoltGroup) || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[i], 1))
               || (m_EC3Joint == EC3Joints.BasePlateCut && !bFirstBoltGroup) || (m_EC3Joint == EC3Joints.ApexSingleHaunch) || (m_EC3Joint == EC3Joints.BasePlate && !ContainesAColumnFlange(GroupOfBoltRows.nRowsIndexes[i])))
            {
               if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
                  || (m_EC3Joint == EC3Joints.CornerBasePlate))
                  m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_BasePlate"], ParagraphStatus.NormalStandard);
               else
                  m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_EndPlate"], ParagraphStatus.NormalStandard);

               // The end-plate group routine sets both lengths to Double.MaxValue for groups
               // reaching into the extension rows. Such groups are reported as not calculated.
               if ((System.Math.Abs(GroupOfBoltRows.dLeff1_endPlate[i] - Double.MaxValue) > 0.01) && (System.Math.Abs(GroupOfBoltRows.dLeff2_endPlate[i] - Double.MaxValue) > 0.01))
               {
                  m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], GroupOfBoltRows.dLeff1_endPlate[i]), ParagraphStatus.NormalStandard);
                  m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], GroupOfBoltRows.dLeff2_endPlate[i]), ParagraphStatus.NormalStandard);
               }
               else
                  m_Report.AddParagraph(Prompts.Instance["VerificationRatio_NotCalculated"]);
            }
            // Column web tension applies to MomentEndPlate, BasePlateCut and FlangeHaunch groups
            // without a column stiffener. Other cases get the MaxValue marker so the second loop
            // leaves the term out.
            if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[i], 0)))
               TensionForceWc[i] = ComputeDesignTensionResistance_ColumnTension(i, gammaM0, GroupOfBoltRows.dLeff1, GroupOfBoltRows.dLeff2, stringBoltRows, false);
            else
               TensionForceWc[i] = Double.MaxValue;

            if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[i], 0)))
               TensionForceCol[i] = ComputeDesignTensionResistance_ColumnBending(GroupOfBoltRows.m, dM, dN, GroupOfBoltRows.mx_pl, GroupOfBoltRows.n, i, GroupOfBoltRows.dLeff1, GroupOfBoltRows.dLeff2, stringBoltRows);
            else
               TensionForceCol[i] = Double.MaxValue;

            // Plate bending and web tension are only computed for groups outside the first group;
            // for first groups both keep their default 0.
            if (!bFirstBoltGroup)
            {
               if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.ApexSingleHaunch)
                  || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[i], 1)) || (m_EC3Joint == EC3Joints.BasePlate && !ContainesAColumnFlange(GroupOfBoltRows.nRowsIndexes[i])))
                  TensionForcePlate[i] = ComputeDesignTensionResistance_EndPlateBending(dM, i < dFtrEd.Length ? dFtrEd[i] : dN, GroupOfBoltRows.m_pl, GroupOfBoltRows.mx_pl, GroupOfBoltRows.n_pl, GroupOfBoltRows.nx_pl, i, GroupOfBoltRows.dLeff1_endPlate, GroupOfBoltRows.dLeff2_endPlate, stringBoltRows, false);
               else
                  TensionForcePlate[i] = Double.MaxValue;

               if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.ApexSingleHaunch) || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[i], 1)))
                  TensionForcePlate2[i] = ComputeDesignTensionResistance_BeamTension(i, gammaM0, GroupOfBoltRows.dLeff1_endPlate, GroupOfBoltRows.dLeff2_endPlate, stringBoltRows);
               else
                  TensionForcePlate2[i] = Double.MaxValue;
            }
         }

         m_Report.AddParagraph("", ParagraphStatus.NormalStandard);
         // For each group the design force is the sum of its members' row forces from dFtrEd;
         // members beyond that array add nothing.
         for (int i = 0; i < GroupOfBoltRows.nArrayDimension; i++)
         {
            bool bFirstBoltGroup = false;

            if (ContainsIgnoredBolt(GroupOfBoltRows.nRowsIndexes[i], GroupOfBoltRows.bIgnoredBoltRow))
               continue;

            double dTensionForce = 0;
            string stringBoltRows = "";
            for (int j = 0; j < GroupOfBoltRows.nRowsIndexes[i].Length; j++)
            {
               if (j != GroupOfBoltRows.nRowsIndexes[i].Length - 1)
                  stringBoltRows += GroupOfBoltRows.nRowsIndexes[i][j].ToString() + "-";
               else
                  stringBoltRows += GroupOfBoltRows.nRowsIndexes[i][j].ToString();

               if (GroupOfBoltRows.nRowsIndexes[i][j] <= NoOfTensionBoltRows)
                  bFirstBoltGroup = true;

               if (dFtrEd.Length > GroupOfBoltRows.nRowsIndexes[i][j])
                  dTensionForce += dFtrEd[GroupOfBoltRows.nRowsIndexes[i][j]];
            }

            if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
               m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRows_n"], stringBoltRows));
            else if ((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBolts_n"], stringBoltRows));
            else
               m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_BoltRows_n"], stringBoltRows));

            string strMessage = "";
            System.Collections.Generic.Dictionary<string, double> d = new Dictionary<string, double>();
            // BasePlateCut compares with web tension and base-plate bending, BasePlate with
            // base-plate bending alone (or reports not calculated when it is the MaxValue marker),
            // and apex haunches with plate bending and web tension.
            if (this.m_EC3Joint == EC3Joints.BasePlateCut)
            {
               m_Report.AddParagraph (GenericString.Format (Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos6"], stringBoltRows, stringBoltRows));
               m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"], dTensionForce, TensionForceWc[i], TensionForcePlate[i]), ParagraphStatus.NormalStandard);

               d.Add("JCheck_TensionResistance_Title", TensionForceWc[i]);
               d.Add("JCheck_TensionResistanceBasePl_Bending", TensionForcePlate[i]);
            }
            else if (this.m_EC3Joint == EC3Joints.BasePlate)
            {
               if (System.Math.Abs(TensionForcePlate[i] - Double.MaxValue) > 0.01)
               {
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos6BasePlate"], stringBoltRows));
                  d.Add("JCheck_TensionResistanceBasePl_Bending", TensionForcePlate[i]);
               }
               else
                  m_Report.AddParagraph(Prompts.Instance["VerificationRatio_NotCalculated"]);
            }
            else if (this.m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
               m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos6Apex"], stringBoltRows, stringBoltRows));
               m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"], dTensionForce, TensionForcePlate[i], TensionForcePlate2[i]), ParagraphStatus.NormalStandard);

               d.Add("JCheck_TensionResistanceEndPl_Bending", TensionForcePlate[i]);
               d.Add("JCheck_TensionResistanceWeb_Title", TensionForcePlate2[i]);
            }
            else if (!bFirstBoltGroup && (System.Math.Abs(TensionForcePlate[i] - Double.MaxValue) > 0.01) && (System.Math.Abs(TensionForcePlate2[i] - Double.MaxValue) > 0.01))
            {
               if ((System.Math.Abs(TensionForceWc[i] - Double.MaxValue) > 0.01) && (System.Math.Abs(TensionForceCol[i] - Double.MaxValue) > 0.01))
               {
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos4"], stringBoltRows, stringBoltRows, stringBoltRows, stringBoltRows));
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos4_Vals"], dTensionForce, TensionForceWc[i]
                     , TensionForceCol[i], TensionForcePlate[i], TensionForcePlate2[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistance_Title", TensionForceWc[i]);
                  d.Add("JCheck_TensionResistance_Bending", TensionForceCol[i]);
                  d.Add("JCheck_TensionResistanceEndPl_Bending", TensionForcePlate[i]);
                  d.Add("JCheck_TensionResistanceWeb_Title", TensionForcePlate2[i]);
               }
               else
               {
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos5"], stringBoltRows, stringBoltRows));
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"], dTensionForce, TensionForcePlate[i], TensionForcePlate2[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistanceEndPl_Bending", TensionForcePlate[i]);
                  d.Add("JCheck_TensionResistanceWeb_Title", TensionForcePlate2[i]);
               }
            }
            else if (bFirstBoltGroup || ((System.Math.Abs(TensionForcePlate[i] - Double.MaxValue) < 0.01) && (System.Math.Abs(TensionForcePlate2[i] - Double.MaxValue) < 0.01)))
            {
               if ((System.Math.Abs(TensionForceWc[i] - Double.MaxValue) > 0.01) && (System.Math.Abs(TensionForceCol[i] - Double.MaxValue) > 0.01))
               {
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3"], stringBoltRows, stringBoltRows));
                  m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"], dTensionForce, TensionForceWc[i]
                     , TensionForceCol[i]), ParagraphStatus.NormalStandard);

                  d.Add("JCheck_TensionResistance_Title", TensionForceWc[i]);
                  d.Add("JCheck_TensionResistance_Bending", TensionForceCol[i]);
               }
               else
                  m_Report.AddParagraph(Prompts.Instance["VerificationRatio_NotCalculated"]);
            }

            // As in the individual check, the smallest resistance governs and its key names the
            // failure mode in the message.
            if (d.Count != 0)
            {
               var items = from pair in d
                           orderby pair.Value ascending
                           select pair;
               double Ene = items.FirstOrDefault().Value;
               strMessage = Prompts.Instance[items.FirstOrDefault().Key];
               strMessage = " " + Prompts.Instance["JFrom"] + "(" + strMessage + ")";

               State |= m_Report.InequalityWithMessage("Inequality_Force", dTensionForce, Ene, strMessage);
            }

            // The force of the group made of rows 1 and 2 is handed to the stiffener inspector for
            // its own checks.
            if (stringBoltRows == "1-2")
               m_StiffenerInspector.Ft12Ed = dTensionForce;
         }
         return State;
      }

      /// <summary>
      /// Sums per-row effective lengths over each group: end members get end-row patterns, inner
      /// members 2p (circular) and p (non-circular). Leff1 adds min(circular, non-circular) per
      /// member and Leff2 adds the non-circular part. For an inner row with p = 70 both sums grow
      /// by 70.
      /// </summary>
      private void ComputeEffectiveLengths_Column_Group(double[] dP, double dM, double dE, double dE1, int[][] nRowsIndexes, out double[] dLeff1, out double[] dLeff2)
      {
         int dim = nRowsIndexes.Length;
         dLeff1 = new double[dim];
         dLeff2 = new double[dim];

         // Apex and plain base plates have no column side, so their group column lengths stay
         // zero.
         if (m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate)
            return;

         const double PI = System.Math.PI;
         if ((m_EC3Joint == EC3Joints.MomentEndPlate && !this.StiffenerInspector.Stiffeners.bTopStiffeners && !this.StiffenerInspector.Stiffeners.bBottomStiffeners)
              || (m_EC3Joint == EC3Joints.FlangeHaunch && (this.StiffenerIndexesOnColumn.Count == 0)) || (m_EC3Joint == EC3Joints.BasePlateCut))
         {
            for (int i = 0; i < dim; i++)
            {
               double dummy = 0, Min0 = 0, Sum1 = 0, Sum2 = 0;
               for (int j = 0; j < nRowsIndexes[i].Length; j++)
               {
                  // The first member of a group starting at row 1 uses the column-end limits with
                  // e1 when bColumnEndCase is set. For example, with m = 30, e = 40 and p = 70 the
                  // unbounded end row gives min(π·30+70 ≈ 164.2, 60+25+35 = 120) = 120.
                  if (nRowsIndexes[i][j] == 1 && j == 0)
                  {
                     if (bColumnEndCase)
                     {
                        dummy = System.Math.Min(PI * dM + dP[1], 2 * dE1 + dP[1]);
                        Min0 = System.Math.Min(2 * dM + 0.625 * dE + 0.5 * dP[1], dE1 + 0.5 * dP[1]);
                     }
                     else
                     {
                        dummy = PI * dM + dP[1];
                        Min0 = 2 * dM + 0.625 * dE + 0.5 * dP[1];
                     }
                  }
                  else if (j == 0 || j == nRowsIndexes[i].Length - 1)
                  {
                     dummy = PI * dM + dP[nRowsIndexes[i][j]];
                     Min0 = 2 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]];
                  }
                  else
                  {
                     dummy = 2 * dP[nRowsIndexes[i][j]];
                     Min0 = dP[nRowsIndexes[i][j]];
                  }

                  Sum1 += System.Math.Min(dummy, Min0);
                  Sum2 += Min0;
               }

               dLeff1[i] = Sum1;
               dLeff2[i] = Sum2;
            }
         }
         else
         {
            // SumP adds the spacing up to the last outer row and SumCol up to the first row below
            // it. Upward and downward clear distances to the top stiffener follow from them. For
            // spacing [40, 80, …], one outer row, index 2 of the top offset 80, weld 5 and
            // stiffener 15, they are |80−40| − 5.66 ≈ 34.3 and |120−80| − 15 − 5.66 ≈ 19.3.
            double SumP = m_BoltPattern.IntermedDistRows[0];
            for (int k = 1; k < m_NumberOfOuterBolts[0]; k++)
               SumP += m_BoltPattern.IntermedDistRows[k];

            double SumCol = m_BoltPattern.IntermedDistRows[0];
            for (int k = 1; k <= m_NumberOfOuterBolts[0]; k++)
               SumCol += m_BoltPattern.IntermedDistRows[k];

            double upwardDist = System.Math.Abs(m_BoltVerticalTopOffset[2] - SumP) - 0.8 * System.Math.Sqrt(2) * Welds.dStiffWeldThickness;
            double downwardDist = System.Math.Abs(SumCol - m_BoltVerticalTopOffset[2]) - this.StiffenerInspector.Stiffeners.dThicknessTop - 0.8 * System.Math.Sqrt(2) * Welds.dStiffWeldThickness;

            if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
            {
               for (int i = 0; i < dim; i++)
               {
                  double TempEffLength = 0, TempEffLength2 = 0;
                  double Item1 = 0, Item2 = 0;
                  for (int j = 0; j < nRowsIndexes[i].Length; j++)
                  {
                     // The last outer row at a group's end, or the first row below the outer rows
                     // at its start, sits beside the stiffener. Its non-circular length uses α
                     // from the stiffener distance: 0.5p + αm − (2m + 0.625e).
                     if ((nRowsIndexes[i][j] == m_NumberOfOuterBolts[0] && j == nRowsIndexes[i].Length - 1) || (nRowsIndexes[i][j] == m_NumberOfOuterBolts[0] + 1 && j == 0))
                     {
                        double Alpha = 0;
                        if (nRowsIndexes[i][j] == m_NumberOfOuterBolts[0])
                           Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), upwardDist / (dM + dE));
                        else if (nRowsIndexes[i][j] == m_NumberOfOuterBolts[0] + 1)
                           Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), downwardDist / (dM + dE));

                        TempEffLength = PI * dM + dP[nRowsIndexes[i][j]];
                        TempEffLength2 = (0.5 * dP[nRowsIndexes[i][j]] + Alpha * dM) - (2 * dM + 0.625 * dE);
                     }
                     else if ((j == 0 && nRowsIndexes[i][j] != m_NumberOfOuterBolts[0] + 1) || (j == nRowsIndexes[i].Length - 1 && nRowsIndexes[i][j] != m_NumberOfOuterBolts[0]))
                     {
                        TempEffLength = System.Math.Min(PI * dM + dP[nRowsIndexes[i][j]], 2 * dE1 + dP[nRowsIndexes[i][j]]);
                        TempEffLength2 = System.Math.Min((2.0 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]]), (dE1 + 0.5 * dP[nRowsIndexes[i][j]]));
                     }
                     else
                     {
                        TempEffLength = 2 * dP[nRowsIndexes[i][j]];
                        TempEffLength2 = dP[nRowsIndexes[i][j]];
                     }

                     Item1 += System.Math.Min(TempEffLength, TempEffLength2);
                     Item2 += TempEffLength2;
                  }

                  dLeff1[i] = Item1;
                  dLeff2[i] = Item2;
               }
            }
            else
            {
               for (int i = 0; i < dim; i++)
               {
                  double TempEffLength = 0, TempEffLength2 = 0;
                  double Item1 = 0, Item2 = 0;
                  for (int j = 0; j < nRowsIndexes[i].Length; j++)
                  {
                     int k = nRowsIndexes[i][j];
                     if (j == 0 || j == nRowsIndexes[i].Length - 1)
                     {
                        // For other joints the stiffener positions come from
                        // StiffenerIndexesOnColumn, mirrored as nv − k with a top haunch. An end
                        // member next to a stiffener at k or k − 1 takes the α pattern; otherwise
                        // it takes the column-end limits with e1.
                        if (!StiffenerInspector.Haunch.bTopHaunch && (StiffenerIndexesOnColumn.Contains(k) || StiffenerIndexesOnColumn.Contains(k - 1))
                           || StiffenerInspector.Haunch.bTopHaunch && (StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - k) || StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - k + 1)))
                        {
                           double Alpha = 0;
                           double minDist=0;
                           // Clear distance from StiffenerDistancesOnColumn, whose columns 0, 1
                           // and 2 hold distance, stiffener thickness and weld throat: |d| − t/2 −
                           // 0.8·√2·a. For 50, 12 and 5 it is about 38.3. When stiffeners sit on
                           // both sides, the smaller positive distance is kept.
                           if(!StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(k))
                              minDist = System.Math.Abs(StiffenerDistancesOnColumn[k, 0]) - StiffenerDistancesOnColumn[k, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[k, 2];
                           else if(StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - k))
                              minDist = System.Math.Abs(StiffenerDistancesOnColumn[m_BoltPattern.nv - k, 0]) - StiffenerDistancesOnColumn[m_BoltPattern.nv - k, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - k, 2];

                           if(!StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(k-1))
                           {
                              double minDist2 = System.Math.Abs(StiffenerDistancesOnColumn[k - 1, 0]) - StiffenerDistancesOnColumn[k - 1, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[k - 1, 2];
                              if (minDist < 0.000001)
                                 minDist = minDist2;
                              else
                                 minDist = System.Math.Min (minDist, minDist2);

                           }
                           else if (StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - k + 1))
                           {
                              double minDist2 = System.Math.Abs(StiffenerDistancesOnColumn[m_BoltPattern.nv - k + 1, 0]) - StiffenerDistancesOnColumn[m_BoltPattern.nv - k + 1, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - k + 1, 2];
                              if (minDist < 0.000001)
                                 minDist = minDist2;
                              else
                                 minDist = System.Math.Min (minDist, minDist2);
                           }
                           Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), minDist / (dM + dE));

                           TempEffLength = PI * dM + dP[k];
                           TempEffLength2 = (0.5 * dP[k] + Alpha * dM) - (2 * dM + 0.625 * dE);
                        }
                        else
                        {
                           TempEffLength = System.Math.Min(PI * dM + dP[nRowsIndexes[i][j]], 2 * dE1 + dP[nRowsIndexes[i][j]]);
                           TempEffLength2 = System.Math.Min((2.0 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]]), (dE1 + 0.5 * dP[nRowsIndexes[i][j]]));
                        }
                     }
                     else
                     {
                        TempEffLength = 2 * dP[k];
                        TempEffLength2 = dP[k];
                     }


                     Item1 += System.Math.Min(TempEffLength, TempEffLength2);
                     Item2 += TempEffLength2;
                  }

                  dLeff1[i] = Item1;
                  dLeff2[i] = Item2;
               }
            }
         }
      }

      /// <summary>
      /// End-plate counterpart for groups. A single α is derived from the clear distance below the
      /// beam flange, and any group containing a row up to the outer-row count gets Double.MaxValue
      /// for both lengths, which the group check reports as not calculated.
      /// </summary>
      private void ComputeEffectiveLengths_EndPlate_Group(double[] dP, double dM, double dE, int[][] nRowsIndexes, out double[] dLeff1, out double[] dLeff2)
      {
         int dim = nRowsIndexes.Length;
         dLeff1 = new double[dim];
         dLeff2 = new double[dim];

         double BeffTrEp = 0;
         int NoOfOuterBolts = m_NumberOfOuterBolts[0];

         if (m_BoltPattern.IntermedDistRows.Length > 1)
         {
            // Base plates without outer rows measure the clear distance from the first row
            // spacing, minus index 2 of the top offset, the flange thickness and the flange weld.
            if ((m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate) && NoOfOuterBolts == 0)
               BeffTrEp = m_BoltPattern.IntermedDistRows[0] - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            else
            {
               double SUM = m_BoltPattern.IntermedDistRows[0];
               // With a top haunch the outer-row count is recomputed as the number of rows whose
               // cumulative spacing stays below index 2 of the top offset, in the same way as in
               // GroupOfBoltRowsCheck.
               if (m_StiffenerInspector.Haunch.bTopHaunch)
               {
                  NoOfOuterBolts = 0;
                  double YA = 0;
                  for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; i++)
                  {
                     YA += m_BoltPattern.IntermedDistRows[i];
                     if (YA >= this.BoltVerticalTopOffset[2])
                        break;
                     
                     NoOfOuterBolts++;
                  }
               }
               for (int k = 0; k < NoOfOuterBolts; k++)
                  SUM += m_BoltPattern.IntermedDistRows[k + 1];

               // A negative index 2 offset uses the summed spacing directly. Otherwise the offset,
               // beam flange and weld deduction are removed, e.g. SUM 120, offset 80, flange 15
               // and weld 5 give 120 − 80 − 15 − 5.66 ≈ 19.3.
               if (m_BoltVerticalTopOffset[2] < 0)
               {
                  BeffTrEp = SUM;
               }
               else
               {                  
                  BeffTrEp = SUM - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
               }
            }
         }

         // α depends on m/(m+e) and the clear distance over (m+e); it is computed once and used
         // for every group whose first member is the first row below the outer rows.
         double Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), BeffTrEp / (dM + dE));

         const double PI = System.Math.PI;
         for (int i = 0; i < dim; i++)
         {
            double TempEffLength = 0, TempEffLength2 = 0;
            double Item1 = 0, Item2 = 0;
            for (int j = 0; j < nRowsIndexes[i].Length; j++)
            {
               // For the listed joint types, one member inside the outer rows marks the whole
               // group with MaxValue and stops summing that group.
               if ((m_EC3Joint == EC3Joints.MomentEndPlate && nRowsIndexes[i][j] <= NoOfOuterBolts) || (m_EC3Joint == EC3Joints.FlangeHaunch && nRowsIndexes[i][j] <= NoOfOuterBolts)
                  || (m_EC3Joint == EC3Joints.BasePlateCut && nRowsIndexes[i][j] <= NoOfOuterBolts)
                  || (m_EC3Joint == EC3Joints.BasePlate && nRowsIndexes[i][j] <= NoOfOuterBolts)
                  || (m_EC3Joint == EC3Joints.ApexSingleHaunch && nRowsIndexes[i][j] <= NoOfOuterBolts))
               {
                  Item2 = Double.MaxValue;
                  Item1 = Double.MaxValue;
                  break;
               }

               // A group starting at the first row below the outer rows uses the α pattern next to
               // the beam flange.
               if (nRowsIndexes[i][j] == NoOfOuterBolts + 1 && j == 0)
               {
                  TempEffLength = PI * dM + dP[nRowsIndexes[i][j]];
                  TempEffLength2 = (0.5 * dP[nRowsIndexes[i][j]] + Alpha * dM) - (2 * dM + 0.625 * dE);
               }
               else if ((m_EC3Joint == EC3Joints.MomentEndPlate && ((j == 0 && nRowsIndexes[i][j] != m_NumberOfOuterBolts[0]+1) || (j == nRowsIndexes[i].Length - 1 && (nRowsIndexes[i][j] != m_BoltPattern.nv - m_NumberOfOuterBolts[1]
                  || (nRowsIndexes[i][j] == m_BoltPattern.nv - m_NumberOfOuterBolts[1] && (m_EC3Joint == EC3Joints.MomentEndPlate || !m_StiffenerInspector.Stiffeners.bBottomStiffeners))))))
                  || ((m_EC3Joint == EC3Joints.FlangeHaunch || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.ApexSingleHaunch) && (j == 0 || j == nRowsIndexes[i].Length - 1)))
               {
                  TempEffLength = PI * dM + dP[nRowsIndexes[i][j]];
                  TempEffLength2 = (2.0 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]]);
               }
               else
               {
                  TempEffLength = 2.0 * dP[nRowsIndexes[i][j]];
                  TempEffLength2 = dP[nRowsIndexes[i][j]];
               }

               Item1 += System.Math.Min(TempEffLength, TempEffLength2);
               Item2 += TempEffLength2;
            }

            dLeff1[i] = Item1;
            dLeff2[i] = Item2;
         }
      }



      #endregion
      /// <summary>
      /// Decides per row whether prying develops by comparing the bolt elongation length l with the
      /// limit 8.8·m³·As/(Leff1·tf³), where tf is thickness 0. For m = 30, As = 245, Leff1 = 120
      /// and tf = 20 the limit is about 60.6, so a bolt length of 55 flags the row with 1.
      /// </summary>
      private void ComputePryingArray(double dMoment, double dAxialForce, double dM, double dMx, double[] dLeff1)
      {
         double tf = m_ConnObjThickness[0];

         m_nIsDevelopedPryingEffect = new int[dLeff1.Length];
         m_nIsOnExtension = new int[dLeff1.Length];

         for (int i = 1; i < dLeff1.Length; i++)
         {
            // For cut and plain base plates a row whose cumulative spacing is still below index 1
            // of the top offset lies on the extension. That row then uses mx instead of m in the
            // limit.
            if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
            {
               double TopOffset = 0;
               for (int j = 0; j < System.Math.Min (i, m_BoltPattern.IntermedDistRows.Length); j++)
                  TopOffset += m_BoltPattern.IntermedDistRows [j];

               if (m_BoltVerticalTopOffset [1] - TopOffset > 0)
                  m_nIsOnExtension[i] = 1;
            }

            double As = 0;
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out As);

            double l = 0;
            // Base-plate anchors count 8d of anchorage plus twice the plate thickness; other
            // joints add plate clearance and half the bolt head. Both include the other
            // thicknesses, the washer and half the nut.
            if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlate))
            {
               l = 8 * m_BoltPattern.BoltDiameter + 2 * m_ConnObjThickness[0]
                                             + (m_ConnObjThickness[1] + m_dWaserThicknes)
                                             + m_ConnObjThickness[2]
                                             + m_dNutThickness / 2;
            }
            else
            {
               l = m_ConnObjThickness[0]
                                             + (m_ConnObjThickness[1] + m_dWaserThicknes)
                                             + m_ConnObjThickness[2]
                                             + m_dPlateClearance
                                             + m_dNutThickness / 2
                                             + m_dBoltHeadThickness / 2;
            }
            double leff = 8.8 * System.Math.Pow(m_nIsOnExtension[i] == 1 ? dMx : dM, 3) * As / (dLeff1[i] * System.Math.Pow(tf, 3));

            // For base-plate types, rows in tension are stored as without prying and the
            // comparison below is skipped.
            if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlate))
            {
               if (IndividualBoltRows.dFtrEd[i] > 0)
               {
                  m_nIsDevelopedPryingEffect[i] = 0;
                  continue;
               }
            }

            if ((l < leff) || (System.Math.Abs(l - leff) < 0.000001))
               m_nIsDevelopedPryingEffect[i] = 1;
            else
               m_nIsDevelopedPryingEffect[i] = 0;
         }
      }

      #region Compute functions

      /// <summary>
      /// Evaluates a T-stub with the geometry given. When the bolt length l is at most the prying
      /// limit, it returns mode 1 (plate yielding), mode 2 (plate yielding with bolt failure) and
      /// mode 3 (bolt failure). Otherwise it returns the combined mode 1-2 value and mode 3,
      /// leaving the others at 0. bDevelopedPryingEffect tells callers which set applies, and
      /// extension rows swap in mx and nx for m and n.
      /// </summary>
      private void TStubCheck(bool bIsOnExtension, eVerification vCheck, double dMoment, double dFtEd, double dM, double dMx, double dN, double dNx, double dSumLeff1, double dSumLeff2, double dTf, double dFy, double dTbp, double dFyBp, int nNumberOfConsideredBoltRows
         , out bool bDevelopedPryingEffect, out double dFt1Rd, out double dFt2Rd, out double dFt3Rd, out double dFt12Rd)
      {
         dFt1Rd = 0;
         dFt2Rd = 0;
         dFt3Rd = 0;
         dFt12Rd = 0;

         if (bIsOnExtension)
         {
            dM = dMx;
            dN = dNx;
         }

         // tensile stress area As
         double As = 0;
         Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out As);

         double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
         double gammaMb = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMb");


         double l = 0;
         if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlate))
         {
            l = 8 * m_BoltPattern.BoltDiameter + 2 * m_ConnObjThickness[0]
                                          + (m_ConnObjThickness[1] + m_dWaserThicknes)
                                          + m_ConnObjThickness[2]
                                          + m_dNutThickness / 2;
         }
         else
         {
            l = m_ConnObjThickness[0]
                                          + (m_ConnObjThickness[1] + m_dWaserThicknes)
                                          + m_ConnObjThickness[2]
                                          + m_dPlateClearance
                                          + m_dNutThickness / 2
                                          + m_dBoltHeadThickness / 2;
         }

         // leff,1
         double leff = 8.8 * System.Math.Pow(dM, 3) * As / (dSumLeff1 * System.Math.Pow(dTf, 3));

         // For base-plate types with positive force, l is set just above the limit, which forces
         // the branch without prying.
         if ((m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlate))
         {
            if (dFtEd > 0)
               l = leff + 1;
         }

         if ((l < leff) || (System.Math.Abs(l - leff) < 0.000001))
         {
            bDevelopedPryingEffect = true;

            double Ft1 = 0, Ft2 = 0;
            // Without a backing plate (thickness 2 zero), or for end-plate bending, mode 1 is
            // 4·Mpl,1/m. With a backing plate it adds its own plastic moment, (4·Mpl,1 + 2·Mbp)/m.
            if ((System.Math.Abs(m_ConnObjThickness[2]) < 0.000001) || (vCheck == eVerification.kEndPlateBending))
            {
               double TempMoment = 0.25 * dSumLeff1 * System.Math.Pow(dTf, 2) * dFy / gammaM0;
               Ft1 = 4 * TempMoment / dM;
            }
            else
            {
               double T1 = 0.25 * dSumLeff1 * System.Math.Pow(dTf, 2) * dFy / gammaM0;
               double T2 = 0.25 * dSumLeff1 * System.Math.Pow(dTbp, 2) * dFyBp / gammaM0;
               Ft1 = (4 * T1 + 2 * T2) / dM;
            }

            // Apex haunches always use the plate-only mode 1 formula, overriding the backing-plate
            // variant.
            if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
               double T1 = 0.25 * dSumLeff1 * System.Math.Pow(dTf, 2) * dFy / gammaM0;
               Ft1 = 4 * T1 / dM;
            }

            double k2_s6 = 0.9;
            double BoltTensionResistance = k2_s6 * m_dFub * As / gammaMb;
            double PlasticMoment2 = dSumLeff2 * System.Math.Pow(dTf, 2) * dFy * 0.25 / gammaM0;

            // Mode 2 = (2·Mpl,2 + n·ΣBt)/(m + n), with ΣBt over nh bolts per row and the
            // considered rows. For Leff2 120, tf 20, fy 355, γM0 1, Bt 176400, nh 2, one row, m 30
            // and n 37.5 it gives (8520000 + 13230000)/67.5 ≈ 322222.
            Ft2 = (2.0 * PlasticMoment2 + dN * (m_BoltPattern.nh * nNumberOfConsideredBoltRows) * BoltTensionResistance) / (dM + dN);

            if (m_EC3Joint == EC3Joints.TubeBasePlate)
               Ft2 = (2.0 * PlasticMoment2 + dN * BoltTensionResistance) / (dM + dN);
            dFt1Rd = Ft1;
            dFt2Rd = Ft2;
            // Mode 3 is the total bolt tension resistance; tube base plates count a single anchor
            // for modes 2 and 3.
            dFt3Rd = m_BoltPattern.nh * nNumberOfConsideredBoltRows * BoltTensionResistance;

            if (m_EC3Joint == EC3Joints.TubeBasePlate)
               dFt3Rd = BoltTensionResistance;
         }
         else
         {
            bDevelopedPryingEffect = false;

            double k2_s6 = 0.9;
            double TempMoment = 0.25 * dSumLeff1 * System.Math.Pow(dTf, 2) * dFy / gammaM0;
            // Without prying the plate resistance is 2·Mpl,1/m, paired with the same bolt mode 3.
            dFt12Rd = 2 * TempMoment / dM;

            double BoltTensionResistance = k2_s6 * m_dFub * As / gammaMb;
            dFt3Rd = m_BoltPattern.nh * nNumberOfConsideredBoltRows * BoltTensionResistance;

            if (m_EC3Joint == EC3Joints.TubeBasePlate)
               dFt3Rd = BoltTensionResistance;
         }
      }

      /// <summary>
      /// Column web in tension: Ft,wc,Rd = ω·beff·twc·fy/γM0 for the row or group at nBoltRowIndex.
      /// In value-only mode it stores the result in the stiffener inspector under the label;
      /// otherwise it adds stiffener contributions and writes the report. It returns 1.0 for apex
      /// haunches and plain or tube base plates, and 0 when the index is outside the
      /// effective-length array.
      /// </summary>
      private double ComputeDesignTensionResistance_ColumnTension(int nBoltRowIndex, double dGammaMO, double[] dLeff1, double[] dLeff2, string sBoltRowIndex, bool bOnlyComputeVals)
      {
         if ((m_EC3Joint == EC3Joints.ApexSingleHaunch) || (m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.TubeBasePlate))
            return 1.0;

         double tempForce = 0;
         if (nBoltRowIndex < dLeff1.Length)
         {
            double BeffTrWc = EffectiveWidthOfColumnWebInTension(dLeff1, dLeff2, nBoltRowIndex);
            // Only single-row labels record beff, so BeffTrWc holds per-row values and is not
            // overwritten by group calls.
            if (sBoltRowIndex.Split('-').Length == 1)
               m_dBeffTrWc[nBoltRowIndex] = BeffTrWc;

            // Avc is the profile shear area, plus web-plate length times the smaller of web-plate
            // and web thickness when a web plate exists.
            double Avc = m_MainBeamProfData.ShearArea + (((this.StiffenerInspector.Stiffeners.nNoWebPl > 0) ? 1 : 0) * this.StiffenerInspector.Stiffeners.dLengthWebPl * System.Math.Min(this.StiffenerInspector.Stiffeners.dThicknessWebPl, this.m_MainBeamProfData.tw));
            // ω = 1/√(1 + 1.3·(beff·twc/Avc)²). With beff 120, tw 10, no doubler influence and Avc
            // 3000 the ratio is 0.4, so ω = 1/√1.208 ≈ 0.910.
            double wcFactor = 1.0 / System.Math.Sqrt(1.0 + 1.3 * System.Math.Pow(BeffTrWc * m_MainBeamProfData.tw * this.m_StiffenerInspector.twc_WebDoublerInfluence / Avc, 2));
            // Continuing the example with fy 355 and γM0 1, the result is 0.910·120·10·355 ≈
            // 387600.
            tempForce = wcFactor * BeffTrWc * m_MainBeamProfData.tw * this.m_StiffenerInspector.twc_WebDoublerInfluence * m_ConnObjYieldingStrength[1] / dGammaMO;

            // Value-only mode stores results under labels "1", "2" and "1-2", and under the Morris
            // or intermediate stiffener row labels; these are the values the influence tests below
            // compare against.
            if (bOnlyComputeVals)
            {
               if (sBoltRowIndex == "1")
                  this.m_StiffenerInspector.Ft1WcRd = tempForce;
               else if (sBoltRowIndex == "2")
                  this.m_StiffenerInspector.Ft2WcRd = tempForce;
               else if (sBoltRowIndex == "1-2")
                  this.m_StiffenerInspector.Ft12WcRd = tempForce;


               if ((m_StiffenerInspector.Stiffeners.bMorrisStiffeners) && (m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener))
               {
                  if (sBoltRowIndex == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex.ToString())
                     this.m_StiffenerInspector.Fti1WcRd = tempForce;
                  else if (sBoltRowIndex == (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1).ToString())
                     this.m_StiffenerInspector.Fti2WcRd = tempForce;
               }
               if (this.m_StiffenerInspector.Stiffeners.bIntermStiffener)
               {
                  if (sBoltRowIndex == this.m_StiffenerInspector.Stiffeners.nIntermStiffIndex.ToString())
                     this.m_StiffenerInspector.Fti1WcRd_interm = tempForce;
                  else if (sBoltRowIndex == (this.m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1).ToString())
                     this.m_StiffenerInspector.Fti2WcRd_interm = tempForce;
               }
            }
            else
            {
               double influenceFromStiffeners = 0;
               double influenceFromDiagStiffeners = 0;
               double influenceFromMorrisStiffeners = 0;
               double influenceFromIntermStiffeners = 0;

               // Rows 1 and 2 can gain from tension and diagonal stiffeners and the "1-2" group
               // from diagonal ones; Morris and intermediate contributions apply to the rows at
               // and below their stiffener.
               if (sBoltRowIndex == "1")
               {
                  influenceFromStiffeners = this.m_StiffenerInspector.FtStRd;
                  influenceFromDiagStiffeners = this.m_StiffenerInspector.FtDiagStRd;
               }
               else if (sBoltRowIndex == "2")
               {
                  influenceFromStiffeners = this.m_StiffenerInspector.FtStRd;
                  influenceFromDiagStiffeners = this.m_StiffenerInspector.FtDiagStRd;
               }
               else if (sBoltRowIndex == "1-2")
               {
                  influenceFromDiagStiffeners = this.m_StiffenerInspector.FtDiagStRd;
               }

               if ((m_StiffenerInspector.Stiffeners.bMorrisStiffeners) && (m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener))
               {
                  if ((sBoltRowIndex == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex.ToString()) || (sBoltRowIndex == (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1).ToString()))
                  {
                     influenceFromMorrisStiffeners = m_StiffenerInspector.FtMorrisStRd;
                  }
               }
               if (this.m_StiffenerInspector.Stiffeners.bIntermStiffener)
               {
                  if ((sBoltRowIndex == this.m_StiffenerInspector.Stiffeners.nIntermStiffIndex.ToString()) || (sBoltRowIndex == (this.m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1).ToString()))
                  {
                     influenceFromIntermStiffeners = m_StiffenerInspector.FtIntermStRd;
                  }
               }

               // Stiffener help is dropped when max(2(Ft1Ed − Ft1WcRd), 2(Ft2Ed − Ft2WcRd)) is
               // negative, i.e. when the web alone covers both rows. This needs the forces and web
               // values stored during the Fill pass. FlangeHaunch row 2 also gets none when the
               // first spacing exceeds index 2 of the top offset.
               if (System.Math.Abs(influenceFromStiffeners) > 0.000001)
               {
                  if (System.Math.Max(2 * (this.m_StiffenerInspector.Ft1Ed - this.m_StiffenerInspector.Ft1WcRd), 2 * (this.m_StiffenerInspector.Ft2Ed - this.m_StiffenerInspector.Ft2WcRd)) < 0)
                     influenceFromStiffeners = 0;
                  else if ((m_EC3Joint == EC3Joints.FlangeHaunch) && sBoltRowIndex == "2" && m_BoltPattern.IntermedDistRows [0] > m_BoltVerticalTopOffset [2])
                     influenceFromStiffeners = 0;
               }

               // The diagonal stiffener test first deducts half the tension-stiffener help already
               // granted.
               if (System.Math.Abs(influenceFromDiagStiffeners) > 0.000001)
               {
                  if (System.Math.Max(2 * (this.m_StiffenerInspector.Ft1Ed - this.m_StiffenerInspector.Ft1WcRd - influenceFromStiffeners/2), 2 * (this.m_StiffenerInspector.Ft2Ed - this.m_StiffenerInspector.Ft2WcRd - influenceFromStiffeners/2)) < 0)
                     influenceFromDiagStiffeners = 0;
                  else if ((m_EC3Joint == EC3Joints.FlangeHaunch) && sBoltRowIndex == "2" && m_BoltPattern.IntermedDistRows [0] > m_BoltVerticalTopOffset [2])
                     influenceFromDiagStiffeners = 0;
               }

               if (System.Math.Abs(influenceFromMorrisStiffeners) > 0.000001)
               {
                  // A Morris index of 0 tests only the second row's shortfall; other indexes test
                  // both rows, with a small negative tolerance.
                  if (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex != 0)
                  {
                     if (System.Math.Max(2 * (this.m_StiffenerInspector.Fti1Ed - this.m_StiffenerInspector.Fti1WcRd), 2 * (this.m_StiffenerInspector.Fti2Ed - this.m_StiffenerInspector.Fti2WcRd)) < -0.000001)
                        influenceFromMorrisStiffeners = 0;
                  }
                  else if (this.m_StiffenerInspector.Fti2Ed - this.m_StiffenerInspector.Fti2WcRd < -0.000001)
                     influenceFromMorrisStiffeners = 0;
               }

               if (System.Math.Abs(influenceFromIntermStiffeners) > 0.000001)
               {
                  if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex != 0)
                  {
                     if (System.Math.Max(2 * (this.m_StiffenerInspector.Fti1Ed_interm - this.m_StiffenerInspector.Fti1WcRd_interm), 2 * (this.m_StiffenerInspector.Fti2Ed_interm - this.m_StiffenerInspector.Fti2WcRd_interm)) < -0.000001)
                        influenceFromIntermStiffeners = 0;
                  }
                  else if (this.m_StiffenerInspector.Fti2Ed_interm - this.m_StiffenerInspector.Fti2WcRd_interm < -0.000001)
                     influenceFromIntermStiffeners = 0;
               }

               m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistance_Title"], ParagraphStatus.NormalStandard);
               // With no contribution the plain formula is printed. Otherwise each contribution
               // extends both the formula and the value lines and is added to the resistance
               // either whole or halved.
               if (influenceFromStiffeners < 0.000001 && influenceFromDiagStiffeners < 0.000001 && influenceFromMorrisStiffeners < 0.000001 && influenceFromIntermStiffeners < 0.000001)
               {
                  m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula1"], sBoltRowIndex, sBoltRowIndex, sBoltRowIndex), ParagraphStatus.NormalStandard);
                  m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Values1"], sBoltRowIndex, wcFactor, BeffTrWc
                     , m_MainBeamProfData.tw * this.m_StiffenerInspector.twc_WebDoublerInfluence, m_ConnObjYieldingStrength[1], dGammaMO), ParagraphStatus.NormalStandard);
               }
               else
               {
                  string tempMessage1 = this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula1"], sBoltRowIndex, sBoltRowIndex, sBoltRowIndex);
                  string tempMessage2 = this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Values1"], sBoltRowIndex, wcFactor, BeffTrWc
                     , m_MainBeamProfData.tw * this.m_StiffenerInspector.twc_WebDoublerInfluence, m_ConnObjYieldingStrength[1], dGammaMO);

                  string stiffeners = "";
                  string stiffeners2 = "";
                  if (System.Math.Abs(influenceFromStiffeners) > 0.000001)
                  {
                     // FlangeHaunch with the first spacing beyond index 2 of the top offset adds
                     // the full tension-stiffener contribution; other cases add half.
                     if ((m_EC3Joint == EC3Joints.FlangeHaunch) && m_BoltPattern.IntermedDistRows[0] > m_BoltVerticalTopOffset[2])
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_TensionStiff_Influence_Formula2"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], influenceFromStiffeners);
                        tempForce += influenceFromStiffeners;
                     }
                     else
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_TensionStiff_Influence_Formula"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Influence_Formula_Vals"], influenceFromStiffeners);
                        tempForce += 0.5 * influenceFromStiffeners;
                     }
                  }
                  if (System.Math.Abs(influenceFromDiagStiffeners) > 0.000001)
                  {
                     // The "1-2" group takes the whole diagonal contribution and single rows take
                     // half, e.g. 40000 adds 40000 to the group and 20000 to each row.
                     if (sBoltRowIndex == "1-2")
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_DiagonalTension_Influence_Formula"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], influenceFromDiagStiffeners);
                        tempForce += influenceFromDiagStiffeners;
                     }
                     else
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_DiagonalTension_Influence_Formula2"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals2"], influenceFromDiagStiffeners);
                        tempForce += 0.5 * influenceFromDiagStiffeners;
                     }
                  }
                  // Morris and intermediate contributions are only added for FlangeHaunch, whole
                  // when their index is 0 (for Morris, also when the first spacing exceeds index 2
                  // of the top offset) and halved otherwise.
                  if ((m_EC3Joint == EC3Joints.FlangeHaunch) && (System.Math.Abs(influenceFromMorrisStiffeners) > 0.000001))
                  {
                     if (m_BoltPattern.IntermedDistRows[0] > m_BoltVerticalTopOffset[2] && m_StiffenerInspector.Stiffeners.nMorrisStiffIndex == 0)
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_MorrisStiff_Influence_Formula2"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], influenceFromMorrisStiffeners);
                        tempForce += influenceFromMorrisStiffeners;
                     }
                     else
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_MorrisStiff_Influence_Formula"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Influence_Formula_Vals"], influenceFromMorrisStiffeners);
                        tempForce += 0.5 * influenceFromMorrisStiffeners;
                     }
                  }
                  if ((m_EC3Joint == EC3Joints.FlangeHaunch) && (System.Math.Abs(influenceFromIntermStiffeners) > 0.000001))
                  {
                     if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex == 0)
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_IntermStiff_Influence_Formula2"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], influenceFromIntermStiffeners);
                        tempForce += influenceFromIntermStiffeners;
                     }
                     else
                     {
                        stiffeners += " " + Prompts.Instance["JCheck_IntermStiff_Influence_Formula"];
                        stiffeners2 += " " + this.GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Influence_Formula_Vals"], influenceFromIntermStiffeners);
                        tempForce += 0.5 * influenceFromIntermStiffeners;
                     }
                  }

                  m_Report.AddParagraph(tempMessage1 + stiffeners, ParagraphStatus.NormalStandard);
                  m_Report.AddParagraph(tempMessage2 + stiffeners2, ParagraphStatus.NormalStandard);
               }

               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Values_Final"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
         }

         return tempForce;
      }

      /// <summary>
      /// Column flange bending as a T-stub on the main profile flange tf, with yield strength 1 and
      /// backing thickness 2. The bolt-row count is the number of dash-separated parts of the
      /// label, e.g. 3 for "2-3-4". It returns 1.0 for BasePlate.
      /// </summary>
      private double ComputeDesignTensionResistance_ColumnBending(double dM, double dMoment, double dAxialForce, double dMx, double dN, int nBoltRowIndex, double[] dLeff1, double[] dLeff2, string sBoltRowIndex)
      {
         if (m_EC3Joint == EC3Joints.BasePlate)
            return 1.0;

         double tempForce = 0;

         int nNoOfBolts = 1;
         nNoOfBolts = sBoltRowIndex.Split('-').Length;
         

         bool bOnExtension = false;
         if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
         {
            double TopOffset = 0;
            for (int i = 0; i < Convert.ToInt16 (sBoltRowIndex); i++)
               TopOffset += m_BoltPattern.IntermedDistRows[i];

            if (m_BoltVerticalTopOffset[1] - TopOffset > 0)
               bOnExtension = true;
         }

         double FtRd1, FtRd2, FtRd3, FtRd12;
         bool bDummy;
         // The effective lengths are read at nBoltRowIndex in this call, before the bounds test
         // below.
         TStubCheck (bOnExtension, eVerification.kColumnBending, dMoment, dAxialForce, dM, dMx, dN, dN
            , dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex], m_MainBeamProfData.tf, m_ConnObjYieldingStrength[1], m_ConnObjThickness[2], m_ConnObjYieldingStrength[0], nNoOfBolts
            , out bDummy, out FtRd1, out FtRd2, out FtRd3, out FtRd12);

         if (nBoltRowIndex < dLeff1.Length)
         {
            m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistance_Bending"], ParagraphStatus.NormalStandard);

            // With prying the resistance is min(mode 1, mode 2, mode 3); without it min(mode 1-2,
            // mode 3). For modes 250000, 322000 and 352800 it is 250000.
            if (bDummy)
            {
               tempForce = System.Math.Min(System.Math.Min(FtRd1, FtRd2), FtRd3);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula2"], sBoltRowIndex), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula2_Vals"], sBoltRowIndex, FtRd1, FtRd2, FtRd3), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
            else
            {
               tempForce = System.Math.Min(FtRd12, FtRd3);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula3"], sBoltRowIndex), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula3_Vals"], sBoltRowIndex, FtRd12, FtRd3), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
         }

         return tempForce;
      }

      /// <summary>
      /// End-plate bending as a T-stub on plate 0 with its own yield strength, chosen between modes
      /// the same way as column bending. bIndividualCheck enables the extension test, so the mx/nx
      /// geometry is only used for single rows.
      /// </summary>
      private double ComputeDesignTensionResistance_EndPlateBending(double dMoment, double dFtEd, double dM, double dMx, double dN, double dNx, int nBoltRowIndex, double[] dLeff1, double[] dLeff2, string sBoltRowIndex, bool bIndividualCheck)
      {
         double tempForce = 0;

         int nNoOfBolts = 1;
         nNoOfBolts = sBoltRowIndex.Split('-').Length;

         bool bOnExtension = false;
         // The spacing above the row is summed. Base plates use index 1 of the top offset and the
         // end-plate and haunch joints index 2. For spacing [40, …] and offset 80, row 1 sums to
         // 40 and lies on the extension.
         if (bIndividualCheck)
         {
            double TopOffset = 0;
            for (int i = 0; i < System.Math.Min (nBoltRowIndex, m_BoltPattern.IntermedDistRows.Length); i++)
               TopOffset += m_BoltPattern.IntermedDistRows[i];

            if (m_BoltVerticalTopOffset[1] - TopOffset > 0)
            {
               if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
                  bOnExtension = true;
            }
            if (m_BoltVerticalTopOffset[2] - TopOffset > 0)
            {
               if ((m_EC3Joint == EC3Joints.ApexSingleHaunch) ||(m_EC3Joint == EC3Joints.FlangeHaunch) || (m_EC3Joint == EC3Joints.MomentEndPlate))
                  bOnExtension = true;
            }
         }

         double FtRd1, FtRd2, FtRd3, FtRd12;
         bool bDummy;
         TStubCheck(bOnExtension, eVerification.kEndPlateBending, dMoment, dFtEd, dM, dMx, dN, dNx
            , dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex], m_ConnObjThickness[0], m_ConnObjYieldingStrength[0], m_ConnObjThickness[2], m_ConnObjYieldingStrength[0], nNoOfBolts
            , out bDummy, out FtRd1, out FtRd2, out FtRd3, out FtRd12);

         if (nBoltRowIndex < dLeff1.Length)
         {
            if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.TubeBasePlate) 
               || (m_EC3Joint == EC3Joints.CornerBasePlate))
               m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistanceBasePl_Bending"], ParagraphStatus.NormalStandard);
            else
               m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistanceEndPl_Bending"], ParagraphStatus.NormalStandard);

            if (bDummy)
            {
               tempForce = System.Math.Min(System.Math.Min(FtRd1, FtRd2), FtRd3);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula4"], sBoltRowIndex), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula4_Vals"], sBoltRowIndex, FtRd1, FtRd2, FtRd3), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final2"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
            else
            {
               tempForce = System.Math.Min(FtRd12, FtRd3);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula5"], sBoltRowIndex), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula5_Vals"], sBoltRowIndex, FtRd12, FtRd3), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final2"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
         }
         return tempForce;
      }

      /// <summary>
      /// Web in tension, min(Leff1, Leff2)·tw·fy/γM0 with yield strength 2. It uses the haunch web
      /// thickness when every row in the label is listed in BoltsIndexBetweenHaunchAndBeamFlange,
      /// otherwise the beam web thickness. It returns 1 for base-plate types.
      /// </summary>
      private double ComputeDesignTensionResistance_BeamTension(int nBoltRowIndex, double dGammaMO, double[] dLeff1, double[] dLeff2, string sBoltRowIndex)
      {
         if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
         {
            return 1;
         }

         double tempForce = 0;
         if (nBoltRowIndex < dLeff1.Length)
         {
            // develop a bolt row effective length
            double min = System.Math.Min(dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex]);

            // Splits the label on non-digit runs and parses each part, e.g. "2-3" becomes [2, 3];
            // parts that do not parse become -1.
            string[] ss = System.Text.RegularExpressions.Regex.Split (sBoltRowIndex, "\\D+");
            int[] num = ss.Select(x => { int i = -1; Int32.TryParse(x, out i); return i; }).ToArray();

            // Intersect yields distinct common rows. Equality with the label's row count means
            // every row is listed, e.g. list {2, 3, 5} and label "2-3" give 2 = 2 and select the
            // haunch web.
            int nCount = Enumerable.Count (Enumerable.Intersect (BoltsIndexBetweenHaunchAndBeamFlange.ToArray (typeof (int)) as int[], num));
            if (nCount == num.Length && nCount != 0)
            {
               tempForce = min * m_dHaunchWebThickness * m_ConnObjYieldingStrength[2] / dGammaMO;

               m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistanceWeb_Title1"], ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Formula1"], sBoltRowIndex, sBoltRowIndex), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Values1"], sBoltRowIndex
                  , min, m_dHaunchWebThickness, m_ConnObjYieldingStrength[2], dGammaMO), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Values_Final"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
            else
            {
               tempForce = min * m_dBeamWebThickness * m_ConnObjYieldingStrength[2] / dGammaMO;


               m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistanceWeb_Title"], ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Formula1"], sBoltRowIndex, sBoltRowIndex), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Values1"], sBoltRowIndex
                  , min, m_dBeamWebThickness, m_ConnObjYieldingStrength[2], dGammaMO), ParagraphStatus.NormalStandard);
               m_Report.AddParagraph(this.GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Values_Final"], sBoltRowIndex, tempForce), ParagraphStatus.NormalStandard);
            }
         }

         return tempForce;
      }

      /// <summary>
      /// Unstiffened column flange: each row gets Leff1 = min(2πm, 4m + 1.25e) and Leff2 = 4m +
      /// 1.25e. Row 1 in the column-end case is also limited by e1. For m = 30 and e = 40 both are
      /// 170. With e1 = 60, row 1 gets min(188.5, 214.2) circular and min(170, 145) non-circular,
      /// so 145 for both.
      /// </summary>
      private void ComputeEffectiveLengths_Unstiffened(double dM, double dE, double dE1, int nNumberOfBolts, out double[] dLeff1, out double[] dLeff2)
      {
         dLeff1 = new double[nNumberOfBolts];
         dLeff2 = new double[nNumberOfBolts];

         const double PI = System.Math.PI;
         double CircularPattern = 2 * PI * dM;
         double NonCircularPattern = 4 * dM + 1.25 * dE;
         double Leff1 = System.Math.Min(CircularPattern, NonCircularPattern);
         double Leff2 = NonCircularPattern;

         double Leff1_End = 0, Leff2_End = 0;
         if (bColumnEndCase)
         {
            double CircularEnd = System.Math.Min(2 * PI * dM, PI * dM + 2 * dE1);
            double NonCircularEnd = System.Math.Min(4 * dM + 1.25 * dE, 2 * dM + 0.625 * dE + dE1);
            Leff1_End = System.Math.Min(CircularEnd, NonCircularEnd);
            Leff2_End = NonCircularEnd;
         }
         else
         {
            Leff1_End = Leff1;
            Leff2_End = Leff2;
         }

         for (int i = 1; i < nNumberOfBolts; i++)
         {
            if (i == 1)
            {
               dLeff1[i] = Leff1_End;
               dLeff2[i] = Leff2_End;
            }
            else
            {
               dLeff1[i] = Leff1;
               dLeff2[i] = Leff2;
            }
         }
      }

      /// <summary>
      /// Stiffened column flange. For MomentEndPlate and BasePlateCut, the rows just above and
      /// below the top stiffener use α·m from the upward or downward clear distance. Other joints
      /// look up stiffener positions per row, mirrored with a top haunch, and derive α from the
      /// clearest stiffener distance. Apex haunches return zeros.
      /// </summary>
      private void ComputeEffectiveLengths_Stiffened(double dM, double dE, double dE1, int nNumberOfBolts, out double[] dLeff1, out double[] dLeff2)
      {
         dLeff1 = new double[nNumberOfBolts];
         dLeff2 = new double[nNumberOfBolts];

         if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
            return;

         const double PI = System.Math.PI;
         if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
         {
            int nRows = m_BoltPattern.IntermedDistRows.Length;
            double upwardDist = 0;
            double downwardDist = 0;

            double SumP = m_BoltPattern.IntermedDistRows[0];
            for (int k = 1; k < m_NumberOfOuterBolts[0]; k++)
               SumP += m_BoltPattern.IntermedDistRows[k];

            double SumCol = m_BoltPattern.IntermedDistRows[0];
            for (int k = 1; k <= m_NumberOfOuterBolts[0]; k++)
               SumCol += m_BoltPattern.IntermedDistRows[k];

            upwardDist = System.Math.Abs(m_BoltVerticalTopOffset[2] - SumP) - 0.8 * System.Math.Sqrt(2) * Welds.dStiffWeldThickness;
            // The downward distance needs a row below the outer rows; with a single spacing entry
            // it stays 0.
            if (nRows > 1)
               downwardDist = System.Math.Abs(SumCol - m_BoltVerticalTopOffset[2]) - this.StiffenerInspector.Stiffeners.dThicknessTop - 0.8 * System.Math.Sqrt(2) * Welds.dStiffWeldThickness;

            for (int i = 1; i < nNumberOfBolts; i++)
            {
               double CircularPattern = 0, NonCircularPattern = 0;
               if ((i == m_NumberOfOuterBolts[0] || i == m_NumberOfOuterBolts[0] + 1)
                  && (this.StiffenerInspector.Stiffeners.bTopStiffeners || this.StiffenerInspector.Stiffeners.bBottomStiffeners))
               {
                  double Alpha = 0;
                  if (i == m_NumberOfOuterBolts[0])
                     Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), upwardDist / (dM + dE));
                  else if (i == m_NumberOfOuterBolts[0] + 1)
                     Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), downwardDist / (dM + dE));

                  CircularPattern = 2 * PI * dM;
                  NonCircularPattern = Alpha * dM;
               }
               else
               {
                  CircularPattern = 2 * PI * dM;
                  NonCircularPattern = 4 * dM + 1.25 * dE;
               }

               dLeff1[i] = System.Math.Min(CircularPattern, NonCircularPattern);
               dLeff2[i] = NonCircularPattern;
            }
            return;
         }

         for (int i = 1; i < nNumberOfBolts; i++)
         {
            double CircularPattern = 0, NonCircularPattern = 0;
            double Alpha = 0;
            bool bTopHaunch = StiffenerInspector.Haunch.bTopHaunch;

            // Row 1 in the column-end case next to a stiffener at index 0 or 1 combines the e1
            // limits with α; without such a stiffener it uses the plain column-end limits.
            if (i == 1 && bColumnEndCase && !bTopHaunch && (StiffenerIndexesOnColumn.Contains(0) || StiffenerIndexesOnColumn.Contains(1)))
            {
               double minDist = 0;
               if (StiffenerIndexesOnColumn.Contains(0))
                  minDist = System.Math.Abs(StiffenerDistancesOnColumn[0, 0]) - StiffenerDistancesOnColumn[0, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[0, 2];

               if (StiffenerIndexesOnColumn.Contains(1))
               {
                  double minDist2 = StiffenerDistancesOnColumn[1, 0] - StiffenerDistancesOnColumn[1, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[1, 2];
                  if (minDist < 0.000001)
                     minDist = minDist2;
                  else
                     minDist = System.Math.Min(minDist, minDist2);
               }
               Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), minDist / (dM + dE));

               CircularPattern = System.Math.Min(2 * PI * dM, PI * dM + 2 * dE1);
               NonCircularPattern = dE1 + Alpha * dM - (2 * dM + 0.625 * dE);
            }
            else if (i == 1 && bColumnEndCase && !bTopHaunch && !StiffenerIndexesOnColumn.Contains(0) && !StiffenerIndexesOnColumn.Contains(1))
            {
               CircularPattern = System.Math.Min(2 * PI * dM, PI * dM + 2 * dE1);
               NonCircularPattern = System.Math.Min(4 * dM + 1.25 * dE, 2 * dM + 0.625 * dE + dE1);
            }
            else if (!bTopHaunch && (StiffenerIndexesOnColumn.Contains(i) || StiffenerIndexesOnColumn.Contains(i - 1))
               || bTopHaunch && (StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - i) || StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - i + 1)))
            {
               double minDist = 0;
               if (!bTopHaunch && StiffenerIndexesOnColumn.Contains(i))
                  minDist = StiffenerDistancesOnColumn[i, 0] - StiffenerDistancesOnColumn[i, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[i, 2];
               else if (bTopHaunch && StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - i))
                  minDist = StiffenerDistancesOnColumn[m_BoltPattern.nv - i, 0] - StiffenerDistancesOnColumn[m_BoltPattern.nv - i, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - i, 2];

               if (!bTopHaunch && StiffenerIndexesOnColumn.Contains(i - 1))
               {
                  // A stiffener above the row measures its distance from the row spacing minus the
                  // stored offset, thickness half and weld; the smaller positive distance wins.
                  double minDist2 = m_BoltPattern.IntermedDistRows[i - 1] - StiffenerDistancesOnColumn[i - 1, 0] - StiffenerDistancesOnColumn[i - 1, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[i - 1, 2];
                  if (minDist < 0.000001)
                     minDist = minDist2;
                  else
                     minDist = System.Math.Min(minDist, minDist2);
               }
               else if (bTopHaunch && StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - i + 1))
               {
                  double minDist2 = m_BoltPattern.IntermedDistRows[i] - StiffenerDistancesOnColumn[m_BoltPattern.nv - i + 1, 0] - StiffenerDistancesOnColumn[m_BoltPattern.nv - i + 1, 1] / 2 - 0.8 * System.Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - i + 1, 2];
                  if (minDist < 0.000001)
                     minDist = minDist2;
                  else
                     minDist = System.Math.Min(minDist, minDist2);
               }
               Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), minDist / (dM + dE));

               CircularPattern = 2 * PI * dM;
               NonCircularPattern = Alpha * dM;
            }
            else
            {
               CircularPattern = 2 * PI * dM;
               NonCircularPattern = 4 * dM + 1.25 * dE;
            }

            dLeff1[i] = System.Math.Min(CircularPattern, NonCircularPattern);
            dLeff2[i] = NonCircularPattern;
         }
      }

      /// <summary>
      /// End-plate effective lengths per row. Tube base plates use the circular or rectangular
      /// plate formulas for every row. Otherwise rows inside the extension use mx, ex, w and the
      /// column sum, with nh-specific patterns for base plates; the first row below uses α·m; and
      /// the remaining rows use 2πm and 4m + 1.25e.
      /// </summary>
      private void ComputeEffectiveLengths_EndPlate(double dM, double dMx, double dE, double dEx, double dW, int nNumberOfBolts, out double[] dLeff1, out double[] dLeff2, out double[] mArray)
      {
         dLeff1 = new double[nNumberOfBolts];
         dLeff2 = new double[nNumberOfBolts];
         mArray = new double[3];

         int nRows = m_BoltPattern.IntermedDistRows.Length;
         double SumCols = 0;
         for (int i = 0; i < m_BoltPattern.IntermedDistCols.Length; i++)
            SumCols += m_BoltPattern.IntermedDistCols[i];

         const double PI = System.Math.PI;
         if (m_EC3Joint == EC3Joints.TubeBasePlate)
         {
            if (m_bCircularPlate)
            {
               // Circular tube plates take the smallest of πmx, m·offset/(2ex) and a quarter of
               // the plate height plus profile width, for both lengths.
               double CircularPattern = PI * dMx;
               double NonCircularPattern1 = dM * m_BoltVerticalBottomOffset[2] / (2 * dEx);
               double NonCircularPattern2 = (m_BoltVerticalTopOffset[2] + m_BoltVerticalBottomOffset[2] + m_MainBeamProfData.W) / 4;
               for (int i = 1; i < nNumberOfBolts; i++)
               {
                  dLeff1[i] = System.Math.Min(System.Math.Min(CircularPattern, NonCircularPattern1), NonCircularPattern2);
                  dLeff2[i] = dLeff1[i];
               }
               return;
            }

            double PlateTop = m_BoltVerticalTopOffset[1] + m_BoltVerticalTopOffset[2];
            double PlateBottom = m_BoltVerticalBottomOffset[1] + m_BoltVerticalBottomOffset[2];
            double PlateLeft = m_BoltHorizontalLeftOffset[1] + m_BoltHorizontalLeftOffset[2];
            double PlateRight = m_BoltHorizontalRightOffset[1] + m_BoltHorizontalRightOffset[2];

            // Rectangular tube plates take m from the top and side edge distances and the diagonal
            // from the corner bolt. Each m is kept in mArray for the report, and the smallest of
            // the five patterns applies to every row.
            double mTemp = PlateTop / 2 - dEx - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            double CircularPatternTop = PI * mTemp;
            mArray[0] = mTemp;
            mTemp = PlateLeft / 2 - dE - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            mArray[1] = mTemp;
            double CircularPatternLeft = PI * mTemp;
            double NonCircularPatternVert = (PlateTop + PlateBottom + m_MainBeamProfData.W) / 4;
            double NonCircularPatternHoriz = (PlateLeft + PlateRight + m_MainBeamProfData.H) / 4;

            double PlateDiagonal = System.Math.Sqrt(System.Math.Pow(PlateTop, 2) + System.Math.Pow(PlateLeft, 2));
            double BoltDiagonal = System.Math.Sqrt(System.Math.Pow(dEx, 2) + System.Math.Pow(dE, 2));
            mTemp = PlateDiagonal / 2 - BoltDiagonal;
            double NonCircularPatternDiag = BoltDiagonal * mTemp * PlateDiagonal / (8 * dEx * dE);
            mArray[2] = mTemp;

            for (int i = 1; i < nNumberOfBolts; i++)
            {
               dLeff1[i] = System.Math.Min(System.Math.Min(System.Math.Min(CircularPatternTop, CircularPatternLeft), System.Math.Min(NonCircularPatternVert, NonCircularPatternHoriz)), NonCircularPatternDiag);
               dLeff2[i] = dLeff1[i];
            }
            return;
         }

         int NoOfOuterBolts = m_NumberOfOuterBolts[0];
         double BeffTrEp = 0;
         // The beam-flange clear distance for α is found as in
         // ComputeEffectiveLengths_EndPlate_Group, including the top-haunch recount of outer rows.
         if (nRows > 1)
         {
            if ((m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate) && NoOfOuterBolts == 0)
               BeffTrEp = m_BoltPattern.IntermedDistRows[0] - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            else
            {
               double SUM = m_BoltPattern.IntermedDistRows[0];
               if (StiffenerInspector.Haunch.bTopHaunch)
               {
                  NoOfOuterBolts = 0;
                  double YA = 0;
                  for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; i++)
                  {
                     YA += m_BoltPattern.IntermedDistRows[i];
                     if (YA >= this.BoltVerticalTopOffset[2])
                        break;

                     NoOfOuterBolts++;
                  }
               }
               for (int k = 0; k < NoOfOuterBolts; k++)
                  SUM += m_BoltPattern.IntermedDistRows[k + 1];

               if (m_BoltVerticalTopOffset[2] < 0)
                  BeffTrEp = SUM;
               else
                  BeffTrEp = SUM - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            }
         }

         double Alpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), BeffTrEp / (dM + dE));

         bool bEndPlateJoint = (m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.FlangeHaunch) || (m_EC3Joint == EC3Joints.BasePlateCut)
            || (m_EC3Joint == EC3Joints.ApexSingleHaunch) || (m_EC3Joint == EC3Joints.BasePlate);

         for (int i = 1; i < nNumberOfBolts; i++)
         {
            double CircularPattern = 0, NonCircularPattern = 0;
            if (bEndPlateJoint && i <= NoOfOuterBolts)
            {
               // An outside top stiffener bounds extension rows by the plate edge e and the
               // extension edge ex.
               if (m_bOutsideTopStiffener)
               {
                  CircularPattern = System.Math.Min(2 * PI * dMx, PI * dMx + 2 * dE);
                  NonCircularPattern = System.Math.Min(4 * dMx + 1.25 * dEx, dE + 2 * dMx + 0.625 * dEx);
               }
               else if (m_EC3Joint == EC3Joints.BasePlate)
               {
                  // Plain base plates choose among patterns for one to three anchors per row, with
                  // a general set for more, each also capped by half the summed column spacing.
                  if (m_BoltPattern.nh == 1)
                  {
                     CircularPattern = System.Math.Min(PI * dMx, PI * dMx + dE);
                     NonCircularPattern = System.Math.Min(System.Math.Min(2 * dMx + 0.625 * dEx, dMx + 0.3125 * dEx + 0.5 * dE), 0.5 * SumCols);
                  }
                  else if (m_BoltPattern.nh == 2)
                  {
                     CircularPattern = System.Math.Min(2 * PI * dMx, System.Math.Min(PI * dMx + dW, PI * dMx + 2 * dE));
                     NonCircularPattern = System.Math.Min(System.Math.Min(4 * dMx + 1.25 * dEx, dE + 2 * dMx + 0.625 * dEx), System.Math.Min(0.5 * SumCols, 0.5 * dW + 2 * dMx + 0.625 * dEx));
                  }
                  else if (m_BoltPattern.nh == 3)
                  {
                     CircularPattern = System.Math.Min(System.Math.Min(System.Math.Min(3 * PI * dMx, 2 * PI * dMx + dW), System.Math.Min(2 * PI * dMx + 2 * dE, PI * dMx + 2 * dW)), 1.5 * PI * dMx + dW + dE);
                     NonCircularPattern = System.Math.Min(System.Math.Min(System.Math.Min(6 * dMx + 1.875 * dEx, 4 * dMx + 1.25 * dEx + 0.5 * dW), System.Math.Min(4 * dMx + 1.25 * dEx + dE, 2 * dMx + 0.625 * dEx + dW))
                        , System.Math.Min(3 * dMx + 0.9375 * dEx + 0.5 * dE + 0.5 * dW, 0.5 * SumCols));
                  }
                  else
                  {
                     CircularPattern = System.Math.Min(System.Math.Min(System.Math.Min(System.Math.Min(4 * PI * dMx, 2 * PI * dMx + 2 * dW), System.Math.Min(3 * PI * dMx + dW, 2 * PI * dMx + dW + 2 * dE))
                        , System.Math.Min(PI * dMx + 2 * dW + 2 * dE, 3 * PI * dMx + 2 * dE)), PI * dMx + 3 * dW);
                     NonCircularPattern = System.Math.Min(System.Math.Min(System.Math.Min(System.Math.Min(8 * dMx + 2.5 * dEx, 4 * dMx + 1.25 * dEx + dW), System.Math.Min(6 * dMx + 1.875 * dEx + 0.5 * dW, 4 * dMx + 1.25 * dEx + dE + 0.5 * dW))
                        , System.Math.Min(2 * dMx + 0.625 * dEx + dE + dW, 6 * dMx + 1.875 * dEx + dE)), System.Math.Min(2 * dMx + 0.625 * dEx + 1.5 * dW, 0.5 * SumCols));
                  }
               }
               else
               {
                  // Other end-plate joints use the extension patterns with the smaller of e and
                  // ex, the spacing w and half the column sum.
                  CircularPattern = System.Math.Min(2 * PI * dMx, System.Math.Min(PI * dMx + dW, PI * dMx + 2 * System.Math.Min(dE, dEx)));
                  NonCircularPattern = System.Math.Min(System.Math.Min(4 * dMx + 1.25 * dEx, System.Math.Min(dE, dEx) + 2 * dMx + 0.625 * dEx), System.Math.Min(0.5 * SumCols, 0.5 * dW + 2 * dMx + 0.625 * dEx));
               }
            }
            else if (bEndPlateJoint && i == NoOfOuterBolts + 1)
            {
               CircularPattern = 2 * PI * dM;
               NonCircularPattern = Alpha * dM;
            }
            else
            {
               CircularPattern = 2 * PI * dM;
               NonCircularPattern = 4 * dM + 1.25 * dE;
            }

            dLeff1[i] = System.Math.Min(CircularPattern, NonCircularPattern);
            dLeff2[i] = NonCircularPattern;
         }
      }

      /// <summary>
      /// Derives the end-plate T-stub parameters: e = smaller side edge distance, ex = top edge
      /// distance, mx = distance from the first row to the flange minus the weld, and w = a middle
      /// column spacing. m is the distance from the innermost bolt to the web face minus the weld,
      /// and n and nx are limited to 1.25·m and 1.25·mx. p distances are filled for the plate.
      /// </summary>
      private void ComputeGeometricalParameters4EndPlate(out double dM, out double dE, out double dE_min, out double dNx, out double dEx, out double dMx, out double dW, out double dE_min_b, out double dN, out double[] dP)
      {
         int nCols = m_BoltPattern.IntermedDistCols.Length;
         int nHalf = m_BoltPattern.nh / 2;

         dE = System.Math.Min(m_BoltPattern.ehL, m_BoltPattern.ehR);
         dEx = m_BoltPattern.evT;
         dE_min_b = System.Math.Min(dEx, dE);
         dE_min = dE;

         if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut) || (m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.TubeBasePlate))
            dMx = m_BoltVerticalTopOffset[2] - m_BoltPattern.IntermedDistRows[0] - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
         else
         {
            double SumP = m_BoltPattern.IntermedDistRows[0];
            for (int k = 1; k < NumberOfOuterBolts[0]; k++)
               SumP += m_BoltPattern.IntermedDistRows[k];

            // With a top haunch its height is added to the offset before subtracting the spacing
            // to the last outer row.
            if (StiffenerInspector.Haunch.bTopHaunch)
               dMx = m_BoltVerticalTopOffset[2] + StiffenerInspector.Haunch.dTopHaunchHeight - SumP - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            else
               dMx = System.Math.Abs(m_BoltVerticalTopOffset[2] - SumP) - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness;
         }

         // With three column spacings [40, 120, 40], index 3 − 1 = 2 gives 40, while BasePlate,
         // MomentEndPlate and FlangeHaunch use index 1 and get 120.
         dW = m_BoltPattern.IntermedDistCols[nCols - nCols / 2];
         if ((m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.FlangeHaunch))
            dW = m_BoltPattern.IntermedDistCols[nCols - nCols / 2 - 1];

         // Half the free width between the main profile edge and the secondary web, minus the web
         // weld. Width 200, web 10 and weld 5 give 95 − 5.66 ≈ 89.3.
         double HalfFreeWidth = (m_MainBeamProfData.W - m_SecBeamProfData.tw) / 2 - Welds.dWebWeldThickness * 0.8 * System.Math.Sqrt(2);
         double Sum = 0;
         double mLeft = HalfFreeWidth - m_BoltHorizontalLeftOffset[1];
         double mRight = HalfFreeWidth - m_BoltHorizontalRightOffset[1];
         // mLeft keeps the free width left after the last cumulative spacing that still fits. In
         // the example, spacing 40 leaves 89.3 − 40 ≈ 49.3; 160 does not fit. mRight works the
         // same from the other side, and m is the smaller.
         for (int i = 0; i < nHalf + 1; i++)
         {
            Sum += m_BoltPattern.IntermedDistCols[i];
            if (Sum < HalfFreeWidth - m_BoltHorizontalLeftOffset[1])
               mLeft = HalfFreeWidth - m_BoltHorizontalLeftOffset[1] - Sum;
         }

         Sum = 0;
         for (int i = nCols - 1; i > nHalf; i--)
         {
            Sum += m_BoltPattern.IntermedDistCols[i];
            if (Sum < HalfFreeWidth - m_BoltHorizontalRightOffset[1])
               mRight = HalfFreeWidth - m_BoltHorizontalRightOffset[1] - Sum;
         }

         dM = System.Math.Min(mLeft, mRight);

         // Tube plates override m: circular plates use (offset − ex)·√2, and rectangular ones
         // switch to the diagonal m when π·m exceeds the diagonal pattern length.
         if (m_EC3Joint == EC3Joints.TubeBasePlate)
         {
            double PlateTop = m_BoltVerticalTopOffset[1] + m_BoltVerticalTopOffset[2];
            double PlateLeft = m_BoltHorizontalLeftOffset[1] + m_BoltHorizontalLeftOffset[2];
            if (m_bCircularPlate)
               dM = m_BoltVerticalTopOffset[2] * System.Math.Sqrt(2) - dEx * System.Math.Sqrt(2);
            else
            {
               dM = System.Math.Min(PlateTop / 2 - dEx - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness, PlateLeft / 2 - dE - 0.8 * System.Math.Sqrt(2) * Welds.dFlangeWeldThickness);
               double mDiag = System.Math.Sqrt(System.Math.Pow(PlateTop, 2) + System.Math.Pow(PlateLeft, 2)) / 2 - System.Math.Sqrt(System.Math.Pow(dEx, 2) + System.Math.Pow(dE, 2));
               double LeffDiag = System.Math.Sqrt(System.Math.Pow(dEx, 2) + System.Math.Pow(dE, 2)) * mDiag * System.Math.Sqrt(System.Math.Pow(PlateTop, 2) + System.Math.Pow(PlateLeft, 2)) / (8 * dEx * dE);
               if (System.Math.PI * dM > LeffDiag)
                  dM = mDiag;
            }
         }

         // For e 40 and m 49.3, 1.25m ≈ 61.7, so n = 40.
         dNx = System.Math.Min(dE_min_b, 1.25 * dMx);
         dN = System.Math.Min(dE_min, 1.25 * dM);

         computePDistances(out dP, true);
      }

      /// <summary>
      /// Derives the column flange parameters from the main profile. Free half width is (W − tw)/2
      /// − 0.8R, e is the edge distance including index 1 of the side offsets, and e1 is the first
      /// spacing plus index 1 of the top offset. Tube base plates get zeros and a one-element p
      /// array, and p is only filled for group checks.
      /// </summary>
      private void ComputeGeometricalParameters4Column(bool bIndividualCheck, out double dM, out double dE, out double dE_min, out double dN, out double dE1, out double[] dP)
      {
         dM = 0;
         dE = 0;
         dE_min = 0;
         dN = 0;
         dE1 = 0;

         if (m_EC3Joint == EC3Joints.TubeBasePlate)
         {
            dP = new double[1];
            return;
         }

         dP = new double[m_BoltPattern.nv - NumberOfOuterBolts[1] + 1];

         int nHalf = m_BoltPattern.nh / 2;
         int nCols = m_BoltPattern.IntermedDistCols.Length;
         // For W 300, tw 11 and R 27 this gives 144.5 − 21.6 = 122.9.
         double HalfFreeWidth = (m_MainBeamProfData.W - m_MainBeamProfData.tw) / 2 - m_MainBeamProfData.R * 0.8;

         dE = System.Math.Min(m_BoltPattern.IntermedDistCols[0] + m_BoltHorizontalLeftOffset[1], m_BoltPattern.IntermedDistCols[nCols - 1] + m_BoltHorizontalRightOffset[1]);
         dE_min = System.Math.Min(dE, System.Math.Min(m_BoltPattern.IntermedDistCols[0], m_BoltPattern.IntermedDistCols[nCols - 1]));
         dE1 = m_BoltPattern.IntermedDistRows[0] + m_BoltVerticalTopOffset[1];

         double Sum = 0;
         double mLeft = 0;
         double mRight = 0;
         // Unlike the end-plate routine, mLeft and mRight start at 0 here, so a side where no
         // cumulative spacing fits inside the free width leaves m at 0.
         for (int i = 0; i < nHalf + 1; i++)
         {
            Sum += m_BoltPattern.IntermedDistCols[i];
            if (Sum < HalfFreeWidth - m_BoltHorizontalLeftOffset[1])
               mLeft = HalfFreeWidth - m_BoltHorizontalLeftOffset[1] - Sum;
         }

         Sum = 0;
         for (int i = nCols - 1; i > nHalf; i--)
         {
            Sum += m_BoltPattern.IntermedDistCols[i];
            if (Sum < HalfFreeWidth - m_BoltHorizontalRightOffset[1])
               mRight = HalfFreeWidth - m_BoltHorizontalRightOffset[1] - Sum;
         }

         dM = System.Math.Min(mLeft, mRight);
         dN = System.Math.Min(dE_min, 1.25 * dM);

         if (!bIndividualCheck)
            computePDistances(out dP, false);
      }

      /// <summary>
      /// Finds the lever arm of every row above the reference line, the sum of squares and the bolt
      /// count nNht. The reference is set as in the bolt verification, using the haunch flange and
      /// moment sign, or index 2 of the bottom offset plus half the beam flange. The array is built
      /// bottom-up, a 0 is appended and the order reversed, so for arms 10, 110 and 210 dHr is [0,
      /// 210, 110, 10] and dHr_sum is 56300.
      /// </summary>
      private void ComputeHorizontalDistances(double dM, out double[] dHr, out double dHr_sum, out int nNht)
      {
         dHr = null;
         dHr_sum = 0;
         // Plain and tube base plates count bolts from the BoltsIndex sum; other joints use nv·nh.
         if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
            nNht = m_nNumberOfBolts;
         else
            nNht = m_BoltPattern.nv * m_BoltPattern.nh;

         double Offset = 0;
         double SUM = 0;
         if (m_StiffenerInspector.Haunch.bBottomHaunch)
         {
            Offset = m_BoltVerticalBottomOffset[2];
            if (dM > 0)
               Offset += m_StiffenerInspector.Haunch.dBottomHaunchFlange / 2;
            else
               Offset += m_dSecBeamFlange / 2;
         }
         else if (m_StiffenerInspector.Haunch.bTopHaunch)
         {
            Offset = m_BoltVerticalBottomOffset[2];
            if (dM > 0)
               Offset += m_StiffenerInspector.Haunch.dTopHaunchFlange / 2;
            else
               Offset += m_dSecBeamFlange / 2;
         }
         else if (m_BoltVerticalBottomOffset[2] > 0)
         {
            Offset = m_BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2;
         }

         ArrayList itemsArr = new ArrayList();
         for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
         {
            SUM += m_BoltPattern.IntermedDistRows[i];
            if (SUM >= Offset)
            {
               double tempSum = SUM - Offset;
               itemsArr.Add(tempSum);
               dHr_sum = dHr_sum + System.Math.Pow(tempSum, 2);
               // With BoltsIndex set, each row's squared arm is counted once per bolt in that row,
               // e.g. three bolts add two more y² terms. Only individual checking also repeats the
               // arm in dHr itself, so each bolt gets its own entry. An index equal to the array
               // length is clamped to the last entry.
               if (this.m_nBoltsIndex != null)
               {
                  if (i <= this.m_nBoltsIndex.Length)
                  {
                     int nIndex = (i == this.m_nBoltsIndex.Length ? i - 1 : i);
                     int nLoopCount = (m_nBoltsIndex[nIndex] > 0 ? m_nBoltsIndex[nIndex] - 1 : 0);

                     if (m_bCheckAsIndividual)
                        itemsArr.AddRange(ArrayList.Repeat(tempSum, nLoopCount));
                     
                     dHr_sum = dHr_sum + System.Math.Pow(tempSum, 2)*nLoopCount;
                  }
               }
            }
         }

         itemsArr.Add(0.0);
         itemsArr.Reverse();

         dHr = (double[])(itemsArr.ToArray(typeof(double)));
      }

      #endregion


      #region Get Functions

      /// <summary>
      /// Shear factor αv: 0.6 for unthreaded shanks and for classes "4.6", "5.6" and "8.8", 0.5 for
      /// any other material string.
      /// </summary>
      private double getAlphaV()
      {
         if (m_ThreadCondition == eBoltThreadCondition.Unthreaded)
            return 0.6;

         if (m_sBoltMaterial == "4.6" || m_sBoltMaterial == "5.6" || m_sBoltMaterial == "8.8")
            return 0.6;

         return 0.5;
      }

      


      /// <summary>
      /// p distances per row, with e2 the extra hole length beyond diameter plus tolerance, taken
      /// from the first vertical hole length for the end plate or the second for the column. Row 1
      /// gets half the next spacing, inner rows the mean of both spacings, and the last row half
      /// the spacing above. For spacing [40, 80, 80, 80, 40], nv 4 and e2 0 this gives p = [0, 40,
      /// 80, 80, 40].
      /// </summary>
      void computePDistances(out double[] dP, bool bCheckInEndPlate)
      {
         dP = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];

         double e2 = 0;
         if (bCheckInEndPlate || m_BoltPattern.Hole.VertLength.Length==1)
         {
            //end-plate i.e minimum width of flange
            e2 = m_BoltPattern.Hole.VertLength [0] - (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance);
         }
         else
         {
            //column i.e. web
            e2 = m_BoltPattern.Hole.VertLength [1] - (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance);
         }

         if (dP.Length > 1)
            dP[1] = 0.5 * (m_BoltPattern.IntermedDistRows[1] - e2);

         for (int i = 2; i < m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1; i++)
         {
            if (i + 1 < m_BoltPattern.IntermedDistRows.Length - m_NumberOfOuterBolts[1])
               dP[i] = (m_BoltPattern.IntermedDistRows[i - 1] - e2 + m_BoltPattern.IntermedDistRows[i] - e2) / 2;
            else
               dP[i] = 0.5 * (m_BoltPattern.IntermedDistRows[i - 1] - e2);
         }
      }

      /// <summary>
      /// For BasePlateCut the width is 2√2·a + 5(tf + R) on the main profile, e.g. a 5, tf 15 and R
      /// 18 give about 179.1; the weld term is dropped when EndPlateFlangeConn is set. Other joints
      /// use the smaller of the two effective lengths at the index.
      /// </summary>
      double EffectiveWidthOfColumnWebInTension(double[] dLeff1, double[] dLeff2, int nBoltRowIndex)
      {
         double dBeff = 0;

         if (m_EC3Joint == EC3Joints.BasePlateCut)
         {
            double dFlangeWeldThickness = 0;
            if (!m_bEndPlateFlangeConn)
               dFlangeWeldThickness = Welds.dFlangeWeldThickness;

            dBeff = 2 * System.Math.Sqrt(2) * dFlangeWeldThickness + 5 * (m_MainBeamProfData.tf + m_MainBeamProfData.R);
         }
         else
         {
            dBeff = System.Math.Min(dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex]);
         }
         return dBeff;
      }

      /// <summary>
      /// Adds the load formula matching joint type and the sign of dN, with dN &gt; 0 taking the
      /// positive variant. Individually checked plain base plates share the tube base plate
      /// prompts.
      /// </summary>
      private void DisplayFormula(ref JointDesignReport report, double dN, EC3Joints joint)
      {
         switch (joint)
         {
            case EC3Joints.BasePlate:
               {
                  if (m_bCheckAsIndividual)
                  {
                     if (dN > 0)
                        report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_TubeBasePlate"]);
                     else
                        report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_TubeBasePlate"]);
                  }
                  else
                  {
                     if (dN > 0)
                        report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_BasePlate"]);
                     else
                        report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_BasePlate"]);
                  }
               }
               break;
            case EC3Joints.TubeBasePlate:
               {
                  if (dN > 0)
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_TubeBasePlate"]);
                  else
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_TubeBasePlate"]);
               }
               break;
            case EC3Joints.BasePlateCut:
               {
                  if (dN > 0)
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General1"]);
                  else
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_General1"]);
               }
               break;
            case EC3Joints.ApexSingleHaunch:
               {
                  if (dN > 0)
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_GenApex"]);
                  else
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_GenApex"]);
               }
               break;
            case EC3Joints.MomentEndPlate:
            case EC3Joints.FlangeHaunch:
               {
                  if (dN > 0)
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General4"]);
                  else
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_General4"]);
               }
               break;
            default:
               {
                  if (dN > 0)
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General"]);
                  else
                     report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_General"]);
               }
               break;
         }

      }


      #endregion

      #region Member variables

      /// <summary>
      /// Number of connected-object entries given to the constructor; it only sizes the horizontal
      /// offset arrays.
      /// </summary>
      int m_nNumberOfConnObjs;
      /// <summary>
      /// Divides the axial force share; it starts at 1 and can be changed through
      /// NumberOfIdenticalConnObjs.
      /// </summary>
      int m_nNumberOfIdenticalConnObjs;

      double[] m_ConnObjThickness;
      double[] m_ConnObjTensileStrength;
      double[] m_ConnObjYieldingStrength;

      int m_nSlottedHoles;		 // 0 = no slotted holes; 1 = slotted holes in secondary beam flange
      // 2 = slotted holes in haunch; 3 = slotted holes in beam flange
      // 4 = slotted holes in weld to flange; 5 = slotted holes in beam flange and weld to flange
      // 6 = slotted holes in column web
      int m_nSlotDirection; //0 = normal to weld in the web; 1 = parallel with the main beam
      int m_nSlottedHolesOnMain; // 0 = no slotted holes; 1 = slotted holes in column web
      // 2 = slotted holes in column web to haunch


      int m_nSlotDirectionOnMain; //0 = normal to weld in haunch; 1 = parallel with the haunch



      string m_sBoltStandard;
      string m_sBoltMaterial;
      string m_sBoltAssembly;
      /// <summary>
      /// Vertical offsets read at indexes 1 and 2 across the geometry methods; callers may replace
      /// the arrays through the properties.
      /// </summary>
      double[] m_BoltVerticalTopOffset;
      double[] m_BoltVerticalBottomOffset;

      /// <summary>
      /// Results written by the Fill and check methods and exposed as BeffTrWc, MinLeff_col,
      /// MinLeff_plate and FtrRd, all indexed by bolt row from 1.
      /// </summary>
      double[] m_dBeffTrWc;
      double[] m_dMinLeff_col;
      double[] m_dMinLeff_plate;
      double[] m_dFtrRd;

      double[] m_BoltHorizontalLeftOffset;
      double[] m_BoltHorizontalRightOffset;
      ProfileData m_MainBeamProfData;
      ProfileData m_SecBeamProfData;
      double m_dSecBeamWidth;
      double m_dSecBeamFlange;
      double m_dBeamWebThickness;
      double m_dHaunchWebThickness;
      double m_dFub;
      double m_dWaserThicknes;
      double m_dNutThickness;
      double m_dBoltHeadThickness;

      /// <summary>
      /// Row indexes of stiffeners, tested with Contains against int row numbers; elements must be
      /// boxed ints for the matches to succeed.
      /// </summary>
      ArrayList m_StiffenerIndexesOnColumn;
      ArrayList m_StiffenerIndexesOnEndPlate;

      public ArrayList BoltsIndexBetweenHaunchAndBeamFlange { get; set; }
      /// <summary>
      /// Per stiffener index, column 0 holds a distance, column 1 a thickness and column 2 a weld
      /// throat, combined as |d| − t/2 − 0.8·√2·a.
      /// </summary>
      double[,] m_StiffenerDistancesOnColumn;
      double m_dPlateClearance;
      /// <summary>
      /// Set by both Fill methods before the effective-length routines read it; the group fill
      /// overwrites the value the individual fill set.
      /// </summary>
      bool bColumnEndCase;
      int[] m_NumberOfOuterBolts;
      bool m_bOutsideTopStiffener;
      /// <summary>
      /// Shared with the stiffener checks: this class writes row forces and web resistances into it
      /// and reads stiffener resistances and haunch data from it. It must be set before Check.
      /// </summary>
      StiffenersStrengthCheck m_StiffenerInspector;
      bool m_bIsEndPlateWider;
      double[] m_dFtrEpRd;
      /// <summary>
      /// Only decides whether end-plate stiffener rows are mirrored in ContainesAColumnFlange.
      /// </summary>
      bool m_bSignOfMoment;
      double[] m_dFtrEd;
      /// <summary>
      /// Bolts per row; the BoltsIndex setter keeps m_nNumberOfBolts equal to its sum.
      /// </summary>
      int[] m_nBoltsIndex;
      int m_nNumberOfBolts;
      bool m_bCircularPlate;
      int[] m_nIsDevelopedPryingEffect;
      int[] m_nIsOnExtension;
      bool m_bMoreThanTwoOutSideBolts;
      bool m_bEndPlateFlangeConn;
      bool m_bCheckAsIndividual;

      #endregion // Member variables

      #region Properties
      public int NumberOfIdenticalConnObjs     {get {return m_nNumberOfIdenticalConnObjs;} set {m_nNumberOfIdenticalConnObjs = value;}}
      public int SlottedHoles                  {get {return m_nSlottedHoles;}              set {m_nSlottedHoles = value;}}
      public int SlottedDirection              {get {return m_nSlotDirection;}             set {m_nSlotDirection = value;}}
      public int SlottedHolesOnMain            {get {return m_nSlottedHolesOnMain;}        set {m_nSlottedHolesOnMain = value;}}
      public int SlottedDirectionOnMain        {get {return m_nSlotDirectionOnMain;}       set {m_nSlotDirectionOnMain = value;}}
      public string BoltStandard               {get {return m_sBoltStandard;}              set {m_sBoltStandard = value;}}
      public string BoltMaterial               {get {return m_sBoltMaterial;}              set {m_sBoltMaterial = value;}}
      public string BoltAssembly               {get {return m_sBoltAssembly;}              set {m_sBoltAssembly = value;}}
      public double[] BoltVerticalTopOffset    { get { return m_BoltVerticalTopOffset; } set { m_BoltVerticalTopOffset = value; } }
      public double[] BoltVerticalBottomOffset { get { return m_BoltVerticalBottomOffset; } set { m_BoltVerticalBottomOffset = value; } }
      public double[] BeffTrWc                 { get { return m_dBeffTrWc; } set { m_dBeffTrWc = value; } }
      public double[] MinLeff_col              { get { return m_dMinLeff_col; } set { m_dMinLeff_col = value; } }
      public double[] MinLeff_plate            { get { return m_dMinLeff_plate; } set { m_dMinLeff_plate = value; } }
      public double[] FtrRd                    { get { return m_dFtrRd; } set { m_dFtrRd = value; } }
      public double[] BoltHorizontalLeftOffset { get { return m_BoltHorizontalLeftOffset; } set { m_BoltHorizontalLeftOffset = value; } }
      public double[] BoltHorizontalRightOffset{ get { return m_BoltHorizontalRightOffset; } set { m_BoltHorizontalRightOffset = value; } }
      public ArrayList StiffenerIndexesOnColumn         { get { return m_StiffenerIndexesOnColumn; } set { m_StiffenerIndexesOnColumn = value; } }
      public ArrayList StiffenerIndexesOnEndPlate       { get { return m_StiffenerIndexesOnEndPlate; } set { m_StiffenerIndexesOnEndPlate = value; } }
      public double[,] StiffenerDistancesOnColumn       { get { return m_StiffenerDistancesOnColumn; } set { m_StiffenerDistancesOnColumn = value; } }
      
      public double BeamWebThickness                    { get { return m_dBeamWebThickness; } set { m_dBeamWebThickness = value; } }
      public double HaunchWebThickness                  { get { return m_dHaunchWebThickness; } set { m_dHaunchWebThickness = value; } }
      public double BeamFlangeThickness                 { get { return m_dSecBeamFlange; } set { m_dSecBeamFlange = value; } }
      public double BeamWidth                           { get { return m_dSecBeamWidth; } set { m_dSecBeamWidth = value; } }
      public eBoltThreadCondition ThreadCondition { get { return m_ThreadCondition; } set { m_ThreadCondition = value; } }
      public int[] NumberOfOuterBolts                   { get { return m_NumberOfOuterBolts; } set { m_NumberOfOuterBolts = value; } }
      public double PlateClearance                      { get { return m_dPlateClearance; } set { m_dPlateClearance = value; } }
      public bool OutsideTopStiffener                   { get { return m_bOutsideTopStiffener; } set { m_bOutsideTopStiffener = value; } }

      JointDesignUtils.UnitFormattableString m_UnitFormattableString;
      JointDesignReport m_Report;
      RectangularBoltPattern m_BoltPattern;

      DesignSystem m_DesignSystem;

      eBoltThreadCondition m_ThreadCondition;
      EC3Joints m_EC3Joint;
      UnitsManager m_UM;
      eLoadDirection m_LoadDirection;
      eStandardEN m_StandardEN;
      eSteel m_Steel;
      public StiffenersStrengthCheck StiffenerInspector       {get {return m_StiffenerInspector;} set {m_StiffenerInspector = value; }}
      public double[] DesignTensionResistance                 {get {return m_dFtrEpRd; } set {m_dFtrEpRd = value;}}
      public bool EndPlateIsWider                             { get { return m_bIsEndPlateWider; } set { m_bIsEndPlateWider = value; } }
      public bool SignOfMoment                                { get { return m_bSignOfMoment; } set { m_bSignOfMoment = value; } }
      public double[] FtrEd                                   { get { return m_dFtrEd; } set { m_dFtrEd = value; } }
      /// <summary>
      /// Setting it recomputes the bolt total, e.g. {2, 2, 2} gives 6. A null value throws in the
      /// loop because Length is read.
      /// </summary>
      public int[] BoltsIndex
      {
         get { return m_nBoltsIndex; }
         set
         {
            m_nBoltsIndex = value;
            m_nNumberOfBolts = 0;
            for (int i = 0; i < m_nBoltsIndex.Length; i++)
               m_nNumberOfBolts += m_nBoltsIndex[i];
         }
      }
      public bool bCircularPlate                              {get { return m_bCircularPlate; } set { m_bCircularPlate = value; }}
      public int[] IsDevelopedPryingEffect                    { get { return m_nIsDevelopedPryingEffect; } set { m_nIsDevelopedPryingEffect = value; } }
      public bool MoreThanTwoOutSideBolts { get { return m_bMoreThanTwoOutSideBolts; } set { m_bMoreThanTwoOutSideBolts = value; } }
      public eLoadDirection LoadDirection { get { return m_LoadDirection; } set { m_LoadDirection = value; } }
      /// <summary>
      /// Write-only; it only removes the flange weld term from the BasePlateCut web width.
      /// </summary>
      public bool EndPlateFlangeConn                          {set { m_bEndPlateFlangeConn = value; } }
      /// <summary>
      /// Read-only; filled by ComputePryingArray with 1 for rows treated as extension rows.
      /// </summary>
      public int[] IsOnExtension                              {get {return m_nIsOnExtension;} }
      public eStandardEN StandardEN                           { get { return m_StandardEN; } set { m_StandardEN = value; } }
      public eSteel Steel                                     { get { return m_Steel; } set { m_Steel = value; } }
      public bool CheckAsIndividual                           { get { return m_bCheckAsIndividual; } set { m_bCheckAsIndividual = value; } }
      #endregion // Properties
   }
}
