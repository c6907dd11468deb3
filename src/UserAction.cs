/*
 * Records a single user action on an EMF (which EMF, what kind of request, the value given and
 * when) and turns it into a line of report text. ReportString first formats the value according to
 * the EMF's type, then picks a localized message template according to the action type.
 */
using System;
using Agilent.Analytical.WS7890.Client;
using Agilent.Analytical.GC7890;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Class to record user actions
    /// </summary>
    public class UserAction
    {
        _EMF_ID_Type m_EMFID;
        ControlRequestItemType m_ActionType;
        _EMF_ValueType m_Value;
        /// <summary>
        /// Stored for callers only; ReportString does not use it.
        /// </summary>
        DateTime m_TimeStamp;

        public UserAction()
        {
        }

        public _EMF_ID_Type ID
        {
            get { return m_EMFID; }
            set { m_EMFID = value; }
        }
        public _EMF_ValueType Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        public ControlRequestItemType ActionType
        {
            get { return m_ActionType; }
            set { m_ActionType = value; }
        }
        public DateTime TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }
        /// <summary>                
        /// Method to return an appropriate string for this user action
        /// </summary>
        /// <returns>String describing this user action</returns>
        public String ReportString()
        {
            String ReturnString = String.Empty;
            String valstring = String.Empty;

            // The type switch runs only when a value is present. With no value, valstring stays
            // empty, and threshold reports show a blank value.
            if(Value != null)
            {
                switch (ID.Type)
                {
                    case _EMF_Type._EMF_Count:
                    case _EMF_Type._EMF_Count_Resettable:
                    case _EMF_Type._EMF_Count_Consumable:
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                    case _EMF_Type.Multiplier:
                    case _EMF_Type.TunePressure:
                    case _EMF_Type.TuneTemperature:
                    case _EMF_Type.TuneVoltage:
                            // Counts and tune values use the first value form that is marked as
                            // specified, checking int, then uint, then double. If none is
                            // specified, valstring stays empty.
                            if (Value.IntValueSpecified)
                            {
                                valstring = Value.IntValue.ToString();
                            }
                            else if (Value.UIntValueSpecified)
                            {
                                valstring = Value.UIntValue.ToString();
                            }
                            else if (Value.DoubleValueSpecified)
                            {
                                valstring = Value.DoubleValue.ToString();
                            }
                            break;
                    case _EMF_Type._EMF_Operating_Time:
                    case _EMF_Type.Age:
                    case _EMF_Type.RunningTime:
                            // These time types keep their amount in UIntValue, which is converted
                            // to a TimeSpan and then to readable text. The int and double fields
                            // are ignored here.
                            TimeSpan timespan = new TimeSpan();
                            timespan = timespan.getTimeSpanFromUInt(Value.UIntValue); 
                            valstring = timespan.ToReadableString();
                            break;
                    case _EMF_Type._EMF_Injection_Count_Config:
                    case _EMF_Type._EMF_Injection_Count_Service:
                    case _EMF_Type._EMF_Injection_Counter:
                            // Injection counts always read IntValue, whether or not it is marked
                            // specified, and add the injection unit after a space.
                            valstring = Value.IntValue.ToString() + " " + EMFUtility.Injection_Unit;
                            break;
                    // Handled the same way as the operating-time group above.
                    case _EMF_Type._EMF_Time_Resettable:
                            TimeSpan timeSpanvar = new TimeSpan();
                            timeSpanvar = timeSpanvar.getTimeSpanFromUInt(Value.UIntValue);
                            valstring = timeSpanvar.ToReadableString();
                            break;
                }
            }
            
            // The action type picks the template. Action types not listed here give an empty
            // string. ID is used in every listed case, so it must be set even when Value is null.
            switch(m_ActionType)
            {
                case ControlRequestItemType.SetEMFErrorThreshold:
                    String errMsg = EMFUtilityClass.getDeviceName(this.ID.Device_ID,this.ID.Device_ID_Label) + " " +
                        EMFUtilityClass.getEMFName(this.ID.Device_ID, this.ID.EMF_ID, this.ID.EMF_ID_Label);
                    // The second template argument is the threshold label, for example the error
                    // text plus " " plus the threshold text; the third is the value formatted
                    // above.
                    ReturnString = String.Format(EMFUtility.UserActionReport_SetThresholdAction,
                        errMsg, EMFUtility.ErrorThreshold + " " + EMFUtility.Threshold, valstring);
                    break;
                case ControlRequestItemType.SetEMFWarningThreshold:
                    String warnMsg = EMFUtilityClass.getDeviceName(this.ID.Device_ID, this.ID.Device_ID_Label) + " " +
                        EMFUtilityClass.getEMFName(this.ID.Device_ID, this.ID.EMF_ID, this.ID.EMF_ID_Label);
                    ReturnString = String.Format(EMFUtility.UserActionReport_SetThresholdAction, 
                        warnMsg, EMFUtility.Warning + " " + EMFUtility.Threshold, valstring);
                    break;
                case ControlRequestItemType.EMFReset:
                    String resetMsg = EMFUtilityClass.getDeviceName(ID.Device_ID, ID.Device_ID_Label) + " " +
                        EMFUtilityClass.getEMFName(ID.Device_ID, ID.EMF_ID, ID.EMF_ID_Label);
                    // Reset reports ignore valstring and format the value through
                    // getEMFPrintValue, which takes both Value and ID.
                    ReturnString = String.Format(EMFUtility.UserActionReport_ResetAction, resetMsg, EMFUtilityClass.getEMFPrintValue(Value, ID));
                    break;
                case ControlRequestItemType.SetEMFDefaults:
                    String defMsg = EMFUtilityClass.getDeviceName(ID.Device_ID, ID.Device_ID_Label) + " " +
                        EMFUtilityClass.getEMFName(ID.Device_ID, ID.EMF_ID, ID.EMF_ID_Label);
                    // The default-threshold report names only the EMF; it shows no value.
                    ReturnString = String.Format(EMFUtility.UserActionReport_SetDefaultThresholdAction, defMsg);
                    break;
                default:
                    break;
            }


            return ReturnString;
        }
    }
}
