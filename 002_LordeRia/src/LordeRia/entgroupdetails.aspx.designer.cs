using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace LordeRia
{
    public partial class entgroupdetails : System.Web.UI.Page
    {
        protected HtmlInputHidden hidID1;
        protected Table Table1;
        protected Label lblParagraph1;
        protected ValidationSummary validationsummary1;
        protected Table Table2;
        protected Label lblEntityGroup1;
        protected TextBox txtEntityGroupName1;
        protected RequiredFieldValidator vEntityGroupName1;
        protected RegularExpressionValidator vregxEntityGroupName1;
        protected CustomValidator vcustEntityGroupName1;
        protected TextBox txtDescription1;
        protected RegularExpressionValidator vregxDescription1;
        protected Table Table3;
        protected Button btnSubmit1;
        protected Button btnCancel1;
    }
}
