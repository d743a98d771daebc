namespace EvbeVex.PDF
{
	/// <summary>
	/// A rectangle of the page layout: x and y are its top left corner in page coordinates, height
	/// how far its content reaches down.
	/// </summary>
	internal class PdfBlock
	{
		public float x;
		public float y;
		public float height;
		public PdfTextFormat text_format;
	}
}
