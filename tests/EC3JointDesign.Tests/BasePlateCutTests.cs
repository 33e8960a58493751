using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>BasePlateCutDesign.CheckJoint as the host runs it, on the example's cut column base.</summary>
    public class BasePlateCutTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndWarnsUnderTheSecond()
        {
            // Both load cases are the example's; only LC2 goes beyond a resistance.
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate-cut"));
            // this module marks a failed check with a warning
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.JS_warning, run.Status);
            // LC1 on the 400 x 400 plate: the tensioned row of two anchors, 2 x (40 x 240.5 / (2 x 59480.5) - 150 / 4)
            Assert.Contains("86.73 kN ≤ 406.66 kN", run.Report);
            // the base's moment resistance, left side in tension and right side in compression
            Assert.Contains("158.13 = min(206.71; 158.13)", run.Report);
            // LC2, 160 kNm: the anchors beyond Ft,Rd
            Assert.Contains("310.97 kN ≤ 203.33 kN", run.Report);
            // Guards that every value the report asks for was found, whatever the verdicts.
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void WithoutAnchorsOnlyTheWeldsAndTheColumnAreChecked()
        {
            // With Number set to 0 there are no anchors, so their section must be gone while the
            // weld checks still run.
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate-cut").Concat("param Number 0"));
            Assert.DoesNotContain("Verification of the anchor bolts", run.Report);
            Assert.Contains("Verification of the weld of the web to the plate", run.Report);
        }
    }
}
