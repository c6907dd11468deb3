/*
 * Lists, for each component type, the EMF counter kinds tracked for injectors, detectors, columns
 * and headspace units.
 */
namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Every enum here starts at 1 and counts up by one, so 0 matches no member, and a
    /// default-initialized field of these types names nothing.
    /// </summary>
    public enum Injector_EMF
    {
        Syringe_Injections = 1,
        Tower_Injections,
        Syringe_Age,
        TotalPlungerMoves
    }

    public enum Detector_EMF
    {
        CollectorAssembly_Injections = 1,
        Jet_Injections,
        Ignitor_On,
        SwitchingSolenoid_On,
        Filament_On,
        InsertLiner_Injections,
        TimeSinceWipeTest,
        Bead_Injections,
        Ceramics_Injections,
        Bead_BaselineOffset,
        Bead_BaselineVoltage,
        Bead_IntegralOfCurrent,
        Bead_On,
        Ignitor_Injections,
        PhotomultiplierTube_On
    }

    public enum Column_EMF
    {
        Injections = 1,
        OvenCycles,
        Length,
        Run_Count,
        Time_over_programmed_Max,
        Time_over_Max_temperature,
        Max_applied_temperature,
        On_time,
    }

    public enum Headspace_EMF
    {
        Headspace_On_Time = 1,
        Headspace_Run_Count,
        Transfer_Line_Cycles,
        Probe_Cycles,
        Vent_Valve_Cycles,
        Six_Port_Rotor_Cycles,
        Six_Port_Valve_Cycles,
        Sample_Loop_Cycles,
        Vent_Tubing_Cycles,
        Gripper_Pad_Cycles,
        Gripper_Calib,
        /// <summary>
        /// Max_Headspace_EMF is 12, one past Gripper_Calib at 11.
        /// </summary>
        Max_Headspace_EMF
    }
}
