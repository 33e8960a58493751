using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>BasePlateDesign.CheckJoint as the host runs it, on the example's column base.</summary>
    public class BasePlateTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate"));
            // Both flags are set because LC1 passes and LC2 fails.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 60 kNm with 200 kN of compression: the outer anchors 60 x 330.5 / 257941 - 200 / 6 = 43.54 kN
            Assert.Contains("43.54 kN ≤ 203.33 kN", run.Report);
            // the outer row's T-stub with the plate's fy: 2 x 0.25 x 194.46 x 30² x 355 / 30.95
            Assert.Contains("Ft,ep,Rd,1 = min(1003.74 kN; 406.66 kN)", run.Report);
            // the anchors' shear, αbc = 0.44 - 0.0003 x 640 = 0.248: 0.248 x 800 x 353 / 1.25
            Assert.Contains("6.67 kN ≤ 56.03 kN", run.Report);
            // the web's two seams of 196 mm
            Assert.Contains("40 kN ≤ 615.59 kN", run.Report);
            // the base's moment resistance, left side in compression and right side in tension (Table 6.7), with the
            // flange's Fc,fc,Rd from Mc,Rd about the column's strong axis
            Assert.Contains("663.38 kNm / (300 mm − 19 mm)", run.Report);
            Assert.Contains("91.53 = min(-1235.77; -91.53)", run.Report);
            // LC2, 300 kNm: the outer anchors in tension beyond Ft,Rd
            Assert.Contains("367.72 kN ≤ 203.33 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
            // An undefined value would print as NaN while the verdicts could still hold.
            Assert.DoesNotContain("NaN", run.Report);
        }

        [Fact]
        public void AFootingGivesTheConcreteClassInsteadOfTheSetting()
        {
            // The footing line sets C40/50, and SecondaryConcreteObject makes the check take the
            // class from that footing. 26.67 is 40 / 1.5 in the same way as 16.67 is 25 / 1.5.
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate").Concat("concrete Footing C40/50", "param SecondaryConcreteObject 1"));
            // fjd of C40/50 instead of C25/30's 16.67 N/mm²
            Assert.Contains("200 kN ≤ 26.67 N/mm² · (2 · 145.39 mm · 426.39 mm)", run.Report);
        }

        [Fact]
        public void AColumnWithoutItsFootingIsNotChecked()
        {
            // SecondaryConcreteObject is set but there is no footing line, so no concrete is
            // found. The joint is skipped, the status is OK alone and no report is written.
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate").Concat("param SecondaryConcreteObject 1"));
            Assert.Equal(eJointStatus.kJointStatusOK, run.Status);
            Assert.Null(run.Report);
        }
    }
}
