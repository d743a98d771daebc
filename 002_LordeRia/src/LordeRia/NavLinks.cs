using System.Text;

namespace LordeRia
{
    public class NavLinks
    {
        private StringBuilder sbContent;
        private string user_appname;

        #region "Public Members"
        /// <summary>
        /// Always returns an empty string, because the private builders below are never called and
        /// sbContent is never filled.
        /// </summary>
        public string CreateNavLinks(DravaNo.Labels objLabels, DravaNo.User objUser)
        {
            string temp = "";
            return temp;
        }
        #endregion

        #region "Private Methods"
        private void msa(DravaNo.Labels objLabels)
        {
        }

        private void manageug(DravaNo.Labels objLabels)
        {
        }

        private void reports(DravaNo.Labels objLabels)
        {
        }

        private void report1(DravaNo.Labels objLabels)
        {
        }

        private void report2(DravaNo.Labels objLabels)
        {
        }

        private void report3(DravaNo.Labels objLabels)
        {
        }

        private void upload(DravaNo.Labels objLabels)
        {
        }

        private void home()
        {
        }

        private void password()
        {
        }

        private void userinfo(DravaNo.User objUser)
        {
        }

        /// <summary>
        /// Always returns an empty string, whatever values orig and newname hold.
        /// </summary>
        private string RenameSLinks(string orig, string newname)
        {
            return "";
        }
        #endregion
    }
}
