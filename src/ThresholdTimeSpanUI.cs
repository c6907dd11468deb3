/*
 * Shows and edits one time-based threshold (warning or error) of a parent EMF counter whose values
 * are unsigned second counts. RefreshUI copies the threshold into the labels and controls under a
 * silent flag. User actions on the enable checkbox, Set and Add all go through
 * raiseSetThresholdEvent, which turns the amount and chosen unit into seconds and publishes the
 * result through the SetThreshold event instead of writing it itself. Assigning Threshold redraws
 * the control. EMF ID 13 with devices 3 to 6 is handled in hours only.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public partial class ThresholdTimeSpanUI : UserControl, IThresholdUI
    {
        /// <summary>
        /// The threshold on display; null until assigned, which RefreshUI shows as a disabled
        /// threshold.
        /// </summary>
        private Agilent.Analytical.WS7890.Client._Threshold m_threshold;
        /// <summary>
        /// Whether this control edits the warning or the error threshold; it picks the default rule
        /// on enable and is passed back with every SetThreshold event.
        /// </summary>
        private Agilent.Analytical.WS7890.Client._ThresholdType m_type;
        private EMFWrapper m_ParentEMF;
        /// <summary>
        /// True only while RefreshUI changes controls, so the CheckedChanged handler it triggers
        /// does not raise SetThreshold for a programmatic change.
        /// </summary>
        private bool m_silentOperation;
        /// <summary>
        /// Without ownership the Add, Set and enable controls stay disabled.
        /// </summary>
        private bool m_bHasOwnership;
        private static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);

        public ThresholdTimeSpanUI(EMFWrapper ParentEMFPrm, bool bHasOwnership)
        {
            this.m_bHasOwnership = bHasOwnership;
            InitializeComponent();

            // By default, Windows picks the default width.
            // Resize this control to fill its parent by default.
            // Resizing is needed for in dock-able windows 
            this.Dock = DockStyle.Fill;
            m_silentOperation = false;

            m_threshold = null;
            // The parent must be non-null here, since its Id decides which unit list is built
            // below.
            m_ParentEMF = ParentEMFPrm;
            //Yr Device EMF specific changes
            if ((m_ParentEMF.Id.EMF_ID == "13") && (m_ParentEMF.Id.Device_ID == "3" || m_ParentEMF.Id.Device_ID == "4" || m_ParentEMF.Id.Device_ID == "5" || m_ParentEMF.Id.Device_ID == "6"))
            {

                // The one entry, hours, is selected at index 0, which raiseSetThresholdEvent
                // reads as hours for this counter.
                this.TimeUnitlistbox.Items.Add(EMFUtility.Hours);
                this.TimeUnitlistbox.SelectedIndex = 0;
            }
            else
            {
                // Index order matters: raiseSetThresholdEvent maps index 0 to months, 1 to weeks,
                // 2 to days and 3 to hours.
                this.TimeUnitlistbox.Items.Add(EMFUtility.Months);
                this.TimeUnitlistbox.Items.Add(EMFUtility.Weeks);
                this.TimeUnitlistbox.Items.Add(EMFUtility.Days);
                this.TimeUnitlistbox.Items.Add(EMFUtility.Hours);
                // Days is the default unit.
                this.TimeUnitlistbox.SelectedIndex = 2;
            }

            this.add_button.Enabled = m_bHasOwnership;
            this.set_button.Enabled = m_bHasOwnership;
            this.ThresholdEnable.Enabled = m_bHasOwnership;
        }

        public ThresholdTimeSpanUI(EMFWrapper ParentEMFPrm, bool bHasOwnership, Agilent.Analytical.WS7890.Client._Threshold thresholdArg, Agilent.Analytical.WS7890.Client._ThresholdType typeArg)
            : this(ParentEMFPrm, bHasOwnership)
        {
            // These are assigned directly rather than through the Threshold setter, so RefreshUI
            // is not called and the display stays unfilled until a refresh.
            m_threshold = thresholdArg;
            m_type = typeArg;
        }

        public Agilent.Analytical.WS7890.Client._Threshold Threshold
        {
            get { return m_threshold; } 
            set 
            {
                // Every assignment redraws the control, including null, which shows the disabled
                // state.
                m_threshold = value;
                this.RefreshUI();
            }
        }

        public Agilent.Analytical.WS7890.Client._ThresholdType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public TimeSpan EMFValue
        {
            get
            {
                if ((this.ParentEMF.Value != null) && (ParentEMF.Value.UIntValueSpecified))
                {
                    // The UIntValue counts seconds. The result is zero when the value is absent
                    // or not specified.
                    TimeSpan ts = TimeSpanExtention.getTimeSpanFromUInt(new TimeSpan(0), ParentEMF.Value.UIntValue);
                    return ts;
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }
        }

        public TimeSpan ThresholdValue
        {
            get
            {
                // Requires Threshold to be assigned; a disabled threshold yields zero even when it
                // holds a value.
                if ((Threshold.Enable) && (Threshold.Value != null) && (Threshold.Value.UIntValueSpecified))
                {
                    TimeSpan ts = TimeSpanExtention.getTimeSpanFromUInt(new TimeSpan(0), Threshold.Value.UIntValue);
                    return ts;
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// Hands out the control itself for hosts that work through IThresholdUI.
        /// </summary>
        public System.Windows.Forms.UserControl UIControl
        {
            get { return this; }
        }

        public EMFWrapper ParentEMF
        {
            set
            {
                // Only a wrapper with the same EMF_ID may replace the parent; a different ID is
                // traced as an error and throws.
                if (m_ParentEMF.Id.EMF_ID.CompareTo(value.Id.EMF_ID) != 0)
                {
                    tsEMF.TraceEvent(TraceEventType.Error, 0, 
                        "Threshold parent EMF being changed from (" + m_ParentEMF.ToString() + ") TO (" + value.ToString() + "). Code should not change EMF type on a threshold.");
                    throw new Exception("Can not change parent type on Threshold.");
                }
                m_ParentEMF = value;
            }
            get { return m_ParentEMF; }
        }

        public event SetThresholdValueDelg SetThreshold;
        /// <summary>
        /// Builds the new threshold value in seconds for the given action and raises SetThreshold;
        /// it does nothing while RefreshUI runs. At most one of the four addition counters is
        /// nonzero, chosen by the selected unit index.
        /// </summary>
        private void raiseSetThresholdEvent(Threshold_Set_User_Action action)
        {
            if (!m_silentOperation)
            {
                int additionHours = 0;
                int additionDays = 0;
                int additionWeeks = 0;
                int additionMonths = 0;
                // Index -1 means no unit is selected. It is counted as hours, like index 3.
                switch (this.TimeUnitlistbox.SelectedIndex)
                {
                    case 0:
                        // On hours-only devices index 0 lands here too, so additionMonths then
                        // holds hours, which the hours-only branches below multiply by 3600.
                        additionMonths = (int)HoursCtrl.Value;
                        break;
                    case 1:
                        additionWeeks = (int)HoursCtrl.Value;
                        break;
                    case 2:
                        additionDays = (int)HoursCtrl.Value;
                        break;
                    case -1:
                    case 3:
                        additionHours = (int)HoursCtrl.Value;
                        break;
                }
                
                uint Newvalue = 0;
                switch (action)
                {
                    case Threshold_Set_User_Action.EnableClick:
                        switch (Type)
                        {
                            // Enabling ignores the entered amount and proposes a value 20 percent
                            // above the enabled warning threshold, dividing first: 1000 gives 1000
                            // + 10*20 = 1200, while 150 gives 150 + 1*20 = 170.
                            case Agilent.Analytical.WS7890.Client._ThresholdType.Error:
                                if (ParentEMF.WarningThreshold != null && ParentEMF.WarningThreshold.Enable && ParentEMF.WarningThreshold.Value != null)
                                {
                                    Newvalue = ParentEMF.WarningThreshold.Value.UIntValue + (ParentEMF.WarningThreshold.Value.UIntValue / 100) * 20;
                                }
                                else if (ParentEMF.ErrorThreshold != null && ParentEMF.ErrorThreshold.Value != null && ParentEMF.ErrorThreshold.Value.UIntValueSpecified)
                                {
                                    Newvalue = m_ParentEMF.ErrorThreshold.Value.UIntValue;
                                }
                                else
                                {
                                    // Fallback: the current counter value plus 20 percent, e.g.
                                    // 500 gives 500 + 5*20 = 600.
                                    Newvalue = m_ParentEMF.Value.UIntValue + (m_ParentEMF.Value.UIntValue / 100) * 20;
                                }
                                break;
                            case Agilent.Analytical.WS7890.Client._ThresholdType.Warning:
                                // Mirrors the error case below an enabled error threshold: an
                                // error of 1000 gives 1000 - 10*20 = 800.
                                if (ParentEMF.ErrorThreshold != null && ParentEMF.ErrorThreshold.Enable && ParentEMF.ErrorThreshold.Value != null)
                                {
                                    Newvalue = ParentEMF.ErrorThreshold.Value.UIntValue - (ParentEMF.ErrorThreshold.Value.UIntValue / 100) * 20;
                                }
                                else if (ParentEMF.WarningThreshold != null && ParentEMF.WarningThreshold.Value != null && ParentEMF.WarningThreshold.Value.UIntValueSpecified)
                                {
                                    Newvalue = ParentEMF.WarningThreshold.Value.UIntValue;
                                }
                                else
                                {
                                    Newvalue = ParentEMF.Value.UIntValue + (ParentEMF.Value.UIntValue/100) * 20;
                                }
                                break;
                        }
                        break;
                    case Threshold_Set_User_Action.SetButtonClick:

                        //Fix for TELT_00000088 & TELT_00000089: we use the EMFValue for EMFs with read-only
                        // configuration registers (eg. Analytical configuration ball).
                        if(this.ParentEMF.MetaData.ReadOnlySpecified && this.ParentEMF.MetaData.ReadOnly)
                        {
                            Newvalue = m_ParentEMF.Value.UIntValue;
                        }
                       
                        //Yr Device EMF specific changes: the unit list holds only hours, at index 0
                        if ((ParentEMF.Id.EMF_ID == "13") && (ParentEMF.Id.Device_ID == "3" || ParentEMF.Id.Device_ID == "4" || ParentEMF.Id.Device_ID == "5" || ParentEMF.Id.Device_ID == "6"))
                        {


                            // For example 5 hours becomes 5 * 3600 = 18000 seconds.
                            Newvalue += (uint)(additionMonths * 3600);
                        }
                        else
                        {
                            // A month counts as 30 days, so 1 month is 2,592,000 seconds and 2
                            // weeks is 1,209,600 seconds; the 30L factor carries the months term
                            // in long arithmetic before the cast to uint.
                            Newvalue += (uint)((additionMonths * 30L * 24L * 3600L) + (additionWeeks * 7 * 24 * 3600) + (additionDays * 24 * 3600) + (additionHours * 3600));

                        }

                        break;
                    case Threshold_Set_User_Action.AddButtonClick:
                        // Add starts from the threshold's current value, so the amount extends it;
                        // Threshold and its Value must both be present.
                        Newvalue = Threshold.Value.UIntValue;
                        //Yr Device EMF specific changes: the unit list holds only hours, at index 0
                        if ((ParentEMF.Id.EMF_ID == "13") && (ParentEMF.Id.Device_ID == "3" || ParentEMF.Id.Device_ID == "4" || ParentEMF.Id.Device_ID == "5" || ParentEMF.Id.Device_ID == "6"))
                        {
                            Newvalue += (uint)(additionMonths * 3600);
                        }
                        else
                        {
                            Newvalue += (uint)(additionMonths * 30L * 24L * 3600L + additionWeeks * 7 * 24 * 3600 + additionDays * 24 * 3600 + additionHours * 3600);
                        }
                        break;
                }

                // The value is always sent as an unsigned second count with UIntValueSpecified
                // set.
                Agilent.Analytical.WS7890.Client._EMF_ValueType val = new Agilent.Analytical.WS7890.Client._EMF_ValueType();
                val.UIntValueSpecified = true;
                val.UIntValue = Newvalue;

                // Nothing is sent when no listener is attached; the checkbox state travels as the
                // enable flag.
                if (SetThreshold != null)
                {
                    SetThreshold(val, this.ThresholdEnable.Checked, Type);
                }
            }
        }

        public void BeginUIRefresh()
        {
            //Nothing to do on begin refresh.
        }

        /// <summary>
        /// Rebuilds the display from Threshold. The silent flag must be raised before Checked
        /// changes, because that assignment can fire ThresholdEnable_CheckedChanged, which would
        /// otherwise send an EnableClick to SetThreshold.
        /// </summary>
        public void RefreshUI()
        {
            m_silentOperation = true;
            // Clears any amount entered before the refresh so it is not reapplied by a later
            // click.
            this.HoursCtrl.Value = 0;

            this.ThresholdEnable.Checked = Threshold != null && Threshold.Enable;
            if (Threshold != null && Threshold.Enable == true)
            {
                this.AbsoluteThrshldValue.Visible = true;
                // An enabled threshold must carry a Value object, since it is read here unchecked.
                if (Threshold.Value.UIntValueSpecified)
                {
                    TimeSpan tsAbsoluteValue = new TimeSpan(0);
                    tsAbsoluteValue = TimeSpanExtention.getTimeSpanFromUInt(tsAbsoluteValue, Threshold.Value.UIntValue);

                    //Yr Device EMF specific changes
                    if ((m_ParentEMF.Id.EMF_ID == "13") && (m_ParentEMF.Id.Device_ID == "3" || m_ParentEMF.Id.Device_ID == "4" || m_ParentEMF.Id.Device_ID == "5" || m_ParentEMF.Id.Device_ID == "6"))
                    {
                        // Hours-only devices show whole hours, truncated: 90000 seconds shows as
                        // 25 hours.
                        this.AbsoluteThrshldValue.Text = string.Format(EMFUtility.AbsoluteAgeThresholdValue, ((int)tsAbsoluteValue.TotalHours).ToString() + " " + EMFUtility.Hours);
                    }
                    else
                    {

                        this.AbsoluteThrshldValue.Text = string.Format(EMFUtility.AbsoluteAgeThresholdValue, tsAbsoluteValue.ToReadableString());
                    }
                }
                else
                {
                    this.AbsoluteThrshldValue.Text = EMFUtility.Not_Specified;
                }

                this.ExpiresOnLabel.Visible = true;
                this.RemainingTimeLabel.Visible = false;

                // A due threshold shows when it expired instead of a remaining time.
                if (Threshold.Due == true)
                {
                    this.ExpiresOnLabel.Text = EMFUtility.Expired_on;
                    // DueTimeStamp counts seconds from 1970-01-01; TimeZoneOffset is added as
                    // minutes, the middle argument of TimeSpan(hours, minutes, seconds).
                    DateTime time = new DateTime(1970, 1, 1) + TimeSpanExtention.getTimeSpanFromUInt(new TimeSpan(0), Threshold.DueTimeStamp);
                    time += new TimeSpan(0, EMFUtilityClass.TimeZoneOffset, 0);
                    this.ExpiresafterLbl.Text = time.ToString();
                }
                else
                {
                    TimeSpan remainingTime = new TimeSpan(0, 0, 0);
                    this.ExpiresOnLabel.Text = EMFUtility.Remaining_time;
                    // Remaining time is threshold minus current counter value, e.g. 36000 - 7200 =
                    // 28800 seconds, shown as 8 hours on hours-only devices.
                    remainingTime = TimeSpanExtention.getTimeSpanFromUInt(remainingTime, Threshold.Value.UIntValue - m_ParentEMF.Value.UIntValue);
                    
                    //Yr Device EMF specific changes
                    if ((m_ParentEMF.Id.EMF_ID == "13") && (m_ParentEMF.Id.Device_ID == "3" || m_ParentEMF.Id.Device_ID == "4" || m_ParentEMF.Id.Device_ID == "5" || m_ParentEMF.Id.Device_ID == "6"))
                    {
                        this.ExpiresafterLbl.Text = ((int)remainingTime.TotalHours).ToString() + " " + EMFUtility.Hours;
                    }
                   
                    else 
                    {
                        this.ExpiresafterLbl.Text = remainingTime.ToReadableString();
                    }
                }

                this.HoursCtrl.Enabled = true;
                this.TimeUnitlistbox.Enabled = true;
                // Add and Set reopen only for owners, while the amount and unit controls reopen
                // for anyone.
                this.add_button.Enabled = m_bHasOwnership;
                this.set_button.Enabled = m_bHasOwnership;
            }
            else
            {
                // A disabled or missing threshold shows zero, hides the absolute value and locks
                // all editing controls regardless of ownership.
                this.ExpiresOnLabel.Visible = true;
                this.RemainingTimeLabel.Visible = false;
                this.ExpiresafterLbl.Text = EMFUtility.Value_Zero;
                this.AbsoluteThrshldValue.Visible = false;
                this.HoursCtrl.Enabled = false;
                this.TimeUnitlistbox.Enabled = false;
                this.add_button.Enabled = false;
                this.set_button.Enabled = false;
            }

            // Cleared last so later user changes raise events again.
            m_silentOperation = false;
        }

        private void set_button_Click(object sender, EventArgs e)
        {
            raiseSetThresholdEvent(Threshold_Set_User_Action.SetButtonClick);
        }

        private void ThresholdEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Checking opens and unchecking locks the amount, unit and Set controls; the Add
            // button is left as it is. Either way an EnableClick follows, so unchecking still
            // sends a proposed value, with the enable flag false.
            if (ThresholdEnable.Checked)
            {
                this.set_button.Enabled = true;
                this.HoursCtrl.Enabled = true;
                this.TimeUnitlistbox.Enabled = true;
            }
            else
            {
                this.set_button.Enabled = false;
                this.HoursCtrl.Enabled = false;
                this.TimeUnitlistbox.Enabled = false;
            }
            raiseSetThresholdEvent(Threshold_Set_User_Action.EnableClick);
        }

        private void add_button_Click(object sender, EventArgs e)
        {
            // Add extends the current threshold by the entered amount, as traced in the
            // AddButtonClick branch.
            raiseSetThresholdEvent(Threshold_Set_User_Action.AddButtonClick);
        }
    }
}
