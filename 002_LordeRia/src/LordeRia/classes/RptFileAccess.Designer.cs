using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace LordeRia.classes
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    public class RptFileAccess
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal RptFileAccess()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("LordeRia.classes.RptFileAccess", typeof(RptFileAccess).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string txtAccessDate1_OutputFormat
        {
            get { return ResourceManager.GetString("txtAccessDate1_OutputFormat", resourceCulture); }
        }

        public static string txtFileAssignedTo1_OutputFormat
        {
            get { return ResourceManager.GetString("txtFileAssignedTo1_OutputFormat", resourceCulture); }
        }
    }
}
