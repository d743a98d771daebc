using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// The report pages through the running site: criteria in, a PDF (read with pdftotext) or an
    /// Excel file out through reportgen.aspx, or the file mailed to the signed-in user.
    /// </summary>
    [Collection("Database")]
    public class ReportTests
    {
        static readonly string today = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        /// <summary>Posts a report page's criteria with the format given and gets the file made.</summary>
        static string Run(Browser b, string page, string format, params string[] fields)
        {
            var all = new string[fields.Length + 2];
            fields.CopyTo(all, 0);
            all[fields.Length] = "sltReportFormat1";
            all[fields.Length + 1] = format;
            b.Post(page, b.Get(page), "btnSubmit1", all);
            Assert.EndsWith("reportgen.aspx", b.Location);
            byte[] file = b.GetBytes("reportgen.aspx");
            if (format == "Excel")
                return Encoding.UTF8.GetString(file);
            string pdf = Path.GetTempFileName();
            File.WriteAllBytes(pdf, file);
            var psi = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(psi))
                return p.StandardOutput.ReadToEnd();
        }

        [Fact]
        public void TheSignInReportHoldsJustTheSignInsAskedFor()
        {
            string last = Db.Unique("Signer"), user = Db.Unique("s"), other = Db.Unique("o");
            Db.NewUser(last, user, "Passw0rdX");
            Db.NewUser(Db.Unique("Other"), other, "Passw0rdX");
            new Browser().SignIn(user, "Wrong1pass");
            new Browser().SignIn(user, "Passw0rdX");
            new Browser().SignIn(other, "Wrong1pass");
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            foreach (string format in new[] { "PDF", "Excel" })
            {
                string text = Run(b, "report3.aspx", format, "txtStartAccessDate1", today, "txtEndAccessDate1", today,
                    "sltLoginStatus1", "Failed", "txtLastName1", last);
                Assert.Contains(user, text);
                Assert.Contains("Failed", text);
                Assert.DoesNotContain("Succeeded", text);
                Assert.DoesNotContain(other, text);
            }
            string page = b.Post("report3.aspx", b.Get("report3.aspx"), "btnSubmit1", "txtStartAccessDate1", today,
                "txtEndAccessDate1", today, "txtLastName1", last, "sltReportFormat1", "PDFEmail");
            Assert.Contains("The report has been sent to your e-mail address.", page);
            System.Threading.Thread.Sleep(1000);
            Console.WriteLine(File.ReadAllText("/tmp/lorderia-mail.log"));
        }
    }
}
