/*
 * Tests the CalneVex string encryption, license-key parsing and the post-upload process runner,
 * none of which use the database. xUnit makes a new instance for each test, so the constructor
 * restores ClientConfig before every one.
 */
using System;
using System.Data;
using System.IO;
using CalneVex;
using NTSFileMoverEncryption;
using NTSFileMoverLicense;
using Xunit;

namespace Tests.LordeRiaTests
{
    public class DefaultImplLibraryTests
    {
        public DefaultImplLibraryTests() { ClientConfig.Restore(); }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SecretKeyEncryptionRoundTrips(bool boolIsLicenseString)
        {
            // The text has quotes, '#' and parentheses, so the round trip also covers characters
            // other than letters.
            const string strText = "Monthly report = \"Q1\" #3 (2024)";
            Encryption objEncryption = new Encryption();
            string strCipher = objEncryption.EncryptString(strText, boolIsLicenseString);
            // The cipher text is one or more groups of digits, each followed by an underscore.
            Assert.Matches("^([0-9]+_)+$", strCipher);
            Assert.Equal(strText, objEncryption.DecryptString(strCipher, boolIsLicenseString));
        }

        // No key is made here: an empty string, and an encrypted string that is no key.
        [Theory]
        [InlineData("")]
        [InlineData("hello world")]
        public void StringThatIsNoKeyGivesTheAllInvalidResult(string strText)
        {
            // The empty case is passed as it is. The other case wraps a license-mode cipher of
            // ordinary text in parentheses, giving a key whose content is not a license.
            string strGiven = strText == "" ? "" : "(" + new Encryption().EncryptString(strText, true) + ")";
            License objLicense = new License();
            objLicense = objLicense.SetPropertiesFromLicenseKey(strGiven, objLicense);
            // A key that cannot be read leaves all four flags false, zero allowed tasks and
            // DaysRemaining at -1.
            Assert.False(objLicense.IsValidLicenseKeyFormat || objLicense.IsTrialVersion || objLicense.IsValidDate || objLicense.IsValidMachineName);
            Assert.Equal(0, objLicense.AllowedNumTasks);
            Assert.Equal(-1, objLicense.DaysRemaining);
        }

        [Fact]
        public void EachRowsProcessRunsOnItsFile()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "postupload-" + Guid.NewGuid());
            Directory.CreateDirectory(strDir);
            DataTable dtFilesAndProcesses = new DataTable();
            dtFilesAndProcesses.Columns.Add("FilePath");
            dtFilesAndProcesses.Columns.Add("ProcessPath");
            foreach (string strName in new[] { "first upload.txt", "second.txt" })
            {
                File.WriteAllText(Path.Combine(strDir, strName), "uploaded");
                // Each row pairs a file with the program to run on it. The first name has a space
                // in it, so the path must reach the program whole.
                dtFilesAndProcesses.Rows.Add(Path.Combine(strDir, strName), "gzip");
            }
            // gzip replaces each file with a .gz copy, so a directory that holds only the two .gz
            // names shows that both rows ran.
            new PostUploadProcess().RunProcesses(dtFilesAndProcesses);
            string[] arrFiles = Array.ConvertAll(Directory.GetFiles(strDir), Path.GetFileName);
            Array.Sort(arrFiles);
            Assert.Equal(new[] { "first upload.txt.gz", "second.txt.gz" }, arrFiles);
            Directory.Delete(strDir, true);
        }
    }
}
