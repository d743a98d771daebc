/*
 * An enum of four named values, where AutoDetect is zero and so the default.
 */
namespace Briderix.PowerWEB.FileUpload
{
    public enum UploadType
    {
        AutoDetect,
        IFrame,
        Flash,
        Html5
    }
}
