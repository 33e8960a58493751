using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace JointDesignHost
{
    /// <summary>The joint dialog's design tab: the module's property pages.</summary>
    public static class PropertyPages
    {
        /// <summary>
        /// The module's pages, as the joint dialog asks for them: its load case pages, its settings pages and the
        /// simple load case page, each a tab that holds the page's window
        /// </summary>
        public static List<TabPage> Get(INodeStressAppModule module)
        {
            var pages = new RulePageArray();
            module.GetUserPages(pages, new PropertySheetData());
            var settings = new RulePageArray();
            module.GetUserSettingsPages(settings, new PropertySheetData());
            var simple = module.Joint.CreateRulePage();
            module.GetUserTorsorsPage(simple);

            var tabs = pages.Pages.Concat(settings.Pages).Select(p => Tab(AstCrtlDb.Instance.readUPS_PRP(p.title), p.hWnd)).ToList();
            tabs.Add(Tab("Simple load case", simple.hWnd));
            return tabs;
        }

        private static TabPage Tab(string sTitle, long hWnd)
        {
            var page = Control.FromHandle(new IntPtr(hWnd));
            page.Dock = DockStyle.Fill;
            var tab = new TabPage(sTitle);
            tab.Controls.Add(page);
            return tab;
        }

        /// <summary>Has the module free its pages, as the host does when the dialog closes.</summary>
        public static void Free(INodeStressAppModule module)
        {
            module.FreeUserPages();
            module.FreeUserTorsorsPage();
        }

        /// <summary>Shows the pages in one window; on close the module frees them.</summary>
        public static void Show(INodeStressAppModule module)
        {
            using (var form = new Form { Text = module.GetType().Name, Width = 640, Height = 420 })
            {
                var tabs = new TabControl { Dock = DockStyle.Fill };
                tabs.TabPages.AddRange(Get(module).ToArray());
                form.Controls.Add(tabs);
                form.FormClosed += (s, e) => Free(module);
                Application.Run(form);
            }
        }
    }
}
