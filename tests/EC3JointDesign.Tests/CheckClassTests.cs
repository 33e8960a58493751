using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>
    /// The shared check classes as the modules call them: the verdicts and the values they write into the report.
    /// Units as the joint design library works: mm, kN, kNm, kN/mm².
    /// </summary>
    public class CheckClassTests
    {
        private static JointDesignReport NewReport()
        {
            // Each test gets a fresh report, so text from one check never meets another test's
            // assertions.
            return new JointDesignReport(new UnitsManager(new JointUnits()));
        }

        private static string Text(JointDesignReport report)
        {
            return ReportWriter.Text(report.DocReport);
        }

        /// <summary>One column of three M20 bolts: 40 + 2 x 70 + 40 down, 40 + 40 across.</summary>
        private static RectangularBoltPattern ThreeBolts()
        {
            var pattern = new RectangularBoltPattern(DesignSystem.DesignSystem_SI, 3, 1, 20.0, 2);
            // Rows take rows + 1 distances (edge, gaps, edge) and columns take cols + 1, so 4 and
            // 2 here. The 70 mm gaps are the lever arms in FM.
            pattern.IntermedDistRows = new double[] { 40, 70, 70, 40 };
            pattern.IntermedDistCols = new double[] { 40, 40 };
            return pattern;
        }

        private static CheckState CheckBolts(JointDesignReport report, double dV)
        {
            // The thicknesses 10 and 7.1 mm pair by position with the ultimate strengths 0.43
            // kN/mm², for the plate and the web.
            var check = new BoltStrengthCheck(EC3Joints.ShearPlate, new UnitsManager(new JointUnits()), report,
                DesignSystem.DesignSystem_SI, ThreeBolts(), new double[] { 10.0, 7.1 }, new double[] { 0.43, 0.43 });
            check.BoltStandard = "EN 14399-4";
            check.BoltMaterial = "8.8";
            check.ThreadCondition = eBoltThreadCondition.Threaded;
            // Only the last argument, the shear, is nonzero.
            return check.Check(0.0, 0.0, dV);
        }

        [Fact]
        public void BoltShearWithinTheResistancePassesAndTheReportShowsFvRd()
        {
            var report = NewReport();
            Assert.Equal(CheckState.eVerificationIsMet, CheckBolts(report, 150.0));
            // Fv,Rd = 0.6 x 0.8 kN/mm² x 245 mm² / 1.25 = 94.08 kN per bolt (EN 1993-1-8, Table 3.4); the shear
            // acts at 40 mm from the bolt line: FV = 150 / 3 = 50 kN, FM = 150 x 40 x 70 / (2 x 70²) = 42.86 kN
            string sText = Text(report);
            // 65.85 = √(50² + 42.86²), the vector sum of the direct and the eccentric share.
            Assert.Contains("65.85 kN ≤ 94.08 kN", sText);
            Assert.DoesNotContain("not found", sText);
        }

        [Fact]
        public void BoltShearBeyondTheResistanceFails()
        {
            var report = NewReport();
            // The verdict is a flag set, and masking tests for the fail bit alone. With 400 kN:
            // √(133.33² + 114.29²) = 175.61 kN.
            Assert.Equal(CheckState.kVerificationNeeded, CheckBolts(report, 400.0) & CheckState.kVerificationNeeded);
            Assert.Contains("175.61 kN ≤ 94.08 kN", Text(report));
        }

        [Fact]
        public void BearingOnThePlateUsesTheEndDistanceAndTable34Coefficients()
        {
            var report = NewReport();
            CheckBolts(report, 150.0);
            // d0 = 22: alpha_b = min(40/66, 70/66 - 1/4, 0.8/0.43, 1) = 0.606; k1 = min(2.8 x 40/22 - 1.7, 2.5) = 2.5
            // Fb,Rd = 2.5 x 0.606 x 430 N/mm² x 20 x 10 / 1.25 = 104.24 kN on the plate, 74.01 kN on the 7.1 mm web
            string sText = Text(report);
            Assert.Contains("65.85 kN ≤ 104.24 kN", sText);
            // 74.01 = 104.24 × 7.1 / 10; only the thickness differs between plate and web.
            Assert.Contains("65.85 kN ≤ 74.01 kN", sText);
        }

        [Fact]
        public void FilletWeldResistanceIsFvwdTimesThroatTimesLength()
        {
            var report = NewReport();
            var weld = new WeldInfo(2, 5.0, 200.0, 200.0, 200.0, new[] { new Material("S235"), new Material("S235") });
            var check = new WeldStrengthCheckNew(EC3Joints.ShearPlate, new UnitsManager(new JointUnits()), report, DesignSystem.DesignSystem_SI, weld);
            // fvw,d = 360 / (1.732 x 0.8 x 1.25) = 207.85 N/mm²; Fw,Rd = 2 x 0.20785 x 5 x 200 = 415.69 kN
            Assert.Equal(eJointStatus.kJointStatusOK, check.CheckWeldFormula1(0.0, 400.0));
            Assert.Contains("400 kN ≤ 415.69 kN", Text(report));
            // Neither 300 kN alone exceeds 415.69 kN, yet the pair fails, so the two components
            // are combined.
            Assert.Equal(eJointStatus.kJointStatusVERIFICATION_FAIL, check.CheckWeldFormula1(300.0, 300.0));
        }

        [Fact]
        public void PlateShearChecksGrossNetAndBlockTearing()
        {
            var report = NewReport();
            var check = new ShearVerification(EC3Joints.ShearPlate, new UnitsManager(new JointUnits()), report, DesignSystem.DesignSystem_SI,
                ThreeBolts(), 220.0, 10.0, new Material("S275"));
            Assert.Equal(CheckState.eVerificationIsMet, check.Check(150.0));
            string sText = Text(report);
            // Vpl,Rd = 275 x 2200 / (1.732 x 1.0) = 349.3 kN; Vu,Rd = 430 x (2200 - 3 x 22 x 10) / (1.732 x 1.25) = 275.27 kN;
            // block tearing: 0.5 x 430 x (40 - 11) x 10 / 1.25 + 275 x (180 - 2.5 x 22) x 10 / 1.732 = 298.22 kN
            Assert.Contains("150 kN ≤ 349.3 kN", sText);
            Assert.Contains("150 kN ≤ 275.27 kN", sText);
            Assert.Contains("150 kN ≤ 298.22 kN", sText);
            // 400 kN is beyond all three resistances, the lowest being 275.27 kN.
            Assert.Equal(CheckState.kVerificationNeeded, check.Check(400.0) & CheckState.kVerificationNeeded);
        }
    }
}
