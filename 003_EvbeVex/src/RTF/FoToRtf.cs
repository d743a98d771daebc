// Fo To Rtf Class

using System;
using System.Collections;
using System.Globalization;
using System.Text;
using EvbeVex.FO;
using EvbeVex.PDF;

namespace EvbeVex.RTF {

	/// <summary>
	/// Turns the FO tree into RTF: blocks become paragraphs, inlines become groups with their
	/// character control words, list items become paragraphs with a hanging label and tables
	/// become RTF table rows.
	/// </summary>
	internal class FoToRtf {
		public RtfDocument			document;
		public PdfPageInfo			page;
		public RtfPageInfo			page_info;
		public RtfBlockContainer	root_block;
		public RtfBlockContainer	block;
		public Hashtable			fonts;		// Font name, in any case, to its number in the font table.

		public FoToRtf() {
			document	= null;
			page		= null;
			page_info	= null;
			root_block	= null;
			block		= null;
			fonts		= new Hashtable(StringComparer.OrdinalIgnoreCase);
		}

		public void BuildRtf(FoTreeManager fotree, RtfDocument document) {
			this.document = document;
			page = (PdfPageInfo)fotree.PagesInfo[0];

			root_block = new RtfBlockContainer(new RtfTextFormat());
			block = root_block;
			// The header's \deff0 names font 0, so the default font is registered first.
			root_block.prefix.Add("\\f" + GetFont("Times New Roman") + "\\fs" + HalfPoints(root_block.text_format.last_font_size));

			FoTreeScan foscaner = new FoTreeScan();
			foscaner.Start(fotree.root);

			while (foscaner.direction != eFoTreeScanDirection.Stop) {
				foscaner.Next();

				switch (foscaner.direction) {
					case eFoTreeScanDirection.MoveToParent:
						TagDispatch(foscaner, fotree);
						break;
					case eFoTreeScanDirection.MoveToChild:
						TagDispatch(foscaner, fotree);
						// Tag nodes without children get their closing visit right away.
						if (foscaner.cursor is FoTagNode && ((FoTagNode)foscaner.cursor).Childs.Count == 0) {
							foscaner.direction = eFoTreeScanDirection.MoveToParent;
							TagDispatch(foscaner, fotree);
						}
						break;
				}
			}

			document.content.Add(root_block.BlockAsByteClass());
		}

		public void TagDispatch(FoTreeScan foscaner, FoTreeManager fotree) {
			if (foscaner.cursor is FoTextNode) {
				block.AddText(Escape(foscaner.cursor.name));
				return;
			}

			FoTagNode node = (FoTagNode)foscaner.cursor;
			string tag = node.name.ToLower();
			if (foscaner.direction == eFoTreeScanDirection.MoveToParent) {
				tag = "/" + tag;
			}
			// A list label's block and the first block of the body make one paragraph, which the
			// list item starts.
			bool label = node.parent != null && node.parent.name == "fo:list-item-label";
			bool inline = label || (node.parent != null && node.parent.name == "fo:list-item-body" && node.previous == null);
			AttributeClass attr;

			switch (tag) {
				case "fo:page-sequence":
					attr = node.GetAttribute("master-reference");
					if (attr != null) {
						page = (PdfPageInfo)fotree.PagesInfo[Convert.ToInt32(attr.value.Trim())];
					}
					// An RTF document has one page setup, taken from the first page sequence.
					if (page_info == null) {
						page_info = new RtfPageInfo(document.xref, page);
					}
					break;

				case "fo:block":
					if (inline) {
						block = block.AddSubBlock("");
						break;
					}
					EndParagraph();
					block = block.AddBlock();
					string prefix = ParagraphStart(block.text_format);
					for (int j = 0; j < node.Attributes.Count; j++) {
						attr = (AttributeClass)node.Attributes[j];
						switch (attr.name.ToLower()) {
							case "start-indent":
								block.text_format.left_indent += Converter.SizeAsPx(attr.value);
								break;
							case "space-before":
								prefix += "\\sb" + Converter.px2tw(Converter.SizeAsPx(attr.value));
								break;
							case "text-align":
								prefix += Alignment(attr.value);
								break;
							case "page-break-before":
								if (attr.value.ToLower() == "always") prefix += "\\pagebb";
								break;
						}
					}
					block.prefix.Add(prefix + "\\li" + Converter.px2tw(block.text_format.left_indent));
					break;

				case "/fo:block":
					// The last block of a table cell is ended by \cell instead of \par.
					if (!label && !(node.next == null && node.parent.name == "fo:table-cell")) {
						EndParagraph();
					}
					attr = node.GetAttribute("page-break-after");
					if (attr != null && attr.value.ToLower() == "always") {
						block.childs.Add(new RtfBlock("\\page "));
					}
					block = block.parent_block;
					break;

				case "fo:inline":
					string controls = "";
					for (int j = 0; j < node.Attributes.Count; j++) {
						attr = (AttributeClass)node.Attributes[j];
						string v = attr.value.ToLower().Trim();
						switch (attr.name.ToLower()) {
							case "font-family":
								controls += "\\f" + GetFont(attr.value);
								break;
							case "font-size":
								block.text_format.ar_font_size.Add(FontSize(v, block.text_format.last_font_size));
								controls += "\\fs" + HalfPoints(block.text_format.last_font_size);
								break;
							case "font-style":
								if (v == "italic") controls += "\\i";
								break;
							case "font-weight":
								if (v == "bold") controls += "\\b";
								break;
							case "text-decoration":
								if (v == "underline") controls += "\\ul";
								if (v == "line-through") controls += "\\strike";
								break;
						}
					}
					block = block.AddSubBlock(controls);
					break;

				case "/fo:inline":
					block = block.parent_block;
					if (node.GetAttribute("font-size") != null) {
						block.text_format.ar_font_size.RemoveAt(block.text_format.ar_font_size.Count - 1);
					}
					break;

				case "fo:basic-link":
					// A link is a HYPERLINK field whose result is the link text.
					attr = node.GetAttribute("external-destination");
					block = block.AddSubBlock(attr == null ? "" : "\\field{\\*\\fldinst HYPERLINK \"" + Escape(attr.value) + "\"}");
					block = block.AddSubBlock(attr == null ? "" : "\\fldrslt");
					break;

				case "/fo:basic-link":
					block = block.parent_block.parent_block;
					break;

				case "fo:leader":
					// A rule across the text area: an empty paragraph with a bottom border.
					EndParagraph();
					block.childs.Add(new RtfBlock("{\\pard\\brdrb\\brdrs\\brdrw10\\par}"));
					break;

				case "fo:external-graphic":
					// The picture is the JPEG that PdfImage makes of the image, at the size given or
					// its own; an image that can't be read is left out, as in the PDF.
					attr = node.GetAttribute("src");
					PdfImage image = attr == null ? null : new PdfImage(new Uri(attr.value));
					if (image == null || image.width <= 0 || image.height <= 0) break;
					AttributeClass width = node.GetAttribute("width"), height = node.GetAttribute("height");
					StringBuilder hex = new StringBuilder();
					for (int j = 0; j < image.content.len; j++) {
						hex.Append(image.content.b[j].ToString("x2"));
					}
					block.childs.Add(new RtfBlock("{\\pict\\jpegblip\\picw" + image.width + "\\pich" + image.height
						+ "\\picwgoal" + Converter.px2tw(width == null ? image.width : Converter.SizeAsPx(width.value))
						+ "\\pichgoal" + Converter.px2tw(height == null ? image.height : Converter.SizeAsPx(height.value)) + " " + hex + "}"));
					block.text_format.block_has_text = true;
					break;

				case "fo:list-block":
					EndParagraph();
					block = block.AddBlock();
					break;

				case "fo:list-item":
					// The label hangs at its own indent; a tab leads to the body's indent.
					float label_indent = 0, body_indent = 0;
					for (int j = 0; j < node.Childs.Count; j++) {
						if (((FoCustomNode)node.Childs[j]).name == "fo:list-item-label") label_indent = StartIndent((FoTagNode)node.Childs[j]);
						if (((FoCustomNode)node.Childs[j]).name == "fo:list-item-body") body_indent = StartIndent((FoTagNode)node.Childs[j]);
					}
					EndParagraph();
					block = block.AddBlock();
					block.prefix.Add(ParagraphStart(block.text_format) + "\\li" + Converter.px2tw(block.text_format.left_indent + body_indent) + "\\fi" + Converter.px2tw(label_indent - body_indent));
					break;

				case "/fo:list-block":
				case "/fo:list-item":
					EndParagraph();
					block = block.parent_block;
					break;

				case "fo:list-item-label":
					block = block.AddSubBlock("");
					break;

				case "/fo:list-item-label":
					// The tab moves to the body's indent; the body goes on in the same paragraph.
					block = block.parent_block;
					block.childs.Add(new RtfBlock("\\tab "));
					block.text_format.block_has_text = false;
					break;

				case "fo:list-item-body":
					block.text_format.left_indent += StartIndent(node);
					block = block.AddSubBlock("");
					break;

				case "/fo:list-item-body":
					block = block.parent_block;
					break;

				case "fo:table":
					EndParagraph();
					block = block.AddBlock();
					block.text_format.in_table = true;
					break;

				case "/fo:table":
					// A paragraph without \intbl ends the table.
					block.childs.Add(new RtfBlock("\\pard "));
					block = block.parent_block;
					break;

				case "fo:table-row":
					block = block.AddBlock();
					block.prefix.Add(RowDefinition(node, block.text_format.left_indent));
					break;

				case "/fo:table-row":
					block.childs.Add(new RtfBlock("\\row "));
					block = block.parent_block;
					break;

				case "fo:table-cell":
					block = block.AddBlock();
					block.prefix.Add("\\pard\\intbl");
					break;

				case "/fo:table-cell":
					block.childs.Add(new RtfBlock("\\cell "));
					block = block.parent_block;
					break;
			}
		}

		public static string ParagraphStart(RtfTextFormat tf) {
			return "\\pard" + (tf.in_table ? "\\intbl" : "");
		}

		/// <summary>
		/// Ends the current paragraph when text was written into it.
		/// </summary>
		public void EndParagraph() {
			if (block.text_format.block_has_text) {
				block.childs.Add(new RtfBlock("\\par "));
				block.text_format.block_has_text = false;
			}
		}

		/// <summary>
		/// The row's cell boundaries: the table's width (the text width unless the table sets one)
		/// is shared out by the columns each cell spans. Cells get borders when the table has a
		/// visible border style.
		/// </summary>
		public string RowDefinition(FoTagNode row, float left) {
			FoTagNode table = (FoTagNode)row.parent;
			while (table != null && table.name != "fo:table") {
				table = (FoTagNode)table.parent;
			}
			string borders = "";
			if (table != null) {
				for (int i = 0; i < table.Attributes.Count; i++) {
					AttributeClass attr = (AttributeClass)table.Attributes[i];
					if (attr.name.ToLower().StartsWith("border-") && attr.name.ToLower().EndsWith("-style") && attr.value.ToLower().Trim() != "none") {
						borders = "\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs";
					}
				}
			}

			int columns = 0;
			for (int i = 0; i < row.Childs.Count; i++) {
				columns += CellSpan(row.Childs[i]);
			}
			float width = page.page_width - page.margin_left - page.margin_right - left;
			if (table != null && table.GetAttribute("width") != null) {
				width = Converter.SizeAsPx(table.GetAttribute("width").value, width);
			}
			float x = left;
			string definition = "\\trowd\\trgaph108\\trleft" + Converter.px2tw(left);
			for (int i = 0; i < row.Childs.Count; i++) {
				if (CellSpan(row.Childs[i]) == 0) continue;
				x += width * CellSpan(row.Childs[i]) / columns;
				definition += borders + "\\cellx" + Converter.px2tw(x);
			}
			return definition;
		}

		private static int CellSpan(object node) {
			if (!(node is FoTagNode) || ((FoTagNode)node).name != "fo:table-cell") return 0;
			AttributeClass attr = ((FoTagNode)node).GetAttribute("number-columns-spanned");
			return attr == null ? 1 : Convert.ToInt32(attr.value.Trim());
		}

		private static float StartIndent(FoTagNode node) {
			AttributeClass attr = node.GetAttribute("start-indent");
			return attr == null ? 0 : Converter.SizeAsPx(attr.value);
		}

		public static string Alignment(string align) {
			switch (align.ToLower().Trim()) {
				case "center":	return "\\qc";
				case "right":
				case "end":		return "\\qr";
				case "justify":	return "\\qj";
				default:		return "\\ql";
			}
		}

		/// <summary>
		/// The number of the font in the font table, registering it on first use. The first name
		/// of a font-family list is taken; the generic families get a common font.
		/// </summary>
		public int GetFont(string family) {
			string name = family.Split(',')[0].Trim().Trim('"', '\'');
			switch (name.ToLower()) {
				case "serif":		name = "Times New Roman"; break;
				case "sans-serif":	name = "Arial"; break;
				case "monospace":	name = "Courier New"; break;
			}
			if (!fonts.ContainsKey(name)) {
				RtfObject font = new RtfObject(document.fonts.fonttbl);
				font.type = eRtfObjectType.Font;
				font.body.Add("\\f" + font.num + "\\fnil " + Escape(name) + ";");
				fonts[name] = font.num;
			}
			return (int)fonts[name];
		}

		/// <summary>
		/// A CSS font size in points, by the rules FoToPdf applies: the steps 1 to 7 (signed ones
		/// relative to FONT_SIZE_NORMAL), the size keywords, smaller and larger one step from the
		/// current size, percentages of the current size, and lengths.
		/// </summary>
		public static float FontSize(string size, float current) {
			float step;
			string[] keywords = new string[] { "xx-small", "x-small", "small", "medium", "large", "x-large", "xx-large" };
			if (float.TryParse(size, NumberStyles.Float, CultureInfo.InvariantCulture, out step)) {
				if (size.StartsWith("-") || size.StartsWith("+")) {
					step += PdfFont.FONT_SIZE_NORMAL;
				}
				step = Math.Max(1, Math.Min(7, step));
				return StepSize(step == 1 ? 0 : step);
			}
			if (Array.IndexOf(keywords, size) >= 0) {
				return StepSize(Array.IndexOf(keywords, size));
			}
			if (size == "smaller" || size == "larger") {
				step = (current - PdfFont.FONT_SIZE_DEFAULT) / (PdfFont.FONT_SIZE_DEFAULT * PdfFont.FONT_SCALING) + PdfFont.FONT_SIZE_NORMAL;
				return StepSize(size == "smaller" ? step - 1 : step + 1);
			}
			return Converter.SizeAsPx(size, current);
		}

		private static float StepSize(float step) {
			return PdfFont.FONT_SIZE_DEFAULT + PdfFont.FONT_SIZE_DEFAULT * (step - PdfFont.FONT_SIZE_NORMAL) * PdfFont.FONT_SCALING;
		}

		private static int HalfPoints(float size) {
			return (int)Math.Round(size * 2);
		}

		/// <summary>
		/// Text as RTF: the RTF special characters are escaped, Latin-1 characters become \'hh and
		/// others \uN with a question mark for readers without Unicode.
		/// </summary>
		public static string Escape(string text) {
			StringBuilder sb = new StringBuilder();
			foreach (char c in text) {
				if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
				else if (c > 255) sb.Append("\\u" + (short)c + "\\'3f");
				else if (c > 127) sb.Append("\\'" + ((int)c).ToString("x2"));
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
