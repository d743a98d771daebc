using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace LordeRia
{
    public partial class entdetails : System.Web.UI.Page
    {
        protected HtmlInputHidden hidID1;
        protected Table Table1;
        protected Label lblParagraph1;
        protected ValidationSummary validationsummary1;
        protected Table Table2a;
        protected Label lblEntityName1;
        protected Label lblEntityName2;
        protected TextBox txtEntityName1;
        protected RequiredFieldValidator vEntityName1;
        protected RegularExpressionValidator vregxEntityName1;
        protected TextBox txtEntityName2;
        protected RequiredFieldValidator vEntityName2;
        protected RegularExpressionValidator vregxEntityName2;
        protected Table Table2b;
        protected Label lblExternalID1;
        protected TextBox txtExternalID1;
        protected RequiredFieldValidator vExternalID1;
        protected RegularExpressionValidator vregxExternalID1;
        protected Table Table2c;
        protected TextBox txtDescription1;
        protected RegularExpressionValidator vregxDescription1;
        protected TextBox txtExpireFiles1;
        protected CustomValidator vcustexpirefiles1;
        protected Table Table2d;
        protected TextBox txtMaxFileSize1;
        protected CustomValidator vcustmaxfilesize1;
        protected TextBox txtMaxRequestSize1;
        protected CustomValidator vcustmaxrequestsize1;
        protected Table Table2e;
        protected DropDownList sltEncryptFiles1;
        protected DropDownList sltEncryptionKeySize1;
        protected Table Table3;
        protected Button btnSubmit1;
        protected Button btnCancel1;
    }
}
