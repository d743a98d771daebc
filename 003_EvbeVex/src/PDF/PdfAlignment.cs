using System;

namespace EvbeVex.PDF
{
	/// <summary>
	/// Summary description for PdfAlignment.
	/// </summary>
	internal class PdfAlignment
	{
		/// <summary>
		/// Left is also used for any value the string constructor does not recognise.
		/// </summary>
		public TextAlignment align;
		//Align constructor
		public PdfAlignment()
		{
			this.align=TextAlignment.Left;
		}
		//ctor from align attribute
		public PdfAlignment(string attr)
		{
			// Matching ignores case; a null attribute throws here.
			switch (attr.ToLower())
			{
				case "left":this.align=TextAlignment.Left; break;
				case "right":this.align=TextAlignment.Right; break;
				case "center":this.align=TextAlignment.Center;break;
				case "justify":this.align=TextAlignment.Justify; break;
				default:this.align=TextAlignment.Left; break;
			}
		}
		//-----------------
		//PdfWord AlignedWord(PdfLine line, int WordIndex)
		//
		//return an aligned copy of the input word
		//if the alignment is "left" or the word is null, the original
		//word is returned.
		//-----------------
		public PdfWord AlignedWord(PdfLine line, int WordIndex)
		{
			PdfWord newWord;
			PdfWord input_word=(PdfWord)line.words[WordIndex];
			if (this.align==TextAlignment.Left || input_word==null) return input_word;
			float area_width=line.parent.text_format.area_width;
			float words_width=0;
			// Trailing blank words are not counted, so spaces at the end of a line do not take
			// part in right, centre or justify spacing.
			int actualwords=line.words.Count;
			for (int i=line.words.Count-1;i >= 0 ;i--)
			{
				PdfWord w= line.words[i] as PdfWord;
				// Every entry is assumed to be a non-null PdfWord; a null entry throws here.
				if (w.word.Trim()==String.Empty)
					actualwords--;
				else
					break;

			}
			for (int i=0;i< actualwords;i++)
			{
				PdfWord w= line.words[i] as PdfWord;
				words_width += w.width;
			}

			// Works on a copy, so the caller's word keeps its original x.
			newWord=new PdfWord(input_word.word);

			newWord.line=input_word.line;
			newWord.x=input_word.x;
			newWord.y=input_word.y;
			newWord.width=input_word.width;
			newWord.height=input_word.height;
			newWord.descender=input_word.descender;
			newWord.underlineposition=input_word.underlineposition;
			newWord.underlinethickness=input_word.underlinethickness;
			newWord.font_id=input_word.font_id;
			newWord.font_size=input_word.font_size;
			newWord.font_color=input_word.font_color;
			newWord.font_background_color=input_word.font_background_color;
			newWord.font_bold=input_word.font_bold;
			newWord.font_italic=input_word.font_italic;
			newWord.font_underline=input_word.font_underline;

			switch (this.align)
			{
				case TextAlignment.Right:
					// Example: area 500, words 420 means every word moves right by 80.
					newWord.x += area_width - words_width; break;
				case TextAlignment.Center:
					newWord.x += (area_width - words_width)/2; break;
				case TextAlignment.Justify:
					// The last line of a paragraph and the first word keep their x. Word k moves
					// by gap*k/(n-1): with a gap of 60 and 4 words the offsets are 0, 20, 40, 60.
					// With only one counted word n-1 is zero, so such a line keeps its x.
					if (!line.Equals(line.parent.lines[line.parent.lines.Count-1] ) && WordIndex>0 && actualwords>1)
					newWord.x +=(area_width - words_width)*WordIndex/(actualwords-1); break;

			}
			return newWord;
		}
		public PdfTableCell AlignCell(PdfTableCell cell)
		{
			// Only Right and Center move a cell; Justify returns a copy in its original place.
			if (this.align==TextAlignment.Left || cell==null) return cell;

			float area_width=cell.row.text_format.area_width;
			PdfTableCell newCell = new PdfTableCell(cell.parent);

			newCell.x = cell.x;
			newCell.y = cell.y;

			// Child nodes are shared with the source cell, not duplicated.
			for (int i=0; i < cell.childs.Count;i++)
				newCell.childs.Add(cell.childs[i]);
			newCell.width_computed = cell.width_computed;
			newCell.height_computed = cell.height_computed;
			
			for (int i=0; i < newCell.border_width.Length;i++)
				newCell.border_width[i] = cell.border_width[i];
			for (int i=0; i < newCell.border_color.Length;i++)
				newCell.border_color[i] = cell.border_color[i];
			newCell.background_color = cell.background_color;
			
			for (int i=0; i < newCell.cellpadding.Length;i++)
				newCell.cellpadding[i] = cell.cellpadding[i];
			newCell.cellspacing = cell.cellspacing;

			switch (this.align)
			{
				case TextAlignment.Right:
					// The offset comes from the width of the whole table, not of the single cell,
					// so every cell in the table moves by the same amount.
					newCell.Move(area_width - newCell.table.width_computed, 0);
					break;
				case TextAlignment.Center:
					newCell.Move((area_width - newCell.table.width_computed)/2, 0);
					break;

			}
			return newCell;
		}

	}
}
