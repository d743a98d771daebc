/*
 * Builds a PDF link annotation: the constructor registers it with its page, and ObjectAsByteClass
 * appends the rectangle and URI action before the base class serialises the dictionary, so each
 * call appends them again.
 */
using System;
using System.Globalization;
namespace EvbeVex.PDF
{
	internal class PdfAnnot : PdfObject
	{
		public float x1;
		public float y1;
		public float x2;
		public float y2;
		public string link;

		public PdfPage page;

		public PdfAnnot(PdfPage page):base(page.xref)
		{
			x1 = 0;
			y1 = 0;
			x2 = 0;
			y2 = 0;
			link = "";
			this.page=page;
			dictionary.Add("/Type /Annot /Subtype /Link /Border [0 0 0] /H /I\n");
			type = ePdfObjectType.Annot;
			page.NewAnnot(this);
		}

		public void WriteRect()
		{
			dictionary.Add("/Rect [");
            // "#.00" with the invariant culture always gives a dot and two decimals, so 12.5
            // becomes "12.50".
            dictionary.Add(x1.ToString("#.00", new CultureInfo("")) + " " + y1.ToString("#.00", new CultureInfo("")) + " "+ x2.ToString("#.00", new CultureInfo("")) + " " + y2.ToString("#.00", new CultureInfo("")));
			dictionary.Add("]\n");
		}


		public void WriteLink()
		{
			dictionary.Add("/A <</URI(");
			dictionary.Add(EscapeLiteral(link));
            dictionary.Add(") /S /URI>>\n");
		}

		private static string EscapeLiteral(string value)
		{
			if (value == null) return value;
			// Backslashes are doubled first so the backslashes added before parentheses are not
			// doubled again; "a(b" becomes "a\(b".
			return value.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
		}


		public override ByteClass ObjectAsByteClass()
		{
			WriteRect();
			WriteLink();

			return base.ObjectAsByteClass();
		}
	}
}
