using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace LordeRia.classes
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class RptLogin
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal RptLogin()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("LordeRia.classes.RptLogin", typeof(RptLogin).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string txtLoginDate1_OutputFormat
        {
            get { return ResourceManager.GetString("txtLoginDate1_OutputFormat", resourceCulture); }
        }

        public static string txtLoginStatus1_OutputFormat
        {
            get { return ResourceManager.GetString("txtLoginStatus1_OutputFormat", resourceCulture); }
        }
    }
}
