/*
 * An enum of three named values, where Disabled is zero and so the default.
 */
namespace Briderix.PowerWEB.FileUpload
{
    public enum ViewStateCacheType
    {
        Disabled,
        Enabled,
        Ordered
    }
}
