// Stand-in for the host framework that loads this plug-in (the host program does not exist here).
// Only the types and members that the module names or the stand-in host calls are declared.
using System;

namespace Agilent.RapidControl
{
    /// <summary>Marker for a control that the host can show.</summary>
    public interface IRCIFBase
    {
    }
}

namespace Agilent.RapidControl.Types
{
    public delegate void DriverRequestEventHandler();
    public delegate void LogEntryEventHandler();
    public delegate void DirectControlEventHandler(string xmlData);
    public delegate void RequestResponseEventHandler(string xmlData);
    public delegate void CloseEventHandler();
    public delegate void ObjectChangedEventHandler();

    public enum EUIMode
    {
        EMPTY
    }
}

namespace Agilent.RapidControl.GenericInterfaces
{
    using Agilent.RapidControl.Types;

    /// <summary>An item the host lists, creates a control for, and passes request replies to.</summary>
    public interface IRCGenericItemUI
    {
        event CloseEventHandler Close;
        event ObjectChangedEventHandler Changed;
        event DriverRequestEventHandler DriverRequest;
        event LogEntryEventHandler LogEntry;
        event DirectControlEventHandler DirectControl;
        event RequestResponseEventHandler RequestResponse;

        bool IsCheckStyleItem { get; }
        string Description { get; }
        string ID { get; }
        bool Enabled { get; }
        string Name { get; }
        string Caption { get; }
        EUIMode Mode { get; }

        bool CanClose();
        IRCIFBase CreateControl();
        void ReturnedRequestResponse(string xmlResponse);
    }
}

namespace RapidControlIF
{
    /// <summary>The module imports this namespace of the host; nothing in it is used.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
