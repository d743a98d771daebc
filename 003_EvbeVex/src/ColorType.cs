using System;
using System.Globalization;

namespace EvbeVex
{
	/// <summary>
	/// An RGB colour, each part from 0 to 1, read from a CSS colour value: a name of the HTML
	/// colour set, #rgb, #rrggbb or rgb(r, g, b) with numbers or percentages. Anything else is
	/// black.
	/// </summary>
	internal class ColorType
	{
		public float r;
		public float g;
		public float b;

		static readonly string[] names = {
			"black", "000000", "silver", "c0c0c0", "gray", "808080", "grey", "808080", "white", "ffffff",
			"maroon", "800000", "red", "ff0000", "purple", "800080", "fuchsia", "ff00ff", "magenta", "ff00ff",
			"green", "008000", "lime", "00ff00", "olive", "808000", "yellow", "ffff00", "navy", "000080",
			"blue", "0000ff", "teal", "008080", "aqua", "00ffff", "cyan", "00ffff", "orange", "ffa500" };

		public ColorType(float red, float green, float blue)
		{
			r = red;
			g = green;
			b = blue;
		}

		public ColorType(string color)
		{
			string c = (color ?? "").Trim().ToLower();
			int i = Array.IndexOf(names, c);
			if (i >= 0 && i % 2 == 0) c = "#" + names[i + 1];
			try
			{
				if (c.StartsWith("#") && c.Length == 4)
				{
					c = "#" + c[1] + c[1] + c[2] + c[2] + c[3] + c[3];
				}
				if (c.StartsWith("#") && c.Length == 7)
				{
					r = Convert.ToInt32(c.Substring(1, 2), 16) / 255f;
					g = Convert.ToInt32(c.Substring(3, 2), 16) / 255f;
					b = Convert.ToInt32(c.Substring(5, 2), 16) / 255f;
				}
				else if (c.StartsWith("rgb(") && c.EndsWith(")"))
				{
					string[] parts = c.Substring(4, c.Length - 5).Split(',');
					r = Part(parts[0]);
					g = Part(parts[1]);
					b = Part(parts[2]);
				}
			}
			catch (FormatException)
			{
				r = g = b = 0;
			}
		}

		static float Part(string p)
		{
			p = p.Trim();
			if (p.EndsWith("%")) return float.Parse(p.TrimEnd('%'), CultureInfo.InvariantCulture) / 100f;
			return float.Parse(p, CultureInfo.InvariantCulture) / 255f;
		}

		/// <summary>
		/// The three parts as PDF operands, for example "1 0 0" for red.
		/// </summary>
		public string ColorAsString()
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			return r.ToString("0.###", ci) + " " + g.ToString("0.###", ci) + " " + b.ToString("0.###", ci);
		}
	}
}
