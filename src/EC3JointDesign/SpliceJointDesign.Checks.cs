/*
 * Runs the Eurocode 3 checks of one side of a beam splice (first beam, or second when bRight is
 * set) for one load case, chosen by nTorsorsIndex in the stored moment, axial and shear arrays
 * m_dfM, m_dfN and m_dfV. Bolted flange and web cover plates are set up in a BoltStrengthCheck
 * from the filler data and their edge distances, then the plates themselves get tension checks.
 * Welded plates go through WeldStrengthCheckNew instead. The flange force comes from
 * GetFlangeForce, which splits N by area and M by inertia and is recomputed, and reported again,
 * by every check that needs it. Each check writes its headings, formulas and values into the
 * report as it goes, and the results are OR-combined, so a single unmet inequality marks the joint
 * failed.
 */
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;

namespace EC3JointDesign
{
    public partial class SpliceJointDesign
    {
        /// <summary>
        /// Bolts of a flange cover plate on one beam (bRight: the second beam) and the cover plate in tension
        /// </summary>
        private eJointStatus checkBoltsOnFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData,
                                                int nTorsorsIndex, bool bTop, bool bRight)
        {
            // Opens the report chapter for this plate before anything else is written, so the
            // values below land under it.
            DisplayChapterName(ref Report, true, bTop, bRight, false);

            // Index into m_ProfilesData: 0 is the first beam, 1 the second.
            int nBeam = bRight ? 1 : 0;
            double dPlateThickness = bTop ? fillerData.dFlangePlateThicknessTop : fillerData.dFlangePlateThicknessBottom;
            // Inner plates sit on the inside of the flange, so when nCreateInnerPlates is 1 their
            // thickness is added to the cover plate's in the thickness array, in TiSum_OnPlate,
            // and the bolts get two shear planes instead of one.
            double dInnerThickness = bTop ? fillerData.dInnerPlatesThicknessTop : fillerData.dInnerPlatesThicknessBottom;
            bool bInnerPlates = fillerData.nCreateInnerPlates == 1;

            // The thickness and ultimate strength arrays pair up by index: entry 0 is the cover
            // plate (with its inner plates), entry 1 the beam's flange.
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                new double[] { dPlateThickness + (bInnerPlates ? dInnerThickness : 0.0), m_ProfilesData[nBeam].tf },
                new double[] { CalculateFu(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, null), m_ProfilesData[nBeam].Material.Fu });

            double dLeftOff, dTopOff, dBottomOff;
            bool bColumnSituation;
            // One of four edge-distance helpers is picked from the top/bottom and first/second
            // beam flags; each returns the end distance, the two side distances and the
            // column-situation flag used below.
            if (bTop && bRight)
                getEdgeDistancesRightTopFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            else if (bTop)
                getEdgeDistancesLeftTopFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            else if (bRight)
                getEdgeDistancesRightBottomFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            else
                getEdgeDistancesLeftBottomFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);

            // Stagger setting of this flange's bolts, chosen by the same two flags as the edge
            // distances.
            int nStagger = bTop ? (bRight ? fillerData.nZigZagFlangeTopBeam2 : fillerData.nZigZagFlangeTopBeam1)
                                : (bRight ? fillerData.nZigZagFlangeDownBeam2 : fillerData.nZigZagFlangeDownBeam1);

            // the flange's pattern runs along the beam in its rows: the member's end is dLeftOff from the first row;
            // the plate's offsets from the flange's edges lie across it
            BoltInspector.BoltVerticalTopOffset[1] = dLeftOff - BoltPattern.evT;
            // MaxValue makes this side unbounded, so it cannot be the governing edge distance.
            BoltInspector.BoltVerticalBottomOffset[1] = Double.MaxValue;
            BoltInspector.BoltHorizontalLeftOffset[1] = dTopOff;
            BoltInspector.BoltHorizontalRightOffset[1] = dBottomOff;
            BoltInspector.ColumnSituation = bColumnSituation;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.BoltStandard = bTop ? fillerData.sFlangeBoltsStandardTop : fillerData.sFlangeBoltsStandardBottom;
            BoltInspector.BoltMaterial = bTop ? fillerData.sFlangeBoltsMaterialTop : fillerData.sFlangeBoltsMaterialBottom;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;
            BoltInspector.BoltsOption = m_BoltsOption;
            BoltInspector.SlipResistant = m_SlipResistant;
            BoltInspector.FrictionCoefficient = m_dFrictionCoefficient;
            BoltInspector.TiSum_OnPlate = dPlateThickness + (bInnerPlates ? dInnerThickness : 0.0);
            BoltInspector.TiSum_OnBeam = m_ProfilesData[nBeam].tf;
            // Friction planes follow the shear planes: two with inner plates, one without.
            BoltInspector.NumberOfShearPlanes = bInnerPlates ? 2 : 1;
            BoltInspector.NumberOfFrictionPlanes = bInnerPlates ? 2 : 1;
            BoltInspector.BoltCheckingOnMain = true;
            BoltInspector.BoltCheckingOnFlange = true;
            BoltInspector.BoltCheckingOnUpperFlange = bTop;
            BoltInspector.StaggerType = nStagger;
            // The effort distribution holds the areas and inertias of this beam's section and its
            // flange and web, which the bolt check uses to split M and N.
            BoltInspector.SpliceJoint_EffortDistribution = bRight ? m_SpliceEff_Right : m_SpliceEff_Left;
            BoltInspector.NumberOfFlanges = GetNumberOfFlanges(m_ProfilesData[nBeam]);
            // Lever arm between flange centrelines; for example H 300 and tf 10 give 290.
            // GetFlangeForce uses the same arm.
            BoltInspector.MomentArm = m_ProfilesData[nBeam].H - m_ProfilesData[nBeam].tf;
            // Extra shear resistance from the reinforcement plates, measured along the pattern's
            // vertical length for the flange pattern.
            BoltInspector.FvRdAdditional = Calculate_dFvRd(BoltPattern, BoltPattern.VertLength, dThicknessRightReinforcementPlate,
                dThicknessLeftReinforcementPlate, bRight, fillerData.nWebReinforcedPlate);
            // Yield strength is worked out after the other settings, since CalculateFy is handed
            // the configured inspector.
            BoltInspector.NominalYieldStrength = CalculateFy(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);

            // The bolts take the full M, N and V of the load case; the distribution set above
            // decides the flange's share inside the check.
            CheckState state = BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]);
            // The cover plate's own tension checks are run even when the bolts already fail, so
            // the report always shows them.
            state |= FlangePlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);

            // Any unmet check leaves the combined state unequal to eVerificationIsMet, which is
            // reported as a verification failure.
            return state == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
        }

        /// <summary>
        /// Force of a flange of the beam at the splice: its share of the axial force by area and of the moment by inertia
        /// </summary>
        private double GetFlangeForce(JointDesignReport Report, int nTorsorsIndex, bool bTop, bool bRight)
        {
            SpliceJointEffortDistribution effort = bRight ? m_SpliceEff_Right : m_SpliceEff_Left;
            ProfileData profile = m_ProfilesData[bRight ? 1 : 0];
            double dM = m_dfM[nTorsorsIndex], dN = m_dfN[nTorsorsIndex];
            // The moment adds to the axial share on the top flange and subtracts on the bottom
            // one.
            double dSign = bTop ? 1.0 : -1.0;
            double dLeverArm = profile.H - profile.tf;
            int nFlanges = GetNumberOfFlanges(profile);
            // Worked example: N 100 with A_flange/A_profile 0.4 gives 40; M 50 scaled by 1000 is
            // 50000, times 2 flanges times Iy_flange/Iy_profile 0.45, over a lever arm of 290,
            // gives 155.17. The top flange gets 195.17; the bottom gets −115.17.
            double dFlangeForce = dN * effort.A_flange / effort.A_profile + dSign * dM * 1.0E3 * nFlanges * effort.Iy_flange / (effort.Iy_profile * dLeverArm);
            Report.AddParagraph(Prompts.Instance["JCheckSplice_FlangeForce_Formula"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckSplice_FlangeForce_Vals"], dN, effort.A_flange, effort.A_profile, bTop ? "+" : "-",
                dM, nFlanges, effort.Iy_flange, effort.Iy_profile, dLeverArm, Math.Abs(dFlangeForce)), AstDocReport.ParagraphStatus.NormalStandard);
            // Only the magnitude is returned: the bottom flange in the example gives 115.17, and
            // whether it is in tension or compression is dropped.
            return Math.Abs(dFlangeForce);
        }

        /// <summary>
        /// Flanges that carry the moment's couple together: the two of an I or U section, the one of a T
        /// </summary>
        private static int GetNumberOfFlanges(ProfileData profile)
        {
            // A section shape of "W" counts one flange; every other shape counts two.
            return profile.SectionShape == "W" ? 1 : 2;
        }

        /// <summary>
        /// Flange cover plate (with its inner plates) in tension: gross section, net section and block tearing
        /// </summary>
        private CheckState FlangePlateVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData,
                                                    int nTorsorsIndex, bool bTop, bool bRight, BoltStrengthCheck BoltInspector)
        {
            CheckState state = CheckState.eVerificationIsMet;
            Report.AddSection(Prompts.Instance["JCheck_FlangePlateVerifications"]);
            // Recomputes the flange force and writes its formula again under this section, rather
            // than reusing a value from the bolt check.
            double dFEd = GetFlangeForce(Report, nTorsorsIndex, bTop, bRight);

            // Partial safety factors are read from the host database by name on each call; gammaM0
            // is used for yielding and gammaM2 for fracture.
            double dGammaM0 = AstorJointsCalculationFactor("gammaM0");
            double dGammaM2 = AstorJointsCalculationFactor("gammaM2");
            double dFy = CalculateFy(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);
            double dFu = CalculateFu(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);

            // Gross area of the plate; the first check is the gross section yielding, FEd ≤
            // A·fy/γM0.
            double dA = CalculateA(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);
            Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonYield"]);
            Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula"]);
            Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula_Extended"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonYield_Formula_Vals"], dFEd, 1, dA, dFy, dGammaM0), AstDocReport.ParagraphStatus.NormalStandard);
            state |= Report.Inequality("Inequality_Force", dFEd, dA * dFy / dGammaM0);

            // Net area, with the bolt holes taken off.
            double dAnet = CalculateAnet(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);
            Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
            Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);
            Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"], dFEd, 1, dAnet, dFu, dGammaM2), AstDocReport.ParagraphStatus.NormalStandard);
            // Net section fracture: FEd ≤ 0.9·Anet·fu/γM2; for example Anet 1500, fu 430 and γM2
            // 1.25 give 464400 on the right-hand side.
            state |= Report.Inequality("Inequality_Force", dFEd, 0.9 * dAnet * dFu / dGammaM2);

            // Net areas of the block that could tear out: Ant is in tension and Anv in shear.
            double dAnt = CalculateAnt(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);
            double dAnv = CalculateAnv(BoltPattern, ref fillerData, nTorsorsIndex, bTop, bRight, BoltInspector);
            Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula"], 1));
            Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Extended"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Vals"], dFEd, 1, dFu, dAnt, dGammaM2, dFy, dAnv, dGammaM0, Math.Sqrt(3.0)),
                AstDocReport.ParagraphStatus.NormalStandard);
            // Block tearing: the tension part uses fu/γM2 and the shear part uses fy/(√3·γM0), and
            // the two are added.
            state |= Report.Inequality("Inequality_Force", dFEd, dFu * dAnt / dGammaM2 + dFy * dAnv / (Math.Sqrt(3.0) * dGammaM0));

            return state;
        }

        /// <summary>
        /// Looks up one partial safety factor (for example "gammaM0") from the host's joint
        /// calculation settings.
        /// </summary>
        private static double AstorJointsCalculationFactor(string sName)
        {
            return Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors(sName);
        }

        /// <summary>
        /// Fillet welds of a flange cover plate on one beam: the two seams along the plate and the one across its end
        /// carry the flange force
        /// </summary>
        private eJointStatus checkWeldsOnFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData,
                                                int nTorsorsIndex, bool bTop, bool bRight)
        {
            eJointStatus status = eJointStatus.kJointStatusOK;
            Report.AddChapter(Prompts.Instance[bTop ? (bRight ? "JCheck_WeldRightUpperFlangePlate" : "JCheck_WeldLeftUpperFlangePlate")
                                                    : (bRight ? "JCheck_WeldRightLowerFlangePlate" : "JCheck_WeldLeftLowerFlangePlate")]);

            // The weld throat, plate length and plate width are picked from the same top/bottom
            // and first/second beam flags as in the bolt checks.
            double dThickness = bTop ? (bRight ? fillerData.dWeldsTopFlangePlate2ndBeam : fillerData.dWeldsTopFlangePlate1stBeam)
                                     : (bRight ? fillerData.dWeldsBottomFlangePlate2ndBeam : fillerData.dWeldsBottomFlangePlate1stBeam);
            double dLength = bTop ? (bRight ? fillerData.dFlangePlateLength2ndBeamTop : fillerData.dFlangePlateLength1stBeamTop)
                                  : (bRight ? fillerData.dFlangePlateLength2ndBeamBottom : fillerData.dFlangePlateLength1stBeamBottom);
            double dWidth = bTop ? fillerData.dFlangePlateWidthTop : fillerData.dFlangePlateWidthBottom;
            Material plateMaterial = bTop ? m_TopFlangePlateMaterial : m_BottomFlangePlateMaterial;

            // Three seams: one along each long edge of the plate (the plate length) and one across
            // its end (the plate width). For example, length 200 and width 150 give 550 in total
            // before any effective-length reduction.
            List<double> dfSeams = new List<double> { dLength, dLength, dWidth };
            // The first argument counts welded plates, one per flange here. The effective, minimum
            // and maximum lengths are all worked out from the same seam list and throat. Materials
            // are listed beam first, then plate.
            WeldInfo weldInfo = new WeldInfo(1, dThickness, WeldInfo.getEfectiveWeldLength(dfSeams, dThickness),
                WeldInfo.getMinimumWeldLength(dfSeams, dThickness), WeldInfo.getMaximumWeldLength(dfSeams, dThickness),
                new Material[] { m_ProfilesData[bRight ? 1 : 0].Material, plateMaterial });
            WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            // Detailing conditions (throat and length limits) are checked and reported before the
            // strength check.
            status |= weldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            double dFEd = GetFlangeForce(Report, nTorsorsIndex, bTop, bRight);
            // The whole flange force goes to the weld group as the first force, with 0 as the
            // second force.
            status |= weldCheck.CheckWeldFormula1(dFEd, 0.0);

            // Only the first load case's pass adds the weld to m_WeldsThickness, so each weld is
            // listed once however many load cases are checked.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance[bTop ? "JCheck_WeldUpperFlangePlate" : "JCheck_WeldLowerFlangePlate"], Thickness = dThickness });

            return status;
        }

        /// <summary>
        /// Bolts of the web cover plates on one beam, with the web's share of the forces, and the web cover plates
        /// </summary>
        private eJointStatus checkBoltsOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData,
                                             int nTorsorsIndex, bool bRight)
        {
            DisplayChapterName(ref Report, false, false, false, bRight);

            int nBeam = bRight ? 1 : 0;
            // nWebPlateSide 0 means a plate on each side of the web (two plates); any other value
            // means a single plate.
            int nPlates = fillerData.nWebPlateSide == 0 ? 2 : 1;
            SpliceJointEffortDistribution effort = bRight ? m_SpliceEff_Right : m_SpliceEff_Left;

            // Entry 0 of these arrays is one web plate and entry 1 is the beam web; the number of
            // plates is applied through the counts below.
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                new double[] { fillerData.dThicknessWebPlate, m_ProfilesData[nBeam].tw },
                new double[] { m_WebPlateMaterial.Fu, m_ProfilesData[nBeam].Material.Fu });

            double dLeftOff, dTopOff, dBottomOff;
            bool bColumnSituation;
            if (bRight)
                getEdgeDistancesRightWebPlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            else
                getEdgeDistancesLeftWebPlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);

            // The web pattern has edges above and below it, so both vertical offsets are set, each
            // reduced by the pattern's own end distance.
            BoltInspector.BoltVerticalTopOffset[1] = dTopOff - BoltPattern.evT;
            BoltInspector.BoltVerticalBottomOffset[1] = dBottomOff - BoltPattern.evB;
            BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOff;
            // Horizontally only the beam end side has an edge; the other side is left unbounded.
            BoltInspector.BoltHorizontalRightOffset[1] = Double.MaxValue;
            BoltInspector.ColumnSituation = bColumnSituation;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.BoltStandard = fillerData.sWebBoltsStandard;
            BoltInspector.BoltMaterial = fillerData.sWebBoltsMaterial;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;
            BoltInspector.BoltsOption = m_BoltsOption;
            BoltInspector.SlipResistant = m_SlipResistant;
            BoltInspector.FrictionCoefficient = m_dFrictionCoefficient;
            BoltInspector.NumberOfIdenticalConnObjs = nPlates;
            // Two plates double the plate thickness that is set against the web; for example, two
            // 8 mm plates against a 10 mm web give 16 against 10.
            BoltInspector.TiSum_OnPlate = nPlates * fillerData.dThicknessWebPlate;
            BoltInspector.TiSum_OnBeam = m_ProfilesData[nBeam].tw;
            // With two plates each bolt shears on two planes, and with one plate on one plane.
            BoltInspector.NumberOfShearPlanes = nPlates;
            BoltInspector.NumberOfFrictionPlanes = nPlates;
            BoltInspector.BoltCheckingOnMain = true;
            BoltInspector.BoltCheckingOnFlange = false;
            BoltInspector.StaggerType = bRight ? fillerData.nZigZagWebBeam2 : fillerData.nZigZagWebBeam1;
            BoltInspector.SpliceJoint_EffortDistribution = effort;
            // Lever arm here is the web's clear depth, H minus both flange thicknesses; for
            // example H 300 and tf 10 give 280.
            BoltInspector.MomentArm = m_ProfilesData[nBeam].H - 2.0 * m_ProfilesData[nBeam].tf;
            // the shear acts at the joint line, off the bolt group's centre (on the far side for the second beam's group);
            // the web's axial force at the beam's axis
            BoltInspector.Ev = (bRight ? -1.0 : 1.0) * (BoltPattern.HorizLength / 2 + (bRight ? fillerData.dGapTo2ndBeam : fillerData.dGapTo1stBeam) + dLeftOff);
            // The axial force's eccentricity is measured to the middle of the bolt rows, so half
            // the pattern height is passed in.
            double dEccentricityN;
            GetNEccentricity(fillerData, BoltPattern, out dEccentricityN, BoltPattern.VertLength / 2.0, bRight, true);
            BoltInspector.En = dEccentricityN;
            BoltInspector.FvRdAdditional = Calculate_dFvRd(BoltPattern, BoltPattern.HorizLength, dThicknessRightReinforcementPlate,
                dThicknessLeftReinforcementPlate, bRight, fillerData.nWebReinforcedPlate);

            // the web carries the shear and its shares of the moment and of the axial force
            double dMweb = m_dfM[nTorsorsIndex] * effort.Iy_web / effort.Iy_profile;
            // dMweb and dNweb only go into the report here; they show the web's share by inertia
            // and by area. With Iy_web/Iy_profile 0.1 and M 50, the web share is 5.
            double dNweb = m_dfN[nTorsorsIndex] * effort.A_web / effort.A_profile;
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckSplice_WebForces_Vals"], m_dfM[nTorsorsIndex], effort.Iy_web, effort.Iy_profile, dMweb,
                m_dfN[nTorsorsIndex], effort.A_web, effort.A_profile, dNweb), AstDocReport.ParagraphStatus.NormalStandard);

            // the bolt check takes the web's shares of M and N itself
            CheckState state = BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]);
            // The extra tension checks of the web plate are only run for preloaded bolts designed
            // as slip-resistant at the ultimate limit state.
            if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                state |= TensionVerificationsOfCategoryCOnWeb(Report, BoltPattern, ref fillerData, nTorsorsIndex, bRight, BoltInspector);
            // The last argument true marks the web plate as bolted.
            state |= WebPlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, bRight, BoltInspector, true);

            return state == CheckState.eVerificationIsMet ? eJointStatus.kJointStatusOK : eJointStatus.kJointStatusVERIFICATION_FAIL;
        }

        /// <summary>
        /// Fillet welds of a web cover plate on one beam: a C-shaped group (the two seams along the plate and the one
        /// across it) carrying the shear at its eccentricity and the axial force; then the web cover plates
        /// </summary>
        private eJointStatus checkWeldsOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData,
                                             int nTorsorsIndex, bool bRight)
        {
            eJointStatus status = eJointStatus.kJointStatusOK;
            Report.AddChapter(Prompts.Instance[bRight ? "JCheck_WeldRightWebPlate" : "JCheck_WeldLeftWebPlate"]);

            // Same plate count as for bolted webs: two when nWebPlateSide is 0, otherwise one.
            // Each plate has its own weld group.
            int nPlates = fillerData.nWebPlateSide == 0 ? 2 : 1;
            double dThickness = bRight ? fillerData.dWeldsWebPlate2ndBeam : fillerData.dWeldsWebPlate1stBeam;
            double dLength = bRight ? fillerData.dLengthWebPlate2ndBeam : fillerData.dLengthWebPlate1stBeam;
            double dWidth = fillerData.dWidthWebPlate;

            double dIx, dIy, dCx, dCy;
            // The inertias and centroid distances of the C-shaped group come from the two long
            // seams and the cross seam. The bending checks need them together with the
            // eccentricity set below.
            getWeldMommentOfInertia(dLength, dLength, dWidth, dThickness, out dIx, out dIy);
            WeldInfo.ComponentOfRadialDistance(dLength, dLength, dWidth, dThickness, out dCx, out dCy);
            List<double> dfSeams = new List<double> { dLength, dLength, dWidth };
            WeldInfo weldInfo = new WeldInfo(nPlates, dThickness, WeldInfo.getEfectiveWeldLength(dfSeams, dThickness),
                WeldInfo.getMinimumWeldLength(dfSeams, dThickness), WeldInfo.getMaximumWeldLength(dfSeams, dThickness),
                new Material[] { m_ProfilesData[bRight ? 1 : 0].Material, m_WebPlateMaterial });
            weldInfo.Ix = dIx;
            weldInfo.Iy = dIy;
            weldInfo.Cx = dCx;
            weldInfo.Cy = dCy;
            // The shear acts at the joint line, so the gap to the beam is added to the weld
            // group's lever arm.
            weldInfo.EccentricityOffset = bRight ? fillerData.dGapTo2ndBeam : fillerData.dGapTo1stBeam;
            WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= weldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            SpliceJointEffortDistribution effort = bRight ? m_SpliceEff_Right : m_SpliceEff_Left;
            // The weld group carries the web's share of the axial force (by area) and the full
            // shear, both as magnitudes.
            status |= weldCheck.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex] * effort.A_web / effort.A_profile), Math.Abs(m_dfV[nTorsorsIndex]));

            // A separate inspector is built only to describe the plates for WebPlateVerifications:
            // their count, and that they are not on a flange. Nothing is checked through it here.
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                new double[] { fillerData.dThicknessWebPlate, m_ProfilesData[bRight ? 1 : 0].tw },
                new double[] { m_WebPlateMaterial.Fu, m_ProfilesData[bRight ? 1 : 0].Material.Fu });
            BoltInspector.NumberOfIdenticalConnObjs = nPlates;
            BoltInspector.BoltCheckingOnFlange = false;
            // The plate check reports a CheckState, which is turned into a weld status failure so
            // it joins the weld results.
            if (WebPlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, bRight, BoltInspector, false) != CheckState.eVerificationIsMet)
                status |= eJointStatus.kJointStatusVERIFICATION_FAIL;

            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldWebPlate"], Thickness = dThickness });

            return status;
        }

        /// <summary>
        /// Eccentricity of the axial force to the centre of a web bolt pattern: the distance from the beam's axis to the
        /// middle of the bolt rows (none for the flange bolts)
        /// </summary>
        private void GetNEccentricity(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dEccentricity,
                                      double dHalfBoltPatternH, bool bRight, bool bOnWeb)
        {
            // Flange bolts have no eccentricity, so the result stays 0 when bOnWeb is false.
            dEccentricity = 0.0;
            if (!bOnWeb)
                return;

            double dLeftOff, dTopOff, dBottomOff;
            bool bColumnSituation;
            if (bRight)
                getEdgeDistancesRightWebPlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            else
                getEdgeDistancesLeftWebPlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            // Worked example: a top distance of 60 plus half of a 180 pattern height (90), minus
            // half of a 400 beam depth (200), gives −50. A result of 0 means the middle of the
            // bolt rows lies at the beam's mid-depth.
            dEccentricity = dTopOff + dHalfBoltPatternH - m_ProfilesData[bRight ? 1 : 0].H / 2.0;
        }
    }
}
