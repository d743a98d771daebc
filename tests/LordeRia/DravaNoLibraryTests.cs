/*
 * Tests DravaNo's FIPS encryption, its captcha generator and its directory login. The login tests
 * use DirectoryServer as a class fixture. xUnit creates it once for ADUserAuthenticationTests, and
 * its constructor starts a local LDAP server process under mono, then waits until the port accepts
 * connections. Dispose stops that process after the class's tests are done.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using DravaNo;
using Xunit;

namespace Tests.LordeRiaTests
{
    public class DravaNoLibraryTests
    {
        public DravaNoLibraryTests() { ClientConfig.Restore(); }

        [Fact]
        public void FipsEncryptionRoundTripsWithTheKeysOfItsKind()
        {
            const string strText = "Entité #42 = \"report.pdf\"";
            string strLicense = new Encryption().EncryptStringFIPS(strText, true);
            string strOther = new Encryption().EncryptStringFIPS(strText, false);
            // The two flag values give different ciphers for the same text, and each cipher is
            // decrypted with the flag it was made with.
            Assert.NotEqual(strLicense, strOther);
            Assert.DoesNotContain("report", strLicense);
            Assert.Equal(strText, new Encryption().DecryptStringFIPS(strLicense, true));
            Assert.Equal(strText, new Encryption().DecryptStringFIPS(strOther, false));
        }

        [Fact]
        public void CaptchaCodeIsDrawnToAnImageOfTheGivenSize()
        {
            CaptchaImage objCaptcha = new CaptchaImage();
            Assert.Matches("^[A-Z2-9]{8}$", objCaptcha.CreateRandomCode(8));
            // The test expects length 6 to give an empty string, while lengths 7 and 8 give codes
            // of capital letters and digits 2 to 9.
            Assert.Equal("", objCaptcha.CreateRandomCode(6));
            string strCode = objCaptcha.CreateRandomCode(7);
            Assert.Matches("^[A-Z2-9]{7}$", strCode);
            string strPath = Path.Combine(Path.GetTempPath(), "captcha-" + Guid.NewGuid() + ".jpg");
            // The arguments are height 50, then width 200, as the size check shows: Size takes
            // width first.
            objCaptcha.CreateImage(strCode, strPath, 50, 200);
            using (Bitmap objImage = new Bitmap(strPath))
            {
                Assert.Equal(ImageFormat.Jpeg, objImage.RawFormat);
                Assert.Equal(new Size(200, 50), objImage.Size);
                // The code's dark blue letters are on the white ground.
                int intDark = 0;
                // Counts pixels darker than brightness 0.4 over the whole 200 by 50 image. More
                // than 100 of them shows that the code was drawn.
                for (int x = 0; x < 200; x++)
                    for (int y = 0; y < 50; y++)
                        if (objImage.GetPixel(x, y).GetBrightness() < 0.4f) intDark++;
                Assert.True(intDark > 100, intDark + " dark pixels");
            }
            File.Delete(strPath);
        }
    }

    // Starts the directory stand-in (stubs/LdapServer) on 127.0.0.1:10389 with one account.
    public class DirectoryServer : IDisposable
    {
        public const string Domain = "127.0.0.1:10389", User = "jdoe", Password = "Corr3ct-horse";
        readonly Process objProcess;

        public DirectoryServer()
        {
            string strExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LdapServer.exe");
            // The process is given the port, the user and the password. Standard error is
            // redirected and read asynchronously so that the child process cannot block on a full
            // pipe.
            objProcess = Process.Start(new ProcessStartInfo("mono", "\"" + strExe + "\" 10389 " + User + " " + Password) { UseShellExecute = false, RedirectStandardError = true });
            objProcess.BeginErrorReadLine();
            // Polls up to 100 times, 100 ms apart, which is about ten seconds. If the port never
            // opens, the constructor still returns and the login tests fail.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", 10389)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // Waiting for the process to exit lets the port be released before Dispose returns.
            objProcess.Kill();
            objProcess.WaitForExit();
        }
    }

    public class ADUserAuthenticationTests : IClassFixture<DirectoryServer>
    {
        [Theory]
        [InlineData(DirectoryServer.User, DirectoryServer.Password, true)]
        [InlineData(DirectoryServer.User, "wrong-password", false)]
        [InlineData(DirectoryServer.User, "", false)]
        public void DirectoryLoginBindsWithTheGivenCredentials(string strUser, string strPassword, bool boolExpected)
        {
            // A wrong password and an empty password must both fail to bind.
            Assert.Equal(boolExpected, new ADUserAuthentication().ValidateActiveDirectoryLogin(DirectoryServer.Domain, strUser, strPassword));
        }
    }
}
