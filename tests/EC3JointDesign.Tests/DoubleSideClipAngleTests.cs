using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>DoubleSideClipAngle.CheckJoint as the host runs it, on the example's double-sided web cleat joint.</summary>
    public class DoubleSideClipAngleTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("double-side-clip-angle"));
            // LC1 passes and LC2 fails, so both flags are set.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, the first beam: 120 kN on its three bolts in double shear, FV = 40 kN and from the eccentricity
            // FM = 44.4 kN on the outer bolt
            Assert.Contains("59.76 kN ≤ 188.16 kN", run.Report);
            // LC2, 450 kN: bearing on the first beam's web fails
            Assert.Contains("224.1 kN ≤ 108.24 kN", run.Report);
            // the conclusion's side headings hold no verification of their own, so they carry no verdict
            Assert.Contains("   Verification on the left side" + System.Environment.NewLine, run.Conclusion);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void AMomentPutsTheSharedBoltsThroughTheMainWebInTension()
        {
            // rows at 0, 75, 150 mm from the bottom row, two bolts a row: Σyi² = 2 x (75² + 150²) = 56250 mm²;
            // Ft,Ed = 20 kNm x 150 mm / 56250 mm² = 53.33 kN
            var run = ExampleJoints.Check(ExampleJoints.Lines("double-side-clip-angle").Without("load")
                .Concat("load LC1 20 0 120 0 0 100"));
            // Ft,Rd = 0.9 x 800 x 245 / 1.25 = 141.12 kN a bolt.
            Assert.Contains("53.33 kN ≤ 141.12 kN", run.Report);
        }

        [Fact]
        public void PreloadedBoltsThatSlipAtTheUltimateLimitStateFailTheJoint()
        {
            // category C: Fs,Rd = 2 x 0.4 x 0.7 x 800 x 245 / 1.25 = 87.81 kN; the first beam's 200 kN gives 99.6 kN on its outer bolt
            var run = ExampleJoints.Check(ExampleJoints.Lines("double-side-clip-angle").Without("load", "setting")
                .Concat("setting BoltsOption 1", "setting SlipResistant 1", "setting FrictionClass 1", "load LC1 0 0 200 0 0 50"));
            Assert.Contains("99.6 kN ≤ 87.81 kN", run.Report);
            // Slip alone fails the joint, though its bolts carry the load in shear and bearing.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
        }
    }
}
