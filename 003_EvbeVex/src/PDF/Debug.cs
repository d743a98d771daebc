/*
 * Produces PDF operators that stroke a rectangle outline between q and Q, so the colour and line
 * width set inside stay local; numbers use invariant-culture formatting with a dot.
 */
using System.Globalization;

namespace EvbeVex.PDF {
	class Debug {

		public static string Rect (float x1, float y1, float w, float h) {
			string str = "";
		
			str = str + "q ";
			str = str + ".8 .8 .8 RG .5 w 0 J ";
			str = str + x1.ToString("#.00", new CultureInfo("")) + " " + y1.ToString("#.00", new CultureInfo("")) + " ";
			str = str + w.ToString("#.00", new CultureInfo("")) + " " + h.ToString("#.00", new CultureInfo("")) + " re ";
			str = str + "S Q\n";			
			return str;
		}

		public static string Rect(float x1, float y1, float w, float h, PdfBlock block) {
			string str = "";

			str = str + "q ";
			// Only the two named block types get a stroke colour here; any other type keeps
			// whatever colour is current.
			switch (block.GetType().Name) {
				case "PdfBlockContainer":
					str = str + ".7 .7 .9 RG 1 w 0 J ";
					break;
				case "PdfBlockLine":
					str = str + ".7 .9 .7 RG .5 w 0 J ";
					break;
			}
			
			str = str + x1.ToString("#.00", new CultureInfo("")) + " " + y1.ToString("#.00", new CultureInfo("")) + " ";
			str = str + w.ToString("#.00", new CultureInfo("")) + " " + h.ToString("#.00", new CultureInfo("")) + " re ";
			str = str + "S Q\n";
			return str;
		}

		public static string Rect(PdfBlock block) {
			// Height is negated so the rectangle runs downward from the block's y.
			return Rect(block.x, block.y, block.text_format.area_width, -block.height, block);
		}
	}
}
