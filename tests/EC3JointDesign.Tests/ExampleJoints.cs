using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using AstSTEELAUTOMATIONLib;
using JointDesignHost;

// one check at a time, as in the host: the modules share the host's singletons, and the diagrams are drawn through
// System.Drawing, which under Mono is not safe across threads
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EC3JointDesign.Tests
{
    /// <summary>
    /// Runs a joint file the way the example host does: reads it, creates the module it names and checks the joint,
    /// the reports going to a folder of their own (the detailed one as HTML, read back as text).
    /// </summary>
    internal static class ExampleJoints
    {
        public class Run
        {
            public eJointStatus Status;
            public string Report;
            public string Html;
            public string Conclusion;
        }

        public static List<string> Lines(string sName)
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(sDir, "example", "joints")))
                sDir = Path.GetDirectoryName(sDir);
            return File.ReadAllLines(Path.Combine(sDir, "example", "joints", sName + ".joint")).ToList();
        }

        /// <summary>The joint file's lines, without those that start with one of the given items.</summary>
        public static List<string> Without(this List<string> lines, params string[] items)
        {
            return lines.Where(l => !items.Any(i => l.StartsWith(i + " "))).ToList();
        }

        public static List<string> Concat(this List<string> lines, params string[] extra)
        {
            return lines.Concat(extra.AsEnumerable()).ToList();
        }

        /// <param name="beforeCheck">what the host does with the module before it checks the joint (its pages)</param>
        public static Run Check(IEnumerable<string> lines, Action<INodeStressAppModule> beforeCheck = null)
        {
            string sDir = Path.Combine(Path.GetTempPath(), "EC3JointDesign.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sPath = Path.Combine(sDir, "joint.joint");
            File.WriteAllLines(sPath, lines.Concat(new[] { "output run", "setting ReportFormat 1" }));
            string sModule;
            var joint = JointFile.Read(sPath, out sModule);
            var module = Program.CreateModule(sModule, joint);
            beforeCheck?.Invoke(module);
            var run = new Run { Status = module.CheckJoint() };
            string sDetailed = module.GetLastReportFilename(false), sConclusion = module.GetLastReportFilename(true);
            if (File.Exists(sDetailed))
                run.Report = WebUtility.HtmlDecode(Regex.Replace(run.Html = File.ReadAllText(sDetailed), "<[^>]+>", "\n"));
            if (File.Exists(sConclusion))
                run.Conclusion = File.ReadAllText(sConclusion);
            Directory.Delete(sDir, true);
            return run;
        }
    }
}
