using System.IO;

namespace EvbeVex.PDF {
/// <summary>
/// The class with the functions to write a PdfObject data in the various formats.
/// </summary>
internal class PdfWriter {

	/// <summary>
	/// Constructor of PdfWriter class
	/// </summary>
	public PdfWriter() {
	}

	/// <summary>
	/// The function to write the PdfObject data to a PDF file.
	/// </summary>
	/// <param name="PdfFile">The name of the PDF file</param>
	/// <param name="document">The PDF document to write.</param>
	public void WritePDF(string PdfFile, PdfDocument document) {
		byte[] b = document.DocumentAsByte();

		// FileMode.Create overwrites an existing file. The whole document is built in memory
		// before anything is written.
		FileStream f = new FileStream(PdfFile, FileMode.Create, FileAccess.Write );
		f.Write(b, 0, b.Length);
		f.Close();
		}

	/// <summary>
	/// The function to write the PdfObject data to a stream.
	/// </summary>
	/// <param name="PdfStream">The output stream</param>
	/// <param name="document">The pdf document to write.</param>
	public void WritePDF(Stream PdfStream, PdfDocument document) {
		byte[] b = document.DocumentAsByte();

		// The stream is neither flushed nor closed here. The caller keeps ownership of it.
		PdfStream.Write(b, 0, b.Length);
	}

	/// <summary>
	/// The function to write the PdfObject in the string format.
	/// </summary>
	/// <param name="document">The PDF document to write.</param>
	/// <returns>The data string.</returns>
	public string ToString(PdfDocument document) {
		// The string holds one Latin-1 character per output byte.
		return document.DocumentAsString();
	}

	/// <summary>
	/// The function to write the PdfObject in byte array format.
	/// </summary>
	/// <param name="document">The PDF document to write.</param>
	/// <returns>The byte array of the data.</returns>
	public byte[] WritePDF(PdfDocument document) {
		return document.DocumentAsByte();
	}
}
}
