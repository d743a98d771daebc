/*
 * Creates the document root: it builds the page tree and the outline root on the same
 * cross-reference table and, at construction, writes references to both into its own dictionary.
 */
using System;

namespace EvbeVex.PDF
{
	internal class PdfCatalog : PdfObject
	{
		public PdfPages pages;
		public PdfOutlinesItem outlines;

		public PdfCatalog(PdfXRef xref):base(xref)
		{
			type = ePdfObjectType.Catalog;

			s.Add("/Type /Catalog\n");
			pages = new PdfPages(xref);
			outlines = new PdfOutlinesItem(xref);

			WritePages();
			WriteOutlines();
		}


		public void WritePages()
		{
			s.Add("/Pages ");
			s.Add(pages.R);
			s.Add("\n");
		}

		public void WriteOutlines()
		{
			s.Add("/Outlines ");
			s.Add(outlines.R);
			s.Add("\n");
		}
	}
}
