/*
 * Checks a connection plate against an axial force and writes each formula, its numbers and the
 * verdict into a joint design report. The caller builds the object with the joint, check type,
 * report, bolt pattern, plate material and thickness, then fills the geometric inputs through the
 * properties before calling Check. Check adds one section heading and runs the yielding check for
 * either sign of force. For tension it adds the net-section and block-tearing checks, and for
 * compression on a gusset it adds buckling. Each check returns the CheckState from the report's
 * Inequality, and Check merges these states with bitwise OR.
 */
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using JointDesignUtils;

namespace EC3JointDesign
{
  class GussetStrengthCheck
  {
    private UnitFormattableString m_UnitFormattableString;
    private JointDesignReport m_Report;

    /// <summary>
    /// The nh and nv counts of this pattern decide whether the bolted or the weld-based width
    /// formulas apply; a zero in either count selects the weld-based ones.
    /// </summary>
    private RectangularBoltPattern m_BoltPattern;
    private DesignSystem m_DesignSystem;
    private EC3Joints m_EC3Joint;
    private eCheckType m_CheckType;
    private Material m_GussetMaterial;

    /// <summary>
    /// Multiplies every resistance, so two identical plates sharing the force double each capacity;
    /// defaults to one.
    /// </summary>
    private int m_nNumberOfIdenticalConnObjs;
    private double m_dGussetThickness;
    private double m_dDistBtwMembers;
    private double m_dGyrationRadius;
    private double m_dBucklingArea;
    private double m_dWeldLength;
    private double m_dBracingHeightAtGusset;
    private double m_dGammaM0;
    private double m_dGammaM1;
    private double m_dGammaM2;
    private double m_dNominalYieldStrength;
    private double m_dTopEdgeDistances;
    private double m_dBottomEdgeDistances;

    /// <summary>
    /// When set, BucklingHeight replaces the computed effective width in both the yielding and the
    /// net-section checks, before the width is multiplied by the thickness.
    /// </summary>
    private bool m_bUseCalculatedHeight;
    private double m_dBucklingHeight;

    public GussetStrengthCheck(EC3Joints _EC3Joint, eCheckType _CheckType, UnitsManager _UM, JointDesignReport _Report, 
                               DesignSystem _DesignSystem, RectangularBoltPattern _Pattern, Material _GussetMaterial, double _dGussetThickness)
    {
      m_EC3Joint = _EC3Joint;
      m_CheckType = _CheckType;
      m_Report = _Report;
      m_BoltPattern = _Pattern;
      // A null pattern is replaced by one built from the design system, so the checks can read nh,
      // nv and the spacings without null tests.
      if (m_BoltPattern == null)
        m_BoltPattern = new RectangularBoltPattern(_DesignSystem, 0, 0, 0.0, 2);
      m_UnitFormattableString = new UnitFormattableString(_UM);
      m_DesignSystem = _DesignSystem;
      m_GussetMaterial = _GussetMaterial;
      m_dGussetThickness = _dGussetThickness;

      // Geometric inputs start at zero and are expected to be set through the properties before
      // Check; buckling, for instance, divides by the gyration radius.
      m_nNumberOfIdenticalConnObjs = 1;
      m_dDistBtwMembers = 0.0;
      m_dGyrationRadius = 0.0;
      m_dBucklingArea = 0.0;
      m_dWeldLength = 0.0;
      m_dBracingHeightAtGusset = 0.0;
      m_dTopEdgeDistances = 0.0;
      m_dBottomEdgeDistances = 0.0;

      // Factors are read once by name: gammaM0 serves yielding and the shear part of block
      // tearing, gammaM1 serves buckling, and gammaM2 serves net-section and the tensile part of
      // block tearing.
      m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
      m_dGammaM1 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");
      m_dGammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
    }

    /// <summary>
    /// dN is positive for tension and negative for compression; anything up to 1e-6 is treated as
    /// compression. The result starts as eVerificationIsMet and each check is OR-ed into it.
    /// </summary>
    public CheckState Check(double dN)
    {
      CheckState returnCheckState = CheckState.eVerificationIsMet;

      // Check types other than these three get no section heading.
      switch (m_CheckType)
      {
        case eCheckType.kOnGusset:
          m_Report.AddSection(Prompts.Instance["JCheckGusset"]);
          break;
        case eCheckType.kOnSandwich:
          m_Report.AddSection(Prompts.Instance["JCheckSandwich"]);
          break;
        case eCheckType.kOnTabPlate:
          m_Report.AddSection(Prompts.Instance["JCheckTabPlate"]);
          break;
      }

      returnCheckState |= TensionCompressionYieldingCheck(dN);

      if (dN > 0.000001)
      {
        returnCheckState |= TensionUltimateCheck(dN);
        // Block tearing needs bolts in both directions; welded connections skip it.
        if (m_BoltPattern.nh > 0 && m_BoltPattern.nv > 0)
          returnCheckState |= BlockTearingCheck(dN);
      }
      else
      {
        // Compression buckling is checked only for a gusset and only for a nonzero force; sandwich
        // and tab plates under compression get the yielding check alone.
        if (m_CheckType == eCheckType.kOnGusset)
          if (!Utils.Equals(dN, 0.0))
            returnCheckState |= CompressionBucklingCheck(dN);
      }

      return returnCheckState;
    }

    private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }

    /// <summary>
    /// Buckling works on the magnitude of the force. With E = 210000 and fy = 235, lambda1 =
    /// pi·sqrt(893.6) ≈ 93.9.
    /// </summary>
    private CheckState CompressionBucklingCheck(double dN)
    {
      dN = Math.Abs(dN);
      m_Report.AddSubSection(Prompts.Instance["JCheck_ComprBuck"]);
      m_Report.AddParagraph(Prompts.Instance["JCheck_ComprBuck_Formula"]);
      m_Report.AddParagraph(Prompts.Instance["JCheck_ComprBuck_Formula_Extended"]);

      double dLambdaPrim = Math.PI * Math.Sqrt(m_GussetMaterial.E / m_GussetMaterial.Fy);
      // The buckling length is 0.75 times the distance between members. For example, L = 300 and i
      // = 5.77 give 225 / (5.77·93.9) ≈ 0.415.
      double dLambdaBar = 0.75 * m_dDistBtwMembers / (m_dGyrationRadius * dLambdaPrim);
      double dAlpha = AstorJointsCalculation.Instance.getImperfectionFactorAlpha("c");
      double dPhi = 0.5 * (1.0 + dAlpha * (dLambdaBar - 0.2) + dLambdaBar * dLambdaBar);
      // Chi is capped at 1. If alpha were 0.49, the example gives phi ≈ 0.639 and chi ≈ 1 / (0.639
      // + 0.486) ≈ 0.889.
      double dChi = Math.Min(1.0, 1.0 / (dPhi + Math.Sqrt(dPhi * dPhi - dLambdaBar * dLambdaBar)));

      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ComprBuck_Formula_Vals"],
                                                 dN, dChi, m_dBucklingArea, m_GussetMaterial.Fy, m_dGammaM1), ParagraphStatus.NormalStandard);

      // The resistance chi·A·fy/gammaM1 is compared with |N|.
      return m_Report.Inequality("Inequality_Force", dN, dChi * m_dBucklingArea * m_GussetMaterial.Fy / m_dGammaM1);
    }

    private CheckState BlockTearingCheck(double dN)
    {
      CheckState returnCheckState = CheckState.eVerificationIsMet;

      if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
        return returnCheckState;

      m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
      // The effective hole diameter is the bolt diameter plus the hole safety tolerance, so the
      // net areas below subtract this diameter.
      double dHoleDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;

      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula"], 1));
      m_Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Extended"]);
      // The net tension area spans the nh − 1 column gaps, less one hole per gap. For example, nh
      // = 2, spacing 60, hole 22 and t = 10 give 38·10 = 380.
      double dAnt = ((m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] - (m_BoltPattern.nh - 1) * dHoleDiameter) * m_dGussetThickness;
      double dAvt = 0;
      // The shear length runs from the first row distance through nv − 1 row spacings, less nv −
      // 0.5 holes. For example, nv = 3, rows 40 and 70 and hole 22 give (40 + 140 − 55)·10 = 1250.
      if (m_BoltPattern.nv > 1)
        dAvt = (m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] -
                (m_BoltPattern.nv - 0.5) * dHoleDiameter) * m_dGussetThickness;
      else
        dAvt = (m_BoltPattern.IntermedDistRows[0] -
                (m_BoltPattern.nv - 0.5) * dHoleDiameter) * m_dGussetThickness;

      // With more than one column there are two shear planes, so the shear area doubles.
      if (m_BoltPattern.nh > 1)
        dAvt *= 2.0;

      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Vals"], dN, m_nNumberOfIdenticalConnObjs,
                                                 m_GussetMaterial.Fu, dAnt, m_dGammaM2, m_GussetMaterial.Fy, dAvt, m_dGammaM0, Math.Sqrt(3.0)), ParagraphStatus.NormalStandard);
      // The resistance is n·(fu·Ant/gammaM2 + fy·Avt/(gammaM0·sqrt 3)).
      returnCheckState =
        m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * ((m_GussetMaterial.Fu * dAnt) / m_dGammaM2 + (m_GussetMaterial.Fy * dAvt) / (m_dGammaM0 * Math.Sqrt(3.0))));

      return returnCheckState;
    }

    private CheckState TensionUltimateCheck(double dN)
    {
      CheckState returnCheckState = CheckState.eVerificationIsMet;

      // A single-bolt pattern skips this check and returns the met state without writing to the
      // report.
      if (m_BoltPattern.nh == 1 && m_BoltPattern.nv == 1)
        return returnCheckState;

      m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
      m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);
      double dHoleDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;

      // With no bolts there are no holes to subtract.
      if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
        dHoleDiameter = 0;

      double dLnetCGuss = 0.0;
      // The effective width spreads at 30 degrees (tan = 0.577) from the first to the last bolt
      // row on both sides, added to the column span. For example, nh = 2, column 60, nv = 3, row
      // 70 and hole 22 give 60 + 161.7 − 44 = 177.7.
      switch (m_CheckType)
      {
        case eCheckType.kOnGusset:
          if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
            dLnetCGuss = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] +
                         2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(Math.PI / 6.0) -
                         m_BoltPattern.nh * dHoleDiameter;
          else
            dLnetCGuss = (m_dBracingHeightAtGusset) + 2 * m_dWeldLength * Math.Tan(Math.PI / 6.0);
          break;
        case eCheckType.kOnSandwich:
        case eCheckType.kOnTabPlate:
          // Sandwich and tab plates use the 30-degree spread only when both evT and evB exceed it.
          // Otherwise the edge distances bound the width.
          if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
          {
            if ((m_BoltPattern.evT > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] *
                  Math.Tan(Utils.DegToRad(30))) &&
                (m_BoltPattern.evB > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] *
                  Math.Tan(Utils.DegToRad(30))))
              dLnetCGuss = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + 2 * (m_BoltPattern.nv - 1) *
                           m_BoltPattern.IntermedDistRows[1] * Math.Tan(Math.PI / 6.0) - m_BoltPattern.nh * dHoleDiameter;
            else
              dLnetCGuss += (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] +
                            (m_BoltPattern.evT + m_BoltPattern.evB) - m_BoltPattern.nh * dHoleDiameter;
          }
          else
          {
            // In the welded case the spread runs over the weld length, and the top and bottom edge
            // distances cap it the same way.
            if (m_dTopEdgeDistances > m_dWeldLength * Math.Tan(Math.PI / 6.0) &&
                m_dBottomEdgeDistances > m_dWeldLength * Math.Tan(Math.PI / 6.0))
              dLnetCGuss = (m_dBracingHeightAtGusset) + 2 * m_dWeldLength * Math.Tan(Math.PI / 6.0);
            else
              dLnetCGuss = (m_dBracingHeightAtGusset) + m_dTopEdgeDistances + m_dBottomEdgeDistances;
          }
          break;
      }

      if (m_bUseCalculatedHeight)
        dLnetCGuss = m_dBucklingHeight;

      // From here on the width is an area, and the reported value is this gross net-section area.
      dLnetCGuss *= m_dGussetThickness;

      // The resistance uses 0.9 times the net area, fu and gammaM2, times the identical-object
      // count.
      double dLnet = 0.9 * dLnetCGuss;

      m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);
      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"], dN, m_nNumberOfIdenticalConnObjs,
                                                 dLnetCGuss, m_GussetMaterial.Fu, m_dGammaM2), ParagraphStatus.NormalStandard);
      returnCheckState =
        m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * dLnet * m_GussetMaterial.Fu / m_dGammaM2);

      return returnCheckState;
    }

    private CheckState TensionCompressionYieldingCheck(double dN)
    {
      CheckState returnCheckState = CheckState.eVerificationIsMet;

      // As in the ultimate check, a single-bolt pattern is skipped.
      if (m_BoltPattern.nh == 1 && m_BoltPattern.nv == 1)
        return returnCheckState;

      // The same formula covers both signs of force, so only the subsection heading depends on
      // whether dN is tension.
      if (dN > 0.000001)
        m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonYield"]);
      else
        m_Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);

      m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula"]);
      m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula_Extended"]);

      double dLvg = 0.0;
      switch (m_CheckType)
      {
        case eCheckType.kOnGusset:
          if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
            dLvg = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] +
                        2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(Utils.DegToRad(30));
          else
            dLvg = (m_dBracingHeightAtGusset) + 2 * m_dWeldLength * Math.Tan(Math.PI / 6.0);
          break;
        case eCheckType.kOnSandwich:
        case eCheckType.kOnTabPlate:
          if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
          {
            if ((m_BoltPattern.evT > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] *
                  Math.Tan(Math.PI / 6.0)) &&
                (m_BoltPattern.evB > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] *
                  Math.Tan(Math.PI / 6.0)))
              dLvg = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] +
                          2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(Math.PI / 6.0);
            else
              dLvg = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + m_BoltPattern.evT + m_BoltPattern.evB;
          }
          else
          {
            if (m_dTopEdgeDistances > m_dWeldLength * Math.Tan(Math.PI / 6.0) &&
                m_dBottomEdgeDistances > m_dWeldLength * Math.Tan(Math.PI / 6.0))
              dLvg = (m_dBracingHeightAtGusset) + 2 * m_dWeldLength * Math.Tan(Math.PI / 6.0);
            else
              dLvg = (m_dBracingHeightAtGusset) + m_dTopEdgeDistances + m_dBottomEdgeDistances;
          }
          break;

      }

      if (m_bUseCalculatedHeight)
        dLvg = m_dBucklingHeight;

      // The width becomes an area through the plate thickness.
      dLvg *= m_dGussetThickness;

      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonYield_Formula_Vals"], Math.Abs(dN), m_nNumberOfIdenticalConnObjs,
                                                 dLvg, m_GussetMaterial.Fy, m_dGammaM0), ParagraphStatus.NormalStandard);
      // |N| is compared with n·A·fy/gammaM0.
      returnCheckState =
        m_Report.Inequality("Inequality_Force", Math.Abs(dN), m_nNumberOfIdenticalConnObjs * dLvg * m_GussetMaterial.Fy / m_dGammaM0);

      return returnCheckState;
    }

    public int NumberOfIdenticalConnObjs
    {
      set { m_nNumberOfIdenticalConnObjs = value; }
      get { return m_nNumberOfIdenticalConnObjs; }
    }

    /// <summary>
    /// The distance between members feeds the buckling length in the compression check.
    /// </summary>
    public double DistBtwMembers
    {
      set { m_dDistBtwMembers = value; }
      get { return m_dDistBtwMembers; }
    }

    /// <summary>
    /// The gyration radius is the divisor in the slenderness; it must be nonzero before a gusset is
    /// checked in compression.
    /// </summary>
    public double GyrationRadius
    {
      set { m_dGyrationRadius = value; }
      get { return m_dGyrationRadius; }
    }

    /// <summary>
    /// The buckling area is the cross-section area multiplied by chi and fy in the buckling
    /// resistance.
    /// </summary>
    public double BucklingArea
    {
      set { m_dBucklingArea = value; }
      get { return m_dBucklingArea; }
    }

    /// <summary>
    /// The weld length sets the 30-degree spread in the weld-based width formulas.
    /// </summary>
    public double WeldLength
    {
      set { m_dWeldLength = value; }
      get { return m_dWeldLength; }
    }

    /// <summary>
    /// The bracing height is the base width that the weld spread or the edge distances are added
    /// to.
    /// </summary>
    public double BracingHeightAtGusset
    {
      set { m_dBracingHeightAtGusset = value; }
      get { return m_dBracingHeightAtGusset; }
    }

    public double NominalYieldStrength
    {
      set { m_dNominalYieldStrength = value; }
      get { return m_dNominalYieldStrength; }
    }

    /// <summary>
    /// The top and bottom edge distances only matter for sandwich and tab plates without bolts.
    /// </summary>
    public double TopEdgeDistances
    {
      set { m_dTopEdgeDistances = value; }
      get { return m_dTopEdgeDistances; }
    }

    public double BottomEdgeDistances
    {
      set { m_dBottomEdgeDistances = value; }
      get { return m_dBottomEdgeDistances; }
    }

    /// <summary>
    /// BucklingHeight takes effect only while UseCalculatedHeight is true.
    /// </summary>
    public double BucklingHeight
    {
      set { m_dBucklingHeight = value; }
      get { return m_dBucklingHeight; }
    }

    public bool UseCalculatedHeight
    {
      set { m_bUseCalculatedHeight = value; }
      get { return m_bUseCalculatedHeight; }
    }

  }
}
