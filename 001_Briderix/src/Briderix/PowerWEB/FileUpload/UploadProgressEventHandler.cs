/*
 * Declares a void handler signature taking a sender object and UploadProgressEventArgs.
 */
namespace Briderix.PowerWEB.FileUpload
{
    public delegate void UploadProgressEventHandler(object sender, UploadProgressEventArgs e);
}
