using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>SingleSideEndPlateDesign.CheckJoint as the host runs it, on the example's header plate joint.</summary>
    public class SingleSideEndPlateTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-side-end-plate"));
            // LC1 passes and LC2 fails, so both flags are set.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1: 150 kN on six bolts; bearing on the plate with e2 = 30 mm: k1 = 2.8 x 30 / 22 - 1.7 = 2.12
            Assert.Contains("25 kN ≤ 88.32 kN", run.Report);
            // the beam web welded on both sides over the plate's 200 mm: 2 x 233.66 N/mm² x 4 mm x 192 mm
            Assert.Contains("150 kN ≤ 358.9 kN", run.Report);
            // LC2, 400 kN: the plate yields in shear, 275 N/mm² x 200 x 10 mm² / √3 = 317.54 kN
            Assert.Contains("400 kN ≤ 317.54 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void APlateOverTheBeamsWholeHeightIsWeldedToTheFlangeToo()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-side-end-plate").Without("load").Concat(
                "param PlateHeight 300", "param LayoutDist 0", "param EdgeDistance 50", "param SpacingGr1 100",
                "param EndDistance 50", "param Sec1FlTop 5", "load LC1 0 0 150"));
            Assert.Contains("Weld conditions on the flange", run.Report);
            // the web welds, 2 x 266.3 mm of 4 mm, and the top flange's, 232.9 mm of 5 mm
            Assert.Contains("150 kN ≤ 769.88 kN", run.Report);
        }
    }
}
