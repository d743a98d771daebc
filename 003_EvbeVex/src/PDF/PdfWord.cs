namespace EvbeVex.PDF
{
	/// <summary>
	/// A word, a run of spaces or an image placed on a line: x is its offset from the block's left
	/// edge; width, height and the font metrics are in points.
	/// </summary>
	internal class PdfWord
	{
		public string word;
		public PdfLine line;
		public float x;
		public float y;
		public float width;
		public float height;
		public float descender;
		public float underlineposition;
		public float underlinethickness;
		public int font_id;
		public float font_size;
		public ColorType font_color;
		public ColorType font_background_color;
		public int font_bold;
		public int font_italic;
		public int font_underline;
		public PdfAnnot link;
		public PdfImage image;

		public PdfWord(string word)
		{
			this.word = word;
		}
	}
}
