/*
 * Builds the site's navigation bar as one HTML string. CreateNavLinks starts a new StringBuilder,
 * then calls one private appender per page in a fixed order, and each appender adds an anchor
 * followed by " | ", so the bar reads left to right in call order. Link text comes from the Labels
 * lookup; RenameSLinks falls back to a built-in English text when the label is null or empty. The
 * bar ends with the signed-in user's HTML-encoded name.
 */
using System.Text;

namespace LordeRia
{
    public class NavLinks
    {
        /// <summary>
        /// Created anew at the start of each CreateNavLinks call; every appender writes into it, so
        /// none of them may run before that.
        /// </summary>
        private StringBuilder sbContent;
        /// <summary>
        /// Home link text. It is set before home() runs, and home() reads it here instead of asking
        /// the labels itself.
        /// </summary>
        private string user_appname;

        #region "Public Members"
        /// <summary>
        /// Returns the links of the pages that objUser may open, the administration pages only
        /// for a system administrator, followed by who is signed in.
        /// </summary>
        public string CreateNavLinks(DravaNo.Labels objLabels, DravaNo.User objUser)
        {
            sbContent = new StringBuilder();
            user_appname = RenameSLinks("Home", objLabels.GetLabel("NavHome"));
            home();
            upload(objLabels);
            reports(objLabels);
            // Only a value of exactly 1 counts. The four administration links then sit between
            // Reports and Password.
            if (objUser.IsSystemAdmin == 1)
            {
                manageug(objLabels);
                report1(objLabels);
                report2(objLabels);
                report3(objLabels);
            }
            password();
            msa(objLabels);
            userinfo(objUser);
            return sbContent.ToString();
        }
        #endregion

        #region "Private Methods"
        private void msa(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"msa.aspx\">" + RenameSLinks("Agreement", objLabels.GetLabel("NavMSA")) + "</a> | ");
        }

        private void manageug(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"manageug.aspx\">" + RenameSLinks("User Groups", objLabels.GetLabel("NavManageUG")) + "</a> | ");
        }

        private void reports(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"reports.aspx\">" + RenameSLinks("Reports", objLabels.GetLabel("NavReports")) + "</a> | ");
        }

        private void report1(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"report1.aspx\">" + RenameSLinks("File Uploads", objLabels.GetLabel("NavReport1")) + "</a> | ");
        }

        private void report2(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"report2.aspx\">" + RenameSLinks("File Access", objLabels.GetLabel("NavReport2")) + "</a> | ");
        }

        private void report3(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"report3.aspx\">" + RenameSLinks("Sign-ins", objLabels.GetLabel("NavReport3")) + "</a> | ");
        }

        private void upload(DravaNo.Labels objLabels)
        {
            sbContent.Append("<a href=\"upload.aspx\">" + RenameSLinks("Upload", objLabels.GetLabel("NavUpload")) + "</a> | ");
        }

        private void home()
        {
            sbContent.Append("<a href=\"download.aspx\">" + user_appname + "</a> | ");
        }

        private void password()
        {
            // The Password link text is fixed and is not looked up in Labels.
            sbContent.Append("<a href=\"userpassword.aspx\">Password</a> | ");
        }

        private void userinfo(DravaNo.User objUser)
        {
            // Encoded so that characters such as < or & in a name or user name show as text rather
            // than as markup. This entry closes the bar and has no separator after it.
            sbContent.Append(System.Web.HttpUtility.HtmlEncode(objUser.FirstName + " " + objUser.LastName + " (" + objUser.UserName + ")"));
        }

        /// <summary>
        /// The link text newname, which the Labels table may give, or orig when it gives none.
        /// </summary>
        private string RenameSLinks(string orig, string newname)
        {
            return string.IsNullOrEmpty(newname) ? orig : newname;
        }
        #endregion
    }
}
