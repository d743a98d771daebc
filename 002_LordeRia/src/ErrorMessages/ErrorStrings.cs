using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ErrorMessages
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "9.0.0.0")]
    internal class ErrorStrings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal ErrorStrings()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager Manager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("ErrorMessages.ErrorStrings", typeof(ErrorStrings).Assembly);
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

        internal static string ErrorText01() { return Manager.GetString("ErrorText01", resourceCulture); }
        internal static string ErrorText02() { return Manager.GetString("ErrorText02", resourceCulture); }
        internal static string ErrorText03() { return Manager.GetString("ErrorText03", resourceCulture); }
        internal static string ErrorText04() { return Manager.GetString("ErrorText04", resourceCulture); }
        internal static string ErrorText05() { return Manager.GetString("ErrorText05", resourceCulture); }
        internal static string ErrorText06() { return Manager.GetString("ErrorText06", resourceCulture); }
        internal static string ErrorText07() { return Manager.GetString("ErrorText07", resourceCulture); }
        internal static string ErrorText08() { return Manager.GetString("ErrorText08", resourceCulture); }
        internal static string ErrorText09() { return Manager.GetString("ErrorText09", resourceCulture); }
        internal static string ErrorText10() { return Manager.GetString("ErrorText10", resourceCulture); }
        internal static string ErrorText11() { return Manager.GetString("ErrorText11", resourceCulture); }
    }
}
