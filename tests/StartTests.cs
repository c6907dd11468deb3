using System.Linq;
using System.Windows.Forms;
using Agilent.Analytical.GC7890;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Xunit;

namespace EMFModule.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsATabPerDeviceWithTheInstrumentsCounters()
        {
            using (App app = App.Start())
            {
                Assert.Equal(app.Item.Caption, app.Window.Text);
                TabControl tabs = App.All<TabControl>(app.Window).First();
                Assert.Contains("Front inlet", tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.Equal(app.Instrument.State.Counters.Select(c => c.Counter.Id.Device_ID).Distinct().Count(), tabs.TabPages.Count);
                EMFDisplay septum = app.Display("Septum Injections");
                Assert.Equal("150", App.Named<Label>(septum, "EMFValueLabel").Text);
            }
        }
    }
}
