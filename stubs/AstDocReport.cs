// Stand-in for the Advance Steel report document library (AstDocReport): a report is a tree of elements
// (description blocks, load cases, chapters, sections, paragraphs, tables, pictures) and its writers turn it
// into the plain-text conclusion, the HTML and the RTF detailed reports, in their plainest working form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace AstDocReport
{
    /// <summary>How a paragraph is shown: the text of a formula or its values, a note, a verdict, an error, an emphasis.</summary>
    public enum ParagraphStatus
    {
        Note = 1,
        PS_VERIFICATION_OK = 2,
        PS_VERIFICATION_NOK = 3,
        PS_VERIFICATION_WARNING = 4,
        Error = 5,
        PS_EMPHASIS1 = 6,
        NormalStandard = 7
    }

    /// <summary>How formulas are shown in the detailed report.</summary>
    public enum eDisplayOptions
    {
        kDisplayOptionsUsePlainTextForFormula = 0
    }

    public class TableColumn
    {
        public string Text { get; set; }
    }

    public class TableRow
    {
        public TableColumn[] Column { get; set; }
    }

    public class DocumentTable
    {
        public string Name { get; set; }
        public int Width { get; set; }
        public TableRow[] Row { get; set; }
    }

    public enum eElementKind
    {
        Description,
        LoadCase,
        Chapter,
        Section,
        SubSection,
        Paragraph,
        Table,
        Picture
    }

    /// <summary>One element of a report; description blocks hold paragraphs and tables of their own.</summary>
    public class DocElement
    {
        public eElementKind Kind;
        public string Name;
        public ParagraphStatus Status;
        public bool Bold;
        public DocumentTable Table;
        public readonly List<DocElement> Children = new List<DocElement>();

        public void AddParagraph(string sText, ParagraphStatus status = ParagraphStatus.NormalStandard)
        {
            Children.Add(new DocElement { Kind = eElementKind.Paragraph, Name = sText, Status = status });
        }

        public void AddTable(DocumentTable table)
        {
            Children.Add(new DocElement { Kind = eElementKind.Table, Name = table.Name, Table = table });
        }
    }

    /// <summary>A report: title, subtitle and the elements in the order they were added.</summary>
    public class DocReport
    {
        public string Title = "";
        public string SubTitle = "";
        public readonly List<DocElement> Elements = new List<DocElement>();

        public DocElement CurrentChapter { get; private set; }
        public DocElement CurrentSection { get; private set; }

        public DocReport()
        {
            CurrentChapter = new DocElement { Kind = eElementKind.Chapter, Name = "" };
            CurrentSection = new DocElement { Kind = eElementKind.Section, Name = "" };
        }

        public DocElement Add(eElementKind kind, string sName, ParagraphStatus status = ParagraphStatus.NormalStandard, bool bBold = false)
        {
            var e = new DocElement { Kind = kind, Name = sName ?? "", Status = status, Bold = bBold };
            Elements.Add(e);
            if (kind == eElementKind.Chapter || kind == eElementKind.LoadCase)
            {
                CurrentChapter = e;
                CurrentSection = new DocElement { Kind = eElementKind.Section, Name = "" };
            }
            if (kind == eElementKind.Section) CurrentSection = e;
            return e;
        }

        public DocElement[] Descriptions
        {
            get { return Elements.Where(e => e.Kind == eElementKind.Description).ToArray(); }
        }

        private static IEnumerable<DocElement> Flatten(IEnumerable<DocElement> elements)
        {
            foreach (var e in elements)
            {
                yield return e;
                foreach (var c in Flatten(e.Children)) yield return c;
            }
        }

        public IEnumerable<DocElement> All
        {
            get { return Flatten(Elements); }
        }
    }

    /// <summary>The writers of a report.</summary>
    public static class ReportWriter
    {
        private static string StatusText(ParagraphStatus status)
        {
            if (status == ParagraphStatus.PS_VERIFICATION_NOK) return "[FAILED] ";
            if (status == ParagraphStatus.Error) return "[ERROR] ";
            if (status == ParagraphStatus.PS_VERIFICATION_WARNING) return "[WARNING] ";
            if (status == ParagraphStatus.PS_VERIFICATION_OK) return "[OK] ";
            return "";
        }

        private static void TableText(StringBuilder sb, DocumentTable t)
        {
            if (!string.IsNullOrEmpty(t.Name)) sb.AppendLine(t.Name);
            foreach (var row in t.Row ?? new TableRow[0])
                sb.AppendLine(string.Join(" | ", (row.Column ?? new TableColumn[0]).Select(c => c.Text ?? "")));
        }

        /// <summary>The whole report as plain text.</summary>
        public static string Text(DocReport doc)
        {
            var sb = new StringBuilder();
            sb.AppendLine(doc.Title);
            if (doc.SubTitle.Length > 0) sb.AppendLine(doc.SubTitle);
            sb.AppendLine();
            foreach (var e in doc.All)
            {
                switch (e.Kind)
                {
                    case eElementKind.Description: sb.AppendLine(e.Name); break;
                    case eElementKind.LoadCase: sb.AppendLine().AppendLine("=== " + e.Name + " ==="); break;
                    case eElementKind.Chapter: sb.AppendLine().AppendLine(e.Name.ToUpperInvariant()); break;
                    case eElementKind.Section: sb.AppendLine("-- " + e.Name); break;
                    case eElementKind.SubSection: sb.AppendLine("   " + e.Name); break;
                    case eElementKind.Paragraph: sb.AppendLine("   " + StatusText(e.Status) + e.Name); break;
                    case eElementKind.Table: TableText(sb, e.Table); break;
                    case eElementKind.Picture: sb.AppendLine("   (picture " + e.Name + ")"); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The conclusion: for each load case, each chapter with its verdict (failed when one of its verifications
        /// failed; a heading chapter that holds no verification itself gets none); then the paragraphs of the
        /// conclusion chapter and the closing lines.
        /// </summary>
        public static string Conclusion(DocReport doc, IEnumerable<string> closingLines)
        {
            var sb = new StringBuilder();
            sb.AppendLine(doc.Title);
            string sChapter = null;
            bool bFailed = false, bVerified = false, bInConclusion = false;
            Action flush = () =>
            {
                if (sChapter != null) sb.AppendLine("   " + sChapter + (bVerified ? ": " + (bFailed ? "FAILED" : "OK") : ""));
                sChapter = null;
                bFailed = bVerified = false;
            };
            bool bInLoadCase = false;
            foreach (var e in doc.Elements)
            {
                switch (e.Kind)
                {
                    case eElementKind.LoadCase:
                        flush();
                        bInLoadCase = true;
                        sb.AppendLine(e.Name);
                        break;
                    case eElementKind.Chapter:
                        flush();
                        bInConclusion = e.Status == ParagraphStatus.PS_EMPHASIS1;
                        if (bInConclusion)
                            sb.AppendLine(e.Name);
                        else if (bInLoadCase)
                            sChapter = e.Name;
                        break;
                    case eElementKind.Paragraph:
                        if (bInConclusion)
                            sb.AppendLine(e.Name);
                        else
                        {
                            bFailed |= e.Status == ParagraphStatus.PS_VERIFICATION_NOK;
                            bVerified |= e.Status == ParagraphStatus.PS_VERIFICATION_NOK || e.Status == ParagraphStatus.PS_VERIFICATION_OK;
                        }
                        break;
                }
            }
            flush();
            foreach (var l in closingLines) sb.AppendLine(l);
            return sb.ToString();
        }

        private static string H(string s)
        {
            return WebUtility.HtmlEncode(s ?? "");
        }

        public static string Html(DocReport doc)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + H(doc.Title) + "</title>");
            sb.AppendLine("<style>.ok{color:green}.nok{color:red;font-weight:bold}.warn{color:#b60}.err{color:red}.emph{font-weight:bold}</style></head><body>");
            sb.AppendLine("<h1>" + H(doc.Title) + "</h1>");
            if (doc.SubTitle.Length > 0) sb.AppendLine("<h2>" + H(doc.SubTitle) + "</h2>");
            foreach (var e in doc.All)
            {
                switch (e.Kind)
                {
                    case eElementKind.Description: sb.AppendLine("<p>" + H(e.Name) + "</p>"); break;
                    case eElementKind.LoadCase: sb.AppendLine("<h2>" + H(e.Name) + "</h2>"); break;
                    case eElementKind.Chapter: sb.AppendLine("<h3>" + H(e.Name) + "</h3>"); break;
                    case eElementKind.Section: sb.AppendLine("<h4>" + H(e.Name) + "</h4>"); break;
                    case eElementKind.SubSection: sb.AppendLine("<h5>" + H(e.Name) + "</h5>"); break;
                    case eElementKind.Paragraph:
                        {
                            string cls = e.Status == ParagraphStatus.PS_VERIFICATION_NOK ? "nok"
                                : e.Status == ParagraphStatus.Error ? "err"
                                : e.Status == ParagraphStatus.PS_VERIFICATION_WARNING ? "warn"
                                : e.Status == ParagraphStatus.PS_VERIFICATION_OK ? "ok"
                                : e.Status == ParagraphStatus.PS_EMPHASIS1 || e.Bold ? "emph" : "";
                            sb.AppendLine("<p" + (cls.Length > 0 ? " class=\"" + cls + "\"" : "") + ">" + H(e.Name) + "</p>");
                            break;
                        }
                    case eElementKind.Table:
                        sb.AppendLine("<table border=\"1\"><caption>" + H(e.Table.Name) + "</caption>");
                        foreach (var row in e.Table.Row ?? new TableRow[0])
                            sb.AppendLine("<tr>" + string.Concat((row.Column ?? new TableColumn[0]).Select(c => "<td>" + H(c.Text) + "</td>")) + "</tr>");
                        sb.AppendLine("</table>");
                        break;
                    case eElementKind.Picture: sb.AppendLine("<p><img src=\"" + H(e.Name) + "\" alt=\"" + H(e.Name) + "\"></p>"); break;
                }
            }
            sb.AppendLine("</body></html>");
            return sb.ToString();
        }

        private static string R(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s ?? "")
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c > 127) sb.Append("\\u").Append((int)(short)c).Append('?');
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public static string Rtf(DocReport doc)
        {
            var sb = new StringBuilder();
            sb.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}{\colortbl;\red0\green128\blue0;\red200\green0\blue0;\red180\green100\blue0;}");
            sb.AppendLine(@"\f0\fs20");
            sb.AppendLine(@"{\pard\b\fs32 " + R(doc.Title) + @"\par}");
            if (doc.SubTitle.Length > 0) sb.AppendLine(@"{\pard\b\fs26 " + R(doc.SubTitle) + @"\par}");
            foreach (var e in doc.All)
            {
                switch (e.Kind)
                {
                    case eElementKind.Description: sb.AppendLine(@"{\pard " + R(e.Name) + @"\par}"); break;
                    case eElementKind.LoadCase: sb.AppendLine(@"{\pard\sb240\b\fs28 " + R(e.Name) + @"\par}"); break;
                    case eElementKind.Chapter: sb.AppendLine(@"{\pard\sb200\b\fs24 " + R(e.Name) + @"\par}"); break;
                    case eElementKind.Section: sb.AppendLine(@"{\pard\sb120\b " + R(e.Name) + @"\par}"); break;
                    case eElementKind.SubSection: sb.AppendLine(@"{\pard\i " + R(e.Name) + @"\par}"); break;
                    case eElementKind.Paragraph:
                        {
                            string color = (e.Status == ParagraphStatus.PS_VERIFICATION_NOK || e.Status == ParagraphStatus.Error) ? @"\cf2\b "
                                : e.Status == ParagraphStatus.PS_VERIFICATION_WARNING ? @"\cf3 "
                                : e.Status == ParagraphStatus.PS_VERIFICATION_OK ? @"\cf1 "
                                : e.Status == ParagraphStatus.PS_EMPHASIS1 || e.Bold ? @"\b " : "";
                            sb.AppendLine(@"{\pard\li360 " + color + R(e.Name) + @"\par}");
                            break;
                        }
                    case eElementKind.Table:
                        sb.AppendLine(@"{\pard\b " + R(e.Table.Name) + @"\par}");
                        foreach (var row in e.Table.Row ?? new TableRow[0])
                        {
                            var cols = row.Column ?? new TableColumn[0];
                            sb.Append(@"\trowd");
                            for (int i = 0; i < cols.Length; i++) sb.Append(@"\cellx" + (1200 * (i + 1)));
                            sb.AppendLine();
                            foreach (var c in cols) sb.Append(@"\pard\intbl " + R(c.Text) + @"\cell");
                            sb.AppendLine(@"\row");
                        }
                        sb.AppendLine(@"\pard");
                        break;
                    case eElementKind.Picture: sb.AppendLine(@"{\pard\i " + R("Picture: " + e.Name) + @"\par}"); break;
                }
            }
            sb.AppendLine("}");
            return sb.ToString();
        }

        public static void Write(string sPath, string sContent)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(sPath));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(sPath, sContent, new UTF8Encoding(false));
        }
    }
}

namespace AstDocReport.BaseElements
{
    /// <summary>Placeholder of a namespace the sources import without using anything from it.</summary>
    internal static class NamespaceMarker
    {
    }
}
