namespace EvbeVex.PDF
{
	/// <summary>
	/// Settings for the images PdfImage embeds.
	/// </summary>
	internal class ImageInfo
	{
		/// <summary>The JPEG quality, 0 to 100, at which images are re-encoded.</summary>
		public static int imagequality = 75;
	}
}
