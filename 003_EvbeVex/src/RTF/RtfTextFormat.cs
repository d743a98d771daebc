using System.Collections;

namespace EvbeVex.RTF
{
	/// <summary>
	/// The state that FoToRtf carries from block to block. Character formatting needs none: each
	/// inline is an RTF group, which keeps its control words to itself.
	/// </summary>
	internal class RtfTextFormat
	{
		public bool block_has_text;		// Text written since the last paragraph end.
		public ArrayList ar_font_size;	// Font sizes in points, the innermost last.
		public float left_indent;		// Paragraph indent in points, the sum of the start-indents.
		public bool in_table;			// Paragraphs inside a table cell need \intbl.

		public RtfTextFormat()
		{
			block_has_text = false;
			ar_font_size = new ArrayList();
			ar_font_size.Add(EvbeVex.PDF.PdfFont.FONT_SIZE_DEFAULT);
			left_indent = 0;
			in_table = false;
		}

		/// <summary>
		/// A copy starts a new block, so it has no text yet.
		/// </summary>
		public RtfTextFormat(RtfTextFormat tf)
		{
			block_has_text = false;
			ar_font_size = new ArrayList(tf.ar_font_size);
			left_indent = tf.left_indent;
			in_table = tf.in_table;
		}

		public float last_font_size
		{
			get { return (float)ar_font_size[ar_font_size.Count - 1]; }
		}
	}
}
