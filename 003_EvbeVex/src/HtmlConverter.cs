using System;
using System.Globalization;

using EvbeVex.HTML;
using EvbeVex.FO;
using EvbeVex.RTF;
using EvbeVex.PDF;

namespace EvbeVex
{
	internal class Converter
	{
		public Converter()
		{
		}

		public static string ToRome(int n)
		{
			string Rome = "";

			string[] chars =
				new[]{"i","iv","v","ix","x","xl","l","xc","c","cd","d","cm","m"};

			int[] val = new[]{1,4,5,9,10,40,50,90,100,400,500,900,1000};

			int i=12;

			while (n>0)
			{
				while (val[i]>n)
				{
					i--;
				}

				Rome = Rome + chars[i];
				n = n - val[i];
			}

			return Rome;
		}

		public static string ToABC(int n)
		{
			if (n <= 0)
			{
				return "";
			}

			string ABC = "";

			string[] chars = new[]{"a","b","c","d","e","f","g"
					,"h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};			

			while (n > 26)
			{
				int i = n / 26;

				n=n%26;

				if (n == 0)
				{
					n = 26;
					i--;
				}

				ABC = ABC +chars[i - 1];
			}

			return ABC + chars[n - 1];
		}



		public static float pt2px(float pt)
		{
			return pt;
		}
		public static float ex2px(float em)
		{
			return pt2px(em * 12);
		}
		public static float em2px(float em)
		{
			return pt2px(em * 12);
		}
		public static float in2px(float inch)
		{
			return inch * 72;
		}
		public static float cm2px(float cm)
		{
			return cm * 72 / (float)in2cm;
		}
		public static float mm2px(float mm)
		{
			return mm * 72 / (float)in2mm;
		}
		public static float pc2px(float pc)
		{
			return pt2px(pc*12);
		}

		public static int px2tw(float px)
		{
			return (int)(px * 20);
		}

		public const double in2cm = 2.54;
		public const double in2mm = 25.4;

		public static float SizeAsPx(string size)
		{
			//1 Pica=12 Points 
			//1 Inch=6 Picas 
			//in other hand 1 pt=1px in PDF
			//1 in = 72 px 
			//1 pc=12px;
			//px=pt;
			//em = 12px;
			//6 inch = 432 px;

			string num_size = "";
			
			int i;

			for (i = 0; i < size.Length; i++)
			{
				if ((size[i] >= '0' && size[i] <= '9') || size[i] == '.')
				{
					num_size = num_size + size[i];
				}
			}

			if (num_size == string.Empty) return 0;

			float sz = float.Parse(num_size,new CultureInfo("en-US",false));

			if (size.Contains("pt"))
			{
				return pt2px(sz);
			}
			else if (size.Contains("em"))
			{
				return em2px(sz);
			}
			else if (size.Contains("cm"))
			{
				return cm2px(sz);
			}
			else if (size.Contains("mm"))
			{
				return mm2px(sz);
			}
			else if (size.Contains("in"))
			{
				return in2px(sz);
			}
			else if (size.Contains("pc"))
			{
				return pc2px(sz);
			}
			else
			{
				return sz;
			}	//px and all ather types of measurements

		}

		public static float SizeAsPx(string size,float prev_val)
		{
			if (size.Contains("%"))
			{
				return (float)(prev_val * SizeAsPx(size) / 100);
			}
			else
			{
				return SizeAsPx(size);
			}

		}

	}

	public class HtmlToRtf
	{

		private FoTreeManager ftree;
        
		private string _basepath;
        public string BasePath
        {
            get
            {
                return _basepath;
            }
            set
            {
                _basepath = value;
            }
        }
        
		public HtmlToRtf()
		{
			ftree = null;
		}

		public void OpenHTML(string Html)
		{
			HtmlReader hreader = new HtmlReader();

			HtmlTreeManager htree = hreader.ReadHTML(Html);
            if (!string.IsNullOrEmpty(BasePath))
            {
                htree.htmlsource = BasePath;
            }
            HtmlToFo fo = new HtmlToFo();

			ftree = fo.BuildFoTree(htree);
		}

		public void SaveRTF(string RtfFile)
		{
			if (ftree == null)
			{
				string errmsg = "Can't save the RTF file. At first try to open HTML file.";
				throw new ArgumentException(errmsg);
			}

			RtfDocument rtf_document = new RtfDocument();

			FoToRtf RtfConverter = new FoToRtf();

			RtfConverter.BuildRtf(ftree, rtf_document);

			RtfWriter rw = new RtfWriter();

			rw.WriteRTF(RtfFile, rtf_document);

		}

	}

	/// <summary>
	/// Converts HTML, from a file, a string or a URL, into a PDF document, saved to a file, a
	/// stream or a byte array. Until License.CheckLicenseCode has accepted a code, through
	/// CheckLicenseCode here, every page carries the trial mark and the page count is capped.
	/// </summary>
	public class HtmlToPdf
	{

		private FoTreeManager ftree;

		private string _basepath;
		/// <summary>
		/// The folder or address that relative links of the HTML are read against; when not set,
		/// the HTML file's folder, or the working folder for a string.
		/// </summary>
		public string BasePath
		{
			get
			{
				return _basepath;
			}
			set
			{
				_basepath = value;
			}
		}

		/// <summary>The document information (title, author and so on) written into the PDF.</summary>
		public PdfDocumentInfo DocumentInfo = new PdfDocumentInfo();

		/// <summary>The font name, size and colour that override those of the HTML.</summary>
		public PdfTextInfo TextInfo = new PdfTextInfo();

		public HtmlToPdf()
		{
			ftree = null;
			// A conversion starts unregistered, unless a licence code has been accepted.
			if (License.serial == null)
			{
				License.serial = "";
			}
		}

		/// <summary>
		/// Checks a licence code; a wrong one throws an ArgumentException and leaves the
		/// conversion unregistered.
		/// </summary>
		public static void CheckLicenseCode(string license_code)
		{
			License.CheckLicenseCode(license_code);
		}

		/// <summary>
		/// Reads the HTML of a file, or, when no file has that name, the HTML in the string.
		/// </summary>
		public void OpenHTML(string Html)
		{
			Build(new HtmlReader().ReadHTML(Html));
		}

		public void OpenHTML(Uri HtmlUrlAddress)
		{
			Build(new HtmlReader().ReadHTML(HtmlUrlAddress));
		}

		private void Build(HtmlTreeManager htree)
		{
			if (!string.IsNullOrEmpty(BasePath))
			{
				htree.htmlsource = BasePath;
			}
			HtmlToFo fo = new HtmlToFo();

			ftree = fo.BuildFoTree(htree);
		}

		private PdfDocument BuildPdf()
		{
			if (ftree == null)
			{
				string errmsg = "Can't save the PDF file. At first try to open HTML file.";
				throw new ArgumentException(errmsg);
			}

			PdfDocument pdf_document = new PdfDocument();

			FoToPdf PdfConverter = new FoToPdf();

			PdfConverter.BuildPdf(ftree, pdf_document);

			return pdf_document;
		}

		public void SavePDF(string PdfFile)
		{
			new PdfWriter().WritePDF(PdfFile, BuildPdf());
		}

		public void SavePDF(System.IO.Stream PdfStream)
		{
			new PdfWriter().WritePDF(PdfStream, BuildPdf());
		}

		public byte[] SavePDF()
		{
			return new PdfWriter().WritePDF(BuildPdf());
		}

	}

	public class PdfDocumentInfo
	{
		internal PdfDocumentInfo()
		{
		}

		public string Title
		{
			get
			{
				return PdfInfo.Title;
			}
			set
			{
				PdfInfo.Title = value;
			}
		}

		public string Author
		{
			get
			{
				return PdfInfo.Author;
			}
			set
			{
				PdfInfo.Author = value;
			}
		}

		public string Subject
		{
			get
			{
				return PdfInfo.Subject;
			}
			set
			{
				PdfInfo.Subject = value;
			}
		}

		public string Keywords
		{
			get
			{
				return PdfInfo.Keywords;
			}
			set
			{
				PdfInfo.Keywords = value;
			}
		}
        public string Creator
        {
            get
            {
                return PdfInfo.Creator;
            }
            set
            {
                PdfInfo.Creator = value;
            }
        }

        public string Producer
        {
            get
            {
                return PdfInfo.Producer;
            }
            set
            {
                PdfInfo.Producer = value;
            }
        }
	}
}
