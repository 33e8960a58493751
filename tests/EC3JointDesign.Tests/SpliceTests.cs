using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>SpliceJointDesign.CheckJoint as the host runs it, on the example's bolted beam splice.</summary>
    public class SpliceTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("splice"));
            // LC1 passes and LC2 fails, so both flags are set.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 40 kNm: the two flanges' share of the moment over their lever arm, on the four bolts of a flange
            Assert.Contains("40 kNm · 2 · 33597727.15 mm⁴ / (79989869.46 mm⁴ · 289.3 mm) = 122.34 kN", run.Report);
            // 122.34 kN over four bolts = 30.58 kN.
            Assert.Contains("30.58 kN ≤ 94.08 kN", run.Report);
            // bearing on the beam's flange: e2 = 30 mm across the flange, k1 = 2.8 x 30 / 22 - 1.7
            Assert.Contains("30.58 kN ≤ 1 · 2.12 · 0.61 · 430 N/mm² · 20 mm · 10.7 mm / 1.25", run.Report);
            // the web bolts: the shear 75 mm off each bolt group's centre, on the joint's side of it: the second
            // beam's group takes it with the web's share of the moment, the first beam's group against it
            Assert.Contains("36.08 kN ≤ 188.16 kN", run.Report);
            // The first beam's web bolts: the moment from the eccentricity works against the web's
            // share, leaving less.
            Assert.Contains("14.42 kN ≤ 188.16 kN", run.Report);
            // LC2, 200 kNm: the flange bolts far beyond their shear resistance
            Assert.Contains("146.73 kN ≤ 94.08 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void PreloadedBoltsSlipResistantAtTheUltimateLimitStateAreCheckedForSlip()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("splice").Without("setting").Without("load")
                .Concat("setting BoltsOption 1", "setting SlipResistant 1", "setting FrictionClass 1", "load LC1 40 20 50"));
            // The slip check passes, so OK stands alone.
            Assert.Equal(eJointStatus.kJointStatusOK, run.Status);
            Assert.Contains("Slip resistance at the ultimate limit state (category C)", run.Report);
            // μ = 0.4 of friction class B
            Assert.Contains("37.07 kN ≤ 43.9 kN", run.Report);
        }
    }
}
