/*
 * Edits the moment, axial force and shear of a joint load case named SimpleMaxTorsor through three
 * text boxes. setJoint fills the boxes from element 1 of the case's M, N and V arrays. Each box's
 * Validating handler parses its text and, once a joint is set, writes the value to elements 0 and
 * 1 and saves the whole case list back.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    /// <summary>
    /// Property page of the simple maximum load case of a joint for a module (M, N, V)
    /// </summary>
    public class SimpleTorsorsDlg : UserControl
    {
        private readonly TextBox[] m_Values = new TextBox[3];
        private readonly ErrorProvider m_Errors = new ErrorProvider();
        private StressModuleJoint m_joint;
        private INodeStressAppModule m_Module;

        /// <param name="bShowMoment">the load case has a moment</param>
        public SimpleTorsorsDlg(bool bShowMoment)
        {
            // When bShowMoment is false only the M label and box are hidden; the box is still
            // created, so indices 0 to 2 stay M, N and V.
            string[] labels = { "M [kNm]", "N [kN]", "V [kN]" };
            for (int i = 0; i < 3; i++)
            {
                Controls.Add(new Label { Text = labels[i], Left = 10, Top = 14 + 30 * i, Width = 70, Visible = i > 0 || bShowMoment });
                m_Values[i] = new TextBox { Left = 90, Top = 10 + 30 * i, Width = 120, Visible = i > 0 || bShowMoment };
                // Copying the loop index gives each handler its own index; capturing i directly
                // would make every handler see 3 after the loop.
                int n = i;
                m_Values[i].Validating += (s, e) => e.Cancel = !Store(n);
                Controls.Add(m_Values[i]);
            }
        }

        /// <summary>
        /// The boxes of M, N and V
        /// </summary>
        public TextBox[] Values { get { return m_Values; } }

        public void setJoint(INodeStressAppModule module)
        {
            m_Module = module;
            m_joint = module.Joint;
            var c = Case(m_joint.GetJointNSAModuleLoadingCases(m_Module));
            double[] values = { c.M[1], c.N[1], c.V[1] };
            for (int i = 0; i < 3; i++)
                m_Values[i].Text = values[i].ToString(CultureInfo.InvariantCulture);
        }

        private JointLoadingCase Case(JointLoadingCases cases)
        {
            // The first case with this name is used, and a missing one is added to the list;
            // setJoint alone does not save that list back.
            var c = cases.Items.FirstOrDefault(x => x.Name == "SimpleMaxTorsor");
            if (c == null)
            {
                c = new JointLoadingCase { Name = "SimpleMaxTorsor" };
                cases.Items.Add(c);
            }
            return c;
        }

        /// <summary>
        /// Takes the value of a box: false when it is not a number
        /// </summary>
        private bool Store(int nIndex)
        {
            double d;
            // A value that is not a number sets Cancel, which keeps focus in the box and shows the
            // error; before setJoint a valid value is only checked, not stored.
            if (!double.TryParse(m_Values[nIndex].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                m_Errors.SetError(m_Values[nIndex], "Not a number.");
                return false;
            }
            m_Errors.SetError(m_Values[nIndex], "");
            if (m_joint == null) return true;
            var cases = m_joint.GetJointNSAModuleLoadingCases(m_Module);
            var c = Case(cases);
            var values = nIndex == 0 ? c.M : nIndex == 1 ? c.N : c.V;
            values[0] = values[1] = d;
            m_joint.SetJointNSAModuleLoadingCases(m_Module, cases);
            return true;
        }
    }
}
