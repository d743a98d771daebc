using System.Collections;
using System.Web.UI;
using Briderix.PowerWEB.FileUpload;

namespace Designers
{
    /// <summary>
    /// Collects the controls of a page's control tree.
    /// </summary>
    internal class ControlTreeWalker
    {
        internal const string EventArgsKey = "pwEventArgument";

        /// <summary>
        /// Adds the children of parent to found, in tree order, and returns found: all of them, or
        /// only the live controls; with recurse, their children too; with hidden, invisible ones too.
        /// </summary>
        internal static ArrayList FindControls(Control parent, ArrayList found, bool recurse, bool allControls, bool hidden)
        {
            foreach (Control control in parent.Controls)
            {
                if (!hidden && !control.Visible)
                {
                    continue;
                }

                if (allControls || control is ILiveControl)
                {
                    found.Add(control);
                }

                if (recurse)
                {
                    FindControls(control, found, recurse, allControls, hidden);
                }
            }

            return found;
        }
    }
}
