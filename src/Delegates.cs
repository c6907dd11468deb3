/*
 * Callback signatures for threshold changes, resets, removal of a user-defined EMF or of a control
 * from a panel, show and hide requests, and passing an XML status string.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Analytical.WS7890.Client;
namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public delegate void setXMLStatusonUIThread(string xmlEMFStatus);

    public delegate void SetThresholdDelg(EMF_ThresholdParameterArgs valueArg);
    public delegate void SetThresholdValueDelg(_EMF_ValueType valuePrm, bool bEnable, _ThresholdType typePrm);
    public delegate void RemoveUserDefinedEMFDelg(EMFWrapper userDefinedEMFIdArg);
    public delegate void RemoveControlFromFlowPanelDelegate(UserControl uc, System.Windows.Forms.Control panel);
    public delegate void SetDefaultThreshold(_EMF_ID_Type valueArg);
    public delegate void ResetEMFRequest(_EMF_ID_Type emfID, _EMF_ValueType emfValue);
    /// <summary>
    /// Pairs one device with a list of EMF IDs, so one call can cover several items of that device.
    /// </summary>
    public delegate void OneClickResetActionRequest(Device_Enum dev_ID, List<_EMF_ID_Type> list);
    public delegate void RequestHideSelectedEMFs();
    public delegate void RequestShowAllEMFs();

}
