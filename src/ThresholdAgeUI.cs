/*
 * A WinForms panel that shows and edits one age threshold (warning or error type) of a parent EMF.
 * The parent's value is a start time in seconds since 1970-01-01, and the threshold value is a
 * number of seconds counted from that start. Value joins the two and adds a time zone offset to
 * give the expiry time. Assigning Threshold, or each tick of the timer from BeginUIRefresh,
 * repaints through RefreshUI under a silent flag. The enable box, Set and Add go through
 * raiseSetThresholdValueEvent, which computes a new interval in seconds and raises SetThreshold.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using Agilent.Analytical.WS7890.Client;
using System.Threading;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public partial class ThresholdAgeUI : UserControl, IThresholdUI
    {
        /// <summary>
        /// Static, so one trace source is shared by every instance; the ParentEMF setter uses it to
        /// log a refused parent change.
        /// </summary>
        static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);
        private _Threshold m_threshold;
        private _ThresholdType m_type;
        private EMFWrapper m_ParentEMF;
        /// <summary>
        /// True only while RefreshUI runs, so that its own changes to ThresholdEnable.Checked do
        /// not raise SetThreshold.
        /// </summary>
        private bool m_silentOperation;
        /// <summary>
        /// Kept in a field so the timer stays referenced and keeps firing after BeginUIRefresh
        /// returns.
        /// </summary>
        private System.Threading.Timer m_RefreshUITimer;
        /// <summary>
        /// When false, the enable box and both buttons are disabled, so the user cannot raise any
        /// of the three actions.
        /// </summary>
        private bool m_bHasOwnership;

        /// <summary>
        /// Type keeps its default value unless the three-argument constructor or the Type setter
        /// assigns one.
        /// </summary>
        public ThresholdAgeUI(EMFWrapper parentEMFArg, bool bHasOwnership)
        {
            m_bHasOwnership = bHasOwnership;
            // Must run before the list box and buttons below are touched, since it creates them.
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            m_threshold = null;
            this.m_ParentEMF = parentEMFArg;
            m_silentOperation = false;
            TimeUnitlistbox.Items.Add(EMFUtility.Months);
            TimeUnitlistbox.Items.Add(EMFUtility.Weeks);
            TimeUnitlistbox.Items.Add(EMFUtility.Days);
            TimeUnitlistbox.Items.Add(EMFUtility.Hours);
            // Index 2 is Days, which matches case 2 in raiseSetThresholdValueEvent, so the spin
            // box starts out counting days.
            TimeUnitlistbox.SelectedIndex = 2;
            add_button.Enabled = m_bHasOwnership;
            set_button.Enabled = m_bHasOwnership;
            ThresholdEnable.Enabled = m_bHasOwnership;
        }

        public ThresholdAgeUI(EMFWrapper parentEMFArg, bool bHasOwnership, _ThresholdType typePrm)
            : this(parentEMFArg, bHasOwnership)
        {
            this.m_type = typePrm;
        }

        #region IThresholdUI Members

        public _ThresholdType Type
        { 
	        get 
	        {
                return this.m_type;
	        }
	        set  
	        { 
		        this.m_type = value;
	        }
        }

        public _Threshold Threshold
        {
            get
            {
                return m_threshold;
            }
            set
            {
                m_threshold = value;
                // Assigning a threshold repaints the panel at once, with events suppressed.
                RefreshUI();
            }
        }

        /// <summary>
        /// Expiry time: the parent's start plus the threshold's seconds plus the zone offset. For
        /// example, a threshold of 86,400 gives a time one day after the start, and an offset of 60
        /// adds one more hour.
        /// </summary>
        public DateTime Value
        {
            get
            {
                if (Threshold != null && Threshold.Value.UIntValueSpecified)
                {
                    uint value = Threshold.Value.UIntValue;
                    DateTime datetime = UTCEMFValue;
                    datetime = datetime.AddSeconds(value);
                    // The middle TimeSpan argument is minutes, so TimeZoneOffset is read as a
                    // number of minutes.
                    datetime += new TimeSpan(0, EMFUtilityClass.TimeZoneOffset, 0);
                    return datetime;
                }
                // Without a threshold or value the expiry reads as "now", so the remaining or
                // elapsed time shows as about zero.
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Start time of the parent, but only for an Age-type parent with a value; in every other
        /// case it returns DateTime.MinValue.
        /// </summary>
        public DateTime UTCEMFValue
        {
            get
            {
                if (m_ParentEMF != null && this.m_ParentEMF.Id.Type == _EMF_Type.Age && this.m_ParentEMF.Value.UIntValueSpecified)
                {
                    uint value = this.m_ParentEMF.Value.UIntValue;
                    DateTime datetime = new DateTime(1970, 1, 1);
                    return datetime.AddSeconds(value);
                }
                return System.DateTime.MinValue;
            }
        }

        public UserControl UIControl
        {
            get { return this; }
        }

        public EMFWrapper ParentEMF
        {
            get
            {
                return m_ParentEMF;
            }
            set
            {
                // Only the EMF_ID is compared: a wrapper with the same id replaces the old one,
                // and any other id is logged and refused with an exception.
                if (m_ParentEMF.Id.EMF_ID.CompareTo(value.Id.EMF_ID) != 0)
                {
                    tsEMF.TraceEvent(TraceEventType.Error, 0,
                        "Threshold parent EMF being changed from (" + m_ParentEMF.ToString() +
                        ") TO (" + value.ToString() +
                        "). Code should not change EMF type on a threshold.");
                    
                    throw new System.Exception("Can not change parent type on Threshold.");
                }
                m_ParentEMF = value;
            }
        }
        #endregion

        #region IThresholdUI Members

        /// <summary>
        /// Raised with the new interval, the current check state and this panel's Type; it is not
        /// raised while m_silentOperation is set.
        /// </summary>
        public event SetThresholdValueDelg SetThreshold;

        /// <summary>
        /// The list index decides which of the time counts takes the spin box value, and the others
        /// stay zero. The action then decides the base the chosen amount is added to, or, for
        /// EnableClick, replaces the amount entirely with an interval taken from the other
        /// threshold.
        /// </summary>
        private void raiseSetThresholdValueEvent(Threshold_Set_User_Action action)
        {
            if (!m_silentOperation)
            {
                int days = 0;
                int weeks = 0;
                int months = 0;
                int hours = 0;
                int mins = 0;
                switch (TimeUnitlistbox.SelectedIndex)
                {
                    case 0:
                        months = (int)DaysCtrl.Value;
                        break;
                    case 1:
                        weeks = (int)DaysCtrl.Value;
                        break;
                    case 2:
                        days = (int)DaysCtrl.Value;
                        break;
                    case 3:
                        hours = (int)DaysCtrl.Value;
                        break;
                    case 4:
                        mins = (int)DaysCtrl.Value;
                        break;
                }
                // Seconds since 1970-01-01 UTC now, minus the parent's start, gives the age so
                // far; if the start was 1,000 s ago, counter is 1,000.
                TimeSpan timeSpan = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1);
                uint counter = (uint)(timeSpan.TotalSeconds - m_ParentEMF.Value.UIntValue);
                uint thresholdInterval = 0;
                switch (action)
                {
                    case Threshold_Set_User_Action.EnableClick:
                        {
                            //to get into warning state or remain in it...
                            switch (Type)
                            {
                                // An error threshold sits 20% above an enabled warning. The
                                // division comes first, so a warning of 1,000 gives 1,000 + 10*20
                                // = 1,200, and one of 150 gives 150 + 1*20 = 170.
                                case _ThresholdType.Error:
                                    if (ParentEMF.WarningThreshold != null && ParentEMF.WarningThreshold.Enable && ParentEMF.WarningThreshold.Value != null)
                                    {
                                        thresholdInterval = ParentEMF.WarningThreshold.Value.UIntValue + ((ParentEMF.WarningThreshold.Value.UIntValue / 100) * 20);
                                    }
                                    //to get into error...
                                    else if (ParentEMF.ErrorThreshold != null && ParentEMF.ErrorThreshold.Value != null && ParentEMF.ErrorThreshold.Value.UIntValueSpecified)
                                    {
                                        // With no enabled warning, an error value already stored
                                        // is reused as it is.
                                        thresholdInterval = ParentEMF.ErrorThreshold.Value.UIntValue;
                                    }
                                    //otherwise go into realtime
                                    else
                                    {
                                        thresholdInterval = ParentEMF.Value.UIntValue + ((ParentEMF.Value.UIntValue / 100) * 20);
                                    }
                                    break;
                                // A warning threshold sits 20% below an enabled error; an error of
                                // 1,000 gives 1,000 - 200 = 800.
                                case _ThresholdType.Warning:
                                    if (ParentEMF.ErrorThreshold != null && ParentEMF.ErrorThreshold.Enable && ParentEMF.ErrorThreshold.Value != null)
                                    {
                                        thresholdInterval = ParentEMF.ErrorThreshold.Value.UIntValue - ((ParentEMF.ErrorThreshold.Value.UIntValue / 100) * 20);
                                    }
                                    else if (ParentEMF.WarningThreshold != null && ParentEMF.WarningThreshold.Value != null && ParentEMF.WarningThreshold.Value.UIntValueSpecified)
                                    {
                                        thresholdInterval = ParentEMF.WarningThreshold.Value.UIntValue;
                                    }
                                    else
                                    {
                                        // Same fallback as the Error case: the parent's own
                                        // value plus 20%.
                                        thresholdInterval = ParentEMF.Value.UIntValue + ((ParentEMF.Value.UIntValue / 100) * 20);
                                    }
                                    break;
                            }
                            break;
                        }
                    // For a read-only parent the base is the current age, so the entered time
                    // counts from now. Otherwise the base is 0 and it counts from the parent's
                    // start. A month counts as 30 days, so 2 weeks adds 2*7*24*3600 = 1,209,600 s.
                    case Threshold_Set_User_Action.SetButtonClick:
                        {
                            if (ParentEMF.MetaData.ReadOnlySpecified && ParentEMF.MetaData.ReadOnly)
                            {
                                thresholdInterval = counter;
                            }

                            thresholdInterval = thresholdInterval +
                                ((uint)
                                   (months * 30 * 24 * 3600) +
                                    (uint)(weeks * 7 * 24 * 3600) +
                                    (uint)(days * 24 * 3600) +
                                    (uint)(hours * 3600) +
                                    (uint)(mins * 60)
                                );
                            break;
                        }
                    // Extends the current threshold by the entered time, so Threshold must be set
                    // before Add is used.
                    case Threshold_Set_User_Action.AddButtonClick:
                        {
                            thresholdInterval = this.Threshold.Value.UIntValue;
                            thresholdInterval = thresholdInterval +
                                ((uint)
                                    (months * 30 * 24 * 3600) +
                                    (uint)(weeks * 7 * 24 * 3600) +
                                    (uint)(days * 24 * 3600) +
                                    (uint)(hours * 3600) +
                                    (uint)(mins * 60)
                                );
                            break;
                        }
                }
                // Only the unsigned integer field is filled and marked as specified.
                _EMF_ValueType value = new _EMF_ValueType();
                value.UIntValueSpecified = true;
                value.UIntValue = thresholdInterval;
                    
                // Raised only if something has subscribed.
                if (SetThreshold != null)
                    SetThreshold(value, ThresholdEnable.Checked, this.Type);
            }
        }
        #endregion
        private delegate void RefreshUIDelegate();

        /// <summary>
        /// First tick after 15,000 ms, then one every 5,000 ms; each tick runs on a pool thread and
        /// is passed to the UI thread.
        /// </summary>
        public void BeginUIRefresh()
        {
            TimerCallback timerDelegate = new TimerCallback(invokeRefreshUIOnUIThread);
            m_RefreshUITimer = new System.Threading.Timer(timerDelegate, null, 15000, 5000);
        }

        /// <summary>
        /// Enabled shows the stored interval and either the time left (or elapsed) or the expiry
        /// date, as set by EMFUISettings.ShowRemainingTime. A null or disabled threshold shows
        /// Value_Zero greyed out.
        /// </summary>
        public void RefreshUI()
        {
            // This must be set before ThresholdEnable.Checked changes below, and cleared only at
            // the end. A missing threshold shows as disabled.
            m_silentOperation = true;
            // Checked is set before the label texts, so whatever ThresholdEnable_CheckedChanged
            // writes to DisplayDateTimeStampLabel is overwritten further down.
            if (Threshold != null && Threshold.Enable == true)
            {
                ThresholdEnable.Checked = true;
                DaysCtrl.Enabled = true;
                AbsoluteThrshldValue.Visible = true;
                if (true == Threshold.Value.UIntValueSpecified)
                {
                    TimeSpan ts = new TimeSpan(0, 0, 0);
                    ts = ts.getTimeSpanFromUInt(Threshold.Value.UIntValue);
                    
                    AbsoluteThrshldValue.Text = string.Format(EMFUtility.AbsoluteAgeThresholdValue , ts.ToReadableString());
                }
                else
                    AbsoluteThrshldValue.Text = EMFUtility.Not_Specified;
                
                if (EMFUISettings.ShowRemainingTime)
                {
                    RemainingTimeLabel.Visible = true;
                    ExpiresOnLabel.Visible = false;
                    DisplayDateTimeStampLabel.Enabled = true;
                    // Once due, the label shows how long ago the expiry passed instead of a
                    // countdown.
                    if( Threshold.Due == true )
                    {
                        RemainingTimeLabel.Text = EMFUtility.Time_since_elapsed;
                        TimeSpan remainingTime = System.DateTime.Now - this.Value;
                        
                        DisplayDateTimeStampLabel.Text = remainingTime.ToReadableString();
                    }
                    else
                    {
                        RemainingTimeLabel.Text = EMFUtility.Remaining_time;
                        // The cast to int drops any fraction of a second; an expiry 90.7 s away
                        // shows as 90 s.
                        int remainingTime = (int)(this.Value - System.DateTime.Now).TotalSeconds;
                        TimeSpan tsr = new TimeSpan(0, 0, remainingTime);
                        DisplayDateTimeStampLabel.Text = tsr.ToReadableString();
                    }                    
                }
                else
                { 
                    RemainingTimeLabel.Visible = false;
                    ExpiresOnLabel.Visible = true;
                    DisplayDateTimeStampLabel.Enabled = true;
                    DateTime date = Value;
                    if (Threshold.Due == true)
                    {
                        ExpiresOnLabel.Text = EMFUtility.Expired_on;
                    }
                    else
                    {
                        ExpiresOnLabel.Text = EMFUtility.Expires_on;
                    }
                    DisplayDateTimeStampLabel.Text = date.ToString();
                }                           
            
            }
            else
            {
                // Both display modes here show Value_Zero greyed out and differ only in which
                // caption label is visible.
                ThresholdEnable.Checked = false;
                DaysCtrl.Enabled = false;
                AbsoluteThrshldValue.Visible = false;
                if (EMFUISettings.ShowRemainingTime)
                {
                    RemainingTimeLabel.Visible = true;
                    ExpiresOnLabel.Visible = false;
                    DisplayDateTimeStampLabel.Text = EMFUtility.Value_Zero;
                    DisplayDateTimeStampLabel.Enabled = false;
                }
                else
                {
                    RemainingTimeLabel.Visible = false;
                    ExpiresOnLabel.Visible = true;
                    DisplayDateTimeStampLabel.Text = EMFUtility.Value_Zero;
                    DisplayDateTimeStampLabel.Enabled = false;
                }             
            }
            // Cleared only at the end, so every programmatic change above stays silent.
            m_silentOperation = false;
        }

        //This function is the same as the delegate expected by a System.Thread.Timer:
        // RefreshUITimerCallback
        //must call into a function like this to update the UI in the thread-safe
        //manner required by .NET
        private void invokeRefreshUIOnUIThread(Object state)
        {
            RefreshUIDelegate del = new RefreshUIDelegate(this.RefreshUI);
            // Any control can be asked; ThresholdEnable lives on the same thread as the panel.
            if (this.ThresholdEnable.InvokeRequired)
            {
                // Invoke blocks the timer thread until RefreshUI has finished on the UI thread.
                this.Invoke(del);
            }
            else
            {
                RefreshUI();
            }
        }
        #region EventHandlers
        /// <summary>
        /// Runs for user clicks and for RefreshUI's own changes to Checked. In the second case the
        /// label update here is overwritten and the raise below does nothing because of the silent
        /// flag.
        /// </summary>
        private void ThresholdEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Without a threshold Value is the current time, so the label then shows now.
            DateTime date = this.Value;
            DisplayDateTimeStampLabel.Enabled = true;
            DisplayDateTimeStampLabel.Text = date.ToString();

            if (ThresholdEnable.Checked)
            {
                DaysCtrl.Enabled = true;
            }
            else
            {
                DaysCtrl.Enabled = false;
            }

            // The new check state goes out as the enable flag, together with an interval derived
            // from the other threshold or the parent's value.
            raiseSetThresholdValueEvent(Threshold_Set_User_Action.EnableClick);
        }

        private void set_button_Click(object sender, EventArgs e)
        {
            // Set uses the current age as the base for a read-only parent and 0 otherwise, then
            // adds the chosen amount.
            raiseSetThresholdValueEvent(Threshold_Set_User_Action.SetButtonClick);
        }


        private void add_button_Click(object sender, EventArgs e)
        {
            // Add starts from the current threshold value and adds the chosen amount to it.
            raiseSetThresholdValueEvent(Threshold_Set_User_Action.AddButtonClick);
        }
        #endregion

    }
}
