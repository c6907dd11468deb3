// Stand-in for the instrument that answers the EMF module's requests (the instrument does not
// exist here). It holds counters, metadata and configuration loaded from a data file, answers each
// request from that state, and applies threshold, default, reset, add and delete requests to it.
using System;
using System.Collections.Generic;
using System.IO;
using Agilent.Analytical.GC7890;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;

namespace EMFHost
{
    /// <summary>One counter with what the instrument knows about it.</summary>
    public class CounterRecord
    {
        public EMF Counter { get; set; }
        public _EMF_MetaData MetaData { get; set; }
        public _Threshold DefaultWarning { get; set; }
        public _Threshold DefaultError { get; set; }
    }

    /// <summary>The instrument's whole state, as kept in its data file.</summary>
    public class InstrumentState
    {
        public string SerialNumber { get; set; }
        public bool Online { get; set; }
        public bool Ownership { get; set; }
        /// <summary>The instrument clock's offset from UTC, in minutes.</summary>
        public int ClockOffset { get; set; }
        public GCConnectionConfiguration Configuration { get; set; }
        public List<CounterRecord> Counters { get; set; }
    }

    public class Instrument
    {
        private readonly object m_Lock = new object();

        public Instrument(string dataFile)
        {
            State = File.ReadAllText(dataFile).GetFromXml<InstrumentState>();
        }

        public InstrumentState State { get; private set; }

        /// <summary>Answers one request (ControlRequestItem XML) with a reply (ControlResponseItem XML).</summary>
        public string Answer(string xmlRequest)
        {
            ControlRequestItem request = xmlRequest.GetFromXml<ControlRequestItem>();
            ControlResponseItem reply = new ControlResponseItem();
            reply.Type = (ControlResponseItemType)Enum.Parse(typeof(ControlResponseItemType), request.Type.ToString());
            lock (m_Lock)
            {
                reply.Response = Apply(request);
            }
            return reply.PutToXml();
        }

        private string Apply(ControlRequestItem request)
        {
            switch (request.Type)
            {
                case ControlRequestItemType.GetConfigurationParameter:
                    if (request.ParamsXml == "GC.SN")
                        return new IdValue<string>(request.ParamsXml, State.SerialNumber).PutToXml();
                    return String.Empty;
                case ControlRequestItemType.GetGCContextualMethod:
                    return new GCContextualMethod { configuration = State.Configuration }.PutToXml();
                case ControlRequestItemType.GetEMFMetaData:
                    return new ListHolder<_EMF_MetaData>(State.Counters.ConvertAll(c => c.MetaData).FindAll(m => m != null).ToArray()).PutToXml();
                case ControlRequestItemType.CheckOwnership:
                    return State.Ownership.PutToXml();
                case ControlRequestItemType.GetLocalClock:
                    return new LocalClockType { Offset = State.ClockOffset }.PutToXml();
                case ControlRequestItemType.GetEMFStatus:
                    return Status().PutToXml();
                case ControlRequestItemType.SetEMFWarningThreshold:
                case ControlRequestItemType.SetEMFErrorThreshold:
                    bool applied = false;
                    foreach (EMF_ThresholdParameterArgs arg in request.ParamsXml.GetFromXml<EMF_ThresholdParameterArgsListHolder>().List)
                    {
                        CounterRecord record = Find(arg.ID);
                        if (record == null)
                            continue;
                        _Threshold threshold = new _Threshold { Enable = arg.Enable, Value = arg.Value };
                        if (request.Type == ControlRequestItemType.SetEMFWarningThreshold)
                            record.Counter.WarningThreshold = threshold;
                        else
                            record.Counter.ErrorThreshold = threshold;
                        applied = true;
                    }
                    return applied.PutToXml();
                case ControlRequestItemType.SetEMFDefaults:
                    CounterRecord withDefaults = Find(request.ParamsXml.GetFromXml<_EMF_ID_Type>());
                    if (withDefaults == null || withDefaults.DefaultWarning == null || withDefaults.DefaultError == null)
                        return false.PutToXml();
                    withDefaults.Counter.WarningThreshold = withDefaults.DefaultWarning.PutToXml().GetFromXml<_Threshold>();
                    withDefaults.Counter.ErrorThreshold = withDefaults.DefaultError.PutToXml().GetFromXml<_Threshold>();
                    return true.PutToXml();
                case ControlRequestItemType.EMFReset:
                    CounterRecord reset = Find(request.ParamsXml.GetFromXml<_EMF_ID_Type>());
                    if (reset == null)
                        return false.PutToXml();
                    Reset(reset.Counter);
                    return true.PutToXml();
                case ControlRequestItemType.AddUserDefinedEMF:
                    return AddUserDefined(request.ParamsXml.GetFromXml<UserDefinedEMF_ParameterArgs>()).PutToXml();
                case ControlRequestItemType.DeleteUserDefinedEMF:
                    CounterRecord removed = Find(request.ParamsXml.GetFromXml<_EMF_ID_Type>());
                    return (removed != null && removed.Counter.Id.Device_ID == ((int)Device_Enum.UserDefined).ToString()
                            && State.Counters.Remove(removed)).PutToXml();
                default:
                    return String.Empty;
            }
        }

        /// <summary>The status reply: the counters with their due flags, or a message when offline.</summary>
        private EMFCommandResponse Status()
        {
            EMFCommandResponse response = new EMFCommandResponse(State.Online);
            if (!State.Online)
            {
                response.ErrorString = "The instrument is offline.";
                response.Response = response.ErrorString;
                return response;
            }
            List<EMF> list = new List<EMF>();
            foreach (CounterRecord record in State.Counters)
            {
                UpdateDue(record.Counter, record.Counter.WarningThreshold);
                UpdateDue(record.Counter, record.Counter.ErrorThreshold);
                list.Add(record.Counter);
            }
            response.Response = new EMFListHolder(list.ToArray()).PutToXml();
            return response;
        }

        private CounterRecord Find(_EMF_ID_Type id)
        {
            if (id == null)
                return null;
            return State.Counters.Find(c => c.Counter.Id.Device_ID == id.Device_ID && c.Counter.Id.EMF_ID == id.EMF_ID);
        }

        private static uint Now()
        {
            return (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// A threshold is due once the counter has reached it: the count, the running time or the
        /// time since the last reset (Age) at or above it; a tune temperature at or below it. A
        /// counter without a value is never due.
        /// </summary>
        private static void UpdateDue(EMF counter, _Threshold threshold)
        {
            if (threshold == null || threshold.Value == null || counter.Value == null)
                return;
            bool due = false;
            if (threshold.Enable)
            {
                _EMF_ValueType value = counter.Value;
                _EMF_ValueType limit = threshold.Value;
                switch (counter.Id.Type)
                {
                    case _EMF_Type.Age:
                        due = Now() - value.UIntValue >= limit.UIntValue;
                        break;
                    case _EMF_Type.RunningTime:
                        due = value.UIntValue >= limit.UIntValue;
                        break;
                    case _EMF_Type.TuneTemperature:
                        due = Number(value) <= Number(limit);
                        break;
                    default:
                        due = Number(value) >= Number(limit);
                        break;
                }
            }
            if (due && !threshold.Due)
                threshold.DueTimeStamp = Now();
            threshold.Due = due;
        }

        private static double Number(_EMF_ValueType value)
        {
            if (value.DoubleValueSpecified)
                return value.DoubleValue;
            if (value.UIntValueSpecified)
                return value.UIntValue;
            return value.IntValue;
        }

        /// <summary>An Age counter restarts from now; every other counter goes back to zero.</summary>
        private static void Reset(EMF counter)
        {
            _EMF_ValueType value = counter.Value;
            if (counter.Id.Type == _EMF_Type.Age)
                value.UIntValue = Now();
            else
            {
                value.IntValue = 0;
                value.UIntValue = 0;
                value.DoubleValue = 0;
            }
            counter.LastReset = DateTime.UtcNow;
        }

        private bool AddUserDefined(UserDefinedEMF_ParameterArgs args)
        {
            int primary;
            if (args == null || String.IsNullOrEmpty(args.Description) || !Int32.TryParse(args.PrimaryCounter, out primary))
                return false;
            string device = ((int)Device_Enum.UserDefined).ToString();
            int next = 1;
            foreach (CounterRecord record in State.Counters)
            {
                if (record.Counter.Id.Device_ID == device)
                    next = Math.Max(next, Int32.Parse(record.Counter.Id.EMF_ID) + 1);
            }
            EMF counter = new EMF();
            counter.Id = new _EMF_ID_Type { Device_ID = device, Device_ID_Label = "User defined", EMF_ID = next.ToString(), EMF_ID_Label = args.Description, Type = _EMF_Type.Counter };
            counter.Value = new _EMF_ValueType { IntValue = 0, IntValueSpecified = true };
            counter.LastReset = DateTime.UtcNow;
            counter.WarningThreshold = new _Threshold { Value = new _EMF_ValueType { IntValue = 0, IntValueSpecified = true } };
            counter.ErrorThreshold = new _Threshold { Value = new _EMF_ValueType { IntValue = 0, IntValueSpecified = true } };
            counter.EMF_PrimaryCounter = primary;
            counter.EMF_PrimaryCounterSpecified = true;
            State.Counters.Add(new CounterRecord { Counter = counter });
            return true;
        }
    }
}
