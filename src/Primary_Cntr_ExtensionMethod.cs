/*
 * Turns each EMF_PRIMARY_COUNTER_TYPE value into a display string taken from EMFNames, as an
 * extension method, so callers write counterType.LocalizedName(). The lookup is a single switch
 * with one return per listed value; it keeps no state and needs no call order. Values the switch
 * does not list yield an empty string rather than an exception.
 */
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// LocalizedName is an extnsion method
    /// for EMF_PRIMARY_COUNTER_TYPE enum
    /// </summary>
     static class Primary_Cntr_ExtensionMethod
    {
        /// <summary>
        /// Localized names for each enum item
        /// </summary>
        public static string LocalizedName(this EMF_PRIMARY_COUNTER_TYPE PrimaryCntrArg)
        {
            // Each case returns at once, so there is no fall-through; an enum member without a
            // case here lands in the default branch and shows as blank.
            switch (PrimaryCntrArg)
            {
                // The plain, up and down actual counters all return Primary_EMF_Actual, so a
                // caller that must tell these three apart has to compare the enum value, not the
                // returned text.
                case EMF_PRIMARY_COUNTER_TYPE.EMF_Actual:
                    return EMFNames.Primary_EMF_Actual;
                case EMF_PRIMARY_COUNTER_TYPE.EMF_Up_Actual:
                    return EMFNames.Primary_EMF_Actual;
                case EMF_PRIMARY_COUNTER_TYPE.EMF_Down_Actual:
                    return EMFNames.Primary_EMF_Actual;
                case EMF_PRIMARY_COUNTER_TYPE.EMF_Age:
                    return EMFNames.Primary_EMF_Age;
                case EMF_PRIMARY_COUNTER_TYPE.EMF_Timespan:
                    return EMFNames.Primary_EMF_TimeSpan;
                // EMF_Undefined has its own named string, so it shows with a label and is not
                // confused with the empty string from the default branch.
                case EMF_PRIMARY_COUNTER_TYPE.EMF_Undefined:
                    return EMFNames.Primary_EMF_UnDef;
                // From here on each counter, such as external, run, inlet, GSV, detector, column
                // or valve, maps to its own EMFNames entry.
                case EMF_PRIMARY_COUNTER_TYPE.External_Counter:
                    return EMFNames.Primary_EMF_External_counter;
                case EMF_PRIMARY_COUNTER_TYPE.Run_Counter:
                    return EMFNames.Primary_EMF_RunCounter;
                case EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Counter:
                    return EMFNames.Primary_EMF_Frnt_Inlt_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Back_Inlet_Counter:
                    return EMFNames.Primary_EMF_Bck_Inlt_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.GSV_1_Counter:
                    return EMFNames.Primary_EMF_GSV1;
                case EMF_PRIMARY_COUNTER_TYPE.GSV_2_Counter:
                    return EMFNames.Primary_EMF_GSV2;
                case EMF_PRIMARY_COUNTER_TYPE.Front_Detector_Counter:
                    return EMFNames.Primary_EMF_Frnt_Det_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Back_Detector_Counter:
                    return EMFNames.Primary_EMF_Bck_Det_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Third_Detector_Counter:
                    return EMFNames.Primary_EMF_Thrd_Det_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Fourth_Detector_Counter:
                    return EMFNames.Primary_EMF_Frth_Det_Cntr;
                // Column counters go from 1 to 6 and valve counters below from 1 to 12, one entry
                // per number, so each new column or valve needs both an enum member and a case.
                case EMF_PRIMARY_COUNTER_TYPE.Column1_Counter:
                    return EMFNames.Primary_EMF_Clm1;
                case EMF_PRIMARY_COUNTER_TYPE.Column2_Counter:
                    return EMFNames.Primary_EMF_Clm2;
                case EMF_PRIMARY_COUNTER_TYPE.Column3_Counter:
                    return EMFNames.Primary_EMF_Clm3;
                case EMF_PRIMARY_COUNTER_TYPE.Column4_Counter:
                    return EMFNames.Primary_EMF_Clm4;
                case EMF_PRIMARY_COUNTER_TYPE.Column5_Counter:
                    return EMFNames.Primary_EMF_Clm5;
                case EMF_PRIMARY_COUNTER_TYPE.Column6_Counter:
                    return EMFNames.Primary_EMF_Clm6;
                // Cryo cycle counts for the front and back inlets, and for the oven further down,
                // are named apart from the plain inlet counters.
                case EMF_PRIMARY_COUNTER_TYPE.Front_Inlet_Cryo_Cycles:
                    return EMFNames.Primary_EMF_Frnt_Inlt_Cry_Cyles;
                case EMF_PRIMARY_COUNTER_TYPE.Back_Inlet_Cryo_Cycles:
                    return EMFNames.Primary_EMF_Bck_Inlt_Cry_Cyles;
                case EMF_PRIMARY_COUNTER_TYPE.Valve1_Counter:
                    return EMFNames.Primary_EMF_Vlv1;
                case EMF_PRIMARY_COUNTER_TYPE.Valve2_Counter:
                    return EMFNames.Primary_EMF_Vlv2;
                case EMF_PRIMARY_COUNTER_TYPE.Valve3_Counter:
                    return EMFNames.Primary_EMF_Vlv3;
                case EMF_PRIMARY_COUNTER_TYPE.Valve4_Counter:
                    return EMFNames.Primary_EMF_Vlv4;
                case EMF_PRIMARY_COUNTER_TYPE.Valve5_Counter:
                    return EMFNames.Primary_EMF_Vlv5;
                case EMF_PRIMARY_COUNTER_TYPE.Valve6_Counter:
                    return EMFNames.Primary_EMF_Vlv6;
                case EMF_PRIMARY_COUNTER_TYPE.Valve7_Counter:
                    return EMFNames.Primary_EMF_Vlv7;
                case EMF_PRIMARY_COUNTER_TYPE.Valve8_Counter:
                    return EMFNames.Primary_EMF_Vlv8;
                case EMF_PRIMARY_COUNTER_TYPE.Valve9_Counter:
                    return EMFNames.Primary_EMF_Vlv9;
                case EMF_PRIMARY_COUNTER_TYPE.Valve10_Counter:
                    return EMFNames.Primary_EMF_Vlv10;
                case EMF_PRIMARY_COUNTER_TYPE.Valve11_Counter:
                    return EMFNames.Primary_EMF_Vlv11;
                case EMF_PRIMARY_COUNTER_TYPE.Valve12_Counter:
                    return EMFNames.Primary_EMF_Vlv12;
                case EMF_PRIMARY_COUNTER_TYPE.Oven_Cryo_Cycles:
                    return EMFNames.Primary_EMF_Oven_Cryo_Cycles;
                case EMF_PRIMARY_COUNTER_TYPE.Front_Injector_Counter:
                    return EMFNames.Primary_EMF_Frnt_Inj_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Back_Injector_Counter:
                    return EMFNames.Primary_EMF_Bck_Inj_Cntr;
                // Headspace entries come in pairs for each side: a run count and a total on-time,
                // each with its own name.
                case EMF_PRIMARY_COUNTER_TYPE.Front_Headspace_Run_Counter:
                    return EMFNames.Primary_EMF_Frnt_HS_Run_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Back_Headspace_Run_Counter:
                    return EMFNames.Primary_EMF_Bck_HS_Run_Cntr;
                case EMF_PRIMARY_COUNTER_TYPE.Front_Headspace_Total_On_Time:
                    return EMFNames.Primary_EMF_Frnt_HS_On_Time;
                case EMF_PRIMARY_COUNTER_TYPE.Back_Headspace_Total_On_Time:
                    return EMFNames.Primary_EMF_Bck_HS_On_Time;
                // Reached for any value with no case above, such as an integer cast to the enum
                // that names no member; it returns an empty string instead of throwing, so such
                // counters show as blank.
                default:
                    //should never reach here
                    return string.Empty;
            }
        }
    }
}
