using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>FlangeHaunchDesign.CheckJoint as the host runs it, on the example's haunched rafter joint.</summary>
    public class FlangeHaunchTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("flange-haunch"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 100 kNm: the top bolt row against the end plate's T-stub
            Assert.Contains("209.58 kN ≤ 272.99 kN", run.Report);
            // the compression at the haunch flange, 100 kNm over the 586.29 mm lever arm of the haunched section
            Assert.Contains("180.56 kN ≤ 801.71 kN", run.Report);
            Assert.Contains("Sj,ini = 61731.35 kNm/rad", run.Report);
            // LC2, 450 kNm: the top row far beyond its resistance
            Assert.Contains("960.62 kN ≤ 272.99 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
            Assert.DoesNotContain("NaN", run.Report);
        }

        [Fact]
        public void WebDoublerPlatesButtWeldedDoubleTheColumnWeb()
        {
            // two plates: 2 · twc with full penetration butt welds, 1.4 · twc with fillet welds (EN 1993-1-8, 6.2.6.3 (8))
            var lines = ExampleJoints.Lines("flange-haunch").Concat("param ColumnStiffeningType 2");
            var butt = ExampleJoints.Check(lines, m => m.Joint.AddCreatedObject(new Weld("Weld#1", false, eWeldType.eWeldType_Butt_W, eWeldType.eWeldType_Butt_W)));
            Assert.Contains("0.74 · 206.72 mm · 22 mm · 355 N/mm²", butt.Report);
            var fillet = ExampleJoints.Check(lines.Concat("weld Weld#1"));
            Assert.Contains("206.72 mm · 15.4 mm · 355 N/mm²", fillet.Report);
        }

        [Fact]
        public void TheDiagonalStiffenerRunsAcrossTheColumnWithItsOwnCorners()
        {
            // from the top stiffener at one flange to the bottom one at the other: cos α = 0.91, not 1 along the column;
            // in compression its area is 2 · (144.5 − 20 mm chamfer) · 10 mm, not with the other stiffeners' 15 mm chamfer
            var run = ExampleJoints.Check(ExampleJoints.Lines("flange-haunch").Concat("param ColumnStiffeningType 3",
                "param SlopedStiffDirection 1", "param S2CornerFinish 1", "param S2CornerFinishSizeAtColumn 15"));
            Assert.Contains("2 · 235 N/mm² · 600 mm² · 0.91 / (1.73 · 1)", run.Report);
            Assert.Contains("≤ 1 · 2490 mm² · 235 N/mm² / 1", run.Report);
        }

        [Fact]
        public void WithoutTheHaunchTheLeverArmIsTheRaftersOwn()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("flange-haunch").Without("load").Concat("param HaunchType 0", "load LC1 -100 -20 100"));
            Assert.DoesNotContain("Bottom haunch", run.Report);
            Assert.Contains("100 kNm / 386.5 mm", run.Report);
        }
    }
}
