/*
 * Unit tests for the HTML side of the converter. Trees are built node by node or by HtmlReader,
 * walked with HtmlTreeScan and written back by HtmlWriter. Further tests cover the ByteClass
 * buffer and the Converter unit and numbering helpers. Names lists each node the scan enters,
 * skipping MoveToParent steps, so tags appear by name and text nodes by their text, in document
 * order. The reader tests also check that fragments gain html and body around them and that
 * truncated input keeps the text read so far.
 */
using System.IO;
using System.Text;
using EvbeVex;
using EvbeVex.HTML;
using Xunit;

namespace Tests.EvbeVexTests
{
    public class HtmlTreeTests
    {
        static HtmlTreeManager BuildTree()
        {
            // <html><body><p>Hello<b>bold</b></p><div>x</div></body></html>, with </body> closing
            // the unclosed <div> on the way up.
            HtmlTreeManager tree = new HtmlTreeManager();
            tree.AddNode(new HtmlTagNode("html"));
            tree.AddNode(new HtmlTagNode("body"));
            tree.AddNode(new HtmlTagNode("p"));
            tree.AddNode(new HtmlTextNode("Hello"));
            tree.AddNode(new HtmlTagNode("b"));
            tree.AddNode(new HtmlTextNode("bold"));
            tree.CloseNode("/b");
            // Closing with /P in upper case checks that the match ignores case; the writer output
            // shows the later div as p's sibling.
            tree.CloseNode("/P");
            tree.AddNode(new HtmlTagNode("div"));
            tree.AddNode(new HtmlTextNode("x"));
            tree.CloseNode("/body");
            tree.CloseNode("/html");
            return tree;
        }

        [Fact]
        public void WriterWritesTheTreeBackAsMarkup()
        {
            string file = Path.GetTempFileName();
            new HtmlWriter().WriteHtmlFile(file, BuildTree());
            // Whitespace and line breaks are stripped so only the tag structure is compared.
            string html = File.ReadAllText(file).Replace("\r", "").Replace("\n", "").Replace(" ", "");
            File.Delete(file);
            Assert.Contains("<p>Hello<b>bold</b></p><div>x</div></body></html>", html);
        }

        [Fact]
        public void ByteClassGrowsPastItsCapacityAndKeepsItsBytes()
        {
            // A capacity of 4 is outrun by the eighth byte; growth must keep the earlier bytes,
            // and appending another ByteClass copies its bytes in order.
            ByteClass bytes = new ByteClass(4);
            bytes.Add("abc");
            bytes.Add((byte)'d');
            ByteClass more = new ByteClass(2);
            more.Add("efgh");
            bytes.Add(more);
            Assert.Equal("abcdefgh", Encoding.ASCII.GetString(bytes.GetAsBytes()));
            bytes.Clear();
            Assert.Empty(bytes.GetAsBytes());
        }


        [Fact]
        public void ReaderBuildsTheTreeOfAString()
        {
            HtmlTreeManager tree = new HtmlReader().ReadHTML("<html><body><p class=\"x\">One<i>two</i></p></body></html>");
            HtmlTreeScan scan = new HtmlTreeScan();
            scan.Start(tree.root);
            StringBuilder seen = new StringBuilder();
            // Next returns Stop when the walk is done; on a MoveToParent step the cursor is back
            // on a node already counted, so it is skipped.
            while (scan.Next() != eHtmlTreeScanDirection.Stop)
            {
                if (scan.direction != eHtmlTreeScanDirection.MoveToParent) seen.Append(scan.cursor.name + " ");
                if (scan.cursor.name == "p" && scan.direction != eHtmlTreeScanDirection.MoveToParent)
                    Assert.Equal("x", ((AttributeClass)((HtmlTagNode)scan.cursor).Attributes[0]).value);
            }
            Assert.Equal("html body p One i two ", seen.ToString());
        }

        static string Names(HtmlTreeManager tree)
        {
            HtmlTreeScan scan = new HtmlTreeScan();
            scan.Start(tree.root);
            StringBuilder seen = new StringBuilder();
            while (scan.Next() != eHtmlTreeScanDirection.Stop)
                if (scan.direction != eHtmlTreeScanDirection.MoveToParent) seen.Append(scan.cursor.name + " ");
            return seen.ToString();
        }

        [Theory]
        [InlineData("<p>a &tim", "a &#38;tim")]
        [InlineData("<p>a &dat", "a &#38;dat")]
        [InlineData("<p>a &#12", "a &#12;")]
        [InlineData("<p>a</p><b \n", "a")]
        [InlineData("<p>a</p><b x=1 \n", "a")]
        [InlineData("<p>a</p><!-- note", "a")]
        [InlineData("<p>a</p><!-- note --", "a")]
        [InlineData("<p>a</p><script>x</scrip", "a")]
        public void ReaderReadsInputThatEndsInsideAReferenceOrTag(string html, string text)
        {
            Assert.StartsWith("html body p " + text + " ", Names(new HtmlReader().ReadHTML(html)));
        }

        [Fact]
        public void ReaderKeepsNonAsciiTextAndReadsItToTheEnd()
        {
            // Non-ASCII characters must survive in both text and attribute values, and the second
            // p shows that reading went on to the end.
            HtmlTreeManager tree = new HtmlReader().ReadHTML("<p title=\"caf\u00e9\">caf\u00e9 na\u00efve \u2019s</p><p>end</p>");
            Assert.Equal("html body p caf\u00e9 na\u00efve \u2019s p end ", Names(tree));
            // root's first child is html, and html's first child is body.
            HtmlTagNode p = (HtmlTagNode)((HtmlTagNode)((HtmlTagNode)tree.root.Childs[0]).Childs[0]).Childs[0];
            Assert.Equal("caf\u00e9", p.GetAttribute("title").value);
        }

        [Fact]
        public void AddBeforeLinksTheNodeInPlaceAndAScanOfALeafStaysInIt()
        {
            HtmlTreeManager tree = new HtmlReader().ReadHTML("<p>x</p><div>y</div>");
            HtmlTagNode body = (HtmlTagNode)((HtmlTagNode)tree.root.Childs[0]).Childs[0];
            // marker sets where AddBefore inserts: here before the div, body's second child, so h1
            // takes its place as the second child.
            tree.marker = (HtmlTagNode)body.Childs[1];
            tree.AddBefore(new HtmlTagNode("h1"));
            Assert.Equal("html body p x h1 div y ", Names(tree));
            Assert.Equal("h1", ((HtmlTagNode)body.Childs[1]).name);

            HtmlTreeScan scan = new HtmlTreeScan();
            // A scan started on a childless node has nowhere to go within it, so the first Next
            // returns Stop and does not move on to siblings.
            scan.Start((HtmlTagNode)body.Childs[1]);
            Assert.Equal(eHtmlTreeScanDirection.Stop, scan.Next());
        }

        [Fact]
        public void WriterClosesEmptyElementsThatAreNotVoid()
        {
            string file = Path.GetTempFileName();
            // div and td stay as open and close pairs even when empty, while br, a void element,
            // is written self-closed.
            new HtmlWriter().WriteHtmlFile(file, new HtmlReader().ReadHTML("<div></div><p>x<br></p><table><tr><td></td></tr></table>"));
            string html = File.ReadAllText(file).Replace("\r", "").Replace("\n", "").Replace(" ", "");
            File.Delete(file);
            Assert.Contains("<div></div><p>x<br/></p><table><tr><td></td></tr></table>", html);
        }

        [Theory]
        [InlineData("12pt", 12f)]
        [InlineData("2em", 24f)]
        [InlineData("2.54cm", 72f)]
        [InlineData("25.4mm", 72f)]
        [InlineData("30px", 30f)]
        [InlineData("", 0f)]
        public void SizeAsPxConvertsEachUnit(string size, float px)
        {
            Assert.Equal(px, Converter.SizeAsPx(size), 3);
        }

        [Fact]
        public void SizeAsPxTakesPercentOfThePreviousValueAndListNumbersCount()
        {
            // 50% of the previous value 12 gives 6. ToRome writes lower-case roman numerals. ToABC
            // counts like spreadsheet columns, with no zero digit: 26 is z, 27 is aa, 53 is ba and
            // 0 is empty.
            Assert.Equal(6f, Converter.SizeAsPx("50%", 12f), 3);
            Assert.Equal("mcmxciv", Converter.ToRome(1994));
            Assert.Equal("z", Converter.ToABC(26));
            Assert.Equal("aa", Converter.ToABC(27));
            Assert.Equal("ba", Converter.ToABC(53));
            Assert.Equal("", Converter.ToABC(0));
        }
    }
}
