/*
 * Checks the stiffeners, web plates and their welds in a steel joint, and writes every step,
 * formula and result to a design report. A caller first fills the public Stiffeners data. It then
 * sets the design forces and web resistances through the property setters and calls Check. Check
 * runs one routine for each stiffener family that is switched on and ORs their CheckState results
 * together. Each routine compares the part of a design force that the web cannot carry with the
 * stiffener resistance, then passes that excess to a shared weld routine. The resistances are
 * cached in private fields that later routines and the public getters read and overwrite.
 */
using System;
using AstDocReport;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Math = System.Math;
    
namespace EC3JointDesign
{
  /// <summary>
  /// Keeps one joint's stiffener input, the forces set by the caller and the resistances computed
  /// last. The resistance fields keep their values after Check returns, and later checks or getter
  /// calls read them again.
  /// </summary>
  class StiffenersStrengthCheck
  {
    public HaunchData           Haunch;             // haunch data

    /// <summary>
    /// StiffenersData is a struct, so it is edited in place through this field, as in
    /// Stiffeners.mMaterial = ... . CheckRafterStiffeners also writes bTensionRaftStiff back into
    /// it during a check.
    /// </summary>
    public StiffenersData       Stiffeners;         // date about stiffeners

    /// <summary>
    /// Holds the geometry and options of every stiffener family. dWidth and dCornerSize are shared
    /// by the top, bottom and intermediate stiffeners, and dCornerSize is also used by the rafter
    /// stiffeners. Diagonal and Morris stiffeners carry their own corner sizes. One material,
    /// mMaterial, serves all families.
    /// </summary>
    public struct StiffenersData                  // date about stiffeners
    {
      /// <summary>
      /// Top stiffeners are checked in tension, and bottom stiffeners in compression.
      /// </summary>
      public bool bTopStiffeners;
      /// <summary>
      /// When true, two corner cuts are taken off dLengthTop in the weld length; otherwise only one
      /// is.
      /// </summary>
      public bool bFullTopStiffener;            // yes - no
      public double dLengthTop;
      public double dThicknessTop;
      public bool bBottomStiffeners;
      /// <summary>
      /// When true, two corner cuts are taken off dLengthBottom, both in the buckling slenderness
      /// and in the weld length; otherwise only one is.
      /// </summary>
      public bool bFullBottomStiffener;         // yes - no
      public double dLengthBottom;
      public double dThicknessBottom;
      /// <summary>
      /// Throat thickness and seam count shared by the top and bottom stiffener welds. The weld
      /// resistance grows in proportion to both.
      /// </summary>
      public double dWeldThickness;
      public int nNoSeams;
        
      public bool bIntermStiffener;
      public double dLengthInterm;
      public double dThicknessInterm;
      /// <summary>
      /// With index 0, the demand is only the second row's undoubled excess. Any other value takes
      /// the larger doubled excess of both rows and is printed into the report formula.
      /// </summary>
      public int nIntermStiffIndex;             // 0: A, 1: B
      public double dWeldThicknessInterm;
      public int nNoSeamsInterm;
        
      public bool bDiagStiffeners;
      /// <summary>
      /// Chooses one or two corner cuts for the diagonal slenderness, the shear area and the weld
      /// length.
      /// </summary>
      public bool bFullDiagStiffener;           // yes - no
      /// <summary>
      /// Selects whether CheckDiagonalStiffeners checks tension or compression; a single call
      /// checks only one of them.
      /// </summary>
      public bool bTensionDiagStiffener;
      public double dThicknessDiag;
      public double dLengthDiag;
      public double dWeldThicknessDiag;
      public double dCornerSizeDiag;
      public int nNoSeamsDiag;
      /// <summary>
      /// Passed straight to Math.Cos, so the value is read in radians.
      /// </summary>
      public double dAlphaDiag;

      public bool bMorrisStiffeners;
      public bool bTensionMorrisStiffener;
      public double dThicknessMorris;
      public double dLengthMorris;
      public double dWeldThicknessMorris;
      public double dCornerSizeMorris;
      public double dWidthMorris;
      public int nNoSeamsMorris;
      /// <summary>
      /// Passed straight to Math.Cos in the Morris shear resistance, so it is read in radians.
      /// </summary>
      public double dAlphaMorris;
      /// <summary>
      /// With index 0, the Morris tension demand is only the second row's undoubled excess; any
      /// other value takes the larger doubled excess of both rows.
      /// </summary>
      public int nMorrisStiffIndex;             // 0: A, 1: B

      public bool bRaftStiff;
      /// <summary>
      /// When true, two corner cuts are taken off dLengthRafterStiff for slenderness and weld
      /// length, and the weld also counts both widths.
      /// </summary>
      public bool bFullRaftStiff;
      /// <summary>
      /// Serves as output as well as input. CheckRafterStiffeners overwrites it with the direction
      /// it chose, and the weld routine picks its tension or compression prompts from it.
      /// </summary>
      public bool bTensionRaftStiff;
      public double dThicknessRaftStiff;
      public double dWidthRaftStiff;
      public double dLengthRafterStiff;
      public double dWeldThicknessRaftStiff;
      public int nNoSeamsRaftStiff;

      public bool bWebPlates;
      /// <summary>
      /// Chooses between the butt-weld and the material-name branches of twc_WebDoublerInfluence.
      /// </summary>
      public bool bButtWeldWebPl;
      public int nNoSeamsWebPl;
      /// <summary>
      /// Multiplies both the web plate shear resistance and the web plate weld resistance.
      /// twc_WebDoublerInfluence treats 1 as one plate and any other value as two.
      /// </summary>
      public int nNoWebPl;
      public double dWeldThicknessWebPl;
      public double dLengthWebPl;
      public double dWidthWebPl;
      public double dThicknessWebPl;
        
      public bool bMiddleStiff;
      public int nNoMiddleStiff;                // max 1
      public double dThickMiddleStiff;
      public double dWidthMiddleStiff;
        
      public bool bWebStiff;
      public int nNoWebStiff;                   // max 4
      public double dThickWebStiff;
      public double dWidthWebStiff;
      public double dWidthAtTopWebStiff;
      public double dHeightWebStiff;
      public double dBottomCropWebStiff;
      public int nCornerFinishWebStiff;         // 0-45y(none), 1-rounded, 2-45
      public double dCornerSizeWebStiff;
        
      public int nLayout;                       // 0 - on opposite side, 1 - on the same side
      /// <summary>
      /// The main constructor sets this to true. When true, the excesses of both rows are doubled
      /// and the larger is taken; when false, only the first row's excess is used, once. It also
      /// changes how much top-stiffener resistance the diagonal tension demand subtracts.
      /// </summary>
      public bool bTopOuterBolts;
      public double dCornerSize;
      public double dWidth;
      /// <summary>
      /// Supplies Fy, E and Fu for every stiffener family. In the weld check, its Fu is compared
      /// with the column material's Fu.
      /// </summary>
      public Material mMaterial;
    };

    public struct HaunchData                            // haunch data               
    {
      public bool bTopHaunch;
      public bool bBottomHaunch;
      public double dBottomHaunchHeight;
      public double dBottomHaunchLength;
      public double dBottomHaunchFlange;
      public double dTopHaunchHeight;
      public double dTopHaunchLength;
      public double dTopHaunchFlange;
    };
    
    /// <summary>
    /// Only the field initialisers run here. m_Report, m_ColumnMaterial and both partial safety
    /// factors stay at their default values.
    /// </summary>
    public StiffenersStrengthCheck()
      {}

    /// <summary>
    /// Stores the report, formatter and column material, and creates empty stiffener and haunch
    /// data with a default material. The partial safety factors are read once, here.
    /// </summary>
    public StiffenersStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, Material _ColumnMaterial)
    {
      m_EC3Joint = _EC3Joint;
      m_Report = Report;
      m_UM = UM;
      m_UnitFormattableString = new UnitFormattableString(UM);
      m_DesignSystem = _DesignSystem;

      // Starts from a default StiffenersData, so every family flag is false until the caller sets
      // it.
      Stiffeners = new StiffenersData();
      // Reads the default material name from the defaults provider. The caller may replace
      // Stiffeners.mMaterial afterwards.
      string defaultMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
      Stiffeners.mMaterial = new Material(defaultMaterial);
      m_ColumnMaterial = _ColumnMaterial;

      Stiffeners.bTopOuterBolts = true;           // default
      
      Haunch = new HaunchData();

      // The factors are fetched once and stored. Every resistance in this class divides by
      // m_dGammaM0, and the weld strength divides by m_dGammaMw, so this instance keeps the values
      // read here.
      m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0"); 
      m_dGammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw"); 

      // Starts at zero, so the diagonal tension check subtracts nothing for top stiffeners until a
      // check or the FtStRd getter fills it in.
      m_dFtStRd = 0;

    }
    
    /// <summary>
    /// The order matters. Top and bottom stiffeners run first because CheckDiagonalStiffeners
    /// subtracts the m_dFtStRd and m_dFcStRd set there. Each result is ORed into the total, so a
    /// flag set by any routine stays set. With no family enabled, the result is eVerificationIsMet.
    /// </summary>
    public CheckState Check()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;

      // Top and bottom stiffeners share one routine, which runs when either flag is set.
      if (Stiffeners.bTopStiffeners ||
          Stiffeners.bBottomStiffeners)
      {
        calculationResult |= CheckTopAndBottomStiffeners();
      }

      if (Stiffeners.bDiagStiffeners)
      {
        calculationResult |= CheckDiagonalStiffeners();
      }
      
      if (Stiffeners.bWebPlates)
      {
        calculationResult |= CheckWebPlates();
      }
      
      if (Stiffeners.bMorrisStiffeners)
      {
        calculationResult |= CheckMorrisStiffeners();
      }

      if (Stiffeners.bIntermStiffener)
      {
        calculationResult |= CheckIntermediateStiffeners();
      }
      
      if (Stiffeners.bRaftStiff)
      {
        calculationResult |= CheckRafterStiffeners();
      }
      return calculationResult;
    }

    #region private methods

    /// <summary>
    /// Shorthand for the formatter built from the UnitsManager. Every report template with numbers
    /// goes through it.
    /// </summary>
    UnitFormattableString GenericString
    {
      get { return m_UnitFormattableString; }
    }

    /// <summary>
    /// Checks top stiffeners in tension and bottom stiffeners in compression, each followed by its
    /// own weld check. It stores the resistances in m_dFtStRd and m_dFcStRd, or zero when a
    /// stiffener is absent or has no demand, for the diagonal check to subtract.
    /// </summary>
    private CheckState CheckTopAndBottomStiffeners()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;

      if (Stiffeners.bTopStiffeners)
      {
        m_Report.AddChapter(Prompts.Instance["JCheck_TensionStiff"]);
        m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

        // Each row's design tension minus the web resistance is doubled, and the larger is taken.
        // For example, Ft1Ed 150, Ft1WcRd 100, Ft2Ed 120 and Ft2WcRd 110 give max(100, 20) = 100.
        double dFtStEd = System.Math.Max(2 * (m_dFt1Ed - m_dFt1WcRd),
                                         2 * (m_dFt2Ed - m_dFt2WcRd));

        // Without outer bolts, only the first row counts and it is not doubled: the same numbers
        // give 150 - 100 = 50.
        if (!Stiffeners.bTopOuterBolts)
          dFtStEd = m_dFt1Ed - m_dFt1WcRd;

        // The area of two plates, each with the corner cut taken off its width. For example,
        // dWidth 100, dCornerSize 20 and dThicknessTop 10 give 2 × 80 × 10 = 1600; with Fy 235 and
        // m_dGammaM0 1.0, the resistance is 376000.
        double dAreaTop = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessTop;
        m_dFtStRd = dAreaTop * Stiffeners.mMaterial.Fy / m_dGammaM0;

        m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula"]);

        // The values line must match the placeholders of the template chosen: seven values when
        // both rows count, five when only the first does.
        if (Stiffeners.bTopOuterBolts)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula_Extended"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals"],
            m_dFt1Ed, m_dFt1WcRd, m_dFt2Ed, m_dFt2WcRd, dAreaTop, Stiffeners.mMaterial.Fy, m_dGammaM0));
        }
        else
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula_Extended2"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals2"],
            m_dFt1Ed, m_dFt1WcRd, dAreaTop, Stiffeners.mMaterial.Fy, m_dGammaM0));
        }

        // A demand that is not positive means the web carries the tension alone. The comparison is
        // still printed with a note, but no inequality result is ORed in.
        if (dFtStEd > 0)
        {
          calculationResult |= m_Report.Inequality("Inequality_Force", dFtStEd, m_dFtStRd);
        }
        else
        {
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], dFtStEd, m_dFtStRd));
          m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula0"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
          m_Report.AddParagraph("");
        }
        // Passing bSkipCondition true makes the weld routine print its checks even when dFtStEd is
        // not positive. For a negative demand, it then writes a note instead of the strength
        // inequality.
        calculationResult |= CheckWeld4Stiffeners(true, false, false, false, true, dFtStEd, 0);
      }
      else
      {
        // Cleared so that the diagonal tension check subtracts nothing for absent top stiffeners.
        m_dFtStRd = 0;
      }

      if (Stiffeners.bBottomStiffeners)
      {
        m_Report.AddChapter(Prompts.Instance["JCheck_CompressionStiff"]);
        m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

        // Same two-plate area as the top stiffeners, using the bottom thickness.
        double dAreaBottom = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessBottom;
        double dLambda_p = 0;
        // Slenderness of the compressed plate: a full stiffener loses two corner cuts from its
        // length and a partial one loses one. For example, dWidth 100, dCornerSize 20, full
        // dLengthBottom 300, Fy 235, E 210000 and thickness 10 give 0.932 × sqrt(80 × 260 × 235 /
        // (210000 × 100)) ≈ 0.45.
        if (Stiffeners.bFullBottomStiffener)
        {
          dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSize) * 
                                               (Stiffeners.dLengthBottom - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy 
                                               / (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
        }
        else
        {
          dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSize) *
                                               (Stiffeners.dLengthBottom - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                               / (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
        }

        // dChi_p stays 1 for a slenderness up to and including 0.72. Above that, (λ - 0.2) / λ²
        // applies: λ = 1.0 gives 0.8 and λ = 2.0 gives 0.45.
        double dChi_p = 1.0;
        if (dLambda_p > 0.72)
          dChi_p = (dLambda_p - 0.2) / (dLambda_p * dLambda_p);

        m_dFcStRd = dChi_p * dAreaBottom * Stiffeners.mMaterial.Fy / m_dGammaM0;

        // This is the compression that the stiffeners must carry beyond the web's own resistance.
        // Unlike the tension demand, it is not doubled.
        double dFcStEd = m_dFcWcEd - m_dFcWcRd;

        if (dFcStEd > 0)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Formula"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Formula_Extended"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Formula_Vals"],
            m_dFcWcEd, m_dFcWcRd, dChi_p, dAreaBottom, Stiffeners.mMaterial.Fy, m_dGammaM0));

          calculationResult |= m_Report.Inequality("Inequality_Force", dFcStEd, m_dFcStRd);
        }
        else
        {
          // When the demand is not positive, m_dFcStRd is cleared. The diagonal compression check
          // then subtracts nothing for the bottom stiffeners.
          m_dFcStRd = 0;
          m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
        }

        // With all flags false and m_dFrom m_bIntermWeldCheck false at this point, the weld
        // routine takes its bottom, compression branch.
        calculationResult |= CheckWeld4Stiffeners(false, false, false, false, false, dFcStEd, 0);
      }
      else
      {
        m_dFcStRd = 0;
      }

      return calculationResult;
    }

    /// <summary>
    /// Decides from the beam-web forces whether the rafter stiffeners work in tension or in
    /// compression, and checks that case. It records the direction in Stiffeners.bTensionRaftStiff,
    /// then checks the weld against the demand that was checked.
    /// </summary>
    private CheckState CheckRafterStiffeners()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;

      m_Report.AddChapter(Prompts.Instance["JCheck_RaftStiff"]);
      m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

      
      double dFt_StEd = 0;
      bool bTensionRafterStiff = true;

      // Tension is chosen only when FtWbEd is more than 1e-6 above FtWbRd and at least one of them
      // is above 1e-6. For example, FtWbEd 80 and FtWbRd 50 give a tension demand of 30.
      if ( (m_dFtWbEd - m_dFtWbRd) > (1e-6)) // check the direction of raft stiffeners: tension then compression
      {
        if (m_dFtWbEd > 1e-6 || m_dFtWbRd > 1e-6)
        {
          m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_Formula"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_FormulaExtended"]);

          // Two-plate area using the rafter stiffener width, with the shared dCornerSize taken
          // off.
          double dAreaRaftStiff = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;

          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RaftStiff_Tension_FormulaExtended_Vals"],
            m_dFtWbEd, m_dFtWbRd, dAreaRaftStiff, Stiffeners.mMaterial.Fy, m_dGammaM0));

          m_dFtRaftStRd = dAreaRaftStiff*Stiffeners.mMaterial.Fy/m_dGammaM0;

          dFt_StEd = m_dFtWbEd - m_dFtWbRd;

          calculationResult |= m_Report.Inequality("Inequality_Force", dFt_StEd, m_dFtRaftStRd);
        }
        else
        {
          bTensionRafterStiff = false;
        }
      }
      else
      {
        // When there is no tension excess, the tension subsection is printed as not necessary, but
        // only if a tension force exists. In every case, the compression check follows.
        if (m_dFtWbEd > 1e-6 || m_dFtWbRd > 1e-6)  // because it is tension raft stiffeners design and only if exists ... compression raft stiffeners required.
        {
          bTensionRafterStiff = false;
          m_dFtRaftStRd = 0;

          m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);   
        }
        else
        {
          bTensionRafterStiff = false;     // compression direction at first, then start with the compression stiff.
        }
      }

      // Runs whenever tension was not chosen, including when the tension excess was positive but
      // both tension forces were at or below 1e-6.
      if (!bTensionRafterStiff)  // compression
      {
        // Compression is checked only when FcWbEd is more than 1e-6 above FcWbRd and at least one
        // of them is above 1e-6.
        if ( (m_dFcWbEd - m_dFcWbRd) > (1e-6))  
        {
           if (m_dFcWbEd > 1e-6 || m_dFcWbRd > 1e-6)
           {
             m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
             m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_Formula"]);
             m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_FormulaExtended"]);
          
             double dAreaWeb = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;
             double dLambda_p = 0;
             // Same slenderness rule as the bottom stiffeners: one or two corner cuts come off the
             // length, depending on bFullRaftStiff.
             if (Stiffeners.bFullRaftStiff)
             {
               dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) *
                                                    (Stiffeners.dLengthRafterStiff - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                                    / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
             }
             else
             {
               dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) *
                                                    (Stiffeners.dLengthRafterStiff - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                                    / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
             }

             double dChi_p = 1.0;
             if (dLambda_p > 0.72)
               dChi_p = (dLambda_p - 0.2) / (dLambda_p * dLambda_p);

             m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RaftStiff_Compression_FormulaExtended_Vals"],
               m_dFcWbEd, m_dFcWbRd, dChi_p, dAreaWeb, Stiffeners.mMaterial.Fy, m_dGammaM0));

             m_dFcRaftStRd = dChi_p * dAreaWeb * Stiffeners.mMaterial.Fy / m_dGammaM0;

             // The compression excess is carried in dFt_StEd, so the weld check below uses
             // whichever demand was checked. It stays 0 when neither case applies, and the weld
             // routine then prints only its not-necessary note.
             dFt_StEd = m_dFcWbEd - m_dFcWbRd;

             calculationResult |= m_Report.Inequality("Inequality_Force", dFt_StEd, m_dFcRaftStRd);
           }
           else
           {
             m_dFtRaftStRd = 0;

             m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
             m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
           }
        }
        else
        {
          m_dFtRaftStRd = 0;

          m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
        }
      }
      
      // Written back before the weld call, because CheckWeld4Stiffeners reads it to choose between
      // the tension and compression prompts.
      Stiffeners.bTensionRaftStiff = bTensionRafterStiff;

      // weld

      calculationResult |= CheckWeld4Stiffeners(false, false, false, true, false, dFt_StEd, 0);

      return calculationResult;
    }
    
    /// <summary>
    /// Checks intermediate stiffeners in tension against the excess of the _interm forces over
    /// their web resistances, then checks their weld.
    /// </summary>
    private CheckState CheckIntermediateStiffeners()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;

      if (Stiffeners.bIntermStiffener)
      {
        m_Report.AddChapter(Prompts.Instance["JCheck_IntermStiff"]);
        m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

        double dFt_StEd = 0;

        // Index 0 example: Fti2Ed_interm 120 and Fti2WcRd_interm 90 give 30. With any other index,
        // excesses of 40 and 30 give max(80, 60) = 80.
        if (Stiffeners.nIntermStiffIndex != 0)
          dFt_StEd = System.Math.Max(2 * (m_dFti1Ed_interm - m_dFti1WcRd_interm), 2 * (m_dFti2Ed_interm - m_dFti2WcRd_interm));
        else
          dFt_StEd = m_dFti2Ed_interm - m_dFti2WcRd_interm;

        // Uses the shared dWidth and dCornerSize with the intermediate thickness.
        double dAreaInterm = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessInterm;
        m_dFtIntermStRd = dAreaInterm * Stiffeners.mMaterial.Fy / m_dGammaM0;

        if (dFt_StEd > 0)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_IntermStiffVer_Formula"]);
          if (Stiffeners.nIntermStiffIndex != 0)
          {
            // The template receives the index twice and index + 1 twice; for example, index 1
            // fills in 1, 1, 2, 2.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_IntermStiffVer_Formula_Extended1"],
              Stiffeners.nIntermStiffIndex, Stiffeners.nIntermStiffIndex, Stiffeners.nIntermStiffIndex + 1, Stiffeners.nIntermStiffIndex + 1));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals"],
              m_dFti1Ed_interm, m_dFti1WcRd_interm, m_dFti2Ed_interm, m_dFti2WcRd_interm, dAreaInterm, Stiffeners.mMaterial.Fy,
              m_dGammaM0));
          }
          else
          {
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_IntermStiffVer_Formula_Extended2"],
              Stiffeners.nIntermStiffIndex + 1, Stiffeners.nIntermStiffIndex + 1));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals2"],
              m_dFti2Ed_interm, m_dFti2WcRd_interm, dAreaInterm, Stiffeners.mMaterial.Fy, m_dGammaM0));
          }

          calculationResult |= m_Report.Inequality("Inequality_Force", dFt_StEd, m_dFtIntermStRd);
        }
        else
        {
          // Cleared when there is no demand, so the cached resistance reads 0 until it is
          // recomputed.
          m_dFtIntermStRd = 0;
          m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
        }

        // The flag arguments here are the same as for the bottom-stiffener call, so this flag is
        // the only thing that marks the call as intermediate. It is cleared straight afterwards so
        // that later all-false calls fall back to the bottom branch.
        m_bIntermWeldCheck = true;
        calculationResult |= CheckWeld4Stiffeners(false, false, false, false, false, dFt_StEd, 0);
        m_bIntermWeldCheck = false;
      }
      else
      {
        m_dFtIntermStRd = 0;
      }

      return calculationResult;
    }

    /// <summary>
    /// Checks diagonal stiffeners in tension or in compression, as bTensionDiagStiffener selects,
    /// then for panel shear, then checks their welds. The axial demand is what remains after the
    /// web and the top or bottom stiffeners, so it depends on the m_dFtStRd and m_dFcStRd left by
    /// CheckTopAndBottomStiffeners.
    /// </summary>
    private CheckState CheckDiagonalStiffeners()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;
      // diagonal stiffeners

      m_Report.AddChapter(Prompts.Instance["JCheck_DiagStiff"]);
      m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);
      
      double dFt_StEd = 0;
      double dFc_StEd = 0;
      
      if (Stiffeners.bTensionDiagStiffener)
      {
        m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);

        // Two-plate area: the shared dWidth less the diagonal corner size, times the diagonal
        // thickness.
        double dAreaDiag = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
        m_dFtDiagStRd = dAreaDiag * Stiffeners.mMaterial.Fy / m_dGammaM0;

        double dFt_StEd1 = 0;
        double dFt_StEd2 = 0;
        // With outer bolts, half the top stiffener resistance is taken from each row's excess and
        // the result is doubled. For example, Ft1Ed 150, Ft1WcRd 100 and m_dFtStRd 60 give 2 × (50
        // - 30) = 40. Without outer bolts, the full m_dFtStRd is subtracted once: 150 - 100 - 60 =
        // -10.
        if (Stiffeners.bTopOuterBolts)
        {
          dFt_StEd1 = 2 * (m_dFt1Ed - m_dFt1WcRd - m_dFtStRd / 2);
          dFt_StEd2 = 2 * (m_dFt2Ed - m_dFt2WcRd - m_dFtStRd / 2);
        }
        else
        {
          dFt_StEd1 = m_dFt1Ed - m_dFt1WcRd - m_dFtStRd;
          dFt_StEd2 = m_dFt2Ed - m_dFt2WcRd - m_dFtStRd;
        }
        dFt_StEd = System.Math.Max(dFt_StEd1, dFt_StEd2);

        if (System.Math.Max(dFt_StEd1, dFt_StEd2) > 0)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Tension_Formula"]);
          if (Stiffeners.bTopOuterBolts)
          {
            string strExtendedTension = Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension"] + Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension2"];
            m_Report.AddParagraph(strExtendedTension);

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Tension_Formula_Vals"],
              m_dFt1Ed, m_dFt1WcRd, m_dFtStRd, m_dFt2Ed, m_dFt2WcRd, m_dFtStRd, dAreaDiag, Stiffeners.mMaterial.Fy, m_dGammaM0));
          }
          else
          {
            string strExtendedTension2 = Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension3"] + Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension2"];
            m_Report.AddParagraph(strExtendedTension2);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Tension_Formula_Vals2"],
              m_dFt1Ed, m_dFt1WcRd, m_dFtStRd, m_dFt2Ed, m_dFt2WcRd, m_dFtStRd, dAreaDiag, Stiffeners.mMaterial.Fy, m_dGammaM0));
          }
          
          calculationResult |= m_Report.Inequality("Inequality_Force", System.Math.Max(dFt_StEd1, dFt_StEd2), m_dFtDiagStRd);
        }
        else
        {
          // Both values are zeroed, so the weld routine gets no tension demand and the cached
          // resistance reads 0.
          dFt_StEd = 0;
          m_dFtDiagStRd = 0;
          m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
        }
      }
      else
      {
        m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);

        // The compression left after the web and the bottom stiffeners. For example, FcWcEd 500,
        // FcWcRd 300 and m_dFcStRd 150 give 50.
        dFc_StEd = m_dFcWcEd - m_dFcWcRd - m_dFcStRd;
        m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Compression_Formula"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Compression_FormulaExtended"]);

        double dAreaDiag = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;

        double dLambda_p = 0;

        // Same slenderness rule as the bottom stiffeners, using the diagonal length, thickness and
        // corner size.
        if (Stiffeners.bFullDiagStiffener)
        {
          dLambda_p = 0.932 * Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag)
            * Stiffeners.mMaterial.Fy / (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
        }
        else
        {
          dLambda_p = 0.932 *Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag)
            * Stiffeners.mMaterial.Fy / (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
        }

        double dChi_p = 1.0;
        if (dLambda_p > 0.72)
          dChi_p = (dLambda_p - 0.2)/Math.Pow(dLambda_p, 2);

        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Compression_FormulaExtended_Vals"], m_dFcWcEd, m_dFcWcRd, m_dFcStRd,
          dChi_p, dAreaDiag, Stiffeners.mMaterial.Fy, m_dGammaM0));

        // Stored even when dFc_StEd is not positive, because the report prints the resistance in
        // both cases.
        m_dFcDiagStRd = dChi_p * dAreaDiag * Stiffeners.mMaterial.Fy / m_dGammaM0;
        
        if (dFc_StEd > 0)
        {
          calculationResult |= m_Report.Inequality("Inequality_Force", dFc_StEd, m_dFcDiagStRd);
        }
        else
        {
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], dFc_StEd, m_dFcDiagStRd));
          m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Compression_Formula0"]);
          m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
          m_Report.AddParagraph("");
        }
      }

      // The panel shear excess, taken from the caller-set VWpEd and VWpRd.
      double dV_StEd = VWpEd - VWpRd;

      // diagonal stiffeners shear
      m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Shear"]);
      if (dV_StEd > 0)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Shear_Formula"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Shear_Formula_Extended"]);
        
        double dAreaDiag = 0;
        // The shear area is one plate's length less one or two corner cuts, times its thickness.
        // The resistance below doubles it.
        if (Stiffeners.bFullDiagStiffener)
        {
          dAreaDiag = (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
        }
        else
        {
          dAreaDiag = (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
        }

        // dSinTheta holds Math.Cos of dAlphaDiag, with the angle read in radians.
        double dSinTheta = Math.Cos(Stiffeners.dAlphaDiag);

        // Example: a full stiffener with dLengthDiag 400, dCornerSizeDiag 20 and thickness 10 has
        // an area of 3600. With Fy 235, an angle of 0 and m_dGammaM0 1.0, the resistance is 2 ×
        // 3600 × 235 / 1.732 ≈ 976900.
        m_dVwpDiagStRd = 2 * dAreaDiag * Stiffeners.mMaterial.Fy * dSinTheta / (Math.Sqrt(3) * m_dGammaM0);

        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Shear_Formula_Extended_Vals"],
          VWpEd, VWpRd, 2, dAreaDiag, Stiffeners.mMaterial.Fy, dSinTheta, Math.Sqrt(3), m_dGammaM0));

        calculationResult |= m_Report.Inequality("Inequality_Force", dV_StEd, m_dVwpDiagStRd);
      }
      else
      {
        m_dVwpDiagStRd = 0;
        m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
      }
      
      // dFt_StEd is 0 in the compression case and dFc_StEd is 0 in the tension case, so only the
      // demand that was checked reaches the weld. bDiagonalStiffeners true also lets the shear
      // excess trigger the weld check.
      calculationResult |= CheckWeld4Stiffeners(false, true, false, false, false, dFt_StEd, dFc_StEd);

      return calculationResult;
    }

    /// <summary>
    /// Checks Morris stiffeners in tension when bTensionMorrisStiffener is set, always checks them
    /// for panel shear, then checks their welds through the diagonal path of the weld routine. The
    /// tension demand uses the Fti1 and Fti2 fields, not the _interm ones.
    /// </summary>
    private CheckState CheckMorrisStiffeners()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;

      m_Report.AddChapter(Prompts.Instance["JCheck_MorrisStiff"]);
      m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

      double dFt_StEd = 0;

      if (Stiffeners.bTensionMorrisStiffener)
      {
        m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);

        // The doubled maximum is worked out first, then replaced for index 0 by the single,
        // undoubled second-row excess.
        dFt_StEd = System.Math.Max(2 * (m_dFti1Ed - m_dFti1WcRd), 2 * (m_dFti2Ed - m_dFti2WcRd));
        if (Stiffeners.nMorrisStiffIndex == 0)
          dFt_StEd = m_dFti2Ed - m_dFti2WcRd;

        double dAreaMorris = 2 * (Stiffeners.dWidthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;
        m_dFtMorrisStRd = dAreaMorris * Stiffeners.mMaterial.Fy / m_dGammaM0;

        // A demand at or below 1e-6 counts as none and clears the cached resistance.
        if (dFt_StEd > 1e-6)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiffVer_Formula"]);
          if (Stiffeners.nMorrisStiffIndex != 0)

          {
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_MorrisStiffVer_Formula_Extended"],
              Stiffeners.nMorrisStiffIndex, Stiffeners.nMorrisStiffIndex, Stiffeners.nMorrisStiffIndex + 1, Stiffeners.nMorrisStiffIndex + 1));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals"],
              m_dFti1Ed, m_dFti1WcRd, m_dFti2Ed, m_dFti2WcRd, dAreaMorris, Stiffeners.mMaterial.Fy,
              m_dGammaM0));
          }
          else
          {
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_MorrisStiffVer_Formula_Extended2"],
              Stiffeners.nMorrisStiffIndex + 1, Stiffeners.nMorrisStiffIndex + 1));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals2"],
              m_dFti2Ed, m_dFti2WcRd, dAreaMorris, Stiffeners.mMaterial.Fy, m_dGammaM0));
          }

          calculationResult |= m_Report.Inequality("Inequality_Force", dFt_StEd, m_dFtMorrisStRd);
        }
        else
        {
          m_dFtMorrisStRd = 0;
          m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
        }
      }

      double dV_StEd = VWpEd - VWpRd;

      // Morris stiffeners shear
      m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Shear"]);
      if (dV_StEd > 0)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Shear_Formula"]);
        m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Shear_Formula_Extended"]);

        // Only one corner cut is ever taken off the Morris length, whatever the full-stiffener
        // flags say.
        double dAreaMorris = (Stiffeners.dLengthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;
        double dSinTheta = Math.Cos(Stiffeners.dAlphaMorris);
        m_dVwpMorrisStRd = 2 * dAreaMorris * Stiffeners.mMaterial.Fy * dSinTheta / (Math.Sqrt(3) * m_dGammaM0);

        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Shear_Formula_Extended_Vals"], 
          VWpEd, VWpRd, 2, dAreaMorris, Stiffeners.mMaterial.Fy, dSinTheta, Math.Sqrt(3), m_dGammaM0));

        calculationResult |= m_Report.Inequality("Inequality_Force", dV_StEd, m_dVwpMorrisStRd);
      }
      else
      {
        m_dVwpMorrisStRd = 0;
        m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
      }

      // Passes bDiagonalStiffeners true. The weld routine then uses the Morris data because
      // Stiffeners.bMorrisStiffeners is set.
      calculationResult |= CheckWeld4Stiffeners(false, true, false, false, false, dFt_StEd, 0);

      return calculationResult;
    }

    /// <summary>
    /// Checks web plates against the panel shear excess, then checks their welds, using that same
    /// shear excess as the weld demand.
    /// </summary>
    private CheckState CheckWebPlates()
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;
      // Web Plates

      m_Report.AddChapter(Prompts.Instance["JCheck_WebPlates"]);
      m_Report.AddSection(Prompts.Instance["JCheck_WebPlates_Verification"]);
      // web plates shear
      m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Shear"]);
      double dV_StEd = m_dVWpEd - m_dVWpRd;
      if (dV_StEd > 0)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Shear"]);

        double dAreaWebPl = Stiffeners.dWidthWebPl * Stiffeners.dThicknessWebPl;
        // Example: one plate 200 wide and 10 thick, with Fy 235 and m_dGammaM0 1.0, gives 235 ×
        // 2000 / 1.732 ≈ 271355.
        m_dVwbPlRd = Stiffeners.nNoWebPl * Stiffeners.mMaterial.Fy * dAreaWebPl / (Math.Sqrt(3) * m_dGammaM0);

        m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Shear_Formula"]);
        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_WebPlates_Shear_Formula_Vals"],
          m_dVWpEd, m_dVWpRd, Stiffeners.nNoWebPl, Stiffeners.mMaterial.Fy, dAreaWebPl, m_dGammaM0, Math.Sqrt(3)));

        calculationResult |= m_Report.Inequality("Inequality_Force", dV_StEd, m_dVwbPlRd);
      }
      else
      {
        m_dVwbPlRd = 0;
        m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
      }

      // The shear excess is passed as dF_StEd, so when it is not positive the weld routine prints
      // only the not-necessary note.
      calculationResult |= CheckWeld4Stiffeners(false, false, true, false, false, dV_StEd, 0);

      return calculationResult;
    }

    /// <summary>
    /// Weld check shared by every stiffener family. It picks the family from the flags in a fixed
    /// order: diagonal or Morris, intermediate, web plates, rafter, then top or bottom. It then
    /// checks the minimum throat and the minimum length, and compares the design force with the
    /// fillet weld resistance. dF_StEd is the main demand; dF_StEd2 is a second demand that only
    /// the diagonal branch reads.
    /// </summary>
    private CheckState CheckWeld4Stiffeners(bool bTensionStiffeners, bool bDiagonalStiffeners, bool bWebPlates, bool bRafterStiffeners, bool bSkipCondition, double dF_StEd, double dF_StEd2)
    {
      CheckState calculationResult = CheckState.eVerificationIsMet;

      // Intermediate stiffeners are recognised only when every family flag is false and
      // m_bIntermWeldCheck is set. Otherwise, all-false calls are treated as bottom stiffeners.
      bool bIntermStiffener = !bTensionStiffeners && !bDiagonalStiffeners && !bWebPlates && !bRafterStiffeners && m_bIntermWeldCheck && Stiffeners.bIntermStiffener;

      if (!bWebPlates)
      {
        m_Report.AddSection(Prompts.Instance["JCheck_Stiffeners_Weld"]);
      }
      else
      {
        m_Report.AddSection(Prompts.Instance["JCheck_WebPlates_Weld"]);
      }

      // The panel shear excess. The diagonal branches use it both to trigger the check and to cap
      // the weld demand.
      double dV_StEd = VWpEd - VWpRd;
      // The checks run when the main demand is positive, when a diagonal call has either demand or
      // the shear excess above 1e-6, or when bSkipCondition forces them. Otherwise only the
      // not-necessary note is written.
      if ((dF_StEd > 0 || (bDiagonalStiffeners && System.Math.Max(System.Math.Max(dF_StEd, dF_StEd2), dV_StEd) > (1e-6))) || bSkipCondition)
      {
        m_Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
        // min weld thickness
        m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldThick"]);
        m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldThick_Formula"]);
        // Each branch compares the constant 3 with that family's throat. The same branch order
        // repeats for length, wording and resistance below, so any new family must be added to all
        // of these chains.
        if (bDiagonalStiffeners && !Stiffeners.bMorrisStiffeners)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", 3, Stiffeners.dWeldThicknessDiag);
        }
        else if (bDiagonalStiffeners && Stiffeners.bMorrisStiffeners)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", 3, Stiffeners.dWeldThicknessMorris);
        }
        else if (bIntermStiffener)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", 3, Stiffeners.dWeldThicknessInterm);
        }
        else if (bWebPlates)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", 3, Stiffeners.dWeldThicknessWebPl);
        }
        else if (bRafterStiffeners)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", 3, Stiffeners.dWeldThicknessRaftStiff);
        }
        else
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", 3, Stiffeners.dWeldThickness);
        }

        // min length
        m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldLength"]);
        m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldLength_Formula"]);

        double dMinWeldLength = 0;

        // Weld length for each family: the plate length less the corner cuts. Some families also
        // subtract two throats, and some add the width.
        if (bDiagonalStiffeners && !Stiffeners.bMorrisStiffeners)
        {
          if (Stiffeners.bFullDiagStiffener)
          {
            dMinWeldLength = Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag - 2 * Stiffeners.dWeldThicknessDiag;
          }
          else
          {
            dMinWeldLength = Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag - 2 * Stiffeners.dWeldThicknessDiag;
          }
        }
        else if (bDiagonalStiffeners && Stiffeners.bMorrisStiffeners)
        {
          // The Morris weld length adds the length and the width, each less one corner cut, with
          // no deduction for throats. For example, 300 and 100 with a corner of 20 give 360.
          dMinWeldLength = Stiffeners.dLengthMorris - Stiffeners.dCornerSizeMorris + Stiffeners.dWidthMorris - Stiffeners.dCornerSizeMorris;
        }
        else if (bIntermStiffener)
        {
          // Uses dLengthInterm with the shared dWidth and dCornerSize.
          dMinWeldLength = Stiffeners.dLengthInterm - Stiffeners.dCornerSize + Stiffeners.dWidth - Stiffeners.dCornerSize;
        }
        else if (bWebPlates)
        {
          // The full perimeter of one plate: 2 × (length + width).
          dMinWeldLength = 2 * ((Stiffeners.dLengthWebPl) + (Stiffeners.dWidthWebPl));
        }
        else if (bRafterStiffeners)
        {
          if (Stiffeners.bFullRaftStiff)
          {
            // A full rafter stiffener counts its length less two corners, plus twice its width
            // less a corner.
            dMinWeldLength = Stiffeners.dLengthRafterStiff - 2 * Stiffeners.dCornerSize + 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize);
          }
          else
          {
            dMinWeldLength = Stiffeners.dLengthRafterStiff - Stiffeners.dCornerSize + Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize;
          }
        }
        else
        {
          if (bTensionStiffeners)
          {
            if (Stiffeners.bFullTopStiffener)
            {
              // The length less one or two corner cuts and two throats. For example, dLengthTop
              // 300, dCornerSize 20 and dWeldThickness 5 for a full stiffener give 300 - 40 - 10 =
              // 250.
              dMinWeldLength = Stiffeners.dLengthTop - 2 * Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
            }
            else
            {
              dMinWeldLength = Stiffeners.dLengthTop - Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
            }
          }
          else
          {
            if (Stiffeners.bFullBottomStiffener)
            {
              dMinWeldLength = Stiffeners.dLengthBottom - 2 * Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
            }
            else
            {
              dMinWeldLength = Stiffeners.dLengthBottom - Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
            }
          }
        }
        // The weld length must be at least the larger of 30 and the family's throat.
        if (bDiagonalStiffeners && !Stiffeners.bMorrisStiffeners)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", Math.Max(30, Stiffeners.dWeldThicknessDiag), dMinWeldLength);
        }
        else if (bDiagonalStiffeners && Stiffeners.bMorrisStiffeners)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", Math.Max(30, Stiffeners.dWeldThicknessMorris), dMinWeldLength);
        }
        else if (bIntermStiffener)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", Math.Max(30, Stiffeners.dWeldThicknessInterm), dMinWeldLength);
        }
        else if (bWebPlates)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", Math.Max(30, Stiffeners.dWeldThicknessWebPl), dMinWeldLength);
        }
        else if (bRafterStiffeners)
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", Math.Max(30, Stiffeners.dWeldThicknessRaftStiff), dMinWeldLength);
        }
        else
        {
          calculationResult |= m_Report.Inequality("Inequality_Distance", Math.Max(30, Stiffeners.dWeldThickness), dMinWeldLength);
        }

        // check weld
        m_Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);

        if (bDiagonalStiffeners && !Stiffeners.bMorrisStiffeners)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Weld_Formula"]);
        }
        else if (bDiagonalStiffeners && Stiffeners.bMorrisStiffeners)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Weld_Formula"]);
        }
        else if (bIntermStiffener)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_IntermStiff_Weld"]);
        }
        else if (bWebPlates)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Weld_Formula"]);
        }
        else if (bRafterStiffeners)
        {
          if (Stiffeners.bTensionRaftStiff)
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_Weld"]);
          }
          else
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_Weld"]);
          }
        }
        else
        {
          if (bTensionStiffeners)
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiff_Weld"]);
          }
          else
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Weld"]);
          }
        }

        // The weaker material governs. Fu is the lower of the stiffener and column ultimate
        // strengths, and beta comes from that same material; when the two Fu values are equal, the
        // stiffener's beta is used. For example, a stiffener Fu of 510 and a column Fu of 360 give
        // Fu 360 with the column's beta.
        double Fu = Stiffeners.mMaterial.Fu;
        double dBeta = 0;
        if (Fu > m_ColumnMaterial.Fu)
        {
          Fu = m_ColumnMaterial.Fu;
          dBeta = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(m_ColumnMaterial.MaterialName);
        }
        else
        {
          dBeta = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(Stiffeners.mMaterial.MaterialName);
        }
        // dFwEd is the weld strength per unit throat area. For example, Fu 360, beta 0.8 and
        // m_dGammaMw 1.25 give 360 / (1.732 × 0.8 × 1.25) ≈ 207.8.
        double dFwEd = Fu / (Math.Sqrt(3) * dBeta * m_dGammaMw);

        double dFwRd = 0;
        if (bDiagonalStiffeners && !Stiffeners.bMorrisStiffeners)
        {
          // Resistance = 2 × seams × strength × throat × length. For example, 1 seam, 207.8,
          // throat 5 and length 250 give about 519500.
          dFwRd = 2 *Stiffeners.nNoSeamsDiag* dFwEd * Stiffeners.dWeldThicknessDiag * dMinWeldLength;
        }
        else if (bDiagonalStiffeners && Stiffeners.bMorrisStiffeners)
        {
          dFwRd = 2 * Stiffeners.nNoSeamsMorris * dFwEd * Stiffeners.dWeldThicknessMorris * dMinWeldLength;
        }
        else if (bIntermStiffener)
        {
          dFwRd = 2 * Stiffeners.nNoSeamsInterm * dFwEd * Stiffeners.dWeldThicknessInterm * dMinWeldLength;
        }
        else if (bWebPlates)
        {
          // For web plates, the plate count takes the place of the factor 2 used by the other
          // families.
          dFwRd = Stiffeners.nNoWebPl * Stiffeners.nNoSeamsWebPl * dFwEd * Stiffeners.dWeldThicknessWebPl * dMinWeldLength;
        }
        else if (bRafterStiffeners)
        {
          dFwRd = 2 * Stiffeners.nNoSeamsRaftStiff * dFwEd * Stiffeners.dWeldThicknessRaftStiff * dMinWeldLength;
        }
        else
        {
          dFwRd = 2 * Stiffeners.nNoSeams * dFwEd * Stiffeners.dWeldThickness * dMinWeldLength;
        }

        if (bDiagonalStiffeners && !Stiffeners.bMorrisStiffeners)
        {
          if (!Stiffeners.bTensionDiagStiffener)
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Weld_FormulaCompression"]);
          }
          else
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Weld_FormulaTension"]);
          }

          // The demand starts as the larger axial demand. If that is at or below 1e-6, the shear
          // excess is used instead, and a positive shear excess caps the result. For example, an
          // axial demand of 50 with shear 30 gives 30; 0 with 30 gives 30; and 50 with -10 gives
          // 50.
          double NewdF_StEd = Math.Max(dF_StEd, dF_StEd2);
          if (NewdF_StEd < 1e-6)
            NewdF_StEd = dV_StEd;
          if (dV_StEd > 1e-6)
            NewdF_StEd = Math.Min(NewdF_StEd, dV_StEd);

          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"], NewdF_StEd, 2, Stiffeners.nNoSeamsDiag,
            dFwEd, Stiffeners.dWeldThicknessDiag, dMinWeldLength));
          calculationResult |= m_Report.Inequality("Inequality_Force", NewdF_StEd, dFwRd);
        }
        else if (bDiagonalStiffeners && Stiffeners.bMorrisStiffeners)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Weld_FormulaTension"]);
          // Same capping rule as the diagonal branch, applied to dF_StEd alone.
          double NewdF_StEd = dF_StEd;
          if (dF_StEd < 1e-6)
            NewdF_StEd = dV_StEd;
          if (dV_StEd > 1e-6)
            NewdF_StEd = Math.Min(NewdF_StEd, dV_StEd);

          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"], dF_StEd, 2, Stiffeners.nNoSeamsMorris, 
            dFwEd, Stiffeners.dWeldThicknessMorris, dMinWeldLength));
          calculationResult |= m_Report.Inequality("Inequality_Force", NewdF_StEd, dFwRd);
        }
        else if (bWebPlates)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Weld_Formula_Extended"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"], dF_StEd, Stiffeners.nNoWebPl, 
            Stiffeners.nNoSeamsWebPl, dFwEd, Stiffeners.dWeldThicknessWebPl, dMinWeldLength));
          calculationResult |= m_Report.Inequality("Inequality_Force", dF_StEd, dFwRd);
        }
        else if (bIntermStiffener)
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_IntermStiff_Weld_Formula"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"], dF_StEd, 2, Stiffeners.nNoSeamsInterm,
            dFwEd, Stiffeners.dWeldThicknessInterm, dMinWeldLength));
          calculationResult |= m_Report.Inequality("Inequality_Force", dF_StEd, dFwRd);
        }
        else if (bRafterStiffeners)
        {
          if (Stiffeners.bTensionRaftStiff)
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_Weld_Formula"]);
          }
          else
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_Weld_Formula"]);
          }

          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"], dF_StEd, 2, Stiffeners.nNoSeamsRaftStiff,
            dFwEd, Stiffeners.dWeldThicknessRaftStiff, dMinWeldLength));
          calculationResult |= m_Report.Inequality("Inequality_Force", dF_StEd, dFwRd);
        }
        else
        {
          if (bTensionStiffeners)
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiff_Weld_Formula"]);
          }
          else
          {
            m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Weld_Formula"]);
          }
            
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"], dF_StEd, 2, Stiffeners.nNoSeams,
            dFwEd, Stiffeners.dWeldThickness, dMinWeldLength));

          // Only the top-stiffener call sets bSkipCondition, so only that call can reach here with
          // a negative demand. A demand of exactly 0 still goes to the inequality.
          if (bSkipCondition && dF_StEd < 0)
          {
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], dF_StEd, dFwRd));
            m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula0"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.Note);
            m_Report.AddParagraph("");
          }
          else
          {
            calculationResult |= m_Report.Inequality("Inequality_Force", dF_StEd, dFwRd);
          }
        }
      }
      else
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
      }
      return calculationResult;
    }

    #endregion
    #region public methods
    /// <summary>
    /// Recomputes the top stiffener tension resistance from the current data and caches it in
    /// m_dFtStRd, which CheckDiagonalStiffeners reads. Reading this property therefore changes that
    /// field.
    /// </summary>
    public double FtStRd
    {
      get
      {
        // The assignment both clears the cache and returns 0.
        if (Stiffeners.bTopStiffeners == false)
          return m_dFtStRd = 0;
        double dAreaTop = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessTop;
        m_dFtStRd = dAreaTop * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFtStRd;
      }
    }

    /// <summary>
    /// Uses the same formula as the intermediate check but has no demand test, so it returns the
    /// resistance whenever intermediate stiffeners are on.
    /// </summary>
    public double FtIntermStRd
    {
      get
      {
        if (Stiffeners.bIntermStiffener == false)
          return m_dFtStRd = 0;
        double dAreaIntermediate = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessInterm;
        m_dFtIntermStRd = dAreaIntermediate * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFtIntermStRd;
      }
    }

    /// <summary>
    /// Repeats the bottom-stiffener buckling resistance without the demand test. It can return a
    /// positive value even where the check found no demand and stored 0.
    /// </summary>
    public double FcStRd
    {
      get
      {
        if (Stiffeners.bBottomStiffeners == false)
          return m_dFcStRd = 0;

        double dAreaBottom = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessBottom;

        double dLambda_p = 0;
        if (Stiffeners.bFullBottomStiffener)
        {
          dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSize) *
                                               (Stiffeners.dLengthBottom - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                               / (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
        }
        else
        {
          dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSize) *
                                               (Stiffeners.dLengthBottom - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                               / (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
        }

        double dChi_p = 1.0;
        if (dLambda_p > 0.72)
          dChi_p = (dLambda_p - 0.2) / (dLambda_p * dLambda_p);

        m_dFcStRd = dChi_p * dAreaBottom * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFcStRd;
      }
    }
    
    /// <summary>
    /// Returns 0 unless diagonal stiffeners are on and set to tension. The resistance does not
    /// depend on bTopOuterBolts.
    /// </summary>
    public double FtDiagStRd
    {
      get
      {
        if (Stiffeners.bDiagStiffeners == false || Stiffeners.bTensionDiagStiffener == false)
          return m_dFtDiagStRd = 0;
        double dAreaDiag = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
        m_dFtDiagStRd = dAreaDiag * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFtDiagStRd;
      }
    }

    /// <summary>
    /// Returns the compression resistance whenever rafter stiffeners exist, whatever direction
    /// CheckRafterStiffeners chose.
    /// </summary>
    public double FcRaftStRd
    {
      get
      {
        if (Stiffeners.bRaftStiff == false)
          return m_dFcRaftStRd = 0;

        double dAreaWeb = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;

        double dLambda_p = 0;
        if (Stiffeners.bFullRaftStiff)
        {
          dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) *
                                               (Stiffeners.dLengthRafterStiff - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                               / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
        }
        else
        {
          dLambda_p = 0.932 * System.Math.Sqrt((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) *
                                               (Stiffeners.dLengthRafterStiff - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy
                                               / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
        }

        double dChi_p = 1.0;
        if (dLambda_p > 0.72)
          dChi_p = (dLambda_p - 0.2) / (dLambda_p * dLambda_p);

        m_dFcRaftStRd = dChi_p * dAreaWeb * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFcRaftStRd;
      }
    }

    /// <summary>
    /// Returns the tension resistance whenever rafter stiffeners exist, regardless of the direction
    /// chosen.
    /// </summary>
    public double FtRaftStRd
    {
      get
      {
        if (Stiffeners.bRaftStiff == false)
          return m_dFtRaftStRd = 0;

        double dAreaRaftStiff = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;
        m_dFtRaftStRd = dAreaRaftStiff * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFtRaftStRd;
      }
    }
    
    /// <summary>
    /// Returns 0 unless Morris stiffeners are on and set to tension; otherwise returns the same
    /// two-plate yield resistance as the check.
    /// </summary>
    public double FtMorrisStRd
    {
      get
      {
        if (Stiffeners.bMorrisStiffeners == false || Stiffeners.bTensionMorrisStiffener == false)
          return m_dFtMorrisStRd = 0;

        double dAreaMorris = 2 * (Stiffeners.dWidthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;
        m_dFtMorrisStRd = dAreaMorris * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFtMorrisStRd;
      }
    }

    /// <summary>
    /// Returns 0 when diagonal stiffeners are off or set to tension; otherwise returns a
    /// buckling-reduced compression resistance.
    /// </summary>
    public double FcDiagStRd
    {
      get
      {
        if (Stiffeners.bDiagStiffeners == false || Stiffeners.bTensionDiagStiffener ==  true)
          return m_dFcDiagStRd = 0;
        double dAreaDiag = 2 * (Stiffeners.dWidth- Stiffeners.dCornerSize) * Stiffeners.dThicknessDiag;
        
        double dLambda_p = 0;
        if (Stiffeners.bFullDiagStiffener)
        {
          dLambda_p = 0.932 * Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag)
            * Stiffeners.mMaterial.Fy / (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
        }
        else
        {
          dLambda_p = 0.932 * Math.Sqrt((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag)
            * Stiffeners.mMaterial.Fy / (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
        }

        double dChi_p = 1.0;
        if (dLambda_p > 0.72)
          dChi_p = (dLambda_p - 0.2) / Math.Pow(dLambda_p, 2);

        m_dFcDiagStRd = dChi_p * dAreaDiag * Stiffeners.mMaterial.Fy / m_dGammaM0;
        return m_dFcDiagStRd;
      }
    }
    
    /// <summary>
    /// Independent of the shear demand: returns the resistance whenever diagonal stiffeners exist,
    /// with the same area and angle as CheckDiagonalStiffeners.
    /// </summary>
    public double VwpDiagStRd
    {
      get
      {
        if (Stiffeners.bDiagStiffeners == false)
          return m_dVwpDiagStRd = 0;

        double dAreaDiag = 0;
        if (Stiffeners.bFullDiagStiffener)
        {
          dAreaDiag = (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
        }
        else
        {
          dAreaDiag = (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
        }

        double dSinTheta = Math.Cos(Stiffeners.dAlphaDiag);

        m_dVwpDiagStRd = 2 * dAreaDiag * Stiffeners.mMaterial.Fy * dSinTheta / (Math.Sqrt(3) * m_dGammaM0);
        return m_dVwpDiagStRd;
      }
    }

    /// <summary>
    /// Independent of the shear demand: returns the Morris shear resistance whenever Morris
    /// stiffeners exist.
    /// </summary>
    public double VwpMorrisStRd
    {
      get
      {
        if (Stiffeners.bMorrisStiffeners == false)
          return m_dVwpMorrisStRd = 0;

        double dAreaMorris = (Stiffeners.dLengthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;

        double dSinTheta = Math.Cos(Stiffeners.dAlphaMorris);
        m_dVwpMorrisStRd = 2 * dAreaMorris * Stiffeners.mMaterial.Fy * dSinTheta / (Math.Sqrt(3) * m_dGammaM0);

        return m_dVwpMorrisStRd;
      }
    }

    /// <summary>
    /// A multiplier that depends on the web plates. Without plates it is 1. Fillet-welded plates
    /// give 1.40 for material names starting with S235, S275 or S355, 1.30 for S420 or S460, and 1
    /// for any other name. Butt-welded plates give 1.50 for one plate and 2.0 for any other count.
    /// </summary>
    public double twc_WebDoublerInfluence
    {
      get 
      {
        if (Stiffeners.bWebPlates == false)
          return 1;

        if (!Stiffeners.bButtWeldWebPl)
        {
          string sMaterial = Stiffeners.mMaterial.MaterialName;
          // The match is on the start of the name, so a name such as S355JR counts as S355.
          if (sMaterial.StartsWith("S235") || sMaterial.StartsWith("S275") || sMaterial.StartsWith("S355"))
            return 1.40;

          if (sMaterial.StartsWith("S420") || sMaterial.StartsWith("S460"))
            return 1.30;
        }
        else
        {
          if (Stiffeners.nNoWebPl == 1)
            return 1.50;
          else //nNoWebPl == 2
            return 2.0;
        }
        return 1;
      }
    }

    /// <summary>
    /// Resets the cache to 0 before testing the flag, then repeats the web plate shear resistance
    /// without the demand test.
    /// </summary>
    public double VwbPlRd
    {
      get
      {
        m_dVwbPlRd = 0;
        if (Stiffeners.bWebPlates == false)
          return m_dVwbPlRd;

        double dAreaWebPl = Stiffeners.dWidthWebPl * Stiffeners.dThicknessWebPl;
        m_dVwbPlRd = Stiffeners.nNoWebPl * Stiffeners.mMaterial.Fy * dAreaWebPl / (Math.Sqrt(3) * m_dGammaM0);
        return m_dVwbPlRd;
      }
    }

    /// <summary>
    /// Inputs set by the caller, to be assigned before Check. The constructor leaves them at 0, and
    /// each demand is a design force minus its matching WcRd or WbRd resistance.
    /// </summary>
    public double Ft1Ed
    {
      get { return m_dFt1Ed; }
      set { m_dFt1Ed = value; }
    }

    public double Ft2Ed
    {
      get { return m_dFt2Ed; }
      set { m_dFt2Ed = value; }
    }

    /// <summary>
    /// Fti1Ed and Fti2Ed feed only the Morris check.
    /// </summary>
    public double Fti1Ed
    {
      get { return m_dFti1Ed; }
      set { m_dFti1Ed = value; }
    }

    public double Fti2Ed
    {
      get { return m_dFti2Ed; }
      set { m_dFti2Ed = value; }
    }

    /// <summary>
    /// The _interm pair feeds only the intermediate stiffener check.
    /// </summary>
    public double Fti1Ed_interm
    {
      get { return m_dFti1Ed_interm; }
      set { m_dFti1Ed_interm = value; }
    }

    public double Fti2Ed_interm
    {
      get { return m_dFti2Ed_interm; }
      set { m_dFti2Ed_interm = value; }
    }

    public double Ft12Ed
    {
      get { return m_dFt12Ed; }
      set { m_dFt12Ed = value; }
    }

    /// <summary>
    /// Web resistances subtracted from the matching design forces. A resistance above its force
    /// makes that excess negative, and the check is then not necessary.
    /// </summary>
    public double Ft1WcRd
    {
      get { return m_dFt1WcRd; }
      set { m_dFt1WcRd = value; }
    }

    public double Ft2WcRd
    {
      get { return m_dFt2WcRd; }
      set { m_dFt2WcRd = value; }
    }

    public double Fti1WcRd
    {
      get { return m_dFti1WcRd; }
      set { m_dFti1WcRd = value; }
    }

    public double Fti2WcRd
    {
      get { return m_dFti2WcRd; }
      set { m_dFti2WcRd = value; }
    }

    public double Fti1WcRd_interm
    {
      get { return m_dFti1WcRd_interm; }
      set { m_dFti1WcRd_interm = value; }
    }

    public double Fti2WcRd_interm
    {
      get { return m_dFti2WcRd_interm; }
      set { m_dFti2WcRd_interm = value; }
    }

    public double Ft12WcRd
    {
      get { return m_dFt12WcRd; }
      set { m_dFt12WcRd = value; }
    }

    /// <summary>
    /// Used by both the bottom stiffener and the diagonal compression demands.
    /// </summary>
    public double FcWcEd
    {
      get { return m_dFcWcEd; }
      set { m_dFcWcEd = value; }
    }

    public double FcWcRd
    {
      get { return m_dFcWcRd; }
      set { m_dFcWcRd = value; }
    }

    /// <summary>
    /// Used by the diagonal, Morris and web plate shear checks, and by every weld check for its
    /// shear excess.
    /// </summary>
    public double VWpEd
    {
      get { return m_dVWpEd; }
      set { m_dVWpEd = value; }
    }

    public double VWpRd
    {
      get { return m_dVWpRd; }
      set { m_dVWpRd = value; }
    }

    /// <summary>
    /// FtWb and FcWb values feed only the rafter stiffener check.
    /// </summary>
    public double FtWbEd
    {
      get { return m_dFtWbEd; }
      set { m_dFtWbEd = value; }
    }

    public double FtWbRd
    {
      get { return m_dFtWbRd; }
      set { m_dFtWbRd = value; }
    }

    public double FcWbEd
    {
      get { return m_dFcWbEd; }
      set { m_dFcWbEd = value; }
    }

    public double FcWbRd
    {
      get { return m_dFcWbRd; }
      set { m_dFcWbRd = value; }
    }

    #endregion

    UnitFormattableString m_UnitFormattableString;
    /// <summary>
    /// Every routine writes into this report in turn, so chapters appear in the order in which
    /// Check calls the routines.
    /// </summary>
    JointDesignReport m_Report;
    DesignSystem m_DesignSystem;

    EC3Joints m_EC3Joint;
    UnitsManager m_UM;
    /// <summary>
    /// The weld check uses its Fu and beta when its Fu is lower than the stiffener material's.
    /// </summary>
    Material m_ColumnMaterial;

    double m_dGammaM0;
    double m_dGammaMw;

    double m_dFt1Ed = 0;
    double m_dFt2Ed = 0;
    double m_dFti1Ed = 0;
    double m_dFti2Ed = 0;
    double m_dFti1Ed_interm = 0;
    double m_dFti2Ed_interm = 0;
    double m_dFt12Ed = 0;

    double m_dFt1WcRd = 0;
    double m_dFt2WcRd = 0;
    double m_dFti1WcRd = 0;
    double m_dFti2WcRd = 0;
    double m_dFti1WcRd_interm = 0;
    double m_dFti2WcRd_interm = 0;
    double m_dFt12WcRd = 0;

    double m_dFcWcEd = 0;
    double m_dFcWcRd = 0;
    
    /// <summary>
    /// Shear force in the panel
    /// </summary>
    double m_dVWpEd = 0;
    double m_dVWpRd = 0;

    double m_dFtWbEd = 0;
    double m_dFtWbRd = 0;

    double m_dFcWbEd = 0;
    double m_dFcWbRd = 0;

    /// <summary>
    /// The resistances computed last, written by both the check routines and the public getters.
    /// The diagonal check reads m_dFtStRd and m_dFcStRd.
    /// </summary>
    double m_dFtStRd = 0;
    double m_dFcStRd = 0;
    double m_dFtDiagStRd = 0;
    double m_dFcDiagStRd = 0;
    double m_dVwpDiagStRd = 0;
    double m_dFtMorrisStRd = 0;
    double m_dFtIntermStRd = 0;
    double m_dVwpMorrisStRd = 0;

    double m_dVwbPlRd = 0;

    double m_dFtRaftStRd = 0;
    double m_dFcRaftStRd = 0;

    /// <summary>
    /// True only while the intermediate stiffener weld check runs.
    /// </summary>
    bool m_bIntermWeldCheck = false;
  }
}
