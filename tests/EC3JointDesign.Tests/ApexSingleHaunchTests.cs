using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>ApexSingleHaunchDesign.CheckJoint as the host runs it, on the example's haunched ridge joint.</summary>
    public class ApexSingleHaunchTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("apex-haunch"));
            // Status is a flag set, so a run where LC1 passes and LC2 fails carries OK and
            // VERIFICATION_FAIL together.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1: the rafters' compression, 36.82 kN square to the end plate, takes off the top row's tension
            Assert.Contains("2 · (76.94 kNm · 473.73 mm / (2 · 382609.25 mm²) - 36.82 kN / (1 · 8))", run.Report);
            Assert.Contains("181.31 kN ≤ 271.79 kN", run.Report);
            // the haunch flange in compression, its width the 180 mm of the IPE400's flange
            Assert.Contains("154.35 kN ≤ 835.31 kN", run.Report);
            Assert.Contains("Sj,ini = 562678.74 kNm/rad", run.Report);
            // LC2, 350 kNm: the top row far beyond its resistance
            Assert.Contains("850.65 kN ≤ 271.79 kN", run.Report);
            // A passing verdict doesn't prove the report was filled, so no "not found" or "NaN"
            // text may appear in it.
            Assert.DoesNotContain("not found", run.Report);
            Assert.DoesNotContain("NaN", run.Report);
        }

        [Fact]
        public void AHoggingMomentPutsTheTopRowsInTensionAndTheHaunchFlange()
        {
            // Only the load lines are swapped, so the geometry stays the example's and the single
            // load case leaves no fail flag.
            var run = ExampleJoints.Check(ExampleJoints.Lines("apex-haunch").Without("load").Concat("load LC1 -80 -40 30"));
            Assert.Equal(eJointStatus.kJointStatusOK, run.Status);
            Assert.Contains("Haunch flange in tension", run.Report);
            // The lever arm and the sum of squares differ from LC1's 473.73 mm and 382609.25 mm²
            // because other rows are now in tension.
            Assert.Contains("83.06 kNm · 503.22 mm / (2 · 443588.66 mm²)", run.Report);
        }
    }
}
