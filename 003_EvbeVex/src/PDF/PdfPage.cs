using System.Collections;
using System.Globalization;

namespace EvbeVex.PDF
{
	/// <summary>
	/// One page: its size from pageinfo, the shared resources of its PdfPages, its link
	/// annotations, and its content stream, written as an object of its own. The header and footer
	/// blocks, when given, are drawn on the page as well.
	/// </summary>
	internal class PdfPage : PdfObject
	{
		public PdfPageInfo pageinfo;
		public ByteClass stream;
		public ArrayList annots;
		private PdfPages pages;
		private PdfBlockContainer header_block;
		private PdfBlockContainer footer_block;
		private PdfContents contents;

		public PdfPage(PdfXRef xref, PdfPages pages, PdfBlockContainer header_block, PdfBlockContainer footer_block) : base(xref)
		{
			type = ePdfObjectType.Page;
			this.pages = pages;
			this.header_block = header_block;
			this.footer_block = footer_block;
			stream = new ByteClass();
			annots = new ArrayList();
			contents = new PdfContents(xref, this);
			pages.NewPage(this);
		}

		public void NewAnnot(PdfAnnot annot)
		{
			annots.Add(annot);
		}

		public override ByteClass ObjectAsByteClass()
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			dictionary.Add("/Type /Page\n/Parent " + pages.R + "\n/Resources " + pages.resources.R + "\n");
			dictionary.Add("/MediaBox [0 0 " + pageinfo.page_width.ToString("0.##", ci) + " " + pageinfo.page_height.ToString("0.##", ci) + "]\n");
			dictionary.Add("/Contents " + contents.R + "\n");
			if (annots.Count > 0)
			{
				dictionary.Add("/Annots [");
				foreach (PdfAnnot a in annots) dictionary.Add(" " + a.R);
				dictionary.Add(" ]\n");
			}
			return base.ObjectAsByteClass();
		}

		/// <summary>
		/// The page's content stream.
		/// </summary>
		private class PdfContents : PdfObject
		{
			private PdfPage page;

			public PdfContents(PdfXRef xref, PdfPage page) : base(xref)
			{
				type = ePdfObjectType.Stream;
				this.page = page;
			}

			public override ByteClass ObjectAsByteClass()
			{
				ByteClass body = new ByteClass();
				body.Add(page.stream);
				if (page.header_block != null) body.Add(page.header_block.BlockAsByteClass());
				if (page.footer_block != null) body.Add(page.footer_block.BlockAsByteClass());
				ByteClass b = ObjectBegin();
				b.Add("/Length " + body.len + "\n>>\nstream\n");
				b.Add(body);
				b.Add("\nendstream\nendobj\n");
				len = b.len;
				return b;
			}
		}
	}
}
