/*
 * A Windows Forms control that shows one threshold of a parent EMF (an enable flag and a limit
 * value) and reports the user's edits through the SetThreshold event. Data comes in through the
 * Threshold setter, which calls RefreshUI to copy it into the check box and text box. User actions
 * go out the other way: the check box and button handlers call raiseSetThresholdEvent, which
 * builds an _EMF_ValueType and fires the event. The shared m_silentOperation flag stops the event
 * while RefreshUI writes to the controls. The ownership flag decides whether the controls may be
 * edited.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public partial class ThresholdCounterUI : UserControl, IThresholdUI
    {
        /// <summary>
        /// Trace source for this control, created with all levels off; used by the ParentEMF
        /// setter's error trace and by the ScopeTracer around event raising.
        /// </summary>
        private static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.Off);

        /// <summary>
        /// Threshold being shown; null means the controls are cleared and disabled by RefreshUI.
        /// </summary>
        _Threshold m_Threshold;
        /// <summary>
        /// Lock object that the Threshold setter holds while it assigns the threshold and refreshes
        /// the controls.
        /// </summary>
        object m_lockObject;
        /// <summary>
        /// Selects Error or Warning, which changes how a default value is proposed when the
        /// threshold is enabled.
        /// </summary>
        _ThresholdType m_type;
        /// <summary>
        /// True only while RefreshUI runs, so that the CheckedChanged it triggers does not send a
        /// SetThreshold event.
        /// </summary>
        bool m_silentOperation;
        EMFWrapper m_ParentEMF;
        /// <summary>
        /// When false, the constructor disables the button and check box, and RefreshUI keeps the
        /// button disabled even for an enabled threshold.
        /// </summary>
        bool m_bHasOwnership;

        /// <summary>
        /// Builds the designer controls first, because the ownership lines below set their Enabled
        /// state.
        /// </summary>
        public ThresholdCounterUI(EMFWrapper parentEMF, bool bHasOwnership)
        {
            m_bHasOwnership = bHasOwnership;
            InitializeComponent();
            m_Threshold = null;
            m_lockObject = new object();
            this.Dock = DockStyle.Fill;
            m_ParentEMF = parentEMF;
            m_silentOperation = false;

            setThresholdBtn.Enabled = m_bHasOwnership;
            ThresholdEnable.Enabled = m_bHasOwnership;
        }

        /// <summary>
        /// Chains to the two-argument constructor and then records the threshold kind.
        /// </summary>
        public ThresholdCounterUI(EMFWrapper parentEMF, bool bHasOwnership, _ThresholdType type)
            : this(parentEMF, bHasOwnership)
        {
            Type = type;
        }

        #region IThresholdUI Members

        public _Threshold Threshold
        {
            get
            {
                return m_Threshold;
            }
            set
            {
                // Assignment and refresh run together under the lock, so concurrent setters cannot
                // interleave their control updates.
                lock (m_lockObject)
                {
                    m_Threshold = value;
                    RefreshUI();
                }
            }
        }

        public _ThresholdType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        public UserControl UIControl
        {
            get
            {
                return this;
            }
        }

        public EMFWrapper ParentEMF
        {
            get
            {
                return m_ParentEMF;
            }
            set
            {
                // Only a parent with the same EMF_ID may replace the current one; a different ID
                // is traced and throws, leaving the old parent in place.
                if (m_ParentEMF.Id.EMF_ID.CompareTo(value.Id.EMF_ID) != 0)
                {
                    tsEMF.TraceEvent(TraceEventType.Error, 0, "Threshold parent EMF being changed from (" + m_ParentEMF + ") TO (" + value + "). Code should not change EMF type on a threshold.");
                    throw new Exception("Can not change parent type on Threshold.");
                }
                m_ParentEMF = value;
            }
        }

        public void BeginUIRefresh()
        {
        }

        #endregion

        /// <summary>
        /// Fired with the built value, the check box state and this control's Type.
        /// </summary>
        public event SetThresholdValueDelg SetThreshold;

        /// <summary>
        /// Builds the value to send for a user action, then raises SetThreshold. It returns at once
        /// during RefreshUI.
        /// </summary>
        private void raiseSetThresholdEvent(Threshold_Set_User_Action action)
        {
            if (m_silentOperation)
            {
                return;
            }

            using (new ScopeTracer(tsEMF, "RaisesetThreshold"))
            {
                _EMF_ValueType val = new _EMF_ValueType();
                double tempValue;

                switch (action)
                {
                    case Threshold_Set_User_Action.EnableClick:
                        // Stays 0 when no source value is found, and when Type is neither Error
                        // nor Warning.
                        tempValue = 0;
                        switch (m_type)
                        {
                            case _ThresholdType.Error:
                                #region Create a default error threshold when being enabled.
                                // An enabled warning limit is the reference for the error
                                // proposal. The stored error value is kept unless it is missing or
                                // lies below the warning.
                                if (this.ParentEMF.WarningThreshold != null &&
                                    this.ParentEMF.WarningThreshold.Enable && this.ParentEMF.WarningThreshold.Value != null)
                                {
                                    // The stored error is replaced only when it is missing or is
                                    // an int below the int warning; a double-valued error falls to
                                    // the else branch and is kept.
                                    if ((this.ParentEMF.ErrorThreshold == null || this.ParentEMF.ErrorThreshold.Value == null)
                                        || (this.ParentEMF.ErrorThreshold.Value.IntValueSpecified &&
                                        (this.ParentEMF.ErrorThreshold.Value.IntValue < this.ParentEMF.WarningThreshold.Value.IntValue)))
                                    {
                                        if (this.ParentEMF.WarningThreshold.Value.IntValueSpecified)
                                        {
                                            // Proposes the warning plus 20%, using integer
                                            // division: a warning of 250 gives 250 + (250 / 100 *
                                            // 20) = 250 + 40 = 290, while a warning of 50 gives 50
                                            // + 0 = 50.
                                            tempValue = this.ParentEMF.WarningThreshold.Value.IntValue
                                        + (this.ParentEMF.WarningThreshold.Value.IntValue / 100 * 20);
                                        }
                                        else if (this.ParentEMF.WarningThreshold.Value.DoubleValueSpecified)
                                        {
                                            // Double case: a warning of 12.5 gives 12.5 + 2.5 =
                                            // 15.
                                            tempValue = this.ParentEMF.WarningThreshold.Value.DoubleValue
                                            + (this.ParentEMF.WarningThreshold.Value.DoubleValue / 100 * 20);
                                        }
                                    }
                                    else
                                    {
                                        if (this.ParentEMF.ErrorThreshold.Value.IntValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.ErrorThreshold.Value.IntValue;
                                        }
                                        else if (this.ParentEMF.ErrorThreshold.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.ErrorThreshold.Value.DoubleValue;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no enabled warning, a stored int error is reused.
                                    // Otherwise the proposal is derived from the EMF's current
                                    // reading.
                                    if ((this.ParentEMF.ErrorThreshold != null && this.ParentEMF.ErrorThreshold.Value != null) &&
                                        this.ParentEMF.ErrorThreshold.Value.IntValueSpecified)
                                    {
                                        if (this.ParentEMF.ErrorThreshold.Value.IntValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.ErrorThreshold.Value.IntValue;
                                        }
                                        else if (this.ParentEMF.ErrorThreshold.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.ErrorThreshold.Value.DoubleValue;
                                        }
                                    }
                                    else if (this.ParentEMF.Value != null)
                                    {
                                        if (this.ParentEMF.Value.IntValueSpecified)
                                        {
                                            // Reading plus 20% with integer division; for example,
                                            // a reading of 400 gives 480.
                                            tempValue = this.ParentEMF.Value.IntValue +
                                            (this.ParentEMF.Value.IntValue / 100 * 20);
                                        }
                                        else if (this.ParentEMF.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.Value.DoubleValue +
                                            (this.ParentEMF.Value.DoubleValue / 100 * 20);
                                        }
                                    }
                                }
                                #endregion
                                break;

                            case _ThresholdType.Warning:
                                #region Create a default warning threshold when being enabled.
                                // An enabled error limit is the reference for the warning
                                // proposal. The stored warning is kept unless it is missing or lies
                                // above the error.
                                if (this.ParentEMF.ErrorThreshold != null &&
                                    this.ParentEMF.ErrorThreshold.Enable && this.ParentEMF.ErrorThreshold.Value != null)
                                {
                                    // Mirrors the Error case: the stored warning is replaced only
                                    // when it is missing or is an int above the int error limit.
                                    if ((this.ParentEMF.WarningThreshold == null || this.ParentEMF.WarningThreshold.Value == null) ||
                                        (this.ParentEMF.WarningThreshold.Value.IntValueSpecified &&
                                        this.ParentEMF.WarningThreshold.Value.IntValue > this.ParentEMF.ErrorThreshold.Value.IntValue))
                                    {
                                        if (this.ParentEMF.ErrorThreshold.Value.IntValueSpecified)
                                        {
                                            // Proposes the error minus 20%: an error of 250 gives
                                            // 250 - 40 = 210, which keeps the warning below the
                                            // error.
                                            tempValue = this.ParentEMF.ErrorThreshold.Value.IntValue
                                            - (this.ParentEMF.ErrorThreshold.Value.IntValue / 100 * 20);
                                        }
                                        else if (this.ParentEMF.ErrorThreshold.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.ErrorThreshold.Value.DoubleValue
                                            - (this.ParentEMF.ErrorThreshold.Value.DoubleValue / 100 * 20);
                                        }
                                    }
                                    else
                                    {
                                        if (this.ParentEMF.WarningThreshold.Value.IntValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.WarningThreshold.Value.IntValue;
                                        }
                                        else if (this.ParentEMF.WarningThreshold.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.WarningThreshold.Value.DoubleValue;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no enabled error, a stored int warning is reused.
                                    // Otherwise the proposal comes from the current reading.
                                    if ((this.ParentEMF.WarningThreshold != null && this.ParentEMF.WarningThreshold.Value != null) &&
                                        this.ParentEMF.WarningThreshold.Value.IntValueSpecified)
                                    {
                                        if (this.ParentEMF.WarningThreshold.Value.IntValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.WarningThreshold.Value.IntValue;
                                        }
                                        else if (this.ParentEMF.WarningThreshold.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.WarningThreshold.Value.DoubleValue;
                                        }
                                    }
                                    else if (this.ParentEMF.Value != null)
                                    {
                                        if (this.ParentEMF.Value.IntValueSpecified)
                                        {
                                            // Like the Error fallback, this adds 20% to the
                                            // reading: 400 gives 480.
                                            tempValue = this.ParentEMF.Value.IntValue +
                                                (this.ParentEMF.Value.IntValue / 100 * 20);
                                        }
                                        else if (this.ParentEMF.Value.DoubleValueSpecified)
                                        {
                                            tempValue = this.ParentEMF.Value.DoubleValue +
                                                (this.ParentEMF.Value.DoubleValue / 100 * 20);
                                        }
                                    }
                                }
                                #endregion
                                break;

                        }
                        // The value type follows the parent's current reading, with double checked
                        // first. When there is no reading, an int is sent.
                        if (ParentEMF != null && ParentEMF.Value != null)
                        {
                            if (ParentEMF.Value.DoubleValueSpecified)
                            {
                                val.DoubleValueSpecified = true;
                                val.DoubleValue = tempValue;
                            }
                            else if (ParentEMF.Value.IntValueSpecified)
                            {
                                val.IntValueSpecified = true;
                                // The cast truncates toward zero, so 15.7 becomes 15.
                                val.IntValue = (int)tempValue;
                            }
                        }
                        else
                        {
                            val.IntValueSpecified = true;
                            val.IntValue = (int)tempValue;
                        }
                        break;

                    case Threshold_Set_User_Action.SetButtonClick:
                        // Initial value before parsing; it is replaced on success, and both
                        // failure paths return before it is used.
                        tempValue = -1;
                        try
                        {
                            // An overflow is shown to the user. Text that is no number puts the
                            // stored value back and sends nothing.
                            tempValue = double.Parse(this.ThresholdValueText.Text);
                        }
                        catch (OverflowException)
                        {
                            // The message is built from the entered text, and no event is raised.
                            MessageBox.Show(String.Format(EMFUtility.LimitValueTooLarge, this.ThresholdValueText.Text), EMFUtility.Error, MessageBoxButtons.OK);
                            return;
                        }
                        catch (FormatException)
                        {
                            // RefreshUI rewrites the text box from the stored threshold,
                            // discarding the bad input.
                            RefreshUI();
                            return;
                        }
                        // Unlike the enable path, int is checked before double here. With no
                        // reading, an int is sent.
                        if (ParentEMF != null && ParentEMF.Value != null)
                        {
                            if (ParentEMF.Value.IntValueSpecified)
                            {
                                val.IntValueSpecified = true;
                                // Truncates the parsed text, so "12.9" is sent as 12.
                                val.IntValue = (int)tempValue;
                            }
                            else if (ParentEMF.Value.DoubleValueSpecified)
                            {
                                val.DoubleValueSpecified = true;
                                val.DoubleValue = tempValue;
                            }
                        }
                        else
                        {
                            val.IntValueSpecified = true;
                            val.IntValue = (int)tempValue;
                        }
                        
                        break;
                }
                // The event gets the check box state as the enable flag, so on both enable and
                // disable it carries the value computed above.
                if (SetThreshold != null)
                    SetThreshold(val, ThresholdEnable.Checked, this.Type);
            }
        }

        /// <summary>
        /// Copies the stored threshold into the controls without raising SetThreshold.
        /// </summary>
        public void RefreshUI()
        {
            // Setting Checked below fires ThresholdEnable_CheckedChanged; this flag makes the
            // raise it triggers return early.
            m_silentOperation = true;
            if (this.Threshold != null)
            {
                // The enable states are set after Checked, so they override what the
                // CheckedChanged handler just set on the text box and button.
                this.ThresholdEnable.Checked = Threshold.Enable;
                if (Threshold.Enable)
                {
                    this.ThresholdValueText.Enabled = true;
                    // The button is enabled only when the threshold is enabled and this control
                    // has ownership.
                    this.setThresholdBtn.Enabled = m_bHasOwnership;
                    if (Threshold.Value.IntValueSpecified)
                        ThresholdValueText.Text = Threshold.Value.IntValue.ToString();
                    else if (Threshold.Value.DoubleValueSpecified)
                        ThresholdValueText.Text = Threshold.Value.DoubleValue.ToString();
                }
                else
                {
                    // The text box is cleared and disabled. A stored value, if one is specified,
                    // is then written back so it stays visible while disabled.
                    this.ThresholdValueText.Text = string.Empty;
                    this.ThresholdValueText.Enabled = false;
                    this.setThresholdBtn.Enabled = false;
                    if (Threshold.Value.IntValueSpecified)
                        ThresholdValueText.Text = Threshold.Value.IntValue.ToString();
                    else if (Threshold.Value.DoubleValueSpecified)
                        ThresholdValueText.Text = Threshold.Value.DoubleValue.ToString();
                }
            }
            else
            {
                // With no threshold, the controls are cleared and disabled.
                this.ThresholdEnable.Checked = false;
                this.ThresholdValueText.Text = string.Empty;
                this.ThresholdValueText.Enabled = false;
                this.setThresholdBtn.Enabled = false;
            }
            m_silentOperation = false;
        }

        /// <summary>
        /// Sends the typed value with the current check box state.
        /// </summary>
        private void setThresholdBtn_Click(object sender, EventArgs e)
        {
            raiseSetThresholdEvent(Threshold_Set_User_Action.SetButtonClick);
        }

        /// <summary>
        /// Runs both for user clicks and when RefreshUI sets Checked; in the second case the raise
        /// at the end is suppressed.
        /// </summary>
        private void ThresholdEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (ThresholdEnable.Checked)
            {
                // The model's Enable flag, if there is a threshold, is updated before the event
                // is raised.
                if (this.Threshold != null)
                    this.Threshold.Enable = true;
                // Enabling the check box unlocks value entry and the button.
                this.ThresholdValueText.Enabled = true;
                this.setThresholdBtn.Enabled = true;
            }
            else
            {
                if (this.Threshold != null)
                    this.Threshold.Enable = false;
                // Unchecking locks value entry and the button.
                this.ThresholdValueText.Enabled = false;
                this.setThresholdBtn.Enabled = false;
            }
            // Raised on both check and uncheck; the EnableClick path proposes a default limit from
            // the parent EMF's thresholds or reading.
            raiseSetThresholdEvent(Threshold_Set_User_Action.EnableClick);
        }
    }
}
