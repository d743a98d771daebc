// Example: converts the HTML file named on the command line to a PDF file, or to an RTF file
// when the output's name ends in .rtf.
//   mono EvbeVexExample.exe page.html [page.pdf | page.rtf]
using System;
using System.IO;
using EvbeVex;

class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: EvbeVexExample.exe page.html [page.pdf | page.rtf]");
			return 1;
		}
		string pdf = args.Length > 1 ? args[1] : Path.ChangeExtension(args[0], ".pdf");
		if (pdf.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase))
		{
			HtmlToRtf rtf = new HtmlToRtf();
			rtf.OpenHTML(args[0]);
			rtf.SaveRTF(pdf);
			Console.WriteLine(pdf);
			return 0;
		}
		HtmlToPdf converter = new HtmlToPdf();
		converter.DocumentInfo.Title = Path.GetFileNameWithoutExtension(args[0]);
		converter.OpenHTML(args[0]);
		converter.SavePDF(pdf);
		Console.WriteLine(pdf);
		return 0;
	}
}
