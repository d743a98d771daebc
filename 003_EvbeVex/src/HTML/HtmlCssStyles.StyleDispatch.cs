using EvbeVex.FO;

namespace EvbeVex.HTML {

internal partial class HtmlCssStyles {

	/// <summary>
	/// Gives the properties of the style with the selector to the current node of the FO tree, as
	/// the attributes FoToPdf reads. Font, colour and text properties go to the node itself; the
	/// properties of a block go to its fo:block when the node is the fo:inline made with it.
	/// </summary>
	/// <param name="selector">The selector of the style, a tag name, class name or inline-style key.</param>
	/// <param name="fotree">The FoTreeManager whose marker receives the attributes.</param>
	public void StyleDispatch(string selector, FoTreeManager fotree) {
		StyleRecord style = StyleSearch(selector);
		if ( style == null ) return;

		FoTagNode node = fotree.marker;
		FoTagNode block = node;
		if ( node.name == "fo:inline" && node.parent is FoTagNode && node.parent.name == "fo:block" && ((FoTagNode)node.parent).Childs.Count == 1 )
			block = (FoTagNode)node.parent;

		for ( int i=0; i<style.property_names.Count; i++ ) {
			string n = (string)style.property_names[i];
			string v = ((string)style.property_values[i]).Replace("!important", "").Trim();
			switch ( n ) {
				case "font-family":
				case "font-size":
				case "font-style":
				case "color":
				case "text-decoration":
				case "line-height":
					node.AddAttribute(n, v);
					break;
				case "background-color":
				case "background":
					if ( v != "transparent" && v != "none" && v.IndexOf(' ') < 0 && !v.StartsWith("url") ) node.AddAttribute("background-color", v);
					break;
				case "font-weight":
					if ( v == "bold" || v == "bolder" || v == "600" || v == "700" || v == "800" || v == "900" ) node.AddAttribute(n, "bold");
					break;
				case "text-align":
				case "page-break-before":
				case "page-break-after":
				case "width":
				case "height":
					block.AddAttribute(n, v);
					break;
				case "margin-left":
				case "padding-left":
					block.AddAttribute("start-indent", v);
					break;
				case "margin-top":
					block.AddAttribute("space-before", v);
					break;
				case "border":
				case "border-top":
				case "border-right":
				case "border-bottom":
				case "border-left":
					foreach ( string side in n == "border" ? new string[] { "top", "right", "bottom", "left" } : new string[] { n.Substring(7) } ) {
						foreach ( string part in v.Split(' ') ) {
							if ( part == "" ) continue;
							if ( char.IsDigit(part[0]) || part == "thin" || part == "medium" || part == "thick" ) block.AddAttribute("border-" + side + "-width", part);
							else if ( "none hidden dotted dashed solid double groove ridge inset outset".IndexOf(part) >= 0 ) block.AddAttribute("border-" + side + "-style", part);
							else block.AddAttribute("border-" + side + "-color", part);
						}
					}
					break;
				case "border-width":
				case "border-style":
				case "border-color":
					foreach ( string side in new string[] { "top", "right", "bottom", "left" } )
						block.AddAttribute("border-" + side + n.Substring(6), v);
					break;
				default:
					if ( n.StartsWith("border-") ) block.AddAttribute(n, v);
					break;
			}
		}
	}
}
}
