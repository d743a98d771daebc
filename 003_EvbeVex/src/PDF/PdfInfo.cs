namespace EvbeVex.PDF
{
	/// <summary>
	/// The document information dictionary. The values are static, as PdfDocumentInfo sets them
	/// without an instance, so they apply to every document made afterwards.
	/// </summary>
	internal class PdfInfo : PdfObject
	{
		public static string Title = "";
		public static string Author = "";
		public static string Subject = "";
		public static string Keywords = "";
		public static string Creator = "";
		public static string Producer = "";

		public PdfInfo(PdfXRef xref) : base(xref)
		{
			type = ePdfObjectType.Info;
		}

		void WriteEntry(string name, string value)
		{
			if (value == null || value == "") return;
			dictionary.Add("/" + name + " (" + value.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ")\n");
		}

		public override ByteClass ObjectAsByteClass()
		{
			WriteEntry("Title", Title);
			WriteEntry("Author", Author);
			WriteEntry("Subject", Subject);
			WriteEntry("Keywords", Keywords);
			WriteEntry("Creator", Creator);
			WriteEntry("Producer", Producer);
			return base.ObjectAsByteClass();
		}
	}
}
