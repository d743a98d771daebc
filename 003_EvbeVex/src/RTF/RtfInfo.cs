/*
 * Builds the RTF \info group from the static PdfInfo settings: title, subject, author and
 * keywords, each escaped and skipped when null or empty, plus a creation time; ObjectBegin appends
 * the \info control word after the base opening.
 */
using System;
using EvbeVex.PDF;

namespace EvbeVex.RTF
{
	/// <summary>
	/// The \info group: the document settings that PdfDocumentInfo holds, and the creation time.
	/// </summary>
	internal class RtfInfo : RtfObject
	{
		public RtfInfo(RtfXRef xref) :
			base(xref)
		{
			type = eRtfObjectType.Info;
			AddItem("title", PdfInfo.Title);
			AddItem("subject", PdfInfo.Subject);
			AddItem("author", PdfInfo.Author);
			AddItem("keywords", PdfInfo.Keywords);
			DateTime now = DateTime.Now;
			// The creation time is the local clock when the object is constructed, to the minute.
			body.Add("{\\creatim\\yr" + now.Year + "\\mo" + now.Month + "\\dy" + now.Day + "\\hr" + now.Hour + "\\min" + now.Minute + "}");
		}

		private void AddItem(string name, string value)
		{
			if (value != null && value != "")
			{
				body.Add("{\\" + name + " " + FoToRtf.Escape(value) + "}");
			}
		}

		public override string ObjectBegin()
		{
			return base.ObjectBegin() + "\\info";
		}
	}
}
