namespace Designers.r
{
    /// <summary>
    /// The base of the library's designers: the ASP.NET control designer, which gives them the
    /// designed Component and the place-holder HTML.
    /// </summary>
    internal class ComponentDesigner : System.Web.UI.Design.ControlDesigner
    {
    }
}
