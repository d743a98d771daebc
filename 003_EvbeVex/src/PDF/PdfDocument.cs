using System.Text;

namespace EvbeVex.PDF {
/// <summary>
/// Summary of the PDF class.
/// </summary>
internal class PdfDocument {

	// variables
	//

	/// The cross reference list of this PDF document.
	public PdfXRef xref;

	/// The information of this PDF document.
	public PdfInfo info;

	/// The root of the document for this PDF document.
	public PdfCatalog catalog;

	/// The trailer of this PDF document.
	public PdfTrailer trailer;

	// functions
	//

	/// <summary>
	/// The constructor for the PdfDocument class.
	/// </summary>
	public PdfDocument() {
		// The cross reference list is created first because every other object is constructed with
		// it.
		xref = new PdfXRef();
		info = new PdfInfo(xref);
		catalog = new PdfCatalog(xref);
		trailer = new PdfTrailer(xref);
	}

	/// <summary>
	/// Returns the content consisting of the beginning part of this PDF document.
	/// </summary>
	/// <returns>The content consisting of the beginning part of this PDF document.</returns>
	public ByteClass DocumentBegin() {
		ByteClass b = new ByteClass(14);

		// The header is followed by six raw bytes added with Add(byte), so they keep their exact
		// values. Together that is 15 bytes against an initial capacity of 14, so the buffer
		// doubles once.
		b.Add("%PDF-1.4\n");
		b.Add((byte)0x25);
		b.Add((byte)0xe2);
		b.Add((byte)0xe3);
		b.Add((byte)0xcf);
		b.Add((byte)0xd3);
		b.Add((byte)0x0a);

		return b;
	}

	/// <summary>
	/// Returns the content consisting of the ending part of this PDF document.
	/// </summary>
	/// <returns>The content consisting of the ending part of this PDF document.</returns>
	public ByteClass DocumentEnd() {
		ByteClass b = new ByteClass(50);

		//trailer
		b.Add("startxref\n");
		// xref.ofs is written as decimal text. DocumentAsByte calls this after the objects and the
		// xref table have been written.
		b.Add(xref.ofs + "\n");
		b.Add("%%EOF");

		return b;
	}

	/// <summary>
	/// Returns the content which consists of all objects constituting this PDF document in byte array format.
	/// </summary>
	/// <returns>The byte array representing this PDF document.</returns>
	public byte[] DocumentAsByte() {
		ByteClass b = new ByteClass();

		// The order matches the file layout: header, objects, xref table, trailer, then startxref
		// and the end marker.
		b.Add(DocumentBegin());
		b.Add(xref.WriteAllObjects());
		b.Add(xref.XRefAsByteClass());
		b.Add(trailer.TrailerAsByteClass());
		b.Add(DocumentEnd());
		
		return b.GetAsBytes();
	}

	/// <summary>
	/// Returns the content consisting of all objects constituting this PDF document in string format.
	/// </summary>
	/// <returns>The array of objects constituting this PDF document in string format.</returns>
	public string DocumentAsString() {
		// Latin-1 maps each byte to one character of the same value, so the string has exactly one
		// character per byte.
		Encoding enc = Encoding.GetEncoding("iso-8859-1");
		return enc.GetString(DocumentAsByte());
	}
}
}
