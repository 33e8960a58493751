using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>MomentEndPlateDesign.CheckJoint as the host runs it, on the example's end plate moment joint.</summary>
    public class MomentEndPlateTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("moment-end-plate"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 120 kNm: the top row's pair of bolts, 2 x 120 x 308.25 / (2 x 172779.75) = 214.09 kN, against the
            // end plate's T-stub
            Assert.Contains("214.09 kN ≤ 343.75 kN", run.Report);
            // the column web in compression, Fc,Ed = 120 kNm / 386.5 mm
            Assert.Contains("310.48 kN ≤ 801.71 kN", run.Report);
            // the initial rotational stiffness and the joint's class
            Assert.Contains("Sj,ini = 24821.44 kNm/rad", run.Report);
            // LC2, 320 kNm: the end plate in bending under the top row
            Assert.Contains("570.9 kN ≤ 343.75 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void ABeamOnAMainBeamsWebIsCheckedAsABeamToBeamJoint()
        {
            var lines = ExampleJoints.Lines("moment-end-plate").Without("beam", "plate");
            lines.Insert(1, "beam HEB300 S355 0,-3000,0 0,3000,0");
            lines.Insert(2, "beam IPE400 S275 25.5,0,0 4000,0,0");
            var run = ExampleJoints.Check(lines);
            Assert.Contains("The moment is not carried by the end plate in this configuration", run.Report);
            Assert.DoesNotContain("Rotational stiffness", run.Report);
        }
    }
}
