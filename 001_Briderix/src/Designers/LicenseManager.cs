using System;
using System.ComponentModel;
using Briderix.PowerWEB.FileUpload;

namespace Designers
{
    /// <summary>
    /// Checks the upload manager's licence the System.ComponentModel way: a key handed in is asked of
    /// the licence provider, and an instance is validated by System.ComponentModel.LicenseManager,
    /// which throws LicenseException when no licence is granted.
    /// </summary>
    internal class LicenseManager
    {
        internal static bool eg(string key)
        {
            return new UploadManagerLicenseProvider().IsValid(key, typeof(UploadManager));
        }

        internal static License eg(object instance)
        {
            return System.ComponentModel.LicenseManager.Validate(typeof(UploadManager), instance);
        }
    }

    /// <summary>
    /// The upload manager's licence provider. No key is valid, so no licence is granted.
    /// </summary>
    internal class UploadManagerLicenseProvider : LicFileLicenseProvider
    {
        protected override bool IsKeyValid(string key, Type type)
        {
            return false;
        }

        internal bool IsValid(string key, Type type)
        {
            return IsKeyValid(key, type);
        }
    }
}
