namespace EvbeVex.PDF
{
	/// <summary>
	/// The base of every numbered PDF object: its number, generation and reference, the dictionary
	/// entries gathered in dictionary, and len, the byte count of its last written form, from which PdfXRef
	/// takes the offsets.
	/// </summary>
	internal class PdfObject
	{
		public int num;
		public int gen;
		public string R;
		public int len;
		public ePdfObjectType type;
		public ByteClass dictionary;
		public PdfXRef xref;

		/// <summary>
		/// An object that is not numbered yet; PdfImage registers itself only when it is embedded.
		/// </summary>
		public PdfObject()
		{
			dictionary = new ByteClass();
			type = ePdfObjectType.Custom;
			R = "";
		}

		public PdfObject(PdfXRef xref) : this()
		{
			this.xref = xref;
			xref.NewItem(this);
		}

		public ByteClass ObjectBegin()
		{
			ByteClass t = new ByteClass();
			t.Add(num + " " + gen + " obj\n<<\n");
			len = t.len;
			return t;
		}

		public virtual ByteClass ObjectAsByteClass()
		{
			ByteClass b = ObjectBegin();
			b.Add(dictionary);
			b.Add(">>\nendobj\n");
			len = b.len;
			return b;
		}
	}
}
