/*
 * Enumerations that choose options for the upload controls. They cover how errors surface, which
 * browser family was detected, how buttons are placed and what kind they are, the callback
 * transport, how a progress display closes, and what happens when a saved file already exists or
 * one file in a group fails.
 */
namespace Briderix.PowerWEB.FileUpload
{
    public enum ErrorBehavior
    {
        ShowAlert = 0,
        ShowInBrowser = 1,
        Eat = 2,
        Default = 3
    }

    public enum BrowserType
    {
        NotSet = -2,
        Unsupported = -1,
        IE = 0,
        Mozilla = 1,
        IE5 = 2,
        IE5Mac = 3,
        Opera = 4,
        Konqueror = 5,
        Galeon = 6,
        Netscape6 = 7,
        Safari = 8
    }

    public enum ButtonAlign
    {
        Left = 0,
        Right = 1,
        Center = 2
    }

    public enum ButtonType
    {
        LinkButton = 0,
        PushButton = 1,
        ImageButton = 2,
        HyperLink = 3
    }

    public enum CallbackType
    {
        AutoDetect = 0, // This is set by default
        XmlHttp = 1,
        Flash = 2,
        IFrame = 3,
        None = 4
    }

    public enum CloseBehavior
    {
        None = 0,
        ManualCloseOnComplete = 1,
        AutoCloseOnComplete = 2
    }

    public enum FileExistsBehavior
    {
        Overwrite = 0,
        Rename = 1,
        Fail = 2
    }

    /// <summary>
    /// EditorBrowsableState.Never hides the whole enum from editor member listings, matching the
    /// hidden FailedFileBehavior property on UploadManager.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum FailedFileBehavior
    {
        AbortGroup = 0,
        Proceed = 1
    }
}
