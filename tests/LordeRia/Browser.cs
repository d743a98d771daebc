using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Tests.LordeRia
{
    /// <summary>
    /// A browser on the running site (test.sh starts it as scripts/start-web.sh does) at
    /// http://127.0.0.1:8080: keeps cookies, posts a page's form back with the fields set.
    /// </summary>
    class Browser
    {
        const string Site = "http://127.0.0.1:8080/";

        /// <summary>The seeded administrator's password, which the password tests change.</summary>
        public static string AdminPassword = "Welcome1";

        readonly CookieContainer cookies = new CookieContainer();
        public string Location;

        public string Get(string page) { return Send(page, null); }

        /// <summary>
        /// Posts the form of html with its inputs (check boxes unchecked), the button pressed, and
        /// each field (a name, or the end of a control's name after its last '$') set to its value;
        /// a check box is checked by giving it the value "on".
        /// </summary>
        public string Post(string page, string html, string button, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input [^>]*>"))
            {
                string name = Attr(m.Value, "name"), type = Attr(m.Value, "type");
                if (name != null && type != "submit" && type != "checkbox") form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
                if (name != null && button != null && name.EndsWith("$" + button)) form[name] = Attr(m.Value, "value");
            }
            for (int i = 0; i < fields.Length; i += 2)
                foreach (Match m in Regex.Matches(html, "name=\"([^\"]*\\$" + Regex.Escape(fields[i]) + "|" + Regex.Escape(fields[i]) + ")\""))
                    form[m.Groups[1].Value] = fields[i + 1];
            var body = new StringBuilder();
            foreach (var kv in form) body.Append(WebUtility.UrlEncode(kv.Key) + "=" + WebUtility.UrlEncode(kv.Value) + "&");
            return Send(page, body.ToString());
        }

        /// <summary>Gets what a page sends as bytes (a file).</summary>
        public byte[] GetBytes(string page)
        {
            var request = (HttpWebRequest)WebRequest.Create(Site + page);
            request.CookieContainer = cookies;
            using (var response = request.GetResponse())
            using (var m = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(m);
                return m.ToArray();
            }
        }

        /// <summary>Posts the login form; returns the page shown when it is not left.</summary>
        public string SignIn(string user, string password)
        {
            return Post("login.aspx", Get("login.aspx"), "btnLogin1", "txtUserName1", user, "txtPassword1", password);
        }

        string Send(string page, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(Site + page);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var w = new StreamWriter(request.GetRequestStream())) w.Write(body);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var r = new StreamReader(response.GetResponseStream()))
            {
                Location = response.Headers["Location"];
                return r.ReadToEnd();
            }
        }

        static string Attr(string tag, string name)
        {
            var m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
