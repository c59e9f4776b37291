using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gardadex;
using Xunit;

// The controls share NrcData, config.xml and the registry, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// test.runsettings gives the tests a home, config folder and registry of their own.
    /// </summary>
    public static class Sandbox
    {
        public static readonly string ConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Gardadex Video", "OverDrive NRCS Plugin", "config.xml");

        /// <summary>
        /// Starts a test with no stored settings.
        /// </summary>
        public static void Reset()
        {
            if (File.Exists(ConfigFile))
                File.Delete(ConfigFile);
        }

        /// <summary>
        /// The scripting object as the pages reach it: the browser's ObjectForScripting.
        /// </summary>
        public static COMScriptingWindow External(Control control)
        {
            return (COMScriptingWindow)control.Controls.OfType<WebBrowser>().Single().ObjectForScripting;
        }
    }
}
