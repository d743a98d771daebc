/*
 * Describes one of the standard Type 1 PDF fonts. The constructor writes the fixed /Type and
 * /Subtype entries and registers the font with the resources. ObjectAsByteClass appends the /Name,
 * /BaseFont and /Encoding entries before the base class serializes the dictionary. The face is
 * chosen by case-insensitive substrings of the basename, and FullName adds a bold or italic suffix
 * taken from the two style flags. The Char methods return per-family metrics from the same
 * substring tests, with fixed fallbacks when no family matches.
 */
using System;

namespace EvbeVex.PDF
{
	/// <summary>
	/// Descrizione di riepilogo per PdfFont.
	/// </summary>
	internal class PdfFont: PdfObject
	{
		public int id;
		public string basename;
		/// <summary>
		/// bold and italic act as 0/1 flags; FullName combines them as bold*10+italic.
		/// </summary>
		public int bold;
		public int italic;
		public static float FONT_SIZE_DEFAULT      = 10.0f;
		public static float FONT_SIZE_NORMAL       =	3.0f;
		public static float FONT_SCALING           =	0.2f;
		/// <summary>
		/// Each named size moves the default in steps of 20 percent: XX_SMALL is 10+10*-3*0.2 = 4,
		/// X_SMALL 6, SMALL 8, LARGE 12, X_LARGE 14, XX_LARGE 16.
		/// </summary>
		public static float FONT_SIZE_XX_SMALL     =	FONT_SIZE_DEFAULT + FONT_SIZE_DEFAULT * -3.0f * FONT_SCALING;
		public static float FONT_SIZE_X_SMALL      =	FONT_SIZE_DEFAULT + FONT_SIZE_DEFAULT * -2.0f * FONT_SCALING;
		public static float FONT_SIZE_SMALL        =	FONT_SIZE_DEFAULT + FONT_SIZE_DEFAULT * -1.0f * FONT_SCALING;
		public static float FONT_SIZE_MEDIUM       =	FONT_SIZE_DEFAULT;
		public static float FONT_SIZE_LARGE        =	FONT_SIZE_DEFAULT + FONT_SIZE_DEFAULT *  1.0f * FONT_SCALING;
		public static float FONT_SIZE_X_LARGE      =	FONT_SIZE_DEFAULT + FONT_SIZE_DEFAULT *  2.0f * FONT_SCALING;
		public static float FONT_SIZE_XX_LARGE      =	FONT_SIZE_DEFAULT + FONT_SIZE_DEFAULT *  3.0f * FONT_SCALING;

		public PdfFont(PdfXRef xref, string fontname, PdfResources resources): base(xref)
		{
			dictionary.Add("/Type /Font\n");
			dictionary.Add("/Subtype /Type1\n");
			this.type=ePdfObjectType.Font;
			this.id=0;
			this.basename=fontname;
			this.bold=0;
			this.italic=0;
			resources.NewFont(this);
		}

		public void WriteFontName()
		{			
			// The resource name is F followed by id, so id must hold its final value before the
			// object is serialized.
			dictionary.Add("/Name /F");
			dictionary.Add(this.id.ToString());
			dictionary.Add("\n");
		}
		
		public string FullName()
		{
			string extname="";
			// Example: bold=1 and italic=1 give code 11 and the suffix -BoldItalic; a flag value
			// other than 0 or 1 matches no case and leaves no suffix.
			int code=this.bold*10+this.italic;
			switch (code)
			{
				case 0: extname="-Roman";break;
				case 10: extname="-Bold";break;
				case 1: extname="-Italic";break;
				case 11: extname="-BoldItalic";break;
			}
			// Helvetica and Courier use Oblique rather than Italic and take no suffix for the
			// plain face, so plain Helvetica stays Helvetica while plain Times becomes
			// Times-Roman.
			if ((basename.ToLower().IndexOf("helvetica")>=0) || (basename.ToLower().IndexOf("courier")>=0))
			{
				extname="";
				switch (this.bold*10+this.italic)
				{
					case 0: extname="";break;
					case 10: extname="-Bold";break;
					case 1: extname="-Oblique";break;
					case 11: extname="-BoldOblique";break;
				}
			}
			// Symbol and ZapfDingbats have no style variants, so they take no suffix.
			if ((basename.ToLower().IndexOf("symbol")>=0) || (basename.ToLower().IndexOf("zapf")>=0))
			{
				extname="";
			}
			return this.basename+extname;
			
		}
		public void WriteBaseFont()
		{
			dictionary.Add("/BaseFont /");
			dictionary.Add(this.FullName());
			dictionary.Add("\n");
		}

		public void WriteEncoding()
		{
			
			// Only fonts outside the Symbol and ZapfDingbats families get WinAnsiEncoding; those
			// two get no /Encoding entry.
			if ((basename.ToLower().IndexOf("symbol")==-1) && (basename.ToLower().IndexOf("zapf")==-1))
			{
				dictionary.Add("/Encoding /WinAnsiEncoding\n");
			}
		}

		public override ByteClass ObjectAsByteClass()
		{
			// The three entries are appended in this order, then the base class writes the whole
			// dictionary.
			this.WriteFontName();
			this.WriteBaseFont();
			this.WriteEncoding();
			return base.ObjectAsByteClass ();
		}
		public int CharWidth(char ch)
		{
			// The tests run on the full name, so the style suffix selects the width table;
			// BoldOblique and BoldItalic are tested before Bold because they also contain "bold".
			string fname=this.FullName();
			if (fname.ToLower().IndexOf("courier")>=0)
			{
				if (fname.ToLower().IndexOf("boldoblique")>=0)
				{
					return PdfGlyphs.courierBoldObliqueWidthsTab(ch);
				}
				else
				{
					if (fname.ToLower().IndexOf("bold")>=0)
					{
						return PdfGlyphs.courierBoldWidthsTab(ch);
					}
					else
					{
						if (fname.ToLower().IndexOf("oblique")>=0)
						{
							return PdfGlyphs.courierObliqueWidthsTab(ch);
						}
						else
						{
							return PdfGlyphs.courierWidthsTab(ch);
						}
					}
				}
			}
			if (fname.ToLower().IndexOf("helvetica")>=0)
			{
				if (fname.ToLower().IndexOf("boldoblique")>=0)
				{
					return PdfGlyphs.helveticaBoldObliqueWidthsTab(ch);
				}
				else
				{

					if (fname.ToLower().IndexOf("bold")>=0)
					{
						return PdfGlyphs.helveticaBoldWidthsTab(ch);
					}
					else
					{
						if (fname.ToLower().IndexOf("oblique")>=0)
						{
							return PdfGlyphs.helveticaObliqueWidthsTab(ch);
						}
						else
						{
							return PdfGlyphs.helveticaWidthsTab(ch);
						}
					}
				}
			}
			if (fname.ToLower().IndexOf("times")>=0)
			{
				if (fname.ToLower().IndexOf("bolditalic")>=0)
				{
					return PdfGlyphs.timesBoldItalicWidthsTab(ch);
				}
				else
				{
					if (fname.ToLower().IndexOf("bold")>=0)
					{
						return PdfGlyphs.timesBoldWidthsTab(ch);
					}
					else
					{
						if (fname.ToLower().IndexOf("italic")>=0)
						{
							return PdfGlyphs.timesItalicWidthsTab(ch);
						}
						else
						{
							return PdfGlyphs.timesRomanWidthsTab(ch);
						}
					}
				}
			}

			if (fname.ToLower().IndexOf("symbol")>=0)
			{
				return PdfGlyphs.symbolWidthsTab(ch);

			}
			if (fname.ToLower().IndexOf("zapf")>=0)
			{
				return PdfGlyphs.zapfDingbatsWidthsTab(ch);

			}

			// A name that matches no family falls back to a fixed width of 600.
			return 600;
		}
		public int CharHeight(char ch)
		{
			// Unlike CharWidth, the height, descender and underline methods test only the
			// basename, so their results do not change with bold or italic.
			if (basename.ToLower().IndexOf("courier")>=0)
				return 805;
			if (basename.ToLower().IndexOf("helvetica")>=0)
				return 931;
			if (basename.ToLower().IndexOf("times")>=0)
				return 898;
			if (basename.ToLower().IndexOf("symbol")>=0)
				return 1010;
			if (basename.ToLower().IndexOf("zapf")>=0)
				return 820;
			
			// This value is returned when no family matches.
			return 1000;
		}
		

		public int CharDescender()
		{
			if (basename.ToLower().IndexOf("courier")>=0)
				return 157;
			if (basename.ToLower().IndexOf("helvetica")>=0)
				return 207;
			if (basename.ToLower().IndexOf("times")>=0)
				return 218;
			if (basename.ToLower().IndexOf("symbol")>=0)
				return 0;
			if (basename.ToLower().IndexOf("zapf")>=0)
				return 0;
			
			return 0;
		}
		public int CharUnderlinePosition()
		{
			// Each of the five listed families gives 100; any other name gives 0.
			if (basename.ToLower().IndexOf("courier")>=0)
				return 100;
			if (basename.ToLower().IndexOf("helvetica")>=0)
				return 100;
			if (basename.ToLower().IndexOf("times")>=0)
				return 100;
			if (basename.ToLower().IndexOf("symbol")>=0)
				return 100;
			if (basename.ToLower().IndexOf("zapf")>=0)
				return 100;
			return 0;
		}

		public int CharUnderlineThickness()
		{
			// The same thickness is returned for every font, whatever its name.
			return 50;
		}
		
	}
}
