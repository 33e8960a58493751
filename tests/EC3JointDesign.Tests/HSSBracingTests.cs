using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>HSSBracingComplexDesign.CheckJoint as the host runs it, on the example's tube bracing joint.</summary>
    public class HSSBracingTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("hss-bracing"));
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 250 kN on four M20 10.9 bolts in double shear between the gusset and the two sandwich plates
            Assert.Contains("62.5 kN ≤ 196 kN", run.Report);
            // the tube's welds on the butt strap: at most 0.7 times the tube's 6.3 mm wall
            Assert.Contains("4 mm ≤ 4.41 mm", run.Report);
            // LC2, 900 kN: the gusset's net section, holes of d0 = 22 mm: 0.9 x 1602.44 mm² x 510 N/mm² / 1.25
            Assert.Contains("900 kN ≤ 588.41 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void OneSandwichPlateLeavesTheBoltsInSingleShear()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("hss-bracing").Without("load").Concat("param Sw1NoPlates 1", "load LC1 0 250 0"));
            Assert.Contains("62.5 kN ≤ 98 kN", run.Report);
        }
    }
}
