using System;
using System.Configuration;
using System.Reflection;

namespace Tests
{
    /// <summary>
    /// Under Mono the first System.Web control or HttpContext that a test makes switches the process
    /// to the web configuration system, which can't read the settings outside a hosted site; tests
    /// that read the program's settings put the client one back first.
    /// </summary>
    static class ClientConfig
    {
        public static void Restore()
        {
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null,
                Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }
    }
}
