/*
 * Lets the user pick which EMF entries a custom reset applies to, from a checklist of
 * device-plus-EMF names. The constructor builds the list and a name-to-ID map, and pre-checks the
 * entries saved last time. OK turns the checked names back into IDs through that map and saves
 * them as XML. Cancel closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Analytical.WS7890.Client;
using Agilent.Analytical.GC7890;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Class to create form for user to select EMFs for custom reset
    /// </summary>
    
    public partial class CustomEMFSelect : Form
    {
        #region private members
        /// <summary>
        /// Maps each display string ("device name" + " " + "EMF name") to its ID, so OK can turn
        /// checked list text back into IDs. If two IDs give the same string, the later one wins.
        /// </summary>
        Dictionary<String, _EMF_ID_Type> m_IDDictionary;
        #endregion
        #region constructors
        public CustomEMFSelect(System.Collections.Generic.List<_EMF_ID_Type> list)
        {
            List<_EMF_ID_Type> checkedItems = new List<_EMF_ID_Type>();
            m_IDDictionary = new Dictionary<string, _EMF_ID_Type>();
            InitializeComponent();
            EMFList.Items.Clear();
            // The previous selection is XML read from settings. When it is empty, checkedItems
            // stays an empty list and nothing is pre-checked.
            String checkedItemStr = EMFUISettings.CustomAction_EMFList;
            if(checkedItemStr != String.Empty)
            {
                checkedItems = checkedItemStr.GetFromXml<List<_EMF_ID_Type>>();
            }
            foreach (_EMF_ID_Type id in list)
            {
                String emfname = EMFUtilityClass.getDeviceName(id.Device_ID, id.Device_ID_Label) + " " +
                    EMFUtilityClass.getEMFName(id.Device_ID, id.EMF_ID, id.EMF_ID_Label);
                if (emfname != String.Empty)
                {
                    m_IDDictionary[emfname] = id;
                    //Need the list of ID's that were checked last time, to fill in the entries
                    _EMF_ID_Type found = null;
                    if(checkedItems != null)
                    {
                        // A saved entry counts as a match only when both Device_ID and EMF_ID are
                        // equal, so label changes between sessions do not lose the checkmark.
                        found = checkedItems.Find((ListID)=>{return (ListID.Device_ID == id.Device_ID) && (ListID.EMF_ID == id.EMF_ID);});
                    }
                    if(found != null)
                    {
                        EMFList.Items.Add(emfname, true);
                    }
                    else
                    {
                        EMFList.Items.Add(emfname, false);
                    }
                }
            }
        }
        #endregion
        #region Button Events
        private void Ok_Click(object sender, EventArgs e)
        {
            List<_EMF_ID_Type> ids = new List<_EMF_ID_Type>();
            _EMF_ID_Type tempID;
            // Checked items are the display strings added in the constructor. A string with no
            // dictionary entry is silently left out of the saved list.
            foreach (Object item in EMFList.CheckedItems)
            {
                try
                {
                    tempID = m_IDDictionary[(String)item];
                    ids.Add(tempID);
                }
                catch (KeyNotFoundException) { }
            }
            // The whole list is replaced on each OK. If nothing is checked, an empty list is
            // written.
            EMFUISettings.SaveValue("CustomActionEMFs", ids.PutToXml());
            this.Close();
        }
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void selectAllChkBx_CheckedChanged(object sender, EventArgs e)
        {
            // Sets every entry to the state of the select-all box, so unchecking it clears all
            // entries, including ones checked by hand.
            for(int i = 0; i < EMFList.Items.Count; i++)
            {
                EMFList.SetItemChecked(i, selectAllChkBx.CheckState == CheckState.Checked);
            }
        }
        private void CustomEMFSelect_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpInfo.ShowDriverHelp("EMF/Custom_EMF_Reset.htm");
        }

        // Mono raises HelpRequested on the focused control alone; Windows passes it up to this screen.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1 && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // Raises the form's own help event at the mouse position and reports the key as
                // handled, so the control does not process F1 a second time.
                OnHelpRequested(new HelpEventArgs(MousePosition));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        
        #endregion
    }
}
