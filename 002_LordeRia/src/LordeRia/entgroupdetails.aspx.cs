namespace LordeRia
{
	using System;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Page class for adding an entity group, or for editing the one whose id the query string
	/// gives (kept in hidID1).
	/// </summary>
	public partial class entgroupdetails
	{
		private DravaNo.User currentUser;
		private System.Data.SqlClient.SqlConnection connection;
		private DravaNo.DBAccess dbAccess;
		// Read by the page's markup for the text of the description, which has no label of its own.
		protected DravaNo.Labels labels;

		public LordeRia._default Master
		{
			get { return ((_default)Page.Master); }
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			currentUser = (DravaNo.User)Session["objUser"];
			if (currentUser == null)
			{
				Response.Redirect("login.aspx");
			}
			if (currentUser.IsSystemAdmin != 1)
			{
				Response.Redirect("noaccess.aspx");
			}
			labels = (DravaNo.Labels)Session["objLabels"];
			dbAccess = new DravaNo.DBAccess();
			connection = dbAccess.OpenDBConnection(new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["LordeRia"].ConnectionString));
			SetLabels();
			if (!IsPostBack && Request.QueryString["id"] != null)
			{
				EntityGroup entityGroup = LoadEntityGroup(Convert.ToInt32(Request.QueryString["id"]));
				if (entityGroup == null)
				{
					Response.Redirect("entitygroups.aspx");
				}
				hidID1.Value = entityGroup.EntityGroupID.ToString();
				txtEntityGroupName1.Text = entityGroup.EntityGroupName;
				txtDescription1.Text = entityGroup.Description;
			}
			Master.PageTitle = labels.GetLabel(hidID1.Value == "" ? "EntGroupDetailsAddTitle" : "EntGroupDetailsEditTitle");
		}

		protected void btnSubmit1_Click(object sender, EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}
			EntityGroup entityGroup = new EntityGroup();
			entityGroup.EntityGroupName = txtEntityGroupName1.Text.Trim();
			entityGroup.Description = txtDescription1.Text;
			if (hidID1.Value == "")
			{
				entityGroup.Add(connection, dbAccess);
			}
			else
			{
				entityGroup.EntityGroupID = Convert.ToInt32(hidID1.Value);
				entityGroup.Update(connection, dbAccess);
			}
			Response.Redirect("entitygroups.aspx");
		}

		protected void btnCancel1_Click(object sender, EventArgs e)
		{
			Response.Redirect("entitygroups.aspx");
		}

		/// <summary>
		/// Server-side validator callback: a name is refused when another group has it; the group
		/// edited may keep its own.
		/// </summary>
		protected void CheckEntityGroupName(Object source, ServerValidateEventArgs args)
		{
			EntityGroup entityGroup = new EntityGroup();
			entityGroup.EntityGroupName = args.Value.Trim();
			args.IsValid = entityGroup.IsEntityGroupNameUnique(connection, dbAccess)
				|| (hidID1.Value != "" && String.Equals(LoadEntityGroup(Convert.ToInt32(hidID1.Value)).EntityGroupName, entityGroup.EntityGroupName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The group of that id, or null when there is none.
		/// </summary>
		private EntityGroup LoadEntityGroup(int id)
		{
			EntityGroup entityGroup = new EntityGroup();
			entityGroup.EntityGroupID = id;
			return entityGroup.GetData(connection, dbAccess) == 0 ? entityGroup : null;
		}

		private void SetLabels()
		{
			lblParagraph1.Text = labels.GetLabel("EntGroupDetailsParagraph");
			lblEntityGroup1.Text = labels.GetLabel("EntGroupDetailsName");
			vEntityGroupName1.ErrorMessage = labels.GetLabel("EntGroupDetailsNameRequired");
			vregxEntityGroupName1.ErrorMessage = labels.GetLabel("EntGroupDetailsNameInvalid");
			vcustEntityGroupName1.ErrorMessage = labels.GetLabel("EntGroupDetailsNameTaken");
			vregxDescription1.ErrorMessage = labels.GetLabel("EntGroupDetailsDescriptionInvalid");
			btnSubmit1.Text = labels.GetLabel("EntGroupDetailsSubmit");
			btnCancel1.Text = labels.GetLabel("EntGroupDetailsCancel");
		}

		protected override void OnUnload(EventArgs e)
		{
			if (connection != null)
			{
				dbAccess.CloseDBConnection(connection);
			}
			base.OnUnload(e);
		}
	}
}
