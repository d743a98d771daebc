using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace LordeRia
{
    public partial class delete : System.Web.UI.Page
    {
        protected HtmlInputHidden hidID1;
        protected HtmlInputHidden hidName1;
        protected HtmlInputHidden hidLastName1;
        protected HtmlInputHidden hidType1;
        protected Table tblSysUser1;
        protected ValidationSummary validationsummary1;
        protected Label lblParagraph1;
        protected CustomValidator vcustID1;
        protected Table tblSysUser4;
        protected Button btnSubmit1;
        protected Button btnCancel1;
    }
}
