/*
 * Tests the user-facing features of the running EMF host through App: adding and removing
 * user-defined counters, hiding counters, saved options, and the one-click and custom reset
 * buttons. Facts that check saved settings start the host twice with the same fresh serial from
 * App.NewSerial. The second start then sees what the first one stored and no other test's
 * settings. Forms that open on their own are found with OpenForm or handled by a Watcher. Resets
 * are counted through app.Sent and checked on the instrument's records with Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;
using EMFHost;
using Xunit;

namespace EMFModule.Tests
{
    /// <summary>User-defined counters, hide and show, options and one-click resets.</summary>
    public class UserTests
    {
        /// <summary>
        /// Polls the open forms for up to 5000 until a visible one has this class name. The lambda
        /// stores the match in form, which stays null if none appears in time.
        /// </summary>
        private static Form OpenForm(string formClass)
        {
            Form form = null;
            App.Pump(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formClass && f.Visible)) != null, 5000);
            return form;
        }

        /// <summary>
        /// Single throws unless exactly one record has both ids, and a record with a null Value
        /// fails on the dereference.
        /// </summary>
        private static int Value(App app, string device, string emf)
        {
            return app.Instrument.State.Counters.Single(c => c.Counter.Id.Device_ID == device && c.Counter.Id.EMF_ID == emf).Counter.Value.IntValue;
        }

        [Fact]
        public void AddAndRemoveAUserDefinedCounter()
        {
            using (App app = App.Start())
            {
                App.Click(App.Named<LinkLabel>(app.Window, "AddEMF_Lable"));
                Form add = OpenForm("AddUserDefEMFUI");
                ComboBox primary = App.Named<ComboBox>(add, "PrimaryEMFListBox");
                // The primary list offers front inlet and front injector counters, but not Valve9.
                Assert.Contains(primary.Items.Cast<PrimaryCntrList>(), c => c.PrimaryEMF == EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Counter);
                Assert.Contains(primary.Items.Cast<PrimaryCntrList>(), c => c.PrimaryEMF == EMF_PRIMARY_COUNTER_TYPE.Front_Injector_Counter);
                Assert.DoesNotContain(primary.Items.Cast<PrimaryCntrList>(), c => c.PrimaryEMF == EMF_PRIMARY_COUNTER_TYPE.Valve9_Counter);
                using (Watcher ok = App.Answer("OK"))
                {
                    App.Named<Button>(add, "AddButton").PerformClick();
                    // An empty name gives only the EMF_Name_Error message and leaves the form
                    // open.
                    Assert.Equal(new[] { StartTests.Text("EMF_Name_Error") }, ok.Texts);
                }
                Assert.True(add.Visible);

                App.Named<TextBox>(add, "EMFNameText").Text = "Column wash";
                primary.SelectedItem = primary.Items.Cast<PrimaryCntrList>().First(c => c.PrimaryEMF == EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Counter);
                App.Named<Button>(add, "AddButton").PerformClick();
                // The new counter appears on a User defined tab; this is awaited because it is
                // added after the click.
                Assert.True(App.Pump(() => app.Window.Controls.Count > 0 && App.All<TabPage>(app.Window).Any(p => p.Text == "User defined")));
                app.SelectTab("User defined");
                EMFDisplay wash = app.Expand("Column wash");
                // The chosen primary is kept on the counter as the enum's int value.
                Assert.Equal(((int)EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Counter), wash.EMF.EMF_PrimaryCounter);

                App.Click(App.Named<LinkLabel>(wash, "RemoveEMFLinkLabel"));
                Assert.True(App.Pump(() => !App.All<TabPage>(app.Window).Any(p => p.Text == "User defined")));
                // Removing the only user-defined counter drops the tab, and no device 27 record is
                // left.
                Assert.DoesNotContain(app.Instrument.State.Counters, c => c.Counter.Id.Device_ID == "27");
            }
        }

        [Fact]
        public void AddingACounterKeepsTheSelectedTabAndItsLinks()
        {
            using (App app = App.Start())
            {
                app.SelectTab("Column 2");
                App.Click(App.Named<LinkLabel>(app.Window, "AddEMF_Lable"));
                Form add = OpenForm("AddUserDefEMFUI");
                App.Named<TextBox>(add, "EMFNameText").Text = "Column wash";
                App.Named<Button>(add, "AddButton").PerformClick();
                Assert.True(App.Pump(() => App.All<TabPage>(app.Window).Any(p => p.Text == "User defined")));
                TabPage selected = App.All<TabControl>(app.Window).First().SelectedTab;
                // Adding must not move the selection away from Column 2, nor duplicate its Oven
                // Cycles display or its user-defined link.
                Assert.Equal("Column 2", selected.Text);
                Assert.Single(App.All<EMFDisplay>(selected), d => d.EMF.EMFName() == "Oven Cycles");
                Assert.Single(App.All<UserDefinedEMFLink>(selected));
            }
        }

        [Fact]
        public void HiddenCountersStayHiddenUntilShowAll()
        {
            // One fresh serial is used for both starts, so the hidden state stored by the first
            // start is found by the second.
            string serial = App.NewSerial();
            using (App app = App.Start(serial: serial))
            {
                App.Named<CheckBox>(app.Expand("Liner Injections"), "Hide_ChkBx").Checked = true;
                // Ticking Hide_ChkBx marks the counter, and the HideEMF link then hides it.
                App.Click(App.Named<LinkLabel>(app.Window, "HideEMF_Label"));
                Assert.True(App.Pump(() => !app.Displays().Any(d => d.EMF.EMFName() == "Liner Injections")));
            }
            using (App app = App.Start(serial: serial))
            {
                // The counter is still hidden after the restart, while Septum Injections still
                // shows.
                Assert.DoesNotContain(app.Displays(), d => d.EMF.EMFName() == "Liner Injections");
                Assert.Contains(app.Displays(), d => d.EMF.EMFName() == "Septum Injections");
                App.Click(App.Named<LinkLabel>(app.Window, "ShowAllEMF_Label"));
                Assert.True(App.Pump(() => app.Displays().Any(d => d.EMF.EMFName() == "Liner Injections")));
            }
        }

        [Fact]
        public void OptionsAreSavedAndFollowedOnTheNextStart()
        {
            string serial = App.NewSerial();
            using (App app = App.Start(serial: serial))
            using (new Watcher("OptionsScreen", options =>
            {
                App.Named<CheckBox>(options, "SingleTabDisplay").Checked = true;
                App.Named<CheckBox>(options, "AbsoluteTSValue").Checked = true;
                App.Named<Button>(options, "OkButton").PerformClick();
            }))
            {
                App.Click(App.Named<LinkLabel>(app.Window, "OptionsLinkLabel"));
            }
            using (App app = App.Start(serial: serial))
            {
                TabPage single = App.All<TabPage>(app.Window).Single();
                // Expects one tab, named after the instrument's model, holding a display for every
                // counter.
                Assert.Equal(app.Instrument.State.Configuration.ConnectionSettings.ModelName, single.Text);
                Assert.Equal(app.Instrument.State.Counters.Count, app.Displays().Count());
                ThresholdAgeUI age = App.All<ThresholdAgeUI>(app.Expand("Liner Age")).First();
                // With AbsoluteTSValue on, the age editor's RemainingTimeLabel is visible.
                Assert.True(App.Named<Label>(age, "RemainingTimeLabel").Visible);
            }
        }

        [Fact]
        public void OneClickResetsTheDevicesCountersAfterConfirmation()
        {
            using (App app = App.Start())
            {
                app.SelectTab("Instrument");
                PictureBox frontInlet = App.Named<PictureBox>(app.Window, "frontInlet");
                using (App.Answer("Cancel"))
                    App.Click(frontInlet);
                // Cancelling the confirmation sends no reset.
                Assert.Equal(0, app.Sent("EMFReset"));

                using (Watcher ok = App.Answer("OK"))
                {
                    App.Click(frontInlet);
                    // Expects one confirmation, naming the front inlet.
                    Assert.Contains("Front inlet", ok.Texts.Single());
                }
                // Each request is sent on its own thread: wait until the instrument has applied them.
                Assert.True(App.Pump(() => app.Sent("EMFReset") == 3 && Value(app, "1", "1") == 0 && Value(app, "1", "2") == 0));
                // Device 2's counter keeps its 20, because only the front inlet's counters are
                // reset.
                Assert.Equal(20, Value(app, "2", "1"));
            }
        }

        [Fact]
        public void OneClickResetsWithoutMetadata()
        {
            // Metadata is removed from every record before start, yet the front inlet is still
            // reset three times.
            using (App app = App.Start(setup: s => s.Counters.ForEach(c => c.MetaData = null)))
            {
                app.SelectTab("Instrument");
                using (App.Answer("OK"))
                    App.Click(App.Named<PictureBox>(app.Window, "frontInlet"));
                Assert.True(App.Pump(() => app.Sent("EMFReset") == 3 && Value(app, "1", "1") == 0 && Value(app, "1", "2") == 0));
            }
        }

        [Fact]
        public void OneClickInSingleTabModeResetsOnlyThatDevice()
        {
            string serial = App.NewSerial();
            using (App app = App.Start(serial: serial))
            using (new Watcher("OptionsScreen", options =>
            {
                App.Named<CheckBox>(options, "SingleTabDisplay").Checked = true;
                App.Named<Button>(options, "OkButton").PerformClick();
            }))
            {
                App.Click(App.Named<LinkLabel>(app.Window, "OptionsLinkLabel"));
            }
            using (App app = App.Start(serial: serial))
            {
                using (App.Answer("OK"))
                    App.Click(App.Named<PictureBox>(app.Window, "frontInlet"));
                Assert.True(App.Pump(() => Value(app, "1", "1") == 0 && Value(app, "1", "2") == 0));
                // Polling a condition that never holds waits the full 500, so any extra reset
                // would have arrived before the count is checked.
                App.Pump(() => false, 500);
                Assert.Equal(3, app.Sent("EMFReset"));
                Assert.Equal(20, Value(app, "2", "1"));
            }
        }

        [Fact]
        public void CustomButtonResetsTheChosenSet()
        {
            string serial = App.NewSerial();
            using (App app = App.Start(serial: serial))
            {
                app.SelectTab("Instrument");
                PictureBox custom = App.Named<PictureBox>(app.Window, "Custom");
                // The first item of the Custom button's context menu opens CustomEMFSelect.
                custom.ContextMenu.MenuItems[0].PerformClick();
                Form select = OpenForm("CustomEMFSelect");
                CheckedListBox list = App.Named<CheckedListBox>(select, "EMFList");
                // Items are found by their text: the device name, then the counter name.
                list.SetItemChecked(list.Items.IndexOf("Instrument Instrument Run Count"), true);
                list.SetItemChecked(list.Items.IndexOf("Back inlet Gold Seal Injections"), true);
                App.Named<Button>(select, "Ok").PerformClick();

                App.Click(custom);
                // Exactly the two chosen counters, 29/2 and 2/3, are reset, and Septum Injections
                // keeps its 150.
                Assert.True(App.Pump(() => app.Sent("EMFReset") == 2 && Value(app, "29", "2") == 0 && Value(app, "2", "3") == 0));
                Assert.Equal(150, Value(app, "1", "1"));
            }
            using (App app = App.Start(serial: serial))
            {
                app.SelectTab("Instrument");
                App.Named<PictureBox>(app.Window, "Custom").ContextMenu.MenuItems[0].PerformClick();
                CheckedListBox list = App.Named<CheckedListBox>(OpenForm("CustomEMFSelect"), "EMFList");
                // The choice is stored for the serial. The checked items are sorted, so their
                // order does not matter.
                Assert.Equal(new[] { "Back inlet Gold Seal Injections", "Instrument Instrument Run Count" }, list.CheckedItems.Cast<string>().OrderBy(s => s));
            }
        }

        [Fact]
        public void OneClickResetForADeviceWithoutPanelSendsNothing()
        {
            using (App app = App.Start())
            {
                EMFTabDisplayFormat screen = App.All<EMFTabDisplayFormat>(app.Window).Single();
                // Called directly for Column3 with null as the second argument; the test expects
                // no reset and only the one status request.
                screen.HandleOneClickResetAction(Device_Enum.Column3, null);
                // Waiting the full 500 gives any late reset time to show up in the count.
                App.Pump(() => false, 500);
                Assert.Equal(0, app.Sent("EMFReset"));
                Assert.Equal(1, app.StatusRequests());
            }
        }
    }
}
