/*
 * Drives the running EMF host through App. Each fact starts the host, may first change the
 * instrument's counter state, finds a counter's display and its warning or error editor, and types
 * and clicks as a user would. It then checks both the display and the instrument's own records.
 * Results are awaited with App.Pump before they are asserted. App.Answer collects message-box
 * texts for comparison, and app.Sent counts the requests sent. The last fact checks the report
 * texts of UserAction on its own.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.Analytical.GC7890;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;
using EMFHost;
using Xunit;

namespace EMFModule.Tests
{
    public class ThresholdTests
    {
        /// <summary>
        /// Single throws unless exactly one record in the instrument's state has both ids, so a
        /// missing or doubled counter fails the test here.
        /// </summary>
        private static CounterRecord Record(App app, string device, string emf)
        {
            return app.Instrument.State.Counters.Single(c => c.Counter.Id.Device_ID == device && c.Counter.Id.EMF_ID == emf);
        }

        /// <summary>
        /// Finds the one editor for the warning or the error limit among the controls of type T
        /// inside the display; finding none, or more than one, fails.
        /// </summary>
        private static T Editor<T>(EMFDisplay display, _ThresholdType type) where T : Control, IThresholdUI
        {
            return App.All<T>(display).Single(e => e.Type == type);
        }

        [Fact]
        public void SetAndDisableACounterThreshold()
        {
            using (App app = App.Start())
            {
                EMFDisplay liner = app.Expand("Liner Injections");
                ThresholdCounterUI warning = Editor<ThresholdCounterUI>(liner, _ThresholdType.Warning);
                App.Named<TextBox>(warning, "ThresholdValueText").Text = "60";
                App.Named<Button>(warning, "setThresholdBtn").PerformClick();
                // The new value is awaited rather than read at once, because the display need not
                // show it right after the click.
                Assert.True(App.Pump(() => app.Display("Liner Injections").EMF.WarningThreshold.Value.IntValue == 60));
                // Once lowered to 60, the warning is expected to be due for Liner Injections.
                Assert.True(app.Display("Liner Injections").EMF.WarningThreshold.Due);
                Assert.Equal("60", App.Named<TextBox>(warning, "ThresholdValueText").Text);
                // The last recorded user action reports the counter by device and name and carries
                // the new value.
                Assert.Contains("Front inlet Liner Injections", app.UserActions().Last().ReportString());
                Assert.Contains("60", app.UserActions().Last().ReportString());

                // Unchecking the error editor's enable box alone must disable the error limit,
                // both on the display and on record 1/2, the instrument's Liner Injections.
                App.Named<CheckBox>(Editor<ThresholdCounterUI>(liner, _ThresholdType.Error), "ThresholdEnable").Checked = false;
                Assert.True(App.Pump(() => !app.Display("Liner Injections").EMF.ErrorThreshold.Enable));
                Assert.False(Record(app, "1", "2").Counter.ErrorThreshold.Enable);
            }
        }

        [Fact]
        public void SetThresholdsOnAgeAndTimeSpanCounters()
        {
            using (App app = App.Start())
            {
                ThresholdAgeUI age = Editor<ThresholdAgeUI>(app.Expand("Liner Age"), _ThresholdType.Warning);
                // With list index 2 and 10 in DaysCtrl, the test expects 864000 seconds, which is
                // ten days.
                App.Named<ListBox>(age, "TimeUnitlistbox").SelectedIndex = 2;
                App.Named<NumericUpDown>(age, "DaysCtrl").Value = 10;
                App.Named<Button>(age, "set_button").PerformClick();
                Assert.True(App.Pump(() => app.Display("Liner Age").EMF.WarningThreshold.Value.UIntValue == 10 * 86400));

                // 1200 days is past the counter's maximum of 1095 days: the message, and nothing is sent.
                ThresholdAgeUI ageError = Editor<ThresholdAgeUI>(app.Display("Liner Age"), _ThresholdType.Error);
                App.Named<NumericUpDown>(ageError, "DaysCtrl").Value = 1200;
                using (Watcher ok = App.Answer("OK"))
                {
                    App.Named<Button>(ageError, "set_button").PerformClick();
                    // Exactly one message is expected, built from the LimitValueGreaterThanMax
                    // text with the maximum and the day unit.
                    Assert.Equal(new[] { string.Format(StartTests.Text("LimitValueGreaterThanMax"), 1095, StartTests.Text("Days")) }, ok.Texts);
                }
                Assert.Equal(0, app.Sent("SetEMFErrorThreshold"));

                // The hours-only editor of Bead On sends the hours that are typed.
                app.SelectTab("Front detector");
                ThresholdTimeSpanUI beadOn = Editor<ThresholdTimeSpanUI>(app.Expand("Bead On"), _ThresholdType.Warning);
                App.Named<NumericUpDown>(beadOn, "HoursCtrl").Value = 20;
                App.Named<Button>(beadOn, "set_button").PerformClick();
                // The 20 typed hours become 72000 seconds on record 3/13.
                Assert.True(App.Pump(() => Record(app, "3", "13").Counter.WarningThreshold.Value.UIntValue == 20 * 3600));

                // The Column 1 tab is picked on the first TabControl directly, not through
                // SelectTab.
                App.All<TabControl>(app.Window).First().SelectedTab = App.All<TabPage>(app.Window).Single(p => p.Text == "Column 1");
                ThresholdTimeSpanUI onTime = Editor<ThresholdTimeSpanUI>(app.Expand("On time"), _ThresholdType.Warning);
                App.Named<CheckBox>(onTime, "ThresholdEnable").Checked = true;
                // Enabling starts the warning 20% below the enabled error threshold.
                Assert.True(App.Pump(() => app.Display("On time").EMF.WarningThreshold.Enable));
                // With the error at 3600000 seconds, 3600000 / 100 * 20 = 720000, so the warning
                // starts at 2880000. The division comes first, so any remainder below 100 is
                // dropped.
                Assert.Equal(3600000u - 3600000u / 100 * 20, Record(app, "21", "8").Counter.WarningThreshold.Value.UIntValue);
            }
        }

        [Fact]
        public void DueAgeAndCycleCountersTurnYellowAndRed()
        {
            // Now, in seconds since 1970 in UTC; the setup below writes ages as this moment less a
            // number of days.
            uint now = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            using (App app = App.Start(setup: s =>
            {
                // Liner Age is set 40 days old, past its 30-day warning of 2592000 seconds used
                // further down, and Oven Cycles is set to 1200 cycles.
                s.Counters.Single(c => c.Counter.Id.EMF_ID_Label == "Liner Age").Counter.Value.UIntValue = now - 40 * 86400;
                s.Counters.Single(c => c.Counter.Id.EMF_ID_Label == "Oven Cycles").Counter.Value.IntValue = 1200;
            }))
            {
                // Forty days, past the warning, gives yellow. The cycle count of 1200 must already
                // pass the error limit to give red.
                Assert.Equal(Color.Yellow, App.Named<EMFProgressBar>(app.Display("Liner Age"), "EMFValueProgressBar").ProgressBarColor);
                app.SelectTab("Column 2");
                Assert.Equal(Color.Red, App.Named<EMFProgressBar>(app.Display("Oven Cycles"), "EMFValueProgressBar").ProgressBarColor);
            }
        }

        [Fact]
        public void EnablingAnAgeErrorStartsAboveTheWarning()
        {
            using (App app = App.Start())
            {
                // Opens the Front injector tab, where Syringe Age is record 19/3.
                App.All<TabControl>(app.Window).First().SelectedTab = App.All<TabPage>(app.Window).Single(p => p.Text == "Front injector");
                ThresholdAgeUI error = Editor<ThresholdAgeUI>(app.Expand("Syringe Age"), _ThresholdType.Error);
                App.Named<CheckBox>(error, "ThresholdEnable").Checked = true;
                uint warning = 90u * 86400;
                Assert.True(App.Pump(() => Record(app, "19", "3").Counter.ErrorThreshold.Enable));
                // The warning of 90 days is 7776000 seconds; 7776000 / 100 * 20 = 1555200, so the
                // error starts at 9331200.
                Assert.Equal(warning + warning / 100 * 20, Record(app, "19", "3").Counter.ErrorThreshold.Value.UIntValue);
            }
        }

        [Fact]
        public void ContradictingThresholdsShowTheirMessageAndSendNothing()
        {
            using (App app = App.Start())
            using (Watcher ok = App.Answer("OK"))
            {
                EMFDisplay liner = app.Expand("Liner Injections");
                ThresholdCounterUI warning = Editor<ThresholdCounterUI>(liner, _ThresholdType.Warning);
                App.Named<TextBox>(warning, "ThresholdValueText").Text = "300";
                App.Named<Button>(warning, "setThresholdBtn").PerformClick();
                ThresholdCounterUI error = Editor<ThresholdCounterUI>(liner, _ThresholdType.Error);
                App.Named<TextBox>(error, "ThresholdValueText").Text = "50";
                // Each value is refused on its own: 300 passes the error limit and 50 falls below
                // the warning of 100. That gives one message each, in that order.
                App.Named<Button>(error, "setThresholdBtn").PerformClick();

                Assert.Equal(new[] { StartTests.Text("WarningGreaterThanError"), StartTests.Text("ErrorLessThanWarning") }, ok.Texts);
                Assert.Equal(0, app.Sent("SetEMFWarningThreshold") + app.Sent("SetEMFErrorThreshold"));
                // A refused value is replaced by the stored warning of 100.
                Assert.Equal("100", App.Named<TextBox>(warning, "ThresholdValueText").Text);
            }
        }

        [Fact]
        public void RefusedValuesSendNothing()
        {
            // The setup removes the error threshold of Liner Injections before start.
            using (App app = App.Start(setup: s => s.Counters.Single(c => c.Counter.Id.EMF_ID_Label == "Liner Injections").Counter.ErrorThreshold = null))
            using (Watcher ok = App.Answer("OK"))
            {
                ThresholdCounterUI warning = Editor<ThresholdCounterUI>(app.Expand("Liner Injections"), _ThresholdType.Warning);
                TextBox text = App.Named<TextBox>(warning, "ThresholdValueText");
                text.Text = "abc";
                App.Named<Button>(warning, "setThresholdBtn").PerformClick();
                // Text that is not a number is put back to the stored 100. The single message
                // checked below shows it raised no message of its own.
                Assert.Equal("100", text.Text);

                // Past the maximum, with no error editor on this counter.
                text.Text = "200000";
                App.Named<Button>(warning, "setThresholdBtn").PerformClick();
                // Only the limit message for 200000 appears, with the maximum of 100000
                // injections.
                Assert.Equal(new[] { string.Format(StartTests.Text("LimitValueGreaterThanMax"), 100000, StartTests.Text("Injection_Unit")) }, ok.Texts);
                Assert.Equal("100", text.Text);
                Assert.Equal(0, app.Sent("SetEMFWarningThreshold"));
            }
        }

        [Fact]
        public void EnablingALimitWithoutAStoredValueProposesOne()
        {
            // The setup clears the value of EMV at Last Tune and disables both of its limits.
            using (App app = App.Start(frequency: "1", setup: s =>
            {
                EMF emv = s.Counters.Single(c => c.Counter.Id.EMF_ID_Label == "EMV at Last Tune").Counter;
                emv.Value = null;
                emv.WarningThreshold.Enable = false;
                emv.ErrorThreshold.Enable = false;
            }))
            {
                // The instrument drops some thresholds: each editor shows its limit as disabled.
                app.SelectTab("Front detector");
                CheckBox beadOnWarning = App.Named<CheckBox>(Editor<ThresholdTimeSpanUI>(app.Expand("Bead On"), _ThresholdType.Warning), "ThresholdEnable");
                app.SelectTab("Front inlet");
                CheckBox linerError = App.Named<CheckBox>(Editor<ThresholdCounterUI>(app.Expand("Liner Injections"), _ThresholdType.Error), "ThresholdEnable");
                CheckBox septumWarning = App.Named<CheckBox>(Editor<ThresholdCounterUI>(app.Expand("Septum Injections"), _ThresholdType.Warning), "ThresholdEnable");
                CheckBox ageError = App.Named<CheckBox>(Editor<ThresholdAgeUI>(app.Expand("Liner Age"), _ThresholdType.Error), "ThresholdEnable");
                // Thresholds are removed from the instrument's records after the editors are open:
                // the Liner Injections error, the Septum Injections warning, the Liner Age error
                // and the Bead On warning.
                Record(app, "1", "2").Counter.ErrorThreshold = null;
                Record(app, "1", "1").Counter.WarningThreshold = null;
                Record(app, "1", "12").Counter.ErrorThreshold = null;
                Record(app, "3", "13").Counter.WarningThreshold = null;
                Assert.True(App.Pump(() => !linerError.Checked && !septumWarning.Checked && !ageError.Checked && !beadOnWarning.Checked));

                // Each proposal starts 20% away from the other, enabled limit.
                linerError.Checked = true;
                Assert.True(App.Pump(() => Record(app, "1", "2").Counter.ErrorThreshold != null));
                // Taken from the enabled warning of 100: 100 + 20 = 120.
                Assert.Equal(120, Record(app, "1", "2").Counter.ErrorThreshold.Value.IntValue);
                septumWarning.Checked = true;
                Assert.True(App.Pump(() => Record(app, "1", "1").Counter.WarningThreshold != null));
                // Taken from the enabled error of 200: 200 - 40 = 160.
                Assert.Equal(160, Record(app, "1", "1").Counter.WarningThreshold.Value.IntValue);
                ageError.Checked = true;
                Assert.True(App.Pump(() => Record(app, "1", "12").Counter.ErrorThreshold != null));
                // Taken from the Liner Age warning of 2592000 seconds (30 days): 2592000 / 100 *
                // 20 = 518400, giving 3110400.
                Assert.Equal(2592000u + 2592000u / 100 * 20, Record(app, "1", "12").Counter.ErrorThreshold.Value.UIntValue);

                // A tune counter without a value and with no enabled limit.
                app.SelectTab("Mass Spec");
                App.Named<CheckBox>(Editor<ThresholdCounterUI>(app.Expand("EMV at Last Tune"), _ThresholdType.Warning), "ThresholdEnable").Checked = true;
                // Enabling still succeeds with neither a value nor another limit to start from.
                Assert.True(App.Pump(() => Record(app, "28", "5").Counter.WarningThreshold.Enable));
            }
        }

        [Fact]
        public void LoadDefaultsPutsTheDefaultThresholdsBack()
        {
            // The setup raises the first record's limits to 120 and 300; the test reads that
            // record back as Septum Injections.
            using (App app = App.Start(setup: s => { s.Counters[0].Counter.WarningThreshold.Value.IntValue = 120; s.Counters[0].Counter.ErrorThreshold.Value.IntValue = 300; }))
            {
                EMFDisplay septum = app.Expand("Septum Injections");
                App.Click(App.Named<LinkLabel>(septum, "LoadDefaultsLink"));
                // Defaults bring back an error of 200 and a warning of 100. The error is awaited
                // first, and then the warning is read.
                Assert.True(App.Pump(() => app.Display("Septum Injections").EMF.ErrorThreshold.Value.IntValue == 200));
                Assert.Equal(100, app.Display("Septum Injections").EMF.WarningThreshold.Value.IntValue);
            }
        }

        [Fact]
        public void ResetAsksFirst()
        {
            using (App app = App.Start())
            {
                Button reset = App.Named<Button>(app.Expand("Septum Injections"), "ResetEMFBtn");
                using (App.Answer("Cancel"))
                    reset.PerformClick();
                // Cancelling sends no reset.
                Assert.Equal(0, app.Sent("EMFReset"));

                using (Watcher ok = App.Answer("OK"))
                {
                    reset.PerformClick();
                    // The confirmation text names the counter.
                    Assert.Equal(new[] { string.Format(StartTests.Text("EMFResetConfirmation"), "Septum Injections") }, ok.Texts);
                }
                Assert.True(App.Pump(() => App.Named<Label>(app.Display("Septum Injections"), "EMFValueLabel").Text == "0"));
                // The report carries 150, the value before the reset, while the label already
                // shows 0.
                Assert.Contains("150", app.UserActions().Last().ReportString());
            }
        }

        [Fact]
        public void ReportStringNamesDeviceCounterAndValue()
        {
            // Device 1 with counters 2 and 12, which the reports name as Front inlet Liner
            // Injections and Front inlet Liner Age.
            _EMF_ID_Type counter = new _EMF_ID_Type { Device_ID = "1", EMF_ID = "2", Type = _EMF_Type.Counter };
            _EMF_ID_Type age = new _EMF_ID_Type { Device_ID = "1", EMF_ID = "12", Type = _EMF_Type.Age };
            UserAction warning = new UserAction { ActionType = ControlRequestItemType.SetEMFWarningThreshold, ID = counter, Value = new _EMF_ValueType { IntValue = 60, IntValueSpecified = true } };
            UserAction error = new UserAction { ActionType = ControlRequestItemType.SetEMFErrorThreshold, ID = age, Value = new _EMF_ValueType { UIntValue = 2 * 86400, UIntValueSpecified = true } };
            UserAction reset = new UserAction { ActionType = ControlRequestItemType.EMFReset, ID = counter, Value = new _EMF_ValueType { IntValue = 80, IntValueSpecified = true } };
            UserAction defaults = new UserAction { ActionType = ControlRequestItemType.SetEMFDefaults, ID = counter };

            Assert.Contains("Front inlet Liner Injections", warning.ReportString());
            Assert.Contains("60", warning.ReportString());
            Assert.Contains("Front inlet Liner Age", error.ReportString());
            Assert.Contains("2", error.ReportString());
            Assert.Contains("80", reset.ReportString());
            Assert.Contains("Front inlet Liner Injections", defaults.ReportString());
            // A status request gives an empty report.
            Assert.Equal(string.Empty, new UserAction { ActionType = ControlRequestItemType.GetEMFStatus, ID = counter }.ReportString());
        }
    }
}
