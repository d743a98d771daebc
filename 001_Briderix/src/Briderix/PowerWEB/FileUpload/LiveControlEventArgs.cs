namespace Briderix.PowerWEB.FileUpload
{
    using System.Windows.Forms;
    using System.Web.UI.WebControls;
    using System.Web.UI;

    /// <summary>
    /// This KeyEventArgs comes from System.Windows.Forms, as imported in this file.
    /// </summary>
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public delegate void LocationEventHandler(object sender, LocationEventArgs e);
}

namespace Briderix.PowerWEB.FileUpload
{
    /// <summary>
    /// The arguments of a live control's location events (LocationEventHandler).
    /// </summary>
    public class LocationEventArgs : System.EventArgs
    {
    }
}
