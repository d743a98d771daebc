using System;
using System.ComponentModel;
using System.Globalization;

namespace Designers
{
    /// <summary>
    /// The names of the upload frame's posted fields, and the lookup of the upload's resources.
    /// </summary>
    internal class UploadResources
    {
        internal const string PageKey = "pwPageKey";
        /// <summary>
        /// ASP.NET's own event-target field, so the frame's post reaches the manager.
        /// </summary>
        internal const string NETTargetKey = "__EVENTTARGET";
        internal const string EventTargetKey = "pwEventTarget";
        internal const string EventSrcKey = "pwEventSource";

        /// <summary>
        /// The resources are not shipped and their names are coded: a lookup gives back its key.
        /// </summary>
        internal static string GetString(string name, CultureInfo culture)
        {
            return name;
        }
    }

    /// <summary>
    /// The texts of messages. Their resources are not shipped and their keys are coded: a lookup
    /// gives back its key.
    /// </summary>
    internal class ResourceText
    {
        internal static string GetString(string key)
        {
            return key;
        }
    }

    /// <summary>
    /// A property's or event's description, fetched by its key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class BriderixDescriptionAttribute : DescriptionAttribute
    {
        public BriderixDescriptionAttribute(string key) : base(ResourceText.GetString(key))
        {
        }
    }
}
