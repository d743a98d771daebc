/*
 * Declares a void handler signature taking a sender object and UploadCompleteEventArgs.
 */
using System.Web;

namespace Briderix.PowerWEB.FileUpload
{
    public delegate void UploadCompleteEventHandler(object sender, UploadCompleteEventArgs e);
}
