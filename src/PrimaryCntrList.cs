namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// One entry of the primary counter list in AddUserDefEMFUI: the counter kind, shown by its
    /// localized name.
    /// </summary>
    public class PrimaryCntrList
    {
        public PrimaryCntrList(EMF_PRIMARY_COUNTER_TYPE primaryEMF)
        {
            PrimaryEMF = primaryEMF;
        }

        public EMF_PRIMARY_COUNTER_TYPE PrimaryEMF { get; private set; }

        public override string ToString()
        {
            return PrimaryEMF.LocalizedName();
        }
    }

    /// <summary>
    /// Inlet counter ids that the headspace one-click actions reset; they follow the Inlet_EMF
    /// numbering.
    /// </summary>
    public enum OneClickAction_EMF_ID
    {
        Headspace_Head_Pressure = 18,
        Headspace_Loop_Pressure = 19,
        Headspace_Vent_Pressure = 20,
        Headspace_Fill = 21
    }
}
