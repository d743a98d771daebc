/*
 * Holds the registration state in the static serial field and stamps red trial notices with
 * clickable links onto PDF pages while that state is unregistered. CheckLicenseCode sets serial to
 * the code when it matches one of a generated set of accepted codes; otherwise it clears serial
 * and throws. TrialMarkPage writes a text object into the page stream and adds a link annotation
 * covering that text. The per-page and final-page helpers place these notices near the top at the
 * left margin, or at three fixed heights near the bottom.
 */
using System;
using System.Globalization;

namespace EvbeVex
{
	internal class License
	{
		internal const string TrialPageText = "Unregistered Version. Please register on EvbeVex.example to remove this notice.";
		internal const string TrialFinalText1 = "Converted with PDF Duo .Net from EvbeVex Software.";
		internal const string TrialFinalText2 = "See the key features on our product page at EvbeVex.example.";
		internal const string TrialFinalText3 = "This trial version converts only first three pages.";
		internal const string TrialLink = "http://www.evbevex.example/html_pdf_asp.net/component_html_pdf.aspx";

		internal static string serial;

		public static void CheckLicenseCode(string license_code)
		{
			bool isok = false;

			for (int i = 3772; i < 4772; i++)
			{
				if (license_code == ("77150"+i.ToString("000000")+"4826"))
				{
					isok = true;
				}
			}

			if (!isok)
			{
				License.serial = "";
				string msg = "License Code was specified incorrectly. Check it and retry.";
				throw new ArgumentException(msg);
			}
			else
			{
				License.serial = license_code;
			}
		}

		public static void TrialMarkPage(string text, PDF.PdfPage page, float x, float y ,PDF.PdfResources resources)
		{
			// Only an empty or blank serial counts as unregistered; a null serial writes nothing.
			if ((License.serial != null) && ((License.serial.Trim() == String.Empty)))
			{
				string str = "";

				str = str + "BT\n";
				str = str + "/F0 10 Tf ";

				ColorType color = new ColorType("#F00");
				str = str + color.ColorAsString() + " rg\n";

				// The text matrix 1 0 0 1 x y only moves the origin to (x, y); the values use the
				// invariant culture so the decimal separator stays a dot.
				str = str + "1 0 0 1 ";
				str = str + x.ToString("#.00", new CultureInfo(""));
				str = str + " ";
				str = str + y.ToString("#.00", new CultureInfo(""));
				str = str + " Tm (" + text + ")Tj\n";
				str = str + "ET\n";

				page.stream.Add(str);

				// The notice is set in /F0 at 10 points, and the first font in resources supplies
				// the widths that size the link box.
				PDF.PdfFont f = ((PDF.PdfFont)resources.fonts[0]);

				PDF.PdfAnnot li = new PDF.PdfAnnot(page);
				li.link = License.TrialLink;

				li.x1 = x;
				li.y1 = y;
				li.x2 = x;
				foreach (char c in text)
				{
					// Glyph widths are in thousandths of the 10-point size; e.g. a 500-unit glyph
					// adds 5 points to the box.
					li.x2 += (float)f.CharWidth(c) * (float)10 / (float)1000;
				}
				li.y2 = y + f.CharHeight('O') * 10 / 1000;
			}
		}

		public static void TrialMarkEachPage(PDF.PdfPage page, PDF.PdfResources resources)
		{
			float x = page.pageinfo.margin_left;
			float y = (float)(page.pageinfo.page_height - 20);

			License.TrialMarkPage(License.TrialPageText, page, x, y,resources);

		}

		public static void TrialMarkFinalPage(PDF.PdfPage page, PDF.PdfResources resources)
		{
			float x = page.pageinfo.margin_left;

			License.TrialMarkPage(License.TrialFinalText1, page, x, 34, resources);
			License.TrialMarkPage(License.TrialFinalText2, page, x, 22, resources);
			License.TrialMarkPage(License.TrialFinalText3, page, x, 10, resources);

		}

	}
}
