using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>SingleGussetDesign.CheckJoint as the host runs it, on the example's bracing gusset joint.</summary>
    public class SingleGussetTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-gusset"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 100 kN in the bracing: two bolts in single shear, 50 kN each
            Assert.Contains("50 kN ≤ 94.08 kN", run.Report);
            // the gusset's effective width behind the bolts, 2 x 70 x tan 30° = 80.83 mm: 12 x 80.83 x 275 N/mm²
            Assert.Contains("100 kN ≤ 266.74 kN", run.Report);
            // LC2, 300 kN: block tearing of the angle, 275 x 800 / √3 = 127.02 kN
            Assert.Contains("300 kN ≤ 127.02 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void ACompressedBracingHasTheGussetCheckedForBuckling()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-gusset").Without("load").Concat("load LC1 0 -100 0"));
            Assert.Contains("Flexural buckling", run.Report);
            Assert.Contains("100 kN ≤ 356.44 kN", run.Report);
        }
    }
}
