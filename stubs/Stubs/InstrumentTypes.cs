// Stand-in for the instrument's web-service data types (the instrument does not exist here).
// Only the members that the module names are declared. The types travel as XML between the module
// and the instrument, so each is public, has a parameterless constructor and public get/set members
// that XmlSerializer can round-trip; an optional value-type member has a matching ...Specified flag.
using System;

namespace Agilent.Analytical.WS7890.Client
{
    /// <summary>Kind of a counter: how its value is read, shown and compared with its thresholds.</summary>
    public enum _EMF_Type
    {
        Undefined,
        Unknown,
        Counter,
        Cycle,
        Multiplier,
        Age,
        Date,
        TimeSpan,
        RunningTime,
        Scalar,
        Timer,
        Bitmask,
        Readings,
        Absolute,
        DeltaMax,
        DeltaMin,
        MeritMax,
        MeritMin,
        MeritOption,
        Maintenance,
        Service,
        TunePressure,
        TuneTemperature,
        TuneVoltage,
        INT_TYPE,
        DOUBLE_TYPE,
        DOUBLE_CELSIUS_TYPE,
        DOUBLE_KELVIN_TYPE,
        UINT_SECONDS_TYPE,
        UINT_MILLISECONDS_TYPE,
        STRING_TYPE,
        BOOL_TYPE,
        _EMF_Count,
        _EMF_Count_Resettable,
        _EMF_Count_Consumable,
        _EMF_Operating_Time,
        _EMF_Injection_Count_Config,
        _EMF_Injection_Count_Service,
        _EMF_Injection_Counter,
        _EMF_Time_Resettable
    }

    public enum _ThresholdType
    {
        Warning,
        Error
    }

    /// <summary>Identifies one counter of one device.</summary>
    public class _EMF_ID_Type
    {
        public string EMF_ID { get; set; }
        public string EMF_ID_Label { get; set; }
        public string Device_ID { get; set; }
        public string Device_ID_Label { get; set; }
        public _EMF_Type Type { get; set; }
    }

    /// <summary>A value held in whichever of its fields is flagged as specified.</summary>
    public class _EMF_ValueType
    {
        public double DoubleValue { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool DoubleValueSpecified { get; set; }
        public int IntValue { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool IntValueSpecified { get; set; }
        public uint UIntValue { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool UIntValueSpecified { get; set; }
        public string StringValue { get; set; }
    }

    public class _Threshold
    {
        public bool Enable { get; set; }
        public bool Due { get; set; }
        /// <summary>Seconds since 1970-01-01 at which the threshold fell due.</summary>
        public uint DueTimeStamp { get; set; }
        public _EMF_ValueType Value { get; set; }
    }

    /// <summary>One maintenance counter as the instrument reports it.</summary>
    public class EMF
    {
        public _EMF_ID_Type Id { get; set; }
        public _EMF_ValueType Value { get; set; }
        public DateTime LastReset { get; set; }
        public _Threshold WarningThreshold { get; set; }
        public _Threshold ErrorThreshold { get; set; }
        /// <summary>For a user-defined counter: the numeric value of the counter it follows.</summary>
        public int EMF_PrimaryCounter { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool EMF_PrimaryCounterSpecified { get; set; }
    }

    /// <summary>What the instrument allows for one counter.</summary>
    public class _EMF_MetaData
    {
        public _EMF_ID_Type ID { get; set; }
        public bool ReadOnly { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool ReadOnlySpecified { get; set; }
        public bool SupportWarning { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool SupportWarningSpecified { get; set; }
        public bool SupportError { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool SupportErrorSpecified { get; set; }
        public string Units { get; set; }
        public _EMF_ValueType MinValue { get; set; }
        public _EMF_ValueType MaxValue { get; set; }
        /// <summary>The default threshold value; present only when the counter has defaults.</summary>
        public _EMF_ValueType DefaultValue { get; set; }
    }

    /// <summary>A threshold change sent to the instrument.</summary>
    public class EMF_ThresholdParameterArgs
    {
        public _EMF_ID_Type ID { get; set; }
        public bool Enable { get; set; }
        public _EMF_ValueType Value { get; set; }
    }

    public enum PneumaticConnectionEnum
    {
        UNKNOWN,
        NOTINSTALLED,
        FRONTINLET,
        BACKINLET
    }

    public class InletConfiguration
    {
        public string TypeID { get; set; }
    }

    public class SignalConfiguration
    {
        public string TypeID { get; set; }
    }

    public class DetectorConfiguration
    {
        public SignalConfiguration[] Signal { get; set; }
    }

    public class InjectorConfiguration
    {
        public string Model { get; set; }
    }

    public class ALSConfiguration
    {
        public InjectorConfiguration FrontInjector { get; set; }
        public InjectorConfiguration BackInjector { get; set; }
    }

    public class FixedConfiguration
    {
        /// <summary>Slot 0 is the front inlet and slot 1 the back; an empty slot is null.</summary>
        public InletConfiguration[] Inlet { get; set; }
        public DetectorConfiguration[] Detector { get; set; }
        public ALSConfiguration ALS { get; set; }
        public bool BaxterConfigured { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool BaxterConfiguredSpecified { get; set; }
    }

    public class ColumnConfiguration
    {
        public string Type { get; set; }
        public PneumaticConnectionEnum InletConnection { get; set; }
    }

    public class ValveConfiguration
    {
        public string Type { get; set; }
    }

    public class VariableConfiguration
    {
        public ColumnConfiguration[] Column { get; set; }
        public ValveConfiguration[] Valve { get; set; }
    }

    /// <summary>The instrument's hardware configuration.</summary>
    public class GC_Configuration
    {
        public FixedConfiguration Fixed { get; set; }
        public VariableConfiguration Variable { get; set; }
    }

    public class ConnectionSettings
    {
        public string ModelName { get; set; }
        public string ConnectionSpecification { get; set; }
    }

    public class HeadspaceSide
    {
        public bool Present { get; set; }
    }

    public class HeadspaceConfiguration
    {
        public HeadspaceSide Front { get; set; }
        public HeadspaceSide Back { get; set; }
    }

    /// <summary>The configuration together with how the instrument is reached.</summary>
    public class GCConnectionConfiguration
    {
        public GC_Configuration GCConfiguration { get; set; }
        public ConnectionSettings ConnectionSettings { get; set; }
        public HeadspaceConfiguration Headspace { get; set; }
    }
}
