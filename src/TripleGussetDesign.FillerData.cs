/*
 * Reads the triple-gusset joint's settings from its stored parameters into a JointFillerData and
 * prepares the class fields used for design checking. Every stored value falls back to a fixed
 * number or an ASDefaultsProvider entry when the joint has none. setDefaultValues first runs
 * convertOldMaxTorsorsInternalNames, so the one-time renaming of legacy loading cases happens
 * before the same loading cases are read three times to compute efforts. It then fills
 * m_ProfilesData from the joint's four input beams and, when checking, takes plate materials from
 * the joint's created objects.
 */
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System;

namespace EC3JointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Each field is read with Utils.getJointParameter under a fixed key, with the fallback as
        /// the third argument, and is cast straight to Double, Int32 or String. A stored value of
        /// another type therefore throws at the cast. Because fillerData is passed by ref, the
        /// assignments land in the caller's variable, and fields this method skips keep their
        /// previous values.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {

            // Cover plate data
            //
            fillerData.dPlateThickness = (Double)(Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")));

            // Layout Data
            //
            fillerData.dDist2Diag1 = (Double)(Utils.getJointParameter(m_joint, "Dist2Diag1", 20.0));
            // All three diagonal distances share the fixed default of 20.0, as does Dist2Diag1
            // above.
            fillerData.dDist2Diag2 = (Double)(Utils.getJointParameter(m_joint, "Dist2Diag2", 20.0));
            fillerData.dDist2Diag3 = (Double)(Utils.getJointParameter(m_joint, "Dist2Diag3", 20.0));
            fillerData.dGap = (Double)(Utils.getJointParameter(m_joint, "Gap", 0.0));
            fillerData.nShape = (Int32)(Utils.getJointParameter(m_joint, "Shape", 0));
            fillerData.nGussetPlCentered = (Int32)(Utils.getJointParameter(m_joint, "GussetPlCentered", 0));

            // Diagonal bolt properties default from defaults group 401. The same keys are used
            // later for the bolted-gusset and end-plate bolts, so all three bolt sets start with
            // identical defaults.
            fillerData.dGDDiameter = (Double)(Utils.getJointParameter(m_joint, "GDDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")));
            fillerData.sGDBoltsStandard = (String)(Utils.getJointParameter(m_joint, "GDBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm")));
            fillerData.sGDBoltsMaterial = (String)(Utils.getJointParameter(m_joint, "GDBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material")));
            fillerData.sGDBoltsSet = (String)(Utils.getJointParameter(m_joint, "GDBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur")));

            // By default each diagonal gets 2 lines and 1 column of bolts.
            fillerData.nGDNoLinesDiag1 = (Int32)(Utils.getJointParameter(m_joint, "GDNoLinesDiag1", 2));
            fillerData.nGDNoColumnsDiag1 = (Int32)(Utils.getJointParameter(m_joint, "GDNoColumnsDiag1", 1));
            fillerData.nGDNoLinesDiag2 = (Int32)(Utils.getJointParameter(m_joint, "GDNoLinesDiag2", 2));
            fillerData.nGDNoColumnsDiag2 = (Int32)(Utils.getJointParameter(m_joint, "GDNoColumnsDiag2", 1));
            fillerData.nGDNoLinesDiag3 = (Int32)(Utils.getJointParameter(m_joint, "GDNoLinesDiag3", 2));
            fillerData.nGDNoColumnsDiag3 = (Int32)(Utils.getJointParameter(m_joint, "GDNoColumnsDiag3", 1));

            // These two values are factors, not lengths: each default distance below multiplies
            // one of them by Pattern_Diameter and passes the product to Utils.roundValueUp with a
            // step of 5.0.
            Double dMinIntermedDist = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
            Double dMinEdgeDist = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");

            // C# evaluates the fallback argument before the call, so every default expression runs
            // even when the joint already stores the parameter.
            fillerData.dDistBoltDiag1 = (Double)(Utils.getJointParameter(m_joint, "DistBoltDiag1", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dIntermedDistLines1 = (Double)(Utils.getJointParameter(m_joint, "IntermedDistLines1", Utils.roundValueUp(dMinIntermedDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dDistBoltGusset1 = (Double)(Utils.getJointParameter(m_joint, "DistBoltGusset1", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            // The edge distance defaults to computeDistToGaugeLines4Angles for the matching
            // diagonal index (1, 2 or 3). Because arguments are evaluated first, that computation
            // runs on every read.
            fillerData.dEdgeDist1 = (Double)(Utils.getJointParameter(m_joint, "EdgeDist1", computeDistToGaugeLines4Angles(1)));
            // The column spacing default uses dGDDiameter, which was assigned above, so that read
            // must stay ahead of this line. For example, a diameter of 20 gives 2.0 * 20 = 40
            // before Utils.roundValueUp is applied.
            fillerData.dIntermedDistCols1 = (Double)(Utils.getJointParameter(m_joint, "IntermedDistCols1", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5.0)));

            // Diagonal 2 repeats the diagonal 1 pattern with its own keys.
            fillerData.dDistBoltDiag2 = (Double)(Utils.getJointParameter(m_joint, "DistBoltDiag2", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dIntermedDistLines2 = (Double)(Utils.getJointParameter(m_joint, "IntermedDistLines2", Utils.roundValueUp(dMinIntermedDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dDistBoltGusset2 = (Double)(Utils.getJointParameter(m_joint, "DistBoltGusse2", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dEdgeDist2 = (Double)(Utils.getJointParameter(m_joint, "EdgeDist2", computeDistToGaugeLines4Angles(2)));
            fillerData.dIntermedDistCols2 = (Double)(Utils.getJointParameter(m_joint, "IntermedDistCols2", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5.0)));

            // Diagonal 3 repeats the same pattern again.
            fillerData.dDistBoltDiag3 = (Double)(Utils.getJointParameter(m_joint, "DistBoltDiag3", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dIntermedDistLines3 = (Double)(Utils.getJointParameter(m_joint, "IntermedDistLines3", Utils.roundValueUp(dMinIntermedDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dDistBoltGusset3 = (Double)(Utils.getJointParameter(m_joint, "DistBoltGusse3", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
            fillerData.dEdgeDist3 = (Double)(Utils.getJointParameter(m_joint, "EdgeDist3", computeDistToGaugeLines4Angles(3)));
            fillerData.dIntermedDistCols3 = (Double)(Utils.getJointParameter(m_joint, "IntermedDistCols3", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5.0)));

            // All projection, height and length values default to 0.0 and are stored as given,
            // with no range check here.
            fillerData.dProjection1 = (Double)(Utils.getJointParameter(m_joint, "Projection1", 0.0));
            fillerData.dProjection2 = (Double)(Utils.getJointParameter(m_joint, "Projection2", 0.0));
            fillerData.dProjection3 = (Double)(Utils.getJointParameter(m_joint, "Projection3", 0.0));
            fillerData.dProjection4 = (Double)(Utils.getJointParameter(m_joint, "Projection4", 0.0));

            fillerData.nParallelGussetPlate = (Int32)(Utils.getJointParameter(m_joint, "ParallelGussetPlate", 0));
            fillerData.dHeight = (Double)(Utils.getJointParameter(m_joint, "Height", 0.0));
            fillerData.dProjection8 = (Double)(Utils.getJointParameter(m_joint, "Projection8", 0.0));
            fillerData.dProjection9 = (Double)(Utils.getJointParameter(m_joint, "Projection9", 0.0));
            fillerData.dProjection5 = (Double)(Utils.getJointParameter(m_joint, "Projection5", 0.0));
            fillerData.dProjection6 = (Double)(Utils.getJointParameter(m_joint, "Projection6", 0.0));
            fillerData.dProjection7 = (Double)(Utils.getJointParameter(m_joint, "Projection7", 0.0));
            fillerData.dLength = (Double)(Utils.getJointParameter(m_joint, "Length", 0.0));

            // Weld data
            //
            Double defaultThickness = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");

            // Each weld length defaults to 100.0. Weld thicknesses default to the value read once
            // from defaults group 800 just above.
            fillerData.dWeldLength1 = (Double)(Utils.getJointParameter(m_joint, "Diag1WeldLength", 100.0));
            fillerData.dWeldLength2 = (Double)(Utils.getJointParameter(m_joint, "Diag2WeldLength", 100.0));
            fillerData.dWeldLength3 = (Double)(Utils.getJointParameter(m_joint, "Diag3WeldLength", 100.0));
            fillerData.nDiagGussetWeldLocation1 = (Int32)(Utils.getJointParameter(m_joint, "Diag1GussetWeldLocation", 0));
            fillerData.nDiagGussetWeldLocation2 = (Int32)(Utils.getJointParameter(m_joint, "Diag2GussetWeldLocation", 0));
            fillerData.nDiagGussetWeldLocation3 = (Int32)(Utils.getJointParameter(m_joint, "Diag3GussetWeldLocation", 0));
            fillerData.dDiagGussetWeldTh1 = (Double)(Utils.getJointParameter(m_joint, "Diag1GussetWeldTh", defaultThickness));
            fillerData.dDiagGussetWeldTh2 = (Double)(Utils.getJointParameter(m_joint, "Diag2GussetWeldTh", defaultThickness));
            fillerData.dDiagGussetWeldTh3 = (Double)(Utils.getJointParameter(m_joint, "Diag3GussetWeldTh", defaultThickness));

            fillerData.dBeamGussetWeldTh = (Double)(Utils.getJointParameter(m_joint, "BeamGussetWeldTh", defaultThickness));
            // Unlike the diagonal weld locations, which default to 0, the beam-to-gusset weld
            // location defaults to 2.
            fillerData.nBeamGussetWeldLocation = (Int32)(Utils.getJointParameter(m_joint, "BeamGussetWeldLocation", 2));

            // GP - Stiffener
            //
            fillerData.dStiffThickness = (Double)(Utils.getJointParameter(m_joint, "Thickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")));
            // The stiffener thickness is stored under the generic key "Thickness", separate from
            // "PlateThickness" used for the cover plate.
            fillerData.nStiffener = (Int32)(Utils.getJointParameter(m_joint, "Stiffener", 0));

            // GP - Bolted connection
            //
            fillerData.nBGConnectionType = (Int32)(Utils.getJointParameter(m_joint, "BGConnectionType", 1));
            // The bolted-gusset block is read only when BGConnectionType is greater than 1. With
            // the default of 1 these fields are not touched and keep whatever the caller's
            // fillerData already held.
            if (fillerData.nBGConnectionType > 1)
            {
                // BGBolts
                //
                fillerData.dBGDiameter = (Double)(Utils.getJointParameter(m_joint, "BGDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")));
                fillerData.sBGBoltsStandard = (String)(Utils.getJointParameter(m_joint, "BGBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm")));
                fillerData.sBGBoltsMaterial = (String)(Utils.getJointParameter(m_joint, "BGBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material")));
                fillerData.sBGBoltsSet = (String)(Utils.getJointParameter(m_joint, "BGBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur")));
                // Both bolt groups default to 2 bolts along. Their spacing uses the same
                // minimum-intermediate-distance formula as the diagonal bolt lines.
                fillerData.nBoltsInGroup1Along = (Int32)(Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2));
                fillerData.dDist4Gr1 = (Double)(Utils.getJointParameter(m_joint, "Dist4Gr1", Utils.roundValueUp(dMinIntermedDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
                fillerData.nBoltsInGroup2Along = (Int32)(Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2));
                fillerData.dDist4Gr2 = (Double)(Utils.getJointParameter(m_joint, "Dist4Gr2", Utils.roundValueUp(dMinIntermedDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
                fillerData.nBoltsPositionAlong = (Int32)(Utils.getJointParameter(m_joint, "BoltsPositionAlong", 0));
                fillerData.dDistBtwGroups = (Double)(Utils.getJointParameter(m_joint, "DistBtwGroups", 100.0));
                fillerData.dDistGussetBoltAlong = (Double)(Utils.getJointParameter(m_joint, "DistGussetBoltAlong", Utils.roundValueUp(dMinEdgeDist * ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"), 5.0)));
                fillerData.dOffset = (Double)(Utils.getJointParameter(m_joint, "Offset", 0.0));
                fillerData.nCreateBoltsInside = (Int32)(Utils.getJointParameter(m_joint, "CreateBoltsInside", 1));

                Double dFlangeOrLeg = 0.0;
                // Input object 0 is cast to IBeam and asked for its gauge line distance.
                // dFlangeOrLeg is set to 0.0 first because it feeds the fallback test on the next
                // statement.
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dFlangeOrLeg, false);

                // The fallback is the gauge distance only when it is positive, otherwise 30.0. For
                // example, a returned 0.0 gives a default of 30.0, and a returned 55.0 gives 55.0.
                fillerData.dTrusquinage = (Double)(Utils.getJointParameter(m_joint, "Trusquinage", dFlangeOrLeg > 0 ? dFlangeOrLeg : 30.0));
                fillerData.nNoBoltsAcross = (Int32)(Utils.getJointParameter(m_joint, "NoBoltsAcross", 1));
                fillerData.dDistBtwBoltsAcross = (Double)(Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50.0));
                fillerData.dDistGussetBoltAcross = (Double)(Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0.0));
            }

            // GP - End Plate
            //
            fillerData.nCreateEndPlatePg9 = (Int32)(Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0));
            // End plate data is read whether or not CreateEndPlatePg9 is set, so these fields are
            // always filled.
            fillerData.dThicknessPg9 = (Double)(Utils.getJointParameter(m_joint, "ThicknessPg9", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness")));
            fillerData.nWidthLayoutPg9 = (Int32)(Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0));
            fillerData.dWidthPg9 = (Double)(Utils.getJointParameter(m_joint, "WidthPg9", 0.0));
            fillerData.dWidthOffset1Pg9 = (Double)(Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0));
            fillerData.dWidthOffset2Pg9 = (Double)(Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0));
            fillerData.nHeightLayoutPg9 = (Int32)(Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0));
            fillerData.dHeightPg9 = (Double)(Utils.getJointParameter(m_joint, "HeightPg9", 0.0));
            fillerData.dHeightOffset1Pg9 = (Double)(Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0));
            fillerData.dHeightOffset2Pg9 = (Double)(Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0));
            fillerData.nBoltLayout = (Int32)(Utils.getJointParameter(m_joint, "BoltLayout", 0));
            fillerData.nBoltsOnGaugeLine = (Int32)(Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1));
            fillerData.dGauge = (Double)(Utils.getJointParameter(m_joint, "Gauge", 0.0));
            // The edge distances and offsets default to the Pattern_Wy entry of defaults group 0,
            // and the intermediate distance defaults to Pattern_Dx.
            fillerData.dEdgeDistance1 = (Double)(Utils.getJointParameter(m_joint, "EdgeDistance1", ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy")));
            fillerData.dEdgeDistance2 = (Double)(Utils.getJointParameter(m_joint, "EdgeDistance2", ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy")));
            fillerData.dOffset1 = (Double)(Utils.getJointParameter(m_joint, "Offset1", 0.0));
            // The end plate defaults to 2 bolts, with 1 on the gauge line.
            fillerData.nNumberOfBolts = (Int32)(Utils.getJointParameter(m_joint, "NumberOfBolts", 2));
            fillerData.dIntermediateDistance = (Double)(Utils.getJointParameter(m_joint, "IntermediateDistance", ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx")));
            fillerData.dEdgeDistance3 = (Double)(Utils.getJointParameter(m_joint, "EdgeDistance3", ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy")));
            fillerData.dEdgeDistance4 = (Double)(Utils.getJointParameter(m_joint, "EdgeDistance4", ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy")));
            fillerData.dOffset2 = (Double)(Utils.getJointParameter(m_joint, "Offset2", 0.0));
            fillerData.dBoltsDiameter = (Double)(Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")));
            fillerData.sBoltsStandard = (String)(Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm")));
            fillerData.sBoltsMaterial = (String)(Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material")));
            fillerData.sBoltsSet = (String)(Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur")));

            // Slotted holes
            //
            fillerData.nSlottedParts = (Int32)(Utils.getJointParameter(m_joint, "SlottedParts", 0));
            fillerData.nSlotDirection = (Int32)(Utils.getJointParameter(m_joint, "SlotDirection", 0));
            fillerData.dSlotOffset = (Double)(Utils.getJointParameter(m_joint, "SlotOffset", 0.0));
            // The slot length defaults to twice the default bolt diameter from group 401. For
            // example, a diameter of 20 gives 40; it does not follow the diameters read above.
            fillerData.dSlotLength = (Double)(Utils.getJointParameter(m_joint, "SlotLength", 2.0 * ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")));
        }

        /// <summary>
        /// Runs a one-time migration guarded by the module-specific flag
        /// "ConvertedOldLoadingCases", which is read with a default of 0. When the flag is 0,
        /// loading cases whose names exactly match one of three legacy strings are renamed to
        /// SimpleMaxTorsor, SimpleMaxTorsor2 and SimpleMaxTorsor3, and the flag is then set to 1.
        /// The method is public and is also called from setDefaultValues.
        /// </summary>
        public void convertOldMaxTorsorsInternalNames()
        {
            int nConverted = (Int32)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConvertedOldLoadingCases", 0));

            if (nConverted == 0)
            {
                // The module's loading cases are fetched once, edited in place, and written back
                // below.
                JointLoadingCases loadingCases = m_joint.GetJointNSAModuleLoadingCases(this);
                if (loadingCases != null)
                {
                    if (loadingCases.Count > 0)
                    {
                        // The legacy names are compared with ==, which is an exact, case-sensitive
                        // string match.
                        string sTorsorName1 = "Beam 1 #@#@#-";
                        string sTorsorName2 = "Beam 2 #@#@#-";
                        string sTorsorName3 = "Beam 3 #@#@#-";

                        // Every case is visited, so several cases carrying the same legacy name
                        // are all renamed.
                        for (int i = 0; i < loadingCases.Count; i++)
                        {
                            string sCaseName = loadingCases[i].Name;
                            // The three tests are independent ifs on the saved original name.
                            // Since the three legacy strings differ, at most one can match per
                            // case.
                            if (sCaseName == sTorsorName1)
                            {
                                loadingCases[i].Name = "SimpleMaxTorsor";
                            }
                            if (sCaseName == sTorsorName2)
                            {
                                loadingCases[i].Name = "SimpleMaxTorsor2";
                            }
                            if (sCaseName == sTorsorName3)
                            {
                                loadingCases[i].Name = "SimpleMaxTorsor3";
                            }
                        }
                    }

                    // The collection is written back whenever it is non-null, even if it was empty
                    // or nothing was renamed.
                    m_joint.SetJointNSAModuleLoadingCases(this, loadingCases);
                }

                // The flag is set even when the loading cases were null, so the conversion is
                // never attempted again for this joint and module.
                m_joint.SetJointNSAModuleSpecificData(this, 1, "ConvertedOldLoadingCases");
            }
        }

        /// <summary>
        /// Prepares the design state shared by the rest of the class: the design system, report and
        /// standard options, efforts for beams 1 to 3, profile data for four beams, and plate
        /// materials. bShowLoadCaseName is set to true and never changed here.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // This runs first so that legacy case names are already converted before
            // computeTheEfforts reads the loading cases.
            convertOldMaxTorsorsInternalNames();

            bShowLoadCaseName = true;
            // SI is the starting value; Utils.getDesignSystem receives it by ref and may replace
            // it with the joint's own system.
            m_DesignSystem = DesignSystem.DesignSystem_SI;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each option is read from module-specific data under its key, with a default from the
            // code or from ASDefaultsProvider, and the integer is cast straight to its enum. An
            // out-of-range number becomes an undefined enum value rather than an error.
            m_BoltThreadCondition = (eBoltThreadCondition)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0));
            m_ConclusionReportFormat = (eTextReportFormat)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat")));
            m_DetailedReportFormat = (eDetailedReportFormat)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat")));
            m_StandardEN = (eStandardEN)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0));
            // m_Steel is read from the key "Exposed".
            m_Steel = (eSteel)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", 0));
            m_DisplayOptions = (eDisplayOptions)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions")));

            // The loading cases are fetched again for each beam index 1, 2 and 3. Each call fills
            // that beam's moment, axial and shear outputs plus its case names.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM1, out m_dfN1, out m_dfV1, out m_sCaseName1, 1);
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM2, out m_dfN2, out m_dfV2, out m_sCaseName2, 2);
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM3, out m_dfN3, out m_dfV3, out m_sCaseName3, 3);

            // The combined arrays are sized by the smallest of the three case-name Lengths, so an
            // index below nMinLen is in range for all three beams' results. For example, lengths
            // 4, 3 and 5 give arrays of 3. The new arrays start filled with zeros.
            int nMinLen = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            m_dfMc = new double[nMinLen];
            m_dfNc = new double[nMinLen];
            m_dfVc = new double[nMinLen];

            IPoint3d oPoint;
            // The intersection of the input objects is the reference point for profile 0 only.
            Utils.getIntersectionPoint(m_joint.InputObjects, out oPoint);

            // The loop requires at least four input objects, each castable to IBeam, or the index
            // or cast throws.
            m_ProfilesData = new ProfileData[4];
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    // Beam 0 is measured from the common intersection point.
                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], oPoint);
                }
                else
                {
                    // Beams 1 to 3 are measured from the origin of the outer cut coordinate system
                    // that getCutOuterCS returns through member3 for a cut against beam 0.
                    ICS3d member3 = null;
                    eBeamEnd end3 = eBeamEnd.kBeamStart;
                    ((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, ref member3, ref end3, true);
                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], member3.Origin);
                }
            }

            // Both plate materials start from the same group 300 default material name. Outside
            // checking mode they stay that way.
            m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            m_EndPlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));

            // Overwrite material with object material on affter analysis
            //
            if (bUsedForChecking)
            {
                // These flags let the scan stop as soon as one Gusset-role and one EndPlate-role
                // object have been found.
                bool bGussetPlateMat = false;
                bool bEndPlateMat = false;

                // Roles are matched by name prefix. If several Gusset objects appear before an
                // EndPlate one, each replaces m_PlateMaterial, so the last one seen before the
                // break wins.
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string roleName = ((IRole)m_joint.CreatedObjects[i].RoleObject).Name.ToString();

                    if (roleName.StartsWith("Gusset"))
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bGussetPlateMat = true;
                    }

                    if (roleName.StartsWith("EndPlate"))
                    {
                        m_EndPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bEndPlateMat = true;
                    }

                    // Once both materials are found, the remaining created objects are not
                    // inspected.
                    if (bGussetPlateMat && bEndPlateMat)
                        break;
                }
            }
        }
    }
}
