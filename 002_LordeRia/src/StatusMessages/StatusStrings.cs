using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace StatusMessages
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "9.0.0.0")]
    internal class StatusStrings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal StatusStrings()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager Manager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("StatusMessages.StatusStrings", typeof(StatusStrings).Assembly);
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

        internal static string StatusText01() { return Manager.GetString("StatusText01", resourceCulture); }
        internal static string StatusText02() { return Manager.GetString("StatusText02", resourceCulture); }
        internal static string StatusText03() { return Manager.GetString("StatusText03", resourceCulture); }
        internal static string StatusText04() { return Manager.GetString("StatusText04", resourceCulture); }
        internal static string StatusText05() { return Manager.GetString("StatusText05", resourceCulture); }
        internal static string StatusText06() { return Manager.GetString("StatusText06", resourceCulture); }
        internal static string StatusText07() { return Manager.GetString("StatusText07", resourceCulture); }
        internal static string StatusText08() { return Manager.GetString("StatusText08", resourceCulture); }
        internal static string StatusText09() { return Manager.GetString("StatusText09", resourceCulture); }
        internal static string StatusText10() { return Manager.GetString("StatusText10", resourceCulture); }
    }
}
