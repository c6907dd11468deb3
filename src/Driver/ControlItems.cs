using System;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890
{
    /// <summary>
    /// The requests a driver screen sends to the instrument; a reply carries the same kind back.
    /// </summary>
    public enum ControlRequestItemType
    {
        GetEMFStatus,
        SetEMFWarningThreshold,
        SetEMFErrorThreshold,
        SetEMFDefaults,
        EMFReset,
        AddUserDefinedEMF,
        DeleteUserDefinedEMF,
        GetConfigurationParameter,
        GetGCContextualMethod,
        GetEMFMetaData,
        CheckOwnership,
        GetLocalClock
    }

    public enum ControlResponseItemType
    {
        GetEMFStatus,
        SetEMFWarningThreshold,
        SetEMFErrorThreshold,
        SetEMFDefaults,
        EMFReset,
        AddUserDefinedEMF,
        DeleteUserDefinedEMF,
        GetConfigurationParameter,
        GetGCContextualMethod,
        GetEMFMetaData,
        CheckOwnership,
        GetLocalClock
    }

    /// <summary>A request: its kind and its parameters as XML (or plain text for a parameter id).</summary>
    public class ControlRequestItem
    {
        public ControlRequestItemType Type { get; set; }
        public string ParamsXml { get; set; }
    }

    /// <summary>A reply: the kind of request it answers and the reply payload as XML.</summary>
    public class ControlResponseItem
    {
        public ControlResponseItemType Type { get; set; }
        public string Response { get; set; }
    }

    /// <summary>The instrument's local clock; Offset is its offset from UTC.</summary>
    public class LocalClockType
    {
        public int Offset { get; set; }
    }

    /// <summary>The instrument's configuration together with its connection settings.</summary>
    public class GCContextualMethod
    {
        public GCConnectionConfiguration configuration { get; set; }
    }

    /// <summary>A user-defined counter to add: its name and the numeric primary counter type.</summary>
    public class UserDefinedEMF_ParameterArgs
    {
        public string Description { get; set; }
        public string PrimaryCounter { get; set; }
    }
}
