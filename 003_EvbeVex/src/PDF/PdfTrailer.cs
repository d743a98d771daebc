/*
 * Assembles a PDF trailer dictionary from the cross-reference table: item count plus one as /Size,
 * catalog and info objects as /Root and /Info.
 */
namespace EvbeVex.PDF
{
	internal class PdfTrailer
	{
		public ByteClass s;
		private PdfXRef xref;
		
		public PdfTrailer(PdfXRef xref)
		{
			s = new ByteClass();
			this.xref = xref;
		}	
		
		public void WriteRoot()
		{
			s.Add("/Root ");
			s.Add(xref.FindObject(ePdfObjectType.Catalog).R);
			s.Add("\n");

		}
	
		public void WriteInfo()
		{
			s.Add("/Info ");
			s.Add(xref.FindObject(ePdfObjectType.Info).R);
			s.Add("\n");	
		}
	
		public ByteClass TrailerAsByteClass()
		{
			ByteClass bc = new ByteClass();
			bc.Add("trailer\n");
			bc.Add("<<\n");
		
			// Build dictionary.
			bc.Add("/Size " + (xref.Items.Count + 1) + "\n");
			// Both writers fill s, so they must run before s is appended; with 5 xref items, /Size
			// reads 6.
			WriteRoot();
			WriteInfo();
			
			bc.Add(s);
		
			bc.Add(">>\n");
		
			return bc;
		}	
	}
}
