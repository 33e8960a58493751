/*
 * These are the private strength checks for a joint where three diagonal members meet a main beam
 * through a gusset plate, with an optional end plate. Each method builds one verification object
 * from the shared joint data: profile data, materials, the design system and the force arrays for
 * one load case chosen by nTorsorsIndex. It runs the object's checks, which write to the shared
 * Report, and returns an eJointStatus. Sub-results are combined with bitwise OR. The weld methods
 * also add entries to m_WeldsThickness, but only for load case 0, so calling them for every load
 * case does not add the same weld twice.
 */
using System;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Windows.Forms;
using AxASTCONTROLSLib;
using CheckState = JointDesignUtils.CheckState;

namespace EC3JointDesign
{
  public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
  {

    #region private methods
    eJointStatus checkGussetAtColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                          TripleGussetDesign.JointFillerData fillerData, int nTorsorsIndex)
    {
      // Sum of the row spacings. The shear checker later receives it as ObjectHeight. For rows
      // {60, 70} it is 130.
      double dGussetBoltDistLeft=0;
      double dGussetThickness = 0;

      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
      {
        dGussetBoltDistLeft  += BoltPattern.IntermedDistRows[i];
      }

      // The column spacings are summed the same way. The total is passed to the ShearVerification
      // constructor in the slot that follows the bolt pattern.
      for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
      {
        dGussetThickness += BoltPattern.IntermedDistCols[i];
      }

      ShearVerification shearBracingVer = new ShearVerification(EC3Joints.TripleGusset,
                          new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                          BoltPattern, dGussetThickness, fillerData.dPlateThickness, m_PlateMaterial);

      shearBracingVer.NumberOfIdenticalConnObjs = 1;
      shearBracingVer.ShearCheckingOnMain = true;

      // A single verifier object is reused for two checks, so the order matters. The first pass
      // checks the normal force |Nc| in the other direction, on the main part. It is eccentric
      // unless bolts are created inside, meaning nCreateBoltsInside equals 1.
      shearBracingVer.IsEccentric = !(fillerData.nCreateBoltsInside == 1);
      eJointStatus eOtherDirCheckState = (shearBracingVer.CheckOnOtherDir(Math.Abs(m_dfNc[nTorsorsIndex])) == CheckState.eVerificationIsMet)
                 ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

      // For the second pass the properties are switched to the secondary side. The verifier uses
      // the joint-wide eccentricity flag and the sign of the signed shear Vc, while the magnitude
      // is checked as |Vc|.
      shearBracingVer.ObjectHeight = dGussetBoltDistLeft;
      shearBracingVer.ShearCheckingOnMain = false;
      shearBracingVer.IsEccentric = m_bIsEccentric;
      shearBracingVer.PositiveSignOfV = (m_dfVc[nTorsorsIndex] > 0);
      // Both results are ORed, so a failure in either direction is reflected in the returned
      // status.
      return (eOtherDirCheckState | (shearBracingVer.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL));
    }

    /// <summary>
    /// Checks the weld that joins the gusset to the main beam, or to the end plate when one is
    /// created. It adds a chapter to the report and records the weld thickness for load case 0.
    /// </summary>
    eJointStatus checkWeldOnGusset(JointDesignReport Report, TripleGussetDesign.JointFillerData fillerData, int nTorsorsIndex)
    {
      eJointStatus jtsGussetConn = eJointStatus.kJointStatusOK;

      // Two materials are needed, one for each joined part.
      int nProfilesCount = 2;
      Material[] materials = new Material[nProfilesCount];

      //gusset - curved beam members
      if (fillerData.nCreateEndPlatePg9 == 0)
        materials[0] = m_ProfilesData[0].Material;
      else
        materials[0] = m_EndPlateMaterial;
      // The gusset side of the weld always uses the plate material.
      materials[1] = m_PlateMaterial;

      // The weld length is the gusset length at the column minus one weld thickness at each end.
      // For a 300 length and a 5 weld this gives 290. The same value is given for all three
      // lengths of WeldInfo.
      double dWeldLength = m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh;
      WeldInfo weldInfo = new WeldInfo(2, fillerData.dBeamGussetWeldTh,
              dWeldLength,
              dWeldLength,
              dWeldLength, materials);

      WeldStrengthCheckNew weldVer = new WeldStrengthCheckNew(EC3Joints.TripleGusset,
                          new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

      //chapter 
      if (fillerData.nCreateEndPlatePg9 == 0)
        Report.AddChapter(Prompts.Instance["JCheck_GussetColumnConnection"]);
      else
        Report.AddChapter(Prompts.Instance["JCheck_GussetEndPlateConnection"]);


      Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
      // The conditions and the strength check are separate sections of the report, and both feed
      // into the status. Formula 11 receives the absolute moment, normal force and shear of this
      // load case.
      jtsGussetConn |= (eJointStatus)weldVer.CheckConditions();

      Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
      jtsGussetConn |= (eJointStatus)weldVer.CheckWeldFormula11(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]));

      // The weld name index 9 or 10 follows the same end-plate switch as the material and chapter
      // above.
      if (nTorsorsIndex == 0)
      {
        if (fillerData.nCreateEndPlatePg9 == 0)
          m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(9), Thickness = fillerData.dBeamGussetWeldTh  });
        else
          m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(10), Thickness = fillerData.dBeamGussetWeldTh  });
      }

      return jtsGussetConn;
    }

    /// <summary>
    /// Checks the welds between the beam and the end plate. Top and bottom welds run across the
    /// plate width. Side welds are checked only when the plate is narrower than the beam by enough
    /// to leave room for them.
    /// </summary>
    eJointStatus checkWeldOnEndPlate(JointDesignReport Report, TripleGussetDesign.JointFillerData fillerData, int nTorsorsIndex)
    {
      eJointStatus jtsGussetConn = eJointStatus.kJointStatusOK;

      // top and bottom
      double dEndPlateLength = 0; // vertical direction
      double dEndPlateWidth = 0;  // horizontal direction
      // The layout codes choose the plate length. Code 0 uses the gusset length, code 1 uses the
      // table value, and any other code adds both height offsets to the gusset length. For example
      // 300 + 20 + 30 = 350.
      if (fillerData.nHeightLayoutPg9 == 0) // same as beam (unwelded)
        dEndPlateLength = m_dGussetLengthAtColumn;
      else if (fillerData.nHeightLayoutPg9 == 1) // table height
        dEndPlateLength = fillerData.dHeightPg9;
      else // between beams profile
        dEndPlateLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;


      double beamProfileWidth = 0;
      bool new_bFlag3;
      // The rotation flag chooses which beam dimension lies across the end plate: the width W
      // normally, or the depth H when the flag is set.
      Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, (m_joint.InputObjects[1] as IBeam), out new_bFlag3, true);
      if (!new_bFlag3)
        beamProfileWidth = m_ProfilesData[0].W; // beam width
      else
        beamProfileWidth = m_ProfilesData[0].H; // beam depth

      if (fillerData.nWidthLayoutPg9 == 0) // same as beam (unwelded)
        dEndPlateWidth = beamProfileWidth;
      else if (fillerData.nWidthLayoutPg9 == 1) // table width
        dEndPlateWidth = Math.Min( beamProfileWidth, fillerData.dWidthPg9);
      else // left / right offsets
      {
        // The offsets narrow the plate. Only positive offsets are subtracted, so zero or negative
        // ones leave the full width. For 200 with offsets 20 and 30 the width is 150.
        dEndPlateWidth = beamProfileWidth;
        if (fillerData.dWidthOffset1Pg9 > 0)
          dEndPlateWidth -= fillerData.dWidthOffset1Pg9;
        if (fillerData.dWidthOffset2Pg9 > 0)
          dEndPlateWidth -= fillerData.dWidthOffset2Pg9;
      }


      // The same end deduction as for the gusset weld: 150 - 2*5 = 140.
      double dWeldLength = dEndPlateWidth - 2 * fillerData.dBeamGussetWeldTh;
      WeldInfo weldInfo = new WeldInfo(1, fillerData.dBeamGussetWeldTh, dWeldLength, dWeldLength, dWeldLength,
        new Material[] { m_ProfilesData[0].Material, m_EndPlateMaterial });

      WeldStrengthCheckNew weldVer = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

      // When the width leaves no positive weld length, the top and bottom welds are skipped. They
      // are then neither reported nor recorded.
      if (dWeldLength > 1e-06) // upper welds applied
      {
        Report.AddSection(Prompts.Instance["JCheck_WeldTopAndBottom"]);

        Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
        jtsGussetConn |= weldVer.CheckConditions();

        Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
        double dLength = dEndPlateLength;
        // Formula 3 receives the absolute moment but the signed normal force, together with the
        // plate length.
        jtsGussetConn |= weldVer.CheckWeldFormula3(Math.Abs(m_dfMc[nTorsorsIndex]), m_dfNc[nTorsorsIndex], dLength);


        if (nTorsorsIndex == 0)
        {
          m_WeldsThickness.Add(new WeldInfo()
          {
            Name = AstorJointsCalculation.Instance.getWeldName(11),
            Thickness = fillerData.dBeamGussetWeldTh 
          });
        }
      }

      // side welds if the endplate is not centered
      if (Math.Abs(dEndPlateWidth - beamProfileWidth) / 2 > 1.5 * fillerData.dBeamGussetWeldTh) // endplate is not centered        
      {
        // The side welds run along the plate length and are checked against |Vc| only. WeldInfo
        // and the verifier are rebuilt for these new lengths.
        dWeldLength = dEndPlateLength - 2 * fillerData.dBeamGussetWeldTh;
        weldInfo = new WeldInfo(2, fillerData.dBeamGussetWeldTh, dWeldLength, dWeldLength, dWeldLength,
          new Material[] { m_ProfilesData[0].Material, m_EndPlateMaterial });

        weldVer = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units),
          Report, m_DesignSystem, weldInfo);

        Report.AddSection(Prompts.Instance["JCheck_WeldSides"]);

        Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
        jtsGussetConn |= weldVer.CheckConditions();

        Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
        jtsGussetConn |= weldVer.CheckWeldFormula4(Math.Abs(m_dfVc[nTorsorsIndex]));
      }

      return jtsGussetConn;
    }


    /**
     * Check the end plate thickness
     */
    eJointStatus checkEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern,
            TripleGussetDesign.JointFillerData fillerData, int nTorsorsIndex)
    {
      // The row spacings are summed as the horizontal bolt distance and passed to the shear check
      // along with the end plate thickness and material.
      double dBoltsDistHor = 0;

      for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
      {
        dBoltsDistHor += BoltPattern.IntermedDistRows[i];
      }

      ShearVerification shearBracingVer = new ShearVerification(EC3Joints.TripleGusset,
                          new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                          dBoltsDistHor, fillerData.dThicknessPg9, m_EndPlateMaterial);


      // orizontal direction
      shearBracingVer.NumberOfIdenticalConnObjs = 1;
      shearBracingVer.ShearCheckingOnMain = true;

      // Only the shear |Vc| is checked here, on the main side. Any result other than
      // eVerificationIsMet fails the check directly.
      if (shearBracingVer.Check(Math.Abs(m_dfVc[nTorsorsIndex])) != CheckState.eVerificationIsMet)
        return eJointStatus.kJointStatusVERIFICATION_FAIL;

      return eJointStatus.kJointStatusOK;
    }

    /**
     * @func checkBoltsOnEndPlate
     */
    eJointStatus checkBoltsOnEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern,
            TripleGussetDesign.JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
    {
      // Checks the bolts that connect the plate to the main beam for the normal and shear forces
      // of the column connection.
      eJointStatus jtsRes = eJointStatus.kJointStatusOK;

      double[] dPlatesThickness = new double[2]; // 1st plate and beam (with the lowest thickness)
      double[] dPlatesYieldStrength = new double[2]; // 1st plate and beam

      // Index 0 is the plate. Index 1 is the beam part the bolts pass through: the web tw when the
      // rotation flag is set, otherwise the flange tf.
      dPlatesThickness[0] = fillerData.dPlateThickness;

      bool new_bFlag3;
      Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam ,
       (m_joint.InputObjects[1] as IBeam), out new_bFlag3, true);
      if (new_bFlag3)
        dPlatesThickness[1] = m_ProfilesData[0].tw;
      else
        dPlatesThickness[1] = m_ProfilesData[0].tf;

      // The ultimate strength Fu of each material is what fills this array.
      dPlatesYieldStrength[0] = m_PlateMaterial.Fu;
      dPlatesYieldStrength[1] = m_ProfilesData[0].Material.Fu;


      BoltStrengthCheck boltVer = new BoltStrengthCheck(EC3Joints.TripleGusset, // joint info
                      new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                    BoltPattern, dPlatesThickness, dPlatesYieldStrength);

      // Every edge offset is zeroed except the second left and right entries, which take the
      // caller's offsets. The bottom offsets have three entries to clear.
      boltVer.BoltVerticalTopOffset[0] = 0;
      boltVer.BoltVerticalTopOffset[1] = 0;

      boltVer.BoltVerticalBottomOffset[0] = 0;
      boltVer.BoltVerticalBottomOffset[1] = 0;
      boltVer.BoltVerticalBottomOffset[2] = 0;

      boltVer.BoltHorizontalLeftOffset[0] = 0;
      boltVer.BoltHorizontalLeftOffset[1] = dLeftOffset;

      boltVer.BoltHorizontalRightOffset[0] = 0;
      boltVer.BoltHorizontalRightOffset[1] = dRightOffset;

      boltVer.ThreadCondition = m_BoltThreadCondition;

      boltVer.BoltStandard = fillerData.sBoltsStandard;
      boltVer.BoltMaterial = fillerData.sBoltsMaterial;
      boltVer.NumberOfIdenticalConnObjs = 1;
      boltVer.SlottedHoles = fillerData.nSlottedParts;
      boltVer.SlottedDirection = fillerData.nSlotDirection;
      boltVer.BoltCheckingOnMain = true;
      boltVer.BoltPositionForGussetJoints = 2;

      boltVer.StandardEN = m_StandardEN;
      boltVer.Steel = m_Steel;

      // For section shape "F" the profile width stands in for the web thickness.
      if (m_ProfilesData[1].SectionShape == "F")
        boltVer.BeamWebThickness = m_ProfilesData[1].W;
      else
        boltVer.BeamWebThickness = m_ProfilesData[1].tw;

      double dMain = 0;
      // The main force argument is zero. The normal and shear forces are passed as magnitudes.
      jtsRes |= (boltVer.Check(dMain, Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

      // The combined shear and tension check runs only when Nc is positive. It receives the signed
      // forces and a zero third argument.
      if (m_dfNc[nTorsorsIndex] > 0) // interaction
      {
        jtsRes |= (boltVer.BoltShearAndTensionVerification(m_dfNc[nTorsorsIndex], m_dfVc[nTorsorsIndex], 0) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      }

      return jtsRes;
    }

    /**
    * @func checkGusset
    */
    eJointStatus checkGusset(JointDesignReport Report, RectangularBoltPattern BoltPattern,
            TripleGussetDesign.JointFillerData fillerData,
            double dWeldLengthTop, double dWeldLengthBottom,
            double dDistBtwBeams, int nTorsorsIndex, int nDiagIndex, IAugPolygon3d gussetPlatePoly)
    {
      // Checks the gusset plate where diagonal nDiagIndex attaches, covering strength and, under
      // compression, buckling.
      eJointStatus jtsGussetAtBracing = eJointStatus.kJointStatusOK;

      // The row spacings of the shared bolt pattern are reversed in place for the gusset check and
      // reversed back before returning. An exception thrown between the two calls would leave them
      // reversed for the caller.
      Array.Reverse(BoltPattern.IntermedDistRows);

      // vertical direction
      GussetStrengthCheck gussetVB = new GussetStrengthCheck(EC3Joints.TripleGusset, eCheckType.kOnGusset,
                      new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                                                  m_PlateMaterial, fillerData.dPlateThickness);
      // Two gusset plates count as identical connected objects when nGussetPlCentered is 2.
      gussetVB.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered==2) ? 2 : 1;
      gussetVB.DistBtwMembers = dDistBtwBeams;

      // geometry
      bool new_bFlag3;
      // The rotation of the diagonal relative to the main beam decides whether its width W or its
      // depth H lies along the gusset.
      Utils.isMainBeamRotated((m_joint.InputObjects[nDiagIndex] as IBeam) ,
       (m_joint.InputObjects[0] as IBeam), out new_bFlag3, true);
      if (new_bFlag3)
        gussetVB.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].W;
      else
        gussetVB.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].H;

      if (BoltPattern.nh == 0 || BoltPattern.nh == 0)
      {
        // Here the weld length given to the checker is the mean of the top and bottom lengths.
        gussetVB.WeldLength = (dWeldLengthTop + dWeldLengthBottom)/2.0;
      }

      // euristic check only (ESDEP lec. 19 Assumptions in the Analysis of Plane Slotted Truss Gusset Connections)
      /* N =  on the base on given efforts in each beam, must be checked:
      *  1) section strength
      *  2) block tearing / moment resistance of net section (tension part);
      *  3) compression buckling resistance of gusset plate
      */

      IPlane plXZ;
      IPoint3d startBeamAxisProjected;
      IVector3d normalDir, beamAxis;
      double dPlaneZ;
      // The beam start point and the caller's gusset polygon are both projected in place onto the
      // returned plane. The caller's polygon stays projected after the call.
      getInfos(fillerData, nDiagIndex, out beamAxis, out normalDir, out startBeamAxisProjected, out plXZ, out dPlaneZ);
      startBeamAxisProjected.orthoProject(plXZ);
      gussetPlatePoly.orthoProject(plXZ);

      // buckling length without stiffeners
      CalculateBuckingHeight(fillerData, BoltPattern, ref gussetVB, startBeamAxisProjected, normalDir, beamAxis, dPlaneZ,
        gussetPlatePoly, false);

      // additional buckling verification
      // with any stiffness plates 
      double dBuckLengthWithStiffeners = CalculateBuckingHeight(fillerData, BoltPattern, ref gussetVB, startBeamAxisProjected, normalDir,
                                  beamAxis, dPlaneZ, gussetPlatePoly,true);



      /**
      * buckling only in the case of compression loads
     */
      if ((nDiagIndex == 1 && m_dfN1[nTorsorsIndex] < -1e-06)
        || (nDiagIndex == 2 && m_dfN2[nTorsorsIndex] < -1e-06)
        || (nDiagIndex == 3 && m_dfN3[nTorsorsIndex] < -1e-06))
      {

        double dComputedWidth = 0, dLugsWidth = 0;

        getStiffenerWidth(fillerData, 1, out dComputedWidth, out dLugsWidth);
        

        // if the beam is rotated of 90°, computed width is lugs width - beam thickness
        bool bMainBeamRotated;
        Utils.isMainBeamRotated((m_joint.InputObjects[0] as IBeam) ,
         (m_joint.InputObjects[1] as IBeam), out bMainBeamRotated, true);
        double dArea;
        // Both widths lose the main beam flange thickness and are clamped at zero. With tf 15, a
        // computed width of 120 becomes 105 and a lugs width of 10 becomes 0.
        if (bMainBeamRotated)
        {
          double dBeamThickness = m_ProfilesData[0].tf;
          dComputedWidth = Math.Max(0, dComputedWidth - dBeamThickness);
          dLugsWidth = Math.Max(0, dLugsWidth - dBeamThickness);
        }

        gussetVB.GyrationRadius = JointDesignUtils.Utils.getGyrationRadiusAndBucklingArea(dBuckLengthWithStiffeners, fillerData.dPlateThickness,
            dComputedWidth, dLugsWidth, fillerData.dStiffThickness, out dArea);
        gussetVB.BucklingArea = dArea;
      }


      // The diagonal's signed force is passed, so the checker receives its sign. Any index other
      // than 1 or 2 is treated as diagonal 3.
      if (nDiagIndex == 1)
        jtsGussetAtBracing |= (gussetVB.Check(m_dfN1[nTorsorsIndex])
                                        == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      else if (nDiagIndex == 2)
        jtsGussetAtBracing |= (gussetVB.Check(m_dfN2[nTorsorsIndex])
                                        == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      else//if(nDiagIndex==3)
        jtsGussetAtBracing |= (gussetVB.Check(m_dfN3[nTorsorsIndex])
                                        == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

      Array.Reverse(BoltPattern.IntermedDistRows);
      return jtsGussetAtBracing;
    }

    
    /**
     * @func checkBracing
     */
    eJointStatus checkBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern,
      TripleGussetDesign.JointFillerData fillerData, int nTorsorsIndex, int nDiagIndex)
    {
      eJointStatus jtsBracing = eJointStatus.kJointStatusOK;

      bool new_bFlag3;
      Utils.isMainBeamRotated((m_joint.InputObjects[nDiagIndex] as IBeam) ,
       (m_joint.InputObjects[0] as IBeam), out new_bFlag3, true);

      BracingStrengthCheck bracingVer = new BracingStrengthCheck(EC3Joints.TripleGusset,
                          new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                          m_ProfilesData[nDiagIndex], m_ProfilesData[nDiagIndex].Material);
      // Integer division of the input count minus the main beam. Seven input objects give 2
      // identical objects, and four give 1.
      bracingVer.NumberOfIdenticalConnObjs = ((m_joint.InputObjects.Count - 1) / 3);
      // When the rotation flag is set, the flange thickness tf and width W face the gusset.
      // Otherwise the web thickness tw and depth H do.
      if (new_bFlag3) // beam flange
      {
        bracingVer.BracingThicknessAtGusset = m_ProfilesData[nDiagIndex].tf;
        bracingVer.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].W;
      }
      else
      {
        bracingVer.BracingThicknessAtGusset = m_ProfilesData[nDiagIndex].tw;
        bracingVer.BracingHeightAtGusset = m_ProfilesData[nDiagIndex].H;
      }

      // As in checkGusset, the signed force of the selected diagonal is checked. Any index other
      // than 1 or 2 falls through to diagonal 3.
      if (nDiagIndex == 1)
        jtsBracing |= (bracingVer.Check( m_dfN1[nTorsorsIndex])
                                      == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      else if (nDiagIndex == 2)
        jtsBracing |= (bracingVer.Check(m_dfN2[nTorsorsIndex])
                                        == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      else//if(nDiagIndex==3)
        jtsBracing |= (bracingVer.Check( m_dfN3[nTorsorsIndex])
                                        == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

      return jtsBracing;
    }

    /// <summary>
    /// Checks the welds between diagonal nDiagIndex and the gusset plate, with a chapter in the
    /// report numbered by the diagonal.
    /// </summary>
    eJointStatus checkWeldOnBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern,
      TripleGussetDesign.JointFillerData fillerData,
      double dWeldLengthTop, double dWeldLengthBottom, double dEdgeDistTop, double dEdgeDistBottom, int nTorsorsIndex, int nDiagIndex)
    {
      eJointStatus jtsGussetConn = eJointStatus.kJointStatusOK;
      double dProfThickness = 0;

      ((m_joint.InputObjects[nDiagIndex]) as IBeam).getProfType();
      bool bUnSymmetricPolygon = true;

      // The weld is treated as symmetric, with both sides welded, when the section shape is "W" or
      // when nGussetPlCentered is 1.
      bUnSymmetricPolygon = m_ProfilesData[nDiagIndex].SectionShape != "W" && fillerData.nGussetPlCentered != 1;

      int nProfilesCount = 2;
      Material[] materials = new Material[nProfilesCount];
      materials[0] = m_ProfilesData[nDiagIndex].Material;
      materials[1] = m_PlateMaterial;

      double[] dThicknesses = new double[] { fillerData.dDiagGussetWeldTh1, fillerData.dDiagGussetWeldTh2, fillerData.dDiagGussetWeldTh3 };
      // nDiagIndex must be 1, 2 or 3 to select a weld thickness from this array.
      dProfThickness = dThicknesses[nDiagIndex - 1];

      // With nGussetPlCentered equal to 1 both lengths are doubled. Each length then loses two
      // weld thicknesses. For top 100, bottom 80 and thickness 4 this gives 192 and 152, and
      // WeldInfo receives 152, 152, 192.
      if (fillerData.nGussetPlCentered == 1) // two lenghts
      {
        dWeldLengthTop *= 2;
        dWeldLengthBottom *= 2;
      }

      dWeldLengthTop -= 2 * dProfThickness;
      dWeldLengthBottom -= 2 * dProfThickness;
      WeldInfo weldInfo = new WeldInfo(1, dProfThickness,
              Math.Min(dWeldLengthTop, dWeldLengthBottom), Math.Min(dWeldLengthTop, dWeldLengthBottom),
                        Math.Max(dWeldLengthTop, dWeldLengthBottom), materials);

      WeldStrengthCheckNew weldVer = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);
      // Any nonzero nGussetPlCentered counts two identical connections.
      weldVer.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered >= 1) ? 2 : 1;

      //chapter
      Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], nDiagIndex));


      Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
      jtsGussetConn |= weldVer.CheckConditions();

      Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

      // By default only the top weld enters the formula, with two welds per side. In the symmetric
      // case the bottom entry is filled in and the per-side count drops to 1.
      double[] dEdgeDistances = new double[] { dEdgeDistTop, 0 };
      double[] dWeldLengths = new double[] { dWeldLengthTop, 0 };
      double[] dThicknesses2 = new double[] { dProfThickness, 0 };
      int nOnSidePl = 2;

      if (!bUnSymmetricPolygon) // both side welded
      {
        dEdgeDistances[1] = dEdgeDistBottom;
        dWeldLengths[1] = dWeldLengthBottom;
        dThicknesses2[1] = dProfThickness;
        nOnSidePl = 1;
      }

      // Formula 10 takes the absolute force of the selected diagonal and that diagonal's stored
      // height at the gusset.
      if (nDiagIndex == 1)
        jtsGussetConn |= weldVer.CheckWeldFormula10(Math.Abs(m_dfN1[nTorsorsIndex]), dThicknesses2, dWeldLengths, dEdgeDistances, new int[] { nOnSidePl, nOnSidePl }, m_dDiag1HeightAtGusset);
      else if (nDiagIndex == 2)
        jtsGussetConn |= weldVer.CheckWeldFormula10(Math.Abs(m_dfN2[nTorsorsIndex]), dThicknesses2, dWeldLengths, dEdgeDistances, new int[] { nOnSidePl, nOnSidePl }, m_dDiag2HeightAtGusset);
      else
        jtsGussetConn |= weldVer.CheckWeldFormula10(Math.Abs(m_dfN3[nTorsorsIndex]), dThicknesses2, dWeldLengths, dEdgeDistances, new int[] { nOnSidePl, nOnSidePl }, m_dDiag3HeightAtGusset);

      if (nTorsorsIndex == 0)
      {
        // The weld name template is formatted with the diagonal number, so each diagonal gets its
        // own entry.
        m_WeldsThickness.Add(new WeldInfo() { Name = GenericString.Format(AstorJointsCalculation.Instance.getWeldName(8), nDiagIndex),
            Thickness = dProfThickness  });
      }

      return jtsGussetConn;
    }

    /**
     * @func checkBolts
     **/
    eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                TripleGussetDesign.JointFillerData fillerData,
                                int nTorsorsIndex, int nDiagIndex)
    {
      eJointStatus jtsRes = eJointStatus.kJointStatusOK;

      double[] dPlatesThickness = new double[2];
      double[] dPlatesYieldStrength = new double[2];

      dPlatesThickness[0] = fillerData.dPlateThickness;

      bool new_bFlag3;
      Utils.isMainBeamRotated((m_joint.InputObjects[nDiagIndex] as IBeam) ,
       (m_joint.InputObjects[0] as IBeam), out new_bFlag3, true);
      // The thickness on the member side depends on rotation and shape. Section shape "F" uses W
      // or H. Other shapes use the web tw, or the flange tf when the rotation flag is set.
      if (!new_bFlag3)
      {
        if (m_ProfilesData[nDiagIndex].SectionShape == "F")
          dPlatesThickness[1] = m_ProfilesData[nDiagIndex].W;
        else
          dPlatesThickness[1] = m_ProfilesData[nDiagIndex].tw;
      }
      //rotated by 90
      else
      {
        if (m_ProfilesData[nDiagIndex].SectionShape == "F")
          dPlatesThickness[1] = m_ProfilesData[nDiagIndex].H;
        else
          dPlatesThickness[1] = m_ProfilesData[nDiagIndex].tf;
      }

      dPlatesYieldStrength[0] = m_PlateMaterial.Fu;
      dPlatesYieldStrength[1] = m_ProfilesData[nDiagIndex].Material.Fu;


      BoltStrengthCheck boltVer = new BoltStrengthCheck(EC3Joints.DoubleGusset, // joint info
                      new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                      BoltPattern, dPlatesThickness, dPlatesYieldStrength);

      // The shear planes are the larger of the input count per group of three and the plate count.
      // For four inputs with nGussetPlCentered equal to 2 this gives max(1, 2) = 2.
      boltVer.NumberOfShearPlanes = Math.Max(((m_joint.InputObjects.Count - 1) / 3), ((fillerData.nGussetPlCentered == 2) ? 2 : 1));
      boltVer.ThreadCondition = m_BoltThreadCondition;

      boltVer.BoltStandard = fillerData.sGDBoltsStandard;
      boltVer.BoltMaterial = fillerData.sGDBoltsMaterial;
      boltVer.NumberOfIdenticalConnObjs = 1;
      boltVer.SlottedHoles = 0; // all plates are non slotted for this design

      boltVer.BoltCheckingOnMain = true;
      if (m_ProfilesData[nDiagIndex].SectionShape == "F")
      {
        boltVer.SecBeamFlange = 0.0;
        boltVer.BeamWebThickness = m_ProfilesData[nDiagIndex].W;
      }
      else
      {
        boltVer.SecBeamFlange = m_ProfilesData[nDiagIndex].tf;
        boltVer.BeamWebThickness = m_ProfilesData[nDiagIndex].tw;
      }

      // The summed thicknesses double for two gusset plates on the plate side. On the beam side
      // they double for shapes "H" and "O".
      boltVer.TiSum_OnPlate = ((fillerData.nGussetPlCentered == 2) ? 2 : 1) * fillerData.dPlateThickness;
      if (m_ProfilesData[nDiagIndex].SectionShape == "H" || m_ProfilesData[nDiagIndex].SectionShape == "O")
        boltVer.TiSum_OnBeam = 2 * dPlatesThickness[1];
      else
        boltVer.TiSum_OnBeam = dPlatesThickness[1];
      boltVer.BoltPositionForGussetJoints = 0;

      boltVer.BeamIndex = nDiagIndex;

      boltVer.StandardEN = m_StandardEN;
      boltVer.Steel = m_Steel;

      // Only the absolute axial force of the diagonal is checked. The main and third arguments are
      // zero.
      if (nDiagIndex == 1)
        jtsRes |= (boltVer.Check(0, Math.Abs(m_dfN1[nTorsorsIndex]), 0) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      else if (nDiagIndex == 2)
        jtsRes |= (boltVer.Check(0, Math.Abs(m_dfN2[nTorsorsIndex]), 0) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
      else
        jtsRes |= (boltVer.Check(0, Math.Abs(m_dfN3[nTorsorsIndex]), 0) == CheckState.eVerificationIsMet) ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;

      return jtsRes;
    }
    #endregion
  }
}
