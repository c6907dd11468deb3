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
        /// the system's viewer for that kind of file.
        /// </summary>
        public static void ShowDriverHelp(string topic)
        {
            string helpFolder = Path.Combine(Path.GetDirectoryName(typeof(HelpInfo).Assembly.Location), "Help");
            string page = Path.Combine(helpFolder, topic.Replace('/', Path.DirectorySeparatorChar));
            try
            {
                Process.Start(new ProcessStartInfo(page) { UseShellExecute = true });
            }
            catch (Win32Exception e)
            {
                tsHelp.TraceEvent(TraceEventType.Error, 0, "Help topic " + page + " could not be opened. " + e.Message);
            }
        }
    }
}
