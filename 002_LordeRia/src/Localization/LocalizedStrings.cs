using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Localization
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "9.0.0.0")]
    internal class LocalizedStrings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal LocalizedStrings()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager Manager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("Localization.LocalizedStrings", typeof(LocalizedStrings).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string MessageText01() { return Manager.GetString("MessageText01", resourceCulture); }
        internal static string MessageText02() { return Manager.GetString("MessageText02", resourceCulture); }
        internal static string MessageText03() { return Manager.GetString("MessageText03", resourceCulture); }
        internal static string MessageText04() { return Manager.GetString("MessageText04", resourceCulture); }
        internal static string MessageText05() { return Manager.GetString("MessageText05", resourceCulture); }
        internal static string MessageText06() { return Manager.GetString("MessageText06", resourceCulture); }
        internal static string MessageText07() { return Manager.GetString("MessageText07", resourceCulture); }
        internal static string MessageText08() { return Manager.GetString("MessageText08", resourceCulture); }
        internal static string MessageText09() { return Manager.GetString("MessageText09", resourceCulture); }
        internal static string MessageText10() { return Manager.GetString("MessageText10", resourceCulture); }
        internal static string MessageText11() { return Manager.GetString("MessageText11", resourceCulture); }
        internal static string MessageText12() { return Manager.GetString("MessageText12", resourceCulture); }
        internal static string MessageText13() { return Manager.GetString("MessageText13", resourceCulture); }
        internal static string MessageText14() { return Manager.GetString("MessageText14", resourceCulture); }
        internal static string MessageText15() { return Manager.GetString("MessageText15", resourceCulture); }
        internal static string MessageText16() { return Manager.GetString("MessageText16", resourceCulture); }
        internal static string MessageText17() { return Manager.GetString("MessageText17", resourceCulture); }
        internal static string MessageText18() { return Manager.GetString("MessageText18", resourceCulture); }
        internal static string MessageText19() { return Manager.GetString("MessageText19", resourceCulture); }
        internal static string MessageText20() { return Manager.GetString("MessageText20", resourceCulture); }
        internal static string MessageText21() { return Manager.GetString("MessageText21", resourceCulture); }
    }
}
