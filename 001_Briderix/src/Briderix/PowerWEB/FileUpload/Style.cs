/*
 * Defines two Style subclasses that hide the inherited CssClass with a property that reads null,
 * discards assignments and is hidden from the property browser; code that holds them as Style
 * still reaches the base property.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Briderix.PowerWEB.FileUpload
{
    public class TextBoxStyle : Style
    {
        [Browsable(false)]
        public string CssClass
        {
            get { return null; }
            set { return; }
        }
    }

    public class ButtonStyle : Style
    {
        [Browsable(false)]
        public string CssClass
        {
            get { return null; }
            set { return; }
        }
    }
}
