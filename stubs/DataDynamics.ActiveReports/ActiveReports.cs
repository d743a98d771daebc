// Stand-in for the DataDynamics ActiveReports 3 report engine, which no package registry serves and
// which can't be had otherwise. It keeps only what LordeRia's report layouts (RptFileAccess,
// RptFileUpload, RptLogin) and reportgen.aspx call: sections holding labels and text boxes; Run,
// which lays the report out, filling each detail TextBox from its column for each row of
// DataSource; and the exports of the laid-out report: PDF through 003_EvbeVex's HtmlToPdf
// (unregistered, so its trial marks stay) and Excel as a SpreadsheetML workbook.
namespace DataDynamics.ActiveReports
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;

    public class ActiveReport3 : Component
    {
        private readonly List<Section> sections = new List<Section>();
        private Document.Document document = new Document.Document();

        /// <summary>The report's sections, laid out in the order they were added.</summary>
        public List<Section> Sections
        {
            get { return sections; }
        }

        /// <summary>The rows of the detail section: a DataTable.</summary>
        public object DataSource { get; set; }

        /// <summary>The laid-out report, once Run has run.</summary>
        public Document.Document Document
        {
            get { return document; }
        }

        public event EventHandler ReportStart;

        /// <summary>
        /// Lays the report out: the texts of the report and page headers, then the detail's text
        /// boxes once for each row of DataSource, then the footers.
        /// </summary>
        public void Run()
        {
            if (ReportStart != null)
                ReportStart(this, EventArgs.Empty);
            document = new Document.Document();
            foreach (Section objSection in sections)
            {
                if (objSection is Detail)
                {
                    DataTable dtRows = DataSource as DataTable;
                    if (dtRows == null)
                        continue;
                    foreach (DataRow dr in dtRows.Rows)
                    {
                        foreach (ARControl objControl in objSection.Controls)
                        {
                            TextBox objTextBox = objControl as TextBox;
                            if (objTextBox != null && !string.IsNullOrEmpty(objTextBox.DataField))
                                objTextBox.Text = objTextBox.Format(dr[objTextBox.DataField]);
                        }
                        document.Rows.Add(objSection.Texts());
                    }
                }
                else if (objSection is PageHeader)
                    document.Columns.AddRange(objSection.Texts());
                else if (objSection is ReportHeader)
                    document.Header.AddRange(objSection.Texts());
                else
                    document.Footer.AddRange(objSection.Texts());
            }
        }
    }

    public class Section : Component
    {
        private readonly List<ARControl> controls = new List<ARControl>();

        public List<ARControl> Controls
        {
            get { return controls; }
        }

        internal string[] Texts()
        {
            return controls.ConvertAll(c => c.Text ?? "").ToArray();
        }
    }

    public class PageHeader : Section
    {
    }

    public class Detail : Section
    {
    }

    public class PageFooter : Section
    {
    }

    public class ReportHeader : Section
    {
    }

    public class ReportFooter : Section
    {
    }

    public class ARControl : Component
    {
        public virtual string Text { get; set; }
    }

    public class TextBox : ARControl
    {
        /// <summary>The column of DataSource whose value Run puts in the box.</summary>
        public string DataField { get; set; }

        /// <summary>The .NET format of the value (a date, a number); empty: as it is.</summary>
        public string OutputFormat { get; set; }

        internal string Format(object objValue)
        {
            IFormattable objFormattable = objValue as IFormattable;
            if (objFormattable != null && !string.IsNullOrEmpty(OutputFormat))
                return objFormattable.ToString(OutputFormat, null);
            return Convert.ToString(objValue);
        }
    }

    public class Label : ARControl
    {
    }

    public class ReportInfo : ARControl
    {
        /// <summary>The text, with {RunDateTime} standing for when the report is run.</summary>
        public string FormatString { get; set; }

        public override string Text
        {
            get { return (FormatString ?? "").Replace("{RunDateTime}", DateTime.Now.ToString()); }
        }
    }
}

namespace DataDynamics.ActiveReports.Document
{
    using System.Collections.Generic;

    /// <summary>A report as Run laid it out.</summary>
    public class Document
    {
        /// <summary>The texts of the report header.</summary>
        public readonly List<string> Header = new List<string>();
        /// <summary>The texts of the page header: the column titles.</summary>
        public readonly List<string> Columns = new List<string>();
        /// <summary>One line a row of DataSource: the texts of the detail's controls.</summary>
        public readonly List<string[]> Rows = new List<string[]>();
        /// <summary>The texts of the footers.</summary>
        public readonly List<string> Footer = new List<string>();
    }
}

namespace DataDynamics.ActiveReports.Export.Pdf
{
    using System.IO;
    using System.Net;
    using System.Text;

    /// <summary>Writes a laid-out report as PDF, through 003_EvbeVex's HtmlToPdf.</summary>
    public class PdfExport
    {
        public void Export(DataDynamics.ActiveReports.Document.Document document, Stream stream)
        {
            StringBuilder sbHtml = new StringBuilder("<html><body>");
            foreach (string strText in document.Header)
                sbHtml.Append("<p><b>" + WebUtility.HtmlEncode(strText) + "</b></p>");
            sbHtml.Append("<table border=\"1\"><tr>");
            foreach (string strText in document.Columns)
                sbHtml.Append("<th>" + WebUtility.HtmlEncode(strText) + "</th>");
            sbHtml.Append("</tr>");
            foreach (string[] strRow in document.Rows)
            {
                sbHtml.Append("<tr>");
                foreach (string strText in strRow)
                    sbHtml.Append("<td>" + WebUtility.HtmlEncode(strText) + "</td>");
                sbHtml.Append("</tr>");
            }
            sbHtml.Append("</table>");
            foreach (string strText in document.Footer)
                sbHtml.Append("<p>" + WebUtility.HtmlEncode(strText) + "</p>");
            sbHtml.Append("</body></html>");
            EvbeVex.HtmlToPdf objConverter = new EvbeVex.HtmlToPdf();
            objConverter.OpenHTML(sbHtml.ToString());
            objConverter.SavePDF(stream);
        }
    }
}

namespace DataDynamics.ActiveReports.Export.Xls
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>Writes a laid-out report as an Excel workbook (SpreadsheetML), a row a line.</summary>
    public class XlsExport
    {
        const string ss = "urn:schemas-microsoft-com:office:spreadsheet";

        public void Export(DataDynamics.ActiveReports.Document.Document document, Stream stream)
        {
            XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true });
            w.WriteStartDocument();
            w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
            w.WriteStartElement("Workbook", ss);
            w.WriteAttributeString("xmlns", "ss", null, ss);
            w.WriteStartElement("Worksheet", ss);
            w.WriteAttributeString("Name", ss, "Report");
            w.WriteStartElement("Table", ss);
            List<string[]> lstLines = new List<string[]>();
            foreach (string strText in document.Header)
                lstLines.Add(new[] { strText });
            lstLines.Add(document.Columns.ToArray());
            lstLines.AddRange(document.Rows);
            foreach (string strText in document.Footer)
                lstLines.Add(new[] { strText });
            foreach (string[] strLine in lstLines)
            {
                w.WriteStartElement("Row", ss);
                foreach (string strText in strLine)
                {
                    w.WriteStartElement("Cell", ss);
                    w.WriteStartElement("Data", ss);
                    w.WriteAttributeString("Type", ss, "String");
                    w.WriteString(strText);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndDocument();
            w.Flush();
        }
    }
}
