using System.Collections;
using System.Globalization;
using System.Text;

namespace EvbeVex.PDF
{
	/// <summary>
	/// A block of the layout: it places text and images word by word into lines, wrapping at the
	/// area width, holds child blocks below its own content, and writes all of it as page content.
	/// Its text format is a copy of the one it is made with, with the cursor at its top left.
	/// </summary>
	internal class PdfBlockContainer : PdfBlock
	{
		public PdfBlockContainer parent;
		public ArrayList childs;
		public ArrayList lines;
		public PdfResources resources;
		public eBlockType type;

		static readonly CultureInfo ci = CultureInfo.InvariantCulture;
		static readonly Encoding winansi = Encoding.GetEncoding(1252);
		static readonly Encoding latin1 = Encoding.GetEncoding("iso-8859-1");

		public PdfBlockContainer(float x, float y, PdfTextFormat text_format, PdfResources resources)
		{
			this.x = x;
			this.y = y;
			height = 0;
			this.text_format = text_format.Copy();
			this.text_format.curx = 0;
			this.text_format.cury = 0;
			this.resources = resources;
			parent = null;
			childs = new ArrayList();
			lines = new ArrayList();
			type = eBlockType.MainBlock;
		}

		/// <summary>
		/// A child block below this block's content, with the area that is left.
		/// </summary>
		public virtual PdfBlockContainer AddBlockContainer()
		{
			PdfBlockContainer b = new PdfBlockContainer(x, y - height, text_format, resources);
			b.parent = this;
			b.text_format.area_height -= height;
			childs.Add(b);
			return b;
		}

		/// <summary>
		/// Grows the block, and the blocks around it, by h points.
		/// </summary>
		public virtual void add_height(float h)
		{
			height += h;
			if (parent != null) parent.add_height(h);
		}

		/// <summary>
		/// Moves the block and everything in it.
		/// </summary>
		public void Move(float dx, float dy)
		{
			x += dx;
			y += dy;
			foreach (PdfBlockContainer b in childs) b.Move(dx, dy);
		}

		/// <summary>
		/// Places the image, if one is given, or else the text, word by word. What is placed is
		/// taken off text (and image is set to null); on NewPage the rest did not fit in the area
		/// and stays for the next page.
		/// </summary>
		public eNewWordPlace AddText(ref string text, ref PdfImage image)
		{
			if (image != null)
			{
				PdfWord w = NewWord("");
				w.image = image;
				w.width = image.user_width > 0 ? image.user_width : image.width;
				w.height = image.user_height > 0 ? image.user_height : image.height;
				w.descender = 0;
				if (Place(w) == eNewWordPlace.NewPage) return eNewWordPlace.NewPage;
				image = null;
				text = "";
				return eNewWordPlace.ThisLine;
			}
			while (text.Length > 0)
			{
				int n = 1;
				while (n < text.Length && (text[n] == ' ') == (text[0] == ' ')) n++;
				if (Place(NewWord(text.Substring(0, n))) == eNewWordPlace.NewPage) return eNewWordPlace.NewPage;
				text = text.Substring(n);
			}
			return eNewWordPlace.ThisLine;
		}

		PdfWord NewWord(string s)
		{
			PdfFont font = (PdfFont)resources.fonts[text_format.last_font_id];
			float size = text_format.last_font_size;
			PdfWord w = new PdfWord(s);
			w.font_id = font.id;
			w.font_size = size;
			w.font_bold = font.bold;
			w.font_italic = font.italic;
			w.font_color = text_format.last_font_color;
			w.font_background_color = text_format.last_font_background_color;
			w.font_underline = text_format.last_font_underline;
			w.link = text_format.link;
			foreach (char c in s) w.width += font.CharWidth(c) * size / 1000f;
			w.descender = font.CharDescender() * size / 1000f;
			w.height = text_format.line_height_length > 0 ? text_format.line_height_length
				: (font.CharHeight('O') + font.CharDescender()) * size / 1000f * text_format.line_height_number;
			w.underlineposition = font.CharUnderlinePosition() * size / 1000f;
			w.underlinethickness = font.CharUnderlineThickness() * size / 1000f;
			return w;
		}

		PdfBlockContainer Root()
		{
			PdfBlockContainer b = this;
			while (b.parent != null) b = b.parent;
			return b;
		}

		eNewWordPlace Place(PdfWord w)
		{
			bool blank = w.image == null && w.word.Trim() == "";
			PdfLine line = lines.Count > 0 ? (PdfLine)lines[lines.Count - 1] : null;
			eNewWordPlace place = eNewWordPlace.ThisLine;
			if (line != null && line.y == text_format.cury && text_format.curx + w.width > text_format.area_width && text_format.curx > 0)
			{
				// The line is full: spaces at its end are dropped and the next line starts below it.
				while (line.words.Count > 0 && ((PdfWord)line.words[line.words.Count - 1]).word.Trim() == "" && ((PdfWord)line.words[line.words.Count - 1]).image == null)
				{
					line.words.RemoveAt(line.words.Count - 1);
				}
				text_format.cury = line.y + line.height;
				place = eNewWordPlace.NewLine;
			}
			if (line == null || line.y != text_format.cury)
			{
				if (blank && place == eNewWordPlace.NewLine) return eNewWordPlace.ThisLine;
				if (text_format.cury + w.height > text_format.area_height && Root().height > 0) return eNewWordPlace.NewPage;
				line = new PdfLine(this, text_format.cury);
				lines.Add(line);
				text_format.curx = 0;
				place = eNewWordPlace.NewLine;
			}
			w.line = line;
			w.x = text_format.curx;
			text_format.curx += w.width;
			line.words.Add(w);
			if (w.descender > line.descender) line.descender = w.descender;
			if (w.height > line.height)
			{
				line.height = w.height;
				if (line.y + line.height > height) add_height(line.y + line.height - height);
			}
			return place;
		}

		static string Number(float f)
		{
			return f.ToString("0.##", ci);
		}

		/// <summary>
		/// The page content of the block's lines, aligned by its text-align, and of its child blocks.
		/// </summary>
		public virtual ByteClass BlockAsByteClass()
		{
			ByteClass b = new ByteClass();
			PdfAlignment align = text_format.last_align;
			foreach (PdfLine line in lines)
			{
				float baseline = y - line.y - line.height + line.descender;
				for (int i = 0; i < line.words.Count; i++)
				{
					PdfWord source = (PdfWord)line.words[i];
					PdfWord w = align.AlignedWord(line, i);
					float wx = x + w.x;
					if (source.image != null)
					{
						b.Add("q " + Number(w.width) + " 0 0 " + Number(w.height) + " " + Number(wx) + " " + Number(baseline) + " cm /Im" + source.image.id + " Do Q\n");
					}
					else
					{
						if (w.font_background_color != null)
						{
							b.Add("q " + w.font_background_color.ColorAsString() + " rg " + Number(wx) + " " + Number(baseline - w.descender) + " " + Number(w.width) + " " + Number(w.font_size * 1.1f) + " re f Q\n");
						}
						string t = w.word.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
						b.Add("BT /F" + w.font_id + " " + Number(w.font_size) + " Tf " + w.font_color.ColorAsString() + " rg 1 0 0 1 " + Number(wx) + " " + Number(baseline) + " Tm (" + latin1.GetString(winansi.GetBytes(t)) + ")Tj ET\n");
						if (w.font_underline == 1)
						{
							b.Add("q " + w.font_color.ColorAsString() + " RG " + Number(w.underlinethickness) + " w " + Number(wx) + " " + Number(baseline - w.underlineposition) + " m " + Number(wx + w.width) + " " + Number(baseline - w.underlineposition) + " l S Q\n");
						}
					}
					if (source.link != null)
					{
						PdfAnnot a = source.link;
						float top = baseline - line.descender + line.height;
						if (a.x2 == 0)
						{
							a.x1 = wx; a.y1 = baseline - line.descender; a.x2 = wx + w.width; a.y2 = top;
						}
						else
						{
							if (wx < a.x1) a.x1 = wx;
							if (wx + w.width > a.x2) a.x2 = wx + w.width;
							if (baseline - line.descender < a.y1) a.y1 = baseline - line.descender;
							if (top > a.y2) a.y2 = top;
						}
					}
				}
			}
			foreach (PdfBlockContainer child in childs) b.Add(child.BlockAsByteClass());
			return b;
		}
	}
}
