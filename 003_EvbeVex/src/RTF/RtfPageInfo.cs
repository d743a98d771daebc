/*
 * Turns a PDF page description into RTF page-setup control words for paper size, margins and
 * header and footer distance, each converted from pixels with Converter.px2tw. Begin and end
 * markers are empty, so the body is written with no group around it.
 */
using System;

namespace EvbeVex.RTF
{
	/// <summary>PageInfo</summary>
	internal class RtfPageInfo : RtfObject
	{
		/// <summary>
		/// Header and footer distances do not come from PdfPageInfo; each is a fixed 36 pixels,
		/// converted at the end of the constructor.
		/// </summary>
		public int RtfHeaderHeight = 36;
		public int RtfFooterHeight = 36;
		
		public RtfPageInfo(RtfXRef xref, PDF.PdfPageInfo PageInfo) :
			base(xref)
		{
			body.Add("\\paperw" + Converter.px2tw(PageInfo.page_width));
			body.Add("\\paperh" + Converter.px2tw(PageInfo.page_height));
			body.Add("\\margl" + Converter.px2tw(PageInfo.margin_left));
			body.Add("\\margr" + Converter.px2tw(PageInfo.margin_right));
			body.Add("\\margt" + Converter.px2tw(PageInfo.margin_top));
			body.Add("\\margb" + Converter.px2tw(PageInfo.margin_bottom));
			body.Add("\\headery" + Converter.px2tw(RtfHeaderHeight));
			body.Add("\\footery" + Converter.px2tw(RtfFooterHeight));
		}
		
		public override string ObjectBegin()
		{
			return "";
		}
		
		public override string ObjectEnd()
		{
			return "";
		}	
	}
}
