using System;
using System.Collections;

namespace EvbeVex.HTML {

/// <summary>
/// The HtmlCssStyles class is used to hold the contents of the 
/// style sheets in an HTML source. It is also where the style sheets
/// are stored internally not in the HTML source.
/// </summary>
internal partial class HtmlCssStyles {

	// variables

	/// The ArrayList that holds all the cascading style sheets.
	public ArrayList styles;

	// functions

	/// <summary>
	/// Constructor for the HtmlCssStyles class.
	/// </summary>
	public HtmlCssStyles() {
		styles = new ArrayList();
	}

	/// <summary>
	/// Searches through the styles for the style name given as the parameter.
	/// Returns the StyleRecord when found.
	/// </summary>
	/// <param name="style_name">The name of the style that you are searching for.</param>
	/// <returns>The style record of the found style if any.</returns>
	public StyleRecord StyleSearch(string style_name) {

		if ( styles.Count > 0 ) {
			for ( int	i=0; i<styles.Count; i++ ) {
				// Only the search name is lowercased, so a selector stored with capitals never
				// matches. The first match wins, and a null style_name throws.
				if ( ((StyleRecord) styles[i]).selector == style_name.ToLower() ) {
					return ((StyleRecord) styles[i]);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Dispatches the style current to the current tag.
	/// </summary>
	/// <param name="htmlnode">The HtmlCustomNode to collect style information from.</param>
	/// <param name="fotree">The FoTreeManager to dispatch the style information to.</param>
	public void StyleDispatchForStyle(
		HtmlCustomNode htmlnode, 
		EvbeVex.FO.FoTreeManager fotree)
	{
	// htmlnode must be an HtmlTagNode, otherwise the cast throws.
	for(int a=0; a<((HtmlTagNode)htmlnode).Attributes.Count; a++ ) {
			AttributeClass attr = ((AttributeClass)((HtmlTagNode)htmlnode).Attributes[a]);

			if ( attr.name.ToLower() == "style" ) {
				HtmlCssReader Reader = new HtmlCssReader();
				Reader.ReadCssString(attr.value);

				// A fresh collection is used so the inline style does not leak into the shared
				// styles.
				HtmlCssStyles cssStyles = new HtmlCssStyles();
				// The selector is built from the node id, so it is unique to this node, for
				// example "dd_style12" for id 12.
				string selector = "dd_style" + htmlnode.id.ToString();
				cssStyles.styles.Add(new StyleRecord(selector));

				// The record with this selector is added before CollectStyles runs.
				Reader.CollectStyles(cssStyles);

				cssStyles.StyleDispatch(selector, fotree);
				} // if
			} // for
	}

	/// <summary>
	/// Dispatches any style that matches the tag name to 
	/// the current node in the FoTree
	/// </summary>
	/// <param name="htmlnode">The HtmlCustomNode to collect style information from.</param>
	/// <param name="fotree">The FoTreeManager to dispatch the style information to.</param>
	public void StyleDispatchForTag(
		HtmlCustomNode htmlnode, 
		EvbeVex.FO.FoTreeManager fotree)
	{
		StyleDispatch(htmlnode.name, fotree);
	}

	/// <summary>
	/// Dispatches any style that matches the class attribute to 
	/// the current node in the FoTree
	/// </summary>
	/// <param name="htmlnode">The HtmlCustomNode to collect style information from.</param>
	/// <param name="fotree">The FoTreeManager to dispatch the style information to.</param>
	public void StyleDispatchForClass(
		HtmlCustomNode htmlnode, 
		EvbeVex.FO.FoTreeManager fotree)
	{
		for(int a=0; a<((HtmlTagNode)htmlnode).Attributes.Count; a++ ) {
			AttributeClass attr = (AttributeClass)((HtmlTagNode)htmlnode).Attributes[a];
			// The attribute name is compared case-insensitively. The whole value is passed as one
			// selector, so "a b" is looked up as a single name.
			if ( attr.name.ToLower() == "class" ) {
				StyleDispatch(attr.value, fotree);
				}
			}
		}
	}
}
