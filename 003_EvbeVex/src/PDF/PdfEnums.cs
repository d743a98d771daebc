/*
 * Shared enumerations for the PDF layout code: border styles, compression strategy, page-break
 * state, object and block kinds, text alignment and where a new word goes, plus a progress
 * callback taking a part and a total.
 */
using System;

namespace EvbeVex.PDF
{
	internal enum BorderStyle
	{
		None = 0,
		Hidden = 1,
		Dotted = 2,
		Dashed = 3,
		Solid = 4,
		Double = 5,
		Groove = 6,
		Ridge = 7,
		Inset = 8,
		Outset = 9
	}

	internal enum DeflateStrategy
	{
		Default = 0,
		Filtered = 1,
		HuffmanOnly = 2
	}

	/// <summary>
	/// PdfTableRow.pagebreak combines these over its cells, with PageBreak taking priority over
	/// Parsed and Parsed over None.
	/// </summary>
	internal enum PageBrekFlag
	{
		None = 0,
		Parsed = 1,
		PageBreak = 2
	}

	internal enum PdfObjectType
	{
		UnKnown = 0,
		Stream = 1,
		Page = 2,
		Other = 3
	}

	internal delegate void ProgressDelegate(int part, int total);

	internal enum TextAlignment
	{
		Auto = 0,
		Left = 1,
		Right = 2,
		Center = 3,
		Justify = 4
	}

	internal enum eBlockType
	{
		MainBlock = 0,
		TextBlock = 1,
		ListBlock = 2,
		ListItemBlock = 3,
		ListLabelBlock = 4,
		ListBodyBlock = 5,
		TableBlock = 6,
		RowBlock = 7,
		CellBlock = 8
	}

	internal enum eNewWordPlace
	{
		LongWord = 0,
		ThisLine = 1,
		NewLine = 2,
		NewPage = 3
	}

	internal enum ePdfObjectType
	{
		Custom = 0,
		Catalog = 1,
		Outlines = 2,
		Pages = 3,
		Page = 4,
		Font = 5,
		Color = 6,
		Stream = 7,
		Resources = 8,
		Image = 9,
		Annot = 10,
		Info = 11
	}
}
