using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace LordeRia.classes
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class RptFileUpload
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal RptFileUpload()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("LordeRia.classes.RptFileUpload", typeof(RptFileUpload).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string txtAssigned1_OutputFormat
        {
            get { return ResourceManager.GetString("txtAssigned1_OutputFormat", resourceCulture); }
        }

        public static string txtDescription1_OutputFormat
        {
            get { return ResourceManager.GetString("txtDescription1_OutputFormat", resourceCulture); }
        }

        public static string txtUploadDate1_OutputFormat
        {
            get { return ResourceManager.GetString("txtUploadDate1_OutputFormat", resourceCulture); }
        }
    }
}
