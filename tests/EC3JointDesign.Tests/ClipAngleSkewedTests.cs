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
            // the bolts on the secondary web: 90 - 50 mm to the leg's end, less tan 30° x 7.1 / 2 for the skew from square
            Assert.Contains("26.4 mm ≤ 37.95 mm ≤ 68.4 mm", run.Report);
            Assert.Contains("46.18 kN ≤ 188.16 kN", run.Report);
            // LC2, 400 kN: bearing on the beam web fails
            Assert.Contains("184.74 kN ≤ 108.24 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void TheMainMembersBoltsCarryTheBeamsShearWhicheverWayTheMainBeamIsDrawn()
        {
            // The two strings are the same axis drawn in opposite directions. The report must show
            // the same shares either way.
            foreach (var sAxis in new[] { "0,-2000,0 0,2000,0", "0,2000,0 0,-2000,0" })
            {
                // The replace only acts if the example holds this exact axis text. Otherwise both
                // passes run the unchanged joint and prove nothing.
                var run = ExampleJoints.Check(ExampleJoints.Lines("clip-angle-skewed").Select(l => l.Replace("0,-2000,0 0,2000,0", sAxis)));
                // LC1's 100 kN on the three bolts through the main web, 33.33 kN each, with the eccentricity's share
                Assert.Contains("√((0 kN + -32.97 kN)² + (33.33 kN + 0 kN)²)", run.Report);
            }
        }

        [Fact]
        public void TheCleatsAreOfTheGradeOfTheFoldedCleatParts()
        {
            // Only lines holding "S275 10" change grade. 510 N/mm² is S355's fu, where S275 would
            // show 430 N/mm².
            var lines = ExampleJoints.Lines("clip-angle-skewed").Select(l => l.Replace("S275 10", "S355 10")).ToList();
            Assert.Contains("510 N/mm² · 20 mm · 20 mm", ExampleJoints.Check(lines).Report);
        }
    }
}
