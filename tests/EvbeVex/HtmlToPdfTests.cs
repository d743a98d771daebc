/*
 * Checks the HTML-to-PDF converter end to end. Each test writes HTML into a temp folder, converts
 * it and inspects the output in one of three ways: text pulled out by the pdftotext tool, a page
 * count from pdfinfo, or the raw file read as ISO-8859-1. Raw reading lets regexes match
 * content-stream operators such as Tf, rg, Tm and /BaseFont. Between them, the tests cover text
 * order and paging, CSS and font settings, long content flowing over pages, trial marks and the
 * page cap, tricky table layouts, units, symbol fonts, direct FO input and error messages. Both
 * tools must be on the path, and a non-zero exit from either fails the test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using EvbeVex;
using EvbeVex.FO;
using EvbeVex.PDF;
using Xunit;

namespace Tests.EvbeVexTests
{
    // One class, so its tests run one after another: the licence state and PdfInfo are static.
    public class HtmlToPdfTests
    {
        /// <summary>
        /// One folder shared by all tests; each test names its files after itself and overwrites
        /// them on each run.
        /// </summary>
        static readonly string dir = Path.Combine(Path.GetTempPath(), "evbevex-tests");

        /// <summary>
        /// The HTML is saved next to files such as dot.png and sheet.css and opened by path, and
        /// the tests rely on those relative references being found there.
        /// </summary>
        static string Convert(string html, string name)
        {
            Directory.CreateDirectory(dir);
            string htmlfile = Path.Combine(dir, name + ".html");
            File.WriteAllText(htmlfile, html);
            string pdf = Path.Combine(dir, name + ".pdf");
            HtmlToPdf converter = new HtmlToPdf();
            converter.OpenHTML(htmlfile);
            converter.SavePDF(pdf);
            return pdf;
        }

        /// <summary>
        /// Standard output is read to the end before WaitForExit, so a long text output cannot fill
        /// the pipe and leave the child blocked.
        /// </summary>
        static string Run(string tool, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(tool, args) { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        /// <summary>
        /// A page of 0 extracts the whole document; a positive page passes -f and -l with the same
        /// number so only that page comes out; the trailing - sends the text to standard output.
        /// </summary>
        static string PdfText(string pdf, int page = 0)
        {
            string pages = page > 0 ? "-f " + page + " -l " + page + " " : "";
            return Run("pdftotext", pages + "\"" + pdf + "\" -");
        }

        /// <summary>
        /// Takes the number after Pages: in pdfinfo's output; int.Parse throws if the line is
        /// missing.
        /// </summary>
        static int PageCount(string pdf)
        {
            return int.Parse(Regex.Match(Run("pdfinfo", "\"" + pdf + "\""), @"Pages:\s+(\d+)").Groups[1].Value);
        }

        /// <summary>
        /// Collapses every run of whitespace to one space, so line and cell breaks chosen by the
        /// layout do not affect the comparisons.
        /// </summary>
        static string Words(string text)
        {
            return Regex.Replace(text, @"\s+", " ").Trim();
        }

        [Fact]
        public void DocumentGivesItsTextInOrderOnItsPages()
        {
            Directory.CreateDirectory(dir);
            // A 12 by 8 bitmap gives the image known dimensions for the raw check of /Width 12
            // /Height 8.
            using (Bitmap bmp = new Bitmap(12, 8)) bmp.Save(Path.Combine(dir, "dot.png"), System.Drawing.Imaging.ImageFormat.Png);
            string pdf = Convert(
                "<html><head><title>t</title></head><body><h1>Main heading</h1>" +
                "<p>Plain <b>bold words</b> and <i>italic words</i> in caf&eacute; &Eacute;cole x&sup2; &#8364; &#x41;.</p>" +
                "<h2>List part</h2><ul><li>first item</li><li>second item</li></ul>" +
                "<table border=\"1\"><tr><td>cell one</td><td>cell two</td></tr><tr><td>cell three</td><td>cell four</td></tr></table>" +
                "<p>See <a href=\"http://www.example.com/page\">the link</a> and <img src=\"dot.png\"> image.</p>" +
                "<p style=\"page-break-before: always\">Second page text</p></body></html>", "document");

            // The page-break-before paragraph must open a second page, giving exactly two.
            Assert.Equal(2, PageCount(pdf));
            string first = Words(PdfText(pdf, 1));
            // Entities must come out decoded (&eacute; as é, &#8364; as €, &#x41; as A), and list
            // items must be preceded by bullet marks, all in source order.
            Assert.Matches("Main heading Plain bold words and italic words in café École x² € A. List part • first item • second item " +
                "cell one cell two cell three cell four See the link and image.", first);
            Assert.DoesNotContain("Second page text", first);
            Assert.Contains("Second page text", PdfText(pdf, 2));

            // ISO-8859-1 maps each byte to one char, so the file's structure can be searched as a
            // string whatever bytes its streams hold.
            string raw = File.ReadAllText(pdf, Encoding.GetEncoding("iso-8859-1"));
            // Bold and italic text must select the Times variants.
            Assert.Contains("/BaseFont /Times-Bold", raw);
            Assert.Contains("/BaseFont /Times-Italic", raw);
            Assert.Contains("/URI(http://www.example.com/page)", raw);
            Assert.Matches(@"/Subtype /Image[\s\S]*/Width 12 /Height 8", raw);
            // /Im0 Do draws the first image XObject within the page content.
            Assert.Contains("/Im0 Do", raw);
            // The h1 text is a bookmark.
            Assert.Contains("/Title (Main heading)", raw);
        }

        [Fact]
        public void CssColoursAndSizesReachThePageContent()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "sheet.css"), "h2 { color: navy; font-size: 20pt }");
            string pdf = Convert(
                "<html><head><link rel=\"stylesheet\" href=\"sheet.css\"><style>.warn { color: #f00 }</style></head><body>" +
                "<h2>Styled</h2><p>Text <span class=\"warn\">Alert</span></p><p style=\"color: rgb(0, 128, 0); font-size: 15pt\">Green</p></body></html>", "css");
            string raw = File.ReadAllText(pdf, Encoding.GetEncoding("iso-8859-1"));
            // Colours traced: navy is rgb(0,0,128) and 128/255 ≈ 0.502, giving 0 0 0.502; #f00
            // gives 1 0 0; rgb(0,128,0) gives 0 0.502 0. The linked sheet's 20pt reaches the h2,
            // and the span keeps the size of 10.
            Assert.Matches(@"BT /F\d+ 20 Tf 0 0 0\.502 rg [^\n]*\(Styled\)Tj", raw);
            Assert.Matches(@"BT /F\d+ 10 Tf 1 0 0 rg [^\n]*\(Alert\)Tj", raw);
            Assert.Matches(@"BT /F\d+ 15 Tf 0 0\.502 0 rg [^\n]*\(Green\)Tj", raw);
        }

        [Fact]
        public void DocumentAndTextSettingsReachThePdf()
        {
            // The finally block puts PdfTextInfo.fontcolor back as a static field, so at least the
            // font colour outlives this converter and must be reset for the other tests.
            HtmlToPdf converter = new HtmlToPdf();
            converter.DocumentInfo.Author = "Ann Author";
            converter.TextInfo.FontName = "Courier New";
            converter.TextInfo.FontColor("Red");
            try
            {
                // The font tag's Helvetica face and blue colour must give way to the converter's
                // settings: no Times or Helvetica font may be written, and the word is drawn with
                // F0 in red, 1 0 0.
                converter.OpenHTML("<html><body><p>Set <font face=\"Helvetica\" color=\"blue\">text</font></p></body></html>");
                // SavePDF without a path returns the PDF as bytes.
                string raw = Encoding.GetEncoding("iso-8859-1").GetString(converter.SavePDF());
                Assert.Contains("/Author (Ann Author)", raw);
                Assert.DoesNotContain("/BaseFont /Times", raw);
                Assert.DoesNotContain("/BaseFont /Helvetica", raw);
                Assert.Matches(@"BT /F0 10 Tf 1 0 0 rg [^\n]*\(text\)Tj", raw);
            }
            finally
            {
                converter.DocumentInfo.Author = "";
                converter.TextInfo.FontName = "";
                PdfTextInfo.fontcolor = null;
            }
        }

        [Fact]
        public void LongTextAndLongTablesFlowOntoNextPagesWithNothingLostOrRepeated()
        {
            StringBuilder html = new StringBuilder("<html><body><p>");
            // 1500 words and 90 table rows are more than one page holds, so the layout must break
            // both a paragraph and a table, giving at least three pages.
            for (int i = 1; i <= 1500; i++) html.Append("w" + i + " ");
            html.Append("</p><table border=\"1\">");
            for (int i = 1; i <= 90; i++) html.Append("<tr><td>r" + i + "</td><td>row " + i + " text</td></tr>");
            html.Append("</table><p>End</p></body></html>");
            string pdf = Convert(html.ToString(), "long");

            Assert.True(PageCount(pdf) >= 3);
            string text = PdfText(pdf);
            // Trial marks are printed among the body text, so they are removed before comparing.
            foreach (string mark in new[] { License.TrialPageText, License.TrialFinalText1, License.TrialFinalText2, License.TrialFinalText3 })
                text = text.Replace(mark, "");
            text = Words(text);
            StringBuilder expected = new StringBuilder();
            for (int i = 1; i <= 1500; i++) expected.Append("w" + i + " ");
            Assert.Contains(expected.ToString().Trim(), text);
            // Assert.Single on each row's text shows that rows on either side of a page break are
            // neither dropped nor repeated.
            for (int i = 1; i <= 90; i++) Assert.Single(Regex.Matches(text, " r" + i + " row " + i + " text"));
            // End must follow the last row directly, so nothing is appended after the content.
            Assert.EndsWith("row 90 text End", text);
        }

        [Fact]
        public void WrongLicenceCodeThrowsAndTheTrialMarksAndPageCapStay()
        {
            // An ill-formed code throws ArgumentException at once, leaving the converter
            // unlicensed for the conversion below.
            ArgumentException e = Assert.Throws<ArgumentException>(() => HtmlToPdf.CheckLicenseCode("not-a-code"));
            Assert.Contains("License Code was specified incorrectly", e.Message);

            StringBuilder html = new StringBuilder("<html><body>");
            // Forty forced page breaks ask for more pages than the unlicensed output gives; it
            // stops at 33, with the trial mark on the pages and the closing notice on the last
            // one.
            for (int i = 1; i <= 40; i++) html.Append("<p style=\"page-break-before: always\">Page " + i + "</p>");
            string pdf = Convert(html.Append("</body></html>").ToString(), "trial");

            Assert.Equal(33, PageCount(pdf));
            Assert.Contains("Unregistered Version.", PdfText(pdf, 2));
            string last = PdfText(pdf, 33);
            Assert.Contains("This trial version converts only first three pages.", last);
            Assert.DoesNotContain("Page 34", PdfText(pdf));
        }

        [Fact]
        public void TablesWithRowSpansAndShrunkColumnsAreLaidOut()
        {
            // A later row's cell lands beside a row span, past the columns the first row made; then a
            // row span past the table's last row.
            string pdf = Convert("<html><body><table border=\"1\"><tr><td rowspan=\"2\">span</td></tr><tr><td>beside</td></tr></table>" +
                "<table border=\"1\"><tr><td rowspan=\"2\">over</td></tr></table>" +
                // Both columns ask for 400pt on a 540pt page; the second reaches its minimum (one long word)
                // in the first round of shrinking, so the first shrinks twice. The centred table is 540pt
                // wide, so its first cell stays at the margin.
                "<center><table border=\"1\"><tr><td width=\"400\">a</td><td width=\"400\">" + new string('W', 32) + "</td></tr></table></center></body></html>", "tables");
            // Trial page marks are removed so the cells read in order.
            Assert.Contains("span beside over a " + new string('W', 32), Words(PdfText(pdf).Replace(License.TrialPageText, "")));
            string raw = File.ReadAllText(pdf, Encoding.GetEncoding("iso-8859-1"));
            // Neither the span past the last row nor the column shrinking may put a negative
            // number right after a border width, or NaN anywhere in the file.
            Assert.DoesNotMatch(@"RG [\d.]+ w -|NaN", raw);
            // 0.5 w is the border width; the 36 that follows is the x the first cell keeps.
            Assert.Contains("RG 0.5 w 36 ", raw.Substring(raw.IndexOf("(a)Tj")));
        }

        [Fact]
        public void TextIsPlacedByInchesPicasAndJustification()
        {
            string pdf = Convert("<html><body><p style=\"margin-left: 1in\">Inch</p><p style=\"margin-left: 6pc\">Pica</p>" +
                "<div align=\"justify\">Word <br>more</div></body></html>", "units");
            string raw = File.ReadAllText(pdf, Encoding.GetEncoding("iso-8859-1"));
            // 1in is 72pt and 6pc is 6 × 12 = 72pt; each added to the 36pt margin gives x 108.
            Assert.Matches(@"1 0 0 1 108 [\d.]+ Tm \(Inch\)Tj", raw);
            Assert.Matches(@"1 0 0 1 108 [\d.]+ Tm \(Pica\)Tj", raw);
            // A justified line ending in a br holds a single word with no gap to spread over; it
            // must still start at 36, and no Infinity, NaN or ∞ may be written.
            Assert.Matches(@"1 0 0 1 36 [\d.]+ Tm \(Word\)Tj", raw);
            Assert.DoesNotMatch(@"Infinity|NaN|\u221E", raw);
        }

        [Fact]
        public void SymbolFontsKeepTheirStandardNames()
        {
            // Symbol and ZapfDingbats are standard PDF fonts without bold or italic variants, so
            // even inside b their BaseFont must carry no suffix.
            string pdf = Convert("<html><body><p><font face=\"Symbol\">abc</font> <font face=\"ZapfDingbats\">abc</font> <b><font face=\"Symbol\">abc</font></b></p></body></html>", "symbol");
            string raw = File.ReadAllText(pdf, Encoding.GetEncoding("iso-8859-1"));
            Assert.Contains("/BaseFont /Symbol\n", raw);
            Assert.Contains("/BaseFont /ZapfDingbats\n", raw);
            Assert.DoesNotMatch(@"/BaseFont /(Symbol|ZapfDingbats)-", raw);
        }

        [Fact]
        public void TopLevelFoBlocksTakeTheirSpaceAndPageBreaks()
        {
            // The flow's own blocks, as FO input: one with space-before and page-break-after, then another.
            FoTreeManager fo = new FoTreeManager();
            fo.Add(new FoTagNode("fo:root"));
            FoTagNode sequence = new FoTagNode("fo:page-sequence");
            sequence.AddAttribute("master-reference", "0");
            fo.Add(sequence);
            fo.Add(new FoTagNode("fo:flow"));
            FoTagNode first = new FoTagNode("fo:block");
            first.AddAttribute("space-before", "6pt");
            first.AddAttribute("page-break-after", "always");
            fo.Add(first);
            fo.Add(new FoTextNode("One"));
            fo.CloseNode("/fo:block");
            fo.Add(new FoTagNode("fo:block"));
            fo.Add(new FoTextNode("Two"));
            fo.CloseNode("/fo:root");
            PdfDocument document = new PdfDocument();
            new FoToPdf().BuildPdf(fo, document);
            string pdf = Path.Combine(dir, "fo.pdf");
            Directory.CreateDirectory(dir);
            new PdfWriter().WritePDF(pdf, document);
            // page-break-after on the first block must put Two alone on a second page.
            Assert.Equal(2, PageCount(pdf));
            Assert.Contains("One", PdfText(pdf, 1));
            Assert.DoesNotContain("Two", PdfText(pdf, 1));
            Assert.Contains("Two", PdfText(pdf, 2));
        }

        [Fact]
        public void InputTheConverterRefusesGivesItsErrors()
        {
            // A fresh converter with nothing opened: SavePDF, an empty string and a file URL that
            // does not exist each throw ArgumentException with their own message.
            HtmlToPdf converter = new HtmlToPdf();
            Assert.Contains("At first try to open HTML file", Assert.Throws<ArgumentException>(() => converter.SavePDF()).Message);
            Assert.Contains("String is empty", Assert.Throws<ArgumentException>(() => converter.OpenHTML("")).Message);
            Assert.Contains("check the url address", Assert.Throws<ArgumentException>(() => converter.OpenHTML(new Uri("file:///nonexistent/evbevex.html"))).Message);
        }
    }
}
