/*
 * Shared EMF helpers: settings-key constants and display state, a parser that turns a resource ID
 * string into a device and EMF ID pair with a value type, and formatters that turn those IDs and
 * values into localized names, log lines and printable text. getEMFIDfromResourceID works in two
 * stages: it first matches the device by substring and records one representative per device
 * family in deviceType, then matches the component within that family's table.
 * getLogEntryFromRequest deserializes a control request's XML and builds its log lines from
 * getDeviceName, getEMFName and the TimeSpanExtention helpers, which getEMFPrintValue also uses.
 * DAYS_PER_MONTH and DAYS_PER_WEEK set how TimeSpanExtention splits days into months and weeks.
 * The public static colors, image indexes, InstrumentOnline and TimeZoneOffset are mutable shared
 * state, and this class holds no lock around them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.Generic; // Use for List<>
using System.Globalization;		  // Use for Culture/Region
using System.Resources;			  // Use for ResourceManager

using Agilent.Analytical.WS7890.Client;
using System.Xml.Serialization;

using System.Windows.Forms;
using System.Drawing;
namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Class for utility.
    /// </summary>
    public static class EMFUtilityClass
    {
        #region Default values
        /// <summary>
        /// Default value for percentage of estimate injection
        /// </summary>
        public const int Default_Percentage = 20;

        /// <summary>
        /// Default value for TimeSpan Offset that is beyond the estimated date "1 hour"
        /// </summary>
        public const uint Default_TimeSpan_Offset = 3600;

        /// <summary>
        /// Default value for Age Offset that is beyond the estimated date "1 hour"
        /// </summary>
        public const uint Default_Age_Offset = 3600;

        /// <summary>
        /// Number of days per month
        /// </summary>
        public const uint DAYS_PER_MONTH = 30;

        /// <summary>
        /// Number of days per week
        /// </summary>
        public const uint DAYS_PER_WEEK = 7;
        #endregion

        #region Custom Setting value
        /// <summary>
        /// UI configuration
        /// </summary>
        public const string UIConfig_SingleTab = "SingleTabDisplay";

        /// <summary>
        /// EMFs with CustomAction need to show menus for the usage
        /// </summary>
        public const string CustomAction_Selection = "CustomActionEMFs";

        /// <summary>
        /// Setting name for the last known window location
        /// </summary>
        public const string CurrentWindowLocation_Setting = "LastKnownLocation";

        /// <summary>
        /// Setting name for the last known window size
        /// </summary>
        public const string CurrentWindowSize_Setting = "LastKnownSize";
        #endregion

        #region Resource Definition
        /// <summary>
        /// Warning tab header color
        /// </summary>
        public static System.Drawing.Color Warning_TabHeaderColor = System.Drawing.Color.Red;

        /// <summary>
        /// Error tab header color
        /// </summary>
        public static System.Drawing.Color Error_TabHeaderColor = System.Drawing.Color.DarkRed;

        /// <summary>
        /// Image List index for clean image
        /// </summary>
        public static int Clean_TabImageIndex = 0;

        /// <summary>
        /// Image List index for warning image
        /// </summary>
        public static int Warning_TabImageIndex = 1;

        /// <summary>
        /// Image List index for error image.
        /// </summary>
        public static int Error_TabImageIndex = 2;

        /// <summary>
        /// Instrument status
        /// </summary>
        public static bool InstrumentOnline = false;
        #endregion
        #region Adjust for Time Zone
        /// <summary>
        /// Time zone offset
        /// </summary>
        public static int TimeZoneOffset { get; set; }
        /// <summary>
        /// Offset of local time from UTC at the moment of the read, so it follows daylight-saving
        /// changes; it is computed on every get and does not read or change the settable
        /// TimeZoneOffset above.
        /// </summary>
        public static TimeSpan CurrentTimeZoneOffset
        {
            get
            {
                // DateTime.Now already has Local kind, and wrapping it in a DateTimeOffset makes
                // the runtime supply the local UTC offset for that instant.
                return new DateTimeOffset(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Local)).Offset;
            }
        }
        #endregion
                    
        #region Convert ResourceID to EMF_ID_Type 
        /// <summary>
        /// Derives the legacy EMF ID from the Resource ID.
        /// </summary>
        /// <param name="resourceIDArg">Target Resource ID</param>
        /// <returns>EMF_ID_Type</returns>
        public static _EMF_ID_Type getEMFIDfromResourceID(string resourceIDArg)
        {
            _EMF_ID_Type retID = null;
            Device_Enum deviceType = Device_Enum.Nothing;

            // retID is created up front, so the branches below only fill its fields; whether the
            // parse succeeded is decided at the end by checking which fields were filled.
            retID = new _EMF_ID_Type();

            // First stage: match the device by case-sensitive substring, taking the first branch
            // that matches, so branch order decides any overlap. Device_ID gets the exact device's
            // enum number as text, while deviceType gets one representative per family
            // (Front_Inlet for both inlets, Front_Detector for all four detectors, Front_Injector
            // for both injectors, Column1 for all columns, Valve1 for all valves) so the second
            // stage needs only one block per family.
            if (resourceIDArg.Contains("Front.Inlet"))
            {
                retID.Device_ID = ((int)Device_Enum.Front_Inlet).ToString();
                deviceType = Device_Enum.Front_Inlet;
            }
            else if (resourceIDArg.Contains("Back.Inlet"))
            {
                retID.Device_ID = ((int)Device_Enum.Back_Inlet).ToString();
                // A back inlet keeps Back_Inlet's number in Device_ID but is looked up in the
                // Front_Inlet component table below.
                deviceType = Device_Enum.Front_Inlet;
            }
            else if (resourceIDArg.Contains("Front.Detector"))
            {
                retID.Device_ID = ((int)Device_Enum.Front_Detector).ToString();
                deviceType = Device_Enum.Front_Detector;
            }
            else if (resourceIDArg.Contains("Back.Detector"))
            {
                retID.Device_ID = ((int)Device_Enum.Back_Detector).ToString();
                // Back, third and fourth detectors keep their own numbers in Device_ID and share
                // the Front_Detector component table.
                deviceType = Device_Enum.Front_Detector;
            }
            else if (resourceIDArg.Contains("Third.Detector"))
            {
                retID.Device_ID = ((int)Device_Enum.Third_Detector).ToString();
                deviceType = Device_Enum.Front_Detector;
            }
            else if (resourceIDArg.Contains("Fourth.Detector"))
            {
                retID.Device_ID = ((int)Device_Enum.Fourth_Detector).ToString();
                deviceType = Device_Enum.Front_Detector;
            }
            else if (resourceIDArg.Contains("Front.Injector"))
            {
                retID.Device_ID = ((int)Device_Enum.Front_Injector).ToString();
                deviceType = Device_Enum.Front_Injector;
            }
            else if (resourceIDArg.Contains("Back.Injector"))
            {
                retID.Device_ID = ((int)Device_Enum.Back_Injector).ToString();
                deviceType = Device_Enum.Front_Injector;
            }
            else if (resourceIDArg.Contains("Column1"))
            {
                retID.Device_ID = ((int)Device_Enum.Column1).ToString();
                deviceType = Device_Enum.Column1;
            }
            else if (resourceIDArg.Contains("Column2"))
            {
                retID.Device_ID = ((int)Device_Enum.Column2).ToString();
                // Columns 2 to 6 keep their own numbers in Device_ID and all use the Column1
                // component table.
                deviceType = Device_Enum.Column1;
            }
            else if (resourceIDArg.Contains("Column3"))
            {
                retID.Device_ID = ((int)Device_Enum.Column3).ToString();
                deviceType = Device_Enum.Column1;
            }
            else if (resourceIDArg.Contains("Column4"))
            {
                retID.Device_ID = ((int)Device_Enum.Column4).ToString();
                deviceType = Device_Enum.Column1;
            }
            else if (resourceIDArg.Contains("Column5"))
            {
                retID.Device_ID = ((int)Device_Enum.Column5).ToString();
                deviceType = Device_Enum.Column1;
            }
            else if (resourceIDArg.Contains("Column6"))
            {
                retID.Device_ID = ((int)Device_Enum.Column6).ToString();
                deviceType = Device_Enum.Column1;
            }
            else if (resourceIDArg.Contains("Valve1") && !resourceIDArg.Contains("Valve10") && !resourceIDArg.Contains("Valve11") && !resourceIDArg.Contains("Valve12"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve1).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve2"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve2).ToString();
                // Valves 2 to 12 keep their own numbers in Device_ID and all use the Valve1
                // component table.
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve3"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve3).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve4"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve4).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve5"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve5).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve6"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve6).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve7"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve7).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve8"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve8).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve9"))
            {
                // Any text holding "Valve10", "Valve11" or "Valve12" also holds "Valve1", so the
                // Valve1 branch leaves those three to their own branches below.
                retID.Device_ID = ((int)Device_Enum.Valve9).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve10"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve10).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve11"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve11).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("Valve12"))
            {
                retID.Device_ID = ((int)Device_Enum.Valve12).ToString();
                deviceType = Device_Enum.Valve1;
            }
            else if (resourceIDArg.Contains("UserDefined"))
            {
                // UserDefined has no component block below, so EMF_ID stays null and the method
                // returns null for any UserDefined resource ID.
                retID.Device_ID = ((int)Device_Enum.UserDefined).ToString();
                deviceType = Device_Enum.UserDefined;
            }

            #region Inlet
            // Second stage for the inlet family: each component substring sets EMF_ID to its
            // Inlet_EMF number as text and sets Type, which the formatters use to choose the
            // rendering: INT_TYPE for injection and cycle counts, UINT_SECONDS_TYPE for ages.
            if (deviceType == Device_Enum.Front_Inlet)
            {
                // Example: an ID holding "Back.Inlet" and "Liner.Injections" yields Device_ID from
                // Back_Inlet, EMF_ID from Inlet_EMF.Liner_Injections and Type INT_TYPE.
                if (resourceIDArg.Contains("Liner.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.Liner_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Septum.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.Septum_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("GoldSeal.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.GoldSeal_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Liner_O_Ring.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.Liner_O_Ring_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("SplitVentTrap.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.SplitVentTrap_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("TopWeldmentO_Ring.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.TopWeldmentO_Ring_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("ColumnAdapterSilverSeal.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.ColumnAdapterSilverSeal_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("TeflonFerrule.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.TeflonFerrule_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Septumless_Head.Injections"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.Septumless_Head_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
				else if (resourceIDArg.Contains("Inlet_Cryo_Cooling_Cycles"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.Inlet_Cryo_Cooling_Cycles).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("GoldSeal.Age"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.GoldSeal_Age).ToString();
                    retID.Type = _EMF_Type.UINT_SECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("Liner_Age"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.Liner_Age).ToString();
                    retID.Type = _EMF_Type.UINT_SECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("O_ring.Age"))
                {
                    retID.EMF_ID = ((int)Inlet_EMF.O_ring_Age).ToString();
                    retID.Type = _EMF_Type.UINT_SECONDS_TYPE;
                }
            }
            #endregion

            #region Detector
            // The EMF_ID null check keeps this block from running once an earlier block has filled
            // the ID; because deviceType holds exactly one family, at most one block can match
            // anyway.
            if (retID.EMF_ID == null &&
                deviceType == Device_Enum.Front_Detector)
            {
                if (resourceIDArg.Contains("CollectorAssembly.Injections"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.CollectorAssembly_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Jet.Injections"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Jet_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Ignitor.On"))
                {
                    // Ignitor, switching solenoid, filament, bead and photomultiplier tube
                    // on-times are millisecond counters, which both formatters divide by 1000
                    // before building the readable time.
                    retID.EMF_ID = ((int)Detector_EMF.Ignitor_On).ToString();
                    retID.Type = _EMF_Type.UINT_MILLISECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("SwitchingSolenoid.On"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.SwitchingSolenoid_On).ToString();
                    retID.Type = _EMF_Type.UINT_MILLISECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("Filament.On"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Filament_On).ToString();
                    retID.Type = _EMF_Type.UINT_MILLISECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("InsertLiner.Injections"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.InsertLiner_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("TimeSinceWipeTest"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.TimeSinceWipeTest).ToString();
                    retID.Type = _EMF_Type.UINT_SECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("Bead.Injections"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Bead_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Ceramics.Injections"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Ceramics_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Bead.BaselineOffset"))
                {
                    // Bead baseline and current readings are DOUBLE_TYPE, which getEMFPrintValue
                    // prints as a number followed by EMFUtility.Injection_Unit.
                    retID.EMF_ID = ((int)Detector_EMF.Bead_BaselineOffset).ToString();
                    retID.Type = _EMF_Type.DOUBLE_TYPE;
                }
                else if (resourceIDArg.Contains("Bead.BaselineVoltage"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Bead_BaselineVoltage).ToString();
                    retID.Type = _EMF_Type.DOUBLE_TYPE;
                }
                else if (resourceIDArg.Contains("Bead.IntegralOfCurrent"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Bead_IntegralOfCurrent).ToString();
                    retID.Type = _EMF_Type.DOUBLE_TYPE;
                }
                else if (resourceIDArg.Contains("Bead.On"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Bead_On).ToString();
                    retID.Type = _EMF_Type.UINT_MILLISECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("Ignitor.Injections"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.Ignitor_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("PhotomultiplierTube.On"))
                {
                    retID.EMF_ID = ((int)Detector_EMF.PhotomultiplierTube_On).ToString();
                    retID.Type = _EMF_Type.UINT_MILLISECONDS_TYPE;
                }
            }
            #endregion

            #region Column
            // Column counters take the EMF_ID of their Column_EMF member, all with INT_TYPE.
            if (retID.EMF_ID == null &&
                deviceType == Device_Enum.Column1)
            {
                // Column 
                if (resourceIDArg.Contains("Injections"))
                {
                    // "Injections" is tested first and may appear anywhere in the ID, so any
                    // column resource ID containing that word is taken as the injection count,
                    // whatever else it holds.
                    retID.EMF_ID = ((int)Column_EMF.Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("OvenCycles"))
                {
                    retID.EMF_ID = ((int)Column_EMF.OvenCycles).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Length"))
                {
                    retID.EMF_ID = ((int)Column_EMF.Length).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Run_Count"))
                {
                    retID.EMF_ID = ((int)Column_EMF.Run_Count).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Time_over_programmed_Max"))
                {
                    retID.EMF_ID = ((int)Column_EMF.Time_over_programmed_Max).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Time_over_Max_temperature"))
                {
                    retID.EMF_ID = ((int)Column_EMF.Time_over_Max_temperature).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Max_applied_temperature"))
                {
                    retID.EMF_ID = ((int)Column_EMF.Max_applied_temperature).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("On_time"))
                {
                    retID.EMF_ID = ((int)Column_EMF.On_time).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
            }
            #endregion
            #region Injector
            // Front and back injectors both reach this block; syringe age is held in seconds and
            // the other injector counters are integers.
            if (retID.EMF_ID == null &&
                deviceType == Device_Enum.Front_Injector)
            {
                // Front Injector
                if (resourceIDArg.Contains("Syringe.Injections"))
                {
                    retID.EMF_ID = ((int)Injector_EMF.Syringe_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Tower.Injections"))
                {
                    retID.EMF_ID = ((int)Injector_EMF.Tower_Injections).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Syringe.Age"))
                {
                    retID.EMF_ID = ((int)Injector_EMF.Syringe_Age).ToString();
                    retID.Type = _EMF_Type.UINT_SECONDS_TYPE;
                }
                else if (resourceIDArg.Contains("TotalPlungerMoves"))
                {
                    retID.EMF_ID = ((int)Injector_EMF.TotalPlungerMoves).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
            }
            #endregion

            #region Valve
            // Valve family for all twelve valves; Max_Temperature is the only valve reading typed
            // DOUBLE_TYPE, while both activation counts are integers.
            if (retID.EMF_ID == null &&
                deviceType == Device_Enum.Valve1)
            {
                // Valve 
                if (resourceIDArg.Contains("Rotor.Activations"))
                {
                    // For Valve EMF.. If this string was contained, EMF ID was null so... EMF ID will be "1"                    
                    retID.EMF_ID = ((int)Valve_EMF.Rotor_Activations).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                else if (resourceIDArg.Contains("Solenoid.Activations"))
                {
                    // For Valve EMF.. If this string was contained, EMF ID was null so... EMF ID will be "2"
                    retID.EMF_ID = ((int)Valve_EMF.Solenoid_Activations).ToString();
                    retID.Type = _EMF_Type.INT_TYPE;
                }
                // Max_Temperature
                else if (resourceIDArg.Contains("Max_Temperature"))
                {
                    retID.EMF_ID = ((int)Valve_EMF.Valve_Max_Temperature).ToString();
                    retID.Type = _EMF_Type.DOUBLE_TYPE;
                }
            }
            #endregion

            if (retID == null)
            {
                return retID;
            }

            // Only a fully resolved pair is returned: an unmatched device, a known device with an
            // unmatched component, and any UserDefined ID all give null. A null resourceIDArg
            // throws at the first Contains call before reaching here.
            if (retID.Device_ID == null ||
                retID.EMF_ID == null)
            {
                return null;
            }

            return retID;
        }
        #endregion


        #region Log

        /// <summary>
        /// Get the log entry from all of request type
        /// </summary>
        /// <param name="request">request one by one</param>
        /// <returns></returns>
        public static string[] getLogEntryFromRequest(ControlRequestItem request)
        {
            // string instance
            string[] logBuff = new string[1];

            // Initialize array member
            logBuff[0] = string.Empty;

            // Only threshold and reset requests produce text; any other request type returns the
            // one-element array holding an empty string.
            switch (request.Type)
            {
                // request by Threshold Set
                case ControlRequestItemType.SetEMFWarningThreshold:
                // Warning and error thresholds share this path and differ only in the label chosen
                // when the line is formatted.
                case ControlRequestItemType.SetEMFErrorThreshold:
                    // Deserialize
                    EMF_ThresholdParameterArgsListHolder thresholdArgs = Agilent.Analytical.GC7890.Utility.GetFromXml<EMF_ThresholdParameterArgsListHolder>(request.ParamsXml);

                    // Check
                    if (null != thresholdArgs)
                    {
                        // temporary index
                        int index = 0;

                        // Allocate space
                        if (1 < thresholdArgs.List.Length)
                        {
                            // The array is replaced by one slot per threshold only when there are
                            // two or more; with a single threshold the existing slot is reused,
                            // and with an empty list the result stays one empty string.
                            logBuff = new string[thresholdArgs.List.Length];
                        }

                        // index advances once per argument, so the log lines keep the list's
                        // order.
                        foreach (EMF_ThresholdParameterArgs arg in thresholdArgs.List)
                        {
                            // Text for value
                            string emfValueText = string.Empty;

                            // The value text depends on the ID's declared Type; types with no case
                            // here, such as STRING_TYPE or BOOL_TYPE, leave the value text empty
                            // in the log line.
                            switch (arg.ID.Type)
                            {
                                case _EMF_Type.INT_TYPE:
                                    // Integer counters prefer IntValue and fall back to UIntValue;
                                    // if neither is marked specified the value text stays empty.
                                    if (arg.Value.IntValueSpecified)
                                    {
                                        emfValueText = arg.Value.IntValue.ToString();
                                    }
                                    else if (arg.Value.UIntValueSpecified)
                                    {
                                        emfValueText = arg.Value.UIntValue.ToString();
                                    }
                                    break;
                                case _EMF_Type.UINT_SECONDS_TYPE:
                                case _EMF_Type.UINT_MILLISECONDS_TYPE:
                                    string unit = string.Empty;
                                    TimeSpan span = new TimeSpan();

                                    // Milliseconds are turned into seconds for the seconds-based
                                    // conversion; UIntValue is read even if it was not marked as
                                    // specified.
                                    span = span.getTimeSpanFromUInt(arg.ID.Type == _EMF_Type.UINT_MILLISECONDS_TYPE ? arg.Value.UIntValue / 1000 : arg.Value.UIntValue);
                                    // Example: a UINT_MILLISECONDS_TYPE threshold of 5400000
                                    // becomes 5400 seconds, that is one hour and thirty minutes,
                                    // so the text holds the numbers 1 and 30 and unit receives a
                                    // parenthesized label built from EMFUtility.Hours and
                                    // EMFUtility.Minutes, appended after a space.
                                    emfValueText = span.ToReadableString(out unit);
                                    emfValueText += (" " + unit);
                                    break;

                                case _EMF_Type.DOUBLE_TYPE:
                                case _EMF_Type.DOUBLE_KELVIN_TYPE:
                                case _EMF_Type.DOUBLE_CELSIUS_TYPE:
                                    // Double types prefer DoubleValue, then UIntValue, then
                                    // IntValue, which differs from getEMFPrintValue, where
                                    // IntValue is checked first.
                                    if (arg.Value.DoubleValueSpecified)
                                    {
                                        emfValueText = arg.Value.DoubleValue.ToString();
                                    }
                                    else if (arg.Value.UIntValueSpecified)
                                    {
                                        emfValueText = arg.Value.UIntValue.ToString();
                                    }
                                    else if (arg.Value.IntValueSpecified)
                                    {
                                        emfValueText = arg.Value.IntValue.ToString();
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // Arguments passed to the localized format, in order: the Warning or
                            // ErrorThreshold label, the value text, and the device name followed
                            // by a space and the EMF name.
                            logBuff[index] = string.Format(EMFUtility.ThresholdSet_LogMessage,
                                                           ((request.Type == ControlRequestItemType.SetEMFWarningThreshold) ? EMFUtility.Warning : EMFUtility.ErrorThreshold),
                                                           emfValueText,
                                                           (getDeviceName(arg.ID.Device_ID, arg.ID.Device_ID_Label) + " " + getEMFName(arg.ID.Device_ID, arg.ID.EMF_ID, arg.ID.EMF_ID_Label)));
                            index++;
                        }
                    }
                    break;

                // request by RESET_EMF
                case ControlRequestItemType.EMFReset:
                    // Deserialize
                    _EMF_ID_Type resetID = Agilent.Analytical.GC7890.Utility.GetFromXml<_EMF_ID_Type>(request.ParamsXml);

                    // Reset has only one ID, so it always fills slot 0. If the XML gives no ID
                    // object, resetID is null and this line throws.
                    logBuff[0] = string.Format(EMFUtility.ResetEMF_LogMessage,
                                               (getDeviceName(resetID.Device_ID, resetID.Device_ID_Label) + " " + getEMFName(resetID.Device_ID, resetID.EMF_ID, resetID.EMF_ID_Label)));
                    break;
                default:
                    break;
            }

            return logBuff;
        }
        #endregion

        #region Print

        /// <summary>
        /// Get Device Name
        /// </summary>
        /// <param name="devID">Device ID</param>
        /// <param name="device_Id_Label">label for the device</param>
        /// <returns>Name</returns>
        public static string getDeviceName(String devID, String device_Id_Label)
        {
            String devName = String.Empty;

            Device_Enum device = Device_Enum.Nothing;
            try
            {
                // Device_ID holds the enum's number as text, as built by getEMFIDfromResourceID,
                // and Enum.Parse accepts that as well as member names; a number with no matching
                // member still parses. Null or unparsable text raises ArgumentException or its
                // subclass ArgumentNullException, both caught here, leaving Nothing.
                device = (Device_Enum)Enum.Parse(typeof(Device_Enum), devID);
            }
            catch (ArgumentException) { }

            // A known device uses its localized name, falling back to the caller's label when that
            // name is null or empty; Nothing gives the shared unknown-device text and ignores the
            // label.
            if (Device_Enum.Nothing != device)
            {
                devName = device.LocalizedString();
                if (String.IsNullOrEmpty(devName))
                {
                    devName = device_Id_Label;
                }
            }
            else
            {
                // Unknown Device
                devName = EMFUtility.UnknownDeviceComponent;
            }

            return devName;
        }

        /// <summary>
        /// Get EMF Name
        /// </summary>
        /// <param name="device">Device Type</param>
        /// <param name="EMF_ID">EMF_ID</param>
        /// <param name="EMF_ID_Label">label for the EMF</param>
        /// <returns>Name</returns>
        public static String getEMFName(String device, String EMF_ID, String EMF_ID_Label)
        {
            Device_Enum deviceEnum = Device_Enum.Nothing;
            try
            {
                // Same lenient parse as getDeviceName: null or unparsable device text becomes
                // Nothing, and the caller's EMF label is then returned as the name.
                deviceEnum = (Device_Enum)Enum.Parse(typeof(Device_Enum), device);
            }
            catch (ArgumentException) { }

            String EMFName = String.Empty;
            // Each device family parses EMF_ID against its own EMF enum, so the same number names
            // different components in different families. These parses are not wrapped, so an
            // EMF_ID that is null or not a member name or number throws to the caller; only
            // Nothing, UserDefined and unlisted devices, which return EMF_ID_Label, skip parsing
            // it.
            switch (deviceEnum)
            {
                case Device_Enum.Nothing:
                    // Unknown Device
                    EMFName = EMF_ID_Label;
                    break;
                case Device_Enum.Front_Injector:
                case Device_Enum.Back_Injector:
                    Injector_EMF EMF_Injector = (Injector_EMF)Enum.Parse(typeof(Injector_EMF), EMF_ID);
                    EMFName = EMF_Injector.LocalizedString();
                    break;
                case Device_Enum.Front_Inlet:
                case Device_Enum.Back_Inlet:
                    Inlet_EMF EMF_Inlet = (Inlet_EMF)Enum.Parse(typeof(Inlet_EMF), EMF_ID);
                    EMFName = EMF_Inlet.LocalizedString();
                    break;
                case Device_Enum.Front_Detector:
                case Device_Enum.Back_Detector:
                case Device_Enum.Third_Detector:
                case Device_Enum.Fourth_Detector:
                    Detector_EMF EMF_Detector = (Detector_EMF)Enum.Parse(typeof(Detector_EMF), EMF_ID);
                    EMFName = EMF_Detector.LocalizedString();
                    break;
                case Device_Enum.Column1:
                case Device_Enum.Column2:
                case Device_Enum.Column3:
                case Device_Enum.Column4:
                case Device_Enum.Column5:
                case Device_Enum.Column6:
                    Column_EMF EMF_Column = (Column_EMF)Enum.Parse(typeof(Column_EMF), EMF_ID);
                    EMFName = EMF_Column.LocalizedString();
                    break;
                case Device_Enum.Valve1:
                case Device_Enum.Valve2:
                case Device_Enum.Valve3:
                case Device_Enum.Valve4:
                case Device_Enum.Valve5:
                case Device_Enum.Valve6:
                case Device_Enum.Valve7:
                case Device_Enum.Valve8:
                case Device_Enum.Valve9:
                case Device_Enum.Valve10:
                case Device_Enum.Valve11:
                case Device_Enum.Valve12:
                    Valve_EMF EMF_Valve = (Valve_EMF)Enum.Parse(typeof(Valve_EMF), EMF_ID);
                    EMFName = EMF_Valve.LocalizedString();
                    break;
                case Device_Enum.UserDefined:
                    EMFName = EMF_ID_Label;
                    break;
                case Device_Enum.Instrument:
                    Instrument_EMF EMF_Instrument = (Instrument_EMF)Enum.Parse(typeof(Instrument_EMF), EMF_ID);
                    EMFName = EMF_Instrument.LocalizedString();
                    break;
                case Device_Enum.Mass_Spec:
                    MS_EMF EMF_MassSpec = (MS_EMF)Enum.Parse(typeof(MS_EMF), EMF_ID);
                    EMFName = EMF_MassSpec.LocalizedString();
                    break;
                case Device_Enum.Front_Headspace:
                case Device_Enum.Back_Headspace:
                    Headspace_EMF EMF_Headspace = (Headspace_EMF)Enum.Parse(typeof(Headspace_EMF), EMF_ID);
                    EMFName = EMF_Headspace.LocalizedString();
                    break;
                default:
                    // Unknown Device
                    EMFName = EMF_ID_Label;
                    break;
            }

            return EMFName;
        }

        /// <summary>
        /// Convert EMF Value by ID tyoe to Printable format
        /// </summary>
        /// <param name="EMFValueArg">Target EMF Value</param>
        /// <param name="IdArg">Target ID that indicates the type</param>
        /// <returns></returns>
        public static String getEMFPrintValue(_EMF_ValueType EMFValueArg, _EMF_ID_Type IdArg)
        {
            String retStr = String.Empty;

            if (null == EMFValueArg) // Check
            {
                return String.Empty;
            }
            if (null == IdArg) // Check
            {
                return String.Empty;
            }

            // The ID's Type picks the rendering; a type with no case below returns an empty
            // string.
            switch (IdArg.Type)
            {
                case _EMF_Type.UINT_SECONDS_TYPE:
                case _EMF_Type.Age:
                    String unitStr = null;
                    // Age values are read as seconds since the epoch held in ageDateTime, and the
                    // printed text is the time elapsed from that moment to now in UTC, not the
                    // stored count. For example, a stamp from 2 days and 3 hours ago gives the
                    // numbers 2 and 3 with a label built from EMFUtility.Days and
                    // EMFUtility.Hours. A stamp later than now gives a negative span, for which
                    // the formatter returns empty number text.
                    uint totalSecs = EMFValueArg.UIntValue;
                    DateTime ageDateTime = new DateTime(1970, 1, 1);

                    // AddSeconds takes a double, so every uint value fits without the chunking
                    // that getTimeSpanFromUInt needs.
                    ageDateTime = ageDateTime.AddSeconds(totalSecs);

                    DateTime currentDateTime = DateTime.Now;

                    TimeSpan span = (currentDateTime.ToUniversalTime() - ageDateTime);
                    retStr = span.ToReadableString(out unitStr);
                    retStr += (" " + unitStr);
                    break;
                case _EMF_Type.DOUBLE_TYPE:
                case _EMF_Type.DOUBLE_CELSIUS_TYPE:
                case _EMF_Type.DOUBLE_KELVIN_TYPE:
                    if (null != EMFValueArg) // Check
                    {
                        // For double types IntValue wins if marked specified, then DoubleValue,
                        // then UIntValue; if none is marked, the result is only a space and
                        // EMFUtility.Injection_Unit.
                        if (EMFValueArg.IntValueSpecified) // Check
                        {
                            int intVal = EMFValueArg.IntValue;
                            retStr = intVal.ToString();
                        }
                        else if (EMFValueArg.DoubleValueSpecified) // Check
                        {
                            retStr = EMFValueArg.DoubleValue.ToString();
                        }
                        else if (EMFValueArg.UIntValueSpecified) // Check
                        {
                            retStr = EMFValueArg.UIntValue.ToString();
                        }

                        // for properly localized
                        retStr += (" " + EMFUtility.Injection_Unit);
                    }
                    break;
                case _EMF_Type.INT_TYPE:
                case _EMF_Type.STRING_TYPE:
                case _EMF_Type.BOOL_TYPE:
                case _EMF_Type.Counter:
                case _EMF_Type.Cycle:
                case _EMF_Type.Multiplier:
                    // These types print IntValue without checking IntValueSpecified, so a
                    // BOOL_TYPE or STRING_TYPE value is still shown as its IntValue.
                    retStr = EMFValueArg.IntValue.ToString();
                    break;
                case _EMF_Type.UINT_MILLISECONDS_TYPE:
                case _EMF_Type.RunningTime:
                    String milliSecUnitStr = null;

                    TimeSpan milliSpan = new TimeSpan(0, 0, 0);
                    // Millisecond counters are turned into seconds for the seconds conversion;
                    // RunningTime counters hold seconds.
                    milliSpan = milliSpan.getTimeSpanFromUInt(IdArg.Type == _EMF_Type.UINT_MILLISECONDS_TYPE ? EMFValueArg.UIntValue / 1000 : EMFValueArg.UIntValue);

                    // Example: 90061000 milliseconds becomes 90061 seconds, one day, one hour, one
                    // minute and one second; only the two largest units survive, giving the
                    // numbers 1 and 1 with a label from EMFUtility.Days and EMFUtility.Hours.
                    retStr = milliSpan.ToReadableString(out milliSecUnitStr);
                    retStr += (" " + milliSecUnitStr);

                    break;
                default:
                    break;
            }

            return retStr;
        }
        #endregion
    }
}
