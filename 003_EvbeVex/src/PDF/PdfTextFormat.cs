using System.Collections;

namespace EvbeVex.PDF
{
	/// <summary>
	/// The state text is laid out with in a block: the area left for it, the cursor (curx along
	/// the line, cury down from the block's top), the line height, the link being written, and the
	/// stacks of font, colour and alignment settings that the FO tags push and pop; the last entry
	/// of a stack is the one in force.
	/// </summary>
	internal class PdfTextFormat
	{
		public float area_width;
		public float area_height;
		public float curx;
		public float cury;
		public float line_height_number;
		public float line_height_length;
		public PdfAnnot link;
		public ArrayList ar_font_id;
		public ArrayList ar_font_size;
		public ArrayList ar_font_color;
		public ArrayList ar_font_background_color;
		public ArrayList ar_font_bold;
		public ArrayList ar_font_italic;
		public ArrayList ar_font_underline;
		public ArrayList ar_align;

		public PdfTextFormat()
		{
			line_height_number = 1;
			ar_font_id = new ArrayList();
			ar_font_size = new ArrayList();
			ar_font_color = new ArrayList();
			ar_font_background_color = new ArrayList();
			ar_font_bold = new ArrayList();
			ar_font_italic = new ArrayList();
			ar_font_underline = new ArrayList();
			ar_align = new ArrayList();
		}

		/// <summary>
		/// A copy with stacks of its own, so a block's changes do not reach the block it came from.
		/// </summary>
		public PdfTextFormat Copy()
		{
			PdfTextFormat f = (PdfTextFormat)MemberwiseClone();
			f.ar_font_id = new ArrayList(ar_font_id);
			f.ar_font_size = new ArrayList(ar_font_size);
			f.ar_font_color = new ArrayList(ar_font_color);
			f.ar_font_background_color = new ArrayList(ar_font_background_color);
			f.ar_font_bold = new ArrayList(ar_font_bold);
			f.ar_font_italic = new ArrayList(ar_font_italic);
			f.ar_font_underline = new ArrayList(ar_font_underline);
			f.ar_align = new ArrayList(ar_align);
			return f;
		}

		static object Last(ArrayList a, object empty)
		{
			return a.Count > 0 ? a[a.Count - 1] : empty;
		}

		/// <summary>Font 0 is the document's default font.</summary>
		public int last_font_id { get { return (int)Last(ar_font_id, 0); } }

		public float last_font_size { get { return (float)Last(ar_font_size, PdfTextInfo.fontsize > 0 ? PdfTextInfo.fontsize : PdfFont.FONT_SIZE_DEFAULT); } }

		public ColorType last_font_color { get { return (ColorType)Last(ar_font_color, PdfTextInfo.fontcolor ?? new ColorType(0, 0, 0)); } }

		public ColorType last_font_background_color { get { return (ColorType)Last(ar_font_background_color, null); } }

		public int last_font_underline { get { return (int)Last(ar_font_underline, 0); } }

		public PdfAlignment last_align
		{
			get
			{
				PdfAlignment dflt = new PdfAlignment();
				if (PdfTextInfo.textalign != TextAlignment.Auto) dflt.align = PdfTextInfo.textalign;
				return (PdfAlignment)Last(ar_align, dflt);
			}
		}
	}
}
