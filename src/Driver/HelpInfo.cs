using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Agilent.Analytical.GC7890
{
    /// <summary>
    /// Opens the driver's help pages, which ship in the Help folder beside the driver assembly.
    /// </summary>
    public static class HelpInfo
    {
        private static TraceSource tsHelp = new TraceSource("EMF7890", SourceLevels.All);

        /// <summary>
        /// Opens a topic, given as a path relative to the Help folder (e.g. "EMF/EMF.htm"), with
        /// the system's viewer for that kind of file: the shell on Windows, xdg-open elsewhere.
        /// </summary>
        public static void ShowDriverHelp(string topic)
        {
            // CodeBase is where the driver was loaded from, also when the loader runs a shadow copy.
            string driverFolder = Path.GetDirectoryName(new Uri(typeof(HelpInfo).Assembly.CodeBase).LocalPath);
            string helpFolder = Path.Combine(driverFolder, "Help");
            string page = Path.Combine(helpFolder, topic.Replace('/', Path.DirectorySeparatorChar));
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    Process.Start(new ProcessStartInfo(page) { UseShellExecute = true });
                else
                    Process.Start(new ProcessStartInfo("xdg-open", "\"" + page + "\"") { UseShellExecute = false });
            }
            catch (Win32Exception e)
            {
                tsHelp.TraceEvent(TraceEventType.Error, 0, "Help topic " + page + " could not be opened. " + e.Message);
            }
        }
    }
}
