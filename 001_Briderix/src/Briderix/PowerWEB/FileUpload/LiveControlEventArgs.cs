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
    /// The point, in pixels, where a mouse event of a live control happened.
    /// </summary>
    public class LocationEventArgs : System.EventArgs
    {
        private int x;
        private int y;

        public LocationEventArgs(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X
        {
            get { return x; }
        }

        public int Y
        {
            get { return y; }
        }
    }
}
