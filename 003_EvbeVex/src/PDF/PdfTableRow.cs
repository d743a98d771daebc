/*
 * Lays out one table row as a block container placed directly below its parent block, holding
 * PdfTableCell children. At construction it copies the enclosing table's background and its border
 * widths, styles and colours, and reduces the available area height by the parent's height.
 * pagebreak combines its cells' page-break states. BlockAsByteClass aligns each cell through the
 * table's last alignment before writing it.
 */
namespace EvbeVex.PDF
{
	internal class PdfTableRow : PdfBlockContainer
	{
		public float height_attribute;
		public float height_max;
		public float height_computed;



		public ColorType background_color;
		public float[] border_width;
		public BorderStyle[] border_style;
		public ColorType[] border_color;

		public PdfTableRow(PdfBlockContainer parent_block)
			: base(parent_block.x, parent_block.y - parent_block.height, parent_block.text_format, parent_block.resources)
		{
			parent = parent_block;
            


			type = eBlockType.RowBlock;
			#region default properies

			text_format.area_height -= parent.height;

			height_attribute = 0;
			height_max = 0;
			height_computed = 0;


			// Needs parent assigned above; walking up from it finds the nearest PdfTable ancestor.
			PdfTable table = this.table;
			background_color = table.background_color;

			border_width = new float[4];
			// Copied entry by entry, so the row holds its own arrays, each with four slots.
			for (int i = 0; i < table.border_width.Length; i++)
			{
				border_width[i] = table.border_width[i];
			}

			border_style = new BorderStyle[4];
			for (int i = 0; i < table.border_style.Length; i++)
			{
				border_style[i] = table.border_style[i];
			}

			border_color = new ColorType[4];
			for (int i = 0; i < table.border_color.Length; i++)
			{
				border_color[i] = table.border_color[i];
			}

			#endregion
		}

		public PdfTable table
		{
			get
			{
				PdfBlockContainer c = parent;
				while (c != null)
				{
					if (c is PdfTable) return (PdfTable)c;
					c = c.parent;
				}

				return null;
			}
		}

		public PageBrekFlag pagebreak
		{
			get
			{
				PageBrekFlag p = PageBrekFlag.None;
				// A PageBreak in any cell decides at once; otherwise any Parsed cell makes the row
				// Parsed, and if neither occurs the row is None.
				for (int i = 0; i < childs.Count; i++)
				{
					PdfTableCell c = (PdfTableCell)(childs[i]);
					if (c.pagebreak == PageBrekFlag.PageBreak) return PageBrekFlag.PageBreak;
					if (c.pagebreak == PageBrekFlag.Parsed) p = PageBrekFlag.Parsed;
				}

				return p;
			}

		}

		public override ByteClass BlockAsByteClass()
		{
			ByteClass b = new ByteClass();

			for (int i = 0; i < childs.Count; i++)
			{
				// Children other than cells are skipped.
				if (childs[i] is PdfTableCell)
				{

					PdfTableCell cell =
						table.text_format.last_align.AlignCell((PdfTableCell)(childs[i]));

					b.Add(cell.BlockAsByteClass());
                 
                 

				}
			}

			return b;
		}
	}
}
