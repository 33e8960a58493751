// Stand-in for the report part of the host's joint design library (JointDesignUtils): the base of the
// design report, the shared report helpers (UtilsBase), the prompts base, and the rectangular bolt pattern.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AstDocReport;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    /// <summary>The utilisation of each verification written into a report.</summary>
    public class ConnectionCapacity
    {
        public class Entry
        {
            public string Name, Chapter, Section;
            public double Value, Limit;
            /// <summary>Value over limit for a resistance (the inequalities whose ratio the report shows), else 0.</summary>
            public double Ratio
            {
                get { return Limit == 0 || !m_Resistances.Contains(Name) ? 0 : Math.Abs(Value / Limit); }
            }
        }

        private static readonly string[] m_Resistances = { "Inequality_Force", "Inequality_Moment", "Inequality_AxialForce", "Inequality_Stress" };

        public readonly List<Entry> Entries = new List<Entry>();

        public void setCapacity(string sName, double dValue, double dLimit, string sChapter, string sSection)
        {
            Entries.Add(new Entry { Name = sName, Value = dValue, Limit = dLimit, Chapter = sChapter, Section = sSection });
        }
    }

    /// <summary>The design report of a joint (see AstDocReport for its document and writers).</summary>
    public class JointDesignReportBase
    {
        private readonly DocReport m_Doc = new DocReport();
        private readonly List<string> m_ConclusionLines = new List<string>();

        public JointDesignReportBase(UnitsManager um, bool bDetailed)
        {
            GenericString = new UnitFormattableString(um);
            ConnectionCapacity = new ConnectionCapacity();
        }

        public string Name
        {
            get { return m_Doc.Title; }
            set { m_Doc.Title = value ?? ""; }
        }

        public string SubTitle
        {
            get { return m_Doc.SubTitle; }
            set { m_Doc.SubTitle = value ?? ""; }
        }

        public DocReport DocReport { get { return m_Doc; } }

        public UnitFormattableString GenericString { get; private set; }

        public ConnectionCapacity ConnectionCapacity { get; private set; }

        /// <summary>The description blocks, in order.</summary>
        public DocElement[] Description { get { return m_Doc.Descriptions; } }

        public eDisplayOptions DisplayOptions { get; private set; }
        public bool SupportMathMl { get; private set; }
        public bool SupportGreekLetters { get; private set; }

        /// <summary>Lines that close the conclusion text (the conclusion, the utilisation).</summary>
        public List<string> ConclusionLines { get { return m_ConclusionLines; } }

        public void AddDescription(string sText)
        {
            m_Doc.Add(eElementKind.Description, sText);
        }

        public void AddLoadCase(string sName)
        {
            m_Doc.Add(eElementKind.LoadCase, sName);
        }

        public void AddChapter(string sName)
        {
            m_Doc.Add(eElementKind.Chapter, sName);
        }

        /// <summary>A chapter that the conclusion text shows with its paragraphs.</summary>
        public void AddConclusionChapter(string sName)
        {
            m_Doc.Add(eElementKind.Chapter, sName, ParagraphStatus.PS_EMPHASIS1);
        }

        public void AddSection(string sName)
        {
            m_Doc.Add(eElementKind.Section, sName);
        }

        public void AddSubSection(string sName)
        {
            m_Doc.Add(eElementKind.SubSection, sName);
        }

        public void AddParagraph(string sText, ParagraphStatus State = ParagraphStatus.NormalStandard)
        {
            m_Doc.Add(eElementKind.Paragraph, sText, State);
        }

        public void AddParagraphBold(string sText)
        {
            m_Doc.Add(eElementKind.Paragraph, sText, ParagraphStatus.NormalStandard, true);
        }

        public void AddPicture(string sFileName)
        {
            m_Doc.Add(eElementKind.Picture, sFileName);
        }

        public void AddTable(DocumentTable table)
        {
            m_Doc.Add(eElementKind.Table, table.Name).Table = table;
        }

        public void SetDisplayFormula(eDisplayOptions options)
        {
            DisplayOptions = options;
        }

        public void SetSupportMathMl(bool b)
        {
            SupportMathMl = b;
        }

        public void SetSupportGreekLetters(bool b)
        {
            SupportGreekLetters = b;
        }

        /// <summary>The conclusion text: each load case's chapters with their verdicts, then the conclusion.</summary>
        public void GenerateConclusionReport(string sPath)
        {
            ReportWriter.Write(sPath, ReportWriter.Conclusion(m_Doc, m_ConclusionLines));
        }

        /// <summary>The whole report as plain text.</summary>
        public void GenerateShortReport(string sPath)
        {
            ReportWriter.Write(sPath, ReportWriter.Text(m_Doc));
        }

        public void GenerateDetailedReport(string sPath)
        {
            ReportWriter.Write(sPath, ReportWriter.Html(m_Doc));
        }

        public void GenerateDetailedRTFReport(string sPath)
        {
            ReportWriter.Write(sPath, ReportWriter.Rtf(m_Doc));
        }
    }

    /// <summary>The host's shared prompts; the modules look in their own resources when the host has none.</summary>
    public class PromptsBase
    {
        protected static string LoadString(string sKey, bool bShared)
        {
            return null;
        }
    }

    /// <summary>Holes of a bolt pattern in each connected object.</summary>
    public class BoltHoles
    {
        public BoltHoles(int nConnObjs, double dHoleSize)
        {
            NoConnObjs = nConnObjs;
            VertLength = Enumerable.Repeat(dHoleSize, nConnObjs).ToArray();
            HorizLength = Enumerable.Repeat(dHoleSize, nConnObjs).ToArray();
            VertOffset = new double[nConnObjs];
            HorizOffset = new double[nConnObjs];
        }

        public int NoConnObjs { get; private set; }
        public double[] VertLength { get; private set; }
        public double[] HorizLength { get; private set; }
        public double[] VertOffset { get; private set; }
        public double[] HorizOffset { get; private set; }
        public double HoleTolerance { get; set; }
        public double SafetyTolerance { get; set; }
        /// <summary>Diameter of an oversized hole (bolt diameter plus the tolerance of an oversized hole, EN 1090-2).</summary>
        public double OversizedHoleDiameter { get; set; }
    }

    /// <summary>
    /// Bolts in rows and columns. IntermedDistRows holds the top edge distance, the spacings between rows and the
    /// bottom edge distance; IntermedDistCols the left edge distance, the spacings between columns and the right one.
    /// </summary>
    public class RectangularBoltPattern
    {
        private double[] m_Rows, m_Cols;

        public RectangularBoltPattern(DesignSystem ds) : this(ds, 0, 0, 0.0, 0)
        {
        }

        public RectangularBoltPattern(DesignSystem ds, int nRows, int nColumns, double dDiameter, int nConnObjs)
        {
            DesignSystem = ds;
            BoltDiameter = dDiameter;
            m_Rows = new double[Math.Max(0, nRows) + 1];
            m_Cols = new double[Math.Max(0, nColumns) + 1];
            double dTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            Hole = new BoltHoles(nConnObjs, dDiameter + dTolerance);
            Hole.HoleTolerance = dTolerance;
            Hole.SafetyTolerance = dTolerance;
            Hole.OversizedHoleDiameter = dDiameter + (dDiameter <= 24 ? 5 : 8);
        }

        public DesignSystem DesignSystem { get; private set; }

        public double BoltDiameter { get; set; }

        public BoltHoles Hole { get; private set; }

        public double[] IntermedDistRows
        {
            get { return m_Rows; }
            set { m_Rows = value; }
        }

        public double[] IntermedDistCols
        {
            get { return m_Cols; }
            set { m_Cols = value; }
        }

        /// <summary>Number of bolts across (columns).</summary>
        public int nh
        {
            get { return m_Cols.Length - 1; }
            set { Array.Resize(ref m_Cols, value + 1); }
        }

        /// <summary>Number of bolts down (rows).</summary>
        public int nv
        {
            get { return m_Rows.Length - 1; }
            set { Array.Resize(ref m_Rows, value + 1); }
        }

        public double evT
        {
            get { return m_Rows[0]; }
            set { m_Rows[0] = value; }
        }

        public double evB
        {
            get { return m_Rows[m_Rows.Length - 1]; }
            set { m_Rows[m_Rows.Length - 1] = value; }
        }

        public double ehL
        {
            get { return m_Cols[0]; }
            set { m_Cols[0] = value; }
        }

        public double ehR
        {
            get { return m_Cols[m_Cols.Length - 1]; }
            set { m_Cols[m_Cols.Length - 1] = value; }
        }

        /// <summary>First spacing between rows.</summary>
        public double sv { get { return m_Rows.Length > 2 ? m_Rows[1] : 0.0; } }

        /// <summary>First spacing between columns.</summary>
        public double sh { get { return m_Cols.Length > 2 ? m_Cols[1] : 0.0; } }

        /// <summary>Distance between the outer rows.</summary>
        public double VertLength { get { return m_Rows.Skip(1).Take(Math.Max(0, m_Rows.Length - 2)).Sum(); } }

        /// <summary>Distance between the outer columns.</summary>
        public double HorizLength { get { return m_Cols.Skip(1).Take(Math.Max(0, m_Cols.Length - 2)).Sum(); } }

        public double TotalVerticalLength { get { return m_Rows.Sum(); } }

        public double TotalHorizontalLength { get { return m_Cols.Sum(); } }
    }

    /// <summary>The report parts that every module writes the same way.</summary>
    public class UtilsBase
    {
        private static bool m_bForcesAtEdges;

        private static readonly Dictionary<int, string> m_Elements = new Dictionary<int, string>();

        private static DocElement LastDescription(JointDesignReportBase report)
        {
            var d = report.Description;
            if (d.Length == 0)
            {
                report.AddDescription("");
                d = report.Description;
            }
            return d[d.Length - 1];
        }

        private static DocumentTable Table(string sName, List<string[]> rows)
        {
            var t = new DocumentTable { Name = sName, Width = 800, Row = new TableRow[rows.Count] };
            for (int i = 0; i < rows.Count; i++)
                t.Row[i] = new TableRow { Column = rows[i].Select(s => new TableColumn { Text = s }).ToArray() };
            return t;
        }

        /// <summary>The table of the joint's members: name, section and material.</summary>
        public static void addConnectedElements(JointDesignReportBase report, StressModuleJoint joint, UnitFormattableString ufs, List<string> names)
        {
            var rows = new List<string[]> { new[] { "Element", "Section", "Material" } };
            var objects = (IAstObjectsArr)joint.InputObjects;
            for (int i = 0; i < objects.Count; i++)
            {
                string sName = names != null && i < names.Count ? names[i] : "Element " + (i + 1);
                var beam = objects[i] as IBeam;
                if (beam != null)
                    rows.Add(new[] { sName, ((DSCPROFILESACCESSCOMLib.ProfType)beam.getProfType()).Section.Name, beam.Material });
                else
                    rows.Add(new[] { sName, objects[i].RoleObject != null ? objects[i].RoleObject.Name : "", objects[i].Material });
            }
            LastDescription(report).AddTable(Table("Connected elements", rows));
        }

        /// <summary>The forces that follow are those at the ends of the members.</summary>
        public static void addForcesAtEdges()
        {
            m_bForcesAtEdges = true;
        }

        public static void addLoadingCases(JointDesignReportBase report, UnitFormattableString ufs, double[] dM, double[] dN, double[] dV, string[] sNames)
        {
            var rows = new List<string[]> { new[] { "Load case", "M", "N", "V" } };
            for (int i = 0; i < sNames.Length; i++)
                rows.Add(new[] { sNames[i], ufs.Format("{0:Moment}", dM[i]), ufs.Format("{0:Force}", dN[i]), ufs.Format("{0:Force}", dV[i]) });
            LastDescription(report).AddTable(Table(m_bForcesAtEdges ? "Load cases (forces at the member ends)" : "Load cases", rows));
            m_bForcesAtEdges = false;
        }

        /// <summary>
        /// False when the joint has no load case or no force in any: the report then says so and is written, and
        /// the module stops.
        /// </summary>
        public static bool checkInputForces(JointDesignReportBase report, StressModuleJoint joint, INodeStressAppModule module, eDetailedReportFormat format, string[] sCaseNames)
        {
            bool bForces = false;
            var cases = joint.GetJointNSAModuleLoadingCases(module);
            foreach (var c in cases.Items)
                for (int t = 0; t < 4; t++)
                    bForces |= c.M[t] != 0 || c.N[t] != 0 || c.V[t] != 0;
            if (sCaseNames != null && sCaseNames.Length > 0 && bForces) return true;
            report.AddConclusionChapter("Conclusion");
            report.AddParagraph(sCaseNames == null || sCaseNames.Length == 0 ? "The joint has no load case: nothing was checked."
                : "The load cases of the joint carry no force: nothing was checked.", ParagraphStatus.Error);
            string sBase = joint.GetModuleOutputFileName(module);
            report.GenerateConclusionReport(sBase + ".txt");
            if (format == eDetailedReportFormat.kRTFReportFormat)
                report.GenerateDetailedRTFReport(sBase + ".rtf");
            else
                report.GenerateDetailedReport(sBase + ".html");
            return false;
        }

        public static void addJointDescription(JointDesignReportBase report, INodeStressAppModule module, UnitFormattableString ufs)
        {
            LastDescription(report).AddParagraph("Design module: " + module.GetType().Name + " (" + module.ModuleName + ")");
        }

        /// <summary>The host renders pictures of the joint here; this stand-in has no renderer and adds none.</summary>
        public static void addJointDetailPictures(JointDesignReportBase report, StressModuleJoint joint, INodeStressAppModule module, eDetailedReportFormat format, string sName)
        {
        }

        public static void addWeldsThickness(JointDesignReportBase report, UnitFormattableString ufs, List<string> names, List<double> thicknesses)
        {
            if (names.Count == 0) return;
            var rows = new List<string[]> { new[] { "Weld", "Throat thickness" } };
            for (int i = 0; i < names.Count; i++)
                rows.Add(new[] { names[i], ufs.Format("{0:Distance}", thicknesses[i]) });
            LastDescription(report).AddTable(Table("Welds", rows));
        }

        /// <summary>Writes the highest utilisation into the joint's module data and the conclusion.</summary>
        public static void SetParametersConnectionCapacity(StressModuleJoint joint, INodeStressAppModule module, JointDesignReportBase report)
        {
            var entries = report.ConnectionCapacity.Entries;
            if (entries.Count == 0) return;
            var max = entries.OrderByDescending(e => e.Ratio).First();
            joint.SetJointNSAModuleSpecificData(module, Math.Round(100.0 * max.Ratio, 1), "ConnectionCapacity");
            report.ConclusionLines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Highest utilisation: {0:0.#} % ({1}{2})", 100.0 * max.Ratio, max.Chapter, max.Section.Length > 0 ? ", " + max.Section : ""));
        }

        public static void addConclusion(JointDesignReportBase report, eJointStatus status)
        {
            report.AddConclusionChapter("Conclusion");
            string sText;
            if ((status & eJointStatus.kJointStatusVERIFICATION_FAIL) != 0)
            {
                sText = "The joint is not verified: at least one check failed.";
                report.AddParagraph(sText, ParagraphStatus.PS_VERIFICATION_NOK);
            }
            else if (status == eJointStatus.kJointStatusNONE)
            {
                sText = "The joint could not be checked: its data are not consistent.";
                report.AddParagraph(sText, ParagraphStatus.Error);
            }
            else if ((status & eJointStatus.JS_warning) != 0)
            {
                sText = "The joint is verified, with warnings.";
                report.AddParagraph(sText, ParagraphStatus.PS_VERIFICATION_WARNING);
            }
            else
            {
                sText = "The joint is verified.";
                report.AddParagraph(sText, ParagraphStatus.PS_VERIFICATION_OK);
            }
        }

        /// <summary>The name of a concrete element of the joint (a footing) for the connected elements table.</summary>
        public static string getConcreteElemNameForTable(AstObject obj)
        {
            return obj.RoleObject != null ? obj.RoleObject.Name : "Concrete";
        }
    }
}
