using System.Collections;

namespace EvbeVex.PDF
{
	/// <summary>
	/// A line of words in a block: y is its top as an offset down from the block's top, height the
	/// tallest word's height and descender the deepest word's descender.
	/// </summary>
	internal class PdfLine
	{
		public PdfBlockContainer parent;
		public ArrayList words;
		public float y;
		public float height;
		public float descender;

		public PdfLine(PdfBlockContainer parent, float y)
		{
			this.parent = parent;
			this.y = y;
			words = new ArrayList();
		}
	}
}
