using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>ShearPlateDesign.CheckJoint as the host runs it, on the example's fin plate joint.</summary>
    public class ShearPlateTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("shear-plate"));
            // LC1 passes and LC2 fails, so both flags are set.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 150 kN at 60 mm from the bolt line: FV = 50 kN, FM = 150 x 60 x 70 / (2 x 70²) = 64.29 kN a bolt;
            // Fv,Rd = 0.6 x 800 x 245 / 1.25 = 94.08 kN
            Assert.Contains("81.44 kN ≤ 94.08 kN", run.Report);
            // LC2, 420 kN: the shear plate, 230 x 10 S275, yields in shear: Vpl,Rd = 275 x 2300 / √3 = 365.17 kN
            Assert.Contains("420 kN ≤ 365.17 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
            // Carriage returns are removed so the expected text holds on any platform's line ends.
            Assert.Contains("Load case: LC1\n   Verification of the bolts: OK", run.Conclusion.Replace("\r", ""));
        }

        /// <summary>The beam framing into the web of an HEB300 beam, its top flange coped.</summary>
        private static List<string> BeamToBeam(params string[] extra)
        {
            var lines = new List<string>
            {
                "module ShearPlateDesign",
                "beam HEB300 S355 0,-2000,0 0,2000,0",
                "beam IPE300 S275 15.5,0,0 3000,0,0",
                "plate LugPlate S275 10 5.5,8.55,-115 115.5,8.55,-115 115.5,8.55,115 5.5,8.55,115",
                "weld Weld#10 combi",
                "bolts Bolts 20 2 LugPlate,beam2 65.5,8.55,70 65.5,8.55,0 65.5,8.55,-70",
                "param BoltsMaterial 8.8", "param BoltsDiameter 20", "param PlateThickness 10", "param PlateHeight 230",
                "param HorizNoBolts 1", "param Gr1NoLines 3", "load LC1 0 0 150"
            };
            lines.AddRange(extra);
            return lines;
        }

        [Fact]
        public void ACopedBeamIsCheckedInBendingAtTheCope()
        {
            // The uncoped beam gets no cope check.
            Assert.DoesNotContain("Coped beam", ExampleJoints.Check(BeamToBeam()).Report);
            // cope 49 mm deep (30 mm + the main flange, 19 mm), 144.5 mm long: the tee left, Wpl = 213218 mm³;
            // e = 10 + 144.5 mm; VEd = 150 kN > 0.5 Vpl,Rd = 0.5 x 275 x 7.1 x 251 / √3 = 141.5 kN
            var run = ExampleJoints.Check(BeamToBeam("param TopCope 1", "param TopCopeLength 10", "param TopCopeDepth 30"));
            Assert.Contains("VEd > 0.5 · Vpl,Rd", run.Report);
            // MEd = 150 kN x 154.5 mm = 23.18 kNm at the cope.
            Assert.Contains("23.18 kNm ≤ 58.42 kNm", run.Report);
        }

        [Fact]
        public void APlateWeldedToTheBeamWebIsCheckedForItsWeldInsteadOfBolts()
        {
            // Without the bolts, the weld alone holds the plate to the secondary beam.
            var lines = BeamToBeam("param WeldLocationToSecBeam 1", "param WeldThickAtSecBeam 4").Without("bolts");
            var run = ExampleJoints.Check(lines);
            Assert.DoesNotContain("Verification of the bolts", run.Report);
            Assert.Contains("Verification of the weld on the secondary beam", run.Report);
        }

        [Fact]
        public void AJointWithoutItsSecondaryBeamIsNotChecked()
        {
            // "beam IPE300" drops only the secondary beam. The bolts go too, since they name
            // beam2.
            var run = ExampleJoints.Check(BeamToBeam().Without("beam IPE300", "bolts"));
            Assert.Equal(eJointStatus.kJointStatusNONE, run.Status);
            // No check is run, so no detailed report file is written and Report stays null.
            Assert.Null(run.Report);
        }
    }
}
