/*
 * Numbered identifiers for EMF items, grouped into inlet, valve, MS and instrument enums, plus the
 * user actions on a threshold setting. Each EMF enum starts at 1 with no gaps, while the action
 * enum starts at 0.
 */
namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace{
    public enum Inlet_EMF
    {
          /// <summary>
          /// Injection counts, ages and cryo cooling cycles share one run from 1 to 17, so a new
          /// member would take 18 to keep each number unique.
          /// </summary>
          Septum_Injections = 1
        , Liner_Injections = 2
        , GoldSeal_Injections = 3
        , Liner_O_Ring_Injections = 4
        , SplitVentTrap_Injections = 5
        , TopWeldmentO_Ring_Injections = 6
        , ColumnAdapterSilverSeal_Injections = 7
        , TeflonFerrule_Injections = 8
        , Septumless_Head_Injections = 9
        , Inlet_Cryo_Cooling_Cycles = 10
        , GoldSeal_Age = 11
        , Liner_Age = 12
        , O_ring_Age = 13
        , Split_Vent_Trap_Age = 14
        , Top_Weldment_O_Ring_Age = 15
        , Teflon_Ferrule_Age = 16
        , Clean_Bottom_Seal_Injections = 17

    }

    public enum Valve_EMF
    {
          Rotor_Activations = 1
        , Solenoid_Activations = 2
        , Valve_Max_Temperature = 3
    }

    public enum MS_EMF
    {
          Pump_maintenance = 1
        , Filament_1_Change= 2
        , Filament_2_Change = 3
        , Time_since_Source_claned = 4
        , EMV_at_Last_Tune = 5
    }

    public enum Instrument_EMF
    {
          Instrument_On_Time = 1           
        , Instrument_Run_Count = 2
        , Gas_Filter_Maintenance_age = 3
    }

    public enum Threshold_Set_User_Action
    {
          /// <summary>
          /// Starts at 0, unlike the EMF enums above, which start at 1.
          /// </summary>
          SetButtonClick = 0
        , AddButtonClick = 1
        , EnableClick = 2
    }
}
