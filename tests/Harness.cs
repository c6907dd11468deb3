using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using EMFHost;

namespace EMFModule.Tests
{
    /// <summary>
    /// Runs the program in the test's thread: the host stand-in's Open joins the item to the
    /// instrument stand-in, and Pump processes window messages until a condition holds.
    /// </summary>
    internal sealed class App : IDisposable
    {
        public Instrument Instrument;
        public EMFGenericItemUI Item;
        public Form Window;
        public readonly List<string> Requests = new List<string>();

        /// <summary>Starts the program with the given app settings and a fresh serial number.</summary>
        public static App Start(string screen = null, string frequency = "3600", Action<InstrumentState> setup = null, bool waitForCounters = true, string serial = null)
        {
            SetAppSettings(screen, frequency);
            App p = new App();
            p.Instrument = new Instrument(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstrumentData.xml"));
            p.Instrument.State.SerialNumber = serial ?? NewSerial();
            if (setup != null)
                setup(p.Instrument.State);
            p.Item = new EMFGenericItemUI();
            p.Item.RequestResponse += xml => { lock (p.Requests) p.Requests.Add(xml); };
            p.Window = EMFHost.Program.Open(p.Item, p.Instrument);
            if (waitForCounters)
                Assert(Pump(() => p.Displays().Any()), "no counter display appeared");
            return p;
        }

        /// <summary>A serial number no settings file has been kept for.</summary>
        public static string NewSerial()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        public IEnumerable<EMFDisplay> Displays()
        {
            return All<EMFDisplay>(Window).Where(d => d.Visible);
        }

        public EMFDisplay Display(string name)
        {
            return Displays().First(d => All<Label>(d).Any(l => l.Name == "EMFName" && l.Text.EndsWith(name)));
        }

        /// <summary>Opens a counter display's details, where its threshold editors are.</summary>
        public EMFDisplay Expand(string name)
        {
            EMFDisplay display = Display(name);
            Button more = Named<Button>(display, "HideCtrl");
            if (more.Text == "+")
                more.PerformClick();
            return display;
        }

        /// <summary>The requests of one kind that the item has sent.</summary>
        public int Sent(string type)
        {
            lock (Requests)
                return Requests.Count(r => r.Contains("<Type>" + type + "</Type>"));
        }

        /// <summary>The user actions that the link panel keeps for the report.</summary>
        public List<UserAction> UserActions()
        {
            UserDefinedEMFLink links = All<UserDefinedEMFLink>(Window).First();
            return (List<UserAction>)typeof(UserDefinedEMFLink).GetField("m_UserActionList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(links);
        }

        /// <summary>Waits until the next status reply after the current one has been shown.</summary>
        public void WaitForStatusCount(int count)
        {
            Assert(Pump(() => StatusRequests() >= count, 30000), "no status request");
            Pump(() => false, 300);
        }

        public int StatusRequests()
        {
            lock (Requests)
                return Requests.Count(r => r.Contains("<Type>GetEMFStatus</Type>"));
        }

        public void Dispose()
        {
            // Stop answering, so the item's status timer has nothing to deliver to closed windows.
            typeof(EMFGenericItemUI).GetField("RequestResponse", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Item, null);
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
            Pump(() => false, 100);
        }

        /// <summary>
        /// Sets the app settings that the item reads, as the host's .config would give them. Mono
        /// reads the .config once per process, so its loaded configuration is changed in place.
        /// </summary>
        public static void SetAppSettings(string screen, string frequency)
        {
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Configuration loaded = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system, null);
            KeyValueConfigurationCollection settings = loaded.AppSettings.Settings;
            settings.Remove("EMFUI");
            if (screen != null)
                settings.Add("EMFUI", screen);
            settings.Remove("EMFFrequency");
            settings.Add("EMFFrequency", frequency);
        }

        /// <summary>Processes window messages until the condition holds or the time runs out.</summary>
        public static bool Pump(Func<bool> until, int timeoutMs = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (until())
                    return true;
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return until();
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }

        public static T Named<T>(Control root, string name) where T : Control
        {
            return All<T>(root).First(c => c.Name == name);
        }

        /// <summary>
        /// Answers every message box that opens with the button of that caption and records the
        /// message texts, until the returned watcher is disposed.
        /// </summary>
        public static Watcher Answer(string button)
        {
            Watcher w = null;
            w = new Watcher("MessageBoxForm", f =>
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                w.Texts.Add(text == null ? f.Text : (string)text.GetValue(f));
                All<Button>(f).First(x => x.Text == button).PerformClick();
            });
            return w;
        }

        /// <summary>Clicks a control (a picture button) as the user would.</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Brings a device's tab to the front.</summary>
        public void SelectTab(string text)
        {
            All<TabControl>(Window).First().SelectedTab = All<TabPage>(Window).Single(p => p.Text == text);
            Pump(() => false, 100);
        }

        /// <summary>Clicks a link as the user would.</summary>
        public static void Click(LinkLabel link)
        {
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new TimeoutException(message);
        }
    }

    /// <summary>
    /// Acts on each window of the given class when it opens (also inside a modal loop), until
    /// disposed.
    /// </summary>
    internal sealed class Watcher : IDisposable
    {
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
        private readonly HashSet<Form> m_Seen = new HashSet<Form>();
        public readonly List<string> Texts = new List<string>();

        public Watcher(string formClass, Action<Form> act)
        {
            m_Timer.Interval = 50;
            m_Timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == formClass && f.Visible).ToList())
                {
                    if (m_Seen.Add(f))
                        act(f);
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
