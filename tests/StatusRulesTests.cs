/*
 * Checks the counter model behind the status display without a running instrument. A helper builds
 * status XML with one entry, deserializes it through Utility.GetFromXml and wraps that entry in an
 * EMFWrapper. The facts then check its name, value texts, progress-bar maximum, key equality and
 * the ids found from resource names. Test parallelization is switched off for the whole assembly.
 */
using System;
using System.Collections.Generic;
using Agilent.Analytical.GC7890;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMFModule.Tests
{
    /// <summary>The rules the status display rests on: a counter read from status XML.</summary>
    public class StatusRulesTests
    {
        /// <summary>
        /// Builds device 1, counter 1, with a warning that is always enabled and due, and an error
        /// that is enabled but due only when errorDue is set. The type text goes into the Type
        /// element unchanged, so "Date" and "TimeSpan" give the other counter kinds.
        /// </summary>
        private static EMFWrapper ReadCounter(int value, int warning, int error, bool errorDue, string type = "Counter")
        {
            string xml = "<EMFListHolder><list><Id><EMF_ID>1</EMF_ID><Device_ID>1</Device_ID><Type>" + type + "</Type></Id>"
                + "<Value><IntValue>" + value + "</IntValue></Value>"
                + "<WarningThreshold><Enable>true</Enable><Due>true</Due><Value><IntValue>" + warning + "</IntValue></Value></WarningThreshold>"
                + "<ErrorThreshold><Enable>true</Enable><Due>" + (errorDue ? "true" : "false") + "</Due><Value><IntValue>" + error + "</IntValue></Value></ErrorThreshold>"
                + "</list></EMFListHolder>";
            EMFListHolder holder = Utility.GetFromXml<EMFListHolder>(xml);
            return new EMFWrapper(holder.List[0]);
        }

        [Fact]
        public void CounterFromStatusXmlGivesNameValueAndBarMaximum()
        {
            EMFWrapper counter = ReadCounter(150, 100, 200, false);

            Assert.True(counter.CheckValidity());
            Assert.Equal("Front inlet Septum Injections", counter.ToString());
            Assert.Equal("150", EMFWrapper.ValueInStringForm(counter));
            Assert.Equal("100", EMFWrapper.WarningInStringForm(counter));
            // The error is not due, so the bar ends at the error threshold of 200.
            Assert.Equal(200, counter.ProgressBarMaximum);
        }

        [Fact]
        public void DueErrorThresholdPutsBarMaximumAboveValue()
        {
            EMFWrapper counter = ReadCounter(250, 100, 200, true);

            // The value of 250 is past the due error of 200, so the bar reaches past the value:
            // 250 + 1 + 50 = 301, where 50 is 20% of the value.
            Assert.Equal(250 + 1 + 250.0 / 100 * 20, counter.ProgressBarMaximum);
        }

        [Fact]
        public void DateAndTimeSpanCountersWithIntThresholdsGiveTheErrorThresholdAsBarMaximum()
        {
            // Seconds since 1970 in UTC, less ten days, so the Date value is a moment ten days
            // back.
            int tenDaysAgo = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - 10 * 86400;
            Assert.Equal(30 * 86400, ReadCounter(tenDaysAgo, 86400, 30 * 86400, false, "Date").ProgressBarMaximum);
            Assert.Equal(3600, ReadCounter(100, 50, 3600, false, "TimeSpan").ProgressBarMaximum);
        }

        [Fact]
        public void CountersWithTheSameTextIdsAreOneKey()
        {
            // Two wrappers around separate EMF objects with the same Device_ID and EMF_ID text
            // must match in the set, so equality and hashing go by those ids.
            HashSet<EMFWrapper> counters = new HashSet<EMFWrapper> { new EMFWrapper(new EMF { Id = new _EMF_ID_Type { Device_ID = "Pump", EMF_ID = "Seal" } }) };

            Assert.Contains(new EMFWrapper(new EMF { Id = new _EMF_ID_Type { Device_ID = "Pump", EMF_ID = "Seal" } }), counters);
        }

        [Fact]
        public void ResourceIdsGiveTheirOwnDeviceAndCounter()
        {
            // Valves 10 to 12 are not taken for valve 1; each column counter has its own id.
            Assert.Equal("17", EMFUtilityClass.getEMFIDfromResourceID("Valve11.Rotor.Activations").Device_ID);
            Assert.Equal("7", EMFUtilityClass.getEMFIDfromResourceID("Valve1.Rotor.Activations").Device_ID);
            Assert.Equal("2", EMFUtilityClass.getEMFIDfromResourceID("Column1.OvenCycles").EMF_ID);
            Assert.Equal("8", EMFUtilityClass.getEMFIDfromResourceID("Column1.On_time").EMF_ID);
        }
    }
}
