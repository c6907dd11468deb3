using System;
using System.Windows.Forms;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{

    /// <summary>
    /// For UI Setting
    /// </summary>
    public static class EMFUISettings
    {
        /// <summary>
        /// Driver settings parameter
        /// </summary>
        private static DriverSettings m_DrvSettings = null;

        /// <summary>
        /// Driver Setting information
        /// </summary>
        /// <param name="DrvSettings">driver setting file <see cref="DriverSettings"/></param>
        public static void Initialize(DriverSettings DrvSettings)
        {
            // A null argument is ignored and keeps the earlier settings. Until a non-null argument
            // is given, SaveValue and ReloadValues throw because m_DrvSettings is null.
            if (null != DrvSettings)
            {
                m_DrvSettings = DrvSettings;
                ReloadValues();
            }
        }

        /// <summary>
        /// This function saves a setting value to the settings file
        /// </summary>
        /// <param name="setting">The name of the setting</param>
        /// <param name="value">The setting value (this can be any object type)</param>
        /// <returns>True/False based on success.  This wants a return format for consistency reasons, but will always return true</returns>
        public static bool SaveValue(string setting, object value)
        {
            //  save setting
            m_DrvSettings.SetValue(setting, value);

            // save it
            m_DrvSettings.SaveSettingsToFile();

            // return success
            return true;
        }

        /// <summary>
        /// Retrieves the latest values from the driver settings
        /// </summary>
        /// <returns>True if successful, false if failure</returns>
        public static bool ReloadValues()
        {
            // A missing key gives false, so the remaining time is hidden by default.
            ShowRemainingTime = m_DrvSettings.GetBoolean("ShowRemainingTimeForThreshold", false);

            // Get the values from the datastore
            // 1. Messages.1 (display a single tab (true)  or multiple tabs (false))
            SingleTabDisplay = m_DrvSettings.GetBoolean(EMFUtilityClass.UIConfig_SingleTab, false);

            // 2. CustomActionEMFs
            CustomAction_EMFList = m_DrvSettings.GetString(EMFUtilityClass.CustomAction_Selection, String.Empty);

            // This always returns true; a failure shows up as an exception, not as a false result.
            return true;
        }

        /// <summary>
        /// Fixes the message handling for a control.  Including ones from UserControls.
        /// This is necessary because (at this time), there is a known issue in the .NET framework that causes the containing
        /// form's Shown event to run too early in certain situations. If this occurs, the form will not display because
        /// the message pump has not started running yet to process the display message.
        /// See http://connect.microsoft.com/VisualStudio/feedback/details/520302/c-windows-forms-custom-usercontrols-cause-form-not-to-be-visible-and-shown-event-to-fire-too-soon for a description
        /// of the issue
        /// </summary>
        /// <param name="c">The control to fix</param>
        /// <remarks>By calling this method and passing in your base control, the timer callback that looks for a valid message pump start
        /// will be registered</remarks>
        public static void FixControl(Control c)
        {
            // The call is only forwarded to the shared Utility implementation.
            Utility.FixControlMessageHandling(c);
        }
        #region 78xxGCEMF Unique Definition
        /// <summary>
        /// EMF UI configuration
        /// </summary>
        public static bool ShowRemainingTime = false;
        /// <summary>
        /// Read from the SingleTabDisplay setting; false means one tab for each group.
        /// </summary>
        public static bool SingleTabDisplay = false;
        /// <summary>
        /// EMFs with CustomAction list
        /// </summary>
        public static String CustomAction_EMFList = String.Empty;
        #endregion

    }
}
