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
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 60 kNm with 200 kN of compression: the outer anchors 60 x 330.5 / 257941 - 200 / 6 = 43.54 kN
            Assert.Contains("43.54 kN ≤ 203.33 kN", run.Report);
            // the base's moment resistance, left side in compression and right side in tension (Table 6.7)
            Assert.Contains("91.53 = min(-982.64; -91.53)", run.Report);
            // LC2, 300 kNm: the outer anchors in tension beyond Ft,Rd
            Assert.Contains("367.72 kN ≤ 203.33 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
            Assert.DoesNotContain("NaN", run.Report);
        }

        [Fact]
        public void AFootingGivesTheConcreteClassInsteadOfTheSetting()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate").Concat("concrete Footing C40/50", "param SecondaryConcreteObject 1"));
            // fjd of C40/50 instead of C25/30's 16.67 N/mm²
            Assert.Contains("200 kN ≤ 26.67 N/mm² · (2 · 145.39 mm · 426.39 mm)", run.Report);
        }

        [Fact]
        public void AColumnWithoutItsFootingIsNotChecked()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("base-plate").Concat("param SecondaryConcreteObject 1"));
            Assert.Equal(eJointStatus.kJointStatusOK, run.Status);
            Assert.Null(run.Report);
        }
    }
}
