using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>CornerBasePlateDesign.CheckJoint as the host runs it, on the example's corner column base.</summary>
    public class CornerBasePlateTests
    {
        [Fact]
        public void TheExampleJointsAnchorsCarryTheFirstUpliftAndFailUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("corner-base-plate"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // Each leg's anchors get a verification of their own.
            Assert.Contains("Verification of the bolts on leg 2", run.Report);
            // two M16 anchors across the 110 mm leg, 55 mm apart: 27.5 mm to the leg's edges
            Assert.Contains("21.6 mm ≤ 27.5 mm ≤ 80 mm", run.Report);
            // the four anchors in tension, Ft,Rd = 0.9 x 800 x 157 / 1.25: LC1's 15 kN carried, LC2's 400 kN not
            Assert.Contains("3.75 kN ≤ 90.43 kN", run.Report);
            // LC2's 400 kN over the four anchors gives 100 kN each.
            Assert.Contains("100 kN ≤ 90.43 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void NarrowLegsLeaveTheAnchorsTooNearTheEdge()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("corner-base-plate").Without("load").Concat(
                "param LegWidth1 70", "param LegWidth2 70", "load LC1 0 15 5"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // With 70 mm legs the anchors are (70 - 55) / 2 = 17.5 mm from the edges, under the
            // 21.6 mm minimum.
            Assert.Contains("21.6 mm ≤ 17.5 mm ≤ 80 mm", run.Report);
        }

        [Fact]
        public void ALegWithoutAnchorsLeavesTheOtherLegChecked()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("corner-base-plate").Without("load").Concat("param Leg1CreateBolts 0", "load LC1 0 15 5"));
            // Dropping leg 1's anchors still leaves the same 3.75 kN anchor check in the report.
            Assert.Contains("3.75 kN ≤ 90.43 kN", run.Report);
        }
    }
}
