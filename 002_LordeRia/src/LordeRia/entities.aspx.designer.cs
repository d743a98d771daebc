using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace LordeRia
{
    public partial class entities : System.Web.UI.Page
    {
        protected Panel Panel1;
        protected Table Table1;
        protected Label lblEntitiesDesc1;
        protected Table Table2;
        protected ValidationSummary validationsummary1;
        protected TextBox txtEntityName1;
        protected Button btnSearch1;
        protected Label lblSpacer1;
        protected Button btnAdd1;
        protected RegularExpressionValidator vregxentityname1;
        protected AutoCompleteExtender autoComplete1;
        protected LinkButton lnkPrevious;
        protected Label lblSpacer2;
        protected LinkButton lnkNext;
        protected GridView gvEntities1;
        protected Table Table3;
    }
}
