/*
 * Turns HTML from a file path, literal text, a URL, a stream or a StringBuilder into an
 * HtmlTreeManager. Each ReadHTML overload loads the input into a new HtmlClass and passes it, with
 * its htmlpos field by reference, to the parser built in the constructor. It then labels the
 * returned tree with its source.
 */
using System;
using System.IO;
using System.Text;

namespace EvbeVex.HTML
{
    class HtmlReader
    {
        /// <summary>
        /// Replaced on every ReadHTML call, so it holds only the most recent input.
        /// </summary>
        HtmlClass html;
        HtmlParser htmlparser;

        public HtmlReader()
        {
            htmlparser = new HtmlParser();
        }

        public HtmlTreeManager ReadHTML(string HtmlFileOrString)
        {
            html = new HtmlClass();

            // A string that names an existing file is read from disk; anything else, such as
            // "<p>x</p>", is parsed as markup.
            if (File.Exists(HtmlFileOrString))
            {
                html.OpenFile(HtmlFileOrString);
            }
            else
            {
                html.OpenString(HtmlFileOrString);
            }

            HtmlTreeManager htmltree = htmlparser.BuildHtmlTree(html, ref html.htmlpos);

            htmltree.htmlsource = html.htmlFileName;

            return htmltree;
        }

        public HtmlTreeManager ReadHTML(Uri HtmlUrlAddress)
        {
            html = new HtmlClass();

            html.OpenUrl(HtmlUrlAddress);

            HtmlTreeManager htmltree = htmlparser.BuildHtmlTree(html, ref html.htmlpos);

            htmltree.htmlsource = html.htmlUrlAddress;

            return htmltree;
        }

        public HtmlTreeManager ReadHTML(Stream HtmlStream)
        {
            html = new HtmlClass();

            html.OpenStream(HtmlStream);

            HtmlTreeManager htmltree = htmlparser.BuildHtmlTree(html, ref html.htmlpos);

            // A stream has no path of its own, so the tree records the current working directory
            // as its source.
            htmltree.htmlsource = Environment.CurrentDirectory;

            return htmltree;
        }

        public HtmlTreeManager ReadHTML(StringBuilder HtmlString)
        {
            html = new HtmlClass();

            html.OpenString(HtmlString.ToString());

            HtmlTreeManager htmltree = htmlparser.BuildHtmlTree(html, ref html.htmlpos);

            htmltree.htmlsource = Environment.CurrentDirectory;

            return htmltree;
        }

        public static Encoding SourceEncoding = Encoding.Default;
    }
}
