using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>FlangeHaunchDesign.CheckJoint as the host runs it, on the example's haunched rafter joint.</summary>
    public class FlangeHaunchTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("flange-haunch"));
            // OK with VERIFICATION_FAIL: LC1 passes, LC2 fails.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 100 kNm: the top bolt row against the end plate's T-stub
            Assert.Contains("209.58 kN ≤ 272.99 kN", run.Report);
            // the compression at the haunch flange, 100 kNm over the 586.29 mm lever arm of the haunched section
            Assert.Contains("180.56 kN ≤ 801.71 kN", run.Report);
            Assert.Contains("Sj,ini = 61731.35 kNm/rad", run.Report);
            // LC2, 450 kNm: the top row far beyond its resistance
            Assert.Contains("960.62 kN ≤ 272.99 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
            Assert.DoesNotContain("NaN", run.Report);
        }

        [Fact]
        public void WithoutTheHaunchTheLeverArmIsTheRaftersOwn()
        {
            // HaunchType 0 removes the haunch; the load case is replaced with a single one.
            var run = ExampleJoints.Check(ExampleJoints.Lines("flange-haunch").Without("load").Concat("param HaunchType 0", "load LC1 -100 -20 100"));
            Assert.DoesNotContain("Bottom haunch", run.Report);
            // 100 kNm / 386.5 mm = 258.73 kN at the rafter's compression flange.
            Assert.Contains("100 kNm / 386.5 mm", run.Report);
        }
    }
}
