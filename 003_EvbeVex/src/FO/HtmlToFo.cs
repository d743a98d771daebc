/*
 * BuildFoTree resets the state and writes the fixed frame of root, page master, sequence and flow.
 * It then walks the HTML tree: Children dispatches tag nodes to Element and other nodes to Text,
 * and Element recurses back into Children. Nodes are added through Open and Close, always paired
 * by name in nested order, so the tree follows the HTML nesting. The fields heading, pre and lists
 * give Text and the list items their context during the walk. Style rules from style and link
 * elements are gathered into styles as the walk meets them, so they reach only the elements that
 * come after them.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using EvbeVex.HTML;

namespace EvbeVex.FO
{
	/// <summary>
	/// Turns the HTML tree into the XSL-FO tree that FoToPdf lays out: one page sequence on the
	/// first page master (a Letter page with half-inch margins), whose flow holds one block. Block
	/// elements become an fo:block holding an fo:inline, so that both the block's and the text's
	/// settings have a node to go to; inline elements become an fo:inline, links fo:basic-link,
	/// images fo:external-graphic, lists fo:list-block and tables fo:table. The style sheets of the
	/// page, its tag, class and style attributes are dispatched to the node made for each element.
	/// </summary>
	internal class HtmlToFo
	{
		/// <summary>
		/// A new tree for each BuildFoTree call, returned to its caller.
		/// </summary>
		private FoTreeManager fotree;
		private HtmlCssStyles styles;
		private string basepath;
		/// <summary>
		/// A stack of HtmlList for nested ul/ol: the last entry is the innermost list, whose type
		/// and counter the li labels use.
		/// </summary>
		private ArrayList lists;
		/// <summary>
		/// 0 outside a heading and 1 to 6 inside h1 to h6. Text copies it to each node's bookmark
		/// level.
		/// </summary>
		private int heading;
		/// <summary>
		/// True only while the children of a pre element are walked.
		/// </summary>
		private bool pre;

		public HtmlToFo()
		{
		}

		public FoTreeManager BuildFoTree(HtmlTreeManager htree)
		{
			// Every piece of walk state is reset here, so one instance can convert several trees.
			fotree = new FoTreeManager();
			styles = new HtmlCssStyles();
			lists = new ArrayList();
			heading = 0;
			pre = false;
			basepath = htree.htmlsource;

			EvbeVex.PDF.PdfPageInfo pi = (EvbeVex.PDF.PdfPageInfo)fotree.PagesInfo[0];
			// 36 pt is half an inch, at 72 pt per inch.
			pi.margin_top = pi.margin_bottom = pi.margin_left = pi.margin_right = 36;

			Open("fo:root");
			Open("fo:layout-master-set");
			// The master-name "0" is what the page sequence refers to below through
			// master-reference "0".
			Open("fo:simple-page-master", "master-name", "0", "page-width", pi.page_width + "pt", "page-height", pi.page_height + "pt");
			Close("fo:simple-page-master");
			Close("fo:layout-master-set");
			Open("fo:page-sequence", "master-reference", "0");
			Open("fo:flow", "flow-name", "xsl-region-body");
			Open("fo:block");
			Children(htree.root);
			Close("fo:block");
			Close("fo:flow");
			Close("fo:page-sequence");
			Close("fo:root");
			return fotree;
		}

		private FoTagNode Open(string name, params string[] attrs)
		{
			FoTagNode node = new FoTagNode(name);
			// Attributes come as name/value pairs. A null value is skipped, so optional HTML
			// attributes can be passed straight in. Open("fo:inline", "color", null, "font-size",
			// "3") adds only font-size, and an unpaired last name is ignored.
			for (int i = 0; i + 1 < attrs.Length; i += 2)
			{
				if (attrs[i + 1] != null) node.AddAttribute(attrs[i], attrs[i + 1]);
			}
			fotree.Add(node);
			return node;
		}

		private void Close(string name)
		{
			// CloseNode receives the end name, such as "/fo:block" for Close("fo:block").
			fotree.CloseNode("/" + name);
		}

		private void ApplyStyles(HtmlTagNode h)
		{
			// Each caller runs this right after opening the element's node and before adding its
			// children.
			styles.StyleDispatchForTag(h, fotree);
			styles.StyleDispatchForClass(h, fotree);
			styles.StyleDispatchForStyle(h, fotree);
		}

		private static string Attr(HtmlTagNode h, string name)
		{
			EvbeVex.HTML.AttributeClass a = h.GetAttribute(name);
			// Null when the attribute is absent. Callers test for it or pass it to Open, which
			// drops null values.
			return a == null ? null : a.value;
		}

		private void Children(HtmlTagNode h)
		{
			foreach (HtmlCustomNode child in h.Childs)
			{
				// Non-tag nodes are text, and their content is in name.
				if (child is HtmlTagNode) Element((HtmlTagNode)child);
				else Text(child.name);
			}
		}

		/// <summary>
		/// An fo:block with an fo:inline in it for an element laid out as a block.
		/// </summary>
		private void Block(HtmlTagNode h, string[] blockattrs, params string[] inlineattrs)
		{
			FoTagNode b = Open("fo:block", blockattrs);
			if (Attr(h, "align") != null) b.AddAttribute("text-align", Attr(h, "align"));
			Open("fo:inline", inlineattrs);
			ApplyStyles(h);
			Children(h);
			Close("fo:inline");
			Close("fo:block");
		}

		private void Inline(HtmlTagNode h, params string[] inlineattrs)
		{
			Open("fo:inline", inlineattrs);
			ApplyStyles(h);
			Children(h);
			Close("fo:inline");
		}

		private void Element(HtmlTagNode h)
		{
			// Lower-casing lets "P" and "p" take the same branch.
			string tag = h.name.ToLower();
			switch (tag)
			{
				case "html":
				case "head":
					Children(h);
					break;
				// These elements and everything inside them are dropped.
				case "title":
				case "script":
				case "meta":
					break;
				case "style":
					foreach (HtmlCustomNode child in h.Childs)
						new HtmlCssParser().CssGetStyles(Encoding.GetEncoding("iso-8859-1").GetBytes(Decode(child.name)), styles);
					break;
				case "link":
					// Prefixing "" turns a missing rel into "", so the comparison fails without a
					// null check.
					if (("" + Attr(h, "rel")).ToLower() == "stylesheet" && Attr(h, "href") != null)
					{
						Uri css = new Uri(Resolve(Attr(h, "href")));
						HtmlCssReader reader = new HtmlCssReader();
						// A file URI is read from its local path and anything else by its absolute
						// URI.
						reader.ReadCssFile(css.IsFile ? css.LocalPath : css.AbsoluteUri);
						reader.CollectStyles(styles);
					}
					break;
				case "body":
				case "div":
				case "address":
				case "chapter":
				case "dl":
				case "dt":
					Block(h, new string[0]);
					break;
				case "p":
					Block(h, new string[] { "space-before", "6pt" });
					break;
				case "center":
					Block(h, new string[] { "text-align", "center" });
					break;
				case "blockquote":
				case "dd":
					Block(h, new string[] { "start-indent", "30pt" });
					break;
				case "pre":
					// Set for the Text calls of the children and cleared once the block is done.
					pre = true;
					Block(h, new string[] { "space-before", "6pt" }, "font-family", "Courier");
					pre = false;
					break;
				case "h1":
				case "h2":
				case "h3":
				case "h4":
				case "h5":
				case "h6":
					// "h3" gives 3, which picks "14pt" from the table. Text nodes inside become
					// bookmarks of level 3.
					heading = tag[1] - '0';
					Block(h, new string[] { "space-before", "8pt" }, "font-size", new string[] { "24pt", "18pt", "14pt", "12pt", "10pt", "8pt" }[heading - 1], "font-weight", "bold");
					heading = 0;
					break;
				case "span":
				case "nobr":
					Inline(h);
					break;
				case "b":
				case "strong":
					Inline(h, "font-weight", "bold");
					break;
				case "i":
				case "em":
				case "cite":
				case "var":
					Inline(h, "font-style", "italic");
					break;
				case "u":
					Inline(h, "text-decoration", "underline");
					break;
				case "s":
				case "strike":
					Inline(h, "text-decoration", "line-through");
					break;
				case "big":
					Inline(h, "font-size", "larger");
					break;
				case "small":
				case "sub":
				case "sup":
					Inline(h, "font-size", "smaller");
					break;
				case "code":
				case "tt":
				case "kbd":
				case "samp":
					Inline(h, "font-family", "Courier");
					break;
				case "font":
					Inline(h, "color", Attr(h, "color"), "font-size", Attr(h, "size"), "font-family", Attr(h, "face"));
					break;
				case "a":
					// An anchor without href, such as a named target, becomes a plain inline.
					if (Attr(h, "href") == null)
					{
						Inline(h);
						break;
					}
					Open("fo:basic-link", "external-destination", Attr(h, "href"));
					ApplyStyles(h);
					Children(h);
					Close("fo:basic-link");
					break;
				case "img":
					Open("fo:external-graphic", "src", Resolve(Attr(h, "src") ?? ""), "width", Attr(h, "width"), "height", Attr(h, "height"));
					Close("fo:external-graphic");
					break;
				case "br":
					// An empty block ends the current line.
					Open("fo:block");
					Close("fo:block");
					break;
				case "hr":
					// A block holding a leader draws the rule, and the empty block after it adds
					// space below.
					Open("fo:block", "space-before", "6pt");
					Open("fo:leader");
					Close("fo:leader");
					Close("fo:block");
					Open("fo:block", "space-before", "6pt");
					Close("fo:block");
					break;
				case "ul":
				case "ol":
					// A ul uses '*'. An ol uses the first character of its type attribute, or '1'
					// when it has none.
					lists.Add(new HtmlList(tag == "ul" ? '*' : (Attr(h, "type") ?? "1")[0]));
					Open("fo:list-block", "space-before", "4pt");
					ApplyStyles(h);
					Children(h);
					Close("fo:list-block");
					// Popped after the children, so a nested list's items use their own list and
					// later items use this one again.
					lists.RemoveAt(lists.Count - 1);
					break;
				case "li":
					// An li outside any list gets a bullet.
					HtmlList list = lists.Count > 0 ? (HtmlList)lists[lists.Count - 1] : new HtmlList('*');
					string label = "\u2022";
					// '*' keeps the bullet, 'a'/'A' give letters through ToABC, 'i'/'I' give Roman
					// numerals through ToRome, and any other type, such as '1', gives the counter
					// followed by ".".
					switch (list.list_type)
					{
						case '*': break;
						case 'a': label = Converter.ToABC(list.list_counter) + "."; break;
						case 'A': label = Converter.ToABC(list.list_counter).ToUpper() + "."; break;
						case 'i': label = Converter.ToRome(list.list_counter) + "."; break;
						case 'I': label = Converter.ToRome(list.list_counter).ToUpper() + "."; break;
						default: label = list.list_counter + "."; break;
					}
					list.AddItem();
					Open("fo:list-item");
					Open("fo:list-item-label", "start-indent", "6pt");
					Open("fo:block");
					fotree.Add(new FoTextNode(label));
					Close("fo:block");
					Close("fo:list-item-label");
					Open("fo:list-item-body", "start-indent", "20pt");
					// The item's content goes in a block inside the body, 20pt in from the label.
					Block(h, new string[0]);
					Close("fo:list-item-body");
					Close("fo:list-item");
					break;
				case "table":
					string border = Attr(h, "border");
					// border="" means a border of width 1, while an absent border or "0" means
					// none. With border="2", all four sides get width 2 and style solid.
					if (border == "") border = "1";
					FoTagNode table = Open("fo:table", "width", Attr(h, "width"), "height", Attr(h, "height"), "background-color", Attr(h, "bgcolor"));
					if (border != null && border != "0")
					{
						foreach (string side in new string[] { "top", "right", "bottom", "left" })
						{
							table.AddAttribute("border-" + side + "-width", border);
							table.AddAttribute("border-" + side + "-style", "solid");
						}
					}
					ApplyStyles(h);
					// All rows are placed in one table body.
					Open("fo:table-body");
					Children(h);
					Close("fo:table-body");
					Close("fo:table");
					break;
				case "tr":
					Open("fo:table-row", "height", Attr(h, "height"), "background-color", Attr(h, "bgcolor"), "text-align", Attr(h, "align"));
					Children(h);
					Close("fo:table-row");
					break;
				case "td":
				case "th":
					// A th without align is centered; a td without align gets no text-align.
					Open("fo:table-cell", "width", Attr(h, "width"), "height", Attr(h, "height"),
						"number-columns-spanned", Attr(h, "colspan"), "number-rows-spanned", Attr(h, "rowspan"),
						"background-color", Attr(h, "bgcolor"), "text-align", Attr(h, "align") ?? (tag == "th" ? "center" : null));
					// Bold applies only to th; for td the null value drops the attribute.
					Block(h, new string[0], "font-weight", tag == "th" ? "bold" : null);
					Close("fo:table-cell");
					break;
				default:
					// Unknown tags add no node of their own, but their content is kept.
					Children(h);
					break;
			}
		}

		/// <summary>
		/// A text node; in a heading it is also a bookmark at the heading's level. In pre text each
		/// line break starts a new line.
		/// </summary>
		private void Text(string text)
		{
			// In pre text, carriage returns are dropped, a tab becomes four spaces, and the text
			// is split at each line feed. Other text stays one piece.
			string[] lines = pre ? Decode(text).Replace("\r", "").Replace("\t", "    ").Split('\n') : new string[] { Decode(text) };
			for (int i = 0; i < lines.Length; i++)
			{
				// An empty block before every line after the first breaks the line: "a\r\nb" gives
				// "a", a block, then "b".
				if (i > 0)
				{
					Open("fo:block");
					Close("fo:block");
				}
				// A blank line adds no text node but keeps its break, so "a\n\nb" has two breaks
				// between the texts.
				if (lines[i] == "") continue;
				FoTextNode node = new FoTextNode(lines[i]);
				node.bookmarklevel = heading;
				fotree.Add(node);
			}
		}

		/// <summary>
		/// The parser leaves character references as numeric ones, "&amp;#169;" or "&amp;#xA9;":
		/// they become the characters.
		/// </summary>
		private static string Decode(string text)
		{
			// An "x" in group 1 selects base 16. "&#169;" reads 169 in base 10, and "&#xA9;" reads
			// A9 in base 16, the same value.
			return Regex.Replace(text, "&#([xX]?)([0-9a-fA-F]+);", delegate(Match m) {
				try
				{
					return char.ConvertFromUtf32(Convert.ToInt32(m.Groups[2].Value, m.Groups[1].Value == "" ? 10 : 16));
				}
				catch (Exception)
				{
					// Digits not valid in the base, such as "&#1a;", or a value that is no Unicode
					// code point leave the reference as it was.
					return m.Value;
				}
			});
		}

		/// <summary>
		/// The absolute address of a link in the page: a URL or a file path against the page's
		/// source (its folder, or the working folder when it has none).
		/// </summary>
		private string Resolve(string src)
		{
			Uri u;
			// A src that is already absolute is returned in its absolute URI form.
			if (Uri.TryCreate(src, UriKind.Absolute, out u)) return u.AbsoluteUri;
			string b = String.IsNullOrEmpty(basepath) ? Environment.CurrentDirectory : basepath;
			// A web base resolves the src as a URL relative to the page.
			if (b.StartsWith("http")) return new Uri(new Uri(b), src).AbsoluteUri;
			// A base that is a file is reduced to its folder; a folder base stays as it is.
			if (File.Exists(b)) b = Path.GetDirectoryName(Path.GetFullPath(b));
			// The trailing "/" keeps the last folder of the base when the src is combined with it;
			// without it, Uri would replace that folder with the src.
			return new Uri(new Uri(Path.GetFullPath(b).TrimEnd('/', '\\') + "/"), src).AbsoluteUri;
		}
	}
}
