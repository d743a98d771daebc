using System.DirectoryServices;
using System.Web;

namespace DravaNo
{
    /// <summary>
    /// Checks a user name and password by binding to the directory with them.
    /// </summary>
    public class ADUserAuthentication
    {
        public ADUserAuthentication()
        {
            //No constructor implementation needed for this class

        }

        /// <summary>
        /// Validates the active directory login.
        /// </summary>
        /// <param name="strDomainName">Name of the STR domain.</param>
        /// <param name="strUsername">Name of the STR username.</param>
        /// <param name="strPassword">The STR password.</param>
        /// <returns></returns>
        public bool ValidateActiveDirectoryLogin(string strDomainName, string strUsername, string strPassword)
        {
            // A null or empty user name or password is rejected before any directory call is made.
            if (string.IsNullOrEmpty(strUsername) || string.IsNullOrEmpty(strPassword))
            {
                return false;
            }

            string strDomainUser = strUsername.Contains("\\") || strUsername.Contains("@")
                ? strUsername
                : strDomainName + "\\" + strUsername;

            // Secure authentication has the bind negotiate credentials rather than send them as
            // plain text. The using block disposes the entry on every return path.
            using (DirectoryEntry objEntry = new DirectoryEntry("LDAP://" + strDomainName, strDomainUser, strPassword, AuthenticationTypes.Secure))
            {
                try
                {
                    // RefreshCache forces the bind to happen (NativeObject, which does too, is not
                    // implemented in Mono). Constructing the DirectoryEntry alone does not contact the server.
                    objEntry.RefreshCache();
                    return true;
                }
                catch (System.Exception)
                {
                    // A refused bind: COMException in .NET, LdapException in Mono.
                    return false;
                }
            }

        }

    }
}
