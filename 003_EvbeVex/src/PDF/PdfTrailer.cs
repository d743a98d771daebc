/*
 * Builds the PDF trailer: TrailerAsByteClass writes the /Size entry, then has WriteRoot and
 * WriteInfo append /Root and /Info references, looked up in the cross-reference table, to the
 * persistent dictionary field before copying it in.
 */
namespace EvbeVex.PDF
{
	internal class PdfTrailer
	{
		public ByteClass dictionary;
		private PdfXRef xref;
		
		public PdfTrailer(PdfXRef xref)
		{
			dictionary = new ByteClass();
			this.xref = xref;
		}	
		
		public void WriteRoot()
		{
			dictionary.Add("/Root ");
			dictionary.Add(xref.FindObject(ePdfObjectType.Catalog).R);
			dictionary.Add("\n");

		}
	
		public void WriteInfo()
		{
			dictionary.Add("/Info ");
			dictionary.Add(xref.FindObject(ePdfObjectType.Info).R);
			dictionary.Add("\n");	
		}
	
		public ByteClass TrailerAsByteClass()
		{
			ByteClass bc = new ByteClass();
			bc.Add("trailer\n");
			bc.Add("<<\n");
		
			// Build dictionary.
			bc.Add("/Size " + (xref.Items.Count + 1) + "\n");
			// These append to the dictionary field, which keeps its contents between calls.
			WriteRoot();
			WriteInfo();
			
			bc.Add(dictionary);
		
			bc.Add(">>\n");
		
			return bc;
		}	
	}
}
