using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>DoubleGussetDesign.CheckJoint as the host runs it, on the example's V bracing gusset joint.</summary>
    public class DoubleGussetTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("double-gusset"));
            // OK and VERIFICATION_FAIL together: LC1 passes and LC2 fails.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1: the first bracing pulls 100 kN, the second pushes 100 kN: the gusset's weld to the flange
            // (2 x 681.55 mm of 6 mm) takes 141.4 kN along it, τ∥ = 17.29 N/mm², and their moment
            Assert.Contains("44.04 N/mm² ≤ 404.71 N/mm²", run.Report);
            // the compressed bracing's gusset in buckling: 30° spread over the bolt rows and half the distance between the bracings
            Assert.Contains("100 kN ≤ 568.31 kN", run.Report);
            // LC2, 300 kN: the bolts of each bracing, 150 kN each, beyond 94.08 kN
            Assert.Contains("150 kN ≤ 94.08 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void TwoBracingsPullingAlikeLeaveTheGussetWeldWithoutShearAlongIt()
        {
            // Six values, three for each bracing: both pull 100 kN.
            var run = ExampleJoints.Check(ExampleJoints.Lines("double-gusset").Without("load").Concat("load LC1 0 100 0 0 100 0"));
            // the horizontal components cancel: only 141.4 kN across the weld, σ⊥ = τ⊥ = 12.23 N/mm²
            Assert.Contains("√((12.23 N/mm²)² + 3 · ((12.23 N/mm²)² + (0 N/mm²)²))", run.Report);
        }

        [Fact]
        public void EachBracingIsCheckedWithItsOwnGrade()
        {
            var lines = ExampleJoints.Lines("double-gusset");
            // FindIndex gives -1 when no line matches, and the indexer then throws. Replacing in
            // place keeps the bracing's position and changes only its grade.
            lines[lines.FindIndex(l => l.StartsWith("beam L100x100x10"))] = "beam L100x100x10 S355 -205.3553,0,-205.3553 -2205.3553,0,-2205.3553 up 0,1,0";
            var run = ExampleJoints.Check(lines);
            // the first bracing's bearing at fu 510, the second's at 430
            Assert.Contains("510 N/mm² · 20 mm · 10 mm", run.Report);
            // The second bracing keeps the file's grade.
            Assert.Contains("430 N/mm² · 20 mm · 10 mm", run.Report);
        }
    }
}
