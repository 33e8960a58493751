using AstSTEELAUTOMATIONLib;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>SingleGussetDesign.CheckJoint as the host runs it, on the example's bracing gusset joint.</summary>
    public class SingleGussetTests
    {
        [Fact]
        public void TheExampleJointCarriesItsFirstLoadCaseAndFailsUnderTheSecond()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-gusset"));
            // LC1 passes and LC2 fails, so both flags are set.
            Assert.Equal(eJointStatus.kJointStatusOK | eJointStatus.kJointStatusVERIFICATION_FAIL, run.Status);
            // LC1, 100 kN in the bracing: two bolts in single shear, 50 kN each
            Assert.Contains("50 kN ≤ 94.08 kN", run.Report);
            // the gusset's effective width behind the bolts, 2 x 70 x tan 30° = 80.83 mm: 12 x 80.83 x 275 N/mm²
            Assert.Contains("100 kN ≤ 266.74 kN", run.Report);
            // the gusset's weld to the column, 2 x 184.78 mm of 6 mm, under the bracing's components at the flange
            Assert.Contains("197.08 N/mm² ≤ 404.71 N/mm²", run.Report);
            // LC2, 300 kN: the angle's net section with holes of d0 = 22 mm and β2 = 0.48 for two bolts 70 mm apart
            // (EN 1993-1-8, 3.10.3): 0.48 x 1710.9 mm² x 430 N/mm² / 1.25
            Assert.Contains("300 kN ≤ 283.57 kN", run.Report);
            // and block tearing of the angle, Veff,2 = 0.5 x 430 x 340 / 1.25 + 275 x 770 / √3
            Assert.Contains("300 kN ≤ 180.73 kN", run.Report);
            Assert.DoesNotContain("not found", run.Report);
        }

        [Fact]
        public void TheGussetsOwnChecksTakeTheColumnsSteelAndTheGussetsEndDistance()
        {
            // All beams and plates go, and so does the end distance, so the appended value is the
            // only one.
            var lines = ExampleJoints.Lines("single-gusset").Without("beam", "plate", "param DistBoltGusset");
            // Inserted right after the file's first line, the column first.
            lines.Insert(1, "beam HEB300 S275 0,0,-2000 0,0,2000");
            lines.Insert(2, "beam L100x100x10 S355 205.3553,0,55.3553 2205.3553,0,2055.3553 up 0,1,0");
            lines.Insert(3, "plate Gusset S355 12 150,6,0 450,6,0 450,6,450 150,6,450");
            // The gusset is S355 and the column S275, which tells which steel each check takes.
            var run = ExampleJoints.Check(lines.Concat("param DistBoltGusset 50"));
            // the gusset's weld to the S275 column: 430 / (0.85 x 1.25), not the S355 bracing's 453.33 N/mm²
            Assert.Contains("189.52 N/mm² ≤ 404.71 N/mm²", run.Report);
            // the gusset's block tearing from its own end distance: (50 + 70 - 1.5 x 22) x 12 mm
            Assert.Contains("355 N/mm² · 1044 mm²", run.Report);
        }

        [Fact]
        public void ABracingWeldedToTheGussetHasItsWeldsCheckedInsteadOfBolts()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-gusset").Without("load").Concat(
                "param DiagGussetWeldLocation 1", "param DiagGussetWeldTh 5", "load LC1 0 100 0"));
            Assert.DoesNotContain("Shear resistance of the bolts", run.Report);
            // an angle: each of the two seams of 140 mm along its leg carries its share, 233.66 N/mm² x 5 mm x 140 mm
            Assert.Contains("50 kN ≤ 163.56 kN", run.Report);
        }

        [Fact]
        public void ACompressedBracingHasTheGussetCheckedForBuckling()
        {
            // A negative axial force puts the bracing in compression.
            var run = ExampleJoints.Check(ExampleJoints.Lines("single-gusset").Without("load").Concat("load LC1 0 -100 0"));
            Assert.Contains("Flexural buckling", run.Report);
            Assert.Contains("100 kN ≤ 356.44 kN", run.Report);
        }
    }
}
