/*
 * Tests how the module starts against the host instrument and keeps itself up to date. This covers
 * one tab per device with status icons, counter values that follow changes in the instrument, and
 * the screen chosen by a setting. It also covers resets that need confirmation, the waiting text
 * while the instrument is offline, a status tick whose request throws, and replies nobody asked
 * for. App.Start takes the screen setting, a refresh frequency, an optional change to the
 * instrument's state, and whether to wait for the counters.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Agilent.Analytical.GC7890;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Xunit;

namespace EMFModule.Tests
{
    public class StartTests
    {
        internal static string Text(string name)
        {
            // Reads the same EMFUtility resource the module uses, so the expected text matches the
            // text on screen in any culture.
            return new ResourceManager("Agilent.Analytical.GC7890.Driver.EMFNameSpace.EMFUtility", typeof(EMFDisplay).Assembly).GetString(name);
        }

        [Fact]
        public void StartShowsATabPerDeviceWithTheInstrumentsCountersAndRefreshes()
        {
            using (App app = App.Start(frequency: "1"))
            {
                Assert.Equal(app.Item.Caption, app.Window.Text);
                TabControl tabs = App.All<TabControl>(app.Window).First();
                // The module should show exactly one tab for each distinct Device_ID among the
                // instrument's counters.
                Assert.Equal(app.Instrument.State.Counters.Select(c => c.Counter.Id.Device_ID).Distinct().Count(), tabs.TabPages.Count);
                EMFDisplay septum = app.Display("Septum Injections");
                Assert.Equal("150", App.Named<Label>(septum, "EMFValueLabel").Text);
                // Front inlet has a due warning, back inlet a due error, column 2 nothing due.
                TabPage[] pages = tabs.TabPages.Cast<TabPage>().ToArray();
                Assert.Equal(EMFUtilityClass.Warning_TabImageIndex, pages.Single(p => p.Text == "Front inlet").ImageIndex);
                Assert.Equal(EMFUtilityClass.Error_TabImageIndex, pages.Single(p => p.Text == "Back inlet").ImageIndex);
                Assert.Equal(EMFUtilityClass.Clean_TabImageIndex, pages.Single(p => p.Text == "Column 2").ImageIndex);

                // Changes the instrument's state directly. The next status reply then carries 170,
                // and the label must show it within 5 s.
                app.Instrument.State.Counters[0].Counter.Value.IntValue = 170;
                Assert.True(App.Pump(() => App.Named<Label>(app.Display("Septum Injections"), "EMFValueLabel").Text == "170", 5000));
            }
        }

        [Fact]
        public void TheSettingPicksTheScreen()
        {
            using (App app = App.Start("EMFScreen"))
                Assert.Single(App.All<EMFScreen>(app.Window));
            // A setting the module does not know gives the tab display.
            using (App app = App.Start("Unknown"))
                Assert.Single(App.All<EMFTabDisplayFormat>(app.Window));
            using (App app = App.Start("EMFScreenTest", waitForCounters: false))
            {
                Assert.IsType<EMFScreenTest>(app.Window);
                ListBox list = App.Named<ListBox>(app.Window, "EmfList");
                Assert.True(App.Pump(() => list.Items.Count == app.Instrument.State.Counters.Count));
                // The first list entry is the first counter, whose value is 150.
                list.SelectedIndex = 0;
                Assert.Equal("150", App.Named<Label>(app.Window, "EMFValueLabel").Text);
            }
        }

        [Fact]
        public void EMFScreenResetsAfterConfirmation()
        {
            using (App app = App.Start("EMFScreen", frequency: "1"))
            {
                Button reset = App.Named<Button>(app.Expand("Septum Injections"), "ResetEMFBtn");
                // Cancel must send nothing and OK must send one reset, so a count of exactly 1
                // shows that the cancelled click sent no request.
                using (App.Answer("Cancel"))
                    reset.PerformClick();
                using (App.Answer("OK"))
                    reset.PerformClick();
                Assert.True(App.Pump(() => App.Named<Label>(app.Display("Septum Injections"), "EMFValueLabel").Text == "0"));
                Assert.Equal(1, app.Sent("EMFReset"));
            }
        }

        [Fact]
        public void OfflineInstrumentGivesTheWaitingText()
        {
            using (App app = App.Start(setup: s => s.Online = false, waitForCounters: false))
            {
                // Waits for the first status reply. While offline the module shows no counter
                // displays, only the waiting text.
                app.WaitForStatusCount(1);
                Assert.Empty(app.Displays());
                Assert.Contains(App.All<Label>(app.Window), l => l.Visible && l.Text == Text("Getting_Info_from_GC"));
            }
        }

        [Fact]
        public void AStatusTickWhoseRequestThrowsLetsNoExceptionOut()
        {
            using (App app = App.Start())
            {
                // After this, every request the item makes throws.
                app.Item.RequestResponse += xml => { throw new UnSolicitedResponseException(); };
                // The status timer's callback runs on a thread-pool thread, where an exception
                // that leaves it ends the process.
                typeof(EMFGenericItemUI).GetMethod("GenerateEMFStatusRequest", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app.Item, new object[] { null });
                Assert.Equal(2, app.StatusRequests());
            }
        }

        [Fact]
        public void RepliesNobodyAskedForAreRejected()
        {
            using (App app = App.Start())
            {
                // A configuration-parameter reply that was never requested must throw.
                ControlResponseItem reply = new ControlResponseItem { Type = ControlResponseItemType.GetConfigurationParameter, Response = new IdValue<string>("GC.Model", "x").PutToXml() };
                Assert.Throws<UnSolicitedResponseException>(() => app.Item.ReturnedRequestResponse(reply.PutToXml()));

                // A status that was not requested is dropped.
                app.Instrument.State.Counters[0].Counter.Value.IntValue = 999;
                // A real status answer from the instrument is delivered with no request pending.
                // After 300 ms the label still shows 150, which shows the reply was dropped.
                app.Item.ReturnedRequestResponse(app.Instrument.Answer(new ControlRequestItem { Type = ControlRequestItemType.GetEMFStatus }.PutToXml()));
                App.Pump(() => false, 300);
                Assert.Equal("150", App.Named<Label>(app.Display("Septum Injections"), "EMFValueLabel").Text);
            }
        }
    }
}
