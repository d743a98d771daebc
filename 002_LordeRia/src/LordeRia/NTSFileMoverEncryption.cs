/**
 * Encryption: the secret-key members that EncryptString, DecryptString (defaultimpl.cs.cs) and
 * NTSFileMoverLicense.License call
 */
namespace NTSFileMoverEncryption {
	using System;
	using System.Linq;
	using System.Configuration;
	
	public partial class Encryption {
		public string EncryptionV {
			get { return encryptionV; }
			set { encryptionV = value; }
		}
		
		public string EncryptionK {
			get { return encryptionK; }
			set { encryptionK = value; }
		}
		
		public int IntKeyLength {
			get { return intKeyLength; }
			set { intKeyLength = value; }
		}
		
		public string GetEncryptionV() {
			return ConfigurationManager.AppSettings["SecretKeyV"];
		}
		
		public string GetEncryptionK() {
			return ConfigurationManager.AppSettings["SecretKeyK"];
		}
		
		public string GetEncryptionV2() {
			return ConfigurationManager.AppSettings["SecretKeyV2"];
		}
		
		public string GetEncryptionK2() {
			return ConfigurationManager.AppSettings["SecretKeyK2"];
		}
		
		// Length of the K(ey) secret key in use, as EncryptString and DecryptString take it.
		public int GetIntKeyLength() {
			return encryptionK.Length;
		}
		
		// M, the shift of the first character: the character codes of the V and K secret keys summed,
		// modulo 8 as the loops keep it. n names the caller (1011 EncryptString, 1012 DecryptString)
		// and leaves M alone, so that DecryptString starts from the shift EncryptString started from.
		private string GetSecretKeyM(string vv, string kk, int n) {
			encryptionM = ((vv + kk).Sum(c => (int)c) % 8).ToString();
			return encryptionM;
		}
	}
}
