//  Description: This file contains the class which provides the GUI for each
//	maintenance feature supported by the instrument.
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Analytical.WS7890.Client;
using System.Threading;
using System.Diagnostics;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public partial class EMFDisplay : UserControl
    {
        // defines the trace source for EMF display
        private static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);

        /// <summary>
        /// Parameterless delegate that wraps RefreshUI, so the refresh can be handed to
        /// Control.Invoke when it must run on the thread that created the controls.
        /// </summary>
        private delegate void RefreshUIDelegate();

        /// <summary>
        /// Callback for a warning threshold change. raiseSetThresholdEvent calls it only after
        /// HandleSetThresholdReq has accepted the value. If it is left null, an accepted request is
        /// dropped without notice.
        /// </summary>
        public SetThresholdDelg setWarningThreshold;
        /// <summary>
        /// Callback for an error threshold change, called by raiseSetThresholdEvent under the same
        /// rules as setWarningThreshold.
        /// </summary>
        public SetThresholdDelg setErrorThreshold;
        /// <summary>
        /// Called with the whole current EMF when the remove link is clicked. RefreshUI shows that
        /// link only for a user-defined device when this display has ownership.
        /// </summary>
        public RemoveUserDefinedEMFDelg RemoveUserDefinedEMF = null;
        /// <summary>
        /// Called with the EMF's Id and its current Value, but only after the user confirms the
        /// reset dialog with OK.
        /// </summary>
        public ResetEMFRequest ResetEMFRequest = null;
        /// <summary>
        /// Called with the EMF Id from the load-defaults link. RefreshUI makes that link visible
        /// only when the metadata carries a DefaultValue.
        /// </summary>
        public SetDefaultThreshold SetDefaultThresholds;
        /// <summary>
        /// Backing field for the EMF property. It stays null until setEMF runs, and the EMF setter
        /// reads m_EMF.Id, so setEMF must bind an EMF before the setter is used.
        /// </summary>
        EMFWrapper m_EMF = null;
        /// <summary>
        /// Backing field for DetailsHidden. The constructor sets it to true, so the detail group
        /// box starts collapsed.
        /// </summary>
        private bool m_DetailHidden = false;
        //declare the object for warning and error UI
        IThresholdUI m_WarningUIInterface = null;
        /// <summary>
        /// Threshold editor for the error limit, created in setEMF from the EMF type.
        /// HandleSetThresholdReq also uses it to redraw the editor after it rejects a value.
        /// </summary>
        IThresholdUI m_ErrorUIInterface = null;
        /// <summary>
        /// Permanent hover tooltip on HideCtrl, set while the hide checkbox is checked. remove()
        /// disposes it and sets it to null, and the checkbox handler skips it from then on.
        /// </summary>
        private ToolTip m_HideCtrlToolTip = null;
        /// <summary>
        /// Tooltip that explains why the reset button is disabled for a read-only EMF. It is
        /// cleared again when the EMF is not read-only.
        /// </summary>
        private ToolTip m_ResetBtnToolTip = null;
        /// <summary>
        /// Ownership flag. It enables the reset button and shows the remove link, and it is passed
        /// to every threshold editor that setEMF creates.
        /// </summary>
        private bool m_bHasOwnership = false;//by default no ownership
        /// <summary>
        /// Short-lived tooltip created each time the hide checkbox is checked and disposed when the
        /// box is unchecked.
        /// </summary>
        private ToolTip m_TempHideCtrlToolTip = null;
        private System.Threading.Timer m_RefreshUITimer = null;

        /// <summary>
        /// Parameterless constructor. It chains to the main constructor with ownership set to true.
        /// </summary>
        public EMFDisplay() :this(true)
        { }

        /// <summary>
        /// Builds the designer controls, collapses the details and creates both tooltips. Labels,
        /// thresholds and the progress bar stay empty until setEMF binds an EMF.
        /// </summary>
        public EMFDisplay(bool bHasOwnership)
        {
            // Stored before InitializeComponent so the flag is already set when the reset button
            // state is chosen below.
            m_bHasOwnership = bHasOwnership;
            InitializeComponent();
            // InitializeComponent added DetailGrpBx to Controls. Setting this to true removes it
            // again and sets HideCtrl to "+", so the control starts in its collapsed state.
            DetailsHidden = true;
            m_HideCtrlToolTip = new ToolTip();
            m_ResetBtnToolTip = new ToolTip();
            // Reset follows ownership for now. setEMF can later turn it off for a read-only EMF,
            // even when this display has ownership.
            ResetEMFBtn.Enabled = m_bHasOwnership;
        }
        /// <summary>
        /// The EMF bound to this display. Every refresh, validation and callback in this class
        /// reads it through this property.
        /// </summary>
        public EMFWrapper EMF
        {
            get
            {
                return m_EMF;
            }
            // Accepts a replacement only when both Device_ID and EMF_ID match the current EMF. For
            // example, if the current EMF has device "3" and EMF "13", a new value with device "3"
            // and EMF "14" is traced as an error and ignored, and the old EMF stays bound.
            set 
            {
                // all method shall assume that ID remains same throughout
                if (value.Id.Device_ID == m_EMF.Id.Device_ID && value.Id.EMF_ID == m_EMF.Id.EMF_ID)
                {
                    // The field is replaced before RefreshUI, so the labels and progress bar show
                    // the new values.
                    m_EMF = value;
                    RefreshUI();
                    // set the warning threshold
                    m_EMF.WarningThreshold = value.WarningThreshold;
                    // set the interface for warning
                    if (m_WarningUIInterface != null)
                    {
                        // An editor exists only if setEMF created one for this EMF type. It
                        // receives the new threshold and parent EMF before redrawing, so it does
                        // not redraw from stale data.
                        m_WarningUIInterface.Threshold = value.WarningThreshold;
                        m_WarningUIInterface.ParentEMF = value;
                        m_WarningUIInterface.RefreshUI();
                    }
                    // set the error threshold
                    m_EMF.ErrorThreshold = value.ErrorThreshold;
                    // set the interface for error
                    if (m_ErrorUIInterface != null)
                    {
                        // Same update for the error editor, in the same order: threshold first,
                        // then parent, then redraw.
                        m_ErrorUIInterface.Threshold = value.ErrorThreshold;
                        m_ErrorUIInterface.ParentEMF = value;
                        m_ErrorUIInterface.RefreshUI();
                    }                    
                }
                else
                {
                    // Built from m_EMF, which is still the old EMF, and from value, so the trace
                    // shows both IDs.
                    tsEMF.TraceEvent(TraceEventType.Error,0,"For " + "EMFDisplay of " + this.m_EMF.ToString() 
                        + " new EMF is being passed whose ID does not match with existing one. New EMF - " 
                        + value.ToString() + ". This is ignored.");
                }
            }
        } // end of EMF

        // Expose the checked state of the checkbox, so that outside class can find out, should the
        // UI should be updated. Only GenericEMFUI is checking this state.
        public bool isHiddenChecked
        {
            get
            {
                return Hide_ChkBx.Checked;
            }

        } // end of isHiddenChecked

        /// <summary>
        /// Binds an EMF for the first time. It stores the EMF and refreshes the labels, decides
        /// whether reset is allowed, and then builds a warning editor and an error editor that suit
        /// the EMF type. Each editor's SetThreshold event is routed through HandleSetThresholdReq.
        /// A threshold that is missing or marked unsupported shows its "not specified" label
        /// instead of an editor.
        /// </summary>
        public void setEMF(EMFWrapper passedEMF)
        {
            using (new ScopeTracer(tsEMF, "setEMF (" + passedEMF.ToString() + ")"))
            {
                // Validate the passedEMF irrespective of tracelevel
                if (!passedEMF.CheckValidity())
                {
                    // A failed validity check is only traced. Binding continues with the same EMF.
                    tsEMF.TraceEvent(TraceEventType.Error, 0, "EMFDisplay can not be created for "
                        + passedEMF.ToString() + ". EMF appears to be invalid.");
                }
                // Set before RefreshUI and before the EMF getter is used below, because that
                // getter simply returns this field.
                m_EMF = passedEMF;
                RefreshUI();
                // Disable reset functionality for read only EMFs
                if (passedEMF.MetaData != null && passedEMF.MetaData.ReadOnlySpecified && passedEMF.MetaData.ReadOnly)
                {
                    // Read-only applies only when ReadOnlySpecified and ReadOnly are both true.
                    // The button is then disabled whatever the ownership is, and the tooltip says
                    // why.
                    ResetEMFBtn.Enabled = false;
                    m_ResetBtnToolTip.Show(EMFUtility.ResetDisableToolTip, ResetEMFBtn);
                }
                else
                {
                    // If the EMF is not read-only, or has no metadata, ownership decides.
                    // RemoveAll clears any read-only tooltip left from before.
                    ResetEMFBtn.Enabled = m_bHasOwnership;
                    m_ResetBtnToolTip.RemoveAll();
                }

                // Warning editors are allowed unless the metadata explicitly states SupportWarning
                // as false. Null metadata or an unspecified flag both leave this true.
                bool bCreateUI = true;
                // determine if UI for warning can be created
                if (EMF.MetaData != null && EMF.MetaData.SupportWarningSpecified &&
                    !EMF.MetaData.SupportWarning)
                {
                    bCreateUI = false;
                }
                // Before initializing the UI control - Warning, make sure that
                // threshold is specified in the EMF
                if (bCreateUI && EMF.WarningThreshold != null)
                {
                    // Check for counter type
                    if ((EMF.Id.Type == _EMF_Type.Counter)
                        || (EMF.Id.Type == _EMF_Type.Cycle)
                        || (EMF.Id.Type == _EMF_Type.Multiplier))
                    {
                        // Counter, Cycle and Multiplier values all use the counter editor.
                        m_WarningUIInterface = new ThresholdCounterUI(EMF, m_bHasOwnership,
                            _ThresholdType.Warning);
                    }
                    // Check for Tuned
                    else if ((EMF.Id.Type == _EMF_Type.TunePressure)
                        || (EMF.Id.Type == _EMF_Type.TuneTemperature) || (EMF.Id.Type == _EMF_Type.TuneVoltage))
                    {
                        // The three tune types share the counter editor as well.
                        m_WarningUIInterface = new ThresholdCounterUI(EMF, m_bHasOwnership,
                            _ThresholdType.Warning);
                    }
                    // Check for Age
                    else if (EMF.Id.Type == _EMF_Type.Age)
                    {
                        // Age gets its own editor; unlike the running-time editor, it is not
                        // handed the threshold here.
                        m_WarningUIInterface = new ThresholdAgeUI(EMF, m_bHasOwnership, _ThresholdType.Warning);
                    }
                    // Check for running time
                    else if (EMF.Id.Type == _EMF_Type.RunningTime)
                    {
                        // RunningTime gets a time-span editor, which also receives the warning
                        // threshold in its constructor.
                        m_WarningUIInterface = new ThresholdTimeSpanUI(EMF, m_bHasOwnership, EMF.WarningThreshold, _ThresholdType.Warning);
                    }

                    // If no branch above matched and no editor was created earlier, the field is
                    // still null, and the "not specified" label is shown.
                    if (m_WarningUIInterface != null)
                    {
                        // Edits from the editor are routed through HandleSetThresholdReq, so range
                        // and ordering checks run before any callback is raised.
                        m_WarningUIInterface.SetThreshold += new SetThresholdValueDelg(HandleSetThresholdReq);
                        m_WarningUIInterface.Threshold = EMF.WarningThreshold;
                        m_WarningUIInterface.Type = _ThresholdType.Warning;
                        m_WarningUIInterface.BeginUIRefresh();

                        // The editor's control is hosted inside the warning group box, and the
                        // placeholder label is hidden behind it.
                        WarningGrpBxLbl.Controls.Add(m_WarningUIInterface.UIControl);
                        WarningNotSpecifiedLbl.Visible = false;
                    }
                    else
                    {
                        WarningNotSpecifiedLbl.Visible = true;
                    }
                }
                else
                {
                    // Reached when warnings are unsupported or the warning threshold is null. In
                    // both cases only the placeholder label is shown.
                    tsEMF.TraceEvent(TraceEventType.Warning, 0,
                        "WarningThreshold object for " + EMF.ToString() + " was null. "
                        + "This is not recommended, set Enable to false instead.");
                    WarningNotSpecifiedLbl.Visible = true;
                }

                // The flag is reset for the error side, which follows the same rules using
                // SupportError.
                bCreateUI = true;
                // determine if UI for Error can be created
                if (EMF.MetaData != null && EMF.MetaData.SupportErrorSpecified &&
                    !EMF.MetaData.SupportError)
                {
                    bCreateUI = false;
                }
                // Before initializing the UI control - Error, make sure that
                // threshold is specified in the EMF
                if (bCreateUI && EMF.ErrorThreshold != null)
                {
                    // Check for counter type
                    if ((EMF.Id.Type == _EMF_Type.Counter)
                        || (EMF.Id.Type == _EMF_Type.Cycle)
                        || (EMF.Id.Type == _EMF_Type.Multiplier))
                    {
                        // Error editor selection mirrors the warning side: counter editor for
                        // Counter, Cycle and Multiplier.
                        m_ErrorUIInterface = new ThresholdCounterUI(EMF, m_bHasOwnership,
                            _ThresholdType.Error);
                    }
                    // Check for Tuned
                    else if ((EMF.Id.Type == _EMF_Type.TunePressure)
                        || (EMF.Id.Type == _EMF_Type.TuneTemperature) || (EMF.Id.Type == _EMF_Type.TuneVoltage))
                    {
                        // Tune types use the counter editor for the error limit too.
                        m_ErrorUIInterface = new ThresholdCounterUI(EMF, m_bHasOwnership,
                            _ThresholdType.Error);
                    }
                    // Check for Age
                    else if (EMF.Id.Type == _EMF_Type.Age)
                    {
                        // Age error editor.
                        m_ErrorUIInterface = new ThresholdAgeUI(EMF, m_bHasOwnership, _ThresholdType.Error);
                    }
                    // Check for running time
                    else if (EMF.Id.Type == _EMF_Type.RunningTime)
                    {
                        // RunningTime error editor, which receives the error threshold in its
                        // constructor.
                        m_ErrorUIInterface = new ThresholdTimeSpanUI(EMF, m_bHasOwnership, EMF.ErrorThreshold, _ThresholdType.Error);
                    }
                    // If no editor type matched the EMF type, the error group shows its
                    // placeholder label instead.
                    if (m_ErrorUIInterface != null)
                    {
                        // Error edits go through the same validation handler, tagged by the Type
                        // set below.
                        m_ErrorUIInterface.SetThreshold += new SetThresholdValueDelg(HandleSetThresholdReq);
                        m_ErrorUIInterface.Threshold = EMF.ErrorThreshold;
                        m_ErrorUIInterface.Type = _ThresholdType.Error;
                        m_ErrorUIInterface.BeginUIRefresh();

                        // The error editor's control is hosted in the error group box.
                        ErrorGrpBxLbl.Controls.Add(m_ErrorUIInterface.UIControl);
                        ErrorNotSpecifiedLbl.Visible = false;
                    }
                    else
                    {
                        ErrorNotSpecifiedLbl.Visible = true;
                    }
                }
                else
                {
                    // Covers both an unsupported error threshold and a null one.
                    tsEMF.TraceEvent(TraceEventType.Warning, 0,
                        "ErrorThreshold object for " + EMF.ToString() + " was null. "
                        + "This is not recommended, set Enable to false instead.");
                    ErrorNotSpecifiedLbl.Visible = true;
                }
            }
        } // end of setEMF

        // Dispose the tool tip
        public void remove()
        {
            // Only the hover tooltip is disposed here. Setting the field to null makes the
            // checkbox handler skip it from now on.
            if (null != m_HideCtrlToolTip)
            {
                m_HideCtrlToolTip.Dispose();
                m_HideCtrlToolTip = null;
            }
        } // end of remove

        /// <summary>
        /// Its signature fits System.Threading.TimerCallback; timer1_Tick calls it with null. It
        /// runs RefreshUI on the UI thread whichever thread calls it.
        /// </summary>
        private void invokeRefreshUIOnUIThread(Object state)
        {
            // Create an instance of the refresh delegate as Invoke accepts methods that 
            // takes no parameter
            RefreshUIDelegate refreshUIDelegate = new RefreshUIDelegate(RefreshUI);
            // InvokeRequired required compares the thread ID of the calling thread to the 
            // thread ID of the creating thread. If these threads are different, it returns 
            // true.
            if (EMFValueProgressBar.InvokeRequired == true)
            {
                // Invoke is synchronous: it returns only after RefreshUI has finished on the UI
                // thread.
                this.Invoke(refreshUIDelegate);
            }
            else
            {
                RefreshUI();
            }
        } // end of invokeRefreshUIOnUIThread

        /// <summary>
        /// Rebuilds every visible part from the current EMF: the name, the follow label, the link
        /// visibility, the progress bar range, limits and colour, and the value and unit labels. It
        /// is called by setEMF, by the EMF setter and by the timer, and it assumes an EMF is
        /// already bound.
        /// </summary>
        private void RefreshUI()
        {
            // Update the UI
            if (EMFUISettings.SingleTabDisplay)
            {
                // With a single-tab display, the device name is put before the EMF name so EMFs
                // from different devices can be told apart.
                EMFName.Text = EMF.DeviceName() + " " + EMF.EMFName();
            }
            else
            {
                EMFName.Text = EMF.EMFName();
            }

            // Device_ID is a string such as "3". Enum.Parse also accepts numeric text. This call
            // sits outside the try block below, so a parse exception leaves RefreshUI.
            Device_Enum deviceEnum = (Device_Enum)Enum.Parse(typeof(Device_Enum), EMF.Id.Device_ID);            
            if (deviceEnum == Device_Enum.UserDefined)
            {
                // If no primary counter is specified, FollowEMFName keeps whatever visibility it
                // had before.
                if (EMF.EMF_PrimaryCounterSpecified)
                {
                    FollowEMFName.Visible = true;
                    // The primary counter is converted through its string form into
                    // EMF_PRIMARY_COUNTER_TYPE to get its localized name for the follow label.
                    EMF_PRIMARY_COUNTER_TYPE emf_enum_type = (EMF_PRIMARY_COUNTER_TYPE)Enum.Parse(typeof(EMF_PRIMARY_COUNTER_TYPE),
                                                                                    EMF.EMF_PrimaryCounter.ToString());
                    FollowEMFName.Text = String.Format(EMFUtility.FollowEMFName, emf_enum_type.LocalizedName());
                }
                // Only an owning display may remove a user-defined EMF.
                if (m_bHasOwnership)
                {
                    RemoveEMFLinkLabel.Visible = true;
                }
                else
                {
                    RemoveEMFLinkLabel.Visible = false;
                }
            }
            else
            {
                FollowEMFName.Visible = false;
                RemoveEMFLinkLabel.Visible = false;
                
            }
            // Default value
            if (EMF.MetaData != null && EMF.MetaData.DefaultValue != null)
            {
                // The link is only offered when there is a default to load.
                LoadDefaultsLink.Visible = true;
            }
            else
            {
                LoadDefaultsLink.Visible = false;
            }
            // Any ArgumentException thrown while the progress bar is set up lands in the fallback
            // below, which keeps the bar usable.
            try
            {
                // Update the progress bar
                bool warningEnabled = (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable);
                bool errorEnabled = (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable);
                // The EMF's own range is used only when at least one threshold is enabled.
                // Otherwise the bar shows a fixed 0 to 100 range with value 1.
                if (warningEnabled || errorEnabled)
                {
                    // The casts to int truncate. Minimum is set before Maximum and Value.
                    EMFValueProgressBar.Minimum = (int)EMF.ProgressBarMinimum;
                    EMFValueProgressBar.Maximum = (int)EMF.ProgressBarMaximum;
                    EMFValueProgressBar.Value = (int)EMF.ProgressBarValue;
                    
                }
                else
                {
                    EMFValueProgressBar.Minimum = 0;
                    EMFValueProgressBar.Maximum = 100;
                    EMFValueProgressBar.Value = 1;
                }

                // The error limit is read from the value field that suits the type: IntValue for
                // Counter, UIntValue for Age and RunningTime, and a truncated DoubleValue for
                // TunePressure. Other types match no case, so ErrorLimit keeps its previous value.
                if (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable)
                {
                    switch (EMF.Id.Type)
                    {
                        case _EMF_Type.Counter:
                            EMFValueProgressBar.ErrorLimit = EMF.ErrorThreshold.Value.IntValue;
                            break;
                        case _EMF_Type.Age:
                        case _EMF_Type.RunningTime:
                            // Not supported but defaults to error limit shown in red which indicates
                            // same type of warning
                            EMFValueProgressBar.ErrorLimit = (int)EMF.ErrorThreshold.Value.UIntValue;
                            break;
                        case _EMF_Type.TunePressure:
                            EMFValueProgressBar.ErrorLimit = (int)EMF.ErrorThreshold.Value.DoubleValue;
                            break;
                    }
                }
                else
                {
                    // -1 is the value used when the error threshold is disabled.
                    EMFValueProgressBar.ErrorLimit = -1;
                }

                // The warning limit follows the same per-type rules as the error limit. Unmatched
                // types keep the previous WarningLimit.
                if (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable)
                {
                    switch (EMF.Id.Type)
                    {

                        case _EMF_Type.Counter:
                            EMFValueProgressBar.WarningLimit = EMF.WarningThreshold.Value.IntValue;
                            break;
                        case _EMF_Type.Age:
                        case _EMF_Type.RunningTime:
                            // Not supported but defaults to warning limit shown in error color which indicates
                            // same to warning
                            EMFValueProgressBar.WarningLimit = (int)EMF.WarningThreshold.Value.UIntValue;
                            break;
                        case _EMF_Type.TunePressure:
                            EMFValueProgressBar.WarningLimit = (int)EMF.WarningThreshold.Value.DoubleValue;
                            break;
                    }
                }
                else
                {
                    // -1 is the value used when the warning threshold is disabled.
                    EMFValueProgressBar.WarningLimit = -1;
                }

                // By default the color is green, change it to yellow or red when due
                EMFValueProgressBar.ProgressBarColor = System.Drawing.Color.Green;
                // Yellow when an enabled warning is due.
                if (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable
                    && EMF.WarningThreshold.Due)
                {
                    EMFValueProgressBar.ProgressBarColor = System.Drawing.Color.Yellow;
                }
                // Checked after the warning, so red wins when both are due. For example, warning
                // due and error due gives red; warning due and error not due gives yellow.
                if (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable
                    && EMF.ErrorThreshold.Due)
                {
                    EMFValueProgressBar.ProgressBarColor = System.Drawing.Color.Red;
                }
            }
            catch (ArgumentException)
            {
                // Set the progress bar to a default value if any exception occurs in setting the values.
                tsEMF.TraceEvent(TraceEventType.Warning, 0,
                    "Exception occured while setting the progress bar values for " + EMF.ToString() + ".");
                // Logs the values that caused the failure before falling back.
                tsEMF.TraceEvent(TraceEventType.Warning,0,"ProgressBar minimum = " + EMF.ProgressBarMinimum +
                    " maximum = " + EMF.ProgressBarMaximum + " value = " + EMF.ProgressBarValue);
                EMFValueProgressBar.Minimum = 0;
                // The fallback range is built around the raw value. For example, IntValue 250
                // gives a range of 0 to 350 with the bar at 250, drawn green.
                EMFValueProgressBar.Maximum = EMF.Value.IntValue + 100;
                EMFValueProgressBar.Value = EMF.Value.IntValue;
                EMFValueProgressBar.ProgressBarColor = System.Drawing.Color.Green;
            }

            // EMF value
            if (null != EMF && null != EMF.Id)
            {
                // Chooses the text for the value label and the unit label from the EMF type.
                switch (EMF.Id.Type)
                {
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                    case _EMF_Type.Multiplier:
                        // Counter-like types show the integer value. The unit comes from metadata,
                        // or is Injection_Unit when no units are given.
                        EMFValueLabel.Text = EMF.Value.IntValue.ToString();
                        // The current font is reused if it is already italic, so a new Font is
                        // created only the first time this runs.
                        Font fontForItalicUI = EMF_Unit_label.Font.Italic ? EMF_Unit_label.Font : new Font(EMF_Unit_label.Font.FontFamily, EMF_Unit_label.Font.Size, FontStyle.Italic);
                        EMF_Unit_label.Font = fontForItalicUI;
                        if (EMF.MetaData != null && !string.IsNullOrEmpty(EMF.MetaData.Units))
                        {
                            EMF_Unit_label.Text = EMF.MetaData.Units;
                        }
                        else
                        {
                            EMF_Unit_label.Text = EMFUtility.Injection_Unit;
                        }
                        break;
                    case _EMF_Type.Age:
                        {
                            string unitString = null;
                            // The Age value is a count of seconds after 1970-01-01, and the label
                            // shows the time elapsed from that moment to the current UTC time. For
                            // example, a value that points to 36 hours ago gives a TimeSpan of 1.5
                            // days.
                            uint unixOffset = EMF.Value.UIntValue;
                            DateTime startTime = new DateTime(1970, 1, 1);
                            // new dateTime instance is required as instance is immutable    
                            startTime = startTime.AddSeconds(unixOffset);
                            TimeSpan timeDiff = DateTime.Now.ToUniversalTime() - startTime;
                            EMFValueLabel.Text = timeDiff.ToReadableString(out unitString);
                            // If the formatter returns no unit, Unspecified is shown and the font
                            // is left unchanged.
                            if (null != unitString)
                            {
                                EMF_Unit_label.Text = unitString;
                                fontForItalicUI = EMF_Unit_label.Font.Italic ? EMF_Unit_label.Font : new Font(EMF_Unit_label.Font.FontFamily, EMF_Unit_label.Font.Size, FontStyle.Italic);
                                EMF_Unit_label.Font = fontForItalicUI;
                            }
                            else
                            {
                                EMF_Unit_label.Text = EMFUtility.Unspecified;
                            }
                        }
                        break;
                    case _EMF_Type.RunningTime:
                        {
                            string unitString = null;
                            TimeSpan timeDiff = new TimeSpan(0, 0, 0);
                            timeDiff = timeDiff.getTimeSpanFromUInt(EMF.Value.UIntValue);

                            // For EMF_ID "13" on devices "3" to "6", the label shows whole hours.
                            // The int cast truncates, so 90 minutes shows as "1". The break skips
                            // the readable formatting below.
                            if (EMF.Id.EMF_ID == "13")
                            {
                                if (EMF.Id.Device_ID == "3" || EMF.Id.Device_ID == "4" ||
                                    EMF.Id.Device_ID == "5" || EMF.Id.Device_ID == "6")
                                {
                                    EMFValueLabel.Text = ((int)timeDiff.TotalHours).ToString();
                                    EMF_Unit_label.Text = EMFUtility.Hours;
                                    break;
                                }
                            }

                            // Every other running-time EMF is shown in readable form, with the
                            // unit returned by the formatter.
                            EMFValueLabel.Text = timeDiff.ToReadableString(out unitString);

                            if (null != unitString)
                            {
                                EMF_Unit_label.Text = unitString;
                                fontForItalicUI = EMF_Unit_label.Font.Italic ? EMF_Unit_label.Font : new Font(EMF_Unit_label.Font.FontFamily, EMF_Unit_label.Font.Size, FontStyle.Italic);
                                EMF_Unit_label.Font = fontForItalicUI;
                            }
                            else
                            {
                                EMF_Unit_label.Text = EMFUtility.Unspecified;
                            }
                        }
                        break;
                    case _EMF_Type.TunePressure:
                    case _EMF_Type.TuneTemperature:
                    case _EMF_Type.TuneVoltage:
                        //Set the value for the value property
                        if (EMF.Value != null)
                        {
                            if (EMF.Value.IntValueSpecified)
                            {
                                EMFValueLabel.Text = EMF.Value.IntValue.ToString();
                            }
                            else if (EMF.Value.DoubleValueSpecified)
                            {
                                EMFValueLabel.Text = EMF.Value.DoubleValue.ToString();
                            }
                            else if (EMF.Value.UIntValueSpecified)
                            {
                                EMFValueLabel.Text = EMF.Value.UIntValue.ToString();
                            }
                        }
                        else
                        {
                            EMFValueLabel.Text = EMFUtility.Unspecified;
                        }

                        // udpate the unit
                        fontForItalicUI = EMF_Unit_label.Font.Italic ? EMF_Unit_label.Font : new Font(EMF_Unit_label.Font.FontFamily, EMF_Unit_label.Font.Size, FontStyle.Italic);
                            EMF_Unit_label.Font = fontForItalicUI;
                        if (EMF.MetaData != null && !string.IsNullOrEmpty(EMF.MetaData.Units))
                        {
                            EMF_Unit_label.Text = EMF.MetaData.Units;
                        }
                        else
                        {
                            EMF_Unit_label.Text = EMFUtility.Unspecified;
                        }

                        break;
                    default:
                        // Types not handled above show Unknown for the unit and Not_Specified for
                        // the value.
                        fontForItalicUI = EMF_Unit_label.Font.Italic ? EMF_Unit_label.Font : new Font(EMF_Unit_label.Font.FontFamily, EMF_Unit_label.Font.Size, FontStyle.Italic);
                        EMF_Unit_label.Font = fontForItalicUI;
                        EMF_Unit_label.Text = EMFUtility.Unknown;
                        EMFValueLabel.Text = EMFUtility.Not_Specified;
                        break;
                }
            }
        } // RefreshUI

        /// <summary>
        /// Collapses or expands the details by removing DetailGrpBx from Controls or adding it
        /// back, and sets HideCtrl to "+" when collapsed and "-" when expanded.
        /// </summary>
        private bool DetailsHidden
        {
            get
            {
                return m_DetailHidden;
            }
            set
            {
                m_DetailHidden = value;
                if (m_DetailHidden)
                {
                    this.Controls.Remove(DetailGrpBx);
                    HideCtrl.Text = "+";
                }
                else
                {
                    this.Controls.Add(DetailGrpBx);
                    HideCtrl.Text = "-";
                }
            }
        } // end of DetailsHidden

        // This function gets called by both the counter and age interface class
        // Client is not is supposed to know what delegate 
        // to subscribe different controls.
        // So the EMFDisplay class serves as the event generator and handles the
        // setthresholdvalue event rather than the client.
        private void HandleSetThresholdReq(_EMF_ValueType valueArg, bool bEnable, _ThresholdType typeArg)
        {
            // EMFValueArgs is warning or error
            // EMF_ID
            // Parse the value.
            // if warning is enabled see the value is less than error
            // if error is enabled see the value is greater than warning
            if (((typeArg == _ThresholdType.Warning) && (bEnable == true)
                && EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable)
                || ((typeArg == _ThresholdType.Error) && (bEnable == true)
                && EMF.WarningThreshold != null && EMF.WarningThreshold.Enable))
            {
                // The ordering check runs only when the edited threshold is being enabled and the
                // other one is already enabled. Counter and Cycle compare IntValue: a warning may
                // not exceed the error, and an error may not be below the warning. Equal values
                // pass. For example, with the error at 1000, a warning of 1200 is rejected.
                // Multiplier and TuneVoltage match no case here and skip this check.
                switch (EMF.Id.Type)
                {
                    //Counter and cycle
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                        if (typeArg == _ThresholdType.Warning)
                        {
                            // if error is enabled, make sure current warning
                            // value does not exceed error value
                            if (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable
                                && EMF.ErrorThreshold.Value != null
                                && (valueArg.IntValue > EMF.ErrorThreshold.Value.IntValue))
                            {
                                MessageBox.Show(EMFUtility.WarningGreaterThanError);
                                // On rejection the sending editor is refreshed, and the method
                                // returns before any callback is raised.
                                m_WarningUIInterface.RefreshUI();
                                return;
                            }
                        }
                        else if (typeArg == _ThresholdType.Error)
                        {
                            // if warning enabled, make sure that error value is > than warning
                            if (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable
                                && EMF.WarningThreshold.Value != null
                                && valueArg.IntValue < EMF.WarningThreshold.Value.IntValue)
                            {
                                MessageBox.Show(EMFUtility.ErrorLessThanWarning);
                                m_ErrorUIInterface.RefreshUI();
                                return;
                            }
                        }
                        break;
                    // Age and RunningTime apply the same ordering, comparing UIntValue.
                    case _EMF_Type.Age:
                    case _EMF_Type.RunningTime:
                        if (typeArg == _ThresholdType.Warning)
                        {
                            // if error is enabled, make sure current warning
                            // value does not exceed error value
                            if (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable
                                && EMF.ErrorThreshold.Value != null
                                && (valueArg.UIntValue > EMF.ErrorThreshold.Value.UIntValue))
                            {
                                MessageBox.Show(EMFUtility.WarningGreaterThanError);
                                m_WarningUIInterface.RefreshUI();
                                return;
                            }
                        }
                        else if (typeArg == _ThresholdType.Error)
                        {
                            // if warning enabled, make sure that error value is > than warning
                            if (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable
                                && EMF.WarningThreshold.Value != null
                                && valueArg.UIntValue < EMF.WarningThreshold.Value.UIntValue)
                            {
                                MessageBox.Show(EMFUtility.ErrorLessThanWarning);
                                m_ErrorUIInterface.RefreshUI();
                                return;
                            }
                        }
                        break;
                    // Tune pressure
                    case _EMF_Type.TunePressure:
                        if (typeArg == _ThresholdType.Warning)
                        {
                            // if error is enabled, make sure current warning
                            // value does not exceed error value
                            if (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable
                                && EMF.ErrorThreshold.Value != null
                                && (valueArg.DoubleValue > EMF.ErrorThreshold.Value.DoubleValue))
                            {
                                MessageBox.Show(EMFUtility.WarningGreaterThanError);
                                m_WarningUIInterface.RefreshUI();
                                return;
                            }
                        }
                        else if (typeArg == _ThresholdType.Error)
                        {
                            // if warning enabled, make sure that error value is > than warning
                            if (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable
                                && EMF.WarningThreshold.Value != null
                                && valueArg.DoubleValue < EMF.WarningThreshold.Value.DoubleValue)
                            {
                                MessageBox.Show(EMFUtility.ErrorLessThanWarning);
                                m_ErrorUIInterface.RefreshUI();
                                return;
                            }
                        }
                        break;
                    // Tune temperature
                    case _EMF_Type.TuneTemperature:
                        if (typeArg == _ThresholdType.Warning)
                        {
                            // if error is enabled, make sure current warning
                            // value is not below error value
                            if (EMF.ErrorThreshold != null && EMF.ErrorThreshold.Enable
                                && EMF.ErrorThreshold.Value != null
                                && (valueArg.IntValue < EMF.ErrorThreshold.Value.IntValue))
                            {
                                MessageBox.Show(EMFUtility.ReverseWarningLessThanError);
                                m_WarningUIInterface.RefreshUI();
                                return;
                            }
                        }
                        else if (typeArg == _ThresholdType.Error)
                        {
                            // if warning enabled, make sure that error value is < than warning
                            if (EMF.WarningThreshold != null && EMF.WarningThreshold.Enable
                                && EMF.WarningThreshold.Value != null
                                && valueArg.IntValue > EMF.WarningThreshold.Value.IntValue)
                            {
                                MessageBox.Show(EMFUtility.ReverseErrorGreaterThanWarning);
                                m_ErrorUIInterface.RefreshUI();
                                return;
                            }
                        }
                        break;
                    default:
                        // do nothing
                        break;
                }
            }

            // Perform min and max value check
            string units = (EMF.MetaData == null || string.IsNullOrEmpty(EMF.MetaData.Units)) ? EMFUtility.Injection_Unit : EMF.MetaData.Units;
            // Next come the metadata min and max checks, applied only where IntValueSpecified is
            // true; a failure shows a message, refreshes both editors and stops. The unit text
            // comes from metadata, or Injection_Unit. For Age and RunningTime, the uint value is
            // compared with an int limit; C# promotes both to long, so the comparison does not
            // wrap.
            switch (EMF.Id.Type)
            {
                // Only main case are being handled, counters cases are handled together
                // and derived case are the one which is individually handled
                case _EMF_Type.Counter:
                case _EMF_Type.Cycle:
                case _EMF_Type.Multiplier:
                    if ((EMF.MetaData != null) && (EMF.MetaData.MaxValue != null) && (EMF.MetaData.MaxValue.IntValueSpecified)
                        && valueArg.IntValue > EMF.MetaData.MaxValue.IntValue)
                    {
                        string message = string.Format(EMFUtility.LimitValueGreaterThanMax, EMF.MetaData.MaxValue.IntValue, units);
                        DialogResult result = MessageBox.Show(message, EMFUtility.Error, MessageBoxButtons.OK);
                        // Both editors that exist are refreshed, whichever one sent the value.
                        m_WarningUIInterface?.RefreshUI();
                        m_ErrorUIInterface?.RefreshUI();
                        return;
                    }
                    if ((EMF.MetaData != null) && (EMF.MetaData.MinValue != null) && (EMF.MetaData.MinValue.IntValueSpecified)
                        && valueArg.IntValue < EMF.MetaData.MinValue.IntValue)
                    {
                        string message = string.Format(EMFUtility.LimitValueLessThanMin, EMF.MetaData.MinValue.IntValue, units);
                        DialogResult result = MessageBox.Show(message, EMFUtility.Error, MessageBoxButtons.OK);
                        m_WarningUIInterface?.RefreshUI();
                        m_ErrorUIInterface?.RefreshUI();
                        return;
                    }
                    break;
                // Currently considering only age and running time to have special handling
                case _EMF_Type.Age:
                    if ((EMF.MetaData != null) && (EMF.MetaData.MaxValue != null) && (EMF.MetaData.MaxValue.IntValueSpecified)
                        && valueArg.UIntValue > EMF.MetaData.MaxValue.IntValue)
                    {
                        // Age limits are held in seconds. The maximum is shown in whole days with
                        // integer division, so 2592000 is shown as 30.
                        string message = string.Format(EMFUtility.LimitValueGreaterThanMax, EMF.MetaData.MaxValue.IntValue / 86400, EMFUtility.Days);
                        DialogResult result = MessageBox.Show(message, EMFUtility.Error, MessageBoxButtons.OK);
                        m_WarningUIInterface?.RefreshUI();
                        m_ErrorUIInterface?.RefreshUI();
                        return;
                    }
                    if ((EMF.MetaData != null) && (EMF.MetaData.MinValue != null) && (EMF.MetaData.MinValue.IntValueSpecified)
                        && valueArg.UIntValue < EMF.MetaData.MinValue.IntValue)
                    {
                        // The minimum is shown in minutes, so 300 seconds is shown as 5.
                        string message = string.Format(EMFUtility.LimitValueLessThanMin, EMF.MetaData.MinValue.IntValue / 60, EMFUtility.Minutes);
                        DialogResult result = MessageBox.Show(message, EMFUtility.Error, MessageBoxButtons.OK);
                        m_WarningUIInterface?.RefreshUI();
                        m_ErrorUIInterface?.RefreshUI();
                        return;
                    }
                    break;
                case _EMF_Type.RunningTime:
                    if ((EMF.MetaData != null) && (EMF.MetaData.MaxValue != null) && (EMF.MetaData.MaxValue.IntValueSpecified)
                        && valueArg.UIntValue > EMF.MetaData.MaxValue.IntValue)
                    {
                        // The RunningTime maximum is shown in hours, truncated, so 5400 seconds is
                        // shown as 1.
                        string message = string.Format(EMFUtility.LimitValueGreaterThanMax, EMF.MetaData.MaxValue.IntValue / 3600, EMFUtility.Hours);
                        DialogResult result = MessageBox.Show(message, EMFUtility.Error, MessageBoxButtons.OK);
                        m_WarningUIInterface?.RefreshUI();
                        m_ErrorUIInterface?.RefreshUI();
                        return;
                    }
                    if ((EMF.MetaData != null) && (EMF.MetaData.MinValue != null) && (EMF.MetaData.MinValue.IntValueSpecified)
                        && valueArg.UIntValue < EMF.MetaData.MinValue.IntValue)
                    {
                        // The RunningTime minimum is shown in minutes, the same way as the Age
                        // minimum.
                        string message = string.Format(EMFUtility.LimitValueLessThanMin, EMF.MetaData.MinValue.IntValue / 60, EMFUtility.Minutes);
                        DialogResult result = MessageBox.Show(message, EMFUtility.Error, MessageBoxButtons.OK);
                        m_WarningUIInterface?.RefreshUI();
                        m_ErrorUIInterface?.RefreshUI();
                        return;
                    }
                    break;
                default:
                    // Do nothing.. for other cases
                    break;
            }

            // The value passed every check. The enable flag, the EMF Id and the value are packed
            // into the arguments and sent on by threshold type.
            EMF_ThresholdParameterArgs thresholdParamArgs = new EMF_ThresholdParameterArgs();
            thresholdParamArgs.Enable = bEnable;
            thresholdParamArgs.ID = EMF.Id;
            thresholdParamArgs.Value = valueArg;
            raiseSetThresholdEvent(thresholdParamArgs, typeArg);

        } // end of HandleSetThresholdReq

        /// <summary>
        /// Sends the request to setWarningThreshold or setErrorThreshold according to typeArg. A
        /// callback that is not assigned means the request is silently dropped.
        /// </summary>
        private void raiseSetThresholdEvent(EMF_ThresholdParameterArgs valueArg, _ThresholdType typeArg)
        {
            using (new ScopeTracer(tsEMF, "raiseSetThresholdEvent (" + this.EMF.ToString() + ")"))
            {
                if (typeArg == _ThresholdType.Warning)
                {
                    //set the warning threshold
                    if (setWarningThreshold != null)
                    {
                        setWarningThreshold(valueArg);
                    }
                }
                else if (typeArg == _ThresholdType.Error)
                {
                    if (setErrorThreshold != null)
                    {
                        setErrorThreshold(valueArg);
                    }
                }
            }
        } // end of raiseSetThresholdEvent

        /// <summary>
        /// The button toggles the details only while the hide checkbox is unchecked. While it is
        /// checked, a click does nothing.
        /// </summary>
        private void HideCtrl_Click(object sender, EventArgs e)
        {
            // Override "More/Less" button to let user to expand when checkbox is checked.            
            if(!Hide_ChkBx.Checked)
            {
                if (DetailsHidden)
                {
                    // Show the details
                    DetailsHidden = false;
                }
                else
                {
                    // Hide the details
                    DetailsHidden = true;
                }
            }
        } // end of HideCtrl_Click

        /// <summary>
        /// Asks for confirmation first. Cancel, or a missing ResetEMFRequest, leaves the EMF
        /// untouched.
        /// </summary>
        private void ResetEMFBtn_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(String.Format(EMFUtility.EMFResetConfirmation, EMF.EMFName()), EMFUtility.QuestionCaption, MessageBoxButtons.OKCancel);
            if (result == DialogResult.OK && this.ResetEMFRequest != null)
            {
                // The current value is sent together with the Id.
                ResetEMFRequest(EMF.Id, EMF.Value);
            }
        } // end of ResetEMFBtn_Click

        /// <summary>
        /// Nothing happens when no handler is assigned.
        /// </summary>
        private void RemoveEMFLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (RemoveUserDefinedEMF != null)
            {
                RemoveUserDefinedEMF(EMF);
            }
        } // end of RemoveEMFLinkLabel_LinkClicked

        /// <summary>
        /// Checking the box shows a tooltip right away for 2000 ms and sets the same text as the
        /// permanent hover tip. Unchecking disposes the short-lived tooltip and clears the hover
        /// text. After remove(), the permanent tooltip is gone, and checking the box does nothing
        /// here.
        /// </summary>
        private void Hide_ChkBx_CheckedChanged(object sender, EventArgs e)
        {
            //This will inform the hosting class, not to show the testMessage 
            //on Hide and Expand On mouse hover. The host class will check the 
            //state of the hidden property to trigger the message display event.
            if (Hide_ChkBx.Checked == true)
            {
                if (m_HideCtrlToolTip != null)
                {
                    //Create temp instance that can get disposed of later.
                    m_TempHideCtrlToolTip = new ToolTip();
                    //Show the Temporary tool tip for 2 seconds.
                    m_TempHideCtrlToolTip.Show(EMFUtility.EMFDisplay_HideCtrlToolTip, HideCtrl, 2000 );
                    // Set permanent tool tip                     
                    m_HideCtrlToolTip.SetToolTip(HideCtrl, EMFUtility.EMFDisplay_HideCtrlToolTip);
                }

            }
            //On checkbox is removed, dispose off and uncheck the hide check box
            else
            {
                //Dispose off the temp instance of tooltip, if one was shown.
                if (m_TempHideCtrlToolTip != null)
                    m_TempHideCtrlToolTip.Dispose();
                // Cleared so that the next uncheck does not dispose the same object again.
                m_TempHideCtrlToolTip = null;
                if (m_HideCtrlToolTip != null)
                {
                    // RemoveAll clears the hover text from HideCtrl.
                    m_HideCtrlToolTip.RemoveAll();
                }
            }


        } // end of Hide_ChkBx_CheckedChanged

        /// <summary>
        /// timer1 is enabled in the designer with a 5000 ms interval. A Windows Forms timer ticks
        /// on the UI thread, so the refresh runs directly without Invoke. Only Age and RunningTime
        /// are refreshed; the Age label is computed against the current clock.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // If the emf id is running time or age then update the current running time
            if (EMF.Id.Type == _EMF_Type.Age
                || EMF.Id.Type == _EMF_Type.RunningTime)
            {
                // Update the UI information
                this.invokeRefreshUIOnUIThread(null);
            }
        } // end of timer1_Tick

        /// <summary>
        /// Sends only the EMF Id. Nothing happens when no handler is assigned.
        /// </summary>
        private void LoadDefaultsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (SetDefaultThresholds != null)
            {
                SetDefaultThresholds(EMF.Id);
            }
        } // end of LoadDefaultsLink_LinkClicked
    }
}
