/*
 * Shows the EMF entries parsed from a status XML string in a list box and, when one is picked,
 * fills the labels and threshold controls with that entry's data. setEMFxml rebuilds the list and
 * reports problems through ErrorLabel. Selecting a list item runs EmfList_SelectedIndexChanged,
 * which hands the item to setEMFData. The events, auto-properties and empty methods here carry no
 * logic of their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.RapidControl;
using Agilent.RapidControl.Types;
using Agilent.Analytical.WS7890.Client;
using Agilent.RapidControl.GenericInterfaces;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public partial class EMFScreenTest : Form , EMFUIInterface
    {
        public EMFScreenTest()
        {
            InitializeComponent();
 
            // These labels are blanked after InitializeComponent so they stay empty until an entry
            // is selected, replacing any text set from the resources.
            DeviceId.Text = string.Empty;
            EMFId.Text =  string.Empty;
            EMFValueLabel.Text = string.Empty;
        }

        #region RequestResponse

        #region events

        #region DriverRequest
            [CLSCompliant(false)]
            public event DriverRequestEventHandler DriverRequest;
        #endregion

            #region LogEntry
            [CLSCompliant(false)]
            public event LogEntryEventHandler LogEntry;
        #endregion

            #region ReturnedRequestResponse
            /// <summary>
            /// Left empty, so XML responses handed to the form are dropped.
            /// </summary>
            public void ReturnedRequestResponse(string xmlResponse)
        {

        }
        #endregion

        #endregion

        #endregion

        #region RapidControlIF

        #region events

            #region DriverRequestEventDelegate

            #region FireDirectControl

            #region DirectControl
            [CLSCompliant(false)]
            public event DirectControlEventHandler DirectControl;
            #endregion

        #endregion

            #region RequestResponse
            [CLSCompliant(false)]
            public event RequestResponseEventHandler RequestResponse;
        #endregion

        #endregion

        #endregion

        #endregion

        #region DriverRequests
        /// <summary>
        /// Lower-case wrapper around Form.Close, so callers can close the form through
        /// EMFUIInterface.
        /// </summary>
        public void close()
        {
            Close();
        }

        #endregion

        #region GCRequests
        public string SerialNumber
        {
            get;
            set;
        }

        public GC_Configuration GCConfiguration
        {
            get; 
            set;
        }

        public GCConnectionConfiguration ConnectionConfiguration
        {
            get; 
            set;
        }

        public string Model
        {
            get;
            set; 
        }

        public _EMF_MetaData[] MetaData
        {
            get; 
            set;
        }

        public string ConnectionAddress
        {
            get; 
            set;
        }

        public void HasGCOwnership(bool bHasOwnership)
        {
        }

        public void setEMFxml(string EMFStatusXml)
        {
            // The list is cleared on every call, so each status string replaces the previous
            // entries rather than adding to them.
            EmfList.Items.Clear();
            // Only an exact empty string takes the "Empty status string" branch; any other string,
            // including null, goes on to parsing.
            if (EMFStatusXml != string.Empty)
            {
                EMFListHolder listHolder = Utility.GetFromXml<EMFListHolder>(EMFStatusXml);
                // A parse result that is null, has a null List or an empty List is all treated as
                // "no EMF present".
                if ((listHolder != null) && (listHolder.List != null) && (listHolder.List.Length != 0))
                {
                    foreach (EMF emf in listHolder.List)
                    {
                        try
                        {
                            // ErrorLabel is hidden after each successful add, so the last entry
                            // decides it: with three entries where only the first throws, the
                            // label ends up hidden.
                            EmfList.Items.Add(new EMFWrapper(emf));
                            ErrorLabel.Visible = false;
                        }
                        catch (ArgumentNullException arge)
                        {
                            ErrorLabel.Visible  = true;
                            ErrorLabel.Text = arge.Message;
                            ErrorLabel.ForeColor = Color.Red;
                        }
                    }
                }
                else
                {
                    ErrorLabel.Visible = true;
                    ErrorLabel.Text = "No EMF present in the status string.";
                    ErrorLabel.ForeColor = Color.Red;
                }
            }
            else
            {
                ErrorLabel.Visible = true;
                ErrorLabel.Text = "Empty status string received....";
                ErrorLabel.ForeColor = Color.Red;
            }
        }

        public void setupUIComponents(string EMFStatusXml)
        {
        }

        /// <summary>
        /// Show opens the form without blocking, so ShowUI returns right away.
        /// </summary>
        public void ShowUI()
        {
            Show();
        }

        #endregion
        #region UIRequests

        #region ExitingHandler
        public event ExitingHandler Exiting;
        #endregion

        #region SetThresholdDelg
        public event SetThresholdDelg setWarningThreshold;
        #endregion

        #region SetThresholdDelg
        public event SetThresholdDelg setErrorThreshold;
        #endregion

        #region SetDefaultThreshold
        public event SetDefaultThreshold SetDefaultThresholds;
        #endregion

        #region ResetEMFRequest
        public event ResetEMFRequest ResetEMFRequest;
        #endregion

        #region AddUserDefinedEMFDelg
        public event AddUserDefinedEMFDelg AddUserDefinedEMF;
        #endregion

        #region RemoveUserDefinedEMFDelg
        public event RemoveUserDefinedEMFDelg RemoveUserDefinedEMF;
        #endregion

        #region EMFRefreshRequest
        public event EMFRefreshRequest RefreshEMFListRequest;
        #endregion

        public void setEMFData(EMF e)
        {
            // e and e.Id are read without null checks, so a null entry or id throws here.
            DeviceId.Text = e.Id.Device_ID;
            EMFId.Text = e.Id.EMF_ID;
            EMFValueLabel.Text = EMFWrapper.ValueInStringForm (e);
            EMFTypeLabel.Text = e.Id.Type.ToString ();

            // The threshold text is rewritten only while its box lacks focus, so a status refresh
            // does not overwrite a value the user is typing. The Specified box is still updated.
            if ((e.WarningThreshold != null) && (e.WarningThreshold.Enable))
            {
                if (WarningThresholdVal.Focused == false)
                {
                    WarningThresholdVal.Text = EMFWrapper.WarningInStringForm(e);
                }
                WarningSpecified.Checked = true;
            }
            else
            {
                // With the threshold missing or disabled, the text box keeps whatever text it last
                // held; only the checkbox is cleared.
                WarningSpecified.Checked = false;
            }

            // Due is checked separately from Enable, so a threshold can show as due while not
            // enabled. A null threshold clears both boxes.
            if ((e.WarningThreshold != null) && (e.WarningThreshold.Due))
            {
                WarningDue.Checked = true;
            }
            else
            {
                WarningDue.Checked = false;
            }

            // The error threshold follows the same rules as the warning threshold above.
            if ((e.ErrorThreshold != null) && (e.ErrorThreshold.Enable))
            {
                if (ErrorThresholdValue.Focused == false)
                {
                    ErrorThresholdValue.Text = EMFWrapper.ErrorInStringForm(e);
                }
                ErrorSpecified.Checked = true;
            }
            else
            {
                ErrorSpecified.Checked = false;
            }

            if ((e.ErrorThreshold != null) && (e.ErrorThreshold.Due))
            {
                ErrorDue.Checked = true;
            }
            else
            {
                ErrorDue.Checked = false;
            }
        }

        #endregion

        #region Event Handlers

        #region EmfList
        private void EmfList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list in setEMFxml also raises this event with nothing selected, so a
            // null selection has to return here before the cast.
            if (EmfList.SelectedItem == null)
            {
                return;
            }
            // The selected item is cast back to EMFWrapper and passed where setEMFData expects an
            // EMF.
            setEMFData((EMFWrapper)EmfList.SelectedItem);
            
        }
        #endregion
        #endregion
    }
}
