using System.IO;

namespace EvbeVex.RTF
{
	/// <summary>
	/// Writes an RTF document to a file.
	/// </summary>
	internal class RtfWriter
	{
		public RtfWriter()
		{
		}

		/// <summary>
		/// An existing file is overwritten. The whole document is built in memory first.
		/// </summary>
		public void WriteRTF(string RtfFile, RtfDocument document)
		{
			File.WriteAllBytes(RtfFile, document.DocumentAsByte());
		}
	}
}
