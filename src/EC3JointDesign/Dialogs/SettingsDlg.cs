/*
 * Builds the module settings page: one label and one drop-down list for each setting the given
 * module reads. Every module gets the common settings. The bolt, concrete, grout and
 * load-direction settings are added according to the module's class. Each list's selected index is
 * the integer stored in the joint's module data under the setting's key. Changing a selection
 * writes the new index back to the joint. setJoint rebuilds the whole page each time it is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    /// <summary>
    /// Property page of the settings that a module reads from the joint's module data: one list of choices a setting
    /// </summary>
    public class SettingsDlg : UserControl
    {
        /// <summary>
        /// Key names the joint's module data entry. Default is passed when the value is read and is
        /// 0 unless set. The index of an item in Choices is the integer that gets stored.
        /// </summary>
        private class Setting
        {
            public string Key, Label;
            public int Default;
            public string[] Choices;
        }

        /// <summary>
        /// The settings every module shows, in this order on the page.
        /// </summary>
        private static readonly Setting[] m_Common =
        {
            new Setting { Key = "ReportFormat", Label = "Detailed report", Choices = new[] { "RTF", "HTML" } },
            new Setting { Key = "ConclusionReportFormat", Label = "Conclusion", Choices = new[] { "Conclusion", "Whole report as text" } },
            new Setting { Key = "DisplayOptions", Label = "Formulas", Choices = new[] { "Plain text" } },
            new Setting { Key = "BoltThreadCondition", Label = "Shear plane of the bolts", Choices = new[] { "Through the thread", "Through the shank" } },
            new Setting { Key = "StandardEN", Label = "Steel standard", Choices = new[] { "EN 10025", "EN 10210", "EN 10025-5" } },
            new Setting { Key = "Exposed", Label = "Steel", Choices = new[] { "Exposed to corrosion", "Not exposed" } }
        };

        /// <summary>
        /// Added only for the splice, HSS bracing complex and double-side clip angle modules.
        /// </summary>
        private static readonly Setting[] m_Bolts =
        {
            new Setting { Key = "BoltsOption", Label = "Bolts", Choices = new[] { "Bearing type", "Preloaded" } },
            new Setting { Key = "SlipResistant", Label = "Slip resistant at", Choices = new[] { "Serviceability limit state", "Ultimate limit state" } },
            new Setting { Key = "FrictionClass", Label = "Friction surfaces", Choices = new[] { "Class A", "Class B", "Class C", "Class D" } }
        };

        /// <summary>
        /// Default is evaluated once, by the static initializer, not on each setJoint.
        /// </summary>
        private static readonly Setting m_ConcreteClass = new Setting { Key = "ConcreteClass", Label = "Concrete", Default = JointDesignUtils.Utils.getDefaultConcreteClass(),
            Choices = new[] { "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" } };

        private static readonly Setting m_GroutLayer = new Setting { Key = "GroutLayerType", Label = "Grout layer", Choices = new[] { "Sand-cement mortar (Cf,d = 0.2)", "Other (Cf,d = 0.3)" } };

        private static readonly Setting m_LoadDirection = new Setting { Key = "LoadDirection", Label = "Load direction", Choices = new[] { "Parallel with the web", "Parallel with the flanges", "Perpendicular to the flanges" } };

        /// <summary>
        /// Holds the lists of the last setJoint call, keyed by setting key. It is emptied and
        /// refilled on each call.
        /// </summary>
        private readonly Dictionary<string, ComboBox> m_Boxes = new Dictionary<string, ComboBox>();
        private StressModuleJoint m_joint;
        private INodeStressAppModule m_Module;

        /// <summary>
        /// The list of each setting by key
        /// </summary>
        public Dictionary<string, ComboBox> Boxes { get { return m_Boxes; } }

        /// <summary>
        /// The settings that the module reads
        /// </summary>
        private static List<Setting> SettingsOf(INodeStressAppModule module)
        {
            var settings = new List<Setting>(m_Common);
            // The groups overlap unevenly. BasePlateCutDesign gets the grout layer but not the
            // load direction. CornerBasePlateDesign gets the load direction but not the grout
            // layer.
            if (module is SpliceJointDesign || module is HSSBracingComplexDesign || module is DoubleSideClipAngle)
                settings.AddRange(m_Bolts);
            if (module is BasePlateDesign || module is BasePlateCutDesign || module is TubeBasePlateDesign || module is CornerBasePlateDesign)
                settings.Add(m_ConcreteClass);
            if (module is BasePlateDesign || module is BasePlateCutDesign || module is TubeBasePlateDesign)
                settings.Add(m_GroutLayer);
            if (module is BasePlateDesign || module is TubeBasePlateDesign || module is CornerBasePlateDesign)
                settings.Add(m_LoadDirection);
            return settings;
        }

        public void setJoint(INodeStressAppModule module)
        {
            m_Module = module;
            m_joint = module.Joint;
            // Clearing first stops a second call from stacking a new set of controls on top of the
            // old ones.
            Controls.Clear();
            m_Boxes.Clear();
            // Each row is placed 30 pixels below the previous one, starting 10 pixels from the
            // top.
            int nTop = 10;
            foreach (var setting in SettingsOf(module))
            {
                Controls.Add(new Label { Text = setting.Label, Left = 10, Top = nTop + 4, Width = 160 });
                var box = new ComboBox { Left = 180, Top = nTop, Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
                box.Items.AddRange(setting.Choices);
                // The stored value may come back boxed, so Convert.ToInt32 is used to turn it into
                // an int.
                int nValue = Convert.ToInt32(JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, module, setting.Key, setting.Default));
                // Out-of-range values are clamped to the list. For example, 5 with two choices
                // shows index 1, and -1 shows index 0. The clamped index is not written back.
                box.SelectedIndex = Math.Max(0, Math.Min(setting.Choices.Length - 1, nValue));
                string sKey = setting.Key;
                // The handler is attached after the initial selection is set, so loading the page
                // does not write to the joint. Only a user change stores the index.
                box.SelectedIndexChanged += (s, e) => m_joint.SetJointNSAModuleSpecificData(m_Module, box.SelectedIndex, sKey);
                Controls.Add(box);
                m_Boxes[setting.Key] = box;
                nTop += 30;
            }
        }
    }
}
