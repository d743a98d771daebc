/*
 * Loads CSS text from a local file, a web address or a string, turns it into Latin-1 bytes, and
 * hands those bytes to an HtmlCssParser that fills an HtmlCssStyles. One of the Read or Open
 * methods sets cssByte and cssLength, then CollectStyles consumes them. CollectStyles picks the
 * parser method by whether a file name or an address has been recorded.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace EvbeVex.HTML
{
	internal class HtmlCssReader
	{
		public string cssFileName;
		public string cssUrlAddress;

		public int cssLength;
		public byte[] cssByte;

		private HtmlCssParser cssparser;

		public HtmlCssReader()
		{
			cssparser = new HtmlCssParser();
			cssFileName = "";
			cssUrlAddress = "";
		}

		public void ReadCssFile(string CssFileName)
		{
			if (CssFileName.StartsWith("http://") || CssFileName.StartsWith("https://"))
			{
				OpenUrl(CssFileName);
				return;
			}
			OpenFile(CssFileName);
		}

		public void ReadCssString(string CssString)
		{
			cssLength = CssString.Length;

			cssByte = Encoding.GetEncoding("iso-8859-1").GetBytes(CssString);
		}

		public void OpenFile(string CssFileName)
		{
			// The reset comes first so that a missing file leaves cssByte null, and CollectStyles
			// then does nothing.
			cssLength = 0;
			cssByte = null;

			if (File.Exists(CssFileName))
			{
				FileInfo finfo = new FileInfo(CssFileName);
				StreamReader stream = finfo.OpenText();

				string cssstring = stream.ReadToEnd();

				stream.Close();

				cssFileName = CssFileName;
				cssLength = cssstring.Length;
				cssByte = Encoding.GetEncoding("iso-8859-1").GetBytes(cssstring);

			}
		}

		public void OpenUrl(string CssUrlAddress)
		{
			cssLength = 0;
			cssByte = null;

			string cssstring = "";

			if ((CssUrlAddress != null) && (CssUrlAddress != string.Empty))
			{
				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CssUrlAddress);

					WebResponse response = request.GetResponse();
                    StreamReader stream = new StreamReader(response.GetResponseStream());

					cssstring = stream.ReadToEnd();

					stream.Close();
				}
				catch
				{
				}

				// If the request throws, cssstring stays "", so the address is still recorded and
				// cssByte becomes an empty array rather than null.
				cssUrlAddress = CssUrlAddress;
				cssLength = cssstring.Length;
				cssByte = Encoding.GetEncoding("iso-8859-1").GetBytes(cssstring);

			}

		}

		public void CollectStyles(HtmlCssStyles CssStyles)
		{
			if (cssByte != null)
			{
				// Both names are still "" from the constructor when only ReadCssString was used,
				// which selects CssGetStylesProp. A name set by an earlier OpenFile or OpenUrl is
				// kept and selects CssGetStyles.
				if ((cssFileName == "") && (cssUrlAddress == ""))
				{
					cssparser.CssGetStylesProp(cssByte, CssStyles);
					return;
				}

				cssparser.CssGetStyles(cssByte, CssStyles);
			}

		}



	}
}
