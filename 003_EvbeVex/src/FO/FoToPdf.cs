// Fo To Pdf Class

using System;
using System.Collections;

namespace EvbeVex.FO {

	/// <summary>
	/// Turns a parsed formatting-object tree into PDF objects. It walks the tree with a FoTreeScan
	/// and, for every opening or closing tag, updates the layout state held in the fields below.
	/// Text and images go into the current block, and finished root blocks are appended to the
	/// current page's content stream. Tables are laid out in repeated passes over the same subtree,
	/// and each pass's results are kept in snapshot tables on the tables stack.
	/// </summary>
	internal class FoToPdf {
		/// <summary>
		/// Target document, set by BuildPdf. It supplies the cross-reference table, the page tree,
		/// the shared resources and the outlines.
		/// </summary>
		public EvbeVex.PDF.PdfDocument				document;
		/// <summary>
		/// Page currently receiving content. Each fo:flow and each CreateNewPage call replaces it.
		/// </summary>
		public EvbeVex.PDF.PdfPage					page;
		/// <summary>
		/// Geometry of the current page sequence, copied from the selected master by
		/// fo:page-sequence. Static content, flow, block and page-break code all read it, so a page
		/// sequence must open before any of them.
		/// </summary>
		public EvbeVex.PDF.PdfPageInfo				page_info;
		/// <summary>
		/// Page-level text format. It is created anew for each static-content region and each flow
		/// and reset by CreateNewPage, and every new top-level block is built with it.
		/// </summary>
		public EvbeVex.PDF.PdfTextFormat			text_format;
		/// <summary>
		/// Outermost block of the tree being built. It is null between top-level blocks, which is
		/// how fo:block tells a top-level block from a nested one.
		/// </summary>
		public EvbeVex.PDF.PdfBlockContainer		root_block;
		/// <summary>
		/// Innermost open block. Opening tags descend into a new child and closing tags step back
		/// to the parent, so inside a flow it follows the scanner's depth.
		/// </summary>
		public EvbeVex.PDF.PdfBlockContainer		block;
		/// <summary>
		/// Root block built from the xsl-region-before static content. It is handed to every page
		/// created afterwards.
		/// </summary>
		public EvbeVex.PDF.PdfBlockContainer		header_block;
		/// <summary>
		/// Root block built from the xsl-region-after static content. Like the header, it is passed
		/// to each new page.
		/// </summary>
		public EvbeVex.PDF.PdfBlockContainer		footer_block;
		/// <summary>
		/// Pending image from fo:external-graphic. While it is non-null, the text step at the end
		/// of TagDispatch passes it to AddText by reference, even when the current node is a tag.
		/// </summary>
		public EvbeVex.PDF.PdfImage				image;
		/// <summary>
		/// Stack of PdfTable snapshots, one per open table, with the innermost last. Each snapshot
		/// keeps the rows, cells and computed sizes of the previous pass so the next pass over the
		/// same table can copy them.
		/// </summary>
		public ArrayList								tables;

		/// <summary>
		/// Snapshot of the innermost open table, or null when no table is open. Every table pass
		/// reads earlier results through this property.
		/// </summary>
		public EvbeVex.PDF.PdfTable table {
			get {
				if (tables.Count > 0)
					return (EvbeVex.PDF.PdfTable) tables[tables.Count-1];
				else
					return null;
			}
		}

		/// <summary>
		/// All layout state starts empty and the snapshot stack starts with no tables. BuildPdf
		/// supplies the document.
		/// </summary>
		public FoToPdf() {
			document		= null;
			page			= null;
			page_info		= null;
			text_format		= null;
			root_block		= null;
			block			= null;
			image			= null;
			tables			= new ArrayList();
		}

		/// <summary>
		/// Drives the whole conversion. The scanner starts at the root and the loop dispatches one
		/// step per Next call until the direction becomes Stop. Moving up dispatches a closing tag,
		/// and moving down dispatches an opening tag or a text node. Either TagDispatch or
		/// CreateNewPage may set Stop to end the loop early.
		/// </summary>
		public void BuildPdf(FoTreeManager fotree, EvbeVex.PDF.PdfDocument document) {
			this.document = document;

			FoTreeScan foscaner = new FoTreeScan();
			foscaner.Start(fotree.root);

			// The loop condition is checked after each dispatch, so a Stop set inside TagDispatch
			// ends the walk at once.
			while (foscaner.direction != eFoTreeScanDirection.Stop) {
				foscaner.Next();

				switch (foscaner.direction) {
					case eFoTreeScanDirection.MoveToParent:
						TagDispatch(foscaner, fotree);
						break;
					case eFoTreeScanDirection.MoveToChild:
						// A tag node is opened on the way down. Text nodes have no closing step
						// and are dispatched only once.
						if (foscaner.cursor is FoTagNode) {
							TagDispatch(foscaner, fotree);
							// An element without children is closed in the same step: switching
							// the direction to MoveToParent makes the second dispatch see the key
							// as "/name".
							if (((FoTagNode)foscaner.cursor).Childs.Count == 0) {
								foscaner.direction = eFoTreeScanDirection.MoveToParent;
								TagDispatch(foscaner, fotree);
							}
						}
						else {
							TagDispatch(foscaner, fotree);
						}
						break;
					case eFoTreeScanDirection.Stop:
						break;
				}
			}

		}

		/// <summary>
		/// Builds a lowercase key from the node name and prefixes "/" when the scan is leaving the
		/// node, then runs the matching case. Afterwards, text and any pending image are placed.
		/// Table overflow handling calls this method again after moving the cursor upward, so
		/// closing cases must work when reached that way.
		/// </summary>
		public void TagDispatch(FoTreeScan foscaner, FoTreeManager fotree) {
			string tag;
			int i, j, k;
			AttributeClass attr;

			if (foscaner.cursor is FoTagNode) {
				tag = foscaner.cursor.name.ToLower();
				// The "/" prefix turns a departure into a closing-tag key. For example, leaving
				// fo:block dispatches "/fo:block".
				if (foscaner.direction == eFoTreeScanDirection.MoveToParent) {
					tag = "/" + tag;
				}

				switch (tag) {
					#region pdf.page
					case "fo:page-sequence":
						// Only the master-reference attribute is used here. If it appears more
						// than once, the last one wins.
						for (i = 0; i < ((FoTagNode)foscaner.cursor).Attributes.Count; i++) {
							attr = (AttributeClass) ((FoTagNode)foscaner.cursor).Attributes[i];
							if (attr.name.ToLower() == "master-reference") {
								// The reference is parsed as an integer index into
								// fotree.PagesInfo, so "2" selects the third entry. A non-numeric
								// value makes Convert.ToInt32 throw.
								int master = Convert.ToInt32(attr.value.Trim());
								EvbeVex.PDF.PdfPageInfo pinfo = (EvbeVex.PDF.PdfPageInfo)fotree.PagesInfo[master];
								// A new PdfPageInfo is made and its six geometry values are copied
								// from the master. The sizes given to the constructor are
								// overwritten at once.
								page_info = new EvbeVex.PDF.PdfPageInfo(612f, 792f);
								page_info.page_width = pinfo.page_width;
								page_info.page_height = pinfo.page_height;
								page_info.margin_top = pinfo.margin_top;
								page_info.margin_bottom = pinfo.margin_bottom;
								page_info.margin_left = pinfo.margin_left;
								page_info.margin_right = pinfo.margin_right;
							}
						}

						// A base font is registered only while the shared resources hold no font
						// yet. It is chosen from PdfTextInfo.fontname by substring, and later
						// tests win: "Times Arial" maps to Helvetica, and a name matching none of
						// the tests stays Times.
						if (document.catalog.pages.resources.fonts.Count == 0) {
							if (PdfTextInfo.fontname != "") {
								string _fontname = PdfTextInfo.fontname.ToLower();
								string name = "Times";
								if (_fontname.Contains("times")) name = "Times";
								if (_fontname.Contains("helvetica")) name = "Helvetica";
								if (_fontname.Contains("arial")) name = "Helvetica";
								if (_fontname.Contains("verdana")) name = "Helvetica";
								if (_fontname.Contains("courier")) name = "Courier";
								if (_fontname.Contains("symbol")) name = "Symbol";
								if (_fontname.Contains("zapf")) name = "ZapfDingbats";
								new EvbeVex.PDF.PdfFont(document.xref, name, document.catalog.pages.resources);
							}
							else {
								// With an empty global font name, Times is registered as the first
								// font.
								new EvbeVex.PDF.PdfFont(document.xref, "Times", document.catalog.pages.resources);
							}
						}
						break;
					#endregion

					#region pdf.static-content.before
					case "fo:static-content":
						// Header and footer text gets the full width between the side margins and
						// a very large height, so the area height gives no limit on the region's
						// text.
						text_format = new EvbeVex.PDF.PdfTextFormat();
						text_format.area_width = page_info.page_width - page_info.margin_left - page_info.margin_right;
						text_format.area_height = 100000;
						// Only the first attribute is read, so the region name must come first on
						// fo:static-content. Any other region name creates no block.
						attr = (AttributeClass) ((FoTagNode)foscaner.cursor).Attributes[0];
						if (attr.value.ToLower() == "xsl-region-before") {
							// PDF y grows upward. The header root therefore starts at the top edge
							// of the page and the footer root at the bottom margin, both at the
							// left margin.
							root_block = new EvbeVex.PDF.PdfBlockContainer(page_info.margin_left, page_info.page_height, text_format, document.catalog.pages.resources);
							header_block = root_block;
							block = root_block;
						}
						else if (attr.value.ToLower() == "xsl-region-after") {
							root_block = new EvbeVex.PDF.PdfBlockContainer(page_info.margin_left, page_info.margin_bottom, text_format, document.catalog.pages.resources);
							footer_block = root_block;
							block = root_block;
						}
						// Clears any pending image so it is not placed into the new region.
						image = null;
						break;
					#endregion

					#region pdf.static-content.after
					case "/fo:static-content":
						// Clearing root_block and block lets the flow's first fo:block start a new
						// root. header_block and footer_block still hold the finished regions.
						root_block = null;
						block = null;
						break;
					#endregion

					#region pdf.page.before
					case "fo:flow":
						// Each flow opens a page that carries the header and footer. Its new text
						// format covers the area inside all four margins: a 612 by 792 page with
						// 72 margins gives 468 by 648.
						page = new EvbeVex.PDF.PdfPage(document.xref, document.catalog.pages, header_block, footer_block);
						page.pageinfo = page_info;
						text_format = new EvbeVex.PDF.PdfTextFormat();
						text_format.area_width = page_info.page_width - page_info.margin_left - page_info.margin_right;
						text_format.area_height = page_info.page_height - page_info.margin_top - page_info.margin_bottom;
						image = null;
						break;
					#endregion

					#region pdf.page.after
					case "/fo:flow":
						// Writes any blocks still open when the flow ends, innermost first up to
						// the root. After a normal final /fo:block, block is already null and
						// nothing is written.
						while (block != null) {
							page.stream.Add(block.BlockAsByteClass());
							block = block.parent;
						}
						break;
					#endregion

					#region pdf.block.before
					case "fo:block":
						// With no root open, this is a top-level block at the left margin just
						// below the top margin. Otherwise it becomes a child of the current block.
						if (root_block == null) {
							root_block = new EvbeVex.PDF.PdfBlockContainer(page.pageinfo.margin_left, page.pageinfo.page_height - page.pageinfo.margin_top, text_format, document.catalog.pages.resources);
							block = root_block;
						}
						else {
							block = block.AddBlockContainer();
						}

						bool pagebreakbefore = false;

						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							// start-indent moves the block right and narrows its text area by the
							// same amount: an indent of 20 on a 468-wide area leaves 448.
							if (attr.name.ToLower() == "start-indent") {
								float value;
								value = Converter.SizeAsPx(attr.value);
								block.x += value;
								block.text_format.area_width -= value;
							}
							if (attr.name.ToLower() == "space-before") {
								float value;
								value = Converter.SizeAsPx(attr.value);
								// space-before grows the parent by the gap and moves this block
								// down by the same amount. The block's own available height
								// shrinks accordingly. A root block has no parent to grow.
								if (block.parent != null) block.parent.add_height(value);			// Parent add_height!
								block.y -= value;
								block.text_format.area_height -= value;
							}
							if (attr.name.ToLower() == "text-align") {
								block.text_format.ar_align.Add(new EvbeVex.PDF.PdfAlignment(attr.value));
							}
							// A unitless number is parsed with en-US rules, so "1.5" reads as 1.5
							// on any machine. Values below 1 are raised to 1, and a length of 0
							// marks factor mode.
							if (attr.name.ToLower() == "line-height") {
								try {
									float value = 0;
									value = float.Parse(attr.value, new System.Globalization.CultureInfo("en-US", false));
									if (value < 1) {
										value = 1;
									}
									block.text_format.line_height_number = value;
									block.text_format.line_height_length = 0;
								}
								catch {
									if (attr.value.ToLower() == "normal") {
										block.text_format.line_height_number = 1;
										block.text_format.line_height_length = 0;
									}
									// A percentage becomes a factor by dividing the converted
									// value by 100, so 150 gives 1.5. Other non-numeric text is
									// used as an absolute line height with a factor of 1.
									if (attr.value.Contains("%")) {
										float value = Converter.SizeAsPx(attr.value) / 100f;
										if (value < 1) {
											value = 1;
										}
										block.text_format.line_height_number = value;
										block.text_format.line_height_length = 0;
									}
									else {
										block.text_format.line_height_number = 1;
										block.text_format.line_height_length = Converter.SizeAsPx(attr.value);
									}
								}
							}
							// visibility hidden switches the direction to MoveToParent, the signal
							// BuildPdf uses for closing a node. The loop is then left, so
							// attributes after it, including page-break-before, are not read.
							if (attr.name.ToLower() == "visibility") {
								if (attr.value.ToLower() == "hidden") {
									foscaner.direction = eFoTreeScanDirection.MoveToParent;
									break;
								}
							}

							if (attr.name.ToLower() == "page-break-before") {
								if (attr.value.ToLower() == "always") {
									pagebreakbefore = true;
								}
							}
						}

						// The break is taken only after all attributes are applied, so the copy
						// CreateNewPage builds keeps this block's indent.
						if (pagebreakbefore) {
							CreateNewPage(foscaner);
						}
						break;
					#endregion

					#region pdf.block.after
					case "/fo:block":
						// page break after.
						AttributeClass breakafter = ((FoTagNode)foscaner.cursor).GetAttribute("page-break-after");
						// The root block is written out at its end: either directly to the page,
						// or through CreateNewPage, which writes it to the page being left.
						if (block.parent == null) {
							// A new page writes the root block to the page it leaves.
							if (breakafter != null && breakafter.value.ToLower() == "always") {
								CreateNewPage(foscaner);
							}
							else {
								page.stream.Add(block.BlockAsByteClass());
							}
						}

						if (block.parent == null) {
							// For a root block, the page-level format records where the block
							// ended: curx is its x, cury is its height, and the remaining area
							// shrinks by that height, e.g. 648 minus 100 leaves 548. Clearing
							// root_block makes the next fo:block a new top-level block.
							text_format.curx = block.x;
							text_format.cury = block.height;
							text_format.area_height -= block.height;
							root_block = null;
							block = null;
						}
						else {
							// A nested page-break-after starts the new page while this block is
							// still current. CreateNewPage rebuilds the chain, so the step to the
							// parent below lands on the rebuilt parent.
							if (breakafter != null) {
								if (breakafter.value.ToLower() == "always") {
									CreateNewPage(foscaner);
								}
							}
							block = block.parent;
							// The parent's vertical cursor moves to its accumulated height, so its
							// next content starts below the finished child. Every closing case
							// below repeats this step.
							block.text_format.cury = block.height;
						}
						break;
					#endregion

					#region pdf.inline.before
					case "fo:inline":
						// Each styling attribute pushes one entry onto the block's format stacks,
						// and /fo:inline pops the same entries. Both cases must handle every
						// attribute the same way or the stacks drift.
						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							// A non-empty PdfTextInfo.fontname replaces the attribute value before
							// the substring mapping, so "Arial, sans-serif" becomes Helvetica.
							// GetFont returns a font object whose id is pushed.
							if (attr.name.ToLower() == "font-family") {
								string _fontname = attr.value.ToLower();
								string fontname = "Times";
								if (PdfTextInfo.fontname != "")
									_fontname = PdfTextInfo.fontname.ToLower();
								if (_fontname.Contains("times")) fontname = "Times";
								if (_fontname.Contains("helvetica")) fontname = "Helvetica";
								if (_fontname.Contains("arial")) fontname = "Helvetica";
								if (_fontname.Contains("verdana")) fontname = "Helvetica";
								if (_fontname.Contains("courier")) fontname = "Courier";
								if (_fontname.Contains("symbol")) fontname = "Symbol";
								if (_fontname.Contains("zapf")) fontname = "ZapfDingbats";
								EvbeVex.PDF.PdfFont font = block.resources.GetFont(document.xref, block.text_format, fontname);
								block.text_format.ar_font_id.Add(font.id);
							}
							else if (attr.name.ToLower() == "font-size") {
								// A positive global font size replaces the attribute's size.
								if (PdfTextInfo.fontsize > 0) {
									block.text_format.ar_font_size.Add(PdfTextInfo.fontsize);
								}
								else {
									try {
										float fontsize = 0;
										fontsize = (float)System.Convert.ToDouble(attr.value);
										if (attr.value.Trim().StartsWith("-") || attr.value.Trim().StartsWith("+")) {
											fontsize = EvbeVex.PDF.PdfFont.FONT_SIZE_NORMAL + fontsize;
										}
										if (fontsize < 1) {
											fontsize = 1;
										}
										if (fontsize > 7) {
											fontsize = 7;
										}
										if (fontsize == 1) {
											fontsize = 0;
										}
										block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT + EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT * (fontsize - EvbeVex.PDF.PdfFont.FONT_SIZE_NORMAL) * EvbeVex.PDF.PdfFont.FONT_SCALING);
									}
									catch {
										// Values that are not plain numbers, such as "120%" or
										// "12pt", land here. Percentages and other lengths are
										// converted relative to the last font size.
										if (attr.value.Contains("%")) {
											block.text_format.ar_font_size.Add(Converter.SizeAsPx(attr.value, block.text_format.last_font_size));
										}
										else if (attr.value.ToLower().Contains("smaller")) {
											// The last size's step offset from DEFAULT is
											// recovered by inverting the scale formula, lowered by
											// one and truncated. A last size equal to DEFAULT
											// (offset 0) gives DEFAULT - DEFAULT * SCALING.
											// Nothing is pushed when the offset lies outside -1 to
											// 4.
											float _size = (block.text_format.last_font_size - EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT) / (EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT * EvbeVex.PDF.PdfFont.FONT_SCALING);
											if (_size >= -1 && _size <= 4) {
												_size = _size - 1;
												_size = EvbeVex.PDF.PdfFont.FONT_SIZE_NORMAL + (int)_size;
												block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT + EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT * (_size - EvbeVex.PDF.PdfFont.FONT_SIZE_NORMAL) * EvbeVex.PDF.PdfFont.FONT_SCALING);
											}
										}
										else if (attr.value.ToLower().Contains("larger")) {
											// Works like "smaller" but raises the offset by one.
											// It applies only for offsets from -2 to 3.
											float _size = (block.text_format.last_font_size - EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT) / (EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT * EvbeVex.PDF.PdfFont.FONT_SCALING);
											if (_size >= -2 && _size <= 3) {
												_size = _size + 1;
												_size = EvbeVex.PDF.PdfFont.FONT_SIZE_NORMAL + (int)_size;
												block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT + EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT * (_size - EvbeVex.PDF.PdfFont.FONT_SIZE_NORMAL) * EvbeVex.PDF.PdfFont.FONT_SCALING);
											}
										}
										else if (attr.value.ToLower().Trim().StartsWith("xx-small")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_XX_SMALL);
										}
										else if (attr.value.ToLower().Trim().StartsWith("x-small")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_X_SMALL);
										}
										else if (attr.value.ToLower().Trim().StartsWith("small")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_SMALL);
										}
										else if (attr.value.ToLower().Trim().StartsWith("medium")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_MEDIUM);
										}
										else if (attr.value.ToLower().Trim().StartsWith("large")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_LARGE);
										}
										else if (attr.value.ToLower().Trim().StartsWith("x-large")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_X_LARGE);
										}
										else if (attr.value.ToLower().Trim().StartsWith("xx-large")) {
											block.text_format.ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_XX_LARGE);
										}
										else {
											block.text_format.ar_font_size.Add(Converter.SizeAsPx(attr.value, block.text_format.last_font_size));
										}
									}
								}
							}
							else if (attr.name.ToLower() == "color") {
								// A global font color replaces the attribute's color.
								if (PdfTextInfo.fontcolor != null) {
									block.text_format.ar_font_color.Add(PdfTextInfo.fontcolor);
								}
								else {
									block.text_format.ar_font_color.Add(new ColorType(attr.value));
								}
							}
							else if (attr.name.ToLower() == "background-color") {
								block.text_format.ar_font_background_color.Add(new ColorType(attr.value));
							}
							else if (attr.name.ToLower() == "font-style") {
								// The italic flag is pushed before GetFont is called, so the font
								// resolved from the format reflects it, together with any bold
								// flag already on the stack. Closing pops both the flag and the
								// id.
								if (attr.value.ToLower() == "italic") {
									block.text_format.ar_font_italic.Add(1);
									EvbeVex.PDF.PdfFont italicfont = block.resources.GetFont(document.xref, block.text_format);
									block.text_format.ar_font_id.Add(italicfont.id);
								}
							}
							else if (attr.name.ToLower() == "font-weight") {
								if (attr.value.ToLower() == "bold") {
									block.text_format.ar_font_bold.Add(1);
									EvbeVex.PDF.PdfFont boldfont = block.resources.GetFont(document.xref, block.text_format);
									block.text_format.ar_font_id.Add(boldfont.id);
								}
							}
							else if (attr.name.ToLower() == "text-decoration") {
								// Only the value "underline" pushes an entry, and the closing case
								// pops only for that value.
								if (attr.value.ToLower() == "underline") {
									block.text_format.ar_font_underline.Add(1);
								}
							}
							else if (attr.name.ToLower() == "line-height") {
								// Inline line-height sets the block's values directly instead of
								// pushing them. /fo:inline resets them to a factor of 1, not to
								// the block's earlier setting.
								try {
									float value = 0;
									value = float.Parse(attr.value, new System.Globalization.CultureInfo("en-US", false));
									if (value < 1) {
										value = 1;
									}
									block.text_format.line_height_number = value;
									block.text_format.line_height_length = 0;
								}
								catch {
									if (attr.value.ToLower() == "normal") {
										block.text_format.line_height_number = 1;
										block.text_format.line_height_length = 0;
									}
									if (attr.value.Contains("%")) {
										float value = Converter.SizeAsPx(attr.value) / 100f;
										if (value < 1) {
											value = 1;
										}
										block.text_format.line_height_number = value;
										block.text_format.line_height_length = 0;
									}
									else {
										block.text_format.line_height_number = 1;
										block.text_format.line_height_length = Converter.SizeAsPx(attr.value);
									}
								}
							}
						}
						break;
					#endregion

					#region pdf.inline.after
					case "/fo:inline":
						// Pops in the order of the attributes, one entry per pushed value. A
						// font-style that is not italic or a font-weight that is not bold pushed
						// nothing, so nothing is popped for it.
						for (k = 0; k < ((FoTagNode)foscaner.cursor).Attributes.Count; k++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[k];
							if (attr.name.ToLower() == "font-family") {
								block.text_format.ar_font_id.RemoveAt(block.text_format.ar_font_id.Count - 1);
							}
							else if (attr.name.ToLower() == "font-size") {
								block.text_format.ar_font_size.RemoveAt(block.text_format.ar_font_size.Count - 1);
							}
							else if (attr.name.ToLower() == "color") {
								block.text_format.ar_font_color.RemoveAt(block.text_format.ar_font_color.Count - 1);
							}
							else if (attr.name.ToLower() == "background-color") {
								// The background pop is skipped when the stack is already empty.
								if (block.text_format.ar_font_background_color.Count > 0) {
									block.text_format.ar_font_background_color.RemoveAt(block.text_format.ar_font_background_color.Count - 1);
								}
							}
							else if (attr.name.ToLower() == "font-style") {
								if (attr.value.ToLower() == "italic") {
									block.text_format.ar_font_italic.RemoveAt(block.text_format.ar_font_italic.Count - 1);
									block.text_format.ar_font_id.RemoveAt(block.text_format.ar_font_id.Count - 1);
								}
							}
							else if (attr.name.ToLower() == "font-weight") {
								if (attr.value.ToLower() == "bold") {
									block.text_format.ar_font_bold.RemoveAt(block.text_format.ar_font_bold.Count - 1);
									block.text_format.ar_font_id.RemoveAt(block.text_format.ar_font_id.Count - 1);
								}
							}
							else if (attr.name.ToLower() == "text-decoration") {
								if (attr.value.ToLower() == "underline") {
									block.text_format.ar_font_underline.RemoveAt(block.text_format.ar_font_underline.Count - 1);
								}
							}
							else if (attr.name.ToLower() == "line-height") {
								// Closing an inline line-height always returns to a factor of 1
								// with no fixed length.
								block.text_format.line_height_number = 1;
								block.text_format.line_height_length = 0;
							}

						}
						break;
					#endregion

					#region pdf.leader.before
					case "fo:leader":
						// While any open table's viewstep is below 3, the leader writes nothing to
						// the page.
						bool measuring = false;
						// table performance
						for (i = 0; i < tables.Count; i++) {
							if (((EvbeVex.PDF.PdfTable)tables[i]).viewstep < 3) {
								measuring = true;
							}
						}
						if (measuring) { break; }

						// Draws a rule at the block's current y from its x across the full text
						// area width. q and Q save and restore graphics state, 1 g sets a white
						// fill, 0.5 w sets the line width, and m, l, S move, line and stroke.
						// "#.00" with the invariant culture always uses a dot: 72 becomes "72.00".
						page.stream.Add(String.Format("q 1 g 0.5 w {0} {1} m {2} {1} l S Q\n", block.x.ToString("#.00", new System.Globalization.CultureInfo("")), block.y.ToString("#.00", new System.Globalization.CultureInfo("")), (block.x + block.text_format.area_width).ToString("#.00", new System.Globalization.CultureInfo(""))));

						break;
					#endregion

					#region pdf.basic-link.before
					case "fo:basic-link":
						// A link pushes its color: the global color, otherwise blue. An explicit
						// color attribute then replaces this top entry only when no global color
						// is set, and /fo:basic-link pops exactly one entry.
						if (PdfTextInfo.fontcolor != null) {
							block.text_format.ar_font_color.Add(PdfTextInfo.fontcolor);
						}
						else {
							block.text_format.ar_font_color.Add(new ColorType(0, 0, 1));
						}

						for (i = 0; i < ((FoTagNode)foscaner.cursor).Attributes.Count; i++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[i];
							if (attr.name.ToLower() == "color") {
								if (PdfTextInfo.fontcolor == null) {
									block.text_format.ar_font_color[block.text_format.ar_font_color.Count - 1] = new ColorType(attr.value);
								}
							}
							// Outside the measuring passes, an annotation is created on the
							// current page and stored in the text format. Text added while it is
							// set carries the link until the closing tag clears it.
							if (attr.name.ToLower() == "external-destination") {
								measuring = false;
								for (j = 0; j < tables.Count; j++) {
									if (((EvbeVex.PDF.PdfTable)tables[j]).viewstep < 3) {
										measuring = true;
									}
								}
								if (!measuring) {
									EvbeVex.PDF.PdfAnnot linkannot = new EvbeVex.PDF.PdfAnnot(page);
									linkannot.link = attr.value;
									block.text_format.link = linkannot;
								}
							}
						}
						break;
					#endregion

					#region pdf.basic-link.after
					case "/fo:basic-link":
						// Pops the color pushed at the opening tag, and clears the link only when
						// the element had an external destination.
						block.text_format.ar_font_color.RemoveAt(block.text_format.ar_font_color.Count - 1);
						for (i = 0; i < ((FoTagNode)foscaner.cursor).Attributes.Count; i++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[i];
							if (attr.name.ToLower() == "external-destination") {
								block.text_format.link = null;
							}
						}
						break;
					#endregion

					#region pdf.external-graphics
					case "fo:external-graphic":
						int height = 0, width = 0;
						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							if (attr.name.ToLower() == "src") {
								// The src value must be an absolute URI; new Uri throws on a
								// relative string.
								image = new EvbeVex.PDF.PdfImage(new Uri(attr.value));
								// An image with no usable size is dropped, and continue moves on
								// to the next attribute.
								if (image.width <= 0 || image.height <= 0) {
									image = null;
									continue;
								}
								// table performance
								measuring = false;
								// The image is kept during the measuring passes but is not
								// embedded into the shared resources.
								for (k = 0; k < tables.Count && !measuring; k++) {
									if (((EvbeVex.PDF.PdfTable)tables[k]).viewstep < 3) {
										measuring = true;
									}
								}
								if (measuring) {
									continue;
								}
								image.EmbedImage(document.xref, document.catalog.pages.resources);
							}
							// Width and height are converted and truncated to whole numbers, and
							// stay 0 when absent.
							if (attr.name.ToLower() == "width") {
								width = (int)Converter.SizeAsPx(attr.value);
							}
							if (attr.name.ToLower() == "height") {
								height = (int)Converter.SizeAsPx(attr.value);
							}
						}
						// A kept image gets the requested size and is placed by the text step at
						// the end of this method.
						if (image == null) {
							break;
						}
						image.user_width = width;
						image.user_height = height;
						break;
					#endregion

					#region pdf.list-block.before
					case "fo:list-block":
						// A list opens a ListBlock child with a default alignment pushed. It
						// assumes an enclosing block, since space-before grows the parent without
						// a null check.
						block = block.AddBlockContainer();
						block.type = EvbeVex.PDF.eBlockType.ListBlock;
						block.text_format.ar_align.Add(new EvbeVex.PDF.PdfAlignment());
						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							if (attr.name.ToLower() == "space-before") {
								float value;
								value = Converter.SizeAsPx(attr.value);
								block.parent.add_height(value);			// Parent add_height!
								block.y -= value;
								block.text_format.area_height -= value;
							}
						}
						break;
					#endregion

					#region pdf.list-block.after
					case "/fo:list-block":
						// Returns to the list's parent and moves that parent's cursor below the
						// list.
						block = block.parent;
						block.text_format.cury = block.height;
						break;
					#endregion

					#region pdf.list-item.before
					case "fo:list-item":
						// Each list item gets its own ListItemBlock container inside the list
						// block.
						block = block.AddBlockContainer();
						block.type = EvbeVex.PDF.eBlockType.ListItemBlock;
						break;
					#endregion

					#region pdf.list-item.after
					case "/fo:list-item":
						block = block.parent;
						block.text_format.cury = block.height;
						break;
					#endregion

					#region pdf.list-item-label.before
					case "fo:list-item-label":
						// A 0 underline entry is pushed on the enclosing block's format before the
						// label container is created. It is popped after returning to the parent
						// on /fo:list-item-label.
						block.text_format.ar_font_underline.Add(0);

						block = block.AddBlockContainer();
						block.type = EvbeVex.PDF.eBlockType.ListLabelBlock;
						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							// start-indent moves the label right and narrows it by the same
							// amount.
							if (attr.name.ToLower() == "start-indent") {
								float value;
								value = Converter.SizeAsPx(attr.value);
								block.x += value;
								block.text_format.area_width -= value;
							}
						}
						break;
					#endregion

					#region pdf.list-item-label.after
					case "/fo:list-item-label":
						block = block.parent;
						block.text_format.cury = block.height;
						block.text_format.ar_font_underline.RemoveAt(block.text_format.ar_font_underline.Count - 1);
						break;
					#endregion

					#region pdf.list-item-body.before
					case "fo:list-item-body":
						// When the body sits directly in a list item, add_height(-height) takes
						// back the height the item gained from its label and height is forced to
						// 0. The body then starts at the item's top, level with the label.
						if (block.type == EvbeVex.PDF.eBlockType.ListItemBlock) {
							block.add_height(-block.height);
							block.height = 0;
						}
						block = block.AddBlockContainer();
						block.type = EvbeVex.PDF.eBlockType.ListBodyBlock;
						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							// start-indent moves the body right and narrows it by the same amount.
							if (attr.name.ToLower() == "start-indent") {
								float value;
								value = Converter.SizeAsPx(attr.value);
								block.x += value;
								block.text_format.area_width -= value;
							}
						}
						break;
					#endregion

					#region pdf.list-item-body.after
					case "/fo:list-item-body":
						block = block.parent;
						block.text_format.cury = block.height;
						break;
					#endregion

					#region pdf.table.before
					case "fo:table":
						// A new PdfTable becomes a child of the current block and then the current
						// block. Its attributes are applied to this live table.
						EvbeVex.PDF.PdfTable pdftable = new EvbeVex.PDF.PdfTable(block);
						block.childs.Add(pdftable);
						block = pdftable;
						for (j = 0; j < ((FoTagNode)foscaner.cursor).Attributes.Count; j++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[j];
							if (attr.name.ToLower() == "space-before") {
								float value;
								value = Converter.SizeAsPx(attr.value);
								block.parent.add_height(value);			// Parent add_height!
								block.y -= value;
								block.text_format.area_height -= value;
							}
							// The table's own area width is the reference for a relative width.
							// The result is stored both as the attribute value and as the working
							// width.
							if (attr.name.ToLower() == "width") {
								pdftable.width_attribute = Converter.SizeAsPx(attr.value, pdftable.text_format.area_width);
								pdftable.width = pdftable.width_attribute;
							}
							if (attr.name.ToLower() == "height") {
								pdftable.height_attribute = Converter.SizeAsPx(attr.value, pdftable.text_format.area_height);
							}
							if (attr.name.ToLower() == "background-color") {
								pdftable.background_color = new ColorType(attr.value);
							}
							// Border widths: thin is 0.25, medium 0.5, thick 2.0, and any other
							// value is half the converted length, so 3 gives 1.5. Contains is
							// used, so "medium" anywhere in the value matches.
							if (attr.name.ToLower() == "border-top-width") {
								if (attr.value.ToLower().Contains("thin")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Top] = 0.25f;
								}
								else if (attr.value.ToLower().Contains("medium")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Top] = 0.5f;
								}
								else if (attr.value.ToLower().Contains("thick")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Top] = 2.0f;
								}
								else {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Top] = Converter.SizeAsPx(attr.value) / 2;
								}
							}
							if (attr.name.ToLower() == "border-right-width") {
								if (attr.value.ToLower().Contains("thin")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Right] = 0.25f;
								}
								else if (attr.value.ToLower().Contains("medium")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Right] = 0.5f;
								}
								else if (attr.value.ToLower().Contains("thick")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Right] = 2.0f;
								}
								else {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Right] = Converter.SizeAsPx(attr.value) / 2;
								}
							}
							if (attr.name.ToLower() == "border-bottom-width") {
								if (attr.value.ToLower().Contains("thin")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Bottom] = 0.25f;
								}
								else if (attr.value.ToLower().Contains("medium")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Bottom] = 0.5f;
								}
								else if (attr.value.ToLower().Contains("thick")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Bottom] = 2.0f;
								}
								else {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Bottom] = Converter.SizeAsPx(attr.value) / 2;
								}
							}
							if (attr.name.ToLower() == "border-left-width") {
								if (attr.value.ToLower().Contains("thin")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Left] = 0.25f;
								}
								else if (attr.value.ToLower().Contains("medium")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Left] = 0.5f;
								}
								else if (attr.value.ToLower().Contains("thick")) {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Left] = 2.0f;
								}
								else {
									pdftable.border_width[(int)EvbeVex.PDF.BorderWidth.Left] = Converter.SizeAsPx(attr.value) / 2;
								}
							}
							// Border styles: "double" and "none" are recognised, and every other
							// value means solid.
							if (attr.name.ToLower() == "border-top-style") {
								switch (attr.value.Trim().ToLower()) {
									case "double":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Top] = EvbeVex.PDF.BorderStyle.Double;
										break;
									case "none":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Top] = EvbeVex.PDF.BorderStyle.None;
										break;
									default:
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Top] = EvbeVex.PDF.BorderStyle.Solid;
										break;
								}
							}
							if (attr.name.ToLower() == "border-right-style") {
								switch (attr.value.Trim().ToLower()) {
									case "double":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Right] = EvbeVex.PDF.BorderStyle.Double;
										break;
									case "none":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Right] = EvbeVex.PDF.BorderStyle.None;
										break;
									default:
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Right] = EvbeVex.PDF.BorderStyle.Solid;
										break;
								}
							}
							if (attr.name.ToLower() == "border-bottom-style") {
								switch (attr.value.Trim().ToLower()) {
									case "double":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Bottom] = EvbeVex.PDF.BorderStyle.Double;
										break;
									case "none":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Bottom] = EvbeVex.PDF.BorderStyle.None;
										break;
									default:
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Bottom] = EvbeVex.PDF.BorderStyle.Solid;
										break;
								}
							}
							if (attr.name.ToLower() == "border-left-style") {
								switch (attr.value.Trim().ToLower()) {
									case "double":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Left] = EvbeVex.PDF.BorderStyle.Double;
										break;
									case "none":
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Left] = EvbeVex.PDF.BorderStyle.None;
										break;
									default:
										pdftable.border_style[(int)EvbeVex.PDF.BorderWidth.Left] = EvbeVex.PDF.BorderStyle.Solid;
										break;
								}
							}
							if (attr.name.ToLower() == "border-top-color") {
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Top] = new ColorType(0, 0, 0);
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Top] = new ColorType(attr.value);
							}
							if (attr.name.ToLower() == "border-right-color") {
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Right] = new ColorType(0, 0, 0);
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Right] = new ColorType(attr.value);
							}
							if (attr.name.ToLower() == "border-bottom-color") {
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Bottom] = new ColorType(0, 0, 0);
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Bottom] = new ColorType(attr.value);
							}
							if (attr.name.ToLower() == "border-left-color") {
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Left] = new ColorType(0, 0, 0);
								pdftable.border_color[(int)EvbeVex.PDF.BorderWidth.Left] = new ColorType(attr.value);
							}
						}
						// Pushes an empty snapshot whose parent is the table's parent. The first
						// /fo:table pass replaces it.
						tables.Add(new EvbeVex.PDF.PdfTable(block.parent));
						break;
					#endregion

					#region pdf.table.after
					case "/fo:table":
						// Pass one (widths not yet computed) computes column and cell widths and
						// swaps in a snapshot holding this pass's rows, leaving the live table
						// empty. The direction is set to MoveToChild instead of closing, and block
						// stays on the table.
						if (((EvbeVex.PDF.PdfTable)block).width_computed == 0) {
							((EvbeVex.PDF.PdfTable)block).ComputeColumnWidthMINMAX();
							((EvbeVex.PDF.PdfTable)block).ComputeColumnWidthSpanned();
							((EvbeVex.PDF.PdfTable)block).ComputeTableWidth();
							((EvbeVex.PDF.PdfTable)block).ComputeCellsWidth();
							if (table != null) { tables.RemoveAt(tables.Count - 1); }
							foscaner.direction = eFoTreeScanDirection.MoveToChild;
							tables.Add(new EvbeVex.PDF.PdfTable(block.parent));
							while (block.childs.Count > 0) {
								table.childs.Add(block.childs[0]);
								block.childs.RemoveAt(0);
							}
							table.width_computed = ((EvbeVex.PDF.PdfTable)block).width_computed;
						}
						else if (((EvbeVex.PDF.PdfTable)block).height_computed == 0) {

							((EvbeVex.PDF.PdfTable)block).ComputeRowHeightMINMAX();
							((EvbeVex.PDF.PdfTable)block).ComputeRowHeightSpanned();
							((EvbeVex.PDF.PdfTable)block).ComputeTableHeight();
							((EvbeVex.PDF.PdfTable)block).ComputeCellsHeight();

							// The direction is again set to MoveToChild, so the table stays open
							// for pass three.
							foscaner.direction = eFoTreeScanDirection.MoveToChild;
							for (k = 0; k < block.childs.Count; k++) {
								EvbeVex.PDF.PdfTableRow newrow = (EvbeVex.PDF.PdfTableRow)block.childs[k];
								EvbeVex.PDF.PdfTableRow oldrow = table.childs[k] as EvbeVex.PDF.PdfTableRow;
								for (int cellindex = 0; cellindex < oldrow.childs.Count; cellindex++) {
									EvbeVex.PDF.PdfTableCell newcell = (EvbeVex.PDF.PdfTableCell)newrow.childs[cellindex];
									EvbeVex.PDF.PdfTableCell oldcell = (EvbeVex.PDF.PdfTableCell)oldrow.childs[cellindex];
									newcell.pagebreak = oldcell.pagebreak;
									newcell.startfrom = oldcell.startfrom;
									newcell.nesttable = oldcell.nesttable;
								}
								table.childs[k] = newrow;
							}
							block.childs.Clear();
							table.height_computed = ((EvbeVex.PDF.PdfTable)block).height_computed;
						}
						else {
							// Pass three stores the laid-out rows in the snapshot and resets its
							// height_computed to 0.
							for (i = 0; i < block.childs.Count; i++) {
								EvbeVex.PDF.PdfTableRow row = (EvbeVex.PDF.PdfTableRow)block.childs[i];
								table.childs[i] = row;
							}

							table.width_computed = ((EvbeVex.PDF.PdfTable)block).width_computed;
							table.height_computed = 0;

							if (((EvbeVex.PDF.PdfTable)block).pagebreak == EvbeVex.PDF.PageBrekFlag.PageBreak) {
								// Overflow of the outermost table, the only snapshot on the stack:
								// a new page is started, the live table is emptied, and it is
								// scanned again with the cell marks kept in the snapshot.
								if (tables.Count == 1) {
									// New page and create reset table
									CreateNewPage(foscaner);
									block.childs.Clear();
									foscaner.direction = eFoTreeScanDirection.MoveToChild;
									break;
								}

								// Overflow of a nested table marks the nearest enclosing cell for
								// a page break. It records this fo:table node as the place to
								// resume and the snapshot as the nested table.
								EvbeVex.PDF.PdfBlockContainer currentcell = block.parent;
								while (!(currentcell is EvbeVex.PDF.PdfTableCell)) {
									currentcell = currentcell.parent;
								}
								// mark a cell for browsing again.
								((EvbeVex.PDF.PdfTableCell)currentcell).pagebreak = EvbeVex.PDF.PageBrekFlag.PageBreak;
								((EvbeVex.PDF.PdfTableCell)currentcell).startfrom = new ArrayList();
								((EvbeVex.PDF.PdfTableCell)currentcell).startfrom.Add(foscaner.cursor);
								((EvbeVex.PDF.PdfTableCell)currentcell).nesttable = table;

							}
							// Pops this table's snapshot and moves the cursor of the parent below
							// the table.
							if (table != null) { tables.RemoveAt(tables.Count - 1); }
							block = block.parent;
							block.text_format.cury = block.height;
						}

						break;
					#endregion

					#region pdf.table-row.before
					case "fo:table-row":
						// A new row becomes the current block. A relative height is taken against
						// the table's height attribute.
						EvbeVex.PDF.PdfTableRow pdftablerow = new EvbeVex.PDF.PdfTableRow(block);
						block.childs.Add(pdftablerow);
						block = pdftablerow;
						for (k = 0; k < ((FoTagNode)foscaner.cursor).Attributes.Count; k++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[k];
							if (attr.name.ToLower() == "height") {
								pdftablerow.height_attribute = Converter.SizeAsPx(attr.value, pdftablerow.table.height_attribute);
							}
							if (attr.name.ToLower() == "text-align") {
								pdftablerow.text_format.ar_align.Add(new EvbeVex.PDF.PdfAlignment(attr.value));
							}
							if (attr.name.ToLower() == "background-color") {
								pdftablerow.background_color = new ColorType(attr.value);
							}
						}
						// In passes one and two the row needs nothing more.
						if (pdftablerow.table.width_computed == 0 || pdftablerow.table.height_computed == 0) {
							break;
						}
						// In pass three the row just added has the last index in the live table,
						// so the snapshot row at that index supplies its computed height. The
						// column counter restarts at 0.
						j = pdftablerow.table.childs.Count - 1;
						EvbeVex.PDF.PdfTableRow currentrow = (EvbeVex.PDF.PdfTableRow)table.childs[j];
						pdftablerow.height_computed = currentrow.height_computed;
						pdftablerow.table.current_column_num = 0;
						break;
					#endregion

					#region pdf.table-row.after
					case "/fo:table-row":
						EvbeVex.PDF.PdfTableRow closingrow = block as EvbeVex.PDF.PdfTableRow;
						// In pass three, every column from the current counter onward that still
						// carries a row span has it decremented, so a span of 2 from the row above
						// is used up here.
						if (closingrow.table.width_computed != 0 && closingrow.table.height_computed != 0) {
							for (j = closingrow.table.current_column_num; j < closingrow.table.columns.Count; j++) {
								EvbeVex.PDF.PdfTableColumn column = (EvbeVex.PDF.PdfTableColumn)closingrow.table.columns[j];
								if (column.rowspan > 1) {
									column.rowspan--;
								}
							}
							closingrow.table.current_column_num = 0;
						}
						block.add_height(((EvbeVex.PDF.PdfTableRow)block).height_computed);
						block = block.parent;
						block.text_format.cury = block.height;
						// If table has overflowed
						if (closingrow.pagebreak == EvbeVex.PDF.PageBrekFlag.PageBreak) {
							// Walks up from the row, dispatching each ancestor's closing case,
							// until it reaches fo:table. It then closes the table, where the
							// pass-three page-break handling runs.
							foscaner.cursor = foscaner.cursor.parent;
							while (foscaner.cursor.name != "fo:table") {
								foscaner.direction = eFoTreeScanDirection.MoveToParent;
								TagDispatch(foscaner, fotree);
								foscaner.cursor = foscaner.cursor.parent;
							}
							foscaner.direction = eFoTreeScanDirection.MoveToParent;
							TagDispatch(foscaner, fotree);
						}
						break;
					#endregion

					#region pdf.table-cell.before
					case "fo:table-cell":
						// A new cell becomes the current block. Relative widths use the table's
						// width attribute when the table has a width, otherwise the cell's own
						// area width; heights follow the same rule.
						EvbeVex.PDF.PdfTableCell pdftablecell = new EvbeVex.PDF.PdfTableCell(block);
						block.childs.Add(pdftablecell);
						block = pdftablecell;
						for (k = 0; k < ((FoTagNode)foscaner.cursor).Attributes.Count; k++) {
							attr = (AttributeClass)((FoTagNode)foscaner.cursor).Attributes[k];
							if (attr.name.ToLower() == "width") {
								if (pdftablecell.table.width > 0)
									pdftablecell.width_attribute = Converter.SizeAsPx(attr.value, pdftablecell.table.width_attribute);
								else
									pdftablecell.width_attribute = Converter.SizeAsPx(attr.value, pdftablecell.text_format.area_width);
								pdftablecell.width = pdftablecell.width_attribute;
							}
							if (attr.name.ToLower() == "height") {
								if (pdftablecell.table.height > 0)
									pdftablecell.height_attribute = Converter.SizeAsPx(attr.value, pdftablecell.table.height_attribute);
								else
									pdftablecell.height_attribute = Converter.SizeAsPx(attr.value, pdftablecell.text_format.area_height);
							}
							if (attr.name.ToLower() == "number-columns-spanned") {
								// Span counts are converted with Convert.ToInt16, so a non-numeric
								// value throws.
								pdftablecell.colspan = System.Convert.ToInt16(attr.value);
							}
							if (attr.name.ToLower() == "number-rows-spanned") {
								pdftablecell.rowspan = System.Convert.ToInt16(attr.value);
							}
							if (attr.name.ToLower() == "background-color") {
								pdftablecell.background_color = new ColorType(attr.value);
							}
							if (attr.name.ToLower() == "text-align") {
								pdftablecell.text_format.ar_align.Add(new EvbeVex.PDF.PdfAlignment(attr.value));
							}
						}
						// The pass is chosen from the live table's computed sizes. In the first
						// pass, the very large area height keeps measuring from ever overflowing.
						if (pdftablecell.table.width_computed == 0) {
							// First visit
							pdftablecell.text_format.area_height = 1000000;
						}
						else if (pdftablecell.table.height_computed == 0) {
							// Second visit
							k = pdftablecell.table.childs.Count - 1;
							// The snapshot cell is found by the index of the current row and the
							// index of this cell within its row.
							int cellindex = pdftablecell.row.childs.Count - 1;
							EvbeVex.PDF.PdfTableCell currentcell = (EvbeVex.PDF.PdfTableCell)((EvbeVex.PDF.PdfTableRow)table.childs[k]).childs[cellindex];
							pdftablecell.width_computed = currentcell.width_computed;
							// The text area width is the computed width minus width_plus().
							pdftablecell.text_format.area_width = pdftablecell.width_computed - pdftablecell.width_plus();
						}
						else {
							// Third visit
							k = pdftablecell.table.childs.Count - 1;
							int cellindex = pdftablecell.row.childs.Count - 1;
							EvbeVex.PDF.PdfTableCell currentcell = (EvbeVex.PDF.PdfTableCell)((EvbeVex.PDF.PdfTableRow)table.childs[k]).childs[cellindex];
							pdftablecell.width_computed = currentcell.width_computed;
							pdftablecell.height_computed = currentcell.height_computed;
							pdftablecell.text_format.area_width = pdftablecell.width_computed - pdftablecell.width_plus();

							// sibling cell = row.lastchild
							if (cellindex > 0) {
								EvbeVex.PDF.PdfTableCell lastcell = (EvbeVex.PDF.PdfTableCell)pdftablecell.row.childs[cellindex - 1];
								pdftablecell.y = pdftablecell.row.y;
								pdftablecell.x = lastcell.x + lastcell.width_computed;
							}
							//current row != first row
							if (k > 0) {
								// Columns still covered by a row span from above are skipped, and
								// their spans are decremented. With columns[0].rowspan 2, the
								// first cell of the next row moves past column 0 by that column's
								// width and starts at column 1.
								while (((EvbeVex.PDF.PdfTableColumn)pdftablecell.table.columns[pdftablecell.table.current_column_num]).rowspan > 1) {
									EvbeVex.PDF.PdfTableColumn upcol = (EvbeVex.PDF.PdfTableColumn)pdftablecell.table.columns[pdftablecell.table.current_column_num];
									upcol.rowspan--;
									pdftablecell.table.current_column_num++;
									pdftablecell.x += upcol.width_computed;
								}
							}
							// This cell marks every column it covers with its row span. A cell
							// with colspan 2 and rowspan 3 at column 1 sets columns 1 and 2 to 3
							// and moves the counter to 3.
							for (j = 0; j < pdftablecell.colspan; j++) {
								EvbeVex.PDF.PdfTableColumn col = (EvbeVex.PDF.PdfTableColumn)pdftablecell.table.columns[pdftablecell.table.current_column_num + j];
								col.rowspan = pdftablecell.rowspan;
							}
							pdftablecell.table.current_column_num += pdftablecell.colspan;
						}

						// If table has overflowed
						if (table.viewstep <= 1) break;

						// find startfrom node
						k = pdftablecell.table.childs.Count - 1;
						int cellnum = pdftablecell.row.childs.Count - 1;
						EvbeVex.PDF.PdfTableCell snapshotcell = table.Cell(k, cellnum);
						// A cell already finished on an earlier page (Parsed) is closed at once
						// through goto, so its content is not laid out again. A cell marked for
						// page break queues its resume nodes from last to first onto the scanner
						// queue.
						if (snapshotcell.pagebreak == EvbeVex.PDF.PageBrekFlag.Parsed) {
							foscaner.direction = eFoTreeScanDirection.MoveToParent;
							goto case "/fo:table-cell";
						}
						else if (snapshotcell.pagebreak == EvbeVex.PDF.PageBrekFlag.PageBreak && ((snapshotcell.startfrom) != null)) {
							for (int n = snapshotcell.startfrom.Count - 1; n >= 0; n--) {
								foscaner.queue.Add(snapshotcell.startfrom[n] as FoCustomNode);
							}
						}
						break;
					#endregion

					#region pdf.table-cell.after
					case "/fo:table-cell":
						// Closing a cell computes its minimum and maximum widths in pass one and
						// its maximum height in pass two. In pass three it becomes Parsed unless a
						// page break is pending.
						EvbeVex.PDF.PdfTableCell closingcell = block as EvbeVex.PDF.PdfTableCell;
						if (closingcell.table.width_computed == 0) {
							closingcell.ComputeWidthMIN();
							closingcell.ComputeWidthMAX();
						}
						else if (closingcell.table.height_computed == 0) {
							closingcell.ComputeHeightMAX();
						}
						else if (closingcell.pagebreak != EvbeVex.PDF.PageBrekFlag.PageBreak)
							closingcell.pagebreak = EvbeVex.PDF.PageBrekFlag.Parsed;
						block = block.parent;
						block.text_format.cury = block.height;
						break;
					#endregion

				}
			}

			// Runs for every text node and for any node while an image is pending.
			if (foscaner.cursor is FoTextNode || image != null) {
				string t = foscaner.cursor.name;
				// A text node with a bookmark level adds an outline entry titled with the text, at
				// the block's y minus its vertical cursor.
				if (foscaner.cursor is FoTextNode && ((FoTextNode)foscaner.cursor).bookmarklevel > 0) {
					EvbeVex.PDF.PdfOutlinesItem item = new EvbeVex.PDF.PdfOutlinesItem(t, page, block.y - block.text_format.cury, document.xref);
					document.catalog.outlines.AddBookMark(item, ((FoTextNode)foscaner.cursor).bookmarklevel);
				}

				// AddText takes the text and the image by reference and returns NewPage while they
				// do not fit. The loop goes on after each new page until they fit or the scan is
				// stopped.
				if (block != null)
				while (block.AddText(ref t, ref image) == EvbeVex.PDF.eNewWordPlace.NewPage && foscaner.direction != eFoTreeScanDirection.Stop) {

					// If table and table has overflowed
					if (table != null) {
						// Inside a table, overflow does not start a page. The walk climbs from the
						// text node to its table cell, closing each tag on the way and recording
						// every node passed, and the recorded nodes become the cell's resume list.
						ArrayList lastnode = new ArrayList();
						while(foscaner.cursor.name != "fo:table-cell") {
							lastnode.Add(foscaner.cursor);
							if (foscaner.cursor is FoTagNode) {
								foscaner.direction = eFoTreeScanDirection.MoveToParent;
								TagDispatch(foscaner, fotree);
							}
							foscaner.cursor = foscaner.cursor.parent;
						}
						((EvbeVex.PDF.PdfTableCell)block).pagebreak = EvbeVex.PDF.PageBrekFlag.PageBreak;
						if (lastnode.Count > 0) {
							((EvbeVex.PDF.PdfTableCell)block).startfrom = lastnode;
						}
						foscaner.direction = eFoTreeScanDirection.MoveToParent;
						TagDispatch(foscaner, fotree);
						return;
					}
					else {
						// Outside tables, a new page is started and the loop retries AddText with
						// what is left.
						CreateNewPage(foscaner);
					}
				}
			}
		}

		/// <summary>
		/// Writes the current root block to the page being left, starts a new page, and rebuilds
		/// the chain of open blocks on it so layout continues at the same depth. It needs
		/// root_block and block to be set.
		/// </summary>
		public void CreateNewPage(FoTreeScan treescaner) { 
			page.stream.Add(root_block.BlockAsByteClass());
			// With a non-null but blank serial, once the page tree holds 33 or more pages the scan
			// is stopped and no page is added.
			if (License.serial != null && License.serial.Trim() == string.Empty && document.catalog.pages.kids.Count >= 33) {
				treescaner.direction = eFoTreeScanDirection.Stop;
				return;
			}
			page = new EvbeVex.PDF.PdfPage(document.xref, document.catalog.pages, header_block, footer_block);
			page.pageinfo = page_info;
			// Collects the open blocks below the root, innermost first.
			ArrayList vector = new ArrayList();
			while (block.parent != null) {
				vector.Add(block);
				block = block.parent;
			}
			// The page-level format is reset to the full area inside the margins.
			text_format.curx = 0;
			text_format.cury = 0;
			text_format.area_width = page_info.page_width - page_info.margin_left - page_info.margin_right;
			text_format.area_height = page_info.page_height - page_info.margin_top - page_info.margin_bottom;
			// The root block is rebuilt at its x with its text format, so its indent is kept.
			root_block = new EvbeVex.PDF.PdfBlockContainer(root_block.x, page.pageinfo.page_height - page.pageinfo.margin_top, root_block.text_format, document.catalog.pages.resources);
			root_block.text_format.area_height = text_format.area_height;
			block = root_block;
			// Rebuilds the chain from the outermost block inward. A table object is reused, moved
			// to the new top with its height and computed height cleared so its rows are laid out
			// again. Every other block is recreated at its old x, keeping its text format. Each
			// block gets the root's area height.
			for (int i = vector.Count; i > 0; i--) {
				EvbeVex.PDF.PdfBlockContainer oldblock = (EvbeVex.PDF.PdfBlockContainer)vector[i-1];
				EvbeVex.PDF.PdfBlockContainer newblock;
				if (oldblock is EvbeVex.PDF.PdfTable) {
					newblock = oldblock;
					newblock.y = root_block.y;
					newblock.text_format.curx = 0;
					newblock.text_format.cury = 0;
					newblock.height = 0;

					((EvbeVex.PDF.PdfTable)newblock).height_computed = 0;
				}
				else {
					newblock = new EvbeVex.PDF.PdfBlockContainer(oldblock.x, root_block.y, oldblock.text_format, oldblock.resources);
				}
				newblock.text_format.area_height = root_block.text_format.area_height;
				newblock.parent = block;
				block.childs.Add(newblock);
				block = newblock;
			}
		}
	}
}
