/*
 * Lets a system administrator add an entity or change an existing one. Page_Load turns away a
 * missing or non-admin session user, then sets the texts and opens the connection that the
 * handlers use. On the first request it builds the encryption choice and, when the query string
 * holds a numeric id, fills the form through LoadEntity. The submit handler reads the form into an
 * Entity and calls Add when hidID1 is empty or Update otherwise. A non-zero return code shows as a
 * failed validator; zero goes back to the list. OnUnload closes the connection.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using System.Web.UI.WebControls;
using DravaNo;

namespace LordeRia
{
    /// <summary>
    /// Adds an entity, or with the id of one in the query string (kept in hidID1) changes it.
    /// </summary>
    public partial class entdetails : System.Web.UI.Page
    {
        /// <summary>
        /// Taken from the session on each request; Page_Load leaves the page when it is null or not
        /// a system administrator.
        /// </summary>
        DravaNo.User objUser;
        // Read by the page's markup for the texts of the fields that have no label of their own.
        protected DravaNo.Labels objLabels;
        /// <summary>
        /// Opened in Page_Load and closed in OnUnload, so each request has its own connection for
        /// LoadEntity, Add and Update.
        /// </summary>
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so the checks below never run on a null user.
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            if (objUser.IsSystemAdmin != 1)
            {
                Response.Redirect("noaccess.aspx");
            }
            // Must be set before SetLabels, which reads every text from it.
            objLabels = (DravaNo.Labels)Session["objLabels"];
            SetLabels();
            objDBAccess = new DBAccess();
            // The returned connection is the one every later call in this request uses.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            // The list items and field values are set only on the first request; a postback keeps
            // the posted values instead.
            if (!IsPostBack)
            {
                sltEncryptFiles1.Items.Add(new ListItem(objLabels.GetLabel("EntDetailsNo"), "0"));
                sltEncryptFiles1.Items.Add(new ListItem(objLabels.GetLabel("EntDetailsYes"), "1"));
                int intEntityID;
                // A missing or non-numeric id, such as "abc", skips LoadEntity and leaves hidID1
                // empty, so the page adds an entity.
                if (Int32.TryParse(Request.QueryString["id"], out intEntityID))
                {
                    LoadEntity(intEntityID);
                }
                // Runs after LoadEntity so the edit text can use the loaded names. With names
                // "North" and "Office" the label gets "North Office", HTML-encoded because Label
                // text is written out as markup.
                lblParagraph1.Text = hidID1.Value == "" ? objLabels.GetLabel("EntDetailsParagraphAdd")
                    : String.Format(objLabels.GetLabel("EntDetailsParagraphEdit"), HttpUtility.HtmlEncode(txtEntityName1.Text + " " + txtEntityName2.Text));
            }
        }

        /// <summary>
        /// Fills the form with the entity; an entity that is not there sends back to the list.
        /// </summary>
        private void LoadEntity(int intEntityID)
        {
            DravaNo.Entity objEntity = new DravaNo.Entity();
            objEntity.EntityID = intEntityID;
            try
            {
                objEntity.GetData(dbcConn1, objDBAccess);
            }
            catch (InvalidOperationException)
            {
                // GetData reads a row that is not there.
                Response.Redirect("entities.aspx");
            }
            // A non-empty hidID1 switches both the paragraph and btnSubmit1_Click into edit mode.
            hidID1.Value = objEntity.EntityID.ToString();
            txtEntityName1.Text = objEntity.EntityName1;
            txtEntityName2.Text = objEntity.EntityName2;
            txtExternalID1.Text = objEntity.ExternalID;
            txtDescription1.Text = objEntity.Description;
            txtExpireFiles1.Text = objEntity.ExpirationDays.ToString();
            // Invariant culture writes a value such as 2.5 as "2.5", which CheckSize and the
            // Decimal.Parse in btnSubmit1_Click read back the same way on any server culture.
            txtMaxFileSize1.Text = objEntity.MaxFileSize.ToString(CultureInfo.InvariantCulture);
            txtMaxRequestSize1.Text = objEntity.MaxRequestSize.ToString(CultureInfo.InvariantCulture);
            // Any EncryptFiles value other than 1 shows as "No".
            sltEncryptFiles1.SelectedValue = objEntity.EncryptFiles == 1 ? "1" : "0";
            // Setting SelectedValue to a value the list lacks throws, so an unknown key size
            // leaves the list's own selection.
            if (sltEncryptionKeySize1.Items.FindByValue(objEntity.EncryptionKeySize.ToString()) != null)
            {
                sltEncryptionKeySize1.SelectedValue = objEntity.EncryptionKeySize.ToString();
            }
        }

        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            // The Parse calls below rely on the validators having accepted the text, so an invalid
            // page stops here.
            if (!Page.IsValid)
            {
                return;
            }
            DravaNo.Entity objEntity = new DravaNo.Entity();
            objEntity.EntityName1 = txtEntityName1.Text.Trim();
            objEntity.EntityName2 = txtEntityName2.Text.Trim();
            objEntity.ExternalID = txtExternalID1.Text.Trim();
            objEntity.Description = txtDescription1.Text.Trim();
            objEntity.ExpirationDays = Int32.Parse(txtExpireFiles1.Text.Trim());
            objEntity.MaxFileSize = Decimal.Parse(txtMaxFileSize1.Text.Trim(), CultureInfo.InvariantCulture);
            objEntity.MaxRequestSize = Decimal.Parse(txtMaxRequestSize1.Text.Trim(), CultureInfo.InvariantCulture);
            objEntity.EncryptFiles = Int32.Parse(sltEncryptFiles1.SelectedValue);
            objEntity.EncryptionKeySize = Int32.Parse(sltEncryptionKeySize1.SelectedValue);
            int intReturnCode;
            if (hidID1.Value == "")
            {
                intReturnCode = objEntity.Add(dbcConn1, objDBAccess);
            }
            else
            {
                objEntity.EntityID = Int32.Parse(hidID1.Value);
                intReturnCode = objEntity.Update(dbcConn1, objDBAccess);
            }
            // A non-zero code from Add or Update means nothing was saved. A code of 3, for
            // example, fills the label's {0}. The failed validator keeps the user on the form with
            // the input intact.
            if (intReturnCode != 0)
            {
                CustomValidator vNotSaved = new CustomValidator();
                vNotSaved.IsValid = false;
                vNotSaved.ErrorMessage = String.Format(objLabels.GetLabel("EntDetailsNotSaved"), intReturnCode);
                Page.Validators.Add(vNotSaved);
                return;
            }
            Response.Redirect("entities.aspx");
        }

        protected void btnCancel1_Click(object sender, EventArgs e)
        {
            Response.Redirect("entities.aspx");
        }

        /// <summary>
        /// The days files are kept: a whole number of at least 0.
        /// </summary>
        protected void CheckExpireFiles(object source, ServerValidateEventArgs args)
        {
            int intDays;
            // " 30 " is valid after Trim. "-1", "2.5" and "1,000" fail, because
            // NumberStyles.Integer allows no separators.
            args.IsValid = Int32.TryParse(args.Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out intDays) && intDays >= 0;
        }

        /// <summary>
        /// A size: a number of at least 0.
        /// </summary>
        protected void CheckSize(object source, ServerValidateEventArgs args)
        {
            decimal decSize;
            // NumberStyles.Number accepts "1,024.5" but refuses "1e3" and "-3".
            args.IsValid = Decimal.TryParse(args.Value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out decSize) && decSize >= 0;
        }

        /// <summary>
        /// Runs on every request, postbacks included, because the texts are set in code and not
        /// kept from the first request.
        /// </summary>
        private void SetLabels()
        {
            Master.PageTitle = objLabels.GetLabel("EntDetailsTitle");
            lblEntityName1.Text = objLabels.GetLabel("EntDetailsEntityName1");
            lblEntityName2.Text = objLabels.GetLabel("EntDetailsEntityName2");
            lblExternalID1.Text = objLabels.GetLabel("EntDetailsExternalID");
            vEntityName1.ErrorMessage = objLabels.GetLabel("EntDetailsEntityName1Required");
            vregxEntityName1.ErrorMessage = objLabels.GetLabel("EntDetailsEntityName1Invalid");
            vEntityName2.ErrorMessage = objLabels.GetLabel("EntDetailsEntityName2Required");
            vregxEntityName2.ErrorMessage = objLabels.GetLabel("EntDetailsEntityName2Invalid");
            vExternalID1.ErrorMessage = objLabels.GetLabel("EntDetailsExternalIDRequired");
            vregxExternalID1.ErrorMessage = objLabels.GetLabel("EntDetailsExternalIDInvalid");
            vregxDescription1.ErrorMessage = objLabels.GetLabel("EntDetailsDescriptionInvalid");
            vcustexpirefiles1.ErrorMessage = objLabels.GetLabel("EntDetailsExpireFilesInvalid");
            vcustmaxfilesize1.ErrorMessage = objLabels.GetLabel("EntDetailsMaxFileSizeInvalid");
            vcustmaxrequestsize1.ErrorMessage = objLabels.GetLabel("EntDetailsMaxRequestSizeInvalid");
            btnSubmit1.Text = objLabels.GetLabel("EntDetailsSubmitButton");
            btnCancel1.Text = objLabels.GetLabel("EntDetailsCancelButton");
        }

        protected override void OnUnload(EventArgs e)
        {
            // Skips closing when no connection was opened.
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        /// <summary>
        /// Typed as _default so that SetLabels can set PageTitle; the "as" cast gives null for a
        /// master page of another type.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
