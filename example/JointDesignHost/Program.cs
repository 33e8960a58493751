/*
 * Runs one joint check from the command line. Main reads the joint file with JointFile.Read, which
 * also yields the module's class name; CreateModule turns that name into a module and hands it the
 * joint; with --pages the property pages are shown before the check; Check then runs the check and
 * prints the reports. Main returns 2 for bad arguments, 1 when a format, I/O or argument error
 * ends the run, and 0 otherwise, whatever the joint's status.
 */
using System;
using System.IO;
using AstSTEELAUTOMATIONLib;

namespace JointDesignHost
{
    /// <summary>
    /// The host's part: builds the joint from a joint file, creates the design module that the file names, hands it
    /// the joint and has it check the joint.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Usage is printed when there is no argument, or when --pages has no file after it.
            if (args.Length == 0 || (args[0] == "--pages" && args.Length < 2))
            {
                Console.WriteLine("usage: JointDesignHost <joint file>          check the joint, write its reports");
                Console.WriteLine("       JointDesignHost --pages <joint file>  show the module's property pages, then check");
                return 2;
            }
            try
            {
                // --pages counts only as the first argument; any other first argument is taken as
                // the joint file's path.
                bool bPages = args[0] == "--pages";
                string sModule;
                var joint = JointFile.Read(bPages ? args[1] : args[0], out sModule);
                var module = CreateModule(sModule, joint);
                if (bPages)
                    PropertyPages.Show(module);
                Check(module, Console.Out);
                return 0;
            }
            catch (Exception e) when (e is FormatException || e is IOException || e is ArgumentException)
            {
                // Only the message is printed. Exceptions of other types are not caught here.
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>The module of that class, with the joint handed to it.</summary>
        public static INodeStressAppModule CreateModule(string sModule, StressModuleJoint joint)
        {
            // The class is looked up by name in the assembly that holds EC3Joints. For example,
            // "module BasePlateDesign" looks for EC3JointDesign.BasePlateDesign.
            var type = typeof(EC3JointDesign.EC3Joints).Assembly.GetType("EC3JointDesign." + sModule);
            // The ArgumentException is caught in Main, which prints it and returns 1.
            if (type == null || !typeof(INodeStressAppModule).IsAssignableFrom(type))
                throw new ArgumentException("no design module " + sModule);
            // Activator.CreateInstance needs a public parameterless constructor on the class.
            var module = (INodeStressAppModule)Activator.CreateInstance(type);
            module.Joint = joint;
            // This call comes only after the joint has been assigned.
            module.InitializeDesignModuleData();
            return module;
        }

        public static string StatusText(eJointStatus status)
        {
            if (status == eJointStatus.kJointStatusNONE) return "NOT CHECKED";
            // The failure bit is tested before the warning bit, so a status that has both reads
            // "FAILED".
            if ((status & eJointStatus.kJointStatusVERIFICATION_FAIL) != 0) return "FAILED";
            if ((status & eJointStatus.JS_warning) != 0) return "OK, WITH WARNINGS";
            return "OK";
        }

        /// <summary>Checks the joint and prints the status, the conclusion and where the detailed report is.</summary>
        public static eJointStatus Check(INodeStressAppModule module, TextWriter output)
        {
            // The report file names are asked for only after CheckJoint has run.
            var status = module.CheckJoint();
            output.WriteLine("Module: " + module.GetType().Name);
            output.WriteLine("Status: " + StatusText(status));
            string sConclusion = module.GetLastReportFilename(true);
            string sDetailed = module.GetLastReportFilename(false);
            // A conclusion file that is missing is reported as a line of text, not as an error,
            // and the status is still returned.
            if (File.Exists(sConclusion))
            {
                output.WriteLine();
                output.Write(File.ReadAllText(sConclusion));
                output.WriteLine();
            }
            else
                output.WriteLine("No report was written.");
            if (File.Exists(sDetailed))
                output.WriteLine("Detailed report: " + Path.GetFullPath(sDetailed));
            return status;
        }
    }
}
