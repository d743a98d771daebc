/*
 * Turns a byte buffer of HTML into a node tree held by an HtmlTreeManager. BuildHtmlTree walks the
 * bytes from htmlpos and hands each tag that the HtmlClass reads to TagDispatch. It gathers the
 * bytes between tags into text, collapsing whitespace and rewriting character references, and adds
 * that text as a node just before the next '<' or at the end of the buffer. TagDispatch places
 * each recognized tag in the tree. Before adding a tag, it first opens any required ancestor
 * (html, head, body, dl, list or table parts) that is not on the current path, by calling itself.
 * Both methods share two fields: text, the pending text, and chapter_has_text, the last stored
 * character, which block-level tags reset to control whitespace.
 */
using System;

namespace EvbeVex.HTML
{
	internal class HtmlParser
	{
		/// <summary>
		/// Pending text between tags, built one byte per char. It is emptied when added as a text
		/// node, or dropped at a flush point when it holds only whitespace.
		/// </summary>
		private string text;
		private bool pre_text;
		/// <summary>
		/// True between pre and /pre. While set, line breaks, control bytes and repeated spaces are
		/// stored as they are.
		/// </summary>
		private bool no_wrap_text;
		/// <summary>
		/// The last character stored into text, or "" when nothing has been stored since the last
		/// block-level tag. Whitespace collapsing reads it: a space or line break is dropped when
		/// it is "" or " ". Entities set it to ";" and img and input set it to "i", and both count
		/// as non-space text.
		/// </summary>
		private string chapter_has_text;

		public HtmlParser()
		{
			this.text = "";
			this.pre_text = false;
			this.no_wrap_text = false;
			this.chapter_has_text = "";
		}

		/// <summary>
		/// Reads from htmlpos up to html.htmlLength and returns a newly created tree; htmlpos is
		/// passed by reference and ends at or past htmlLength.
		/// </summary>
		public HtmlTreeManager BuildHtmlTree(HtmlClass html, ref int htmlpos)
		{
			byte[] htmlBytes = html.htmlByte;
			HtmlTreeManager htmltree = new HtmlTreeManager();
			while (htmlpos < html.htmlLength)
			{
				// A '<' starts a tag only when another byte follows it and that byte is not a
				// space. So "a < b" keeps the '<' as text, as does a '<' in the last byte.
				if (htmlpos < html.htmlLength - 1 && htmlBytes[htmlpos] == '<' && htmlBytes[htmlpos + 1] != ' ')
				{
					// TagDispatch expects closing tags to be named with a leading '/', as in "/p".
					HtmlTagNode htmlnode = html.TagRead();
					this.TagDispatch(htmlnode, html, htmltree);

					//Process taginfo
				}
				else
				{
					bool store_text = true;
					char chartext = (char)htmlBytes[htmlpos];
					// Every byte up to '\r' becomes one space once text has started in the block,
					// and is dropped before any text. This covers tab, line feed, carriage return
					// and the other control bytes. The resulting space then goes through the next
					// check.
					if (chartext <= '\r' && !this.no_wrap_text)
					{
						if (this.chapter_has_text.Length > 0)
						{
							chartext = ' ';
						}
						else
						{
							store_text = false;
						}
					}
					// Collapses runs: a space is kept only when something non-space was stored
					// last. Example "a \n  b" outside pre: 'a' is stored, then the space, the line
					// break turns into a space and is dropped, both spaces are dropped, then 'b'
					// is stored, giving "a b".
					if (chartext == ' ' && !this.no_wrap_text)
					{
						if (this.chapter_has_text.Length > 0)
						{
							if (this.chapter_has_text == " ")
							{
								store_text = false;
							}
						}
						else
						{
							store_text = false;
						}
					}
					// A '&' is read as a reference only with at least three bytes after it; nearer
					// the end of the buffer it is stored as a plain '&'.
					if (chartext == '&' && htmlpos + 3 < htmlBytes.Length)
					{
						int htmlsymbol;
						string symbol = "";
						if (htmlBytes[htmlpos + 1] == '#')
						{
							// Copies up to seven bytes of a numeric reference, starting with the
							// '&', up to its ';' or the first byte that can't belong to it. Since the ';'
							// is added back, "&#169;" is kept as written.
							for (htmlsymbol = 0; htmlsymbol < 7 && htmlpos + htmlsymbol < htmlBytes.Length; ++htmlsymbol)
							{
								if (htmlBytes[htmlpos + htmlsymbol] == ';' || (htmlsymbol > 1 && !Uri.IsHexDigit((char)htmlBytes[htmlpos + htmlsymbol]) && htmlBytes[htmlpos + htmlsymbol] != 'x' && htmlBytes[htmlpos + htmlsymbol] != 'X'))
								{
									break;
								}
								symbol += (char)htmlBytes[htmlpos + htmlsymbol];
							}
							this.text = this.text + symbol + ";";
							// Marks the reference as non-space text, so a space right after it is
							// kept.
							chapter_has_text = ";";
							// Moves past the copied characters; the loop's htmlpos+1 then steps
							// over the ';', or onto the byte after the reference when it has none.
							htmlpos = htmlpos + symbol.Length;
							if (htmlpos >= htmlBytes.Length || htmlBytes[htmlpos] != ';')
							{
								htmlpos = htmlpos - 1;
							}
						}
						else
						{
							bool unknown = true;
							// Stops at the first entity name that matches the following bytes. The
							// name is lowercased, so "&AMP" matches too.
							for (int i = 0; i < Symbols.names.Length && unknown != false; i++)
							{
								symbol = "";
								// Copies as many bytes after the '&' as the name is long. Reaching
								// the buffer's last byte ends the copy early, leaving a shorter
								// string that cannot equal the name.
								for (int x = 0; x < Symbols.names[i].Length; x++)
								{
									symbol = symbol + (char)htmlBytes[htmlpos + x + 1];
									if (htmlpos + x + 1 == htmlBytes.Length - 1)
									{
										x = x + 10;
									}
								}
								if (symbol.ToLower() == Symbols.names[i])
								{
									unknown = false;
								}
							}
							// An unknown name keeps just the "&" and leaves the following letters
							// to be read as plain text. A lone "&" becomes "&#38;".
							if (unknown)
							{
                                // Only a following 'p' or 'P', or the letters "time" or "date",
                                // keeps the bare "&"; any other follower gets "&#38;". In every
                                // unknown case only the '&' byte is consumed.
                                if (htmlBytes[htmlpos + 1] == 'p') {
                                    text += "&";
                                }
                                else if (htmlBytes[htmlpos + 1] == 'P')
                                {
                                    text += "&";
                                }
                                else if (htmlpos + 4 < htmlBytes.Length && htmlBytes[htmlpos + 1] == 't' && htmlBytes[htmlpos + 2] == 'i' && htmlBytes[htmlpos + 3] == 'm' && htmlBytes[htmlpos + 4] == 'e')
                                {
                                    text += "&";
                                }
                                else if (htmlpos + 4 < htmlBytes.Length && htmlBytes[htmlpos + 1] == 'd' && htmlBytes[htmlpos + 2] == 'a' && htmlBytes[htmlpos + 3] == 't' && htmlBytes[htmlpos + 4] == 'e')
                                {
                                    text += "&";
                                }
                                else
                                {
                                    text += "&#38;";
                                }
							}
							else
							{
								// A named entity is rewritten as a numeric reference, for example
								// "&amp;" to "&#38;" when SymbolToInt maps it so.
								text = text + "&#" + Symbols.SymbolToInt(symbol).ToString() + ";";
								// Marks the reference as non-space text, so a space right after it
								// is kept.
								chapter_has_text = ";";
								// Skips the name and the '&'; the loop increment then skips the
								// ';', or steps onto the byte after the name when it has none.
								htmlpos = htmlpos + (symbol.Length + 1);
								if (htmlpos >= htmlBytes.Length || htmlBytes[htmlpos] != ';')
								{
									htmlpos = htmlpos - 1;
								}
							}
						}
						// The '&' byte itself is never stored a second time by the step below,
						// whichever branch ran.
						store_text = false;
					}
					if (store_text)
					{
						text = text + chartext;
						chapter_has_text = chartext.ToString();
					}
					// Flush point: the next byte is '<' or this is the last byte. Text that trims
					// to empty is thrown away instead of becoming a node.
					bool add_text = false;
					if (htmlpos + 1 < html.htmlLength)
					{
						if (htmlBytes[htmlpos + 1] == '<')
						{
							if (text.Trim() != "")
							{
								add_text = true;
							}
							else
							{
								text = "";
							}
						}
					}
					else
					{
						if (text.Trim() != "")
						{
							add_text = true;
						}
						else
						{
							text = "";
						}
					}
					if (add_text)
					{
						// The text was gathered a byte to a character; it becomes the characters
						// that SourceEncoding gave those bytes.
						text = HtmlReader.SourceEncoding.GetString(System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(text));
						// Text inside title, script or style is added where the marker stands. Any
						// other text first opens a body through TagDispatch when none is on the
						// path, which also supplies html and closes an open head. All branches add
						// the same node and differ only in that body step.
						if (htmltree.ancestry.InThePath("title") > 0)
						{
							htmltree.AddNode(new HtmlTextNode(this.text));
						}
						else if (htmltree.ancestry.InThePath("script") > 0)
						{
							htmltree.AddNode(new HtmlTextNode(this.text));
						}
						else if (htmltree.ancestry.InThePath("style") > 0)
						{
							htmltree.AddNode(new HtmlTextNode(this.text));
						}
						else if (htmltree.ancestry.InThePath("body") < 0)
						{ 
							TagDispatch(new HtmlTagNode("body"), html, htmltree);
							htmltree.AddNode(new HtmlTextNode(this.text));
						}
						else
						{
							htmltree.AddNode(new HtmlTextNode(this.text));
						}
						
						// Cleared after each added node, so the next text run starts empty.
						text = "";
					}
				}
				// Steps past the byte just handled, or past a reference's ';' after the position
				// adjustments above.
				htmlpos = htmlpos + 1;
			}
			return htmltree;
		}

		/// <summary>
		/// Places one tag in htmltree by its name, compared case-insensitively, and always returns
		/// 0. Names not listed leave the tree unchanged, though the text inside them is still
		/// collected. Opening tags check ancestry.InThePath, treating a negative result as absent,
		/// and dispatch a synthetic parent first. This can cascade: a "td" in an empty tree opens
		/// tr, which opens table, which opens body, which opens html, before the td itself is
		/// added.
		/// </summary>
		public int TagDispatch(HtmlTagNode htmlnode, HtmlClass html, HtmlTreeManager htmltree)
		{
			// Block-level tags and their closers set chapter_has_text to "", so whitespace right
			// after them is dropped. Inline tags such as span, b, a and font leave it alone, so a
			// space between inline runs survives.
			switch (htmlnode.name.ToLower())
			{
				// Only the first html is added. /html and /body close nothing, so those nodes stay
				// open for anything that follows.
				case "html":
					if (htmltree.ancestry.InThePath("html") < 0)
					{
						htmltree.AddNode(htmlnode);
					}
					break;
				case "/html":

					break;
				case "head":
					if (htmltree.ancestry.InThePath("html") < 0)
					{
						TagDispatch(new HtmlTagNode("html"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/head":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "title":
					if (htmltree.ancestry.InThePath("head") < 0)
					{
						TagDispatch(new HtmlTagNode("head"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/title":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				// Empty tags, here and at link, br, hr, img and input, are added and closed at
				// once with "/" plus their name. The marker then sits on a closed node, so the
				// next node becomes its sibling.
				case "meta":
					if (htmltree.ancestry.InThePath("head") < 0)
					{
						TagDispatch(new HtmlTagNode("head"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					htmltree.CloseNode("/" + htmlnode.name);
					break;
				case "link":
					if (htmltree.ancestry.InThePath("head") < 0)
					{
						TagDispatch(new HtmlTagNode("head"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					htmltree.CloseNode("/" + htmlnode.name);
					break;
				case "style":
					if (htmltree.ancestry.InThePath("head") < 0)
					{
						TagDispatch(new HtmlTagNode("head"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/style":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				// Unlike the other head tags, script gets no head; it is added wherever the marker
				// is.
				case "script":
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/script":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "body":
					if (htmltree.ancestry.InThePath("html") < 0)
					{
						TagDispatch(new HtmlTagNode("html"), html, htmltree);
					}
					// An open head is closed before body is added, so body becomes head's sibling
					// rather than its child.
					if (htmltree.ancestry.InThePath("head") >= 0)
					{
						TagDispatch(new HtmlTagNode("/head"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/body":
					chapter_has_text = "";
					break;
				case "p":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "div":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/div":
				case "/p":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "span":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/span":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "br":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					htmltree.CloseNode("/" + htmlnode.name);
					chapter_has_text = "";
					// br and hr also empty text, dropping anything pending that was not yet added.
					text = "";
					break;
				case "hr":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					htmltree.CloseNode("/" + htmlnode.name);
					chapter_has_text = "";
					text = "";
					break;
				case "b":
				case "strong":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/b":
				case "/strong":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "i":
				case "em":
				case "cite":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/i":
				case "/em":
				case "/cite":
					// Unlike the other closing tags, these open a body first when none is on the
					// path.
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.CloseNode(htmlnode.name);
					break;
				case "u":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/u":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "s":
				case "strike":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/s":
				case "/strike":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "big":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/big":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "small":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/small":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "address":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/address":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "blockquote":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/blockquote":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "center":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/center":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "code":
				case "tt":
				case "kbd":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/code":
				case "/tt":
				case "/kbd":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "nobr":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/nobr":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "pre":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					// Turns off whitespace collapsing until the next /pre.
					no_wrap_text = true;
					chapter_has_text = "";
					break;
				case "/pre":
					htmltree.CloseNode(htmlnode.name);
					no_wrap_text = false;
					chapter_has_text = "";
					break;
				case "samp":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/samp":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "var":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/var":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "sub":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/sub":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "sup":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/sup":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "img":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					htmltree.CloseNode("/" + htmlnode.name);
					// A non-space marker, so a space right after the image is kept rather than
					// dropped as leading whitespace.
					chapter_has_text = "i";
					break;
				case "a":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/a":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "font":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					break;
				case "/font":
					htmltree.CloseNode(htmlnode.name);
					break;
				case "input":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					htmltree.CloseNode("/" + htmlnode.name);
					chapter_has_text = "i";
					break;
				case "chapter":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/chapter":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "h1":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/h1":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "h2":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/h2":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "h3":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/h3":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "h4":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/h4":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "h5":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/h5":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "h6":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/h6":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "dl":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/dl":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				// dt and dd open a dl when none is on the path, and that dl may in turn open body.
				case "dt":
					if (htmltree.ancestry.InThePath("dl") < 0)
					{
						TagDispatch(new HtmlTagNode("dl"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/dt":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "dd":
					if (htmltree.ancestry.InThePath("dl") < 0)
					{
						TagDispatch(new HtmlTagNode("dl"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/dd":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "ul":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/ul":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "ol":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/ol":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "li":
					// li opens a ul only when neither an ol nor a ul is on the path.
					if (htmltree.ancestry.InThePath("ol") < 0 && htmltree.ancestry.InThePath("ul") < 0)
					{
						TagDispatch(new HtmlTagNode("ul"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/li":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "table":
					if (htmltree.ancestry.InThePath("body") < 0)
					{
						TagDispatch(new HtmlTagNode("body"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/table":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "tr":
					// Table parts chain upward: tr needs a table on the path, and td and th need a
					// tr.
					if (htmltree.ancestry.InThePath("table") < 0)
					{
						TagDispatch(new HtmlTagNode("table"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/tr":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
				case "td":
				case "th":
					if (htmltree.ancestry.InThePath("tr") < 0)
					{
						TagDispatch(new HtmlTagNode("tr"), html, htmltree);
					}
					htmltree.AddNode(htmlnode);
					chapter_has_text = "";
					break;
				case "/td":
				case "/th":
					htmltree.CloseNode(htmlnode.name);
					chapter_has_text = "";
					break;
			}


			return 0;
		}
	}
}
