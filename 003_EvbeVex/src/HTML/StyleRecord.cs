using System.Collections;

namespace EvbeVex.HTML {
/// <summary>
/// StyleRecord is used to hold style data found as an attribute or as a cascading
/// style sheet in an HTML file. It includes a list of properities, the style selector applied to,
/// and all the property/value pairs associated with this style.
/// </summary>
internal class StyleRecord {

	// variables

	/// The property names for this style.
	public ArrayList	property_names;

	/// The property values for this style.
	public ArrayList	property_values;

	/// The selector to apply this style to.
	public string		selector;

	// functions

	/// <summary>
	/// The constructor for the StyleRecord class.
	/// </summary>
	public StyleRecord() {
		// property_names and property_values are parallel lists, and NewProperty keeps a name and
		// its value at the same index.
		selector = "";
		property_names = new ArrayList();
		property_values = new ArrayList();
	}

	/// <summary>
	/// Constructor for the StyleRecord class. Takes one parameter
	/// that is the style selector used to apply the style.
	/// </summary>
	/// <param name="style_selector">The style selector used to apply the style.</param>
	public StyleRecord(string style_selector) {
		selector = style_selector;
		property_names = new ArrayList();
		property_values = new ArrayList();
	}

	/// <summary>
	/// Constructor for the StyleRecord class. Takes two parameters.
	/// The first is the style selector and the second is the HtmlCssStyles
	/// that the created record will be added to.
	/// </summary>
	/// <param name="style_selector">The style selector used to apply the style.</param>
	/// <param name="CssStyles">The style sheet this style record will be added to.</param>
	public StyleRecord(string style_selector, HtmlCssStyles CssStyles) {
		selector = style_selector;
		property_names = new ArrayList();
		property_values = new ArrayList();
		// This overload registers the new record in CssStyles, so CssStyles must not be null.
		CssStyles.styles.Add(this);
	}

	/// <summary>
	/// Adds a new property to this style record.
	/// </summary>
	/// <param name="attr_name">The name of the property to add.</param>
	/// <param name="attr_value">The value of the property to add.</param>
	public void NewProperty(string attr_name, string attr_value) {
		// Duplicate names are not merged. Both entries are kept in insertion order.
		property_names.Add(attr_name);
		property_values.Add(attr_value);
	}

}
}
