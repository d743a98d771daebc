// Stand-in for the DataDynamics ActiveReports library, which no package registry serves.
// It only declares the types that LordeRia/RptFileAccess.cs derives from and declares fields of.
namespace DataDynamics.ActiveReports
{
    using System.ComponentModel;

    public class ActiveReport3 : Component
    {
    }

    public class Section : Component
    {
    }

    public class PageHeader : Section
    {
    }

    public class Detail : Section
    {
    }

    public class PageFooter : Section
    {
    }

    public class ReportHeader : Section
    {
    }

    public class ReportFooter : Section
    {
    }

    public class ARControl : Component
    {
    }

    public class TextBox : ARControl
    {
    }

    public class Label : ARControl
    {
    }

    public class ReportInfo : ARControl
    {
    }
}
