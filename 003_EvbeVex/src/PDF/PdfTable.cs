/*
 * Lays out a table for PDF output: child rows hold cells, and a list of PdfTableColumn objects
 * gives the grid columns that cells with colspan and rowspan cover. Widths flow from cells into
 * columns (single-column cells first, then spanning cells), are summed and fitted to the table's
 * own width or the text area width, and are then summed back into each cell. Heights take the same
 * path through rows: row minimums and maximums come from single-row cells, are stretched by
 * spanning cells, fitted to the height attribute and area height, then summed into cells. Rowspans
 * are tracked by counting down a rowspan field on the shared column objects, and
 * ComputeColumnWidthMINMAX and ComputeColumnWidthSpanned put those counters back to 1 when they
 * finish, so each walk of the grid starts clean. Each later step reads values that only the
 * earlier steps fill in.
 */
using System;
using System.Collections;

namespace EvbeVex.PDF
{
	internal class PdfTable : PdfBlockContainer {
		/// <summary>
		/// Grid columns as PdfTableColumn objects, built by ComputeColumnWidthMINMAX; later passes
		/// index it by grid position, where a cell with colspan n covers n consecutive entries.
		/// </summary>
		public ArrayList columns;
		public int current_column_num;
		/// <summary>
		/// width is a target width, clamped to the area width in ComputeTableWidth; width_min is
		/// the sum of the column minimums, and width_computed is the fitted total returned by
		/// ComputeColumnsWidth.
		/// </summary>
		public float width; public float width_attribute; public float width_min; public float width_computed;
		/// <summary>
		/// height_attribute is clamped to the area height in ComputeTableHeight, and
		/// height_computed is the total returned by ComputeRowsHeight.
		/// </summary>
		public float height_attribute; public float height_computed;
		public ColorType background_color;
		public float[] border_width;
		public BorderStyle[] border_style;
		public ColorType[] border_color;
		public float[] cellpadding;
		public float cellspacing;

		/// <summary>
		/// Reports how far layout has got: 3 once a height has been computed, otherwise 2 once a
		/// width has, otherwise 1. A computed value of exactly zero counts as not done.
		/// </summary>
		public int viewstep {
			get {
				if (height_computed != 0) { return 3; }
				if (width_computed != 0) { return 2; }
				return 1;
			}
		}

		/// <summary>
		/// Strongest flag over all rows: PageBreak as soon as any row has it, otherwise Parsed if
		/// any row is Parsed, otherwise None; an empty table gives None.
		/// </summary>
		public PageBrekFlag pagebreak {
			get {
				PageBrekFlag ret = PageBrekFlag.None;
				for (int i = 0; i < childs.Count; i++) {
					PdfTableRow row = childs[i] as PdfTableRow;
					if (row.pagebreak == PageBrekFlag.PageBreak) { return PageBrekFlag.PageBreak; } 
					else if (row.pagebreak == PageBrekFlag.Parsed) { ret = PageBrekFlag.Parsed; }
				}
				return ret;
			}
		}

		/// <summary>
		/// row and col are positions in the child lists, not grid columns, so after spanning cells
		/// the col index and the grid column differ; a child that is not a cell gives null.
		/// </summary>
		public PdfTableCell Cell(int row, int col) {
			PdfTableRow trow = (PdfTableRow)childs[row];
			return trow.childs[col] as PdfTableCell;
		}

		/// <summary>
		/// Places the table at the parent's x and at the parent's y less its height, using the
		/// parent's text format and resources; the area height of that format is then reduced by
		/// the parent's height.
		/// </summary>
		public PdfTable(PdfBlockContainer parent_block) : base(parent_block.x, parent_block.y - parent_block.height, parent_block.text_format, parent_block.resources){			
			parent = parent_block;

			type = eBlockType.TableBlock;
			text_format.area_height -= parent.height;

			border_width = new float[] { 0, 0, 0, 0 };
			border_style = new BorderStyle[] { BorderStyle.Solid, BorderStyle.Solid, BorderStyle.Solid, BorderStyle.Solid };
			border_color = new ColorType[] { new ColorType(0, 0, 0), new ColorType(0, 0, 0), new ColorType(0, 0, 0), new ColorType(0, 0, 0) };
			cellpadding = new float[] { 0, 0, 0, 0 };
			cellspacing = 0;

			columns = new ArrayList();
			current_column_num = 0;
			width_attribute = 0; width = 0; width_min = 0; width_computed = 0;
			height_attribute = 0; height = 0; height_computed = 0;
			background_color = null;
		}

		/// <summary>
		/// First width pass. It places every cell on the grid, adding columns when a cell reaches
		/// past the end, and raises each column's width_attribute, width, width_min and width_max
		/// to the largest value among the single-column cells in it. Cells with colspan above 1
		/// only mark their columns here.
		/// </summary>
		public void ComputeColumnWidthMINMAX() {
			for (int row = 0; row < childs.Count; row++) {
				if (childs[row] is PdfTableRow) {
					int col = 0;
					for (int cell = 0; cell < ((PdfTableRow)childs[row]).childs.Count; cell++) {
						if (((PdfTableRow)childs[row]).childs[cell] is PdfTableCell) {
							PdfTableCell tablecell = (PdfTableCell)((PdfTableRow)childs[row]).childs[cell];

							// Columns still covered by a rowspan from an earlier row are skipped.
							// Each pass counts their remaining span down by one, so the cell lands
							// in the first free column. Columns are added after this, where it lands.
							if (row > 0) {
								// When col runs past the last column the indexer throws and the
								// empty catch ends the skip, leaving col where it stopped.
								// Example: a cell with rowspan 3 sets its column to 3; the next
								// row's skip lowers it to 2 and moves on, the row after lowers it
								// to 1, and the fourth row places a cell there again.
								try {
									for ( ; ((PdfTableColumn)columns[col]).rowspan > 1; col++) {
										((PdfTableColumn)columns[col]).rowspan--;
									}
								}
								catch { }
							}

							// col never exceeds columns.Count, so appending colspan new columns
							// always gives room for the whole cell.
							if ((col + tablecell.colspan) > columns.Count) {
								for (int i = 0; i < tablecell.colspan; i++) {
									try {
										columns.Add(new PdfTableColumn());
									}
									catch { }
								}
							}

							// The covered columns take the cell's rowspan, so a rowspan of 1 also
							// replaces any count left in them.
							for (int i = 0; i < tablecell.colspan; i++) {
								try {
									PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
									tablecolum.rowspan = tablecell.rowspan;
								}
								catch { }
							}

							// Only single-column cells set column widths directly; each value is a
							// running maximum, so a column ends at its widest cell.
							if (tablecell.colspan == 1) {
								PdfTableColumn tc = (PdfTableColumn)columns[col];
								if (tablecell.width_attribute > tc.width_attribute) { tc.width_attribute = tablecell.width_attribute; }
								if (tablecell.width > tc.width) { tc.width = tablecell.width; }
								if (tablecell.width_min > tc.width_min) { tc.width_min = tablecell.width_min; }
								if (tablecell.width_max > tc.width_max) { tc.width_max = tablecell.width_max; }
							}

							col = col + tablecell.colspan;
						}
					}
					// Columns to the right of a row's last cell are never reached by the skip
					// loop, so spans still running there are counted down here to stay in step
					// with the rows.
					if (col < columns.Count) {
						for (int i = col; i < columns.Count; i++) {
							PdfTableColumn tablecolum = (PdfTableColumn)columns[i];
							if (tablecolum.rowspan > 1) {
								tablecolum.rowspan--;
							}
						}
					}
				}
			}
			foreach (PdfTableColumn tablecolum in columns) {
				tablecolum.rowspan = 1;
			}
		}

		/// <summary>
		/// Second width pass. It walks the grid the same way and widens the columns under each cell
		/// with colspan above 1 until their sums reach the cell's minimum, width and maximum. It
		/// indexes columns outside any try, so the list must already have been built by
		/// ComputeColumnWidthMINMAX.
		/// </summary>
		public void ComputeColumnWidthSpanned() {
			for (int row = 0; row < childs.Count; row++) {
				if (childs[row] is PdfTableRow) {
					int col = 0;
					for (int cell = 0; cell < ((PdfTableRow)childs[row]).childs.Count; cell++) {
						if (((PdfTableRow)childs[row]).childs[cell] is PdfTableCell) {
							PdfTableCell tablecell = (PdfTableCell)((PdfTableRow)childs[row]).childs[cell];

							if (row > 0) {
								try {
									for (; ((PdfTableColumn)columns[col]).rowspan > 1; col++) {
										((PdfTableColumn)columns[col]).rowspan--;
									}
								}
								catch { }
							}
							for (int i = 0; i < tablecell.colspan; i++) {
								try {
									PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
									tablecolum.rowspan = tablecell.rowspan;
								}
								catch { }
							}

							if (tablecell.colspan > 1) {
								float column_width = 0;
								float column_width_min = 0;
								float column_width_max = 0;
								for (int i = 0; i < tablecell.colspan; i++) {
									PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
									column_width += tablecolum.width;
									column_width_min += tablecolum.width_min;
									column_width_max += tablecolum.width_max;
								}

								if (tablecell.width_min > column_width_min) {
									// When the cell's minimum is above the columns' widths, the
									// widths grow in proportion to themselves, so their sum rises
									// by exactly the gap. Example: widths 30 and 10 under a cell
									// with width_min 60 give a difference of 20, and the columns
									// become 45 and 15.
									if (tablecell.width_min > column_width) {
										float difference = tablecell.width_min - column_width;
										for (int i = 0; i < tablecell.colspan; i++) {
											try {
												PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
												tablecolum.width = tablecolum.width + (tablecolum.width * difference / column_width);
											}
											catch { }
										}
									}
									else {
										// Otherwise the widths already cover the cell, and only
										// the minimums rise, each in proportion to its own
										// minimum.
										float difference = tablecell.width_min - column_width_min;
										for (int i = 0; i < tablecell.colspan; i++) {
											try {
												PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
												tablecolum.width_min = tablecolum.width_min + (tablecolum.width_min * difference / column_width_min);
											}
											catch { }
										}
									}
								}
								// The widths may have changed above, so their sum is taken again;
								// the minimum sum is not recomputed.
								column_width = 0;
								for (int i = 0; i < tablecell.colspan; i++) {
									PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
									column_width += tablecolum.width;
								}

								// The cell's preferred width is spread the same proportional way,
								// but only when it is above both sums.
								if (tablecell.width > column_width_min) {
									if (tablecell.width > column_width) {
										float difference = tablecell.width - column_width;
										for (int i = 0; i < tablecell.colspan; i++) {
											try {
												PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
												tablecolum.width = tablecolum.width + (tablecolum.width * difference / column_width);
											}
											catch { }
										}
									}
								}

								// Maximums grow only when the cell's maximum is above the minimum,
								// width and maximum sums, each in proportion to its own maximum.
								if (tablecell.width_max > column_width_min) {
									if (tablecell.width_max > column_width) {
										if (tablecell.width_max > column_width_max) {
											float difference = tablecell.width_max - column_width_max;
											for (int i = 0; i < tablecell.colspan; i++) {
												try {
													PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
													tablecolum.width_max = tablecolum.width_max + (tablecolum.width_max * difference / column_width_max);
												}
												catch { }
											}
										}
									}
								}

								// Raises each spanned column's maximum to at least its minimum and
								// its width, so later fitting sees min and width no larger than
								// max.
								for (int i = 0; i < tablecell.colspan; i++) {
									try {
										PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
										if (tablecolum.width_min > tablecolum.width_max) { tablecolum.width_max = tablecolum.width_min; }
										if (tablecolum.width > tablecolum.width_max) { tablecolum.width_max = tablecolum.width; }
									}
									catch { }
								}
							}

							col = col + tablecell.colspan;
						}
					}

					if (col < columns.Count) {
						for (int i = col; i < columns.Count; i++) {
							PdfTableColumn tablecolum = (PdfTableColumn)columns[i];
							if (tablecolum.rowspan > 1) {
								tablecolum.rowspan--;
							}
						}
					}
				}
			}
			foreach (PdfTableColumn tablecolum in columns) {
				tablecolum.rowspan = 1;
			}
		}

		/// <summary>
		/// Picks how columns are sized by comparing the sums of column minimums, widths and
		/// maximums with a target. The target is the table's own width, clamped to the area width,
		/// when that is positive, and the area width otherwise. Minimums are used when even they do
		/// not fit; otherwise the widths shrink or grow by the gap to the target.
		/// </summary>
		public void ComputeTableWidth() {
			float column_width = 0;
			float column_width_min = 0;
			float column_width_max = 0;
			for (int i = 0; i < columns.Count; i++) {
				column_width += ((PdfTableColumn)columns[i]).width;
				column_width_min += ((PdfTableColumn)columns[i]).width_min;
				column_width_max += ((PdfTableColumn)columns[i]).width_max;
			}
			width_min = column_width_min;

			if (width > 0) {
				if (width > text_format.area_width) {
					width = text_format.area_width;
				}
				// Example with width 400: minimums of 450 give the minimum widths; minimums 300
				// with widths 500 shrink by 100; widths 350 grow by 50; widths of exactly 400 pass
				// a difference of zero, which copies the widths.
				if (column_width_min >= width) {
					width_computed = ComputeColumnsWidth("min", 0);
					return;
				}
				else if (column_width > width) {
					width_computed = ComputeColumnsWidth("width", -(column_width - width));
					return;
				}
				else {
					width_computed = ComputeColumnsWidth("width", width - column_width);
					return;
				}
			}
			else {
				if (column_width_min >= text_format.area_width) {
					width_computed = ComputeColumnsWidth("min", 0);
					return;
				}
				else if (column_width > text_format.area_width) {
					width_computed = ComputeColumnsWidth("width", -(column_width - text_format.area_width));
					return;
				}
				else if (column_width_max >= text_format.area_width) {
					width_computed = ComputeColumnsWidth("width", text_format.area_width - column_width);
					return;
				}
				else {
					width_computed = ComputeColumnsWidth("max", 0);					
				}
			}
		}

		/// <summary>
		/// Sets each column's width_computed by mode ("min", "max" or "width", compared without
		/// case) and returns the sum it adds up. In "width" mode a positive difference is added and
		/// a negative one removed, in proportion to the column widths. Any other mode leaves the
		/// columns alone apart from the final fill.
		/// </summary>
		public float ComputeColumnsWidth(string wich_width, float difference) {
			float sum = 0;
			if (wich_width.ToLower() == "min") {
				for (int col = 0; col < columns.Count; col++) {
					PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
					tablecolumn.width_computed = tablecolumn.width_min;
					sum = sum + tablecolumn.width_computed;
				}
			}
			if (wich_width.ToLower() == "max") {
				for (int col = 0;col < columns.Count; col++) {
					PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
					tablecolumn.width_computed = tablecolumn.width_max;
					sum = sum + tablecolumn.width_computed;
				}
			}
			if (wich_width.ToLower() == "width") {
				if (difference == 0) {
					for (int col = 0; col < columns.Count; col++) {
						PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
						tablecolumn.width_computed = tablecolumn.width;
						sum = sum + tablecolumn.width_computed;
					}
				}
				if (difference > 0) { // horde la largeur de la table
					// viser le largeur total des cellules n'ayant pas un attribut width, le difference est reparti sur ces celulles
					float tota_width = 0;
					// Stretchable columns have no width attribute and a maximum that differs from
					// their minimum; only they share the gap. Example: stretchable widths 50 and
					// 150 with a gap of 100 become 75 and 225, while other columns keep their
					// current width_computed.
					for (int col = 0; col < columns.Count; col++) {
						PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
						if ((tablecolumn.width_attribute == 0) && (tablecolumn.width_max != tablecolumn.width_min)) {
							tota_width += tablecolumn.width;
						}
					}
					if (tota_width > 0) {
						for (int col = 0; col < columns.Count; col++) {
							PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
							float increment = tablecolumn.width * difference / tota_width;
							if ((tablecolumn.width_attribute == 0) && (tablecolumn.width_max != tablecolumn.width_min)) {
								tablecolumn.width_computed = tablecolumn.width + increment;
							}
							sum = sum + tablecolumn.width_computed;
						}
					}
					else {
						// With no stretchable column, every column shares the gap in proportion to
						// its width.
						for (int col = 0; col < columns.Count; col++) {
							PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
							tota_width += tablecolumn.width;
						}
						for (int col = 0; col < columns.Count; col++) {
							PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
							float increment = tablecolumn.width * difference / tota_width;
							tablecolumn.width_computed = tablecolumn.width + increment;
							sum = sum + tablecolumn.width_computed;
						}
					}
				}
				if (difference< 0) {
					// viser le largeur total des cellule n'ayant pas un attribut width auguementable de la dif
					while (difference < 0) {
						// Each round shares the remaining excess over the shrinkable columns in
						// proportion to their widths. A column that would drop below its minimum
						// stops at it, and the share it could not take is carried into
						// reemploi_difference for the next round. The loop ends when a round
						// carries nothing, which also happens when no column can shrink.
						float reemploi_difference = 0;
						float tota_width = 0;
						for (int col = 0; col < columns.Count; col++) {
							PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
							if ((tablecolumn.width_attribute == 0) && (tablecolumn.width > tablecolumn.width_min)) {
								tota_width += tablecolumn.width;
							}
						}
						if (tota_width > 0) {
							for (int col = 0; col < columns.Count; col++) {
								PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
								float decrement = tablecolumn.width * difference / tota_width;
								if ((tablecolumn.width_attribute == 0) && (tablecolumn.width > tablecolumn.width_min)) {
									// A column shrunk in an earlier round is counted once, at its new width.
									sum = sum - tablecolumn.width_computed;
									float allowed_difference = tablecolumn.width - tablecolumn.width_min;
									// Example: two columns of width 100 with minimums 90 and 20
									// and a difference of -40 each get -20. The first stops at 90
									// and carries -10, the second goes to 80, and the next round
									// takes the -10 from the second alone, ending at 90 and 70.
									if (allowed_difference >= Math.Abs(decrement)) {
										tablecolumn.width_computed = tablecolumn.width + decrement;
										// The shrunk value is also written to width, so the next
										// round measures from it and the shrinkable test sees the
										// room that is left.
										tablecolumn.width = tablecolumn.width_computed;
									}
									else {
										reemploi_difference += decrement + allowed_difference;
										tablecolumn.width_computed = tablecolumn.width_min;
										tablecolumn.width = tablecolumn.width_computed;
									}
									sum = sum + tablecolumn.width_computed;
								}
							}
							difference = reemploi_difference;
						}
						else {
							// When only columns with a width attribute can still shrink, they take
							// the excess by the same rules.
							for (int col = 0; col < columns.Count; col++) {
								PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
								if (tablecolumn.width > tablecolumn.width_min) {
									tota_width += tablecolumn.width;
								}
							}
							for (int col = 0; col < columns.Count; col++) {
								PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
								float decrement = tablecolumn.width * difference / tota_width;
								if (tablecolumn.width > tablecolumn.width_min) {
									sum = sum - tablecolumn.width_computed;
									float allowed_difference = tablecolumn.width - tablecolumn.width_min;
									if (allowed_difference >= Math.Abs(decrement)) {
										tablecolumn.width_computed = tablecolumn.width + decrement;
										tablecolumn.width = tablecolumn.width_computed;
									}
									else {
										reemploi_difference += decrement + allowed_difference;
										tablecolumn.width_computed = tablecolumn.width_min;
										tablecolumn.width = tablecolumn.width_computed;
									}
									sum = sum + tablecolumn.width_computed;
								}
							}
							difference = reemploi_difference;
						}
					}
				}
			}
			// A column that no mode set, whose width_computed is still zero, falls back to its
			// plain width.
			for (int col = 0; col < columns.Count; col++) {
				PdfTableColumn tablecolumn = ((PdfTableColumn)columns[col]);
				if (tablecolumn.width_computed == 0) { tablecolumn.width_computed = tablecolumn.width; }
			}
			return sum;
		}


		/// <summary>
		/// Walks the grid with the same rowspan skipping and gives each cell the sum of
		/// width_computed over the columns it spans. The sum is added to the cell's existing
		/// width_computed rather than replacing it, and the empty catch drops spans that run past
		/// the last column.
		/// </summary>
		public void ComputeCellsWidth() {
			for (int row = 0;row < childs.Count; row++) {
				if (childs[row] is PdfTableRow) {
					int col = 0;
					for(int cell = 0;cell < ((PdfTableRow)childs[row]).childs.Count;cell++) {
						if (((PdfTableRow)childs[row]).childs[cell] is PdfTableCell) {
							PdfTableCell tablecell = (PdfTableCell)((PdfTableRow)childs[row]).childs[cell];


							if (row > 0) {
								try {
									for ( ; ((PdfTableColumn)columns[col]).rowspan > 1; col++) {
										((PdfTableColumn)columns[col]).rowspan--;
									}
								}
								catch { }
							}

							for (int i = 0; i < tablecell.colspan; i++) {
								try {
									PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
									tablecolum.rowspan = tablecell.rowspan;
								}
								catch { }
							}

							for (int i = 0; i < tablecell.colspan; i++) {
								try {
									PdfTableColumn tablecolum = (PdfTableColumn)columns[col + i];
									tablecell.width_computed = tablecell.width_computed + tablecolum.width_computed;
								}
								catch { }
							}
							col = col + tablecell.colspan;
						}
					}

					if (col < columns.Count) {
						for (int i = col;i < columns.Count; i++) {
							PdfTableColumn tablecolum = ((PdfTableColumn)columns[i]);
							if (tablecolum.rowspan > 1) { 
								tablecolum.rowspan--;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For single-row cells only, raises each row's height, height_max and height_attribute to
		/// the largest cell value, then lifts height_max to at least the height attribute. Cells
		/// with rowspan above 1 are left to ComputeRowHeightSpanned.
		/// </summary>
		public void ComputeRowHeightMINMAX() {
			for (int row = 0;row < childs.Count; row++) {
				if (childs[row] is PdfTableRow) {
					PdfTableRow tablerow = (PdfTableRow)childs[row];
					for (int cell = 0;cell < tablerow.childs.Count; cell++) {
						if (tablerow.childs[cell] is PdfTableCell) {
							PdfTableCell tablecell = (PdfTableCell)tablerow.childs[cell];
							if (tablecell.rowspan == 1) {
								if (tablecell.height > tablerow.height) { tablerow.height = tablecell.height; }
								if (tablecell.height_max > tablerow.height_max) { tablerow.height_max = tablecell.height_max; }
								if (tablecell.height_attribute > tablerow.height_attribute) { tablerow.height_attribute = tablecell.height_attribute; }
								if (tablerow.height_attribute > tablerow.height_max) { tablerow.height_max = tablerow.height_attribute; }
							}
						}
					}
					// A row with no measured height gets 11, which also keeps the row height sums
					// in ComputeRowHeightSpanned above zero.
					if (tablerow.height == 0) { tablerow.height = 11; }
				}
			
			}
		}

		/// <summary>
		/// For each cell that spans several rows, sums those rows' heights and maximums, and when
		/// the cell needs more, grows them in proportion so their sums reach the cell's values.
		/// Example: rows of 20 and 30 under a cell 80 high become 32 and 48. The empty catch leaves
		/// out rows past the end of the table.
		/// </summary>
		public void ComputeRowHeightSpanned() {
			for (int row = 0;row < childs.Count; row++) {
				if (childs[row] is PdfTableRow) {
					PdfTableRow tablerow = (PdfTableRow)childs[row];
					for (int cell = 0;cell < tablerow.childs.Count; cell++) {
						if (tablerow.childs[cell] is PdfTableCell) {
							PdfTableCell tablecell = (PdfTableCell)tablerow.childs[cell];
							if (tablecell.rowspan > 1) { 
								float row_height = 0;
								float row_height_max = 0;
								for (int i = 0; i < tablecell.rowspan; i++) {
									try {
										PdfTableRow tablerowspan = (PdfTableRow)childs[row + i];
										row_height += tablerowspan.height;
										row_height_max += tablerowspan.height_max;
									}
									catch { }
								}
								if (tablecell.height > row_height) {
									float difference = tablecell.height - row_height;
									for (int i = 0; i <tablecell.rowspan; i++) {
										try {
											PdfTableRow tablerowspan = (PdfTableRow)childs[row + i];
											tablerowspan.height = tablerowspan.height + (tablerowspan.height * difference / row_height);
										}
										catch { }
									}
								}

								if (tablecell.height_max > row_height_max) {
									float difference = tablecell.height_max - row_height_max;
									for (int i = 0; i < tablecell.rowspan; i++) {
										try {
											PdfTableRow tablerowspan = (PdfTableRow)childs[row + i];
											// Rows with no max height yet share it by their heights.
											tablerowspan.height_max = tablerowspan.height_max + (row_height_max > 0 ? tablerowspan.height_max * difference / row_height_max : tablerowspan.height * difference / row_height);
										}
										catch { }
									}
								}
							}
						}
					}
				}			
			}
			foreach (PdfTableColumn tablecolum in columns) {				
				tablecolum.rowspan = 1;
			}
		}

		/// <summary>
		/// Fits the rows to the table. The height attribute and the sum of row maximums are both
		/// clamped to the area height; when the attribute is larger, the rows stretch by the gap,
		/// otherwise each row takes its maximum. Example: an attribute of 200 with maximums summing
		/// to 150 stretches the rows by 50; with an area height of 120, both clamp to 120 and the
		/// rows keep their maximums.
		/// </summary>
		public void ComputeTableHeight() {
			float total_row_height = 0;
			float total_row_height_max = 0;
			for (int row = 0; row < childs.Count; row++) {
				total_row_height += ((PdfTableRow)childs[row]).height;
				total_row_height_max += ((PdfTableRow)childs[row]).height_max;
			}			

			if (height_attribute > text_format.area_height) {
				height_attribute = text_format.area_height;
			}
			if (total_row_height_max > text_format.area_height) {
				total_row_height_max = text_format.area_height;
			}

			if (height_attribute > 0) {
				if (total_row_height_max >= height_attribute) {
					height_computed = ComputeRowsHeight("max", 0);
				}
				else {
					height_computed = ComputeRowsHeight("max", height_attribute - total_row_height_max);
				}
			}
			else {
				height_computed = ComputeRowsHeight("max", 0);
			}
		}

		/// <summary>
		/// Only the "max" mode is handled. Rows take height_max, and a positive difference is
		/// shared over rows without a height attribute in proportion to height_max, or over all
		/// rows when every row has one. Example: unattributed rows with maximums 30 and 50 share 40
		/// as 15 and 25, ending at 45 and 75.
		/// </summary>
		public float ComputeRowsHeight(string wich_height, float difference) {
			float sum = 0;
			if (wich_height.ToLower() == "max") {
				if (difference == 0) {
					for (int row = 0; row < childs.Count; row++) {
						PdfTableRow tablerow = ((PdfTableRow)childs[row]);
						tablerow.height_computed = tablerow.height_max;
						sum = sum + tablerow.height_computed;
					}
				}
				if (difference > 0) {
					float tota_height = 0;
					for (int row = 0; row < childs.Count; row++) {
						PdfTableRow tablerow = ((PdfTableRow)childs[row]);
						if (tablerow.height_attribute == 0) {
							tota_height += tablerow.height_max;
						}
					}
					if (tota_height > 0) {
						for (int row = 0; row < childs.Count; row++) {
							PdfTableRow tablerow = ((PdfTableRow)childs[row]);
							float increment = tablerow.height_max * difference / tota_height;
							if (tablerow.height_attribute == 0) {
								tablerow.height_computed = tablerow.height_max + increment;
							}
							sum = sum + tablerow.height_computed;
						}
					}
					else {
						for (int row = 0; row < childs.Count; row++) {
							PdfTableRow tablerow = ((PdfTableRow)childs[row]);
							tota_height += tablerow.height_max;
						}
						for (int row = 0; row < childs.Count; row++) {
							PdfTableRow tablerow = ((PdfTableRow)childs[row]);
							float increment = tablerow.height_max * difference / tota_height;
							tablerow.height_computed = tablerow.height_max + increment;
							sum = sum + tablerow.height_computed;
						}
					}
				}
			}
			// A row that no step set, such as a row with a height attribute during stretching,
			// falls back to its maximum.
			for (int row = 0; row < childs.Count; row++) {
				PdfTableRow tablerow = ((PdfTableRow)childs[row]);
				if (tablerow.height_computed == 0) { tablerow.height_computed = tablerow.height_max; }
			}
			return sum;
		}


		/// <summary>
		/// Gives each cell the sum of height_computed over the rows it spans, added to its existing
		/// value, so it reads the row values that ComputeRowsHeight sets. The empty catch drops
		/// spans that run past the last row.
		/// </summary>
		public void ComputeCellsHeight() {
			for (int row = 0;row < childs.Count; row++) {
				if (childs[row] is PdfTableRow) {
					PdfTableRow tablerow = (PdfTableRow)childs[row];
					for (int cell = 0;cell < tablerow.childs.Count; cell++) {
						if (tablerow.childs[cell] is PdfTableCell) {
							PdfTableCell tablecell = (PdfTableCell)tablerow.childs[cell];
							for (int i = 0;i < tablecell.rowspan; i++) {
								try {
									PdfTableRow tablerowspan = (PdfTableRow)childs[row + i];
									tablecell.height_computed = tablecell.height_computed + tablerowspan.height_computed;
								}
								catch { }
							}
						}
					}
				}				
			}
		}
	}
}
