using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    /// <summary>
    /// Property page of the load cases of a joint for a module: one row a load case (name, M, N, V) for one member
    /// of the joint (term 1, 2 or 3); rows can be added, changed and removed
    /// </summary>
    public class TorsorsDlg : UserControl
    {
        private readonly DataGridView m_Grid;
        private readonly bool m_bShowMoment;
        private readonly bool m_bShowShear;
        private StressModuleJoint m_joint;
        private INodeStressAppModule m_Module;
        private int m_nTerm = 1;
        private bool m_bLoading;

        public TorsorsDlg(bool bShowMoment) : this(bShowMoment, true)
        {
        }

        /// <param name="bShowMoment">the load cases have a moment</param>
        /// <param name="bShowShear">the load cases have a shear force</param>
        public TorsorsDlg(bool bShowMoment, bool bShowShear)
        {
            m_bShowMoment = bShowMoment;
            m_bShowShear = bShowShear;
            m_Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            m_Grid.Columns.Add("Name", "Load case");
            m_Grid.Columns.Add("M", "M [kNm]");
            m_Grid.Columns.Add("N", "N [kN]");
            m_Grid.Columns.Add("V", "V [kN]");
            m_Grid.Columns["M"].Visible = m_bShowMoment;
            m_Grid.Columns["V"].Visible = m_bShowShear;
            m_Grid.CellValidating += OnCellValidating;
            m_Grid.CellValueChanged += (s, e) => Store();
            m_Grid.UserDeletedRow += (s, e) => Store();
            Controls.Add(m_Grid);
        }

        public DataGridView Grid { get { return m_Grid; } }

        public void setJoint(INodeStressAppModule module)
        {
            setJoint(module, 1);
        }

        public void setJoint(INodeStressAppModule module, eDimension term)
        {
            setJoint(module, (int)term);
        }

        /// <summary>
        /// Shows the module's load cases of a member (term 1..3)
        /// </summary>
        public void setJoint(INodeStressAppModule module, int nTerm)
        {
            m_Module = module;
            m_joint = module.Joint;
            m_nTerm = nTerm;
            m_bLoading = true;
            m_Grid.Rows.Clear();
            foreach (var c in m_joint.GetJointNSAModuleLoadingCases(module).Items.Where(c => !c.Name.StartsWith("SimpleMaxTorsor")))
                m_Grid.Rows.Add(c.Name, Text(c.M[nTerm]), Text(c.N[nTerm]), Text(c.V[nTerm]));
            m_bLoading = false;
        }

        private static string Text(double d)
        {
            return d.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A load case needs a name, and its forces must be numbers
        /// </summary>
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (m_Grid.Rows[e.RowIndex].IsNewRow && string.IsNullOrEmpty(e.FormattedValue as string)) return;
            string sValue = (e.FormattedValue as string ?? "").Trim();
            double d;
            string sError = "";
            if (e.ColumnIndex == 0 && sValue.Length == 0)
                sError = "A load case needs a name.";
            else if (e.ColumnIndex > 0 && sValue.Length > 0 && !double.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                sError = "Not a number.";
            m_Grid.Rows[e.RowIndex].ErrorText = sError;
            e.Cancel = sError.Length > 0;
        }

        private static double Value(object o)
        {
            double d;
            return double.TryParse(Convert.ToString(o, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
        }

        /// <summary>
        /// Writes the rows back into the module's load cases: the values of this member; a case that is no longer a row
        /// is removed
        /// </summary>
        private void Store()
        {
            if (m_bLoading || m_joint == null) return;
            var cases = m_joint.GetJointNSAModuleLoadingCases(m_Module);
            var kept = cases.Items.Where(c => c.Name.StartsWith("SimpleMaxTorsor")).ToList();
            foreach (DataGridViewRow row in m_Grid.Rows)
            {
                string sName = Convert.ToString(row.Cells[0].Value, CultureInfo.InvariantCulture);
                if (row.IsNewRow || string.IsNullOrEmpty(sName)) continue;
                var c = cases.Items.FirstOrDefault(x => x.Name == sName && !kept.Contains(x)) ?? new JointLoadingCase { Name = sName };
                foreach (int t in m_nTerm == 1 ? new[] { 0, 1 } : new[] { m_nTerm })
                {
                    c.M[t] = Value(row.Cells[1].Value);
                    c.N[t] = Value(row.Cells[2].Value);
                    c.V[t] = Value(row.Cells[3].Value);
                }
                kept.Add(c);
            }
            cases.Items.Clear();
            cases.Items.AddRange(kept);
            m_joint.SetJointNSAModuleLoadingCases(m_Module, cases);
        }
    }
}
