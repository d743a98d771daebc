namespace EvbeVex.PDF {
/// <summary>
/// Represents the table column. Stores the information of the table column.
/// </summary>
internal class PdfTableColumn {

	// variables

	public static float COLUMN_WIDTH_MIN = 1.0f;
	public float width_attribute;
	public float width;
	public float width_min;
	public float width_max;
	public float width_computed;
	public int rowspan;

	// functions

	/// <summary>
	/// The constructor of PdfTableColumn class.
	/// </summary>
	public PdfTableColumn() {
		width_attribute = 0;
		// Widths start at COLUMN_WIDTH_MIN, which is static and mutable, so changing it affects
		// every column created afterwards.
		width = COLUMN_WIDTH_MIN;
		width_min = COLUMN_WIDTH_MIN;
		width_max = COLUMN_WIDTH_MIN;
		width_computed = 0;
		rowspan = 1;
		}
	}
}
