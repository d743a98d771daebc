/*
 * Declares the handler signatures that UploadManager's FileUploadComplete and FileUploadFailed
 * events use.
 */
namespace Briderix.PowerWEB.FileUpload
{
    using System.Web.UI;

    public delegate void FileUploadEventHandler(object sender, FileUploadEventArgs e);

    public delegate void FileUploadExceptionEventHandler(object sender, FileUploadExceptionEventArgs e);
}
