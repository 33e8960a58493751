using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>TripleGussetDesign.CheckJoint as the host runs it, on the example's three-bracing gusset joint.</summary>
    public class TripleGussetTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("triple-gusset"));
            // LC1 passes and LC2 fails, so both flags are set.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1: the vertical bracing's 50 kN on its two bolts
            Assert.Contains("25 kN ≤ 94.08 kN", run.Report);
            // the gusset's weld to the flange under the three bracings' forces
            Assert.Contains("50.72 N/mm² ≤ 404.71 N/mm²", run.Report);
            // LC2, 300 kN: block tearing of the first angle, bolted on one leg (Veff,2)
            Assert.Contains("300 kN ≤ 180.73 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void ABracingWithoutBoltsOrWeldsIsReportedAndLeftUnchecked()
        {
            // Nine values, three for each bracing. The second bracing is given no bolt lines.
            var run = ExampleJoints.Check(ExampleJoints.Lines("triple-gusset").Without("load").Concat(
                "param GDNoLinesDiag2 0", "load LC1 0 100 0 0 50 0 0 -100 0"));
            // The unchecked bracing is only reported and sets no VERIFICATION_FAIL.
            Assert.Equal(eJointStatus.kJointStatusOK, run.Status);
            Assert.Contains("The bolts of the bracing members are not verified.", run.Report);
        }
    }
}
