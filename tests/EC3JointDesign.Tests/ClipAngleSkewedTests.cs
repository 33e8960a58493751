using System.Linq;
using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>ClipAngleSkewedDesign.CheckJoint as the host runs it, on the example's skewed cleat joint.</summary>
    public class ClipAngleSkewedTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("clip-angle-skewed"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // the bolts on the secondary web: 90 - 50 mm to the leg's end, less tan 60° x 7.1 / 2 for the skew
            Assert.Contains("26.4 mm ≤ 33.85 mm ≤ 68.4 mm", run.Report);
            Assert.Contains("44.34 kN ≤ 188.16 kN", run.Report);
            // LC2, 400 kN: bearing on the beam web fails
            Assert.Contains("177.35 kN ≤ 108.24 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void TheCleatsAreOfTheGradeOfTheFoldedCleatParts()
        {
            var lines = ExampleJoints.Lines("clip-angle-skewed").Select(l => l.Replace("S275 10", "S355 10")).ToList();
            Assert.Contains("510 N/mm² · 20 mm · 20 mm", ExampleJoints.Check(lines).Report);
        }
    }
}
