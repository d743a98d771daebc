using System.Collections;

namespace EvbeVex.PDF
{
	/// <summary>
	/// The resources every page shares: the fonts, named /F and their index in fonts, and the
	/// images, named /Im and their index in images.
	/// </summary>
	internal class PdfResources : PdfObject
	{
		public ArrayList fonts;
		public ArrayList images;

		public PdfResources(PdfXRef xref) : base(xref)
		{
			type = ePdfObjectType.Resources;
			fonts = new ArrayList();
			images = new ArrayList();
		}

		public void NewFont(PdfFont font)
		{
			font.id = fonts.Count;
			fonts.Add(font);
		}

		public void NewImage(PdfImage image)
		{
			image.id = images.Count;
			images.Add(image);
		}

		/// <summary>
		/// The font of the current family in the current bold and italic state.
		/// </summary>
		public PdfFont GetFont(PdfXRef xref, PdfTextFormat text_format)
		{
			return GetFont(xref, text_format, ((PdfFont)fonts[text_format.last_font_id]).basename);
		}

		/// <summary>
		/// The font of the named family in the current bold and italic state, made and registered
		/// the first time it is asked for.
		/// </summary>
		public PdfFont GetFont(PdfXRef xref, PdfTextFormat text_format, string fontname)
		{
			int bold = text_format.ar_font_bold.Count > 0 ? (int)text_format.ar_font_bold[text_format.ar_font_bold.Count - 1] : 0;
			int italic = text_format.ar_font_italic.Count > 0 ? (int)text_format.ar_font_italic[text_format.ar_font_italic.Count - 1] : 0;
			foreach (PdfFont f in fonts)
			{
				if (f.basename == fontname && f.bold == bold && f.italic == italic) return f;
			}
			PdfFont font = new PdfFont(xref, fontname, this);
			font.bold = bold;
			font.italic = italic;
			return font;
		}

		public override ByteClass ObjectAsByteClass()
		{
			dictionary.Add("/ProcSet [/PDF /Text /ImageC]\n/Font <<");
			foreach (PdfFont f in fonts) dictionary.Add(" /F" + f.id + " " + f.R);
			dictionary.Add(" >>\n");
			if (images.Count > 0)
			{
				dictionary.Add("/XObject <<");
				foreach (PdfImage im in images) dictionary.Add(" /Im" + im.id + " " + im.R);
				dictionary.Add(" >>\n");
			}
			return base.ObjectAsByteClass();
		}
	}
}
