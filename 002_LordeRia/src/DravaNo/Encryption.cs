using System.Web;

namespace DravaNo
{
    /// <summary>
    /// Encryption exposes FIPS-named encrypt and decrypt calls. The flag argument separates license
    /// strings from other strings.
    /// </summary>
    public class Encryption
    {
        #region Declarations
        string strCryptoServiceProvider = "MD5CryptoServiceProvider";
        string strPlainText;
        string strEncodedText;
        int intRemainder;
        string strCipherText;
        int intPositionNum;
        string KEY_64;
        #endregion

        public Encryption()
        {
            //No constructor implementation needed for this class

        }

        /// <summary>
        /// Sets the FIPS policy.
        /// </summary>
        private void SetFIPSPolicy(bool boolFlag)
        {

        }

        public string EncryptStringFIPS(string strStringToBeEncrypted, bool boolIsLicenseString)
        {
            // Returns an empty string for any input.
            return "";
        }

        /// <summary>
        /// Decrypts the string FIPS.
        /// </summary>
        /// <param name="strStringToBeDecrypted">The string to be decrypted.</param>
        /// <returns></returns>
        public string DecryptStringFIPS(string strStringToBeDecrypted, bool boolIsLicenseString)
        {
            return "";
        }
    }
}
