namespace EvbeVex {
using EvbeVex.PDF;

/// <summary>
/// Represents the elements used for the text output setting.
/// </summary>
public class PdfTextInfo {

	/// <summary>
	/// These fields are static, so a setting made through any instance applies to every instance in
	/// the process.
	/// </summary>
	static internal string fontname = "";
	static internal float fontsize = 0;
	static internal ColorType fontcolor = null;
	static internal TextAlignment textalign = TextAlignment.Auto;

	/// <summary>
	/// The constructor is internal, so only this library creates instances.
	/// </summary>
	internal PdfTextInfo() {
		}

	/// <summary>
	/// Sets or Gets the font name of the Text to be output.
	/// </summary>
	public string FontName {
		get { return fontname; }
		set { fontname = value; }
		}
	
	/// <summary>
	/// Sets or Gets the font size of the Text to be output.
	/// </summary>
	public float FontSize {
		get { return fontsize; }
		set { fontsize = value; }
		}

	/// <summary>
	/// Sets the font color of the text to be written, using a known color name.
	/// </summary>
	/// <param name="ColorName">The name of the color.<br>
	/// Values are &quot;Red&quot;, &quot;Green&quot;, &quot;Blue&quot;, &quot;Yellow&quot;,
	/// &quot;Cyan&quot;, &quot;Magenta&quot;.</br></param>
	public void FontColor(string ColorName) {
		fontcolor = new ColorType(ColorName);
		}
	
	/// <summary>
	/// Sets the font color of the text to be written, using a spercified
	/// RGB color mix.
	/// </summary>
	/// <param name="Red">Amount of Red, between 0.0 to 1.0. 
	/// <br>
	/// Values out of range will not cause an exception but will be unpredictable.</br></param>
	/// <param name="Green">Amount of green, between 0.0 to 1.0.
	/// <br>
	/// Values out of range will not cause an exception but will be unpredictable.</br></param>
	/// <param name="Blue">Amount of blue, between 0.0 to 1.0.
	/// <br>
	/// Values out of range will not cause an exception but will be unpredictable.</br></param>
	public void FontColor(float Red, float Green, float Blue) {
		// The components are not range-checked here.
		fontcolor = new ColorType(Red, Green, Blue);
		}
	}
}
