using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Designers;

namespace Briderix.PowerWEB.FileUpload
{
    /// <summary>
    /// Receives the files of a multipart post that carries the pwFileUploadData field (in the form,
    /// before the files, or in the query): it builds the upload's UploadStatus from that field and
    /// writes each file into it, before the page runs and raises the upload's events.
    /// </summary>
    public class UploadHttpModule : IHttpModule
    {
        private const int SegmentSize = 65536;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += new EventHandler(OnBeginRequest);
        }

        public void Dispose()
        {
        }

        private void OnBeginRequest(object sender, EventArgs e)
        {
            HttpRequest request = ((HttpApplication)sender).Request;
            Match boundaryMatch = Regex.Match(request.ContentType, "^multipart/form-data;.*boundary=\"?([^\";]+)");
            if (request.HttpMethod != "POST" || !boundaryMatch.Success)
            {
                return;
            }

            // The page reads its form from the same input afterwards.
            byte[] body = request.BinaryRead(request.TotalBytes);
            request.InputStream.Position = 0;
            byte[] boundary = Encoding.ASCII.GetBytes("--" + boundaryMatch.Groups[1].Value);

            UploadStatus status = null;
            string fieldData = request.QueryString["pwFileUploadData"];
            if (fieldData != null)
            {
                status = new UploadStatus(fieldData);
                status.TotalBytes = body.Length;
            }

            int at = IndexOf(body, boundary, 0);
            while (at >= 0)
            {
                int headersStart = at + boundary.Length + 2;
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headersStart);
                int next = headersEnd < 0 ? -1 : IndexOf(body, boundary, headersEnd);
                if (next < 0)
                {
                    break;
                }

                string headers = Encoding.UTF8.GetString(body, headersStart, headersEnd - headersStart);
                string name = HeaderValue(headers, "name");
                string fileName = HeaderValue(headers, "filename");
                int dataStart = headersEnd + 4;
                int dataLength = next - 2 - dataStart;

                if (fileName == null && name == "pwFileUploadData" && status == null)
                {
                    status = new UploadStatus(Encoding.UTF8.GetString(body, dataStart, dataLength));
                    status.TotalBytes = body.Length;
                }
                else if (fileName != null && fileName != "" && status != null)
                {
                    ReceiveFile(status, name, fileName, body, dataStart, dataLength);
                }

                at = next;
            }
        }

        /// <summary>
        /// Adds the file to the upload, writes its bytes in segments, and finishes it, or fails it
        /// when it met an error that has not failed it yet.
        /// </summary>
        private static void ReceiveFile(UploadStatus status, string fieldName, string fileName, byte[] body, int start, int length)
        {
            UploadStatus.UploadFile file = status.AddFile();
            file.ControlID = fieldName.EndsWith("_Upload") ? fieldName.Substring(0, fieldName.Length - "_Upload".Length) : fieldName;
            file.ControlClientID = file.ControlID;
            file.SourcePath = fileName;
            if (status.AllowedExtensions != null && Array.IndexOf(status.AllowedExtensions, (file.Extension ?? "").ToLower()) < 0)
            {
                file.Exception = new Exception(ResourceText.GetString("InvalidExtension"));
            }

            for (int done = 0; done < length; done += SegmentSize)
            {
                status.WriteSegment(body, start + done, Math.Min(SegmentSize, length - done), file);
            }

            if (file.Exception == null)
            {
                status.FinishFile(file);
            }
            else if (!status.FailedFileIds.Contains(file.Id))
            {
                status.FailFile(file);
            }
        }

        private static string HeaderValue(string headers, string key)
        {
            Match match = Regex.Match(headers, "[; ]" + key + "=\"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value : null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }

                if (j == pattern.Length)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// Serves the upload frame's page, built from the values of the request.
    /// </summary>
    public class UploadFrameHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            UploadMarkup.RenderUploadPage(context);
        }
    }
}
