/*
 * Confirms and then deletes one entity, entity group, user or user group named by the query
 * string, for system administrators only. On the first request the query values are copied into
 * hidden fields, and every later postback reads the type and name from those fields. During
 * validation, CheckCanDelete builds the object and asks its CanDelete. btnSubmit1_Click then
 * deletes through that same instance, so validation has to run earlier in the same request. Each
 * request opens a connection in Page_Load, and OnUnload closes it.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using DravaNo;

namespace LordeRia
{
    /// <summary>
    /// Deletes what the query string names (id, name, lastname for a user, and type, a
    /// DravaNo.Enums.ObjectType), kept in the hidden fields, after asking to confirm, and goes
    /// back to the list of its type.
    /// </summary>
    public partial class delete : System.Web.UI.Page
    {
        DravaNo.User objUser;
        DravaNo.Labels objLabels;
        SqlConnection dbcConn1;
        DravaNo.DBAccess objDBAccess;
        // The instance that vcustID1 ran CanDelete on, which btnSubmit1 then deletes.
        DravaNo.Entity objEntity;
        EntityGroup objEntityGroup;
        DravaNo.User objDeleteUser;
        UserGroup objUserGroup;

        /// <summary>
        /// Enum.Parse ignores case, so "user" and "User" both work. A missing or unknown type
        /// throws. A numeric string that names no member still parses and falls to the default
        /// branches.
        /// </summary>
        private Enums.ObjectType ObjectType
        {
            get { return (Enums.ObjectType)Enum.Parse(typeof(Enums.ObjectType), hidType1.Value, true); }
        }

        /// <summary>
        /// Trim drops the joining space when one part is empty, so a name "Sales" with no lastname
        /// gives "Sales", not "Sales ".
        /// </summary>
        private string ObjectName
        {
            get { return (hidName1.Value + " " + hidLastName1.Value).Trim(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the response, so a missing session user never reaches
            // the admin check or the connection below.
            objUser = (DravaNo.User)Session["objUser"];
            if (objUser == null)
            {
                Response.Redirect("login.aspx");
            }
            // Only the value 1 counts as an administrator; any other value is sent away.
            if (objUser.IsSystemAdmin != 1)
            {
                Response.Redirect("noaccess.aspx");
            }
            objLabels = (DravaNo.Labels)Session["objLabels"];
            objDBAccess = new DBAccess();
            // This runs on every request, postbacks included, and is paired with the close in
            // OnUnload.
            dbcConn1 = objDBAccess.OpenDBConnection(dbcConn1);
            // The query values are copied only once; postbacks rely on the hidden fields keeping
            // them.
            if (!IsPostBack)
            {
                hidID1.Value = Request.QueryString["id"];
                hidName1.Value = Request.QueryString["name"];
                hidLastName1.Value = Request.QueryString["lastname"];
                hidType1.Value = Request.QueryString["type"];
            }
            Master.PageTitle = objLabels.GetLabel("DeleteTitle");
            // The name comes from the query string, so it is HTML-encoded before it goes into the
            // label; a name of "<b>" shows literally instead of as markup.
            lblParagraph1.Text = String.Format(objLabels.GetLabel("DeleteParagraph"), HttpUtility.HtmlEncode(ObjectName));
            // This is the default refusal message; CheckCanDelete replaces it when users try to
            // delete themselves.
            vcustID1.ErrorMessage = String.Format(objLabels.GetLabel("DeleteCannotDelete"), HttpUtility.HtmlEncode(ObjectName));
            btnSubmit1.Text = objLabels.GetLabel("DeleteSubmitButton");
            btnCancel1.Text = objLabels.GetLabel("DeleteCancelButton");
        }

        /// <summary>
        /// The list that the user came from, by the type deleted.
        /// </summary>
        private string ListPage()
        {
            // Any type outside the four known ones goes back to download.aspx.
            switch (ObjectType)
            {
                case Enums.ObjectType.Entity:
                    return "entities.aspx";
                case Enums.ObjectType.EntityGroup:
                    return "entitygroups.aspx";
                case Enums.ObjectType.User:
                    return "users.aspx";
                case Enums.ObjectType.UserGroup:
                    return "usergroups.aspx";
                default:
                    return "download.aspx";
            }
        }

        /// <summary>
        /// The type's CanDelete; a type that this page cannot delete is refused.
        /// </summary>
        protected void CheckCanDelete(object source, ServerValidateEventArgs args)
        {
            // A missing or non-numeric id throws here instead of failing validation.
            int intID = Int32.Parse(hidID1.Value);
            switch (ObjectType)
            {
                case Enums.ObjectType.Entity:
                    objEntity = new DravaNo.Entity();
                    objEntity.EntityID = intID;
                    args.IsValid = objEntity.CanDelete(dbcConn1, objDBAccess);
                    break;
                case Enums.ObjectType.EntityGroup:
                    objEntityGroup = new EntityGroup();
                    objEntityGroup.EntityGroupID = intID;
                    args.IsValid = objEntityGroup.CanDelete(dbcConn1, objDBAccess);
                    break;
                case Enums.ObjectType.User:
                    // The signed-in user can't delete themself.
                    objDeleteUser = new DravaNo.User();
                    objDeleteUser.UserID = intID;
                    // The self check comes first and && short-circuits, so CanDelete is not asked
                    // about the signed-in user. For example, deleting id 7 while signed in as user
                    // 7 gives IsValid false and the DeleteUserSelf message.
                    args.IsValid = intID != objUser.UserID && objDeleteUser.CanDelete(dbcConn1, objDBAccess);
                    if (intID == objUser.UserID)
                    {
                        vcustID1.ErrorMessage = objLabels.GetLabel("DeleteUserSelf");
                    }
                    break;
                case Enums.ObjectType.UserGroup:
                    objUserGroup = new UserGroup();
                    objUserGroup.UserGroupID = intID;
                    args.IsValid = objUserGroup.CanDelete(dbcConn1, objDBAccess);
                    break;
                default:
                    // Types this page does not handle are always refused, so the click handler
                    // never deletes them.
                    args.IsValid = false;
                    break;
            }
        }

        protected void btnSubmit1_Click(object sender, EventArgs e)
        {
            // When any validator failed, nothing is deleted and the page shows again with its
            // messages.
            if (!Page.IsValid)
            {
                return;
            }
            // 0 means success; any other code is shown as the second argument of the DeleteFailed
            // message.
            int intReturnCode = 0;
            switch (ObjectType)
            {
                case Enums.ObjectType.Entity:
                    intReturnCode = objEntity.Delete(dbcConn1, objDBAccess);
                    break;
                case Enums.ObjectType.EntityGroup:
                    // CanDelete ran on this instance, so Delete does not run it again inside its
                    // transaction.
                    intReturnCode = objEntityGroup.Delete(dbcConn1, objDBAccess);
                    break;
                case Enums.ObjectType.User:
                    intReturnCode = objDeleteUser.Delete(dbcConn1, objDBAccess);
                    break;
                case Enums.ObjectType.UserGroup:
                    intReturnCode = objUserGroup.Delete(dbcConn1, objDBAccess);
                    break;
            }
            if (intReturnCode != 0)
            {
                // A validator that has already failed is added so the page reports the failure the
                // same way as the other validators.
                CustomValidator vNotDeleted = new CustomValidator();
                vNotDeleted.IsValid = false;
                vNotDeleted.ErrorMessage = String.Format(objLabels.GetLabel("DeleteFailed"), HttpUtility.HtmlEncode(ObjectName), intReturnCode);
                Page.Validators.Add(vNotDeleted);
                return;
            }
            // After a successful delete the user returns to the list for the deleted type.
            Response.Redirect(ListPage());
        }

        protected void btnCancel1_Click(object sender, EventArgs e)
        {
            Response.Redirect(ListPage());
        }

        protected override void OnUnload(EventArgs e)
        {
            // When Page_Load redirected before opening the connection, dbcConn1 is still null and
            // there is nothing to close.
            if (dbcConn1 != null)
            {
                objDBAccess.CloseDBConnection(dbcConn1);
            }
            base.OnUnload(e);
        }

        /// <summary>
        /// The typed master lets Page_Load set PageTitle.
        /// </summary>
        public _default Master
        {
            get { return base.Master as _default; }
        }
    }
}
