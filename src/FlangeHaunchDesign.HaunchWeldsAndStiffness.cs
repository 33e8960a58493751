/*
 * Runs three checks of a flange-haunch joint for one load case: the haunch and rafter strength
 * check, the weld checks, and the rotational stiffness check. The load case is chosen by
 * nTorsorsIndex, which indexes the member force arrays m_dfM, m_dfN, m_dfV, m_dfN_proj and
 * m_dfV_proj. checkWelds takes the haunch flange forces and beta that checkHaunchAndRafter returns
 * through its out parameters. The two private helpers compute weld lengths from fillerData and
 * cached section geometry. Shared state is touched too: weld thicknesses are recorded only for
 * load case 0, and each stiffness check appends its diagram values. checkRotationalStiffness
 * briefly flips m_dfM and reverses the bolt pattern rows, then undoes both before it returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;


using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using AstDocReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    #region COM class for FlangeHaunch

    //NOTE: by design the first interface is the [default] for COM client.
    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        #region Private methods

        /// <summary>
        /// Builds a HaunchAndRafterStrengthCheck from the haunch geometry and runs it for one load
        /// case. It returns the check status and hands back beta plus the smaller of the top and
        /// bottom values of each haunch flange force.
        /// </summary>
        private eJointStatus checkHaunchAndRafter(JointDesignReport Report, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, out double dFfHEd_sloped, out double dFfHEd, out double dFfBEd_sloped, out double dBeta, int nTorsorsIndex)
        {
            // A haunch type of 0 skips the check: every output is zero and the status is OK.
            // checkWelds tests the same field, so its haunch-weld part is skipped as well.
            if (fillerData.nHaunchType == 0)
            {
                dFfHEd_sloped = 0.0;
                dFfHEd = 0.0;
                dFfBEd_sloped = 0.0;
                dBeta = 0.0;
                return eJointStatus.kJointStatusOK;
            }

            double dAlpha = 0.0;
            double dLHaunch = 0.0;
            // Fills alpha, the haunch length and the out parameter dBeta. dBeta is also returned
            // to the caller unchanged.
            getHaunchStrengthCheckData(fillerData, out dAlpha, out dBeta, out dLHaunch);

            //Haunch flange data
            var dHaunchFlangePlateThickness = 0.0;
            var dHaunchPlateFlange = 0.0;
            var dHaunchPlateWidth = 0.0;
            // For haunch type 1 on a secondary beam that is not a template, the dimensions come
            // from a profile built from sHaunchClass/sHaunchSection. The profile's web thickness
            // goes into dHaunchFlangePlateThickness, and that value later feeds the Web
            // properties.
            if (fillerData.nHaunchType == 1 && !((IBeam)m_joint.InputObjects[1]).IsKindOf(eClassType.kTemplateClass))
            {
                IProfType mProfType = ((IBeam)m_joint.InputObjects[1]).getProfType();
                mProfType.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                dHaunchFlangePlateThickness = mProfType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
                dHaunchPlateFlange = mProfType.getGeometricalData(eProfCommonData.PCD_ProfTFlange);
                dHaunchPlateWidth = mProfType.getGeometricalData(eProfCommonData.kWidth);
            }
            else
            {
                // Otherwise the plate dimensions come straight from fillerData. The web plate
                // thickness again lands in dHaunchFlangePlateThickness, and the flange plate
                // thickness lands in dHaunchPlateFlange.
                dHaunchFlangePlateThickness = fillerData.dHaunchWebPlateThickness;
                dHaunchPlateFlange = fillerData.dHaunchFlangePlateThickness;
                dHaunchPlateWidth = fillerData.dHaunchFlangePlateWidth;
            }

            // The checker works on the secondary beam's section data (profile index 1) and its
            // material, along with the haunch material.
            HaunchAndRafterStrengthCheck haunchCheckNew = new HaunchAndRafterStrengthCheck(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_ProfilesData[1], m_HaunchMaterial, m_ProfilesData[1].Material);

            haunchCheckNew.BeamWeldThickness = fillerData.dWeldHaunchRafter;
            haunchCheckNew.SecBeamFlange = m_dSecBeamFlangeThick;
            haunchCheckNew.SecBeamHeight = m_dSecBeamHeight;
            haunchCheckNew.ColumnHeight = m_ProfilesData[0].H;
            // The additional plate thickness is only passed on when the flag equals 1; any other
            // value leaves the checker's default in place.
            if (fillerData.nAdditionalPlateUnderHaunch == 1)
            {
                haunchCheckNew.AdditionalPlateThickness = fillerData.dAdditionalPlateThickness;
            }
            // Only one side of the checker is filled. When the haunch direction differs from the
            // world Z axis the haunch is described as a top haunch; otherwise it is described as a
            // bottom haunch.
            if (!m_bHaunchDirSameAsZWCS)
            {
                haunchCheckNew.TopHaunch = true;
                haunchCheckNew.TopHaunchFlange = dHaunchPlateFlange;
                haunchCheckNew.TopHaunchHeight = m_dHaunchHeight;
                haunchCheckNew.TopHaunchLength = dLHaunch;
                haunchCheckNew.TopHaunchWeb = dHaunchFlangePlateThickness;
                haunchCheckNew.TopHaunchWidth = dHaunchPlateWidth;
                haunchCheckNew.AlphaTop = dAlpha;
                haunchCheckNew.BetaTop = dBeta;
            }
            else
            {
                haunchCheckNew.BottomHaunch = true;
                haunchCheckNew.BottomHaunchFlange = dHaunchPlateFlange;
                haunchCheckNew.BottomHaunchHeight = m_dHaunchHeight;
                haunchCheckNew.BottomHaunchLength = dLHaunch;
                haunchCheckNew.BottomHaunchWeb = dHaunchFlangePlateThickness;
                haunchCheckNew.BottomHaunchWidth = dHaunchPlateWidth;
                haunchCheckNew.AlphaBottom = dAlpha;
                haunchCheckNew.BetaBottom = dBeta;
            }
            haunchCheckNew.StiffenerInspector = stiffenerInspector;
            haunchCheckNew.HaunchFlangeMissing = m_bFlangeHaunchMissing;
            //Do check
            eJointStatus haunchStatus = haunchCheckNew.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfN_proj[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            // Any check result other than eVerificationIsMet maps to VERIFICATION_FAIL. Each
            // returned force is the Math.Min of the checker's top and bottom values.
            dFfHEd_sloped = Math.Min(haunchCheckNew.FfHEd_sloped_top, haunchCheckNew.FfHEd_sloped_bottom);
            dFfHEd = Math.Min(haunchCheckNew.FfHEd_top, haunchCheckNew.FfHEd_bottom);
            dFfBEd_sloped = Math.Min(haunchCheckNew.FfBEd_sloped_top, haunchCheckNew.FfBEd_sloped_bottom);
            return haunchStatus;
        }
        /// <summary>
        /// Checks the rafter flange weld, the rafter web weld and, when a haunch exists, the haunch
        /// welds for one load case. Each status is merged with bitwise OR, so later results do not
        /// overwrite earlier ones.
        /// </summary>
        private eJointStatus checkWelds(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dFfHEd_sloped, double dFfHEd, double dFfBEd_sloped, double dBeta, int nTorsorsIndex)
        {
            eJointStatus apexWeldStatus = eJointStatus.kJointStatusOK;

            double dWeldLengthOnWeb, dWeldLengthOnFlangeTop, dWeldLengthOnFlangeBottom;
            // Only the web length is used below. It arrives already doubled for both sides of the
            // web.
            getWeldLengths(fillerData, BoltPattern, out dWeldLengthOnWeb, out dWeldLengthOnFlangeTop, out dWeldLengthOnFlangeBottom);

            //check weld on flange
            WeldInfo weldInfo = new WeldInfo(1, fillerData.dWeldRafterFlange,
                (IBeam)m_joint.InputObjects[1], new Material[] { m_ProfilesData[1].Material, m_PlateMaterial, m_HaunchMaterial }, eBeamEffectiveLength.kFlange);
            // The flange weld is described from the secondary beam's flange effective length. The
            // materials are the rafter, the end plate and the haunch.
            WeldStrengthCheckNew weldCheckNew = new WeldStrengthCheckNew(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_Flange"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            apexWeldStatus |= weldCheckNew.CheckConditions();
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            // The flange weld formula uses the absolute moment and the projected axial force, so a
            // negative bending moment is checked the same as a positive one.
            apexWeldStatus |= weldCheckNew.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN_proj[nTorsorsIndex], getHf(fillerData));
            // Thicknesses are recorded only for load case 0. This keeps one entry per weld in
            // m_WeldsThickness instead of one per load case.
            if (nTorsorsIndex == 0)
            {
                //save thickness for drawings
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int)AstorJointsCalculation.AstorWeldTypes.kAstorJointAdditionalWeld1Flange_Rafter), Thickness = fillerData.dWeldRafterFlange });
            }

            //check weld on web
            double dWeldOnWeb = dWeldLengthOnWeb / 2.0 - 2.0 * m_ProfilesData[1].R - 2.0 * fillerData.dWeldRafterWeb;

            // Per-side web weld length: half the doubled length, minus twice the root radius and
            // twice the weld thickness. For example, 600 with R = 15 and a 5 mm weld gives 300 −
            // 30 − 10 = 260.
            weldInfo = new WeldInfo(2, fillerData.dWeldRafterWeb, dWeldOnWeb, dWeldOnWeb, dWeldOnWeb, new Material[] { m_ProfilesData[1].Material, m_PlateMaterial, m_HaunchMaterial });
            weldCheckNew = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

            Report.AddSection(Prompts.Instance["JCheck_WeldVer_Web"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            apexWeldStatus |= weldCheckNew.CheckConditions();
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            // The web weld is checked only against the absolute projected shear force.
            apexWeldStatus |= weldCheckNew.CheckWeldFormula4(Math.Abs(m_dfV_proj[nTorsorsIndex]));
            if (nTorsorsIndex == 0)
            {
                //save thickness for drawings
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName((int)AstorJointsCalculation.AstorWeldTypes.kAstorJointAdditionalWeld2Web_Rafter), Thickness = fillerData.dWeldRafterWeb });
            }

            // Haunch welds are checked only when a haunch exists, which matches the early return
            // in checkHaunchAndRafter.
            if (fillerData.nHaunchType != 0)
            {
                HaunchData HaunchWelds = new HaunchData();

                // Fills the haunch weld lengths. The thicknesses, seam counts and the forces from
                // checkHaunchAndRafter are added afterwards.
                getWeldLengths4Haunch(fillerData, out HaunchWelds);

                // Both branches set the same thicknesses, two seams per weld and the same forces.
                // They differ only in the boolean passed to CheckHaunchWelds, which is true when
                // the haunch direction differs from the world Z axis.
                if (!m_bHaunchDirSameAsZWCS)
                {
                    HaunchWelds.dWeldThickness_WebSecBeam = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebSecBeam = 2;
                    HaunchWelds.dWeldThickness_WebPlate = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebPlate = 2;
                    HaunchWelds.dWeldThickness_FlangePlate = fillerData.dWeldHaunchFlange;
                    HaunchWelds.nNoSeams_FlangePlate = 2;
                    HaunchWelds.dWeldThickness_WebFlange = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebFlange = 2;
                    HaunchWelds.dFfHEd_sloped = dFfHEd_sloped;
                    HaunchWelds.dFfHEd = dFfHEd;
                    HaunchWelds.dFfBEd_sloped = dFfBEd_sloped;
                    HaunchWelds.dBeta = dBeta;
                    apexWeldStatus |= CheckHaunchWelds(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]), true, Report, HaunchWelds, nTorsorsIndex);
                }
                else
                {
                    HaunchWelds.dWeldThickness_WebSecBeam = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebSecBeam = 2;
                    HaunchWelds.dWeldThickness_WebPlate = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebPlate = 2;
                    HaunchWelds.dWeldThickness_FlangePlate = fillerData.dWeldHaunchFlange;
                    HaunchWelds.nNoSeams_FlangePlate = 2;
                    HaunchWelds.dWeldThickness_WebFlange = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebFlange = 2;
                    HaunchWelds.dFfHEd_sloped = dFfHEd_sloped;
                    HaunchWelds.dFfHEd = dFfHEd;
                    HaunchWelds.dFfBEd_sloped = dFfBEd_sloped;
                    HaunchWelds.dBeta = dBeta;
                    apexWeldStatus |= CheckHaunchWelds(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]), false, Report, HaunchWelds, nTorsorsIndex);
                }
            }
            return apexWeldStatus;
        }

        /// <summary>
        /// Builds and runs a RotationalStiffnessCheck for one load case. It records the diagram
        /// output values and returns the status. m_dfM and BoltPattern.IntermedDistRows are changed
        /// temporarily, so callers see them restored only after a normal return.
        /// </summary>
        private eJointStatus checkRotationalStiffness(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                            JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector,
                                            double[] dBeffTrWc, double[] dLeffMin_col, double[] dLeffMin_plate, double dM_col, 
                                            double dM_plate, double dMx_plate, double[] dFtrRd, int nTorsorsIndex)
        {
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam sndBeam = (IBeam)m_joint.InputObjects[1];
            var dThicknessFlangeWeld = fillerData.dWeldRafterFlange;
            var boltThickness_g = 0.0;
            var boltThickness_k = 0.0;
            var boltThickness_w = 0.0;
            // Gets the bolt part thicknesses g, k and w for the bolt standard, grade and diameter,
            // to be used in the bolt elongation length.
            AstorBase.Instance.getBoltThicknesses(fillerData.sBoltsType, fillerData.sBoltsGrade, null, BoltPattern.BoltDiameter, out boltThickness_g, out boltThickness_k, out boltThickness_w);
            var dFlangeThickness = 0.0;

            bool bIsMainBeamRotated;
            // Chooses the column-side thickness the bolts pass through. It is the web thickness
            // when the main beam is rotated. Otherwise it is tf or tfb, depending on whether the
            // cut plane's Z axis points the same way as the main beam's Z axis.
            Utils.isMainBeamRotated(mainBeam, sndBeam, out bIsMainBeamRotated, true);
            if (bIsMainBeamRotated)
                dFlangeThickness = m_ProfilesData[0].tw;
            else
            {
                ICS3d shiftedCS = null;
                eBeamEnd eBeamEnd = default;
                mainBeam.getCutOuterCS(true, sndBeam, -1, ref shiftedCS, ref eBeamEnd, true);
                if (Utils.vectHaveSameDirection(shiftedCS.ZAxis, mainBeam.PhysicalCSMid.ZAxis))
                    dFlangeThickness = m_ProfilesData[0].tf;
                else
                    dFlangeThickness = m_ProfilesData[0].tfb;
            }

            // Bolt elongation length: end plate + column thickness + gap + g + k/2 + w/2. For
            // example, 20 + 15 + 2 + 4 + 10/2 + 8/2 = 50.
            var boltElongation = fillerData.dEndPlateThickness + dFlangeThickness + fillerData.dConstructionGap + boltThickness_g + boltThickness_k / 2.0 + boltThickness_w / 2.0;
            if ((fillerData.nBoltsGroup1Reinforcement == 1 && fillerData.nBoltsGroup1LinesNumber > 0) ||
                (fillerData.nBoltsGroup2Reinforcement == 1 && fillerData.nBoltsGroup2LinesNumber > 0) ||
                (fillerData.nBoltsGroup3Reinforcement == 1 && fillerData.nBoltsGroup3LinesNumber > 0) ||
                (fillerData.nBoltsGroup4Reinforcement == 1 && fillerData.nBoltsGroup4LinesNumber > 0))
            {
                // The reinforcement plate thickness is added once if any bolt group has
                // reinforcement and at least one line, however many groups qualify.
                boltElongation += fillerData.dBoltsReinforcementPlateThickness;
            }
            double dBoltVerticalBottomOffset;
            // A negative moment with haunch position 0, or a positive moment with any other
            // position, uses the top offset; all other cases use the bottom offset. A zero moment
            // therefore always takes the bottom offset.
            if (( m_dfM[nTorsorsIndex] < 0 && fillerData.nHaunchPosition == 0 ) ||
                ( m_dfM[nTorsorsIndex] > 0 && fillerData.nHaunchPosition != 0 ))
            {
                dBoltVerticalBottomOffset = m_dTopSecOff;
            }
            else
            {
                dBoltVerticalBottomOffset = m_dBottomSecOff;
            }
            RotationalStiffnessCheck stiffnessCheck = new RotationalStiffnessCheck(EC3Joints.FlangeHaunch,
                                                               new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_ProfilesData[0], 
                                                               m_PlateMaterial, m_ProfilesData[1].Material );
            stiffnessCheck.BoltVerticalBottomOffset = dBoltVerticalBottomOffset;
            stiffnessCheck.BeamFlangeThickness = fillerData.nHaunchType == 1 ? m_dSecBeamFlangeThick : fillerData.dHaunchFlangePlateThickness;
            stiffnessCheck.BeamHeight = m_dSecBeamHeight;
            stiffnessCheck.FlangeWeldThickness = dThicknessFlangeWeld;
            stiffnessCheck.PlateThickness = fillerData.dEndPlateThickness;
            stiffnessCheck.BeffTrWc = dBeffTrWc;
            stiffnessCheck.MinLeff_col = dLeffMin_col;
            stiffnessCheck.MinLeff_plate = dLeffMin_plate;
            stiffnessCheck.M_col = dM_col;
            stiffnessCheck.M_plate = dM_plate;
            stiffnessCheck.Mx_plate = dMx_plate;
            stiffnessCheck.FtrRd = dFtrRd;
            stiffnessCheck.BoltElongation = boltElongation;
            stiffnessCheck.BoltStandard = fillerData.sBoltsType;
            stiffnessCheck.BoltMaterial = fillerData.sBoltsGrade;
            stiffnessCheck.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
            stiffnessCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
            // This offset depends only on the moment's sign, unlike the offset chosen above, which
            // also depends on haunch position.
            stiffnessCheck.BoltVerticalOffsetPlateSecBeam = (m_dfM[nTorsorsIndex] > 0) ? m_dTopSecOff : m_dBottomSecOff;

            var bModifyPattern = false;

            // The moment's sign is flipped in the shared array so that the branch below and the
            // check see it in the haunch's frame. It is flipped back after the check.
            if (!m_bHaunchDirSameAsZWCS)
                m_dfM[nTorsorsIndex] *= -1;

            // Taken together, these conditions hold for any negative moment whatever the haunch
            // flags, and for a positive moment with a top haunch. A zero moment, or a positive
            // moment without a top haunch, goes to the else branch.
            if ( (m_dfM[nTorsorsIndex] < 0 && stiffenerInspector.Haunch.bBottomHaunch) || 
                 (m_dfM[nTorsorsIndex] < 0 && !stiffenerInspector.Haunch.bBottomHaunch && !stiffenerInspector.Haunch.bTopHaunch) ||
                 (m_dfM[nTorsorsIndex] < 0 && stiffenerInspector.Haunch.bTopHaunch) ||
                 (m_dfM[nTorsorsIndex] > 0 && stiffenerInspector.Haunch.bTopHaunch))
            {
                // In this case the outer-bolt counts are reordered and slot 2 is cleared. The row
                // distances are reversed in place on the caller's pattern, so the check reads the
                // rows from the other end.
                stiffnessCheck.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, false) +
                                         getNumberOfOuterBolts(BoltPattern, false, true);
                stiffnessCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
                stiffnessCheck.NumberOfOuterBolts[2] = 0;
                
                bModifyPattern = true;

                Array.Reverse(BoltPattern.IntermedDistRows);
            }
            else
            {
                // Otherwise slot 0 stays empty, and slots 1 and 2 take the counts from the two
                // calls that pass false as the second argument.
                stiffnessCheck.NumberOfOuterBolts[0] = 0;
                stiffnessCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
                stiffnessCheck.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
            }
            
            stiffnessCheck.StiffenerInspector = stiffenerInspector;
            stiffnessCheck.SecBeamMomentOfInertia = m_ProfilesData[1].MomentOfInertia;
            stiffnessCheck.SecBeamLength = sndBeam.SystemlineLength;

            // Diagram file names carry the load case index, so each case writes its own images.
            stiffnessCheck.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + nTorsorsIndex + ".jpg";
            stiffnessCheck.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + nTorsorsIndex + "Stiffness.jpg";

            stiffnessCheck.CaseName = m_sCaseName[nTorsorsIndex];

            // The check receives the possibly sign-flipped moment, together with the projected
            // axial and shear forces.
            eJointStatus rotationalStatus = stiffnessCheck.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
            
            // One set of output values is appended per call, in load case order.
            m_ConclusionDiagramValues.Add( stiffnessCheck.OutputValues );

            // Undoes the sign flip so m_dfM holds the original moment again for later checks.
            if (!m_bHaunchDirSameAsZWCS) 
                m_dfM[nTorsorsIndex] *= -1;
            
            // Reverses the rows again only if they were reversed above, restoring the caller's
            // pattern order.
            if (bModifyPattern)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return rotationalStatus;
        }

        /// <summary>
        /// Computes the weld lengths in the haunch
        /// </summary>
        private void getWeldLengths4Haunch(JointFillerData fillerData, out HaunchData HaunchWelds)
        {
            // The flange plate list starts empty. It stays empty when the haunch type is not 2 and
            // the secondary beam is a template class.
            HaunchWelds = new HaunchData
            {
                dWeldLength_FlangePlate = new List<double>()
            };

            // Angle of the inferior, horizontal edge of the haunch
            //----------------------------------------------------------
            double dAlpha = Math.Atan(this.m_dHaunchHeight / this.m_dHaunchLength);

            // Haunch plate length
            //----------------------------------------------------------
            double dHaunchLengthModified = 0.0;

            // Sloped plate length: haunch length / cos(alpha), minus the chamfer projections. With
            // height 300 and length 400, cos = 0.8 and sin = 0.6. Then 400/0.8 − 0.6·20 = 488 for
            // type 1, or 488 − 0.8·10 = 480 with chamfer1 = 10. This value is only stored for type
            // 2.
            if (fillerData.nHaunchType == 1)
                dHaunchLengthModified = fillerData.dHaunchLength / Math.Cos(dAlpha) - Math.Cos(Math.PI / 2 - dAlpha) * fillerData.dChamfer3;
            else
                dHaunchLengthModified = fillerData.dHaunchLength / Math.Cos(dAlpha) - Math.Cos(dAlpha) * fillerData.dChamfer1 - Math.Cos(Math.PI / 2 - dAlpha) * fillerData.dChamfer3;

            // Haunch plate width
            //----------------------------------------------------------
            double dHaunchFlangePlateWidth = 0.0;

            if (fillerData.nHaunchType == 1)
            {
                IProfType profType;
                profType = ((IBeam)m_joint.InputObjects[1]).getProfType();
                profType.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                dHaunchFlangePlateWidth = profType.getGeometricalData(eProfCommonData.kWidth);
            }                
            else
                dHaunchFlangePlateWidth = fillerData.dHaunchFlangePlateWidth;

            // Haunch welds length calculation
            HaunchWelds.dWeldLength_WebPlate = this.m_dHaunchHeight - this.m_dHaunchFlange - fillerData.dChamfer2;
            // Vertical web plate weld: haunch height minus flange and chamfer2. Type 2 also
            // subtracts chamfer3.
            if (fillerData.nHaunchType == 2)
                HaunchWelds.dWeldLength_WebPlate -= fillerData.dChamfer3;

            // The weld along the secondary beam runs the haunch length minus chamfer2. Non-type-1
            // haunches also subtract the horizontal projection of chamfer1.
            if (fillerData.nHaunchType == 1)
                HaunchWelds.dWeldLength_WebSecBeam = fillerData.dHaunchLength - fillerData.dChamfer2;
            else
                HaunchWelds.dWeldLength_WebSecBeam = fillerData.dHaunchLength - Math.Cos(dAlpha) * fillerData.dChamfer1 - fillerData.dChamfer2;

            if (fillerData.nHaunchType == 2)
            {
                dHaunchFlangePlateWidth = fillerData.dHaunchFlangePlateWidth;

                // When both chamfers exceed the web plate thickness, two full-width welds are
                // listed. Otherwise two half-widths beside the web plus one full width are listed;
                // for example, width 200 and web 10 give 95, 95, 200.
                if (Math.Min(fillerData.dChamfer1, fillerData.dChamfer3) > fillerData.dHaunchWebPlateThickness)
                {
                    HaunchWelds.dWeldLength_FlangePlate.Add(dHaunchFlangePlateWidth);
                    HaunchWelds.dWeldLength_FlangePlate.Add(dHaunchFlangePlateWidth);
                }
                else
                {
                    HaunchWelds.dWeldLength_FlangePlate.Add((dHaunchFlangePlateWidth - fillerData.dHaunchWebPlateThickness) / 2.0);
                    HaunchWelds.dWeldLength_FlangePlate.Add((dHaunchFlangePlateWidth - fillerData.dHaunchWebPlateThickness) / 2.0);
                    HaunchWelds.dWeldLength_FlangePlate.Add(dHaunchFlangePlateWidth);
                }
            }
            else if (!((IBeam)m_joint.InputObjects[1]).IsKindOf(eClassType.kTemplateClass))
            {
                var mProfType = ((IBeam)m_joint.InputObjects[1]).getProfType();
                mProfType.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                dHaunchFlangePlateWidth = mProfType.getGeometricalData(eProfCommonData.kWidth);

                var tw = mProfType.getGeometricalData(eProfCommonData.pcdProfileWebThickness);
                var R = mProfType.getGeometricalData(eProfCommonData.kInnerRadius);
                HaunchWelds.dWeldLength_FlangePlate.Add((dHaunchFlangePlateWidth - tw) / 2.0 - R);
                HaunchWelds.dWeldLength_FlangePlate.Add((dHaunchFlangePlateWidth - tw) / 2.0 - R);
                HaunchWelds.dWeldLength_FlangePlate.Add(dHaunchFlangePlateWidth);
            }

            // The web-to-flange weld length is only set for type 2; other types keep the
            // HaunchData default.
            if (fillerData.nHaunchType == 2)
                HaunchWelds.dWeldLength_WebFlange = dHaunchLengthModified;

        }

        /// <summary>
        /// Computes the length of the welds made for the joint
        /// </summary>
        private void getWeldLengths(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dWeldLengthOnWeb, out double dWeldLengthOnFlangeTop, out double dWeldLengthOnFlangeBottom)
        {
            // Derives the flange and web weld lengths from the bolt pattern height and the
            // secondary beam's offsets. The web length is returned doubled to cover both sides of
            // the web.
            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam sndBeam = (IBeam)m_joint.InputObjects[1];

            //Pattern height
            var dBoltHeight = BoltPattern.IntermedDistRows.Sum();

            //Beam flange thickness
            dWeldLengthOnWeb = 0.0;
            dWeldLengthOnFlangeTop = 0.0;
            dWeldLengthOnFlangeBottom = 0.0;
            // The flange thickness is scaled by m_dSecBeamHeight / H, and the full height becomes
            // m_dSecBeamHeight. For example, tf 12, H 400 and a section height of 600 give 18 and
            // 600.
            var dFlangeThickness = m_ProfilesData[1].tf;
            var dFullHeight = m_ProfilesData[1].H;

            dFlangeThickness *= m_dSecBeamHeight / dFullHeight;
            dFullHeight = m_dSecBeamHeight;

            var columnWeb = m_ColumnCS.ZAxis;

            //get section point
            ICS3d endPlaneCS = null;
            eBeamEnd eBeamEnd = default;
            sndBeam.getCutOuterCS(false, mainBeam, -1, ref endPlaneCS, ref eBeamEnd, true);

            //Determine plane's normal
            var shapeBeamPlaneNormalCalculated = (IPlane)new DSCGEOMCOMLib.planeClass();
            shapeBeamPlaneNormalCalculated.CreateFromPointAndNormal(endPlaneCS.Origin, endPlaneCS.ZAxis);
            var sndBeamZAxis = sndBeam.PhysicalCSMid.ZAxis;
            sndBeamZAxis.Project(shapeBeamPlaneNormalCalculated);
            columnWeb.IsCodirectionalWithTol(sndBeamZAxis, 0.01);

            // A top flange weld counts when the top offset is positive, or when its magnitude
            // falls within the scaled flange thickness. Its length is the flange effective length
            // from WeldInfo.
            if (m_dTopSecOff > 0 || Math.Abs(m_dTopSecOff) < dFlangeThickness)
            {
                var weldFlangeData = new WeldInfo(1, fillerData.dWeldRafterFlange, sndBeam, null, eBeamEffectiveLength.kFlange);

                dWeldLengthOnFlangeTop = weldFlangeData.EffectiveLength;
            }

            // With a top flange weld, the web weld covers the bolt height above the flange, capped
            // at the clear web. For example, 500 − 50 − 18 = 432, which is below 600 − 36 = 564,
            // so 432 is kept.
            if (dWeldLengthOnFlangeTop > 0.0)
            {
                double dHeightUpVOffset = 0.0;
                if (m_dTopSecOff > 0)
                    dHeightUpVOffset = dBoltHeight - m_dTopSecOff - dFlangeThickness;
                else
                    dHeightUpVOffset = dBoltHeight - (dFlangeThickness - Math.Abs(m_dTopSecOff));

                if (dHeightUpVOffset > (dFullHeight - dFlangeThickness))
                    dWeldLengthOnWeb = dFullHeight - (2.0 * dFlangeThickness);
                else
                    dWeldLengthOnWeb = dHeightUpVOffset;
            }
            else
            {
                // Without a top flange weld, the web weld is the clear height below the offset, or
                // the full bolt height when that clear height reaches it. The comparison allows a
                // tolerance of 1e-6.
                var dHeightUpVOffset1 = dFullHeight - Math.Abs(m_dTopSecOff) - dFlangeThickness;
                if (dHeightUpVOffset1 > dBoltHeight || Math.Abs(dHeightUpVOffset1 - dBoltHeight) < 0.000001)
                    dWeldLengthOnWeb = dBoltHeight;
                else
                    dWeldLengthOnWeb = dHeightUpVOffset1;
            }

            // A bottom flange weld counts when the bolt rows extend past the beam's bottom edge,
            // or stop within one flange thickness of it.
            var dHeightUpVOffset2 = dBoltHeight - m_dTopSecOff - dFullHeight;
            if (dHeightUpVOffset2 > 0 || Math.Abs(dHeightUpVOffset2) < dFlangeThickness)
            {
                var weldFlangeData = new WeldInfo(1, fillerData.dWeldRafterFlange, sndBeam, null, eBeamEffectiveLength.kFlange);

                dWeldLengthOnFlangeBottom = weldFlangeData.EffectiveLength;
            }

            // Doubled for the two sides of the web; checkWelds halves it again before subtracting
            // the radius and weld allowances.
            dWeldLengthOnWeb *= 2.0;
        }

        #endregion
    }

    #endregion
}
