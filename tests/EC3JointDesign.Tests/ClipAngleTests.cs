using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>ClipAngleDesign.CheckJoint as the host runs it, on the example's web cleat joint.</summary>
    public class ClipAngleTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("clip-angle"));
            // The status is a set of flags, so one failing load case adds VERIFICATION_FAIL to OK
            // rather than replacing it.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 120 kN at 50 mm from the bolts on the secondary web, in double shear:
            // FV = 40 kN, FM = 120 x 50 x 75 / (2 x 75²) = 40 kN, Fv,Rd = 2 x 94.08 kN
            Assert.Contains("56.57 kN ≤ 188.16 kN", run.Report);
            // LC2, 450 kN: the beam web's net section, 0.9 x 430 x (230 - 3 x 22) x 7.1 / (√3 x 1.25)
            Assert.Contains("450 kN ≤ 208.13 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void AnglesWeldedToTheMainMemberHaveTheirWeldCheckedInsteadOfTheBolts()
        {
            // Without("load") drops every load case of the file, so LC1 below is the only one,
            // read after the file's parameters.
            var run = ExampleJoints.Check(ExampleJoints.Lines("clip-angle").Without("load")
                .Concat("param WeldedAt 1", "param WeldSizeMain 5", "load LC1 0 0 120"));
            // With LC2 gone and the bolts on the main member replaced by the weld, nothing fails,
            // so OK stands alone.
            Assert.Equal(eJointStatus.kJointStatusOK, run.Status);
            Assert.DoesNotContain("Verification of the bolts on the main member", run.Report);
            // two welds 5 mm, 380 mm long each: 2 x 233.66 N/mm² x 5 x 380
            Assert.Contains("120 kN ≤ 887.9 kN", run.Report);
        }

        [Fact]
        public void AWeldBelowTheMinimumThroatFailsThoughItsStressesPass()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("clip-angle").Without("load")
                .Concat("param WeldedAt 1", "param WeldSizeMain 2", "load LC1 0 0 120"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // The 3 mm minimum throat against the given 2 mm fails the joint on its own.
            Assert.Contains("3 mm ≤ 2 mm", run.Report);
        }
    }
}
