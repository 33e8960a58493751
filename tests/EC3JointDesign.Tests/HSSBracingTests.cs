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
            // LC1 passes and LC2 fails, so both flags are set.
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
        public void ACompressedBracingOverloadsItsBoltsInShear()
        {
            // 900 kN of compression on four bolts in double shear: 225 kN each, whatever the sign of N
            var run = ExampleJoints.Check(ExampleJoints.Lines("hss-bracing").Without("load").Concat("load LC1 0 -900 0"));
            // 225 / 196 = 114.8 %. \s+ spans the line breaks that replaced the report's tags.
            Assert.Matches(@"225 kN ≤ 196 kN\s+Ratio: 114.8 %\s+Not verified", run.Report);
        }

        [Fact]
        public void OneSandwichPlateLeavesTheBoltsInSingleShear()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("hss-bracing").Without("load").Concat("param Sw1NoPlates 1", "load LC1 0 250 0"));
            // One shear plane halves the 196 kN: 98 kN.
            Assert.Contains("62.5 kN ≤ 98 kN", run.Report);
        }

        [Fact]
        public void TheSandwichPlatesSectionSpreadsAlongTheRowsOfBolts()
        {
            // three rows 60 mm apart: the 30° spread, 2 x 60 x tan30° = 69.3 mm, passes the 40 mm edges,
            // so the section is the plate's own 40 + 70 + 40 = 150 mm, 1500 mm² of 10 mm plate
            var run = ExampleJoints.Check(ExampleJoints.Lines("hss-bracing").Without("param Bolt1NoBoltsAlong", "param Bolt1IntermedDistAlong", "load")
                .Concat("param Bolt1NoBoltsAlong 3", "param Bolt1IntermedDistAlong 60", "load LC1 0 250 0"));
            // 250 kN shared by the two plates, against 1500 x 355 / 1 = 532.5 kN each.
            Assert.Contains("250 kN / 2 ≤ 1500 mm² · 355 N/mm² / 1", run.Report);
        }
    }
}
