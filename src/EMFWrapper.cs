/*
 * Copies an EMF record from the WS7890 client into objects owned by this wrapper, which then
 * supplies the record's identity, display text and progress-bar figures inside the driver. The
 * copy constructors run first, and every later member reads only the copied Id, Value and
 * threshold objects. Equals and GetHashCode both key on Device_ID and EMF_ID, so wrappers can be
 * matched by ID in sets and dictionaries. CheckValidity gates a record by its IDs, whether it has
 * a value, and whether its thresholds agree with their Due flags. ProgressBarValue and
 * ProgressBarMaximum turn the value and the enabled error or warning threshold into bar numbers,
 * with -1 when no figure can be made, and all diagnostics go to a per-instance TraceSource.
 */
using System;
using System.Diagnostics;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Equality uses only Device_ID and EMF_ID; value, thresholds, labels and metadata play no
    /// part, so two snapshots of the same EMF taken at different moments compare equal.
    /// </summary>
    public class EMFWrapper : EMF, IEquatable<EMFWrapper>
    {
        /// <summary>
        /// Holds descriptive data attached by the three-argument constructor or the MetaData
        /// setter; the one-argument copy constructor leaves it at its default.
        /// </summary>
        private _EMF_MetaData m_MetaData;
        /// <summary>
        /// Each wrapper builds its own TraceSource named EMF7890 at level All, so which messages
        /// are kept depends on the listeners configured for that source name; every warning, error
        /// and verbose message in this class goes through it.
        /// </summary>
        private TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);

        /// <summary>
        /// Unlike the copy constructor, this one creates no Id, so Id is whatever the base EMF
        /// constructor leaves it as.
        /// </summary>
        public EMFWrapper()
            : base()
        { }

        /// <summary>
        /// Builds fresh _EMF_ID_Type, _EMF_ValueType and _Threshold objects and copies eArg's
        /// fields into them, so editing this wrapper's nested objects does not touch eArg's. A
        /// non-null eArg whose Id is null throws NullReferenceException at the first Id read.
        /// </summary>
        public EMFWrapper(WS7890.Client.EMF eArg)
        {
            this.Id = new _EMF_ID_Type();
            // Id is created before the null check, so even a wrapper built from null has a
            // non-null Id to read; everything else stays at its base default.
            if (eArg == null)
                return;

            // Copy Id
            this.Id.EMF_ID = eArg.Id.EMF_ID;
            this.Id.EMF_ID_Label = eArg.Id.EMF_ID_Label;
            this.Id.Device_ID = eArg.Id.Device_ID;
            this.Id.Device_ID_Label = eArg.Id.Device_ID_Label;
            this.Id.Type = eArg.Id.Type;
            // Copy EMF_PrimaryCounter
            if (eArg.EMF_PrimaryCounterSpecified == true)
            {
                // The Specified flag travels with the counter; when the source flag is false the
                // counter itself is not copied and keeps its default.
                this.EMF_PrimaryCounterSpecified = true;
                this.EMF_PrimaryCounter = eArg.EMF_PrimaryCounter;
            }
            else
                this.EMF_PrimaryCounterSpecified = false;

            // Copy Value
            if (eArg.Value != null)
            {
                // Each of the three numeric values is copied with its own Specified flag, because
                // getStringFrom_ValueType, CheckValidity and the progress-bar properties decide
                // which number is real from the flags, not from the numbers.
                this.Value = new _EMF_ValueType();
                this.Value.DoubleValue = eArg.Value.DoubleValue;
                this.Value.DoubleValueSpecified = eArg.Value.DoubleValueSpecified;
                this.Value.IntValue = eArg.Value.IntValue;
                this.Value.IntValueSpecified = eArg.Value.IntValueSpecified;
                this.Value.StringValue = eArg.Value.StringValue;
                this.Value.UIntValue = eArg.Value.UIntValue;
                this.Value.UIntValueSpecified = eArg.Value.UIntValueSpecified;
            }
            else
            {
                // A null source Value stays null; CheckValidity then returns false and
                // ProgressBarValue returns -1 for every type.
                this.Value = null;
            }

            // Copy LastReset.
            this.LastReset = eArg.LastReset;

            // Copy WarningThreshold.
            if (eArg.WarningThreshold != null)
            {
                // A null source threshold is not copied, so this wrapper's threshold keeps what
                // the base constructor gave it; every reader in this class checks for null, Enable
                // and a non-null Value before using one.
                this.WarningThreshold = new _Threshold();
                this.WarningThreshold.Due = eArg.WarningThreshold.Due;
                this.WarningThreshold.DueTimeStamp = eArg.WarningThreshold.DueTimeStamp;
                this.WarningThreshold.Enable = eArg.WarningThreshold.Enable;
                this.WarningThreshold.Value = eArg.WarningThreshold.Value;
            }
            // Copy ErrorThreshold
            if (eArg.ErrorThreshold != null)
            {
                this.ErrorThreshold = new _Threshold();
                this.ErrorThreshold.Due = eArg.ErrorThreshold.Due;
                this.ErrorThreshold.DueTimeStamp = eArg.ErrorThreshold.DueTimeStamp;
                this.ErrorThreshold.Enable = eArg.ErrorThreshold.Enable;
                this.ErrorThreshold.Value = eArg.ErrorThreshold.Value;
            }
        }

        /// <summary>
        /// Runs the copy constructor first, then attaches MetaData_arg, even when eArg is null.
        /// </summary>
        public EMFWrapper(WS7890.Client.EMF eArg, _EMF_MetaData MetaData_arg)
            : this(eArg)
        {
            this.MetaData = MetaData_arg;
        }

        /// <summary>
        /// The name comes from Device_ID, EMF_ID and EMF_ID_Label through
        /// EMFUtilityClass.getEMFName; a Device_ID that does not parse as a Device_Enum member only
        /// writes a warning trace, and the lookup still runs.
        /// </summary>
        public string EMFName()
        {
            string emfName = string.Empty;
            try
            {
                Device_Enum deEnumChild = (Device_Enum)Enum.Parse(typeof(Device_Enum), this.Id.Device_ID);
            }
            catch(ArgumentNullException anEx)
            {
                tsEMF.TraceEvent(TraceEventType.Warning,0,"ArgumentNullException caught while parsing " + this.Id.Device_ID);
            }
            catch(ArgumentException aeEx)
            {
                tsEMF.TraceEvent(TraceEventType.Warning, 0, "ArgumentException caught while parsing " + this.Id.Device_ID);
            }
            emfName = EMFUtilityClass.getEMFName(this.Id.Device_ID, this.Id.EMF_ID, this.Id.EMF_ID_Label);
            return emfName;
        }

        /// <summary>
        /// Uses only Device_ID and Device_ID_Label; ToString places this text before EMFName.
        /// </summary>
        public string DeviceName()
        {
            string dName = EMFUtilityClass.getDeviceName(this.Id.Device_ID, this.Id.Device_ID_Label);
            return dName;
        }

        /// <summary>
        /// Produces the device name and the EMF name joined by one space, the form that appears in
        /// the Verbose traces of ProgressBarMaximum.
        /// </summary>
        public override string ToString()
        {
            String tempString = this.DeviceName()
                                 + " " + this.EMFName();
            return tempString;
        }

        /// <summary>
        /// Static and typed on the base EMF so a record that was never wrapped can be formatted; a
        /// null e throws NullReferenceException, while a null Value gives an empty string.
        /// </summary>
        public static string ValueInStringForm(EMF e)
        {
            return getStringFrom_ValueType(e.Value);
        }

        /// <summary>
        /// Returns text only for a threshold that exists, is enabled and has a value, so a disabled
        /// threshold reads as empty even when it holds a number.
        /// </summary>
        public static string WarningInStringForm(EMF e)
        {
            if (e.WarningThreshold != null && e.WarningThreshold.Enable == true && e.WarningThreshold.Value != null)
            {
                string returnValue = getStringFrom_ValueType(e.WarningThreshold.Value);
                return returnValue;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same rules as WarningInStringForm, applied to ErrorThreshold.
        /// </summary>
        public static string ErrorInStringForm(EMF e)
        {
            if (e.ErrorThreshold != null && e.ErrorThreshold.Enable == true && e.ErrorThreshold.Value != null)
            {
                string returnValue = getStringFrom_ValueType(e.ErrorThreshold.Value);
                return returnValue;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Picks one value in a fixed priority, Double, then Int, then UInt, then a non-empty
        /// String; for example a value with DoubleValue 2.5 and IntValue 3 both specified yields
        /// the text of 2.5. Numbers use ToString with the current culture, and a null vt or nothing
        /// specified gives an empty string.
        /// </summary>
        private static string getStringFrom_ValueType(_EMF_ValueType vt)
        {
            String returnString = string.Empty;
            if (vt != null)
            {
                if (vt.DoubleValueSpecified == true)
                    returnString = vt.DoubleValue.ToString();
                else if (vt.IntValueSpecified == true)
                    returnString = vt.IntValue.ToString();
                else if (vt.UIntValueSpecified == true)
                    returnString = vt.UIntValue.ToString();
                else if (vt.StringValue != null && vt.StringValue != string.Empty)
                    returnString = (string)vt.StringValue.Clone();
                else
                    returnString = string.Empty;
            }
            return returnString;
        }

        /// <summary>
        /// True only when both sides have an Id and their Device_ID and EMF_ID strings match
        /// exactly by ordinal comparison; a null argument or a null Id on either side gives false.
        /// These are the same two inputs GetHashCode uses.
        /// </summary>
        public bool Equals(EMFWrapper emfArg)
        {
            if ((emfArg != null) && (this.Id != null) && (emfArg.Id != null) && 
                (this.Id.Device_ID == emfArg.Id.Device_ID) &&
                (this.Id.EMF_ID == emfArg.Id.EMF_ID))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Plain get and set over m_MetaData, with no copying or checks.
        /// </summary>
        public _EMF_MetaData MetaData
        {
            get { return m_MetaData; }
            set { m_MetaData = value; }
        }

        /// <summary>
        /// Combines two numeric ID strings as DeviceID * 1000 + EMFID, so "3" and "42" give 3042.
        /// Pairs stay distinct only while EMFID is within 0 to 999: "3" with "1042" and "4" with
        /// "42" both give 4042, which costs hash spread but not correctness, since Equals decides
        /// equality.
        /// </summary>
        public static int generateHashCode(string DeviceID, string EMFID)
        {
            // Failed gathers the outcome of both parses, so both are attempted before one
            // CannotGenerateHashCodeException is thrown.
            bool Failed = false;
            int iDevID = 0;
            int iEMFID = 0;
            try
            {
                iDevID = Int32.Parse(DeviceID);
            }
            catch (ArgumentException ae)
            {
                // A null string raises ArgumentNullException, which derives from ArgumentException
                // and so is caught here.
                Failed = true;
            }
            catch (FormatException)
            {
                // Text that is not a plain integer, such as "A3", lands here.
                Failed = true;
            }
            try
            {
                iEMFID = Int32.Parse(EMFID);
            }
            catch (ArgumentException ae)
            {
                Failed = true;
            }
            catch (FormatException)
            {
                Failed = true;
            }
            // Both parses succeeded; for example "12" and "5" give 12005.
            if (Failed == false)
                return iDevID * 1000 + iEMFID;
            else
                throw new CannotGenerateHashCodeException();
        }

        /// <summary>
        /// Hashes the same two IDs that Equals compares, so equal wrappers hash alike; Id must not
        /// change while a wrapper is a key in a hashed collection, or it stays filed under its old
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            int toReturn;
            // A null Id, or an Id with neither EMF_ID nor Device_ID, throws
            // InvalidOperationException.
            if ((this.Id != null) && ((this.Id.EMF_ID != null) || (this.Id.Device_ID != null)))
            {
                // Only CannotGenerateHashCodeException is caught, so an OverflowException from an
                // ID too large for Int32 reaches the caller of GetHashCode.
                try
                {
                    // A numeric Device_ID and EMF_ID give a hash that stays stable across
                    // instances, matching Equals, which compares only those two IDs. Non-numeric
                    // IDs fall back to the hash of the two ID texts, so equal objects still hash
                    // alike.
                    toReturn = generateHashCode(this.Id.Device_ID, this.Id.EMF_ID);
                }
                catch (CannotGenerateHashCodeException cgh)
                {
                    // Example: Device_ID "GC" and EMF_ID "7" hash the text "GC/7"; a null
                    // Device_ID with EMF_ID "7" hashes "/7". The slash keeps "1" plus "23" apart
                    // from "12" plus "3".
                    toReturn = (this.Id.Device_ID + "/" + this.Id.EMF_ID).GetHashCode();
                }
            }
            else
            {
                InvalidOperationException ioException = new InvalidOperationException("EMF does not have ID specified. Can not generate a HashCode for this EMF.");
                throw ioException;
            }
            return toReturn;
        }

        /// <summary>
        /// Runs its checks in a fixed order and returns false at the first failure after tracing
        /// the reason: IDs and Type, then presence of a value, then the enabled warning threshold,
        /// then the enabled error threshold. Only a record that passes all of them returns true.
        /// </summary>
        public bool CheckValidity()
        {
            // Right now, we will consider a EMF valid as long as
            // it has either EMFID and DeviceID specified with EMF_Type other than default.
            if ((this.Id == null) || (this.Id.Device_ID == null) || (this.Id.EMF_ID == null))
            {
                tsEMF.TraceEvent(TraceEventType.Critical, 0, "EMF does not have ID specified. CheckValidity failed!");
                return false;
            }
            else
            {
                // Undefined and Unknown are rejected; every other _EMF_Type passes this step,
                // including types the threshold switches below have no case for.
                if (this.Id.Type == _EMF_Type.Undefined || this.Id.Type == _EMF_Type.Unknown)
                {
                    tsEMF.TraceEvent(TraceEventType.Critical, 0, "EMF Id Type is either Undefined or Unknown. CheckValidity failed!");
                    return false;
                }
            }

            // Check Value field is NOT null
            if (this.Value == null)
            {
                tsEMF.TraceEvent(TraceEventType.Critical, 0, "EMF Value field is set to NULL. CheckValidity failed!");
                return false;
            }
            // Check Value field is NOT "invalid"
            if (this.Value.IntValueSpecified != true && this.Value.DoubleValueSpecified != true &&
                this.Value.UIntValueSpecified != true && string.IsNullOrEmpty(this.Value.StringValue))
            {
                // A Value with no Specified flag set and a null or empty StringValue counts as
                // empty, the same case getStringFrom_ValueType renders as an empty string.
                tsEMF.TraceEvent(TraceEventType.Warning, 0, EMFName() + " - CheckValidity failed because none of the value type was specified and String was null or empty.");
                return false;
            }
            
            // Next, if there is any warning specified, we need to make sure that the warning is of same type as
            // EMF type.
            bool isConsistent = true;
            // ageTime and warnTime are scratch values reused by both the warning and the error
            // Date checks.
            DateTime ageTime, warnTime;
            // A threshold is compared only when it exists, is enabled and holds a value, and then
            // only when the EMF value and threshold carry the same specified kind; an int value
            // against a double threshold is not compared and passes.
            if (this.WarningThreshold != null && this.WarningThreshold.Enable == true && this.WarningThreshold.Value != null)
            {
                // Types with no case here, such as Readings, Timer and Bitmask, have no threshold
                // rule and pass.
                switch (this.Id.Type)
                {
                    // A value past its threshold must already be flagged Due. Example: Value 1200
                    // with threshold 1000 and Due false fails; with Due true, or with Value 900 or
                    // exactly 1000, it passes, since the test is strictly less than.
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                    case _EMF_Type.Multiplier:
                        if (this.Value.IntValueSpecified == true && this.WarningThreshold.Value.IntValueSpecified == true)
                        {
                            if (this.WarningThreshold.Value.IntValue < this.Value.IntValue && !this.WarningThreshold.Due)
                                isConsistent = false;
                        }
                        else if (this.Value.DoubleValueSpecified == true && this.WarningThreshold.Value.DoubleValueSpecified == true)
                        {
                            if (this.WarningThreshold.Value.DoubleValue < this.Value.DoubleValue && !this.WarningThreshold.Due)
                                isConsistent = false;
                        }
                        break;

                    // Value is a UTC moment in seconds since 1 January 1970 and the threshold is a
                    // span in seconds added to it. Example: Value 1,000,000 and threshold 86,400
                    // give a due moment 1,086,400 seconds after that base date; if UtcNow is later
                    // and Due is false, the record fails.
                    case _EMF_Type.Date:
                    case _EMF_Type.Age:
                        if (this.Value.IntValueSpecified == true && this.WarningThreshold.Value.IntValueSpecified == true)
                        {
                            // Calculate the Elapsed time since reset first.
                            ageTime = new DateTime(1970, 1, 1);
                            ageTime = ageTime.AddSeconds(this.Value.IntValue);
                            warnTime = ageTime.AddSeconds(this.WarningThreshold.Value.IntValue);
                            // If that moment is already past but the instrument has not flagged
                            // the threshold as due, the record contradicts itself. The base date is
                            // UTC, as in ProgressBarValue, so it is compared with the UTC time.
                            if (DateTime.UtcNow > warnTime && !this.WarningThreshold.Due)
                                isConsistent = false;
                        }
                        break;

                    // Only int pairs are compared for these types; a double value or threshold is
                    // not checked.
                    case _EMF_Type.TimeSpan:
                    case _EMF_Type.RunningTime:
                        if (this.Value.IntValueSpecified == true && this.WarningThreshold.Value.IntValueSpecified == true)
                        {
                            if (this.WarningThreshold.Value.IntValue < this.Value.IntValue && !this.WarningThreshold.Due)
                                isConsistent = false;
                        }
                        break;

                    // Same rule as the Counter group: the int pair is compared first, then the
                    // double pair.
                    case _EMF_Type.Scalar:
                    case _EMF_Type.TunePressure:
                    case _EMF_Type.TuneTemperature:
                    case _EMF_Type.TuneVoltage:
                        if (this.Value.IntValueSpecified == true && this.WarningThreshold.Value.IntValueSpecified == true)
                        {
                            if (this.WarningThreshold.Value.IntValue < this.Value.IntValue && !this.WarningThreshold.Due)
                                isConsistent = false;
                        }
                        else if (this.Value.DoubleValueSpecified == true && this.WarningThreshold.Value.DoubleValueSpecified == true)
                        {
                            if (this.WarningThreshold.Value.DoubleValue < this.Value.DoubleValue && !this.WarningThreshold.Due)
                                isConsistent = false;
                        }
                        break;
                }
            }
            // isConsistent is false here only when one listed comparison found the value past its
            // warning threshold without Due; because this returns at once, the error check always
            // starts from true.
            if (!isConsistent)
            {
                tsEMF.TraceEvent(TraceEventType.Error, 0, EMFName() + " - Warning Threshold value is less than EMF Value but Due is not set. CheckValidity failed.");
                return false;
            }
            
            // Next, if there is any error specified, we need to make sure that the error is of same type as
            // EMF type.
            if (this.ErrorThreshold != null && this.ErrorThreshold.Enable == true && this.ErrorThreshold.Value != null)
            {
                // Same cases and rules as the warning switch, applied to ErrorThreshold, so a
                // record can pass the warning check and still fail here.
                switch (this.Id.Type)
                {
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                    case _EMF_Type.Multiplier:
                        if (this.Value.IntValueSpecified == true && this.ErrorThreshold.Value.IntValueSpecified == true)
                        {
                            if (this.ErrorThreshold.Value.IntValue < this.Value.IntValue && !this.ErrorThreshold.Due)
                                isConsistent = false;
                        }
                        else if (this.Value.DoubleValueSpecified == true && this.ErrorThreshold.Value.DoubleValueSpecified == true)
                        {
                            if (this.ErrorThreshold.Value.DoubleValue < this.Value.DoubleValue && !this.ErrorThreshold.Due)
                                isConsistent = false;
                        }
                        break;

                    case _EMF_Type.Date:
                    case _EMF_Type.Age:
                        if (this.Value.IntValueSpecified == true && this.ErrorThreshold.Value.IntValueSpecified == true)
                        {
                            // Calculate the Elapsed time since reset first.
                            ageTime = new DateTime(1970, 1, 1);
                            ageTime = ageTime.AddSeconds(this.Value.IntValue);
                            // warnTime holds the error due moment here; the variable is reused
                            // from the warning check.
                            warnTime = ageTime.AddSeconds(this.ErrorThreshold.Value.IntValue);
                            if (DateTime.UtcNow > warnTime && !this.ErrorThreshold.Due)
                                isConsistent = false;
                        }
                        break;

                    case _EMF_Type.TimeSpan:
                    case _EMF_Type.RunningTime:
                        if (this.Value.IntValueSpecified == true && this.ErrorThreshold.Value.IntValueSpecified == true)
                        {
                            if (this.ErrorThreshold.Value.IntValue < this.Value.IntValue && !this.ErrorThreshold.Due)
                                isConsistent = false;
                        }
                        break;

                    case _EMF_Type.Scalar:
                    case _EMF_Type.TunePressure:
                    case _EMF_Type.TuneTemperature:
                    case _EMF_Type.TuneVoltage:
                        if (this.Value.IntValueSpecified == true && this.ErrorThreshold.Value.IntValueSpecified == true)
                        {
                            if (this.ErrorThreshold.Value.IntValue < this.Value.IntValue && !this.ErrorThreshold.Due)
                                isConsistent = false;
                        }
                        else if (this.Value.DoubleValueSpecified == true && this.ErrorThreshold.Value.DoubleValueSpecified == true)
                        {
                            if (this.ErrorThreshold.Value.DoubleValue < this.Value.DoubleValue && !this.ErrorThreshold.Due)
                                isConsistent = false;
                        }
                        break;
                }
            }
            if (!isConsistent)
            {
                tsEMF.TraceEvent(TraceEventType.Error, 0, EMFName() + " - Error Threshold value is less than EMF Value but Due is not set. CheckValidity failed.");
                return false;
            }

            // Reached only when IDs, Type, Value and both enabled thresholds all passed.
            return true;
        }

        /// <summary>
        /// Gives the bar's current position, choosing how to read Value by Id.Type, and -1 when no
        /// usable value exists; a null Id makes the switch throw NullReferenceException.
        /// </summary>
        public double ProgressBarValue
        {
            get
            {
                switch (this.Id.Type)
                {
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                    case _EMF_Type.Multiplier:
                    // IntValue wins over DoubleValue when both are specified; UIntValue is not
                    // read for these types.
                    case _EMF_Type.Readings:
                        // Value is either Int or Double
                        if (this.Value != null)
                        {
                            if (this.Value.IntValueSpecified == true)
                                return this.Value.IntValue;
                            else if (this.Value.DoubleValueSpecified == true)
                                return this.Value.DoubleValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Althought of type Counter, neither intValue not doubleValue specified. Returning -1 for ProgressBarValue.");
                        }
                        break;

                    case _EMF_Type.Date:
                    case _EMF_Type.Age:
                        // Value is Int representing a DateTime (in UTC, in seconds)
                        // What we need to return is an Int representing TimeSpan in seconds.
                        if (this.Value != null && this.Value.IntValueSpecified == true)
                        {
                            // Returns the seconds elapsed since the stored UTC moment. Example: if
                            // now is 1,000,600 seconds after 1 January 1970 and IntValue is
                            // 1,000,000, the result is 600; a stored moment in the future gives a
                            // negative number.
                            DateTime now = DateTime.Now;
                            TimeSpan tsChild = (now.ToUniversalTime() - new DateTime(1970, 1, 1));
                            return (int)tsChild.TotalSeconds - this.Value.IntValue;
                        }
                        else if (this.Value != null && this.Value.UIntValueSpecified == true)
                        {
                            // The uint path subtracts in long so a stored value above
                            // Int32.MaxValue does not wrap during the subtraction; only the final
                            // difference is cast to int.
                            TimeSpan tsChild = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1);
                            return (int)((long)tsChild.TotalSeconds - (long)this.Value.UIntValue);
                        }
                        else
                            tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Althought of type Age, either Value field was null or intValue was not specified. Returning -1 for ProgressBarValue.");
                        break;

                    case _EMF_Type.TimeSpan:
                    case _EMF_Type.RunningTime:
                        // Value is Int representing TimeSpan.
                        if(this.Value != null)
                        {
                            // Int is preferred over UInt when both are specified; DoubleValue is
                            // not read for these types.
                            if (this.Value.IntValueSpecified == true)
                                return this.Value.IntValue;
                            else if (this.Value.UIntValueSpecified == true)
                                return (int)this.Value.UIntValue;
                        }
                        else
                            tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type TimeSpan, intValue was not specified. Returning -1 for ProgressBarValue.");
                        break;

                    case _EMF_Type.Scalar:
                    case _EMF_Type.TunePressure:
                    case _EMF_Type.TuneTemperature:
                    case _EMF_Type.TuneVoltage:
                    case _EMF_Type.Timer:
                        // Tries Int, then UInt, then Double; a double is truncated toward zero by
                        // the int cast, so 7.9 gives 7.
                        if (this.Value != null && this.Value.IntValueSpecified == true)
                            return this.Value.IntValue;
                        else if (this.Value != null && this.Value.UIntValueSpecified == true)
                            return (int)this.Value.UIntValue;
                        else if (this.Value != null && this.Value.DoubleValueSpecified == true)
                            return (int)this.Value.DoubleValue;
                        else
                            tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type TimeSpan, intValue was not specified. Returning -1 for ProgressBarValue.");
                        break;

                    case _EMF_Type.Bitmask:
                        // Same reading order and truncation as the Scalar group.
                        if (this.Value != null && this.Value.IntValueSpecified == true)
                            return this.Value.IntValue;
                        else if (this.Value != null && this.Value.UIntValueSpecified == true)
                            return (int)this.Value.UIntValue;
                        else if (this.Value != null && this.Value.DoubleValueSpecified == true)
                            return (int)this.Value.DoubleValue;
                        else
                            tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type TimeSpan, intValue was not specified. Returning -1 for ProgressBarValue.");
                        break;


                }
                // The -1 result covers every branch that breaks out of the switch and every type
                // with no case, such as Undefined.
                return -1;
            }
        }

        /// <summary>
        /// Every branch returns 0, so the minimum is 0 for all types; being unsigned, it can never
        /// carry the -1 used by the other two properties.
        /// </summary>
        public UInt32 ProgressBarMinimum
        {
            get
            {
                switch (this.Id.Type)
                {
                    case _EMF_Type.Counter:
                    case _EMF_Type.Readings:
                        return 0;

                    case _EMF_Type.Date:
                        return 0;

                    case _EMF_Type.TimeSpan:
                        return 0;

                    case _EMF_Type.Scalar:
                    case _EMF_Type.Timer:
                    case _EMF_Type.Bitmask:
                        return 0;

                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Picks the bar's end from the enabled error threshold, else the enabled warning
        /// threshold, else a margin above the current value. The margin is ProgressBarValue + 1 +
        /// ProgressBarValue / 100 * 20, that is 1.2 times the value plus 1: a value of 500 gives
        /// 601, a value of 0 gives 1, and a missing value of -1 gives -0.2.
        /// </summary>
        public double ProgressBarMaximum
        {
            get
            {
                switch (this.Id.Type)
                {
                    // Once the error threshold is enabled with a value, the warning threshold is
                    // not consulted; an error value with no specified kind ends at -1 after the
                    // trace.
                    case _EMF_Type.Counter:
                    case _EMF_Type.Cycle:
                    case _EMF_Type.Multiplier:
                    case _EMF_Type.Readings:
                        if (this.ErrorThreshold != null && this.ErrorThreshold.Enable == true && this.ErrorThreshold.Value != null)
                        {
                            // if the error threshold is enabled, return the error threshold value
                            if (this.ErrorThreshold.Due == true)//ethrehold is due
                            {
                                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since Errorthreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                // A due threshold uses the margin instead of its own value; for
                                // example ProgressBarValue 1000 gives 1000 + 1 + 200 = 1201, so
                                // the bar shows about 83 percent.
                                return (ProgressBarValue + 1 + ((ProgressBarValue/100)*20));//reaturn a value 20% greater than progress bar value.

                            }

                            else if (this.ErrorThreshold.Value.IntValueSpecified == true)
                                return this.ErrorThreshold.Value.IntValue;
                            else if (this.ErrorThreshold.Value.DoubleValueSpecified == true)
                                return (int)this.ErrorThreshold.Value.DoubleValue;
                            else if (this.ErrorThreshold.Value.UIntValueSpecified == true)
                                return (int)this.ErrorThreshold.Value.UIntValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type Counter, neither intValue nor doubleValue was specified. Returning -1 for ProgressBarMaximum. ");
                        }
                        else if(this.WarningThreshold != null && this.WarningThreshold.Enable == true && this.WarningThreshold.Value != null)
                        {
                            // Reached only when the error threshold is absent, disabled or empty;
                            // it follows the error branch's order of Due margin, then Int,
                            // truncated Double and UInt values.
                            if (this.WarningThreshold.Due == true)
                            {
                                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since Errorthreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.

                            }

                            else if (this.WarningThreshold.Value.IntValueSpecified == true)
                                return this.WarningThreshold.Value.IntValue;
                            else if (this.WarningThreshold.Value.DoubleValueSpecified == true)
                                return (int)this.WarningThreshold.Value.DoubleValue;
                            else if (this.WarningThreshold.Value.UIntValueSpecified == true)
                                return (int)this.WarningThreshold.Value.UIntValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type Counter, neither intValue nor doubleValue was specified. Returning -1 for ProgressBarMaximum. ");
                        }
                        else
                            return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));
                        // Reached only after a traced threshold with no value kind, giving -1.
                        break;

                    // The maximum is the threshold span in seconds, the same unit as the elapsed
                    // seconds from ProgressBarValue. Example: threshold 86,400 with 600 seconds
                    // elapsed fills the bar to about 0.7 percent.
                    case _EMF_Type.Date:
                    case _EMF_Type.Age:
                        // Value is Int representing a DateTime (in UTC, in seconds)
                        // What we need to return is an Int representing TimeSpan in seconds.
                        if (this.ErrorThreshold != null && this.ErrorThreshold.Enable == true && this.ErrorThreshold.Value != null)
                        {
                            // The Date maximum is computed only when both the threshold and the
                            // EMF value are int or uint. Any other combination, or no value, falls
                            // out of the switch and ends at the -1 below.
                            if ((this.ErrorThreshold.Value.UIntValueSpecified == true || this.ErrorThreshold.Value.IntValueSpecified == true) && this.Value != null && (this.Value.UIntValueSpecified == true || this.Value.IntValueSpecified == true))
                            {
                                double maxValue = -1;
                                if (this.ErrorThreshold.Due == true)
                                {
                                    tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since Errorthreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                   
                                    maxValue = (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.

                                }
                                else if (this.ErrorThreshold.Value.UIntValueSpecified == true)
                                    maxValue = (int)this.ErrorThreshold.Value.UIntValue;
                                else
                                    maxValue = this.ErrorThreshold.Value.IntValue;
                                // maxValue is negative only for a negative threshold, or for a
                                // due threshold when ProgressBarValue itself is -1:
                                // -1 + 1 + (-0.2) = -0.2.
                                if (maxValue < 0)
                                    tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Error Threshold value is less than EMF value.... Returning -1 for ProgressBarMaximum. ");

                                // The value is returned even when negative; the trace is the only
                                // sign of it.
                                return maxValue;
                            }
                        }
                        else if (this.WarningThreshold != null && this.WarningThreshold.Enable == true && this.WarningThreshold.Value != null)
                        {
                            if ((this.WarningThreshold.Value.UIntValueSpecified == true || this.WarningThreshold.Value.IntValueSpecified == true) && this.Value != null && (this.Value.UIntValueSpecified == true || this.Value.IntValueSpecified == true))
                            {
                                double maxValue = -1;
                                // Requires the same int or uint pairing as the error branch; a due
                                // warning uses the margin, otherwise a uint threshold wins over an
                                // int one.
                                if (this.WarningThreshold.Due == true)
                                {
                                    tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since Warningthreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                    maxValue = (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.

                                }
                                else if (this.WarningThreshold.Value.UIntValueSpecified == true)//in this scenario the warning thresold is seconds.
                                    maxValue = (int)this.WarningThreshold.Value.UIntValue;
                                else
                                    maxValue = this.WarningThreshold.Value.IntValue;
                                if (maxValue < 0)
                                    tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Warning Threshold value is less than EMF value.... Returning -1 for ProgressBarMaximum. ");

                                return maxValue;
                            }
                        }
                        else
                            return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));
                        break;

                    // Threshold kinds are tried UInt before Int, and DoubleValue is not read, so a
                    // threshold holding only a double ends at -1 after the trace.
                    case _EMF_Type.TimeSpan:
                    case _EMF_Type.RunningTime:
                        // Value is Int representing TimeSpan.
                        if (this.ErrorThreshold != null && this.ErrorThreshold.Enable == true && this.ErrorThreshold.Value != null)
                        {
                            if (this.ErrorThreshold.Due == true)
                            {
                                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since Errorthreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.

                            }

                            else if (this.ErrorThreshold.Value.UIntValueSpecified == true)
                                return (int)this.ErrorThreshold.Value.UIntValue;
                            else if (this.ErrorThreshold.Value.IntValueSpecified == true)
                                return this.ErrorThreshold.Value.IntValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type TimeSpan, intValue was not specified. Returning -1 for ProgressBarMaximum. ");
                        }
                        else if (this.WarningThreshold != null && this.WarningThreshold.Enable == true && this.WarningThreshold.Value != null)
                        {
                            if (this.WarningThreshold.Due == true)
                            {
                                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since WarningThreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.

                            }

                            else if (this.WarningThreshold.Value.UIntValueSpecified == true)
                                return (int)this.WarningThreshold.Value.UIntValue;
                            else if (this.WarningThreshold.Value.IntValueSpecified == true)
                                return this.WarningThreshold.Value.IntValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type TimeSpan, intValue was not specified. Returning -1 for ProgressBarMaximum. ");
                        }
                        else
                            return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));
                        break;

                    case _EMF_Type.Scalar:
                    case _EMF_Type.TunePressure:
                    case _EMF_Type.TuneTemperature:
                    case _EMF_Type.TuneVoltage:
                    case _EMF_Type.Timer:
                        /* if e.Type was Timer, it means, Enable = True, IntValue = 0, and DoubleValue = 0.
                         * So, we can not use any of these values. We have to rely on ErrorThreshold value.
                        */
                        if (this.ErrorThreshold != null && this.ErrorThreshold.Enable == true && this.ErrorThreshold.Value != null)
                        {
                            // Same order as the Counter group: Due margin, then Int, truncated
                            // Double, then UInt.
                            if (this.ErrorThreshold.Due == true)
                            {
                                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since Errorthreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.
                            }
                            else if (this.ErrorThreshold.Value.IntValueSpecified == true)
                                return this.ErrorThreshold.Value.IntValue;
                            else if (this.ErrorThreshold.Value.DoubleValueSpecified == true)
                                return (int)this.ErrorThreshold.Value.DoubleValue;
                            else if (this.ErrorThreshold.Value.UIntValueSpecified == true)
                                return (int)this.ErrorThreshold.Value.UIntValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type Counter, neither intValue nor doubleValue was specified. Returning -1 for ProgressBarMaximum. ");
                        }
                        else if (this.WarningThreshold != null && this.WarningThreshold.Enable == true && this.WarningThreshold.Value != null)
                        {
                            // Reached only when the error threshold is absent, disabled or empty;
                            // it uses the same order as the error branch.
                            if (this.WarningThreshold.Due == true)
                            {
                                tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Since WarningThreshold on" + this.ToString() + "is due, return ProgressBarValue for ProgressBarMaximum.");
                                return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));//reaturn a value 20% greater than progress bar value.
                            }
                            else if (this.WarningThreshold.Value.IntValueSpecified == true)
                                return this.WarningThreshold.Value.IntValue;
                            else if (this.WarningThreshold.Value.DoubleValueSpecified == true)
                                return (int)this.WarningThreshold.Value.DoubleValue;
                            else if (this.WarningThreshold.Value.UIntValueSpecified == true)
                                return (int)this.WarningThreshold.Value.UIntValue;
                            else
                                tsEMF.TraceEvent(TraceEventType.Error, 0, this.EMFName() + " - Although of type Counter, neither intValue nor doubleValue was specified. Returning -1 for ProgressBarMaximum. ");
                        }
                        else
                            return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));
                        break;

                    // Bitmask ignores both thresholds and always uses the margin over its current
                    // value; for example 40 gives 40 + 1 + 8 = 49.
                    case _EMF_Type.Bitmask:
                        return (ProgressBarValue + 1 + ((ProgressBarValue / 100) * 20));
                }
                // Covers types with no case and every branch that traced a threshold with no
                // usable value kind.
                return -1;
            }
        }
    }
}
