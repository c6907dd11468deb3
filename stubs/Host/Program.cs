// Stand-in for the host program that loads the EMF plug-in (the host does not exist here).
// It does the host's part and no more: it creates the item, shows its control in a window titled
// with the item's caption, answers each request through the instrument stand-in and asks the item
// whether the window may close.
using System;
using System.IO;
using System.Windows.Forms;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.RapidControl;

namespace EMFHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Instrument instrument = new Instrument(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstrumentData.xml"));
            EMFGenericItemUI item = new EMFGenericItemUI();
            Application.Run(Open(item, instrument));
        }

        /// <summary>
        /// Joins the item to the instrument and returns the window that shows the item's control.
        /// Each request is answered before the handler returns.
        /// </summary>
        public static Form Open(EMFGenericItemUI item, Instrument instrument)
        {
            item.RequestResponse += delegate(string xmlRequest)
            {
                item.ReturnedRequestResponse(instrument.Answer(xmlRequest));
            };
            IRCIFBase control = item.CreateControl();
            Form window = control as Form;
            if (window == null)
            {
                window = new Form();
                window.ClientSize = new System.Drawing.Size(820, 500);
                // A control that sizes itself to its content (EMFScreen) keeps its size, and the
                // window scrolls when it is larger; any other control fills the window.
                window.AutoScroll = true;
                Control shown = (Control)control;
                if (!shown.AutoSize)
                    shown.Dock = DockStyle.Fill;
                window.Controls.Add(shown);
                window.Show();
            }
            window.Text = item.Caption;
            window.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                e.Cancel = !item.CanClose();
            };
            return window;
        }
    }
}
