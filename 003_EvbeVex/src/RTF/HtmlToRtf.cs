using System;

using EvbeVex.HTML;
using EvbeVex.FO;
using EvbeVex.RTF;

namespace EvbeVex
{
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
}
