namespace EvbeVex.PDF
{
	/// <summary>
	/// The index of each side in the border and padding arrays of tables, rows and cells.
	/// </summary>
	internal enum BorderWidth
	{
		Top = 0,
		Right = 1,
		Bottom = 2,
		Left = 3
	}
}
