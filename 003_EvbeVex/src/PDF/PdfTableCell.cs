using System.Collections;
using System.Globalization;

namespace EvbeVex.PDF
{
	/// <summary>
	/// A table cell. It measures its content for the table (widths in the first pass, height in the
	/// second), places its child blocks inside its borders and padding, and draws its background
	/// and borders. Its height does not reach its row: the row takes its computed height.
	/// </summary>
	internal class PdfTableCell : PdfBlockContainer
	{
		public float width;
		public float width_attribute;
		public float width_min;
		public float width_max;
		public float width_computed;
		public float height_attribute;
		public float height_max;
		public float height_computed;
		public int colspan;
		public int rowspan;
		public ColorType background_color;
		public float[] border_width;
		public ColorType[] border_color;
		public float[] cellpadding;
		public float cellspacing;
		public PageBrekFlag pagebreak;
		public ArrayList startfrom;
		public PdfTable nesttable;

		public PdfTableCell(PdfBlockContainer parent_block)
			: base(parent_block.x, parent_block.y - parent_block.height, parent_block.text_format, parent_block.resources)
		{
			parent = parent_block;
			type = eBlockType.CellBlock;
			text_format.area_height -= parent.height;
			colspan = 1;
			rowspan = 1;
			pagebreak = PageBrekFlag.None;
			PdfTableRow row = this.row;
			background_color = row.background_color;
			border_width = (float[])row.border_width.Clone();
			border_color = (ColorType[])row.border_color.Clone();
			cellpadding = (float[])row.table.cellpadding.Clone();
			cellspacing = row.table.cellspacing;
		}

		public PdfTableRow row
		{
			get { return (PdfTableRow)parent; }
		}

		public PdfTable table
		{
			get { return row.table; }
		}

		float Inset(BorderWidth side)
		{
			return border_width[(int)side] + cellpadding[(int)side];
		}

		/// <summary>
		/// The width that borders, padding and spacing take beside the content.
		/// </summary>
		public float width_plus()
		{
			return Inset(BorderWidth.Left) + Inset(BorderWidth.Right) + cellspacing;
		}

		public override void add_height(float h)
		{
			height += h;
		}

		/// <summary>
		/// Child blocks start inside the left and top border and padding.
		/// </summary>
		public override PdfBlockContainer AddBlockContainer()
		{
			PdfBlockContainer b = base.AddBlockContainer();
			if (childs.Count == 1) add_height(Inset(BorderWidth.Top));
			b.x += Inset(BorderWidth.Left);
			b.y -= childs.Count == 1 ? Inset(BorderWidth.Top) : 0;
			b.text_format.area_height -= childs.Count == 1 ? Inset(BorderWidth.Top) : 0;
			return b;
		}

		/// <summary>
		/// Calls f with each block of the content and how far it is indented from the cell.
		/// </summary>
		void Walk(PdfBlockContainer b, System.Action<PdfBlockContainer, float> f)
		{
			f(b, b.x - x);
			foreach (PdfBlockContainer c in b.childs) Walk(c, f);
		}

		/// <summary>
		/// The narrowest the cell can be: its widest word or nested table.
		/// </summary>
		public void ComputeWidthMIN()
		{
			float min = 0;
			Walk(this, delegate(PdfBlockContainer b, float indent) {
				foreach (PdfLine line in b.lines)
					foreach (PdfWord w in line.words)
						if (indent + w.width > min) min = indent + w.width;
				if (b is PdfTable && indent + ((PdfTable)b).width_computed > min) min = indent + ((PdfTable)b).width_computed;
			});
			width_min = min + width_plus();
		}

		/// <summary>
		/// The widest the content asks for: its longest line, up to the area it had.
		/// </summary>
		public void ComputeWidthMAX()
		{
			float max = 0;
			Walk(this, delegate(PdfBlockContainer b, float indent) {
				foreach (PdfLine line in b.lines)
				{
					PdfWord last = (PdfWord)line.words[line.words.Count - 1];
					if (indent + last.x + last.width > max) max = indent + last.x + last.width;
				}
				if (b is PdfTable && indent + ((PdfTable)b).width_computed > max) max = indent + ((PdfTable)b).width_computed;
			});
			width_max = max + width_plus();
			if (width_max < width_min) width_max = width_min;
		}

		/// <summary>
		/// The height of the content with the borders and padding, or the height asked for if more.
		/// A cell skipped as already written on an earlier page has no content and no height.
		/// </summary>
		public void ComputeHeightMAX()
		{
			height_max = childs.Count == 0 ? 0 : height + Inset(BorderWidth.Bottom);
			if (height_attribute > height_max) height_max = height_attribute;
		}

		public override ByteClass BlockAsByteClass()
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			ByteClass b = new ByteClass();
			if (height_computed <= 0) return b;
			float bottom = y - height_computed;
			float right = x + width_computed;
			if (background_color != null)
			{
				b.Add("q " + background_color.ColorAsString() + " rg " + x.ToString("0.##", ci) + " " + bottom.ToString("0.##", ci) + " " + width_computed.ToString("0.##", ci) + " " + height_computed.ToString("0.##", ci) + " re f Q\n");
			}
			b.Add(base.BlockAsByteClass());
			float[][] sides = {
				new float[] { x, y, right, y }, new float[] { right, y, right, bottom },
				new float[] { x, bottom, right, bottom }, new float[] { x, y, x, bottom } };
			for (int i = 0; i < 4; i++)
			{
				if (border_width[i] <= 0 || table.border_style[i] == BorderStyle.None) continue;
				b.Add("q " + border_color[i].ColorAsString() + " RG " + border_width[i].ToString("0.##", ci) + " w "
					+ sides[i][0].ToString("0.##", ci) + " " + sides[i][1].ToString("0.##", ci) + " m "
					+ sides[i][2].ToString("0.##", ci) + " " + sides[i][3].ToString("0.##", ci) + " l S Q\n");
			}
			return b;
		}
	}
}
