/*
 * Maps values of nine enums to display strings held as members of EMFNames: Device_Enum names a
 * device, and the eight others each list the EMF items for one kind of device (inlet, detector,
 * column, injector, valve, instrument, MS, headspace). Each mapping is an extension method named
 * LocalizedString on its own static class. Callers can write value.LocalizedString() for any of
 * these enum types, and overload resolution picks the matching switch. The classes share no state.
 * Each method is a pure switch that returns one EMFNames member, and a value without a case yields
 * string.Empty instead of throwing.
 */
using System;
using System.Linq;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    #region Device_Enum String Lookup
    /// <summary>
    /// Internal, so only code in this assembly can call the Device_Enum lookup.
    /// </summary>
    internal static class Device_ExtensionMethod
    {
        /// <summary>
        /// Returns the EMFNames entry for a device. For example,
        /// Device_Enum.Column3.LocalizedString() matches the Column3 case and returns
        /// EMFNames.Column_3. The EMFNames member names do not always copy the enum spelling
        /// (Front_Headspace maps to FrontHeadspace). A new device therefore needs its own case
        /// added by hand, and C# gives no compile-time check that every enum member has one.
        /// </summary>
        public static string LocalizedString(this Device_Enum dev_id)
        {
            switch (dev_id)
            {
                case Device_Enum.Front_Inlet:
                    return EMFNames.Front_inlet;
                case Device_Enum.Back_Inlet:
                    return EMFNames.Back_inlet;
                case Device_Enum.Front_Detector:
                    return EMFNames.Front_detector;
                case Device_Enum.Back_Detector:
                    return EMFNames.Back_detector;
                case Device_Enum.Third_Detector:
                    return EMFNames.Third_detector;
                case Device_Enum.Fourth_Detector:
                    return EMFNames.Fourth_detector;
                case Device_Enum.Column1:
                    return EMFNames.Column_1;
                case Device_Enum.Column2:
                    return EMFNames.Column_2;
                case Device_Enum.Column3:
                    return EMFNames.Column_3;
                case Device_Enum.Column4:
                    return EMFNames.Column_4;
                case Device_Enum.Column5:
                    return EMFNames.Column_5;
                case Device_Enum.Column6:
                    return EMFNames.Column_6;
                case Device_Enum.Valve1:
                    return EMFNames.Valve1;
                case Device_Enum.Valve2:
                    return EMFNames.Valve2;
                case Device_Enum.Valve3:
                    return EMFNames.Valve3;
                case Device_Enum.Valve4:
                    return EMFNames.Valve4;
                case Device_Enum.Valve5:
                    return EMFNames.Valve5;
                case Device_Enum.Valve6:
                    return EMFNames.Valve6;
                case Device_Enum.Valve7:
                    return EMFNames.Valve7;
                case Device_Enum.Valve8:
                    return EMFNames.Valve8;
                case Device_Enum.Valve9:
                    return EMFNames.Valve9;
                case Device_Enum.Valve10:
                    return EMFNames.Valve10;
                case Device_Enum.Valve11:
                    return EMFNames.Valve11;
                case Device_Enum.Valve12:
                    return EMFNames.Valve12;
                case Device_Enum.Front_Injector:
                    return EMFNames.Front_injector;
                case Device_Enum.Back_Injector:
                    return EMFNames.Back_injector;
                // UserDefined, Instrument and Mass_Spec get names from this method.
                // EMFStringLookup.ConvertTo has no case for these three and returns null for them.
                case Device_Enum.UserDefined:
                    return EMFNames.User_defined;
                case Device_Enum.Instrument:
                    return EMFNames.Instrument;
                case Device_Enum.Mass_Spec:
                    return EMFNames.Mass_Spec;
                case Device_Enum.Front_Headspace:
                    return EMFNames.FrontHeadspace;
                case Device_Enum.Back_Headspace:
                    return EMFNames.BackHeadspace;
                // Reached by any value with no case above, including an integer cast to
                // Device_Enum that matches no member. Callers get string.Empty, so an unmapped
                // device shows up as an empty label, not an exception.
                default:
                    return string.Empty;
            }
        }

    }
    #endregion Device_Enum
    
    #region Inlet_EMF String Lookup
    internal static class Inlet_EMF_ExtensionMethod
    {
        /// <summary>
        /// Inlet items mostly come in Age and Injections forms for parts such as liner, gold seal
        /// and O-ring. Each enum value returns the EMFNames member of the same name; for example,
        /// Inlet_EMF.Liner_Age gives EMFNames.Liner_Age.
        /// </summary>
        public static string LocalizedString(this Inlet_EMF emf)
        {
            switch (emf)
            {
                case Inlet_EMF.ColumnAdapterSilverSeal_Injections:
                    return EMFNames.ColumnAdapterSilverSeal_Injections;
                case Inlet_EMF.GoldSeal_Age:
                    return EMFNames.GoldSeal_Age;
                case Inlet_EMF.GoldSeal_Injections:
                    return EMFNames.GoldSeal_Injections;
                case Inlet_EMF.Inlet_Cryo_Cooling_Cycles:
                    return EMFNames.Inlet_Cryo_Cooling_Cycles;
                case Inlet_EMF.Liner_Age:
                    return EMFNames.Liner_Age;
                case Inlet_EMF.Liner_Injections:
                    return EMFNames.Liner_Injections;
                case Inlet_EMF.Liner_O_Ring_Injections:
                    return EMFNames.Liner_O_Ring_Injections;
                case Inlet_EMF.O_ring_Age:
                    return EMFNames.O_ring_Age;
                case Inlet_EMF.Septum_Injections:
                    return EMFNames.Septum_Injections;
                case Inlet_EMF.Septumless_Head_Injections:
                    return EMFNames.Septumless_Head_Injections;
                case Inlet_EMF.SplitVentTrap_Injections:
                    return EMFNames.SplitVentTrap_Injections;
                case Inlet_EMF.TeflonFerrule_Injections:
                    return EMFNames.TeflonFerrule_Injections;
                case Inlet_EMF.TopWeldmentO_Ring_Injections:
                    return EMFNames.TopWeldmentO_Ring_Injections;
                // Some parts appear under two spellings, such as TopWeldmentO_Ring_Injections and
                // Top_Weldment_O_Ring_Age. Each spelling must match its own EMFNames member
                // exactly, so names have to be copied as they are, not normalized.
                case Inlet_EMF.Split_Vent_Trap_Age:
                    return EMFNames.Split_Vent_Trap_Age;
                case Inlet_EMF.Top_Weldment_O_Ring_Age:
                    return EMFNames.Top_Weldment_O_Ring_Age;
                case Inlet_EMF.Teflon_Ferrule_Age:
                    return EMFNames.Teflon_Ferrule_Age;
                case Inlet_EMF.Clean_Bottom_Seal_Injections:
                    return EMFNames.Clean_Bottom_Seal_Injections;
                // An unlisted or out-of-range value gives string.Empty, the same rule as the
                // Device_Enum lookup.
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Inlet_EMF

    #region Detector_EMF String Lookup
    internal static class Detector_EMF_ExtensionMethod
    {
        /// <summary>
        /// Detector items mix injection counts, on-times such as Bead_On and Filament_On, and bead
        /// readings such as baseline offset and voltage. In every case the EMFNames member has the
        /// same name as the enum value; for example, Detector_EMF.Jet_Injections returns
        /// EMFNames.Jet_Injections.
        /// </summary>
        public static string LocalizedString(this Detector_EMF emf)
        {
            switch (emf)
            {
                case Detector_EMF.Bead_BaselineOffset:
                    return EMFNames.Bead_BaselineOffset;
                case Detector_EMF.Bead_BaselineVoltage:
                    return EMFNames.Bead_BaselineVoltage;
                case Detector_EMF.Bead_Injections:
                    return EMFNames.Bead_Injections;
                case Detector_EMF.Bead_IntegralOfCurrent:
                    return EMFNames.Bead_IntegralOfCurrent;
                case Detector_EMF.Bead_On:
                    return EMFNames.Bead_On;
                case Detector_EMF.Ceramics_Injections:
                    return EMFNames.Ceramics_Injections;
                case Detector_EMF.CollectorAssembly_Injections:
                    return EMFNames.CollectorAssembly_Injections;
                case Detector_EMF.Filament_On:
                    return EMFNames.Filament_On;
                case Detector_EMF.Ignitor_Injections:
                    return EMFNames.Ignitor_Injections;
                case Detector_EMF.Ignitor_On:
                    return EMFNames.Ignitor_On;
                case Detector_EMF.InsertLiner_Injections:
                    return EMFNames.InsertLiner_Injections;
                case Detector_EMF.Jet_Injections:
                    return EMFNames.Jet_Injections;
                case Detector_EMF.PhotomultiplierTube_On:
                    return EMFNames.PhotomultiplierTube_On;
                case Detector_EMF.SwitchingSolenoid_On:
                    return EMFNames.SwitchingSolenoid_On;
                case Detector_EMF.TimeSinceWipeTest:
                    return EMFNames.TimeSinceWipeTest;
                // Any value with no case above, including a cast number, returns string.Empty.
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Detector_EMF

    #region Column_EMF String Lookup
    internal static class Column_EMF_ExtensionMethod
    {
        /// <summary>
        /// Column items map to EMFNames members with no column prefix, such as EMFNames.Injections
        /// and EMFNames.Length. A Column_EMF value therefore names only the item, and the column
        /// itself comes from Device_Enum.Column1 through Column6.
        /// </summary>
        public static string LocalizedString(this Column_EMF emf)
        {
            switch (emf)
            {
                case Column_EMF.Injections:
                    return EMFNames.Injections;
                case Column_EMF.Length:
                    return EMFNames.Length;
                case Column_EMF.Max_applied_temperature:
                    return EMFNames.Max_applied_temperature;
                case Column_EMF.On_time:
                    return EMFNames.On_time;
                case Column_EMF.OvenCycles:
                    return EMFNames.OvenCycles;
                case Column_EMF.Run_Count:
                    return EMFNames.Run_Count;
                case Column_EMF.Time_over_Max_temperature:
                    return EMFNames.Time_over_Max_temperature;
                case Column_EMF.Time_over_programmed_Max:
                    return EMFNames.Time_over_programmed_Max;
                // An unlisted value gives string.Empty, not an exception.
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Column_EMF

    #region Injector_EMF String Lookup
    internal static class Injector_EMF_ExtensionMethod
    {
        /// <summary>
        /// Four injector items map one to one onto EMFNames members of the same name; for example,
        /// Injector_EMF.Syringe_Age returns EMFNames.Syringe_Age.
        /// </summary>
        public static string LocalizedString(this Injector_EMF emf)
        {
            switch (emf)
            {
                case Injector_EMF.Syringe_Age:
                    return EMFNames.Syringe_Age;
                case Injector_EMF.Syringe_Injections:
                    return EMFNames.Syringe_Injections;
                case Injector_EMF.TotalPlungerMoves:
                    return EMFNames.TotalPlungerMoves;
                case Injector_EMF.Tower_Injections:
                    return EMFNames.Tower_Injections;
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Injector_EMF
    #region Valve_EMF String Lookup
    internal static class Valve_EMF_ExtensionMethod
    {
        /// <summary>
        /// Three valve items map onto same-named EMFNames members. The valve number comes
        /// separately from Device_Enum.Valve1 through Valve12.
        /// </summary>
        public static string LocalizedString(this Valve_EMF emf)
        {
            switch (emf)
            {
                case Valve_EMF.Rotor_Activations:
                    return EMFNames.Rotor_Activations;
                case Valve_EMF.Solenoid_Activations:
                    return EMFNames.Solenoid_Activations;
                case Valve_EMF.Valve_Max_Temperature:
                    return EMFNames.Valve_Max_Temperature;
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Valve_EMF

    #region Instrument_EMF String Lookup
    internal static class Instrument_EMF_ExtensionMethod
    {
        /// <summary>
        /// Three instrument-wide items map onto same-named EMFNames members. Anything else falls to
        /// string.Empty.
        /// </summary>
        public static string LocalizedString(this Instrument_EMF emf)
        {
            switch (emf)
            {
                case Instrument_EMF.Gas_Filter_Maintenance_age:
                    return EMFNames.Gas_Filter_Maintenance_age;
                case Instrument_EMF.Instrument_On_Time:
                    return EMFNames.Instrument_On_Time;
                case Instrument_EMF.Instrument_Run_Count:
                    return EMFNames.Instrument_Run_Count;
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Instrument_EMF

    #region MS_EMF String Lookup
    internal static class MS_EMF_ExtensionMethod
    {
        /// <summary>
        /// Maps MS items onto same-named EMFNames members. Time_since_Source_claned uses that
        /// spelling in both the enum and EMFNames, so renaming only one side breaks the build.
        /// </summary>
        public static string LocalizedString(this MS_EMF emf)
        {
            switch (emf)
            {
                case MS_EMF.EMV_at_Last_Tune:
                    return EMFNames.EMV_at_Last_Tune;
                case MS_EMF.Filament_1_Change:
                    return EMFNames.Filament_1_Change;
                case MS_EMF.Filament_2_Change:
                    return EMFNames.Filament_2_Change;
                case MS_EMF.Pump_maintenance:
                    return EMFNames.Pump_maintenance;
                case MS_EMF.Time_since_Source_claned:
                    return EMFNames.Time_since_Source_claned;
                default:
                    return string.Empty;
            }
        }
    }
    #endregion MS_EMF

    #region Headspace_Pro String Lookup
    internal static class Headspace_EMF_ExtensionMethod
    {
        /// <summary>
        /// Unlike most of the other lookups, the enum and EMFNames spellings here differ in case
        /// and word joining. For example, Headspace_EMF.Probe_Cycles returns EMFNames.Probecycles,
        /// and Gripper_Calib returns EMFNames.Gripper_calibration. Each pairing has to be read from
        /// the switch, not inferred from the enum name.
        /// </summary>
        public static string LocalizedString(this Headspace_EMF emf)
        {
            switch (emf)
            {
                case Headspace_EMF.Headspace_On_Time:
                    return EMFNames.Headspace_on_time;
                case Headspace_EMF.Headspace_Run_Count:
                    return EMFNames.Headspace_run_count;
                case Headspace_EMF.Transfer_Line_Cycles:
                    return EMFNames.Transferline_cycles;
                case Headspace_EMF.Probe_Cycles:
                    return EMFNames.Probecycles;
                case Headspace_EMF.Vent_Valve_Cycles:
                    return EMFNames.Vent_valve_cycles;
                // Six_Port_Rotor_Cycles pairs with EMFNames.Six_port_rotarcycles, and
                // Six_Port_Valve_Cycles pairs with Six_port_valvecycles. The two rows are separate
                // entries and each keeps its own spelling.
                case Headspace_EMF.Six_Port_Rotor_Cycles:
                    return EMFNames.Six_port_rotarcycles;
                case Headspace_EMF.Six_Port_Valve_Cycles:
                    return EMFNames.Six_port_valvecycles;
                case Headspace_EMF.Sample_Loop_Cycles:
                    return EMFNames.Sample_loop_cycle;
                case Headspace_EMF.Vent_Tubing_Cycles:
                    return EMFNames.Vent_tubing_cycles;
                case Headspace_EMF.Gripper_Pad_Cycles:
                    return EMFNames.Gripper_pad_cycles;
                case Headspace_EMF.Gripper_Calib:
                    return EMFNames.Gripper_calibration;
                // An unlisted value gives string.Empty, the same rule as the other lookups in this
                // file.
                default:
                    return string.Empty;
            }
        }
    }
    #endregion Headspace_Pro
}
