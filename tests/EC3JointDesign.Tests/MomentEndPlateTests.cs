using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>MomentEndPlateDesign.CheckJoint as the host runs it, on the example's end plate moment joint.</summary>
    public class MomentEndPlateTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("moment-end-plate"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 120 kNm: the top row's pair of bolts, 2 x 120 x 438.25 / (2 x 385774.75) = 136.32 kN, against the
            // end plate's T-stub
            Assert.Contains("136.32 kN ≤ 258.23 kN", run.Report);
            // the column web in compression, Fc,Ed = 120 kNm / 386.5 mm, and in buckling: λ = 0.64, χ = 0.76 by
            // EN 1993-1-1 (6.49)
            Assert.Contains("310.48 kN ≤ 801.71 kN", run.Report);
            Assert.Contains("310.48 kN ≤ 817.25 kN", run.Report);
            // the initial rotational stiffness and the joint's class
            Assert.Contains("Sj,ini = 51849.5 kNm/rad", run.Report);
            // LC2, 320 kNm: the end plate in bending under the top row
            Assert.Contains("363.53 kN ≤ 258.23 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void IdenticalLoadCasesGiveIdenticalBoltRows()
        {
            // two rows above the top flange: each load case trims the outer one from the bolt pattern anew
            var run = ExampleJoints.Check(ExampleJoints.Lines("moment-end-plate").Without("load").Concat(
                "param TopLines 2", "param TopIntermedDist 60", "load LC1 120 0 100", "load LC2 120 0 100"));
            Assert.Equal(2, run.Report.Split(new[] { "136.32 kN ≤ 258.23 kN" }, System.StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void ADiagramThatCannotBeWrittenIsLeftOutOfTheReport()
        {
            // a folder where the first load case's diagram and the conclusion's moment diagram (moments of both signs)
            // are to be written
            var run = ExampleJoints.Check(ExampleJoints.Lines("moment-end-plate").Concat("load LC3 -120 0 100"), m =>
            {
                string sBase = m.Joint.GetModuleOutputFileName(m);
                System.IO.Directory.CreateDirectory(sBase + "0.jpg");
                System.IO.Directory.CreateDirectory(sBase + "MomentConclusion.jpg");
            });
            Assert.DoesNotContain("Design0.jpg", run.Html);
            Assert.DoesNotContain("MomentConclusion.jpg", run.Html);
            Assert.Contains("Design0Stiffness.jpg", run.Html);
            Assert.Contains("StiffnessConclusion.jpg", run.Html);
        }

        [Fact]
        public void AWebDoublerPlateWithFilletWeldsStiffensTheWebAsFilletWeldsDo()
        {
            // EN 1993-1-8, 6.2.6.3 (8): 1.4 · twc for fillet welds (1.5 · twc would be a butt weld's)
            var run = ExampleJoints.Check(ExampleJoints.Lines("moment-end-plate").Concat("param WebDoubler 1", "weld Weld#22"));
            Assert.Contains("206.72 mm · 15.4 mm · 355 N/mm²", run.Report);
        }

        [Fact]
        public void ABeamOnAMainBeamsWebIsCheckedAsABeamToBeamJoint()
        {
            var lines = ExampleJoints.Lines("moment-end-plate").Without("beam", "plate");
            lines.Insert(1, "beam HEB300 S355 0,-3000,0 0,3000,0");
            lines.Insert(2, "beam IPE400 S275 25.5,0,0 4000,0,0");
            var run = ExampleJoints.Check(lines);
            Assert.Contains("The moment is not carried by the end plate in this configuration", run.Report);
            Assert.DoesNotContain("Rotational stiffness", run.Report);
        }
    }
}
