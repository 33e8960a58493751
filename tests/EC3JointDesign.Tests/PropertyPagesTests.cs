using System.Linq;
using JointDesignHost;
using Xunit;

namespace EC3JointDesign.Tests
{
    /// <summary>The module's property pages as the example's host shows them, and what a change on them does.</summary>
    public class PropertyPagesTests
    {
        [Fact]
        public void ALoadCaseAndASettingChangedOnThePagesReachTheReport()
        {
            var run = ExampleJoints.Check(ExampleJoints.Lines("shear-plate"), module =>
            {
                var pages = PropertyPages.Get(module);
                // The pages and their order as the host shows them.
                Assert.Equal(new[] { "Load cases", "Settings", "Simple load case" }, pages.Select(p => p.Text));
                var torsors = pages.SelectMany(p => p.Controls.OfType<TorsorsDlg>()).Single();
                // The grid holds strings, "150" being LC1's shear from the file.
                Assert.Equal("150", torsors.Grid.Rows[0].Cells["V"].Value);
                torsors.Grid.Rows[0].Cells["V"].Value = "200";
                var settings = pages.SelectMany(p => p.Controls.OfType<SettingsDlg>()).Single();
                settings.Boxes["BoltThreadCondition"].SelectedIndex = 1;
                // Freed before CheckJoint runs; the edits must survive it.
                PropertyPages.Free(module);
            });
            // LC1's 200 kN over the three bolts, each sheared through its shank (A, not As)
            Assert.Contains("(66.67 kN + 0 kN)²); Fv,Rd = 1 · 0.6 · 800 N/mm² · 314.16 mm² / 1.25", run.Report);
        }
    }
}
