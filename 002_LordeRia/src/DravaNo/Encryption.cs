using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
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
        /// Sets the FIPS policy: with the flag set, the key is hashed by a FIPS-approved provider
        /// (SHA-256) in place of MD5, which the policy does not allow.
        /// </summary>
        private void SetFIPSPolicy(bool boolFlag)
        {
            strCryptoServiceProvider = boolFlag ? "SHA256CryptoServiceProvider" : "MD5CryptoServiceProvider";
        }

        public string EncryptStringFIPS(string strStringToBeEncrypted, bool boolIsLicenseString)
        {
            strPlainText = strStringToBeEncrypted;
            byte[] bytPlain = Encoding.UTF8.GetBytes(strPlainText);
            using (Aes objAes = CreateAes(boolIsLicenseString))
            using (ICryptoTransform objTransform = objAes.CreateEncryptor())
            {
                strCipherText = Convert.ToBase64String(objTransform.TransformFinalBlock(bytPlain, 0, bytPlain.Length));
            }
            return strCipherText;
        }

        /// <summary>
        /// Decrypts the string FIPS.
        /// </summary>
        /// <param name="strStringToBeDecrypted">The string to be decrypted.</param>
        /// <returns></returns>
        public string DecryptStringFIPS(string strStringToBeDecrypted, bool boolIsLicenseString)
        {
            strCipherText = strStringToBeDecrypted;
            byte[] bytCipher = Convert.FromBase64String(strCipherText);
            using (Aes objAes = CreateAes(boolIsLicenseString))
            using (ICryptoTransform objTransform = objAes.CreateDecryptor())
            {
                strPlainText = Encoding.UTF8.GetString(objTransform.TransformFinalBlock(bytCipher, 0, bytCipher.Length));
            }
            return strPlainText;
        }

        /// <summary>
        /// AES, FIPS-approved, keyed by the hashed K secret key, its vector from the hashed V secret key:
        /// the SecretKeyK and SecretKeyV app settings for license strings, SecretKeyK2 and SecretKeyV2 for others.
        /// </summary>
        private Aes CreateAes(bool boolIsLicenseString)
        {
            SetFIPSPolicy(true);
            KEY_64 = ConfigurationManager.AppSettings[boolIsLicenseString ? "SecretKeyK" : "SecretKeyK2"];
            string strVector = ConfigurationManager.AppSettings[boolIsLicenseString ? "SecretKeyV" : "SecretKeyV2"];
            Aes objAes = new AesCryptoServiceProvider();
            using (HashAlgorithm objHash = (HashAlgorithm)CryptoConfig.CreateFromName("System.Security.Cryptography." + strCryptoServiceProvider))
            {
                objAes.Key = objHash.ComputeHash(Encoding.UTF8.GetBytes(KEY_64));
                objAes.IV = objHash.ComputeHash(Encoding.UTF8.GetBytes(strVector)).Take(16).ToArray();
            }
            return objAes;
        }
    }
}
