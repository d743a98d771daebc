/*
 * Converts HTML to RTF through HtmlToRtf, then reads the file back with unrtf as HTML, so the raw
 * control words are checked along with what a separate reader recovers. Convert saves the RTF and
 * returns its text. Unrtf runs the reader in the file's folder and fails on a nonzero exit.
 * PlainText reduces the reader's HTML to spaced words. Other tests cover an empty document and
 * saving before anything was opened.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using EvbeVex;
using Xunit;

namespace Tests.EvbeVexTests
{
    public class HtmlToRtfTests
    {
        // Converts the HTML through the public class and gives back the RTF file's text.
        static string Convert(string html, string file)
        {
            HtmlToRtf converter = new HtmlToRtf();
            converter.OpenHTML(html);
            converter.SaveRTF(file);
            return File.ReadAllText(file);
        }

        // Debian's unrtf reads the file back as HTML, saving pictures beside it; its exit code must be 0.
        static string Unrtf(string file)
        {
            ProcessStartInfo info = new ProcessStartInfo("unrtf", "--html \"" + file + "\"");
            info.WorkingDirectory = Path.GetDirectoryName(file);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process p = Process.Start(info))
            {
                // Reading to the end before WaitForExit keeps a full output pipe from blocking
                // unrtf.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        static string PlainText(string unrtfHtml)
        {
            // Skips the head. If there is no body tag, IndexOf gives -1 and Substring throws.
            string body = unrtfHtml.Substring(unrtfHtml.IndexOf("<body"));
            // Tags become spaces first so that adjacent words don't merge, and entities are
            // decoded only afterwards so that a decoded "<" isn't taken for a tag.
            return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(body, "<[^>]*>", " ")), @"\s+", " ");
        }

        [Fact]
        public void HtmlBecomesRtfThatUnrtfReadsBackInOrder()
        {
            // A random folder keeps this run's RTF and the picture unrtf writes apart from other
            // runs; it is deleted once read.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "page.rtf"), png = Path.Combine(dir, "dot.png");
            // A 4 by 2 image, which must appear as picw4 pich2 in the RTF and as "4 by 2" in the
            // reader's output.
            using (Bitmap dot = new Bitmap(4, 2)) dot.Save(png, ImageFormat.Png);
            // Braces and the backslash are RTF syntax and must be escaped for the text to come
            // back unchanged, as must the euro sign.
            string rtf = Convert("<html><body><h1>Quarterly report</h1>"
                + "<p>Plain text with <b>bold words</b> and <i>italic words</i>, caf&eacute; {braces} \\ back &euro;.</p>"
                + "<ul><li>first item <img src=\"" + png + "\"></li><li>second item</li></ul>"
                + "<table border=\"1\"><tr><td>north cell</td><td>south cell</td></tr><tr><td>east cell</td><td>west cell</td></tr></table>"
                + "<p><span style=\"font-family: 'Courier New', monospace\">Closing line</span><font face=\"Courier New\">.</font></p></body></html>", file);
            string html = Unrtf(file);
            Directory.Delete(dir, true);

            string text = PlainText(html);
            string[] inOrder = { "Quarterly report", "Plain text with", "bold words", "and", "italic words",
                ", caf\u00e9 {braces} \\ back \u20ac.", "first item", "second item", "north cell", "south cell",
                "east cell", "west cell", "Closing line", "." };
            // at moves past each match, so the parts must occur in this order without overlapping;
            // "and" must be found after "bold words".
            int at = 0;
            foreach (string part in inOrder)
            {
                int found = text.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "'" + part + "' not found in order in: " + text);
                at = found + part.Length;
            }
            // The reader saw the formatting, the table and the font table.
            Assert.Matches("<b>[^<]*bold words", html);
            Assert.Matches("<i>[^<]*italic words", html);
            Assert.Contains("<td>north cell", html);
            Assert.Contains("picture dimensions are 4 by 2", html);
            // Each font enters the font table once, numbered from the default font \f0.
            Assert.StartsWith("{\\rtf1\\ansi\\deff0{\\fonttbl {\\f0\\fnil Times New Roman;}{\\f1\\fnil courier new;}}", rtf);
            // The \D keeps \f10 or \f12 from being counted as \f1.
            Assert.Equal(3, Regex.Matches(rtf, @"\\f1\D").Count); // the entry, the span and the font
            // Bold, italic, font size, table row, cell edge, in-table, cell end, row end,
            // paragraph and the JPEG picture header must each be present.
            foreach (string word in new[] { "\\b ", "\\i ", "\\fs", "\\trowd", "\\cellx", "\\intbl", "\\cell ", "\\row ", "\\par ", "\\pict\\jpegblip\\picw4\\pich2" })
            {
                Assert.Contains(word, rtf);
            }
        }

        [Fact]
        public void EmptyDocumentGivesAValidRtfDocument()
        {
            // GetTempFileName creates an empty file, which SaveRTF then overwrites.
            string file = Path.GetTempFileName();
            string rtf = Convert("<html><body></body></html>", file);
            string html = Unrtf(file);
            File.Delete(file);

            Assert.StartsWith("{\\rtf1", rtf);
            Assert.EndsWith("}", rtf);
            // Split gives one more piece than the number of separators, so equal lengths mean
            // equal counts of opening and closing braces.
            Assert.Equal(rtf.Split('{').Length, rtf.Split('}').Length);
            // An empty body must yield no text at all.
            Assert.Equal("", PlainText(html).Trim());
        }

        [Fact]
        public void SaveBeforeOpenThrows()
        {
            // SaveRTF without a prior OpenHTML must be refused.
            Assert.Throws<ArgumentException>(() => new HtmlToRtf().SaveRTF(Path.GetTempFileName()));
        }
    }
}
