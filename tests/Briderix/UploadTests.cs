/*
 * Exercises the upload controls from outside. It checks that UploadManager refuses to construct
 * without a licence, and it sends hand-built multipart posts to a running example site whose
 * module saves the file. It also fetches the frame page the handler serves and renders the
 * designer's static preview. PostFile packs the upload settings with UploadStatus.EncodeIdentifier
 * into a pwFileUploadData form field placed before the file part. Posting tests read the site's
 * uploads folder straight from disk, each under its own GUID folder, which they delete afterwards.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using Briderix.PowerWEB.FileUpload;
using Designers;
using Xunit;

namespace Tests.BriderixTests
{
    /// <summary>
    /// The upload controls; the posts go to the example that test.sh starts on 127.0.0.1:8090.
    /// </summary>
    public class UploadTests
    {
        const string Example = "http://127.0.0.1:8090/";
        /// <summary>
        /// Climbs four levels from the test output directory to the example site, so the tests look
        /// at the folder the site writes into; the path no longer fits if the output layout changes
        /// depth.
        /// </summary>
        static readonly string ExampleRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../001_Briderix/example"));

        /// <summary>
        /// Both a null key and a key of ordinary shape must make the constructor throw
        /// LicenseException.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("0123-4567-89AB-CDEF")]
        public void UploadManagerWithoutLicenceThrows(string key)
        {
            Assert.Throws<LicenseException>(() => new UploadManager(key));
        }

        /// <summary>
        /// Checks that constructing through a derived type's parameterless constructor still runs
        /// the licence check.
        /// </summary>
        class DerivedManager : UploadManager { }

        [Fact]
        public void DerivedUploadManagerWithoutLicenceThrows()
        {
            Assert.Throws<LicenseException>(() => new DerivedManager());
        }

        /// <summary>
        /// Posts one file to the example's page, as the upload frame does, with the upload data
        /// encoded as UploadStatus encodes it; returns the save path's directory.
        /// </summary>
        static string PostFile(string fileName, byte[] content, long maxFileSizeKb, FileExistsBehavior behavior, string[] extensions, string existing, string pattern = "%f%(%n%)%x%")
        {
            // A fresh GUID folder for each post keeps tests apart; when existing is null nothing
            // is created here, so the directory exists afterwards only if the module wrote into
            // it, which the file count assertion relies on.
            string folder = "uploads/" + Guid.NewGuid().ToString("N");
            string directory = Path.Combine(ExampleRoot, folder);
            if (existing != null)
            {
                Directory.CreateDirectory(directory);
                // Seeds a file of the same name so the FileExistsBehavior setting has a clash to
                // act on.
                File.WriteAllText(Path.Combine(directory, fileName), existing);
            }

            // The tests pass a maxFileSizeKb of 0 when no size limit should apply and null
            // extensions when any extension should pass.
            string data = UploadStatus.EncodeIdentifier(extensions, maxFileSizeKb, 0, folder, "", behavior, pattern);
            string boundary = "----pw" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            // The file part's filename carries a full Windows path, yet the tests expect the file
            // stored under the bare name alone.
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"pwFileUploadData\"\r\n\r\n" + data + "\r\n--" + boundary
                + "\r\nContent-Disposition: form-data; name=\"File1_Upload\"; filename=\"C:\\docs\\" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            body.Write(head, 0, head.Length);
            body.Write(content, 0, content.Length);
            body.Write(tail, 0, tail.Length);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Example + "Default.aspx");
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            using (Stream stream = request.GetRequestStream())
            {
                body.WriteTo(stream);
            }

            // The page itself answers with the licence exception; the module has stored the file before.
            try
            {
                // An error status from the page arrives as a WebException that carries a response
                // and is expected; one without a response, as when nothing listens, still
                // propagates and fails the test.
                request.GetResponse().Close();
            }
            catch (WebException e) when (e.Response != null)
            {
                e.Response.Close();
            }

            return directory;
        }

        [Fact]
        public void ModuleStoresPostedFileUnderSavePath()
        {
            // A binary body of fixed, seeded content, so a byte-for-byte comparison catches any
            // truncation or change on the way.
            byte[] content = new byte[100000];
            new Random(7).NextBytes(content);
            string directory = PostFile("report.bin", content, 0, FileExistsBehavior.Rename, null, null);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(directory, "report.bin")));
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Row one posts 2003 bytes against a 1 KB limit and expects no file. With Rename, the
        /// existing a.txt keeps "old" and the new upload lands as a(001).txt, giving two files. The
        /// last row expects the same name from an empty pattern.
        /// </summary>
        [Theory]
        [InlineData(1, FileExistsBehavior.Rename, null, null, "a.txt", null, 0)] // over the 1 KB limit: nothing kept
        [InlineData(0, FileExistsBehavior.Rename, "jpg", null, "a.txt", null, 0)] // extension not allowed
        [InlineData(0, FileExistsBehavior.Fail, null, "old", "a.txt", "old", 1)]
        [InlineData(0, FileExistsBehavior.Overwrite, null, "old", "a.txt", "new", 1)]
        [InlineData(0, FileExistsBehavior.Rename, null, "old", "a(001).txt", "new", 2)]
        [InlineData(0, FileExistsBehavior.Rename, null, "old", "a(001).txt", "new", 2, "")] // the empty identifier's pattern
        public void ModuleMeetsLimitsAndExistingFilesAsSettingsSay(long maxKb, FileExistsBehavior behavior, string extension, string existing, string expectedName, string expectedText, int expectedFiles, string pattern = "%f%(%n%)%x%")
        {
            // Trailing spaces pad the body to 2003 bytes so the 1 KB row goes over its limit;
            // TrimEnd strips them again when reading back.
            string directory = PostFile("a.txt", Encoding.ASCII.GetBytes("new" + new string(' ', 2000)), maxKb, behavior, extension == null ? null : new[] { extension }, existing, pattern);
            string path = Path.Combine(directory, expectedName);
            // A null expected text stands for no file at the expected name.
            Assert.Equal(expectedText, File.Exists(path) ? File.ReadAllText(path).TrimEnd() : null);
            Assert.Equal(expectedFiles, Directory.Exists(directory) ? Directory.GetFiles(directory).Length : 0);
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        [Fact]
        public void HandlerServesUploadFrame()
        {
            // abc%7Cdef arrives URL-decoded as abc|def in the hidden field, and uploadid File1
            // yields the input name File1_Upload and the button id File1_Button.
            string html = new WebClient().DownloadString(Example + "pwiframe.html?uploadid=File1&managerid=Manager&encodedstring=abc%7Cdef&buttontype=LinkButton&text=Browse");
            Assert.Contains("<input type=\"hidden\" id=\"pwFileUploadData\" name=\"pwFileUploadData\" value=\"abc|def\" />", html);
            Assert.Contains("type=\"file\" size=\"1\" name=\"File1_Upload\"", html);
            Assert.Contains("<input class=\"btn\" id=\"File1_Button\" type=\"button\" value=\"Browse\"", html);
        }

        [Fact]
        public void HandlerWritesUploadIdIntoScriptAsString()
        {
            string html = new WebClient().DownloadString(Example + "pwiframe.html?uploadid=O%27Neil&managerid=Manager");
            Assert.Contains("upload = window.parent.pwGetUpload('O\\u0027Neil_Upload');", html);
        }

        [Fact]
        public void UploadDesignerGivesStaticPreview()
        {
            // RenderDesignHtml works on a bare Upload with no page around it; a Width of 200 must
            // appear as width:200px in the preview.
            Upload upload = new Upload();
            upload.Text = "Browse";
            upload.ButtonType = Briderix.PowerWEB.FileUpload.ButtonType.LinkButton;
            upload.Width = 200;
            string html = UploadDesigner.RenderDesignHtml(upload);
            Assert.Contains("<input type=\"text\"", html);
            Assert.Contains(">Browse</a>", html);
            Assert.Contains("width:200px", html);

            // Without a width or height the preview's box takes its content's size.
            string plain = UploadDesigner.RenderDesignHtml(new Upload());
            Assert.DoesNotContain("width:0px", plain);
            Assert.DoesNotContain("height:0px", plain);
        }
    }
}
