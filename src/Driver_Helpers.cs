/*
 * Defines the shared types of the EMF driver layer: two enums that number counters and devices,
 * delegate signatures for UI callbacks, and two interfaces that a UI component implements.
 * EMFUIInterface takes EMF status as an XML string and instrument details through properties, and
 * hands user requests back through its events. IThresholdUI does the same for a single threshold.
 * Nothing here has behaviour, so changing a numeric value or a signature affects every implementer
 * and caller.
 */
#pragma warning disable

using System;
using System.Windows.Forms;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public enum EMF_PRIMARY_COUNTER_TYPE
    {
        /// <summary>
        /// Negative members lie below Run_Counter = 0, so they never share a value with the
        /// counters numbered from zero upward.
        /// </summary>
        EMF_Up_Actual = -7,
        EMF_Down_Actual = -6,
        EMF_Actual = -5,
        EMF_Timespan = -4,
        EMF_Age = -3,
        External_Counter = -2,
        EMF_Undefined = -1,
        Run_Counter = 0,
        /// <summary>
        /// Values 1 through 26 equal the Device_Enum value of the same-named device:
        /// Front_Inlet_Counter and Front_Inlet are both 1, and Column6_Counter and Column6 are both
        /// 26.
        /// </summary>
        Front_Inlet_Counter = 1,
        Back_Inlet_Counter = 2,
        Front_Detector_Counter = 3,
        Back_Detector_Counter = 4,
        /// <summary>
        /// From here on each member takes the previous value plus one: Third_Detector_Counter is 5,
        /// Valve1_Counter 7 and Column6_Counter 26, so inserting or reordering a member shifts
        /// every later value.
        /// </summary>
        Third_Detector_Counter,
        Fourth_Detector_Counter,
        Valve1_Counter,
        Valve2_Counter,
        Valve3_Counter,
        Valve4_Counter,
        Valve5_Counter,
        Valve6_Counter,
        Valve7_Counter,
        Valve8_Counter,
        Valve9_Counter,
        Valve10_Counter,
        Valve11_Counter,
        Valve12_Counter,
        Front_Injector_Counter,
        Back_Injector_Counter,
        Column1_Counter,
        Column2_Counter,
        Column3_Counter,
        Column4_Counter,
        Column5_Counter,
        Column6_Counter,

        //Following are added for special req for 78xx
        GSV_1_Counter,
        /// <summary>
        /// GSV_1_Counter above is 27 and this one is 28, running on to Back_Headspace_Total_On_Time
        /// at 36. From 27 on these values no longer match Device_Enum, where 27 is UserDefined.
        /// </summary>
        GSV_2_Counter,
        Oven_Cryo_Cycles,
        Front_Inlet_Cryo_Cycles,
        Back_Inlet_Cryo_Cycles,
        Instrument_Total_On_Time,
        Front_Headspace_Run_Counter,
        Front_Headspace_Total_On_Time,
        Back_Headspace_Run_Counter,
        Back_Headspace_Total_On_Time
    }

    /// <summary>
    /// TypeDescriptor returns EMFStringLookup as this enum's converter, so designers and property
    /// grids convert values to and from text through it.
    /// </summary>
    [TypeConverter(typeof(EMFStringLookup))]
    public enum Device_Enum
    {
        Nothing = 0,
        Front_Inlet = 1,
        Back_Inlet = 2,
        Front_Detector = 3,
        Back_Detector = 4,
        Third_Detector = 5,
        Fourth_Detector = 6,
        Valve1 = 7,
        Valve2 = 8,
        Valve3 = 9,
        Valve4 = 10,
        Valve5 = 11,
        Valve6 = 12,
        Valve7 = 13,
        Valve8 = 14,
        Valve9 = 15,
        Valve10 = 16,
        Valve11 = 17,
        Valve12 = 18,
        Front_Injector = 19,
        Back_Injector = 20,
        Column1 = 21,
        Column2 = 22,
        Column3 = 23,
        Column4 = 24,
        Column5 = 25,
        Column6 = 26,
        UserDefined = 27,
        Mass_Spec = 28,
        Instrument = 29,
        Front_Headspace = 30,
        Back_Headspace = 31,
        /// <summary>
        /// Max_EMF_Device is one past the last device, Back_Headspace at 31.
        /// </summary>
        Max_EMF_Device = 32
    }

    public delegate void AddControlToFlowPanelDelegate(UserControl uc, Control panel);
    public delegate void AddUserDefinedEMFDelg(string Name, EMF_PRIMARY_COUNTER_TYPE primaryEMF);
    public delegate void EMFRefreshRequest();
    public delegate void ExitingHandler(object o);

    /// <summary>
    /// Because requests leave through events, the UI needs no reference to whatever handles
    /// thresholds, resets, user-defined EMFs, refreshes or exit.
    /// </summary>
    public interface EMFUIInterface : Agilent.RapidControl.IRCIFBase
    {
        //methods
        void setEMFxml(string EMFStatusXml);
        void setupUIComponents(string EMFStatusXml);
        void close();
        void ShowUI();
        void HasGCOwnership(bool bHasOwnership);
        //properties
        string SerialNumber { set; get; }
        WS7890.Client.GC_Configuration GCConfiguration { set; get; }
        String Model { set; get; }
        String ConnectionAddress { set; get; }
        WS7890.Client._EMF_MetaData[] MetaData { set; get; }
        WS7890.Client.GCConnectionConfiguration ConnectionConfiguration { set; get; }
        //events
        event SetThresholdDelg setWarningThreshold;
        event SetDefaultThreshold SetDefaultThresholds;
        event SetThresholdDelg setErrorThreshold;
        event ResetEMFRequest ResetEMFRequest;
        event AddUserDefinedEMFDelg AddUserDefinedEMF;
        event RemoveUserDefinedEMFDelg RemoveUserDefinedEMF;
        event EMFRefreshRequest RefreshEMFListRequest;
        event ExitingHandler Exiting;
    }

   
    /// <summary>
    /// UIControl gives the WinForms control to host, and ParentEMF links the view back to its
    /// EMFWrapper.
    /// </summary>
    public interface IThresholdUI
    {
        void BeginUIRefresh();
        void RefreshUI();
        event SetThresholdValueDelg SetThreshold;
        WS7890.Client._ThresholdType Type { get; set; }
        WS7890.Client._Threshold Threshold { get;set;}
        UserControl UIControl { get; }
        EMFWrapper ParentEMF{get;set;}
    }
}
