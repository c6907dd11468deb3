/*
 * Checks that every screen and dialog of the module applies its designer resources: each one is
 * opened, and a non-layout resource value must be found on the control it names. A second test
 * checks F1 help. It puts a script named xdg-open first on PATH, where it records each page it is
 * asked to open. F1 is then pressed on five screens, and the test checks that the recorded pages
 * are the expected topics and that their files exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;
using Xunit;

namespace EMFModule.Tests
{
    public class ResourcesTests
    {
        /// <summary>
        /// Builds a counter wrapper whose only varying part is the type, so each threshold screen
        /// gets a counter of its own kind. It has the value 100, an enabled warning at 1000, an
        /// error at 2000 that is not enabled, and empty metadata.
        /// </summary>
        private static EMFWrapper Counter(_EMF_Type type)
        {
            EMF e = new EMF();
            e.Id = new _EMF_ID_Type { Device_ID = "29", EMF_ID = "1", Type = type };
            e.Value = new _EMF_ValueType { UIntValue = 100, UIntValueSpecified = true };
            e.WarningThreshold = new _Threshold { Enable = true, Value = new _EMF_ValueType { UIntValue = 1000, UIntValueSpecified = true } };
            e.ErrorThreshold = new _Threshold { Value = new _EMF_ValueType { UIntValue = 2000, UIntValueSpecified = true } };
            return new EMFWrapper(e, new _EMF_MetaData());
        }

        /// <summary>
        /// Passes when some property value from the screen's resources (a caption, or a layout
        /// setting other than position and size, which the display may scale) stands on its
        /// control, found by its designer field.
        /// </summary>
        private static void AssertShowsResourceText(Control screen)
        {
            // Reads the designer resources that belong to the screen's own class.
            ResourceManager resources = new ComponentResourceManager(screen.GetType());
            string[] scaled = { "Location", "Size", "ClientSize", "AutoScaleDimensions", "TabIndex" };
            // Reads the invariant-culture set and looks for any one entry that matches. Keys have
            // the form "field.Property", for example "btnOk.Text", and "$this.Text" refers to the
            // screen itself.
            bool applied = resources.GetResourceSet(CultureInfo.InvariantCulture, true, true).Cast<DictionaryEntry>().Any(r =>
            {
                string key = (string)r.Key;
                int dot = key.LastIndexOf('.');
                // Skips keys without a dot and skips empty values, since an empty value could
                // match a blank control that never read its resources.
                if (dot < 0 || scaled.Contains(key.Substring(dot + 1)) || "".Equals(r.Value))
                    return false;
                string name = key.Substring(0, dot);
                // Designer fields are private instance fields, so only fields declared on the
                // screen's own type are found.
                System.Reflection.FieldInfo field = screen.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                object target = name == "$this" ? screen : field == null ? null : field.GetValue(screen);
                System.Reflection.PropertyInfo property = target == null ? null : target.GetType().GetProperty(key.Substring(dot + 1));
                return property != null && r.Value.Equals(property.GetValue(target, null));
            });
            Assert.True(applied, screen.GetType().Name + " shows nothing from its resources");
        }

        /// <summary>Every screen and dialog opens and shows a caption taken from its own resources.</summary>
        [Fact]
        public void EveryScreenOpensWithTextsFromItsResources()
        {
            // The configuration comes from the same InstrumentData.xml that the host instrument
            // uses, taken from the test output folder.
            GCConnectionConfiguration config = new EMFHost.Instrument(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstrumentData.xml")).State.Configuration;
            List<_EMF_ID_Type> ids = new List<_EMF_ID_Type> { Counter(_EMF_Type.Counter).Id };
            AddUserDefEMFUI add = new AddUserDefEMFUI();
            add.SetupUI(config.GCConfiguration);
            Control[] screens =
            {
                add, new CustomEMFSelect(ids), new EMFComponentPanel(), new EMFDisplay(true),
                new EMFScreenTest(), new EMFTabDisplayFormat(), new OneClickActions(config, ids), new OptionsScreen(),
                new ThresholdAgeUI(Counter(_EMF_Type.Age), true, _ThresholdType.Warning),
                new ThresholdCounterUI(Counter(_EMF_Type.Counter), true, _ThresholdType.Warning),
                new ThresholdTimeSpanUI(Counter(_EMF_Type.RunningTime), true, Counter(_EMF_Type.RunningTime).WarningThreshold, _ThresholdType.Warning),
                new UserDefinedEMFLink(),
            };
            try
            {
                foreach (Control screen in screens)
                {
                    // A control that is not a form is placed in a new Form so it is shown and gets
                    // a window. The 100 ms pump lets it finish loading before the check.
                    Form window = screen as Form ?? new Form { Controls = { screen } };
                    window.Show();
                    App.Pump(() => false, 100);
                    AssertShowsResourceText(screen);
                    window.Dispose();
                }
                // The notes dialog opens from the link panel's Print link.
                bool notesChecked = false;
                // The notes dialog is reached only through the Print link, so a watcher checks it
                // when it opens and then cancels it.
                using (new Watcher("EMFNotes", notes =>
                {
                    AssertShowsResourceText(notes);
                    notesChecked = true;
                    App.Named<Button>(notes, "btnCancel").PerformClick();
                }))
                {
                    using (UserDefinedEMFLink links = new UserDefinedEMFLink())
                        App.Click(App.Named<LinkLabel>(links, "printLabel"));
                }
                Assert.True(notesChecked);
            }
            finally
            {
                foreach (Control screen in screens)
                    screen.Dispose();
            }
        }
    

        /// <summary>F1 on each screen that has a help topic opens that topic's page in the viewer.</summary>
        [Fact]
        public void F1OpensTheScreensHelpTopic()
        {
            // Uses a fresh temporary folder so that parallel or earlier runs do not share the log.
            string bin = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "emf-viewer-" + Guid.NewGuid().ToString("N"));
            string opened = System.IO.Path.Combine(bin, "opened.txt");
            System.IO.Directory.CreateDirectory(bin);
            // The script appends its first argument, the page to open, to opened.txt. Putting its
            // folder first on PATH makes it run in place of the real viewer.
            System.IO.File.WriteAllText(System.IO.Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + bin + "/xdg-open").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                EMFNotesHelp();
                using (App app = App.Start())
                    PressF1(App.All<EMFTabDisplayFormat>(app.Window).First());
                Control[] screens = { new OptionsScreen(), new CustomEMFSelect(new List<_EMF_ID_Type>()), new AddUserDefEMFUI() };
                foreach (Control screen in screens)
                {
                    PressF1(screen);
                    screen.Dispose();
                }
                // There are five F1 presses: the notes dialog, the tab display and three screens.
                // The pages may be opened asynchronously, so the test waits up to 5 s for five
                // lines.
                Assert.True(App.Pump(() => System.IO.File.Exists(opened) && System.IO.File.ReadAllLines(opened).Length == 5, 5000));
                string[] pages = System.IO.File.ReadAllLines(opened);
                // The names are sorted ordinally so the comparison does not depend on the order of
                // the presses.
                Assert.Equal(new[] { "Add_a_new_user_defined_EMF.htm", "Custom_EMF_Reset.htm", "Display_Options.htm", "EMF.htm", "Printing_Notes.htm" },
                    pages.Select(System.IO.Path.GetFileName).OrderBy(p => p, StringComparer.Ordinal).ToArray());
                Assert.All(pages, page => Assert.True(System.IO.File.Exists(page), page));
            }
            finally
            {
                // Restores PATH and removes the script folder even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
                System.IO.Directory.Delete(bin, true);
            }
        }

        /// <summary>
        /// Gives the focus to a control inside the screen and presses F1 on it: the key-down message takes the
        /// message loop's path, which hands it to the focused control before dispatching it.
        /// </summary>
        private static void PressF1(Control screen)
        {
            screen.FindForm().Show();
            // Focuses the first selectable control inside the screen.
            Control focused = App.All<Control>(screen).First(c => c.CanSelect);
            focused.Select();
            // 0x100 is the Windows WM_KEYDOWN message, and its wParam carries the F1 key code.
            Message keyDown = Message.Create(focused.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero);
            focused.PreProcessControlMessage(ref keyDown);
        }

        private static void EMFNotesHelp()
        {
            using (new Watcher("EMFNotes", notes => { PressF1(notes); App.Named<Button>(notes, "btnCancel").PerformClick(); }))
            using (UserDefinedEMFLink links = new UserDefinedEMFLink())
                App.Click(App.Named<LinkLabel>(links, "printLabel"));
        }
    }
}
