/*
 * Creates the PDF catalog together with its page tree and its outline root, and writes references
 * to both into its dictionary during construction.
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

			dictionary.Add("/Type /Catalog\n");
			pages = new PdfPages(xref);
			outlines = new PdfOutlinesItem(xref);

			WritePages();
			WriteOutlines();
		}


		public void WritePages()
		{
			dictionary.Add("/Pages ");
			dictionary.Add(pages.R);
			dictionary.Add("\n");
		}

		public void WriteOutlines()
		{
			dictionary.Add("/Outlines ");
			dictionary.Add(outlines.R);
			dictionary.Add("\n");
		}
	}
}
