/*
 * Pairs a CSS selector with the style text applied to it, both set by the constructor and
 * changeable later through internal properties that return exactly what was stored, including null
 * if null was passed.
 */
using System.Xml.XPath;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;

using Microsoft.Win32;
using System.Web.Configuration;

namespace Designers
{
    /// <summary>
    /// Simple selector-based CSS style command wrapper class
    /// </summary>
	internal class SelectorStyle
	{
		private string selector = "";
		private string style = "";

		internal SelectorStyle(string selector, string style)
		{
			this.selector = selector;
			this.style = style;
		}

		internal string Selector
		{
			get{ return selector;}
			set{ selector = value;}
		}

		internal string Style
		{
			get{ return style;}
			set{ style = value;}
		}
	}
}
