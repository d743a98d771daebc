// Stand-in for AjaxControlToolkit, which no package registry serves.
// Only the two extender controls that the report and manage pages declare; they render nothing.
namespace AjaxControlToolkit
{
    using System.Web.UI;

    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
    }

    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
    }
}
