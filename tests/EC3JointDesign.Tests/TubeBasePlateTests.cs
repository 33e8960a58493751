using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>TubeBasePlateDesign.CheckJoint as the host runs it, on the example's tube column base.</summary>
    public class TubeBasePlateTests
    {
        [Fact]
        public void TheExampleJointsBaseCarriesTheFirstMomentAndNotTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("tube-base-plate"));
            // Both flags are expected together: the joint is checked through, and LC2's moment
            // check fails without stopping the run.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // four corner anchors 300 mm apart, over the 200 mm of EN 1993-1-8 Table 3.3
            Assert.Contains("48.4 mm ≤ 300 mm ≤ 200 mm", run.Report);
            // LC1: 40 kNm x 246 mm / (2 x 246²) - 50 kN / 4 on each anchor of the tension side
            Assert.Contains("68.8 kN ≤ 141.12 kN", run.Report);
            // each anchor's T-stub of the plate, leff = m = 70.71 mm, against the anchor's own Ft,Rd
            Assert.Contains("Ft,ep,Rd,1 = min(110.94 kN; 141.12 kN)", run.Report);
            // the base's moment resistance 48.73 kNm: LC1's 40 kNm carried, LC2's 80 kNm not
            Assert.Contains("40 kN ≤ 48.73 kN", run.Report);
            // A failing check must still be written into the report, with its numbers, beside the
            // passing one.
            Assert.Contains("80 kN ≤ 48.73 kN", run.Report);
            // Guards against report lines whose values were missing or came out of undefined
            // arithmetic.
            Assert.DoesNotContain("not found", run.Report);
            Assert.DoesNotContain("NaN", run.Report);
        }

        [Fact]
        public void StiffenersAddToTheColumnsShearResistance()
        {
            // The same example joint, with stiffener parameters appended after its own lines.
            var run = ExampleJoints.Check(ExampleJoints.Lines("tube-base-plate").Concat("param CreateStiff1 1",
                "param stiffenerThickness 10", "param StiffHeight 150", "param StiffWidthBottom1 100"));
            Assert.Contains("Vwp,add,Rd of the transverse stiffeners", run.Report);
            Assert.Contains("20 kN ≤ 642.22 kN", run.Report);
        }
    }
}
